/*
 * Sets up a lab scene that compares how metals react with acids. Start records the scene name,
 * title and notes, sets up the camera, and matches Lab3D.labObjs against the inspector
 * GameObjects. Four tubes get 0.2 of a metal, three with their own fanYingSpeed, and two bottles
 * get acid solutions. Update relies on those references: each frame it resets the fill heights and
 * turns the label on each tube and bottle through BiaoQian_Rotate. CXSY resets Lab3D and reloads
 * the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class chm_chu_049 : MonoBehaviour
{
    public GameObject gmeShiGuanMg, gmeShiGuanZn, gmeShiGuanFe, gmeShiGuanCu;
    public GameObject gmeShiJipingHcl, gmeShiJiPingH2SO4, gmeMuTiao, gmeLiantong;

    private LabObjectChem LabShiGuanMg, LabShiGuanZn, LabShiGuanFe, LabShiGuanCu, LabShiJiPingHCl, LabShiJiPingH2SO4, LabLiangTong;
    // Start is called before the first frame update
    void Start()
    {
        Lab3D.currentSceneName = "chm_chu_049";
        Lab3D.currentSceneTitleName = "金属活动性顺序";
        Lab3D.currentSceneNotesName = "结论：锌比铁活泼。铜与酸不反应，比氢不活泼。";
        //Start of init --------------

        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1.0f);
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);
        Lab3D.labScene.initCamrea(GameObject.Find("Camera").GetComponent<Camera>(), 1);
        Lab3D.titleNamePY = "Cu,Cu,Cu,pro,铜反应,电解精炼铜,铜短路,Cu,Cu,Cu,CuO,a,铜与浓硫酸,Cu,Cu,Cu,NaCl,食盐,金属活动性,Fe,Fe,Fe,H2,氢气,Zn,Zn,Zn,Mg,Mg,Mg";
        Lab3D.labScene.initfieldOfView1 = 60f;

        //init
        foreach (LabObject obj in Lab3D.labObjs)
        {
            // The matching is split into separate if groups, so an object that matched one group
            // is still tested against the next; this makes no difference as long as the inspector
            // GameObjects are distinct.
            if (obj.gmeObj == gmeShiGuanMg)
            {

                LabShiGuanMg = obj as LabObjectChem;
                LabShiGuanMg.chemContainer.AddYP("Mg", 0.2f);
                // Speeds fall from Mg 1 to Zn 0.6 to Fe 0.1; the Cu tube is never given one and
                // keeps the container's default.
                LabShiGuanMg.chemContainer.fanYingSpeed = 1f;
            }
            if (obj.gmeObj == gmeShiGuanZn)
            {
                LabShiGuanZn = obj as LabObjectChem;
                LabShiGuanZn.chemContainer.AddYP("Zn", 0.2f);
                LabShiGuanZn.chemContainer.fanYingSpeed = 0.6f;

            }
            else if (obj.gmeObj == gmeShiGuanFe)
            {
                LabShiGuanFe = obj as LabObjectChem;
                LabShiGuanFe.chemContainer.AddYP("Fe", 0.2f);
                LabShiGuanFe.chemContainer.fanYingSpeed = 0.1f;


            }
            else if (obj.gmeObj == gmeShiGuanCu)
            {
                LabShiGuanCu = obj as LabObjectChem;
                LabShiGuanCu.chemContainer.AddYP("Cu", 0.2f);


            }
            if (obj.gmeObj == gmeShiJipingHcl)
            {

                LabShiJiPingHCl = obj as LabObjectChem;
                // Both bottles get speedXiShuQD 2.
                LabShiJiPingHCl.labRongQi.speedXiShuQD = 2;
                LabShiJiPingHCl.chemContainer.AddYP("H2O", 2f);
                LabShiJiPingHCl.chemContainer.AddYP("HCl", 0.568f);


            }
            else if (obj.gmeObj == gmeShiJiPingH2SO4)
            {
                LabShiJiPingH2SO4 = obj as LabObjectChem;
                LabShiJiPingH2SO4.labRongQi.speedXiShuQD = 2;
                LabShiJiPingH2SO4.chemContainer.AddYP_By_g("H2O", 56);
                LabShiJiPingH2SO4.chemContainer.AddYP_By_g("浓硫酸", 24);
            }
            if (obj.gmeObj == gmeLiantong)
            {
                // Only the reference is kept here; the graduated cylinder is given no contents,
                // only the per-frame height in Update.
                LabLiangTong = obj as LabObjectChem;
            }
        }

    }

    // Update is called once per frame
    void Update()
    {
        LabShiGuanMg.labRongQi.maxHeightQD = 0.1633338f;
        LabShiGuanZn.labRongQi.maxHeightQD = 0.1633338f;
        LabShiGuanFe.labRongQi.maxHeightQD = 0.1633338f;
        LabShiGuanCu.labRongQi.maxHeightQD = 0.1633338f;
        // The cylinder uses its own height limit, smaller than the tubes' 0.1633338.
        LabLiangTong.labRongQi.maxHeightQD = 0.1125071f;

        // Each call works on its own object, so the order of these calls does not matter; the
        // cylinder gets no label handling.
        BiaoQian_Rotate(LabShiGuanFe, gmeShiGuanFe);
        BiaoQian_Rotate(LabShiGuanMg, gmeShiGuanMg);
        BiaoQian_Rotate(LabShiJiPingH2SO4, gmeShiJiPingH2SO4);
        BiaoQian_Rotate(LabShiJiPingHCl, gmeShiJipingHcl);
        BiaoQian_Rotate(LabShiGuanCu, gmeShiGuanCu);
        BiaoQian_Rotate(LabShiGuanZn, gmeShiGuanZn);
    }
    public void CXSY()
    {
        Lab3D.Init1();
        SceneManager.LoadScene("chm_chu_049");
    }
    /// <summary>
    /// Turns the object's BiaoQian child to 270° on y while isTalmeRel holds, and back to 0°
    /// otherwise. The child is looked up by name prefix on every call, six times a frame, and is
    /// not checked for null.
    /// </summary>
    private void BiaoQian_Rotate(LabObjectChem Labobj, GameObject gmeobject)
    {
        if (Labobj.labRongQi.isTalmeRel)
        {
            Lab3D.GetChildGameObjectStartsWith(gmeobject, "BiaoQian").transform.localEulerAngles = new Vector3(0, 270, 0);
        }
        else
        {
            Lab3D.GetChildGameObjectStartsWith(gmeobject, "BiaoQian").transform.localEulerAngles = new Vector3(0, 0, 0);
        }

    }
}
