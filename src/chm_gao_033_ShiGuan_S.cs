/*
 * Runs one test-tube lab object whose capacity comes from its GameObject name prefix. Awake builds
 * a LabObjectChem with movement limits, link points and a context menu, and registers it in
 * Lab3D.labObjs. Start fills the labRongQi shape, volume and pouring tables and takes over the
 * four child particle systems. Each Update recomputes sealing, menu states, forced inversion and
 * content clearing, draws contents and particles, runs the shake animation, and decides which link
 * properties are active. It then snaps the tube onto whatever it is linked to and clamps position
 * and velocity. The labObj instance is the state shared by every method here and by the Lab3D and
 * LabRongQi helpers.
 */
using UnityEngine;
using System;
using DG.Tweening;

public partial class chm_gao_033_ShiGuan_S : MonoBehaviour
{
    /// <summary>
    /// Body renderer; its local scale, compared with the reference sizes in Awake, sets
    /// initMeshScaleX and initMeshScaleY.
    /// </summary>
    private GameObject gmeBody;

    private GameObject linkToCenter;
    /// <summary>
    /// Child point at the tube mouth. The link-by properties follow it, and Update measures stopper
    /// distance against it.
    /// </summary>
    private GameObject linkByCenterShiGuanKou;
    /// <summary>
    /// Child point used by UpdateTransFormForLink to place a rotated tube so this point lands on
    /// the partner's link position.
    /// </summary>
    private GameObject hitPoint;

    /// <summary>
    /// Instance of the gmeShake prefab that exists only while a shake runs; the tube is parented to
    /// it to swing around its pivot.
    /// </summary>
    private GameObject gmeShake;

    private GameObject gmeLiquidMesh;
    /// <summary>
    /// Ratio of body x scale to 0.024. For example, a body scaled 0.048 in x gives 2, doubling
    /// every radial entry in the labRongQi tables and the menu offset.
    /// </summary>
    private float initMeshScaleX;
    /// <summary>
    /// Ratio of body y scale to 0.02146, applied to every height entry in the labRongQi tables.
    /// </summary>
    private float initMeshScaleY;
    /// <summary>
    /// Capacity ratio fml / 98.125, applied to every volume entry in the HVStep and QDStep tables.
    /// </summary>
    private float initmlScale;

    private GameObject gmeGasMesh;

    private GameObject gmeSolidMesh;
    private GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Ten solid-granule meshes, filled in Awake from the children "gmeSolidMeshKeLi0" through
    /// "gmeSolidMeshKeLi9" and passed by ref to DrawAll.
    /// </summary>
    private GameObject[] gmeSolidMeshKeLi = new GameObject[10];

    private GameObject gmePSQiPaoTypeA, gmePSQiPaoTypeB;
    /// <summary>
    /// Public, so it must be assigned outside this code before Start, which calls Stop on it.
    /// </summary>
    public ParticleSystem psParticleSteam;

    private GameObject gmePSChenDianTypeA, gmePSChenDianTypeB;


    private LabObjectChem labObj;

    /// <summary>
    /// Size key such as "50ml", chosen from the name prefix in Awake and used to pick the prefab
    /// data and the shake pivot height.
    /// </summary>
    private string mlType;
    /// <summary>
    /// Capacity figure per size, used only through initmlScale.
    /// </summary>
    private float fml;

    /// <summary>
    /// Inset applied on x and z so the tube stays halfR inside the desktop bounds; it is 0.03 for
    /// every size.
    /// </summary>
    private float halfR;
    /// <summary>
    /// Pose saved when a shake starts and restored when it ends.
    /// </summary>
    private Vector3 backupPosition, backupeulerAngles;
    /// <summary>
    /// Time.time at shake start, compared against labRongQi.lifeTimeZD to end the shake.
    /// </summary>
    private float startTimeZD;

    /// <summary>
    /// True only while this script is animating a shake; labRongQi.isZhenDang is the request flag
    /// that starts it.
    /// </summary>
    private bool isShaking = false;
    /// <summary>
    /// Localized warning text loaded in Start, shown when a shake is refused because a chm_SaiZi is
    /// linked onto the tube.
    /// </summary>
    private string strHint;
    /// <summary>
    /// Counter value taken in Awake, appended to the localized display name in Start.
    /// </summary>
    private int number;

    private void Awake()
    {
        // Child lookups come first because later steps read their transforms and components.
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmeBody");
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmePSQiPaoTypeA");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmePSQiPaoTypeB");
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmePSChenDianTypeA");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmePSChenDianTypeB");

        linkToCenter = Lab3D.GetChildGameObjectStartsWith(gameObject, "linkToCenter");
		linkByCenterShiGuanKou = Lab3D.GetChildGameObjectStartsWith(gameObject, "linkByCenterShiGuanKou");
        hitPoint = Lab3D.GetChildGameObjectStartsWith(gameObject, "hitPoint");

        // The prefix picks the size, then the object is renamed with the running Lab3D.ObjNameNO
        // counter. Post-increment means the name takes the current value, and showName and number
        // below recover it as ObjNameNO - 1. With no matching prefix, mlType stays null, the
        // switch falls to its error branch, and fml stays 0, so initmlScale is 0.
        if (gameObject.name.StartsWith("chm_gao_033_ShiGuan10_S"))
        {
            mlType = "10ml";
            fml = 6.28f;
            gameObject.name = "chm_gao_033_ShiGuan10_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("chm_gao_033_ShiGuan15_S"))
        {
            mlType = "15ml";
            fml = 10.85f;
            gameObject.name = "chm_gao_033_ShiGuan15_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("chm_gao_033_ShiGuan20_S"))
        {
            mlType = "20ml";
            fml = 21.2f;
            gameObject.name = "chm_gao_033_ShiGuan20_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("chm_gao_033_ShiGuan30_S"))
        {
            mlType = "30ml";
            fml = 36.6f;
            gameObject.name = "chm_gao_033_ShiGuan30_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("chm_gao_033_ShiGuan50_S"))
        {
            mlType = "50ml";
            fml = 50.24f;
            gameObject.name = "chm_gao_033_ShiGuan50_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("chm_gao_033_ShiGuan100_S"))
        {
            mlType = "100ml";
            fml = 98.125f;
            gameObject.name = "chm_gao_033_ShiGuan100_" + Lab3D.ObjNameNO++;
        }

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmeLiquidMesh");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmeGasMesh");
        initMeshScaleX = gmeBody.transform.localScale.x / 0.024f;
        initMeshScaleY = gmeBody.transform.localScale.y / 0.02146f;
        // Example: a 50ml tube gives 50.24 / 98.125 ≈ 0.512, so the top HVStep volume becomes 98 ×
        // 0.512 ≈ 50.2.
        initmlScale = fml / 98.125f;
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmeSolidMesh");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmeSolidMeshFenMo");
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmeSolidMeshKeLi" + i);
        }

        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        // Placeholder display name; Start replaces it with the localized "fmlString" entry plus
        // the same number.
        labObj.showName = "fmlString" + (Lab3D.ObjNameNO - 1);
        number = Lab3D.ObjNameNO - 1;
        labObj.parentName = "";
        // Back-reference so the chemistry container can reach its owning lab object.
        labObj.chemContainer.labObj = labObj;

        // Half-height of the vertical sliding range for the two link-to-center properties; it
        // grows with tube size, from 0.04 for 10ml to 0.1 for 100ml.
        float rangeY = 0f;
        switch (mlType)
        {
            case "10ml":
                labObj.prefabName = "chm_gao_033_ShiGuan10";
                labObj.type = "fml_144";
                halfR = 0.03f;
                rangeY = 0.04f;
                break;
            case "15ml":
                labObj.prefabName = "chm_gao_033_ShiGuan15";
                labObj.type = "fml_145";
                halfR = 0.03f;
                rangeY = 0.048f;
                break;
            case "20ml":
                labObj.prefabName = "chm_gao_033_ShiGuan20";
                labObj.type = "fml_57";
                halfR = 0.03f;
                rangeY = 0.06f;
                break;
            case "30ml":
                labObj.prefabName = "chm_gao_033_ShiGuan30";
                labObj.type = "fml_56";
                halfR = 0.03f;
                rangeY = 0.072f;
                break;
            case "50ml":
                labObj.prefabName = "chm_gao_033_ShiGuan50";
                labObj.type = "fml_55";
                halfR = 0.03f;
                rangeY = 0.08f;
                break;
            case "100ml":
                labObj.prefabName = "chm_gao_033_ShiGuan100";
                labObj.type = "fml_68";
                halfR = 0.03f;
                rangeY = 0.1f;
                break;
            default:
                Debug.LogError("Unknown test tube size");
                break;
        }
        // Start restores this initial pose, so it must be captured before anything moves the
        // object.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;
        labObj.isRigidbody = true;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;

        // Rigidbody mass is used when present; otherwise the mass defaults to 1.
        Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigidbody != null)
        {
            labObj.mass = rigidbody.mass;
        }
        else
        {
            labObj.mass = 1f;
        }
        // Position is clamped inside the desktop box, inset by halfR on x and z but not on y.
        // Update later raises the y minimum while the tube is inverted and has something linked
        // onto it.
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
        // Rotation about x and y is marked fixed at zero, and only z rotation is unlimited, so the
        // tube can only tilt in the x-y plane. All linear and angular velocity axes are marked
        // fixed with zero minimums.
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

        Lab3D.LinkByProperty lbp;
        Lab3D.LinkToProperty ltp;

        // Two link-by properties share the mouth point and its ±0.02 x/z, -0.05 to 0.03 y capture
        // box, each accepting one partner. UpdateLinkByPropertys keeps indices 0 and 1 on the
        // mouth point, so their order matters.
        lbp = new Lab3D.LinkByProperty();
        lbp.linkType = "linkByCenter";
        lbp.linkNameSW = "linkByCenterShiGuanKou";
        lbp.maxLinkCount = 1;
        lbp.rangeMin = new Vector3(-0.02f, -0.05f, -0.02f);
        lbp.rangeMax = new Vector3(0.02f, 0.03f, 0.02f);
        labObj.linkByPropertys.Add(lbp);

        lbp = new Lab3D.LinkByProperty();
        lbp.linkType = "linkByShiGuan";
        lbp.linkNameSW = "linkByCenterShiGuanKou";
        lbp.maxLinkCount = 1;
        lbp.rangeMin = new Vector3(-0.02f, -0.05f, -0.02f);
        lbp.rangeMax = new Vector3(0.02f, 0.03f, 0.02f);
        labObj.linkByPropertys.Add(lbp);

        // Link-to index 0 slides vertically within ±rangeY. Update disables this one whenever
        // intDates[0] is neither 0 nor 180.
        ltp = new Lab3D.LinkToProperty();
        ltp.linkType = "linkToChenDian";
        ltp.linkNameSW = "linkToCenter";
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
        ltp.ry = 0f;
        ltp.isCheckByColliderTrigger = true;
        labObj.linkToPropertys.Add(ltp);

        // Link-to index 1 has the same sliding setup as index 0 but a different link type.
        ltp = new Lab3D.LinkToProperty();
        ltp.linkType = "linkToChenDianShiGuan";
        ltp.linkNameSW = "linkToCenter";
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
        ltp.ry = 0f;
        ltp.isCheckByColliderTrigger = true;
        labObj.linkToPropertys.Add(ltp);

        // Link-to index 2 is a fixed-point link tracked at the object origin and detected through
        // the collider box that AddTCBoxA adds as "gmeLinkByCollider", not through a trigger
        // check.
        ltp = new Lab3D.LinkToProperty();
        ltp.linkType = "linkToWeiQiPao";
        ltp.linkNameSW = "gmeLinkByCollider";
        ltp.position = gameObject.transform.position;
        ltp.xRevType = Lab3D.RevType.DingDian;
        ltp.yRevType = Lab3D.RevType.DingDian;
        ltp.zRevType = Lab3D.RevType.DingDian;
        ltp.rangeMin = new Vector3(0, 0, 0);
        ltp.isCheckByColliderTrigger = false;
        labObj.linkToPropertys.Add(ltp);
        Lab3D.AddTCBoxA(labObj, "gmeLinkByCollider");

        // intDates[0] starts at 0, which keeps link-to index 0 enabled in Update.
        labObj.intDates.Add(0);
        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        // The menu sits at 30 units in x and y, scaled with the tube width. Entries 0, 1 and 3
        // start enabled and entry 2 starts hidden; Update adjusts them each frame.
        labObj.labMenu.menuPosition = new Vector3(30 * initMeshScaleX, 30 * initMeshScaleX, 0);
        labObj.labMenu.iCount = 10;
        labObj.labMenu.strMenu = new string[10];
        labObj.labMenu.iMenuState = new int[10];
        labObj.labMenu.strMenu [3] = "fml_132";
        labObj.labMenu.iMenuState[3] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu [0] = "fml_133";
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu [1] = "fml_131";
        labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu [2] = "fml_129";
        labObj.labMenu.iMenuState[2] = (int)EnumMenuState.Hide;
        labObj.settingDialogName = "dlgSettingShiGuan";

        // Registration makes the object visible to Lab3D lookups such as FindLabObjectByGuid.
        Lab3D.labObjs.Add(labObj);
    }
    /// <summary>
    /// Runs after every Awake, so labObj and all child references exist. It ends by calling Update
    /// once so the first frame already has limits, links and contents in place.
    /// </summary>
    void Start()
    {
        labObj.showName = Lab3D.languagesDic["fmlString"] + number;
        strHint = Lab3D.languagesDic["fml_136"];
        psParticleSteam.Stop();

        // Ten radial-profile rows of (height, radius) from bottom to rim, scaled by the body
        // ratios. CreatInitMesh builds the content meshes from them, so the table must be complete
        // before that call.
        labObj.labRongQi.HRCount = 10;
        labObj.labRongQi.degStep = 3;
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
        labObj.labRongQi.CreatInitMesh(true, true, true);

        // Height-to-volume table: near-zero volume at the bottom and 98 × initmlScale at the top.
        // The last row also defines the container's maximum volume below.
        labObj.labRongQi.HVCount = 2;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0.001f * initMeshScaleY;
        labObj.labRongQi.HVStep[0, 1] = 0;
        labObj.labRongQi.HVStep[1, 0] = 0.198f * initMeshScaleY;
        labObj.labRongQi.HVStep[1, 1] = 98 * initmlScale;

        // Six pouring rows pair a tilt angle with a volume scaled by capacity, from 90 degrees
        // with no volume to 30 degrees at the full 98 × initmlScale.
        labObj.labRongQi.QDCount = 6;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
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

        // Three rows pairing a tilt angle of -95.1, 0 and 95.1 with a sideways offset of ±0.0115
        // scaled by width.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        labObj.labRongQi.QDSolidStep[0, 0] = -95.1f;
        labObj.labRongQi.QDSolidStep[0, 1] = 0.0115f * initMeshScaleX;
        labObj.labRongQi.QDSolidStep[1, 0] = 0;
        labObj.labRongQi.QDSolidStep[1, 1] = 0f;
        labObj.labRongQi.QDSolidStep[2, 0] = 95.1f;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.0115f * initMeshScaleX;

        labObj.labRongQi.talmeRelPoint = new Vector2(-0.0111f * initMeshScaleX, 0.1991f * initMeshScaleY);
        labObj.labRongQi.yBottomQD = 0.002f * initMeshScaleY;
        labObj.labRongQi.maxHeightQD = 0.25f * initMeshScaleY;
        labObj.labRongQi.SQXb2 = 0.2f;
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScaleY, 0);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.1988f * initMeshScaleY, 0);
        labObj.labRongQi.daoGuanAxisR = 0.009f * initMeshScaleX;
        // Converts the top HVStep volume into the container maximum by a factor of 1e-6. For 50ml:
        // 50.2 × 1e-6 ≈ 5.02e-5. initGasDX runs after this, once fMaxV is set.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-6f;
        LabRongQi.initGasDX(labObj.chemContainer);

        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.001f, 0);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.001f, 0);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.01f, 0);
        labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.01f, 0);

        // Each particle system's emission and shape modules are cached on labRongQi, and the
        // system is stopped until LabRongQi's draw methods drive it.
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

        // Reapplies the pose recorded in Awake. The rotation is reset to identity first so Rotate
        // applies eulerAngles0 from zero.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        // isRigidbody is always true here, so this line requires a Rigidbody on the object.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Update();
    }
    /// <summary>
    /// Trigger contacts on the "layerVolumeLigh" layer are recorded as link-by colliders. Each
    /// enter adds an entry, so repeated enters produce duplicates that matching exits remove one at
    /// a time.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("layerVolumeLigh"))
        {
            labObj.gmeLinkByColliders.Add(other.gameObject);
        }
    }
    /// <summary>
    /// Removes only the first matching entry, which balances one earlier OnTriggerEnter.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("layerVolumeLigh"))
        {
            for (int i = 0; i < labObj.gmeLinkByColliders.Count; i++)
            {
                if (labObj.gmeLinkByColliders[i] == other.gameObject)
                {
                    labObj.gmeLinkByColliders.RemoveAt(i);
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Runs after every Update in the frame, so the particle systems are corrected against the
    /// final tube pose. The last argument is 0 for both bubble systems, 1 for ChenDianTypeA and 2
    /// for ChenDianTypeB.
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
        // While inverted with something linked onto it, the lowest allowed y rises by 0.173 above
        // the desktop.
        if (labObj.linkedBys.Count > 0 && labObj.labRongQi.isDaoZhi)
        {
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y + 0.173f, Lab3D.labScene.desktopMin.z + halfR);
        }
        else
        {
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        }
        // Sealing is recomputed from scratch every frame. A chm_DaoGuanSai partner counts only if
        // it has its own link and sits within 1 mm of the mouth point, and the loop stops at the
        // first such partner either way. Any linked chm_SaiZi seals the tube.
        labObj.chemContainer.isMiFeng = false;
        for (int a = 0; a < labObj.linkedBys.Count; a++)
        {
            LabObject linkedObj = Lab3D.FindLabObjectByGuid(labObj.linkedBys[a].linkByGuid);
            if (linkedObj.name.StartsWith("chm_DaoGuanSai") && linkedObj.linkedBys.Count > 0)
            {
                if (Vector3.Distance(linkByCenterShiGuanKou.transform.position, linkedObj.gmeObj.transform.position) < 0.001f)
                    labObj.chemContainer.isMiFeng = true;
                break;
            }
            if (linkedObj.name.StartsWith("chm_SaiZi"))
                labObj.chemContainer.isMiFeng = true;
        }
        // Link-to index 0 only works at angle values 0 or 180. Later enable passes in this method
        // overwrite this, and the final one re-applies it.
        if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
        {
            labObj.linkToPropertys[0].isEnable = false;
        }

        // The menu logic runs only when the menu exists and is auto-controlled. Each non-hidden
        // entry is reset to enabled and then dropped to state 0 by any blocking condition, so
        // blocking conditions win regardless of order.
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            if (labObj.labMenu.iMenuState[3] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[3] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.chemContainer.isMiFeng)
                    labObj.labMenu.iMenuState[3] = 0;
                if (labObj.labRongQi.isTalmeRel)
                    labObj.labMenu.iMenuState[3] = 0;
                if (labObj.labRongQi.isDaoZhi)
                    labObj.labMenu.iMenuState[3] = 0;
                if (labObj.linkedBys.Count > 0)
                    labObj.labMenu.iMenuState[3] = 0;
                if (labObj.linkedTos.Count > 1)
                    labObj.labMenu.iMenuState[3] = 0;
                if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "linkToShiGuanKou")
                    labObj.labMenu.iMenuState[3] = 0;
            }
            // Entry 0 is hidden with more than one link-to partner, and set to state 0 while
            // inverted; inversion also drops entry 2 unless it is hidden.
            if (labObj.linkedTos.Count > 1)
            {
                labObj.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
            }
            else
            {
                labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.labRongQi.isDaoZhi)
                {
                    if (labObj.labMenu.iMenuState[2] != (int)EnumMenuState.Hide)
                        labObj.labMenu.iMenuState[2] = 0;
                    labObj.labMenu.iMenuState[0] = 0;
                }
            }
            // Entry 1 is usable only while the tube is inverted or isTalmeRel is set.
            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
                    labObj.labMenu.iMenuState[1] = 0;
            }
            // Entry 2 is blocked by more than one link-to, or by a single link-to of any type
            // other than "linkToShiGuanKou"; that later check overrides the isDaoZhi setting
            // above.
            if (labObj.labMenu.iMenuState[2] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.linkedTos.Count > 1)
                    labObj.labMenu.iMenuState[2] = 0;
                if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "linkToShiGuanKou")
                    labObj.labMenu.iMenuState[2] = 0;
            }
        }

        // When isTalmeRel is set, the angle stays 180 but is not forced. Otherwise an inverted
        // tube that is not shaking is forced to 180 degrees about z.
        if (labObj.labRongQi.isTalmeRel)
        {
            labObj.labRongQi.isForceDeg = false;
            labObj.labRongQi.forceDeg = 180;
        }
        else if (!labObj.labRongQi.isZhenDang && labObj.labRongQi.isDaoZhi)
        {
            labObj.labRongQi.isForceDeg = true;
            labObj.labRongQi.forceDeg = 180;
            // The pivot is halfway up talmeRelPoint.y, minus 0.0006. With initMeshScaleY = 1 that
            // is 0.1991 / 2 - 0.0006 = 0.09895 in local y. The tube is first rotated back by its
            // current z angle so the pivot stays put, then reset to identity and turned to
            // forceDeg.
            Vector3 rotateCenter = new Vector3(0, labObj.labRongQi.talmeRelPoint.y / 2f - 0.0006f, 0);
            Vector3 rotatePoint = gameObject.transform.TransformPoint(rotateCenter);
            labObj.gmeObj.transform.RotateAround(rotatePoint, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
            labObj.gmeObj.transform.rotation = Quaternion.identity;
            labObj.gmeObj.transform.RotateAround(rotatePoint, Vector3.forward, labObj.labRongQi.forceDeg);
        }

        // While inverted, every component whose wutai starts with "ap_" is zeroed. Components
        // starting with "g_", "l_", "s_" or "mi_" are also zeroed unless the tube is sealed or
        // isDaoZhiAndInWater is set. Each clear resets all nine parallel per-component arrays at
        // index a, so they stay aligned.
        if (labObj.labRongQi.isDaoZhi)
        {
            for (int a = 0; a < labObj.chemContainer.yp.Count; a++)
            {
                if (labObj.chemContainer.yp[a].wutai.StartsWith("ap_"))
                {
                    labObj.chemContainer.yp_zhiliang[a] = 0f;
                    labObj.chemContainer.yp_tiji[a] = 0f;
                    labObj.chemContainer.yp_mol[a] = 0f;
                    labObj.chemContainer.yp_zhiliang_bl[a] = "";
                    labObj.chemContainer.yp_mol_bl[a] = "";
                    labObj.chemContainer.iType[a] = 0;
                    labObj.chemContainer.chendian_mol[a] = 0f;
                    labObj.chemContainer.chendian_mol_add[a] = 0f;
                    labObj.chemContainer.chendian_mol_reduce[a] = 0f;
                }
                if (!labObj.chemContainer.isMiFeng && !labObj.labRongQi.isDaoZhiAndInWater
                    && (labObj.chemContainer.yp[a].wutai.StartsWith("g_")
                        || labObj.chemContainer.yp[a].wutai.StartsWith("l_")
                        || labObj.chemContainer.yp[a].wutai.StartsWith("s_")
                        || labObj.chemContainer.yp[a].wutai.StartsWith("mi_")))
                {
                    labObj.chemContainer.yp_zhiliang[a] = 0f;
                    labObj.chemContainer.yp_tiji[a] = 0f;
                    labObj.chemContainer.yp_mol[a] = 0f;
                    labObj.chemContainer.yp_zhiliang_bl[a] = "";
                    labObj.chemContainer.yp_mol_bl[a] = "";
                    labObj.chemContainer.iType[a] = 0;
                    labObj.chemContainer.chendian_mol[a] = 0f;
                    labObj.chemContainer.chendian_mol_add[a] = 0f;
                    labObj.chemContainer.chendian_mol_reduce[a] = 0f;
                }
            }
            // Inverted tubes keep only "linkToShiGuanKou" link-to properties active; upright tubes
            // re-enable all of them.
            foreach (Lab3D.LinkToProperty lls in labObj.linkToPropertys)
            {
                if (lls.linkType != "linkToShiGuanKou")
                    lls.isEnable = false;
            }
        }
        else
        {
            foreach (Lab3D.LinkToProperty lls in labObj.linkToPropertys)
            {
                lls.isEnable = true;
            }
        }

        // Liquid is cleared when forceDeg is exactly -95, isTalmeRel is off and nothing is linked
        // onto the tube.
        if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.forceDeg == -95f && labObj.linkedBys.Count == 0)
        {
            labObj.chemContainer.ClearLiquid();
        }
        // Meshes and particle systems are passed by ref so LabRongQi can update them from the
        // chemistry state computed above. Steam is stopped while sealed.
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
        labObj.labRongQi.DealTalmeRel(labObj, 0f);
        labObj.labRongQi.DealYiChu(labObj);

        // While the tube is on the "layerCalculation" layer and the mouse is down, physics is
        // parked with gravity off, the body asleep and velocity zero. Otherwise the stored gravity
        // and kinematic flags are restored and only vertical velocity is kept, so x and z drift is
        // dropped each frame.
        if (gameObject.layer == LayerMask.NameToLayer("layerCalculation") && Lab3D.mouseState == MouseState.MouseDown)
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

        // Shadows are on when always-show is enabled or the tube is on the "layerCalculation"
        // layer, and off otherwise.
        if (Lab3D.isAlwaysShowShadow)
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else if (gameObject.layer == LayerMask.NameToLayer("layerCalculation"))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        // A shake request starts only when nothing is linked onto the tube and it has no link-to,
        // or only a "linkToShiGuanKou" one. The pivot goes above the tube: a 50ml tube parses "50"
        // and gets 50 × 0.0075 = 0.375. A refused request is cleared, with a warning when a
        // chm_SaiZi is linked.
        if (labObj.labRongQi.isZhenDang && !isShaking)
        {
            if (labObj.linkedBys.Count == 0
                && (labObj.linkedTos.Count == 0
                    || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == "linkToShiGuanKou")))
            {
                backupPosition = gameObject.transform.position;
                backupeulerAngles = gameObject.transform.eulerAngles;
                Vector3 shakePosition = gameObject.transform.position + new Vector3(0, float.Parse(mlType.Substring(0, 2)) * 0.0075f, 0);
                gmeShake = Instantiate(Resources.Load("Prefabs/gmeShake"), shakePosition, Quaternion.identity) as GameObject;
                gameObject.transform.parent = gmeShake.transform;
                isShaking = true;
                startTimeZD = Time.time;
            }
            else
            {
                labObj.labRongQi.isZhenDang = false;
                isShaking = false;
                if (labObj.linkedBys.Count > 0 && labObj.linkedBys[0].linkByNameSW == "chm_SaiZi")
                {
                    WaringMessage._instance.ShowWarningMesssage(strHint, 0, 3f);
                }
            }
        }

        // Once lifeTimeZD has elapsed, the saved pose is restored, the pivot object is destroyed
        // and the request is cleared.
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
                // Each frame the tube is reparented to the pivot and the pivot's z angle moves by
                // speedZD × deltaTime toward maxRadZD, or toward minRadZD when boolZD is false.
                // boolZD flips at each limit. Zeroing local angles makes the tube match the
                // pivot's rotation, then unparenting keeps that world pose for the rest of the
                // frame.
                gameObject.transform.parent = gmeShake.transform;
                if (labObj.labRongQi.boolZD)
                {
                    if (labObj.labRongQi.currentRadZD > 180)
                        labObj.labRongQi.currentRadZD = -labObj.labRongQi.currentRadZD;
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

        // These checks run after the isDaoZhi pass, so their enable flags are the ones that stand
        // this frame. During isTalmeRel or a shake, every link-by and every non-"linkToShiGuanKou"
        // link-to is disabled.
        if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
        {
            foreach (Lab3D.LinkByProperty lls in labObj.linkByPropertys)
            {
                lls.isEnable = false;
            }
            foreach (Lab3D.LinkToProperty lls in labObj.linkToPropertys)
            {
                if (lls.linkType != "linkToShiGuanKou")
                    lls.isEnable = false;
            }
        }
        else
        {
            foreach (Lab3D.LinkByProperty lls in labObj.linkByPropertys)
            {
                lls.isEnable = true;
            }
            if (!labObj.labRongQi.isDaoZhi)
            {
                foreach (Lab3D.LinkToProperty lls in labObj.linkToPropertys)
                {
                    lls.isEnable = true;
                }
                if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
                {
                    labObj.linkToPropertys[0].isEnable = false;
                }
            }
        }
        // Property positions are refreshed before Lab3D resolves links, and again after the
        // transform is snapped and clamped, so they match the tube's final pose for this frame.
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
    /// Keeps link-by indices 0 and 1 on the mouth point's current world position.
    /// </summary>
    public void UpdateLinkByPropertys()
    {
        if (linkByCenterShiGuanKou != null)
            labObj.linkByPropertys[0].position = linkByCenterShiGuanKou.transform.position;
        labObj.linkByPropertys[1].position = linkByCenterShiGuanKou.transform.position;
    }
    /// <summary>
    /// Moves the link-to anchors to the current world positions of their child points; index 2
    /// follows the object origin.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        labObj.linkToPropertys[0].position = linkToCenter.transform.position;
        labObj.linkToPropertys[1].position = linkToCenter.transform.position;
        labObj.linkToPropertys[2].position = gameObject.transform.position;
        labObj.linkToPropertys[3].position = linkToCenter.transform.position;
    }
    /// <summary>
    /// Moves the tube onto its link-to partners unless the user is dragging it (layer
    /// "layerCalculation" with the mouse down).
    /// </summary>
    public void UpdateTransFormForLink()
    {
		if (gameObject.layer == LayerMask.NameToLayer("layerCalculation") && Lab3D.mouseState == MouseState.MouseDown)
			return;
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // A "linkToShiGuanKou" partner only aligns z to the partner, keeping x and y. This
            // applies while on "layerCalculation" or when it is the sole link-to, and the
            // partner's lookup must succeed.
            if (linkedTo.linkType == "linkToShiGuanKou")
            {
                if (labObj.gmeObj.layer != LayerMask.NameToLayer("layerCalculation") && labObj.linkedTos.Count != 1)
                    continue;
                LabObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid);
                if (linkedObj == null)
                    continue;
                GameObject linkedGme = linkedObj.gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedGme.transform.position.z);
                continue;
            }
            // Every other link type makes the body kinematic so physics cannot pull it off the
            // snapped position.
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
            // A "linkToWeiQiPao" link places the origin at the partner position plus the stored
            // offset and skips rotation matching.
            if (linkedTo.linkType == "linkToWeiQiPao")
            {
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                continue;
            }
            else if (labObj.gmeObj.transform.eulerAngles == Vector3.zero)
            {
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition - gameObject.transform.TransformVector(linkToCenter.transform.localPosition);
            }
            else
            {
                Vector3 v3 = linkedTo.linkByProperty.position - gameObject.transform.TransformVector(hitPoint.transform.localPosition);
                labObj.gmeObj.transform.position = v3;
            }
			// The partner's rotation is copied only when the z angles differ by more than 1
			// degree, which avoids rewriting the rotation every frame for tiny differences.
			Vector3 eulerAngles = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj.transform.eulerAngles;
			if (Mathf.Abs(eulerAngles.z - transform.eulerAngles.z) > 1)
			{
				labObj.gmeObj.transform.eulerAngles = eulerAngles;
			}
        }
    }
}
