/*
 * Sets up one lab container object at Awake and registers it in the global lab object list. It
 * finds its child meshes and particle objects, builds its physics, movement limits, link rules and
 * a six-item menu. Start fills the radius, volume and bubble lookup tables in initMeshScale units
 * and stops the particle systems. Update then redraws the contents each frame, works out the total
 * mass, freezes or releases the Rigidbody, and runs link following between two rounds of position
 * clamping. LateUpdate corrects the particle systems.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

/// <summary>
/// 化学物体-蒸发皿
/// 功能：生成时指定名称，角度，
/// 特点：可与其他联动
/// 
/// 内部带有逻辑控制。
/// </summary>
public class chm_gao_015_ZhengFaMin : MonoBehaviour
{
    /// <summary>
    /// 主对象
    /// </summary>
    private GameObject gmeObjMain;
    /// <summary>
    /// 蒸发皿整体
    /// </summary>
    private GameObject gmeBody;
    /// <summary>
    /// 加持
    /// </summary>
    private GameObject gmeJiaChi;
    /// <summary>
    /// 初始化体积放大倍数
    /// </summary>
    private float initMeshScale;
    /// <summary>
    /// 倾倒点
    /// </summary>
    private GameObject gmeTalmeRelPoint;
    /// <summary>
    /// 液体网格
    /// </summary>
    private GameObject gmeLiquidMesh;
    /// <summary>
    /// 气体网格
    /// </summary>
    private GameObject gmeGasMesh;
    /// <summary>
    /// 固体网格
    /// </summary>
    private GameObject gmeSolidMesh;
    /// <summary>
    /// 固体网格，粉末
    /// </summary>
    private GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// 固体网格，颗粒
    /// </summary>
    private GameObject[] gmeSolidMeshKeLi;
    /// <summary>
    /// 气泡
    /// </summary>
    private GameObject gmePSQiPaoTypeA;
    /// <summary>
    /// 气泡2
    /// </summary>
    private GameObject gmePSQiPaoTypeB;
    /// <summary>
    /// 水蒸气
    /// </summary>
    public ParticleSystem psParticleSteam;
    /// <summary>
    /// 沉淀
    /// </summary>
    private GameObject gmePSChenDianTypeA;
    /// <summary>
    /// 沉淀2
    /// </summary>
    private GameObject gmePSChenDianTypeB;

    /// <summary>
    /// 本实例
    /// </summary>
    private LabObjectChem labObj;

    /// <summary>
    /// 容量（毫升）
    /// </summary>
    private string mlType;
    /// <summary>
    /// 半径
    /// </summary>
    private float halfR;


    /// <summary>
    /// 容器
    /// </summary>
    private GameObject gmeRongQi;

    [MethodImpl(MethodImplOptions.NoInlining)] 
    void Awake()
    {
        //主对象
        gmeObjMain = gameObject;

        //物体
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "模型_2__组_26-2-1");
        //容器
        gmeRongQi = Lab3D.GetChildGameObjectByName(gmeObjMain, "支撑");
        //加持
        gmeJiaChi = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "模型_2__平面105_2-1");

        //气泡
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "模型_33_导管_9");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "模型_32_导管_12");
        //沉淀
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "模型_30_空心圆柱体_17");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "模型_31_导管_13");

        //容量
        mlType = "75";

        gmeObjMain.name = "试管" + Lab3D.ObjNameNO++;

        //液体网格
        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "支撑");
        //气体网格
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "支撑-当量模拟");
        // Every length in Start's tables and the menu offset are multiplied by this factor. For
        // example, 0.0355 becomes about 0.03408.
        initMeshScale = 0.96000004f;

        //固体网格
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "模型_6_圆柱体_0");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "模型_7_导管_1");
        // This holds ten granule meshes. Each slot is looked up with its index digit appended to
        // the prefix, so i = 3 searches for "ib_05_pingmian_003".
        gmeSolidMeshKeLi = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "ib_05_pingmian_00"+  i);
        }

        // The allowed position box is the desktop bounds pulled in 0.04 on x and z, with y allowed
        // up to 3 above the desktop maximum. X and Z rotation are fixed and Z rotation is free.
        // isMenuEnable starts false, which keeps Update's menu block idle until something else
        // sets it.
        labObj = new LabObjectChem
        {
            gmeObj = gmeObjMain,
            name = gmeObjMain.name,
            showName = "试管" + (Lab3D.ObjNameNO - 1),
            parentName = "",

            prefabName = "chm_gao_015_ZhengFaMin",
            position0 = transform.position,
            eulerAngles0 = transform.eulerAngles,
            scale0 = transform.localScale,

            isCastShadows = true,
            isSeparateXZ = true,
            isRigidbody = true,
            isUseGravity = true,
            isKinematic = false,
            mass = gmeObjMain.GetComponent<Rigidbody>().mass,

            limitPXType = ConstLimit.LIMIT_INTERVAL,
            limitPYType = ConstLimit.LIMIT_INTERVAL,
            limitPZType = ConstLimit.LIMIT_INTERVAL,
            limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.04f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.04f),
            limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.04f, Lab3D.labScene.desktopMax.y + 3f, Lab3D.labScene.desktopMax.z - 0.04f),
            limitEXType = ConstLimit.LIMIT_FIXED,
            limitEYType = ConstLimit.LIMIT_FIXED,
            limitEZType = ConstLimit.LIMIT_NONE,
            limitMinEulerAngles = Vector3.zero,
            isMenuEnable = false,
            settingDialogName = "Setting030_004_ZhengFaMin",
        };
        // This gives the chemical container a back-reference to the object that owns it.
        labObj.chemContainer.labObj = labObj;

        //被连接属性
        Lab3D.LinkByProperty linkByP = new Lab3D.LinkByProperty
        {
            linkType = "连接到支撑",
            linkNameSW = "支撑",
            maxLinkCount = 1,
            rangeMin = new Vector3(-0.03f, -0.05f, -0.03f),
            rangeMax = new Vector3(0.03f, 0.05f, 0.03f),
        };
        // Only one other object can link to this support point, within ±0.03 on x and z and ±0.05
        // on y around the position that UpdateLinkByPropertys keeps setting.
        labObj.linkByPropertys.Add(linkByP);

        //连接到属性类型
        Lab3D.LinkToProperty linkToP;

        // This is the first of four link-to entries. Only its Y axis uses DingDian, and it gets a
        // 0.0035 minimum y range.
        linkToP = new Lab3D.LinkToProperty
        {
            linkType = "连接到自身",
            linkNameSW = "模型_2__组_26-2-1",
            position = new Vector3(0f, 0f, 0f),
            yRevType = Lab3D.RevType.DingDian,
        };
        linkToP.rangeMin.y = 0.0035f;
        labObj.linkToPropertys.Add(linkToP);

        // This adds three more link-to entries with DingDian on all three axes and a -0.001
        // minimum x range. UpdateLinkToPropertys moves all four together.
        foreach (string linkType in new string[] { "连接类型2", "连接类型3", "连接类型4" })
        {
            linkToP = new Lab3D.LinkToProperty();
            linkToP.linkType = linkType;
            linkToP.linkNameSW = "模型_2__组_26-2-1";
            linkToP.position = new Vector3(0f, 0f, 0f);
            linkToP.xRevType = Lab3D.RevType.DingDian;
            linkToP.yRevType = Lab3D.RevType.DingDian;
            linkToP.zRevType = Lab3D.RevType.DingDian;
            linkToP.rangeMin = new Vector3(-0.001f, 0f, 0f);
            labObj.linkToPropertys.Add(linkToP);
        }

        ///开启箱型碰撞体
        Lab3D.AddTCBoxA(labObj, "模型_2__组_26-2-1");



        ///菜单
        labObj.labMenu = new LabMenu {
            menuPosition = new Vector3(30f * initMeshScale, 30f * initMeshScale, 0f),
            iCount = 6,
            strMenu = new string[6],
            iMenuState = new int[6],
        };
        // Items 0 and 1 start enabled and items 2 to 5 start hidden. Update's auto control only
        // rewrites items that are not hidden.
        labObj.labMenu.strMenu[0] = "盛装EZ";
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[1] = "倒液化水";
        labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[2] = "挥发气化水";
        labObj.labMenu.iMenuState[2] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[3] = "挥发溴甲烷";
        labObj.labMenu.iMenuState[3] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[4] = "挥发EZ";
        labObj.labMenu.iMenuState[4] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[5] = "容器到达上限";
        labObj.labMenu.iMenuState[5] = (int)EnumMenuState.Hide;

        // Start reads labObj, which is created only in Awake, so Start depends on Awake having run
        // first.
        Lab3D.labObjs.Add(labObj);
    }

    [MethodImpl(MethodImplOptions.NoInlining)] 
    void Start()
    {
        ///半径_线方程
        labObj.labRongQi.HRCount = 8;
        labObj.labRongQi.degStep = 3;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[0, 0] = 0f * initMeshScale;
        labObj.labRongQi.HRStep[0, 1] = 0.03524f * initMeshScale;
        labObj.labRongQi.HRStep[1, 0] = 0.00575f * initMeshScale;
        labObj.labRongQi.HRStep[1, 1] = 0.04001f * initMeshScale;
        labObj.labRongQi.HRStep[2, 0] = 0.01205f * initMeshScale;
        labObj.labRongQi.HRStep[2, 1] = 0.05002f * initMeshScale;
        labObj.labRongQi.HRStep[3, 0] = 0.01579f * initMeshScale;
        labObj.labRongQi.HRStep[3, 1] = 0.05427f * initMeshScale;
        labObj.labRongQi.HRStep[4, 0] = 0.02325f * initMeshScale;
        labObj.labRongQi.HRStep[4, 1] = 0.05973f * initMeshScale;
        labObj.labRongQi.HRStep[5, 0] = 0.02839f * initMeshScale;
        labObj.labRongQi.HRStep[5, 1] = 0.06258f * initMeshScale;
        labObj.labRongQi.HRStep[6, 0] = 0.0332f * initMeshScale;
        labObj.labRongQi.HRStep[6, 1] = 0.0699f * initMeshScale;
        labObj.labRongQi.HRStep[7, 0] = 0.0355f * initMeshScale;
        labObj.labRongQi.HRStep[7, 1] = 0.07f * initMeshScale;

        // The mesh is built from HRStep, so the radius table must be complete before this call.
        labObj.labRongQi.CreatInitMesh(true, true, true);



        ///体积_线方程
        labObj.labRongQi.HVCount = 4;
        // The table has four rows, each a (height, volume) pair. The volume column is scaled by
        // mlType / 75, which is 1 for "75", so the rows give 0, 24, 60 and 75 at scaled heights 0,
        // 0.012576, 0.025632 and 0.033888.
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0 * initMeshScale;
        labObj.labRongQi.HVStep[0, 1] = 0f;
        labObj.labRongQi.HVStep[1, 0] = 0.0131f * initMeshScale;
        labObj.labRongQi.HVStep[1, 1] = 24f * float.Parse(mlType) / 75f;
        labObj.labRongQi.HVStep[2, 0] = 0.0267f * initMeshScale;
        labObj.labRongQi.HVStep[2, 1] = 60f * float.Parse(mlType) / 75f;
        labObj.labRongQi.HVStep[3, 0] = 0.0353f * initMeshScale;
        labObj.labRongQi.HVStep[3, 1] = 75f * float.Parse(mlType) / 75f;


        //气泡方程
        labObj.labRongQi.QDCount = 6;
        // The table has six rows. Column 0 falls from 33 to 5, column 1 rises from 0 to 250 after
        // the same mlType / 75 scaling, and column 2 is always 0.
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        labObj.labRongQi.QDStep[0, 0] = 33f;
        labObj.labRongQi.QDStep[0, 1] = 0f;
        labObj.labRongQi.QDStep[0, 2] = 0f;
        labObj.labRongQi.QDStep[1, 0] = 25f;
        labObj.labRongQi.QDStep[1, 1] = 5f * float.Parse(mlType) / 75f;
        labObj.labRongQi.QDStep[1, 2] = 0f;
        labObj.labRongQi.QDStep[2, 0] = 20f;
        labObj.labRongQi.QDStep[2, 1] = 30f * float.Parse(mlType) / 75f;
        labObj.labRongQi.QDStep[2, 2] = 0f;
        labObj.labRongQi.QDStep[3, 0] = 15f;
        labObj.labRongQi.QDStep[3, 1] = 80f * float.Parse(mlType) / 75f;
        labObj.labRongQi.QDStep[3, 2] = 0f;
        labObj.labRongQi.QDStep[4, 0] = 10f;
        labObj.labRongQi.QDStep[4, 1] = 150f * float.Parse(mlType) / 75f;
        labObj.labRongQi.QDStep[4, 2] = 0f;
        labObj.labRongQi.QDStep[5, 0] = 5f;
        labObj.labRongQi.QDStep[5, 1] = 250f * float.Parse(mlType) / 75f;
        labObj.labRongQi.QDStep[5, 2] = 0f;


        //气泡2方程
        labObj.labRongQi.QDSolidCount = 3;
        // The table has three rows pairing -33, 0 and 33 with scaled values 0.0288, 0 and -0.0288.
        // The two ends are mirror images.
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        labObj.labRongQi.QDSolidStep[0, 0] = -33f;
        labObj.labRongQi.QDSolidStep[0, 1] = 0.03f * initMeshScale;
        labObj.labRongQi.QDSolidStep[1, 0] = 0f;
        labObj.labRongQi.QDSolidStep[1, 1] = 0f;
        labObj.labRongQi.QDSolidStep[2, 0] = 33f;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.03f * initMeshScale;


        //倾倒点
        labObj.labRongQi.talmeRelPoint = new Vector2(-0.0156f * initMeshScale, 0.0046f * initMeshScale);
        ///侧面最低位置
        labObj.labRongQi.yBottomQD = 0.00672f * initMeshScale;
        // The scaled rim height plus a fixed 0.05 gives 0.03408 + 0.05 = 0.08408.
        labObj.labRongQi.maxHeightQD = 0.0355f * initMeshScale + 0.05f;
        labObj.labRongQi.SQXb2 = 4;

        //倒管中轴线上下限点
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0f, 0f, 0f);
        // The axis runs from the origin up to a scaled height of 0.03312. The radius on the next
        // setting scales to 0.0384.
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0f, 0.0345f * initMeshScale, 0f);

        ///倒管关联线到倒管顶点的距离
        labObj.labRongQi.daoGuanAxisR = 0.04f * initMeshScale;

        //容器到达上限
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-6f;


        //气体_气泡方程
        LabRongQi.initGasDX(labObj.chemContainer);


        //粒子发生位置
        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0f, 0.005f, 0f);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0f, 0.005f, 0f);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0f, 0.05f, 0f);

        //固固气泡
        labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
        // The emission and shape modules are cached before Stop, so no bubble or sediment effect
        // plays until later drawing code starts it.
        labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
        labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
        labObj.labRongQi.psSolidQiPao.Stop();

        //液固气泡
        labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
        labObj.labRongQi.emLiquidQiPao = labObj.labRongQi.psLiquidQiPao.emission;
        labObj.labRongQi.shapeLiquidQiPao = labObj.labRongQi.psLiquidQiPao.shape;
        labObj.labRongQi.psLiquidQiPao.Stop();

        //沉淀
        labObj.labRongQi.psChenDianTypeA = gmePSChenDianTypeA.GetComponent<ParticleSystem>();
        labObj.labRongQi.emChenDianTypeA = labObj.labRongQi.psChenDianTypeA.emission;
        labObj.labRongQi.shapeChenDianTypeA = labObj.labRongQi.psChenDianTypeA.shape;
        labObj.labRongQi.psChenDianTypeA.Stop();


        //物体其他设置
        labObj.gmeObj.transform.position = labObj.position0;
        // The transform is reset to the values saved in Awake. Rotating from identity applies
        // eulerAngles0 as the full orientation.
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

        // Update runs once here, so the contents, mass and link state are ready before the first
        // frame.
        Update();
    }

    [MethodImpl(MethodImplOptions.NoInlining)] 
    void Update()
    {
        // The flag is cleared every frame. Steam drawing at 406 is skipped only if one of the
        // calls in between sets it again.
        labObj.chemContainer.isMiFeng = false;

        //菜单状态
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            // Item 0 is enabled unless the container is pouring, turned upside down, or has
            // something linked onto it. Item 1 is the reverse, enabled only while pouring or
            // upside down. In both cases 0 replaces the enabled state.
            if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isDaoZhi || labObj.linkedBys.Count > 0)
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
        }

        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);

        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);

        // The sediment drawing gets its particle object reference from this call.
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeA);

        if (!labObj.chemContainer.isMiFeng)
        {
            labObj.labRongQi.DrawZhengQi(psParticleSteam);
        }

        // This child is found by name every frame, and it is shown only while pouring and while
        // the container holds solid volume above zero.
        if (labObj.labRongQi.isTalmeRel && labObj.chemContainer.all_guti_tiji > 0)
        {
            Lab3D.GetChildGameObjectByName(labObj.gmeObj, "CYZ03input").SetActive(true);
        }
        else
        {
            Lab3D.GetChildGameObjectByName(labObj.gmeObj, "CYZ03input").SetActive(false);
        }

        // Pouring is handled before overflow, both using the contents just drawn.
        labObj.labRongQi.DealTalmeRel(labObj, 0f);
        labObj.labRongQi.DealYiChu(labObj);

        //质量
        labObj.mass = 0f;
        Rigidbody rb = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rb != null)
        {
            labObj.mass = rb.mass;
        }
        // The total mass is the Rigidbody mass plus the contents term, minus all_fuli. For
        // example, a 0.1 body with all_zhi_liang 50 gives 0.1 + 0.05 - all_fuli.
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;

        foreach (var linkedBy in labObj.linkedBys)
        {
            LabObject linkedObj = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
            // An object that is linked on but is being dragged in the hand layer is left out, so
            // its weight is not added while it is carried.
            if (Lab3D.mouseState == MouseState.MouseDown && linkedObj.gmeObj.layer == LayerMask.NameToLayer("hand"))
            {
                continue;
            }
            labObj.mass += linkedObj.mass;
        }

        bool isHeld = gmeObjMain.layer == LayerMask.NameToLayer("hand") && Lab3D.mouseState == MouseState.MouseDown;

        gmeJiaChi.SetActive(isHeld);

        // While held or pouring, the body is made weightless, put to sleep and stopped so it stays
        // where it is placed. Otherwise gravity and kinematic flags come back from labObj, and
        // only the vertical velocity is kept, which cancels horizontal drift.
        if (isHeld || labObj.labRongQi.isTalmeRel)
        {
            if (rb != null)
            {
                rb.useGravity = false;
                rb.isKinematic = false;
                rb.Sleep();
                rb.velocity = new Vector3(0f, 0f, 0f);
            }
        }
        else if (rb != null)
        {
            rb.useGravity = labObj.isUseGravity;
            rb.isKinematic = labObj.isKinematic;
            rb.WakeUp();
            rb.velocity = new Vector3(0f, rb.velocity.y, 0f);
        }

        if (Lab3D.isAlwaysShowShadow)
        {
            // Shadows are cast when the global always-show flag is set or while the object is in
            // the hand layer. Otherwise they are turned off.
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else if (gmeObjMain.layer == LayerMask.NameToLayer("hand"))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        //联动，刷新连接到属性
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // The link properties are refreshed before links are applied, so partners read this
        // frame's positions. After clamping they are refreshed again, so the stored positions
        // match the clamped transform.
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    [MethodImpl(MethodImplOptions.NoInlining)] 
    void LateUpdate()
    {
        // The last argument is 0 for both bubble systems, 1 for sediment A and 2 for sediment B.
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
    }

    /// <summary>
    /// 联动，刷新连接到属性
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)] 
    public void UpdateLinkByPropertys()
    {
        // Index 0 is the only link-by entry added in Awake, and it follows the support child's
        // world position.
        labObj.linkByPropertys[0].position = gmeRongQi.transform.position;
    }
    /// <summary>
    /// 被联动，刷新连接到属性
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)] 
    public void UpdateLinkToPropertys()
    {
        foreach (var item in labObj.linkToPropertys)
        {
            // All four link-to entries share the object's root world position, so their
            // differences lie only in rotation types and ranges.
            item.position = labObj.gmeObj.transform.position;
        }
    }

    /// <summary>
    /// 联动关系下，更新transform的显示
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)] 
    public void UpdateTransFormForLink()
    {
        // While the object is being dragged, it is never moved to follow a link.
        if (gmeObjMain.layer == LayerMask.NameToLayer("hand") && Lab3D.mouseState == MouseState.MouseDown) return;

        foreach (var linkedTo in labObj.linkedTos)
        {
            //非容积可视连接，跟随被连接物体
            if (linkedTo.linkType != "容积可视")
            {
                // For any link except "容积可视", the object becomes kinematic and snaps to the
                // partner's position plus the stored offset.
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                continue;
            }

            // For a "容积可视" link, it is followed only while this object is in the hand layer or it
            // has exactly one link.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("hand") && labObj.linkedTos.Count != 1)
            {
                continue;
            }

            if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null)
            {
                continue;
            }

            GameObject gme = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;

            // Only z is copied from the partner, so x and y stay as they are.
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gme.transform.position.z);

        }
    }

    /// <summary>
    /// 相对物体位置，旋转，刷新位置
    /// </summary>
    /// <param name="center">旋转中心</param>
    /// <param name="radius">旋转半径</param>
    /// <param name="angle">角度</param>
    /// <returns>返回刷新位置</returns>
    [MethodImpl(MethodImplOptions.NoInlining)] 
    Vector3 RoundPos(Vector3 center, float radius, float angle)
    {
        // This returns a point on a horizontal circle around center, keeping y. For example, 0
        // degrees gives center plus (radius, 0, 0), and 90 degrees gives center plus (0, 0,
        // radius).
        float x = center.x + radius * Mathf.Cos(angle * Mathf.Deg2Rad);
        float y = center.y;
        float z = center.z + radius * Mathf.Sin(angle * Mathf.Deg2Rad);
        Vector3 P = new Vector3(x, y, z);

        return P;
    }
}
