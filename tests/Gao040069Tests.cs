using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Gao040069Tests
{
    // A test tube as the scene holds one: laid out as its prefab, registered by _ShiGuan_S.
    static LabObjectChem Tube(string name) { return (LabObjectChem)Lab3D.FindLabObjectByGameObject(ApparatusSZTests.LayShiGuan(name)); }

    [Fact]
    public void Experiment047SetsEachTubesRateByTheReactionThatRan()
    {
        ApparatusARTests.Bench();
        new GameObject("Main Camera").AddComponent<Camera>();
        var button = new GameObject("buttonCXSY");
        button.AddComponent<RectTransform>();
        var caption = new GameObject("Text");
        caption.AddComponent<Text>();
        caption.transform.SetParent(button.transform);
        LabObjectChem t1 = Tube("ShiGuan_20ml"), t2 = Tube("ShiGuan_20ml"), t3 = Tube("ShiGuan_20ml");

        var s = new GameObject("chm_gao_047").AddComponent<chm_gao_047_S>();
        s.gmeShiGuan_1 = t1.gmeObj; s.gmeShiGuan_2 = t2.gmeObj; s.gmeShiGuan_3 = t3.gmeObj; s.buttonCXSY = button;
        FrameLoop.Step();

        Assert.Equal("CXSY_00", caption.GetComponent<Text>().text); // Awake loaded the tables: the caption's entry holds its key
        Assert.Equal(-1, t1.labMenu.iMenuState[2]);
        Assert.Equal(0.5f, t1.chemContainer.fanYingSpeed);

        // Water in but no reaction yet: the rate stays; once a reaction has run, it picks the rate.
        foreach (var t in new[] { t1, t2, t3 }) t.chemContainer.AddYP_By_ml(ChemCommon.yp_shui.symbol, 2f);
        FrameLoop.RunSeconds(0.2f);
        Assert.Equal(0.5f, t1.chemContainer.fanYingSpeed);

        // Each tube takes up zinc and acid (fcs[0]) and barium chloride and sodium sulphate (fcs[1]); a trace of
        // sodium sulphate in the first tube and of zinc in the second is used up in the first step.
        string Tag(string sign, string tag) { return sign + StringTable.Get(25760) + tag + StringTable.Get(29126); }
        foreach (var t in new[] { t1, t2, t3 })
        {
            t.chemContainer.AddYP(Tag("Zn", "s"), t == t2 ? 1e-6f : 0.01f); t.chemContainer.AddYP(Tag("HCl", "aq"), 0.05f);
            t.chemContainer.AddYP(Tag("BaCl2", "aq"), 0.01f); t.chemContainer.AddYP(Tag("Na2SO4", "aq"), t == t1 ? 1e-6f : 0.01f);
        }
        FrameLoop.RunSeconds(1f);
        Assert.Equal(0.03f, t1.chemContainer.fanYingSpeed);
        Assert.Equal(0.1f, t2.chemContainer.fanYingSpeed);
        Assert.Equal(0.15f, t3.chemContainer.fanYingSpeed);

        RestartReloadsItsOwnScene(button, s.CXSY);
    }

    // The restart button, wired to the controller's CXSY as in the scene, reloads this experiment's own scene.
    internal static void RestartReloadsItsOwnScene(GameObject button, UnityEngine.Events.UnityAction cxsy)
    {
        string scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        Button restart = button.AddComponent<Button>();
        restart.onClick.AddListener(cxsy);
        restart.onClick.Invoke();
        FrameLoop.Step();
        Assert.Equal(scene, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    // chm_gao_050's 3 mL test tube, laid out as its prefab, shaken from its menu: it swings about its pivot.
    [Fact]
    public void Experiment050SmallTubeShakenFromItsMenuSwings()
    {
        ApparatusARTests.Bench();
        GameObject tube = ApparatusARTests.Lay<chm_gao_050_ShiGuan_S>("zl_ShiGuan30", new Vector3(0.024f, 0.02146f, 0.024f), "zl_ShiGuanZhangKuai0",
            new[] { "zl_ShiGuanS_body", "LinkToCenter", "LinkByCenterShiGuanKou", "hitPoint", "zl_ShiGuanLiquid", "zl_ShiGuanGas", "zl_ShiGuanSolid", "zl_ShiGuanSolidFenMo" },
            "zl_ShiGuanParticleQiPaoTypeA", "zl_ShiGuanParticleQiPaoTypeB", "zl_ShiGuanParticleChenDianTypeA", "zl_ShiGuanParticleChenDianTypeB", "psParticleSteam").gameObject;
        FrameLoop.Step();
        ApparatusSZTests.PressMenu<PMBZhenDang_S>(tube);
        FrameLoop.Run(10);
        Assert.NotEqual(Vector3.zero, tube.transform.eulerAngles);
    }

    internal static T Kid<T>(string name, Transform parent) where T : Component
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    // A scene's step panel and restart button (with its caption) as the scene holds them.
    internal static _MessageTiShi_S StepPanel(out GameObject button)
    {
        var tiShiObj = new GameObject("PanelTiShi", typeof(RectTransform));
        tiShiObj.SetActive(false);
        var tiShi = tiShiObj.AddComponent<_MessageTiShi_S>();
        tiShi.message = Kid<Text>("Message", tiShi.transform);
        tiShi.buZhou = Kid<Text>("BuZhou", tiShi.transform);
        tiShi.gmeScrollView = Kid<RectTransform>("ScrollView", tiShi.transform).gameObject;
        Kid<RectTransform>(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(141028), tiShi.gmeScrollView.transform);
        tiShi.message_SV = Kid<Text>("MessageSV", tiShi.gmeScrollView.transform);
        tiShiObj.SetActive(true);
        button = Kid<RectTransform>("buttonCXSY", null).gameObject;
        Kid<Text>("Text", button.transform);
        return tiShi;
    }

    // chm_gao_061 (sodium sulfate in two tubes): the reagent bottle's dropper, filled by the scene and squeezed over
    // the first tube, drips into it; the step panel shows step 2 only once sodium sulfate has reached that tube.
    [Fact]
    public void Experiment061ShowsStep2OnlyOnceTheSaltReachesTheFirstTube()
    {
        ApparatusARTests.Bench();
        new GameObject("2Camera").AddComponent<Camera>();
        new GameObject("Canvas_PanelAll_UI", typeof(RectTransform), typeof(Canvas));
        _MessageTiShi_S tiShi = StepPanel(out GameObject button);
        LabObjectChem t1 = Tube("ShiGuan_20ml"), t2 = Tube("ShiGuan_20ml");
        foreach (var t in new[] { t1, t2 }) Kid<ParticleSystem>("粉末A", t.gmeObj.transform);   // each tube's powder effect
        var mouth = new GameObject("TC_Dao") { layer = LayerMask.NameToLayer("TC_Dao") };   // the first tube's box that a dropper casts down for
        mouth.transform.SetParent(t1.gmeObj.transform, false);
        BoxCollider box = mouth.AddComponent<BoxCollider>();
        box.center = new Vector3(0f, 0.075f, 0f);
        box.size = new Vector3(0.02f, 0.15f, 0.02f);

        // The reagent bottle's dropper as its prefab holds it, with its pick box, above the first tube: the strip
        // with the squeeze clip's Animator and the rubber bulb, the link point and its meshes.
        var dropper = new GameObject("ChemObj2_DiGuan") { tag = "Key_Player" };
        dropper.SetActive(false);
        dropper.transform.position = t1.gmeObj.transform.position + new Vector3(0f, 0.2f, 0f);
        dropper.AddComponent<BoxCollider>().size = new Vector3(0.02f, 0.08f, 0.02f);
        var strip = new GameObject("Mesh_ShiTiao_HorLying", typeof(Animator));
        strip.transform.SetParent(dropper.transform, false);
        new GameObject("Mesh_JiaoTou", typeof(SkinnedMeshRenderer)).transform.SetParent(strip.transform, false);
        ApparatusARTests.Lay<_ShiJiPingDiGuan_S>(dropper, Vector3.one, "Mesh_KeLi_", new[] { "LinktoCenter", "LiquidMesh", "GasMesh", "SolidMesh", "Mesh_FenMo" });
        Lab3D.UpdatePlayerAndPlayerControl();

        Camera main = LabFrameworkTests.LabCamera().GetComponent<Camera>();
        var s = new GameObject("chm_gao_061").AddComponent<chm_gao_061_S>();
        s.gmeShiGuan = t1.gmeObj; s.gmeShiGuan2 = t2.gmeObj; s.gmeShiJiPingDiGuan = dropper; s.buttonCXSY = button;
        FrameLoop.RunSeconds(1f);
        Assert.Equal("step2", tiShi.buZhou.text);   // the start's step (each table entry holds its key)

        // Clicked and held, the dropper is picked and its strip goes on the held tool's layer, as the pick would put it
        // there if its hidden layer name (str#2812) could be read; held, it drips every half second, and once on release.
        Input.mousePosition = main.WorldToScreenPoint(dropper.transform.position);
        Input.SetMouseButton(0, true);
        FrameLoop.Step();
        strip.layer = LayerMask.NameToLayer("TC_MuDaoShui");
        FrameLoop.RunSeconds(1.25f);
        Input.SetMouseButton(0, false);
        FrameLoop.Run(2);
        _ShuiDi_S[] drops = Object.FindObjectsOfType<_ShuiDi_S>();
        Assert.Equal(3, drops.Length);
        float held = t1.chemContainer.all_yeti_tiji;
        foreach (_ShuiDi_S drop in drops) drop.transform.position += Vector3.down * 0.2f;   // the engine's gravity: they fall into the tube
        FrameLoop.Step();
        Assert.Empty(Object.FindObjectsOfType<_ShuiDi_S>());
        Assert.Equal(held + 3 * 0.05f, t1.chemContainer.all_yeti_tiji, 4);
        Assert.True(t1.chemContainer.GetYPIndex("Na2SO4") != -1);   // the drops carry the salt with them
        FrameLoop.Step();
        Assert.Equal("step2_tip", tiShi.buZhou.text);
    }

    // chm_gao_067 (chloride and sulfate tests in three tubes of acid): once solid shows in a tube, its stirrer
    // (JiaoHeW) switches on and dissolving starts.
    [Fact]
    public void Experiment067StirsATubeOnceSolidShowsInIt()
    {
        ApparatusARTests.Bench();
        new GameObject("Main Camera").AddComponent<Camera>();
        StepPanel(out GameObject button);
        LabObjectChem t1 = Tube("ShiGuan_20ml"), t2 = Tube("ShiGuan_20ml"), t3 = Tube("ShiGuan_20ml");
        foreach (var t in new[] { t1, t2, t3 })   // each tube's stirrer (off) and precipitate particles
        {
            Kid<RectTransform>("JiaoHeW", t.gmeObj.transform).gameObject.SetActive(false);
            Kid<ParticleSystem>("CPTP", t.gmeObj.transform);
        }
        var s = new GameObject("chm_gao_067").AddComponent<chm_gao_067_S>();
        s.gmeShiGuan_1 = t1.gmeObj; s.gmeShiGuan_2 = t2.gmeObj; s.gmeShiGuan_3 = t3.gmeObj; s.buttonCXSY = button;
        GameObject Stirrer(LabObjectChem t) { return t.gmeObj.transform.Find("JiaoHeW").gameObject; }
        FrameLoop.RunSeconds(0.5f);
        Assert.False(Stirrer(t1).activeSelf);

        t1.chemContainer.AddYP(ChemCalc.formulaAgCl, 0.001f);
        FrameLoop.RunSeconds(0.5f);
        Assert.True(Stirrer(t1).activeSelf);
        Assert.Equal(1f, t1.chemContainer.rongJieSpeed);
        Assert.False(Stirrer(t2).activeSelf);
    }
}
