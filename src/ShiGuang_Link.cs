/*
 * Sets up and runs one lab container object. Awake picks a size variant from the GameObject's name
 * prefix and renames the object with the global Lab3D.ObjNameNO counter. It then builds a
 * LabObjectChem record with movement limits, link-by and link-to descriptors and a ten-slot menu,
 * and registers it in Lab3D.labObjs. Start fills the labRongQi shape and volume tables, scaled by
 * the body's size, and wires the particle systems. Each Update recomputes the sealed flag, menu
 * states and forced tilt, redraws contents and particles, runs a timed shake through a temporary
 * parent frame, toggles links and moves the object onto what it is linked to. Awake must run
 * before Start, because Start reads initMeshScaleX/Y, initmlScale and labObj.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Rendering;

public partial class ShiGuang_Link : MonoBehaviour {
    /// <summary>
    /// Child whose name starts with "TTNH_JieZuan_Cube". Its local scale sets initMeshScaleX/Y, and
    /// its renderer's shadow mode is switched in Update.
    /// </summary>
    GameObject gmeBody;
    GameObject linkToCenter;
    GameObject linkByCenterShiGuanKou;
    GameObject gmeShake;
    GameObject gmeLiquidMesh, gmeGasMesh;
    /// <summary>
    /// Ratios of the body's scale to 0.024 (x) and 0.02146 (y), and of fml to 98.125. So variant F
    /// gives initmlScale 1, and variant A gives 6.28 / 98.125 ≈ 0.064.
    /// </summary>
    float initMeshScaleX, initMeshScaleY, initmlScale;
    GameObject gmeSolidMesh, gmeSolidMeshFenMo;
    /// <summary>
    /// Ten slots filled in Awake from children named "Mesh_Solid_KeLi0" to "Mesh_Solid_KeLi9", then
    /// passed by ref to DrawAll every frame.
    /// </summary>
    GameObject[] gmeSolidMeshKeLi = new GameObject[10];
    GameObject gmePSQiPaoTypeA, gmePSQiPaoTypeB;
    /// <summary>
    /// Assigned from outside this code. Start calls Stop on it straight away, so it has to be set
    /// before Start runs.
    /// </summary>
    public ParticleSystem psParticleSteam;
    GameObject gmePSChenDianTypeA, gmePSChenDianTypeB;
    LabObjectChem labObj;
    string mlType;
    /// <summary>
    /// fml is fixed per variant, halfR insets the x/z limits from the desktop edges, and
    /// startTimeZD records Time.time when a shake begins.
    /// </summary>
    float fml, halfR, startTimeZD;
    /// <summary>
    /// True from the frame a shake frame is created until lifeTimeZD has passed. It stops a second
    /// frame from being instantiated while one exists.
    /// </summary>
    bool isShaking;
    /// <summary>
    /// Pose captured when a shake starts and written back when it ends, so the shake leaves the
    /// object where it began.
    /// </summary>
    Vector3 backupPosition;
    Vector3 backupeulerAngles;

    void Awake() {
        //获取子物体
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, "TTNH_JieZuan_Cube");
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS_Solid_QiPao");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS_Liquid_QiPao");
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS_ChenDian_Yellow");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS_ChenDian_White");
        linkToCenter = Lab3D.GetChildGameObjectStartsWith(gameObject, "LinkToCenter");
        linkByCenterShiGuanKou = Lab3D.GetChildGameObjectStartsWith(gameObject, "LinkFromTo");

        //领取设备
        if (this.gameObject.name.StartsWith("ShiGuanA")) {
            mlType = "01ShiGuanA";
            fml = 6.28f;
            this.gameObject.name = "ShiGuanA_" + Lab3D.ObjNameNO++;
        }
        else if (this.gameObject.name.StartsWith("ShiGuanB")) {
            mlType = "02ShiGuanB";
            fml = 10.85f;
            this.gameObject.name = "ShiGuanB_" + Lab3D.ObjNameNO++;
        }
        else if (this.gameObject.name.StartsWith("ShiGuanC")) {
            mlType = "03ShiGuanC";
            fml = 21.2f;
            this.gameObject.name = "ShiGuanC_" + Lab3D.ObjNameNO++;
        }
        else if (this.gameObject.name.StartsWith("ShiGuanD")) {
            mlType = "04ShiGuanD";
            fml = 36.6f;
            this.gameObject.name = "ShiGuanD_" + Lab3D.ObjNameNO++;
        }
        else if (this.gameObject.name.StartsWith("ShiGuanE")) {
            mlType = "05ShiGuanE";
            fml = 50.24f;
            this.gameObject.name = "ShiGuanE_" + Lab3D.ObjNameNO++;
        }
        else if (this.gameObject.name.StartsWith("ShiGuanF")) {
            mlType = "06ShiGuanF";
            fml = 98.125f;
            this.gameObject.name = "ShiGuanF_" + Lab3D.ObjNameNO++;
        }

        //初始化LabRongQi
        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "Mesh_Liquid");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "Mesh_Qi");
        // With body localScale.x 0.024 this is 1. Every shape value set in Start is multiplied by
        // these ratios, so a scaled prefab keeps a matching profile.
        initMeshScaleX = gmeBody.transform.localScale.x / 0.024f;
        initMeshScaleY = gmeBody.transform.localScale.y / 0.02146f;
        // Every volume value in Start is multiplied by this ratio, so the largest variant works on
        // 98 units and the smallest on about 6.27.
        initmlScale = fml / 98.125f;
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "Mesh_Solid");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gameObject, "TTNH_JieZuan_MoShi");
        for (int i = 0; i < 10; i++) {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gameObject, "Mesh_Solid_KeLi" + i);
        }

        //初始化LabObjectChem
        labObj = new LabObjectChem();
        labObj.gmeObj = this.gameObject;
        labObj.name = this.gameObject.name;
        // Uses the number just consumed by the rename, so "ShiGuanA_7" gets showName "ShiGuan7".
        // If no prefix matched, the counter was not advanced, and the number is the one taken by
        // the previous object.
        labObj.showName = "ShiGuan" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.chemContainer.labObj = labObj;
        if (mlType == "01ShiGuanA") {
            labObj.prefabName = "ChemEquipmentShiGuanA";
            labObj.type = "ChemShiGuanA";
            halfR = 0.03f;
        }
        else if (mlType == "02ShiGuanB") {
            labObj.prefabName = "ChemEquipmentShiGuanB";
            labObj.type = "ChemShiGuanB";
            halfR = 0.03f;
        }
        else if (mlType == "03ShiGuanC") {
            labObj.prefabName = "ChemEquipmentShiGuanC";
            labObj.type = "ChemShiGuanC";
            halfR = 0.03f;
        }
        else if (mlType == "04ShiGuanD") {
            labObj.prefabName = "ChemEquipmentShiGuanD";
            labObj.type = "ChemShiGuanD";
            halfR = 0.03f;
        }
        else if (mlType == "05ShiGuanE") {
            labObj.prefabName = "ChemEquipmentShiGuanE";
            labObj.type = "ChemShiGuanE";
            halfR = 0.03f;
        }
        else if (mlType == "06ShiGuanF") {
            labObj.prefabName = "ChemEquipmentShiGuanF";
            labObj.type = "ChemShiGuanF";
            halfR = 0.03f;
        }
        else {
            Debug.LogError("Unknown ShiGuan type");
        }
        // Start writes this saved pose back onto the transform before the first frame.
        labObj.position0 = this.transform.position;
        labObj.eulerAngles0 = this.transform.eulerAngles;
        labObj.scale0 = this.transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = true;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        // Takes the Rigidbody's mass when there is one, otherwise 1.
        Rigidbody rb = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rb != null) {
            labObj.mass = rb.mass;
        }
        else {
            labObj.mass = 1;
        }
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // The x and z limits are pulled in by halfR (0.03) on each side of the desktop bounds,
        // while y uses the desktop bounds as they are.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
        // Euler x and y are fixed at 0 and z is unlimited, so only a tilt about z, as Update
        // applies, is allowed. Velocity and angular velocity limits are fixed at zero.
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

        // Single link-by point (maxLinkCount 1) named "LinkFromTo". Partners are accepted within
        // ±0.02 in x and z and −0.05 to +0.03 in y. UpdateLinkByPropertys moves its position each
        // frame.
        Lab3D.LinkByProperty linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkType = "LinkBy";
        linkByProperty.linkNameSW = "LinkFromTo";
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMin.x = - 0.02f;
        linkByProperty.rangeMax.x = 0.02f;
        linkByProperty.rangeMin.y = -0.05f;
        linkByProperty.rangeMax.y = 0.03f;
        linkByProperty.rangeMin.z = -0.02f;
        linkByProperty.rangeMax.z = 0.02f;
        labObj.linkByPropertys.Add(linkByProperty);

        // Allowed vertical slide for the two sliding link-to entries, growing with size from 0.04
        // (A) to 0.1 (F). It stays 0 for an unknown variant, and the ranges are then left at their
        // defaults.
        float linkRangeY = 0;
        if (mlType == "01ShiGuanA") {
            linkRangeY = 0.04f;
        }
        else if (mlType == "02ShiGuanB") {
            linkRangeY = 0.048f;
        }
        else if (mlType == "03ShiGuanC") {
            linkRangeY = 0.06f;
        }
        else if (mlType == "04ShiGuanD") {
            linkRangeY = 0.072f;
        }
        else if (mlType == "05ShiGuanE") {
            linkRangeY = 0.08f;
        }
        else if (mlType == "06ShiGuanF") {
            linkRangeY = 0.1f;
        }

        // Entries 0 and 1 differ only in linkType. Both anchor on "LinkToCenter", slide along y
        // within ±linkRangeY and are found through collider triggers.
        Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "XingMan";
        linkToProperty.linkNameSW = "LinkToCenter";
        linkToProperty.position = this.gameObject.transform.position;
        linkToProperty.yRevType = Lab3D.RevType.HuaDong;
        if (linkRangeY > 0) {
            linkToProperty.rangeMin.y = -linkRangeY;
            linkToProperty.rangeMax.y = linkRangeY;
            linkToProperty._rangeMin.y = -linkRangeY;
            linkToProperty._rangeMax.y = linkRangeY;
        }
        linkToProperty.ryRevType = 1;
        linkToProperty.ry = 0;
        linkToProperty.isCheckByColliderTrigger = true;
        labObj.linkToPropertys.Add(linkToProperty);

        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "XingManB";
        linkToProperty.linkNameSW = "LinkToCenter";
        linkToProperty.position = this.gameObject.transform.position;
        linkToProperty.yRevType = Lab3D.RevType.HuaDong;
        if (linkRangeY > 0) {
            linkToProperty.rangeMin.y = -linkRangeY;
            linkToProperty.rangeMax.y = linkRangeY;
            linkToProperty._rangeMin.y = -linkRangeY;
            linkToProperty._rangeMax.y = linkRangeY;
        }
        linkToProperty.ryRevType = 1;
        linkToProperty.ry = 0;
        linkToProperty.isCheckByColliderTrigger = true;
        labObj.linkToPropertys.Add(linkToProperty);

        // Entry 2 is a fixed point on all three axes with a zero range and no trigger check.
        // UpdateLinkToPropertys places it at the object's own origin instead of at LinkToCenter.
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "YiChu";
        linkToProperty.linkNameSW = "LinkToYiChu";
        linkToProperty.position = this.gameObject.transform.position;
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin = new Vector3(0, 0, 0);
        linkToProperty.isCheckByColliderTrigger = false;
        labObj.linkToPropertys.Add(linkToProperty);

        Lab3D.AddTCBoxA(labObj, "LinkToCenter");
        // intDates[0] is the requested tilt angle that Update reads. It starts at 0, the upright
        // pose that keeps link-to entry 0 enabled.
        labObj.intDates.Add(0);
        labObj.isMenuEnable = true;

        labObj.labMenu = new LabMenu();
        // The menu offset scales with the body width. Slots 0–2 start enabled and slots 3–8 start
        // at state 2. Update recomputes only slots 0–2.
        labObj.labMenu.menuPosition = new Vector3(30 * initMeshScaleX, 30 * initMeshScaleX, 0);
        labObj.labMenu.iCount = 10;
        labObj.labMenu.strMenu = new string[10];
        labObj.labMenu.iMenuState = new int[10];
        labObj.labMenu.strMenu[0] = "Menu0";
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[1] = "Menu1";
        labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[2] = "Menu2";
        labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[3] = "Menu3";
        labObj.labMenu.iMenuState[3] = 2;
        labObj.labMenu.strMenu[4] = "Menu4";
        labObj.labMenu.iMenuState[4] = 2;
        labObj.labMenu.strMenu[5] = "Menu5";
        labObj.labMenu.iMenuState[5] = 2;
        labObj.labMenu.strMenu[6] = "Menu6";
        labObj.labMenu.iMenuState[6] = 2;
        labObj.labMenu.strMenu[7] = "Menu7";
        labObj.labMenu.iMenuState[7] = 2;
        labObj.labMenu.strMenu[8] = "Menu8";
        labObj.labMenu.iMenuState[8] = 2;
        labObj.settingDialogName = "SettingDialog";
        // Registering the record makes it visible to Lab3D lookups such as FindLabObjectByGuid.
        Lab3D.labObjs.Add(labObj);
    }

    /// <summary>
    /// Builds the geometry tables that labRongQi draws from. Each table must be filled before the
    /// call that reads it.
    /// </summary>
    void Start() {
        psParticleSteam.Stop();
        labObj.labRongQi.HRCount = 10;
        labObj.labRongQi.degStep = 3;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        // Ten (height, radius) rows. Heights scale by initMeshScaleY and climb from 0.002 to 0.01,
        // then jump to 0.1991. Radii scale by initMeshScaleX and widen fast from 0.0031, then
        // level off at 0.0113. CreatInitMesh reads this profile, so it runs after the rows are
        // set.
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
        labObj.labRongQi.CreatInitMesh(true, true, true);

        labObj.labRongQi.HVCount = 2;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        // Height-to-volume pairs, from 0 at height 0.001 to 98·initmlScale at height 0.198. For
        // variant F that top volume is 98, for A about 6.27.
        labObj.labRongQi.HVStep[0, 0] = 0.001f * initMeshScaleY;
        labObj.labRongQi.HVStep[0, 1] = 0;
        labObj.labRongQi.HVStep[1, 0] = 0.198f * initMeshScaleY;
        labObj.labRongQi.HVStep[1, 1] = 98 * initmlScale;

        labObj.labRongQi.QDCount = 6;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        // Six (angle, volume) rows. The volume climbs from 0 at 90 to the full 98·initmlScale at
        // 30, and the third column is 0 in every row.
        labObj.labRongQi.QDStep[0, 0] = 90;
        labObj.labRongQi.QDStep[0, 1] = 0;
        labObj.labRongQi.QDStep[0, 2] = 0;
        labObj.labRongQi.QDStep[1, 0] = 85;
        labObj.labRongQi.QDStep[1, 1] = 30 * initmlScale;
        labObj.labRongQi.QDStep[1, 2] = 0;
        labObj.labRongQi.QDStep[2, 0] = 80;
        labObj.labRongQi.QDStep[2, 1] = 60 * initmlScale;
        labObj.labRongQi.QDStep[2, 2] = 0;
        labObj.labRongQi.QDStep[3, 0] = 75;
        labObj.labRongQi.QDStep[3, 1] = 80 * initmlScale;
        labObj.labRongQi.QDStep[3, 2] = 0;
        labObj.labRongQi.QDStep[4, 0] = 70;
        labObj.labRongQi.QDStep[4, 1] = 90 * initmlScale;
        labObj.labRongQi.QDStep[4, 2] = 0;
        labObj.labRongQi.QDStep[5, 0] = 30;
        labObj.labRongQi.QDStep[5, 1] = 98 * initmlScale;
        labObj.labRongQi.QDStep[5, 2] = 0;

        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        // Three (angle, offset) rows, symmetric about 0: −95.1 and +95.1 with offsets +0.0115 and
        // −0.0115, scaled by width.
        labObj.labRongQi.QDSolidStep[0, 0] = -95.1f;
        labObj.labRongQi.QDSolidStep[0, 1] = 0.0115f * initMeshScaleX;
        labObj.labRongQi.QDSolidStep[1, 0] = 0;
        labObj.labRongQi.QDSolidStep[1, 1] = 0;
        labObj.labRongQi.QDSolidStep[2, 0] = 95.1f;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.0115f * initMeshScaleX;

        // Lies just inside the top of the HRStep profile (radius 0.0111 under 0.0113, height
        // 0.1991). Update also uses half its y as the pivot for forced rotations.
        labObj.labRongQi.talmeRelPoint = new Vector2(-0.0111f * initMeshScaleX, 0.1991f * initMeshScaleY);
        labObj.labRongQi.yBottomQD = 0.002f * initMeshScaleY;
        labObj.labRongQi.maxHeightQD = 0.25f * initMeshScaleY;
        labObj.labRongQi.SQXb2 = 0.2f;
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScaleY, 0);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.1988f * initMeshScaleY, 0);
        labObj.labRongQi.daoGuanAxisR = 0.009f * initMeshScaleX;
        // The last HVStep volume times 1E-6, so variant F's 98 gives 9.8E-5. HVStep must already
        // be filled here.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1E-6f;
        LabRongQi.initGasDX(labObj.chemContainer);

        //粒子
        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.001f, 0);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.001f, 0);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.01f, 0);
        labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.01f, 0);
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

        // Restores the saved pose: rotation is reset to identity and then turned by the saved
        // Euler angles. The Rigidbody is fetched without a null check because Awake set
        // isRigidbody true.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        if (labObj.isRigidbody) {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        // Clamps the pose, refreshes link positions and runs one Update, so the first rendered
        // frame already shows drawn contents.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Update();
    }

    /// <summary>
    /// Only colliders on the "TCBox" layer are recorded. There is no duplicate check, so the same
    /// object entering twice is listed twice.
    /// </summary>
    private void OnTriggerEnter(Collider other) {
        if (other.gameObject.layer == LayerMask.NameToLayer("TCBox")) {
            labObj.gmeLinkByColliders.Add(other.gameObject);
        }
    }

    private void OnTriggerExit(Collider other) {
        if (other.gameObject.layer != LayerMask.NameToLayer("TCBox")) {
            return;
        }
        // Removes only the first matching entry, then stops.
        for (int i = 0; i < labObj.gmeLinkByColliders.Count; i++) {
            if (labObj.gmeLinkByColliders[i] == other.gameObject) {
                labObj.gmeLinkByColliders.RemoveAt(i);
                return;
            }
        }
    }

    void Update() {
        //密封检测
        labObj.chemContainer.isMiFeng = false;
        for (int i = 0; i < labObj.linkedBys.Count; i++) {
            LabObject linkBy = Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid);
            if (linkBy.name.StartsWith("XiangPiSai") && linkBy.linkedBys.Count > 0) {
                if (Vector3.Distance(linkByCenterShiGuanKou.transform.position, linkBy.gmeObj.transform.position) < 0.001f) {
                    labObj.chemContainer.isMiFeng = true;
                }
                break;
            }
        }
        if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180) {
            // Entry 0 is turned off whenever the forced angle is not 0 or 180; the link toggle
            // later in Update turns it off again after enabling every entry.
            labObj.linkToPropertys[0].isEnable = false;
        }

        //菜单状态
        if (labObj.isMenuEnable && labObj.isMenuAutoControl) {
            // Slot 0 is enabled unless the container is sealed, pouring (isTalmeRel), isDaoZhi,
            // linked by anything, or linked to anything other than a single "YinYong" link. A
            // hidden slot is never touched.
            if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide) {
                labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.chemContainer.isMiFeng || labObj.labRongQi.isTalmeRel || labObj.labRongQi.isDaoZhi
                    || labObj.linkedBys.Count > 0 || labObj.linkedTos.Count > 1
                    || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "YinYong")) {
                    labObj.labMenu.iMenuState[0] = 0;
                }
            }
            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide) {
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                // Slot 1 is enabled only while isDaoZhi or isTalmeRel is set.
                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel) {
                    labObj.labMenu.iMenuState[1] = 0;
                }
            }
            if (labObj.labMenu.iMenuState[2] != (int)EnumMenuState.Hide) {
                labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
                // Slot 2 is disabled by the same link-to test as slot 0 and by nothing else.
                if (labObj.linkedTos.Count > 1 || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "YinYong")) {
                    labObj.labMenu.iMenuState[2] = 0;
                }
            }
        }

        //强制角度
        if (labObj.labRongQi.isTalmeRel) {
            // While pouring, forceDeg is held at 180 but isForceDeg is false.
            labObj.labRongQi.isForceDeg = false;
            labObj.labRongQi.forceDeg = 180;
        }
        else if (labObj.labRongQi.isZhenDang == false) {
            int deg = labObj.intDates[0];
            // Only 0, −45 and −95 are acted on, and only when forceDeg differs by more than 1, so
            // each new target rotates once. Example: intDates[0] = −45 with forceDeg 0 differs by
            // 45, so the object rotates. On the next frame the difference is 0 and it is skipped.
            // Other values such as 90 are ignored.
            if ((deg == 0 || deg == -45 || deg == -95) && Mathf.Abs(labObj.labRongQi.forceDeg - deg) > 1) {
                labObj.labRongQi.isForceDeg = true;
                labObj.labRongQi.forceDeg = labObj.intDates[0];
                // The pivot sits on the tube axis at half the height of talmeRelPoint. Undoing the
                // current z angle, resetting rotation, then rotating to the target keeps that
                // pivot point fixed in world space.
                Vector3 centerShiGuanKou = new Vector3(0, labObj.labRongQi.talmeRelPoint.y / 2, 0);
                Vector3 shiGuanKouCenter = gameObject.transform.TransformPoint(centerShiGuanKou);
                labObj.gmeObj.transform.RotateAround(shiGuanKouCenter, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
                labObj.gmeObj.transform.rotation = Quaternion.identity;
                labObj.gmeObj.transform.RotateAround(shiGuanKouCenter, Vector3.forward, labObj.intDates[0]);
            }
        }

        // While not pouring, tilted to −95 and linked by nothing, the liquid is cleared on every
        // frame.
        if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.forceDeg == -95 && labObj.linkedBys.Count == 0) {
            labObj.chemContainer.ClearLiquid();
        }
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
        // Steam is stopped while the container is sealed and otherwise left to DrawZhengQi.
        if (labObj.chemContainer.isMiFeng) {
            psParticleSteam.Stop();
        }
        else {
            labObj.labRongQi.DrawZhengQi(psParticleSteam);
        }
        labObj.labRongQi.DealTalmeRel(labObj, 0);
        labObj.labRongQi.DealYiChu(labObj);

        //刚体
        Rigidbody rb = labObj.gmeObj.GetComponent<Rigidbody>();
        if (gameObject.layer == LayerMask.NameToLayer("Selected") && Lab3D.mouseState == MouseState.MouseDown) {
            if (rb != null) {
                rb.useGravity = false;
                rb.isKinematic = false;
                rb.Sleep();
                rb.velocity = new Vector3(0, 0, 0);
            }
        }
        else if (rb != null) {
            rb.useGravity = labObj.isUseGravity;
            rb.isKinematic = labObj.isKinematic;
            rb.WakeUp();
            rb.velocity = new Vector3(0, rb.velocity.y, 0);
        }

        //阴影
        if (Lab3D.isAlwaysShowShadow || gameObject.layer == LayerMask.NameToLayer("Selected")) {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
        }
        else {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
        }

        //未震荡且检测到震荡请求，开始震荡
        if (labObj.labRongQi.isZhenDang && isShaking == false) {
            // A shake starts only when nothing links by the object and it has no link-to or a
            // single "YinYong" one. Otherwise the request is dropped at once.
            if (labObj.linkedBys.Count == 0 && (labObj.linkedTos.Count == 0 || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == "YinYong"))) {
                backupPosition = gameObject.transform.position;
                backupeulerAngles = gameObject.transform.eulerAngles;
                // The frame sits above the object by the number in mlType's first two characters
                // times 0.0075. For example, "03ShiGuanC" gives 3 × 0.0075 = 0.0225.
                Vector3 shakePosition = gameObject.transform.position + new Vector3(0, float.Parse(mlType.Substring(0, 2)) * 0.0075f, 0);
                gmeShake = Instantiate(Resources.Load("ChemEquipmentChemContainerFrame"), shakePosition, Quaternion.identity) as GameObject;
                gameObject.transform.parent = gmeShake.transform;
                isShaking = true;
                startTimeZD = Time.time;
            }
            else {
                labObj.labRongQi.isZhenDang = false;
                isShaking = false;
            }
        }

        if (isShaking) {
            // Once lifeTimeZD has passed, the saved pose is restored, the frame is destroyed and
            // the shake request is cleared.
            if (Time.time - startTimeZD > labObj.labRongQi.lifeTimeZD) {
                //震荡结束，恢复位置
                isShaking = false;
                gameObject.transform.position = backupPosition;
                gameObject.transform.eulerAngles = backupeulerAngles;
                Destroy(gmeShake);
                labObj.labRongQi.isZhenDang = false;
            }
            else {
                // Each frame the object is re-parented to the frame, and setting the frame's z
                // angle swings it about the frame's origin. Its local rotation is then zeroed and
                // it is unparented, keeping the swung world pose.
                gameObject.transform.parent = gmeShake.transform;
                if (labObj.labRongQi.boolZD == true) {
                    // The angle ping-pongs: it rises by speedZD·deltaTime until reaching maxRadZD,
                    // then falls until minRadZD, then rises again. A value above 180 is negated
                    // first. Example: speedZD 100 at deltaTime 0.02 moves it 2 per frame.
                    if (labObj.labRongQi.currentRadZD > 180) {
                        labObj.labRongQi.currentRadZD = -labObj.labRongQi.currentRadZD;
                    }
                    if (labObj.labRongQi.currentRadZD < labObj.labRongQi.maxRadZD) {
                        labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
                    }
                    else {
                        labObj.labRongQi.boolZD = false;
                        labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
                    }
                }
                else if (labObj.labRongQi.currentRadZD > labObj.labRongQi.minRadZD) {
                    labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
                }
                else {
                    labObj.labRongQi.boolZD = true;
                    labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
                }
                gmeShake.transform.eulerAngles = new Vector3(0, 0, labObj.labRongQi.currentRadZD);
                gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
                gameObject.transform.parent = null;
            }
        }

        //倾倒或震荡时关闭连接
        if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang) {
            // While pouring or shaking, every link-by entry and every link-to entry except
            // "YinYong" is switched off, so nothing new attaches mid-motion.
            foreach (Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys) {
                linkByProperty.isEnable = false;
            }
            foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys) {
                if (linkToProperty.linkType == "YinYong")
                continue;
                linkToProperty.isEnable = false;
            }
        }
        else {
            foreach (Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys) {
                linkByProperty.isEnable = true;
            }
            foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys) {
                linkToProperty.isEnable = true;
            }
            // After everything is re-enabled, entry 0 is switched off again unless the angle is 0
            // or 180.
            if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180) {
                labObj.linkToPropertys[0].isEnable = false;
            }
        }
        // Order matters. Own link points are refreshed, Lab3D resolves links, the object moves
        // onto its partners, and position and velocity are clamped. The link points are refreshed
        // again so they match the final pose.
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
    /// Runs after every Update, so the particle corrections use the final pose. The last argument
    /// is 0 for both bubble systems and 1 or 2 for the two precipitate systems.
    /// </summary>
    private void LateUpdate() {
        //粒子位置更新
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
    }
    
    /// <summary>
    /// 更新Link用自身数据
    /// </summary>
    public void UpdateLinkToPropertys() {
        // Entry 2 tracks the object's own origin. The other entries track the LinkToCenter child.
        labObj.linkToPropertys[0].position = linkToCenter.transform.position;
        labObj.linkToPropertys[1].position = linkToCenter.transform.position;
        labObj.linkToPropertys[2].position = gameObject.transform.position;
        labObj.linkToPropertys[3].position = linkToCenter.transform.position;
    }
    /// <summary>
    /// 更新Link用自身数据
    /// </summary>
    public void UpdateLinkByPropertys() {
        // Without a "LinkFromTo" child, the link-by position is left unchanged.
        if (linkByCenterShiGuanKou != null) {
            labObj.linkByPropertys[0].position = linkByCenterShiGuanKou.transform.position;
        }
    }

    /// <summary>
    /// 更新连接的对象位置
    /// </summary>
    public void UpdateTransFormForLink() {
        // Skipped while the object is held, so the hand controls the pose.
        if (gameObject.layer == UnityEngine.LayerMask.NameToLayer("Selected") && Lab3D.mouseState == MouseState.MouseDown) { //被手抓着
            return;
        }
        // A link other than "YinYong" makes the body kinematic and places it at the partner's
        // point plus relativePosition. A "YiChu" link puts the origin there. Other types subtract
        // LinkToCenter's world-space offset so that child lands on the point, e.g. with local
        // offset (0, 0.1, 0) and no rotation or scale, the origin ends up 0.1 below it.
        foreach (var linkTo in labObj.linkedTos) {
            if (linkTo.linkType != "YinYong") {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                if (linkTo.linkType == "YiChu") {
                    labObj.gmeObj.transform.position = linkTo.linkByProperty.position + linkTo.relativePosition;
                }
                else {
                    labObj.gmeObj.transform.position = linkTo.linkByProperty.position + linkTo.relativePosition
                        - gameObject.transform.TransformVector(linkToCenter.transform.localPosition);
                }
            }
            else if (labObj.gmeObj.layer == UnityEngine.LayerMask.NameToLayer("Selected") || labObj.linkedTos.Count == 1) {
                LabObject to = Lab3D.FindLabObjectByGuid(linkTo.guid);
                if (to == null)
                    continue;
                //解决平行问题(连接的是口)
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, to.gmeObj.transform.position.z);
            }
        }
    }
}
