/*
 * Sets up and drives one container object in a Unity lab scene. Awake picks a variant from the
 * GameObject's name prefix, renames the object with a shared counter, and registers a
 * LabObjectChem in Lab3D.labObjs that describes its movement limits, link points, menu and
 * render-texture view. Start fills the labRongQi tables that relate heights, volumes and tilt
 * angles, all scaled by the body's size, then caches and stops the four particle systems. Each
 * Update redraws contents, bubbles and sediment through labRongQi, recomputes mass, switches the
 * Rigidbody between held and free states, and runs the link update sequence; LateUpdate then
 * corrects the particle systems.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class _LiangTong_S : MonoBehaviour
{
    GameObject gmeBody, gmeTalmeRelPoint, gmeLiquidMesh, gmeGasMesh, gmeSolidMesh, gmeSolidMeshFenMo;
    /// <summary>
    /// Filled in Awake with the children found by the prefixes SolidMeshKeLi0 to SolidMeshKeLi9,
    /// then handed by ref to DrawAll every frame.
    /// </summary>
    GameObject[] gmeSolidMeshKeLi;

    GameObject gmePSQiPaoTypeA, gmePSQiPaoTypeB, gmePSChenDianTypeA, gmePSChenDianTypeB;
    LabObjectChem labObj;
    String mlType;
    /// <summary>
    /// halfR is the margin kept between the object and the desktop edges in x and z, set per
    /// variant in Awake; initMeshScale multiplies every length in Start's tables and initmlScale
    /// every millilitre value.
    /// </summary>
    float halfR, initMeshScale, initmlScale;
    GameObject gmeCamera, gmeShow, gmeLiquidSign;
    bool canShow;
    /// <summary>
    /// temp accumulates frame time toward gapTime to blink the liquid sign, and isDisPlay records
    /// which way the sign last flipped.
    /// </summary>
    float gapTime, temp;
    bool isDisPlay;
    /// <summary>
    /// The per-instance copy of the camera's target texture, also bound to the ShowImgTC RawImage
    /// so the panel shows this instance's camera view.
    /// </summary>
    RenderTexture renderTexture;
    /// <summary>
    /// Lets other code ask for the ShowTC panel; Update honours it only while the container holds
    /// liquid and is not in the talmeRel state.
    /// </summary>
    public bool CanShow { get => canShow; set => canShow = value; }

    /// <summary>
    /// Builds labObj, which Start, Update and LateUpdate dereference without checks, so this has to
    /// complete before any of them runs.
    /// </summary>
    void Awake()
    {
        gmeCamera = Lab3D.GetChildGameObjectStartsWith(gameObject, "Camera");
        gmeShow = Lab3D.GetChildGameObjectStartsWith(gameObject, "ShowTC");
        gmeLiquidSign = Lab3D.GetChildGameObjectStartsWith(gameObject, "LiquidSign");

        if (gmeCamera != null)
        {
            // Instantiate copies the camera's target texture, so each instance of the prefab
            // renders into its own texture instead of every camera writing into the one asset; the
            // copy is then assigned back to the camera.
            renderTexture = Instantiate(gmeCamera.GetComponent<Camera>().targetTexture);
            gmeCamera.GetComponent<Camera>().targetTexture = renderTexture;
        }

        if (gmeShow != null)
        {
            // The image is bound only when a copy was made, and the panel starts hidden until
            // Update finds liquid with canShow set.
            if (renderTexture != null)
                Lab3D.GetChildGameObjectStartsWith(gmeShow, "ShowImgTC").GetComponent<RawImage>().texture = renderTexture;
            gmeShow.SetActive(false);
        }

        gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, "LiangTong");
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PSQiPaoTypeA");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "PSQiPaoTypeB");
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PSChenDianTypeA");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "PSChenDianTypeB");

        // The name prefix picks the variant, and the object is renamed with the post-incremented
        // global counter: with Lab3D.ObjNameNO at 7 the name ends in _7 and the counter becomes 8.
        // If no prefix matches, mlType stays null, the counter does not advance, and the switch
        // below logs an error with halfR left at 0.
        if (gameObject.name.StartsWith("GAQP_Gmb"))
        {
            mlType = "喽烧杯";
            gameObject.name = "GAQP_Gmb_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("GAQP_JSP"))
        {
            mlType = "";
            gameObject.name = "GAQP_JSP_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("CSGQP_SG"))
        {
            mlType = "试管";
            gameObject.name = "CSGQP_SG_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("CSGQP_DZG"))
        {
            mlType = "顶针杠";
            gameObject.name = "CSGQP_DZG_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("CSGQP_LTA"))
        {
            mlType = "类型五";
            gameObject.name = "CSGQP_LTA_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("CSGQP_LTB"))
        {
            mlType = "类型六";
            gameObject.name = "CSGQP_LTB_" + Lab3D.ObjNameNO++;
        }

        // Relates the body's x scale to the reference 0.4343: a body scaled 0.4343 gives 1 and one
        // scaled 0.8686 gives 2, which doubles every length in Start's tables and the menu offset.
        initMeshScale = gmeBody.transform.localScale.x / 0.4343f;
        // Any mlType that is not a numeric string keeps the reference capacity, a factor of 1.
        // Capacity is expressed relative to 500 ml; for a
        // value of "250" the factor is 0.5 and every ml figure below is halved.
        initmlScale = float.TryParse(mlType, out float mlValue) ? mlValue / 500f : 1f;

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "LiquidMesh");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "GasMesh");
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "SolidMesh");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gameObject, "SolidMeshFenMo");
        // Exactly ten slots, indices 0 to 9, matching the child names SolidMeshKeLi0 to
        // SolidMeshKeLi9.
        gmeSolidMeshKeLi = new GameObject[10];
        for (int iSMKL = 0; iSMKL < 10; iSMKL++)
            gmeSolidMeshKeLi[iSMKL] = Lab3D.GetChildGameObjectStartsWith(gameObject, "SolidMeshKeLi" + iSMKL);

        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        // ObjNameNO - 1 is the number just used in the new name, because the rename above
        // post-incremented the counter; the chemContainer's back-reference is set so the container
        // can reach its owner.
        labObj.showName = "高岭土混合液杯" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.chemContainer.labObj = labObj;

        // Each variant fixes its prefab name, type tag and halfR, from 0.01 to 0.05; a null mlType
        // matches no case, not even the empty-string one, and falls to default.
        switch (mlType)
        {
            case "喽烧杯":
                labObj.prefabName = "commonTestTubeRackPJ";
                labObj.type = "GAQP";
                halfR = 0.01f;
                break;
            case "":
                labObj.prefabName = "commonTestTubeRackSG";
                labObj.type = "CSGQP";
                halfR = 0.015f;
                break;
            case "试管":
                labObj.prefabName = "commonTestTubeStandDZG";
                labObj.type = "CSGQP_SG";
                halfR = 0.02f;
                break;
            case "顶针杠":
                labObj.prefabName = "commonTestTubeRackHC";
                labObj.type = "CSGQP_DZG";
                halfR = 0.03f;
                break;
            case "类型五":
                labObj.prefabName = "commonTestTubeRackLTA";
                labObj.type = "CSGQP_LTA";
                halfR = 0.04f;
                break;
            case "类型六":
                labObj.prefabName = "commonTestTubeRackLTB";
                labObj.type = "CSGQP_LTB";
                halfR = 0.05f;
                break;
            default:
                Debug.LogError("mlType error");
                break;
        }

        // Start writes these recorded values back onto the transform.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;
        labObj.isSeparateXZ = false;

        // Physics settings are copied from the Rigidbody when there is one. Update restores
        // gravity and kinematic state from these copies whenever the object is not held, and uses
        // the Rigidbody's own mass as the base of its per-frame mass sum.
        UnityEngine.Rigidbody gmeRB = labObj.gmeObj.GetComponent<Rigidbody>();

        if (gmeRB != null)
        {
            labObj.isRigidbody = true;
            labObj.isUseGravity = gmeRB.useGravity;
            labObj.isKinematic = gmeRB.isKinematic;
            labObj.mass = gmeRB.mass;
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
        // The allowed x and z range is the desktop shrunk by halfR on each side: with desktopMin.x
        // at -0.5 and halfR 0.02 the minimum x becomes -0.48, while y uses the desktop values
        // unchanged. Lab3D.FixPosition applies these limits in Start and in every Update.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        // The y velocity interval runs from -10 to 0; x and z use the fixed type.
        labObj.limitMinVelocity = new Vector3(0, -10, 0);
        labObj.limitMaxVelocity = new Vector3(0, 0, 0);

        // Four link points are registered, one for each linkType string below, all named
        // LiangTong. Each position starts at zero and is overwritten with the object's world
        // position by UpdateLinkToPropertys, at the end of Awake and on every Update.
        Lab3D.LinkToProperty linkToP = new Lab3D.LinkToProperty();
        linkToP.linkType = "气体";
        linkToP.linkNameSW = "LiangTong";
        linkToP.position = new Vector3(0f, 0f, 0f);
        linkToP.xRevType = Lab3D.RevType.DingDian;
        linkToP.rangeMin.x = 0f;
        linkToP.yRevType = Lab3D.RevType.DingDian;
        linkToP.rangeMin.y = 0f;//高度从0开始
        linkToP.zRevType = Lab3D.RevType.DingDian;
        linkToP.rangeMin.z = 0f;
        labObj.linkToPropertys.Add(linkToP);

        linkToP = new Lab3D.LinkToProperty();
        linkToP.linkType = "液体";
        linkToP.linkNameSW = "LiangTong";
        linkToP.position = new Vector3(0f, 0f, 0f);
        linkToP.yRevType = Lab3D.RevType.DingDian;
        linkToP.ryRevType = 1;
        linkToP.rangeMin.y = 0f;//高度从0开始
        // ry is 0.02 for four variants and 0.01 for the LTA and LTB variants, and also for an
        // unmatched name whose mlType is null.
        if (mlType == "顶针杠" || mlType == "" || mlType == "试管" || mlType == "喽烧杯")
            linkToP.ry = 0.02f;
        else
            linkToP.ry = 0.01f;
        labObj.linkToPropertys.Add(linkToP);

        linkToP = new Lab3D.LinkToProperty();
        linkToP.linkType = "固体";
        linkToP.linkNameSW = "LiangTong";
        linkToP.position = new Vector3(0f, 0f, 0f);
        linkToP.yRevType = Lab3D.RevType.DingDian;
        linkToP.rangeMin.y = 0f;//高度从0开始
        labObj.linkToPropertys.Add(linkToP);

        linkToP = new Lab3D.LinkToProperty();
        linkToP.linkType = "粉末";
        linkToP.linkNameSW = "LiangTong";
        linkToP.position = new Vector3(0f, 0f, 0f);
        linkToP.yRevType = Lab3D.RevType.DingDian;
        linkToP.rangeMin.y = 0f;//高度从0开始
        labObj.linkToPropertys.Add(linkToP);

        Lab3D.AddTCBoxA(labObj, "LiangTong");

        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        // The menu offset scales with the body: at initMeshScale 2 it sits at (60, 60, 0).
        labObj.labMenu.menuPosition = new Vector3(30 * initMeshScale, 30 * initMeshScale, 0);
        // There are seven entries. Update's auto control manages only entries 0 and 1; entries 2
        // to 6 start hidden and nothing in this class changes them.
        labObj.labMenu.iCount = 7;
        labObj.labMenu.strMenu = new string[7];
        labObj.labMenu.iMenuState = new int[7];
        labObj.labMenu.strMenu[0] = "是否查看";
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[1] = "试管架 此功能已开启";
        labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[2] = "点击展示设置";
        labObj.labMenu.iMenuState[2] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[3] = "点击打开设置框";
        labObj.labMenu.iMenuState[3] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[4] = "加蒸馏水";
        labObj.labMenu.iMenuState[4] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[5] = "放入沸石";
        labObj.labMenu.iMenuState[5] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[6] = "打开发泡片";
        labObj.labMenu.iMenuState[6] = (int)EnumMenuState.Hide;
        labObj.settingDialogName = "SettingDialog";

        Lab3D.labObjs.Add(labObj);

        // Run once here so the link points hold the spawn position as soon as the object is
        // registered.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    // Use this for initialization
    void Start()
    {
        // Three rows of two values, all multiplied by initMeshScale, are filled before
        // CreatInitMesh is called; with initMeshScale 2 the first row becomes 0.0574 and 0.042.
        labObj.labRongQi.HRCount = 3;
        labObj.labRongQi.degStep = 3f;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[0, 0] = 0.0287f * initMeshScale;
        labObj.labRongQi.HRStep[0, 1] = 0.021f * initMeshScale;
        labObj.labRongQi.HRStep[1, 0] = 0.15f * initMeshScale;
        labObj.labRongQi.HRStep[1, 1] = 0.021f * initMeshScale;
        labObj.labRongQi.HRStep[2, 0] = 0.3893f * initMeshScale;
        labObj.labRongQi.HRStep[2, 1] = 0.021f * initMeshScale;

        labObj.labRongQi.CreatInitMesh(true, true, true);

        // Maps heights to millilitres: scaled heights of 0.0287, 0.3539 and 0.3883 pair with 0,
        // 500 and 550, and each volume is multiplied by initmlScale.
        labObj.labRongQi.HVCount = 3;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0.0287f * initMeshScale;
        labObj.labRongQi.HVStep[0, 1] = 0f;
        labObj.labRongQi.HVStep[1, 0] = 0.3539f * initMeshScale;
        labObj.labRongQi.HVStep[1, 1] = 500f * initmlScale;
        labObj.labRongQi.HVStep[2, 0] = 0.3883f * initMeshScale;
        labObj.labRongQi.HVStep[2, 1] = 550f * initmlScale;

        // Seven rows: the first column falls from 90 to 28 while the second rises from 0 to 550
        // (times initmlScale), and the third column is 0 in every row.
        labObj.labRongQi.QDCount = 7;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        labObj.labRongQi.QDStep[0, 0] = 90f;
        labObj.labRongQi.QDStep[0, 1] = 0f;
        labObj.labRongQi.QDStep[0, 2] = 0f;
        labObj.labRongQi.QDStep[1, 0] = 85f;
        labObj.labRongQi.QDStep[1, 1] = 150f * initmlScale;
        labObj.labRongQi.QDStep[1, 2] = 0f;
        labObj.labRongQi.QDStep[2, 0] = 80f;
        labObj.labRongQi.QDStep[2, 1] = 300f * initmlScale;
        labObj.labRongQi.QDStep[2, 2] = 0f;
        labObj.labRongQi.QDStep[3, 0] = 75f;
        labObj.labRongQi.QDStep[3, 1] = 400f * initmlScale;
        labObj.labRongQi.QDStep[3, 2] = 0f;
        labObj.labRongQi.QDStep[4, 0] = 70f;
        labObj.labRongQi.QDStep[4, 1] = 450f * initmlScale;
        labObj.labRongQi.QDStep[4, 2] = 0f;
        labObj.labRongQi.QDStep[5, 0] = 30f;
        labObj.labRongQi.QDStep[5, 1] = 500f * initmlScale;
        labObj.labRongQi.QDStep[5, 2] = 0f;
        labObj.labRongQi.QDStep[6, 0] = 28f;
        labObj.labRongQi.QDStep[6, 1] = 550f * initmlScale;
        labObj.labRongQi.QDStep[6, 2] = 0f;

        // Symmetric about the middle row: the outer rows pair -95.1 and 95.1 with +0.0115 and
        // -0.0115 (both scaled), and the middle row is zero.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        labObj.labRongQi.QDSolidStep[0, 0] = -95.1f;
        labObj.labRongQi.QDSolidStep[0, 1] = 0.0115f * initMeshScale;
        labObj.labRongQi.QDSolidStep[1, 0] = 0f;
        labObj.labRongQi.QDSolidStep[1, 1] = 0f;
        labObj.labRongQi.QDSolidStep[2, 0] = 95.1f;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.0115f * initMeshScale;

        labObj.labRongQi.talmeRelPoint = new Vector2(-0.025f * initMeshScale, 0.38998f * initMeshScale);
        labObj.labRongQi.yBottomQD = 0.0287f * initMeshScale;
        // Only the first term scales, because the 0.004 margin is absolute: at initMeshScale 1
        // this is 0.39398, and at 2 it is 0.77996 + 0.004 = 0.78396.
        labObj.labRongQi.maxHeightQD = 0.38998f * initMeshScale + 0.004f;
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.0287f * initMeshScale, 0f);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0f, 0.38998f * initMeshScale, 0f);
        labObj.labRongQi.daoGuanAxisR = 0.016f * initMeshScale;

        // Capacity is the last HVStep volume converted from millilitres to cubic metres by
        // 0.000001, so 550 ml at initmlScale 1 gives 0.00055. It is set before initGasDX is called
        // with the same container.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;
        LabRongQi.initGasDX(labObj.chemContainer);

        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0f, 0.001f, 0f);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0f, 0.001f, 0f);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0f, 0.01f, 0f);
        labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0f, 0.01f, 0f);

        // Each particle system's emission and shape modules are cached on labRongQi, and the
        // system is stopped so none plays from spawn.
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

        // Reapplies the transform recorded in Awake. The rotation is reset to identity before
        // Rotate, so eulerAngles0 is applied once rather than added to the current rotation.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // Position and velocity are clamped to the limits set in Awake, and the link points are
        // then refreshed from the corrected position.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // Runs one Update pass right away, so on the first frame Update executes twice: once from
        // here and once from Unity.
        Update();
    }

    // Update is called once per frame
    void Update()
    {
        labObj.chemContainer.isMiFeng = false;

        // Unless hidden, menu entries 0 and 1 are rewritten every frame. Entry 0 is enabled, then
        // dropped to state 0 if labRongQi is in the talmeRel or isDaoZhi state or anything is
        // linked onto the object. Entry 1 stays enabled only while isDaoZhi or isTalmeRel holds.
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
            }

            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
                    labObj.labMenu.iMenuState[1] = 0;
            }
        }

        // Contents meshes are drawn first, then bubbles, then sediment, then the talmeRel handling
        // and DealYiChu run; the mesh fields are passed by ref, so labRongQi may replace them.
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
        labObj.labRongQi.DealTalmeRel(labObj, 0f);
        labObj.labRongQi.DealYiChu(labObj);//处理容器随液位面变化

        // Mass is rebuilt from scratch each frame: the Rigidbody mass (0 without one), plus
        // all_zhi_liang × 0.001, minus all_fuli, plus each linked object's mass. For example, 0.2
        // + 300 × 0.001 − 0.05 gives 0.45 before any linked objects are added.
        labObj.mass = 0f;
        UnityEngine.Rigidbody gmeRB = labObj.gmeObj.GetComponent<Rigidbody>();
        if (gmeRB != null)
            labObj.mass = gmeRB.mass;
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;

        foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
        {
            LabObject objSolid = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);

            // A linked object that is being dragged (on the CameraAndLight layer with the mouse
            // down) is left out of the sum, so an item being lifted off adds no weight to this
            // container.
            if (Lab3D.mouseState == MouseState.MouseDown && objSolid.gmeObj.layer == LayerMask.NameToLayer("CameraAndLight"))
                continue;

            labObj.mass += objSolid.mass;
        }

        // While this object is dragged or in the talmeRel state, its body loses gravity, is made
        // non-kinematic, is put to sleep and is stopped, so it does not fall while held. Otherwise
        // the flags recorded in Awake are restored, the body is woken, and horizontal velocity is
        // zeroed while vertical velocity is kept.
        if ((gameObject.layer == LayerMask.NameToLayer("CameraAndLight") && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
            }
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
        }

        // Shadows are cast when the global flag is set or while the object is on the
        // CameraAndLight layer, and are turned off otherwise.
        if (Lab3D.isAlwaysShowShadow)
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else if (gameObject.layer == LayerMask.NameToLayer("CameraAndLight"))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        // The panel, its camera and the liquid sign are driven only while liquid volume is
        // positive and talmeRel is off. In any other case only the panel is hidden, and the camera
        // and sign stay as they were.
        if (labObj.labRongQi.liquidV > 0 && !labObj.labRongQi.isTalmeRel)
        {
            if (gmeShow != null)
            {
                if (canShow)
                {
                    if (!gmeShow.activeSelf)
                        gmeShow.SetActive(true);

                    // Keeps the panel's own x, moves its y to the cut plane height, and sets its z
                    // to the object's z.
                    gmeShow.transform.position = new Vector3(gmeShow.transform.position.x, gameObject.transform.position.y + labObj.labRongQi.cutPlanePosition.y, gameObject.transform.position.z);
                }
                else if (gmeShow.activeSelf)
                {
                    gmeShow.SetActive(false);
                }
            }

            // The camera tracks the cut plane height, and its z is the object's z plus the
            // camera's local z; because this is recomputed from the object every frame, the offset
            // does not accumulate.
            if (gmeCamera != null)
                gmeCamera.transform.position = new Vector3(gmeCamera.transform.position.x, gameObject.transform.position.y + labObj.labRongQi.cutPlanePosition.y, gameObject.transform.position.z + gmeCamera.transform.localPosition.z);

            if (gmeLiquidSign != null)
            {
                // temp counts up by frame time. Whenever it reaches gapTime, the sign flips
                // between shown and hidden and temp returns to 0.
                temp += Time.deltaTime;

                if (temp >= gapTime)
                {
                    if (isDisPlay)
                    {
                        gmeLiquidSign.SetActive(false);
                        isDisPlay = false;
                    }
                    else
                    {
                        gmeLiquidSign.SetActive(true);
                        isDisPlay = true;
                    }
                    temp = 0f;
                }
            }
        }
        else if (gmeShow != null && gmeShow.activeSelf)
        {
            gmeShow.SetActive(false);
        }

        // While talmeRel or isZhenDang holds, every LinkBy point is disabled, and so is every
        // LinkTo point except those of type 支架. Once both clear, all points are enabled again, 支架
        // included.
        if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
        {
            foreach (Lab3D.LinkByProperty lbp in labObj.linkByPropertys)
            {
                lbp.isEnable = false;
            }
            foreach (Lab3D.LinkToProperty ltp in labObj.linkToPropertys)
            {
                if (ltp.linkType != "支架")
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
        }

        // The order matters: link positions are refreshed, Lab3D resolves the links, this object
        // snaps to what it is linked to, and the limits are enforced. The link positions are then
        // refreshed again because the snap and the clamps may have moved the transform.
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
    /// Runs after every Update, so the particle corrections see this frame's final transform. Each
    /// call passes a system and its child's local position, with a mode of 0 for both bubble
    /// systems and 1 and 2 for the two sediment systems.
    /// </summary>
    void LateUpdate()
    {
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
    }

    /// <summary>
    /// Copies the world position into every LinkBy point; UpdateLinkToPropertys below does the same
    /// for the LinkTo points. Both run at the end of Awake and Start and twice in each Update.
    /// </summary>
    public void UpdateLinkByPropertys()
    {
        foreach (Lab3D.LinkByProperty linkByP in labObj.linkByPropertys)
        {
            linkByP.position = gameObject.transform.position;
        }
    }

    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty linkToP in labObj.linkToPropertys)
        {
            linkToP.position = gameObject.transform.position;
        }
    }

    /// <summary>
    /// Skipped while the object is being dragged. For each link that is not 支架, the body becomes
    /// kinematic and moves to the partner point plus relativePosition, so with several such links
    /// the last one in the list decides the position. A 支架 link only aligns z with the linked
    /// object, and only when the object is on the CameraAndLight layer or has that single link.
    /// </summary>
    public void UpdateTransFormForLink()
    {
        if (gameObject.layer == LayerMask.NameToLayer("CameraAndLight") && Lab3D.mouseState == MouseState.MouseDown)
            return;

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            if (linkedTo.linkType != "支架")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer("CameraAndLight") || labObj.linkedTos.Count == 1)
            {
                // The guid lookup is checked before use, so a partner that cannot be found is
                // skipped.
                if (Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
                {
                    GameObject gmeLinked = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLinked.transform.position.z);
                }
            }
        }
    }
}
