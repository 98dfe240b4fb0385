/*
 * Sets up one chemistry lab scene and then tints a tube's liquid by how much C6H2Br3OH that tube
 * holds. Awake loads the language table for the active scene, and Start later reads a button label
 * from it. Start also sets the camera and notes paths, fills four containers, and hides most of
 * the tube's menu. Update finds the tube's index for C6H2Br3OH, and LateUpdate uses it to set the
 * colour. CXSY reloads the scene path that Start stored.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_106_S : MonoBehaviour
{
    public GameObject gmeShiJiPing;
    public GameObject gmeShiJiPingDiGuan;
    public GameObject gmeShiJiPing2;
    public GameObject gmeShiJiPingDiGuan2;
    public GameObject gmeShiGuan;

    LabObjectChem labShiJiPing;
    LabObjectChem labShiJiPingDiGuan;
    LabObjectChem labShiJiPing2;
    LabObjectChem labShiJiPingDiGuan2;
    LabObjectChem labShiGuan;

    Material material;

    int state;
    public GameObject buttonCXSY;

    /// <summary>
    /// Stays -1 until Update finds the index, and LateUpdate does nothing while it is -1.
    /// </summary>
    int indexC6H2Br3OH = -1;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Awake()
    {
        Scene scene = SceneManager.GetActiveScene();
        Lab3D.LoadLanguages(scene.name);
        Lab3D.environmentQiTi = "CO2";
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Start()
    {

        Lab3D.labScene.backGroundColor1 = new Color(80f / 255f, 80f / 255f, 80f / 255f);

        Lab3D.currentSceneName = @"SceneLab/Lab_401_4/Scenes/Lab_401_4";
        Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.22f, -0.53f);
        // This lookup needs the language table that Awake loaded, which Unity loads before any
        // Start runs.
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["Button_YZSYNotes"];

        Lab3D.labScene.initLookAtPosition1 = new Vector3(0f, 0.2f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.initCamrea(GameObject.Find("Camrea1").GetComponent<Camera>(), 1);
        foreach (LabObject v in Lab3D.labObjs)
        {

            if (v.gmeObj == gmeShiJiPing)
            {

                labShiJiPing = v as LabObjectChem;
                // Each dropper holds the same ratio as its bottle: 0.2 per 50 ml and 0.008 per 2
                // ml are both 0.004 per ml.
                labShiJiPing.chemContainer.AddYP_By_ml("H2O",50);
                labShiJiPing.chemContainer.AddYP("C6H2Br3OH", 0.2f);
                continue;
            }

            if (v.gmeObj == gmeShiJiPingDiGuan)
            {

                labShiJiPingDiGuan = v as LabObjectChem;
                labShiJiPingDiGuan.chemContainer.AddYP_By_ml("H2O", 2);
                labShiJiPingDiGuan.chemContainer.AddYP("C6H2Br3OH", 0.008f);

                continue;
            }
            if (v.gmeObj == gmeShiJiPing2)
            {
                labShiJiPing2 = v as LabObjectChem;


                labShiJiPing2.chemContainer.AddYP_By_ml("H2O", 50);
                // Likewise 0.01 per 50 ml and 0.0004 per 2 ml are both 0.0002 per ml.
                labShiJiPing2.chemContainer.AddYP("C6H2Br3OH", 0.01f);
                continue;

            }

            if (v.gmeObj == gmeShiJiPingDiGuan2)
            {
                labShiJiPingDiGuan2 = v as LabObjectChem;

                labShiJiPingDiGuan2.chemContainer.AddYP_By_ml("H2O", 2);
                labShiJiPingDiGuan2.chemContainer.AddYP("C6H2Br3OH", 0.0004f);
                continue;
            }

            if (v.gmeObj == gmeShiGuan)
            {

                for (int i = 0; i < v.labMenu.iCount; i++)
                {

                    // Entry 2 is the only menu entry left in its current state; every other entry
                    // is set to Hide.
                    if (i == 2)
                    {
                        continue;
                    }

                    v.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;

                }

                labShiGuan = v as LabObjectChem;
                // This material is the one LateUpdate recolours.
                material = Lab3D.GetChildGameObjectByName(gmeShiGuan, "1.5-2.5YeTiYaLi+YeTiBoLi").GetComponent<MeshRenderer>().material;
                continue;
            }

        }

        Lab3D.mouseState = MouseState.None;


        Lab3D.currentSceneNotesName = @"SceneLab/Lab_401_4/Notes/Lab_401_4_Notes";
        Lab3D.currentSceneTitleName = @"SceneLab/Lab_401_4/Titles/Lab_401_4_Title";
        Lab3D.titleNamePY = @"芙也";




        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0f);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void LateUpdate()
    {
        if(indexC6H2Br3OH != -1)
        {
            // Color.Lerp clamps t to the range 0 to 1, so 0.0001 mol or more gives the full white
            // colour with alpha 200/255. For example, 0.00005 mol gives t = 0.5, which is halfway
            // between the two colours.
            material.color = Color.Lerp(new Color(180f / 255f, 198f / 255f, 204f / 255f, 50f / 255f), new Color(1f, 1f, 1f, 200f / 255f), (labShiGuan.chemContainer.yp_mol[indexC6H2Br3OH] / 0.0001f));
        }

    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Update()
    {
        // The lookup runs again each frame while the stored index is still -1.
        if (indexC6H2Br3OH == -1)
            indexC6H2Br3OH = labShiGuan.chemContainer.GetYPIndex("C6H2Br3OH");

    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void CXSY()
    {
        // The links are cleared and the shared state is reset before the scene at the path set in
        // Start is loaded again.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
