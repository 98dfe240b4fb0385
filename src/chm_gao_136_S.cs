/*
 * Sets up a titration scene and runs a rinse animation for either of two tubes. On Start it
 * matches each entry of Lab3D.labObjs to the scene fields by reference, fills the three bottles,
 * turns off menus on the two tubes and the beaker, and hides later menu items on gmeZhuiXingPing.
 * ClearSuanShiDiDingGuan and ClearJianShiDiDingGuan check the tube's contents, lay it on its side
 * and set a running flag. Update then spins the tube for about four seconds, restores it and sets
 * a done flag. That flag clears only once the tube's liquid volume reaches zero, and only then can
 * another rinse start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class chm_gao_136_S : MonoBehaviour
{
    //场景物体
    public GameObject gmeShiJiPing1;
    public GameObject gmeShiJiPing2;
    public GameObject gmeShiJiPing3;
    public GameObject gmeSuanShiDiDingGuan;//长滴管
    public GameObject gmeJianShiDiDingGuan;//长滴管
    public GameObject gmeShaoBei1;
    public GameObject gmeZhuiXingPing;
    //给化学场景中的物体配置好属性
    LabObjectChem labShiJiPing1;
    LabObjectChem labShiJiPing2;
    LabObjectChem labShiJiPing3;
    LabObjectChem labSuanShiDiDingGuan;//长滴管
    LabObjectChem labJianShiDiDingGuan;//长滴管
    LabObjectChem labShaoBei1;
    LabObjectChem labZhuiXingPing;

    //内部变量
    float startMol;
    /// <summary>
    /// Counts how many times each tube was emptied after a finished rinse. Update increments it
    /// when the done flag clears.
    /// </summary>
    int indexSuan;
    int indexJian;
    /// <summary>
    /// 是否正在自动吸HCl
    /// </summary>
    bool isRunXiSuanGuaning = false;
    bool isRunXiJianGuaning = false;
    /// <summary>
    /// 是否已经吸了盐酸
    /// </summary>
    bool isRunXiSuanGuaned = false;
    bool isRunXiJianGuaned = false;
    /// <summary>
    /// Seconds elapsed in the current rinse animation. They are reset to 0 when the animation ends,
    /// so the next rinse starts from zero.
    /// </summary>
    float timerRunXiSuanGuan;
    float timerRunXiJianGuan;
    GameObject gmeLiquid_SuanGuan;
    GameObject gmeLiquid_JianGuan;

    int state = 0;

    /// <summary>
    /// 场景加载后的Awake函数。
    /// </summary>
    void Awake()
    {
        Lab3D.environmentQiTi = Lab3D.EnvironmentQiTi.hidden;//环境气体浓度，默认为EnvironmentQiTi.hidden
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// 场景开始运行后执行一次的函数
    /// </summary>
    void Start()
    {
        //设置第3人称的初始位置
        Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0f, 0.1f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60f;
        //设置操作说明的标题
        Lab3D.titleNamePY = "教学2";
        Lab3D.currentSceneNotesName = "XSCL_BBGHCChemical_Title02";
        Lab3D.mouseState = MouseState.None;
        Lab3D.currentSceneName = "chm_gao_136";
        Lab3D.currentSceneTitleName = "XSCL_BBGHCChemical_Title02";


        //从场景中找出主摄像机，根据vr眼镜自动已准备渲染图片。
        Lab3D.labScene.initCamrea(GameObject.Find("Camera (eye)").GetComponent<Camera>(), 1);

        Lab3D.labScene.backGroundColor1 = new Color(80f / 255f, 80f / 255f, 80f / 255f, 1);//背景颜色

        //遍历每个物体的配置
        foreach (LabObject o in Lab3D.labObjs)
        {
            // Each lab object is compared by reference against the serialized scene fields. An
            // object that matches none of them is left unconfigured, and its lab field stays null.
            if (o.gmeObj == gmeShiJiPing1)
            {
                labShiJiPing1 = o as LabObjectChem;
                labShiJiPing1.chemContainer.AddYP_By_ml("NaOH", 250f);
                labShiJiPing1.chemContainer.AddYP("HCl", 0.05f);
                labShiJiPing1.labRongQi.speedXiShuQD = 1;
            }
            else if (o.gmeObj == gmeShiJiPing2)
            {
                labShiJiPing2 = o as LabObjectChem;
                labShiJiPing2.chemContainer.AddYP_By_ml("HCl", 250f);
                //随机定义需要滴加的startMol
                startMol = Random.Range(0.005f, 0.02f) * 5;
                labShiJiPing2.chemContainer.AddYP("NaOH", startMol);
                labShiJiPing2.labRongQi.speedXiShuQD = 1;
            }
            else if (o.gmeObj == gmeShiJiPing3)
            {
                labShiJiPing3 = o as LabObjectChem;
                labShiJiPing3.chemContainer.AddYP_By_ml("HCl", 50f);
                labShiJiPing3.chemContainer.AddYP("Purple1", 0.01f); //容器中加入酸碱指示剂
                labShiJiPing3.labRongQi.speedXiShuQD = 1;
            }
            else if (o.gmeObj == gmeSuanShiDiDingGuan)
            {
                labSuanShiDiDingGuan = o as LabObjectChem;
                labSuanShiDiDingGuan.isMenuEnable = false;
                //找出酸式滴定管的液面
                gmeLiquid_SuanGuan = Lab3D.GetChildGameObjectByName(gmeSuanShiDiDingGuan, "Liquid");
            }
            else if (o.gmeObj == gmeJianShiDiDingGuan)
            {
                labJianShiDiDingGuan = o as LabObjectChem;
                labJianShiDiDingGuan.isMenuEnable = false;
                //找出碱式滴定管的液面
                gmeLiquid_JianGuan = Lab3D.GetChildGameObjectByName(gmeJianShiDiDingGuan, "Liquid");
            }
            else if (o.gmeObj == gmeShaoBei1)
            {
                labShaoBei1 = o as LabObjectChem;
                labShaoBei1.isMenuEnable = false;
                labShaoBei1.chemContainer.isHydrogenion = true;
            }
            else if (o.gmeObj == gmeZhuiXingPing)
            {
                //遍历菜单中所有的操作项目
                for (int i = 0; i < o.labMenu.iCount; i++)
                {
                    // Only indices 0, 1 and 2 keep their current menu state. Every later item is
                    // set to Hide.
                    if (i > 2)
                    {
                        o.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                    }
                }
                labZhuiXingPing = o as LabObjectChem;
                labZhuiXingPing.chemContainer.isHydrogenion = true;
            }
        }

        //操作提示
        _MessageTiShi_S._instance.ShowMessage("XSCL_BBGHCChemical_StartNotice1", "XSCL_BBGHCChemical_StartNotice1");
    }

    /// <summary>
    /// 每帧执行的Update函数
    /// </summary>
    void Update()
    {
        if (isRunXiSuanGuaning)
        {
            // At 180 degrees per second, about four seconds of frames turn the tube roughly two
            // full turns. The check uses <= and adds deltaTime afterwards, so the last step can
            // push the timer slightly past 4.
            if (timerRunXiSuanGuan <= 4)
            {
                timerRunXiSuanGuan += Time.deltaTime;
                gmeSuanShiDiDingGuan.transform.Rotate(Vector3.right, 180 * Time.deltaTime);
                // Resets the liquid's world rotation on every frame so the liquid keeps a fixed
                // world orientation while its parent tube spins.
                gmeLiquid_SuanGuan.transform.eulerAngles = new Vector3(0, 0, -90);
            }
            else
            {
                isRunXiSuanGuaning = false;
                isRunXiSuanGuaned = true;
                // Puts the tube upright again and forces the liquid angle back to 0. Without this,
                // the -90 set by ClearSuanShiDiDingGuan would stay in place.
                gmeSuanShiDiDingGuan.transform.localEulerAngles = Vector3.zero;
                labSuanShiDiDingGuan.labRongQi.isForceDeg = true;
                labSuanShiDiDingGuan.labRongQi.forceDeg = 0;
                labSuanShiDiDingGuan.labRongQi.isReDrawAll = true;
                timerRunXiSuanGuan = 0;
            }
            // While the rinse runs, the tube is moved from layer 8 to layer 0 on every frame.
            if (gmeSuanShiDiDingGuan.layer == 8)
            {
                gmeSuanShiDiDingGuan.layer = 0;
            }
            if (ShowLine.UseObj == gmeSuanShiDiDingGuan)
            {
                ShowLine.IsResUse = true;
            }
        }
        if (isRunXiSuanGuaned)
        {
            // The done flag blocks further rinses until the tube is emptied. This check, run every
            // frame, is the only place that releases it.
            if (labSuanShiDiDingGuan.labRongQi.liquidV <= 0)
            {
                indexSuan++;
                isRunXiSuanGuaned = false;
            }
        }

        if (isRunXiJianGuaning)
        {
            if (timerRunXiJianGuan <= 4)
            {
                timerRunXiJianGuan += Time.deltaTime;
                gmeJianShiDiDingGuan.transform.Rotate(Vector3.right, 180 * Time.deltaTime);
                gmeLiquid_JianGuan.transform.eulerAngles = new Vector3(0, 0, -90);
            }
            else
            {
                isRunXiJianGuaning = false;
                isRunXiJianGuaned = true;
                gmeJianShiDiDingGuan.transform.localEulerAngles = Vector3.zero;
                labJianShiDiDingGuan.labRongQi.isForceDeg = true;
                labJianShiDiDingGuan.labRongQi.forceDeg = 0;
                labJianShiDiDingGuan.labRongQi.isReDrawAll = true;
                timerRunXiJianGuan = 0;
            }
            if (gmeJianShiDiDingGuan.layer == 8)
            {
                gmeJianShiDiDingGuan.layer = 0;
            }
            if (ShowLine.UseObj == gmeJianShiDiDingGuan)
            {
                ShowLine.IsResUse = true;
            }
        }
        // Same release rule for the second tube. Its count goes up once per emptying after a
        // rinse.
        if (isRunXiJianGuaned)
        {
            if (labJianShiDiDingGuan.labRongQi.liquidV <= 0)
            {
                indexJian++;
                isRunXiJianGuaned = false;
            }
        }
    }

    #region UGUI函数 
    /// <summary>
    /// 重新加载当前场景
    /// </summary>
    public void CXSY()
    {
        // Links are removed and Lab3D is reinitialized before the scene is reloaded. Without this,
        // state from the old scene would carry into the new one. The reload uses the name that
        // Start stored.
        Resources.UnloadUnusedAssets();
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }

    /// <summary>
    /// 清洗酸式滴定管
    /// </summary>
    public void ClearSuanShiDiDingGuan()
    {
        // GetYPIndex returns -1 when the substance is absent. This check must come first because
        // the next line uses that index into yp_mol.
        if (labSuanShiDiDingGuan.chemContainer.GetYPIndex("HCl") == -1)//判断滴定管是否有HCl
        {
            WaringMessage._instance.ShowWarningMesssage("XSCL_BBGHCChemical_ClearNotice2", 0, 4f);
            return;
        }

        // Requires at least 0.0006 mol of HCl in the tube. Below that, the same warning as for no
        // HCl is shown.
        if (labSuanShiDiDingGuan.chemContainer.yp_mol[labSuanShiDiDingGuan.chemContainer.GetYPIndex("HCl")] < 0.0006f)//判断滴定管HCl浓度
        {
            WaringMessage._instance.ShowWarningMesssage("XSCL_BBGHCChemical_ClearNotice2", 0, 4f);
            return;
        }

        // A rinse that finished but whose tube has not been emptied shows a warning. A rinse still
        // animating returns silently, so repeated clicks do nothing.
        if (isRunXiSuanGuaned)
        {
            WaringMessage._instance.ShowWarningMesssage("XSCL_BBGHCChemical_ClearNotice3", 0, 4f);
            return;
        }
        if (isRunXiSuanGuaning)
        {
            return;
        }

        // Detaches the tube from any linked objects before teleporting it, so links don't keep
        // their old positions.
        if (labSuanShiDiDingGuan.linkedTos.Count > 0)
        {
            Lab3D.RemoveLinkTos(labSuanShiDiDingGuan, true);
        }
        // Moves the tube to a fixed world spot and lays it on its side. Forcing the liquid to -90
        // keeps the drawn liquid consistent with the tilt until Update takes over.
        gmeSuanShiDiDingGuan.transform.position = new Vector3(0.35f, 0.1f, 0);
        gmeSuanShiDiDingGuan.transform.localEulerAngles = new Vector3(0, 0, -90);
        labSuanShiDiDingGuan.labRongQi.isForceDeg = true;
        labSuanShiDiDingGuan.labRongQi.forceDeg = -90;
        labSuanShiDiDingGuan.labRongQi.isReDrawAll = true;
        isRunXiSuanGuaning = true;
    }

    /// <summary>
    /// 清洗碱式滴定管
    /// </summary>
    public void ClearJianShiDiDingGuan()
    {
        if (labJianShiDiDingGuan.chemContainer.GetYPIndex("NaOH") == -1)
        {
            WaringMessage._instance.ShowWarningMesssage("XSCL_BBGHCChemical_ClearNotice2", 0, 4f);
            return;
        }

        // The required NaOH scales with startMol. For example, startMol 0.05 gives 0.05 / 250 × 3
        // = 0.0006 mol. If startMol is 0, any non-negative amount passes.
        if (labJianShiDiDingGuan.chemContainer.yp_mol[labJianShiDiDingGuan.chemContainer.GetYPIndex("NaOH")] < startMol / 250 * 3)
        {
            WaringMessage._instance.ShowWarningMesssage("XSCL_BBGHCChemical_ClearNotice2", 0, 4f);
            return;
        }

        if (isRunXiJianGuaned)
        {
            WaringMessage._instance.ShowWarningMesssage("XSCL_BBGHCChemical_ClearNotice3", 0, 4f);
            return;
        }
        if (isRunXiJianGuaning)
        {
            return;
        }

        if (labJianShiDiDingGuan.linkedTos.Count > 0)
        {
            Lab3D.RemoveLinkTos(labJianShiDiDingGuan, true);
        }
        // Uses the same spot and tilt as the other tube. Update then runs the matching animation
        // branch for this tube.
        gmeJianShiDiDingGuan.transform.position = new Vector3(0.35f, 0.1f, 0);
        gmeJianShiDiDingGuan.transform.localEulerAngles = new Vector3(0, 0, -90);
        labJianShiDiDingGuan.labRongQi.isForceDeg = true;
        labJianShiDiDingGuan.labRongQi.forceDeg = -90;
        labJianShiDiDingGuan.labRongQi.isReDrawAll = true;
        isRunXiJianGuaning = true;
    }
    #endregion
}
