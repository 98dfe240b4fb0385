/*
 * Sets up and runs one test tube in the lab scene. Awake picks a size variant from the object's
 * name prefix, renames the object with a running counter, and registers a LabObjectChem with desk
 * limits, one mouth link point, link-to points and a ten-entry menu. Start fills the container's
 * shape tables, scaled to the body mesh, binds the four particle systems and restores the starting
 * pose. Each Update checks sealing, syncs menu states and tilt with intDates[0] and the current
 * links, redraws contents and particles, and runs shaking. It then enables or disables links,
 * moves the tube onto its links and clamps it, refreshing link positions both before and after
 * that step.
 */
using UnityEngine;
using System;

public partial class _ShiGuan_031 : MonoBehaviour
{

	//各个部件的GameObject	
	private GameObject gmeBody, linkToCenter, linkByCenterShiGuanKou, gmeShake;
	/// <summary>
	/// Pose saved when shaking starts and written back when the shake time runs out.
	/// </summary>
	private Vector3 backupPosition, backupeulerAngles;

	private GameObject gmeLiquidMesh;
	/// <summary>
	/// Ratios of the body's local scale to 0.024 (x) and 0.02146 (y); every radius and height in
	/// the shape tables is multiplied by them, e.g. a body x scale of 0.048 gives 2 and doubles
	/// each radius.
	/// </summary>
	private float initMeshScaleX, initMeshScaleY;
	/// <summary>
	/// fml divided by the F variant's 98.125, so F gets 1 and A gets 6.28 / 98.125 = 0.064;
	/// volume-like table entries are multiplied by it.
	/// </summary>
	private float initmlScale;

	private GameObject gmeGasMesh;
	private GameObject gmeSolidMesh, gmeSolidMeshFenMo;
	/// <summary>
	/// Ten solid-particle child objects, found by the names SolidKeLi0 to SolidKeLi9.
	/// </summary>
	private GameObject[] gmeSolidMeshKeLi;

	private GameObject gmePSQiPaoTypeA, gmePSQiPaoTypeB;
	public ParticleSystem psParticleSteam;
	private GameObject gmePSChenDianTypeA, gmePSChenDianTypeB;



	LabObjectChem labObj;

	//型号
	private string mlType;

	/// <summary>
	/// Per-variant factor set in Awake; it stays 0 if the name matches no prefix.
	/// </summary>
	private float fml;

	//桌面的半宽度
	private float halfR;

	//震荡开始时间
	private float startTimeZD;
	//正在震荡
	private bool isShaking;

	void Awake()
	{
		// The child lookups must succeed for the later code, since Start, LateUpdate and Update
		// dereference most of these objects without null checks.
		gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, "BodyCenter");
		gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "EfParticleSystemTypeA");
		gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "EfParticleSystemTypeB");
		gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "EfParticleChenDianTypeA");
		gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "EfParticleChenDianTypeB");
		linkToCenter = Lab3D.GetChildGameObjectStartsWith(gameObject, "LinkToCenter");
		linkByCenterShiGuanKou = Lab3D.GetChildGameObjectStartsWith(gameObject, "ShiGuanKou");

		//型号部分
		if (gameObject.name.StartsWith("ShiGuan_031_A"))
		{
			// The name prefix decides the variant. mlType drives the switch below and fml drives
			// initmlScale. A name matching no prefix leaves mlType null, fml 0 and the name
			// unchanged, and the switch then logs an error.
			mlType = "Type1";
			fml = 6.28f;
			// The counter is post-incremented, so the number appended here equals Lab3D.ObjNameNO
			// - 1, which showName reuses below.
			gameObject.name = "ShiGuan_031_A_" + Lab3D.ObjNameNO++;
		}
		else if (gameObject.name.StartsWith("ShiGuan_031_B"))
		{
			mlType = "NH4Cl";
			fml = 10.85f;
			gameObject.name = "ShiGuan_031_B_" + Lab3D.ObjNameNO++;
		}
		else if (gameObject.name.StartsWith("ShiGuan_031_C"))
		{
			mlType = "NaHCO3";
			fml = 21.2f;
			gameObject.name = "ShiGuan_031_C_" + Lab3D.ObjNameNO++;
		}
		else if (gameObject.name.StartsWith("ShiGuan_031_D"))
		{
			mlType = "Type4";
			fml = 36.6f;
			gameObject.name = "ShiGuan_031_D_" + Lab3D.ObjNameNO++;
		}
		else if (gameObject.name.StartsWith("ShiGuan_031_E"))
		{
			mlType = "Type5";
			fml = 50.24f;
			gameObject.name = "ShiGuan_031_E_" + Lab3D.ObjNameNO++;
		}
		else if (gameObject.name.StartsWith("ShiGuan_031_F"))
		{
			mlType = "Type6";
			fml = 98.125f;
			gameObject.name = "ShiGuan_031_F_" + Lab3D.ObjNameNO++;
		}

		//variable init:body
		{
			//液流
			gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "LiquidMesh");

			//气流
			gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "GasMesh");

			initMeshScaleX = gmeBody.transform.localScale.x / 0.024f;
			initMeshScaleY = gmeBody.transform.localScale.y / 0.02146f;
			// With fml 0 this is 0, which zeroes every volume entry filled in Start, including the
			// maximum volume.
			initmlScale = fml / 98.125f;

			//固体
			gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "SolidMesh");
			gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gameObject, "SolidFenMo");
			// Always ten slots; a missing child leaves whatever Lab3D.GetChildGameObjectStartsWith
			// returns for it in that slot.
			gmeSolidMeshKeLi = new GameObject[10];
			for (int ii = 0; ii < 10; ii++)
			{
				gmeSolidMeshKeLi[ii] = Lab3D.GetChildGameObjectStartsWith(gameObject, "SolidKeLi" + ii);
			}
		}

		//主体部分
		{
			labObj = new LabObjectChem();
			labObj.gmeObj = gameObject;
			labObj.name = gameObject.name;
			labObj.showName = "试管" + (Lab3D.ObjNameNO - 1);
			labObj.parentName = "";
			labObj.chemContainer.labObj = labObj;

			// Stays 0 in the default case, so the y ranges of LinkToA and LinkToB are not set.
			float linkRangeY = 0f;
			switch (mlType)
			{
				case "Type1":
					labObj.prefabName = "ShiGuan_031_A";
					labObj.type = "ShiGuan_A";
					// halfR is the same 0.03 for every variant; only linkRangeY grows with size,
					// from 0.04 for A to 0.1 for F.
					halfR = 0.03f;
					linkRangeY = 0.04f;
					break;
				case "NH4Cl":
					labObj.prefabName = "ShiGuan_031_B";
					labObj.type = "ShiGuan_B";
					halfR = 0.03f;
					linkRangeY = 0.048f;
					break;
				case "NaHCO3":
					labObj.prefabName = "ShiGuan_031_C";
					labObj.type = "ShiGuan_C";
					halfR = 0.03f;
					linkRangeY = 0.06f;
					break;
				case "Type4":
					labObj.prefabName = "ShiGuan_031_D";
					labObj.type = "ShiGuan_D";
					halfR = 0.03f;
					linkRangeY = 0.072f;
					break;
				case "Type5":
					labObj.prefabName = "ShiGuan_031_E";
					labObj.type = "ShiGuan_E";
					halfR = 0.03f;
					linkRangeY = 0.08f;
					break;
				case "Type6":
					labObj.prefabName = "ShiGuan_031_F";
					labObj.type = "ShiGuan_F";
					halfR = 0.03f;
					linkRangeY = 0.1f;
					break;
				default:
					Debug.LogError("mlType error");
					break;
			}

			// The starting pose is recorded here and reapplied in Start.
			labObj.position0 = transform.position;
			labObj.eulerAngles0 = transform.eulerAngles;
			labObj.scale0 = transform.localScale;
			labObj.isCastShadows = true;
			labObj.isRigidbody = true;
			labObj.isUseGravity = false;
			labObj.isKinematic = false;

			Rigidbody rb = labObj.gmeObj.GetComponent<Rigidbody>();
			if (rb != null)
				labObj.mass = rb.mass;
			else
				labObj.mass = 1;

			//限制
			labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
			labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
			labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
			// x and z are inset by halfR from the desktop bounds so the tube stays 0.03 inside
			// each edge; y uses the desktop bounds unchanged.
			labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
			labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
			labObj.limitEXType = ConstLimit.LIMIT_FIXED;
			labObj.limitEYType = ConstLimit.LIMIT_FIXED;
			// x and y rotation are fixed at limitMinEulerAngles (zero) while z is left free, which
			// is the axis Update tilts and shakes about.
			labObj.limitEZType = ConstLimit.LIMIT_NONE;
			labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
			// All linear and angular velocity components are fixed at zero.
			labObj.limitVXType = ConstLimit.LIMIT_FIXED;
			labObj.limitVYType = ConstLimit.LIMIT_FIXED;
			labObj.limitVZType = ConstLimit.LIMIT_FIXED;
			labObj.limitMinVelocity = Vector3.zero;
			labObj.limitAVXType = ConstLimit.LIMIT_FIXED;
			labObj.limitAVYType = ConstLimit.LIMIT_FIXED;
			labObj.limitAVZType = ConstLimit.LIMIT_FIXED;
			labObj.limitMinAngleVelocity = Vector3.zero;

			//连接
			Lab3D.LinkByProperty linkBy = new Lab3D.LinkByProperty();
			// A single mouth link point accepts one link, within ±0.02 on x and z and from -0.05
			// to 0.03 on y around the ShiGuanKou child, whose position UpdateLinkByPropertys
			// copies in each frame.
			linkBy.linkType = "LinkByKou";
			linkBy.linkNameSW = "ShiGuanKou";
			linkBy.maxLinkCount = 1;
			linkBy.rangeMin.x = -0.02f;
			linkBy.rangeMax.x = 0.02f;
			linkBy.rangeMin.y = -0.05f;
			linkBy.rangeMax.y = 0.03f;
			linkBy.rangeMin.z = -0.02f;
			linkBy.rangeMax.z = 0.02f;
			labObj.linkByPropertys.Add(linkBy);

			Lab3D.LinkToProperty linkTo = new Lab3D.LinkToProperty();
			// LinkToA and LinkToB are configured identically apart from their type. Index 0
			// (LinkToA) is the one Update switches off for tilts other than 0 and 180.
			linkTo.linkType = "LinkToA";
			linkTo.linkNameSW = "LinkToCenter";
			linkTo.position = gameObject.transform.position;
			linkTo.yRevType = Lab3D.RevType.HuaDong;
			if (linkRangeY > 0)
			{
				linkTo.rangeMin.y = -linkRangeY;
				linkTo.rangeMax.y = linkRangeY;
				linkTo._rangeMin.y = -linkRangeY;
				linkTo._rangeMax.y = linkRangeY;
			}
			linkTo.ryRevType = 1;
			linkTo.ry = 0;
			linkTo.isCheckByColliderTrigger = true;
			labObj.linkToPropertys.Add(linkTo);

			linkTo = new Lab3D.LinkToProperty();
			linkTo.linkType = "LinkToB";
			linkTo.linkNameSW = "LinkToCenter";
			linkTo.position = gameObject.transform.position;
			linkTo.yRevType = Lab3D.RevType.HuaDong;
			if (linkRangeY > 0)
			{
				linkTo.rangeMin.y = -linkRangeY;
				linkTo.rangeMax.y = linkRangeY;
				linkTo._rangeMin.y = -linkRangeY;
				linkTo._rangeMax.y = linkRangeY;
			}
			linkTo.ryRevType = 1;
			linkTo.ry = 0;
			linkTo.isCheckByColliderTrigger = true;
			labObj.linkToPropertys.Add(linkTo);

			linkTo = new Lab3D.LinkToProperty();
			// The third entry pins the tube to a TcBox point with every axis set to DingDian and a
			// zero range minimum.
			linkTo.linkType = "FixPosition";
			linkTo.linkNameSW = "TcBox";
			linkTo.position = gameObject.transform.position;
			linkTo.xRevType = Lab3D.RevType.DingDian;
			linkTo.yRevType = Lab3D.RevType.DingDian;
			linkTo.zRevType = Lab3D.RevType.DingDian;
			linkTo.rangeMin = new Vector3(0, 0, 0);
			linkTo.isCheckByColliderTrigger = false;
			labObj.linkToPropertys.Add(linkTo);

			// UpdateLinkToPropertys writes linkToPropertys[3], a fourth entry that Awake does not
			// add itself, so that method expects the list to hold it after this call.
			Lab3D.AddTCBoxA(labObj, "LinkToCenter");
			// intDates[0] is the requested tilt in degrees; Update acts on 0, -45, -95 and 180,
			// and starts it upright at 0.
			labObj.intDates.Add(0);

			//菜单
			labObj.isMenuEnable = true;
			labObj.labMenu = new LabMenu();
			// Both menu offsets scale with the body width, e.g. 60 and 60 when initMeshScaleX is
			// 2.
			labObj.labMenu.menuPosition = new Vector3(30f * initMeshScaleX, 30f * initMeshScaleX, 0);
			labObj.labMenu.iCount = 10;
			labObj.labMenu.strMenu = new string[10];
			labObj.labMenu.iMenuState = new int[10];
			labObj.labMenu.strMenu[0] = "倾斜角度 / 度";
			labObj.labMenu.strMenu[1] = "推进固体";
			labObj.labMenu.strMenu[2] = "开或停止供热";
			labObj.labMenu.strMenu[3] = "开或停止供气";
			labObj.labMenu.strMenu[4] = "开水流";
			labObj.labMenu.strMenu[5] = "开完火医药";
			labObj.labMenu.strMenu[6] = "清理试管";
			labObj.labMenu.strMenu[7] = "开位移";
			labObj.labMenu.strMenu[8] = "开或停止供水";
			labObj.labMenu.strMenu[9] = "自动控制";
			labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
			labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
			labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
			// Entries 3 to 9 are set to state 2. Update's auto-control only rewrites entries 0 to
			// 2, so these keep it.
			labObj.labMenu.iMenuState[3] = 2;
			labObj.labMenu.iMenuState[4] = 2;
			labObj.labMenu.iMenuState[5] = 2;
			labObj.labMenu.iMenuState[6] = 2;
			labObj.labMenu.iMenuState[7] = 2;
			labObj.labMenu.iMenuState[8] = 2;
			labObj.labMenu.iMenuState[9] = 2;
			labObj.settingDialogName = "LabRongQi/SettingDialogForShiGuan";

			// Registering in the global list makes this object visible to Lab3D lookups such as
			// FindLabObjectByGuid.
			Lab3D.labObjs.Add(labObj);
		}
	}

	void Start()
	{
		psParticleSteam.Stop();

		//参数
		{
			// Each of the ten rows pairs a y-scaled value rising from 0.002 to 0.1991 with an
			// x-scaled value growing from 0.0031 to 0.0113. The last two rows share 0.0113. The
			// table is filled before CreatInitMesh is called.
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

			// Two rows map a y-scaled value to a volume: 0 at 0.001 and 98 * initmlScale at 0.198,
			// e.g. 6.272 for variant A and 98 for F.
			labObj.labRongQi.HVCount = 2;
			labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
			labObj.labRongQi.HVStep[0, 0] = 0.001f * initMeshScaleY;
			labObj.labRongQi.HVStep[0, 1] = 0f;
			labObj.labRongQi.HVStep[1, 0] = 0.198f * initMeshScaleY;
			labObj.labRongQi.HVStep[1, 1] = 98f * initmlScale;

			// Six rows from 90 down to 30 degrees, with the second column rising from 0 to the
			// same 98 * initmlScale maximum.
			labObj.labRongQi.QDCount = 6;
			labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
			labObj.labRongQi.QDStep[0, 0] = 90f;
			labObj.labRongQi.QDStep[0, 1] = 0f;
			labObj.labRongQi.QDStep[0, 2] = 0f;
			labObj.labRongQi.QDStep[1, 0] = 85f;
			labObj.labRongQi.QDStep[1, 1] = 30f * initmlScale;
			labObj.labRongQi.QDStep[1, 2] = 0f;
			labObj.labRongQi.QDStep[2, 0] = 80f;
			labObj.labRongQi.QDStep[2, 1] = 60f * initmlScale;
			labObj.labRongQi.QDStep[2, 2] = 0f;
			labObj.labRongQi.QDStep[3, 0] = 75f;
			labObj.labRongQi.QDStep[3, 1] = 80f * initmlScale;
			labObj.labRongQi.QDStep[3, 2] = 0f;
			labObj.labRongQi.QDStep[4, 0] = 70f;
			labObj.labRongQi.QDStep[4, 1] = 90f * initmlScale;
			labObj.labRongQi.QDStep[4, 2] = 0f;
			labObj.labRongQi.QDStep[5, 0] = 30f;
			labObj.labRongQi.QDStep[5, 1] = 98f * initmlScale;
			labObj.labRongQi.QDStep[5, 2] = 0f;

			// Symmetric rows at -95.1 and +95.1 with opposite x-scaled offsets of ±0.0115, and a
			// zero row between them.
			labObj.labRongQi.QDSolidCount = 3;
			labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
			labObj.labRongQi.QDSolidStep[0, 0] = -95.1f;
			labObj.labRongQi.QDSolidStep[0, 1] = 0.0115f * initMeshScaleX;
			labObj.labRongQi.QDSolidStep[1, 0] = 0f;
			labObj.labRongQi.QDSolidStep[1, 1] = 0f;
			labObj.labRongQi.QDSolidStep[2, 0] = 95.1f;
			labObj.labRongQi.QDSolidStep[2, 1] = -0.0115f * initMeshScaleX;

			// talmeRelPoint.y is also used by Update as the tube's height: half of it is the pivot
			// for tilting and shaking.
			labObj.labRongQi.talmeRelPoint = new Vector3(-0.0111f * initMeshScaleX, 0.1991f * initMeshScaleY, 0);
			labObj.labRongQi.yBottomQD = 0.002f * initMeshScaleY;
			labObj.labRongQi.maxHeightQD = 0.25f * initMeshScaleY;
			labObj.labRongQi.SQXb2 = 0.20f;
			labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScaleY, 0);
			labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.1988f * initMeshScaleY, 0);
			labObj.labRongQi.daoGuanAxisR = 0.009f * initMeshScaleX;
			// The maximum volume is the last HVStep volume times 0.000001, e.g. 6.272e-6 for
			// variant A.
			labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1]*0.000001f;
		}

		//particle script
		{
			LabRongQi.initGasDX(labObj.chemContainer);
			labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.001f, 0);
			labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.001f, 0);
			labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.01f, 0);
			labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.01f, 0);

			// Each emission and shape module is cached from its particle system, and every system
			// starts stopped.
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
		}

		//initPosition
		{
			// The rotation is rebuilt from identity using the recorded euler angles, then the tube
			// is clamped to its limits.
			labObj.gmeObj.transform.position = labObj.position0;
			labObj.gmeObj.transform.rotation = Quaternion.identity;
			labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
			labObj.gmeObj.transform.localScale = labObj.scale0;

			if (labObj.isRigidbody==true)
			{
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
			}
			Lab3D.FixPosition(labObj);
			Lab3D.FixVelocity(labObj);
		}

		// Link positions are refreshed, then Update is called once directly, so drawing and
		// linking are applied right at setup as well as in Unity's per-frame calls.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();

		Update();
	}

	void OnTriggerEnter(Collider other)
	{
		// Only colliders on the Link layer are collected as link candidates.
		if (other.gameObject.layer == LayerMask.NameToLayer("Link"))
			labObj.gmeLinkByColliders.Add(other.gameObject);
	}

	void OnTriggerExit(Collider other)
	{
		int ii;
		if (other.gameObject.layer == LayerMask.NameToLayer("Link"))
		{
			// Only the first matching entry is removed. If the same object was added twice, one
			// copy stays in the list.
			for (ii = 0; ii < labObj.gmeLinkByColliders.Count; ii++)
			{
				if (labObj.gmeLinkByColliders[ii] == other.gameObject)
				{
					labObj.gmeLinkByColliders.RemoveAt(ii);
					break;
				}
			}
		}
	}

	void LateUpdate()
	{
		// LateUpdate runs after every Update in the frame, so these corrections see the tube's
		// final transform. The last argument is 0 for both bubble systems, then 1 and 2 for the
		// two sediment systems.
		LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
	}

	void Update()
	{
		//密封
		labObj.chemContainer.isMiFeng = false;
		// The first linked object whose name starts with "Tc_" and that has links of its own
		// decides sealing. The tube is sealed only when its mouth is within 0.001 of that object;
		// the loop stops there either way.
		for (int ii = 0; ii < labObj.linkedBys.Count; ii++)
		{
			LabObject lbt = Lab3D.FindLabObjectByGuid(labObj.linkedBys[ii].linkByGuid);
			if (lbt.name.StartsWith("Tc_") && lbt.linkedBys.Count > 0)
			{
				if (Vector3.Distance(linkByCenterShiGuanKou.transform.position, lbt.gmeObj.transform.position) < 0.001f)
				{
					labObj.chemContainer.isMiFeng = true;
				}
				break;
			}
		}

		// Tilts other than 0 and 180 turn off LinkToA at once. The link-enable pass further down
		// applies the same rule when the tube is not shaking or in the talmeRel state.
		if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
		{
			labObj.linkToPropertys[0].isEnable = false;
		}

		//Link ChangeValue
		if (labObj.isMenuEnable == true && labObj.isMenuAutoControl == true)
		{
			// Setting an entry to 0 takes it out of the enabled state. Tilt is blocked while
			// sealed, in the talmeRel or daoZhi state, linked by anything, or held by any link
			// other than a single "Open" one.
			if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
				if (labObj.chemContainer.isMiFeng == true)
					labObj.labMenu.iMenuState[0] = 0;
				if (labObj.labRongQi.isTalmeRel == true)
					labObj.labMenu.iMenuState[0] = 0;
				if (labObj.labRongQi.isDaoZhi == true)
					labObj.labMenu.iMenuState[0] = 0;
				if (labObj.linkedBys.Count > 0)
					labObj.labMenu.iMenuState[0] = 0;
				if (labObj.linkedTos.Count > 1)
					labObj.labMenu.iMenuState[0] = 0;
				if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "Open")
					labObj.labMenu.iMenuState[0] = 0;
			}
			if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
				// Entry 1 stays enabled only while daoZhi or talmeRel is set.
				if (labObj.labRongQi.isDaoZhi == false && labObj.labRongQi.isTalmeRel == false)
					labObj.labMenu.iMenuState[1] = 0;
			}
			if (labObj.labMenu.iMenuState[2] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
				if (labObj.linkedTos.Count > 1)
					labObj.labMenu.iMenuState[2] = 0;
				if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "Open")
					labObj.labMenu.iMenuState[2] = 0;
			}
		}

		//倾斜角度
		if (labObj.labRongQi.isTalmeRel == true)
		{
			labObj.labRongQi.isForceDeg = false;
			labObj.labRongQi.forceDeg = 180f;
		}
		else if (labObj.labRongQi.isZhenDang == false)
		{
			// Only 0, -45 and -95 are applied here, and only when forceDeg is more than 1 degree
			// off. Example: intDates[0] = -45 with forceDeg 0 differs by 45, so the tube is turned
			// to -45; next frame the difference is 0 and nothing is redone.
			if ((labObj.intDates[0] == 0 && Mathf.Abs(labObj.labRongQi.forceDeg - 0) > 1)
				|| (labObj.intDates[0] == -45 && Mathf.Abs(labObj.labRongQi.forceDeg - -45) > 1)
				|| (labObj.intDates[0] == -95 && Mathf.Abs(labObj.labRongQi.forceDeg - -95) > 1))
			{
				labObj.labRongQi.isForceDeg = true;
				labObj.labRongQi.forceDeg = labObj.intDates[0];

				//旋转
				Vector3 localCenter = new Vector3(0, labObj.labRongQi.talmeRelPoint.y / 2, 0);
				Vector3 rotateCenter = gameObject.transform.TransformPoint(localCenter);
				// The first turn undoes the current z tilt about the mid-height pivot so the pivot
				// keeps its world spot. Resetting to identity then clears any leftover x or y
				// rotation, and the last turn applies the target angle about that same pivot.
				labObj.gmeObj.transform.RotateAround(rotateCenter, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
				labObj.gmeObj.transform.rotation = Quaternion.identity;
				labObj.gmeObj.transform.RotateAround(rotateCenter, Vector3.forward, (float)labObj.intDates[0]);
			}
		}

		// At -95 with nothing linked, the liquid is emptied.
		if (labObj.labRongQi.isTalmeRel == false && labObj.labRongQi.forceDeg == -95 && labObj.linkedBys.Count == 0)
		{
			labObj.chemContainer.ClearLiquid();
		}

		//graph
		{
			// The mesh objects are passed by ref, so DrawAll can replace these fields.
			labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
		}

		//particle
		{
			labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
			labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
			// No steam is drawn while the tube is sealed.
			if (labObj.chemContainer.isMiFeng == true)
				psParticleSteam.Stop();
			else
				labObj.labRongQi.DrawZhengQi(psParticleSteam);
		}

		labObj.labRongQi.DealTalmeRel(labObj, 0f);

		//gas
		{
			labObj.labRongQi.DealYiChu(labObj);
		}

		//rigidbody
		if (gameObject.layer == LayerMask.NameToLayer("EnableShadow") && Lab3D.mouseState == MouseState.MouseDown)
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

		// The body casts shadows when Lab3D always shows them or when the tube is on the
		// EnableShadow layer.
		if (Lab3D.isAlwaysShowShadow ==true)
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;

		}
		else
		{
			if (gameObject.layer == LayerMask.NameToLayer("EnableShadow"))
			{
				gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;

			}
			else
			{
				gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

			}
		}

		//震荡
		if (labObj.labRongQi.isZhenDang == true && isShaking == false)
		{
			// Shaking may only start with no incoming links and at most one outgoing link, of type
			// "Open". Otherwise the request is dropped at once.
			if (labObj.linkedBys.Count == 0
				&& (labObj.linkedTos.Count == 0 || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == "Open")))
			{
				backupPosition = gameObject.transform.position;
				backupeulerAngles = gameObject.transform.eulerAngles;
				// The shake pivot sits at the tube's mid-height, the same point used for tilting.
				Vector3 shakePosition = gameObject.transform.position + new Vector3(0, labObj.labRongQi.talmeRelPoint.y / 2, 0);
				// The tube is parented to a fresh pivot object, and startTimeZD marks the start of
				// the lifeTimeZD countdown.
				gmeShake = Instantiate(Resources.Load("_3D/Prefabs/LabRongQi/shiguanShake"), shakePosition, Quaternion.identity) as GameObject;
				gameObject.transform.parent = gmeShake.transform;
				isShaking = true;
				startTimeZD = Time.time;
			}
			else
			{
				labObj.labRongQi.isZhenDang = false;
				isShaking = false;
			}
		}

		if (isShaking == true)
		{
			// When time runs out, the saved pose is restored exactly, so the shake leaves no
			// drift, and the pivot is destroyed.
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
				if (labObj.labRongQi.boolZD == true)
				{
					// An angle above 180 has its sign flipped before stepping, e.g. 190 becomes
					// -190.
					if (labObj.labRongQi.currentRadZD > 180)
						labObj.labRongQi.currentRadZD = -labObj.labRongQi.currentRadZD;
					// currentRadZD moves by speedZD * deltaTime each frame toward maxRadZD, then
					// back toward minRadZD, flipping direction at each bound.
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
				// The pivot is rotated with the tube as a child and the tube's local rotation
				// zeroed. Unparenting afterwards leaves the tube at the pivot's swung world pose
				// without a parent between frames.
				gmeShake.transform.eulerAngles = new Vector3(0, 0, labObj.labRongQi.currentRadZD);
				gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
				gameObject.transform.parent = null;
			}
		}

		//link enable
		if (labObj.labRongQi.isTalmeRel == true || labObj.labRongQi.isZhenDang == true)
		{
			// During talmeRel or shaking, every link-by and every link-to except "Open" ones is
			// switched off.
			foreach (Lab3D.LinkByProperty p in labObj.linkByPropertys)
				p.isEnable = false;
			foreach (Lab3D.LinkToProperty p in labObj.linkToPropertys)
			{
				if (p.linkType != "Open")
					p.isEnable = false;
			}
		}
		else
		{
			foreach (Lab3D.LinkByProperty p in labObj.linkByPropertys)
				p.isEnable = true;
			// Otherwise everything is enabled again, except LinkToA, which needs a tilt of 0 or
			// 180.
			foreach (Lab3D.LinkToProperty p in labObj.linkToPropertys)
				p.isEnable = p != labObj.linkToPropertys[0] || labObj.intDates[0] == 0 || labObj.intDates[0] == 180;
		}

		// Link positions are refreshed before Lab3D updates the links, and again after the tube is
		// moved and clamped, so they match its final position this frame.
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
		// The mouth point follows the ShiGuanKou child; if that child was not found, the stored
		// position is left as it was.
		if (linkByCenterShiGuanKou != null)
			labObj.linkByPropertys[0].position = linkByCenterShiGuanKou.transform.position;
	}
	
	public void UpdateLinkToPropertys()
	{
		labObj.linkToPropertys[0].position = linkToCenter.transform.position;
		labObj.linkToPropertys[1].position = linkToCenter.transform.position;
		labObj.linkToPropertys[2].position = gameObject.transform.position;
		// Indices 0, 1 and 3 track the LinkToCenter child and index 2 tracks the tube's own
		// origin, so the list needs at least four entries.
		labObj.linkToPropertys[3].position = linkToCenter.transform.position;
	}

	public void UpdateTransFormForLink()
	{
		// Nothing is moved while the mouse-down condition that pauses physics in Update holds.
		if (gameObject.layer == LayerMask.NameToLayer("EnableShadow") && Lab3D.mouseState == MouseState.MouseDown)
			return;

		foreach (Lab3D.LinkedTo p in labObj.linkedTos)
		{
			if (p.linkType != "Open")
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				if (p.linkType == "FixPosition")
				{
					// Any link other than "Open" makes the body kinematic. FixPosition puts the
					// tube's origin at the linked point plus its offset.
					labObj.gmeObj.transform.position = p.linkByProperty.position +p.relativePosition;
				}
				else
				{
					// Other link types subtract LinkToCenter's offset in world space, so that
					// child, not the origin, lands on the linked point.
					labObj.gmeObj.transform.position = p.linkByProperty.position + p.relativePosition 
						- gameObject.transform.TransformVector(linkToCenter.transform.localPosition);
				}
			}
			else if (labObj.gmeObj.layer == LayerMask.NameToLayer("EnableShadow") || labObj.linkedTos.Count == 1)
			{
				// For an "Open" link, only z is copied from the linked object, and only when the
				// tube is on the EnableShadow layer or this is its sole link-to.
				LabObject lbt = Lab3D.FindLabObjectByGuid(p.guid);
				if (lbt != null)
				{
					GameObject gmeLinked = lbt.gmeObj;
					labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, 
						labObj.gmeObj.transform.position.y, gmeLinked.transform.position.z);
				}
			}
		}
	}
}
