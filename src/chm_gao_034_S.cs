/*
 * Sets up a Unity lab scene and lets it be restarted. Awake loads the language strings for the
 * active scene. Start then places the show camera, records the scene's names in Lab3D, and finds
 * gmeShaoBei1 and gmeShaoBei3 among Lab3D.labObjs. It fills their chemContainers, turns off their
 * menus and sets the restart button's label. CXSY clears Lab3D state and reloads the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.Networking;

public class chm_gao_034_S : MonoBehaviour
{

    public GameObject gmeShaoBei1;
    public GameObject gmeShaoBei3;

    LabObjectChem labShaoBei1;
    LabObjectChem labShaoBei3;

    public GameObject buttonCXSY;

    // Use this for initialization
    void Awake()
    {
        // Awake runs before Start, so this load happens before Start reads Lab3D.languagesDic.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

    void Start()
    {
        // ...........公共代码........
        //场景初始化
        Lab3D.labScene.initCameraPosition1 = new Vector3(-0.02f, 0.29f, -0.63f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.02f, 0.25f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
        Lab3D.labScene.initCamrea(GameObject.Find("CameraForShow 1").GetComponent<Camera>(), 1);

        Lab3D.currentSceneName = SceneManager.GetActiveScene().name;
        Lab3D.currentSceneTitleName = "《应化纪实:气体的测定》4";
        Lab3D.currentSceneNotesName = "20190614_气体的测定_4";
        Lab3D.titleNamePY = "2019_气体的测定";

        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0f);
        // ...........公共代码........

        foreach(LabObject labObj_ in Lab3D.labObjs)
        {
            // Objects are matched by GameObject reference, and entries matching neither field are
            // skipped.
            if (labObj_.gmeObj == gmeShaoBei1)
            {
                // If the match is not a LabObjectChem, the as cast yields null.
                labShaoBei1 = labObj_ as LabObjectChem;
                labShaoBei1.chemContainer.AddYP(ChemCommon.yp_shui.symbol, 1);
                labShaoBei1.chemContainer.AddYP_By_ml("加气体水溶液", 100);
                labShaoBei1.isMenuEnable = false;
            }
            else if (labObj_.gmeObj == gmeShaoBei3)
            {
                labShaoBei3 = labObj_ as LabObjectChem;
                // This object gets a 0.15 amount of the solution rather than the 1 unit of water
                // added above.
                labShaoBei3.chemContainer.AddYP("加气体水溶液", 0.15f);
                labShaoBei3.chemContainer.AddYP_By_ml("加气体水溶液", 100);
                labShaoBei3.isMenuEnable = false;
            }
        }

        // ........公共代码........
        Lab3D.mouseState = MouseState.None;

        //消息提示面板
        _MessageTiShi_S._instance.gameObject.SetActive(false);

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["重新实验"];
    }


    void Update()
    {

    }

    public void CXSY()
    {
        // Links are removed and Init1 runs before the reload, so Lab3D state is reset first.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        // Reloads by Lab3D.currentSceneName, which Start sets to the active scene's name, so restarting
        // reloads the current scene.
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }

}
