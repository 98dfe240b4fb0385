/*
 * A MonoBehaviour for a lab container vessel, built on a LabObjectChem record that Lab3D and
 * LabRongQi read and write. Awake works out the vessel kind from the object's name prefix, renames
 * the object, fills the record with prefab path, motion limits, one link-by slot and a drag
 * collider, and adds it to Lab3D.labObjs. Start scales the labRongQi lookup tables to the body's
 * local scale and capacity, wires the four effect particle systems, restores the captured
 * transform and runs Update once by hand. Each Update recomputes sealing and menu state, forces
 * tilt angles, draws contents and effects, handles pickup physics and a timed shake, then re-syncs
 * link positions around Lab3D's position fixing.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Rendering;

public partial class chm_chu_040_NeiDan : MonoBehaviour
{

    private GameObject gmeBody;//球身
    /// <summary>
    /// Child whose world position becomes linkToPropertys[0].position each frame; its local offset
    /// is also subtracted when snapping to most link types.
    /// </summary>
    private GameObject linkToCenter;
    /// <summary>
    /// Child whose world position becomes linkByPropertys[0].position, and the point a stopper must
    /// sit within 0.001 of for the vessel to count as sealed.
    /// </summary>
    private GameObject linkByCenterShiGuanKou;
    /// <summary>
    /// Created only while a shake runs and destroyed when the shake's lifetime ends.
    /// </summary>
    private GameObject gmeShake;//用于震荡或定向的父物体

    private GameObject gmeLiquidMesh;//球体内液体容器
    /// <summary>
    /// Ratio of the body's local x scale to 0.024, so a body at exactly that scale gives 1 and the
    /// table values in Start are used unchanged.
    /// </summary>
    private float initMeshScaleX;//液体容器初始化时候的Scale值
    private float initMeshScaleY;
    /// <summary>
    /// Capacity ratio fml / 98.125: the wok gives 1, a beaker gives 10.85 / 98.125 ≈ 0.1106.
    /// </summary>
    private float initmlScale;//按比率修改transform.localScale和边高宽
    private GameObject gmeGasMesh;//球体内气体容器
    private GameObject gmeSolidMesh;//球体内固体
    private GameObject gmeSolidMeshFenMo;//球体内固体（粉末）
    /// <summary>
    /// Filled from children wok_Filling_ke0 through wok_Filling_ke9 in Awake.
    /// </summary>
    private GameObject[] gmeSolidMeshKeLi = new GameObject[10];//球体内固体（颗粒）

    private GameObject gmePSQiPaoTypeA;
    private GameObject gmePSQiPaoTypeB;
    public ParticleSystem psParticleSteam;//水蒸气


    private GameObject gmePSChenDianTypeA;
    private GameObject gmePSChenDianTypeB;

    private LabObjectChem labObj;

    /// <summary>
    /// Set only in Awake from the name prefix; Awake later reads it to choose prefab and type, and
    /// the shake start reads its first two characters.
    /// </summary>
    private string mlType;
    /// <summary>
    /// Capacity for the vessel kind, set next to mlType; it drives initmlScale and is the lift
    /// fallback when mlType does not start with two digits.
    /// </summary>
    private float fml;//边长 
    /// <summary>
    /// Inset kept from the desktop edge on x and z; every known kind uses 0.03.
    /// </summary>
    private float halfR;//物体高度的一半

    /// <summary>
    /// Time.time when the current shake started, compared with lifeTimeZD each frame.
    /// </summary>
    private float startTimeZD;
    /// <summary>
    /// Guards against creating a second shaker object while one is already running.
    /// </summary>
    private bool isShaking;
    /// <summary>
    /// World pose saved at shake start and put back when the shake ends.
    /// </summary>
    private Vector3 backupPosition, backupeulerAngles;

    void Awake()
    {
        // Kept because the object is renamed below, and the second branch chain still needs the
        // prefix to tell apart the three kinds that share mlType "NaOH".
        string originalName = gameObject.name;
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, "BottleBody");

        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PSEffect1");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "PSEffect2");

        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PSEffect3");//颗粒
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "PSEffect4");//粉末
        linkToCenter = Lab3D.GetChildGameObjectStartsWith(gameObject, "NeiDanBody");
        linkByCenterShiGuanKou = Lab3D.GetChildGameObjectStartsWith(gameObject, "ShiGuanKou");
        // Each matching prefix sets a type code and capacity and renames the object to "容器" plus
        // the shared counter, post-incrementing it so every renamed vessel gets a distinct number.
        // A name matching no prefix is left as is.
        if (gameObject.name.StartsWith("AlcoholLamp"))
        {
            mlType = "10";
            fml = 6.28f;
            gameObject.name = "容器" + (Lab3D.ObjNameNO++);
        }
        else if (gameObject.name.StartsWith("Beaker"))
        {
            mlType = "NaOH";
            fml = 10.85f;
            gameObject.name = "容器" + (Lab3D.ObjNameNO++);
        }
        else if (gameObject.name.StartsWith("ErlenmeyerFlask"))
        {
            mlType = "NaOH";
            fml = 21.2f;
            gameObject.name = "容器" + (Lab3D.ObjNameNO++);
        }
        else if (gameObject.name.StartsWith("ChristmasTree"))
        {
            mlType = "HCl";
            fml = 36.6f;
            gameObject.name = "容器" + (Lab3D.ObjNameNO++);
        }
        else if (gameObject.name.StartsWith("CylindricalFlask"))//烧瓶
        {
            mlType = "NaOH";
            fml = 50.24f;
            gameObject.name = "容器" + (Lab3D.ObjNameNO++);
        }
        else if (gameObject.name.StartsWith("wok"))
        {
            mlType = "wok";
            fml = 98.125f;
            gameObject.name = "容器" + (Lab3D.ObjNameNO++);
        }

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "LiquidMesh");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "GasMesh");
        // Both scale factors are read from the body, so a body stretched twice as wide doubles
        // every x-column table value set in Start.
        initMeshScaleX = gmeBody.transform.localScale.x / 0.024f;
        initMeshScaleY = gmeBody.transform.localScale.y / 0.02146f;
        initmlScale = fml / 98.125f;//当前默认配置所采用的选定图形比98
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "SolidMesh");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gameObject, "wok_Filling_mo");

        // Looks up ten numbered granule children; the array size and loop bound must stay equal.
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gameObject, "wok_Filling_ke" + i);
        }

        labObj = new LabObjectChem();

        //初始化实验器皿类属性
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        // ObjNameNO was already incremented when the object was renamed, so subtracting 1 gives
        // the same number used in the new name.
        labObj.showName = "容器" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.chemContainer.labObj = labObj;

        // The prefab, type and halfR are chosen from the captured mlType and original name, not
        // from the current name, which has changed by now.
        string backupType = mlType;
        if (backupType == "10")
        {
            labObj.prefabName = "Prefabs/LabObject3D/常用/CCL/AlcoholLamp";
            labObj.type = "AlcoholLamp";
            halfR = 0.03f;
        }
        else if (backupType == "NaOH" && originalName.StartsWith("Beaker"))
        {
            labObj.prefabName = "Prefabs/LabObject3D/常用/CCL/Beaker";
            labObj.type = "Beaker";
            halfR = 0.03f;
        }
        else if (backupType == "NaOH" && originalName.StartsWith("ErlenmeyerFlask"))
        {
            labObj.prefabName = "Prefabs/LabObject3D/常用/CCL/ErlenmeyerFlask";
            labObj.type = "ErlenmeyerFlask";
            halfR = 0.03f;
        }
        else if (backupType == "HCl")
        {
            labObj.prefabName = "Prefabs/LabObject3D/常用/CCL/ChristmasTree";
            labObj.type = "ChristmasTree";
            halfR = 0.03f;
        }
        else if (backupType == "NaOH" && originalName.StartsWith("CylindricalFlask"))
        {
            labObj.prefabName = "Prefabs/LabObject3D/常用/CCL/CylindricalFlask";
            labObj.type = "CylindricalFlask";
            halfR = 0.03f;
        }
        else if (backupType == "wok")
        {
            labObj.prefabName = "Prefabs/LabObject3D/常用/CCL/wok";
            labObj.type = "wok";//炒锅
            halfR = 0.03f;
        }
        else
        {
            Debug.LogError("未知的容器类型");
        }

        // The pose captured here is what Start writes back onto the transform.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = true;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        // Mass falls back to 1 when the object has no Rigidbody.
        Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigidbody != null) labObj.mass = rigidbody.mass;
        else labObj.mass = 1;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;//位置x不锁死
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;//位置y不锁死
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;//位置z不锁死
        // Bounds shrink the desktop by halfR on x and z only; y uses the desktop bounds as they
        // are.
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;//速度X一直为0
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;//速度Y一直为0
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;//速度Z一直为0
        labObj.limitMinVelocity = Vector3.zero;
        labObj.limitAVXType = ConstLimit.LIMIT_FIXED;//角速度X一直为0
        labObj.limitAVYType = ConstLimit.LIMIT_FIXED;//角速度Y一直为0
        labObj.limitAVZType = ConstLimit.LIMIT_FIXED;//角速度Z一直为0
        labObj.limitMinAngleVelocity = Vector3.zero;
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;//欧拉角Z不锁死，因为角度控制需要
        // X and Y euler angles are held at these minimums, leaving only Z free.
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        ///初始化关联接口属性
        Lab3D.LinkByProperty lbp = new Lab3D.LinkByProperty();//通用
        lbp.linkType = LabType.LT_Normal;
        // Only objects matched by the name prefix ShiGuanKou can link here, and at most one at a
        // time.
        lbp.linkNameSW = "ShiGuanKou";
        lbp.maxLinkCount = 1;
        // The accepted box is ±0.02 on x and z but runs from -0.05 to 0.03 on y.
        lbp.rangeMin.x = -0.02f;
        lbp.rangeMax.x = 0.02f;
        lbp.rangeMin.y = -0.05f;
        lbp.rangeMax.y = 0.03f;
        lbp.rangeMin.z = -0.02f;
        lbp.rangeMax.z = 0.02f;

        labObj.linkByPropertys.Add(lbp);

        Lab3D.AddTCBoxA(labObj, "NeiDanBody");//给实验器皿增加一个碰撞盒子，这样可以用于拖拽
        // intDates[0] holds the target angle read by the forced-angle branch in Update; it starts
        // at 0 and Start sets it to 90 after its own Update call.
        labObj.intDates.Add(0);
        labObj.isMenuEnable = false;
        Lab3D.labObjs.Add(labObj);
    }

    void Start()
    {
        // Steam stays off until DrawZhengQi starts it in Update, and it is stopped again whenever
        // the vessel is sealed.
        psParticleSteam.Stop();//水蒸气

        //初始化化学性状---------------------------------------------------------------
        labObj.labRongQi.HRCount = 10;
        labObj.labRongQi.degStep = 3f;
        // Each row pairs a y-column value scaled by initMeshScaleY with an x-column value scaled
        // by initMeshScaleX; the first column rises through all ten rows, ending at 0.1991 ×
        // initMeshScaleY.
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        //----------------------------LiquidHR----------------------   
        labObj.labRongQi.HRStep[0, 0] = 0.002f * initMeshScaleY;
        labObj.labRongQi.HRStep[0, 1] = 0.0031f * initMeshScaleX;
        labObj.labRongQi.HRStep[1, 0] = 0.003f * initMeshScaleY;
        labObj.labRongQi.HRStep[1, 1] = 0.0062f * initMeshScaleX;
        labObj.labRongQi.HRStep[2, 0] = 0.004f * initMeshScaleY;
        labObj.labRongQi.HRStep[2, 1] = 0.0075f * initMeshScaleX;
        labObj.labRongQi.HRStep[3, 0] = 0.005f * initMeshScaleY;
        labObj.labRongQi.HRStep[3, 1] = 0.0085f * initMeshScaleX;
        labObj.labRongQi.HRStep[4, 0] = 0.006f * initMeshScaleY;
        labObj.labRongQi.HRStep[4, 1] = 0.00935f * initMeshScaleX;
        labObj.labRongQi.HRStep[5, 0] = 0.007f * initMeshScaleY;
        labObj.labRongQi.HRStep[5, 1] = 0.01f * initMeshScaleX;
        labObj.labRongQi.HRStep[6, 0] = 0.008f * initMeshScaleY;
        labObj.labRongQi.HRStep[6, 1] = 0.0106f * initMeshScaleX;
        labObj.labRongQi.HRStep[7, 0] = 0.009f * initMeshScaleY;
        labObj.labRongQi.HRStep[7, 1] = 0.0111f * initMeshScaleX;
        labObj.labRongQi.HRStep[8, 0] = 0.01f * initMeshScaleY;
        labObj.labRongQi.HRStep[8, 1] = 0.0113f * initMeshScaleX;
        labObj.labRongQi.HRStep[9, 0] = 0.1991f * initMeshScaleY;
        labObj.labRongQi.HRStep[9, 1] = 0.0113f * initMeshScaleX;

        // Called once the full HR table is in place, before the volume and tilt tables are set.
        labObj.labRongQi.CreatInitMesh(true, true, true);

        //----------------------------HV----------------------
        labObj.labRongQi.HVCount = 2;
        // Two rows: zero volume at 0.001 × initMeshScaleY and 98 × initmlScale at 0.198 ×
        // initMeshScaleY; the last row's volume also sets fMaxV below.
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0.001f * initMeshScaleY;
        labObj.labRongQi.HVStep[0, 1] = 0f;
        labObj.labRongQi.HVStep[1, 0] = 0.198f * initMeshScaleY;
        labObj.labRongQi.HVStep[1, 1] = 98f * initmlScale;

        //-------------------------TalmeRel-------------------------
        labObj.labRongQi.QDCount = 6;
        // The first column falls from 90 to 30 while the second rises from 0 to 98 × initmlScale,
        // matching the HV maximum; the third column is 0 in every row.
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        labObj.labRongQi.QDStep[0, 0] = 90f;
        labObj.labRongQi.QDStep[0, 1] = 0f;
        labObj.labRongQi.QDStep[0, 2] = 0;
        labObj.labRongQi.QDStep[1, 0] = 85f;
        labObj.labRongQi.QDStep[1, 1] = 30f * initmlScale;
        labObj.labRongQi.QDStep[1, 2] = 0;
        labObj.labRongQi.QDStep[2, 0] = 80f;
        labObj.labRongQi.QDStep[2, 1] = 60f * initmlScale;
        labObj.labRongQi.QDStep[2, 2] = 0;
        labObj.labRongQi.QDStep[3, 0] = 75f;
        labObj.labRongQi.QDStep[3, 1] = 80f * initmlScale;
        labObj.labRongQi.QDStep[3, 2] = 0;
        labObj.labRongQi.QDStep[4, 0] = 70f;
        labObj.labRongQi.QDStep[4, 1] = 90f * initmlScale;
        labObj.labRongQi.QDStep[4, 2] = 0;
        labObj.labRongQi.QDStep[5, 0] = 30f;
        labObj.labRongQi.QDStep[5, 1] = 98f * initmlScale;
        labObj.labRongQi.QDStep[5, 2] = 0;

        //----------------------------SolidHV----------------------
        labObj.labRongQi.QDSolidCount = 3;
        // Symmetric around the middle row: ±95.1 paired with ∓0.0115 × initMeshScaleX.
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        labObj.labRongQi.QDSolidStep[0, 0] = -95.1f;
        labObj.labRongQi.QDSolidStep[0, 1] = 0.0115f * initMeshScaleX;
        labObj.labRongQi.QDSolidStep[1, 0] = 0.0f;
        labObj.labRongQi.QDSolidStep[1, 1] = 0f;
        labObj.labRongQi.QDSolidStep[2, 0] = 95.1f;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.0115f * initMeshScaleX;

        // Its y value is also used by Update as the forced-rotation pivot, taken at half this
        // height.
        labObj.labRongQi.talmeRelPoint = new Vector2(-0.0111f * initMeshScaleX, 0.1991f * initMeshScaleY);
        labObj.labRongQi.yBottomQD = 0.002f * initMeshScaleY;
        labObj.labRongQi.maxHeightQD = 0.25f * initMeshScaleY;
        labObj.labRongQi.SQXb2 = 0.2f;
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScaleY, 0);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.1988f * initMeshScaleY, 0);
        labObj.labRongQi.daoGuanAxisR = 0.009f * initMeshScaleX;

        // Takes the last HV row's volume times 1e-6; for the wok that is 98 × 1 × 1e-6 = 0.000098,
        // for a beaker 98 × 0.1106 × 1e-6 ≈ 0.0000108.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;
        LabRongQi.initGasDX(labObj.chemContainer);

        //初始化ParticleSystem相关 
        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.001f, 0);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.001f, 0);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.01f, 0);
        labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.01f, 0);

        // Each of the four effect objects hands its ParticleSystem and its emission and shape
        // modules to labRongQi, and the system is stopped until the draw calls start it.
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

        labObj.gmeObj.transform.position = labObj.position0;
        // Resetting to identity before Rotate keeps the captured euler angles from being added on
        // top of the current rotation.
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);//一定要写在前面
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // isRigidbody is set true in Awake, so this path expects a Rigidbody on the object.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        //关联初始化---------------------------------------------------------------------
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Runs one full Update before the first frame so sealing, drawing and link positions are
        // set. It runs while intDates[0] is still 0, so the forced-angle branch targets 0 on this
        // call; from the next frame intDates[0] is 90, so that branch stops firing and
        // linkToPropertys[0] is disabled.
        Update();
        labObj.intDates[0] = 90;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("TestTubeR"))//试管红色激光
            labObj.gmeLinkByColliders.Add(other.gameObject);
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("TestTubeR"))//试管红色激光
        {
            // Removes only the first entry that matches, then stops.
            for (int i = 0; i < labObj.gmeLinkByColliders.Count; i++)
            {
                if (labObj.gmeLinkByColliders[i] == other.gameObject)
                {
                    labObj.gmeLinkByColliders.RemoveAt(i);
                    break;
                }
            }
        }
    }

    void LateUpdate()//用于修正坐标系造成位置上的偏差
    {
        // Runs after Update so the corrections use this frame's moved transform; the bubble
        // systems pass 0 and the two precipitate systems pass 1 and 2.
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);

    }

    void Update()
    {
        //判断是否被密封
        labObj.chemContainer.isMiFeng = false;
        for (int i = 0; i < labObj.linkedBys.Count; i++)
        {
            LabObject labObjBy = Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid);
            if (labObjBy.name.StartsWith("chm_chu_060_YiZhu") && labObjBy.linkedBys.Count > 0
                && Vector3.Distance(linkByCenterShiGuanKou.transform.position, labObjBy.gmeObj.transform.position) < 0.001f)
            {
                labObj.chemContainer.isMiFeng = true;
                break;
            }
        }

        // Any target angle other than 0 or 180, such as the 90 set in Start, turns off the first
        // link-to slot.
        if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
            labObj.linkToPropertys[0].isEnable = false;

        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            // Item 0 is enabled only when the vessel is unsealed, neither pouring nor inverted,
            // has nothing linked to it, and is linked to nothing or to a single LT_JingMiLianJie
            // link; any failing check sets the state to 0. Hidden items are left untouched.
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
                if (labObj.linkedTos.Count > 1)
                    labObj.labMenu.iMenuState[0] = 0;
                if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != LabType.LT_JingMiLianJie)
                    labObj.labMenu.iMenuState[0] = 0;
            }
            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            {
                // Item 1 is the reverse case, enabled only while isDaoZhi or isTalmeRel is set.
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
                    labObj.labMenu.iMenuState[1] = 0;
            }
            if (labObj.labMenu.iMenuState[2] != (int)EnumMenuState.Hide)
            {
                // Item 2 checks only the link-to rule used for item 0.
                labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.linkedTos.Count > 1)
                    labObj.labMenu.iMenuState[2] = 0;
                if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != LabType.LT_JingMiLianJie)
                    labObj.labMenu.iMenuState[2] = 0;
            }
        }

        // While pouring, forcing is cleared and forceDeg is pinned to 180, so the forced-angle
        // branch below cannot run.
        if (labObj.labRongQi.isTalmeRel)
        {
            labObj.labRongQi.isForceDeg = false;
            labObj.labRongQi.forceDeg = 180;
        }
        else if (!labObj.labRongQi.isZhenDang)
        {
            // Only targets 0, -45 and -95 force a rotation, and only while forceDeg differs from
            // the target by more than 1 degree. Since forceDeg is set to the target inside, the
            // rotation happens once per new target rather than every frame.
            if ((labObj.intDates[0] == 0 && Mathf.Abs(labObj.labRongQi.forceDeg - 0f) > 1)
                || (labObj.intDates[0] == -45 && Mathf.Abs(labObj.labRongQi.forceDeg - -45) > 1)
                || (labObj.intDates[0] == -95 && Mathf.Abs(labObj.labRongQi.forceDeg - -95) > 1))
            {
                labObj.labRongQi.isForceDeg = true;
                labObj.labRongQi.forceDeg = labObj.intDates[0];
                // The pivot sits at half of talmeRelPoint.y in local space, e.g. 0.09955 for a
                // unit y scale, and is converted to world space before rotating.
                Vector3 c = new Vector3(0, labObj.labRongQi.talmeRelPoint.y / 2, 0);//因为修正的中心改成了中点
                Vector3 pos = gameObject.transform.TransformPoint(c);
                // First undoes the current Z tilt around the pivot, then clears the rotation, then
                // turns to the target angle around the same pivot so the vessel swings about that
                // point rather than its origin.
                labObj.gmeObj.transform.RotateAround(pos, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
                labObj.gmeObj.transform.rotation = Quaternion.identity;
                labObj.gmeObj.transform.RotateAround(pos, Vector3.forward, labObj.intDates[0]);
            }
        }

        // At the -95 target, with no pour running and nothing linked to it, the liquid is cleared.
        if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.forceDeg == -95 && labObj.linkedBys.Count == 0)
            labObj.chemContainer.ClearLiquid();

        // Mesh references are passed by ref, so the draw calls can swap the objects these fields
        // point at.
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);

        //画气泡或visible相关颗粒
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);//画气泡
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);//画沉淀（visible相关）

        if (labObj.chemContainer.isMiFeng)
            psParticleSteam.Stop();
        else
            labObj.labRongQi.DrawZhengQi(psParticleSteam);

        // The pour and overflow steps run after drawing, so their changes are drawn on the next
        // frame.
        labObj.labRongQi.DealTalmeRel(labObj, 0f);
        labObj.labRongQi.DealYiChu(labObj);

        // While held, the body is put to sleep with gravity off and velocity zeroed. Otherwise
        // gravity and kinematic flags come from labObj and only the vertical velocity is kept, so
        // any horizontal drift is dropped each frame.
        if (gameObject.layer == LayerMask.NameToLayer("PickUpOnly") && Lab3D.mouseState == MouseState.MouseDown)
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

        // The body casts a shadow while held or when the global always-show flag is on.
        if (Lab3D.isAlwaysShowShadow || gameObject.layer == LayerMask.NameToLayer("PickUpOnly"))
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
        else
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;

        if (labObj.labRongQi.isZhenDang && !isShaking)
        {
            // A shake starts only when nothing is linked to the vessel and it is linked to nothing
            // or to a single LT_JingMiLianJie link; otherwise the shake request is cancelled at
            // once.
            if (labObj.linkedBys.Count == 0
                && (labObj.linkedTos.Count == 0 || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == LabType.LT_JingMiLianJie)))
            {
                backupPosition = gameObject.transform.position;
                backupeulerAngles = gameObject.transform.eulerAngles;

                // Lifts the shaker pivot above the vessel by the first two characters of mlType
                // times 0.0075; for the "10" type that is 10 × 0.0075 = 0.075 units up. A type whose
                // first two characters are not digits uses its capacity fml instead.
                float liftMl;
                if (!float.TryParse(mlType.Substring(0, 2), out liftMl)) liftMl = fml;
                Vector3 pos = gameObject.transform.position + new Vector3(0, liftMl * 0.0075f, 0);

                // The vessel is parented under a new shaker object so that rotating the shaker
                // swings the vessel around the lifted pivot.
                gmeShake = GameObject.Instantiate(Resources.Load("Prefabs/LabObject3D/常用/chm_chu_050_YiChu"), pos, Quaternion.identity) as GameObject;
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

        if (isShaking)
        {
            // Once lifeTimeZD seconds have passed, the saved pose is restored and the shaker is
            // destroyed.
            if (Time.time - startTimeZD > labObj.labRongQi.lifeTimeZD)
            {
                //还原
                isShaking = false;
                gameObject.transform.position = backupPosition;
                gameObject.transform.eulerAngles = backupeulerAngles;
                Destroy(gmeShake);
                labObj.labRongQi.isZhenDang = false;
            }
            else
            {
                // Each frame the vessel is re-parented, the shaker is turned, the vessel's local
                // rotation is zeroed so it takes on the shaker's tilt, and then it is unparented.
                // Assigning transform.parent keeps the world pose, so the tilt stays after
                // unparenting.
                gameObject.transform.parent = gmeShake.transform;
                if (labObj.labRongQi.boolZD)//震荡锥形瓶
                {
                    // Angle swings between minRadZD and maxRadZD at speedZD per second; boolZD
                    // holds the direction and flips at each limit, stepping back once so the angle
                    // does not stall there. A value above 180 is negated first.
                    if (labObj.labRongQi.currentRadZD > 180)
                        labObj.labRongQi.currentRadZD = -labObj.labRongQi.currentRadZD;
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

        // During a pour or shake, every link-by slot and every link-to slot except
        // LT_JingMiLianJie ones is disabled. Otherwise all are re-enabled, and the first link-to
        // slot is turned off again for targets other than 0 and 180.
        if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
        {
            foreach (Lab3D.LinkByProperty item in labObj.linkByPropertys)
            {
                item.isEnable = false;
            }
            foreach (Lab3D.LinkToProperty item in labObj.linkToPropertys)
            {
                if (item.linkType != LabType.LT_JingMiLianJie)
                    item.isEnable = false;
            }
        }
        else
        {
            foreach (Lab3D.LinkByProperty item in labObj.linkByPropertys)
            {
                item.isEnable = true;
            }
            foreach (Lab3D.LinkToProperty item in labObj.linkToPropertys)
            {
                item.isEnable = true;
            }
            if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
                labObj.linkToPropertys[0].isEnable = false;
        }
        // Positions are refreshed before and after the link snapping and Lab3D's fixing, so slot
        // positions match the transform as it ends this frame.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);//根据接口关联开放性自动调整物体的坐标，使用前提是接口组件默认会自己关闭关联
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    public void UpdateLinkByPropertys()
    {
        // The ShiGuanKou child may be missing, in which case the link-by slot keeps its last
        // position.
        if (linkByCenterShiGuanKou != null)
            labObj.linkByPropertys[0].position = linkByCenterShiGuanKou.transform.position;
    }

    public void UpdateLinkToPropertys()
    {
        labObj.linkToPropertys[0].position = linkToCenter.transform.position;
    }

    public void UpdateTransFormForLink()//鼠标操控的时候的位置关系修正
    {
        // Skipped while the vessel is held, so dragging is not overridden by link snapping.
        if (gameObject.layer == LayerMask.NameToLayer("PickUpOnly") && Lab3D.mouseState == MouseState.MouseDown) return;
        for (int i = 0; i < labObj.linkedTos.Count; i++)
        {
            LabObject labObjB;
            GameObject gmeO;
            // For any link other than LT_JingMiLianJie, the body turns kinematic and snaps to the
            // partner's slot plus the stored offset. LT_12KongNeiDanLianJie uses the offset alone;
            // other types also subtract linkToCenter's offset in world space so that child lands
            // on the slot.
            if (labObj.linkedTos[i].linkType != LabType.LT_JingMiLianJie)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                if (labObj.linkedTos[i].linkType == LabType.LT_12KongNeiDanLianJie)
                    labObj.gmeObj.transform.position = labObj.linkedTos[i].linkByProperty.position + labObj.linkedTos[i].relativePosition;
                else
                    labObj.gmeObj.transform.position = labObj.linkedTos[i].linkByProperty.position + labObj.linkedTos[i].relativePosition - gameObject.transform.TransformVector(linkToCenter.transform.localPosition);
                continue;
            }
            // An LT_JingMiLianJie link is followed only while the vessel is held or has exactly
            // one link; then only its z is matched to the partner, leaving x and y free.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("PickUpOnly") && labObj.linkedTos.Count != 1)
                continue;
            if (Lab3D.FindLabObjectByGuid(labObj.linkedTos[i].guid) == null)
                continue;
            labObjB = Lab3D.FindLabObjectByGuid(labObj.linkedTos[i].guid);
            gmeO = labObjB.gmeObj;
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeO.transform.position.z);
        }
    }
}
