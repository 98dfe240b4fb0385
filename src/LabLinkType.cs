// Link type names (Lab3D.LinkedTo.linkType) of chm_chu_059's spoon.
public static class LabLinkType
{
    public const string EDTOle = "EDTOle";
}
