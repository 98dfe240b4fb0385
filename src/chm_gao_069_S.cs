/*
 * Sets up a chemistry lab scene and watches one tube while it runs. Awake loads the scene's
 * language strings. Start then finds the lab objects that match the assigned GameObjects, fills
 * their containers with reagents, hides every menu entry, shows the step message and places the
 * camera. Update checks the first test tube each frame and reacts once when it is shaken. CXSY
 * clears links, reinitializes Lab3D and reloads the scene by name.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class chm_gao_069_S : MonoBehaviour
{
	public GameObject gmeShiGuan1;
	public GameObject gmeShiJiPing1;
	public GameObject gmeShiJiPingDiGuan1;
    public GameObject gmeShiJiPing2;
    public GameObject gmeShiJiPingDiGuan2;

    /// <summary>
    /// These stay null until Start matches them in Lab3D.labObjs. Update dereferences labShiGuan1
    /// every frame, so gmeShiGuan1 must be among the lab objects.
    /// </summary>
    LabObjectChem labShiGuan1;
	LabObjectChem labShiJiPing1;
	LabObjectChem labShiJiPingDiGuan1;
    LabObjectChem labShiJiPing2;
    LabObjectChem labShiJiPingDiGuan2;



    public GameObject buttonCXSY;

	/// <summary>
	/// Cached in Start so Update does not look them up in the dictionary each frame.
	/// </summary>
	string strStep2;
	string strBuZhou2;

    void Awake()
    {
        // Awake runs before any Start, so the language load happens before Start reads
        // Lab3D.languagesDic.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

	void Start()
	{
		Lab3D.currentSceneTitleName = "氢氧化钠的强碱性";

		Lab3D.labScene.backGroundColor1 = new Color(80 / 255f, 80 / 255f, 80 / 255f, 1);
		Lab3D.currentSceneName = "chm_gao_069";//当前场景名

		// The else-if chain lets one lab object fill at most one field. The menu-hiding loop below
		// still runs for every object, matched or not.
		foreach (LabObject labObj in Lab3D.labObjs)
		{
			if (labObj.gmeObj == gmeShiGuan1)
			{
				labShiGuan1 = labObj as LabObjectChem;
				labShiGuan1.chemContainer.AddYP_By_g(Lab3D._StringDatasDic["yaoPin38"], 0.5f);
			}
			else if (labObj.gmeObj == gmeShiJiPing1)
			{
				labShiJiPing1 = labObj as LabObjectChem;
				labShiJiPing1.chemContainer.AddYP_By_ml(Lab3D._StringDatasDic["yaoPin7"], 50);
			}
			else if (labObj.gmeObj == gmeShiJiPingDiGuan1)
			{
				labShiJiPingDiGuan1 = labObj as LabObjectChem;
				labShiJiPingDiGuan1.chemContainer.AddYP_By_ml(Lab3D._StringDatasDic["yaoPin7"], 2);
			}
            else if (labObj.gmeObj == gmeShiJiPing2)
            {
                labShiJiPing2 = labObj as LabObjectChem;
                labShiJiPing2.chemContainer.AddYP_By_ml(Lab3D._StringDatasDic["yaoPin7"], 50);
                labShiJiPing2.chemContainer.AddYP(Lab3D._StringDatasDic["yaoPin27"], 1f);//加Fe2O3
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan2)
            {
                labShiJiPingDiGuan2 = labObj as LabObjectChem;
                labShiJiPingDiGuan2.chemContainer.AddYP(Lab3D._StringDatasDic["yaoPin27"], 0.04f);//加Fe2O3
                labShiJiPingDiGuan2.chemContainer.AddYP_By_ml(Lab3D._StringDatasDic["yaoPin7"], 2);//加NaOH
            }


			// Sets all iCount menu states to Hidden.
			for (int iState = 0; iState < labObj.labMenu.iCount; iState++)
			{
				labObj.labMenu.iMenuState[iState] = (int)EnumMenuState.Hide;
			}
		}



		_MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["strStep2"], Lab3D.languagesDic["strBuZhou2"]);

		Lab3D.mouseState = MouseState.None;

        // Camera values must be assigned before initCamrea is called with the main camera.
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.02f, 0.25f, -0.53f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.02f, 0.22f, 0);
        Lab3D.labScene.initCamrea(GameObject.Find("Main Camera").GetComponent<Camera>(), 1);

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["CXSY"];
        strBuZhou2 = Lab3D.languagesDic["strBuZhou2"];
        strStep2 = Lab3D.languagesDic["strStep2"];
    }

	void Update()
	{
		if (labShiGuan1.chemContainer.GetYPIndex(Lab3D._StringDatasDic["yaoPin7"]) != -1)//1号管有氢氧化钠
		{
			if ((labShiGuan1.chemContainer.GetYPIndex(Lab3D._StringDatasDic["yaoPin36"]) == -1)//没有CO2
				&& labShiGuan1.labRongQi.isZhenDang)
			{
				_MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);

				// After this trace amount is added, GetYPIndex no longer returns -1, so the branch
				// runs once instead of on every shaken frame.
				labShiGuan1.chemContainer.AddYP(Lab3D._StringDatasDic["yaoPin36"], 0.00001f);
			}
		}
	}

    public void CXSY()
    {
        // Links are removed and Lab3D is reset before the scene is reloaded.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();


        SceneManager.LoadScene(Lab3D.currentSceneName);
    }


}
