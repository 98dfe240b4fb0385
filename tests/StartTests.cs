/*
 * Boots the player with Player.Program.LayBootScene and checks the trial-over path: a
 * "Key_ForClose" message box appears under CanvasForm, the active scene doesn't change, and
 * panel_Background is absent. Closing the box still changes no scene and requests no quit; only
 * the jiaMiPanel quit button requests one.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void TrialOverShowsTheCloseMessageAndEntersNoScene()
    {
        FrameLoop.Reset();
        string scene = SceneManager.GetActiveScene().name;
        Player.Program.LayBootScene();
        FrameLoop.RunSeconds(1f);

        GameObject box = GameObject.Find("Key_ForClose");
        Assert.NotNull(box);
        var messageBox = box.GetComponent<_MessageBox_S>();
        Assert.Equal("提示", messageBox.gmeTitle.GetComponent<Text>().text);
        Assert.Equal("试用期已经到了您可以选择购买正版", messageBox.gmeMessage.GetComponent<Text>().text);
        Assert.Equal(GameObject.Find("CanvasForm").transform, box.transform.parent);
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        Assert.False(GameObject.Find("panel_Background"));

        // The box's own button closes it, and closed it leads to no scene; the quit stays.
        box.transform.Find("Button").GetComponent<Button>().OnPointerClick(new PointerEventData(null));
        FrameLoop.RunSeconds(1f);
        Assert.False(box);
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        Assert.False(FrameLoop.QuitRequested);

        GameObject.Find("jiaMiPanel/quit").GetComponent<Button>().OnPointerClick(new PointerEventData(null));
        Assert.True(FrameLoop.QuitRequested);
    }
}
