/*
 * Builds and drives one container object in the 3D lab. Awake creates a LabObjectChem with its
 * physics flags, movement limits, link points and menu, and registers it in Lab3D.labObjs. Start
 * fills the labRongQi profile tables, sizes chemContainer, binds the particle systems and resets
 * the transform. Each frame, Update recomputes the sealed flag and total mass, and switches
 * physics off while the object is dragged on layer JiuCY or while isTalmeRel holds. It also runs a
 * timed swing by reparenting under a ShakeRoot instance, then snaps and clamps the object to its
 * links. LateUpdate passes the moved particle systems to PSXiuZheng.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public partial class _Bottle_S : MonoBehaviour
{
	/// <summary>
	/// Root object of this component; Awake renames it, and labObj.gmeObj points at the same
	/// object.
	/// </summary>
	private GameObject gmeObjMain;
	private GameObject gmeBody;
	private GameObject gmeLinkByCenter;
	private GameObject gmeTextNoraml;
	private GameObject gmePointText;
	private GameObject gmeShake;
	private GameObject gmeLiquidMesh;
	/// <summary>
	/// Always 1 here, but every size in the profile tables and the menu position is multiplied by
	/// it, so changing it scales them all together.
	/// </summary>
	private float initMeshScale;
	private GameObject gmeGasMesh;
	private GameObject gmeSolidMesh;
	private GameObject gmeSolidMeshFenMo;
	/// <summary>
	/// One slot per child found by the prefixes SolidMeshKeLi0 to SolidMeshKeLi9; the whole array
	/// is passed by ref to DrawAll.
	/// </summary>
	private GameObject[] gmeSolidMeshKeLi = new GameObject[10];
	private GameObject gmePSQiPaoTypeA;
	private GameObject gmePSQiPaoTypeB;
	private GameObject gmePSChenDianTypeA;
	private GameObject gmePSChenDianTypeB;
	private LabObjectChem labObj;
	/// <summary>
	/// Time.time at the moment shaking began; Update compares the elapsed time against
	/// labRongQi.lifeTimeZD.
	/// </summary>
	private float startTimeZD;
	/// <summary>
	/// True from the creation of gmeShake until it is destroyed; it keeps a second ShakeRoot from
	/// being created while one swing is running.
	/// </summary>
	private bool isShaking;
	/// <summary>
	/// Pose saved when shaking starts and restored when it ends, so the swing leaves no drift.
	/// </summary>
	private Vector3 backupPosition;
	private Vector3 backupeulerAngles;

	private void Awake()
	{
		// While a saved scene loads, the first child whose name contains "Obj" is taken out of the
		// registry and destroyed, and the loop breaks at once so the child list is not enumerated
		// after the change.
		if (Lab3D.isLoading)
		{
			foreach (Transform item in base.transform)
			{
				if (item.gameObject.name.IndexOf("Obj") != -1)
				{
					Lab3D.labObjs.Remove(Lab3D.FindLabObjectByGameObject(item.gameObject));
					GameObject.DestroyImmediate(item.gameObject);
					break;
				}
			}
		}
		gmeObjMain = base.gameObject;
		gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Body");
		gmeLinkByCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "LinkByCenter");
		gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PSQiPao-A");
		gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PSQiPao-B");
		gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PSChenDian-A");
		gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PSChenDian-B");
		gmePointText = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Point-JieYaoDian");
		// Post-increment: with a counter of 3 the name becomes _Bottle_S3 and the counter 4, so
		// the showName below uses ObjNameNO - 1 to get the same 3.
		gmeObjMain.name = "_Bottle_S" + Lab3D.ObjNameNO++;
		gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "LiquidMesh");
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "GasMesh");
		initMeshScale = 1f;
		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMesh");
		gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMeshFenMo");
		for (int i = 0; i < 10; i++)
		{
			gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMeshKeLi" + i);
		}
		labObj = new LabObjectChem();
		labObj.gmeObj = gmeObjMain;
		labObj.name = gmeObjMain.name;
		labObj.showName = "试管" + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		labObj.prefabName = "";
		labObj.position0 = base.transform.position;
		labObj.eulerAngles0 = base.transform.eulerAngles;
		labObj.scale0 = base.transform.localScale;
		labObj.isCastShadows = true;
		labObj.isRigidbody = true;
		labObj.isUseGravity = true;
		labObj.isKinematic = false;
		// The root must carry a Rigidbody, or this GetComponent returns null and reading mass
		// throws.
		labObj.mass = labObj.gmeObj.GetComponent<Rigidbody>().mass;
		// Position is clamped to the desktop box on all three axes, rotation is fixed about X and
		// Y, and only Z is left free.
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z);
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
		// The single link-by point sits at the LinkByCenter child and accepts one DeLiCeiShou link
		// inside the ranges x ±0.04, y -0.12 to 0.03 and z ±0.04.
		Lab3D.LinkByProperty linkByProperty = new Lab3D.LinkByProperty();
		linkByProperty.linkNameSW = "LinkByCenter";
		linkByProperty.maxLinkCount = 1;
		linkByProperty.linkType = "DeLiCeiShou";
		linkByProperty.rangeMin.x = -0.04f;
		linkByProperty.rangeMax.x = 0.04f;
		linkByProperty.rangeMin.y = -0.12f;
		linkByProperty.rangeMax.y = 0.03f;
		linkByProperty.rangeMin.z = -0.04f;
		linkByProperty.rangeMax.z = 0.04f;
		labObj.linkByPropertys.Add(linkByProperty);
		// Four link-to entries are added, all named LinkByGlass: entries 0, 2 and 3 are AiJiaJuLi,
		// and entry 1 is AiJiaJiaoRu with ry 0.015. Update disables all but the AiJiaJuLi ones
		// while isTalmeRel or isZhenDang holds.
		Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "AiJiaJuLi";
		linkToProperty.linkNameSW = "LinkByGlass";
		linkToProperty.position = new Vector3(0f, 0f, 0f);
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.x = 0f;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0f;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.z = 0f;
		labObj.linkToPropertys.Add(linkToProperty);
		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "AiJiaJiaoRu";
		linkToProperty.linkNameSW = "LinkByGlass";
		linkToProperty.position = new Vector3(0f, 0f, 0f);
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.ryRevType = 1;
		linkToProperty.rangeMin.y = 0f;
		linkToProperty.ry = 0.015f;
		labObj.linkToPropertys.Add(linkToProperty);
		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "AiJiaJuLi";
		linkToProperty.linkNameSW = "LinkByGlass";
		linkToProperty.position = new Vector3(0f, 0f, 0f);
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0f;
		labObj.linkToPropertys.Add(linkToProperty);
		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "AiJiaJuLi";
		linkToProperty.linkNameSW = "LinkByGlass";
		linkToProperty.position = new Vector3(0f, 0f, 0f);
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0f;
		labObj.linkToPropertys.Add(linkToProperty);
		Lab3D.AddTCBoxA(labObj, "LinkByTextAJuLi");
		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu();
		// Only menu item 1 starts enabled, and Update keeps forcing it back to enabled under auto
		// control unless it is hidden.
		labObj.labMenu.menuPosition = new Vector3(30f * initMeshScale, 30f * initMeshScale, 0f);
		labObj.labMenu.iCount = 5;
		labObj.labMenu.strMenu = new string[5];
		labObj.labMenu.strMenu[0] = "加入自来水";
		labObj.labMenu.strMenu[1] = "加入磷酸盐";
		labObj.labMenu.strMenu[2] = "专家解析";
		labObj.labMenu.strMenu[3] = "加热";
		labObj.labMenu.iMenuState = new int[5];
		labObj.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
		labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.iMenuState[2] = (int)EnumMenuState.Hide;
		labObj.labMenu.iMenuState[3] = (int)EnumMenuState.Hide;
		labObj.settingDialogName = "alchemyRes/Dialogs/_Bottle_SDlg";
		// Registered only after every field is set, so lookups through Lab3D never see a
		// half-built record.
		Lab3D.labObjs.Add(labObj);
	}

	private void Start()
	{
		// In a fresh scene the first child named with "Obj" is moved up to this object's parent
		// and its record gets this object as parentName. This runs in Start, and
		// FindLabObjectByGameObject must return a record here, or setting parentName throws.
		if (!Lab3D.isLoading)
		{
			foreach (Transform item2 in base.transform)
			{
				if (item2.gameObject.name.IndexOf("Obj") != -1)
				{
					item2.parent = base.gameObject.transform.parent;
					Lab3D.FindLabObjectByGameObject(item2.gameObject).parentName = labObj.name;
					break;
				}
			}
		}
		// Seven rows of two scaled values. Column 0 rises from 0.002 to 0.426, and column 1 widens
		// to 0.061 at rows 1 and 2, then narrows to 0.025 at row 6. CreatInitMesh is called only
		// after the whole table is filled.
		labObj.labRongQi.HRCount = 7;
		labObj.labRongQi.degStep = 6f;
		labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
		labObj.labRongQi.HRStep[0, 0] = 0.002f * initMeshScale;
		labObj.labRongQi.HRStep[0, 1] = 0.03f * initMeshScale;
		labObj.labRongQi.HRStep[1, 0] = 0.013f * initMeshScale;
		labObj.labRongQi.HRStep[1, 1] = 0.061f * initMeshScale;
		labObj.labRongQi.HRStep[2, 0] = 0.3569f * initMeshScale;
		labObj.labRongQi.HRStep[2, 1] = 0.061f * initMeshScale;
		labObj.labRongQi.HRStep[3, 0] = 0.3699f * initMeshScale;
		labObj.labRongQi.HRStep[3, 1] = 0.0594f * initMeshScale;
		labObj.labRongQi.HRStep[4, 0] = 0.3871f * initMeshScale;
		labObj.labRongQi.HRStep[4, 1] = 0.0521f * initMeshScale;
		labObj.labRongQi.HRStep[5, 0] = 0.409f * initMeshScale;
		labObj.labRongQi.HRStep[5, 1] = 0.037f * initMeshScale;
		labObj.labRongQi.HRStep[6, 0] = 0.426f * initMeshScale;
		labObj.labRongQi.HRStep[6, 1] = 0.025f * initMeshScale;
		labObj.labRongQi.CreatInitMesh(true, true, true);
		// Three rows. The last row's second value, 650, also sets chemContainer.fMaxV below.
		labObj.labRongQi.HVCount = 3;
		labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
		labObj.labRongQi.HVStep[0, 0] = 0.002f * initMeshScale;
		labObj.labRongQi.HVStep[0, 1] = 0f;
		labObj.labRongQi.HVStep[1, 0] = 0.1345f * initMeshScale;
		labObj.labRongQi.HVStep[1, 1] = 600f;
		labObj.labRongQi.HVStep[2, 0] = 0.163f * initMeshScale;
		labObj.labRongQi.HVStep[2, 1] = 650f;
		labObj.labRongQi.QDCount = 2;
		labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
		// The QDStep and QDSolidStep tables are symmetric: -90 pairs with 0.018, 0 with 0, and 90
		// with -0.018.
		labObj.labRongQi.QDStep[0, 0] = 90f;
		labObj.labRongQi.QDStep[0, 1] = 0f;
		labObj.labRongQi.QDStep[0, 2] = 0f;
		labObj.labRongQi.QDStep[1, 0] = 28f;
		labObj.labRongQi.QDStep[1, 1] = 70f;
		labObj.labRongQi.QDStep[1, 2] = 0f;
		labObj.labRongQi.QDSolidCount = 3;
		labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
		labObj.labRongQi.QDSolidStep[0, 0] = -90f;
		labObj.labRongQi.QDSolidStep[0, 1] = 0.018f * initMeshScale;
		labObj.labRongQi.QDSolidStep[1, 0] = 0f;
		labObj.labRongQi.QDSolidStep[1, 1] = 0f;
		labObj.labRongQi.QDSolidStep[2, 0] = 90f;
		labObj.labRongQi.QDSolidStep[2, 1] = -0.018f * initMeshScale;
		// These points carry an extra factor of 0.6 that the tables do not, for example 0.466 * 1
		// * 0.6 = 0.2796 for the y value.
		labObj.labRongQi.talmeRelPoint = new Vector2(-0.023f * initMeshScale * 0.6f, 0.466f * initMeshScale * 0.6f);
		labObj.labRongQi.yBottomQD = 0.0012f;
		labObj.labRongQi.maxHeightQD = 0.291f;
		labObj.labRongQi.daoGuanAxisMin = new Vector3(0f, 0.002f * initMeshScale * 0.6f, 0f);
		labObj.labRongQi.daoGuanAxisMax = new Vector3(0f, 0.163f * initMeshScale * 0.6f, 0f);
		labObj.labRongQi.daoGuanAxisR = 0.01f * initMeshScale;
		// Worked value: 650 * 0.000001 = 0.00065, taken from the last HVStep row, so a change to
		// HVCount or that row changes the capacity too.
		labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;
		// Called only after fMaxV has been set.
		LabRongQi.initGasDX(labObj.chemContainer);
		labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0f, 0.005f, 0f);
		labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0f, 0.005f, 0f);
		labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0f, 0.05f, 0f);
		// Each bound system caches its emission and shape modules and is stopped, so no bubbles or
		// precipitate show until the draw methods start them.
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
		// Resets the transform to the pose captured in Awake: rotation goes to identity, then
		// Rotate applies the saved euler angles.
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}
		// Clamps the pose and refreshes the link positions, then calls Update directly, so the
		// first frame is already computed before it is rendered.
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Update();
	}

	private void LateUpdate()
	{
		// Runs after Update, so the particle systems are corrected against the pose left by
		// swinging and link snapping; the last argument is 0 for both bubble systems and 1 for
		// ChenDian-A.
		LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
	}

	private void Update()
	{
		// Recomputed every frame: isMiFeng is true only if at least one linked-by object's name
		// starts with "Obj", and the loop stops at the first match.
		labObj.chemContainer.isMiFeng = false;
		for (int i = 0; i < labObj.linkedBys.Count; i++)
		{
			LabObject linkedByObj = Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid);
			if (linkedByObj != null && linkedByObj.name.StartsWith("Obj"))
			{
				labObj.chemContainer.isMiFeng = true;
				break;
			}
		}
		if (labObj.isMenuEnable && labObj.isMenuAutoControl && labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
		{
			labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
		}
		labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
		labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
		labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeA);
		labObj.labRongQi.DealTalmeRel(labObj, 0f);
		labObj.labRongQi.DealYiChu(labObj);
		// Mass is the rigidbody mass plus all_zhi_liang * 0.001 minus all_fuli, plus each
		// linked-by mass. For example, 0.05 + 20 * 0.001 - 0 = 0.07 before the linked objects are
		// added.
		labObj.mass = 0f;
		Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
		if (rigidbody != null)
		{
			labObj.mass = rigidbody.mass;
		}
		labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
		foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
		{
			LabObject linkedObj = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
			// A linked object on layer JiuCY is left out of the sum while the mouse is down.
			if (Lab3D.mouseState != MouseState.MouseDown || linkedObj.gmeObj.layer != LayerMask.NameToLayer("JiuCY"))
			{
				labObj.mass += linkedObj.mass;
			}
		}
		if (gmeTextNoraml != null)
		{
			gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint(gmePointText.transform.position);
		}
		// While the object is dragged or isTalmeRel holds, the body is frozen: gravity is off, it
		// is put to sleep and its velocity is zeroed.
		if ((gmeObjMain.layer == LayerMask.NameToLayer("JiuCY") && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel)
		{
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
			}
			// The label is destroyed unless the Ctrl flag is held.
			if (!Lab3D.isMouseCtrlButton && gmeTextNoraml != null)
			{
				Destroy(gmeTextNoraml);
			}
		}
		else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
			labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
			labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
		}
		if (labObj.labRongQi.isZhenDang && !isShaking)
		{
			// A swing starts only when the object has no link-to, or exactly one of type
			// AiJiaJuLi; any other case clears the request at once.
			if (labObj.linkedTos.Count == 0 || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == "AiJiaJuLi"))
			{
				backupPosition = base.gameObject.transform.position;
				backupeulerAngles = base.gameObject.transform.eulerAngles;
				Vector3 shakePosition = base.gameObject.transform.position;
				// The ShakeRoot is created at the object's position, and the object becomes its
				// child, so rotating the root swings the object about that point.
				gmeShake = Instantiate(Resources.Load("Prefabs/ShakeRoot"), shakePosition, Quaternion.identity) as GameObject;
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
			// Once lifeTimeZD seconds have passed, the saved pose is restored, the root is
			// destroyed and the request is cleared, which allows a new swing.
			if (Time.time - startTimeZD > labObj.labRongQi.lifeTimeZD)
			{
				isShaking = false;
				base.gameObject.transform.position = backupPosition;
				base.gameObject.transform.eulerAngles = backupeulerAngles;
				Destroy(gmeShake);
				labObj.labRongQi.isZhenDang = false;
			}
			else
			{
				// Each frame the object is reparented, the root's Z angle is stepped, and then the
				// object is unparented. Assigning parent keeps the world pose, so the swung pose
				// stays after detaching.
				base.gameObject.transform.parent = gmeShake.transform;
				if (labObj.labRongQi.boolZD)
				{
					// This is a ping-pong: while boolZD holds, the angle grows until maxRadZD,
					// then it shrinks until minRadZD. With speedZD 60 and a 0.02 s frame, each
					// step is 1.2 degrees, and any value above 180 is first replaced by its
					// negative.
					if (labObj.labRongQi.currentRadZD > 180f)
					{
						labObj.labRongQi.currentRadZD = -labObj.labRongQi.currentRadZD;
					}
					if (labObj.labRongQi.currentRadZD < labObj.labRongQi.maxRadZD)
					{
						labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
						gmeShake.transform.eulerAngles = new Vector3(0f, 0f, labObj.labRongQi.currentRadZD);
					}
					else
					{
						labObj.labRongQi.boolZD = false;
						labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
						gmeShake.transform.eulerAngles = new Vector3(0f, 0f, labObj.labRongQi.currentRadZD);
					}
				}
				else if (labObj.labRongQi.currentRadZD > labObj.labRongQi.minRadZD)
				{
					labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
					gmeShake.transform.eulerAngles = new Vector3(0f, 0f, labObj.labRongQi.currentRadZD);
				}
				else
				{
					labObj.labRongQi.boolZD = true;
					labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
					gmeShake.transform.eulerAngles = new Vector3(0f, 0f, labObj.labRongQi.currentRadZD);
				}
				base.gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
				base.gameObject.transform.parent = null;
			}
		}
		// While isTalmeRel or isZhenDang holds, nothing can link to this object and only the
		// AiJiaJuLi link-to entries stay usable; otherwise everything is re-enabled each frame.
		if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
		{
			foreach (Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys)
			{
				linkByProperty.isEnable = false;
			}
			foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
			{
				if (linkToProperty.linkType != "AiJiaJuLi")
				{
					linkToProperty.isEnable = false;
				}
			}
		}
		else
		{
			foreach (Lab3D.LinkByProperty linkByProperty2 in labObj.linkByPropertys)
			{
				linkByProperty2.isEnable = true;
			}
			foreach (Lab3D.LinkToProperty linkToProperty2 in labObj.linkToPropertys)
			{
				linkToProperty2.isEnable = true;
			}
		}
		// Shadows are cast only while the global flag is set or the object is on layer JiuCY.
		if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer("JiuCY"))
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
		}
		else
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
		}
		// Link positions are refreshed before UpdateLinkTos uses them, then the pose is snapped
		// and clamped, and they are refreshed again so they match the final transform.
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
		// Index 0 is the only link-by entry that Awake adds, and it follows the LinkByCenter
		// child.
		labObj.linkByPropertys[0].position = gmeLinkByCenter.transform.position;
	}

	public void UpdateLinkToPropertys()
	{
		// Every link-to position follows the root position, which overwrites the zero positions
		// set in Awake.
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
		{
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}

	public void UpdateTransFormForLink()
	{
		// Links do not move the object while it is being dragged.
		if (gmeObjMain.layer == LayerMask.NameToLayer("JiuCY") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			// A non-AiJiaJuLi link makes the body kinematic and places it at the partner's link-by
			// position plus the stored offset.
			if (linkedTo.linkType != "AiJiaJuLi")
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
				continue;
			}
			// An AiJiaJuLi link adjusts the pose only when the object is on layer JiuCY or that
			// link is its only one. The object then takes the partner's z and keeps its own x and
			// y.
			if (labObj.gmeObj.layer != LayerMask.NameToLayer("JiuCY") && labObj.linkedTos.Count != 1)
			{
				continue;
			}
			if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null)
			{
				continue;
			}
			GameObject gmeObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
			labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObj.transform.position.z);
		}
	}
}
