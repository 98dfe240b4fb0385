// Object type names of the burette script _SuanJianShiDiDingGuan_S; nothing shows their values, so each holds its own name.
public static class InfoType
{
    public const string DevicesPos_ZSShapePlane = "DevicesPos_ZSShapePlane";
}
