/*
 * Sets up and runs one lab container object in a chemistry scene. Awake picks a size variant from
 * the GameObject's name prefix and renames the object. It then builds a LabObjectChem with
 * movement limits, link points and an 11-entry menu, and adds it to Lab3D.labObjs. Start fills the
 * labRongQi shape and volume tables, scaled by the body's scale, and hooks up the particle
 * systems. Each frame Update works out sealing, menu states, forced tilt, drawing, rigidbody
 * settings and shaking, then resolves links and clamps the position. LateUpdate calls CheckState,
 * which fades the liquid colour from the C6H5OH, JJL and NaOH amounts and advances
 * chm_gao_117_S._instance.state.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using DG.Tweening;
using System;

public partial class chm_gao_117_ShiGuan_S : MonoBehaviour
{
	/// <summary>
	/// Renderer of this child is the one whose shadow casting Update switches on and off.
	/// </summary>
	GameObject gmeBody;

	/// <summary>
	/// World position of this child is copied into link-to entries 0, 1 and 4, and its local offset
	/// is subtracted when the object snaps to a non-special link.
	/// </summary>
	GameObject linkToCenter;
	/// <summary>
	/// Child marking the opening; both link-by entries take its world position, and linked partners
	/// are compared against it to decide whether the container is sealed.
	/// </summary>
	GameObject linkByCenterShiGuanKou;
	/// <summary>
	/// Child whose local offset is subtracted when snapping through a "ShiGuanHit" link, so this
	/// point lands on the partner's link point.
	/// </summary>
	GameObject hitPoint;

	/// <summary>
	/// Pivot object spawned from the "ShiGuani_S" resource while shaking; destroyed when the shake
	/// time runs out.
	/// </summary>
	GameObject gmeShake;

	/// <summary>
	/// Passed by ref to DrawAll together with the gas and solid children each frame.
	/// </summary>
	GameObject gmeLiquidMesh;
	/// <summary>
	/// Colour of this material is driven by CheckState through direct assignment, Color.Lerp fades
	/// and DOColor tweens.
	/// </summary>
	Material liquidMaterial;

	/// <summary>
	/// Body x scale divided by 0.024, so a body at scale 0.024 gives 1 and one at 0.048 gives 2;
	/// every horizontal size in Start is multiplied by it.
	/// </summary>
	float initMeshScaleX;
	/// <summary>
	/// Body y scale divided by 0.02146; multiplies every vertical size in Start.
	/// </summary>
	float initMeshScaleY;
	/// <summary>
	/// fml divided by 98.125, so variant "25" gives 1 and variant "10" gives 6.28 / 98.125 ≈ 0.064;
	/// multiplies every volume value in Start.
	/// </summary>
	float initmlScale;

	GameObject gmeGasMesh;
	GameObject gmeSolidMesh;

	GameObject gmeSolidMeshFenMo;
	GameObject[] gmeSolidMeshKeLi;

	GameObject gmePSQiPaoTypeA;
	GameObject gmePSQiPaoTypeB;
	public ParticleSystem psParticleSteam;

	GameObject gmePSChenDianTypeA;
	GameObject gmePSChenDianTypeB;

	LabObjectChem labObj;
	string mlType;
	/// <summary>
	/// Transform saved when shaking starts and restored when it ends, so the object returns exactly
	/// to where it was.
	/// </summary>
	Vector3 backupPosition, backupeulerAngles;
	float fml;
	/// <summary>
	/// Set to 0.03 for every variant; shrinks the desktop bounds in x and z by this margin.
	/// </summary>
	float halfR;

	/// <summary>
	/// Time.time at the start of a shake, compared with labRongQi.lifeTimeZD to end it.
	/// </summary>
	float startTimeZD;
	/// <summary>
	/// Guards against starting a second shake while one is running; Update checks it before
	/// spawning a new pivot.
	/// </summary>
	bool isShaking = false;

	/// <summary>
	/// Child shown, detached and started only when a shake begins with C6H5OH, JJL and NaOH all
	/// present; reattached when the shake ends.
	/// </summary>
	GameObject gmeMiaoBiao;

	string strStep4;
	string strBuZhou4;
	string strStep5;
	string strBuZhou5;
	/// <summary>
	/// Fade progress in CheckState; grows by 2 × Time.deltaTime per frame and is reset to 0 on
	/// every frame the container is shaking.
	/// </summary>
	float timer;
	int indexC6H5OH;
	int indexJJL;
	int indexNaOH;
	/// <summary>
	/// Length of the current colour fade in timer units; because timer grows at 2 per second, a
	/// value of 27 takes 13.5 s.
	/// </summary>
	int changeColorTime;
	bool hasZhenDang;

	/// <summary>
	/// Last colour reached by a fade; reapplied when a shake finds the container full.
	/// </summary>
	Color color;

	/// <summary>
	/// Set once a shake sees the liquid volume within 1 of the capacity while something is linked
	/// on top.
	/// </summary>
	bool isFull;

	/// <summary>
	/// Set when isFull holds and the volume has dropped below half the capacity plus 2.
	/// </summary>
	bool isHalf;

	/// <summary>
	/// When true, the next fade above the 0.0006 ratio first resets timer, then clears this flag.
	/// </summary>
	bool isFirstAddJJL;

	Color startColor;

	/// <summary>
	/// When true, the first frame with both C6H5OH and JJL copies liq_ZXP's colour from
	/// chm_gao_117_S into startColor, then clears this flag.
	/// </summary>
	bool isFirstAddYeTi;
	void Awake()
	{
		// Speed is set to 2 and the object is hidden; Update shows it only when a shake starts
		// with all three substances present.
		gmeMiaoBiao = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "MiaoBiao_S");
		gmeMiaoBiao.GetComponent<chm_gao_MiaoBiao_S>().speed = 2;
		gmeMiaoBiao.SetActive(false);

		gmeBody = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "ShiGuan");

		gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "PSQiPaoTypeA");
		gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "PSQiPaoTypeB");
		gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "PSJiZhenTypeA");
		gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "PSChenDianTypeB");

		linkToCenter = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "LinkToCenter");
		linkByCenterShiGuanKou = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "LinkByShiGuanKou");
		hitPoint = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "HitPoint");

		// The name prefix picks the variant code and fml, then renames the object with the shared
		// counter, post-incremented. For a name starting "gpingNaOH" with ObjNameNO at 5, mlType
		// is "18", fml is 36.6 and the name becomes "ShiGuan18_5", leaving the counter at 6.
		if (gameObject.name.StartsWith("ygoC6H5OH"))
		{
			mlType = "10";
			fml = 6.28f;
			gameObject.name = "ShiGuan10_" + Lab3D.ObjNameNO++;
		}
		else if (gameObject.name.StartsWith("gpingC6H5OH"))
		{
			mlType = "12";
			fml = 10.85f;
			gameObject.name = "ShiGuan12_" + Lab3D.ObjNameNO++;
		}
		else if (gameObject.name.StartsWith("g500mlC6H5OH"))
		{
			mlType = "15";
			fml = 21.2f;
			gameObject.name = "ShiGuan15_" + Lab3D.ObjNameNO++;
		}
		else if (gameObject.name.StartsWith("gpingNaOH"))
		{
			mlType = "18";
			fml = 36.6f;
			gameObject.name = "ShiGuan18_" + Lab3D.ObjNameNO++;
		}
		else if (gameObject.name.StartsWith("g150mlNaOH"))
		{
			mlType = "20";
			fml = 50.24f;
			gameObject.name = "ShiGuan20_" + Lab3D.ObjNameNO++;
		}
		else if (gameObject.name.StartsWith("gpingCH3COOH"))
		{
			mlType = "25";
			fml = 98.125f;
			gameObject.name = "ShiGuan25_" + Lab3D.ObjNameNO++;
		}

		gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "LiquidMesh");
		// Reading .material gives this renderer its own material instance, so colour changes here
		// affect only this object.
		liquidMaterial = gmeLiquidMesh.GetComponent<MeshRenderer>().material;

		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "GasMesh");

		// These scale factors must be computed before any size is built from them, both in Awake
		// for the menu position and in Start for the tables.
		initMeshScaleX = gmeBody.transform.localScale.x / 0.024f;
		initMeshScaleY = gmeBody.transform.localScale.y / 0.02146f;
		initmlScale = fml / 98.125f;

		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "SolidMesh");
		gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "FenMo");
		gmeSolidMeshKeLi = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "KeLi" + i);
		}

		labObj = new LabObjectChem();
		labObj.gmeObj = gameObject;
		labObj.name = gameObject.name;
		// ObjNameNO - 1 undoes the post-increment from the rename above, so showName carries the
		// same number as the new name.
		labObj.showName = "ShiGuan" + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		labObj.chemContainer.labObj = labObj;

		// Maps the variant code back to its prefab name and type string. Since the rename above
		// has already happened, a name that matches no prefix leaves mlType unset and reaches the
		// default log.
		switch (mlType)
		{
			case "10":
				labObj.prefabName = "ygoC6H5OH";
				labObj.type = "ShiGuan10";
				halfR = 0.03f;
				break;
			case "12":
				labObj.prefabName = "gpingC6H5OH";
				labObj.type = "ShiGuan12";
				halfR = 0.03f;
				break;
			case "15":
				labObj.prefabName = "g500mlC6H5OH";
				labObj.type = "ShiGuan15";
				halfR = 0.03f;
				break;
			case "18":
				labObj.prefabName = "gpingNaOH";
				labObj.type = "ShiGuan18";
				halfR = 0.03f;
				break;
			case "20":
				labObj.prefabName = "g150mlNaOH";
				labObj.type = "ShiGuan20";
				halfR = 0.03f;
				break;
			case "25":
				labObj.prefabName = "gpingCH3COOH";
				labObj.type = "ShiGuan25";
				halfR = 0.03f;
				break;
			default:
				Debug.LogError("chm_gao_117_ShiGuan_S: unknown test tube type");
				break;
		}

		labObj.position0 = transform.position;
		labObj.eulerAngles0 = transform.eulerAngles;
		labObj.scale0 = transform.localScale;

		labObj.isCastShadows = true;
		labObj.isRigidbody = true;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;

		// Mass comes from the Rigidbody when one is attached, else falls back to 1.
		Rigidbody body = labObj.gmeObj.GetComponent<Rigidbody>();
		if (body != null)
		{
			labObj.mass = body.mass;
		}
		else
		{
			labObj.mass = 1;
		}

		// Position is clamped to the desktop box shrunk by halfR in x and z. Rotation about x and
		// y is fixed while z stays free for tilting, and linear and angular velocity are fixed at
		// a minimum of zero.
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

		Lab3D.LinkByProperty linkByProperty;
		Lab3D.LinkToProperty linkToProperty;

		// Two link-by entries share the same child, range box and one-link limit and differ only
		// in linkType. UpdateLinkByPropertys addresses them as indices 0 and 1.
		linkByProperty = new Lab3D.LinkByProperty();
		linkByProperty.linkType = "ShiGuanKou";
		linkByProperty.linkNameSW = "LinkByShiGuanKou";
		linkByProperty.maxLinkCount = 1;
		linkByProperty.rangeMin.x = -0.02f;
		linkByProperty.rangeMax.x = 0.02f;
		linkByProperty.rangeMin.y = -0.05f;
		linkByProperty.rangeMax.y = 0.03f;
		linkByProperty.rangeMin.z = -0.02f;
		linkByProperty.rangeMax.z = 0.02f;
		labObj.linkByPropertys.Add(linkByProperty);

		linkByProperty = new Lab3D.LinkByProperty();
		linkByProperty.linkType = "ShiGuanKouV";
		linkByProperty.linkNameSW = "LinkByShiGuanKou";
		linkByProperty.maxLinkCount = 1;
		linkByProperty.rangeMin.x = -0.02f;
		linkByProperty.rangeMax.x = 0.02f;
		linkByProperty.rangeMin.y = -0.05f;
		linkByProperty.rangeMax.y = 0.03f;
		linkByProperty.rangeMin.z = -0.02f;
		linkByProperty.rangeMax.z = 0.02f;
		labObj.linkByPropertys.Add(linkByProperty);

		// Vertical slide range for the two holder links grows with the variant, for example "15"
		// gives ±0.06 and "25" gives ±0.1. The -1 start leaves the range untouched when no case
		// matches.
		float linkRangeY = -1f;
		switch (mlType)
		{
			case "10":
				linkRangeY = 0.04f;
				break;
			case "12":
				linkRangeY = 0.048f;
				break;
			case "15":
				linkRangeY = 0.06f;
				break;
			case "18":
				linkRangeY = 0.072f;
				break;
			case "20":
				linkRangeY = 0.08f;
				break;
			case "25":
				linkRangeY = 0.1f;
				break;
		}

		// The order of these additions matters: UpdateLinkToPropertys and Update address link-to
		// entries by index, with 0 being "ShiGuanJia", 1 "ShiGuanJiaV", 2 "ShiGuanQiBing" and 3
		// "ShiGuanHit".
		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "ShiGuanJia";
		linkToProperty.linkNameSW = "LinkToCenter";
		linkToProperty.position = gameObject.transform.position;
		linkToProperty.yRevType = Lab3D.RevType.HuaDong;
		// Both the current and underscored ranges get the same ±linkRangeY.
		if (linkRangeY > 0)
		{
			linkToProperty.rangeMin.y = -linkRangeY;
			linkToProperty.rangeMax.y = linkRangeY;
			linkToProperty._rangeMin.y = -linkRangeY;
			linkToProperty._rangeMax.y = linkRangeY;
		}
		linkToProperty.ryRevType = 1;
		linkToProperty.ry = 0;
		linkToProperty.isCheckByColliderTrigger = true;
		labObj.linkToPropertys.Add(linkToProperty);

		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "ShiGuanJiaV";
		linkToProperty.linkNameSW = "LinkToCenter";
		linkToProperty.position = gameObject.transform.position;
		linkToProperty.yRevType = Lab3D.RevType.HuaDong;
		if (linkRangeY > 0)
		{
			linkToProperty.rangeMin.y = -linkRangeY;
			linkToProperty.rangeMax.y = linkRangeY;
			linkToProperty._rangeMin.y = -linkRangeY;
			linkToProperty._rangeMax.y = linkRangeY;
		}
		linkToProperty.ryRevType = 1;
		linkToProperty.ry = 0;
		linkToProperty.isCheckByColliderTrigger = true;
		labObj.linkToPropertys.Add(linkToProperty);

		// The "ShiGuanQiBing" and "ShiGuanHit" entries use DingDian on all three axes with a zero
		// range. Only the Hit entry is detected by trigger colliders.
		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "ShiGuanQiBing";
		linkToProperty.linkNameSW = "LinkToShiGuanKou";
		linkToProperty.position = gameObject.transform.position;
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin = new Vector3(0, 0, 0);
		linkToProperty.isCheckByColliderTrigger = false;
		labObj.linkToPropertys.Add(linkToProperty);

		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "ShiGuanHit";
		linkToProperty.linkNameSW = "LinkToShiGuanKou";
		linkToProperty.position = gameObject.transform.position;
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin = new Vector3(0, 0, 0);
		linkToProperty.isCheckByColliderTrigger = true;
		labObj.linkToPropertys.Add(linkToProperty);

		Lab3D.AddTCBoxA(labObj, "LinkToCenter");

		// intDates[0] holds the target tilt in degrees; Update compares it with 0, -45, -90, -95
		// and 180 and rotates the body to it.
		labObj.intDates.Add(0);
		labObj.isMenuEnable = true;

		// Menu anchor is scaled by initMeshScaleX so larger bodies place it further out. Update
		// recomputes entries 0, 1, 2, 5, 6 and 7 each frame under auto control, and entries 3, 4
		// and 8–10 keep state 2.
		labObj.labMenu = new LabMenu();
		labObj.labMenu.menuPosition = new Vector3(30 * initMeshScaleX, 30 * initMeshScaleX, 0);
		labObj.labMenu.iCount = 11;
		labObj.labMenu.strMenu = new string[11];
		labObj.labMenu.iMenuState = new int[11];

		labObj.labMenu.strMenu[0] = "±‡º≠";
		labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu[1] = "≈®∂»";
		labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu[2] = "◊∞“∫";
		labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu[3] = "÷µª˙";
		labObj.labMenu.iMenuState[3] = 2;
		labObj.labMenu.strMenu[4] = "«Â¡ﬂ";
		labObj.labMenu.iMenuState[4] = 2;
		labObj.labMenu.strMenu[5] = "’Ò¡˜";
		labObj.labMenu.iMenuState[5] = 2;
		labObj.labMenu.strMenu[6] = "ºı—π";
		labObj.labMenu.iMenuState[6] = 2;
		labObj.labMenu.strMenu[7] = "º”»»";
		labObj.labMenu.iMenuState[7] = 2;
		labObj.labMenu.strMenu[8] = "≥È◊˜";
		labObj.labMenu.iMenuState[8] = 2;
		labObj.labMenu.strMenu[9] = "…æ≥˝";
		labObj.labMenu.iMenuState[9] = 2;
		labObj.labMenu.strMenu[10] = "…Ë÷√";
		labObj.labMenu.iMenuState[10] = 2;

		labObj.settingDialogName = "LabDialogChemSetting";

		Lab3D.labObjs.Add(labObj);
	}


	/// <summary>
	/// Language strings are read here, not in Awake, so the lookup happens after every object's
	/// Awake has run.
	/// </summary>
	void Start()
	{
		strBuZhou4 = Lab3D.languagesDic["chm_gao_117_BuZhou4"];
		strBuZhou5 = Lab3D.languagesDic["chm_gao_117_BuZhou5"];
		strStep4 = Lab3D.languagesDic["chm_gao_117_Step4"];
		strStep5 = Lab3D.languagesDic["chm_gao_117_Step5"];

		// Public field assigned outside this code; it is stopped here so steam appears only
		// through DrawZhengQi in Update.
		psParticleSteam.Stop();

		// Ten rows, each with a value scaled by initMeshScaleY and one scaled by initMeshScaleX.
		// The first column rises in steps of 0.001 to 0.01 and then jumps to 0.1991, while the
		// second levels off at 0.0113.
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

		// Called only after HRCount and every HRStep row are filled.
		labObj.labRongQi.CreatInitMesh(true, true, true);

		// Two rows whose second column runs from 0 to 98 × initmlScale. The last row's second
		// value is the capacity that fMaxV, isFull and isHalf all read.
		labObj.labRongQi.HVCount = 2;
		labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
		labObj.labRongQi.HVStep[0, 0] = 0.001f * initMeshScaleY;
		labObj.labRongQi.HVStep[0, 1] = 0;
		labObj.labRongQi.HVStep[1, 0] = 0.198f * initMeshScaleY;
		labObj.labRongQi.HVStep[1, 1] = 98 * initmlScale;

		// Six rows with first column 90, 85, 80, 75, 70 and 30, paired with 0, 30, 60, 80, 90 and
		// 98 times initmlScale, and a third column of 0.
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

		// Three rows symmetric about zero: -95.1 with +0.0115 × scale X, then 0 with 0, then 95.1
		// with -0.0115 × scale X.
		labObj.labRongQi.QDSolidCount = 3;
		labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
		labObj.labRongQi.QDSolidStep[0, 0] = -95.1f;
		labObj.labRongQi.QDSolidStep[0, 1] = 0.0115f * initMeshScaleX;
		labObj.labRongQi.QDSolidStep[1, 0] = 0;
		labObj.labRongQi.QDSolidStep[1, 1] = 0;
		labObj.labRongQi.QDSolidStep[2, 0] = 95.1f;
		labObj.labRongQi.QDSolidStep[2, 1] = -0.0115f * initMeshScaleX;

		// Update uses half of this point's y as the local height of the pivot for forced tilts.
		labObj.labRongQi.talmeRelPoint = new Vector2(-0.0111f * initMeshScaleX, 0.1991f * initMeshScaleY);
		labObj.labRongQi.yBottomQD = 0.002f * initMeshScaleY;
		labObj.labRongQi.maxHeightQD = 0.25f * initMeshScaleY;
		labObj.labRongQi.SQXb2 = 0.2f;
		labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScaleY, 0);
		labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.1988f * initMeshScaleY, 0);
		labObj.labRongQi.daoGuanAxisR = 0.009f * initMeshScaleX;
		// Capacity times 1e-6. For variant "25" this is 98 × 1e-6 = 9.8e-5; for "10" it is 98 ×
		// 0.064 × 1e-6 ≈ 6.27e-6.
		labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;

		// Runs after fMaxV is set on the same container.
		LabRongQi.initGasDX(labObj.chemContainer);

		labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.001f, 0);
		labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.001f, 0);
		labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.01f, 0);
		labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.01f, 0);

		// Each particle system's emission and shape modules are cached on labRongQi, and each
		// system is stopped until the draw calls start it.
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

		// Reapplies the transform stored in Awake: the rotation is reset to identity, then turned
		// by the stored Euler angles.
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;

		// isRigidbody is set true in Awake, so the stored gravity and kinematic flags are pushed
		// to the body here.
		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}

		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);

		UpdateLinkByPropertys();
		UpdateLinkToPropertys();

		// Runs one full Update pass at the end of Start, so the per-frame logic has already run
		// once before the first frame.
		Update();
	}
	/// <summary>
	/// Copies the opening child's world position into both link-by entries; it has to be called
	/// again after anything moves the object.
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
	/// Entries 0, 1 and 4 take the LinkToCenter child, entry 2 the object's own origin and entry 3
	/// the HitPoint child.
	/// </summary>
	public void UpdateLinkToPropertys()
	{
		labObj.linkToPropertys[0].position = linkToCenter.transform.position;
		labObj.linkToPropertys[1].position = linkToCenter.transform.position;
		labObj.linkToPropertys[2].position = gameObject.transform.position;
		labObj.linkToPropertys[3].position = this.hitPoint.transform.position;
		labObj.linkToPropertys[4].position = linkToCenter.transform.position;
	}
	public void UpdateTransFormForLink()
	{
		// While the object is being dragged with the mouse held down, links do not move it, so the
		// drag position wins.
		if (gameObject.layer == LayerMask.NameToLayer("Layer_Drag") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}

		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			if (linkedTo.linkType != "shigang")
			{
				// Any link other than "shigang" makes the body kinematic so physics stops fighting
				// the snapped position.
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;

				if (linkedTo.linkType == "ShiGuanQiBing")
				{
					labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
				}
				else if (linkedTo.linkType == "ShiGuanHit")
				{
					// TransformVector includes rotation and scale, so the HitPoint offset is
					// removed in world space. The partner's z angle is copied only when it differs
					// by more than 1 degree.
					labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition - gameObject.transform.TransformVector(hitPoint.transform.localPosition);

					Vector3 linkedEulerAngles = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj.transform.eulerAngles;
					if (Mathf.Abs(linkedEulerAngles.z - transform.eulerAngles.z) > 1)
					{
						labObj.gmeObj.transform.eulerAngles = linkedEulerAngles;
					}
				}
				else
				{
					// Example: with the target at (1, 1, 0), zero relative position and
					// LinkToCenter at local (0, 0.05, 0) on an unrotated, unscaled body, the
					// object moves to (1, 0.95, 0).
					labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition - gameObject.transform.TransformVector(linkToCenter.transform.localPosition);
				}
			}
			else if (labObj.gmeObj.layer == LayerMask.NameToLayer("Layer_Drag") || labObj.linkedTos.Count == 1)
			{
				// A "shigang" link moves only the z coordinate to the partner's, and only while
				// dragging or when it is the sole link.
				LabObject labObjLinked = Lab3D.FindLabObjectByGuid(linkedTo.guid);
				if (labObjLinked != null)
				{
					Vector3 position = labObj.gmeObj.transform.position;
					labObj.gmeObj.transform.position = new Vector3(position.x, position.y, labObjLinked.gmeObj.transform.position.z);
				}
			}
		}
	}
	void OnTriggerEnter(Collider other)
	{
		// Only Layer_Physic colliders are candidates for link checks.
		if (other.gameObject.layer == LayerMask.NameToLayer("Layer_Physic"))
		{
			labObj.gmeLinkByColliders.Add(other.gameObject);
		}
	}
	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer("Layer_Physic"))
		{
			// Only the first matching entry is removed, so each enter is balanced by one exit even
			// if the same object was added twice.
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
	void LateUpdate()
	{
		// CheckState runs before the particle systems are adjusted; the last argument is 0 for
		// both bubble systems and 1 and 2 for the two sediment systems.
		CheckState();

		LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
	}

	void Update()
	{
		LabObject labObjLinked;

		// When the body is tilted and has more than one link, a "ShiGuanQiBing" link resets the
		// target tilt and forced angle to 0, requests a full redraw and levels the body.
		if (transform.localEulerAngles.z != 0 && labObj.linkedTos.Count > 1)
		{
			for (int i = 0; i < labObj.linkedTos.Count; i++)
			{
				if (labObj.linkedTos[i].linkType == "ShiGuanQiBing")
				{
					labObj.intDates[0] = 0;
					labObj.labRongQi.forceDeg = 0;
					labObj.labRongQi.isReDrawAll = true;
					transform.localEulerAngles = new Vector3(0, 0, 0);
				}
			}
		}

		// Sealing is rebuilt from scratch each frame: cleared here, then set from partners linked
		// onto the object.
		labObj.chemContainer.isMiFeng = false;

		for (int i = 0; i < labObj.linkedBys.Count; i++)
		{
			labObjLinked = Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid);

			// The first "DaoGuan" partner that itself has links ends the search, and it seals only
			// if it sits within 0.001 of the opening.
			if (labObjLinked.name.StartsWith("DaoGuan") && labObjLinked.linkedBys.Count > 0)
			{
				if (Vector3.Distance(linkByCenterShiGuanKou.transform.position, labObjLinked.gmeObj.transform.position) < 0.001f)
				{
					labObj.chemContainer.isMiFeng = true;
				}
				break;
			}

			// Stoppers within 0.001 of the opening: "SaiZi0" seals on its own, while "SaiZi1",
			// "SaiZi2" and "SaiZi3" need at least 1, 2 and 3 links of their own. For example,
			// "SaiZi2" with one link leaves the container open.
			if (Vector3.Distance(labObjLinked.gmeObj.transform.position, linkByCenterShiGuanKou.transform.position) < 0.001)
			{
				if (labObjLinked.name.StartsWith("SaiZi0"))
				{
					labObj.chemContainer.isMiFeng = true;
					break;
				}
				if (labObjLinked.name.StartsWith("SaiZi1"))
				{
					if (labObjLinked.linkedBys.Count > 0)
					{
						labObj.chemContainer.isMiFeng = true;
					}
					break;
				}
				if (labObjLinked.name.StartsWith("SaiZi2"))
				{
					if (labObjLinked.linkedBys.Count > 1)
					{
						labObj.chemContainer.isMiFeng = true;
					}
					break;
				}
				if (labObjLinked.name.StartsWith("SaiZi3"))
				{
					if (labObjLinked.linkedBys.Count > 2)
					{
						labObj.chemContainer.isMiFeng = true;
					}
					break;
				}
			}
		}

		// Holder link 0 is switched off at any tilt other than 0 or 180.
		if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
		{
			labObj.linkToPropertys[0].isEnable = false;
		}

		if (labObj.isMenuEnable && labObj.isMenuAutoControl)
		{
			// Entries marked Hide keep that state. Entry 0 is reset to enabled, then forced to 0
			// if the container is sealed, flagged isTalmeRel or isDaoZhi, has anything linked on
			// it, or is linked to something other than a lone "shigang".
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
				if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "shigang")
				{
					labObj.labMenu.iMenuState[0] = 0;
				}
			}

			// Entries 5, 6 and 7 start at 2 and drop to 0 when intDates[0] already equals their
			// angle (0, -45 and -90) or when other links are present.
			if (labObj.labMenu.iMenuState[5] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState[5] = 2;

				if (labObj.intDates[0] == 0)
				{
					labObj.labMenu.iMenuState[5] = 0;
				}
				if (labObj.linkedTos.Count > 1)
				{
					labObj.labMenu.iMenuState[5] = 0;
				}
				if (labObj.linkedTos.Count == 2 && labObj.linkedTos[0].linkType != "shigang")
				{
					labObj.labMenu.iMenuState[5] = 0;
				}
			}

			if (labObj.labMenu.iMenuState[6] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState[6] = 2;

				if (labObj.intDates[0] == -45)
				{
					labObj.labMenu.iMenuState[6] = 0;
				}
				if (labObj.linkedTos.Count > 1)
				{
					labObj.labMenu.iMenuState[6] = 0;
				}
				if (labObj.linkedTos.Count == 2 && labObj.linkedTos[0].linkType != "shigang")
				{
					labObj.labMenu.iMenuState[6] = 0;
				}
			}

			if (labObj.labMenu.iMenuState[7] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState[7] = 2;

				if (labObj.intDates[0] == -90)
				{
					labObj.labMenu.iMenuState[7] = 0;
				}
				if (labObj.linkedTos.Count > 1)
				{
					labObj.labMenu.iMenuState[7] = 0;
				}
				if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "shigang")
				{
					labObj.labMenu.iMenuState[7] = 0;
				}
			}

			// Entry 1 is enabled only while isDaoZhi or isTalmeRel is set.
			if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;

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
				if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "shigang")
				{
					labObj.labMenu.iMenuState[2] = 0;
				}
			}
		}

		// isTalmeRel pins forceDeg at 180 without forcing and hides the MiaoBiao child. Otherwise,
		// when not shaking, a target of 0, -45 or -95 that differs from forceDeg by more than 1
		// degree is applied.
		if (labObj.labRongQi.isTalmeRel)
		{
			labObj.labRongQi.isForceDeg = false;
			labObj.labRongQi.forceDeg = 180;
			gmeMiaoBiao.SetActive(false);
		}
		else if (!labObj.labRongQi.isZhenDang)
		{
			if ((labObj.intDates[0] == 0 && Mathf.Abs(labObj.labRongQi.forceDeg - 0) > 1)
				|| (labObj.intDates[0] == -45 && Mathf.Abs(labObj.labRongQi.forceDeg - -45) > 1)
				|| (labObj.intDates[0] == -95 && Mathf.Abs(labObj.labRongQi.forceDeg - -95) > 1))
			{
				labObj.labRongQi.isForceDeg = true;
				labObj.labRongQi.forceDeg = labObj.intDates[0];

				// Pivot is half of talmeRelPoint.y above the local origin. Because both rotations
				// turn about this same world point, the body tilts in place about it: it is first
				// turned back by its current z angle, then to the target, for example from 0 to
				// -45.
				Vector3 rotateCenter = new Vector3(0, labObj.labRongQi.talmeRelPoint.y / 2, 0);
				Vector3 rotatePoint = gameObject.transform.TransformPoint(rotateCenter);

				labObj.gmeObj.transform.RotateAround(rotatePoint, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
				labObj.gmeObj.transform.rotation = Quaternion.identity;
				labObj.gmeObj.transform.RotateAround(rotatePoint, Vector3.forward, (float)labObj.intDates[0]);
			}
		}

		// At -95 with nothing linked on top, the liquid is cleared again on every such frame.
		if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.forceDeg == -95 && labObj.linkedBys.Count == 0)
		{
			labObj.chemContainer.ClearLiquid();
		}

		labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);

		labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);

		labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);

		// A sealed container shows no steam whatever DrawZhengQi would decide.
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

		Rigidbody body = labObj.gmeObj.GetComponent<Rigidbody>();
		// While dragging, the body drops gravity, stays non-kinematic, sleeps and loses all
		// velocity. Otherwise the stored flags are restored and only vertical velocity is kept.
		if (gameObject.layer == LayerMask.NameToLayer("Layer_Drag") && Lab3D.mouseState == MouseState.MouseDown)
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

		// The body casts shadows if the global flag is set or the object is being dragged;
		// otherwise shadows are off.
		if (Lab3D.isAlwaysShowShadow)
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
		}
		else if (gameObject.layer == LayerMask.NameToLayer("Layer_Drag"))
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
		}
		else
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
		}

		if (labObj.labRongQi.isZhenDang && !isShaking)
		{
			// With C6H5OH, JJL and NaOH all present and a positive liquid volume, the menu is
			// disabled and the MiaoBiao child is detached from the object and started from 0.
			if (labObj.chemContainer.GetYPIndex("C6H5OH") != -1
				&& labObj.chemContainer.GetYPIndex("JJL") != -1
				&& labObj.chemContainer.GetYPIndex("NaOH") != -1
				&& labObj.chemContainer.all_yeti_tiji > 0)
			{
				labObj.isMenuEnable = false;
				gmeMiaoBiao.SetActive(true);
				gmeMiaoBiao.transform.SetParent(null);
				gmeMiaoBiao.GetComponent<chm_gao_MiaoBiao_S>().startRun = true;
				gmeMiaoBiao.GetComponent<chm_gao_MiaoBiao_S>().timer = 0;
			}

			// Shaking is allowed only when the object is unlinked or held by a single "shigang"
			// link; any other link cancels the request.
			if (labObj.linkedTos.Count == 0 || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == "shigang"))
			{
				backupPosition = gameObject.transform.position;
				backupeulerAngles = gameObject.transform.eulerAngles;

				// Pivot height comes from the first two characters of mlType, so "18" gives 18 ×
				// 0.0075 = 0.135 above the object.
				Vector3 shakePosition = gameObject.transform.position + new Vector3(0, float.Parse(mlType.Substring(0, 2)) * 0.0075f, 0);
				gmeShake = Instantiate(Resources.Load("ShiGuani_S"), shakePosition, Quaternion.identity) as GameObject;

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
			// When lifeTimeZD has passed, the saved transform is restored, the pivot destroyed and
			// the request flag cleared. The MiaoBiao child is then reattached at local (0, 0.17,
			// 0).
			if (Time.time - startTimeZD > labObj.labRongQi.lifeTimeZD)
			{
				isShaking = false;

				gameObject.transform.position = backupPosition;
				gameObject.transform.eulerAngles = backupeulerAngles;

				Destroy(gmeShake);

				labObj.labRongQi.isZhenDang = false;

				gmeMiaoBiao.transform.SetParent(gameObject.transform);
				gmeMiaoBiao.transform.localPosition = new Vector3(0, 0.17f, 0);
			}
			else
			{
				// Each frame the object is parented to the pivot, the pivot is rotated, and the
				// object is unparented again. Assigning Transform.parent keeps world pose, so the
				// object follows the pivot's swing.
				this.gameObject.transform.parent = gmeShake.transform;

				if (labObj.labRongQi.boolZD)
				{
					// currentRadZD swings between minRadZD and maxRadZD at speedZD per second,
					// with boolZD giving the direction. With speedZD 100 and a 0.02 s frame it
					// moves 2 degrees per frame; values above 180 are negated first.
					if (labObj.labRongQi.currentRadZD > 180)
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

				gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
				this.gameObject.transform.parent = null;
			}
		}

		// During tilt-to-pour or shaking, every link-by entry and every link-to entry not of type
		// "shigang" is disabled. Otherwise all are enabled and the rule for holder link 0 is
		// applied again.
		if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
		{
			foreach (Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys)
			{
				linkByProperty.isEnable = false;
			}

			foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
			{
				if (linkToProperty.linkType != "shigang")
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
				linkToProperty.isEnable = true;
			}
			if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
			{
				labObj.linkToPropertys[0].isEnable = false;
			}
		}

		// Link points are refreshed, links resolved by Lab3D, the object snapped to them and then
		// clamped. The points are refreshed again because snapping and clamping may have moved the
		// object.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();

		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();

		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);

		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}

	void CheckState()
	{
		// GetYPIndex returns -1 for an absent substance; every branch below tests for that.
		indexC6H5OH = labObj.chemContainer.GetYPIndex("C6H5OH");
		indexJJL = labObj.chemContainer.GetYPIndex("JJL");
		indexNaOH = labObj.chemContainer.GetYPIndex("NaOH");

		if (indexC6H5OH != -1 && indexJJL != -1)
		{
			// Captures the starting colour from the scene controller once, when isFirstAddYeTi is
			// set.
			if (isFirstAddYeTi)
			{
				isFirstAddYeTi = false;

				startColor = chm_gao_117_S._instance.liq_ZXP.color;
			}

			if (indexNaOH == -1)
			{
				liquidMaterial.color = startColor;
			}
			else if (labObj.labRongQi.isZhenDang)
			{
				// Liquid within 1 of capacity with something linked on top marks the container
				// full. The saved fade colour is applied, the menu re-enabled and the MiaoBiao
				// child stopped, and the next fade is set to last 27.
				if (labObj.chemContainer.all_yeti_tiji >= labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] - 1 && labObj.linkedBys.Count > 0)
				{
					isFull = true;

					gmeMiaoBiao.SetActive(false);

					liquidMaterial.color = color;

					labObj.isMenuEnable = true;

					changeColorTime = 27;

					gmeMiaoBiao.GetComponent<chm_gao_MiaoBiao_S>().startRun = false;
				}
				else
				{
					// Lerp factor is the JJL amount over the liquid volume, divided by
					// 0.00030476192. Color.Lerp clamps it, so a ratio of half that constant gives
					// the midpoint and anything above it gives the full second colour.
					startColor = Color.Lerp(new Color(180f / 255, 198f / 255, 204f / 255, 50f / 255), new Color(0 / 255f, 160f / 255, 230f / 255, 0.5f), labObj.chemContainer.yp_zhiliang[indexJJL] / labObj.chemContainer.all_yeti_tiji / 0.00030476192f);

					// Tweens to the new start colour over 0.5 s. timer is zeroed so the fade
					// restarts from this colour after shaking.
					liquidMaterial.DOColor(startColor, 0.5f);

					timer = 0;

					if (hasZhenDang && labObj.linkedBys.Count > 0)
					{
						changeColorTime = 59;
					}

					if (!isFirstAddJJL && !hasZhenDang)
					{
						hasZhenDang = true;
					}
				}
			}
			else
			{
				float ratioJJL = labObj.chemContainer.yp_zhiliang[indexJJL] / labObj.chemContainer.all_yeti_tiji;

				// Below a ratio of 0.0006 the fade length defaults to 27, or 18 when the
				// temperature is at least 30. A length other than 27 or 18 becomes 30 once it is
				// that warm. A ratio of exactly 0.0006 matches neither branch and leaves the
				// colour unchanged.
				if (ratioJJL < 0.0006f)
				{
					timer += Time.deltaTime * 2;

					if (changeColorTime == 27)
					{
						if (labObj.chemContainer.wendu >= 30)
						{
							changeColorTime = 18;
						}
						else
						{
							changeColorTime = 27;
						}
					}
					else if (changeColorTime != 18 && labObj.chemContainer.wendu >= 30)
					{
						changeColorTime = 30;
					}

					// Fades from startColor to the fixed colour (180, 198, 204, 50)/255;
					// Color.Lerp clamps, so the colour holds once timer passes changeColorTime.
					liquidMaterial.color = Color.Lerp(startColor, new Color(180f / 255, 198f / 255, 204f / 255, 50f / 255), timer / changeColorTime);

					color = liquidMaterial.color;

					// After a 59-length fade while the scene state is 2, the step 4 message is
					// shown and the state moves to 3.
					if (timer >= changeColorTime)
					{
						gmeMiaoBiao.GetComponent<chm_gao_MiaoBiao_S>().startRun = false;

						labObj.isMenuEnable = true;

						if (changeColorTime == 43)
						{
							hasZhenDang = true;
						}
						else if (changeColorTime == 59 && chm_gao_117_S._instance.state == 2)
						{
							_MessageTiShi_S._instance.ShowMessage(strStep4, strBuZhou4);

							chm_gao_117_S._instance.state = 3;
						}
					}
				}
				else if (ratioJJL > 0.0006f)
				{
					if (isFirstAddJJL)
					{
						timer = 0;

						isFirstAddJJL = false;
					}

					// Above 0.0006 the fade lasts 15, or 8 when the temperature is at least 30.
					// Because timer grows at 2 per second, that is 7.5 s or 4 s.
					timer += Time.deltaTime * 2;

					changeColorTime = 15;

					if (labObj.chemContainer.wendu >= 30)
					{
						changeColorTime = 8;
					}

					liquidMaterial.color = Color.Lerp(startColor, new Color(180f / 255, 198f / 255, 204f / 255, 50f / 255), timer / changeColorTime);

					color = liquidMaterial.color;

					if (timer >= changeColorTime)
					{
						gmeMiaoBiao.GetComponent<chm_gao_MiaoBiao_S>().startRun = false;

						labObj.isMenuEnable = true;

						// Completion advances the scene from state 3 to 4 with the step 5 message,
						// but only once hasZhenDang has been set.
						if (hasZhenDang && chm_gao_117_S._instance.state == 3)
						{
							_MessageTiShi_S._instance.ShowMessage(strStep5, strBuZhou5);

							chm_gao_117_S._instance.state = 4;
						}
					}
				}
			}
		}
		else if (indexJJL != -1)
		{
			// With JJL but no C6H5OH, the colour goes straight to the lerp between the light
			// colour and (19, 21, 202, 116)/255, using the JJL ratio divided by 0.00076190475.
			liquidMaterial.color = Color.Lerp(new Color(180f / 255, 198f / 255, 204f / 255, 50f / 255), new Color(19f / 255, 21f / 255, 202f / 255, 116f / 255), labObj.chemContainer.yp_zhiliang[indexJJL] / labObj.chemContainer.all_yeti_tiji / 0.00076190475f);
		}

		// Example: with capacity 98, isHalf is set once a full container drops below 98 / 2 + 2 =
		// 51.
		if (isFull && labObj.chemContainer.all_yeti_tiji < labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] / 2 + 2)
		{
			isHalf = true;
		}
	}
}
