/*
 * Runs a settings dialog with three tabs: system settings (reaction and effect speeds), lab
 * environment (surroundings, lights, shadows, reflections, anti-aliasing, glass material) and
 * blackboard notes. Start snapshots the shared Lab3D.labSetting and copies ChemCommon's speeds and
 * discovery notes into the controls. Environment handlers write straight into Lab3D.labSetting and
 * call RefreshNow, so the scene changes at once, and Update does the same for the two colour
 * swatches. Speeds and notes go back to ChemCommon only in OnOK. OnCancel puts the snapshot back
 * as Lab3D.labSetting. Both destroy the dialog.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class _LabSettingDialog_S : MonoBehaviour {
	/// <summary>
	/// Tab content panels and their tab buttons. The Show*Setting methods keep exactly one panel
	/// active and colour only its button orange.
	/// </summary>
	public GameObject gmePanelSystemSetting;
	public GameObject gmePanelLabSetting;
    public GameObject gmePanelBlackboard;
	public GameObject gmeButtonSystemSetting;
	public GameObject gmeButtonLabSetting;
	public GameObject gmeButtonBlackboard;

	/// <summary>
	/// Three toggles that act as one choice of surroundings, set together by Start and the On*Click
	/// handlers.
	/// </summary>
	public Toggle isLabRoom;
	public Toggle isHalfSphere;
	public Toggle isPureColor;
	/// <summary>
	/// Background colour swatch. Its Image colour is the value itself: Update copies it into
	/// labSetting.colGB whenever it differs.
	/// </summary>
	public GameObject gmeBGColor;

	public Slider HJLight;
	public Slider SYLight;
	public Toggle isShadow;
	public Toggle isRefect;
	public Dropdown antiAliasing;
	/// <summary>
	/// Glass colour swatch, read by Update into labSetting.colGlass the same way as gmeBGColor.
	/// </summary>
	public GameObject gmeglassColor;
	public Slider glassMetallic;
	public Slider glassSmoothness;

	private Color oldGlassColor;
	/// <summary>
	/// Snapshot of Lab3D.labSetting taken in Start before any handler edits it. OnCancel assigns
	/// this object as Lab3D.labSetting to restore it.
	/// </summary>
	private LabSetting oldLabSetting = new LabSetting();

    /// <summary>
    /// Speed sliders on a two-part scale: a speed below 1 shows as speed*10, and a speed of 1 or
    /// more shows as speed+9. Start and OnOK convert between the two.
    /// </summary>
    public Slider sliderRunSpeed;
    public Slider sliderRongJieSpeed;
    public Slider sliderTalmeRelSpeed;
    public Slider sliderQiPao;
    public Slider sliderChenDian;

    /// <summary>
    /// Blackboard title and six text lines; inputFieldTextNotes edits the note of whichever of the
    /// six lines is selected.
    /// </summary>
    public InputField inputFieldText;
    public InputField inputFieldText1;
    public InputField inputFieldText2;
    public InputField inputFieldText3;
    public InputField inputFieldText4;
    public InputField inputFieldText5;
    public InputField inputFieldText6;
    public InputField inputFieldTextNotes;
    public Toggle ToggleIsShowLine;
    /// <summary>
    /// One marker panel per text line. The single active one records which line's note
    /// inputFieldTextNotes is showing, and OnNotesEndEdit reads it to decide where to store the
    /// edit.
    /// </summary>
    public GameObject gmePanel1;
    public GameObject gmePanel2;
    public GameObject gmePanel3;
    public GameObject gmePanel4;
    public GameObject gmePanel5;
    public GameObject gmePanel6;
    public GameObject gmePanelLine;
    /// <summary>
    /// Working copy of the notes, filled from ChemCommon in Start and copied back only in OnOK, so
    /// edits made before a cancel are lost.
    /// </summary>
    private ChemDiscoveryNotes chemDiscoveryNotes = new ChemDiscoveryNotes();
    // Use this for initialization
    void Start () {

        //打开系统设置界面
        ShowSystemSetting();
        //记录初始状态
        oldLabSetting.Copy(Lab3D.labSetting);

        //刷新属性值
        switch (Lab3D.labSetting.strSurrounding)
        {
            // An unknown strSurrounding matches no case and leaves the toggles as they were.
            // Setting isOn fires the toggle's onValueChanged when the value changes, so any
            // handler hooked to it also runs.
            case "LabRoom":
                isLabRoom.isOn = true;
                isHalfSphere.isOn = false;
                isPureColor.isOn = false;
                break;

            case "HalfSphere":
                isLabRoom.isOn = false;
                isHalfSphere.isOn = true;
                isPureColor.isOn = false;
                break;

            case "PureColor":
                isLabRoom.isOn = false;
                isHalfSphere.isOn = false;
                isPureColor.isOn = true;
                break;

        }

        // Swatch colours are set before Update first runs. Update then sees no difference and
        // makes no spurious refresh.
        gmeBGColor.GetComponent<Image>().color = Lab3D.labSetting.colGB;
        HJLight.value = Lab3D.labSetting.fHJLight;
        SYLight.value = Lab3D.labSetting.fSYLight;
        isShadow.isOn = Lab3D.labSetting.isShadow;
        isRefect.isOn = Lab3D.labSetting.isRefect;

        // Maps the sample count to a dropdown index: 0→0, 2→1, 4→2, 8→3. Any other count leaves
        // the dropdown untouched; OnDropdownAntiAliasingChanged is the reverse mapping.
        switch( Lab3D.labSetting.iAntiAliasing)
        {
            case 0:
                antiAliasing.value = 0;
                break;
            case 2:
                antiAliasing.value = 1;
                break;
            case 4:
                antiAliasing.value = 2;
                break;
            case 8:
                antiAliasing.value = 3;
                break;
        }

        gmeglassColor.GetComponent<Image>().color = Lab3D.labSetting.colGlass;
        glassMetallic.value = Lab3D.labSetting.fMetallicGlass;
        glassSmoothness.value = Lab3D.labSetting.fSmoothnessGlass;


        // Example: fRunSpeed 0.5 gives slider 5, and fRunSpeed 3 gives slider 12. A speed of
        // exactly 1 gives 10, the point where OnOK switches formulas, so the round trip is
        // consistent.
        if (ChemCommon.fRunSpeed>=1)
        {
            sliderRunSpeed.value = ChemCommon.fRunSpeed + 9;
        }
        else
        {
            sliderRunSpeed.value = ChemCommon.fRunSpeed * 10;
        }

        if (ChemCommon.fRongJieSpeed >= 1)
        {
            sliderRongJieSpeed.value = ChemCommon.fRongJieSpeed + 9;
        }
        else
        {
            sliderRongJieSpeed.value = ChemCommon.fRongJieSpeed * 10;
        }

        if (ChemCommon.fTalmeRelSpeed >= 1)
        {
            sliderTalmeRelSpeed.value = ChemCommon.fTalmeRelSpeed + 9;
        }
        else
        {
            sliderTalmeRelSpeed.value = ChemCommon.fTalmeRelSpeed * 10;
        }

        if (ChemCommon.fQiPaoRate >= 1)
        {
            sliderQiPao.value = ChemCommon.fQiPaoRate + 9;
        }
        else
        {
            sliderQiPao.value = ChemCommon.fQiPaoRate * 10;
        }

        if (ChemCommon.fChenDianRate >= 1)
        {
            sliderChenDian.value = ChemCommon.fChenDianRate + 9;
        }
        else
        {
            sliderChenDian.value = ChemCommon.fChenDianRate * 10;
        }

        //笔记数据初始化
        chemDiscoveryNotes.Copy(ChemCommon.chemDiscoveryNotes);
        inputFieldText.text = chemDiscoveryNotes.strTitle;
        inputFieldText1.text = chemDiscoveryNotes.strText1;
        inputFieldText2.text = chemDiscoveryNotes.strText2;
        inputFieldText3.text = chemDiscoveryNotes.strText3;
        inputFieldText4.text = chemDiscoveryNotes.strText4;
        inputFieldText5.text = chemDiscoveryNotes.strText5;
        inputFieldText6.text = chemDiscoveryNotes.strText6;
        inputFieldTextNotes.text = chemDiscoveryNotes.strText1_Notes;

        gmePanel1.SetActive(true);
        gmePanel2.SetActive(false);
        gmePanel3.SetActive(false);
        gmePanel4.SetActive(false);
        gmePanel5.SetActive(false);
        gmePanel6.SetActive(false);

        // The line panel and toggle start in step with the stored flag; Update keeps the panel
        // following the toggle afterwards.
        if (chemDiscoveryNotes.isShowLine)
        {
            gmePanelLine.SetActive(true);
            ToggleIsShowLine.isOn = true;
        }
        else
        {
            gmePanelLine.SetActive(false);
            ToggleIsShowLine.isOn = false;
        }
	}
	
	// Update is called once per frame
	void Update () {
        // Only the two swatch colours are polled here. Every other setting refreshes the scene
        // through its own change handler.
        bool isChanged = false;

        // The swatch Image is handed to the colour window as gmeReturn in SetGlassColor and
        // SetBGColor. Any later change to its colour is picked up here on the next frame.
        if (Lab3D.labSetting.colGlass != gmeglassColor.GetComponent<Image>().color)
        {
            Lab3D.labSetting.colGlass = gmeglassColor.GetComponent<Image>().color;
            isChanged = true;
        }

        if (Lab3D.labSetting.colGB != gmeBGColor.GetComponent<Image>().color)
        {
            Lab3D.labSetting.colGB = gmeBGColor.GetComponent<Image>().color;
            isChanged = true;
        }
		
        // Runs every frame, so the line panel follows the toggle without a toggle handler.
        if(ToggleIsShowLine.isOn == true)
        {
            gmePanelLine.SetActive(true);
        }
        else
        {
            gmePanelLine.SetActive(false);
        }

        if (isChanged)
        {
            RefreshNow();
        }
    }
    //刷新
    public void RefreshNow()
    {
        // Applies every lighting, quality and glass value in Lab3D.labSetting to the scene.
        // Handlers call it after each edit, and OnCancel and OnOK call it once more before
        // closing.
        GameObject gmeDemo = GameObject.Find("GARRIRIX_SYS");
        GameObject gmeHJ = null;
        GameObject gmeSY = null;

        if (gmeDemo != null)
        {
            // Light_HJ is looked up under GARRIRIX_SYS. If that root is absent, the HJ lights and
            // their shadows are skipped.
            gmeHJ = Lab3D.GetChildGameObjectByName(gmeDemo, "Light_HJ");
        }

        // Each light gets a fixed weight times the ambient slider value; for example, fHJLight 2
        // gives background_light_F 0.6*2 = 1.2.
        if (gmeHJ != null)
        {
            Lab3D.GetChildGameObjectByName(gmeHJ, "background_light_F").GetComponent<Light>().intensity = 0.6f * Lab3D.labSetting.fHJLight;
            Lab3D.GetChildGameObjectByName(gmeHJ, "l_background_light_R").GetComponent<Light>().intensity = 0.9f * Lab3D.labSetting.fHJLight;
            Lab3D.GetChildGameObjectByName(gmeHJ, "l_background_light_L").GetComponent<Light>().intensity = 0.5f * Lab3D.labSetting.fHJLight;
            Lab3D.GetChildGameObjectByName(gmeHJ, "Light_SY_1").GetComponent<Light>().intensity = 0.35f * Lab3D.labSetting.fHJLight;
            Lab3D.GetChildGameObjectByName(gmeHJ, "Light_SY_2").GetComponent<Light>().intensity = 0.5f * Lab3D.labSetting.fHJLight;
            Lab3D.GetChildGameObjectByName(gmeHJ, "Light_SY_3").GetComponent<Light>().intensity = 0.4f * Lab3D.labSetting.fHJLight;
        }

        // Light_SY is searched for across the whole scene, unlike Light_HJ, which is only searched
        // for under GARRIRIX_SYS. Its lights scale with fSYLight, for example l_background_light_L
        // at 0.75*fSYLight.
        gmeSY = GameObject.Find("Light_SY");
        if (gmeSY != null)
        {
            Lab3D.GetChildGameObjectByName(gmeSY, "background_light_F").GetComponent<Light>().intensity = 0.5f * Lab3D.labSetting.fSYLight;
            Lab3D.GetChildGameObjectByName(gmeSY, "l_background_light_R").GetComponent<Light>().intensity = 0.7f * Lab3D.labSetting.fSYLight;
            Lab3D.GetChildGameObjectByName(gmeSY, "l_background_light_L").GetComponent<Light>().intensity = 0.75f * Lab3D.labSetting.fSYLight;
            Lab3D.GetChildGameObjectByName(gmeSY, "Light_SY_1").GetComponent<Light>().intensity = 0.35f * Lab3D.labSetting.fSYLight;
            Lab3D.GetChildGameObjectByName(gmeSY, "Light_SY_2").GetComponent<Light>().intensity = 0.4f * Lab3D.labSetting.fSYLight;
            Lab3D.GetChildGameObjectByName(gmeSY, "Light_SY_3").GetComponent<Light>().intensity = 0.2f * Lab3D.labSetting.fSYLight;
        }

        // Only these three lights cast shadows; the flag switches them between soft shadows and
        // none.
        if (Lab3D.labSetting.isShadow)
        {
            if (gmeHJ != null)
            {
                Lab3D.GetChildGameObjectByName(gmeHJ, "l_background_light_R").GetComponent<Light>().shadows = LightShadows.Soft;
                Lab3D.GetChildGameObjectByName(gmeHJ, "l_background_light_L").GetComponent<Light>().shadows = LightShadows.Soft;
            }
            if (gmeSY != null)
            {
                Lab3D.GetChildGameObjectByName(gmeSY, "l_background_light_L").GetComponent<Light>().shadows = LightShadows.Soft;
            }
        }
        else
        {
            if (gmeHJ != null)
            {
                Lab3D.GetChildGameObjectByName(gmeHJ, "l_background_light_R").GetComponent<Light>().shadows = LightShadows.None;
                Lab3D.GetChildGameObjectByName(gmeHJ, "l_background_light_L").GetComponent<Light>().shadows = LightShadows.None;
            }
            if (gmeSY != null)
            {
                Lab3D.GetChildGameObjectByName(gmeSY, "l_background_light_L").GetComponent<Light>().shadows = LightShadows.None;
            }
        }

        // Reflection is applied globally through the quality settings rather than per object.
        if (Lab3D.labSetting.isRefect)
        {
            QualitySettings.realtimeReflectionProbes = true;
        }
        else
        {
            QualitySettings.realtimeReflectionProbes = false;
        }

        // iAntiAliasing holds a sample count (0, 2, 4 or 8), which is the unit
        // QualitySettings.antiAliasing expects.
        QualitySettings.antiAliasing = Lab3D.labSetting.iAntiAliasing;

        // Resources.Load returns the shared material asset, so every renderer that uses glass_Mat
        // changes together.
        UnityEngine.Material mGlass = Resources.Load("Materials/glass_Mat", typeof(Material)) as Material;

        mGlass.color = Lab3D.labSetting.colGlass;
        mGlass.SetFloat("_Metallic", Lab3D.labSetting.fMetallicGlass);
        mGlass.SetFloat("_Glossiness", Lab3D.labSetting.fSmoothnessGlass);
    }
    //在线实验室
    public void OnIsLabClick()
    {
        // The three toggles are set together so that exactly one surroundings option shows as
        // selected.
        isLabRoom.isOn = true;
        isHalfSphere.isOn = false;
        isPureColor.isOn = false;
        Lab3D.labSetting.strSurrounding = "LabRoom";
        RefreshNow();
    }
    //半球
    public void OnHalfSphereClick()
    {
        isLabRoom.isOn = false;
        isHalfSphere.isOn = true;
        isPureColor.isOn = false;
        Lab3D.labSetting.strSurrounding = "HalfSphere";
        RefreshNow();
    }
    //纯色背景
    public void OnPureColorClick()
    {
        isLabRoom.isOn = false;
        isHalfSphere.isOn = false;
        isPureColor.isOn = true;
        Lab3D.labSetting.strSurrounding = "PureColor";
        RefreshNow();
    }

    //环境光强
    public void OnHJLightValueChanged()
    {
        // Slider values are copied unscaled; the per-light weights are applied in RefreshNow.
        Lab3D.labSetting.fHJLight = HJLight.value;
        RefreshNow();
    }

    //阳光强度
    public void OnSYLightValueChanged()
    {
        Lab3D.labSetting.fSYLight = SYLight.value;
        RefreshNow();
    }

    //取消
    public void OnCancel()
    {
        // Restores only the environment settings. Speeds and notes were never written to
        // ChemCommon, so nothing has to be undone for them.
        Lab3D.labSetting = oldLabSetting;
        RefreshNow();
        Destroy(this.gameObject);
    }
    //确认
    public void OnOK()
    {
        // Inverse of Start's mapping: slider 12 gives 12-9 = 3, and slider 5 gives 5/10 = 0.5.
        if(sliderRunSpeed.value >= 10)
        {
            ChemCommon.fRunSpeed = sliderRunSpeed.value - 9;
        }
        else
        {
            ChemCommon.fRunSpeed = sliderRunSpeed.value / 10;
        }

        if(sliderRongJieSpeed.value >= 10)
        {
            ChemCommon.fRongJieSpeed = sliderRongJieSpeed.value - 9;
        }
        else
        {
            ChemCommon.fRongJieSpeed = sliderRongJieSpeed.value / 10;
        }

        if(sliderTalmeRelSpeed.value >= 10)
        {
            ChemCommon.fTalmeRelSpeed = sliderTalmeRelSpeed.value - 9;
        }
        else
        {
            ChemCommon.fTalmeRelSpeed = sliderTalmeRelSpeed.value / 10;
        }

        if(sliderQiPao.value >= 10)
        {
            ChemCommon.fQiPaoRate = sliderQiPao.value - 9;
        }
        else
        {
            ChemCommon.fQiPaoRate = sliderQiPao.value / 10;
        }

        if(sliderChenDian.value >= 10)
        {
            ChemCommon.fChenDianRate = sliderChenDian.value - 9;
        }
        else
        {
            ChemCommon.fChenDianRate = sliderChenDian.value / 10;
        }

        // Only the title and text lines are read here. Per-line notes were already stored in the
        // working copy by OnNotesEndEdit.
        chemDiscoveryNotes.strTitle = inputFieldText.text;
        chemDiscoveryNotes.strText1 = inputFieldText1.text;
        chemDiscoveryNotes.strText2 = inputFieldText2.text;
        chemDiscoveryNotes.strText3 = inputFieldText3.text;
        chemDiscoveryNotes.strText4 = inputFieldText4.text;
        chemDiscoveryNotes.strText5 = inputFieldText5.text;
        chemDiscoveryNotes.strText6 = inputFieldText6.text;
        if (ToggleIsShowLine.isOn == true)
        {
            chemDiscoveryNotes.isShowLine = true;
        }
        else
        {
            chemDiscoveryNotes.isShowLine = false;
        }

        // Notes are published to ChemCommon before the blackboard refreshes, so the refresh can
        // see the new text.
        ChemCommon.chemDiscoveryNotes.Copy(chemDiscoveryNotes);

        //找到黑板，传递进去
        GameObject gmePlaneBlackboard_Discovery = GameObject.Find("_PlaneBlackboard_Discovery");
        // The blackboard is optional; when no object of that name exists, only the stored notes
        // change.
        if(gmePlaneBlackboard_Discovery!=null)
        {
            gmePlaneBlackboard_Discovery.GetComponent<_PlaneBlackboard_Discovery_S>().Refresh();
        }

        RefreshNow();
        Destroy(this.gameObject);
    }

    //是否开启阴影
    public void OnIsShadowChanged()
    {
        if(isShadow.isOn)
        {
            Lab3D.labSetting.isShadow = true;
        }
        else
        {
            Lab3D.labSetting.isShadow = false;
        }
        RefreshNow();
    }
    //是否开启反射
    public void OnIsRefectChanged()
    {
        if (isRefect.isOn)
        {
            Lab3D.labSetting.isRefect = true;
        }
        else
        {
            Lab3D.labSetting.isRefect = false;
        }
        RefreshNow();
    }
    //抗锯齿改变时
    public void OnDropdownAntiAliasingChanged()
    {
        // Dropdown index to sample count: 0→0, 1→2, 2→4, 3→8. Any other index keeps the previous
        // count.
        if (antiAliasing.value == 0)
        {
            Lab3D.labSetting.iAntiAliasing = 0;
        }
        if(antiAliasing.value == 1)
        {
            Lab3D.labSetting.iAntiAliasing = 2;
        }
        if (antiAliasing.value == 2)
        {
            Lab3D.labSetting.iAntiAliasing = 4;
        }
        if (antiAliasing.value == 3)
        {
            Lab3D.labSetting.iAntiAliasing = 8;
        }
        RefreshNow();
    }

    //玻璃金属度
    public void OnGlassMetallicValueChanged()
    {
        // Stored unscaled and written to the glass material's _Metallic property in RefreshNow.
        Lab3D.labSetting.fMetallicGlass = glassMetallic.value;
        RefreshNow();
    }

    //玻璃光滑度
    public void OnGlassSmoothnessValueChanged()
    {
        // Goes to the material's _Glossiness property in RefreshNow.
        Lab3D.labSetting.fSmoothnessGlass = glassSmoothness.value;
        RefreshNow();
    }

    //玻璃颜色
    public void SetGlassColor()
    {
        // Opens a colour window on the 2D canvas, seeded with the swatch colour and given the
        // swatch as gmeReturn.
        GameObject gmeCanvas = GameObject.Find("Canvas_2D");
        // Placed at the screen centre in pixel coordinates before it is re-parented to the canvas.
        GameObject colorWindow = Instantiate(Resources.Load("Prefabs/UI/Dialog_ColorSetting_1"), new Vector3(Screen.width / 2, Screen.height / 2, 0), Quaternion.identity) as GameObject;

        // SetParent keeps the world transform by default, so the scale is reset to 1 afterwards to
        // undo any canvas scaling.
        colorWindow.transform.SetParent(gmeCanvas.transform);
        colorWindow.transform.localScale = new Vector3(1, 1, 1);

        RectTransform rtColorWindow = gmeCanvas.GetComponent<RectTransform>();
        Rect rColorWindow = rtColorWindow.rect;

        // The window works on the swatch's current colour, and Update later watches that same
        // swatch to pick up the result.
        colorWindow.GetComponent<_ColorSetting_S>().color = gmeglassColor.GetComponent<Image>().color;
        colorWindow.GetComponent<_ColorSetting_S>().gmeReturn = gmeglassColor;
    }

    //场景背景色设置
    public void SetBGColor()
    {
        //弹窗，颜色设置
        GameObject gmeCanvas = GameObject.Find("Canvas_2D");
        // Same window as for the glass, but its result goes through the background swatch and
        // labSetting.colGB.
        GameObject colorWindow = Instantiate(Resources.Load("Prefabs/UI/Dialog_ColorSetting_1"), new Vector3(Screen.width / 2, Screen.height / 2, 0), Quaternion.identity) as GameObject;

        colorWindow.transform.SetParent(gmeCanvas.transform);
        colorWindow.transform.localScale = new Vector3(1, 1, 1);

        RectTransform rtColorWindow = gmeCanvas.GetComponent<RectTransform>();
        Rect rColorWindow = rtColorWindow.rect;

        colorWindow.GetComponent<_ColorSetting_S>().color = gmeBGColor.GetComponent<Image>().color;
        colorWindow.GetComponent<_ColorSetting_S>().gmeReturn = gmeBGColor;
    }
    //显示系统设置
    public void ShowSystemSetting()
    {
        // ColorBlock is a struct, so cb is a copy and must be assigned back for the button to
        // change. The other two buttons receive this same block with a white normal colour.
        ColorBlock cb = gmeButtonSystemSetting.GetComponent<Button>().colors;

        cb.normalColor = Lab3D.colorOrangeButton;
        gmeButtonSystemSetting.GetComponent<Button>().colors = cb;

        cb.normalColor = Color.white;
        gmeButtonLabSetting.GetComponent<Button>().colors = cb;
        gmeButtonBlackboard.GetComponent<Button>().colors = cb;

        gmePanelSystemSetting.SetActive(true);
        gmePanelLabSetting.SetActive(false);
        gmePanelBlackboard.SetActive(false);
    }
    //显示实验室环境设置
    public void ShowLabSetting()
    {
        // Same pattern as ShowSystemSetting, with the lab tab as the highlighted one.
        ColorBlock cb = gmeButtonLabSetting.GetComponent<Button>().colors;

        cb.normalColor = Lab3D.colorOrangeButton;
        gmeButtonLabSetting.GetComponent<Button>().colors = cb;

        cb.normalColor = Color.white;
        gmeButtonSystemSetting.GetComponent<Button>().colors = cb;
        gmeButtonBlackboard.GetComponent<Button>().colors = cb;

        gmePanelSystemSetting.SetActive(false);
        gmePanelLabSetting.SetActive(true);
        gmePanelBlackboard.SetActive(false);
    }
    //显示黑板设置
    public void ShowBlackboardSetting()
    {
        // Same pattern, highlighting the blackboard tab and showing its panel.
        ColorBlock cb = gmeButtonBlackboard.GetComponent<Button>().colors;

        cb.normalColor = Lab3D.colorOrangeButton;
        gmeButtonBlackboard.GetComponent<Button>().colors = cb;

        cb.normalColor = Color.white;
        gmeButtonSystemSetting.GetComponent<Button>().colors = cb;
        gmeButtonLabSetting.GetComponent<Button>().colors = cb;

        gmePanelSystemSetting.SetActive(false);
        gmePanelLabSetting.SetActive(false);
        gmePanelBlackboard.SetActive(true);
    }
    public void OnInputFieldText1Down()
    {
        gmePanel1.SetActive(true);
        gmePanel2.SetActive(false);
        gmePanel3.SetActive(false);
        gmePanel4.SetActive(false);
        gmePanel5.SetActive(false);
        gmePanel6.SetActive(false);

        // Loads from the working copy, which holds any note saved by OnNotesEndEdit during this
        // dialog.
        inputFieldTextNotes.text = chemDiscoveryNotes.strText1_Notes;
    }

    public void OnInputFieldText2Down()
    {
        gmePanel1.SetActive(false);
        gmePanel2.SetActive(true);
        gmePanel3.SetActive(false);
        gmePanel4.SetActive(false);
        gmePanel5.SetActive(false);
        gmePanel6.SetActive(false);

        inputFieldTextNotes.text = chemDiscoveryNotes.strText2_Notes;
    }

    public void OnInputFieldText3Down()
    {
        gmePanel1.SetActive(false);
        gmePanel2.SetActive(false);
        gmePanel3.SetActive(true);
        gmePanel4.SetActive(false);
        gmePanel5.SetActive(false);
        gmePanel6.SetActive(false);

        inputFieldTextNotes.text = chemDiscoveryNotes.strText3_Notes;
    }

    public void OnInputFieldText4Down()
    {
        gmePanel1.SetActive(false);
        gmePanel2.SetActive(false);
        gmePanel3.SetActive(false);
        gmePanel4.SetActive(true);
        gmePanel5.SetActive(false);
        gmePanel6.SetActive(false);

        inputFieldTextNotes.text = chemDiscoveryNotes.strText4_Notes;
    }

    public void OnInputFieldText5Down()
    {
        gmePanel1.SetActive(false);
        gmePanel2.SetActive(false);
        gmePanel3.SetActive(false);
        gmePanel4.SetActive(false);
        gmePanel5.SetActive(true);
        gmePanel6.SetActive(false);

        inputFieldTextNotes.text = chemDiscoveryNotes.strText5_Notes;
    }
    public void OnInputFieldText6Down()
    {
        gmePanel1.SetActive(false);
        gmePanel2.SetActive(false);
        gmePanel3.SetActive(false);
        gmePanel4.SetActive(false);
        gmePanel5.SetActive(false);
        gmePanel6.SetActive(true);

        inputFieldTextNotes.text = chemDiscoveryNotes.strText6_Notes;
    }
    /// <summary>
    /// Saves the notes box into the note of the selected line. Panels are checked in order 1 to 6
    /// and the first active one wins. If none is active, the text is discarded.
    /// </summary>
    public void OnNotesEndEdit()
    {
        if (gmePanel1.activeSelf)
        {
            chemDiscoveryNotes.strText1_Notes = inputFieldTextNotes.text;
            return;
        }
        if (gmePanel2.activeSelf)
        {
            chemDiscoveryNotes.strText2_Notes = inputFieldTextNotes.text;
            return;
        }
        if (gmePanel3.activeSelf)
        {
            chemDiscoveryNotes.strText3_Notes = inputFieldTextNotes.text;
            return;
        }
        if (gmePanel4.activeSelf)
        {
            chemDiscoveryNotes.strText4_Notes = inputFieldTextNotes.text;
            return;
        }
        if (gmePanel5.activeSelf)
        {
            chemDiscoveryNotes.strText5_Notes = inputFieldTextNotes.text;
            return;
        }
        if (gmePanel6.activeSelf)
        {
            chemDiscoveryNotes.strText6_Notes = inputFieldTextNotes.text;
            return;
        }
    }
}
