/*
 * Sets up a lab scene with a reagent bottle, a dropper and six test tubes. Start matches each lab
 * object to its assigned GameObject and fills its container. The bottle and dropper get yaoPin7 by
 * volume, at 50 ml and 2 ml. Each tube gets 0.02 of a different reagent through AddYP. Start then
 * hides all menu entries, shows a message taken from _StringDatasDic and places the camera. CXSY
 * resets Lab3D and reloads the scene named in currentSceneName.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class chm_gao_0991_S : MonoBehaviour
{
	public GameObject gmeShiJiPing;
    public GameObject gmeShiJiPingDiGuan;
    public GameObject gmeShiGuan;
    public GameObject gmeShiGuan2;
    public GameObject gmeShiGuan3;
    public GameObject gmeShiGuan4;
    public GameObject gmeShiGuan5;
    public GameObject gmeShiGuan6;

    LabObjectChem labShiJiPing;
    LabObjectChem labShiJiPingDiGuan;
	LabObjectChem labShiGuan;
    LabObjectChem labShiGuan2;
    LabObjectChem labShiGuan3;
    LabObjectChem labShiGuan4;
    LabObjectChem labShiGuan5;
    LabObjectChem labShiGuan6;

	int state;

    void Start()
    {
        Lab3D.labScene.backGroundColor1 = new Color(80 / 255f, 80 / 255f, 80 / 255f, 1);
        Lab3D.labScene.initfieldOfView1 = 60;
        // CXSY reloads whatever name is stored here, so it must match a scene in the build.
        Lab3D.currentSceneName = "chm_gao_099"; //当前场景名



        // Only one field can be filled per lab object because of the else-if chain. Unmatched
        // fields stay null.
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeShiJiPing)//试剂瓶
            {
                labShiJiPing = labObj as LabObjectChem;
                labShiJiPing.chemContainer.AddYP_By_ml(Lab3D._StringDatasDic["yaoPin7"], 50);
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan)
            {
                labShiJiPingDiGuan = labObj as LabObjectChem;
                labShiJiPingDiGuan.chemContainer.AddYP_By_ml(Lab3D._StringDatasDic["yaoPin7"], 2);
            }
            else if (labObj.gmeObj == gmeShiGuan)
            {
                labShiGuan = labObj as LabObjectChem;
                labShiGuan.chemContainer.AddYP(Lab3D._StringDatasDic["yaoPin19"], 0.02f);//加乙烯
            }
            else if (labObj.gmeObj == gmeShiGuan2)
            {
                labShiGuan2 = labObj as LabObjectChem;
                labShiGuan2.chemContainer.AddYP(Lab3D._StringDatasDic["yaoPin39"], 0.02f);//加Br2
                // isDissolving is set on tubes two to six only. It is not set on the first tube,
                // the bottle or the dropper.
                labShiGuan2.chemContainer.isDissolving = true;
            }
            else if (labObj.gmeObj == gmeShiGuan3)
            {
                labShiGuan3 = labObj as LabObjectChem;
                labShiGuan3.chemContainer.AddYP(Lab3D._StringDatasDic["yaoPin13"], 0.02f);//加Sl2FeC4H4O6的
                labShiGuan3.chemContainer.isDissolving = true;
            }
            else if (labObj.gmeObj == gmeShiGuan4)
            {
                labShiGuan4 = labObj as LabObjectChem;
                labShiGuan4.chemContainer.AddYP(Lab3D._StringDatasDic["yaoPin31"], 0.02f);//加KMn04
                labShiGuan4.chemContainer.isDissolving = true;
            }
            else if (labObj.gmeObj == gmeShiGuan5)
            {
                labShiGuan5 = labObj as LabObjectChem;
                labShiGuan5.chemContainer.AddYP(Lab3D._StringDatasDic["yaoPin20"], 0.02f);//加紫色石蕊
                labShiGuan5.chemContainer.isDissolving = true;
            }
            else if (labObj.gmeObj == gmeShiGuan6)
            {
                labShiGuan6 = labObj as LabObjectChem;
                labShiGuan6.chemContainer.AddYP(Lab3D._StringDatasDic["yaoPin38"], 0.02f);//加NaOH溶液
                labShiGuan6.chemContainer.isDissolving = true;
            }


            // Runs for every lab object, so every menu entry in the scene starts hidden.
            for (int iState = 0; iState < labObj.labMenu.iCount; iState++)
            {
                labObj.labMenu.iMenuState[iState] = (int)EnumMenuState.Hide;
            }
        }
        // This scene takes its message text from _StringDatasDic keys rather than from
        // Lab3D.languagesDic.
        _MessageTiShi_S._instance.ShowMessage(Lab3D._StringDatasDic["4002"], Lab3D._StringDatasDic["4002_"]);




        Lab3D.mouseState = MouseState.None;


        // The init position and look-at are assigned before initCamrea is called with the main
        // camera.
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.5f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.11f, 0);
        Lab3D.labScene.initCamrea(GameObject.Find("Main Camera").GetComponent<Camera>(), 1);

        Lab3D.currentSceneNotesName = "20180401_chm_gao_099";
        Lab3D.titleNamePY = "gaozhongshiyan3";
    }

    void Update()
    {
    }

    /// <summary>
    /// The reset runs first, then the scene named in currentSceneName is reloaded.
    /// </summary>
    public void CXSY()
    {
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();

        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
