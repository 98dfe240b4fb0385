// Names of the beaker script _ShaoBei_S (sizes, prefab and type names, link and layer names); nothing shows their values, so each holds its own name.
// The sizes are `case` labels, so all are constants.
public static class Const
{
    public const string dialogName_labShaoBeiA = "dialogName_labShaoBeiA";
    public const string gmeObjectName_boLiBangYL = "gmeObjectName_boLiBangYL";
    public const string labObjectName_shaoBei100 = "labObjectName_shaoBei100";
    public const string labObjectName_shaoBei150 = "labObjectName_shaoBei150";
    public const string labObjectName_shaoBei200 = "labObjectName_shaoBei200";
    public const string labObjectName_shaoBei250 = "labObjectName_shaoBei250";
    public const string labObjectName_shaoBei500 = "labObjectName_shaoBei500";
    public const string labObjectShowName_shaoBei = "labObjectShowName_shaoBei";
    public const string labObjectType_shaoBei100 = "labObjectType_shaoBei100";
    public const string labObjectType_shaoBei150 = "labObjectType_shaoBei150";
    public const string labObjectType_shaoBei200 = "labObjectType_shaoBei200";
    public const string labObjectType_shaoBei250 = "labObjectType_shaoBei250";
    public const string labObjectType_shaoBei500 = "labObjectType_shaoBei500";
    public const string labObject_shaoBei100 = "labObject_shaoBei100";
    public const string labObject_shaoBei150 = "labObject_shaoBei150";
    public const string labObject_shaoBei200 = "labObject_shaoBei200";
    public const string labObject_shaoBei250 = "labObject_shaoBei250";
    public const string labObject_shaoBei500 = "labObject_shaoBei500";
    public const string layerName_dontTouch = "layerName_dontTouch";
    public const string layerName_grasp = "layerName_grasp";
    public const string linkName_shaoBei = "linkName_shaoBei";
    public const string linkType_none = "linkType_none";
    public const string linkType_position = "linkType_position";
    public const string linkType_position_onlyY = "linkType_position_onlyY";
    public const string linkType_position_onlyY2 = "linkType_position_onlyY2";
    public const string linkType_position_rotateY = "linkType_position_rotateY";
    public const string linkType_position_xyz = "linkType_position_xyz";
    public const string linkType_position_xyz2 = "linkType_position_xyz2";
    public const string ml_100 = "ml_100";
    public const string ml_150 = "ml_150";
    public const string ml_200 = "ml_200";
    public const string ml_250 = "ml_250";
    public const string ml_500 = "ml_500";
}
