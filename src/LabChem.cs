// Heating states of ChemContainer.iHeatingType (0 not heated, 3 heated by a flame, as ChemKernel reads it).
public static class LabChem
{
    public const int HEATING_TYPE_NO = 0;
    public const int HEATING_TYPE_HOT = 3;
}
