/*
 * Sets up a test-tube lab object and runs it frame by frame. Awake reads a variant code and volume
 * from the GameObject's name prefix. From these it builds a LabObjectChem with movement limits,
 * link slots and a context menu, then adds it to Lab3D.labObjs. Start relies on values from Awake:
 * it fills the vessel's profile, volume and pour tables, scaled by the body's size, and stops the
 * particle systems. Each Update then recomputes the sealed state, menu states and forced tilt,
 * draws contents and effects, and handles dragging, shaking and link snapping. The trigger
 * callbacks keep labObj.gmeLinkByColliders in step with overlapping LinkBy colliders.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering;


public partial class chm_ShiGuan_S : MonoBehaviour {
    //Private variables
    private GameObject gmeBody;
    /// <summary>
    /// World pose saved when a shake starts and written back when the shake time runs out.
    /// </summary>
    private Vector3 backupPosition, backupeulerAngles;
    /// <summary>
    /// Both links resolve to the same child, consCenterShiGuanKou. This one supplies the link-to
    /// positions and the mouth offset in UpdateTransFormForLink.
    /// </summary>
    private GameObject linkToCenter;
    /// <summary>
    /// Supplies the link-by position and is the point a stopper must sit within 0.001 of for the
    /// tube to count as sealed.
    /// </summary>
    private GameObject linkByCenterShiGuanKou;
    /// <summary>
    /// Instance of the "ShiGuanShake" resource that exists only while shaking. The tube is parented
    /// to it, swung with it and unparented each frame, and the instance is destroyed when shaking
    /// ends.
    /// </summary>
    private GameObject gmeShake;

    // 在awake初始化中会获取这些值
    private GameObject gmeLiquidMesh;
    /// <summary>
    /// Ratio of the body's local x scale to 0.024. It multiplies every radius and horizontal offset
    /// in Start, so a body with x scale 0.048 gets a value of 2 and doubles them all.
    /// </summary>
    private float initMeshScaleX;
    /// <summary>
    /// Same idea for height against 0.02146; every profile height, pour height and tube axis value
    /// in Start is multiplied by it.
    /// </summary>
    private float initMeshScaleY;
    /// <summary>
    /// Volume ratio to the largest variant, 98.125. For the 泥土 variant it is 50.24 / 98.125 ≈
    /// 0.512, so the 98 ml table entries become about 50.2.
    /// </summary>
    private float initmlScale;
    private GameObject gmeGasMesh;
    private GameObject gmeSolidMesh;
    //泥土固体粉末
    private GameObject gmeSolidMeshFenMo;
    //很多块泥土
    private GameObject[] gmeSolidMeshKeLi = new GameObject[10];
    /// <summary>
    /// Bubble emitter children. Type A becomes the solid-bubble system and type B the liquid-bubble
    /// system in Start.
    /// </summary>
    private GameObject gmePSQiPaoTypeA;
    private GameObject gmePSQiPaoTypeB;
    /// <summary>
    /// Assigned from outside, since Awake never looks it up. Start calls Stop on it, so it has to
    /// be set before Start runs.
    /// </summary>
    public ParticleSystem psParticleSteam;  // 声明公共的粒子系统
    /// <summary>
    /// Precipitate emitter children. They are handed to labRongQi in Start and corrected each
    /// LateUpdate.
    /// </summary>
    private GameObject gmePSChenDianTypeA;
    private GameObject gmePSChenDianTypeB;
    private LabObjectChem labObj;
    /// <summary>
    /// Four-character variant code picked in Awake. Update parses its first two characters as a
    /// number to place the shake pivot.
    /// </summary>
    private string mlType;
    private float fml;
    /// <summary>
    /// Inset of the desktop position limits on x and z. Every variant in Awake sets it to 0.03.
    /// </summary>
    private float halfR = 0.03f;

    /// <summary>
    /// Time.time when the current shake began, compared against labRongQi.lifeTimeZD.
    /// </summary>
    private float startTimeZD;
    /// <summary>
    /// True from the frame a shake starts until lifeTimeZD has passed. It stops a second shake rig
    /// from being created while one runs.
    /// </summary>
    private bool isShaking;

    /// <summary>
    /// Must run before Start, because Start reads labObj, initMeshScaleX/Y and initmlScale set
    /// here.
    /// </summary>
    private void Awake() {
        this.gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, "consBody");
        this.gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "psQiPaoTypeA");
        this.gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "psQiPaoTypeB");
        this.gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "psChenDianTypeA");
        this.gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "psChenDianTypeB");
        this.linkToCenter = Lab3D.GetChildGameObjectStartsWith(gameObject, "consCenterShiGuanKou");
        this.linkByCenterShiGuanKou = Lab3D.GetChildGameObjectStartsWith(gameObject, "consCenterShiGuanKou");

        // The first matching name prefix picks the variant code and its volume fml. If no prefix
        // matches, mlType stays null and fml stays 0, so initmlScale becomes 0 and the switch
        // below logs an error.
        if (gameObject.name.StartsWith("消毒液")) {
            this.mlType = "0300";
            this.fml = 6.28f;
            // Post-increment: the name uses the current counter and then bumps it, which is why
            // showName later uses ObjNameNO - 1 to get the same number.
            gameObject.name = "消毒液" + Lab3D.ObjNameNO++;
        } else if (gameObject.name.StartsWith("硫代硫酸钠")) {
            this.mlType = "9800";
            this.fml = 10.85f;
            gameObject.name = "硫代硫酸钠" + Lab3D.ObjNameNO++;
        } else if (gameObject.name.StartsWith("火山灰")) {
            this.mlType = "5000";
            this.fml = 21.2f;
            gameObject.name = "火山灰" + Lab3D.ObjNameNO++;
        } else if (gameObject.name.StartsWith("A")) {
            this.mlType = "3000";
            this.fml = 36.6f;
            gameObject.name = "A" + Lab3D.ObjNameNO++;
        } else if (gameObject.name.StartsWith("泥土")) {
            this.mlType = "4000";
            this.fml = 50.24f;
            gameObject.name = "泥土" + Lab3D.ObjNameNO++;
        } else if (gameObject.name.StartsWith("过氧乙酸")) {
            this.mlType = "0038";
            this.fml = 98.125f;
            gameObject.name = "过氧乙酸" + Lab3D.ObjNameNO++;
        }

        this.gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "consLiquidMesh");
        this.gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "consGasMesh");
        // Example: a body x scale of 0.024 gives 1, and 0.012 gives 0.5.
        this.initMeshScaleX = this.gmeBody.transform.localScale.x / 0.024f;
        this.initMeshScaleY = this.gmeBody.transform.localScale.y / 0.02146f;
        this.initmlScale = this.fml / 98.125f;
        this.gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "consSolidMesh");
        this.gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gameObject, "consSolidMeshFenMo");
        for (int i = 0; i < 10; i++) {
            this.gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gameObject, "consSolidMeshKeLi" + i);
        }

        // The lab object shares this GameObject and name, and its chemContainer points back at it.
        this.labObj = new LabObjectChem();
        this.labObj.gmeObj = gameObject;
        this.labObj.name = gameObject.name;
        this.labObj.showName = "试管" + (Lab3D.ObjNameNO - 1);
        this.labObj.parentName = "";
        this.labObj.chemContainer.labObj = this.labObj;

        // -1 marks "no range". Only a positive rangeY from the switch is copied into the y ranges
        // of the link-to slots.
        float rangeY = -1f;
        switch (this.mlType) {
            case "0300":
                this.labObj.prefabName = "0300-shiguan";
                this.labObj.type = "shiguan0300";
                this.halfR = 0.03f;
                rangeY = 0.04f;
                break;
            case "9800":
                this.labObj.prefabName = "9800-shiguan";
                this.labObj.type = "shiguan9800";
                this.halfR = 0.03f;
                rangeY = 0.048f;
                break;
            case "5000":
                this.labObj.prefabName = "5000-shiguan";
                this.labObj.type = "shiguan5000";
                this.halfR = 0.03f;
                rangeY = 0.06f;
                break;
            case "3000":
                this.labObj.prefabName = "3000-shiguan";
                this.labObj.type = "shiguan3000";
                this.halfR = 0.03f;
                rangeY = 0.072f;
                break;
            case "4000":
                this.labObj.prefabName = "4000-shiguan";
                this.labObj.type = "shiguan4000";
                this.halfR = 0.03f;
                rangeY = 0.08f;
                break;
            case "0038":
                this.labObj.prefabName = "0038-shiguan";
                this.labObj.type = "shiguan0038";
                this.halfR = 0.03f;
                rangeY = 0.1f;
                break;
            default:
                Debug.LogError("未知的试管类型");
                break;
        }

        // Snapshot of the initial pose. Start writes it back to the transform before the first
        // frame.
        this.labObj.position0 = transform.position;
        this.labObj.eulerAngles0 = transform.eulerAngles;
        this.labObj.scale0 = transform.localScale;
        this.labObj.isCastShadows = true;
        this.labObj.isRigidbody = true;
        this.labObj.isUseGravity = false;
        this.labObj.isKinematic = false;
        // The mass comes from the Rigidbody when one exists, otherwise it defaults to 1.
        Rigidbody rb = this.labObj.gmeObj.GetComponent<Rigidbody>();
        if (rb != null) {
            this.labObj.mass = rb.mass;
        } else {
            this.labObj.mass = 1f;
        }

        this.labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        this.labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        this.labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // Limits span the desktop bounds, shrunk by halfR on x and z only. With halfR 0.03 the
        // tube's centre stays 0.03 inside each side edge, while y is left at the desktop's own
        // bounds.
        this.labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        this.labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
        // Rotation about x and y is marked fixed against a zero minimum, while z is left unlimited
        // so the tube can be tilted and swung about z.
        this.labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        this.labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        this.labObj.limitEZType = ConstLimit.LIMIT_NONE;
        this.labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
        // Linear and angular velocity on every axis are marked fixed, with zero minimums.
        this.labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        this.labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        this.labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        this.labObj.limitMinVelocity = Vector3.zero;
        this.labObj.limitAVXType = ConstLimit.LIMIT_FIXED;
        this.labObj.limitAVYType = ConstLimit.LIMIT_FIXED;
        this.labObj.limitAVZType = ConstLimit.LIMIT_FIXED;
        this.labObj.limitMinAngleVelocity = Vector3.zero;

        //铰链设置
        {
            // The single slot others attach to, at the tube mouth. It takes one link at most,
            // within -0.02..0.02 on x and z and -0.05..0.03 on y around the mouth.
            Lab3D.LinkByProperty linkByProperty = new Lab3D.LinkByProperty();//铰链处PropertyBy信息
            linkByProperty.linkType = "A-B";
            linkByProperty.linkNameSW = "consCenterShiGuanKou";
            linkByProperty.maxLinkCount = 1;
            linkByProperty.rangeMin = new Vector3(-0.02f, -0.05f, -0.02f);
            linkByProperty.rangeMax = new Vector3(0.02f, 0.03f, 0.02f);
            this.labObj.linkByPropertys.Add(linkByProperty);
        }

        {
            // Link-to slots are added in a fixed order, 0 "NullA-B", 1 "NullnB2" and 2 "a-B".
            // Update disables index 0 by position, and UpdateLinkToPropertys sets positions by
            // index.
            Lab3D.LinkToProperty lpexit = new Lab3D.LinkToProperty();
            lpexit.linkType = "NullA-B";
            lpexit.linkNameSW = "consCenterShiGuanKou";//中心
            lpexit.position = gameObject.transform.position;
            lpexit.yRevType = Lab3D.RevType.HuaDong;
            // The slide range on y is ±rangeY. Example: the 5000 variant allows -0.06 to 0.06.
            if (rangeY > 0f) {
                lpexit.rangeMin.y = -rangeY;
                lpexit.rangeMax.y = rangeY;
                lpexit._rangeMin.y = -rangeY;
                lpexit._rangeMax.y = rangeY;
            }
            lpexit.ryRevType = 1;
            lpexit.ry = 0;
            lpexit.isCheckByColliderTrigger = true;
            this.labObj.linkToPropertys.Add(lpexit);

            Lab3D.LinkToProperty lp_inside = new Lab3D.LinkToProperty();
            lp_inside.linkType = "NullnB2";
            lp_inside.linkNameSW = "consCenterShiGuanKou";
            lp_inside.position = gameObject.transform.position;
            lp_inside.yRevType = Lab3D.RevType.HuaDong;
            if (rangeY > 0f) {
                lp_inside.rangeMin.y = -rangeY;
                lp_inside.rangeMax.y = rangeY;
                lp_inside._rangeMin.y = -rangeY;
                lp_inside._rangeMax.y = rangeY;
            }
            lp_inside.ryRevType = 1;
            lp_inside.ry = 0;
            lp_inside.isCheckByColliderTrigger = true;
            lp_inside.isCheckByColliderTrigger = false;
            this.labObj.linkToPropertys.Add(lp_inside);

            // Targets consLiquidMeshInside with all three axes DingDian and a zero range minimum.
            // UpdateTransFormForLink positions "a-B" links without the mouth offset.
            Lab3D.LinkToProperty lp_inside2 = new Lab3D.LinkToProperty();
            lp_inside2.linkType = "a-B";
            lp_inside2.linkNameSW = "consLiquidMeshInside";
            lp_inside2.position = gameObject.transform.position;
            lp_inside2.xRevType = Lab3D.RevType.DingDian;
            lp_inside2.yRevType = Lab3D.RevType.DingDian;
            lp_inside2.zRevType = Lab3D.RevType.DingDian;
            lp_inside2.rangeMin = new Vector3(0f, 0f, 0f);
            lp_inside2.isCheckByColliderTrigger = false;
            this.labObj.linkToPropertys.Add(lp_inside2);
        }
        Lab3D.AddTCBoxA(this.labObj, "consCenterShiGuanKou");
        // intDates[0] holds the requested tilt in degrees. Update reacts to 0, 180, -45 and -95.
        this.labObj.intDates.Add(0);
        this.labObj.isMenuEnable = true;

        this.labObj.labMenu = new LabMenu();
        // The menu offset grows with the body's x scale, e.g. 30 × 2 = 60 when initMeshScaleX is
        // 2.
        this.labObj.labMenu.menuPosition = new Vector3(30.0f * initMeshScaleX, 30.0f * initMeshScaleX, 0);
        this.labObj.labMenu.iCount = 10;
        this.labObj.labMenu.strMenu = new string[10];
        this.labObj.labMenu.iMenuState = new int[10];
        // Items 0-2 start enabled and are recomputed every Update. Items 3-8 are given state 2 and
        // are not touched again here.
        this.labObj.labMenu.strMenu[0] = "滴加满";
        this.labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        this.labObj.labMenu.strMenu[1] = "去掉满";
        this.labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
        this.labObj.labMenu.strMenu[2] = "盖上盖子";
        this.labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
        this.labObj.labMenu.strMenu[3] = "清倒";
        this.labObj.labMenu.iMenuState[3] = 2;
        this.labObj.labMenu.strMenu[4] = "真空蒸发";
        this.labObj.labMenu.iMenuState[4] = 2;
        this.labObj.labMenu.strMenu[5] = "卸载蒸发";
        this.labObj.labMenu.iMenuState[5] = 2;
        this.labObj.labMenu.strMenu[6] = "混匀";
        this.labObj.labMenu.iMenuState[6] = 2;
        this.labObj.labMenu.strMenu[7] = "清理";
        this.labObj.labMenu.iMenuState[7] = 2;
        this.labObj.labMenu.strMenu[8] = "盖塞子";
        this.labObj.labMenu.iMenuState[8] = 2;
        this.labObj.settingDialogName = "试管设置";
        Lab3D.labObjs.Add(this.labObj);
    }

    /// <summary>
    /// Tables filled here are all scaled by the ratios from Awake, so scaled tubes get matching
    /// geometry.
    /// </summary>
    private void Start() {
        this.psParticleSteam.Stop();

        this.labObj.labRongQi.HRCount = 10;
        this.labObj.labRongQi.degStep = 3f;
        this.labObj.labRongQi.HRStep = new float[this.labObj.labRongQi.HRCount, 2];
        // These are paired height/radius profile points from the bottom to the mouth. Heights must
        // keep increasing. The last height, 0.1991, matches the pour point height set in
        // talmeRelPoint.
        float[] hrHeights = { 0.002f, 0.003f, 0.004f, 0.005f, 0.006f, 0.007f, 0.008f, 0.009f, 0.01f, 0.1991f };
        // Radii widen from the bottom and level off at 0.0113, giving a rounded base and a
        // straight wall; each radius pairs with the height at the same index.
        float[] hrRadius = { 0.0031f, 0.0062f, 0.0075f, 0.0085f, 0.00935f, 0.01f, 0.0106f, 0.0111f, 0.0113f, 0.0113f };
        for (int i = 0; i < hrHeights.Length; i++) {
            // Example: with initMeshScaleY 2 the last height becomes 0.3982.
            this.labObj.labRongQi.HRStep[i, 0] = hrHeights[i] * this.initMeshScaleY;
            this.labObj.labRongQi.HRStep[i, 1] = hrRadius[i] * this.initMeshScaleX;
        }
        this.labObj.labRongQi.CreatInitMesh(true, true, true);

        // Two points map level to volume: 0 at height 0.001 and 98 × initmlScale at 0.198. For the
        // 火山灰 variant that is 98 × 0.216 ≈ 21.2 at full height.
        this.labObj.labRongQi.HVCount = 2;
        this.labObj.labRongQi.HVStep = new float[this.labObj.labRongQi.HVCount, 2];
        this.labObj.labRongQi.HVStep[0, 0] = 0.001f * this.initMeshScaleY;//液位
        this.labObj.labRongQi.HVStep[0, 1] = 0f;//体积
        this.labObj.labRongQi.HVStep[1, 0] = 0.198f * this.initMeshScaleY;
        this.labObj.labRongQi.HVStep[1, 1] = 98f * this.initmlScale;

        this.labObj.labRongQi.QDCount = 6;
        this.labObj.labRongQi.QDStep = new float[this.labObj.labRongQi.QDCount, 3];
        // Pour table: as the angle goes from 90 down to 30, the paired volume goes from 0 up to
        // 98, scaled by initmlScale. The third column is left at 0.
        float[] qdDegs = { 90f, 85f, 80f, 75f, 70f, 30f };
        float[] qdVolumes = { 0f, 30f, 60f, 80f, 90f, 98f };
        for (int i = 0; i < qdDegs.Length; i++) {
            this.labObj.labRongQi.QDStep[i, 0] = qdDegs[i];
            this.labObj.labRongQi.QDStep[i, 1] = qdVolumes[i] * this.initmlScale;
            this.labObj.labRongQi.QDStep[i, 2] = 0f;
        }

        this.labObj.labRongQi.QDSolidCount = 3;
        this.labObj.labRongQi.QDSolidStep = new float[this.labObj.labRongQi.QDSolidCount, 2];
        // Solid pour offsets are symmetric: -95.1° pairs with +0.0115 × initMeshScaleX, 0° with 0,
        // and 95.1° with the negated offset.
        this.labObj.labRongQi.QDSolidStep[0, 0] = -95.1f;
        this.labObj.labRongQi.QDSolidStep[0, 1] = 0.0115f * this.initMeshScaleX;
        this.labObj.labRongQi.QDSolidStep[1, 0] = 0f;
        this.labObj.labRongQi.QDSolidStep[1, 1] = 0f;
        this.labObj.labRongQi.QDSolidStep[2, 0] = 95.1f;
        this.labObj.labRongQi.QDSolidStep[2, 1] = -0.0115f * this.initMeshScaleX;

        // Pour point near the mouth wall, at the same height as the last profile point. Update
        // also uses half its y as the tilt pivot.
        this.labObj.labRongQi.talmeRelPoint = new Vector2(-0.0111f * this.initMeshScaleX, 0.1991f * this.initMeshScaleY);
        this.labObj.labRongQi.yBottomQD = 0.002f * this.initMeshScaleY;
        this.labObj.labRongQi.maxHeightQD = 0.25f * this.initMeshScaleY;
        this.labObj.labRongQi.SQXb2 = 0.2f;
        this.labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * this.initMeshScaleY, 0);
        this.labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.1988f * this.initMeshScaleY, 0);
        this.labObj.labRongQi.daoGuanAxisR = 0.009f * this.initMeshScaleX;
        // The full-height volume times 1e-6 turns millilitres into cubic metres. For 过氧乙酸 that is
        // 98 × 1e-6 = 9.8e-5.
        this.labObj.chemContainer.fMaxV = this.labObj.labRongQi.HVStep[this.labObj.labRongQi.HVCount - 1, 1] * 0.000001f;
        LabRongQi.initGasDX(labObj.chemContainer);

        this.labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.001f, 0);
        this.labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.001f, 0);
        this.labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.01f, 0);
        this.labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.01f, 0);

        // The emission and shape modules are cached next to each system before it is stopped, so
        // labRongQi can drive them later.
        this.labObj.labRongQi.psSolidQiPao = this.gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
        this.labObj.labRongQi.emSolidQiPao = this.labObj.labRongQi.psSolidQiPao.emission;
        this.labObj.labRongQi.shapeSolidQiPao = this.labObj.labRongQi.psSolidQiPao.shape;
        this.labObj.labRongQi.psSolidQiPao.Stop();
        this.labObj.labRongQi.psLiquidQiPao = this.gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
        this.labObj.labRongQi.emLiquidQiPao = this.labObj.labRongQi.psLiquidQiPao.emission;
        this.labObj.labRongQi.shapeLiquidQiPao = this.labObj.labRongQi.psLiquidQiPao.shape;
        this.labObj.labRongQi.psLiquidQiPao.Stop();
        this.labObj.labRongQi.psChenDianTypeA = this.gmePSChenDianTypeA.GetComponent<ParticleSystem>();
        this.labObj.labRongQi.emChenDianTypeA = this.labObj.labRongQi.psChenDianTypeA.emission;
        this.labObj.labRongQi.shapeChenDianTypeA = this.labObj.labRongQi.psChenDianTypeA.shape;
        this.labObj.labRongQi.psChenDianTypeA.Stop();
        this.labObj.labRongQi.psChenDianTypeB = this.gmePSChenDianTypeB.GetComponent<ParticleSystem>();
        this.labObj.labRongQi.emChenDianTypeB = this.labObj.labRongQi.psChenDianTypeB.emission;
        this.labObj.labRongQi.shapeChenDianTypeB = this.labObj.labRongQi.psChenDianTypeB.shape;
        this.labObj.labRongQi.psChenDianTypeB.Stop();

        // Reapplies the Awake snapshot: rotation is reset to identity and then rotated by the
        // stored Euler angles.
        this.labObj.gmeObj.transform.position = this.labObj.position0;
        this.labObj.gmeObj.transform.rotation = Quaternion.identity;
        this.labObj.gmeObj.transform.Rotate(this.labObj.eulerAngles0);
        this.labObj.gmeObj.transform.localScale = this.labObj.scale0;
        if (this.labObj.isRigidbody) {
            this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = this.labObj.isUseGravity;
            this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = this.labObj.isKinematic;
        }
        // Limits and link positions are applied and then Update is called directly, so the tube is
        // drawn and positioned in its correct state before the first frame.
        Lab3D.FixPosition(this.labObj);
        Lab3D.FixVelocity(this.labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Update();
    }

    /// <summary>
    /// Every entering collider on the LinkBy layer is appended, so an object entering twice appears
    /// twice.
    /// </summary>
    private void OnTriggerEnter(Collider other) {
        //检测LabObj与LinkBy地碰撞情况
        if (other.gameObject.layer == LayerMask.NameToLayer("LinkBy")) {
            this.labObj.gmeLinkByColliders.Add(other.gameObject);
        }
    }
    /// <summary>
    /// Only the first matching entry is removed per exit, so each exit balances one enter.
    /// </summary>
    private void OnTriggerExit(Collider other) {
        //检测LabObj与LinkBy地碰撞情况
        if (other.gameObject.layer == LayerMask.NameToLayer("LinkBy")) {
            for (int i = 0; i < this.labObj.gmeLinkByColliders.Count; i++) {
                if (this.labObj.gmeLinkByColliders[i] == other.gameObject) {
                    this.labObj.gmeLinkByColliders.RemoveAt(i);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Runs after Update has moved the tube. The last argument is 0 for both bubble systems and 1
    /// or 2 for precipitate A or B.
    /// </summary>
    private void LateUpdate() {
        LabRongQi.PSXiuZheng(this.labObj.labRongQi.psSolidQiPao, this.labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(this.labObj.labRongQi.psLiquidQiPao, this.labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(this.labObj.labRongQi.psChenDianTypeA, this.labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(this.labObj.labRongQi.psChenDianTypeB, this.labObj, gmePSChenDianTypeB.transform.localPosition, 2);
    }

    private void Update() {
        // The sealed flag is reset every frame. It is set again only if the first linked-by 塞子
        // object that has links of its own sits within 0.001 of the mouth. The loop breaks after
        // that first stopper whether or not it is close enough.
        this.labObj.chemContainer.isMiFeng = false;
        for (int i = 0; i < this.labObj.linkedBys.Count; ++i) {
            LabObject gmObj = Lab3D.FindLabObjectByGuid(this.labObj.linkedBys[i].linkByGuid);
            if (gmObj == null) continue;
            if (!gmObj.name.StartsWith("塞子")) continue;
            if (gmObj.linkedBys.Count <= 0) continue;
            if (UnityEngine.Vector3.Distance(linkByCenterShiGuanKou.transform.position, gmObj.gmeObj.transform.position) < 0.001f) {
                this.labObj.chemContainer.isMiFeng = true;
            }
            break;
        }
        // Any tilt other than 0 or 180 turns off link-to slot 0.
        if (this.labObj.intDates[0] != 0 && this.labObj.intDates[0] != 180) {
            this.labObj.linkToPropertys[0].isEnable = false;
        }

        // Each auto-controlled item keeps a Hide state. Otherwise it starts enabled and is set to
        // 0 by any blocking condition.
        if (this.labObj.isMenuEnable && this.labObj.isMenuAutoControl) {
            // Item 0 is blocked when sealed, pouring, inverted, held by anything, or linked to
            // something other than a lone "NullAB" link.
            if (this.labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide) {
                this.labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
                if (this.labObj.chemContainer.isMiFeng) this.labObj.labMenu.iMenuState[0] = 0;
                if (this.labObj.labRongQi.isTalmeRel) this.labObj.labMenu.iMenuState[0] = 0;
                if (this.labObj.labRongQi.isDaoZhi) this.labObj.labMenu.iMenuState[0] = 0;
                if (this.labObj.linkedBys.Count > 0) this.labObj.labMenu.iMenuState[0] = 0;
                if (this.labObj.linkedTos.Count > 1) this.labObj.labMenu.iMenuState[0] = 0;
                if (this.labObj.linkedTos.Count == 1 && this.labObj.linkedTos[0].linkType != "NullAB") this.labObj.labMenu.iMenuState[0] = 0;
            }
            // Item 1 is enabled only while the tube is inverted or pouring.
            if (this.labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide) {
                this.labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                if (!this.labObj.labRongQi.isDaoZhi && !this.labObj.labRongQi.isTalmeRel) {
                    this.labObj.labMenu.iMenuState[1] = 0;
                }
            }
            if (this.labObj.labMenu.iMenuState[2] != (int)EnumMenuState.Hide) {
                this.labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
                if (this.labObj.linkedTos.Count > 1) this.labObj.labMenu.iMenuState[2] = 0;
                if (this.labObj.linkedTos.Count == 1 && this.labObj.linkedTos[0].linkType != "NullAB") this.labObj.labMenu.iMenuState[2] = 0;
            }
        }

        // Pouring overrides any requested tilt: forceDeg is held at 180 and the forced snap is
        // released.
        if (this.labObj.labRongQi.isTalmeRel) {
            this.labObj.labRongQi.isForceDeg = false;
            this.labObj.labRongQi.forceDeg = 180f;
        } else if (!this.labObj.labRongQi.isZhenDang) {
            // Only the targets 0, -45 and -95 snap here, and only when forceDeg is more than 1
            // degree away. Example: intDates[0] = -45 with forceDeg 0 sets forceDeg to -45 and
            // rotates the tube to -45 once. In later frames the difference is 0, so it does not
            // repeat.
            int deg = this.labObj.intDates[0];
            if ((deg == 0 && Mathf.Abs(this.labObj.labRongQi.forceDeg - 0f) > 1)
                || (deg == -45 && Mathf.Abs(this.labObj.labRongQi.forceDeg - -45f) > 1)
                || (deg == -95 && Mathf.Abs(this.labObj.labRongQi.forceDeg - -95f) > 1)) {
                this.labObj.labRongQi.isForceDeg = true;
                this.labObj.labRongQi.forceDeg = this.labObj.intDates[0];
                // The pivot is half the pour-point height up the tube's local axis. The tube is
                // first rotated back by its current z angle, then given identity rotation, then
                // rotated to the target about that pivot.
                Vector3 center = new Vector3(0f, this.labObj.labRongQi.talmeRelPoint.y / 2f, 0f);
                Vector3 pivot = gameObject.transform.TransformPoint(center);
                this.labObj.gmeObj.transform.RotateAround(pivot, Vector3.forward, -this.labObj.gmeObj.transform.eulerAngles.z);
                this.labObj.gmeObj.transform.rotation = Quaternion.identity;
                this.labObj.gmeObj.transform.RotateAround(pivot, Vector3.forward, (float)this.labObj.intDates[0]);
            }
        }
        // While held at -95 with nothing linked by and not pouring, the liquid is cleared every
        // frame.
        if (!this.labObj.labRongQi.isTalmeRel && this.labObj.labRongQi.forceDeg == -95f && this.labObj.linkedBys.Count == 0) {
            this.labObj.chemContainer.ClearLiquid();
        }

        // The mesh and particle objects are passed by ref, so these draw calls may replace the
        // references this component holds.
        this.labObj.labRongQi.DrawAll(this.labObj, ref this.gmeLiquidMesh, ref this.gmeGasMesh, ref this.gmeSolidMeshFenMo, ref this.gmeSolidMeshKeLi);
        this.labObj.labRongQi.DrawQiPao(this.labObj, ref this.gmePSQiPaoTypeA, ref this.gmePSQiPaoTypeB);
        this.labObj.labRongQi.DrawChenDian(this.labObj, ref this.gmePSChenDianTypeA, ref this.gmePSChenDianTypeB);
        // A sealed tube shows no steam. Otherwise the steam system is driven by labRongQi.
        if (this.labObj.chemContainer.isMiFeng) {
            psParticleSteam.Stop();
        } else {
            this.labObj.labRongQi.DrawZhengQi(this.psParticleSteam);
        }
        this.labObj.labRongQi.DealTalmeRel(this.labObj, 0f);
        this.labObj.labRongQi.DealYiChu(this.labObj);

        // While the tube is on the LayerOfIsChemObj layer and the mouse is down, gravity is off
        // and the body is put to sleep with zero velocity. Otherwise the flags from labObj come
        // back, the body is woken, and only vertical velocity is kept.
        if (gameObject.layer == LayerMask.NameToLayer("LayerOfIsChemObj") && Lab3D.mouseState == MouseState.MouseDown) {
            if (this.labObj.gmeObj.GetComponent<Rigidbody>() != null) {
                this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                this.labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                this.labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
        } else {
            if (this.labObj.gmeObj.GetComponent<Rigidbody>() != null) {
                this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = this.labObj.isUseGravity;
                this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = this.labObj.isKinematic;
                this.labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                this.labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, this.labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }

        // When shadows are not forced on, the body casts shadows only while on the
        // LayerOfIsChemObj layer.
        if (Lab3D.isAlwaysShowShadow) {
            this.gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
        } else {
            if (this.gameObject.layer != LayerMask.NameToLayer("LayerOfIsChemObj")) {
                this.gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
            } else {
                this.gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
            }
        }

        // A shake starts only when nothing holds the tube and it is linked to nothing, or only
        // through one "NullAB" link; otherwise the request is cancelled.
        if (this.labObj.labRongQi.isZhenDang && !this.isShaking) {
            bool isFree = this.labObj.linkedBys.Count == 0
                && (this.labObj.linkedTos.Count == 0 || (this.labObj.linkedTos.Count == 1 && this.labObj.linkedTos[0].linkType == "NullAB"));
            if (isFree) {
                this.backupPosition = gameObject.transform.position;//保存下位置
                this.backupeulerAngles = gameObject.transform.eulerAngles;
                // The shake pivot sits above the tube by the first two code digits × 0.0075.
                // Example: "50" gives 0.375 and "03" gives 0.0225.
                Vector3 ggg = gameObject.transform.position + new Vector3(0, (float.Parse(this.mlType.Substring(0, 2))) * 0.0075f, 0);
                this.gmeShake = Instantiate(Resources.Load("ShiGuanShake"), ggg, Quaternion.identity) as GameObject;
                gameObject.transform.parent = gmeShake.transform;
                this.isShaking = true;
                this.startTimeZD = Time.time;
            } else {
                this.labObj.labRongQi.isZhenDang = false;
                this.isShaking = false;
            }
        }

        if (isShaking) {
            // When lifeTimeZD has passed, the saved pose is restored, the rig destroyed and the
            // request cleared.
            if (Time.time - startTimeZD > this.labObj.labRongQi.lifeTimeZD) {
                this.isShaking = false;
                gameObject.transform.position = this.backupPosition;//归位
                gameObject.transform.eulerAngles = backupeulerAngles;
                Destroy(gmeShake);
                this.labObj.labRongQi.isZhenDang = false;
            } else {
                // With the world pose kept on parenting, the tube is swung with the rig's z
                // rotation. It is then given the rig's orientation and unparented, keeping the
                // swung world pose.
                gameObject.transform.parent = gmeShake.transform;
                if (this.labObj.labRongQi.boolZD) {
                    // An angle above 180 is mirrored to its negative before the range checks.
                    if (this.labObj.labRongQi.currentRadZD > 180f) {
                        this.labObj.labRongQi.currentRadZD = -this.labObj.labRongQi.currentRadZD;
                    }
                    // Ping-pong motion: boolZD true raises the angle by speedZD × deltaTime up to
                    // maxRadZD, then flips; false lowers it down to minRadZD, then flips back.
                    if (this.labObj.labRongQi.currentRadZD < this.labObj.labRongQi.maxRadZD) {
                        this.labObj.labRongQi.currentRadZD += this.labObj.labRongQi.speedZD * Time.deltaTime;
                        this.gmeShake.transform.eulerAngles = new Vector3(0, 0, this.labObj.labRongQi.currentRadZD);
                    } else {
                        this.labObj.labRongQi.boolZD = false;
                        this.labObj.labRongQi.currentRadZD -= this.labObj.labRongQi.speedZD * Time.deltaTime;
                        this.gmeShake.transform.eulerAngles = new Vector3(0, 0, this.labObj.labRongQi.currentRadZD);
                    }
                } else {
                    if (this.labObj.labRongQi.currentRadZD > this.labObj.labRongQi.minRadZD) {
                        this.labObj.labRongQi.currentRadZD -= this.labObj.labRongQi.speedZD * Time.deltaTime;
                        this.gmeShake.transform.eulerAngles = new Vector3(0, 0, this.labObj.labRongQi.currentRadZD);
                    } else {
                        this.labObj.labRongQi.boolZD = true;
                        this.labObj.labRongQi.currentRadZD += this.labObj.labRongQi.speedZD * Time.deltaTime;
                        this.gmeShake.transform.eulerAngles = new Vector3(0, 0, this.labObj.labRongQi.currentRadZD);
                    }
                }
                gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
                gameObject.transform.parent = null;
            }
        }

        // While pouring or shaking, every link-by slot is disabled, and every link-to slot except
        // ones typed "NullAB".
        if (this.labObj.labRongQi.isTalmeRel || this.labObj.labRongQi.isZhenDang) {
            foreach (Lab3D.LinkByProperty l in this.labObj.linkByPropertys) {
                l.isEnable = false;
            }
            foreach (Lab3D.LinkToProperty l in this.labObj.linkToPropertys) {
                if (l.linkType != "NullAB") l.isEnable = false;
            }
        } else {
            // Otherwise all slots are re-enabled, except slot 0, which stays off for tilts other
            // than 0 and 180, as earlier in this frame.
            foreach (Lab3D.LinkByProperty l in this.labObj.linkByPropertys) {
                l.isEnable = true;
            }
            foreach (Lab3D.LinkToProperty l in this.labObj.linkToPropertys) {
                l.isEnable = true;
            }
            if (this.labObj.intDates[0] != 0 && this.labObj.intDates[0] != 180) {
                this.labObj.linkToPropertys[0].isEnable = false;
            }
        }

        // Link positions are refreshed before Lab3D updates the links and this tube snaps to its
        // targets. They are refreshed again after limits are applied, so the stored positions
        // match the final pose.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(this.labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(this.labObj);
        Lab3D.FixVelocity(this.labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    public void UpdateLinkByPropertys() {
        // Skips when the mouth child was not found.
        if (this.linkByCenterShiGuanKou != null) { this.labObj.linkByPropertys[0].position = this.linkByCenterShiGuanKou.transform.position; }
    }
    public void UpdateLinkToPropertys() {
        // Slots 0, 1 and 3 follow the mouth centre, and slot 2 follows the tube's root.
        this.labObj.linkToPropertys[0].position = this.linkToCenter.transform.position;
        this.labObj.linkToPropertys[1].position = this.linkToCenter.transform.position;
        this.labObj.linkToPropertys[2].position = this.gameObject.transform.position;
        this.labObj.linkToPropertys[3].position = this.linkToCenter.transform.position;
    }
    /// <summary>
    /// 更新自身被控制
    /// </summary>
    public void UpdateTransFormForLink() {
        // A tube being dragged is left where the mouse puts it.
        if (this.gameObject.layer == LayerMask.NameToLayer("LayerOfIsChemObj") && Lab3D.mouseState == MouseState.MouseDown) {
            return;
        }
        foreach (Lab3D.LinkedTo lt in this.labObj.linkedTos)
        {
            // Any link other than "NullAB" makes the body kinematic and moves the tube to the
            // target position plus the stored relative offset.
            if (lt.linkType != "NullAB") {
                this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                if (lt.linkType == "a-B") {
                    // For "a-B", a tube that is not upright first has its local rotation zeroed
                    // and skips moving for this link in this frame.
                    if (base.transform.localEulerAngles.z != 0f) {
                        base.transform.localEulerAngles = new Vector3(0, 0, 0);
                        continue;
                    }
                    this.labObj.gmeObj.transform.position = lt.linkByProperty.position + lt.relativePosition;
                } else {
                    // Other types subtract the world-space offset of the mouth centre, so the
                    // mouth, not the root, lands on the target.
                    this.labObj.gmeObj.transform.position = lt.linkByProperty.position + lt.relativePosition - this.gameObject.transform.TransformVector(this.linkToCenter.transform.localPosition);
                }
            } else {
                // A "NullAB" link only copies the other object's z position. It applies while on
                // the LayerOfIsChemObj layer or when it is the tube's only link, and is skipped if
                // the object cannot be found.
                if (this.labObj.gmeObj.layer != LayerMask.NameToLayer("LayerOfIsChemObj") && this.labObj.linkedTos.Count != 1) continue;
                if (Lab3D.FindLabObjectByGuid(lt.guid) == null) continue;
                GameObject other = Lab3D.FindLabObjectByGuid(lt.guid).gmeObj;
                this.labObj.gmeObj.transform.position = new Vector3(this.labObj.gmeObj.transform.position.x, this.labObj.gmeObj.transform.position.y, other.transform.position.z);
            }
        }
    }
}
