/*
 * Sets up an indicator experiment. Start sets the shared Lab3D scene state and camera, then
 * matches each lab object against two reagent bottles and two identical sets of four test tubes,
 * filling each one with its preset contents. Update repaints the two PGZ tubes every frame until
 * an "hp" entry appears in their containers. CXSY resets the shared state and reloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class chm_chu_063_S : MonoBehaviour
{
    public GameObject gmeShiJiPing_SR;
    public GameObject gmeShiJiPing_FT;
    public GameObject gmeShiGuanBC_1; //试管BC
    public GameObject gmeShiGuanPGZ_1; //试管 PGZ
    public GameObject gmeShiGuanSHS_1; //试管 SHS
    public GameObject gmeShiGuanQYHN_1; //试管 QYHN

    public GameObject gmeShiGuanBC_2; //试管BC
    public GameObject gmeShiGuanPGZ_2; //试管 PGZ
    public GameObject gmeShiGuanSHS_2; //试管 SHS
    public GameObject gmeShiGuanQYHN_2; //试管 QYHN

    /// <summary>
    /// Filled in Start by matching Lab3D.labObjs against the GameObject fields above. Update reads
    /// both PGZ entries, so both must be found.
    /// </summary>
    private LabObjectChem labShiJiPing_SR;
    private LabObjectChem labShiJiPing_FT;

    private LabObjectChem labShiGuanBC_1; //试管BC
    private LabObjectChem labShiGuanPGZ_1; //试管 PGZ
    private LabObjectChem labShiGuanSHS_1; //试管 SHS
    private LabObjectChem labShiGuanQYHN_1; //试管 QYHN

    private LabObjectChem labShiGuanBC_2; //试管BC
    private LabObjectChem labShiGuanPGZ_2; //试管 PGZ
    private LabObjectChem labShiGuanSHS_2; //试管 SHS
    private LabObjectChem labShiGuanQYHN_2; //试管 QYHN

    /// <summary>
    /// Renderers of the two PGZ tubes, whose material colour Update sets.
    /// </summary>
    public MeshRenderer pgz_1;
    public MeshRenderer pgz_2;
    // Use this for initialization
    void Start(){
        Lab3D.currentSceneName = "chm_chu_063_S";
        Lab3D.currentSceneTitleName = "指示剂的使用";
        Lab3D.currentSceneNotesName = "chm_chu_063_S_1";
        Lab3D.labScene.backGroundColor1 = new Color(80.0f / 255, 80.0f / 255, 80.0f / 255, 1);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.0f, 0.13f, -0.65f);
        Lab3D.titleNamePY = "石灰石";
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.initCamrea(GameObject.Find("Camera (eye)").GetComponent<Camera>(), 1);
        foreach (LabObject lo in Lab3D.labObjs)
        {
            // Each bottle gets 4 g of its substance and 40 ml of water, and its menu is disabled.
            if (lo.gmeObj == gmeShiJiPing_SR) { labShiJiPing_SR = lo as LabObjectChem; labShiJiPing_SR.chemContainer.AddYP_By_g("hp", 4); labShiJiPing_SR.chemContainer.AddYP_By_ml("h2o", 40); labShiJiPing_SR.isMenuEnable = false; }
            else if (lo.gmeObj == gmeShiJiPing_FT) { labShiJiPing_FT = lo as LabObjectChem; labShiJiPing_FT.chemContainer.AddYP_By_g("ph", 4); labShiJiPing_FT.chemContainer.AddYP_By_ml("h2o", 40); labShiJiPing_FT.isMenuEnable = false; }

            else if (lo.gmeObj == gmeShiGuanBC_1) { labShiGuanBC_1 = lo as LabObjectChem; labShiGuanBC_1.chemContainer.AddYP("contpho", 0.05f); labShiGuanBC_1.chemContainer.AddYP_By_ml("h2o", 10); labShiGuanBC_1.chemContainer.isHydrogenion = true; }
            else if (lo.gmeObj == gmeShiGuanPGZ_1) { labShiGuanPGZ_1 = lo as LabObjectChem; labShiGuanPGZ_1.chemContainer.AddYP_By_g("ypPGZ", 10); labShiGuanPGZ_1.chemContainer.AddYP("ypPGZ_2", 0.00121f); labShiGuanPGZ_1.chemContainer.AddYP("h", 1.65e-5f); labShiGuanPGZ_1.chemContainer.AddYP("oh", 1.081e-9f); labShiGuanPGZ_1.chemContainer.isHydrogenion = true; }
            else if (lo.gmeObj == gmeShiGuanQYHN_1) { labShiGuanQYHN_1 = lo as LabObjectChem; labShiGuanQYHN_1.chemContainer.AddYP("poenph", 0.2f); labShiGuanQYHN_1.chemContainer.AddYP_By_ml("h2o", 10); labShiGuanQYHN_1.chemContainer.isHydrogenion = true; }
            else if (lo.gmeObj == gmeShiGuanSHS_1) { labShiGuanSHS_1 = lo as LabObjectChem; labShiGuanSHS_1.chemContainer.AddYP("ypSHS", 0.1f); labShiGuanSHS_1.chemContainer.AddYP_By_ml("h2o", 10); labShiGuanSHS_1.chemContainer.isHydrogenion = true; }

            else if (lo.gmeObj == gmeShiGuanBC_2) { labShiGuanBC_2 = lo as LabObjectChem; labShiGuanBC_2.chemContainer.AddYP("contpho", 0.05f); labShiGuanBC_2.chemContainer.AddYP_By_ml("h2o", 10); labShiGuanBC_2.chemContainer.isHydrogenion = true; }
            else if (lo.gmeObj == gmeShiGuanPGZ_2) { labShiGuanPGZ_2 = lo as LabObjectChem; labShiGuanPGZ_2.chemContainer.AddYP_By_g("ypPGZ", 10); labShiGuanPGZ_2.chemContainer.AddYP("ypPGZ_2", 0.00121f); labShiGuanPGZ_2.chemContainer.AddYP("h", 1.65e-5f); labShiGuanPGZ_2.chemContainer.AddYP("oh", 1.081e-9f); labShiGuanPGZ_2.chemContainer.isHydrogenion = true; }
            else if (lo.gmeObj == gmeShiGuanQYHN_2) { labShiGuanQYHN_2 = lo as LabObjectChem; labShiGuanQYHN_2.chemContainer.AddYP("poenph", 0.2f); labShiGuanQYHN_2.chemContainer.AddYP_By_ml("h2o", 10); labShiGuanQYHN_2.chemContainer.isHydrogenion = true; }
            else if (lo.gmeObj == gmeShiGuanSHS_2) { labShiGuanSHS_2 = lo as LabObjectChem; labShiGuanSHS_2.chemContainer.AddYP("ypSHS", 0.1f); labShiGuanSHS_2.chemContainer.AddYP_By_ml("h2o", 10); labShiGuanSHS_2.chemContainer.isHydrogenion = true; }


            // This check sits outside the else-if chain, so it runs for every object: any object
            // whose name starts with chm_M_Block has its menu disabled.
            if (lo.gmeObj.name.StartsWith("chm_M_Block")) { lo.isMenuEnable = false; continue; }
        }

        // Leaves the shared mouse state at None once setup is done.
        Lab3D.mouseState = MouseState.None;
        
    }

    // Update is called once per frame
    void Update(){
        // A result of -1 means the tube has no "hp" entry. Until one appears, the colour is forced
        // each frame to a semi-transparent orange with alpha 0.44. Once "hp" has been added, this
        // line stops overwriting the colour.
        if(labShiGuanPGZ_1.chemContainer.GetYPIndex("hp") == -1)
        {
            pgz_1.material.color = new Color(0.859f, 0.576f, 0.08f, 0.44f);
        }
        // Same check for the second set's PGZ tube, made independently of the first.
        if (labShiGuanPGZ_2.chemContainer.GetYPIndex("hp") == -1)
        {
            pgz_2.material.color = new Color(0.859f, 0.576f, 0.08f, 0.44f);
        }
    }
    public void CXSY()
    {
        // Resets the shared Lab3D state before reloading this scene.
        Lab3D.Init1();
        SceneManager.LoadScene("chm_chu_063_S");
    }
}
