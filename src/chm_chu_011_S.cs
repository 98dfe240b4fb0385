/*
 * Start sets the camera, background and scene names on the shared Lab3D state for this scene. CXSY
 * calls Lab3D.Init1 and then loads the same scene again.
 */
using UnityEngine;
using Valve.VR;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class chm_chu_011_S : MonoBehaviour
{
    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.2f, -0.3f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);

        Lab3D.labScene.initfieldOfView1 = Lab3D.labScene.initFieldOfView1Value;//场景1初始摄像机的视角 

        // A neutral grey, about 0.31 on each of red, green and blue.
        Lab3D.labScene.backGroundColor1 = new Color(80f / 255, 80f / 255, 80f / 255, 1f);//背景颜色

        //传入camera，进行裁剪
        Lab3D.labScene.initCamrea(GameObject.Find("body_cam").GetComponent<Camera>(), 1);

        Lab3D.currentSceneName = "chm_chu_eleven";

        Lab3D.currentSceneTitleName = "物质的分类：混合物";

        Lab3D.currentSceneNotesName = "#1.11-1.textasset";

        Lab3D.titleNamePY = "TITLE_NAME_PY";
    }

    void Update()
    {

    }

    public void CXSY()
    {
        // Init1 runs before LoadScene so that the reloaded scene starts from it.
        Lab3D.Init1();

        SceneManager.LoadScene("chm_chu_eleven");
    }


}
