/*
 * Sets up and runs one chemistry scene with a reagent bottle, a dropper and two test tubes. Start
 * configures the camera and scene names, matches the assigned GameObjects against Lab3D.labObjs to
 * fill each container and hide menu entries, and caches the "粉末A" particle system of each tube.
 * Update drives each tube's precipitate particles from the Na2SO4 amount in its chemContainer.
 * LateUpdate then hands both systems to LabRongQi.PSXiuZheng, and CXSY reloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_061_S : MonoBehaviour
{
    public GameObject gmeShiJiPing;
    public GameObject gmeShiJiPingDiGuan;
    public GameObject gmeShiGuan;
    public GameObject gmeShiGuan2;
    LabObjectChem labShiJiPing;
    LabObjectChem labShiJiPingDiGuan;
    LabObjectChem labShiGuan;
    LabObjectChem labShiGuan2;
    ParticleSystem psShaoBeiChenDianTypeA;
    /// <summary>
    /// MainModule is a handle onto the particle system, so setting maxParticles through it changes
    /// the live system.
    /// </summary>
    ParticleSystem.MainModule main_ShiGuan1;
    ParticleSystem psShiGuanChenDianTypeA;
    ParticleSystem.MainModule main_ShiGuan2;
    int state;
    public GameObject buttonCXSY;
    string strStep2;
    string strBuZhou2;
    /// <summary>
    /// -1 means the substance has not yet been found in that tube. Update keeps calling GetYPIndex
    /// until it is.
    /// </summary>
    int indexNa2SO4_ShiGuan1 = -1;
    int indexNa2SO4_ShiGuan2 = -1;
    int indexC12H22O11_ShiGuan2 = -1;

    private void Awake() {
        // Loads languages in Awake so that languagesDic is filled before Start reads the button
        // text and step messages.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.21f, -0.5f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.17f, 0.0f);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
        Lab3D.labScene.initCamrea(GameObject.Find("2Camera").GetComponent<Camera>(), 1);
        // CXSY reloads whatever name is stored here, so this is the scene that a restart opens.
        Lab3D.currentSceneName = "SpecialLab_KqlqHzxNa2SO4_S";
        Lab3D.currentSceneTitleName = "化学实验模拟系统";
        {
            Lab3D.currentSceneNotesName = "实验中学\n王小明\nLabTeam";
            Lab3D.titleNamePY = "SP_Title";
        }
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0f);

        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeShiJiPing)
            {
                labShiJiPing = labObj as LabObjectChem;
                labShiJiPing.chemContainer.AddYP_By_ml("H2O", 50);
                labShiJiPing.chemContainer.AddYP("Na2SO4", 0.1f);
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan)
            {
                labShiJiPingDiGuan = labObj as LabObjectChem;
                labShiJiPingDiGuan.chemContainer.AddYP_By_ml("H2O", 2);
                labShiJiPingDiGuan.chemContainer.AddYP("Na2SO4", 0.004f);
            }
            else if (labObj.gmeObj == gmeShiGuan)
            {
                // For the first tube, every menu entry from index 3 onward is hidden, and entries
                // 0 to 2 keep their state.
                for (int i = 3; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiGuan = labObj as LabObjectChem;
                labShiGuan.chemContainer.AddYP_By_ml("H2O", 5);
                labShiGuan.chemContainer.AddYP("C12H22O11", 0.005f);
                psShaoBeiChenDianTypeA = Lab3D.GetChildGameObjectByName(gmeShiGuan, "粉末A").GetComponent<ParticleSystem>();
                main_ShiGuan1 = psShaoBeiChenDianTypeA.main;
            }
            else if (labObj.gmeObj == gmeShiGuan2)
            {
                // For the second tube, every menu entry except index 2 is hidden.
                for (int i = 0; i < labObj.labMenu.iCount; i++)
                {
                    if (i == 2) continue;
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiGuan2 = labObj as LabObjectChem;
                labShiGuan2.chemContainer.AddYP_By_ml("H2O", 5);
                psShiGuanChenDianTypeA = Lab3D.GetChildGameObjectByName(gmeShiGuan2, "粉末A").GetComponent<ParticleSystem>();
                main_ShiGuan2 = psShiGuanChenDianTypeA.main;
            }
        }
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["cxsy"];
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["step2"], Lab3D.languagesDic["buzhou2"]);
        strBuZhou2 = Lab3D.languagesDic["buzhou2_tip"];
        strStep2 = Lab3D.languagesDic["step2_tip"];
        Lab3D.mouseState = MouseState.None;
    }

    private void LateUpdate()
    {
        // This runs in LateUpdate so the correction sees the positions and emissions that Update
        // set earlier in the same frame.
        LabRongQi.PSXiuZheng(psShaoBeiChenDianTypeA, labShiGuan, psShaoBeiChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(psShiGuanChenDianTypeA, labShiGuan2, psShiGuanChenDianTypeA.transform.localPosition, 1);
    }

    void Update()
    {
        // The emitter sits one start size below the tube's cut plane.
        psShaoBeiChenDianTypeA.transform.localPosition = new Vector3(0, labShiGuan.labRongQi.cutPlanePosition.y - psShaoBeiChenDianTypeA.startSize, 0);
        // When the index is first found, this else-if skips emission for that frame, so particles
        // start on the following frame.
        if (indexNa2SO4_ShiGuan1 == -1)
        {
            indexNa2SO4_ShiGuan1 = labShiGuan.chemContainer.GetYPIndex("Na2SO4");
        }
        else if (labShiGuan.labRongQi.liquidV > 0.00001f)
        {
            if (psShaoBeiChenDianTypeA.isPlaying == false)
                psShaoBeiChenDianTypeA.Play();
            // Two particles per 0.0001 mol, truncated. For 0.00053 mol, 0.00053/0.0001 = 5.3,
            // which becomes 5, giving 10 particles. Emission only tops up the missing count.
            main_ShiGuan1.maxParticles = (int)((labShiGuan.chemContainer.yp_mol[indexNa2SO4_ShiGuan1] / 0.0001f)) * 2;
            if (psShaoBeiChenDianTypeA.particleCount < main_ShiGuan1.maxParticles)
                psShaoBeiChenDianTypeA.Emit(main_ShiGuan1.maxParticles - psShaoBeiChenDianTypeA.particleCount);
        }
        // Checked separately from the branch above, so an emptied tube clears and stops its
        // particles in any frame.
        if (labShiGuan.labRongQi.liquidV < 0.00001f && psShaoBeiChenDianTypeA.isPlaying == true)
        {
            psShaoBeiChenDianTypeA.Clear();
            psShaoBeiChenDianTypeA.Stop();
        }

        psShiGuanChenDianTypeA.transform.localPosition = new Vector3(0, labShiGuan2.labRongQi.cutPlanePosition.y - psShiGuanChenDianTypeA.startSize, 0);
        if (indexNa2SO4_ShiGuan2 == -1)
            indexNa2SO4_ShiGuan2 = labShiGuan2.chemContainer.GetYPIndex("Na2SO4");
        if (indexC12H22O11_ShiGuan2 == -1)
            indexC12H22O11_ShiGuan2 = labShiGuan2.chemContainer.GetYPIndex("C12H22O11");
        // The second tube shows precipitate only when both Na2SO4 and C12H22O11 have been found in
        // it.
        if (indexC12H22O11_ShiGuan2 != -1 && indexNa2SO4_ShiGuan2 != -1)
        {
            if (labShiGuan2.chemContainer.yp_mol[indexNa2SO4_ShiGuan2] > 0)
            {
                if (psShiGuanChenDianTypeA.isPlaying == false)
                    psShiGuanChenDianTypeA.Play();
                main_ShiGuan2.maxParticles = (int)((labShiGuan2.chemContainer.yp_mol[indexNa2SO4_ShiGuan2] / 0.0001f)) * 2;
                if (psShiGuanChenDianTypeA.particleCount < main_ShiGuan2.maxParticles)
                    psShiGuanChenDianTypeA.Emit(main_ShiGuan2.maxParticles - psShiGuanChenDianTypeA.particleCount);
                // While the tube is shaken, Na2SO4 is set to 0 after this frame's emission. The
                // next frame then takes the else branch and clears and stops the particles.
                if (labShiGuan2.labRongQi.isZhenDang == true)
                    labShiGuan2.chemContainer.yp_mol[indexNa2SO4_ShiGuan2] = 0;
            }
            else if (psShiGuanChenDianTypeA.isPlaying == true)
            {
                psShiGuanChenDianTypeA.Clear();
                psShiGuanChenDianTypeA.Stop();
            }
        }

        // Once Na2SO4 appears in the first tube, the step 2 tip text replaces the opening message
        // and is shown again every frame.
        if (indexNa2SO4_ShiGuan1 != -1)
            _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
    }

    public void CXSY()
    {
        // Clears links and resets Lab3D state before the reload, so the new scene starts without
        // objects left from this run.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
