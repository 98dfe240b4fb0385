/*
 * Sets up a lab scene with seven seeded containers and moves two sets of scene objects through a
 * timed sequence driven by button calls. Start configures the camera and scene names, seeds the
 * matched containers, turns off every lab object's menu and caches the "Liquid" renderers of two
 * containers. Update sets the color of one liquid every frame. QuTouFa places the touFa objects
 * and hides its own button, and YanChi shows the laTouFa button one second later. LaShen then
 * swaps each touFa for its touFa_2 counterpart and hides that button. CXSY resets Lab3D and
 * reloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_chu_075_S : MonoBehaviour
{
    public GameObject gmeXFJ;
    public GameObject gmeHFS;
    public GameObject gmeHCl;
    public GameObject gmeCu;
    public GameObject gmeH2O;
    public GameObject gmeNa2CO3;
    public GameObject gmeNaOH;

    LabObjectChem labXFJ;
    LabObjectChem labHFS;
    LabObjectChem labHCl;
    LabObjectChem labCu;
    LabObjectChem labH2O;
    LabObjectChem labNa2CO3;
    LabObjectChem labNaOH;

    public GameObject[] touFa;
    public GameObject[] touFa_2;
    public GameObject quToufa;
    public GameObject laTouFa;
    public Transform[] pos;
    MeshRenderer xfj;
    MeshRenderer hfs;

    // Start is called before the first frame update
    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0f);//场景初始位置
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);
        Lab3D.labScene.initCamrea(GameObject.Find("Camera (eye)@Gongtu").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = "Science_Chemistry_NewYanChiShenShiYan";
        Lab3D.currentSceneTitleName = "氢氧化铜的生成及转化";
        Lab3D.currentSceneNotesName = "Science_Chemistry_NewYanChiShenShiYan_notes";
        Lab3D.titleNamePY = "氢氧化铜的生成及转化";
        // Matching uses an else-if chain, so each lab object seeds at most one container.
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeXFJ)
            {
                labXFJ = labObj as LabObjectChem;
                labXFJ.chemContainer.AddYP(Lab3D.dH2O, 2f);
                labXFJ.chemContainer.AddYP(Lab3D.dFuChenDian, 3e-07f);
                labXFJ.chemContainer.AddYP(Lab3D.dJiXingPongTuan, 1e-10f);
                labXFJ.isMenuEnable = false;
            }
            else if (labObj.gmeObj == gmeHFS)
            {
                labHFS = labObj as LabObjectChem;
                labHFS.chemContainer.AddYP(Lab3D.dH2O, 2f);
                labHFS.chemContainer.AddYP(Lab3D.dJiXingPongTuan, 3e-07f);
                labHFS.chemContainer.AddYP(Lab3D.dFuChenDian, 1e-10f);
                labHFS.isMenuEnable = false;
            }
            else if (labObj.gmeObj == gmeHCl)
            {
                labHCl = labObj as LabObjectChem;
                // 100 * 0.001f evaluates to 0.1f, the amount passed for "HCl".
                labHCl.chemContainer.AddYP("HCl", 100 * 0.001f);
                labHCl.chemContainer.AddYP(Lab3D.dH2O, 0.5f);
            }
            else if (labObj.gmeObj == gmeCu)
            {
                labCu = labObj as LabObjectChem;
                labCu.chemContainer.AddYP("Cu", 0.001f);
                labCu.chemContainer.AddYP(Lab3D.dH2O, 0.5f);
            }
            else if (labObj.gmeObj == gmeH2O)
            {
                labH2O = labObj as LabObjectChem;
                labH2O.chemContainer.AddYP(Lab3D.dH2O, 0.5f);
            }
            else if (labObj.gmeObj == gmeNa2CO3)
            {
                labNa2CO3 = labObj as LabObjectChem;
                labNa2CO3.chemContainer.AddYP(Lab3D.dFuChenDian, 0.000001f);
                labNa2CO3.chemContainer.AddYP(Lab3D.dH2O, 0.5f);
            }
            else if (labObj.gmeObj == gmeNaOH)
            {
                labNaOH = labObj as LabObjectChem;
                labNaOH.chemContainer.AddYP(Lab3D.dJiXingPongTuan, 0.0001f);
                labNaOH.chemContainer.AddYP(Lab3D.dH2O, 0.5f);
            }

            // This check sits outside the else-if chain, so it runs for every lab object, matched
            // or not.
            if (labObj.isMenuEnable)
            {
                labObj.isMenuEnable = false;
            }
        }

        Lab3D.mouseState = MouseState.None;
        // Both gmeXFJ and gmeHFS need a child named "Liquid" with a MeshRenderer, which Update and
        // other code depend on.
        xfj = Lab3D.GetChildGameObjectByName(gmeXFJ, "Liquid").GetComponent<MeshRenderer>();
        hfs = Lab3D.GetChildGameObjectByName(gmeHFS, "Liquid").GetComponent<MeshRenderer>();
    }

    private void Update()
    {
        // Setting the color every frame overwrites any other change to this liquid's color before
        // it is drawn.
        hfs.material.color = new Color(0.84f, 0.816f, 0.46f, 0.2f);
    }

    /// <summary>
    /// Index i pairs touFa[i] with pos[i], so pos needs at least touFa.Length entries. Each object
    /// is moved to its spot, detached from its parent so it keeps a world position, and turned 90
    /// degrees on X.
    /// </summary>
    public void QuTouFa()
    {
        for (int i = 0; i < touFa.Length; i++)
        {
            touFa[i].transform.position = pos[i].position;
            touFa[i].transform.SetParent(null);
            touFa[i].transform.eulerAngles = new Vector3(90, 0, 0);
        }
        quToufa.SetActive(false);
        // Invoke finds YanChi by its string name, so renaming that method stops the call. The 1f
        // is a delay in seconds.
        Invoke("YanChi",1f);
    }

    /// <summary>
    /// Each touFa_2[i] takes the position of touFa[i], so touFa must be at least as long as
    /// touFa_2. Each replaced touFa object is then destroyed. The laTouFa button that calls this is
    /// only shown by YanChi, which runs after QuTouFa.
    /// </summary>
    public void LaShen()
    {
        for (int i = 0; i < touFa_2.Length; i++)
        {
            touFa_2[i].transform.position = touFa[i].transform.position;
            touFa_2[i].SetActive(true);
            // Indexes 0 and 1 get the same rotation, and any later index keeps its own rotation.
            if (i == 0)
            {
                touFa_2[i].transform.eulerAngles = new Vector3(90, 0, 0);
            }
            else if (i == 1)
            {
                touFa_2[i].transform.eulerAngles = new Vector3(90, 0, 0);
            }
            Destroy(touFa[i]);
        }
        laTouFa.SetActive(false);
    }

    private void YanChi()
    {
        // Runs one second after QuTouFa and shows the button that leads to LaShen.
        laTouFa.SetActive(true);
    }

    private void DeleteTouFa()
    {
        // Destroys every object in touFa_2.
        for (int i = 0; i < touFa_2.Length; i++)
        {
            Destroy(touFa_2[i]);
        }
    }
    public void CXSY()
    {
        // Linked objects are removed and Lab3D.Init1 runs before the scene loads again, and Start
        // then seeds the containers again.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene("Science_Chemistry_NewYanChiShenShiYan");
    }
}
