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
}
