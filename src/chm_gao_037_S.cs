/*
 * Sets up one chemistry lab scene and tints a dish's liquid by pH. Awake loads the scene's
 * language table, which Start reads for the button label and the opening message. Start places the
 * camera and records the scene names. It then walks Lab3D.labObjs to bind each assigned GameObject
 * to its LabObjectChem, seeds containers with substances and caches the dish's liquid material.
 * LateUpdate depends on that cached dish and material, and CXSY reloads the scene whose name Start
 * recorded.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_037_S : MonoBehaviour
{

    public GameObject gmeLvZhi;
    public GameObject gmeZhengFaMin;
    public GameObject gmePeiYangMin;
    public GameObject gmeGuangKouPing;
    public GameObject gmeShiJiPing;
    private LabObjectChem labLvZhi;
    private LabObjectChem labZhengFaMin;
    private LabObjectChem labPeiYangMin;
    private LabObjectChem labGuangKouPing;
    private LabObjectChem labShiJiPing;

    private Material liquidMat;
    public GameObject buttonCXSY;

    void Awake()
    {
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.02f, 0.32f, -0.64f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.02f, 0.26f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(80 / 255f, 80 / 255f, 80 / 255f, 1);
        Lab3D.labScene.initCamrea(GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2522)).GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(68238);
        Lab3D.currentSceneTitleName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(115794);
        Lab3D.currentSceneNotesName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(115818);
        Lab3D.titleNamePY = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(115904);
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);

        // Only objects whose GameObject matches one of the five inspector fields are bound. A
        // field with no match leaves its LabObjectChem null.
        foreach (var item in Lab3D.labObjs)
        {
            if (item.gmeObj == gmeLvZhi)
            {
                labLvZhi = item as LabObjectChem;
                labLvZhi.isMenuEnable = false;
            }
            else if (item.gmeObj == gmeZhengFaMin)
            {
                labZhengFaMin = item as LabObjectChem;
                labZhengFaMin.isMenuEnable = false;
            }
            else if (item.gmeObj == gmePeiYangMin)
            {
                labPeiYangMin = item as LabObjectChem;
                labPeiYangMin.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 5);
                labPeiYangMin.isMenuEnable = false;
                // The liquid child's material is cached here for the colour change in LateUpdate.
                liquidMat = Lab3D.GetChildGameObjectByName(gmePeiYangMin, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916)).GetComponent<MeshRenderer>().material;
            }
            else if (item.gmeObj == gmeGuangKouPing)
            {
                labGuangKouPing = item as LabObjectChem;
                labGuangKouPing.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(109842), 0.4f);
                labGuangKouPing.isMenuEnable = false;
            }
            else if (item.gmeObj == gmeShiJiPing)
            {
                // Unlike the other four objects, this one keeps its menu enabled.
                labShiJiPing = item as LabObjectChem;
                labShiJiPing.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73646), 0.4f);
                labShiJiPing.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 50);
            }
        }
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(107036)];
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(106976)], Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(106906)]);

        Lab3D.mouseState = MouseState.None;
    }

    void LateUpdate()
    {
        // GetYPIndex returns -1 when the substance is absent. The tint therefore starts only once
        // the dish holds the substance that Start also added to the gmeShiJiPing container.
        if (labPeiYangMin.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73646)) != -1)
        {
            // Color.Lerp clamps its factor to 0..1. A pH of 7 or lower gives the pale colour, 10
            // or higher gives the dark purple one, and 8.5 gives the midpoint.
            liquidMat.color = Color.Lerp(new Color(180 / 255f, 198 / 255f, 204 / 255f, 50 / 255f), new Color(150 / 255f, 0 / 255f, 115 / 255f, 140 / 255f), (labPeiYangMin.chemContainer.GetPH() - 7) / 3);
        }
    }
    public void CXSY()
    {
        // Links are cleared and Lab3D is reinitialised before the reload, so the new scene starts
        // from Lab3D's reset state.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
