/*
 * Runs one chemistry lab scene: Awake loads the language table, Start sets the camera, texts and
 * the contents of each configured object, and Update moves a three-stage prompt sequence forward.
 * Objects are matched by GameObject reference against Lab3D.labObjs, so each public field must
 * point at an object in that list. Update and LateUpdate share indexC6H6O: Update finds the
 * substance's index in the tube each frame, and LateUpdate tints the tube's mesh from that
 * substance's mass. CXSY resets Lab3D and reloads the scene named by Lab3D.currentSceneName.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using vJiGl01UUJfXfNWas3;

public class chm_gao_105_S : MonoBehaviour
{
    public GameObject gmeShiJiPing, gmeShiJiPingDiGuan, gmeShiJiPing2,
        gmeShiJiPingDiGuan2, gmeShiJiPing3, gmeShiJiPingDiGuan3, gmeShiGuan, gmeLiangTong;

    private LabObjectChem labShiJiPing, labShiJiPingDiGuan, labShiJiPing2,
        labShiJiPingDiGuan2, labShiJiPing3, labShiJiPingDiGuan3, labShiGuan, labLiangTong;

    private Material material;

    private int state;

    public GameObject buttonCXSY;



    void Awake()
    {
        Lab3D.environmentQiTi = DyyVDbaRvM1YfIq9il.KX0HrYNeb(64860);
        // Runs in Awake so the language table is loaded before Start reads Lab3D.languagesDic.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }


    /// <summary>
    /// Prompt texts for steps 2 and 3, read once in Start so Update can show them without further
    /// lookups.
    /// </summary>
    private string strStep2, strBuZhou2, strStep3, strBuZhou3;
    void Start()
    {
        Lab3D.currentSceneName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(72782);
        // 0x50 / 255 is about 0.314 on each channel, a mid grey.
        Lab3D.labScene.backGroundColor1 = new Color(0x50 / 255f, 0x50 / 255f, 0x50 / 255f);

        Lab3D.labScene.initCameraPosition1 = new Vector3(0.01f, 0.22f, -0.53f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.01f, 0.19f, 0);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.initCamrea(GameObject.Find(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2522)).GetComponent<Camera>(), 1);

        Lab3D.currentSceneTitleName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(131978);
        Lab3D.currentSceneNotesName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(131992);
        Lab3D.titleNamePY = DyyVDbaRvM1YfIq9il.KX0HrYNeb(132078);

        strStep2 = Lab3D.languagesDic[DyyVDbaRvM1YfIq9il.KX0HrYNeb(106988)];
        strBuZhou2 = Lab3D.languagesDic[DyyVDbaRvM1YfIq9il.KX0HrYNeb(106920)];
        strStep3 = Lab3D.languagesDic[DyyVDbaRvM1YfIq9il.KX0HrYNeb(107000)];
        strBuZhou3 = Lab3D.languagesDic[DyyVDbaRvM1YfIq9il.KX0HrYNeb(106934)];
        // The first step is shown at once; steps 2 and 3 are shown later by Update.
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic[DyyVDbaRvM1YfIq9il.KX0HrYNeb(106976)],
            Lab3D.languagesDic[DyyVDbaRvM1YfIq9il.KX0HrYNeb(106906)]
        );
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic[DyyVDbaRvM1YfIq9il.KX0HrYNeb(107036)];
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);

        //添加定义好的标准实验物体
        foreach (LabObject lab in Lab3D.labObjs)
        {
            // Update uses labShiGuan every frame, so gmeShiGuan has to be among Lab3D.labObjs.
            if (lab.gmeObj == gmeShiJiPing)
            {
                labShiJiPing = lab as LabObjectChem;
                // Each bottle holds 50 ml and each dropper holds 2 ml of the same base liquid.
                labShiJiPing.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 50);
                labShiJiPing.labRongQi.speedXiShuQD = 1;
            }
            else if (lab.gmeObj == gmeShiJiPingDiGuan)
            {
                labShiJiPingDiGuan = lab as LabObjectChem;
                labShiJiPingDiGuan.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 2);
            }
            else if (lab.gmeObj == gmeShiJiPing2)
            {
                labShiJiPing2 = lab as LabObjectChem;
                labShiJiPing2.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 50);
                // The added amounts keep the dropper at the bottle's ratio: 0.25 / 50 = 0.005 per
                // ml, and 0.01 / 2 = 0.005 per ml.
                labShiJiPing2.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(81470), 0.25f);
                labShiJiPing2.labRongQi.speedXiShuQD = 1;
            }
            else if (lab.gmeObj == gmeShiJiPingDiGuan2)
            {
                labShiJiPingDiGuan2 = lab as LabObjectChem;
                labShiJiPingDiGuan2.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 2);
                labShiJiPingDiGuan2.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(81470), 0.01f);
            }
            else if (lab.gmeObj == gmeShiJiPing3)
            {
                labShiJiPing3 = lab as LabObjectChem;
                labShiJiPing3.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 50);
                labShiJiPing3.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(82120), 0.25f);
                labShiJiPing3.labRongQi.speedXiShuQD = 1;
            }
            else if (lab.gmeObj == gmeShiJiPingDiGuan3)
            {
                labShiJiPingDiGuan3 = lab as LabObjectChem;
                labShiJiPingDiGuan3.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 2);
                labShiJiPingDiGuan3.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(82120), 0.01f);
            }
            else if (lab.gmeObj == gmeShiGuan)
            {
                // The tube keeps only menu entry 2 and hides every other entry.
                for (int i = 0; i < lab.labMenu.iCount; i++)
                {
                    if (i != 2)
                    {
                        lab.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                    }
                }
                labShiGuan = lab as LabObjectChem;
                labShiGuan.chemContainer.AddYP_By_g(DyyVDbaRvM1YfIq9il.KX0HrYNeb(132092), 0.5f);
                // Starts with 0.5 g of a solid that is marked as dissolving, so its mass drops as
                // liquid is added.
                labShiGuan.chemContainer.isDissolving = true;
                // Reading .material gives this renderer its own material instance, so the tint set
                // in LateUpdate changes only this mesh.
                material = Lab3D.GetChildGameObjectByName(gmeShiGuan, DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916)).GetComponent<MeshRenderer>().material;
            }
            else if (lab.gmeObj == gmeLiangTong)
            {
                // The measuring cylinder keeps menu entries 0 and 1 and hides all the others.
                for (int i = 2; i < lab.labMenu.iCount; i++)
                {
                    lab.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labLiangTong = lab as LabObjectChem;
            }
        }


        Lab3D.mouseState = MouseState.None;
    }

    /// <summary>
    /// -1 means the substance is not in the tube, and LateUpdate leaves the colour alone in that
    /// case.
    /// </summary>
    private int indexC6H6O = -1;
    void LateUpdate()
    {
        if (indexC6H6O != -1)
        {
            // Color.Lerp clamps t to 0..1. At a mass of 0.05, t = 0.5 and alpha is about 0.392. At
            // a mass of 0.1 or more, the colour is white at about 0.588 alpha.
            material.color = Color.Lerp(new Color(0.7058824f, 0.7764706f, 0.8f, 0.19607843f),
                new Color(1f, 1f, 1f, 0.5882353f),
                labShiGuan.chemContainer.yp_zhiliang[indexC6H6O] / 0.1f
            );
        }
    }
    void Update()
    {
        // Unity runs Update before LateUpdate in each frame, so the tint always uses this frame's
        // index.
        indexC6H6O = labShiGuan.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(132114));
        // The state guards mean each prompt fires once: 0 to 1 when the tube's liquid volume
        // passes 1.9, then 1 to 2.
        if (labShiGuan.chemContainer.liquidV > 1.9f && state == 0)
        {
            _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
            state = 1;
        }
        // The -1 check has to come first because && short-circuits it ahead of the yp_mol lookup.
        // Step 3 needs the substance used up and a second substance present.
        if (state == 1 && indexC6H6O != -1 && labShiGuan.chemContainer.yp_mol[indexC6H6O] <= 0
            && labShiGuan.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(132136)) != -1)
        {
            _MessageTiShi_S._instance.ShowMessage(strStep3, strBuZhou3);
            state = 2;
        }
    }


    public void CXSY()
    {
        // Lab3D is used through static members, which survive SceneManager.LoadScene, so links are
        // cleared and Init1 runs before the reload.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
