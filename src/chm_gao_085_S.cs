/*
 * Sets up one chemistry lab scene and restarts it on request. Awake loads the language strings for
 * the active scene. Start sets the camera and publishes the scene name and titles to the shared
 * Lab3D state. It then walks Lab3D.labObjs once, binding each Inspector object to its
 * LabObjectChem, filling the bottles, setting pour speeds and hiding menu entries. CXSY is the
 * restart callback; it reloads whatever scene Start stored in Lab3D.currentSceneName.
 */
using Valve.VR;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

#pragma warning disable CS0618 // Type or member is obsolete
public class chm_gao_085_S : MonoBehaviour
{

    #region Variable Instance.
    /// <summary>
    /// Each of these is assigned in the Inspector, and Start pairs it with the lab field of the
    /// same stem by comparing it with item.gmeObj by reference.
    /// </summary>
    public GameObject gmeShiJiPing;
    public GameObject gmeShiJiPingDiGuan;
    public GameObject gmeShiJiPing2;
    public GameObject gmeShiJiPingDiGuan2;
    public GameObject gmeShiJiPing3;
    public GameObject gmeShiJiPing4;
    public GameObject gmeMg;
    public GameObject gmeMg2;
    public GameObject gmeShiGuan;
    public GameObject gmeShiGuan2;
    public GameObject gmeLiangTong2;
    public GameObject gmeLiangTong;
    public GameObject buttonCXSY;
    #endregion
    #region Variable Local.

    /// <summary>
    /// Filled in Start through an `as` cast, so a field stays null if no labObjs entry matches its
    /// GameObject or the matching entry is not a LabObjectChem.
    /// </summary>
    LabObjectChem labShiJiPing;
    LabObjectChem labShiJiPingDiGuan;
    LabObjectChem labShiJiPing2;
    LabObjectChem labShiJiPingDiGuan2;
    LabObjectChem labShiJiPing3;
    LabObjectChem labShiJiPing4;
    LabObjectChem labMg;
    LabObjectChem labMg2;
    LabObjectChem labShiGuan;
    LabObjectChem labShiGuan2;
    LabObjectChem labLiangTong2;
    LabObjectChem labLiangTong;
    #endregion

    int state = 0;

    #region Properties
    #endregion

    #region Method Unit

    #endregion

    #region Method MonoBehaviour

    #region Awake
    void Awake()
    {
        // Unity runs Awake before Start, so these strings are requested before Start reads
        // languagesDic["CXSY"] for the button label.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }
    #endregion

    #region Start
    void Start()
    {
        // These values carry the suffix 1 and are applied by the initCamrea call below, which
        // passes index 1.
        Lab3D.labScene.initCameraPosition1 = new Vector3(-0.02f, 0.2f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.02f, 0.18f, 0.0f);
        Lab3D.labScene.initfieldOfView1 = 60f;

        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);
        // If no object named CameraCenter exists, Find returns null and the GetComponent call
        // throws, which stops the rest of Start.
        Lab3D.labScene.initCamrea(GameObject.Find("CameraCenter").GetComponent<Camera>(),1);

        Lab3D.currentSceneName = SceneManager.GetActiveScene().name;
        Lab3D.currentSceneTitleName = "Th\u00ed  nghi\u1ec7m:  \nmagiie  ph\u1ea3n  \u1ee9ng  v\u1edbi  oxi ";
        Lab3D.currentSceneNotesName = "chm_gao_086_NOTES";
        Lab3D.titleNamePY = "Thí nghiệm:  \nmagiie  phản  ứng  với  oxi";

        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f,0f);

        // In this else-if chain each item takes at most one branch, checked top to bottom. The
        // final "ico" name test is reached only when no Inspector field matched.
        foreach (var item in Lab3D.labObjs)
        {
            if (item.gmeObj == gmeShiJiPing)
            {
                labShiJiPing = item as LabObjectChem;
                // The bottle holds 50 ml of ReagentA with 0.05 of ReagentB, and its dropper below
                // holds 2 ml with 0.002. Both therefore keep the same 0.001 ratio of solute amount
                // to volume.
                labShiJiPing.chemContainer.AddYP_By_ml("ReagentA", 50f);
                labShiJiPing.chemContainer.AddYP("ReagentB", 0.05f);
                // Bottles use a speedXiShuQD of 1, while the two cylinders further down use 5.
                labShiJiPing.labRongQi.speedXiShuQD = 1f;
            }
            else if (item.gmeObj == gmeShiJiPingDiGuan)
            {
                labShiJiPingDiGuan = item as LabObjectChem;
                labShiJiPingDiGuan.chemContainer.AddYP_By_ml("ReagentA", 2f);
                labShiJiPingDiGuan.chemContainer.AddYP("ReagentB", 0.002f);
            }
            else if (item.gmeObj == gmeShiJiPing2)
            {
                labShiJiPing2 = item as LabObjectChem;
                labShiJiPing2.chemContainer.AddYP_By_ml("ReagentA", 50f);
                labShiJiPing2.chemContainer.AddYP("ReagentC", 0.05f);
                labShiJiPing2.labRongQi.speedXiShuQD = 1f;
            }
            else if (item.gmeObj == gmeShiJiPingDiGuan2)
            {
                labShiJiPingDiGuan2 = item as LabObjectChem;
                labShiJiPingDiGuan2.chemContainer.AddYP_By_ml("ReagentA", 2f);
                labShiJiPingDiGuan2.chemContainer.AddYP("ReagentC", 0.002f);
            }
            else if (item.gmeObj == gmeShiJiPing3)
            {
                // Bottles 3 and 4 repeat the contents of bottles 1 and 2 but have no matching
                // dropper object.
                labShiJiPing3 = item as LabObjectChem;
                labShiJiPing3.chemContainer.AddYP_By_ml("ReagentA", 50f);
                labShiJiPing3.chemContainer.AddYP("ReagentB", 0.05f);
                labShiJiPing3.labRongQi.speedXiShuQD = 1f;
            }
            else if (item.gmeObj == gmeShiJiPing4)
            {
                labShiJiPing4 = item as LabObjectChem;
                labShiJiPing4.chemContainer.AddYP_By_ml("ReagentA", 50f);
                labShiJiPing4.chemContainer.AddYP("ReagentC", 0.05f);
                labShiJiPing4.labRongQi.speedXiShuQD = 1f;
            }
            else if (item.gmeObj == gmeMg)
            {
                labMg = item as LabObjectChem;
            }
            else if (item.gmeObj == gmeMg2)
            {
                labMg2 = item as LabObjectChem;
            }
            else if (item.gmeObj == gmeShiGuan)
            {
                // Every menu entry of both test tubes is set to Hide, starting at index 0.
                for (int c = 0; c < item.labMenu.iCount; c++)
                {
                    item.labMenu.iMenuState[c] = (int)EnumMenuState.Hide;
                }
                labShiGuan = item as LabObjectChem;
            }
            else if (item.gmeObj == gmeShiGuan2)
            {
                for (int c = 0; c < item.labMenu.iCount; c++)
                {
                    item.labMenu.iMenuState[c] = (int)EnumMenuState.Hide;
                }
                labShiGuan2 = item as LabObjectChem;
            }
            else if (item.gmeObj == gmeLiangTong2)
            {
                // The cylinder loops start at index 2, so menu entries 0 and 1 stay as they were
                // and only the later ones are hidden.
                for (int c = 2; c < item.labMenu.iCount; c++)
                {
                    item.labMenu.iMenuState[c] = (int)EnumMenuState.Hide;
                }
                labLiangTong2 = item as LabObjectChem;
                labLiangTong2.labRongQi.speedXiShuQD = 5f;
            }
            else if (item.gmeObj == gmeLiangTong)
            {
                for (int c = 2; c < item.labMenu.iCount; c++)
                {
                    item.labMenu.iMenuState[c] = (int)EnumMenuState.Hide;
                }
                labLiangTong = item as LabObjectChem;
                labLiangTong.labRongQi.speedXiShuQD = 5f;
            }
            else if (item.gmeObj.name.StartsWith("ico"))
            {
                // Objects named with the ico prefix that match no field have their whole menu
                // turned off instead of hiding single entries.
                item.isMenuEnable = false;
            }
        }
        // The mouse state is reset only after every object has been configured.
        Lab3D.mouseState = MouseState.None;

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["CXSY"];
    }
    #endregion

    #region LateUpdate
    /// <summary>
    /// Empty, so this script does no per-frame work.
    /// </summary>
    void LateUpdate()
    {

    }
    #endregion

    #endregion

    #region Method Callback

    #region Function
    public void CXSY()
    {
        // The order matters: links are removed and Lab3D is reinitialised before the scene is
        // loaded again, using the name Start stored.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        UnityEngine.SceneManagement.SceneManager.LoadScene(Lab3D.currentSceneName);
    }
    #endregion

    #region MonoBehaviour
    #endregion

    #endregion
}
