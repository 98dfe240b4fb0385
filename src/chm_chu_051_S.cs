/*
 * Scene controller for the vegetable-oil experiment. Start sets the camera and titles, then finds
 * three registered lab objects by their GameObject references and adds an initial amount to each
 * one's container. The public methods change the static State, the mouse flag and UI visibility,
 * or reset Lab3D and reload the scene.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
/// <summary>
/// 探究--植物油
/// </summary>
public class chm_chu_051_S : MonoBehaviour
{
    public GameObject gmeShaoBeiH2O;
    public GameObject gmeShaoBeiYou;
    public GameObject gmeLvZhi;
    public GameObject gmePanelMonthsLater;

    LabObjectChem LabShaoBeiH2O;
    LabObjectChem LabShaoBeiYou;
    LabObjectChem LabLvZhi;
    public GameObject buttonNextWeek;

    /// <summary>
    /// State is static, so Awake resets it to 0 and a reloaded scene does not keep the previous
    /// value.
    /// </summary>
    public static int State = 0;

    void Awake()
    {
        State = 0;
    }
    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.0f, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.0f, 0.1f, 0.0f);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
        Lab3D.titleNamePY = "植物油探究";
        Lab3D.currentSceneName = "Scene_1";
        Lab3D.currentSceneNotesName = "章节目录";
        Lab3D.labScene.initCamrea(GameObject.Find("CameraL").GetComponent<Camera>(), 1);
        Lab3D.currentSceneTitleName = "植物油探究";

        // Only objects already in Lab3D.labObjs when this Start runs are found and filled. A
        // missing one leaves its field null.
        foreach (LabObject labObj1 in Lab3D.labObjs)
        {
            if (labObj1.gmeObj == gmeShaoBeiH2O)
            {
                LabShaoBeiH2O = labObj1 as LabObjectChem;

                // The amounts are 200, 160 and 5, passed to AddYP_By_g.
                LabShaoBeiH2O.chemContainer.AddYP_By_g("SW4", 200);
            }
            if (labObj1.gmeObj == gmeShaoBeiYou)
            {
                LabShaoBeiYou = labObj1 as LabObjectChem;

                LabShaoBeiYou.chemContainer.AddYP_By_g("SSD#weiyixuanxuangu", 160);
            }
            if (labObj1.gmeObj == gmeLvZhi)
            {
                LabLvZhi = labObj1 as LabObjectChem;

                LabLvZhi.chemContainer.AddYP_By_g("bianchengdan", 5);
            }
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Sets State to 1, hides the next-week button and shows the months-later panel.
    /// </summary>
    public void DengDai()
    {
        State = 1;

        Lab3D.isMouseCtrlButton = true;

        buttonNextWeek.SetActive(false);

        gmePanelMonthsLater.SetActive(true);
    }
    public void CXSY()
    {
        // Lab3D is reset before Scene_1 is loaded again.
        Lab3D.Init1();

        SceneManager.LoadScene("Scene_1");
    }
    public void NoMove()
    {
        Lab3D.isMouseCtrlButton = true;
    }
}
