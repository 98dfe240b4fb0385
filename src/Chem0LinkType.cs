// Names used by the reagent-bottle script _ShiJiPingDiGuan_S; nothing shows their values, so each holds its own name.
public static class Chem0LinkType
{
    public const string PosPos = "PosPos";
    public const string ZhiHe = "ZhiHe";
}
