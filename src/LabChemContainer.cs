// 化学容器常量：药品传送方式
public static class LabChemContainer
{
    public const string YAO_PING_YE_TI = "yp_yeti";   //液体
}
