/*
 * Sets up a lab scene and fills six lab objects with their starting substances. Start first writes
 * the camera settings and the scene names into the shared Lab3D state. It then walks
 * Lab3D.labObjs, matches each entry to one of the GameObjects set in the inspector, seeds its
 * chemContainer and turns off its menu. Update checks the plate container every frame and recolors
 * the pgz renderer once "Mg" is gone. CXSY resets Lab3D and reloads this same scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_chu_074_S : MonoBehaviour
{
    public GameObject gmeBC;
    public GameObject gmePGZ;
    public GameObject gmeSHS;
    public GameObject gmeFeiZao;
    public GameObject gmeMilk;
    public GameObject gmeEgg;

    LabObjectChem labBC;
    LabObjectChem labPGZ;
    LabObjectChem labSHS;
    LabObjectChem labFeiZao;
    LabObjectChem labMilk;
    LabObjectChem labEgg;

    public MeshRenderer pgz;

    public MeshRenderer gmeMileLiquidMesh;

    // Start is called before the first frame update
    void Start()
    {
        // The camera values are stored on Lab3D.labScene before initCamrea runs. GameObject.Find
        // needs a scene object with exactly this name, or GetComponent is called on null.
        Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0f);//场景初始位置
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);
        Lab3D.labScene.initCamrea(GameObject.Find("Camera (eye)@Gongtu").GetComponent<Camera>(), 1);
        // CXSY reloads the scene by this same name.
        Lab3D.currentSceneName = "Science_Chemistry_NewMgAndO2";
        Lab3D.currentSceneTitleName = "镁和氧气的反应";
        Lab3D.currentSceneNotesName = "Science_Chemistry_NewMgAndO2_notes";
        Lab3D.titleNamePY = "镁和氧气的反应";

        // Each lab object is tested against the inspector fields in else-if order, so an object
        // fills at most one lab field. A field with no matching object stays null.
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeBC)
            {
                labBC = labObj as LabObjectChem;
                labBC.chemContainer.AddYP("Cu", 0.15f);
                labBC.chemContainer.AddYP_By_ml(Lab3D.dH2O, 50);
                labBC.isMenuEnable = false;
            }
            else if (labObj.gmeObj == gmePGZ)
            {
                labPGZ = labObj as LabObjectChem;
                labPGZ.chemContainer.AddYP("Mg", 0.00521f);
                labPGZ.chemContainer.AddYP_By_g(Lab3D.dO2, 50);
                labPGZ.chemContainer.AddYP(Lab3D.dFuChenDian, 5.65e-05f);
                labPGZ.chemContainer.AddYP(Lab3D.dJiXingPongTuan, 5.081e-09f);
                labPGZ.isMenuEnable = false;
            }
            else if (labObj.gmeObj == gmeFeiZao)
            {
                labFeiZao = labObj as LabObjectChem;
                labFeiZao.chemContainer.AddYP("MgOH", 0.03f);
                labFeiZao.chemContainer.AddYP_By_ml(Lab3D.dH2O, 50);
                labFeiZao.chemContainer.AddYP(Lab3D.dFuChenDian, 1e-11f);
                labFeiZao.chemContainer.AddYP(Lab3D.dJiXingPongTuan, 8e-08f);
                labFeiZao.isMenuEnable = false;
            }
            else if (labObj.gmeObj == gmeSHS)
            {
                labSHS = labObj as LabObjectChem;
                labSHS.chemContainer.AddYP(Lab3D.dH2O, 0.2f);
                labSHS.chemContainer.AddYP_By_ml(Lab3D.dH2O, 50);
                labSHS.isMenuEnable = false;
            }
            else if (labObj.gmeObj == gmeMilk)
            {
                labMilk = labObj as LabObjectChem;
                labMilk.chemContainer.AddYP("MgOH", 0.5f);
                labMilk.isMenuEnable = false;
            }
            else if (labObj.gmeObj == gmeEgg)
            {
                labEgg = labObj as LabObjectChem;
                labEgg.chemContainer.AddYP_By_g(Lab3D.dMgOs, 40);
                labEgg.isMenuEnable = false;
            }
        }
    }

    /// <summary>
    /// Runs every frame. When GetYPIndex returns -1 because no "Mg" entry is left, the plate
    /// renderer is set to a translucent amber with alpha 0.44. This repeats on every frame while
    /// the entry stays absent.
    /// </summary>
    private void Update()
    {
        if (labPGZ.chemContainer.GetYPIndex("Mg") == -1)
        {
            // Unity's material property gives this renderer its own material instance, so the
            // color change affects only pgz.
            pgz.material.color = new Color(0.859f, 0.576f, 0.08f, 0.44f);
        }
    }

    public void CXSY()
    {
        // Linked objects are removed and Lab3D.Init1 runs before the reload. Start then seeds the
        // containers again when the scene opens.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene("Science_Chemistry_NewMgAndO2");
    }

}
