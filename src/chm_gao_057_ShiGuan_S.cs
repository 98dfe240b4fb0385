/*
 * Simulates one lab vessel: it is a Unity component that builds and keeps updating a LabObjectChem
 * record shared with Lab3D. Awake reads the capacity variant from the GameObject name prefix,
 * gives the object a unique name, and sets up motion limits, attachment points and a ten-entry
 * menu before registering it. Start fills the container's shape tables, scaled to the mesh, and
 * stops every particle system. Each Update recomputes seal state, menu states and forced tilt,
 * redraws contents, runs the shake animation, toggles links and moves the transform to follow its
 * links. LateUpdate follows a "shigguanKou_S" mouth the vessel has snapped into, and drives a
 * precipitate particle system from the moles of Cu(OH)2, Cu2O and CuO.
 */
using UnityEngine;

public partial class chm_gao_057_ShiGuan_S : MonoBehaviour
{
    /// <summary>
    /// Child objects found in Awake by name prefix. linkByCenterShiGuanKou and linkToCenter supply
    /// the world positions that the link properties are refreshed to every frame, and hitPoint is
    /// the anchor used for 平行 links.
    /// </summary>
    GameObject gmeBody, linkToCenter, linkByCenterShiGuanKou, hitPoint;//物体
    /// <summary>
    /// Temporary pivot created from a Resources prefab when shaking starts, and destroyed when it
    /// ends.
    /// </summary>
    GameObject gmeShake;

    GameObject gmeLiquidMesh;
    /// <summary>
    /// initMeshScaleX and initMeshScaleY compare the body's local scale with a 0.024 / 0.02146
    /// baseline, so a body at baseline scale gives 1. Every geometric value in Start is multiplied
    /// by them. initmlScale is fml/98.125, so the 50ml variant gets exactly 1 and the 10ml variant
    /// gets about 0.064.
    /// </summary>
    float initMeshScaleX, initMeshScaleY, initmlScale;
    GameObject gmeGasMesh;
    GameObject gmeSolidMesh, gmeSolidMeshFenMo;
    /// <summary>
    /// Sixty slots, but Awake fills only indices 0–9 ("keli0" to "keli9"). The remaining slots stay
    /// null when the array is passed to DrawAll.
    /// </summary>
    GameObject[] gmeSolidMeshKeLi = new GameObject[60];

    GameObject gmePSQiPaoTypeA;
    GameObject gmePSQiPaoTypeB;
    /// <summary>
    /// Public and assigned from outside. Start calls Stop on it without a null check, so it must be
    /// set before Start runs.
    /// </summary>
    public ParticleSystem psParticleSteam;

    GameObject gmePSChenDianTypeA;
    GameObject gmePSChenDianTypeB;

    /// <summary>
    /// The shared record through which Lab3D and LabRongQi see this vessel's pose, links, menu and
    /// chemistry.
    /// </summary>
    LabObjectChem labObj;//物体参数类对象
    /// <summary>
    /// Set from the name prefix, e.g. "10ml". Update parses its first two characters as a number to
    /// set the shake pivot height.
    /// </summary>
    string mlType;
    float fml;
    /// <summary>
    /// Inset from the desktop edges on x and z when the position limits are built. Every variant
    /// uses 0.03.
    /// </summary>
    float halfR;
    /// <summary>
    /// Time.time when the current shake started; it is compared against labRongQi.lifeTimeZD.
    /// </summary>
    float startTimeZD;
    bool isShaking = false;
    /// <summary>
    /// Pose saved when a shake starts and restored exactly when it ends.
    /// </summary>
    Vector3 backupPosition, backupeulerAngles;
    /// <summary>
    /// Position relative to the mouth collider, captured on snap and re-applied every LateUpdate so
    /// the vessel moves with it.
    /// </summary>
    Vector3 offset;
    /// <summary>
    /// Precipitate particle system found under "PS_ChenDian". myShape is its shape module, whose
    /// scale LateUpdate changes.
    /// </summary>
    ParticleSystem ps;
    ParticleSystem.ShapeModule myShape;
    /// <summary>
    /// Last seen value of labRongQi.isTalmeRel. A change clears the precipitate particles because
    /// particle size and shape switch.
    /// </summary>
    bool lastState;
    bool isInShaoBei;
    GameObject gmeShaoBei;
    string strHint;
    /// <summary>
    /// Counter value assigned in Awake, reused in Start to build the localized display name.
    /// </summary>
    int number;
    /// <summary>
    /// timer accumulates seconds while Cu2O or CuO is present. color is the blend from blue toward
    /// the product colour that PSXiuZheng applies.
    /// </summary>
    float timer;
    Color color;
    /// <summary>
    /// Substance indices refreshed every LateUpdate; -1 means the substance is absent from the
    /// container.
    /// </summary>
    int indexCuOH;
    int indexCu2O;
    int indexCuO;
    /// <summary>
    /// Moles represented by one particle: 0.00001 normally, 0.000001 while isTalmeRel. A smaller
    /// value gives ten times more particles for the same amount.
    /// </summary>
    float size = 0.00001f;
    /// <summary>
    /// lastV is the liquid volume at the last redraw mark. isReDrawPS asks PSXiuZheng to kill half
    /// of the particles on its next pass.
    /// </summary>
    float lastV;
    bool isReDrawPS;

    void Awake()
    {
        // Cached once. LateUpdate and PSXiuZheng use this system every frame.
        ps = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS_ChenDian").GetComponent<ParticleSystem>();
        myShape = ps.shape;

        gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, "body_S");

        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS_qipao_TypeA");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS_qipao_TypeB");

        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS_chendian_TypeA");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS_chendian_TypeB");

        linkToCenter = Lab3D.GetChildGameObjectStartsWith(gameObject, "linkToCenter");
        linkByCenterShiGuanKou = Lab3D.GetChildGameObjectStartsWith(gameObject, "linkByCenterShiGuanKou");

        hitPoint = Lab3D.GetChildGameObjectStartsWith(gameObject, "hitPoint");

        // The name prefix selects the variant. Renaming with Lab3D.ObjNameNO++ gives each instance
        // a unique suffix and advances the global counter. If no prefix matches, mlType stays
        // null, the name is kept, the counter does not move, and the switch below logs an error.
        if (gameObject.name.StartsWith("chm_gao_057_ShiGuan_10ml"))
        {
            mlType = "10ml";
            fml = 6.28f;
            gameObject.name = "chm_gao_057_ShiGuan_10ml_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("chm_gao_057_ShiGuan_15ml"))
        {
            mlType = "15ml";
            fml = 10.85f;
            gameObject.name = "chm_gao_057_ShiGuan_15ml_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("chm_gao_057_ShiGuan_20ml"))
        {
            mlType = "20ml";
            fml = 21.2f;
            gameObject.name = "chm_gao_057_ShiGuan_20ml_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("chm_gao_057_ShiGuan_25ml"))
        {
            mlType = "25ml";
            fml = 36.6f;
            gameObject.name = "chm_gao_057_ShiGuan_25ml_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("chm_gao_057_ShiGuan_30ml"))
        {
            mlType = "30ml";
            fml = 50.24f;
            gameObject.name = "chm_gao_057_ShiGuan_30ml_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("chm_gao_057_ShiGuan_50ml"))
        {
            mlType = "50ml";
            fml = 98.125f;
            gameObject.name = "chm_gao_057_ShiGuan_50ml_" + Lab3D.ObjNameNO++;
        }

        // The liquid, gas and solid meshes are located here and passed by ref to labRongQi's draw
        // methods every frame.
        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "liquidMesh");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "gasMesh");
        // Example: a body with local scale x = 0.048 gives initMeshScaleX = 2, which doubles every
        // radius in Start.
        initMeshScaleX = gmeBody.transform.localScale.x / 0.024f;
        initMeshScaleY = gmeBody.transform.localScale.y / 0.02146f;
        initmlScale = fml / 98.125f;
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "solidMesh");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gameObject, "fenMo");
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gameObject, "keli" + i);
        }

        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        // ObjNameNO - 1 is the number just used in the rename, so the display name and the object
        // name share a suffix. Start replaces this name with a localized one.
        labObj.showName = "试管" + (Lab3D.ObjNameNO - 1);
        number = Lab3D.ObjNameNO - 1;
        labObj.parentName = "";
        // Back-reference so the chemistry container can reach its owning record.
        labObj.chemContainer.labObj = labObj;

        // Every variant gets the same halfR; only prefabName and type differ. The default branch
        // leaves both unset.
        switch (mlType)
        {
            case "10ml":
                labObj.prefabName = "chm_gao_057_ShiGuan_10ml";
                labObj.type = "10ml试管";
                halfR = 0.03f;
                break;
            case "15ml":
                labObj.prefabName = "chm_gao_057_ShiGuan_15ml";
                labObj.type = "15ml试管";
                halfR = 0.03f;
                break;
            case "20ml":
                labObj.prefabName = "chm_gao_057_ShiGuan_20ml";
                labObj.type = "20ml试管";
                halfR = 0.03f;
                break;
            case "25ml":
                labObj.prefabName = "chm_gao_057_ShiGuan_25ml";
                labObj.type = "25ml试管";
                halfR = 0.03f;
                break;
            case "30ml":
                labObj.prefabName = "chm_gao_057_ShiGuan_30ml";
                labObj.type = "30ml试管";
                halfR = 0.03f;
                break;
            case "50ml":
                labObj.prefabName = "chm_gao_057_ShiGuan_50ml";
                labObj.type = "50ml试管";
                halfR = 0.03f;
                break;
            default:
                Debug.LogError("ShiGuan mlType error");
                break;
        }

        // Initial pose recorded here; Start restores the transform from these values.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;
        // Physics body without gravity and not kinematic. UpdateTransFormForLink switches
        // isKinematic on while a non-桌边 link holds the vessel.
        labObj.isRigidbody = true;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;

        // Mass is taken from the Rigidbody, or 1 when there is none.
        Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigidbody != null)
        {
            labObj.mass = rigidbody.mass;
        }
        else
        {
            labObj.mass = 1f;
        }

        // Position stays inside the desktop bounds, shrunk by halfR on x and z only. For example,
        // a desktop spanning x from -1 to 1 allows x from -0.97 to 0.97.
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);

        // x and y rotation are fixed at limitMinEulerAngles (0), while z stays free. z is the only
        // axis Update tilts about.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        // Linear and angular velocity limits are all fixed at zero.
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = Vector3.zero;

        labObj.limitAVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitAVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitAVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinAngleVelocity = Vector3.zero;

        // Two link-by entries differ only in linkType. Both sit at linkByCenterShiGuanKou
        // (UpdateLinkByPropertys writes indices 0 and 1) and accept one link inside a box of ±0.02
        // on x and z and -0.05 to 0.03 on y.
        Lab3D.LinkByProperty lbp = null;
        Lab3D.LinkToProperty ltpCenter = null;

        lbp = new Lab3D.LinkByProperty();
        lbp.linkType = "体碰撞盒B";
        lbp.linkNameSW = "linkByCenterShiGuanKou";
        lbp.maxLinkCount = 1;
        lbp.rangeMin.x = -0.02f;
        lbp.rangeMax.x = 0.02f;
        lbp.rangeMin.y = -0.05f;
        lbp.rangeMax.y = 0.03f;
        lbp.rangeMin.z = -0.02f;
        lbp.rangeMax.z = 0.02f;
        labObj.linkByPropertys.Add(lbp);

        lbp = new Lab3D.LinkByProperty();
        lbp.linkType = "体碰撞盒A";
        lbp.linkNameSW = "linkByCenterShiGuanKou";
        lbp.maxLinkCount = 1;
        lbp.rangeMin.x = -0.02f;
        lbp.rangeMax.x = 0.02f;
        lbp.rangeMin.y = -0.05f;
        lbp.rangeMax.y = 0.03f;
        lbp.rangeMin.z = -0.02f;
        lbp.rangeMax.z = 0.02f;
        labObj.linkByPropertys.Add(lbp);

        // Link-to entries are addressed by index elsewhere, so their order matters: 0 旋转 and 1 线段
        // at linkToCenter, 2 重合 at the object origin, 3 平行 at hitPoint. Index 0 is the entry
        // Update disables when the vessel is tilted.
        ltpCenter = new Lab3D.LinkToProperty();
        ltpCenter.linkType = "旋转";
        ltpCenter.linkNameSW = "linkToCenter";
        ltpCenter.position = gameObject.transform.position;
        ltpCenter.yRevType = Lab3D.RevType.HuaDong;
        // The sliding y range grows with capacity, from ±0.04 for 10ml to ±0.1 for 50ml.
        // rangeMin/rangeMax and _rangeMin/_rangeMax get identical values.
        switch (mlType)
        {
            case "10ml":
                ltpCenter.rangeMin.y = -0.04f;
                ltpCenter.rangeMax.y = 0.04f;
                ltpCenter._rangeMin.y = -0.04f;
                ltpCenter._rangeMax.y = 0.04f;
                break;
            case "15ml":
                ltpCenter.rangeMin.y = -0.048f;
                ltpCenter.rangeMax.y = 0.048f;
                ltpCenter._rangeMin.y = -0.048f;
                ltpCenter._rangeMax.y = 0.048f;
                break;
            case "20ml":
                ltpCenter.rangeMin.y = -0.06f;
                ltpCenter.rangeMax.y = 0.06f;
                ltpCenter._rangeMin.y = -0.06f;
                ltpCenter._rangeMax.y = 0.06f;
                break;
            case "25ml":
                ltpCenter.rangeMin.y = -0.072f;
                ltpCenter.rangeMax.y = 0.072f;
                ltpCenter._rangeMin.y = -0.072f;
                ltpCenter._rangeMax.y = 0.072f;
                break;
            case "30ml":
                ltpCenter.rangeMin.y = -0.08f;
                ltpCenter.rangeMax.y = 0.08f;
                ltpCenter._rangeMin.y = -0.08f;
                ltpCenter._rangeMax.y = 0.08f;
                break;
            case "50ml":
                ltpCenter.rangeMin.y = -0.1f;
                ltpCenter.rangeMax.y = 0.1f;
                ltpCenter._rangeMin.y = -0.1f;
                ltpCenter._rangeMax.y = 0.1f;
                break;
        }
        ltpCenter.ryRevType = 1;
        ltpCenter.ry = 0f;
        ltpCenter.isCheckByColliderTrigger = true;
        labObj.linkToPropertys.Add(ltpCenter);

        ltpCenter = new Lab3D.LinkToProperty();
        ltpCenter.linkType = "线段";
        ltpCenter.linkNameSW = "linkToCenter";
        ltpCenter.position = gameObject.transform.position;
        ltpCenter.yRevType = Lab3D.RevType.HuaDong;
        // Same per-variant y ranges as the 旋转 entry above.
        switch (mlType)
        {
            case "10ml":
                ltpCenter.rangeMin.y = -0.04f;
                ltpCenter.rangeMax.y = 0.04f;
                ltpCenter._rangeMin.y = -0.04f;
                ltpCenter._rangeMax.y = 0.04f;
                break;
            case "15ml":
                ltpCenter.rangeMin.y = -0.048f;
                ltpCenter.rangeMax.y = 0.048f;
                ltpCenter._rangeMin.y = -0.048f;
                ltpCenter._rangeMax.y = 0.048f;
                break;
            case "20ml":
                ltpCenter.rangeMin.y = -0.06f;
                ltpCenter.rangeMax.y = 0.06f;
                ltpCenter._rangeMin.y = -0.06f;
                ltpCenter._rangeMax.y = 0.06f;
                break;
            case "25ml":
                ltpCenter.rangeMin.y = -0.072f;
                ltpCenter.rangeMax.y = 0.072f;
                ltpCenter._rangeMin.y = -0.072f;
                ltpCenter._rangeMax.y = 0.072f;
                break;
            case "30ml":
                ltpCenter.rangeMin.y = -0.08f;
                ltpCenter.rangeMax.y = 0.08f;
                ltpCenter._rangeMin.y = -0.08f;
                ltpCenter._rangeMax.y = 0.08f;
                break;
            case "50ml":
                ltpCenter.rangeMin.y = -0.1f;
                ltpCenter.rangeMax.y = 0.1f;
                ltpCenter._rangeMin.y = -0.1f;
                ltpCenter._rangeMax.y = 0.1f;
                break;
        }
        ltpCenter.ryRevType = 1;
        ltpCenter.ry = 0f;
        ltpCenter.isCheckByColliderTrigger = true;
        labObj.linkToPropertys.Add(ltpCenter);

        // Unlike the other three entries, 重合 is not checked by collider trigger.
        ltpCenter = new Lab3D.LinkToProperty();
        ltpCenter.linkType = "重合";
        ltpCenter.linkNameSW = "ShiGuan_S";
        ltpCenter.position = gameObject.transform.position;
        ltpCenter.xRevType = Lab3D.RevType.DingDian;
        ltpCenter.yRevType = Lab3D.RevType.DingDian;
        ltpCenter.zRevType = Lab3D.RevType.DingDian;
        ltpCenter.rangeMin = new Vector3(0, 0, 0);
        ltpCenter.isCheckByColliderTrigger = false;
        labObj.linkToPropertys.Add(ltpCenter);

        ltpCenter = new Lab3D.LinkToProperty();
        ltpCenter.linkType = "平行";
        ltpCenter.linkNameSW = "ShiGuan_S";
        ltpCenter.position = gameObject.transform.position;
        ltpCenter.xRevType = Lab3D.RevType.DingDian;
        ltpCenter.yRevType = Lab3D.RevType.DingDian;
        ltpCenter.zRevType = Lab3D.RevType.DingDian;
        ltpCenter.rangeMin = new Vector3(0, 0, 0);
        ltpCenter.isCheckByColliderTrigger = true;
        labObj.linkToPropertys.Add(ltpCenter);

        // intDates[0] is the tilt target in degrees. Update acts on 0, -45, -95 and 180, and
        // OnTriggerStay writes -30 when snapping into a mouth.
        Lab3D.AddTCBoxA(labObj, "ShiGuan_S");
        labObj.intDates.Add(0);

        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        // Menu offset scales with the body width.
        labObj.labMenu.menuPosition = new Vector3(30 * initMeshScaleX, 30 * initMeshScaleX, 0);
        // The ten entries are read by index in Update's auto-control: 0, 1, 2, 5 and 6 are
        // recomputed there. Entries 3, 7 and 8 start hidden, while 4 and 9 start at state 2.
        labObj.labMenu.iCount = 10;
        labObj.labMenu.strMenu = new string[labObj.labMenu.iCount];
        labObj.labMenu.iMenuState = new int[labObj.labMenu.iCount];
        labObj.labMenu.strMenu[0] = "静置";
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[1] = "加热";
        labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[2] = "震荡";
        labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[3] = "蜜封";
        labObj.labMenu.iMenuState[3] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[4] = "取出";
        labObj.labMenu.iMenuState[4] = 2;
        labObj.labMenu.strMenu[5] = "倒出";
        labObj.labMenu.iMenuState[5] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[6] = "清空";
        labObj.labMenu.iMenuState[6] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[7] = "";
        labObj.labMenu.iMenuState[7] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[8] = "";
        labObj.labMenu.iMenuState[8] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[9] = "";
        labObj.labMenu.iMenuState[9] = 2;

        labObj.settingDialogName = "SettingDialog_ShiGuan";

        // Registered only after the record is fully configured.
        Lab3D.labObjs.Add(labObj);
    }

    void Start()
    {
        // languagesDic is read in Start rather than Awake; the localized name reuses the number
        // saved in Awake.
        labObj.showName = Lab3D.languagesDic["试管"] + number;
        strHint = Lab3D.languagesDic["请放置好量筒，以便将加热的混合气体通入量筒以收集"];

        psParticleSteam.Stop();

        // HRStep holds ten rows of [height, radius]. Heights rise strictly from 0.002 to 0.1991,
        // which PSXiuZheng's interval search depends on. The radius widens from 0.0031 to 0.0113,
        // then stays constant up to the top row.
        labObj.labRongQi.HRCount = 10;
        labObj.labRongQi.degStep = 3f;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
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

        // Called only after the HR table is complete.
        labObj.labRongQi.CreatInitMesh(true, true, true);

        // Two-point height-to-volume table: height 0.001 maps to 0, and height 0.198 maps to 98 ×
        // initmlScale. This gives 98 for 50ml and about 6.27 for 10ml.
        labObj.labRongQi.HVCount = 2;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0.001f * initMeshScaleY;
        labObj.labRongQi.HVStep[0, 1] = 0;
        labObj.labRongQi.HVStep[1, 0] = 0.198f * initMeshScaleY;
        labObj.labRongQi.HVStep[1, 1] = 98 * initmlScale;

        // Six [angle, volume, 0] rows. As the angle drops from 90 to 30 the volume rises to the
        // same 98 × initmlScale top value, and the third column is zero in every row.
        labObj.labRongQi.QDCount = 6;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        labObj.labRongQi.QDStep[0, 0] = 90f;
        labObj.labRongQi.QDStep[0, 1] = 0;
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

        // Symmetric rows: ±95.1 degrees pair with ∓0.0115 scaled offsets, and 0 degrees pairs with
        // 0.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        labObj.labRongQi.QDSolidStep[0, 0] = -95.1f;
        labObj.labRongQi.QDSolidStep[0, 1] = 0.0115f * initMeshScaleX;
        labObj.labRongQi.QDSolidStep[1, 0] = 0f;
        labObj.labRongQi.QDSolidStep[1, 1] = 0;
        labObj.labRongQi.QDSolidStep[2, 0] = 95.1f;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.0115f * initMeshScaleX;

        // Update uses half of this y value as the height of the pivot it tilts around.
        labObj.labRongQi.talmeRelPoint = new Vector2(-0.0111f * initMeshScaleX, 0.1991f * initMeshScaleY);
        labObj.labRongQi.yBottomQD = 0.002f * initMeshScaleY;
        labObj.labRongQi.maxHeightQD = 0.25f * initMeshScaleY;
        labObj.labRongQi.SQXb2 = 0.2f;

        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScaleY, 0);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0f, 0.1988f * initMeshScaleY, 0);
        labObj.labRongQi.daoGuanAxisR = 0.009f * initMeshScaleX;

        // Capacity is the last HVStep volume times 1e-6; for the 50ml variant this is 98 × 1e-6 =
        // 9.8e-5.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;

        // Runs after fMaxV is set.
        LabRongQi.initGasDX(labObj.chemContainer);

        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.001f, 0);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.001f, 0);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.01f, 0);
        labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.01f, 0);

        // For each of the four systems, the emission and shape modules are cached on labRongQi for
        // its draw methods, and the system is stopped so nothing emits before the contents call
        // for it.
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

        // The pose is rebuilt from the recorded values: rotation is reset to identity before
        // Rotate, so the euler angles apply from upright.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // Assumes a Rigidbody is present whenever isRigidbody is true, which Awake always sets.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        Lab3D.FixPosition(labObj);

        Lab3D.FixVelocity(labObj);

        // Link positions are refreshed and one Update runs immediately, so meshes, menu and links
        // are correct before the first frame.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        Update();
    }

    /// <summary>
    /// Colliders on LayerCollider are recorded each time they enter; OnTriggerExit removes one
    /// matching entry per exit.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("LayerCollider"))
        {
            labObj.gmeLinkByColliders.Add(other.gameObject);
        }
    }

    /// <summary>
    /// Snaps the vessel into a mouth whose root (one level up) is named "shigguanKou_S". This
    /// requires fewer than two link-tos and no edit-drag on the base layer.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        GameObject gme = Lab3D.GetRootGameObjectFormChild(other.gameObject, 1);
        if (gme.name.StartsWith("shigguanKou_S"))
        {
            if (labObj.linkedTos.Count < 2)
            {
                if (Lab3D.mouseState == Lab3D.MouseState.EditStart && gameObject.layer == LayerMask.NameToLayer("LayerColliderBase"))
                {
                    return;
                }

                // 331.5 is -28.5 as Unity reports localEulerAngles in 0–360. Once snapped, this
                // check stops the snap repeating on every Stay call.
                if (transform.localEulerAngles.z != 331.5f)
                {
                    isInShaoBei = true;
                    // The vessel is placed at a fixed offset from the mouth root and tilted -28.5
                    // degrees. forceDeg is forced so labRongQi redraws the contents at that tilt.
                    transform.position = gme.transform.position + new Vector3(-0.019f, 0.0031f, 0);
                    transform.localEulerAngles = new Vector3(0, 0, -28.5f);
                    labObj.labRongQi.forceDeg = -28.5f;
                    labObj.intDates[0] = -30;
                    labObj.labRongQi.isForceDeg = true;
                    labObj.labRongQi.isReDrawAll = true;
                    labObj.labRongQi.parentLabObj = Lab3D.FindLabObjectByGameObject(gme) as LabObjectChem;
                    // Becoming a trigger stops physical collisions with the mouth while the vessel
                    // is held.
                    transform.GetComponent<Collider>().isTrigger = true;
                    // The offset is measured from the touching collider, not the root. LateUpdate
                    // follows that same collider.
                    offset = transform.position - other.transform.position;
                    gmeShaoBei = other.gameObject;
                }
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("LayerCollider"))
        {
            // Only the first matching entry is removed, so duplicates added by repeated enters
            // remain.
            int i = 0;
            for (; i < labObj.gmeLinkByColliders.Count; i++)
            {
                if (labObj.gmeLinkByColliders[i] == other.gameObject)
                {
                    labObj.gmeLinkByColliders.RemoveAt(i);
                    break;
                }
            }
        }

        // Tests the collider's own name, whereas OnTriggerStay tests its root. The reset returns
        // the tilt, forced angle and collider to upright and normal. isInShaoBei stays set; only
        // Update's edit-drag branch clears it.
        if (other.name.StartsWith("shigguanKou_S"))
        {
            transform.localEulerAngles = new Vector3(0, 0, 0);
            labObj.intDates[0] = 0;
            labObj.labRongQi.forceDeg = 0f;
            labObj.labRongQi.isForceDeg = true;
            labObj.labRongQi.isReDrawAll = true;
            transform.GetComponent<Collider>().isTrigger = false;
            labObj.labRongQi.parentLabObj = null;
        }
    }

    void LateUpdate()
    {
        // Runs after all Updates, so following the mouth overrides any movement made this frame.
        if (isInShaoBei)
        {
            transform.position = gmeShaoBei.transform.position + offset;
        }

        // The bubble systems are corrected by the static LabRongQi version. The precipitate uses
        // this class's own PSXiuZheng below.
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);

        indexCuOH = labObj.chemContainer.GetYPIndex("Cu(OH)2");
        indexCu2O = labObj.chemContainer.GetYPIndex("Cu2O");
        indexCuO = labObj.chemContainer.GetYPIndex("CuO");

        // Precipitate is shown only with liquid present and Cu(OH)2 in the container. Without
        // Cu(OH)2 the method returns and leaves the system as it was.
        if (labObj.labRongQi.liquidV > 0)
        {
            if (indexCuOH == -1)
            {
                return;
            }

            // Base colour for Cu(OH)2; the same blue is used in PSXiuZheng for uncoloured
            // particles.
            ps.startColor = new Color(0, 126f / 255f, 1);
            if (labObj.labRongQi.isTalmeRel != lastState)
            {
                lastState = labObj.labRongQi.isTalmeRel;
                ps.Clear();
            }

            // Particle budget is moles divided by size. For example, 0.0005 mol with size 0.00001
            // gives 50. This line sees size as left by the previous frame.
            int maxCount = (int)(labObj.chemContainer.yp_mol[indexCuOH] / size);

            // In the isTalmeRel state, particles are ten times smaller and stand for a tenth of
            // the moles. The emitter spans 0.12 along z; otherwise it spans twice the system's
            // local y height.
            if (lastState)
            {
                ps.startSize = 0.0005f;
                size = 0.000001f;
                myShape.scale = new Vector3(0.01f, 0.01f, 0.12f - ps.startSize);
            }
            else
            {
                ps.startSize = 0.005f;
                size = 0.00001f;
                myShape.scale = new Vector3(0.01f, 0.01f, ps.transform.localPosition.y * 2);
            }

            // Product particles count double. Example: 0.0002 mol Cu(OH)2 and 0.0001 mol Cu2O at
            // size 0.00001 give 20 + 20 = 40. Lerp clamps t at 1, so the colour stays at the
            // target once 3 s have accumulated.
            if (indexCu2O != -1 && labObj.chemContainer.yp_mol[indexCu2O] > 0)
            {
                maxCount = (int)(labObj.chemContainer.yp_mol[indexCuOH] / size + labObj.chemContainer.yp_mol[indexCu2O] / size * 2);
                timer += Time.deltaTime;
                color = Color.Lerp(new Color(0, 126f / 255f, 1), new Color(150f / 255f, 20f / 255f, 0), timer / 3);
            }
            else if (indexCuO != -1 && labObj.chemContainer.yp_mol[indexCuO] > 0)
            {
                maxCount = (int)(labObj.chemContainer.yp_mol[indexCuOH] / size + labObj.chemContainer.yp_mol[indexCuO] / size * 2);
                timer += Time.deltaTime;
                color = Color.Lerp(new Color(0, 126f / 255f, 1), new Color(0, 0, 0), timer / 3);
            }

            // Play is called every frame, and maxParticles caps emission at the mole-based budget.
            ps.maxParticles = maxCount;
            ps.Play();
            // The emitter sits at half the liquid cut-plane height before clamping with iType 1.
            ps.transform.localPosition = new Vector3(ps.transform.localPosition.x, labObj.labRongQi.cutPlanePosition.y * 0.5f, ps.transform.localPosition.z);
            PSXiuZheng(ps, labObj, ps.transform.localPosition, 1);
        }
        else if (ps.isPlaying)
        {
            ps.Clear();
        }
    }

    void Update()
    {
        // isMiFeng is rebuilt every frame. It becomes true when a "ShiGuanJia" linker that has its
        // own linkedBys lies within 0.001 of the mouth point, or when any "zproj_atom044_003_S"
        // links to the vessel. The loop stops at the first ShiGuanJia entry whether or not it is
        // close.
        labObj.chemContainer.isMiFeng = false;
        for (int i = 0; i < labObj.linkedBys.Count; i++)
        {
            LabObject linkByObj = Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid);
            if (linkByObj.name.StartsWith("ShiGuanJia") && linkByObj.linkedBys.Count > 0)
            {
                if (Vector3.Distance(linkByCenterShiGuanKou.transform.position, linkByObj.gmeObj.transform.position) < 0.001f)
                {
                    labObj.chemContainer.isMiFeng = true;
                }
                break;
            }
            if (linkByObj.name.StartsWith("zproj_atom044_003_S"))
            {
                labObj.chemContainer.isMiFeng = true;
            }
        }

        // Any tilt other than upright or 180 turns off the 旋转 link. The enable/disable pass
        // later in this method keeps it off while tilted.
        if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
        {
            labObj.linkToPropertys[0].isEnable = false;
        }

        // Each auto-controlled entry is rebuilt from a default only when not hidden. Entry 0 stays
        // enabled only when unsealed, not isTalmeRel, not isDaoZhi, not linked by anything, and
        // linked to nothing or only a 桌边.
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
                if (labObj.linkedTos.Count > 1)
                    labObj.labMenu.iMenuState[0] = 0;
                if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "桌边")
                    labObj.labMenu.iMenuState[0] = 0;
            }

            // Entry 5 defaults to state 2 and drops to 0 while upright (intDates[0] == 0) or with
            // more than one link-to.
            if (labObj.labMenu.iMenuState[5] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[5] = 2;
                if (labObj.intDates[0] == 0)
                    labObj.labMenu.iMenuState[5] = 0;
                if (labObj.linkedTos.Count > 1)
                    labObj.labMenu.iMenuState[5] = 0;
                if (labObj.linkedTos.Count == 2 && labObj.linkedTos[0].linkType != "桌边")
                    labObj.labMenu.iMenuState[5] = 0;
            }

            // Entry 6 drops to 0 at the -45 tilt or with more than one link-to.
            if (labObj.labMenu.iMenuState[6] != (int)EnumMenuState.Hide)   //清空
            {
                labObj.labMenu.iMenuState[6] = 2;
                if (labObj.intDates[0] == -45)
                    labObj.labMenu.iMenuState[6] = 0;
                if (labObj.linkedTos.Count > 1)
                    labObj.labMenu.iMenuState[6] = 0;
                if (labObj.linkedTos.Count == 2 && labObj.linkedTos[0].linkType != "桌边")
                    labObj.labMenu.iMenuState[6] = 0;
            }

            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.labRongQi.isDaoZhi || labObj.labRongQi.isTalmeRel)
                    labObj.labMenu.iMenuState[1] = 0;
            }

            // Entry 2 follows the same link-to rule as entry 0.
            if (labObj.labMenu.iMenuState[2] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.linkedTos.Count > 1)
                    labObj.labMenu.iMenuState[2] = 0;
                if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "桌边")
                    labObj.labMenu.iMenuState[2] = 0;
            }
        }

        // isTalmeRel takes over the angle: forcing stops and the stored angle becomes 180.
        if (labObj.labRongQi.isTalmeRel)
        {
            labObj.labRongQi.isForceDeg = false;
            labObj.labRongQi.forceDeg = 180f;
        }
        else if (labObj.labRongQi.isZhenDang == false)
        {
            if ((labObj.intDates[0] == 0 && Mathf.Abs(labObj.labRongQi.forceDeg - 0f) > 1)
                || (labObj.intDates[0] == -45 && Mathf.Abs(labObj.labRongQi.forceDeg - -45f) > 1)
                || (labObj.intDates[0] == -95 && Mathf.Abs(labObj.labRongQi.forceDeg - -95f) > 1)
                || (labObj.intDates[0] == 180 && Mathf.Abs(labObj.labRongQi.forceDeg - 180f) > 1))
            {
                labObj.labRongQi.isForceDeg = true;
                labObj.labRongQi.forceDeg = labObj.intDates[0];
                // The pivot lies on the vessel axis at half of talmeRelPoint.y, converted to world
                // space.
                Vector3 talmeRelCenter = new Vector3(0, labObj.labRongQi.talmeRelPoint.y / 2, 0);
                Vector3 rotatePoint = gameObject.transform.TransformPoint(talmeRelCenter);
                // Undoing the current z tilt about the same pivot keeps that point fixed in world
                // space. Resetting rotation then removes drift before the target angle is applied
                // about the pivot.
                labObj.gmeObj.transform.RotateAround(rotatePoint, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
                labObj.gmeObj.transform.rotation = Quaternion.identity;
                labObj.gmeObj.transform.RotateAround(rotatePoint, Vector3.forward, labObj.intDates[0]);
            }
        }

        // At the -95 tilt with nothing linked by, liquid is emptied on every frame.
        if (labObj.labRongQi.isTalmeRel == false && labObj.labRongQi.forceDeg == -95f && labObj.linkedBys.Count == 0)
        {
            labObj.chemContainer.ClearLiquid();
        }

        // Contents are redrawn every frame: meshes, then bubbles, then steam (stopped while
        // sealed), then DealTalmeRel and DealYiChu.
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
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

        // While dragged in edit mode on the base layer, physics is frozen and isInShaoBei is
        // cleared so the vessel stops following a mouth. Otherwise the flags are restored from
        // labObj and only vertical velocity is kept.
        if (gameObject.layer == LayerMask.NameToLayer("LayerColliderBase") && Lab3D.mouseState == Lab3D.MouseState.EditStart)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                isInShaoBei = false;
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

        // Shadows are cast when the global flag is set or while on the base layer, and are off
        // otherwise.
        if (Lab3D.isAlwaysShowShadow)
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else if (gameObject.layer == LayerMask.NameToLayer("LayerColliderBase"))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        // A shake starts only when the vessel is free: nothing links to it, and it is linked to
        // nothing or only a 桌边. Otherwise the request is cancelled, with a warning when the first
        // linker is "zproj_atom044_003_S".
        if (labObj.labRongQi.isZhenDang && isShaking == false)
        {
            if (labObj.linkedBys.Count == 0 && (labObj.linkedTos.Count == 0 || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == "桌边")))
            {
                backupPosition = gameObject.transform.position;
                backupeulerAngles = gameObject.transform.eulerAngles;
                // Pivot height comes from the capacity digits. "10ml" gives 10 × 0.0075 = 0.075
                // above the origin, and "50ml" gives 0.375.
                Vector3 shakePosition = gameObject.transform.position + new Vector3(0, float.Parse(mlType.Substring(0, 2)) * 0.0075f, 0);
                gmeShake = Instantiate(Resources.Load("Fertilizer/shake_rel_S"), shakePosition, Quaternion.identity) as GameObject;
                gameObject.transform.parent = gmeShake.transform;
                isShaking = true;
                startTimeZD = Time.time;
            }
            else
            {
                labObj.labRongQi.isZhenDang = false;
                isShaking = false;
                if (labObj.linkedBys.Count > 0 && labObj.linkedBys[0].linkByNameSW == "zproj_atom044_003_S")
                {
                    WaringMessage._instance.ShowWarningMesssage(strHint, 0, 3f);
                }
            }
        }

        // Past lifeTimeZD seconds the saved pose is restored and the pivot destroyed. Before that,
        // currentRadZD swings between minRadZD and maxRadZD at speedZD per second, with boolZD
        // giving the direction. Example: speed 100 and a 0.02 s frame move it 2 degrees.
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
                gameObject.transform.parent = gmeShake.transform;
                if (labObj.labRongQi.boolZD)
                {
                    // Values above 180 are negated before the range test.
                    if (labObj.labRongQi.currentRadZD > 180)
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
                // The vessel is parented to the pivot, the pivot is rotated, local rotation is
                // zeroed and the parent is dropped. Setting Transform.parent keeps the world pose,
                // so the vessel keeps the swung position and angle while staying unparented
                // between frames.
                gmeShake.transform.eulerAngles = new Vector3(0, 0, labObj.labRongQi.currentRadZD);

                gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
                gameObject.transform.parent = null;
            }
        }

        // Links are disabled while isTalmeRel, shaking or held in a mouth, except 桌边 entries.
        // Otherwise all are enabled and entry 0 is turned off again while tilted.
        if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang || isInShaoBei)
        {
            foreach (Lab3D.LinkByProperty lbp in labObj.linkByPropertys)
            {
                lbp.isEnable = false;
            }
            foreach (Lab3D.LinkToProperty ltp in labObj.linkToPropertys)
            {
                if (ltp.linkType != "桌边")
                    ltp.isEnable = false;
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
            if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
            {
                labObj.linkToPropertys[0].isEnable = false;
            }
        }

        // Positions are refreshed before Lab3D resolves links. After the transform is moved and
        // clamped, they are refreshed again so the stored positions match the final pose.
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
        // Both link-by entries follow the mouth point; nothing is written if it was not found.
        if (linkByCenterShiGuanKou != null)
        {
            labObj.linkByPropertys[0].position = linkByCenterShiGuanKou.transform.position;
            labObj.linkByPropertys[1].position = linkByCenterShiGuanKou.transform.position;
        }
    }

    public void UpdateLinkToPropertys()
    {
        // Index mapping matches the order set up in Awake. Index 4 also follows linkToCenter.
        labObj.linkToPropertys[0].position = linkToCenter.transform.position;
        labObj.linkToPropertys[1].position = linkToCenter.transform.position;
        labObj.linkToPropertys[2].position = gameObject.transform.position;
        labObj.linkToPropertys[3].position = hitPoint.transform.position;
        labObj.linkToPropertys[4].position = linkToCenter.transform.position;
    }

    /// <summary>
    /// Moves the vessel onto the objects it is linked to. Skipped during edit-drag on the base
    /// layer, so dragging is not overridden.
    /// </summary>
    public void UpdateTransFormForLink()
    {
        if (gameObject.layer == LayerMask.NameToLayer("LayerColliderBase") && Lab3D.mouseState == Lab3D.MouseState.EditStart)
        {
            return;
        }

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            if (linkedTo.linkType != "桌边")
            {
                // Update restores isKinematic from labObj each frame before this runs, so the
                // kinematic state lasts only while a non-桌边 link exists.
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                if (linkedTo.linkType == "重合")
                {
                    labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                }
                else if (linkedTo.linkType == "平行")
                {
                    // The hitPoint offset is subtracted so hitPoint, not the origin, lands on the
                    // link point. The other object's rotation is copied when the z angles differ
                    // by more than 1 degree.
                    labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition - gameObject.transform.TransformVector(hitPoint.transform.localPosition);
                    Vector3 linkEulerAngles = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj.transform.eulerAngles;
                    if (Mathf.Abs(linkEulerAngles.z - transform.eulerAngles.z) > 1)
                    {
                        labObj.gmeObj.transform.eulerAngles = linkEulerAngles;
                    }
                }
                else
                {
                    // Other link types place linkToCenter on the link point.
                    labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition - gameObject.transform.TransformVector(linkToCenter.transform.localPosition);
                }
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer("LayerColliderBase") || labObj.linkedTos.Count == 1)
            {
                if (Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
                {
                    GameObject gmeLinkTo = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLinkTo.transform.position.z);
                }
            }
        }
    }

    /// <summary>
    /// Reads the particles and clamps each one inside the liquid and the vessel profile. iType 0
    /// only shrinks particles taller than the liquid; iType 1 also handles lifetime, colour and
    /// position. For iType 1 or 2, psLeftTime is set to 0.78.
    /// </summary>
    public void PSXiuZheng(ParticleSystem ps, LabObjectChem labObj, Vector3 localPosition, int iType)
    {
        if (ps == null)
        {
            return;
        }

        ParticleSystem.Particle[] particles;
        int count;
        float rad;

        // The array is sized to the current count, so GetParticles fills it entirely.
        particles = new ParticleSystem.Particle[ps.particleCount];

        count = ps.GetParticles(particles);

        rad = labObj.labRongQi.forceDeg * Mathf.Deg2Rad;

        // Only a rise of more than 0.1 in liquid volume moves the mark. Example: lastV 2.0 and a
        // new volume of 2.2 trigger a redraw and set lastV to 2.2; falling volumes never trigger
        // one.
        if (labObj.chemContainer.all_yeti_tiji - lastV > 0.1f)
        {
            isReDrawPS = true;
            lastV = labObj.chemContainer.all_yeti_tiji;
        }

        float posY, sizeY, dY;
        float posX;
        float rt;
        float rtSqr;
        float particleRad;
        float maxR;
        for (int i = 0; i < count; i++)
        {
            // The emitter's z axis runs along the vessel height, so particle z plus the emitter
            // offset gives a local height.
            posY = particles[i].position.z + localPosition.y;
            posX = particles[i].position.x + localPosition.x;

            sizeY = particles[i].GetCurrentSize(ps);
            // Particles taller than the liquid shrink by 20% per call until they fit.
            if (sizeY > labObj.labRongQi.liquidHeight)
            {
                particles[i].startSize *= 0.8f;
            }

            if (iType != 1)
            {
                continue;
            }

            // On a redraw, the first half of the particles die so they re-emit at the new level.
            if (isReDrawPS && i < count / 2)
            {
                particles[i].remainingLifetime = 0f;
            }
            // A lifetime in the 0.8–1.2 band is pinned to 1. The next frame it is slightly below
            // 1, still in the band, and pinned again, so such particles persist until a redraw
            // kills them.
            if (particles[i].remainingLifetime <= 1.2f && particles[i].remainingLifetime > 0.8f)
            {
                particles[i].remainingLifetime = 1f;
            }

            if (indexCu2O != -1 && labObj.chemContainer.yp_mol[indexCu2O] > 0)
            {
                // The first N particles get the blended colour, with N = mol / 0.000001 × 2
                // regardless of size. Example: 0.00001 mol of Cu2O colours 20 particles.
                if (i < (int)(labObj.chemContainer.yp_mol[indexCu2O] / 0.000001f * 2))
                    particles[i].startColor = color;
                else
                    particles[i].startColor = new Color(0, 126f / 255f, 1);
            }
            else if (indexCuO != -1 && labObj.chemContainer.yp_mol[indexCuO] > 0)
            {
                if (i < (int)(labObj.chemContainer.yp_mol[indexCuO] / 0.000001f * 2))
                    particles[i].startColor = color;
                else
                    particles[i].startColor = new Color(0, 126f / 255f, 1);
            }

            // Projects the particle top onto the tilted up direction (sin, cos of forceDeg) and
            // compares it with the cut plane's projection. Any excess dY is removed along that
            // direction. Example upright: posY 0.05, size 0.01, cut height 0.04 gives dY 0.015 and
            // posY 0.035.
            if (posX * Mathf.Sin(rad) + posY * Mathf.Cos(rad) + sizeY / 2 > labObj.labRongQi.cutPlanePosition.y * Mathf.Cos(rad) + labObj.labRongQi.cutPlanePosition.x * Mathf.Sin(rad))
            {
                dY = posX * Mathf.Sin(rad) + posY * Mathf.Cos(rad) + sizeY / 2 - (labObj.labRongQi.cutPlanePosition.y * Mathf.Cos(rad) + labObj.labRongQi.cutPlanePosition.x * Mathf.Sin(rad));
                posY -= dY * Mathf.Cos(rad);
                posX -= dY * Mathf.Sin(rad);
                particles[i].position = new Vector3(posX - localPosition.x, particles[i].position.y, posY - localPosition.y);
            }

            // The particle bottom may not go below the first profile height.
            if (posY - sizeY / 2 < labObj.labRongQi.HRStep[0, 0])
            {
                posY = labObj.labRongQi.HRStep[0, 0] + sizeY / 2;
                particles[i].position = new Vector3(particles[i].position.x, particles[i].position.y, posY - localPosition.y);
            }

            // Radial distance and angle use x and the emitter's y (the depth axis).
            rtSqr = posX * posX + particles[i].position.y * particles[i].position.y;
            particleRad = Math3D.XYToRad(posX, particles[i].position.y);

            // Finds the profile interval holding posY and interpolates the radius. Example at
            // scale 1: posY 0.0025 lies halfway between 0.002 and 0.003, giving 0.0031 + 0.5 ×
            // 0.0031 = 0.00465. Particles above the top height are not constrained radially.
            for (int j = 0; j < labObj.labRongQi.HRCount - 1; j++)
            {
                if (posY >= labObj.labRongQi.HRStep[j, 0] && posY < labObj.labRongQi.HRStep[j + 1, 0])
                {
                    maxR = labObj.labRongQi.HRStep[j, 1] + (1 - (labObj.labRongQi.HRStep[j + 1, 0] - posY) / (labObj.labRongQi.HRStep[j + 1, 0] - labObj.labRongQi.HRStep[j, 0])) * (labObj.labRongQi.HRStep[j + 1, 1] - labObj.labRongQi.HRStep[j, 1]);
                    // Particles wider than 95% of the local radius drop to 20% of it.
                    if (sizeY > maxR * 0.95f)
                    {
                        particles[i].startSize = maxR * 0.2f;
                    }
                    rt = maxR - sizeY;
                    // Particles beyond radius maxR − size are pulled onto that circle at the same
                    // angle.
                    if (rtSqr > rt * rt)
                    {
                        particles[i].position = new Vector3(rt * Mathf.Cos(particleRad) - localPosition.x, rt * Mathf.Sin(particleRad), particles[i].position.z);
                    }
                    break;
                }
            }
        }

        // Only the first count particles are written back.
        ps.SetParticles(particles, count);

        if (iType == 1 || iType == 2)
        {
            labObj.chemContainer.psLeftTime = 0.78f;
        }

        // The redraw applies to one pass only.
        if (isReDrawPS)
        {
            isReDrawPS = false;
        }
    }
}
