/*
 * Sets up a Unity lab scene and drives a heat effect in one container. Awake loads the scene's
 * language table, and Start then reads that table for the button label. Start finds the Lab3D
 * objects by their GameObjects, fills two containers, and configures the camera and scene
 * metadata. Update raises labShiGuan's wendu as one substance amount grows, then lets it fall
 * after ten seconds without growth. CXSY rebuilds the scene by reloading it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class chm_gao_041_S : MonoBehaviour
{
    /// <summary>
    /// Assigned in the Inspector, then matched by reference in Start against each entry in
    /// Lab3D.labObjs.
    /// </summary>
    public GameObject gmeShiJiPing;
    public GameObject gmeShiJiPingDiGuan;
    public GameObject gmeAl;
    public GameObject gmeShiGuan;
    public GameObject gmeWenDuJi;

    LabObjectChem labShiJiPing;
    LabObjectChem labShiJiPingDiGuan;
    LabObjectChem labAl;
    LabObjectChem labShiGuan;
    LabObject labWenDuJi;

    ParticleSystem psQiPaoAl;


    public GameObject buttonCXSY;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Awake()
    {
        // Runs before Start, so languagesDic is filled by the time Start reads it at the end.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Start()
    {
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.02f, 0.17f, 0);
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.02f, 0.19f, -0.47f);

        foreach (var item in Lab3D.labObjs)
        {
            if (item.gmeObj == gmeShiJiPing)
            {
                // The as cast gives null if the matched object is not a LabObjectChem.
                labShiJiPing = item as LabObjectChem;

                labShiJiPing.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 50);
                labShiJiPing.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(82120), 0.3f);
                labShiJiPing.labRongQi.speedXiShuQD = 1f;
            }
            else if (item.gmeObj == gmeShiJiPingDiGuan)
            {
                labShiJiPingDiGuan = item as LabObjectChem;

                labShiJiPingDiGuan.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 2);
                labShiJiPingDiGuan.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(82120), 0.012f);
            }
            else if (item.gmeObj == gmeAl)
            {
                labAl = item as LabObjectChem;
                psQiPaoAl = gmeAl.GetComponentInChildren<ParticleSystem>();
            }
            else if (item.gmeObj == gmeShiGuan)
            {
                labShiGuan = item as LabObjectChem;

                labShiGuan.isMenuEnable = false;
            }
            else if (item.gmeObj == gmeWenDuJi)
            {
                labWenDuJi = item;

                labWenDuJi.isMenuEnable = false;
            }
        }
        Lab3D.mouseState = MouseState.None;

        Lab3D.labScene.initfieldOfView1 = 60;

        // CXSY reloads this name, so the reload returns to this scene.
        Lab3D.currentSceneName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(22544);

        Lab3D.titleNamePY = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(117376);

        Lab3D.currentSceneTitleName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(117264);
        Lab3D.currentSceneNotesName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(117290);

        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);
        Lab3D.labScene.initCamrea(GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2522)).GetComponent<Camera>(), 1);

        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(107036)];
    }

    /// <summary>
    /// The highest yp_mol[index] value seen so far; it never decreases.
    /// </summary>
    private float maxAlCl3;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Update()
    {
        // The index is looked up once, and that frame does no heating; if GetYPIndex keeps
        // returning -1, the lookup repeats every frame.
        if (index == -1)
        {
            index = labShiGuan.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(117402));
            return;
        }

        if (timer < 10)
        {
            // yp_mol[index] - maxAlCl3 is the rise since the last maximum, because maxAlCl3 is
            // updated after this line. For example, max 0.001 and current 0.0012 add 0.6 to wendu.
            // A value below the max subtracts.
            labShiGuan.chemContainer.wendu += (labShiGuan.chemContainer.yp_mol[index] - maxAlCl3) * 3000;
        }
        else
        {
            if (labShiGuan.chemContainer.wendu > 20)
            {
                // Decay of 0.3 per second begins only after ten seconds without a new maximum and
                // stops once wendu is at or below 20.
                labShiGuan.chemContainer.wendu -= 0.3f * Time.deltaTime;
            }
        }

        if (maxAlCl3 < labShiGuan.chemContainer.yp_mol[index])
        {
            maxAlCl3 = labShiGuan.chemContainer.yp_mol[index];

            timer = 0;
        }
        else
        {
            timer += Time.deltaTime;
        }
    }

    /// <summary>
    /// -1 means the substance index has not been looked up yet.
    /// </summary>
    int index = -1;

    /// <summary>
    /// Seconds since maxAlCl3 last rose; a new maximum resets it to 0.
    /// </summary>
    float timer;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void CXSY()
    {
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
