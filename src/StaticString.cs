// Object names that chm_gao_016_JCH2 looks up: its two flame systems and the gas streams that reach it.
public static class StaticString
{
    public static class name
    {
        public const string name_stoppershuihua = "stoppershuihua", name_stoppershuihua2 = "stoppershuihua2";
        public const string projectile_H2 = "projectile_H2", projectile_O2 = "projectile_O2";
    }
}
