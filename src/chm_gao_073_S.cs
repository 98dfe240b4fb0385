/*
 * Sets up a chemistry lab scene of six test tubes, five reagent bottles with paired droppers and
 * six pH papers, then drives the visible reaction effects in each tube. Start matches every entry
 * of Lab3D.labObjs against the public GameObject fields, caches the matches as LabObjectChem,
 * trims the tube menus, stops tube reactions and preloads the reagents. Update watches the pH
 * papers and shows the second-step prompt once all six hold liquid. LateUpdate passes each tube,
 * with its own slot in the timers and colors arrays, to CheckShiGuan, which switches on the
 * reaction, particles, overlay material and liquid tint based on what the tube contains. CXSY
 * resets the lab state and reloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 化学-固体与水反应
/// </summary>
public class chm_gao_073_S : MonoBehaviour {
    /// <summary>
    /// 试管子物体
    /// </summary>
    public GameObject gmeShiGuan1, gmeShiGuan2, gmeShiGuan3, gmeShiGuan4, gmeShiGuan5, gmeShiGuan6;
    /// <summary>
    /// 试剂瓶子物体
    /// </summary>
    public GameObject gmeShiJiPing1, gmeShiJiPingDiGuan1;
    public GameObject gmeShiJiPing2, gmeShiJiPingDiGuan2;
    public GameObject gmeShiJiPing3, gmeShiJiPingDiGuan3, gmeShiJiPing4, gmeShiJiPingDiGuan4, gmeShiJiPing5, gmeShiJiPingDiGuan5;
    /// <summary>
    /// PH试纸
    /// </summary>
    public GameObject gmePHTest1,gmePHTest2, gmePHTest3, gmePHTest4,gmePHTest5,gmePHTest6;
    /// <summary>
    /// 材质
    /// </summary>
    public Material materialXiYiFen, materialXiJieJing, materialFeiZaoShui;

    /// <summary>
    /// 实验对象
    /// </summary>
    private LabObjectChem labShiGuan1, labShiGuan2, labShiGuan3, labShiGuan4, labShiGuan5, labShiGuan6;
    /// <summary>
    /// Cached LabObjectChem views of the GameObjects above, assigned in Start by matching each lab
    /// object's gmeObj against the public fields.
    /// </summary>
    private LabObjectChem labShiJiPing1, labShiJiPingDiGuan1;
    private LabObjectChem labShiJiPing2, labShiJiPingDiGuan2;
    private LabObjectChem labShiJiPing3, labShiJiPingDiGuan3, labShiJiPing4, labShiJiPingDiGuan4, labShiJiPing5, labShiJiPingDiGuan5;
    private LabObjectChem labPHTest1, labPHTest2, labPHTest3, labPHTest4 ,labPHTest5,labPHTest6;
    /// <summary>
    /// 计时器，颜色
    /// </summary>
    private float[] timers = new float[6];
    /// <summary>
    /// Slot i belongs to test tube i+1: timers accumulate seconds of tint fading and colors hold
    /// the current tint, where alpha 0 means no tint has been applied yet.
    /// </summary>
    private Color[]  colors = new Color[6];
    /// <summary>
    /// 第二步提示状态
    /// 0=未提示，1=已提示
    /// </summary>
    private int state = 0;
    /// <summary>
    /// 重新载入场景
    /// </summary>
    public GameObject buttonCXSY;
    /// <summary>
    /// Localized step title and text, looked up once in Start so Update can show them without
    /// another dictionary lookup.
    /// </summary>
    private string strStep2,strBuZhou2;
    /// <summary>
    /// 化学-固体与水反应
    /// </summary>
    void Awake()
    {
        // Awake runs before Start, so the language dictionary is loaded before Start reads
        // Lab3D.languagesDic for the button label and messages.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }
    void Start()
    {
        // Camera slot 1 gets its start position, look-at point, field of view and background grey
        // (80/255 on each channel), then initCamrea applies them to the main camera.
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.010f, 0.180f, -0.530f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.010f, 0.170f, 0.000f);
        Lab3D.labScene.initfieldOfView1 = 60.0f;
        Lab3D.labScene.backGroundColor1 = new Color(80.0f / 255.0f, 80.0f / 255.0f, 80.0f / 255.0f);
        Lab3D.labScene.initCamrea(GameObject.Find("Main Camera").GetComponent<Camera>(), 1);
        // 说明标签，起始界面和结束界面
        Lab3D.currentSceneName = "chm_gao_47_SzQHU";
        Lab3D.currentSceneTitleName = "ShiYanMingCheng7sPxDI";
        Lab3D.currentSceneNotesName = "ZhongZhuanChangJing9ldDQ";
        Lab3D.titleNamePY = "ShiYanMingCheng47SzQHU";

        // Each lab object is compared against every field in turn, and the first match decides its
        // role; objects matching none are left untouched.
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeShiGuan1)
            {
                // Every menu entry except index 2 is hidden, so a test tube offers the user only
                // that single action.
                for (int i = 0; i < labObj.labMenu.iCount; i++)
                {
                    if (i == 2)
                    {
                        continue;
                    }
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiGuan1 = labObj as LabObjectChem;
                // Reaction speed starts at zero, so the tube's contents do not react until
                // CheckShiGuan sets it to 1.
                labShiGuan1.chemContainer.fanYingSpeed = 0f;
            }
            else if (labObj.gmeObj == gmeShiGuan2)
            {
                for (int i = 0; i < labObj.labMenu.iCount; i++)
                {
                    if (i == 2)
                    {
                        continue;
                    }
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiGuan2 = labObj as LabObjectChem;
                labShiGuan2.chemContainer.fanYingSpeed = 0f;
            }
            else if (labObj.gmeObj == gmeShiGuan3)
            {
                for (int i = 0; i < labObj.labMenu.iCount; i++)
                {
                    if (i == 2)
                    {
                        continue;
                    }
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiGuan3 = labObj as LabObjectChem;
                labShiGuan3.chemContainer.fanYingSpeed = 0f;
            }
            else if (labObj.gmeObj == gmeShiGuan4)
            {
                for (int i = 0; i < labObj.labMenu.iCount; i++)
                {
                    if (i == 2)
                    {
                        continue;
                    }
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiGuan4 = labObj as LabObjectChem;
                labShiGuan4.chemContainer.fanYingSpeed = 0f;
            }
            else if (labObj.gmeObj == gmeShiGuan5)
            {
                for (int i = 0; i < labObj.labMenu.iCount; i++)
                {
                    if (i == 2)
                    {
                        continue;
                    }
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiGuan5 = labObj as LabObjectChem;
                labShiGuan5.chemContainer.fanYingSpeed = 0f;
            }
            else if (labObj.gmeObj == gmeShiGuan6)
            {
                for (int i = 0; i < labObj.labMenu.iCount; i++)
                {
                    if (i == 2)
                    {
                        continue;
                    }
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiGuan6 = labObj as LabObjectChem;
                labShiGuan6.chemContainer.fanYingSpeed = 0f;
            }
            else if (labObj.gmeObj == gmeShiJiPing1)
            {
                // Each bottle is filled with 50 ml of its main substance, and its dropper below
                // gets the same substances in smaller amounts, e.g. 2 ml instead of 50 ml.
                labShiJiPing1 = labObj as LabObjectChem;
                // 向试剂瓶1加固体
                labShiJiPing1.chemContainer.AddYP_By_ml(ChemParam_YP63.氧化钾, 50.0f);
                // speedXiShuQD is set to 1.0 on the bottles only, not on the droppers.
                labShiJiPing1.labRongQi.speedXiShuQD = 1.0f;
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan1)
            {
                labShiJiPingDiGuan1 = labObj as LabObjectChem;
                labShiJiPingDiGuan1.chemContainer.AddYP_By_ml(ChemParam_YP63.氧化钾, 2.0f);
            }
            else if (labObj.gmeObj == gmeShiJiPing2)
            {
                labShiJiPing2 = labObj as LabObjectChem;
                // 向试剂瓶2加固体
                labShiJiPing2.chemContainer.AddYP_By_ml(ChemParam_YP63.氧化钾, 50.0f);
                // Extra substances are added with AddYP rather than AddYP_By_ml, so these amounts
                // are not given in ml.
                labShiJiPing2.chemContainer.AddYP(ChemParam_YP63.漂白剂ClO, 0.005f);
                labShiJiPing2.chemContainer.AddYP(ChemParam_YP63.水, 2e-07f);
                labShiJiPing2.labRongQi.speedXiShuQD = 1.0f;
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan2)
            {
                labShiJiPingDiGuan2 = labObj as LabObjectChem;
                labShiJiPingDiGuan2.chemContainer.AddYP_By_ml(ChemParam_YP63.氧化钾, 2.0f);
                labShiJiPingDiGuan2.chemContainer.AddYP(ChemParam_YP63.漂白剂ClO, 0.0002f);
                labShiJiPingDiGuan2.chemContainer.AddYP(ChemParam_YP63.水, 4e-09f);
            }
            else if (labObj.gmeObj == gmeShiJiPing3)
            {
                labShiJiPing3 = labObj as LabObjectChem;
                // 向试剂瓶3加固体
                labShiJiPing3.chemContainer.AddYP_By_ml(ChemParam_YP63.氧化钠, 50.0f);
                labShiJiPing3.chemContainer.AddYP(ChemParam_YP63.生石灰, 5e-08f);
                labShiJiPing3.labRongQi.speedXiShuQD = 1.0f;
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan3)
            {
                labShiJiPingDiGuan3 = labObj as LabObjectChem;
                labShiJiPingDiGuan3.chemContainer.AddYP_By_ml(ChemParam_YP63.氧化钠, 2.0f);
                labShiJiPingDiGuan3.chemContainer.AddYP(ChemParam_YP63.生石灰, 2e-09f);
            }
            else if (labObj.gmeObj == gmeShiJiPing4)
            {
                labShiJiPing4 = labObj as LabObjectChem;
                // 向试剂瓶4加固体
                labShiJiPing4.chemContainer.AddYP_By_ml(ChemParam_YP63.酒精灯内酒精, 50.0f);
                labShiJiPing4.chemContainer.AddYP(ChemParam_YP63.水, 5e-07f);
                labShiJiPing4.labRongQi.speedXiShuQD = 1.0f;
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan4)
            {
                labShiJiPingDiGuan4 = labObj as LabObjectChem;
                labShiJiPingDiGuan4.chemContainer.AddYP_By_ml(ChemParam_YP63.酒精灯内酒精, 2.0f);
                labShiJiPingDiGuan4.chemContainer.AddYP(ChemParam_YP63.水, 2e-08f);
            }
            else if (labObj.gmeObj == gmeShiJiPing5)
            {
                labShiJiPing5 = labObj as LabObjectChem;
                // 向试剂瓶5加固体
                labShiJiPing5.chemContainer.AddYP_By_ml(ChemParam_YP63.氧化钾, 50.0f);
                labShiJiPing5.chemContainer.AddYP(ChemParam_YP63.固体氧化钙, 0.1f);
                labShiJiPing5.labRongQi.speedXiShuQD = 1.0f;
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan5)
            {
                labShiJiPingDiGuan5 = labObj as LabObjectChem;
                labShiJiPingDiGuan5.chemContainer.AddYP_By_ml(ChemParam_YP63.氧化钾, 2.0f);
                labShiJiPingDiGuan5.chemContainer.AddYP(ChemParam_YP63.固体氧化钙, 0.004f);
            }
            // 初始化PH试纸
            else if (labObj.gmeObj == gmePHTest1)
            {
                labPHTest1 = labObj as LabObjectChem;
                // pH papers get no menu; Update treats a paper as tested once it holds liquid.
                labPHTest1.isMenuEnable = false;
            }
            else if (labObj.gmeObj == gmePHTest2)
            {
                labPHTest2 = labObj as LabObjectChem;
                labPHTest2.isMenuEnable = false;
            }
            else if (labObj.gmeObj == gmePHTest3)
            {
                labPHTest3 = labObj as LabObjectChem;
                labPHTest3.isMenuEnable = false;
            }
            else if (labObj.gmeObj == gmePHTest4)
            {
                labPHTest4 = labObj as LabObjectChem;
                labPHTest4.isMenuEnable = false;
            }
            else if (gmePHTest5 == labObj.gmeObj)
            {
                labPHTest5 = labObj as LabObjectChem;
                labPHTest5.isMenuEnable = false;
            }
            else if (labObj.gmeObj == gmePHTest6)
            {
                labPHTest6 = labObj as LabObjectChem;
                labPHTest6.isMenuEnable = false;
            }
        }

        // Clears the mouse state so no interaction mode is active when the scene starts.
        Lab3D.mouseState = MouseState.None;
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic[ChemParam_YP63.重新载入];
        // Shows the first prompt, asking the user to finish the pH paper test.
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic[ChemParam_YP63.请完成这一次的PH试纸测试实验], Lab3D.languagesDic[ChemParam_YP63.提示]);
        strBuZhou2 = Lab3D.languagesDic[ChemParam_YP63.步骤];
        strStep2 = Lab3D.languagesDic[ChemParam_YP63.第2步];
        // Alpha 0 marks each tube as untinted, so CheckShiGuan leaves the liquid material's color
        // alone until a branch writes a color.
        for (int icolor = 0; icolor < colors.Length; icolor++)
        {
            colors[icolor] = new Color(0, 0, 0, 0);
        }
    }

    void LateUpdate()
    {
        // Passing the array elements by ref lets CheckShiGuan keep each tube's timer and color
        // between frames.
        CheckShiGuan(labShiGuan1, ref timers[0], ref colors[0]);
        CheckShiGuan(labShiGuan2, ref timers[1], ref colors[1]);
        CheckShiGuan(labShiGuan3, ref timers[2], ref colors[2]);
        CheckShiGuan(labShiGuan4, ref timers[3], ref colors[3]);
        CheckShiGuan(labShiGuan5, ref timers[4], ref colors[4]);
        CheckShiGuan(labShiGuan6, ref timers[5], ref colors[5]);
    }

    void Update()
    {
        // 所有PH试纸都已测试，提示第二步
        if (state == 0 && isCheckPH(labPHTest1) && isCheckPH(labPHTest2) && isCheckPH(labPHTest3) && isCheckPH(labPHTest4) && isCheckPH(labPHTest5) && isCheckPH(labPHTest6))
        {
            // The && chain short-circuits at the first untested paper, and setting state to 1
            // makes the step-two message appear only once.
            _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
            state = 1;
        }
    }

    bool isCheckPH(LabObjectChem ph){
        // A paper counts as tested as soon as its total liquid volume is above zero.
        return ph.chemContainer.all_yeti_tiji > 0; 
    }

    /// <summary>
    /// 检测试管的对象
    /// </summary>
    /// <param name="timer"></param>
    void CheckShiGuan(LabObjectChem labShiGuan, ref float timer, ref Color color)
    {
        // 根据所含物质的种类不同，产生的现象不同
        if (labShiGuan.chemContainer.GetYPIndex(ChemParam_YP63.固体氧化钙) != -1 && labShiGuan.labRongQi.isZhenDang)
        {
            // Runs only while the tube contains 固体氧化钙 and is being shaken; the particle emitter is
            // moved to the y of cutPlanePosition, keeping its own local x and z.
            ParticleSystem prt = Lab3D.GetChildGameObjectByName(labShiGuan.gmeObj, ChemParam_YP63.烟雾颗粒系统1).GetComponent<ParticleSystem>();
            prt.gameObject.transform.localPosition = new Vector3(prt.gameObject.transform.localPosition.x, (labShiGuan.labRongQi.cutPlanePosition).y, prt.gameObject.transform.localPosition.z);
            // Switches on the reaction that Start stopped for this tube.
            labShiGuan.chemContainer.fanYingSpeed = 1;
            // Branch order decides the effect when several substances are present: a tube holding
            // 漂白剂ClO takes this branch even if it also holds 酒精灯内酒精 or 氧化钠.
            if (labShiGuan.chemContainer.GetYPIndex(ChemParam_YP63.漂白剂ClO) != -1)
            {
                // The particles are stopped only if they are playing, so this branch shows no
                // emission.
                if (prt.isPlaying)
                {
                    prt.Stop();
                }
                // Lerp clamps t to 0..1, so with t = timer/2 the tint reaches its end color after
                // 2 seconds of shaking; e.g. at timer 1.0, t is 0.5 and the color is halfway.
                timer += Time.deltaTime;
                color = Color.Lerp(new Color(180f/255f, 198f/255f, 204f/255f, 50f/255f), new Color(1f,1f,1f,150f/255f), timer/2);
            }
            else if (labShiGuan.chemContainer.GetYPIndex(ChemParam_YP63.酒精灯内酒精) != -1)
            {
                prt.Play();
                // When the flame child shows fewer than 5 particles and the 固体氧化钙 precipitate
                // amount is at or below zero, chendian_mol_add for that substance is set to 2e-05;
                // its index is not -1 because the outer check found the substance.
                if (Lab3D.GetChildGameObjectByName(labShiGuan.gmeObj, ChemParam_YP63.火苗).GetComponent<ParticleSystem>().particleCount < 5)
                {
                    if (labShiGuan.chemContainer.chendian_mol[labShiGuan.chemContainer.GetYPIndex(ChemParam_YP63.固体氧化钙)] <= 0)
                    {
                        labShiGuan.chemContainer.chendian_mol_add[labShiGuan.chemContainer.GetYPIndex(ChemParam_YP63.固体氧化钙)] = 2e-05f;
                    }
                }
                timer += Time.deltaTime;
                color = Color.Lerp(new Color(180f/255f, 198f/255f, 204f/255f, 50f/255f), new Color(1f,1f,1f,150f/255f), timer/2);
            }
            else if (labShiGuan.chemContainer.GetYPIndex(ChemParam_YP63.氧化钠) != -1)
            {
                // For 氧化钠 only the particles play; timer and color are not touched, so the liquid
                // keeps its own color.
                prt.Play();
            }
        }
        // The overlay child is activated at most once: after it is active this block is skipped,
        // so the material chosen first stays even if the contents change later.
        GameObject gmeYTSQ = labShiGuan.gmeObj.transform.Find(ChemParam_YP63.烟雾颗粒系统).gameObject;
        if (!gmeYTSQ.activeSelf)
        {
            // 氧化钠 is checked first, then 酒精灯内酒精, then 漂白剂ClO, each selecting a different material;
            // a tube with none of them keeps the overlay hidden.
            if (labShiGuan.chemContainer.GetYPIndex(ChemParam_YP63.氧化钠) != -1)
            {
                gmeYTSQ.SetActive(true);
                gmeYTSQ.GetComponent<MeshRenderer>().material = materialXiJieJing;
            }
            else if (labShiGuan.chemContainer.GetYPIndex(ChemParam_YP63.酒精灯内酒精) != -1)
            {
                gmeYTSQ.SetActive(true);
                gmeYTSQ.GetComponent<MeshRenderer>().material = materialXiYiFen;
            }
            else if (labShiGuan.chemContainer.GetYPIndex(ChemParam_YP63.漂白剂ClO) != -1)
            {
                gmeYTSQ.SetActive(true);
                gmeYTSQ.GetComponent<MeshRenderer>().material = materialFeiZaoShui;
            }
        }
        // 液体颜色
        if (color.a != 0)
        {
            Lab3D.GetChildGameObjectByName(labShiGuan.gmeObj, ChemParam_YP63.液体).GetComponent<MeshRenderer>().material.color = color;
        }
    }

    /// <summary>
    /// 重新载入场景
    /// </summary>
    public void CXSY()
    {
        // Links and lab state are cleared before the load, so the reloaded scene's Start runs on a
        // reset Lab3D.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();

        SceneManager.LoadScene(Lab3D.currentSceneName);

    }
}
