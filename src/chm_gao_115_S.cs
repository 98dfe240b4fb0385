/*
 * Sets up a chemistry lab scene and then tracks one test tube through a fixed sequence of stages.
 * Start configures the camera and the Lab3D scene fields, then walks Lab3D.labObjs, caches each
 * entry whose gmeObj matches an inspector field as a LabObjectChem, hides some menus and fills the
 * containers with starting reagents. Update runs a forward-only state machine on labShiGuan1's
 * container: it waits for water, lets the reaction run and cools while the tube sits outside any
 * container, then waits for Ca(OH)2. CXSY resets Lab3D and reloads the scene named in Start.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using UnityEngine.UI;

public partial class chm_gao_115_S : MonoBehaviour
{
    /// <summary>
    /// Each field must be the gmeObj of some Lab3D.labObjs entry, or its matching lab field stays
    /// null after Start.
    /// </summary>
    public GameObject gmeShiGuan1;
    public GameObject gmeShaoBei;
    
    public GameObject gmeLiangTong;
    public GameObject gmeGuangKouPing;
    public GameObject gmeShiJiPing1;
    public GameObject gmeShiJiPingDiGuan1;

    public GameObject gmeShiJiPing2;
    public GameObject gmeShiJiPingDiGuan2;
    public GameObject gmeShiJiPing3;
    public GameObject gmeShiJiPingDiGuan3;

    /// <summary>
    /// Set only by the matching loop in Start. Update dereferences labShiGuan1 every frame.
    /// </summary>
    LabObjectChem labShiGuan1;
    LabObjectChem labShaoBei;
    
    LabObjectChem labLiangTong;
    LabObjectChem labGuangKouPing;
    LabObjectChem labShiJiPing1;
    LabObjectChem labShiJiPingDiGuan1;

    LabObjectChem labShiJiPing2;
    LabObjectChem labShiJiPingDiGuan2;
    LabObjectChem labShiJiPing3;
    LabObjectChem labShiJiPingDiGuan3;

    public GameObject gmeBoLiBang;
    /// <summary>
    /// This child of gmeShiGuan1 is shown only while state is 1 and the tube is outside every
    /// container.
    /// </summary>
    GameObject gmeBoLiBangJiaoBan;
    /// <summary>
    /// Holds gmeBoLiBang's position from before it is parked at y=1000, so it can be put back once
    /// state leaves 1.
    /// </summary>
    Vector3 tempPos;


    /// <summary>
    /// Stage 0 waits for H2O in the tube, 1 is reacting, 2 means it has cooled below 25, and 3
    /// means Ca(OH)2 is present. The value only ever increases.
    /// </summary>
    int state = 0;
    /// <summary>
    /// Receives the out value of WorldPositionInWitchRongQi. No other code reads it.
    /// </summary>
    float water = 0;
    void Awake()
    {
        // Runs before Start, so language data for the active scene is loaded before any message is
        // shown.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

    // Start is called before the first frame update
    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.5f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.11f, 0);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);
        Lab3D.labScene.initCamrea(GameObject.Find("").GetComponent<Camera>(), 1);

        Lab3D.environmentQiTi = "";
        // CXSY reloads the scene by this name, so it has to name a scene that LoadScene can find.
        Lab3D.currentSceneName = "ynf_Page_2-15";
        Lab3D.currentSceneTitleName = "";
        Lab3D.currentSceneNotesName = "";
        Lab3D.titleNamePY = "";

        // The else-if chain assigns each object to at most one field.
        foreach (LabObject tempObj in Lab3D.labObjs)
        {
            if (tempObj.gmeObj == gmeShiGuan1)
            {
                for (int i = 0; i < tempObj.labMenu.iCount; i++)
                {
                    tempObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiGuan1 = tempObj as LabObjectChem;
                labShiGuan1.labRongQi.speedXiShuQD =2;
                labShiGuan1.chemContainer.isDissolving = true;
                // This scales the reaction down until Update sets fanYingSpeed to 1 in state 1.
                // For example, a speed of 1 becomes 0.01.
                labShiGuan1.chemContainer.fanYingSpeed *= 0.01f;
                gmeBoLiBangJiaoBan = Lab3D.GetChildGameObjectByName(gmeShiGuan1, "");
            }
            else if (tempObj.gmeObj == gmeShaoBei)
            {
                for (int i = 0; i < tempObj.labMenu.iCount; i++)
                {
                    tempObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShaoBei = tempObj as LabObjectChem;
                labShaoBei.chemContainer.AddYP_By_ml("H2O", 70);
            }
            else if (tempObj.gmeObj == gmeLiangTong)
            {
                labLiangTong = tempObj as LabObjectChem;
                labLiangTong.chemContainer.isAutoFanYing = false;
            }
            else if (tempObj.gmeObj == gmeGuangKouPing)
            {
                for (int i = 0; i < tempObj.labMenu.iCount; i++)
                {
                    tempObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labGuangKouPing = tempObj as LabObjectChem;
                labGuangKouPing.chemContainer.AddYP_By_ml("", 20);
            }
            else if (tempObj.gmeObj == gmeShiJiPing1)
            {
                labShiJiPing1 = tempObj as LabObjectChem;
                labShiJiPing1.chemContainer.AddYP_By_g("CaCO3", 40);
                labShiJiPing1.chemContainer.AddYP_By_ml("H2O", 60);
                labShiJiPing1.labRongQi.speedXiShuQD = 2;
            }
            else if (tempObj.gmeObj == gmeShiJiPingDiGuan1)
            {
                labShiJiPingDiGuan1 = tempObj as LabObjectChem;
                labShiJiPingDiGuan1.chemContainer.AddYP_By_g("CaCO3", 1.33f);
                labShiJiPingDiGuan1.chemContainer.AddYP_By_ml("H2O", 2);
            }
            else if (tempObj.gmeObj == gmeShiJiPing2)
            {
                labShiJiPing2 = tempObj as LabObjectChem;
                labShiJiPing2.chemContainer.AddYP("CO2", 1);
                labShiJiPing2.chemContainer.AddYP_By_ml("H2O", 50);
                labShiJiPing2.labRongQi.speedXiShuQD = 2;
            }
            else if (tempObj.gmeObj == gmeShiJiPingDiGuan2)
            {
                labShiJiPingDiGuan2 = tempObj as LabObjectChem;
                labShiJiPingDiGuan2.chemContainer.AddYP("CO2", 0.04f);
                labShiJiPingDiGuan2.chemContainer.AddYP_By_ml("H2O", 2);
            }
            else if (tempObj.gmeObj == gmeShiJiPing3)
            {
                labShiJiPing3 = tempObj as LabObjectChem;
                labShiJiPing3.chemContainer.AddYP_By_ml("Ca(OH)2", 50);
                labShiJiPing3.labRongQi.speedXiShuQD = 2;
            }
            else if (tempObj.gmeObj == gmeShiJiPingDiGuan3)
            {
                labShiJiPingDiGuan3 = tempObj as LabObjectChem;
                labShiJiPingDiGuan3.chemContainer.AddYP_By_ml("Ca(OH)2", 2);
            }
        }

        _MessageTiShi_S._instance.ShowMessage(" ", "ʵ鿪ʼ");

        Lab3D.mouseState = MouseState.None;
    }

    // Update is called once per frame
    void Update()
    {       
        if (state == 1)
        {
            // A null result means the tube's position lies inside no container, such as when it
            // has been lifted out.
            if (LabRongQi.WorldPositionInWitchRongQi(gmeShiGuan1.transform.position, out water) == null)
            {
                // Checking y<100 saves tempPos only once, so later frames don't overwrite it with
                // the parked position at y=1000.
                if (gmeBoLiBang.transform.position.y < 100)
                {
                    tempPos = gmeBoLiBang.transform.position;
                    gmeBoLiBang.transform.position = new Vector3(0, 1000, 0);
                }
                gmeBoLiBangJiaoBan.SetActive(true);
                labShiGuan1.chemContainer.fanYingSpeed = 1;

                // Cooling runs at 5 degrees per second. For example, 35 reaches 25 in about 2
                // seconds. The last step can drop slightly below 25, and that is what the state 1
                // check below needs.
                if (labShiGuan1.chemContainer.wendu > 25)
                {
                    labShiGuan1.chemContainer.wendu -= 5 * Time.deltaTime;
                }
            }
        }
        else
        {
            // Any state other than 1 restores the parked rod and hides the stirring child.
            if (gmeBoLiBang.transform.position.y > 100)
            {
                gmeBoLiBang.transform.position = tempPos;
            }
            gmeBoLiBangJiaoBan.SetActive(false);
        }

        if (state == 0)
        {
            // GetYPIndex returns -1 when the substance is absent, so the index is tested before
            // yp_mol is read.
            if (labShiGuan1.chemContainer.GetYPIndex("H2O") != -1)
            {
                if (labShiGuan1.chemContainer.yp_mol[labShiGuan1.chemContainer.GetYPIndex("H2O")] > 0)
                {
                    state = 1;
                    _MessageTiShi_S._instance.ShowMessage("","Ʒʯnɹ");
                    // Returning ends this frame, so the state 1 checks above wait until the next
                    // Update.
                    return;
                }
            }
        }

        if (state == 1)
        {
            if (labShiGuan1.chemContainer.wendu < 25)
            {
                state = 2;
                _MessageTiShi_S._instance.ShowMessage("ѹһ","ӦƷɹڸΪ0");
                // Dissolving stops once the tube has cooled, so the contents are left as they are
                // at that point.
                labShiGuan1.chemContainer.isDissolving = false;
                return;
            }
        }

        if (state == 2)
        {
            // State 3 has no further handling, so the sequence ends here.
            if (labShiGuan1.chemContainer.GetYPIndex("Ca(OH)2") != -1)
            {
                state = 3;
                _MessageTiShi_S._instance.ShowMessage("û","ˮûн");
            }
        }
    }

    public void CXSY(){
        // Lab3D is cleared and reinitialised before LoadScene, so the reloaded scene's Start runs
        // against the state that Init1 set up.
        Resources.UnloadUnusedAssets();
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
