using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ApparatusARTests
{
    // An apparatus laid out as its prefab: the mesh children its Awake finds by name (the first is the
    // body, at the given scale) with the ten granule meshes <keLi>0..9, the particle-system children,
    // and its public ParticleSystem fields pointing at the children of their names.
    internal static T Lay<T>(string name, Vector3 body, string keLi, string[] meshes, params string[] particles) where T : MonoBehaviour
    {
        var root = new GameObject(name);
        root.SetActive(false);
        root.AddComponent<Rigidbody>().mass = 0.05f;
        foreach (string m in meshes.Concat(Enumerable.Range(0, 10).Select(i => keLi + i)))
        {
            var g = new GameObject(m); g.transform.SetParent(root.transform, false); g.AddComponent<MeshFilter>(); g.AddComponent<MeshRenderer>();
        }
        root.transform.GetChild(0).localScale = body;
        foreach (string p in particles)
        {
            var g = new GameObject(p); g.transform.SetParent(root.transform, false); g.AddComponent<ParticleSystem>(); g.AddComponent<ParticleSystemRenderer>();
        }
        T script = root.AddComponent<T>();
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.FieldType == typeof(ParticleSystem)))
            f.SetValue(script, root.transform.Find(f.Name).GetComponent<ParticleSystem>());
        root.SetActive(true);
        return script;
    }

    // The lab as a lab scene holds it: a bench, RunChemLab_S, whose first frame starts the kernel.
    internal static RunChemLab_S Bench()
    {
        System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        FrameLoop.Reset();
        Lab3D.Init();
        Lab3D.LoadLanguages(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name); // as each scene's start does
        Lab3D.labScene = new LabScene { desktopMin = new Vector3(-1f, 0f, -1f), desktopMax = new Vector3(1f, 1f, 1f) };
        ChemCommon.fRunSpeed = ChemCommon.fRongJieSpeed = 1f;
        var run = new GameObject("RunChemLab").AddComponent<RunChemLab_S>();
        FrameLoop.Step(); // its first frame starts the kernel
        return run;
    }
    static string Tag(string sign, string tag) { return sign + StringDecryptor.Decrypt(25760) + tag + StringDecryptor.Decrypt(29126); }
    static float Mol(ChemContainer c, string symbol) { int i = c.GetYPIndex(symbol); return i < 0 ? 0f : c.yp_mol[i]; }
    static ChemContainer Contents(Component apparatus) { return ((LabObjectChem)Lab3D.FindLabObjectByGameObject(apparatus.gameObject)).chemContainer; }

    [Fact]
    public void FunnelRegistersAndZincInItsAcidGivesHydrogen()
    {
        Bench();
        var funnel = Lay<_ChangJingLouDou_S>("Chongqilou", Vector3.one, "SolidMeshKeLi", new[] { "Body", "LiquidMesh", "LiquidGasMesh", "SolidMesh", "SolidMeshFenMo" },
            "PSQiPaoTypeA", "PSQiPaoTypeB", "PSChenDianTypeA", "PSChenDianTypeB", "psQiPaoTypeC1");
        FrameLoop.Step();
        ChemContainer c = Contents(funnel);
        Assert.Equal(55e-6f, c.fMaxV);
        c.AddYP_By_ml(ChemCommon.yp_shui.symbol, 10f);
        c.AddYP(Tag("Zn", "s"), 0.01f);
        c.AddYP(Tag("HCl", "aq"), 0.02f);
        FrameLoop.RunSeconds(1f);
        Assert.InRange(Mol(c, Tag("H2", "g")), 0.0005f, 0.0012f);   // 0.001 mol/s at room temperature

        // Set over a beaker, the funnel runs out through its stem into it, at 10 ml a second.
        funnel.transform.position = new Vector3(0f, 0.2f, 0f);
        GameObject shaoBei = ApparatusSZTests.LayShaoBei(new Vector3(0f, 0.05f, 0f));
        shaoBei.SetActive(true);
        ChemContainer beaker = Contents(shaoBei.transform);
        float held = c.all_yeti_tiji;
        FrameLoop.RunSeconds(0.5f);
        Assert.InRange(held - c.all_yeti_tiji, 4f, 6f);
        Assert.Equal(held - c.all_yeti_tiji, beaker.all_yeti_tiji, 2);
        FrameLoop.RunSeconds(2f);
        Assert.Equal(0f, c.all_yeti_tiji, 3);
    }

    [Fact]
    public void GasJarHoldsItsReactionAndInvertedWithThePlateOffLosesGasAndLiquid()
    {
        Bench();
        var jar = Lay<_JiQiPing_S>("_ShiJi_Liti", new Vector3(0.95f, 0.95f, 0.95f), "_SolidMeshKeLi", new[] { "gmeBody", "_YeTi01", "_QiTi01", "_SolidMesh", "_SolidMeshFenMo", "gmeCubeBoLiPian", "linkByCenter" },
            "_PS_QiPao_A", "_PS_QiPao_B", "_PS_ChenDian_A", "_PS_ChenDian_B", "psParticleSteam");
        FrameLoop.Step();
        ChemContainer c = Contents(jar);
        c.AddYP(Tag("Zn", "s"), 0.01f);
        c.AddYP(Tag("HCl", "aq"), 0.02f);
        c.AddYP_By_ml(ChemCommon.yp_shui.symbol, 10f);
        int thrown = 0;
        Application.LogCallback count = (text, stack, type) => { if (type == LogType.Exception) thrown++; };
        Application.logMessageReceived += count;
        FrameLoop.RunSeconds(1f);
        Application.logMessageReceived -= count;
        Assert.Equal(0, thrown); // water in the jar: its steps and the dissolving step read its unmarked symbol
        Assert.InRange(Mol(c, Tag("H2", "g")), 0.0005f, 0.0012f);

        // The glass plate slid off the mouth, then the jar turned upside down from its menu.
        jar.transform.Find("gmeCubeBoLiPian").localPosition = new Vector3(0.05f, 0f, 0f);
        ApparatusSZTests.PressMenu<PMBDaoZhi_S>(jar.gameObject);
        FrameLoop.Step();
        Assert.Equal(0f, Mol(c, Tag("H2", "g")));
        Assert.Equal(0f, Mol(c, Tag("HCl", "aq")));
        Assert.True(Mol(c, Tag("Zn", "s")) > 0.008f);
    }

    [Fact]
    public void DropperDippedBelowTheSurfaceDrawsTheLiquidUpToItsThreeMillilitres()
    {
        Bench();
        GameObject tube = ApparatusSZTests.LayShiGuan("ShiGuan_99ml");
        FrameLoop.Step();
        ChemContainer water = Contents(tube.transform);
        water.AddYP_By_ml(ChemCommon.yp_shui.symbol, 30f);
        FrameLoop.RunSeconds(0.2f);
        // The scene's hint view.
        var message = new GameObject("Message"); message.AddComponent<RectTransform>();
        message.transform.SetParent(new GameObject("Canvas").transform);
        foreach (string n in new[] { "Img_JingGao", "Img_TiShi", "Img_TiShi/Text" })
            new GameObject(n.Substring(n.LastIndexOf('/') + 1)).AddComponent<Text>().transform.SetParent(n.Contains("/") ? message.transform.Find("Img_TiShi") : message.transform);
        message.AddComponent<_Message_S>();

        var dropper = new GameObject("JiaoTouDiGuan");
        dropper.SetActive(false);
        dropper.transform.position = tube.transform.position + new Vector3(0f, 0.005f, 0f);
        foreach (string m in new[] { "JiaoTouBody", "LiquidMesh", "GasMesh", "Powder1", "Powder0" }.Concat(Enumerable.Range(0, 10).Select(i => "Model_M_ML_Fuping" + i)))
        {
            var g = new GameObject(m); g.transform.SetParent(dropper.transform, false); g.AddComponent<MeshFilter>(); g.AddComponent<MeshRenderer>();
        }
        dropper.transform.Find("JiaoTouBody").gameObject.AddComponent<Animator>();
        dropper.AddComponent<_JiaoTouDiGuan_S>();
        dropper.SetActive(true);
        FrameLoop.Run(3);
        Assert.Equal(3f - 0.0103f, Contents(dropper.transform).all_yeti_tiji, 3);
        Assert.Equal(30f - 3f + 0.0103f, water.all_yeti_tiji, 3);
    }

    [Fact]
    public void LaZhuRegistersItsLabObjectAndLightsWhenTheMatchArrives()
    {
        FrameLoop.Reset();
        Lab3D.Init();
        // The candle prefab: its match, flame and smoke are the children its public fields name.
        var candle = new GameObject("_LaZhu_S");
        candle.SetActive(false);
        GameObject match = new GameObject("HuoChai"), fire = new GameObject("Fire"), smoke = new GameObject("Smoke");
        foreach (GameObject child in new[] { match, fire, smoke }) child.transform.SetParent(candle.transform, false);
        fire.AddComponent<ParticleSystem>();
        smoke.AddComponent<ParticleSystem>();
        var laZhu = candle.AddComponent<_LaZhu_S>();
        laZhu.gmeHuoChai = match;
        laZhu.gmeFire = fire;
        laZhu.gmeSmoke = smoke;
        candle.SetActive(true);

        Assert.Equal("_LaZhu_S0", candle.name);
        LabObjectChem labObj = Assert.IsType<LabObjectChem>(Assert.Single(Lab3D.labObjs));
        Assert.Same(candle, labObj.gmeObj);
        Assert.Equal(1.0f, labObj.chemContainer.fMaxV);
        Assert.False(fire.activeSelf);
        Assert.False(match.activeSelf);

        FrameLoop.Run(10);
        Assert.Equal(0, laZhu.iDianRanState);

        // A match held to the wick asks the candle to light: the match flies in, then the flame shows.
        labObj.isDianRaning = true;
        FrameLoop.Step();
        Assert.Equal(1, laZhu.iDianRanState);
        Assert.True(match.activeSelf);
        FrameLoop.RunSeconds(10f);
        Assert.Equal(2, laZhu.iDianRanState);
        Assert.False(labObj.isDianRaning);
        Assert.True(fire.activeSelf);
        Assert.False(match.activeSelf);
    }
}
