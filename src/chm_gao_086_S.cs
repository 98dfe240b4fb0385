/*
 * Sets up a second lab scene in the same way as the restartable chemistry scenes. Awake loads the
 * language strings. Start sets the camera, sets the environment gas and registers the scene name
 * and titles. It then fills four containers by mass and disables the menus of both test tubes.
 * CXSY clears links, reinitialises Lab3D and reloads the stored scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Valve.VR;

public class chm_gao_086_S : MonoBehaviour
{
    #region Variable Instance.
    public GameObject gmeShiJiPing;
    public GameObject gmeShiJiPingDiGuan;
    public GameObject gmeShiGuan1;
    public GameObject gmeShiGuan2;
    public GameObject buttonCXSY;
    #endregion
    #region Variable Local.

    LabObjectChem labShiJiPing;
    LabObjectChem labShiJiPingDiGuan;
    LabObjectChem labShiGuan1;
    LabObjectChem labShiGuan2;

    #endregion

    #region Properties
    #endregion

    #region Method Unit

    #endregion

    #region Method MonoBehaviour

    #region Awake
    void Awake()
    {
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }
    #endregion

    #region Start
    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(-0.01f, 0.2f, -0.53f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.01f, 0.19f, 0.0f);
        Lab3D.labScene.initfieldOfView1 = 60f;

        // The environment gas is written to shared Lab3D state before any container in this scene
        // is filled.
        Lab3D.environmentQiTi = "H2O";

        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);
        Lab3D.labScene.initCamrea(GameObject.Find("CameraCenter").GetComponent<Camera>(), 1);

        // CXSY reloads the scene named here, so a restart opens the scene this script sits in.
        Lab3D.currentSceneName = SceneManager.GetActiveScene().name;
        Lab3D.currentSceneTitleName = "Th\u00ed  nghi\u1ec7m:  m\u1eb9o  qu\u1ef3  qu\u1ef3  t\u00ecm  nt\u1edf  khi  tr\u1ed9n  h\u00e0i \u0300\n\n";
        Lab3D.currentSceneNotesName = "chm_gao_087_NOTES";
        Lab3D.titleNamePY = "Thí nghiệm:  mẹo  quỳ  quỳ  tìm  nở  khi  trộn   hài \u0300\n\n";

        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0f);

        // This chain has no ico branch, so objects that match no Inspector field are left exactly
        // as they were.
        foreach (var item in Lab3D.labObjs)
        {
            if (item.gmeObj == gmeShiJiPing)
            {
                labShiJiPing = item as LabObjectChem;
                // Amounts here are given in grams through AddYP_By_g. The bottle gets 50 g with
                // 0.05 of ReagentD, and its dropper gets 2 g with 0.002, the same 0.001 ratio.
                labShiJiPing.chemContainer.AddYP_By_g("ReagentA", 50f);
                labShiJiPing.chemContainer.AddYP("ReagentD", 0.05f);
            }
            else if (item.gmeObj == gmeShiJiPingDiGuan)
            {
                labShiJiPingDiGuan = item as LabObjectChem;
                labShiJiPingDiGuan.chemContainer.AddYP_By_g("ReagentA", 2f);
                labShiJiPingDiGuan.chemContainer.AddYP("ReagentD", 0.002f);
            }
            else if (item.gmeObj == gmeShiGuan1)
            {
                labShiGuan1 = item as LabObjectChem;
                // Each test tube gets 10 g of ReagentA with 0.001 of a different solute, C or E.
                // That ratio is 0.0001, ten times lower than the bottle's.
                labShiGuan1.chemContainer.AddYP_By_g("ReagentA", 10f);
                labShiGuan1.chemContainer.AddYP("ReagentC", 0.001f);
                // With the menu disabled, the tube offers no menu actions, unlike the bottle and
                // dropper.
                labShiGuan1.isMenuEnable = false;
            }
            else if (item.gmeObj == gmeShiGuan2)
            {
                labShiGuan2 = item as LabObjectChem;
                labShiGuan2.chemContainer.AddYP_By_g("ReagentA", 10f);
                labShiGuan2.chemContainer.AddYP("ReagentE", 0.001f);
                labShiGuan2.isMenuEnable = false;
            }
        }
        Lab3D.mouseState = MouseState.None;

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["CXSY"];
    }
    #endregion

    #region LateUpdate
    /// <summary>
    /// Empty, so nothing happens per frame.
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
        // Same restart order as the other scenes: unlink, reinitialise Lab3D, then reload by the
        // stored name.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        UnityEngine.SceneManagement.SceneManager.LoadScene(Lab3D.currentSceneName);
    }
    #endregion

    #region MonoBehaviour
    #endregion

    #endregion
}
