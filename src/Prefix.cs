// Name prefixes, model types and the layer name of chm_gao_032's rubber stopper (each name is its own value; the layer is Lab3D.IgnoreRaycast's).
public static class Prefix
{
    public const string XiangPiBody = "XiangPiBody";
    public const string grab2Link = "grab2Link";
    public const string ignoreRaycast = "Ignore Raycast";
    public const string linkByCenter1 = "linkByCenter1";
    public const string linkByCenter2 = "linkByCenter2";
    public const string linkByCenter3 = "linkByCenter3";
    public const string linkByCenterObj = "linkByCenterObj";
    public const string linkByCenterObjPart = "linkByCenterObjPart";
    public const string linkByCenterObjPartHead = "linkByCenterObjPartHead";
    public const string linkByCenterObjPartObj = "linkByCenterObjPartObj";
    public const string linkTo = "linkTo";
    public const string linkToPartObj = "linkToPartObj";
    public const string lupan = "lupan";
    public const string piSai = "piSai";
    public const string target = "target";
    public const string xiangPi = "xiangPi";
}
