/*
 * Drives one glass lab container in the 3D chemistry scene. It can be a test tube, flask or
 * beaker, and its capacity comes from its prefab name. Awake builds a LabObjectChem record with
 * movement limits, link anchors and a menu, then registers it in Lab3D.labObjs. Start fills the
 * container's shape, volume and pour tables, hooks up the particle systems and runs Update once so
 * the first frame starts from a finished state. Each frame Update works out the sealed state,
 * handles inversion, shaking and pouring, redraws contents and effects, and re-snaps the object to
 * whatever it is linked to.
 */
using System.Globalization;
using UnityEngine;

public partial class chm_gao_050_ShiGuan_S : MonoBehaviour
{
	/// <summary>
	/// Renderer carrier whose local scale sets the mesh scale factors, and whose shadow mode Update
	/// switches.
	/// </summary>
	private GameObject gmeBody;
	/// <summary>
	/// Child anchors whose world positions are copied into the link properties every frame.
	/// linkToCenter feeds link-to entries 0, 1 and 4, linkByCenterShiGuanKou feeds both link-by
	/// entries, and hitPoint feeds link-to entry 3.
	/// </summary>
	private GameObject linkToCenter;
	private GameObject linkByCenterShiGuanKou;
	private GameObject hitPoint;

	/// <summary>
	/// Temporary pivot object created from Prefabs/Shake while a shake runs; the container is
	/// re-parented to it each frame and it is destroyed when the shake time runs out.
	/// </summary>
	private GameObject gmeShake;

	private GameObject gmeLiquidMesh;
	/// <summary>
	/// Ratios of the body's local scale to 0.024 (x) and 0.02146 (y); every length in the container
	/// tables is multiplied by one of them, so a body at exactly those scales gives factors of 1.
	/// </summary>
	private float initMeshScaleX;
	private float initMeshScaleY;
	/// <summary>
	/// fml divided by 98.125, so the 600Ml beaker gets 1 and the 103Ml tube gets 50.24 / 98.125 =
	/// 0.512; volume entries in Start are scaled by it.
	/// </summary>
	private float initmlScale;
	private GameObject gmeGasMesh;
	private GameObject gmeSolidMesh;
	private GameObject gmeSolidMeshFenMo;
	/// <summary>
	/// Ten granule meshes looked up as zl_ShiGuanZhangKuai00 to zl_ShiGuanZhangKuai09 and passed by
	/// reference to DrawAll.
	/// </summary>
	private GameObject[] gmeSolidMeshKeLi;

	private GameObject gmePSQiPaoTypeA;
	private GameObject gmePSQiPaoTypeB;
	public ParticleSystem psParticleSteam;
	private GameObject gmePSChenDianTypeA;
	private GameObject gmePSChenDianTypeB;

	private LabObjectChem labObj;
	/// <summary>
	/// Capacity key such as "103Ml", chosen in Awake from the prefab name; it selects prefab data
	/// and link ranges and supplies the numeric prefix used for the shake pivot height.
	/// </summary>
	private string mlType;
	private float fml;
	/// <summary>
	/// Margin kept between the object and the desktop edges on x and z; every known capacity sets
	/// it to 0.03.
	/// </summary>
	private float halfR;
	
	/// <summary>
	/// Time.time when the current shake started; Update ends the shake once lifeTimeZD has passed
	/// since then.
	/// </summary>
	private float startTimeZD;
	private bool isShaking;
	/// <summary>
	/// World pose saved when a shake starts and restored exactly when it ends, so the swing leaves
	/// no drift.
	/// </summary>
	private Vector3 backupPosition, backupeulerAngles;
	/// <summary>
	/// Localized warning text, loaded in Start and shown when a shake is refused because the
	/// container is held by a zl_YaoCai object.
	/// </summary>
	private string hint;
	
	/// <summary>
	/// Runs before Start; it must fill labObj, because Start and every later frame read it.
	/// </summary>
	private void Awake()
	{
		gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, "zl_ShiGuanS_body");
		gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "zl_ShiGuanParticleQiPaoTypeA");
		gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "zl_ShiGuanParticleQiPaoTypeB");
		gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "zl_ShiGuanParticleChenDianTypeA");
		gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "zl_ShiGuanParticleChenDianTypeB");
		linkToCenter = Lab3D.GetChildGameObjectStartsWith(gameObject, "LinkToCenter");
		linkByCenterShiGuanKou = Lab3D.GetChildGameObjectStartsWith(gameObject, "LinkByCenterShiGuanKou");
		hitPoint = Lab3D.GetChildGameObjectStartsWith(gameObject, "hitPoint");

		// The original prefab name picks the capacity, then the object is renamed with a running
		// counter. The else-if chain checks the name before the rename, and only the first
		// matching prefix applies. If no prefix matches, the name stays, mlType stays null and fml
		// stays 0.
		if (name.StartsWith("zl_ShiGuan25"))
		{
			mlType = "2.5Ml";
			fml = 6.28f;
			gameObject.name = "chm_gao_005_ShiGuan_25_" + Lab3D.ObjNameNO++;
		}
		else if (name.StartsWith("zl_ShiGuan30"))
		{
			mlType = "3Ml";
			fml = 10.85f;
			gameObject.name = "chm_gao_006_ShiGuan_30_" + Lab3D.ObjNameNO++;
		}
		else if (name.StartsWith("zl_ShiGuan60"))
		{
			mlType = "60Ml";
			fml = 21.2f;
			gameObject.name = "chm_gao_007_ShiGuan_60_" + Lab3D.ObjNameNO++;
		}
		else if (name.StartsWith("zl_LabFiole(it.Clone)"))
		{
			mlType = "250Ml";
			fml = 36.6f;
			gameObject.name = "zl_LabFiole_" + Lab3D.ObjNameNO++;
		}
		else if (name.StartsWith("zl_ShiGuanS"))
		{
			mlType = "103Ml";
			fml = 50.24f;
			gameObject.name = "chm_gao_050_ShiGuanS_" + Lab3D.ObjNameNO++;
		}
		else if (name.StartsWith("zl_ShuiCaoBei(it.Clone)"))
		{
			mlType = "600Ml";
			fml = 98.125f;
			gameObject.name = "zl_ShuiCaoBei_" + Lab3D.ObjNameNO++;
		}

		gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "zl_ShiGuanLiquid");
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "zl_ShiGuanGas");
		// These factors and initmlScale are read by Start and by the menu position below. With an
		// unknown prefab fml is 0, so every volume entry derived from initmlScale becomes 0.
		initMeshScaleX = gmeBody.transform.localScale.x / 0.024f;
		initMeshScaleY = gmeBody.transform.localScale.y / 0.02146f;
		initmlScale = fml / 98.125f;
		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "zl_ShiGuanSolid");
		gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gameObject, "zl_ShiGuanSolidFenMo");
		// Always allocates ten slots; the lookup for a missing child result is stored as is.
		gmeSolidMeshKeLi = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gameObject, "zl_ShiGuanZhangKuai0" + i);
		}

		#region  Common
		labObj = new LabObjectChem();
		labObj.gmeObj = gameObject;
		labObj.name = gameObject.name;
		// ObjNameNO was post-incremented by the rename above, so subtracting one gives the number
		// this object just received.
		labObj.showName = "ShiGuan" + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		labObj.chemContainer.labObj = labObj;

		// Every capacity uses the same halfR; an unknown one logs an error and leaves halfR at 0
		// and prefabName and type unset.
		if (mlType == "2.5Ml")
		{
			labObj.prefabName = "chm_gao_005_ShiGuan_25";
			labObj.type = "ShiGuan25";
			halfR = 0.03f;
		}
		else if (mlType == "3Ml")
		{
			labObj.prefabName = "chm_gao_006_ShiGuan_30";
			labObj.type = "ShiGuan30";
			halfR = 0.03f;
		}
		else if (mlType == "60Ml")
		{
			labObj.prefabName = "chm_gao_007_ShiGuan_60";
			labObj.type = "ShiGuan60";
			halfR = 0.03f;
		}
		else if (mlType == "250Ml")
		{
			labObj.prefabName = "zl_LabFiole";
			labObj.type = "LabFiole";
			halfR = 0.03f;
		}
		else if (mlType == "103Ml")
		{
			labObj.prefabName = "chm_gao_050_ShiGuanS";
			labObj.type = "ShiGuanS";
			halfR = 0.03f;
		}
		else if (mlType == "600Ml")
		{
			labObj.prefabName = "zl_ShuiCaoBei";
			labObj.type = "ShuiCaoBei";
			halfR = 0.03f;
		}
		else
		{
			Debug.LogError("没有该体积的外观造型");
		}
			
		labObj.position0 = gameObject.transform.position;
		labObj.eulerAngles0 = gameObject.transform.eulerAngles;
		labObj.scale0 = gameObject.transform.localScale;
		labObj.isCastShadows = true;
		labObj.isRigidbody = true;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		// Mass is copied from the Rigidbody when one exists, otherwise it defaults to 1.
		Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
		if (rigidbody != null)
		{
			labObj.mass = rigidbody.mass;
		}
		else
		{
			labObj.mass = 1f;
		}
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// Position is confined to the desktop box, shrunk by halfR on x and z; y starts at the
		// desktop floor and Update raises it while the container is inverted.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
		// Rotation about x and y is fixed and only z may turn, so the container tilts in the
		// screen plane; velocity and angular velocity are all held at zero.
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
		
		//连接坐标
		Lab3D.LinkByProperty linkByProperty = new Lab3D.LinkByProperty();
		// Two identical link-by entries at the tube mouth, each taking at most one link.
		// UpdateLinkByPropertys moves both to the mouth anchor every frame.
		linkByProperty.linkType = "ㄕ";
		linkByProperty.linkNameSW = "LinkByCenterShiGuanKou";
		linkByProperty.maxLinkCount = 1;
		linkByProperty.rangeMin = new Vector3(-0.02f, -0.05f, -0.02f);
		linkByProperty.rangeMax = new Vector3(0.02f, 0.03f, 0.02f);
		labObj.linkByPropertys.Add(linkByProperty);

		linkByProperty = new Lab3D.LinkByProperty();
		linkByProperty.linkType = "ㄕ";
		linkByProperty.linkNameSW = "LinkByCenterShiGuanKou";
		linkByProperty.maxLinkCount = 1;
		linkByProperty.rangeMin = new Vector3(-0.02f, -0.05f, -0.02f);
		linkByProperty.rangeMax = new Vector3(0.02f, 0.03f, 0.02f);
		labObj.linkByPropertys.Add(linkByProperty);

		// Slide range for the two sliding link-to entries, growing with capacity; for example
		// "103Ml" gives 0.08, so the container can slide from -0.08 to 0.08 along y. Without a
		// known capacity it stays 0 and the default ranges are kept.
		float rangeY = 0f;
		if (mlType == "2.5Ml")
		{
			rangeY = 0.04f;
		}
		else if (mlType == "3Ml")
		{
			rangeY = 0.048f;
		}
		else if (mlType == "60Ml")
		{
			rangeY = 0.06f;
		}
		else if (mlType == "250Ml")
		{
			rangeY = 0.072f;
		}
		else if (mlType == "103Ml")
		{
			rangeY = 0.08f;
		}
		else if (mlType == "600Ml")
		{
			rangeY = 0.1f;
		}

		//连接棒体
		Lab3D.LinkToProperty lp = new Lab3D.LinkToProperty();
		// Sliding attachment: y uses HuaDong and both the working and underscore copies of the
		// range get the same limits.
		lp.linkType = "ㅆ";
		lp.linkNameSW = "LinkToCenter";
		lp.position = gameObject.transform.position;
		lp.yRevType = Lab3D.RevType.HuaDong;
		if (rangeY != 0f)
		{
			lp.rangeMin.y = -rangeY;
			lp.rangeMax.y = rangeY;
			lp._rangeMin.y = -rangeY;
			lp._rangeMax.y = rangeY;
		}
		lp.ryRevType = 1;
		lp.ry = 0;
		lp.isCheckByColliderTrigger = true;
		labObj.linkToPropertys.Add(lp);

		lp = new Lab3D.LinkToProperty();
		lp.linkType = "ㅉ";
		lp.linkNameSW = "LinkToCenter";
		lp.position = gameObject.transform.position;
		lp.yRevType = Lab3D.RevType.HuaDong;
		if (rangeY != 0f)
		{
			lp.rangeMin.y = -rangeY;
			lp.rangeMax.y = rangeY;
			lp._rangeMin.y = -rangeY;
			lp._rangeMax.y = rangeY;
		}
		lp.ryRevType = 1;
		lp.ry = 0;
		lp.isCheckByColliderTrigger = true;
		labObj.linkToPropertys.Add(lp);

		lp = new Lab3D.LinkToProperty();
		// Fixed-point attachment at the object origin with all three axes DingDian and no trigger
		// check; UpdateTransFormForLink places an object linked this way at the target position
		// plus its stored offset.
		lp.linkType = "ㄇ";
		lp.linkNameSW = "2.5 ML";
		lp.position = gameObject.transform.position;
		lp.xRevType = Lab3D.RevType.DingDian;
		lp.yRevType = Lab3D.RevType.DingDian;
		lp.zRevType = Lab3D.RevType.DingDian;
		lp.rangeMin = new Vector3(0, 0, 0);
		lp.isCheckByColliderTrigger = false;
		labObj.linkToPropertys.Add(lp);

		lp = new Lab3D.LinkToProperty();
		// Fixed-point attachment like the one above but offset 0.02 down in rangeMin, checked by
		// collider trigger; its position follows hitPoint.
		lp.linkType = "ㅃ";
		lp.linkNameSW = "2.5 ML";
		lp.position = gameObject.transform.position;
		lp.xRevType = Lab3D.RevType.DingDian;
		lp.yRevType = Lab3D.RevType.DingDian;
		lp.zRevType = Lab3D.RevType.DingDian;
		lp.rangeMin = new Vector3(0, -0.02f, 0);
		lp.isCheckByColliderTrigger = true;
		labObj.linkToPropertys.Add(lp);

		Lab3D.AddTCBoxA(labObj, "2.5 ML");
		// intDates[0] starts at 0; Update disables link-to entry 0 whenever this value is neither
		// 0 nor 180.
		labObj.intDates.Add(0);
		labObj.isMenuEnable = true;

		labObj.labMenu = new LabMenu();
		// The menu offset scales with the body width, e.g. 30 by 30 when initMeshScaleX is 1.
		labObj.labMenu.menuPosition = new Vector3(30 * initMeshScaleX, 30 * initMeshScaleX, 0);
		labObj.labMenu.iCount = 11;
		labObj.labMenu.strMenu = new string[11];
		labObj.labMenu.iMenuState = new int[11];
		labObj.labMenu.strMenu[0] = "材质选择";
		labObj.labMenu.strMenu[1] = "液体充满度";
		labObj.labMenu.strMenu[2] = "符配置界面";
		labObj.labMenu.strMenu[3] = "显示状态翻转";
		labObj.labMenu.strMenu[4] = "固体色号选择";
		labObj.labMenu.strMenu[5] = "液体色号选择";
		labObj.labMenu.strMenu[6] = "固体壁厚选择";
		labObj.labMenu.strMenu[7] = "亚硝酸银桐片";
		labObj.labMenu.strMenu[8] = "高度尺子开关";
		labObj.labMenu.strMenu[9] = "仪器倾倒选项";
		labObj.labMenu.strMenu[10] = "重力开关";
		// Only the first three menu items start enabled; the remaining eight are hidden until
		// something else changes their state.
		labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.iMenuState[3] = (int)EnumMenuState.Hide;
		labObj.labMenu.iMenuState[4] = (int)EnumMenuState.Hide;
		labObj.labMenu.iMenuState[5] = (int)EnumMenuState.Hide;
		labObj.labMenu.iMenuState[6] = (int)EnumMenuState.Hide;
		labObj.labMenu.iMenuState[7] = (int)EnumMenuState.Hide;
		labObj.labMenu.iMenuState[8] = (int)EnumMenuState.Hide;
		labObj.labMenu.iMenuState[9] = (int)EnumMenuState.Hide;
		labObj.labMenu.iMenuState[10] = (int)EnumMenuState.Hide;
		labObj.settingDialogName = "ChemBaseSettingDialog";
		// Registering here puts the object in the global list before any Start runs, so other
		// objects can find it by guid from their first frame.
		Lab3D.labObjs.Add(labObj);
		#endregion
	}

	private void Start()
	{
		// Throws if the key is missing from languagesDic, since the dictionary indexer is used
		// directly.
		hint = Lab3D.languagesDic["Instruments can't be turned here."];
		psParticleSteam.Stop();

		#region 化学容器初始化
		// Ten rows, each pairing a y value scaled by initMeshScaleY with an x value scaled by
		// initMeshScaleX; y rises from 0.002 to 0.01 and then jumps to 0.1991 for the top row.
		// CreatInitMesh is called right after, so it sees this table before the later tables are
		// set.
		labObj.labRongQi.HRCount = 10;
		labObj.labRongQi.degStep = 3;
		labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
		labObj.labRongQi.HRStep[0, 0] = 0.002f * initMeshScaleY;
		labObj.labRongQi.HRStep[0, 1] = 0.0031f * initMeshScaleX;
		//
		labObj.labRongQi.HRStep[1, 0] = 0.003f * initMeshScaleY;
		labObj.labRongQi.HRStep[1, 1] = 0.0062f * initMeshScaleX;
		//
		labObj.labRongQi.HRStep[2, 0] = 0.004f * initMeshScaleY;
		labObj.labRongQi.HRStep[2, 1] = 0.0075f * initMeshScaleX;
		//
		labObj.labRongQi.HRStep[3, 0] = 0.005f * initMeshScaleY;
		labObj.labRongQi.HRStep[3, 1] = 0.0085f * initMeshScaleX;
		//
		labObj.labRongQi.HRStep[4, 0] = 0.006f * initMeshScaleY;
		labObj.labRongQi.HRStep[4, 1] = 0.00935f * initMeshScaleX;
		//
		labObj.labRongQi.HRStep[5, 0] = 0.007f * initMeshScaleY;
		labObj.labRongQi.HRStep[5, 1] = 0.01f * initMeshScaleX;
		//
		labObj.labRongQi.HRStep[6, 0] = 0.008f * initMeshScaleY;
		labObj.labRongQi.HRStep[6, 1] = 0.0106f * initMeshScaleX;
		//
		labObj.labRongQi.HRStep[7, 0] = 0.009f * initMeshScaleY;
		labObj.labRongQi.HRStep[7, 1] = 0.0111f * initMeshScaleX;
		//
		labObj.labRongQi.HRStep[8, 0] = 0.01f * initMeshScaleY;
		labObj.labRongQi.HRStep[8, 1] = 0.0113f * initMeshScaleX;
		//
		labObj.labRongQi.HRStep[9, 0] = 0.1991f * initMeshScaleY;
		labObj.labRongQi.HRStep[9, 1] = 0.0113f * initMeshScaleX;

		labObj.labRongQi.CreatInitMesh(true, true, true);

		// Two rows mapping a height to a volume: 0 at 0.001 and 98 × initmlScale at 0.198. For the
		// 103Ml tube the top value is 98 × 0.512 = 50.176.
		labObj.labRongQi.HVCount = 2;
		labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
		labObj.labRongQi.HVStep[0, 0] = 0.001f * initMeshScaleY;
		labObj.labRongQi.HVStep[0, 1] = 0;
		//
		labObj.labRongQi.HVStep[1, 0] = 0.198f * initMeshScaleY;
		labObj.labRongQi.HVStep[1, 1] = 98 * initmlScale;

		// Six rows of angle against a volume scaled by initmlScale: 90° with 0, down to 30° with
		// 98 × initmlScale; the third column is always 0.
		labObj.labRongQi.QDCount = 6;
		labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
		labObj.labRongQi.QDStep[0, 0] = 90;
		labObj.labRongQi.QDStep[0, 1] = 0;
		labObj.labRongQi.QDStep[0, 2] = 0;
		//
		labObj.labRongQi.QDStep[1, 0] = 85;
		labObj.labRongQi.QDStep[1, 1] = 30 * initmlScale;
		labObj.labRongQi.QDStep[1, 2] = 0;
		//
		labObj.labRongQi.QDStep[2, 0] = 80;
		labObj.labRongQi.QDStep[2, 1] = 60 * initmlScale;
		labObj.labRongQi.QDStep[2, 2] = 0;
		//
		labObj.labRongQi.QDStep[3, 0] = 75;
		labObj.labRongQi.QDStep[3, 1] = 80 * initmlScale;
		labObj.labRongQi.QDStep[3, 2] = 0;
		//
		labObj.labRongQi.QDStep[4, 0] = 70;
		labObj.labRongQi.QDStep[4, 1] = 90 * initmlScale;
		labObj.labRongQi.QDStep[4, 2] = 0;
		//
		labObj.labRongQi.QDStep[5, 0] = 30;
		labObj.labRongQi.QDStep[5, 1] = 98 * initmlScale;
		labObj.labRongQi.QDStep[5, 2] = 0;
		
		// Three symmetric rows: -95.1 with +0.0115 width, 0 with 0, and 95.1 with -0.0115 width.
		labObj.labRongQi.QDSolidCount = 3;
		labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
		labObj.labRongQi.QDSolidStep[0, 0] = -95.1f;
		labObj.labRongQi.QDSolidStep[0, 1] = 0.0115f * initMeshScaleX;
		//
		labObj.labRongQi.QDSolidStep[1, 0] = 0;
		labObj.labRongQi.QDSolidStep[1, 1] = 0;
		//
		labObj.labRongQi.QDSolidStep[2, 0] = 95.1f;
		labObj.labRongQi.QDSolidStep[2, 1] = -0.0115f * initMeshScaleX;

		// The rim point sits at x -0.0111 and height 0.1991 before scaling; Update uses half its y
		// as the pivot when forcing the container upside down.
		labObj.labRongQi.talmeRelPoint = new Vector2(-0.0111f * initMeshScaleX, 0.1991f * initMeshScaleY);
		labObj.labRongQi.yBottomQD = 0.002f * initMeshScaleY;
		labObj.labRongQi.maxHeightQD = 0.25f * initMeshScaleY;
		labObj.labRongQi.SQXb2 = 0.2f;
		labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScaleY, 0);
		labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.1988f * initMeshScaleY, 0);
		labObj.labRongQi.daoGuanAxisR = 0.009f * initMeshScaleX;
		// Maximum volume is the last HVStep volume times 1e-6, e.g. 50.176 × 1e-6 ≈ 5.02e-5 for
		// the 103Ml tube. initGasDX is called only after it is set.
		labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-6f;
		LabRongQi.initGasDX(labObj.chemContainer);

		labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.001f, 0);
		labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.001f, 0);
		labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.01f, 0);
		labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.01f, 0);

		// Each system's emission and shape modules are stored next to it so the draw code can
		// change them later, and each system starts stopped.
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
		#endregion

		// Reapplies the pose recorded in Awake. Rotation is reset to identity before Rotate so the
		// stored Euler angles are applied from zero.
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		if (labObj.isRigidbody)
		{
			// Assumes a Rigidbody exists because isRigidbody is set true in Awake.
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}
		// Clamps the pose into the limits and then refreshes the link anchors before the first
		// Update call.
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);

		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Update();
	}

	/// <summary>
	/// Only colliders on the chemObjectL layer are tracked; each enter appends one entry, so the
	/// same object can be listed twice.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer("chemObjectL"))
		{
			labObj.gmeLinkByColliders.Add(other.gameObject);
		}
	}
	
	private void OnTriggerExit(Collider other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer("chemObjectL"))
		{
			// Removes only the first matching entry and stops, so each exit undoes exactly one
			// enter.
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
	/// Runs after Update has drawn the contents, so the four particle systems are adjusted from
	/// this frame's state. Each is passed with its own object's local position; the two bubble
	/// systems use mode 0 and the two precipitation systems use 1 and 2.
	/// </summary>
	private void LateUpdate()
	{
		LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
	}
	
	private void Update()
	{
		// This reads isMiFeng as left by the previous frame, because the flag is cleared and
		// rebuilt further down.
		if (labObj.chemContainer.isMiFeng)
		{
			labObj.chemContainer.isCanBeSendYaoPin = false;
		}
		else
		{
			labObj.chemContainer.isCanBeSendYaoPin = true;
		}

		// When inverted the lowest allowed y is raised by 0.145, or by 0.168 if something is
		// linked to the container, so it stays above the desktop.
		if (labObj.labRongQi.isDaoZhi)
		{
			if (labObj.linkedBys.Count > 0)
			{
				labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y + 0.168f, Lab3D.labScene.desktopMin.z + halfR);
			}
			else
			{
				labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y + 0.145f, Lab3D.labScene.desktopMin.z + halfR);
			}
		}
		else
		{
			labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
		}

		//获取连接物品数据
		labObj.chemContainer.isMiFeng = false;
		for (int n = 0; n < labObj.linkedBys.Count; n++)
		{
			LabObject ll = Lab3D.FindLabObjectByGuid(labObj.linkedBys[n].linkByGuid);
			if (ll.name.StartsWith("zl_CaoCai") && ll.linkedBys.Count > 0)
			{
				if (Vector3.Distance(linkByCenterShiGuanKou.transform.position, ll.gmeObj.transform.position) < 0.001f)
				{
					labObj.chemContainer.isMiFeng = true;
				}
				break;
			}
			if (ll.name.StartsWith("zl_YaoCai"))
			{
				labObj.chemContainer.isMiFeng = true;
			}
		}

		if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
		{
			labObj.linkToPropertys[0].isEnable = false;
		}

		// With menu auto-control, item 1 is disabled while inverted, and item 2 is disabled unless
		// the container is inverted or isTalmeRel is set; hidden items stay hidden.
		if (labObj.isMenuEnable && labObj.isMenuAutoControl)
		{
			if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
				if (labObj.labRongQi.isDaoZhi)
				{
					labObj.labMenu.iMenuState[1] = 0;
				}
			}
			if (labObj.labMenu.iMenuState[2] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
				if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
				{
					labObj.labMenu.iMenuState[2] = 0;
				}
			}
		}

		// When inverted and not shaking, and forceDeg is more than 1 away from 180, the container
		// is turned to exactly 180° about world z around a pivot at half the rim height. It first
		// rotates back to zero around that pivot, then resets the rotation and turns 180. forceDeg
		// becomes 180, so this runs once per inversion.
		if (labObj.labRongQi.isTalmeRel)
		{
			labObj.labRongQi.isForceDeg = false;
			labObj.labRongQi.forceDeg = 180;
		}
		else if (!labObj.labRongQi.isZhenDang && labObj.labRongQi.isDaoZhi && Mathf.Abs(labObj.labRongQi.forceDeg - 180) > 1)
		{
			labObj.labRongQi.isForceDeg = true;
			labObj.labRongQi.forceDeg = 180;
			Vector3 p2 = base.gameObject.transform.TransformPoint(new Vector3(0, labObj.labRongQi.talmeRelPoint.y / 2 - 0.0006f, 0));
			labObj.gmeObj.transform.RotateAround(p2, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);//归0
			labObj.gmeObj.transform.rotation = Quaternion.identity;
			labObj.gmeObj.transform.RotateAround(p2, Vector3.forward, labObj.labRongQi.forceDeg);
		}

		// While inverted, gas always drains. Liquids, solids, powders and granules also drain
		// unless the container is sealed or isDaoZhiAndInWater is set. Draining zeroes the amounts
		// at that index but leaves the entry in yp.
		if (labObj.labRongQi.isDaoZhi)
		{
			for (int f = 0; f < labObj.chemContainer.yp.Count; f++)
			{
				string wutai = labObj.chemContainer.yp[f].wutai;
				if (wutai.StartsWith("Gas")
					|| (!labObj.chemContainer.isMiFeng && !labObj.labRongQi.isDaoZhiAndInWater
						&& (wutai.StartsWith("Liquid") || wutai.StartsWith("Solid") || wutai.StartsWith("Powder") || wutai.StartsWith("Granule"))))
				{
					labObj.chemContainer.yp_zhiliang[f] = 0;
					labObj.chemContainer.yp_tiji[f] = 0;
					labObj.chemContainer.yp_mol[f] = 0;
					labObj.chemContainer.yp_zhiliang_bl[f] = "";
					labObj.chemContainer.yp_mol_bl[f] = "";
					labObj.chemContainer.iType[f] = 0;
					labObj.chemContainer.chendian_mol[f] = 0;
					labObj.chemContainer.chendian_mol_add[f] = 0;
					labObj.chemContainer.chendian_mol_reduce[f] = 0;
				}
			}

			// All link-to entries except type "å" are switched off while inverted.
			foreach (Lab3D.LinkToProperty lp in labObj.linkToPropertys)
			{
				if (lp.linkType != "å")
				{
					lp.isEnable = false;
				}
			}
		}
		else
		{
			foreach (Lab3D.LinkToProperty lp in labObj.linkToPropertys)
			{
				lp.isEnable = true;
			}
		}

		// Liquid is cleared only when forceDeg is exactly -95, isTalmeRel is off and nothing is
		// linked to the container.
		if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.forceDeg == -95 && labObj.linkedBys.Count == 0)
		{
			labObj.chemContainer.ClearLiquid();
		}

		// Drawing runs after the content changes above, so a drained container shows empty in the
		// same frame. Steam is drawn only while unsealed.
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
		labObj.labRongQi.DealTalmeRel(labObj, 0);
		labObj.labRongQi.DealYiChu(labObj);

		// While this object is selected (layer chemObjectL) and the mouse is down, physics is
		// paused so it follows the pointer. Otherwise the configured gravity and kinematic flags
		// return, and only vertical velocity is kept.
		if (base.gameObject.layer == LayerMask.NameToLayer("chemObjectL") && Lab3D.mouseState == MouseState.MouseDown)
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

		// Shadows are on when always-show is set or the object is selected, and off otherwise.
		if (Lab3D.isAlwaysShowShadow)
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
		}
		else if (base.gameObject.layer == LayerMask.NameToLayer("chemObjectL"))
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
		}
		else
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		}

		// A shake starts only when the container is free: nothing linked to it, and no link-tos
		// other than a single "å" one. If it is not free, the request is dropped, and a warning
		// appears if the first linked object is zl_YaoCai.
		if (labObj.labRongQi.isZhenDang && !isShaking)
		{
			if (labObj.linkedBys.Count == 0
				&& (labObj.linkedTos.Count == 0 || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == "å")))
			{
				// The pivot height comes from the leading digits mlType.Substring picks; for
				// "103Ml" the length is 5, Min(2, 3) is 2, so "10" gives 0.075.
				backupPosition = base.gameObject.transform.position;
				backupeulerAngles = base.gameObject.transform.eulerAngles;
				// The pivot height is the first two characters of mlType ("3" for "3Ml") times 0.0075. For "60Ml"
				// that gives 60 × 0.0075 = 0.45 above the tube.
				Vector3 shakePosition = base.gameObject.transform.position + new Vector3(0, float.Parse(mlType.Substring(0, Mathf.Min(2, mlType.Length - 2)), CultureInfo.InvariantCulture) * 0.0075f, 0);
				gmeShake = Instantiate(Resources.Load("Prefabs/Shake"), shakePosition, Quaternion.identity) as GameObject;
				base.gameObject.transform.parent = gmeShake.transform;
				isShaking = true;
				startTimeZD = UnityEngine.Time.time;
			}
			else
			{
				labObj.labRongQi.isZhenDang = false;
				isShaking = false;
				if (labObj.linkedBys.Count > 0 && labObj.linkedBys[0].linkByNameSW == "zl_YaoCai")
				{
					WaringMessage._instance.ShowWarningMesssage(hint, 0, 3f);
				}
			}
		}

		// When lifeTimeZD has passed, the saved pose is restored and the pivot destroyed. Until
		// then the angle swings between minRadZD and maxRadZD at speedZD degrees per second,
		// reversing at each end. Values above 180 are negated so the angle stays in the signed
		// range.
		if (isShaking)
		{
			if (UnityEngine.Time.time - startTimeZD > labObj.labRongQi.lifeTimeZD)
			{
				isShaking = false;
				base.gameObject.transform.position = backupPosition;
				base.gameObject.transform.eulerAngles = backupeulerAngles;
				Destroy(gmeShake);
				labObj.labRongQi.isZhenDang = false;
			}
			else
			{
				base.gameObject.transform.parent = gmeShake.transform;
				if (labObj.labRongQi.boolZD)
				{
					if (labObj.labRongQi.currentRadZD > 180)
					{
						labObj.labRongQi.currentRadZD = -labObj.labRongQi.currentRadZD;
					}

					if (labObj.labRongQi.currentRadZD < labObj.labRongQi.maxRadZD)
					{
						labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * UnityEngine.Time.deltaTime;
					}
					else
					{
						labObj.labRongQi.boolZD = false;
						labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * UnityEngine.Time.deltaTime;
					}
				}
				else
				{
					if (labObj.labRongQi.currentRadZD > labObj.labRongQi.minRadZD)
					{
						labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * UnityEngine.Time.deltaTime;
					}
					else
					{
						labObj.labRongQi.boolZD = true;
						labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * UnityEngine.Time.deltaTime;
					}
				}
				// The pivot is rotated while the container is its child, which swings the
				// container along the arc. Its local angles are then zeroed so it takes the
				// pivot's tilt, and it is unparented with that world pose kept.
				gmeShake.transform.eulerAngles = new Vector3(0, 0, labObj.labRongQi.currentRadZD);

				base.gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
				base.gameObject.transform.parent = null;
			}
		}

		// During a pour (isTalmeRel) or a shake, every link-by entry and every non-"å" link-to
		// entry is disabled. Otherwise link-bys come back, and link-tos come back only when
		// upright, with entry 0 again subject to intDates[0].
		if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
		{
			foreach (Lab3D.LinkByProperty lb in labObj.linkByPropertys)
			{
				lb.isEnable = false;
			}

			foreach (Lab3D.LinkToProperty lp in labObj.linkToPropertys)
			{
				if (lp.linkType != "å")
				{
					lp.isEnable = false;
				}
			}
		}
		else
		{
			foreach (Lab3D.LinkByProperty lb in labObj.linkByPropertys)
			{
				lb.isEnable = true;
			}

			if (!labObj.labRongQi.isDaoZhi)
			{
				foreach (Lab3D.LinkToProperty lp in labObj.linkToPropertys)
				{
					lp.isEnable = true;
				}
				if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
				{
					labObj.linkToPropertys[0].isEnable = false;
				}
			}
		}

		// The anchors are refreshed before snapping so the link logic sees the current pose. They
		// are refreshed again after snapping and clamping, because both can move the object.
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
	/// Both link-by entries share the mouth anchor; only the first assignment is guarded against a
	/// missing anchor.
	/// </summary>
	public void UpdateLinkByPropertys()
	{
		if (linkByCenterShiGuanKou != null)
		{
			labObj.linkByPropertys[0].position = linkByCenterShiGuanKou.transform.position;
		}

		labObj.linkByPropertys[1].position = linkByCenterShiGuanKou.transform.position;
	}
	
	/// <summary>
	/// Indexes 0 to 4 must exist in linkToPropertys; each entry follows the anchor its link type
	/// attaches to.
	/// </summary>
	public void UpdateLinkToPropertys()
	{
		labObj.linkToPropertys[0].position = linkToCenter.transform.position;
		labObj.linkToPropertys[1].position = linkToCenter.transform.position;
		labObj.linkToPropertys[2].position = gameObject.transform.position;
		labObj.linkToPropertys[3].position = hitPoint.transform.position;
		labObj.linkToPropertys[4].position = linkToCenter.transform.position;
	}
	
	/// <summary>
	/// Moves the object onto whatever it is linked to, except while it is being dragged. For a
	/// non-"å" link it turns kinematic and snaps. A "ㄇ" link goes to the target plus the stored
	/// offset. Otherwise, when upright, LinkToCenter lands on target plus offset, and when tilted,
	/// hitPoint lands on the target.
	/// </summary>
	public void UpdateTransFormForLink()
	{
		if (gameObject.layer == LayerMask.NameToLayer("chemObjectL") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}

		foreach (Lab3D.LinkedTo lt in labObj.linkedTos)
		{
			if (lt.linkType != "å")
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;

				if (lt.linkType == "ㄇ")
				{
					labObj.gmeObj.transform.position = lt.linkByProperty.position + lt.relativePosition;
					continue;
				}

				if (labObj.gmeObj.transform.eulerAngles == Vector3.zero)
				{
					labObj.gmeObj.transform.position = lt.linkByProperty.position + lt.relativePosition - base.gameObject.transform.TransformVector(linkToCenter.transform.localPosition);
				}
				else
				{
					labObj.gmeObj.transform.position = lt.linkByProperty.position - base.gameObject.transform.TransformVector(hitPoint.transform.localPosition);
				}

				// The target's rotation is copied only when the z angles differ by more than 1°,
				// so small differences do not keep resetting the pose.
				Vector3 v = Lab3D.FindLabObjectByGuid(lt.guid).gmeObj.transform.eulerAngles;
				if (Mathf.Abs(v.z - base.transform.eulerAngles.z) > 1)
				{
					labObj.gmeObj.transform.eulerAngles = v;
				}
			}
			else if (labObj.gmeObj.layer == LayerMask.NameToLayer("chemObjectL") || labObj.linkedTos.Count == 1)
			{
				if (Lab3D.FindLabObjectByGuid(lt.guid) != null)
				{
					GameObject gmeTar = Lab3D.FindLabObjectByGuid(lt.guid).gmeObj;
					labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeTar.transform.position.z);
				}
			}
		}
	}
}
