/*
 * A Unity component that sets up one lab container and drives it every frame. Awake picks a type
 * code from the object's name prefix, renames the object with the shared Lab3D.ObjNameNO counter,
 * and builds a LabObjectChem with movement limits, one link-by slot, six link-to slots and a
 * seven-entry menu, then registers it in Lab3D.labObjs. Start fills the labRongQi shape and volume
 * tables from the body's x scale and the type code, hooks up the particle systems and restores the
 * saved transform. Update clamps motion, works out isMiFeng from what sits on linkByCenter,
 * refreshes menu states, drawing, mass and rigidbody mode, then re-syncs link positions and
 * follows linked parents. Awake must run before Start and Update, which read the fields it fills.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class _YuanDiShaoPing_S : MonoBehaviour {
	private GameObject gmeObjMain;
    private GameObject linkToCenter;
    private GameObject linkByCenter;
    private GameObject gmeShadowCylinder;
	private GameObject gmeBody;

	private GameObject gmeTextNoraml;
	private GameObject gmePointText;

	private GameObject gmeLiquidMesh;
	/// <summary>
	/// Derived in Awake from the body's x scale divided by 0.92, so a body scaled 0.92 gives 1; it
	/// scales the HRStep profile, the menu offset and a few HVStep and axis values.
	/// </summary>
	private float initMeshScale;
	/// <summary>
	/// Body x scale divided by 2, so a body scaled 2 gives 1; most HVStep heights and the talmeRel
	/// and daoGuan values use this factor instead of initMeshScale.
	/// </summary>
	private float initOtherScale;
	private GameObject gmeGasMesh;
	private GameObject gmeSolidMesh;
	private GameObject gmeSolidMeshFenMo;
	/// <summary>
	/// Ten slots filled in Awake from children named _SolidMeshKeLi0 to _SolidMeshKeLi9, then
	/// handed by ref to DrawAll each frame.
	/// </summary>
	private GameObject[] gmeSolidMeshKeLi = new GameObject[10];
	private GameObject gmePSQiPaoTypeA;
	private GameObject gmePSQiPaoTypeB;

    /// <summary>
    /// Start calls Stop on this without a null check, so it has to be assigned before Start runs.
    /// </summary>
    public ParticleSystem psParticleSteam;

	private GameObject gmePSChenDianTypeA;
	private GameObject gmePSChenDianTypeB;


    private LabObjectChem labObj;
    /// <summary>
    /// Type code taken from the name prefix in Awake; Start runs it through float.Parse to scale
    /// every volume entry, so it must hold one of the five codes by then.
    /// </summary>
    private string mlType;

    /// <summary>
    /// Half-width per type code; Awake shrinks the desktop limits by this amount in x and z so the
    /// container stays fully on the desk.
    /// </summary>
    private float halfR;

	void Awake () {
        // 连接物体
        gmeObjMain = gameObject;
		gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "_Body");
		gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "_PS_QiPaoTypeA");
		gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "_PS_QiPaoTypeB");
		gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "_PS_ChenDianTypeA");
		gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "_PS_ChenDianTypeB");
        linkToCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "linkToCenter");
        linkByCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "linkByCenter");
		gmePointText = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "_PointText");

		// The first matching prefix sets the code and renames the object to that prefix plus the
		// next counter value, giving each instance a unique name; the post-increment advances the
		// shared counter, which is why showName reads ObjNameNO - 1.
		if (gmeObjMain.name.StartsWith("_10浓度0.0001mol·L-1硫酸亚铁溶液_")) {
			mlType = "0.01";
			gmeObjMain.name = "_10浓度0.0001mol·L-1硫酸亚铁溶液_" + Lab3D.ObjNameNO++;
		} else if (gmeObjMain.name.StartsWith("_10浓度0.005mol·L-1硫酸铜溶液_")) {
			mlType = "0.02";
			gmeObjMain.name = "_10浓度0.005mol·L-1硫酸铜溶液_" + Lab3D.ObjNameNO++;
		} else if (gmeObjMain.name.StartsWith("_4浓度0.5mol·L-1盐酸_")) {
			mlType = "0.5";
			gmeObjMain.name = "_4浓度0.5mol·L-1盐酸_" + Lab3D.ObjNameNO++;
		} else if (gmeObjMain.name.StartsWith("_10浓度0.001mol·L-1高锰酸钾_")) {
			mlType = "1";
			gmeObjMain.name = "_10浓度0.001mol·L-1高锰酸钾_" + Lab3D.ObjNameNO++;
		} else if (gmeObjMain.name.StartsWith("_YuanDiShaoPing_5_")) {
			mlType = "2";
			gmeObjMain.name = "_YuanDiShaoPing_5_" + Lab3D.ObjNameNO++;
		}

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "_LiquidMesh");
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "_GasMesh");
		// Example: body x scale 1.84 gives initMeshScale 2 and initOtherScale 0.92.
		initMeshScale = gmeBody.transform.localScale.x / 0.92f;
		initOtherScale = gmeBody.transform.localScale.x / 2f;
		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "_SolidMesh");
		gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "_SolidMeshFenMo");
		for (int i = 0; i < 10; i++) {
			gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "_SolidMeshKeLi" + i);
		}


        // 键盘属性
        labObj = new LabObjectChem();
		labObj.gmeObj = gmeObjMain;
		labObj.name = gmeObjMain.name;
		// 接触时是否显示文字
		labObj.showName = "集气瓶" + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";

		// Each code selects the prefab name, object type and halfR; an unmatched code only logs an
		// error and leaves halfR at 0.
		switch (mlType) {
			case "0.01":
				labObj.prefabName = "_SY_S 集气瓶_4";
				labObj.type = "Bottle";
				this.halfR = 0.0215f;
				break;
			case "0.02":
				labObj.prefabName = "_SY_FM_XJS";
				labObj.type = "LabTool";
				this.halfR = 0.028f;
				break;
			case "0.5":
				labObj.prefabName = "_SY_FM_WXJS";
				labObj.type = "LabToolTest";
				this.halfR = 0.039f;
				break;
			case "1":
				labObj.prefabName = "_SY_FM_BLG";
				labObj.type = "LabBottle";
				this.halfR = 0.05f;
				break;
			case "2":
				labObj.prefabName = "_SY_YDSP_5";
				labObj.type = "LabFlask";
				this.halfR = 0.063f;
				break;
			default:
				Debug.LogError("FMJST.Awake() gameObject.name is not recognized");
				break;
		}

		// Captured here and written back to the transform in Start.
		labObj.position0 = transform.position;
		labObj.eulerAngles0 = transform.eulerAngles;
		labObj.scale0 = transform.localScale;

		labObj.isCastShadows = true;
		labObj.isSeparateXZ = true;

		// Rigidbody settings are copied so Update can restore them after a drag; without a
		// rigidbody the mass defaults to 1, though Update recomputes mass each frame anyway.
		var gmeRigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
		if (gmeRigidbody != null) {
			labObj.isRigidbody = true;
			labObj.isUseGravity = gmeRigidbody.useGravity;
			labObj.isKinematic = gmeRigidbody.isKinematic;
			labObj.mass = gmeRigidbody.mass;
		} else {
			labObj.isRigidbody = false;
			labObj.isUseGravity = false;
			labObj.isKinematic = false;
			labObj.mass = 1;
		}

		// 限制范围
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// Example for code "2" (halfR 0.063): x and z may range from desktopMin + 0.063 to
		// desktopMax - 0.063, while y keeps the full desktop interval.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);

		// X and Y rotation are pinned and Z is left free; only the minimum Euler angles are set.
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

		// Horizontal velocity is pinned and vertical velocity kept within -10 to 0, so the
		// container can fall but not move upward on its own.
		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinVelocity = new Vector3(0, -10, 0);
		labObj.limitMaxVelocity = new Vector3(0, 0, 0);

		// linkBy
		Lab3D.LinkByProperty linkByProperty;
		linkByProperty = new Lab3D.LinkByProperty();
		linkByProperty.linkType = "FM";
		linkByProperty.linkNameSW = "linkByCenter";
		// Only one object can sit on linkByCenter; codes "0.01" and "0.02" get a tighter capture
		// box (±0.02 x/z, ±0.03 y) than the rest (±0.03 x/z, ±0.05 y).
		linkByProperty.maxLinkCount = 1;
		if (mlType == "0.01" || mlType == "0.02") {
			linkByProperty.rangeMin.x = -0.02f;
			linkByProperty.rangeMax.x = 0.02f;
			linkByProperty.rangeMin.y = -0.03f;
			linkByProperty.rangeMax.y = 0.03f;
			linkByProperty.rangeMin.z = -0.02f;
			linkByProperty.rangeMax.z = 0.02f;
		} else {
			linkByProperty.rangeMin.x = -0.03f;
			linkByProperty.rangeMax.x = 0.03f;
			linkByProperty.rangeMin.y = -0.05f;
			linkByProperty.rangeMax.y = 0.05f;
			linkByProperty.rangeMin.z = -0.03f;
			linkByProperty.rangeMax.z = 0.03f;
		}
		labObj.linkByPropertys.Add(linkByProperty);

		// linkTo
		Lab3D.LinkToProperty linkToProperty;
		// The link-to list order is fixed: 0 FM_DM, 1 Bottle1_Socket, 2 FM_JQP, 3 FM_RG, 4
		// FM_Socket, 5 FM_XJS; UpdateLinkToPropertys depends on indexes 1 and 2.
		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "FM_DM";
		linkToProperty.linkNameSW = "TVC";
		linkToProperty.position = new Vector3(0, 0, 0);
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.x = 0f;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0f;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.z = 0f;
		labObj.linkToPropertys.Add(linkToProperty);

		// linkTo
		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "Bottle1_Socket";
		linkToProperty.linkNameSW = "linkToCenter";
		linkToProperty.position = linkToCenter.transform.position;
		// This slot slides along y within a per-code range, and both the rangeMin/rangeMax and
		// _rangeMin/_rangeMax pairs are written; for code "1" the pairs differ at the top, 0.045
		// against 0.05.
		linkToProperty.yRevType = Lab3D.RevType.HuaDong;
		if (mlType == "0.01") {
			linkToProperty.rangeMin.y = -0.03f;
			linkToProperty.rangeMax.y = 0.02f;
			linkToProperty._rangeMin.y = -0.03f;
			linkToProperty._rangeMax.y = 0.02f;
		} else if (mlType == "0.02") {
			linkToProperty.rangeMin.y = -0.035f;
			linkToProperty.rangeMax.y = 0.026f;
			linkToProperty._rangeMin.y = -0.035f;
			linkToProperty._rangeMax.y = 0.026f;
		} else if (mlType == "0.5") {
			linkToProperty.rangeMin.y = -0.04f;
			linkToProperty.rangeMax.y = 0.035f;
			linkToProperty._rangeMin.y = -0.04f;
			linkToProperty._rangeMax.y = 0.035f;
		} else if (mlType == "1") {
			linkToProperty.rangeMin.y = -0.055f;
			linkToProperty.rangeMax.y = 0.045f;
			linkToProperty._rangeMin.y = -0.055f;
			linkToProperty._rangeMax.y = 0.05f;
		} else if (mlType == "2") {
			linkToProperty.rangeMin.y = -0.06f;
			linkToProperty.rangeMax.y = 0.06f;
			linkToProperty._rangeMin.y = -0.06f;
			linkToProperty._rangeMax.y = 0.06f;
		}
		linkToProperty.ryRevType = 1;
		linkToProperty.ry = 0f;
		labObj.linkToPropertys.Add(linkToProperty);

		// linkTo
		linkToProperty = new Lab3D.LinkToProperty();
		// Uses the same per-code sliding ranges as the Bottle1_Socket entry and is handled the
		// same way in UpdateTransFormForLink.
		linkToProperty.linkType = "FM_JQP";
		linkToProperty.linkNameSW = "linkToCenter";
		linkToProperty.position = linkToCenter.transform.position;
		linkToProperty.yRevType = Lab3D.RevType.HuaDong;
		if (mlType == "0.01") {
			linkToProperty.rangeMin.y = -0.03f;
			linkToProperty.rangeMax.y = 0.02f;
			linkToProperty._rangeMin.y = -0.03f;
			linkToProperty._rangeMax.y = 0.02f;
		} else if (mlType == "0.02") {
			linkToProperty.rangeMin.y = -0.035f;
			linkToProperty.rangeMax.y = 0.026f;
			linkToProperty._rangeMin.y = -0.035f;
			linkToProperty._rangeMax.y = 0.026f;
		} else if (mlType == "0.5") {
			linkToProperty.rangeMin.y = -0.04f;
			linkToProperty.rangeMax.y = 0.035f;
			linkToProperty._rangeMin.y = -0.04f;
			linkToProperty._rangeMax.y = 0.035f;
		} else if (mlType == "1") {
			linkToProperty.rangeMin.y = -0.055f;
			linkToProperty.rangeMax.y = 0.045f;
			linkToProperty._rangeMin.y = -0.055f;
			linkToProperty._rangeMax.y = 0.05f;
		} else if (mlType == "2") {
			linkToProperty.rangeMin.y = -0.06f;
			linkToProperty.rangeMax.y = 0.06f;
			linkToProperty._rangeMin.y = -0.06f;
			linkToProperty._rangeMax.y = 0.06f;
		}
		linkToProperty.ryRevType = 1;
		linkToProperty.ry = 0f;
		labObj.linkToPropertys.Add(linkToProperty);

		// linkTo
		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "FM_RG";
		linkToProperty.linkNameSW = "TVC";
		linkToProperty.position = new Vector3(0, 0, 0);
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.ryRevType = 1;
		linkToProperty.rangeMin.y = 0f;
		// Code "0.02" gets ry 0.02; every other code gets 0.01.
		if (mlType == "0.02") {
			linkToProperty.ry = 0.02f;
		} else {
			linkToProperty.ry = 0.01f;
		}
		labObj.linkToPropertys.Add(linkToProperty);

		// linkTo
		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "FM_Socket";
		linkToProperty.linkNameSW = "TVC";
		linkToProperty.position = new Vector3(0, 0, 0);
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0f;
		labObj.linkToPropertys.Add(linkToProperty);

		// linkTo
		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "FM_XJS";
		linkToProperty.linkNameSW = "TVC";
		linkToProperty.position = new Vector3(0, 0, 0);
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0f;
		labObj.linkToPropertys.Add(linkToProperty);

		Lab3D.AddTCBoxA(labObj, "TVC");

		labObj.isMenuEnable = true;
		LabMenu labMenu = new LabMenu();
		labObj.labMenu = labMenu;
		// The menu offset grows with body size, for example 30 by 30 when initMeshScale is 1 and
		// 60 by 60 when it is 2.
		labMenu.menuPosition = new Vector3(30f * this.initMeshScale, 30 * this.initMeshScale, 0);
		labMenu.iCount = 7;
		labMenu.strMenu = new String[7];
		labMenu.iMenuState = new Int32[7];
		// Only entries 0 and 1 start enabled and only those two are recomputed in Update; entries
		// 2 to 6 keep state 2.
		labMenu.strMenu[0] = "查看放映";
		labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
		labMenu.strMenu[1] = "查看";
		labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
		labMenu.strMenu[2] = "更多设置";
		labMenu.iMenuState[2] = 2;
		labMenu.strMenu[3] = "放映";
		labMenu.iMenuState[3] = 2;
		labMenu.strMenu[4] = "取用";
		labMenu.iMenuState[4] = 2;
		labMenu.strMenu[5] = "倒质";
		labMenu.iMenuState[5] = 2;
		labMenu.strMenu[6] = "结束";
		labMenu.iMenuState[6] = 2;

		labObj.settingDialogName = "Setting_SY_FJQiPing_FenteLix";

		// Registered last, after all properties and the menu are filled in.
		Lab3D.labObjs.Add(labObj);
	}

	void Start () {
		// Update turns steam on through DrawZhengQi only while the container is not sealed.
		psParticleSteam.Stop();

		// 容器液体
		labObj.labRongQi.HRCount = 30;
		labObj.labRongQi.degStep = 3;

		labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
		// The angle b advances by π/30 (6°) per row, so rows 0 to 26 span 0° to 156°. Column 0 is
		// r(1 − cos b) plus a 0.0014 offset and column 1 is r·sin b. With initMeshScale 1: row 0
		// is (0.0014, 0), row 15 at 90° is (0.0244, 0.023), row 26 is about (0.0454, 0.0094),
		// which leads into row 27 at (0.048, 0.007).
		var r = 0.023f * initMeshScale;
		var b = 0f;
		for (int i = 0; i < 27; i++) {
			labObj.labRongQi.HRStep[i, 0] = r - r * Mathf.Cos(b) + 0.0014f * initMeshScale;
			labObj.labRongQi.HRStep[i, 1] = r * Mathf.Sin(b);
			b += 0.104719765f;
		}
		labObj.labRongQi.HRStep[27, 0] = 0.048f * initMeshScale;
		labObj.labRongQi.HRStep[27, 1] = 0.007f * initMeshScale;

		labObj.labRongQi.HRStep[28, 0] = 0.0509f * initMeshScale;
		labObj.labRongQi.HRStep[28, 1] = 0.0056f * initMeshScale;

		labObj.labRongQi.HRStep[29, 0] = 0.0934f * initMeshScale;
		labObj.labRongQi.HRStep[29, 1] = 0.0056f * initMeshScale;

		// The mesh is built only after every HRStep row has been filled.
		labObj.labRongQi.CreatInitMesh(true, true, true);

		// 属性确定
		labObj.labRongQi.HVCount = 8;
		labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
		labObj.labRongQi.HVStep[0, 0] = 0.0014f * initMeshScale;
		labObj.labRongQi.HVStep[0, 1] = 0;

		labObj.labRongQi.HVStep[1, 0] = 0.0253f * initOtherScale;
		labObj.labRongQi.HVStep[1, 1] = 100 * float.Parse(mlType) / 500.0f;

		labObj.labRongQi.HVStep[2, 0] = 0.0435f * initOtherScale;
		labObj.labRongQi.HVStep[2, 1] = 200 * float.Parse(mlType) / 500.0f;

		labObj.labRongQi.HVStep[3, 0] = 0.0535f * initOtherScale;
		labObj.labRongQi.HVStep[3, 1] = 250 * float.Parse(mlType) / 500.0f;

		labObj.labRongQi.HVStep[4, 0] = 0.0635f * initOtherScale;
		labObj.labRongQi.HVStep[4, 1] = 300 * float.Parse(mlType) / 500.0f;

		labObj.labRongQi.HVStep[5, 0] = 0.0839f * initOtherScale;
		labObj.labRongQi.HVStep[5, 1] = 400 * float.Parse(mlType) / 500.0f;

		labObj.labRongQi.HVStep[6, 0] = 0.1041f * initOtherScale;
		labObj.labRongQi.HVStep[6, 1] = 500 * float.Parse(mlType) / 500.0f;

		labObj.labRongQi.HVStep[7, 0] = 0.203f * initOtherScale;
		labObj.labRongQi.HVStep[7, 1] = 600 * float.Parse(mlType) / 500.0f;


		// Seven rows running from 105 down to 30 in column 0, reusing the HVStep volumes (without
		// the 250 step) in column 1 and leaving column 2 at 0.
		labObj.labRongQi.QDCount = 7;
		labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
		labObj.labRongQi.QDStep[0, 0] = 105;
		labObj.labRongQi.QDStep[0, 1] = 0;
		labObj.labRongQi.QDStep[0, 2] = 0;

		labObj.labRongQi.QDStep[1, 0] = 98;
		labObj.labRongQi.QDStep[1, 1] = 100 * float.Parse(mlType) / 500.0f;
		labObj.labRongQi.QDStep[1, 2] = 0;

		labObj.labRongQi.QDStep[2, 0] = 90;
		labObj.labRongQi.QDStep[2, 1] = 200 * float.Parse(mlType) / 500.0f;
		labObj.labRongQi.QDStep[2, 2] = 0;

		labObj.labRongQi.QDStep[3, 0] = 83;
		labObj.labRongQi.QDStep[3, 1] = 300 * float.Parse(mlType) / 500.0f;
		labObj.labRongQi.QDStep[3, 2] = 0;

		labObj.labRongQi.QDStep[4, 0] = 78;
		labObj.labRongQi.QDStep[4, 1] = 400 * float.Parse(mlType) / 500.0f;
		labObj.labRongQi.QDStep[4, 2] = 0;

		labObj.labRongQi.QDStep[5, 0] = 73;
		labObj.labRongQi.QDStep[5, 1] = 500 * float.Parse(mlType) / 500.0f;
		labObj.labRongQi.QDStep[5, 2] = 0;

		labObj.labRongQi.QDStep[6, 0] = 30;
		labObj.labRongQi.QDStep[6, 1] = 600 * float.Parse(mlType) / 500.0f;
		labObj.labRongQi.QDStep[6, 2] = 0;

		// Three rows at -105, 0 and 105, all with 0 in the second column.
		labObj.labRongQi.QDSolidCount = 3;
		labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
		labObj.labRongQi.QDSolidStep[0, 0] = -105;
		labObj.labRongQi.QDSolidStep[0, 1] = 0;

		labObj.labRongQi.QDSolidStep[1, 0] = 0;
		labObj.labRongQi.QDSolidStep[1, 1] = 0;

		labObj.labRongQi.QDSolidStep[2, 0] = 105;
		labObj.labRongQi.QDSolidStep[2, 1] = -0;

		labObj.labRongQi.talmeRelPoint = new Vector2(-0.0115f * initOtherScale, 0.203f * initOtherScale);
		labObj.labRongQi.yBottomQD = 0.002f;
		// The 0.05 margin is added after scaling, so it does not grow with the body.
		labObj.labRongQi.maxHeightQD = 0.203f * initOtherScale + 0.05f;

		labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScale, 0);
		labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.203f * initOtherScale, 0);
		labObj.labRongQi.daoGuanAxisR = 0.009f * initOtherScale;

		// Maximum volume is the last HVStep value times 1e-6, for example 2.4e-6 for code "2"; it
		// has to be set before initGasDX runs.
		labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;
		LabRongQi.initGasDX(labObj.chemContainer);

		labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.005f, 0);
		labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.005f, 0);
		labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.05f, 0);

		// 气泡粒子
		labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
		labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
		labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
		labObj.labRongQi.psSolidQiPao.Stop();

		labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
		labObj.labRongQi.emLiquidQiPao = labObj.labRongQi.psLiquidQiPao.emission;
		labObj.labRongQi.shapeLiquidQiPao = labObj.labRongQi.psLiquidQiPao.shape;
		labObj.labRongQi.psLiquidQiPao.Stop();

		// 碰撞粒子
		labObj.labRongQi.psChenDianTypeA = gmePSChenDianTypeA.GetComponent<ParticleSystem>();
		labObj.labRongQi.emChenDianTypeA = labObj.labRongQi.psChenDianTypeA.emission;
		labObj.labRongQi.shapeChenDianTypeA = labObj.labRongQi.psChenDianTypeA.shape;
		labObj.labRongQi.psChenDianTypeA.Stop();

		labObj.labRongQi.psChenDianTypeB = gmePSChenDianTypeB.GetComponent<ParticleSystem>();
		labObj.labRongQi.emChenDianTypeB = labObj.labRongQi.psChenDianTypeB.emission;
		labObj.labRongQi.shapeChenDianTypeB = labObj.labRongQi.psChenDianTypeB.shape;
		labObj.labRongQi.psChenDianTypeB.Stop();

		// Resetting to identity and then rotating by eulerAngles0 rebuilds the orientation
		// captured in Awake.
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;

		if (labObj.isRigidbody) {
			var gmeRigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
			gmeRigidbody.useGravity = labObj.isUseGravity;
			gmeRigidbody.isKinematic = labObj.isKinematic;
		}

		// Running Update once here means clamping, seal state, drawing and link positions are
		// already set before the first rendered frame.
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Update();
	}

	void LateUpdate() {
		LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
	}

	void Update () {
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);

		// 密封判断
		labObj.chemContainer.isMiFeng = false;
		for (int i = 0; i < labObj.linkedBys.Count; i++) {
			var labObjTemp = Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid);
			if (Vector3.Distance(labObjTemp.gmeObj.transform.position, linkByCenter.transform.position) < 0.001) {
				// Each prefix needs a different number of objects linked onto the piece: none for
				// RUND, at least one for the WDU rubber stopper, two or more for the glass tube,
				// three or more for the glass stopper. The first close object with a matching
				// prefix ends the search whether or not it seals; close objects with other names
				// are passed over.
				if (labObjTemp.name.StartsWith("Proprety_风幕_橡胶塞_RUND_")) {
					labObj.chemContainer.isMiFeng = true;
					break;
				}
				if (labObjTemp.name.StartsWith("Proprety_风幕_橡胶塞_WDU_")) {
					if (labObjTemp.linkedBys.Count > 0) {
						labObj.chemContainer.isMiFeng = true;
					}
					break;
				}
				if (labObjTemp.name.StartsWith("Proprety_风幕_玻璃管_WDU_")) {
					if (labObjTemp.linkedBys.Count > 1) {
						labObj.chemContainer.isMiFeng = true;
					}
					break;
				}
				if (labObjTemp.name.StartsWith("Proprety_风幕_玻璃塞_WDU_")) {
					if (labObjTemp.linkedBys.Count > 2) {
						labObj.chemContainer.isMiFeng = true;
					}
					break;
				}
			}
		}

        // Menu states are rewritten only under auto control, and hidden entries stay hidden. Entry
        // 0 is turned off (0) when the container is sealed, in talmeRel or daoZhi, or carrying any
        // linked object; entry 1 is enabled only while daoZhi or talmeRel is active.
        if (labObj.isMenuEnable && labObj.isMenuAutoControl) {
			if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide) {
				labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
				if (labObj.chemContainer.isMiFeng) {
					labObj.labMenu.iMenuState[0] = 0;
				}
				if (labObj.labRongQi.isTalmeRel) {
					labObj.labMenu.iMenuState[0] = 0;
				}
				if (labObj.labRongQi.isDaoZhi) {
					labObj.labMenu.iMenuState[0] = 0;
				}
				if (labObj.linkedBys.Count > 0) {
					labObj.labMenu.iMenuState[0] = 0;
				}
			}
			if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide) {
				labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
				if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel) {
					labObj.labMenu.iMenuState[1] = 0;
				}
			}
		}

		// Meshes and particles are redrawn from the container state every frame; the arrays and
		// objects are passed by ref.
		labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
		labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
		labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
		if (labObj.chemContainer.isMiFeng) {
			psParticleSteam.Stop();
		} else {
			labObj.labRongQi.DrawZhengQi(psParticleSteam);
		}

		labObj.labRongQi.DealTalmeRel(labObj, 0f);
		labObj.labRongQi.DealYiChu(labObj);

		// Mass is the rigidbody mass plus all_zhi_liang·0.001 minus all_fuli plus the mass of each
		// linked object. Example: 0.2 + 100·0.001 − 0.01 = 0.29 before linked objects. A linked
		// object on the Ignore Raycast layer is skipped while the mouse is down.
		labObj.mass = 0;
		var gmeRigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
		if (gmeRigidbody != null) {
			labObj.mass = gmeRigidbody.mass;
		}
		labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
		foreach (var linkedBy in labObj.linkedBys) {
			var labObjLinked = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
			if (Lab3D.mouseState == MouseState.MouseDown && labObjLinked.gmeObj.layer == LayerMask.NameToLayer("Ignore Raycast")) {
				continue;
			}
			labObj.mass += labObjLinked.mass;
		}

		if (gmeTextNoraml != null) {
			gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint(gmePointText.transform.position);
		}

		// While the container is dragged or in talmeRel, physics is paused (no gravity, asleep,
		// zero velocity) and the label is removed unless the control key is held; otherwise the
		// saved flags come back and only vertical velocity is kept.
		if ((gmeObjMain.layer == LayerMask.NameToLayer("Ignore Raycast") && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel) {
			gmeRigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
			if (gmeRigidbody != null) {
				gmeRigidbody.useGravity = false;
				gmeRigidbody.isKinematic = false;
				gmeRigidbody.Sleep();
				gmeRigidbody.velocity = new Vector3(0, 0, 0);
			}
			if (!Lab3D.isMouseCtrlButton && gmeTextNoraml != null) {
				Destroy(gmeTextNoraml);
			}
		} else {
			gmeRigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
			if (gmeRigidbody != null) {
				gmeRigidbody.useGravity = labObj.isUseGravity;
				gmeRigidbody.isKinematic = labObj.isKinematic;
				gmeRigidbody.WakeUp();
				gmeRigidbody.velocity = new Vector3(0, gmeRigidbody.velocity.y, 0);
			}
		}

		// Shadows are cast when the global flag is set or while the object sits on the Ignore
		// Raycast layer; in every other case they are turned off.
		if (Lab3D.isAlwaysShowShadow) {
			gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
		} else if (gmeObjMain.layer == LayerMask.NameToLayer("Ignore Raycast")) {
			gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
		} else {
			gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		}

		// Link positions are refreshed before UpdateLinkTos reads them, the object then follows
		// its parent, and it is clamped and refreshed again so stored link positions match the
		// final transform.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}
	

	// 人工更新相关联物体的位置
	public void UpdateLinkByPropertys() {
		// Index 0 is the only link-by slot added in Awake.
		labObj.linkByPropertys[0].position = linkByCenter.transform.position;
	}
	/// <summary>
	/// Relies on the insertion order in Awake: entries 1 and 2 track linkToCenter, and the
	/// rest track the flask's own position.
	/// </summary>
	public void UpdateLinkToPropertys() {
		// Entries 0, 3, 4 and 5 are overwritten every frame with the object's position, replacing
		// the zero vectors set in Awake.
		int iCount = 0;
		foreach (var linkToProperty in labObj.linkToPropertys) {
			if (iCount != 1 && iCount != 2) {
				linkToProperty.position = gameObject.transform.position;
			} else {
				linkToProperty.position = linkToCenter.transform.position;
			}
			iCount++;
		}
	}

    // 更新所有相关联物体的位置
    public void UpdateTransFormForLink() {
		// Nothing follows a parent while this object is being dragged.
		if (gmeObjMain.layer == LayerMask.NameToLayer("Ignore Raycast") && Lab3D.mouseState == MouseState.MouseDown) {
			return;
		}

		// 关联处理
		foreach (var linkedTo in labObj.linkedTos) {
			if (linkedTo.linkType != "TC") {
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				// For these two socket types the linkToCenter child's local offset is subtracted,
				// so the child point rather than the pivot lands on the parent's link-by position.
				if (linkedTo.linkToProperty.linkType == "Bottle1_Socket" || linkedTo.linkToProperty.linkType == "FM_JQP") {
					// 位置调整，放在瓶口上
					labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition - linkToCenter.transform.localPosition;
				} else {
					labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
				}
			} else if (labObj.gmeObj.layer == LayerMask.NameToLayer("Ignore Raycast") || labObj.linkedTos.Count == 1) {
				var gmeLinked = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLinked.transform.position.z);
			}
        }
    }
}
