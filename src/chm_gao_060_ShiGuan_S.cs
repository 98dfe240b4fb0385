/*
 * Drives one container object in the 3D lab scene. Awake reads the GameObject's name prefix to
 * pick a size variant, renames the object with a global counter, and registers a LabObjectChem
 * holding its movement limits, link points and an 11-entry menu. Start fills the LabRongQi profile
 * tables used for drawing contents and particles, scaled by ratios taken from the body's scale and
 * the variant's capacity. Each Update recomputes the sealed flag, menu states and tilt, redraws
 * the contents and runs an optional shake. It then re-syncs link points, snaps to linked objects
 * and clamps position and velocity. Trigger callbacks attach the object at a fixed tilt to a
 * GanZao-rooted object, which LateUpdate then follows through a stored offset, and intDates[0]
 * carries the commanded tilt in degrees through all of these paths.
 */
using UnityEngine;
using UnityEngine.Rendering;

public partial class chm_gao_060_ShiGuan_S : MonoBehaviour
{
    /// <summary>
    /// Child whose name starts with GuanTi; its local scale feeds initMeshScaleX and
    /// initMeshScaleY, and Update switches its renderer's shadow mode every frame.
    /// </summary>
    private GameObject gmeBody;
    /// <summary>
    /// Attachment point for the TieJia and TieJiaJia link-to entries; UpdateTransFormForLink
    /// subtracts its world-space offset so that this point, not the pivot, lands on the partner.
    /// </summary>
    private GameObject linkToCenter;
    /// <summary>
    /// Point whose world position is copied into both link-by properties and compared against
    /// DaoGuanSai objects in the sealed check.
    /// </summary>
    private GameObject linkByCenterShiGuanKou;
    /// <summary>
    /// Attachment point for the KongWan link, used in the same way that linkToCenter is used for
    /// the other link types.
    /// </summary>
    private GameObject hitPoint;

    /// <summary>
    /// Temporary pivot instantiated from the ShakeCenter resource while shaking; the object is
    /// reparented under it to swing around it, and it is destroyed when the shake ends.
    /// </summary>
    private GameObject gmeShake;

    private GameObject gmeLiquidMesh;
    /// <summary>
    /// Ratios of the body's local x and y scale to 0.024 and 0.02146; every x and y length in the
    /// Start tables is multiplied by one of them.
    /// </summary>
    private float initMeshScaleX;
    private float initMeshScaleY;
    /// <summary>
    /// Capacity relative to the largest variant, fml / 98.125: ShiGuanA gives 6.28 / 98.125 ≈ 0.064
    /// and BinD gives exactly 1.
    /// </summary>
    private float initmlScale;
    private GameObject gmeGasMesh;
    private GameObject gmeSolidMesh;
    private GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Ten granule meshes found as children named KeLi0 through KeLi9 and passed by ref to DrawAll.
    /// </summary>
    private GameObject[] gmeSolidMeshKeLi;

    private GameObject gmePSQiPaoTypeA;
    private GameObject gmePSQiPaoTypeB;
    public ParticleSystem psParticleSteam;
    private GameObject gmePSChenDianTypeA;
    private GameObject gmePSChenDianTypeB;
    private LabObjectChem labObj;
    /// <summary>
    /// Size code set from the name prefix; Update parses its first two characters as a number to
    /// place the shake pivot, so each code starts with two digits.
    /// </summary>
    private string mlType;
    private float fml;
    /// <summary>
    /// Margin taken off the desktop x and z bounds in the position limits; every variant uses 0.03.
    /// </summary>
    private float halfR;

    /// <summary>
    /// Time.time when the current shake began; the shake stops once lifeTimeZD seconds have passed.
    /// </summary>
    private float startTimeZD;
    private bool isShaking;
    /// <summary>
    /// Transform saved before a shake and restored when it ends, undoing the motion given by the
    /// pivot.
    /// </summary>
    private Vector3 backupPosition, backupeulerAngles;
    /// <summary>
    /// Offset from the touching collider's object, captured when the object snaps; LateUpdate adds
    /// it to that object's position every frame so this object follows it.
    /// </summary>
    private Vector3 offset;

    /// <summary>
    /// Set by the trigger snap and cleared when a drag releases it in Update; while set, the object
    /// follows gmeShaoBei and menu slot 2 is disabled.
    /// </summary>
    private bool isInShaoBei;
    private GameObject gmeShaoBei;
    /// <summary>
    /// Checked on release: the snap is only undone while this is null or inactive.
    /// </summary>
    public GameObject gmeClock;

    /// <summary>
    /// Localized text shown when a shake is refused because the first linked-by object is
    /// XiangPiSai.
    /// </summary>
    private string strHint;
    /// <summary>
    /// The counter value consumed in Awake, used again in Start to build the localized display
    /// name.
    /// </summary>
    private int number;

    void Awake()
    {
        Rigidbody rb;
        Lab3D.LinkByProperty linkByPropertys;
        Lab3D.LinkToProperty linkToPropertys;

        gmeBody = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "GuanTi");
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "PSQiPaoTypeA");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "PSQiPaoTypeB");
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "PSChenDianTypeA");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "PSChenDianTypeB");
        linkToCenter = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "ZhongXinQiXingDianZhongXin");
        linkByCenterShiGuanKou = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "ZhongXinQiXingDianYouHuaCai");
        hitPoint = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "HitPoint");

        // Each prefix picks a size code and a capacity, and renames the object with
        // Lab3D.ObjNameNO after incrementing it, so instances get distinct names. For example,
        // with the counter at 7, ShiGuanB becomes ShiGuanB_7 and the counter moves to 8. If no
        // prefix matches, mlType stays null and fml stays 0.
        if (this.gameObject.name.StartsWith("ShiGuanA"))
        {
            mlType = "06A";
            fml = 6.28f;
            this.gameObject.name = "ShiGuanA_" + Lab3D.ObjNameNO++;
        }
        else if (this.gameObject.name.StartsWith("ShiGuanB"))
        {
            mlType = "10B";
            fml = 10.85f;
            this.gameObject.name = "ShiGuanB_" + Lab3D.ObjNameNO++;
        }
        else if (this.gameObject.name.StartsWith("ShiGuanC"))
        {
            mlType = "21C";
            fml = 21.2f;
            this.gameObject.name = "ShiGuanC_" + Lab3D.ObjNameNO++;
        }
        else if (this.gameObject.name.StartsWith("BoLiChen"))
        {
            mlType = "36D";
            fml = 36.6f;
            this.gameObject.name = "BoLiChen_" + Lab3D.ObjNameNO++;
        }
        else if (this.gameObject.name.StartsWith("BinC"))
        {
            mlType = "50E";
            fml = 50.24f;
            this.gameObject.name = "BinC_" + Lab3D.ObjNameNO++;
        }
        else if (this.gameObject.name.StartsWith("BinD"))
        {
            mlType = "98F";
            fml = 98.125f;
            this.gameObject.name = "BinD_" + Lab3D.ObjNameNO++;
        }

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "LiquidMesh");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "GasMesh");
        // These ratios read gmeBody, so they depend on a GuanTi child having been found above.
        initMeshScaleX = gmeBody.transform.localScale.x / 0.024f;
        initMeshScaleY = gmeBody.transform.localScale.y / 0.02146f;
        initmlScale = fml / 98.125f;
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "SolidMesh");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "SolidMeshFenMo");

        if (gmeSolidMeshKeLi == null)
            gmeSolidMeshKeLi = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(this.gameObject, string.Concat("KeLi", i));
        }

        labObj = new LabObjectChem();
        labObj.gmeObj = this.gameObject;
        labObj.name = this.gameObject.name;
        // ObjNameNO - 1 is the value the rename just used, so the display name and number match
        // the name suffix; Start replaces this name with a localized one.
        labObj.showName = "ShiGuan" + (Lab3D.ObjNameNO - 1);
        number = Lab3D.ObjNameNO - 1;
        labObj.parentName = "";
        // Back reference so the container can reach its owning lab object.
        labObj.chemContainer.labObj = labObj;

        // Maps the size code to the prefab name and type; a null or unknown code falls to default,
        // logs an error and leaves halfR at 0.
        switch (mlType)
        {
            case "06A":
                labObj.prefabName = "ShiGuanA";
                labObj.type = "ShiGuan_A";
                halfR = 0.03f;
                break;
            case "10B":
                labObj.prefabName = "ShiGuanB";
                labObj.type = "ShiGuan_B";
                halfR = 0.03f;
                break;
            case "21C":
                labObj.prefabName = "ShiGuanC";
                labObj.type = "ShiGuan_C";
                halfR = 0.03f;
                break;
            case "36D":
                labObj.prefabName = "ShiGuanD";
                labObj.type = "ShiGuan_D";
                halfR = 0.03f;
                break;
            case "50E":
                labObj.prefabName = "ShiGuanE";
                labObj.type = "ShiGuan_E";
                halfR = 0.03f;
                break;
            case "98F":
                labObj.prefabName = "ShiGuanF";
                labObj.type = "ShiGuan_F";
                halfR = 0.03f;
                break;
            default:
                Debug.LogError("Unknown ShiGuan type");
                break;
        }

        // Spawn transform stored as the reset state; Start reapplies it.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = true;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;

        // Mass falls back to 1 when no Rigidbody is present.
        rb = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rb != null)
            labObj.mass = rb.mass;
        else
            labObj.mass = 1f;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // Position is clamped to the desktop box shrunk by halfR on x and z only; y uses the
        // desktop bounds unchanged.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);

        // X and y rotation are fixed at the minimum of 0 and z is left free, so the object can
        // only tilt about z; linear and angular velocity are fixed at zero on every axis.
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

        // Brush and XiaoHao share the same name prefix, range box and single-link cap.
        // UpdateLinkByPropertys moves both to linkByCenterShiGuanKou by index 0 and 1, so their
        // order here matters.
        linkByPropertys = new Lab3D.LinkByProperty();
        linkByPropertys.linkType = "Brush";
        linkByPropertys.linkNameSW = "ZhongXinQiXingDianYouHuaCai";
        linkByPropertys.maxLinkCount = 1;
        linkByPropertys.rangeMin.x = -0.02f;
        linkByPropertys.rangeMax.x = 0.02f;
        linkByPropertys.rangeMin.y = -0.05f;
        linkByPropertys.rangeMax.y = 0.03f;
        linkByPropertys.rangeMin.z = -0.02f;
        linkByPropertys.rangeMax.z = 0.02f;
        labObj.linkByPropertys.Add(linkByPropertys);

        linkByPropertys = new Lab3D.LinkByProperty();
        linkByPropertys.linkType = "XiaoHao";
        linkByPropertys.linkNameSW = "ZhongXinQiXingDianYouHuaCai";
        linkByPropertys.maxLinkCount = 1;
        linkByPropertys.rangeMin.x = -0.02f;
        linkByPropertys.rangeMax.x = 0.02f;
        linkByPropertys.rangeMin.y = -0.05f;
        linkByPropertys.rangeMax.y = 0.03f;
        linkByPropertys.rangeMin.z = -0.02f;
        linkByPropertys.rangeMax.z = 0.02f;
        labObj.linkByPropertys.Add(linkByPropertys);

        // Later code addresses link-to entries by index, so this order (TieJia 0, TieJiaJia 1,
        // JiaRe 2, KongWan 3) must match UpdateLinkToPropertys and the index-0 disabling in
        // Update.
        linkToPropertys = new Lab3D.LinkToProperty();
        linkToPropertys.linkType = "TieJia";
        linkToPropertys.linkNameSW = "ZhongXinQiXingDianZhongXin";
        linkToPropertys.position = this.gameObject.transform.position;
        linkToPropertys.yRevType = Lab3D.RevType.HuaDong;
        // The vertical sliding range grows with the size code, from ±0.04 for 06A to ±0.1 for 98F,
        // and both range pairs get the same values; an unmatched code leaves them unset.
        switch (mlType)
        {
            case "06A":
                linkToPropertys.rangeMin.y = -0.04f;
                linkToPropertys.rangeMax.y = 0.04f;
                linkToPropertys._rangeMin.y = -0.04f;
                linkToPropertys._rangeMax.y = 0.04f;
                break;
            case "10B":
                linkToPropertys.rangeMin.y = -0.048f;
                linkToPropertys.rangeMax.y = 0.048f;
                linkToPropertys._rangeMin.y = -0.048f;
                linkToPropertys._rangeMax.y = 0.048f;
                break;
            case "21C":
                linkToPropertys.rangeMin.y = -0.06f;
                linkToPropertys.rangeMax.y = 0.06f;
                linkToPropertys._rangeMin.y = -0.06f;
                linkToPropertys._rangeMax.y = 0.06f;
                break;
            case "36D":
                linkToPropertys.rangeMin.y = -0.072f;
                linkToPropertys.rangeMax.y = 0.072f;
                linkToPropertys._rangeMin.y = -0.072f;
                linkToPropertys._rangeMax.y = 0.072f;
                break;
            case "50E":
                linkToPropertys.rangeMin.y = -0.08f;
                linkToPropertys.rangeMax.y = 0.08f;
                linkToPropertys._rangeMin.y = -0.08f;
                linkToPropertys._rangeMax.y = 0.08f;
                break;
            case "98F":
                linkToPropertys.rangeMin.y = -0.1f;
                linkToPropertys.rangeMax.y = 0.1f;
                linkToPropertys._rangeMin.y = -0.1f;
                linkToPropertys._rangeMax.y = 0.1f;
                break;
        }
        linkToPropertys.ryRevType = 1;
        linkToPropertys.ry = 0f;
        linkToPropertys.isCheckByColliderTrigger = true;
        labObj.linkToPropertys.Add(linkToPropertys);

        linkToPropertys = new Lab3D.LinkToProperty();
        linkToPropertys.linkType = "TieJiaJia";
        linkToPropertys.linkNameSW = "ZhongXinQiXingDianZhongXin";
        linkToPropertys.position = this.gameObject.transform.position;
        linkToPropertys.yRevType = Lab3D.RevType.HuaDong;
        // Same per-size sliding ranges as the TieJia entry above.
        switch (mlType)
        {
            case "06A":
                linkToPropertys.rangeMin.y = -0.04f;
                linkToPropertys.rangeMax.y = 0.04f;
                linkToPropertys._rangeMin.y = -0.04f;
                linkToPropertys._rangeMax.y = 0.04f;
                break;
            case "10B":
                linkToPropertys.rangeMin.y = -0.048f;
                linkToPropertys.rangeMax.y = 0.048f;
                linkToPropertys._rangeMin.y = -0.048f;
                linkToPropertys._rangeMax.y = 0.048f;
                break;
            case "21C":
                linkToPropertys.rangeMin.y = -0.06f;
                linkToPropertys.rangeMax.y = 0.06f;
                linkToPropertys._rangeMin.y = -0.06f;
                linkToPropertys._rangeMax.y = 0.06f;
                break;
            case "36D":
                linkToPropertys.rangeMin.y = -0.072f;
                linkToPropertys.rangeMax.y = 0.072f;
                linkToPropertys._rangeMin.y = -0.072f;
                linkToPropertys._rangeMax.y = 0.072f;
                break;
            case "50E":
                linkToPropertys.rangeMin.y = -0.08f;
                linkToPropertys.rangeMax.y = 0.08f;
                linkToPropertys._rangeMin.y = -0.08f;
                linkToPropertys._rangeMax.y = 0.08f;
                break;
            case "98F":
                linkToPropertys.rangeMin.y = -0.1f;
                linkToPropertys.rangeMax.y = 0.1f;
                linkToPropertys._rangeMin.y = -0.1f;
                linkToPropertys._rangeMax.y = 0.1f;
                break;
        }
        linkToPropertys.ryRevType = 1;
        linkToPropertys.ry = 0f;
        linkToPropertys.isCheckByColliderTrigger = true;
        labObj.linkToPropertys.Add(linkToPropertys);

        // JiaRe and KongWan use fixed-point behaviour on all three axes with a zero range; only
        // KongWan is detected through the collider trigger.
        linkToPropertys = new Lab3D.LinkToProperty();
        linkToPropertys.linkType = "JiaRe";
        linkToPropertys.linkNameSW = "TCBoxA";
        linkToPropertys.position = this.gameObject.transform.position;
        linkToPropertys.xRevType = Lab3D.RevType.DingDian;
        linkToPropertys.yRevType = Lab3D.RevType.DingDian;
        linkToPropertys.zRevType = Lab3D.RevType.DingDian;
        linkToPropertys.rangeMin = new Vector3(0, 0, 0);
        linkToPropertys.isCheckByColliderTrigger = false;
        labObj.linkToPropertys.Add(linkToPropertys);

        linkToPropertys = new Lab3D.LinkToProperty();
        linkToPropertys.linkType = "KongWan";
        linkToPropertys.linkNameSW = "TCBoxA";
        linkToPropertys.position = this.gameObject.transform.position;
        linkToPropertys.xRevType = Lab3D.RevType.DingDian;
        linkToPropertys.yRevType = Lab3D.RevType.DingDian;
        linkToPropertys.zRevType = Lab3D.RevType.DingDian;
        linkToPropertys.rangeMin = new Vector3(0, 0, 0);
        linkToPropertys.isCheckByColliderTrigger = true;
        labObj.linkToPropertys.Add(linkToPropertys);

        Lab3D.AddTCBoxA(labObj, "TCBoxA");
        // intDates[0] is the commanded tilt in degrees and starts upright at 0; Update, the
        // trigger snap and the menu rules all read it.
        labObj.intDates.Add(0);

        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        // The menu offset scales with the body's x ratio: a body at x scale 0.024 gives 30 on both
        // axes.
        labObj.labMenu.menuPosition = new Vector3(30 * initMeshScaleX, 30 * initMeshScaleX, 0);
        // Slots 3, 5, 6, 7 and 8 start hidden, and Update only recalculates slots that are not
        // hidden, so these stay as set here.
        labObj.labMenu.iCount = 11;
        labObj.labMenu.strMenu = new string[11];
        labObj.labMenu.iMenuState = new int[11];
        labObj.labMenu.strMenu[0] = "ShowYinCang";
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[1] = "AddCapacity";
        labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[2] = "SubCapacity";
        labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[3] = "WeiJian";
        labObj.labMenu.iMenuState[3] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[4] = "ZhouXuan";
        labObj.labMenu.iMenuState[4] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[5] = "QieHuan";
        labObj.labMenu.iMenuState[5] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[6] = "FanZhuan";
        labObj.labMenu.iMenuState[6] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[7] = "";
        labObj.labMenu.iMenuState[7] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[8] = "";
        labObj.labMenu.iMenuState[8] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[9] = "HuiFu";
        labObj.labMenu.iMenuState[9] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[10] = "ClearAll";
        labObj.labMenu.iMenuState[10] = LabMenu.MENU_STATE_ENABLE;

        labObj.settingDialogName = "GasContainerSetting";

        // Registering in Lab3D.labObjs during Awake makes the object findable before any Start
        // runs.
        Lab3D.labObjs.Add(labObj);
    }

    private void Start()
    {
        // Replaces the Awake display name with the localized word plus the stored number.
        labObj.showName = Lab3D.languagesDic["ShiGuan"] + number;
        strHint = Lab3D.languagesDic["ShiGuanFull"];
        // psParticleSteam is public and is not looked up here, so it must be assigned before
        // Start.
        psParticleSteam.Stop();

        labObj.labRongQi.HRCount = 10; //横杠数目
        labObj.labRongQi.degStep = 3; //横杠转动角度间隔
        labObj.labRongQi.HRStep = new float[,] //{ step;yRotateValue}
        {
            {0.002f * initMeshScaleY, 0.0031f * initMeshScaleX},
            {0.003f * initMeshScaleY, 0.0062f * initMeshScaleX},
            {0.004f * initMeshScaleY, 0.0075f * initMeshScaleX},
            {0.005f * initMeshScaleY, 0.0085f * initMeshScaleX},
            {0.006f * initMeshScaleY, 0.00935f * initMeshScaleX},
            {0.007f * initMeshScaleY, 0.01f * initMeshScaleX},
            {0.008f * initMeshScaleY, 0.0106f * initMeshScaleX},
            {0.009f * initMeshScaleY, 0.0111f * initMeshScaleX},
            {0.01f * initMeshScaleY, 0.0113f * initMeshScaleX},
            {0.1991f * initMeshScaleY, 0.0113f * initMeshScaleX}
        };

        // Called after HRStep is filled and before the HV, QD and solid tables below are set.
        labObj.labRongQi.CreatInitMesh(true, true, true);

        labObj.labRongQi.HVCount = 2;
        // Pairs heights with volumes: 0 at the bottom and 98 × initmlScale at 0.198 ×
        // initMeshScaleY, so BinD tops out at 98 and ShiGuanA at about 6.27.
        labObj.labRongQi.HVStep = new float[,]
        {
            {0.001f * initMeshScaleY, 0f}, {0.198f * initMeshScaleY, 98f * initmlScale}
        };

        labObj.labRongQi.QDCount = 6; //柱形数目
        // The first column falls from 90 to 30 while the second rises from 0 to 98 × initmlScale,
        // scaled by capacity the same way as HVStep.
        labObj.labRongQi.QDStep = new float[,]
        {
            {90.0f, 0.0f, 0.0f},
            {85.0f, 30.0f * initmlScale, 0.0f},
            {80.0f, 60.0f * initmlScale, 0.0f},
            {75.0f, 80.0f * initmlScale, 0.0f},
            {70.0f, 90.0f * initmlScale, 0.0f},
            {30.0f, 98.0f * initmlScale, 0.0f}
        };

        labObj.labRongQi.QDSolidCount = 3; //柱形数目
        labObj.labRongQi.QDSolidStep = new float[,] //{ y高度；z为x移动值}
        {
            {-95.1f, 0.0115f * initMeshScaleX}, {0f, 0f},
            {95.1f, -0.0115f * initMeshScaleX}
        };

        // Update also uses half of this point's y as the pivot height for tilting.
        labObj.labRongQi.talmeRelPoint = new Vector2(-0.0111f * initMeshScaleX, 0.1991f * initMeshScaleY);
        labObj.labRongQi.yBottomQD = 0.002f * initMeshScaleY;
        labObj.labRongQi.maxHeightQD = 0.25f * initMeshScaleY;
        labObj.labRongQi.SQXb2 = 0.2f;

        labObj.labRongQi.daoGuanAxisMin = new Vector3(0f, 0.002f * initMeshScaleY, 0.0f);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0f, 0.1988f * initMeshScaleY, 0.0f);
        labObj.labRongQi.daoGuanAxisR = 0.009f * initMeshScaleX;

        // Maximum volume is the last HVStep volume times 1e-6, so it must be read after HVStep is
        // set; for BinD this is 98 × 1e-6 = 9.8e-5. initGasDX runs after it.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-06f;
        LabRongQi.initGasDX(labObj.chemContainer);

        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0f, 0.001f, 0f);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0f, 0.001f, 0f);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0.0f, 0.01f, 0.0f);
        labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0.0f, 0.01f, 0.0f);

        // Each of the four particle systems comes from a child found in Awake. Its emission and
        // shape modules are cached in labObj.labRongQi and the system is stopped, so nothing emits
        // until the drawing calls start it.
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

        // Restores the spawn transform: rotation is reset to identity and then rotated by the
        // stored Euler angles.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // isRigidbody is set true in Awake, so this assumes a Rigidbody component is present.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // Clamps to the limits from Awake before link points are first synced.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // Runs one Update immediately so contents and links are drawn before the first frame.
        Update();
    }

    private void OnTriggerEnter(Collider other)
    {
        // Colliders on the Particles layer are tracked in gmeLinkByColliders until OnTriggerExit
        // removes them.
        if (other.gameObject.layer == LayerMask.NameToLayer("Particles"))
        {
            labObj.gmeLinkByColliders.Add(other.gameObject);
        }
    }

    private void OnTriggerStay(Collider other)
    {
        GameObject name;

        // Looks up the touching collider's root with the helper, called with argument 1, and
        // reacts only to roots whose names start with GanZao.
        name = Lab3D.GetRootGameObjectFormChild(other.gameObject, 1);
        if (!name.name.StartsWith("GanZao")) return;
        // Skips when two or more links already exist, while this object is being dragged, or when
        // it is already tilted: Unity reports a local z of -30 as 330, and -45 is another fixed
        // tilt.
        if (labObj.linkedTos.Count >= 2) return;
        if (Lab3D.mouseState == MouseState.MouseDown && gameObject.layer == LayerMask.NameToLayer("Ignore Raycast")) return;
        if (transform.localEulerAngles.z == 330 || labObj.intDates[0] == -45) return;

        isInShaoBei = true;
        // Snaps to a fixed offset from the root and tilts to -30 degrees, forcing LabRongQi to
        // draw at that angle and to redraw everything. The collider becomes a trigger, so it no
        // longer collides physically.
        transform.position = name.transform.position + new Vector3(-0.019f, 0.0031f, 0f);
        transform.localEulerAngles = new Vector3(0, 0, -30);
        labObj.labRongQi.forceDeg = -30f;
        labObj.intDates[0] = -30;
        labObj.labRongQi.isForceDeg = true;
        labObj.labRongQi.isReDrawAll = true;
        labObj.labRongQi.parentLabObj = Lab3D.FindLabObjectByGameObject(name) as LabObjectChem;
        transform.GetComponent<Collider>().isTrigger = true;
        // The offset is measured from the collider's own object, the same object stored in
        // gmeShaoBei, which LateUpdate follows.
        offset = transform.position - other.transform.position;
        gmeShaoBei = other.gameObject;
    }

    private void OnTriggerExit(Collider other)
    {
        int index;

        if (other.gameObject.layer == LayerMask.NameToLayer("Particles"))
        {
            // Only the first matching entry is removed, so a collider added twice needs two exits.
            for (index = 0; index < labObj.gmeLinkByColliders.Count; ++index)
            {
                if (labObj.gmeLinkByColliders[index] == other.gameObject)
                {
                    labObj.gmeLinkByColliders.RemoveAt(index);
                    break;
                }
            }
        }
    }

    private void LateUpdate()
    {
        int index;
        // While attached, if ShowLine.UseObj is the followed object, the links of every Kb-type
        // link-to property are removed. The position is then reset from the followed object plus
        // the offset, after Update has moved things.
        if (isInShaoBei)
        {
            if (ShowLine.UseObj == gmeShaoBei)
            {
                for (index = 0; index < labObj.linkToPropertys.Count; ++index)
                {
                    if (labObj.linkToPropertys[index].linkType == "Kb")
                    {
                        Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[index]);
                    }
                }
            }
            transform.position = gmeShaoBei.transform.position + offset;
        }

        // Each particle system is adjusted against labObj using its child's local position; the
        // last argument is 0 for the two QiPao systems, and 1 and 2 for ChenDianTypeA and
        // ChenDianTypeB.
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
    }

    private void Update()
    {
        int index;
        LabObject linkByObj;
        Rigidbody rb;
        Vector3 pointCenter;
        Vector3 rotatePoint;
        Vector3 shakePosition;

        // With more than one link, any JiaRe link among them forces the local rotation upright
        // every frame.
        if (labObj.linkedTos.Count > 1)
        {
            for (index = 0; index < labObj.linkedTos.Count; ++index)
            {
                if (labObj.linkedTos[index].linkType == "JiaRe")
                {
                    transform.localEulerAngles = new Vector3(0, 0, 0);
                }
            }
        }

        // The sealed flag is rebuilt every frame and stays false unless a linked-by object closes
        // the mouth. A DaoGuanSai object counts only if it has links of its own and sits within
        // 0.001 of linkByCenterShiGuanKou. The loop stops at the first DaoGuanSai whether or not
        // it seals, and any XiangPiSai met before that seals.
        labObj.chemContainer.isMiFeng = false;
        for (index = 0; index < labObj.linkedBys.Count; ++index)
        {
            linkByObj = Lab3D.FindLabObjectByGuid(labObj.linkedBys[index].linkByGuid);
            if (linkByObj.name.StartsWith("DaoGuanSai") && linkByObj.linkedBys.Count > 0)
            {
                if (Vector3.Distance(linkByCenterShiGuanKou.transform.position, linkByObj.gmeObj.transform.position) < 0.001f)
                {
                    labObj.chemContainer.isMiFeng = true;
                }
                break;
            }
            if (linkByObj.name.StartsWith("XiangPiSai"))
            {
                labObj.chemContainer.isMiFeng = true;
            }
        }

        // The TieJia entry (index 0) stays usable only when intDates[0] is 0 or 180.
        if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
        {
            labObj.linkToPropertys[0].isEnable = false;
        }

        // Slots are recalculated only with auto control on and only when not hidden. Each starts
        // enabled (or 2), and any matching condition overwrites it with 0.
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            // Slot 3 drops to 0 when sealed, when isTalmeRel or isDaoZhi is set, when anything
            // links to this object, or when it has more than one link or a single non-Kb link.
            if (labObj.labMenu.iMenuState[3] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[3] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.chemContainer.isMiFeng) labObj.labMenu.iMenuState[3] = 0;
                if (labObj.labRongQi.isTalmeRel) labObj.labMenu.iMenuState[3] = 0;
                if (labObj.labRongQi.isDaoZhi) labObj.labMenu.iMenuState[3] = 0;
                if (labObj.linkedBys.Count > 0) labObj.labMenu.iMenuState[3] = 0;
                if (labObj.linkedTos.Count > 1) labObj.labMenu.iMenuState[3] = 0;
                if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "Kb") labObj.labMenu.iMenuState[3] = 0;
            }

            // Slots 5 and 6 start at 2 and drop to 0 when intDates[0] is already 0 (slot 5) or -45
            // (slot 6), or when more than one link exists.
            if (labObj.labMenu.iMenuState[5] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[5] = 2;
                if (labObj.intDates[0] == 0) labObj.labMenu.iMenuState[5] = 0;
                if (labObj.linkedTos.Count > 1) labObj.labMenu.iMenuState[5] = 0;
                if (labObj.linkedTos.Count == 2 && labObj.linkedTos[0].linkType != "Kb") labObj.labMenu.iMenuState[5] = 0;
            }

            if (labObj.labMenu.iMenuState[6] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[6] = 2;
                if (labObj.intDates[0] == -45) labObj.labMenu.iMenuState[6] = 0;
                if (labObj.linkedTos.Count > 1) labObj.labMenu.iMenuState[6] = 0;
                if (labObj.linkedTos.Count == 2 && labObj.linkedTos[0].linkType != "Kb") labObj.labMenu.iMenuState[6] = 0;
            }

            // Slot 1 stays enabled only while isDaoZhi or isTalmeRel is set.
            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel) labObj.labMenu.iMenuState[1] = 0;
            }

            // Slot 2 is disabled by any links other than a single Kb link, and while attached by
            // the trigger, which also closes an open menu.
            if (labObj.labMenu.iMenuState[2] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.linkedTos.Count > 1) labObj.labMenu.iMenuState[2] = 0;
                if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "Kb") labObj.labMenu.iMenuState[2] = 0;
                if (isInShaoBei)
                {
                    labObj.labMenu.iMenuState[2] = 0;
                    if (labObj.labMenu.isShowing) labObj.labMenu.isShowing = false;
                }
            }
        }

        // isTalmeRel releases the forced angle and parks forceDeg at 180. Otherwise, when not
        // shaking, the tilt is corrected whenever intDates[0] is 0, -45, -95 or 180 and forceDeg
        // is more than 1 degree away from it.
        if (labObj.labRongQi.isTalmeRel)
        {
            labObj.labRongQi.isForceDeg = false;
            labObj.labRongQi.forceDeg = 180f;
        }
        else if (!labObj.labRongQi.isZhenDang)
        {
            if ((labObj.intDates[0] == 0 && Mathf.Abs(labObj.labRongQi.forceDeg - 0f) > 1f) ||
                (labObj.intDates[0] == -45 && Mathf.Abs(labObj.labRongQi.forceDeg - -45f) > 1f) ||
                (labObj.intDates[0] == -95 && Mathf.Abs(labObj.labRongQi.forceDeg - -95f) > 1f) ||
                (labObj.intDates[0] == 180 && Mathf.Abs(labObj.labRongQi.forceDeg - 180f) > 1f))
            {
                labObj.labRongQi.isForceDeg = true;
                labObj.labRongQi.forceDeg = labObj.intDates[0];
                // The pivot lies on the local y axis at half of talmeRelPoint.y. The object is
                // first rotated back by its current z angle around that point, then its rotation
                // is reset, then it is rotated by intDates[0]. Going from 0 to -45, for instance,
                // swings both position and rotation 45 degrees clockwise about world z through
                // that point.
                pointCenter = new Vector3(0f, labObj.labRongQi.talmeRelPoint.y / 2f, 0f);
                rotatePoint = gameObject.transform.TransformPoint(pointCenter);
                labObj.gmeObj.transform.RotateAround(rotatePoint, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
                labObj.gmeObj.transform.rotation = Quaternion.identity;
                labObj.gmeObj.transform.RotateAround(rotatePoint, Vector3.forward, labObj.intDates[0]);
            }
        }

        // At -95 degrees, with nothing linked to it and isTalmeRel unset, the liquid is cleared on
        // every frame.
        if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.forceDeg == -95f && labObj.linkedBys.Count == 0)
        {
            labObj.chemContainer.ClearLiquid();
        }

        // Contents and particles are redrawn every frame; steam is stopped while sealed instead of
        // drawn.
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
        if (labObj.chemContainer.isMiFeng)
            psParticleSteam.Stop();
        else
            labObj.labRongQi.DrawZhengQi(psParticleSteam);
        labObj.labRongQi.DealTalmeRel(labObj, 0f);
        labObj.labRongQi.DealYiChu(labObj);

        rb = labObj.gmeObj.GetComponent<Rigidbody>();
        // While dragged (Ignore Raycast layer with the mouse down), physics is paused: gravity is
        // off, the body sleeps and its velocity is zeroed. Dragging also undoes a trigger snap
        // unless gmeClock is active, tilting back to 0, making the collider solid and clearing the
        // parent container.
        if (gameObject.layer == LayerMask.NameToLayer("Ignore Raycast") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (rb != null)
            {
                if (isInShaoBei && (gmeClock == null || !gmeClock.activeSelf))
                {
                    isInShaoBei = false;
                    transform.localEulerAngles = new Vector3(0, 0, 0);
                    labObj.intDates[0] = 0;
                    labObj.labRongQi.forceDeg = 0f;
                    labObj.labRongQi.isForceDeg = true;
                    labObj.labRongQi.isReDrawAll = true;
                    transform.GetComponent<Collider>().isTrigger = false;
                    labObj.labRongQi.parentLabObj = null;
                }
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

        // Shadows are always on when the global flag is set; otherwise they are on only while the
        // object is dragged.
        if (Lab3D.isAlwaysShowShadow)
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
        else if (gameObject.layer != LayerMask.NameToLayer("Ignore Raycast"))
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
        else
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;

        // A shake starts only when nothing links to this object and it has either no links or a
        // single Kb link. The pivot goes above the object by the first two digits of mlType ×
        // 0.0075, so 21C gives 21 × 0.0075 = 0.1575. Any other case cancels the request.
        if (labObj.labRongQi.isZhenDang && !isShaking)
        {
            if (labObj.linkedBys.Count == 0 &&
                (labObj.linkedTos.Count == 0 || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == "Kb")))
            {
                backupPosition = gameObject.transform.position;
                backupeulerAngles = gameObject.transform.eulerAngles;
                shakePosition = gameObject.transform.position + new Vector3(0f, float.Parse(mlType.Substring(0, 2)) * 0.0075f, 0f);
                gmeShake = Instantiate(Resources.Load("ShakeCenter"), shakePosition, Quaternion.identity) as GameObject;
                gameObject.transform.parent = gmeShake.transform;
                isShaking = true;
                startTimeZD = Time.time;
            }
            else
            {
                labObj.labRongQi.isZhenDang = false;
                isShaking = false;
                // The warning shows only when the first linked-by entry's name prefix is
                // XiangPiSai.
                if (labObj.linkedBys.Count > 0 && labObj.linkedBys[0].linkByNameSW == "XiangPiSai")
                {
                    WaringMessage._instance.ShowWarningMesssage(strHint, 0, 3f);
                }
            }
        }

        if (isShaking)
        {
            // After lifeTimeZD seconds the saved transform is restored and the pivot is destroyed.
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
                // Each frame the object is parented under the pivot, the pivot is rotated, the
                // object's local rotation is zeroed, and the object is unparented. Unparenting
                // keeps the world transform, so the object ends up swung around the pivot by
                // currentRadZD.
                gameObject.transform.parent = gmeShake.transform;
                // currentRadZD swings between minRadZD and maxRadZD at speedZD per second, with
                // boolZD holding the direction; a value above 180 is negated first.
                if (labObj.labRongQi.boolZD)
                {
                    if (labObj.labRongQi.currentRadZD > 180f)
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
                gmeShake.transform.eulerAngles = new Vector3(0f, 0f, labObj.labRongQi.currentRadZD);
                gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                gameObject.transform.parent = null;
            }
        }

        // While isTalmeRel is set or shaking, every link-by property and every non-Kb link-to
        // property is disabled. Otherwise all are re-enabled and the index-0 angle rule is applied
        // again, since re-enabling would undo the earlier check.
        if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
        {
            foreach (Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys)
            {
                linkByProperty.isEnable = false;
            }
            foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
            {
                if (linkToProperty.linkType != "Kb")
                {
                    linkToProperty.isEnable = false;
                }
            }
        }
        else
        {
            foreach (Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys)
            {
                linkByProperty.isEnable = true;
            }
            foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
            {
                linkToProperty.isEnable = true;
            }
            if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
            {
                labObj.linkToPropertys[0].isEnable = false;
            }
        }

        // Link points are synced before Lab3D.UpdateLinkTos reads them. The transform is then
        // snapped to links and clamped, and the points are synced again so they match the final
        // transform.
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
        // Both link-by entries take the mouth point's world position, addressed by the order they
        // were added in Awake.
        if (linkByCenterShiGuanKou != null)
        {
            labObj.linkByPropertys[0].position = linkByCenterShiGuanKou.transform.position;
        }
        labObj.linkByPropertys[1].position = linkByCenterShiGuanKou.transform.position;
    }

    public void UpdateLinkToPropertys()
    {
        // Indices 0 to 3 follow the order of Awake: TieJia and TieJiaJia use linkToCenter, JiaRe
        // uses the object's own position and KongWan uses hitPoint.
        labObj.linkToPropertys[0].position = linkToCenter.transform.position;
        labObj.linkToPropertys[1].position = linkToCenter.transform.position;
        labObj.linkToPropertys[2].position = gameObject.transform.position;
        labObj.linkToPropertys[3].position = hitPoint.transform.position;
        labObj.linkToPropertys[4].position = linkToCenter.transform.position;
    }

    // 更新配件相对与本物体的坐标关系
    public void UpdateTransFormForLink()
    {
        Vector3 eulerAngle;
        GameObject linkByObj;

        // Skipped while dragged, so links do not override the drag.
        if (gameObject.layer == LayerMask.NameToLayer("Ignore Raycast") && Lab3D.mouseState == MouseState.MouseDown) return;

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // Any non-Kb link makes the body kinematic and moves it to the partner's link-by
            // position plus the stored relative position.
            if (linkedTo.linkType != "Kb")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;

                // JiaRe places the pivot there directly. KongWan subtracts hitPoint's offset in
                // world space and copies the partner's Euler angles when z differs by more than 1
                // degree. Other types subtract linkToCenter's offset.
                if (linkedTo.linkType == "JiaRe")
                {
                    labObj.gmeObj.transform.position =
                        linkedTo.linkByProperty.position + linkedTo.relativePosition;
                }
                else if (linkedTo.linkType == "KongWan")
                {
                    labObj.gmeObj.transform.position =
                        linkedTo.linkByProperty.position + linkedTo.relativePosition -
                        gameObject.transform.TransformVector(hitPoint.transform.localPosition);

                    eulerAngle = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj.transform.eulerAngles;
                    if (Mathf.Abs(eulerAngle.z - transform.eulerAngles.z) > 1)
                    {
                        labObj.gmeObj.transform.eulerAngles = eulerAngle;
                    }
                }
                else
                {
                    labObj.gmeObj.transform.position =
                        linkedTo.linkByProperty.position + linkedTo.relativePosition -
                        gameObject.transform.TransformVector(linkToCenter.transform.localPosition);
                }
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer("Ignore Raycast") || labObj.linkedTos.Count == 1)
            {
                if (Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
                {
                    linkByObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(
                        labObj.gmeObj.transform.position.x,
                        labObj.gmeObj.transform.position.y,
                        linkByObj.transform.position.z);
                }
            }
        }
    }
}
