/*
 * Drives one lab vessel that has a lid, a stopcock and an inner liquid profile. Awake finds the
 * child objects, builds a LabObjectChem descriptor and registers it in Lab3D.labObjs. Start needs
 * that descriptor: it fills the labRongQi height, flow and slice tables, sets up the particle
 * systems, restores the stored pose and runs Update once. Each frame, Update handles the valve UI,
 * the lid seal, the menu, drawing, dripping or streaming out of the stopcock, mass and link
 * following. LateUpdate then keeps the vessel's own particles in place and emits gas bubbles into
 * any container whose liquid surrounds it. The two frame methods share labObj, with the lid
 * position kept in vector3Dates[0] and a gas amount kept in floatDates[0].
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public partial class _FenYeLouDou_S : MonoBehaviour
{
    GameObject gmeObjMain;
    GameObject gmeBody;
    GameObject gmeGaiZi;
    /// <summary>
    /// Lid rest position, captured in Awake. LateUpdate snaps the lid back to it, and Update
    /// compares against it to decide whether the vessel is sealed.
    /// </summary>
    Vector3 v3GaiZiInitLocalPosition;
    GameObject gmeInnerMeshGuan;
    /// <summary>
    /// Marker child whose world position feeds every link property and whose local position offsets
    /// the vessel when it follows a link.
    /// </summary>
    GameObject linkToCenter;
    public GameObject gmeShapeKaiGuan;
    public ParticleSystem psQiPaoTypeC1;
    /// <summary>
    /// Emission handle for psQiPaoTypeC1, taken once in Awake. The public field must be assigned
    /// before Awake runs, or reading its emission throws.
    /// </summary>
    ParticleSystem.EmissionModule emQiPaoTypeC1;
    GameObject gmeLiquidMesh;
    /// <summary>
    /// Multiplier applied to the profile table and menu position in Start and Awake. Awake sets it
    /// to 1, so those values are used as written.
    /// </summary>
    private float initMeshScale;
    private float initOtherScale;
    GameObject gmeGasMesh;
    GameObject gmeSolidMesh;
    GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Ten solid-particle meshes, found by the numbered suffixes 0 to 9 and handed to DrawAll by
    /// reference.
    /// </summary>
    GameObject[] gmeSolidMeshKeLi;
    GameObject gmePSQiPaoTypeA;
    GameObject gmePSQiPaoTypeB;
    GameObject gmePSChenDianTypeA;
    GameObject gmePSChenDianTypeB;


    LabObjectChem labObj;
    /// <summary>
    /// Time of the last drip check. Start sets it, and Update resets it each time a drip interval
    /// elapses.
    /// </summary>
    float dropTime;
    GameObject gmeFaMen;
    /// <summary>
    /// Two alternative raycasters above the valve UI. Update enables exactly one of them, depending
    /// on CameraMain_S.IsChange.
    /// </summary>
    WorldCanvasRaycast faMenParentW_Z;
    GraphicRaycaster faMenParentG_Z;
    /// <summary>
    /// Runs before Start. It resolves every child the other methods use, so any child that is not
    /// found leaves a null that later calls dereference. It also builds and registers the
    /// descriptor that Start and Update read through labObj.
    /// </summary>
    void Awake()
    {
        gmeFaMen = Lab3D.GetChildGameObjectStartsWith(gameObject, "$Utensil_fanmen");
        faMenParentW_Z = gmeFaMen.GetComponentInParent<WorldCanvasRaycast>();
        faMenParentG_Z = gmeFaMen.GetComponentInParent<GraphicRaycaster>();

        gmeObjMain = gameObject;

        gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "3_FenYeLouDou");
        gmeGaiZi = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "4_FenYeLouDou");
        // Captured before anything can move the lid, so the snap and seal tests measure from the
        // authored pose.
        v3GaiZiInitLocalPosition = gmeGaiZi.transform.localPosition;

        gmeInnerMeshGuan = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "$FenYeLouDou_yeti monjin kuah$janhz");

        linkToCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "$标记点$jalkz");

        // Post-increment: if Lab3D.ObjNameNO is 5, the object becomes "FenYeLouDou5" and the
        // shared counter moves on to 6.
        gmeObjMain.name = "FenYeLouDou" + Lab3D.ObjNameNO++;

        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PSQiPaoTypeA");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "PSQiPaoTypeB");
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PSChenDianTypeA");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "PSChenDianTypeB");

        // The module struct writes through to the particle system, so LateUpdate can change
        // emission later through this copy.
        emQiPaoTypeC1 = psQiPaoTypeC1.emission;

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "$FenYeLouDou_yeti 3 stige");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "$FenYeLouDou_quqi stige");

        initMeshScale = 1;
        initOtherScale = 1;

        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "$FenYeLouDou_yanghuatledi");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "$FenYeLouDou_yanghuatledi fenmo");
        // The fixed size of 10 matches the loop bound below. Entries whose name is not found stay
        // as whatever the lookup returns.
        gmeSolidMeshKeLi=new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "$FenYeLouDou_yanghuatledi keli" + i);
        }

        // Registers the lid as a draggable part in the global Lab3D.tranCtrls list, with min/max
        // checking on, so its movement is bounded between the min and max vectors.
        Lab3D.TranslateControl translateControl;
        translateControl = new Lab3D.TranslateControl();
        translateControl.gameObject = gmeGaiZi;
        translateControl.type = 1;
        translateControl.isCheckMinMax = true;
        translateControl.min = new Vector3(-1, 0, 0);
        translateControl.max = new Vector3(1, 1, 0);
        translateControl.rotate = new Vector3(90, 0, 0);
        Lab3D.tranCtrls.Add(translateControl);

        // The descriptor shared with the Lab3D framework. Every later method reads and writes this
        // vessel's state through it.
        labObj = new LabObjectChem();
        {
            labObj.gmeObj = gmeObjMain;
            labObj.name = gmeObjMain.name;
            // Subtracts 1 because the counter was already advanced when the object was renamed, so
            // the display number equals the name suffix (5 in the example above).
            labObj.showName = "分液漏斗" + (Lab3D.ObjNameNO - 1);
            labObj.parentName = "";
            labObj.prefabName = "_FenYeLouDou_S_SOLID";
            labObj.type = "液体";
            labObj.position0 = transform.position;
            labObj.eulerAngles0 = transform.eulerAngles;
            labObj.scale0 = transform.localScale;

            labObj.isCastShadows = true;
            labObj.isRigidbody = false;
            labObj.isUseGravity = false;
            labObj.isKinematic = false;

            labObj.mass = 0.75f;

            // Position limits are the desktop bounds inset by 0.03 on X and Z. Update rewrites
            // limitMinPosition every frame, raising its Y while the vessel is tilted.
            labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
            labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
            labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + .03f, Lab3D.labScene.desktopMin.y,
                Lab3D.labScene.desktopMin.z + .03f);
            labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - .03f, Lab3D.labScene.desktopMax.y,
                Lab3D.labScene.desktopMax.z - .03f);
            // X and Y rotation are pinned to limitMinEulerAngles (zero), and only Z may turn.
            labObj.limitEXType = ConstLimit.LIMIT_FIXED;
            labObj.limitEYType = ConstLimit.LIMIT_FIXED;
            labObj.limitEZType = ConstLimit.LIMIT_NONE;
            labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
            // All three velocity axes are pinned to zero through limitMinVelocity.
            labObj.limitVXType = ConstLimit.LIMIT_FIXED;
            labObj.limitVYType = ConstLimit.LIMIT_FIXED;
            labObj.limitVZType = ConstLimit.LIMIT_FIXED;
            labObj.limitMinVelocity = Vector3.zero;

            // First attach rule at the marker: all axes use DingDian, with an extra Y window of
            // -0.03 to 0.04 in the underscore ranges.
            Lab3D.LinkToProperty linkToProPerty = new Lab3D.LinkToProperty();

            linkToProPerty.linkType = "需要连接到";
            linkToProPerty.linkNameSW = "$标记点$jalkz";
            linkToProPerty.position = new Vector3(0, 0, 0);
            linkToProPerty.xRevType = Lab3D.RevType.DingDian;
            linkToProPerty.yRevType = Lab3D.RevType.DingDian;
            linkToProPerty.zRevType = Lab3D.RevType.DingDian;
            linkToProPerty.rangeMin.x = 0;
            linkToProPerty.rangeMin.y = 0;
            linkToProPerty.rangeMin.z = 0;
            linkToProPerty._rangeMin.y = -0.03f;
            linkToProPerty._rangeMax.y = 0.04f;

            labObj.linkToPropertys.Add(linkToProPerty);

            // Second attach rule at the same marker: Y uses HuaDong and may slide between 0.1088
            // and 0.1588 in both range pairs, while X and Z stay DingDian.
            linkToProPerty = new Lab3D.LinkToProperty();
            linkToProPerty.linkType = "需要连接到";
            linkToProPerty.linkNameSW = "$标记点$jalkz";
            linkToProPerty.position = new Vector3(0, 0, 0);

            linkToProPerty.xRevType = Lab3D.RevType.DingDian;
            linkToProPerty.yRevType = Lab3D.RevType.HuaDong;
            linkToProPerty.zRevType = Lab3D.RevType.DingDian;
            linkToProPerty.rangeMin.x = 0;
            linkToProPerty.rangeMin.y = 0.1088f;
            linkToProPerty.rangeMax.y = 0.1588f;
            linkToProPerty._rangeMin.y = 0.1088f;
            linkToProPerty._rangeMax.y = 0.1588f;
            linkToProPerty.rangeMin.z = 0;

            labObj.linkToPropertys.Add(linkToProPerty);

            Lab3D.AddTCBoxA(labObj, "$标记点$jalkz");

            // Slot 0 of vector3Dates carries the lid position: Start restores it and LateUpdate
            // saves it each frame. Slot 0 of floatDates is the gas amount that LateUpdate turns
            // into bubbles, and it starts empty.
            labObj.vector3Dates.Add(gmeGaiZi.transform.localPosition);
            labObj.floatDates.Add(0);

            // Six menu entries. The first four start in state 2, and entries 4 and 5 start hidden;
            // Update recomputes those two only while they are not hidden.
            labObj.isMenuEnable = true;
            labObj.labMenu = new LabMenu();
            labObj.labMenu.menuPosition = new Vector3(30 * initMeshScale, 30 * initMeshScale, 0);
            labObj.labMenu.iCount = 6;
            labObj.labMenu.strMenu = new string[6];
            labObj.labMenu.strMenu[0] = "撇开";
            labObj.labMenu.strMenu[1] = "吸出";
            labObj.labMenu.strMenu[2] = "出渣";
            labObj.labMenu.strMenu[3] = "勾兑";
            labObj.labMenu.strMenu[4] = "≡≡";
            labObj.labMenu.strMenu[5] = "开关";
            labObj.labMenu.iMenuState = new int[6];
            labObj.labMenu.iMenuState[0] = 2;
            labObj.labMenu.iMenuState[1] = 2;
            labObj.labMenu.iMenuState[2] = 2;
            labObj.labMenu.iMenuState[3] = 2;
            labObj.labMenu.iMenuState[4] = (int)EnumMenuState.Hide;
            labObj.labMenu.iMenuState[5] = (int)EnumMenuState.Hide;

            labObj.settingDialogName = "预留";

            // After this, Lab3D can find the vessel through its list, which the link and lookup
            // calls in Update depend on.
            Lab3D.labObjs.Add(labObj);
        }
    }

    /// <summary>
    /// Requires labObj from Awake. It configures the container model, then reapplies the stored
    /// pose and runs one Update so the first rendered frame already has meshes, links and limits in
    /// place.
    /// </summary>
    void Start()
    {
        {
            labObj.labRongQi.HRCount = 23;
        }   //HRStep中的总层数
        labObj.labRongQi.degStep = 6;

        // Each row is a height and a radius. Heights are shifted by -0.0628, the same value used
        // below for yBottomQD, so with a scale of 1 the first row sits at height 0 and the last at
        // 0.2153-0.0628 = 0.1525. Heights must rise strictly row by row, because the interpolation
        // in QiPaoXiuZhengDG divides by the gap between neighbouring rows.
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        {
            labObj.labRongQi.HRStep[0, 0] = 0.0628f * initMeshScale - 0.0628f;
            labObj.labRongQi.HRStep[0, 1] = 0.0010f*initMeshScale;

            labObj.labRongQi.HRStep[1, 0] = 0.1f*initMeshScale- 0.0628f;
            labObj.labRongQi.HRStep[1, 1] = 0.0119f*initMeshScale;

            labObj.labRongQi.HRStep[2, 0] = 0.14f*initMeshScale- 0.0628f;
            labObj.labRongQi.HRStep[2, 1] = 0.0230f*initMeshScale;

            labObj.labRongQi.HRStep[3, 0] = 0.158f*initMeshScale- 0.0628f;
            labObj.labRongQi.HRStep[3, 1] = 0.0276f*initMeshScale;

            labObj.labRongQi.HRStep[4, 0] = 0.1731f*initMeshScale - 0.0628f;
            labObj.labRongQi.HRStep[4, 1] = 0.0303f*initMeshScale;

            labObj.labRongQi.HRStep[5, 0] = 0.1763f*initMeshScale- 0.0628f;
            labObj.labRongQi.HRStep[5, 1] = 0.0304f*initMeshScale;

            labObj.labRongQi.HRStep[6, 0] = 0.1806f*initMeshScale- 0.0628f;
            labObj.labRongQi.HRStep[6, 1] = 0.0296f*initMeshScale;

            labObj.labRongQi.HRStep[7, 0] = 0.1820f * initMeshScale - 0.0628f;
            labObj.labRongQi.HRStep[7, 1] = 0.0291f * initMeshScale;
        }   //端口到液面高度图 （下同）
        {
            labObj.labRongQi.HRStep[8, 0] = 0.1830f*initMeshScale - 0.0628f;
            labObj.labRongQi.HRStep[8, 1] = 0.0285f*initMeshScale;

            labObj.labRongQi.HRStep[9, 0] = 0.1840f*initMeshScale - 0.0628f;
            labObj.labRongQi.HRStep[9, 1] = 0.0279f*initMeshScale;

            labObj.labRongQi.HRStep[10, 0] = 0.1850f*initMeshScale - 0.0628f;
            labObj.labRongQi.HRStep[10, 1] = 0.0272f*initMeshScale;

            labObj.labRongQi.HRStep[11, 0] = 0.1860f*initMeshScale - 0.0628f;
            labObj.labRongQi.HRStep[11, 1] = 0.0263f*initMeshScale;

            labObj.labRongQi.HRStep[12, 0] = 0.1870f*initMeshScale - 0.0628f;
            labObj.labRongQi.HRStep[12, 1] = 0.0253f*initMeshScale;

            labObj.labRongQi.HRStep[13, 0] = 0.1880f*initMeshScale - 0.0628f;
            labObj.labRongQi.HRStep[13, 1] = 0.0241f*initMeshScale;

            labObj.labRongQi.HRStep[14, 0] = 0.1890f*initMeshScale - 0.0628f;
            labObj.labRongQi.HRStep[14, 1] = 0.0228f*initMeshScale;

            labObj.labRongQi.HRStep[15, 0] = 0.1900f*initMeshScale- 0.0628f;
            labObj.labRongQi.HRStep[15, 1] = 0.0210f*initMeshScale;

            labObj.labRongQi.HRStep[16, 0] = 0.1910f*initMeshScale - 0.0628f;
            labObj.labRongQi.HRStep[16, 1] = 0.0190f*initMeshScale;

            labObj.labRongQi.HRStep[17, 0] = 0.1920f*initMeshScale - 0.0628f;
            labObj.labRongQi.HRStep[17, 1] = 0.0168f*initMeshScale;

            labObj.labRongQi.HRStep[18, 0] = 0.1930f*initMeshScale - 0.0628f;
            labObj.labRongQi.HRStep[18, 1] = 0.0140f*initMeshScale;

            labObj.labRongQi.HRStep[19, 0] = 0.1940f*initMeshScale - 0.0628f;
            labObj.labRongQi.HRStep[19, 1] = 0.0105f*initMeshScale;

            labObj.labRongQi.HRStep[20, 0] = 0.1950f*initMeshScale - 0.0628f;
            labObj.labRongQi.HRStep[20, 1] = 0.006f*initMeshScale;

            labObj.labRongQi.HRStep[21, 0] = 0.2056f*initMeshScale - 0.0628f;
            labObj.labRongQi.HRStep[21, 1] = 0.007f*initMeshScale;

            labObj.labRongQi.HRStep[22, 0] = 0.2153f*initMeshScale - 0.0628f;
            labObj.labRongQi.HRStep[22, 1] = 0.0077f*initMeshScale;
        }   //端口到液面高度图 （上同）

        // Called once HRStep is complete and before the volume and flow tables are filled.
        labObj.labRongQi.CreatInitMesh(true, true, true);

        {
            labObj.labRongQi.HVCount = 7;
        }   //labRongQi.HVStep中的总层数
        // Seven rows pairing a value in column 0 with a flow figure in column 1. The last row's
        // 152 also sets fMaxV below.
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        {
            labObj.labRongQi.HVStep[0, 0] = 0;
            labObj.labRongQi.HVStep[0, 1] = 0;

            labObj.labRongQi.HVStep[1, 0] = 0.0301f;
            labObj.labRongQi.HVStep[1, 1] = 3.52f;

            labObj.labRongQi.HVStep[2, 0] = 0.0522f;
            labObj.labRongQi.HVStep[2, 1] = 15.8f;

            labObj.labRongQi.HVStep[3, 0] = 0.0699f;
            labObj.labRongQi.HVStep[3, 1] = 35.43f;

            labObj.labRongQi.HVStep[4, 0] = 0.1065f;
            labObj.labRongQi.HVStep[4, 1] = 107.18f;

            labObj.labRongQi.HVStep[5, 0] = 0.1327f;
            labObj.labRongQi.HVStep[5, 1] = 150;

            labObj.labRongQi.HVStep[6, 0] = 0.15150002f;
            labObj.labRongQi.HVStep[6, 1] = 152;
        }   //阀门体积到流速图

        {
            labObj.labRongQi.QDCount = 3;
		}   //labRongQi.QDStep中的总层数
        // Three rows with three columns each: an angle, a flow figure and a third value that is
        // zero in every row.
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        {
            labObj.labRongQi.QDStep[0, 0] = 135f;
            labObj.labRongQi.QDStep[0, 1] = 0f;
            labObj.labRongQi.QDStep[0, 2] = 0f;

            labObj.labRongQi.QDStep[1, 0] = 100f;
            labObj.labRongQi.QDStep[1, 1] = 1f;
            labObj.labRongQi.QDStep[1, 2] = 0f;

            labObj.labRongQi.QDStep[2, 0] = 30f;
            labObj.labRongQi.QDStep[2, 1] = 152f;
            labObj.labRongQi.QDStep[2, 2] = 0f;
        }   //切片角度到切面流量图

        {
            labObj.labRongQi.QDSolidCount = 3;
        }   //labRongQi.QDSolidStep中的总层数
        // Angle-to-ratio table for the left and right switch, spanning -90 to 90. Every ratio here
        // is zero.
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        {
            labObj.labRongQi.QDSolidStep[0, 0] = -90;
            labObj.labRongQi.QDSolidStep[0, 1] = 0 * initOtherScale;

            labObj.labRongQi.QDSolidStep[1, 0] = 0;
            labObj.labRongQi.QDSolidStep[1, 1] = 0;

            labObj.labRongQi.QDSolidStep[2, 0] = 90;
            labObj.labRongQi.QDSolidStep[2, 1] = 0 * initOtherScale;
        }   //左右开关角度到出口流量比例图

        labObj.labRongQi.talmeRelPoint = new Vector2(-0.00988f, 0.21308f);   //切面开始线
        labObj.labRongQi.speedXiShuQD = 10;

        // The valve starts open. Update then decides dripping versus streaming from
        // labObj.fSwitch2.
        labObj.labRongQi.isFaMenOpen = true;

        // 0.0628 is the same offset subtracted from every HRStep height, so these bottom values
        // line up with profile height 0.
        labObj.labRongQi.yBottomQD = 0.0628f;
        labObj.labRongQi.yRongQi = 0.0628f;
        labObj.labRongQi.maxHeightQD = 0.2653f;
        labObj.labRongQi.fRongQi_y = 0.0628f;

        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0, 0);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0, 0);
        labObj.labRongQi.daoGuanAxisR = 0;

        {
            // Converts the largest flow entry to the unit of fMaxV: 152 × 0.000001 = 0.000152.
            labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;
        }   //阀门流量范围，L/s

        LabRongQi.initGasDX(labObj.chemContainer);

        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.05f, 0);

        // Each of the vessel's particle systems is stored in labRongQi together with its emission
        // and shape modules, then stopped so nothing plays until the draw calls start it.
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

        // Starting the timer here makes the first drip wait a full interval after load.
        dropTime = Time.time;

        // Rotation is rebuilt from identity plus the stored Euler angles, so any rotation the
        // prefab carried is replaced by eulerAngles0.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        // Puts the lid back where vector3Dates[0] says. Right after Awake this is still the rest
        // position.
        gmeGaiZi.transform.localPosition = labObj.vector3Dates[0];
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // Clamps position and velocity to the limits set in Awake before the first link update.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // Calling Update directly gives one full frame of state before the engine's own Update
        // loop begins.
        Update();
    }

    /// <summary>
    /// Keeps bubble particles of ps inside another container's liquid. Each particle is moved into
    /// that container's local space, drifted outward from the emitter, removed once it passes the
    /// liquid surface, kept inside the profile's end height and pushed in from the wall, then
    /// written back. Two branches handle an inverted container and an upright one whose surface may
    /// be tilted.
    /// </summary>
    void QiPaoXiuZhengDG(ParticleSystem ps, LabObjectChem otherLabobj)
    {
        //粒子坐标 系统1（全局坐标）-> 系统2（分液漏斗坐标）

        Vector3 oldPSLocalPos = otherLabobj.gmeObj.transform.InverseTransformPoint(ps.transform.position);

        // The buffer is sized to the live count, and n is how many particles GetParticles actually
        // filled. Only those n are processed and written back.
        ParticleSystem.Particle[] parts = new ParticleSystem.Particle[ps.particleCount];

        int i, n = ps.GetParticles(parts);

        float yRongQi;
        Vector3 localPosInRongQi;
        float tempR;
        float tempA;
        float xInRong;
        float zInRong;
        float tempR2;
        float offsetX;
        float offsetZ;
        bool isChange;
        // Margin of 0.0025 kept between particles and the surface, the profile ends and the wall.
        float tempDistance = 0.0025f;
        int lastStep = otherLabobj.labRongQi.HRCount - 1;

        // Inverted container: the liquid surface is taken as the horizontal cut-plane height, and
        // the profile's last row acts as the closed end.
        if (otherLabobj.labRongQi.isDaoZhi) //是倒置的
        {
            for (i = 0; i < n; i++)
            {
                localPosInRongQi = otherLabobj.gmeObj.transform.InverseTransformPoint(parts[i].position);
                yRongQi = localPosInRongQi.y;
                xInRong = localPosInRongQi.x;
                zInRong = localPosInRongQi.z;

                // Drift: radius is measured from the emitter's local XZ position and grows by 0.01
                // × deltaTime. At 60 fps that is about 0.000167 per frame, while the angle stays
                // the same.
                offsetX = xInRong - oldPSLocalPos.x;
                offsetZ = zInRong - oldPSLocalPos.z;
                tempR = Mathf.Sqrt(offsetX * offsetX + offsetZ * offsetZ);
                tempA = Math3D.XYToRad(offsetX, offsetZ);
                tempR += 0.01f * Time.deltaTime;
                xInRong = oldPSLocalPos.x + tempR * Mathf.Cos(tempA);
                zInRong = oldPSLocalPos.z + tempR * Mathf.Sin(tempA);

                // A particle within the margin of the surface is removed.
                if (yRongQi - tempDistance < otherLabobj.labRongQi.cutPlanePosition.y)
                {
                    // The particle is moved far away and its lifetime set to zero, so it
                    // disappears when the array is written back.
                    parts[i].position = new Vector3(0, 1e30f, 0);
                    parts[i].remainingLifetime = 0;
                    continue;
                }

                //位置高度不能大于 线段终点 高度-tempDistance
                if (yRongQi + tempDistance > otherLabobj.labRongQi.HRStep[lastStep, 0])
                {
                    tempR = Mathf.Sqrt(xInRong * xInRong + zInRong * zInRong);
                    tempA = Math3D.XYToRad(xInRong, zInRong);
                    tempR2 = otherLabobj.labRongQi.HRStep[0, 1] - tempDistance;
                    if (tempR > tempR2)
                    {
                        localPosInRongQi = new Vector3(tempR2 * Mathf.Cos(tempA), otherLabobj.labRongQi.HRStep[lastStep, 0] - tempDistance, tempR2 * Mathf.Sin(tempA));
                    }
                    else
                    {
                        localPosInRongQi = new Vector3(xInRong, otherLabobj.labRongQi.HRStep[lastStep, 0] - tempDistance, zInRong);
                    }
                    parts[i].position = otherLabobj.gmeObj.transform.TransformPoint(localPosInRongQi);
                    // Vertical velocity is zeroed on clamping so the particle does not keep
                    // pressing against the end it was held at.
                    parts[i].velocity = new Vector3(parts[i].velocity.x, 0, parts[i].velocity.z);
                    continue;
                }

                tempR = Mathf.Sqrt(xInRong * xInRong + zInRong * zInRong);
                tempA = Math3D.XYToRad(xInRong, zInRong);
                isChange = false;

                // Finds the profile segment that contains the particle's height and caps its
                // radius there. If the height falls outside every segment, no cap is applied and
                // the drifted position stands.
                for (int j = 0; j < otherLabobj.labRongQi.HRCount - 1; j++)
                {
                    if (yRongQi >= otherLabobj.labRongQi.HRStep[j, 0] && yRongQi < otherLabobj.labRongQi.HRStep[j + 1, 0])
                    {
                        // Linear interpolation minus the margin. For rows (0.0372, 0.0119) and
                        // (0.0772, 0.0230) at y = 0.05, t = (0.05-0.0372)/0.04 = 0.32, giving
                        // radius 0.0119 + 0.32 × 0.0111 ≈ 0.01545, capped at ≈ 0.01295.
                        tempR2 = otherLabobj.labRongQi.HRStep[j, 1] + (1 - (otherLabobj.labRongQi.HRStep[j + 1, 0] - yRongQi) / (otherLabobj.labRongQi.HRStep[j + 1, 0] - otherLabobj.labRongQi.HRStep[j, 0])) * (otherLabobj.labRongQi.HRStep[j + 1, 1] - otherLabobj.labRongQi.HRStep[j, 1]) - tempDistance;
                        if (tempR > tempR2)
                        {
                            parts[i].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(tempR2 * Mathf.Cos(tempA), yRongQi, tempR2 * Mathf.Sin(tempA)));
                            isChange = true;
                        }
                        break;
                    }
                }
                if (isChange)
                {
                    continue;
                }

                // Reached only when no cap applied. The particle keeps its height and takes the
                // drifted XZ.
                parts[i].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(xInRong, yRongQi, zInRong));
            }
        }
        else
        {
            // Upright container: the surface is a plane through cutPlanePosition, tilted by
            // oldTalmeRelDeg about the local Z axis.
            float cutPlaneRad = otherLabobj.labRongQi.oldTalmeRelDeg * Mathf.Deg2Rad;

            for (i = 0; i < n; i++)
            {
                localPosInRongQi = otherLabobj.gmeObj.transform.InverseTransformPoint(parts[i].position);
                yRongQi = localPosInRongQi.y;
                xInRong = localPosInRongQi.x;
                zInRong = localPosInRongQi.z;

                offsetX = xInRong - oldPSLocalPos.x;
                offsetZ = zInRong - oldPSLocalPos.z;
                tempR = Mathf.Sqrt(offsetX * offsetX + offsetZ * offsetZ);
                tempA = Math3D.XYToRad(offsetX, offsetZ);
                tempR += 0.01f * Time.deltaTime;
                xInRong = oldPSLocalPos.x + tempR * Mathf.Cos(tempA);
                zInRong = oldPSLocalPos.z + tempR * Mathf.Sin(tempA);

                // Compares the particle with the tilted plane projected on its normal. At 0
                // degrees this reduces to removing the particle when y > cutPlanePosition.y -
                // 0.0025.
                if (xInRong * Mathf.Sin(cutPlaneRad) + yRongQi * Mathf.Cos(cutPlaneRad) >
                    -tempDistance + otherLabobj.labRongQi.cutPlanePosition.y * Mathf.Cos(cutPlaneRad) +
                    otherLabobj.labRongQi.cutPlanePosition.x * Mathf.Sin(cutPlaneRad))
                {
                    parts[i].position = new Vector3(0, 1e30f, 0);
                    parts[i].remainingLifetime = 0;
                    continue;
                }

                //位置高度不能小于 线段起点 高度+tempDistance
                if (yRongQi < otherLabobj.labRongQi.HRStep[0, 0] + tempDistance)
                {
                    tempR = Mathf.Sqrt(xInRong * xInRong + zInRong * zInRong);
                    tempA = Math3D.XYToRad(xInRong, zInRong);
                    tempR2 = otherLabobj.labRongQi.HRStep[0, 1] - tempDistance;
                    if (tempR > tempR2)
                    {
                        localPosInRongQi = new Vector3(tempR2 * Mathf.Cos(tempA), otherLabobj.labRongQi.HRStep[0, 0] + tempDistance, tempR2 * Mathf.Sin(tempA));
                    }
                    else
                    {
                        localPosInRongQi = new Vector3(xInRong, otherLabobj.labRongQi.HRStep[0, 0] + tempDistance, zInRong);
                    }
                    parts[i].position = otherLabobj.gmeObj.transform.TransformPoint(localPosInRongQi);
                    // Held at the bottom end just above the first profile height, with its
                    // vertical velocity removed.
                    parts[i].velocity = new Vector3(parts[i].velocity.x, 0, parts[i].velocity.z);
                    continue;
                }

                tempR = Mathf.Sqrt(xInRong * xInRong + zInRong * zInRong);
                tempA = Math3D.XYToRad(xInRong, zInRong);
                isChange = false;

                // Same segment search and radius cap as the inverted branch, using this
                // container's profile.
                for (int j = 0; j < otherLabobj.labRongQi.HRCount - 1; j++)
                {
                    if (yRongQi >= otherLabobj.labRongQi.HRStep[j, 0] && yRongQi < otherLabobj.labRongQi.HRStep[j + 1, 0])
                    {
                        tempR2 = otherLabobj.labRongQi.HRStep[j, 1] + (1 - (otherLabobj.labRongQi.HRStep[j + 1, 0] - yRongQi) / (otherLabobj.labRongQi.HRStep[j + 1, 0] - otherLabobj.labRongQi.HRStep[j, 0])) * (otherLabobj.labRongQi.HRStep[j + 1, 1] - otherLabobj.labRongQi.HRStep[j, 1]) - tempDistance;
                        if (tempR > tempR2)
                        {
                            parts[i].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(tempR2 * Mathf.Cos(tempA), yRongQi, tempR2 * Mathf.Sin(tempA)));
                            isChange = true;
                        }
                        break;
                    }
                }
                if (isChange)
                {
                    continue;
                }

                parts[i].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(xInRong, yRongQi, zInRong));
            }
        }
        // Writes back the same n particles, including the ones marked for removal.
        ps.SetParticles(parts, n);
    }

    /// <summary>
    /// Runs after every Update, so it sees this frame's lid, liquid and link state. It corrects the
    /// vessel's own particles, snaps the lid, then emits bubbles only when the vessel sits inside
    /// another container's liquid while edit station 1 is active and that liquid holds more than
    /// 0.1.
    /// </summary>
    void LateUpdate()
    {
        LabObjectChem otherLabobj;
        ParticleSystem ps;
        ParticleSystem.EmissionModule em;

        // The last argument is 0 for both bubble systems and 1 for the sediment system.
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj,
            gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj,
            gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);

        // When no mouse button is held, a lid released within 0.03 of rest is snapped exactly onto
        // it, which lets Update's 0.001 seal test pass.
        if (Lab3D.mouseState != MouseState.MouseDown)
        {
            if (Vector3.Distance(gmeGaiZi.transform.localPosition, v3GaiZiInitLocalPosition) < 0.03f)
            {
                gmeGaiZi.transform.localPosition = v3GaiZiInitLocalPosition;
            }
        }
        // Saved after snapping so the stored lid state matches what is shown.
        labObj.vector3Dates[0] = gmeGaiZi.transform.localPosition;

        // Looks up a container whose liquid contains this vessel's origin. With none, the bubble
        // system is stopped and its particles cleared.
        otherLabobj = LabRongQi.WorldPositionInWitchRongQiInWater(transform.position);
        ps = psQiPaoTypeC1;
        em = emQiPaoTypeC1;
        if (otherLabobj == null)
        {
            ps.Stop();
            ps.Clear();
            return;
        }

        // In any other edit station, existing bubbles are paused in place rather than cleared.
        if (Lab3D.iEditStation != 1)
        {
            ps.Pause();
            return;
        }

        // At 0.1 or less of liquid in the host container, bubbles are stopped and cleared.
        if (otherLabobj.chemContainer.all_yeti_tiji <= 0.1f)
        {
            ps.Stop();
            ps.Clear();
            return;
        }

        // The stored gas amount is scaled by the host's temperature over the standard temperature
        // and by the standard pressure over the host's pressure. At standard conditions it is
        // unchanged, and at twice standard pressure it halves.
        float tempFloat = labObj.floatDates[0] * (otherLabobj.chemContainer.wenduK / Lab3D.standardT) / (otherLabobj.chemContainer.fPa / Lab3D.standardAP);
        float yValue = 0.06544985f;
        // Each particle stands for 0.06544985 of scaled gas.
        float tempLiZiEM = tempFloat / yValue;

        int tempInt;
        tempInt = (int)tempLiZiEM;
        // Emits only above one particle. With 0.2 stored at standard conditions there are 3.056
        // particles: 3 are emitted and floatDates[0] keeps 0.2 × 0.056/3.056 ≈ 0.00365, the
        // leftover fraction in unscaled units.
        if (tempLiZiEM > 1)
        {
            labObj.floatDates[0] = labObj.floatDates[0] * (tempLiZiEM - tempInt) / tempLiZiEM;
            // At most 6 bubbles per frame. The stored amount is still reduced by the full integer
            // count, so whatever is above six is not carried over.
            if (tempInt > 6)
            {
                tempInt = 6;
            }
            Math3D.intVar1 += tempInt;
            ps.Emit(tempInt);
        }
        // Continuous emission is turned off, so bubbles come only from the explicit Emit above.
        em.rate = new ParticleSystem.MinMaxCurve(0);
        ps.Play();
        // Keeps the emitted bubbles inside the host's liquid every frame.
        QiPaoXiuZhengDG(ps, otherLabobj);
    }

    /// <summary>
    /// Runs every frame and once from Start. The order matters: seal and menu state are set first,
    /// then drawing and pouring read them, then mass, physics and links settle the final pose.
    /// </summary>
    void Update()
    {
        float dropInterval;

        // VR ray: a trigger press on a child of this vessel whose name contains "FaMen" opens the
        // valve UI. The UI type is chosen from the hit object's name, and an already open UI is
        // left as is.
        if (ShowLine.ShotObj != null && ShowLine.ShotObj.transform.root == transform && ShowLine.ShotObj.name.Contains("FaMen"))
        {
            if (ShowLine.TriggerPressedThisFrame)
            {
                ShowLine.UsedByRay = false;
                if (gmeFaMen != null)
                {
                    if (gmeFaMen.activeSelf == false)
                    {
                        if (ShowLine.ShotObj.name.Contains("HengXiang"))
                        {
                            gmeFaMen.GetComponent<chm_FaMen>().strType = "HengXiang";
                        }
                        else if (ShowLine.ShotObj.name.Contains("TableDock_Puth"))
                        {
                            gmeFaMen.GetComponent<chm_FaMen>().strType = "ShuXiang";
                        }
                        gmeFaMen.SetActive(true);
                    }
                }
                else
                {
                    Debug.LogError("ERROR");
                }
            }
        }
        else if (ShowLine.TriggerPressedThisFrame && ShowLine.IsVRUI == false && gmeFaMen != null)
        {
            // A trigger press aimed elsewhere, outside VR UI, closes the valve UI.
            gmeFaMen.SetActive(false);
        }

        // Mouse path: the UI opens in the ShuXiang type only when this root object is under the
        // cursor and an object named "FaMenCanvas" exists.
        if (CameraMain_S.hitObjByMouse != null && CameraMain_S.hitObjByMouse == gameObject && GameObject.Find("FaMenCanvas") != null)
        {
            if (gmeFaMen != null)
            {
                if (gmeFaMen.activeSelf == false)
                {
                    gmeFaMen.GetComponent<chm_FaMen>().strType = "ShuXiang";
                    gmeFaMen.SetActive(true);
                }
            }
            else
            {
                Debug.LogError("ERROR");
            }
        }
        else if (!CameraMain_S.IsChange && !Lab3D.isMouseCtrlButton && gmeFaMen != null)
        {
            // With the mouse elsewhere, the UI is hidden unless the camera-change flag or the
            // mouse-control-button flag is set.
            gmeFaMen.SetActive(false);
        }

        // Exactly one raycaster is active at a time, chosen by CameraMain_S.IsChange.
        faMenParentG_Z.enabled = !CameraMain_S.IsChange;
        faMenParentW_Z.enabled = CameraMain_S.IsChange;

        // The vessel counts as sealed only while the lid is within 0.001 of rest. LateUpdate's
        // snap makes this true after the lid is released nearby.
        labObj.chemContainer.isMiFeng = false;
        if (Vector3.Distance(gmeGaiZi.transform.localPosition, v3GaiZiInitLocalPosition) < 0.001f)
        {
            labObj.chemContainer.isMiFeng = true;
        }

        // Menu entry 4 is enabled only when the vessel is unsealed, not tilted, not inverted and
        // has nothing linked to it. Entry 5 is enabled only while tilted or inverted. Hidden
        // entries are left alone.
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            if (labObj.labMenu.iMenuState[4] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[4] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.chemContainer.isMiFeng)
                {
                    labObj.labMenu.iMenuState[4] = 0;
                }
                if (labObj.labRongQi.isTalmeRel)
                {
                    labObj.labMenu.iMenuState[4] = 0;
                }
                if (labObj.labRongQi.isDaoZhi)
                {
                    labObj.labMenu.iMenuState[4] = 0;
                }
                if (labObj.linkedBys.Count > 0)
                {
                    labObj.labMenu.iMenuState[4] = 0;
                }
            }

            if (labObj.labMenu.iMenuState[5] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[5] = LabMenu.MENU_STATE_ENABLE;
                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
                {
                    labObj.labMenu.iMenuState[5] = 0;
                }
            }
        }

        // While tilted, the lowest allowed Y rises by the absolute world height of talmeRelPoint,
        // taken as a point with z = 0. Otherwise the desktop minimum from Awake is restored.
        if (labObj.labRongQi.isTalmeRel)
        {
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + .03f,
                Lab3D.labScene.desktopMin.y + Mathf.Abs(transform.TransformPoint(labObj.labRongQi.talmeRelPoint).y),
                Lab3D.labScene.desktopMin.z + .03f);
        }
        else
        {
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + .03f, Lab3D.labScene.desktopMin.y,
                Lab3D.labScene.desktopMin.z + .03f);
        }

        // Redraws the liquid, gas and solid meshes, bubbles and sediment from the container state.
        // The meshes are passed by reference.
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeA);

        // Tilted pouring is processed only while isTalmeRel is set, while DealYiChu runs every
        // frame.
        if (labObj.labRongQi.isTalmeRel)
        {
            labObj.labRongQi.DealTalmeRel(labObj, 0);
        }
        labObj.labRongQi.DealYiChu(labObj);

        // The stopcock is rebuilt from identity each frame: fSwitch2 = 1 turns it -90 degrees
        // about X and 0 leaves it closed.
        gmeShapeKaiGuan.transform.localRotation = Quaternion.identity;
        gmeShapeKaiGuan.transform.Rotate(-90 * labObj.fSwitch2, 0, 0);

        // Below half open the vessel drips: any active stream object is hidden and single drops
        // are timed.
        if (labObj.fSwitch2 < 0.5f)
        {
            if (labObj.gmeLiuShui != null && labObj.gmeLiuShui.activeSelf)
            {
                labObj.gmeLiuShui.SetActive(false);
            }

            // The interval shrinks as the tap opens: fSwitch2 = 0.3 gives (0.53-0.3) × 5 = 1.15 s
            // and 0.49 gives 0.2 s. Drops need fSwitch2 above 0.1.
            dropInterval = (0.53f - labObj.fSwitch2) * 5;
            if (labObj.fSwitch2 > 0.1f && Time.time - dropTime > dropInterval)
            {
                if (labObj.labRongQi.DealLouDouShuChu(labObj, 0, 0) == 1)
                {
                    Vector3 dropPosition = labObj.gmeObj.transform.position;
                    Ray ray = new Ray(dropPosition, Vector3.down);

                    int layerMask;

                    // Looks straight down up to 0.5 for a receiver on the "TanChu" layer only.
                    layerMask = 1 << LayerMask.NameToLayer("TanChu");
                    RaycastHit hit;

                    if (Physics.Raycast(ray, out hit, 0.5f, layerMask) == true)
                    {
                        GameObject hitObject;
                        LabObjectChem hitLabObject;

                        float liquidHeight;

                        // The hit collider is mapped to its root lab object, whose liquid surface
                        // and bottom decide whether the drop can land.
                        hitObject = Lab3D.GetRootGameObjectFormChild(hit.transform.gameObject, 1);
                        hitLabObject = Lab3D.FindLabObjectByGameObject(hitObject) as LabObjectChem;
                        liquidHeight = hitObject.transform.TransformPoint(0, hitLabObject.labRongQi.yBottomQD, 0).y;

                        // A drop is spawned only if it starts above the receiver's liquid surface,
                        // starts less than maxHeightQD above the receiver's bottom, and this
                        // vessel holds more than 0.001 of liquid.
                        if (dropPosition.y > hitLabObject.gmeObj.transform.TransformPoint(hitLabObject.labRongQi.cutPlanePosition).y
                            && dropPosition.y - liquidHeight < hitLabObject.labRongQi.maxHeightQD
                            && labObj.chemContainer.all_yeti_tiji > 0.001f)
                        {
                            // The drop copies this liquid's colour at alpha 0.5 and is given its
                            // start, its landing point on the receiver's surface, and both lab
                            // objects.
                            GameObject qiPao = Instantiate(Resources.Load("ShuiDi"), dropPosition, Quaternion.identity) as GameObject;

                            qiPao.GetComponent<MeshRenderer>().material.color = new Color(labObj.labRongQi.liquidColor.r, labObj.labRongQi.liquidColor.g, labObj.labRongQi.liquidColor.b, 0.5f);
                            _ShuiDi_S _ShuiDi_S;
                            _ShuiDi_S = qiPao.GetComponent<_ShuiDi_S>();
                            _ShuiDi_S.startPosition = dropPosition;
                            _ShuiDi_S.endPosition = new Vector3(hit.point.x, hitLabObject.gmeObj.transform.TransformPoint(hitLabObject.labRongQi.cutPlanePosition).y, hit.point.z);
                            _ShuiDi_S.from = labObj;
                            _ShuiDi_S.to = hitLabObject;
                        }
                    }
                }

                // The timer resets whenever the interval elapses, whether or not a drop was
                // spawned.
                dropTime = Time.time;
            }

            gmeInnerMeshGuan.SetActive(false);
        }
        else
        {
            // Above half open the vessel streams, with speed rising linearly: 0.5 open gives (0.5
            // + 0) × 2 = 1, and fully open gives (0.5 + 4.5) × 2 = 10, the value Start sets.
            labObj.labRongQi.speedXiShuQD = 0.5f + (labObj.fSwitch2 - 0.5f) * 9;
            labObj.labRongQi.speedXiShuQD *= 2;
            gmeInnerMeshGuan.SetActive(false);

            // The inner pipe mesh is shown, tinted with the liquid colour, only in frames where
            // the streaming call returns 1.
            if (labObj.labRongQi.DealLouDouShuChu(labObj, 0, 1) == 1)
            {
                gmeInnerMeshGuan.GetComponent<MeshRenderer>().material.color = labObj.labRongQi.liquidColor;
                gmeInnerMeshGuan.SetActive(true);
            }
        }

        // Mass is rebuilt every frame, overriding the 0.75 from Awake: a base of 0.15, plus
        // contents (all_zhi_liang × 0.001), minus all_fuli.
        labObj.mass = 0.15f;
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;

        // Objects linked to this vessel add their mass, except Solid-layer ones while the mouse is
        // held.
        foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
        {
            LabObject tempLabObj = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
            if (Lab3D.mouseState == MouseState.MouseDown && tempLabObj.gmeObj.layer == LayerMask.NameToLayer("Solid"))
            {
                continue;
            }
            labObj.mass += tempLabObj.mass;
        }

        // While dragged on the Solid layer, gravity is off and velocity is zeroed. Otherwise the
        // descriptor's flags are applied and only vertical velocity is kept.
        if (gmeObjMain.layer == LayerMask.NameToLayer("Solid") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }

        // The body casts shadows when the global option is on or the vessel is on the Solid layer,
        // and no shadows otherwise.
        if (Lab3D.isAlwaysShowShadow)
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
        }
        else if (gmeObjMain.layer == LayerMask.NameToLayer("Solid"))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
        }

        // Link positions are refreshed, links resolved, the transform moved to follow them and
        // then clamped. The link positions are refreshed again so they match the final pose of
        // this frame.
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
    /// Copies the marker's current world position into link property entries 0 to 2.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        labObj.linkToPropertys[0].position = linkToCenter.transform.position;
        labObj.linkToPropertys[1].position = linkToCenter.transform.position;
        labObj.linkToPropertys[2].position = linkToCenter.transform.position;
    }

    /// <summary>
    /// Moves the vessel to follow the objects it is linked to, except while it is being dragged on
    /// the Solid layer.
    /// </summary>
    public void UpdateTransFormForLink()
    {
        if (gmeObjMain.layer == LayerMask.NameToLayer("Solid") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // For any link type other than the one compared here, the position is the linked
            // property's position plus the stored relative offset, minus the marker's local
            // offset.
            if (linkedTo.linkType != "不需要连接到")
            {
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position +
                                                   linkedTo.relativePosition -
                                                   linkToCenter.transform.localPosition;
                continue;
            }

            // Remaining links only align Z with the linked object, and only on the Solid layer or
            // when this is the sole link.
            if (labObj.gmeObj.layer == LayerMask.NameToLayer("Solid") || labObj.linkedTos.Count == 1)
            {
                GameObject tempGme = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x,
                    labObj.gmeObj.transform.position.y, tempGme.transform.position.z);
            }
        }
    }
}
