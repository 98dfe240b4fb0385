/*
 * A MonoBehaviour sets up a three-tube lab scene and tints each tube's liquid from its reagent
 * amounts every frame. Awake loads languages for the active scene. Start sets the camera, finds
 * each bench object in Lab3D.labObjs, adds starting reagents, hides menu entries and finds each
 * tube's particle system. LateUpdate then calls ChangeColor once per tube; each tube has its own
 * slot in five parallel arrays, so its colour memory and flags persist between frames. CXSY
 * reloads the scene to start over.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;//导入此命名，才能使用ugui
using System.Runtime.CompilerServices;
using vJiGl01UUJfXfNWas3;

public class chm_gao_083_S : MonoBehaviour {
    //定义游戏物体
    public GameObject gmeShiJiPing;
    public GameObject gmeShiJiPingDiGuan;
    public GameObject gmeShiJiPing2;
    public GameObject gmeShiJiPingDiGuan2;
    public GameObject gmeShiJiPing3;
    public GameObject gmeShiJiPingDiGuan3;
    public GameObject gmeShiJiPing4;
    public GameObject gmeShiJiPingDiGuan4;
    public GameObject gmeShiGuan;
    public GameObject gmeShiGuan2;
    public GameObject gmeShiGuan3;
    public GameObject gmeLiangTong;

    //实验物体
    private LabObjectChem labShiJiPing;
    private LabObjectChem labShiJiPingDiGuan;
    private LabObjectChem labShiJiPing2;
    private LabObjectChem labShiJiPingDiGuan2;
    private LabObjectChem labShiJiPing3;
    private LabObjectChem labShiJiPingDiGuan3;
    private LabObjectChem labShiJiPing4;
    private LabObjectChem labShiJiPingDiGuan4;
    private LabObjectChem labShiGuan;
    private LabObjectChem labShiGuan2;
    private LabObjectChem labShiGuan3;
    private LabObjectChem labLiangTong;
    /// <summary>
    /// Each system is found in Start under the child named "gmeQT" of the matching tube;
    /// ChangeColor compares its live particle count with the amount of a reagent.
    /// </summary>
    private ParticleSystem ps_ShiGuan1;
    private ParticleSystem ps_ShiGuan2;
    private ParticleSystem ps_ShiGuan3;
    private int state;

    /// <summary>
    /// Slot i of these arrays belongs to tube i (0 = labShiGuan, 1 = labShiGuan2, 2 = labShiGuan3).
    /// The arrays are passed by ref so ChangeColor can update them across frames.
    /// </summary>
    private Color[] colors = new Color[3];
    private bool[] isFirsts = new bool[3];
    private Color[] color2s = new Color[3];
    private bool[] isFeCl3s = new bool[3];
    private bool[] isKSCNs = new bool[3];

    /// <summary>
    /// The restart button; its text comes from the language table and it is placed at a fixed
    /// anchored position in Start.
    /// </summary>
    public GameObject buttonCXSY;

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake()
    {
        //初始化
        Lab3D.environmentQiTi = DyyVDbaRvM1YfIq9il.KX0HrYNeb(64860);
        Scene currentScene = SceneManager.GetActiveScene();
        Lab3D.LoadLanguages(currentScene.name);
    }
    [MethodImpl(MethodImplOptions.NoInlining)] 
    void Start()
    {
        //场景初始化
        Lab3D.labScene.initCameraPosition1 = new Vector3(-0.01f, 0.19f, -0.5f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.01f, 0.17f, 0);
        Lab3D.labScene.initfieldOfView1 = 60;
        // The same value Awake already set.
        Lab3D.environmentQiTi = DyyVDbaRvM1YfIq9il.KX0HrYNeb(64860);
        Lab3D.labScene.backGroundColor1 = new Color32(80, 80, 80, 255);
        Lab3D.labScene.initCamrea(GameObject.Find("Main Camera").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(71574);
        Lab3D.currentSceneTitleName = "二氧化碳雪碧02";
        Lab3D.currentSceneNotesName = "";
        Lab3D.titleNamePY = DyyVDbaRvM1YfIq9il.KX0HrYNeb(127298);

        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);

        // Bench objects are told apart by reference to the GameObjects assigned in the Inspector;
        // an unmatched object is left untouched.
        foreach (LabObject labObject in Lab3D.labObjs)
        {
            if (labObject.gmeObj == gmeShiJiPing)
            {
                labShiJiPing = labObject as LabObjectChem;
                labShiJiPing.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 50f);
                labShiJiPing.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(112694), 0.0005f);
                labShiJiPing.labRongQi.speedXiShuQD = 1;
            }
            else if (labObject.gmeObj == gmeShiJiPingDiGuan)
            {
                labShiJiPingDiGuan = labObject as LabObjectChem;
                labShiJiPingDiGuan.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 2f);
                labShiJiPingDiGuan.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(112694), 2e-05f);
            }
            else if (labObject.gmeObj == gmeShiJiPing2)
            {
                labShiJiPing2 = labObject as LabObjectChem;
                labShiJiPing2.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 50f);
                labShiJiPing2.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(108760), 0.283f);
                labShiJiPing2.labRongQi.speedXiShuQD = 1;
            }
            else if (labObject.gmeObj == gmeShiJiPingDiGuan2)
            {
                labShiJiPingDiGuan2 = labObject as LabObjectChem;
                labShiJiPingDiGuan2.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 2f);
                labShiJiPingDiGuan2.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(108760), 0.01132f);
            }
            else if (labObject.gmeObj == gmeShiJiPing3)
            {
                labShiJiPing3 = labObject as LabObjectChem;
                labShiJiPing3.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 50f);
                labShiJiPing3.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(112694), 0.05f);
                labShiJiPing3.labRongQi.speedXiShuQD = 1;
            }
            else if (labObject.gmeObj == gmeShiJiPingDiGuan3)
            {
                labShiJiPingDiGuan3 = labObject as LabObjectChem;
                labShiJiPingDiGuan3.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 2f);
                labShiJiPingDiGuan3.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(112694), 0.002f);
            }
            else if (labObject.gmeObj == gmeShiJiPing4)
            {
                labShiJiPing4 = labObject as LabObjectChem;
                labShiJiPing4.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 50f);
                labShiJiPing4.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(81470), 0.0005f);
                labShiJiPing4.labRongQi.speedXiShuQD = 1;
            }
            else if (labObject.gmeObj == gmeShiJiPingDiGuan4)
            {
                labShiJiPingDiGuan4 = labObject as LabObjectChem;
                labShiJiPingDiGuan4.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 2f);
                labShiJiPingDiGuan4.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(81470), 2e-05f);
            }
            else if (labObject.gmeObj == gmeShiGuan)
            {
                //IO完成后将可交互属性设置为false
                for (int j = 3; j < labObject.labMenu.iCount; j++)
                {
                    // Entries from index 3 up are hidden, leaving 0 to 2 usable.
                    labObject.labMenu.iMenuState[j] = (int)EnumMenuState.Hide;
                }
                labShiGuan = labObject as LabObjectChem;
                labShiGuan.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 5f);
                // This 2.5e-05 equals the threshold ChangeColor tests with a strict ">", so the
                // starting amount alone never enters that branch.
                labShiGuan.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(108760), 2.5e-05f);
                labShiGuan.labRongQi.speedXiShuQD = 1;
            }
            else if (labObject.gmeObj == gmeShiGuan2)
            {
                // All menu entries but index 2 are hidden on this tube.
                for (int j = 0; j < labObject.labMenu.iCount; j++)
                {
                    if (j != 2)
                    {
                        labObject.labMenu.iMenuState[j] = (int)EnumMenuState.Hide;
                    }
                }
                labShiGuan2 = labObject as LabObjectChem;
            }
            else if (labObject.gmeObj == gmeShiGuan3)
            {
                for (int j = 0; j < labObject.labMenu.iCount; j++)
                {
                    if (j != 2)
                    {
                        labObject.labMenu.iMenuState[j] = (int)EnumMenuState.Hide;
                    }
                }
                labShiGuan3 = labObject as LabObjectChem;
            }
            else if (labObject.gmeObj == gmeLiangTong)
            {
                // Entries 0 and 1 stay visible; the rest are hidden.
                for (int j = 2; j < labObject.labMenu.iCount; j++)
                {
                    labObject.labMenu.iMenuState[j] = (int)EnumMenuState.Hide;
                }
                labLiangTong = labObject as LabObjectChem;
            }
        }

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic[DyyVDbaRvM1YfIq9il.KX0HrYNeb(107036)];
        Lab3D.mouseState = MouseState.None;

        // isFirsts starts true so ChangeColor captures each tube's current material colour once
        // into color2s.
        for (int i = 0; i < isFirsts.Length; i++)
        {
            isFirsts[i] = true;
        }
        for (int i = 0; i < colors.Length; i++)
        {
            // The stored colours start at the same colour that the reagent-81470 branch of
            // ChangeColor lerps toward.
            colors[i] = new Color32(185, 65, 35, 94);
        }
        // labShiGuan, labShiGuan2 and labShiGuan3 must each have been matched in the loop above;
        // otherwise these lookups throw.
        ps_ShiGuan1 = Lab3D.GetChildGameObjectByName(labShiGuan.gmeObj, "gmeQT").GetComponent<ParticleSystem>();
        ps_ShiGuan2 = Lab3D.GetChildGameObjectByName(labShiGuan2.gmeObj, "gmeQT").GetComponent<ParticleSystem>();
        ps_ShiGuan3 = Lab3D.GetChildGameObjectByName(labShiGuan3.gmeObj, "gmeQT").GetComponent<ParticleSystem>();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void LateUpdate()
    {
        // Unity calls Start before the first LateUpdate, so the tube references and particle
        // systems are set by then.
        ChangeColor(labShiGuan, ref color2s[0], ref isFirsts[0], ref colors[0], ref isFeCl3s[0], ref isKSCNs[0], ps_ShiGuan1);
        ChangeColor(labShiGuan2, ref color2s[1], ref isFirsts[1], ref colors[1], ref isFeCl3s[1], ref isKSCNs[1], ps_ShiGuan2);
        ChangeColor(labShiGuan3, ref color2s[2], ref isFirsts[2], ref colors[2], ref isFeCl3s[2], ref isKSCNs[2], ps_ShiGuan3);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
    }
    [MethodImpl(MethodImplOptions.NoInlining)] 
    public void CXSY()
    {
        // The links are cleared and Init1 runs before the scene named in Start is loaded again.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ChangeColor(LabObjectChem lab, ref Color color2, ref bool isFirst, ref Color color, ref bool isFeCl3, ref bool isKSCN, ParticleSystem ps)
    {
        // Only the child "gmeYTMD" is tinted; its renderer's material is read and written each
        // frame.
        Material material = Lab3D.GetChildGameObjectByName(lab.gmeObj, "gmeYTMD").GetComponent<MeshRenderer>().material;
        int chenDianIndex = lab.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(108846));
        int ypIndex1 = lab.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(108760));

        // A reagent mass above 1e-07 selects the mixed case; otherwise only the amount at ypIndex1
        // can set the colour.
        if (lab.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(73530)) != -1
            && lab.chemContainer.yp_zhiliang[lab.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(73530))] > 1e-07f)
        {
            int ypIndex2 = lab.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(112694));
            // Once reagent 81470 is present, the tube keeps the colour stored earlier and only
            // moves toward a fixed colour as the precipitate grows.
            if (lab.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(81470)) != -1)
            {
                if (chenDianIndex == -1)
                {
                    material.color = color;
                }
                else if (isFeCl3)
                {
                    // Color.Lerp clamps t to 0..1. For example, 2.1665e-06 mol gives t = 0.5, and
                    // 4.333e-06 mol or more reaches the target.
                    material.color = Color.Lerp(color, new Color32(185, 65, 35, 94), lab.chemContainer.yp_mol[chenDianIndex] / 4.333e-06f);
                }
                else if (isKSCN)
                {
                    // This scale is smaller, so the target is reached at 8.333e-07 mol. With both
                    // flags false, the material keeps its current colour.
                    material.color = Color.Lerp(color, new Color32(185, 65, 35, 94), lab.chemContainer.yp_mol[chenDianIndex] / 8.333e-07f);
                }
            }
            else
            {
                if (isFirst)
                {
                    // The first colour seen in this branch becomes the lerp start point for the
                    // two stronger-reagent cases below.
                    color2 = material.color;
                    isFirst = false;
                }
                if (ypIndex1 != -1 && lab.chemContainer.yp_mol[ypIndex1] > 2.5e-05f)
                {
                    // Concentration is mol / all_yeti_tiji * 1000. The offset 0.00083743 and span
                    // 0.2195 map it onto t, and a value at or below the offset leaves color2.
                    material.color = Color.Lerp(color2, new Color32(130, 0, 0, 200), (lab.chemContainer.yp_mol[ypIndex1] / lab.chemContainer.all_yeti_tiji * 1000 - 0.00083743f) / 0.2195f);
                    color = material.color;
                    isFeCl3 = true;
                }
                else if (ypIndex2 != -1 && lab.chemContainer.yp_mol[ypIndex2] > 6e-05)
                {
                    // The lerp uses the same concentration formula with no offset. For example, a
                    // concentration of 0.018375 gives t = 0.5.
                    material.color = Color.Lerp(color2, new Color32(130, 0, 0, 200), lab.chemContainer.yp_mol[ypIndex2] / lab.chemContainer.all_yeti_tiji * 1000 / 0.03675f);
                    color = material.color;
                    isKSCN = true;
                }
                else
                {
                    // This concentration decides the colour along two lerp segments joined at
                    // 0.001665.
                    float nongDu = lab.chemContainer.yp_mol[lab.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(73530))] / lab.chemContainer.all_yeti_tiji * 1000;
                    if (nongDu <= 0.001665f)
                    {
                        // For example, at 0.0008325 t is 0.5, halfway between the pale and
                        // red-brown colours.
                        material.color = Color.Lerp(new Color32(230, 227, 132, 54), new Color32(185, 65, 35, 94), nongDu / 0.001665f);
                    }
                    else
                    {
                        // The second segment spans 0.000835, so the darker colour is fully reached
                        // at 0.0025.
                        material.color = Color.Lerp(new Color32(185, 65, 35, 94), new Color32(168, 45, 25, 94), (nongDu - 0.001665f) / 0.00083499996f);
                    }
                    // Both stored colours follow the live colour so that the branches above start
                    // from it later.
                    color2 = material.color;
                    color = color2;
                }
            }
        }
        else if (ypIndex1 != -1)
        {
            // Below 0.005 the colour moves from grey toward yellow. Because the lerp clamps,
            // values from 0.005 to 0.0055 stay fully yellow. If all_yeti_tiji is 5, the 2.5e-05
            // mol added in Start gives exactly 0.005.
            if (lab.chemContainer.yp_mol[ypIndex1] / lab.chemContainer.all_yeti_tiji * 1000 <= 0.0055f)
            {
                material.color = Color.Lerp(new Color32(180, 198, 204, 50), new Color32(230, 227, 132, 54), lab.chemContainer.yp_mol[ypIndex1] / lab.chemContainer.all_yeti_tiji * 1000 / 0.005f);
            }
            else
            {
                // Above 0.0055 the second lerp starts at t ≈ 0.0001 (0.0005 / 5.655), so the
                // colour changes smoothly there.
                material.color = Color.Lerp(new Color32(230, 227, 132, 54), new Color32(201, 130, 21, 115), (lab.chemContainer.yp_mol[ypIndex1] / lab.chemContainer.all_yeti_tiji * 1000 - 0.005f) / 5.655f);
            }
        }

        // Each 1e-07 mol of precipitate stands for one wanted particle, and more is asked for only
        // while the count is short.
        if (chenDianIndex != -1 && ps.particleCount < lab.chemContainer.yp_mol[chenDianIndex] / 1e-07)
        {
            // The shortfall in particles times 1e-05 is written. For example, 5e-07 mol means 5
            // wanted particles; with 2 live, 3 × 1e-05 = 3e-05. The value is not reset here once
            // the count catches up.
            lab.chemContainer.chendian_mol_add[chenDianIndex] = (lab.chemContainer.yp_mol[chenDianIndex] / 1e-07f - ps.particleCount) * 1e-05f;
        }
    }
}
