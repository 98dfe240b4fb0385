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
    static RunChemLab_S Lab()
    {
        System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        FrameLoop.Reset();
        Lab3D.Init();
        Lab3D.iEditStation = 0;
        var cam = new GameObject("Main Camera_New");
        new GameObject("TubeBox_A").transform.SetParent(cam.transform);
        var form = new GameObject("CanvasForm");
        form.AddComponent<RectTransform>();
        RunChemLab_S run = new GameObject("_LabScript_").AddComponent<RunChemLab_S>();
        run.Stop();
        FrameLoop.Step();
        return run;
    }

    // Lays out what a script's null public fields name, as its scene or prefab would: one child per
    // field, carrying the component the field's type asks for.
    static T Wire<T>(T script) where T : MonoBehaviour
    {
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.GetValue(script) as UnityEngine.Object) continue;
            if (f.FieldType != typeof(GameObject) && !typeof(Component).IsAssignableFrom(f.FieldType)) continue;
            var gme = new GameObject(f.Name);
            gme.transform.SetParent(script.transform);
            gme.AddComponent<RectTransform>();
            if (f.FieldType == typeof(GameObject)) { gme.AddComponent<Image>(); gme.AddComponent<Button>(); f.SetValue(script, gme); }
            else f.SetValue(script, gme.GetComponent(f.FieldType) ?? gme.AddComponent(f.FieldType));
        }
        return script;
    }

    static T Add<T>(string name) where T : MonoBehaviour
    {
        var gme = new GameObject(name);
        gme.AddComponent<RectTransform>();
        gme.SetActive(false);
        T s = gme.AddComponent<T>();
        return s;
    }

    static Text MessageBoxText(string child) { return GameObject.Find("CanvasMessageBox(Clone)/" + child).GetComponent<Text>(); }

    static LabObjectChem Vessel(string name, float ml)
    {
        LabObjectChem labObj = new LabObjectChem { gmeObj = new GameObject(name), name = name, showName = name, parentName = "", prefabName = "", settingDialogName = "", type = "RongQi", guid = "", textString = "", mass = 0.1f };
        labObj.chemContainer.labObj = labObj;
        labObj.labRongQi.labObj = labObj;
        labObj.chemContainer.fMaxV = ml * 1e-6f;
        labObj.chemContainer.wendu = 20f;
        Lab3D.labObjs.Add(labObj);
        return labObj;
    }

    [Fact]
    public void ToolbarNewClearsTheBenchSwitchesViewLocksCameraTogglesEquipmentBoxAndQuits()
    {
        Lab();
        Vessel("ShaoBei1", 100f);
        new GameObject("_CameraMain_").AddComponent<CameraMain_S>();
        var bar = Add<_CanvasMain_S>("CanvasMain");
        foreach (string n in new[] { "CameraLock", "CameraLockUnlocked", "CameraLockLocked", "CIFQJ" })
        {
            var b = new GameObject(n); b.transform.SetParent(bar.transform); b.AddComponent<Image>().sprite = new Sprite { name = n }; b.AddComponent<Button>();
        }
        bar.gmeTextS = new GameObject("TextS"); bar.gmeTextS.AddComponent<Text>().text = "1024";
        bar.gmeTextFN = new GameObject("TextFN"); bar.gmeTextFN.AddComponent<Text>().text = "lab.dll";
        Wire(bar);
        bar.gameObject.SetActive(true);
        FrameLoop.Step();
        Assert.Equal("___RuntimeObj___", bar.name);
        Assert.Equal(1024, Lab3D.iDllSize);
        Assert.True(Lab3D.isUnlocked);

        bar.OnShowModelSettingClick();
        Assert.True(bar.gmePanelShowModels.activeSelf);
        bar.SetShowModel_MixA();
        Assert.Equal("MixA", Lab3D.showModel);
        Assert.False(bar.gmePanelShowModels.activeSelf);
        bar.SetShowModel_Normal();
        Assert.Equal("3D", Lab3D.showModel);

        bar.OnCameraLockClick();
        Assert.True(Lab3D.isCameraLocked);
        Assert.Equal("CameraLockLocked", GameObject.Find("___RuntimeObj___/CameraLock").GetComponent<Image>().sprite.name);
        bar.OnCameraLockClick();
        Assert.False(Lab3D.isCameraLocked);
        Assert.Equal("CameraLockUnlocked", GameObject.Find("___RuntimeObj___/CameraLock").GetComponent<Image>().sprite.name);

        GameObject box = GameObject.Find("___RuntimeObj___/CIFQJ");
        bar.OnShowQJXClick();
        Assert.False(box.activeSelf);
        bar.OnShowQJXClick();
        Assert.True(box.activeSelf);

        ChemCommon.chemDiscoveryNotes.strTitle = "old";
        bar.OnFileClick();
        bar.OnFileNewClick();
        Assert.Empty(Lab3D.labObjs);
        Assert.Null(GameObject.Find("ShaoBei1"));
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
        LabObjectChem beaker = Vessel("容器7", 100f);
        beaker.prefabName = "RongQiTest";
        beaker.gmeObj.transform.position = new Vector3(0.1f, 0.8f, 0.2f);
        beaker.chemContainer.AddYP_By_ml("水", 20f);
        beaker.labRongQi.isJiaoBan = true;
        var note = new LabObject { gmeObj = new GameObject("Note1"), name = "Note1", showName = "Note1", parentName = "", prefabName = "", settingDialogName = "", type = "Note", guid = "", textString = "" };
        Lab3D.labObjs.Add(note);
        var notes = new ChemDiscoveryNotes(); notes.Init(); notes.strTitle = "Zinc and acid";
        string path = Path.Combine(Path.GetTempPath(), "labtools.chemgn");
        using (var w = new BinaryWriter(File.Create(path)))
        {
            w.Write("FILE_HEADER"); w.Write(1);
            notes.Save(w);
            foreach (string s in new[] { "scene1", "title1", "Notes_X", "Chem" }) w.Write(s);
            foreach (float f in new[] { 101325f, 273.15f, 22.4f, 8.31f, 25f }) w.Write(f);
            w.Write("Air"); w.Write("rule"); w.Write(0); w.Write(1);
            Lab3D.labScene = new LabScene { name = "bench", instruction = "", sType = "", cameraType1 = "", cameraType2 = "", desktopName = "" };
            Lab3D.labScene.Save(w);
            w.Write(8.314f); w.Write("N2");
            w.Write(8);
            w.Write(2);
            w.Write(beaker.ToString()); beaker.Save(w);
            w.Write(note.ToString()); note.Save(w);
        }

        // Cancelled: the bench stays.
        run.LoadFromFile();
        Assert.Equal(2, Lab3D.labObjs.Count);
        Assert.False(Lab3D.isLoading);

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
        GameObject gme = GameObject.Find("容器7");
        Assert.Same(gme, loaded.gmeObj);
        Assert.Equal(new Vector3(0.1f, 0.8f, 0.2f), gme.transform.position);
        Assert.Equal(20f / 18.015f, loaded.chemContainer.yp_mol[loaded.chemContainer.GetYPIndex("水")], 4);
        Assert.True(loaded.labRongQi.isJiaoBan);
        Assert.Equal("Note1", Lab3D.labObjs[1].name);
        Assert.Null(GameObject.Find("Note1"));
        Assert.False(Lab3D.isLoading);

        // This edition cannot save: Save and Save As only say so.
        run.SaveToFile();
        Assert.Equal("此版暂时没有保存文件功能", MessageBoxText("Title").text);
        Assert.Equal("保存", MessageBoxText("Message").text);
        UnityEngine.Object.DestroyImmediate(GameObject.Find("CanvasMessageBox(Clone)"));
        run.SaveAsToFile();
        Assert.Equal("此版暂时没有保存文件功能", MessageBoxText("Title").text);
        File.Delete(path);
    }
}
