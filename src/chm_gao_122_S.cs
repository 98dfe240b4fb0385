/*
 * Prepares one lab scene. Awake loads language data for the active scene. Start stores the scene's
 * title, notes and name in static Lab3D fields, sets up the camera and background, puts 50 mL of
 * ddH2O into the container linked to gmeShaoBei and shows a tip. CXSY restarts the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using DG.Tweening;



public class chm_gao_122_S : MonoBehaviour
{
    public GameObject gmeShaoBei;
    private LabObjectChem labShaoBei = null;
    
	int state = 0;
    // Use this for initialization
    void Awake()
    {
    	// Awake runs before any Start, so the language tables are loaded before Start looks up the
    	// title and notes.
    	Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

    void Start()
    {
        Lab3D.currentSceneTitleName = Lab3D.GetSceneTitle(Lab3D.languageStr, SceneManager.GetActiveScene().name);
		Lab3D.currentSceneNotesName = Lab3D.GetSceneNotes(Lab3D.languageStr, SceneManager.GetActiveScene().name);
		// CXSY reloads the scene by this stored name.
		Lab3D.currentSceneName = SceneManager.GetActiveScene().name;

        Lab3D.mouseState = MouseState.None;//左手可以抓手
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0f, 0.1f, 0f);

		GameObject gmeCamera = GameObject.Find("gmeCameraVR");
		// There must be an object named gmeCameraVR, or Find returns null and GetComponent throws.
		Lab3D.labScene.initCamrea(gmeCamera.GetComponent<Camera>(), 1);
		
        Lab3D.labScene.initfieldOfView1 = 60f;
        // 79/255 is about 0.31 on each channel, which gives a dark grey.
        Lab3D.labScene.backGroundColor1 = new Color(79.0f / 255, 79.0f / 255, 79.0f / 255, 1.0f);

        foreach (LabObject lb in Lab3D.labObjs)
        {
            // The match is by GameObject reference. If no lab object wraps gmeShaoBei, labShaoBei
            // stays null and no reagent is added.
            if (lb.gmeObj == gmeShaoBei)
            {
                // If the matched object is not a LabObjectChem, the as cast gives null and the
                // next line throws.
                labShaoBei = lb as LabObjectChem;

                //添加试剂
                labShaoBei.chemContainer.AddYP_By_ml("ddH2O", 50f);//去离子水
            }
        }

		_MessageTiShi_S._instance.ShowMessage(Lab3D.tipsName, "300mL" + Lab3D.unitWenDu + "," + Lab3D.yaoJiName + "KSorb" + "," + Lab3D.yaoJiName + "Yeast");
    }

    // Update is called once per frame
    void Update()
    {
    }
    
    public void CXSY()
    {
        Resources.UnloadUnusedAssets();

        // Links are cleared and Lab3D is reinitialised before the reload, so state held in the
        // static fields does not carry into the new scene.
        Lab3D.RemoveAllLinkeds();

        Lab3D.Init1();

        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
