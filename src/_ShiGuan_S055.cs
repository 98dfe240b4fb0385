/*
 * Drives one tube-shaped container in the 3D chemistry scene. Awake builds its LabObjectChem
 * record (capacity, desktop limits, link points, context menu) and registers it in Lab3D.labObjs.
 * Start then fills the labRongQi profile tables that drive the liquid meshes, pouring and particle
 * effects. Each frame, Update recomputes sealing and menu states, enforces preset tilt angles, and
 * can split the lowest-density liquid between two helper child tubes. It then redraws the
 * contents, runs the shake animation and re-syncs link positions. intDates[0] holds the requested
 * tilt angle and is read both by the tilt code and by the link enable rules.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Rendering;
using UnityEngine.UI;
public partial class _ShiGuan_S055 : MonoBehaviour
{
	/// <summary>
	/// Visible body child; its local scale sets initMeshScaleX/Y in Awake, and its renderer's
	/// shadow mode is switched every frame.
	/// </summary>
	private GameObject gmeBody;
	/// <summary>
	/// World pose saved when a shake starts and restored when it ends.
	/// </summary>
	private Vector3 backupPosition, backupeulerAngles;
	/// <summary>
	/// Child marker whose position is copied into link targets 0, 1 and 3 each frame, and whose
	/// local offset is used when snapping onto a partner.
	/// </summary>
	private GameObject linkToCenter;
	/// <summary>
	/// Child marker that positions the single attach point others connect to; it is also the point
	/// checked for a sealing object.
	/// </summary>
	private GameObject linkByCenterShiGuanKou;

	/// <summary>
	/// Temporary pivot created for a shake; the object is re-parented to it each shaking frame, and
	/// it is destroyed when the shake time runs out.
	/// </summary>
	private GameObject gmeShake;

	private GameObject gmeLayeredShiGuan; //隔板试管
	private GameObject gmeTiDaiShiGuan;   //托底试管
	/// <summary>
	/// Clone of the helper tube's liquid child; it is made once per tilt episode (guarded by
	/// iCreateCount) and re-cut every tilted frame.
	/// </summary>
	private GameObject gmeOtherLiquidMesh;

	/// <summary>
	/// Chem records looked up from the two helper child tubes each frame while isNeedLayer is set;
	/// they exchange the lowest-density liquid with this container.
	/// </summary>
	private LabObjectChem labShiGuanLayer;
	private LabObjectChem labTiDaiShiGuan;
	private GameObject gmeLiquidMesh;
	/// <summary>
	/// Ratios of the body's local scale to 0.024 (x) and 0.02146 (y). Every radius and height table
	/// in Start is multiplied by them, so a body x scale of 0.048 gives 2 and doubles all radii.
	/// </summary>
	private float initMeshScaleX;
	private float initMeshScaleY;
	/// <summary>
	/// fml divided by 98.125, used to scale every volume entry; fml 10.85 gives about 0.1106.
	/// </summary>
	private float initmlScale;
	private GameObject gmeGasMesh;
	private GameObject gmeSolidMesh;
	private GameObject gmeSolidMeshFenMo;  //微粒状固体（粉末）
	/// <summary>
	/// Ten granular-solid children found by the shared prefix plus a digit 0 to 9; DrawAll receives
	/// them by ref.
	/// </summary>
	private GameObject[] gmeSolidMeshKeLi = new GameObject[10];  //粒状固体（可立)
	private GameObject gmePSQiPaoTypeA;
	private GameObject gmePSQiPaoTypeB;
	public ParticleSystem psParticleSteam;
	private GameObject gmePSChenDianTypeA;
	private GameObject gmePSChenDianTypeB;
	private LabObjectChem labObj;

	/// <summary>
	/// Variant tag and volume value chosen from the object's name in Awake; the first two
	/// characters of mlType are also parsed as a number to size the shake lift.
	/// </summary>
	private string mlType;
	private float fml;
	/// <summary>
	/// Half-width that pulls the desktop position limits inward on x and z.
	/// </summary>
	private float halfR;
	private float startTimeZD = 0.0f; //震荡开始时间
	private bool isShaking = false; //震荡动作是否在执行
	/// <summary>
	/// When set, Update shares the lowest-density liquid with the helper tubes; when cleared, it
	/// removes that liquid from all three containers.
	/// </summary>
	public bool isNeedLayer = false;
	private GameObject otherShiGuan = null;
	private GameObject gmeRongQi;

	/// <summary>
	/// Liquid phases seen in the container, each added once and sorted by midu so that index 0 is
	/// the least dense.
	/// </summary>
	private List<ChemYP> liquidYPs = new List<ChemYP>();
	private List<GameObject> LiquidMeshObjs = new List<GameObject>();
	/// <summary>
	/// 0 until gmeOtherLiquidMesh has been cloned and 1 after; it resets to 0 only when the helper
	/// tube's liquid child can no longer be found.
	/// </summary>
	private int iCreateCount = 0;
	private int iState = 0;

	/// <summary>
	/// Builds and registers the LabObjectChem for this instance; Start relies on labObj, fml and
	/// the mesh scale ratios set here.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	void Awake()
	{
		int i;
		Rigidbody body;
		Lab3D.LinkByProperty linkedByOut;
		Lab3D.LinkToProperty linkTo;

		this.gmeBody = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "khxt00uPbCqQ4");
		this.gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "khxt00uPbCqQ4");
		this.gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "khxt00uPbCqQ4");
		this.gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "khxt00uPbCqQ4");
		this.gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "khxt00uPbCqQ4");
		this.gmeRongQi = Lab3D.GetChildGameObjectByName(this.gameObject, "khxt00uPbCqQ4");
		this.linkToCenter = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "khxt00uPbCqQ4");
		this.linkByCenterShiGuanKou = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "khxt00uPbCqQ4");

		// The object's name prefix picks fml and the variant tag, and the object is renamed with
		// the shared Lab3D.ObjNameNO counter, which is post-incremented so each instance gets its
		// own suffix. If no branch matches, mlType stays null and the variant check below logs an
		// error.
		if (this.gameObject.name.StartsWith("khxt00uPbCqQ4"))
		{
			mlType = "khxt00uPbCqQ4";
			fml = 6.28f;
			gameObject.name = "khxt00uPbCqQ4" + Lab3D.ObjNameNO++;
		}
		else if (this.gameObject.name.StartsWith("khxt00uPbCqQ4"))
		{
			mlType = "khxt00uPbCqQ4";
			fml = 10.85f;
			gameObject.name = "khxt00uPbCqQ4" + Lab3D.ObjNameNO++;
		}
		else if (this.gameObject.name.StartsWith("khxt00uPbCqQ4"))
		{
			mlType = "khxt00uPbCqQ4";
			fml = 21.2f;
			gameObject.name = "khxt00uPbCqQ4" + Lab3D.ObjNameNO++;
		}
		else if (this.gameObject.name.StartsWith("khxt00uPbCqQ4"))
		{
			mlType = "khxt00uPbCqQ4";
			fml = 36.6f;
			gameObject.name = "khxt00uPbCqQ4" + Lab3D.ObjNameNO++;
		}
		else if (this.gameObject.name.StartsWith("khxt00uPbCqQ4"))
		{
			mlType = "khxt00uPbCqQ4";
			fml = 50.24f;
			gameObject.name = "khxt00uPbCqQ4" + Lab3D.ObjNameNO++;
		}
		else if (this.gameObject.name.StartsWith("khxt00uPbCqQ4"))
		{
			mlType = "khxt00uPbCqQ4";
			fml = 98.125f;
			gameObject.name = "khxt00uPbCqQ4" + Lab3D.ObjNameNO++;
		}

		this.gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "khxt00uPbCqQ4");
		LiquidMeshObjs.Add(this.gmeLiquidMesh);
		this.gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "khxt00uPbCqQ4");

		// Example: a body scale of (0.024, 0.02146) gives ratios of 1 and 1, so the tables in
		// Start are used as written.
		this.initMeshScaleX = gmeBody.transform.localScale.x / 0.024f;
		this.initMeshScaleY = gmeBody.transform.localScale.y / 0.02146f;
		// Example: fml 21.2 gives 0.216, so the 98 volume entries in Start become about 21.17.
		initmlScale = fml / 98.125f;

		this.gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "khxt00uPbCqQ4");
		this.gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "khxt00uPbCqQ4");
		for (i = 0; i < 10; i++)
		{
			this.gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "khxt00uPbCqQ4" + i.ToString());
		}

		//基类LabObject
		labObj = new LabObjectChem();
		labObj.gmeObj = this.gameObject;//施药器游戏对象
		labObj.name = this.gameObject.name;//施药器实例名
		// showName reuses the counter value just consumed by the rename (ObjNameNO - 1), so it
		// must stay after that rename.
		labObj.showName = "khxt00uPbCqQ4" + (Lab3D.ObjNameNO - 1);//施药器显示名称
		labObj.parentName = "";
		// Back-reference so the chem container can reach the lab object that owns it.
		labObj.chemContainer.labObj = labObj;

		// Each variant sets its prefab name and type; halfR is 0.03 in every branch.
		if (mlType == "khxt00uPbCqQ4")
		{
			labObj.prefabName = "khxt00uPbCqQ4";//施药器预设名
			labObj.type = "khxt00uPbCqQ4";//施药器类别
			halfR = 0.03f;
		}
		else if (mlType == "khxt00uPbCqQ4")
		{
			labObj.prefabName = "khxt00uPbCqQ4";
			labObj.type = "khxt00uPbCqQ4";
			halfR = 0.03f;
		}
		else if (mlType == "khxt00uPbCqQ4")
		{
			labObj.prefabName = "khxt00uPbCqQ4";
			labObj.type = "khxt00uPbCqQ4";
			halfR = 0.03f;
		}
		else if (mlType == "khxt00uPbCqQ4")
		{
			labObj.prefabName = "khxt00uPbCqQ4";
			labObj.type = "khxt00uPbCqQ4";
			halfR = 0.03f;
		}
		else if (mlType == "khxt00uPbCqQ4")
		{
			labObj.prefabName = "khxt00uPbCqQ4";
			labObj.type = "khxt00uPbCqQ4";
			halfR = 0.03f;
		}
		else if (mlType == "khxt00uPbCqQ4")
		{
			labObj.prefabName = "khxt00uPbCqQ4";
			labObj.type = "khxt00uPbCqQ4";
			halfR = 0.03f;
		}
		else
		{
			UnityEngine.Debug.LogError("khxt00uPbCqQ4");
		}

		// The spawn pose and scale are kept as the reset state, and Start reapplies them.
		labObj.position0 = transform.position;//施药器原始位置
		labObj.eulerAngles0 = transform.eulerAngles;//施药器原始角度
		labObj.scale0 = transform.localScale;//施药器原始比例
		labObj.isCastShadows = true;//投射阴影
		labObj.isRigidbody = true;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;

		// Mass is copied from the Rigidbody when one is present; otherwise it defaults to 1.
		body = labObj.gmeObj.GetComponent<Rigidbody>();
		if (body != null)
		{
			labObj.mass = body.mass;//施药器质量
		}
		else
		{
			labObj.mass = 1f;
		}

		// Position is clamped to the desktop box shrunk by halfR on x and z; with desktop x from
		// -0.5 to 0.5, the centre may range from -0.47 to 0.47. Rotation about x and y is fixed at
		// 0 while z stays free for tilting, and linear and angular velocity are fixed at zero.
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

		//linkByProperty
		linkedByOut = new Lab3D.LinkByProperty();
		linkedByOut.linkType = "khxt00uPbCqQ4";
		linkedByOut.linkNameSW = "khxt00uPbCqQ4";
		linkedByOut.maxLinkCount = 1;
		linkedByOut.rangeMin.x = -0.02f;
		linkedByOut.rangeMax.x = 0.02f;
		linkedByOut.rangeMin.y = -0.05f;
		linkedByOut.rangeMax.y = 0.03f;
		linkedByOut.rangeMin.z = -0.02f;
		linkedByOut.rangeMax.z = 0.02f;
		labObj.linkByPropertys.Add(linkedByOut);

		//linkToProperty
		linkTo = new Lab3D.LinkToProperty();
		linkTo.linkType = "khxt00uPbCqQ4";
		linkTo.linkNameSW = "khxt00uPbCqQ4";
		linkTo.position = this.gameObject.transform.position;
		linkTo.yRevType = Lab3D.RevType.HuaDong;
		if (mlType == "khxt00uPbCqQ4")
		{
			linkTo.rangeMin.y = -0.04f;
			linkTo.rangeMax.y = 0.04f;
			linkTo._rangeMin.y = -0.04f;
			linkTo._rangeMax.y = 0.04f;
		}
		else if (mlType == "khxt00uPbCqQ4")
		{
			linkTo.rangeMin.y = -0.048f;
			linkTo.rangeMax.y = 0.048f;
			linkTo._rangeMin.y = -0.048f;
			linkTo._rangeMax.y = 0.048f;
		}
		else if (mlType == "khxt00uPbCqQ4")
		{
			linkTo.rangeMin.y = -0.06f;
			linkTo.rangeMax.y = 0.06f;
			linkTo._rangeMin.y = -0.06f;
			linkTo._rangeMax.y = 0.06f;
		}
		else if (mlType == "khxt00uPbCqQ4")
		{
			linkTo.rangeMin.y = -0.072f;
			linkTo.rangeMax.y = 0.072f;
			linkTo._rangeMin.y = -0.072f;
			linkTo._rangeMax.y = 0.072f;
		}
		else if (mlType == "khxt00uPbCqQ4")
		{
			linkTo.rangeMin.y = -0.08f;
			linkTo.rangeMax.y = 0.08f;
			linkTo._rangeMin.y = -0.08f;
			linkTo._rangeMax.y = 0.08f;
		}
		else if (mlType == "khxt00uPbCqQ4")
		{
			linkTo.rangeMin.y = -0.1f;
			linkTo.rangeMax.y = 0.1f;
			linkTo._rangeMin.y = -0.1f;
			linkTo._rangeMax.y = 0.1f;
		}
		linkTo.ryRevType = 1;
		linkTo.ry = 0;
		linkTo.isCheckByColliderTrigger = true;
		labObj.linkToPropertys.Add(linkTo);

		// Second target, with the same sliding ranges as the first; the tilt rule in Update does
		// not touch it.
		linkTo = new Lab3D.LinkToProperty();
		linkTo.linkType = "khxt00uPbCqQ4";
		linkTo.linkNameSW = "khxt00uPbCqQ4";
		linkTo.position = this.gameObject.transform.position;
		linkTo.yRevType = Lab3D.RevType.HuaDong;
		if (mlType == "khxt00uPbCqQ4")
		{
			linkTo.rangeMin.y = -0.04f;
			linkTo.rangeMax.y = 0.04f;
			linkTo._rangeMin.y = -0.04f;
			linkTo._rangeMax.y = 0.04f;
		}
		else if (mlType == "khxt00uPbCqQ4")
		{
			linkTo.rangeMin.y = -0.048f;
			linkTo.rangeMax.y = 0.048f;
			linkTo._rangeMin.y = -0.048f;
			linkTo._rangeMax.y = 0.048f;
		}
		else if (mlType == "khxt00uPbCqQ4")
		{
			linkTo.rangeMin.y = -0.06f;
			linkTo.rangeMax.y = 0.06f;
			linkTo._rangeMin.y = -0.06f;
			linkTo._rangeMax.y = 0.06f;
		}
		else if (mlType == "khxt00uPbCqQ4")
		{
			linkTo.rangeMin.y = -0.072f;
			linkTo.rangeMax.y = 0.072f;
			linkTo._rangeMin.y = -0.072f;
			linkTo._rangeMax.y = 0.072f;
		}
		else if (mlType == "khxt00uPbCqQ4")
		{
			linkTo.rangeMin.y = -0.08f;
			linkTo.rangeMax.y = 0.08f;
			linkTo._rangeMin.y = -0.08f;
			linkTo._rangeMax.y = 0.08f;
		}
		else if (mlType == "khxt00uPbCqQ4")
		{
			linkTo.rangeMin.y = -0.1f;
			linkTo.rangeMax.y = 0.1f;
			linkTo._rangeMin.y = -0.1f;
			linkTo._rangeMax.y = 0.1f;
		}
		linkTo.ryRevType = 1;
		linkTo.ry = 0;
		linkTo.isCheckByColliderTrigger = true;
		labObj.linkToPropertys.Add(linkTo);

		// Third target, which pins all three axes at a fixed point and is not checked through
		// trigger colliders; UpdateLinkToPropertys keeps it at the object's own origin.
		linkTo = new Lab3D.LinkToProperty();
		linkTo.linkType = "khxt00uPbCqQ4";
		linkTo.linkNameSW = "khxt00uPbCqQ4";
		linkTo.position = this.gameObject.transform.position;
		linkTo.xRevType = Lab3D.RevType.DingDian;
		linkTo.yRevType = Lab3D.RevType.DingDian;
		linkTo.zRevType = Lab3D.RevType.DingDian;
		linkTo.rangeMin = new Vector3(0, 0, 0);
		linkTo.isCheckByColliderTrigger = false;
		labObj.linkToPropertys.Add(linkTo);

		Lab3D.AddTCBoxA(labObj, "khxt00uPbCqQ4");
		// intDates[0] is the requested tilt angle in degrees, starting upright at 0.
		labObj.intDates.Add(0);

		//右键菜单
		labObj.isMenuEnable = true;//是否允许右键菜单
		labObj.labMenu = new LabMenu();//右键菜单
		// The menu offset scales with the body width ratio.
		labObj.labMenu.menuPosition = new Vector3(30 * initMeshScaleX, 30 * initMeshScaleX, 0);
		// Ten entries: only entry 2 starts enabled, entries 5 to 7 start in state 2, and the rest
		// start hidden. Update recomputes entries 0, 1, 2, 4, 5 and 6 only when they are not
		// hidden, so hidden entries stay hidden.
		labObj.labMenu.iCount = 10;//右键菜单数目
		labObj.labMenu.strMenu = new string[10];//右键菜单选项文本
		labObj.labMenu.iMenuState = new int[10];//右键菜单选项状态
		labObj.labMenu.strMenu[0] = "khxt00uPbCqQ4";
		labObj.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
		labObj.labMenu.strMenu[1] = "khxt00uPbCqQ4";
		labObj.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
		labObj.labMenu.strMenu[2] = "khxt00uPbCqQ4";
		labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu[3] = "khxt00uPbCqQ4";
		labObj.labMenu.iMenuState[3] = (int)EnumMenuState.Hide;
		labObj.labMenu.strMenu[4] = "khxt00uPbCqQ4";
		labObj.labMenu.iMenuState[4] = (int)EnumMenuState.Hide;
		labObj.labMenu.strMenu[5] = "khxt00uPbCqQ4";
		labObj.labMenu.iMenuState[5] = 2;
		labObj.labMenu.strMenu[6] = "khxt00uPbCqQ4";
		labObj.labMenu.iMenuState[6] = 2;
		labObj.labMenu.strMenu[7] = "khxt00uPbCqQ4";
		labObj.labMenu.iMenuState[7] = 2;
		labObj.labMenu.strMenu[8] = "khxt00uPbCqQ4";
		labObj.labMenu.iMenuState[8] = (int)EnumMenuState.Hide;
		labObj.labMenu.strMenu[9] = "khxt00uPbCqQ4";
		labObj.labMenu.iMenuState[9] = (int)EnumMenuState.Hide;

		labObj.settingDialogName = "khxt00uPbCqQ4";
		// Registering last means the record is complete by the time it sits in Lab3D.labObjs.
		Lab3D.labObjs.Add(labObj);
	}

	/// <summary>
	/// Fills the container geometry tables, caches the particle systems, restores the spawn pose
	/// and runs one Update so the first frame already shows the contents.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	void Start()
	{
		psParticleSteam.Stop();
		// Helper child tubes for liquid layering; the layering code in Update checks each for null
		// before looking up its record.
		gmeLayeredShiGuan = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "khxt00uPbCqQ4");
		gmeTiDaiShiGuan = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "khxt00uPbCqQ4");

		// Ten (height, radius) rows describe the inner wall from bottom to rim. The radius rises
		// from 0.0031 to 0.0113 over heights 0.002 to 0.01, then stays at 0.0113 up to 0.1991, all
		// scaled by the body ratios. The table must be complete before the mesh creation call that
		// follows.
		labObj.labRongQi.HRCount = 10;//半径圆形数组长度
		//自动倒液每秒转动角度
		labObj.labRongQi.degStep = 3.0f;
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

		//创建完整水杯mesh
		labObj.labRongQi.CreatInitMesh(true, true, true);

		// Height-to-volume table: 0 at height 0.001 and 98 × initmlScale at 0.198. Its last row
		// also sets fMaxV further down.
		labObj.labRongQi.HVCount = 2;
		labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
		labObj.labRongQi.HVStep[0, 0] = 0.001f * initMeshScaleY;
		labObj.labRongQi.HVStep[0, 1] = 0f;
		labObj.labRongQi.HVStep[1, 0] = 0.198f * initMeshScaleY;
		labObj.labRongQi.HVStep[1, 1] = 98 * initmlScale;

		//自动倒液
		labObj.labRongQi.QDCount = 6;
		// Rows pair a tilt angle with a volume, from 0 at 90 degrees up to 98 × initmlScale at 30
		// degrees. For fml 6.28 the scale is 0.064, so the 85-degree row holds 1.92.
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

		labObj.labRongQi.QDSolidCount = 3;
		// Three (angle, x offset) rows: +0.0115 × scale at -95.1 degrees, none at 0, and the
		// mirrored offset at 95.1.
		labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
		labObj.labRongQi.QDSolidStep[0, 0] = -95.1f;
		labObj.labRongQi.QDSolidStep[0, 1] = 0.0115f * initMeshScaleX;
		labObj.labRongQi.QDSolidStep[1, 0] = 0;
		labObj.labRongQi.QDSolidStep[1, 1] = 0;
		labObj.labRongQi.QDSolidStep[2, 0] = 95.1f;
		labObj.labRongQi.QDSolidStep[2, 1] = -0.0115f * initMeshScaleX;

		//液体起始坐标
		labObj.labRongQi.talmeRelPoint = new Vector2(-0.0111f * initMeshScaleX, 0.1991f * initMeshScaleY);
		// The rim point set just above uses the same top height, 0.1991, as the last wall row, and
		// Update rotates the tube about half its y. yBottomQD equals the first wall height, 0.002.
		labObj.labRongQi.yBottomQD = 0.002f * initMeshScaleY;

		//液体最大高度
		labObj.labRongQi.maxHeightQD = 0.25f * initMeshScaleY;

		labObj.labRongQi.SQXb2 = 0.2f;

		// Axis segment from 0.002 to 0.1988 high with radius 0.009, both scaled by the body
		// ratios.
		labObj.labRongQi.daoGuanAxisMin = new Vector3(0f, 0.002f * initMeshScaleY, 0f);
		labObj.labRongQi.daoGuanAxisMax = new Vector3(0f, 0.1988f * initMeshScaleY, 0f);
		labObj.labRongQi.daoGuanAxisR = 0.009f * initMeshScaleX;

		// Capacity is the last HVStep volume times 1e-6; for fml 98.125 that is 98 × 1e-6 =
		// 9.8e-5. initGasDX is called only after fMaxV is set.
		labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-06f;
		LabRongQi.initGasDX(labObj.chemContainer);

		// Emitter offsets for the two bubble and two precipitate particle systems.
		labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0f, 0.001f, 0f);
		labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0f, 0.001f, 0f);
		labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0f, 0.01f, 0f);
		labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0f, 0.01f, 0f);

		// Each particle system is cached with its emission and shape modules and stopped, so no
		// effect plays until the contents call for it.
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

		// Reapply the stored spawn pose: rotation is reset to identity and then rotated by
		// eulerAngles0.
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;

		// Physics flags from Awake (no gravity, not kinematic) are pushed onto the Rigidbody
		// before clamping.
		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}
		// Clamp to the desktop limits and fixed velocities first, then place the link points at
		// the clamped pose.
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);

		UpdateLinkByPropertys();
		UpdateLinkToPropertys();

		// One immediate Update so the contents and links are drawn before the first regular frame.
		Update();
	}

	//触发效果函数
	[MethodImpl(MethodImplOptions.NoInlining)]
	void OnTriggerEnter(Collider other)
	{
		// Colliders on the named layer are tracked in gmeLinkByColliders; an object that enters
		// twice is added twice.
		if (other.gameObject.layer == LayerMask.NameToLayer("khxt00uPbCqQ4"))
		{
			labObj.gmeLinkByColliders.Add(other.gameObject);
		}
	}

	//触发效果函数
	[MethodImpl(MethodImplOptions.NoInlining)]
	void OnTriggerExit(Collider other)
	{
		// Only the first matching entry is removed, so an object that entered twice needs two
		// exits to leave the list.
		if (other.gameObject.layer != LayerMask.NameToLayer("khxt00uPbCqQ4"))
			return;

		for (int i = 0; i < labObj.gmeLinkByColliders.Count; i++)
		{
			if (labObj.gmeLinkByColliders[i] == other.gameObject)
			{
				labObj.gmeLinkByColliders.RemoveAt(i);
				return;
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	void LateUpdate()
	{
		// LateUpdate runs after every Update, so the particle systems are corrected after this
		// frame's tilt, shake and link moves. The last argument is 0 for both bubble systems and 1
		// or 2 for the two precipitate types.
		LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
	}

	//帧调用函数，每帧重复调用
	[MethodImpl(MethodImplOptions.NoInlining)]
	void Update()
	{
		int i;
		int j;
		int index;
		LabObject linkedByObj;
		Vector3 centerOffset;
		Vector3 rotateCenter;
		Vector3 shakePosition;
		ChemYP chemYP;
		Mesh cutMesh;
		Rigidbody body;

		// isMiFeng is recomputed every frame. It turns true only if the first linked-by object
		// whose name matches and which has its own links sits within 0.001 of the mouth marker.
		// The loop stops at that first match whether or not it is close enough.
		labObj.chemContainer.isMiFeng = false;
		for (i = 0; i < labObj.linkedBys.Count; i++)
		{
			linkedByObj = Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid);
			if (linkedByObj.name.StartsWith("khxt00uPbCqQ4") && linkedByObj.linkedBys.Count > 0)
			{
				if (Vector3.Distance(linkByCenterShiGuanKou.transform.position, linkedByObj.gmeObj.transform.position) < 0.001f)
				{
					labObj.chemContainer.isMiFeng = true;
				}
				break;
			}
		}

		// The first link target stays usable only when the tube is upright (0) or inverted (180).
		if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
		{
			labObj.linkToPropertys[0].isEnable = false;
		}

		//右键菜单
		if (labObj.isMenuEnable && labObj.isMenuAutoControl)
		{
			// Entry 0 is enabled, then set to 0 if the tube is sealed, pouring, isDaoZhi is set,
			// anything is linked to it, it has more than one link, or its single link is of
			// another type.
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
				if (labObj.linkedTos.Count > 1)
					labObj.labMenu.iMenuState[0] = 0;
				if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "khxt00uPbCqQ4")
					labObj.labMenu.iMenuState[0] = 0;
			}

			// Entry 1 is enabled only while isDaoZhi or isTalmeRel is set.
			if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
				if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
					labObj.labMenu.iMenuState[1] = 0;
			}

			// Entry 2 needs at most one link of the allowed type and a z angle of exactly 0, so
			// even a tiny tilt disables it.
			if (labObj.labMenu.iMenuState[2] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
				if (labObj.linkedTos.Count > 1)
					labObj.labMenu.iMenuState[2] = 0;
				if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "khxt00uPbCqQ4")
					labObj.labMenu.iMenuState[2] = 0;
				if (this.gameObject.transform.eulerAngles.z != 0)
					labObj.labMenu.iMenuState[2] = 0;
			}

			// Entries 4 to 6 are set to state 2 every frame unless they are hidden.
			if (labObj.labMenu.iMenuState[4] != (int)EnumMenuState.Hide)
				labObj.labMenu.iMenuState[4] = 2;
			if (labObj.labMenu.iMenuState[5] != (int)EnumMenuState.Hide)
				labObj.labMenu.iMenuState[5] = 2;
			if (labObj.labMenu.iMenuState[6] != (int)EnumMenuState.Hide)
				labObj.labMenu.iMenuState[6] = 2;
		}

		// While isTalmeRel is set, the forced angle is parked at 180 with forcing off.
		if (labObj.labRongQi.isTalmeRel)
		{
			labObj.labRongQi.isForceDeg = false;
			labObj.labRongQi.forceDeg = 180;
		}
		else if (!labObj.labRongQi.isZhenDang
			&& ((labObj.intDates[0] == 0 && Mathf.Abs(labObj.labRongQi.forceDeg - 0f) > 1f)
				|| (labObj.intDates[0] == -45 && Mathf.Abs(labObj.labRongQi.forceDeg - -45f) > 1f)
				|| (labObj.intDates[0] == -95 && Mathf.Abs(labObj.labRongQi.forceDeg - -95f) > 1f)))
		{
			// Snaps to the requested preset (0, -45 or -95) when not shaking and forceDeg is more
			// than 1 degree off; for example, intDates[0] = -45 with forceDeg 0 differs by 45, so
			// the tube turns. The current z tilt is undone about a point halfway up the rim
			// height, the rotation is reset, and the tube is turned to the target about that same
			// point. Storing forceDeg makes the difference 0 on the next frame, so this runs once
			// per change.
			labObj.labRongQi.isForceDeg = true;
			labObj.labRongQi.forceDeg = labObj.intDates[0];
			centerOffset = new Vector3(0, labObj.labRongQi.talmeRelPoint.y / 2f, 0);
			rotateCenter = this.gameObject.transform.TransformPoint(centerOffset);
			labObj.gmeObj.transform.RotateAround(rotateCenter, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
			labObj.gmeObj.transform.rotation = Quaternion.identity;
			labObj.gmeObj.transform.RotateAround(rotateCenter, Vector3.forward, labObj.intDates[0]);
		}

		// At -95 degrees with nothing attached, the liquid is emptied every frame.
		if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.forceDeg == -95f && labObj.linkedBys.Count == 0)
		{
			labObj.chemContainer.ClearLiquid();
		}

		// Collect the phases whose wutai matches; the Contains check keeps each phase once across
		// frames.
		for (i = 0; i < labObj.chemContainer.yp.Count; i++)
		{
			if (labObj.chemContainer.yp[i].wutai == "khxt00uPbCqQ4" && !liquidYPs.Contains(labObj.chemContainer.yp[i]))
			{
				liquidYPs.Add(labObj.chemContainer.yp[i]);
			}
		}

		// Swap sort by midu. The first pass compares every later entry against index 0, so
		// liquidYPs[0] ends up as the lowest-density phase, the one moved between tubes below.
		for (i = 0; i < liquidYPs.Count - 1; i++)
		{
			for (j = i + 1; j < liquidYPs.Count - i; j++)
			{
				if (liquidYPs[j].midu < liquidYPs[i].midu)
				{
					chemYP = liquidYPs[j];
					liquidYPs[j] = liquidYPs[i];
					liquidYPs[i] = chemYP;
				}
			}
		}

		// Layering acts only with two or more liquid phases, and the helper records are looked up
		// again each frame.
		if (isNeedLayer)
		{
			if (gmeLayeredShiGuan != null)
			{
				labShiGuanLayer = Lab3D.FindLabObjectByGameObject(this.gmeLayeredShiGuan) as LabObjectChem;
			}
			if (gmeTiDaiShiGuan != null)
			{
				labTiDaiShiGuan = Lab3D.FindLabObjectByGameObject(this.gmeTiDaiShiGuan) as LabObjectChem;
			}
			if (liquidYPs.Count > 1)
			{
				// Tilted: the layer tube's child is hidden, the lowest-density phase is moved from
				// this container and from the layer tube into the helper tube, and the helper's
				// liquid is drawn on a clone.
				if (labObj.gmeObj.transform.eulerAngles.z != 0)
				{
					if (labShiGuanLayer != null)
					{
						Lab3D.GetChildGameObjectByName(gmeLayeredShiGuan, "khxt00uPbCqQ4").SetActive(false);
					}
					// The clone copies the helper liquid child's parent, local position and
					// rotation, and is not recreated until iCreateCount is reset.
					if (iCreateCount == 0)
					{
						gmeOtherLiquidMesh = UnityEngine.Object.Instantiate(Lab3D.GetChildGameObjectByName(gmeTiDaiShiGuan, "khxt00uPbCqQ4"));
						gmeOtherLiquidMesh.transform.parent = Lab3D.GetChildGameObjectByName(gmeTiDaiShiGuan, "khxt00uPbCqQ4").transform.parent;
						gmeOtherLiquidMesh.transform.localPosition = Lab3D.GetChildGameObjectByName(gmeTiDaiShiGuan, "khxt00uPbCqQ4").transform.localPosition;
						gmeOtherLiquidMesh.transform.localEulerAngles = Lab3D.GetChildGameObjectByName(gmeTiDaiShiGuan, "khxt00uPbCqQ4").transform.localEulerAngles;
						gmeOtherLiquidMesh.SetActive(false);
						iCreateCount = 1;
					}
					// GetYPIndex gives -1 when the phase is absent; otherwise the whole mol amount
					// stored at that index is sent.
					if (labObj.chemContainer.GetYPIndex(liquidYPs[0].symbol) != -1)
					{
						LabRongQi.SendYPBySymbol(liquidYPs[0].symbol, labObj.chemContainer, labTiDaiShiGuan.chemContainer, labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex(liquidYPs[0].symbol)], true);
					}
					if (labShiGuanLayer.chemContainer.GetYPIndex(liquidYPs[0].symbol) != -1)
					{
						LabRongQi.SendYPBySymbol(liquidYPs[0].symbol, labShiGuanLayer.chemContainer, labTiDaiShiGuan.chemContainer, labShiGuanLayer.chemContainer.yp_mol[labShiGuanLayer.chemContainer.GetYPIndex(liquidYPs[0].symbol)], true);
					}
					index = labTiDaiShiGuan.chemContainer.GetYPIndex(liquidYPs[0].symbol);
					// Above 0.001 volume the clone mesh is cut twice. The first cut uses the
					// helper tube's cut plane and forced angle, and its result feeds the second
					// cut on the opposite side, at this container's plane raised by 0.00008. The
					// clone is then shown in place of the helper's own child.
					if (index != -1 && labTiDaiShiGuan.chemContainer.yp_tiji[index] > 0.001f)
					{
						cutMesh = LabMesh.CreatCutMesh(1, -labTiDaiShiGuan.labRongQi.forceDeg, labTiDaiShiGuan.labRongQi.cutPlanePosition, labTiDaiShiGuan.labRongQi.initMesh, gmeOtherLiquidMesh.GetComponent<MeshFilter>().mesh);
						LabMesh.CreatCutMesh(-1, -labTiDaiShiGuan.labRongQi.forceDeg, labObj.labRongQi.cutPlanePosition + new Vector3(0, 0.00008f, 0), cutMesh, gmeOtherLiquidMesh.GetComponent<MeshFilter>().mesh);
						if (!gmeOtherLiquidMesh.activeInHierarchy)
						{
							gmeOtherLiquidMesh.SetActive(true);
						}
						Lab3D.GetChildGameObjectByName(gmeTiDaiShiGuan, "khxt00uPbCqQ4").SetActive(false);
					}
				}
				else
				{
					// Upright: the helper visuals are hidden, the layer tube's child is shown, the
					// phase is moved back from the helper into the layer tube, and the layer tube
					// is placed 0.0008 below this container's cut plane height.
					if (labTiDaiShiGuan != null)
					{
						Lab3D.GetChildGameObjectByName(gmeTiDaiShiGuan, "khxt00uPbCqQ4").SetActive(false);
						if (gmeOtherLiquidMesh != null)
						{
							gmeOtherLiquidMesh.SetActive(false);
						}
					}
					if (Lab3D.GetChildGameObjectByName(gmeTiDaiShiGuan, "khxt00uPbCqQ4") == null)
					{
						iCreateCount = 0;
					}
					Lab3D.GetChildGameObjectByName(gmeLayeredShiGuan, "khxt00uPbCqQ4").SetActive(true);
					if (labTiDaiShiGuan.chemContainer.GetYPIndex(liquidYPs[0].symbol) != -1)
					{
						LabRongQi.SendYPBySymbol(liquidYPs[0].symbol, labTiDaiShiGuan.chemContainer, labShiGuanLayer.chemContainer, labTiDaiShiGuan.chemContainer.yp_mol[labTiDaiShiGuan.chemContainer.GetYPIndex(liquidYPs[0].symbol)], true);
					}
					gmeLayeredShiGuan.transform.localPosition = new Vector3(0, labObj.labRongQi.cutPlanePosition.y - 0.0008f, 0);
				}
			}
		}
		else
		{
			// Layering off: both helper children are hidden. The lowest-density phase is removed
			// from the layer tube, this container and the helper tube by adding the negative of
			// each stored mol amount, and each changed container is then recomputed.
			Lab3D.GetChildGameObjectByName(gmeLayeredShiGuan, "khxt00uPbCqQ4").SetActive(false);
			Lab3D.GetChildGameObjectByName(gmeTiDaiShiGuan, "khxt00uPbCqQ4").SetActive(false);
			if (liquidYPs != null && liquidYPs.Count > 1)
			{
				if (labShiGuanLayer != null)
				{
					index = labShiGuanLayer.chemContainer.GetYPIndex(liquidYPs[0].symbol);
					if (index != -1 && labShiGuanLayer.chemContainer.yp_mol[index] > 0f)
					{
						labShiGuanLayer.chemContainer.AddYP(liquidYPs[0].symbol, -labShiGuanLayer.chemContainer.yp_mol[index]);
						LabRongQi.UpdateChemContainer(labShiGuanLayer.chemContainer, 0f);
					}
				}
				index = labObj.chemContainer.GetYPIndex(liquidYPs[0].symbol);
				if (index != -1 && labObj.chemContainer.yp_mol[index] > 0f)
				{
					labObj.chemContainer.AddYP(liquidYPs[0].symbol, -labObj.chemContainer.yp_mol[index]);
					LabRongQi.UpdateChemContainer(labObj.chemContainer, 0f);
				}
				if (labTiDaiShiGuan != null)
				{
					index = labTiDaiShiGuan.chemContainer.GetYPIndex(liquidYPs[0].symbol);
					if (index != -1 && labTiDaiShiGuan.chemContainer.yp_mol[index] > 0f)
					{
						labTiDaiShiGuan.chemContainer.AddYP(liquidYPs[0].symbol, -labTiDaiShiGuan.chemContainer.yp_mol[index]);
						LabRongQi.UpdateChemContainer(labTiDaiShiGuan.chemContainer, 0f);
					}
				}
			}
		}

		// Redraw liquid, gas, solids, bubbles and precipitate from the container state left by the
		// moves above.
		labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
		labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
		labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
		// Steam is stopped while the tube is sealed.
		if (labObj.chemContainer.isMiFeng)
		{
			psParticleSteam.Stop();
		}
		else
		{
			labObj.labRongQi.DrawZhengQi(psParticleSteam);
		}
		// Pouring and overflow handling run after drawing.
		labObj.labRongQi.DealTalmeRel(labObj, 0f);
		labObj.labRongQi.DealYiChu(labObj);

		// While this object is on the named layer and the mouse is down, physics is paused with no
		// gravity, sleeping and zero velocity. Otherwise the stored flags are restored and
		// horizontal velocity is zeroed; for example, (0.3, -1.2, 0.1) becomes (0, -1.2, 0).
		body = labObj.gmeObj.GetComponent<Rigidbody>();
		if (this.gameObject.layer == LayerMask.NameToLayer("khxt00uPbCqQ4") && Lab3D.mouseState == MouseState.MouseDown)
		{
			if (body != null)
			{
				body.useGravity = false;
				body.isKinematic = false;
				body.Sleep();
				body.velocity = new Vector3(0, 0, 0);
			}
		}
		else if (body != null)
		{
			body.useGravity = labObj.isUseGravity;
			body.isKinematic = labObj.isKinematic;
			body.WakeUp();
			body.velocity = new Vector3(0, body.velocity.y, 0);
		}

		// Shadows are cast when globally forced or while the object is on the named layer.
		if (Lab3D.isAlwaysShowShadow || this.gameObject.layer == LayerMask.NameToLayer("khxt00uPbCqQ4"))
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
		}
		else
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
		}

		//震荡
		if (labObj.labRongQi.isZhenDang && !isShaking)
		{
			// A shake starts only when nothing is linked to the tube and it has either no link or
			// a single link of the allowed type; otherwise the request is dropped.
			if (labObj.linkedBys.Count == 0
				&& (labObj.linkedTos.Count == 0 || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == "khxt00uPbCqQ4")))
			{
				backupPosition = this.gameObject.transform.position;
				backupeulerAngles = this.gameObject.transform.eulerAngles;
				// The pivot is lifted by the number parsed from the first two characters of mlType
				// times 0.0075; a parsed 10 gives 0.075.
				shakePosition = this.gameObject.transform.position + new Vector3(0, float.Parse(mlType.Substring(0, 2)) * 0.0075f, 0);
				gmeShake = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/_Effects/khxt00uPbCqQ4/khxt00uPbCqQ4/khxt00uPbCqQ4"), shakePosition, Quaternion.identity) as GameObject;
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
			// The shake ends after lifeTimeZD seconds by restoring the backed-up pose and
			// destroying the pivot.
			if (Time.time - startTimeZD > labObj.labRongQi.lifeTimeZD)
			{
				isShaking = false;
				this.gameObject.transform.position = backupPosition;
				this.gameObject.transform.eulerAngles = backupeulerAngles;
				UnityEngine.Object.Destroy(gmeShake);
				labObj.labRongQi.isZhenDang = false;
			}
			else
			{
				// Each shaking frame the object is parented to the pivot, the pivot swings, the
				// local rotation is cleared and the object is unparented, keeping its new world
				// pose; it is re-parented on the next frame.
				this.gameObject.transform.parent = gmeShake.transform;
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
				this.gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
				this.gameObject.transform.parent = null;
			}
		}

		// During pouring or shaking, all attach points and every link target of another type are
		// disabled. Otherwise all are re-enabled and the tilt rule on target 0 is applied again,
		// because the enable loop overwrote it.
		if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
		{
			foreach (Lab3D.LinkByProperty linkBy in labObj.linkByPropertys)
			{
				linkBy.isEnable = false;
			}
			foreach (Lab3D.LinkToProperty linkTo in labObj.linkToPropertys)
			{
				if (linkTo.linkType != "khxt00uPbCqQ4")
				{
					linkTo.isEnable = false;
				}
			}
		}
		else
		{
			foreach (Lab3D.LinkByProperty linkBy in labObj.linkByPropertys)
			{
				linkBy.isEnable = true;
			}
			foreach (Lab3D.LinkToProperty linkTo in labObj.linkToPropertys)
			{
				linkTo.isEnable = true;
			}
			if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
			{
				labObj.linkToPropertys[0].isEnable = false;
			}
		}

		// Link points are refreshed, links resolved, the object snapped onto its links and
		// clamped, then the points are refreshed again so they match the final pose.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}

	//更新连接者的坐标
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkByPropertys()
	{
		// linkByPropertys[0] follows the mouth marker; if the marker was not found, the stored
		// position is left unchanged.
		if (linkByCenterShiGuanKou != null)
		{
			labObj.linkByPropertys[0].position = linkByCenterShiGuanKou.transform.position;
		}
	}

	//更新被连接着的坐标
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkToPropertys()
	{
		// Targets 0, 1 and 3 follow linkToCenter and target 2 follows the object's origin, so the
		// list must hold at least four entries when this runs.
		labObj.linkToPropertys[0].position = linkToCenter.transform.position;
		labObj.linkToPropertys[1].position = linkToCenter.transform.position;
		labObj.linkToPropertys[2].position = gameObject.transform.position;
		labObj.linkToPropertys[3].position = linkToCenter.transform.position;
	}

	//更新连接对象坐标
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateTransFormForLink()
	{
		// No snapping while the object is being dragged.
		if (this.gameObject.layer == LayerMask.NameToLayer("khxt00uPbCqQ4") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}

		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			// Links of other types make the body kinematic and place it at the partner's attach
			// point plus relativePosition. In the second branch the world offset of linkToCenter
			// is also subtracted, so that marker rather than the origin lands on the target.
			if (linkedTo.linkType != "khxt00uPbCqQ4")
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				if (linkedTo.linkType == "khxt00uPbCqQ4")
				{
					labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
				}
				else
				{
					labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition - gameObject.transform.TransformVector(linkToCenter.transform.localPosition);
				}
			}
			else if (labObj.gmeObj.layer == LayerMask.NameToLayer("khxt00uPbCqQ4") || labObj.linkedTos.Count == 1)
			{
				// For links of the allowed type, when on the named layer or holding only this one
				// link, only z is copied from the partner, so x and y stay as they are; a partner
				// that cannot be found is skipped.
				if (Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
				{
					GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
					labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
				}
			}
		}
	}
}
