/*
 * Sets up one chemistry lab scene and lets it be restarted. Awake loads the language table for the
 * active scene. Start then sets the camera and scene labels, walks Lab3D.labObjs and, for each
 * entry whose gmeObj is one of the three assigned GameObjects, configures its menu and fills its
 * chemContainer, and finally sets the mouse state and the button text. CXSY clears the lab state
 * and reloads the scene by the same key Start stores as currentSceneName.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_009_S : MonoBehaviour
{
    public GameObject gmeShiGuan;

    public GameObject gmeShiJiPingHCl;

    /// <summary>
    /// 浓盐酸
    /// </summary>
    public GameObject gmeShiJiPingDiGuanHCl;

    /// <summary>
    /// 试管支架
    /// </summary>
    public GameObject gmeShiGuanZhiJia;

    /// <summary>
    /// 原料添加框
    /// </summary>
    public _PanelChemContainerYP_S panel;

    /// <summary>
    /// Filled in Start from the matching entries of Lab3D.labObjs; any without a match stays null.
    /// </summary>
    private LabObjectChem labShiGuan, labShiJiPingHCl, labShiJiPingDiGuanHCl;

    /// <summary>
    /// Moved to (-46.6, 0) and given its text from the language table in Start.
    /// </summary>
    public GameObject buttonCXSY;
   

    /// <summary>
    /// Runs before Start, so the language load comes before Start reads Lab3D.languagesDic.
    /// </summary>
    void Awake()
    {
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

    void Start()
    {
        // The fields ending in 1 are assigned before initCamrea is called with index 1.
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.0300000012f, 0.210000008f, -0.389999986f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.0300000012f, 0.180000007f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(0.313725501f, 0.313725501f, 0.313725501f);
        Lab3D.labScene.initCamrea(GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2522)).GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(28528);
        Lab3D.currentSceneTitleName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(109228);
        Lab3D.currentSceneNotesName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(109254);
        Lab3D.titleNamePY = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(109340);
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0f);

        //添加实验仪器
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            // Matched by reference; the else-if chain gives each lab object at most one branch,
            // and unmatched objects are left as they are.
            if (labObj.gmeObj == gmeShiGuan)
            {
                //设置器材菜单状态
                for (int i = 0; i < labObj.labMenu.iCount; i++)
                {
                    // Every menu entry except indices 4 and 10 is hidden, and those two keep their
                    // state. With an iCount of 12, indices 0-3, 5-9 and 11 become Hide.
                    if (i != 10 && i != 4)
                    {
                        labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                    }
                }

                labShiGuan = labObj as LabObjectChem;

                //加入试剂
                labShiGuan.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(81470), 0.05f);
                labShiGuan.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 10f);
                labShiGuan.chemContainer.isHydrogenion = true;
                Lab3D.lastSelectedGmeObjName = labShiGuan.name;

                GameObject goButton = GameObject.Instantiate(Resources.Load(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31476)), new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
                GameObject goPanel = GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2546));
                goButton.transform.SetParent(goPanel.transform);
                goButton.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                // The button sits 164 units left of its anchor and 9 below half the panel height,
                // so a panel 200 tall gives y = 91.
                goButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-164f, (goPanel.GetComponent<RectTransform>().rect.height / 2 - 9));
                // Only z is reset to 0 and x and y are kept, so the button lies in the panel's
                // plane after SetParent.
                goButton.transform.localPosition = new Vector3(goButton.transform.localPosition.x, goButton.transform.localPosition.y, 0f);

                labShiGuan.chemContainer.isAutoFanYing = false;

                //初始加入能使指示剂变色的离子
                labShiGuan.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(109366))]);
                labShiGuan.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(109394))]);
                labShiGuan.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(28554))]);
            }
            else if (labObj.gmeObj == gmeShiJiPingHCl)
            {
                labShiJiPingHCl = labObj as LabObjectChem;

                labShiJiPingHCl.chemContainer.isDissolving = true;

                //加入试剂
                labShiJiPingHCl.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(82120), 0.24f);
                labShiJiPingHCl.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 2f);
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuanHCl)
            {
                labShiJiPingDiGuanHCl = labObj as LabObjectChem;

                labShiJiPingDiGuanHCl.chemContainer.isDissolving = true;

                //加入试剂
                labShiJiPingDiGuanHCl.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(82120), 0.04f);
                labShiJiPingDiGuanHCl.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 2.1f);
            }
        }

        Lab3D.mouseState = (int)Lab3D.MouseState.SelectGmeObj;

        //设置按钮文本
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(107036)];
    }
  
    public void CXSY()
    {
        // Removes links and reinitializes Lab3D first, then reloads the scene using the key Start
        // assigns to currentSceneName.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(28528));
    }
}
