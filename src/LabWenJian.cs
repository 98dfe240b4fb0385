// Send type of the dropper's draw (PMBXiQu_S): the liquid in the vessel.
public static class LabWenJian
{
    public static readonly string wenJianName = LabChemContainer.YAO_PING_YE_TI;
}
