/*
 * On start, fills Lab3D's static scene settings (title, scene names, camera position, look-at
 * point, background gray, field of view) and sets up the camera from the object named
 * "TempCameraForScene". CXSY calls two Lab3D reset methods and then loads the "CaXianShiYa" scene.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class chm_chu_048_S : MonoBehaviour
{
    private void Start()
    {
        Lab3D.titleNamePY = "jsys";
        Lab3D.currentSceneName = "CaXianShiYa";
        //-------------------------------------------------
        Lab3D.currentSceneNotesName = "chm_chu_048_S";
        Lab3D.currentSceneTitleName = "惊醒石蛙";
        Lab3D.labScene.initCameraPosition1 = new UnityEngine.Vector3(0,0.13f,-0.65f);
        Lab3D.labScene.initLookAtPosition1 = new UnityEngine.Vector3(0,0.1f,0);
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f);
        Lab3D.labScene.initfieldOfView1 = 60;
        // Needs an active object named TempCameraForScene with a Camera in the scene, or Find
        // yields null and this line throws.
        Lab3D.labScene.initCamrea(GameObject.Find("TempCameraForScene").GetComponent<Camera>(), 1);
    }

    private void Update()
    {

    }
    public void CXSY()
    {
        // Both Lab3D calls run before LoadScene.
        Lab3D.Init1();
        Lab3D.RemoveAllLinkeds();
        SceneManager.LoadScene("CaXianShiYa");
    }
}
