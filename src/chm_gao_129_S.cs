/*
 * Runs one chemistry lab scene as a step machine. Start matches the scene's apparatus wrappers in
 * Lab3D.labObjs to the Inspector-assigned GameObjects, fills containers with reagents and trims
 * their menus. Update then polls container contents and the balance each frame to advance `state`
 * and show the next operation hint. Reagent indices into labZhuiXingPing's container are resolved
 * lazily, and the isHaveNa2CO3, isHaveH2O and isClear flags latch in that order to unlock the
 * first step. Two balance-pan readings, taken in steps 0 and 2, are subtracted into molFeSO4, and
 * CXSY reloads the whole scene.
 */
#pragma warning disable 0168
#pragma warning disable 0219
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class chm_gao_129_S : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recently awakened instance, so other scripts can reach this
    /// controller through it.
    /// </summary>
    public static chm_gao_129_S _instance;

    #region
    /// <summary>
    /// Assigned in the Inspector. Start finds each one's LabObject wrapper by comparing gmeObj
    /// references.
    /// </summary>
    [Header("广口瓶")]
    public GameObject gmeGuangKouPing;
    [Header("广口瓶2")]
    public GameObject gmeGuangKouPing2;

    [Header("试剂瓶Na2CO3")]
    public GameObject gmeShiJiPing1;
    [Header("试剂瓶H2O")]
    public GameObject gmeShiJiPing2;
    [Header("试剂瓶Fe")]
    public GameObject gmeShiJiPing3;
    [Header("试剂瓶H2SO4")]
    public GameObject gmeShiJiPing4;


    [Header("锥形瓶")]
    public GameObject gmeZhuiXingPing;
    [Header("漏斗1")]
    public GameObject gmeLouDou;

    [Header("漏斗2")]
    public GameObject gmeLouDou2;
    [Header("烧杯")]
    public GameObject gmeShaoBei;
    [Header("烧杯2")]
    public GameObject gmeShaoBei2;
    [Header("托盘天平")]
    public GameObject gmeTuoPanTianPing;

    [Header("蒸发皿")]
    public GameObject gmeZhengFaMin;
    #endregion



    #region 隐藏的变量
    /// <summary>
    /// Filled in Start from Lab3D.labObjs. A field stays null if no wrapper has the matching
    /// GameObject. For LabObjectChem fields it also stays null if the wrapper is not a
    /// LabObjectChem, because `as` yields null.
    /// </summary>
    private LabObjectChem labGuangKouPing;//广口瓶
    private LabObjectChem labGuangKouPing2;//广口瓶H2O
    private LabObjectChem labShiJiPing1;
    private LabObjectChem labShiJiPing2;
    private LabObjectChem labShiJiPing3;
    private LabObjectChem labShiJiPing4;
    private LabObjectChem labZhuiXingPing;//锥形瓶
    private LabObjectChem labLouDou;//漏斗
    private LabObjectChem labLouDou2;//漏斗2
    private LabObjectChem labShaoBei;//烧杯
    private LabObjectChem labShaoBei2;//烧杯2
    /// <summary>
    /// Kept as a plain LabObject; only its linkedBys are read, in Update.
    /// </summary>
    private LabObject labTuoPanTianPing;//托盘天平
    private LabObjectChem labZhengFaMin;//蒸发皿
    #endregion


    #region 计时
    /// <summary>
    /// Child of the gmeZhuiXingPing GameObject. It is hidden in Start and shown by Update once
    /// needShowTime is set and the flask's wendu is above 30.
    /// </summary>
    private GameObject gmeTimeCanvas = null;
    private bool needShowTime = false;
    #endregion


    #region 主要变量
    /// <summary>
    /// These indices start at -1 (not looked up yet), so Update looks each up until it is found.
    /// </summary>
    private int index_Na2CO3 = -1;//Na2CO3在瓶子中的索引
    private int index_H2O = -1;
    private int index_Fe = -1;
    private int index_H2SO4 = -1;

    /// <summary>
    /// These latch to true and are never reset. isClear is the gate for step 0 in Update.
    /// </summary>
    private bool isHaveNa2CO3;//Na2CO3是否已反应完
    private bool isHaveH2O;
    private bool isClear;

    private _TuoPanTianPing_S tuoPanTianPing_S;
    #endregion


    /// <summary>
    /// Set in Update to massFe minus massFe_After once both are positive, and recomputed only while
    /// it is still zero or less. Example: 0.07 before and 0.05 after gives 0.02.
    /// </summary>
    public float molFeSO4;
    /// <summary>
    /// Both readings come from the yp_mol entry of chemYp_Fe in a container on the balance pan.
    /// </summary>
    private float massFe = 0;
    private float massFe_After = 0;

    public GameObject buttonCXSY;//重新实验

    /// <summary>
    /// Drives the step sequence in Update: 0 weigh before, 1 acid reaction, 2 weigh after, 3
    /// evaporating dish, 4 done. It starts at 0, the first step.
    /// </summary>
    private int state = 0;//实验步骤状态

    /// <summary>
    /// Awake runs before Start, so the language table is loaded before Start reads
    /// Lab3D.languagesDic.
    /// </summary>
    void Awake()
    {
        _instance = this;
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

    void Start()
    {
        #region reg
        // Scene titles, camera defaults and the restart button label all come from the language
        // table loaded in Awake.
        Lab3D.titleNamePY = "setTitle0";

        Lab3D.currentSceneNotesName = "electrolyte9";
        Lab3D.currentSceneTitleName = "electrolyte4";

        Lab3D.currentSceneName = "chm.gao.129.ch";
        Lab3D.labScene.backGroundColor1 = new Color(80f / 255f, 80f / 255f, 80f / 255f, 255f / 255f);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.65f);
        // The four labScene values are set before initCamrea is called with the camera found by
        // name.
        Lab3D.labScene.initCamrea(GameObject.Find("lab_mainCamera").GetComponent<Camera>(), 1);
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["electrolyte13"];
        #endregion


        Lab3D.mouseState = MouseState.None;


        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["operationHelps0s"], Lab3D.languagesDic["operationHelps0e"]);//操作提示


        tuoPanTianPing_S = gmeTuoPanTianPing.GetComponent<_TuoPanTianPing_S>();



        #region 获取各仪器
        // Matching is by reference equality of gmeObj. If two wrappers share a GameObject, the
        // later one in the list wins.
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeGuangKouPing)
            {
                labGuangKouPing = labObj as LabObjectChem;
            }
            else if (labObj.gmeObj == gmeGuangKouPing2)
            {
                labGuangKouPing2 = labObj as LabObjectChem;
            }
            else if (labObj.gmeObj == gmeShiJiPing1)
            {
                labShiJiPing1 = labObj as LabObjectChem;
            }
            else if (labObj.gmeObj == gmeShiJiPing2)
            {
                labShiJiPing2 = labObj as LabObjectChem;
            }
            else if (labObj.gmeObj == gmeShiJiPing3)
            {
                labShiJiPing3 = labObj as LabObjectChem;
            }
            else if (labObj.gmeObj == gmeShiJiPing4)
            {
                labShiJiPing4 = labObj as LabObjectChem;
            }
            else if (labObj.gmeObj == gmeZhuiXingPing)
            {
                labZhuiXingPing = labObj as LabObjectChem;
            }
            else if (labObj.gmeObj == gmeLouDou)
            {
                labLouDou = labObj as LabObjectChem;
            }
            else if (labObj.gmeObj == gmeLouDou2)
            {
                labLouDou2 = labObj as LabObjectChem;
            }
            else if (labObj.gmeObj == gmeShaoBei)
            {
                labShaoBei = labObj as LabObjectChem;
            }
            else if (labObj.gmeObj == gmeShaoBei2)
            {
                labShaoBei2 = labObj as LabObjectChem;
            }
            else if (labObj.gmeObj == gmeTuoPanTianPing)
            {
                labTuoPanTianPing = labObj;
            }
            else if (labObj.gmeObj == gmeZhengFaMin)
            {
                labZhengFaMin = labObj as LabObjectChem;
            }


        }
        #endregion



        #region 设置菜单是否可用
        // These run after the lookup loop, so each referenced wrapper must have been found or the
        // assignment throws a NullReferenceException.
        labGuangKouPing.isMenuEnable = false;//设置广口瓶不可用
        labGuangKouPing2.isMenuEnable = false;
        labShaoBei2.isMenuEnable = false;

        gmeTimeCanvas = Lab3D.GetChildGameObjectByName(gmeZhuiXingPing, "gmeCanvasTime");
        gmeTimeCanvas.SetActive(false);
        #endregion
        

        #region 加入试剂并设置仪器菜单
        // This second pass over the same list needs the first to have finished, because each
        // branch writes through the typed fields resolved above rather than through labObj.
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeGuangKouPing)
            {
                labGuangKouPing.chemContainer.AddYP("chemYp_Fe", 4);
            }
            else if (labObj.gmeObj == gmeGuangKouPing2)
            {
                labGuangKouPing2.chemContainer.AddYP("chemYp_H2O", 0.35f);
            }
            else if (labObj.gmeObj == gmeShiJiPing1)
            {
                labShiJiPing1.chemContainer.AddYP_By_ml("chemYp_H2O", 45);
                // The Na2CO3-named index and latch flag in Update track this chemYp_NaHCO3 entry
                // once it reaches the flask.
                labShiJiPing1.chemContainer.AddYP_By_g("chemYp_NaHCO3", 5);
                labShiJiPing1.labRongQi.speedXiShuQD = 1;
            }
            else if (labObj.gmeObj == gmeShiJiPing2)
            {
                labShiJiPing2.chemContainer.AddYP_By_ml("chemYp_H2O", 45);
                labShiJiPing2.labRongQi.speedXiShuQD = 1;
            }
            else if (labObj.gmeObj == gmeShiJiPing3)
            {
                labShiJiPing3.chemContainer.AddYP_By_ml("chemYp_Ba", 45);
                labShiJiPing3.labRongQi.speedXiShuQD = 1;
            }
            else if (labObj.gmeObj == gmeShiJiPing4)
            {
                labShiJiPing4.chemContainer.AddYP_By_ml("chemYp_H2O", 50);
                labShiJiPing4.chemContainer.AddYP("chemYp_H2SO4", 0.15f);
                labShiJiPing4.labRongQi.speedXiShuQD = 1;
            }
            else if (labObj.gmeObj == gmeZhuiXingPing)
            {
                // Menu entries from index 3 up are hidden on the flask. Entries 0 to 2 keep
                // whatever state they had.
                for (int i = 3; i < labObj.labMenu.iCount; i++)//禁用部分菜单
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labZhuiXingPing.labRongQi.speedXiShuQD = 1;
            }
            else if (labObj.gmeObj == gmeLouDou)
            {
                // Only entries 0 and 1 are explicitly enabled. The other entries keep their
                // existing state.
                labLouDou.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
                labLouDou.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
            }
            else if (labObj.gmeObj == gmeLouDou2)
            {
                labLouDou2.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
                labLouDou2.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
            }
            else if (labObj.gmeObj == gmeShaoBei)
            {
                // The beaker keeps entries 0 and 1 and hides the rest before its water is added.
                for (int i = 2; i < labObj.labMenu.iCount; i++)//禁用部分菜单
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShaoBei.chemContainer.AddYP_By_ml("chemYp_H2O", 120);
            }
            else if (labObj.gmeObj == gmeTuoPanTianPing)
            {
                labTuoPanTianPing = labObj;
            }
            else if (labObj.gmeObj == gmeZhengFaMin)
            {
                labZhengFaMin = labObj as LabObjectChem;
            }
        }
        #endregion

    }

    /// <summary>
    /// Each frame runs in this order: the step switch, the wendu clamp, the molFeSO4 derivation,
    /// lazy index lookups, then the latch flags. Indices and flags changed this frame therefore
    /// affect the switch only on the next frame.
    /// </summary>
    void Update()
    {
        switch (state)
        {
            case 0://称量反应前的质量

                // Step 0 passes four gates in order: isClear, no Fe mass left in the flask, a
                // positive Fe reading on the pan, and the balance child sitting in the accepted
                // height band.
                if (isClear)
                {
                    // isClear can only be set after index_H2O is found. index_Fe is looked up with
                    // the same key, so it is not -1 by the time this line runs.
                    if (labZhuiXingPing.chemContainer.yp_zhiliang[index_Fe] <= 0)
                    {
                        // Only links named setPan are checked, and only linked objects whose name
                        // starts with gmeFu. If several match, the last one holding chemYp_Fe sets
                        // the value.
                        foreach (Lab3D.LinkedBy linkedBy in labTuoPanTianPing.linkedBys)
                        {
                            if (linkedBy.linkNameSW == "setPan")
                            {
                                LabObjectChem labObjChem = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid) as LabObjectChem;
                                if (labObjChem.name.StartsWith("gmeFu"))
                                {
                                    int indexFe = labObjChem.chemContainer.GetYPIndex("chemYp_Fe");
                                    if (indexFe != -1)
                                    {
                                        // This is re-read every frame while step 0 lasts, so
                                        // massFe holds the latest pan reading when the step
                                        // advances.
                                        massFe = labObjChem.chemContainer.yp_mol[indexFe];
                                    }
                                }
                            }
                        }

                        if (massFe > 0)
                        {
                            GameObject gmeTianPing = Lab3D.GetChildGameObjectByName(gmeTuoPanTianPing, "gmeTuoPanTianPing");
                            // Only a local y within [0.1034, 0.10356) counts. Outside that band
                            // the step waits and is retried next frame.
                            if (gmeTianPing != null && gmeTianPing.transform.localPosition.y >= 0.1034f && gmeTianPing.transform.localPosition.y < 0.10356f)
                            {
                                _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["operationHelps6s"], Lab3D.languagesDic["operationHelps6e"]);//操作提示
                                state = 1;
                            }
                        }
                    }
                }

                break;

            case 1://与H2SO4反应

                // index_H2SO4 becomes valid only after chemYp_H2SO4 first appears in the flask.
                // Until then this step cannot end.
                if (index_Fe != -1)
                {
                    if (index_H2SO4 != -1)
                    {
                        // The step ends once the flask's H2SO4 amount has dropped to zero or
                        // below.
                        if (labZhuiXingPing.chemContainer.yp_mol[index_H2SO4] <= 0)
                        {
                            state = 2;
                            _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["operationHelps7s"], Lab3D.languagesDic["operationHelps7e"]);//操作提示
                        }
                    }
                }

                break;

            case 2://称量反应后的质量

                // These are the same pan and balance checks as step 0, without the isClear gate.
                // The reading goes to massFe_After, which enables the molFeSO4 subtraction below.
                if (labZhuiXingPing.chemContainer.yp_zhiliang[index_Fe] <= 0)
                {
                    foreach (Lab3D.LinkedBy linkedBy in labTuoPanTianPing.linkedBys)
                    {
                        if (linkedBy.linkNameSW == "setPan")
                        {
                            LabObjectChem labObjChem = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid) as LabObjectChem;
                            if (labObjChem.name.StartsWith("gmeFu"))
                            {
                                int indexFe = labObjChem.chemContainer.GetYPIndex("chemYp_Fe");
                                if (indexFe != -1)
                                {
                                    massFe_After = labObjChem.chemContainer.yp_mol[indexFe];
                                }
                            }
                        }
                    }

                    if (massFe_After > 0)
                    {
                        GameObject gmeTianPing = Lab3D.GetChildGameObjectByName(gmeTuoPanTianPing, "gmeTuoPanTianPing");
                        if (gmeTianPing != null && gmeTianPing.transform.localPosition.y >= 0.1034f && gmeTianPing.transform.localPosition.y < 0.10356f)
                        {
                            _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["operationHelps8s"], Lab3D.languagesDic["operationHelps8e"]);//操作提示
                            state = 3;
                        }
                    }
                }
                break;

            case 3://蒸发皿

                // The step ends when a chemYp_CuO entry exists in the dish and its amount has
                // reached zero or below. While the entry is absent, the step keeps waiting.
                if (labZhengFaMin.chemContainer.GetYPIndex("chemYp_CuO") != -1)
                {
                    if (labZhengFaMin.chemContainer.yp_mol[labZhengFaMin.chemContainer.GetYPIndex("chemYp_CuO")] <= 0)
                    {
                        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["operationHelps9s"], Lab3D.languagesDic["operationHelps9e"]);//操作提示
                        // No case handles 4, so from here the switch does nothing and only the
                        // per-frame checks below keep running.
                        state = 4;
                    }
                }

                break;
        }

        // Caps the flask's wendu at 99 every frame, whatever raised it.
        if (labZhuiXingPing.chemContainer.wendu > 99)
        {
            labZhuiXingPing.chemContainer.wendu = 99;
        }

        #region 计算生成的FeSO4的摩尔值
        if (molFeSO4 <= 0)
        {
            if (massFe_After > 0)
            {
                if (massFe > 0)
                {
                    molFeSO4 = massFe - massFe_After;
                }
            }
        }
        #endregion

        // Each lookup is retried every frame while it is -1, so a reagent poured in later is
        // picked up on the frame it first appears.
        if (index_Na2CO3 == -1)
        {
            index_Na2CO3 = labZhuiXingPing.chemContainer.GetYPIndex("chemYp_NaHCO3");
        }

        if (index_H2O == -1)
        {
            index_H2O = labZhuiXingPing.chemContainer.GetYPIndex("chemYp_H2O");
        }

        if (index_Fe == -1)
        {
            index_Fe = labZhuiXingPing.chemContainer.GetYPIndex("chemYp_H2O");
        }

        if (index_H2SO4 == -1)
        {
            index_H2SO4 = labZhuiXingPing.chemContainer.GetYPIndex("chemYp_H2SO4");
        }

        // Before isClear is set, isTalmeRel is switched off once the flask's liquid volume reaches
        // zero.
        if (state == 0)
        {
            if (index_Fe != -1)
            {
                if (isClear == false)
                {
                    if (labZhuiXingPing.labRongQi.liquidV <= 0)
                    {
                        if (labZhuiXingPing.labRongQi.isTalmeRel)
                        {
                            labZhuiXingPing.labRongQi.isTalmeRel = false;
                        }
                    }
                }
            }
        }

        // This is the latch chain. When the NaHCO3 amount hits zero, isHaveNa2CO3 is set. Water
        // present after that sets isHaveH2O. That water later reaching zero sets isClear.
        if (index_Na2CO3 != -1)
        {
            if (labZhuiXingPing.chemContainer.yp_mol[index_Na2CO3] <= 0)
            {
                isHaveNa2CO3 = true;
            }
        }

        if (isHaveNa2CO3)
        {
            if (labZhuiXingPing.chemContainer.yp_mol[index_H2O] > 0)
            {
                isHaveH2O = true;
            }
        }

        if (isHaveH2O)
        {
            if (labZhuiXingPing.chemContainer.yp_mol[index_H2O] <= 0)
            {
                isClear = true;
            }
        }

        if (needShowTime)
        {
            if (index_Na2CO3 != -1)
            {
                if (labZhuiXingPing.chemContainer.wendu > 30)
                {
                    if (!gmeTimeCanvas.activeSelf)
                    {
                        gmeTimeCanvas.SetActive(true);//计时控件
                        needShowTime = false;
                    }
                }
            }
        }
    }


    /// <summary>
    /// 重新实验
    /// </summary>
    public void CXSY()
    {
        // The links and Lab3D state are cleared first, then the same scene is reloaded by its
        // stored name. The new Awake and Start rebuild everything, including _instance.
        Resources.UnloadUnusedAssets();
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
