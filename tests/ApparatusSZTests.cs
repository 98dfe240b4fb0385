using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ApparatusSZTests
{
    // A test tube laid out as its prefab would be: the children that _ShiGuan_S.Awake finds by name.
    internal static GameObject LayShiGuan(string name)
    {
        Lab3D.languagesDic["Y3"] = "tube"; // the shown name's entry in the lab's language table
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
        var menu = new GameObject("PMB");
        var button = new GameObject("ZhenDang"); button.transform.SetParent(menu.transform);
        new GameObject("Icon").AddComponent<Image>().transform.SetParent(button.transform);
        Lab3D.lastSelectedGmeObjName = tube.name;
        button.AddComponent<PMBZhenDang_S>().OnPointDown();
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
    [Fact]
    public void ShaoBeiRegistersBySizeAndMovesItsLinkPoints()
    {
        FrameLoop.Reset();
        Lab3D.Init();
        // A 100 mL beaker laid out as its prefab would be: the children _ShaoBei_S.Awake finds by name.
        var beaker = new GameObject("MineLab_ShaoBei_100");
        beaker.AddComponent<Rigidbody>();
        foreach (string child in new[] { "Body", "Screen2DCenter", "PSQiPaoTypeA", "PSQiPaoTypeB", "PSChenDianTypeA", "PSChenDianTypeB",
            "PointText", "LiquidMesh", "GasMesh", "SolidMesh", "SolidMeshFenMo" })
            new GameObject(child).transform.SetParent(beaker.transform, false);
        for (int i = 0; i < 10; i++) new GameObject("SolidMeshKeLi" + i).transform.SetParent(beaker.transform, false);
        beaker.transform.Find("Body").localScale = new Vector3(0.513f, 0.513f, 0.513f);
        int no = Lab3D.ObjNameNO;
        var script = beaker.AddComponent<_ShaoBei_S>();

        Assert.Equal(Const.labObjectName_shaoBei100 + no, beaker.name);
        LabObjectChem labObj = Assert.IsType<LabObjectChem>(Assert.Single(Lab3D.labObjs));
        Assert.Same(beaker, labObj.gmeObj);
        Assert.Equal(Const.labObject_shaoBei100, labObj.prefabName);
        Assert.Equal(Const.labObjectType_shaoBei100, labObj.type);
        Assert.Equal(Const.labObjectShowName_shaoBei + no, labObj.showName);
        // Only the 100 and 200 sizes accept links: one link-by entry holding two; six link-to entries and the TC box one.
        Assert.Equal(2, Assert.Single(labObj.linkByPropertys).maxLinkCount);
        Assert.Equal(7, labObj.linkToPropertys.Count);

        beaker.transform.position = new Vector3(0.3f, 0.8f, -0.2f);
        script.UpdateLinkByPropertys();
        script.UpdateLinkToPropertys();
        Assert.Equal(beaker.transform.position, labObj.linkByPropertys[0].position);
        Assert.All(labObj.linkToPropertys, e => Assert.Equal(beaker.transform.position, e.position));
    }
}
