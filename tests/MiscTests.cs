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
        // The component writes its defaults only after a delay: no file at 0.3 s, but one by 0.8 s
        // of game time.
        FrameLoop.RunSeconds(0.3f);
        Assert.False(File.Exists(settings));
        FrameLoop.RunSeconds(0.5f);

        // Line order is type, eye distance, then left-right swap, matching the three Lab3D fields
        // checked next.
        Assert.Equal(new[] { "3D1", "-65", "1" }, File.ReadAllLines(settings));
        Assert.Equal("3D1", Lab3D.typeOf3D);
        Assert.Equal(-65f, Lab3D.EyeDis);
        Assert.Equal(1, Lab3D.ChangeLR);
        // DemoLabs.txt lists exactly the lab names whose isDemo flag is set, in strLabName order.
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
        // Reading an existing file leaves it untouched rather than rewriting defaults.
        Assert.Equal(new[] { "QuadBuffer", "-30.5", "-1" }, File.ReadAllLines(settings));
    }
}
