/*
 * Sets up and runs a chemistry scene with three test tubes of water and HCl, two reagent jars
 * (BaCl2 and NaOH) and two containers holding water with a trace of AgCl. Start matches the
 * scene's registered lab objects to the inspector GameObjects and fills their contents. About
 * every 0.1 s, LateUpdate then passes each tube to JingShui, along with that tube's own progress
 * flag and timer. JingShui uses up the tube's HCl according to which reagents have reached it,
 * moves the shared state that picks the instruction message, and tints and releases the
 * precipitate particles. CXSY reloads the scene to restart it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_067_S : MonoBehaviour
{
    /// <summary> 试管 </summary>
    public GameObject gmeShiGuan_1;
    public GameObject gmeShiGuan_2;
    public GameObject gmeShiGuan_3;

    /// <summary> 广口瓶 </summary>
    public GameObject gmeGuangKouPing;

    /// <summary> 广口瓶2 </summary>
    public GameObject gmeGuangKouPing2;

    /// <summary> 实际瓶 </summary>
    public GameObject gmeShiJiPing;

    /// <summary> 实际瓶底盖 </summary>
    public GameObject gmeShiJiPingDiGuan;

    /// <summary>
    /// Chemistry wrappers found in Lab3D.labObjs during Start; they stay null if no registered
    /// object has the matching GameObject.
    /// </summary>
    LabObjectChem labShiGuan_1;
    LabObjectChem labShiGuan_2;
    LabObjectChem labShiGuan_3;

    LabObjectChem labGuangKouPing;
    LabObjectChem labGuangKouPing2;
    LabObjectChem labShiJiPing;
    LabObjectChem labShiJiPingDiGuan;

    /// <summary>
    /// Message progress shared by all three tubes: 0 before any reaction, 1 after the BaCl2-only
    /// step message, 2 after the AgCl step message. Because it only moves forward, each message
    /// appears once in total, not once per tube.
    /// </summary>
    int state;

    public GameObject buttonCXSY;
    /// <summary>
    /// Localized texts are cached in Start so JingShui can show them without looking up the
    /// dictionary each tick.
    /// </summary>
    string strStep2;
    string strBuZhou2;
    string strStep3;
    string strBuZhou3;

	//瓶子静水计时器
	float time_ZhenDang;

	float preTime_ZhenDang;
	//静水状态判断
	int[] isZhenDang = new int[3];
	//静水计时器
	float[] timers = new float[3];

	/// <summary>
	/// Awake runs before Start, so the gas setting and the language table are ready before Start
	/// reads Lab3D.languagesDic.
	/// </summary>
	private void Awake()
    {
        Lab3D.environmentQiTi = 3.ToString();
        Scene currentScene = SceneManager.GetActiveScene();
        string sceneName = currentScene.name;
        Lab3D.LoadLanguages(sceneName);
    }
	private void Start()
	{
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.02f, 0.24f, -0.64f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.02f, 0.2f, 0);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);
        Lab3D.labScene.initCamrea(GameObject.Find("Main Camera").GetComponent<Camera>(), 1);

        Lab3D.currentSceneName = "chm_gao_067_S";

        Lab3D.currentSceneTitleName = "Cl能和Ag反应 &OH能和Mg反应";

        Lab3D.currentSceneNotesName = "Cl-与Ag+反应&SO4与Ba+反应";

        Lab3D.titleNamePY = "三、实验结论";

        // Each branch matches one inspector GameObject. An object that matches none keeps its
        // default contents and menu.
        foreach (var b in Lab3D.labObjs)
        {
            if (b.gmeObj == gmeShiGuan_1)
            {
                // Every menu item on the test tubes is hidden, so the player can only act on them
                // through other objects.
                for (int j = 0; j < b.labMenu.iCount; j++)
                {
                    b.labMenu.iMenuState[j] = (int)EnumMenuState.Hide;
                }
                labShiGuan_1 = b as LabObjectChem;
                labShiGuan_1.chemContainer.AddYP(ChemCalc.formulaH2O, 1.2f);
                labShiGuan_1.chemContainer.AddYP(ChemCalc.formulaHCl, 0.03f);
                // Dissolving is on but its speed is 0, so nothing dissolves until JingShui raises
                // rongJieSpeed to 1 once stirring starts.
                labShiGuan_1.chemContainer.isDissolving = true;
                labShiGuan_1.chemContainer.rongJieSpeed = 0;
            }
            else if (b.gmeObj == gmeShiGuan_2)
            {
                for (int j = 0; j < b.labMenu.iCount; j++)
                {
                    b.labMenu.iMenuState[j] = (int)EnumMenuState.Hide;
                }
                labShiGuan_2 = b as LabObjectChem;
                labShiGuan_2.chemContainer.AddYP(ChemCalc.formulaH2O, 1.2f);
                labShiGuan_2.chemContainer.AddYP(ChemCalc.formulaHCl, 0.03f);
                labShiGuan_2.chemContainer.isDissolving = true;
                labShiGuan_2.chemContainer.rongJieSpeed = 0;
            }
            else if (b.gmeObj == gmeShiGuan_3)
            {
                for (int j = 0; j < b.labMenu.iCount; j++)
                {
                    b.labMenu.iMenuState[j] = (int)EnumMenuState.Hide;
                }
                labShiGuan_3 = b as LabObjectChem;
                labShiGuan_3.chemContainer.AddYP(ChemCalc.formulaH2O, 1.2f);
                labShiGuan_3.chemContainer.AddYP(ChemCalc.formulaHCl, 0.03f);
                labShiGuan_3.chemContainer.isDissolving = true;
                labShiGuan_3.chemContainer.rongJieSpeed = 0;
            }
            else if (b.gmeObj == gmeGuangKouPing)
            {
                labGuangKouPing = b as LabObjectChem;
                labGuangKouPing.chemContainer.AddYP(ChemCalc.formulaBaCl2, 0.3f);
                // The reagent jars keep their contents but get no menu.
                labGuangKouPing.isMenuEnable = false;
            }
            else if (b.gmeObj == gmeGuangKouPing2)
            {
                labGuangKouPing2 = b as LabObjectChem;
                labGuangKouPing2.chemContainer.AddYP(ChemCalc.formulaNaOH, 0.2f);
                labGuangKouPing2.isMenuEnable = false;
            }
            else if (b.gmeObj == gmeShiJiPing)
            {
                labShiJiPing = b as LabObjectChem;
                // The amount of water is given in millilitres here, while the AgCl amount uses the
                // AddYP unit.
                labShiJiPing.chemContainer.AddYP_By_ml(ChemCalc.formulaH2O, 50);
                labShiJiPing.chemContainer.AddYP(ChemCalc.formulaAgCl, 5e-05f);
            }
            else if (b.gmeObj == gmeShiJiPingDiGuan)
            {
                labShiJiPingDiGuan = b as LabObjectChem;
                labShiJiPingDiGuan.chemContainer.AddYP_By_ml(ChemCalc.formulaH2O, 2);
                labShiJiPingDiGuan.chemContainer.AddYP(ChemCalc.formulaAgCl, 0.000002f);
            }
        }

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["开始试验"];

        // Shows the first instruction, which matches state 0. Messages for later steps are shown
        // from JingShui.
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["实验步骤一"], Lab3D.languagesDic["实验现象一"]);

        strBuZhou2 = Lab3D.languagesDic["可观察到硫酸根离子与钡离子反应"];
        strBuZhou3 = Lab3D.languagesDic["可观察到氯离子和银离子反应"];
        strStep2 = Lab3D.languagesDic["吸出碱"];
        strStep3 = Lab3D.languagesDic["往试验瓶中倒入盐酸"];

        Lab3D.mouseState = MouseState.None;
    }
    // Update is called once per frame
    private void LateUpdate()
    {
        // The per-tube updates are throttled to one tick whenever more than 0.1 s has built up. At
        // 60 fps that is about every 7 frames.
        time_ZhenDang += Time.deltaTime;
        if (time_ZhenDang > 0.1f)
        {
            time_ZhenDang = 0;
            // Each tube gets its own slots in isZhenDang and timers, so one tube's reaction does
            // not advance another's.
            JingShui(labShiGuan_1, ref isZhenDang[0], ref timers[0]);
            JingShui(labShiGuan_2, ref isZhenDang[1], ref timers[1]);
            JingShui(labShiGuan_3, ref isZhenDang[2], ref timers[2]);
        }
    }
    /// <summary>
    /// zhenDang goes from 0 to 1 when solid first appears in the tube, then to 2 once the JiaoHeW
    /// child is active. Nothing in this class moves it back. All amounts use the current frame's
    /// deltaTime, not the 0.1 s tick interval.
    /// </summary>
    void JingShui(LabObjectChem labObj,ref int zhenDang,ref float timer)
    {
        // Tubes without HCl are skipped entirely. The HCl index is reused below for the
        // precipitate and consumption arrays.
        int ioh = labObj.chemContainer.GetYPIndex(ChemCalc.formulaHCl);
        if (ioh == -1)
        {
            return;
        }
        GameObject jhW = Lab3D.GetChildGameObjectByName(labObj.gmeObj, "JiaoHeW");
        // The stirring object is switched on only once, the first time the container reports solid
        // volume.
        if (labObj.labRongQi.solidV > 0 && zhenDang == 0)
        {
            jhW.SetActive(true);
            zhenDang = 1;
        }
        if (jhW.activeSelf)
        {
            labObj.labRongQi.isJiaoBan = true;
            labObj.chemContainer.rongJieSpeed = 1;
            zhenDang = 2;
            labObj.chemContainer.chendian_mol_add[ioh] += Time.deltaTime * 0.01f;
            // With BaCl2 present, HCl is used up ten times faster once AgCl is also present. For
            // example, at deltaTime 0.016 a tick removes 0.00016 instead of 0.000016.
            if (labObj.chemContainer.GetYPIndex(ChemCalc.formulaBaCl2) != -1 && labObj.chemContainer.yp_mol[ioh] > 0)
            {
                if (labObj.chemContainer.GetYPIndex(ChemCalc.formulaAgCl) != -1)
                {
                    labObj.chemContainer.yp_mol[ioh] -= Time.deltaTime * 0.01f;
                    // The AgCl message can only follow the BaCl2 message, because state must
                    // already be 1.
                    if (state == 1)
                    {
                        _MessageTiShi_S._instance.ShowMessage(strStep3, strBuZhou3);
                        state = 2;
                    }
                }
                else
                {
                    labObj.chemContainer.yp_mol[ioh] -= Time.deltaTime * 0.001f;
                    if (state == 0)
                    {
                        _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
                        state = 1;
                    }
                }
            }
            // The NaOH check is separate from the BaCl2 check, so a tube holding both has its HCl
            // reduced by both in one tick.
            if (labObj.chemContainer.GetYPIndex(ChemCalc.formulaNaOH) != -1 && labObj.chemContainer.yp_mol[ioh] > 0)
            {
                labObj.chemContainer.yp_mol[ioh] -= Time.deltaTime * 0.01f;
            }
            // While the stirring object is active, timer is also raised again below. It therefore
            // advances by two deltaTimes per tick, about 0.033 at 60 fps, and passes 3 after
            // roughly 90 ticks.
            timer += Time.deltaTime;
        }
        // Particle work starts only once stirring has begun (zhenDang 2). Until then the tube only
        // waits for solid.
        if (zhenDang != 2)
        {
            return;
        }
        ParticleSystem ps = Lab3D.GetChildGameObjectByName(labObj.gmeObj, "CPTP").GetComponent<ParticleSystem>();
        timer += Time.deltaTime;
        // This repeats the branch above, so HCl is reduced a second time per tick, and it sets the
        // precipitate tint.
        if (labObj.chemContainer.GetYPIndex(ChemCalc.formulaBaCl2) != -1 && labObj.chemContainer.yp_mol[ioh] > 0)
        {
            if (labObj.chemContainer.GetYPIndex(ChemCalc.formulaAgCl) != -1)
            {
                labObj.chemContainer.yp_mol[ioh] -= Time.deltaTime * 0.01f;
                ChangeChenDianColor(ps, timer);
                // Color.Lerp clamps its factor to 0–1. The tint stays at the first colour until
                // timer reaches 1, is halfway at 2 ((2-1)/2 = 0.5), and is fully at the second
                // colour from 3.
                ps.GetComponent<Renderer>().material.SetColor("_TintColor", Color.Lerp(new Color(0.29803923f, 0.32156864f, 0.22745098f, 0.1882353f), new Color(0.5882353f, 0.29411766f, 0f, 0.15686275f), (timer - 1) / 2));
            }
            else
            {
                // Without AgCl, consumption stops at 0.01, so some HCl remains in the tube.
                if (labObj.chemContainer.yp_mol[ioh] > 0.01f)
                {
                    labObj.chemContainer.yp_mol[ioh] -= Time.deltaTime * 0.001f;
                }
                ChangeChenDianColor(ps, timer);
                // timer / 2.5 gives full colour at 2.5, for example halfway at 1.25.
                ps.GetComponent<Renderer>().material.SetColor("_TintColor", Color.Lerp(new Color(0.29803923f, 0.32156864f, 0.22745098f, 0.15686275f), new Color(0.7019608f, 0.5529412f, 0.16862746f, 0.15686275f), timer / 2.5f));
            }
        }
        if (labObj.chemContainer.GetYPIndex(ChemCalc.formulaNaOH) != -1 && labObj.chemContainer.yp_mol[ioh] > 0)
        {
            labObj.chemContainer.yp_mol[ioh] -= Time.deltaTime * 0.01f;
            ChangeChenDianColor(ps, timer);
            ps.GetComponent<Renderer>().material.SetColor("_TintColor", Color.Lerp(new Color(0.29803923f, 0.32156864f, 0.22745098f, 0.1882353f), new Color(0.39215687f, 0.19607843f, 0.19607843f, 0.15686275f), timer / 2.5f));
        }
        // Any H2O entries tagged S1 or S2 are zeroed every tick while the tube reacts.
        int jcl = labObj.chemContainer.GetYPIndex(ChemCalc.formulaH2O + "S1");
        if (jcl != -1)
        {
            labObj.chemContainer.yp_mol[jcl] = 0;
        }
        int jcl2 = labObj.chemContainer.GetYPIndex(ChemCalc.formulaH2O + "S2");
        if (jcl2 != -1)
        {
            labObj.chemContainer.yp_mol[jcl2] = 0;
        }
        // After 3 seconds of timer the particles' velocity over lifetime is enabled once. The
        // early return keeps later ticks from setting it again.
        if (timer > 3)
        {
            if (ps.velocityOverLifetime.enabled)
            {
                return;
            }
            //发射沉淀
            var vol = ps.velocityOverLifetime;
            vol.enabled = true;
        }
    }
    /// <summary>
    /// Sets every live particle's start size to 0.001. liveTime does not affect the result.
    /// </summary>
    private void ChangeChenDianColor(ParticleSystem ps, float liveTime)
    {
        ParticleSystem.Particle[] particles;
        int particleCount;
        int i = 0;
        // A stopped system is left unchanged. The buffer is sized to the current count, and
        // SetParticles writes back only as many as GetParticles filled.
        if (ps.isPlaying)
        {
            particles = new ParticleSystem.Particle[ps.particleCount];
            particleCount = ps.GetParticles(particles);
            for (; i < particleCount; i++)
            {
                particles[i].startSize = 0.001f;
            }
            ps.SetParticles(particles, particleCount);
        }
    }
    /// <summary>
    /// Linked objects and Lab3D state are cleared before the reload, so the scene starts again from
    /// Start's initial contents.
    /// </summary>
    public void CXSY()
    {
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
