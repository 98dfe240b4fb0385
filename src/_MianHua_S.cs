/*
 * Sets up a movable lab object that attaches to other lab objects and follows them. Awake
 * registers it in Lab3D.labObjs with position limits, a one-entry menu and a "KongJian" link
 * property for "锥形瓶". Start puts the object back to its stored position, rotation and scale. Each
 * Update rescales the first child to match the type of a linked "KongJian" object and moves the
 * link points to the LinkToCenter child. Unless the object is on "LinkLayer" while
 * Lab3D.mouseState is 1, it then moves to follow its links.
 */
using UnityEngine;
using Valve.VR;

public class _MianHua_S : MonoBehaviour {
	LabObject labObj;
	GameObject linkToCenter;
	bool isFirstShiGuanJia;
	float timeJiShi;
	//---Awake

	void Awake(){ 
		labObj=new LabObject();
		labObj.gmeObj=gameObject;
		labObj.limitEXType=1;
		labObj.limitEYType=1;
		labObj.limitEZType=0;
		
		labObj.limitPXType=2;//Range=2
		labObj.limitPYType=2;//Range=2
		labObj.limitPZType=2;//Range=2
		
		// The x and z limits sit 0.016 inside the desktop bounds on each side, while y keeps the
		// desktop range. For example, a desktopMin.x of -0.5 gives a minimum x of -0.484.
		labObj.limitMinPosition=new Vector3(Lab3D.labScene.desktopMin.x+0.016f,Lab3D.labScene.desktopMin.y,Lab3D.labScene.desktopMin.z+0.016f);
		labObj.limitMaxPosition=new Vector3(Lab3D.labScene.desktopMax.x-0.016f,Lab3D.labScene.desktopMax.y,Lab3D.labScene.desktopMax.z-0.016f);
		
		labObj.isMenuEnable=true;
		labObj.labMenu=new LabMenu();
		labObj.labMenu.menuPosition=new Vector3(30,30,0);
		
		
		labObj.type="Lample";
		
		labObj.prefabName="EMB_MT_Mianhua";
		labObj.parentName="";
		labObj.eulerAngles0=transform.eulerAngles;
		// The post-increment gives each instance its own number, and labObj.name copies the final
		// name.
		gameObject.name="Lample"+Lab3D.ObjNameNO++;
		labObj.name=gameObject.name;
			labObj.labMenu.iCount=1;
			labObj.labMenu.strMenu=new string[1];
			labObj.labMenu.strMenu[0]="点击使锥形瓶移动到内外焰";
			labObj.labMenu.iMenuState=new int[1];
			labObj.labMenu.iMenuState[0]=2;
			
			// UpdateLinkToPropertys reads this child every frame, so the prefab needs a child
			// whose name starts with "LinkToCenter".
			linkToCenter=Lab3D.GetChildGameObjectStartsWith(gameObject,"LinkToCenter");
			
		// intDates[0] holds a z angle in degrees. Start and Update copy it into
		// limitMinEulerAngles, and UpdateTransFormForLink takes it from the linked object.
		labObj.intDates.Add(0);
		
		Lab3D.LinkToProperty ltp=new Lab3D.LinkToProperty();
		ltp.rangeMin.x=0;
		ltp.rangeMin.y=0;
		ltp.rangeMin.z=0;
		ltp.xRevType=1;//0：只正 1 ：只负 2：都可
		ltp.yRevType=1;//0:只正 1:只负 2:都可
		ltp.zRevType=1;//0:只正 1:只负 2:都可
		ltp.position=new Vector3(0,0,0);
		ltp.linkNameSW="锥形瓶";
		ltp.linkType="KongJian";	
		
		labObj.linkToPropertys.Add(ltp);
		
		Lab3D.AddTCBoxA(labObj,"Lample");
		
		labObj.limitMinEulerAngles=new Vector3(0,0,0); 
		labObj.isKinematic=false; 
		labObj.isUseGravity=false; 
		labObj.isRigidbody=false; 
		labObj.isCastShadows=true; 
		labObj.scale0=transform.localScale;
		labObj.position0=transform.position;

		Lab3D.labObjs.Add(labObj);
	}

	// Use this for initialization
	//---Start
	void Start () {
			labObj.gmeObj.transform.position=labObj.position0;
			labObj.gmeObj.transform.rotation=Quaternion.identity;
			labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
				labObj.gmeObj.transform.localScale=labObj.scale0;
			if(labObj.isRigidbody){
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity=labObj.isUseGravity;
 				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic=labObj.isKinematic;
			}
		// The int cast drops the fraction, so 12.7 becomes 12.
		labObj.limitMinEulerAngles=new Vector3(0,0,(int)(labObj.intDates[0]));

			Lab3D.FixPosition(labObj);
			Lab3D.FixVelocity(labObj);

 			UpdateLinkByPropertys();
			UpdateLinkToPropertys();
	}
	
	// Update is called once per frame
	//---Update
	void Update () {
		labObj.limitMinEulerAngles=new Vector3(0,0,(int)(labObj.intDates[0]));
		
		// Each matching "KongJian" link overwrites the same child scale, so the last matching link
		// in the list sets the final scale.
		if(labObj.linkedTos.Count>1){
	  		for(int e=0;e<labObj.linkedTos.Count;e++){
	  			if(labObj.linkedTos[e].linkType!="KongJian")
	  				continue;
				LabObject lobChild=Lab3D.FindLabObjectByGuid(labObj.linkedTos[e].guid);
				if(lobChild.type=="Putong"){
					transform.GetChild(0).transform.localScale=new Vector3(0.8f,0.9f,0.8f);
					
				}else if(lobChild.type=="Sojutu"){
					transform.GetChild(0).transform.localScale=new Vector3(0.6f,0.7f,0.6f);
					
				}else if(lobChild.type=="ChangPaoTu"){
					transform.GetChild(0).transform.localScale=new Vector3(0.5f,0.6f,0.5f);
					
				}
			}
		}

		// The link properties are refreshed both before and after the move and the FixPosition
		// clamp, so other objects read link points that match the final position.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}
  
	//------------------------- 
  	//---UpdateLinkByPropertys 更新连接参数_被连接为A段
	public void UpdateLinkByPropertys(){
 
	}	 
  	//---UpdateLinkToPropertys 更新连接参数_连接到B段
	public void UpdateLinkToPropertys(){
		// Both link-to entries follow the world position of the LinkToCenter child, so index 1 has
		// to exist when this runs.
		labObj.linkToPropertys[0].position=linkToCenter.transform.position;
		labObj.linkToPropertys [1].position=linkToCenter.transform.position;
	}
	
	
	 
   	//当物体为连接段时
  	//---UpdateTransFormForLink 更新连接坐标 被其它物体连接
	public void UpdateTransFormForLink(){ 
		
			
		// While this holds, the object is not moved to follow its links. Instead the two fields
		// are reset.
		if(gameObject.layer==LayerMask.NameToLayer("LinkLayer") && Lab3D.mouseState==1){
			timeJiShi=0;
			isFirstShiGuanJia=true;

		}else{
			LabObject labChild;
			GameObject gmeChild;
			Vector3 dir;
			foreach(Lab3D.LinkedTo lft in labObj.linkedTos){

				if(lft.linkType!="LinkTypeZ"){
					labChild=Lab3D.FindLabObjectByGuid(lft.guid);
					// The object sits at the link point plus the relative offset, moved 20% of the
					// way toward the linked object. With the link point at (0,0,0), no offset and
					// the linked object at (0,1,0), it ends up at (0,0.2,0).
					dir=labChild.gmeObj.transform.position-lft.linkByProperty.position;
					labObj.gmeObj.transform.position=lft.linkByProperty.position+lft.relativePosition+dir*0.2f;
					labObj.intDates[0]=labChild.intDates[0];
					// Resetting the rotation before Rotate makes the z angle absolute, so it does
					// not build up from frame to frame.
					labObj.gmeObj.transform.rotation=Quaternion.identity;
					labObj.gmeObj.transform.Rotate(0,0,labObj.intDates[0]);
				}else if(labObj.gmeObj.layer==LayerMask.NameToLayer("LinkLayer") || labObj.linkedTos.Count==1){
					gmeChild=Lab3D.FindLabObjectByGuid(lft.guid).gmeObj;
 					labObj.gmeObj.transform.position=new Vector3(labObj.gmeObj.transform.position.x,labObj.gmeObj.transform.position.y,gmeChild.transform.position.z);
				}

			}}} 
}
