// Names shared by the chemistry scripts.
public static class CHMConst
{
    // Name prefix of a sample (yp) object inside a vessel.
    public const string CHM_YP_PREFIX_NAME = "YP_";
}
