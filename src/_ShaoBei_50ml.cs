/*
 * Sets up and drives a lab container object in a 3D scene. Awake reads a volume in mL from the
 * GameObject's name prefix and renames the object with a running counter. It then builds a
 * LabObjectChem with position, rotation and velocity limits, link properties and a menu, and adds
 * it to Lab3D.labObjs. Start, which Unity runs after Awake, fills the labRongQi shape,
 * height-to-volume and tilt tables, sets the capacity and caches the particle systems. Each frame,
 * Update handles rod alignment while isTalmeRel is set, menu states, drawing of contents, the mass
 * total, rigidbody and shadow state, and link updates; LateUpdate then adjusts the particle
 * systems.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System;
using DG.Tweening;

public class _ShaoBei_50ml : MonoBehaviour {

	//------shaobei------------
	GameObject gmeObjMain;//shaobei的本地引用
	GameObject gmeBody;//shaobei模型中带有材质部分
	GameObject gmeScreen2DCenter;//用来显示控件的位置
	GameObject gmeTextNoraml;//用来显示shaoBei的对象
	GameObject gmePointText;//提示文字应该放在这里
	float initMeshScale;//记录根据shaoBei大小而初始缩小的
	float initOtherScale;//记录和shaBoiBeii有关但不随之缩放的
	GameObject gmeTalmeRelPoint;
	//------气体-------
	GameObject gmeLiquidMesh;//液体的网格
	GameObject gmeGasMesh;
	GameObject gmeSolidMesh;
	GameObject gmeSolidMeshFenMo;
	/// <summary>
	/// Ten slots, filled in Awake from children named "KeLiMesh0" through "KeLiMesh9" and passed by
	/// ref to DrawAll each frame.
	/// </summary>
	GameObject[] gmeSolidMeshKeLi;
	GameObject gmePSQiPaoTypeA;
	GameObject gmePSQiPaoTypeB;
	/// <summary>
	/// Assigned outside this class; Start calls Stop on it and Update passes it to DrawZhengQi, so
	/// it has to be set before Start runs.
	/// </summary>
	public ParticleSystem psParticleSteam;
	//------沉淀搅拌------
	GameObject gmePSChenDianTypeA;
	GameObject gmePSChenDianTypeB;

	LabObjectChem labObj;
	string mlType;//容积(mL)
	/// <summary>
	/// Overwritten in Awake for each volume (0.02 for 50 mL up to 0.0425 for 500 mL), then used to
	/// pull the X and Z position limits in from the desktop edges.
	/// </summary>
	float halfR = 0.025f;
	string hint1;
	GameObject boLiBangYL;
	bool needMove;//当应该表现动画时为true
	bool isMoving;//物体正在被搬动

	#region 更新一些东西
	/// <summary>
	/// Runs before Start. It looks up child objects by name prefix, derives mlType and the
	/// per-volume constants, and builds and registers labObj so that Start and Update find it
	/// ready.
	/// </summary>
	void Awake()
	{
		gmeObjMain = gameObject;
		gmeBody = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, "Body");
		gmeScreen2DCenter = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, "ScreenCenter");
		gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith (this.gameObject, "PSQiPaoA");
		gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith (this.gameObject, "PSQiPaoB");
		gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith (this.gameObject, "PSChenDianA");
		gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith (this.gameObject, "PSChenDianB");
		gmePointText = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, "PointText");//子节点中必须有个PointText的物体

		// If none of these prefixes match, mlType stays null and the name is left unchanged. The
		// switch below then falls to its default log, and halfR keeps its field value.
		if (gmeObjMain.name.StartsWith ("ShaoBei_50ml")) {
			mlType = "50";
			gmeObjMain.name = "shaobei50_" + (Lab3D.ObjNameNO++);
		} else if (gmeObjMain.name.StartsWith ("ShaoBei_100ml")) {
			mlType = "100";
			gmeObjMain.name = "shaobei100_" + (Lab3D.ObjNameNO++);
		} else if (gmeObjMain.name.StartsWith ("ShaoBei_150ml")) {
			mlType = "150";
			gmeObjMain.name = "shaobei150_" + (Lab3D.ObjNameNO++);
		} else if (gmeObjMain.name.StartsWith ("ShaoBei_200ml")) {
			mlType = "200";
			gmeObjMain.name = "shaobei200_" + (Lab3D.ObjNameNO++);
		} else if (gmeObjMain.name.StartsWith ("ShaoBei_250ml")) {
			mlType = "250";
			gmeObjMain.name = "shaobei250_" + (Lab3D.ObjNameNO++);
		} else if (gmeObjMain.name.StartsWith ("ShaoBei_500ml")) {
			mlType = "500";
			gmeObjMain.name = "shaobei500_" + (Lab3D.ObjNameNO++);
		}

		// Both factors are the body's X scale relative to a reference scale. A body scale of 0.513
		// gives initOtherScale 1 and initMeshScale 1.71; a scale of 0.3 gives initMeshScale 1 and
		// initOtherScale about 0.585.
		initMeshScale = gmeBody.transform.localScale.x / 0.3f;
		initOtherScale = gmeBody.transform.localScale.x / 0.513f;

		gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, "QiTiMesh");
		gmeGasMesh =Lab3D.GetChildGameObjectStartsWith (gmeObjMain, "QiTiQiPao");
		gmeSolidMesh =Lab3D.GetChildGameObjectStartsWith (gmeObjMain, "KeliMesh");
		gmeSolidMeshFenMo=Lab3D.GetChildGameObjectStartsWith(gmeObjMain,"fenMoMesh");
		gmeSolidMeshKeLi = new GameObject[10];
		for (int i = 0; i < 10; i++) {
			gmeSolidMeshKeLi [i] = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, "KeLiMesh" + i);
		}

		// chemContainer gets a back-reference to its owning lab object, so container code can
		// reach the object.
		labObj = new LabObjectChem ();
		labObj.gmeObj = gmeObjMain;
		labObj.name = gmeObjMain.name;
		labObj.showName = "烧杯" + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		labObj.chemContainer.labObj = labObj;

		switch (mlType) {
		case "50":
			labObj.prefabName = "shaobei50";
			labObj.type = "45";
			halfR = 0.02f;
			break;
		case "100":
			labObj.prefabName = "shaobei100";
			labObj.type = "shaobei_100ml";
			halfR = 0.025f;
			break;
		case "150":
			labObj.prefabName = "shaobei150";
			labObj.type = "shaobei_150ml";
			halfR = 0.03f;
			break;
		case "200":
			labObj.prefabName = "shaobei200";
			labObj.type = "shaobei_200ml";
			halfR = 0.0325f;
			break;
		case "250":
			labObj.prefabName = "shaobei250";
			labObj.type = "shaobei_250ml";
			halfR = 0.035f;
			break;
		case "500":
			labObj.prefabName = "shaobei500";
			labObj.type = "shaobei_500ml";
			halfR = 0.0425f;
			break;
		default:
			Debug.LogError ("shaobei: unknown volume");
			break;
		}

		// Records the spawn transform on the lab object before any clamping or link updates move
		// it.
		labObj.position0 = transform.position;
		labObj.eulerAngles0 = transform.eulerAngles;
		labObj.scale0 = transform.localScale;
		labObj.isCastShadows = true;
		labObj.isSeparateXZ = true;

		// The rigidbody settings are copied here so that Start can write them back and Update can
		// restore them after a drag or pour frees them.
		Rigidbody rig = labObj.gmeObj.GetComponent<Rigidbody> ();
		if (rig != null) {
			labObj.isRigidbody = true;
			labObj.isUseGravity = rig.useGravity;
			labObj.isKinematic = rig.isKinematic;
			labObj.mass = rig.mass;
		} else {
			labObj.isRigidbody = false;
			labObj.isUseGravity = false;
			labObj.isKinematic = false;
			labObj.mass = 1f;
		}

		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// The desktop box is shrunk by halfR on X and Z only, with Y left at the desktop bounds.
		// With desktopMin.x = -0.5 and a 100 mL halfR of 0.025, the lowest allowed X is -0.475.
		labObj.limitMinPosition = new Vector3 (Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
		labObj.limitMaxPosition = new Vector3 (Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
		// X and Y rotation are marked fixed and Z is unrestricted, with the minimum Euler angles
		// set to zero.
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles = new Vector3 (0f, 0f, 0f);
		// X and Z velocity are marked fixed, and Y is bounded by the interval from -10 to 0 given
		// by the min and max vectors.
		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinVelocity =new Vector3( 0f, -10f, 0f);
		labObj.limitMaxVelocity =new Vector3( 0f, 0f, 0f);

		// Five link-to properties are added (com, cog, yre, cob, tcb), all anchored on the "Body"
		// child. Their positions are overwritten with the object's world position by
		// UpdateLinkToPropertys.
		Lab3D.LinkToProperty ltp = new Lab3D.LinkToProperty ();
		ltp.linkType = "com";
		ltp.linkNameSW = "Body";
		ltp.position = new Vector3 (0f, 0f, 0f);
		ltp.xRevType = Lab3D.RevType.DingDian;
		ltp.rangeMin.x = 0;
		ltp.yRevType = Lab3D.RevType.DingDian;
		ltp.rangeMin.y = 0;
		ltp.zRevType = Lab3D.RevType.DingDian;
		ltp.rangeMin.z = 0;
		labObj.linkToPropertys.Add (ltp);

		ltp = new Lab3D.LinkToProperty ();
		ltp.linkType = "cog";
		ltp.linkNameSW = "Body";
		ltp.position = new Vector3 (0f, 0f, 0f);
		ltp.yRevType = Lab3D.RevType.DingDian;
		ltp.ryRevType = 1;
		ltp.rangeMin.y = 0;
		// Only the 100 mL size uses 0.02 for ry; every other size uses 0.01.
		if (mlType == "100") {
			ltp.ry = 0.02f;
		} else {
			ltp.ry = 0.01f;
		}
		labObj.linkToPropertys.Add (ltp);

		ltp = new Lab3D.LinkToProperty ();
		ltp.linkType = "yre";
		ltp.linkNameSW = "Body";
		ltp.position = new Vector3 (0f, 0f, 0f);
		ltp.yRevType = Lab3D.RevType.DingDian;
		ltp.rangeMin.y = 0;
		labObj.linkToPropertys.Add (ltp);

		ltp = new Lab3D.LinkToProperty ();
		ltp.linkType = "cob";
		ltp.linkNameSW = "Body";
		ltp.position = new Vector3 (0f, 0f, 0f);
		ltp.yRevType = Lab3D.RevType.DingDian;
		ltp.rangeMin.y = 0;
		labObj.linkToPropertys.Add (ltp);

		ltp = new Lab3D.LinkToProperty ();
		ltp.linkType = "tcb";
		ltp.linkNameSW = "Body";
		ltp.xRevType = Lab3D.RevType.DingDian;
		ltp.rangeMin.x = 0;
		ltp.yRevType = Lab3D.RevType.DingDian;
		ltp.rangeMin.y = 0;
		ltp.zRevType = Lab3D.RevType.DingDian;
		ltp.rangeMin.z = 0;
		labObj.linkToPropertys.Add (ltp);

		Lab3D.AddTCBoxA (labObj, "Body");
		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu ();
		// The menu offset grows with the body scale, so a body at scale 0.6 (initMeshScale 2)
		// places the menu at 60, 60.
		labObj.labMenu.menuPosition = new Vector3 (30f*initMeshScale, 30f*initMeshScale, 0f);
		// Entries 0 and 1 start enabled and entries 2 to 5 start hidden. Update rewrites entries 0
		// and 1 every frame when menu auto control is on.
		labObj.labMenu.iCount = 7;
		labObj.labMenu.strMenu = new string[7];
		labObj.labMenu.iMenuState = new int[7];
		labObj.labMenu.strMenu [0] = "添加火种";
		labObj.labMenu.iMenuState [0] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu [1] = "添加液体";
		labObj.labMenu.iMenuState [1] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu [2] = "添加固体";
		labObj.labMenu.iMenuState [2] = (int)EnumMenuState.Hide;
		labObj.labMenu.strMenu [3] = "用药匙添加";
		labObj.labMenu.iMenuState [3] = (int)EnumMenuState.Hide;
		labObj.labMenu.strMenu [4] = "装置连接";
		labObj.labMenu.iMenuState [4] = (int)EnumMenuState.Hide;
		labObj.labMenu.strMenu [5] = "开始";
		labObj.labMenu.iMenuState [5] = (int)EnumMenuState.Hide;
		labObj.settingDialogName = "ShaoBeiSetting";

		// Registration in the shared list is what lets Lab3D's lookups by GameObject or guid find
		// this object.
		Lab3D.labObjs.Add (labObj);
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
	}
		

	/// <summary>
	/// Fills the labRongQi tables from mlType and the scale factors set in Awake, wires the
	/// particle systems, then applies physics and link clamping and calls Update once so the first
	/// frame is already drawn.
	/// </summary>
	void Start()
	{
		hint1 = Lab3D.languagesDic ["点燃可燃物"];
		//------特效处理--------
		psParticleSteam.Stop();

		// Nine rows of two values, both multiplied by initMeshScale. Column 0 rises from 0.002 to
		// 0.0688 and column 1 from 0.0159 to 0.0267. CreatInitMeshShaoBei receives initMeshScale
		// and runs after the table is filled.
		labObj.labRongQi.HRCount = 9;
		labObj.labRongQi.degStep=3;
		labObj.labRongQi.HRStep=new float[labObj.labRongQi.HRCount,2];
		for (int i = 0; i < labObj.labRongQi.HRCount; i++) {
			if (i == 0) {
				labObj.labRongQi.HRStep [i, 0] = 0.002f*initMeshScale;
				labObj.labRongQi.HRStep [i, 1] = 0.0159f*initMeshScale;
			}
			if (i == 1) {
				labObj.labRongQi.HRStep [i, 0] = 0.003f*initMeshScale;
				labObj.labRongQi.HRStep [i, 1] = 0.0195f*initMeshScale;
			}
			if (i == 2) {
				labObj.labRongQi.HRStep [i, 0] = 0.004f*initMeshScale;
				labObj.labRongQi.HRStep [i, 1] = 0.0213f*initMeshScale;
			}
			if (i == 3) {
				labObj.labRongQi.HRStep [i, 0] = 0.006f*initMeshScale;
				labObj.labRongQi.HRStep [i, 1] = 0.0229f*initMeshScale;
			}
			if (i == 4) {
				labObj.labRongQi.HRStep [i, 0] = 0.008f*initMeshScale;
				labObj.labRongQi.HRStep [i, 1] = 0.0236f*initMeshScale;
			}
			if (i == 5) {
				labObj.labRongQi.HRStep [i, 0] = 0.01f*initMeshScale;
				labObj.labRongQi.HRStep [i, 1] = 0.024f*initMeshScale;
			}
			if (i == 6) {
				labObj.labRongQi.HRStep [i, 0] = 0.056f*initMeshScale;
				labObj.labRongQi.HRStep [i, 1] = 0.0249f*initMeshScale;
			}
			if (i == 7) {
				labObj.labRongQi.HRStep [i, 0] = 0.064f*initMeshScale;
				labObj.labRongQi.HRStep [i, 1] = 0.026f*initMeshScale;
			}
			if (i == 8) {
				labObj.labRongQi.HRStep [i, 0] = 0.0688f*initMeshScale;
				labObj.labRongQi.HRStep [i, 1] = 0.0267f*initMeshScale;
			}
		}
		labObj.labRongQi.CreatInitMeshShaoBei (true, true, true, initMeshScale);
		// Local point scaled by initOtherScale. Update converts it to world space to search for a
		// rod and to aim the alignment move.
		labObj.labRongQi.talmeRelPoint = new Vector3 (-0.06f*initOtherScale, 0.11752f*initOtherScale, 0f);

		// Three rows pairing an angle of -90, 0 or 90 with a horizontal offset of 0.04, 0 or
		// -0.04, each scaled by initOtherScale.
		labObj.labRongQi.QDSolidCount = 3;
		labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
		for (int i = 0; i < labObj.labRongQi.QDSolidCount; i++) {
			if (i == 0) {
				labObj.labRongQi.QDSolidStep [i, 0] = -90;
				labObj.labRongQi.QDSolidStep [i, 1] = 0.04f*initOtherScale;//初始水平偏移
			}
			if (i == 1) {
				labObj.labRongQi.QDSolidStep [i, 0] = 0;
				labObj.labRongQi.QDSolidStep [i, 1] = 0f;//初始水平偏移
			}
			if(i==2){
				labObj.labRongQi.QDSolidStep [i, 0] = 90;
				labObj.labRongQi.QDSolidStep [i, 1] = -0.04f*initOtherScale;//初始水平偏移
			}
		}
		labObj.labRongQi.yBottomQD=0.002f*initMeshScale;
		// Only the first term scales with the body; the added 0.05 is constant for every size.
		labObj.labRongQi.maxHeightQD =  0.1172f*initOtherScale + 0.05f;
		labObj.labRongQi.daoGuanAxisMin = new Vector3 (0f,0.002f*initMeshScale, 0f);
		labObj.labRongQi.daoGuanAxisMax = new Vector3 (0f, 0.123f*initOtherScale, 0f);
		labObj.labRongQi.daoGuanAxisR = 0.04f*initOtherScale;

		switch (mlType) {
		case "500":
			labObj.labRongQi.HVCount = 7;
			labObj.labRongQi.HVStep=new float[labObj.labRongQi.HVCount,2];
			for(int i=0;i<labObj.labRongQi.HVCount;i++)
			{
				if(i==0)
				{
					labObj.labRongQi.HVStep [i, 0] = 0.002f*initMeshScale;
					labObj.labRongQi.HVStep [i, 1] = 0f;
				}
				if(i==1)
				{
					labObj.labRongQi.HVStep [i, 0] = 0.0262f;
					labObj.labRongQi.HVStep [i, 1] = 100f;
				}
				if(i==2)
				{
					labObj.labRongQi.HVStep [i, 0] = 0.04419f;
					labObj.labRongQi.HVStep [i, 1] = 200f;
				}
				if(i==3)
				{
					labObj.labRongQi.HVStep [i, 0] = 0.0622f;
					labObj.labRongQi.HVStep [i, 1] = 300f;
				}
				if(i==4)
				{
					labObj.labRongQi.HVStep [i, 0] = 0.0802f;
					labObj.labRongQi.HVStep [i, 1] = 400f;
				}
				if(i==5)
				{
					labObj.labRongQi.HVStep [i, 0] = 0.0982f;
					labObj.labRongQi.HVStep [i, 1] = 500f;
				}
				if(i==6)
				{
					labObj.labRongQi.HVStep [i, 0] = 0.1172f;
					labObj.labRongQi.HVStep [i, 1] = 650f;
				}
			}
			break;
		case "250":
			labObj.labRongQi.HVCount = 4;
			labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
			for(int i=0;i<labObj.labRongQi.HVCount;i++)
			{
				if(i==0)
				{
					labObj.labRongQi.HVStep [i, 0] = 0.002f*initMeshScale;
					labObj.labRongQi.HVStep [i, 1] = 0f;
				}
				if(i==1)
				{
					labObj.labRongQi.HVStep [i, 0] = 0.0216f;
					labObj.labRongQi.HVStep [i, 1] = 50f;
				}
				if(i==2)
				{
					labObj.labRongQi.HVStep [i, 0] = 0.0789f;
					labObj.labRongQi.HVStep [i, 1] = 250f;
				}
				if(i==3)
				{
					// Equal to 0.1172 * initOtherScale, so the top height follows the body scale
					// while rows 1 and 2 stay fixed.
					labObj.labRongQi.HVStep [i, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
					labObj.labRongQi.HVStep [i, 1] = 310f;
				}
			}
			break;
		case "200":
			labObj.labRongQi.HVCount = 4;
			labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
			for(int i=0;i<labObj.labRongQi.HVCount;i++)
			{
				if(i==0)
				{
					labObj.labRongQi.HVStep [i, 0] = 0.002f*initMeshScale;
					labObj.labRongQi.HVStep [i, 1] = 0f;
				}
				if(i==1)
				{
					labObj.labRongQi.HVStep [i, 0] = 0.01937f;
					labObj.labRongQi.HVStep [i, 1] = 40f;
				}
				if(i==2)
				{
					labObj.labRongQi.HVStep [i, 0] = 0.0724f;
					labObj.labRongQi.HVStep [i, 1] = 200f;
				}
				if(i==3)
				{
					labObj.labRongQi.HVStep [i, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
					labObj.labRongQi.HVStep [i, 1] = 250f;
				}
			}
			break;
		case "150":
			labObj.labRongQi.HVCount = 4;
			labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
			for(int i=0;i<labObj.labRongQi.HVCount;i++)
			{
				if(i==0)
				{
					labObj.labRongQi.HVStep [i, 0] = 0.002f*initMeshScale;
					labObj.labRongQi.HVStep [i, 1] = 0f;
				}
				if(i==1)
				{
					labObj.labRongQi.HVStep [i, 0] = 0.01882f;
					labObj.labRongQi.HVStep [i, 1] = 30f;
				}
				if(i==2)
				{
					labObj.labRongQi.HVStep [i, 0] = 0.06692f;
					labObj.labRongQi.HVStep [i, 1] = 150f;
				}
				if(i==3)
				{
					labObj.labRongQi.HVStep [i, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
					labObj.labRongQi.HVStep [i, 1] = 185f;
				}
			}
			break;
		case "100":
			labObj.labRongQi.HVCount = 4;
			labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
			for(int i=0;i<labObj.labRongQi.HVCount;i++)
			{
				if(i==0)
				{
					labObj.labRongQi.HVStep [i, 0] = 0.002f*initMeshScale;
					labObj.labRongQi.HVStep [i, 1] = 0f;
				}
				if(i==1)
				{
					labObj.labRongQi.HVStep [i, 0] = 0.01475f;
					labObj.labRongQi.HVStep [i, 1] = 20f;
				}
				if(i==2)
				{
					labObj.labRongQi.HVStep [i, 0] = 0.05693f;
					labObj.labRongQi.HVStep [i, 1] = 100f;
				}
				if(i==3)
				{
					labObj.labRongQi.HVStep [i, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
					labObj.labRongQi.HVStep [i, 1] = 125f;
				}
			}
			break;
		case "50":
			labObj.labRongQi.HVCount = 4;
			labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
			for(int i=0;i<labObj.labRongQi.HVCount;i++)
			{
				if(i==0)
				{
					labObj.labRongQi.HVStep [i, 0] = 0.002f*initMeshScale;
					labObj.labRongQi.HVStep [i, 1] = 0f;
				}
				if(i==1)
				{
					labObj.labRongQi.HVStep [i, 0] = 0.0126f;
					labObj.labRongQi.HVStep [i, 1] = 10f;
				}
				if(i==2)
				{
					labObj.labRongQi.HVStep [i, 0] = 0.04881f;
					labObj.labRongQi.HVStep [i, 1] = 50f;
				}
				if(i==3)
				{
					labObj.labRongQi.HVStep [i, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
					labObj.labRongQi.HVStep [i, 1] = 70f;
				}
			}
			break;
		default:
			Debug.LogError ("shaobei: unknown volume in Start");
			break;
		}

		// Eight rows whose angle falls from 90 to 15. Column 1 scales a reference mL value by
		// mlType/500; for 100 mL, row 3 gives 250 * 100 / 500 = 50. Column 2 is zero in every row.
		labObj.labRongQi.QDCount = 8;
		labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
		for(int i=0;i<labObj.labRongQi.QDCount;i++)
		{
			if(i==0)
			{
				labObj.labRongQi.QDStep [i, 0] = 90;//角度
				labObj.labRongQi.QDStep [i, 1] = 0f;
				labObj.labRongQi.QDStep [i, 2] = 0f;
			}
			if(i==1)
			{
				labObj.labRongQi.QDStep [i, 0] = 70f;
				labObj.labRongQi.QDStep [i, 1] = 20f*float.Parse(mlType) / 500f;
				labObj.labRongQi.QDStep [i, 2] = 0f;
			}
			if(i==2)
			{
				labObj.labRongQi.QDStep [i, 0] = 60;
				labObj.labRongQi.QDStep [i, 1] = 100f*float.Parse(mlType)/500f;
				labObj.labRongQi.QDStep [i, 2] = 0f;
			}
			if(i==3)
			{
				labObj.labRongQi.QDStep [i, 0] = 50;//角度
				labObj.labRongQi.QDStep [i, 1] = 250f*float.Parse(mlType)/500f;
				labObj.labRongQi.QDStep [i, 2] = 0f;
			}
			if(i==4)
			{
				labObj.labRongQi.QDStep [i, 0] = 40;
				labObj.labRongQi.QDStep [i, 1] = 350f*float.Parse(mlType)/500f;
				labObj.labRongQi.QDStep [i, 2] = 0f;
			}
			if(i==5)
			{
				labObj.labRongQi.QDStep [i, 0] = 30;
				labObj.labRongQi.QDStep [i, 1] = 400f*float.Parse(mlType) / 500f;
				labObj.labRongQi.QDStep [i, 2] = 0f;
			}
			if(i==6)
			{
				labObj.labRongQi.QDStep [i, 0] = 20f;//角度
				labObj.labRongQi.QDStep [i, 1] = 500f*float.Parse(mlType)/500f;
				labObj.labRongQi.QDStep [i, 2] = 0f;
			}
			if(i==7)
			{
				labObj.labRongQi.QDStep [i, 0] = 15f;
				labObj.labRongQi.QDStep [i, 1] = 650f*float.Parse(mlType) / 500f;
				labObj.labRongQi.QDStep [i, 2] = 0f;
			}
		}
		// Reads the mL value of the last HVStep row, so HVStep has to be filled above. A 250 mL
		// object gives 310 mL, that is 3.1e-4 m^3, and initGasDX runs after fMaxV is set.
		labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep [labObj.labRongQi.HVCount - 1, 1] * 1e-6f;//mL换算成m^3
		LabRongQi.initGasDX (labObj.chemContainer);

		labObj.labRongQi.psSolidQiPaoPosition = new Vector3 (0f, 0.005f, 0f);
		labObj.labRongQi.psLiquidQiPaoPosition = new Vector3 (0f, 0.005f, 0f);
		labObj.labRongQi.psChenDianTypeAPosition = new Vector3 (0f, 0.05f, 0f);
		labObj.labRongQi.psChenDianTypeBPosition = new Vector3 (0f, 0.05f, 0f);

		// Each effect child needs a ParticleSystem. Its emission and shape modules are cached on
		// labRongQi for the draw calls, and it starts stopped.
		labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
		labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
		labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
		labObj.labRongQi.psSolidQiPao.Stop ();

		labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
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

		// Writes the settings captured in Awake back to the Rigidbody.
		if (labObj.isRigidbody) {
			labObj.gmeObj.GetComponent<Rigidbody> ().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = labObj.isKinematic;
		}
		// Clamps to the limits set in Awake, then calls Update directly so the contents are drawn
		// before the first regular frame.
		Lab3D.FixPosition (labObj);
		Lab3D.FixVelocity (labObj);
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
		Update ();
	}

	#endregion 更新一些东西

	#region 每帧执行的更新
	/// <summary>
	/// Runs after every Update of the frame, so each particle system is corrected against the
	/// position and contents just computed. The last argument is 0 for both bubble systems and 1 or
	/// 2 for the two precipitate systems.
	/// </summary>
	void LateUpdate()
	{
		LabRongQi.PSXiuZheng (labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
		LabRongQi.PSXiuZheng (labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
		LabRongQi.PSXiuZheng (labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
		LabRongQi.PSXiuZheng (labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
	}
	/// <summary>
	/// The per-frame order is rod alignment, menu states, drawing and pour handling, mass, physics
	/// and shadow state, then link updates and clamping.
	/// </summary>
	void Update () {
		// isMoving is true only during the 0.5 s alignment tween, whose OnComplete clears it.
		// During that time the object is moved to layerName[1], and in VR the ShowLine target is
		// cleared.
		if (isMoving == true) {
			this.gameObject.layer = LayerMask.NameToLayer (Lab3D.layerName[1]);
			if (CameraMain_S.IsVR) {
				ShowLine.UseObj = null;
			}
		}
		#region move obj
		// Alignment runs only while isTalmeRel is set and the container holds liquid. Otherwise
		// the else branch clears the rod and re-arms needMove.
		if (labObj.labRongQi.isTalmeRel && labObj.chemContainer.all_yeti_tiji > 0f) {
			Vector3 talmeRelPosition = labObj.gmeObj.transform.TransformPoint (labObj.labRongQi.talmeRelPoint);
			// Takes the first collider named exactly "BoLiBang" within 0.01 of the world-space
			// talmeRel point.
			Collider[] hitColliders =Physics.OverlapSphere(talmeRelPosition,0.01f);
			boLiBangYL = null;
			for (int i = 0; i < hitColliders.Length; i++) {
				if (hitColliders [i].gameObject.name == "BoLiBang") {
					boLiBangYL = hitColliders [i].gameObject;
					break;
				}
			}
			if (boLiBangYL != null) {
				// Requires the rod's local X angle above 270, this object on layerName[3], and no
				// mouse action in progress.
				if (boLiBangYL.transform.localEulerAngles.x > 270f
					&& this.gameObject.layer == LayerMask.NameToLayer (Lab3D.layerName[3])
					&& Lab3D.mouseState == MouseState.None) {
					// Tweens at most once per pour, since needMove is cleared here and only reset
					// when pouring stops. The target moves the object so the talmeRel point lands
					// at the rod plus (-0.007, 0.05, 0). With the rod at (0,1,0), the point at
					// (0.1,1.2,0) and the object at (0,1.1,0), the target is (-0.107,0.95,0).
					if (!DOTween.IsTweening (this.transform) && needMove) {
						isMoving = true;
						DG.Tweening.ShortcutExtensions.DOMove (this.transform, boLiBangYL.transform.position + new Vector3 (-0.007f, 0.05f, 0f)
							- talmeRelPosition + this.transform.position, 0.5f, false).OnComplete (() => {
							isMoving = false;
						});
						needMove = false;
					} else {
						this.gameObject.transform.position = boLiBangYL.transform.position +new Vector3(-0.007f,0.05f,0f)
							- talmeRelPosition + transform.position;
					}
				}
			} else {
				// With no rod nearby, a 0.5 ray is cast straight down from the talmeRel point and
				// only hits colliders on layerName[8].
				Ray ray = new Ray (talmeRelPosition, Vector3.down);
				RaycastHit hit;
				int layerMask = 1 << LayerMask.NameToLayer (Lab3D.layerName[8]);
				if (Physics.Raycast (ray, out hit, 0.5f, layerMask)) {
					// The hit collider is resolved to its root GameObject and then to the
					// registered lab object. The cast returns null when that object is not a
					// LabObjectChem.
					LabObjectChem xpObj = Lab3D.FindLabObjectByGameObject (Lab3D.GetRootGameObjectFormChild (hit.collider.gameObject, 1)) as LabObjectChem;
					// For a "ShaoBeiDengChaoGuan" hit, the object linked at "BottomCenterEnd" is
					// found through linkedBys. If it carries a _LvZhi_S without a rod while
					// gmeLiuShui is active, hint1 is shown.
					if (xpObj != null && xpObj.name.StartsWith ("ShaoBeiDengChaoGuan") && xpObj.linkedBys.Count > 0) {
						LabObjectChem linkedByObj = null;
						foreach (Lab3D.LinkedBy lb in xpObj.linkedBys) {
							if (lb.linkByNameSW == "BottomCenterEnd") {
								linkedByObj = Lab3D.FindLabObjectByGuid (lb.linkByGuid) as LabObjectChem;
								break;
							}
						}
						if (linkedByObj != null) {
							_LvZhi_S lvZhi = linkedByObj.gmeObj.transform.GetComponent<_LvZhi_S> ();
							if (lvZhi != null && !lvZhi.isHaveBoLiBang && labObj.gmeLiuShui.activeInHierarchy) {
								// Reuses an existing "Message" child of CanvasMain, or
								// instantiates the "UI/Message" resource under CanvasMain if there
								// is none.
								GameObject gmeMessage = Lab3D.GetChildGameObjectByName (GameObject.Find ("CanvasMain"), "Message");
								if (gmeMessage == null) {
									gmeMessage = GameObject.Instantiate (Resources.Load ("UI/Message")) as GameObject;
									gmeMessage.transform.SetParent (GameObject.Find ("CanvasMain").transform);
								}
								gmeMessage.GetComponent<_Message_S> ().ShowMessage (hint1, 0);
							}
						}
					} else if (xpObj != null && xpObj.name.StartsWith ("BottomCenterEnd")) {
						_LvZhi_S lvZhi = xpObj.gmeObj.transform.GetComponent<_LvZhi_S> ();
						if (lvZhi != null && !lvZhi.isHaveBoLiBang && labObj.gmeLiuShui.activeInHierarchy) {
							GameObject gmeMessage = Lab3D.GetChildGameObjectByName (GameObject.Find ("CanvasMain"), "Message");
							if (gmeMessage == null) {
								gmeMessage = GameObject.Instantiate (Resources.Load ("UI/Message")) as GameObject;
								gmeMessage.transform.SetParent (GameObject.Find ("CanvasMain").transform);
							}
							gmeMessage.GetComponent<_Message_S> ().ShowMessage (hint1, 0);
						}
					}
				}
			}
		} else {
			boLiBangYL = null;
			needMove = true;
		}
		#endregion

		labObj.chemContainer.isMiFeng = false;
		// Hidden entries are never changed. Entry 0 is re-enabled each frame and then set to 0
		// while pouring, while isDaoZhi is set, or while anything is linked to this object. Entry
		// 1 is enabled only while isDaoZhi or isTalmeRel is set.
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
			if (labObj.labMenu.iMenuState [1] != (int)EnumMenuState.Hide) {
				labObj.labMenu.iMenuState [1] = LabMenu.MENU_STATE_ENABLE;
				if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel) {
					labObj.labMenu.iMenuState [1] = 0;
				}
			}
		}

		// Meshes are passed by ref, so the draw calls can replace the referenced objects held in
		// these fields.
		labObj.labRongQi.DrawAll (labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
		labObj.labRongQi.DrawQiPao (labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
		labObj.labRongQi.DrawChenDian (labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
		if (!labObj.chemContainer.isMiFeng) {
			labObj.labRongQi.DrawZhengQi (psParticleSteam);
		}
		// Pour and overflow handling run after drawing, on the same frame's container state.
		labObj.labRongQi.DealTalmeRel (labObj, 0f);
		labObj.labRongQi.DealYiChu (labObj);

		// The total starts from the rigidbody mass, adds all_zhi_liang * 0.001, subtracts
		// all_fuli, then adds each linked-by object's mass. For rig 0.1, zhi_liang 50 and fuli
		// 0.01, the total before links is 0.14.
		labObj.mass = 0f;
		Rigidbody rig = labObj.gmeObj.GetComponent<Rigidbody> ();
		if (rig != null) {
			labObj.mass = rig.mass;
		}
		labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
		foreach (Lab3D.LinkedBy lb in labObj.linkedBys) {
			LabObject linkedByObj = Lab3D.FindLabObjectByGuid (lb.linkByGuid);
			// While the mouse is down, a linked object on layerName[3] is left out of the sum.
			if (Lab3D.mouseState == MouseState.MouseDown && linkedByObj.gmeObj.layer == LayerMask.NameToLayer (Lab3D.layerName[3])) {
				continue;
			}
			labObj.mass += linkedByObj.mass;
		}

		if (gmeTextNoraml != null) {
			gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint (gmePointText.transform.position);
		}

		// While the object is dragged (layerName[3] with the mouse down) or pouring, gravity is
		// turned off and the body is put to sleep with zero velocity. Otherwise the stored
		// settings are restored and only the vertical speed is kept.
		if ((gmeObjMain.layer == LayerMask.NameToLayer (Lab3D.layerName[3]) && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel) {
			if (rig != null) {
				rig.useGravity = false;
				rig.isKinematic = false;
				rig.Sleep ();
				rig.velocity =new Vector3(0f,0f,0f);
			}
			if (Lab3D.isMouseCtrlButton == false && gmeTextNoraml != null) {
				Destroy (gmeTextNoraml);
			}
		} else {
			if (rig != null) {
				rig.useGravity = labObj.isUseGravity;
				rig.isKinematic = labObj.isKinematic;
				rig.WakeUp ();
				rig.velocity = new Vector3 (0f, rig.velocity.y, 0f);
			}
		}

		// Shadows are on when the global flag is set or the object is on layerName[3], and off in
		// every other case.
		if (Lab3D.isAlwaysShowShadow) {
			gmeBody.GetComponent<Renderer> ().shadowCastingMode = ShadowCastingMode.On;
		} else if (gmeObjMain.layer == LayerMask.NameToLayer (Lab3D.layerName[3])) {
			gmeBody.GetComponent<Renderer> ().shadowCastingMode = ShadowCastingMode.On;
		} else {
			gmeBody.GetComponent<Renderer> ().shadowCastingMode = ShadowCastingMode.Off;
		}

		// While pouring or while isZhenDang is set, all link-by properties are disabled, along
		// with every link-to property whose type isn't "dound". None of the five added in Awake
		// has that type. Otherwise all of them are re-enabled.
		if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang) {
			foreach (Lab3D.LinkByProperty lbp in labObj.linkByPropertys) {
				lbp.isEnable = false;
			}
			foreach (Lab3D.LinkToProperty ltp in labObj.linkToPropertys) {
				if (ltp.linkType != "dound") {
					ltp.isEnable = false;
				}
			}
		} else {
			foreach (Lab3D.LinkByProperty lbp in labObj.linkByPropertys) {
				lbp.isEnable = true;
			}
			foreach (Lab3D.LinkToProperty ltp in labObj.linkToPropertys) {
				ltp.isEnable = true;
			}
		}
		// Properties are refreshed, links applied and the position clamped, then the properties
		// are refreshed again so they hold the clamped position.
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
		Lab3D.UpdateLinkTos (labObj);
		UpdateTransFormForLink ();
		Lab3D.FixPosition (labObj);
		Lab3D.FixVelocity (labObj);
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
		labObj.labMenu.screen2DCenterPosition = gmeScreen2DCenter.transform.position;
	}


	public void UpdateLinkByPropertys()
	{

	}
	/// <summary>
	/// Moves every link-to property onto the object's current world position, whatever linkType it
	/// has.
	/// </summary>
	public void UpdateLinkToPropertys()
	{
		foreach (Lab3D.LinkToProperty ltp in labObj.linkToPropertys) {
			ltp.position = labObj.gmeObj.transform.position;
		}
	}

	//处理非工作模式下元素之间的动态关系
	public void UpdateTransFormForLink()
	{
		// Link-following is skipped while the object itself is being dragged, so the drag controls
		// the position.
		if (gmeObjMain.layer == LayerMask.NameToLayer (Lab3D.layerName[3]) && Lab3D.mouseState == MouseState.MouseDown) {
			return;
		}
		foreach (Lab3D.LinkedTo lt in labObj.linkedTos) {
			// A non-"dound" link outside a pour makes the body kinematic and places it at the
			// linking property's position plus the stored relative offset. The object needs a
			// Rigidbody for this step.
			if (lt.linkType != "dound" && !labObj.labRongQi.isTalmeRel) {
				labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = true;
				labObj.gmeObj.transform.position = lt.linkByProperty.position + lt.relativePosition;
				continue;
			}
			// Otherwise, when the object is on layerName[3] or has exactly one link, only its Z is
			// copied from the linked object.
			if (labObj.gmeObj.layer == LayerMask.NameToLayer (Lab3D.layerName[3]) || labObj.linkedTos.Count == 1) {
				if (Lab3D.FindLabObjectByGuid (lt.guid) != null) {
					GameObject gmeChild = Lab3D.FindLabObjectByGuid (lt.guid).gmeObj;
					labObj.gmeObj.transform.position = new Vector3 (labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y,
						gmeChild.transform.position.z);
				}
			}
		}
		labObj.labMenu.screen2DCenterPosition = gmeScreen2DCenter.transform.position;
	}
	/// <summary>
	/// Clears isMoving, the same reset that the alignment tween's OnComplete performs.
	/// </summary>
	void oe(){
		isMoving=false;
	}
	#endregion 每帧执行的更新

}
