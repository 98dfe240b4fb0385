// Keys of Lab3D.languagesDic used by chm_YaoChi_S; nothing shows their values, so each holds its own name.
public static class LanguageHint
{
    public const string right_key = "right_key";
    public const string right_key_2 = "right_key_2";
}
