/*
 * Drives one test tube in the 3D chemistry lab, built from a prefab whose name prefix picks the
 * reagent. Awake turns the prefix into a fill amount, geometry scale, movement limits, link slots
 * and a menu, and registers the tube in Lab3D.labObjs; Start then sets container profiles and
 * particle systems in labObj.labRongQi and runs one Update. Each frame Update works out whether a
 * stopper seals the mouth, sets the menu states, snaps the tube to a requested tilt, redraws its
 * contents, runs the timed shake, and re-syncs link positions around UpdateLinkTos. Most state
 * lives in the shared labObj, and intDates[0] holds the requested tilt in degrees.
 */
using UnityEngine;
using static Lab3D;

public partial class chm_gao_015_ShiGuan : MonoBehaviour
{
    /// <summary>
    /// Tube body renderer; shadow casting is switched on it each frame, and initMeshScaleX/Y are
    /// taken from its local scale.
    /// </summary>
    GameObject gmeBody;
    /// <summary>
    /// Broken-glass child; while it is active in the hierarchy the tube is never treated as sealed.
    /// </summary>
    GameObject gmeBody_Break;
    /// <summary>
    /// Both link anchors are looked up with the same "ShiGuanKou" prefix, so they refer to the same
    /// mouth child object.
    /// </summary>
    GameObject linkToCenter;
    GameObject linkByCenterShiGuanKou;

    //震荡
    GameObject gmeShake;
    /// <summary>
    /// True from the frame a shake starts until its lifetime runs out; it keeps a second shaker
    /// object from being created while isZhenDang is still set.
    /// </summary>
    private bool isShaking;
    /// <summary>
    /// Index given to this tube at creation; Start appends it to the localized display name.
    /// </summary>
    private int number;
    private GameObject gmeLiquidMesh;
    /// <summary>
    /// Ratio of the body's local scale to a reference size (x / 0.024, y / 0.02146); a body at
    /// exactly that size gives 1, and every geometry value in Start is multiplied by it.
    /// </summary>
    private float initMeshScaleX;
    private float initMeshScaleY;
    /// <summary>
    /// Fill amount relative to the largest type, fml / 98.125: 1.0 for KMnO4, about 0.512 for H2O
    /// (50.24 / 98.125).
    /// </summary>
    private float initmlScale;
    private GameObject gmeGasMesh;//气
    private GameObject gmeSolidMesh;
    private GameObject gmeSolidMeshFenMo;//粉末
    private GameObject[] gmeSolidMeshKeLi;//颗粒
    private GameObject gmePSQiPaoTypeA;//气泡
    private GameObject gmePSQiPaoTypeB;//气泡
    public ParticleSystem psParticleSteam;
    //绘制试管液态沉淀
    private GameObject gmePSChenDianTypeA;
    private GameObject gmePSChenDianTypeB;
    LabObjectChem labObj;
    private string mlType;
    /// <summary>
    /// Reagent amount picked in Awake from the name prefix; it stays 0 for an unknown prefix, which
    /// makes initmlScale 0.
    /// </summary>
    private float fml;
    /// <summary>
    /// Margin kept between the tube and the desktop edges on x and z; 0.03 for every known type,
    /// and it stays 0 otherwise.
    /// </summary>
    private float halfR;
    /// <summary>
    /// Pose saved when a shake starts and restored when it ends.
    /// </summary>
    private Vector3 backupPosition, backupeulerAngles;
    private float startTimeZD;

    /// <summary>
    /// Runs before Start, so labObj with its link slots and menu exists before any other script
    /// looks it up in Lab3D.labObjs.
    /// </summary>
    void Awake()
    {
        gmeBody = GetChildGameObjectStartsWith(this.gameObject, "ShiGuan");
        gmeBody_Break = GetChildGameObjectByName(this.gameObject, "ShiGuanBreak");
        gmePSQiPaoTypeA = GetChildGameObjectStartsWith(this.gameObject, "PSQiPaoTypeA");
        gmePSQiPaoTypeB = GetChildGameObjectStartsWith(this.gameObject, "PSQiPaoTypeB");
        gmePSChenDianTypeA = GetChildGameObjectStartsWith(this.gameObject, "PSChenDianTypeA");
        gmePSChenDianTypeB = GetChildGameObjectStartsWith(this.gameObject, "PSChenDianTypeB");
        linkToCenter = GetChildGameObjectStartsWith(this.gameObject, "ShiGuanKou");
        linkByCenterShiGuanKou = GetChildGameObjectStartsWith(this.gameObject, "ShiGuanKou");

        // The first matching prefix wins, and each branch renames the object with the shared
        // counter and increments it, so the name gets a unique suffix.
        if (this.name.StartsWith("ShiGuan_H2SO3"))
        {
            mlType = "H2SO3";
            fml = 6.28f;
            this.name = "ShiGuan_H2SO3_" + ObjNameNO++;
        }
        else if (this.name.StartsWith("ShiGuan_Fe"))
        {
            mlType = "Fe";
            fml = 10.85f;
            this.name = "ShiGuan_Fe_" + ObjNameNO++;
        }
        else if (this.name.StartsWith("ShiGuan_Cu"))
        {
            mlType = "Cu";
            fml = 21.2f;
            this.name = "ShiGuan_Cu_" + ObjNameNO++;
        }
        else if (this.name.StartsWith("ShiGuan_BaSO4H2O"))
        {
            mlType = "BaSO4H2O";
            fml = 36.6f;
            this.name = "ShiGuan_BaSO4H2O_" + ObjNameNO++;
        }
        else if (this.name.StartsWith("ShiGuan_H2O"))
        {
            mlType = "H2O";
            fml = 50.24f;
            this.name = "ShiGuan_H2O_" + ObjNameNO++;
        }
        else if (this.name.StartsWith("ShiGuan_KMnO4"))
        {
            mlType = "KMnO4";
            fml = 98.125f;
            this.name = "ShiGuan_KMnO4_" + ObjNameNO++;
        }
        // For an unknown type, this reads the counter without incrementing it.
        if (mlType == null)
            this.name = "ShiGuan_" + ObjNameNO;

        gmeLiquidMesh = GetChildGameObjectStartsWith(this.gameObject, "MeshLiquid");
        gmeGasMesh = GetChildGameObjectStartsWith(this.gameObject, "MeshGas");
        // With a body scale x of 0.048 this gives 2, which doubles the menu offset and every
        // x-based geometry value in Start.
        initMeshScaleX = gmeBody.transform.localScale.x / 0.024f;
        initMeshScaleY = gmeBody.transform.localScale.y / 0.02146f;
        initmlScale = fml / 98.125f;
        gmeSolidMesh = GetChildGameObjectStartsWith(this.gameObject, "MeshSolid");
        gmeSolidMeshFenMo = GetChildGameObjectStartsWith(this.gameObject, "MeshSolidFenMo");
        // Ten grain-mesh slots are filled from children named MeshSolidKeLi0 to MeshSolidKeLi9.
        gmeSolidMeshKeLi = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = GetChildGameObjectStartsWith(this.gameObject, "MeshSolidKeLi" + i);
        }

        labObj = new LabObjectChem();
        labObj.gmeObj = this.gameObject;
        labObj.name = this.gameObject.name;
        // ObjNameNO was incremented during renaming, so ObjNameNO - 1 is the suffix this tube just
        // received; Start replaces this placeholder with the localized name.
        labObj.showName = "Name" + (ObjNameNO - 1);
        number = ObjNameNO - 1;
        labObj.parentName = "";
        // Back-reference from the chemistry container to its owner object.
        labObj.chemContainer.labObj = labObj;

        if (mlType == "H2SO3")
        {
            labObj.prefabName = "LabObjectChemShiGuan_H2SO3";
            labObj.type = "ShiGuanH2SO3";
            halfR = 0.03f;
        }
        else if (mlType == "Fe")
        {
            labObj.prefabName = "LabObjectChemShiGuan_Fe";
            labObj.type = "ShiGuanFe";
            halfR = 0.03f;
        }
        else if (mlType == "Cu")
        {
            labObj.prefabName = "LabObjectChemShiGuan_Cu";
            labObj.type = "ShiGuanCu";
            halfR = 0.03f;
        }
        else if (mlType == "BaSO4H2O")
        {
            labObj.prefabName = "LabObjectChemShiGuan_BaSO4H2O";
            labObj.type = "ShiGuanBaSO4H2O";
            halfR = 0.03f;
        }
        else if (mlType == "H2O")
        {
            labObj.prefabName = "LabObjectChemShiGuan_H2O";
            labObj.type = "ShiGuanH2O";
            halfR = 0.03f;
        }
        else if (mlType == "KMnO4")
        {
            labObj.prefabName = "LabObjectChemShiGuan_KMnO4";
            labObj.type = "ShiGuanKMnO4";
            halfR = 0.03f;
        }
        else
        {
            UnityEngine.Debug.LogError("mlType is unknown");
        }

        labObj.position0 = this.transform.position;
        labObj.eulerAngles0 = this.transform.eulerAngles;
        labObj.scale0 = this.transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = true;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;

        Rigidbody body = labObj.gmeObj.GetComponent<Rigidbody>();
        if (body != null)
        {
            labObj.mass = body.mass;
        }
        else
        {
            labObj.mass = 1;
        }

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // Allowed positions are the desktop bounds shrunk by halfR on x and z only; y may range
        // over the full desktop height.
        labObj.limitMinPosition = new Vector3(labScene.desktopMin.x + halfR, labScene.desktopMin.y, labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(labScene.desktopMax.x - halfR, labScene.desktopMax.y, labScene.desktopMax.z - halfR);
        // Rotation about x and y is pinned and z is left free, so the tube can only tilt in the
        // screen plane; linear and angular velocity limits are all fixed at zero.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = Vector3.zero;
        labObj.limitAVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitAVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitAVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinAngleVelocity = Vector3.zero;

        // Two accept slots at the mouth, types 1091 and 1093, each taking one partner within a box
        // of ±0.02 on x and z and -0.05 to 0.03 on y around the mouth.
        LinkByProperty linkBy;
        linkBy = new LinkByProperty();
        linkBy.linkType = "1091";
        linkBy.linkNameSW = "ShiGuanKou";
        linkBy.maxLinkCount = 1;
        linkBy.rangeMin.x = -0.02f;
        linkBy.rangeMax.x = 0.02f;
        linkBy.rangeMin.y = -0.05f;
        linkBy.rangeMax.y = 0.03f;
        linkBy.rangeMin.z = -0.02f;
        linkBy.rangeMax.z = 0.02f;
        labObj.linkByPropertys.Add(linkBy);

        linkBy = new LinkByProperty();
        linkBy.linkType = "1093";
        linkBy.linkNameSW = "ShiGuanKou";
        linkBy.maxLinkCount = 1;
        linkBy.rangeMin.x = -0.02f;
        linkBy.rangeMax.x = 0.02f;
        linkBy.rangeMin.y = -0.05f;
        linkBy.rangeMax.y = 0.03f;
        linkBy.rangeMin.z = -0.02f;
        linkBy.rangeMax.z = 0.02f;
        labObj.linkByPropertys.Add(linkBy);

        // Mouth link-to slots of types 1051 and 1052 slide on y, with a half-range that grows with
        // the fill amount, from 0.04 for H2SO3 up to 0.1 for KMnO4; an unknown type leaves the
        // range unset.
        LinkToProperty linkTo;
        linkTo = new LinkToProperty();
        linkTo.linkType = "1051";
        linkTo.linkNameSW = "ShiGuanKou";
        linkTo.position = this.gameObject.transform.position;
        linkTo.yRevType = Lab3D.RevType.HuaDong;
        if (mlType == "H2SO3")
        {
            linkTo.rangeMin.y = -0.04f;
            linkTo.rangeMax.y = 0.04f;
            linkTo._rangeMin.y = -0.04f;
            linkTo._rangeMax.y = 0.04f;
        }
        else if (mlType == "Fe")
        {
            linkTo.rangeMin.y = -0.048f;
            linkTo.rangeMax.y = 0.048f;
            linkTo._rangeMin.y = -0.048f;
            linkTo._rangeMax.y = 0.048f;
        }
        else if (mlType == "Cu")
        {
            linkTo.rangeMin.y = -0.06f;
            linkTo.rangeMax.y = 0.06f;
            linkTo._rangeMin.y = -0.06f;
            linkTo._rangeMax.y = 0.06f;
        }
        else if (mlType == "BaSO4H2O")
        {
            linkTo.rangeMin.y = -0.072f;
            linkTo.rangeMax.y = 0.072f;
            linkTo._rangeMin.y = -0.072f;
            linkTo._rangeMax.y = 0.072f;
        }
        else if (mlType == "H2O")
        {
            linkTo.rangeMin.y = -0.08f;
            linkTo.rangeMax.y = 0.08f;
            linkTo._rangeMin.y = -0.08f;
            linkTo._rangeMax.y = 0.08f;
        }
        else if (mlType == "KMnO4")
        {
            linkTo.rangeMin.y = -0.1f;
            linkTo.rangeMax.y = 0.1f;
            linkTo._rangeMin.y = -0.1f;
            linkTo._rangeMax.y = 0.1f;
        }
        linkTo.ryRevType = 1;
        linkTo.ry = 0;
        linkTo.isCheckByColliderTrigger = true;
        labObj.linkToPropertys.Add(linkTo);

        linkTo = new LinkToProperty();
        linkTo.linkType = "1052";
        linkTo.linkNameSW = "ShiGuanKou";
        linkTo.position = this.gameObject.transform.position;
        linkTo.yRevType = Lab3D.RevType.HuaDong;
        if (mlType == "H2SO3")
        {
            linkTo.rangeMin.y = -0.04f;
            linkTo.rangeMax.y = 0.04f;
            linkTo._rangeMin.y = -0.04f;
            linkTo._rangeMax.y = 0.04f;
        }
        else if (mlType == "Fe")
        {
            linkTo.rangeMin.y = -0.048f;
            linkTo.rangeMax.y = 0.048f;
            linkTo._rangeMin.y = -0.048f;
            linkTo._rangeMax.y = 0.048f;
        }
        else if (mlType == "Cu")
        {
            linkTo.rangeMin.y = -0.06f;
            linkTo.rangeMax.y = 0.06f;
            linkTo._rangeMin.y = -0.06f;
            linkTo._rangeMax.y = 0.06f;
        }
        else if (mlType == "BaSO4H2O")
        {
            linkTo.rangeMin.y = -0.072f;
            linkTo.rangeMax.y = 0.072f;
            linkTo._rangeMin.y = -0.072f;
            linkTo._rangeMax.y = 0.072f;
        }
        else if (mlType == "H2O")
        {
            linkTo.rangeMin.y = -0.08f;
            linkTo.rangeMax.y = 0.08f;
            linkTo._rangeMin.y = -0.08f;
            linkTo._rangeMax.y = 0.08f;
        }
        else if (mlType == "KMnO4")
        {
            linkTo.rangeMin.y = -0.1f;
            linkTo.rangeMax.y = 0.1f;
            linkTo._rangeMin.y = -0.1f;
            linkTo._rangeMax.y = 0.1f;
        }
        linkTo.ryRevType = 1;
        linkTo.ry = 0;
        linkTo.isCheckByColliderTrigger = true;
        labObj.linkToPropertys.Add(linkTo);

        // Bottom link (type 1053) pins all three axes at a fixed point, has a zero range and is
        // not checked by trigger colliders; UpdateTransFormForLink resets the tilt to 0 when it is
        // used.
        linkTo = new LinkToProperty();
        linkTo.linkType = "1053";
        linkTo.linkNameSW = "ShiGuanBottom";
        linkTo.position = this.gameObject.transform.position;
        linkTo.xRevType = Lab3D.RevType.DingDian;
        linkTo.yRevType = Lab3D.RevType.DingDian;
        linkTo.zRevType = Lab3D.RevType.DingDian;
        linkTo.rangeMin = new Vector3(0, 0, 0);
        linkTo.isCheckByColliderTrigger = false;
        labObj.linkToPropertys.Add(linkTo);

        AddTCBoxA(labObj, "ShiGuanKou");
        // intDates[0] is the requested tilt in degrees; Update compares it against 0, 180, -45,
        // -90 and -95.
        labObj.intDates.Add(0);

        labObj.isMenuEnable = true;

        labObj.labMenu = new LabMenu();
        // Menu offset scales with the body width: 30 units on x and y at the reference size.
        labObj.labMenu.menuPosition = new Vector3(30 * initMeshScaleX, 30 * initMeshScaleX, 0);
        labObj.labMenu.iCount = 10;
        // Ten slots are allocated but only 0 to 8 are filled, so slot 9 keeps a null label and
        // state 0.
        labObj.labMenu.strMenu = new string[10];
        labObj.labMenu.iMenuState = new int[10];
        labObj.labMenu.strMenu[0] = "FireButton"; //"开始加热";
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[1] = "ShakeButton"; //摇晃";
        labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[2] = "ClearChenDianButton"; //倒出沉淀
        labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[3] = "ClearShiJiButton"; //倒出试剂
        // Slots 3 to 7 start at state 2; Update recomputes slots 0, 1, 2, 5, 6 and 7 each frame
        // when auto control is on, so slots 3 and 4 keep whatever they are given here or
        // elsewhere.
        labObj.labMenu.iMenuState[3] = 2;
        labObj.labMenu.strMenu[4] = "ShareButton"; //分享试剂";
        labObj.labMenu.iMenuState[4] = 2;
        labObj.labMenu.strMenu[5] = "ChaoButton"; //高温
        labObj.labMenu.iMenuState[5] = 2;
        labObj.labMenu.strMenu[6] = "ChenDianButton";//制备沉淀";
        labObj.labMenu.iMenuState[6] = 2;
        labObj.labMenu.strMenu[7] = "TalmeRelButton";//倒出洁液";
        labObj.labMenu.iMenuState[7] = 2;
        labObj.labMenu.strMenu[8] = "SettingButton";
        labObj.labMenu.iMenuState[8] = (int)EnumMenuState.Hide;
        labObj.settingDialogName = "ShiGuanSettingDialog";

        // Registering makes the tube visible to global lookups such as FindLabObjectByGuid.
        Lab3D.labObjs.Add(labObj);
    }

    /// <summary>
    /// Needs Awake's labObj and the localized dictionary; it ends with a direct Update call so
    /// meshes, links and physics are correct before the first rendered frame.
    /// </summary>
    void Start()
    {
        labObj.showName = Lab3D.languagesDic["Name"] + number;
        psParticleSteam.Stop();

        // Two profile rows; the second is offset 0.02 on its first column, and CreatInitMesh
        // builds the initial meshes from these rows.
        labObj.labRongQi.HRCount = 2;
        labObj.labRongQi.degStep = 3f;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        for (int i = 0; i < labObj.labRongQi.HRCount; i++)
        {
            if (i == 0)
            {
                labObj.labRongQi.HRStep[i, 0] = 0;
                labObj.labRongQi.HRStep[i, 1] = 0;
            }
            else if (i == 1)
            {
                labObj.labRongQi.HRStep[i, 0] = 0.02f;
                labObj.labRongQi.HRStep[i, 1] = 0;
            }
        }
        labObj.labRongQi.CreatInitMesh(true, true, true);

        // Volume profile rows {0, 0} and {0.02, 25}; fMaxV below takes the last row's second
        // column times 1e-06, so 25 gives 2.5e-05.
        labObj.labRongQi.HVCount = 2;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        for (int i = 0; i < labObj.labRongQi.HVCount; i++)
        {
            if (i == 0)
            {
                labObj.labRongQi.HVStep[i, 0] = 0;
                labObj.labRongQi.HVStep[i, 1] = 0;
            }
            else if (i == 1)
            {
                labObj.labRongQi.HVStep[i, 0] = 0.02f;
                labObj.labRongQi.HVStep[i, 1] = 25f;
            }
        }
        labObj.labRongQi.SQXb2 = 1.5f;

        // Six pour rows pair an angle (90 down to 30) with an amount scaled by initmlScale, so for
        // H2O the 85-degree row holds 30 × 0.512 ≈ 15.36 and the last row about 50.2; column 2 is
        // zero for every row.
        labObj.labRongQi.QDCount = 6;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        for (int i = 0; i < labObj.labRongQi.QDCount; i++)
        {
            if (i == 0)
            {
                labObj.labRongQi.QDStep[i, 0] = 90f;
                labObj.labRongQi.QDStep[i, 1] = 0;
            }
            else if (i == 1)
            {
                labObj.labRongQi.QDStep[i, 0] = 85f;
                labObj.labRongQi.QDStep[i, 1] = 30f * initmlScale;
            }
            else if (i == 2)
            {
                labObj.labRongQi.QDStep[i, 0] = 80f;
                labObj.labRongQi.QDStep[i, 1] = 60f * initmlScale;
            }
            else if (i == 3)
            {
                labObj.labRongQi.QDStep[i, 0] = 75f;
                labObj.labRongQi.QDStep[i, 1] = 80f * initmlScale;
            }
            else if (i == 4)
            {
                labObj.labRongQi.QDStep[i, 0] = 70f;
                labObj.labRongQi.QDStep[i, 1] = 90f * initmlScale;
            }
            else if (i == 5)
            {
                labObj.labRongQi.QDStep[i, 0] = 30f;
                labObj.labRongQi.QDStep[i, 1] = 98f * initmlScale;
            }
            labObj.labRongQi.QDStep[i, 2] = 0;
        }

        // Solid-pour rows are symmetric: ±95.1 in the first column with ∓0.0115 scaled by body
        // width, and a zero middle row.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        for (int i = 0; i < labObj.labRongQi.QDSolidCount; i++)
        {
            if (i == 0)
            {
                labObj.labRongQi.QDSolidStep[i, 0] = -95.1f;
                labObj.labRongQi.QDSolidStep[i, 1] = 0.0115f * initMeshScaleX;
            }
            else if (i == 1)
            {
                labObj.labRongQi.QDSolidStep[i, 0] = 0;
                labObj.labRongQi.QDSolidStep[i, 1] = 0;
            }
            else if (i == 2)
            {
                labObj.labRongQi.QDSolidStep[i, 0] = 95.1f;
                labObj.labRongQi.QDSolidStep[i, 1] = -0.0115f * initMeshScaleX;
            }
        }
        // Pour point and axis extents are stored at the reference size and scaled by the body, so
        // a tube twice as tall gets a pour point at y 0.3982.
        labObj.labRongQi.talmeRelPoint = new Vector2(-0.0111f * initMeshScaleX, 0.1991f * initMeshScaleY);
        labObj.labRongQi.yBottomQD = 0.002f * initMeshScaleY;
        labObj.labRongQi.maxHeightQD = 0.25f * initMeshScaleY;
        labObj.labRongQi.SQXb2 = 1.5f;
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScaleY, 0);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.1988f * initMeshScaleY, 0);
        labObj.labRongQi.daoGuanAxisR = 0.009f * initMeshScaleX;
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-06f;
        // Must come after fMaxV is set, since it is given the container whose maximum volume was
        // just assigned.
        LabRongQi.initGasDX(labObj.chemContainer);

        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.001f, 0);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.001f, 0);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.01f, 0);
        labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.01f, 0);

        //绘制试管气泡
        labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
        // Emission and shape modules are cached with their systems so LabRongQi can drive them;
        // each system is stopped until a reaction needs it.
        labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
        labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
        labObj.labRongQi.psSolidQiPao.Stop();
        labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
        labObj.labRongQi.emLiquidQiPao = labObj.labRongQi.psLiquidQiPao.emission;
        labObj.labRongQi.shapeLiquidQiPao = labObj.labRongQi.psLiquidQiPao.shape;
        labObj.labRongQi.psLiquidQiPao.Stop();

        //绘制试管沉淀
        labObj.labRongQi.psChenDianTypeA = gmePSChenDianTypeA.GetComponent<ParticleSystem>();
        labObj.labRongQi.emChenDianTypeA = labObj.labRongQi.psChenDianTypeA.emission;
        labObj.labRongQi.shapeChenDianTypeA = labObj.labRongQi.psChenDianTypeA.shape;
        labObj.labRongQi.psChenDianTypeA.Stop();
        labObj.labRongQi.psChenDianTypeB = gmePSChenDianTypeB.GetComponent<ParticleSystem>();
        labObj.labRongQi.emChenDianTypeB = labObj.labRongQi.psChenDianTypeB.emission;
        labObj.labRongQi.shapeChenDianTypeB = labObj.labRongQi.psChenDianTypeB.shape;
        labObj.labRongQi.psChenDianTypeB.Stop();

        // Reapplies the pose saved in Awake: rotation is cleared and then rotated by the stored
        // Euler angles, so any rotation applied between Awake and Start is dropped.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        if (labObj.isRigidbody)
        {
            // isRigidbody was set to true in Awake, so this reads the Rigidbody without a null
            // check and applies gravity off and non-kinematic.
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // Clamps to the desktop limits and zeroes velocity before the link positions are first
        // computed.
        FixPosition(labObj);
        FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        Update();
    }

    /// <summary>
    /// Collects candidate partners only from the LinkBy layer; an object that enters twice is added
    /// twice.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("LinkBy"))
        {
            labObj.gmeLinkByColliders.Add(other.gameObject);
        }
    }

    /// <summary>
    /// Removes only the first matching entry and stops, so each exit undoes one enter.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer != LayerMask.NameToLayer("LinkBy"))
        {
            return;
        }
        for (int i = 0; i < labObj.gmeLinkByColliders.Count; i++)
        {
            if (labObj.gmeLinkByColliders[i] == other.gameObject)
            {
                labObj.gmeLinkByColliders.RemoveAt(i);
                return;
            }
        }
    }

    //本身粒子碰撞后无法结束 修正，通过LateUpdate
    void LateUpdate()
    {
		// Each bubble and sediment system is passed with its emitter's local position and a mode
		// number: 0 for both bubble systems, 1 and 2 for the two sediment systems.
		LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
    }

    // Update is called once per frame
    void Update()
    {
        // Sealing is recomputed from scratch each frame: true only when the first linked-by
        // partner named "ShiGuanKou" has links of its own and sits within 0.001 of this tube's
        // mouth.
        labObj.chemContainer.isMiFeng = false;
        for (int i = 0; i < labObj.linkedBys.Count; i++)
        {
            LabObject linkedByObj = FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid);
            if (linkedByObj.name.StartsWith("ShiGuanKou") && linkedByObj.linkedBys.Count > 0)
            {
                if (Vector3.Distance(linkByCenterShiGuanKou.transform.position, linkedByObj.gmeObj.transform.position) < 0.001f)
                {
                    labObj.chemContainer.isMiFeng = true;
                }
                // The loop stops at the first "ShiGuanKou" partner whether or not it was close
                // enough, so later partners are never checked.
                break;
            }
        }
        if (gmeBody_Break.activeInHierarchy)
        {
            labObj.chemContainer.isMiFeng = false;
        }
        // Any tilt other than 0 or 180 disables the first mouth link. The enable loop further down
        // keeps it off while tilted.
        if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
        {
            labObj.linkToPropertys[0].isEnable = false;
        }

        //设置菜单
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            // Heating is blocked while sealed, while in isTalmeRel or isDaoZhi, while anything
            // links to the tube, or while it is linked to more than one object or to one that is
            // not type 1050.
            if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide) //FireButton
            {
                labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.chemContainer.isMiFeng)
                    labObj.labMenu.iMenuState[0] = 0;
                if (labObj.labRongQi.isTalmeRel)
                    labObj.labMenu.iMenuState[0] = 0;
                if (labObj.labRongQi.isDaoZhi)
                    labObj.labMenu.iMenuState[0] = 0;
                if (labObj.linkedBys.Count > 0)
                    labObj.labMenu.iMenuState[0] = 0;
                if (labObj.linkedTos.Count > 1)
                    labObj.labMenu.iMenuState[0] = 0;
                if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "1050")
                    labObj.labMenu.iMenuState[0] = 0;
            }
            // Each tilt button is blocked while the tube already has that tilt: 0 for ChaoButton,
            // -45 for ChenDianButton, -90 for TalmeRelButton; links other than a single type 1050
            // also block them.
            if (labObj.labMenu.iMenuState[5] != (int)EnumMenuState.Hide) //ChaoButton
            {
                labObj.labMenu.iMenuState[5] = 2;
                if (labObj.intDates[0] == 0)
                    labObj.labMenu.iMenuState[5] = 0;
                if (labObj.linkedTos.Count > 1)
                    labObj.labMenu.iMenuState[5] = 0;
                if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "1050")
                    labObj.labMenu.iMenuState[5] = 0;
            }
            if (labObj.labMenu.iMenuState[6] != (int)EnumMenuState.Hide) //ChenDianButton
            {
                labObj.labMenu.iMenuState[6] = 2;
                if (labObj.intDates[0] == -45)
                    labObj.labMenu.iMenuState[6] = 0;
                if (labObj.linkedTos.Count > 1)
                    labObj.labMenu.iMenuState[6] = 0;
                if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "1050")
                    labObj.labMenu.iMenuState[6] = 0;
            }
            if (labObj.labMenu.iMenuState[7] != (int)EnumMenuState.Hide) //TalmeRelButton
            {
                labObj.labMenu.iMenuState[7] = 2;
                if (labObj.intDates[0] == -90)
                    labObj.labMenu.iMenuState[7] = 0;
                if (labObj.linkedTos.Count > 1)
                    labObj.labMenu.iMenuState[7] = 0;
                if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "1050")
                    labObj.labMenu.iMenuState[7] = 0;
            }
            // Shaking is allowed only while isDaoZhi or isTalmeRel is set.
            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide) //ShakeButton
            {
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
                    labObj.labMenu.iMenuState[1] = 0;
            }
            if (labObj.labMenu.iMenuState[2] != (int)EnumMenuState.Hide) //ClearChenDianButton
            {
                labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.linkedTos.Count > 1)
                    labObj.labMenu.iMenuState[2] = 0;
                if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "1050")
                    labObj.labMenu.iMenuState[2] = 0;
            }
        }

        // isTalmeRel overrides any requested tilt with 180 and turns forced rotation off.
        if (labObj.labRongQi.isTalmeRel)
        {
            labObj.labRongQi.isForceDeg = false;
            labObj.labRongQi.forceDeg = 180;
        }
        else if (!labObj.labRongQi.isZhenDang)
        {
            // Snaps only for tilts 0, -45 and -95, and only when forceDeg is more than 1 degree
            // away; for example a request of -45 with forceDeg at 0 differs by 45 and snaps once,
            // after which forceDeg equals the request and this is skipped.
            if ((labObj.intDates[0] == 0 && Mathf.Abs(labObj.labRongQi.forceDeg - 0) > 1)
                || (labObj.intDates[0] == -45 && Mathf.Abs(labObj.labRongQi.forceDeg - -45) > 1)
                || (labObj.intDates[0] == -95 && Mathf.Abs(labObj.labRongQi.forceDeg - -95) > 1))
            {
                labObj.labRongQi.isForceDeg = true;
                labObj.labRongQi.forceDeg = labObj.intDates[0];
                // The pivot lies on the tube axis at half the pour point's height; the current z
                // angle is undone around it, rotation is cleared, and the target angle is applied
                // around the same pivot, so the tube turns about its middle.
                Vector3 pivotLocal = new Vector3(0, labObj.labRongQi.talmeRelPoint.y / 2, 0);
                Vector3 pivot = gameObject.transform.TransformPoint(pivotLocal);
                labObj.gmeObj.transform.RotateAround(pivot, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
                labObj.gmeObj.transform.rotation = Quaternion.identity;
                labObj.gmeObj.transform.RotateAround(pivot, Vector3.forward, labObj.intDates[0]);
            }
        }

        // At -95 with nothing linked to it and isTalmeRel off, the liquid is cleared every frame,
        // which empties the tube.
        if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.forceDeg == -95 && labObj.linkedBys.Count == 0)
        {
            labObj.chemContainer.ClearLiquid();
        }

        //绘制容器液态变化
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        //绘制反应容器气泡
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        //绘制反应容器沉淀
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
        // Steam is shown only when the tube is unsealed and nothing is linked to it.
        if (labObj.chemContainer.isMiFeng || labObj.linkedBys.Count >= 1)
            psParticleSteam.Stop();
        else
            labObj.labRongQi.DrawZhengQi(psParticleSteam);

		labObj.labRongQi.DealTalmeRel(labObj, 0);
        labObj.labRongQi.DealYiChu(labObj);

        // While the tube is being dragged in the editor layer, physics is held still: gravity off,
        // body asleep, velocity zero.
        if (this.gameObject.layer == LayerMask.NameToLayer("EditorUI") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
        }
        else
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                // Outside dragging, gravity and kinematic flags come back from labObj and only
                // vertical velocity is kept, so the tube cannot drift on x or z.
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }

        // With the global shadow flag off, only a tube on the EditorUI layer casts shadows.
        if (Lab3D.isAlwaysShowShadow)
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            if (this.gameObject.layer != LayerMask.NameToLayer("EditorUI"))
            {
                gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            }
            else
            {
                gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
            }

        }

        //震荡反应
        if (labObj.labRongQi.isZhenDang && !isShaking)
        {
            if (labObj.linkedBys.Count == 0
                && (labObj.linkedTos.Count == 0 || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == "1050")))
            {
                backupPosition = gameObject.transform.position;
                backupeulerAngles = gameObject.transform.eulerAngles;
                // The shaker is created at the tube's mid-height, so it rotates about the same
                // point the tilt snap uses.
                Vector3 shakePosition = gameObject.transform.position + new Vector3(0, labObj.labRongQi.talmeRelPoint.y / 2, 0);
                gmeShake = Instantiate(Resources.Load("Shake"), shakePosition, Quaternion.identity) as GameObject;
                gameObject.transform.parent = gmeShake.transform;
                isShaking = true;
                startTimeZD = Time.time;
            }
            else
            {
                labObj.labRongQi.isZhenDang = false;
                isShaking = false;
            }
        }
        // Runs in the start frame too, so the tube is unparented at the end of every shaking frame
        // and Destroy removes only the shaker.
        if (isShaking)
        {
            if (Time.time - startTimeZD > labObj.labRongQi.lifeTimeZD)
            {
                isShaking = false;
                gameObject.transform.position = backupPosition;
                gameObject.transform.eulerAngles = backupeulerAngles;
                Destroy(gmeShake);
                labObj.labRongQi.isZhenDang = false;
            }
            else
            {
                // Each frame the tube is parented to the shaker, the shaker's z angle is set, the
                // tube's local angles are zeroed so it copies that angle, and then it is
                // unparented, keeping the new world pose.
                gameObject.transform.parent = gmeShake.transform;
                if (labObj.labRongQi.boolZD)
                {
                    // currentRadZD swings between minRadZD and maxRadZD at speedZD degrees per
                    // second, reversing when it passes a bound; a value above 180 is first flipped
                    // to its negative.
                    if (labObj.labRongQi.currentRadZD > 180)
                    {
                        labObj.labRongQi.currentRadZD = -labObj.labRongQi.currentRadZD;
                    }
                    if (labObj.labRongQi.currentRadZD < labObj.labRongQi.maxRadZD)
                    {
                        labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
                    }
                    else
                    {
                        labObj.labRongQi.boolZD = false;
                        labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
                    }
                }
                else
                {
                    if (labObj.labRongQi.currentRadZD > labObj.labRongQi.minRadZD)
                    {
                        labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
                    }
                    else
                    {
                        labObj.labRongQi.boolZD = true;
                        labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
                    }
                }
                gmeShake.transform.eulerAngles = new Vector3(0, 0, labObj.labRongQi.currentRadZD);
                gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
                gameObject.transform.parent = null;
            }
        }

        // During pouring or shaking every link slot except type 1050 is disabled, so nothing can
        // attach or stay attached while the tube moves.
        if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
        {
            foreach (LinkByProperty l in labObj.linkByPropertys)
            {
                l.isEnable = false;
            }
            foreach (LinkToProperty l in labObj.linkToPropertys)
            {
                if (l.linkType != "1050")
                    l.isEnable = false;
            }
        }
        else
        {
            foreach (LinkByProperty l in labObj.linkByPropertys)
            {
                l.isEnable = true;
            }
            foreach (LinkToProperty l in labObj.linkToPropertys)
            {
                l.isEnable = true;
            }
            // Repeats the tilt check made earlier in Update, because the enable loop above
            // switched the first mouth slot back on.
            if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
            {
                labObj.linkToPropertys[0].isEnable = false;
            }
        }

        // Slot positions are synced before links are resolved and again after
        // UpdateTransFormForLink and FixPosition, since those can move the tube.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        FixPosition(labObj);
        FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    /// <summary>
    /// Sets slots 0 and 1 to the mouth's world position; if the mouth child is missing the
    /// positions keep their previous values.
    /// </summary>
    public void UpdateLinkByPropertys()
    {
        for (int i = 0; i < 10; i++)
        {
            if (linkByCenterShiGuanKou != null)
            {
                if (i == 0)
                {
                    labObj.linkByPropertys[0].position = linkByCenterShiGuanKou.transform.position;
                }
                else if (i == 1)
                {
                    labObj.linkByPropertys[1].position = linkByCenterShiGuanKou.transform.position;
                }
                else if (i == 2)
                {
                    labObj.linkByPropertys[0].position = linkByCenterShiGuanKou.transform.position;
                }
                else if (i == 3)
                {
                    labObj.linkByPropertys[1].position = linkByCenterShiGuanKou.transform.position;
                }
                else if (i == 4)
                {
                    labObj.linkByPropertys[0].position = linkByCenterShiGuanKou.transform.position;
                }
                else if (i == 5)
                {
                    labObj.linkByPropertys[1].position = linkByCenterShiGuanKou.transform.position;
                }
            }
        }
    }
    /// <summary>
    /// Slots 0, 1 and 3 follow the mouth and slot 2 follows the tube's own origin; the loop writes
    /// slots 0 and 3 twice with the same value.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        for (int i = 0; i < 6; i++)
        {
            if (i == 0)
            {
                labObj.linkToPropertys[0].position = linkToCenter.transform.position;
            }
            else if (i == 1)
            {
                labObj.linkToPropertys[1].position = linkToCenter.transform.position;
            }
            else if (i == 2)
            {
                labObj.linkToPropertys[2].position = gameObject.transform.position;
            }
            else if (i == 3)
            {
                labObj.linkToPropertys[3].position = linkToCenter.transform.position;
            }
            else if (i == 4)
            {
                labObj.linkToPropertys[0].position = linkToCenter.transform.position;
            }
            else if (i == 5)
            {
                labObj.linkToPropertys[3].position = linkToCenter.transform.position;
            }
        }
    }

    /// <summary>
    /// Skipped while the tube is dragged in the editor layer so the pointer keeps control.
    /// </summary>
    public void UpdateTransFormForLink()
    {
        if (this.gameObject.layer == LayerMask.NameToLayer("EditorUI") && mouseState == MouseState.MouseDown)
        {
            return;
        }
        foreach (LinkedTo linked in labObj.linkedTos)
        {
            // Any link other than type 1050 makes the body kinematic and places the tube from the
            // partner slot position plus the stored offset.
            if (linked.linkType != "1050")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                if (linked.linkType == "1053")
                {
                    labObj.gmeObj.transform.position = linked.linkByProperty.position + linked.relativePosition;
                    labObj.intDates[0] = 0;
                }
                else
                {
                    // Subtracting the mouth's local offset, turned into a world vector, puts the
                    // mouth rather than the origin on the target; for example a mouth 0.1 above
                    // the origin on an upright tube lowers the origin by 0.1.
                    labObj.gmeObj.transform.position = linked.linkByProperty.position + linked.relativePosition - gameObject.transform.TransformVector(linkToCenter.transform.localPosition);
                }
            }
            else
            {
                // A type 1050 link only moves the tube in the editor layer or when it is the sole
                // link, and then only matches the partner's z.
                if (labObj.gmeObj.layer != LayerMask.NameToLayer("EditorUI") && labObj.linkedTos.Count != 1)
                {
                    continue;
                }
                if (FindLabObjectByGuid(linked.guid) != null)
                {
                    GameObject cur = FindLabObjectByGuid(linked.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y,
                    cur.transform.position.z);
                }
            }
        }
    }
}
