/*
 * Sets up a scene that holds a bottle and a strip. Awake loads the language strings for the active
 * scene, and Start later reads them from languagesDic. Start sets the camera and scene names,
 * hides every menu entry of the bottle, adds 20 ml of Chm_lixinshui to it and clears the mouse
 * state. CXSY clears the links, calls Lab3D.Init1 and reloads the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class chm_gao_029_S : MonoBehaviour
{
    //光口瓶
    public GameObject gmeGuangKouPing;
    //支条
    public GameObject zhiTiao;
    //光口瓶对象
    LabObjectChem labGuangKouPing;

    //重新实验按钮
    public GameObject buttonCXSY;

    private void Awake()
    {
        //加载语言
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }
    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.18f, -0.41f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.15f, 0);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(80 / 255.0f, 80 / 255.0f, 80 / 255.0f, 1);
        // The values set above go into the 1-suffixed fields, and the same index 1 is passed here.
        Lab3D.labScene.initCamrea(GameObject.Find("LabMainCarmera").GetComponent<Camera>(), 1);

        //实验场景名称
        Lab3D.currentSceneName = "sceneChm_gao_029";
        //实验标题名称
        Lab3D.currentSceneTitleName = "experiment_chmgao029";
        //实验进度name prefix
        Lab3D.currentSceneNotesName = "notes029_gao_lightbottle";

        Lab3D.titleNamePY = "gaozhiguangkouping";

        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);

        foreach (LabObject labObj in Lab3D.labObjs)
        {
            // The bottle is matched by comparing GameObjects, so it must already be in
            // Lab3D.labObjs when this Start runs.
            if (labObj.gmeObj == gmeGuangKouPing)
            {
                for (int i = 0; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labGuangKouPing = labObj as LabObjectChem;
                labGuangKouPing.chemContainer.AddYP_By_ml("Chm_lixinshui", 20);
            }
        }

        Lab3D.mouseState = MouseState.None;

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["dialog_cxsy"];
    }


    void Update()
    {

    }

    public void CXSY()
    {
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        // Reloads the scene by the same name that Start stores in currentSceneName, so a new Start
        // fills the bottle again.
        SceneManager.LoadScene("sceneChm_gao_029");
    }
}
