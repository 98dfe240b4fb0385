/*
 * Runs a chemistry lab scene in which a beaker of NaOH solution takes sulfuric acid and the
 * product is then filtered, guiding the user through four steps. Awake loads the scene's language
 * table, and Start then reads every step text from it, so that order must hold. Start binds the
 * inspector objects to registered lab objects, fills the beaker and jar, attaches two reaction
 * rules and sets up the camera and menus. Update polls container amounts each frame and moves the
 * integer state from 0 to 3, showing each step's message once when its condition is met. CXSY
 * resets the shared Lab3D state and reloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
/// <summary>
/// chm_gao_066_S：高考模拟题
/// </summary>
public class chm_gao_066_S : MonoBehaviour
{
    /// <summary>
    /// 烧杯1
    /// </summary>
    public GameObject gmeShaoBei1;

    /// <summary>
    /// 烧杯2
    /// </summary>
    public GameObject gmeShaoBei2;

    /// <summary>
    /// 压缩气瓶1
    /// </summary>
    public GameObject gmeYaSuoQiPing1;

    /// <summary>
    /// 压缩气瓶2
    /// </summary>
    public GameObject gmeYaSuoQiPing2;

    /// <summary>
    /// 广口瓶
    /// </summary>
    public GameObject gmeShiJiPing;

    /// <summary>
    /// 漏斗
    /// </summary>
    public GameObject gmeLouDou;

    /// <summary>
    /// 滤纸
    /// </summary>
    public GameObject gmeLvZhi;

    /// <summary>
    /// 蒸发皿
    /// </summary>
    public GameObject gmeZhengFaMin;

    /// <summary>
    /// 导管1
    /// </summary>
    public GameObject gmeDaoGuan1;

    /// <summary>
    /// 导管2
    /// </summary>
    public GameObject gmeDaoGuan2;


    /// <summary>
    /// 烧杯1
    /// </summary>
    private LabObjectChem labShaoBei1;

    /// <summary>
    /// 烧杯2
    /// </summary>
    private LabObjectChem labShaoBei2;

    /// <summary>
    /// 压缩气瓶1
    /// </summary>
    private LabObjectChem labYaSuoQiPing1;

    /// <summary>
    /// 压缩气瓶2
    /// </summary>
    private LabObjectChem labYaSuoQiPing2;

    /// <summary>
    /// 广口瓶
    /// </summary>
    private LabObjectChem labShiJiPing;

    /// <summary>
    /// 漏斗
    /// </summary>
    private LabObjectChem labLouDou;

    /// <summary>
    /// 滤纸
    /// </summary>
    private LabObjectChem labLvZhi;

    /// <summary>
    /// 蒸发皿
    /// </summary>
    private LabObjectChem labZhengFaMin;

    /// <summary>
    /// 导管1
    /// </summary>
    private LabObject labDaoGuan1;

    /// <summary>
    /// 导管2
    /// </summary>
    private LabObject labDaoGuan2;

    /// <summary>
    /// 是否显示提示
    /// </summary>
    private bool showTiShi = false;

    /// <summary>
    /// 状态：0未开始；1已加入稀硫酸；2氢氧化钠已反应完；3过滤完成
    /// </summary>
    private int state = 0;

    /// <summary>
    /// 重新实验
    /// </summary>
    public GameObject buttonCXSY;

    /// <summary>
    /// 提示信息
    /// </summary>
    private string strHint;

    /// <summary>
    /// Step body texts for steps 2 to 4, read from languagesDic in Start and shown by Update when
    /// the state changes.
    /// </summary>
    private string strStep2;

    private string strStep3;

    private string strStep4;

    /// <summary>
    /// Step titles, paired with strStep2 to strStep4 in the ShowMessage calls.
    /// </summary>
    private string strBuZhou2;
    private string strBuZhou3;
    private string strBuZhou4;

    #region 初始化数据
    void Awake()
    {
        // Stored as the string "True", the form bool.ToString produces.
        Lab3D.environmentQiTi = true.ToString();

		//初始化多语言
		Scene scene = SceneManager.GetActiveScene();
		// Must run before Start, which indexes languagesDic by key; a key missing from the table
		// would throw KeyNotFoundException there.
		Lab3D.LoadLanguages (scene.name);
    }
    void Start()
    {
        // Step 1 is shown at once; Update shows the later steps.
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["chm_gao_066_S_Step1"], Lab3D.languagesDic["chm_gao_066_S_BuZhou1"]);

        #region 多语言
        Lab3D.currentSceneNotesName = "chm_gao_066_S_Title";
        //步骤2
        strStep2 = Lab3D.languagesDic["chm_gao_066_S_Step2"];
        //步骤3
        strStep3 = Lab3D.languagesDic["chm_gao_066_S_Step3"];
        //步骤4
        strStep4 = Lab3D.languagesDic["chm_gao_066_S_Step4"];
        //步骤提示标题2
        strBuZhou2 = Lab3D.languagesDic["chm_gao_066_S_BuZhou2"];
        //步骤提示标题3
        strBuZhou3 = Lab3D.languagesDic["chm_gao_066_S_BuZhou3"];
        //步骤提示标题4
        strBuZhou4 = Lab3D.languagesDic["chm_gao_066_S_BuZhou4"];

        //提示信息
        strHint = Lab3D.languagesDic["chm_gao_066_S_Hint"];

        //操作手册文件名
        Lab3D.currentSceneName = "chm_gao_066_S";

        Lab3D.currentSceneTitleName = "chm_gao_066_S_Title";

        //场景名称及教学要求的名称
        Lab3D.titleNamePY = "chm_gao_066_S_Title";

        #endregion


        // Camera set 1 sits 0.65 in front of the origin at height 0.13 and looks at height 0.11,
        // so the view tilts slightly down.
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.65f);
        Lab3D.labScene.initfieldOfView1 = 60;

        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.11f, 0);
        Lab3D.labScene.backGroundColor1 = new Color(80f / 255, 80f / 255, 80f / 255, 1);
        // Find returns null if the object is absent, and GetComponent on it then throws.
        Lab3D.labScene.initCamrea(GameObject.Find("/LabCameraController").GetComponent<Camera>(), 1);

        // Each inspector reference is matched to its lab object by gmeObj; a reference that
        // matches nothing leaves its field null, and the unguarded uses later in Start and Update
        // would then throw.
        foreach (LabObject myLabObject in Lab3D.labObjs)
        {
            // These casts throw InvalidCastException if the object is a plain LabObject; only the
            // two tubes are kept as LabObject.
            if (myLabObject.gmeObj == gmeShaoBei1)
                labShaoBei1 = (LabObjectChem)myLabObject;
            else if (myLabObject.gmeObj == gmeShaoBei2)
            {
                // Hides every beaker 2 menu entry from index 2 up, leaving entries 0 and 1.
                for (int i = 0; i < myLabObject.labMenu.iCount; i++)
                    if (i >= 2)
                        myLabObject.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                labShaoBei2 = (LabObjectChem)myLabObject;
            }
            else if (myLabObject.gmeObj == gmeYaSuoQiPing1)
            {
                labYaSuoQiPing1 = (LabObjectChem)myLabObject;
                labYaSuoQiPing1.floatDates[0] = 300;
            }
            else if (myLabObject.gmeObj == gmeYaSuoQiPing2)
            {
                labYaSuoQiPing2 = (LabObjectChem)myLabObject;
                labYaSuoQiPing2.floatDates[0] = 300;
            }
            else if (myLabObject.gmeObj == gmeShiJiPing)
                labShiJiPing = (LabObjectChem)myLabObject;
            else if (myLabObject.gmeObj == gmeLouDou)
                labLouDou = (LabObjectChem)myLabObject;
            else if (myLabObject.gmeObj == gmeLvZhi)
                labLvZhi = (LabObjectChem)myLabObject;
            else if (myLabObject.gmeObj == gmeZhengFaMin)
                labZhengFaMin = (LabObjectChem)myLabObject;
            else if (myLabObject.gmeObj == gmeDaoGuan1)
                labDaoGuan1 = myLabObject;
            else if (myLabObject.gmeObj == gmeDaoGuan2)
                labDaoGuan2 = myLabObject;
        }
		//设置蒸发皿的菜单失效
		labZhengFaMin.isMenuEnable = false;
        // The filter paper and the jar both use speedXiShuQD 5; Update lowers the paper's value to
        // 1 in state 2 and restores 5 at state 3.
        labLvZhi.labRongQi.speedXiShuQD = 5f;

        labShiJiPing.labRongQi.speedXiShuQD = 5;
        // The jar starts with 50 ml of water; state 2 waits for this to fall below 45 ml.
        labShiJiPing.chemContainer.AddYP_By_ml(ChemPubFun.ChemYPNameToYPObjName(ChemPubFun.XingTaiWu.YTWu_EYWu, "Water"), 50);

        labShaoBei1.chemContainer.AddYP_By_ml(ChemPubFun.ChemYPNameToYPObjName(ChemPubFun.XingTaiWu.YTWu_EYWu, "Water"), 40);
        // 12.72 g of NaOH is 0.318 mol at 40 g/mol. This is the base the acid must use up.
        labShaoBei1.chemContainer.AddYP_By_g("NaOH", 12.72f);

        //反应类型不一样，也没目的不运行反应
        labShaoBei1.chemContainer.isAutoFanYing = false;

        // Order matters: once enough acid is present, Update removes fcs[0], which is this first
        // rule, and leaves only the second.
        labShaoBei1.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("fc_awzp_lspzhqxalxyyhxfa")]);
        labShaoBei1.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("fc_awzp_qlassl")]);

        labDaoGuan2.linkByPropertys[1].isEnable = false;
        labDaoGuan1.linkByPropertys[1].isEnable = false;

        //先倒溶液
        labLouDou.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labLouDou.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;

        labShaoBei1.chemContainer.fanYingSpeed = 10;

        // Starts the scene with no mouse mode active.
        Lab3D.mouseState = MouseState.None;
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["Button_ChongXinShiYan"];
        // Unity looks up the method named resetTip on this component and calls it one second
        // later; the name is a string, so the compiler does not check it.
        Invoke("resetTip",1f);
    }

    #endregion

    #region 每帧执行一次
    void Update()
    {
        if (state == 0)
        {
            // GetYPIndex returns -1 when the substance is absent, so the first test guards the
            // array index in the second.
            if (labShaoBei1.chemContainer.GetYPIndex(ChemPubFun.ChemYPNameToYPObjName(ChemPubFun.XingTaiWu.YTWu_EYWu, "H2SO4")) != -1
                && labShaoBei1.chemContainer.yp_mol[labShaoBei1.chemContainer.GetYPIndex(ChemPubFun.ChemYPNameToYPObjName(ChemPubFun.XingTaiWu.YTWu_EYWu, "H2SO4"))] >= 0.217659149f)
            {
                // Only state 0 checks this condition, so advancing the state makes the block fire
                // once.
                state = 1;
                WaringMessage._instance.ShowWarningMesssage("提示信息1", 0, 4f);
                // Drops the first reaction rule added in Start.
                labShaoBei1.chemContainer.fcs.RemoveAt(0);
                _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
            }
        }
        else if (state == 1)
        {
            // Needs the NaOH entry to still exist with zero or fewer moles. If the container
            // removed the entry, the index is -1 and the state never advances.
            if (labShaoBei1.chemContainer.GetYPIndex("NaOH") != -1
                && labShaoBei1.chemContainer.yp_mol[labShaoBei1.chemContainer.GetYPIndex("NaOH")] <= 0)
            {
                state = 2;
                WaringMessage._instance.ShowWarningMesssage("提示信息2", 0, 4f);
                _MessageTiShi_S._instance.ShowMessage(strStep3, strBuZhou3);
            }
        }
        else if (state == 2)
        {
            // Waits until NaOH has reached the filter paper and beaker 1 holds no liquid.
            if (labLvZhi.chemContainer.GetYPIndex("NaOH") != -1
                && labShaoBei1.labRongQi.liquidV <= 0)
            {
                // Slows the filter paper's rate while waiting on the jar; this is set again every
                // frame until the jar check passes.
                labLvZhi.labRongQi.speedXiShuQD = 1f;
                // From the starting 50 ml, more than 5 ml must leave the jar before step 4
                // appears.
                if (labShiJiPing.chemContainer.liquidV < 45)
                {
                    state = 3;
                    _MessageTiShi_S._instance.ShowMessage(strStep4, strBuZhou4);
                }
            }
        }

        // Kept apart from the chain above so it runs in the same frame the state becomes 3;
        // showTiShi limits it to one run.
        if (state == 3
            && !showTiShi)
        {
            // Restores the rate of 5 set in Start.
            labLvZhi.labRongQi.speedXiShuQD = 5f;
            WaringMessage._instance.ShowWarningMesssage(strHint, 0, 4f);
            showTiShi = true;
        }
    }
    #endregion

    #region 自定义方法
    /// <summary>
    /// 重新实验
    /// </summary>
    public void CXSY()
    {
        // Clears links and resets Lab3D before the reload. The scene name comes from
        // currentSceneName, which Start sets.
        Lab3D.RemoveAllLinkeds();

		Lab3D.Init1 ();

        SceneManager.LoadScene(Lab3D.currentSceneName);
    }

    /// <summary>
    ///防止压缩气瓶二次使用出现问题，初始酸溶液中有水.
    /// </summary>
    private void TianChongYP()
    {
        // Pass 0 handles cylinder 1 and pass 1 handles cylinder 2. Each cylinder is emptied and
        // then given 1 unit of H2SO4 in the YTWu_Fe form, so repeated calls leave the same
        // contents instead of adding to them.
        for (int i = 0; i < 2; i++)
        {
            switch (i)
            {
                case 0:
                    labYaSuoQiPing1.chemContainer.ClearYP();
                    labYaSuoQiPing1.chemContainer.AddYP(ChemPubFun.ChemYPNameToYPObjName(ChemPubFun.XingTaiWu.YTWu_Fe, "H2SO4"), 1);
                    break;
                case 1:
                    labYaSuoQiPing2.chemContainer.ClearYP();
                    labYaSuoQiPing2.chemContainer.AddYP(ChemPubFun.ChemYPNameToYPObjName(ChemPubFun.XingTaiWu.YTWu_Fe, "H2SO4"), 1);
                    break;
            }
        }

    }
    #endregion

}
