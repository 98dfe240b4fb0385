// Object and link type names of the apparatus scripts (_ShaoBei_C, chm_chu_040_NeiDan); nothing shows their values, so each holds its own name.
public static class LabType
{
    public const string shaoBeiA = "shaoBeiA";
    public const string shaoBeiB = "shaoBeiB";
    public const string shaoBeiC = "shaoBeiC";
    public const string shaoBeiD = "shaoBeiD";
    public const string shaoBeiE = "shaoBeiE";
    public const string LT_Normal = "LT_Normal";
    public const string LT_JingMiLianJie = "LT_JingMiLianJie";
    public const string LT_12KongNeiDanLianJie = "LT_12KongNeiDanLianJie";
}
