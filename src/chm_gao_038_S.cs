/*
 * Sets up a chemistry scene on the shared Lab3D state. Awake loads the language table for the
 * active scene. Start, which runs after Awake, configures the scene camera, pairs each
 * inspector-assigned GameObject with its entry in Lab3D.labObjs, and fills those containers with
 * reagents and reactions. Update then checks the containers of gmeShiGuan1 to gmeShiGuan3 each
 * frame and shows the step-two message once the expected reagent combination is present. CXSY,
 * whose button label is set in Start, clears links, reinitialises Lab3D and reloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement; 
using UnityEngine.UI;
using Valve.VR;
using UnityEngine.EventSystems;

public class chm_gao_038_S : MonoBehaviour {

    /// <summary>
    /// Start writes these names into Lab3D, and SceneName is also the scene that CXSY reloads.
    /// </summary>
    private const string SceneName = "SCENE_NAME";
    private const string SceneNotesName = "SCENE_NOTES_NAME";
    private const string SceneTitleName = "SCENE_TITLE_NAME";
    private const string CameraObjectName = "CAMERA_OBJECT_NAME";
    private const string TitleNamePY = "TITLE_NAME_PY";
    /// <summary>
    /// Reagent and reaction names are passed to AddYP, AddYP_By_ml, GetYPIndex and
    /// ChemCommon.NameToIndexALLFCS.
    /// </summary>
    private const string ReagentA = "REAGENT_A";
    private const string ReagentB = "REAGENT_B";
    private const string ReagentC = "REAGENT_C";
    private const string ReagentD = "REAGENT_D";
    private const string ReagentE = "REAGENT_E";
    private const string ReagentF = "REAGENT_F";
    private const string ReactionA = "REACTION_A";
    private const string ReactionB = "REACTION_B";
    private const string ReactionC = "REACTION_C";

    #region 获得实验对象
    public GameObject gmeShiGuan1;

    public GameObject gmeShiGuan2;

    public GameObject gmeShiGuan3;

    public GameObject gmeShiJiPing1;

    public GameObject gmeShiJiPingDiGuan1;

    public GameObject gmeShiJiPing2;

    public GameObject gmeShiJiPingDiGuan2;

    public GameObject gmeShiJiPing3;

    public GameObject gmeShiJiPingDiGuan3;

    /// <summary>
    /// Start fills these by comparing each Lab3D.labObjs entry with the public GameObject fields,
    /// and a field without a match stays null. Update reads labShiGuan1 to labShiGuan3 every frame,
    /// so those three must be matched.
    /// </summary>
    private LabObjectChem labShiGuan1;

    private LabObjectChem labShiGuan2;

    private LabObjectChem labShiGuan3;

    private LabObjectChem labShiJiPing1;

    private LabObjectChem labShiJiPingDiGuan1;

    private LabObjectChem labShiJiPing2;

    private LabObjectChem labShiJiPingDiGuan2;

    private LabObjectChem labShiJiPing3;

    private LabObjectChem labShiJiPingDiGuan3;

    public GameObject buttonCXSY;

    /// <summary>
    /// Cached from Lab3D.languagesDic in Start, then passed to ShowMessage by Update.
    /// </summary>
    string strStep2;

    string strBuZhou2;
    #endregion
    void Awake()
    {
        // Runs before Start, so Lab3D.languagesDic is loaded by the time Start and Update read
        // keys from it.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }
    void Start()
    {
        Lab3D.currentSceneName = SceneName;
        Lab3D.currentSceneNotesName = SceneNotesName;
        Lab3D.currentSceneTitleName = SceneTitleName;
        Lab3D.labScene.backGroundColor1 = new Color(80f / 255f, 80f / 255f, 80f / 255f);
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, .17f, -.47f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, .16f, 0);  //相机的视野中心。
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);
        Lab3D.labScene.initfieldOfView1 = 60f;
        // The camera is found by name with GameObject.Find, so an object named CameraObjectName
        // must exist in the scene. The init values are assigned above, before this call.
        Lab3D.labScene.initCamrea(GameObject.Find(CameraObjectName).GetComponent<Camera>(), 1);//相机改为场景自带相机
        Lab3D.titleNamePY = TitleNamePY;
        Lab3D.mouseState = MouseState.None;
        // Each lab object is compared by reference with every field, so one object can fill at
        // most the fields that point to its gmeObj.
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeShiGuan1)
            {
                labShiGuan1 = labObj as LabObjectChem;
                // The reaction is looked up by name in ChemCommon.all_fcs and appended to this
                // container's fcs list. The second and third containers get two reactions each.
                labShiGuan1.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS(ReactionA)]);
                labShiGuan1.chemContainer.AddYP(ReagentE, .1f);
                labShiGuan1.chemContainer.AddYP(ReagentA, .5f);
                labShiGuan1.chemContainer.isAutoFanYing = false;
            }
            if (labObj.gmeObj == gmeShiGuan2)
            {
                labShiGuan2 = labObj as LabObjectChem;
                labShiGuan2.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS(ReactionB)]);
                labShiGuan2.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS(ReactionC)]);
                labShiGuan2.chemContainer.AddYP(ReagentA, .5f);
                labShiGuan2.chemContainer.AddYP(ReagentD, .1f);
                labShiGuan2.chemContainer.isAutoFanYing = false;
            }
            if (labObj.gmeObj == gmeShiGuan3)
            {
                labShiGuan3 = labObj as LabObjectChem;
                labShiGuan3.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS(ReactionB)]);
                labShiGuan3.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS(ReactionC)]);
                labShiGuan3.chemContainer.AddYP(ReagentA, .5f);
                labShiGuan3.chemContainer.isAutoFanYing = false;
                labShiGuan3.chemContainer.AddYP(ReagentD, .1f);
            }
            if (labObj.gmeObj == gmeShiJiPing1)
            {
                // The loop starts at 2, so menu entries 0 and 1 keep their state and every later
                // entry below iCount is hidden.
                for (int i = 2; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiJiPing1 = labObj as LabObjectChem;
                // ReagentA is added in millilitres (50). The other reagents go through AddYP with
                // its own amount, for example 2.5f of ReagentB.
                labShiJiPing1.chemContainer.AddYP_By_ml(ReagentA, 50);
                labShiJiPing1.chemContainer.AddYP(ReagentB, 2.5f);
                labShiJiPing1.labRongQi.speedXiShuQD = 5;
            }
            if (labObj.gmeObj == gmeShiJiPingDiGuan1)
            {
                labShiJiPingDiGuan1 = labObj as LabObjectChem;
            }
            if (labObj.gmeObj == gmeShiJiPing2)
            {
                for (int i = 2; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiJiPing2 = labObj as LabObjectChem;
                labShiJiPing2.chemContainer.AddYP_By_ml(ReagentA, 50);
                labShiJiPing2.chemContainer.AddYP(ReagentF, 1.25f);
                labShiJiPing2.labRongQi.speedXiShuQD = 5;
            }
            if (labObj.gmeObj == gmeShiJiPingDiGuan2)
            {
                labShiJiPingDiGuan2 = labObj as LabObjectChem;
            }
            if (labObj.gmeObj == gmeShiJiPing3)
            {
                for (int i = 2; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiJiPing3 = labObj as LabObjectChem;
                labShiJiPing3.chemContainer.AddYP(ReagentC, .5f);
                labShiJiPing3.labRongQi.speedXiShuQD = 5;// 倒水的速度的
            }
            if (labObj.gmeObj == gmeShiJiPingDiGuan3)
            {
                labShiJiPingDiGuan3 = labObj as LabObjectChem;
                // This is the only one of the three gmeShiJiPingDiGuan containers that gets a
                // reagent here: 2 ml of ReagentC.
                labShiJiPingDiGuan3.chemContainer.AddYP_By_ml(ReagentC, 2);
            }
        }
        // Keys are read with the indexer, so each one must exist in the loaded table.
        strStep2 = Lab3D.languagesDic["13考虑的顾虑"];
        strBuZhou2 = Lab3D.languagesDic["12考虑的顾虑"];
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["14考虑的顾虑"];
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["10考虑的顾虑"], Lab3D.languagesDic["16考虑的顾虑"]);// 显示提示


    }

    
	// Update is called once per frame
	void Update () {
        // A GetYPIndex result of -1 is treated as the reagent being absent. Nothing further is
        // checked until labShiGuan1 holds both ReagentB and ReagentC.
        if (labShiGuan1.chemContainer.GetYPIndex(ReagentB) == -1)
        {
            return;
        }
        if (labShiGuan1.chemContainer.GetYPIndex(ReagentC) == -1)
        {
            return;
        }
        // Once labShiGuan1 qualifies, the step-two message is shown if labShiGuan2 or labShiGuan3
        // also holds both reagents. Because Update runs every frame, ShowMessage is called again
        // on each frame the condition holds.
        if (labShiGuan2.chemContainer.GetYPIndex(ReagentB) != -1 && labShiGuan2.chemContainer.GetYPIndex(ReagentC) != -1)
        {
            _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
            return;
        }
        if (labShiGuan3.chemContainer.GetYPIndex(ReagentB) != -1 && labShiGuan3.chemContainer.GetYPIndex(ReagentC) != -1)
        {
            _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
            return;
        }
    }
    
    public void CXSY(){
        // Links are removed and Lab3D is reinitialised before the scene named SceneName is loaded
        // again. That load runs Awake and Start once more, and they set up the containers afresh.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(SceneName);
    }
}
