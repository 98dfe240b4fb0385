using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MiscTests
{
    [Fact]
    public void ConfigOf3DWritesDefaultsOnFirstRunAndReadsTheFileBackLater()
    {
        FrameLoop.Reset();
        Chm_Chu_Labs.init();
        // A first run: the data folder and the StreamingAssets folder beside it as the install holds them, empty.
        Directory.Delete(Application.dataPath, true);
        string beside = Path.GetDirectoryName(Application.dataPath) + "/StreamingAssets";
        if (Directory.Exists(beside)) Directory.Delete(beside, true);
        Directory.CreateDirectory(beside);
        string settings = beside + "/typeandEye.txt";

        new GameObject("Config3D").AddComponent<ConfigOf3D>();
        FrameLoop.RunSeconds(0.3f);
        Assert.False(File.Exists(settings));
        FrameLoop.RunSeconds(0.5f);

        Assert.Equal(new[] { "3D1", "-65", "1" }, File.ReadAllLines(settings));
        Assert.Equal("3D1", Lab3D.typeOf3D);
        Assert.Equal(-65f, Lab3D.EyeDis);
        Assert.Equal(1, Lab3D.ChangeLR);
        var demos = Chm_Chu_Labs.strLabName.Where((name, i) => Chm_Chu_Labs.isDemo[i]).ToArray();
        Assert.NotEmpty(demos);
        Assert.Equal(demos, File.ReadAllLines(Application.streamingAssetsPath + "/DemoLabs.txt"));

        // A later start reads the changed file.
        FrameLoop.Reset();
        File.WriteAllLines(settings, new[] { "QuadBuffer", "-30.5", "-1" });
        new GameObject("Config3D").AddComponent<ConfigOf3D>();
        FrameLoop.RunSeconds(1f);
        Assert.Equal("QuadBuffer", Lab3D.typeOf3D);
        Assert.Equal(-30.5f, Lab3D.EyeDis);
        Assert.Equal(-1, Lab3D.ChangeLR);
        Assert.Equal(new[] { "QuadBuffer", "-30.5", "-1" }, File.ReadAllLines(settings));
    }

    // XiuZhengPs on a flask standing off z 0: a spray particle in the round top band and one in the neck are
    // each put on the wall along their own way out from the flask's axis, at the flask's z.
    [Fact]
    public void XiuZhengPsPutsParticlesOnTheWallOfAFlaskStandingOffZZero()
    {
        ApparatusARTests.Bench();
        var flask = ApparatusARTests.LayRongLiangPing("NAME_PREFIX_4", new Vector3(0.2f, 0.5f, 0.3f), 1.077f);
        var ps = new GameObject("PSXiuZheng").AddComponent<ParticleSystem>();
        var fix = ps.gameObject.AddComponent<XiuZhengPs>();
        fix.penShui = new GameObject("PengShuiQiPao").AddComponent<ParticleSystem>();
        fix.gmeRlp = flask.gameObject;
        ps.Emit(new ParticleSystem.EmitParams { position = new Vector3(0.21f, 0.461f, 0.3f), startSize = 0.002f }, 1);
        ps.Emit(new ParticleSystem.EmitParams { position = new Vector3(0.2f, 0.4f, 0.31f), startSize = 0.002f }, 1);
        FrameLoop.Step();
        var p = new ParticleSystem.Particle[2];
        ps.GetParticles(p);
        Assert.True(Vector3.Distance(new Vector3(0.238f, 0.461f, 0.3f), p[0].position) < 1e-4f, p[0].position.ToString("F4"));   // the 0.039 sphere, less half a size
        Assert.True(Vector3.Distance(new Vector3(0.2f, 0.4f, 0.3164f), p[1].position) < 1e-4f, p[1].position.ToString("F4"));    // the neck's 0.0174, less half a size
    }

    // tieDing's shape keeps its mesh whole while all of its amount is left, however long it runs, and thins
    // with the amount left: at half, its vertices are at half.
    [Fact]
    public void TieDingShapeThinsWithTheAmountLeftNotWithTime()
    {
        ApparatusARTests.Bench();
        var root = new GameObject("tieDing");
        root.SetActive(false);
        var shape = new GameObject("TieSi");
        shape.transform.SetParent(root.transform, false);
        Mesh mesh = shape.AddComponent<MeshFilter>().mesh;
        mesh.vertices = new[] { new Vector3(0.002f, 0.04f, 0f), new Vector3(-0.002f, -0.04f, 0.01f) };
        var nail = root.AddComponent<tieDing>();
        nail.gmeShapeTieSi = shape;
        nail.gmeIn = new GameObject("In");
        nail.gmeIn.transform.SetParent(root.transform, false);
        root.SetActive(true);
        FrameLoop.RunSeconds(3f);
        Assert.Equal(new Vector3(0.002f, 0.04f, 0f), mesh.vertices[0]);
        ApparatusARTests.Contents(nail).AddYP("酒精", -0.005f);
        FrameLoop.RunSeconds(1f);
        Assert.Equal(new Vector3(0.001f, 0.02f, 0f), mesh.vertices[0]);
        Assert.Equal(new Vector3(-0.001f, -0.02f, 0.01f), mesh.vertices[1]);
    }
}
