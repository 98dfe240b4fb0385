/*
 * Builds and runs one chemistry lab scene. Awake loads the language table for the active scene, so
 * Start can read its strings. Start sets up the camera and titles, hides the "氢氧化钠" entry, and
 * links each registered lab object to its matching inspector object. As it links them, it fills
 * the containers, caches the effect components and hides menu items. Each frame, Update checks the
 * three test tubes: once "氢氧化钠" is in a tube, it keeps that tube's pH at 10 or above and shows the
 * step-2 hint whenever "盐酸" is also present. CXSY clears and reloads the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Valve.VR;
using DG.Tweening;

/// <summary>
/// 化学-氯化铝氢氧化钠制备
/// </summary>
public class chm_gao_039_S : MonoBehaviour
{
    //烧杯、酸液、铝制品
    public GameObject gmeShiJiPing, gmeShiJiPingDiGuan, gmeShiJiPing2, gmeShiJiPingDiGuan2, gmeShiJiPing3, gmeShiJiPingDiGuan3, gmeAl, gmeMg, gmeMg2;
    // 试管
    public GameObject gmeShiGuan, gmeShiGuan2, gmeShiGuan3, gmeLiangTong2;
    //量筒
    public GameObject gmeLiangTong;


    //烧杯、酸液、铝制品
    private LabObjectChem labShiJiPing, labShiJiPingDiGuan, labShiJiPing2, labShiJiPingDiGuan2, labShiJiPing3, labShiJiPingDiGuan3, labAl, labMg, labMg2;
    // 试管
    private LabObjectChem labShiGuan, labShiGuan2, labShiGuan3, labLiangTong2;
    //量筒
    private LabObjectChem labLiangTong;


    // 气泡特效
    private ParticleSystem psQiPaoAl = null;
    /// <summary>
    /// Unity's renderer.material returns a per-renderer material instance, so changes to this field
    /// affect only this object.
    /// </summary>
    private Material materialAl;
    float timeAl = 0;

    private ParticleSystem psQiPaoMg = null;
    private Material materialMg;
    float timeMg = 0;

    private ParticleSystem psQiPaoMg2 = null;
    private Material materialMg2;
    float timeMg2 = 0;

    // 初始化试验按钮
    public GameObject buttonCXSY;

    //操作提示
    private string strStep2, strBuZhou2;

    /// <summary>
    /// Runs before Start, so Lab3D.languagesDic is filled before Start reads from it.
    /// </summary>
    void Awake()
    {
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

    void Start()
    {
        // 80 / 255 ≈ 0.314 on each channel gives a mid grey.
        Lab3D.labScene.backGroundColor1 = new Color(80f / 255f, 80f / 255f, 80f / 255f);//RGB(80,80,80) 
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.0f, 0.17f, -0.45f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.0f, 0.14f, 0.0f);
        Lab3D.labScene.initfieldOfView1 = 60;

        Lab3D.labScene.initCamrea(GameObject.Find("MainCamera1").GetComponent<Camera>(), 1);
        Lab3D.titleNamePY = "化学-氯化铝氢氧化钠制备";
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["淇¢櫎璇曢獙"];
        Lab3D.currentSceneTitleName = "化学-氯化铝氢氧化钠制备";
        Lab3D.currentSceneNotesName = "化学-氯化铝氢氧化钠制备.txt";
        Lab3D.currentSceneName = "chm_gao_039_S";
        // Every entry named "氢氧化钠" is marked with canBeShow = false, not just the first.
        foreach (ChemFCS c in ChemCommon.all_fcs)
        {
            if (c.name == "氢氧化钠")
            {
                c.canBeShow = false;
            }
        }
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);//设置button位置

        // The else-if chain binds each registered object to at most one field; objects that match
        // no inspector reference are skipped.
        foreach (LabObject lab in Lab3D.labObjs)
        {
            if (lab.gmeObj == gmeShiJiPing)
            {
                labShiJiPing = lab as LabObjectChem;
                labShiJiPing.chemContainer.AddYP_By_ml("蒸馏水", 50);
                // The amount 50f / 1000 = 0.05 uses the same scale as the dropper's 2f / 1000 =
                // 0.002, so the 50:2 ratio matches the water volumes.
                labShiJiPing.chemContainer.AddYP("盐酸", 50f / 1000);
                labShiJiPing.labRongQi.speedXiShuQD = 1;
            }
            else
            if (lab.gmeObj == gmeShiJiPingDiGuan)
            {
                labShiJiPingDiGuan = lab as LabObjectChem;
                labShiJiPingDiGuan.chemContainer.AddYP_By_ml("蒸馏水", 2);
                labShiJiPingDiGuan.chemContainer.AddYP("盐酸", 2f / 1000);
            }else
            if (lab.gmeObj == gmeShiJiPing2)
            {
                // This second bottle and its dropper get water only, with no "盐酸".
                labShiJiPing2 = lab as LabObjectChem;
                labShiJiPing2.chemContainer.AddYP_By_ml("蒸馏水", 50);
                labShiJiPing2.labRongQi.speedXiShuQD = 1;
            }
            else
            if (lab.gmeObj == gmeShiJiPingDiGuan2)
            {
                labShiJiPingDiGuan2 = lab as LabObjectChem;
                labShiJiPingDiGuan2.chemContainer.AddYP_By_ml("蒸馏水", 2);
            }else
            if (lab.gmeObj == gmeShiJiPing3)
            {
                labShiJiPing3 = lab as LabObjectChem;
                labShiJiPing3.chemContainer.AddYP_By_ml("蒸馏水", 50);
                labShiJiPing3.chemContainer.AddYP("盐酸", 50f / 1000);
                labShiJiPing3.labRongQi.speedXiShuQD = 1;
            }
            else
            if (lab.gmeObj == gmeShiJiPingDiGuan3)
            {
                labShiJiPingDiGuan3 = lab as LabObjectChem;
                labShiJiPingDiGuan3.chemContainer.AddYP_By_ml("蒸馏水", 2);
                labShiJiPingDiGuan3.chemContainer.AddYP("盐酸", 2f / 1000);
            }else
            if (lab.gmeObj == gmeAl)
            {
                labAl = lab as LabObjectChem;
                // GetComponentInChildren returns the first match on the object itself or its
                // descendants.
                psQiPaoAl = gmeAl.GetComponentInChildren<ParticleSystem>();
                materialAl = gmeAl.GetComponentInChildren<MeshRenderer>().material;
            }
            else
            if (lab.gmeObj == gmeMg)
            {
                labMg = lab as LabObjectChem;
                psQiPaoMg = gmeMg.GetComponentInChildren<ParticleSystem>();
                materialMg = gmeMg.GetComponentInChildren<MeshRenderer>().material;
            }
            else
            if (lab.gmeObj == gmeMg2)
            {
                labMg2 = lab as LabObjectChem;
                psQiPaoMg2 = gmeMg2.GetComponentInChildren<ParticleSystem>();
                materialMg2 = gmeMg2.GetComponentInChildren<MeshRenderer>().material;
            }
            else
            if (lab.gmeObj == gmeShiGuan)
            {
                labShiGuan = lab as LabObjectChem;
                // Only menu index 10 stays visible; for example, with iCount 12, indices 0–9 and
                // 11 are hidden.
                for (int i = 0; i < lab.labMenu.iCount; i++)
                {
                    if (i != 10)
                    {
                        lab.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                    }
                }
            }
            else
            if (lab.gmeObj == gmeShiGuan2)
            {
                labShiGuan2 = lab as LabObjectChem;
                for (int i = 0; i < lab.labMenu.iCount; i++)
                {
                    if (i != 10)
                    {
                        lab.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                    }
                }
            }
            else
            if (lab.gmeObj == gmeShiGuan3)
            {
                labShiGuan3 = lab as LabObjectChem;
                for (int i = 0; i < lab.labMenu.iCount; i++)
                {
                    if (i != 10)
                    {
                        lab.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                    }
                }
            }
            else
            if (lab.gmeObj == gmeLiangTong)
            {
                labLiangTong = lab as LabObjectChem;
                // 容器-设置排泄速率
                labLiangTong.labRongQi.speedXiShuQD = 5f;
                // Starting at 2 leaves menu indices 0 and 1 visible and hides the rest.
                for (int i = 2; i < lab.labMenu.iCount; i++)
                {
                    lab.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
            }
            else
            if (lab.gmeObj == gmeLiangTong2)
            {
                labLiangTong2 = lab as LabObjectChem;
                // 容器-设置排泄速率
                labLiangTong2.labRongQi.speedXiShuQD = 5f;
                for (int i = 2; i < lab.labMenu.iCount; i++)
                {
                    lab.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
            }

        }

        // The step-2 strings are looked up once here because CheckState may need them every frame.
        strStep2 = Lab3D.languagesDic["操作提示"];
        strBuZhou2 = Lab3D.languagesDic["步骤2"];

        Lab3D.mouseState = MouseState.None;//设置放大缩小旋转状态  面板显示状态

        // Shows the first hint when the scene starts; the step-2 hint in CheckState replaces it
        // later.
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["鎿嶄綔鎻愮ず"], Lab3D.languagesDic["姝ラ1"]);
    }

    void Update()
    {
        // Each tube is checked on its own, so one tube reaching the acid stage shows the hint for
        // all of them.
        CheckState(labShiGuan);
        CheckState(labShiGuan2);
        CheckState(labShiGuan3);
    }

    public void CXSY()
    {
        // Links are removed and Lab3D is reset before the reload, and the scene name comes from
        // currentSceneName as set in Start.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }

    /// <summary>
    /// 检测碱
    /// </summary>
    private void CheckState(LabObjectChem lab)
    {
        // GetYPIndex returns -1 when the reagent is absent, so nothing happens until "氢氧化钠" has
        // been added to the tube.
        if (lab.chemContainer.GetYPIndex("氢氧化钠") != -1)
        {
            // This keeps topping the tube up every frame while the pH stays below 10, so added
            // acid is slowly countered.
            if (lab.chemContainer.GetPH() < 10)
            {
                // The rate is 0.0001 per second; at 60 fps (deltaTime ≈ 0.0167) this adds about
                // 1.67e-6 per frame.
                lab.chemContainer.AddYP("氢氧化钠", 0.1f / 1000 * Time.deltaTime);
            }
            if (lab.chemContainer.GetYPIndex("盐酸") != -1)
            {
                // This is called every frame while both reagents are present, so the step-2
                // message is shown again each frame.
                _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
            }
        }
    }
}
