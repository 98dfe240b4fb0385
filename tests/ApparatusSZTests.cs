using UnityEngine;
using Xunit;

public class ApparatusSZTests
{
    // A test tube laid out as its prefab would be: the children that _ShiGuan_S.Awake finds by name.
    static GameObject LayShiGuan(string name)
    {
        var tube = new GameObject(name);
        tube.AddComponent<Rigidbody>().mass = 0.05f;
        foreach (string child in new[] { "gmeBody", "gmePSQiPaoTypeA", "gmePSQiPaoTypeB", "gmePSChenDianTypeA", "gmePSChenDianTypeB",
            "linkToCenter", "linkByCenterShiGuanKou", "hitPoint", "gmeLiquidMesh", "gmeGasMesh", "gmeSolidMesh", "gmeSolidMeshFenMo" })
            new GameObject(child).transform.SetParent(tube.transform, false);
        for (int i = 0; i < 10; i++) new GameObject("gmeSolidMeshKeLi" + i).transform.SetParent(tube.transform, false);
        tube.transform.Find("gmeBody").localScale = new Vector3(0.024f, 0.02146f, 0.024f);
        return tube;
    }

    [Fact]
    public void ShiGuanRegistersItsLabObjectAndTracksTransMeshTriggers()
    {
        FrameLoop.Reset();
        Lab3D.Init();
        GameObject tube = LayShiGuan("ShiGuan_20ml");
        tube.AddComponent<_ShiGuan_S>();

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
}
