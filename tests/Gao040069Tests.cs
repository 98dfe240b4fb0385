using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Gao040069Tests
{
    // A test tube as its apparatus script registers it: a LabObjectChem with a menu, a container and a vessel.
    static LabObjectChem Tube(string name)
    {
        var go = new GameObject(name);
        var lab = new LabObjectChem { gmeObj = go, name = name, labMenu = new LabMenu { iCount = 3, iMenuState = new int[3], strMenu = new string[3] } };
        lab.chemContainer = new ChemContainer { labObj = lab, fcs = new List<ChemFCS>(), fanYingSpeed = 1f };
        lab.labRongQi = go.AddComponent<LabRongQi>();
        lab.labRongQi.labObj = lab;
        Lab3D.labObjs.Add(lab);
        return lab;
    }

    [Fact]
    public void Experiment047SetsEachTubesRateByTheReactionThatRan()
    {
        FrameLoop.Reset();
        Lab3D.Init1();
        new GameObject("Main Camera").AddComponent<Camera>();
        var button = new GameObject("buttonCXSY");
        button.AddComponent<RectTransform>();
        var caption = new GameObject("Text");
        caption.AddComponent<Text>();
        caption.transform.SetParent(button.transform);
        LabObjectChem t1 = Tube("ShiGuan1"), t2 = Tube("ShiGuan2"), t3 = Tube("ShiGuan3");

        var s = new GameObject("chm_gao_047").AddComponent<chm_gao_047_S>();
        s.gmeShiGuan_1 = t1.gmeObj; s.gmeShiGuan_2 = t2.gmeObj; s.gmeShiGuan_3 = t3.gmeObj; s.buttonCXSY = button;
        FrameLoop.Step();

        Assert.Equal("CXSY_00", caption.GetComponent<Text>().text); // Awake loaded the tables: the caption's entry holds its key
        Assert.Equal(-1, t1.labMenu.iMenuState[2]);
        Assert.Equal(0.5f, t1.chemContainer.fanYingSpeed);

        // Empty tubes keep their rate; once liquid is in, the reaction that ran picks the rate.
        foreach (var t in new[] { t1, t2, t3 }) { t.chemContainer.fcs.Add(new ChemFCS()); t.chemContainer.fcs.Add(new ChemFCS()); t.chemContainer.qi_pao_molB = 1f; }
        t1.chemContainer.fcs[0].fLastMol = 0.01f;
        t2.chemContainer.fcs[1].fLastMol = 0.01f;
        t3.chemContainer.fcs[0].fLastMol = 0.01f; t3.chemContainer.fcs[1].fLastMol = 0.01f;
        FrameLoop.Step();
        Assert.Equal(0.5f, t1.chemContainer.fanYingSpeed);

        foreach (var t in new[] { t1, t2, t3 }) t.labRongQi.liquidV = 2f;
        FrameLoop.Step();
        Assert.Equal(0.03f, t1.chemContainer.fanYingSpeed);
        Assert.Equal(0.1f, t2.chemContainer.fanYingSpeed);
        Assert.Equal(0.15f, t3.chemContainer.fanYingSpeed);
        Assert.Equal(0.03f, t1.chemContainer.qi_pao_molB, 5);
    }
}
