/*
 * Sets up one chemistry lab scene: Awake loads the scene's language strings, and Start places the
 * camera, binds the shared Lab3D objects to the GameObjects assigned in the Inspector, trims their
 * menus and fills the reagent bottles. Update then watches the test tube, and CXSY resets the
 * shared state and reloads the scene. Start must run before Update, since Update reads the test
 * tube reference and cached message strings that Start sets.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class chm_gao_020_S : MonoBehaviour
{
    
    /// <summary>
    /// Start compares each Lab3D object's gmeObj with these Inspector references to find its
    /// LabObjectChem.
    /// </summary>
    public GameObject gmeShiGuan;
    public GameObject gmeLiangTong;
    public GameObject gmeShiJiPingNH3H2O;
    public GameObject gmeShiJiPingDiGuanNH3H2O;
    public GameObject gmeShiGuanZhiJia;
    public GameObject gmeShiJiPingAl2SO43;
    public GameObject gmeShiJiPingDiGuanAl2SO43;
    /// <summary>
    /// Pour speed copied into the graduated cylinder and both reagent bottles.
    /// </summary>
    public float speedQD;
    
    private LabObjectChem labShiGuan;
    private LabObjectChem labLiangTong;
    private LabObjectChem labShiJiPingNH3H2O;
    private LabObjectChem labShiJiPingDiGuanNH3H2O;
    private LabObjectChem labShiJiPingAl2SO43;
    private LabObjectChem labShiJiPingDiGuanAl2SO43;
    public GameObject buttonCXSY;
    private string strStep2; //步骤2
    private string strBuZhou2; //需按步骤进行实验
    
    
    void Awake()
    {
        // Runs in Awake so languagesDic is filled before Start reads its keys.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

    // Use this for initialization
    void Start()
    {
        Lab3D.labScene.initCameraPosition1=new Vector3(0.01f,0.19f,-0.42f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.01f,0.17f,0);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
        Lab3D.labScene.initCamrea(GameObject.Find("SceneCamera").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = "SceneName";
        Lab3D.currentSceneTitleName = "SceneTitleName";
        Lab3D.currentSceneNotesName = "SceneNotesName";
        Lab3D.titleNamePY = "TitleNamePY";
        
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition=new Vector2(-46.6f,0f);
        
        // Each lab object is matched by reference to at most one branch; an object matching none
        // is left unchanged.
        foreach (LabObject a in Lab3D.labObjs)
        {
            if (a.gmeObj == gmeShiGuan)
            {
                for (int i = 0; i < a.labMenu.iCount; i++)
                {
                    // The test tube keeps menu entries 4 and 10 in their current state and hides
                    // all the others.
                    if (i == 4 || i == 10)
                        continue;
                    a.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiGuan = a as LabObjectChem;
            }else if (a.gmeObj == gmeLiangTong)
            {
                // Entries 0 to 2 of the graduated cylinder's menu stay unchanged; entries from 3
                // up are hidden.
                for (int i = 3; i < a.labMenu.iCount; i++)
                {
                    a.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labLiangTong = a as LabObjectChem;
                labLiangTong.labRongQi.speedXiShuQD = speedQD;
            }
            else if (a.gmeObj == gmeShiJiPingNH3H2O)
            {
                // Every entry of the bottle menu is set to state 0 rather than hidden.
                for (int i = 0; i < a.labMenu.iCount; i++)
                {
                    a.labMenu.iMenuState[i] = 0;
                }
                labShiJiPingNH3H2O = a as LabObjectChem;
                labShiJiPingNH3H2O.chemContainer.AddYP("NH3·H2O", 1.5f);
                labShiJiPingNH3H2O.labRongQi.speedXiShuQD=speedQD;
            }
            else if (a.gmeObj == gmeShiJiPingDiGuanNH3H2O)
            {
                labShiJiPingDiGuanNH3H2O = a as LabObjectChem;
                labShiJiPingDiGuanNH3H2O.chemContainer.AddYP_By_ml("NH3·H2O", 2f);
            }
            else if (a.gmeObj == gmeShiJiPingAl2SO43)
            {
                for (int i = 0; i < a.labMenu.iCount; i++)
                {
                    a.labMenu.iMenuState[i] = 0;
                }
                labShiJiPingAl2SO43 = a as LabObjectChem;
                labShiJiPingAl2SO43.chemContainer.AddYP("Al2(SO4)3", 0.025f);
                labShiJiPingAl2SO43.chemContainer.AddYP_By_ml("Al2(SO4)3",50f);
                labShiJiPingAl2SO43.labRongQi.speedXiShuQD = speedQD;
            }
            else if (a.gmeObj == gmeShiJiPingDiGuanAl2SO43)
            {
                labShiJiPingDiGuanAl2SO43 = a as LabObjectChem;
                // The dropper's ratio matches the bottle's: 0.00125 per 2.5 ml and 0.025 per 50 ml
                // both give 0.0005 per ml.
                labShiJiPingDiGuanAl2SO43.chemContainer.AddYP("Al2(SO4)3", 0.00125f);
                labShiJiPingDiGuanAl2SO43.chemContainer.AddYP_By_ml("Al2(SO4)3", 2.5f);
            }
        }
        
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["strH_03_strCXSY"];
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["strH_03_strTiShiTitle"], Lab3D.languagesDic["strH_03_strTiShiContent"]);
        
        // Cached here so Update does not look up the dictionary every frame.
        strStep2 = Lab3D.languagesDic["strH_03_strStep2"] ;
        strBuZhou2 = Lab3D.languagesDic["strH_03_strBuZhou2"];
        
        Lab3D.mouseState = MouseState.None;
    }
    
    void Update()
    {
        // Scans the test tube's contents every frame; yp and yp_tiji are read with the same index,
        // so they are treated as parallel lists.
        for (int i = 0; i < labShiGuan.chemContainer.yp.Count; i++)
        {
            if (labShiGuan.chemContainer.yp[i].symbol== "Al2(SO4)3")
            {
                // Once the Al2(SO4)3 volume passes 10, the step 2 prompt is shown again on every
                // frame for as long as it stays above 10.
                if (labShiGuan.chemContainer.yp_tiji[i]>10)
                {
                    _MessageTiShi_S._instance.ShowMessage(strStep2,strBuZhou2);
                }
            }
        }   
    }

    //初始化按钮
    public void CXSY()
    {
        // Lab3D's static state outlives a scene load, so links are cleared and Init1 resets that
        // state before the reload.
        Lab3D.RemoveAllLinkeds();
        
        Lab3D.Init1();
        // Reloads the scene named by currentSceneName, the value Start assigned.
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
