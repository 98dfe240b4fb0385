/*
 * Sets up this scene's camera, titles and camera bounds on Start, and restores wider bounds on
 * OnDisable. On its first Update it refills the gmeJiQiPingO2 container with "氧" and "氮". CSXY
 * resets the lab and reloads a scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_chu_016_S : MonoBehaviour {
    public GameObject gmeJiQiPingO2;
    bool isFirstUpdate = true;
    // Use this for initialization
    void Start () {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.2373635f, -0.8736347f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.2373635f, 0);
        Lab3D.labScene.initfieldOfView1 = Lab3D.labScene.initFieldOfView1Value;
        Lab3D.labScene.backGroundColor1 = new Color(80f / 255f, 80f / 255f, 80f / 255f);
        // Values set above must be in place before initCamrea reads them.
        Lab3D.labScene.initCamrea(GameObject.Find("[CameraRig]").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = "chm_chu_014";
        Lab3D.currentSceneTitleName = "基础化学实验001";
        Lab3D.currentSceneNotesName = "基础化学实验(1):基本理论";
        Lab3D.titleNamePY = "chm_chu_001";
        Lab3D.labScene.minCameraPosition1 = new Vector3(-6.8f, -0.6f, -7.15f);
        Lab3D.labScene.maxCameraPosition1 = new Vector3(4.35f, 1.2f, 0.04f);

    }
    private void OnDisable()
    {
        Lab3D.labScene.minCameraPosition1 = new Vector3(-3f, -0.6f, -8.5f);
        Lab3D.labScene.maxCameraPosition1 = new Vector3(3f, 1.2f, 2.6f);
    }
    // Update is called once per frame
    void Update () {
        // The refill runs on the first Update rather than in Start, and only once.
        if (!isFirstUpdate)
            return;
        foreach(LabObject lp in Lab3D.labObjs)
        {
            if (lp.gmeObj == gmeJiQiPingO2)
            {
                // The cast assumes this object was registered as a chemistry object.
                LabObjectChem lpbTGJ2 = lp as LabObjectChem;
                lpbTGJ2.chemContainer.ClearYP();
                // "氧" is set from a volume fraction divided by standardV, scaled by 0.9317755.
                lpbTGJ2.chemContainer.AddYP("氧", (7.0f / 24.0f) / Lab3D.standardV * 0.9317755f);
                lpbTGJ2.chemContainer.AddYP("氮", 1.3f);

            }
        }
        isFirstUpdate = false;
    }
    public void CSXY()
    {
        // Init1 runs before the reload so the new scene starts from reset lab state.
        Lab3D.Init1();
        SceneManager.LoadScene("chm_chu_014");
    }
    
}
