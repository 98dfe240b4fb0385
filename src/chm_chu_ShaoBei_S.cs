/*
 * Sets up and runs a beaker of one of six capacities in the 3D lab scene. Awake reads the capacity
 * from the object's name prefix and builds a LabObjectChem with movement limits, a seven-entry
 * menu and link properties for the Sheet, JuanZhou and WhiteMouse types. It then renames the
 * object and registers it in Lab3D.labObjs. Start fills the labRongQi lookup tables for that
 * capacity, wires the particle systems and builds the meshes. Each Update picks pour, inverted or
 * normal handling, syncs the Rigidbody and link positions, redraws the contents and corrects mass
 * for attached objects; LateUpdate then adjusts particle placement.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// All per-instance state lives in labObj, which Awake creates and every later method reads. Once
/// the object has been renamed, mlType is the only record of its capacity.
/// </summary>
public class chm_chu_ShaoBei_S : MonoBehaviour
{
	/// <summary>
	/// Same object as gameObject, cached in Awake for child lookups, naming and the layer check in
	/// Update.
	/// </summary>
	private GameObject gmeObjMain;
	private GameObject gmeBody; //物体主体
	private GameObject gmeScreen2DCenter; //菜单中心
	private GameObject gmeTextNoraml; //显示的名称
	private GameObject gmePointText; //显示的名称坐标
	/// <summary>
	/// Ratio of the body's x scale to 0.3, so a body scaled 0.6 gives 2. It multiplies the whole
	/// HRStep table, the menu offset and the mesh creation in Start.
	/// </summary>
	private float initMeshScale; //基础初始体积,调整实验比例用
	/// <summary>
	/// Ratio of the body's x scale to 0.513, so a body at 0.513 gives 1. It scales talmeRelPoint,
	/// QDSolidStep, the daoGuan axis and maxHeightQD.
	/// </summary>
	private float initOtherScale; //基础初始体积,调整实验比例用
	
	private GameObject gmeTalmeRelPoint; //倾倒坐标
	
	private GameObject gmeLiquidMesh;
	private GameObject gmeGasMesh;
	private GameObject gmeSolidMesh;
	private GameObject gmeSolidMeshFenMo;
	/// <summary>
	/// Ten children found by the prefixes solidMeshKeLi0 through solidMeshKeLi9, passed by ref to
	/// DrawAll every frame.
	/// </summary>
	private GameObject[] gmeSolidMeshKeLi;
	
	private GameObject gmePSQiPaoTypeA;
	private GameObject gmePSQiPaoTypeB;
	/// <summary>
	/// Public and never assigned in this class, so it must be set on the component before Start,
	/// which calls Stop on it and hands it to DrawZhengQi each frame.
	/// </summary>
	public ParticleSystem psParticleSteam;
	private GameObject gmePSChenDianTypeA;
	private GameObject gmePSChenDianTypeB;
	
	private LabObjectChem labObj;
	/// <summary>
	/// Capacity as text: "50", "100", "200", "500", "1000" or "2000". Every per-capacity branch in
	/// Awake, Start and LateUpdate keys on this value.
	/// </summary>
	private string mlType;
	/// <summary>
	/// Inset taken off the desktop bounds on x and z, so the beaker's footprint stays inside them.
	/// </summary>
	private float halfR;
	/// <summary>
	/// Added back to labObj.mass at the start of each mass pass in Update and then refilled, so the
	/// deduction never compounds across frames.
	/// </summary>
	private float linkedMassSub; //已扣除的链接物体质量
	
	//初始化
	[MethodImpl(MethodImplOptions.NoInlining)]
	void Awake ()
	{
		gmeObjMain = gameObject;

		// The body child is required, because both scale factors below read its localScale.
		gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain,"body");

		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain,"solidMesh");
		gmeLiquidMesh=Lab3D.GetChildGameObjectStartsWith(gmeObjMain,"liquidMesh");
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "gasMesh");	
		gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "solidMeshFenMo");
		
		
		gmeSolidMeshKeLi = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			// Builds the child names from the loop index, from solidMeshKeLi0 to solidMeshKeLi9.
			gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "solidMeshKeLi" + i);
		}

		gmeScreen2DCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "screen2DCenter");
		// The particle children are searched on base.gameObject, which is the same object as
		// gmeObjMain.
		gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PSQiPaoTypeA");
		gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PSQiPaoTypeB");

		gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PSChenDianTypeA");
		gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PSChenDianTypeB");

		gmePointText = Lab3D.GetChildGameObjectStartsWith(gmeObjMain,"textP");

		// Both scale factors are read once here; later changes to the body's scale do not update
		// them.
		initMeshScale = gmeBody.transform.localScale.x / 0.3f;
		initOtherScale = gmeBody.transform.localScale.x / 0.513f;

		// Capacity comes from the name prefix. None of the six prefixes is a prefix of another, so
		// their order here does not matter. A name matching none of them leaves labObj and mlType
		// null, and the code after this chain dereferences labObj.
		if (gmeObjMain.name.StartsWith("JGP_500ml"))
		{
			labObj = new LabObjectChem();
			mlType = "500";
			labObj.prefabName = "JGP_500ml";
			// halfR insets the desktop bounds in Awake: with desktopMin.x at -0.5, the 500 ml
			// beaker's minimum x becomes -0.465.
			halfR = 0.035f;
		}

		else if (gmeObjMain.name.StartsWith("JGP_1L"))
		{
			///////////单个烧杯////////
			labObj = new LabObjectChem();		
			mlType="1000";
			labObj.prefabName="JGP_1L";
			halfR=0.0425f;
		}

		else if (gmeObjMain.name.StartsWith("JGP_2L"))
		{
			///////////单个烧杯////////
			labObj = new LabObjectChem();		
			mlType="2000";
			labObj.prefabName="JGP_2L";
			halfR=0.05f;
		}
		else if (gmeObjMain.name.StartsWith("JGP_200ml"))
		{
			///////////单个烧杯////////
			labObj = new LabObjectChem();		
			mlType="200";
			labObj.prefabName="JGP_200ml";
			halfR=0.025f;
		}
		else if (gmeObjMain.name.StartsWith("JGP_100ml"))
		{
			///////////单个烧杯////////
			labObj = new LabObjectChem();		
			mlType="100";
			labObj.prefabName="JGP_100ml";
			halfR=0.0325f;
		}
		else if (gmeObjMain.name.StartsWith("JGP_50ml"))
		{
			///////////单个烧杯////////
			labObj = new LabObjectChem();		
			mlType="50";
			labObj.prefabName="JGP_50ml";
			halfR=0.0325f;
		}

		// Renaming removes the JGP_ prefix, so the prefix cannot be tested again after this point.
		// ObjNameNO++ is a post-increment: with the counter at 4, the name ends in 4 and the
		// counter becomes 5.
		string strType = mlType;
		
		if (strType == "500")
		{

			gmeObjMain.name = "compound500ml" + Lab3D.ObjNameNO++;
		}
		else if (strType == "1000")
		{
			gmeObjMain.name = "compound1000ml" + Lab3D.ObjNameNO++;
		}
		else if (strType == "2000") {
			gmeObjMain.name = "compound2000ml" + Lab3D.ObjNameNO++;
		}else if (strType == "200") {
			gmeObjMain.name = "compound200ml" + Lab3D.ObjNameNO++;
		}else if (strType == "100") {
			gmeObjMain.name = "compound100ml" + Lab3D.ObjNameNO++;
		}else if (strType == "50") {
			gmeObjMain.name = "compound50ml" + Lab3D.ObjNameNO++;
		}

		// Read after the rename so labObj.name matches the GameObject's new name.
		labObj.name = gmeObjMain.name;
		labObj.gmeObj = gmeObjMain;
		labObj.type = "chemContainer";

		// The spawn transform is recorded as position0, eulerAngles0 and scale0.
		labObj.position0=base.transform.position;
		labObj.eulerAngles0=base.transform.eulerAngles;
		labObj.scale0=base.transform.localScale;
		// Physics flags are copied from the Rigidbody when one exists. Update writes isUseGravity
		// and isKinematic back to it every frame, so these labObj fields decide the Rigidbody's
		// settings. Without a Rigidbody the mass defaults to 1.
		if(gmeObjMain.GetComponent<Rigidbody>()!=null){
			labObj.isRigidbody=true;
			labObj.mass=gmeObjMain.GetComponent<Rigidbody>().mass;
			labObj.isKinematic=gmeObjMain.GetComponent<Rigidbody>().isKinematic;
			labObj.isUseGravity=gmeObjMain.GetComponent<Rigidbody>().useGravity;
		}else{
			labObj.isRigidbody=false;
			labObj.mass=1f;
		}
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);	
		// Only x and z shrink by halfR; y uses the desktop's own range. For example, desktopMax.x
		// of 0.5 with the 2000 beaker's halfR of 0.05 gives a maximum x of 0.45.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
		labObj.limitMaxPosition = new Vector3 (Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
		// Only a downward velocity bound of -10 on y is set here, and the maximum angular velocity
		// is zero on every axis.
		labObj.limitMinVelocity=new Vector3(0,-10,0);
		labObj.limitMaxAngleVelocity=new Vector3(0,0,0);
//限位，1为范围限位（以0为中心）；2为上下限位（即双向限位）

		labObj.limitPXType=ConstLimit.LIMIT_FIXED;
		// Position y uses LIMIT_INTERVAL between limitMinPosition and limitMaxPosition, while x
		// and z use LIMIT_FIXED; velocity follows the same pattern.
		labObj.limitPYType=ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType=ConstLimit.LIMIT_FIXED;
		
		labObj.limitVXType=ConstLimit.LIMIT_FIXED;//1为单向速度限位；2为双向速度限位
		labObj.limitVYType=ConstLimit.LIMIT_INTERVAL;
		labObj.limitVZType=ConstLimit.LIMIT_FIXED;
		
		labObj.limitEXType=ConstLimit.LIMIT_FIXED;
		labObj.limitEYType=ConstLimit.LIMIT_FIXED;
		// Rotation about z is the only axis with LIMIT_NONE. It is also the axis Update tests to
		// detect pouring and inversion.
		labObj.limitEZType=ConstLimit.LIMIT_NONE;
		
		labObj.gmeObj.name = gmeObjMain.name;
		labObj.gmeObj = gmeObjMain;
		labObj.labMenu = new LabMenu ();

		// There are seven entries, and their indices matter because Update switches iMenuState[0]
		// and iMenuState[1] at run time. Entries 2 to 6 start in state 2, and entries 0 and 1
		// start enabled.
		labObj.labMenu.strMenu = new string[7];
		labObj.labMenu.strMenu [0] = "添加药品";
		labObj.labMenu.strMenu [1] = "添加生物小人";
		labObj.labMenu.strMenu [2] = "添加卷子";
		labObj.labMenu.strMenu [3] = "试管架固定";
		labObj.labMenu.strMenu [4] = "设置";
		labObj.labMenu.strMenu [5] = "固废";
		labObj.labMenu.strMenu [6] = "倾倒";

		labObj.labMenu.iCount = 7;
		labObj.labMenu.iMenuState = new int[7];
		labObj.labMenu.iMenuState[6]=2;
		labObj.labMenu.iMenuState[5]=2;
		labObj.labMenu.iMenuState[4]=2;
		labObj.labMenu.iMenuState[3]=2;
		labObj.labMenu.iMenuState[2]=2;
		labObj.labMenu.iMenuState[1]=LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.iMenuState[0]=LabMenu.MENU_STATE_ENABLE;
		// The menu offset scales with the body: at initMeshScale 1 it is (30, 30, 0), and at 2 it
		// is (60, 60, 0).
		labObj.labMenu.menuPosition = new Vector3 (30 * initMeshScale, 30 * initMeshScale, 0);
		// labRongQi is created here so that Start, which runs after Awake, can fill its tables.
		labObj.labRongQi = new LabRongQi ();
		
		// Subtracting 1 undoes the post-increment from the rename, so the shown number equals the
		// suffix of the object's new name.
		labObj.showName = "烧杯" + (Lab3D.ObjNameNO - 1);

		labObj.settingDialogName = "DialogForChemContainerSetting";
		
 		// The three AddTCBoxA calls must come before the LinkToProperty setup, which copies each
 		// returned object's name into linkNameSW.
 		LabObject objZL = Lab3D.AddTCBoxA (labObj, "Sheet");

		LabObject objJuanZ = Lab3D.AddTCBoxA (labObj, "JuanZhou");
		LabObject objSWXR = Lab3D.AddTCBoxA (labObj, "WhiteMouse");
		
		labObj.isMenuEnable = true;
		Lab3D.labObjs.Add(labObj);

		// Each LinkByProperty pairs a linkType with a box from rangeMin to rangeMax: here x runs
		// from -0.03 to 0.03, y from 0 to 0.05 and z from -0.055 to 0.055. UpdateLinkByPropertys
		// copies the beaker's world position into it.
		Lab3D.LinkByProperty linkByProperty = new Lab3D.LinkByProperty ();
		linkByProperty.linkType = "Sheet";

		linkByProperty.rangeMin.x = -0.03f;
		linkByProperty.rangeMin.y = 0;
		linkByProperty.rangeMin.z = -0.055f;
		linkByProperty.rangeMax.x = +0.03f;
		linkByProperty.rangeMax.y = 0.05f;
		linkByProperty.rangeMax.z = +0.055f;
		labObj.linkByPropertys.Add (linkByProperty);

		Lab3D.LinkByProperty linkByProperty2 = new Lab3D.LinkByProperty ();
		linkByProperty2.linkType = "WhiteMouse";

		linkByProperty2.rangeMin.x = -0.03f;
		// WhiteMouse differs from the other two boxes only in its lower y bound, 0.0018 instead of
		// 0.
		linkByProperty2.rangeMin.y = 0.0018f;
		linkByProperty2.rangeMin.z = -0.055f;
		linkByProperty2.rangeMax.x = +0.03f;
		linkByProperty2.rangeMax.y = 0.05f;
		linkByProperty2.rangeMax.z = +0.055f;
		labObj.linkByPropertys.Add (linkByProperty2);

		Lab3D.LinkByProperty linkByProperty3 = new Lab3D.LinkByProperty ();
		linkByProperty3.linkType = "JuanZhou";

		linkByProperty3.rangeMin.x = -0.03f;
		linkByProperty3.rangeMin.y = 0;
		linkByProperty3.rangeMin.z = -0.055f;
		linkByProperty3.rangeMax.x = +0.03f;
		linkByProperty3.rangeMax.y = 0.05f;
		linkByProperty3.rangeMax.z = +0.055f;
		labObj.linkByPropertys.Add (linkByProperty3);

		// Each LinkToProperty ties one object created by AddTCBoxA back to this beaker through its
		// name in linkNameSW.
		Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty ();
		linkToProperty.linkType = "Sheet";
		linkToProperty.linkNameSW=objZL.name;
		// Starts at the origin; UpdateLinkToPropertys overwrites it with the beaker's world
		// position on frames where that method runs.
		linkToProperty.position = new Vector3 (0, 0, 0);
		
		linkToProperty.rangeMin.x = 0;
		linkToProperty.rangeMin.y = 0;
		linkToProperty.rangeMin.z = 0;
		
		// Only the Sheet link sets ry and ryRevType, and it uses DingDian on y alone. JuanZhou and
		// WhiteMouse use DingDian on all three axes.
		linkToProperty.ry = 0.02f;
		linkToProperty.ryRevType = 1;
		
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		
		labObj.linkToPropertys.Add(linkToProperty);

		Lab3D.LinkToProperty linkToProperty2 = new Lab3D.LinkToProperty ();
		linkToProperty2.linkType = "JuanZhou";
		linkToProperty2.linkNameSW = objJuanZ.name;
		linkToProperty2.position = new Vector3 (0, 0, 0);
		linkToProperty2.rangeMin.x = 0;
		linkToProperty2.rangeMin.y = 0;
		linkToProperty2.rangeMin.z = 0f;
		linkToProperty2.xRevType = Lab3D.RevType.DingDian;
		linkToProperty2.yRevType = Lab3D.RevType.DingDian;
		linkToProperty2.zRevType = Lab3D.RevType.DingDian;
		labObj.linkToPropertys.Add(linkToProperty2);


		Lab3D.LinkToProperty linkToProperty3 = new Lab3D.LinkToProperty ();
		linkToProperty3.linkType = "WhiteMouse";
		linkToProperty3.linkNameSW = objSWXR.name;
		linkToProperty3.position = new Vector3 (0, 0, 0);
		linkToProperty3.rangeMin.x = 0;
		linkToProperty3.rangeMin.y = 0;
		linkToProperty3.rangeMin.z = 0f;
		linkToProperty3.xRevType = Lab3D.RevType.DingDian;
		linkToProperty3.yRevType = Lab3D.RevType.DingDian;
		linkToProperty3.zRevType = Lab3D.RevType.DingDian;
		labObj.linkToPropertys.Add(linkToProperty3);
	}
	[MethodImpl(MethodImplOptions.NoInlining)]
	void Start ()
	{
		// Start runs after Awake, so labObj and mlType are already set. initGasDX receives
		// labObj.chemContainer before any table is built.
		LabRongQi.initGasDX (labObj.chemContainer);
		string strType = mlType;

		// Every row defaults to (90, 0, 0). Capacities that don't overwrite the rows, 1000 and
		// 2000, keep these defaults and set only talmeRelPoint.
		labObj.labRongQi.QDCount=8;

		labObj.labRongQi.QDStep =new float[labObj.labRongQi.QDCount,3];
		
		for (int i = 0; i < labObj.labRongQi.QDCount; i++)
		{
			labObj.labRongQi.QDStep [i, 0] = 90;
			labObj.labRongQi.QDStep [i, 1] = 0;
			labObj.labRongQi.QDStep[i, 2] = 0;
		}
		
		// The 500, 200, 100 and 50 branches run the same code, scaling column 1 by capacity over
		// 500. For 500 the values stay as written; for 200, row 0 becomes 500*200/500 = 200 and
		// row 6 becomes 650*200/500 = 260. Column 2 stays 0 in every row.
		if (strType == "500")
		{
			//        y0 x0
			labObj.labRongQi.QDStep[0, 0] = 20;
			// float.Parse reads mlType, so in this branch the factor is 500/500 = 1.
			labObj.labRongQi.QDStep[0, 1] = 500*float.Parse(mlType)/500;
			
			labObj.labRongQi.QDStep[1, 0] = 40;
			labObj.labRongQi.QDStep[1, 1] = 350*float.Parse(mlType)/500;
			
			labObj.labRongQi.QDStep[2, 0] = 50;
			labObj.labRongQi.QDStep[2, 1] = 150*float.Parse(mlType)/500;
			
			labObj.labRongQi.QDStep[3, 0] = 60;
			labObj.labRongQi.QDStep[3, 1] = 100*float.Parse(mlType)/500;
			
			labObj.labRongQi.QDStep[4, 0] = 70;
			labObj.labRongQi.QDStep[4, 1] = 50*float.Parse(mlType)/500;
			
			labObj.labRongQi.QDStep[5, 0] = 80;
			labObj.labRongQi.QDStep[5, 1] = 20*float.Parse(mlType)/500;
			
			labObj.labRongQi.QDStep[6, 0] =100;
			labObj.labRongQi.QDStep[6, 1] = 650*float.Parse(mlType)/500;
			
			labObj.labRongQi.QDStep[7, 0] =110;
			labObj.labRongQi.QDStep[7, 1] = 250*float.Parse(mlType)/500;

		}
		else if (strType == "1000")
		{
			// Only 1000 and 2000 set talmeRelPoint. With initOtherScale at 1, the 1000 point is
			// (-0.06, 0.11752, 0); the other capacities keep the value labRongQi already holds.
			labObj.labRongQi.talmeRelPoint=new Vector3(-0.06f*initOtherScale,0.11752f*initOtherScale,0);


		}
		else if (strType == "2000") {
			labObj.labRongQi.talmeRelPoint=new Vector3(-0.0685f*initOtherScale,0.14416f*initOtherScale,0);

		}else if (strType == "200") {
			//        y0 x0
			labObj.labRongQi.QDStep[0, 0] = 20;
			labObj.labRongQi.QDStep[0, 1] = 500*float.Parse(mlType)/500;

			labObj.labRongQi.QDStep[1, 0] = 40;
			labObj.labRongQi.QDStep[1, 1] = 350*float.Parse(mlType)/500;

			labObj.labRongQi.QDStep[2, 0] = 50;
			labObj.labRongQi.QDStep[2, 1] = 150*float.Parse(mlType)/500;

			labObj.labRongQi.QDStep[3, 0] = 60;
			labObj.labRongQi.QDStep[3, 1] = 100*float.Parse(mlType)/500;

			labObj.labRongQi.QDStep[4, 0] = 70;
			labObj.labRongQi.QDStep[4, 1] = 50*float.Parse(mlType)/500;

			labObj.labRongQi.QDStep[5, 0] = 80;
			labObj.labRongQi.QDStep[5, 1] = 20*float.Parse(mlType)/500;

			labObj.labRongQi.QDStep[6, 0] =100;
			labObj.labRongQi.QDStep[6, 1] = 650*float.Parse(mlType)/500;

			labObj.labRongQi.QDStep[7, 0] =110;
			labObj.labRongQi.QDStep[7, 1] = 250*float.Parse(mlType)/500;
		}else if (strType == "100") {
			//        y0 x0
			labObj.labRongQi.QDStep[0, 0] = 20;
			labObj.labRongQi.QDStep[0, 1] = 500*float.Parse(mlType)/500;

			labObj.labRongQi.QDStep[1, 0] = 40;
			labObj.labRongQi.QDStep[1, 1] = 350*float.Parse(mlType)/500;

			labObj.labRongQi.QDStep[2, 0] = 50;
			labObj.labRongQi.QDStep[2, 1] = 150*float.Parse(mlType)/500;

			labObj.labRongQi.QDStep[3, 0] = 60;
			labObj.labRongQi.QDStep[3, 1] = 100*float.Parse(mlType)/500;

			labObj.labRongQi.QDStep[4, 0] = 70;
			labObj.labRongQi.QDStep[4, 1] = 50*float.Parse(mlType)/500;

			labObj.labRongQi.QDStep[5, 0] = 80;
			labObj.labRongQi.QDStep[5, 1] = 20*float.Parse(mlType)/500;

			labObj.labRongQi.QDStep[6, 0] =100;
			labObj.labRongQi.QDStep[6, 1] = 650*float.Parse(mlType)/500;

			labObj.labRongQi.QDStep[7, 0] =110;
			labObj.labRongQi.QDStep[7, 1] = 250*float.Parse(mlType)/500;
		}else if (strType == "50") {
			//        y0 x0
			labObj.labRongQi.QDStep[0, 0] = 20;
			labObj.labRongQi.QDStep[0, 1] = 500*float.Parse(mlType)/500;

			labObj.labRongQi.QDStep[1, 0] = 40;
			labObj.labRongQi.QDStep[1, 1] = 350*float.Parse(mlType)/500;

			labObj.labRongQi.QDStep[2, 0] = 50;
			labObj.labRongQi.QDStep[2, 1] = 150*float.Parse(mlType)/500;

			labObj.labRongQi.QDStep[3, 0] = 60;
			labObj.labRongQi.QDStep[3, 1] = 100*float.Parse(mlType)/500;

			labObj.labRongQi.QDStep[4, 0] = 70;
			labObj.labRongQi.QDStep[4, 1] = 50*float.Parse(mlType)/500;

			labObj.labRongQi.QDStep[5, 0] = 80;
			labObj.labRongQi.QDStep[5, 1] = 20*float.Parse(mlType)/500;

			labObj.labRongQi.QDStep[6, 0] =100;
			labObj.labRongQi.QDStep[6, 1] = 650*float.Parse(mlType)/500;

			labObj.labRongQi.QDStep[7, 0] =110;
			labObj.labRongQi.QDStep[7, 1] = 250*float.Parse(mlType)/500;
		}
		// Three solid-pour rows map -90, 0 and 90 to offsets of -0.04, 0 and 0.04 times
		// initOtherScale, symmetric about zero.
		labObj.labRongQi.QDSolidCount=3;
		labObj.labRongQi.QDSolidStep =new float[labObj.labRongQi.QDSolidCount,2];
		labObj.labRongQi.QDSolidStep[0, 0] = -90;
		labObj.labRongQi.QDSolidStep[0, 1] = -0.04f*initOtherScale;
		labObj.labRongQi.QDSolidStep[1, 0] = 0;
		labObj.labRongQi.QDSolidStep[1, 1] = 0;
		labObj.labRongQi.QDSolidStep[2, 0] = 90;
		labObj.labRongQi.QDSolidStep[2, 1] = 0.04f*initOtherScale;
		
		// Four rows by default. The 500, 2000 and 100 branches replace the array with seven rows
		// and update HVCount in the same step, so count and length stay equal. The 1000, 200 and
		// 50 branches fill the four rows.
		labObj.labRongQi.HVCount=4;
		labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount,2];
		if (strType == "500")
		{
			labObj.labRongQi.HVCount=7;
			labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount,2];
			// Row 0 column 0 is 0.1172 times initOtherScale, written out from the body scale, so a
			// body at 0.513 gives 0.1172. The other rows are unscaled constants, with column 0
			// falling and column 1 rising row by row.
			labObj.labRongQi.HVStep [0, 0] = 0.1172f*gmeBody.transform.localScale.x/0.513f;
			labObj.labRongQi.HVStep [0, 1] = 0.0216f;
			labObj.labRongQi.HVStep[1, 0] = 0.0789f;
			labObj.labRongQi.HVStep[1, 1] = 50f;
			labObj.labRongQi.HVStep[2, 0] = 0.0716f;
			labObj.labRongQi.HVStep[2, 1] = 100f;
			labObj.labRongQi.HVStep[3, 0] =0.0622f;
			labObj.labRongQi.HVStep[3, 1] = 150;
			labObj.labRongQi.HVStep[4, 0] =0.0535f;
			labObj.labRongQi.HVStep[4, 1] = 200;
			labObj.labRongQi.HVStep[5, 0] =0.0464f;
			labObj.labRongQi.HVStep[5, 1] = 250f;
			labObj.labRongQi.HVStep[6, 0] =0.0388f;
			labObj.labRongQi.HVStep[6, 1] =300f;

		
		}
		else if (strType == "1000")
		{
			labObj.labRongQi.HVStep[0, 0] = 0.1172f*gmeBody.transform.localScale.x/0.513f;
			labObj.labRongQi.HVStep[0, 1] = 100f;
			labObj.labRongQi.HVStep[1, 0] = 0.0724f;
			labObj.labRongQi.HVStep[1, 1] = 150f;
			labObj.labRongQi.HVStep[2, 0] = 0.0638f;
			labObj.labRongQi.HVStep[2, 1] = 200f;
			labObj.labRongQi.HVStep[3, 0] = 0.0549f;
			labObj.labRongQi.HVStep[3, 1] = 250f;

		}
		else if (strType == "2000") {
			labObj.labRongQi.HVCount=7;
			labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount,2];
			labObj.labRongQi.HVStep [0, 0] = 0.1172f*gmeBody.transform.localScale.x/0.513f;
			labObj.labRongQi.HVStep [0, 1] = 0.0622f;
			labObj.labRongQi.HVStep[1, 0] = 0.1064f;
			labObj.labRongQi.HVStep[1, 1] = 125f;
			labObj.labRongQi.HVStep[2, 0] = 0.0992f;
			labObj.labRongQi.HVStep[2, 1] = 250f;
			labObj.labRongQi.HVStep[3, 0] =.0882f;
			labObj.labRongQi.HVStep[3, 1] = 375;
			labObj.labRongQi.HVStep[4, 0] =0.0802f;
			labObj.labRongQi.HVStep[4, 1] = 500;
			labObj.labRongQi.HVStep[5, 0] =0.0725f;
			labObj.labRongQi.HVStep[5, 1] = 625f;
			labObj.labRongQi.HVStep[6, 0] =0.0654f;
			labObj.labRongQi.HVStep[6, 1] =750f;
		}else if (strType == "200") {
			labObj.labRongQi.HVStep[0, 0] = 0.1172f*gmeBody.transform.localScale.x/0.513f;
			labObj.labRongQi.HVStep[0, 1] = 100f;
			labObj.labRongQi.HVStep[1, 0] = 0.0638f;
			labObj.labRongQi.HVStep[1, 1] = 150f;
			labObj.labRongQi.HVStep[2, 0] = 0.0549f;
			labObj.labRongQi.HVStep[2, 1] = 200f;
			labObj.labRongQi.HVStep[3, 0] = 0.0464f;
			labObj.labRongQi.HVStep[3, 1] = 250f;
		}else if (strType == "100") {
			labObj.labRongQi.HVCount=7;
			labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount,2];
			labObj.labRongQi.HVStep [0, 0] = 0.1172f*gmeBody.transform.localScale.x/0.513f;
			labObj.labRongQi.HVStep [0, 1] = 0.0982f;
			labObj.labRongQi.HVStep[1, 0] = 0.0535f;
			labObj.labRongQi.HVStep[1, 1] = 65f;
			labObj.labRongQi.HVStep[2, 0] = 0.0464f;
			labObj.labRongQi.HVStep[2, 1] = 130f;
			labObj.labRongQi.HVStep[3, 0] =0.0388f;
			labObj.labRongQi.HVStep[3, 1] = 195;
			labObj.labRongQi.HVStep[4, 0] =0.03f;
			labObj.labRongQi.HVStep[4, 1] = 260;
			labObj.labRongQi.HVStep[5, 0] =0.0243f;
			labObj.labRongQi.HVStep[5, 1] = 325f;
			labObj.labRongQi.HVStep[6, 0] =0.01937f;
			labObj.labRongQi.HVStep[6, 1] =390f;
		}else if (strType == "50") {
			labObj.labRongQi.HVStep[0, 0] = 0.1172f*gmeBody.transform.localScale.x/0.513f;
			labObj.labRongQi.HVStep[0, 1] = 500f;
			labObj.labRongQi.HVStep[1, 0] = 0.0882f;
			labObj.labRongQi.HVStep[1, 1] = 100f;
			labObj.labRongQi.HVStep[2, 0] = 0.0664f;
			labObj.labRongQi.HVStep[2, 1] = 200f;
			labObj.labRongQi.HVStep[3, 0] = 0.0455f;
			labObj.labRongQi.HVStep[3, 1] = 300f;
		}

		// HRStep always has nine rows, and every entry is multiplied by initMeshScale, so at a
		// body scale of 0.3 the constants apply as written. In every capacity, column 0 rises row
		// by row.
		labObj.labRongQi.HRCount=9;
		labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount,2];
		if (strType == "500")
		{
			
			labObj.labRongQi.HRStep[0, 0] = 0.002f*initMeshScale;
			labObj.labRongQi.HRStep[0, 1] = 0.006f*initMeshScale;
			labObj.labRongQi.HRStep[1, 0] = 0.004f*initMeshScale;
			labObj.labRongQi.HRStep[1, 1] = 0.0159f*initMeshScale;
			labObj.labRongQi.HRStep[2, 0] =0.006f*initMeshScale;
			labObj.labRongQi.HRStep[2, 1] = 0.0195f*initMeshScale;
			labObj.labRongQi.HRStep[3, 0] = 0.008f*initMeshScale;
			labObj.labRongQi.HRStep[3, 1] = 0.0229f*initMeshScale;
			labObj.labRongQi.HRStep[4, 0] = 0.01f*initMeshScale;
			labObj.labRongQi.HRStep[4, 1] = 0.0267f*initMeshScale;
			labObj.labRongQi.HRStep[5, 0] = 0.03f*initMeshScale;
			labObj.labRongQi.HRStep[5, 1] = 0.0268f*initMeshScale;
			labObj.labRongQi.HRStep[6, 0] = 0.056f*initMeshScale;
			labObj.labRongQi.HRStep[6, 1] =0.0249f*initMeshScale;
			labObj.labRongQi.HRStep[7, 0] = 0.064f*initMeshScale;
			labObj.labRongQi.HRStep[7, 1] = 0.0236f*initMeshScale;
			labObj.labRongQi.HRStep[8, 0] = 0.0688f*initMeshScale;
			labObj.labRongQi.HRStep[8, 1] = 0.0213f*initMeshScale;
		
		} else if (strType == "1000")
		{
			// Matches the 500 table except row 8 column 0, which is 0.0668 instead of 0.0688.
			labObj.labRongQi.HRStep[0, 0] = 0.002f*initMeshScale;
			labObj.labRongQi.HRStep[0, 1] = 0.006f*initMeshScale;
			labObj.labRongQi.HRStep[1, 0] = 0.004f*initMeshScale;
			labObj.labRongQi.HRStep[1, 1] = 0.0159f*initMeshScale;
			labObj.labRongQi.HRStep[2, 0] =0.006f*initMeshScale;
			labObj.labRongQi.HRStep[2, 1] = 0.0195f*initMeshScale;
			labObj.labRongQi.HRStep[3, 0] = 0.008f*initMeshScale;
			labObj.labRongQi.HRStep[3, 1] = 0.0229f*initMeshScale;
			labObj.labRongQi.HRStep[4, 0] = 0.01f*initMeshScale;
			labObj.labRongQi.HRStep[4, 1] = 0.0267f*initMeshScale;
			labObj.labRongQi.HRStep[5, 0] = 0.03f*initMeshScale;
			labObj.labRongQi.HRStep[5, 1] = 0.0268f*initMeshScale;
			labObj.labRongQi.HRStep[6, 0] =.056f*initMeshScale;
			labObj.labRongQi.HRStep[6, 1] = 0.0249f*initMeshScale;
			labObj.labRongQi.HRStep[7, 0] = 0.064f*initMeshScale;
			labObj.labRongQi.HRStep[7, 1] = 0.0236f*initMeshScale;
			labObj.labRongQi.HRStep[8, 0] = 0.0668f*initMeshScale;
			labObj.labRongQi.HRStep[8, 1] =0.0213f*initMeshScale;
		} else if (strType == "2000") {

			labObj.labRongQi.HRStep[0, 0] = 0.002f*initMeshScale;
			labObj.labRongQi.HRStep[0, 1] = 0.007f*initMeshScale;
			labObj.labRongQi.HRStep[1, 0] = 0.004f*initMeshScale;
			labObj.labRongQi.HRStep[1, 1] = 0.0182f*initMeshScale;
			labObj.labRongQi.HRStep[2, 0] =0.006f*initMeshScale;
			labObj.labRongQi.HRStep[2, 1] = 0.0223f*initMeshScale;
			labObj.labRongQi.HRStep[3, 0] = 0.008f*initMeshScale;
			labObj.labRongQi.HRStep[3, 1] = 0.0258f*initMeshScale;
			labObj.labRongQi.HRStep[4, 0] = 0.01f*initMeshScale;
			labObj.labRongQi.HRStep[4, 1] = 0.0298f*initMeshScale;
			labObj.labRongQi.HRStep[5, 0] = 0.03f*initMeshScale;
			labObj.labRongQi.HRStep[5, 1] = 0.0309f*initMeshScale;
			labObj.labRongQi.HRStep[6, 0] =.056f*initMeshScale;
			labObj.labRongQi.HRStep[6, 1] = 0.029f*initMeshScale;
			labObj.labRongQi.HRStep[7, 0] = 0.064f*initMeshScale;
			labObj.labRongQi.HRStep[7, 1] = 0.0268f*initMeshScale;
			labObj.labRongQi.HRStep[8, 0] = 0.072f*initMeshScale;
			labObj.labRongQi.HRStep[8, 1] = 0.0249f*initMeshScale;
		
		} else if (strType == "200") {
			labObj.labRongQi.HRStep[0, 0] = 0.001f*initMeshScale;
			labObj.labRongQi.HRStep[0, 1] = 0.0108f*initMeshScale;
			labObj.labRongQi.HRStep[1, 0] = 0.002f*initMeshScale;
			labObj.labRongQi.HRStep[1, 1] = 0.0151f*initMeshScale;
			labObj.labRongQi.HRStep[2, 0] =0.003f*initMeshScale;
			labObj.labRongQi.HRStep[2, 1] = 0.0193f*initMeshScale;
			labObj.labRongQi.HRStep[3, 0] = 0.004f*initMeshScale;
			labObj.labRongQi.HRStep[3, 1] = 0.0231f*initMeshScale;
			labObj.labRongQi.HRStep[4, 0] = 0.0046f*initMeshScale;
			labObj.labRongQi.HRStep[4, 1] = 0.027f*initMeshScale;
			labObj.labRongQi.HRStep[5, 0] = 0.0054f*initMeshScale;
			labObj.labRongQi.HRStep[5, 1] = 0.0315f*initMeshScale;
			labObj.labRongQi.HRStep[6, 0] =.0062f*initMeshScale;
			labObj.labRongQi.HRStep[6, 1] = 0.0354f*initMeshScale;
			labObj.labRongQi.HRStep[7, 0] = 0.0072f*initMeshScale;
			labObj.labRongQi.HRStep[7, 1] = 0.0395f*initMeshScale;
			labObj.labRongQi.HRStep[8, 0] = 0.008f*initMeshScale;
			labObj.labRongQi.HRStep[8, 1] = 0.0429f*initMeshScale;
		
		}else if (strType == "100") {
			labObj.labRongQi.HRStep[0, 0] = 0.0005f*initMeshScale;
			labObj.labRongQi.HRStep[0, 1] = 0.0098f*initMeshScale;
			labObj.labRongQi.HRStep[1, 0] = 0.001f*initMeshScale;
			labObj.labRongQi.HRStep[1, 1] = 0.0136f*initMeshScale;
			labObj.labRongQi.HRStep[2, 0] =0.0015f*initMeshScale;
			labObj.labRongQi.HRStep[2, 1] = 0.0174f*initMeshScale;
			labObj.labRongQi.HRStep[3, 0] = 0.002f*initMeshScale;
			labObj.labRongQi.HRStep[3, 1] = 0.0209f*initMeshScale;
			labObj.labRongQi.HRStep[4, 0] = 0.0025f*initMeshScale;
			labObj.labRongQi.HRStep[4, 1] = 0.0243f*initMeshScale;
			labObj.labRongQi.HRStep[5, 0] = 0.0031f*initMeshScale;
			labObj.labRongQi.HRStep[5, 1] = 0.0289f*initMeshScale;
			labObj.labRongQi.HRStep[6, 0] =.0034f*initMeshScale;
			labObj.labRongQi.HRStep[6, 1] = 0.0317f*initMeshScale;
			labObj.labRongQi.HRStep[7, 0] = 0.004f*initMeshScale;
			labObj.labRongQi.HRStep[7, 1] = 0.0353f*initMeshScale;
			labObj.labRongQi.HRStep[8, 0] = 0.00434f*initMeshScale;
			labObj.labRongQi.HRStep[8, 1] = 0.0384f*initMeshScale;
		
		}else if (strType == "50") {
			labObj.labRongQi.HRStep[0, 0] = 0.001f*initMeshScale;
			labObj.labRongQi.HRStep[0, 1] = 0.0087f*initMeshScale;
			labObj.labRongQi.HRStep[1, 0] = 0.003f*initMeshScale;
			labObj.labRongQi.HRStep[1, 1] = 0.0129f*initMeshScale;
			labObj.labRongQi.HRStep[2, 0] =0.005f*initMeshScale;
			labObj.labRongQi.HRStep[2, 1] = 0.0168f*initMeshScale;
			labObj.labRongQi.HRStep[3, 0] = 0.007f*initMeshScale;
			labObj.labRongQi.HRStep[3, 1] = 0.0208f*initMeshScale;
			labObj.labRongQi.HRStep[4, 0] = 0.009f*initMeshScale;
			labObj.labRongQi.HRStep[4, 1] = 0.0244f*initMeshScale;
			labObj.labRongQi.HRStep[5, 0] = 0.011f*initMeshScale;
			labObj.labRongQi.HRStep[5, 1] = 0.0282f*initMeshScale;
			labObj.labRongQi.HRStep[6, 0] =0.013f*initMeshScale;
			labObj.labRongQi.HRStep[6, 1] = 0.0318f*initMeshScale;
			labObj.labRongQi.HRStep[7, 0] = 0.015f*initMeshScale;
			labObj.labRongQi.HRStep[7, 1] =0.0349f*initMeshScale;
			labObj.labRongQi.HRStep[8, 0] = 0.0169f*initMeshScale;
			labObj.labRongQi.HRStep[8, 1] = 0.038f*initMeshScale;
		
		}
		
		labObj.labRongQi.degStep = 3;
		
		// Each of the four children must carry a ParticleSystem, since the Stop calls and module
		// reads below use these results directly.
		labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
		labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
		labObj.labRongQi.psChenDianTypeA = gmePSChenDianTypeA.GetComponent<ParticleSystem>();
		labObj.labRongQi.psChenDianTypeB = gmePSChenDianTypeB.GetComponent<ParticleSystem>();
		// Emitter positions are set only for 200, 100 and 50, with ChenDian emitters at y 0.05 and
		// QiPao emitters at y 0.005. The larger capacities keep labRongQi's existing values.
		if (strType == "200") {
			labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.05f,  0);
			labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.05f, 0);
			labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.005f,  0);
			labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.005f, 0);
		}
		else if (strType == "100") {
			labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.05f,  0);
			labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.05f,  0);
			labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.005f,  0);
			labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.005f,  0);
		}else if (strType == "50") {
			labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.05f,  0);
			labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.05f,  0);
			labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.005f,  0);
			labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.005f,  0);
		}
		
		// Runs after the tables and emitter positions above are set, with initMeshScale as its
		// scale argument.
		labObj.labRongQi.CreatInitMeshShaoBei(true, true, true, initMeshScale);
	
		// All five systems are stopped so nothing emits before the first draw pass. Steam is the
		// only one not stored on labRongQi.
		labObj.labRongQi.psLiquidQiPao.Stop ();
		labObj.labRongQi.psSolidQiPao.Stop ();
		psParticleSteam.Stop ();
		labObj.labRongQi.psChenDianTypeA.Stop ();
		labObj.labRongQi.psChenDianTypeB.Stop ();
		
		// ShapeModule and EmissionModule are Unity structs that act as handles onto their
		// ParticleSystem, so the cached copies still change the live systems.
		labObj.labRongQi.shapeLiquidQiPao = labObj.labRongQi.psLiquidQiPao.shape;
		labObj.labRongQi.shapeChenDianTypeA = labObj.labRongQi.psChenDianTypeA.shape;
		labObj.labRongQi.shapeChenDianTypeB = labObj.labRongQi.psChenDianTypeB.shape;
		labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
		
		labObj.labRongQi.emLiquidQiPao = labObj.labRongQi.psLiquidQiPao.emission;
		labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
		labObj.labRongQi.emChenDianTypeA = labObj.labRongQi.psChenDianTypeA.emission;
		labObj.labRongQi.emChenDianTypeB = labObj.labRongQi.psChenDianTypeB.emission;
		
		// The axis runs from y = 0.002*initMeshScale up to 0.123*initOtherScale, with radius
		// 0.04*initOtherScale. At a body scale of 0.3, initOtherScale is about 0.585, which puts
		// the top at about 0.072.
		labObj.labRongQi.daoGuanAxisMax= new Vector3(0, 0.123f*initOtherScale,  0);
		labObj.labRongQi.daoGuanAxisMin= new Vector3(0, 0.002f*initMeshScale,  0);
		labObj.labRongQi.daoGuanAxisR=0.04f*initOtherScale;

		// At a body scale of 0.513 this is 0.1172 + 0.05 = 0.1672; the 0.05 is added without
		// scaling.
		labObj.labRongQi.maxHeightQD=0.1172f*initOtherScale+0.05f;

		// Calling Update directly applies one pass of state handling and drawing before the first
		// frame.
		Update ();

	}
	[MethodImpl(MethodImplOptions.NoInlining)]
	void LateUpdate ()
	{
		// All six cases make the same four calls, and an mlType outside them makes this do
		// nothing. Mode 0 goes to both QiPao systems and modes 1 and 2 to ChenDian A and B, each
		// with its child's local position. LateUpdate follows every Update in a frame, so these
		// corrections come after that frame's drawing.
		switch (mlType)
		{
		    case "500":
				LabRongQi.PSXiuZheng (labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition,0);
				LabRongQi.PSXiuZheng (labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition,0);
				LabRongQi.PSXiuZheng (labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition,1);
				LabRongQi.PSXiuZheng (labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition,2);
				break;
		    case "1000":
				LabRongQi.PSXiuZheng (labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition,0);
				LabRongQi.PSXiuZheng (labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition,0);
				LabRongQi.PSXiuZheng (labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition,1);
				LabRongQi.PSXiuZheng (labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition,2);
			break;
		    case "2000":
				LabRongQi.PSXiuZheng (labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition,0);
				LabRongQi.PSXiuZheng (labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition,0);
				LabRongQi.PSXiuZheng (labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition,1);
				LabRongQi.PSXiuZheng (labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition,2);
			break;
			case "200":
				LabRongQi.PSXiuZheng (labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition,0);
				LabRongQi.PSXiuZheng (labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition,0);
				LabRongQi.PSXiuZheng (labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition,1);
				LabRongQi.PSXiuZheng (labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition,2);
			break;
			case "100":
				LabRongQi.PSXiuZheng (labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition,0);
				LabRongQi.PSXiuZheng (labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition,0);
				LabRongQi.PSXiuZheng (labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition,1);
				LabRongQi.PSXiuZheng (labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition,2);
			break;
			case "50":
				LabRongQi.PSXiuZheng (labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition,0);
				LabRongQi.PSXiuZheng (labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition,0);
				LabRongQi.PSXiuZheng (labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition,1);
				LabRongQi.PSXiuZheng (labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition,2);
			break;
		}
	}
	[MethodImpl(MethodImplOptions.NoInlining)]
	void Update()
	{
		
		// There are three exclusive states, tested in order: isTalmeRel first, then isDaoZhi,
		// otherwise the normal case.
		if (labObj.labRongQi.isTalmeRel)
		{
			// Shadow mode follows Lab3D.isAlwaysShowShadow here, but the layer check further down
			// turns shadows off again for any object not on the UI layer.
			if (gmeBody.GetComponent<Renderer> ()) {
				gmeBody.GetComponent<Renderer> ().shadowCastingMode = Lab3D.isAlwaysShowShadow == true ? UnityEngine.Rendering.ShadowCastingMode.On : UnityEngine.Rendering.ShadowCastingMode.Off;
				
			}
			// Below 50 degrees of z rotation the velocity is zeroed. GetComponent is used without
			// a null check, so this branch needs a Rigidbody.
			if (labObj.gmeObj.transform.localEulerAngles.z < 50 )

			{
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);

			}

			    // Menu entry 0 is set to state 0 while this flag holds.
			    labObj.labMenu.iMenuState[0] = 0;  
				
            // The inner test repeats the outer one, so DealTalmeRel runs here and again after the
            // draw setup below, twice per frame while the flag stays set.
            if (labObj.labRongQi.isTalmeRel)
			{
				this.labObj.labRongQi.DealTalmeRel(this.labObj, 0);
			}
		}
		else if (labObj.labRongQi.isDaoZhi)
		{
			// Unity reports localEulerAngles in the range 0 to 360, so this holds for z below 130
			// degrees; from 130 upward the rotation is reset to zero.
			if (labObj.gmeObj.transform.localEulerAngles.z < 130 && labObj.gmeObj.transform.localEulerAngles.z > -130)
			{
				if (gmeBody.GetComponent<Renderer> ()) {
					gmeBody.GetComponent<Renderer> ().shadowCastingMode = Lab3D.isAlwaysShowShadow == true ? UnityEngine.Rendering.ShadowCastingMode.On : UnityEngine.Rendering.ShadowCastingMode.Off;
					
				}

				// Entries 0 and 1 alternate: when entry 0 is hidden, entry 1 is enabled; otherwise
				// entry 0 is set to state 0.
				if (labObj.labMenu.iMenuState[0] == (int)EnumMenuState.Hide)
				{
					labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;

				}else
				{
				labObj.labMenu.iMenuState[0] = 0;
				}
				
			if (labObj.labRongQi.isTalmeRel)
			{
				
				this.labObj.labRongQi.DealTalmeRel(this.labObj, 0);
			}
		}else
		{
				labObj.gmeObj.transform.localEulerAngles = new Vector3(0, 0,0);
		}

		}else
		{
			// In the normal state, link-by positions are refreshed when anything is linked to the
			// beaker. With nothing linked, entry 0 is re-enabled if entry 1 is hidden.
			if (labObj.linkedBys.Count > 0)
			{
				UpdateLinkByPropertys();
			}
			else
			{
				if (labObj.labMenu.iMenuState[1] == (int)EnumMenuState.Hide)
				{
					labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;

				}						
			}
		}
		
		// A Rigidbody is woken every frame and given labObj's gravity and kinematic flags, so
		// changing those fields on labObj takes effect on the next Update.
		if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}
		else
		{
			// Without a Rigidbody, the link work runs only while Lab3D.isMouseCtrlButton is false.
			// Its order matters: link-by positions are set, then the transform moves, then link-to
			// positions read the moved position.
			if (!Lab3D.isMouseCtrlButton)
			{
				UpdateLinkByPropertys();
				UpdateTransFormForLink();
				UpdateLinkToPropertys();
			}


		}
		
		// This runs after the earlier shadow settings, so only objects on the UI layer keep the
		// mode chosen above.
		if (gmeObjMain.layer != LayerMask.NameToLayer ("UI")) {
			gmeBody.GetComponent<Renderer> ().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

		}
		
		
		if (labObj.labRongQi.isTalmeRel)
		{
			
			this.labObj.labRongQi.DealTalmeRel(this.labObj, 0);
		}
		
		// When isMiFeng is set, DealYiChu replaces all drawing for this frame. Otherwise the
		// contents, steam, ChenDian and QiPao are drawn in that order. The mesh and particle
		// fields are passed by ref, so these calls can replace the objects stored in them.
		if (this.labObj.chemContainer.isMiFeng)
		{
			
			labObj.labRongQi.DealYiChu(labObj);
		}
		else
		{
			
			labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
			
			labObj.labRongQi.DrawZhengQi(psParticleSteam);
			
			labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
			
			labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
			
		}
		// The amount removed last frame is added back first, then each linked-by object's mass is
		// subtracted and remembered. A base mass of 1 with a linked object of 0.2 gives 0.8 every
		// frame instead of drifting lower. While the mouse is down nothing is subtracted, so the
		// full mass returns.
		labObj.mass += linkedMassSub;
		linkedMassSub = 0;
		foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
		{
			
			// Entries whose guid no longer resolves to an object are skipped.
			if (Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid) != null)
			{
				if (Lab3D.mouseState != MouseState.MouseDown)
				{

					LabObject labObjSheet = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid) as LabObject;

					// The linked object's mass is read fresh each frame, so a change to it shows
					// up on the next Update.
					labObj.mass -= labObjSheet.mass;
					linkedMassSub += labObjSheet.mass;

				}
			}

		}
		
		if (gmeTextNoraml != null)
			gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint(gmePointText.transform.position);
		
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkByPropertys()
	{
		// Copies the beaker's world position into every LinkByProperty, so their range boxes move
		// with it.
		foreach (Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys) {
			linkByProperty.position = labObj.gmeObj.transform.position;
		}
	}
	
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkToPropertys()
	{
		// Does the same copy for LinkToPropertys. In Update it runs after UpdateTransFormForLink,
		// so it picks up the moved position.
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
		{
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateTransFormForLink ()
	{
		// Holds the object found for the current link; the Sheet branch reads its z.
		GameObject gmeObj = null;
		
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos) {
			
			
			// For a Sheet link whose target still exists, the beaker moves to the link-by position
			// plus its relative offset. It is made kinematic if it has a Rigidbody, then takes the
			// target object's z. A missing target just skips that entry.
			if (linkedTo.linkType == "Sheet")
			{
				if (Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
				{
					
					labObj.gmeObj.transform.position = linkedTo.linkByProperty.position+linkedTo.relativePosition;
					
					if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
						labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
					
					gmeObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
					
					labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObj.transform.position.z);
				}
				else
				{
					continue;
				}
			}
			
			
			else if (labObj.linkedTos.Count == 1)
			{
				// Other link types are handled only when they are the sole link, and this lookup
				// has no null check, so the target must exist. On the UI layer the menu center is
				// stored and the loop ends.
				gmeObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				
				
				if (labObj.gmeObj.layer == LayerMask.NameToLayer("UI"))
				{
					labObj.labMenu.screen2DCenterPosition=gmeScreen2DCenter.transform.position;

					
					break;
					
				}
				
			}
		
		}
		
		// The menu center is refreshed from gmeScreen2DCenter on every call, including when the
		// loop is empty or breaks early.
		labObj.labMenu.screen2DCenterPosition=gmeScreen2DCenter.transform.position;

	}

}
