/*
 * Builds and runs one tube-shaped lab object. Awake reads the GameObject name's S01–S06 prefix to
 * pick a capacity and type, renumbers the name from the shared Lab3D counter, configures a
 * LabObjectChem with movement limits and a ten-slot menu, and registers it in Lab3D.labObjs. Start
 * fills the labRongQi height/radius, height/volume and pour tables, all scaled by the body's size,
 * caches the particle systems and runs Update once. Each Update recomputes the seal flag and menu
 * states, snaps the tilt to the angle in intDates[0], draws contents and particles, runs the
 * temporary shake parent, and sets link flags before FixPosition/FixVelocity. The public
 * Update*Link* methods move link points and pull the object onto its link targets.
 */
using UnityEngine;

public partial class chm_gao_038_ShiGuanFenCeng_S : MonoBehaviour {

	GameObject gmeBody;
	GameObject linkToCenter, linkByCenterShiGuanKou;
	GameObject gmeShake;
	GameObject gmeLiquidMesh;
	/// <summary>
	/// initMeshScaleX/Y are the body's local scale divided by 0.024 and 0.02146, so a body at
	/// exactly those scales gives 1. initmlScale is fml over 98.125, the S06 figure: 1 for S06,
	/// about 0.064 for S01 (6.28 / 98.125).
	/// </summary>
	private float initMeshScaleX, initMeshScaleY, initmlScale;
	GameObject gmeGasMesh;
	GameObject gmeSolidMesh, gmeSolidMeshFenMo;
	/// <summary>
	/// Filled in Awake from children named "KeLi_Mesh0" to "KeLi_Mesh9" and passed by ref to
	/// DrawAll.
	/// </summary>
	GameObject[] gmeSolidMeshKeLi = new GameObject[10];
	GameObject gmePSQiPaoTypeA, gmePSQiPaoTypeB;
	public ParticleSystem psParticleSteam;
	GameObject gmePSChenDianTypeA, gmePSChenDianTypeB;

	LabObjectChem labObj;
	/// <summary>
	/// Two-character code such as "03". The shake code parses it as a number to lift the shake
	/// vessel, e.g. 3 × 0.0075 = 0.0225.
	/// </summary>
	string mlType;
	float fml, halfR;

	/// <summary>
	/// Transform saved when a shake starts and restored when it ends; startTimeZD marks the start
	/// for the lifeTimeZD timeout.
	/// </summary>
	Vector3 backupPosition, backupeulerAngles;
	float startTimeZD;

	/// <summary>
	/// True from the frame gmeShake is created until it is destroyed.
	/// </summary>
	bool isShaking;

	void Awake () {

		gmeBody = Lab3D.GetChildGameObjectStartsWith (gameObject, "Body");
		gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith (gameObject, "PSQiPaoTypeA");
		gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith (gameObject, "PSQiPaoTypeB");
		gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith (gameObject, "PSChenDianTypeA");
		gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith (gameObject, "PSChenDianTypeB");
		linkToCenter = Lab3D.GetChildGameObjectStartsWith (gameObject, "LinkToCenter");
		linkByCenterShiGuanKou = Lab3D.GetChildGameObjectStartsWith (gameObject, "LinkByCenterShiGuanKou");

		// Checked as prefixes, so "ShiGuanFenCeng_S02(Clone)" still matches. The new name appends
		// the counter and post-increments it: S03 with counter 5 becomes "ShiGuanFenCeng_S035" and
		// the counter goes to 6. With no match, mlType stays null, fml stays 0 and the name is
		// unchanged.
		if (gameObject.name.StartsWith ("ShiGuanFenCeng_S01")) {
			mlType = "01";
			fml = 6.28f;
			gameObject.name = "ShiGuanFenCeng_S01" + Lab3D.ObjNameNO++;

		} else if (gameObject.name.StartsWith ("ShiGuanFenCeng_S02")) {
			mlType = "02";
			fml = 10.85f;
			gameObject.name = "ShiGuanFenCeng_S02" + Lab3D.ObjNameNO++;

		} else if (gameObject.name.StartsWith ("ShiGuanFenCeng_S03")) {
			mlType = "03";
			fml = 21.2f;
			gameObject.name = "ShiGuanFenCeng_S03" + Lab3D.ObjNameNO++;

		} else if (gameObject.name.StartsWith ("ShiGuanFenCeng_S04")) {
			mlType = "04";
			fml = 36.6f;
			gameObject.name = "ShiGuanFenCeng_S04" + Lab3D.ObjNameNO++;

		} else if (gameObject.name.StartsWith ("ShiGuanFenCeng_S05")) {
			mlType = "05";
			fml = 50.24f;
			gameObject.name = "ShiGuanFenCeng_S05" + Lab3D.ObjNameNO++;

		} else if (gameObject.name.StartsWith ("ShiGuanFenCeng_S06")) {
			mlType = "06";
			fml = 98.125f;
			gameObject.name = "ShiGuanFenCeng_S06" + Lab3D.ObjNameNO++;
		}

		gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith (gameObject, "LiquidMesh");
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith (gameObject, "GasMesh");
		// With a body x scale of 0.048, initMeshScaleX is 2, which doubles every radius in Start's
		// tables and the menu offset below.
		initMeshScaleX = gmeBody.transform.localScale.x / 0.024f;
		initMeshScaleY = gmeBody.transform.localScale.y / 0.02146f;
		// If no prefix matched, fml is 0, so initmlScale and every scaled volume in Start become
		// 0.
		initmlScale = fml / 98.125f;
		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith (gameObject, "Solid_Mesh");
		gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith (gameObject, "FenMo_Mesh");

		for (int i = 0; i < 10; i++) {
			gmeSolidMeshKeLi [i] = Lab3D.GetChildGameObjectStartsWith (gameObject, "KeLi_Mesh" + i);
		}

		labObj = new LabObjectChem ();

		labObj.gmeObj = gameObject;
		labObj.name = gameObject.name;
		// ObjNameNO - 1 is the number just appended to the name, but only when a prefix matched
		// and the counter was advanced.
		labObj.showName = "ShiGuan" + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		labObj.chemContainer.labObj = labObj;

		// halfR is 0.03 in every known branch. An unknown mlType logs an error and leaves halfR at
		// 0, so the desktop limits below are not shrunk.
		if (mlType == "01") {
			labObj.prefabName = "chm/chm_gao_038_ShiGuanFenCeng_S01";
			labObj.type = "ShiGuan01";
			halfR = 0.03f;
		} else if (mlType == "02") {
			labObj.prefabName = "chm/chm_gao_038_ShiGuanFenCeng_S02";
			labObj.type = "ShiGuan02";
			halfR = 0.03f;
		} else if (mlType == "03") {
			labObj.prefabName = "chm/chm_gao_038_ShiGuanFenCeng_S03";
			labObj.type = "ShiGuan03";
			halfR = 0.03f;
		} else if (mlType == "04") {
			labObj.prefabName = "chm/chm_gao_038_ShiGuanFenCeng_S04";
			labObj.type = "ShiGuan04";
			halfR = 0.03f;
		} else if (mlType == "05") {
			labObj.prefabName = "chm/chm_gao_038_ShiGuanFenCeng_S05";
			labObj.type = "ShiGuan05";
			halfR = 0.03f;
		} else if (mlType == "06") {
			labObj.prefabName = "chm/chm_gao_038_ShiGuanFenCeng_S06";
			labObj.type = "ShiGuan06";
			halfR = 0.03f;
		} else {
			Debug.LogError ("unknown mlType");
		}

		// Snapshot of the scene-placed transform; Start writes it back before the first physics
		// fixes.
		labObj.position0 = transform.position;
		labObj.eulerAngles0 = transform.eulerAngles;
		labObj.scale0 = transform.localScale;

		labObj.isCastShadows = true;
		labObj.isRigidbody = true;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;

		// Mass comes from an attached Rigidbody, or 1 if there is none.
		Rigidbody rigidBody = labObj.gmeObj.GetComponent<Rigidbody> ();
		if (rigidBody != null) {
			labObj.mass = rigidBody.mass;
		} else {
			labObj.mass = 1f;
		}

		// Linear and angular velocity are fixed, position is bounded by intervals, and only Euler
		// Z is unrestricted, so the object moves within bounds and tilts only about Z.
		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitAVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitAVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitAVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;

		// The x and z bounds are pulled 0.03 inside each desktop edge so the tube cannot overhang;
		// y uses the desktop range unchanged.
		labObj.limitMinPosition = new Vector3 (Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
		labObj.limitMaxPosition = new Vector3 (Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
		labObj.limitMinEulerAngles = new Vector3 (0, 0, 0);
		labObj.limitMinVelocity = Vector3.zero;
		labObj.limitMinAngleVelocity = Vector3.zero;

		Lab3D.AddTCBoxA (labObj, "LinkToCenter");

		// intDates[0] holds the requested tilt in degrees. Update acts on 0, -45, -95 and 180, and
		// it starts at 0 (upright).
		labObj.intDates.Add (0);
		labObj.isMenuEnable = true;

		labObj.labMenu = new LabMenu ();
		// The menu offset grows with width: a scale of 2 places it at (60, 60, 0).
		labObj.labMenu.menuPosition = new Vector3 (30 * initMeshScaleX, 30 * initMeshScaleX, 0);
		labObj.labMenu.iCount = 10;
		labObj.labMenu.strMenu = new string[10];
		labObj.labMenu.iMenuState = new int[10];

		// Update recomputes slots 0, 1, 2, 5 and 6 only while they are not Hide. The other slots
		// keep the value set here.
		labObj.labMenu.iMenuState [7] = -2;
		labObj.labMenu.iMenuState [4] = -2;
		labObj.labMenu.iMenuState [3] = -2;
		labObj.labMenu.iMenuState [2] = (int)EnumMenuState.Hide;
		labObj.labMenu.iMenuState [0] = (int)EnumMenuState.Hide;
		labObj.labMenu.iMenuState [1] = (int)EnumMenuState.Hide;
		labObj.labMenu.iMenuState [8] = -2;
		labObj.labMenu.iMenuState [6] = -2;
		labObj.labMenu.iMenuState [5] = -2;
		labObj.labMenu.iMenuState [9] = -2;


		// Labels share indices with iMenuState, so slot 0 is Move, slot 5 HandControl and slot 6
		// AutoControl.
		labObj.labMenu.strMenu [7] = "Delete";
		labObj.labMenu.strMenu [6] = "AutoControl";
		labObj.labMenu.strMenu [4] = "Shake";
		labObj.labMenu.strMenu [5] = "HandControl";
		labObj.labMenu.strMenu [8] = "Store";
		labObj.labMenu.strMenu [3] = "FineTuning";
		labObj.labMenu.strMenu [2] = "Freeze";
		labObj.labMenu.strMenu [0] = "Move";
		labObj.labMenu.strMenu [1] = "Turn";
		labObj.labMenu.strMenu [9] = "OpenCover";

		labObj.settingDialogName = "S1_salt_water_setting_Dlg";

		// Registered at the end of Awake, after every field above has been set.
		Lab3D.labObjs.Add (labObj);

	}

	// Use this for initialization
	void Start () {

		// The steam system stays stopped until Update chooses DrawZhengQi.
		psParticleSteam.Stop ();

		// Each HRStep row is (height, radius). Rows 0–8 climb 0.001 each while the radius widens
		// from 0.0031 to 0.0113, then row 9 jumps to height 0.1991 at that same radius.
		labObj.labRongQi.HRCount = 10;
		labObj.labRongQi.degStep = 3f;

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

		// The HRStep table is fully filled before this call.
		labObj.labRongQi.CreatInitMesh (true, true, true);

		// HVStep maps height to volume: 0.001 maps to 0 and 0.198 to 98 × initmlScale, about 6.27
		// for S01 and 98 for S06.
		labObj.labRongQi.HVCount = 2;

		labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
		labObj.labRongQi.HVStep [0, 0] = 0.001f * initMeshScaleY;
		labObj.labRongQi.HVStep [0, 1] = 0f;
		labObj.labRongQi.HVStep [1, 0] = 0.198f * initMeshScaleY;
		labObj.labRongQi.HVStep [1, 1] = 98 * initmlScale;

		// Each QDStep row pairs a tilt angle, falling from 90 to 30, with a volume threshold
		// scaled by initmlScale. The third column is 0 in every row.
		labObj.labRongQi.QDCount = 6;

		labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
		labObj.labRongQi.QDStep [0, 0] = 90f;
		labObj.labRongQi.QDStep [0, 1] = 0f;
		labObj.labRongQi.QDStep [0, 2] = 0f;
		labObj.labRongQi.QDStep [1, 0] = 85f;
		labObj.labRongQi.QDStep [1, 1] = 30f * initmlScale;
		labObj.labRongQi.QDStep [1, 2] = 0f;
		labObj.labRongQi.QDStep [2, 0] = 80f;
		labObj.labRongQi.QDStep [2, 1] = 60f * initmlScale;
		labObj.labRongQi.QDStep [2, 2] = 0f;
		labObj.labRongQi.QDStep [3, 0] = 75f;
		labObj.labRongQi.QDStep [3, 1] = 80f * initmlScale;
		labObj.labRongQi.QDStep [3, 2] = 0f;
		labObj.labRongQi.QDStep [4, 0] = 70f;
		labObj.labRongQi.QDStep [4, 1] = 90f * initmlScale;
		labObj.labRongQi.QDStep [4, 2] = 0f;
		labObj.labRongQi.QDStep [5, 0] = 30f;
		labObj.labRongQi.QDStep [5, 1] = 98f * initmlScale;
		labObj.labRongQi.QDStep [5, 2] = 0f;

		labObj.labRongQi.QDSolidCount = 3;

		// Symmetric rows: ±95.1 degrees pair with ∓0.0115 × initMeshScaleX, and 0 degrees with 0.
		labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
		labObj.labRongQi.QDSolidStep [0, 0] = -95.1f;
		labObj.labRongQi.QDSolidStep [0, 1] = 0.0115f * initMeshScaleX;
		labObj.labRongQi.QDSolidStep [1, 0] = 0f;
		labObj.labRongQi.QDSolidStep [1, 1] = 0f;
		labObj.labRongQi.QDSolidStep [2, 0] = 95.1f;
		labObj.labRongQi.QDSolidStep [2, 1] = -0.0115f * initMeshScaleX;

		// Lies near the top of the radius profile (x -0.0111, y 0.1991). Update uses half its y as
		// the pivot height for tilting.
		labObj.labRongQi.talmeRelPoint = new Vector2 (-0.0111f * initMeshScaleX, 0.1991f * initMeshScaleY);
		labObj.labRongQi.yBottomQD = 0.002f * initMeshScaleY;
		labObj.labRongQi.maxHeightQD = 0.25f * initMeshScaleY;
		labObj.labRongQi.SQXb2 = 0.2f;
		labObj.labRongQi.daoGuanAxisMin = new Vector3 (0, 0.002f * initMeshScaleY, 0);
		labObj.labRongQi.daoGuanAxisMax = new Vector3 (0, 0.1988f * initMeshScaleY, 0);
		labObj.labRongQi.daoGuanAxisR = 0.009f * initMeshScaleX;

		// Capacity is the last HVStep volume times 1e-6, e.g. 98 becomes 9.8e-5 for S06. It must
		// run after HVStep is filled.
		labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep [labObj.labRongQi.HVCount - 1, 1] * 1e-06f;

		LabRongQi.initGasDX(labObj.chemContainer);

		labObj.labRongQi.psSolidQiPaoPosition = new Vector3 (0, 0.001f, 0);
		labObj.labRongQi.psLiquidQiPaoPosition = new Vector3 (0, 0.001f, 0);
		labObj.labRongQi.psChenDianTypeAPosition = new Vector3 (0, 0.01f, 0);
		labObj.labRongQi.psChenDianTypeBPosition = new Vector3 (0, 0.01f, 0);

		// Each particle system is cached together with its emission and shape modules, then
		// stopped.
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

		// Restores the Awake snapshot: rotation is reset to identity, then rotated by
		// eulerAngles0.
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate (labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;

		if (labObj.isRigidbody) {
			labObj.gmeObj.GetComponent<Rigidbody> ().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = labObj.isKinematic;
		}

		Lab3D.FixPosition (labObj);
		Lab3D.FixVelocity (labObj);

		// Running Update once here computes the seal, menus and meshes before the first rendered
		// frame.
		Update ();
	}

	// OnTriggerEnter is called when the Collider other enters the trigger
	void OnTriggerEnter (Collider other) {

		// Only Default-layer colliders are recorded. A repeated enter adds a second entry, and
		// OnTriggerExit removes one entry per exit.
		if (other.gameObject.layer == LayerMask.NameToLayer ("Default")) {
			labObj.gmeLinkByColliders.Add (other.gameObject);
		}

	}

	// OnTriggerExit is called when the Collider other has stopped touching the trigger
	void OnTriggerExit (Collider other) {

		// Removes only the first matching entry, then stops.
		if(other.gameObject.layer==LayerMask.NameToLayer ("Default")){
			for (int i = 0; i < labObj.gmeLinkByColliders.Count; i++) {
				if (labObj.gmeLinkByColliders [i] == other.gameObject) {
					labObj.gmeLinkByColliders.RemoveAt (i);
					break;
				}
			}
		}

	}

	// LateUpdate is called every frame, if the Behaviour is enabled
	void LateUpdate () {

		// Runs after Update each frame. It passes each system's local position and a mode: 0 for
		// both QiPao systems, 1 and 2 for the two ChenDian systems.
		LabRongQi.PSXiuZheng (labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
		LabRongQi.PSXiuZheng (labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
		LabRongQi.PSXiuZheng (labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
		LabRongQi.PSXiuZheng (labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);

	}

	// Update is called once per frame
	void Update () {

		// Cleared every frame, then set only if the first linked-by object whose name starts with
		// "XiangPiSai" has links of its own and sits within 0.001 of the mouth marker. The loop
		// stops at that first match whether or not it is close.
		labObj.chemContainer.isMiFeng = false;

		for (int i = 0; i < labObj.linkedBys.Count; i++) {
			LabObject linkedByObj = Lab3D.FindLabObjectByGuid (labObj.linkedBys [i].linkByGuid);
			if (linkedByObj.name.StartsWith ("XiangPiSai") && linkedByObj.linkedBys.Count > 0) {
				if (Vector3.Distance (linkByCenterShiGuanKou.transform.position, linkedByObj.gmeObj.transform.position) < 0.001f) {
					labObj.chemContainer.isMiFeng = true;
				}
				break;
			}
		}

		// Any requested tilt other than 0 or 180 disables the first link-to point.
		if (labObj.intDates [0] != 0 && labObj.intDates [0] != 180) {
			labObj.linkToPropertys [0].isEnable = false;
		}

		if (labObj.isMenuEnable && labObj.isMenuAutoControl) {

			// Move starts enabled and is set to 0 if the tube is sealed, isTalmeRel, isDaoZhi,
			// linked by anything, has more than one link-to, or has a single link-to that is not
			// "Link".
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
				if (labObj.linkedTos.Count > 1) {
					labObj.labMenu.iMenuState [0] = 0;
				}
				if (labObj.linkedTos.Count == 1 && labObj.linkedTos [0].linkType != "Link") {
					labObj.labMenu.iMenuState [0] = 0;
				}
			}

			// HandControl is set to 0 when already upright (intDates[0] == 0). AutoControl below
			// is set to 0 at -45 in the same way.
			if (labObj.labMenu.iMenuState [5] != (int)EnumMenuState.Hide) {
				labObj.labMenu.iMenuState [5] = 2;
				if (labObj.intDates [0] == 0) {
					labObj.labMenu.iMenuState [5] = 0;
				}
				if (labObj.linkedTos.Count > 1) {
					labObj.labMenu.iMenuState [5] = 0;
				}
				if (labObj.linkedTos.Count == 2 && labObj.linkedTos [0].linkType != "Link") {
					labObj.labMenu.iMenuState [5] = 0;
				}
			}

			if (labObj.labMenu.iMenuState [6] != (int)EnumMenuState.Hide) {
				labObj.labMenu.iMenuState [6] = 2;
				if (labObj.intDates [0] == -45) {
					labObj.labMenu.iMenuState [6] = 0;
				}
				if (labObj.linkedTos.Count > 1) {
					labObj.labMenu.iMenuState [6] = 0;
				}
				if (labObj.linkedTos.Count == 2 && labObj.linkedTos [0].linkType != "Link") {
					labObj.labMenu.iMenuState [6] = 0;
				}
			}

			// Turn is offered only while isDaoZhi or isTalmeRel is set.
			if (labObj.labMenu.iMenuState [1] != (int)EnumMenuState.Hide) {
				labObj.labMenu.iMenuState [1] = LabMenu.MENU_STATE_ENABLE;
				if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel) {
					labObj.labMenu.iMenuState [1] = 0;
				}
			}

			// Freeze follows the same link-to checks as Move but ignores seal and tilt.
			if (labObj.labMenu.iMenuState [2] != (int)EnumMenuState.Hide) {
				labObj.labMenu.iMenuState [2] = LabMenu.MENU_STATE_ENABLE;
				if (labObj.linkedTos.Count > 1) {
					labObj.labMenu.iMenuState [2] = 0;
				}
				if (labObj.linkedTos.Count == 1 && labObj.linkedTos [0].linkType != "Link") {
					labObj.labMenu.iMenuState [2] = 0;
				}
			}
		}

		// isTalmeRel pins forceDeg at 180 without forcing a rotation. Otherwise, when not shaking,
		// the tube snaps to intDates[0] if it is one of the four listed angles and more than 1
		// degree from forceDeg. For example, a request of -45 with forceDeg at 0 differs by 45 and
		// triggers the snap.
		if (labObj.labRongQi.isTalmeRel) {

			labObj.labRongQi.isForceDeg = false;
			labObj.labRongQi.forceDeg = 180f;

		} else if (!labObj.labRongQi.isZhenDang) {

			if ((labObj.intDates [0] == 0 && Mathf.Abs (labObj.labRongQi.forceDeg - 0f) > 1f)
				|| (labObj.intDates [0] == -45 && Mathf.Abs (labObj.labRongQi.forceDeg - -45f) > 1f)
				|| (labObj.intDates [0] == -95 && Mathf.Abs (labObj.labRongQi.forceDeg - -95f) > 1f)
				|| (labObj.intDates [0] == 180 && Mathf.Abs (labObj.labRongQi.forceDeg - 180f) > 1f)) {

				labObj.labRongQi.isForceDeg = true;
				labObj.labRongQi.forceDeg = labObj.intDates [0];

				Vector3 rotationCenter;
				// The pivot is halfway up the profile in local space, so tilting swings the tube
				// about its middle.
				Vector3 vTransformPoint = new Vector3 (0, labObj.labRongQi.talmeRelPoint.y / 2, 0);
				rotationCenter = gameObject.transform.TransformPoint (vTransformPoint);
				// First undoes the current Z tilt about the pivot, which keeps the pivot fixed,
				// then resets rotation and applies the requested angle about the same world point.
				labObj.gmeObj.transform.RotateAround (rotationCenter, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
				labObj.gmeObj.transform.rotation = Quaternion.identity;
				labObj.gmeObj.transform.RotateAround (rotationCenter, Vector3.forward, labObj.intDates [0]);
			}
		}

		// At -95 with nothing linked to the tube, the liquid is cleared every frame.
		if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.forceDeg == -95f && labObj.linkedBys.Count == 0) {
			labObj.chemContainer.ClearLiquid ();
		}

		labObj.labRongQi.DrawAll (labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
		labObj.labRongQi.DrawQiPao (labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
		labObj.labRongQi.DrawChenDian (labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);

		// A sealed tube shows no steam; otherwise DrawZhengQi drives the steam system.
		if (labObj.chemContainer.isMiFeng) {
			psParticleSteam.Stop ();
		} else {
			labObj.labRongQi.DrawZhengQi (psParticleSteam);
		}

		labObj.labRongQi.DealTalmeRel (labObj, 0f);
		labObj.labRongQi.DealYiChu (labObj);

		// While dragged, the body sleeps with zero velocity and no gravity. Otherwise its flags
		// are restored, it is woken, and horizontal velocity is removed while vertical velocity is
		// kept.
		if (gameObject.layer == LayerMask.NameToLayer ("PickObject") && Lab3D.mouseState == MouseState.MouseDown) {
			if (labObj.gmeObj.GetComponent<Rigidbody> () != null) {
				labObj.gmeObj.GetComponent<Rigidbody> ().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody> ().Sleep ();
				labObj.gmeObj.GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 0);
			}
		} else if (labObj.gmeObj.GetComponent<Rigidbody> () != null) {
			labObj.gmeObj.GetComponent<Rigidbody> ().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = labObj.isKinematic;
			labObj.gmeObj.GetComponent<Rigidbody> ().WakeUp ();
			labObj.gmeObj.GetComponent<Rigidbody> ().velocity = new Vector3 (0, labObj.gmeObj.GetComponent<Rigidbody> ().velocity.y, 0);
		}

		// Shadows are on when forced globally or while picked, and off otherwise.
		if (Lab3D.isAlwaysShowShadow) {
			gmeBody.GetComponent<Renderer> ().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
		} else if (gameObject.layer == LayerMask.NameToLayer ("PickObject")) {
			gmeBody.GetComponent<Renderer> ().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
		} else {
			gmeBody.GetComponent<Renderer> ().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		}

		if (labObj.labRongQi.isZhenDang && !isShaking) {

			// A shake starts only when the tube is free: nothing linked to it and at most one
			// "Link" link-to. Otherwise the shake request is cancelled.
			if (labObj.linkedBys.Count == 0 && (labObj.linkedTos.Count == 0 || (labObj.linkedTos.Count == 1 && labObj.linkedTos [0].linkType == "Link"))) {

				backupPosition = gameObject.transform.position;
				backupeulerAngles = gameObject.transform.eulerAngles;

				Vector3 vesselPosition = gameObject.transform.position + new Vector3 (0, float.Parse (mlType.Substring (0, 2)) * 0.0075f, 0);
				// The temporary vessel's world position is the pivot the tube swings around.
				gmeShake = Instantiate (Resources.Load ("chm/ChenDianVessel"), vesselPosition, Quaternion.identity) as GameObject;

				gameObject.transform.parent = gmeShake.transform;

				isShaking = true;
				startTimeZD = Time.time;

			} else {
				labObj.labRongQi.isZhenDang = false;
				isShaking = false;
			}
		}

		if (isShaking) {

			// After lifeTimeZD seconds the saved transform is restored and the vessel destroyed,
			// so the shake leaves no net motion.
			if (Time.time - startTimeZD > labObj.labRongQi.lifeTimeZD) {

				isShaking = false;
				gameObject.transform.position = backupPosition;
				gameObject.transform.eulerAngles = backupeulerAngles;
				Destroy (gmeShake);
				labObj.labRongQi.isZhenDang = false;

			} else {

				// Each frame the tube is re-parented, the vessel is rotated, the tube's local
				// angles are zeroed, and it is unparented. This leaves the tube with the vessel's
				// swing in world space while no parent stays attached between frames.
				gameObject.transform.parent = gmeShake.transform;

				if (labObj.labRongQi.boolZD) {

					// The angle ping-pongs between minRadZD and maxRadZD at speedZD degrees per
					// second, with boolZD giving the direction. At speed 100 and 0.02 s per frame
					// it moves 2 degrees per frame. Values above 180 are first mirrored to
					// negative.
					if (labObj.labRongQi.currentRadZD > 180f) {
						labObj.labRongQi.currentRadZD = -labObj.labRongQi.currentRadZD;
					}

					if (labObj.labRongQi.currentRadZD < labObj.labRongQi.maxRadZD) {
						labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
					} else {
						labObj.labRongQi.boolZD = false;
						labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
					}

				} else {

					if (labObj.labRongQi.currentRadZD > labObj.labRongQi.minRadZD) {
						labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
					} else {
						labObj.labRongQi.boolZD = true;
						labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
					}
				}

				gmeShake.transform.eulerAngles = new Vector3 (0, 0, labObj.labRongQi.currentRadZD);

				gameObject.transform.localEulerAngles = new Vector3 (0, 0, 0);
				gameObject.transform.parent = null;
			}
		}

		// Tilting at -45, shaking or isTalmeRel disables every link-by point and every non-"Link"
		// link-to point; otherwise all are enabled. This pass runs after the earlier intDates
		// check and sets every link-to flag again, so its result is what UpdateLinkTos sees.
		if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang || labObj.intDates [0] == -45) {

			foreach (Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys) {
				linkByProperty.isEnable = false;
			}

			foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys) {
				if (linkToProperty.linkType != "Link") {
					linkToProperty.isEnable = false;
				}
			}

		} else {

			foreach (Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys) {
				linkByProperty.isEnable = true;
			}

			foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys) {
				linkToProperty.isEnable = true;
			}
		}

		// Links are resolved before position and velocity are clamped to the limits set in Awake.
		Lab3D.UpdateLinkTos (labObj);
		Lab3D.FixPosition (labObj);
		Lab3D.FixVelocity (labObj);
	}

	/// <summary>
	/// Slots 0 and 1 both follow the mouth marker's world position, so at least two link-by entries
	/// must exist.
	/// </summary>
	public void UpdateLinkByPropertys () {

		if (linkByCenterShiGuanKou != null) {
			labObj.linkByPropertys [0].position = linkByCenterShiGuanKou.transform.position;
		}
		labObj.linkByPropertys [1].position = linkByCenterShiGuanKou.transform.position;

	}

	/// <summary>
	/// Slots 0, 1 and 3 follow LinkToCenter and slot 2 follows the object origin, so four link-to
	/// entries must exist.
	/// </summary>
	public void UpdateLinkToPropertys () {

		labObj.linkToPropertys [0].position = linkToCenter.transform.position;
		labObj.linkToPropertys [1].position = linkToCenter.transform.position;
		labObj.linkToPropertys [2].position = gameObject.transform.position;
		labObj.linkToPropertys [3].position = linkToCenter.transform.position;

	}


	/// <summary>
	/// Does nothing while the tube is being dragged.
	/// </summary>
	public void UpdateTransFormForLink () {

		if (gameObject.layer == LayerMask.NameToLayer ("PickObject") && Lab3D.mouseState == MouseState.MouseDown) {
			return;
		}

		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos) {

			// Non-"Link" links make the body kinematic and place it directly. "Put" adds
			// relativePosition to the target point; other types also subtract LinkToCenter's
			// world-space offset so that the child, not the origin, lands on the point.
			if (linkedTo.linkType != "Link") {

				labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = true;

				if (linkedTo.linkType == "Put") {
					labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
				} else {
					labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition - gameObject.transform.TransformVector (linkToCenter.transform.localPosition);
				}
				continue;
			}

			// "Link" links are applied only while picked or when this is the only link-to, and
			// they copy only the linked object's z.
			if (labObj.gmeObj.layer != LayerMask.NameToLayer ("PickObject") && labObj.linkedTos.Count != 1) {
				continue;
			}

			if (Lab3D.FindLabObjectByGuid (linkedTo.guid) != null) {

				GameObject gameObj = Lab3D.FindLabObjectByGuid (linkedTo.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3 (labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gameObj.transform.position.z);
			}
		}
	}

}
