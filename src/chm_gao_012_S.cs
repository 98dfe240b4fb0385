/*
 * Sets up this lab scene and provides its restart action. Awake loads the language strings for the
 * active scene. Start sets the camera pose and background, records the scene identifiers in shared
 * Lab3D state, and locates two registered lab objects to turn off their menus. It then localizes
 * the restart button and shows an opening message. CXSY clears links, reinitializes Lab3D and
 * reloads the same scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_012_S : MonoBehaviour {

    public GameObject gmeLvZhi;
    public GameObject gmeZhengFaMin;

    private LabObjectChem labLvZhi;
    private LabObjectChem labZhengFaMin;

    public GameObject buttonCXSY;

    void Awake() {
        // Runs in Awake so it has finished before Start reads its keys from languagesDic.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

    // Use this for initialization
    void Start () {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.03f, 0.3f, -0.64f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.03f, 0.25f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60f;

        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);

        // Runs after the camera fields above have been assigned. GameObject.Find returns null when
        // no object is named camMainA, and GetComponent would then throw.
        Lab3D.labScene.initCamrea(GameObject.Find("camMainA").GetComponent<Camera>(), 1);

        Lab3D.currentSceneName = "_MainLevelA_3_chm_gao_012_S_1";
        Lab3D.currentSceneTitleName = "陈化铭-单核苷图实验";
        Lab3D.currentSceneNotesName = "102102";

        Lab3D.titleNamePY = "chmghls";

        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0f);

        // The objects are matched by GameObject reference. Their own Awake methods have already
        // added them to labObjs before this Start runs. If an entry is not a LabObjectChem, the as
        // cast gives null and the next line throws.
        foreach (LabObject labObject in Lab3D.labObjs) {
            if (labObject.gmeObj == gmeLvZhi) {
                labLvZhi = labObject as LabObjectChem;
                labLvZhi.isMenuEnable = false;
            }
            else if (labObject.gmeObj == gmeZhengFaMin) {
                labZhengFaMin = labObject as LabObjectChem;
                labZhengFaMin.isMenuEnable = false;
            }
        }

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["实验初始"];

        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["初始位置"], Lab3D.languagesDic["请勿手动移动仪器"]);

        Lab3D.mouseState = MouseState.None;
    }

    // Update is called once per frame
    void Update () {
    }

    public void CXSY() {
        // Links are cleared and shared state is reset before the reload, so the new scene starts
        // fresh.
        Lab3D.RemoveAllLinkeds();

        Lab3D.Init1();

        // Loads the same name stored in currentSceneName, which restarts the experiment.
        SceneManager.LoadScene("_MainLevelA_3_chm_gao_012_S_1");
    }
    
    IEnumerator ChangeViewPos() {
        int step = 0;

        // Waits exactly one 0.1 second interval, because step becomes 1 after the first wait.
        while (step == 0) {
            yield return new WaitForSeconds(0.1f);

            step = 1;
        }


    }

}
