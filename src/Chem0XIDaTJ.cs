// Names used by the reagent-bottle script _ShiJiPingDiGuan_S; nothing shows their values, so each holds its own name.
public static class Chem0XIDaTJ
{
    public const string D03_LuYuanShiYanTai_Shebei = "D03_LuYuanShiYanTai_Shebei";
    public const string D04_DunDen = "D04_DunDen";
    public const string D05_ShiYanTai = "D05_ShiYanTai";
    public const string D06_ChuanGanQi = "D06_ChuanGanQi";
    public const string D08_KaiGuan2 = "D08_KaiGuan2";
    public const string D95_ShiBiaoA = "D95_ShiBiaoA";
    public const string D96_ShuiPingYi = "D96_ShuiPingYi";
    public const string D97_PingChi = "D97_PingChi";
}
