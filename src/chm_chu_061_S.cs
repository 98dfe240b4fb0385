/*
 * Sets up a second lab scene in the same way, matching Lab3D.labObjs entries to inspector fields
 * by reference. It puts 220 g of NaCl in ShaoBei and 60 g of water in GuanKouPing, whose menu is
 * turned off. Three other containers only get dissolving switched on, and every unmatched object
 * has its menu states set to 0. Two per-frame helpers each add NaCl at 5 g per second up to a 5 g
 * total while their flag is set. As they add, they shrink a child model, and when done they hide a
 * child effect. CXSY re-initialises Lab3D and reloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class chm_chu_061_S : MonoBehaviour {
    public GameObject gmeShaoBei;
    public GameObject gmeGuanKouPing;
    public GameObject gmeShaoBeiA;
    public GameObject gmeShaoBeiB;
    public GameObject gmeLiangTong;

    LabObjectChem LabShaoBei;
    LabObjectChem LabGuanKouPing;
    LabObjectChem LabShaoBeiA;
    LabObjectChem LabShaoBeiB;
    LabObjectChem LabLiangTong;

    int _Button;

    // Use this for initialization
    void Start() {

        Lab3D.titleNamePY = "chu";
        Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.13f, -0.65f);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0f, 0.1f, 0f);
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);

        // GameObject.Find returns null if no object is named LabCamera; GetComponent would then
        // throw.
        Lab3D.labScene.initCamrea(GameObject.Find("LabCamera").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = "chm_chu_061_S";

        Lab3D.currentSceneNotesName = "chm_chu_061_N";
        Lab3D.currentSceneTitleName = "chm_chu_061_T";

        foreach (LabObject item in Lab3D.labObjs) {
            if (item.gmeObj == gmeShaoBei) {
                LabShaoBei = item as LabObjectChem;
                //配置容器
                LabShaoBei.chemContainer.AddYP_By_g("NaCl", 220f);
                LabShaoBei.labRongQi.speedXiShuQD = 4f;
            }
            else if (item.gmeObj == gmeGuanKouPing) {
                LabGuanKouPing = item as LabObjectChem;
                //配置容器
                LabGuanKouPing.chemContainer.AddYP_By_g("H2O", 60f);
                // This is the only matched object whose menu is switched off, though it still
                // receives water.
                LabGuanKouPing.isMenuEnable = false;
            }
            else if (item.gmeObj == gmeShaoBeiA) {
                LabShaoBeiA = item as LabObjectChem;
                //配置容器
                LabShaoBeiA.chemContainer.isDissolving = true;
            }
            else if (item.gmeObj == gmeShaoBeiB) {
                LabShaoBeiB = item as LabObjectChem;
                //配置容器
                LabShaoBeiB.chemContainer.isDissolving = true;
            }
            else if (item.gmeObj == gmeLiangTong) {
                LabLiangTong = item as LabObjectChem;
                //配置容器
                LabLiangTong.chemContainer.isDissolving = true;
            }
            else {
                // Assumes iMenuState has at least iCount entries.
                for (int i = 0; i < item.labMenu.iCount; i++) {
                    item.labMenu.iMenuState[i] = 0;
                }
            }
        }
    }

    // Update is called once per frame
    void Update() {

    }

    public void AddNaCl() {

    }

    /// <summary>
    /// isAddingA gates TianJiaNaClA; fAdded10g is the running total in grams that it uses for the
    /// cap and the scale.
    /// </summary>
    bool isAddingA;

    float fAdded10g;

    /// <summary>
    /// Each call adds 5·deltaTime grams. If that would reach 5 g, it adds only the remainder and
    /// clears the flag. Example: total 4.96, deltaTime 0.02 gives a 0.1 step, cut to 0.04, so
    /// exactly 5 g goes in. The counter still grows by the full 0.1, to 5.06, but the cleared flag
    /// stops further adds.
    /// </summary>
    void TianJiaNaClA(GameObject gmeShaoB, LabObjectChem ShaoBei) {
        float a, b;
        if (isAddingA) {
            a = 5f * Time.deltaTime;
            if (fAdded10g + a >= 5f) {
                a = 5f - fAdded10g;
                isAddingA = false;
            }
            ShaoBei.chemContainer.AddYP_By_g("NaCl", a);
            fAdded10g += 5f * Time.deltaTime;
            if (isAddingA) {
                // The scale falls linearly from 1 to 0 as the total grows. At 2.5 g added, b =
                // 0.5.
                b = (5f - fAdded10g) / 5f;
                Lab3D.GetChildGameObjectByName(gmeShaoB, "11050150_NaCl_shui_2013-10-31_translucent").transform.localScale = new Vector3(b, b, b);
            }
            else {
                // Runs only on the final call, when the flag has just been cleared.
                Lab3D.GetChildGameObjectByName(gmeShaoB, "110100_XiaoQuTeffect").SetActive(false);
            }
        }
    }

    bool isAddingB;

    float fAdded20g;

    /// <summary>
    /// Works the same way as TianJiaNaClA but with its own flag and counter, so the two run
    /// independently. On finishing, it hides the child named 11010100_XiaoQuTeffect.
    /// </summary>
    void TianJiaNaClB(GameObject gmeShaoB, LabObjectChem ShaoBei) {
        float a, b;
        if (isAddingB) {
            a = 5f * Time.deltaTime;
            if (fAdded20g + a >= 5f) {
                a = 5f - fAdded20g;
                isAddingB = false;
            }
            ShaoBei.chemContainer.AddYP_By_g("NaCl", a);
            fAdded20g += 5f * Time.deltaTime;
            if (isAddingB) {
                b = (5f - fAdded20g) / 5f;
                Lab3D.GetChildGameObjectByName(gmeShaoB, "11050150_NaCl_shui_2013-10-31_translucent").transform.localScale = new Vector3(b, b, b);
            }
            else {
                Lab3D.GetChildGameObjectByName(gmeShaoB, "11010100_XiaoQuTeffect").SetActive(false);
            }
        }
    }

    public void CXSY() {
        Lab3D.Init1();
        SceneManager.LoadScene("chm_chu_061_S");
    }
}
