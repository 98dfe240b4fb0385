/*
 * Builds and runs one lab container object. Awake collects its child meshes and particle systems,
 * builds a LabObjectChem with movement limits, one link-by point, three link-to points and an
 * eight-item menu that starts fully hidden, then registers it in Lab3D.labObjs. Start fills the
 * labRongQi shape, volume and particle tables that the LabRongQi drawing code reads. Each frame
 * Update refreshes menu states, tracks a linked container, redraws contents, recomputes mass,
 * switches links on or off and moves the object along its links. LateUpdate emits psQiPaoTypeC1
 * particles inside whichever container's liquid holds this object, then reshapes them to that
 * container.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class chm_gao_066_LouDou_S : MonoBehaviour {
	/// <summary>
	/// linkToCenter and linkByCenter are child markers; their world positions are copied into the
	/// link properties every frame, so moving these children moves the attachment points.
	/// </summary>
	private GameObject gmeObjMain,gmeBody,linkToCenter,linkByCenter;
	public ParticleSystem psQiPaoTypeC1;
	/// <summary>
	/// Cached in Awake; LateUpdate sets its rate to zero each frame, so this system only shows
	/// particles created by explicit Emit calls.
	/// </summary>
	private ParticleSystem.EmissionModule emQiPaoTypeC1;
	private GameObject gmeLiquidMesh;
	/// <summary>
	/// Set to 1 in Awake and multiplied into the menu position, HVStep heights, maxHeightQD and the
	/// daoGuan axis, but not into HRStep, so changing it scales only those values.
	/// </summary>
	private float initMeshScale;
	private GameObject gmeGasMesh;
	private GameObject gmeSolidMesh,gmeSolidMeshFenMo;
	/// <summary>
	/// Ten entries filled in Awake from a name prefix plus the index 0 to 9; passed by ref to
	/// DrawAll.
	/// </summary>
	private GameObject[] gmeSolidMeshKeLi;
	private GameObject gmePSQiPaoTypeA;
	private GameObject gmePSQiPaoTypeB;
	private GameObject gmePSChenDianTypeA;
	private GameObject gmePSChenDianTypeB;
	private LabObjectChem labObj;
	/// <summary>
	/// When not isTalmeRel, Update clears this and re-finds it from linkedBys each frame; while
	/// isTalmeRel it keeps its last value, which TalmeRel uses as the source container. LateUpdate
	/// declares a local of the same name that hides this field.
	/// </summary>
	private LabObjectChem otherLab;
	private bool isFirstGuoLv;

	void Awake () {
		Lab3D.LinkByProperty linkByProperty;
		Lab3D.LinkToProperty linkToProperty;
		gmeObjMain=this.gameObject;
		gmeBody=Lab3D.GetChildGameObjectStartsWith(this.gameObject,vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(41456));
		gmePSQiPaoTypeA=Lab3D.GetChildGameObjectStartsWith(this.gameObject,vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31716));
		gmePSQiPaoTypeB=Lab3D.GetChildGameObjectStartsWith(this.gameObject,vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31756));
		gmePSChenDianTypeA=Lab3D.GetChildGameObjectStartsWith(this.gameObject,vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31796));
		gmePSChenDianTypeB=Lab3D.GetChildGameObjectStartsWith(this.gameObject,vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31842));
		emQiPaoTypeC1=psQiPaoTypeC1.emission;
		linkToCenter=Lab3D.GetChildGameObjectStartsWith(gmeObjMain,vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(22250));
		linkByCenter=Lab3D.GetChildGameObjectStartsWith(gmeObjMain,vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19042));
		// ObjNameNO is post-incremented, so each instance gets its own suffix; with the counter at
		// 4 the name ends in 4 and the counter becomes 5, which is why showName below uses
		// ObjNameNO-1 to get the same 4.
		gmeObjMain.name=vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(41482)+(Lab3D.ObjNameNO++);
		gmeLiquidMesh=Lab3D.GetChildGameObjectStartsWith(gmeObjMain,vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916));
		gmeGasMesh=Lab3D.GetChildGameObjectStartsWith(gmeObjMain,vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31940));
		initMeshScale=1f;
		gmeSolidMesh=Lab3D.GetChildGameObjectStartsWith(gmeObjMain,vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31958));
		gmeSolidMeshFenMo=Lab3D.GetChildGameObjectStartsWith(gmeObjMain,vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31980));
		gmeSolidMeshKeLi=new GameObject[10];
		for (int i=0;i<10;i++) {
			gmeSolidMeshKeLi[i]=Lab3D.GetChildGameObjectStartsWith(gmeObjMain,vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32012)+i);
		}
		labObj=new LabObjectChem();
		labObj.gmeObj=gmeObjMain;
		labObj.name=gmeObjMain.name;
		labObj.showName=vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(41500)+(Lab3D.ObjNameNO-1);
		labObj.parentName="";
		labObj.prefabName=vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(41508);
		labObj.type=vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(30986);
		labObj.position0=this.transform.position;
		labObj.eulerAngles0=this.transform.eulerAngles;
		labObj.scale0=this.transform.localScale;
		labObj.isCastShadows=true;
		labObj.isRigidbody=false;
		labObj.isUseGravity=false;
		labObj.isKinematic=false;
		labObj.mass=0.05f;
		labObj.limitPXType=ConstLimit.LIMIT_INTERVAL; labObj.limitPYType=ConstLimit.LIMIT_INTERVAL; labObj.limitPZType=ConstLimit.LIMIT_INTERVAL;
		// Position is kept inside the desktop bounds, inset by 0.03 on x and z only, so the object
		// cannot sit right on the x or z edge.
		labObj.limitMinPosition=new Vector3(Lab3D.labScene.desktopMin.x+0.03f,Lab3D.labScene.desktopMin.y,Lab3D.labScene.desktopMin.z+0.03f);
		labObj.limitMaxPosition=new Vector3(Lab3D.labScene.desktopMax.x-0.03f,Lab3D.labScene.desktopMax.y,Lab3D.labScene.desktopMax.z-0.03f);
		labObj.limitEXType=ConstLimit.LIMIT_FIXED; labObj.limitEYType=ConstLimit.LIMIT_FIXED; labObj.limitEZType=ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles=new Vector3(0f,0f,0f);
		labObj.limitVXType=ConstLimit.LIMIT_FIXED; labObj.limitVYType=ConstLimit.LIMIT_FIXED; labObj.limitVZType=ConstLimit.LIMIT_FIXED;
		labObj.limitMinVelocity=Vector3.zero;

		// One link-by point accepting at most one attachment, within 0.03 either way on each axis;
		// its position is refreshed from linkByCenter.
		linkByProperty=new Lab3D.LinkByProperty();
			linkByProperty.linkType=vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(30986);
			linkByProperty.linkNameSW=vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19042);
			linkByProperty.maxLinkCount=1;
			linkByProperty.rangeMin.x=-0.03f; linkByProperty.rangeMax.x=0.03f;
			linkByProperty.rangeMin.y=-0.03f; linkByProperty.rangeMax.y=0.03f;
			linkByProperty.rangeMin.z=-0.03f; linkByProperty.rangeMax.z=0.03f;
		labObj.linkByPropertys.Add(linkByProperty);

		// Three link-to entries follow, at indices 0 to 2, each positioned from linkToCenter each
		// frame; only the third allows y to move (HuaDong) between 0.0436 and 0.1236, the others
		// use DingDian on every axis.
		linkToProperty=new Lab3D.LinkToProperty();
			linkToProperty.linkType=vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20812);
			linkToProperty.linkNameSW=vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(22250);
			linkToProperty.position=new Vector3(0,0,0);
			linkToProperty.rangeMin.x=0;
			linkToProperty.rangeMin.y=0;
			linkToProperty.rangeMin.z=0;
			linkToProperty._rangeMin.y=-0.02f; linkToProperty._rangeMax.y=0.03f;
			linkToProperty.xRevType=Lab3D.RevType.DingDian; linkToProperty.yRevType=Lab3D.RevType.DingDian; linkToProperty.zRevType=Lab3D.RevType.DingDian;
		labObj.linkToPropertys.Add(linkToProperty);
		linkToProperty=new Lab3D.LinkToProperty();
			linkToProperty.linkType=vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20844);
			linkToProperty.linkNameSW=vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(22250);
			linkToProperty.position=new Vector3(0f,0f,0f);
			linkToProperty.rangeMin.x=0;
			linkToProperty.rangeMin.y=-0.015f;
			linkToProperty.rangeMin.z=0;
			linkToProperty._rangeMin.y=-0.02f; linkToProperty._rangeMax.y=0.03f;
			linkToProperty.xRevType=Lab3D.RevType.DingDian; linkToProperty.yRevType=Lab3D.RevType.DingDian; linkToProperty.zRevType=Lab3D.RevType.DingDian;
		labObj.linkToPropertys.Add(linkToProperty);
		linkToProperty=new Lab3D.LinkToProperty();
			linkToProperty.linkType=vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(22362);
			linkToProperty.linkNameSW=vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(22250);
			linkToProperty.position=new Vector3(0f,0f,0f);
			linkToProperty.rangeMin.x=0;
			linkToProperty.rangeMin.y=0.0436f; linkToProperty.rangeMax.y=0.1236f;
			linkToProperty.rangeMin.z=0;
			linkToProperty._rangeMin.y=0.0436f; linkToProperty._rangeMax.y=0.1236f;
			linkToProperty.xRevType=Lab3D.RevType.DingDian; linkToProperty.yRevType=Lab3D.RevType.HuaDong; linkToProperty.zRevType=Lab3D.RevType.DingDian;
		labObj.linkToPropertys.Add(linkToProperty);
		Lab3D.AddTCBoxA(labObj,vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(22250));
		// floatDates[0] starts at 0; LateUpdate turns it into particle emits and keeps only the
		// fractional remainder.
		labObj.floatDates.Add(0f);

		labObj.isMenuEnable=true;
		labObj.labMenu=new LabMenu();
			// With initMeshScale at 1 this is (30, 30, 0).
			labObj.labMenu.menuPosition=new Vector3(30*initMeshScale,30*initMeshScale,0f);
			labObj.labMenu.iCount=8;
			labObj.labMenu.strMenu=new string[8];
			labObj.labMenu.iMenuState=new int[8];
			labObj.labMenu.strMenu[0]=vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32156);
			labObj.labMenu.strMenu[1]=vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32264);
			labObj.labMenu.strMenu[2]=vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(41576);
			labObj.labMenu.strMenu[3]=vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(41690);
			labObj.labMenu.strMenu[4]=vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32374);
			labObj.labMenu.strMenu[5]=vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32478);
			labObj.labMenu.strMenu[6]=vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(21320);
			labObj.labMenu.strMenu[7]=vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19370);
			// Every item starts Hide; Update only rewrites items 0 and 1 when they are not Hide,
			// so all stay hidden unless other code changes their state.
			labObj.labMenu.iMenuState[0]=(int)EnumMenuState.Hide;
			labObj.labMenu.iMenuState[1]=(int)EnumMenuState.Hide;
			labObj.labMenu.iMenuState[2]=(int)EnumMenuState.Hide;
			labObj.labMenu.iMenuState[3]=(int)EnumMenuState.Hide;
			labObj.labMenu.iMenuState[4]=(int)EnumMenuState.Hide;
			labObj.labMenu.iMenuState[5]=(int)EnumMenuState.Hide;
			labObj.labMenu.iMenuState[6]=(int)EnumMenuState.Hide;
			labObj.labMenu.iMenuState[7]=(int)EnumMenuState.Hide;
		labObj.settingDialogName=vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32692);
		Lab3D.labObjs.Add(labObj);

	}
	void Start () {
		// HRStep rows are (height, radius) pairs in rising height order: 0.005/0.002, 0.083/0.002,
		// 0.146/0.0433. QiPaoXiuZhengDG reads such a table to keep particles inside a container.
		labObj.labRongQi.HRCount=3;
		labObj.labRongQi.degStep=6;
		labObj.labRongQi.HRStep=new float[labObj.labRongQi.HRCount,2];
		labObj.labRongQi.HRStep[0,0]=0.005f;
		labObj.labRongQi.HRStep[0,1]=0.002f;
		labObj.labRongQi.HRStep[1,0]=0.083f;
		labObj.labRongQi.HRStep[1,1]=0.002f;
		labObj.labRongQi.HRStep[2,0]=0.146f;
		labObj.labRongQi.HRStep[2,1]=0.0433f;

		labObj.labRongQi.CreatInitMesh(true,true,true);

		// HVStep rows pair a height with a value; the value of the last row also sets fMaxV below.
		labObj.labRongQi.HVCount=5;
		labObj.labRongQi.HVStep=new float[labObj.labRongQi.HVCount,2];
		labObj.labRongQi.HVStep[0,0]=0.005f*initMeshScale;
		labObj.labRongQi.HVStep[0,1]=0;
		labObj.labRongQi.HVStep[1,0]=0.08310013f*initMeshScale;
		labObj.labRongQi.HVStep[1,1]=3;
		labObj.labRongQi.HVStep[2,0]=0.1f*initMeshScale;
		labObj.labRongQi.HVStep[2,1]=10;
		labObj.labRongQi.HVStep[3,0]=0.125f*initMeshScale;
		labObj.labRongQi.HVStep[3,1]=50;
		labObj.labRongQi.HVStep[4,0]=0.145f*initMeshScale;
		labObj.labRongQi.HVStep[4,1]=100;

		labObj.labRongQi.QDCount=2;
		labObj.labRongQi.QDStep=new float[labObj.labRongQi.QDCount,3];
		labObj.labRongQi.QDStep[0,0]=60;
		labObj.labRongQi.QDStep[0,1]=0;
		labObj.labRongQi.QDStep[0,2]=0;
		labObj.labRongQi.QDStep[1,0]=15;
		labObj.labRongQi.QDStep[1,1]=100;
		labObj.labRongQi.QDStep[1,2]=0;
		
		// Column 0 becomes -90, 0 and 90 for rows 0, 1 and 2; column 1 is zero for all three.
		labObj.labRongQi.QDSolidCount=3;
		labObj.labRongQi.QDSolidStep=new float[labObj.labRongQi.QDSolidCount,2];
		for (int i=0;i<labObj.labRongQi.QDSolidCount;i++) {
			if (i==0) {
				labObj.labRongQi.QDSolidStep[i,0]=-90;
			}else if(i==1){
				labObj.labRongQi.QDSolidStep[i,0]=0;
			}else {
				labObj.labRongQi.QDSolidStep[i,0]=90;
			}
			labObj.labRongQi.QDSolidStep[i,1]=0;
		}

		// TalmeRel transforms this local point to world space and casts its ray from just below
		// it.
		labObj.labRongQi.talmeRelPoint=new Vector2(-0.0434f,0.1458f);
		labObj.labRongQi.speedXiShuQD=20;
		labObj.labRongQi.isFaMenOpen=true;
		labObj.labRongQi.yBottomQD=0.083f;
		labObj.labRongQi.yRongQi=0;
		// With initMeshScale 1 this is 0.145-0.05 = 0.095; TalmeRel compares the source point's
		// height above the receiver's yBottomQD point against the receiver's value.
		labObj.labRongQi.maxHeightQD=0.145f*initMeshScale-0.05f;//从瓶底

		labObj.labRongQi.daoGuanAxisMin=new Vector3(0,0.083f*initMeshScale,0);
		labObj.labRongQi.daoGuanAxisMax=new Vector3(0,0.145f*initMeshScale,0);
		labObj.labRongQi.daoGuanAxisR=0.01f*initMeshScale;

		// The last HVStep value times 1e-06, here 100 * 1e-06 = 0.0001; initGasDX runs after this
		// is set.
		labObj.chemContainer.fMaxV=labObj.labRongQi.HVStep[labObj.labRongQi.HVCount-1,1]*1e-06f;
		LabRongQi.initGasDX(labObj.chemContainer); 

		#region PS
		labObj.labRongQi.psSolidQiPaoPosition=new Vector3(0,0.005f,0);
		labObj.labRongQi.psLiquidQiPaoPosition=new Vector3(0f,0.005f,0f);
		labObj.labRongQi.psChenDianTypeAPosition=new Vector3(0,0.05f,0);

		// Each particle system is cached with its emission and shape modules and stopped;
		// DrawQiPao, DrawChenDian and PSXiuZheng drive them afterwards.
		labObj.labRongQi.psSolidQiPao=gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
		labObj.labRongQi.emSolidQiPao=labObj.labRongQi.psSolidQiPao.emission;
		labObj.labRongQi.shapeSolidQiPao=labObj.labRongQi.psSolidQiPao.shape;
		labObj.labRongQi.psSolidQiPao.Stop();

		labObj.labRongQi.psLiquidQiPao=gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
		labObj.labRongQi.emLiquidQiPao=labObj.labRongQi.psLiquidQiPao.emission;
		labObj.labRongQi.shapeLiquidQiPao=labObj.labRongQi.psLiquidQiPao.shape;
		labObj.labRongQi.psLiquidQiPao.Stop();

		labObj.labRongQi.psChenDianTypeA=gmePSChenDianTypeA.GetComponent<ParticleSystem>();
		labObj.labRongQi.emChenDianTypeA=labObj.labRongQi.psChenDianTypeA.emission;
		labObj.labRongQi.shapeChenDianTypeA=labObj.labRongQi.psChenDianTypeA.shape;
		labObj.labRongQi.psChenDianTypeA.Stop();

		labObj.labRongQi.psChenDianTypeB=gmePSChenDianTypeA.GetComponent<ParticleSystem>();
		labObj.labRongQi.emChenDianTypeB=labObj.labRongQi.psChenDianTypeB.emission;
		labObj.labRongQi.shapeChenDianTypeB=labObj.labRongQi.psChenDianTypeB.shape;
		labObj.labRongQi.psChenDianTypeB.Stop();
		#endregion

		// Rotation is rebuilt from identity with Rotate, so it matches eulerAngles0 whatever the
		// prefab rotation was.
		labObj.gmeObj.transform.position=labObj.position0;
		labObj.gmeObj.transform.rotation=Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale=labObj.scale0;

		// Awake sets isRigidbody false, so this block only runs if something changes it before
		// Start.
		if (labObj.isRigidbody) {
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity=labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic=labObj.isKinematic;
		}
		// Clamps first, then refreshes link positions, then runs one Update so contents, mass and
		// links are set up before the first frame.
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Update();
	}
	/// <summary>
	/// Keeps another container's particles inside it: each particle is moved into otherLabobj's
	/// local space, drifted outward from the emitter, then removed if above the liquid surface,
	/// clamped if at the end row, or pulled back if outside the wall, and finally written back to
	/// world space.
	/// </summary>
	void QiPaoXiuZhengDG (ParticleSystem ps,LabObjectChem otherLabobj) {
		Vector3 obj0InObj1=otherLabobj.gmeObj.transform.InverseTransformPoint(ps.transform.position);
		// Sized to the current count; GetParticles returns how many are alive, and only those are
		// processed and set back.
		ParticleSystem.Particle[] m_Particles=new ParticleSystem.Particle[ps.particleCount];
		int numParticlesAlive=ps.GetParticles(m_Particles);
		bool isDaoZhi=otherLabobj.labRongQi.isDaoZhi;
		float talmeRelRad=otherLabobj.labRongQi.oldTalmeRelDeg*Mathf.Deg2Rad;
		int last=otherLabobj.labRongQi.HRCount-1;
		Vector3 vTmp;
		float x,y,z,dx,dz,ftmp,rad,rate,yEdge;
		bool ok,isOut,isAtEdge;
		// Particles are kept 0.0025 units inside every surface and wall they are tested against.
		const float border=0.0025f;

		for (int i=0;i<numParticlesAlive;i++) {
			vTmp=otherLabobj.gmeObj.transform.InverseTransformPoint(m_Particles[i].position);
			x=vTmp.x;
			y=vTmp.y;
			z=vTmp.z;

			//围绕发射点缓慢向外扩散
			dx=x-obj0InObj1.x;
			dz=z-obj0InObj1.z;
			// Radius grows by 0.01 per second along the same direction; at radius 0.004 and
			// deltaTime 0.02 the new radius is 0.0042.
			rate=Mathf.Sqrt(dx*dx+dz*dz)+0.01f*Time.deltaTime;
			rad=Math3D.XYToRad(dx,dz);
			x=obj0InObj1.x+rate*Mathf.Cos(rad);
			z=obj0InObj1.z+rate*Mathf.Sin(rad);

			// When isDaoZhi, a particle is out below cutPlanePosition.y and the edge is the top
			// row height; otherwise the surface is a plane tilted by talmeRelRad and the edge is
			// the bottom row height.
			if (isDaoZhi) {
				isOut=y-border<otherLabobj.labRongQi.cutPlanePosition.y;
				isAtEdge=y+border>otherLabobj.labRongQi.HRStep[last,0];
				yEdge=otherLabobj.labRongQi.HRStep[last,0]-border;
			}else {
				// The particle and the cut-plane point are both projected on (sin, cos) of the
				// tilt; at zero tilt this reduces to y > cutPlanePosition.y - border.
				isOut=x*Mathf.Sin(talmeRelRad)+y*Mathf.Cos(talmeRelRad)>-border+otherLabobj.labRongQi.cutPlanePosition.y*Mathf.Cos(talmeRelRad)+otherLabobj.labRongQi.cutPlanePosition.x*Mathf.Sin(talmeRelRad);
				isAtEdge=y<otherLabobj.labRongQi.HRStep[0,0]+border;
				yEdge=otherLabobj.labRongQi.HRStep[0,0]+border;
			}

			ok=false;
			rate=Mathf.Sqrt(x*x+z*z);
			rad=Math3D.XYToRad(x,z);
			if (isOut) {//已出液面，移除
				// Moved far away with zero remaining lifetime, so the particle system drops it.
				m_Particles[i].position=new Vector3(0,1e+30f,0);
				m_Particles[i].remainingLifetime=0;
				ok=true;
			}else if (isAtEdge) {//在端口处
				// Radius is clamped to row 0's radius minus border, and vertical velocity is
				// zeroed so the particle rests at yEdge.
				ftmp=otherLabobj.labRongQi.HRStep[0,1]-border;
				if (rate>ftmp) {
					vTmp=new Vector3(ftmp*Mathf.Cos(rad),yEdge,ftmp*Mathf.Sin(rad));
				}else {
					vTmp=new Vector3(x,yEdge,z);
				}
				m_Particles[i].position=otherLabobj.gmeObj.transform.TransformPoint(vTmp);
				m_Particles[i].velocity=new Vector3(m_Particles[i].velocity.x,0,m_Particles[i].velocity.z);
				ok=true;
			}else {
				// Wall radius is interpolated linearly between the two rows around y; with this
				// file's table, y = 0.1145 gives fraction 1-(0.146-0.1145)/0.063 = 0.5, radius
				// 0.002+0.5*0.0413 = 0.02265, less border gives 0.02015. A y outside every row
				// band gets no wall clamp.
				for (int j=0;j<last;j++) {
					if (y>=otherLabobj.labRongQi.HRStep[j,0] && y<otherLabobj.labRongQi.HRStep[j+1,0]) {
						ftmp=otherLabobj.labRongQi.HRStep[j,1]+(1-(otherLabobj.labRongQi.HRStep[j+1,0]-y)/(otherLabobj.labRongQi.HRStep[j+1,0]-otherLabobj.labRongQi.HRStep[j,0]))*(otherLabobj.labRongQi.HRStep[j+1,1]-otherLabobj.labRongQi.HRStep[j,1])-border;
						if (rate>ftmp) {//在容器壁外，搬回去
							vTmp=new Vector3(ftmp*Mathf.Cos(rad),y,ftmp*Mathf.Sin(rad));
							m_Particles[i].position=otherLabobj.gmeObj.transform.TransformPoint(vTmp);
							ok=true;
						}
						break;
					}
				}
			}
			// Particles not handled above still receive the outward drift.
			if (!ok) {
				m_Particles[i].position=otherLabobj.gmeObj.transform.TransformPoint(new Vector3(x,y,z));
			}
		}
		ps.SetParticles(m_Particles,numParticlesAlive);
	}
	void LateUpdate(){
		LabObjectChem otherLab;
		ParticleSystem psQiPao;
		ParticleSystem.EmissionModule emQiPao;
		float qiPaoCount;
		int emitCount;
		// Reshapes this object's own particle systems each frame; the last argument is 0 for both
		// bubble systems and 1 for the ChenDian system.
		LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao,labObj,gmePSQiPaoTypeA.transform.localPosition,0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao,labObj,gmePSQiPaoTypeB.transform.localPosition,0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA,labObj,gmePSChenDianTypeA.transform.localPosition,1);

		// Null means this object's position is in no container's liquid, so bubbles are stopped
		// and cleared.
		otherLab=LabRongQi.WorldPositionInWitchRongQiInWater(this.transform.position);
		psQiPao=psQiPaoTypeC1;
		emQiPao=emQiPaoTypeC1;

		if (otherLab==null) {
			psQiPao.Stop();
			psQiPao.Clear();
			return;
		}
		// Outside edit station 1 the system is paused, so existing particles stay put.
		if (Lab3D.iEditStation!=1) {
			psQiPao.Pause();
			return;
		}
		if (otherLab.chemContainer.all_yeti_tiji<=0.1f) {
			psQiPao.Stop();
			psQiPao.Clear();
			return;
		}
		// Scales the stored amount by temperature over standard and divides by pressure over
		// standard and by 0.06544985. At standard conditions with floatDates[0] = 0.2, qiPaoCount
		// is about 3.056, three particles are emitted and about 0.00365 is kept. A count of 1 or
		// less emits nothing and leaves the amount untouched.
		qiPaoCount=labObj.floatDates[0]*(otherLab.chemContainer.wenduK/Lab3D.standardT)/(otherLab.chemContainer.fPa/Lab3D.standardAP)/0.06544985f;
		emitCount=(int)qiPaoCount;
		if (qiPaoCount>1f) {
			// The remainder is kept before the cap of six, so any count above six is dropped
			// rather than carried to the next frame.
			labObj.floatDates[0]=labObj.floatDates[0]*(qiPaoCount-emitCount)/qiPaoCount;
			if (emitCount>6)emitCount=6;
			Math3D.intVar1+=emitCount;
			psQiPao.Emit(emitCount);
		}
		// Zero rate means Play only keeps the system alive; no continuous emission is added.
		emQiPao.rate=new ParticleSystem.MinMaxCurve(0);
		psQiPao.Play();

		QiPaoXiuZhengDG(psQiPao,otherLab);
	}
	void Update () {
		labObj.chemContainer.isMiFeng=false;
		// Item 0 is enabled only when not sealed, not tilted, not isDaoZhi, and linked to at most
		// one object whose link type matches the tested one; any failing check sets state 0. Item
		// 1 is enabled only while tilted or isDaoZhi.
		if (labObj.isMenuEnable && labObj.isMenuAutoControl) {
			if (labObj.labMenu.iMenuState[0]!=(int)EnumMenuState.Hide) {
				labObj.labMenu.iMenuState[0]=LabMenu.MENU_STATE_ENABLE;
				if (labObj.chemContainer.isMiFeng)labObj.labMenu.iMenuState[0]=0;
				if (labObj.labRongQi.isTalmeRel)labObj.labMenu.iMenuState[0]=0;
				if (labObj.labRongQi.isDaoZhi)labObj.labMenu.iMenuState[0]=0;
				if (labObj.linkedTos.Count>1)labObj.labMenu.iMenuState[0]=0;
				if (labObj.linkedTos.Count==1 && labObj.linkedTos[0].linkType!=vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))labObj.labMenu.iMenuState[0]=0;
			}
			if (labObj.labMenu.iMenuState[1]!=(int)EnumMenuState.Hide) {
				labObj.labMenu.iMenuState[1]=LabMenu.MENU_STATE_ENABLE;
				if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)labObj.labMenu.iMenuState[1]=0;
			}
		}

		// While tilted, the container found earlier is kept and supplies the transfer; otherwise
		// it is re-found from linkedBys by link name, the last match winning.
		if (labObj.labRongQi.isTalmeRel) {
			if (otherLab!=null)TalmeRel();
		}else {
			otherLab=null;
			foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys) {
				if (linkedBy.linkByNameSW==vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(41806)) {
					otherLab=Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid) as LabObjectChem;
				}
			}
		}
		// The linked container copies this object's rotation so the two tilt together.
		if (otherLab!=null) {
			otherLab.gmeObj.transform.eulerAngles=labObj.gmeObj.transform.eulerAngles;
		}

		labObj.labRongQi.DrawAll(labObj,ref gmeLiquidMesh,ref gmeGasMesh,ref gmeSolidMeshFenMo,ref gmeSolidMeshKeLi);
		labObj.labRongQi.DrawQiPao(labObj,ref gmePSQiPaoTypeA,ref gmePSQiPaoTypeB);
		labObj.labRongQi.DrawChenDian(labObj,ref gmePSChenDianTypeA,ref gmePSChenDianTypeA);
		if (labObj.labRongQi.isTalmeRel) {
			labObj.labRongQi.DealTalmeRel(labObj,0);
		}
		labObj.labRongQi.DealYiChu(labObj);

		// Mass is rebuilt each frame: 0.05 plus all_zhi_liang * 0.001 minus all_fuli, plus the
		// masses of linked-by objects; with all_zhi_liang 20 and all_fuli 0.005 the base is 0.065.
		// Linked objects on the tested layer are skipped while the mouse is down.
		labObj.mass=0.05f;
		labObj.mass+=labObj.chemContainer.all_zhi_liang*0.001f-labObj.chemContainer.all_fuli;
		LabObject _labObj;
		foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys) {
			_labObj=Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
			if (Lab3D.mouseState==MouseState.MouseDown && _labObj.gmeObj.layer==LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))continue;
			labObj.mass+=_labObj.mass;
		}

		// While the object is on the tested layer and the mouse is down, its rigidbody is stopped;
		// otherwise gravity and kinematic come from labObj and horizontal velocity is zeroed.
		if (gmeObjMain.layer==LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState==MouseState.MouseDown) {
			if (labObj.gmeObj.GetComponent<Rigidbody>()!=null) {
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity=false;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic=false;
				labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity=new Vector3(0f,0f,0f);
			}
		}else if (labObj.gmeObj.GetComponent<Rigidbody>()!=null) {
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity=labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic=labObj.isKinematic;
			labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
			labObj.gmeObj.GetComponent<Rigidbody>().velocity=new Vector3(0f,labObj.gmeObj.GetComponent<Rigidbody>().velocity.y,0f);
		}

		if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer==LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812))) {
			gmeBody.GetComponent<Renderer>().shadowCastingMode=ShadowCastingMode.On;
		}else {
			gmeBody.GetComponent<Renderer>().shadowCastingMode=ShadowCastingMode.Off;
		}

		// While tilted or isZhenDang, every link-by point and every link-to point except the
		// tested type is disabled so nothing attaches mid-pour; otherwise all are re-enabled.
		if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang) {
			foreach (Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys) {
				linkByProperty.isEnable=false;
			}
			foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys) {
				if (linkToProperty.linkType!=vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))linkToProperty.isEnable=false;
			}
		}else {
			foreach (Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys) {
				linkByProperty.isEnable=true;
			}
			foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys) {
				linkToProperty.isEnable=true;
			}
		}

		// Link points are refreshed before Lab3D updates links and again after the move and
		// clamps, so other objects read points that match this frame's final position.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}
	public void UpdateLinkByPropertys () {
		labObj.linkByPropertys[0].position=linkByCenter.transform.position;
	}
	public void UpdateLinkToPropertys () {
		labObj.linkToPropertys[0].position=linkToCenter.transform.position;
		labObj.linkToPropertys[1].position=linkToCenter.transform.position;
		labObj.linkToPropertys[2].position=linkToCenter.transform.position;
		labObj.linkToPropertys[3].position=linkToCenter.transform.position;
	}
	/// <summary>
	/// Skipped while the object is on the tested layer with the mouse down. Other link types snap
	/// the object so linkToCenter meets the linked point plus relativePosition; the tested type
	/// only copies the linked object's z, and only when on that layer or when it is the sole link.
	/// </summary>
	public void UpdateTransFormForLink () {
		if (gmeObjMain.layer==LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState==MouseState.MouseDown)return;
		GameObject gme;
		foreach (Lab3D.LinkedTo linkedTo0 in labObj.linkedTos) { Lab3D.LinkedTo linkedTo=linkedTo0;
			if (linkedTo.linkType!=vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940)) {
				labObj.gmeObj.transform.position=linkedTo.linkByProperty.position+linkedTo.relativePosition-linkToCenter.transform.localPosition;
			}else if (labObj.gmeObj.layer==LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) || labObj.linkedTos.Count==1) {
				gme=Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				labObj.gmeObj.transform.position=new Vector3(labObj.gmeObj.transform.position.x,labObj.gmeObj.transform.position.y,gme.transform.position.z);
			}
		}
	}
	/// <summary>
	/// Casts 0.5 units down from just below talmeRelPoint on the tested layer to find a receiving
	/// container, then moves material from otherLab's container into it.
	/// </summary>
	void TalmeRel () {
		Vector3 v3=labObj.gmeObj.transform.TransformPoint(labObj.labRongQi.talmeRelPoint)-new Vector3(0,0.001f,0);
		Ray r=new Ray(v3,Vector3.down);
		int layerMask=1<<LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(4508));
		RaycastHit hit;
		if (!Physics.Raycast(r,out hit,0.5f,layerMask))return;
		GameObject gmeOther=Lab3D.GetRootGameObjectFormChild(hit.transform.gameObject,1);
		if (gmeOther.name==labObj.name)return;
		LabObjectChem receiverLab=Lab3D.FindLabObjectByGameObject(gmeOther) as LabObjectChem;
		if (receiverLab==null)return;
		if (receiverLab.labRongQi.isTalmeRel)return;
		if (receiverLab.chemContainer.isMiFeng)return;
		// The receiver must be near upright: z angle under 1 degree, or within 11 degrees of 360.
		if (Mathf.Abs(gmeOther.transform.eulerAngles.z)<1.0f || Mathf.Abs(gmeOther.transform.eulerAngles.z-360)<11.0f) {
		}else {
			return;
		}
		// The receiver's yBottomQD point in world height; the source point must be less than the
		// receiver's maxHeightQD above it.
		float otherPointY=gmeOther.transform.TransformPoint(0, receiverLab.labRongQi.yBottomQD, 0).y;
		if (!(v3.y-otherPointY<receiverLab.labRongQi.maxHeightQD))return;
		// Amount per frame is 0.05 * deltaTime * speedXiShuQD; with speed 20 and deltaTime 0.02
		// this is 0.02.
		LabRongQi.SendYaoPin(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(41820),otherLab.chemContainer,receiverLab.chemContainer,0.05f*Time.deltaTime*labObj.labRongQi.speedXiShuQD);//传导物质
		receiverLab.labRongQi.isNeedInitSolid=true;
	}
}
