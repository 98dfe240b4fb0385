/*
 * Sets up a liquid separation and collection experiment. Awake loads the scene's language table
 * before Start reads it. Start places the camera and names the scene, then binds each
 * LabObjectChem field by matching lab objects to the assigned GameObjects, filling three bottles
 * and their droppers. Update then watches both test tubes for the step-two tip, and CXSY reloads
 * the scene to restart.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Networking;

// 水制取氧气实验
public class chm_gao_051_S : MonoBehaviour
{
	public GameObject gmeShiGuan1;
	public GameObject gmeShiGuan2;
	public GameObject gmeShiJiPing1;
	public GameObject gmeShiJiPingDiGuan1;
	public GameObject gmeShiJiPing2;
	public GameObject gmeShiJiPingDiGuan2;
	public GameObject gmeShiJiPing3;
	public GameObject gmeShiJiPingDiGuan3;


	LabObjectChem labShiGuan1;
	LabObjectChem labShiGuan2;
	LabObjectChem labShiJiPing1;
	LabObjectChem labShiJiPingDiGuan1;
	LabObjectChem labShiJiPing2;
	LabObjectChem labShiJiPingDiGuan2;
	LabObjectChem labShiJiPing3;
	LabObjectChem labShiJiPingDiGuan3;


	public GameObject buttonCXSY;//再做一遍 给按钮赋值
	string strStep2;
	string strBuZhou2;//提示内容第二句
	private void Awake()
	{
		// This runs in Awake so that the languagesDic keys read in Start are already loaded.
		Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);//加载语言
	}
	void Start()
	{
		Lab3D.labScene.initCameraPosition1 = new Vector3(0.02f, 0.21f, -0.47f);
		Lab3D.labScene.initLookAtPosition1 = new Vector3(0.02f, 0.19f, -0.0f);
		Lab3D.labScene.initfieldOfView1 = 60;
		//设置背景色
		Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);
		// The camera position, look-at point, field of view and background color are all assigned
		// before initCamrea runs for slot 1.
		Lab3D.labScene.initCamrea(GameObject.Find("CameraInit").GetComponent<Camera>(), 1);

		Lab3D.currentSceneName = "010HuaXue_Shi_chm_gao_051_S";
		Lab3D.currentSceneTitleName = "液与液分离并收集";//实验名称
		Lab3D.currentSceneNotesName = "chm_gao_051_S_TQFFYQ";//实验原理
		Lab3D.titleNamePY = "ZhiQuYangQi";//实验名称拼音
		buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);

		// Lab objects are matched to the scene GameObjects by reference. Both test tubes must be
		// found here, because Update reads labShiGuan1 and labShiGuan2 without null checks.
		foreach (LabObject labTemp in Lab3D.labObjs)
		{
			if (labTemp.gmeObj == gmeShiGuan1)
			{
				labShiGuan1 = labTemp as LabObjectChem;
			}
			else if (labTemp.gmeObj == gmeShiGuan2)
			{
				labShiGuan2 = labTemp as LabObjectChem;
			}
			else if (labTemp.gmeObj == gmeShiJiPing1)
			{
				// Every menu entry from index 2 up to iCount is hidden, so only entries 0 and 1
				// stay available on this bottle.
				for (int t = 2; t < labTemp.labMenu.iCount; t++)
				{
					labTemp.labMenu.iMenuState[t] = (int)EnumMenuState.Hide;
				}
				labShiJiPing1 = labTemp as LabObjectChem;
				labShiJiPing1.chemContainer.AddYP("YiBiaoJiaoShui", 0.1f);
				labShiJiPing1.chemContainer.AddYP("Shui", 2f);
				labShiJiPing1.labRongQi.speedXiShuQD = 10;
			}
			else if (labTemp.gmeObj == gmeShiJiPingDiGuan1)
			{
				labShiJiPingDiGuan1 = labTemp as LabObjectChem;
				// The dropper gets a much smaller reagent amount than its bottle (0.01 against
				// 0.1), and its water is added with AddYP_By_ml rather than AddYP.
				labShiJiPingDiGuan1.chemContainer.AddYP("YiBiaoJiaoShui", 0.01f);
				labShiJiPingDiGuan1.chemContainer.AddYP_By_ml("Shui", 2f);
			}
			else if (labTemp.gmeObj == gmeShiJiPing2)
			{
				for (int t = 2; t < labTemp.labMenu.iCount; t++)
				{
					labTemp.labMenu.iMenuState[t] = (int)EnumMenuState.Hide;
				}
				labShiJiPing2 = labTemp as LabObjectChem;
				labShiJiPing2.chemContainer.AddYP("YaoPin2", 0.1f);
				labShiJiPing2.chemContainer.AddYP("Shui", 2f);
				labShiJiPing2.labRongQi.speedXiShuQD = 10;
			}
			else if (labTemp.gmeObj == gmeShiJiPingDiGuan2)
			{
				labShiJiPingDiGuan2 = labTemp as LabObjectChem;
				labShiJiPingDiGuan2.chemContainer.AddYP("YaoPin2", 0.01f);
				labShiJiPingDiGuan2.chemContainer.AddYP_By_ml("Shui", 2f);
			}
			else if (labTemp.gmeObj == gmeShiJiPing3)
			{
				for (int t = 2; t < labTemp.labMenu.iCount; t++)
				{
					labTemp.labMenu.iMenuState[t] = (int)EnumMenuState.Hide;
				}
				labShiJiPing3 = labTemp as LabObjectChem;
				// Bottle 3 holds only water, 50 given through AddYP_By_ml, with no reagent.
				labShiJiPing3.chemContainer.AddYP_By_ml("Shui", 50);
				labShiJiPing3.labRongQi.speedXiShuQD = 10;
			}
			else if (labTemp.gmeObj == gmeShiJiPingDiGuan3)
			{
				labShiJiPingDiGuan3 = labTemp as LabObjectChem;
				labShiJiPingDiGuan3.chemContainer.AddYP_By_ml("Shui", 2f);
			}
		}

		buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["btn_ChongXinShuYan"];
		// The opening tip is shown once at start, until Update replaces it.
		_MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["dakailengning"], Lab3D.languagesDic[GlobalData.STRING_DAOKONGQU]);
		strBuZhou2 = Lab3D.languagesDic[GlobalData.STRING_SY_TIPS];//第二步标题
		strStep2 = Lab3D.languagesDic["strStep5"];//第二步提示
		Lab3D.mouseState = MouseState.None;
	}

	void Update()
	{
		// This check runs every frame, so the step-two message is re-sent on each frame that a
		// tube holds YiBiaoJiaoShui while shaking. GetYPIndex returning -1 means the reagent is
		// absent. Tube 1 is checked first.
		if (labShiGuan1.chemContainer.GetYPIndex("YiBiaoJiaoShui") != -1 && labShiGuan1.labRongQi.isZhenDang)
		{
			_MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
		}
		else if (labShiGuan2.chemContainer.GetYPIndex("YiBiaoJiaoShui") != -1 && labShiGuan2.labRongQi.isZhenDang)
		{
			_MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
		}
	}

	/// <summary>
	/// 重新实验
	/// </summary>
	public void CXSY()
	{
		// Links are cleared and Init1 runs before the scene reloads, so the new Start builds on a
		// reset state. The name loaded is the same one Start stores in currentSceneName.
		Lab3D.RemoveAllLinkeds();
		Lab3D.Init1();
		SceneManager.LoadScene("010HuaXue_Shi_chm_gao_051_S");
	}
}
