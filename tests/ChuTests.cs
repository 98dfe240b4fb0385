using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ChuTests
{
    // chm_chu_027 (heating a test tube over the spirit lamp): the scene's camera, lamp with its
    // flame and the tube with its holder; the tube is registered as a lab object.
    [Fact]
    public void TubeHeldOverTheFlameHeatsThenTheStepEnds()
    {
        FrameLoop.Reset();
        Lab3D.Init();
        new GameObject("CameraP1").AddComponent<Camera>();
        var lamp = new GameObject("JiuJingDeng");
        var fire = new GameObject("Fire");
        fire.transform.SetParent(lamp.transform);
        fire.AddComponent<MeshRenderer>();
        var fireCollider = fire.AddComponent<BoxCollider>();
        var tube = new GameObject("ShiGuan");
        var tubeCollider = tube.AddComponent<BoxCollider>();
        tubeCollider.isTrigger = true;
        var holder = new GameObject("shiguanjiazhi");
        holder.transform.SetParent(tube.transform);
        holder.SetActive(false);
        new GameObject("44500002").transform.SetParent(tube.transform);
        var jc = tube.AddComponent<_ShiGuanJC>();
        Lab3D.labObjs.Add(new LabObjectChem { gmeObj = tube });

        var ctrl = new GameObject("chm_chu_027").AddComponent<chm_chu_027_S>();
        ctrl.Jiujinden = lamp;
        ctrl.gmeShiGuan = tube;
        ctrl.music = ctrl.gameObject.AddComponent<AudioSource>();
        FrameLoop.Step();
        Assert.Equal("chm_chu_027_S", Lab3D.currentSceneName);

        // Dragged with the mouse: the tube tilts to 130 degrees, stays above the lamp and shows its holder.
        Lab3D.mouseState = 1;
        FrameLoop.Step();
        Assert.Equal(130f, tube.transform.localEulerAngles.z, 3);
        Assert.Equal(0.1524f, tube.transform.position.y, 4);
        Assert.True(holder.activeSelf);
        Lab3D.mouseState = 0;

        // Let go outside the flame first: nothing happens, and the flame may still be used later.
        ctrl.MoveMZ();
        Assert.True(tubeCollider.isTrigger);

        // In the flame (the engine's trigger message) heating starts; after 0.2 s the step ends.
        tube.SendMessage("OnTriggerEnter", fireCollider);
        Assert.True(jc.InFire);
        ctrl.MoveMZ();
        Assert.False(tubeCollider.isTrigger);
        FrameLoop.Step();
        Assert.False(tubeCollider.isTrigger);
        FrameLoop.RunSeconds(0.3f);
        Assert.True(tubeCollider.isTrigger);

        // Restart (CXSY) is honoured once 2 s have passed since Start.
        FrameLoop.RunSeconds(2f);
        ctrl.CXSY();
        FrameLoop.Step();
        Assert.Equal("chm_chu_027_S", SceneManager.GetActiveScene().name);
        Assert.Empty(Lab3D.labObjs);
    }

    // A reagent vessel as its scene holds it: its label child, registered as a lab object.
    static GameObject Labelled(string name)
    {
        var g = new GameObject(name);
        new GameObject("BiaoQian").transform.SetParent(g.transform);
        Lab3D.labObjs.Add(new LabObjectChem { gmeObj = g });
        return g;
    }

    // chm_chu_002 (amount of substance): the scene's camera, the vessel registered as a lab object
    // and the stirring rod beside it, the scene script and the rod's script both on.
    [Fact]
    public void TheVesselStartsWithOneAndAHalfOfBThatEachStirTurnsIntoL()
    {
        ApparatusARTests.Bench();
        new GameObject("CameraMain").AddComponent<Camera>();
        var ctrl = new GameObject("chm_chu_002").AddComponent<chm_chu_002_S>();
        ctrl.gmeYanBo = Labelled("YanBo");
        ctrl.gmeYanBoBang = new GameObject("YanBoBang");
        var rod = ctrl.gmeYanBoBang.AddComponent<chm_chu_002_YanBoBang_S>();
        rod.gmeYanBo = ctrl.gmeYanBo;
        FrameLoop.Step();
        ChemContainer c = ApparatusARTests.Contents(ctrl.gmeYanBo.transform);
        Assert.Equal(1.5f, c.yp_mol[c.GetYPIndex("B")], 4);

        // The rod touches the liquid (the engine's trigger message): 0.05 of B becomes L.
        rod.SendMessage("OnTriggerEnter", new GameObject("JL_YanBoBang_min_900ml_1").AddComponent<BoxCollider>());
        Assert.Equal(1.45f, c.yp_mol[c.GetYPIndex("B")], 4);
        Assert.Equal(0.05f, c.yp_mol[c.GetYPIndex("L")], 4);
    }

    // chm_chu_012 (copper sulphate and sodium hydroxide): the scene's camera, the two reagent bottles
    // with their labels, the measuring cylinder and the tube, each registered as a lab object.
    [Fact]
    public void TheTwoReagentsStartInTheirOwnBottles()
    {
        ApparatusARTests.Bench();
        var matrix = new GameObject("matrix");
        matrix.transform.SetParent(new GameObject("CameraController").transform);
        var eye = new GameObject("Main Camera");
        eye.transform.SetParent(matrix.transform);
        eye.AddComponent<Camera>();
        var ctrl = new GameObject("chm_chu_012").AddComponent<chm_chu_012_S>();
        ctrl.gmeShiJiPingNaOH = Labelled("ShiJiPingNaOH");
        ctrl.gmeShiJiPingCuSO4 = Labelled("ShiJiPingCuSO4");
        ctrl.gmeLiangTong = Labelled("LiangTong");
        ctrl.gmeShiGuan = Labelled("ShiGuan");
        FrameLoop.Step();

        // The lye bottle holds its sodium hydroxide alone: no copper sulphate to turn it blue before the lesson.
        ChemContainer lye = ApparatusARTests.Contents(ctrl.gmeShiJiPingNaOH.transform);
        Assert.Equal(2f, lye.yp_mol[lye.GetYPIndex("NaOH")], 4);
        Assert.Equal(-1, lye.GetYPIndex("CuSO4"));
        ChemContainer blue = ApparatusARTests.Contents(ctrl.gmeShiJiPingCuSO4.transform);
        Assert.Equal(3f, blue.yp_mol[blue.GetYPIndex("CuSO4")], 4);
    }

    // chm_chu_006's reagent vessel laid out as its prefab: the body first, the children Awake finds
    // by name, its particle systems, and the PS group whose smoke it slows while dissolving.
    [Fact]
    public void TheReagentVesselSetsItselfUpWithItsSmokeGroup()
    {
        ApparatusARTests.Bench();
        var root = new GameObject("coni10_fenmo");
        root.SetActive(false);
        var body = new GameObject("body");
        body.transform.SetParent(root.transform, false); body.AddComponent<MeshFilter>(); body.AddComponent<MeshRenderer>();
        var ps = new GameObject("PS");
        ps.transform.SetParent(root.transform, false);
        foreach (string smoke in new[] { "smoke1", "smoke2" })
        {
            var g = new GameObject(smoke); g.transform.SetParent(ps.transform, false); g.AddComponent<ParticleSystem>(); g.AddComponent<ParticleSystemRenderer>();
        }
        var vessel = ApparatusARTests.Lay<chm_chu_006_ShaoBei>(root, new Vector3(0.3f, 0.3f, 0.3f), "kl",
            new[] { "node_xy_point", "text_lingqujuewedge", "node_li_mesh", "node_gu_mesh", "fenmo" },
            "par_liu", "chm_ps_qipao", "PS_CD", "par_guo", "psParticleSteam");
        FrameLoop.Step();
        Assert.True(ApparatusARTests.Contents(vessel).fMaxV > 0f);
    }

    // chm_chu_040's white phosphorus as its prefab holds it: no Rigidbody (its lab object says so),
    // its fire child; laid on the bench, it still follows its own links each frame.
    [Fact]
    public void ThePhosphorusWithoutARigidbodyKeepsItsLinkPoint()
    {
        ApparatusARTests.Bench();
        var p4 = new GameObject("BaiLin");
        p4.transform.position = new Vector3(0.2f, 0.1f, 0f);
        var fire = new GameObject(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(97720));
        fire.transform.SetParent(p4.transform, false);
        fire.AddComponent<ParticleSystem>();
        p4.AddComponent<chm_chu_040_BaiLin>();
        FrameLoop.Step();
        FrameLoop.Step();
        Assert.Equal(p4.transform.position, Lab3D.FindLabObjectByGameObject(p4).linkToPropertys[0].position);
    }

    // chm_chu_049 (order of metal activity): the scene's camera, the four metal tubes, the two acid
    // bottles and the cylinder, each with its label and registered as a lab object.
    [Fact]
    public void EachMetalTubeStartsWithItsOwnMetal()
    {
        ApparatusARTests.Bench();
        new GameObject("Camera").AddComponent<Camera>();
        var ctrl = new GameObject("chm_chu_049").AddComponent<chm_chu_049>();
        ctrl.gmeShiGuanMg = Labelled("ShiGuanMg");
        ctrl.gmeShiGuanZn = Labelled("ShiGuanZn");
        ctrl.gmeShiGuanFe = Labelled("ShiGuanFe");
        ctrl.gmeShiGuanCu = Labelled("ShiGuanCu");
        ctrl.gmeShiJipingHcl = Labelled("ShiJiPingHCl");
        ctrl.gmeShiJiPingH2SO4 = Labelled("ShiJiPingH2SO4");
        ctrl.gmeLiantong = Labelled("LiangTong");
        FrameLoop.Step();

        // The magnesium tube holds magnesium, ready for the acid, like the zinc tube holds zinc.
        ChemContainer mg = ApparatusARTests.Contents(ctrl.gmeShiGuanMg.transform);
        Assert.Equal(0.2f, mg.yp_mol[mg.GetYPIndex("Mg")], 4);
        ChemContainer zn = ApparatusARTests.Contents(ctrl.gmeShiGuanZn.transform);
        Assert.Equal(0.2f, zn.yp_mol[zn.GetYPIndex("Zn")], 4);
    }

    // chm_chu_064's grinder as its scene sets it: the first set's animator and a second set whose
    // slot holds no animator, with no grinding contact yet.
    [Fact]
    public void GrinderWithAnEmptyAnimatorSlotRunsWithoutErrors()
    {
        ApparatusARTests.Bench();
        var yanMo = new GameObject("YanMo").AddComponent<chm_chu_064_YanMo>();
        yanMo.ani = new[] { new GameObject("ZiCai").AddComponent<Animator>() };
        yanMo.ani_2 = new Animator[] { null };
        Assert.Equal(0, ApparatusARTests.Thrown(() => FrameLoop.Run(3)));
        Assert.Equal(0f, yanMo.ani[0].speed);
    }

    // chm_chu_056 on a first scene (the lab scene's camera values still unset): its camera,
    // "CameraRig", starts at the scene's own view.
    [Fact]
    public void Experiment056StartsItsCameraAtItsOwnView()
    {
        ApparatusARTests.Bench();
        Camera camera = new GameObject("CameraRig").AddComponent<Camera>();
        new GameObject("chm_chu_056").AddComponent<chm_chu_056_S>();
        FrameLoop.Step();
        Assert.Equal(60f, camera.fieldOfView);
        Assert.Equal(new Vector3(0f, 0.13f, -0.65f), camera.transform.position);
        Assert.Equal(new Color(80 / 255f, 80 / 255f, 80 / 255f, 1), camera.backgroundColor);
    }
}
