/*
 * Sets up an acid-base reaction lab scene. Awake loads the language strings. Start sets the camera
 * and background, sets the scene titles, and binds six scene GameObjects to their LabObjectChem
 * wrappers, filling each container with two reagents and turning its menu off. CXSY reloads the
 * current scene. changeScene deletes lab objects whose name lacks the "LabObject" prefix, clears
 * the player lists and swaps which UI objects are shown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class chm_gao_019_S : MonoBehaviour
{
    //floorBag
    public GameObject gmeHCl;
    public GameObject gmeNa2CO3;
    public GameObject gmeK2CO3;
    public GameObject gmeCaCl2;
    public GameObject gmeBaCl2;
    public GameObject gmeCuSO4;
    LabObjectChem labHCl;
    LabObjectChem labNa2CO3;
    LabObjectChem labK2CO3;
    LabObjectChem labCaCl2;
    LabObjectChem labBaCl2;
    LabObjectChem labCuSO4;

    //UI
    public GameObject gmeChangeScene;
    public GameObject[] gmeJinShu;

    public GameObject buttonCXSY;
    private void Awake()
    {
        // Awake runs before Start, so languagesDic is filled before Start reads it for the intro
        // message and the button text.
        Lab3D.LoadLanguages("chm_gao_019_S");
    }
    // Start is called before the first frame update
    void Start()
    {
        //初始化相机角度
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.01f, 0.29f, -0.64f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.01f, 0.24f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60;
        //设置背景颜色
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1.0f);

        // The fields ending in 1 are all assigned before this call, which is passed index 1.
        Lab3D.labScene.initCamrea(GameObject.Find("Main Camera_Tuning").GetComponent<Camera>(), 1);
        //实验室名
        Lab3D.currentSceneName = "chm_gao_019_S";
        //实验名称
        Lab3D.currentSceneTitleName = "27.Acid-base reaction";
        Lab3D.currentSceneNotesName = "27_2.Acid-base reaction";
        Lab3D.titleNamePY = "36.Acid-base reaction";

        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);

        // Each object is matched by GameObject reference. Objects matching none of the six are
        // skipped, and any of the six that is never matched leaves its lab field null.
        foreach (LabObject c in Lab3D.labObjs)
        {
            //底层类的函数设置
            if (c.gmeObj == gmeHCl)
            {
                labHCl = c as LabObjectChem;
                //添加药品类。
                labHCl.chemContainer.AddYP("CHM_SHY_GYJ_WSLSGD", 3);
                labHCl.chemContainer.AddYP("CHM_SHY_GYJ_XS", 0.2f);
                //设置底层类的试剂值
                labHCl.isMenuEnable = false;
            }
            else if (c.gmeObj == gmeNa2CO3)
            {
                labNa2CO3 = c as LabObjectChem;
                labNa2CO3.chemContainer.AddYP("CHM_SHY_GYJ_WSLSGD", 3);
                labNa2CO3.chemContainer.AddYP("CHM_SHY_GYJ_PTLSYLSGD", 0.3f);
                labNa2CO3.isMenuEnable = false;
            }
            else if (c.gmeObj == gmeK2CO3)
            {
                labK2CO3 = c as LabObjectChem;
                labK2CO3.chemContainer.AddYP("CHM_SHY_GYJ_WSLSGD", 3);
                labK2CO3.chemContainer.AddYP("CHM_SHY_GYJ_RJP", 0.25f);
                labK2CO3.isMenuEnable = false;
            }
            else if (c.gmeObj == gmeCaCl2)
            {
                labCaCl2 = c as LabObjectChem;
                labCaCl2.chemContainer.AddYP("CHM_SHY_GYJ_WSLSGD", 3);
                labCaCl2.chemContainer.AddYP("CHM_SHY_GYJ_CACL2", 0.3f);
                labCaCl2.isMenuEnable = false;
            }
            else if (c.gmeObj == gmeBaCl2)
            {
                labBaCl2 = c as LabObjectChem;
                labBaCl2.chemContainer.AddYP("CHM_SHY_GYJ_WSLSGD", 3);
                labBaCl2.chemContainer.AddYP("CHM_SHY_BL_GYJ_RN", 0.3f);
                labBaCl2.isMenuEnable = false;
            }
            else if (c.gmeObj == gmeCuSO4)
            {
                labCuSO4 = c as LabObjectChem;
                labCuSO4.chemContainer.AddYP("CHM_SHY_GYJ_WSLSGD", 3);
                labCuSO4.chemContainer.AddYP("CHM_SHY_BL_GYJ_DHL", 0.3f);
                labCuSO4.isMenuEnable = false;
            }
        }

        Lab3D.mouseState = MouseState.None;
        //第一次打开界面，显示提示信息
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["TheExperimentInProgress"], Lab3D.languagesDic["chm_gao_019_S0100003"]);
        //实验说明按钮
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["ExperimentalDescription"];
    }

    // Update is called once per frame
    void Update()
    {
    }


    public void CXSY()
    {
        Lab3D.RemoveAllLinkeds();

        Lab3D.Init1();
        // currentSceneName was set to this scene in Start, so this reloads the same scene and
        // Start runs again from scratch.
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
    public void changeScene()
    {
        //实物到虚拟
        for (int i = 0; i < Lab3D.labObjs.Count; i++)
        {
            if (!Lab3D.labObjs[i].name.StartsWith("LabObject"))
            {
                Lab3D.DeleteLabObject(Lab3D.labObjs[i].name);
                // If DeleteLabObject shrinks labObjs, the next object moves into slot i. Stepping
                // back re-checks that slot instead of skipping it. For example, deleting index 2
                // of 5 leaves the old index 3 at index 2.
                i--;
            }
        }
        Lab3D.PlayerControllers.Clear();
        Lab3D.Players.Clear();
        Lab3D.mouseState = MouseState.None;
        gmeChangeScene.SetActive(false);
        for (int i = 0; i < gmeJinShu.Length; i++)
        {
            gmeJinShu[i].SetActive(true);
        }
        // This runs last, after the player lists are cleared and the gmeJinShu objects are shown,
        // so the update sees the new state.
        Lab3D.UpdatePlayerAndPlayerControl();
    }
}
