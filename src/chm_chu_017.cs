/*
 * Sets up the "chm_chu_017" scene. Start sets the scene names, the camera defaults and a gray
 * background. The first Update finds the lab object whose gameObject is gmeJiQiPingO2, empties its
 * container and adds "08O2" and "85H2". Every frame after that, it sets some of that object's menu
 * states to 0. CSXY calls Lab3D.Init1 and then reloads this scene.
 */
using UnityEngine;
using UnityEngine.UI; 
 
public class chm_chu_017 : MonoBehaviour {
	public GameObject gmeJiQiPingO2;
	public GameObject TieJiaA,TieJiaB;
	
	LabObjectChem labO2;
	bool isFirstUpdate=true;
	Camera ca;
	//---初始化
	void Start () {
		Lab3D.currentSceneName="chm_chu_017";
		Lab3D.currentSceneTitleName="木条燃烧";
		Lab3D.currentSceneNotesName="打开A弹簧夹和B弹簧夹，开启和关闭导气管上的平推开关，观察木条的现象。";
		Lab3D.titleNamePY="19.0E9.10453D-D7-2344E-EB2-4L-4b6H-4C-41225-8nM-340J82--2MM-8A2DE-725-3bL25N-BIN";
		Lab3D.labScene.initLookAtPosition1=new Vector3(0,0.15f,0);
		Lab3D.labScene.initCameraPosition1=new Vector3(0f,0.2f,-0.5f);
		Lab3D.labScene.initfieldOfView1=Lab3D.labScene.initFieldOfView1Value;
		Lab3D.labScene.backGroundColor1=new Color(80f/255f,80f/255f,80f/255f);
		Lab3D.labScene.initCamrea(GameObject.Find("TZ_YanShiQi").GetComponent<Camera>(),1);
		ca=Camera.main;
	}

   // Update is called once per frame
	void Update() { 
		// The search runs only once, on the first frame, after the other scripts have had a chance
		// to register in Lab3D.labObjs.
		if(isFirstUpdate){
			foreach(LabObject obj in Lab3D.labObjs){
				if(obj.gmeObj==gmeJiQiPingO2){
					labO2=obj as LabObjectChem;
					labO2.chemContainer.ClearYP();
					labO2.chemContainer.AddYP("08O2",1f);
					labO2.chemContainer.AddYP("85H2",0.27364665f/Lab3D.standardV*0.9317755f);
					labO2.isMenuAutoControl=true;
				}
			}
		
			isFirstUpdate=false;
		}
		
			// These indices are set to 0 on every frame, so menu entries 0–4, 7 and 8 stay at 0
			// even if other code changes them.
			labO2.labMenu.iMenuState[0]=0;
	  		labO2.labMenu.iMenuState[1]=0;
	  		labO2.labMenu.iMenuState[2]=0;
	  		labO2.labMenu.iMenuState[3]=0;
	  		labO2.labMenu.iMenuState[4]=0;
	  		labO2.labMenu.iMenuState[7]=0;
	  		labO2.labMenu.iMenuState[8]=0;
 
	}
	public void CSXY(){ 
		Lab3D.Init1();
		UnityEngine.SceneManagement.SceneManager.LoadScene("chm_chu_017");
	}
}
