/*
 * Sets up a scene where salt is dissolved in water. Start sets the shared Lab3D scene state and
 * camera and preloads the beaker, graduated cylinder and NaCl objects. A button press starts a
 * transfer, and Update then moves 5 g of NaCl into the beaker over about one second, shrinking the
 * visible salt and finally hiding the spoon.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class chm_chu_058_S : MonoBehaviour
{
    public GameObject gmeShaoBei; //烧杯
    public GameObject gmeLiangTong; //量筒
    public GameObject gmeBoLiBang; //玻璃棒
    public GameObject gmeYaoChi; //药匙
    public GameObject gmeYan; //玻璃棒外的盐
    public GameObject gmeNaCl; //NaCl药品

    public LabObjectChem labObjShaoBei;
    public LabObjectChem labObjLiangTong;
    public LabObjectChem labobjNaCl;

    /// <summary>
    /// Set by OnButtonAdd5gNaClDown and cleared by Update once 5 g is reached; fAdded counts the
    /// grams so far.
    /// </summary>
    bool isAdding;
    float fAdded;

    // Use this for initialization
    void Start(){
        Lab3D.labScene.backGroundColor1 = new Color(80.0f/255, 80.0f/255, 80.0f/255, 1);
        Lab3D.currentSceneName = "chm_chu_058_S"; //NaCl溶解于水
        Lab3D.currentSceneTitleName = "氯化钠的溶解";
        Lab3D.currentSceneNotesName = "chm_chu_058_S_1";
        Lab3D.labScene.initLookAtPosition1 = Lab3D.labScene.initLookAtPosition1Value;
        Lab3D.labScene.initfieldOfView1 = Lab3D.labScene.initFieldOfView1Value;
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.0f, 0.35f, -0.8f);
        Lab3D.labScene.initCamrea(GameObject.Find("Camera (eye)").GetComponent<Camera>(), 1);
        
        Lab3D.titleNamePY = "烧杯-300ml";
        gmeYaoChi.SetActive(false);

        foreach (LabObject lo in Lab3D.labObjs)
        {
            // Dissolving is switched on so that the salt added later goes into solution at
            // rongJieSpeed.
            if (lo.gmeObj == gmeShaoBei) { labObjShaoBei = lo as LabObjectChem; labObjShaoBei.chemContainer.AddYP("h2o", 20 / ChemCommon.yp_shui.fenziliang); labObjShaoBei.chemContainer.isDissolving=true; labObjShaoBei.chemContainer.rongJieSpeed = 0.008f; continue; }
            if (lo.gmeObj == gmeLiangTong) { labObjLiangTong = lo as LabObjectChem; labObjLiangTong.chemContainer.AddYP("h2o", 15 / ChemCommon.yp_shui.fenziliang); continue; }
            if (lo.gmeObj == gmeNaCl) { labobjNaCl = lo as LabObjectChem; labobjNaCl.chemContainer.AddYP("NaCl", 1.5f); continue; }
        }
    }

    // Update is called once per frame
    void Update(){
        if (isAdding)
        {
            float added = 5 * Time.deltaTime;
            float scale2;
            // Clamps the last step so exactly 5 g goes in: with fAdded at 4.96 and a step of 0.08,
            // only 0.04 is added and adding stops.
            if (fAdded + added >= 5)
            {
                added = 5 - fAdded;
                isAdding = false;
            }
            labObjShaoBei.chemContainer.AddYP_By_g("NaCl", added);
            fAdded += 5 * Time.deltaTime;
            if (isAdding)
            {
                // The salt's scale falls linearly with what remains: after 2 g it is 0.6.
                scale2 = (5 - fAdded) / 5;
                gmeYan.transform.localScale = new Vector3(scale2, scale2, scale2);
            }
            else
            {
                gmeYaoChi.SetActive(false);
            }
        }
    }
    public void OnButtonAdd5gNaClDown()
    {
        isAdding = true;
        gmeYaoChi.SetActive(true);
        fAdded = 0;
        Lab3D.isMouseCtrlButton = true;
    }
    public void CSXY()
    {
        // Resets the shared Lab3D state before reloading this scene, so the experiment starts
        // over.
        Lab3D.Init1();
        SceneManager.LoadScene("chm_chu_058_S");
    }
}
