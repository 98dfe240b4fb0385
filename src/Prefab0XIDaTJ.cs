// Names used by the reagent-bottle script _ShiJiPingDiGuan_S; nothing shows their values, so each holds its own name.
public static class Prefab0XIDaTJ
{
    public const string P05_ShiJiPing = "P05_ShiJiPing";
}
