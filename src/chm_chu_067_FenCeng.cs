/*
 * Sets up and runs one glass vessel of the lab scene in five size variants, picked by the prefix
 * of the GameObject's name. Awake finds the named child objects and renames the object. It also
 * builds a LabObjectChem record with movement limits, six link entries and a seven-entry menu, and
 * adds it to Lab3D.labObjs. Start needs mlType and the scale factors from Awake; it fills the
 * container tables of labObj.labRongQi, wires and stops the particle systems and restores the
 * recorded transform. Each Update refreshes menu states, draws contents, recomputes mass, switches
 * physics while held or frozen, and applies links and limits; LateUpdate then corrects the
 * particle systems.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class chm_chu_067_FenCeng : MonoBehaviour
{
	GameObject gmeObjMain;
	GameObject gmeBody, gmeScreen2DCenter, gmeTextNoraml, gmePointText;
	/// <summary>
	/// Ratios of the body child's x scale to 0.3 and to 0.513, set in Awake; the tables built in
	/// Start multiply their sizes by one or the other. Example: a body x scale of 0.513 gives
	/// initMeshScale 1.71 and initOtherScale 1.
	/// </summary>
	float initMeshScale, initOtherScale;

	GameObject gmeTalmeRelPoint;

	GameObject gmeLiquidMesh;
	GameObject gmeGasMesh;
	GameObject gmeSolidMesh, gmeSolidMeshFenMo;
	/// <summary>
	/// Ten slots filled by name lookup with the index 0 to 9 appended; the array is passed by
	/// reference to DrawAll every frame.
	/// </summary>
	GameObject []gmeSolidMeshKeLi;

	GameObject gmePSQiPaoTypeA, gmePSQiPaoTypeB;
	/// <summary>
	/// Not looked up in Awake, so it must be assigned from outside before Start, which stops it
	/// first thing.
	/// </summary>
	public ParticleSystem psParticleSteam;

	GameObject gmePSChenDianTypeA, gmePSChenDianTypeB;


	LabObjectChem labObj;

	/// <summary>
	/// Size variant chosen from the name prefix in Awake (small, medium, big, large or huge); it
	/// selects halfR, the link_2 ry value and the height-to-volume table in Start.
	/// </summary>
	string mlType;
	/// <summary>
	/// Inset applied to the x and z desktop bounds, from 0.025 for small up to 0.0425 for huge.
	/// </summary>
	float halfR;

	/// <summary>
	/// Runs before Start, so everything Start reads is set here: labObj, mlType, the scale factors
	/// and the child references. The name must still carry its prefab prefix when this runs,
	/// because the prefix decides mlType and is then replaced by the new name.
	/// </summary>
	[MethodImpl (MethodImplOptions.NoInlining)]
	void Awake()
	{
		// 在这里就要初始化相关值
		gmeObjMain = gameObject;
		gmeBody = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, "容器身体");
		gmeScreen2DCenter = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, "屏幕2D中心");

		gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS_气泡A");
		gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS_气泡B");

		gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS_沉淀A");
		gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "PS_沉淀B");

		gmePointText = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, "测量点_文字");

		// The first two sizes each accept two prefixes. Each branch uses the current
		// Lab3D.ObjNameNO in the new name and then advances it. Example: with ObjNameNO at 5, a
		// FenCeng_A instance becomes DaFang_5 and the counter becomes 6.
		if (gmeObjMain.name.StartsWith ("chm_chu_002_DaFang_") || gmeObjMain.name.StartsWith ("chm_chu_067_FenCeng_A_")) {
			mlType = "small";
			gmeObjMain.name = "DaFang_" + Lab3D.ObjNameNO++;
		} else if (gmeObjMain.name.StartsWith ("chm_chu_003_XiaoFang_") || gmeObjMain.name.StartsWith ("chm_chu_067_FenCeng_B_")) {
			mlType = "medium";
			gmeObjMain.name = "XiaoFang_" + Lab3D.ObjNameNO++;
		} else if (gmeObjMain.name.StartsWith ("chm_chu_067_FenCeng_C_")) {
			mlType = "big";
			gmeObjMain.name = "FenCeng_C_" + Lab3D.ObjNameNO++;
		} else if (gmeObjMain.name.StartsWith ("chm_chu_067_FenCeng_D_")) {
			mlType = "large";
			gmeObjMain.name = "FenCeng_D_" + Lab3D.ObjNameNO++;
		} else if (gmeObjMain.name.StartsWith ("chm_chu_067_FenCeng_E_")) {
			mlType = "huge";
			gmeObjMain.name = "FenCeng_E_" + Lab3D.ObjNameNO++;
		}

		// Both factors come from the body's x scale only, so a scale on y or z alone does not
		// change them.
		initMeshScale = gmeBody.transform.localScale.x / 0.3f;
		initOtherScale = gmeBody.transform.localScale.x / 0.513f;

		// 液体
		gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, "液体液体");
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, "液体气体");

		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, "固体整体");

		gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, "固体粉末");
		// The array always has ten slots; each entry holds whatever the lookup returns for its
		// index.
		gmeSolidMeshKeLi = new GameObject[10];
		for (int i = 0; i < 10; i++) {
			gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, "固体颗粒_" + i);
		}

		labObj = new LabObjectChem ();

		labObj.gmeObj = gmeObjMain;
		labObj.name = gmeObjMain.name;
		// Subtracting one recovers the number just used in the new name, so showName shares its
		// suffix with name: DaFang_5 gets FenCeng_5.
		labObj.showName = "FenCeng_" + (Lab3D.ObjNameNO - 1);

		labObj.parentName = "";
		// Back-reference so the chemistry container can reach the record that owns it.
		labObj.chemContainer.labObj = labObj;

		// Per-size prefab name, type string and inset; an unmatched mlType only logs an error and
		// leaves halfR at 0.
		switch (mlType) {
		case "small":
			labObj.prefabName = "chm_chu_067_FenCeng_A";	// labObj.prefabName 是物体的名称，不能随便动
			labObj.type = "FenCeng_A";
			halfR = 0.025f;
			break;
		case "medium":
			labObj.prefabName = "chm_chu_067_FenCeng_B";
			labObj.type = "FenCeng_B";
			halfR = 0.03f;
			break;
		case "big":
			labObj.prefabName = "chm_chu_067_FenCeng_C";
			labObj.type = "FenCeng_C";
			halfR = 0.0325f;
			break;
		case "large":
			labObj.prefabName = "chm_chu_067_FenCeng_D";
			labObj.type = "FenCeng_D";
			halfR = 0.035f;
			break;
		case "huge":
			labObj.prefabName = "chm_chu_067_FenCeng_E";
			labObj.type = "FenCeng_E";
			halfR = 0.0425f;
			break;
		default:
			Debug.LogError ("FenCeng: unknown mlType in Awake");
			break;
		}

		// Transform at wake time; Start restores position, rotation and scale from these three
		// values.
		labObj.position0 = transform.position;
		labObj.eulerAngles0 = transform.eulerAngles;
		labObj.scale0 = transform.localScale;

		labObj.isCastShadows = true;

		labObj.isSeparateXZ = true;	// 分离玻璃棒后，会自动xz限制

		// Copies the Rigidbody settings so Update can restore them after it turns gravity off
		// while the vessel is held. Without a Rigidbody the defaults are no gravity, not kinematic
		// and mass 1.
		Rigidbody rbd = labObj.gmeObj.GetComponent<Rigidbody> ();
		if (rbd != null) {
			labObj.isRigidbody = true;
			labObj.isUseGravity = rbd.useGravity;
			labObj.isKinematic = rbd.isKinematic;
			labObj.mass = rbd.mass;
		}
		else {
			labObj.isRigidbody = false;
			labObj.isUseGravity = false;
			labObj.isKinematic = false;
			labObj.mass = 1f;
		}

		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

		// Only x and z are pulled inward by halfR; y keeps the desktop bounds. Example: a desktop
		// x minimum of -0.5 with halfR 0.025 gives -0.475.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);				// 限制最小位置
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);				// 限制最大位置

		// Rotation about x and y is fixed and about z is free, with limitMinEulerAngles of zero.
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;

		labObj.limitMinEulerAngles = new Vector3(0, 0, 0);				// 限制最小角度

		// Velocity is fixed on x and z, while y gets the interval -10 to 0 set below.
		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;

		labObj.limitMinVelocity = new Vector3(0, -10, 0);				// 限制最小速度
		labObj.limitMaxVelocity = new Vector3(0, 0, 0);				// 限制最大速度

		// Six link entries are registered on the body child: level, then link_2 to link_6. Their
		// zero positions are replaced by the object's world position each time
		// UpdateLinkToPropertys runs.
		Lab3D.LinkToProperty link = new Lab3D.LinkToProperty();

		link.linkType = "level";
		link.linkNameSW = "容器身体";
		link.position = new Vector3 (0, 0, 0);
		link.xRevType = Lab3D.RevType.DingDian;
		link.rangeMin.x = 0;
		link.yRevType = Lab3D.RevType.DingDian;
		link.rangeMin.y = 0;
		link.zRevType = Lab3D.RevType.DingDian;
		link.rangeMin.z = 0;
		labObj.linkToPropertys.Add (link);

		link = new Lab3D.LinkToProperty();

		link.linkType = "link_2";
		link.linkNameSW = "容器身体";
		link.position = new Vector3 (0, 0, 0);
		link.yRevType = Lab3D.RevType.DingDian;
		link.ryRevType = 1;
		link.rangeMin.y = 0;
		// Only link_2 sets ry: 0.02 for the small variant and 0.01 for every other size.
		if (mlType == "small") {
			link.ry = 0.02f;
		} else {
			link.ry = 0.01f;
		}
		labObj.linkToPropertys.Add (link);

		link = new Lab3D.LinkToProperty();

		link.linkType = "link_3";
		link.linkNameSW = "容器身体";
		link.position = new Vector3 (0, 0, 0);
		link.yRevType = Lab3D.RevType.DingDian;
		link.rangeMin.y = 0;
		labObj.linkToPropertys.Add (link);

		link = new Lab3D.LinkToProperty();

		link.linkType = "link_4";
		link.linkNameSW = "容器身体";
		link.position = new Vector3 (0, 0, 0);
		link.xRevType = Lab3D.RevType.DingDian;
		link.rangeMin.x = 0;
		link.yRevType = Lab3D.RevType.DingDian;
		link.rangeMin.y = 0;
		link.zRevType = Lab3D.RevType.DingDian;
		link.rangeMin.z = 0;
		labObj.linkToPropertys.Add (link);

		link = new Lab3D.LinkToProperty();

		link.linkType = "link_5";
		link.linkNameSW = "容器身体";
		link.position = new Vector3 (0, 0, 0);
		link.xRevType = Lab3D.RevType.DingDian;
		link.rangeMin.x = 0;
		link.yRevType = Lab3D.RevType.DingDian;
		link.rangeMin.y = 0;
		link.zRevType = Lab3D.RevType.DingDian;
		link.rangeMin.z = 0;
		labObj.linkToPropertys.Add (link);

		link = new Lab3D.LinkToProperty();

		link.linkType = "link_6";
		link.linkNameSW = "容器身体";
		link.position = new Vector3 (0, 0, 0);
		link.yRevType = Lab3D.RevType.DingDian;
		link.rangeMin.y = 0;
		labObj.linkToPropertys.Add (link);

		Lab3D.AddTCBoxA (labObj, "容器身体");

		labObj.isMenuEnable = true;		// 可以点击显示菜单
		labObj.labMenu = new LabMenu();
		// The menu offset grows with the body scale: 30 times initMeshScale on x and y, so 51.3
		// when initMeshScale is 1.71.
		labObj.labMenu.menuPosition = new Vector3 (30 * initMeshScale, 30 * initMeshScale, 0);	// 右侧

		labObj.labMenu.iCount = 7;
		labObj.labMenu.strMenu = new string[7];
		labObj.labMenu.iMenuState = new int[7];

		// Entries 0 and 1 start enabled and are the only ones Update changes; entries 2 to 6 are
		// set to state 2 and left so by this component.
		labObj.labMenu.strMenu [0] = "属性";
		labObj.labMenu.iMenuState [0] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu [1] = "操作";
		labObj.labMenu.iMenuState [1] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu [2] = "PH试纸";
		labObj.labMenu.iMenuState [2] = 2;
		labObj.labMenu.strMenu [3] = "pH计";
		labObj.labMenu.iMenuState [3] = 2;
		labObj.labMenu.strMenu [4] = "温度计";
		labObj.labMenu.iMenuState [4] = 2;
		labObj.labMenu.strMenu [5] = "电导仪";
		labObj.labMenu.iMenuState [5] = 2;
		labObj.labMenu.strMenu [6] = "分析天平";
		labObj.labMenu.iMenuState [6] = 2;

		labObj.settingDialogName = "Dialog_ChangJingQiWu_BoLiQiPing";

		// Registering last means the record is complete before it joins Lab3D.labObjs.
		Lab3D.labObjs.Add (labObj); 
	}

	/// <summary>
	/// Builds the geometry and calibration tables on labObj.labRongQi from mlType and the scale
	/// factors set in Awake. It then sets up particles and physics and draws once by calling Update
	/// directly.
	/// </summary>
	[MethodImpl (MethodImplOptions.NoInlining)]
	void Start()
	{
		psParticleSteam.Stop ();

		// Nine rows of pairs with both columns scaled by initMeshScale; the first column rises
		// from 0.002 to 0.0688 times the scale. The rows must be filled before
		// CreatInitMeshShaoBei, which takes the same scale.
		labObj.labRongQi.HRCount = 9;
		labObj.labRongQi.degStep = 3.0f;
		labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];

		labObj.labRongQi.HRStep [0, 0] = 0.002f * initMeshScale;
		labObj.labRongQi.HRStep [0, 1] = 0.0200f * initMeshScale;

		labObj.labRongQi.HRStep [1, 0] = 0.0023f * initMeshScale;
		labObj.labRongQi.HRStep [1, 1] = 0.0220f * initMeshScale;

		labObj.labRongQi.HRStep [2, 0] = 0.0028f * initMeshScale;
		labObj.labRongQi.HRStep [2, 1] = 0.0240f * initMeshScale;

		labObj.labRongQi.HRStep [3, 0] = 0.0060f * initMeshScale;
		labObj.labRongQi.HRStep [3, 1] = 0.0240f * initMeshScale;

		labObj.labRongQi.HRStep [4, 0] = 0.0080f * initMeshScale;
		labObj.labRongQi.HRStep [4, 1] = 0.0240f * initMeshScale;

		labObj.labRongQi.HRStep [5, 0] = 0.0100f * initMeshScale;
		labObj.labRongQi.HRStep [5, 1] = 0.0240f * initMeshScale;

		labObj.labRongQi.HRStep [6, 0] = 0.0560f * initMeshScale;
		labObj.labRongQi.HRStep [6, 1] = 0.0249f * initMeshScale;

		labObj.labRongQi.HRStep [7, 0] = 0.0640f * initMeshScale;
		labObj.labRongQi.HRStep [7, 1] = 0.0260f * initMeshScale;

		labObj.labRongQi.HRStep [8, 0] = 0.0688f * initMeshScale;
		labObj.labRongQi.HRStep [8, 1] = 0.0267f * initMeshScale;

		labObj.labRongQi.CreatInitMeshShaoBei (true, true, true, initMeshScale);

		labObj.labRongQi.talmeRelPoint = new Vector3(-0.06f *initOtherScale, 0.11752f* initOtherScale, 0);

		// Three rows pair an angle of -90, 0 or 90 with an offset of 0.04, 0 or -0.04 times
		// initOtherScale, so the offset flips sign with the angle.
		labObj.labRongQi.QDSolidCount = 3;
		labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];

		labObj.labRongQi.QDSolidStep[0, 0] = -90f;
		labObj.labRongQi.QDSolidStep[0, 1] = 0.04f * initOtherScale;

		labObj.labRongQi.QDSolidStep[1, 0] = 0f;
		labObj.labRongQi.QDSolidStep[1, 1] = 0.0f;

		labObj.labRongQi.QDSolidStep[2, 0] = 90f;
		labObj.labRongQi.QDSolidStep[2, 1] = -0.04f * initOtherScale;

		labObj.labRongQi.yBottomQD = 0.002f * initMeshScale;
		// Adds a fixed 0.05 that does not follow the body scale to a scaled part.
		labObj.labRongQi.maxHeightQD = 0.1172f * initOtherScale + 0.05f;	// 倾倒时的最大高度

		labObj.labRongQi.daoGuanAxisMin = new Vector3 (0.0f, 0.002f * initMeshScale, 0.0f);
		labObj.labRongQi.daoGuanAxisMax = new Vector3 (0.0f, 0.123f * initOtherScale, 0.0f);
		labObj.labRongQi.daoGuanAxisR = 0.040f * initOtherScale;

		// Each size gets its own height-to-volume rows: column 0 holds a height, column 1 a volume
		// rising from 0 to the size's maximum (125, 185, 250, 310 or 650). Row 0 height uses
		// initMeshScale, the middle rows are unscaled, and the top height is 0.1172 times the body
		// scale over 0.513.
		switch (mlType) {
		case "huge":
			labObj.labRongQi.HVCount = 7;
			labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];

			labObj.labRongQi.HVStep [0, 0] = 0.002f * initMeshScale;
			labObj.labRongQi.HVStep [0, 1] = 0f;

			labObj.labRongQi.HVStep [1, 0] = 0.0262f;
			labObj.labRongQi.HVStep [1, 1] = 100f;

			labObj.labRongQi.HVStep [2, 0] = 0.04419f;
			labObj.labRongQi.HVStep [2, 1] = 200f;

			labObj.labRongQi.HVStep [3, 0] = 0.0622f;
			labObj.labRongQi.HVStep [3, 1] = 300f;

			labObj.labRongQi.HVStep [4, 0] = 0.0802f;
			labObj.labRongQi.HVStep [4, 1] = 400f;

			labObj.labRongQi.HVStep [5, 0] = 0.0982f;
			labObj.labRongQi.HVStep [5, 1] = 500f;

			labObj.labRongQi.HVStep [6, 0] = 0.1172f;
			labObj.labRongQi.HVStep [6, 1] = 650f;
			break;
		case "large":
			labObj.labRongQi.HVCount = 4;
			labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];

			labObj.labRongQi.HVStep [0, 0] = 0.002f * initMeshScale;
			labObj.labRongQi.HVStep [0, 1] = 0f;

			labObj.labRongQi.HVStep [1, 0] = 0.0216f;
			labObj.labRongQi.HVStep [1, 1] = 50f;

			labObj.labRongQi.HVStep [2, 0] = 0.0789f;
			labObj.labRongQi.HVStep [2, 1] = 250f;

			// Body x scale over 0.513 is initOtherScale, so this top height equals 0.1172 times
			// initOtherScale.
			labObj.labRongQi.HVStep [3, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
			labObj.labRongQi.HVStep [3, 1] = 310f;
			break;
		case "big":
			labObj.labRongQi.HVCount = 4;
			labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];

			labObj.labRongQi.HVStep [0, 0] = 0.002f * initMeshScale;
			labObj.labRongQi.HVStep [0, 1] = 0f;

			labObj.labRongQi.HVStep [1, 0] = 0.01937f;
			labObj.labRongQi.HVStep [1, 1] = 40f;

			labObj.labRongQi.HVStep [2, 0] = 0.0724f;
			labObj.labRongQi.HVStep [2, 1] = 200f;

			labObj.labRongQi.HVStep [3, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
			labObj.labRongQi.HVStep [3, 1] = 250f;
			break;
		case "medium":
			labObj.labRongQi.HVCount = 4;
			labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];

			labObj.labRongQi.HVStep [0, 0] = 0.002f * initMeshScale;
			labObj.labRongQi.HVStep [0, 1] = 0f;

			labObj.labRongQi.HVStep [1, 0] = 0.01882f;
			labObj.labRongQi.HVStep [1, 1] = 30f;

			labObj.labRongQi.HVStep [2, 0] = 0.06692f;
			labObj.labRongQi.HVStep [2, 1] = 150f;

			labObj.labRongQi.HVStep [3, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
			labObj.labRongQi.HVStep [3, 1] = 185f;
			break;
		case "small":
			labObj.labRongQi.HVCount = 4;
			labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];

			labObj.labRongQi.HVStep [0, 0] = 0.002f * initMeshScale;
			labObj.labRongQi.HVStep [0, 1] = 0f;

			labObj.labRongQi.HVStep [1, 0] = 0.01475f;
			labObj.labRongQi.HVStep [1, 1] = 20f;

			labObj.labRongQi.HVStep [2, 0] = 0.05693f;
			labObj.labRongQi.HVStep [2, 1] = 100f;

			labObj.labRongQi.HVStep [3, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
			labObj.labRongQi.HVStep [3, 1] = 125f;
			break;
		default:
			Debug.LogError ("FenCeng: unknown mlType in Start");
			break;
		}

		// Column 0 steps down from 90 to 15 over eight rows, and column 2 is zero in every row.
		labObj.labRongQi.QDCount = 8;
		labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];

		float mlFactor;
		float.TryParse(mlType, out mlFactor);
		labObj.labRongQi.QDStep[0, 0] = 90f;
		labObj.labRongQi.QDStep[0, 1] = 0.0f;
		labObj.labRongQi.QDStep[0, 2] = 0.0f;

		labObj.labRongQi.QDStep[1, 0] = 70f;
		labObj.labRongQi.QDStep[1, 1] = 20f * mlFactor/ 500;
		labObj.labRongQi.QDStep[1, 2] = 0.0f;

		labObj.labRongQi.QDStep[2, 0] = 60f;
		labObj.labRongQi.QDStep[2, 1] = 100f * mlFactor/ 500;
		labObj.labRongQi.QDStep[2, 2] = 0.0f;

		labObj.labRongQi.QDStep[3, 0] = 50f;
		labObj.labRongQi.QDStep[3, 1] = 250f * mlFactor/ 500;
		labObj.labRongQi.QDStep[3, 2] = 0.0f;

		labObj.labRongQi.QDStep[4, 0] = 40f;
		labObj.labRongQi.QDStep[4, 1] = 350f * mlFactor/ 500;
		labObj.labRongQi.QDStep[4, 2] = 0.0f;

		labObj.labRongQi.QDStep[5, 0] = 30f;
		labObj.labRongQi.QDStep[5, 1] = 400f * mlFactor/ 500;
		labObj.labRongQi.QDStep[5, 2] = 0.0f;

		labObj.labRongQi.QDStep[6, 0] = 20f;
		labObj.labRongQi.QDStep[6, 1] = 500f * mlFactor/ 500;
		labObj.labRongQi.QDStep[6, 2] = 0.0f;

		labObj.labRongQi.QDStep[7, 0] = 15f;
		labObj.labRongQi.QDStep[7, 1] = 650f * mlFactor / 500;
		labObj.labRongQi.QDStep[7, 2] = 0.0f;

		// The maximum volume is read from the last HVStep row times 0.000001, so the table must be
		// filled first. Example: small ends at 125, giving 0.000125; huge ends at 650, giving
		// 0.00065.
		labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;

		// Called after fMaxV is set, on the same container.
		LabRongQi.initGasDX (labObj.chemContainer);

		labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.0050f, 0f);
		labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.0050f, 0f);
		labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.05f, 0f);		// 对象自己的位置
		labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.05f, 0f);

		// Each of the four particle systems is fetched from its child, its emission and shape
		// modules are kept on labRongQi, and it is stopped so nothing plays at start.
		labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem> ();
		labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
		labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
		labObj.labRongQi.psSolidQiPao.Stop ();

		labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem> ();
		labObj.labRongQi.emLiquidQiPao = labObj.labRongQi.psLiquidQiPao.emission;
		labObj.labRongQi.shapeLiquidQiPao = labObj.labRongQi.psLiquidQiPao.shape;
		labObj.labRongQi.psLiquidQiPao.Stop ();

		labObj.labRongQi.psChenDianTypeA = gmePSChenDianTypeA.GetComponent<ParticleSystem>();
		labObj.labRongQi.emChenDianTypeA = labObj.labRongQi.psChenDianTypeA.emission;
		labObj.labRongQi.shapeChenDianTypeA = labObj.labRongQi.psChenDianTypeA.shape;
		labObj.labRongQi.psChenDianTypeA.Stop ();

		labObj.labRongQi.psChenDianTypeB = gmePSChenDianTypeB.GetComponent<ParticleSystem>();
		labObj.labRongQi.emChenDianTypeB = labObj.labRongQi.psChenDianTypeB.emission;
		labObj.labRongQi.shapeChenDianTypeB = labObj.labRongQi.psChenDianTypeB.shape;
		labObj.labRongQi.psChenDianTypeB.Stop ();

		// Restores the transform recorded in Awake; rotation is rebuilt from identity by Rotate
		// with the stored Euler angles.
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate (labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;

		// Rigidbody flags are reapplied from the copies taken in Awake.
		if (labObj.isRigidbody) {
			labObj.gmeObj.GetComponent<Rigidbody> ().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = labObj.isKinematic;
		}

		// Clamps position and velocity to the limits and refreshes the link entries. It then runs
		// one Update so the contents are drawn before the frame's own Update.
		Lab3D.FixPosition (labObj);
		Lab3D.FixVelocity (labObj);

		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();

		Update ();

	}

	/// <summary>
	/// Per-frame work in a fixed order: menu states, drawing, mass, physics state while held or
	/// frozen, shadows, then links and limits.
	/// </summary>
	[MethodImpl (MethodImplOptions.NoInlining)]
	void Update()
	{
		// While it plays, the steam is placed 0.087 above the parent, not above this object.
		if (psParticleSteam.isPlaying) {
			psParticleSteam.transform.position = transform.parent.position + new Vector3 (0, 0.087f, 0);
		}

		labObj.chemContainer.isMiFeng = false;

		// Menu states are recomputed only when the menu is enabled and under automatic control,
		// and a Hide state is never overwritten. Entry 0 is set to 0 when isTalmeRel or isDaoZhi
		// is set, or when any object is linked by this one.
		if (labObj.isMenuEnable && labObj.isMenuAutoControl) {
			if (labObj.labMenu.iMenuState [0] != (int)EnumMenuState.Hide) {
				labObj.labMenu.iMenuState [0] = LabMenu.MENU_STATE_ENABLE;

				if (labObj.chemContainer.isMiFeng) {
					labObj.labMenu.iMenuState [0] = 0;
				}
				if (labObj.labRongQi.isTalmeRel) {
					labObj.labMenu.iMenuState [0] = 0;
				}
				if (labObj.labRongQi.isDaoZhi) {
					labObj.labMenu.iMenuState [0] = 0;
				}
				if (labObj.linkedBys.Count > 0) {
					labObj.labMenu.iMenuState [0] = 0;
				}
			}

			// Entry 1 stays enabled only while isDaoZhi or isTalmeRel is set.
			if (labObj.labMenu.iMenuState [1] != (int)EnumMenuState.Hide) {
				labObj.labMenu.iMenuState [1] = LabMenu.MENU_STATE_ENABLE;

				if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel) {
					labObj.labMenu.iMenuState [1] = 0;
				}
			}
		}

		// 绘制液体
		labObj.labRongQi.DrawAll (labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
		labObj.labRongQi.DrawQiPao (labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
		labObj.labRongQi.DrawChenDian (labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);

		if (!labObj.chemContainer.isMiFeng) {
			labObj.labRongQi.DrawZhengQi (psParticleSteam);
		}

		labObj.labRongQi.DealTalmeRel (labObj, 0f);
		labObj.labRongQi.DealYiChu (labObj);

		// Mass is rebuilt from scratch each frame: Rigidbody mass (0 without one), plus
		// all_zhi_liang times 0.001, minus all_fuli, plus the mass of each linked-by object.
		// Example: mass 0.1 and all_zhi_liang 50 with all_fuli 0 give 0.15 before linked objects
		// are added.
		labObj.mass = 0;

		Rigidbody rbd = labObj.gmeObj.GetComponent<Rigidbody> ();
		if (rbd != null) {
			labObj.mass = rbd.mass;
		}

		labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;

		foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys) {
			LabObject labObjx = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);

			// A linked object in the Freeze layer is left out while the mouse is down.
			if (Lab3D.mouseState == MouseState.MouseDown && labObjx.gmeObj.layer == LayerMask.NameToLayer ("Freeze")) {
				continue;
			}
				
			labObj.mass += labObjx.mass;
		}	

		// 测量时的可见文字

		if (gmeTextNoraml != null) {
			// Keeps the measurement text at the screen position of the measuring point child.
			gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint (gmePointText.transform.position);
		}

		// While the object is frozen with the mouse down, or while isTalmeRel holds, the body
		// sleeps with gravity off and zero velocity. Otherwise the Awake settings come back and
		// only vertical velocity is kept.
		if ((gmeObjMain.layer == LayerMask.NameToLayer ("Freeze") && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel) {
			if (labObj.gmeObj.GetComponent<Rigidbody> () != null) {
				labObj.gmeObj.GetComponent<Rigidbody> ().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody> ().Sleep ();
				labObj.gmeObj.GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 0);
			}

			// The text is removed unless the Ctrl flag in Lab3D is set.
			if (!Lab3D.isMouseCtrlButton && gmeTextNoraml != null) {
				Destroy (gmeTextNoraml);
			}
		} else {
			if (labObj.gmeObj.GetComponent<Rigidbody> () != null) {
				labObj.gmeObj.GetComponent<Rigidbody> ().useGravity = labObj.isUseGravity;
				labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = labObj.isKinematic;
				labObj.gmeObj.GetComponent<Rigidbody> ().WakeUp ();
				labObj.gmeObj.GetComponent<Rigidbody> ().velocity = new Vector3 (0, labObj.gmeObj.GetComponent<Rigidbody> ().velocity.y, 0);
			}
		}

		// Shadows are cast when Lab3D forces them or the object is in the Freeze layer, and turned
		// off otherwise.
		if (Lab3D.isAlwaysShowShadow) {
			gmeBody.GetComponent<Renderer> ().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
		} else {
			if (gmeObjMain.layer == LayerMask.NameToLayer ("Freeze")) {
				gmeBody.GetComponent<Renderer> ().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
			} else {
				gmeBody.GetComponent<Renderer> ().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			}
		}

		// Link entries are refreshed, links are applied and limits enforced. The entries are then
		// refreshed again so they carry the position after FixPosition has clamped it.
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();

		Lab3D.UpdateLinkTos (labObj);
		UpdateTransFormForLink ();

		Lab3D.FixPosition (labObj);
		Lab3D.FixVelocity (labObj);

		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();

		// Publishes the screen-center child's world position for the menu.
		labObj.labMenu.screen2DCenterPosition = gmeScreen2DCenter.transform.position;
	}

	/// <summary>
	/// Runs after every Update of the frame. It passes each particle system, with its child's local
	/// position, to PSXiuZheng; the last argument is 0 for both QiPao systems, and 1 and 2 for
	/// ChenDianTypeA and ChenDianTypeB.
	/// </summary>
	[MethodImpl (MethodImplOptions.NoInlining)]
	void LateUpdate()
	{
		LabRongQi.PSXiuZheng (labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
		LabRongQi.PSXiuZheng (labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
		LabRongQi.PSXiuZheng (labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
		LabRongQi.PSXiuZheng (labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
	}

	[MethodImpl (MethodImplOptions.NoInlining)]
	public void UpdateLinkByPropertys()
	{
	}

	/// <summary>
	/// Copies the current world position into every link entry; Start and Update call it around
	/// movement so the entries match the transform after each move.
	/// </summary>
	[MethodImpl (MethodImplOptions.NoInlining)]
	public void UpdateLinkToPropertys()
	{
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys) {
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}

	/// <summary>
	/// Moves this object to follow the objects it is linked to, except while it is frozen and the
	/// mouse is down.
	/// </summary>
	[MethodImpl (MethodImplOptions.NoInlining)]
	public void UpdateTransFormForLink()
	{
		if (gmeObjMain.layer == LayerMask.NameToLayer ("Freeze") && Lab3D.mouseState == MouseState.MouseDown) {
			return;
		}

		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos) {
			// Any link other than link_z makes the body kinematic and snaps it to the linked
			// property's position plus the stored offset.
			if (linkedTo.linkType != "link_z") {
				labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
				continue;
			}

			// A link_z link is applied only when the object is frozen or has exactly one link, and
			// only if the target is still found. Then only z is copied from the target.
			if (labObj.gmeObj.layer != LayerMask.NameToLayer ("Freeze") && labObj.linkedTos.Count != 1) {
				continue;
			}

			if (Lab3D.FindLabObjectByGuid (linkedTo.guid) == null) {
				continue;
			}

			GameObject gmeLinkTo = Lab3D.FindLabObjectByGuid (linkedTo.guid).gmeObj;
			labObj.gmeObj.transform.position = new Vector3 (labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLinkTo.transform.position.z);
		}

		// Refreshes the menu anchor after any move made above.
		labObj.labMenu.screen2DCenterPosition = gmeScreen2DCenter.transform.position;
	}
}
