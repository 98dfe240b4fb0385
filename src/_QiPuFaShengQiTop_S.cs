/*
 * Sets up and drives a gas-generator vessel in a 3D lab scene. Awake finds its child meshes and
 * particle systems, renames the object with a running number, and registers a LabObjectChem in
 * Lab3D.labObjs with its placement limits, link target, menu and setting dialog. Start fills the
 * vessel's profile, volume and pouring tables, hooks up its bubble and sediment particle systems,
 * and snaps the transform to the saved pose. Each frame, Update redraws the contents, handles
 * pouring, funnel output and overflow, and keeps rigidbody and link positions in step. LateUpdate
 * corrects particles and, while the vessel sits in another container's liquid, emits bubbles from
 * the amount held in floatDates[0].
 */
using System;
using UnityEngine;

public class _QiPuFaShengQiTop_S : MonoBehaviour
{
	private void Awake()
	{
		// Root object of the vessel; every child lookup below searches under it by name prefix.
		this.gmeObjMain = base.gameObject;
		// Body mesh: its x scale sets initMeshScale, and Update switches its renderer's shadow
		// mode.
		this.gmeBody = Lab3D.GetChildGameObjectStartsWith(this.gmeObjMain, "_QiPuFaShengQiTop_R00");
		this.gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "QiPaoTypeA");
		this.gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "QiPaoTypeB");
		this.gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "ChenDianTypeA");
		this.gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "ChenDianTypeB");
		// psQiPaoTypeC1 is a public field that is not assigned in this class; its emission module
		// is cached here so LateUpdate can zero its rate.
		this.emQiPaoTypeC1 = this.psQiPaoTypeC1.emission;
		// The name prefix picks the size, "250" for the full vessel and "0" for the mini. If
		// neither prefix matches, an error is logged, the name is left as it is, and mlType keeps
		// its field default of "250".
		if (this.gmeObjMain.name.StartsWith("_QiPuFaShengQiTop250"))
		{
			this.mlType = "250";
			// ObjNameNO is post-incremented, so each instance takes the current number and the
			// next instance gets a higher one.
			this.gmeObjMain.name = "QiPuFaShengQiTop_" + Lab3D.ObjNameNO++;
		}
		else if (this.gmeObjMain.name.StartsWith("_QiPuFaShengQiTopMini"))
		{
			this.mlType = "0";
			this.gmeObjMain.name = "QiPuFaShengQiTopMini_" + Lab3D.ObjNameNO++;
		}
		else
		{
			Debug.LogError("未知的气体发生器类型");
		}
		this.gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(this.gmeObjMain, "Mesh液态");
		this.gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(this.gmeObjMain, "Mesh气态");
		// Every height, radius and offset in Start is multiplied by this factor. Example: a body x
		// scale of 6.3 gives 1, and 3.15 gives 0.5.
		this.initMeshScale = this.gmeBody.transform.localScale.x / 6.3f;
		this.gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(this.gmeObjMain, "Mesh固态");
		this.gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(this.gmeObjMain, "Mesh固态粉末");
		// Ten granule meshes, looked up as Mesh固态颗粒0 through Mesh固态颗粒9. Update passes them to
		// DrawAll by ref.
		this.gmeSolidMeshKeLi = new GameObject[10];
		int i;
		for (i = 0; i < 10; i++)
		{
			this.gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(this.gmeObjMain, "Mesh固态颗粒" + i);
		}
		// The record that the rest of the lab reads. Its pose, limits, links and menu are filled
		// below before it is added to the global list.
		this.labObj = new LabObjectChem();
		this.labObj.gmeObj = this.gmeObjMain;
		this.labObj.name = this.gmeObjMain.name;
		this.labObj.parentName = "";
		if (this.mlType == "250")
		{
			this.labObj.prefabName = "_QiPuFaShengQiTop";
		}
		else if (this.mlType == "0")
		{
			this.labObj.prefabName = "_QiPuFaShengQiTopMini";
		}
		else
		{
			Debug.LogError("未知的气体发生器类型");
		}
		this.labObj.type = "液态";
		// The pose is captured here. Start writes it back to the transform after the container
		// tables are built.
		this.labObj.position0 = base.transform.position;
		this.labObj.eulerAngles0 = base.transform.eulerAngles;
		this.labObj.scale0 = base.transform.localScale;
		this.labObj.isCastShadows = true;
		this.labObj.isRigidbody = false;
		this.labObj.isUseGravity = false;
		this.labObj.isKinematic = false;
		// Position is limited to an interval on each axis, and rotation is fixed on all three axes
		// with a minimum of zero.
		this.labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		this.labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		this.labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		if (this.mlType == "250" || this.mlType == "0")
		{
			// The lower limit is inset 0.005 from the desktop edges in x and z. The upper limit
			// below is inset the same in x and z, but not in y.
			this.labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.005f);
		}
		this.labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f, Lab3D.labScene.desktopMax.y - 0f, Lab3D.labScene.desktopMax.z - 0.005f);
		this.labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitEZType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
		// This link-to property makes the vessel a liquid-type target for other objects. The link
		// type string differs by size, so the full and mini vessels are separate link types.
		Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
		if (this.mlType == "250")
		{
			linkToProperty.linkType = "液态颜色A";
		}
		else if (this.mlType == "0")
		{
			linkToProperty.linkType = "液态颜色B";
		}
		linkToProperty.linkNameSW = "液态";
		linkToProperty.isStrong = true;
		// Zero is only a starting value. UpdateLinkToPropertys overwrites it with the world
		// position on every call.
		linkToProperty.position = new Vector3(0f, 0f, 0f);
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.x = 0f;
		// The vertical range minimum depends on size: 0.04 for the full vessel and 0.03174603 for
		// the mini.
		if (this.mlType == "250")
		{
			linkToProperty.rangeMin.y = 0.04f;
		}
		else if (this.mlType == "0")
		{
			linkToProperty.rangeMin.y = 0.03174603f;
		}
		linkToProperty.rangeMin.z = 0f;
		this.labObj.linkToPropertys.Add(linkToProperty);
		Lab3D.AddTCBoxA(this.labObj, "液态");
		// floatDates[0] starts at zero. LateUpdate reads it as the pending bubble amount and
		// leaves only the fractional remainder after each emission.
		this.labObj.floatDates.Add(0f);
		this.labObj.isMenuEnable = true;
		this.labObj.labMenu = new LabMenu();
		// The menu offset grows with the vessel size. Example: initMeshScale 1 gives (30, 30, 0),
		// and 0.5 gives (15, 15, 0).
		this.labObj.labMenu.menuPosition = new Vector3(30f * this.initMeshScale, 30f * this.initMeshScale, 0f);
		// iCount, strMenu and iMenuState must agree, three entries each in the same order:
		// standard, settings, delete.
		this.labObj.labMenu.iCount = 3;
		this.labObj.labMenu.strMenu = new string[3];
		this.labObj.labMenu.strMenu[0] = "标准";
		this.labObj.labMenu.strMenu[1] = "设置";
		this.labObj.labMenu.strMenu[2] = "删除";
		this.labObj.labMenu.iMenuState = new int[3];
		this.labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
		this.labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
		this.labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
		this.labObj.settingDialogName = "LabObjectChemSetDlg";
		// Once added to the global list, the record is visible to the scene code that looks up lab
		// objects.
		Lab3D.labObjs.Add(this.labObj);
	}

	private void Start()
	{
		// HRStep holds 52 rows of (height, inner radius), starting at height 0 and rising. Each
		// radius is the outer value minus the 0.0008 wall, and both values are scaled by
		// initMeshScale. QiPaoXiuZhengDG interpolates between consecutive rows and treats the
		// first and last rows as the closed ends, so heights must keep increasing.
		this.labObj.labRongQi.HRCount = 52;
		this.labObj.labRongQi.degStep = 6f;
		this.labObj.labRongQi.HRStep = new float[this.labObj.labRongQi.HRCount, 2];
		float wallThickness = 0.0008f;
		// Example for row 0 with initMeshScale 1: height 0 and radius 0.00388 − 0.0008 = 0.00308.
		this.labObj.labRongQi.HRStep[0, 0] = 0f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[0, 1] = 0.00388f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[1, 0] = 0.01065f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[1, 1] = 0.00388f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[2, 0] = 0.01526f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[2, 1] = 0.00476f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[3, 0] = 0.02075f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[3, 1] = 0.00625f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[4, 0] = 0.10738f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[4, 1] = 0.00788f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[5, 0] = 0.14826f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[5, 1] = 0.01145f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[6, 0] = 0.15211f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[6, 1] = 0.01159f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[7, 0] = 0.15493f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[7, 1] = 0.01149f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[8, 0] = 0.1574f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[8, 1] = 0.01129f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[9, 0] = 0.15809f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[9, 1] = 0.01146f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[10, 0] = 0.15857f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[10, 1] = 0.01174f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[11, 0] = 0.159073f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[11, 1] = 0.01218f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[12, 0] = 0.159099f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[12, 1] = 0.012719f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[13, 0] = 0.159182f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[13, 1] = 0.013183f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[14, 0] = 0.159422f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[14, 1] = 0.013747f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[15, 0] = 0.159878f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[15, 1] = 0.014315f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[16, 0] = 0.160643f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[16, 1] = 0.014962f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[17, 0] = 0.161769f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[17, 1] = 0.01566f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[18, 0] = 0.163357f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[18, 1] = 0.016469f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[19, 0] = 0.165126f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[19, 1] = 0.017834f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[20, 0] = 0.166861f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[20, 1] = 0.02f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[21, 0] = 0.16885f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[21, 1] = 0.02306f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[22, 0] = 0.17093f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[22, 1] = 0.026f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[23, 0] = 0.17349f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[23, 1] = 0.029f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[24, 0] = 0.17689f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[24, 1] = 0.03203f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[25, 0] = 0.18118f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[25, 1] = 0.03455f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[26, 0] = 0.18595f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[26, 1] = 0.03627f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[27, 0] = 0.1904f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[27, 1] = 0.03695f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[28, 0] = 0.19511f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[28, 1] = 0.03686f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[29, 0] = 0.19938f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[29, 1] = 0.03601f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[30, 0] = 0.20342f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[30, 1] = 0.03464f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[31, 0] = 0.20732f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[31, 1] = 0.03274f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[32, 0] = 0.21049f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[32, 1] = 0.03113f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[33, 0] = 0.21331f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[33, 1] = 0.02844f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[34, 0] = 0.21542f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[34, 1] = 0.02546f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[35, 0] = 0.21726f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[35, 1] = 0.02226f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[36, 0] = 0.21883f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[36, 1] = 0.01882f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[37, 0] = 0.21989f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[37, 1] = 0.01583f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[38, 0] = 0.22054f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[38, 1] = 0.01346f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[39, 0] = 0.22086f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[39, 1] = 0.01103f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[40, 0] = 0.22114f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[40, 1] = 0.01018f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[41, 0] = 0.2217f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[41, 1] = 0.00934f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[42, 0] = 0.22377f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[42, 1] = 0.00788f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[43, 0] = 0.23764f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[43, 1] = 0.00979f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[44, 0] = 0.24013f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[44, 1] = 0.01047f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[45, 0] = 0.2415f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[45, 1] = 0.01105f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[46, 0] = 0.24224f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[46, 1] = 0.01183f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[47, 0] = 0.24255f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[47, 1] = 0.01246f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[48, 0] = 0.24293f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[48, 1] = 0.01275f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[49, 0] = 0.24338f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[49, 1] = 0.01276f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[50, 0] = 0.24381f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[50, 1] = 0.01247f * this.initMeshScale - wallThickness * this.initMeshScale;
		this.labObj.labRongQi.HRStep[51, 0] = 0.24556f * this.initMeshScale;
		this.labObj.labRongQi.HRStep[51, 1] = 0.01082f * this.initMeshScale - wallThickness * this.initMeshScale;
		// Called only after all 52 profile rows are in place.
		this.labObj.labRongQi.CreatInitMesh(true, true, true);
		// HVStep maps height to volume in mL, scaled by mlType/250. The full vessel gets 0, 3, 50,
		// 250 and 253, for example 50 × 250 / 250 = 50. The mini ("0") gets all zero volumes.
		this.labObj.labRongQi.HVCount = 5;
		this.labObj.labRongQi.HVStep = new float[this.labObj.labRongQi.HVCount, 2];
		this.labObj.labRongQi.HVStep[0, 0] = 0f * this.initMeshScale;
		this.labObj.labRongQi.HVStep[0, 1] = 0f;
		this.labObj.labRongQi.HVStep[1, 0] = 0.0209f * this.initMeshScale;
		this.labObj.labRongQi.HVStep[1, 1] = 3f * float.Parse(this.mlType) / 250f;
		this.labObj.labRongQi.HVStep[2, 0] = 0.1673f * this.initMeshScale;
		this.labObj.labRongQi.HVStep[2, 1] = 50f * float.Parse(this.mlType) / 250f;
		this.labObj.labRongQi.HVStep[3, 0] = 0.2215f * this.initMeshScale;
		this.labObj.labRongQi.HVStep[3, 1] = 250f * float.Parse(this.mlType) / 250f;
		this.labObj.labRongQi.HVStep[4, 0] = 0.245f * this.initMeshScale;
		this.labObj.labRongQi.HVStep[4, 1] = 253f * float.Parse(this.mlType) / 250f;
		// Two pouring rows of three values. The second row's middle value matches the top HVStep
		// volume, 253 for the full vessel.
		this.labObj.labRongQi.QDCount = 2;
		this.labObj.labRongQi.QDStep = new float[this.labObj.labRongQi.QDCount, 3];
		this.labObj.labRongQi.QDStep[0, 0] = 90f;
		this.labObj.labRongQi.QDStep[0, 1] = 0f;
		this.labObj.labRongQi.QDStep[0, 2] = 0f;
		this.labObj.labRongQi.QDStep[1, 0] = 28f;
		this.labObj.labRongQi.QDStep[1, 1] = 253f * float.Parse(this.mlType) / 250f;
		this.labObj.labRongQi.QDStep[1, 2] = 0f;
		// Three solid-pouring rows at −90, 0 and 90, with offsets of +0.018, 0 and −0.018 scaled
		// by initMeshScale, symmetric about the middle row.
		this.labObj.labRongQi.QDSolidCount = 3;
		this.labObj.labRongQi.QDSolidStep = new float[this.labObj.labRongQi.QDSolidCount, 2];
		this.labObj.labRongQi.QDSolidStep[0, 0] = -90f;
		this.labObj.labRongQi.QDSolidStep[0, 1] = 0.018f * this.initMeshScale;
		this.labObj.labRongQi.QDSolidStep[1, 0] = 0f;
		this.labObj.labRongQi.QDSolidStep[1, 1] = 0f;
		this.labObj.labRongQi.QDSolidStep[2, 0] = 90f;
		this.labObj.labRongQi.QDSolidStep[2, 1] = -0.018f * this.initMeshScale;
		// The pour point sits at height 0.2467 scaled. maxHeightQD uses the same height plus an
		// unscaled 0.05.
		this.labObj.labRongQi.talmeRelPoint = new Vector2(-0.0108f * this.initMeshScale, 0.2467f * this.initMeshScale);
		this.labObj.labRongQi.speedXiShuQD = 30f;
		this.labObj.labRongQi.isFaMenOpen = true;
		this.labObj.labRongQi.yBottomQD = 0.16f;
		this.labObj.labRongQi.maxHeightQD = (0.2467f * this.initMeshScale) + 0.05f;
		this.labObj.labRongQi.fRongQi_y = 0f;
		// Tube axis runs along local y from 0.2 to 0.2867 scaled, with radius 0.01 scaled.
		this.labObj.labRongQi.daoGuanAxisMin = new Vector3(0f, 0.2f * this.initMeshScale, 0f);
		this.labObj.labRongQi.daoGuanAxisMax = new Vector3(0f, 0.2867f * this.initMeshScale, 0f);
		this.labObj.labRongQi.daoGuanAxisR = 0.01f * this.initMeshScale;
		// fMaxV takes the last HVStep volume times 1e-6, which converts mL to cubic metres.
		// Example: 253 mL gives 2.53e-4; the mini gives 0. It is set before initGasDX receives the
		// container.
		this.labObj.chemContainer.fMaxV = this.labObj.labRongQi.HVStep[this.labObj.labRongQi.HVCount - 1, 1] * 1E-06f;
		LabRongQi.initGasDX(this.labObj.chemContainer);
		this.labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0f, 0.005f, 0f);
		this.labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0f, 0.005f, 0f);
		this.labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0f, 0.05f, 0f);
		// For each particle system, the emission and shape modules are cached and the system is
		// stopped, so it starts idle.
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
		// Rotation is cleared first so that Rotate applies eulerAngles0 from identity instead of
		// adding to the current rotation.
		this.labObj.gmeObj.transform.position = this.labObj.position0;
		this.labObj.gmeObj.transform.rotation = Quaternion.identity;
		this.labObj.gmeObj.transform.Rotate(this.labObj.eulerAngles0);
		this.labObj.gmeObj.transform.localScale = this.labObj.scale0;
		// isRigidbody was set to false in Awake, so this block is skipped unless something changes
		// that flag.
		if (this.labObj.isRigidbody)
		{
			this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = this.labObj.isUseGravity;
			this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = this.labObj.isKinematic;
		}
		// Position and velocity are clamped first, then the link properties are published, so
		// linked objects start from the clamped position.
		Lab3D.FixPosition(this.labObj);
		Lab3D.FixVelocity(this.labObj);
		this.UpdateLinkByPropertys();
		this.UpdateLinkToPropertys();
	}

	/// <summary>
	/// Keeps each bubble inside the host container's profile, in that container's local space,
	/// while drifting bubbles outward from the emitter by 0.01 per second. Bubbles that cross the
	/// cut plane are moved far away with zero lifetime so they vanish this frame. Bubbles beyond
	/// the wall radius are clamped onto the wall, and radii are reduced by a 0.0025 margin. The
	/// first branch handles the host held upside down, where the liquid surface is below the
	/// bubbles and the closed end is the top profile row. The second branch handles the host tilted
	/// by oldTalmeRelDeg, which is checked against the rotated cut plane.
	/// </summary>
	private void QiPaoXiuZhengDG(ParticleSystem ps, LabObjectChem otherLabobj)
	{
		// The emitter position is taken in the host's local space, and the outward drift is
		// measured from it.
		Vector3 emitterLocal = otherLabobj.gmeObj.transform.InverseTransformPoint(ps.transform.position);
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];
		// GetParticles returns how many particles were copied. Only that many are processed and
		// written back.
		int count = ps.GetParticles(particles);
		if (otherLabobj.labRongQi.isDaoZhi)
		{
			for (int i = 0; i < count; i++)
			{
				Vector3 localPos = otherLabobj.gmeObj.transform.InverseTransformPoint(particles[i].position);
				float y = localPos.y;
				float x = localPos.x;
				float z = localPos.z;
				float margin = 0.0025f;
				float offsetX = x - emitterLocal.x;
				float offsetZ = z - emitterLocal.z;
				float driftRadius = Mathf.Sqrt((offsetX * offsetX) + (offsetZ * offsetZ));
				float driftAngle = Math3D.XYToRad(offsetX, offsetZ);
				// Each bubble's horizontal distance from the emitter grows by 0.01 per second.
				// Example: at 60 frames per second that is about 0.000167 per frame.
				driftRadius += 0.01f * Time.deltaTime;
				x = emitterLocal.x + (driftRadius * Mathf.Cos(driftAngle));
				z = emitterLocal.z + (driftRadius * Mathf.Sin(driftAngle));
				bool positionSet = false;
				if (y - margin < otherLabobj.labRongQi.cutPlanePosition.y)
				{
					particles[i].position = new Vector3(0f, 1E+30f, 0f);
					particles[i].remainingLifetime = 0f;
					positionSet = true;
				}
				else if (y + margin > otherLabobj.labRongQi.HRStep[otherLabobj.labRongQi.HRCount - 1, 0])
				{
					float radius = Mathf.Sqrt((x * x) + (z * z));
					float angle = Math3D.XYToRad(x, z);
					float capRadius = otherLabobj.labRongQi.HRStep[0, 1] - margin;
					Vector3 position;
					if (radius > capRadius)
					{
						position = new Vector3(capRadius * Mathf.Cos(angle), otherLabobj.labRongQi.HRStep[otherLabobj.labRongQi.HRCount - 1, 0] - margin, capRadius * Mathf.Sin(angle));
					}
					else
					{
						position = new Vector3(x, otherLabobj.labRongQi.HRStep[otherLabobj.labRongQi.HRCount - 1, 0] - margin, z);
					}
					particles[i].position = otherLabobj.gmeObj.transform.TransformPoint(position);
					positionSet = true;
					// Vertical velocity is zeroed so the bubble stays against the closed end
					// instead of pressing on past it.
					particles[i].velocity = new Vector3(particles[i].velocity.x, 0f, particles[i].velocity.z);
				}
				else
				{
					float radius = Mathf.Sqrt((x * x) + (z * z));
					float angle = Math3D.XYToRad(x, z);
					// A linear scan looks for the segment with HRStep[k,0] ≤ y < HRStep[k+1,0]. If
					// y matches no segment, nothing is clamped and the drifted position is written
					// below.
					for (int k = 0; k < otherLabobj.labRongQi.HRCount - 1; k++)
					{
						if (y >= otherLabobj.labRongQi.HRStep[k, 0] && y < otherLabobj.labRongQi.HRStep[k + 1, 0])
						{
							// Linear interpolation with t = (y − h0)/(h1 − h0) gives radius r0 +
							// t(r1 − r0) − margin. Example: halfway between radii 0.004 and 0.006
							// gives 0.005 − 0.0025 = 0.0025.
							float wallRadius = otherLabobj.labRongQi.HRStep[k, 1] + ((1f - ((otherLabobj.labRongQi.HRStep[k + 1, 0] - y) / (otherLabobj.labRongQi.HRStep[k + 1, 0] - otherLabobj.labRongQi.HRStep[k, 0]))) * (otherLabobj.labRongQi.HRStep[k + 1, 1] - otherLabobj.labRongQi.HRStep[k, 1])) - margin;
							if (radius > wallRadius)
							{
								Vector3 position2 = new Vector3(wallRadius * Mathf.Cos(angle), y, wallRadius * Mathf.Sin(angle));
								particles[i].position = otherLabobj.gmeObj.transform.TransformPoint(position2);
								positionSet = true;
							}
							break;
						}
					}
				}
				// Particles that were neither removed nor clamped still get their drifted x and z
				// written back.
				if (!positionSet)
				{
					particles[i].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(x, y, z));
				}
			}
		}
		else
		{
			// Tilt angle converted to radians for the plane test below.
			float tiltRad = otherLabobj.labRongQi.oldTalmeRelDeg * Mathf.Deg2Rad;
			for (int j = 0; j < count; j++)
			{
				Vector3 localPos = otherLabobj.gmeObj.transform.InverseTransformPoint(particles[j].position);
				float y2 = localPos.y;
				float x2 = localPos.x;
				float z2 = localPos.z;
				float margin = 0.0025f;
				float offsetX = x2 - emitterLocal.x;
				float offsetZ = z2 - emitterLocal.z;
				float driftRadius = Mathf.Sqrt((offsetX * offsetX) + (offsetZ * offsetZ));
				float driftAngle = Math3D.XYToRad(offsetX, offsetZ);
				driftRadius += 0.01f * Time.deltaTime;
				x2 = emitterLocal.x + (driftRadius * Mathf.Cos(driftAngle));
				z2 = emitterLocal.z + (driftRadius * Mathf.Sin(driftAngle));
				bool positionSet = false;
				// The plane test projects the local (x, y) onto the tilted direction (sin θ, cos
				// θ) and compares it with the cut-plane point's projection minus the margin; z
				// plays no part. Example: at θ = 0, a bubble is removed once y exceeds cutPlane.y
				// − 0.0025.
				if ((x2 * Mathf.Sin(tiltRad)) + (y2 * Mathf.Cos(tiltRad)) > (-margin) + (otherLabobj.labRongQi.cutPlanePosition.y * Mathf.Cos(tiltRad)) + (otherLabobj.labRongQi.cutPlanePosition.x * Mathf.Sin(tiltRad)))
				{
					particles[j].position = new Vector3(0f, 1E+30f, 0f);
					particles[j].remainingLifetime = 0f;
					positionSet = true;
				}
				else if (y2 < otherLabobj.labRongQi.HRStep[0, 0] + margin)
				{
					float radius = Mathf.Sqrt((x2 * x2) + (z2 * z2));
					float angle = Math3D.XYToRad(x2, z2);
					float capRadius = otherLabobj.labRongQi.HRStep[0, 1] - margin;
					Vector3 position3;
					if (radius > capRadius)
					{
						position3 = new Vector3(capRadius * Mathf.Cos(angle), otherLabobj.labRongQi.HRStep[0, 0] + margin, capRadius * Mathf.Sin(angle));
					}
					else
					{
						position3 = new Vector3(x2, otherLabobj.labRongQi.HRStep[0, 0] + margin, z2);
					}
					particles[j].position = otherLabobj.gmeObj.transform.TransformPoint(position3);
					positionSet = true;
					particles[j].velocity = new Vector3(particles[j].velocity.x, 0f, particles[j].velocity.z);
				}
				else
				{
					float radius = Mathf.Sqrt((x2 * x2) + (z2 * z2));
					float angle = Math3D.XYToRad(x2, z2);
					for (int m = 0; m < otherLabobj.labRongQi.HRCount - 1; m++)
					{
						if (y2 >= otherLabobj.labRongQi.HRStep[m, 0] && y2 < otherLabobj.labRongQi.HRStep[m + 1, 0])
						{
							float wallRadius = otherLabobj.labRongQi.HRStep[m, 1] + ((1f - ((otherLabobj.labRongQi.HRStep[m + 1, 0] - y2) / (otherLabobj.labRongQi.HRStep[m + 1, 0] - otherLabobj.labRongQi.HRStep[m, 0]))) * (otherLabobj.labRongQi.HRStep[m + 1, 1] - otherLabobj.labRongQi.HRStep[m, 1])) - margin;
							if (radius > wallRadius)
							{
								Vector3 position4 = new Vector3(wallRadius * Mathf.Cos(angle), y2, wallRadius * Mathf.Sin(angle));
								particles[j].position = otherLabobj.gmeObj.transform.TransformPoint(position4);
								positionSet = true;
							}
							break;
						}
					}
				}
				if (!positionSet)
				{
					particles[j].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(x2, y2, z2));
				}
			}
		}
		// Only the first count particles are written back to the system.
		ps.SetParticles(particles, count);
	}

	private void LateUpdate()
	{
		// Corrects this vessel's own bubble and sediment particles relative to their emitters'
		// local positions, using the bubble mode for the two bubble systems and the sediment mode
		// for the third.
		LabRongQi.PSXiuZheng(this.labObj.labRongQi.psSolidQiPao, this.labObj, this.gmePSQiPaoTypeA.transform.localPosition, LabRongQi.XiuZhengType.xieShou);
		LabRongQi.PSXiuZheng(this.labObj.labRongQi.psLiquidQiPao, this.labObj, this.gmePSQiPaoTypeB.transform.localPosition, LabRongQi.XiuZhengType.xieShou);
		LabRongQi.PSXiuZheng(this.labObj.labRongQi.psChenDianTypeA, this.labObj, this.gmePSChenDianTypeA.transform.localPosition, LabRongQi.XiuZhengType.chenDian);
		// Finds the container whose liquid holds this vessel's position. Null means the vessel is
		// not submerged.
		LabObjectChem labObject = LabRongQi.WorldPositionInWitchRongQiInWater(base.transform.position);
		ParticleSystem psQiPaoTypeC = this.psQiPaoTypeC1;
		ParticleSystem.EmissionModule emQiPaoTypeC = this.emQiPaoTypeC1;
		if (labObject == null)
		{
			psQiPaoTypeC.Stop();
			psQiPaoTypeC.Clear();
			return;
		}
		// When iEditStation is not 1, the bubbles are paused and left where they are, and nothing
		// new is emitted.
		if (Lab3D.iEditStation != 1)
		{
			psQiPaoTypeC.Pause();
			return;
		}
		// Written as a negated comparison, so a NaN volume also stops and clears the bubbles, as
		// does any volume of 0.1 or less.
		if (!(labObject.chemContainer.all_yeti_tiji > 0.1f))
		{
			psQiPaoTypeC.Stop();
			psQiPaoTypeC.Clear();
			return;
		}
		// Bubble count scales the accumulated gas amount by temperature over standard temperature
		// and divides by pressure over standard pressure, so hotter or lower-pressure liquid gives
		// more bubbles. The result is then divided by a fixed per-bubble size. Example: with
		// floatDates[0] = 0.2 at standard temperature and pressure, bubbleAmount = 0.2 / 0.06544985 ≈
		// 3.06.
		float bubbleAmount = this.labObj.floatDates[0] * (labObject.chemContainer.wenduK / Lab3D.standardT) / (labObject.chemContainer.fPa / Lab3D.standardAP) / 0.06544985f;
		// Truncation keeps only the whole number of bubbles.
		int bubbleCount = (int)bubbleAmount;
		// An amount of 1 or less emits nothing and leaves floatDates[0] untouched, so it keeps
		// building until it passes 1.
		if (bubbleAmount > 1f)
		{
			// Only whole bubbles are emitted, and the fractional remainder stays in floatDates[0]
			// to carry over to later frames. Example: bubbleAmount = 3.06 and bubbleCount = 3 keeps 0.2 × 0.06 /
			// 3.06 ≈ 0.0039. The cap of six is applied after this step, so any bubbles above six
			// are dropped rather than kept.
			this.labObj.floatDates[0] = this.labObj.floatDates[0] * (bubbleAmount - bubbleCount) / bubbleAmount;
			if (bubbleCount > 6)
			{
				bubbleCount = 6;
			}
			// Math3D.intVar1 adds up the bubbles emitted, counted after the cap of six.
			Math3D.intVar1 += bubbleCount;
			psQiPaoTypeC.Emit(bubbleCount);
		}
		// A zero rate means only the explicit Emit call creates bubbles, and Play keeps the
		// existing ones moving.
		emQiPaoTypeC.rate = new ParticleSystem.MinMaxCurve(0f);
		psQiPaoTypeC.Play();
		// The correction runs after emission, so new bubbles are kept inside the host in the same
		// frame they appear.
		this.QiPaoXiuZhengDG(psQiPaoTypeC, labObject);
	}

	private void Update()
	{
		// The sealed flag is cleared at the start of every frame, so this vessel counts as open
		// before the drawing and pouring calls run.
		this.labObj.chemContainer.isMiFeng = false;
		// Redraws the liquid, gas and solid meshes. The mesh references are passed by ref.
		this.labObj.labRongQi.DrawAll(this.labObj, ref this.gmeLiquidMesh, ref this.gmeGasMesh, ref this.gmeSolidMeshFenMo, ref this.gmeSolidMeshKeLi);
		this.labObj.labRongQi.DrawQiPao(this.labObj, ref this.gmePSQiPaoTypeA, ref this.gmePSQiPaoTypeB);
		this.labObj.labRongQi.DrawChenDian(this.labObj, ref this.gmePSChenDianTypeA, ref this.gmePSChenDianTypeA);
		// Pouring and funnel output are exclusive within a frame. Pouring can turn off isTalmeRel,
		// which lets funnel output run in the same frame.
		if (this.labObj.labRongQi.isTalmeRel)
		{
			this.labObj.labRongQi.DealTalmeRel(this.labObj, 0f);
		}
		if (!this.labObj.labRongQi.isTalmeRel)
		{
			this.labObj.labRongQi.DealLouDouShuChu(this.labObj, 0.0006f, 1);
		}
		// Overflow is handled every frame, after pouring or funnel output.
		this.labObj.labRongQi.DealYiChu(this.labObj);
		// While the vessel is dragged (Item layer with mouse down) or pouring, its rigidbody loses
		// gravity, is put to sleep and has its velocity zeroed. Otherwise the stored gravity and
		// kinematic flags come back and only vertical velocity is kept. Both branches do nothing
		// if there is no Rigidbody.
		if ((this.gmeObjMain.layer == LayerMask.NameToLayer("Item") && Lab3D.mouseState == MouseState.MouseDown) || this.labObj.labRongQi.isTalmeRel)
		{
			if (this.labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				this.labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				this.labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
			}
		}
		else if (this.labObj.gmeObj.GetComponent<Rigidbody>() != null)
		{
			this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = this.labObj.isUseGravity;
			this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = this.labObj.isKinematic;
			this.labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
			this.labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, this.labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
		}
		// Shadows are on when always-show is set or the vessel is on the Item layer, and off
		// otherwise.
		if (Lab3D.isAlwaysShowShadow)
		{
			this.gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
		}
		else if (this.gmeObjMain.layer == LayerMask.NameToLayer("Item"))
		{
			this.gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
		}
		else
		{
			this.gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		}
		// Link properties are published, links are applied and the vessel is moved to its links,
		// then clamped. The properties are published again so linked objects see the final clamped
		// position this frame.
		this.UpdateLinkByPropertys();
		this.UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(this.labObj);
		this.UpdateTransFormForLink();
		Lab3D.FixPosition(this.labObj);
		Lab3D.FixVelocity(this.labObj);
		this.UpdateLinkByPropertys();
		this.UpdateLinkToPropertys();
	}

	/// <summary>
	/// Has an empty body; it is called at the same points as UpdateLinkToPropertys.
	/// </summary>
	public void UpdateLinkByPropertys()
	{
	}

	/// <summary>
	/// Copies the world position into every link-to property, so objects linked to this vessel
	/// follow it.
	/// </summary>
	public void UpdateLinkToPropertys()
	{
		foreach (Lab3D.LinkToProperty linkToProperty in this.labObj.linkToPropertys)
		{
			linkToProperty.position = this.labObj.gmeObj.transform.position;
		}
	}

	public void UpdateTransFormForLink()
	{
		// Skipped while the user is dragging, so the drag takes priority over links.
		if (this.gmeObjMain.layer == LayerMask.NameToLayer("Item") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in this.labObj.linkedTos)
		{
			// For any link type other than 转移位置XZ, the vessel snaps to the linking property's
			// position plus the stored relative offset.
			if (linkedTo.linkType != "转移位置XZ")
			{
				Vector3 linkedPosition = this.labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
				this.labObj.gmeObj.transform.position = linkedPosition;
			}
			else if (this.labObj.gmeObj.layer == LayerMask.NameToLayer("Item") || this.labObj.linkedTos.Count == 1)
			{
				GameObject gmeObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				this.labObj.gmeObj.transform.position = new Vector3(this.labObj.gmeObj.transform.position.x, this.labObj.gmeObj.transform.position.y, gmeObj.transform.position.z);
			}
		}
	}

	private GameObject gmeObjMain;

	private GameObject gmeBody;

	/// <summary>
	/// Either "250" or "0". Start parses it as a float to scale the volume and pouring tables.
	/// </summary>
	private string mlType = "250";

	public ParticleSystem psQiPaoTypeC1;

	private ParticleSystem.EmissionModule emQiPaoTypeC1;

	private GameObject gmeLiquidMesh;

	/// <summary>
	/// Body x scale divided by 6.3, set in Awake. All size-dependent geometry multiplies by it.
	/// </summary>
	private float initMeshScale;

	private GameObject gmeGasMesh;

	private GameObject gmeSolidMesh;

	private GameObject gmeSolidMeshFenMo;

	private GameObject[] gmeSolidMeshKeLi;

	private GameObject gmePSQiPaoTypeA;

	private GameObject gmePSQiPaoTypeB;

	private GameObject gmePSChenDianTypeA;

	private GameObject gmePSChenDianTypeB;

	/// <summary>
	/// The shared record of this vessel. It is created in Awake and used by every other method.
	/// </summary>
	private LabObjectChem labObj;
}
