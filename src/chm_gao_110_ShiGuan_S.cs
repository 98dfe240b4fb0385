/*
 * Runs one tube-shaped lab container: Awake sizes it from its scene name and registers a
 * LabObjectChem with movement limits, link points and an 11-entry menu in Lab3D.labObjs, and Start
 * fills its labRongQi profile, volume and tilt tables, scaled from the body's scale. Each Update
 * mirrors contents into a second shape object, checks sealing, sets menu states, turns the tube to
 * its stored angle, redraws contents, bubbles and steam, runs a timed swing and switches link
 * points on or off. Link positions are refreshed before and after Lab3D resolves links and clamps
 * position, so they end each frame on the final transform. Trigger callbacks keep
 * labObj.gmeLinkByColliders in step with colliders on the LabLinkBy layer, and LateUpdate passes
 * particle positions to LabRongQi.PSXiuZheng after motion.
 */
using UnityEngine;
using System;
using DG.Tweening;

public partial class chm_gao_110_ShiGuan_S : MonoBehaviour
{
    private GameObject gmeBody, linkToCenter, linkByCenterShiGuanKou, gmeShake;                                         //gmeBody:石管主体   gmeShake:震荡时的占位物体
    private GameObject gmeLiquidMesh, gmeGasMesh;
    private GameObject gmeSolidMesh, gmeSolidMeshFenMo;
    /// <summary>
    /// Filled in Awake with the children whose names start with "mSKL0" to "mSKL9" and handed by
    /// ref to DrawAll each frame.
    /// </summary>
    private GameObject[] gmeSolidMeshKeLi = new GameObject[10];
    private GameObject gmePSQiPaoTypeA, gmePSQiPaoTypeB;                            //气泡
    /// <summary>
    /// Public, so it is assigned outside this code; Start stops it and Update either stops it or
    /// hands it to DrawZhengQi, depending on isMiFeng.
    /// </summary>
    public ParticleSystem psParticleSteam;
    private GameObject gmePSChenDianTypeA, gmePSChenDianTypeB;                      //沉淀

    // Lab3D
    private LabObjectChem labObj;                                                       //LabObject 类
    /// <summary>
    /// Scale of the body relative to a reference scale (x over 0.024, y over 0.02146), and the
    /// capacity figure fml relative to the largest size, 98.125; every table built in Start is
    /// multiplied by these.
    /// </summary>
    private float initMeshScaleX, initMeshScaleY, initmlScale;
    /// <summary>
    /// Two-character size code chosen from the name prefix in Awake; it selects the switch case
    /// there and is parsed as a number to place the swing pivot.
    /// </summary>
    private string mlType;
    /// <summary>
    /// World pose saved when a swing starts and written back when it ends.
    /// </summary>
    Vector3 backupPosition, backupeulerAngles;
    /// <summary>
    /// Capacity figure for the chosen size; it is 0 if no name prefix matched, which makes
    /// initmlScale 0 as well.
    /// </summary>
    private float fml;
    /// <summary>
    /// Margin kept between the object and the desktop's x and z bounds.
    /// </summary>
    private float halfR;

    // 震荡
    private float startTimeZD;                                                          //震荡的起始时间
    /// <summary>
    /// Public field that is not assigned in this code; Start looks up its LabObjectChem and Update
    /// uses it every frame, so it must be set before play.
    /// </summary>
    public GameObject gmeFenCengShape;
    private LabObjectChem labFenCengShape;
    /// <summary>
    /// Compared with all_yeti_tiji in Update to decide whether the liquid mesh is cut again.
    /// </summary>
    private float vFenCeng;
    /// <summary>
    /// MeshFilter of the "mL" child; its mesh is replaced by the two cut results in Update.
    /// </summary>
    private MeshFilter mesh;
    private Material liquidMaterial, fenCengMaterial;
    private bool isShaking;                                                             //正在震荡
    private bool isShaked;

    //--------------------------------------AWake-------------------------------------------------

    void Awake()
    {
        // Child objects are fetched by name prefix with Lab3D.GetChildGameObjectStartsWith; later
        // code dereferences them without null checks.
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, "b");
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "psQPA");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "psQPB");
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "psCDA");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "psCDB");
        linkToCenter = Lab3D.GetChildGameObjectStartsWith(gameObject, "toCnt");
        // Same prefix as gmeLiquidMesh below; the lookup result serves as the mouth point for
        // link-by positions and for the sealing distance test.
        linkByCenterShiGuanKou = Lab3D.GetChildGameObjectStartsWith(gameObject, "mL");

        // 规格
        if (gameObject.name.StartsWith("新化学试管浅"))
        {
            // Each branch picks the size code and capacity, then renames the object with the
            // running counter Lab3D.ObjNameNO and increments it, so later copies get distinct
            // names.
            mlType = "06";
            fml = 6.28f;
            gameObject.name = "新化学试管浅" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("新化学试管深"))
        {
            mlType = "10";
            fml = 10.85f;
            gameObject.name = "新化学试管深" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("新化学试管小深"))
        {
            mlType = "21";
            fml = 21.2f;
            gameObject.name = "新化学试管小深" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("新化学试管大深"))
        {
            mlType = "36";
            fml = 36.6f;
            gameObject.name = "新化学试管大深" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("新化学试管巨深"))
        {
            mlType = "50";
            fml = 50.24f;
            gameObject.name = "新化学试管巨深" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("新化学试管研钵"))
        {
            mlType = "98";
            fml = 98.125f;
            gameObject.name = "新化学试管研钵" + Lab3D.ObjNameNO++;
        }

        // The liquid mesh comes from the same "mL" lookup as the mouth point.
        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "mL");
        mesh = gmeLiquidMesh.GetComponent<MeshFilter>();
        liquidMaterial = gmeLiquidMesh.GetComponent<MeshRenderer>().material;
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "mG");
        // For example, a body localScale.x of 0.048 gives initMeshScaleX = 2, doubling every x
        // value in the Start tables.
        initMeshScaleX = gmeBody.transform.localScale.x / 0.024f;
        initMeshScaleY = gmeBody.transform.localScale.y / 0.02146f;
        // For the "06" size, 6.28 / 98.125 = 0.064, so the 98 volume entries in Start become
        // 6.272; for "98" the factor is 1.
        initmlScale = fml / 98.125f;
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "mS");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gameObject, "mSFM");
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gameObject, "mSKL" + i);
        }

        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        // ObjNameNO was already incremented during the rename, so subtracting 1 gives the number
        // that was appended to the name.
        labObj.showName = "试管" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.chemContainer.labObj = labObj;

        // Stays -1 when mlType matches no case, and the link-to ranges are then left unset because
        // of the > 0 checks below.
        float linkRangeY = -1f;
        // Every case sets the same prefab name, type and halfR; only linkRangeY differs, growing
        // with size from 0.04 to 0.1.
        switch (mlType)
        {
            case "06":
                labObj.prefabName = "chm_gao_110_ShiGuan_S";
                labObj.type = "resourceMixer";
                halfR = 0.03f;
                linkRangeY = 0.04f;
                break;
            case "10":
                labObj.prefabName = "chm_gao_110_ShiGuan_S";
                labObj.type = "resourceMixer";
                halfR = 0.03f;
                linkRangeY = 0.048f;
                break;
            case "21":
                labObj.prefabName = "chm_gao_110_ShiGuan_S";
                labObj.type = "resourceMixer";
                halfR = 0.03f;
                linkRangeY = 0.06f;
                break;
            case "36":
                labObj.prefabName = "chm_gao_110_ShiGuan_S";
                labObj.type = "resourceMixer";
                halfR = 0.03f;
                linkRangeY = 0.072f;
                break;
            case "50":
                labObj.prefabName = "chm_gao_110_ShiGuan_S";
                labObj.type = "resourceMixer";
                halfR = 0.03f;
                linkRangeY = 0.08f;
                break;
            case "98":
                labObj.prefabName = "chm_gao_110_ShiGuan_S";
                labObj.type = "resourceMixer";
                halfR = 0.03f;
                linkRangeY = 0.1f;
                break;
            default:
                Debug.LogError("mlType error");
                break;
        }

        // Spawn pose saved here is written back to the transform in Start before the first link
        // and limit pass.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;

        labObj.isRigidbody = true;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        // A missing Rigidbody only falls back to mass 1 here, but Start and Update call
        // GetComponent<Rigidbody>() without a null check while isRigidbody is true.
        Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigidbody != null)
        {
            labObj.mass = rigidbody.mass;
        }
        else
        {
            labObj.mass = 1f;
        }

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // The interval is the desktop bounds pulled in by halfR on x and z, so with halfR 0.03 the
        // pivot stays 0.03 inside each side edge; y uses the raw desktop limits.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
        // X and Y Euler angles use LIMIT_FIXED with a zero minimum while Z uses LIMIT_NONE,
        // matching the Update code that rotates only about Vector3.forward.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
        // Linear and angular velocities are all LIMIT_FIXED with a zero minimum.
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = Vector3.zero;
        labObj.limitAVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitAVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitAVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinAngleVelocity = Vector3.zero;

        // 试管口
        Lab3D.LinkByProperty b = new Lab3D.LinkByProperty();
        // Entry 0 of linkByPropertys: an "equal" link at the mouth; entry 1 below is an
        // "equalPosition" link with the same box, and UpdateLinkByPropertys moves both to the
        // mouth every frame.
        b.linkType = "equal";
        b.linkNameSW = "mL";
        b.maxLinkCount = 1;
        b.rangeMin.x = -0.02f;
        b.rangeMax.x = 0.02f;
        b.rangeMin.y = -0.05f;
        b.rangeMax.y = 0.03f;
        b.rangeMin.z = -0.02f;
        b.rangeMax.z = 0.02f;
        labObj.linkByPropertys.Add(b);

        b = new Lab3D.LinkByProperty();
        b.linkType = "equalPosition";
        b.linkNameSW = "mL";
        b.maxLinkCount = 1;
        b.rangeMin.x = -0.02f;
        b.rangeMax.x = 0.02f;
        b.rangeMin.y = -0.05f;
        b.rangeMax.y = 0.03f;
        b.rangeMin.z = -0.02f;
        b.rangeMax.z = 0.02f;
        labObj.linkByPropertys.Add(b);

        // linkToCenter
        Lab3D.LinkToProperty c = new Lab3D.LinkToProperty();
        // Entry 0 of linkToPropertys is the "equalPosition" link at toCnt; Update disables it
        // whenever intDates[0] is neither 0 nor 180.
        c.linkType = "equalPosition";
        c.linkNameSW = "toCnt";
        c.position = gameObject.transform.position;
        c.yRevType = Lab3D.RevType.HuaDong;
        // linkRangeY lets the y range widen with tube size; both the range and the underscored
        // copies are set to the same interval.
        if (linkRangeY > 0f)
        {
            c.rangeMin.y = -linkRangeY;
            c.rangeMax.y = linkRangeY;
            c._rangeMin.y = -linkRangeY;
            c._rangeMax.y = linkRangeY;
        }
        c.ryRevType = 1;
        c.ry = 0f;
        c.isCheckByColliderTrigger = true;
        labObj.linkToPropertys.Add(c);

        // Entry 1: same toCnt point and ranges as entry 0 but with linkType "equal".
        c = new Lab3D.LinkToProperty();
        c.linkType = "equal";
        c.linkNameSW = "toCnt";
        c.position = gameObject.transform.position;
        c.yRevType = Lab3D.RevType.HuaDong;
        if (linkRangeY > 0f)
        {
            c.rangeMin.y = -linkRangeY;
            c.rangeMax.y = linkRangeY;
            c._rangeMin.y = -linkRangeY;
            c._rangeMax.y = linkRangeY;
        }
        c.ryRevType = 1;
        c.ry = 0f;
        c.isCheckByColliderTrigger = true;
        labObj.linkToPropertys.Add(c);

        // mG
        c = new Lab3D.LinkToProperty();
        c.linkType = "equal";
        c.linkNameSW = "mG";
        c.position = gameObject.transform.position;
        c.xRevType = Lab3D.RevType.DingDian;
        c.yRevType = Lab3D.RevType.DingDian;
        c.zRevType = Lab3D.RevType.DingDian;
        c.rangeMin = new Vector3(0f, 0f, 0f);
        c.isCheckByColliderTrigger = false;
        labObj.linkToPropertys.Add(c);

        Lab3D.AddTCBoxA(labObj, "toCnt");

        // intDates[0] holds the tube's target angle in degrees; Update acts on 0, -45, -95 and
        // 180, and 0 is the upright start.
        labObj.intDates.Add(0);

        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        // Menu offset scales with the body's x scale, e.g. 60 at initMeshScaleX 2.
        labObj.labMenu.menuPosition = new Vector3(30 * initMeshScaleX, 30 * initMeshScaleX, 0);
        labObj.labMenu.iCount = 11;
        labObj.labMenu.strMenu = new string[11] { "旋出/旋入", "通", "同时结束反应", "单独反应", "体积测量",
            "微调", "转线", "模式二", "模式三", "反复", "清空"};
        // One state per menu label, in the same order; Update rewrites entries 0, 1, 2, 5 and 6
        // each frame and leaves the rest as set here.
        labObj.labMenu.iMenuState = new int[11] { 1, 1, 1, 2, 2, 2, 2, 2, 2, 2, 2 };
        labObj.settingDialogName = "ShiGuanSetting";

        Lab3D.labObjs.Add(labObj);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Finds the LabObjectChem registered for gmeFenCengShape; that object's Awake must already
        // have added it, and Update reads labFenCengShape without a null check.
        foreach (LabObject a in Lab3D.labObjs)
        {
            if (a.gmeObj == gmeFenCengShape)
            {
                labFenCengShape = a as LabObjectChem;
                fenCengMaterial = Lab3D.GetChildGameObjectStartsWith(gmeFenCengShape, "mL").GetComponent<MeshRenderer>().material;
            }
        }

        psParticleSteam.Stop();

        // 横管区
        {
            // Ten profile rows: column 0 is a height scaled by initMeshScaleY and column 1 a width
            // scaled by initMeshScaleX; widths grow to 0.0113 by height 0.01 and stay there up to
            // 0.1991.
            labObj.labRongQi.HRCount = 10;
            labObj.labRongQi.degStep = 3f;
            labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];

            int i = 0;
            {
                labObj.labRongQi.HRStep[i, 0] = 0.002f * initMeshScaleY;
                labObj.labRongQi.HRStep[i, 1] = 0.0031f * initMeshScaleX;
                i++;
            }
            {
                labObj.labRongQi.HRStep[i, 0] = 0.003f * initMeshScaleY;
                labObj.labRongQi.HRStep[i, 1] = 0.0062f * initMeshScaleX;
                i++;
            }
            {
                labObj.labRongQi.HRStep[i, 0] = 0.004f * initMeshScaleY;
                labObj.labRongQi.HRStep[i, 1] = 0.0075f * initMeshScaleX;
                i++;
            }
            {
                labObj.labRongQi.HRStep[i, 0] = 0.005f * initMeshScaleY;
                labObj.labRongQi.HRStep[i, 1] = 0.0085f * initMeshScaleX;
                i++;
            }
            {
                labObj.labRongQi.HRStep[i, 0] = 0.006f * initMeshScaleY;
                labObj.labRongQi.HRStep[i, 1] = 0.00935f * initMeshScaleX;
                i++;
            }
            {
                labObj.labRongQi.HRStep[i, 0] = 0.007f * initMeshScaleY;
                labObj.labRongQi.HRStep[i, 1] = 0.01f * initMeshScaleX;
                i++;
            }
            {
                labObj.labRongQi.HRStep[i, 0] = 0.008f * initMeshScaleY;
                labObj.labRongQi.HRStep[i, 1] = 0.0106f * initMeshScaleX;
                i++;
            }
            {
                labObj.labRongQi.HRStep[i, 0] = 0.009f * initMeshScaleY;
                labObj.labRongQi.HRStep[i, 1] = 0.0111f * initMeshScaleX;
                i++;
            }
            {
                labObj.labRongQi.HRStep[i, 0] = 0.01f * initMeshScaleY;
                labObj.labRongQi.HRStep[i, 1] = 0.0113f * initMeshScaleX;
                i++;
            }
            {
                labObj.labRongQi.HRStep[i, 0] = 0.1991f * initMeshScaleY;
                labObj.labRongQi.HRStep[i, 1] = 0.0113f * initMeshScaleX;
                i++;
            }
        }

        // Called after the HR rows exist and before the HV and QD tables are filled.
        labObj.labRongQi.CreatInitMesh(true, true, true);

        // 缩口
        {
            // Two rows mapping height to volume: 0 at height 0.001 and 98 × initmlScale at 0.198;
            // the last row also sets fMaxV below.
            labObj.labRongQi.HVCount = 2;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];

            int i = 0;
            {
                labObj.labRongQi.HVStep[i, 0] = 0.001f * initMeshScaleY;
                labObj.labRongQi.HVStep[i, 1] = 0;
                i++;
            }
            {
                labObj.labRongQi.HVStep[i, 0] = 0.198f * initMeshScaleY;
                labObj.labRongQi.HVStep[i, 1] = 98 * initmlScale;
                i++;
            }
        }

        // 倾倒
        {
            // Six rows of angle against volume, with the third column 0: 90° at 0, dropping to 30°
            // at 98 × initmlScale, e.g. 85° at 1.92 for the "06" size.
            labObj.labRongQi.QDCount = 6;
            labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];

            int i = 0;
            {
                labObj.labRongQi.QDStep[i, 0] = 90f;
                labObj.labRongQi.QDStep[i, 1] = 0;
                labObj.labRongQi.QDStep[i, 2] = 0;
                i++;
            }
            {
                labObj.labRongQi.QDStep[i, 0] = 85f;
                labObj.labRongQi.QDStep[i, 1] = 30 * initmlScale;
                labObj.labRongQi.QDStep[i, 2] = 0;
                i++;
            }
            {
                labObj.labRongQi.QDStep[i, 0] = 80f;
                labObj.labRongQi.QDStep[i, 1] = 60 * initmlScale;
                labObj.labRongQi.QDStep[i, 2] = 0;
                i++;
            }
            {
                labObj.labRongQi.QDStep[i, 0] = 75f;
                labObj.labRongQi.QDStep[i, 1] = 80 * initmlScale;
                labObj.labRongQi.QDStep[i, 2] = 0;
                i++;
            }
            {
                labObj.labRongQi.QDStep[i, 0] = 70f;
                labObj.labRongQi.QDStep[i, 1] = 90 * initmlScale;
                labObj.labRongQi.QDStep[i, 2] = 0;
                i++;
            }
            {
                labObj.labRongQi.QDStep[i, 0] = 30f;
                labObj.labRongQi.QDStep[i, 1] = 98 * initmlScale;
                labObj.labRongQi.QDStep[i, 2] = 0;
                i++;
            }

            // Symmetric rows: -95.1 pairs with +0.0115 × initMeshScaleX, 0 with 0, and 95.1 with
            // the negated width.
            labObj.labRongQi.QDSolidCount = 3;
            labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];

            i = 0;
            {
                labObj.labRongQi.QDSolidStep[i, 0] = -95.1f;
                labObj.labRongQi.QDSolidStep[i, 1] = 0.0115f * initMeshScaleX;
                i++;
            }
            {
                labObj.labRongQi.QDSolidStep[i, 0] = 0f;
                labObj.labRongQi.QDSolidStep[i, 1] = 0f;
                i++;
            }
            {
                labObj.labRongQi.QDSolidStep[i, 0] = 95.1f;
                labObj.labRongQi.QDSolidStep[i, 1] = -0.0115f * initMeshScaleX;
                i++;
            }
        }

        // Its y, 0.1991 × initMeshScaleY, is the top profile height; Update halves it to place the
        // pivot for forced rotation.
        labObj.labRongQi.talmeRelPoint = new Vector2(-0.0111f * initMeshScaleX, 0.1991f * initMeshScaleY);
        labObj.labRongQi.yBottomQD = 0.002f * initMeshScaleY;
        labObj.labRongQi.maxHeightQD = 0.25f * initMeshScaleY;
        labObj.labRongQi.SQXb2 = 0.2f;
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScaleY, 0);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.1988f * initMeshScaleY, 0);
        labObj.labRongQi.daoGuanAxisR = 0.009f * initMeshScaleX;

        // The last HV volume times 1e-06; for the "06" size, 6.272 × 1e-06 = 6.272e-06.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-06f;
        LabRongQi.initGasDX(labObj.chemContainer);

        // 粒子系统
        {
            labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.001f, 0);
            labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.001f, 0);
            labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.01f, 0);
            labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.01f, 0);

            // Each particle system has its emission and shape modules cached on labRongQi and is
            // stopped until the draw methods start it.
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
        }

        //坐标初始化
        labObj.gmeObj.transform.position = labObj.position0;
        // Rotation is reset to identity before applying eulerAngles0, so any rotation set since
        // Awake is discarded.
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

        // Link positions are written before the first manual Update so that pass starts from the
        // current transform.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // 必须
        Update();
    }

    //--------------------------------------OnTriggerEnter OnTriggerExit LateUpdate-------------------------------------------------

    void OnTriggerEnter(Collider other)
    {
        // Only colliders on the LabLinkBy layer are tracked; nothing checks for duplicates, so a
        // collider that enters twice is listed twice.
        if (other.gameObject.layer == LayerMask.NameToLayer("LabLinkBy"))
        {
            labObj.gmeLinkByColliders.Add(other.gameObject);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer != LayerMask.NameToLayer("LabLinkBy"))
        {
            return;
        }

        // Removes only the first matching entry, so each exit cancels one earlier enter.
        for (int i = 0; i < labObj.gmeLinkByColliders.Count; i++)
        {
            if (labObj.gmeLinkByColliders[i] == other.gameObject)
            {
                labObj.gmeLinkByColliders.RemoveAt(i);
                break;
            }
        }
    }

    void LateUpdate()
    {
        // When all three symbols are present at once, the liquid gets a fixed pale, mostly
        // transparent tint (alpha 0.2).
        if (labObj.chemContainer.GetYPIndex("#粉末状固体") != -1
           && labObj.chemContainer.GetYPIndex("#粉末状固体黄") != -1
           && labObj.chemContainer.GetYPIndex("#黄蓝沉淀") != -1)
        {
            liquidMaterial.color = new Color(0.69803923f, 0.7764706f, 0.8f, 0.2f);
        }

        // Each particle system is passed with its child's local position and a mode: 0 for both
        // bubble systems, 1 and 2 for the two deposit systems.
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj,
            gmePSQiPaoTypeA.transform.localPosition, 0);

        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj,
        gmePSQiPaoTypeB.transform.localPosition, 0);

        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj,
        gmePSChenDianTypeA.transform.localPosition, 1);

        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj,
        gmePSChenDianTypeB.transform.localPosition, 2);
    }

    //-----------------------------------------Update updateLinkByPropertys analyze-----------------------------------------------------------

    void Update()
    {
        // 分层
        if (gmeFenCengShape.activeSelf)
        {
            // While active, the shape object is pinned to its parent's origin with zero local
            // rotation every frame.
            gmeFenCengShape.transform.localPosition = Vector3.zero;
            gmeFenCengShape.transform.localEulerAngles = Vector3.zero;
        }

        // Mirrors every substance except "#粉末状固体" into the shape object's container, only while
        // both powder symbols are present here; symbols absent here are never removed there.
        if (labObj.chemContainer.GetYPIndex("#粉末状固体") != -1
            && labObj.chemContainer.GetYPIndex("#粉末状固体黄") != -1)
        {
            for (int ypIndex = 0; ypIndex < labObj.chemContainer.yp.Count; ypIndex++)
            {
                string symbol = labObj.chemContainer.yp[ypIndex].symbol;
                if (symbol == "#粉末状固体")
                {
                    continue;
                }

                int FenCengYPIndex = labFenCengShape.chemContainer.GetYPIndex(symbol);
                if (FenCengYPIndex != -1)
                {
                    // A mismatch adds the difference: 0.3 mol here and 0.1 there gives
                    // AddYP(symbol, 0.2).
                    if (labFenCengShape.chemContainer.yp_mol[FenCengYPIndex] != labObj.chemContainer.yp_mol[ypIndex])
                    {
                        labFenCengShape.chemContainer.AddYP(symbol, labObj.chemContainer.yp_mol[ypIndex] - labFenCengShape.chemContainer.yp_mol[FenCengYPIndex]);
                    }
                }
                else
                {
                    labFenCengShape.chemContainer.AddYP(symbol, labObj.chemContainer.yp_mol[ypIndex]);
                }
            }
        }

        // 密封检测
        labObj.chemContainer.isMiFeng = false;
        for (int i = 0; i < labObj.linkedBys.Count; i++)
        {
            LabObject linkedObj = Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid);
            // Only a linked object whose name starts with "橡皮塞" and that itself has linked-by
            // entries counts; the loop breaks after the first such object, whether or not it is
            // close enough.
            if (!linkedObj.name.StartsWith("橡皮塞") || linkedObj.linkedBys.Count <= 0)
            {
                continue;
            }
            // Sealed only when that object sits within 0.001 of the mouth point.
            if (Vector3.Distance(linkByCenterShiGuanKou.transform.position, linkedObj.gmeObj.transform.position) < 0.001f)
            {
                labObj.chemContainer.isMiFeng = true;
            }
            break;
        }

        // Disables link-to entry 0 at any angle other than 0 or 180; the connector block near the
        // end of Update applies the same rule again after re-enabling.
        if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
        {
            labObj.linkToPropertys[0].isEnable = false;
        }

        // 菜单状态
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            // Entries marked Hide are left alone; otherwise entry 0 is enabled unless the tube is
            // sealed, tilted by talmeRel or daoZhi, has anything linked to it, or has more than
            // one link-to or a single one that is not "equalPosition".
            if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.chemContainer.isMiFeng) labObj.labMenu.iMenuState[0] = 0;
                if (labObj.labRongQi.isTalmeRel) labObj.labMenu.iMenuState[0] = 0;
                if (labObj.labRongQi.isDaoZhi) labObj.labMenu.iMenuState[0] = 0;
                if (labObj.linkedBys.Count > 0) labObj.labMenu.iMenuState[0] = 0;
                if (labObj.linkedTos.Count > 1) labObj.labMenu.iMenuState[0] = 0;
                if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "equalPosition") labObj.labMenu.iMenuState[0] = 0;
            }

            //微调
            if (labObj.labMenu.iMenuState[5] != (int)EnumMenuState.Hide)
            {
                // Entry 5 is set to 2 unless the angle is 0 or more than one link-to exists, in
                // which case it becomes 0.
                labObj.labMenu.iMenuState[5] = 2;
                if (labObj.intDates[0] == 0) labObj.labMenu.iMenuState[5] = 0;
                if (labObj.linkedTos.Count > 1) labObj.labMenu.iMenuState[5] = 0;
                if (labObj.linkedTos.Count == 2 && labObj.linkedTos[0].linkType != "equalPosition") labObj.labMenu.iMenuState[5] = 0;
            }

            if (labObj.labMenu.iMenuState[6] != (int)EnumMenuState.Hide)
            {
                // Entry 6 follows the same link rules as entry 5 but turns 0 at angle -45 instead
                // of 0.
                labObj.labMenu.iMenuState[6] = 2;
                if (labObj.intDates[0] == -45) labObj.labMenu.iMenuState[6] = 0;
                if (labObj.linkedTos.Count > 1) labObj.labMenu.iMenuState[6] = 0;
                if (labObj.linkedTos.Count == 2 && labObj.linkedTos[0].linkType != "equalPosition") labObj.labMenu.iMenuState[6] = 0;
            }

            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            {
                // Entry 1 is enabled only while daoZhi or talmeRel is set.
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel) labObj.labMenu.iMenuState[1] = 0;
            }

            if (labObj.labMenu.iMenuState[2] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.linkedTos.Count > 1) labObj.labMenu.iMenuState[2] = 0;
                if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "equalPosition") labObj.labMenu.iMenuState[2] = 0;
            }
        }

        // 强制转动数值处理
        if (labObj.labRongQi.isTalmeRel)
        {
            labObj.labRongQi.isForceDeg = false;
            labObj.labRongQi.forceDeg = 180f;
        }
        else if (!labObj.labRongQi.isZhenDang)
        {
            // Rotates only for the four known angles, and only when forceDeg is more than 1° off;
            // e.g. with intDates[0] = -45 and forceDeg 0 the gap is 45, so the tube turns, and on
            // the next frame forceDeg is -45 and nothing more happens.
            if ((labObj.intDates[0] == 0 && Mathf.Abs(labObj.labRongQi.forceDeg - 0f) > 1f)
                || (labObj.intDates[0] == -45 && Mathf.Abs(labObj.labRongQi.forceDeg - -45f) > 1f)
                || (labObj.intDates[0] == -95 && Mathf.Abs(labObj.labRongQi.forceDeg - -95f) > 1f)
                || (labObj.intDates[0] == 180 && Mathf.Abs(labObj.labRongQi.forceDeg - 180f) > 1f))
            {
                labObj.labRongQi.isForceDeg = true;
                labObj.labRongQi.forceDeg = labObj.intDates[0];
                // Pivot sits at half the top profile height on the local y axis, converted to
                // world space; turning back by the current z angle and then forward by the target
                // keeps that point fixed while the pose resets.
                Vector3 pivotLocal = new Vector3(0, labObj.labRongQi.talmeRelPoint.y / 2f, 0);
                Vector3 pivot = gameObject.transform.TransformPoint(pivotLocal);
                labObj.gmeObj.transform.RotateAround(pivot, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
                labObj.gmeObj.transform.rotation = Quaternion.identity;
                labObj.gmeObj.transform.RotateAround(pivot, Vector3.forward, labObj.intDates[0]);
            }
        }

        // At -95 with nothing linked to the mouth, the liquid is cleared on every frame that these
        // conditions hold.
        if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.forceDeg == -95f && labObj.linkedBys.Count == 0)
        {
            labObj.chemContainer.ClearLiquid();
        }

        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);

        // The liquid mesh is rebuilt from initMesh: cut on side 1 by this container's plane, then
        // that result is cut on side -1 by the shape object's plane.
        if (vFenCeng != labObj.chemContainer.all_yeti_tiji)
        {
            mesh.mesh = LabMesh.CreatCutMesh(1, 0f, labObj.labRongQi.cutPlanePosition, labObj.labRongQi.initMesh, mesh.mesh);
            mesh.mesh = LabMesh.CreatCutMesh(-1, 0f, labFenCengShape.labRongQi.cutPlanePosition, mesh.mesh, mesh.mesh);
        }

        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
        // Steam is drawn only while the tube is open; a sealed tube stops it each frame.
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

        // While dragged on the "Lab" layer, gravity is off and the body is put to sleep with zero
        // velocity; otherwise the labObj flags are restored and only vertical velocity survives,
        // removing any x and z drift.
        if (gameObject.layer == LayerMask.NameToLayer("Lab") && Lab3D.mouseState == MouseState.MouseDown)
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

        // 阴影检测
        if (Lab3D.isAlwaysShowShadow || gameObject.layer == LayerMask.NameToLayer("Lab"))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        // 震荡
        if (labObj.labRongQi.isZhenDang && !isShaking)
        {
            // A swing starts only when nothing is linked to the tube and it is either free or held
            // by a single "equalPosition" link; any other case cancels the request at once.
            if (labObj.linkedBys.Count == 0
                && (labObj.linkedTos.Count == 0
                    || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == "equalPosition")))
            {
                backupPosition = gameObject.transform.position;
                backupeulerAngles = gameObject.transform.eulerAngles;
                // The pivot is placed above the tube by the size code times 0.0075, e.g. "36"
                // gives 0.27 and "06" gives 0.045.
                Vector3 shakePosition = gameObject.transform.position + new Vector3(0, float.Parse(mlType.Substring(0, 2)) * 0.0075f, 0);
                gmeShake = Instantiate(Resources.Load("ZhenDangCenter"), shakePosition, Quaternion.identity) as GameObject;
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
            // Once lifeTimeZD seconds have passed, the saved pose is restored, the pivot object
            // destroyed and the flag cleared.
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
                // Each frame the tube is parented to the pivot, the pivot is turned, the tube's
                // local rotation is zeroed and it is unparented again, so the tube swings around
                // the pivot while keeping the resulting world pose.
                gameObject.transform.parent = gmeShake.transform;
                if (labObj.labRongQi.boolZD)
                {
                    // Angle moves back and forth between minRadZD and maxRadZD by speedZD ×
                    // deltaTime; with speed 200 and a 0.02 s frame it moves 4° per frame,
                    // reversing at each end, and values above 180 are negated.
                    if (labObj.labRongQi.currentRadZD > 180f)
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

        // 连接器
        if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang || labObj.intDates[0] == -45)
        {
            foreach (Lab3D.LinkByProperty a in labObj.linkByPropertys)
            {
                a.isEnable = false;
            }
            foreach (Lab3D.LinkToProperty a in labObj.linkToPropertys)
            {
                if (a.linkType != "equalPosition")
                {
                    a.isEnable = false;
                }
            }
        }
        else
        {
            foreach (Lab3D.LinkByProperty a in labObj.linkByPropertys)
            {
                a.isEnable = true;
            }
            foreach (Lab3D.LinkToProperty a in labObj.linkToPropertys)
            {
                a.isEnable = true;
            }
            if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
            {
                labObj.linkToPropertys[0].isEnable = false;
            }
        }

        // UpdatelinkByPropertys Update() 中必须有
        UpdateLinkByPropertys();
        // linkTo数值更新
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    /// <summary>
    /// Both link-by entries share the mouth position; the null check skips the update when the "mL"
    /// child was not found.
    /// </summary>
    public void UpdateLinkByPropertys()
    {
        if (linkByCenterShiGuanKou != null)
        {
            labObj.linkByPropertys[0].position = linkByCenterShiGuanKou.transform.position;
            labObj.linkByPropertys[1].position = linkByCenterShiGuanKou.transform.position;
        }
    }

    /// <summary>
    /// Entries 0, 1 and 3 follow the toCnt child and entry 2 the object itself; index 3 is one past
    /// the three entries Awake adds directly, so the list must hold a fourth entry by the time
    /// Start calls this.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        labObj.linkToPropertys[0].position = linkToCenter.transform.position;
        labObj.linkToPropertys[1].position = linkToCenter.transform.position;
        labObj.linkToPropertys[2].position = gameObject.transform.position;
        labObj.linkToPropertys[3].position = linkToCenter.transform.position;
    }

    public void UpdateTransFormForLink()
    {
        // Nothing is snapped while the object is being dragged on the "Lab" layer.
        if (gameObject.layer == LayerMask.NameToLayer("Lab") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        foreach (Lab3D.LinkedTo a in labObj.linkedTos)
        {
            // A non-"equalPosition" link makes the body kinematic and snaps it to the partner's
            // point plus the relative offset; for types other than "equal" the world offset of
            // toCnt is subtracted too, so that child lands on the point. The next Update's
            // rigidbody block resets isKinematic from labObj.
            if (a.linkType != "equalPosition")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                if (a.linkType == "equal")
                {
                    labObj.gmeObj.transform.position = a.linkByProperty.position + a.relativePosition;
                }
                else
                {
                    labObj.gmeObj.transform.position = a.linkByProperty.position + a.relativePosition - gameObject.transform.TransformVector(linkToCenter.transform.localPosition);
                }
                continue;
            }

            // An "equalPosition" link is followed only on the "Lab" layer or when it is the only
            // link-to; it copies the partner's z while keeping the tube's own x and y.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("Lab") && labObj.linkedTos.Count != 1)
            {
                continue;
            }
            if (Lab3D.FindLabObjectByGuid(a.guid) == null)
            {
                continue;
            }
            GameObject go = Lab3D.FindLabObjectByGuid(a.guid).gmeObj;
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, go.transform.position.z);
        }
    }
}
