/*
 * Sets up one chemistry lab scene at startup and then polls four container objects every frame.
 * Start walks Lab3D.labObjs, matches each entry's GameObject by reference against the Inspector
 * fields, caches it as a LabObjectChem and seeds its chemContainer with substances by grams,
 * millilitres or AddYP amounts, while hiding some menus. Update then runs CheckShiGuan and
 * CheckYinJin on the four cached labShiGuan objects. Those checks read container amounts and
 * temperature to show messages and warnings, scale, fade or flatten child meshes, and start a
 * particle effect. CXSY tears the lab state down and reloads the scene.
 */
using UnityEngine;

public class chm_gao_113_S : MonoBehaviour
{
    /// <summary>
    /// Scene objects assigned in the Inspector. Start finds the matching LabObject by comparing
    /// each of these with LabObject.gmeObj.
    /// </summary>
    public GameObject gmeShiGuan1, gmeShiGuan2, gmeShiGuan3, gmeShiGuan4, gmeShaoBei, gmeLiangTong, gmeShiJiPing1, gmeShiJiPingDiGuan1, gmeShiJiPing2, gmeShiJiPingDiGuan2, gmeShiJiPing3, gmeShiJiPingDiGuan3, gmeShiJiPing4, gmeShiJiPingDiGuan4, gmeShiJiPing5, gmeShiJiPingDiGuan5, gmeShiJiPing6, gmeShiJiPingDiGuan6, gmeShiJiPing7, gmeShiJiPingDiGuan7, gmePHTest;

    /// <summary>
    /// Typed handles filled in Start. Each stays null if no entry in Lab3D.labObjs has the matching
    /// GameObject.
    /// </summary>
    private LabObjectChem labShiGuan1, labShiGuan2, labShiGuan3, labShiGuan4, labShaoBei, labLiangTong, labShiJiPing1, labShiJiPingDiGuan1, labShiJiPing2, labShiJiPingDiGuan2, labShiJiPing3, labShiJiPingDiGuan3, labShiJiPing4, labShiJiPingDiGuan4, labShiJiPing5, labShiJiPingDiGuan5, labShiJiPing6, labShiJiPingDiGuan6, labShiJiPing7, labShiJiPingDiGuan7, labPHTest;

    //是否是第一次冲当
    private bool[] isFirstZhengDangs = new bool[4];
    /// <summary>
    /// Awake runs before this component's Start, so language data for the active scene is loaded
    /// before Start shows its first message.
    /// </summary>
    void Awake()
    {
        Lab3D.LoadLanguages(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
    void Start()
    {
        //场景信息
        Lab3D.currentSceneName = "ScenehChm_gao_113_S";
        Lab3D.currentSceneNotesName = "ScenehChm_gao_81_S_info";
        Lab3D.currentSceneTitleName = "Scenehchm_gao_113_YybtjtqzS";
        Lab3D.titleNamePY = "实验:验证碳酸钠和碳酸氢钠的性质";

        //场景背景色
        Lab3D.labScene.backGroundColor1 = new Color(80 / 255f, 80 / 255f, 80 / 255f, 255 / 255f);
        //场景相机信息
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.5f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.11f, 0);
        Lab3D.labScene.initfieldOfView1 = 60;
        // The camera values set just above must already be on Lab3D.labScene when initCamrea reads
        // them, so this call comes after them.
        Lab3D.labScene.initCamrea(GameObject.Find("PictureCamera").GetComponent<Camera>(), 1);
        Lab3D.environmentQiTi = "1";

        // Each lab object is tested against the fields in order and only the first matching branch
        // runs. Objects that match no field are left unchanged.
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeShiGuan1)
            {
                //hide menu
                for (int i = 3; i < labObj.labMenu.iCount; i++)
                {
                    // Only menu entries from index 3 upward are hidden, so indices 0 to 2 keep
                    // their existing state. The beaker branch below starts at 0 and hides every
                    // entry.
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                // The object must be a LabObjectChem. The as-cast gives null otherwise, and the
                // next line dereferences the result.
                labShiGuan1 = labObj as LabObjectChem;
                labShiGuan1.labRongQi.speedXiShuQD = 2;
                labShiGuan1.chemContainer.isAutoFanYing = false;
                // Adds five entries from ChemCommon.all_fcs, each located by name. The other three
                // tubes receive the same five entries and the same settings, so all four tubes are
                // set up alike.
                labShiGuan1.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("ff_HCl")]);
                labShiGuan1.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("ff_Cl_^-^")]);
                labShiGuan1.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("ff_HCO3_^-^")]);
                labShiGuan1.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("ff_H_^+^")]);
                labShiGuan1.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("ff_CO3_^2-^")]);
            }
            else if (labObj.gmeObj == gmeShiGuan2)
            {
                //hide menu
                for (int i = 3; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                // Same setup as labShiGuan1.
                labShiGuan2 = labObj as LabObjectChem;
                labShiGuan2.labRongQi.speedXiShuQD = 2;
                labShiGuan2.chemContainer.isAutoFanYing = false;
                labShiGuan2.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("ff_HCl")]);
                labShiGuan2.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("ff_Cl_^-^")]);
                labShiGuan2.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("ff_HCO3_^-^")]);
                labShiGuan2.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("ff_H_^+^")]);
                labShiGuan2.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("ff_CO3_^2-^")]);
            }
            else if (labObj.gmeObj == gmeShiGuan3)
            {
                //hide menu
                for (int i = 3; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                // Same setup as labShiGuan1.
                labShiGuan3 = labObj as LabObjectChem;
                labShiGuan3.labRongQi.speedXiShuQD = 2;
                labShiGuan3.chemContainer.isAutoFanYing = false;
                labShiGuan3.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("ff_HCl")]);
                labShiGuan3.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("ff_Cl_^-^")]);
                labShiGuan3.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("ff_HCO3_^-^")]);
                labShiGuan3.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("ff_H_^+^")]);
                labShiGuan3.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("ff_CO3_^2-^")]);
            }
            else if (labObj.gmeObj == gmeShiGuan4)
            {
                //hide menu
                for (int i = 3; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                // Same setup as labShiGuan1.
                labShiGuan4 = labObj as LabObjectChem;
                labShiGuan4.labRongQi.speedXiShuQD = 2;
                labShiGuan4.chemContainer.isAutoFanYing = false;
                labShiGuan4.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("ff_HCl")]);
                labShiGuan4.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("ff_Cl_^-^")]);
                labShiGuan4.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("ff_HCO3_^-^")]);
                labShiGuan4.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("ff_H_^+^")]);
                labShiGuan4.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("ff_CO3_^2-^")]);
            }
            else if (labObj.gmeObj == gmeShaoBei)
            {
                //hide menu
                for (int i = 0; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShaoBei = labObj as LabObjectChem;
                // The beaker starts with 70 ml of ff_H2O and has no menu entries left visible.
                labShaoBei.chemContainer.AddYP_By_ml("ff_H2O", 70f);
            }
            else if (labObj.gmeObj == gmeLiangTong)
            {
                labLiangTong = labObj as LabObjectChem;
                // Only auto-reaction is turned off here. The graduated object gets no starting
                // contents.
                labLiangTong.chemContainer.isAutoFanYing = false;
            }
            else if (labObj.gmeObj == gmeShiJiPing1)
            {
                labShiJiPing1 = labObj as LabObjectChem;
                // Each ShiJiPing bottle pairs with a DiGuan holding the same substance at the same
                // ratio to water. Here the bottle has 1 g in 50 ml and the dropper has 0.04 g in 2
                // ml, both 0.02 g per ml.
                labShiJiPing1.chemContainer.AddYP_By_g("ff_Na2CO3", 1f);
                labShiJiPing1.chemContainer.AddYP_By_ml("ff_H2O", 50f);
                labShiJiPing1.labRongQi.speedXiShuQD = 2;
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan1)
            {
                labShiJiPingDiGuan1 = labObj as LabObjectChem;
                // 0.04 g in 2 ml gives the same 0.02 g per ml ratio as the 1 g in 50 ml bottle
                // above.
                labShiJiPingDiGuan1.chemContainer.AddYP_By_g("ff_Na2CO3", 0.04f);
                labShiJiPingDiGuan1.chemContainer.AddYP_By_ml("ff_H2O", 2f);
            }
            else if (labObj.gmeObj == gmeShiJiPing2)
            {
                labShiJiPing2 = labObj as LabObjectChem;
                // Same 1 g in 50 ml as bottle 1, but with ff_NaHCO3 instead of ff_Na2CO3.
                labShiJiPing2.chemContainer.AddYP_By_g("ff_NaHCO3", 1f);
                labShiJiPing2.chemContainer.AddYP_By_ml("ff_H2O", 50f);
                labShiJiPing2.labRongQi.speedXiShuQD = 2;
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan2)
            {
                labShiJiPingDiGuan2 = labObj as LabObjectChem;
                labShiJiPingDiGuan2.chemContainer.AddYP_By_g("ff_NaHCO3", 0.04f);
                labShiJiPingDiGuan2.chemContainer.AddYP_By_ml("ff_H2O", 2f);
            }
            else if (labObj.gmeObj == gmeShiJiPing3)
            {
                labShiJiPing3 = labObj as LabObjectChem;
                // 5 g in 45 ml of water gives 0.1111 g per ml. The dropper below matches this with
                // 0.2222 g in 2 ml.
                labShiJiPing3.chemContainer.AddYP_By_g("chendian_CO3", 5f);
                labShiJiPing3.chemContainer.AddYP_By_ml("ff_H2O", 45f);
                labShiJiPing3.labRongQi.speedXiShuQD = 2;
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan3)
            {
                labShiJiPingDiGuan3 = labObj as LabObjectChem;
                labShiJiPingDiGuan3.chemContainer.AddYP_By_ml("ff_H2O", 2f);
                labShiJiPingDiGuan3.chemContainer.AddYP_By_g("chendian_CO3", 0.2222f);
            }
            else if (labObj.gmeObj == gmeShiJiPing4)
            {
                labShiJiPing4 = labObj as LabObjectChem;
                // Same 5 g in 45 ml ratio as bottle 3, applied to ff_H_^+^. The dropper below
                // again uses 0.2222 g in 2 ml.
                labShiJiPing4.chemContainer.AddYP_By_g("ff_H_^+^", 5f);
                labShiJiPing4.chemContainer.AddYP_By_ml("ff_H2O", 45f);
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan4)
            {
                labShiJiPingDiGuan4 = labObj as LabObjectChem;
                labShiJiPingDiGuan4.chemContainer.AddYP_By_ml("ff_H2O", 2f);
                labShiJiPingDiGuan4.chemContainer.AddYP_By_g("ff_H_^+^", 0.2222f);
            }
            else if (labObj.gmeObj == gmeShiJiPing5)
            {
                labShiJiPing5 = labObj as LabObjectChem;
                // This bottle uses AddYP rather than the _By_g or _By_ml variants. Its dropper
                // gets 0.002, which is 0.05 × 2/50, so the ratio to water is kept.
                labShiJiPing5.chemContainer.AddYP("chengdan_CO3", 0.05f);
                labShiJiPing5.chemContainer.AddYP_By_ml("ff_H2O", 50f);
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan5)
            {
                labShiJiPingDiGuan5 = labObj as LabObjectChem;
                labShiJiPingDiGuan5.chemContainer.AddYP_By_ml("ff_H2O", 2f);
                labShiJiPingDiGuan5.chemContainer.AddYP("chengdan_CO3", 0.002f);
            }
            else if (labObj.gmeObj == gmeShiJiPing6)
            {
                labShiJiPing6 = labObj as LabObjectChem;
                // 0.1 in 50 ml and 0.004 in 2 ml both give 0.002 per ml.
                labShiJiPing6.chemContainer.AddYP("ff_CO2", 0.1f);
                labShiJiPing6.chemContainer.AddYP_By_ml("ff_H2O", 50f);
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan6)
            {
                labShiJiPingDiGuan6 = labObj as LabObjectChem;
                labShiJiPingDiGuan6.chemContainer.AddYP_By_ml("ff_H2O", 2f);
                labShiJiPingDiGuan6.chemContainer.AddYP("ff_CO2", 0.004f);
            }
            else if (labObj.gmeObj == gmeShiJiPing7)
            {
                labShiJiPing7 = labObj as LabObjectChem;
                // Bottle 7 and its dropper hold water only, 60 ml and 2 ml.
                labShiJiPing7.chemContainer.AddYP_By_ml("ff_H2O", 60f);
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan7)
            {
                labShiJiPingDiGuan7 = labObj as LabObjectChem;
                labShiJiPingDiGuan7.chemContainer.AddYP_By_ml("ff_H2O", 2f);
            }
            else if (labObj.gmeObj == gmePHTest)
            {
                labPHTest = labObj as LabObjectChem;
                // The object stays in the scene but its menu is turned off.
                labPHTest.isMenuEnable = false;
            }
        }
        // One flag per tube. The array length of 4 matches the four labShiGuan objects.
        for (int i = 0; i < isFirstZhengDangs.Length; i++)
        {
            isFirstZhengDangs[i] = true;
        }
        // Both arguments are opaque keys passed to _MessageTiShi_S. The second key is reused by
        // the message in CheckShiGuan.
        _MessageTiShi_S._instance.ShowMessage("GisTxA3GKwnvo49xZTRkCg==", "AT1FG5xdb13iG9XCA3XkcWCbKXj9SClwCnlnbDmmGAU=");
        Lab3D.mouseState = MouseState.None;
    }


    private void LateUpdate()
    {
     
    }
    /// <summary>
    /// Runs every frame on the four cached tubes, with each message check done before the visual
    /// checks. Both calls dereference the tube, so Start must have assigned all four.
    /// </summary>
    private void Update()
    {
        CheckShiGuan(labShiGuan1);
        CheckShiGuan(labShiGuan2);
        CheckShiGuan(labShiGuan3);
        CheckShiGuan(labShiGuan4);

        CheckYinJin(labShiGuan1);
        CheckYinJin(labShiGuan2);
        CheckYinJin(labShiGuan3);
        CheckYinJin(labShiGuan4);
    }
    /// <summary>
    /// Recolours the live particles of a playing system. It copies them into an array sized to
    /// particleCount, sets each start colour and a fixed start size of 0.0005, then writes back
    /// only the count GetParticles actually returned. A stopped system is left untouched.
    /// </summary>
    void ChangeColor(ParticleSystem ps, Color A)
    {
        if (!ps.isPlaying)
        {
            return;
        }
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];
        int count = ps.GetParticles(particles);
        for (int i = 0; i < count; i++)
        {
        	particles[i].startColor = A;
        	particles[i].startSize = 0.0005f;
        }
        ps.SetParticles(particles, count);
    }
    /// <summary>
    /// One value shared by all four tubes. Once any tube reaches the message branch in CheckShiGuan
    /// it becomes 1, and the warning branch stops for every tube until the scene is reloaded and
    /// the component starts again at 0.
    /// </summary>
    private int state = 0;
    /// <summary>
    /// Acts only when the tube contains chendian_CO3 and contains ff_HCl with more than zero mol.
    /// Otherwise it returns with nothing shown.
    /// </summary>
    private void CheckShiGuan(LabObjectChem labShiGuan)
    {
        if (labShiGuan.chemContainer.GetYPIndex("chendian_CO3") != -1 && labShiGuan.chemContainer.GetYPIndex("ff_HCl") != -1 && labShiGuan.chemContainer.yp_mol[labShiGuan.chemContainer.GetYPIndex("ff_HCl")] > 0)
        {
            // This branch needs chengdan_CO3 present in the container with zero or less. It shows
            // the message and latches state, and returning skips the warning check for this tube
            // this frame.
            if (labShiGuan.chemContainer.GetYPIndex("chengdan_CO3") != -1 && labShiGuan.chemContainer.yp_mol[labShiGuan.chemContainer.GetYPIndex("chengdan_CO3")] <= 0)
            {
                _MessageTiShi_S._instance.ShowMessage("7uuvA2ivK3/0L3Cypqiw8g==", "AT1FG5xdb13iG9XCA3XkcWCbKXj9SClwCnlnbDmmGAU=");
                state = 1;
                return;
            }
            // The warning fires only while state is still 0 and chendian_CO3 has been used up to
            // zero or below.
            if (labShiGuan.chemContainer.yp_mol[labShiGuan.chemContainer.GetYPIndex("chendian_CO3")] <= 0 && state == 0)
            {
                // Checking whether the panel is already active avoids re-issuing the warning every
                // frame while it is on screen.
                if (WaringMessage._instance.waringPanel.activeSelf == false)
                {
                    WaringMessage._instance.ShowWarningMesssage("SuXiGcW1MIK7WOxJLikW39y4B0OYiZyTsNtmBDBxrUyXcj2oMGJEhlJ3QGXNOgbyG8kqY6EhlSPgIFHZ8eSS90sB1+R21p2ukgJdeoR2BKg=", 0, 4);
                }
            }
        }
    }
    /// <summary>
    /// Scales yinJingZhi in y to (liquidHeight − 0.006) / (HVStep[last,0] − 0.006470136) × 0.1,
    /// keeping x and z at 0.1. For example, with a top row of 0.106470136 and a height of 0.056,
    /// this gives 0.05 / 0.1 × 0.1 = 0.05. A height at or below 0.006 gives zero or a negative
    /// scale.
    /// </summary>
    private void HeightY(GameObject yinJingZhi, LabObjectChem labShiGuan)
    {
        yinJingZhi.transform.localScale = new Vector3(0.1f, ((labShiGuan.labRongQi.liquidHeight - 0.006f) / (labShiGuan.labRongQi.HVStep[labShiGuan.labRongQi.HVCount - 1, 0] - 0.006470136f)) * 0.1f, 0.1f);
    }
    /// <summary>
    /// Looks up a column-1 value from HRStep by liquid height. A height at or above the last row
    /// returns that row's value. A height strictly between two consecutive rows returns the mean of
    /// their values; for rows (0.01, 0.005) and (0.02, 0.007), a height of 0.015 returns 0.006. A
    /// height equal to a lower row's height, or below the first row, matches no interval and
    /// returns 0.
    /// </summary>
    private float GetR(LabObjectChem labShiGuan)
    {
        float r = 0;
        if (labShiGuan.labRongQi.liquidHeight >= labShiGuan.labRongQi.HRStep[labShiGuan.labRongQi.HRCount - 1, 0])
        {
            r = labShiGuan.labRongQi.HRStep[labShiGuan.labRongQi.HRCount - 1, 1];
            return r;
        }
        for (int i = 0; i < labShiGuan.labRongQi.HRCount - 1; i++)
        {
            // If HRStep rows ascend in height, at most one interval matches. Otherwise the last
            // matching interval decides r, because the loop does not stop early.
            if (labShiGuan.labRongQi.liquidHeight > labShiGuan.labRongQi.HRStep[i, 0] && labShiGuan.labRongQi.liquidHeight < labShiGuan.labRongQi.HRStep[i + 1, 0])
            {
                r = (labShiGuan.labRongQi.HRStep[i, 1] + labShiGuan.labRongQi.HRStep[i + 1, 1]) / 2;
            }
        }

        return r;
    }
    /// <summary>
    /// Flattens vertices of yinJingZhi's mesh whose world y is at or above a threshold: the cut
    /// plane's world y minus |sin(tube z angle)| × GetR. Each such vertex gets the local y of the
    /// point with the same world x and z at the cut plane's height. With an untilted tube the
    /// threshold equals the plane; at 30° with GetR = 0.006, it sits 0.003 below the plane.
    /// </summary>
    private void ChangeMesh(Mesh mesh, GameObject yinJingZhi, LabObjectChem labShiGuan)
    {
        Vector3[] verts;
        verts = mesh.vertices;
        for (int i = 0; i < mesh.vertexCount; i++)
        {
            if (yinJingZhi.transform.TransformPoint(verts[i]).y >= labShiGuan.gmeObj.transform.TransformPoint(labShiGuan.labRongQi.cutPlanePosition).y - Mathf.Abs(Mathf.Sin(labShiGuan.gmeObj.transform.localEulerAngles.z * Mathf.PI / 180) * GetR(labShiGuan)))
            {
                if (yinJingZhi.transform.TransformPoint(verts[i]).y >= labShiGuan.gmeObj.transform.TransformPoint(labShiGuan.labRongQi.cutPlanePosition).y)
                {
                    verts[i].x = verts[i].x;
                    verts[i].y = yinJingZhi.transform.InverseTransformPoint(new Vector3(yinJingZhi.transform.TransformPoint(verts[i]).x, labShiGuan.gmeObj.transform.TransformPoint(labShiGuan.labRongQi.cutPlanePosition).y, yinJingZhi.transform.TransformPoint(verts[i]).z)).y;
                    verts[i].z = verts[i].z;
                }
                else
                {
                    verts[i].x = verts[i].x;
                    verts[i].y = yinJingZhi.transform.InverseTransformPoint(new Vector3(yinJingZhi.transform.TransformPoint(verts[i]).x, labShiGuan.gmeObj.transform.TransformPoint(labShiGuan.labRongQi.cutPlanePosition).y, yinJingZhi.transform.TransformPoint(verts[i]).z)).y;
                    verts[i].z = verts[i].z;

                }

            }
        }
        // mesh.vertices returns a copy, so the edited array must be assigned back for the change
        // to show.
        mesh.vertices = verts;
    }

    /// <summary>
    /// Drives the visuals of one tube from its temperature and contents. The steps below return
    /// early unless wendu is above 70, ff_HCl or ff_H_^+^ has a positive amount, and ff_Cl_^-^ has
    /// a positive amount.
    /// </summary>
    private void CheckYinJin(LabObjectChem labShiGuan)
    {
        GameObject yinJingZhi, yinJingBi;
        ParticleSystem jilFX;
        Color shuiColor;
        Mesh mesh;
        int HCl, Cl, Cl_2, HH;
        float shuiAlpha;
        // The tube's children are looked up by name every frame, so the tube must have the
        // children YinJingZhi, yinjingbi and Ji_FX with the components read below.
        yinJingZhi = Lab3D.GetChildGameObjectByName(labShiGuan.gmeObj, "YinJingZhi");
        yinJingBi = Lab3D.GetChildGameObjectByName(labShiGuan.gmeObj, "yinjingbi");
        shuiColor = yinJingBi.GetComponent<MeshRenderer>().material.color;
        // MeshFilter.mesh gives this object its own mesh instance, so ChangeMesh edits only this
        // tube's copy.
        mesh = yinJingZhi.GetComponent<MeshFilter>().mesh;
        jilFX = Lab3D.GetChildGameObjectByName(labShiGuan.gmeObj, "Ji_FX").GetComponent<ParticleSystem>();

        HCl = labShiGuan.chemContainer.GetYPIndex("ff_HCl");
        HH = labShiGuan.chemContainer.GetYPIndex("ff_H_^+^");
        Cl = labShiGuan.chemContainer.GetYPIndex("ff_Cl_^-^");
        Cl_2 = labShiGuan.chemContainer.GetYPIndex("ff_Cl_2");

        if (!(labShiGuan.chemContainer.wendu > 70))
        {
            return;
        }
        if (!((HCl != -1 && labShiGuan.chemContainer.yp_mol[HCl] > 0) || (HH != -1 && labShiGuan.chemContainer.yp_mol[HH] > 0)))
        {
            return;
        }
        if (Cl == -1 || !(labShiGuan.chemContainer.yp_mol[Cl] > 0))
        {
            return;
        }

        // The fade branch needs wendu below 100, no ff_Cl_2 mass and Ji_FX not playing. At exactly
        // 100 with no ff_Cl_2, neither this branch nor the next one runs.
        if (labShiGuan.chemContainer.wendu < 100 && (Cl_2 == -1 || labShiGuan.chemContainer.yp_zhiliang[Cl_2] <= 0) && jilFX.isPlaying == false)
        {
            // The height is set only on the frame the object is first activated, so later frames
            // keep that initial scale.
            if (yinJingZhi.activeSelf == false)
            {
                HeightY(yinJingZhi, labShiGuan);
            }
            yinJingBi.SetActive(true);
            yinJingZhi.SetActive(true);

            shuiAlpha = 1;
            // Target alpha is 1 unless the container holds more than 0.1 of ff_NaHCO3 by mass, in
            // which case it is 15/255.
            if (labShiGuan.chemContainer.GetYPIndex("ff_NaHCO3") != -1 && labShiGuan.chemContainer.yp_zhiliang[labShiGuan.chemContainer.GetYPIndex("ff_NaHCO3")] > 0.1f)
            {
                shuiAlpha = 15 / 255f;
            }
            // Both objects tween toward the same colour and alpha over 10 seconds, starting from
            // yinJingBi's current colour channels.
            iTween.ColorTo(yinJingBi, new Color(shuiColor.r, shuiColor.g, shuiColor.b, shuiAlpha), 10f);
            iTween.ColorTo(yinJingZhi, new Color(shuiColor.r, shuiColor.g, shuiColor.b, shuiAlpha), 10f);

            // The mesh is flattened only once yinJingBi's material alpha is below 10/255.
            if (yinJingBi.GetComponent<MeshRenderer>().material.color.a < 10 / 255f)
            {
                ChangeMesh(mesh, yinJingZhi, labShiGuan);
            }
        }
        else if (labShiGuan.chemContainer.wendu > 100 || (Cl_2 != -1 && labShiGuan.chemContainer.yp_zhiliang[Cl_2] > 0))
        {
            if (jilFX.isPlaying == false)
            {
                iTween.Stop(yinJingBi);
                iTween.Stop(yinJingZhi);
                jilFX.Play();
            }
        }
    }
    /// <summary>
    /// Manages the Zhiyejina_FX effect from the amount of ff_NaⅡCO3. While fewer than 10000
    /// particles exist, chendian_mol_add for that species is set to 0.0002. While the container is
    /// being shaken, the rate rises to 0.001 up to 15000 particles. When not shaken and above 10500
    /// particles, chendian_mol_reduce is set to 0.0002 instead.
    /// </summary>
    private void CheckHuanYuan(LabObjectChem labShiGuan, bool isFirstZhengDang)
    {
        int NaⅡCO3, NaHCO3;
        ParticleSystem jilFX;
        ParticleSystem.ShapeModule shape;
        Color yanseColor;

        jilFX = Lab3D.GetChildGameObjectByName(labShiGuan.gmeObj, "Zhiyejina_FX").GetComponent<ParticleSystem>();
        shape = jilFX.shape;
        NaⅡCO3 = labShiGuan.chemContainer.GetYPIndex("ff_NaⅡCO3");

        if (NaⅡCO3 != -1)
        {
            if (jilFX.isPlaying)
            {
                // The emitter shape radius follows the effect's height in the tube's local space,
                // so the emission area follows where the effect sits.
                shape.radius = labShiGuan.gmeObj.transform.InverseTransformPoint(jilFX.gameObject.transform.position).y;
                jilFX.startSize = 0.0005f;
            }
            if (jilFX.particleCount < 10000)
            {
                labShiGuan.chemContainer.chendian_mol_add[labShiGuan.chemContainer.GetYPIndex("ff_NaⅡCO3")] = 0.0002f;
            }
            if (labShiGuan.labRongQi.isZhenDang)
            {
                if (isFirstZhengDang)
                {
                    // On the first frame that isZhenDang is true, the existing particles are
                    // cleared before the higher add rate applies.
                    jilFX.Clear();
                    isFirstZhengDang = false;
                }
                if (jilFX.particleCount < 15000)
                {
                    labShiGuan.chemContainer.chendian_mol_add[labShiGuan.chemContainer.GetYPIndex("ff_NaⅡCO3")] = 0.001f;
                }
            }
            else
            {
                isFirstZhengDang = true;
                if (jilFX.particleCount > 10500)
                {
                    labShiGuan.chemContainer.chendian_mol_reduce[labShiGuan.chemContainer.GetYPIndex("ff_NaⅡCO3")] = 0.0002f;
                }
            }
        }

        NaHCO3 = labShiGuan.chemContainer.GetYPIndex("chengdan_HCO3");

        if (NaHCO3 != -1)
        {
            // Blends from (0, 10, 255, 200)/255 toward (236, 126, 57)/255 by the chengdan_HCO3
            // share of the combined mass. For masses of 1 and 3 for ff_NaⅡCO3, t = 1/(1+3) = 0.25.
            yanseColor = Color.Lerp(new Color(0, 10 / 255f, 255 / 255f, 200 / 255f), new Color(236 / 255f, 126 / 255f, 57 / 255f), labShiGuan.chemContainer.yp_zhiliang[NaHCO3] / (labShiGuan.chemContainer.yp_zhiliang[NaHCO3] + labShiGuan.chemContainer.yp_zhiliang[NaⅡCO3]));
            ChangeColor(jilFX, yanseColor);
        }
    }

	#region 重开实验
	/// <summary>
	/// Unloads unused assets, removes links and reinitialises Lab3D before loading the scene again.
	/// The reload uses the scene name set in Start, not the active scene name read in Awake.
	/// </summary>
	public void CXSY()
	{
        Resources.UnloadUnusedAssets();
		Lab3D.RemoveAllLinkeds();
		Lab3D.Init1();
		UnityEngine.SceneManagement.SceneManager.LoadScene(Lab3D.currentSceneName);
	}
	#endregion
}
