/*
 * Sets up four lab objects on start. It configures the shared Lab3D camera, titles, notes name and
 * background, initialises the main camera, then matches lab objects to gmeShiGuanA, gmeShiGuanB,
 * gmeShaoBei and gmeDiPing and gives each its contents and settings. Update resets three of their
 * maxHeightQD values every frame and turns the gmeDiPing label according to isTalmeRel. CSXY calls
 * Lab3D.Init1 and loads "CHM_CHU_001_S", the name Start stores as currentSceneName.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class chm_chu_003_S : MonoBehaviour {

    public GameObject gmeShiGuanA, gmeShiGuanB, gmeShaoBei, gmeDiPing;
    public LabObjectChem labObjA, labObjB, labObjShaoBei, labObjDiPing;
    private GameObject gmeBiaoQian;
    private int i;

    // Start is called before the first frame update
    void Start() {
        Lab3D.titleNamePY = "gaoer_ft_zw";
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.35f, -0.65f);
        Lab3D.labScene.initfieldOfView1 = Lab3D.labScene.initFieldOfView1Value;
        Lab3D.labScene.initLookAtPosition1 = Lab3D.labScene.initLookAtPosition1Value;
        Lab3D.currentSceneName = "CHM_CHU_001_S";
        Lab3D.currentSceneTitleName = "0.1摩浓度公式变形";
        Lab3D.currentSceneNotesName = "化学_概念_物质的量的浓度";
        Lab3D.labScene.backGroundColor1 = new Color32(80, 80, 80, 255);
        Lab3D.labScene.initCamrea(GameObject.Find("CameraMain").GetComponent<Camera>(), 1);
        // The four checks are independent, so an object matching none of them is skipped. A match
        // that is not a LabObjectChem leaves its field null, and the next member access then
        // throws.
        foreach (LabObject obj in Lab3D.labObjs) {
            if (obj.gmeObj == gmeShiGuanA) {
                labObjA = obj as LabObjectChem;
                labObjA.intDates[0] = 0;
                labObjA.chemContainer.AddYP("B", 0.03f);
                labObjA.chemContainer.isDissolving = true;
                labObjA.labRongQi.maxHeightQD = 0.198f;
            }
            if (obj.gmeObj == gmeShiGuanB) {
                labObjB = obj as LabObjectChem;
                labObjB.intDates[0] = 0;
                labObjB.chemContainer.AddYP("L", 0.03f);
                labObjB.chemContainer.isDissolving = true;
                labObjB.labRongQi.maxHeightQD = 0.198f;
            }
            if (obj.gmeObj == gmeShaoBei) {
                labObjShaoBei = obj as LabObjectChem;
                labObjShaoBei.chemContainer.AddYP("H2O", 10f);
                labObjShaoBei.labRongQi.speedXiShuQD = 10;
                labObjShaoBei.chemContainer.isDissolving = true;
                labObjShaoBei.labRongQi.maxHeightQD = 0.096f;
            }
            if (obj.gmeObj == gmeDiPing) {
                labObjDiPing = obj as LabObjectChem;
                labObjDiPing.chemContainer.isAutoFanYing = false;
                labObjDiPing.chemContainer.AddYP("H2O", 2);
                labObjDiPing.chemContainer.AddYP("G", 0.05f);
                labObjDiPing.labRongQi.speedXiShuQD = 10;
            }
        }
        // The label is looked up once here and reused by Update on every frame.
        gmeBiaoQian = Lab3D.GetChildGameObjectStartsWith(gmeDiPing, "BiaoQian");
    }

    // Update is called once per frame
    void Update() {
        // These values are reassigned every frame, so after the first frame they replace the 0.198
        // and 0.096 set in Start.
        labObjA.labRongQi.maxHeightQD = 0.2187075f;
        labObjB.labRongQi.maxHeightQD = 0.2187075f;
        labObjShaoBei.labRongQi.maxHeightQD = 0.1156671f;
        // The label is turned 270 degrees about y while isTalmeRel is true and back to zero
        // otherwise, and this is checked every frame.
        if (labObjDiPing.labRongQi.isTalmeRel)
            gmeBiaoQian.transform.localEulerAngles = new Vector3(0, 270, 0);
        else
            gmeBiaoQian.transform.localEulerAngles = new Vector3(0, 0, 0);
    }
    public void CSXY() {
        Lab3D.Init1();
        SceneManager.LoadScene("CHM_CHU_001_S");
    }

}
