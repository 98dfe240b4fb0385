/*
 * Sets up a lab scene with four bottles and four pH objects. Start applies the same camera preset
 * and scene names, then matches Lab3D.labObjs entries by reference. Each bottle gets a shared base
 * reagent plus its own second reagent, and all eight objects have their menus disabled. CXSY
 * clears links, reinitialises Lab3D and loads a different scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;//- 重载场景的一个空间

public class chm_chu_073_S : MonoBehaviour
{
    public GameObject gmeXiKouPing_1;
    public GameObject gmeXiKouPing_2;
    public GameObject gmeXiKouPing_3;
    public GameObject gmeXiKouPing_4;
    private LabObjectChem labXiKouPing_1;
    private LabObjectChem labXiKouPing_2;
    private LabObjectChem labXiKouPing_3;
    private LabObjectChem labXiKouPing_4;

    public GameObject gmePH_1;
    public GameObject gmePH_2;
    public GameObject gmePH_3;
    public GameObject gmePH_4;

    private LabObjectChem labPH_1;
    private LabObjectChem labPH_2;
    private LabObjectChem labPH_3;
    private LabObjectChem labPH_4;



    private float timeForJiShi;
    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
        Lab3D.labScene.initCamrea(GameObject.Find("Main Camera").GetComponent<Camera>(), 1);


        Lab3D.currentSceneName = "chm_zhu_help_S";
        Lab3D.currentSceneTitleName = "chm_zhu_help_S";
        Lab3D.currentSceneNotesName = "chm_zhu_help_S";
        Lab3D.titleNamePY = "chu73";

        ////要在所有对象实例化好之后才执行
        foreach (LabObject obj in Lab3D.labObjs)
        {
            // These are separate if statements rather than an else-if chain, so every entry is
            // tested against all eight references. A GameObject assigned to two fields would be
            // set up by each matching block.
            if (obj.gmeObj == gmeXiKouPing_1)
            {
                labXiKouPing_1 = obj as LabObjectChem;
                // Each bottle gets 2.5 of the same first reagent and 0.2 of its own second
                // reagent, so the four bottles differ only in that second reagent.
                labXiKouPing_1.chemContainer.AddYP("稀硫酸", 2.5f);
                labXiKouPing_1.chemContainer.AddYP("葡萄糖", 0.2f);
                labXiKouPing_1.isMenuEnable = false;

            }
            if (obj.gmeObj == gmeXiKouPing_2)
            {
                labXiKouPing_2 = obj as LabObjectChem;
                labXiKouPing_2.chemContainer.AddYP("稀硫酸", 2.5f);
                labXiKouPing_2.chemContainer.AddYP("葡萄糖酸", 0.2f);
                labXiKouPing_2.isMenuEnable = false;

            }
            if (obj.gmeObj == gmeXiKouPing_3)
            {
                labXiKouPing_3 = obj as LabObjectChem;
                labXiKouPing_3.chemContainer.AddYP("稀硫酸", 2.5f);
                labXiKouPing_3.chemContainer.AddYP("浓硫酸", 0.2f);
                labXiKouPing_3.isMenuEnable = false;

            }
            if (obj.gmeObj == gmeXiKouPing_4)
            {
                labXiKouPing_4 = obj as LabObjectChem;
                labXiKouPing_4.chemContainer.AddYP("稀硫酸", 2.5f);
                labXiKouPing_4.chemContainer.AddYP("NaBr", 0.2f);
                labXiKouPing_4.isMenuEnable = false;

            }
            // The pH objects only have their menus disabled; they get no reagent.
            if (obj.gmeObj == gmePH_1)
            {
                labPH_1 = obj as LabObjectChem;
                labPH_1.isMenuEnable = false;
            }
            if (obj.gmeObj == gmePH_2)
            {
                labPH_2 = obj as LabObjectChem;
                labPH_2.isMenuEnable = false;

            }
            if (obj.gmeObj == gmePH_3)
            {
                labPH_3 = obj as LabObjectChem;
                labPH_3.isMenuEnable = false;
            }
            if (obj.gmeObj == gmePH_4)
            {
                labPH_4 = obj as LabObjectChem;
                labPH_4.isMenuEnable = false;
            }


        }
    }


    void Update()
    {

    }
    /// <summary>
    /// Here Init1 runs before LoadScene, and the scene loaded is not the currentSceneName set in
    /// Start.
    /// </summary>
    public void CXSY()
    {
        //- 清理场景中的对象及绑定
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene("SuperLabSimulator VR_test_new");
    }
}
