/*
 * Sets up and runs one chemistry container object in the 3D lab scene as a Unity component. Awake
 * picks the variant from the GameObject's name prefix and renames it with the shared ObjNameNO
 * counter. It then builds a LabObjectChem with movement limits, link rules, a collision box and a
 * context menu, and adds it to Lab3D.labObjs. Start fills the labRongQi tables from the scale
 * values and variant that Awake set, so Awake must run first. Each frame Update refreshes menu
 * states, redraws contents and effects, recomputes mass and re-applies link positions and limits,
 * and LateUpdate then corrects the four particle systems.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using System;
using static Lab3D;
using DG.Tweening;
using static vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il;

public class chm_chu_039_ShaoBei : MonoBehaviour {
	/// <summary>
	/// The GameObject this component sits on; every child lookup and the rename in Awake go through
	/// it.
	/// </summary>
	private GameObject gmeObjMain;

	private GameObject gmeBody;
	private GameObject gmeScreen2DCenter;
	private GameObject gmeTextNoraml;
	private GameObject gmePointText;
	/// <summary>
	/// Body x scale divided by 0.3. A body scale of 0.3 gives 1 and a scale of 0.6 gives 2; it
	/// scales the HRStep table, the menu offset and several heights.
	/// </summary>
	private float initMeshScale;
	/// <summary>
	/// Body x scale divided by 0.513, so a scale of 0.513 gives 1; it scales tilt offsets, the
	/// maximum height and the talmeRelPoint.
	/// </summary>
	private float initOtherScale;

	private GameObject gmeTalmeRelPoint;
	private GameObject gmeLiquidMesh;
	private GameObject gmeGasMesh;
	private GameObject gmeSolidMesh;
	private GameObject gmeSolidMeshFenMo;
	/// <summary>
	/// Ten children, found by the KX0HrYNeb(32012) prefix followed by the digits 0 through 9.
	/// </summary>
	private GameObject[] gmeSolidMeshKeLi;
	private GameObject gmePSQiPaoTypeA;
	private GameObject gmePSQiPaoTypeB;
	/// <summary>
	/// Public, so it is assigned from outside this class; Start stops it, and Update draws steam
	/// through it only while the container is not flagged as isMiFeng.
	/// </summary>
	public ParticleSystem psParticleSteam;
	private GameObject gmePSChenDianTypeA;
	private GameObject gmePSChenDianTypeB;
	private LabObjectChem labObj;
	/// <summary>
	/// Set from the first name prefix that matches in Awake. It picks the prefab, type, halfR and
	/// HVStep table, and Start reads it with float.Parse.
	/// </summary>
	private string mlType;
	/// <summary>
	/// Inset from the desktop's x and z edges for this variant, used only to build the position
	/// limits in Awake.
	/// </summary>
	private float halfR;

	// Use this for initialization
	[MethodImpl(MethodImplOptions.NoInlining)]
	void Awake () {
		gmeObjMain = gameObject;

		// The body child is looked up first because the scale factors below read its localScale.
		gmeBody = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, KX0HrYNeb (31132));
		gmeScreen2DCenter = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, KX0HrYNeb (48400));
		gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith (gameObject, KX0HrYNeb (31716));
		gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith (gameObject, KX0HrYNeb (31756));
		gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith (gameObject, KX0HrYNeb (31796));
		gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith (gameObject, KX0HrYNeb (31842));
		gmePointText = Lab3D.GetChildGameObjectStartsWith(gmeObjMain,KX0HrYNeb (35554));

		// Only the first matching prefix applies. If none matches, mlType stays null, the name is
		// left as it was, and the checks below fall through to the error log.
		if (gmeObjMain.name.StartsWith (KX0HrYNeb (48432))) {
			mlType = KX0HrYNeb (40562);
			// Post-increment: with ObjNameNO at 3 the object gets suffix 3 and the counter moves
			// to 4, which is why showName below uses ObjNameNO - 1.
			gmeObjMain.name = KX0HrYNeb (48462) + ObjNameNO++;
		} else if (gmeObjMain.name.StartsWith (KX0HrYNeb (48492))) {
			mlType = KX0HrYNeb (48522);
			gmeObjMain.name = KX0HrYNeb (48532) + ObjNameNO++;
		} else if (gmeObjMain.name.StartsWith (KX0HrYNeb (48562))) {
			mlType = KX0HrYNeb (48592);
			gmeObjMain.name = KX0HrYNeb (48602) + ObjNameNO++;
		} else if (gmeObjMain.name.StartsWith (KX0HrYNeb (48632))) {
			mlType = KX0HrYNeb (35336);
			gmeObjMain.name = KX0HrYNeb (48662) + ObjNameNO++;
		} else if (gmeObjMain.name.StartsWith (KX0HrYNeb (48692))) {
			mlType = KX0HrYNeb (35882);
			gmeObjMain.name = KX0HrYNeb (48722) + ObjNameNO++;
		}

		// Must come after gmeBody is found, because both factors read the body's x scale.
		initMeshScale = gmeBody.transform.localScale.x / 0.3f;
		initOtherScale = gmeBody.transform.localScale.x / 0.513f;

		gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, KX0HrYNeb (31916));
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, KX0HrYNeb (31940));
		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, KX0HrYNeb (31958));
		gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, KX0HrYNeb (31980));
		gmeSolidMeshKeLi = new GameObject[10];
		for (int i = 0; i < 10; i++) {
			// Concatenating the int gives keys ending in 0 through 9, one child per slot.
			gmeSolidMeshKeLi [i] = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, KX0HrYNeb (32012) + i);
		}

		labObj = new LabObjectChem ();
		labObj.gmeObj = gmeObjMain;
		labObj.name = gmeObjMain.name;
		labObj.showName = KX0HrYNeb (48752) + (ObjNameNO - 1);
		labObj.parentName = "";
		// Points the container back at its owner so container code can reach the lab object.
		labObj.chemContainer.labObj = labObj;

		if (KX0HrYNeb (40562).Equals (mlType)) {
			labObj.prefabName = KX0HrYNeb (48760);
			labObj.type = KX0HrYNeb (48840);
			halfR = 0.025f;
		} else if (KX0HrYNeb (48522).Equals (mlType)) {
			labObj.prefabName = KX0HrYNeb (48868);
			labObj.type = KX0HrYNeb (48948);
			halfR = 0.03f;
		} else if (KX0HrYNeb (48592).Equals (mlType)) {
			labObj.prefabName = KX0HrYNeb (48976);
			labObj.type = KX0HrYNeb (49056);
			halfR = 0.0325f;
		} else if (KX0HrYNeb (35336).Equals (mlType)) {
			labObj.prefabName = KX0HrYNeb (49084);
			labObj.type = KX0HrYNeb (49164);
			halfR = 0.035f;
		} else if (KX0HrYNeb (35882).Equals (mlType)) {
			labObj.prefabName = KX0HrYNeb (49192);
			labObj.type = KX0HrYNeb (49272);
			halfR = 0.0425f;
		} else {
			// If this is reached, halfR stays 0, so the position limits below are the bare desktop
			// bounds.
			Debug.LogError (KX0HrYNeb (49300));
		}

		// The starting pose is saved here and restored in Start after the other setup has run.
		labObj.position0 = transform.position;
		labObj.eulerAngles0 = transform.eulerAngles;
		labObj.scale0 = transform.localScale;
		labObj.isCastShadows = true;
		labObj.isSeparateXZ = true;

		// Rigidbody settings are copied so that Update can restore gravity and kinematic state
		// after they are overridden during dragging or isTalmeRel. With no Rigidbody, the mass
		// defaults to 1.
		Rigidbody body = labObj.gmeObj.GetComponent<Rigidbody> ();
		if (body != null) {
			labObj.isRigidbody = true;
			labObj.isUseGravity = body.useGravity;
			labObj.isKinematic = body.isKinematic;
			labObj.mass = body.mass;
		} else {
			labObj.isRigidbody = false;
			labObj.isUseGravity = false;
			labObj.isKinematic = false;
			labObj.mass = 1;
		}
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// Insets x and z by halfR. With desktopMin.x at -1 and halfR at 0.03 the minimum x becomes
		// -0.97; y keeps the desktop bound.
		labObj.limitMinPosition = new Vector3 (labScene.desktopMin.x + halfR, labScene.desktopMin.y, labScene.desktopMin.z + halfR);
		labObj.limitMaxPosition = new Vector3 (labScene.desktopMax.x - halfR, labScene.desktopMax.y, labScene.desktopMax.z - halfR);
		// Rotation about x and y is fixed with a minimum of 0, and z is left free.
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles = new Vector3 (0, 0, 0);
		// Velocity in x and z is fixed, and y has an interval from -10 to 0.
		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinVelocity = new Vector3 (0, -10, 0);
		labObj.limitMaxVelocity = new Vector3 (0, 0, 0);

		// Lets up to five other objects link onto the body. They are accepted within a box of x
		// and z from -0.03 to 0.03 and y from -0.02 to 0.069.
		Lab3D.LinkByProperty linkBy = new Lab3D.LinkByProperty ();
		linkBy.linkType = KX0HrYNeb (90258);
		linkBy.linkNameSW = KX0HrYNeb (31132);
		linkBy.maxLinkCount = 5;
		linkBy.rangeMin.x = -0.03f;
		linkBy.rangeMax.x = 0.03f;
		linkBy.rangeMin.y = -0.02f;
		linkBy.rangeMax.y = 0.069f;
		linkBy.rangeMin.z = -0.03f;
		linkBy.rangeMax.z = 0.03f;
		labObj.linkByPropertys.Add (linkBy);

		// Six link-to rules follow, all attached to the body child. Some pin the x, y and z rev
		// types as DingDian at 0, and others pin only y.
		Lab3D.LinkToProperty linkTo = new Lab3D.LinkToProperty ();
		linkTo.linkType = KX0HrYNeb (19648);
		linkTo.linkNameSW = KX0HrYNeb (31132);
		linkTo.position = new Vector3 (0, 0, 0);
		linkTo.xRevType = Lab3D.RevType.DingDian;
		linkTo.rangeMin.x = 0;
		linkTo.yRevType = Lab3D.RevType.DingDian;
		linkTo.rangeMin.y = 0;
		linkTo.zRevType = Lab3D.RevType.DingDian;
		linkTo.rangeMin.z = 0;
		labObj.linkToPropertys.Add (linkTo);

		linkTo = new Lab3D.LinkToProperty ();
		linkTo.linkType = KX0HrYNeb (19002);
		linkTo.linkNameSW = KX0HrYNeb (31132);
		linkTo.position = new Vector3 (0, 0, 0);
		linkTo.yRevType = Lab3D.RevType.DingDian;
		linkTo.ryRevType = 1;
		linkTo.rangeMin.y = 0;
		// The first variant uses an ry of 0.02 for this link, and every other variant uses 0.01.
		if (KX0HrYNeb (40562).Equals (mlType)) {
			linkTo.ry = 0.02f;
		} else {
			linkTo.ry = 0.01f;
		}
		labObj.linkToPropertys.Add (linkTo);

		linkTo = new Lab3D.LinkToProperty ();
		linkTo.linkType = KX0HrYNeb (19610);
		linkTo.linkNameSW = KX0HrYNeb (31132);
		linkTo.position = new Vector3 (0, 0, 0);
		linkTo.yRevType = Lab3D.RevType.DingDian;
		linkTo.rangeMin.y = 0;
		labObj.linkToPropertys.Add (linkTo);

		linkTo = new Lab3D.LinkToProperty ();
		linkTo.linkType = KX0HrYNeb (20812);
		linkTo.linkNameSW = KX0HrYNeb (31132);
		linkTo.position = new Vector3 (0, 0, 0);
		linkTo.xRevType = Lab3D.RevType.DingDian;
		linkTo.rangeMin.x = 0;
		linkTo.yRevType = Lab3D.RevType.DingDian;
		linkTo.rangeMin.y = 0;
		linkTo.zRevType = Lab3D.RevType.DingDian;
		linkTo.rangeMin.z = 0;
		labObj.linkToPropertys.Add (linkTo);

		linkTo = new Lab3D.LinkToProperty ();
		linkTo.linkType = KX0HrYNeb (20844);
		linkTo.linkNameSW = KX0HrYNeb (31132);
		linkTo.position = new Vector3 (0, 0, 0);
		linkTo.xRevType = Lab3D.RevType.DingDian;
		linkTo.rangeMin.x = 0;
		linkTo.yRevType = Lab3D.RevType.DingDian;
		linkTo.rangeMin.y = 0;
		linkTo.zRevType = Lab3D.RevType.DingDian;
		linkTo.rangeMin.z = 0;
		labObj.linkToPropertys.Add (linkTo);

		linkTo = new Lab3D.LinkToProperty ();
		linkTo.linkType = KX0HrYNeb (19632);
		linkTo.linkNameSW = KX0HrYNeb (31132);
		linkTo.position = new Vector3 (0, 0, 0);
		linkTo.yRevType = Lab3D.RevType.DingDian;
		linkTo.rangeMin.y = 0;
		labObj.linkToPropertys.Add (linkTo);

		// Adds a collision box keyed to the body child for this lab object.
		Lab3D.AddTCBoxA (labObj, KX0HrYNeb (31132));

		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu ();
		// Both offsets scale with the body, so a body at scale 0.6 (initMeshScale 2) gives 60, 60.
		labObj.labMenu.menuPosition = new Vector3 (30 * initMeshScale, 30 * initMeshScale, 0);
		labObj.labMenu.iCount = 7;
		labObj.labMenu.strMenu = new string[7];
		labObj.labMenu.iMenuState = new int[7];
		labObj.labMenu.strMenu [0] = KX0HrYNeb (32156);
		labObj.labMenu.iMenuState [0] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu [1] = KX0HrYNeb (32264);
		labObj.labMenu.iMenuState [1] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu [2] = KX0HrYNeb (32374);
		// Entries 2 to 5 start at state 2 rather than MENU_STATE_ENABLE; Update changes only
		// entries 0 and 1.
		labObj.labMenu.iMenuState [2] = 2;
		labObj.labMenu.strMenu [3] = KX0HrYNeb (32478);
		labObj.labMenu.iMenuState [3] = 2;
		labObj.labMenu.strMenu [4] = KX0HrYNeb (32584);
		labObj.labMenu.iMenuState [4] = 2;
		labObj.labMenu.strMenu [5] = KX0HrYNeb (21320);
		labObj.labMenu.iMenuState [5] = 2;
		labObj.settingDialogName = KX0HrYNeb(32692);

		// Registration makes the object findable through Lab3D, for example by FindLabObjectByGuid
		// when other objects link to it.
		Lab3D.labObjs.Add (labObj);
	}

    // Use this for initialization
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start () {
		// Keeps the steam particles off until Update decides to draw them.
		psParticleSteam.Stop ();

		// Nine value pairs, both columns scaled by initMeshScale and increasing row by row. They
		// are filled in so the table is in place when CreatInitMeshShaoBei runs on the same
		// labRongQi.
		labObj.labRongQi.HRCount = 9;
		labObj.labRongQi.degStep = 3;
		labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];

		labObj.labRongQi.HRStep [0, 0] = 0.002f * initMeshScale;
		labObj.labRongQi.HRStep [0, 1] = 0.0159f * initMeshScale;
		labObj.labRongQi.HRStep [1, 0] = 0.003f * initMeshScale;
		labObj.labRongQi.HRStep [1, 1] = 0.0195f * initMeshScale;
		labObj.labRongQi.HRStep [2, 0] = 0.004f * initMeshScale;
		labObj.labRongQi.HRStep [2, 1] = 0.0213f * initMeshScale;
		labObj.labRongQi.HRStep [3, 0] = 0.006f * initMeshScale;
		labObj.labRongQi.HRStep [3, 1] = 0.0229f * initMeshScale;
		labObj.labRongQi.HRStep [4, 0] = 0.008f * initMeshScale;
		labObj.labRongQi.HRStep [4, 1] = 0.0236f * initMeshScale;
		labObj.labRongQi.HRStep [5, 0] = 0.01f * initMeshScale;
		labObj.labRongQi.HRStep [5, 1] = 0.024f * initMeshScale;
		labObj.labRongQi.HRStep [6, 0] = 0.056f * initMeshScale;
		labObj.labRongQi.HRStep [6, 1] = 0.0249f * initMeshScale;
		labObj.labRongQi.HRStep [7, 0] = 0.064f * initMeshScale;
		labObj.labRongQi.HRStep [7, 1] = 0.026f * initMeshScale;
		labObj.labRongQi.HRStep [8, 0] = 0.0688f * initMeshScale;
		labObj.labRongQi.HRStep [8, 1] = 0.0267f * initMeshScale;

		labObj.labRongQi.CreatInitMeshShaoBei (true, true, true, initMeshScale);
		// Offset scales with the body. At initOtherScale 1 it is (-0.06, 0.11752, 0).
		labObj.labRongQi.talmeRelPoint = new Vector3 (-0.06f * initOtherScale, 0.11752f * initOtherScale, 0);

		// Three rows pair an angle of -90, 0 or 90 with an offset of +0.04, 0 or -0.04 times
		// initOtherScale.
		labObj.labRongQi.QDSolidCount = 3;
		labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
		labObj.labRongQi.QDSolidStep [0, 0] = -90;
		labObj.labRongQi.QDSolidStep [0, 1] = 0.04f * initOtherScale;
		labObj.labRongQi.QDSolidStep [1, 0] = 0;
		labObj.labRongQi.QDSolidStep [1, 1] = 0;
		labObj.labRongQi.QDSolidStep [2, 0] = 90;
		labObj.labRongQi.QDSolidStep [2, 1] = -0.04f * initOtherScale;

		labObj.labRongQi.yBottomQD = 0.002f * initMeshScale;
		// At initOtherScale 1 this is 0.1172 + 0.05 = 0.1672. The 0.05 is added unscaled.
		labObj.labRongQi.maxHeightQD = 0.1172f * initOtherScale + 0.05f;
		labObj.labRongQi.daoGuanAxisMin = new Vector3 (0, 0.002f * initMeshScale, 0);
		labObj.labRongQi.daoGuanAxisMax = new Vector3 (0, 0.123f * initOtherScale, 0);
		labObj.labRongQi.daoGuanAxisR = 0.04f * initOtherScale;

		// Each variant gets its own table. Row 0 starts at 0.002 × initMeshScale with 0, and
		// column 1 rises to the variant's top value. The top row of the four-row tables uses
		// 0.1172 × localScale.x / 0.513, which is 0.1172 × initOtherScale.
		if (KX0HrYNeb (35882) .Equals(mlType)) {
			labObj.labRongQi.HVCount = 7;
			labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];

			labObj.labRongQi.HVStep [0, 0] = 0.002f * initMeshScale;
			labObj.labRongQi.HVStep [0, 1] = 0;
			labObj.labRongQi.HVStep [1, 0] = 0.0262f;
			labObj.labRongQi.HVStep [1, 1] = 100;
			labObj.labRongQi.HVStep [2, 0] = 0.04419f;
			labObj.labRongQi.HVStep [2, 1] = 200;
			labObj.labRongQi.HVStep [3, 0] = 0.0622f;
			labObj.labRongQi.HVStep [3, 1] = 300;
			labObj.labRongQi.HVStep [4, 0] = 0.0802f;
			labObj.labRongQi.HVStep [4, 1] = 400;
			labObj.labRongQi.HVStep [5, 0] = 0.0982f;
			labObj.labRongQi.HVStep [5, 1] = 500;
			labObj.labRongQi.HVStep [6, 0] = 0.1172f;
			labObj.labRongQi.HVStep [6, 1] = 650;
		} else if (KX0HrYNeb (35336) .Equals(mlType)) {
			labObj.labRongQi.HVCount = 4;
			labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];

			labObj.labRongQi.HVStep [0, 0] = 0.002f * initMeshScale;
			labObj.labRongQi.HVStep [0, 1] = 0;
			labObj.labRongQi.HVStep [1, 0] = 0.0216f;
			labObj.labRongQi.HVStep [1, 1] = 50;
			labObj.labRongQi.HVStep [2, 0] = 0.0789f;
			labObj.labRongQi.HVStep [2, 1] = 250;
			labObj.labRongQi.HVStep [3, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
			labObj.labRongQi.HVStep [3, 1] = 310;
		} else if (KX0HrYNeb (48592) .Equals(mlType)) {
			labObj.labRongQi.HVCount = 4;
			labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];

			labObj.labRongQi.HVStep [0, 0] = 0.002f * initMeshScale;
			labObj.labRongQi.HVStep [0, 1] = 0;
			labObj.labRongQi.HVStep [1, 0] = 0.01937f;
			labObj.labRongQi.HVStep [1, 1] = 40;
			labObj.labRongQi.HVStep [2, 0] = 0.0724f;
			labObj.labRongQi.HVStep [2, 1] = 200;
			labObj.labRongQi.HVStep [3, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
			labObj.labRongQi.HVStep [3, 1] = 250;
		} else if (KX0HrYNeb (48522) .Equals(mlType)) {
			labObj.labRongQi.HVCount = 4;
			labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];

			labObj.labRongQi.HVStep [0, 0] = 0.002f * initMeshScale;
			labObj.labRongQi.HVStep [0, 1] = 0;
			labObj.labRongQi.HVStep [1, 0] = 0.01882f;
			labObj.labRongQi.HVStep [1, 1] = 30;
			labObj.labRongQi.HVStep [2, 0] = 0.06692f;
			labObj.labRongQi.HVStep [2, 1] = 150;
			labObj.labRongQi.HVStep [3, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
			labObj.labRongQi.HVStep [3, 1] = 185;
		} else if (KX0HrYNeb (40562) .Equals(mlType)) {
			labObj.labRongQi.HVCount = 4;
			labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];

			labObj.labRongQi.HVStep [0, 0] = 0.002f * initMeshScale;
			labObj.labRongQi.HVStep [0, 1] = 0;
			labObj.labRongQi.HVStep [1, 0] = 0.01475f;
			labObj.labRongQi.HVStep [1, 1] = 20;
			labObj.labRongQi.HVStep [2, 0] = 0.05693f;
			labObj.labRongQi.HVStep [2, 1] = 100;
			labObj.labRongQi.HVStep [3, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
			labObj.labRongQi.HVStep [3, 1] = 125;
		} else {
			// If no variant matched, HVStep is never built, and the fMaxV line below then has no
			// table to read.
			Debug.LogError (KX0HrYNeb (49322));
		}

		// Eight rows pairing an angle from 90 down to 15 with a value in column 1. Column 2 is
		// always 0.
		labObj.labRongQi.QDCount = 8;
		labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];

		labObj.labRongQi.QDStep [0, 0] = 90;
		labObj.labRongQi.QDStep [0, 1] = 0;
		labObj.labRongQi.QDStep [0, 2] = 0;

		labObj.labRongQi.QDStep [1, 0] = 70;
		// Needs mlType to be set and readable by float.Parse, which otherwise throws. Each row is
		// k × parsed / 500, so a parsed value of 500 gives column 1 equal to k: 20, 100, 250, 350,
		// 400, 500, 650.
		labObj.labRongQi.QDStep [1, 1] = 20 * float.Parse (mlType) / 500;
		labObj.labRongQi.QDStep [1, 2] = 0;

		labObj.labRongQi.QDStep [2, 0] = 60;
		labObj.labRongQi.QDStep [2, 1] = 100 * float.Parse (mlType) / 500;
		labObj.labRongQi.QDStep [2, 2] = 0;

		labObj.labRongQi.QDStep [3, 0] = 50;
		labObj.labRongQi.QDStep [3, 1] = 250 * float.Parse (mlType) / 500;
		labObj.labRongQi.QDStep [3, 2] = 0;

		labObj.labRongQi.QDStep [4, 0] = 40;
		labObj.labRongQi.QDStep [4, 1] = 350 * float.Parse (mlType) / 500;
		labObj.labRongQi.QDStep [4, 2] = 0;

		labObj.labRongQi.QDStep [5, 0] = 30;
		labObj.labRongQi.QDStep [5, 1] = 400 * float.Parse (mlType) / 500;
		labObj.labRongQi.QDStep [5, 2] = 0;

		labObj.labRongQi.QDStep [6, 0] = 20;
		labObj.labRongQi.QDStep [6, 1] = 500 * float.Parse (mlType) / 500;
		labObj.labRongQi.QDStep [6, 2] = 0;

		labObj.labRongQi.QDStep [7, 0] = 15;
		labObj.labRongQi.QDStep [7, 1] = 650 * float.Parse (mlType) / 500;
		labObj.labRongQi.QDStep [7, 2] = 0;

		// Takes column 1 of the last HVStep row times 0.000001, so a top value of 125 gives
		// 0.000125. It relies on HVCount and HVStep being set above.
		labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep [labObj.labRongQi.HVCount - 1, 1] * 0.000001f;
		LabRongQi.initGasDX (labObj.chemContainer);

		labObj.labRongQi.psSolidQiPaoPosition = new Vector3 (0, 0.005f, 0);
		labObj.labRongQi.psLiquidQiPaoPosition = new Vector3 (0, 0.005f, 0);
		labObj.labRongQi.psChenDianTypeAPosition = new Vector3 (0 , 0.05f, 0);
		labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.05f, 0);

		// Each of the four particle systems is wired into labRongQi along with its emission and
		// shape modules, then stopped so nothing shows before Update decides.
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
		labObj.labRongQi.psChenDianTypeA.Stop();

		labObj.labRongQi.psChenDianTypeB = gmePSChenDianTypeB.GetComponent<ParticleSystem>();
		labObj.labRongQi.emChenDianTypeB = labObj.labRongQi.psChenDianTypeB.emission;
		labObj.labRongQi.shapeChenDianTypeB = labObj.labRongQi.psChenDianTypeB.shape;
		labObj.labRongQi.psChenDianTypeB.Stop();

		// Restores the pose saved in Awake. Rotate from identity reproduces eulerAngles0, and then
		// the limits are applied once.
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate (labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		if (labObj.isRigidbody) {
			labObj.gmeObj.GetComponent<Rigidbody> ().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = labObj.isKinematic;
		}
		FixPosition (labObj);
		FixVelocity (labObj);
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
		// One direct Update call so meshes, menu states and links are ready before the first
		// frame.
		Update ();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	void LateUpdate() {
		// Runs after Update each frame, passing each particle system with its child's local
		// position and a mode value of 0, 0, 1 or 2.
		LabRongQi.PSXiuZheng (labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
		LabRongQi.PSXiuZheng (labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
		LabRongQi.PSXiuZheng (labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
		LabRongQi.PSXiuZheng (labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
	}

    // Update is called once per frame
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update () {
		// Cleared at the start of every frame; the steam draw below is skipped only if it is true
		// again by that point.
		labObj.chemContainer.isMiFeng = false;
		// Only while both flags are set. Entries already at Hide are left alone, and the others
		// are recomputed from scratch each frame.
		if (labObj.isMenuEnable && labObj.isMenuAutoControl) {
			// Entry 0 is enabled unless isMiFeng, isTalmeRel or isDaoZhi is set, or anything is
			// linked onto this object; any one of those sets it to 0.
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
			if (labObj.labMenu.iMenuState [1] != (int)EnumMenuState.Hide) {
				labObj.labMenu.iMenuState [1] = LabMenu.MENU_STATE_ENABLE;
				// Entry 1 is the opposite case: it is enabled only while isDaoZhi or isTalmeRel is
				// set.
				if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel) {
					labObj.labMenu.iMenuState [1] = 0;
				}
			}
		}

		// Meshes and children go in by ref so the drawing code can reach the same objects this
		// component holds.
		labObj.labRongQi.DrawAll (labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
		labObj.labRongQi.DrawQiPao (labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
		labObj.labRongQi.DrawChenDian (labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
		if (!labObj.chemContainer.isMiFeng) {
			labObj.labRongQi.DrawZhengQi (psParticleSteam);
		}
		labObj.labRongQi.DealTalmeRel (labObj, 0);
		labObj.labRongQi.DealYiChu (labObj);

		// Mass is rebuilt each frame as the Rigidbody mass plus all_zhi_liang × 0.001 minus
		// all_fuli. For example, 0.2 + 50 × 0.001 − 0.01 = 0.24, and then the masses of linked
		// objects are added.
		labObj.mass = 0;
		Rigidbody body = labObj.gmeObj.GetComponent<Rigidbody> ();
		if (body != null) {
			labObj.mass = body.mass;
		}
		labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
		foreach (Lab3D.LinkedBy lb in labObj.linkedBys) {
			LabObject linkObj = Lab3D.FindLabObjectByGuid (lb.linkByGuid);
			// A linked object on the KX0HrYNeb(2812) layer while the mouse is down is left out of
			// the total for this frame.
			if (Lab3D.mouseState == MouseState.MouseDown && linkObj.gmeObj.layer == LayerMask.NameToLayer (KX0HrYNeb (2812))) {
				continue;
			}
			labObj.mass += linkObj.mass;
		}
		if (gmeTextNoraml != null) {
			// Moves the label to the screen position of the point child, as seen by the main
			// camera.
			gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint (gmePointText.transform.position);
		}

		// On the KX0HrYNeb(2812) layer with the mouse down, or during isTalmeRel, physics is held:
		// gravity off, non-kinematic, asleep and with zero velocity. The label is destroyed unless
		// isMouseCtrlButton is set.
		if ((gmeObjMain.layer == LayerMask.NameToLayer (KX0HrYNeb (2812)) && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel) {
			if (labObj.gmeObj.GetComponent<Rigidbody> () != null) {
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody>().Sleep ();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3 (0, 0, 0);
			}
			if (!Lab3D.isMouseCtrlButton) {
				if (gmeTextNoraml != null) {
					Destroy (gmeTextNoraml);
				}
			}
		} else if (labObj.gmeObj.GetComponent<Rigidbody> () != null) {
			// Otherwise the flags saved in Awake are restored and the body is woken. Only vertical
			// velocity is kept, matching the fixed x and z velocity limits.
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
			labObj.gmeObj.GetComponent<Rigidbody>().WakeUp ();
			labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3 (0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
		}

		// Shadows are forced on by the global flag. Without it, they are cast only while the
		// object is on the KX0HrYNeb(2812) layer.
		if (Lab3D.isAlwaysShowShadow) {
			gmeBody.GetComponent<Renderer> ().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
		} else {
			if (gmeObjMain.layer == LayerMask.NameToLayer (KX0HrYNeb (2812))) {
				gmeBody.GetComponent<Renderer> ().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
			} else {
				gmeBody.GetComponent<Renderer> ().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			}
		}

		// Link data is refreshed before UpdateLinkTos so it reads this frame's position. After
		// snapping and limiting, it is refreshed again so that other objects read the corrected
		// position.
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
		Lab3D.UpdateLinkTos (labObj);
		UpdateTransFormForLink ();
		FixPosition (labObj);
		FixVelocity (labObj);
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
		labObj.labMenu.screen2DCenterPosition = gmeScreen2DCenter.transform.position;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkByPropertys() {
		// Only the first link-by entry is kept in sync; Awake adds exactly one.
		labObj.linkByPropertys [0].position = gameObject.transform.position;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
    {
		foreach (Lab3D.LinkToProperty ltp in labObj.linkToPropertys) {
			// All six link-to entries follow the object's current world position.
			ltp.position = labObj.gmeObj.transform.position;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink() {
		// Returns at once while on the KX0HrYNeb(2812) layer with the mouse down, so links do not
		// fight the mouse.
		if (gmeObjMain.layer == LayerMask.NameToLayer (KX0HrYNeb (2812))) {
			if (Lab3D.mouseState == MouseState.MouseDown) {
				return;
			}
		}

		foreach (Lab3D.LinkedTo lt in labObj.linkedTos) {
			GameObject gmeLink = null;
			// Links of any type other than KX0HrYNeb(2940) make the body kinematic and snap it to
			// the target's position plus the stored relative offset.
			if (lt.linkType != KX0HrYNeb (2940)) {
				labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = true;
				labObj.gmeObj.transform.position = lt.linkByProperty.position + lt.relativePosition;
				continue;
			}
			// For links of that type, z is aligned only when the object is on the KX0HrYNeb(2812)
			// layer or has exactly one link. A target whose guid no longer resolves is skipped.
			if (labObj.gmeObj.layer != LayerMask.NameToLayer (KX0HrYNeb (2812))) {
				if (labObj.linkedTos.Count != 1) {
					continue;
				}
			}
			if (Lab3D.FindLabObjectByGuid (lt.guid) == null) {
				continue;
			}
			gmeLink = Lab3D.FindLabObjectByGuid (lt.guid).gmeObj;
			labObj.gmeObj.transform.position = new Vector3 (labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLink.transform.position.z);
		}
		// Refreshes the menu anchor here too, since the position may have just changed.
		labObj.labMenu.screen2DCenterPosition = gmeScreen2DCenter.transform.position;
	}
}
