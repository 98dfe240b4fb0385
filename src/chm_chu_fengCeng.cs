/*
 * Models a layered container that sits over another lab object, the one assigned to gmeshiguan,
 * and follows it. Awake reads the size from the prefab name, renames the object and builds and
 * registers its LabObjectChem record with movement limits, links and a menu. Start fills the
 * labRongQi height, volume and tilt tables, scaled by the body scale and by capacity, and wires
 * the particle systems. Each Update tracks that object's liquid level and links, moves substances
 * into it, sets the sealed state, menu states, tilt, drawing, rigidbody, shadow, shake animation
 * and link enablement. Awake must run on both objects before this Start.
 */
using UnityEngine;
public partial class chm_chu_fengCeng : MonoBehaviour
{
    GameObject gmeBody;
    GameObject linkToCenter;
    GameObject linkByCenterShiGuanKou;
    GameObject gmeShake;
    /// <summary>
    /// Assigned in the inspector. Start looks up its lab record, and every Update reads its
    /// transform; its chm_chu_051_ShiGuan component is read when a linkBy is found.
    /// </summary>
    public GameObject gmeshiguan;
    /// <summary>
    /// Lab record of gmeshiguan, found once in Start. Update dereferences it with no null check, so
    /// that object must already be in Lab3D.labObjs by then.
    /// </summary>
    LabObjectChem labotherShiGuan;

    GameObject gmeLiquidMesh;
    /// <summary>
    /// Ratios of the body scale to 0.024 (x) and 0.02146 (y). A body x scale of 0.048 gives
    /// initMeshScaleX = 2, which doubles every radius in the Start tables.
    /// </summary>
    float initMeshScaleX, initMeshScaleY;
    //初始高度比例
    float initmlScale;

    GameObject gmeGasMesh;
    GameObject gmeSolidMesh;

    GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Ten children, looked up as solidMeshKeLi0 to solidMeshKeLi9 and passed to DrawAll.
    /// </summary>
    GameObject[] gmeSolidMeshKeLi;

    GameObject gmePSQiPaoTypeA;
    GameObject gmePSQiPaoTypeB;
    /// <summary>
    /// Stopped in Start. Each frame it is stopped while sealed and otherwise driven by DrawZhengQi.
    /// </summary>
    public ParticleSystem psParticleSteam;

    GameObject gmePSChenDianTypeA;
    GameObject gmePSChenDianTypeB;


    LabObjectChem labObj;

    /// <summary>
    /// One of "10ml" to "50ml", set from the name prefix. The shake code parses its first two
    /// characters as a number.
    /// </summary>
    string mlType;
    /// <summary>
    /// Per-size constant, used only through initmlScale.
    /// </summary>
    float fml;
    /// <summary>
    /// Inset from the desktop bounds on x and z. Every known size sets 0.03.
    /// </summary>
    float halfR;
    /// <summary>
    /// Shake state. startTimeZD marks when the shake began, isShaking guards one shake at a time,
    /// and the backups restore the pose when it ends.
    /// </summary>
    float startTimeZD;
    bool isShaking;
    Vector3 backupPosition;
    Vector3 backupeulerAngles;

    GameObject gmeRongQi;
    /// <summary>
    /// Liquid height of the other object at the last sample. Zero means no sample yet, so the first
    /// change counts as zero.
    /// </summary>
    float oldotherLiquid;
    bool _Pos;


    #region Awake


    void Awake()
    {
        // Children are found by name prefix. gmeBody must exist, because its scale is read below.
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, "body");
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "psQiPaoTypeA");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "psQiPaoTypeB");
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "psChenDianTypeA");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "psChenDianTypeB");
        linkToCenter = Lab3D.GetChildGameObjectStartsWith(gameObject, "linkToCenter");
        linkByCenterShiGuanKou = Lab3D.GetChildGameObjectStartsWith(gameObject, "linkByCenterShiGuanKou");
        gmeRongQi = Lab3D.GetChildGameObjectStartsWith(gameObject, "rongQi");

        // The name prefix picks the size. The name is then replaced by "fengCeng@" plus a counter
        // that is incremented once. If no prefix matches, the name and counter stay as they are
        // and mlType stays unset.
        if (gameObject.name.StartsWith("@chm_chu_feng_ceng_10ml"))
        {//10ml
            mlType = "10ml";
            fml = 6.28f;
            gameObject.name = "fengCeng@" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("@chm_chu_feng_ceng_15ml"))
        {//15ml
            mlType = "15ml";
            fml = 10.85f;
            gameObject.name = "fengCeng@" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("@chm_chu_feng_ceng_20ml"))
        {//20ml
            mlType = "20ml";
            fml = 21.2f;
            gameObject.name = "fengCeng@" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("@chm_chu_feng_ceng_25ml"))
        {//25ml
            mlType = "25ml";
            fml = 36.6f;
            gameObject.name = "fengCeng@" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("@chm_chu_feng_ceng_30ml"))
        {//30ml
            mlType = "30ml";
            fml = 50.24f;
            gameObject.name = "fengCeng@" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("@chm_chu_feng_ceng_50ml"))
        {//50ml
            mlType = "50ml";
            fml = 98.125f;
            gameObject.name = "fengCeng@" + Lab3D.ObjNameNO++;
        }

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "liquidMesh");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "gasMesh");

        // Worked example: a body y scale of 0.02146 gives initMeshScaleY = 1. A y scale of 0.04292
        // gives 2.
        initMeshScaleX = gmeBody.transform.localScale.x / 0.024f;
        initMeshScaleY = gmeBody.transform.localScale.y / 0.02146f;
        initmlScale = fml / 98.125f;

        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "solidMesh");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gameObject, "solidMeshFenMo");
        // The fixed length of 10 matches the lookups solidMeshKeLi0 to solidMeshKeLi9.
        gmeSolidMeshKeLi = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gameObject, "solidMeshKeLi" + i);
        }

        //labroot
        labObj = new LabObjectChem();
        // The record keeps the new name. showName uses ObjNameNO - 1, the number just given in the
        // rename. chemContainer gets a back-reference to its owner.
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.showName = "凤姓锥形瓶组" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.chemContainer.labObj = labObj;

        // Sets prefabName and type for the size. Any mlType outside the six cases logs an error
        // and leaves them and halfR unset.
        switch (mlType)
        {
            case "10ml":
                labObj.prefabName = "chm_chu_feng_ceng_10ml";
                labObj.type = "chm_chu_feng_10ml";
                halfR = 0.03f;
                break;
            case "15ml":
                labObj.prefabName = "chm_chu_feng_ceng_15ml";
                labObj.type = "chm_chu_feng_15ml";
                halfR = 0.03f;
                break;
            case "20ml":
                labObj.prefabName = "chm_chu_feng_ceng_20ml";
                labObj.type = "chm_chu_feng_20ml";
                halfR = 0.03f;
                break;
            case "25ml":
                labObj.prefabName = "chm_chu_feng_ceng_25ml";
                labObj.type = "chm_chu_feng_25ml";
                halfR = 0.03f;
                break;
            case "30ml":
                labObj.prefabName = "chm_chu_feng_ceng_30ml";
                labObj.type = "chm_chu_feng_30ml";
                halfR = 0.03f;
                break;
            case "50ml":
                labObj.prefabName = "chm_chu_feng_ceng_50ml";
                labObj.type = "chm_chu_feng_50ml";
                halfR = 0.03f;
                break;
            default:
                Debug.LogError("未找到对应规格");
                break;
        }

        // Snapshot of the spawn pose. Start writes it back onto the transform.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;
        // A rigidbody with gravity off and not kinematic. Mass is copied from an existing
        // Rigidbody, or 1 if there is none.
        labObj.isRigidbody = true;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        Rigidbody rigidbody0 = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigidbody0 != null)
        {
            labObj.mass = rigidbody0.mass;
        }
        else
        {
            labObj.mass = 1;
        }

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        // The position interval is shrunk by halfR on x and z only. With desktopMin.x = -0.5, the
        // minimum x is -0.47; y uses the desktop bounds unchanged.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);

        // Rotation is fixed on x and y and free on z, which fits the tilts in Update done about
        // Vector3.forward. Linear and angular velocity are both fixed at zero.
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

        // The single LinkByProperty at index 0. UpdateLinkByPropertys keeps its position on the
        // mouth child.
        Lab3D.LinkByProperty linkByProperty0 = new Lab3D.LinkByProperty();
        labObj.linkByPropertys.Add(linkByProperty0);

        //TCBoxA
        Lab3D.AddTCBoxA(labObj, "linkToCenter");

        // intDates[0] is the requested tilt. Update forces the tilts 0, -45 and -95, and keeps
        // linkToPropertys[0] enabled only at 0 or 180.
        labObj.intDates.Add(0);

        // Ten menu slots, of which 0 to 8 are filled; slot 9 keeps a null label and state 0. Slots
        // 0 to 2 start enabled and 3 to 8 start at state 2. Update recomputes only slots 0 to 2.
        labObj.isMenuEnable = false;
        labObj.labMenu = new LabMenu();
        // The menu offset grows with the body scale: 30 units on each axis at scale 1.
        labObj.labMenu.menuPosition = new Vector3(30 * initMeshScaleX, 30 * initMeshScaleX, 0);
        labObj.labMenu.iCount = 10;
        labObj.labMenu.strMenu = new string[10];
        labObj.labMenu.iMenuState = new int[10];

        labObj.labMenu.strMenu[0] = "移出";
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[1] = "加热";
        labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[2] = "盖盖";
        labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[3] = "看物质成分";
        labObj.labMenu.iMenuState[3] = 2;
        labObj.labMenu.strMenu[4] = "操作记录";
        labObj.labMenu.iMenuState[4] = 2;
        labObj.labMenu.strMenu[5] = "倒垃圾桶";
        labObj.labMenu.iMenuState[5] = 2;
        labObj.labMenu.strMenu[6] = "倒入反应容器";
        labObj.labMenu.iMenuState[6] = 2;
        labObj.labMenu.strMenu[7] = "留取反应后剩余物质";
        labObj.labMenu.iMenuState[7] = 2;
        labObj.labMenu.strMenu[8] = "开关灯";
        labObj.labMenu.iMenuState[8] = 2;

        labObj.settingDialogName = "配置盖灯";

        // Registration is what lets FindLabObjectByGameObject and FindLabObjectByGuid find this
        // record.
        Lab3D.labObjs.Add(labObj);
    }
    #endregion

    #region Start

    void Start()
    {
        psParticleSteam.Stop();

        // The as cast yields null if the record found is not a LabObjectChem.
        labotherShiGuan = Lab3D.FindLabObjectByGameObject(gmeshiguan) as LabObjectChem;

        // Height/radius profile with 10 rows. Heights rise 0.002 to 0.01 in 0.001 steps and then
        // jump to the top at 0.1991; the radius is a constant 0.0113. CreatInitMesh must come
        // after the table is filled.
        labObj.labRongQi.HRCount = 10;
        labObj.labRongQi.degStep = 3;

        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[0, 0] = 0.002f * initMeshScaleY;
        labObj.labRongQi.HRStep[1, 0] = 0.003f * initMeshScaleY;
        labObj.labRongQi.HRStep[2, 0] = 0.004f * initMeshScaleY;
        labObj.labRongQi.HRStep[3, 0] = 0.005f * initMeshScaleY;
        labObj.labRongQi.HRStep[4, 0] = 0.006f * initMeshScaleY;
        labObj.labRongQi.HRStep[5, 0] = 0.007f * initMeshScaleY;
        labObj.labRongQi.HRStep[6, 0] = 0.008f * initMeshScaleY;
        labObj.labRongQi.HRStep[7, 0] = 0.009f * initMeshScaleY;
        labObj.labRongQi.HRStep[8, 0] = 0.01f * initMeshScaleY;
        labObj.labRongQi.HRStep[9, 0] = 0.1991f * initMeshScaleY;
        for (int i = 0; i < labObj.labRongQi.HRCount; i++)
        {
            labObj.labRongQi.HRStep[i, 1] = 0.0113f * initMeshScaleX;
        }

        labObj.labRongQi.CreatInitMesh(true, true, true);

        // Two-row height-to-volume map: 0.001 maps to 0, and 0.198 maps to 98 × initmlScale. That
        // gives 98 for 50ml and about 6.27 for 10ml.
        labObj.labRongQi.HVCount = 2;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0.001f * initMeshScaleY;
        labObj.labRongQi.HVStep[0, 1] = 0;
        labObj.labRongQi.HVStep[1, 0] = 0.198f * initMeshScaleY;
        labObj.labRongQi.HVStep[1, 1] = 98 * initmlScale;

        // Tilt table: column 0 is an angle falling from 90 to 30, column 1 a volume rising to 98 ×
        // initmlScale, and column 2 is zeroed below. For 25ml, initmlScale ≈ 0.373, so row 1 holds
        // about 11.19.
        labObj.labRongQi.QDCount = 6;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        labObj.labRongQi.QDStep[0, 0] = 90;
        labObj.labRongQi.QDStep[0, 1] = 0;
        labObj.labRongQi.QDStep[1, 0] = 85;
        labObj.labRongQi.QDStep[1, 1] = 30 * initmlScale;
        labObj.labRongQi.QDStep[2, 0] = 80;
        labObj.labRongQi.QDStep[2, 1] = 60 * initmlScale;
        labObj.labRongQi.QDStep[3, 0] = 75;
        labObj.labRongQi.QDStep[3, 1] = 80 * initmlScale;
        labObj.labRongQi.QDStep[4, 0] = 70;
        labObj.labRongQi.QDStep[4, 1] = 90 * initmlScale;
        labObj.labRongQi.QDStep[5, 0] = 30;
        labObj.labRongQi.QDStep[5, 1] = 98 * initmlScale;
        for (int i = 0; i < labObj.labRongQi.QDCount; i++)
        {
            labObj.labRongQi.QDStep[i, 2] = 0;
        }

        // Symmetric solid-tilt rows at -95.1, 0 and 95.1 degrees, with offsets +0.0115, 0 and
        // -0.0115 scaled by initMeshScaleX.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        labObj.labRongQi.QDSolidStep[0, 0] = -95.1f;
        labObj.labRongQi.QDSolidStep[0, 1] = 0.0115f * initMeshScaleX;
        labObj.labRongQi.QDSolidStep[1, 0] = 0;
        labObj.labRongQi.QDSolidStep[1, 1] = 0;
        labObj.labRongQi.QDSolidStep[2, 0] = 95.1f;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.0115f * initMeshScaleX;

        // Its y equals the top of the height table. Update tilts about a pivot at half this
        // height.
        labObj.labRongQi.talmeRelPoint = new Vector2(-0.0111f * initMeshScaleX, 0.1991f * initMeshScaleY);
        labObj.labRongQi.yBottomQD = 0.002f * initMeshScaleY;
        // Only a starting value: Update overwrites maxHeightQD every frame.
        labObj.labRongQi.maxHeightQD = 0.25f * initMeshScaleY;
        labObj.labRongQi.SQXb2 = 0.2f;

        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScaleY, 0);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.1988f * initMeshScaleY, 0);
        labObj.labRongQi.daoGuanAxisR = 0.009f * initMeshScaleX;

        // Capacity is the last HV volume × 1e-6, so 98 gives 9.8e-5. initGasDX runs after fMaxV is
        // set. Update may replace fMaxV later.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-6f;
        LabRongQi.initGasDX(labObj.chemContainer);

        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.001f, 0);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.001f, 0);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.01f, 0);
        labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.01f, 0);

        // Each particle child must carry a ParticleSystem. Its emission and shape modules are
        // cached, and the system starts stopped.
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

        // The Awake snapshot is reapplied: the rotation is reset to identity and then turned by
        // eulerAngles0.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // isRigidbody is set true in Awake, so a Rigidbody must exist here even though Awake
        // tolerated its absence.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

    }
    #endregion
    /// <summary>
    /// Only colliders on layer "qiu" are tracked. Each enter adds an entry, and each exit removes
    /// one matching entry, so repeated contacts stay balanced.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("qiu"))
        {
            labObj.gmeLinkByColliders.Add(other.gameObject);
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer != LayerMask.NameToLayer("qiu")) return;
        for (int i = 0; i < labObj.gmeLinkByColliders.Count; i++)
        {
            if (labObj.gmeLinkByColliders[i] == other.gameObject)
            {
                labObj.gmeLinkByColliders.RemoveAt(i);
                return;
            }
        }
    }

    /// <summary>
    /// Calls PSXiuZheng on each of the four particle systems with its child local position and an
    /// index: 0, 0, 1 and 2.
    /// </summary>
    void LateUpdate()
    {
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
    }



    void Update()
    {
        // Derived from the other object's limit minus this object's world y. For example, 1.05 -
        // 0.80 gives 0.25.
        labObj.labRongQi.maxHeightQD = labotherShiGuan.labRongQi.maxHeightQD - gameObject.transform.position.y;

        // While the other object holds no liquid, its linkedBys decide where this object sits.
        if (labotherShiGuan.labRongQi.liquidHeight <= 0)
        {
            if (labotherShiGuan.linkedBys.Count > 0)
            {
                foreach (Lab3D.LinkedBy item in labotherShiGuan.linkedBys)
                {
                    // For a linkBy whose name starts with "chm_chu_linkBy_": capacity becomes
                    // 1.5e-5, and the object moves to gmeshiguan's x and z at the linked object's
                    // y + 0.00349. The other object's GmeTalmeRelBottom is hidden.
                    if (item.linkByNameSW.StartsWith("chm_chu_linkBy_"))
                    {
                        labObj.chemContainer.fMaxV = 1.5e-5f;
                        if (Lab3D.FindLabObjectByGuid(item.linkByGuid) != null)
                        {
                            LabObject labLinkBy = Lab3D.FindLabObjectByGuid(item.linkByGuid);
                            gameObject.transform.position = new Vector3(gmeshiguan.transform.position.x, labLinkBy.gmeObj.transform.position.y + 0.00349f, gmeshiguan.transform.position.z);
                            if (gmeshiguan.GetComponent<chm_chu_051_ShiGuan>().GmeTalmeRelBottom != null)
                            {
                                gmeshiguan.GetComponent<chm_chu_051_ShiGuan>().GmeTalmeRelBottom.SetActive(false);
                            }
                        }
                    }
                    else if (labotherShiGuan.linkedBys.Count == 1)
                    {
                        gameObject.transform.position = gmeshiguan.transform.position;
                    }
                }
            }

            // Unity's Vector3 == compares approximately. When the positions coincide, each entry
            // whose wutai is "wutaiA" or "wutaiB" is sent by symbol into the other container with
            // its yp_mol amount.
            if (gameObject.transform.position == gmeshiguan.transform.position)
            {
                for (int d = 0; d < labObj.chemContainer.yp.Count; d++)
                {
                    if (labObj.chemContainer.yp[d].wutai == "wutaiA" || labObj.chemContainer.yp[d].wutai == "wutaiB")
                    {
                        LabRongQi.SendYPBySymbol(labObj.chemContainer.yp[d].symbol, labObj.chemContainer, labotherShiGuan.chemContainer, labObj.chemContainer.yp_mol[d], true);
                    }
                }
            }
        }

        // With nothing linked to the other object, this object copies its position and local
        // rotation each frame.
        if (labotherShiGuan.linkedBys.Count == 0)
        {
            gameObject.transform.position = gmeshiguan.transform.position;
            gameObject.transform.localEulerAngles = gmeshiguan.transform.localEulerAngles;
        }

        // Above 0.01 of liquid in the other object, this object rides on that liquid surface.
        if (labotherShiGuan.labRongQi.liquidHeight > 0.01f)
        {
            float otherLiquidHeight = labotherShiGuan.labRongQi.liquidHeight;
            float changed = 0;
            // The change is measured from the previous sample. Old 0.05 and new 0.06 give 0.01;
            // the very first sample gives 0.
            if (oldotherLiquid != 0)
            {
                changed = otherLiquidHeight - oldotherLiquid;
            }
            oldotherLiquid = otherLiquidHeight;

            if (Mathf.Abs(changed) > 0)
            {
                // Capacity becomes the other container's capacity minus its liquid and solid
                // volume, each divided by 1e6. For example, 1e-4 minus (30 + 10) / 1e6 gives 6e-5.
                labObj.chemContainer.fMaxV = labotherShiGuan.chemContainer.fMaxV - (labotherShiGuan.chemContainer.all_yeti_tiji / 1e6f + labotherShiGuan.chemContainer.all_guti_tiji / 1e6f);
            }

            // Caps the combined height at 0.1991, with 0.01 of this level treated as overlap.
            // Other 0.15 and own 0.07 give 0.21, so own becomes 0.1991 - 0.15 + 0.01 = 0.0591.
            if (labotherShiGuan.labRongQi.liquidHeight + (labObj.labRongQi.liquidHeight - 0.01f) > 0.1991f)
            {
                labObj.labRongQi.liquidHeight = 0.1991f - labotherShiGuan.labRongQi.liquidHeight + 0.01f;
            }
            // y is gmeshiguan's y plus its liquid height minus 0.00197. x and z come from the
            // rongQi child.
            gameObject.transform.position = new Vector3(gmeRongQi.transform.position.x, oldotherLiquid + gmeshiguan.transform.position.y - 0.00197f, gmeRongQi.transform.position.z);
            gameObject.transform.localEulerAngles = gmeshiguan.transform.localEulerAngles;
        }

        // Sealing is recomputed every frame. Only the first linked object named "chm_chu_gai_..."
        // that has linkedBys is checked, and it seals only within 1 mm of the mouth point.
        labObj.chemContainer.isMiFeng = false;
        for (int h = 0; h < labObj.linkedBys.Count; h++)
        {
            LabObject labLinked = Lab3D.FindLabObjectByGuid(labObj.linkedBys[h].linkByGuid);
            if (labLinked.name.StartsWith("chm_chu_gai_") && labLinked.linkedBys.Count > 0)
            {
                if (Vector3.Distance(linkByCenterShiGuanKou.transform.position, labLinked.gmeObj.transform.position) < 0.001f)
                {
                    labObj.chemContainer.isMiFeng = true;
                }
                break;
            }
        }

        // Any tilt other than 0 or 180 turns off the first link-to point. The end of Update
        // applies the same rule again after re-enabling everything.
        if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
        {
            labObj.linkToPropertys[0].isEnable = false;
        }

        // Only when the menu is enabled and auto-controlled. Each non-hidden slot is set enabled
        // and then set to 0 when any blocking condition holds, so the last matching check decides
        // nothing extra.
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.chemContainer.isMiFeng) labObj.labMenu.iMenuState[0] = 0;
                if (labObj.labRongQi.isTalmeRel) labObj.labMenu.iMenuState[0] = 0;
                if (labObj.labRongQi.isDaoZhi) labObj.labMenu.iMenuState[0] = 0;
                if (labObj.linkedBys.Count > 0) labObj.labMenu.iMenuState[0] = 0;
                if (labObj.linkedTos.Count > 1) labObj.labMenu.iMenuState[0] = 0;
                // A single link-to blocks slot 0 unless its type is "chm_chu_shi_guan"; more than
                // one link-to always blocks it.
                if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "chm_chu_shi_guan") labObj.labMenu.iMenuState[0] = 0;
            }
            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.labRongQi.isDaoZhi || labObj.labRongQi.isTalmeRel) labObj.labMenu.iMenuState[1] = 0;
            }
            if (labObj.labMenu.iMenuState[2] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.linkedTos.Count > 1) labObj.labMenu.iMenuState[2] = 0;
                if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "chm_chu_shi_guan") labObj.labMenu.iMenuState[2] = 0;
            }
        }

        // isTalmeRel pins forceDeg at 180 without forcing. Otherwise, unless shaking, only the
        // requested tilts 0, -45 and -95 are enforced.
        if (labObj.labRongQi.isTalmeRel)
        {
            labObj.labRongQi.isForceDeg = false;
            labObj.labRongQi.forceDeg = 180;
        }
        else if (!labObj.labRongQi.isZhenDang)
        {
            // The tilt is reapplied only when forceDeg is off by more than 1 degree. A request of
            // -45 with forceDeg 0 rotates once; next frame the difference is 0, so nothing
            // happens.
            if ((labObj.intDates[0] == 0 && Mathf.Abs(labObj.labRongQi.forceDeg - 0) > 1)
                || (labObj.intDates[0] == -45 && Mathf.Abs(labObj.labRongQi.forceDeg - (-45)) > 1)
                || (labObj.intDates[0] == -95 && Mathf.Abs(labObj.labRongQi.forceDeg - (-95)) > 1))
            {
                labObj.labRongQi.isForceDeg = true;
                labObj.labRongQi.forceDeg = labObj.intDates[0];

                // The pivot is halfway up talmeRelPoint in local space, computed before rotating.
                // The current z tilt is undone about it, the rotation is reset, and the object is
                // turned to the target about the same point, so the position moves with the pivot
                // arc.
                Vector3 ptLocal = new Vector3(0, labObj.labRongQi.talmeRelPoint.y / 2, 0);
                Vector3 ptA = gameObject.transform.TransformPoint(ptLocal);
                labObj.gmeObj.transform.RotateAround(ptA, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
                labObj.gmeObj.transform.rotation = Quaternion.identity;
                labObj.gmeObj.transform.RotateAround(ptA, Vector3.forward, labObj.intDates[0]);
            }
        }

        // Held at -95 with nothing linked on top and not in isTalmeRel, the liquid is cleared on
        // every frame.
        if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.forceDeg == -95 && labObj.linkedBys.Count == 0)
        {
            labObj.chemContainer.ClearLiquid();
        }

        // Drawing runs after all level, capacity and tilt updates of this frame, so the meshes
        // show the current state.
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
        if (labObj.chemContainer.isMiFeng)
        {
            psParticleSteam.Stop();
        }
        else
        {
            labObj.labRongQi.DrawZhengQi(psParticleSteam);
        }

        // Called with 0 each frame, after the drawing calls.
        labObj.labRongQi.DealTalmeRel(labObj, 0);//处理清倒
        labObj.labRongQi.DealYiChu(labObj);

        // While on layer "beijing" during a mouse press, physics is paused: gravity is off, the
        // body is put to sleep and its velocity is zeroed. Otherwise the configured flags are
        // restored, the body is woken and only vertical velocity is kept.
        if (gameObject.layer == LayerMask.NameToLayer("beijing") && Lab3D.mouseState == MouseState.MouseDown)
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

        // Shadows are on if the global flag is set or the object is on layer "beijing", and off
        // otherwise; isCastShadows is not consulted.
        if (Lab3D.isAlwaysShowShadow)
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else if (gameObject.layer == LayerMask.NameToLayer("beijing"))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        if (labObj.labRongQi.isZhenDang && !isShaking)
        {
            // A shake starts only with nothing linked on top and at most one link-to of type
            // "chm_chu_shi_guan". Otherwise the request is dropped.
            if (labObj.linkedBys.Count == 0 && (labObj.linkedTos.Count == 0 || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == "chm_chu_shi_guan")))
            {
                backupPosition = gameObject.transform.position;
                backupeulerAngles = gameObject.transform.eulerAngles;
                // The pivot sits above the object by the size number × 0.0075: "25ml" gives 0.1875
                // and "50ml" gives 0.375.
                Vector3 shakePosition = gameObject.transform.position + new Vector3(0, float.Parse(mlType.Substring(0, 2)) * 0.0075f, 0);
                gmeShake = Instantiate(Resources.Load("zhenDangRoot"), shakePosition, Quaternion.identity) as GameObject;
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

        // After lifeTimeZD seconds the pose is restored and the pivot destroyed. The object was
        // unparented at the end of the previous frame, so it survives the Destroy.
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
                // Reparents for this frame and swings the pivot between minRadZD and maxRadZD,
                // reversing at each end. Zero local angles then make the object take the pivot's
                // world rotation, and it is unparented again. Speed 90 at deltaTime 0.02 gives 1.8
                // degrees per frame.
                gameObject.transform.parent = gmeShake.transform;
                if (labObj.labRongQi.boolZD)
                {
                    // An angle above 180 is negated to keep it in the signed range.
                    if (labObj.labRongQi.currentRadZD > 180)
                    {
                        labObj.labRongQi.currentRadZD = -labObj.labRongQi.currentRadZD;
                    }
                    if (labObj.labRongQi.currentRadZD < labObj.labRongQi.maxRadZD)
                    {
                        labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
                        gmeShake.transform.eulerAngles = new Vector3(0, 0, labObj.labRongQi.currentRadZD);
                    }
                    else
                    {
                        labObj.labRongQi.boolZD = false;
                        labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
                        gmeShake.transform.eulerAngles = new Vector3(0, 0, labObj.labRongQi.currentRadZD);
                    }
                }
                else
                {
                    if (labObj.labRongQi.currentRadZD > labObj.labRongQi.minRadZD)
                    {
                        labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
                        gmeShake.transform.eulerAngles = new Vector3(0, 0, labObj.labRongQi.currentRadZD);
                    }
                    else
                    {
                        labObj.labRongQi.boolZD = true;
                        labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
                        gmeShake.transform.eulerAngles = new Vector3(0, 0, labObj.labRongQi.currentRadZD);
                    }
                }
                gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
                gameObject.transform.parent = null;
            }
        }

        // During isTalmeRel or a shake, every link-by point and every link-to point except
        // "chm_chu_shi_guan" is disabled. Otherwise all are re-enabled and the tilt rule is
        // applied again.
        if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
        {
            foreach (Lab3D.LinkByProperty item in labObj.linkByPropertys)
            {
                item.isEnable = false;
            }
            foreach (Lab3D.LinkToProperty item in labObj.linkToPropertys)
            {
                if (item.linkType != "chm_chu_shi_guan")
                {
                    item.isEnable = false;
                }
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
            {
                labObj.linkToPropertys[0].isEnable = false;
            }
        }
    }

    public void UpdateLinkByPropertys()
    {
        // Keeps link-by point 0 on the mouth child, if that child was found.
        if (linkByCenterShiGuanKou != null) labObj.linkByPropertys[0].position = linkByCenterShiGuanKou.transform.position;
    }

    public void UpdateLinkToPropertys()
    {
        // Link-to points 0, 1 and 3 follow the linkToCenter child; point 2 follows the object's
        // own origin.
        labObj.linkToPropertys[0].position = linkToCenter.transform.position;
        labObj.linkToPropertys[1].position = linkToCenter.transform.position;
        labObj.linkToPropertys[2].position = gameObject.transform.position;
        labObj.linkToPropertys[3].position = linkToCenter.transform.position;
    }

    public void UpdateTransFormForLink()
    {
    }

}
