/*
 * Sets up one chemistry lab scene when it starts. It first writes the camera settings and scene
 * names into the shared static Lab3D state. It then walks Lab3D.labObjs and matches each entry by
 * reference against the GameObjects assigned in the inspector, keeping each match as a
 * LabObjectChem and presetting its container. Any entry that matches none of them has every menu
 * state set to 0. CXSY restarts the experiment by clearing links, re-initialising Lab3D and
 * reloading this scene, so Start runs again and reapplies the same presets.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class chm_chu_060_S : MonoBehaviour {
    public GameObject gmeShaoBei;
    public GameObject gmeLianTong;
    public GameObject gmeShaoBeiA;
    public GameObject gmeShaoBeiB;
    public GameObject gmeShaoBeiC;
    public GameObject gmeLvZhiA;
    public GameObject gmeLvZhiB;
    public GameObject gmeLvZhiC;

    LabObjectChem LabLianTong;
    LabObjectChem LabShaoBei;
    LabObjectChem LabShaoBeiA;
    LabObjectChem LabShaoBeiB;
    LabObjectChem LabShaoBeiC;
    LabObjectChem LabLvZhiA;
    LabObjectChem LabLvZhiB;
    LabObjectChem LabLvZhiC;

    // Use this for initialization
    void Start() {

        Lab3D.titleNamePY = "chu";
        Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.13f, -0.65f);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0f, 0.1f, 0f);
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);

        // Runs after the four "1"-suffixed values are assigned, so they are already in place here.
        // GameObject.Find returns null when no object is named LabCamera, and GetComponent would
        // then throw.
        Lab3D.labScene.initCamrea(GameObject.Find("LabCamera").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = "chm_chu_060_S";

        Lab3D.currentSceneNotesName = "chm_chu_060_N";
        Lab3D.currentSceneTitleName = "chm_chu_060_T";

        // Matching compares GameObject references, so each public field must point at the same
        // object an entry holds. The "as" cast yields null for an entry that is not a
        // LabObjectChem, and the next member access would then throw.
        foreach (LabObject item in Lab3D.labObjs) {
            if (item.gmeObj == gmeLianTong) {
                LabLianTong = item as LabObjectChem;
                //配置容器
                LabLianTong.labRongQi.speedXiShuQD = 3f;
            }
            else if (item.gmeObj == gmeShaoBei) {
                LabShaoBei = item as LabObjectChem;
                //配置容器
                LabShaoBei.chemContainer.AddYP_By_g("H2O", 120f);
                LabShaoBei.labRongQi.speedXiShuQD = 3f;
            }
            else if (item.gmeObj == gmeShaoBeiA) {
                LabShaoBeiA = item as LabObjectChem;
                //配置容器
                LabShaoBeiA.chemContainer.isDissolving = true;
                LabShaoBeiA.chemContainer.rongJieSpeed = 0.001f;
            }
            else if (item.gmeObj == gmeShaoBeiB) {
                LabShaoBeiB = item as LabObjectChem;
                //配置容器
                LabShaoBeiB.chemContainer.isDissolving = true;
                LabShaoBeiB.chemContainer.rongJieSpeed = 0.001f;
            }
            else if (item.gmeObj == gmeShaoBeiC) {
                LabShaoBeiC = item as LabObjectChem;
                //配置容器
                LabShaoBeiC.chemContainer.isDissolving = true;
                LabShaoBeiC.chemContainer.rongJieSpeed = 0.001f;
            }
            else if (item.gmeObj == gmeLvZhiA) {
                LabLvZhiA = item as LabObjectChem;
                //配置容器
                LabLvZhiA.chemContainer.AddYP_By_g("H2O", 0.1f);
                LabLvZhiA.chemContainer.isDissolving = true;
                LabLvZhiA.chemContainer.rongJieSpeed = 0.001f;
            }
            else if (item.gmeObj == gmeLvZhiB) {
                LabLvZhiB = item as LabObjectChem;
                //配置容器
                LabLvZhiB.chemContainer.AddYP_By_g("H2O", 0.5f);
                LabLvZhiB.chemContainer.isDissolving = true;
                LabLvZhiB.chemContainer.rongJieSpeed = 0.001f;
            }
            else if (item.gmeObj == gmeLvZhiC) {
                LabLvZhiC = item as LabObjectChem;
                //配置容器
                LabLvZhiC.chemContainer.AddYP_By_g("H2O", 2f);
                LabLvZhiC.chemContainer.isDissolving = true;
                LabLvZhiC.chemContainer.rongJieSpeed = 0.001f;
            }
            else {
                // Assumes iMenuState holds at least iCount entries.
                for (int i = 0; i < item.labMenu.iCount; i++) {
                    item.labMenu.iMenuState[i] = 0;
                }
            }
        }
    }

    // Update is called once per frame
    void Update() {

    }

    public void CXSY() {
        // Links are removed and Lab3D is re-initialised before the reload, so the new Start works
        // from that reset state.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene("chm_chu_060_S");
    }
}
