/*
 * Drives one glass container in a 3D chemistry lab scene. Awake picks one of four variants from
 * the object's name prefix, then registers a LabObjectChem record holding its movement limits,
 * link points and menu. Start fills that record's LabRongQi tables, which map fill height to
 * volume and tilt, then draws once. Each Update mirrors a tracked substance's moles as spawned
 * pieces, decides whether a linked object seals the mouth, handles the inverted state, redraws the
 * contents, recomputes mass and physics, and re-applies links. LateUpdate carries particles inside
 * the container along with any move or turn since the last frame. The labObj record is the state
 * shared with Lab3D and LabRongQi, so Awake must run before anything reads it.
 */
using System.Collections.Generic;
using UnityEngine;


public class Chm_014_JiQiPing_S : MonoBehaviour
{
    private GameObject gmeObjMain, gmeCubeBoLiPian;
    private GameObject linkByCenter;
    private BoLiPianInJiQiPing_S script_BoLiPianInJiQiPing_S;

    /// <summary>
    /// Pieces that show the tracked substance; Update adds or removes at most one per frame as its
    /// mole count changes, and stops adding or removing once 100 exist.
    /// </summary>
    private List<GameObject> gmeFe3O4s = new List<GameObject>();
    /// <summary>
    /// Mole count at the last piece change; Update compares the current moles against it with a
    /// 0.00005 threshold.
    /// </summary>
    private float fFe3O4;
    private GameObject gmeBody, gmeLiquidMesh;
    /// <summary>
    /// Both are the body's x scale divided by 0.95, so a body at 0.95 gives 1 and Start's table
    /// lengths apply as written, while a body at 1.9 doubles them.
    /// </summary>
    private float initMeshScale, initOtherScale;
    private GameObject gmeGasMesh, gmeSolidMesh, gmeSolidMeshFenMo;
    /// <summary>
    /// Ten granule meshes, found as children named with the digits 0 to 9 appended, and handed by
    /// ref to LabRongQi.DrawAll.
    /// </summary>
    private GameObject[] gmeSolidMeshKeLi = new GameObject[10];

    private GameObject gmePSQiPaoTypeA, gmePSQiPaoTypeB;
    public ParticleSystem psParticleSteam;
    private GameObject gmePSChenDianTypeA, gmePSChenDianTypeB;

    private LabObjectChem labObj = null;
    private string mlType;
    /// <summary>
    /// Inset applied to the desktop x and z limits. It is set per variant in Awake and stays 0 when
    /// the prefix is unknown.
    /// </summary>
    private float halfR;

    private void Awake()
    {
        Lab3D.TranslateControl tc;
        Lab3D.LinkByProperty lbp;
        Lab3D.LinkToProperty ltp;
        int i;

        gmeObjMain = this.gameObject;
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "0002_3热能转换器2(01)");
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "0011PSQiPaoTypeB");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "0012PSQiPaoTypeB");
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "0013PSChenDianTypeA");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "0014PSChenDianTypeB");
        gmeFe3O4s.Clear();
        linkByCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "<linkCenterName>");

        // The name prefix picks the variant, and the matching branch renames the object with the
        // running Lab3D.ObjNameNO counter so each instance gets a distinct name.
        if (gmeObjMain.name.StartsWith("<objNamePrefix1>"))
        {
            mlType = "<mlType1>";
            gmeObjMain.name = "<objName1>" + (Lab3D.ObjNameNO++);
        }
        else if (gmeObjMain.name.StartsWith("<objNamePrefix2>"))
        {
            mlType = "<mlType2>";
            gmeObjMain.name = "<objName2>" + (Lab3D.ObjNameNO++);
        }
        else if (gmeObjMain.name.StartsWith("<objNamePrefix3>"))
        {
            mlType = "<mlType3>";
            gmeObjMain.name = "<objName3>" + (Lab3D.ObjNameNO++);
        }
        else if (gmeObjMain.name.StartsWith("<objNamePrefix4>"))
        {
            mlType = "<mlType4>";
            gmeObjMain.name = "<objName4>" + (Lab3D.ObjNameNO++);
        }

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "009Simulation");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "0010Simulation");
        initMeshScale = gmeBody.transform.localScale.x / 0.95f;
        initOtherScale = gmeBody.transform.localScale.x / 0.95f;
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "053calculatorIntech_Finger02Ctrl_Gravity");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "<solidFenMoName>");
        for (i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "0009solid" + i);
        }

        // Registers a type 3 translate control with min/max checks off. It runs along a horizontal
        // segment centered on x = 0 whose height and half-length grow with the variant: from x =
        // -0.039 to 0.039 at y = 0.0793 for the first variant, up to ±0.076 at y = 0.1593 for the
        // fourth.
        tc = new Lab3D.TranslateControl();
        tc.gameObject = gmeCubeBoLiPian;
        tc.type = 3;
        tc.isCheckMinMax = false;
        if (mlType == "<mlType1>")
        {
            tc.position = new Vector3(0, 0.0793f, 0);
            tc.lineBegin = new Vector3(-0.039f, 0.0793f, 0);
            tc.lineEnd = new Vector3(0.039f, 0.0793f, 0);
        }
        else if (mlType == "<mlType2>")
        {
            tc.position = new Vector3(0, 0.1009f, 0);
            tc.lineBegin = new Vector3(-0.048f, 0.1009f, 0);
            tc.lineEnd = new Vector3(0.048f, 0.1009f, 0);
        }
        else if (mlType == "<mlType3>")
        {
            tc.position = new Vector3(0, 0.1267f, 0);
            tc.lineBegin = new Vector3(-0.059f, 0.1267f, 0);
            tc.lineEnd = new Vector3(0.059f, 0.1267f, 0);
        }
        else if (mlType == "<mlType4>")
        {
            tc.position = new Vector3(0, 0.1593f, 0);
            tc.lineBegin = new Vector3(-0.076f, 0.1593f, 0);
            tc.lineEnd = new Vector3(0.076f, 0.1593f, 0);
        }
        tc.rotate = Vector3.zero;
        Lab3D.tranCtrls.Add(tc);

        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.showName = "<showNamePrefix>" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";

        // Besides the prefab and type, each variant sets halfR, rising from 0.02 to 0.04.
        switch (mlType)
        {
            case "<mlType1>":
                labObj.prefabName = "<prefabName1>";
                labObj.type = "<objType1>";
                halfR = 0.02f;
                break;
            case "<mlType2>":
                labObj.prefabName = "<prefabName2>";
                labObj.type = "<objType2>";
                halfR = 0.025f;
                break;
            case "<mlType3>":
                labObj.prefabName = "<prefabName3>";
                labObj.type = "<objType3>";
                halfR = 0.03f;
                break;
            case "<mlType4>":
                labObj.prefabName = "<prefabName4>";
                labObj.type = "<objType4>";
                halfR = 0.04f;
                break;
            // An unknown prefix leaves mlType null and halfR at 0. Start then keeps the reference
            // volume of 60.
            default:
                Debug.LogError("<unknownTypeError>");
                break;
        }

        // Snapshot of the placed pose; Start restores it before applying the physics flags.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = true;
        labObj.isUseGravity = true;
        labObj.isKinematic = false;
        // Requires a Rigidbody on the root object; without one, GetComponent returns null and this
        // line throws.
        labObj.mass = labObj.gmeObj.GetComponent<Rigidbody>().mass;
        labObj.isSeparateXZ = true;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // Keeps the center halfR inside the desktop's x and z bounds while y uses the full desktop
        // range. With desktopMin.x = -0.5 and halfR = 0.025, the lowest allowed x is -0.475.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
        // X and Y rotation are marked fixed and Z is left unlimited, which matches the Z-axis
        // turns Update applies when inverting.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, -90, 0);

        // Accepts at most one incoming link, inside a box around the linkByCenter child: ±0.03 in
        // x and z, and from 0.04 below to 0.02 above in y. UpdateLinkByPropertys moves the box
        // anchor to that child every frame.
        lbp = new Lab3D.LinkByProperty();
        lbp.linkType = "<linkByType>";
        lbp.linkNameSW = "<linkCenterName>";
        lbp.maxLinkCount = 1;
        lbp.rangeMin.x = -0.03f;
        lbp.rangeMax.x = 0.03f;
        lbp.rangeMin.y = -0.04f;
        lbp.rangeMax.y = 0.02f;
        lbp.rangeMin.z = -0.03f;
        lbp.rangeMax.z = 0.03f;
        labObj.linkByPropertys.Add(lbp);

        // Four outgoing link types follow, all under one link name. UpdateLinkToPropertys sets
        // each one's position to the object's position every frame, and the inverted state
        // disables all of them except the axis type.
        ltp = new Lab3D.LinkToProperty();
        ltp.linkType = "<linkToType1>";
        ltp.linkNameSW = "<linkToName>";
        ltp.position = new Vector3(0, 0, 0);
        ltp.xRevType = Lab3D.RevType.DingDian;
        ltp.rangeMin.x = 0;
        ltp.yRevType = Lab3D.RevType.DingDian;
        ltp.rangeMin.y = 0;
        ltp.zRevType = Lab3D.RevType.DingDian;
        ltp.rangeMin.z = 0;
        labObj.linkToPropertys.Add(ltp);

        ltp = new Lab3D.LinkToProperty();
        ltp.linkType = "<linkToType2>";
        ltp.linkNameSW = "<linkToName>";
        ltp.position = new Vector3(0, 0, 0);
        ltp.yRevType = Lab3D.RevType.DingDian;
        // The second link type uses ry = 0.02 for the first two variants and 0.01 for the others.
        ltp.ryRevType = 1;
        ltp.rangeMin.y = 0;
        if (mlType == "<mlType1>" || mlType == "<mlType2>")
        {
            ltp.ry = 0.02f;
        }
        else
        {
            ltp.ry = 0.01f;
        }
        labObj.linkToPropertys.Add(ltp);

        ltp = new Lab3D.LinkToProperty();
        ltp.linkType = "<linkToType3>";
        ltp.linkNameSW = "<linkToName>";
        ltp.position = new Vector3(0, 0, 0);
        ltp.yRevType = Lab3D.RevType.DingDian;
        ltp.rangeMin.y = 0;
        labObj.linkToPropertys.Add(ltp);

        ltp = new Lab3D.LinkToProperty();
        ltp.linkType = "<linkToType4>";
        ltp.linkNameSW = "<linkToName>";
        ltp.position = new Vector3(0, 0, 0);
        ltp.yRevType = Lab3D.RevType.DingDian;
        ltp.rangeMin.y = 0;
        labObj.linkToPropertys.Add(ltp);

        Lab3D.AddTCBoxA(labObj, "<linkToName>");

        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        // The menu offset scales with the body: 30 units per unit of initMeshScale.
        labObj.labMenu.menuPosition = new Vector3(30 * initMeshScale, 30 * initMeshScale, 0);
        // Nine entries in all. Items 0 to 3 start enabled and items 4 to 8 start in state 2; when
        // auto control is on, Update rewrites the states of items 1 to 3 each frame.
        labObj.labMenu.iCount = 9;
        labObj.labMenu.strMenu = new string[9];
        labObj.labMenu.iMenuState = new int[9];
        labObj.labMenu.isShowing = false;
        labObj.labMenu.strMenu[0] = "<menu0>";
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[1] = "<menu1>";
        labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[2] = "<menu2>";
        labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[3] = "<menu3>";
        labObj.labMenu.iMenuState[3] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[4] = "水平翻转";
        labObj.labMenu.iMenuState[4] = 2;
        labObj.labMenu.strMenu[5] = "垂直翻转";
        labObj.labMenu.iMenuState[5] = 2;
        labObj.labMenu.strMenu[6] = "恢复";
        labObj.labMenu.iMenuState[6] = 2;
        labObj.labMenu.strMenu[7] = "清理";
        labObj.labMenu.iMenuState[7] = 2;
        labObj.labMenu.strMenu[8] = "<menu8>";
        labObj.labMenu.iMenuState[8] = 2;
        labObj.settingDialogName = "<settingDialogName>";

        Lab3D.labObjs.Add(labObj);
        if (script_BoLiPianInJiQiPing_S != null)
        {
            script_BoLiPianInJiQiPing_S.labObjParent = labObj;
        }
        // Adds one float slot to floatDates, starting at 0.
        labObj.floatDates.Add(0);
    }

    private void Start()
    {
        // Dissolving is switched on and steam starts stopped. After this, steam is only restarted
        // through DrawZhengQi in Update while the container is unsealed.
        labObj.chemContainer.isDissolving = true;
        psParticleSteam.Stop();

        // Nine rows, each scaled by initMeshScale. Column 0 rises from 0.002 to 0.0778, so the
        // rows are in ascending order of that value; column 1 stays between 0.0125 and 0.0198.
        labObj.labRongQi.HRCount = 9;
        labObj.labRongQi.degStep = 6f;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[0, 0] = 0.002f * initMeshScale;
        labObj.labRongQi.HRStep[0, 1] = 0.018f * initMeshScale;
        labObj.labRongQi.HRStep[1, 0] = 0.003f * initMeshScale;
        labObj.labRongQi.HRStep[1, 1] = 0.0192f * initMeshScale;
        labObj.labRongQi.HRStep[2, 0] = 0.004f * initMeshScale;
        labObj.labRongQi.HRStep[2, 1] = 0.0195f * initMeshScale;
        labObj.labRongQi.HRStep[3, 0] = 0.0443f * initMeshScale;
        labObj.labRongQi.HRStep[3, 1] = 0.0198f * initMeshScale;
        labObj.labRongQi.HRStep[4, 0] = 0.058f * initMeshScale;
        labObj.labRongQi.HRStep[4, 1] = 0.0194f * initMeshScale;
        labObj.labRongQi.HRStep[5, 0] = 0.0585f * initMeshScale;
        labObj.labRongQi.HRStep[5, 1] = 0.019f * initMeshScale;
        labObj.labRongQi.HRStep[6, 0] = 0.0629f * initMeshScale;
        labObj.labRongQi.HRStep[6, 1] = 0.0132f * initMeshScale;
        labObj.labRongQi.HRStep[7, 0] = 0.0646f * initMeshScale;
        labObj.labRongQi.HRStep[7, 1] = 0.0125f * initMeshScale;
        labObj.labRongQi.HRStep[8, 0] = 0.0778f * initMeshScale;
        labObj.labRongQi.HRStep[8, 1] = 0.0144f * initMeshScale;

        // Called only after HRCount, degStep and every HRStep row have been set.
        labObj.labRongQi.CreatInitMesh(true, true, true);

        // Three height-to-volume points, starting from volume 0 at the 0.002 bottom height.
        labObj.labRongQi.HVCount = 3;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0.002f * initMeshScale;
        labObj.labRongQi.HVStep[0, 1] = 0;
        labObj.labRongQi.HVStep[1, 0] = 0.06f * initOtherScale;
        // mlType is used as the nominal volume; one that is not a numeric string keeps the
        // reference 60. The 0.06 height maps to exactly that volume, and the 0.0775 height maps
        // to 70/60 of it; for 60, that is 70.
        float mlVolume = float.TryParse(mlType, out float mlValue) ? mlValue : 60f;
        labObj.labRongQi.HVStep[1, 1] = 60 * mlVolume / 60f;
        labObj.labRongQi.HVStep[2, 0] = 0.0775f * initOtherScale;
        labObj.labRongQi.HVStep[2, 1] = 70 * mlVolume / 60f;

        // Two rows of three values. At 90 the second value is 0; at 28 it equals the full volume
        // 70 * mlVolume / 60. The third column is 0 in both rows.
        labObj.labRongQi.QDCount = 2;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        labObj.labRongQi.QDStep[0, 0] = 90;
        labObj.labRongQi.QDStep[0, 1] = 0;
        labObj.labRongQi.QDStep[0, 2] = 0;
        labObj.labRongQi.QDStep[1, 0] = 28;
        labObj.labRongQi.QDStep[1, 1] = 70 * mlVolume / 60f;
        labObj.labRongQi.QDStep[1, 2] = 0;

        // Pairs -90, 0 and 90 with +0.018, 0 and -0.018 times initOtherScale, so the second value
        // flips sign with the first.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        labObj.labRongQi.QDSolidStep[0, 0] = -90;
        labObj.labRongQi.QDSolidStep[0, 1] = 0.018f * initOtherScale;
        labObj.labRongQi.QDSolidStep[1, 0] = 0;
        labObj.labRongQi.QDSolidStep[1, 1] = 0;
        labObj.labRongQi.QDSolidStep[2, 0] = 90;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.018f * initOtherScale;

        // Placed at the 0.0775 height that also tops HVStep and daoGuanAxisMax; Update uses half
        // its y when building the inversion pivot.
        labObj.labRongQi.talmeRelPoint = new Vector2(-0.0159f * initOtherScale, 0.0775f * initOtherScale);
        labObj.labRongQi.yBottomQD = 0.002f;
        // At a scale of 1 this is 0.0775 + 0.05 = 0.1275.
        labObj.labRongQi.maxHeightQD = 0.0775f * initOtherScale + 0.05f;
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScale, 0);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.0775f * initOtherScale, 0);
        labObj.labRongQi.daoGuanAxisR = 0.01f * initOtherScale;

        // The top HVStep volume times 1e-6; for the reference 60 that is 70 × 0.000001 = 0.00007.
        // initGasDX is called only after fMaxV is set.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;
        LabRongQi.initGasDX(labObj.chemContainer);

        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.05f, 0);
        labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.05f, 0);

        // For each of the four particle systems, the emission and shape modules are cached next to
        // the system, which is then stopped so nothing emits until the Draw calls in Update.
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

        labObj.labRongQi.psChenDianTypeB = gmePSChenDianTypeB.GetComponent<ParticleSystem>();
        labObj.labRongQi.emChenDianTypeB = labObj.labRongQi.psChenDianTypeB.emission;
        labObj.labRongQi.shapeChenDianTypeB = labObj.labRongQi.psChenDianTypeB.shape;
        labObj.labRongQi.psChenDianTypeB.Stop();

        // Rotation is reset to identity first, so Rotate applies eulerAngles0 from a clean start
        // instead of stacking on the current turn.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // Recording the pose here keeps LateUpdate's first comparison from treating startup as a
        // move.
        labObj.oldPosition = transform.position;
        labObj.oldEulerAngles = transform.eulerAngles;

        // Runs one Update immediately so meshes, mass and links are set before the first frame.
        Update();
    }

    private void LateUpdate()
    {
        Vector3 worldPositionNow, localEulerAngles;
        ParticleSystem.Particle[] pAry;
        int particleCount, i;
        Vector3 localPosition;
        float height;

        // The last argument differs per system: 0 for both bubble systems, then 1 and 2 for the
        // two sediment systems.
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);

        // Particles are carried only when the container moved or turned since the previous frame.
        if (labObj.oldPosition != base.gameObject.transform.position || labObj.oldEulerAngles != base.gameObject.transform.eulerAngles)
        {
            worldPositionNow = base.gameObject.transform.position;
            localEulerAngles = base.gameObject.transform.eulerAngles;

            //粒子随容器移动
            foreach (ParticleSystem ps in Lab3D.psWorlds)
            {
                // For each particle, the old pose is put back so the in-container test and
                // InverseTransformPoint see where the particle sat relative to the container last
                // frame. The new pose is then applied and that local point mapped back out, moving
                // inside particles rigidly with the container.
                pAry = new ParticleSystem.Particle[ps.particleCount];
                particleCount = ps.GetParticles(pAry);
                for (i = 0; i < particleCount; i++)
                {
                    base.gameObject.transform.position = labObj.oldPosition;
                    base.gameObject.transform.eulerAngles = labObj.oldEulerAngles;
                    // A null first argument makes the lookup search across containers; the
                    // particle is carried only if the match is this labObj.
                    if (LabRongQi.WorldPositionInWitchRongQiByHRStep(null, pAry[i].position, out height) == labObj)
                    {
                        localPosition = base.transform.InverseTransformPoint(pAry[i].position);
                        base.gameObject.transform.position = worldPositionNow;
                        base.gameObject.transform.eulerAngles = localEulerAngles;
                        pAry[i].position = base.transform.TransformPoint(localPosition);
                    }
                }
                ps.SetParticles(pAry, particleCount);
            }

            base.gameObject.transform.position = worldPositionNow;
            base.gameObject.transform.eulerAngles = localEulerAngles;
        }

        // Recorded every frame, moved or not, so the next comparison is against this frame.
        labObj.oldPosition = base.gameObject.transform.position;
        labObj.oldEulerAngles = base.gameObject.transform.eulerAngles;
    }

    private void Update()
    {
        Rigidbody rb;
        float fe3O4Mol;
        GameObject gmeFe3O4;
        float scale;
        int i, n;
        LabObject loTemp;
        Vector3 localPoint, worldPoint;

        // An index of -1 means the substance is absent, which clears every piece.
        if (labObj.chemContainer.GetYPIndex("<fe3O4Name>") != -1)
        {
            fe3O4Mol = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("<fe3O4Name>")];
            // One change per frame at most, and only under 100 pieces. With fFe3O4 at 0.0002 and
            // moles at 0.0004, the 0.0002 gap exceeds 0.00005, so one piece spawns and fFe3O4
            // becomes 0.0004. A later drop to 0.00034 (a gap of 0.00006) removes the newest piece.
            if (gmeFe3O4s.Count < 100)
            {
                if (fe3O4Mol - fFe3O4 > 0.00005f)
                {
                    gmeFe3O4 = Instantiate(Resources.Load("<fe3O4Resource>"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                    gmeFe3O4.name = "<fe3O4ObjName>";
                    gmeFe3O4.transform.parent = base.gameObject.transform;
                    // Placed 0.003 * initMeshScale above the bottom, with x and z offsets each
                    // within 0.016 * initMeshScale of the center, and a random uniform scale from
                    // 0.5 to 1.5.
                    gmeFe3O4.transform.localPosition = new Vector3(
                        Random.Range(0f, initMeshScale) * 0.016f * Mathf.Cos(Random.Range(0f, Mathf.PI * 2f)),
                        0.003f * initMeshScale,
                        Random.Range(0f, initMeshScale) * 0.016f * Mathf.Sin(Random.Range(0f, Mathf.PI * 2f)));
                    scale = Random.Range(0.5f, 1.5f);
                    gmeFe3O4.transform.localScale = new Vector3(scale, scale, scale);
                    fFe3O4 = fe3O4Mol;
                    gmeFe3O4s.Add(gmeFe3O4);
                }
                else if (fFe3O4 - fe3O4Mol > 0.00005f)
                {
                    if (gmeFe3O4s.Count > 0)
                    {
                        Destroy(gmeFe3O4s[gmeFe3O4s.Count - 1]);
                        gmeFe3O4s.RemoveAt(gmeFe3O4s.Count - 1);
                    }
                    fFe3O4 = fe3O4Mol;
                }
            }
            // Below 0.00001 moles, every piece is cleared, even at the 100 cap.
            if (fe3O4Mol < 0.00001f)
            {
                for (i = 0; i < gmeFe3O4s.Count; i++)
                {
                    Destroy(gmeFe3O4s[i]);
                }
                gmeFe3O4s.Clear();
            }
        }
        else
        {
            for (i = 0; i < gmeFe3O4s.Count; i++)
            {
                Destroy(gmeFe3O4s[i]);
            }
            gmeFe3O4s.Clear();
        }

        //是否被塞子密封
        labObj.chemContainer.isMiFeng = false;
        // isMiFeng is recomputed from false each frame. Entries with an unknown guid, or more than
        // 0.001 from linkByCenter, are skipped; the first entry matching one of the four prefixes
        // decides the result and ends the scan.
        for (i = 0; i < labObj.linkedBys.Count; i++)
        {
            loTemp = Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid);
            if (loTemp == null)
            {
                continue;
            }
            if (!(Vector3.Distance(loTemp.gmeObj.transform.position, linkByCenter.transform.position) < 0.001))
            {
                continue;
            }
            if (loTemp.name.StartsWith("<linkedNamePrefix1>"))
            {
                labObj.chemContainer.isMiFeng = true;
                break;
            }
            // With this prefix, sealing depends on the linked object itself having any incoming
            // links.
            if (loTemp.name.StartsWith("<linkedNamePrefix2>"))
            {
                if (loTemp.linkedBys.Count > 0)
                {
                    labObj.chemContainer.isMiFeng = true;
                }
                break;
            }
            // With this prefix, the named scene needs at least one incoming link on the linked
            // object and other scenes need more than one; the fourth prefix needs more than two.
            if (loTemp.name.StartsWith("<linkedNamePrefix3>"))
            {
                if (Lab3D.currentSceneName == "<sceneName>")
                {
                    if (loTemp.linkedBys.Count >= 1)
                    {
                        labObj.chemContainer.isMiFeng = true;
                    }
                }
                else if (loTemp.linkedBys.Count > 1)
                {
                    labObj.chemContainer.isMiFeng = true;
                }
                break;
            }
            if (loTemp.name.StartsWith("<linkedNamePrefix4>"))
            {
                if (loTemp.linkedBys.Count > 2)
                {
                    labObj.chemContainer.isMiFeng = true;
                }
                break;
            }
        }

        // Items 1 to 3 are recomputed unless hidden, and each returns to enabled by default. Item
        // 1 becomes 0 while isTalmeRel or isDaoZhi is set, item 2 becomes 0 when neither is set,
        // and item 3 becomes 0 while isDaoZhi is set. Because item 3's check runs last, its write
        // to item 1 wins.
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.labRongQi.isTalmeRel)
                {
                    labObj.labMenu.iMenuState[1] = 0;
                }
            }
            if (labObj.labMenu.iMenuState[2] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
                {
                    labObj.labMenu.iMenuState[2] = 0;
                }
            }
            if (labObj.labMenu.iMenuState[3] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[3] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.labRongQi.isDaoZhi)
                {
                    labObj.labMenu.iMenuState[1] = 0;
                    labObj.labMenu.iMenuState[3] = 0;
                }
            }
        }

        //倒置
        if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.isDaoZhi)
        {
            // The pivot is at local y = talmeRelPoint.y / 2 - 0.0006; at a scale of 1 that is
            // 0.03875 - 0.0006 = 0.03815. The current Z turn is undone about that pivot, rotation
            // is reset, and 180 degrees is applied about world Z through the same point, so a
            // container turned only about Z flips without the pivot moving.
            labObj.labRongQi.isForceDeg = true;
            labObj.labRongQi.forceDeg = 180f;
            localPoint = new Vector3(0, labObj.labRongQi.talmeRelPoint.y / 2f - 0.0006f, 0);
            worldPoint = base.gameObject.transform.TransformPoint(localPoint);
            labObj.gmeObj.transform.RotateAround(worldPoint, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
            labObj.gmeObj.transform.rotation = Quaternion.identity;
            labObj.gmeObj.transform.RotateAround(worldPoint, Vector3.forward, labObj.labRongQi.forceDeg);
        }

        if (labObj.labRongQi.isDaoZhi)
        {
            // While inverted, substances whose state starts with the first prefix are emptied
            // every frame. Those with the other four prefixes are emptied only when unsealed and
            // not isDaoZhiAndInWater. All nine per-substance arrays are zeroed or blanked at that
            // index, while the entry stays in yp.
            for (n = 0; n < labObj.chemContainer.yp.Count; n++)
            {
                if (labObj.chemContainer.yp[n].wutai.StartsWith("<wutaiPrefix1>")
                    || (!labObj.chemContainer.isMiFeng && !labObj.labRongQi.isDaoZhiAndInWater
                        && (labObj.chemContainer.yp[n].wutai.StartsWith("<wutaiPrefix2>")
                            || labObj.chemContainer.yp[n].wutai.StartsWith("<wutaiPrefix3>")
                            || labObj.chemContainer.yp[n].wutai.StartsWith("<wutaiPrefix4>")
                            || labObj.chemContainer.yp[n].wutai.StartsWith("<wutaiPrefix5>"))))
                {
                    labObj.chemContainer.yp_zhiliang[n] = 0;
                    labObj.chemContainer.yp_tiji[n] = 0;
                    labObj.chemContainer.yp_mol[n] = 0;
                    labObj.chemContainer.yp_zhiliang_bl[n] = "";
                    labObj.chemContainer.yp_mol_bl[n] = "";
                    labObj.chemContainer.iType[n] = 0;
                    labObj.chemContainer.chendian_mol[n] = 0;
                    labObj.chemContainer.chendian_mol_add[n] = 0;
                    labObj.chemContainer.chendian_mol_reduce[n] = 0;
                }
            }
            foreach (Lab3D.LinkToProperty ltp in labObj.linkToPropertys)
            {
                if (ltp.linkType != "<axisLinkType>")
                {
                    ltp.isEnable = false;
                }
            }
        }
        else
        {
            // Every link-to property is re-enabled when not inverted, whatever set it false.
            foreach (Lab3D.LinkToProperty ltp in labObj.linkToPropertys)
            {
                ltp.isEnable = true;
            }
        }

        // The drawing pass reads the substance arrays after the inverted-state clearing above, so
        // emptied substances disappear in the same frame.
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
        // A sealed container has its steam stopped; otherwise DrawZhengQi runs.
        if (labObj.chemContainer.isMiFeng)
        {
            psParticleSteam.Stop();
        }
        else
        {
            labObj.labRongQi.DrawZhengQi(psParticleSteam);
        }
        labObj.labRongQi.DealTalmeRel(labObj, 0f);
        labObj.labRongQi.DealYiChu(labObj);

        // Mass is the Rigidbody mass plus all_zhi_liang * 0.001 minus all_fuli, plus each linked
        // object's mass. With 0.1, 50 and 0.01 that is 0.1 + 0.05 - 0.01 = 0.14 before linked
        // objects. The value is stored in labObj only, not written back to the Rigidbody.
        labObj.mass = 0f;
        rb = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rb != null)
        {
            labObj.mass = rb.mass;
        }
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
        foreach (Lab3D.LinkedBy lb in labObj.linkedBys)
        {
            loTemp = Lab3D.FindLabObjectByGuid(lb.linkByGuid);
            if (loTemp == null)
            {
                continue;
            }
            // A linked object is left out of the mass while it is on the Default layer and the
            // mouse is down.
            if (Lab3D.mouseState != MouseState.MouseDown || loTemp.gmeObj.layer != LayerMask.NameToLayer("Default"))
            {
                labObj.mass += loTemp.mass;
            }
        }

        // While held (Default layer with the mouse down), pouring or inverted, gravity is turned
        // off, the body is put to sleep and its velocity zeroed, so the scripted pose is not
        // pulled away.
        if ((gmeObjMain.layer == LayerMask.NameToLayer("Default") && Lab3D.mouseState == MouseState.MouseDown)
            || labObj.labRongQi.isTalmeRel || labObj.labRongQi.isDaoZhi)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }

        // The body casts shadows when Lab3D.isAlwaysShowShadow is set or the object is on the
        // Default layer.
        if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer("Default"))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        // Link anchors are refreshed before Lab3D.UpdateLinkTos and UpdateTransFormForLink, then
        // again after FixPosition, so the stored positions match the final pose of this frame.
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
        // No-op when the linkByCenter child was not found. Only the first link-by property is
        // moved, which is the single one Awake adds.
        if (linkByCenter != null)
        {
            labObj.linkByPropertys[0].position = linkByCenter.transform.position;
        }
    }

    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty ltp in labObj.linkToPropertys)
        {
            ltp.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink()
    {
        LabObject loTemp;
        GameObject goTemp;

        // Nothing is applied while the object is held on the Default layer with the mouse down.
        if (gmeObjMain.layer == LayerMask.NameToLayer("Default") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        foreach (Lab3D.LinkedTo lt in labObj.linkedTos)
        {
            // Non-axis links make the body kinematic and snap it to the link-by position plus the
            // stored offset; with several such links, the last one wins.
            if (lt.linkType != "<axisLinkType>")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = lt.linkByProperty.position + lt.relativePosition;
                continue;
            }

            // Axis links are applied only on the Default layer or when there is exactly one link.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("Default") && labObj.linkedTos.Count != 1)
            {
                continue;
            }

            loTemp = Lab3D.FindLabObjectByGuid(lt.guid);
            if (loTemp != null)
            {
                goTemp = loTemp.gmeObj;
                // Only z is copied from the linked object; x and y stay as they are.
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, goTemp.transform.position.z);
            }
        }
    }
}
