/*
 * Sets up and runs one chemistry lab scene. Awake loads the language data for the active scene.
 * Start sets the camera and scene titles, then matches each entry of Lab3D.labObjs to the six
 * assigned GameObjects. It caches the matches as LabObjectChem, hides menu entries, halves the
 * reaction speed of the three ShiGuan containers and fills the other three with reagents. Update
 * then retunes each ShiGuan container every frame from which of its first two fcs entries still
 * holds mol. CXSY restarts the scene; Update relies on Start having matched all three ShiGuan
 * objects.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Runtime.CompilerServices;
public class chm_gao_047_S : MonoBehaviour
{
    public GameObject gmeShiGuan_1;
    public GameObject gmeShiGuan_2;
    public GameObject gmeShiGuan_3;
    public GameObject gmeShiJiPing;
    public GameObject gmeGuangKouPing;
    public GameObject gmeXiKouPing;
    private LabObjectChem labShiGuan_1;
    private LabObjectChem labShiGuan_2;
    private LabObjectChem labShiGuan_3;
    private LabObjectChem labShiJiPing;
    private LabObjectChem labGuangKouPing;
    private LabObjectChem labXiKouPing;
    public GameObject buttonCXSY;
    private int chjForSg = 0;
    [MethodImpl(MethodImplOptions.NoInlining)]
private void Awake()
    {
        // Unity runs Awake before any Start, so this load, keyed by the active scene's name, comes
        // before Start reads Lab3D.languagesDic.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
void Start()
    {
        // Camera settings for view 1, which initCamrea applies by passing index 1.
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.01f, 0.23f, -0.52f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.01f, 0.21f, 0);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.backGroundColor1 = new Color(80f / 255, 80f / 255, 80f / 255, 255f / 255);
        Lab3D.labScene.initCamrea(GameObject.Find("Main Camera").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = SceneManager.GetActiveScene().name;
        Lab3D.currentSceneTitleName = "GAO_S_52";
        Lab3D.currentSceneNotesName = "GAO_S_Notes_52";
        Lab3D.titleNamePY = "HX_NOTES_TITLENAME_005";
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);
        // Matching is by GameObject reference, so an entry that equals none of the six fields is
        // left untouched, and a field whose object is never found stays null.
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeShiGuan_1)
            {
                labShiGuan_1 = labObj as LabObjectChem;
                // Hides every menu entry, indices 0 through iCount - 1.
                for (int i = 0; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                // Halves the container's speed, e.g. 0.2 becomes 0.1; updateShiGuan later
                // overwrites it with a fixed value once liquid is present.
                labShiGuan_1.chemContainer.fanYingSpeed = labShiGuan_1.chemContainer.fanYingSpeed * 0.5f;
            }
            else if (labObj.gmeObj == gmeShiGuan_2)
            {
                for (int i = 0; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiGuan_2 = labObj as LabObjectChem;
                labShiGuan_2.chemContainer.fanYingSpeed = labShiGuan_2.chemContainer.fanYingSpeed * 0.5f;
            }
            else if (labObj.gmeObj == gmeShiGuan_3)
            {
                for (int i = 0; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiGuan_3 = labObj as LabObjectChem;
                labShiGuan_3.chemContainer.fanYingSpeed = labShiGuan_3.chemContainer.fanYingSpeed * 0.5f;
            }
            else if (labObj.gmeObj == gmeShiJiPing)
            {
                labShiJiPing = labObj as LabObjectChem;
                // AddYP takes a reagent name and an amount, here 2 and 0.06.
                labShiJiPing.chemContainer.AddYP("REAGENT_01", 2f);
                labShiJiPing.chemContainer.AddYP("XiLC_01",0.06f);
                // Turns off this object's menu completely, unlike the ShiGuan objects, whose
                // entries are only hidden.
                labShiJiPing.isMenuEnable = false;// buttonDisable
            }
            else if (labObj.gmeObj == gmeGuangKouPing)
            {
                labGuangKouPing = labObj as LabObjectChem;
                labGuangKouPing.chemContainer.AddYP("FenMo", 1);
                labGuangKouPing.isMenuEnable = false;// buttonDisable
            }
            else if (labObj.gmeObj == gmeXiKouPing)
            {
                labXiKouPing = labObj as LabObjectChem;
                labXiKouPing.chemContainer.AddYP("ZHJ_01", 1);
                labXiKouPing.chemContainer.AddYP("REAGENT_01", 1);
                labXiKouPing.labRongQi.speedXiShuQD = 1f;
                // Starting at 2 leaves menu entries 0 and 1 visible while hiding the rest.
                for (int i = 2; i < labXiKouPing.labMenu.iCount; i++)
                {
                    labXiKouPing.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
            }
        }
        // Resets the mouse state once all objects are configured.
        Lab3D.mouseState = MouseState.None;
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["CXSY_00"];
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
void Update()
    {
        // The three tubes are handled independently, so their order does not matter.
        updateShiGuan(labShiGuan_1);
        updateShiGuan(labShiGuan_2);
        updateShiGuan(labShiGuan_3);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
void updateShiGuan(LabObjectChem labShiGuan)
    {
        // Acts only when the tube holds liquid and has at least one fcs entry.
        if (labShiGuan.labRongQi.liquidV > 0 && labShiGuan.chemContainer.fcs.Count > 0)
        {
            // Example: fcs[0] has mol and fcs[1] has none, so speed becomes 0.03 and qi_pao_molB
            // is multiplied by 0.03. Repeated each frame, 1 becomes 0.03 and then 0.0009 unless
            // other code resets it. When both entries are at zero, nothing changes.
            if (labShiGuan.chemContainer.fcs[0].fLastMol > 0 && labShiGuan.chemContainer.fcs[1].fLastMol == 0)
            {
                labShiGuan.chemContainer.fanYingSpeed = 0.03f;
                labShiGuan.chemContainer.qi_pao_molB *= 0.03f;
            }
            else if (labShiGuan.chemContainer.fcs[1].fLastMol > 0 && labShiGuan.chemContainer.fcs[0].fLastMol == 0)
            {
                labShiGuan.chemContainer.fanYingSpeed = 0.1f;
                labShiGuan.chemContainer.qi_pao_molB *= 0.1f;
            }
            else if (labShiGuan.chemContainer.fcs[1].fLastMol > 0 && labShiGuan.chemContainer.fcs[0].fLastMol > 0)
            {
                labShiGuan.chemContainer.fanYingSpeed = 0.15f;
                labShiGuan.chemContainer.qi_pao_molB *= 0.15f;
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
void updateColor(LabObjectChem labShiGuan)
    {
        // GetYPIndex returns -1 when "FenMo" is absent, and then the tube's appearance is left as
        // it is.
        if (labShiGuan.chemContainer.GetYPIndex("FenMo") != -1)
        {
            // Sets the child "YM_N_C" to black at alpha 220/255.
            Lab3D.GetChildGameObjectByName(labShiGuan.gmeObj, "YM_N_C").GetComponent<MeshRenderer>().material.color = new Color(0, 0, 0, 220f / 255);
            //隐藏 液面 字
            Lab3D.GetChildGameObjectByName(labShiGuan.gmeObj, "YM_C").SetActive(false);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
public void CXSY()
    {
        // Links are removed and Lab3D is reinitialised before the reload, so the reloaded scene
        // starts from the initial state.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
