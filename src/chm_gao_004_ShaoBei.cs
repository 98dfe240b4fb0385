/*
 * Sets up one beaker in the 3D chemistry lab scene. Awake finds its child meshes and particle
 * objects and reads a capacity from the prefab name. It then renames the object and registers a
 * LabObjectChem in Lab3D.labObjs holding the start transform, rigidbody settings and movement
 * limits. Start reads labObj, mlType and the scale factors from Awake to fill the labRongQi
 * geometry tables, set the container's maximum volume, bind the four particle systems and restore
 * the saved transform. Each frame, Update refreshes menu states, redraws contents and effects,
 * recomputes mass and switches rigidbody behaviour while dragged; LateUpdate then corrects the
 * particle positions.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
public class chm_gao_004_ShaoBei : MonoBehaviour
{
    GameObject gmeObjMain;
    GameObject gmeBody;
    GameObject gmeScreen2DCenter;
    GameObject gmeTextNoraml;
    GameObject gmePointText;
    /// <summary>
    /// Ratio of the Bottle child's x scale to 0.3. It multiplies the mesh-table heights and radii
    /// in Start, so a Bottle scaled 0.3 gives 1 and one scaled 0.6 gives 2.
    /// </summary>
    float initMeshScale;
    /// <summary>
    /// Ratio of the same x scale to 0.513, used for the pour point, tilt offsets and top heights. A
    /// Bottle at 0.513 gives 1, and one at 0.3 gives about 0.585.
    /// </summary>
    float initOtherScale;
    
    GameObject gmeTalmeRelPoint;
    GameObject gmeLiquidMesh;
    GameObject gmeGasMesh;
    GameObject gmeSolidMesh;
    GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Ten children named Meshy_rongqi_QD0 to Meshy_rongqi_QD9, filled in Awake and handed by ref
    /// to DrawAll every frame.
    /// </summary>
    GameObject[] gmeSolidMeshKeLi;
    GameObject gmePSQiPaoTypeA;
    GameObject gmePSQiPaoTypeB;
    /// <summary>
    /// Public and never assigned here, so it must be set before Start, which calls Stop on it at
    /// once.
    /// </summary>
    public ParticleSystem psParticleSteam;
    GameObject gmePSChenDianTypeA;
    GameObject gmePSChenDianTypeB;
    LabObjectChem labObj;
    /// <summary>
    /// Capacity text, "500" or "1000". It picks halfR in Awake and the HVStep table in Start, and
    /// is parsed as a number to scale QDStep.
    /// </summary>
    string mlType ;
    /// <summary>
    /// Inset kept from the desktop edges on x and z when the position limits are built.
    /// </summary>
    float halfR;

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake()
    {
        gmeObjMain = gameObject;
        // Children are looked up by name once and cached, because Update, LateUpdate and
        // UpdateTransFormForLink use them every frame.
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Bottle");
        gmeScreen2DCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "PointPosition_Infor");

        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS_Qipao_Filter");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS_Qipao");
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS_Chendian1");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS_Chendian2");
        gmePointText = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Text3D");

        // Both 0.5L prefabs map to "500". Their names differ right after "0.5L", so this first
        // test never catches the Smoke variant. Each rename appends the current Lab3D.ObjNameNO
        // and then increments it.
        if (gmeObjMain.name.StartsWith($"chem_gao_0.100_A_ShaoBei_0.5L(Fixed)"))
        {
            mlType = "500";
            gmeObjMain.name = $"ShaoBei_100ml" + Lab3D.ObjNameNO++;
        }    
        else if (gmeObjMain.name.StartsWith($"chem_gao_0.100_A_ShaoBei_0.5L_Smoke(Fixed)"))
        {
            mlType = "500";
            gmeObjMain.name = $"ShaoBei_100ml" + Lab3D.ObjNameNO++;
        } 
        else if (gmeObjMain.name.StartsWith($"chem_gao_0.100_A_ShaoBei_1L(Fixed)"))
        {
            mlType = "1000";
            gmeObjMain.name = $"ShaoBei_100ml" + Lab3D.ObjNameNO++;
        } 

        // Both factors come from the Bottle child's scale, not the root's, so scaling the root
        // transform alone leaves them unchanged.
        initMeshScale = gmeBody.transform.localScale.x / 0.3f;
        initOtherScale = gmeBody.transform.localScale.x / 0.513f;

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Bottle_Water");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Meshy_qi");
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Meshy_fen");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Meshy_rongqi_fen");
        gmeSolidMeshKeLi = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, $"Meshy_rongqi_QD" + i);
        }

        // Record shared with the rest of the lab. The container gets a back-reference so it can
        // reach its owning object.
        labObj = new LabObjectChem();

        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        // Uses ObjNameNO - 1 because the rename above already incremented the counter. If the name
        // suffix was 5, the counter is now 6 and the display number is 5 again.
        labObj.showName = $"烧杯" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.chemContainer.labObj = labObj;

        // halfR follows the capacity: 0.025 for "500" and 0.0325 for "1000". Any other value logs
        // an error and leaves halfR at 0, so the limits then reach the desktop edges.
        string xxxType = mlType;
        if (xxxType == "500")
        {
            labObj.prefabName = "chm_gao_004_ShaoBei";
            labObj.type = "Chem";
            halfR = 0.025f;//杯子半径的参数
        }
        else if (xxxType == "500")
        {
            labObj.prefabName = "chm_gao_004_ShaoBei";
            labObj.type = "Chem";
            halfR = 0.03f;
        }
        else if (xxxType == "1000")
        {
            labObj.prefabName = "chm_gao_004_ShaoBei";
            labObj.type = "Chem";
            halfR = 0.0325f;
        }
        else
        {
            Debug.LogError("Unknown beaker type");
        }

        // Start writes these saved values back onto the transform.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;
        labObj.isSeparateXZ = true;

        // Rigidbody settings are copied so Update can restore gravity and kinematic mode after a
        // drag ends. Without a Rigidbody, the flags stay false and mass defaults to 1.
        Rigidbody rgbd = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rgbd != null)
        {
            labObj.isRigidbody = true;
            labObj.isUseGravity = rgbd.useGravity;
            labObj.isKinematic = rgbd.isKinematic;
            labObj.mass = rgbd.mass;
        }
        else
        {
            labObj.isRigidbody = false;
            labObj.isUseGravity = false;
            labObj.isKinematic = false;
            labObj.mass = 1;
        }

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // The position box is the desktop box shrunk by halfR on x and z only. For example, a
        // desktop spanning x from -0.5 to 0.5 with halfR 0.025 allows x from -0.475 to 0.475.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
        // Rotation about x and y is set to LIMIT_FIXED and z to LIMIT_NONE. Velocity is fixed on x
        // and z, and y may range from -10 to 0, so vertical motion can only be downward.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = new Vector3(0f, -10f, 0f);
        labObj.limitMaxVelocity = new Vector3(0f, 0f, 0f);

        // Registration makes the beaker findable through Lab3D, for example by
        // Lab3D.FindLabObjectByGuid.
        Lab3D.labObjs.Add(labObj);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        // Steam starts stopped; only DrawZhengQi in Update drives it afterwards.
        psParticleSteam.Stop();

        // Nine rows of [height, radius], both scaled by initMeshScale. Heights rise from 0.002 to
        // 0.0688 and radii from 0.0159 to 0.0267, and the table is complete before
        // CreatInitMeshShaoBei builds the mesh.
        labObj.labRongQi.HRCount = 9;
        labObj.labRongQi.degStep = 3f;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[0, 0] = 0.002f * initMeshScale;
        labObj.labRongQi.HRStep[0, 1] = 0.0159f * initMeshScale;
        labObj.labRongQi.HRStep[1, 0] = 0.003f * initMeshScale;
        labObj.labRongQi.HRStep[1, 1] = 0.0195f * initMeshScale;
        labObj.labRongQi.HRStep[2, 0] = 0.004f * initMeshScale;
        labObj.labRongQi.HRStep[2, 1] = 0.0213f * initMeshScale;
        labObj.labRongQi.HRStep[3, 0] = 0.006f * initMeshScale;
        labObj.labRongQi.HRStep[3, 1] = 0.0229f * initMeshScale;
        labObj.labRongQi.HRStep[4, 0] = 0.008f * initMeshScale;
        labObj.labRongQi.HRStep[4, 1] = 0.0236f * initMeshScale;
        labObj.labRongQi.HRStep[5, 0] = 0.01f * initMeshScale;
        labObj.labRongQi.HRStep[5, 1] = 0.024f * initMeshScale;
        labObj.labRongQi.HRStep[6, 0] = 0.056f * initMeshScale;
        labObj.labRongQi.HRStep[6, 1] = 0.0249f * initMeshScale;
        labObj.labRongQi.HRStep[7, 0] = 0.064f * initMeshScale;
        labObj.labRongQi.HRStep[7, 1] = 0.026f * initMeshScale;
        labObj.labRongQi.HRStep[8, 0] = 0.0688f * initMeshScale;
        labObj.labRongQi.HRStep[8, 1] = 0.0267f * initMeshScale;

        labObj.labRongQi.CreatInitMeshShaoBei(true, true, true, initMeshScale);

        labObj.labRongQi.talmeRelPoint = new Vector3(-0.06f * initOtherScale, 0.11752f * initOtherScale, 0f);
        // Three rows of [angle, offset]: -90 gives +0.04 × initOtherScale, 0 gives 0, and 90 gives
        // -0.04 × initOtherScale.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        labObj.labRongQi.QDSolidStep[0, 0] = -90f;
        labObj.labRongQi.QDSolidStep[0, 1] = 0.04f * initOtherScale;
        labObj.labRongQi.QDSolidStep[1, 0] = 0f;
        labObj.labRongQi.QDSolidStep[1, 1] = 0f;
        labObj.labRongQi.QDSolidStep[2, 0] = 90f;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.04f * initOtherScale;

        labObj.labRongQi.yBottomQD = 0.002f * initMeshScale;
        // With initOtherScale 1 this is 0.1172 + 0.05 = 0.1672. The 0.05 term is not scaled.
        labObj.labRongQi.maxHeightQD = 0.1172f * initOtherScale + 0.05f;
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0f, 0.002f * initMeshScale, 0);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.123f * initOtherScale, 0);
        labObj.labRongQi.daoGuanAxisR = 0.04f * initOtherScale;

        string xxxType = mlType;
        // Four rows of [height, value] for each capacity. Rows 1 and 2 use unscaled heights, and
        // row 3 repeats the initOtherScale formula inline. The last value (250 for "1000", 185 for
        // "500") becomes the container maximum below.
        if (xxxType == "1000")
        {
            labObj.labRongQi.HVCount = 4;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
            labObj.labRongQi.HVStep[0, 0] = 0.002f * initMeshScale;
            labObj.labRongQi.HVStep[0, 1] = 0f;
            labObj.labRongQi.HVStep[1, 0] = 0.01937f;
            labObj.labRongQi.HVStep[1, 1] = 40f;
            labObj.labRongQi.HVStep[2, 0] = 0.0724f;
            labObj.labRongQi.HVStep[2, 1] = 200f;
            labObj.labRongQi.HVStep[3, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
            labObj.labRongQi.HVStep[3, 1] = 250f;
        }
        else if (xxxType == "500")
        {
            labObj.labRongQi.HVCount = 4;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
            labObj.labRongQi.HVStep[0, 0] = 0.002f * initMeshScale;
            labObj.labRongQi.HVStep[0, 1] = 0f;
            labObj.labRongQi.HVStep[1, 0] = 0.01882f;
            labObj.labRongQi.HVStep[1, 1] = 30f;
            labObj.labRongQi.HVStep[2, 0] = 0.06692f;
            labObj.labRongQi.HVStep[2, 1] = 150f;
            labObj.labRongQi.HVStep[3, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
            labObj.labRongQi.HVStep[3, 1] = 185f;
        }
        else if (xxxType == "500")
        {
            labObj.labRongQi.HVCount = 4;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
            labObj.labRongQi.HVStep[0, 0] = 0.002f * initMeshScale;
            labObj.labRongQi.HVStep[0, 1] = 0f;
            labObj.labRongQi.HVStep[1, 0] = 0.01475f;
            labObj.labRongQi.HVStep[1, 1] = 20f;
            labObj.labRongQi.HVStep[2, 0] = 0.05693f;
            labObj.labRongQi.HVStep[2, 1] = 100f;
            labObj.labRongQi.HVStep[3, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
            labObj.labRongQi.HVStep[3, 1] = 125f;
        }
        else
        {
            Debug.LogError("Unknown beaker volume type");
        }

        // Eight rows of [angle, value, 0], where each value is scaled by capacity/500. With
        // "1000", row 1 gives 20 × 1000 / 500 = 40 and row 7 gives 1300; with "500" the values
        // stay as written. float.Parse needs mlType to be set.
        labObj.labRongQi.QDCount = 8;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        labObj.labRongQi.QDStep[0, 0] = 90f;
        labObj.labRongQi.QDStep[0, 1] = 0f;
        labObj.labRongQi.QDStep[0, 2] = 0f;
        labObj.labRongQi.QDStep[1, 0] = 70f;
        labObj.labRongQi.QDStep[1, 1] = 20f * float.Parse(mlType) / 500f;
        labObj.labRongQi.QDStep[1, 2] = 0f;
        labObj.labRongQi.QDStep[2, 0] = 60f;
        labObj.labRongQi.QDStep[2, 1] = 100f * float.Parse(mlType) / 500f;
        labObj.labRongQi.QDStep[2, 2] = 0f;
        labObj.labRongQi.QDStep[3, 0] = 50f;
        labObj.labRongQi.QDStep[3, 1] = 250f * float.Parse(mlType) / 500f;
        labObj.labRongQi.QDStep[3, 2] = 0f;
        labObj.labRongQi.QDStep[4, 0] = 40f;
        labObj.labRongQi.QDStep[4, 1] = 350f * float.Parse(mlType) / 500f;
        labObj.labRongQi.QDStep[4, 2] = 0f;
        labObj.labRongQi.QDStep[5, 0] = 30f;
        labObj.labRongQi.QDStep[5, 1] = 400f * float.Parse(mlType) / 500f;
        labObj.labRongQi.QDStep[5, 2] = 0f;
        labObj.labRongQi.QDStep[6, 0] = 20f;
        labObj.labRongQi.QDStep[6, 1] = 500f * float.Parse(mlType) / 500f;
        labObj.labRongQi.QDStep[6, 2] = 0f;
        labObj.labRongQi.QDStep[7, 0] = 15f;
        labObj.labRongQi.QDStep[7, 1] = 650f * float.Parse(mlType) / 500f;
        labObj.labRongQi.QDStep[7, 2] = 0f;

        // Takes the last HVStep value times 0.000001. For "1000", 250 gives 0.00025; for "500",
        // 185 gives 0.000185.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;

        // Runs after fMaxV is assigned.
        LabRongQi.initGasDX(labObj.chemContainer);

        // Emitter offsets for the two bubble systems (0.005 up) and the two sediment systems (0.05
        // up).
        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0f, 0.005f, 0f);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0f, 0.005f, 0f);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0f, 0.05f, 0f);
        labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0f, 0.05f, 0f);

        // Each system, with its emission and shape modules, is stored in labRongQi for the draw
        // methods and then stopped, so nothing plays until those methods start it.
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

        // Reapplies the saved start state. Rotation is reset to identity before the saved Euler
        // angles are applied, so earlier rotation does not add up.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // One direct Update call draws contents and menu states before the first frame.
        Update();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void LateUpdate()
    {
        // Runs after Update, so it corrects systems that DrawQiPao and DrawChenDian have just
        // moved. The last argument is 0 for both bubble systems, 1 for sediment A and 2 for
        // sediment B.
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        // The sealed flag is cleared here each frame before the menu and steam checks read it.
        labObj.chemContainer.isMiFeng = false;
        // Menu states change only when the menu is enabled and auto-controlled, and hidden entries
        // are left alone. Entry 0 is disabled while sealed, isTalmeRel, isDaoZhi, or while
        // anything is linked to the beaker. Entry 1 is enabled only when isDaoZhi or isTalmeRel
        // holds, so it is the reverse of those two conditions.
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.chemContainer.isMiFeng) labObj.labMenu.iMenuState[0] = 0;
                if (labObj.labRongQi.isTalmeRel) labObj.labMenu.iMenuState[0] = 0;
                if (labObj.labRongQi.isDaoZhi) labObj.labMenu.iMenuState[0] = 0;
                if (labObj.linkedBys.Count > 0) labObj.labMenu.iMenuState[0] = 0;
            }
            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel) labObj.labMenu.iMenuState[1] = 0;
            }
        }

        // When isForceDeg is set, the content meshes are not redrawn, but bubbles, sediment,
        // pouring and overflow are still handled.
        if (!labObj.labRongQi.isForceDeg)
        {
            labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        }
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
        if (!labObj.chemContainer.isMiFeng)
        {
            labObj.labRongQi.DrawZhengQi(psParticleSteam);
        }
        labObj.labRongQi.DealTalmeRel(labObj, 0f);
        labObj.labRongQi.DealYiChu(labObj);

        // Mass is rebuilt from zero each frame: the rigidbody mass (0 if none), plus all_zhi_liang
        // × 0.001, minus all_fuli, plus each linked-by object's mass. For example, 0.2 + 150 ×
        // 0.001 gives 0.35 before all_fuli is subtracted.
        labObj.mass = 0f;
        Rigidbody rgbd = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rgbd != null) labObj.mass = rgbd.mass;
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
        foreach (Lab3D.LinkedBy lby in labObj.linkedBys)
        {
            LabObject lo = Lab3D.FindLabObjectByGuid(lby.linkByGuid);
            // A linked object on the Default layer is left out while the mouse is down, so its
            // mass is not counted during the drag.
            if (Lab3D.mouseState == MouseState.MouseDown && lo.gmeObj.layer == LayerMask.NameToLayer("Default")) continue;
            labObj.mass += lo.mass;
        }

        if (gmeTextNoraml != null)
        {
            gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint(gmePointText.transform.position);
        }

        // While the beaker is on the Default layer with the mouse down, or while isTalmeRel holds,
        // gravity is off, the body sleeps and velocity is zeroed so it holds still. The floating
        // text is destroyed unless the ctrl flag is set.
        if ((gmeObjMain.layer == LayerMask.NameToLayer("Default") && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
            if (!Lab3D.isMouseCtrlButton && gmeTextNoraml != null)
            {
                Destroy(gmeTextNoraml);
            }
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }

        // Shadows are turned off only when Lab3D.isAlwaysShowShadow is false and the beaker is off
        // the Default layer.
        if (!Lab3D.isAlwaysShowShadow && gmeObjMain.layer != LayerMask.NameToLayer("Default"))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
    {
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        // Link following pauses while this beaker is on the Default layer with the mouse down.
        if (gmeObjMain.layer == LayerMask.NameToLayer("Default") && Lab3D.mouseState == MouseState.MouseDown) return;
        foreach (Lab3D.LinkedTo la in labObj.linkedTos)
        {
            // For any link type other than "Bottom", the beaker becomes kinematic and is placed at
            // the linked object's position plus relativePosition.
            if (la.linkType != "Bottom")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = la.linkByProperty.position + la.relativePosition;
                continue;
            }
            // A "Bottom" link is skipped when the beaker is off the Default layer and has more
            // than one linkedTo. Otherwise only z is copied from the linked object, and x and y
            // stay as they are.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("Default") && labObj.linkedTos.Count != 1) continue;
            if (Lab3D.FindLabObjectByGuid(la.guid) != null)
            {
                GameObject gmeLinkByObj = Lab3D.FindLabObjectByGuid(la.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLinkByObj.transform.position.z);
            }
        }
        // Refreshed after the loop so the menu anchors to the position just set.
        labObj.labMenu.screen2DCenterPosition = gmeScreen2DCenter.transform.position;
    }
}
