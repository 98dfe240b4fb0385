using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The chemical and reaction panels and the container viewers, over the shipped substances (whose
// symbols carry the hidden bracket strings) and the shipped reaction.
public class LabPanelsTests
{
    // A 100 ml beaker laid out as its prefab on a bench whose chemistry is paused; it is the selected object.
    static LabObjectChem Bench(bool stop = true)
    {
        if (stop) ApparatusARTests.Bench().Stop(); else ApparatusARTests.Bench();
        new GameObject("CanvasForm").AddComponent<RectTransform>();
        GameObject beaker = ApparatusSZTests.LayShaoBei(Vector3.zero);
        beaker.SetActive(true);
        var v = (LabObjectChem)Lab3D.FindLabObjectByGameObject(beaker);
        Lab3D.lastSelectedGmeObjName = v.name;
        return v;
    }

    static GameObject Open(string view) { var g = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(view)); FrameLoop.Step(); return g; }
    static Transform Rows(GameObject panel, string path) { return panel.transform.Find(path); }
    static void Type(GameObject panel, string field, string text) { Lab3D.GetChildGameObjectByName(panel, field).GetComponent<InputField>().text = text; }
    static float Mol(ChemContainer c, string symbol) { return c.yp_mol[ChemCommon.ypname_to_index_in_ChemContainer(c, symbol)]; }
    static string Sym(string f, string state) { return f + StringTable.Get(25760) + state + StringTable.Get(29126); }
    static GameObject Kid(GameObject parent, string name, params System.Type[] comps)
    {
        var g = new GameObject(name); g.AddComponent<RectTransform>();
        foreach (var t in comps) g.AddComponent(t);
        if (parent) g.transform.SetParent(parent.transform);
        return g;
    }

    // The reaction viewer as its prefab holds it, with the prefab's sample row; gives its table content.
    static GameObject FcsViewer(out Text placeholder)
    {
        GameObject fcs = Kid(null, "PanelChemContainerFCS"); fcs.SetActive(false);
        Kid(fcs, "Text_Title", typeof(Text)); Kid(fcs, "Scroll");
        GameObject body = Kid(Kid(fcs, "ScrollView"), "ScrollView_TableBody");
        GameObject content = Kid(body, "TableContent");
        placeholder = Kid(Kid(content, "Row"), "Text", typeof(Text)).GetComponent<Text>();
        Kid(Kid(fcs, "PanelTable"), "PageSwitch");
        fcs.AddComponent<_PanelChemContainerFCS_S>();
        fcs.SetActive(true);
        return content;
    }

    [Fact]
    public void AddChemicalSearchesByNameAndBySymbol()
    {
        Bench();
        GameObject panel = Open("PanelAddChemical");
        Transform rows = Rows(panel, "panel_scroll_vertical/table_content");
        Assert.Equal(5, rows.childCount); // the listable substances (plain-symbol ones are grade -1)

        Type(panel, "InputFieldSearch", "盐酸");
        panel.GetComponent<_PanelAddChemical_S>().OnSearchMoHu();
        Assert.Equal(1, rows.childCount);
        Assert.Equal(Sym("HCl", "aq"), rows.GetChild(0).name);
        Assert.StartsWith("HCl", rows.GetChild(0).GetChild(0).GetComponent<Text>().text);

        Type(panel, "InputFieldSearch", "zn");
        panel.GetComponent<_PanelAddChemical_S>().OnSearch();
        Assert.Equal(new[] { Sym("Zn", "s"), Sym("ZnCl2", "aq") }, new[] { rows.GetChild(0).name, rows.GetChild(1).name });
    }

    [Fact]
    public void AddChemicalByVolumeMassMolMassFractionAndMolarity()
    {
        ChemContainer c = Bench().chemContainer;
        GameObject panel = Open("PanelAddChemical");
        var p = panel.GetComponent<_PanelAddChemical_S>();
        Transform rows = Rows(panel, "panel_scroll_vertical/table_content");
        string zn = Sym("Zn", "s"), nacl = Sym("NaCl", "s"), hcl = Sym("HCl", "aq");

        p.currentLine = rows.Find(zn).gameObject; // as a click on the row would
        Type(panel, "InputFieldTianJiaTiJi", "1"); p.AddTiJi();        // 1 cm3 of zinc: 7.14 g
        Assert.Equal(7.14f / 65.38f, Mol(c, zn), 4);
        Type(panel, "InputFieldTianJiaMol", "0.5"); p.AddMol();
        Assert.Equal(7.14f / 65.38f + 0.5f, Mol(c, zn), 4);
        Assert.Equal(7.14f + 0.5f * 65.38f, c.yp_zhiliang[ChemCommon.ypname_to_index_in_ChemContainer(c, zn)], 2);

        p.currentLine = rows.Find(nacl).gameObject;
        Type(panel, "InputFieldTianJiaZhiLiang", "5.844"); p.AddZhiLiang();
        Assert.Equal(0.1f, Mol(c, nacl), 4);
        // The solution adds take rows whose unit column reads "渗(Sol)"; no code writes that column.
        p.currentLine.transform.Find("text").GetComponent<Text>().text = "渗(Sol)";
        Type(panel, "InputFieldTianJiaChongZhuanYongFenShu", "10"); Type(panel, "InputFieldTianJiaRongYeZhiLiang", "200");
        p.AddRongYeZLFS();                                              // 200 g at 10 %: 20 g salt, 180 g water
        Assert.Equal(0.1f + 20f / 58.44f, Mol(c, nacl), 4);
        Assert.Equal(180f / 18.015f, Mol(c, ChemCommon.yp_shui.symbol), 3);

        p.currentLine = rows.Find(hcl).gameObject;
        p.currentLine.transform.Find("text").GetComponent<Text>().text = "渗(Sol)";
        Type(panel, "InputFieldTianJiaMolND", "2"); Type(panel, "InputFieldTianJiaRongYeTiJi", "500");
        p.AddRongYeMolND();                                             // 500 ml of 2 mol/L: 1 mol, 500 g water
        Assert.Equal(1f, Mol(c, hcl), 4);
        Assert.Equal(680f / 18.015f, Mol(c, ChemCommon.yp_shui.symbol), 3);
        Assert.Equal(4, c.yp.Count);
    }

    [Fact]
    public void AddChemicalRefusesTextThatIsNoNumberAndAFractionOf100()
    {
        ChemContainer c = Bench().chemContainer;
        GameObject panel = Open("PanelAddChemical");
        var p = panel.GetComponent<_PanelAddChemical_S>();
        p.currentLine = Rows(panel, "panel_scroll_vertical/table_content").Find(Sym("NaCl", "s")).gameObject;
        Type(panel, "InputFieldTianJiaTiJi", "abc"); p.AddTiJi();
        Assert.Equal("请输入数字！", GameObject.Find("CanvasMessageBox(Clone)/Message").GetComponent<Text>().text);
        p.currentLine.transform.Find("text").GetComponent<Text>().text = "渗(Sol)";
        Type(panel, "InputFieldTianJiaChongZhuanYongFenShu", "100"); Type(panel, "InputFieldTianJiaRongYeZhiLiang", "200");
        p.AddRongYeZLFS();
        Assert.Empty(c.yp);
    }

    [Fact]
    public void AddReactionPutsTheChosenReactionInTheContainerOnce()
    {
        ChemContainer c = Bench().chemContainer;
        c.AddYP(Sym("Zn", "s"), 1f); c.AddYP(Sym("HCl", "aq"), 2f);
        var panel = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("PanelAddFCS"));
        var p = panel.GetComponent<_PanelAddFCS_S>();
        p.chemContainer = c; p.gmeParent = new GameObject("RongQiSetting"); // as _RongQiSetting_S.AddFCS does
        FrameLoop.Step();
        // The filtered list holds the reaction whose reactants are all in the container.
        Transform rows = panel.transform.Find("ScrollView/TableContentFCS");
        Assert.Equal(ChemCommon.all_fcs[0].name, rows.GetChild(0).name);
        p.currentLineFCS = rows.GetChild(0).gameObject; // as a click on the row would
        p.AddFCS();
        p.AddFCS();
        Assert.Single(c.fcs);
        Assert.Equal(ChemCommon.all_fcs[0].name, c.fcs[0].name);
    }

    [Fact]
    public void ContainerViewersListTheContentsAndTheReactions()
    {
        LabObjectChem v = Bench(false); // the kernel, started on the scene's first frame, takes up and runs the reaction of what the beaker holds
        v.chemContainer.AddYP(Sym("HCl", "aq"), 1f); v.chemContainer.AddYP(Sym("ZnCl2", "aq"), 2f); v.chemContainer.AddYP(Sym("Zn", "s"), 0.01f);
        FrameLoop.RunSeconds(0.5f);

        GameObject yp = Kid(null, "PanelChemContainerYP"); yp.SetActive(false);
        foreach (string n in new[] { "PanelForControlTable", "PanelForControlScroll", "ScrollBody" }) Kid(yp, n);
        GameObject content = Kid(yp, "TableContent");
        foreach (string n in new[] { "TextTitle", "TextWenDu", "TextYaQiang" }) Kid(yp, n, typeof(Text));
        var s = yp.AddComponent<_PanelChemContainerYP_S>();
        s.gmeWenDuYaQiang = Kid(yp, "WenDuYaQiang"); s.gmePanelTableTitle = Kid(yp, "TableTitle"); s.gmePanelTable = Kid(yp, "Table");
        s.textTitleMingCheng = Kid(yp, "ColA", typeof(Text)).GetComponent<Text>(); s.textTitleHuaXueShi = Kid(yp, "ColB", typeof(Text)).GetComponent<Text>();
        s.textTitleZhiLiang = Kid(yp, "ColC", typeof(Text)).GetComponent<Text>(); s.textTitleWuZhiDeLiang = Kid(yp, "ColD", typeof(Text)).GetComponent<Text>();
        yp.SetActive(true);

        GameObject fcsContent = FcsViewer(out Text placeholder);
        FrameLoop.RunSeconds(1f);

        // One row per substance present, once each, by amount, most first, with name and formula; the title and
        // temperature follow the container.
        var names = new System.Collections.Generic.List<string>();
        foreach (Transform row in content.transform) names.Add(row.name);
        Assert.Equal(new System.Collections.Generic.HashSet<string>(names).Count, names.Count);
        Assert.Contains("H2", names); // made by the reaction, written plain
        Assert.Equal(Sym("ZnCl2", "aq"), content.transform.GetChild(0).name);
        Assert.Equal("氯化锌", content.transform.GetChild(0).Find("RowTextMingCheng").GetComponent<Text>().text);
        Assert.Equal("HCl", content.transform.GetChild(1).Find("RowTextHuaXueShi").GetComponent<Text>().text);
        Assert.StartsWith("KeyWenDu", yp.transform.Find("TextWenDu").GetComponent<Text>().text);
        Assert.Contains(v.chemContainer.wendu.ToString("0.0"), yp.transform.Find("TextWenDu").GetComponent<Text>().text);
        Assert.Equal("化学名称", s.textTitleMingCheng.text);
        // The reaction viewer: empty before its first copy of the container, then one row per reaction.
        Assert.Equal("LookText_5", placeholder.text);
        Assert.Equal(1, fcsContent.transform.childCount);
        Assert.Equal(ChemCommon.all_fcs[0].name, fcsContent.transform.GetChild(0).name);
        Assert.StartsWith("Zn", fcsContent.transform.GetChild(0).Find("Text").GetComponent<Text>().text);
        // Its condition label shows the reaction's condition at the view's size (14, the row sets none).
        Text condition = fcsContent.transform.GetChild(0).Find("Text1").GetComponent<Text>();
        Assert.Equal(("常温", 14), (condition.text, condition.fontSize));
        // A longer condition (6 to 8 characters) keeps the smaller size the panel gives it.
        v.chemContainer.AddYP(Sym("SO2", "g"), 1f); v.chemContainer.AddYP(Sym("O2", "g"), 1f);
        FrameLoop.RunSeconds(0.5f);
        condition = fcsContent.transform.Find("V2O5/Text1").GetComponent<Text>();
        Assert.Equal(("催化剂、加热", 5), (condition.text, condition.fontSize));
    }

    [Fact]
    public void ReactionViewerOfAContainerWithoutReactionsKeepsShowingItsEmptyMessage()
    {
        Bench().chemContainer.AddYP_By_ml(ChemCommon.yp_shui.symbol, 10f);
        GameObject content = FcsViewer(out _);
        Assert.Equal(0, ApparatusARTests.Thrown(() => FrameLoop.RunSeconds(0.5f)));
        Assert.Equal(1, content.transform.childCount);
        Assert.Equal("LookText_5", content.transform.GetChild(0).Find("Text").GetComponent<Text>().text);
    }
}
