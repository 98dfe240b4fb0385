/*
 * Models a graduated glass vessel in a 3D lab scene. Its capacity comes from the name prefix of
 * the GameObject, and it turns that into a LabObjectChem record registered in Lab3D.labObjs. Awake
 * fills that record with movement limits, link points and a menu. Start then builds the container
 * geometry tables in labObj.labRongQi from the body's scale and capacity, and binds the bubble and
 * precipitate particle systems. Each Update works out sealing, menu states, forced tilt, liquid,
 * gas, solid and particle drawing, shaking and link state, then snaps the vessel to whatever it is
 * linked to. LateUpdate runs after that and corrects the particle systems.
 */
using UnityEngine;
using UnityEngine.Rendering;

public partial class _ShiGuan_052 : MonoBehaviour
{
	/// <summary>
	/// Cached "body" child; its renderer's shadow mode is switched every frame and its local scale
	/// sets the mesh scale factors.
	/// </summary>
	private GameObject gmeBody;
	/// <summary>
	/// World pose saved when a shake starts and restored when the shake's lifetime runs out.
	/// </summary>
	private Vector3 backupPosition, backupeulerAngles;

	/// <summary>
	/// Child whose world position feeds link-to entries 0, 1 and 3 and whose local offset positions
	/// non-hose links.
	/// </summary>
	private GameObject linkToCenter;

	/// <summary>
	/// Outlet child; it feeds link-by entry 0 and is used in the sealing distance test.
	/// </summary>
	private GameObject linkByCenterShiGuanKou;

	private GameObject linkByCenterShiGuanDi;

	/// <summary>
	/// Temporary parent instantiated for a shake and destroyed when the shake ends.
	/// </summary>
	private GameObject gmeShake;

	private GameObject gmeLiquidMesh;

	/// <summary>
	/// Body scale x relative to 0.024, so a body scaled 0.024 gives 1; it multiplies every
	/// horizontal size in the geometry tables.
	/// </summary>
	private float initMeshScaleX;

	/// <summary>
	/// Body scale y relative to 0.02146; it multiplies every vertical size in the geometry tables.
	/// </summary>
	private float initMeshScaleY;

	/// <summary>
	/// Capacity relative to the 98.125 reference, e.g. 10.85 / 98.125 ≈ 0.1106 for the "10ml"
	/// variant.
	/// </summary>
	private float initmlScale;

	private GameObject gmeGasMesh;

	private GameObject gmeSolidMesh;

	private GameObject gmeSolidMeshFenMo;

	private GameObject[] gmeSolidMeshKeLi;

	private GameObject gmePSQiPaoTypeA;

	private GameObject gmePSQiPaoTypeB;

	public ParticleSystem psParticleSteam;

	private GameObject gmePSChenDianTypeA;

	private GameObject gmePSChenDianTypeB;

	private LabObjectChem labObj;

	/// <summary>
	/// Capacity key such as "10ml"; its first two characters are parsed as a number when sizing the
	/// shake offset.
	/// </summary>
	private string mlType;

	/// <summary>
	/// Nominal capacity matched to the name prefix; it feeds only initmlScale.
	/// </summary>
	private float fml;

	/// <summary>
	/// Inset applied to the desktop x and z bounds so the vessel's footprint stays on the desk; it
	/// stays 0 when no capacity case matches.
	/// </summary>
	private float halfR;

	/// <summary>
	/// Time.time when the current shake began; compared against lifeTimeZD to end it.
	/// </summary>
	private float startTimeZD;

	/// <summary>
	/// True while this component drives a shake, which is separate from the requested isZhenDang
	/// flag.
	/// </summary>
	private bool isShaking;

	private void Awake()
	{
		Rigidbody rigidbody;
		Lab3D.LinkByProperty linkByPropertyX;
		Lab3D.LinkToProperty linkToProperty;
		// Child lookups come first because the capacity branch below renames the object, and
		// labObj.name copies the new name.
		gmeBody = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "body");
		gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PSQiPaoTypeA");
		gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PSQiPaoTypeB");
		gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PSChenDianTypeA");
		gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PSChenDianTypeB");
		linkToCenter = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "链点");
		linkByCenterShiGuanKou = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "出气口");
		linkByCenterShiGuanDi = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "软管底部");
		// The name prefix picks capacity and renames the object with the shared counter,
		// post-incremented. With ObjNameNO at 5, "ShiGuan10..." becomes "ShiGuan10_5" and the
		// counter becomes 6. With no matching prefix the name and counter stay as they are and
		// mlType stays null.
		if (base.gameObject.name.StartsWith("ShiGuan06"))
		{
			mlType = "06ml";
			fml = 6.28f;
			base.gameObject.name = "ShiGuan06_" + Lab3D.ObjNameNO++;
		}
		else if (base.gameObject.name.StartsWith("ShiGuan10"))
		{
			mlType = "10ml";
			fml = 10.85f;
			base.gameObject.name = "ShiGuan10_" + Lab3D.ObjNameNO++;
		}
		else if (base.gameObject.name.StartsWith("ShiGuan21"))
		{
			mlType = "21ml";
			fml = 21.2f;
			base.gameObject.name = "ShiGuan21_" + Lab3D.ObjNameNO++;
		}
		else if (base.gameObject.name.StartsWith("ShiGuan36"))
		{
			mlType = "36ml";
			fml = 36.6f;
			base.gameObject.name = "ShiGuan36_" + Lab3D.ObjNameNO++;
		}
		else if (base.gameObject.name.StartsWith("ShiGuan50"))
		{
			mlType = "50ml";
			fml = 50.24f;
			base.gameObject.name = "ShiGuan50_" + Lab3D.ObjNameNO++;
		}
		else if (base.gameObject.name.StartsWith("ShiGuan98"))
		{
			mlType = "98ml";
			fml = 98.125f;
			base.gameObject.name = "ShiGuan98_" + Lab3D.ObjNameNO++;
		}
		gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "liquidMesh");
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "gasMesh");
		// These scale factors must be computed before Start, which reads them to build the
		// geometry tables, and before the menu position below.
		initMeshScaleX = gmeBody.transform.localScale.x / 0.024f;
		initMeshScaleY = gmeBody.transform.localScale.y / 0.02146f;
		initmlScale = fml / 98.125f;
		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "solidMesh");
		gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "solidMeshFenMo");
		// Ten granule slots are looked up by suffix 0 to 9 and passed as one array to DrawAll.
		gmeSolidMeshKeLi = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "solidMeshKeLi" + i);
		}
		labObj = new LabObjectChem();
		labObj.gmeObj = base.gameObject;
		labObj.name = base.gameObject.name;
		// ObjNameNO - 1 is the number just given to the object name, because the counter was
		// post-incremented above.
		labObj.showName = "试管" + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		labObj.chemContainer.labObj = labObj;
		// A null mlType falls to default, which logs an error and leaves halfR at 0.
		switch (mlType)
		{
		case "06ml":
			labObj.prefabName = "试管06ml";
			labObj.type = "试管类06ml";
			halfR = 0.03f;
			break;
		case "10ml":
			labObj.prefabName = "试管10ml";
			labObj.type = "试管类10ml";
			halfR = 0.03f;
			break;
		case "21ml":
			labObj.prefabName = "试管21ml";
			labObj.type = "试管类21ml";
			halfR = 0.03f;
			break;
		case "36ml":
			labObj.prefabName = "试管36ml";
			labObj.type = "试管类36ml";
			halfR = 0.03f;
			break;
		case "50ml":
			labObj.prefabName = "试管50ml";
			labObj.type = "试管类50ml";
			halfR = 0.03f;
			break;
		case "98ml":
			labObj.prefabName = "试管98ml";
			labObj.type = "试管类98ml";
			halfR = 0.03f;
			break;
		default:
			Debug.LogError("试管尚未设置");
			break;
		}
		// The spawn pose and scale are stored so Start can reset the transform to them.
		labObj.position0 = base.transform.position;
		labObj.eulerAngles0 = base.transform.eulerAngles;
		labObj.scale0 = base.transform.localScale;
		labObj.isCastShadows = true;
		labObj.isRigidbody = true;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		// Mass is read from the Rigidbody if one exists, else 1.
		rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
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
		// Position is held in the desktop box, shrunk by halfR on x and z only; y uses the full
		// desktop range.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
		// Rotation is fixed on x and y and free only about z, which is the axis used for tilting
		// and shaking. Linear and angular velocity are fixed at zero.
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinVelocity = Vector3.zero;
		labObj.limitAVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitAVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitAVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinAngleVelocity = Vector3.zero;
		// Link-by entry 0 accepts one "液体" link at the outlet, within ±0.02 on x and z and -0.05
		// to 0.03 on y. UpdateLinkByPropertys moves its position to the outlet each frame.
		linkByPropertyX = new Lab3D.LinkByProperty();
		linkByPropertyX.linkType = "液体";
		linkByPropertyX.linkNameSW = "出气口";
		linkByPropertyX.maxLinkCount = 1;
		linkByPropertyX.rangeMin.x = -0.02f;
		linkByPropertyX.rangeMax.x = 0.02f;
		linkByPropertyX.rangeMin.y = -0.05f;
		linkByPropertyX.rangeMax.y = 0.03f;
		linkByPropertyX.rangeMin.z = -0.02f;
		linkByPropertyX.rangeMax.z = 0.02f;
		labObj.linkByPropertys.Add(linkByPropertyX);
		// Link-by entry 1 accepts one "气体" link at the "软管底部" child, with a much tighter ±0.003
		// window on x and z.
		linkByPropertyX = new Lab3D.LinkByProperty();
		linkByPropertyX.linkType = "气体";
		linkByPropertyX.linkNameSW = "软管底部";
		linkByPropertyX.maxLinkCount = 1;
		linkByPropertyX.rangeMin.x = -0.003f;
		linkByPropertyX.rangeMax.x = 0.003f;
		linkByPropertyX.rangeMin.y = -0.05f;
		linkByPropertyX.rangeMax.y = 0.03f;
		linkByPropertyX.rangeMin.z = -0.003f;
		linkByPropertyX.rangeMax.z = 0.003f;
		labObj.linkByPropertys.Add(linkByPropertyX);
		// Link-to entry 0 slides along y within a window that widens with capacity, from ±0.04 at
		// 6ml to ±0.1 at 98ml. Both rangeMin/rangeMax and _rangeMin/_rangeMax get the same values.
		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "钥孔";
		linkToProperty.linkNameSW = "链点";
		linkToProperty.position = base.gameObject.transform.position;
		linkToProperty.yRevType = Lab3D.RevType.HuaDong;
		switch (mlType)
		{
		case "06ml":
			linkToProperty.rangeMin.y = -0.04f;
			linkToProperty.rangeMax.y = 0.04f;
			linkToProperty._rangeMin.y = -0.04f;
			linkToProperty._rangeMax.y = 0.04f;
			break;
		case "10ml":
			linkToProperty.rangeMin.y = -0.048f;
			linkToProperty.rangeMax.y = 0.048f;
			linkToProperty._rangeMin.y = -0.048f;
			linkToProperty._rangeMax.y = 0.048f;
			break;
		case "21ml":
			linkToProperty.rangeMin.y = -0.06f;
			linkToProperty.rangeMax.y = 0.06f;
			linkToProperty._rangeMin.y = -0.06f;
			linkToProperty._rangeMax.y = 0.06f;
			break;
		case "36ml":
			linkToProperty.rangeMin.y = -0.072f;
			linkToProperty.rangeMax.y = 0.072f;
			linkToProperty._rangeMin.y = -0.072f;
			linkToProperty._rangeMax.y = 0.072f;
			break;
		case "50ml":
			linkToProperty.rangeMin.y = -0.08f;
			linkToProperty.rangeMax.y = 0.08f;
			linkToProperty._rangeMin.y = -0.08f;
			linkToProperty._rangeMax.y = 0.08f;
			break;
		case "98ml":
			linkToProperty.rangeMin.y = -0.1f;
			linkToProperty.rangeMax.y = 0.1f;
			linkToProperty._rangeMin.y = -0.1f;
			linkToProperty._rangeMax.y = 0.1f;
			break;
		}
		linkToProperty.ryRevType = 1;
		linkToProperty.ry = 0f;
		linkToProperty.isCheckByColliderTrigger = true;
		labObj.linkToPropertys.Add(linkToProperty);
		// Link-to entry 1 repeats entry 0's sliding window for the "硬软直接导管" link type.
		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "硬软直接导管";
		linkToProperty.linkNameSW = "链点";
		linkToProperty.position = base.gameObject.transform.position;
		linkToProperty.yRevType = Lab3D.RevType.HuaDong;
		switch (mlType)
		{
		case "06ml":
			linkToProperty.rangeMin.y = -0.04f;
			linkToProperty.rangeMax.y = 0.04f;
			linkToProperty._rangeMin.y = -0.04f;
			linkToProperty._rangeMax.y = 0.04f;
			break;
		case "10ml":
			linkToProperty.rangeMin.y = -0.048f;
			linkToProperty.rangeMax.y = 0.048f;
			linkToProperty._rangeMin.y = -0.048f;
			linkToProperty._rangeMax.y = 0.048f;
			break;
		case "21ml":
			linkToProperty.rangeMin.y = -0.06f;
			linkToProperty.rangeMax.y = 0.06f;
			linkToProperty._rangeMin.y = -0.06f;
			linkToProperty._rangeMax.y = 0.06f;
			break;
		case "36ml":
			linkToProperty.rangeMin.y = -0.072f;
			linkToProperty.rangeMax.y = 0.072f;
			linkToProperty._rangeMin.y = -0.072f;
			linkToProperty._rangeMax.y = 0.072f;
			break;
		case "50ml":
			linkToProperty.rangeMin.y = -0.08f;
			linkToProperty.rangeMax.y = 0.08f;
			linkToProperty._rangeMin.y = -0.08f;
			linkToProperty._rangeMax.y = 0.08f;
			break;
		case "98ml":
			linkToProperty.rangeMin.y = -0.1f;
			linkToProperty.rangeMax.y = 0.1f;
			linkToProperty._rangeMin.y = -0.1f;
			linkToProperty._rangeMax.y = 0.1f;
			break;
		}
		linkToProperty.ryRevType = 1;
		linkToProperty.ry = 0f;
		linkToProperty.isCheckByColliderTrigger = true;
		labObj.linkToPropertys.Add(linkToProperty);
		// Link-to entry 2 fixes all three axes at the object origin; it is not checked by trigger,
		// and UpdateLinkToPropertys keeps it at the transform position.
		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "软管";
		linkToProperty.linkNameSW = "软饱和管";
		linkToProperty.position = base.gameObject.transform.position;
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin = new Vector3(0f, 0f, 0f);
		linkToProperty.isCheckByColliderTrigger = false;
		labObj.linkToPropertys.Add(linkToProperty);
		Lab3D.AddTCBoxA(labObj, "链点");
		// intDates[0] holds the requested tilt in degrees. Update snaps to it when it is 0, -45 or
		// -95, and link-to entry 0 is enabled only when it is 0 or 180.
		labObj.intDates.Add(0);
		labObj.isMenuEnable = false;
		labObj.labMenu = new LabMenu();
		// The menu offset grows with the body width, e.g. (30, 30, 0) when initMeshScaleX is 1.
		labObj.labMenu.menuPosition = new Vector3(30f * initMeshScaleX, 30f * initMeshScaleX, 0f);
		labObj.labMenu.iCount = 10;
		labObj.labMenu.strMenu = new string[10];
		labObj.labMenu.iMenuState = new int[10];
		// Entries 0 to 2 start enabled and 3 to 9 start hidden. Update refreshes only entries 0 to
		// 2, and only when the menu is enabled and auto-controlled.
		labObj.labMenu.strMenu[0] = "装入固体";
		labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu[1] = "装入液体";
		labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu[2] = "根据需要打开气体排出口";
		labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu[3] = "根据需要关闭气体排出口";
		labObj.labMenu.iMenuState[3] = (int)EnumMenuState.Hide;
		labObj.labMenu.strMenu[4] = "根据需要打开液体排出口";
		labObj.labMenu.iMenuState[4] = (int)EnumMenuState.Hide;
		labObj.labMenu.strMenu[5] = "根据需要关闭液体排出口";
		labObj.labMenu.iMenuState[5] = (int)EnumMenuState.Hide;
		labObj.labMenu.strMenu[6] = "清空管内物质";
		labObj.labMenu.iMenuState[6] = (int)EnumMenuState.Hide;
		labObj.labMenu.strMenu[7] = "清空管外物质";
		labObj.labMenu.iMenuState[7] = (int)EnumMenuState.Hide;
		labObj.labMenu.strMenu[8] = "移离酒精灯火焰";
		labObj.labMenu.iMenuState[8] = (int)EnumMenuState.Hide;
		labObj.labMenu.strMenu[9] = "移近酒精灯火焰";
		labObj.labMenu.iMenuState[9] = (int)EnumMenuState.Hide;
		labObj.settingDialogName = "试管设置";
		Lab3D.labObjs.Add(labObj);
	}

	private void Start()
	{
		// The steam effect starts stopped; Update restarts it through DrawZhengQi only while the
		// vessel is not sealed.
		psParticleSteam.Stop();
		// HRStep has ten rows that pair a Y-scaled height with an X-scaled size. Heights rise from
		// 0.002 to 0.01, then jump to 0.1991; sizes rise to 0.0113 and then hold. This builds a
		// profile that is wide above a narrow rounded base. The table must be filled before
		// CreatInitMesh runs.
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
		labObj.labRongQi.CreatInitMesh(true, true, true);
		// HVStep pairs two heights with volumes, mapping the bottom at 0.001 to 0 and the top at
		// 0.198 to 98 * initmlScale. For 98ml that top value is 98.
		labObj.labRongQi.HVCount = 2;
		labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
		labObj.labRongQi.HVStep[0, 0] = 0.001f * initMeshScaleY;
		labObj.labRongQi.HVStep[0, 1] = 0f;
		labObj.labRongQi.HVStep[1, 0] = 0.198f * initMeshScaleY;
		labObj.labRongQi.HVStep[1, 1] = 98f * initmlScale;
		// QDStep pairs tilt angles from 90 down to 30 with volumes that rise with capacity. The
		// higher volumes go with the lower angles.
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
		// QDSolidStep is symmetric: ±95.1 degrees pair with ∓0.0115 scaled offsets, and 0 degrees
		// pairs with 0.
		labObj.labRongQi.QDSolidCount = 3;
		labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
		labObj.labRongQi.QDSolidStep[0, 0] = -95.1f;
		labObj.labRongQi.QDSolidStep[0, 1] = 0.0115f * initMeshScaleX;
		labObj.labRongQi.QDSolidStep[1, 0] = 0f;
		labObj.labRongQi.QDSolidStep[1, 1] = 0f;
		labObj.labRongQi.QDSolidStep[2, 0] = 95.1f;
		labObj.labRongQi.QDSolidStep[2, 1] = -0.0115f * initMeshScaleX;
		// talmeRelPoint sits at the top edge of the HRStep profile (x -0.0111, y 0.1991 scaled).
		// Update uses half its y as the pivot height for forced tilting.
		labObj.labRongQi.talmeRelPoint = new Vector2(-0.0111f * initMeshScaleX, 0.1991f * initMeshScaleY);
		labObj.labRongQi.yBottomQD = 0.002f * initMeshScaleY;
		labObj.labRongQi.maxHeightQD = 0.25f * initMeshScaleY;
		labObj.labRongQi.SQXb2 = 0.2f;
		labObj.labRongQi.daoGuanAxisMin = new Vector3(0f, 0.002f * initMeshScaleY, 0f);
		labObj.labRongQi.daoGuanAxisMax = new Vector3(0f, 0.1988f * initMeshScaleY, 0f);
		labObj.labRongQi.daoGuanAxisR = 0.009f * initMeshScaleX;
		// Maximum volume is the last HVStep volume times 1E-06. For 10ml that is 98 * 0.1106 ≈
		// 10.84, giving about 1.084E-05.
		labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1E-06f;
		LabRongQi.initGasDX(labObj.chemContainer);
		labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0f, 0.001f, 0f);
		labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0f, 0.001f, 0f);
		labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0f, 0.01f, 0f);
		labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0f, 0.01f, 0f);
		// The four particle systems are cached together with their emission and shape modules and
		// then stopped, so drawing code can drive them later.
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
		// The transform is reset to the pose captured in Awake: rotation is cleared to identity
		// before Rotate applies the stored euler angles.
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}
		// Limits are applied and link points refreshed before the direct Update call, so the first
		// drawn frame already uses corrected positions.
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Update();
	}

	/// <summary>
	/// Only colliders on the "气体" layer are tracked; other layers are ignored.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer != LayerMask.NameToLayer("气体"))
		{
			return;
		}
		labObj.gmeLinkByColliders.Add(other.gameObject);
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.gameObject.layer != LayerMask.NameToLayer("气体"))
		{
			return;
		}
		// Exit removes only the first matching entry. If the same object entered twice, one entry
		// remains after one exit.
		for (int i = 0; i < labObj.gmeLinkByColliders.Count; i++)
		{
			if (labObj.gmeLinkByColliders[i] == other.gameObject)
			{
				labObj.gmeLinkByColliders.RemoveAt(i);
				return;
			}
		}
	}

	private void LateUpdate()
	{
		LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
	}

	private void Update()
	{
		// Sealing is worked out again each frame from false. It becomes true only when the first
		// linked-by object whose name starts with "气体发生器", and which has links of its own, sits
		// within 0.001 of the outlet. The loop stops at that first such object.
		labObj.chemContainer.isMiFeng = false;
		for (int i = 0; i < labObj.linkedBys.Count; i++)
		{
			LabObject linkedByObj = Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid);
			if (linkedByObj.name.StartsWith("气体发生器") && linkedByObj.linkedBys.Count > 0)
			{
				if (Vector3.Distance(linkByCenterShiGuanKou.transform.position, linkedByObj.gmeObj.transform.position) < 0.001f)
				{
					labObj.chemContainer.isMiFeng = true;
				}
				break;
			}
		}
		// Any requested tilt other than 0 or 180 turns off link-to entry 0; the link-toggle block
		// later in Update sets it again.
		if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
		{
			labObj.linkToPropertys[0].isEnable = false;
		}
		if (labObj.isMenuEnable && labObj.isMenuAutoControl)
		{
			// Entry 0 is enabled first and then set to 0 by any blocking condition: sealed,
			// isTalmeRel, isDaoZhi, linked by anything, more than one link, or a single link that
			// is not "液接导管".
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
				if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "液接导管")
				{
					labObj.labMenu.iMenuState[0] = 0;
				}
			}
			if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
				// Entry 1 stays enabled only while isDaoZhi or isTalmeRel is set.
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
				if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "液接导管")
				{
					labObj.labMenu.iMenuState[2] = 0;
				}
			}
		}
		// While isTalmeRel is set, the forced angle is held at 180 with forcing off. This branch
		// has priority over the requested tilt.
		if (labObj.labRongQi.isTalmeRel)
		{
			labObj.labRongQi.isForceDeg = false;
			labObj.labRongQi.forceDeg = 180f;
		}
		else if (!labObj.labRongQi.isZhenDang && ((labObj.intDates[0] == 0 && Mathf.Abs(labObj.labRongQi.forceDeg - 0f) > 1f) || (labObj.intDates[0] == -45 && Mathf.Abs(labObj.labRongQi.forceDeg - -45f) > 1f) || (labObj.intDates[0] == -95 && Mathf.Abs(labObj.labRongQi.forceDeg - -95f) > 1f)))
		{
			// This runs when not shaking and intDates[0] is 0, -45 or -95 but forceDeg is more
			// than 1 degree away from it. The code undoes the current z rotation about a pivot at
			// half the top height, clears the rotation, then rotates by the target about the same
			// pivot. For example, a target of -45 with forceDeg 0 gives a gap of 45, which
			// triggers the snap.
			labObj.labRongQi.isForceDeg = true;
			labObj.labRongQi.forceDeg = labObj.intDates[0];
			Vector3 localPivot = new Vector3(0f, labObj.labRongQi.talmeRelPoint.y / 2f, 0f);
			Vector3 pivot = base.gameObject.transform.TransformPoint(localPivot);
			labObj.gmeObj.transform.RotateAround(pivot, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
			labObj.gmeObj.transform.rotation = Quaternion.identity;
			labObj.gmeObj.transform.RotateAround(pivot, Vector3.forward, labObj.intDates[0]);
		}
		// At -95 degrees, with no isTalmeRel and nothing linked by, the liquid is cleared on every
		// frame the condition holds.
		if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.forceDeg == -95f && labObj.linkedBys.Count == 0)
		{
			labObj.chemContainer.ClearLiquid();
		}
		labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
		// For each reaction in the child container, each gas-phase product sets qi_pao_molB to
		// fLastMol times its product coefficient. Later matches overwrite earlier ones instead of
		// summing.
		if (labObj.chemContainer.sonLabObj != null)
		{
			for (int f = 0; f < labObj.chemContainer.sonLabObj.chemContainer.fcs.Count; f++)
			{
				for (int g = 0; g < labObj.chemContainer.sonLabObj.chemContainer.fcs[f].productCount; g++)
				{
					int h = ChemCommon.ypname_to_index_in_ChemContainer(labObj.chemContainer.sonLabObj.chemContainer, labObj.chemContainer.sonLabObj.chemContainer.fcs[f].strProduct[g]);
					if (labObj.chemContainer.sonLabObj.chemContainer.yp[h].wutai == "气体")
					{
						labObj.chemContainer.qi_pao_molB = labObj.chemContainer.sonLabObj.chemContainer.fcs[f].fLastMol * labObj.chemContainer.sonLabObj.chemContainer.fcs[f].iProduct[g];
					}
				}
			}
		}
		labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
		labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
		// Steam is stopped while sealed; otherwise DrawZhengQi handles it.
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
		// A STATIC object with the mouse down has gravity turned off, is put to sleep and has its
		// velocity zeroed. Otherwise the Rigidbody flags are restored from labObj, and x and z
		// velocity are cleared while y is kept.
		if (base.gameObject.layer == LayerMask.NameToLayer("STATIC") && Lab3D.mouseState == MouseState.MouseDown)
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
		// The body casts shadows if shadows are forced on or the object is on the STATIC layer;
		// otherwise shadow casting is off.
		if (Lab3D.isAlwaysShowShadow)
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
		}
		else if (base.gameObject.layer == LayerMask.NameToLayer("STATIC"))
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
		}
		else
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
		}
		// A shake request is accepted only when nothing links to the vessel and it has no links,
		// or only one "液接导管" link. Otherwise the request is cancelled. The shake parent is placed
		// above the vessel by the capacity number times 0.0075, so "10ml" gives 0.075.
		if (labObj.labRongQi.isZhenDang && !isShaking)
		{
			if (labObj.linkedBys.Count == 0 && (labObj.linkedTos.Count == 0 || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == "液接导管")))
			{
				backupPosition = base.gameObject.transform.position;
				backupeulerAngles = base.gameObject.transform.eulerAngles;
				Vector3 shakePosition = base.gameObject.transform.position + new Vector3(0f, float.Parse(mlType.Substring(0, 2)) * 0.0075f, 0f);
				gmeShake = Object.Instantiate(Resources.Load("gmePublic/ShakeContainer"), shakePosition, Quaternion.identity) as GameObject;
				base.gameObject.transform.parent = gmeShake.transform;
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
			// When lifeTimeZD has passed, the saved pose is restored and the parent destroyed.
			// Until then currentRadZD moves back and forth between minRadZD and maxRadZD at
			// speedZD per second, and a value past 180 is replaced by its negative.
			if (Time.time - startTimeZD > labObj.labRongQi.lifeTimeZD)
			{
				isShaking = false;
				base.gameObject.transform.position = backupPosition;
				base.gameObject.transform.eulerAngles = backupeulerAngles;
				Object.Destroy(gmeShake);
				labObj.labRongQi.isZhenDang = false;
			}
			else
			{
				// Each frame the vessel is parented to the shake object so that rotating the
				// parent swings it about the raised pivot. Its local rotation is zeroed and it is
				// unparented, keeping the swung world pose.
				base.gameObject.transform.parent = gmeShake.transform;
				if (labObj.labRongQi.boolZD)
				{
					if (labObj.labRongQi.currentRadZD > 180f)
					{
						labObj.labRongQi.currentRadZD = -labObj.labRongQi.currentRadZD;
					}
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
				else if (labObj.labRongQi.currentRadZD > labObj.labRongQi.minRadZD)
				{
					labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
				}
				else
				{
					labObj.labRongQi.boolZD = true;
					labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
				}
				gmeShake.transform.eulerAngles = new Vector3(0f, 0f, labObj.labRongQi.currentRadZD);
				base.gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
				base.gameObject.transform.parent = null;
			}
		}
		// While isTalmeRel is set or a shake is active, link-by entries are turned off, and so are
		// all link-to entries except "液接导管". Otherwise everything is turned back on, except that
		// entry 0 also needs a tilt of 0 or 180.
		if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
		{
			foreach (Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys)
			{
				linkByProperty.isEnable = false;
			}
			foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
			{
				if (linkToProperty.linkType != "液接导管")
				{
					linkToProperty.isEnable = false;
				}
			}
		}
		else
		{
			foreach (Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys)
			{
				linkByProperty.isEnable = true;
			}
			foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
			{
				linkToProperty.isEnable = linkToProperty != labObj.linkToPropertys[0] || labObj.intDates[0] == 0 || labObj.intDates[0] == 180;
			}
		}
		// Link points are refreshed, links resolved and the vessel snapped to them before limits
		// are applied. The points are then refreshed again so they match the corrected transform.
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
		// Only the outlet reference is null-checked; the bottom child is read whenever the outlet
		// exists.
		if (linkByCenterShiGuanKou != null)
		{
			labObj.linkByPropertys[0].position = linkByCenterShiGuanKou.transform.position;
			labObj.linkByPropertys[1].position = linkByCenterShiGuanDi.transform.position;
		}
	}

	public void UpdateLinkToPropertys()
	{
		// Entries 0, 1 and 3 follow the link centre child, while entry 2 follows the object
		// origin, which matches its fixed-point setup.
		labObj.linkToPropertys[0].position = linkToCenter.transform.position;
		labObj.linkToPropertys[1].position = linkToCenter.transform.position;
		labObj.linkToPropertys[2].position = base.gameObject.transform.position;
		labObj.linkToPropertys[3].position = linkToCenter.transform.position;
	}

	public void UpdateTransFormForLink()
	{
		// Snapping is skipped while a STATIC object is held with the mouse down.
		if (base.gameObject.layer == LayerMask.NameToLayer("STATIC") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			// Any link other than "液接导管" makes the body kinematic and places it at the partner's
			// point plus the stored offset. A "软管" link places the origin there; other types
			// subtract the world-space offset of the link centre child, so that child lands on the
			// point.
			if (linkedTo.linkType != "液接导管")
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				if (linkedTo.linkType == "软管")
				{
					labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
				}
				else
				{
					labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition - base.gameObject.transform.TransformVector(linkToCenter.transform.localPosition);
				}
			}
			else if ((labObj.gmeObj.layer == LayerMask.NameToLayer("STATIC") || labObj.linkedTos.Count == 1) && Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
			{
				GameObject gmeObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObj.transform.position.z);
			}
		}
	}
}
