// The substances chm_chu_069 puts in its vessels, by state.
public static class YiBiaoShiType
{
    public const string 液体 = "液体";
    public const string 固体 = "固体";
}
