/*
 * Builds one chemistry lab scene: Awake loads the scene's language strings, and Start sets up the
 * camera and background, then walks Lab3D.labObjs to fill each matched lab object with its solutes
 * and set its menu state. Start stores the two test-tube objects in fields that Update reads every
 * frame, so both must be matched before the first Update. Update switches each tube's reaction
 * speed between 10 and 0.01 from its isZhenDang flag. CXSY clears links, resets Lab3D and reloads
 * the scene under the name Start also assigns to Lab3D.currentSceneName.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using vJiGl01UUJfXfNWas3;

public class chm_gao_021_S : MonoBehaviour
{
    //实验场景1-上

    //初始化物体
    public GameObject gmeShiGuan1;
    /// <summary>
    /// Assigned in the Inspector; Start compares each by reference with every lab object's gmeObj
    /// to decide what it gets.
    /// </summary>
    public GameObject gmeShiGuan2;
    public GameObject gmeShiJiPingHCl;
    public GameObject gmeShiJiPingDiGuanHCl;
    public GameObject gmeShiJiPingNaOH;
    public GameObject gmeShiJiPingDiGuanNaOH;
    public GameObject gmeShiGuanZhiJia;

    //界面物体
    LabObjectChem labShiGuan1;
    /// <summary>
    /// Filled only in Start, from the matching Lab3D.labObjs entry; a field stays null if no entry
    /// matched.
    /// </summary>
    LabObjectChem labShiGuan2;
    LabObjectChem labShiJiPingHCl;
    LabObjectChem labShiJiPingNaOH;
    LabObjectChem labShiJiPingDiGuanHCl;
    LabObjectChem labShiJiPingDiGuanNaOH;

    //按钮物体
    public GameObject buttonCXSY;

    /// <summary>
    /// Awake runs before Start, so the language table is loaded before Start reads
    /// Lab3D.languagesDic for the message and the button label.
    /// </summary>
    private void Awake()
    {
        //加载语言
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

    void Start()
    {
        //实验场景参数
        Lab3D.labScene.backGroundColor1 = new Color(80f / 255f, 80f / 255f, 80f / 255f, 1);
        // The background is an opaque mid grey, 80/255 or about 0.31 per channel.
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0f, 0.15f, 0f);
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.18f, -0.42f);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.initCamrea(
            GameObject.Find((DyyVDbaRvM1YfIq9il.KX0HrYNeb(2522))).GetComponent<Camera>(), 1);
        // The else-if chain puts each item in at most one branch; items matching none of the
        // GameObjects are left unchanged.
        foreach (LabObject item in Lab3D.labObjs)
        {
            if (item.gmeObj == gmeShiGuan2)
            {
                //实验参数
                labShiGuan2 = item as LabObjectChem;
                //菜单状态
                for (int i = 0; i < item.labMenu.iCount; i++)
                {
                    // Only menu entries 2, 4 and 10 keep their state; with an iCount of 12, the
                    // other nine are hidden.
                    if (i == 2 || i == 4 || i == 10)
                    {
                        continue;
                    }
                    item.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                //加入溶液
                labShiGuan2.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(112356), 0.01f);
                // Same resting speed that Update restores whenever the tube's isZhenDang is false.
                labShiGuan2.chemContainer.fanYingSpeed = 0.01f;
            }
            else if (item.gmeObj == gmeShiGuan1)
            {
                //实验参数
                labShiGuan1 = item as LabObjectChem;
                //菜单状态
                for (int i = 0; i < item.labMenu.iCount; i++)
                {
                    if (i == 2 || i == 4 || i == 10)
                    {
                        continue;
                    }
                    item.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                //加入溶液
                labShiGuan1.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(112356), 0.01f);
                // Both tubes get identical contents, menu states and speed.
                labShiGuan1.chemContainer.fanYingSpeed = 0.01f;
            }
            else if (item.gmeObj == gmeShiJiPingHCl)
            {
                //实验参数
                labShiJiPingHCl = item as LabObjectChem;
                //加入溶液
                labShiJiPingHCl.chemContainer.AddYP((DyyVDbaRvM1YfIq9il.KX0HrYNeb(82120)), 0.5f);
                //加入溶液
                labShiJiPingHCl.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 50);
                //菜单可用
                item.isMenuEnable = false;
            }
            else if (item.gmeObj == gmeShiJiPingDiGuanHCl)
            {
                //实验参数
                labShiJiPingDiGuanHCl = item as LabObjectChem;
                //加入溶液
                labShiJiPingDiGuanHCl.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(82120), 0.02f);
                //加入溶液
                labShiJiPingDiGuanHCl.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 2);
            }


            else if (item.gmeObj == gmeShiJiPingNaOH)
            {
                //实验参数
                labShiJiPingNaOH = item as LabObjectChem;
                //加入溶液
                labShiJiPingNaOH.chemContainer.AddYP((DyyVDbaRvM1YfIq9il.KX0HrYNeb(81470)), 0.5f);
                //加入溶液
                labShiJiPingNaOH.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 50);
                //菜单可用
                item.isMenuEnable = false;
            }

            else if (item.gmeObj == gmeShiJiPingDiGuanNaOH)
            {
                //实验参数
                labShiJiPingDiGuanNaOH = item as LabObjectChem;
                //加入溶液
                labShiJiPingDiGuanNaOH.chemContainer.AddYP((DyyVDbaRvM1YfIq9il.KX0HrYNeb(81470)), 0.02f);
                //加入溶液
                labShiJiPingDiGuanNaOH.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 2);
            }
        }
        //赋值
        Lab3D.currentSceneTitleName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(112234);
        //语言包
        Lab3D.currentSceneName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(67032);
        Lab3D.environmentQiTi = DyyVDbaRvM1YfIq9il.KX0HrYNeb(64860);
        //鼠标状态
        Lab3D.mouseState = MouseState.None;
        Lab3D.currentSceneNotesName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(112252);
        //提示栏
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic[DyyVDbaRvM1YfIq9il.KX0HrYNeb(11596)], Lab3D.languagesDic[DyyVDbaRvM1YfIq9il.KX0HrYNeb(106906)]);

        //按钮设置
        Lab3D.titleNamePY = DyyVDbaRvM1YfIq9il.KX0HrYNeb(112338);
        // Moves the button 46.6 units left of its anchor on x, with no y offset.
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);
        // The label comes from the language table loaded in Awake.
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic[DyyVDbaRvM1YfIq9il.KX0HrYNeb(107036)];
    }

    void Update()
    {
        // The speed is set every frame from the flag alone: 10 while isZhenDang holds, and back to
        // 0.01, a thousand times slower, as soon as it clears.
        if (labShiGuan2.labRongQi.isZhenDang)
        {
            labShiGuan2.chemContainer.fanYingSpeed = 10;
        }
        else
        {
            labShiGuan2.chemContainer.fanYingSpeed = 0.01f;
        }

        if (labShiGuan1.labRongQi.isZhenDang)
        {
            labShiGuan1.chemContainer.fanYingSpeed = 10;
        }
        else
        {
            labShiGuan1.chemContainer.fanYingSpeed = 0.01f;
        }
    }

    //场景重置
    public void CXSY()
    {
        //清空联动数组
        Lab3D.RemoveAllLinkeds();
        // Both reset calls run before LoadScene.
        Lab3D.Init1();
        // Same scene name that Start stores in Lab3D.currentSceneName.
        SceneManager.LoadScene((DyyVDbaRvM1YfIq9il.KX0HrYNeb(67032)));
    }
}
