using System;
using System.IO;
using UnityEngine;
using Xunit;

// The chemistry as RunChemLab_S joins it: its Awake loads the shipped substance and reaction tables,
// its LateUpdate steps every LabObjectChem in Lab3D.labObjs through ChemKernel.Run and
// LabRongQi.UpdateChemContainer about ten times a second while playing.
public class ChemistryTests
{
    // Symbols as the shipped tables write them: sign, then the tag between the kernel's two brackets.
    static string Tag(string sign, string tag) { return sign + StringDecryptor.Decrypt(25760) + tag + StringDecryptor.Decrypt(29126); }
    static readonly string HCl = Tag("HCl", "aq"), Zn = Tag("Zn", "s"), ZnCl2 = Tag("ZnCl2", "aq"), NaCl = Tag("NaCl", "s");
    static readonly string BaCl2 = Tag("BaCl2", "aq"), Na2SO4 = Tag("Na2SO4", "aq"), BaSO4 = Tag("BaSO4", "s"), NaClAq = Tag("NaCl", "aq");
    static readonly string Na = Tag("Na+", "aq"), Cl = Tag("Cl-", "aq"), NaOH = Tag("NaOH", "aq");
    static readonly string H2 = "H2"; // the gas given off, written plain as the tube's gas cloud waits for it

    static RunChemLab_S Lab()
    {
        // The tables write '.' decimals and ChemCommon parses them with the current culture.
        System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        FrameLoop.Reset();
        Lab3D.Init();
        Lab3D.LoadLanguages(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name); // as each scene's start does
        ChemCommon.fRunSpeed = ChemCommon.fRongJieSpeed = 1f; // the lab settings dialog may have changed them
        RunChemLab_S run = new GameObject("RunChemLab").AddComponent<RunChemLab_S>();
        FrameLoop.Step(); // its first frame starts the kernel
        return run;
    }

    // A vessel as the lab holds one: a 98 ml test tube laid out as its prefab, registered by _ShiGuan_S.
    static ChemContainer Vessel()
    {
        GameObject tube = ApparatusSZTests.LayShiGuan("ShiGuan_99ml");
        FrameLoop.Step();
        return ((LabObjectChem)Lab3D.FindLabObjectByGameObject(tube)).chemContainer;
    }

    static float Mol(ChemContainer c, string symbol) { int i = c.GetYPIndex(symbol); return i < 0 ? 0f : c.yp_mol[i]; }

    [Fact]
    public void ChemicalsGoInByMolGramsAndMillilitresAndClear()
    {
        Lab();
        Assert.Equal(18.015f, ChemCommon.yp_shui.fenziliang);
        ChemContainer c = Vessel();
        c.AddYP_By_ml(ChemCommon.yp_shui.symbol, 18f);
        c.AddYP_By_g(NaCl, 5.844f);
        c.AddYP_By_ml(HCl, 1f);                               // 37 % hydrochloric acid, 1.18 g/cm3
        FrameLoop.RunSeconds(0.3f);

        Assert.Equal(18f / 18.015f, Mol(c, ChemCommon.yp_shui.symbol), 4);
        Assert.Equal(0.1f, Mol(c, NaCl), 4);
        Assert.Equal(1.18f * 0.37f / 36.46f, Mol(c, HCl), 4);
        Assert.Equal(18f, c.all_yeti_tiji, 2);
        Assert.Equal(5.844f / 2.165f, c.all_guti_tiji, 2);
        Assert.Equal(18f + 5.844f + 1.18f, c.all_zhi_liang, 2);

        Assert.Equal(-1, ChemCommon.allyp_symbol_to_index("Xx"));
        Assert.Throws<ArgumentOutOfRangeException>(() => c.AddYP("Xx", 1f));
        Assert.Equal(3, c.yp.Count);

        c.ClearYP();
        FrameLoop.RunSeconds(0.3f);
        Assert.Empty(c.yp);
        Assert.Equal(0f, c.all_yeti_tiji);
        Assert.Equal(0f, c.all_zhi_liang);
    }

    [Fact]
    public void ZincAndHydrochloricAcidReactFromTheScenesFirstFramesByTheEquationAndPauseStopsIt()
    {
        RunChemLab_S run = Lab(); // nothing presses Play
        ChemContainer c = Vessel();
        c.AddYP_By_ml(ChemCommon.yp_shui.symbol, 50f);
        c.AddYP(Zn, 0.01f);
        c.AddYP(HCl, 0.05f);
        GameObject beaker = ApparatusSZTests.LayShaoBei(Vector3.one);
        beaker.SetActive(true);
        FrameLoop.Step();
        ChemContainer b = ((LabObjectChem)Lab3D.FindLabObjectByGameObject(beaker)).chemContainer;
        b.AddYP_By_ml(ChemCommon.yp_shui.symbol, 50f);
        b.AddYP(BaCl2, 0.01f);
        b.AddYP(Na2SO4, 0.01f);

        FrameLoop.RunSeconds(1f);
        float pa = c.fPa;
        FrameLoop.RunSeconds(1f);

        float x = 0.01f - Mol(c, Zn);
        Assert.InRange(x, 0.0015f, 0.0022f);                // fSpeed 0.001 mol/s for about 2 s
        Assert.Equal(0.05f - 2f * x, Mol(c, HCl), 5);     // Zn + 2HCl = ZnCl2 + H2
        Assert.Equal(x, Mol(c, ZnCl2), 5);
        Assert.Equal(x, Mol(c, H2), 5);
        Assert.Equal(x, c.all_qiti_mol, 5);                 // the tube's gas, its pressure rising with it
        Assert.InRange(pa, 1f, c.fPa - 1f);
        Assert.True(c.labObj.gmeObj.transform.Find("psParticleSteam").GetComponent<ParticleSystem>().isPlaying); // the tube's gas cloud
        Assert.Equal("Zn + 2HCl = ZnCl2 + H2↑", Assert.Single(c.fcs).name);
        float y = Mol(b, BaSO4);                           // BaCl2 + Na2SO4 = BaSO4↓ + 2NaCl, settling as a precipitate
        Assert.InRange(y, 0.0015f, 0.0022f);
        Assert.Equal(0.01f - y, Mol(b, Na2SO4), 5);
        Assert.Equal(2f * y, Mol(b, NaClAq), 5);
        Assert.True(b.chendian_mol[b.GetYPIndex(BaSO4)] > 0f);
        Assert.Equal("BaCl2 + Na2SO4 = BaSO4↓ + 2NaCl", Assert.Single(b.fcs).name);

        float zn = Mol(c, Zn), h2 = Mol(c, H2);
        run.Pause();
        FrameLoop.RunSeconds(1f);
        Assert.Equal(zn, Mol(c, Zn));
        Assert.Equal(h2, Mol(c, H2));
    }

    [Fact]
    public void ContainerStateGivesVolumePressurePhAndBoilingPoint()
    {
        Lab();
        ChemContainer acid = Vessel();
        acid.AddYP_By_ml(ChemCommon.yp_shui.symbol, 50f);
        acid.AddYP("H", 0.0005f);                            // 0.01 mol/L
        float n = 2f * 101325f * (acid.fMaxV - 50e-6f) / (Lab3D.standardR * 293.15f);
        acid.AddYP("N2", n);                                  // two atmospheres in the room left, at room temperature
        ChemContainer lye = Vessel();
        lye.AddYP_By_ml(ChemCommon.yp_shui.symbol, 50f);
        lye.AddYP("OH", 0.0005f);
        FrameLoop.RunSeconds(0.3f);

        Assert.Equal(50f, acid.all_yeti_tiji, 2);
        Assert.Equal(50f, acid.liquidV, 2);
        Assert.Equal(n * Lab3D.standardV * 1000f, acid.all_qiti_tiji, 2);
        Assert.Equal(202650f, acid.fPa, 0);
        Assert.Equal(2f, acid.GetPH(), 3);
        Assert.Equal(12f, lye.GetPH(), 3);
        Assert.Equal(119.6f, H2O_Pa_T.GetT(acid.fPa), 1);
        Assert.Equal(100f, H2O_Pa_T.GetT(Lab3D.standardAP));
        Assert.Equal(12.2323f, H2O_Pa_T.GetT(1500f), 3);
    }

    [Fact]
    public void PouringMovesLiquidsWithTheirIonsByVolumeAndOneSubstanceBySymbolAndClearingEmptiesLiquidsOrSolids()
    {
        Lab().Stop();
        ChemContainer a = Vessel();
        ChemContainer b = Vessel();
        a.AddYP_By_ml(ChemCommon.yp_shui.symbol, 40f);
        a.AddYP(HCl, 0.004f);
        a.AddYP(Zn, 0.01f);
        a.AddYP(Na, 0.002f); a.AddYP(Cl, 0.002f);           // a salt's dissolved ions
        FrameLoop.RunSeconds(0.3f);

        LabRongQi.SendYaoPin(YanWuManage.inst.YP_CHEMICAL, a, b, 20f);
        Assert.Equal(20f, a.all_yeti_tiji, 2);
        Assert.Equal(20f, b.all_yeti_tiji, 2);
        Assert.Equal(0.002f, Mol(b, HCl), 6);
        Assert.Equal(0.001f, Mol(b, Na), 6);
        Assert.Equal(0.001f, Mol(b, Cl), 6);
        Assert.Equal(-1, b.GetYPIndex(Zn));

        int j = LabRongQi.SendYPBySymbol(Zn, a, b, 0.004f);
        Assert.Equal(Zn, b.yp[j].symbol);
        Assert.Equal(0.004f, b.yp_mol[j], 6);
        Assert.Equal(0.006f, Mol(a, Zn), 6);
        Assert.Equal(-1, LabRongQi.SendYPBySymbol("Xx", a, b, 1f));

        a.ClearLiquid();
        foreach (string s in new[] { ChemCommon.yp_shui.symbol, HCl, Cl }) Assert.Equal(0f, Mol(a, s));
        Assert.Equal(0.006f, Mol(a, Zn), 6);
        a.ClearSolid();
        Assert.Equal(0f, Mol(a, Zn));
    }

    // A test paper laid out as its prefab: the paper's collider and its two spot surfaces, which
    // wire hands to the paper's script (paper, top, bottom) before it wakes.
    static ChemContainer Paper(string name, System.Action<GameObject, GameObject, GameObject> wire)
    {
        var paper = new GameObject(name);
        paper.SetActive(false);
        paper.AddComponent<BoxCollider>();
        GameObject top = new GameObject("SurfaceTop"), bottom = new GameObject("SurfaceBottom");
        foreach (GameObject g in new[] { top, bottom }) { g.transform.SetParent(paper.transform); g.AddComponent<MeshRenderer>(); }
        wire(paper, top, bottom);
        paper.SetActive(true);
        FrameLoop.Step();
        return ((LabObjectChem)Lab3D.FindLabObjectByGameObject(paper)).chemContainer;
    }

    // A litmus paper laid out as its prefab.
    static ChemContainer Litmus()
    {
        return Paper("ShiRuiTestPaper_gao_042", (paper, top, bottom) =>
        {
            var s = paper.AddComponent<ShiRuiTestPaper_gao_042>();
            s.gmeTestPaper = paper; s.gmeSurfaceTop = top; s.gmeSurfaceBottom = bottom;
        });
    }

    [Fact]
    public void LitmusPaperDippedInHydrochloricAcidReadsBelowSevenAndInLyeAboveSeven()
    {
        Lab();
        ChemContainer acid = Vessel(), lye = Vessel();
        acid.AddYP_By_ml(ChemCommon.yp_shui.symbol, 50f);
        acid.AddYP_By_ml(HCl, 1f);
        lye.AddYP_By_ml(ChemCommon.yp_shui.symbol, 50f);
        lye.AddYP(NaOH, 0.005f);
        ChemContainer red = Litmus(), blue = Litmus();
        LabRongQi.SendYaoPin(YanWuManage.inst.YP_CHEMICAL, acid, red, 0.02f);
        LabRongQi.SendYaoPin(YanWuManage.inst.YP_CHEMICAL, lye, blue, 0.02f);
        FrameLoop.RunSeconds(0.5f);
        Assert.Equal(-Mathf.Log10(1.18f * 0.37f / 36.46f / 0.05f), red.GetPH(), 2); // the acid fully ionised
        Assert.Equal(13f, blue.GetPH(), 2);
    }

    [Fact]
    public void PhPaperDippedInALiquidHoldingHydrogenIonsDropsThemAndKeepsTheOtherAmounts()
    {
        Lab();
        ChemContainer tube = Vessel();
        tube.AddYP_By_ml(ChemCommon.yp_shui.symbol, 50f);
        tube.AddYP("H+", 0.0001f);   // as chm_gao_010 fills its third tube
        tube.AddYP(Na, 0.002f);
        // The pH paper laid out as its prefab.
        ChemContainer c = Paper("uPHTestPaper_S", (paper, top, bottom) =>
        {
            var s = paper.AddComponent<_PHTestPaper_S>();
            s.gmeTestPaper = paper; s.gmeSurfaceTop = top; s.gmeSurfaceBottom = bottom;
        });
        LabRongQi.SendYaoPin(YanWuManage.inst.YP_CHEMICAL, tube, c, 0.5f);
        FrameLoop.RunSeconds(0.5f);
        Assert.Equal(-1, c.GetYPIndex("H+"));
        Assert.Equal(0.002f / 50f, Mol(c, Na) / c.all_yeti_tiji, 6);
    }

    [Fact]
    public void ContainerContentsSaveAndLoadBack()
    {
        RunChemLab_S run = Lab();
        ChemContainer c = Vessel();
        c.AddYP_By_ml(ChemCommon.yp_shui.symbol, 50f);
        c.AddYP(Zn, 0.01f);
        c.AddYP(HCl, 0.05f);
        FrameLoop.RunSeconds(1f);
        run.Stop();

        MemoryStream stream = new MemoryStream();
        c.Save(new BinaryWriter(stream));
        stream.Position = 0;
        ChemContainer back = new ChemContainer();
        back.Load(new BinaryReader(stream));

        Assert.Equal(stream.Length, stream.Position);
        Assert.Equal(c.yp.Count, back.yp.Count);
        for (int i = 0; i < c.yp.Count; i++)
        {
            Assert.Equal(c.yp[i].symbol, back.yp[i].symbol);
            Assert.Equal(c.yp[i].midu, back.yp[i].midu);
            Assert.Equal(c.yp_mol[i], back.yp_mol[i]);
        }
        Assert.Equal(c.fcs[0].name, Assert.Single(back.fcs).name);
        Assert.True(back.fcs[0].isEnabled);
        Assert.Equal(c.fPa, back.fPa);
        Assert.Equal(c.fMaxV, back.fMaxV);
        Assert.Equal(20f, back.wendu);
    }
}
