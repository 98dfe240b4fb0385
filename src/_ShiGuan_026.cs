/*
 * Puts one tube object from six size variants into the lab scene and keeps it consistent every
 * frame. Awake registers a LabObjectChem in the global Lab3D list with its link points, movement
 * limits and an 11-item context menu; Start then fills that object's LabRongQi container tables
 * and particle handles, which Update's drawing calls read. Each frame Update resolves tilt, seal
 * state, menu enablement, pouring and shaking, then refreshes link positions, snaps to linked
 * partners, applies limits and refreshes the positions again. LateUpdate runs afterwards, drives
 * the on-screen rotate handle and corrects the particle systems. intDates[0] is the shared state:
 * it holds the whole-degree tilt, written by the rotate handle and read by the menu, link-enabling
 * and rotate-to-position logic.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public partial class _ShiGuan_026 : MonoBehaviour
{
	/// <summary>
	/// Its localScale is the reference for both mesh scale factors, and its renderer's shadow mode
	/// is set again every frame in Update.
	/// </summary>
	private GameObject gmeBody;
	/// <summary>
	/// The position is saved when a shake starts and written back when the shake ends.
	/// </summary>
	private Vector3 backupPosition, backupeulerAngles;
	
	/// <summary>
	/// Its world position feeds the head and tail link-to entries, and its local position is the
	/// offset removed when snapping through those links.
	/// </summary>
	private GameObject linkToCenter;
	/// <summary>
	/// The tube mouth: it is the position of both link-by entries and the reference point for the 1
	/// mm seal test in Update.
	/// </summary>
	private GameObject linkByCenterShiGuanKou;
	/// <summary>
	/// The position of the linkByPoint entry, and the offset removed when snapping through that
	/// link.
	/// </summary>
	private GameObject hitPoint;
	/// <summary>
	/// A pivot object created from Resources when a shake starts and destroyed when it ends; the
	/// tube swings about it.
	/// </summary>
	private GameObject gmeShake;//摇晃Object
	
	private GameObject gmeLiquidMesh;//用来保存Mesh的obj
	/// <summary>
	/// Body scale divided by a reference scale (0.024 for x, 0.02146 for y), so it is 1 when the
	/// body is at that reference; every mesh length in Start is multiplied by these factors.
	/// </summary>
	private float initMeshScaleX;
	private float initMeshScaleY;
	/// <summary>
	/// fml / 98.125, so the largest size gives 1 and the smallest gives 6.28 / 98.125 ≈ 0.064; it
	/// scales every volume value in the container tables.
	/// </summary>
	private float initmlScale;
	
	private GameObject gmeGasMesh;//用来保存体积气体Mesh的obj
	
	private GameObject gmeSolidMesh;//用来保存体积固体Mesh的obj
	private GameObject gmeSolidMeshFenMo;//用来保存分末obj
	/// <summary>
	/// Ten slots, filled in Awake from the children whose names start with SolidMeshKeLi0 through
	/// SolidMeshKeLi9.
	/// </summary>
	private GameObject[] gmeSolidMeshKeLi = new GameObject[10];//用来保存颗粒objs
	
	private GameObject gmePSQiPaoTypeA;
	private GameObject gmePSQiPaoTypeB;
	public ParticleSystem psParticleSteam;
	
	private GameObject gmePSChenDianTypeA;
	private GameObject gmePSChenDianTypeB;
	
	private LabObjectChem labObj;
	/// <summary>
	/// "01" to "06", picked from the name prefix in Awake; it chooses the prefab, type and link
	/// range, and its numeric value sets the pivot height for shaking.
	/// </summary>
	private string mlType;
	private float fml;
	/// <summary>
	/// Inset kept from the desktop edges on x and z by the position limits.
	/// </summary>
	private float halfR;
	
	public GameObject gmeRotate;	//转动工具
	public bool showRotate;			//是否显示转动工具
	public float rotateRadius = 0.05f;	//转动半径
	
	private Text textAngle;			//显示转动工具上指示的角度
	
	public bool needForcedeg = false;	//是否强制调整角度
	
	private float startTimeZD;			//开始震荡的时间
	private bool isShaking = false;		//是否正在震荡
	
	/// <summary>
	/// The counter value appended to the object name, kept so Start can rebuild the display name.
	/// </summary>
	private int number;
	
	/// <summary>
	/// Builds the LabObjectChem and everything in it that does not need other objects' Start to
	/// have run, so the object is in Lab3D.labObjs before any Start.
	/// </summary>
	void Awake ()
	{
		// The handle starts hidden; LateUpdate shows it only while showRotate is set and the tube
		// is on layer 8.
		textAngle = gmeRotate.GetComponentInChildren<Text> ();
		gmeRotate.SetActive (false);
		
		gmeBody = Lab3D.GetChildGameObjectStartsWith (this.gameObject, "shiGuan_026_body_");
		
		//气泡
		gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith (this.gameObject, "PSQiPaoTypeA_");
		gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith (this.gameObject, "PSQiPaoTypeB_");
		
		//沉淀
		gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith (this.gameObject, "PSChenDianTypeA_");
		gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith (this.gameObject, "PSChenDianTypeB_");
		
		linkToCenter = Lab3D.GetChildGameObjectStartsWith (this.gameObject, "LinkToCenter");
		linkByCenterShiGuanKou = Lab3D.GetChildGameObjectStartsWith (this.gameObject, "ShiGuan_026_body_078");
		hitPoint = Lab3D.GetChildGameObjectStartsWith (this.gameObject, "HitPoint");
		
		// The name prefix selects the size, and the name gets the global counter appended, which
		// is then incremented; if the counter is 7, "ShiGuan_026_3" becomes "ShiGuan_026_3_7" and
		// the counter moves to 8. If no prefix matches, mlType stays null and fml stays 0, and the
		// switch below logs an error.
		if (this.gameObject.name.StartsWith ("ShiGuan_026_1"))
		{
			mlType = "01";
			fml = 6.28f;
			this.gameObject.name = "ShiGuan_026_1_" + Lab3D.ObjNameNO++;
		}
		else if (this.gameObject.name.StartsWith ("ShiGuan_026_2"))
		{
			mlType = "02";
			fml = 10.85f;
			this.gameObject.name = "ShiGuan_026_2_" + Lab3D.ObjNameNO++;
		}
		else if (this.gameObject.name.StartsWith ("ShiGuan_026_3"))
		{
			mlType = "03";
			fml = 21.2f;
			this.gameObject.name = "ShiGuan_026_3_" + Lab3D.ObjNameNO++;
		}
		else if (this.gameObject.name.StartsWith ("ShiGuan_026_4"))
		{
			mlType = "04";
			fml = 36.6f;
			this.gameObject.name = "ShiGuan_026_4_" + Lab3D.ObjNameNO++;
		}
		else if (this.gameObject.name.StartsWith ("ShiGuan_026_5"))
		{
			mlType = "05";
			fml = 50.24f;
			this.gameObject.name = "ShiGuan_026_5_" + Lab3D.ObjNameNO++;
		}
		else if (this.gameObject.name.StartsWith ("ShiGuan_026_6"))
		{
			mlType = "06";
			fml = 98.125f;
			this.gameObject.name = "ShiGuan_026_6_" + Lab3D.ObjNameNO++;
		}
		
		gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith (this.gameObject, "LiquidMesh_");
		
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith (this.gameObject, "GasMesh_");
		
		// For a body whose localScale is (0.048, 0.04292, …), both factors are 2, so every mesh
		// length in Start doubles.
		initMeshScaleX = gmeBody.transform.localScale.x / 0.024f;
		initMeshScaleY = gmeBody.transform.localScale.y / 0.02146f;
		initmlScale = fml / 98.125f;

		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith (this.gameObject, "SolidMesh_");
		
		gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith (this.gameObject, "SolidMeshFenMo_");
		
		for(int i=0; i<10; i++)
		{
			gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith (this.gameObject, "SolidMeshKeLi" + i);
		}
		
		labObj = new LabObjectChem ();
		labObj.gmeObj = this.gameObject;
		labObj.name = this.gameObject.name;
		// Counter minus one is the number just appended to the name; Start replaces this text
		// prefix with the looked-up language string.
		labObj.showName = "虹吸" + (Lab3D.ObjNameNO - 1);
		number = Lab3D.ObjNameNO - 1;
		labObj.parentName = "";
		labObj.chemContainer.labObj = labObj;
		
		// -1 marks "no range": for an unknown mlType the link-to y ranges below are left
		// untouched.
		float linkRange = -1f;
		switch (mlType)
		{
		case "01":
			labObj.prefabName = "ShiGuan_026_1";
			labObj.type = "ShiGuanA";
			halfR = 0.03f;
			linkRange = 0.04f;
			break;
		case "02":
			labObj.prefabName = "ShiGuan_026_2";
			labObj.type = "ShiGuanB";
			halfR = 0.03f;
			linkRange = 0.048f;
			break;
		case "03":
			labObj.prefabName = "ShiGuan_026_3";
			labObj.type = "ShiGuanC";
			halfR = 0.03f;
			linkRange = 0.06f;
			break;
		case "04":
			labObj.prefabName = "ShiGuan_026_4";
			labObj.type = "ShiGuanD";
			halfR = 0.03f;
			linkRange = 0.072f;
			break;
		case "05":
			labObj.prefabName = "ShiGuan_026_5";
			labObj.type = "ShiGuanE";
			halfR = 0.03f;
			linkRange = 0.08f;
			break;
		case "06":
			labObj.prefabName = "ShiGuan_026_6";
			labObj.type = "ShiGuanF";
			halfR = 0.03f;
			linkRange = 0.1f;
			break;
		default:
			Debug.LogError ("Unknown mlType");
			break;
		}
		
 		labObj.position0 = this.transform.position;
 		labObj.eulerAngles0 = this.transform.eulerAngles;
 		labObj.scale0 = this.transform.localScale;
		labObj.isCastShadows = true;
		labObj.isRigidbody = true;
 		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		
		Rigidbody rb = labObj.gmeObj.GetComponent<Rigidbody> ();
		if (rb != null)
		{
			labObj.mass = rb.mass;
		}
		else
		{
			labObj.mass = 1f;
		}
		
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// x and z are bounded by the desktop box shrunk by halfR on each side; y uses the desktop
		// bounds unchanged.
		labObj.limitMinPosition = new Vector3 (Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
		labObj.limitMaxPosition = new Vector3 (Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
		// Rotation x and y are fixed with the minimum set to zero, while z is left free so the
		// tube can tilt in the screen plane.
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles = new Vector3 (0, 0, 0);
		// All linear and angular velocity components are fixed at zero by these limits; Update
		// also zeroes horizontal velocity directly.
		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinVelocity = Vector3.zero;
		labObj.limitAVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitAVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitAVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinAngleVelocity = Vector3.zero;
		
		// Two link-by entries at the mouth that differ only in type; both take one partner within
		// x ±0.02, y −0.05…0.03 and z ±0.02, and UpdateLinkByPropertys refreshes them by index 0
		// and 1.
		Lab3D.LinkByProperty lbp = new Lab3D.LinkByProperty ();
		lbp.linkType = "linkByHead";
		lbp.linkNameSW = "ShiGuan_026_body_078";
		lbp.maxLinkCount = 1;
		lbp.rangeMin.x = -0.02f;
		lbp.rangeMax.x = 0.02f;
		lbp.rangeMin.y = -0.05f;
		lbp.rangeMax.y = 0.03f;
		lbp.rangeMin.z = -0.02f;
		lbp.rangeMax.z = 0.02f;
		labObj.linkByPropertys.Add (lbp);
		
		lbp = new Lab3D.LinkByProperty ();
		lbp.linkType = "linkByTail";
		lbp.linkNameSW = "ShiGuan_026_body_078";
		lbp.maxLinkCount = 1;
		lbp.rangeMin.x = -0.02f;
		lbp.rangeMax.x = 0.02f;
		lbp.rangeMin.y = -0.05f;
		lbp.rangeMax.y = 0.03f;
		lbp.rangeMin.z = -0.02f;
		lbp.rangeMax.z = 0.02f;
		labObj.linkByPropertys.Add (lbp);
		
		// The order of these link-to entries matters: UpdateLinkToPropertys writes positions by
		// index, and Update disables index 0 (linkToHead) whenever the tilt is neither 0 nor 180.
		Lab3D.LinkToProperty ltp = new Lab3D.LinkToProperty ();
		ltp.linkType = "linkToHead";
		ltp.linkNameSW = "LinkToCenter";
		ltp.position = this.gameObject.transform.position;
		ltp.yRevType = Lab3D.RevType.HuaDong;
		// A sliding y range of ±linkRange, which grows with size from 0.04 to 0.1.
		if (linkRange > 0)
		{
			ltp.rangeMin.y = -linkRange;
			ltp.rangeMax.y = linkRange;
			ltp._rangeMin.y = -linkRange;
			ltp._rangeMax.y = linkRange;
		}
		ltp.ryRevType = 1;
		ltp.ry = 0f;
		ltp.isCheckByColliderTrigger = true;
		labObj.linkToPropertys.Add (ltp);
		
		ltp = new Lab3D.LinkToProperty ();
		ltp.linkType = "linkToTail";
		ltp.linkNameSW = "LinkToCenter";
		ltp.position = this.gameObject.transform.position;
		ltp.yRevType = Lab3D.RevType.HuaDong;
		if (linkRange > 0)
		{
			ltp.rangeMin.y = -linkRange;
			ltp.rangeMax.y = linkRange;
			ltp._rangeMin.y = -linkRange;
			ltp._rangeMax.y = linkRange;
		}
		ltp.ryRevType = 1;
		ltp.ry = 0f;
		ltp.isCheckByColliderTrigger = true;
		labObj.linkToPropertys.Add (ltp);
		
		// Fixed on all three axes; unlike linkByPoint below, it is matched without the
		// collider-trigger check.
		ltp = new Lab3D.LinkToProperty ();
		ltp.linkType = "linkByCenter";
		ltp.linkNameSW = "ShiGuan_026_body_078-049";
		ltp.position = this.gameObject.transform.position;
		ltp.xRevType = Lab3D.RevType.DingDian;
		ltp.yRevType = Lab3D.RevType.DingDian;
		ltp.zRevType = Lab3D.RevType.DingDian;
		ltp.rangeMin = new Vector3 (0, 0, 0);
		ltp.isCheckByColliderTrigger = false;
		labObj.linkToPropertys.Add (ltp);
		
		ltp = new Lab3D.LinkToProperty ();
		ltp.linkType = "linkByPoint";
		ltp.linkNameSW = "ShiGuan_026_body_078-049";
		ltp.position = this.gameObject.transform.position;
		ltp.xRevType = Lab3D.RevType.DingDian;
		ltp.yRevType = Lab3D.RevType.DingDian;
		ltp.zRevType = Lab3D.RevType.DingDian;
		ltp.rangeMin = new Vector3 (0, 0, 0);
		ltp.isCheckByColliderTrigger = true;
		labObj.linkToPropertys.Add (ltp);
		
		Lab3D.AddTCBoxA (labObj, "ShiGuan_026_body_078-049");
		
		// intDates[0] is the tilt in whole degrees; it starts upright.
		labObj.intDates.Add (0);
		
		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu ();
		// The menu offset grows with the body width factor.
		labObj.labMenu.menuPosition = new Vector3 (30f * initMeshScaleX, 30f * initMeshScaleX, 0f);
		labObj.labMenu.iCount = 11;
		
		labObj.labMenu.strMenu = new string[11];
		// Items 0 to 2 start at MENU_STATE_ENABLE and items 3 to 10 at 2; Update later recomputes
		// items 0, 1, 2, 5, 6 and 7 when auto control is on and leaves the rest as set.
		labObj.labMenu.iMenuState = new int[11];
		
		labObj.labMenu.strMenu [0] = "文本框：软管";
		labObj.labMenu.iMenuState [0] = LabMenu.MENU_STATE_ENABLE;
		
		labObj.labMenu.strMenu [1] = "加热更换圈带";
		labObj.labMenu.iMenuState [1] = LabMenu.MENU_STATE_ENABLE;
		
		labObj.labMenu.strMenu [2] = "液体里开始加热";
		labObj.labMenu.iMenuState [2] = LabMenu.MENU_STATE_ENABLE;
		
		labObj.labMenu.strMenu [3] = "导管倾斜25度";
		labObj.labMenu.iMenuState [3] = 2;
		
		labObj.labMenu.strMenu [4] = "撤掉加热器";
		labObj.labMenu.iMenuState [4] = 2;
		
		labObj.labMenu.strMenu [5] = "取下软管";
		labObj.labMenu.iMenuState [5] = 2;
		
		labObj.labMenu.strMenu [6] = "导管回正";
		labObj.labMenu.iMenuState [6] = 2;
		
		labObj.labMenu.strMenu [7] = "摇晃试管设备";
		labObj.labMenu.iMenuState [7] = 2;

		labObj.labMenu.strMenu [8] = "软管摇晃的振幅更大";
		labObj.labMenu.iMenuState [8] = 2;
		
		labObj.labMenu.strMenu [9] = "文本框：密封";
		labObj.labMenu.iMenuState [9] = 2;
		
		labObj.labMenu.strMenu [10] = "停止加热";
		labObj.labMenu.iMenuState [10] = 2;
		
		labObj.settingDialogName = "ShiGuanSettingDialog";
		
		// From here on, other objects can find this tube through Lab3D.
		Lab3D.labObjs.Add (labObj);
		
		// Places the link entries on the current child positions before the first Update.
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
	}
	
	/// <summary>
	/// Runs after every Awake, so the language table is available and the container can be
	/// configured.
	/// </summary>
	void Start ()
	{
		labObj.showName = Lab3D.languagesDic ["虹吸"] + number;
		
		// Steam stays off until Update calls DrawZhengQi on an unsealed tube.
		psParticleSteam.Stop ();
		
		labObj.labRongQi.HRCount = 10;
		labObj.labRongQi.degStep = 3f;//液体开始倾斜角度为3度
		// Ten rows, each pairing a value scaled by initMeshScaleY with one scaled by
		// initMeshScaleX, so the profile follows the body scale; rows 0 to 8 rise in 0.001 steps,
		// and the last row jumps to 0.1991, the same height as talmeRelPoint.y.
		labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
		labObj.labRongQi.HRStep [0, 0] = 0.002f * initMeshScaleY;
		labObj.labRongQi.HRStep [0, 1] = 0.0031f * initMeshScaleX;
		labObj.labRongQi.HRStep [1, 0] = 0.003f * initMeshScaleY;
		labObj.labRongQi.HRStep [1, 1] = 0.0062f * initMeshScaleX;
		labObj.labRongQi.HRStep [2, 0] = 0.004f * initMeshScaleY;
		labObj.labRongQi.HRStep [2, 1] = 0.0075f * initMeshScaleX;
		labObj.labRongQi.HRStep [3, 0] = 0.005f * initMeshScaleY;
		labObj.labRongQi.HRStep [3, 1] = 0.0085f * initMeshScaleX;
		labObj.labRongQi.HRStep [4, 0] = 0.006f * initMeshScaleY;
		labObj.labRongQi.HRStep [4, 1] = 0.00935f * initMeshScaleX;
		labObj.labRongQi.HRStep [5, 0] = 0.007f * initMeshScaleY;
		labObj.labRongQi.HRStep [5, 1] = 0.01f * initMeshScaleX;
		labObj.labRongQi.HRStep [6, 0] = 0.008f * initMeshScaleY;
		labObj.labRongQi.HRStep [6, 1] = 0.0106f * initMeshScaleX;
		labObj.labRongQi.HRStep [7, 0] = 0.009f * initMeshScaleY;
		labObj.labRongQi.HRStep [7, 1] = 0.0111f * initMeshScaleX;
		labObj.labRongQi.HRStep [8, 0] = 0.01f * initMeshScaleY;
		labObj.labRongQi.HRStep [8, 1] = 0.0113f * initMeshScaleX;
		labObj.labRongQi.HRStep [9, 0] = 0.1991f * initMeshScaleY;
		labObj.labRongQi.HRStep [9, 1] = 0.0113f * initMeshScaleX;
		
		// Called once the HR table is complete; the HV and QD tables are filled only afterwards.
		labObj.labRongQi.CreatInitMesh (true, true, true);
		
		labObj.labRongQi.HVCount = 2;
		labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
		// Two rows map a height to a volume: 0.001·initMeshScaleY gives 0 and 0.198·initMeshScaleY
		// gives 98·initmlScale, which is 98 for the largest size.
		labObj.labRongQi.HVStep [0, 0] = 0.001f * initMeshScaleY;
		labObj.labRongQi.HVStep [0, 1] = 0f;
		labObj.labRongQi.HVStep [1, 0] = 0.198f * initMeshScaleY;
		labObj.labRongQi.HVStep [1, 1] = 98f * initmlScale;
		
		labObj.labRongQi.QDCount = 6;
		labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
		// The first column falls from 90 to 30 while the second rises from 0 to 98·initmlScale,
		// with the third column always 0.
		labObj.labRongQi.QDStep [0, 0] = 90f;
		labObj.labRongQi.QDStep [0, 1] = 0f;
		labObj.labRongQi.QDStep [0, 2] = 0;
		labObj.labRongQi.QDStep [1, 0] = 85f;
		labObj.labRongQi.QDStep [1, 1] = 30 * initmlScale;
		labObj.labRongQi.QDStep [1, 2] = 0;
		labObj.labRongQi.QDStep [2, 0] = 80f;
		labObj.labRongQi.QDStep [2, 1] = 60 * initmlScale;
		labObj.labRongQi.QDStep [2, 2] = 0;
		labObj.labRongQi.QDStep [3, 0] = 75f;
		labObj.labRongQi.QDStep [3, 1] = 80 * initmlScale;
		labObj.labRongQi.QDStep [3, 2] = 0;
		labObj.labRongQi.QDStep [4, 0] = 70f;
		labObj.labRongQi.QDStep [4, 1] = 90 * initmlScale;
		labObj.labRongQi.QDStep [4, 2] = 0;
		labObj.labRongQi.QDStep [5, 0] = 30f;
		labObj.labRongQi.QDStep [5, 1] = 98 * initmlScale;
		labObj.labRongQi.QDStep [5, 2] = 0;
		
		labObj.labRongQi.QDSolidCount = 3;
		labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
		// Symmetric rows: −95.1 and 95.1 pair with opposite offsets of 0.0115·initMeshScaleX, with
		// a zero row between them.
		labObj.labRongQi.QDSolidStep [0, 0] = -95.1f;
		labObj.labRongQi.QDSolidStep [0, 1] = 0.0115f * initMeshScaleX;
		labObj.labRongQi.QDSolidStep [1, 0] = 0;
		labObj.labRongQi.QDSolidStep [1, 1] = 0f;
		labObj.labRongQi.QDSolidStep [2, 0] = 95.1f;
		labObj.labRongQi.QDSolidStep [2, 1] = -0.0115f * initMeshScaleX;
		
		labObj.labRongQi.talmeRelPoint = new Vector3 (-0.0111f * initMeshScaleX, 0.1991f * initMeshScaleY, 0);
		labObj.labRongQi.yBottomQD = 0.002f * initMeshScaleY;
		labObj.labRongQi.maxHeightQD = 0.22f * initMeshScaleY;
		labObj.labRongQi.SQXb2 = 0.2f;
		
		labObj.labRongQi.daoGuanAxisMin = new Vector3 (0, 0.002f * initMeshScaleY, 0);
		labObj.labRongQi.daoGuanAxisMax = new Vector3 (0, 0.1988f * initMeshScaleY, 0);
		labObj.labRongQi.daoGuanAxisR = 0.009f * initMeshScaleX;
		
		// The last HV volume times 1e-06: the largest size gives 98 × 1e-06 = 9.8e-05, and the
		// smallest about 98 × 0.064 × 1e-06 ≈ 6.3e-06.
		labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep [labObj.labRongQi.HVCount - 1, 1] * 1e-06f;
		
		// Runs after fMaxV is set.
		LabRongQi.initGasDX (labObj.chemContainer);
		
		labObj.labRongQi.psSolidQiPaoPosition = new Vector3 (0, 0.001f, 0);
		labObj.labRongQi.psLiquidQiPaoPosition = new Vector3 (0, 0.001f, 0);
		labObj.labRongQi.psChenDianTypeAPosition = new Vector3 (0, 0.01f, 0);
		labObj.labRongQi.psChenDianTypeBPosition = new Vector3 (0, 0.01f, 0);

		// Each particle system is cached together with its emission and shape modules and then
		// stopped; the Draw calls in Update start them as needed.
		labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem> ();
		labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
		labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
		labObj.labRongQi.psSolidQiPao.Stop ();
		
		labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem> ();
		labObj.labRongQi.emLiquidQiPao = labObj.labRongQi.psLiquidQiPao.emission;
		labObj.labRongQi.shapeLiquidQiPao = labObj.labRongQi.psLiquidQiPao.shape;
		labObj.labRongQi.psLiquidQiPao.Stop ();
		
		labObj.labRongQi.psChenDianTypeA = gmePSChenDianTypeA.GetComponent<ParticleSystem> ();
		labObj.labRongQi.emChenDianTypeA = labObj.labRongQi.psChenDianTypeA.emission;
		labObj.labRongQi.shapeChenDianTypeA = labObj.labRongQi.psChenDianTypeA.shape;
		labObj.labRongQi.psChenDianTypeA.Stop ();
		
		labObj.labRongQi.psChenDianTypeB = gmePSChenDianTypeB.GetComponent<ParticleSystem> ();
		labObj.labRongQi.emChenDianTypeB = labObj.labRongQi.psChenDianTypeB.emission;
		labObj.labRongQi.shapeChenDianTypeB = labObj.labRongQi.psChenDianTypeB.shape;
		labObj.labRongQi.psChenDianTypeB.Stop ();
		
		// Rebuilds the transform from the values saved in Awake; rotation is reset to identity
		// first so Rotate applies the saved angles absolutely.
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate (labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		
		// isRigidbody is set true in Awake, so this always runs, and it needs a Rigidbody
		// component on the object.
		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody> ().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = labObj.isKinematic;
		}
		
		// Clamps the start pose to the limits set in Awake.
		Lab3D.FixPosition (labObj);
		Lab3D.FixVelocity (labObj);
		
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
		
		// One direct Update so the meshes and link positions are ready before the first frame
		// renders.
		Update ();
	}
	
	void OnTriggerEnter (Collider other)
	{
		// Only LinkCollider-layer objects are tracked; the list feeds the trigger-checked link
		// entries.
		if (other.gameObject.layer == LayerMask.NameToLayer ("LinkCollider"))
		{
			labObj.gmeLinkByColliders.Add (other.gameObject);
		}
	}
	
	void OnTriggerExit (Collider other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer ("LinkCollider"))
		{
			// Only the first match is removed, so an object added twice needs two exits to leave
			// the list.
			for (int i = 0; i < labObj.gmeLinkByColliders.Count; i++)
			{
				if (labObj.gmeLinkByColliders [i] == other.gameObject)
				{
					labObj.gmeLinkByColliders.RemoveAt (i);
					return;
				}
			}
		}
	}
	
	/// <summary>
	/// Runs after Update has moved or snapped the tube, so the handle and particles use the final
	/// pose of the frame.
	/// </summary>
	void LateUpdate()
	{
		//转动工具
		if (showRotate && gmeRotate != null)
		{
			// The handle is shown only while the tube is on layer 8, nothing is being dragged, and
			// the tube is neither pouring (isBeingQD) nor in the isTalmeRel state.
			if (this.gameObject.layer == 8 && Lab3D.mouseState == MouseState.None && !labObj.labRongQi.isBeingQD && !labObj.labRongQi.isTalmeRel)
			{
				if (!gmeRotate.activeSelf)
				{
					gmeRotate.SetActive (true);
					Lab3D.UpdatePlayerAndPlayerControl ();
				}
			}
			else if (gmeRotate.layer != 8 && this.gameObject.layer == 0 && gmeRotate.activeSelf)
			{
				gmeRotate.SetActive (false);
			}
			
			if (!labObj.labRongQi.isBeingQD && !labObj.labRongQi.isTalmeRel)
			{
				// Keeps the handle in the tube's z plane so the angle below is measured in the
				// screen plane.
				gmeRotate.transform.position = new Vector3 (gmeRotate.transform.position.x, gmeRotate.transform.position.y, this.transform.position.z);
				
				if (gmeRotate.activeSelf && gmeRotate.layer == 8 && Lab3D.mouseState == MouseState.MouseDown)
				{
					// While the handle is dragged, it is pulled back onto a circle of radius
					// rotateRadius around the tube origin.
					gmeRotate.transform.position = this.gameObject.transform.position + (gmeRotate.transform.position - this.transform.position).normalized * rotateRadius;
					
					// Angle from vertical, with its sign taken from the cross product: a handle
					// straight to the right gives 90, then −90, so the tube's up axis points at
					// the handle; a handle to the left gives +90.
					float angle = Vector3.Angle (Vector3.up, gmeRotate.transform.position - this.transform.position);
					if (Vector3.Dot (Vector3.up, Vector3.Cross (Vector3.forward, gmeRotate.transform.position - this.transform.position)) >= 0)
					{
						angle = -angle;
					}
					
					this.transform.eulerAngles = new Vector3 (0, 0, angle);
					
					if (needForcedeg)
					{
						labObj.labRongQi.isTalmeRel = false;
						labObj.labRongQi.isForceDeg = true;
						// The int cast truncates toward zero, so −44.7 is stored as −44.
						labObj.intDates [0] = (int)angle;
						labObj.labRongQi.forceDeg = angle;
						labObj.labRongQi.isReDrawAll = true;
					}
					
					// The label shows the magnitude only, so −44 and 44 both read "44°".
					textAngle.text = Mathf.Abs (labObj.intDates [0]).ToString () + "°";
				}
				else
				{
					// When not dragging, the handle parks along the tube's up axis, one
					// rotateRadius from the origin.
					gmeRotate.transform.position = this.gameObject.transform.position + this.transform.up * rotateRadius;
					
					// A forced tilt under 1 degree is snapped back to exactly upright, which
					// clears the force and the stored angle.
					if (needForcedeg && Mathf.Abs (labObj.labRongQi.forceDeg) < 1f && labObj.labRongQi.isForceDeg)
					{
						this.transform.eulerAngles = Vector3.zero;
						labObj.labRongQi.isForceDeg = false;
						labObj.intDates [0] = 0;
						labObj.labRongQi.isReDrawAll = true;
					}
					
					if (gmeRotate.activeSelf)
					{
						textAngle.text = Mathf.Abs (labObj.intDates [0]).ToString () + "°";
					}
				}
			}
		}
		
		// Particle positions are corrected from each emitter's local position; the last argument
		// is 0 for both bubble systems and 1 or 2 for the two sediment systems.
		LabRongQi.PSXiuZheng (labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
		LabRongQi.PSXiuZheng (labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
		LabRongQi.PSXiuZheng (labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
		LabRongQi.PSXiuZheng (labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
	}
	
	/// <summary>
	/// Order matters: state and contents are resolved first, then the link entries are refreshed,
	/// the tube snaps to partners, limits are applied, and the entries are refreshed again for the
	/// new pose.
	/// </summary>
	void Update ()
	{
		//连接导管时恢复竖直
		if (this.transform.localEulerAngles.z != 0 && labObj.linkedTos.Count > 1)
		{
			for (int i = 0; i < labObj.linkedTos.Count; i++)
			{
				if (labObj.linkedTos [i].linkType == "linkByCenter")
				{
					labObj.intDates [0] = 0;
					labObj.labRongQi.forceDeg = 0f;
					labObj.labRongQi.isReDrawAll = true;
					this.transform.localEulerAngles = new Vector3 (0, 0, 0);
				}
			}
		}
		
		//试管口是否被密封
		for (int i = 0; i < labObj.linkedBys.Count; i++)
		{
			LabObject labObjEach = Lab3D.FindLabObjectByGuid (labObj.linkedBys [i].linkByGuid);
			
			// The first DaoGuan_ item ends the loop whether or not it seals; it seals only if
			// something is linked to it and it sits within 1 mm of the mouth.
			if (labObjEach.name.StartsWith ("DaoGuan_") && labObjEach.linkedBys.Count > 0)
			{
				if (Vector3.Distance (linkByCenterShiGuanKou.transform.position, labObjEach.gmeObj.transform.position) < 0.001f)
				{
					labObj.chemContainer.isMiFeng = true;
				}
				break;
			}
			
			// A SaiZi item within 1 mm of the mouth seals the tube by prefix: SaiZi0_ always,
			// SaiZi1_ with at least 1, SaiZi2_ with at least 2 and SaiZi3_ with at least 3 items
			// linked to it.
			if (Vector3.Distance (labObjEach.gmeObj.transform.position, linkByCenterShiGuanKou.transform.position) < 0.001f)
			{
				if (labObjEach.name.StartsWith ("SaiZi0_"))
				{
					labObj.chemContainer.isMiFeng = true;
					break;
				}
				if (labObjEach.name.StartsWith ("SaiZi1_"))
				{
					if (labObjEach.linkedBys.Count > 0)
					{
						labObj.chemContainer.isMiFeng = true;
					}
					break;
				}
				if (labObjEach.name.StartsWith ("SaiZi2_"))
				{
					if (labObjEach.linkedBys.Count > 1)
					{
						labObj.chemContainer.isMiFeng = true;
					}
					break;
				}
				if (labObjEach.name.StartsWith ("SaiZi3_"))
				{
					if (labObjEach.linkedBys.Count > 2)
					{
						labObj.chemContainer.isMiFeng = true;
					}
					break;
				}
			}
		}
		
		// Linking at the head is allowed only upright (0) or inverted (180).
		if (labObj.intDates [0] != 0 && labObj.intDates [0] != 180)
		{
			labObj.linkToPropertys [0].isEnable = false;
		}
		
		//菜单状态
		if (labObj.isMenuEnable && labObj.isMenuAutoControl)
		{
			// Item 0 is recomputed from enabled and set to 0 if the tube is sealed, pouring,
			// isDaoZhi, has anything linked to it, or has more than one link or a single link
			// other than hitByCenter; Hide is never overwritten.
			if (labObj.labMenu.iMenuState [0] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState [0] = LabMenu.MENU_STATE_ENABLE;
				if (labObj.chemContainer.isMiFeng)
				{
					labObj.labMenu.iMenuState [0] = 0;
				}
				if (labObj.labRongQi.isTalmeRel)
				{
					labObj.labMenu.iMenuState [0] = 0;
				}
				if (labObj.labRongQi.isDaoZhi)
				{
					labObj.labMenu.iMenuState [0] = 0;
				}
				if (labObj.linkedBys.Count > 0)
				{
					labObj.labMenu.iMenuState [0] = 0;
				}
				if (labObj.linkedTos.Count > 1)
				{
					labObj.labMenu.iMenuState [0] = 0;
				}
				if (labObj.linkedTos.Count == 1 && labObj.linkedTos [0].linkType != "hitByCenter")
				{
					labObj.labMenu.iMenuState [0] = 0;
				}
			}
			
			// Item 5 is set to 2 and changed to 0 when upright or linked beyond a single
			// hitByCenter.
			if (labObj.labMenu.iMenuState [5] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState [5] = 2;
				if (labObj.intDates [0] == 0)
				{
					labObj.labMenu.iMenuState [5] = 0;
				}
				if (labObj.linkedTos.Count > 1)
				{
					labObj.labMenu.iMenuState [5] = 0;
				}
				if (labObj.linkedTos.Count == 2 && labObj.linkedTos [0].linkType != "hitByCenter")
				{
					labObj.labMenu.iMenuState [5] = 0;
				}
			}
			
			// Item 6 is 0 at a tilt of −45, using the same link rules as item 5.
			if (labObj.labMenu.iMenuState [6] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState [6] = 2;
				if (labObj.intDates [0] == -45)
				{
					labObj.labMenu.iMenuState [6] = 0;
				}
				if (labObj.linkedTos.Count > 1)
				{
					labObj.labMenu.iMenuState [6] = 0;
				}
				if (labObj.linkedTos.Count == 2 && labObj.linkedTos [0].linkType != "hitByCenter")
				{
					labObj.labMenu.iMenuState [6] = 0;
				}
			}
			
			// Item 7 is 0 at a tilt of −90 and under the same link rules as item 2.
			if (labObj.labMenu.iMenuState [7] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState [7] = 2;
				if (labObj.intDates [0] == -90)
				{
					labObj.labMenu.iMenuState [7] = 0;
				}
				if (labObj.linkedTos.Count > 1)
				{
					labObj.labMenu.iMenuState [7] = 0;
				}
				if (labObj.linkedTos.Count == 1 && labObj.linkedTos [0].linkType != "hitByCenter")
				{
					labObj.labMenu.iMenuState [7] = 0;
				}
			}
			
			if (labObj.labMenu.iMenuState [1] != (int)EnumMenuState.Hide)
			{
				// Item 1 is enabled only while the tube is isDaoZhi or isTalmeRel.
				labObj.labMenu.iMenuState [1] = LabMenu.MENU_STATE_ENABLE;
				if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
				{
					labObj.labMenu.iMenuState [1] = 0;
				}
			}
			
			if (labObj.labMenu.iMenuState [2] != (int)EnumMenuState.Hide)
			{
				// Item 2 is disabled once the tube has any link other than a lone hitByCenter.
				labObj.labMenu.iMenuState [2] = LabMenu.MENU_STATE_ENABLE;
				if (labObj.linkedTos.Count > 1)
				{
					labObj.labMenu.iMenuState [2] = 0;
				}
				if (labObj.linkedTos.Count == 1 && labObj.linkedTos [0].linkType != "hitByCenter")
				{
					labObj.labMenu.iMenuState [2] = 0;
				}
			}
		}
		
		//处理Rotate到指定位置
		if (labObj.labRongQi.isTalmeRel)
		{
			// During isTalmeRel the force flag is cleared and forceDeg is parked at 180, which
			// keeps the block below from re-rotating the tube.
			labObj.labRongQi.isForceDeg = false;
			labObj.labRongQi.forceDeg = 180f;
		}
		else if (!labObj.labRongQi.isZhenDang)
		{
			// Only the preset tilts 0, −45 and −95 are enforced: if intDates[0] is −45 while
			// forceDeg is 0, the difference of 45 exceeds 1, so forceDeg becomes −45 and the tube
			// is rotated there.
			if ((labObj.intDates [0] == 0 && Mathf.Abs (labObj.labRongQi.forceDeg - 0f) > 1f)
				|| (labObj.intDates [0] == -45 && Mathf.Abs (labObj.labRongQi.forceDeg - (-45f)) > 1f)
				|| (labObj.intDates [0] == -95 && Mathf.Abs (labObj.labRongQi.forceDeg - (-95f)) > 1f))
			{
				labObj.labRongQi.isForceDeg = true;
				labObj.labRongQi.forceDeg = labObj.intDates [0];
				
				// The pivot is half the talmeRelPoint height up the tube's local axis; the first
				// RotateAround undoes the current z angle about that point, so the pivot stays put
				// while the rotation is reset and the target angle is applied.
				Vector3 rotateCenter = this.gameObject.transform.TransformPoint (new Vector3 (0, labObj.labRongQi.talmeRelPoint.y / 2f, 0));
				labObj.gmeObj.transform.RotateAround (rotateCenter, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
				labObj.gmeObj.transform.rotation = Quaternion.identity;
				labObj.gmeObj.transform.RotateAround (rotateCenter, Vector3.forward, labObj.intDates [0]);
			}
		}
		
		//倒空液体
		if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.forceDeg == -95f && labObj.linkedBys.Count == 0)
		{
			labObj.chemContainer.ClearLiquid ();
		}
		
		// Meshes, bubbles and sediment are redrawn from the current container state; the refs let
		// LabRongQi replace the held objects.
		labObj.labRongQi.DrawAll (labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
		labObj.labRongQi.DrawQiPao (labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
		labObj.labRongQi.DrawChenDian (labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
		
		// A sealed tube shows no steam.
		if (labObj.chemContainer.isMiFeng)
		{
			psParticleSteam.Stop ();
		}
		else
		{
			labObj.labRongQi.DrawZhengQi (psParticleSteam);
		}
		
		labObj.labRongQi.DealTalmeRel (labObj, 0f);
		labObj.labRongQi.DealYiChu (labObj);
		
		// While the tube is held on the LabObjectPZ layer, gravity is off and it is put to sleep
		// with zero velocity; otherwise the saved flags return and only horizontal velocity is
		// cleared, keeping y.
		Rigidbody rb = labObj.gmeObj.GetComponent<Rigidbody> ();
		if (this.gameObject.layer == LayerMask.NameToLayer ("LabObjectPZ") && Lab3D.mouseState == MouseState.MouseDown)
		{
			if (rb != null)
			{
				rb.useGravity = false;
				rb.isKinematic = false;
				rb.Sleep ();
				rb.velocity = new Vector3 (0, 0, 0);
			}
		}
		else if (rb != null)
		{
			rb.useGravity = labObj.isUseGravity;
			rb.isKinematic = labObj.isKinematic;
			rb.WakeUp ();
			rb.velocity = new Vector3 (0, rb.velocity.y, 0);
		}
		
		// Shadows are cast when the global flag is set or while the tube is on the LabObjectPZ
		// layer, and are off otherwise.
		if (Lab3D.isAlwaysShowShadow)
		{
			gmeBody.GetComponent <Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
		}
		else if (this.gameObject.layer == LayerMask.NameToLayer ("LabObjectPZ"))
		{
			gmeBody.GetComponent <Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
		}
		else
		{
			gmeBody.GetComponent <Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		}
		
		//开始震荡
		if (labObj.labRongQi.isZhenDang && !isShaking)
		{
			// A shake starts only when nothing is linked to the tube and it has at most one
			// hitByCenter link; otherwise the request is dropped by clearing isZhenDang.
			if (labObj.linkedBys.Count == 0 && (labObj.linkedTos.Count == 0 || (labObj.linkedTos.Count == 1 && labObj.linkedTos [0].linkType == "hitByCenter")))
			{
				backupPosition = this.gameObject.transform.position;
				backupeulerAngles = this.gameObject.transform.eulerAngles;
				
				// The pivot sits above the tube by the size number times 0.0075: "03" gives 3 ×
				// 0.0075 = 0.0225.
				Vector3 shakePosition = this.gameObject.transform.position + new Vector3 (0, float.Parse (mlType.Substring (0, 2)) * 0.0075f, 0);
				gmeShake = Instantiate (Resources.Load ("lab3dZD/shiGuan_026/ShakeObject"), shakePosition, Quaternion.identity) as GameObject;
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
		
		//震荡
		if (isShaking)
		{
			// When lifeTimeZD has elapsed, the position is restored, the tube is set upright, the
			// pivot destroyed and a full redraw requested.
			if (Time.time - startTimeZD > labObj.labRongQi.lifeTimeZD)
			{
				isShaking = false;
				this.gameObject.transform.position = backupPosition;
				this.gameObject.transform.eulerAngles = new Vector3 (0, 0, 0);
				Destroy (gmeShake);
				labObj.labRongQi.isZhenDang = false;
				labObj.labRongQi.isReDrawAll = true;
			}
			else
			{
				// Re-parenting every frame lets the pivot's rotation carry the tube around the
				// pivot point.
				this.gameObject.transform.parent = gmeShake.transform;
				
				if (labObj.labRongQi.boolZD)
				{
					// Angles past 180 are wrapped to the negative side.
					if (labObj.labRongQi.currentRadZD > 180f)
					{
						labObj.labRongQi.currentRadZD = -labObj.labRongQi.currentRadZD;
					}
					
					// The angle ping-pongs between minRadZD and maxRadZD at speedZD degrees per
					// second; with speed 40 and a 0.02 s frame, each step moves 0.8 degrees, and
					// boolZD flips at either end.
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
				gmeShake.transform.eulerAngles = new Vector3 (0, 0, labObj.labRongQi.currentRadZD);
				
				// Zero local rotation makes the tube's world rotation equal the pivot's;
				// unparenting then keeps that swung world pose.
				this.gameObject.transform.localEulerAngles = new Vector3 (0, 0, 0);
				this.gameObject.transform.parent = null;
			}
		}
		
		// During isTalmeRel or shaking, every link entry is disabled except hitByCenter ones;
		// otherwise all entries are re-enabled and the head rule is applied again.
		if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
		{
			foreach(Lab3D.LinkByProperty lsp in labObj.linkByPropertys)
			{
				lsp.isEnable = false;
			}
			foreach(Lab3D.LinkToProperty lsp in labObj.linkToPropertys)
			{
				if (lsp.linkType != "hitByCenter")
				{
					lsp.isEnable = false;
				}
			}
		}
		else
		{
			foreach(Lab3D.LinkByProperty lsp in labObj.linkByPropertys)
			{
				lsp.isEnable = true;
			}
			foreach(Lab3D.LinkToProperty lsp in labObj.linkToPropertys)
			{
				lsp.isEnable = true;
			}
			if (labObj.intDates [0] != 0 && labObj.intDates [0] != 180)
			{
				labObj.linkToPropertys [0].isEnable = false;
			}
		}
		
		// First refresh, so UpdateLinkTos works from this frame's child positions.
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
		
		//更新Links的所有位置
		Lab3D.UpdateLinkTos (labObj);
		
		// Snaps the tube to its partners; the positions are refreshed again below because the tube
		// may have moved.
		UpdateTransFormForLink ();
		
		Lab3D.FixPosition (labObj);
		Lab3D.FixVelocity (labObj);
		
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
	}
	
	/// <summary>
	/// Both link-by entries sit at the mouth child, so a partner attaches at the open end.
	/// </summary>
	public void UpdateLinkByPropertys ()
	{
		if (linkByCenterShiGuanKou != null)
		{
			labObj.linkByPropertys [0].position = linkByCenterShiGuanKou.transform.position;
		}
		labObj.linkByPropertys [1].position = linkByCenterShiGuanKou.transform.position;
	}
	
	/// <summary>
	/// Writes by index, so it relies on the order in which Awake added the entries: head, tail,
	/// linkByCenter, linkByPoint.
	/// </summary>
	public void UpdateLinkToPropertys ()
	{
		labObj.linkToPropertys [0].position = linkToCenter.transform.position;
		labObj.linkToPropertys [1].position = linkToCenter.transform.position;
		labObj.linkToPropertys [2].position = this.gameObject.transform.position;
		labObj.linkToPropertys [3].position = hitPoint.transform.position;
		labObj.linkToPropertys [4].position = linkToCenter.transform.position;
	}
	
	public void UpdateTransFormForLink ()
	{
		// While the tube is being dragged, it is not pulled back to its partners.
		if (this.gameObject.layer == LayerMask.NameToLayer ("LabObjectPZ") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			if (linkedTo.linkType != "hitByCenter")
			{
				// Any link other than hitByCenter makes the body kinematic so physics does not
				// fight the snapping.
				labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = true;
				
				if (linkedTo.linkType == "linkByCenter")
				{
					// linkByCenter places the tube's origin at the partner's link point plus the
					// stored offset.
					labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
				}
				else if (linkedTo.linkType == "linkByPoint")
				{
					// linkByPoint subtracts the hit point's offset, converted to world space, so
					// that point lands on the partner's link.
					labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition - this.gameObject.transform.TransformVector (hitPoint.transform.localPosition);
					
					Vector3 linkedEulerAngles = Lab3D.FindLabObjectByGuid (linkedTo.guid).gmeObj.transform.eulerAngles;
					// The partner's rotation is copied only when the z angles differ by more than
					// 1 degree.
					if (Mathf.Abs (linkedEulerAngles.z - this.transform.eulerAngles.z) > 1f)
					{
						labObj.gmeObj.transform.eulerAngles = linkedEulerAngles;
					}
				}
				else
				{
					// Head and tail links subtract the LinkToCenter offset, so that child lands on
					// the partner's link point.
					labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition - this.gameObject.transform.TransformVector (linkToCenter.transform.localPosition);
				}
			}
			else if (labObj.gmeObj.layer == LayerMask.NameToLayer ("LabObjectPZ") || labObj.linkedTos.Count == 1)
			{
				// hitByCenter only matches the partner's z, and only while the tube is being held
				// or that is its only link.
				if (Lab3D.FindLabObjectByGuid (linkedTo.guid) != null)
				{
					GameObject gmeLinked = Lab3D.FindLabObjectByGuid (linkedTo.guid).gmeObj;
					labObj.gmeObj.transform.position = new Vector3 (labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLinked.transform.position.z);
				}
			}
		}
	}
}
