/*
 * Registers the GameObject it is attached to as a chemistry lab container in Lab3D and keeps that
 * registration in step with the scene every frame. Awake works out the size variant from the
 * object's name and renames it. It builds the LabObjectChem record with movement limits, link
 * points and a menu, and adds the record to Lab3D.labObjs. Start, which needs mlType, labObj and
 * the scale factors from Awake, fills the LabRongQi step tables and particle systems, and then
 * runs Update once. Each Update recomputes the sealed flag, redraws contents, sums mass, sets
 * rigidbody state and shadows, and re-snaps the object to its links.
 */
using System.Collections.Generic;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Rendering;

public class chm_gao_058_GKP : MonoBehaviour {

	private GameObject		gmeObjMain;
    private GameObject 		gmeBody;
    private GameObject 		gmeLinkByCenter;
    private GameObject 		gmeCubeBoLiPian;
    private GameObject 		gmeTextNoraml;
    private GameObject 		gmePointText;

	private GameObject      gmeLiquidMesh;
    /// <summary>
    /// Body x scale divided by 0.95, set in Awake, so a body at 0.95 gives 1 and one at 1.9 gives
    /// 2; it multiplies the menu position and most step-table lengths.
    /// </summary>
    private float initMeshScale = 1;
    /// <summary>
    /// Computed the same way as initMeshScale, but used for the other group of step values in
    /// Start.
    /// </summary>
    private float initOtherScale = 1;
    private GameObject      gmeGasMesh;

    private GameObject      gmeSolidMesh;
    private GameObject      gmeSolidMeshFenMo;
    /// <summary>
    /// Filled in Awake from children named SolidMeshKeLi0 to SolidMeshKeLi9 and passed by ref to
    /// DrawAll every frame.
    /// </summary>
    private GameObject[]    gmeSolidMeshKeLi = new GameObject[10];

    private GameObject      gmePSQiPaoTypeA;
    private GameObject      gmePSQiPaoTypeB;
    private GameObject      gmePSChenDianTypeA;
    private GameObject      gmePSChenDianTypeB;

	private LabObjectChem   labObj;
    private string          mlType;
    /// <summary>
    /// Amount trimmed from the desktop bounds on x and z, chosen per mlType; it stays 0 if the name
    /// matches no variant.
    /// </summary>
    private float           halfR = 0;

   	[MethodImpl(MethodImplOptions.NoInlining)]

    void Awake() {
		Lab3D.LinkByProperty linkBy1;
        Lab3D.LinkToProperty linkTo1;

        // While a scene is loading, the first child whose name contains the pair prefix is taken
        // out of labObjs and destroyed at once; the break right after DestroyImmediate stops the
        // loop from going on over a transform list it has just changed.
        if (Lab3D.isLoading) {
			foreach(Transform tfmChildOne in base.transform) {
				if (tfmChildOne.gameObject.name.IndexOf(GeneralParam.pairNamePrefixToBeDelete) == -1) {
					continue;
				}
				Lab3D.labObjs.Remove(Lab3D.FindLabObjectByGameObject(tfmChildOne.gameObject));
				DestroyImmediate(tfmChildOne.gameObject);
				break;
			}
		}
		gmeObjMain = this.gameObject;

        gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "TC_body_Liang");
        gmeLinkByCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "LinkByCenter");
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS_QiPaoTypeA");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS_QiPaoTypeB");
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS_ChenDianTypeA");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS_ChenDianTypeB");
        gmePointText = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "PointText");

        // The variant comes from the name prefix, and the name is rewritten with "_0_" plus a new
        // counter. For example "chm_gao_058_GKP_40(Clone)" with ObjNameNO 7 becomes
        // "chm_gao_058_GKP_40_0_7", leaving the counter at 8. GKP2 names never match the GKP_
        // checks because of the underscore. If nothing matches, mlType stays null and the name is
        // left as it is.
        if (gmeObjMain.name.StartsWith("chm_gao_058_GKP_30")) {
            mlType = "30";
            gmeObjMain.name = "chm_gao_058_GKP_30_0_" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("chm_gao_058_GKP_40")) {
            mlType = "40";
            gmeObjMain.name = "chm_gao_058_GKP_40_0_" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("chm_gao_058_GKP_70")) {
            mlType = "70";
            gmeObjMain.name = "chm_gao_058_GKP_70_0_" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("chm_gao_058_GKP_100")) {
            mlType = "100";
            gmeObjMain.name = "chm_gao_058_GKP_100_0_" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("chm_gao_058_GKP2_30")) {
            mlType = "30";
            gmeObjMain.name = "chm_gao_058_GKP2_30_0_" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("chm_gao_058_GKP2_40")) {
            mlType = "40";
            gmeObjMain.name = "chm_gao_058_GKP2_40_0_" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("chm_gao_058_GKP2_70")) {
            mlType = "70";
            gmeObjMain.name = "chm_gao_058_GKP2_70_0_" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("chm_gao_058_GKP2_100")) {
            mlType = "100";
            gmeObjMain.name = "chm_gao_058_GKP2_100_0_" + Lab3D.ObjNameNO++;
        }

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "LiquidMesh");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "GasMesh");
        initMeshScale = gmeBody.transform.localScale.x / 0.95f;
        initOtherScale = gmeBody.transform.localScale.x / 0.95f;
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMesh");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMeshFenMo");
        for (int ji = 0; ji < 10; ji++) {
            gmeSolidMeshKeLi[ji] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMeshKeLi" + ji);
        }

		labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;

        // 基础信息
        labObj.name = gmeObjMain.name;
        // ObjNameNO - 1 is the number just written into the name, so the example above shows as
        // "GKP7".
        labObj.showName = "GKP" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";

        // A null mlType falls to default, which only logs; prefabName is then left unset and halfR
        // stays 0.
        switch (mlType) {
            case "30":
                // Keeps everything before "_0_", so "chm_gao_058_GKP_40_0_7" gives
                // "chm_gao_P_chm_gao_058_GKP_40".
                labObj.prefabName = "chm_gao_P_"+ gmeObjMain.name.Substring(0, gmeObjMain.name.IndexOf("_0_"));
                labObj.type = "PaoGKP30";
                halfR = 0.02f;
                break;
            case "40":
                labObj.prefabName = "chm_gao_P_"+ gmeObjMain.name.Substring(0, gmeObjMain.name.IndexOf("_0_"));
                labObj.type = "PaoGKP40";
                halfR = 0.025f;
                break;
            case "70":
                labObj.prefabName = "chm_gao_P_"+ gmeObjMain.name.Substring(0, gmeObjMain.name.IndexOf("_0_"));
                labObj.type = "PaoGKP70";
                halfR = 0.03f;
                break;
            case "100":
                labObj.prefabName = "chm_gao_P_"+ gmeObjMain.name.Substring(0, gmeObjMain.name.IndexOf("_0_"));
                labObj.type = "PaoGKP100";
                halfR = 0.04f;
                break;
            default:
                Debug.LogError("mlType error");
                break;
        }

		labObj.position0 = transform.position;
		labObj.eulerAngles0 = transform.eulerAngles;
		labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = true;
        labObj.isUseGravity = true;
        labObj.isKinematic = false;
        // Needs a Rigidbody on this object, or GetComponent returns null and the .mass access
        // throws.
        labObj.mass = labObj.gmeObj.GetComponent<Rigidbody>().mass;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // Position is limited to the desktop box shrunk by halfR on x and z only. With
        // desktopMin.x = -0.5 and the 40 variant, that is -0.475.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR,
        Lab3D.labScene.desktopMin.y,
        Lab3D.labScene.desktopMin.z + halfR
        );
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR,
        Lab3D.labScene.desktopMax.y,
        Lab3D.labScene.desktopMax.z - halfR
        );
        // Rotation about x and y is fixed and z is left free.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0f,0f,0f);

        // The object's only link-by point sits on the LinkByCenter child and accepts one link; the
        // box it accepts links in grows with the variant. No branch handles "100", so that variant
        // keeps the linkType and ranges a new LinkByProperty starts with.
        linkBy1 = new Lab3D.LinkByProperty();
        linkBy1.linkNameSW = "LinkByCenter";
        linkBy1.maxLinkCount = 1;
        if (mlType == "70") {
            linkBy1.linkType = "linkType_GKP_70";
            linkBy1.rangeMin.x = -0.04f;
            linkBy1.rangeMax.x = 0.04f;
            linkBy1.rangeMin.y = -0.12f;
            linkBy1.rangeMax.y = 0.03f;
            linkBy1.rangeMin.z = -0.04f;
            linkBy1.rangeMax.z = 0.04f;
        }
        else if (mlType == "40") {
            linkBy1.linkType = "linkType_GKP_40";
            linkBy1.rangeMin.x = -0.03f;
            linkBy1.rangeMax.x = 0.03f;
            linkBy1.rangeMin.y = -0.1f;
            linkBy1.rangeMax.y = 0.03f;
            linkBy1.rangeMin.z = -0.03f;
            linkBy1.rangeMax.z = 0.03f;
        }
        else if (mlType == "30") {
            linkBy1.linkType = "linkType_GKP_30";
            linkBy1.rangeMin.x = -0.02f;
            linkBy1.rangeMax.x = 0.02f;
            linkBy1.rangeMin.y = -0.08f;
            linkBy1.rangeMax.y = 0.02f;
            linkBy1.rangeMin.z = -0.02f;
            linkBy1.rangeMax.z = 0.02f;
        }
        labObj.linkByPropertys.Add(linkBy1);

        // Four link-to entries of types A to D all use the TCBox name; their positions are
        // overwritten with the object's position by UpdateLinkToPropertys every frame. Only B also
        // sets ryRevType and ry.
        linkTo1 = new Lab3D.LinkToProperty();
        linkTo1.linkType = "linkType_GKP_A";
        linkTo1.linkNameSW = "TCBox";
        linkTo1.position = new Vector3(0f,0f,0f);
        linkTo1.xRevType = Lab3D.RevType.DingDian;
        linkTo1.rangeMin.x = 0f;
        linkTo1.yRevType = Lab3D.RevType.DingDian;
        linkTo1.rangeMin.y = 0f;
        linkTo1.zRevType = Lab3D.RevType.DingDian;
        linkTo1.rangeMin.z = 0f;
        labObj.linkToPropertys.Add(linkTo1);

        linkTo1 = new Lab3D.LinkToProperty();
        linkTo1.linkType = "linkType_GKP_B";
        linkTo1.linkNameSW = "TCBox";
        linkTo1.position = new Vector3(0f,0f,0f);
        linkTo1.yRevType = Lab3D.RevType.DingDian;
        linkTo1.ryRevType = 1;
        linkTo1.rangeMin.y = 0f;
        linkTo1.ry = 0.015f;
        labObj.linkToPropertys.Add(linkTo1);

        linkTo1 = new Lab3D.LinkToProperty();
        linkTo1.linkType = "linkType_GKP_C";
        linkTo1.linkNameSW = "TCBox";
        linkTo1.position = new Vector3(0f,0f,0f);
        linkTo1.yRevType = Lab3D.RevType.DingDian;
        linkTo1.rangeMin.y = 0f;
        labObj.linkToPropertys.Add(linkTo1);

        linkTo1 = new Lab3D.LinkToProperty();
        linkTo1.linkType = "linkType_GKP_D";
        linkTo1.linkNameSW = "TCBox";
        linkTo1.position = new Vector3(0f,0f,0f);
        linkTo1.yRevType = Lab3D.RevType.DingDian;
        linkTo1.rangeMin.y = 0f;
        labObj.linkToPropertys.Add(linkTo1);

        Lab3D.AddTCBoxA(labObj, "TCBox");

        labObj.isMenuEnable = true;
        // The menu offset scales with initMeshScale, so 30 becomes 60 at double body scale. Five
        // slots are allocated and four are filled, and item 2 gets state 0 instead of
        // MENU_STATE_ENABLE.
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30 * initMeshScale,30 * initMeshScale,0);
        labObj.labMenu.iCount = 5;
        labObj.labMenu.strMenu = new string[5];
        labObj.labMenu.strMenu[0] = "离开功能模式";
        labObj.labMenu.strMenu[1] = "归位操作";
        labObj.labMenu.strMenu[2] = "原位悬浮";
        labObj.labMenu.strMenu[3] = "解除水选";
        labObj.labMenu.iMenuState = new int[5];
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.iMenuState[2] = 0;
        labObj.labMenu.iMenuState[3] = LabMenu.MENU_STATE_ENABLE;
        labObj.settingDialogName = "DialogGKPSetting";

		// The record is added only after every field above is set.
		Lab3D.labObjs.Add(labObj);
    }

   	[MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        // Outside loading, the first child whose name contains the pair prefix is moved up to this
        // object's parent, and its lab record is pointed back at this object through parentName.
        // The break avoids iterating on after the child list changes, and the lookup must find a
        // record or the assignment throws.
        if (!Lab3D.isLoading) {
            // 更新联系点位置绑定
			foreach(Transform tfmChildOne in base.transform){
				if (tfmChildOne.gameObject.name.IndexOf(GeneralParam.pairNamePrefixToBeDelete) == -1) {
					continue;
				}
				tfmChildOne.SetParent(base.gameObject.transform.parent);
				Lab3D.FindLabObjectByGameObject(tfmChildOne.gameObject).parentName = labObj.name;
				break;
			}
        }

        // Nine rows of two values, each scaled by initMeshScale; the table must be complete before
        // CreatInitMesh reads it. With scale 2, row 8 is 0.1556 and 0.0288.
        labObj.labRongQi.HRCount = 9;
        labObj.labRongQi.degStep = 6f;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[0, 0] = 0.002f * initMeshScale;
        labObj.labRongQi.HRStep[0, 1] = 0.018f * initMeshScale;
        labObj.labRongQi.HRStep[1, 0] = 0.003f * initMeshScale;
        labObj.labRongQi.HRStep[1, 1] = 0.0192f * initMeshScale;
        labObj.labRongQi.HRStep[2, 0] = 0.004f * initMeshScale;
        labObj.labRongQi.HRStep[2, 1] = 0.0195f * initMeshScale;
        labObj.labRongQi.HRStep[3, 0] = 0.0443f * initMeshScale;
        labObj.labRongQi.HRStep[3, 1] = 0.0198f * initMeshScale;
        labObj.labRongQi.HRStep[4, 0] = 0.058f * initMeshScale;
        labObj.labRongQi.HRStep[4, 1] = 0.0194f * initMeshScale;
        labObj.labRongQi.HRStep[5, 0] = 0.0585f * initMeshScale;
        labObj.labRongQi.HRStep[5, 1] = 0.019f * initMeshScale;
        labObj.labRongQi.HRStep[6, 0] = 0.0629f * initMeshScale;
        labObj.labRongQi.HRStep[6, 1] = 0.0132f * initMeshScale;
        labObj.labRongQi.HRStep[7, 0] = 0.0646f * initMeshScale;
        labObj.labRongQi.HRStep[7, 1] = 0.0125f * initMeshScale;
        labObj.labRongQi.HRStep[8, 0] = 0.0778f * initMeshScale;
        labObj.labRongQi.HRStep[8, 1] = 0.0144f * initMeshScale;
        labObj.labRongQi.CreatInitMesh(true, true, true);

        // The second column scales with the variant. For mlType "40", row 1 is 60*40/60 = 40 and
        // row 2 is 70*40/60 ≈ 46.67. float.Parse throws on a null mlType, so Start needs a name
        // that matched in Awake.
        labObj.labRongQi.HVCount = 3;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        int iStep = 0;
        labObj.labRongQi.HVStep[iStep, 0] = 0.002f * initMeshScale;
        labObj.labRongQi.HVStep[iStep, 1] = 0f;
        iStep++;
        labObj.labRongQi.HVStep[iStep, 0] = 0.06f * initOtherScale;
        labObj.labRongQi.HVStep[iStep, 1] = 60f * float.Parse(mlType) / 60f;
        iStep++;
        labObj.labRongQi.HVStep[iStep, 0] = 0.0775f * initOtherScale;
        labObj.labRongQi.HVStep[iStep, 1] = 70f * float.Parse(mlType) / 60f;
        iStep++;

        // Two rows of three values; the second value of row 1 equals the top HVStep value.
        labObj.labRongQi.QDCount = 2;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        iStep = 0;
        labObj.labRongQi.QDStep[iStep, 0] = 90f;
        labObj.labRongQi.QDStep[iStep, 1] = 0f;
        labObj.labRongQi.QDStep[iStep, 2] = 0f;
        iStep++;
        labObj.labRongQi.QDStep[iStep, 0] = 28f;
        labObj.labRongQi.QDStep[iStep, 1] = 70f * float.Parse(mlType) / 60f;
        labObj.labRongQi.QDStep[iStep, 2] = 0f;

        // Three rows that are symmetric around zero, from -90 with +0.018 to 90 with -0.018, with
        // the lengths scaled by initOtherScale.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        iStep = 0;
        labObj.labRongQi.QDSolidStep[iStep, 0] = -90f;
        labObj.labRongQi.QDSolidStep[iStep, 1] = 0.018f * initOtherScale;
        iStep++;
        labObj.labRongQi.QDSolidStep[iStep, 0] = 0f;
        labObj.labRongQi.QDSolidStep[iStep, 1] = 0f;
        iStep++;
        labObj.labRongQi.QDSolidStep[iStep, 0] = 90f;
        labObj.labRongQi.QDSolidStep[iStep, 1] = -0.018f * initOtherScale;

        labObj.labRongQi.talmeRelPoint = new Vector2(-0.0159f * initOtherScale, 0.0775f * initOtherScale);
        labObj.labRongQi.yBottomQD = 0.002f;
        // Top height 0.0775 (the same as the last HVStep row) plus 0.05; at scale 1 that is
        // 0.1275.
        labObj.labRongQi.maxHeightQD = 0.0775f * initOtherScale + 0.05f;
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0f, 0.002f * initMeshScale, 0f);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0f, 0.0775f * initOtherScale, 0f);
        labObj.labRongQi.daoGuanAxisR = 0.01f * initOtherScale;
        // Takes the last HVStep volume times 1e-6, so the 100 variant gives 70*100/60 ≈ 116.67, or
        // about 1.1667e-4. This must follow the HVStep fill, and initGasDX runs only after fMaxV
        // is set.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-06f;
        LabRongQi.initGasDX(labObj.chemContainer);

        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0f, 0.005f, 0f);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0f, 0.005f, 0f);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0f, 0.05f, 0f);

        // Each particle system's emission and shape modules are cached and the system is stopped
        // so it does not play at start. Each of these children needs a ParticleSystem component.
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

		// Puts the transform back to the Awake snapshot. Rotation is reset to identity before
		// Rotate, so the stored angles are applied to a clean rotation rather than added to the
		// current one.
		labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;

		if (labObj.isRigidbody) {
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}
		// Clamps, refreshes link points and runs one Update, so the first frame already has sealed
		// state, mass and physics settings worked out.
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Update();
    }

   	[MethodImpl(MethodImplOptions.NoInlining)]
    void LateUpdate()
    {
    }

   	[MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        // Reset every frame and set again from the linked-by objects. The loop stops at the first
        // match of any listed prefix, even when that match does not seal. BoLiPian and
        // pair-prefixed objects always seal, XiangPi needs at least 1 link on itself, YinBoLi at
        // least 2 and Ball at least 3.
        labObj.chemContainer.isMiFeng = false;
        for (int i = 0; i < labObj.linkedBys.Count; i++) {
            LabObject labObjOne = Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid);
            if (labObjOne.name.StartsWith("chm_gao_p_026_BoLiPian")) {
                labObj.chemContainer.isMiFeng = true;
                break;
            }
            if (labObjOne.name.StartsWith("chm_gao_p_029_XiangPi")) {
                if (labObjOne.linkedBys.Count > 0) {
                    labObj.chemContainer.isMiFeng = true;
                }
                break;
            }
            if (labObjOne.name.StartsWith("chm_gao_p_028_YinBoLi")) {
                if (labObjOne.linkedBys.Count > 1) {
                    labObj.chemContainer.isMiFeng = true;
                }
                break;
            }
            if (labObjOne.name.StartsWith("chm_gao_p_029_Ball")) {
                if (labObjOne.linkedBys.Count > 2) {
                    labObj.chemContainer.isMiFeng = true;
                }
                break;
            }
            if (labObjOne.name.StartsWith(GeneralParam.pairNamePrefixToBeDelete)) {
                labObj.chemContainer.isMiFeng = true;
                break;
            }
        }

        // DrawAll takes the mesh objects by ref and may replace them, so the fields hold whatever
        // it leaves behind.
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DealYiChu(labObj);

        // Mass is rebuilt from scratch each frame so it does not build up. For example, a
        // rigidbody mass of 0.1 with all_zhi_liang 50 and all_fuli 0.002 gives 0.1 + 0.05 - 0.002
        // = 0.148. Then the stored mass of each linked-by object is added, except objects on the
        // NoDeal layer while the mouse is down.
        labObj.mass = 0f;
        Rigidbody rgdBody = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rgdBody != null) {
            labObj.mass = rgdBody.mass;
        }
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
        foreach (Lab3D.LinkedBy linkedBy1 in labObj.linkedBys) {
            LabObject labObjLinkBy = Lab3D.FindLabObjectByGuid(linkedBy1.linkByGuid);
            if (Lab3D.mouseState == MouseState.MouseDown && labObjLinkBy.gmeObj.layer == LayerMask.NameToLayer("NoDeal")) {
                continue;
            }
            labObj.mass += labObjLinkBy.mass;
        }

        if (gmeTextNoraml != null) {
            gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint(gmePointText.transform.position);
        }

        // While hovering (NoDeal layer with the mouse down) or while isTalmeRel is set, gravity is
        // turned off, the body is put to sleep and its velocity is zeroed. Otherwise the stored
        // gravity and kinematic settings come back, and only vertical velocity is kept, which
        // removes horizontal drift every frame.
        if ((gmeObjMain.layer == LayerMask.NameToLayer("NoDeal") && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel) {
            if (rgdBody != null) {
                rgdBody.useGravity = false;
                rgdBody.isKinematic = false;
                rgdBody.Sleep();
                rgdBody.velocity = new Vector3(0f, 0f, 0f);
            }
            if (!Lab3D.isMouseCtrlButton && gmeTextNoraml != null) {
                Destroy(gmeTextNoraml);
            }
        }
        else if (rgdBody != null) {
            rgdBody.useGravity = labObj.isUseGravity;
            rgdBody.isKinematic = labObj.isKinematic;
            rgdBody.WakeUp();
            rgdBody.velocity = new Vector3(0f, rgdBody.velocity.y, 0f);
        }

        // Shadows are on when the global flag is set or while the object is on the NoDeal layer,
        // and off otherwise.
        if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer("NoDeal")) {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
        }
        else {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
        }

        // Link points are refreshed before UpdateLinkTos reads them. The object then follows its
        // links and is clamped, and the points are refreshed again so other objects see this
        // frame's final position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

   	[MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkByPropertys()
    {
        // Index 0 is the single link-by entry added in Awake, so this follows the LinkByCenter
        // child.
        labObj.linkByPropertys[0].position = gmeLinkByCenter.transform.position;
    }

   	[MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
    {
        // All four link-to entries share the object's world position.
        foreach (Lab3D.LinkToProperty linkTo1 in labObj.linkToPropertys) {
			linkTo1.position = labObj.gmeObj.transform.position;
        }
    }

   	[MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        // While hovering, links do not move the object.
        if (gmeObjMain.layer == LayerMask.NameToLayer("NoDeal") && Lab3D.mouseState == MouseState.MouseDown) {// 悬浮态不需更新位置
            return;
        }
        // For any link type other than YueJiaoGuangYan, the body is made kinematic and snapped to
        // the link point plus its offset; if there are several such links, the last one wins.
        // Update's else branch sets isKinematic back from labObj each frame before this runs
        // again.
        foreach (Lab3D.LinkedTo linkTo1 in labObj.linkedTos) {
            if (linkTo1.linkType != GeneralParamChem.linkType_YueJiaoGuangYan) {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                Vector3 v31;
                labObj.gmeObj.transform.position = v31 = linkTo1.linkByProperty.position + linkTo1.relativePosition;
                labObj.gmeObj.transform.position = v31;
                continue;
            }
            // A YueJiaoGuangYan link is used only while hovering or when it is the object's only
            // link. It copies just the other object's z, keeping x and y.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("NoDeal") && labObj.linkedTos.Count != 1) {
                continue;
            }
            if (Lab3D.FindLabObjectByGuid(linkTo1.guid) == null) {
                continue;
            }
            GameObject gmeOne = Lab3D.FindLabObjectByGuid(linkTo1.guid).gmeObj;
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x,
                labObj.gmeObj.transform.position.y,
                gmeOne.transform.position.z);
        }
    }
}
