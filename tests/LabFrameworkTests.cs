using UnityEngine;
using Xunit;

public class LabFrameworkTests
{
    internal static void Begin()
    {
        FrameLoop.Reset();
        Lab3D.Init();
        Lab3D.labScene = new LabScene { desktopMin = new Vector3(-2f, 0f, -2f), desktopMax = new Vector3(2f, 1f, 2f) };
        Lab3D.isMenuEnable = true;
        Lab3D.isShowingDialog = false;
        Lab3D.iShowModalLevel = 0;
    }

    // The spirit lamp as its prefab holds it: link centre, inner box, match and flare.
    internal static GameObject Lamp(string name, Vector3 at)
    {
        var lamp = new GameObject(name);
        lamp.SetActive(false);
        lamp.transform.position = at;
        lamp.AddComponent<Rigidbody>();
        new GameObject("JiuJingDeng_LinkByCenter").transform.SetParent(lamp.transform, false);
        var inner = new GameObject("JiuJingDeng_InnerBox");
        inner.transform.SetParent(lamp.transform, false);
        inner.AddComponent<MeshFilter>();
        var s = lamp.AddComponent<_JiuJingDeng_S>();
        s.gmeHuoChai = new GameObject("HuoChai");
        s.gmeFlare_JJD = new GameObject("Flare_JJD");
        s.gmeFlare_JJD.AddComponent<ParticleSystem>();
        lamp.SetActive(true);
        return lamp;
    }

    // A stand that holds one lamp ("Light" link) within 5 cm sideways and 20 cm up or down.
    static LabObject Stand(string name, Vector3 at)
    {
        var stand = new LabObject { gmeObj = new GameObject(name), name = name, parentName = "" };
        stand.linkByPropertys.Add(new Lab3D.LinkByProperty { linkType = "Light", linkNameSW = "Ring", maxLinkCount = 1,
            rangeMin = new Vector3(-0.05f, -0.2f, -0.05f), rangeMax = new Vector3(0.05f, 0.2f, 0.05f) });
        Lab3D.labObjs.Add(stand);
        Move(stand, at);
        return stand;
    }
    // What the stand's own script does when it moves: its link point goes with it.
    static void Move(LabObject o, Vector3 at) { o.gmeObj.transform.position = at; o.linkByPropertys[0].position = at; }

    static void Near(Vector3 want, Vector3 got) { Assert.True(Vector3.Distance(want, got) < 1e-4f, "want " + want + " got " + got); }

    [Fact]
    public void LampLinksToAStandInRangeFollowsItAndUnlinks()
    {
        Begin();
        GameObject lamp = Lamp("JiuJingDeng", Vector3.zero);
        LabObject lampObj = Lab3D.FindLabObjectByGameObject(lamp);
        LabObject stand = Stand("SanJiaoJia", new Vector3(0.5f, 0.1f, 0f));
        FrameLoop.Step();
        Assert.Empty(lampObj.linkedTos);
        Assert.Empty(stand.linkedBys);

        Move(stand, new Vector3(0.02f, 0.1f, 0f));
        FrameLoop.Step();
        Lab3D.LinkedTo link = Assert.Single(lampObj.linkedTos);
        Assert.Equal(stand.guid, link.guid);
        Assert.Equal(lampObj.guid, Assert.Single(stand.linkedBys).linkByGuid);
        Assert.NotEqual(stand.guid, lampObj.guid);
        // The lamp is lifted to the ring's height and keeps its sideways offset.
        Near(new Vector3(0f, 0.1f, 0f), lamp.transform.position);
        Near(new Vector3(-0.02f, 0f, 0f), link.relativePosition);

        Move(stand, new Vector3(0.32f, 0.1f, 0.1f));
        FrameLoop.Step();
        Near(new Vector3(0.3f, 0.1f, 0.1f), lamp.transform.position);
        Assert.True(lamp.GetComponent<Rigidbody>().isKinematic);

        Lab3D.RemoveLinkTos(lampObj, true);
        Assert.Empty(lampObj.linkedTos);
        Assert.Empty(stand.linkedBys);
        Assert.False(lamp.GetComponent<Rigidbody>().isKinematic);
        FrameLoop.Step();
        Assert.Single(lampObj.linkedTos);
        Lab3D.RemoveAllLinkeds();
        Assert.Empty(lampObj.linkedTos);
        Assert.Empty(stand.linkedBys);
    }

    [Fact]
    public void RelinkingPropertiesSkipsALinkWhosePartnerWasDeleted()
    {
        Begin();
        LabObject lampObj = Lab3D.FindLabObjectByGameObject(Lamp("JiuJingDeng", Vector3.zero));
        LabObject stand = Stand("SanJiaoJia", new Vector3(0.02f, 0.1f, 0f));
        FrameLoop.Step();
        Lab3D.LinkedTo link = Assert.Single(lampObj.linkedTos);
        Lab3D.DeleteLabObject("SanJiaoJia"); // the lamp keeps its link to the stand's guid
        Lab3D.UpdateLinkedProperty(lampObj);
        Assert.Same(link, Assert.Single(lampObj.linkedTos));
        Assert.Same(stand.linkByPropertys[0], link.linkByProperty);
    }

    [Fact]
    public void AFullRingTakesNoSecondLampAndOnlyAForcedUnlinkBreaksAStrongLink()
    {
        Begin();
        LabObject a = Lab3D.FindLabObjectByGameObject(Lamp("JiuJingDengA", Vector3.zero));
        LabObject b = Lab3D.FindLabObjectByGameObject(Lamp("JiuJingDengB", new Vector3(0.01f, 0f, 0f)));
        LabObject stand = Stand("SanJiaoJia", new Vector3(0.005f, 0.1f, 0f));
        FrameLoop.Step();
        Assert.Single(stand.linkedBys);
        Assert.Equal(1, a.linkedTos.Count + b.linkedTos.Count);

        LabObject held = a.linkedTos.Count == 1 ? a : b;
        held.linkedTos[0].linkToProperty.isStrong = true;
        Lab3D.RemoveLinkTos(held, false);
        Assert.Single(held.linkedTos);
        Lab3D.RemoveLinkTos(held, true);
        Assert.Empty(held.linkedTos);
        Assert.Empty(stand.linkedBys);
    }

    [Fact]
    public void RegistryFindsDeletesWithChildrenAndLinksAndLimitsClampByType()
    {
        Begin();
        GameObject lamp = Lamp("JiuJingDeng", Vector3.zero);
        LabObject lampObj = Assert.Single(Lab3D.labObjs);
        LabObject cap = Stand("JiuJingDengGai", new Vector3(1f, 0.5f, 1f));
        cap.parentName = "JiuJingDeng";
        LabObject stand = Stand("SanJiaoJia", new Vector3(0f, 0.1f, 0f));
        FrameLoop.Step();
        Assert.Same(lampObj, Lab3D.FindLabObjectByName("JiuJingDeng"));
        Assert.Same(lampObj, Lab3D.FindLabObjectByNameSW("JiuJing"));
        Assert.Same(stand, Lab3D.FindLabObjectByGuid(stand.guid));
        Assert.Null(Lab3D.FindLabObjectByName("ShaoBei"));
        Assert.Single(stand.linkedBys);

        Lab3D.DeleteLabObject("JiuJingDeng");
        Assert.Equal(new[] { stand }, Lab3D.labObjs.ToArray());
        Assert.Empty(stand.linkedBys);
        Assert.True(lamp == null);
        Assert.True(cap.gmeObj == null);

        // Type 2 clamps, type 1 pins to the minimum, any other type leaves the value.
        var block = new LabObject { gmeObj = new GameObject("Block"), name = "Block", isRigidbody = true,
            limitPXType = 2, limitPYType = 1, limitPZType = 0, limitEYType = 2, limitVXType = 2, limitVYType = 1,
            limitMinPosition = new Vector3(-0.5f, 0.05f, 0f), limitMaxPosition = new Vector3(0.5f, 1f, 0f),
            limitMaxEulerAngles = new Vector3(0f, 90f, 0f), limitMinVelocity = new Vector3(-0.1f, -0.2f, 0f), limitMaxVelocity = new Vector3(0.1f, 0f, 0f) };
        Rigidbody rb = block.gmeObj.AddComponent<Rigidbody>();
        block.gmeObj.transform.position = new Vector3(2f, 1f, 3f);
        block.gmeObj.transform.eulerAngles = new Vector3(0f, 120f, 0f);
        rb.velocity = new Vector3(1f, 1f, 1f);
        Lab3D.FixPosition(block);
        Near(new Vector3(0.5f, 0.05f, 3f), block.gmeObj.transform.position);
        Assert.Equal(90f, block.gmeObj.transform.eulerAngles.y, 3);
        Near(new Vector3(0f, 0f, 1f), rb.velocity);
        rb.velocity = new Vector3(1f, 2f, 3f);
        Lab3D.FixVelocity(block);
        Near(new Vector3(0.1f, -0.2f, 3f), rb.velocity);
        // A part whose lab name is not its object's name is not a root: its velocity stays.
        block.name = "Block_Part";
        rb.velocity = new Vector3(1f, 2f, 3f);
        Lab3D.FixVelocity(block);
        Near(new Vector3(1f, 2f, 3f), rb.velocity);
    }

    // The UI highlight manager on the lab camera as a scene holds it, blink count 2 in the Inspector.
    [Fact]
    public void UIHighLightBlinksItsTargetAndEndsAfterItsCount()
    {
        FrameLoop.Reset();
        var mgr = new GameObject("CameraMain").AddComponent<_JDUIHighLightMgr_S>();
        mgr.highLightCount = 2;
        var img = new GameObject("TipImage", typeof(RectTransform)).AddComponent<UnityEngine.UI.Image>();
        FrameLoop.RunSeconds(3.1f); // requests within 3 s of Start are dropped
        _JDUIHighLightMgr_S.SetUIHighLight(img);
        FrameLoop.RunSeconds(0.6f);
        Assert.Equal(new Color(0.4f, 0.4f, 0.4f), img.color);
        FrameLoop.RunSeconds(0.5f);
        Assert.Equal(Color.white, img.color);
        FrameLoop.RunSeconds(1.2f);
        Assert.False(_JDUIHighLightMgr_S.isUIHighLighting);
        Assert.Null(_JDUIHighLightMgr_S.highLightObj);
        Assert.Equal(Color.white, img.color);
    }

    // The lab camera as the scene holds it, with the pop-up panel "PMB" its field names.
    internal static CameraMain_S LabCamera()
    {
        LabScene s = Lab3D.labScene;
        s.initCameraPosition1 = new Vector3(0f, 1f, -2f);
        s.initLookAtPosition1 = s.lookAtPositionNow1 = new Vector3(0f, 0.5f, 0f);
        s.minCameraPosition1 = new Vector3(-1f, 0.2f, -3f);
        s.maxCameraPosition1 = new Vector3(1f, 2f, 1f);
        s.isCanTranslate1 = s.isCanFocus1 = s.isCanRound1 = true;
        var panel = new GameObject("PMB");
        panel.AddComponent<RectTransform>();
        panel.AddComponent<_PanelPopMenu_S>();
        panel.SetActive(false);
        var cam = new GameObject("CameraMain");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        var main = cam.AddComponent<CameraMain_S>();
        main.isFirstUpdate = true;
        main.gmePanelPopMenu = panel;
        Input.mousePosition = new Vector3(960f, 540f, 0f);
        FrameLoop.Run(90);
        return main;
    }

    [Fact]
    public void CameraZoomsTurnsAndMovesWithinItsBoxAndDragMovesTheSelectedObject()
    {
        Begin();
        Transform t = LabCamera().transform;

        float distance = Vector3.Distance(t.position, Lab3D.labScene.lookAtPositionNow1);
        Input.SetAxis("Mouse ScrollWheel", 0.1f);
        FrameLoop.Run(5);
        Input.SetAxis("Mouse ScrollWheel", 0f);
        FrameLoop.Run(60);
        Assert.True(Vector3.Distance(t.position, Lab3D.labScene.lookAtPositionNow1) < distance - 0.1f);

        // W with the pointer at the left edge walks forward and turns left.
        Vector3 forward = t.forward;
        Input.mousePosition = new Vector3(0f, 540f, 0f);
        Input.SetKey(KeyCode.W, true);
        FrameLoop.Run(30);
        Input.SetKey(KeyCode.W, false);
        Input.mousePosition = new Vector3(960f, 540f, 0f);
        FrameLoop.Run(30);
        Assert.True(Vector3.Angle(forward, t.forward) > 15f);
        Assert.True(Vector3.Cross(forward, t.forward).y < 0f);

        // D slides right until the camera meets the box's edge.
        Input.SetKey(KeyCode.D, true);
        FrameLoop.RunSeconds(3f);
        Input.SetKey(KeyCode.D, false);
        FrameLoop.Run(30);
        Assert.Equal(1f, t.position.x, 4);

        // A beaker as its prefab holds it, with its pick box, under the pointer.
        GameObject beaker = ApparatusSZTests.LayShaoBei(t.position + t.forward * 1.5f);
        beaker.tag = "Key_Player";
        BoxCollider pick = beaker.AddComponent<BoxCollider>();
        pick.center = new Vector3(0f, 0.04f, 0f);
        pick.size = new Vector3(0.08f, 0.08f, 0.08f);
        beaker.SetActive(true);
        Lab3D.UpdatePlayerAndPlayerControl();
        Input.SetMouseButton(0, true);
        FrameLoop.Step();
        Assert.Equal(1, Lab3D.mouseState);
        // The click picks the object under the pointer.
        Assert.Equal(beaker.name, Lab3D.lastSelectedGmeObjName);
        Assert.True(Lab3D.isMouseSelected);
        Vector3 before = beaker.transform.position;
        Input.mousePosition = new Vector3(1160f, 540f, 0f);
        FrameLoop.Step();
        Assert.True(Vector3.Dot(beaker.transform.position - before, t.right) > 0.2f);
        Input.SetMouseButton(0, false);
        FrameLoop.Step();
        Assert.Equal(0, Lab3D.mouseState);

        // A free block under the pointer, a body with gravity and no lab object: right-clicked, then
        // clicked, it falls again once let go.
        Input.mousePosition = new Vector3(960f, 540f, 0f);
        var block = new GameObject("Block") { tag = "Key_Player" };
        block.transform.position = t.position + t.forward * 1.5f;
        block.AddComponent<BoxCollider>().size = new Vector3(0.08f, 0.08f, 0.08f);
        Rigidbody body = block.AddComponent<Rigidbody>();
        Lab3D.UpdatePlayerAndPlayerControl();
        foreach (int button in new[] { 1, 0 })
        {
            Input.SetMouseButton(button, true);
            FrameLoop.Step();
            Input.SetMouseButton(button, false);
            FrameLoop.Step();
        }
        Assert.True(body.useGravity);
        Assert.False(body.isKinematic);
    }

    [Fact]
    public void PopMenuLightsTheSelectedLampAndOffersNoSwitchedOffEntry()
    {
        Begin();
        GameObject panel = LabCamera().gmePanelPopMenu;
        GameObject lamp = Lamp("JiuJingDeng", Vector3.zero);
        LabObject lampObj = Lab3D.FindLabObjectByGameObject(lamp);
        // Selected with the mouse, on the layer the menu looks at.
        lamp.layer = LayerMask.NameToLayer("Player");
        Lab3D.lastSelectedGmeObjName = lamp.name;
        Lab3D.isMouseSelected = true;
        FrameLoop.Step();
        Assert.True(panel.activeSelf);
        Assert.Same(lampObj, Lab3D.menuLabObject);
        Assert.Equal(1, panel.transform.childCount);
        var light = panel.transform.GetChild(0).GetComponent<PMBDianRan_S>();
        Assert.Equal(new Vector2(50f, 50f), panel.GetComponent<RectTransform>().sizeDelta);

        // While a dialog shows, the button does nothing.
        Lab3D.isShowingDialog = true;
        light.OnPointDown();
        Assert.False(lampObj.isDianRaning);
        Lab3D.isShowingDialog = false;

        light.OnPointDown();
        Assert.True(lampObj.isDianRaning);
        Assert.False(panel.activeSelf);
        Assert.False(Lab3D.isMouseSelected);
        FrameLoop.RunSeconds(3f);
        Assert.Equal(2, lamp.GetComponent<_JiuJingDeng_S>().iDianRanState);
        Assert.Equal(-1, lampObj.labMenu.iMenuState[0]);

        // Burning, the lamp has switched its light entry off: selected again, the menu is empty.
        Lab3D.isMouseSelected = true;
        FrameLoop.Run(2);
        Assert.True(panel.activeSelf);
        Assert.Equal(0, panel.transform.childCount);
        Assert.Equal(Vector2.zero, panel.GetComponent<RectTransform>().sizeDelta);

        // The alcohol burner (its match and flame) lights from its menu, and lit it offers its put-out entry (凹痕).
        lamp.layer = 0;
        var burnerObj = new GameObject("JiuJingPenDeng");
        burnerObj.SetActive(false);
        burnerObj.AddComponent<Rigidbody>();
        var burner = burnerObj.AddComponent<_JiuJingPenDeng_S>();
        burner.gmeHuoChai = new GameObject("HuoChai");
        burner.gmeFire = new GameObject("Fire");
        burnerObj.SetActive(true);
        T Press<T>() where T : Component
        {
            burnerObj.layer = LayerMask.NameToLayer("Player");
            Lab3D.lastSelectedGmeObjName = burnerObj.name;
            Lab3D.isMouseSelected = true;
            FrameLoop.Step();
            Assert.Equal(1, panel.transform.childCount);
            return panel.GetComponentInChildren<T>();
        }
        Press<PMBDianRan_S>().OnPointDown();
        FrameLoop.Run(3);
        Assert.True(burner.gmeFire.activeSelf);
        Press<PMBXiMie_S>().OnPointDown();
        Assert.False(panel.activeSelf);
        FrameLoop.Step();
        Assert.Equal(0, burner.iDianRanState);
        Assert.False(burner.gmeFire.activeSelf);

        // Lit again from the light entry in the second menu (PMBShiKuai), it closes that menu and frees the pointer.
        var second = new GameObject("PMBShiKuai");
        var entry = new GameObject("PMBDianRan");
        entry.transform.SetParent(second.transform);
        new GameObject("Icon").AddComponent<UnityEngine.UI.Image>().transform.SetParent(entry.transform);
        Lab3D.lastSelectedGmeObjName = burnerObj.name;
        Lab3D.isMouseSelected = true;
        entry.AddComponent<PMBDianRan_S>().OnPointDown();
        Assert.False(second.activeSelf);
        Assert.False(Lab3D.isMouseSelected);
        FrameLoop.Run(3);
        Assert.True(burner.gmeFire.activeSelf);
    }

    // Each entry of the tube's menu is the view named after it (Y3 pour, Y4 set upright, Y5 shake) in the camera's panel.
    [Fact]
    public void PopMenuOfATestTubePoursSetsUprightAndShakesAndEachButtonClosesTheMenu()
    {
        Begin();
        GameObject panel = LabCamera().gmePanelPopMenu;
        GameObject tube = ApparatusSZTests.LayShiGuan("ShiGuan_20ml");
        var tubeObj = (LabObjectChem)Lab3D.FindLabObjectByGameObject(tube);
        FrameLoop.Step();
        // Picks the tube as the mouse would, runs a frame and returns the menu's button of type T.
        T Select<T>() where T : Component
        {
            tube.layer = LayerMask.NameToLayer("Player");
            Lab3D.lastSelectedGmeObjName = tube.name;
            Lab3D.isMouseSelected = true;
            FrameLoop.Step();
            Assert.True(panel.activeSelf);
            return panel.GetComponentInChildren<T>();
        }

        Select<PMBTalmeRel_S>().OnPointDown();
        Assert.True(tubeObj.labRongQi.isTalmeRel);
        Assert.False(panel.activeSelf);
        Assert.False(Lab3D.isMouseSelected);

        Select<PMBZhengZhi_S>().OnPointDown();
        Assert.False(tubeObj.labRongQi.isTalmeRel);
        Assert.False(panel.activeSelf);

        Select<PMBZhenDang_S>().OnPointDown();
        Assert.True(tubeObj.labRongQi.isZhenDang);
        Assert.False(panel.activeSelf);
    }

    // The 125 ml beaker as its prefab holds it, with its layer vessel (a beaker) inside: its click menu (right
    // button) holds the shake entry (摇晃), which swings it for its shake time.
    [Fact]
    public void ClickMenuOfThe125mlBeakerShakesIt()
    {
        Begin();
        GameObject panel = LabCamera().gmePanelPopMenu;
        var beaker = ApparatusARTests.Lay<ShaoBei_125_S>("Shaobei_125_S", new Vector3(0.3f, 0.3f, 0.3f), "SolidKeLi",
            new[] { "Body", "Screen2DCenter", "PointText", "Liquid", "Gas", "Solid", "SolidFenMo" },
            "PS_Particle_QiPaoTypeA", "PS_Particle_QiPaoTypeB", "PS_Particle_ChenDianTypeA", "PS_Particle_ChenDianTypeB", "psParticleSteam").gameObject;
        GameObject layer = ApparatusSZTests.LayShaoBei(Vector3.zero);
        layer.transform.SetParent(beaker.transform, false);
        layer.SetActive(true);
        beaker.GetComponent<ShaoBei_125_S>().gmeFenCengShape = layer;
        var beakerObj = (LabObjectChem)Lab3D.FindLabObjectByGameObject(beaker);
        beaker.tag = "Key_Player";
        Lab3D.UpdatePlayerAndPlayerControl();
        FrameLoop.Step();

        // Clicked with the right button; the beaker goes on the layer the menu looks at, "Player", as the pick
        // would put it there if its hidden layer name (str#2812) could be read.
        Input.SetMouseButton(1, true);
        FrameLoop.Step();
        beaker.layer = LayerMask.NameToLayer("Player");
        Lab3D.lastSelectedGmeObjName = beaker.name;
        Input.SetMouseButton(1, false);
        FrameLoop.Step();
        Assert.True(panel.activeSelf);
        panel.GetComponentInChildren<PMBZhenDang_S>().OnPointDown();
        Assert.False(panel.activeSelf);
        FrameLoop.Step();
        Assert.True(beakerObj.labRongQi.isZhenDang);
        float swing = 0f;
        for (int i = 0; i < 60; i++) { FrameLoop.Step(); float z = beaker.transform.eulerAngles.z; swing = Mathf.Max(swing, Mathf.Min(z, 360f - z)); }
        Assert.True(swing > 2f);
        FrameLoop.RunSeconds(beakerObj.labRongQi.lifeTimeZD);
        Assert.False(beakerObj.labRongQi.isZhenDang);
        Assert.Equal(Vector3.zero, beaker.transform.eulerAngles);
    }
}
