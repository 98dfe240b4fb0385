/*
 * Sets up one narrow-mouth bottle in the lab scene and then keeps it updated every frame. Awake
 * renames the object and reads its size class from the name prefix. It then builds a LabObjectChem
 * with prefab, limits, link anchors and menu, and registers it in Lab3D.labObjs. Start fills the
 * container geometry and volume tables, stops the particle systems, places the body and runs one
 * Update. Each frame, Update recomputes menu states, the drawn contents, the total mass and the
 * rigidbody mode, then resolves links. LateUpdate re-aligns the particle effects. All steps share
 * labObj, so Awake must run before Start, Update and LateUpdate.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class _XiKouPingZ_019 : MonoBehaviour {
	private GameObject gmeObjMain;
	private GameObject gmeBody;
	private GameObject linkByCenter;
	private GameObject gmeTextNoraml;
	private GameObject gmePointText;
	private GameObject gmeLiquidMesh;
	private float initMeshScale;
	private float initOtherScale;
	private GameObject gmeGasMesh;
	private GameObject gmeSolidMesh;
	private GameObject gmeSolidMeshFenMo;
	/// <summary>
	/// One slot per child whose name starts with "solidKeLi0" to "solidKeLi9"; a slot stays null
	/// when no such child exists, and the whole array is handed by ref to DrawAll.
	/// </summary>
	private GameObject[] gmeSolidMeshKeLi=new GameObject[10];
	private GameObject gmePSQiPaoTypeA;
	private GameObject gmePSQiPaoTypeB;
	private GameObject gmePSChenDianTypeA;
	private GameObject gmePSChenDianTypeB;
	private LabObjectChem labObj;
	/// <summary>
	/// Capacity tag such as "30m"; Start strips the trailing character and parses the rest as a
	/// number, so every value assigned here must be digits followed by exactly one character.
	/// </summary>
	private string mlType;
	/// <summary>
	/// Inset from the desktop edges on x and z, chosen per size class in Awake and used only for
	/// the position limits.
	/// </summary>
	private float halfR;

	private void Awake(){
		// While a saved scene is loading, the first child whose name contains either marker is
		// unregistered from labObjs and destroyed; later matches are left alone because of the
		// break.
		if(Lab3D.isLoading){
			foreach(Transform child in transform){
				if( child.gameObject.name.IndexOf("dGDic10332")!=-1 ||
				    child.gameObject.name.IndexOf("dGDic20332")!=-1 ){
					Lab3D.labObjs.Remove(Lab3D.FindLabObjectByGameObject(child.gameObject));
					DestroyImmediate(child.gameObject);
					break;
				}
			}
		}
		// 
		gmeObjMain=gameObject;
		gmeBody=Lab3D.GetChildGameObjectStartsWith(gameObject,"dGDic11024");
		gmePSQiPaoTypeA=Lab3D.GetChildGameObjectStartsWith(gameObject,"ps_guanqipaoA");
		gmePSQiPaoTypeB=Lab3D.GetChildGameObjectStartsWith(gameObject,"ps_guanqipaoB");
		gmePSChenDianTypeA=Lab3D.GetChildGameObjectStartsWith(gameObject,"ps_guanchendianA");
		gmePSChenDianTypeB=Lab3D.GetChildGameObjectStartsWith(gameObject,"ps_guanchendianB");
		// The "_center" child supplies the world position that UpdateLinkByPropertys copies into
		// link-by entry 0 each frame.
		linkByCenter=Lab3D.GetChildGameObjectStartsWith(gmeObjMain,"_center");
		//
		if(gmeObjMain.name.StartsWith("xikoupingA")){
			mlType="30m";
			// Renaming also claims a scene-wide number; for example, with ObjNameNO at 7 the
			// object becomes "xikoupingA_7" and the counter moves to 8, which is why showName
			// below uses ObjNameNO-1.
			gmeObjMain.name="xikoupingA_"+Lab3D.ObjNameNO++;
		}else if(gmeObjMain.name.StartsWith("xikoupingB")){
			mlType="60m";
			gmeObjMain.name="xikoupingB_"+Lab3D.ObjNameNO++;
		}
		// This chain is separate from the A/B chain above, but a renamed "xikoupingA_n" or
		// "xikoupingB_n" matches none of C to H, so only one branch renames the object.
		if(gmeObjMain.name.StartsWith("xikoupingC")){
			mlType="125m";
			gmeObjMain.name="xikoupingC_"+Lab3D.ObjNameNO++;
		}else if(gmeObjMain.name.StartsWith("xikoupingD")){
			mlType="250m";
			gmeObjMain.name="xikoupingD_"+Lab3D.ObjNameNO++;
		}else if(gmeObjMain.name.StartsWith("xikoupingE")){
			mlType="500m";
			gmeObjMain.name="xikoupingE_"+Lab3D.ObjNameNO++;
		}else if(gmeObjMain.name.StartsWith("xikoupingF")){
			mlType="1000m";
			gmeObjMain.name="xikoupingF_"+Lab3D.ObjNameNO++;
		}else if(gmeObjMain.name.StartsWith("xikoupingG")){
			mlType="2500m";
			gmeObjMain.name="xikoupingG_"+Lab3D.ObjNameNO++;
		}else if(gmeObjMain.name.StartsWith("xikoupingH")){
			mlType="5000m";
			gmeObjMain.name="xikoupingH_"+Lab3D.ObjNameNO++;
		}
		//
		gmeLiquidMesh=Lab3D.GetChildGameObjectStartsWith(gmeObjMain,"liquid");
		gmeGasMesh=Lab3D.GetChildGameObjectStartsWith(gmeObjMain,"gas");
		if(gmeBody==null){
			Debug.Log(gameObject.name);
		}
		// Both scales are the body's x scale divided by 1.3; a body scale of 1.3 gives 1.0, so the
		// geometry constants in Start are used unscaled.
		initMeshScale=gmeBody.transform.localScale.x/1.3f;
		initOtherScale=gmeBody.transform.localScale.x/1.3f;
		gmeSolidMesh=Lab3D.GetChildGameObjectStartsWith(gmeObjMain,"solid");
		gmeSolidMeshFenMo=Lab3D.GetChildGameObjectStartsWith(gmeObjMain,"solidFenMo");
		for(int i=0;i<10;i++){
			gmeSolidMeshKeLi[i]=Lab3D.GetChildGameObjectStartsWith(gmeObjMain,"solidKeLi"+i);
		}
		//
		labObj=new LabObjectChem();
		labObj.gmeObj=gmeObjMain;
		labObj.name=gmeObjMain.name;
		// The display name reuses the number just taken by the rename; if no prefix matched, no
		// number was taken and this points at the previous one.
		labObj.showName="细口瓶"+(Lab3D.ObjNameNO-1);
		labObj.parentName="";
		labObj.chemContainer.labObj=labObj;
		// 对象类型
		switch(mlType){
		case "30m":
			labObj.prefabName="Lab/Chemicals/xikoupingA";
			labObj.type="细口瓶A";
			halfR=0.02f;
			break;
		case "60m":
			labObj.prefabName="Lab/Chemicals/xikoupingB";
			labObj.type="细口瓶B";
			halfR=0.02f;
			break;
		case "125m":
			labObj.prefabName="Lab/Chemicals/xikoupingC";
			labObj.type="细口瓶C";
			halfR=0.02f;
			break;
		case "250m":
			labObj.prefabName="Lab/Chemicals/xikoupingD";
			labObj.type="细口瓶D";
			halfR=0.02f;
			break;
		case "500m":
			labObj.prefabName="Lab/Chemicals/xikoupingE";
			labObj.type="细口瓶E";
			halfR=0.03f;
			break;
		case "1000m":
			labObj.prefabName="Lab/Chemicals/xikoupingF";
			labObj.type="细口瓶F";
			halfR=0.03f;
			break;
		case "2500m":
			labObj.prefabName="Lab/Chemicals/xikoupingG";
			labObj.type="细口瓶G";
			halfR=0.04f;
			break;
		case "5000m":
			labObj.prefabName="Lab/Chemicals/xikoupingH";
			labObj.type="细口瓶H";
			halfR=0.04f;
			break;
		default:
			Debug.LogError("unknown bottle type");
			break;
		}
		//
		labObj.position0=transform.position;
		labObj.eulerAngles0=transform.eulerAngles;
		labObj.scale0=transform.localScale;
		//
		labObj.isCastShadows=true;
		labObj.isRigidbody=true;
		labObj.isUseGravity=true;
		labObj.isKinematic=false;
		// Reads the prefab's rigidbody mass once here; Update later recomputes labObj.mass every
		// frame from the same rigidbody plus contents and linked objects.
		labObj.mass=labObj.gmeObj.GetComponent<Rigidbody>().mass;
		//
		labObj.limitPXType=ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType=ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType=ConstLimit.LIMIT_INTERVAL;
		// The bottle may move only inside the desktop box shrunk by halfR on x and z; for example,
		// with desktopMin.x = 0 and halfR = 0.03 the lowest allowed x is 0.03, while y keeps the
		// desktop's own range.
		labObj.limitMinPosition=new Vector3(Lab3D.labScene.desktopMin.x+halfR,Lab3D.labScene.desktopMin.y,Lab3D.labScene.desktopMin.z+halfR);
		labObj.limitMaxPosition=new Vector3(Lab3D.labScene.desktopMax.x-halfR,Lab3D.labScene.desktopMax.y,Lab3D.labScene.desktopMax.z-halfR);
		// Rotation about x and y is held fixed and z is left free; the minimum angles are all
		// zero.
		labObj.limitEXType=ConstLimit.LIMIT_FIXED;
		labObj.limitEYType=ConstLimit.LIMIT_FIXED;
		labObj.limitEZType=ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles=new Vector3(0.0f,0.0f,0.0f);
		//
		Lab3D.LinkByProperty linkByPropertyTemp;
		linkByPropertyTemp=new Lab3D.LinkByProperty();
		linkByPropertyTemp.linkNameSW="_center";
		linkByPropertyTemp.maxLinkCount=1;
		// Size classes pair up into four link types, so two capacities share one type and one
		// pickup box around "_center"; larger bottles get a deeper and wider box, for example
		// -0.12 to 0.03 on y for 2500m and 5000m.
		if(mlType=="30m" || mlType=="60m"){
			linkByPropertyTemp.linkType="LINKS_XiKouPingS";
			linkByPropertyTemp.rangeMin=new Vector3(-0.02f,-0.08f,-0.02f);
			linkByPropertyTemp.rangeMax=new Vector3(0.02f,0.02f,0.02f);
		}else if(mlType=="125m" || mlType=="250m"){
			linkByPropertyTemp.linkType="LINKS_XiKouPingM";
			linkByPropertyTemp.rangeMin=new Vector3(-0.02f,-0.08f,-0.02f);
			linkByPropertyTemp.rangeMax=new Vector3(0.02f,0.02f,0.02f);
		}else if(mlType=="500m" || mlType=="1000m"){
			linkByPropertyTemp.linkType="LINKS_XiKouPingL";
			linkByPropertyTemp.rangeMin=new Vector3(-0.03f,-0.1f,-0.03f);
			linkByPropertyTemp.rangeMax=new Vector3(0.03f,0.03f,0.03f);
		}else if(mlType=="2500m" || mlType=="5000m"){
			linkByPropertyTemp.linkType="LINKS_XiKouPingXL";
			linkByPropertyTemp.rangeMin=new Vector3(-0.04f,-0.12f,-0.04f);
			linkByPropertyTemp.rangeMax=new Vector3(0.04f,0.03f,0.04f);
		}
		labObj.linkByPropertys.Add(linkByPropertyTemp);
		//
		Lab3D.LinkToProperty linkToPropertyTemp;
		linkToPropertyTemp=new Lab3D.LinkToProperty();
		// Four link-to entries are registered, all anchored at "_link" and at a zero position that
		// UpdateLinkToPropertys overwrites each frame; they differ only in link type and in which
		// axes get a rotation type and ranges.
		linkToPropertyTemp.linkType="LINKS_Follow";
		linkToPropertyTemp.linkNameSW="_link";
		linkToPropertyTemp.position=new Vector3(0.0f,0.0f,0.0f);
		linkToPropertyTemp.xRevType=Lab3D.RevType.DingDian;
		linkToPropertyTemp.rangeMin.x=0.0f;
		linkToPropertyTemp.yRevType=Lab3D.RevType.DingDian;
		linkToPropertyTemp.rangeMin.y=0.0f;
		linkToPropertyTemp.zRevType=Lab3D.RevType.DingDian;
		linkToPropertyTemp.rangeMin.z=0.0f;
		labObj.linkToPropertys.Add(linkToPropertyTemp);
		//
		linkToPropertyTemp=new Lab3D.LinkToProperty();
		linkToPropertyTemp.linkType="LINKS_MicroFollow";
		linkToPropertyTemp.linkNameSW="_link";
		linkToPropertyTemp.position=new Vector3(0.0f,0.0f,0.0f);
		linkToPropertyTemp.yRevType=Lab3D.RevType.DingDian;
		linkToPropertyTemp.ryRevType=1;
		linkToPropertyTemp.rangeMin.y=0.0f;
		linkToPropertyTemp.ry=0.02f;
		labObj.linkToPropertys.Add(linkToPropertyTemp);
		//
		linkToPropertyTemp=new Lab3D.LinkToProperty();
		linkToPropertyTemp.linkType="LINKS_TypeC";
		linkToPropertyTemp.linkNameSW="_link";
		linkToPropertyTemp.position=new Vector3(0.0f,0.0f,0.0f);
		linkToPropertyTemp.yRevType=Lab3D.RevType.DingDian;
		linkToPropertyTemp.rangeMin.y=0.0f;
		labObj.linkToPropertys.Add(linkToPropertyTemp);
		//
		linkToPropertyTemp=new Lab3D.LinkToProperty();
		linkToPropertyTemp.linkType="LINKS_TypeD";
		linkToPropertyTemp.linkNameSW="_link";
		linkToPropertyTemp.position=new Vector3(0.0f,0.0f,0.0f);
		linkToPropertyTemp.yRevType=Lab3D.RevType.DingDian;
		linkToPropertyTemp.rangeMin.y=0.0f;
		labObj.linkToPropertys.Add(linkToPropertyTemp);
		//
		Lab3D.AddTCBoxA(labObj,"_link");
		//
		labObj.isMenuEnable=true;
		// 主菜单
		labObj.labMenu=new LabMenu();
		// Menu offset grows with the body scale; at initMeshScale 1.0 it sits 30 units right and
		// 30 up.
		labObj.labMenu.menuPosition=new Vector3(30.0f*initMeshScale,30.0f*initMeshScale,0.0f);
		// Six slots are allocated for names and states; only indices 0 to 4 are filled here, and
		// Update rewrites states 0 and 1 each frame.
		labObj.labMenu.iCount=6;
		labObj.labMenu.strMenu=new string[6];
		labObj.labMenu.iMenuState=new int[6];
		labObj.labMenu.strMenu[0]="加热";
		labObj.labMenu.iMenuState[0]=LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu[1]="降温";
		labObj.labMenu.iMenuState[1]=LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu[2]="溶解";
		labObj.labMenu.iMenuState[2]=2;
		labObj.labMenu.strMenu[3]="搅拌";
		labObj.labMenu.iMenuState[3]=2;
		labObj.labMenu.strMenu[4]="多多中飞";
		labObj.labMenu.iMenuState[4]=2;
		labObj.settingDialogName="XiKouPingSetting";
		//
		Lab3D.labObjs.Add(labObj);
	}
	private void Start(){
		if(!Lab3D.isLoading){
			foreach(Transform child in transform){
				if(child.gameObject.name.IndexOf("dGDic10332")!=-1 ||
				   child.gameObject.name.IndexOf("dGDic20332")!=-1 ){
					// When not loading, the first matching child is moved out to this bottle's own
					// parent, and its lab object records this bottle's name as parentName, so the
					// two stay related without being nested.
					child.SetParent(gameObject.transform.parent);
					Lab3D.FindLabObjectByGameObject(child.gameObject).parentName=labObj.name;
					break;
				}
			}
		}
		//
		labObj.labRongQi.HRCount=18;
		labObj.labRongQi.degStep=6.0f;
		labObj.labRongQi.HRStep=new float[labObj.labRongQi.HRCount,2];
		labObj.labRongQi.HRStep[0,0]=0.002f*initMeshScale;
		labObj.labRongQi.HRStep[0,1]=0.0145f*initMeshScale;
		labObj.labRongQi.HRStep[1,0]=0.003f*initMeshScale;
		labObj.labRongQi.HRStep[1,1]=0.0153f*initMeshScale;
		labObj.labRongQi.HRStep[2,0]=0.004f*initMeshScale;
		labObj.labRongQi.HRStep[2,1]=0.0156f*initMeshScale;
		labObj.labRongQi.HRStep[3,0]=0.02f*initMeshScale;
		labObj.labRongQi.HRStep[3,1]=0.01715f*initMeshScale;
		labObj.labRongQi.HRStep[4,0]=0.031f*initMeshScale;
		labObj.labRongQi.HRStep[4,1]=0.0178f*initMeshScale;
		labObj.labRongQi.HRStep[5,0]=0.0484f*initMeshScale;
		labObj.labRongQi.HRStep[5,1]=0.0189f*initMeshScale;
		labObj.labRongQi.HRStep[6,0]=0.0544f*initMeshScale;
		labObj.labRongQi.HRStep[6,1]=0.0189f*initMeshScale;
		labObj.labRongQi.HRStep[7,0]=0.056f*initMeshScale;
		labObj.labRongQi.HRStep[7,1]=0.0186f*initMeshScale;
		labObj.labRongQi.HRStep[8,0]=0.0575f*initMeshScale;
		labObj.labRongQi.HRStep[8,1]=0.0179f*initMeshScale;
		labObj.labRongQi.HRStep[9,0]=0.058f*initMeshScale;
		labObj.labRongQi.HRStep[9,1]=0.0172f*initMeshScale;
		labObj.labRongQi.HRStep[10,0]=0.0585f*initMeshScale;
		labObj.labRongQi.HRStep[10,1]=0.0161f*initMeshScale;
		labObj.labRongQi.HRStep[11,0]=0.059f*initMeshScale;
		labObj.labRongQi.HRStep[11,1]=0.0154f*initMeshScale;
		labObj.labRongQi.HRStep[12,0]=0.06f*initMeshScale;
		labObj.labRongQi.HRStep[12,1]=0.0123f*initMeshScale;
		labObj.labRongQi.HRStep[13,0]=0.061f*initMeshScale;
		labObj.labRongQi.HRStep[13,1]=0.0093f*initMeshScale;
		labObj.labRongQi.HRStep[14,0]=0.062f*initMeshScale;
		labObj.labRongQi.HRStep[14,1]=0.0077f*initMeshScale;
		labObj.labRongQi.HRStep[15,0]=0.063f*initMeshScale;
		labObj.labRongQi.HRStep[15,1]=0.0068f*initMeshScale;
		labObj.labRongQi.HRStep[16,0]=0.0717f*initMeshScale;
		labObj.labRongQi.HRStep[16,1]=0.0069f*initMeshScale;
		labObj.labRongQi.HRStep[17,0]=0.08f*initMeshScale;
		labObj.labRongQi.HRStep[17,1]=0.0109f*initMeshScale;
		//
		labObj.labRongQi.CreatInitMesh(true,true,true);
		//
		labObj.labRongQi.HVCount=3;
		labObj.labRongQi.HVStep=new float[labObj.labRongQi.HVCount,2];
		labObj.labRongQi.HVStep[0,0]=0.002f*initMeshScale;
		labObj.labRongQi.HVStep[0,1]=0;
		labObj.labRongQi.HVStep[1,0]=0.0582f*initOtherScale;
		// Substring drops the last character of mlType, so "30m" parses to 30 and row 1 holds
		// exactly the nominal capacity.
		labObj.labRongQi.HVStep[1,1]=60.0f*float.Parse(mlType.Substring(0,mlType.Length-1))/60.0f;
		labObj.labRongQi.HVStep[2,0]=0.07719f*initOtherScale;
		labObj.labRongQi.HVStep[2,1]=62.0f*float.Parse(mlType.Substring(0,mlType.Length-1))/60.0f;
		//
		labObj.labRongQi.QDCount=2;
		labObj.labRongQi.QDStep=new float[labObj.labRongQi.QDCount,3];
		labObj.labRongQi.QDStep[0,0]=102;
		labObj.labRongQi.QDStep[0,1]=0;
		labObj.labRongQi.QDStep[0,2]=0;
		labObj.labRongQi.QDStep[1,0]=27;
		// Uses the same 62/60 factor as the top volume row, so both rows agree on the full
		// capacity.
		labObj.labRongQi.QDStep[1,1]=62.0f*float.Parse(mlType.Substring(0,mlType.Length-1))/60.0f;
		labObj.labRongQi.QDStep[1,2]=0;
		//
		labObj.labRongQi.QDSolidCount=3;
		labObj.labRongQi.QDSolidStep=new float[labObj.labRongQi.QDSolidCount,2];
		// The solid table is symmetric: ±105 pairs with ∓0.013 around a zero middle row.
		labObj.labRongQi.QDSolidStep[0,0]=-105.0f;
		labObj.labRongQi.QDSolidStep[0,1]=0.013f;
		labObj.labRongQi.QDSolidStep[1,0]=0.0f;
		labObj.labRongQi.QDSolidStep[1,1]=0.0f;
		labObj.labRongQi.QDSolidStep[2,0]=105.0f;
		labObj.labRongQi.QDSolidStep[2,1]=-0.013f;
		//
		labObj.labRongQi.talmeRelPoint=new Vector2(-0.01f*initOtherScale,0.07719f*initOtherScale);
		labObj.labRongQi.yBottomQD=0.002f;
		// With initOtherScale 1.0 this is 0.07719 + 0.05 = 0.12719, i.e. 0.05 above the top value
		// used in the volume table.
		labObj.labRongQi.maxHeightQD=0.07719f*initOtherScale+0.05f;
		labObj.labRongQi.daoGuanAxisMin=new Vector3(0.0f,0.002f*initMeshScale,0.0f);
		labObj.labRongQi.daoGuanAxisMax=new Vector3(0.0f,0.07719f*initOtherScale,0.0f);
		labObj.labRongQi.daoGuanAxisR=0.005f*initOtherScale;
		//
		labObj.chemContainer.fMaxV=labObj.labRongQi.HVStep[labObj.labRongQi.HVCount-1,1]*1e-6f;
		LabRongQi.initGasDX(labObj.chemContainer);
		//
		labObj.labRongQi.psSolidQiPaoPosition=new Vector3(0.0f,0.005f,0.0f);
		labObj.labRongQi.psLiquidQiPaoPosition=new Vector3(0.0f,0.005f,0.0f);
		labObj.labRongQi.psChenDianTypeAPosition=new Vector3(0.0f,0.05f,0.0f);
		//
		labObj.labRongQi.psSolidQiPao=gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
		labObj.labRongQi.emSolidQiPao=labObj.labRongQi.psSolidQiPao.emission;
		labObj.labRongQi.shapeSolidQiPao=labObj.labRongQi.psSolidQiPao.shape;
		// Each effect is captured with its emission and shape modules and then stopped, so nothing
		// plays until the draw calls in Update decide otherwise.
		labObj.labRongQi.psSolidQiPao.Stop();
		//
		labObj.labRongQi.psLiquidQiPao=gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
		labObj.labRongQi.emLiquidQiPao=labObj.labRongQi.psLiquidQiPao.emission;
		labObj.labRongQi.shapeLiquidQiPao=labObj.labRongQi.psLiquidQiPao.shape;
		labObj.labRongQi.psLiquidQiPao.Stop();
		//
		labObj.labRongQi.psChenDianTypeA=gmePSChenDianTypeA.GetComponent<ParticleSystem>();
		labObj.labRongQi.emChenDianTypeA=labObj.labRongQi.psChenDianTypeA.emission;
		labObj.labRongQi.shapeChenDianTypeA=labObj.labRongQi.psChenDianTypeA.shape;
		labObj.labRongQi.psChenDianTypeA.Stop();
		//
		labObj.gmeObj.transform.position=labObj.position0;
		labObj.gmeObj.transform.rotation=Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale=labObj.scale0;
		if(labObj.isRigidbody){
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity=labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic=labObj.isKinematic;
		}
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		//
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		// Calls Update once directly so contents, mass and links are correct before the first
		// rendered frame.
		Update();
	}
	private void LateUpdate () {
		// 调整反应粒子特效的位置
		LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao,labObj,gmePSQiPaoTypeA.transform.localPosition,0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao,labObj,gmePSQiPaoTypeB.transform.localPosition,0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA,labObj,gmePSChenDianTypeA.transform.localPosition,1);
	}
	private void Update(){
		// The container counts as sealed exactly when some other object is linked onto this
		// bottle.
		labObj.chemContainer.isMiFeng=false;
		if(labObj.linkedBys.Count>0){
			labObj.chemContainer.isMiFeng=true;
		}
		if(labObj.isMenuEnable && labObj.isMenuAutoControl){
			// Entry 0 is enabled by default and set to 0 if the bottle is sealed, is linked by
			// anything, or has isTalmeRel or isDaoZhi set; entries already hidden are left
			// untouched.
			if(labObj.labMenu.iMenuState[0]!=(int)EnumMenuState.Hide){
				labObj.labMenu.iMenuState[0]=LabMenu.MENU_STATE_ENABLE;
				if(labObj.chemContainer.isMiFeng){
					labObj.labMenu.iMenuState[0]=0;
				}
				if(labObj.labRongQi.isTalmeRel){
					labObj.labMenu.iMenuState[0]=0;
				}
				if(labObj.labRongQi.isDaoZhi){
					labObj.labMenu.iMenuState[0]=0;
				}
				if(labObj.linkedBys.Count>0){
					labObj.labMenu.iMenuState[0]=0;
				}
			}
			if(labObj.labMenu.iMenuState[1]!=(int)EnumMenuState.Hide){
				labObj.labMenu.iMenuState[1]=LabMenu.MENU_STATE_ENABLE;
				// Entry 1 is the reverse case: it is enabled only when isDaoZhi or isTalmeRel is
				// set.
				if(!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel){
					labObj.labMenu.iMenuState[1]=0;
				}
			}
		}
		//
		labObj.labRongQi.DrawAll(labObj,ref gmeLiquidMesh,ref gmeGasMesh,ref gmeSolidMeshFenMo,ref gmeSolidMeshKeLi);
		labObj.labRongQi.DrawQiPao(labObj,ref gmePSQiPaoTypeA,ref gmePSQiPaoTypeB);
		labObj.labRongQi.DrawChenDian(labObj,ref gmePSChenDianTypeA,ref gmePSChenDianTypeA);
		labObj.labRongQi.DealTalmeRel(labObj,0.0f);
		labObj.labRongQi.DealYiChu(labObj);
		//
		labObj.mass=0;
		Rigidbody rigidbodyMain=labObj.gmeObj.GetComponent<Rigidbody>();
		if(rigidbodyMain!=null){
			labObj.mass=rigidbodyMain.mass;
		}
		labObj.mass+=labObj.chemContainer.all_zhi_liang*0.001f-labObj.chemContainer.all_fuli;
		foreach(Lab3D.LinkedBy item in labObj.linkedBys){
			LabObject linkedByObj=Lab3D.FindLabObjectByGuid(item.linkByGuid);
			if(linkedByObj==null){
				continue;
			}
			// A linked object that sits on the holo3D layer while the mouse is held down is left
			// out of the total.
			if(Lab3D.mouseState != MouseState.MouseDown || linkedByObj.gmeObj.layer!=LayerMask.NameToLayer("holo3D")){
				labObj.mass+=linkedByObj.mass;
			}
		}
		if(gmeTextNoraml!=null){
			gmeTextNoraml.transform.position=Camera.main.WorldToScreenPoint(gmePointText.transform.position);
		}
		//
		if((gmeObjMain.layer==LayerMask.NameToLayer("holo3D") && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel){
			if(rigidbodyMain!=null){
				rigidbodyMain.useGravity=false;
				rigidbodyMain.isKinematic=false;
				rigidbodyMain.Sleep();
				rigidbodyMain.velocity=new Vector3(0,0,0);
			}
			if(!Lab3D.isMouseCtrlButton && gmeTextNoraml!=null){
				Destroy(gmeTextNoraml);
			}
		}else if(rigidbodyMain!=null){
			rigidbodyMain.useGravity=labObj.isUseGravity;
			rigidbodyMain.isKinematic=labObj.isKinematic;
			rigidbodyMain.WakeUp();
			// Otherwise the stored gravity and kinematic flags are restored and horizontal
			// velocity is cleared, keeping only vertical motion so the bottle can still settle.
			rigidbodyMain.velocity=new Vector3(0,rigidbodyMain.velocity.y,0);
		}
		//
		if(Lab3D.isAlwaysShowShadow || gmeObjMain.layer==LayerMask.NameToLayer("holo3D")){
			// Shadows from the body mesh are on when shadows are forced globally or while the
			// bottle is on the holo3D layer, and off otherwise.
			gmeBody.transform.Find("dGDic11024").GetComponent<Renderer>().shadowCastingMode=ShadowCastingMode.On;
		}else{
			gmeBody.transform.Find("dGDic11024").GetComponent<Renderer>().shadowCastingMode=ShadowCastingMode.Off;
		}
		//
		if(labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang){
			foreach(Lab3D.LinkByProperty item in labObj.linkByPropertys){
				item.isEnable=false;
			}
			foreach(Lab3D.LinkToProperty item in labObj.linkToPropertys){
				if(item.linkType!="LINK_0"){
					item.isEnable=false;
				}
			}
		}else{
			foreach(Lab3D.LinkByProperty item in labObj.linkByPropertys){
				item.isEnable=true;
			}
			foreach(Lab3D.LinkToProperty item in labObj.linkToPropertys){
				item.isEnable=true;
			}
		}
		// Anchors are refreshed before links are resolved and again after FixPosition, so other
		// objects read anchors that match where the bottle finally ends up this frame.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}
	public void UpdateLinkByPropertys(){
		// Only entry 0 is updated; Awake adds exactly one link-by entry.
		labObj.linkByPropertys[0].position=linkByCenter.transform.position;
	}
	public void UpdateLinkToPropertys(){
		// Every link-to anchor follows the bottle's pivot, whatever type it has.
		foreach(Lab3D.LinkToProperty item in labObj.linkToPropertys){
			item.position=labObj.gmeObj.transform.position;
		}
	}
	public void UpdateTransFormForLink(){
		// While the bottle is being dragged, its links do not move it.
		if(gmeObjMain.layer==LayerMask.NameToLayer("holo3D") && Lab3D.mouseState == MouseState.MouseDown){
			return;
		}
		//
		GameObject tempGameObject;
		//
		foreach(Lab3D.LinkedTo item in labObj.linkedTos){
			if(item.linkType!="LINK_0"){
				// For any link other than "LINK_0", the bottle becomes kinematic and is snapped to
				// the partner's anchor plus the stored offset.
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic=true;
				labObj.gmeObj.transform.position=item.linkByProperty.position+item.relativePosition;
			}else if(labObj.gmeObj.layer==LayerMask.NameToLayer("holo3D") || labObj.linkedTos.Count==1){
				if(Lab3D.FindLabObjectByGuid(item.guid)==null){
					continue;
				}
				tempGameObject=Lab3D.FindLabObjectByGuid(item.guid).gmeObj;
				labObj.gmeObj.transform.position=new Vector3(labObj.gmeObj.transform.position.x,labObj.gmeObj.transform.position.y,tempGameObject.transform.position.z);
			}
		}
	}
}
