/*
 * Sets up the chm_gao_048 scene. Awake loads the language table for the active scene. Start fills
 * the shared Lab3D settings, places the camera, labels the CXSY button and shows a startup
 * message. CXSY reloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_048_S : MonoBehaviour
{
    int istate = -1;
    public GameObject buttonCXSY;



    void Awake()
    {
        // This runs in Awake so that languagesDic is filled before Start reads its CXSY, tishi and
        // mygame entries.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

    void Start()
    {

        
        #region 实验相机初始化
        Lab3D.currentSceneName = "chm_gao_048";
        Lab3D.mouseState = MouseState.None;
        Lab3D.labScene.initfieldOfView1 = 60;
        // Each channel is 80/255, about 0.314, which gives an opaque mid-grey.
        Lab3D.labScene.backGroundColor1 = new Color(80F / 255F, 80F / 255F, 80F / 255F, 1F);

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["CXSY"];

        Lab3D.currentSceneNotesName = "chm_gao_048_S";
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6F, 0);
        Lab3D.labScene.initCameraPosition1 = new Vector3(0F, 0.17F, -0.62F);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0F, 0.15F, 0F);
        // The initial camera position and look-at point are set just before this call, which
        // passes camera index 1.
        Lab3D.labScene.initCamrea(GameObject.Find("LabMainCamera4").GetComponent<Camera>(), 1);

        Lab3D.titleNamePY = "mar_gao_048_PY";
        Lab3D.currentSceneTitleName = "chm_gao_048_c";

       
        #endregion


        #region 弹窗案例
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["tishi"], Lab3D.languagesDic["mygame"]);
        #endregion
    }

    public void CXSY()
    {
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        // The reload uses the name stored in Start, after links are cleared and Init1 runs, so the
        // scene restarts through the same Awake and Start setup.
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
