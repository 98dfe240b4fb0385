using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ApparatusARTests
{
    // An apparatus laid out as its prefab: the mesh children its Awake finds by name (the first is the
    // body, at the given scale) with the ten granule meshes <keLi>0..9, the particle-system children,
    // and its public ParticleSystem and GameObject fields pointing at the children of their names.
    internal static T Lay<T>(string name, Vector3 body, string keLi, string[] meshes, params string[] particles) where T : MonoBehaviour
    {
        var root = new GameObject(name);
        root.SetActive(false);
        return Lay<T>(root, body, keLi, meshes, particles);
    }
    // The same on a root already holding the prefab's other parts, kept inactive until laid out.
    internal static T Lay<T>(GameObject root, Vector3 body, string keLi, string[] meshes, params string[] particles) where T : MonoBehaviour
    {
        root.AddComponent<Rigidbody>().mass = 0.05f;
        foreach (string m in meshes.Concat(Enumerable.Range(0, 10).Select(i => keLi + i)))
        {
            var g = new GameObject(m); g.transform.SetParent(root.transform, false); g.AddComponent<MeshFilter>(); g.AddComponent<MeshRenderer>();
        }
        root.transform.GetChild(0).localScale = body;
        foreach (string p in particles)
        {
            var g = new GameObject(p); g.transform.SetParent(root.transform, false); g.AddComponent<ParticleSystem>(); g.AddComponent<ParticleSystemRenderer>();
        }
        T script = root.AddComponent<T>();
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.FieldType == typeof(ParticleSystem)))
            f.SetValue(script, root.transform.Find(f.Name).GetComponent<ParticleSystem>());
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.FieldType == typeof(GameObject) && root.transform.Find(f.Name) != null))
            f.SetValue(script, root.transform.Find(f.Name).gameObject);
        root.SetActive(true);
        return script;
    }

    // The separating funnel as its prefab holds it, on a root already holding its valve canvas.
    internal static _FenYeLouDou_S LayFenYeLouDou(GameObject root)
    {
        return Lay<_FenYeLouDou_S>(root, Vector3.one, "$FenYeLouDou_yanghuatledi keli", new[] { "3_FenYeLouDou", "4_FenYeLouDou", "$FenYeLouDou_yeti monjin kuah$janhz", "$标记点$jalkz",
            "$FenYeLouDou_yeti 3 stige", "$FenYeLouDou_quqi stige", "$FenYeLouDou_yanghuatledi", "$FenYeLouDou_yanghuatledi fenmo", "gmeShapeKaiGuan" },
            "PSQiPaoTypeA", "PSQiPaoTypeB", "PSChenDianTypeA", "PSChenDianTypeB", "psQiPaoTypeC1");
    }

    // The lab as a lab scene holds it: a bench, RunChemLab_S, whose first frame starts the kernel.
    internal static RunChemLab_S Bench()
    {
        System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        FrameLoop.Reset();
        Lab3D.Init();
        Lab3D.LoadLanguages(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name); // as each scene's start does
        Lab3D.labScene = new LabScene { desktopMin = new Vector3(-1f, 0f, -1f), desktopMax = new Vector3(1f, 1f, 1f) };
        ChemCommon.fRunSpeed = ChemCommon.fRongJieSpeed = 1f;
        var run = new GameObject("RunChemLab").AddComponent<RunChemLab_S>();
        FrameLoop.Step(); // its first frame starts the kernel
        return run;
    }
    static string Tag(string sign, string tag) { return sign + StringDecryptor.Decrypt(25760) + tag + StringDecryptor.Decrypt(29126); }
    static float Mol(ChemContainer c, string symbol) { int i = c.GetYPIndex(symbol); return i < 0 ? 0f : c.yp_mol[i]; }
    internal static ChemContainer Contents(Component apparatus) { return ((LabObjectChem)Lab3D.FindLabObjectByGameObject(apparatus.gameObject)).chemContainer; }
    // The exceptions that the scripts' messages log, as Unity's console shows them, while run runs.
    internal static int Thrown(System.Action run)
    {
        int thrown = 0;
        Application.LogCallback count = (text, stack, type) => { if (type == LogType.Exception) thrown++; };
        Application.logMessageReceived += count;
        run();
        Application.logMessageReceived -= count;
        return thrown;
    }

    [Fact]
    public void FunnelRegistersAndZincInItsAcidGivesHydrogen()
    {
        Bench();
        var funnel = Lay<_ChangJingLouDou_S>("Chongqilou", Vector3.one, "SolidMeshKeLi", new[] { "Body", "LiquidMesh", "LiquidGasMesh", "SolidMesh", "SolidMeshFenMo" },
            "PSQiPaoTypeA", "PSQiPaoTypeB", "PSChenDianTypeA", "PSChenDianTypeB", "psQiPaoTypeC1");
        FrameLoop.Step();
        ChemContainer c = Contents(funnel);
        Assert.Equal(55e-6f, c.fMaxV);
        c.AddYP_By_ml(ChemCommon.yp_shui.symbol, 10f);
        c.AddYP(Tag("Zn", "s"), 0.01f);
        c.AddYP(Tag("HCl", "aq"), 0.02f);
        FrameLoop.RunSeconds(1f);
        Assert.InRange(Mol(c, "H2"), 0.0005f, 0.0012f);   // 0.001 mol/s at room temperature

        // Set over a beaker, the funnel runs out through its stem into it, at 10 ml a second.
        funnel.transform.position = new Vector3(0f, 0.2f, 0f);
        GameObject shaoBei = ApparatusSZTests.LayShaoBei(new Vector3(0f, 0.05f, 0f));
        shaoBei.SetActive(true);
        ChemContainer beaker = Contents(shaoBei.transform);
        float held = c.all_yeti_tiji;
        FrameLoop.RunSeconds(0.5f);
        Assert.InRange(held - c.all_yeti_tiji, 4f, 6f);
        Assert.Equal(held - c.all_yeti_tiji, beaker.all_yeti_tiji, 2);
        FrameLoop.RunSeconds(2f);
        Assert.Equal(0f, c.all_yeti_tiji, 3);

        // Water with silver iodide precipitated in it (from silver nitrate and potassium iodide) runs
        // into the beaker, its precipitate last; filled past its 55 ml it keeps no more and runs on.
        int thrown = 0;
        Application.LogCallback count = (text, stack, type) => { if (type == LogType.Exception) thrown++; };
        Application.logMessageReceived += count;
        c.AddYP_By_ml(ChemCommon.yp_shui.symbol, 10f);
        c.AddYP(Tag("AgNO3", "aq"), 0.0002f);
        c.AddYP(Tag("KI", "aq"), 0.0002f);
        FrameLoop.RunSeconds(1.5f);
        float silverIodide = Mol(beaker, "AgI");
        c.AddYP_By_ml(ChemCommon.yp_shui.symbol, 100f);
        FrameLoop.Step();
        held = c.all_yeti_tiji;
        FrameLoop.RunSeconds(0.5f);
        Application.logMessageReceived -= count;
        Assert.Equal(0, thrown);
        Assert.Equal(0.0002f, silverIodide, 6);
        Assert.True(held <= 55f);
        Assert.InRange(held - c.all_yeti_tiji, 4f, 6f);

        // A beaker standing a hair off upright (turned -0.5 degrees about z, read as 359.5) still takes the stream.
        shaoBei.transform.eulerAngles = new Vector3(0f, 0f, -0.5f);
        held = c.all_yeti_tiji;
        FrameLoop.RunSeconds(0.5f);
        Assert.InRange(held - c.all_yeti_tiji, 4f, 6f);
    }

    [Fact]
    public void LiangTongRegistersAndHoldsWhatIsPouredIn()
    {
        Bench();
        var cylinder = Lay<_LiangTong_S>("GAQP_Gmb", new Vector3(0.4343f, 0.4343f, 0.4343f), "SolidMeshKeLi", new[] { "LiangTong", "LiquidMesh", "GasMesh", "SolidMesh", "SolidMeshFenMo" },
            "PSQiPaoTypeA", "PSQiPaoTypeB", "PSChenDianTypeA", "PSChenDianTypeB");
        FrameLoop.Step();
        ChemContainer c = Contents(cylinder);
        Assert.Equal(550e-6f, c.fMaxV);   // its brim, at the 500 ml reference size
        c.AddYP_By_ml(ChemCommon.yp_shui.symbol, 100f);
        FrameLoop.RunSeconds(0.5f);
        Assert.Equal(100f, c.all_yeti_tiji, 2);
    }

    [Fact]
    public void RongLiangPingRegistersAndHoldsWhatIsPouredIn()
    {
        Bench();
        var flask = LayRongLiangPing("NAME_PREFIX_4", Vector3.zero, 1.077f);
        var small = LayRongLiangPing("NAME_PREFIX_1", new Vector3(0.5f, 0f, 0f), 0.5f);   // the 100 ml flask: the same prefab with its body at 0.5
        FrameLoop.Step();
        ChemContainer c = Contents(flask), s = Contents(small);
        Assert.Equal(1100e-6f, c.fMaxV);   // its brim, at the 1000 ml reference size
        Assert.Equal(110e-6f, s.fMaxV, 6);   // its brim, at the 100 ml size
        c.AddYP_By_ml(ChemCommon.yp_shui.symbol, 100f);
        s.AddYP_By_ml(ChemCommon.yp_shui.symbol, 100f);
        FrameLoop.RunSeconds(0.5f);
        Assert.Equal(100f, c.all_yeti_tiji, 2);
        Assert.Equal(100f, s.all_yeti_tiji, 2);
        Assert.InRange(((LabObjectChem)Lab3D.FindLabObjectByGameObject(small.gameObject)).labRongQi.cutPlanePosition.y, 0.082f, 0.086f);   // at its mark, 0.1809 * 0.5 / 1.077 up
    }

    [Fact]
    public void SeparatingFunnelWithItsStopperOutAndItsTapOpenedFromItsValvePanelInTheVrViewRunsIntoTheBeakerBelow()
    {
        Bench();
        CameraMain_S cam = LabFrameworkTests.LabCamera();
        cam.gameObject.name = "_CameraMain_";
        // The scene's UI canvas and pop-up panels, and the VR rig's eye camera with its event system.
        cam.gmeCanvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster));
        cam.gmePanelPopMenu_VR = new GameObject("PMB_VR"); cam.gmePanelPopMenu_VR_2 = new GameObject("PMB_VR_2");
        new GameObject("Camera (eye)", typeof(Camera), typeof(UnityEngine.EventSystems.EventSystem), typeof(UnityEngine.EventSystems.StandaloneInputModule));
        _CanvasMain_S bar = LabToolsTests.ToolBar();
        bar.gameObject.SetActive(true);

        // The separating funnel as its prefab holds it, with its valve panel, hidden, on its own canvas.
        var root = new GameObject("FenYeLouDou");
        root.SetActive(false);
        root.transform.position = new Vector3(0f, 0.2f, 0f);
        root.AddComponent<BoxCollider>().size = new Vector3(0.06f, 0.2f, 0.06f);
        var faMen = new GameObject("$Utensil_fanmen", typeof(RectTransform));
        faMen.transform.SetParent(new GameObject("FaMenCanvas", typeof(Canvas), typeof(GraphicRaycaster), typeof(WorldCanvasRaycast)).transform);
        faMen.transform.parent.SetParent(root.transform, false);
        faMen.SetActive(false);
        var valve = faMen.AddComponent<chm_FaMen>();
        valve.gmeSlider = new GameObject("Slider", typeof(Slider));
        valve.gmeSlider.transform.SetParent(faMen.transform, false);
        LabToolsTests.Wire(valve);   // its two texts
        Slider slider = valve.gmeSlider.GetComponent<Slider>();
        slider.onValueChanged.AddListener(v => valve.OnSliderValueChange());
        var funnel = LayFenYeLouDou(root);
        root.tag = "Key_Player";
        GameObject shaoBei = ApparatusSZTests.LayShaoBei(new Vector3(0f, 0.05f, 0f));
        shaoBei.SetActive(true);
        FrameLoop.Step();
        ChemContainer c = Contents(funnel), beaker = Contents(shaoBei.transform);
        c.AddYP_By_ml(ChemCommon.yp_shui.symbol, 20f);
        Lab3D.UpdatePlayerAndPlayerControl();

        // The VR view picked from the tool bar; a left click on the funnel shows its valve panel.
        bar.SetShowModel_VR();
        try
        {
            Input.mousePosition = cam.GetComponent<Camera>().WorldToScreenPoint(root.transform.position);
            Input.SetMouseButton(0, true);
            FrameLoop.Step();
            Input.SetMouseButton(0, false);
            FrameLoop.Step();
            Assert.True(faMen.activeSelf);

            // The slider drawn full open turns the tap; stoppered, the funnel holds its water.
            slider.value = 1f;
            Assert.Equal(1f, Lab3D.FindLabObjectByGameObject(root).fSwitch2);
            FrameLoop.RunSeconds(0.5f);
            Assert.Equal(20f, c.all_yeti_tiji, 3);
            root.transform.Find("4_FenYeLouDou").localPosition = new Vector3(0f, 0.05f, 0f); // the stopper lifted out, as the VR hand lifts it
            FrameLoop.RunSeconds(0.5f);
            Assert.InRange(20f - c.all_yeti_tiji, 4f, 6f);   // 10 ml a second, full open
            Assert.Equal(20f - c.all_yeti_tiji, beaker.all_yeti_tiji, 2);
        }
        finally { CameraMain_S.IsVR = false; } // a static: the next test's lab starts in the normal view
    }

    // The volumetric flask as its prefab holds it, standing at a place; its name prefix and body scale pick its size.
    internal static _RongLiangPing_S LayRongLiangPing(string name, Vector3 at, float body)
    {
        var root = new GameObject(name);
        root.SetActive(false);
        root.transform.position = at;
        return Lay<_RongLiangPing_S>(root, new Vector3(body, body, body), "keLiMesh", new[] { "Body", "GaiZi", "白色发泡塑料", "LiquidMesh", "GasMesh", "SolidMesh", "PowderMesh" },
            "PSQiPaoTypeA", "PSQiPaoTypeB", "PSChenDianTypeA", "PSChenDianTypeB");
    }

    // The gas jar as its prefab holds it; its name prefix picks its size.
    static _JiQiPing_S LayJiQiPing(string name)
    {
        return Lay<_JiQiPing_S>(name, new Vector3(0.95f, 0.95f, 0.95f), "_SolidMeshKeLi", new[] { "gmeBody", "_YeTi01", "_QiTi01", "_SolidMesh", "_SolidMeshFenMo", "gmeCubeBoLiPian", "linkByCenter" },
            "_PS_QiPao_A", "_PS_QiPao_B", "_PS_ChenDian_A", "_PS_ChenDian_B", "psParticleSteam");
    }

    [Fact]
    public void GasJarHoldsItsReactionAndInvertedWithThePlateOffLosesGasAndLiquid()
    {
        Bench();
        var jar = LayJiQiPing("_ShiJi_Liti");
        FrameLoop.Step();
        ChemContainer c = Contents(jar);
        c.AddYP(Tag("Zn", "s"), 0.01f);
        c.AddYP(Tag("HCl", "aq"), 0.02f);
        c.AddYP_By_ml(ChemCommon.yp_shui.symbol, 10f);
        Assert.Equal(0, Thrown(() => FrameLoop.RunSeconds(1f))); // water in the jar: its steps and the dissolving step read its unmarked symbol
        Assert.InRange(Mol(c, "H2"), 0.0005f, 0.0012f);

        // The glass plate slid off the mouth, then the jar turned upside down from its menu.
        jar.transform.Find("gmeCubeBoLiPian").localPosition = new Vector3(0.05f, 0f, 0f);
        ApparatusSZTests.PressMenu<PMBDaoZhi_S>(jar.gameObject);
        FrameLoop.Step();
        Assert.Equal(0f, Mol(c, "H2"));
        Assert.Equal(0f, Mol(c, Tag("HCl", "aq")));
        Assert.True(Mol(c, Tag("Zn", "s")) > 0.008f);
    }

    [Fact]
    public void SmallestGasJarHasItsCapacityAndLevelsItsLiquid()
    {
        Bench();
        var jar = LayJiQiPing("_ShiJi_ChengGeSanJiao");
        FrameLoop.Step();
        ChemContainer c = Contents(jar);
        Assert.Equal(70e-6f, c.fMaxV, 7); // the 60 ml jar holds 70 ml to its brim
        c.AddYP_By_ml(ChemCommon.yp_shui.symbol, 10f);
        FrameLoop.RunSeconds(0.2f);
        Assert.Equal(10f, c.liquidV, 3);
    }

    [Fact]
    public void DropperDippedBelowTheSurfaceDrawsTheLiquidUpToItsThreeMillilitres()
    {
        Bench();
        GameObject tube = ApparatusSZTests.LayShiGuan("ShiGuan_99ml");
        FrameLoop.Step();
        ChemContainer water = Contents(tube.transform);
        water.AddYP_By_ml(ChemCommon.yp_shui.symbol, 30f);
        FrameLoop.RunSeconds(0.2f);
        // The scene's hint view.
        var message = new GameObject("Message"); message.AddComponent<RectTransform>();
        message.transform.SetParent(new GameObject("Canvas").transform);
        foreach (string n in new[] { "Img_JingGao", "Img_TiShi", "Img_TiShi/Text" })
            new GameObject(n.Substring(n.LastIndexOf('/') + 1)).AddComponent<Text>().transform.SetParent(n.Contains("/") ? message.transform.Find("Img_TiShi") : message.transform);
        message.AddComponent<_Message_S>();

        var dropper = new GameObject("JiaoTouDiGuan");
        dropper.SetActive(false);
        dropper.transform.position = tube.transform.position + new Vector3(0f, 0.005f, 0f);
        foreach (string m in new[] { "JiaoTouBody", "LiquidMesh", "GasMesh", "Powder1", "Powder0" }.Concat(Enumerable.Range(0, 10).Select(i => "Model_M_ML_Fuping" + i)))
        {
            var g = new GameObject(m); g.transform.SetParent(dropper.transform, false); g.AddComponent<MeshFilter>(); g.AddComponent<MeshRenderer>();
        }
        dropper.transform.Find("JiaoTouBody").gameObject.AddComponent<Animator>();
        dropper.AddComponent<_JiaoTouDiGuan_S>();
        dropper.SetActive(true);
        FrameLoop.Run(3);
        Assert.Equal(3f - 0.0103f, Contents(dropper.transform).all_yeti_tiji, 3);
        Assert.Equal(30f - 3f + 0.0103f, water.all_yeti_tiji, 3);
    }

    [Fact]
    public void LaZhuRegistersItsLabObjectAndLightsWhenTheMatchArrives()
    {
        FrameLoop.Reset();
        Lab3D.Init();
        // The candle prefab: its match, flame and smoke are the children its public fields name.
        var candle = new GameObject("_LaZhu_S");
        candle.SetActive(false);
        GameObject match = new GameObject("HuoChai"), fire = new GameObject("Fire"), smoke = new GameObject("Smoke");
        foreach (GameObject child in new[] { match, fire, smoke }) child.transform.SetParent(candle.transform, false);
        fire.AddComponent<ParticleSystem>();
        smoke.AddComponent<ParticleSystem>();
        var laZhu = candle.AddComponent<_LaZhu_S>();
        laZhu.gmeHuoChai = match;
        laZhu.gmeFire = fire;
        laZhu.gmeSmoke = smoke;
        candle.SetActive(true);

        Assert.Equal("_LaZhu_S0", candle.name);
        LabObjectChem labObj = Assert.IsType<LabObjectChem>(Assert.Single(Lab3D.labObjs));
        Assert.Same(candle, labObj.gmeObj);
        Assert.Equal(1.0f, labObj.chemContainer.fMaxV);
        Assert.False(fire.activeSelf);
        Assert.False(match.activeSelf);

        FrameLoop.Run(10);
        Assert.Equal(0, laZhu.iDianRanState);

        // A match held to the wick asks the candle to light: the match flies in, then the flame shows.
        labObj.isDianRaning = true;
        FrameLoop.Step();
        Assert.Equal(1, laZhu.iDianRanState);
        Assert.True(match.activeSelf);
        FrameLoop.RunSeconds(10f);
        Assert.Equal(2, laZhu.iDianRanState);
        Assert.False(labObj.isDianRaning);
        Assert.True(fire.activeSelf);
        Assert.False(match.activeSelf);
    }

    // The pointed tube prefab: its two end handles either side of the body, with their colliders,
    // the bubble emitters, the shadow, and the joint cylinders and spheres, named as Awake finds them.
    static GameObject LayJianZuiDaoGuan(Vector3 position, float angle)
    {
        var tube = new GameObject("JianZuiDaoGuan1");
        tube.SetActive(false);
        foreach (int id in new[] { 33712, 33742, 33350, 33392, 33492, 20402, 20362, 33772, 20384, 33794 })
        {
            var g = new GameObject(StringDecryptor.Decrypt(id));
            g.transform.SetParent(tube.transform, false);
            g.AddComponent<MeshRenderer>();
            if (id == 33712 || id == 33742) g.AddComponent<BoxCollider>();
            if (id == 33350 || id == 33392) g.AddComponent<ParticleSystem>();
        }
        tube.transform.GetChild(0).localPosition = new Vector3(0.05f, 0f, 0f);
        tube.transform.GetChild(1).localPosition = new Vector3(-0.05f, 0f, 0f);
        tube.AddComponent<JianZuiDaoGuan1>();
        tube.transform.position = position;
        tube.transform.Rotate(0f, 0f, angle);
        tube.SetActive(true);
        return tube;
    }

    [Fact]
    public void JianZuiDaoGuanTurnedOnTheBenchKeepsItsAngleAndLinksByItsFirstEnd()
    {
        Bench();
        // Set on the bench turned 30 degrees, it stays so.
        GameObject tube = LayJianZuiDaoGuan(new Vector3(0f, 0.1f, 0f), 30f);
        FrameLoop.Run(5);
        Assert.Equal(30f, tube.transform.eulerAngles.z, 2);

        // A second tube laid with its first end on the first one's second end links out by that end
        // and shows its joint sphere there.
        GameObject second = LayJianZuiDaoGuan(tube.transform.GetChild(1).position - new Vector3(0.05f, 0f, 0f), 0f);
        FrameLoop.Run(3);
        Assert.True(second.transform.Find(StringDecryptor.Decrypt(20384)).GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void CombustionSpoonsDrawTheWaterPutInTheirBowls()
    {
        Bench();
        // The plain spoon, and the sulfur spoon with its light and the point its flame follows.
        var plain = Lay<_RanShaoChi_S>("swatI0010_RanShaoChi_S", Vector3.one, "Solid", new[] { "Mesh", "Gas" }, "SteamParticle");
        var root = new GameObject("LFEP0_"); root.SetActive(false);
        new GameObject("gmeIn").transform.SetParent(root.transform, false);
        new GameObject("gmePointLight").AddComponent<Light>().transform.SetParent(root.transform, false);
        var sulfur = Lay<_RS_LiuFen_S>(root, Vector3.one, "Mesh_KeLi_", new[] { "Mesh_Liquid", "Mesh_Gas", "Mesh_FenMo" }, "ParticleSystem_Steam", "gmeFire", "gmeFlare");
        FrameLoop.Step();
        foreach (var (spoon, mesh) in new[] { ((Component)plain, "Mesh"), (sulfur, "Mesh_Liquid") })
        {
            Contents(spoon).AddYP_By_ml(ChemCommon.yp_shui.symbol, 0.5f); // half the bowl
            FrameLoop.RunSeconds(0.5f);
            Vector3[] water = spoon.transform.Find(mesh).GetComponent<MeshFilter>().mesh.vertices;
            Assert.NotEmpty(water);
            Assert.InRange(water.Max(v => v.y), 0.003f, 0.0084f);    // up to about the 0.0043 mark, below the rim
            Assert.InRange(water.Max(v => Mathf.Abs(v.x)), 0.005f, 0.0104f);
        }
    }
}
