// Names of the beaker script _ShaoBei_S (sizes, prefab and type names, link and layer names). The sizes are the numbers
// _ShaoBei_50ml gives its mlType (Start parses them); the link types and layers are the hidden strings that the same-built
// beaker chm_chu_040_ShaoBei uses in the same places; the other names are shown by nothing, so each holds its own name.
// The sizes are `case` labels, so they are constants.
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
    public static readonly string layerName_grasp = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812);
    public const string linkName_shaoBei = "linkName_shaoBei";
    public static readonly string linkType_none = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940);
    public static readonly string linkType_position = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19648);
    public static readonly string linkType_position_onlyY = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19610);
    public static readonly string linkType_position_onlyY2 = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19632);
    public static readonly string linkType_position_rotateY = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19002);
    public static readonly string linkType_position_xyz = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20812);
    public static readonly string linkType_position_xyz2 = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20844);
    public const string ml_100 = "100";
    public const string ml_150 = "150";
    public const string ml_200 = "200";
    public const string ml_250 = "250";
    public const string ml_500 = "500";
}
