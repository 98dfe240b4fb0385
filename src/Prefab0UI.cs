// Names used by the reagent-bottle script _ShiJiPingDiGuan_S; nothing shows their values, so each holds its own name.
public static class Prefab0UI
{
    public const string UIP03_SetChem = "UIP03_SetChem";
}
