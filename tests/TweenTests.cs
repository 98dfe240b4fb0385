using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The tween stand-ins through a first-commit script: time_monpass counts 0..num over 5 s with
// iTween.ValueTo ("onupdate" fun shows the digits) and its next step, comp, runs when the tween ends.
public class TweenTests
{
    [Fact]
    public void CounterStepWaitsForItsTween()
    {
        FrameLoop.Reset();
        var panel = new GameObject("panel");
        var counter = new GameObject("counter");
        counter.transform.SetParent(panel.transform);
        var script = counter.AddComponent<time_monpass>();
        script.t1 = new GameObject("t1").AddComponent<Text>();
        script.t2 = new GameObject("t2").AddComponent<Text>();
        script.num = 47;

        FrameLoop.Run(1 + 150);   // Start makes the tween; it moves from the next frame on
        Assert.Equal("2", script.t1.text);
        Assert.NotNull(counter.GetComponent<iTween>());

        FrameLoop.Run(299 - 150); // one frame short of 5 s: comp has not run
        Assert.False(script.IsInvoking("compadd"));
        Assert.NotNull(counter.GetComponent<iTween>());

        FrameLoop.Run(1);         // 5 s: the tween ends, comp runs and queues the panel's close
        Assert.True(script.IsInvoking("compadd"));
        Assert.Equal("4", script.t1.text);
        Assert.Equal("7", script.t2.text);
        Assert.Null(counter.GetComponent<iTween>());

        FrameLoop.RunSeconds(1.1f);
        Assert.False(panel.activeSelf);
    }
}
