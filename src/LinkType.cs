// Link type names of the beaker script _ShaoBei_C; nothing shows their values, so each holds its own name.
public static class LinkType
{
    public const string a = "a";
    public const string aPos = "aPos";
    public const string ab = "ab";
    public const string abPos = "abPos";
    public const string b = "b";
    public const string bPos = "bPos";
    public const string append = "append";
}
