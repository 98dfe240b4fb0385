// Link type names (Lab3D.LinkByProperty/LinkedTo.linkType) and apparatus types (LabObject.type).
public static class LabType
{
    /// <summary>
    /// Each link type's value equals its name, LT_ prefix included.
    /// </summary>
    public const string LT_Normal = "LT_Normal";
    public const string LT_JingMiLianJie = "LT_JingMiLianJie";
    public const string LT_12KongNeiDanLianJie = "LT_12KongNeiDanLianJie";
    /// <summary>
    /// The five beaker types differ only in the final letter, A to E.
    /// </summary>
    public const string shaoBeiA = "shaoBeiA", shaoBeiB = "shaoBeiB", shaoBeiC = "shaoBeiC", shaoBeiD = "shaoBeiD", shaoBeiE = "shaoBeiE";
}
