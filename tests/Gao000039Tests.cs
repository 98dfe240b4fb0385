using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using vJiGl01UUJfXfNWas3;

public class Gao000039Tests
{
    static T UI<T>(string name, Transform parent) where T : Component
    {
        var go = new GameObject(name);
        go.AddComponent<RectTransform>();
        if (parent != null) go.transform.SetParent(parent);
        T c = go.GetComponent<T>();
        return c != null ? c : go.AddComponent<T>();
    }

    static float Mol(ChemContainer c, string symbol) { int i = c.GetYPIndex(symbol); return i < 0 ? 0f : c.yp_mol[i]; }

    // chm_gao_002 (the sulfate test): the scene's start finds the common and lab language tables, and
    // the tube's precipitate does not play before barium sulfate has formed in it.
    [Fact]
    public void Experiment002PlaysNoPrecipitateBeforeBariumSulfateForms()
    {
        ApparatusARTests.Bench();
        new GameObject("Main Camera ").AddComponent<Camera>();
        GameObject tubeObj = ApparatusSZTests.LayShiGuan("ShiGuan_20ml");
        foreach (string effect in new[] { "特效_BaSO4沉淀", "特效_BaSO4沉淀_TypeB" })   // the tube's effects, still until played
        {
            var g = new GameObject(effect);
            g.SetActive(false);
            g.AddComponent<ParticleSystem>().playOnAwake = false;
            g.transform.SetParent(tubeObj.transform, false);
            g.SetActive(true);
        }
        var ctrlObj = new GameObject("chm_gao_002");
        ctrlObj.SetActive(false);
        var ctrl = ctrlObj.AddComponent<chm_gao_002_S>();
        ctrl.gmeShiGuan = tubeObj;
        ctrl.buttonCXSY = UI<RectTransform>("buttonCXSY", null).gameObject;
        UI<Text>("Text", ctrl.buttonCXSY.transform);
        var missing = new List<string>();
        Application.LogCallback log = (text, stack, type) => { if (text.StartsWith("LANGUAGE_FILE_NOT_FOUND")) missing.Add(text); };
        Application.logMessageReceived += log;
        ctrlObj.SetActive(true);
        Application.logMessageReceived -= log;
        Assert.DoesNotContain(missing, m => m.Contains("LANGUAGE_PATH_COMMON") || m.Contains("LANGUAGE_PATH_LAB"));

        // The tube holds barium and sodium sulfate, written plainly, so no barium sulfate forms here
        // (see README): the precipitate stays still.
        ChemContainer tube = ((LabObjectChem)Lab3D.FindLabObjectByGameObject(tubeObj)).chemContainer;
        ParticleSystem precipitate = tubeObj.transform.Find("特效_BaSO4沉淀").GetComponent<ParticleSystem>();
        for (int i = 0; i < 120; i++)
        {
            FrameLoop.Step();
            Assert.Equal(-1, tube.GetYPIndex(Lab3D.YP_BaSO4));
            Assert.False(precipitate.isPlaying);
        }
    }

    // chm_gao_033 (an inverted gas-filled test tube in the water trough): the step moves from 0 to 2
    // when the inverted tube's mouth is under water, and to 3 once the tube's gas reaches one atmosphere.
    [Fact]
    public void InvertedTubeWhoseMouthEntersTheTroughAdvancesTheStep()
    {
        ApparatusARTests.Bench();

        // The scene: camera, step panel, restart button, gas cylinder, water trough and the 100 ml tube.
        new GameObject("MainCameraTransform").AddComponent<Camera>();
        var tiShiObj = new GameObject("PanelTiShi");
        tiShiObj.SetActive(false);
        tiShiObj.AddComponent<RectTransform>();
        var tiShi = tiShiObj.AddComponent<_MessageTiShi_S>();
        tiShi.message = UI<Text>("Message", tiShi.transform);
        tiShi.buZhou = UI<Text>("BuZhou", tiShi.transform);
        tiShi.gmeScrollView = new GameObject("ScrollView");
        tiShi.gmeScrollView.transform.SetParent(tiShi.transform);
        UI<RectTransform>(DyyVDbaRvM1YfIq9il.KX0HrYNeb(141028), tiShi.gmeScrollView.transform);
        tiShi.message_SV = UI<Text>("MessageSV", tiShi.gmeScrollView.transform);
        tiShiObj.SetActive(true);
        var caption = UI<Text>("Text", UI<RectTransform>("buttonCXSY", null).transform);

        // The gas cylinder as its prefab holds it: its shell, its link point and its valve panel on a world canvas.
        var cylinderObj = new GameObject("YaSuoQiPing");
        cylinderObj.SetActive(false);
        cylinderObj.AddComponent<Rigidbody>();
        var valve = new GameObject("FaMen", typeof(Canvas), typeof(GraphicRaycaster), typeof(WorldCanvasRaycast));
        var yaSuoQiPing = cylinderObj.AddComponent<_YaSuoQiPing_S>();
        yaSuoQiPing.Cylinder = new GameObject("Cylinder", typeof(MeshRenderer));
        yaSuoQiPing.linkByCenter = new GameObject("linkByCenter");
        foreach (GameObject child in new[] { valve, yaSuoQiPing.Cylinder, yaSuoQiPing.linkByCenter }) child.transform.SetParent(cylinderObj.transform, false);
        cylinderObj.SetActive(true);
        var trough = new GameObject("ShuiCao");
        trough.transform.position = new Vector3(0f, 0.1f, 0f);
        trough.AddComponent<_ShuiCao_S>();
        // The scene's 100 ml tube (98 ml inside): a test tube's prefab with the mark of its mouth at the top and its gas body.
        GameObject tubeObj = ApparatusARTests.Lay<chm_gao_033_ShiGuan_S>("chm_gao_033_ShiGuan100_S", new Vector3(0.024f, 0.02146f, 0.024f), "gmeSolidMeshKeLi",
            new[] { "gmeBody", "linkToCenter", "linkByCenterShiGuanKou", "hitPoint", "gmeLiquidMesh", "gmeGasMesh", "gmeSolidMesh", "gmeSolidMeshFenMo", "ShiGuanKou", "Gas" },
            "gmePSQiPaoTypeA", "gmePSQiPaoTypeB", "gmePSChenDianTypeA", "gmePSChenDianTypeB", "psParticleSteam").gameObject;
        tubeObj.transform.Find("ShiGuanKou").localPosition = new Vector3(0f, 0.199f, 0f);
        LabObjectChem cylinder = (LabObjectChem)Lab3D.FindLabObjectByGameObject(cylinderObj), tube = (LabObjectChem)Lab3D.FindLabObjectByGameObject(tubeObj);

        // The controller as the scene holds it: its fields are set before it wakes.
        var ctrlObj = new GameObject("chm_gao_033");
        ctrlObj.SetActive(false);
        var ctrl = ctrlObj.AddComponent<chm_gao_033_S>();
        ctrl.gmeYaSuoQiPing = cylinder.gmeObj; ctrl.gmeShiGuanNO2 = tubeObj; ctrl.gmeShuiCao = trough; ctrl.buttonCXSY = caption.transform.parent.gameObject;
        ctrlObj.SetActive(true);
        FrameLoop.Step();

        // Awake loaded the language tables; Start shows their captions (each holds its own key).
        Assert.Equal("chemistry/chm_gao_033_S", Lab3D.currentSceneName);
        Assert.Equal("cxsy", caption.text);
        Assert.Equal("step2", tiShi.buZhou.text);
        Assert.Equal(45f * 0.001977f / 44.009f, Mol(tube.chemContainer, "YL_CO2"), 6);
        Assert.False(cylinder.isMenuEnable);
        FrameLoop.RunSeconds(1.1f);
        Assert.Equal(1f, Mol(cylinder.chemContainer, "YL_N2O4"));
        Assert.Equal(0, ctrl.state);

        // Held above the trough and turned upside down by the menu's invert button (the tube turns
        // itself about its middle): the mouth is out of the water, the step stays and the tube is emptied.
        var panel = new GameObject("PMB");
        var invert = UI<PMBDaoZhi_S>("ButtonDaoZhi", panel.transform);
        UI<Image>("Image", invert.transform);
        tubeObj.transform.position = new Vector3(0f, 0.35f, 0f);
        Lab3D.lastSelectedGmeObjName = tube.name;
        invert.OnPointDown();
        Assert.True(tube.labRongQi.isDaoZhi);
        FrameLoop.Step();
        Assert.Equal(0, ctrl.state);
        Assert.False(tube.labRongQi.isDaoZhiAndInWater);
        Assert.Equal(-1, tube.chemContainer.GetYPIndex("YL_CO2"));

        // Lowered until its mouth is under the water line (0.056 above the trough's origin): the step
        // moves to 2 and gas comes in at 5 ml a second while the tube is below one atmosphere.
        tubeObj.transform.position = new Vector3(0f, 0.3f, 0f);
        FrameLoop.Step();
        Assert.Equal(2, ctrl.state);
        Assert.True(tube.labRongQi.isDaoZhiAndInWater);
        Assert.Equal(5f * Time.deltaTime * 0.001977f / 44.009f, Mol(tube.chemContainer, "YL_CO2"), 7);
        FrameLoop.RunSeconds(10f);
        Assert.Equal(2, ctrl.state);
        Assert.InRange(tube.chemContainer.fPa, 50000f, 101325f);

        // Once the gas reaches one atmosphere (98 ml at 20 °C, about 91 ml by the gas's density),
        // the step moves to 3 and the tube takes no more gas.
        FrameLoop.RunSeconds(10f);
        Assert.Equal(3, ctrl.state);
        float co2 = Mol(tube.chemContainer, "YL_CO2");
        Assert.InRange(co2, 0.00407f, 0.0042f);
        FrameLoop.RunSeconds(1f);
        Assert.Equal(co2, Mol(tube.chemContainer, "YL_CO2"));
    }

    // chm_gao_027's wooden splint laid out as its prefab holds it (its body, tip, core, flame, smoke, label and the wet
    // part, hidden until soaked), free on the bench: a shake asked from the pop-up menu swings it for two seconds and
    // lays it back as it was.
    [Fact]
    public void SplintShakenFromItsMenuSwingsAndLiesBack()
    {
        ApparatusARTests.Bench();
        var root = new GameObject("MuTiao");
        root.SetActive(false);
        new GameObject("Text", typeof(TextMesh)).transform.SetParent(root.transform, false);
        var splint = ApparatusARTests.Lay<chm_gao_027_MuTiao_S>(root, Vector3.one, "KeLi", new[] { "gmeBodyCube", "gmeHuoXin", "cubeXin", "gmeShiCube" }, "gmeFire", "Smoke");
        splint.gmeShiCube.SetActive(false);
        FrameLoop.Step();
        ApparatusSZTests.PressMenu<PMBZhenDang_S>(root);
        float swing = 0f;
        for (int i = 0; i < 60; i++) { FrameLoop.Step(); float z = root.transform.eulerAngles.z; swing = Mathf.Max(swing, Mathf.Min(z, 360f - z)); }
        Assert.True(splint.labObj.labRongQi.isZhenDang);
        Assert.InRange(swing, 5f, 15f);
        FrameLoop.RunSeconds(1.2f);
        Assert.False(splint.labObj.labRongQi.isZhenDang);
        Assert.Equal(Vector3.zero, root.transform.eulerAngles);
    }

    // chm_gao_004 (iodine drawn out of its water by a separating funnel) laid out as its scene holds it: the camera, the
    // tip panel, the restart and shake buttons (the shake button's click calls YaoHuang), the point the funnel turns about
    // and the apparatus that Start finds among the lab's objects and Update reads, each as its prefab holds it: the
    // separating funnel (with its valve canvas and "YaoPin_Net", the liquid mesh that the shake moves away), two reagent
    // bottles, two beakers with a layer beaker over each and the layer vessel (each with its layer mesh "YaoPin_Net"), and
    // the iron stand. Start captions and hides the shake button and shows the first step, and the lab runs with no
    // exception. The bottles poured into the stoppered funnel, iodine water first, part into layers: the funnel keeps only
    // the extractant, with its own amount, and shows the shake button, whose press tilts the funnel about that point,
    // still with no exception.
    [Fact]
    public void Experiment004StartsAndShowsItsFirstStep()
    {
        ApparatusARTests.Bench();
        new GameObject("CameraTongYong_s1").AddComponent<Camera>();
        _MessageTiShi_S tiShi = Gao070136Tests.TipsPanel();
        GameObject Net(GameObject apparatus) { new GameObject("YaoPin_Net", typeof(MeshFilter), typeof(MeshRenderer)).transform.SetParent(apparatus.transform, false); return apparatus; }
        var funnel = new GameObject("FenYeLouDou"); funnel.SetActive(false);
        Transform valves = new GameObject("FaMenCanvas", typeof(Canvas), typeof(GraphicRaycaster), typeof(WorldCanvasRaycast)).transform; valves.SetParent(funnel.transform, false);
        new GameObject("$Utensil_fanmen", typeof(RectTransform)).transform.SetParent(valves, false);
        ApparatusARTests.LayFenYeLouDou(Net(funnel));
        GameObject Bottle() => Gao070136Tests.ShiJiPing("实验器材_试剂瓶125mL").gmeObj;
        GameObject Beaker() => ApparatusARTests.Lay<chm_gao_004_ShaoBei>("chem_gao_0.100_A_ShaoBei_0.5L(Fixed)", new Vector3(0.513f, 0.513f, 0.513f), "Meshy_rongqi_QD", new[] { "Bottle",
            "PointPosition_Infor", "Text3D", "Bottle_Water", "Meshy_qi", "Meshy_fen", "Meshy_rongqi_fen" }, "PS_Qipao_Filter", "PS_Qipao", "PS_Chendian1", "PS_Chendian2", "psParticleSteam").gameObject;
        var ctrlObj = new GameObject("chm_gao_004"); ctrlObj.SetActive(false);
        var ctrl = ctrlObj.AddComponent<chm_gao_004_S>();
        ctrl.gmeFenYeLD = funnel; ctrl.gmeXikouPing_1 = Bottle(); ctrl.gmeXikouPing_2 = Bottle(); ctrl.gmeTieJiaTai = ApparatusSZTests.LayTieJiaTai();
        ctrl.gmeShaoBei = Beaker(); ctrl.gmeShaoBeiFC = Net(Beaker()); ctrl.gmeShaoBei2 = Beaker(); ctrl.gmeShaoBeiFC2 = Net(Beaker());
        ctrl.gmeFenCeng = Net(ApparatusARTests.Lay<chm_gao_004_FenCeng>("FenCeng", Vector3.one, "_ChengDaoLiuJiShuiPenWuGao__1__", new[] { "meshChemDaoLiuJiShuiPenWuGao__DiWei__",
            "meshChemDaoLiuJiShuiPenWuGao__ShuangSe__", "meshChem64mm__500ml__", "meshChemDaoLiuJiShuiPenWuGao__GaoBiao__" }, "pjPfp_QiPao", "pjPfp_QiPao_02", "pjPfp_ChenDian", "pjPfp_ChenDian_02", "psQiPaoTypeC1").gameObject);
        ctrl.rotateAround = new GameObject("rotateAround");
        ctrl.buttonCXSY = UI<Text>("Text", UI<RectTransform>("buttonCXSY", null).transform).transform.parent.gameObject;
        Text shake = UI<Text>("Text", UI<Button>("buttonYH", null).transform);
        ctrl.buttonYH = shake.transform.parent.gameObject;
        ctrl.buttonYH.GetComponent<Button>().onClick.AddListener(ctrl.YaoHuang);
        int thrown = 0;
        Application.LogCallback count = (text, stack, type) => { if (type == LogType.Exception) thrown++; };
        Application.logMessageReceived += count;
        ctrlObj.SetActive(true);
        FrameLoop.RunSeconds(1f);
        Assert.Equal(0, thrown);
        Assert.Equal("Again2", shake.text);
        Assert.False(ctrl.buttonYH.activeSelf);
        Assert.Equal("Begin1", tiShi.buZhou.text);   // the first step (each caption holds its own key)
        Assert.Equal("BuZhou1unit4_4_4", tiShi.message_SV.text);
        foreach (GameObject bottle in new[] { ctrl.gmeXikouPing_1, ctrl.gmeXikouPing_2 }) { LabRongQi.SendYaoPin(YanWuManage.inst.YP_CHEMICAL, ApparatusARTests.Contents(bottle.transform), ApparatusARTests.Contents(funnel.transform), 10f); FrameLoop.Step(); }
        ChemContainer inFunnel = ApparatusARTests.Contents(funnel.transform);   // the water and iodine have left for the layer vessel
        Assert.Equal(new[] { "Liquid" }, inFunnel.yp.ConvertAll(y => y.symbol));
        Assert.Equal(0.1f, Mol(inFunnel, "Liquid"), 4);   // its own 10 ml, not the iodine's 0.0125 mol
        Assert.Equal(10f, inFunnel.yp_tiji[0], 3);
        Assert.True(ctrl.buttonYH.activeSelf);
        Assert.Equal("Begin2", tiShi.buZhou.text);
        ctrl.buttonYH.GetComponent<Button>().onClick.Invoke();
        FrameLoop.RunSeconds(0.5f);   // the funnel tilts at 180 degrees a second
        Application.logMessageReceived -= count;
        Assert.Equal(0, thrown);
        Assert.Equal("Begin3", tiShi.buZhou.text);
        Assert.InRange(funnel.transform.eulerAngles.z, 60f, 135f);
    }

    // chm_gao_038's layered reagent bottles laid out as their prefab holds them, one per kind of name ("v/m", unnumbered,
    // "%"): each starts with no exception and holds the 60/62 mL its profile holds, whatever its kind.
    [Fact]
    public void Experiment038LayeredBottlesOfEveryKindStart()
    {
        ApparatusARTests.Bench();
        var bottles = new List<GameObject>();
        int thrown = ApparatusARTests.Thrown(() =>
        {
            foreach (string name in new[] { "spTypeC", "spTypeE", "spTypeB" })
                bottles.Add(ApparatusARTests.Lay<chm_gao_038_ShiJiPingFenCeng_S>(name, new Vector3(1.3f, 1.3f, 1.3f), "KeLiMesh/chm_scale_32_", new[] { "mainInvert/mainInvertHuiBody",
                    "linkByCenter", "YTLiquidMesh", "HQGasMesh", "ZTSolidMesh", "ZTSolidMesh/Sphere" }, "GusaiBallPSQiPaoTypeA", "GusaiBallPSQiPaoTypeB", "GusaiBallPSChenDianTypeA", "GusaiBallPSChenDianTypeB").gameObject);
            FrameLoop.Step();
        });
        Assert.Equal(0, thrown);
        foreach (GameObject bottle in bottles) Assert.Equal(62e-6f, ApparatusARTests.Contents(bottle.transform).fMaxV, 9);
    }

    // chm_gao_017's splint: a shake asked for from its menu swings it and ends after two seconds.
    [Fact]
    public void Experiment017SplintShakesWhenFirstAsked()
    {
        ApparatusARTests.Bench();
        GameObject splint = ApparatusARTests.Lay<chm_gao_017_MuTiao_S>("MuTiao", Vector3.one, "keli",
            new[] { "gmeBodyCube", "gmeHuoXin", "cubeXin" }, "gmeFire", "fire_smoke").gameObject;
        FrameLoop.Step();
        LabObjectChem labObj = (LabObjectChem)Lab3D.FindLabObjectByGameObject(splint);
        ApparatusSZTests.PressMenu<PMBZhenDang_S>(splint);
        FrameLoop.RunSeconds(2.5f);
        Assert.False(labObj.labRongQi.isZhenDang);
    }

    // chm_gao_007 (a colloid made by heating) laid out as its scene holds it: the lab camera, the light, the tip panel,
    // the restart and light buttons, the matchbox, five beakers (each with its precipitate particles "ParticleChenDian",
    // its residue mesh "LvZha" and its heating collider), the reagent bottle (with its "LvZha"), two glass rods, two
    // filter papers, and a spirit lamp under beaker D. Start gives each beaker its heating timer and shows its notice.
    // Beaker D, holding water with a little of the salt, heated over the lit lamp: past 90 degrees its residue keeps its
    // own colour while the acid made is weak; once that acid is stronger the chemistry hint shows, and once ten seconds
    // above 100 degrees have passed with it, the beaker's timer starts the precipitate.
    [Fact]
    public void Experiment007HeatedBeakerPrecipitatesOnItsTimer()
    {
        ApparatusARTests.Bench();
        new GameObject("MyCanvas");
        new GameObject("LabCameraObj").AddComponent<Camera>();
        new GameObject("PointLight");
        _MessageTiShi_S tiShi = Gao070136Tests.TipsPanel();
        GameObject Kid(GameObject parent, string name, params System.Type[] types) { var g = new GameObject(name, types); g.transform.SetParent(parent.transform, false); return g; }
        GameObject Beaker(float x, float y)
        {
            GameObject b = ApparatusSZTests.LayShaoBei(new Vector3(x, y, 0f));
            Kid(b, "ParticleChenDian", typeof(ParticleSystem)); Kid(b, "LvZha", typeof(MeshRenderer));
            var heater = Kid(b, "CanBeFired", typeof(BoxCollider), typeof(CanBeFired_S)).GetComponent<BoxCollider>();
            heater.center = new Vector3(0f, 0.005f, 0f); heater.size = new Vector3(0.05f, 0.01f, 0.05f);
            b.SetActive(true); return b;
        }
        GameObject Rod(float x)
        {
            var r = new GameObject("BoLiBangYL"); r.SetActive(false); r.transform.position = new Vector3(x, 0f, 0.3f);
            Kid(r, DyyVDbaRvM1YfIq9il.KX0HrYNeb(32824), typeof(MeshRenderer));
            r.AddComponent<_BoLiBangYL_S>().gmeLiuShui = Kid(r, "LiuShui"); r.SetActive(true); return r;
        }
        GameObject Filter()
        {
            var f = new GameObject("LvZhi"); f.SetActive(false);
            foreach (string m in new[] { "body", "liquidMeshOfLv", "gasMeshOfLv", "solidMeshOfLv", "solidMeshOfLvFenMo", "LvZhaMesh", "LvZha" }) Kid(f, m, typeof(MeshFilter), typeof(MeshRenderer));
            for (int i = 0; i < 10; i++) Kid(f, "solidMeshOfLvKeLi" + i, typeof(MeshFilter), typeof(MeshRenderer));
            f.AddComponent<chm_gao_007_LvZhi>(); f.SetActive(true); return f;
        }
        var ctrlObj = new GameObject("chm_gao_007"); ctrlObj.SetActive(false);
        var ctrl = ctrlObj.AddComponent<chm_gao_007_S>();
        ctrl.gmeShaoBei_A = Beaker(-0.3f, 0f); ctrl.gmeShaoBei_B = Beaker(-0.2f, 0f); ctrl.gmeShaoBei_C = Beaker(-0.1f, 0f); ctrl.gmeShaoBei_D = Beaker(0f, 0.15f); ctrl.gmeShaoBei_E = Beaker(0.1f, 0f);
        ctrl.gmeShiJiPing = Gao070136Tests.ShiJiPing("实验器材_试剂瓶125mL").gmeObj; Kid(ctrl.gmeShiJiPing, "LvZha", typeof(MeshRenderer));
        ctrl.gmeBoLiBangYL = Rod(0f); ctrl.gmeBoLiBangYL_2 = Rod(0.1f); ctrl.gmeLvZhi = Filter(); ctrl.gmeLvZhi_2 = Filter();
        ctrl.gmeHuoChaiHe = new GameObject("HuoChaiHe");
        ctrl.buttonCXSY = UI<Text>("Text", UI<RectTransform>("buttonCXSY", null).transform).transform.parent.gameObject;
        ctrl.GuanDeng = UI<Text>("Text", UI<Button>("buttonGD", null).transform);
        ctrl.buttonGD = ctrl.GuanDeng.transform.parent.gameObject;
        GameObject lamp = LabFrameworkTests.Lamp("JiuJingDeng", Vector3.zero);
        var flame = new GameObject("Surface").AddComponent<BoxCollider>();   // the flame's trigger, reaching up to beaker D
        flame.transform.SetParent(lamp.GetComponent<_JiuJingDeng_S>().gmeFlare_JJD.transform, false);
        flame.center = new Vector3(0f, 0.14f, 0f); flame.size = new Vector3(0.02f, 0.06f, 0.02f); flame.isTrigger = true;
        int thrown = ApparatusARTests.Thrown(() => { ctrlObj.SetActive(true); FrameLoop.RunSeconds(1f); });
        Assert.Equal(0, thrown);
        Assert.Equal("注意", tiShi.buZhou.text);   // the notice (each caption holds its own key)
        Assert.Equal("关灯", ctrl.GuanDeng.text);

        ChemContainer d = ApparatusARTests.Contents(ctrl.gmeShaoBei_D.transform);
        d.AddYP_By_ml(ChemCommon.yp_shui.symbol, 5f); d.AddYP("CaCO3", 0.001f);
        Material residue = ctrl.gmeShaoBei_D.transform.Find("LvZha").GetComponent<MeshRenderer>().material;
        var heater = ctrl.gmeShaoBei_D.transform.Find("CanBeFired").GetComponent<BoxCollider>();
        ApparatusSZTests.PressMenu<PMBDianRan_S>(lamp);
        // The engine's part: each step, the burning flame that touches the beaker's collider sends it OnTriggerStay.
        void Heat(System.Func<bool> until) { for (int i = 0; i < 3600 && !until(); i++) { if (flame.bounds.Intersects(heater.bounds)) heater.SendMessage("OnTriggerStay", flame); FrameLoop.Step(); } }
        thrown = ApparatusARTests.Thrown(() => Heat(() => d.wendu > 100f));
        Assert.Equal(0, thrown);
        Assert.Equal(Color.white, residue.color);
        float hot = Time.time;
        Heat(() => d.GetYPIndex("Fe(OH)3") != -1);
        Assert.NotEqual(-1, d.GetYPIndex("Fe(OH)3"));
        Assert.InRange(Time.time - hot, 10f, 20f);
        Assert.Equal("化学知识", tiShi.buZhou.text);
    }

    // chm_gao_009's contents viewer laid out as its prefab holds it (the table's body and scroll bar, its content and
    // scroll body, the title, temperature and pressure labels, the header and the table), opened on the selected beaker,
    // which holds water and a little chalk: the table shows a row for each of the two, under its header.
    [Fact]
    public void Experiment009ContentsViewerShowsARowPerSubstance()
    {
        ApparatusARTests.Bench();
        GameObject beaker = ApparatusSZTests.LayShaoBei(Vector3.zero);
        beaker.SetActive(true);
        ChemContainer c = ApparatusARTests.Contents(beaker.transform);
        c.AddYP_By_ml(ChemCommon.yp_shui.symbol, 10f); c.AddYP("CaCO3", 0.01f);
        Lab3D.lastSelectedGmeObjName = beaker.name;
        var panel = UI<RectTransform>("PanelChemContainerYP", null);
        panel.gameObject.SetActive(false);
        RectTransform body = UI<RectTransform>("m_UsingYP_Body", panel), content = UI<RectTransform>("m_Table_Content", panel);
        UI<RectTransform>("m_UsingYP_Scroll", panel); UI<RectTransform>("m_Table_Body", panel);
        foreach (string label in new[] { "m_PanelChemContainerYT_STitle", "m_TSTK_FLabelWendu", "m_TSTK_FLabelYaQiang" }) UI<Text>(label, panel);
        var viewer = panel.gameObject.AddComponent<chm_gao_009_PanelChemContainerYP_S>();
        viewer.gmeWenDuYaQiang = UI<RectTransform>("WenDuYaQiang", panel).gameObject;
        viewer.gmePanelTableTitle = UI<RectTransform>("PanelTableTitle", panel).gameObject;
        viewer.gmePanelTable = UI<RectTransform>("PanelTable", panel).gameObject;
        panel.gameObject.SetActive(true);
        FrameLoop.Step();
        Assert.Equal(2, content.childCount);
        Assert.Equal(23.3f + 2 * 19.5f, body.sizeDelta.y, 3);   // the header and two rows
        Assert.Equal(2 * 19.5f, viewer.gmePanelTable.GetComponent<RectTransform>().sizeDelta.y, 3);
    }
}
