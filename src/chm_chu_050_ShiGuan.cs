/*
 * Turns a scene object into one of six sized chemistry-container lab objects and drives it each
 * frame. Awake picks the size variant from the name prefix, renumbers the object, and builds and
 * registers a LabObjectChem with movement limits, link rules and a ten-item menu. Start fills
 * labObj.labRongQi with shape tables scaled to the body, wires four particle systems, restores the
 * saved transform and runs Update once. Each Update recomputes sealing, menu states and the forced
 * tilt, redraws contents, runs an optional shake through a temporary parent, and re-syncs link
 * marker positions around Lab3D.UpdateLinkTos and the position fixes. Awake must run first because
 * Start reads labObj and the scale factors Awake computes.
 */
using UnityEngine;

public partial class chm_chu_050_ShiGuan : MonoBehaviour
{
	/// <summary>
	/// Its localScale drives initMeshScaleX/Y, and Update switches its renderer's shadow mode every
	/// frame.
	/// </summary>
	private GameObject gmeBody;//试管(底座不包括）

	/// <summary>
	/// Its world position is copied into linkToPropertys 0, 1 and 3, and its local offset is
	/// subtracted when snapping to non-ideal links.
	/// </summary>
	private GameObject linkToCenter;//连接到的标记物——中心
	/// <summary>
	/// Its position feeds linkByPropertys[0], and a linked object within 0.001 of it marks the
	/// contents as sealed.
	/// </summary>
	private GameObject linkByCenterShiGuanKou;//处于另外对象中，连接的标记物——中心

	/// <summary>
	/// Exists only while shaking: it is instantiated when a shake starts and destroyed when it
	/// ends.
	/// </summary>
	private GameObject gmeShake;//抖动的父物体
	//液体
	private GameObject gmeLiquidMesh;//液体,水
	/// <summary>
	/// Ratio of the body's x scale to 0.024, so an x scale of 0.048 gives 2 and doubles every
	/// horizontal size in the Start tables.
	/// </summary>
	private float initMeshScaleX;
	private float initMeshScaleY;
	/// <summary>
	/// fml divided by 98.125, so variant 06 gives 1 and variant 01 gives 6.28 / 98.125 = 0.064.
	/// </summary>
	private float initmlScale;
	//气液界面
	private GameObject gmeGasMesh;//气液界面
	//固体
	private GameObject gmeSolidMesh;
	private GameObject gmeSolidMeshFenMo;
	/// <summary>
	/// Filled in Awake from children named _KeLiMesh_0 through _KeLiMesh_9 and passed by ref to
	/// DrawAll.
	/// </summary>
	private GameObject[] gmeSolidMeshKeLi = new GameObject[10];
	//气泡
	private GameObject gmePSQiPaoTypeA;//气泡，固体
	private GameObject gmePSQiPaoTypeB;//气泡，液体，水
	/// <summary>
	/// Start calls Stop on it without checking, so it has to be assigned before Start runs.
	/// </summary>
	public ParticleSystem psParticleSteam;//生成的水蒸气
	//沉淀
	private GameObject gmePSChenDianTypeA;//沉淀，固体
	private GameObject gmePSChenDianTypeB;//沉淀，液体，水

	private LabObjectChem labObj;

	/// <summary>
	/// Two-character variant code "01" to "06" taken from the name prefix; it stays null if no
	/// prefix matches, so the switch in Awake logs an error.
	/// </summary>
	private string mlType;
	/// <summary>
	/// Per-variant figure that is read only to derive initmlScale.
	/// </summary>
	private float fml;
	/// <summary>
	/// Inset kept from the desktop edges in x and z; every variant sets 0.03.
	/// </summary>
	private float halfR;//试管的半径的一半

	//左右振荡
	private float startTimeZD;
	/// <summary>
	/// True from creating gmeShake until the shake time runs out; it stops a second shake from
	/// starting on top of one that is running.
	/// </summary>
	private bool isShaking;
	/// <summary>
	/// Pose captured when a shake starts and restored exactly when it ends.
	/// </summary>
	private Vector3 backupPosition, backupeulerAngles;
	/// <summary>
	/// Counter value this instance was named with, reused by Start for the localized display name.
	/// </summary>
	private int number;

	/// <summary>
	/// Builds and registers the lab object; every child lookup here matches by name prefix.
	/// </summary>
	void Awake()
	{
		gmeBody = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "_shigunkuang_050");
		gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "_PSQiPaoTypeA");
		gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "_PSQiPaoTypeB");
		gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "_PSChenDianTypeA");
		gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "_PSChenDianTypeB");
		linkToCenter = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "chm_chu_050_ShiGuan_Body2");
		linkByCenterShiGuanKou = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "chm_chu_050_ShiGuan_Body3");

		// The name is rebuilt with the same prefix plus Lab3D.ObjNameNO, and the postfix increment
		// then bumps the counter, so with ObjNameNO = 7 the name ends in _7, the counter becomes
		// 8, and lines below use ObjNameNO - 1 to recover 7.
		if (this.name.StartsWith("chm_chu_050_ShiGuan_01_"))
		{
			mlType = "01";
			fml = 6.28f;
			this.name = "chm_chu_050_ShiGuan_01_" + Lab3D.ObjNameNO++;
		}
		else if (this.name.StartsWith("chm_chu_050_ShiGuan_02_"))
		{
			mlType = "02";
			fml = 10.85f;
			this.name = "chm_chu_050_ShiGuan_02_" + Lab3D.ObjNameNO++;
		}
		else if (this.name.StartsWith("chm_chu_050_ShiGuan_03_"))
		{
			mlType = "03";
			fml = 21.2f;
			this.name = "chm_chu_050_ShiGuan_03_" + Lab3D.ObjNameNO++;
		}
		else if (this.name.StartsWith("chm_chu_050_ShiGuan_04_"))
		{
			mlType = "04";
			fml = 36.6f;
			this.name = "chm_chu_050_ShiGuan_04_" + Lab3D.ObjNameNO++;
		}
		else if (this.name.StartsWith("chm_chu_050_ShiGuan_05_"))
		{
			mlType = "05";
			fml = 50.24f;
			this.name = "chm_chu_050_ShiGuan_05_" + Lab3D.ObjNameNO++;
		}
		else if (this.name.StartsWith("chm_chu_050_ShiGuan_06_"))
		{
			mlType = "06";
			fml = 98.125f;
			this.name = "chm_chu_050_ShiGuan_06_" + Lab3D.ObjNameNO++;
		}

		gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "_LiquidMesh");
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "_GasMesh");

		// Computed before any table or menu position that depends on them, so gmeBody has to be
		// found by this point.
		initMeshScaleX = gmeBody.transform.localScale.x / 0.024f;
		initMeshScaleY = gmeBody.transform.localScale.y / 0.02146f;
		initmlScale = fml / 98.125f;

		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "_SolidMesh");
		gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "_FenMoMesh");
		for (int i = 0; i < 10; i++)
		{
			gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "_KeLiMesh_" + i);
		}

		// labObj is the shared state the rest of the class and Lab3D operate on; the
		// back-reference below lets its chemContainer reach it.
		labObj = new LabObjectChem();

		labObj.gmeObj = this.gameObject;
		labObj.name = this.name;
		labObj.showName = "chm_chu_050_ShiGuan" + (Lab3D.ObjNameNO - 1);
		number = Lab3D.ObjNameNO - 1;
		labObj.parentName = "";
		labObj.chemContainer.labObj = labObj;

		// Stays 0 when mlType matches no case, which makes the link setup below skip its vertical
		// ranges.
		float linkRangeY = 0;
		switch (mlType)
		{
			case "01":
				labObj.prefabName = "chm_chu_050_ShiGuan_01";
				labObj.type = "050_PSO_HuaXue_ShiGuan_01";
				halfR = 0.03f;
				linkRangeY = 0.04f;
				break;
			case "02":
				labObj.prefabName = "chm_chu_050_ShiGuan_02";
				labObj.type = "050_PSO_HuaXue_ShiGuan_02";
				halfR = 0.03f;
				linkRangeY = 0.048f;
				break;
			case "03":
				labObj.prefabName = "chm_chu_050_ShiGuan_03";
				labObj.type = "050_PSO_HuaXue_ShiGuan_03";
				halfR = 0.03f;
				linkRangeY = 0.06f;
				break;
			case "04":
				labObj.prefabName = "chm_chu_050_ShiGuan_04";
				labObj.type = "050_PSO_HuaXue_ShiGuan_04";
				halfR = 0.03f;
				linkRangeY = 0.072f;
				break;
			case "05":
				labObj.prefabName = "chm_chu_050_ShiGuan_05";
				labObj.type = "050_PSO_HuaXue_ShiGuan_05";
				halfR = 0.03f;
				linkRangeY = 0.08f;
				break;
			case "06":
				labObj.prefabName = "chm_chu_050_ShiGuan_06";
				labObj.type = "050_PSO_HuaXue_ShiGuan_06";
				halfR = 0.03f;
				linkRangeY = 0.1f;
				break;
			default:
				UnityEngine.Debug.LogError("pso_zhengming_wu");
				break;
		}

		// Captured here and re-applied in Start, so the pose at Awake is the one the object starts
		// from.
		labObj.position0 = this.transform.position;
		labObj.eulerAngles0 = this.transform.eulerAngles;
		labObj.scale0 = this.transform.localScale;

		labObj.isCastShadows = true;
		// Rigidbody without gravity and non-kinematic; Start and Update push these flags onto the
		// component, and mass falls back to 1 when no Rigidbody exists.
		labObj.isRigidbody = true;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;

		Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
		if (rigidbody != null)
		{
			labObj.mass = rigidbody.mass;
		}
		else
		{
			labObj.mass = 1;
		}

		// Position is bounded to the desktop box shrunk by halfR in x and z; x and y rotation,
		// velocity and angular velocity use LIMIT_FIXED with zero vectors, while z rotation is
		// LIMIT_NONE, leaving room for the tilt Update applies about Vector3.forward.
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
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

		#region 联动

		// Accepts at most one incoming link at the Body3 marker, in a box from 0.3 below it up to
		// it and 0.02 to each side; UpdateLinkByPropertys keeps its position on that marker.
		Lab3D.LinkByProperty linkByPropertyA = new Lab3D.LinkByProperty();
		linkByPropertyA.linkType = "连接的类型是碰撞时";
		linkByPropertyA.linkNameSW = "chm_chu_050_ShiGuan_Body3";
		linkByPropertyA.maxLinkCount = 1;
		linkByPropertyA.rangeMin = new Vector3(-0.02f, -0.3f, -0.02f);
		linkByPropertyA.rangeMax = new Vector3(0.02f, 0, 0.02f);
		labObj.linkByPropertys.Add(linkByPropertyA);

		// Index 0 in linkToPropertys; Update disables it whenever intDates[0] is neither 0 nor
		// 180.
		Lab3D.LinkToProperty linkToPropertyC = new Lab3D.LinkToProperty();
		linkToPropertyC.linkType = "使用连接标记距离";
		linkToPropertyC.linkNameSW = "chm_chu_050_ShiGuan_Body2";
		linkToPropertyC.position = this.gameObject.transform.position;
		linkToPropertyC.yRevType = Lab3D.RevType.HuaDong;
		// The slide range on y is symmetric, and both rangeMin/rangeMax and their underscore twins
		// are set together; variant 03 gives -0.06 to 0.06.
		if (linkRangeY > 0)
		{
			linkToPropertyC.rangeMin.y = -linkRangeY;
			linkToPropertyC.rangeMax.y = linkRangeY;
			linkToPropertyC._rangeMin.y = -linkRangeY;
			linkToPropertyC._rangeMax.y = linkRangeY;
		}
		linkToPropertyC.ryRevType = 1;
		linkToPropertyC.ry = 0;
		linkToPropertyC.isCheckByColliderTrigger = true;
		labObj.linkToPropertys.Add(linkToPropertyC);

		// Index 1, identical to index 0 except for its linkType.
		Lab3D.LinkToProperty linkToPropertyF = new Lab3D.LinkToProperty();
		linkToPropertyF.linkType = "使用连接标记角度";
		linkToPropertyF.linkNameSW = "chm_chu_050_ShiGuan_Body2";
		linkToPropertyF.position = this.gameObject.transform.position;
		linkToPropertyF.yRevType = Lab3D.RevType.HuaDong;
		if (linkRangeY > 0)
		{
			linkToPropertyF.rangeMin.y = -linkRangeY;
			linkToPropertyF.rangeMax.y = linkRangeY;
			linkToPropertyF._rangeMin.y = -linkRangeY;
			linkToPropertyF._rangeMax.y = linkRangeY;
		}
		linkToPropertyF.ryRevType = 1;
		linkToPropertyF.ry = 0;
		linkToPropertyF.isCheckByColliderTrigger = true;
		labObj.linkToPropertys.Add(linkToPropertyF);

		// Index 2 targets a different marker and has its position tied to the object's own origin
		// rather than linkToCenter.
		Lab3D.LinkToProperty linkToPropertyG = new Lab3D.LinkToProperty();
		linkToPropertyG.linkType = "使用连接标记角度方向";
		linkToPropertyG.linkNameSW = "chm_chu_050__shuijia_Body3";
		linkToPropertyG.position = this.gameObject.transform.position;
		linkToPropertyG.xRevType = Lab3D.RevType.DingDian;
		linkToPropertyG.yRevType = Lab3D.RevType.DingDian;
		linkToPropertyG.zRevType = Lab3D.RevType.DingDian;
		linkToPropertyG.rangeMin = new Vector3(0, 0, 0);
		linkToPropertyG.isCheckByColliderTrigger = false;
		labObj.linkToPropertys.Add(linkToPropertyG);

		// UpdateLinkToPropertys writes index 3, one past the three entries added above, so the
		// list needs a fourth entry by the time Start runs.
		Lab3D.AddTCBoxA(labObj, "chm_chu_050_ShiGuan_Body2");
		// intDates[0] holds the requested tilt: Update snaps the object to it when it is 0, -45 or
		// -95, and any value other than 0 or 180 disables link 0.
		labObj.intDates.Add(0);

		#endregion 联动

		labObj.isMenuEnable = true;

		labObj.labMenu = new LabMenu();
		// The menu offset grows with the body's x scale, so a ratio of 2 gives (60, 60, 0).
		labObj.labMenu.menuPosition = new Vector3(30 * initMeshScaleX, 30 * initMeshScaleX, 0);//设置需要升高的倍数
		labObj.labMenu.iCount = 10;
		labObj.labMenu.strMenu = new string[10];
		labObj.labMenu.iMenuState = new int[10];

		// Items 0 to 2 start enabled and are recomputed by Update; items 3 to 9 get state 2, and
		// Update never touches them.
		labObj.labMenu.strMenu[0] = "DH_03_operation";
		labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu[1] = "chong";
		labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu[2] = "DH_ZD";
		labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu[3] = "DH_003_gunjun";
		labObj.labMenu.iMenuState[3] = 2;
		labObj.labMenu.strMenu[4] = "DH_003_waiguan";
		labObj.labMenu.iMenuState[4] = 2;
		labObj.labMenu.strMenu[5] = "DH_003_yaobang";
		labObj.labMenu.iMenuState[5] = 2;
		labObj.labMenu.strMenu[6] = "DH_03_buqi";
		labObj.labMenu.iMenuState[6] = 2;
		labObj.labMenu.strMenu[7] = "DH_03_zhushe";
		labObj.labMenu.iMenuState[7] = 2;
		labObj.labMenu.strMenu[8] = "DH_053_ganrao";
		labObj.labMenu.iMenuState[8] = 2;
		labObj.labMenu.strMenu[9] = "DH_03_qingzou";
		labObj.labMenu.iMenuState[9] = 2;

		labObj.settingDialogName = "049_Dlg_ShiGuan";

		// Registering last means Lab3D only sees the object once every field above is set.
		Lab3D.labObjs.Add(labObj);
	}

	/// <summary>
	/// Finishes setup that needs localized text and the body scale, then runs one Update so the
	/// first frame already shows correct contents.
	/// </summary>
	void Start()
	{
		// Replaces the counter-only showName from Awake with the localized base name plus the same
		// number.
		labObj.showName = Lab3D.languagesDic["chm_chu_050_ShiGuan"] + number;

		psParticleSteam.Stop();

		#region 缜密效果

		{
			// Ten rows where column 0 is scaled by the y ratio and column 1 by the x ratio; with
			// initMeshScaleX = 2, row 0 column 1 becomes 0.0062.
			labObj.labRongQi.HRCount = 10;
			labObj.labRongQi.degStep = 3f;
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

			// Called once the HRStep table is complete; the HV, QD and solid tables are filled
			// after it.
			labObj.labRongQi.CreatInitMesh(true, true, true);

			// The last HVStep row pairs the top height with 98 * initmlScale, giving 98 for
			// variant 06 and about 6.27 for variant 01.
			labObj.labRongQi.HVCount = 2;
			labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
			labObj.labRongQi.HVStep[0, 0] = 0.001f * initMeshScaleY;
			labObj.labRongQi.HVStep[0, 1] = 0;
			labObj.labRongQi.HVStep[1, 0] = 0.198f * initMeshScaleY;
			labObj.labRongQi.HVStep[1, 1] = 98 * initmlScale;

			// Six rows whose first column falls from 90 to 30 and whose second column is scaled by
			// initmlScale, so all variants share the angles but not the amounts.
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

			// Symmetric rows: ±95.1 paired with offsets of opposite sign, with a zero row between
			// them.
			labObj.labRongQi.QDSolidCount = 3;
			labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
			labObj.labRongQi.QDSolidStep[0, 0] = -95.1f;
			labObj.labRongQi.QDSolidStep[0, 1] = 0.0115f * initMeshScaleX;
			labObj.labRongQi.QDSolidStep[1, 0] = 0;
			labObj.labRongQi.QDSolidStep[1, 1] = 0;
			labObj.labRongQi.QDSolidStep[2, 0] = 95.1f;
			labObj.labRongQi.QDSolidStep[2, 1] = -0.0115f * initMeshScaleX;

			// Its y value also sets the pivot height for the tilt in Update, which rotates about
			// half of it.
			labObj.labRongQi.talmeRelPoint = new Vector2(-0.0111f * initMeshScaleX, 0.1991f * initMeshScaleY);
			labObj.labRongQi.yBottomQD = 0.002f * initMeshScaleY;
			labObj.labRongQi.maxHeightQD = 0.25f * initMeshScaleY;
			labObj.labRongQi.SQXb2 = 0.2f;

			labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScaleY, 0);
			labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.1988f * initMeshScaleY, 0);

			//旋转轴半径
			labObj.labRongQi.daoGuanAxisR = 0.009f * initMeshScaleX;

			// Reads the last HVStep row, so HVStep must be filled first; for variant 06 this gives
			// 98 * 0.000001 = 0.000098, and initGasDX runs only after fMaxV is set.
			labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;
			LabRongQi.initGasDX(labObj.chemContainer);

			//气泡位置
			labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.001f, 0);
			labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.001f, 0);
			labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.01f, 0);
			labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.01f, 0);

			//气泡，固体
			labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
			labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
			labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
			labObj.labRongQi.psSolidQiPao.Stop();

			//气泡，液体，水
			labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
			labObj.labRongQi.emLiquidQiPao = labObj.labRongQi.psLiquidQiPao.emission;
			labObj.labRongQi.shapeLiquidQiPao = labObj.labRongQi.psLiquidQiPao.shape;
			labObj.labRongQi.psLiquidQiPao.Stop();

			//沉淀，固体
			labObj.labRongQi.psChenDianTypeA = gmePSChenDianTypeA.GetComponent<ParticleSystem>();
			labObj.labRongQi.emChenDianTypeA = labObj.labRongQi.psChenDianTypeA.emission;
			labObj.labRongQi.shapeChenDianTypeA = labObj.labRongQi.psChenDianTypeA.shape;
			labObj.labRongQi.psChenDianTypeA.Stop();

			//沉淀，液体，水
			labObj.labRongQi.psChenDianTypeB = gmePSChenDianTypeB.GetComponent<ParticleSystem>();
			labObj.labRongQi.emChenDianTypeB = labObj.labRongQi.psChenDianTypeB.emission;
			labObj.labRongQi.shapeChenDianTypeB = labObj.labRongQi.psChenDianTypeB.shape;
			labObj.labRongQi.psChenDianTypeB.Stop();
		}

		#endregion

		#region 加载原来序列化的位置等信息

		// Resetting to identity before Rotate makes the result depend only on eulerAngles0, not on
		// whatever rotation the object had.
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;

		#endregion


		// Pushes the gravity and kinematic flags chosen in Awake onto the Rigidbody.
		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}

		// Clamps to the limits and places the link markers before the direct Update call; Unity
		// still calls Update after Start in the same frame, so the first frame runs it twice.
		Lab3D.FixPosition(this.labObj);
		Lab3D.FixVelocity(this.labObj);

		UpdateLinkByPropertys();
		UpdateLinkToPropertys();

		Update();
	}

	/// <summary>
	/// Only colliders on the named layer are recorded; List.Add keeps duplicates, so each enter is
	/// matched by one removal on exit.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer("PSO012_12_CanTriggerTC"))
		{
			this.labObj.gmeLinkByColliders.Add(other.gameObject);
		}
	}

	/// <summary>
	/// Removes just the first matching entry and returns, one per exit event.
	/// </summary>
	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer("PSO012_12_CanTriggerTC"))
		{
			for (int i = 0; i < this.labObj.gmeLinkByColliders.Count; i++)
			{
				if (this.labObj.gmeLinkByColliders[i] == other.gameObject)
				{
					this.labObj.gmeLinkByColliders.RemoveAt(i);

					return;
				}
			}
		}
	}

	/// <summary>
	/// Runs after Update each frame, re-aligning the four particle systems to their own child
	/// positions; the last argument is 0 for both bubble systems and 1 or 2 for the precipitate
	/// ones.
	/// </summary>
	void LateUpdate()
	{
		LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);//气泡，固体
		LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);//气泡，液体，水
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);//沉淀，固体
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);//沉淀，液体，水
	}

	/// <summary>
	/// Steps run in a fixed order: sealing, menu, tilt, drawing, physics, shadow, shake, then link
	/// handling, because later steps read flags the earlier ones set this frame.
	/// </summary>
	void Update()
	{
		#region 密封

		// Reset every frame, so the object counts as sealed only while a qualifying linked object
		// is still in place.
		labObj.chemContainer.isMiFeng = false;
		for (int i = 0; i < labObj.linkedBys.Count; i++)
		{
			LabObject labObjLinkBy = Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid);

			// The first linker named with the BoSheF_ prefix that itself has linkers decides
			// sealing: the contents count as sealed if it sits within 0.001 of the marker, and
			// break ends the scan either way, so later linkers are not checked.
			if (labObjLinkBy.name.StartsWith("chm_chu_050_BoSheF_") && labObjLinkBy.linkedBys.Count > 0)
			{
				if (Vector3.Distance(linkByCenterShiGuanKou.transform.position, labObjLinkBy.gmeObj.transform.position) < 0.001f)
				{
					labObj.chemContainer.isMiFeng = true;
				}
				break;
			}

			// While a linked Al_ or Cu_ object's particle system is playing, psChenDianTypeA is
			// realigned to that object's particle position.
			if (labObjLinkBy.name.StartsWith("chm_chu_050_Al_") && labObjLinkBy.linkedBys.Count > 0
				&& labObjLinkBy.gmeObj.GetComponent<chm_chu_050_Al_S>().gmeParticleSystem.GetComponent<ParticleSystem>().isPlaying)
			{
				LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, labObjLinkBy.gmeObj.GetComponent<chm_chu_050_Al_S>().gmeParticleSystem.transform.localPosition, 1);
			}

			if (labObjLinkBy.name.StartsWith("chm_chu_050_Cu_") && labObjLinkBy.linkedBys.Count > 0
				&& labObjLinkBy.gmeObj.GetComponent<chm_chu_050_Cu_S>().gmeParticleSystem.GetComponent<ParticleSystem>().isPlaying)
			{
				LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, labObjLinkBy.gmeObj.GetComponent<chm_chu_050_Cu_S>().gmeParticleSystem.transform.localPosition, 1);
			}
		}

		#endregion 密封

		// Disables link 0 early so the menu and tilt code this frame already see it off; the link
		// block at the end applies the same rule again.
		if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
		{
			labObj.linkToPropertys[0].isEnable = false;
		}

		#region 菜单

		// Only items not set to Hide are recomputed; item 0 is enabled unless the object is
		// sealed, isTalmeRel or isDaoZhi is set, anything links to it, or it links to more than
		// one object or to one object by a non-ideal link.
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
				if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "理想连接")
				{
					labObj.labMenu.iMenuState[0] = 0;
				}
			}

			// Item 1 is enabled only while isDaoZhi or isTalmeRel is set.
			if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;

				if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
				{
					labObj.labMenu.iMenuState[1] = 0;
				}
			}

			// Item 2 follows the same link checks as item 0 but ignores sealing and the tilt
			// flags.
			if (labObj.labMenu.iMenuState[2] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;

				if (labObj.linkedTos.Count > 1)
				{
					labObj.labMenu.iMenuState[2] = 0;
				}
				if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "理想连接")
				{
					labObj.labMenu.iMenuState[2] = 0;
				}
			}
		}

		#endregion 菜单

		#region 倾倒

		// isTalmeRel pins forceDeg at 180 without forcing; otherwise, and only when not shaking, a
		// request of 0, -45 or -95 that differs from forceDeg by more than 1 degree snaps the
		// object, so intDates[0] = -45 with forceDeg 0 rotates once and later frames skip.
		if (labObj.labRongQi.isTalmeRel)
		{
			labObj.labRongQi.isForceDeg = false;
			labObj.labRongQi.forceDeg = 180;
		}
		else if (!labObj.labRongQi.isZhenDang)
		{
			if ((labObj.intDates[0] == 0 && Mathf.Abs(labObj.labRongQi.forceDeg - 0) > 1)
				|| (labObj.intDates[0] == -45 && Mathf.Abs(labObj.labRongQi.forceDeg - -45) > 1)
				|| (labObj.intDates[0] == -95 && Mathf.Abs(labObj.labRongQi.forceDeg - -95) > 1))
			{
				labObj.labRongQi.isForceDeg = true;//强制设置角度
				labObj.labRongQi.forceDeg = labObj.intDates[0];

				// The pivot is the world point halfway up the local y axis; undoing the current z
				// angle around it, clearing any x or y rotation, then turning by the target keeps
				// that pivot fixed.
				Vector3 center = this.gameObject.transform.TransformPoint(new Vector3(0, labObj.labRongQi.talmeRelPoint.y / 2, 0));
				this.labObj.gmeObj.transform.RotateAround(center, Vector3.forward, -this.labObj.gmeObj.transform.eulerAngles.z);
				this.labObj.gmeObj.transform.rotation = Quaternion.identity;
				this.labObj.gmeObj.transform.RotateAround(center, Vector3.forward, this.labObj.intDates[0]);
			}
		}

		// At -95 with no linkers and no isTalmeRel, the liquid is cleared on every frame this
		// holds.
		if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.forceDeg == -95 && labObj.linkedBys.Count == 0)
		{
			labObj.chemContainer.ClearLiquid();
		}

		#endregion 倾倒

		// All draw calls pass the child objects by ref, so labRongQi can replace them.
		labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);

		labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
		labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);

		// While sealed the steam system is stopped instead of being drawn.
		if (this.labObj.chemContainer.isMiFeng)//密封时不生成水蒸气
		{
			psParticleSteam.Stop();
		}
		else
		{
			labObj.labRongQi.DrawZhengQi(psParticleSteam);
		}

		labObj.labRongQi.DealTalmeRel(labObj, 0);
		labObj.labRongQi.DealYiChu(labObj);

		#region 刚体

		// While the object is on the NoTouch layer and the mouse is down, physics is paused with
		// zero velocity; otherwise the Awake flags return, the body wakes, and x and z velocity
		// are zeroed with only y kept.
		if (this.gameObject.layer == UnityEngine.LayerMask.NameToLayer("PSO012_9_NoTouch") && Lab3D.mouseState == MouseState.MouseDown)
		{
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
			}
		}
		else
		{
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
				labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
			}
		}

		#endregion 刚体

		// Shadows are on when always-show is set or the object is on the NoTouch layer, and off
		// otherwise.
		if (Lab3D.isAlwaysShowShadow)
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
		}
		else
		{
			if (this.gameObject.layer != UnityEngine.LayerMask.NameToLayer("PSO012_9_NoTouch"))
			{
				gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			}
			else
			{
				gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
			}
		}

		#region 震荡

		// A shake starts only with no linkers and at most one ideal link; the pivot is raised by
		// the variant number times 0.0075, so "04" gives 0.03. If those conditions fail, the
		// request is dropped.
		if (this.labObj.labRongQi.isZhenDang && !isShaking)//是否可以震荡
		{
			if (this.labObj.linkedBys.Count == 0
				&& (this.labObj.linkedTos.Count == 0 || (this.labObj.linkedTos.Count == 1 && this.labObj.linkedTos[0].linkType == "理想连接")))
			{
				backupPosition = this.gameObject.transform.position;
				backupeulerAngles = this.gameObject.transform.eulerAngles;
				Vector3 postion = this.gameObject.transform.position + new Vector3(0, float.Parse(this.mlType.Substring(0, 2)) * 0.0075f, 0);
				gmeShake = Instantiate(Resources.Load("chm_chu_050_ShiGuan_Shake"), postion, Quaternion.identity) as GameObject;
				this.gameObject.transform.parent = gmeShake.transform;
				isShaking = true;
				startTimeZD = Time.time;
			}
			else
			{
				labObj.labRongQi.isZhenDang = false;
				isShaking = false;
			}
		}

		if (isShaking)
		{
			// When the time is up the saved pose is restored and the parent destroyed; the object
			// is already detached because every shaking frame ends with parent set to null.
			if (Time.time - startTimeZD > labObj.labRongQi.lifeTimeZD)
			{
				isShaking = false;
				this.gameObject.transform.position = backupPosition;
				this.gameObject.transform.eulerAngles = backupeulerAngles;
				Destroy(gmeShake);
				labObj.labRongQi.isZhenDang = false;
			}
			else
			{
				// Reparenting each frame and detaching afterwards keeps the object a root between
				// frames while the parent's rotation change carries it around the pivot.
				this.gameObject.transform.parent = gmeShake.transform;

				if (labObj.labRongQi.boolZD)
				{
					// Values above 180 are negated, so 190 becomes -190.
					if (labObj.labRongQi.currentRadZD > 180)
					{
						labObj.labRongQi.currentRadZD = -labObj.labRongQi.currentRadZD;
					}

					// Ping-pong between minRadZD and maxRadZD at speedZD per second; with speedZD
					// 100 and a 0.02 s frame each step moves 2, and hitting a limit flips boolZD
					// and steps back.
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

				// Zeroing local angles makes the object's rotation equal the parent's before it is
				// detached with its world pose kept.
				this.gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
				this.gameObject.transform.parent = null;
			}
		}

		#endregion 震荡

		#region 处理连接的

		// While isTalmeRel or a shake is active, every link-by rule and every non-ideal link-to
		// rule is disabled; otherwise all are re-enabled and link 0 is turned off again for tilts
		// other than 0 and 180.
		if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
		{
			foreach (Lab3D.LinkByProperty lbp in labObj.linkByPropertys)
			{
				lbp.isEnable = false;
			}
			foreach (Lab3D.LinkToProperty ltp in labObj.linkToPropertys)
			{
				if (ltp.linkType != "理想连接")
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

		// Markers are refreshed before Lab3D.UpdateLinkTos reads them, then the object moves to
		// its links and is clamped, so markers are refreshed again to match the final pose.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(this.labObj);
		UpdateTransFormForLink();

		Lab3D.FixPosition(this.labObj);
		Lab3D.FixVelocity(this.labObj);

		UpdateLinkByPropertys();
		UpdateLinkToPropertys();

		#endregion 处理连接的
	}

	//处理联动某个坐标的
	public void UpdateLinkByPropertys()
	{
		if (linkByCenterShiGuanKou != null)
		{
			this.labObj.linkByPropertys[0].position = linkByCenterShiGuanKou.transform.position;
		}
	}

	//处理联动某个坐标的
	public void UpdateLinkToPropertys()
	{
		this.labObj.linkToPropertys[0].position = linkToCenter.transform.position;
		this.labObj.linkToPropertys[1].position = linkToCenter.transform.position;
		this.labObj.linkToPropertys[2].position = this.gameObject.transform.position;
		this.labObj.linkToPropertys[3].position = linkToCenter.transform.position;
	}

	/// <summary>
	/// Moves the object onto its links, and does nothing while it is being dragged on the NoTouch
	/// layer.
	/// </summary>
	public void UpdateTransFormForLink()
	{
		if (this.gameObject.layer == UnityEngine.LayerMask.NameToLayer("PSO012_9_NoTouch") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}

		foreach (Lab3D.LinkedTo lt in this.labObj.linkedTos)
		{
			// Non-ideal links make the body kinematic and snap it: direction links put the origin
			// at the target plus relativePosition, the others subtract linkToCenter's world offset
			// so that marker lands there, e.g. an offset of (0, 0.1, 0) lowers the origin by 0.1.
			if (lt.linkType != "理想连接")
			{
				this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;

				if (lt.linkType == "使用连接标记角度方向")
				{
					this.labObj.gmeObj.transform.position = lt.linkByProperty.position + lt.relativePosition;
				}
				else
				{
					this.labObj.gmeObj.transform.position = lt.linkByProperty.position + lt.relativePosition - this.gameObject.transform.TransformVector(this.linkToCenter.transform.localPosition);
				}

				continue;
			}

			// Ideal links apply only when the object is on the NoTouch layer or has exactly one
			// link, and then copy just the z coordinate of the linked object, skipping any guid
			// that no longer resolves.
			if (this.labObj.gmeObj.layer != UnityEngine.LayerMask.NameToLayer("PSO012_9_NoTouch") && this.labObj.linkedTos.Count != 1)
			{
				continue;
			}

			if (Lab3D.FindLabObjectByGuid(lt.guid) != null)
			{
				GameObject gme = Lab3D.FindLabObjectByGuid(lt.guid).gmeObj;

				this.labObj.gmeObj.transform.position = new Vector3(this.labObj.gmeObj.transform.position.x, this.labObj.gmeObj.transform.position.y, gme.transform.position.z);
			}
		}
	}

}
