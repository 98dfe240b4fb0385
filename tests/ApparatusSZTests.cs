using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ApparatusSZTests
{
    // A test tube laid out as its prefab would be: the children that _ShiGuan_S.Awake finds by name.
    internal static GameObject LayShiGuan(string name)
    {
        return ApparatusARTests.Lay<_ShiGuan_S>(name, new Vector3(0.024f, 0.02146f, 0.024f), "gmeSolidMeshKeLi",
            new[] { "gmeBody", "linkToCenter", "linkByCenterShiGuanKou", "hitPoint", "gmeLiquidMesh", "gmeGasMesh", "gmeSolidMesh", "gmeSolidMeshFenMo" },
            "gmePSQiPaoTypeA", "gmePSQiPaoTypeB", "gmePSChenDianTypeA", "gmePSChenDianTypeB", "psParticleSteam").gameObject;
    }

    [Fact]
    public void TubeShakenFromItsMenuSwingsForTwoSecondsAndStandsBackUp()
    {
        ApparatusARTests.Bench();
        GameObject tube = LayShiGuan("ShiGuan_20ml");
        FrameLoop.Step();
        LabObjectChem labObj = (LabObjectChem)Lab3D.FindLabObjectByGameObject(tube);
        PressMenu<PMBZhenDang_S>(tube);
        float swing = 0f;
        for (int i = 0; i < 60; i++) { FrameLoop.Step(); float z = tube.transform.eulerAngles.z; swing = Mathf.Max(swing, Mathf.Min(z, 360f - z)); }
        Assert.True(labObj.labRongQi.isZhenDang);
        Assert.InRange(swing, 5f, 15f);
        FrameLoop.RunSeconds(1.2f);
        Assert.False(labObj.labRongQi.isZhenDang);
        Assert.Equal(Vector3.zero, tube.transform.eulerAngles);
    }

    [Fact]
    public void ShiGuanRegistersItsLabObjectAndTracksTransMeshTriggers()
    {
        FrameLoop.Reset();
        Lab3D.Init();
        GameObject tube = LayShiGuan("ShiGuan_20ml");

        Assert.Equal("ShiGuan_20ml_0", tube.name);
        LabObjectChem labObj = Assert.IsType<LabObjectChem>(Assert.Single(Lab3D.labObjs));
        Assert.Same(tube, labObj.gmeObj);
        Assert.Same(labObj, labObj.chemContainer.labObj);
        Assert.Equal("LabObjs/ShiGuan_20ml", labObj.prefabName);
        Assert.Equal("ShiGuan20", labObj.type);
        Assert.Equal(0.05f, labObj.mass);

        var mesh = new GameObject("TransMesh_A") { layer = LayerMask.NameToLayer("TransMesh") };
        var other = new GameObject("Other");
        tube.SendMessage("OnTriggerEnter", mesh.AddComponent<BoxCollider>());
        tube.SendMessage("OnTriggerEnter", other.AddComponent<BoxCollider>());
        Assert.Equal(new[] { mesh }, labObj.gmeLinkByColliders);
        tube.SendMessage("OnTriggerExit", mesh.GetComponent<Collider>());
        Assert.Empty(labObj.gmeLinkByColliders);
    }
    // The pop-up menu's entry T pressed with the object selected, as a click on the entry in the menu panel "PMB" does.
    internal static void PressMenu<T>(GameObject selected) where T : MonoBehaviour
    {
        var button = new GameObject(typeof(T).Name); button.transform.SetParent(new GameObject("PMB").transform);
        new GameObject("Icon").AddComponent<Image>().transform.SetParent(button.transform);
        Lab3D.lastSelectedGmeObjName = selected.name;
        typeof(T).GetMethod("OnPointDown").Invoke(button.AddComponent<T>(), null);
    }
    // A 100 mL beaker laid out as its prefab would be: the children _ShaoBei_S.Awake finds by name, the steam its field
    // holds, and a box round its body on each layer that a pour or a funnel's stem casts down for.
    internal static GameObject LayShaoBei(Vector3 at)
    {
        var beaker = new GameObject("MineLab_ShaoBei_100");
        beaker.SetActive(false);
        beaker.transform.position = at;
        beaker.AddComponent<Rigidbody>().mass = 0.1f;
        foreach (string child in new[] { "Body", "Screen2DCenter", "PSQiPaoTypeA", "PSQiPaoTypeB", "PSChenDianTypeA", "PSChenDianTypeB",
            "PointText", "LiquidMesh", "GasMesh", "SolidMesh", "SolidMeshFenMo", "Steam" })
            new GameObject(child).transform.SetParent(beaker.transform, false);
        for (int i = 0; i < 10; i++) new GameObject("SolidMeshKeLi" + i).transform.SetParent(beaker.transform, false);
        foreach (Transform child in beaker.transform)
        {
            if (child.name.StartsWith("PS") || child.name == "Steam") { child.gameObject.AddComponent<ParticleSystem>(); child.gameObject.AddComponent<ParticleSystemRenderer>(); }
            else if (child.name.Contains("Mesh")) child.gameObject.AddComponent<MeshFilter>();
            if (child.name.Contains("Mesh") || child.name == "Body") child.gameObject.AddComponent<MeshRenderer>();
        }
        beaker.transform.Find("Body").localScale = new Vector3(0.513f, 0.513f, 0.513f);
        foreach (string layer in new[] { "labQDZJT", EncryptedStrings.Get(4508) })
        {
            var receiver = new GameObject(layer) { layer = LayerMask.NameToLayer(layer) };
            receiver.transform.SetParent(beaker.transform, false);
            BoxCollider box = receiver.AddComponent<BoxCollider>();
            box.center = new Vector3(0f, 0.035f, 0f);
            box.size = new Vector3(0.06f, 0.07f, 0.06f);
        }
        beaker.AddComponent<_ShaoBei_S>().psParticleSteam = beaker.transform.Find("Steam").GetComponent<ParticleSystem>();
        return beaker;
    }

    [Fact]
    public void ShaoBeiRegistersBySizeAndMovesItsLinkPoints()
    {
        ApparatusARTests.Bench();
        int no = Lab3D.ObjNameNO;
        GameObject beaker = LayShaoBei(Vector3.zero);
        beaker.SetActive(true);
        var script = beaker.GetComponent<_ShaoBei_S>();

        Assert.Equal(Const.labObjectName_shaoBei100 + no, beaker.name);
        LabObjectChem labObj = Assert.IsType<LabObjectChem>(Assert.Single(Lab3D.labObjs));
        Assert.Same(beaker, labObj.gmeObj);
        Assert.Equal(Const.labObject_shaoBei100, labObj.prefabName);
        Assert.Equal(Const.labObjectType_shaoBei100, labObj.type);
        Assert.Equal(Const.labObjectShowName_shaoBei + no, labObj.showName);
        // Only the 100 and 200 sizes accept links: one link-by entry holding two; six link-to entries and the TC box one.
        Assert.Equal(2, Assert.Single(labObj.linkByPropertys).maxLinkCount);
        Assert.Equal(7, labObj.linkToPropertys.Count);
        // Started, the 100 mL beaker holds up to 125 mL, the last row of its height-volume table.
        FrameLoop.Step();
        Assert.Equal(125e-6f, labObj.chemContainer.fMaxV, 9);

        beaker.transform.position = new Vector3(0.3f, 0.8f, -0.2f);
        script.UpdateLinkByPropertys();
        script.UpdateLinkToPropertys();
        Assert.Equal(beaker.transform.position, labObj.linkByPropertys[0].position);
        Assert.All(labObj.linkToPropertys, e => Assert.Equal(beaker.transform.position, e.position));
    }

    // chm_gao_024 as its scene holds it (camera, tip panel, restart button, two tubes with their "Liquid3D"): its Start
    // fills the second tube with 10 ml of water and gives it its pour speed, 3 ml a second. Poured from its menu over a
    // beaker, the tube tilts and the beaker takes what the tube loses. With no controller (the lab built from the
    // equipment box), a tube holding 12 ml of water pours at the speed it starts with, 1 ml a second.
    [Fact]
    public void TubePouredFromItsMenuOverABeakerFillsIt()
    {
        ApparatusARTests.Bench();
        new GameObject("Main Camera").AddComponent<Camera>();
        Gao070136Tests.TipsPanel();
        var scene = new GameObject("chm_gao_024_S");
        scene.SetActive(false);
        var s = scene.AddComponent<chm_gao_024_S>();
        s.gmeShiGuan1 = LayShiGuan("ShiGuan_20ml");
        s.gmeShiGuan1.transform.position = new Vector3(0.3f, 0f, 0f);
        GameObject tube = s.gmeShiGuan2 = LayShiGuan("ShiGuan_20ml");
        foreach (GameObject t in new[] { s.gmeShiGuan1, tube }) new GameObject("Liquid3D").transform.SetParent(t.transform, false);
        s.buttonCXSY = new GameObject("ButtonCXSY", typeof(RectTransform));
        new GameObject("Text", typeof(Text)).transform.SetParent(s.buttonCXSY.transform, false);
        GameObject beaker = LayShaoBei(new Vector3(0f, 0.05f, 0f));
        beaker.SetActive(true);
        scene.SetActive(true);
        Pours(tube, beaker, 3f);

        ApparatusARTests.Bench();
        tube = LayShiGuan("ShiGuan_20ml");
        beaker = LayShaoBei(new Vector3(0f, 0.05f, 0f));
        beaker.SetActive(true);
        ApparatusARTests.Contents(tube.transform).AddYP_By_ml(ChemCommon.yp_shui.symbol, 12f);
        Pours(tube, beaker, 1f);
    }

    // The tube, poured from its menu over the beaker, tilts and gives it what it loses in a second, about so many ml.
    static void Pours(GameObject tube, GameObject beaker, float mlPerSecond)
    {
        FrameLoop.RunSeconds(0.5f);
        ChemContainer from = ApparatusARTests.Contents(tube.transform), to = ApparatusARTests.Contents(beaker.transform);
        float held = from.all_yeti_tiji;
        Assert.Equal(0f, to.all_yeti_tiji);

        PressMenu<PMBTalmeRel_S>(tube);
        FrameLoop.RunSeconds(1f);
        Assert.InRange(held - from.all_yeti_tiji, mlPerSecond - 0.5f, mlPerSecond + 0.5f);
        Assert.Equal(held - from.all_yeti_tiji, to.all_yeti_tiji, 3);
        Assert.True(tube.transform.eulerAngles.z > 45f);
    }

    // A thermometer as its prefab holds it (link centre, column, window camera with its texture, window),
    // dipped in a 100 mL beaker of 20 mL water set over a spirit lamp lit from its menu: the beaker's heating
    // script (CanBeFired_S) warms the water while the flame touches it, and the column follows the reading.
    [Fact]
    public void ThermometerDippedInHotWaterShowsItsColumnAtTheReading()
    {
        ApparatusARTests.Bench();
        new GameObject("MyCanvas");
        GameObject lamp = LabFrameworkTests.Lamp("JiuJingDeng", Vector3.zero);
        // The flame's trigger, shown with the lamp's flare, reaches up to the beaker's bottom.
        var flame = new GameObject("Surface").AddComponent<BoxCollider>();
        flame.transform.SetParent(lamp.GetComponent<_JiuJingDeng_S>().gmeFlare_JJD.transform, false);
        flame.center = new Vector3(0f, 0.14f, 0f); flame.size = new Vector3(0.02f, 0.06f, 0.02f); flame.isTrigger = true;
        GameObject beaker = LayShaoBei(new Vector3(0f, 0.15f, 0f));
        var heater = new GameObject("CanBeFired").AddComponent<BoxCollider>();
        heater.transform.SetParent(beaker.transform, false);
        heater.center = new Vector3(0f, 0.005f, 0f); heater.size = new Vector3(0.05f, 0.01f, 0.05f);
        heater.gameObject.AddComponent<CanBeFired_S>();
        beaker.SetActive(true);
        FrameLoop.Step();
        ChemContainer water = ((LabObjectChem)Lab3D.FindLabObjectByGameObject(beaker)).chemContainer;
        water.AddYP_By_ml(ChemCommon.yp_shui.symbol, 20f);
        var thermometer = new GameObject("WenDuJi");
        thermometer.SetActive(false);
        thermometer.transform.position = new Vector3(0f, 0.16f, 0f);
        thermometer.AddComponent<Rigidbody>();
        var s = thermometer.AddComponent<_WenDuJi_S>();
        foreach (string child in new[] { "LinkToCenter", "KeDu", "Camera", "Show" }) new GameObject(child).transform.SetParent(thermometer.transform, false);
        s.gmeKeDu = thermometer.transform.Find("KeDu").gameObject;
        s.gmeCamera = thermometer.transform.Find("Camera").gameObject;
        s.gmeCamera.AddComponent<Camera>().targetTexture = new RenderTexture(128, 128, 0);
        s.gmeShow = thermometer.transform.Find("Show").gameObject;
        var window = new GameObject("mGuanCeChuang"); window.AddComponent<RawImage>(); window.transform.SetParent(s.gmeShow.transform, false);
        thermometer.SetActive(true);

        PressMenu<PMBDianRan_S>(lamp);
        // The engine's part: each step, a burning flame that touches the beaker's collider sends it OnTriggerStay.
        for (int i = 0; i < 1200 && water.wendu <= 60f; i++)
        {
            if (flame.gameObject.activeInHierarchy && flame.bounds.Intersects(heater.bounds)) heater.SendMessage("OnTriggerStay", flame);
            FrameLoop.Step();
        }
        // The water is well above room temperature; the reading has risen after it.
        Assert.InRange(s.fWenDu, 30f, water.wendu);
        Assert.Equal(4.25f + s.fWenDu * 5.958f / 100f, s.gmeKeDu.transform.localScale.y, 3);
        Assert.Equal(0.01116f + 0.20416f * s.gmeKeDu.transform.lossyScale.y / 10.208f, s.gmeCamera.transform.localPosition.y, 4);
    }

    // The pan balance as its prefab holds it: pointer, beam, nuts, pans with their capsules, rider, base, tweezers.
    static _TuoPanTianPing_S LayTuoPanTianPing()
    {
        var balance = new GameObject("TuoPanTianPing");
        balance.SetActive(false);
        foreach (string child in new[] { "指针", "指针-横梁", "螺母_左", "螺母_右", "托盘_左", "碰撞胶囊_左", "托盘_右", "碰撞胶囊_右", "游码", "底座", "托盘天平_a_57铁镍合金" })
            new GameObject(child).transform.SetParent(balance.transform, false);
        balance.transform.Find("指针").gameObject.AddComponent<MeshRenderer>();
        balance.transform.Find("指针-横梁").localPosition = new Vector3(0f, 0.1035f, 0f);
        var script = balance.AddComponent<_TuoPanTianPing_S>();
        balance.SetActive(true);
        return script;
    }

    [Fact]
    public void TuoPanTianPingWeighsABeakerSetOnItsPan()
    {
        ApparatusARTests.Bench();
        _TuoPanTianPing_S balance = LayTuoPanTianPing();
        Transform pan = balance.transform.Find("碰撞胶囊_左");
        GameObject beaker = LayShaoBei(new Vector3(-0.09f, 0.125f, 0f));
        beaker.SetActive(true);
        FrameLoop.RunSeconds(3f);
        Assert.Equal(0.1f, balance.massLeft, 4);
        Assert.Equal(0f, balance.massRight);
        // The loaded pan sinks to the beam's stop and carries the beaker down with it.
        Assert.Equal(6f, balance.angleS);
        Assert.Equal(pan.position.y, beaker.transform.position.y, 4);
        Assert.True(pan.position.y < 0.12f);
    }

    // The iron stand as its prefab holds it: rod and clamp, small ring (hidden at first) and big ring 0.2 up, each
    // with its link point; the base's link centre.
    internal static GameObject LayTieJiaTai()
    {
        var stand = new GameObject("TieJiaTai");
        stand.SetActive(false);
        foreach (string part in new[] { "vShapeTieJia", "vShapeTieQuanS", "vShapeTieQuanB" })
        {
            var shape = new GameObject(part);
            shape.transform.SetParent(stand.transform, false);
            shape.transform.localPosition = new Vector3(0.1f, part == "vShapeTieQuanB" ? 0.2f : 0.4f, 0f);
            new GameObject(part == "vShapeTieJia" ? "vLinkByTieJiaTaiCenter" : "vLinkByTieJiaTaiQuan" + part[part.Length - 1]).transform.SetParent(shape.transform, false);
        }
        foreach (string child in new[] { "vCubeTieJia", "vCubeS", "vCubeB", "vLinkByCenter" })
            new GameObject(child).transform.SetParent(stand.transform, false);
        stand.AddComponent<_TieJiaTai_S>();
        stand.SetActive(true);
        return stand;
    }

    [Fact]
    public void JiuJingDengHangsInTheTieJiaTaiRing()
    {
        ApparatusARTests.Bench();
        GameObject stand = LayTieJiaTai();
        Vector3 ring = stand.transform.Find("vShapeTieQuanB/vLinkByTieJiaTaiQuanB").position;
        GameObject lamp = LabFrameworkTests.Lamp("JiuJingDeng", ring + new Vector3(0.02f, 0.01f, -0.01f));
        FrameLoop.Run(3);
        Lab3D.LinkedTo link = Assert.Single(Lab3D.FindLabObjectByGameObject(lamp).linkedTos);
        Assert.Same(stand, Lab3D.FindLabObjectByGuid(link.guid).gmeObj);
        Assert.Equal("vLinkByTieJiaTaiQuanB", link.linkNameSW);
        // Held in the ring, out of the physics' reach: at the ring's height, where it was set sideways.
        Assert.True(Vector3.Distance(ring + new Vector3(0.02f, 0f, -0.01f), lamp.transform.position) < 1e-4f);
        Assert.True(lamp.GetComponent<Rigidbody>().isKinematic);
    }

    // Two pinch clamps that the scene holds under one name: each registers and drives its own object.
    [Fact]
    public void ClampsOfOneNameEachRegisterTheirOwnObject()
    {
        LabFrameworkTests.Begin();
        GameObject[] clamps = { new GameObject("ZhiShuiJia"), new GameObject("ZhiShuiJia") };
        // A scene starts its objects in no set order; here the later one starts first.
        clamps[1].AddComponent<ZhiShuiJia_014>();
        clamps[0].AddComponent<ZhiShuiJia_014>();
        FrameLoop.Step();
        foreach (GameObject clamp in clamps)
            Assert.Same(clamp, Lab3D.FindLabObjectByGameObject(clamp)?.gmeObj);
    }

    [Fact]
    public void AHeldShuiCaoStopsFalling()
    {
        LabFrameworkTests.Begin();
        LabFrameworkTests.LabCamera();
        // The trough under the pointer, where the camera looks.
        var trough = new GameObject("ShuiCao") { tag = "Key_Player" };
        trough.transform.position = Lab3D.labScene.lookAtPositionNow1;
        trough.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.15f, 0.3f);
        Rigidbody body = trough.AddComponent<Rigidbody>();
        body.velocity = new Vector3(0f, -1f, 0f);
        trough.AddComponent<_ShuiCao_S>();
        Lab3D.UpdatePlayerAndPlayerControl();
        FrameLoop.Step();
        Assert.Equal(-1f, body.velocity.y);

        Input.SetMouseButton(0, true);
        FrameLoop.Step();
        Assert.Equal(trough.name, Lab3D.lastSelectedGmeObjName);
        FrameLoop.Step();
        Assert.False(body.useGravity);
        Assert.Equal(Vector3.zero, body.velocity);
        Input.SetMouseButton(0, false);
        FrameLoop.Step();
        Assert.True(body.useGravity);
    }

    // A free ion of chm_gao_070's micro view (ZiYouLiZiMove), moving while the circuit is off, runs on at its speed.
    [Fact]
    public void AFreeIonRunsOnAtItsSpeed()
    {
        LabFrameworkTests.Begin();
        var ion = new GameObject("ZiYouLiZi");
        Rigidbody body = ion.AddComponent<Rigidbody>();
        body.velocity = new Vector3(0f, 0.5f, 0f);   // as the engine moves it after its first push
        ion.AddComponent<ZiYouLiZiMove>().speed = 2f;
        Assert.Equal(0, ApparatusARTests.Thrown(() => FrameLoop.RunSeconds(1f)));
        Assert.Equal(new Vector3(0f, 2f, 0f), body.velocity);
    }
}
