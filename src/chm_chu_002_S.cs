/*
 * Configures the shared Lab3D camera, titles, notes name and background for this scene on start,
 * initialises the main camera, and gives the gmeYanBo lab object 1.5 of "B". CXSY calls
 * Lab3D.Init1 and then reloads this same scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class chm_chu_002_S : MonoBehaviour {

    // Start is called before the first frame update
    public GameObject gmeYanBo, gmeYanBoBang;
    public LabObjectChem labYanBo;
    void Start() {
        Lab3D.titleNamePY = "gaoer_ft_zw";
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.35f, -0.8f);
        Lab3D.labScene.initfieldOfView1 = Lab3D.labScene.initFieldOfView1Value;
        Lab3D.labScene.initLookAtPosition1 = Lab3D.labScene.initLookAtPosition1Value;
        Lab3D.currentSceneName = "CHM_CHU_002_S";
        Lab3D.currentSceneNotesName = "高二_概念_物质的量";
        Lab3D.currentSceneTitleName = "概念物质的量";
        Lab3D.labScene.backGroundColor1 = new Color32(80, 80, 80, 255);
        Lab3D.labScene.initCamrea(GameObject.Find("CameraMain").GetComponent<Camera>(), 1);
        foreach (LabObject obj in Lab3D.labObjs) {
            // The match is by GameObject reference. The as-cast leaves labYanBo null if the
            // matched object is not a LabObjectChem.
            if (obj.gmeObj == gmeYanBo) {
                labYanBo = obj as LabObjectChem;
                labYanBo.chemContainer.AddYP("B", 1.5f);
            }
        }
    }

    // Update is called once per frame
    void Update() {
        
    }
    public void CXSY() {
        Lab3D.Init1();
        SceneManager.LoadScene("CHM_CHU_002_S");
    }

}
