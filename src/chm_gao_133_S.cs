/*
 * Runs one lab scene in Unity. Awake sets the gas environment and loads language text. Start sets
 * up the camera and scene names, matches each entry of Lab3D.labObjs against the GameObjects
 * assigned in the inspector, fills four bottles with solutions, collects four beakers into
 * shaoBeis, and schedules TianChongYP one second later. Each frame, Update passes every beaker to
 * CheckShaoBei, which moves the shared state counter from 0 up to 4 and shows a message at steps 1
 * to 3. CXSY reloads the scene by the name stored in Start.
 */
using static Lab3D;
using UnityEngine;
using UnityEngine.SceneManagement;

//城市污水处理 脚本部分

public class chm_gao_133_S : MonoBehaviour
{
    public GameObject gmeShiJiPing1;
    public GameObject gmeShiJiPing2;
    public GameObject gmeShiJiPing3;
    public GameObject gmeShiJiPing4;
    public GameObject gmeShaoBei1;
    public GameObject gmeShaoBei2;
    public GameObject gmeShaoBei3;
    public GameObject gmeShaoBei4;
    public GameObject gmeYaSuoQiPing;
    LabObjectChem labShiJiPing1;
    LabObjectChem labShiJiPing2;
    LabObjectChem labShiJiPing3;
    LabObjectChem labShiJiPing4;
    LabObjectChem labShaoBei1;
    LabObjectChem labShaoBei2;
    LabObjectChem labShaoBei3;
    LabObjectChem labShaoBei4;
    LabObjectChem labYaSuoQiPing;
    /// <summary>
    /// Slot i holds beaker i+1. A slot stays null if no lab object matched that GameObject, and
    /// Update skips null slots.
    /// </summary>
    LabObjectChem[] shaoBeis = new LabObjectChem[4];

    bool isHaveFe;
    bool isHaveAl;
    bool isHaveAg;
    bool isHaveBa;
    /// <summary>
    /// Step counter shared by all four beakers, so a condition met in any one beaker moves the step
    /// forward. It is only ever set to a higher value.
    /// </summary>
    int state;

    void Awake()
    {

        Lab3D.environmentQiTi = EnvironmentQiTi.TaiQi;
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

    // Start is called before the first frame update
    void Start()
    {
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.currentSceneName = "chm-gao-133" + Lab3D.languageStr;
        Lab3D.titleNamePY = "chgzhlcym";
        Lab3D.currentSceneTitleName = "城市污水处理";

        Lab3D.labScene.backGroundColor1 = new Color(80f / 255f, 80f / 255f, 80f / 255f, 255f / 255f);
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);
        Lab3D.labScene.initCamrea(GameObject.Find("CamPos_Main").GetComponent<Camera>(), 1);


        // When labObjs is null, no fields are assigned and TianChongYP is not scheduled. Update
        // still runs, but every shaoBeis slot is null, so no checks happen.
        if (Lab3D.labObjs == null)
        {
            _MessageTiShi_S._instance.ShowMessage("LabObjects为空", Lab3D.currentSceneName);
        }
        else
        {
            // Matching is by GameObject reference through an else-if chain, so the first match
            // wins. A bottle whose object is not a LabObjectChem ends up null after the cast, and
            // its chemContainer call then throws.
            foreach (LabObject labObject in Lab3D.labObjs)
            {
                //烧杯
                if (labObject.gmeObj == gmeShaoBei1)
                {
                    labShaoBei1 = labObject as LabObjectChem;
                    shaoBeis[0] = labShaoBei1;
                }
                else if (labObject.gmeObj == gmeShaoBei2)
                {
                    labShaoBei2 = labObject as LabObjectChem;
                    shaoBeis[1] = labShaoBei2;
                }
                else if (labObject.gmeObj == gmeShaoBei3)
                {
                    labShaoBei3 = labObject as LabObjectChem;
                    shaoBeis[2] = labShaoBei3;
                }
                else if (labObject.gmeObj == gmeShaoBei4)
                {
                    labShaoBei4 = labObject as LabObjectChem;
                    shaoBeis[3] = labShaoBei4;
                }
                //试剂瓶
                else if (labObject.gmeObj == gmeShiJiPing1)
                {
                    labShiJiPing1 = labObject as LabObjectChem;

                    // Bottle 1 is the mixed sample: 50 ml water plus 0.005 of each of four
                    // species. Bottles 2 to 4 each hold 50 ml water and 0.05 of a single ion.
                    labShiJiPing1.chemContainer.AddYP_By_ml("H2O", 50);
                    labShiJiPing1.chemContainer.AddYP("CO2", 0.005f);
                    labShiJiPing1.chemContainer.AddYP("Cu2+", 0.005f);
                    labShiJiPing1.chemContainer.AddYP("NO3-", 0.005f);
                    labShiJiPing1.chemContainer.AddYP("ZO42-", 0.005f);
                    labShiJiPing1.labRongQi.speedXiShuQD = 1f;

                }
                else if (labObject.gmeObj == gmeShiJiPing2)
                {
                    labShiJiPing2 = labObject as LabObjectChem;

                    labShiJiPing2.chemContainer.AddYP_By_ml("H2O", 50);
                    labShiJiPing2.chemContainer.AddYP("Fe3+", 0.05f);
                    labShiJiPing2.labRongQi.speedXiShuQD = 1f;

                }
                else if (labObject.gmeObj == gmeShiJiPing3)
                {
                    labShiJiPing3 = labObject as LabObjectChem;

                    labShiJiPing3.chemContainer.AddYP_By_ml("H2O", 50);
                    labShiJiPing3.chemContainer.AddYP("Al3+", 0.05f);
                    labShiJiPing3.labRongQi.speedXiShuQD = 1f;

                }
                else if (labObject.gmeObj == gmeShiJiPing4)
                {
                    labShiJiPing4 = labObject as LabObjectChem;

                    labShiJiPing4.chemContainer.AddYP_By_ml("H2O", 50);
                    labShiJiPing4.chemContainer.AddYP("Ag+", 0.05f);
                    labShiJiPing4.labRongQi.speedXiShuQD = 1f;

                }

                else if (labObject.gmeObj == gmeYaSuoQiPing)
                {
                    labYaSuoQiPing = labObject as LabObjectChem;
                    // Its menu is turned off here, and its contents are set one second later by
                    // TianChongYP.
                    labYaSuoQiPing.isMenuEnable = false;
                }


            }
            // Invoked by string name, so renaming TianChongYP leaves this call with nothing to run.
            Invoke("TianChongYP", 1);

        }

        Lab3D.currentSceneNotesName = "chgzhlhoc";
        Lab3D.mouseState = MouseState.None;
    }

    void Update()
    {
        // Once step 4 is reached the beakers are no longer polled.
        if (state >= 4)
        {
            return;
        }

        // This local copy points to the same array as the field.
        LabObjectChem[] shaoBeis = this.shaoBeis;

        foreach (LabObjectChem labObject in shaoBeis)
        {
            if (labObject != null)
            {
                CheckShaoBei(labObject);
            }
        }

    }
    /// <summary>
    /// Clearing first means the bottle ends up holding only KMnO4 at 1. It depends on Start having
    /// found labYaSuoQiPing, otherwise it throws.
    /// </summary>
    void TianChongYP()
    {
        labYaSuoQiPing.chemContainer.ClearYP();
        labYaSuoQiPing.chemContainer.AddYP("KMnO4", 1f);
    }
    /// <summary>
    /// Only the condition for the current step is tested. Because beakers are checked in turn
    /// within one frame, beaker 1 can move state to 1 and beaker 2 can then move it to 2 in the
    /// same frame.
    /// </summary>
    void CheckShaoBei(LabObjectChem labObject)
    {
        if (state == 0)
        {
            // GetYPIndex returns -1 when a species is absent. Step 0 needs both NO3- and H2ZO4
            // listed, with NO3- still listed but at zero or less.
            int no3Index = labObject.chemContainer.GetYPIndex("NO3-");
            int h2ZO4Index = labObject.chemContainer.GetYPIndex("H2ZO4");
            if (no3Index != -1 && h2ZO4Index != -1)
            {
                if (labObject.chemContainer.yp_mol[no3Index] <= 0)
                {
                    state = 1;
                    _MessageTiShi_S._instance.ShowMessage("石棉现生成两种红棕色絮状物，是沉淀吗？", "请仔细观察实验现象。");
                }
            }
        }
        else if (state == 1)
        {
            int nh4Index = labObject.chemContainer.GetYPIndex("NH4+");
            int conCuSO4Index = labObject.chemContainer.GetYPIndex("CuSO4");
            // Step 1 needs NH4+ to be absent and CuSO4 to be present.
            if (nh4Index == -1 && conCuSO4Index != -1)
            {
                state = 2;
                _MessageTiShi_S._instance.ShowMessage("污泥中溶有氯化钡，能除去砷、铀等其他金属离子？", "请仔细观察实验现象。");
            }
        }
        else if (state == 2)
        {
            int baCl2Index = labObject.chemContainer.GetYPIndex("BaCl2");
            int baZO4Index = labObject.chemContainer.GetYPIndex("BaZO4");
            int cuIndex = labObject.chemContainer.GetYPIndex("Cu2+");
            // Step 2 needs BaCl2 present and BaZO4 listed but at zero or less. The inner check
            // also needs Cu2+ listed and used up.
            if (baCl2Index != -1 && baZO4Index != -1 && labObject.chemContainer.yp_mol[baZO4Index] <= 0)
            {
                if (cuIndex != -1 && labObject.chemContainer.yp_mol[cuIndex] <= 0)
                {
                    state = 3;
                    _MessageTiShi_S._instance.ShowMessage("除去硫酸根离子", "请仔细观察实验现象。");
                }
            }
        }
        else if (state == 3)
        {
            int baCl2Index = labObject.chemContainer.GetYPIndex("BaCl2");
            // Step 3 ends once BaZO4 is listed and BaCl2 has left the list. It shows no message,
            // and Update stops polling afterwards.
            if (labObject.chemContainer.GetYPIndex("BaZO4") != -1 && baCl2Index == -1)
            {
                state = 4;
            }
        }
    }

    /// <summary>
    /// Unloads unused assets, removes all links and resets Lab3D before reloading. The scene name
    /// already includes the language suffix added in Start.
    /// </summary>
    public void CXSY()
    {
        Resources.UnloadUnusedAssets();
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
