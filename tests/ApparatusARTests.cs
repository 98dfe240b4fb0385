using UnityEngine;
using Xunit;

public class ApparatusARTests
{
    [Fact]
    public void LaZhuRegistersItsLabObjectAndLightsWhenTheMatchArrives()
    {
        FrameLoop.Reset();
        Lab3D.Init();
        // The candle prefab: its match, flame and smoke are the children its public fields name.
        var candle = new GameObject("_LaZhu_S");
        candle.SetActive(false);
        GameObject match = new GameObject("HuoChai"), fire = new GameObject("Fire"), smoke = new GameObject("Smoke");
        foreach (GameObject child in new[] { match, fire, smoke }) child.transform.SetParent(candle.transform, false);
        fire.AddComponent<ParticleSystem>();
        smoke.AddComponent<ParticleSystem>();
        var laZhu = candle.AddComponent<_LaZhu_S>();
        laZhu.gmeHuoChai = match;
        laZhu.gmeFire = fire;
        laZhu.gmeSmoke = smoke;
        candle.SetActive(true);

        Assert.Equal("_LaZhu_S0", candle.name);
        LabObjectChem labObj = Assert.IsType<LabObjectChem>(Assert.Single(Lab3D.labObjs));
        Assert.Same(candle, labObj.gmeObj);
        Assert.Equal(1.0f, labObj.chemContainer.fMaxV);
        Assert.False(fire.activeSelf);
        Assert.False(match.activeSelf);

        FrameLoop.Run(10);
        Assert.Equal(0, laZhu.iDianRanState);

        // A match held to the wick asks the candle to light: the match flies in, then the flame shows.
        labObj.isDianRaning = true;
        FrameLoop.Step();
        Assert.Equal(1, laZhu.iDianRanState);
        Assert.True(match.activeSelf);
        FrameLoop.RunSeconds(10f);
        Assert.Equal(2, laZhu.iDianRanState);
        Assert.False(labObj.isDianRaning);
        Assert.True(fire.activeSelf);
        Assert.False(match.activeSelf);
    }
}
