// The name that chm_gao_011_NieZi gives its tweezers' object and menu entry.
public static class Parameters
{
    public const string tag = "NieZi";
}
