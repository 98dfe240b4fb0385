// Names of the objects and prefabs that chm_chu_008_YP tells apart.
public static class ConstTerm
{
    public const string GuanKouPing = "GuanKouPing";
    public const string GuanKouPingAttachGai = "GuanKouPingAttachGai";
    public const string PingG = "PingG";
    public const string TishiText = "TishiText";
}
