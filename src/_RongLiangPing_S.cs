/*
 * Sets up and drives one lab object that holds chemical contents. Awake finds its child parts by
 * name prefix, picks one of four size variants from the object's name, and registers a
 * LabObjectChem with placement limits, link points, a menu and a drag control for the gmeGaiZi
 * child. Start fills the labRongQi profile tables, each scaled by initMeshScale, and restores the
 * saved transform. Each Update sets the sealed flag from how close gmeGaiZi is to its initial
 * position, handles the isDaoZhi case, redraws contents and particles, recomputes mass and
 * Rigidbody state, and runs the link update sequence. LateUpdate snaps gmeGaiZi home when it is
 * close and records its position, and labObj is the state shared with Lab3D and LabRongQi.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering;

public partial class _RongLiangPing_S : MonoBehaviour {
    /// <summary>
    /// Root of this flask: this component's own object, set in Awake.
    /// </summary>
    private GameObject gmeObjMain;
    private GameObject gmeBody;
    private GameObject gmeGaiZi;
    /// <summary>
    /// Local position that gmeGaiZi returns to, chosen in Awake for each size variant. Each frame
    /// compares gmeGaiZi against it to set the sealed flag and to snap gmeGaiZi home. It stays zero
    /// if the object's name matches none of the four prefixes.
    /// </summary>
    private Vector3 v3GaiZiInitLocalPosition;
    private GameObject gmeTop;
    private GameObject gmeLiquidMesh;
    /// <summary>
    /// Body x scale divided by 1.077, so a body x scale of 1.077 gives 1 and 0.5385 gives 0.5.
    /// Start multiplies every profile length by this value and every volume by its cube.
    /// </summary>
    private float initMeshScale;
    private GameObject gmeGasMesh;
    private GameObject gmeSolidMesh;
    private GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Ten slots, filled in Awake from the children "keLiMesh0" to "keLiMesh9" and passed by ref to
    /// DrawAll each frame.
    /// </summary>
    private GameObject[] gmeSolidMeshKeLi = new GameObject[10];
    private GameObject gmePSQiPaoTypeA;
    private GameObject gmePSQiPaoTypeB;
    private GameObject gmePSChenDianTypeA;
    private GameObject gmePSChenDianTypeB;
    private LabObjectChem labObj;
    /// <summary>
    /// Set only in Awake from the name prefix. It stays null if no prefix matches, and a null
    /// string sends the switch below to its default branch.
    /// </summary>
    private string mlType;
    /// <summary>
    /// Inset applied to the desktop x and z bounds, so the placement limits keep the object this
    /// far from each edge.
    /// </summary>
    private float halfR;

    private void Awake() {
        gmeObjMain = gameObject;
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Body");
        gmeGaiZi = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "GaiZi");
        gmeTop = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "白色发泡塑料");
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PSQiPaoTypeA");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PSQiPaoTypeB");
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PSChenDianTypeA");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PSChenDianTypeB");
        // The prefix is read before the rename below replaces it. ObjNameNO is post-incremented:
        // with ObjNameNO at 5 the object becomes "NEW_NAME_15", the counter moves to 6, and
        // showName later gets 5 back from ObjNameNO - 1.
        if (gmeObjMain.name.StartsWith("NAME_PREFIX_1")) {
            mlType = "ML_TYPE_1";
            gmeObjMain.name = "NEW_NAME_1" + Lab3D.ObjNameNO++;
            v3GaiZiInitLocalPosition = new Vector3(0f, 0.1509f, 0f);
        } else if (gmeObjMain.name.StartsWith("NAME_PREFIX_2")) {
            mlType = "ML_TYPE_2";
            gmeObjMain.name = "NEW_NAME_2" + Lab3D.ObjNameNO++;
            v3GaiZiInitLocalPosition = new Vector3(0f, 0.205224f, 0f);
        } else if (gmeObjMain.name.StartsWith("NAME_PREFIX_3")) {
            mlType = "ML_TYPE_3";
            gmeObjMain.name = "NEW_NAME_3" + Lab3D.ObjNameNO++;
            v3GaiZiInitLocalPosition = new Vector3(0f, 0.2579896f, 0f);
        } else if (gmeObjMain.name.StartsWith("NAME_PREFIX_4")) {
            mlType = "ML_TYPE_4";
            gmeObjMain.name = "NEW_NAME_4" + Lab3D.ObjNameNO++;
            v3GaiZiInitLocalPosition = new Vector3(0f, 0.3250386f, 0f);
        }
        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "LiquidMesh");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "GasMesh");
        // initMeshScale must be set here, before Start, because Start multiplies every table entry
        // by it.
        initMeshScale = gmeBody.transform.localScale.x / 1.077f;
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMesh");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "PowderMesh");
        for (int i = 0; i < 10; i++) {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "keLiMesh" + i);
        }
        // Registers gmeGaiZi with Lab3D's translate controls, with min/max checking switched on
        // and the bounds and rotation given here.
        Lab3D.TranslateControl translateControl = new Lab3D.TranslateControl();
        translateControl.gameObject = gmeGaiZi;
        translateControl.type = 1;
        translateControl.isCheckMinMax = true;
        translateControl.min = new Vector3(-1f, 0f, 0f);
        translateControl.max = new Vector3(1f, 1f, 0f);
        translateControl.rotate = new Vector3(90f, 0f, 0f);
        Lab3D.tranCtrls.Add(translateControl);
        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.showName = "烧杯" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        // Each size gets its own prefab name, type string and halfR. An unmatched name logs an
        // error and leaves halfR at 0, so the limits below then span the whole desktop.
        switch (mlType) {
            case "ML_TYPE_1":
                labObj.prefabName = "ICYYPGPD";
                labObj.type = "容OrgYY烂OrgGY";
                halfR = 0.025f;
                break;
            case "ML_TYPE_2":
                labObj.prefabName = "PREFAB_2";
                labObj.type = "TYPE_2";
                halfR = 0.03f;
                break;
            case "ML_TYPE_3":
                labObj.prefabName = "PREFAB_3";
                labObj.type = "TYPE_3";
                halfR = 0.0325f;
                break;
            case "ML_TYPE_4":
                labObj.prefabName = "PREFAB_4";
                labObj.type = "TYPE_4";
                halfR = 0.035f;
                break;
            default:
                Debug.LogError("UNKNOWN_ML_TYPE");
                break;
        }
        // The spawn transform is kept as position0, eulerAngles0 and scale0, and Start writes
        // these back onto the transform.
        labObj.position0 = base.transform.position;
        labObj.eulerAngles0 = base.transform.eulerAngles;
        labObj.scale0 = base.transform.localScale;
        labObj.isCastShadows = true;
        // Rigidbody settings are copied once here. Update restores useGravity and isKinematic from
        // these copies whenever the object stops being held. Without a Rigidbody the stored mass
        // defaults to 1.
        Rigidbody rigidbodyMain = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigidbodyMain != null) {
            labObj.isRigidbody = true;
            labObj.isUseGravity = rigidbodyMain.useGravity;
            labObj.isKinematic = rigidbodyMain.isKinematic;
            labObj.mass = rigidbodyMain.mass;
        } else {
            labObj.isRigidbody = false;
            labObj.isUseGravity = false;
            labObj.isKinematic = false;
            labObj.mass = 1f;
        }
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // Example: with desktopMin.x at -0.5 and halfR 0.03, the lowest allowed x is -0.47. The y
        // bounds get no inset.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
        // Of the Euler axes, X and Y are fixed and only Z is left unlimited.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);

        // Seven link-to properties share the link name "LINK_NAME" and start at the origin.
        // UpdateLinkToPropertys moves every one of them to the object's world position each frame,
        // and Update disables all of them while isDaoZhi is set.
        Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "LINK_TYPE_1";
        linkToProperty.linkNameSW = "LINK_NAME";
        linkToProperty.position = new Vector3(0f, 0f, 0f);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = 0f;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0f;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.z = 0f;
        labObj.linkToPropertys.Add(linkToProperty);

        // LINK_TYPE_2 sets only the y axis, and also sets ryRevType to 1 and ry to 0.01.
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "LINK_TYPE_2";
        linkToProperty.linkNameSW = "LINK_NAME";
        linkToProperty.position = new Vector3(0f, 0f, 0f);
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.ryRevType = 1;
        linkToProperty.rangeMin.y = 0f;
        linkToProperty.ry = 0.01f;
        labObj.linkToPropertys.Add(linkToProperty);

        // LINK_TYPE_3, like LINK_TYPE_7, constrains only the y axis.
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "LINK_TYPE_3";
        linkToProperty.linkNameSW = "LINK_NAME";
        linkToProperty.position = new Vector3(0f, 0f, 0f);
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0f;
        labObj.linkToPropertys.Add(linkToProperty);

        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "LINK_TYPE_4";
        linkToProperty.linkNameSW = "LINK_NAME";
        linkToProperty.position = new Vector3(0f, 0f, 0f);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = 0f;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0f;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.z = 0f;
        labObj.linkToPropertys.Add(linkToProperty);

        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "LINK_TYPE_5";
        linkToProperty.linkNameSW = "LINK_NAME";
        linkToProperty.position = new Vector3(0f, 0f, 0f);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = 0f;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0f;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.z = 0f;
        labObj.linkToPropertys.Add(linkToProperty);

        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "LINK_TYPE_6";
        linkToProperty.linkNameSW = "LINK_NAME";
        linkToProperty.position = new Vector3(0f, 0f, 0f);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = 0f;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0f;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.z = 0f;
        labObj.linkToPropertys.Add(linkToProperty);

        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "LINK_TYPE_7";
        linkToProperty.linkNameSW = "LINK_NAME";
        linkToProperty.position = new Vector3(0f, 0f, 0f);
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0f;
        labObj.linkToPropertys.Add(linkToProperty);

        Lab3D.AddTCBoxA(labObj, "LINK_NAME");
        // Slot 0 of vector3Dates holds gmeGaiZi's local position. Start restores gmeGaiZi from it
        // and LateUpdate rewrites it every frame.
        labObj.vector3Dates.Add(gmeGaiZi.transform.localPosition);
        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        // The menu offset scales with initMeshScale: 30 units at scale 1 and 15 at scale 0.5.
        labObj.labMenu.menuPosition = new Vector3(30f * initMeshScale, 30f * initMeshScale, 0f);
        // iCount, strMenu and iMenuState must all agree on seven entries. Update's auto control
        // rewrites only entries 0 to 2, so entries 3 to 6 keep the state 2 set here.
        labObj.labMenu.iCount = 7;
        labObj.labMenu.strMenu = new string[7];
        labObj.labMenu.iMenuState = new int[7];
        labObj.labMenu.isShowing = false;
        labObj.labMenu.strMenu[0] = "放置到杯中";
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[1] = "倾倒";
        labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[2] = "切换形态";
        labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[3] = "显示/隐藏压力";
        labObj.labMenu.iMenuState[3] = 2;
        labObj.labMenu.strMenu[4] = "添加刻度";
        labObj.labMenu.iMenuState[4] = 2;
        labObj.labMenu.strMenu[5] = "发泡盖密封";
        labObj.labMenu.iMenuState[5] = 2;
        labObj.labMenu.strMenu[6] = "调节形态";
        labObj.labMenu.iMenuState[6] = 2;
        labObj.settingDialogName = "SETTING_DIALOG";
        // The object is added to Lab3D.labObjs last, after every field above has been filled.
        Lab3D.labObjs.Add(labObj);
    }

    /// <summary>
    /// Runs after Awake, so labObj already exists; this method builds the labRongQi profile and
    /// then reapplies the saved state.
    /// </summary>
    private void Start()
    {
        // HRStep has HRCount rows of two columns. The first column grows row by row from 0.004 to
        // 0.3223, and both columns are multiplied by initMeshScale, so at scale 0.5 row 0 becomes
        // 0.002 and 0.015.
        labObj.labRongQi.HRCount = 37;
        labObj.labRongQi.degStep = 6f;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[0, 0] = 0.004f * initMeshScale;
        labObj.labRongQi.HRStep[0, 1] = 0.03f * initMeshScale;
        labObj.labRongQi.HRStep[1, 0] = 0.006f * initMeshScale;
        labObj.labRongQi.HRStep[1, 1] = 0.036f * initMeshScale;
        labObj.labRongQi.HRStep[2, 0] = 0.008f * initMeshScale;
        labObj.labRongQi.HRStep[2, 1] = 0.04f * initMeshScale;
        labObj.labRongQi.HRStep[3, 0] = 0.01f * initMeshScale;
        labObj.labRongQi.HRStep[3, 1] = 0.043f * initMeshScale;
        labObj.labRongQi.HRStep[4, 0] = 0.012f * initMeshScale;
        labObj.labRongQi.HRStep[4, 1] = 0.0455f * initMeshScale;
        labObj.labRongQi.HRStep[5, 0] = 0.014f * initMeshScale;
        labObj.labRongQi.HRStep[5, 1] = 0.0474f * initMeshScale;
        labObj.labRongQi.HRStep[6, 0] = 0.016f * initMeshScale;
        labObj.labRongQi.HRStep[6, 1] = 0.0488f * initMeshScale;
        labObj.labRongQi.HRStep[7, 0] = 0.018f * initMeshScale;
        labObj.labRongQi.HRStep[7, 1] = 0.0498f * initMeshScale;
        labObj.labRongQi.HRStep[8, 0] = 0.02f * initMeshScale;
        labObj.labRongQi.HRStep[8, 1] = 0.0507f * initMeshScale;
        labObj.labRongQi.HRStep[9, 0] = 0.022f * initMeshScale;
        labObj.labRongQi.HRStep[9, 1] = 0.0514f * initMeshScale;
        labObj.labRongQi.HRStep[10, 0] = 0.024f * initMeshScale;
        labObj.labRongQi.HRStep[10, 1] = 0.052f * initMeshScale;
        labObj.labRongQi.HRStep[11, 0] = 0.028f * initMeshScale;
        labObj.labRongQi.HRStep[11, 1] = 0.0528f * initMeshScale;
        labObj.labRongQi.HRStep[12, 0] = 0.032f * initMeshScale;
        labObj.labRongQi.HRStep[12, 1] = 0.0534f * initMeshScale;
        labObj.labRongQi.HRStep[13, 0] = 0.036f * initMeshScale;
        labObj.labRongQi.HRStep[13, 1] = 0.0537f * initMeshScale;
        labObj.labRongQi.HRStep[14, 0] = 0.04f * initMeshScale;
        labObj.labRongQi.HRStep[14, 1] = 0.0535f * initMeshScale;
        labObj.labRongQi.HRStep[15, 0] = 0.044f * initMeshScale;
        labObj.labRongQi.HRStep[15, 1] = 0.0532f * initMeshScale;
        labObj.labRongQi.HRStep[16, 0] = 0.048f * initMeshScale;
        labObj.labRongQi.HRStep[16, 1] = 0.0526f * initMeshScale;
        labObj.labRongQi.HRStep[17, 0] = 0.054f * initMeshScale;
        labObj.labRongQi.HRStep[17, 1] = 0.0514f * initMeshScale;
        labObj.labRongQi.HRStep[18, 0] = 0.06f * initMeshScale;
        labObj.labRongQi.HRStep[18, 1] = 0.0498f * initMeshScale;
        labObj.labRongQi.HRStep[19, 0] = 0.066f * initMeshScale;
        labObj.labRongQi.HRStep[19, 1] = 0.0477f * initMeshScale;
        labObj.labRongQi.HRStep[20, 0] = 0.072f * initMeshScale;
        labObj.labRongQi.HRStep[20, 1] = 0.0452f * initMeshScale;
        labObj.labRongQi.HRStep[21, 0] = 0.078f * initMeshScale;
        labObj.labRongQi.HRStep[21, 1] = 0.0426f * initMeshScale;
        labObj.labRongQi.HRStep[22, 0] = 0.084f * initMeshScale;
        labObj.labRongQi.HRStep[22, 1] = 0.0396f * initMeshScale;
        labObj.labRongQi.HRStep[23, 0] = 0.09f * initMeshScale;
        labObj.labRongQi.HRStep[23, 1] = 0.0364f * initMeshScale;
        labObj.labRongQi.HRStep[24, 0] = 0.096f * initMeshScale;
        labObj.labRongQi.HRStep[24, 1] = 0.0326f * initMeshScale;
        labObj.labRongQi.HRStep[25, 0] = 0.102f * initMeshScale;
        labObj.labRongQi.HRStep[25, 1] = 0.0284f * initMeshScale;
        labObj.labRongQi.HRStep[26, 0] = 0.1136f * initMeshScale;
        labObj.labRongQi.HRStep[26, 1] = 0.0202f * initMeshScale;
        labObj.labRongQi.HRStep[27, 0] = 0.1159f * initMeshScale;
        labObj.labRongQi.HRStep[27, 1] = 0.0187f * initMeshScale;
        labObj.labRongQi.HRStep[28, 0] = 0.1181f * initMeshScale;
        labObj.labRongQi.HRStep[28, 1] = 0.0174f * initMeshScale;
        labObj.labRongQi.HRStep[29, 0] = 0.12054f * initMeshScale;
        labObj.labRongQi.HRStep[29, 1] = 0.0161f * initMeshScale;
        labObj.labRongQi.HRStep[30, 0] = 0.12331f * initMeshScale;
        labObj.labRongQi.HRStep[30, 1] = 0.015f * initMeshScale;
        labObj.labRongQi.HRStep[31, 0] = 0.12541f * initMeshScale;
        labObj.labRongQi.HRStep[31, 1] = 0.01408f * initMeshScale;
        labObj.labRongQi.HRStep[32, 0] = 0.12942f * initMeshScale;
        labObj.labRongQi.HRStep[32, 1] = 0.01267f * initMeshScale;
        labObj.labRongQi.HRStep[33, 0] = 0.13319f * initMeshScale;
        labObj.labRongQi.HRStep[33, 1] = 0.01163f * initMeshScale;
        labObj.labRongQi.HRStep[34, 0] = 0.28839f * initMeshScale;
        labObj.labRongQi.HRStep[34, 1] = 0.01248f * initMeshScale;
        labObj.labRongQi.HRStep[35, 0] = 0.29165f * initMeshScale;
        labObj.labRongQi.HRStep[35, 1] = 0.01077f * initMeshScale;
        labObj.labRongQi.HRStep[36, 0] = 0.3223f * initMeshScale;
        labObj.labRongQi.HRStep[36, 1] = 0.01329f * initMeshScale;
        labObj.labRongQi.CreatInitMesh(true, true, true);
        // The four sizes are the 1000 ml profile scaled by initMeshScale (their lid seats give 100,
        // 250, 500 and 1000 ml), so volumes scale by its cube; mlType names a size, not a volume.
        float mlScale = initMeshScale * initMeshScale * initMeshScale;
        // HVStep pairs a first-column value scaled by initMeshScale with a second-column value
        // scaled by mlScale. Example at initMeshScale 0.5: mlScale is 0.125, so row 4 becomes
        // 0.09045 and 125.
        labObj.labRongQi.HVCount = 6;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0.002f * initMeshScale;
        labObj.labRongQi.HVStep[0, 1] = 0f;
        labObj.labRongQi.HVStep[1, 0] = 0.056f * initMeshScale;
        labObj.labRongQi.HVStep[1, 1] = 500f * mlScale;
        labObj.labRongQi.HVStep[2, 0] = 0.09f * initMeshScale;
        labObj.labRongQi.HVStep[2, 1] = 900f * mlScale;
        labObj.labRongQi.HVStep[3, 0] = 0.1332f * initMeshScale;
        labObj.labRongQi.HVStep[3, 1] = 975f * mlScale;
        labObj.labRongQi.HVStep[4, 0] = 0.1809f * initMeshScale;
        labObj.labRongQi.HVStep[4, 1] = 1000f * mlScale;
        labObj.labRongQi.HVStep[5, 0] = 0.321f * initMeshScale;
        labObj.labRongQi.HVStep[5, 1] = 1100f * mlScale;
        // In QDStep the first column falls from 100 to 60 in steps of 10, the second column is
        // scaled by mlScale, and the third is 0 in every row.
        labObj.labRongQi.QDCount = 5;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        labObj.labRongQi.QDStep[0, 0] = 100f;
        labObj.labRongQi.QDStep[0, 1] = 0f * mlScale;
        labObj.labRongQi.QDStep[0, 2] = 0f;
        labObj.labRongQi.QDStep[1, 0] = 90f;
        labObj.labRongQi.QDStep[1, 1] = 250f * mlScale;
        labObj.labRongQi.QDStep[1, 2] = 0f;
        labObj.labRongQi.QDStep[2, 0] = 80f;
        labObj.labRongQi.QDStep[2, 1] = 1050f * mlScale;
        labObj.labRongQi.QDStep[2, 2] = 0f;
        labObj.labRongQi.QDStep[3, 0] = 70f;
        labObj.labRongQi.QDStep[3, 1] = 1080f * mlScale;
        labObj.labRongQi.QDStep[3, 2] = 0f;
        labObj.labRongQi.QDStep[4, 0] = 60f;
        labObj.labRongQi.QDStep[4, 1] = 1100f * mlScale;
        labObj.labRongQi.QDStep[4, 2] = 0f;
        // QDSolidStep is symmetric around row 1: -105 maps to 0.04 × initMeshScale, 0 maps to 0,
        // and 105 maps to -0.04 × initMeshScale.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        labObj.labRongQi.QDSolidStep[0, 0] = -105f;
        labObj.labRongQi.QDSolidStep[0, 1] = 0.04f * initMeshScale;
        labObj.labRongQi.QDSolidStep[1, 0] = 0f;
        labObj.labRongQi.QDSolidStep[1, 1] = 0f;
        labObj.labRongQi.QDSolidStep[2, 0] = 105f;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.04f * initMeshScale;
        // talmeRelPoint.y, daoGuanAxisMax.y and maxHeightQD all start from 0.3221 × initMeshScale,
        // with maxHeightQD adding an unscaled 0.25. yBottomQD equals daoGuanAxisMin.y. Update uses
        // half of talmeRelPoint.y as its rotation pivot.
        labObj.labRongQi.talmeRelPoint = new Vector2(-0.01432f * initMeshScale, 0.3221f * initMeshScale);
        labObj.labRongQi.yBottomQD = 0.002f * initMeshScale;
        labObj.labRongQi.maxHeightQD = 0.3221f * initMeshScale + 0.25f;
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0f, 0.002f * initMeshScale, 0f);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0f, 0.3221f * initMeshScale, 0f);
        labObj.labRongQi.daoGuanAxisR = 0.005f * initMeshScale;
        // fMaxV is read from the last HVStep row, so this line must follow the HVStep table; at
        // scale 1, 1100 × 1e-06 gives 0.0011. initGasDX then receives the chemContainer with fMaxV
        // already set.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-06f;
        LabRongQi.initGasDX(labObj.chemContainer);
        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0f, 0.005f, 0f);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0f, 0.005f, 0f);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0f, 0.05f, 0f);
        // The emission and shape modules of each particle system are cached on labRongQi, and each
        // system is stopped at startup.
        labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
        labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
        labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
        labObj.labRongQi.psSolidQiPao.Stop();
        labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
        labObj.labRongQi.emLiquidQiPao = labObj.labRongQi.psLiquidQiPao.emission;
        labObj.labRongQi.shapeLiquidQiPao = labObj.labRongQi.psLiquidQiPao.shape;
        labObj.labRongQi.psLiquidQiPao.Stop();
        labObj.labRongQi.psChenDianTypeA = gmePSChenDianTypeA.GetComponent<ParticleSystem>();
        labObj.labRongQi.emChenDianTypeA = labObj.labRongQi.psChenDianTypeA.emission;
        labObj.labRongQi.shapeChenDianTypeA = labObj.labRongQi.psChenDianTypeA.shape;
        labObj.labRongQi.psChenDianTypeA.Stop();
        // The transform is rebuilt from the saved values. Rotation is reset to identity and then
        // rotated by eulerAngles0, scale comes from scale0, and gmeGaiZi's position comes from
        // vector3Dates[0].
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        gmeGaiZi.transform.localPosition = labObj.vector3Dates[0];
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        // Position fixing, the link refresh and one direct Update call run here. As a result the
        // clamped position, the links and the drawn contents are already set when Start returns.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Update();
    }

    private void LateUpdate()
    {
        // PSXiuZheng is applied to the three cached particle systems, each with its child's local
        // position. psSolidQiPao and psLiquidQiPao pass 0 and psChenDianTypeA passes 1.
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        // Snap rule: gmeGaiZi is set exactly onto v3GaiZiInitLocalPosition when the mouse is not
        // down, it is within 0.015 of that position, and no DOTween tween runs on its transform.
        // For example, 0.01 off snaps while 0.02 off stays put. The exact match lets the next
        // Update's 0.001 test set isMiFeng, and the tween check keeps the snap from cutting an
        // animation short.
        if (Lab3D.mouseState != MouseState.MouseDown && Vector3.Distance(gmeGaiZi.transform.localPosition, v3GaiZiInitLocalPosition) < 0.015f &&
            !DOTween.IsTweening(gmeGaiZi.transform)) {
            gmeGaiZi.transform.localPosition = v3GaiZiInitLocalPosition;
        }
        // Recorded after the snap so that vector3Dates[0] holds the final position for this frame.
        labObj.vector3Dates[0] = gmeGaiZi.transform.localPosition;
    }

    private void Update()
    {
        // isMiFeng is recomputed every frame. It is cleared first and set again only when gmeGaiZi
        // is within 0.001 of its initial local position, which LateUpdate's snap produces.
        labObj.chemContainer.isMiFeng = false;
        if (Vector3.Distance(gmeGaiZi.transform.localPosition, v3GaiZiInitLocalPosition) < 0.001f)
        {
            labObj.chemContainer.isMiFeng = true;
        }
        // Only entries 0 to 2 are managed here. An entry not at Hide is reset to enabled and then
        // lowered to 0: entry 0 while isTalmeRel is set, entry 1 unless isDaoZhi or isTalmeRel is
        // set, and entry 2 while isDaoZhi is set.
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.labRongQi.isTalmeRel)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
            }
            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
                {
                    labObj.labMenu.iMenuState[1] = 0;
                }
            }
            if (labObj.labMenu.iMenuState[2] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
                // While isDaoZhi is set, this block also sets entry 0 to 0, overriding the result
                // of entry 0's own check above.
                if (labObj.labRongQi.isDaoZhi)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                    labObj.labMenu.iMenuState[2] = 0;
                }
            }
        }
        // With isDaoZhi set and isTalmeRel clear, the object is forced to 180 degrees about world
        // Z around pivot c, placed half of talmeRelPoint.y up its local axis. The first
        // RotateAround undoes the current Z angle, moving the position around c. The rotation is
        // then zeroed and the second RotateAround turns the object by forceDeg, so the result is
        // the same whatever the previous tilt.
        if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.isDaoZhi)
        {
            labObj.labRongQi.isForceDeg = true;
            labObj.labRongQi.forceDeg = 180f;
            Vector3 c = base.gameObject.transform.TransformPoint(new Vector3(0f, labObj.labRongQi.talmeRelPoint.y / 2f, 0f));
            labObj.gmeObj.transform.RotateAround(c, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
            labObj.gmeObj.transform.rotation = Quaternion.identity;
            labObj.gmeObj.transform.RotateAround(c, Vector3.forward, labObj.labRongQi.forceDeg);
            // When gmeTop is below world y 0.0065, the object is raised 0.0065 per frame, so it
            // climbs over successive frames until that child clears the threshold.
            if (gmeTop.transform.position.y < 0.0065f)
            {
                labObj.gmeObj.transform.position += new Vector3(0f, 0.0065f, 0f);
            }
        }
        // When gmeGaiZi is off its initial position and below world y 0.03, it is raised 0.005 per
        // frame. From y 0.01 it takes four frames to reach 0.03 and stop.
        if (Vector3.Distance(gmeGaiZi.transform.localPosition, v3GaiZiInitLocalPosition) > 0.001f && gmeGaiZi.transform.position.y < 0.03f)
        {
            gmeGaiZi.transform.position += new Vector3(0f, 0.005f, 0f);
        }

        // While isDaoZhi is set, every yp entry whose wutai starts with "液" is zeroed across all
        // the parallel lists. Entries starting with "固", "气", "WUTAI_C" or "WUTAI_D" are zeroed as
        // well, unless isMiFeng or isDaoZhiAndInWater is set. The indexing requires every parallel
        // list to be at least yp.Count long.
        if (labObj.labRongQi.isDaoZhi)
        {
            for (int d = 0; d < labObj.chemContainer.yp.Count; d++)
            {
                string wutai = labObj.chemContainer.yp[d].wutai;
                if (wutai.StartsWith("液") ||
                    (!labObj.chemContainer.isMiFeng && !labObj.labRongQi.isDaoZhiAndInWater &&
                     (wutai.StartsWith("固") || wutai.StartsWith("气") || wutai.StartsWith("WUTAI_C") || wutai.StartsWith("WUTAI_D"))))
                {
                    labObj.chemContainer.yp_zhiliang[d] = 0f;
                    labObj.chemContainer.yp_tiji[d] = 0f;
                    labObj.chemContainer.yp_mol[d] = 0f;
                    labObj.chemContainer.yp_zhiliang_bl[d] = "";
                    labObj.chemContainer.yp_mol_bl[d] = "";
                    labObj.chemContainer.iType[d] = 0;
                    labObj.chemContainer.chendian_mol[d] = 0f;
                    labObj.chemContainer.chendian_mol_add[d] = 0f;
                    labObj.chemContainer.chendian_mol_reduce[d] = 0f;
                }
            }
            // All link-to properties are disabled in frames where isDaoZhi is set and re-enabled
            // in every other frame.
            foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys) {
                linkToProperty.isEnable = false;
            }
        }
        else
        {
            foreach (Lab3D.LinkToProperty linkToProperty2 in labObj.linkToPropertys)
            {
                linkToProperty2.isEnable = true;
            }
        }
        // Drawing, DealTalmeRel and DealYiChu run after the clearing above, so they see this
        // frame's amounts.
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
        labObj.labRongQi.DealTalmeRel(labObj, 0f);
        labObj.labRongQi.DealYiChu(labObj);

        // Mass is rebuilt from scratch each frame. It starts from the Rigidbody mass (0 without
        // one), adds all_zhi_liang × 0.001, subtracts all_fuli, then adds linked-by masses.
        // Example: 0.2 + 500 × 0.001 − 0 gives 0.7, and one linked object of 0.1 brings it to 0.8.
        labObj.mass = 0f;
        Rigidbody rigidbodyObj = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigidbodyObj != null)
        {
            labObj.mass = rigidbodyObj.mass;
        }
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
        foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys) {
            LabObject labObject = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
            // A linked-by object's mass is left out only while the mouse is down and that object
            // is on the "Obj" layer.
            if (Lab3D.mouseState != MouseState.MouseDown || labObject.gmeObj.layer != LayerMask.NameToLayer("Obj")) {
                labObj.mass += labObject.mass;
            }
        }

        // The object counts as held while it is dragged on the "Obj" layer, or while isTalmeRel or
        // isDaoZhi is set. While held, physics pauses: gravity off, non-kinematic, asleep, zero
        // velocity. Otherwise the Awake values are restored and only horizontal velocity is
        // cleared, so a falling object keeps falling.
        bool isHeld = (gmeObjMain.layer == LayerMask.NameToLayer("Obj") && Lab3D.mouseState == MouseState.MouseDown) ||
                      labObj.labRongQi.isTalmeRel || labObj.labRongQi.isDaoZhi;
        if (rigidbodyObj != null)
        {
            if (isHeld)
            {
                rigidbodyObj.useGravity = false;
                rigidbodyObj.isKinematic = false;
                rigidbodyObj.Sleep();
                rigidbodyObj.velocity = new Vector3(0f, 0f, 0f);
            }
            else
            {
                rigidbodyObj.useGravity = labObj.isUseGravity;
                rigidbodyObj.isKinematic = labObj.isKinematic;
                rigidbodyObj.WakeUp();
                rigidbodyObj.velocity = new Vector3(0f, rigidbodyObj.velocity.y, 0f);
            }
        }

        // Body shadows are always on when isAlwaysShowShadow is set; otherwise they are on only
        // while the object is on the "Obj" layer.
        if (Lab3D.isAlwaysShowShadow)
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
        }
        else if (gmeObjMain.layer != LayerMask.NameToLayer("Obj"))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
        }

        // The order matters. Properties are refreshed, Lab3D updates the links, and the object
        // moves to its link target. Position and velocity are then clamped, and the properties are
        // refreshed again so linked objects read the corrected position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    public void UpdateLinkByPropertys()
    {
    }

    /// <summary>
    /// Moves each link-to property to the object's world position, replacing the origin set in
    /// Awake. Update calls this both before and after position fixing.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys) {
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    /// <summary>
    /// Does nothing while this object is being dragged on the "Obj" layer. For any link other than
    /// "固定", the Rigidbody is made kinematic and the object is placed at the link's property
    /// position plus relativePosition. A "固定" link copies only the linked object's z, and only when
    /// this object is on the "Obj" layer or has exactly one link.
    /// </summary>
    public void UpdateTransFormForLink()
    {
        if (gmeObjMain.layer == LayerMask.NameToLayer("Obj") && Lab3D.mouseState == MouseState.MouseDown) {
            return;
        }
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos) {
            if (linkedTo.linkType != "固定") {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer("Obj") || labObj.linkedTos.Count == 1)
            {
                GameObject gmeObjCheck = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObjCheck.transform.position.z);
            }
        }
    }
}
