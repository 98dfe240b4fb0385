// Names used by the reagent-bottle script _ShiJiPingDiGuan_S; nothing shows their values, so each holds its own name.
public static class Chem0MLType
{
    public const string I_ShiJiPing = "I_ShiJiPing";
    public const string I_ShiYanTai = "I_ShiYanTai";
}
