/*
 * Sets up the sulfate test scene. Awake loads the language strings, and Start places the camera,
 * sets global titles and walks Lab3D.labObjs, matching each entry against the inspector-assigned
 * objects to fill tubes, bottles and droppers. CXSY resets global lab state and reloads the scene,
 * which runs this setup again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class chm_gao_008_S : MonoBehaviour
{
    public GameObject gmeShiGuan1;

    public GameObject gmeShiGuan2;

    public GameObject gmeShiJiPingKCl;
    public GameObject gmeShiJiPingDiGuanKCl;

    public GameObject gmeShiJiPingBaCl2;
    public GameObject gmeShiJiPingDiGuanBaCl2;
    public GameObject gmeShiGuanZhiJia;

    /// <summary>
    /// Filled in Start by matching each lab object's gmeObj to the public objects above; a field
    /// stays null if nothing matches.
    /// </summary>
    LabObjectChem labShiGuan1;
    LabObjectChem labShiGuan2;

    LabObjectChem labShiJiPingKCl;
    LabObjectChem labShiJiPingBaCl2;

    LabObjectChem labShiJiPingDiGuanKCl;
    LabObjectChem labShiJiPingDiGuanBaCl2;

    public GameObject buttonCXSY;

    void Awake()
    {
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }
    void Start()
    {
        //Main Camera
        Lab3D.labScene.initCameraPosition1 = new Vector3(-0.01f, 0.18f, -0.42f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.01f, 0.17f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
        // Uses the slot 1 camera values assigned just above, so they must be set before this call.
        Lab3D.labScene.initCamrea(GameObject.Find("Main Camera").GetComponent<Camera>(), 1);
        ///////////////////////////////////////////////////////////////////////

        //Global
        Lab3D.currentSceneName = "Scene_Menu(Experiment)";
        Lab3D.currentSceneTitleName = "物质、离子—溶液—氧化还原反应—能量变化";
        Lab3D.currentSceneNotesName = "实验：SO42-检验";
        Lab3D.titleNamePY = "";
        ///////////////////////////////////////////////////////////////////////

        //NotesPanel
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0f);

        //遍历
        foreach (var labObj in Lab3D.labObjs)
        {
            // The branches are tried in order and each ends with continue, so each lab object is
            // configured by at most its first matching branch.
            if (labObj.gmeObj == gmeShiGuan1)
            {
                // Hides every menu entry from index 3 to iCount - 1 except 4 and 10; entries 0 to
                // 2 keep their state. With iCount 12, entries 3, 5 to 9 and 11 are hidden.
                for (int i = 3; i < labObj.labMenu.iCount; i++)
                {
                    if (i == 4 || i == 10)
                    {
                        continue;
                    }
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }

                // The as-cast gives null for an object that isn't a LabObjectChem, and the next
                // line would then throw.
                labShiGuan1 = labObj as LabObjectChem;

                labShiGuan1.chemContainer.AddYP("ClO3-", 0.01f);
                labShiGuan1.chemContainer.AddYP_By_ml("溶液", 10f);

                continue;
            }
            if (labObj.gmeObj == gmeShiGuan2)
            {
                for (int i = 3; i < labObj.labMenu.iCount; i++)
                {
                    if (i == 4 || i == 10)
                    {
                        continue;
                    }
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }

                labShiGuan2 = labObj as LabObjectChem;

                labShiGuan2.chemContainer.AddYP("ClO3-", 0.01f);
                labShiGuan2.chemContainer.AddYP_By_ml("溶液", 10f);

                continue;
            }
            if (labObj.gmeObj == gmeShiJiPingKCl)
            {
                labShiJiPingKCl = labObj as LabObjectChem;

                labShiJiPingKCl.chemContainer.AddYP("K+", 0.06f);
                labShiJiPingKCl.chemContainer.AddYP("溶液", 2f);
                // Only the bottle's own menu is turned off; its dropper's menu is left as it was.
                labShiJiPingKCl.isMenuEnable = false;

                continue;
            }
            if (labObj.gmeObj == gmeShiJiPingBaCl2)
            {
                labShiJiPingBaCl2 = labObj as LabObjectChem;

                labShiJiPingBaCl2.chemContainer.AddYP("SO42-", 0.03f);
                labShiJiPingBaCl2.chemContainer.AddYP("溶液", 2f);
                labShiJiPingBaCl2.isMenuEnable = false;

                continue;
            }

            if (labObj.gmeObj == gmeShiJiPingDiGuanKCl)
            {
                labShiJiPingDiGuanKCl = labObj as LabObjectChem;

                // Each dropper holds a tenth of its bottle's ion amount: 0.006 against 0.06 here,
                // and 0.003 against 0.03 for the other pair.
                labShiJiPingDiGuanKCl.chemContainer.AddYP("K+", 0.006f);
                labShiJiPingDiGuanKCl.chemContainer.AddYP_By_ml("溶液", 2f);

                continue;
            }
            if (labObj.gmeObj == gmeShiJiPingDiGuanBaCl2)
            {
                labShiJiPingDiGuanBaCl2 = labObj as LabObjectChem;

                labShiJiPingDiGuanBaCl2.chemContainer.AddYP("SO42-", 0.003f);
                labShiJiPingDiGuanBaCl2.chemContainer.AddYP_By_ml("溶液", 2f);

                continue;
            }
        }

        Lab3D.mouseState = MouseState.None;

        // Depends on Awake having loaded the scene's languages already, since Unity runs Awake
        // before Start.
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["重新实验"];
    }

    //重新实验
    public void CXSY()
    {
        // Global lab state is cleared before the scene changes, so the reloaded scene starts from
        // the reset values.
        Lab3D.Init1();

        Lab3D.RemoveAllLinkeds();

        // Reloading the active scene by name restarts this experiment; Awake and Start then refill
        // every container from scratch.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
