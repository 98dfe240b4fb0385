/*
 * Turns a prefab into a lab container object: Awake finds its named child objects, builds a
 * LabObjectChem with its movement limits and a two-entry menu, and registers it in Lab3D.labObjs.
 * Start then fills the labRongQi shape tables and builds the content meshes, and it must run after
 * Awake because it uses the labObj that Awake creates. Every frame Update moves the object to Dot,
 * redraws its contents and recomputes its mass. It then runs a heating state that depends on
 * temperature, on the amounts of two substances, and on the gas share measured in whichever
 * container holds the gmeIn marker. It ends by syncing the rigidbody and link positions, and
 * LateUpdate adjusts the smoke particles after all updates.
 */
using UnityEngine;
using System;
using System.Runtime.CompilerServices;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class chm_chu_040_TonPian : MonoBehaviour
{
    /// <summary>
    /// Anchor object whose position is copied onto this object in Awake and again every Update, so
    /// it must be assigned before Awake runs.
    /// </summary>
    public GameObject Dot;
    /// <summary>
    /// Set to 1 in Awake, and Start multiplies almost every length it writes by it, so it has to be
    /// set before Start fills the tables.
    /// </summary>
    private float initMeshScale;            //原始网格放大倍数，用于自动适应缩放
    private GameObject gmeTalmeRelPoint;     //倾倒器皿口点标记
    private GameObject gmeLiquidMesh;       //液体网格
    private GameObject gmeGasMesh;        //气体的 Mesh
    private GameObject gmeSolidMesh;      //固体的 Mesh
    private GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Ten granule meshes, found as children whose names start with the shared prefix followed by 0
    /// through 9, and handed by ref to DrawAll.
    /// </summary>
    private GameObject[] gmeSolidMeshKeLi;


    private GameObject gmePSQiPaoTypeA;
    private GameObject gmePSQiPaoTypeB;
    private GameObject gmePSChenDianTypeA;
    private GameObject gmePSChenDianTypeB;

    private LabObjectChem labObj;
    private string mlType;
    /// <summary>
    /// Keeps the allowed X/Z position this far inside the desktop edges.
    /// </summary>
    private float halfR;
    //=================
    private GameObject gmeFire_P;       //喷火口
    private ParticleSystem psFire_P;    //喷火口
    private GameObject gmePointLight;       //喷火口火焰灯光
    /// <summary>
    /// Probe point: its world position decides which other container, if any, this object sits in.
    /// </summary>
    private GameObject gmeIn;           //检测所在器皿的位置

    /// <summary>
    /// Stopped in Awake, added to Lab3D.psWorlds in Start, adjusted in LateUpdate, and started or
    /// changed only by the heating logic in Update.
    /// </summary>
    private ParticleSystem psSmoke_P2O5;    //烟雾

    /// <summary>
    /// Fetches a string by numeric id; every child name prefix, type, menu label, substance key and
    /// layer name in this class comes through here.
    /// </summary>
    private static string qiShuYin(int id)
    {
        return vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(id);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake()
    {
        #region "获取指定游戏对象"
        // Detaching makes the transform world-space, so positions copied from Dot and from links
        // are absolute.
        gameObject.transform.parent = null;

        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, qiShuYin(31716));
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, qiShuYin(31756));

        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, qiShuYin(31796));
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, qiShuYin(31842));

        gmeFire_P = Lab3D.GetChildGameObjectStartsWith(gameObject, qiShuYin(97720));
        // GetComponent is called on the found child straight away, so the fire and smoke children
        // must exist under this object.
        psFire_P = gmeFire_P.GetComponent<ParticleSystem>();

        gmePointLight = Lab3D.GetChildGameObjectStartsWith(gameObject, qiShuYin(98034));

        psSmoke_P2O5 = Lab3D.GetChildGameObjectStartsWith(gameObject, qiShuYin(98060)).GetComponent<ParticleSystem>();
        gmeIn = Lab3D.GetChildGameObjectStartsWith(gameObject, qiShuYin(98084));
        psSmoke_P2O5.Stop();

        // ObjNameNO is read and then incremented, and showName below uses ObjNameNO - 1 to get the
        // same number back: a counter of 5 gives suffix 5 to both names and leaves the counter at
        // 6.
        gameObject.name = qiShuYin(31888) + Lab3D.ObjNameNO++;

        //自动适应缩放
        initMeshScale = 1f;

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, qiShuYin(31916));
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, qiShuYin(31940));
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, qiShuYin(31958));

        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gameObject, qiShuYin(31980));
        gmeSolidMeshKeLi = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gameObject, qiShuYin(32012) + i);
        }
        #endregion

        #region "公共属性赋值"
        labObj = new LabObjectChem();

        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.showName = qiShuYin(98098) + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        // Back-reference so the chemistry container can reach its owning lab object.
        labObj.chemContainer.labObj = labObj;
        labObj.prefabName = "";
        labObj.type = qiShuYin(98106);

        halfR = 0.05f;

        //记录位置和缩放
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;    //投射阴影
        labObj.isSeparateXZ = true;

        //自动刚体信息
        Rigidbody rg = labObj.gmeObj.GetComponent<Rigidbody>();

        // The rigidbody flags saved here are what Update restores whenever the object is not held
        // or pouring.
        if (rg != null)
        {
            labObj.isRigidbody = true;
            labObj.isUseGravity = rg.useGravity;
            labObj.isKinematic = rg.isKinematic;
            labObj.mass = rg.mass;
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

        // Example: desktopMin.x = -1 and desktopMax.x = 1 give an allowed X range of -0.95 to 0.95
        // with halfR 0.05; Y uses the desktop bounds unchanged.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);

        // X and Y rotation are fixed at the minimum of 0, and Z rotation is unrestricted.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;

        // X and Z speed are fixed at 0, and Y speed is kept between -10 and 0, so the object can
        // fall but cannot be pushed upward.
        labObj.limitMinVelocity = new Vector3(0, -10, 0);
        labObj.limitMaxVelocity = new Vector3(0, 0, 0);
        #endregion

        //自动添加菜单信息 ======================
        Lab3D.AddTCBoxA(labObj, qiShuYin(98106));
        labObj.isMenuEnable = true;

        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30 * initMeshScale, 30 * initMeshScale, 0);

        // iCount must match the length of both arrays below; both entries start enabled.
        labObj.labMenu.iCount = 2;
        labObj.labMenu.strMenu = new string[2];
        labObj.labMenu.iMenuState = new int[2];
        labObj.labMenu.strMenu[0] = qiShuYin(32478);
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[1] = qiShuYin(32584);
        labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;

        #region "绑定事件处理方法"
        // Registered only after every field is filled, so Lab3D never sees a half-built object.
        Lab3D.labObjs.Add(labObj);
        transform.position = Dot.transform.position;
        // Normal reaction speed; Update raises it to 10 once the main substance is used up and the
        // second one is still listed.
        labObj.chemContainer.fanYingSpeed = 1f;
        #endregion
    }

    // Start is called before the first frame update
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        #region "绑定公共参数对象"
        int i1 = 0;
        // HRStep holds three rows of two values each, written in order through the running index
        // i1.
        labObj.labRongQi.HRCount = 3;
        labObj.labRongQi.degStep = 3f;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[i1, 0] = 0.000025f * initMeshScale;
        labObj.labRongQi.HRStep[i1, 1] = 0.02f * initMeshScale;
        i1++;
        labObj.labRongQi.HRStep[i1, 0] = 0.000030f * initMeshScale;
        labObj.labRongQi.HRStep[i1, 1] = 0.02f * initMeshScale;
        i1++;
        labObj.labRongQi.HRStep[i1, 0] = 0.000035f * initMeshScale;
        labObj.labRongQi.HRStep[i1, 1] = 0.02f * initMeshScale;
        i1++;

        // Must follow the HRStep setup because the initial meshes are built from these tables.
        labObj.labRongQi.CreatInitMesh(true, true, true);

        labObj.labRongQi.talmeRelPoint = new Vector3(-0.04f * initMeshScale, 0.00005f * initMeshScale, 0f);    //设置端口(X, Y, Z);

        // Three rows going from -30 to 30 in column 0, with column 1 going from +0.02 through 0 to
        // -0.02.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        i1 = 0;
        labObj.labRongQi.QDSolidStep[i1, 0] = -30f;
        labObj.labRongQi.QDSolidStep[i1, 1] = 0.02f * initMeshScale;
        i1++;
        labObj.labRongQi.QDSolidStep[i1, 0] = 0;
        labObj.labRongQi.QDSolidStep[i1, 1] = 0f;
        i1++;
        labObj.labRongQi.QDSolidStep[i1, 0] = 30f;
        labObj.labRongQi.QDSolidStep[i1, 1] = -0.02f * initMeshScale;

        labObj.labRongQi.yBottomQD = 0.00105f * initMeshScale; //底部最低高度
        // 0.05 is added without scaling: at scale 1 the limit is 0.00105 + 0.05 = 0.05105.
        labObj.labRongQi.maxHeightQD = 0.00105f * initMeshScale + 0.05f;    //可以盛放液体最大高度

        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScale, 0);    //设置弯管曲线最低点(0, 2mm, 0)，路径从这里开始
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.007185f * initMeshScale, 0);   //设置弯管曲线最高点，路径从这里结束
        labObj.labRongQi.daoGuanAxisR = 0.04f * initMeshScale;      //设置弯管曲线半径R = 4厘米，真实宽度 8厘米

        // Eight pairs with both columns rising, from (0.000525, 0) up to (0.025, 100), so they can
        // be read as an ordered lookup from the first column to the second.
        labObj.labRongQi.HVCount = 8;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        i1 = 0;
        labObj.labRongQi.HVStep[i1, 0] = 0.000525f * initMeshScale;
        labObj.labRongQi.HVStep[i1, 1] = 0f;
        i1++;
        labObj.labRongQi.HVStep[i1, 0] = 0.00100f * initMeshScale;
        labObj.labRongQi.HVStep[i1, 1] = 0.5f;
        i1++;
        labObj.labRongQi.HVStep[i1, 0] = 0.00150f * initMeshScale;
        labObj.labRongQi.HVStep[i1, 1] = 1f;
        i1++;
        labObj.labRongQi.HVStep[i1, 0] = 0.00200f * initMeshScale;
        labObj.labRongQi.HVStep[i1, 1] = 2.5f;
        i1++;
        labObj.labRongQi.HVStep[i1, 0] = 0.00250f * initMeshScale;
        labObj.labRongQi.HVStep[i1, 1] = 4f;
        i1++;
        labObj.labRongQi.HVStep[i1, 0] = 0.00300f * initMeshScale;
        labObj.labRongQi.HVStep[i1, 1] = 5f;
        i1++;
        labObj.labRongQi.HVStep[i1, 0] = 0.0035925f * initMeshScale;
        labObj.labRongQi.HVStep[i1, 1] = 7.525f;
        i1++;
        labObj.labRongQi.HVStep[i1, 0] = 0.025f * initMeshScale;
        labObj.labRongQi.HVStep[i1, 1] = 100f;
        i1++;

        // Five rows of three values: column 0 falls from 30 to 6 in steps of 6, column 1 rises
        // from 0.02 to 0.1, and column 2 is 0 in every row.
        labObj.labRongQi.QDCount = 5;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        i1 = 0;
        labObj.labRongQi.QDStep[i1, 0] = 30f;
        labObj.labRongQi.QDStep[i1, 1] = 0.02f;
        labObj.labRongQi.QDStep[i1, 2] = 0f;
        i1++;
        labObj.labRongQi.QDStep[i1, 0] = 24f;
        labObj.labRongQi.QDStep[i1, 1] = 0.04f;
        labObj.labRongQi.QDStep[i1, 2] = 0f;
        i1++;
        labObj.labRongQi.QDStep[i1, 0] = 18f;
        labObj.labRongQi.QDStep[i1, 1] = 0.06f;
        labObj.labRongQi.QDStep[i1, 2] = 0f;
        i1++;
        labObj.labRongQi.QDStep[i1, 0] = 12f;
        labObj.labRongQi.QDStep[i1, 1] = 0.08f;
        labObj.labRongQi.QDStep[i1, 2] = 0f;
        i1++;
        labObj.labRongQi.QDStep[i1, 0] = 6f;
        labObj.labRongQi.QDStep[i1, 1] = 0.1f;
        labObj.labRongQi.QDStep[i1, 2] = 0f;

        labObj.chemContainer.fMaxV = 0.000016f;
        // Solid capacity is half the total capacity.
        labObj.chemContainer.fMaxSolidV = 0.000008f;

        // Runs after the capacities are set, because it works on this same container.
        LabRongQi.initGasDX(labObj.chemContainer);
        #endregion

        // Clamps the object to its limits, publishes its position to links, registers the smoke,
        // and runs one Update so the first frame already shows the current state.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.psWorlds.Add(psSmoke_P2O5);
        Update();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void LateUpdate()
    {
        // Runs after every Update, so it sees the emission settings chosen this frame.
        LabRongQi.PSXiuZheng_RS_Smoke(psSmoke_P2O5);
    }
    // 更新绑定过来的容器，改变形状，添加粒子效果
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        // The container found around gmeIn this frame, or null when gmeIn is outside all
        // containers.
        LabObjectChem labO2Lamp = null; //所在的容器
        float o2Percent = 0;
        float o2Mol = 0;
        int o2Index = -1;

        transform.position = Dot.transform.position;
        // Cleared at the start of each frame before the container is drawn and processed.
        labObj.chemContainer.isMiFeng = false;

        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DealTalmeRel(labObj, 0f);
        labObj.labRongQi.DealYiChu(labObj);

        //找到所有加入的物质含有的质量
        labObj.mass = 0;
        Rigidbody rg = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rg != null)
        {
            labObj.mass = rg.mass;
        }
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;

        LabObject labO = null;
        // Adds the mass of every linked object, except objects on the layer named by id 2812 while
        // the mouse is down.
        foreach (Lab3D.LinkedBy lnb in labObj.linkedBys)
        {
            labO = Lab3D.FindLabObjectByGuid(lnb.linkByGuid);
            if(Lab3D.mouseState==MouseState.MouseDown && 
                labO.gmeObj.layer== LayerMask.NameToLayer(qiShuYin(2812)))
            {
                continue;
            }
            labObj.mass += labO.mass;
        }

        // Ignites when the temperature is above 40 and the substance for id 97700 is listed with a
        // positive amount; the fire effect starts only on the change from not heating, so repeated
        // frames do not restart it.
        if (labObj.chemContainer.wendu > 40
            && labObj.chemContainer.GetYPIndex(qiShuYin(97700)) != -1
            && labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex(qiShuYin(97700))] > 0)
        {
            if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_NO)
            {
                psFire_P.Play();
            }
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
        }

        // Everything below needs the substance for id 97700 to be listed, even if its amount is
        // zero; this also keeps the yp_mol index further down valid.
        if (labObj.chemContainer.GetYPIndex(qiShuYin(97700)) != -1)
        {
            string oldParentName = labObj.parentName;
            float fDepth = 0f;
            // A positive depth means gmeIn is above the parent's liquid; zero or below counts as
            // inside it.
            labO2Lamp = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gmeIn.transform.position, out fDepth);
            if (labO2Lamp != null)
            {
                labObj.parentName = labO2Lamp.name;
                labObj.chemContainer.parentLabObj = labO2Lamp;
                if (fDepth > 0f)
                {
                    labObj.chemContainer.isInParentLiquid = false;
                }
                else
                {
                    labObj.chemContainer.isInParentLiquid = true;
                }
            }
            else
            {
                labObj.parentName = "";
                labObj.chemContainer.parentLabObj = null;
                labObj.chemContainer.isInParentLiquid = false;
            }
            // A change of parent container flags the automatic reactions to be recomputed.
            if (oldParentName != labObj.parentName)
            {
                labObj.chemContainer.isAutoFanYingNeedUpdate = true;
            }

            o2Percent = 0f;
            if (labO2Lamp != null)
            {
                o2Mol = 0f;
                o2Index = labO2Lamp.chemContainer.GetYPIndex(qiShuYin(38238));
                if (o2Index != -1)
                {
                    o2Mol = labO2Lamp.chemContainer.yp_mol[o2Index];
                }
                // Guards against dividing by a gas total that is practically zero.
                if (labO2Lamp.chemContainer.all_qiti_mol < 1e-10)
                {
                    o2Percent = 0f;
                }
                else
                {
                    o2Percent = o2Mol / labO2Lamp.chemContainer.all_qiti_mol;
                }
                // The share is measured in the parent, but the top-up goes into this container.
                // Example: parent gas 2 mol with 0.2 mol of the substance gives 0.1 < 0.21, so
                // 0.42 mol is added here.
                if (!labObj.chemContainer.isMiFeng && o2Percent < 0.21f)
                {
                    labObj.chemContainer.AddYP(qiShuYin(38238), 0.21f * labO2Lamp.chemContainer.all_qiti_mol);
                }
            }
            else
            {
                // With no parent, the share defaults to 0.21 and is replaced by this container's
                // own share when the substance is listed.
                o2Percent = 0.21f;
                o2Index = labObj.chemContainer.GetYPIndex(qiShuYin(38238));
                if (o2Index != -1)
                {
                    o2Percent = labObj.chemContainer.yp_mol[o2Index] / labObj.chemContainer.all_qiti_mol;
                }
                if (!labObj.chemContainer.isMiFeng && o2Percent < 0.21f)
                {
                    labObj.chemContainer.AddYP(qiShuYin(38238), 0.21f * labObj.chemContainer.all_qiti_mol);
                }
            }

            // The burning level is chosen only while inside a parent: above 0.22 gives light and
            // smoke at rate 75, above 0.05 gives smoke at rate 30 with no light, and anything
            // lower puts out the fire and drops the temperature to 40.
            if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
            {
                labObj.chemContainer.wendu = 500;
                if (labO2Lamp != null)
                {
                    if (o2Percent > 0.22f)
                    {
                        gmePointLight.GetComponent<Light>().enabled = true;
                        // If the smoke is not playing yet, it is only started this frame, and the
                        // rate is set on a later frame.
                        if (psSmoke_P2O5.isPlaying)
                        {
                            ParticleSystem.EmissionModule emission = psSmoke_P2O5.emission;
                            emission.enabled = true;
                            emission.type = ParticleSystemEmissionType.Time;
                            emission.rate = new ParticleSystem.MinMaxCurve(75f);
                        }
                        else
                        {
                            psSmoke_P2O5.Play();
                        }
                    }
                    else if (o2Percent > 0.05f)
                    {
                        gmePointLight.GetComponent<Light>().enabled = false;
                        ParticleSystem.EmissionModule emission = psSmoke_P2O5.emission;
                        emission.enabled = true;
                        emission.type = ParticleSystemEmissionType.Time;
                        emission.rate = new ParticleSystem.MinMaxCurve(30f);
                    }
                    else
                    {
                        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
                        labObj.chemContainer.wendu = 40;
                        gmePointLight.GetComponent<Light>().enabled = false;
                        psFire_P.Stop();
                        psSmoke_P2O5.Stop();
                    }
                }
            }

            if (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex(qiShuYin(97700))] <= 0)
            {
                if (labObj.chemContainer.GetYPIndex(qiShuYin(46862)) != -1)
                {
                    // With the main substance used up, burning continues at speed 10 on the
                    // substance for id 46862 until that one also reaches zero; if it is not
                    // listed, the fire goes out at once.
                    labObj.chemContainer.fanYingSpeed = 10f;
                    if (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex(qiShuYin(46862))] <= 0)
                    {
                        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
                        gmePointLight.GetComponent<Light>().enabled = false;
                        psFire_P.Stop();
                    }
                }
                else
                {
                    labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
                    gmePointLight.GetComponent<Light>().enabled = false;
                    psFire_P.Stop();
                }
            }

            if (gmePointLight.GetComponent<Light>().enabled)
            {
                // Picks a new intensity between 0.5 and 1 every frame while the light is on, which
                // makes it flicker.
                gmePointLight.GetComponent<Light>().intensity = Random.Range(0.5f, 1f);
            }
        }

        // While heating, the temperature is held at 500, and each frame 0.0001 mol of the id 38238
        // substance is added as long as fcs has entries.
        if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
        {
            labObj.chemContainer.wendu = 500;
            if (labObj.chemContainer.fcs.Count > 0)
            {
                labObj.chemContainer.AddYP(qiShuYin(38238), 0.0001f);
            }
        }

        //======================================
        if ((gameObject.layer == LayerMask.NameToLayer(qiShuYin(2812)) && Lab3D.mouseState == MouseState.MouseDown)
            || labObj.labRongQi.isTalmeRel)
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

        // Heating is tied to the fire effect, so once psFire_P stops playing the state falls back
        // to not heating.
        if (!psFire_P.isPlaying)
        {
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
        }

        // Order matters: links are published, Lab3D updates what this object is linked to, the
        // transform follows those links, limits are applied, and the position is published again
        // so linked objects see the final value.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    /// <summary>
    /// Has no body; it is called at the same points as UpdateLinkToPropertys.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkByPropertys()
    {
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
    {
        // Copies the current world position into each outgoing link property for objects linked to
        // this one.
        foreach (Lab3D.LinkToProperty lnb in this.labObj.linkToPropertys)
        {
            lnb.position = this.labObj.gmeObj.transform.position;
        }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink() //这和其它更新不一样，绑定，如果设置为kinomatic必须这样手动设置
    {
        // While the object is held, links do not move it.
        if (base.gameObject.layer == LayerMask.NameToLayer(qiShuYin(2812)) && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        foreach (Lab3D.LinkedTo lnb in this.labObj.linkedTos)
        {
            // For links whose type differs from the string for id 2940, the object becomes
            // kinematic and is placed at the linked position plus the stored offset.
            if (lnb.linkType != qiShuYin(2940))
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true; //很重要，为了能够防止碰撞Bug，所有绑定的物体都应该是Kinomatic，可以自由移动，包括拿在手里的（界面代码一定要这样写）
                this.labObj.gmeObj.transform.position = lnb.linkByProperty.position + lnb.relativePosition;
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer(qiShuYin(2812)) || labObj.linkedTos.Count == 1)
            {
                //设置强制位置 
                GameObject gme = Lab3D.FindLabObjectByGuid(lnb.guid).gmeObj;
                //只能位置在一个平面上
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gme.transform.position.z);
            }
        }
    }
}
