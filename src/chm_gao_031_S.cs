/*
 * Sets up a titration-style scene with seven lab objects bound from the inspector. Awake loads the
 * scene's language strings, so they exist before Start reads one for the button label. Start sets
 * the camera and background fields and records the scene identifiers on Lab3D. It then walks
 * Lab3D.labObjs, matches each object to one of the seven GameObject fields and fills that object's
 * chemistry container with fixed reagent amounts. Five of the objects also have most of their menu
 * entries hidden. CXSY resets shared Lab3D state and reloads whatever scene Lab3D.currentSceneName
 * names, which Start set to this one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class chm_gao_031_S : MonoBehaviour
{
    //=================================================通用部分========================================================

    public GameObject gmeHCl;
    public GameObject gmeNaCl;
    public GameObject gmeNa2CO3;
    public GameObject gmeH2O;
    public GameObject gmeH2O_zl;
 
    public GameObject gmeShiJiPing_1;
    public GameObject gmeShiJiPing_2;

    private LabObjectChem labHCl;
    private LabObjectChem labNaCl;
    private LabObjectChem labNa2CO3;
    private LabObjectChem labH2O;
    private LabObjectChem labH2O_zl;
    private LabObjectChem labShiJiPing_1;
    private LabObjectChem labShiJiPing_2;


    //=================================================界面部分========================================================


    public GameObject buttonCXSY;


    // Use this for initialization
    void Awake()
    {
        

        // This runs in Awake so languagesDic is filled before Start looks up "CXSY".
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);

    }
    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.02f, 0.21f, -0.53f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.02f, 0.19f, 0.0f);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1.0f);

        Lab3D.labScene.initCamrea(GameObject.Find("Menu_CameraRotate").GetComponent<Camera>(), 1);

        Lab3D.currentSceneName = "chm_gao_031_S";
        Lab3D.currentSceneTitleName = "ZZGS";
        Lab3D.currentSceneNotesName = "ChangKouWeiWanChengSaiFen";

        Lab3D.titleNamePY = "Titrationperroxydoden";

        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);

        // Each object is tested against the references in order. Because of the else-if chain, a
        // match stops further tests, and objects that match no reference are left unchanged.
        foreach (LabObject iObj in Lab3D.labObjs)
        {
            //取得烧杯对象
            if (iObj.gmeObj == gmeHCl)
            {
                // This hides every menu entry except indices 4 and 10. For example, with iCount
                // 12, entries 0–3, 5–9 and 11 become Hide, while 4 and 10 keep whatever state they
                // already had.
                for (int i = 0; i < iObj.labMenu.iCount; i++)
                    if (i != 10 && i != 4)
                        iObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;

                labHCl = iObj as LabObjectChem;
                // Reagents are added one call at a time: the solute amount first, then 0.2f of
                // H2O. The same two-call pattern repeats for the next three objects.
                labHCl.chemContainer.AddYP("HCl", 0.05f);
                labHCl.chemContainer.AddYP("H2O", 0.2f);
            }
            else if (iObj.gmeObj == gmeNaCl)
            {
                for (int i = 0; i < iObj.labMenu.iCount; i++)
                    if (i != 10 && i != 4)
                        iObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;

                labNaCl = iObj as LabObjectChem;
                labNaCl.chemContainer.AddYP("NaOH", 0.02f);
                labNaCl.chemContainer.AddYP("H2O", 0.2f);
            }
            else if (iObj.gmeObj == gmeNa2CO3)
            {
                for (int i = 0; i < iObj.labMenu.iCount; i++)
                    if (i != 10 && i != 4)
                        iObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;

                labNa2CO3 = iObj as LabObjectChem;
                labNa2CO3.chemContainer.AddYP("Na2CO3", 0.001f);
                labNa2CO3.chemContainer.AddYP("H2O", 0.2f);
            }
            else if (iObj.gmeObj == gmeH2O)
            {
                for (int i = 0; i < iObj.labMenu.iCount; i++)
                    if (i != 10 && i != 4)
                        iObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;

                labH2O = iObj as LabObjectChem;
                labH2O.chemContainer.AddYP("NaOH", 0.02f);
                labH2O.chemContainer.AddYP("H2O", 0.2f);
            }
            else if (iObj.gmeObj == gmeH2O_zl)
            {
                for (int i = 0; i < iObj.labMenu.iCount; i++)
                    if (i != 10 && i != 4)
                        iObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;

                labH2O_zl = iObj as LabObjectChem;
                // This container gets water only, with no solute, unlike the four objects above.
                labH2O_zl.chemContainer.AddYP("H2O", 0.2f);
            }
            else if (iObj.gmeObj == gmeShiJiPing_1)
            {
                // The two ShiJiPing objects skip the menu-hiding loop, so all of their menu
                // entries keep their existing state. Their containers get 2f of H2O, ten times the
                // 0.2f given to the other five objects.
                labShiJiPing_1 = iObj as LabObjectChem;
                labShiJiPing_1.chemContainer.AddYP("HCl", 0.1f);
                labShiJiPing_1.chemContainer.AddYP("H2O", 2f);
            }
            else if (iObj.gmeObj == gmeShiJiPing_2)
            {
                labShiJiPing_2 = iObj as LabObjectChem;
                labShiJiPing_2.chemContainer.AddYP("NaOH", 0.15f);
                labShiJiPing_2.chemContainer.AddYP("H2O", 2f);
            }
        }



        Lab3D.mouseState = MouseState.None;

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["CXSY"];


    }

    //=================================================界面操作==========================public void=============
    public void CXSY()
    {
        Lab3D.RemoveAllLinkeds();

        Lab3D.Init1();

        // The scene name is read after RemoveAllLinkeds and Init1 have run, so the load goes to
        // whatever Lab3D.currentSceneName holds at that point. Start set that field to
        // "chm_gao_031_S".
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }

    
}
