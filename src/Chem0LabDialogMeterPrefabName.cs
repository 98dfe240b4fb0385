// Names used by the reagent-bottle script _ShiJiPingDiGuan_S; nothing shows their values, so each holds its own name.
public static class Chem0LabDialogMeterPrefabName
{
    public const string YiFaDongJiFaSheZhi = "YiFaDongJiFaSheZhi";
}
