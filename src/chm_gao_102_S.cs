/*
 * Runs one lab scene: it loads the scene's language texts, places the camera, and finds the
 * scene's lab objects so it can cache them and fill their containers with set reagents. Awake sets
 * the environment type and loads languages. Start matches each entry of Lab3D.labObjs to a
 * GameObject set in the Inspector, hides most of its menu entries and fills the matching
 * container, then shows the first message and caches the texts for later steps. Update then checks
 * tubes 1, 2 and 3 each frame against the shared state field to move the on-screen step text
 * forward. CXSY resets Lab3D and reloads the scene set as current in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class chm_gao_102_S : MonoBehaviour {
    //场景物体
    public GameObject gmeShiGuan1;
    public GameObject gmeShiGuan2;
    public GameObject gmeShiGuan3;
    public GameObject gmeShiGuan5;
    public GameObject gmeShiGuan6;

    public GameObject gmeShiJiPing1;
    public GameObject gmeShiJiPingDiGuan1;
    public GameObject gmeShiJiPing2;
    public GameObject gmeShiJiPingDiGuan2;
    public GameObject gmeShiJiPing3;
    public GameObject gmeShiJiPingDiGuan3;
    public GameObject gmeShiJiPing4;
    public GameObject gmeShiJiPingDiGuan4;
    public GameObject gmeShiJiPing5;
    public GameObject gmeShiJiPingDiGuan5;
    public GameObject gmeShaoBei;

    private LabObjectChem labShiGuan1;
    private LabObjectChem labShiGuan2;
    private LabObjectChem labShiGuan3;
    private LabObjectChem labShiGuan5;
    private LabObjectChem labShiGuan6;

    private LabObjectChem labShiJiPing1;
    private LabObjectChem labShiJiPingDiGuan1;
    private LabObjectChem labShiJiPing2;
    private LabObjectChem labShiJiPingDiGuan2;
    private LabObjectChem labShiJiPing3;
    private LabObjectChem labShiJiPingDiGuan3;
    private LabObjectChem labShiJiPing4;
    private LabObjectChem labShiJiPingDiGuan4;
    private LabObjectChem labShiJiPing5;
    private LabObjectChem labShiJiPingDiGuan5;
    private LabObjectChem labShaoBei;

    /// <summary>
    /// Shared step counter for all three checked tubes: 0 waits for the first mix, 1 waits for
    /// liuHuaLv, and 2 matches no branch in CheckShiGuan, so checks stop there.
    /// </summary>
    private int state = 0;
    public GameObject buttonCXSY;
    /// <summary>
    /// Step texts are read from Lab3D.languagesDic once in Start, so Update does no dictionary
    /// lookups.
    /// </summary>
    private string strStep2;
    private string strBuZhou2;
    private string strStep3;
    private string strBuZhou3;
    private void Awake() {
        // Set in Awake, before any Start runs, together with the language load for the active
        // scene's name.
        Lab3D.environmentQiTi = LabSceneType.tunPuHuoShaoBianLiang;
        Scene scene = SceneManager.GetActiveScene();
        Lab3D.LoadLanguages(scene.name);
    }
    private void Start() {
        Lab3D.labScene.initCameraPosition1 = new Vector3(-0.04f, 0.22f, -0.59f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.04f, 0.19f, 0);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);
        // The camera position, look-at point, field of view and background set above take effect
        // through this call, so they must be set before it.
        Lab3D.labScene.initCamrea(GameObject.Find("MainCamera").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = SceneType.CXSY_CL_H_S;
        Lab3D.currentSceneTitleName = SceneType.TITLE_NAME_102;
        Lab3D.currentSceneNotesName = SceneType.NOTES_NAMEPY_102;
        Lab3D.titleNamePY = SceneType.TITLE_NAMEPY;

        // Moves the button that restarts the experiment to a fixed anchored position.
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);

        LabObject labObj;

        // Each lab object is compared against every Inspector reference; an object matching none
        // is left unchanged.
        int size = Lab3D.labObjs.Count;
        for (int i = 0; i < size; i++)
        {
            labObj = Lab3D.labObjs[i];

            if (labObj.gmeObj == gmeShiGuan1)
            {
                for (int k = 0; k < labObj.labMenu.iCount; k++)
                {
                    // Index 2 is skipped, so only menu entry 2 keeps its state on tubes 1 to 3.
                    if (k == 2) continue;
                    labObj.labMenu.iMenuState[k] = (int)EnumMenuState.Hide;
                }
                // The cast result is cached for Update and CheckShiGuan; these three tubes start
                // with no reagent, only a reaction speed.
                labShiGuan1 = labObj as LabObjectChem;
                labShiGuan1.chemContainer.fanYingSpeed = 0.1f;
            }
            else if (labObj.gmeObj == gmeShiGuan2)
            {
                for (int k = 0; k < labObj.labMenu.iCount; k++)
                {
                    if (k == 2) continue;
                    labObj.labMenu.iMenuState[k] = (int)EnumMenuState.Hide;
                }
                labShiGuan2 = labObj as LabObjectChem;
                labShiGuan2.chemContainer.fanYingSpeed = 0.1f;
            }
            else if (labObj.gmeObj == gmeShiGuan3)
            {
                for (int k = 0; k < labObj.labMenu.iCount; k++)
                {
                    if (k == 2) continue;
                    labObj.labMenu.iMenuState[k] = (int)EnumMenuState.Hide;
                }
                labShiGuan3 = labObj as LabObjectChem;
                labShiGuan3.chemContainer.fanYingSpeed = 0.1f;
            }
            else if (labObj.gmeObj == gmeShiGuan5)
            {
                for (int k = 0; k < labObj.labMenu.iCount; k++)
                {
                    // Unlike tubes 1 to 3, every menu entry is hidden here, including index 2.
                    labObj.labMenu.iMenuState[k] = (int)EnumMenuState.Hide;
                }
                labShiGuan5 = labObj as LabObjectChem;
                labShiGuan5.chemContainer.AddYP(YaoPinType.shui_20, 1);
            }
            else if (labObj.gmeObj == gmeShiGuan6)
            {
                for (int k = 0; k < labObj.labMenu.iCount; k++)
                {
                    labObj.labMenu.iMenuState[k] = (int)EnumMenuState.Hide;
                }
                labShiGuan6 = labObj as LabObjectChem;
                // Tube 6 is pre-filled with three reagents and a reaction speed lower than the
                // 0.1f used for tubes 1 to 3.
                labShiGuan6.chemContainer.AddYP(YaoPinType.shui_20, 0.2f);
                labShiGuan6.chemContainer.AddYP(YaoPinType.tieFenMeng, 0.0004f);
                labShiGuan6.chemContainer.AddYP(YaoPinType.liuHuaYin, 0.0012f);
                labShiGuan6.chemContainer.fanYingSpeed = 0.01f;
            }
            else if (labObj.gmeObj == gmeShiJiPing1)
            {
                // The loop starts at 2, so menu entries 0 and 1 keep their state on each ShiJiPing
                // object.
                for (int k = 2; k < labObj.labMenu.iCount; k++)
                {
                    labObj.labMenu.iMenuState[k] = (int)EnumMenuState.Hide;
                }
                labShiJiPing1 = labObj as LabObjectChem;
                // Each bottle gets 50 ml plus a reagent amount, and its paired DiGuan gets 2 ml
                // with a matching smaller amount, for example 0.05f here against 0.002f in
                // DiGuan1.
                labShiJiPing1.chemContainer.AddYP_By_ml(YaoPinType.shui, 50);
                labShiJiPing1.chemContainer.AddYP(YaoPinType.liuHuaYa_T, 0.05f);
                labShiJiPing1.labRongQi.speedXiShuQD = 1;
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan1)
            {
                // The DiGuan objects keep every menu entry, because no hide loop runs for them.
                labShiJiPingDiGuan1 = labObj as LabObjectChem;
                labShiJiPingDiGuan1.chemContainer.AddYP_By_ml(YaoPinType.shui, 2);
                labShiJiPingDiGuan1.chemContainer.AddYP(YaoPinType.liuHuaYa_T, 0.002f);
            }
            else if (labObj.gmeObj == gmeShiJiPing2)
            {
                for (int k = 2; k < labObj.labMenu.iCount; k++)
                {
                    labObj.labMenu.iMenuState[k] = (int)EnumMenuState.Hide;
                }
                labShiJiPing2 = labObj as LabObjectChem;
                labShiJiPing2.chemContainer.AddYP_By_ml(YaoPinType.lvFangBao, 50);
                labShiJiPing2.labRongQi.speedXiShuQD = 1;
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan2)
            {
                labShiJiPingDiGuan2 = labObj as LabObjectChem;
                labShiJiPingDiGuan2.chemContainer.AddYP_By_ml(YaoPinType.lvFangBao, 2);
            }
            else if (labObj.gmeObj == gmeShiJiPing3)
            {
                for (int k = 2; k < labObj.labMenu.iCount; k++)
                {
                    labObj.labMenu.iMenuState[k] = (int)EnumMenuState.Hide;
                }
                labShiJiPing3 = labObj as LabObjectChem;
                labShiJiPing3.chemContainer.AddYP_By_ml(YaoPinType.shui_20, 50);
                labShiJiPing3.chemContainer.AddYP(YaoPinType.liuHuaYa_T, 0.05f);
                labShiJiPing3.labRongQi.speedXiShuQD = 1;
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan3)
            {
                labShiJiPingDiGuan3 = labObj as LabObjectChem;
                labShiJiPingDiGuan3.chemContainer.AddYP_By_ml(YaoPinType.shui_20, 2);
                labShiJiPingDiGuan3.chemContainer.AddYP(YaoPinType.liuHuaYa_T, 0.002f);
            }
            else if (labObj.gmeObj == gmeShiJiPing4)
            {
                for (int k = 2; k < labObj.labMenu.iCount; k++)
                {
                    labObj.labMenu.iMenuState[k] = (int)EnumMenuState.Hide;
                }
                labShiJiPing4 = labObj as LabObjectChem;
                labShiJiPing4.chemContainer.AddYP_By_ml(YaoPinType.shui_20, 50);
                labShiJiPing4.chemContainer.AddYP(YaoPinType.heLv_KMNO4, 0.05f);
                labShiJiPing4.labRongQi.speedXiShuQD = 1;
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan4)
            {
                labShiJiPingDiGuan4 = labObj as LabObjectChem;
                labShiJiPingDiGuan4.chemContainer.AddYP_By_ml(YaoPinType.shui_20, 2);
                labShiJiPingDiGuan4.chemContainer.AddYP(YaoPinType.heLv_KMNO4, 0.002f);
            }
            else if (labObj.gmeObj == gmeShiJiPing5)
            {
                for (int k = 2; k < labObj.labMenu.iCount; k++)
                {
                    labObj.labMenu.iMenuState[k] = (int)EnumMenuState.Hide;
                }
                labShiJiPing5 = labObj as LabObjectChem;
                labShiJiPing5.chemContainer.AddYP_By_ml(YaoPinType.shui_20, 50);
                labShiJiPing5.chemContainer.AddYP(YaoPinType.danBaiBai_T, 0.05f);
                labShiJiPing5.labRongQi.speedXiShuQD = 1;
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan5)
            {
                labShiJiPingDiGuan5 = labObj as LabObjectChem;
                labShiJiPingDiGuan5.chemContainer.AddYP_By_ml(YaoPinType.shui_20, 2);
                labShiJiPingDiGuan5.chemContainer.AddYP(YaoPinType.danBaiBai_T, 0.002f);
            }
            else if (labObj.gmeObj == gmeShaoBei)
            {
                labShaoBei = labObj as LabObjectChem;
                labShaoBei.chemContainer.AddYP_By_ml(YaoPinType.shui_20, 150);
                // The beaker's whole menu is turned off rather than hidden entry by entry.
                labShaoBei.isMenuEnable = false;

            }
        }

        // The button label is read from the dictionary loaded in Awake, so Awake must run first.
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic[LanguagesNamePY.bnt_cxsy_name_py];

        // First prompt shown; the texts for steps 2 and 3 are cached below and shown later by
        // CheckShiGuan.
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic[LanguagesNamePY.message_MS102_name_py], Lab3D.languagesDic[LanguagesNamePY.message_bz5_name_py]);

        strBuZhou2 = Lab3D.languagesDic[LanguagesNamePY.message_bz3_name_py];
        strBuZhou3 = Lab3D.languagesDic[LanguagesNamePY.message_bz4_name_py];
        strStep2 = Lab3D.languagesDic[LanguagesNamePY.message_MSytsl2_name_py];
        strStep3 = Lab3D.languagesDic[LanguagesNamePY.message_MSytsl3_name_py];

        // Clears the mouse state as the last step of setup.
        Lab3D.mouseState = MouseState.None;
    }
    void Update() {
        // Written every frame, so any other change to the beaker temperature lasts at most one
        // frame.
        labShaoBei.chemContainer.wendu = 40;
        //检测容器得到是否真的生成物质
        CheckShiGuan(labShiGuan1);
        // State is shared, so one tube can finish step 1 and another step 2; if tube 1 moves state
        // to 1, tubes 2 and 3 are checked against step 2 in the same frame.
        CheckShiGuan(labShiGuan2);
        CheckShiGuan(labShiGuan3);
    }
    //检查倾倒什么试剂
    void CheckShiGuan(LabObjectChem labShiGuan) {
        if (state == 0) {
            // GetYPIndex returning -1 is taken as the reagent being absent, and the check waits
            // for a later frame.
            if (labShiGuan.chemContainer.GetYPIndex(YaoPinType.lvFangBao) == -1) return;
            if (labShiGuan.chemContainer.GetYPIndex(YaoPinType.danBaiBai_T) == -1) return;
            // Both reagents are needed and the tube must also be in its isZhenDang state before
            // the step moves on.
            if (!labShiGuan.labRongQi.isZhenDang) return;

            _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
            state = 1;
        }
        else if (state == 1) {
            // Any checked tube holding liuHuaLv moves the step on, not only the tube that passed
            // step 1.
            if (labShiGuan.chemContainer.GetYPIndex(YaoPinType.liuHuaLv) == -1) return;

            _MessageTiShi_S._instance.ShowMessage(strStep3, strBuZhou3);
            state = 2;
        }
    }
    //重新实验
    public void CXSY() {
        // Linked objects are removed and Lab3D is re-initialised before the reload, so the new
        // scene's Start rebuilds its objects from a reset Lab3D.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();

        // Reloads the scene name that Start stored in Lab3D.currentSceneName.
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
