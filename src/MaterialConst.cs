// Layer names of the thermometer script _WenDuJi_S; nothing shows their values, so each holds its own name.
public static class MaterialConst
{
    public const string LAYERMASK_UI = "LAYERMASK_UI";
}
