/*
 * Runs one chemistry lab scene. Awake loads the language strings for the active scene. Start then
 * sets up the camera and scene names, and walks Lab3D.labObjs to match each lab object to one of
 * the five assigned GameObjects. It caches each match as a LabObjectChem, hides some of its menu
 * entries and fills its container. Update restores the test tube's reaction speed once its vessel
 * shakes. CXSY restarts the experiment by resetting Lab3D and reloading the scene.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

public class chm_gao_104_S : MonoBehaviour
{

    public GameObject gmeShiGuan1;
    public GameObject gmeShiJiPing1;
    public GameObject gmeShiJiPingDiGuan1;
    public GameObject gmeShiJiPing2;
    public GameObject gmeShiJiPingDiGuan2;
    LabObjectChem labShiGuan1;
    LabObjectChem labShiJiPing1;
    LabObjectChem labShiJiPingDiGuan1;
    LabObjectChem labShiJiPing2;
    LabObjectChem labShiJiPingDiGuan2;



    /// <summary>
    /// Restart button; Start moves it and sets its label text.
    /// </summary>
    public GameObject buttonCXSY;  		// 重新实验

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake()
    {
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

    // Use this for initialization
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.01f, 0.21f, -0.47f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.01f, 0.19f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
        Lab3D.labScene.initCamrea(GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2522)).GetComponent<Camera>(), 1);

        Lab3D.currentSceneName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(72722);
        Lab3D.currentSceneTitleName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(131836);
        Lab3D.currentSceneNotesName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(131864);
        Lab3D.titleNamePY = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(131950);

        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0f);

        // Objects are matched by reference; any object matching none of the five is left
        // untouched. Update assumes labShiGuan1 is found here.
        foreach (LabObject item in Lab3D.labObjs)
        {
            if (item.gmeObj == gmeShiGuan1)
            {
                // Hides every menu entry except index 2.
                for (int i = 0; i < item.labMenu.iCount; i++)
                {
                    if (i != 2)
                    {
                        item.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                    }
                }
                labShiGuan1 = item as LabObjectChem;
                // Slows the test tube's reaction to a tenth, e.g. 1.0 becomes 0.1, until Update
                // sets it back to 1.
                labShiGuan1.chemContainer.fanYingSpeed *= 0.1f;
            }
            else if (item.gmeObj == gmeShiJiPing1)
            {
                // Keeps menu entries 0 and 1 and hides the rest.
                for (int i = 2; i < item.labMenu.iCount; i++)
                {
                    item.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiJiPing1 = item as LabObjectChem;
                // 50 ml of liquid plus two substances in a 1:4 ratio, 0.2 and 0.8.
                labShiJiPing1.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 50f);
                labShiJiPing1.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73680), 0.2f);
                labShiJiPing1.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(92386), 0.8f);
                labShiJiPing1.labRongQi.speedXiShuQD = 5f;
            }
            else if (item.gmeObj == gmeShiJiPingDiGuan1)
            {
                labShiJiPingDiGuan1 = item as LabObjectChem;
                // Per ml these amounts match the first bottle's: 0.008 / 2 = 0.004 = 0.2 / 50,
                // again in a 1:4 ratio.
                labShiJiPingDiGuan1.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(116274), 2f);
                labShiJiPingDiGuan1.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73680), 0.008f);
                labShiJiPingDiGuan1.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(92386), 0.032f);
            }
            else if (item.gmeObj == gmeShiJiPing2)
            {
                for (int i = 2; i < item.labMenu.iCount; i++)
                {
                    item.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiJiPing2 = item as LabObjectChem;
                labShiJiPing2.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(93170), 50f);
                // Same speedXiShuQD value as the first bottle.
                labShiJiPing2.labRongQi.speedXiShuQD = 5f;
            }
            else if (item.gmeObj == gmeShiJiPingDiGuan2)
            {
                labShiJiPingDiGuan2 = item as LabObjectChem;
                // Same substance as the second bottle, 2 ml instead of 50.
                labShiJiPingDiGuan2.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(93170), 2f);
            }
        }

        Lab3D.mouseState = MouseState.None;
        // The dictionary indexer throws if the key is absent, so this relies on the strings Awake
        // loaded.
        buttonCXSY.GetComponentInChildren<UnityEngine.UI.Text>().text = Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(107036)];
    }






    // Update is called once per frame
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        // Checked every frame, so the speed stays 1 while shaking. Only Start scales it down
        // again, when the scene reloads.
        if (labShiGuan1.labRongQi.isZhenDang)
        {
            labShiGuan1.chemContainer.fanYingSpeed = 1f;
        }
    }

   

    // 重新实验
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CXSY()
    {
        // Links are cleared and Lab3D reset before the reload, which runs Awake and Start again.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public chm_gao_104_S()
    {
        // The constructor runs before Awake.
        cH8IXcwQY4Peh2qpAn.xrUtBVoaXtCT6B0w6a.IqwLJibz1ymGb();
    }
}
