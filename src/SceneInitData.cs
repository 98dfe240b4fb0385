// Substance names that chm_chu_041 fills its vessels with.
public static class SceneInitData
{
    public const string LiQingShi = "LiQingShi";
    public const string H2Gas = "H2";
    public const string CaCO3 = "CaCO3";
    public const string JiaoTiao = "JiaoTiao";
    public const string HChuan = "HChuan";
}
