/*
 * Turns a scene object into a chemistry container on the lab bench. Awake picks a variant from the
 * object's name prefix, renames the object, and fills a LabObjectChem with its prefab, physics,
 * desk limits and six-item menu, then registers it in Lab3D.labObjs. Start builds the container's
 * shape tables, derives capacity from them, binds three particle systems and restores the stored
 * transform. Each frame Update recomputes sealing and menu states, draws contents, handles pouring
 * and overflow, totals mass with linked objects, and switches physics and shadows by drag or pour
 * state. LateUpdate then corrects particle placement.
 */
using UnityEngine;

public class chm_gao_038_ShiJiPingFenCeng_S : MonoBehaviour
{
    GameObject gmeObjMain;
    GameObject gmeBody;
    GameObject linkByCenter;
    GameObject gmeTextNoraml;
    GameObject gmePointText;
    GameObject gmeLiquidMesh;
    /// <summary>
    /// Both scales are the body's x scale divided by 1.3, so a body scaled 1.3 gives 1; every
    /// length in Start is multiplied by one of them.
    /// </summary>
    float initMeshScale;
    float initOtherScale;
    GameObject gmeGasMesh;//气体液滴等物体
    GameObject gmeSolidMesh;//固体干片等粉末
    GameObject gmeSolidMeshFenMo;//固体干片等粉末
    /// <summary>
    /// Filled in Awake with the ten children KeLiMesh/chm_scale_32_0 to chm_scale_32_9.
    /// </summary>
    GameObject[] gmeSolidMeshKeLi;//容器刻度
    GameObject gmePSQiPaoTypeA;//粒子系统的气泡
    GameObject gmePSQiPaoTypeB;//粒子系统的气泡
    GameObject gmePSChenDianTypeA;//粒子系统的沉淀
    GameObject gmePSChenDianTypeB;//粒子系统的沉淀
    LabObjectChem labObj;
    /// <summary>
    /// Stays null when no name prefix matches, which sends the switch in Awake to its error branch.
    /// </summary>
    string mlType;
    /// <summary>
    /// Inset from the desk bounds in x and z, used so the container's edge stays on the desk.
    /// </summary>
    float halfR;
    private void Awake()
    {
        gmeObjMain = base.gameObject;
        gmeBody = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "mainInvert/mainInvertHuiBody");
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "GusaiBallPSQiPaoTypeA");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "GusaiBallPSQiPaoTypeB");
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "GusaiBallPSChenDianTypeA");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "GusaiBallPSChenDianTypeB");
        linkByCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "linkByCenter");

        // The two chains are separate, but each branch renames the object to a name without the
        // "sp" prefix, so an object matched by the first chain cannot match again in the second.
        if (gmeObjMain.name.StartsWith("spCupSquenceMonopolyPlus"))
        {
            mlType = "64v/m";
            // The counter is post-incremented: with ObjNameNO at 5 the name becomes "miscylinder5"
            // and the counter 6, and showName below reads 6 - 1 to get "Name5" back.
            gmeObjMain.name = "miscylinder" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("spTypeB"))
        {
            mlType = "30%";
            gmeObjMain.name = "objTypeB" + Lab3D.ObjNameNO++;
        }

        if (gmeObjMain.name.StartsWith("spTypeC"))
        {
            mlType = "60v/m";
            gmeObjMain.name = "objTypeC" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("spTypeD"))
        {
            mlType = "63v/m";
            gmeObjMain.name = "objTypeD" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("spTypeE"))
        {
            mlType = "mlTypeE";
            gmeObjMain.name = "objTypeE" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("spTypeF"))
        {
            mlType = "60%";
            gmeObjMain.name = "objTypeF" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("spTypeG"))
        {
            mlType = "mlTypeG";
            gmeObjMain.name = "objTypeG" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("spZhengZhuangGusaiBall"))
        {
            mlType = "62v/m";
            gmeObjMain.name = "JGFLGusaiBall_R" + Lab3D.ObjNameNO++;
        }

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "YTLiquidMesh");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "HQGasMesh");
        if (gmeBody == null)
        {
            Debug.Log(base.gameObject.name);
        }
        // Both scales are read here, after the body lookup; a body with x scale 2.6 gives 2,
        // doubling every size in Start.
        initMeshScale = gmeBody.transform.localScale.x / 1.3f;
        initOtherScale = gmeBody.transform.localScale.x / 1.3f;
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "ZTSolidMesh");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "ZTSolidMesh/Sphere");
        gmeSolidMeshKeLi = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "KeLiMesh/chm_scale_32_" + i);
        }

        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.showName = "Name" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        // Back-reference so the chemistry container can reach the object that owns it.
        labObj.chemContainer.labObj = labObj;

        // Chooses prefab, type and halfR by variant; typeA to typeD use 0.02, typeE and typeF
        // 0.03, typeG and typeH 0.04. The default only logs, leaving halfR at 0 so the limits
        // equal the raw desk bounds.
        switch (mlType)
        {
            case "64v/m":
                labObj.prefabName = "wj_more/zy_zhengZhuangGusaiBallEigth";
                labObj.type = "typeA";
                halfR = 0.020f;
                break;
            case "30%":
                labObj.prefabName = "wj_more/zy_zhengZhuangGusaiBallUpFlat";
                labObj.type = "typeB";
                halfR = 0.020f;
                break;
            case "60v/m":
                labObj.prefabName = "wj_more/zy_zhengZhuangGusaiBall";
                labObj.type = "typeC";
                halfR = 0.020f;
                break;
            case "63v/m":
                labObj.prefabName = "wj_more/zy_zhengZhuangGusaiBallDothUpFlatNoUnite";
                labObj.type = "typeD";
                halfR = 0.020f;
                break;
            case "mlTypeE":
                labObj.prefabName = "wj_more/zy_zhengZhuangGusaiBallDoth";
                labObj.type = "typeE";
                halfR = 0.030f;
                break;
            case "60%":
                labObj.prefabName = "wj_more/zy_typeF";
                labObj.type = "typeF";
                halfR = 0.030f;
                break;
            case "mlTypeG":
                labObj.prefabName = "wj_more/zy_typeG";
                labObj.type = "typeG";
                halfR = 0.040f;
                break;
            case "62v/m":
                labObj.prefabName = "wj_more/zy_zhengZhuangGusaiBall";
                labObj.type = "typeH";
                halfR = 0.040f;
                break;
            default:
                Debug.LogError("mlType error");
                break;
        }

        // The starting transform is captured here and written back onto the object at the end of
        // Start.
        labObj.position0 = base.transform.position;
        labObj.eulerAngles0 = base.transform.eulerAngles;
        labObj.scale0 = base.transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = true;
        labObj.isUseGravity = true;
        labObj.isKinematic = false;

        // Requires a Rigidbody on the root object; without one GetComponent returns null and this
        // line throws.
        labObj.mass = labObj.gmeObj.GetComponent<Rigidbody>().mass;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        // Only x and z are inset: with desktopMin.x at -0.5 and halfR 0.02 the minimum x is -0.48,
        // while y uses the desk bounds unchanged.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
        // Rotation about x and y is held fixed while z is left free.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        labObj.isMenuEnable = true;

        labObj.labMenu = new LabMenu();
        // The menu offset grows with the body: at scale 1 it is (30, 30, 0), at scale 2 it is (60,
        // 60, 0).
        labObj.labMenu.menuPosition = new Vector3(30 * initMeshScale, 30 * initMeshScale, 0);
        labObj.labMenu.iCount = 6;
        labObj.labMenu.strMenu = new string[6];
        labObj.labMenu.iMenuState = new int[6];
        labObj.labMenu.strMenu[0] = "滴液";
        // Entries 0 and 1 start hidden; Update only rewrites their state while it is not Hide, and
        // it never touches entries 2 to 5.
        labObj.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[1] = "滴液";
        labObj.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[2] = "滴液";
        labObj.labMenu.iMenuState[2] = -2;
        labObj.labMenu.strMenu[3] = "升降";
        labObj.labMenu.iMenuState[3] = -2;
        labObj.labMenu.strMenu[4] = "查看";
        labObj.labMenu.iMenuState[4] = -2;
        labObj.labMenu.strMenu[5] = "属性";
        labObj.labMenu.iMenuState[5] = -2;
        labObj.settingDialogName = "defConditionDraw";

        // Registered last, once every field above is set.
        Lab3D.labObjs.Add(labObj);
    }
    private void Start()
    {
        // Eighteen rows of radius and height, each scaled by initMeshScale; radii grow from 0.002
        // to 0.0773 row by row while heights rise to 0.0189 at rows 5 and 6, fall to 0.0068 at row
        // 15 and rise again, so the rows are not ordered by height.
        labObj.labRongQi.HRCount = 18;
        labObj.labRongQi.degStep = 6;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        for (int i = 0; i < labObj.labRongQi.HRCount; i++)
        {
            switch (i)
            {
                case 0:
                    labObj.labRongQi.HRStep[i, 0] = 0.002f * initMeshScale;//圆柱半径--液面表面积
                    labObj.labRongQi.HRStep[i, 1] = 0.0145f * initMeshScale;//圆柱高--液面高度，从底部到顶部
                    break;
                case 1:
                    labObj.labRongQi.HRStep[i, 0] = 0.003f * initMeshScale;
                    labObj.labRongQi.HRStep[i, 1] = 0.0153f * initMeshScale;
                    break;
                case 2:
                    labObj.labRongQi.HRStep[i, 0] = 0.004f * initMeshScale;
                    labObj.labRongQi.HRStep[i, 1] = 0.0156f * initMeshScale;
                    break;
                case 3:
                    labObj.labRongQi.HRStep[i, 0] = 0.02f * initMeshScale;
                    labObj.labRongQi.HRStep[i, 1] = 0.01715f * initMeshScale;
                    break;
                case 4:
                    labObj.labRongQi.HRStep[i, 0] = 0.031f * initMeshScale;
                    labObj.labRongQi.HRStep[i, 1] = 0.0178f * initMeshScale;
                    break;
                case 5:
                    labObj.labRongQi.HRStep[i, 0] = 0.0484f * initMeshScale;
                    labObj.labRongQi.HRStep[i, 1] = 0.0189f * initMeshScale;
                    break;
                case 6:
                    labObj.labRongQi.HRStep[i, 0] = 0.0544f * initMeshScale;
                    labObj.labRongQi.HRStep[i, 1] = 0.0189f * initMeshScale;
                    break;
                case 7:
                    labObj.labRongQi.HRStep[i, 0] = 0.056f * initMeshScale;
                    labObj.labRongQi.HRStep[i, 1] = 0.0186f * initMeshScale;
                    break;
                case 8:
                    labObj.labRongQi.HRStep[i, 0] = 0.0575f * initMeshScale;
                    labObj.labRongQi.HRStep[i, 1] = 0.0179f * initMeshScale;
                    break;
                case 9:
                    labObj.labRongQi.HRStep[i, 0] = 0.058f * initMeshScale;
                    labObj.labRongQi.HRStep[i, 1] = 0.0172f * initMeshScale;
                    break;
                case 10:
                    labObj.labRongQi.HRStep[i, 0] = 0.0585f * initMeshScale;
                    labObj.labRongQi.HRStep[i, 1] = 0.0161f * initMeshScale;
                    break;
                case 11:
                    labObj.labRongQi.HRStep[i, 0] = 0.059f * initMeshScale;
                    labObj.labRongQi.HRStep[i, 1] = 0.0154f * initMeshScale;
                    break;
                case 12:
                    labObj.labRongQi.HRStep[i, 0] = 0.06f * initMeshScale;
                    labObj.labRongQi.HRStep[i, 1] = 0.0123f * initMeshScale;
                    break;
                case 13:
                    labObj.labRongQi.HRStep[i, 0] = 0.061f * initMeshScale;
                    labObj.labRongQi.HRStep[i, 1] = 0.0093f * initMeshScale;
                    break;
                case 14:
                    labObj.labRongQi.HRStep[i, 0] = 0.062f * initMeshScale;
                    labObj.labRongQi.HRStep[i, 1] = 0.0077f * initMeshScale;
                    break;
                case 15:
                    labObj.labRongQi.HRStep[i, 0] = 0.063f * initMeshScale;
                    labObj.labRongQi.HRStep[i, 1] = 0.0068f * initMeshScale;
                    break;
                case 16:
                    labObj.labRongQi.HRStep[i, 0] = 0.0717f * initMeshScale;
                    labObj.labRongQi.HRStep[i, 1] = 0.0069f * initMeshScale;
                    break;
                case 17:
                    labObj.labRongQi.HRStep[i, 0] = 0.0773f * initMeshScale;
                    labObj.labRongQi.HRStep[i, 1] = 0.0089f * initMeshScale;
                    break;
            }
        }
        // Must come after HRStep is filled, since the initial mesh is built from that table.
        labObj.labRongQi.CreatInitMesh(true, true, true);

        // Row 0 scales its radius by initMeshScale and rows 1 and 2 by initOtherScale; both scales
        // are equal, so the results match.
        labObj.labRongQi.HVCount = 3;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        for (int i = 0; i < labObj.labRongQi.HVCount; i++)
        {
            switch (i)
            {
                case 0:
                    labObj.labRongQi.HVStep[i, 0] = 0.002f * initMeshScale;//圆柱半径--液面表面积
                    labObj.labRongQi.HVStep[i, 1] = 0;
                    break;
                case 1:
                    labObj.labRongQi.HVStep[i, 0] = 0.0582f * initOtherScale;
                    // The volumes are the bottle profile's own (as in chm_gao_051_ShiJiPingFenCeng_S);
                    // mlType names a kind of bottle, not a volume.
                    labObj.labRongQi.HVStep[i, 1] = 60;
                    break;
                case 2:
                    labObj.labRongQi.HVStep[i, 0] = 0.07719f * initOtherScale;
                    labObj.labRongQi.HVStep[i, 1] = 62;
                    break;
            }
        }

        // Each QDStep row holds three values; row 1 reuses the same capacity as the top HVStep
        // row.
        labObj.labRongQi.QDCount = 2;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        for (int i = 0; i < labObj.labRongQi.QDCount; i++)
        {
            switch (i)
            {
                case 0:
                    labObj.labRongQi.QDStep[i, 0] = 105;
                    labObj.labRongQi.QDStep[i, 1] = 0;
                    labObj.labRongQi.QDStep[i, 2] = 0;
                    break;
                case 1:
                    labObj.labRongQi.QDStep[i, 0] = 30;
                    labObj.labRongQi.QDStep[i, 1] = 62;
                    labObj.labRongQi.QDStep[i, 2] = 0;
                    break;
            }
        }

        // The three rows mirror each other around the middle row: -105 with 0.013, 0 with 0, 105
        // with -0.013, and unlike most sizes here they are not scaled.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        for (int i = 0; i < labObj.labRongQi.QDSolidCount; i++)
        {
            switch (i)
            {
                case 0:
                    labObj.labRongQi.QDSolidStep[i, 0] = -105;
                    labObj.labRongQi.QDSolidStep[i, 1] = 0.013f;
                    break;
                case 1:
                    labObj.labRongQi.QDSolidStep[i, 0] = 0;
                    labObj.labRongQi.QDSolidStep[i, 1] = 0;
                    break;
                case 2:
                    labObj.labRongQi.QDSolidStep[i, 0] = 105;
                    labObj.labRongQi.QDSolidStep[i, 1] = -0.013f;
                    break;
            }
        }

        // The value 0.07719 here recurs in maxHeightQD, daoGuanAxisMax and the top HVStep radius,
        // so changing the container's top means changing all of them; at scale 1 maxHeightQD is
        // 0.12719.
        labObj.labRongQi.talmeRelPoint = new Vector2(-0.010f * initOtherScale, 0.07719f * initOtherScale);//粒子系统运动，相对缓冲瓶中心的倾倒点
        // Left unscaled, unlike the matching 0.002 in daoGuanAxisMin.
        labObj.labRongQi.yBottomQD = 0.002f;
        labObj.labRongQi.maxHeightQD = 0.07719f * initOtherScale + 0.05f;
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScale, 0);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.07719f * initOtherScale, 0);
        labObj.labRongQi.daoGuanAxisR = 0.005f * initOtherScale;

        // Capacity comes from the top row of HVStep, scaled by 1e-6; that row is 62, so
        // fMaxV = 6.2e-5. It must be set after HVStep is filled and before
        // initGasDX reads the container.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-6f;
        LabRongQi.initGasDX(labObj.chemContainer);

        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.050f, 0);

        // Each system's emission and shape modules are stored next to it, and every system is
        // stopped so none plays until something starts it.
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

        labObj.gmeObj.transform.position = labObj.position0;
        // Resetting to identity first makes the Rotate call apply the stored angles outright
        // rather than adding them to the current rotation.
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // isRigidbody was set true in Awake, so this branch runs and the body takes the stored
        // gravity and kinematic flags.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        // Runs one full Update pass at once so menus, meshes and mass are computed during Start.
        Update();
    }
    void LateUpdate()
    {
        // Runs after every Update; both bubble systems pass 0 as the last argument and the
        // precipitate system passes 1, each with its own local position.
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
    }
    void Update()
    {
        // Reset each frame, so the sealed flag reflects only whether anything is linked to this
        // object right now.
        labObj.chemContainer.isMiFeng = false;
        if (labObj.linkedBys.Count > 0)
        {
            labObj.chemContainer.isMiFeng = true;
        }

        // Entry 0 is enabled unless the container is sealed, pouring, isDaoZhi or linked; since
        // isMiFeng already follows the link count, the last check gives the same result as the
        // first.
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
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
            }

            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                // Entry 1 is the reverse case: enabled only while isDaoZhi or isTalmeRel holds.
                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
                    labObj.labMenu.iMenuState[1] = 0;
            }
        }

        ///绘制
        ///
        {
            // The scene objects are passed by ref, so the draw routine may replace the objects
            // these fields hold.
            labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        }

        {
            labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        }

        {
            labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeA);
        }
        ///计算
        ///
        {
            // Pouring is handled before overflow, so overflow works on the amounts left after this
            // frame's pour.
            labObj.labRongQi.DealTalmeRel(labObj, 0);

            {
                labObj.labRongQi.DealYiChu(labObj);
            }
        }

        // Mass is rebuilt from scratch each frame: rigidbody 0.2, all_zhi_liang 50 and all_fuli
        // 0.01 give 0.2 + 0.05 - 0.01 = 0.24, before linked objects are added.
        labObj.mass = 0;
        Rigidbody rig = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rig != null)
        {
            labObj.mass = rig.mass;
        }
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;

        foreach (Lab3D.LinkedBy lb in labObj.linkedBys)
        {
            if (Lab3D.FindLabObjectByGuid(lb.linkByGuid) != null)
            {
                LabObject lbObj = Lab3D.FindLabObjectByGuid(lb.linkByGuid);
                // While the mouse is down, a linked object on the UIControl layer is skipped, so
                // an object being dragged adds no weight.
                if (Lab3D.mouseState == MouseState.MouseDown)
                {
                    if (lbObj.gmeObj.layer == LayerMask.NameToLayer("UIControl"))
                    {
                        continue;
                    }
                }
                labObj.mass += lbObj.mass;
            }
        }

        if (gmeTextNoraml != null)//移动文本条
            gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint(gmePointText.transform.position);

        // While dragged or pouring, the body is sent to sleep with gravity off and zero velocity,
        // so it holds still in the hand.
        if ((gmeObjMain.layer == LayerMask.NameToLayer("UIControl") && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }

            if (!Lab3D.isMouseCtrlButton && gmeTextNoraml != null)
                Object.Destroy(gmeTextNoraml);//删除文本对象
        }
        else
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                // Otherwise only vertical velocity is kept, which cancels sideways drift each
                // frame while still letting the body fall.
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }

        // Shadows are on when always-shown or while the object is on the UIControl layer, and off
        // otherwise; isCastShadows is not consulted here.
        if (Lab3D.isAlwaysShowShadow)
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else if (gmeObjMain.layer != LayerMask.NameToLayer("UIControl"))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }

        // While pouring or isZhenDang, every link-by point and every link-to point except
        // "gusaiBall" is disabled, so nothing else docks mid-action; otherwise all are re-enabled.
        if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
        {
            foreach (Lab3D.LinkByProperty lbp in labObj.linkByPropertys)
            {
                lbp.isEnable = false;
            }

            foreach (Lab3D.LinkToProperty ltp in labObj.linkToPropertys)
            {
                if (ltp.linkType != "gusaiBall")
                {
                    ltp.isEnable = false;
                }
            }
        }
        else
        {
            foreach (Lab3D.LinkByProperty lbp in labObj.linkByPropertys)
            {
                lbp.isEnable = true;
            }

            foreach (Lab3D.LinkToProperty ltp in labObj.linkToPropertys)
            {
                ltp.isEnable = true;
            }
        }

        // Called again after the physics flags change, so position and velocity are adjusted
        // against this frame's state.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
    }
    public void UpdateLinkByPropertys()
    {
        // Assumes at least one link-by entry; only the first is moved, onto the linkByCenter
        // child.
        labObj.linkByPropertys[0].position = linkByCenter.transform.position;
    }
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty ltp in labObj.linkToPropertys)
        {
            // Every link-to point is placed at the object's origin.
            ltp.position = labObj.gmeObj.transform.position;
        }
    }
    /// <summary>
    /// 拖拽状态对接
    /// </summary>
    public void UpdateTransFormForLink()
    {
        //首先判断是自己被拖拽
        if (gmeObjMain.layer == LayerMask.NameToLayer("UIControl") && Lab3D.mouseState == MouseState.MouseDown)
            return;

        // A link other than "gusaiBall" makes the body kinematic and snaps it to the partner's
        // point plus its stored offset, then skips to the next link.
        foreach (Lab3D.LinkedTo lt in labObj.linkedTos)
        {
            if (lt.linkType != "gusaiBall")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = lt.linkByProperty.position + lt.relativePosition;
                continue;
            }

            // A "gusaiBall" link acts only while this object is on the UIControl layer or has
            // exactly one link.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("UIControl") && labObj.linkedTos.Count != 1)
                continue;

            if (Lab3D.FindLabObjectByGuid(lt.guid) == null)
                continue;
            GameObject gme0 = Lab3D.FindLabObjectByGuid(lt.guid).gmeObj;

            // Only z is copied from the partner, leaving x and y where physics put them.
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gme0.transform.position.z);
        }
    }
}
