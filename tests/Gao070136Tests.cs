using UnityEngine;
using UnityEngine.UI;
using Xunit;

// chm_gao_126_S (potassium carbonate from plant ash) as its scene holds it: the reagent bottles, three
// beakers with their "Core" level mark and "BuHang" particles, the evaporating dish, two rods, the
// stand, the camera its Start finds and the tip panel it writes to.
public class Gao070136Tests
{
    static LabObjectChem Lab(Component apparatus) { return (LabObjectChem)Lab3D.FindLabObjectByGameObject(apparatus.gameObject); }
    internal static LabObjectChem ShiJiPing(string name)
    {
        return Lab(ApparatusARTests.Lay<_ShiJiPing_S>(name, new Vector3(1.3f, 1.3f, 1.3f), "固体20*9*4_粉末Mesh_可粒",
            new[] { "实验20*9*4_瓶身", "试剂瓶连接中心点", "液体20*9*4_液体Mesh", "气体20*9*4_气体Mesh", "固体20*9*4_粉末Mesh", "固体20*9*4_粉末Mesh_粉末Mesh" },
            "实验20*9*4_气泡_站位粉末", "实验20*9*4_气泡_上浮水", "实验20*9*4_沉淀_粉末沉淀", "实验20*9*4_沉淀_沉淀_液体混合"));
    }

    // The tip panel as a scene holds it: its texts and the scroll view whose content it sizes.
    internal static _MessageTiShi_S TipsPanel()
    {
        var tips = new GameObject("MessageTiShi");
        tips.SetActive(false);
        tips.AddComponent<RectTransform>();
        var scroll = new GameObject("ScrollView");
        scroll.transform.SetParent(tips.transform, false);
        var content = new GameObject(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(141028));
        content.transform.SetParent(scroll.transform, false);
        content.AddComponent<RectTransform>();
        var tiShi = tips.AddComponent<_MessageTiShi_S>();
        tiShi.gmeScrollView = scroll;
        foreach (string n in new[] { "Message", "BuZhou", "MessageSV" })
        {
            var t = new GameObject(n);
            t.transform.SetParent(tips.transform, false);
            t.AddComponent<Text>();
        }
        tiShi.message = tips.transform.Find("Message").GetComponent<Text>();
        tiShi.buZhou = tips.transform.Find("BuZhou").GetComponent<Text>();
        tiShi.message_SV = tips.transform.Find("MessageSV").GetComponent<Text>();
        tips.SetActive(true);
        return tiShi;
    }

    // chm_gao_108_S (the silver mirror): the glucose bottle and its dropper, from which glucose goes into the tube, hold
    // glucose in their water (10 %: 5 g in 50 ml, 0.05 g in the dropper's 0.5 ml).
    [Fact]
    public void Chm108FillsTheGlucoseBottleAndItsDropperWithGlucose()
    {
        ApparatusARTests.Bench();
        new GameObject("FirstPersonCharactor").AddComponent<Camera>();
        new GameObject("Canvas_PanelAll_UI", typeof(RectTransform), typeof(Canvas));
        Gao040069Tests.StepPanel(out GameObject button);
        GameObject tube = ApparatusSZTests.LayShiGuan("ShiGuan_20ml");
        Gao040069Tests.Kid<MeshRenderer>("LiqQD", tube.transform);
        Gao040069Tests.Kid<ParticleSystem>("psChenDian", tube.transform);
        LabObjectChem bottle = ShiJiPing("实验器材_试剂瓶125mL");
        var dropper = new GameObject("ChemObj2_DiGuan");   // the bottle's dropper: its strip with the squeeze clip and bulb
        dropper.SetActive(false);
        var strip = new GameObject("Mesh_ShiTiao_HorLying", typeof(Animator));
        strip.transform.SetParent(dropper.transform, false);
        new GameObject("Mesh_JiaoTou", typeof(SkinnedMeshRenderer)).transform.SetParent(strip.transform, false);
        LabObjectChem diGuan = Lab(ApparatusARTests.Lay<_ShiJiPingDiGuan_S>(dropper, Vector3.one, "Mesh_KeLi_", new[] { "LinktoCenter", "LiquidMesh", "GasMesh", "SolidMesh", "Mesh_FenMo" }));
        var s = new GameObject("chm_gao_108").AddComponent<chm_gao_108_S>();
        s.gmeShiGuan = tube; s.buttonCXSY = button; s.gmeShiJiPingPuTaoTang = bottle.gmeObj; s.gmeShiJiPingDiGuanPuTaoTang = dropper;
        FrameLoop.Step();
        Assert.Equal(5f / 180.156f, bottle.chemContainer.yp_mol[bottle.chemContainer.GetYPIndex("C6H12O6")], 5);
        Assert.Equal(0.05f / 180.156f, diGuan.chemContainer.yp_mol[diGuan.chemContainer.GetYPIndex("C6H12O6")], 6);
    }

    // chm_gao_098: its restart button, wired to CXSY as in the scene, reloads this experiment's own scene.
    [Fact]
    public void Chm098RestartReloadsItsOwnScene()
    {
        ApparatusARTests.Bench();
        new GameObject("ExperimentCamera").AddComponent<Camera>();
        Gao040069Tests.StepPanel(out GameObject button);
        var s = new GameObject("chm_gao_098").AddComponent<chm_gao_098_S>();
        s.buttonCXSY = button;
        FrameLoop.Step();
        Gao040069Tests.RestartReloadsItsOwnScene(button, s.CXSY);
    }

    [Fact]
    public void Chm126StartFillsTheBottlesAndTheFirstStepAdvancesWhenABeakerIsFilledToTheMark()
    {
        ApparatusARTests.Bench();
        var cameraRoot = new GameObject("uuuu_` j]h _0");
        var camera = new GameObject("действующий");
        camera.transform.SetParent(cameraRoot.transform, false);
        camera.AddComponent<Camera>();

        _MessageTiShi_S tiShi = TipsPanel();

        // The apparatus laid out as their prefabs: two reagent bottles (the wide-mouth bottle's script cuts its new name
        // at a hidden-text separator that a placeholder name lacks and stops in Awake, so a 250 ml reagent bottle stands
        // in for it), three 100 ml beakers with the scene's level mark "Core" and particles "BuHang", the evaporating
        // dish, two glass rods and the iron stand.
        LabObjectChem guangKouPing = ShiJiPing("实验器材_试剂瓶250mL"), shiJiPing = ShiJiPing("实验器材_试剂瓶125mL");
        var shaoBei = new LabObjectChem[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject beaker = ApparatusSZTests.LayShaoBei(new Vector3(0.2f * i, 0f, 0.2f));
            new GameObject("Core").transform.SetParent(beaker.transform, false);
            new GameObject("BuHang", typeof(ParticleSystem)).transform.SetParent(beaker.transform, false);
            beaker.SetActive(true);
            shaoBei[i] = (LabObjectChem)Lab3D.FindLabObjectByGameObject(beaker);
        }
        LabObjectChem zhengFaMin = Lab(ApparatusARTests.Lay<chm_gao_012_ZhengFaMin_S>("ZhengFaMin", Vector3.one, "KeLi", new[] { "Body" }));
        LabObjectChem boLiBang = Lab(ApparatusARTests.Lay<_BoLiBang_S>("BoLiBang", Vector3.one, "KeLi", new[] { "Body" }));
        LabObjectChem boLiBang2 = Lab(ApparatusARTests.Lay<_BoLiBang_S>("BoLiBang", Vector3.one, "KeLi", new[] { "Body" }));
        GameObject tieJiaTai = ApparatusSZTests.LayTieJiaTai();

        var scene = new GameObject("chm_gao_126_S");
        scene.SetActive(false);
        var s = scene.AddComponent<chm_gao_126_S>();
        s.gmeGuangKouPing = guangKouPing.gmeObj;
        s.gmeShiJiPing = shiJiPing.gmeObj;
        s.gmeShaoBei1 = shaoBei[0].gmeObj;
        s.gmeShaoBei2 = shaoBei[1].gmeObj;
        s.gmeShaoBei3 = shaoBei[2].gmeObj;
        s.gmeZhengFaMin = zhengFaMin.gmeObj;
        s.gmeBoLiBang = boLiBang.gmeObj;
        s.gmeBoLiBang2 = boLiBang2.gmeObj;
        s.gmeTieJiaTai = tieJiaTai;
        scene.SetActive(true);
        FrameLoop.Run(5);

        // Start: the bottles are filled, the stand set, the first tip shown.
        Assert.Equal(0.25f, guangKouPing.chemContainer.yp_mol[guangKouPing.chemContainer.GetYPIndex(ChemCommon.yp_shui.symbol)], 5);
        Assert.Equal(60f * 2.20f / 84.007f, shiJiPing.chemContainer.yp_mol[shiJiPing.chemContainer.GetYPIndex(ChemKernel.NAHCO3)], 4);
        Assert.Equal(5f, shiJiPing.labRongQi.speedXiShuQD);
        Assert.False(tieJiaTai.transform.Find("vShapeTieJia").gameObject.activeSelf);   // the stand's rod and clamp put away
        Assert.Equal("MTS_chm_gao_126_S", tiShi.buZhou.text);
        Assert.Equal("Scenes_Chemistry_2/chm_gao_126_S", Lab3D.currentSceneName);

        // Water poured into beaker 1 but still below the mark (Core sits 0.02 above the initial height, about 30 ml).
        shaoBei[0].chemContainer.AddYP_By_ml(ChemCommon.yp_shui.symbol, 15f);
        FrameLoop.RunSeconds(0.3f);
        Assert.Equal("MTS_chm_gao_126_S", tiShi.buZhou.text);
        Assert.True(shaoBei[0].gmeObj.transform.Find("Core").gameObject.activeSelf);
        Assert.Equal(0.02f, shaoBei[0].gmeObj.transform.Find("Core").localPosition.y, 5);

        // Filled on to 50 ml, the level passes the mark: the step advances to dissolving the ash.
        shaoBei[0].chemContainer.AddYP_By_ml(ChemCommon.yp_shui.symbol, 35f);
        FrameLoop.RunSeconds(0.3f);
        Assert.Equal("MTS_6_chm_gao_126_S", tiShi.buZhou.text);
        Assert.False(shaoBei[0].gmeObj.transform.Find("Core").gameObject.activeSelf);
    }

    // chm_gao_133_S (city sewage treatment): a second after Start its compressed gas bottle (a reagent bottle stands in for
    // it) holds 1 mol of KMnO4 alone, and the scene stays loaded.
    [Fact]
    public void Chm133FillsItsGasBottleASecondAfterStart()
    {
        ApparatusARTests.Bench();
        new GameObject("CamPos_Main").AddComponent<Camera>();
        LabObjectChem bottle = ShiJiPing("实验器材_试剂瓶125mL");
        var s = new GameObject("chm_gao_133_S").AddComponent<chm_gao_133_S>();
        s.gmeYaSuoQiPing = bottle.gmeObj;
        FrameLoop.RunSeconds(1.5f);
        Assert.True(s != null);
        Assert.Equal(1, bottle.chemContainer.yp.Count);
        Assert.Equal(1f, bottle.chemContainer.yp_mol[0]);
    }

    // chm_gao_108_S (the silver mirror) hides its last three reactions from the container's reaction viewer; they stay
    // hidden once they run.
    [Fact]
    public void Chm108KeepsTheReactionsItHidesHiddenWhenTheyRun()
    {
        ApparatusARTests.Bench();
        new GameObject("FirstPersonCharactor").AddComponent<Camera>();
        var button = new GameObject("buttonCXSY");
        button.AddComponent<RectTransform>();
        new GameObject("Text").AddComponent<Text>().transform.SetParent(button.transform);
        GameObject tube = ApparatusSZTests.LayShiGuan("ShiGuan_20ml");
        new GameObject("LiqQD").AddComponent<MeshRenderer>().transform.SetParent(tube.transform);
        new GameObject("psChenDian").AddComponent<ParticleSystem>().transform.SetParent(tube.transform);
        var s = new GameObject("chm_gao_108").AddComponent<chm_gao_108_S>();
        s.gmeShiGuan = tube; s.buttonCXSY = button;
        FrameLoop.Step();

        ChemContainer c = Lab(tube.transform).chemContainer; // glucose and silver-ammonia solution poured in
        string Tag(string sign, string tag) { return sign + StringTable.Get(25760) + tag + StringTable.Get(29126); }
        c.AddYP_By_ml(ChemCommon.yp_shui.symbol, 5f);
        c.AddYP(Tag("C6H12O6", "aq"), 0.001f);
        c.AddYP(Tag("Ag(NH3)2OH", "aq"), 0.002f);
        FrameLoop.RunSeconds(0.5f);
        Assert.True(c.yp_mol[c.GetYPIndex(Tag("Ag", "s"))] > 0f);
        Assert.Equal(new[] { true, true, false, false, false }, c.fcs.ConvertAll(f => f.canBeShow));
    }

    // chm_gao_098: its three beakers are checked from the first frame on, with no exception.
    [Fact]
    public void Chm098ChecksItsBeakersEveryFrameWithoutAnException()
    {
        ApparatusARTests.Bench();
        new GameObject("ExperimentCamera").AddComponent<Camera>();
        _MessageTiShi_S tiShi = Gao040069Tests.StepPanel(out GameObject button);
        var scene = new GameObject("chm_gao_098");
        scene.SetActive(false);
        var s = scene.AddComponent<chm_gao_098_S>();
        s.buttonCXSY = button;
        s.gmeShaoBei1 = ApparatusSZTests.LayShaoBei(new Vector3(0f, 0f, 0.2f));
        s.gmeShaoBei2 = ApparatusSZTests.LayShaoBei(new Vector3(0.2f, 0f, 0.2f));
        s.gmeShaoBei3 = ApparatusSZTests.LayShaoBei(new Vector3(0.4f, 0f, 0.2f));
        foreach (GameObject beaker in new[] { s.gmeShaoBei1, s.gmeShaoBei2, s.gmeShaoBei3 }) beaker.SetActive(true);
        Assert.Equal(0, ApparatusARTests.Thrown(() => { scene.SetActive(true); FrameLoop.RunSeconds(0.5f); }));
        Assert.Equal("xiaoku", tiShi.buZhou.text);   // the welcome step its Start shows
    }

    // chm_gao_105: the scene's camera starts at the scene's own view, not the one left from before.
    [Fact]
    public void Experiment105StartsItsCameraAtItsOwnView()
    {
        ApparatusARTests.Bench();
        Lab3D.labScene.initCameraPosition1 = new Vector3(1f, 1f, 1f);   // the view the previous scene left
        Camera camera = new GameObject(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2522)).AddComponent<Camera>();
        Gao040069Tests.StepPanel(out GameObject button);
        var tube = (LabObjectChem)Lab3D.FindLabObjectByGameObject(ApparatusSZTests.LayShiGuan("ShiGuan_20ml"));
        Gao040069Tests.Kid<MeshRenderer>(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916), tube.gmeObj.transform);   // the tube's liquid
        var s = new GameObject("chm_gao_105").AddComponent<chm_gao_105_S>();
        s.gmeShiGuan = tube.gmeObj; s.buttonCXSY = button;
        FrameLoop.Step();
        Assert.Equal(new Vector3(0.01f, 0.22f, -0.53f), camera.transform.position);
    }
    // chm_gao_129_S (iron and dilute sulfuric acid) with what its run reaches: the two wide-mouth bottles (250 ml reagent
    // bottles stand in), the flask (a 100 ml beaker stands in) with its timer canvas, the two beakers and the balance's
    // object (the weighing is not reached). Its steps start at the first: the flask, rinsed and poured out over the
    // empty beaker, stops pouring and stands up once it is empty.
    [Fact]
    public void Chm129StopsPouringTheRinsedFlaskOnceItIsEmpty()
    {
        ApparatusARTests.Bench();
        new GameObject("lab_mainCamera").AddComponent<Camera>();
        Gao040069Tests.StepPanel(out GameObject button);
        GameObject flask = ApparatusSZTests.LayShaoBei(new Vector3(0.07f, 0f, 0f));
        new GameObject("gmeCanvasTime").transform.SetParent(flask.transform, false);
        var scene = new GameObject("chm_gao_129");
        scene.SetActive(false);
        var s = scene.AddComponent<chm_gao_129_S>();
        s.buttonCXSY = button;
        s.gmeGuangKouPing = ShiJiPing("实验器材_试剂瓶250mL").gmeObj;
        s.gmeGuangKouPing2 = ShiJiPing("实验器材_试剂瓶250mL").gmeObj;
        s.gmeZhuiXingPing = flask;
        s.gmeShaoBei = ApparatusSZTests.LayShaoBei(new Vector3(0.3f, 0f, 0f));
        s.gmeShaoBei2 = ApparatusSZTests.LayShaoBei(Vector3.zero);
        foreach (GameObject g in new[] { flask, s.gmeShaoBei, s.gmeShaoBei2 }) g.SetActive(true);
        s.gmeTuoPanTianPing = new GameObject("TuoPanTianPing");
        scene.SetActive(true);
        FrameLoop.Step();

        LabObjectChem labFlask = Lab(flask.transform);
        labFlask.chemContainer.AddYP_By_ml("chemYp_H2O", 5f);
        FrameLoop.RunSeconds(0.5f);
        ApparatusSZTests.PressMenu<PMBTalmeRel_S>(flask);
        FrameLoop.RunSeconds(8f);   // 1 ml a second, the pour speed the scene gives the flask
        Assert.Equal(5f, Lab(s.gmeShaoBei2.transform).chemContainer.all_yeti_tiji, 2);
        Assert.False(labFlask.labRongQi.isTalmeRel);
        Assert.Equal(0f, Mathf.DeltaAngle(0f, flask.transform.eulerAngles.z), 2);   // stood back up
    }
}
