/*
 * Drives one chemistry lab scene. Awake loads the scene's language table, and Start reads it to
 * fill the UI text, set up the camera, bind the lab-object wrappers and stock each bottle and
 * dropper with reagents. Every frame, LateUpdate checks both test tubes. It shows a one-time hint,
 * fills in an observation text when a tube's reaction ends, and tints the tube's liquid. Update
 * writes the conclusion once both observation texts are filled. Several of these steps share the
 * tableState field, which the table-sliding coroutine flips at the end of each move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class chm_gao_081_S : MonoBehaviour
{
   
    public GameObject gmeShiJiPing1;
    public GameObject gmeShiJiPingDiGuan1;
    public GameObject gmeShiJiPing2;
    public GameObject gmeShiJiPingDiGuan2;
    public GameObject gmeShiJiPing3;
    public GameObject gmeShiJiPingDiGuan3;
    public GameObject gmeShiJiPing4;
    public GameObject gmeShiJiPingDiGuan4;
    public GameObject gmeShiGuan;
    public GameObject gmeShiGuan2;
    public GameObject gmeLiangTong1;
    public GameObject gmeLiangTong2;
    public GameObject gmeLiangTong3;

    private LabObjectChem labShiJiPing1;
    private LabObjectChem labShiJiPingDiGuan1;
    private LabObjectChem labShiJiPing2;
    private LabObjectChem labShiJiPingDiGuan2;
    private LabObjectChem labShiJiPing3;
    private LabObjectChem labShiJiPingDiGuan3;
    private LabObjectChem labShiJiPing4;
    private LabObjectChem labShiJiPingDiGuan4;
    private LabObjectChem labShiGuan;
    private LabObjectChem labShiGuan2;
    private LabObjectChem labLiangTong1;
    private LabObjectChem labLiangTong2;
    private LabObjectChem labLiangTong3;
    public Text textXianXiang1;
    public Text textXianXiang2;
    public Text textJieLun;
    public _Message_S message;
    private float[] timers;
    /// <summary>
    /// Goes from 0 to 1 the first time both observation texts are non-empty, so Update writes the
    /// conclusion only once.
    /// </summary>
    private int state;
    /// <summary>
    /// Shared by both tubes, so the PbAc2 hint appears once per scene load, whichever tube gets
    /// PbAc2 first.
    /// </summary>
    private bool isFirstTiShi = true;
    private Material material1;
    private Material material2;
    public GameObject buttonCXSY;
    private string strHint;
    private string strXianXiang1;
    private string strXianXiang2;
    private string strJieLun;


    /// <summary>
    /// Subtitle text fields, filled from the language table in Start.
    /// </summary>
    public Text textTable1, textTable2, textTable3, textTable4, textTable5;/// 字幕文本

    void Awake()
    {
        // Runs in Awake so that Lab3D.languagesDic is filled before Start and the strings cached
        // there read from it.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
       
    }


    void Start()
    {

        textTable1.text = Lab3D.languagesDic["textTable.011"];
        textTable2.text = Lab3D.languagesDic["textTable.001"];
        textTable3.text = Lab3D.languagesDic["textTable.003"];
        textTable4.text = Lab3D.languagesDic["textTable.008"];
        textTable5.text = Lab3D.languagesDic["textTable.006"];

        // Subtitle key used by the help button.
        Lab3D.currentSceneNotesName = "首饰_字幕";///帮助按钮字幕

        Lab3D.titleNamePY = "bjz/JY2_TSHX";

        Lab3D.currentSceneTitleName = "label/481_CHM_CangLvQuan_TSHX";

        Lab3D.labScene.backGroundColor1 = new Color(80 / 255f, 80 / 255f, 80 / 255f);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.02f, 0.27f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.02f, 0.22f, 0);
        // The camera gets these values only because they are set before initCamrea is called.
        Lab3D.labScene.initCamrea(GameObject.Find("CameraScene").GetComponent<Camera>());

        //传送、返回
        Lab3D.currentSceneName = SceneManager.GetActiveScene().name;
        // When the scene is a transfer scene, the restart button gets different text and a
        // different position, but only if it is assigned.
        if (Lab3D.Instance.IsTransferScene(SceneManager.GetActiveScene().name))
        {
            if (buttonCXSY != null)
            {
                buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["textHintButtonList.005"];
                buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);
            }
        }


        // Matches each registered lab object to its inspector GameObject. All thirteen GameObjects
        // must be found as LabObjectChem, because every wrapper is used below without a null
        // check. A non-LabObjectChem match becomes null through the "as" cast.
        foreach (LabObject lab in Lab3D.labObjs)
        {
            if (lab.gmeObj == gmeShiJiPing1)
            {
                labShiJiPing1 = lab as LabObjectChem;
            }
            else if (lab.gmeObj == gmeShiJiPingDiGuan1)
            {
                labShiJiPingDiGuan1 = lab as LabObjectChem;
            }
            else if (lab.gmeObj == gmeShiJiPing2)
            {
                labShiJiPing2 = lab as LabObjectChem;
            }
            else if (lab.gmeObj == gmeShiJiPingDiGuan2)
            {
                labShiJiPingDiGuan2 = lab as LabObjectChem;
            }
            else if (lab.gmeObj == gmeShiJiPing3)
            {
                labShiJiPing3 = lab as LabObjectChem;
            }
            else if (lab.gmeObj == gmeShiJiPingDiGuan3)
            {
                labShiJiPingDiGuan3 = lab as LabObjectChem;
            }
            else if (lab.gmeObj == gmeShiJiPing4)
            {
                labShiJiPing4 = lab as LabObjectChem;
            }
            else if (lab.gmeObj == gmeShiJiPingDiGuan4)
            {
                labShiJiPingDiGuan4 = lab as LabObjectChem;
            }
            else if (lab.gmeObj == gmeShiGuan)
            {
                labShiGuan = lab as LabObjectChem;
            }
            else if (lab.gmeObj == gmeShiGuan2)
            {
                labShiGuan2 = lab as LabObjectChem;
            }
            else if (lab.gmeObj == gmeLiangTong1)
            {
                labLiangTong1 = lab as LabObjectChem;
            }
            else if (lab.gmeObj == gmeLiangTong2)
            {
                labLiangTong2 = lab as LabObjectChem;
            }
            else if (lab.gmeObj == gmeLiangTong3)
            {
                labLiangTong3 = lab as LabObjectChem;
            }
        }

        #region 初始化试剂
        // For each object, the first menu entry in state 1 becomes -1. The break leaves any later
        // entries in state 1 unchanged.
        for (int i = 0; i < labShiJiPing1.labMenu.iCount; i++)
        {
            if (labShiJiPing1.labMenu.iMenuState[i] == 1)
            {
                labShiJiPing1.labMenu.iMenuState[i] = -1;
                break;
            }
        }
        for (int i = 0; i < labShiJiPingDiGuan1.labMenu.iCount; i++)
        {
            if (labShiJiPingDiGuan1.labMenu.iMenuState[i] == 1)
            {
                labShiJiPingDiGuan1.labMenu.iMenuState[i] = -1;
                break;
            }
        }
        for (int i = 0; i < labShiJiPing2.labMenu.iCount; i++)
        {
            if (labShiJiPing2.labMenu.iMenuState[i] == 1)
            {
                labShiJiPing2.labMenu.iMenuState[i] = -1;
                break;
            }
        }
        for (int i = 0; i < labShiJiPingDiGuan2.labMenu.iCount; i++)
        {
            if (labShiJiPingDiGuan2.labMenu.iMenuState[i] == 1)
            {
                labShiJiPingDiGuan2.labMenu.iMenuState[i] = -1;
                break;
            }
        }
        for (int i = 0; i < labShiJiPing3.labMenu.iCount; i++)
        {
            if (labShiJiPing3.labMenu.iMenuState[i] == 1)
            {
                labShiJiPing3.labMenu.iMenuState[i] = -1;
                break;
            }
        }
        for (int i = 0; i < labShiJiPingDiGuan3.labMenu.iCount; i++)
        {
            if (labShiJiPingDiGuan3.labMenu.iMenuState[i] == 1)
            {
                labShiJiPingDiGuan3.labMenu.iMenuState[i] = -1;
                break;
            }
        }
        for (int i = 0; i < labShiJiPing4.labMenu.iCount; i++)
        {
            if (labShiJiPing4.labMenu.iMenuState[i] == 1)
            {
                labShiJiPing4.labMenu.iMenuState[i] = -1;
                break;
            }
        }
        for (int i = 0; i < labShiJiPingDiGuan4.labMenu.iCount; i++)
        {
            if (labShiJiPingDiGuan4.labMenu.iMenuState[i] == 1)
            {
                labShiJiPingDiGuan4.labMenu.iMenuState[i] = -1;
                break;
            }
        }
        for (int i = 0; i < labShiGuan.labMenu.iCount; i++)
        {
            if (labShiGuan.labMenu.iMenuState[i] == 1)
            {
                labShiGuan.labMenu.iMenuState[i] = -1;
                break;
            }
        }
        for (int i = 0; i < labShiGuan2.labMenu.iCount; i++)
        {
            if (labShiGuan2.labMenu.iMenuState[i] == 1)
            {
                labShiGuan2.labMenu.iMenuState[i] = -1;
                break;
            }
        }
        for (int i = 0; i < labLiangTong1.labMenu.iCount; i++)
        {
            if (labLiangTong1.labMenu.iMenuState[i] == 1)
            {
                labLiangTong1.labMenu.iMenuState[i] = -1;
                break;
            }
        }
        for (int i = 0; i < labLiangTong2.labMenu.iCount; i++)
        {
            if (labLiangTong2.labMenu.iMenuState[i] == 1)
            {
                labLiangTong2.labMenu.iMenuState[i] = -1;
                break;
            }
        }
        for (int i = 0; i < labLiangTong3.labMenu.iCount; i++)
        {
            if (labLiangTong3.labMenu.iMenuState[i] == 1)
            {
                labLiangTong3.labMenu.iMenuState[i] = -1;
                break;
            }
        }
        #endregion

        // Each large bottle gets 50 ml of CH3COOH plus a solute. Each dropper gets 1 or 2 ml with
        // a smaller amount of the same solute as its bottle.
        labShiJiPing1.chemContainer.AddYP_By_ml("CH3COOH", 50.0f);
        labShiJiPing1.chemContainer.AddYP("NH4[Fe(SO3)2(H2O)4]Cl", 0.05f);
        labShiJiPingDiGuan1.chemContainer.AddYP_By_ml("CH3COOH", 2.0f);
        labShiJiPingDiGuan1.chemContainer.AddYP("NH4[Fe(SO3)2(H2O)4]Cl", 0.002f);
        labShiJiPingDiGuan2.chemContainer.AddYP_By_ml("CH3COOH", 2.0f);
        labShiJiPingDiGuan2.chemContainer.AddYP("[NH4]2S", 0.0002f);
        labShiJiPing2.chemContainer.AddYP_By_ml("CH3COOH", 50.0f);
        labShiJiPing2.chemContainer.AddYP("[NH4]2S", 0.005f);
        labShiJiPing3.chemContainer.AddYP_By_ml("CH3COOH", 50.0f);
        labShiJiPing3.chemContainer.AddYP("PbAc2", 0.1f);
        labShiJiPingDiGuan3.chemContainer.AddYP_By_ml("CH3COOH", 1.000f);
        labShiJiPingDiGuan3.chemContainer.AddYP("PbAc2", 0.002f);
        labShiJiPing4.chemContainer.AddYP_By_ml("CH3COOH", 50.0f);
        labShiJiPing4.chemContainer.AddYP("C6H10O5", 0.05f);
        labShiJiPingDiGuan4.chemContainer.AddYP_By_ml("CH3COOH", 1.000f);
        labShiJiPingDiGuan4.chemContainer.AddYP("C6H10O5", 0.001f);
        // Reaction entries are looked up by name in ChemCommon.all_fcs and attached to the first
        // tube. Each name must exist there for the index lookup to work.
        labShiGuan.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("金匠+")]);
        labShiGuan.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("人LDL受体+")]);
        labShiGuan.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("孔雀石绿+")]);
        labShiGuan.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("碘化钾+")]);
        // Both tubes react at half speed, with automatic reaction turned off.
        labShiGuan.chemContainer.fanYingSpeed = 0.5f;
        labShiGuan.chemContainer.isAutoFanYing = false;
        labShiGuan2.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("见血飞+")]);
        labShiGuan2.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("苯胺红+")]);
        labShiGuan2.chemContainer.fanYingSpeed = 0.5f;
        labShiGuan2.chemContainer.isAutoFanYing = false;

        labShiJiPing1.labRongQi.speedXiShuQD = 1;
        labShiJiPing2.labRongQi.speedXiShuQD = 1;
        labShiJiPing3.labRongQi.speedXiShuQD = 1;
        labShiJiPing4.labRongQi.speedXiShuQD = 1;

        timers = new float[3];
        for (int i = 0; i < timers.Length; i++)
        {
            timers[i] = 0;
        }

        // Reading .material gives each tube's "in_liquid" renderer its own material instance, so
        // tinting one tube does not tint the other.
        material1 = Lab3D.GetChildGameObjectByName(labShiGuan.gmeObj, "in_liquid").GetComponent<MeshRenderer>().material;
        material2 = Lab3D.GetChildGameObjectByName(labShiGuan2.gmeObj, "in_liquid").GetComponent<MeshRenderer>().material;

        strXianXiang1 = Lab3D.languagesDic["textXianXiang.005"];
        strXianXiang2 = Lab3D.languagesDic["textXianXiang.007"];
        strHint = Lab3D.languagesDic["textHintButtonList.007"];
        strJieLun = Lab3D.languagesDic["textJieLun"];
        // The message box stays hidden until UpdateShiGuan first shows the hint.
        message.gameObject.SetActive(false);


        Lab3D.mouseState = 0;
    }

    private void LateUpdate()
    {
        // Runs in LateUpdate so that each tube is checked after that frame's Update work.
        UpdateShiGuan(labShiGuan, material1);
        UpdateShiGuan(labShiGuan2, material2);
    }

    // Update is called once per frame
    void Update()
    {
        if (state == 0)
        {
            // Both observation texts must be non-empty. Either tube can fill either text,
            // depending on its contents.
            if (textXianXiang1.text != "")
            {
                if (textXianXiang2.text != "")
                {
                    state = 1;
                    // Slides the table only if it is up and no conclusion has been written yet.
                    // This keeps it from toggling back on later frames.
                    if (tableState == TableState.up)
                    {
                        if (textJieLun.text == "")
                        {
                            Click_TableMove();
                        }
                    }
                    textJieLun.text = strJieLun;
                }
            }
        }
    }

    /// <summary>
    /// Checks one tube's contents and reacts to them. Any index left at -1 means the substance is
    /// absent.
    /// </summary>
    private void UpdateShiGuan(LabObjectChem lab, Material material)
    {
        int yp_0 = -1, yp_1 = -1, yp_2 = -1, yp_3 = -1;
        yp_1 = lab.chemContainer.GetYPIndex("C6H10O5");
        yp_2 = lab.chemContainer.GetYPIndex("PbAc2");
        // The first PbAc2 found in either tube shows the hint message once, since isFirstTiShi is
        // a shared field.
        if (yp_2 != -1)
        {
            if (isFirstTiShi)
            {
                isFirstTiShi = false;
                message.gameObject.SetActive(true);
                message.ShowMessage(strHint, 0);
            }
        }
        yp_0 = lab.chemContainer.GetYPIndex("YP_0");
        yp_3 = lab.chemContainer.GetYPIndex("NH4Br");
        // The reaction counts as finished when YP_0 exists but is below 0.0001 and some NH4Br is
        // present. C6H10O5 takes priority, so a tube holding both C6H10O5 and PbAc2 fills only the
        // second observation.
        if (yp_0 != -1 && lab.chemContainer.yp_mol[yp_0] < 0.0001f)
        {
            if (yp_3 != -1 && lab.chemContainer.yp_mol[yp_3] > 0f)
            {
                if (yp_1 != -1)
                {
                    // The table slides only when it is up and this observation has not been
                    // written yet. On later frames the text is already set, so the table is not
                    // moved again.
                    if (tableState == TableState.up)
                    {
                        if (textXianXiang2.text == "")
                        {
                            Click_TableMove();
                        }
                    }
                    textXianXiang2.text = strXianXiang2;
                }
                else if (yp_2 != -1)
                {
                    if (tableState == TableState.up)
                    {
                        if (textXianXiang1.text == "")
                        {
                            Click_TableMove();
                        }
                    }
                    textXianXiang1.text = strXianXiang1;
                }
            }
        }
        // Without YP_0 the tint is left as it is.
        if (yp_0 == -1) return;
        if (lab.chemContainer.yp_mol[yp_0] > 0.0001f)
        {
            // The blend factor is (mol - 0.0001) / 0.0045. At 0.00235 mol it is 0.5, giving the
            // colour halfway between pale and dark blue. At 0.0046 mol or more, Color.Lerp clamps
            // it to 1, giving full dark blue. At 0.0001 mol or less the colour is not updated, so
            // the last tint stays.
            material.color = Color.Lerp(new Color(184 / 255f, 198 / 255f, 204 / 255f, 50 / 255f), new Color(30 / 255f, 30 / 255f, 70 / 255f, 250 / 255f), (lab.chemContainer.yp_mol[yp_0] - 0.0001f) / 0.0045f);
        }
    }

    public void CXSY()///传送、返回
    {
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        // Reloads the scene by the name stored in Start, after clearing links and calling Init1.
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }

    public RectTransform plane_Table;
    /// <summary>
    /// The field defaults to up (the first enum value), so the first call slides the table down.
    /// </summary>
    enum TableState { up, down }; TableState tableState;
    Coroutine coro_Table;

    /// <summary>
    /// Stops any slide in progress so that only one coroutine moves the panel. Because tableState
    /// flips only when a move finishes, an interrupted move restarts in the same direction.
    /// </summary>
    public void Click_TableMove()
    {
        if (coro_Table != null)
        {
            StopCoroutine(coro_Table);
        }
        coro_Table = StartCoroutine(TableMove());
    }
    IEnumerator TableMove()
    {
        if (tableState == TableState.up)
        {
            // Moves 800 units per second. Going from y = 4 to y = -85 (89 units) takes about 0.11
            // s.
            while (plane_Table.anchoredPosition.y > -85f)
            {
                plane_Table.anchoredPosition -= new Vector2(0, Time.deltaTime * 800);
                yield return new WaitForEndOfFrame();
            }
            // Snaps to exactly -85, since the last step usually overshoots. tableState is then set
            // so the next call moves the other way.
            plane_Table.anchoredPosition = new Vector2(plane_Table.anchoredPosition.x, -85f);
            tableState = TableState.down;
        }
        else
        {
            while (plane_Table.anchoredPosition.y < 4f)
            {
                plane_Table.anchoredPosition += new Vector2(0, Time.deltaTime * 800);
                yield return new WaitForEndOfFrame();
            }
            // Snaps to exactly 4 after the upward overshoot, then marks the table as up.
            plane_Table.anchoredPosition = new Vector2(plane_Table.anchoredPosition.x, 4f);
            tableState = TableState.up;
        }
        // Clearing the handle tells Click_TableMove that no slide is running.
        coro_Table = null;
    }




}
