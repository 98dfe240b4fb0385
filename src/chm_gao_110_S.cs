/*
 * Sets up and runs one chemistry lab scene. Awake picks the ambient gas and loads language strings
 * for the active scene, and Start configures the camera and scene identifiers. Start then walks
 * Lab3D.labObjs once to bind each inspector-assigned GameObject to its LabObjectChem and fill it
 * with starting substances. Each frame, Update holds the labShaoBei container at 75 and advances a
 * reaction in each of the three labShiGuan containers whose contents meet the conditions. CXSY
 * resets shared state and reloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class chm_gao_110_S : MonoBehaviour
{
    /// <summary>
    /// Scene objects assigned in the inspector; Start compares them by reference against each
    /// LabObject.gmeObj to find the matching lab wrapper.
    /// </summary>
    public GameObject gmeShiGuan1;
    public GameObject gmeShiGuan2;
    public GameObject gmeShiGuan3;
    public GameObject gmeShaoBei;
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
    /// <summary>
    /// Filled only in Start by the `as` cast, so each stays null if no entry in Lab3D.labObjs
    /// matches or the matching entry is not a LabObjectChem.
    /// </summary>
    LabObjectChem labShiGuan1;
    LabObjectChem labShiGuan2;
    LabObjectChem labShiGuan3;
    LabObjectChem labShaoBei;
    LabObjectChem labShiJiPing1;
    LabObjectChem labShiJiPingDiGuan1;
    LabObjectChem labShiJiPing2;
    LabObjectChem labShiJiPingDiGuan2;
    LabObjectChem labShiJiPing3;
    LabObjectChem labShiJiPingDiGuan3;
    LabObjectChem labShiJiPing4;
    LabObjectChem labShiJiPingDiGuan4;
    LabObjectChem labShiJiPing5;
    LabObjectChem labShiJiPingDiGuan5;
    int state = 0;

    /// <summary>
    /// Runs before any Start, so the gas setting and the language table for this scene's name are
    /// in place before Start code runs.
    /// </summary>
    void Awake()
    {
        Lab3D.environmentQiTi = Environment3D._instance.GASQT_环境气体_氯气;
        Scene scene = SceneManager.GetActiveScene();
        Lab3D.LoadLanguages(scene.name);
    }

    void Start()
    {
        // View-1 camera values are assigned first and then initCamrea is called with index 1.
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.5f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.11f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60;
        // Each channel is 80/255 (about 0.31) with alpha 1, giving an opaque mid grey.
        Lab3D.labScene.backGroundColor1 = new Color(80.0f / 255, 80.0f / 255, 80.0f / 255, 255.0f / 255);
        // GameObject.Find needs an active object with this exact name carrying a Camera component,
        // otherwise GetComponent is called on null and Start stops here.
        Lab3D.labScene.initCamrea(GameObject.Find("xiaoFei_demohua").GetComponent<Camera>(), 1);
        Lab3D.environmentQiTi = Environment3D._instance.GASQT_环境气体_氯气;
        Lab3D.currentSceneName = "chm_gao_110_S";
        Lab3D.currentSceneTitleName = "LvSuShuiMeiLvXiangChangShiYan_HuaXueTiTleName";
        Lab3D.currentSceneNotesName = "LvSuShuiMeiLvXiangChangShiYan_HuaXueNotesName";
        Lab3D.titleNamePY = "LvSuShuiMeiLvXiangChangShiYan_HuaXue";
        // The else-if chain lets each lab object match at most one field; objects matching none
        // are left untouched.
        foreach (LabObject obj in Lab3D.labObjs)
        {
            if (obj.gmeObj == gmeShiGuan1)
            {
                // Every menu entry, index 0 to iCount-1, of the three labShiGuan objects is set to
                // Hide.
                for (int c = 0; c < obj.labMenu.iCount; c++)
                {
                    obj.labMenu.iMenuState[c] = (int)EnumMenuState.Hide;
                }
                labShiGuan1 = obj as LabObjectChem;
            }
            else if (obj.gmeObj == gmeShiGuan2)
            {
                for (int c = 0; c < obj.labMenu.iCount; c++)
                {
                    obj.labMenu.iMenuState[c] = (int)EnumMenuState.Hide;
                }
                labShiGuan2 = obj as LabObjectChem;
            }
            else if (obj.gmeObj == gmeShiGuan3)
            {
                for (int c = 0; c < obj.labMenu.iCount; c++)
                {
                    obj.labMenu.iMenuState[c] = (int)EnumMenuState.Hide;
                }
                labShiGuan3 = obj as LabObjectChem;
            }
            else if (obj.gmeObj == gmeShaoBei)
            {
                labShaoBei = obj as LabObjectChem;
                // labShaoBei starts with 300 ml of H2O and its menu turned off.
                labShaoBei.chemContainer.AddYP_By_ml("H2O", 300);
                labShaoBei.isMenuEnable = false;
            }
            else if (obj.gmeObj == gmeShiJiPing1)
            {
                labShiJiPing1 = obj as LabObjectChem;
                labShiJiPing1.chemContainer.AddYP_By_ml("H2O", 50);
                labShiJiPing1.chemContainer.AddYP("MnO2", 0.3f);
                labShiJiPing1.chemContainer.AddYP("NaCl", 0.15f);
                // Each 50 ml ShiJiPing gets speedXiShuQD = 1; its DiGuan partner is not given this
                // setting.
                labShiJiPing1.labRongQi.speedXiShuQD = 1;
            }
            else if (obj.gmeObj == gmeShiJiPingDiGuan1)
            {
                labShiJiPingDiGuan1 = obj as LabObjectChem;
                // Each DiGuan partner holds its ShiJiPing mixture at 2 ml instead of 50 ml, so
                // solids are scaled by 2/50: 0.3 × 2 / 50 = 0.012 and 0.15 × 2 / 50 = 0.006,
                // likewise 0.45 → 0.018 and 0.05 → 0.002 below.
                labShiJiPingDiGuan1.chemContainer.AddYP_By_ml("H2O", 2);
                labShiJiPingDiGuan1.chemContainer.AddYP("MnO2", 0.012f);
                labShiJiPingDiGuan1.chemContainer.AddYP("NaCl", 0.006f);
            }
            else if (obj.gmeObj == gmeShiJiPing2)
            {
                labShiJiPing2 = obj as LabObjectChem;
                labShiJiPing2.chemContainer.AddYP_By_ml("H2O", 50);
                labShiJiPing2.chemContainer.AddYP("ZhengLiuShuiNaHCO3", 0.45f);
                labShiJiPing2.chemContainer.AddYP("HCl", 0.45f);
                labShiJiPing2.labRongQi.speedXiShuQD = 1;
            }
            else if (obj.gmeObj == gmeShiJiPingDiGuan2)
            {
                labShiJiPingDiGuan2 = obj as LabObjectChem;
                labShiJiPingDiGuan2.chemContainer.AddYP_By_ml("H2O", 2);
                labShiJiPingDiGuan2.chemContainer.AddYP("ZhengLiuShuiNaHCO3", 0.018f);
                labShiJiPingDiGuan2.chemContainer.AddYP("HCl", 0.018f);
            }
            else if (obj.gmeObj == gmeShiJiPing3)
            {
                labShiJiPing3 = obj as LabObjectChem;
                labShiJiPing3.chemContainer.AddYP_By_ml("ZiRanShui", 50);
                labShiJiPing3.labRongQi.speedXiShuQD = 1;
            }
            else if (obj.gmeObj == gmeShiJiPingDiGuan3)
            {
                labShiJiPingDiGuan3 = obj as LabObjectChem;
                labShiJiPingDiGuan3.chemContainer.AddYP_By_ml("ZiRanShui", 2);
            }
            else if (obj.gmeObj == gmeShiJiPing4)
            {
                labShiJiPing4 = obj as LabObjectChem;
                labShiJiPing4.chemContainer.AddYP_By_ml("H2O", 50);
                labShiJiPing4.labRongQi.speedXiShuQD = 1;
            }
            else if (obj.gmeObj == gmeShiJiPingDiGuan4)
            {
                labShiJiPingDiGuan4 = obj as LabObjectChem;
                labShiJiPingDiGuan4.chemContainer.AddYP_By_ml("H2O", 2);
            }
            else if (obj.gmeObj == gmeShiJiPing5)
            {
                labShiJiPing5 = obj as LabObjectChem;
                labShiJiPing5.chemContainer.AddYP_By_ml("H2O", 50);
                labShiJiPing5.chemContainer.AddYP("NaHCO3", 0.05f);
                labShiJiPing5.labRongQi.speedXiShuQD = 1;
            }
            else if (obj.gmeObj == gmeShiJiPingDiGuan5)
            {
                labShiJiPingDiGuan5 = obj as LabObjectChem;
                labShiJiPingDiGuan5.chemContainer.AddYP_By_ml("H2O", 2);
                labShiJiPingDiGuan5.chemContainer.AddYP("NaHCO3", 0.002f);
            }
        }

        // Shows a startup message by key; the key's text is resolved by _MessageTiShi_S, not here.
        _MessageTiShi_S._instance.ShowMessage("JJFSSXLJMDB", "");
        Lab3D.mouseState = MouseState.None;
    }

    /// <summary>
    /// Rewriting wendu every frame holds labShaoBei at 75 whatever changes it between frames; the
    /// three checks then run in a fixed order.
    /// </summary>
    void Update()
    {
        labShaoBei.chemContainer.wendu = 75;
        CheckShiGuan(labShiGuan1);
        CheckShiGuan(labShiGuan2);
        CheckShiGuan(labShiGuan3);
    }
    /// <summary>
    /// Runs one frame of a reaction in the given container when it holds ZiRanShui and H2O above 70
    /// degrees, choosing HCl or NaCl as the other reactant by pH.
    /// </summary>
    void CheckShiGuan(LabObjectChem labShiGuan)
    {
        int j, j1;
        j = labShiGuan.chemContainer.GetYPIndex("ZiRanShui");
        j1 = labShiGuan.chemContainer.GetYPIndex("H2O");
        // GetYPIndex returns -1 for an absent substance; returning here avoids indexing yp_mol
        // with -1 and means no reaction unless both entries exist.
        if (j == -1) return;
        if (j1 == -1) return;
        // Both amounts must be positive and the temperature strictly above 70; exactly 70 does
        // nothing.
        if (labShiGuan.chemContainer.yp_mol[j] > 0 && labShiGuan.chemContainer.yp_mol[j1] > 0 && labShiGuan.chemContainer.wendu > 70)
        {
            // The basic branch consumes HCl and the acidic branch consumes NaCl; a pH of exactly 7
            // matches neither, so nothing reacts that frame.
            if (labShiGuan.chemContainer.GetPH() > 7)
            {
                if (labShiGuan.chemContainer.GetYPIndex("HCl") != -1 && labShiGuan.chemContainer.yp_mol[labShiGuan.chemContainer.GetYPIndex("HCl")] > 0)
                {
                    // All five changes use yp_mol[j] / 20 * Time.deltaTime, about 5% of the
                    // current ZiRanShui per second. For example, 0.02 mol at deltaTime 0.02 s
                    // gives 0.02 / 20 * 0.02 = 0.00002 mol taken from ZiRanShui, H2O and HCl and
                    // added to Hg2Cl2 and HgNO3. Since the step shrinks with what remains,
                    // ZiRanShui tapers off rather than ending at a fixed time.
                    labShiGuan.chemContainer.AddYP("ZiRanShui", -labShiGuan.chemContainer.yp_mol[j] / 20 * Time.deltaTime);
                    labShiGuan.chemContainer.AddYP("H2O", -labShiGuan.chemContainer.yp_mol[j] / 20 * Time.deltaTime);
                    labShiGuan.chemContainer.AddYP("HCl", -labShiGuan.chemContainer.yp_mol[j] / 20 * Time.deltaTime);
                    labShiGuan.chemContainer.AddYP("Hg2Cl2", labShiGuan.chemContainer.yp_mol[j] / 20 * Time.deltaTime);
                    labShiGuan.chemContainer.AddYP("HgNO3", labShiGuan.chemContainer.yp_mol[j] / 20 * Time.deltaTime);
                }
            }
            else if (labShiGuan.chemContainer.GetPH() < 7)
            {
                // Same proportional step as the basic branch, with NaCl consumed instead of HCl;
                // the NaCl entry must exist and hold a positive amount.
                if (labShiGuan.chemContainer.GetYPIndex("NaCl") != -1 && labShiGuan.chemContainer.yp_mol[labShiGuan.chemContainer.GetYPIndex("NaCl")] > 0)
                {
                    labShiGuan.chemContainer.AddYP("ZiRanShui", -labShiGuan.chemContainer.yp_mol[j] / 20 * Time.deltaTime);
                    labShiGuan.chemContainer.AddYP("H2O", -labShiGuan.chemContainer.yp_mol[j] / 20 * Time.deltaTime);
                    labShiGuan.chemContainer.AddYP("NaCl", -labShiGuan.chemContainer.yp_mol[j] / 20 * Time.deltaTime);
                    labShiGuan.chemContainer.AddYP("Hg2Cl2", labShiGuan.chemContainer.yp_mol[j] / 20 * Time.deltaTime);
                    labShiGuan.chemContainer.AddYP("HgNO3", labShiGuan.chemContainer.yp_mol[j] / 20 * Time.deltaTime);
                }
            }
        }
    }
    /// <summary>
    /// Links are cleared and Lab3D.Init1 runs before the reload, so the new scene's Awake and Start
    /// begin from reset shared state; currentSceneName was set to this scene in Start.
    /// </summary>
    public void CXSY()
    {
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
