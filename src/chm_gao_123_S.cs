/*
 * Prepares a second lab scene. Awake sets the environment text and then loads language data. Start
 * stores the scene's title, notes and name in static Lab3D fields and places the camera higher
 * than in the other scene. It fills the container linked to gmeShiJiPing1 with 50 mL of ddH2O and
 * 91.8 g of HN4OH2_ggg, sets that container's speedXiShuQD and shows a tip. CXSY reloads the
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using DG.Tweening;



public class chm_gao_123_S : MonoBehaviour
{
    public GameObject gmeShiJiPing1;
    private LabObjectChem labShiJiPing1 = null;

    int state = 0;
    // Use this for initialization
    void Awake()
    {
        // This is set before LoadLanguages, so the environment text is already in place when the
        // language data loads.
        Lab3D.environmentQiTi = "湿度：65%、气压：101.325kPa、样品编码";
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

    void Start()
    {
        Lab3D.currentSceneTitleName = Lab3D.GetSceneTitle(Lab3D.languageStr, SceneManager.GetActiveScene().name);
		Lab3D.currentSceneNotesName = Lab3D.GetSceneNotes(Lab3D.languageStr, SceneManager.GetActiveScene().name);
        Lab3D.currentSceneName = SceneManager.GetActiveScene().name;

        Lab3D.mouseState = MouseState.None;//左手可以抓手
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.28f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.22f, 0f);

        GameObject gmeCamera = GameObject.Find("gmeCameraVR");
        // An object named gmeCameraVR is required here. Without it, GetComponent is called on
        // null.
        Lab3D.labScene.initCamrea(gmeCamera.GetComponent<Camera>(), 1);

        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.backGroundColor1 = new Color(79.0f / 255, 79.0f / 255, 79.0f / 255, 1.0f);

        //中间部分是共同的程序
        foreach (LabObject lb in Lab3D.labObjs)
        {
            // The match is by GameObject reference. If nothing matches, labShiJiPing1 stays null
            // and the container is left empty.
            if (lb.gmeObj == gmeShiJiPing1)
            {
                labShiJiPing1 = lb as LabObjectChem;

                labShiJiPing1.chemContainer.AddYP_By_ml("ddH2O", 50f);
                // The water is added by volume, while this reagent is added by mass in grams.
                labShiJiPing1.chemContainer.AddYP_By_g("HN4OH2_ggg", 91.8f);
                labShiJiPing1.labRongQi.speedXiShuQD = 5f;
            }
        }

		// This uses the same tip text as the other scene.
		_MessageTiShi_S._instance.ShowMessage(Lab3D.tipsName, "300mL" + Lab3D.unitWenDu + "," + Lab3D.yaoJiName + "KSorb" + "," + Lab3D.yaoJiName + "Yeast");
    }

    // Update is called once per frame
    void Update()
    {
    }
    
    public void CXSY()
    {
        Resources.UnloadUnusedAssets();

        // Links are removed before Init1 and before the reload, so old links do not remain in
        // Lab3D.
        Lab3D.RemoveAllLinkeds();

        Lab3D.Init1();

        // This reloads the name recorded in Start, which is the active scene.
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
