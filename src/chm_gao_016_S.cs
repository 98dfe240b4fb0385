/*
 * Sets up a chemistry scene in which two aluminium pieces react with zinc-bearing liquids. Awake
 * loads the scene's language strings before Start runs. Start configures the camera, finds each
 * scene object in Lab3D.labObjs, fills the bottles and droppers, and locks most menus. Update then
 * runs the aluminium reaction for both pieces each frame and shows the step-two hint once both
 * test tubes hold water. CXSY resets shared Lab3D state and reloads the scene.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class chm_gao_016_S : MonoBehaviour
{
    public GameObject gmeShiJiPing, gmeShiJiPingDiGuan, gmeShiJiPing2, gmeShiJiPingDiGuan2, gmeAl, gmeAl2, gmeShiGuan, gmeShiGuan2;
    public GameObject gmeLiangTong, gmeLiangTong2;

    /// <summary>
    /// Filled in Start by matching each Lab3D.labObjs entry's gmeObj against the public
    /// GameObjects; one stays null if no entry matches or its object is not a LabObjectChem.
    /// </summary>
    private LabObjectChem labShiJiPing, labShiJiPingDiGuan, labShiJiPing2, labShiJiPingDiGuan2;
    private LabObjectChem labAl, labAl2, labShiGuan, labShiGuan2, labLiangTong, labLiangTong2;
    /// <summary>
    /// Overwritten on every FanYinTest call with the particle system of whichever aluminium piece
    /// is being processed.
    /// </summary>
    private UnityEngine.ParticleSystem psQiPaoAl, psQiPaoAl2;

    public GameObject buttonCXSY;
    private string strStep2, strBuZhou2;

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake()
    {
        Scene currentScene = SceneManager.GetActiveScene();

        // Language strings are keyed by the active scene's name, and Start later reads
        // Lab3D.languagesDic.
        Lab3D.LoadLanguages(currentScene.name);

        Lab3D.environmentQiTi = "QI_0";
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(-0.010f, 0.200f, -0.460f);//初始相机位置
        Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.01f, 0.16f, 0f);//初始观察点
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);//初始背景颜色

        Lab3D.labScene.initCamrea(GameObject.Find("Cctv1/CCTVCamera").GetComponent<Camera>(), 1);

        Lab3D.currentSceneName = "chm_gao_016_S";
        Lab3D.currentSceneTitleName = "硝酸银的检验";
        Lab3D.currentSceneNotesName = "验证碳酸银、碳酸钠、碳酸钾、硝酸银与反映";

        Lab3D.titleNamePY = "XiaoSuanYIn de JianYan";

        //2017-09-13新增，去掉左侧面板，所以按钮上移
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);

        // Each object matches at most one branch, and continue skips the remaining comparisons
        // once it does.
        foreach (LabObject i in Lab3D.labObjs)
        {
            if (i.gmeObj == gmeShiJiPing)
            {
                labShiJiPing = i as LabObjectChem;
                // The bottles get 50 ml of water with 0.3 of zinc, or zinc sulfate in the second
                // pair; the droppers get 2 ml with 0.012.
                labShiJiPing.chemContainer.AddYP_By_ml("H2O", 50);
                labShiJiPing.chemContainer.AddYP("Zn", 0.3f);
                labShiJiPing.labRongQi.speedXiShuQD = 1;
                continue;
            }
            if (i.gmeObj == gmeShiJiPingDiGuan)
            {
                labShiJiPingDiGuan = i as LabObjectChem;
                labShiJiPingDiGuan.chemContainer.AddYP_By_ml("H2O", 2);
                labShiJiPingDiGuan.chemContainer.AddYP("Zn", 0.012f);
                continue;
            }
            if (i.gmeObj == gmeShiJiPing2)
            {
                labShiJiPing2 = i as LabObjectChem;
                labShiJiPing2.chemContainer.AddYP_By_ml("H2O", 50);
                labShiJiPing2.chemContainer.AddYP("ZnSO4", 0.3f);
                labShiJiPing2.labRongQi.speedXiShuQD = 1;
                continue;
            }
            if (i.gmeObj == gmeShiJiPingDiGuan2)
            {
                labShiJiPingDiGuan2 = i as LabObjectChem;
                labShiJiPingDiGuan2.chemContainer.AddYP_By_ml("H2O", 2);
                labShiJiPingDiGuan2.chemContainer.AddYP("ZnSO4", 0.012f);
                continue;
            }
            if (i.gmeObj == gmeAl)
            {
                labAl = i as LabObjectChem;
                labAl.chemContainer.fanYingSpeed = 0.5f;
                continue;
            }
            if (i.gmeObj == gmeAl2)
            {
                labAl2 = i as LabObjectChem;
                labAl2.chemContainer.fanYingSpeed = 0.5f;
                continue;
            }
            if (i.gmeObj == gmeShiGuan)
            {
                // Every test-tube menu entry except index 10 is disabled, so only that action
                // stays available.
                for (int j = 0; j < i.labMenu.iCount; j++)
                {
                    if (j != 10)
                    {
                        i.labMenu.iMenuState[j] = MouseOp.DISABLE;
                    }
                }
                labShiGuan = i as LabObjectChem;
                labShiGuan.chemContainer.fanYingSpeed = 0.5f;
                continue;
            }
            if (i.gmeObj == gmeShiGuan2)
            {
                for (int j = 0; j < i.labMenu.iCount; j++)
                {
                    if (j != 10)
                    {
                        i.labMenu.iMenuState[j] = MouseOp.DISABLE;
                    }
                }
                labShiGuan2 = i as LabObjectChem;
                labShiGuan2.chemContainer.fanYingSpeed = 0.5f;
                continue;
            }
            if (i.gmeObj == gmeLiangTong)
            {
                // Entries 0 and 1 of each measuring-cylinder menu stay enabled and all later ones
                // are disabled.
                for (int j = 2; j < i.labMenu.iCount; j++)
                {
                    i.labMenu.iMenuState[j] = MouseOp.DISABLE;
                }
                labLiangTong = i as LabObjectChem;
                continue;
            }
            if (i.gmeObj == gmeLiangTong2)
            {
                for (int j = 2; j < i.labMenu.iCount; j++)
                {
                    i.labMenu.iMenuState[j] = MouseOp.DISABLE;
                }
                labLiangTong2 = i as LabObjectChem;
            }
        }
        Lab3D.mouseState = MouseOp.NORNAL;

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["Reset"];

        //错误提示
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["ClickOtherPlace"], Lab3D.languagesDic["ClickMenu"]);

        //四步骤提示
        strBuZhou2 = Lab3D.languagesDic["BuZhou2"];
        // These strings are cached here so that Update can show the hint without a dictionary
        // lookup every frame.
        strStep2 = Lab3D.languagesDic["Step2"];
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        FanYinTest(labAl);
        FanYinTest(labAl2);
        // GetYPIndex returns -1 when the substance is absent, so the hint appears only while both
        // tubes contain any water. It is re-sent on every frame that this holds.
        if (labShiGuan.chemContainer.GetYPIndex("H2O") != -1 && labShiGuan2.chemContainer.GetYPIndex("H2O") != -1)
        {
            _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CXSY()
    {
        //检查有没有烧杯之间的连线
        Lab3D.RemoveAllLinkeds();

        // The scene reloads under the name stored in Start, after the links are cleared and Lab3D
        // is re-initialised.
        Lab3D.Init1();

        SceneManager.LoadScene(Lab3D.currentSceneName);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void FanYinTest(LabObjectChem labAl)//处理反应用的铝
    {
        psQiPaoAl = labAl.gmeObj.GetComponentInChildren<UnityEngine.ParticleSystem>();
        if (labAl.chemContainer.parentLabObj != null)
        {
            if (labAl.chemContainer.isInParentLiquid)
            {
                // The amount is looked up only after the index check, because reading yp_mol at -1
                // would fail.
                if ((labAl.chemContainer.parentLabObj.chemContainer.GetYPIndex("Zn") != -1) && (labAl.chemContainer.parentLabObj.chemContainer.yp_mol[labAl.chemContainer.parentLabObj.chemContainer.GetYPIndex("Zn")] > 0))
                {
                    // Scaling by deltaTime makes the rate 0.001 per second whatever the frame
                    // rate. At 60 fps a frame removes about 0.0000167, so a parent holding 0.012
                    // runs out after about 12 seconds in contact.
                    labAl.chemContainer.parentLabObj.chemContainer.AddYP("Zn", -0.001f * Time.deltaTime);
                    labAl.chemContainer.parentLabObj.chemContainer.AddYP("H2O", 0.001f * Time.deltaTime);
                    if (!psQiPaoAl.isPlaying)
                    {
                        psQiPaoAl.Play();
                    }
                    return;
                }
                // When neither zinc nor zinc sulfate is left, the bubbles stop and the liquid no
                // longer changes.
                if ((labAl.chemContainer.parentLabObj.chemContainer.GetYPIndex("ZnSO4") == -1) || !(labAl.chemContainer.parentLabObj.chemContainer.yp_mol[labAl.chemContainer.parentLabObj.chemContainer.GetYPIndex("ZnSO4")] > 0))
                {
                    psQiPaoAl.Stop();
                    return;
                }
                labAl.chemContainer.parentLabObj.chemContainer.AddYP("ZnSO4", -0.001f * Time.deltaTime);
                labAl.chemContainer.parentLabObj.chemContainer.AddYP("H2O", 0.001f * Time.deltaTime);
                if (!psQiPaoAl.isPlaying)
                {
                    psQiPaoAl.Play();
                }
            }
            else
            {
                // Bubbling also stops when the piece is out of the liquid or has no parent
                // container.
                psQiPaoAl.Stop();
            }
        }
        else
        {
            psQiPaoAl.Stop();
        }
    }
}
