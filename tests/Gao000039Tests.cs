using UnityEngine;
using UnityEngine.UI;
using Xunit;
using vJiGl01UUJfXfNWas3;

public class Gao000039Tests
{
    // A vessel as the apparatus scripts register one: container and vessel state joined to the lab object.
    static LabObjectChem Vessel(GameObject go, float ml)
    {
        var lab = new LabObjectChem { gmeObj = go, name = go.name, showName = go.name, parentName = "", prefabName = "", labMenu = new LabMenu() };
        lab.chemContainer.labObj = lab;
        lab.labRongQi.labObj = lab;
        lab.chemContainer.fMaxV = ml * 1e-6f;
        lab.chemContainer.wendu = 20f;
        Lab3D.labObjs.Add(lab);
        return lab;
    }

    static T UI<T>(string name, Transform parent) where T : Component
    {
        var go = new GameObject(name);
        go.AddComponent<RectTransform>();
        if (parent != null) go.transform.SetParent(parent);
        T c = go.GetComponent<T>();
        return c != null ? c : go.AddComponent<T>();
    }

    static float Mol(ChemContainer c, string symbol) { int i = c.GetYPIndex(symbol); return i < 0 ? 0f : c.yp_mol[i]; }

    // chm_gao_033 (an inverted gas-filled test tube in the water trough): the step moves from 0 to 2
    // when the inverted tube's mouth is under water, and to 3 once the tube's gas reaches one atmosphere.
    [Fact]
    public void InvertedTubeWhoseMouthEntersTheTroughAdvancesTheStep()
    {
        // The tables write '.' decimals and ChemCommon parses them with the current culture.
        System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        FrameLoop.Reset();
        Lab3D.Init();
        var run = new GameObject("RunChemLab").AddComponent<RunChemLab_S>();
        run.Stop();

        // The scene: camera, step panel, restart button, gas cylinder, water trough and the 100 ml
        // tube (98 ml inside) with its mouth at the top and its gas body.
        new GameObject("MainCameraTransform").AddComponent<Camera>();
        var tiShiObj = new GameObject("PanelTiShi");
        tiShiObj.SetActive(false);
        tiShiObj.AddComponent<RectTransform>();
        var tiShi = tiShiObj.AddComponent<_MessageTiShi_S>();
        tiShi.message = UI<Text>("Message", tiShi.transform);
        tiShi.buZhou = UI<Text>("BuZhou", tiShi.transform);
        tiShi.gmeScrollView = new GameObject("ScrollView");
        tiShi.gmeScrollView.transform.SetParent(tiShi.transform);
        UI<RectTransform>(DyyVDbaRvM1YfIq9il.KX0HrYNeb(141028), tiShi.gmeScrollView.transform);
        tiShi.message_SV = UI<Text>("MessageSV", tiShi.gmeScrollView.transform);
        tiShiObj.SetActive(true);
        var caption = UI<Text>("Text", UI<RectTransform>("buttonCXSY", null).transform);

        LabObjectChem cylinder = Vessel(new GameObject("YaSuoQiPing"), 1000f);
        var trough = new GameObject("ShuiCao");
        trough.transform.position = new Vector3(0f, 0.1f, 0f);
        Lab3D.labObjs.Add(new LabObject { gmeObj = trough, name = "ShuiCao" });
        var tubeObj = new GameObject("ShiGuanNO2");
        tubeObj.transform.position = new Vector3(0.3f, 0.2f, 0f);
        var mouth = new GameObject("ShiGuanKou");
        mouth.transform.SetParent(tubeObj.transform);
        mouth.transform.localPosition = new Vector3(0f, 0.06f, 0f);
        var gas = new GameObject("Gas");
        gas.transform.SetParent(tubeObj.transform);
        gas.AddComponent<MeshRenderer>();
        LabObjectChem tube = Vessel(tubeObj, 98f);

        // The controller as the scene holds it: its fields are set before it wakes.
        var ctrlObj = new GameObject("chm_gao_033");
        ctrlObj.SetActive(false);
        var ctrl = ctrlObj.AddComponent<chm_gao_033_S>();
        ctrl.gmeYaSuoQiPing = cylinder.gmeObj; ctrl.gmeShiGuanNO2 = tubeObj; ctrl.gmeShuiCao = trough; ctrl.buttonCXSY = caption.transform.parent.gameObject;
        ctrlObj.SetActive(true);
        FrameLoop.Step();

        // Awake loaded the language tables; Start shows their captions (each holds its own key).
        Assert.Equal("chemistry/chm_gao_033_S", Lab3D.currentSceneName);
        Assert.Equal("cxsy", caption.text);
        Assert.Equal("step2", tiShi.buZhou.text);
        Assert.Equal(45f * 0.001977f / 44.009f, Mol(tube.chemContainer, "YL_CO2"), 6);
        Assert.False(cylinder.isMenuEnable);
        FrameLoop.RunSeconds(1.1f);
        Assert.Equal(1f, Mol(cylinder.chemContainer, "YL_N2O4"));
        Assert.Equal(0, ctrl.state);

        // Turned upside down by the menu's invert button while held above the trough: the mouth is
        // out of the water, the step stays and the tube is emptied.
        var panel = new GameObject("PMB");
        var invert = UI<PMBDaoZhi_S>("ButtonDaoZhi", panel.transform);
        UI<Image>("Image", invert.transform);
        tubeObj.transform.position = new Vector3(0f, 0.35f, 0f);
        tubeObj.transform.eulerAngles = new Vector3(0f, 0f, 180f);
        Lab3D.lastSelectedGmeObjName = tube.name;
        invert.OnPointDown();
        Assert.True(tube.labRongQi.isDaoZhi);
        FrameLoop.Step();
        Assert.Equal(0, ctrl.state);
        Assert.False(tube.labRongQi.isDaoZhiAndInWater);
        Assert.Equal(-1, tube.chemContainer.GetYPIndex("YL_CO2"));

        // Lowered until its mouth is under water (0.04 above the trough's origin): the step moves to 2
        // and gas comes in at 5 ml a second while the tube is below one atmosphere.
        tubeObj.transform.position = new Vector3(0f, 0.2f, 0f);
        FrameLoop.Step();
        Assert.Equal(2, ctrl.state);
        Assert.True(tube.labRongQi.isDaoZhiAndInWater);
        Assert.Equal(5f * Time.deltaTime * 0.001977f / 44.009f, Mol(tube.chemContainer, "YL_CO2"), 7);
        FrameLoop.RunSeconds(10f);
        Assert.Equal(2, ctrl.state);
        Assert.InRange(tube.chemContainer.fPa, 50000f, 101325f);

        // Once the gas reaches one atmosphere (98 ml at 20 °C, about 91 ml by the gas's density),
        // the step moves to 3 and the tube takes no more gas.
        FrameLoop.RunSeconds(10f);
        Assert.Equal(3, ctrl.state);
        float co2 = Mol(tube.chemContainer, "YL_CO2");
        Assert.InRange(co2, 0.00407f, 0.0042f);
        FrameLoop.RunSeconds(1f);
        Assert.Equal(co2, Mol(tube.chemContainer, "YL_CO2"));
    }
}
