// Object and link type names of the test-tube rack.
public static class ObjType
{
    public const string worldobj = "worldobj";
    public const string tcbly = "tcbly";
}
