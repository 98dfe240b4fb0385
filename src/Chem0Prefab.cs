// Names used by the reagent-bottle script _ShiJiPingDiGuan_S; nothing shows their values, so each holds its own name.
public static class Chem0Prefab
{
    public const string C02_ShiJiPing = "C02_ShiJiPing";
}
