/*
 * Sets up a chemistry scene: it configures the lab camera and the scene names, then finds the two
 * assigned objects among Lab3D.labObjs to prepare them. CXSY reloads the scene and resets Lab3D.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class chm_chu_008_S : MonoBehaviour
{
    public GameObject gmeGuanKouPin;
    public GameObject gmeShiGuan;

    private LabObjectChem LabShiGuan;
    private LabObjectChem LabGuanKouPin;
    // Start is called before the first frame update
    void Start()
    {
        // The camera values are written before initCamrea is called with index 1, matching the
        // 1-suffixed fields.
        Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0f, 0.1f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);

        Lab3D.labScene.initCamrea(GameObject.Find("Camera").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = "chm_jijiu_05_S2";
        Lab3D.currentSceneTitleName = "chm_jijiu_05_S2";
        Lab3D.currentSceneNotesName = "chm_jijiu_05_S2";
        Lab3D.titleNamePY = "chm_jijiu_05_S2";
        foreach(LabObject labObj in Lab3D.labObjs)
        {
            // Objects are matched by reference to the inspector fields; if one is never matched,
            // its LabObjectChem field stays null.
            if(labObj.gmeObj == gmeShiGuan)
            {
                LabShiGuan= labObj as LabObjectChem;
                // The test tube starts dissolving at rate 0.1, and its menu is disabled.
                LabShiGuan.chemContainer.isDissolving = true;
                LabShiGuan.chemContainer.rongJieSpeed = 0.1f;
                LabShiGuan.isMenuEnable = false;
            }
            if(labObj.gmeObj == gmeGuanKouPin)
            {
                LabGuanKouPin = labObj as LabObjectChem;
                // The second object starts holding 0.5 of the named reagent.
                LabGuanKouPin.chemContainer.AddYP("乙烯", 0.5f);
                LabGuanKouPin.isMenuEnable = false;
            }

        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void CXSY()
    {
        // Unity's LoadScene finishes on a later frame, so Init1 runs before the scene is replaced.
        SceneManager.LoadScene("chm_jijiu_05_S2");
        Lab3D.Init1();
    }

}
