using UnityEngine;
using UnityEngine.UI;
using Xunit;

// chm_gao_126_S (potassium carbonate from plant ash) as its scene holds it: the reagent bottles, three
// beakers with their "Core" level mark and "BuHang" particles, the evaporating dish, two rods, the
// stand, the camera its Start finds and the tip panel it writes to.
public class Gao070136Tests
{
    // The shipped substance table lacks the two salts the scene names (ChemKernel.NAHCO3, ChemKernel.碳酸钾):
    // the test adds their records in the table's own format.
    static readonly string[] ExtraSubstances = {
        "#90 碳酸氢钠", "碳酸氢钠", ChemKernel.NAHCO3, "1", "固体", "84.007", "0", "guti", "s", "", "", "0.001", "1", "1", "255", "255", "255", "255", "2.20", "50", "0", "可溶", "9.6",
        "#91 碳酸钾", "碳酸钾", ChemKernel.碳酸钾, "1", "固体", "138.205", "0", "guti", "s", "", "", "0.001", "1", "1", "255", "255", "255", "255", "2.43", "891", "0", "易溶", "111",
    };

    static LabObjectChem Apparatus(string name, params string[] children)
    {
        var gme = new GameObject(name);
        foreach (string child in children) new GameObject(child).transform.SetParent(gme.transform, false);
        var lab = new LabObjectChem { gmeObj = gme, name = name, showName = name, parentName = "", prefabName = "" };
        lab.chemContainer.labObj = lab;
        lab.labRongQi.labObj = lab;
        lab.chemContainer.wendu = 20f;
        Lab3D.labObjs.Add(lab);
        return lab;
    }

    [Fact]
    public void Chm126StartFillsTheBottlesAndTheFirstStepAdvancesWhenABeakerIsFilledToTheMark()
    {
        System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        FrameLoop.Reset();
        Lab3D.Init();
        ChemCommon.Init();
        string table = Resources.Load<TextAsset>("lab3d_script_chem_content").text;
        ChemCommon.LoadChemic(table.Replace("\r\nEND", "\r\n" + string.Join("\r\n", ExtraSubstances) + "\r\nEND"));
        ChemCommon.LoadChemFCS(Resources.Load<TextAsset>("lab3d_script_chem_fcs").text);

        var cameraRoot = new GameObject("uuuu_` j]h _0");
        var camera = new GameObject("действующий");
        camera.transform.SetParent(cameraRoot.transform, false);
        camera.AddComponent<Camera>();

        // The tip panel: its texts and the scroll view whose content it sizes.
        var tips = new GameObject("MessageTiShi");
        tips.SetActive(false);
        tips.AddComponent<RectTransform>();
        var scroll = new GameObject("ScrollView");
        scroll.transform.SetParent(tips.transform, false);
        var content = new GameObject(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(141028));
        content.transform.SetParent(scroll.transform, false);
        content.AddComponent<RectTransform>();
        var tiShi = tips.AddComponent<_MessageTiShi_S>();
        tiShi.gmeScrollView = scroll;
        foreach (string n in new[] { "Message", "BuZhou", "MessageSV" })
        {
            var t = new GameObject(n);
            t.transform.SetParent(tips.transform, false);
            t.AddComponent<Text>();
        }
        tiShi.message = tips.transform.Find("Message").GetComponent<Text>();
        tiShi.buZhou = tips.transform.Find("BuZhou").GetComponent<Text>();
        tiShi.message_SV = tips.transform.Find("MessageSV").GetComponent<Text>();
        tips.SetActive(true);

        LabObjectChem guangKouPing = Apparatus("GuangKouPing"), shiJiPing = Apparatus("ShiJiPing");
        LabObjectChem shaoBei1 = Apparatus("ShaoBei1", "Core", "BuHang"), shaoBei2 = Apparatus("ShaoBei2", "Core", "BuHang"), shaoBei3 = Apparatus("ShaoBei3", "Core", "BuHang");
        foreach (LabObjectChem b in new[] { shaoBei1, shaoBei2, shaoBei3 }) b.gmeObj.transform.Find("BuHang").gameObject.AddComponent<ParticleSystem>();
        LabObjectChem zhengFaMin = Apparatus("ZhengFaMin"), boLiBang = Apparatus("BoLiBang"), boLiBang2 = Apparatus("BoLiBang2");
        LabObjectChem tieJiaTai = Apparatus("TieJiaTai");
        tieJiaTai.intDates.AddRange(new[] { 1, 0, 1 });   // as _TieJiaTai_S registers it

        var scene = new GameObject("chm_gao_126_S");
        scene.SetActive(false);
        var s = scene.AddComponent<chm_gao_126_S>();
        s.gmeGuangKouPing = guangKouPing.gmeObj;
        s.gmeShiJiPing = shiJiPing.gmeObj;
        s.gmeShaoBei1 = shaoBei1.gmeObj;
        s.gmeShaoBei2 = shaoBei2.gmeObj;
        s.gmeShaoBei3 = shaoBei3.gmeObj;
        s.gmeZhengFaMin = zhengFaMin.gmeObj;
        s.gmeBoLiBang = boLiBang.gmeObj;
        s.gmeBoLiBang2 = boLiBang2.gmeObj;
        s.gmeTieJiaTai = tieJiaTai.gmeObj;
        scene.SetActive(true);
        FrameLoop.Run(5);

        // Start: the bottles are filled, the stand set, the first tip shown.
        Assert.Equal(0.25f, guangKouPing.chemContainer.yp_mol[guangKouPing.chemContainer.GetYPIndex("水")], 5);
        Assert.Equal(60f * 2.20f / 84.007f, shiJiPing.chemContainer.yp_mol[shiJiPing.chemContainer.GetYPIndex(ChemKernel.NAHCO3)], 4);
        Assert.Equal(5f, shiJiPing.labRongQi.speedXiShuQD);
        Assert.Equal(-1, tieJiaTai.intDates[0]);
        Assert.Equal("MTS_chm_gao_126_S", tiShi.buZhou.text);
        Assert.Equal("Scenes_Chemistry_2/chm_gao_126_S", Lab3D.currentSceneName);

        // Water poured into beaker 1 but still below the mark (Core sits 0.02 above the initial height).
        shaoBei1.chemContainer.AddYP_By_ml("水", 50f);
        shaoBei1.labRongQi.cutPlanePosition = new Vector3(0f, 0.01f, 0f);
        FrameLoop.Run(5);
        Assert.Equal("MTS_chm_gao_126_S", tiShi.buZhou.text);
        Assert.True(shaoBei1.gmeObj.transform.Find("Core").gameObject.activeSelf);
        Assert.Equal(0.02f, shaoBei1.gmeObj.transform.Find("Core").localPosition.y, 5);

        // The level reaches the mark: the step advances to dissolving the ash.
        shaoBei1.labRongQi.cutPlanePosition = new Vector3(0f, 0.03f, 0f);
        FrameLoop.Step();
        Assert.Equal("MTS_6_chm_gao_126_S", tiShi.buZhou.text);
        Assert.False(shaoBei1.gmeObj.transform.Find("Core").gameObject.activeSelf);
        FrameLoop.Run(5);
        Assert.Equal("MTS_6_chm_gao_126_S", tiShi.buZhou.text);
    }
}
