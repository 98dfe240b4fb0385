/*
 * Sets up a 3D chemistry lab scene and guides the user through it with prompts. Awake loads the
 * language table that Start later reads. Start sets up the camera, matches each entry in
 * Lab3D.labObjs to one of the inspector objects, and fills the matching containers with their
 * starting reagents. Update moves the step counter istate from 0 to 3 as substances appear in the
 * tubes or in labMianBao, and shows the next prompt at each step. CXSY resets the shared Lab3D
 * state and reloads the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class chm_gao_056_S : MonoBehaviour {

	public GameObject gmeShiGuan;
	public GameObject gmeShiGuan2;

	public GameObject gmeShiJiPing1;
	public GameObject gmeShiJiPingDiGuan1;

	public GameObject gmeShiJiPing2;
	public GameObject gmeShiJiPingDiGuan2;

	public GameObject gmeShiJiPing3;
	public GameObject gmeShiJiPingDiGuan3;

	public GameObject gmeShiJiPing4;
	public GameObject gmeShiJiPingDiGuan4;

	public GameObject gmeZhengFaMing;
	public GameObject gmeGuangKouPing;
	public GameObject gmeMianBao;

	/// <summary>
	/// These are filled only in Start, by matching gmeObj. Update reads labShiGuan, labShiGuan2 and
	/// labMianBao every frame, so those three objects must be in Lab3D.labObjs.
	/// </summary>
	LabObjectChem labShiGuan;
	LabObjectChem labShiGuan2;

	LabObjectChem labShiJiPing1;
	LabObjectChem labShiJiPingDiGuan1;

	LabObjectChem labShiJiPing2;
	LabObjectChem labShiJiPingDiGuan2;

	LabObjectChem labShiJiPing3;
	LabObjectChem labShiJiPingDiGuan3;

	LabObjectChem labShiJiPing4;
	LabObjectChem labShiJiPingDiGuan4;

	LabObjectChem labZhengFaMing;
	LabObjectChem labGuangKouPing;
	LabObjectChem labMianBao;

	/// <summary>
	/// 0 waits for Na2CO3 in the first tube, 1 waits for BaCl2, 2 waits for the 12 mol/L acid in
	/// labMianBao, and 3 is final. Only a reload brings it back to 0.
	/// </summary>
	int istate = 0;

	public GameObject buttonCXSY;

	/// <summary>
	/// Prompt texts are looked up once in Start, so Update never indexes languagesDic.
	/// </summary>
	string strStep2;
	string strStep3;
	string strStep4;

	string strBuZhou2;
	string strBuZhou3;
	string strBuZhou4;
    void Awake()
    {
		// Awake runs before Start, so languagesDic is loaded before Start reads its keys.
		Lab3D.environmentQiTi="ENVIRONMENT_QITI";
		Scene scene = SceneManager.GetActiveScene();
		Lab3D.LoadLanguages(scene.name);
    }
	// Use this for initialization
	void Start ()
	{
		// These camera fields carry the 1 suffix, matching the index 1 passed to initCamrea below.
		Lab3D.labScene.initCameraPosition1 = new Vector3(-0.01f,0.28f, - 0.61f);
		Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.01f,0.23f,0);
		Lab3D.labScene.initfieldOfView1=60;
		Lab3D.labScene.backGroundColor1=new Color(0.3137255f,0.3137255f,0.3137255f,1);
		Lab3D.labScene.initCamrea(GameObject.Find("Camera3").GetComponent<Camera>(),1);
		Lab3D.currentSceneName="Chemistry_3D_08";
		Lab3D.currentSceneTitleName="chemistry/0806/chm_gao_056_S(化学_0806";
		Lab3D.currentSceneNotesName="chm_000_Notes";
		Lab3D.titleNamePY = "0806";

		buttonCXSY.GetComponent<RectTransform>().anchoredPosition=new Vector2(-46.6f,0);

		foreach(LabObject labObject in Lab3D.labObjs)
		{
			if(labObject.gmeObj==gmeShiGuan)
			{
				// Menu entries from index 3 up to iCount are hidden and entries 0 to 2 stay
				// visible; with iCount 6, entries 3, 4 and 5 are hidden.
				for(int i=3;i<labObject.labMenu.iCount;i++)
				{
					labObject.labMenu.iMenuState[i]=(int)EnumMenuState.Hide;
				}
				labShiGuan=labObject as LabObjectChem;
				labShiGuan.chemContainer.AddYP_By_ml("H2O",5);
				// This is only the starting value, because Update resets isDissolving from the
				// temperature every frame.
				labShiGuan.chemContainer.isDissolving=true;
			}
			else if(labObject.gmeObj==gmeShiJiPing1)
			{
				labShiJiPing1=labObject as LabObjectChem;
				labShiJiPing1.chemContainer.AddYP("HCl",0.1f);
				labShiJiPing1.chemContainer.AddYP_By_ml("H2O",50);
				// speedXiShuQD is set on the four bottles but not on their droppers.
				labShiJiPing1.labRongQi.speedXiShuQD=1;
			}
			else if(labObject.gmeObj==gmeShiJiPingDiGuan1)
			{
				labShiJiPingDiGuan1=labObject as LabObjectChem;
				labShiJiPingDiGuan1.chemContainer.AddYP("HCl",0.01f);
				// Each dropper gets 2 ml of the same mixture its bottle holds in 50 ml.
				labShiJiPingDiGuan1.chemContainer.AddYP_By_ml("H2O",2);
			}
			else if(labObject.gmeObj==gmeShiJiPing2)
			{
				labShiJiPing2=labObject as LabObjectChem;
				labShiJiPing2.chemContainer.AddYP_By_ml("盐酸(12mol/L)",50);
				labShiJiPing2.labRongQi.speedXiShuQD=1;
			}
			else if(labObject.gmeObj==gmeShiJiPingDiGuan2)
			{
				labShiJiPingDiGuan2=labObject as LabObjectChem;
				labShiJiPingDiGuan2.chemContainer.AddYP_By_ml("盐酸(12mol/L)",2);
			}
			else if(labObject.gmeObj==gmeShiJiPing3)
			{
				labShiJiPing3=labObject as LabObjectChem;
				labShiJiPing3.chemContainer.AddYP_By_ml("H2O",50);
				labShiJiPing3.chemContainer.AddYP("REAGENT_PLACEHOLDER",0.01f);
				labShiJiPing3.labRongQi.speedXiShuQD=1;
			}
			else if(labObject.gmeObj==gmeShiJiPingDiGuan3)
			{
				labShiJiPingDiGuan3=labObject as LabObjectChem;
				labShiJiPingDiGuan3.chemContainer.AddYP_By_ml("H2O",2);
				labShiJiPingDiGuan3.chemContainer.AddYP("REAGENT_PLACEHOLDER",0.0004f);
			}
			else if(labObject.gmeObj==gmeShiJiPing4)
			{
				labShiJiPing4=labObject as LabObjectChem;
				labShiJiPing4.chemContainer.AddYP("BaSO4",0.1f);
				labShiJiPing4.chemContainer.AddYP_By_ml("H2O",50);
				labShiJiPing4.labRongQi.speedXiShuQD=1;
			}
			else if(labObject.gmeObj==gmeShiJiPingDiGuan4)
			{
				labShiJiPingDiGuan4=labObject as LabObjectChem;
				labShiJiPingDiGuan4.chemContainer.AddYP("BaSO4",0.04f);
				labShiJiPingDiGuan4.chemContainer.AddYP_By_ml("H2O",2);
			}
			else if(labObject.gmeObj==gmeZhengFaMing)
			{
				labZhengFaMing=labObject as LabObjectChem;
				// These two objects get no menu, so the user cannot operate them directly.
				labZhengFaMing.isMenuEnable=false;
			}
			else if(labObject.gmeObj==gmeGuangKouPing)
			{
				labGuangKouPing=labObject as LabObjectChem;
				labGuangKouPing.chemContainer.AddYP("Na2CO3",0.2f);
				labGuangKouPing.isMenuEnable=false;
			}
			else if(labObject.gmeObj==gmeMianBao)
			{
				labMianBao=labObject as LabObjectChem;
			}
			else if(labObject.gmeObj==gmeShiGuan2)
			{
				for(int i=3;i<labObject.labMenu.iCount;i++)
				{
					labObject.labMenu.iMenuState[i]=(int)EnumMenuState.Hide;
				}
				labShiGuan2=labObject as LabObjectChem;
			}
		}
		buttonCXSY.GetComponentInChildren<Text>().text=Lab3D.languagesDic["重新实验"];
		// Shows the first prompt; later prompts come from Update.
		_MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["检验H+"],Lab3D.languagesDic["检验H+可知硫酸钡中Ph"]);

		strBuZhou2=Lab3D.languagesDic["操作2"];
		strBuZhou3=Lab3D.languagesDic["操作3"];
		strBuZhou4=Lab3D.languagesDic["操作4"];

		strStep2=Lab3D.languagesDic["step2"];
		strStep3=Lab3D.languagesDic["step3"];
		strStep4=Lab3D.languagesDic["step4"];
		// Clears any mouse mode left over, for example from before a reload.
		Lab3D.mouseState = MouseState.None;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Dissolving is off above 20 on wendu and on at 20 or below.
		if(labShiGuan.chemContainer.wendu>20)
		{
		   labShiGuan.chemContainer.isDissolving=false;
		}
		else
		{
		   labShiGuan.chemContainer.isDissolving=true;
		}
		// GetYPIndex returns -1 when the substance is absent. Setting istate means the prompt is
		// shown once.
		if(istate==0&&(labShiGuan.chemContainer.GetYPIndex("Na2CO3")!=-1))
		{
			_MessageTiShi_S._instance.ShowMessage(strStep2,strBuZhou2);
			istate=1;
		}
		if(istate==1)
		{
			int a=labShiGuan2.chemContainer.GetYPIndex("BaCl2");
			// The first tube only needs a BaCl2 entry, but the second tube also needs its yp_mol
			// above zero.
			if((labShiGuan.chemContainer.GetYPIndex("BaCl2")!=-1)||((a!=-1)&&(labShiGuan2.chemContainer.yp_mol[a]>0)))
			{
				_MessageTiShi_S._instance.ShowMessage(strStep3,strBuZhou3);
				istate=2;
			}
		}
		if(istate==2)
		{
			if(labMianBao.chemContainer.GetYPIndex("盐酸(12mol/L)")!=-1)
			{
				_MessageTiShi_S._instance.ShowMessage(strStep4,strBuZhou4);
				istate=3;
			}
		}
	}

	/// <summary>
	/// Clears the links and runs Init1 before reloading "Chemistry_3D_08", the name Start stored in
	/// currentSceneName. The new scene then starts from the fresh state.
	/// </summary>
	public void CXSY()
	{
		Lab3D.RemoveAllLinkeds();
		Lab3D.Init1();
		SceneManager.LoadScene(Lab3D.currentSceneName);
	}
}
