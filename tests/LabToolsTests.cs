/*
 * Drives the lab's tools through scenes built by hand, calling their public handlers directly and
 * checking the shared static state in Lab3D and ChemCommon and the hierarchy found with
 * GameObject.Find. Lab() comes first in each test because it resets the frame loop and Lab3D and
 * starts the kernel. Add and Wire build each script inactive, with one child per unset public
 * field, so a test can set fields before the script's start runs on activation. FrameLoop.Step,
 * Run and RunSeconds then advance starts, updates, timers and deferred destroys, and the asserts
 * read the state each step leaves.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The in-lab tools as the lab scenes join them: the toolbar, opening a saved lab, the settings
// dialogs, the chemical and reaction panels, the notes and the message views.
public class LabToolsTests
{
    /// <summary>
    /// Builds a fresh bench: resets the shared state, adds the camera with its TubeBox_A child, the
    /// CanvasForm and the RunChemLab_S script, and runs one frame.
    /// </summary>
    static RunChemLab_S Lab()
    {
        // With the invariant culture, texts such as "0.5" and the row amounts read back with
        // float.Parse use a '.' decimal point, whatever the machine's culture is.
        System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        FrameLoop.Reset();
        Lab3D.Init();
        Lab3D.LoadLanguages(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name); // as each scene's start does
        // Starting at 0 lets the loading test show that a loaded file sets it to 1.
        Lab3D.iEditStation = 0;
        var cam = new GameObject("Main Camera_New");
        new GameObject("TubeBox_A").transform.SetParent(cam.transform);
        var form = new GameObject("CanvasForm");
        form.AddComponent<RectTransform>();
        RunChemLab_S run = new GameObject("_LabScript_").AddComponent<RunChemLab_S>();
        FrameLoop.Step(); // its first frame starts the kernel
        return run;
    }

    // Lays out what a script's null public fields name, as its scene or prefab would: one child per
    // field, carrying the component the field's type asks for.
    internal static T Wire<T>(T script) where T : MonoBehaviour
    {
        // Only public instance fields are filled; a field that already holds a live Unity object,
        // such as the texts ToolBar sets, is kept, because the Unity object's bool conversion
        // counts it as present.
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.GetValue(script) as UnityEngine.Object) continue;
            // Other field types, such as floats, strings or sprites, get no child.
            if (f.FieldType != typeof(GameObject) && !typeof(Component).IsAssignableFrom(f.FieldType)) continue;
            var gme = new GameObject(f.Name);
            gme.transform.SetParent(script.transform);
            // A RectTransform is added so UI components added next sit on a UI object.
            gme.AddComponent<RectTransform>();
            // A GameObject field gets an Image and a Button so it can stand for a panel or a
            // clickable control; a component field reuses a component already on the child, such
            // as the RectTransform, before adding a new one.
            if (f.FieldType == typeof(GameObject)) { gme.AddComponent<Image>(); gme.AddComponent<Button>(); f.SetValue(script, gme); }
            else f.SetValue(script, gme.GetComponent(f.FieldType) ?? gme.AddComponent(f.FieldType));
        }
        // Returns the same script so calls can be chained, as in Wire(Add<T>(name)).
        return script;
    }

    // The lab's tool bar as its scene holds it, inactive, with the size and name texts its start reads.
    internal static _CanvasMain_S ToolBar()
    {
        // The bar is made inactive, so its start waits until the test has added the children it
        // reads.
        var bar = Add<_CanvasMain_S>("CanvasMain");
        // These texts are set before Wire so they are kept; the start reads "1024" into
        // Lab3D.iDllSize.
        bar.gmeTextS = new GameObject("TextS"); bar.gmeTextS.AddComponent<Text>().text = "1024";
        bar.gmeTextFN = new GameObject("TextFN"); bar.gmeTextFN.AddComponent<Text>().text = "lab.dll";
        return Wire(bar);
    }

    /// <summary>
    /// Makes an inactive object with a RectTransform and adds T to it; on an inactive object Unity
    /// delays the component's Awake until activation, so fields set in between are seen by it.
    /// </summary>
    static T Add<T>(string name) where T : MonoBehaviour
    {
        var gme = new GameObject(name);
        gme.AddComponent<RectTransform>();
        gme.SetActive(false);
        T s = gme.AddComponent<T>();
        return s;
    }

    /// <summary>
    /// Reads a text from the shown message box by path; it throws if no box is shown.
    /// </summary>
    static Text MessageBoxText(string child) { return GameObject.Find("CanvasMessageBox(Clone)/" + child).GetComponent<Text>(); }

    // A vessel as the lab lays one out: a test tube as its prefab holds it, registered by _ShiGuan_S.
    static LabObjectChem Vessel()
    {
        // Lays out a 99 ml test tube, and one frame later its _ShiGuan_S has registered it, so it
        // can be found as a lab object.
        GameObject tube = ApparatusSZTests.LayShiGuan("ShiGuan_99ml");
        FrameLoop.Step();
        return (LabObjectChem)Lab3D.FindLabObjectByGameObject(tube);
    }

    [Fact]
    public void ToolbarNewClearsTheBenchSwitchesViewLocksCameraTogglesEquipmentBoxAndQuits()
    {
        // The vessel laid out next lets the New command be checked to clear it from the bench.
        Lab();
        string vessel = Vessel().name;
        // SetShowModel_Normal is checked below to turn CameraMain_S.Is3D off, so a camera script
        // is present.
        new GameObject("_CameraMain_").AddComponent<CameraMain_S>();
        _CanvasMain_S bar = ToolBar();
        // The sprite names tell which child's sprite the lock button takes; CIFQJ is the equipment
        // box that the toolbar shows and hides.
        foreach (string n in new[] { "CameraLock", "CameraLockUnlocked", "CameraLockLocked", "CIFQJ" })
        {
            var b = new GameObject(n); b.transform.SetParent(bar.transform); b.AddComponent<Image>().sprite = new Sprite { name = n }; b.AddComponent<Button>();
        }
        bar.gameObject.SetActive(true);
        // The start renames the bar to ___RuntimeObj___ and reads the size text, which is why the
        // later Find paths begin with that name.
        FrameLoop.Step();
        Assert.Equal("___RuntimeObj___", bar.name);
        Assert.Equal(1024, Lab3D.iDllSize);
        Assert.True(Lab3D.isUnlocked);

        bar.OnShowModelSettingClick();
        Assert.True(bar.gmePanelShowModels.activeSelf);
        // Choosing a model both sets Lab3D.showModel and closes the models panel.
        bar.SetShowModel_MixA();
        Assert.Equal("MixA", Lab3D.showModel);
        Assert.False(bar.gmePanelShowModels.activeSelf);
        bar.SetShowModel_Normal();
        Assert.Equal("2D", Lab3D.showModel);
        Assert.False(CameraMain_S.Is3D);

        // The lock flips on each click: locked and then unlocked, with the lock button's sprite
        // following it.
        bar.OnCameraLockClick();
        Assert.True(Lab3D.isCameraLocked);
        Assert.Equal("CameraLockLocked", GameObject.Find("___RuntimeObj___/CameraLock").GetComponent<Image>().sprite.name);
        bar.OnCameraLockClick();
        Assert.False(Lab3D.isCameraLocked);
        Assert.Equal("CameraLockUnlocked", GameObject.Find("___RuntimeObj___/CameraLock").GetComponent<Image>().sprite.name);

        // The box is found while it is active, because GameObject.Find skips inactive objects.
        GameObject box = GameObject.Find("___RuntimeObj___/CIFQJ");
        bar.OnShowQJXClick();
        Assert.False(box.activeSelf);
        bar.OnShowQJXClick();
        Assert.True(box.activeSelf);

        // A non-empty title shows that New clears the notes.
        ChemCommon.chemDiscoveryNotes.strTitle = "old";
        // After two rounds of opening the file menu and choosing New, the objects, their game
        // objects and the notes title are gone and the files panel is closed.
        bar.OnFileClick();
        bar.OnFileNewClick();
        bar.OnFileClick();
        bar.OnFileNewClick();
        Assert.Empty(Lab3D.labObjs);
        Assert.Null(GameObject.Find(vessel));
        Assert.Equal("", ChemCommon.chemDiscoveryNotes.strTitle);
        Assert.False(bar.gmePanelFilesOperate.activeSelf);

        Assert.False(FrameLoop.QuitRequested);
        bar.Quit();
        Assert.True(FrameLoop.QuitRequested);
    }

    [Fact]
    public void OpeningASavedLabRebuildsTheBenchAndACancelledDialogChangesNothing()
    {
        RunChemLab_S run = Lab();
        // The file as SaveToFileKernel lays it out, written with the classes' own Save methods.
        LabObjectChem beaker = Vessel();
        beaker.prefabName = "RongQiTest";
        beaker.gmeObj.transform.position = new Vector3(0.1f, 0.8f, 0.2f);
        beaker.chemContainer.AddYP_By_ml(ChemCommon.yp_shui.symbol, 20f);
        beaker.labRongQi.isJiaoBan = true;
        // A plain note object with no prefab: after loading it is back in labObjs with no game
        // object in the scene.
        var note = new LabObject { gmeObj = new GameObject("Note1"), name = "Note1", showName = "Note1", parentName = "", prefabName = "", settingDialogName = "", type = "Note", guid = "", textString = "" };
        Lab3D.labObjs.Add(note);
        var notes = new ChemDiscoveryNotes(); notes.Init(); notes.strTitle = "Zinc and acid";
        string path = Path.Combine(Path.GetTempPath(), "labtools.chemgn");
        string lacking = Path.Combine(Path.GetTempPath(), "labtools_lacking.chemgn");
        // Writes the fields in the order the loader reads them, and the asserts below check the
        // values read back.
        Action<string> write = file =>
        {
            using (var w = new BinaryWriter(File.Create(file)))
            {
                w.Write("FILE_HEADER"); w.Write(1);
                notes.Save(w);
                foreach (string s in new[] { "scene1", "title1", "Notes_X", "Chem" }) w.Write(s);
                foreach (float f in new[] { 101325f, 273.15f, 22.4f, 8.31f, 293.15f }) w.Write(f);
                w.Write("Air"); w.Write(Lab3D.strNumberRule); w.Write(0); w.Write(1);
                // labScene is given an object here so that its Save can write it.
                Lab3D.labScene = new LabScene { name = "bench", instruction = "", sType = "", cameraType1 = "", cameraType2 = "", desktopName = "" };
                Lab3D.labScene.Save(w);
                // These come back as Lab3D.standardR and Lab3D.environmentQiTi, and the 8 written
                // next comes back as Lab3D.ObjNameNO.
                w.Write(8.314f); w.Write("N2");
                w.Write(8);
                // The object count, 2, followed by each object's ToString and then its own saved
                // data.
                w.Write(2);
                w.Write(beaker.ToString()); beaker.Save(w);
                w.Write(note.ToString()); note.Save(w);
            }
        };
        write(path);
        // The same lab with an apparatus whose prefab this build does not have.
        beaker.prefabName = "NoSuchPrefab";
        // The second file differs from the first only by this prefab name, because beaker.Save
        // runs again after the change.
        write(lacking);

        // Cancelled: the bench stays.
        run.LoadFromFile();
        // With no file chosen the load returns with the bench and the loading flag unchanged.
        Assert.Equal(2, Lab3D.labObjs.Count);
        Assert.False(Lab3D.isLoading);

        // Loading the same file twice leaves two objects, not four, so a load replaces the bench
        // instead of adding to it.
        WinDll.ChooseFile(path);
        run.LoadFromFile();
        WinDll.ChooseFile(path);
        run.LoadFromFile();
        Assert.Equal(2, Lab3D.labObjs.Count);
        Assert.Equal("Zinc and acid", ChemCommon.chemDiscoveryNotes.strTitle);
        Assert.Equal("scene1", Lab3D.currentSceneName);
        Assert.Equal(8.314f, Lab3D.standardR);
        Assert.Equal("N2", Lab3D.environmentQiTi);
        Assert.Equal(8, Lab3D.ObjNameNO);
        Assert.Equal(1, Lab3D.iEditStation);
        var loaded = (LabObjectChem)Lab3D.labObjs[0];
        GameObject gme = GameObject.Find(beaker.name);
        Assert.Same(gme, loaded.gmeObj);
        Assert.Equal(new Vector3(0.1f, 0.8f, 0.2f), gme.transform.position);
        // The 20 ml of water counts as 20 g: 20 / 18.015 ≈ 1.110 mol.
        Assert.Equal(20f / 18.015f, loaded.chemContainer.yp_mol[loaded.chemContainer.GetYPIndex(ChemCommon.yp_shui.symbol)], 4);
        Assert.True(loaded.labRongQi.isJiaoBan);
        // The loaded container points back to its own loaded object.
        Assert.Same(loaded, loaded.chemContainer.labObj);
        Assert.Equal("Note1", Lab3D.labObjs[1].name);
        Assert.Null(GameObject.Find("Note1"));
        Assert.False(Lab3D.isLoading);

        // This edition cannot save: Save and Save As only say so.
        run.SaveToFile();
        Assert.Equal("保存", MessageBoxText("Title").text);
        Assert.Equal("此版暂时没有保存文件功能", MessageBoxText("Message").text);
        // The first box is destroyed at once, so the title read next comes from the box that Save
        // As shows.
        UnityEngine.Object.DestroyImmediate(GameObject.Find("CanvasMessageBox(Clone)"));
        run.SaveAsToFile();
        Assert.Equal("保存", MessageBoxText("Title").text);
        File.Delete(path);

        // A load stopped by that apparatus leaves the lab out of its loading state.
        WinDll.ChooseFile(lacking);
        // The missing prefab makes the load throw, and the loading flag is still cleared.
        Assert.ThrowsAny<Exception>(() => run.LoadFromFile());
        Assert.False(Lab3D.isLoading);
        File.Delete(lacking);
    }

    [Fact]
    public void LabSettingsOkWritesSpeedsAndNotesAndCancelRollsBack()
    {
        Lab();
        // These preset speeds show how the sliders scale them: 1 shows as 10 and 0.5 as 5.
        ChemCommon.fRunSpeed = 1f; ChemCommon.fRongJieSpeed = 0.5f;
        ChemCommon.chemDiscoveryNotes.Init();
        Lab3D.labSetting.fHJLight = 0.8f;
        // A new dialog is built for each opening, because OK and Cancel destroy it.
        _LabSettingDialog_S Open()
        {
            var d = Wire(Add<_LabSettingDialog_S>("LabSettingDialog"));
            // Unity's default slider maximum is 1, so it is raised here to keep values such as 10
            // and 14 from being clamped.
            foreach (Slider sl in d.GetComponentsInChildren<Slider>(true)) sl.maxValue = 20f;
            d.gameObject.SetActive(true);
            FrameLoop.Step();
            return d;
        }
        _LabSettingDialog_S dlg = Open();
        Assert.Equal(10f, dlg.sliderRunSpeed.value);
        Assert.Equal(5f, dlg.sliderRongJieSpeed.value);
        // Traced through OnOK: a run slider at 14 gives fRunSpeed 5, and a dissolving slider at 2
        // gives fRongJieSpeed 0.2.
        dlg.sliderRunSpeed.value = 14f;
        dlg.sliderRongJieSpeed.value = 2f;
        dlg.inputFieldText.text = "Zinc and acid";
        dlg.inputFieldText1.text = "bubbles";
        dlg.ToggleIsShowLine.isOn = true;
        dlg.OnOK();
        // Unity's Destroy takes effect at the end of the frame, so the dialog only counts as gone
        // after this step.
        FrameLoop.Step();
        Assert.Equal(5f, ChemCommon.fRunSpeed);
        Assert.Equal(0.2f, ChemCommon.fRongJieSpeed, 5);
        Assert.Equal("Zinc and acid", ChemCommon.chemDiscoveryNotes.strTitle);
        Assert.Equal("bubbles", ChemCommon.chemDiscoveryNotes.strText1);
        Assert.True(ChemCommon.chemDiscoveryNotes.isShowLine);
        Assert.False(dlg);

        dlg = Open();
        Assert.Equal("Zinc and acid", dlg.inputFieldText.text);
        dlg.HJLight.value = 0.3f;
        // The light changes while the dialog is open, and Cancel puts back the 0.8 that was set
        // before it opened, together with the speed and the title.
        dlg.OnHJLightValueChanged();
        Assert.Equal(0.3f, Lab3D.labSetting.fHJLight);
        dlg.sliderRunSpeed.value = 1f;
        dlg.inputFieldText.text = "other";
        dlg.OnCancel();
        FrameLoop.Step();
        Assert.Equal(0.8f, Lab3D.labSetting.fHJLight);
        Assert.Equal(5f, ChemCommon.fRunSpeed);
        Assert.Equal("Zinc and acid", ChemCommon.chemDiscoveryNotes.strTitle);
        Assert.False(dlg);
        ChemCommon.fRunSpeed = 1f; ChemCommon.fRongJieSpeed = 1f; // no load resets them: leave them as shipped
    }

    [Fact]
    public void ContainerSettingsOpenOnAFilledContainerAddByRowClickApplyDissolveAndRefuseAnEmptyOrTakenName()
    {
        Lab();
        GameObject shaoBei = ApparatusSZTests.LayShaoBei(Vector3.zero);
        shaoBei.SetActive(true);
        LabObjectChem beaker = (LabObjectChem)Lab3D.FindLabObjectByGameObject(shaoBei), other = Vessel();
        // Each symbol joins the formula, the state and two table strings, in the same form that
        // the panel rows are named by.
        string hcl = "HCl" + StringTable.Get(25760) + "aq" + StringTable.Get(29126), zn = "Zn" + StringTable.Get(25760) + "s" + StringTable.Get(29126);
        string nacl = "NaCl" + StringTable.Get(25760) + "s" + StringTable.Get(29126);
        beaker.chemContainer.AddYP(zn, 0.5f);
        beaker.chemContainer.AddYP(hcl, 1f);
        // Some kernel time passes before the dialog reads the container, so that its reaction
        // table is filled.
        FrameLoop.RunSeconds(0.15f);
        // The dialog opens on the last selected object.
        Lab3D.lastSelectedGmeObjName = beaker.name;
        var dlg = Wire(Add<_RongQiSetting_S>("RongQiSetting"));
        // Raised from the default 1 so that the 2.5 set below is kept.
        dlg.sliderSpeed.maxValue = 5f;
        dlg.gameObject.SetActive(true);
        FrameLoop.Step();
        Assert.Equal(beaker.showName, dlg.ShowNameInputField.text);
        Assert.True(dlg.toggleIsAuto.isOn);
        Assert.Equal(1f, dlg.sliderSpeed.value);
        // The tables: the contents, most first, with their formulas, and the reaction.
        Transform yp = dlg.gmeTableContentYP.transform;
        // 1 mol of HCl comes before 0.5 mol of zinc, because rows are listed by amount.
        Assert.Equal(new[] { hcl, zn }, new[] { yp.GetChild(0).name, yp.GetChild(1).name });
        Assert.Equal("HCl", yp.GetChild(0).Find("CHILD_YP_SearchSymbol").GetComponent<Text>().text);
        Assert.Equal(ChemCommon.all_fcs[0].name, dlg.gmeTableContentFCS.transform.GetChild(0).name);

        // Adding salt solution by clicking the salt's row in the add panel that the dialog opens: the table shows
        // the salt and the water, one row per substance, each with its amount.
        Lab3D.LabModel = "实验室";
        new GameObject("UIPanelBase").AddComponent<RectTransform>();
        dlg.AddYP();
        FrameLoop.Run(2);
        GameObject add = GameObject.Find("添加试剂");
        // A pointer-down on the salt's row makes it the panel's current line.
        add.transform.Find("panel_scroll_vertical/table_content/" + nacl).GetComponent<PanelTableLine_S>().OnPointDown();
        add.GetComponent<_PanelAddChemical_S>().currentLine.transform.Find("text").GetComponent<Text>().text = "渗(Sol)"; // no code writes the unit column
        Lab3D.GetChildGameObjectByName(add, "InputFieldTianJiaChongZhuanYongFenShu").GetComponent<InputField>().text = "50";
        Lab3D.GetChildGameObjectByName(add, "InputFieldTianJiaRongYeZhiLiang").GetComponent<InputField>().text = "20";
        // New substances are appended after the existing rows: water first, then salt.
        int rows = yp.childCount;
        add.GetComponent<_PanelAddChemical_S>().AddRongYeZLFS();                // 10 g of salt in 10 g of water
        Assert.Equal(new[] { ChemCommon.yp_shui.symbol, nacl }, new[] { yp.GetChild(rows).name, yp.GetChild(rows + 1).name });
        // Each row of the list shows the amount of its substance in the container.
        Action rowsShowTheirAmounts = () =>
        {
            Assert.Equal(dlg.chemContainer.yp.Count, yp.childCount);
            foreach (Transform row in yp)
                Assert.Equal(dlg.chemContainer.yp_mol[dlg.chemContainer.GetYPIndex(row.name)], float.Parse(row.Find("CHILD_YP_mol").GetComponent<InputField>().text), 5);
        };
        rowsShowTheirAmounts();
        // Deleting the zinc's row, not the last one: the rows after it keep their own amounts.
        FrameLoop.Step();
        // Selecting the zinc's row and deleting it removes zinc from the container, so its index
        // becomes -1.
        yp.Find(zn).GetComponent<_PanelTableLineInRongQiSetting_S>().OnPointDown();
        dlg.DeleteYP();
        Assert.Equal(-1, dlg.chemContainer.GetYPIndex(zn));
        rowsShowTheirAmounts();
        Lab3D.LabModel = "";

        // The name's spaces are trimmed on Apply, and the size slider at 0.5 gives a text size of
        // 50.
        dlg.ShowNameInputField.text = " Beaker ";
        dlg.textInputField.text = "HCl";
        dlg.gmePanelTextColor.GetComponent<Image>().color = Color.red;
        dlg.sliderTextFontSize.value = 0.5f;
        dlg.toggleIsAuto.isOn = false;
        dlg.toggleIsDissolve.isOn = true;
        dlg.sliderSpeed.value = 2.5f;
        Assert.True(dlg.OnApply());
        Assert.Equal("Beaker", beaker.showName);
        Assert.Equal("HCl", beaker.textString);
        Assert.Equal(Color.red, beaker.textColor);
        Assert.Equal(50f, beaker.textSize);
        Assert.False(beaker.chemContainer.isAutoFanYing);
        Assert.True(beaker.chemContainer.isDissolving);
        Assert.Equal(2.5f, beaker.chemContainer.fanYingSpeed);

        // An empty name, or another vessel's name, makes OnApply return false and show an error
        // box, and the name stays as it was.
        dlg.ShowNameInputField.text = "";
        Assert.False(dlg.OnApply());
        Assert.Equal("Beaker", beaker.showName);
        Assert.Equal("错误", MessageBoxText("Title").text);
        dlg.ShowNameInputField.text = other.showName;
        Assert.False(dlg.OnApply());
        Assert.Equal("Beaker", beaker.showName);
        Assert.Equal("名称重复！", MessageBoxText("Message").text);
        dlg.ShowNameInputField.text = "Beaker";
        dlg.OnOK();                  // the dialog closes and the kernel plays on
        // The 10 g of salt in 10 g of water: 36 × 10 / 100 = 3.6 g dissolves (≈0.0616 mol), and
        // 6.4 g (≈0.1095 mol) stays solid.
        FrameLoop.RunSeconds(0.5f); // the salt dissolves up to its solubility, 36 g in 100 g of water
        Assert.Equal(3.6f / 58.44f, beaker.chemContainer.yp_mol[beaker.chemContainer.GetYPIndex("NaCl" + StringTable.Get(65238))], 4);
        Assert.Equal(6.4f / 58.44f, beaker.chemContainer.yp_mol[beaker.chemContainer.GetYPIndex(nacl)], 4);
    }

    [Fact]
    public void MessageViewsShowTheirTextAndGoAwayAsTheirCodeSays()
    {
        Lab();
        // Lab3D.ShowMessageBox: one box, reused; closing it gives the focus back to the field.
        var field = new GameObject("Input").AddComponent<InputField>();
        // A second call reuses the same box, so it shows the latest title and message.
        Lab3D.ShowMessageBox("T1", "M1", 0, null);
        Lab3D.ShowMessageBox("T2", "M2", 0, field);
        Assert.Equal("T2", MessageBoxText("Title").text);
        Assert.Equal("M2", MessageBoxText("Message").text);
        Assert.Single(GameObject.Find("CanvasForm").GetComponentsInChildren<_MessageBox_S>());
        // The destroy is carried out at the next step, and then the field passed to the call has
        // the focus.
        UnityEngine.Object.Destroy(GameObject.Find("CanvasMessageBox(Clone)"));
        FrameLoop.Step();
        Assert.True(field.isFocused);
        // While a dialog is showing, no message box is made.
        Lab3D.isShowingDialog = true;
        Lab3D.ShowMessageBox("T3", "M3", 0, null);
        Assert.Null(GameObject.Find("CanvasMessageBox(Clone)"));

        // _Message_S: a hint for 4 seconds.
        var msg = new GameObject("Message"); msg.AddComponent<RectTransform>(); msg.SetActive(false);
        foreach (string n in new[] { "Img_JingGao", "Img_TiShi", "Img_TiShi/Text" })
        {
            var c = new GameObject(n.Substring(n.LastIndexOf('/') + 1)); c.AddComponent<RectTransform>(); c.AddComponent<Text>();
            // A name with a slash is parented under Img_TiShi, so the text sits at Img_TiShi/Text.
            c.transform.SetParent(n.Contains("/") ? msg.transform.Find("Img_TiShi") : msg.transform);
        }
        var m = msg.AddComponent<_Message_S>();
        msg.SetActive(true);
        // Type 1 shows the warning image and hides the hint image, and the message stays up past
        // 3.5 s but not to 4.5 s.
        m.ShowMessage("careful", 1);
        Assert.Equal("careful", msg.transform.Find("Img_TiShi/Text").GetComponent<Text>().text);
        Assert.True(msg.transform.Find("Img_JingGao").gameObject.activeSelf);
        Assert.False(msg.transform.Find("Img_TiShi").gameObject.activeSelf);
        FrameLoop.RunSeconds(3.5f);
        Assert.True(msg.activeSelf);
        FrameLoop.RunSeconds(1f);
        Assert.False(msg.activeSelf);

        // WaringMessage: hidden at start, shown for the given time.
        var w = Add<WaringMessage>("Waring");
        Wire(w);
        w.gameObject.SetActive(true);
        Assert.False(w.waringPanel.activeSelf);
        // Type 0 shows TiShi rather than JinGao, and the panel is hidden again within 1.2 s of the
        // 1 second given.
        w.ShowWarningMesssage("hot", 0, 1f);
        Assert.Equal("hot", w.waringText.text);
        Assert.True(w.TiShi.activeSelf);
        Assert.False(w.JinGao.activeSelf);
        FrameLoop.RunSeconds(1.2f);
        Assert.False(w.waringPanel.activeSelf);

        // _MessageBuZhou_S: step number and text.
        var bz = new GameObject("BuZhou"); bz.AddComponent<RectTransform>();
        foreach (string n in new[] { "Message_Text", "Num_Text" }) { var c = new GameObject(n); c.AddComponent<Text>(); c.transform.SetParent(bz.transform); }
        var b = bz.AddComponent<_MessageBuZhou_S>();
        FrameLoop.Step();
        b.SendMessageBuZhou("3", "heat the tube");
        Assert.Equal("3", b.num_Text.text);
        Assert.Equal("heat the tube", b.message_Text.text);

        // _MessageTiShi_S: the step id at once, the text over the next frames.
        var ts = Add<_MessageTiShi_S>("TiShi");
        ts.gmeScrollView = new GameObject("ScrollView");
        // A content child under the scroll view; after one message the script sets its height to
        // 70.
        var content = new GameObject(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(141028)); content.AddComponent<RectTransform>();
        content.transform.SetParent(ts.gmeScrollView.transform);
        Wire(ts);
        ts.gameObject.SetActive(true);
        FrameLoop.Step();
        Assert.False(ts.message.gameObject.activeSelf);
        ts.ShowMessage("2", "add zinc");
        // The text is filled in over the next frames, so three frames pass before it is read.
        FrameLoop.Run(3);
        Assert.Equal("2", ts.buZhou.text);
        Assert.Equal("add zinc", ts.message_SV.text);
        Assert.Equal(70f, content.GetComponent<RectTransform>().sizeDelta.y);

        // QuitTiShi_S goes after 2 seconds; SureExit hides on "no" and quits on "yes".
        var q = new GameObject("QuitTiShi").AddComponent<QuitTiShi_S>();
        // Still present at 1.5 s and gone by 2.2 s.
        FrameLoop.RunSeconds(1.5f);
        Assert.True(q);
        FrameLoop.RunSeconds(0.7f);
        Assert.False(q);
        var sure = new GameObject("SureExit").AddComponent<SureExit>();
        // Change(1) only hides the object; Change(0) asks to quit.
        sure.Change(1);
        Assert.False(sure.gameObject.activeSelf);
        Assert.False(FrameLoop.QuitRequested);
        sure.Change(0);
        Assert.True(FrameLoop.QuitRequested);
    }

    [Fact]
    public void NotesShowTheSectionFromTheNotesTextAndHide()
    {
        Lab(); // Lab3D.Init names the notes text Notes_FangTi: its text stands between "--Notes--" marks.
        // The title canvas starts disabled, so Hide can be seen to enable it again.
        var title = new GameObject("Canvas-Title"); title.AddComponent<Canvas>().enabled = false;
        var root = new GameObject("Notes"); root.AddComponent<RectTransform>(); root.AddComponent<Canvas>(); root.SetActive(false);
        foreach (string n in new[] { "Canvas-Notes-Top", "Canvas-Notes-Top-Canvas", "Canvas-Notes-Sub1", "Text-Note", "RawImage-BackGround", "RawImage-BackGround-Sub", "Panel-SYQC", "Panel-SYQC-Mask", "RawImage-Mask", "Scrollbar-1" })
        {
            var c = new GameObject(n); c.AddComponent<RectTransform>(); c.transform.SetParent(root.transform);
            if (n.StartsWith("Canvas")) c.AddComponent<Canvas>();
            if (n == "Text-Note") c.AddComponent<Text>();
            if (n == "Panel-SYQC") c.AddComponent<Image>();
            if (n == "Scrollbar-1") c.AddComponent<Scrollbar>();
        }
        var notes = root.AddComponent<_CanvasNotes_S>();
        root.SetActive(true);
        // The start renames the root to Canvas-Notes and hides the top canvas.
        FrameLoop.Step();
        Canvas top = root.transform.Find("Canvas-Notes-Top").GetComponent<Canvas>(), sub = root.transform.Find("Canvas-Notes-Sub1").GetComponent<Canvas>();
        Assert.Equal("Canvas-Notes", root.name);
        Assert.False(top.enabled);

        notes.Show();
        // Showing takes several frames, and twenty are enough for it to reach state 3 with the top
        // canvas on and the sub canvas off.
        FrameLoop.Run(20);
        Assert.True(top.enabled);
        Assert.False(sub.enabled);
        Assert.Equal(3, notes.iState);

        notes.ShowSYQC();
        Assert.True(sub.enabled);
        // ShowSYQC enables the sub canvas and ends the note text with the section taken from the
        // notes text.
        Assert.EndsWith("\nRead the steps of this experiment before you start, and follow them one by one.", root.transform.Find("Text-Note").GetComponent<Text>().text);
        FrameLoop.Run(20);
        Assert.False(notes.isSubShowing);

        // Setting the freeze flag first shows that Hide clears it, along with turning off the root
        // canvas and turning the title canvas back on.
        Lab3D.isFreeze = true;
        notes.Hide();
        Assert.False(sub.enabled);
        FrameLoop.Run(20);
        Assert.False(root.GetComponent<Canvas>().enabled);
        Assert.True(title.GetComponent<Canvas>().enabled);
        Assert.False(Lab3D.isFreeze);
    }
}
