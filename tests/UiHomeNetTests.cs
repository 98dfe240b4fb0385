/*
 * Tests two UI flows: a colour dialog whose sliders drive a preview image and whose closing hands
 * the colour back to a target image, and a settings button that opens the selected apparatus's
 * dialog on the form canvas. The slider helper wires each slider the way the dialog's prefab does,
 * so slider changes reach the panel. Both tests set static Lab3D fields before building objects,
 * because the code under test reads that shared state.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiHomeNetTests
{
    /// <summary>
    /// The listener drops the new value, so OnSliderChanger gets no argument and has to work from
    /// the panel's own fields.
    /// </summary>
    static Slider AddSlider(Transform parent, string name, _ColorSetting_S panel)
    {
        var gme = new GameObject(name);
        gme.transform.SetParent(parent);
        var slider = gme.AddComponent<Slider>();
        // The dialog's prefab wires every slider's value change to OnSliderChanger.
        slider.onValueChanged.AddListener(v => panel.OnSliderChanger());
        return slider;
    }

    [Fact]
    public void ColorDialogSliderChangesThePreviewAndClosingHandsTheColourBack()
    {
        FrameLoop.Reset();
        Lab3D.showModel = "";
        var gmeReturn = new GameObject("glassColor");
        gmeReturn.AddComponent<Image>().color = Color.white;

        // Dialog_ColorSetting as its prefab holds it: the preview image and four sliders.
        var dialog = new GameObject("Dialog_ColorSetting_1");
        dialog.AddComponent<RectTransform>();
        // The dialog stays inactive while its fields are filled, so its startup code sees them
        // only once it is activated below.
        dialog.SetActive(false);
        var panel = dialog.AddComponent<_ColorSetting_S>();
        panel.gmePanelColor = new GameObject("PanelColor");
        panel.gmePanelColor.transform.SetParent(dialog.transform);
        panel.gmePanelColor.AddComponent<Image>();
        panel.sliderR = AddSlider(dialog.transform, "SliderR", panel);
        panel.sliderG = AddSlider(dialog.transform, "SliderG", panel);
        panel.sliderB = AddSlider(dialog.transform, "SliderB", panel);
        panel.sliderA = AddSlider(dialog.transform, "SliderA", panel);
        // _LabSettingDialog_S sets these on the window it opens.
        panel.color = new Color(1f, 0f, 0f, 1f);
        panel.gmeReturn = gmeReturn;
        dialog.SetActive(true);
        // Two frames let Start run after activation.
        FrameLoop.Run(2);

        // Start put the colour on the preview and the sliders, without its own slider events
        // changing it.
        Assert.Equal(new Color(1f, 0f, 0f, 1f), panel.gmePanelColor.GetComponent<Image>().color);
        Assert.Equal(1f, panel.sliderR.value);
        Assert.Equal(0f, panel.sliderG.value);

        // Setting a value fires onValueChanged, so the colour becomes (1, 0.5, 0, 0.25) at once,
        // while gmeReturn stays white until the dialog closes.
        panel.sliderG.value = 0.5f;
        panel.sliderA.value = 0.25f;
        Assert.Equal(new Color(1f, 0.5f, 0f, 0.25f), panel.color);
        Assert.Equal(panel.color, panel.gmePanelColor.GetComponent<Image>().color);
        Assert.Equal(Color.white, gmeReturn.GetComponent<Image>().color);

        // Deactivating the dialog is what copies the colour onto gmeReturn.
        dialog.SetActive(false);
        Assert.Equal(new Color(1f, 0.5f, 0f, 0.25f), gmeReturn.GetComponent<Image>().color);
    }

    [Fact]
    public void SettingsButtonOpensTheSelectedObjectsDialogOnTheFormCanvas()
    {
        LabFrameworkTests.Begin();
        GameObject form = new GameObject("CanvasForm", typeof(RectTransform), typeof(Canvas));
        LabFrameworkTests.LabCamera();
        // A beaker selected with the mouse shows its menu; the settings button sits in the menu's first layer.
        GameObject beaker = ApparatusSZTests.LayShaoBei(Vector3.zero);
        beaker.layer = LayerMask.NameToLayer("Player");
        beaker.SetActive(true);
        Lab3D.lastSelectedGmeObjName = beaker.name;
        Lab3D.isMouseSelected = true;
        // One frame passes with the selection set before the menu layer is built.
        FrameLoop.Step();
        var layer = new GameObject("实验仪器第一层");
        var button = new GameObject("ButtonSetting", typeof(Button));
        button.transform.SetParent(layer.transform);
        button.GetComponent<Button>().onClick.AddListener(button.AddComponent<PanelButtonSetting_S>().OnButtonSettingDown);

        button.GetComponent<Button>().onClick.Invoke();
        // The opened dialog is found as a child of the form whose name starts with the beaker's
        // settingDialogName.
        Assert.NotNull(Lab3D.GetChildGameObjectStartsWith(form, Lab3D.FindLabObjectByName(beaker.name).settingDialogName));
        Assert.False(layer.activeSelf);
        Assert.True(Lab3D.isMouseCtrlButton);
    }
}
