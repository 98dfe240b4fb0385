/*
 * Sets up one chemistry lab scene and watches its two test tubes each frame. Start matches every
 * registered lab object against the GameObjects assigned here and caches their chemistry wrappers.
 * It fills the bottles and droppers with starting reagents, trims context menus, and sets the
 * scene names, background and camera. Update shows the step-two message once both tubes hold
 * YP_HEXY, then runs CheckShiGuan on each tube with that tube's own flags and particle system.
 * CXSY reloads the scene, and Update needs Start to have found both tubes.
 */
using DG.Tweening;
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;



public class chm_gao_062_S : MonoBehaviour
{

    /// <summary>
    /// Scene objects assigned in the inspector; Start finds the matching LabObject by comparing its
    /// gmeObj reference against these.
    /// </summary>
    public GameObject gmeShiJiPing;
    public GameObject gmeShiJiPingDiGuan;
    public GameObject gmeShiJiPing2;
    public GameObject gmeShiJiPingDiGuan2;
    public GameObject gmeShiJiPing3;
    public GameObject gmeShiJiPingDiGuan3;
    public GameObject gmeShiGuan;
    public GameObject gmeShiGuan2;
    public GameObject gmeShiGuan3;
    public GameObject gmeShiGuan4;

    public GameObject gmeLiangTong;

    private LabObjectChem labShiJiPing;
    private LabObjectChem labShiJiPingDiGuan;
    private LabObjectChem labShiJiPing2;
    private LabObjectChem labShiJiPingDiGuan2;
    private LabObjectChem labShiJiPing3;
    private LabObjectChem labShiJiPingDiGuan3;
    private LabObjectChem labShiGuan;
    private LabObjectChem labShiGuan2;
    private LabObjectChem labShiGuan3;
    private LabObjectChem labShiGuan4;
    private LabObjectChem labLiangTong;

    private ParticleSystem psShaoBeiChenDianTypeA;
    private ParticleSystem psShiGuanChenDianTypeA;

    /// <summary>
    /// Per-tube flags passed by ref to CheckShiGuan so they persist between frames; the _1 fields
    /// go with labShiGuan and the _2 fields with labShiGuan2.
    /// </summary>
    private bool isHeart_1 = false;
    private bool isHeart_2 = false;

    private bool isZhengDanging_1 = false;
    private bool isZhengDanging_2 = false;

    int state = 0;


    public GameObject buttonCXSY;

    private string strStep2;
    private string strBuZhou2;

    //awake从资源加载所有语言
    void Awake()
    {
        // Runs before Start, so languagesDic is filled before any key lookup below.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);

    }
    // Start is called before the first frame update
    void Start()
    {

        foreach (LabObject labObj in Lab3D.labObjs)
        {
            int i;
            if (labObj.gmeObj == gmeShiJiPing)
            {
                labShiJiPing = labObj as LabObjectChem;
                labShiJiPing.chemContainer.AddYP_By_ml(Lab3D.languagesDic["YP_LSY"], 50);
                // Dropper contents use the same ratio as this bottle: 0.1 per 50 ml is 0.002 per
                // ml, and 0.004 per 2 ml is also 0.002 per ml.
                labShiJiPing.chemContainer.AddYP(Lab3D.languagesDic["TEST_CASE_INSTRUMENT_YP_1"], 0.1f);
                labShiJiPing.labRongQi.speedXiShuQD = 1;
                
            }

            else if (labObj.gmeObj == gmeShiJiPing2)
            {
                labShiJiPing2 = labObj as LabObjectChem;
                labShiJiPing2.chemContainer.AddYP_By_ml(Lab3D.languagesDic["YP_LSY"], 50);
                labShiJiPing2.labRongQi.speedXiShuQD = 1;
            }
            else if (labObj.gmeObj == gmeShiGuan)
            {
                // Hides every menu entry except index 2 on this tube.
                for (i = 0; i < labObj.labMenu.iCount; i++)
                {
                    if (i != 2)
                        labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiGuan = labObj as LabObjectChem;
                // Both tubes look up a child with this same name; the first tube's system goes
                // into psShaoBeiChenDianTypeA, the second tube's into psShiGuanChenDianTypeA.
                psShaoBeiChenDianTypeA = Lab3D.GetChildGameObjectByName(gmeShiGuan, "PSShaoBeiChenDianTypeA").GetComponent<ParticleSystem>();
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan)
            {
                labShiJiPingDiGuan = labObj as LabObjectChem;
                labShiJiPingDiGuan.chemContainer.AddYP_By_ml(Lab3D.languagesDic["YP_LSY"], 2);
                labShiJiPingDiGuan.chemContainer.AddYP(Lab3D.languagesDic["TEST_CASE_INSTRUMENT_YP_1"], 0.004f);
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan2)
            {
                labShiJiPingDiGuan2 = labObj as LabObjectChem;
                labShiJiPingDiGuan2.chemContainer.AddYP_By_ml(Lab3D.languagesDic["YP_LSY"], 2);
            }
            else if (labObj.gmeObj == gmeShiGuan2)
            {
                for (i = 0; i < labObj.labMenu.iCount; i++)
                {
                    if (i != 2)
                        labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiGuan2 = labObj as LabObjectChem;
                psShiGuanChenDianTypeA = Lab3D.GetChildGameObjectByName(gmeShiGuan2, "PSShaoBeiChenDianTypeA").GetComponent<ParticleSystem>();
            }
            else if (labObj.gmeObj == gmeShiJiPing3)
            {
                labShiJiPing3 = labObj as LabObjectChem;
                labShiJiPing3.chemContainer.AddYP_By_ml(Lab3D.languagesDic["YP_LSY"], 50);
                // Acid bottle and its dropper match: 0.01 per 50 ml and 0.0004 per 2 ml are both
                // 0.0002 per ml.
                labShiJiPing3.chemContainer.AddYP(Lab3D.languagesDic["YP_H2SO4"], 0.01f);
                labShiJiPing3.labRongQi.speedXiShuQD = 1;
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan3)
            {
                labShiJiPingDiGuan3 = labObj as LabObjectChem;
                labShiJiPingDiGuan3.chemContainer.AddYP_By_ml(Lab3D.languagesDic["YP_LSY"], 2);
                labShiJiPingDiGuan3.chemContainer.AddYP(Lab3D.languagesDic["YP_H2SO4"], 0.0004f);
            }
            else if (labObj.gmeObj == gmeLiangTong)
            {
                labLiangTong = labObj as LabObjectChem;

                // Unlike the tubes, this keeps entries 0 and 1 and hides index 2 onward.
                for (i = 2; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
            }
           
        }

    
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["LAB_CXSY"];

        // CXSY reloads the scene by this name, so it has to match a scene that can be loaded.
        Lab3D.currentSceneName = "4.1-6.2反应热的测定";
        Lab3D.currentSceneNotesName = "氢离子及其浓度大小的关系";
        Lab3D.currentSceneTitleName = "反应热的测定";

        Lab3D.labScene.backGroundColor1 = new Color(80/255f, 80/255f, 80/255f);//0.3137255f, 0.3137255f, 0.3137255f, 1
        Lab3D.titleNamePY = "FANYINGRERDECEDING";

        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0 );
        

        Lab3D.labScene.initCameraPosition1 = new Vector3(0.03f, 0.23f, -0.49f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.03f, 0.18f, -0f);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.initCamrea(GameObject.Find("currentCamera").GetComponent<Camera>() , 1);

        strStep2 = Lab3D.languagesDic["TEST_CASE_STEP_2_MSG"];
        strBuZhou2 = Lab3D.languagesDic["BUZHOU_FYYDE"];

        Lab3D.mouseState = MouseState.None;

          _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["TEST_CASE_TIP"], Lab3D.languagesDic["TEST_CASE_STR_002"]);

    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame, so ShowMessage is called again on each frame while both tubes still
        // hold YP_HEXY.
        if (labShiGuan.chemContainer.GetYPIndex(Lab3D.languagesDic["YP_HEXY"]) != -1
     && labShiGuan2.chemContainer.GetYPIndex(Lab3D.languagesDic["YP_HEXY"])!=-1)
        {
            _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
        }
        CheckShiGuan(labShiGuan, ref isHeart_1, ref isZhengDanging_1 ,psShaoBeiChenDianTypeA);
        CheckShiGuan(labShiGuan2 , ref isHeart_2, ref isZhengDanging_2 ,  psShiGuanChenDianTypeA);
    }


    void CheckShiGuan(LabObjectChem labShiGuan , ref bool hasHeart, ref bool isZhengDanging ,ParticleSystem ps)
    {
        // Index is -1 when the tube no longer holds the test reagent.
        int xinIndex = labShiGuan.chemContainer.GetYPIndex(Lab3D.languagesDic["TEST_CASE_INSTRUMENT_YP_1"]);

        // Once the reagent is gone and the temperature is above 50, the flag is set; no shown code
        // clears it again.
        if (xinIndex == -1 && labShiGuan.chemContainer.wendu > 50)
        {
            //添加心标志
            hasHeart = true;
        }

        if (labShiGuan.labRongQi.isZhenDang)
        {
            // Acts only on the first frame of a shake, while the reagent is still present and no
            // heart flag is set. For example, 120 live particles are cleared and 120 new ones are
            // emitted from the emitter.
            if (!isZhengDanging && xinIndex != -1 && !hasHeart && ps.isPlaying)
            {
                int count = ps.particleCount;
                ps.Clear();
                ps.Emit(count);
            }
            // Latches the flag so holding a shake does not re-emit on every frame, and the else
            // branch resets it when shaking stops.
            isZhengDanging = true;
        }
        else
        {
            isZhengDanging = false;
        }
    }


    public void CXSY()
    {
        // Links are removed and Lab3D reset before reloading. Start then rebuilds the scene state
        // from scratch using the currentSceneName set there.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
