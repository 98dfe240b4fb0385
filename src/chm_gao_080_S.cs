/*
 * Runs a chemistry lab scene in which two test tubes are timed while a purple colour in each
 * fades, and the two times are written to a results table. Start fills the reagent bottles, their
 * droppers and the wide-mouth bottle with solutions, and hides menu entries on the cylinders, the
 * bottle and the tubes. It reads the language dictionary that Awake loads first. Each frame
 * LateUpdate passes both tubes through UpdateShiGuan, which colours the tube, starts or stops its
 * stopwatch and fills the phenomenon texts, and then sets the shared speed. Update shows the
 * conclusion once both texts are filled, while Click_TableMove and the TableMove coroutine slide
 * the table panel between its two positions.
 */
#pragma warning disable 108
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;
using static chm_gao_080_S;

public class chm_gao_080_S : MonoBehaviour
{
    public GameObject gmeShiJiPing1;               //实验对象:试剂瓶1
    public GameObject gmeShiJiPingDiGuan1;         //实验对象:试剂瓶1滴管
    public GameObject gmeShiJiPing2;               //实验对象:试剂瓶2
    public GameObject gmeShiJiPingDiGuan2;         //实验对象:试剂瓶2滴管
    public GameObject gmeGuangKouPing;             //实验对象:广口瓶
    public GameObject gmeShiGuan;                  //实验对象:1号试管
    public GameObject gmeShiGuan2;                 //实验对象:2号试管
    public GameObject gmeLiangTong1;               //实验对象:1号量筒
    public GameObject gmeLiangTong2;               //实验对象:2号量筒
    private LabObjectChem labShiJiPing1;           //实验对象组件:试剂瓶1
    private LabObjectChem labShiJiPingDiGuan1;     //实验对象组件:试剂瓶1滴管
    private LabObjectChem labShiJiPing2;           //实验对象组件:试剂瓶2
    private LabObjectChem labShiJiPingDiGuan2;     //实验对象组件:试剂瓶2滴管
    private LabObjectChem labGuangKouPing;         //实验对象组件:广口瓶
    private LabObjectChem labShiGuan;              //实验对象组件:1号试管
    private LabObjectChem labShiGuan2;             //实验对象组件:2号试管
    private LabObjectChem labLiangTong1;           //实验对象组件:1号量筒
    private LabObjectChem labLiangTong2;           //实验对象组件:2号量筒
    public Text textXianXiang1;         //文本:现象1
    public Text textXianXiang2;         //文本:现象2
    public Text textJieLun;             //文本:结论
    public GameObject gmeClock1;        //实验对象游戏对象:秒表1
    public chm_gao_MiaoBiao_S clockS_1; //实验对象组件:秒表1
    public GameObject gmeClock2;        //实验对象游戏对象:秒表2
    public chm_gao_MiaoBiao_S clockS_2; //实验对象组件:秒表2
    /// <summary>
    /// Clock rate shared by both stopwatches and used as a factor in each tube's reaction rate:
    /// LateUpdate sets it to 2 while either tube holds FeCl3, otherwise 1.
    /// </summary>
    public int speed = 1;
    /// <summary>
    /// Holds the FeCl3 index that UpdateShiGuan returned for tube 1 this frame; -1 means the tube
    /// has no FeCl3. The field below does the same for tube 2.
    /// </summary>
    private int indexMnSO4_1 = -1;      //1号试管中试剂的索引
    private int indexMnSO4_2 = -1;      //2号试管中试剂的索引
    /// <summary>
    /// Becomes 1 once Update has shown the conclusion, so that step runs only once.
    /// </summary>
    private int state = 0;               //正常状态
    public GameObject buttonCXSY;       //重新开始按钮
    private string strJieLun;           //结论

    public Text textTable1;					//桌面语言设置1
    public Text textTable2;                 //桌面语言设置2
    public Text textTable3;                 //桌面语言设置3
    public Text textTable4;                 //桌面语言设置4
    public Text textTable5;                 //桌面语言设置5

    public RectTransform plane_Table;
    /// <summary>
    /// Starts as up, the enum's first value. It flips only when TableMove reaches an end, so it
    /// tells which end the panel last stopped at.
    /// </summary>
    private TableState tableState;
    /// <summary>
    /// The running TableMove coroutine, or null when the panel is at rest.
    /// </summary>
    private Coroutine coro_Table;
    private enum TableState { up, down };
    /// <summary>
    /// Loads the language table for the active scene; Start reads languagesDic, so this must run
    /// before it.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Awake()
    {
        //预加载语言
        Lab3D.LoadLanguages(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Start()
    {
        Lab3D.labScene.initfieldOfView1 = 60;       //设置照相机视角
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.02f, 0.26f, -0.53f);    //照相机初始位置向量
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.02f, 0.22f, 0f);//照相机看向位置
        //实验背景的颜色
        Lab3D.labScene.backGroundColor1 = new Color(80 / 255f, 80 / 255f, 80 / 255f, 1);
        //初始化摄像机
        Lab3D.labScene.initCamrea(GameObject.Find("mainCamera").GetComponent<Camera>(), 1);
        // CXSY reloads the scene by this name, so it must match the scene being run.
        Lab3D.currentSceneName = "chm_gao_080_S";
        Lab3D.currentSceneTitleName = "YuanSuHuaHeWu_379";
        Lab3D.currentSceneNotesName = "chm_gao_080_B";        //当前场景笔记名称
        Lab3D.titleNamePY = "YuanSuHuaHeWu_378";
        //重新实验按钮位置
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0f);
        // Each lab object is compared against every field and set up when it matches. labShiGuan
        // and labShiGuan2 must be found here, since LateUpdate uses them every frame.
        foreach (LabObject lab in Lab3D.labObjs)
        {
            if (lab.gmeObj == gmeShiJiPing1)
            {
                labShiJiPing1 = lab as LabObjectChem;
                // Bottle 1 holds sulfuric acid with mercury chloride and concentrated acid; its
                // dropper below gets the same kinds in smaller amounts.
                labShiJiPing1.chemContainer.AddYP_By_ml("1M 硫酸", 50);
                labShiJiPing1.chemContainer.AddYP("0.05M 氯化汞水溶液", 0.005f);
                labShiJiPing1.chemContainer.AddYP("98%的浓硫酸", 0.015f);
                labShiJiPing1.labRongQi.speedXiShuQD = 1.0f;
            }
            if (lab.gmeObj == gmeShiJiPing2)
            {
                labShiJiPing2 = lab as LabObjectChem;
                labShiJiPing2.chemContainer.AddYP_By_ml("1M 硫酸", 50);     //瓶子加入溶液
                labShiJiPing2.chemContainer.AddYP("0.05M 硫酸铜水溶液", 0.05f);
                if (true)
                {
                    labShiJiPing2.labRongQi.speedXiShuQD = 1.0f;
                }
            }
            if (lab.gmeObj == gmeShiJiPingDiGuan1)
            {
                labShiJiPingDiGuan1 = lab as LabObjectChem;
                labShiJiPingDiGuan1.chemContainer.AddYP_By_ml("1M 硫酸", 2);

                if (true)
                {
                    /////////////////////////////////////滴管内加入氯化汞溶液
                    labShiJiPingDiGuan1.chemContainer.AddYP("0.05M 氯化汞水溶液", 2E-04f);
                    /////////////////////////////////////将滴管内装硫酸
                    labShiJiPingDiGuan1.chemContainer.AddYP("98%的浓硫酸", 6E-04f);
                }
            }
            if (lab.gmeObj == gmeShiJiPingDiGuan2)
            {
                labShiJiPingDiGuan2 = lab as LabObjectChem;
                labShiJiPingDiGuan2.chemContainer.AddYP_By_ml("1M 硫酸", 2);

                if (true)
                {
                    /////////////////////////////////////瓶子滴管内加入硫酸铜
                    labShiJiPingDiGuan2.chemContainer.AddYP("0.05M 硫酸铜水溶液", 2E-03f);
                }
            }
            if (lab.gmeObj == gmeLiangTong1)
            {
                // Menu entries from index 2 up are hidden, so entries 0 and 1 stay usable on each
                // cylinder.
                for (int i = 2; i < lab.labMenu.iCount; i++)
                {
                    lab.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labLiangTong1 = lab as LabObjectChem;
            }
            if (lab.gmeObj == gmeLiangTong2)
            {
                for (int i = 2; i < lab.labMenu.iCount; i++)
                {
                    lab.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labLiangTong2 = lab as LabObjectChem;
            }
            if (lab.gmeObj == gmeGuangKouPing)
            {
                // Every menu entry of the wide-mouth bottle is hidden.
                for (int i = 0; i < lab.labMenu.iCount; i++)
                {
                    lab.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labGuangKouPing = lab as LabObjectChem;

                if (true)
                {
                    /////////////////////////////////////广口瓶中加入氯化铁
                    labGuangKouPing.chemContainer.AddYP("FeCl3", 0.5f);
                }
            }

            if (lab.gmeObj == gmeShiGuan)
            {
                // On each tube every menu entry except index 2 is hidden.
                for (int i = 0; i < lab.labMenu.iCount; i++)
                {
                    if (i == 2)
                    {
                        continue;
                    }
                    lab.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiGuan = lab as LabObjectChem;
                labShiGuan.chemContainer.isDissolving = true;
            }
            if (lab.gmeObj == gmeShiGuan2)
            {
                for (int i = 0; i < lab.labMenu.iCount; i++)
                {
                    if (i == 2)
                    {
                        continue;
                    }
                    lab.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiGuan2 = lab as LabObjectChem;
                labShiGuan2.chemContainer.isDissolving = true;
            }
        }
        //实验状态复位
        Lab3D.mouseState = MouseState.None;
        // Button and table texts are filled from the language dictionary; textTable2 joins two
        // entries.
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["CXSY"];
        textTable1.text = Lab3D.languagesDic["SYYD_S33"];
        textTable2.text = Lab3D.languagesDic["SYYD_S31"] + Lab3D.languagesDic["SYYD_S30"];
        textTable3.text = Lab3D.languagesDic["SYYD_S34"];
        textTable4.text = Lab3D.languagesDic["SYYD_S31"];
        textTable5.text = Lab3D.languagesDic["SYYD_S36"];
        strJieLun = Lab3D.languagesDic["JieLun"];
    }
    /// <summary>
    /// Runs after every Update of the frame. Both tubes are updated with the speed left from the
    /// previous frame, and then speed is set for the next one. For example, if only tube 2 holds
    /// FeCl3, indexMnSO4_2 is not -1, so speed becomes 2 and both clocks and both tubes run faster.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void LateUpdate()
    {
        indexMnSO4_1 = UpdateShiGuan(labShiGuan);
        indexMnSO4_2 = UpdateShiGuan(labShiGuan2);
        if (indexMnSO4_1 != -1 || indexMnSO4_2 != -1)
        {
            speed = 2;
        }
        else
        {
            speed = 1;
        }
        // Both stopwatches always share one rate, even when only one tube holds FeCl3.
        clockS_1.speed = speed;
        clockS_2.speed = speed;
    }
    /// <summary>
    /// Once both phenomenon texts are filled, the first pass (state 0) lowers the table if it is up
    /// and no conclusion is shown yet, writes the conclusion and moves to state 1. Later frames do
    /// nothing.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Update()
    {
        ///////////////////////////////////////////两个现象都出现后显示结论
        if (textXianXiang1.text != "" && textXianXiang2.text != "")
        {
            switch (state)
            {
                case 0: //正常状态
                    state = 1;
                    if (tableState == TableState.up && textJieLun.text == "")
                    {
                        Click_TableMove();
                    }
                    textJieLun.text = strJieLun;
                    break;
                case 1: //操作状态
                    break;
            }
        }
    }
    /// <summary>
    /// Returns the FeCl3 index of the given tube, or -1 if it has none. Before that it sets the
    /// tube's reaction rate, and once mercury chloride and thiocyanate are both present it also
    /// sets the colour, the stopwatch and a result text.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private int UpdateShiGuan(LabObjectChem lab) //试管
    {
        int index = lab.chemContainer.GetYPIndex("FeCl3");
        int index1 = lab.chemContainer.GetYPIndex("0.05M 氯化汞水溶液");
        int index2 = lab.chemContainer.GetYPIndex("0.01M 硫氰酸钾溶液");

        // Scaled down on every call, so after two frames the value is a millionth of what it was.
        lab.chemContainer.qi_pao_molB *= 0.001f;
        // Without FeCl3 the rate is 0.003 × speed, with it 0.015 × speed. At speed 2 that gives
        // 0.03 with FeCl3, five times the 0.006 of a tube without it.
        if (index == -1)
        {
            lab.chemContainer.fanYingSpeed = 0.003f * speed;
        }
        else
        {
            lab.chemContainer.fanYingSpeed = 0.015f * speed;
        }

        // The tube's child named mnZhuoHuaK carries the liquid colour; reading material gives that
        // renderer its own material instance.
        Material mat = Lab3D.GetChildGameObjectByName(lab.gmeObj, "mnZhuoHuaK").GetComponent<MeshRenderer>().material;
        // Until the mercury chloride and the thiocyanate are both added nothing is coloured or
        // timed, and the tube only reports its FeCl3 index.
        if (index1 == -1 || index2 == -1)
        {
            return index;
        }

        // While mercury chloride remains, the liquid is purple and fades toward grey as it is used
        // up. Color.Lerp clamps its factor to 0..1: 0.0004 or more gives full purple, 0.0002 gives
        // halfway, and 0 gives grey.
        if (lab.chemContainer.yp_mol[index1] > 0)
        {
            /////////////////////////////////////试管中溶液，紫红色
            mat.color = Color.Lerp(new Color(181 / 255f, 191 / 255f, 195 / 255f, 54 / 255f),
                                    new Color(172 / 255f, 118 / 255f, 184 / 255f, 84 / 255f),
                                    lab.chemContainer.yp_mol[index1] / 0.0004f);   //2*10^-4
            // Tube 1 drives stopwatch 1 and the other tube drives stopwatch 2. The activeSelf
            // check starts each stopwatch only on the first such frame.
            if (lab == labShiGuan)
            {
                if (gmeClock1.activeSelf == false)
                {
                    /////////////////////////////////////秒表1显示
                    gmeClock1.SetActive(true);
                    clockS_1.startRun = true;
                }
            }
            else
            {
                if (gmeClock2.activeSelf == false)
                {
                    /////////////////////////////////////秒表2显示
                    gmeClock2.SetActive(true);
                    clockS_2.startRun = true;
                }
            }
        }
        else
        {
            // Once mercury chloride is used up, a tube without FeCl3 gives the first result and
            // one with FeCl3 the second. Both are the stopwatch time with two decimals.
            if (index == -1)
            {
                /////////////////////////////////////反应结束，记录现象1
                if (textXianXiang1.text == "")
                {
                    if (lab == labShiGuan)
                    {
                        clockS_1.startRun = false;
                        if (tableState == TableState.up)
                        {
                            Click_TableMove();
                        }
                        textXianXiang1.text = clockS_1.timer.ToString("F2");
                    }
                    else
                    {
                        clockS_2.startRun = false;
                        if (tableState == TableState.up)
                        {
                            Click_TableMove();
                        }
                        textXianXiang1.text = clockS_2.timer.ToString("F2");
                    }
                }
            }
            else
            {
                /////////////////////////////////////反应结束，记录现象2
                if (lab == labShiGuan)
                {
                    clockS_1.startRun = false;
                    if (tableState == TableState.up && textXianXiang2.text == "")
                    {
                        Click_TableMove();
                    }
                    textXianXiang2.text = clockS_1.timer.ToString("F2");
                }
                else
                {
                    clockS_2.startRun = false;
                    if (tableState == TableState.up && textXianXiang2.text == "")
                    {
                        Click_TableMove();
                    }
                    textXianXiang2.text = clockS_2.timer.ToString("F2");
                }
            }
            // Back to the grey starting colour once the reaction has ended.
            mat.color = new Color(181 / 255f, 191 / 255f, 195 / 255f, 54 / 255f);
        }
        return index;
    }
    /// <summary>
    /// Clears linked modules and resets Lab3D, then reloads this scene so that Start runs again
    /// with fresh contents.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void CXSY()  //重新实验
    {
        Lab3D.RemoveAllLinkeds();                                               //清除所有模块
        Lab3D.Init1();  //初始化
        UnityEngine.SceneManagement.SceneManager.LoadScene(Lab3D.currentSceneName);//加载场景
    }

    /// <summary>
    /// Stopping the running coroutine first keeps two of them from moving the panel at once.
    /// Because tableState flips only at an end, a click in mid-move carries on in the same
    /// direction.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void Click_TableMove()
    {
        if (coro_Table != null)
        {
            StopCoroutine(coro_Table);
        }

        coro_Table = StartCoroutine(TableMove());

    }
    /// <summary>
    /// Moves the panel 800 units a second toward -85 when up, or toward 4 when down, waiting one
    /// frame per step. At 60 fps a step is about 13.3 units, so the 89-unit trip takes about 7
    /// frames.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private IEnumerator TableMove()
    {
        while (true)
        {
            if (tableState == TableState.up)
            {
                if (plane_Table.anchoredPosition.y > -85f)
                {
                    plane_Table.anchoredPosition -= new Vector2(0, Time.deltaTime * 800f);
                    yield return new WaitForEndOfFrame();
                }
                else
                {
                    // Snapping to the exact end removes the overshoot of the last step before the
                    // state flips.
                    plane_Table.anchoredPosition = new Vector2(plane_Table.anchoredPosition.x, -85f);
                    tableState = TableState.down;

                    // Cleared so Click_TableMove does not try to stop a coroutine that has already
                    // ended.
                    coro_Table = null;

                    yield break;
                }
            }
            else
            {
                if (plane_Table.anchoredPosition.y < 4f)
                {
                    plane_Table.anchoredPosition += new Vector2(0, Time.deltaTime * 800f);
                    yield return new WaitForEndOfFrame();
                }
                else
                {
                    plane_Table.anchoredPosition = new Vector2(plane_Table.anchoredPosition.x, 4f);
                    tableState = TableState.up;

                    coro_Table = null;

                    yield break;
                }
            }
        }
    }


}
