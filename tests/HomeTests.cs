/*
 * Tests the home flow: the boot script loading labs by name, the module menu, the curriculum list,
 * the loading page and the single-instance check. Each test calls FrameLoop.Reset first, then
 * steps or runs frames so coroutines and scene loads can finish. The helpers reach non-public
 * members through reflection and build UI objects with the components the scripts look up.
 * BeforeStart, Lab3D and Chm_Chu_Labs keep static state across tests, so tests set the fields they
 * check before acting, and ResetBoot restores BeforeStart.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class HomeTests
{
    /// <summary>
    /// Includes private and static members, so Call and the field write below can reach members the
    /// scripts do not expose.
    /// </summary>
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
    /// <summary>
    /// Expected strings are looked up by id through this call, so the tests compare against them
    /// without writing them out.
    /// </summary>
    static string Hidden(int id) { return vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(id); }
    static string Active { get { return SceneManager.GetActiveScene().name; } }
    /// <summary>
    /// GetMethod matches by name alone: an overloaded name throws AmbiguousMatchException, and a
    /// missing one returns null, so Invoke fails.
    /// </summary>
    static void Call(object target, string method, params object[] args) { target.GetType().GetMethod(method, Any).Invoke(target, args); }
    // BeforeStart's statics (scene name, first-load mask) back to their start values, for the tests after.
    static void ResetBoot() { typeof(BeforeStart).TypeInitializer.Invoke(null, null); }
    /// <summary>
    /// Sends a left click straight to the Button. Button only raises onClick when it is active and
    /// interactable, which is how the Run test sees a switched-off button do nothing.
    /// </summary>
    static void Click(GameObject gme) { gme.GetComponent<Button>().OnPointerClick(new PointerEventData(null) { button = PointerEventData.InputButton.Left }); }

    static GameObject Add(Transform parent, string name, params Type[] types)
    {
        // RectTransform comes first so UI components sit on a rect transform. SetParent with false
        // keeps the local values instead of the world pose.
        var gme = new GameObject(name, new[] { typeof(RectTransform) }.Concat(types).ToArray());
        gme.transform.SetParent(parent, false);
        return gme;
    }

    // Behind the trial check: the boot script's scene path, as its flow runs after a pass.
    [Fact]
    public void EnteringALabByNameLoadsADemoLabAndAnythingElseLoadsHome()
    {
        FrameLoop.Reset();
        // The boot scene is laid and given one frame for its startup before it is asked to load
        // anything.
        BeforeStart boot = Player.Program.LayBootScene();
        FrameLoop.Step();
        // init fills strUnityNO. In these tests index 0 is a demo lab and index 1 is a lab that
        // falls back to Home.
        Chm_Chu_Labs.init();
        string demo = Chm_Chu_Labs.strUnityNO[0], locked = Chm_Chu_Labs.strUnityNO[1];
        // Cleared so the assert below shows the load call itself set the notes name.
        Lab3D.currentSceneNotesName = "";
        Call(boot, "Partial_LoadLabScene", demo);
        Assert.Equal("Notes_FangTi", Lab3D.currentSceneNotesName); // Lab3D.Init ran before the load
        FrameLoop.Step();
        Assert.Equal(demo, Active);
        Assert.False(GameObject.Find("canvasMain"));

        // Laid again because the previous load switched scenes.
        boot = Player.Program.LayBootScene();
        FrameLoop.Step();
        Call(boot, "Partial_LoadLabScene", locked);
        FrameLoop.Step();
        Assert.Equal("Home", Active);

        // No name given: EnterScene loads Home over frames.
        Call(Player.Program.LayBootScene(), "Partial_LoadLabScene", demo);
        FrameLoop.Step();
        boot = Player.Program.LayBootScene();
        // An empty scene_Load sends EnterScene down its no-name path.
        typeof(BeforeStart).GetField("scene_Load", Any).SetValue(null, "");
        Call(boot, "EnterScene");
        FrameLoop.Step();
        // One frame after EnterScene the demo is still active. Home only appears after the five
        // frames below.
        Assert.Equal(demo, Active);
        FrameLoop.Run(5);
        ResetBoot();
        Assert.Equal("Home", Active);
    }

    [Fact]
    public void EnteringTheLabAlreadyOpenResetsAndReloadsNothing()
    {
        FrameLoop.Reset();
        BeforeStart boot = Player.Program.LayBootScene();
        FrameLoop.Step();
        Chm_Chu_Labs.init();
        Call(boot, "Partial_LoadLabScene", Chm_Chu_Labs.strUnityNO[3]);
        FrameLoop.Step();
        boot = Player.Program.LayBootScene();
        // "kept" surviving shows that the second request for the open lab skipped the Init that
        // set the notes name in the test above.
        Lab3D.currentSceneNotesName = "kept";
        Call(boot, "Partial_LoadLabScene", Chm_Chu_Labs.strUnityNO[3]);
        FrameLoop.Step();
        ResetBoot();
        Assert.Equal("kept", Lab3D.currentSceneNotesName);
        Assert.True(GameObject.Find("canvasMain"));
    }

    [Fact]
    public void ModuleMenuOpensDiscoveryAndTheCurriculumAndCloseQuits()
    {
        FrameLoop.Reset();
        var menu = new GameObject("_CanvasHomeModule").AddComponent<_CanvasHomeModule_S>();
        FrameLoop.Step();
        // Set to "old" so the next assert proves OnPanelDiscovery clears currentScene.
        Chm_Chu_Labs.currentScene = "old";
        menu.OnPanelDiscovery();
        Assert.Equal("", Chm_Chu_Labs.currentScene);
        Assert.Equal(Hidden(9488), Lab3D.LabModel);
        Assert.False(Lab3D.isCanvasHomeTongBu);
        FrameLoop.Step();
        Assert.Equal(Hidden(9510), Active);
        // The menu object went with the scene it was in. Unity's == treats a destroyed object as
        // null.
        Assert.False(menu);

        menu = new GameObject("_CanvasHomeModule").AddComponent<_CanvasHomeModule_S>();
        menu.OnPanelTongBuDown();
        Assert.Equal(Hidden(9566), Lab3D.LabModel);
        Assert.True(Lab3D.isCanvasHomeTongBu);
        FrameLoop.Step();
        Assert.Equal(Hidden(9540), Active);

        menu = new GameObject("_CanvasHomeModule").AddComponent<_CanvasHomeModule_S>();
        // FrameLoop records the quit request instead of exiting the test run.
        menu.OnClose();
        Assert.True(FrameLoop.QuitRequested);
    }

    // The list scene as it would hold _CanvasHomeTongBu_S: every object its fields name, under its canvas.
    static _CanvasHomeTongBu_S LayCurriculum()
    {
        var canvas = new GameObject("_CanvasHomeTongBu", typeof(RectTransform), typeof(Canvas));
        // The canvas stays inactive while every field is wired. The component's enable-time code
        // then runs only at SetActive(true), with all references set.
        canvas.SetActive(false);
        var s = canvas.AddComponent<_CanvasHomeTongBu_S>();
        Add(canvas.transform, "input", typeof(Text));
        foreach (FieldInfo f in typeof(_CanvasHomeTongBu_S).GetFields().Where(f => f.FieldType == typeof(GameObject)))
        {
            string n = f.Name;
            // Components are chosen from the field name. For example, gmeButtonRun gets Image and
            // Button, a name holding "Scrollbar" gets a Scrollbar, and a name with none of the
            // patterns gets no component.
            Type[] types = n.StartsWith("gmeButton") || n.StartsWith("gmeArrow") ? new[] { typeof(Image), typeof(Button) }
                : n.Contains("Scrollbar") ? new[] { typeof(Scrollbar) } : n.Contains("RawImage") ? new[] { typeof(RawImage) }
                : n.Contains("Text") || n.Contains("LabName") ? new[] { typeof(Text) } : new Type[0];
            GameObject gme = Add(canvas.transform, n, types);
            f.SetValue(s, gme);
            // Every button except Run gets a child Text labelled with its own field name. The
            // final assert of the curriculum test reads this label back as the list title.
            if (n.StartsWith("gmeButton") && n != "gmeButtonRun")
                Add(gme.transform, n.StartsWith("gmeButtonHuaXueYu") ? "string_10026" : "底层", typeof(Text)).GetComponent<Text>().text = n;
            if (new[] { "JianJie", "MuDi", "QiCai", "BuZhou", "JieLun", "YuanLi" }.Any(t => n == "gmeButton" + t))
                Add(gme.transform, "BtnText", typeof(Text));
        }
        s.gmeScrollbarHorizontal = Add(canvas.transform, "ScrollbarHorizontal", typeof(Scrollbar)).GetComponent<Scrollbar>();
        s.Scv = Add(canvas.transform, "Scv", typeof(Scrollbar)).GetComponent<Scrollbar>();
        s.seachInput_Text = Add(canvas.transform, "InputText", typeof(InputField)).GetComponent<InputField>();
        s.seachInput_Pic = Add(canvas.transform, "InputPic", typeof(InputField)).GetComponent<InputField>();
        s.slidrValue = Add(canvas.transform, "Slider", typeof(Slider)).GetComponent<Slider>();
        s.textValue = Add(canvas.transform, "TextValue", typeof(Text)).GetComponent<Text>();
        s.PanelCenter = new[] { Add(canvas.transform, "PanelText"), Add(canvas.transform, "PanelPic") };
        s.Btn = new[] { Add(canvas.transform, "BtnText"), Add(canvas.transform, "BtnPic") };
        s.strCurrentNoteType = "slow";
        // Run's listener is added here because Click only raises onClick.
        s.gmeButtonRun.GetComponent<Button>().onClick.AddListener(s.OnButtonRunDown);
        canvas.SetActive(true);
        return s;
    }

    [Fact]
    public void CurriculumListBrowsesSearchesPicksMovesAndRunsADemoLab()
    {
        FrameLoop.Reset();
        // Style 1 is the text list on PanelCenter[0]. ChnageStyle(0) below switches to the picture
        // list on PanelCenter[1].
        _CanvasHomeTongBu_S._style = 1;
        // Reached from the module menu, which loads the language tables.
        new GameObject("_CanvasHomeModule").AddComponent<_CanvasHomeModule_S>().OnPanelTongBuDown();
        FrameLoop.Step();
        Chm_Chu_Labs.init();
        Chm_Chu_Labs.currentNode = "";
        Chm_Chu_Labs.currentScene = Chm_Chu_Labs.strUnityNO[0];
        _CanvasHomeTongBu_S s = LayCurriculum();
        FrameLoop.Step();
        // The catalogue's topic column is hidden text; give three labs the topic "理学".
        for (int i = 0; i < Chm_Chu_Labs.labCount; i++) Chm_Chu_Labs.strLabNode[i] = i == 0 || i == 1 || i == 3 ? "./理学/" : "./其他/";
        string[] names = { Chm_Chu_Labs.strUnityNO[0], Chm_Chu_Labs.strUnityNO[1], Chm_Chu_Labs.strUnityNO[3] };

        s.OnLiXueDown();
        Transform list = s.gmeContentItems.transform;
        // Items are named by lab code, in catalogue order 0, 1, 3, which matches the three labs
        // given the topic.
        Assert.Equal(names, list.Cast<Transform>().Select(t => t.name));
        // The item's "dec" text is the lab name without its first three characters.
        Assert.Equal(Chm_Chu_Labs.strLabName[3].Substring(3), list.GetChild(2).Find("dec").GetComponent<Text>().text);
        FrameLoop.Step();
        // The filter applies a frame after the text changes. Only lab 3's name matches, and
        // emptying the field brings all three back.
        s.seachInput_Text.text = Chm_Chu_Labs.strLabName[3].Substring(3);
        FrameLoop.Step();
        Assert.Equal(new[] { names[2] }, list.Cast<Transform>().Select(t => t.name));
        s.seachInput_Text.text = "";
        FrameLoop.Step();
        Assert.Equal(3, list.childCount);

        s.ChnageStyle(0);
        Assert.True(s.PanelCenter[1].activeSelf && !s.PanelCenter[0].activeSelf);
        Assert.Equal(names, s.gmeContentItems_Pic.transform.Cast<Transform>().Select(t => t.name));
        s.ChnageStyle(1);
        Assert.True(s.PanelCenter[0].activeSelf);
        FrameLoop.Step();

        // Picking the first lab shows its name and notes; previous and next walk the topic.
        var item = list.GetChild(0).GetComponent<TextTongBuShiYanName_S>();
        item.OnEnter();
        item.OnPointerClick(new PointerEventData(null));
        Assert.Equal(Chm_Chu_Labs.strLabName[0].Substring(3), s.gmeBigLabName.GetComponent<Text>().text);
        Assert.Equal("[HEAD_OPEN]Introduction_Text[HEAD_CLOSE]：What this experiment shows.", s.gmeTextNote.GetComponent<Text>().text);
        // Two right arrows go from lab 0 to names[2]. One left arrow goes back to names[1].
        s.OnArrowRightDown();
        s.OnArrowRightDown();
        Assert.Equal(names[2], Chm_Chu_Labs.currentScene);
        s.OnArrowLeftDown();
        Assert.Equal(names[1], Chm_Chu_Labs.currentScene);
        Assert.Equal(Chm_Chu_Labs.strLabName[1].Substring(3), s.gmeBigLabName.GetComponent<Text>().text);

        // Run on a lab that is not a demo: the button is off and nothing loads.
        FrameLoop.Step();
        // names[1] is strUnityNO[1], the lab that loads Home in the first test. Run is switched
        // off there, so the slider stays hidden.
        Click(s.gmeButtonRun);
        FrameLoop.Run(10);
        Assert.False(s.slidrValue.gameObject.activeSelf);
        s.OnArrowRightDown();
        FrameLoop.Step();
        Click(s.gmeButtonRun);
        FrameLoop.Run(10);
        // Ten frames in, the bar is only partly full, the text ends in "%", and the scene has not
        // switched yet. About two more seconds finish the load.
        Assert.InRange(s.slidrValue.value, 0.05f, 0.99f);
        Assert.EndsWith("%", s.textValue.text);
        Assert.NotEqual(names[2], Active);
        FrameLoop.RunSeconds(2f);
        Assert.Equal(names[2], Active);

        // Back from the lab, the list reopens on the topic chosen.
        s = LayCurriculum();
        FrameLoop.Step();
        Assert.Equal(Lab3D.colorOrange, s.gmeButtonHuaXueShiYan.GetComponent<Button>().colors.normalColor);
        Assert.Equal("gmeButtonHuaXueShiYan", s.gmePanelItemsTitleText.GetComponent<Text>().text);
    }

    [Fact]
    public void LoadingPageFillsTheBarThenSwitchesTheScene()
    {
        FrameLoop.Reset();
        string before = Active;
        var page = new GameObject("LoadingPage");
        // The page stays inactive until its slider is assigned, so LoadingPage starts with the
        // reference in place.
        page.SetActive(false);
        var script = page.AddComponent<LoadingPage>();
        script.slider = Add(page.transform, "Slider", typeof(Slider)).GetComponent<Slider>();
        page.SetActive(true);
        // Thirty frames leave the bar partly full with the scene unchanged. Four more seconds fill
        // it to 1 and switch the scene.
        FrameLoop.Run(30);
        Assert.InRange(script.slider.value, 0.01f, 0.99f);
        Assert.Equal(before, Active);
        FrameLoop.RunSeconds(4f);
        Assert.Equal(1f, script.slider.value);
        Assert.Equal("", Active); // LoadingPage.cs names the scene "".
    }

    // The program here is Tests.dll, whose data folder is Tests_Data: a copy named so runs on,
    // a copy under another name quits. No process is named Tests, so none is killed.
    [Fact]
    public void SingleInstanceCheckQuitsACopyWhoseDataFolderNamesAnotherProgram()
    {
        foreach (string exe in new[] { "Tests", "Other" })
        {
            FrameLoop.Reset();
            var gme = new GameObject("LimitMultiWindow");
            gme.SetActive(false);
            // exeName is set while the object is inactive, so the check runs with it on
            // activation.
            gme.AddComponent<LimitMultiWindow>().exeName = exe;
            gme.SetActive(true);
            FrameLoop.Step();
            Assert.Equal(exe == "Other", FrameLoop.QuitRequested);
        }
    }
}
