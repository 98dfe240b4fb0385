/*
 * Drives one test tube in a 3D chemistry lab scene. Awake reads the tube's capacity from its scene
 * name, builds a LabObjectChem with movement limits, link properties and a ten-entry menu, and
 * adds it to Lab3D.labObjs. Start finds the companion layered-liquid object in that list, scales
 * fixed geometry, volume and pour tables into labObj.labRongQi, and wires the particle systems.
 * Each Update copies layered-liquid amounts into the companion, works out the seal state, menu
 * states and forced tilt, redraws liquid and effects, runs the shake animation and re-applies link
 * positions; LateUpdate then tints both liquid materials by which substances are present. Start
 * must run before Update and calls Update once itself.
 */
using UnityEngine;
using UnityEngine.Rendering;

public partial class chm_gao_051_ShiGuan_S : MonoBehaviour
{
    /// <summary>
    /// Body renderer; its local scale is the base for all size ratios, and its shadow mode is
    /// switched every frame.
    /// </summary>
    private GameObject gmeBody;
    /// <summary>
    /// Child points: "centerA" anchors this tube when it is linked to something, and the mouth
    /// point is where other objects link onto it; the mouth point may be null, which
    /// UpdateLinkByPropertys checks.
    /// </summary>
    private GameObject linkToCenter,linkByCenterShiGuanKou;
    /// <summary>
    /// Temporary pivot object that exists only while a shake runs; it is created from Resources and
    /// destroyed when the shake ends.
    /// </summary>
    private GameObject gmeShake;

    /// <summary>
    /// Liquid child whose mesh is recut in Update whenever the layered volume differs from the
    /// total liquid volume.
    /// </summary>
    private GameObject gmeLiquidMesh;
    /// <summary>
    /// Ratios of the body scale to the base model (0.024 in x, 0.02146 in y); a body with x scale
    /// 0.048 gives 2, which doubles every radius set in Start.
    /// </summary>
    private float initMeshScaleX, initMeshScaleY;
    /// <summary>
    /// Volume factor fml / 98.125: "ShiGuanF" gives 1, and "ShiGuanA" with 6.28 gives 0.064, which
    /// scales every base volume in Start.
    /// </summary>
    private float initmlScale;
    private GameObject gmeGasMesh;
    private GameObject gmeSolidMesh;
    /// <summary>
    /// Powder mesh and ten granule meshes, passed by ref to DrawAll each frame.
    /// </summary>
    private GameObject gmeSolidMeshFenMo;
    private GameObject[] gmeSolidMeshKeLi;

    /// <summary>
    /// Bubble emitters; in Start, A is wired as the solid bubbles and B as the liquid bubbles.
    /// </summary>
    private GameObject gmePSQiPaoTypeA, gmePSQiPaoTypeB;
    /// <summary>
    /// Must be assigned in the scene, because Start and Update call it without a null check.
    /// </summary>
    public ParticleSystem psParticleSteam;
    private GameObject gmePSChenDianTypeA, gmePSChenDianTypeB;

    /// <summary>
    /// Lab object for this tube; it is shared with Lab3D through labObjs and holds all link, menu
    /// and container state.
    /// </summary>
    private LabObjectChem labObj;
    /// <summary>
    /// Capacity label chosen in Awake; it selects the prefab and the link range height, and its
    /// first two characters set the shake pivot height.
    /// </summary>
    private string mlType;
    private float fml;
    /// <summary>
    /// Margin kept from the desktop edges in x and z; every capacity sets it to 0.03.
    /// </summary>
    private float halfR;
    /// <summary>
    /// Time.time when the current shake began; it ends the shake and drives the colour blend
    /// fraction in LateUpdate.
    /// </summary>
    private float startTimeZD;
    /// <summary>
    /// True while the tube swings on gmeShake; this keeps a new pivot from being created each
    /// frame.
    /// </summary>
    private bool isShaking;
    /// <summary>
    /// World pose saved at shake start and restored when the shake ends.
    /// </summary>
    private Vector3 backupPosition, backupeulerAngles;

    /// <summary>
    /// Companion object holding the upper liquid layer; Start matches it against labObjs by
    /// GameObject reference.
    /// </summary>
    public GameObject gmeFenCengShape;
    private LabObjectChem labFenCengShape;
    /// <summary>
    /// Last volume of "分层1" copied to the companion, so Update adds only the change; Update also
    /// compares it with the total liquid volume to decide whether to recut the mesh.
    /// </summary>
    private float vFenCeng;
    private MeshFilter mesh;
    /// <summary>
    /// Renderer.material gives each renderer its own instance, so the colours set in LateUpdate
    /// affect only this tube and its companion.
    /// </summary>
    private Material liquidMaterial, fenCengMaterial;
    /// <summary>
    /// Latch set when a shake is seen; it persists after the shake ends and is cleared only when
    /// the water-only case settles its colours.
    /// </summary>
    private bool isShaked;

    /// <summary>
    /// Builds and registers the lab object; every setting that Start and Update read through labObj
    /// is created here.
    /// </summary>
    void Awake()
    {
        // Children are found by name prefix, so these lookups depend on the prefab's child naming.
        gmeBody = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "body");
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "qipaoTypeA");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "qipaoTypeB");
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "chendianTypeA");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "chendianTypeB");
        linkToCenter = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "centerA");
        linkByCenterShiGuanKou = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "LinkByCenterShiGuanKou");

        //试管规格由物体名称决定
        if (gameObject.name.StartsWith("ShiGuanA"))
        {
            // Capacity label and fml are set together; fml later becomes the volume factor through
            // initmlScale.
            mlType = "10ml";
            fml = 6.28f;
            // The post-increment uses the current counter and then advances it; with ObjNameNO at
            // 7 the name ends in 7, the counter becomes 8, and showName below uses ObjNameNO - 1
            // to show 7 again. If no prefix matches, the name is kept, mlType stays null and fml
            // stays 0.
            gameObject.name = "chm_gao_05_ShiGuan_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("ShiGuanB"))
        {
            mlType = "20ml";
            fml = 10.85f;
            gameObject.name = "chm_gao_05_ShiGuan_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("ShiGuanC"))
        {
            mlType = "50ml";
            fml = 21.2f;
            gameObject.name = "chm_gao_05_ShiGuan_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("ShiGuanD"))
        {
            mlType = "100ml";
            fml = 36.6f;
            gameObject.name = "chm_gao_05_ShiGuan_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("ShiGuanE"))
        {
            mlType = "50ml(1)";
            fml = 50.24f;
            gameObject.name = "chm_gao_05_ShiGuan_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("ShiGuanF"))
        {
            mlType = "32ml(1)";
            fml = 98.125f;
            gameObject.name = "chm_gao_05_ShiGuan_" + Lab3D.ObjNameNO++;
        }

        // The liquid mesh filter and material are cached here because Update recuts the mesh and
        // LateUpdate recolours it every frame.
        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "Liquid");
        mesh = gmeLiquidMesh.GetComponent<MeshFilter>();
        liquidMaterial = gmeLiquidMesh.GetComponent<MeshRenderer>().material;
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "Gas");

        // These ratios must come after the body lookup and before Start, which multiplies every
        // height and radius by them.
        initMeshScaleX = gmeBody.transform.localScale.x / 0.024f;
        initMeshScaleY = gmeBody.transform.localScale.y / 0.02146f;
        initmlScale = fml / 98.125f;

        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "SolidKuai");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "SolidFenMo");
        // Ten granule slots are looked up as "SolidKeLi0" through "SolidKeLi9".
        gmeSolidMeshKeLi = new GameObject[10];
        for (int c = 0; c < 10; c++)
        {
            gmeSolidMeshKeLi[c] = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "SolidKeLi" + c);
        }

        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.showName = "试管" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        // Back-reference so the container can reach its owning lab object.
        labObj.chemContainer.labObj = labObj;

        // Every case sets the same type and halfR, so only the prefab path depends on capacity; a
        // null or unknown label falls to default, only logs an error, and leaves halfR at 0.
        switch (mlType)
        {
            case "10ml":
                labObj.prefabName = "chemObjs/Beakers/Model/10_chm_bk_01_m.prefab";
                labObj.type = "chemContainer";
                halfR = 0.03f;
                break;
            case "20ml":
                labObj.prefabName = "chemObjs/Beakers/Model/20_chm_bk_01_m.prefab";
                labObj.type = "chemContainer";
                halfR = 0.03f;
                break;
            case "50ml":
                labObj.prefabName = "chemObjs/Beakers/Model/50_chm_bk_01_m.prefab";
                labObj.type = "chemContainer";
                halfR = 0.03f;
                break;
            case "100ml":
                labObj.prefabName = "chemObjs/Beakers/Model/100_chm_bk_01_m.prefab";
                labObj.type = "chemContainer";
                halfR = 0.03f;
                break;
            case "50ml(1)":
                labObj.prefabName = "chemObjs/LabPrefab/Beakers/50ml/50_chm_bk_01.prefab";
                labObj.type = "chemContainer";
                halfR = 0.03f;
                break;
            case "32ml(1)":
                labObj.prefabName = "chemObjs/LabPrefab/Beakers/22ml/32.5_chm_bk_01.prefab";
                labObj.type = "chemContainer";
                halfR = 0.03f;
                break;
            default:
                Debug.LogError("试管规格未匹配");
                break;
        }

        // The starting pose is saved so Start can restore it once everything is built.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;
        labObj.isRigidbody = true;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        // The mass comes from the Rigidbody if there is one, otherwise it is 1.
        Rigidbody rb = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rb != null)
        {
            labObj.mass = rb.mass;
        }
        else
        {
            labObj.mass = 1;
        }

        // Position is limited to the desktop box shrunk by halfR in x and z only; with
        // desktopMin.x at 0 the lowest allowed x is 0.03, while y uses the desktop limits
        // unchanged.
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
        // Only the z angle is left free, which matches the tilting about Vector3.forward done in
        // Update; velocity and angular velocity are limited with zero values.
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

        // Two link-by entries share the mouth point and range, one static and one tracking;
        // UpdateLinkByPropertys keeps indices 0 and 1 at the mouth's world position.
        Lab3D.LinkByProperty lbp = new Lab3D.LinkByProperty();
        lbp.linkType = "静止";
        lbp.linkNameSW = "LinkByCenterShiGuanKou";
        lbp.maxLinkCount = 1;
        lbp.rangeMin = new Vector3(-0.02f, -0.05f, -0.02f);
        lbp.rangeMax = new Vector3(0.02f, 0.03f, 0.02f);
        labObj.linkByPropertys.Add(lbp);

        lbp = new Lab3D.LinkByProperty();
        lbp.linkType = "追踪";
        lbp.linkNameSW = "LinkByCenterShiGuanKou";
        lbp.maxLinkCount = 1;
        lbp.rangeMin = new Vector3(-0.02f, -0.05f, -0.02f);
        lbp.rangeMax = new Vector3(0.02f, 0.03f, 0.02f);
        labObj.linkByPropertys.Add(lbp);

        //连接范围的高度随试管规格变化
        float rangeY = 0f;
        // With an unmatched label rangeY stays 0, so the range assignments below are skipped and
        // the default y range is kept.
        if (mlType == "10ml")
        {
            rangeY = 0.04f;
        }
        else if (mlType == "20ml")
        {
            rangeY = 0.048f;
        }
        else if (mlType == "50ml")
        {
            rangeY = 0.06f;
        }
        else if (mlType == "100ml")
        {
            rangeY = 0.072f;
        }
        else if (mlType == "50ml(1)")
        {
            rangeY = 0.08f;
        }
        else if (mlType == "32ml(1)")
        {
            rangeY = 0.1f;
        }

        // Link-to entry 0 anchors at "centerA"; Update disables it whenever intDates[0] is neither
        // 0 nor 180.
        Lab3D.LinkToProperty ltp = new Lab3D.LinkToProperty();
        ltp.linkType = "静止";
        ltp.linkNameSW = "centerA";
        ltp.position = gameObject.transform.position;
        ltp.yRevType = Lab3D.RevType.HuaDong;
        if (rangeY > 0f)
        {
            // Both the range and the underscored copy get the same limits; "20ml" gives -0.048 to
            // 0.048.
            ltp.rangeMin.y = -rangeY;
            ltp.rangeMax.y = rangeY;
            ltp._rangeMin.y = -rangeY;
            ltp._rangeMax.y = rangeY;
        }
        ltp.ryRevType = 1;
        ltp.ry = 0;
        ltp.isCheckByColliderTrigger = true;
        labObj.linkToPropertys.Add(ltp);

        // Entry 1 repeats entry 0 but is not switched off by the angle check, so it stays usable
        // while the tube is tilted, unless the pour, shake or -45 rule disables it.
        ltp = new Lab3D.LinkToProperty();
        ltp.linkType = "静止";
        ltp.linkNameSW = "centerA";
        ltp.position = gameObject.transform.position;
        ltp.yRevType = Lab3D.RevType.HuaDong;
        if (rangeY > 0f)
        {
            ltp.rangeMin.y = -rangeY;
            ltp.rangeMax.y = rangeY;
            ltp._rangeMin.y = -rangeY;
            ltp._rangeMax.y = rangeY;
        }
        ltp.ryRevType = 1;
        ltp.ry = 0;
        ltp.isCheckByColliderTrigger = true;
        labObj.linkToPropertys.Add(ltp);

        // Entry 2 is a tracking link to the companion at the tube's own origin;
        // UpdateLinkToPropertys sets it to transform.position rather than to "centerA".
        ltp = new Lab3D.LinkToProperty();
        ltp.linkType = "追踪";
        ltp.linkNameSW = "fenCengShape";
        ltp.position = gameObject.transform.position;
        ltp.xRevType = Lab3D.RevType.DingDian;
        ltp.yRevType = Lab3D.RevType.DingDian;
        ltp.zRevType = Lab3D.RevType.DingDian;
        ltp.rangeMin = new Vector3(0, 0, 0);
        ltp.isCheckByColliderTrigger = false;
        labObj.linkToPropertys.Add(ltp);

        Lab3D.AddTCBoxA(labObj, "centerA");
        // intDates[0] holds the requested tilt in degrees; Update reacts to 0, -45, -95 and 180,
        // and 0 here starts the tube upright.
        labObj.intDates.Add(0);
        labObj.isMenuEnable = true;

        labObj.labMenu = new LabMenu();
        // The menu offset grows with the tube's width ratio.
        labObj.labMenu.menuPosition = new Vector3(30 * initMeshScaleX, 30 * initMeshScaleX, 0);
        labObj.labMenu.iCount = 10;
        // Only "加固体" starts enabled and the rest start hidden; Update recomputes only entries that
        // are not hidden, so hidden ones stay hidden there.
        labObj.labMenu.strMenu = new string[10];
        labObj.labMenu.iMenuState = new int[10];

        labObj.labMenu.strMenu[0] = "切换清倒";
        labObj.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;

        labObj.labMenu.strMenu[1] = "加液体";
        labObj.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;

        labObj.labMenu.strMenu[2] = "加固体";
        labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;

        labObj.labMenu.strMenu[3] = "常温加热";
        labObj.labMenu.iMenuState[3] = (int)EnumMenuState.Hide;

        labObj.labMenu.strMenu[4] = "沸水加热";
        labObj.labMenu.iMenuState[4] = (int)EnumMenuState.Hide;

        labObj.labMenu.strMenu[5] = "起数点";
        labObj.labMenu.iMenuState[5] = (int)EnumMenuState.Hide;

        labObj.labMenu.strMenu[6] = "导气管";
        labObj.labMenu.iMenuState[6] = (int)EnumMenuState.Hide;

        labObj.labMenu.strMenu[7] = "分层";
        labObj.labMenu.iMenuState[7] = (int)EnumMenuState.Hide;

        labObj.labMenu.strMenu[8] = "密封";
        labObj.labMenu.iMenuState[8] = (int)EnumMenuState.Hide;

        labObj.labMenu.strMenu[9] = "输出内部成份";
        labObj.labMenu.iMenuState[9] = (int)EnumMenuState.Hide;

        labObj.settingDialogName = "ShiGuanSettingsDlg";

        // Registration must happen in Awake, because the companion search in Start walks labObjs
        // and expects every object to be added by then.
        Lab3D.labObjs.Add(labObj);
    }

    /// <summary>
    /// Runs after every Awake, fills the container geometry and effects, restores the saved pose,
    /// and ends with one call to Update so the tube is drawn on its first frame.
    /// </summary>
    void Start()
    {
        // If the companion is not found in labObjs, labFenCengShape and fenCengMaterial stay null.
        foreach (LabObject lo in Lab3D.labObjs)
        {
            if (lo.gmeObj != gmeFenCengShape)
            {
                continue;
            }
            labFenCengShape = lo as LabObjectChem;
            fenCengMaterial = Lab3D.GetChildGameObjectStartsWith(gmeFenCengShape, "Liquid").GetComponent<MeshRenderer>().material;
        }

        // Steam starts stopped; Update runs it through DrawZhengQi only while the tube is not
        // sealed.
        psParticleSteam.Stop();

        // These are height/radius pairs from bottom to mouth in base-model units and are scaled
        // per tube. The last height, 0.1991, matches the y of talmeRelPoint.
        float[] hrHeights = { 0.002f, 0.003f, 0.004f, 0.005f, 0.006f, 0.007f, 0.008f, 0.009f, 0.01f, 0.1991f };
        float[] hrRadius = { 0.0031f, 0.0062f, 0.0075f, 0.0085f, 0.00935f, 0.01f, 0.0106f, 0.0111f, 0.0113f, 0.0113f };
        labObj.labRongQi.HRCount = 10;
        labObj.labRongQi.degStep = 3;
        // Column 0 is height and column 1 is radius, scaled separately; with initMeshScaleY 2 the
        // mouth height becomes 0.3982.
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        for (int c = 0; c < labObj.labRongQi.HRCount; c++)
        {
            labObj.labRongQi.HRStep[c, 0] = hrHeights[c] * initMeshScaleY;
            labObj.labRongQi.HRStep[c, 1] = hrRadius[c] * initMeshScaleX;
        }

        // The initial mesh is built from HRStep, so the table must be filled first.
        labObj.labRongQi.CreatInitMesh(true, true, true);

        // Two-point height-to-volume table, from 0 at the bottom to 98 * initmlScale near the
        // mouth; "ShiGuanA" gives 98 * 0.064 = 6.272.
        labObj.labRongQi.HVCount = 2;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0.001f * initMeshScaleY;
        labObj.labRongQi.HVStep[0, 1] = 0.0f;
        labObj.labRongQi.HVStep[1, 0] = 0.198f * initMeshScaleY;
        labObj.labRongQi.HVStep[1, 1] = 98f * initmlScale;

        // Pour table pairs tilt angles with scaled volumes, from 0 at 90 to 98 at 30; the third
        // column stays 0.
        float[] qdDegs = { 90f, 85f, 80f, 75f, 70f, 30f };
        float[] qdVolumes = { 0f, 30f, 60f, 80f, 90f, 98f };
        labObj.labRongQi.QDCount = 6;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        for (int c = 0; c < labObj.labRongQi.QDCount; c++)
        {
            labObj.labRongQi.QDStep[c, 0] = qdDegs[c];
            labObj.labRongQi.QDStep[c, 1] = qdVolumes[c] * initmlScale;
            labObj.labRongQi.QDStep[c, 2] = 0f;
        }

        // Solid pour offsets are symmetric: ±0.0115 scaled at ±95.1 and 0 at 0, which covers the
        // -95 tilt that Update can force.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        labObj.labRongQi.QDSolidStep[0, 0] = -95.1f;
        labObj.labRongQi.QDSolidStep[0, 1] = 0.0115f * initMeshScaleX;
        labObj.labRongQi.QDSolidStep[1, 0] = 0f;
        labObj.labRongQi.QDSolidStep[1, 1] = 0f;
        labObj.labRongQi.QDSolidStep[2, 0] = 95.1f;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.0115f * initMeshScaleX;

        // Pour point sits at the mouth height and just inside the rim radius on the negative x
        // side.
        labObj.labRongQi.talmeRelPoint = new Vector2(-0.0111f * initMeshScaleX, 0.1991f * initMeshScaleY);
        labObj.labRongQi.yBottomQD = 0.002f * initMeshScaleY;
        labObj.labRongQi.maxHeightQD = 0.25f * initMeshScaleY;
        labObj.labRongQi.SQXb2 = 0.2f;

        // Delivery-tube axis runs from the bottom table height to just below the mouth, with a
        // radius smaller than the tube's inner radius.
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScaleY, 0);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.1988f * initMeshScaleY, 0);
        labObj.labRongQi.daoGuanAxisR = 0.009f * initMeshScaleX;

        //体积单位是1m^3
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;
        // The gas setup reads fMaxV, so it runs after fMaxV is set; "ShiGuanA" gives 6.272e-6.
        LabRongQi.initGasDX(labObj.chemContainer);

        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.001f, 0);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.001f, 0);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.01f, 0);
        labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.01f, 0);

        // Each emitter's emission and shape modules are cached for the draw calls, and the emitter
        // is stopped until a reaction starts it.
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

        // The saved pose is re-applied by resetting to identity and then rotating by the saved
        // Euler angles.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // Awake sets isRigidbody to true, so this branch runs and copies the gravity and kinematic
        // flags to the Rigidbody.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        // Clamps the restored pose and velocity to the limits set in Awake.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Update();
    }

    /// <summary>
    /// Only colliders on the "Test" layer are tracked; each entry adds the object again, even if it
    /// is already in the list.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Test"))
        {
            labObj.gmeLinkByColliders.Add(other.gameObject);
        }
    }

    /// <summary>
    /// Removes the first matching entry only, so one exit balances one enter.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer != LayerMask.NameToLayer("Test"))
        {
            return;
        }
        for (int i = 0; i < labObj.gmeLinkByColliders.Count; i++)
        {
            if (labObj.gmeLinkByColliders[i] == other.gameObject)
            {
                labObj.gmeLinkByColliders.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Sets the liquid and companion colours from which substances the container holds, then
    /// corrects the four particle systems. The blend factor is (Time.time - startTimeZD) /
    /// lifeTimeZD, which Color.Lerp clamps to 0..1; with lifeTimeZD 2, one second in gives 0.5.
    /// Each frame blends from the current liquid colour, so the change compounds toward the target.
    /// </summary>
    void LateUpdate()
    {
        if (labObj.chemContainer.GetYPIndex("成分A1") != -1)
        {
            if (labObj.chemContainer.GetYPIndex("水1") != -1)
            {
                // A shake sets the latch, and the latch keeps the blend going after isZhenDang is
                // cleared.
                if (labObj.labRongQi.isZhenDang)
                {
                    isShaked = true;
                }
                if (isShaked)
                {
                    // While "川底1" is present the colours blend; once it is gone they snap to fixed
                    // values and the latch clears.
                    if (labObj.chemContainer.GetYPIndex("川底1") != -1)
                    {
                        fenCengMaterial.color = Color.Lerp(liquidMaterial.color, new Color(0.6392157f, 0.1254902f, 0.6392157f, 0.49411765f), (Time.time - startTimeZD) / labObj.labRongQi.lifeTimeZD);
                        liquidMaterial.color = Color.Lerp(liquidMaterial.color, new Color(1.0f, 0.41568628f, 0.13333334f, 0.5882353f), (Time.time - startTimeZD) / labObj.labRongQi.lifeTimeZD);
                    }
                    else
                    {
                        // The companion blends from the lower liquid's colour, not from its own,
                        // both here and in the other branches.
                        fenCengMaterial.color = new Color(0.6392157f, 0.1254902f, 0.6392157f, 0.49411765f);
                        liquidMaterial.color = new Color(0.69803923f, 0.7764706f, 0.8f, 0.2f);
                        isShaked = false;
                    }
                }
                else
                {
                    liquidMaterial.color = new Color(0.69803923f, 0.7764706f, 0.8f, 0.2f);
                    fenCengMaterial.color = new Color(0.6392157f, 0.1254902f, 0.6392157f, 0.49411765f);
                }
            }
            else if (labObj.chemContainer.GetYPIndex("川底1") != -1)
            {
                if (labObj.labRongQi.isZhenDang)
                {
                    isShaked = true;
                }
                if (isShaked)
                {
                    fenCengMaterial.color = Color.Lerp(liquidMaterial.color, new Color(0.7058824f, 0.7764706f, 0.8f, 0.19607843f), (Time.time - startTimeZD) / labObj.labRongQi.lifeTimeZD);
                    liquidMaterial.color = Color.Lerp(liquidMaterial.color, new Color(1, 0.3529412f, 0, 0.5882353f), (Time.time - startTimeZD) / labObj.labRongQi.lifeTimeZD);
                }
                else
                {
                    liquidMaterial.color = Color.Lerp(liquidMaterial.color, new Color(0.7058824f, 0.7764706f, 0.8f, 0.19607843f), (Time.time - startTimeZD) / labObj.labRongQi.lifeTimeZD);
                    fenCengMaterial.color = Color.Lerp(liquidMaterial.color, new Color(0.7607843f, 0.41960785f, 0.11372549f, 0.4509804f), (Time.time - startTimeZD) / labObj.labRongQi.lifeTimeZD);
                }
            }
        }
        else if (labObj.chemContainer.GetYPIndex("成分B1") != -1)
        {
            // The "成分B1" case is used only when "成分A1" is absent, and changes colour only when
            // water is present.
            if (labObj.chemContainer.GetYPIndex("水1") != -1)
            {
                if (labObj.labRongQi.isZhenDang)
                {
                    isShaked = true;
                }
                if (isShaked)
                {
                    fenCengMaterial.color = Color.Lerp(liquidMaterial.color, new Color(0.69803923f, 0.7764706f, 0.8f, 0.2f), (Time.time - startTimeZD) / labObj.labRongQi.lifeTimeZD);
                    liquidMaterial.color = Color.Lerp(liquidMaterial.color, new Color(0.69803923f, 0.7764706f, 0.8f, 0.2f), (Time.time - startTimeZD) / labObj.labRongQi.lifeTimeZD);
                }
                else
                {
                    liquidMaterial.color = new Color(0.69803923f, 0.7764706f, 0.8f, 0.2f);
                    fenCengMaterial.color = new Color(0.6392157f, 0.1254902f, 0.6392157f, 0.49411765f);
                }
            }
        }
        else
        {
            // Without either component the companion layer is made fully transparent.
            fenCengMaterial.color = new Color(0, 0, 0, 0);
        }

        // The last argument tells PSXiuZheng which emitter it is handling: 0 for bubbles, 1 and 2
        // for the two precipitate types.
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
    }

    /// <summary>
    /// Per-frame driver: its order matters, since seal and angle state feed the menu and link
    /// rules, and link positions are refreshed both before and after the tube is moved to follow
    /// its links.
    /// </summary>
    void Update()
    {
        // Pins the companion to zero local offset and rotation relative to its parent.
        if (gmeFenCengShape.activeSelf)
        {
            gmeFenCengShape.transform.localPosition = Vector3.zero;
            gmeFenCengShape.transform.localEulerAngles = Vector3.zero;
        }

        //分层液体体积变化时同步到分层物体
        if (labObj.chemContainer.GetYPIndex("分层1") != -1
            && vFenCeng != labObj.chemContainer.yp_tiji[labObj.chemContainer.GetYPIndex("分层1")])
        {
            // Adds only the change since the last sync; 5 now against a recorded 3 adds 2.
            labFenCengShape.chemContainer.AddYP_By_ml("分层1", labObj.chemContainer.yp_tiji[labObj.chemContainer.GetYPIndex("分层1")] - vFenCeng);
            if (labObj.chemContainer.GetYPIndex("川底1") != -1)
            {
                int iChuanDi = labFenCengShape.chemContainer.GetYPIndex("川底1");
                // Copies the mole difference; when the companion lacks "川底1" its current amount
                // counts as 0.
                labFenCengShape.chemContainer.AddYP("川底1", labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("川底1")] - (iChuanDi != -1 ? labFenCengShape.chemContainer.yp_mol[iChuanDi] : 0));
            }
            if (labObj.chemContainer.GetYPIndex("水1") != -1)
            {
                int iShui = labFenCengShape.chemContainer.GetYPIndex("水1");
                labFenCengShape.chemContainer.AddYP("水1", labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("水1")] - (iShui != -1 ? labFenCengShape.chemContainer.yp_mol[iShui] : 0));
            }
            // Recording the volume stops the same change from being added again on later frames.
            vFenCeng = labObj.chemContainer.yp_tiji[labObj.chemContainer.GetYPIndex("分层1")];
        }

        // Seal state is rebuilt every frame: the tube counts as sealed when a linked object named
        // with "SaiZi" is itself linked by something.
        labObj.chemContainer.isMiFeng = false;
        for (int i = 0; i < labObj.linkedBys.Count; i++)
        {
            LabObject lo = Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid);
            if (lo.name.StartsWith("SaiZi") && lo.linkedBys.Count > 0)
            {
                labObj.chemContainer.isMiFeng = true;
                break;
            }
        }

        // Entry 0 anchors only upright or inverted; at any other requested angle it is turned off.
        if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
        {
            labObj.linkToPropertys[0].isEnable = false;
        }

        // Each visible entry starts from an enabled value and drops to 0 when one of its
        // conditions holds; a single link of type "-" does not block the entries that check
        // linkedTos.
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.chemContainer.isMiFeng)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
                if (labObj.labRongQi.isTalmeRel)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
                if (labObj.labRongQi.isDaoZhi)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
                if (labObj.linkedBys.Count > 0)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
                if (labObj.linkedTos.Count > 1)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
                else if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "-")
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
            }

            // Entry 5 uses state 2 and drops to 0 when the tube is at angle 0 or has more than one
            // link.
            if (labObj.labMenu.iMenuState[5] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[5] = 2;
                if (labObj.intDates[0] == 0)
                {
                    labObj.labMenu.iMenuState[5] = 0;
                }
                if (labObj.linkedTos.Count > 1)
                {
                    labObj.labMenu.iMenuState[5] = 0;
                }
            }

            if (labObj.labMenu.iMenuState[6] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[6] = 2;
                if (labObj.intDates[0] == -45)
                {
                    labObj.labMenu.iMenuState[6] = 0;
                }
                if (labObj.linkedTos.Count > 1)
                {
                    labObj.labMenu.iMenuState[6] = 0;
                }
            }

            // "加液体" stays enabled only while the tube is inverted or pouring.
            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
                {
                    labObj.labMenu.iMenuState[1] = 0;
                }
            }

            if (labObj.labMenu.iMenuState[2] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.linkedTos.Count > 1)
                {
                    labObj.labMenu.iMenuState[2] = 0;
                }
                else if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "-")
                {
                    labObj.labMenu.iMenuState[2] = 0;
                }
            }
        }

        // Pouring forces 180; otherwise a requested angle from the allowed set is applied once it
        // differs from forceDeg by more than 1. Going from 0 to -45 turns the tube about its
        // mid-height point, then forceDeg becomes -45, so later frames skip the check.
        if (labObj.labRongQi.isTalmeRel)
        {
            labObj.labRongQi.isForceDeg = false;
            labObj.labRongQi.forceDeg = 180.0f;
        }
        else if (!labObj.labRongQi.isZhenDang)
        {
            int deg = labObj.intDates[0];
            if ((deg == 0 || deg == -45 || deg == -95 || deg == 180)
                && Mathf.Abs(labObj.labRongQi.forceDeg - deg) > 1.0f)
            {
                labObj.labRongQi.isForceDeg = true;
                labObj.labRongQi.forceDeg = labObj.intDates[0];
                // The pivot is half the mouth height, turned into world space, so the tube turns
                // about its middle instead of its base.
                Vector3 center = new Vector3(0, labObj.labRongQi.talmeRelPoint.y / 2, 0);
                Vector3 pivot = gameObject.transform.TransformPoint(center);
                // The current z angle is undone around the pivot before the rotation is reset, so
                // the reset does not shift the tube's position.
                labObj.gmeObj.transform.RotateAround(pivot, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
                labObj.gmeObj.transform.rotation = Quaternion.identity;
                labObj.gmeObj.transform.RotateAround(pivot, Vector3.forward, (float)labObj.intDates[0]);
            }
        }

        // Held at -95 with nothing linked and not pouring, the liquid is cleared on every frame.
        if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.forceDeg == -95.0f && labObj.linkedBys.Count == 0)
        {
            labObj.chemContainer.ClearLiquid();
        }

        // DrawAll refreshes the liquid, gas and solid meshes first; the recut then cuts the
        // initial mesh at this tube's plane with side 1, and cuts that result at the companion's
        // plane with side -1.
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        if (vFenCeng != labObj.chemContainer.all_yeti_tiji)
        {
            mesh.mesh = LabMesh.CreatCutMesh(1, 0f, labObj.labRongQi.cutPlanePosition, labObj.labRongQi.initMesh, mesh.mesh);
            mesh.mesh = LabMesh.CreatCutMesh(-1, 0f, labFenCengShape.labRongQi.cutPlanePosition, mesh.mesh, mesh.mesh);
        }
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
        // A sealed tube shows no steam.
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

        // While the tube is dragged (on the "Ignore Raycast" layer with the mouse down), its body
        // sleeps with zero velocity. Otherwise the flags are restored and only vertical velocity
        // is kept.
        if (gameObject.layer == LayerMask.NameToLayer("Ignore Raycast") && Lab3D.mouseState == MouseState.MouseDown)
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

        // Shadows are on when forced globally or while the tube is on the "Ignore Raycast" layer.
        if (Lab3D.isAlwaysShowShadow)
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
        }
        else if (gameObject.layer == LayerMask.NameToLayer("Ignore Raycast"))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
        }

        //振荡开始：只有未被连接的试管才能振荡
        if (labObj.labRongQi.isZhenDang && !isShaking)
        {
            // A free tube has no linkers and at most one link of type "-".
            if (labObj.linkedBys.Count == 0
                && (labObj.linkedTos.Count == 0 || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == "-")))
            {
                backupPosition = gameObject.transform.position;
                backupeulerAngles = gameObject.transform.eulerAngles;
                // The pivot height comes from the first two characters of mlType: "10ml" gives 10
                // * 0.0075 = 0.075, and "50ml(1)" gives 0.375.
                Vector3 shakePosition = gameObject.transform.position + new Vector3(0, float.Parse(mlType.Substring(0, 2)) * 0.0075f, 0);
                gmeShake = Instantiate(Resources.Load("ShakePivot"), shakePosition, Quaternion.identity) as GameObject;
                gameObject.transform.parent = gmeShake.transform;
                isShaking = true;
                startTimeZD = Time.time;
            }
            else
            {
                // A linked tube refuses to shake, and the request flag is cleared at once.
                labObj.labRongQi.isZhenDang = false;
                isShaking = false;
            }
        }

        if (isShaking)
        {
            // When lifeTimeZD runs out, the saved pose is restored and the pivot destroyed.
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
                // The tube is parented to the pivot only for this step: the pivot is rotated, the
                // local angles are zeroed, and unparenting keeps the swung world pose.
                gameObject.transform.parent = gmeShake.transform;
                if (labObj.labRongQi.boolZD)
                {
                    // Angles above 180 wrap to their negative so they stay comparable with
                    // minRadZD and maxRadZD.
                    if (labObj.labRongQi.currentRadZD > 180)
                    {
                        labObj.labRongQi.currentRadZD = -labObj.labRongQi.currentRadZD;
                    }
                    // The angle moves by speedZD * deltaTime toward maxRadZD or minRadZD, and
                    // boolZD flips direction at each limit.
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

        // Pouring, shaking or the -45 angle disables every link-by entry and every link-to entry
        // whose type is not "-"; otherwise all are re-enabled, and entry 0 again only at 0 or 180.
        if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang || labObj.intDates[0] == -45)
        {
            foreach (Lab3D.LinkByProperty lbp in labObj.linkByPropertys)
            {
                lbp.isEnable = false;
            }
            foreach (Lab3D.LinkToProperty ltp in labObj.linkToPropertys)
            {
                if (ltp.linkType != "-")
                {
                    ltp.isEnable = false;
                }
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

        // Property positions are refreshed first, Lab3D then updates the links, the tube follows
        // them and is clamped, and the positions are refreshed again to match the final pose.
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
    /// Moves the tube onto whatever it is linked to, except while it is being dragged. A link whose
    /// type is not "-" makes the body kinematic and places the tube at the link point plus its
    /// offset; links other than "追踪" also subtract the world offset of "centerA", so that child
    /// lands on the point.
    /// </summary>
    public void UpdateTransFormForLink()
    {
        if (gameObject.layer == LayerMask.NameToLayer("Ignore Raycast") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        foreach (Lab3D.LinkedTo lt in labObj.linkedTos)
        {
            if (lt.linkType != "-")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                if (lt.linkType == "追踪")
                {
                    labObj.gmeObj.transform.position = lt.linkByProperty.position + lt.relativePosition;
                }
                else
                {
                    labObj.gmeObj.transform.position = lt.linkByProperty.position + lt.relativePosition - gameObject.transform.TransformVector(linkToCenter.transform.localPosition);
                }
                continue;
            }
            // A "-" link is handled only while the tube is on the "Ignore Raycast" layer or has
            // exactly one link; it then copies only the z of the linked object and skips it if
            // that object is not found.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("Ignore Raycast") && labObj.linkedTos.Count != 1)
            {
                continue;
            }
            LabObject lo = Lab3D.FindLabObjectByGuid(lt.guid);
            if (lo == null)
            {
                continue;
            }
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, lo.gmeObj.transform.position.z);
        }
    }

    /// <summary>
    /// Keeps link-by entries 0 and 1 at the mouth's world position; nothing changes if the mouth
    /// child is missing.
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
    /// Entries 0 and 1 follow "centerA", and entry 2 follows the tube's own origin.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        labObj.linkToPropertys[0].position = linkToCenter.transform.position;
        labObj.linkToPropertys[1].position = linkToCenter.transform.position;
        labObj.linkToPropertys[2].position = base.gameObject.transform.position;
        labObj.linkToPropertys[3].position = linkToCenter.transform.position;
    }
}
