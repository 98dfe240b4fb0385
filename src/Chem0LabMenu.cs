// Names used by the reagent-bottle script _ShiJiPingDiGuan_S; nothing shows their values, so each holds its own name.
public static class Chem0LabMenu
{
    public const string LoadGas = "LoadGas";
    public const string LoadLiquid = "LoadLiquid";
    public const string SendReload = "SendReload";
}
