/*
 * Sets up and runs a lab container object in the 3D scene. Awake renames the object from its
 * XU1/XU2/XU3 prefix and builds a LabObjectChem holding its physics limits, link points and menu,
 * then adds it to Lab3D.labObjs. Start fills the labRongQi lookup tables, scaled from the body's x
 * scale, and sets the chemContainer maximum volume from the last volume row. It also caches the
 * four bubble and sediment particle systems. Each Update clamps the object, decides whether the
 * opening is sealed, refreshes the menu, redraws contents and effects, rebuilds mass and re-syncs
 * link points; LateUpdate then adjusts the particle systems.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;
using DG.Tweening;
public class _XiLvPing_S : MonoBehaviour
{
	private GameObject gmeObjMain;//本物体
	private GameObject gmeBody;//属性变化的物体
	private GameObject gmeTextNoraml;
	private GameObject gmePointText;
	private GameObject linkByCenter;
	private GameObject LinkByCenterLine01;
	private GameObject cylinder;
	private GameObject sphere;

	private GameObject gmeLiquidMesh;
	/// <summary>
	/// Ratio of the body's x scale to a fixed reference value; it multiplies the height-radius
	/// table, the first volume row and the menu offset. A body x scale of 2.751778 makes it exactly
	/// 1.
	/// </summary>
	private float initMeshScale;
	/// <summary>
	/// Second ratio against another fixed reference, used by most volume rows, tilt rows and
	/// tube-axis values; a body x scale of 4.70577 gives 1.
	/// </summary>
	private float initOtherScale;
	private GameObject gmeGasMesh;
	private GameObject gmeSolidMesh;
	private GameObject gmeSolidMeshFenMo;
	/// <summary>
	/// Ten slots filled from children KeLi0 to KeLi9 in Awake and passed by ref to DrawAll every
	/// frame.
	/// </summary>
	private GameObject[] gmeSolidMeshKeLi;
	private GameObject gmePSQiPaoTypeA;
	private GameObject gmePSQiPaoTypeB;
	/// <summary>
	/// Public field assigned outside this code; stopped in Start and whenever the opening is
	/// sealed, otherwise handed to DrawZhengQi each frame.
	/// </summary>
	public ParticleSystem psParticleSteam;
	private GameObject gmePSChenDianTypeA;
	private GameObject gmePSChenDianTypeB;

	private LabObjectChem labObj;

	/// <summary>
	/// Capacity text, "500" or "250", parsed in Start to scale every volume column.
	/// </summary>
	string mlType;
	/// <summary>
	/// Margin taken off the desktop bounds in x and z so the object stays inside the desk edges.
	/// </summary>
	float halfR;
	void Awake()
	{
		gmeObjMain = this.gameObject;
		// Parts are found by child name prefix; gmeBody's x scale drives both scale ratios
		// computed below.
		gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "XL0_Mesh");//属性变化的对象，如球或长方体
		gmePSQiPaoTypeA= Lab3D.GetChildGameObjectStartsWith(this.gameObject, "SolidQiPao01");
		gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "LiquidQiPao01");
		gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "SolidChenDian01");
		gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "LiquidChenDian01");
		gmePointText = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "PointText");

		linkByCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "LinkByCenter");
		LinkByCenterLine01 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "LinkByCenterLine");
		cylinder = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Cylinder");
		sphere = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Sphere");

		// Each branch picks the capacity and renames the object with the shared Lab3D.ObjNameNO
		// counter, incremented after use, so successive objects get consecutive numbers; the
		// rename has to happen before labObj.name is copied below.
		if (gmeObjMain.name.StartsWith("XU1"))
		{
			mlType = "500";
			gmeObjMain.name = "试管" + Lab3D.ObjNameNO++;
		}

		else if (gmeObjMain.name.StartsWith("XU2"))
		{
			mlType = "500";
			gmeObjMain.name = "烧杯" + Lab3D.ObjNameNO++;
		}

		else if (gmeObjMain.name.StartsWith("XU3"))
		{
			mlType = "250";
			gmeObjMain.name = "小烧杯" + Lab3D.ObjNameNO++;
		}

		gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "LiquidMesh");
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "GasMesh");
		// Both ratios are computed once here and reused by Start, so later changes to the body's
		// scale do not reach the tables.
		initMeshScale = gmeBody.transform.localScale.x / 2.751778f;
		initOtherScale = gmeBody.transform.localScale.x / 4.70577f;
		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMesh");//使用颗粒图片mesh 制作的固体
		gmeSolidMeshFenMo= Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "FenMo");//粉末
		gmeSolidMeshKeLi = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "KeLi" + i);//颗粒
		}

		// labObj is the shared record the rest of Lab3D works on; this component keeps its
		// position, mass, seal state and link data current each frame.
		labObj = new LabObjectChem();
		labObj.gmeObj = gmeObjMain;
		labObj.name = gmeObjMain.name;
		labObj.parentName = "";

		// The "XU1"/"XU2"/"XU3" type must be recovered from mlType and the new name prefix because
		// the name was already overwritten above.
		if (mlType == "500" && gmeObjMain.name.StartsWith("试管"))
		{
			labObj.prefabName = "XU1";
			labObj.type = "XU1";
			halfR = 0.034f;
		}
		else if (mlType == "500" && gmeObjMain.name.StartsWith("烧杯"))
		{
			labObj.prefabName = "XU2";
			labObj.type = "XU2";
			halfR = 0.04f;
		}
		else if (mlType == "250")
		{
			labObj.prefabName = "XU3";
			labObj.type = "XU3";
			halfR = 0.05f;
		}
		else
		{
			Debug.LogError("mlType错误");
		}

		// Starting pose recorded from the transform as it is at Awake.
		labObj.position0 = this.transform.position;
		labObj.eulerAngles0 = this.transform.eulerAngles;
		labObj.scale0 = this.transform.localScale;

		labObj.isCastShadows = true;
		labObj.isRigidbody = true;
		labObj.isUseGravity = true;
		labObj.isKinematic = false;
		// Needs a Rigidbody on this object; its mass is the empty baseline that Update later adds
		// contents and stacked objects to.
		labObj.mass = labObj.gmeObj.GetComponent<Rigidbody>().mass;

		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

		// Position box: x and z shrink by halfR on each side while y keeps the full desktop range.
		// Example: desktopMin.x = -1 with halfR = 0.04 gives a minimum x of -0.96.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);

		// X and Y rotations are marked fixed and Z unlimited, with limitMinEulerAngles set to
		// zero.
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

		{
			// Link point other objects attach to: a 吸入管009 link at child LinkByCenter, accepted
			// within ±0.03 in x and z and ±0.05 in y, one link at most. Order matters, since
			// UpdateLinkByPropertys writes list entries 0 and 1 by index.
			Lab3D.LinkByProperty tcB1 = new Lab3D.LinkByProperty();
			tcB1.linkType = "吸入管009";
			tcB1.linkNameSW = "LinkByCenter";
			tcB1.maxLinkCount = 1;
			tcB1.rangeMin.x = -0.03f;
			tcB1.rangeMax.x = 0.03f;
			tcB1.rangeMin.y = -0.05f;
			tcB1.rangeMax.y = 0.05f;
			tcB1.rangeMin.z = -0.03f;
			tcB1.rangeMax.z = 0.03f;
			labObj.linkByPropertys.Add(tcB1);

			// Second link point at LinkByCenterLine with a much tighter box (±0.001 in z); while
			// something is linked here, Update shows the Cylinder renderer.
			Lab3D.LinkByProperty tcB2 = new Lab3D.LinkByProperty();
			tcB2.linkType = "LinkByCenter";
			tcB2.linkNameSW = "LinkByCenterLine";
			tcB2.maxLinkCount = 1;
			tcB2.rangeMin.x = -0.01f;
			tcB2.rangeMax.x = 0.01f;
			tcB2.rangeMin.y = -0.01f;
			tcB2.rangeMax.y = 0.01f;
			tcB2.rangeMin.z = -0.001f;
			tcB2.rangeMax.z = 0.001f;
			labObj.linkByPropertys.Add(tcB2);
		}

		// Links this object can make onto others; the zero position is replaced each frame by
		// UpdateLinkToPropertys with the object's world position.
		Lab3D.LinkToProperty xl0Link1 = new Lab3D.LinkToProperty();
		xl0Link1.linkType = "加热装置005";
		xl0Link1.linkNameSW = "LinkByCenter";
		xl0Link1.position = new Vector3(0, 0, 0);
		xl0Link1.yRevType = Lab3D.RevType.DingDian;
		xl0Link1.ryRevType = 1;
		xl0Link1.rangeMin.y = 0.01f;
		// Only this link sets ryRevType, ry and a rangeMin.y of 0.01; the other two use 0.
		xl0Link1.ry = 0.026f;
		labObj.linkToPropertys.Add(xl0Link1);

		Lab3D.LinkToProperty xl0Link2 = new Lab3D.LinkToProperty();
		xl0Link2.linkType = "吸入管009";
		xl0Link2.linkNameSW = "LinkByCenter";
		xl0Link2.position = new Vector3(0, 0, 0);
		xl0Link2.yRevType = Lab3D.RevType.DingDian;
		xl0Link2.rangeMin.y = 0f;
		labObj.linkToPropertys.Add(xl0Link2);

		//固化装置
		Lab3D.LinkToProperty xl3Link1 = new Lab3D.LinkToProperty();
		xl3Link1.linkType = "固化装置005";
		xl3Link1.linkNameSW = "LinkByCenter";
		xl3Link1.position = new Vector3(0, 0, 0);
		xl3Link1.yRevType = Lab3D.RevType.DingDian;
		xl3Link1.rangeMin.y = 0f;
		labObj.linkToPropertys.Add(xl3Link1);

		Lab3D.AddTCBoxA(labObj, "LinkByCenter");

		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu();
		// Menu offset grows with initMeshScale, e.g. (30, 30, 0) when the ratio is 1.
		labObj.labMenu.menuPosition = new Vector3(30 * initMeshScale, 30 * initMeshScale, 0);
		labObj.labMenu.iCount = 7;
		labObj.labMenu.strMenu = new string[7];
		labObj.labMenu.iMenuState = new int[7];
		labObj.labMenu.strMenu[0] = "加热";
		labObj.labMenu.strMenu[1] = "吸入管";
		labObj.labMenu.strMenu[2] = "粉末";
		labObj.labMenu.strMenu[3] = "颗粒";
		labObj.labMenu.strMenu[4] = "导气管";
		labObj.labMenu.strMenu[5] = "溶液";
		labObj.labMenu.strMenu[6] = "恢复";
		// Only the first two entries start visible; Update's menu block rewrites just those two
		// and leaves hidden entries hidden.
		labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.iMenuState[2] = (int)EnumMenuState.Hide;
		labObj.labMenu.iMenuState[3] = (int)EnumMenuState.Hide;
		labObj.labMenu.iMenuState[4] = (int)EnumMenuState.Hide;
		labObj.labMenu.iMenuState[5] = (int)EnumMenuState.Hide;
		labObj.labMenu.iMenuState[6] = (int)EnumMenuState.Hide;

		labObj.settingDialogName = "SettingDialog";

		// Added to the global list only after every field above is set.
		Lab3D.labObjs.Add(labObj);
	}

	void Start()
	{
		// Steam starts stopped; Update hands it to DrawZhengQi only while the opening is unsealed.
		psParticleSteam.Stop();

		{
			int index = 0;
			// HRCount must match the nine rows written below, which are filled in order through
			// the running index; adding a row without raising the count would index past the
			// array.
			labObj.labRongQi.HRCount = 9;
			labObj.labRongQi.degStep = 3;
			// Each row holds two values, both scaled by initMeshScale.
			labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];

			labObj.labRongQi.HRStep[index, 0] = 0.002f * initMeshScale;
			labObj.labRongQi.HRStep[index, 1] = 0.0241f * initMeshScale;

			index++;
			labObj.labRongQi.HRStep[index, 0] = 0.004f * initMeshScale;
			labObj.labRongQi.HRStep[index, 1] = 0.0272f * initMeshScale;

			index++;
			labObj.labRongQi.HRStep[index, 0] = 0.006f * initMeshScale;
			labObj.labRongQi.HRStep[index, 1] = 0.0286f * initMeshScale;

			index++;
			labObj.labRongQi.HRStep[index, 0] = 0.008f * initMeshScale;
			labObj.labRongQi.HRStep[index, 1] = 0.0298f * initMeshScale;

			index++;
			labObj.labRongQi.HRStep[index, 0] = 0.01f * initMeshScale;
			labObj.labRongQi.HRStep[index, 1] = 0.0305f * initMeshScale;

			index++;
			labObj.labRongQi.HRStep[index, 0] = 0.012f * initMeshScale;
			labObj.labRongQi.HRStep[index, 1] = 0.0308f * initMeshScale;

			index++;
			labObj.labRongQi.HRStep[index, 0] = 0.0783f * initMeshScale;
			labObj.labRongQi.HRStep[index, 1] = 0.011f * initMeshScale;

			index++;
			labObj.labRongQi.HRStep[index, 0] = 0.0950f * initMeshScale;
			labObj.labRongQi.HRStep[index, 1] = 0.011f * initMeshScale;

			index++;
			labObj.labRongQi.HRStep[index, 0] = 0.1005f * initMeshScale;
			labObj.labRongQi.HRStep[index, 1] = 0.0125f * initMeshScale;

			// Called only after all nine height-radius rows are written.
			labObj.labRongQi.CreatInitMesh(true, true, true);

			//
			labObj.labRongQi.HVCount = 10;
			// Ten rows: the first column is scaled by initMeshScale or initOtherScale, the second
			// by capacity. With mlType "250", 100 becomes 100 * 250 / 500 = 50 and the last row's
			// 580 becomes 290.
			labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];

			index = 0;
			labObj.labRongQi.HVStep[index, 0] = 0.002f * initMeshScale;
			labObj.labRongQi.HVStep[index, 1] = 0;

			index++;
			labObj.labRongQi.HVStep[index, 0] = 0.0203f * initOtherScale;
			labObj.labRongQi.HVStep[index, 1] = 100 * float.Parse(mlType) / 500;

			index++;
			labObj.labRongQi.HVStep[index, 0] = 0.0372f * initOtherScale;
			labObj.labRongQi.HVStep[index, 1] = 200 * float.Parse(mlType) / 500;

			index++;
			labObj.labRongQi.HVStep[index, 0] = 0.0474f * initOtherScale;
			labObj.labRongQi.HVStep[index, 1] = 250 * float.Parse(mlType) / 500;

			index++;
			labObj.labRongQi.HVStep[index, 0] = 0.0603f * initOtherScale;
			labObj.labRongQi.HVStep[index, 1] = 300 * float.Parse(mlType) / 500;

			index++;
			labObj.labRongQi.HVStep[index, 0] = 0.0732f * initOtherScale;
			labObj.labRongQi.HVStep[index, 1] = 350 * float.Parse(mlType) / 500;

			index++;
			labObj.labRongQi.HVStep[index, 0] = 0.0889f * initOtherScale;
			labObj.labRongQi.HVStep[index, 1] = 400 * float.Parse(mlType) / 500;

			index++;
			labObj.labRongQi.HVStep[index, 0] = 0.1041f * initOtherScale;
			labObj.labRongQi.HVStep[index, 1] = 450 * float.Parse(mlType) / 500;

			index++;
			labObj.labRongQi.HVStep[index, 0] = 0.1232f * initOtherScale;
			labObj.labRongQi.HVStep[index, 1] = 500 * float.Parse(mlType) / 500;

			index++;
			labObj.labRongQi.HVStep[index, 0] = 0.172f * initOtherScale;
			labObj.labRongQi.HVStep[index, 1] = 580 * float.Parse(mlType) / 500;

			//
			labObj.labRongQi.QDCount = 7;
			// Seven rows of three values; the first column falls from 105 to 30, the second rises
			// with the same capacity scaling as HVStep, and the third is always 0.
			labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];

			index = 0;
			labObj.labRongQi.QDStep[index, 0] = 105;
			labObj.labRongQi.QDStep[index, 1] = 0;
			labObj.labRongQi.QDStep[index, 2] = 0;

			index++;
			labObj.labRongQi.QDStep[index, 0] = 92;
			labObj.labRongQi.QDStep[index, 1] = 100 * float.Parse(mlType) / 500;
			labObj.labRongQi.QDStep[index, 2] = 0;

			index++;
			labObj.labRongQi.QDStep[index, 0] = 83.43069f;
			labObj.labRongQi.QDStep[index, 1] = 200 * float.Parse(mlType) / 500;
			labObj.labRongQi.QDStep[index, 2] = 0;

			index++;
			labObj.labRongQi.QDStep[index, 0] = 76.8317f;
			labObj.labRongQi.QDStep[index, 1] = 300 * float.Parse(mlType) / 500;
			labObj.labRongQi.QDStep[index, 2] = 0;

			index++;
			labObj.labRongQi.QDStep[index, 0] = 70.9f;
			labObj.labRongQi.QDStep[index, 1] = 400 * float.Parse(mlType) / 500;
			labObj.labRongQi.QDStep[index, 2] = 0;

			index++;
			labObj.labRongQi.QDStep[index, 0] = 61;
			labObj.labRongQi.QDStep[index, 1] = 500 * float.Parse(mlType) / 500;
			labObj.labRongQi.QDStep[index, 2] = 0;

			index++;
			labObj.labRongQi.QDStep[index, 0] = 30;
			labObj.labRongQi.QDStep[index, 1] = 580 * float.Parse(mlType) / 500;
			labObj.labRongQi.QDStep[index, 2] = 0;

			//
			labObj.labRongQi.QDSolidCount = 3;
			// Three rows pairing -105, 0 and 105 with +0.04, 0 and -0.04 times initOtherScale.
			labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];

			index = 0;
			labObj.labRongQi.QDSolidStep[index, 0] = -105;
			labObj.labRongQi.QDSolidStep[index, 1] = 0.04f * initOtherScale;

			index++;
			labObj.labRongQi.QDSolidStep[index, 0] = 0;
			labObj.labRongQi.QDSolidStep[index, 1] = 0;

			index++;
			labObj.labRongQi.QDSolidStep[index, 0] = 105;
			labObj.labRongQi.QDSolidStep[index, 1] = -0.04f * initOtherScale;

			//特定于烧杯的参数
			labObj.labRongQi.talmeRelPoint = new Vector2(-0.0218f * initOtherScale, 0.1715f * initOtherScale);
			labObj.labRongQi.yBottomQD = 0.002f * initMeshScale;
			// Same 0.172 figure as the last HVStep row, plus a fixed 0.05.
			labObj.labRongQi.maxHeightQD = 0.172f * initOtherScale + 0.05f;

			// Axis runs from the bottom value of the first HVStep row up to just below the top
			// row, with radius 0.016 times initOtherScale.
			labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScale, 0);
			labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.1719f * initOtherScale, 0);
			labObj.labRongQi.daoGuanAxisR = 0.016f * initOtherScale;

			//ChemContainer
			labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;
			LabRongQi.initGasDX(labObj.chemContainer);

			labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.005f, 0);
			labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.005f, 0);
			labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.05f, 0);

			// Each particle system's emission and shape modules are cached in labRongQi next to
			// it, then the system is stopped.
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

		// Copies the gravity and kinematic flags set in Awake onto the actual Rigidbody.
		if (labObj.isRigidbody == true)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}

		// One clamp and link-point sync plus a direct Update call, so the very first frame already
		// has settled positions, seal state and drawn contents.
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Update();
	}

	void LateUpdate()
	{
		// Runs after all Updates have moved objects, passing each effect's local position and a
		// per-effect integer: 0 for both bubble systems, 1 and 2 for the two sediment systems.
		LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, this.gmePSQiPaoTypeA.transform.localPosition, 0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, this.gmePSQiPaoTypeB.transform.localPosition, 0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, this.gmePSChenDianTypeA.transform.localPosition, 1);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, this.gmePSChenDianTypeB.transform.localPosition, 2);
	}

	void Update()
	{
		// Clamping first means the seal check measures distance from the corrected LinkByCenter
		// position.
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);

		//判断是否被塞住
		labObj.chemContainer.isMiFeng = false;
		// The seal flag is cleared every frame and set again only by an object within 0.001 of
		// LinkByCenter. Other names are skipped with continue; the first matching name ends the
		// search with break even if its count check fails. PuBoLi001 seals alone; SaiZi01, 02 and
		// 03 need more than 0, 1 and 2 objects linked into them, so SaiZi02 with two seals and
		// with one does not.
		for (int i = 0; i < labObj.linkedBys.Count; i++)
		{
			LabObject labObjTmp = Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid);
			if (Vector3.Distance(labObjTmp.gmeObj.transform.position, linkByCenter.transform.position) < 0.001)
			{
				if (labObjTmp.name.StartsWith("PuBoLi001"))
				{
					labObj.chemContainer.isMiFeng = true;
				}
				else if (labObjTmp.name.StartsWith("SaiZi01"))
				{
					if (labObjTmp.linkedBys.Count > 0)
					{
						labObj.chemContainer.isMiFeng = true;
					}
				}
				else if (labObjTmp.name.StartsWith("SaiZi02"))
				{
					if (labObjTmp.linkedBys.Count > 1)
					{
						labObj.chemContainer.isMiFeng = true;
					}
				}
				else if (labObjTmp.name.StartsWith("SaiZi03"))
				{
					if (labObjTmp.linkedBys.Count > 2)
					{
						labObj.chemContainer.isMiFeng = true;
					}
				}
				else
				{
					continue;
				}
				break;
			}
		}

		//智能菜单
		if (labObj.isMenuEnable == true && labObj.isMenuAutoControl == true)
		{
			// Only when the menu is auto controlled; entries already hidden stay hidden.
			if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
			{
				// Starts enabled and drops to 0 when sealed, when isTalmeRel or isDaoZhi is set,
				// or when anything is linked onto this object; later checks only ever lower it.
				labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;// 加热
				if (labObj.chemContainer.isMiFeng == true)
				{
					labObj.labMenu.iMenuState[0] = 0;
				}
				if (labObj.labRongQi.isTalmeRel == true)
				{
					labObj.labMenu.iMenuState[0] = 0;
				}
				if (labObj.labRongQi.isDaoZhi == true)
				{
					labObj.labMenu.iMenuState[0] = 0;
				}
				if (labObj.linkedBys.Count > 0)
				{
					labObj.labMenu.iMenuState[0] = 0;
				}
			}

			if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
			{
				// Enabled only while isDaoZhi or isTalmeRel is true; with both false it becomes 0.
				labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;//吸入管
				if (labObj.labRongQi.isDaoZhi == false && labObj.labRongQi.isTalmeRel == false)
				{
					labObj.labMenu.iMenuState[1] = 0;
				}
			}
		}

		// Redraws liquid, gas, powder and the KeLi slots; by-ref arguments let the callee replace
		// these objects.
		labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);

		// The liquid bubble source sits at y 0.1627 while isDaoZhi is set and at 0.005 otherwise,
		// and is set before DrawQiPao is called.
		if (labObj.labRongQi.isDaoZhi == true)
		{
			labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.1627f, 0);
		}
		else
		{
			labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.005f, 0);
		}

		labObj.labRongQi.DrawQiPao(labObj, ref this.gmePSQiPaoTypeA, ref this.gmePSQiPaoTypeB);
		labObj.labRongQi.DrawChenDian(labObj, ref this.gmePSChenDianTypeA, ref this.gmePSChenDianTypeB);

		// A sealed container shows no steam.
		if (labObj.chemContainer.isMiFeng == true)
		{
			psParticleSteam.Stop();
		}
		else
		{
			labObj.labRongQi.DrawZhengQi(psParticleSteam);
		}

		labObj.labRongQi.DealTalmeRel(labObj, 0f);
		labObj.labRongQi.DealYiChu(labObj);

		//质量
		labObj.mass = 0;
		Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
		if (rigidbody != null)
		{
			labObj.mass = rigidbody.mass;
		}
		labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;

		// Adds the mass of each object linked onto this one, skipping any on the hide layer while
		// the mouse is down.
		foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
		{
			LabObject labObjTmp = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
			if (Lab3D.mouseState == MouseState.MouseDown && labObjTmp.gmeObj.layer == LayerMask.NameToLayer(Lab3D.HideLayerName))
			{
				continue;
			}
			labObj.mass += labObjTmp.mass;
		}

		if (gmeTextNoraml != null)
		{
			gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint(gmePointText.transform.position);
		}

		// While on the hide layer with the mouse down, or while isTalmeRel is set, the body is
		// held still: gravity off, asleep, velocity zeroed. Otherwise the labObj flags return and
		// only vertical velocity is kept, e.g. (0.3, -1, 0.2) becomes (0, -1, 0).
		if ((gmeObjMain.layer == LayerMask.NameToLayer(Lab3D.HideLayerName) && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel == true)
		{
			if (rigidbody != null)
			{
				rigidbody.useGravity = false;
				rigidbody.isKinematic = false;
				rigidbody.Sleep();
				rigidbody.velocity = new Vector3(0, 0, 0);
			}

			// The text object is destroyed only while the Ctrl flag is off.
			if (Lab3D.isMouseCtrlButton == false && gmeTextNoraml != null)
			{
				UnityEngine.Object.Destroy(gmeTextNoraml);
			}
		}
		else if (rigidbody != null)
		{
			rigidbody.useGravity = labObj.isUseGravity;
			rigidbody.isKinematic = labObj.isKinematic;
			rigidbody.WakeUp();
			rigidbody.velocity = new Vector3(0, rigidbody.velocity.y, 0);
		}

		// Cylinder renders only while something is linked at LinkByCenterLine.
		if (Lab3D.FindLinkedByByLinkNameSW(labObj, "LinkByCenterLine") != null)
		{
			cylinder.GetComponent<Renderer>().enabled = true;
		}
		else
		{
			cylinder.GetComponent<Renderer>().enabled = false;
		}

		// Shadows are forced on when always-show is set or while on the hide layer, otherwise off.
		if (Lab3D.isAlwaysShowShadow == true || gmeObjMain.layer == LayerMask.NameToLayer(Lab3D.HideLayerName))
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
		}
		else
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
		}

		// Sync link points, resolve links, move to the linked position, clamp, then sync again so
		// other objects read points from this frame's final position.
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
	/// Entries 0 and 1 are the LinkByCenter and LinkByCenterLine points, added in that order in
	/// Awake.
	/// </summary>
	public void UpdateLinkByPropertys()
	{
		labObj.linkByPropertys[0].position = this.linkByCenter.transform.position;
		labObj.linkByPropertys[1].position = this.LinkByCenterLine01.transform.position;
		labObj.linkByPropertys[0].eulerAngles = this.linkByCenter.transform.rotation.eulerAngles;
		labObj.linkByPropertys[1].eulerAngles = this.LinkByCenterLine01.transform.rotation.eulerAngles;
	}

	/// <summary>
	/// Every outgoing link point takes the object's world position, so each LinkTo entry follows
	/// the object.
	/// </summary>
	public void UpdateLinkToPropertys()
	{
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
		{
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}

	/// <summary>
	/// Skipped while dragged on the hide layer with the mouse down, leaving the object where the
	/// drag put it.
	/// </summary>
	public void UpdateTransFormForLink()
	{
		if (gmeObjMain.layer == LayerMask.NameToLayer(Lab3D.HideLayerName) && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}

		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			// Any link other than XInRu snaps the object to the target point plus its stored
			// relativePosition and makes the body kinematic so physics cannot move it off.
			if (linkedTo.linkType != "XInRu")
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
				continue;
			}

			// XInRu links copy only the target's z, keeping x and y, and only on the hide layer or
			// when this is the sole outgoing link; a target that cannot be found is ignored.
			if (labObj.gmeObj.layer == LayerMask.NameToLayer(Lab3D.HideLayerName) || labObj.linkedTos.Count == 1)
			{
				LabObject labObjTo = Lab3D.FindLabObjectByGuid(linkedTo.guid);
				if (labObjTo != null)
				{
					GameObject gmeTo = labObjTo.gmeObj;
					labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeTo.transform.position.z);
				}
			}
		}
	}
}
