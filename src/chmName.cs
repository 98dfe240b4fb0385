// Apparatus name prefixes that chm_gao_015's match checks (each name is its own value).
public static class chmName
{
    public const string Chu_Shi_Guan_Ti = "Chu_Shi_Guan_Ti";
    public const string cu = "cu";
}
