/*
 * Sets up and runs one chemistry scene. Start configures the camera and titles, finds the three
 * lab objects by their GameObjects and fills their containers with reagents. LateUpdate then turns
 * the test tube's contents into visuals each frame: the amount of one substance sets the number of
 * precipitate particles and how opaque the liquid looks. Heating above 60 while another substance
 * is present turns the particles yellow and rising and fades the liquid. CXSY restarts the scene.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using vJiGl01UUJfXfNWas3;

public class chm_gao_063_S : MonoBehaviour
{

    public GameObject gmeShiJiPing;
    public GameObject gmeShiJiPingDiGuan;
    public GameObject gmeShiGuan;

    LabObjectChem labShiJiPing;
    LabObjectChem labShiJiPingDiGuan;
    LabObjectChem labShiGuan;

    ParticleSystem psChenDian;//沉淀
    ParticleSystem psShiGuanChenDianTypeA;//试管沉淀A类
    ParticleSystem.MainModule main_ShiGuan2;

    Material liquidMaterial;

    int state;
    public GameObject buttonCXSY;

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake()
    {
        // Awake runs before Start, which reads Lab3D.languagesDic for the button label.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);

    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    IEnumerator ChangeViewPos()
    {
        // Only waits 0.1 s and ends.
        yield return new WaitForSeconds(0.1f);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.03f, 0.25f, -0.49f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.03f, 0.2f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);
        Lab3D.labScene.initCamrea(GameObject.Find(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2522)).GetComponent<Camera>(), 1);

        Lab3D.currentSceneName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(70474);
        Lab3D.currentSceneTitleName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(122924);
        Lab3D.currentSceneNotesName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(122952);
        Lab3D.titleNamePY = DyyVDbaRvM1YfIq9il.KX0HrYNeb(123038);
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);

        // Each lab object is matched by reference to one of the three public GameObjects and cast
        // with as, so a non-LabObjectChem match leaves the field null.
        foreach (var item in Lab3D.labObjs)
        {

            if (item.gmeObj == gmeShiJiPing)
            {
                labShiJiPing = item as LabObjectChem;
                labShiJiPing.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 50);
                labShiJiPing.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(107466), 0.1f);
            }
            else if (item.gmeObj == gmeShiJiPingDiGuan)
            {
                labShiJiPingDiGuan = item as LabObjectChem;
                labShiJiPingDiGuan.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 2);
                labShiJiPingDiGuan.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(107466), 4f / 1000f);
            }
            else if (item.gmeObj == gmeShiGuan)
            {
                // Hides every menu item of the tube except index 2.
                for (int i = 0; i < item.labMenu.iCount; i++)
                {
                    if (i == 2)
                    {
                        continue;
                    }
                    item.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;//-1关闭菜单选项内容
                }
                labShiGuan = item as LabObjectChem;
                labShiGuan.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 5);
                labShiGuan.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(122888), 4f / 1000f);
                psChenDian = Lab3D.GetChildGameObjectByName(gmeShiGuan, DyyVDbaRvM1YfIq9il.KX0HrYNeb(31796)).GetComponent<ParticleSystem>();
                psShiGuanChenDianTypeA = Lab3D.GetChildGameObjectByName(gmeShiGuan, DyyVDbaRvM1YfIq9il.KX0HrYNeb(108690)).GetComponent<ParticleSystem>();
                main_ShiGuan2 = psShiGuanChenDianTypeA.main;
                liquidMaterial = Lab3D.GetChildGameObjectByName(gmeShiGuan, DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916)).GetComponent<MeshRenderer>().material;
            }
        }
        Lab3D.mouseState = MouseState.None;

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic[DyyVDbaRvM1YfIq9il.KX0HrYNeb(107036)];
    }
    int index_DBZ = -1;

    [MethodImpl(MethodImplOptions.NoInlining)]
    void LateUpdate()
    {
        // Runs before the index check below, so heating takes effect even while index_DBZ is still
        // -1.
        if (labShiGuan.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(107466)) != -1
            && labShiGuan.chemContainer.wendu > 60)
        {
            timer += Time.deltaTime;
            // isHeart never resets, so the yellow, upward setup is applied once and later frames
            // only advance the fade.
            if (!isHeart)
            {
                psShiGuanChenDianTypeA.Clear();
                main_ShiGuan2.gravityModifier = -0.05f;
                main_ShiGuan2.startColor = Color.yellow;
                isHeart = true;
            }
            // The fade starts from the colour saved in the last unheated frame and reaches the
            // clear colour after 5 s of heating, because Lerp clamps timer / 5 at 1.
            liquidMaterial.color = Color.Lerp(color, new Color(0.72156864f, 0.7764706f, 0.8f, 0.19607843f), timer / 5f);
        }

        LabRongQi.PSXiuZheng(psShiGuanChenDianTypeA, labShiGuan, psShiGuanChenDianTypeA.transform.localPosition, 1);
        psShiGuanChenDianTypeA.transform.localPosition = new Vector3(0, labShiGuan.labRongQi.cutPlanePosition.y - psShiGuanChenDianTypeA.main.startSize.constant, 0);

        // -1 means the substance was not found; the method retries the lookup each frame and
        // returns until it exists in the tube.
        if (index_DBZ == -1)
        {
            index_DBZ = labShiGuan.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(122906));
            return;
        }

        if (!psShiGuanChenDianTypeA.isPlaying)
        {
            psShiGuanChenDianTypeA.Play();
        }
        // For example, 0.00025 mol gives (int)2.5 = 2, times 20, so a cap of 40 particles.
        main_ShiGuan2.maxParticles = (int)(labShiGuan.chemContainer.yp_mol[index_DBZ] / 0.0001f) * 20;
        if (psShiGuanChenDianTypeA.particleCount < main_ShiGuan2.maxParticles)
        {
            // Emits only the shortfall, so the count tops up to the cap, and a lower cap does not
            // remove particles.
            psShiGuanChenDianTypeA.Emit(main_ShiGuan2.maxParticles - psShiGuanChenDianTypeA.particleCount);
        }
        if (!isHeart)
        {
            // Opacity follows moles over 0.001. For example, 0.0005 mol gives the midpoint, and
            // 0.001 mol or more gives full white at alpha 0.7058824.
            liquidMaterial.color = Color.Lerp(new Color(0.72156864f, 0.7764706f, 0.8f, 0.19607843f), new Color(1f, 1f, 1f, 0.7058824f), labShiGuan.chemContainer.yp_mol[index_DBZ] / 0.001f);
            // Saved as the starting colour for the heating fade.
            color = liquidMaterial.color;
        }
    }
    float timer = 0;
    Color color;
    bool isHeart;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CXSY()
    {
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        // Reloads the scene by the name set in Start, so Start refills every container from
        // scratch.
        SceneManager.LoadScene(Lab3D.currentSceneName);

    }
}
