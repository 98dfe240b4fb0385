/*
 * Edits a selected chemistry container object. Awake finds the object named by
 * Lab3D.lastSelectedGmeObjName and builds a working ChemContainer from it: a copy of its contents,
 * merged with the contents of its sonLabObj and sorted by moles. Start fills the base tab from the
 * object's text settings and fills the substance and reaction tables from that working copy. The
 * add dialogs and the table rows are handed the same working copy, and RefreshYP and RefreshFCS
 * rebuild the rows from it after each change. Nothing reaches the lab object until OnApply
 * validates the name, copies the working copy back and passes it to LabRongQi. While the panel is
 * enabled it changes Lab3D's play and edit station flags, and OnDisable restores them.
 */
using UnityEngine;
using UnityEngine.UI;

public class _RongQiSetting_S : MonoBehaviour
{
	/// <summary>
	/// Base tab panel. ShowPanelBase, ShowPanelChemContainer and ShowPanelChemReactant each leave
	/// exactly one of the three tab panels active.
	/// </summary>
	public GameObject gmePanelBase;

	public GameObject gmeBaseButton;

	public GameObject gmePanelChemContainer;

	public GameObject gmeChemContainerButton;

	public GameObject gmePanelChemReactant;

	public GameObject gmeChemReactantButton;

	/// <summary>
	/// Column header of the reaction table. Update moves it each frame so it stays aligned
	/// horizontally with gmeTableContentFCS.
	/// </summary>
	public GameObject gmePanelTableTitleFCS;

	/// <summary>
	/// Parent of the substance rows. RefreshYP and DeleteYP size it at 19 units per row and scroll
	/// it by setting its local y.
	/// </summary>
	public GameObject gmeTableContentYP;

	public GameObject gmeTableContentFCS;

	/// <summary>
	/// Update steps this scrollbar by one row for each mouse-wheel notch while the substance tab is
	/// shown.
	/// </summary>
	public GameObject gmeScrollbarVerticalYP;

	public GameObject gmeScrollbarVerticalFCS;

	/// <summary>
	/// Selected substance row. Its object name is the substance symbol, which is how DeleteYP finds
	/// the entry to remove.
	/// </summary>
	public GameObject currentLineYP;

	public GameObject currentLineFCS;

	public InputField ShowNameInputField;

	public InputField textInputField;

	public Toggle toggleIsTextShadow;

	/// <summary>
	/// Swatch whose Image color holds the chosen text color. SetTextColor hands it to the color
	/// dialog as gmeReturn, and OnApply reads the color back from it.
	/// </summary>
	public GameObject gmePanelTextColor;

	/// <summary>
	/// Slider value is textSize divided by 100, so a textSize of 40 shows as 0.4.
	/// </summary>
	public Slider sliderTextFontSize;

	public Toggle toggleIsAuto;

	public Toggle toggleIsManual;

	public Toggle toggleIsHydronium;

	public Toggle toggleIsDissolve;

	public Slider sliderSpeed;

	/// <summary>
	/// Selected lab object. Awake and Start resolve it by name, and it stays null if that object is
	/// missing or is not a LabObjectChem.
	/// </summary>
	private LabObjectChem labObj;

	/// <summary>
	/// Working copy that every edit goes into. Only OnApply copies it back onto
	/// labObj.chemContainer.
	/// </summary>
	public ChemContainer chemContainer;

	/// <summary>
	/// Row count of the substance table from the last RefreshYP. Update uses it to turn one wheel
	/// notch into one row of scrollbar travel.
	/// </summary>
	private int iRowCountYP;

	private int iRowCountFCS;

	/// <summary>
	/// Value of Lab3D.iPlayStation when the panel started. OnDisable writes it back.
	/// </summary>
	private int iPlayStation;

	/// <summary>
	/// Sprite placed on each reaction row's button when ChemCommon.FcsStyle is 2.
	/// </summary>
	public Sprite JianTou;

	private void Awake()
	{
		base.gameObject.name = "PanelRongQiSetting";
		// The as cast yields null for an object that is not a LabObjectChem. In that case Awake
		// stops before creating the working copy, and Start also returns before touching it.
		labObj = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName) as LabObjectChem;
		if (labObj == null)
		{
			return;
		}
		// The copy goes into a new container, so table edits leave the object unchanged until
		// OnApply.
		chemContainer = new ChemContainer();
		chemContainer.Copy(labObj.chemContainer);
		// Substances held by the son object are folded into the working copy. Matching is by
		// symbol, and mass, volume and moles are summed.
		if (labObj.chemContainer.sonLabObj != null)
		{
			ChemContainer chemContainer = labObj.chemContainer.sonLabObj.chemContainer;
			for (int i = 0; i < chemContainer.yp.Count; i++)
			{
				int yPIndex = this.chemContainer.GetYPIndex(chemContainer.yp[i].symbol);
				// A symbol not yet present is appended, and the son's amounts are added into the
				// slot at its new index. A symbol already present has its amounts summed; for
				// example, 2 g in the parent plus 3 g in the son gives 5 g.
				if (yPIndex == -1)
				{
					this.chemContainer.yp.Add(chemContainer.yp[i]);
					this.chemContainer.yp_zhiliang[this.chemContainer.yp.Count - 1] += chemContainer.yp_zhiliang[i];
					this.chemContainer.yp_tiji[this.chemContainer.yp.Count - 1] += chemContainer.yp_tiji[i];
					this.chemContainer.yp_mol[this.chemContainer.yp.Count - 1] += chemContainer.yp_mol[i];
				}
				else
				{
					this.chemContainer.yp_zhiliang[yPIndex] += chemContainer.yp_zhiliang[i];
					this.chemContainer.yp_tiji[yPIndex] += chemContainer.yp_tiji[i];
					this.chemContainer.yp_mol[yPIndex] += chemContainer.yp_mol[i];
				}
			}
		}
		// Bubble sort by yp_mol, largest first. Each parallel array is swapped along with yp, so
		// index k keeps describing the same substance. For example, moles [0.1, 0.5, 0.2] become
		// [0.5, 0.2, 0.1] after the first pass.
		for (int j = 0; j < this.chemContainer.yp.Count - 1; j++)
		{
			for (int k = 0; k < this.chemContainer.yp.Count - 1 - j; k++)
			{
				if (this.chemContainer.yp_mol[k] < this.chemContainer.yp_mol[k + 1])
				{
					ChemYP tmpYP = this.chemContainer.yp[k + 1];
					this.chemContainer.yp[k + 1] = this.chemContainer.yp[k];
					this.chemContainer.yp[k] = tmpYP;
					float tmpValue = this.chemContainer.yp_zhiliang[k + 1];
					this.chemContainer.yp_zhiliang[k + 1] = this.chemContainer.yp_zhiliang[k];
					this.chemContainer.yp_zhiliang[k] = tmpValue;
					tmpValue = this.chemContainer.yp_tiji[k + 1];
					this.chemContainer.yp_tiji[k + 1] = this.chemContainer.yp_tiji[k];
					this.chemContainer.yp_tiji[k] = tmpValue;
					tmpValue = this.chemContainer.yp_mol[k + 1];
					this.chemContainer.yp_mol[k + 1] = this.chemContainer.yp_mol[k];
					this.chemContainer.yp_mol[k] = tmpValue;
					string tmpText = this.chemContainer.yp_zhiliang_bl[k + 1];
					this.chemContainer.yp_zhiliang_bl[k + 1] = this.chemContainer.yp_zhiliang_bl[k];
					this.chemContainer.yp_zhiliang_bl[k] = tmpText;
					tmpText = this.chemContainer.yp_mol_bl[k + 1];
					this.chemContainer.yp_mol_bl[k + 1] = this.chemContainer.yp_mol_bl[k];
					this.chemContainer.yp_mol_bl[k] = tmpText;
					int tmpType = this.chemContainer.iType[k + 1];
					this.chemContainer.iType[k + 1] = this.chemContainer.iType[k];
					this.chemContainer.iType[k] = tmpType;
					tmpValue = this.chemContainer.chendian_mol[k + 1];
					this.chemContainer.chendian_mol[k + 1] = this.chemContainer.chendian_mol[k];
					this.chemContainer.chendian_mol[k] = tmpValue;
					tmpValue = this.chemContainer.chendian_mol_add[k + 1];
					this.chemContainer.chendian_mol_add[k + 1] = this.chemContainer.chendian_mol_add[k];
					this.chemContainer.chendian_mol_add[k] = tmpValue;
					tmpValue = this.chemContainer.chendian_mol_reduce[k + 1];
					this.chemContainer.chendian_mol_reduce[k + 1] = this.chemContainer.chendian_mol_reduce[k];
					this.chemContainer.chendian_mol_reduce[k] = tmpValue;
				}
			}
		}
	}

	private void Start()
	{
		// The current play station is saved so OnDisable can restore it. A value of 1 is switched
		// to 2 and editing is set to 0 while the panel is open.
		iPlayStation = Lab3D.iPlayStation;
		if (Lab3D.iPlayStation == 1)
		{
			Lab3D.iPlayStation = 2;
		}
		Lab3D.iEditStation = 0;
		// The panel always opens on the base tab.
		ShowPanelBase();
		// The object is looked up again by scanning Lab3D.labObjs. A non-chem object gives null,
		// and the panel is then left unfilled.
		foreach (LabObject labObj in Lab3D.labObjs)
		{
			if (labObj.name == Lab3D.lastSelectedGmeObjName)
			{
				this.labObj = labObj as LabObjectChem;
				break;
			}
		}
		if (this.labObj == null)
		{
			return;
		}
		ShowNameInputField.text = this.labObj.showName;
		textInputField.text = this.labObj.textString;
		toggleIsTextShadow.isOn = this.labObj.isTextShadow;
		gmePanelTextColor.GetComponent<Image>().color = this.labObj.textColor;
		sliderTextFontSize.value = this.labObj.textSize / 100f;
		// The two toggles show one mode: auto when isAutoFanYing is set, manual otherwise.
		if (chemContainer.isAutoFanYing)
		{
			toggleIsAuto.isOn = true;
			toggleIsManual.isOn = false;
		}
		else
		{
			toggleIsAuto.isOn = false;
			toggleIsManual.isOn = true;
		}
		toggleIsHydronium.isOn = chemContainer.isHydrogenion;
		toggleIsDissolve.isOn = chemContainer.isDissolving;
		sliderSpeed.value = chemContainer.fanYingSpeed;
		// An empty sType selects the first row of each table and leaves both tables scrolled to
		// the top.
		RefreshYP("");
		RefreshFCS("");
	}

	private void OnDisable()
	{
		// Runs when the panel is disabled or destroyed, including after OnOK. It restores the
		// station flags that Start changed.
		Lab3D.iPlayStation = iPlayStation;
		Lab3D.iEditStation = 1;
	}

	private void Update()
	{
		// The header x follows the content x minus 239, so horizontal scrolling of the reaction
		// rows moves the header by the same amount. Its z is 1 on 小屏 and 0 otherwise, the same
		// convention the tables use.
		if (gmePanelChemReactant.activeSelf)
		{
			if (Lab3D.showModel == "小屏")
			{
				gmePanelTableTitleFCS.transform.localPosition = new Vector3(gmeTableContentFCS.transform.localPosition.x - 239f, gmePanelTableTitleFCS.transform.localPosition.y, 1f);
			}
			else
			{
				gmePanelTableTitleFCS.transform.localPosition = new Vector3(gmeTableContentFCS.transform.localPosition.x - 239f, gmePanelTableTitleFCS.transform.localPosition.y, 0f);
			}
		}
		if (gmePanelChemContainer.activeSelf)
		{
			// A positive axis raises the scrollbar value, and each notch moves it by one row's
			// share. With 5 rows, one notch moves it by 0.2.
			float axis = Input.GetAxis("Mouse ScrollWheel");
			if (axis > 0f)
			{
				gmeScrollbarVerticalYP.GetComponent<Scrollbar>().value += 1f / (float)iRowCountYP;
			}
			else if (axis < 0f)
			{
				gmeScrollbarVerticalYP.GetComponent<Scrollbar>().value -= 1f / (float)iRowCountYP;
			}
		}
		else if (gmePanelChemReactant.activeSelf)
		{
			float axis2 = Input.GetAxis("Mouse ScrollWheel");
			if (axis2 > 0f)
			{
				gmeScrollbarVerticalFCS.GetComponent<Scrollbar>().value += 1f / (float)iRowCountFCS;
			}
			else if (axis2 < 0f)
			{
				gmeScrollbarVerticalFCS.GetComponent<Scrollbar>().value -= 1f / (float)iRowCountFCS;
			}
		}
	}

	public void ShowPanelBase()
	{
		gmePanelBase.SetActive(true);
		gmePanelChemContainer.SetActive(false);
		gmePanelChemReactant.SetActive(false);
		// ColorBlock is a struct, so one copy is reused for all three buttons. All three take
		// their other colors from this button; only normalColor differs, orange for the active tab
		// and white for the others.
		ColorBlock colors = gmeBaseButton.GetComponent<Button>().colors;
		colors.normalColor = Lab3D.colorOrangeButton;
		gmeBaseButton.GetComponent<Button>().colors = colors;
		colors.normalColor = Color.white;
		gmeChemContainerButton.GetComponent<Button>().colors = colors;
		gmeChemReactantButton.GetComponent<Button>().colors = colors;
	}

	public void ShowPanelChemContainer()
	{
		gmePanelBase.SetActive(false);
		gmePanelChemContainer.SetActive(true);
		gmePanelChemReactant.SetActive(false);
		ColorBlock colors = gmeChemContainerButton.GetComponent<Button>().colors;
		colors.normalColor = Color.white;
		gmeBaseButton.GetComponent<Button>().colors = colors;
		colors.normalColor = Lab3D.colorOrangeButton;
		gmeChemContainerButton.GetComponent<Button>().colors = colors;
		colors.normalColor = Color.white;
		gmeChemReactantButton.GetComponent<Button>().colors = colors;
	}

	public void ShowPanelChemReactant()
	{
		gmePanelBase.SetActive(false);
		gmePanelChemContainer.SetActive(false);
		gmePanelChemReactant.SetActive(true);
		ColorBlock colors = gmeChemReactantButton.GetComponent<Button>().colors;
		colors.normalColor = Color.white;
		gmeBaseButton.GetComponent<Button>().colors = colors;
		colors.normalColor = Color.white;
		gmeChemContainerButton.GetComponent<Button>().colors = colors;
		colors.normalColor = Lab3D.colorOrangeButton;
		gmeChemReactantButton.GetComponent<Button>().colors = colors;
	}

	public void SetTextColor()
	{
		GameObject gmeCanvas = null;
		// The host canvas depends on the lab mode. For any other mode gmeCanvas stays null, and
		// the medium and large layouts or SetParent then use a null object.
		if (Lab3D.LabModel == "桌面虚拟")
		{
			gmeCanvas = GameObject.Find("PPanelBase");
		}
		else if (Lab3D.LabModel == "实验室")
		{
			gmeCanvas = GameObject.Find("UIPanelBase");
		}
		// Spawn point of the color dialog. On 小屏 it is the screen centre, on 中屏 and 大屏 it is the
		// host canvas's world position, and in any other mode it is the origin.
		Vector3 position = Vector3.zero;
		if (Lab3D.showModel == "小屏")
		{
			// Integer division before the float cast, so a width of 1365 gives 682.
			position = new Vector3((float)(Screen.width / 2), (float)(Screen.height / 2), 0f);
		}
		else if (Lab3D.showModel == "中屏" || Lab3D.showModel == "大屏")
		{
			position = new Vector3(gmeCanvas.transform.position.x, gmeCanvas.transform.position.y, 0f);
		}
		GameObject gmeColorPanel = Object.Instantiate(Resources.Load("PanelColorSetting"), position, Quaternion.identity) as GameObject;
		gmeColorPanel.transform.SetParent(gmeCanvas.transform);
		gmeColorPanel.transform.localScale = new Vector3(1f, 1f, 1f);
		// The dialog starts from the swatch's current color and is handed the swatch itself as
		// gmeReturn.
		gmeColorPanel.GetComponent<_ColorSetting_S>().color = gmePanelTextColor.GetComponent<Image>().color;
		gmeColorPanel.GetComponent<_ColorSetting_S>().gmeReturn = gmePanelTextColor;
	}

	public void OnApplyClick()
	{
		// UI button entry point. It discards the success flag that OnOK relies on.
		OnApply();
	}

	public bool OnApply()
	{
		// Checks run in order. The first one that fails shows a message box tied to the name field
		// and returns false, and nothing has been written to the object at that point.
		if (ShowNameInputField.text == "")
		{
			Lab3D.ShowMessageBox("错误", "名称不能为空！", MessageBoxButton.OK, ShowNameInputField);
			return false;
		}
		// Leading and trailing spaces are trimmed before the remaining checks, so only inner
		// spaces reach the space check near the end.
		ShowNameInputField.text = ShowNameInputField.text.Trim();
		// Reserved name beginnings. "Shadow " and "Mirror " contain a space and would also fail
		// the later space check, but these checks come first, so such names get the prefix message
		// instead.
		if (ShowNameInputField.text.StartsWith("Shadow "))
		{
			Lab3D.ShowMessageBox("错误", "名称的开头不合法！", MessageBoxButton.OK, ShowNameInputField);
			ShowNameInputField.ActivateInputField();
			return false;
		}
		if (ShowNameInputField.text.StartsWith("Mirror "))
		{
			Lab3D.ShowMessageBox("错误", "名称的开头不合法！", MessageBoxButton.OK, ShowNameInputField);
			ShowNameInputField.ActivateInputField();
			return false;
		}
		if (ShowNameInputField.text.StartsWith("在试管"))
		{
			Lab3D.ShowMessageBox("错误", "名称的开头不合法！", MessageBoxButton.OK, ShowNameInputField);
			ShowNameInputField.ActivateInputField();
			return false;
		}
		if (ShowNameInputField.text.StartsWith("在烧杯"))
		{
			Lab3D.ShowMessageBox("错误", "名称的开头不合法！", MessageBoxButton.OK, ShowNameInputField);
			ShowNameInputField.ActivateInputField();
			return false;
		}
		if (ShowNameInputField.text.StartsWith("在锥形瓶"))
		{
			Lab3D.ShowMessageBox("错误", "名称的开头不合法！", MessageBoxButton.OK, ShowNameInputField);
			ShowNameInputField.ActivateInputField();
			return false;
		}
		if (ShowNameInputField.text.StartsWith("在量筒"))
		{
			Lab3D.ShowMessageBox("错误", "名称的开头不合法！", MessageBoxButton.OK, ShowNameInputField);
			ShowNameInputField.ActivateInputField();
			return false;
		}
		if (ShowNameInputField.text.StartsWith("在广口瓶"))
		{
			Lab3D.ShowMessageBox("错误", "名称的开头不合法！", MessageBoxButton.OK, ShowNameInputField);
			ShowNameInputField.ActivateInputField();
			return false;
		}
		if (ShowNameInputField.text.StartsWith("第"))
		{
			Lab3D.ShowMessageBox("错误", "名称的开头不合法！", MessageBoxButton.OK, ShowNameInputField);
			ShowNameInputField.ActivateInputField();
			return false;
		}
		if (ShowNameInputField.text.StartsWith("孔"))
		{
			Lab3D.ShowMessageBox("错误", "名称的开头不合法！", MessageBoxButton.OK, ShowNameInputField);
			ShowNameInputField.ActivateInputField();
			return false;
		}
		if (ShowNameInputField.text.StartsWith("号"))
		{
			Lab3D.ShowMessageBox("错误", "名称的开头不合法！", MessageBoxButton.OK, ShowNameInputField);
			ShowNameInputField.ActivateInputField();
			return false;
		}
		// Rejected characters, in both ASCII and full-width forms, checked one at a time.
		if (ShowNameInputField.text.Contains("\\"))
		{
			Lab3D.ShowMessageBox("错误", "名称中不能有特殊字符！", MessageBoxButton.OK, ShowNameInputField);
			ShowNameInputField.ActivateInputField();
			return false;
		}
		if (ShowNameInputField.text.Contains("/"))
		{
			Lab3D.ShowMessageBox("错误", "名称中不能有特殊字符！", MessageBoxButton.OK, ShowNameInputField);
			ShowNameInputField.ActivateInputField();
			return false;
		}
		if (ShowNameInputField.text.Contains(":"))
		{
			Lab3D.ShowMessageBox("错误", "名称中不能有特殊字符！", MessageBoxButton.OK, ShowNameInputField);
			ShowNameInputField.ActivateInputField();
			return false;
		}
		if (ShowNameInputField.text.Contains("*"))
		{
			Lab3D.ShowMessageBox("错误", "名称中不能有特殊字符！", MessageBoxButton.OK, ShowNameInputField);
			ShowNameInputField.ActivateInputField();
			return false;
		}
		if (ShowNameInputField.text.Contains("?"))
		{
			Lab3D.ShowMessageBox("错误", "名称中不能有特殊字符！", MessageBoxButton.OK, ShowNameInputField);
			ShowNameInputField.ActivateInputField();
			return false;
		}
		if (ShowNameInputField.text.Contains("\""))
		{
			Lab3D.ShowMessageBox("错误", "名称中不能有特殊字符！", MessageBoxButton.OK, ShowNameInputField);
			ShowNameInputField.ActivateInputField();
			return false;
		}
		if (ShowNameInputField.text.Contains("<"))
		{
			Lab3D.ShowMessageBox("错误", "名称中不能有特殊字符！", MessageBoxButton.OK, ShowNameInputField);
			ShowNameInputField.ActivateInputField();
			return false;
		}
		if (ShowNameInputField.text.Contains(">"))
		{
			Lab3D.ShowMessageBox("错误", "名称中不能有特殊字符！", MessageBoxButton.OK, ShowNameInputField);
			ShowNameInputField.ActivateInputField();
			return false;
		}
		if (ShowNameInputField.text.Contains("|"))
		{
			Lab3D.ShowMessageBox("错误", "名称中不能有特殊字符！", MessageBoxButton.OK, ShowNameInputField);
			ShowNameInputField.ActivateInputField();
			return false;
		}
		if (ShowNameInputField.text.Contains("、"))
		{
			Lab3D.ShowMessageBox("错误", "名称中不能有特殊字符！", MessageBoxButton.OK, ShowNameInputField);
			ShowNameInputField.ActivateInputField();
			return false;
		}
		if (ShowNameInputField.text.Contains("（"))
		{
			Lab3D.ShowMessageBox("错误", "名称中不能有特殊字符！", MessageBoxButton.OK, ShowNameInputField);
			ShowNameInputField.ActivateInputField();
			return false;
		}
		if (ShowNameInputField.text.Contains("）"))
		{
			Lab3D.ShowMessageBox("错误", "名称中不能有特殊字符！", MessageBoxButton.OK, ShowNameInputField);
			ShowNameInputField.ActivateInputField();
			return false;
		}
		if (ShowNameInputField.text.Contains("("))
		{
			Lab3D.ShowMessageBox("错误", "名称中不能有特殊字符！", MessageBoxButton.OK, ShowNameInputField);
			ShowNameInputField.ActivateInputField();
			return false;
		}
		if (ShowNameInputField.text.Contains(")"))
		{
			Lab3D.ShowMessageBox("错误", "名称中不能有特殊字符！", MessageBoxButton.OK, ShowNameInputField);
			ShowNameInputField.ActivateInputField();
			return false;
		}
		if (ShowNameInputField.text.Contains(","))
		{
			Lab3D.ShowMessageBox("错误", "名称中不能有特殊字符！", MessageBoxButton.OK, ShowNameInputField);
			ShowNameInputField.ActivateInputField();
			return false;
		}
		if (ShowNameInputField.text.Contains("，"))
		{
			Lab3D.ShowMessageBox("错误", "名称中不能有特殊字符！", MessageBoxButton.OK, ShowNameInputField);
			ShowNameInputField.ActivateInputField();
			return false;
		}
		if (ShowNameInputField.text.Contains(" "))
		{
			Lab3D.ShowMessageBox("错误", "名称中不能有特殊字符！", MessageBoxButton.OK, ShowNameInputField);
			ShowNameInputField.ActivateInputField();
			return false;
		}
		// The name must differ from every other object's showName, compared exactly. The edited
		// object is skipped, so keeping its current name passes.
		for (int i = 0; i < Lab3D.labObjs.Count; i++)
		{
			if (Lab3D.labObjs[i] != labObj && ShowNameInputField.text == Lab3D.labObjs[i].showName)
			{
				Lab3D.ShowMessageBox("错误", "名称重复！", MessageBoxButton.OK, ShowNameInputField);
				ShowNameInputField.ActivateInputField();
				return false;
			}
		}
		// All checks have passed. UI values are now written to the object and to the working copy.
		labObj.showName = ShowNameInputField.text;
		labObj.textString = textInputField.text;
		if (labObj.isTextShadow != toggleIsTextShadow.isOn)
		{
			labObj.isTextShadow = toggleIsTextShadow.isOn;
		}
		labObj.textColor = gmePanelTextColor.GetComponent<Image>().color;
		// The slider value times 100 restores textSize, the inverse of the division done in Start.
		if (labObj.textSize != sliderTextFontSize.value * 100f)
		{
			labObj.textSize = sliderTextFontSize.value * 100f;
		}
		chemContainer.isAutoFanYing = toggleIsAuto.isOn;
		chemContainer.isHydrogenion = toggleIsHydronium.isOn;
		chemContainer.isDissolving = toggleIsDissolve.isOn;
		chemContainer.fanYingSpeed = sliderSpeed.value;
		// Awake merged the son's amounts into the working copy, which is about to become the
		// parent's contents. Zeroing the son's mass, volume and moles keeps them from being held
		// by both objects.
		if (labObj.chemContainer.sonLabObj != null)
		{
			for (int j = 0; j < labObj.chemContainer.sonLabObj.chemContainer.yp.Count; j++)
			{
				labObj.chemContainer.sonLabObj.chemContainer.yp_zhiliang[j] = 0f;
				labObj.chemContainer.sonLabObj.chemContainer.yp_tiji[j] = 0f;
				labObj.chemContainer.sonLabObj.chemContainer.yp_mol[j] = 0f;
			}
		}
		// The working copy is copied onto the object's own container and the result is passed to
		// LabRongQi.UpdateChemContainer. Rows and dialogs still refer to the working copy, so
		// later edits before another apply stay local.
		labObj.chemContainer.Copy(chemContainer);
		LabRongQi.UpdateChemContainer(labObj.chemContainer, 0f);
		return true;
	}

	public void OnOK()
	{
		// The panel closes only when OnApply succeeds. A rejected name keeps it open with the
		// field focused.
		if (OnApply())
		{
			Object.Destroy(base.gameObject);
		}
	}

	public void OnIsAutoClick()
	{
		// Keeps auto and manual opposite: turning one off turns the other on.
		if (toggleIsAuto.isOn)
		{
			toggleIsManual.isOn = false;
		}
		else
		{
			toggleIsManual.isOn = true;
		}
	}

	public void OnIsManualClick()
	{
		if (toggleIsManual.isOn)
		{
			toggleIsAuto.isOn = false;
		}
		else
		{
			toggleIsAuto.isOn = true;
		}
	}

	public void AddYP()
	{
		// Opens the add-chemical dialog under the canvas for the current LabModel.
		GameObject gmeDialog = Object.Instantiate(Resources.Load("PanelAddChemical"), new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
		GameObject gmeCanvas;
		if (Lab3D.LabModel == "实验室")
		{
			gmeCanvas = GameObject.Find("UIPanelBase");
		}
		else if (Lab3D.LabModel == "桌面虚拟")
		{
			gmeCanvas = GameObject.Find("PPanelBase");
		}
		else
		{
			return;
		}
		gmeDialog.transform.SetParent(gmeCanvas.transform);
		gmeDialog.transform.localScale = new Vector3(1f, 1f, 1f);
		RectTransform dialogRectTransform = gmeDialog.GetComponent<RectTransform>();
		Rect rect = gmeDialog.GetComponent<RectTransform>().rect;
		// Places the dialog horizontally centred by its width and vertically offset by half the
		// height difference. A 400 by 300 dialog on a 1080-high canvas gets (-200, -390).
		float x = (0f - rect.width) / 2f;
		rect = gmeCanvas.GetComponent<RectTransform>().rect;
		float height = rect.height;
		rect = gmeDialog.GetComponent<RectTransform>().rect;
		dialogRectTransform.anchoredPosition = new Vector2(x, (0f - (height - rect.height)) / 2f);
		// The dialog receives the working copy itself, not a copy, so what it adds is already
		// there when it calls OnAddChemComed.
		gmeDialog.GetComponent<_PanelAddChemical_S>().tmpChemContainer = chemContainer;
		gmeDialog.GetComponent<_PanelAddChemical_S>().gmeParent = base.gameObject;
		// The z coordinate is reset to 0 after parenting.
		gmeDialog.transform.localPosition = new Vector3(gmeDialog.transform.localPosition.x, gmeDialog.transform.localPosition.y, 0f);
	}

	public void AddFCS()
	{
		// Same placement as AddYP. The reaction dialog receives the working copy and reports back
		// through SetThisPanelUIRemainingItems.
		GameObject gmeDialog = Object.Instantiate(Resources.Load("PanelAddFCS"), new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
		GameObject gmeCanvas;
		if (Lab3D.LabModel == "实验室")
		{
			gmeCanvas = GameObject.Find("UIPanelBase");
		}
		else if (Lab3D.LabModel == "桌面虚拟")
		{
			gmeCanvas = GameObject.Find("PPanelBase");
		}
		else
		{
			return;
		}
		gmeDialog.transform.SetParent(gmeCanvas.transform);
		gmeDialog.transform.localScale = new Vector3(1f, 1f, 1f);
		RectTransform dialogRectTransform = gmeDialog.GetComponent<RectTransform>();
		Rect rect = gmeDialog.GetComponent<RectTransform>().rect;
		float x = (0f - rect.width) / 2f;
		rect = gmeCanvas.GetComponent<RectTransform>().rect;
		float height = rect.height;
		rect = gmeDialog.GetComponent<RectTransform>().rect;
		dialogRectTransform.anchoredPosition = new Vector2(x, (0f - (height - rect.height)) / 2f);
		gmeDialog.GetComponent<_PanelAddFCS_S>().chemContainer = chemContainer;
		gmeDialog.GetComponent<_PanelAddFCS_S>().gmeParent = base.gameObject;
		gmeDialog.transform.localPosition = new Vector3(gmeDialog.transform.localPosition.x, gmeDialog.transform.localPosition.y, 0f);
	}

	public void DeleteYP()
	{
		if (currentLineYP == null)
		{
			return;
		}
		// RefreshYP names each row after its substance symbol, so the row name selects the entry
		// to remove.
		string symbol = currentLineYP.name;
		int deletedIndex = 0;
		// The loop keeps running after RemoveAt, so the element that shifts into index i is
		// skipped. The parallel arrays are shifted down with yp, so each index still describes
		// the same substance.
		for (int i = 0; i < chemContainer.yp.Count; i++)
		{
			if (symbol == chemContainer.yp[i].symbol)
			{
				chemContainer.yp.RemoveAt(i);
				for (int k = i; k < chemContainer.yp.Count; k++)
				{
					chemContainer.yp_zhiliang[k] = chemContainer.yp_zhiliang[k + 1];
					chemContainer.yp_tiji[k] = chemContainer.yp_tiji[k + 1];
					chemContainer.yp_mol[k] = chemContainer.yp_mol[k + 1];
					chemContainer.yp_zhiliang_bl[k] = chemContainer.yp_zhiliang_bl[k + 1];
					chemContainer.yp_mol_bl[k] = chemContainer.yp_mol_bl[k + 1];
					chemContainer.iType[k] = chemContainer.iType[k + 1];
					chemContainer.chendian_mol[k] = chemContainer.chendian_mol[k + 1];
					chemContainer.chendian_mol_add[k] = chemContainer.chendian_mol_add[k + 1];
					chemContainer.chendian_mol_reduce[k] = chemContainer.chendian_mol_reduce[k + 1];
				}
				// Records where the removed entry was, so the row that moves into that place can
				// be selected next.
				deletedIndex = i;
			}
		}
		// The row is destroyed immediately so it is already gone when the replacement row is
		// looked up by name below.
		UnityEngine.Object.DestroyImmediate(currentLineYP);
		// Selects the row now at the deleted index, or the last row if the deleted entry was the
		// last. For example, deleting C from A, B, C leaves two rows; index 2 is at least 2, so B
		// is selected.
		if (chemContainer.yp.Count > 0)
		{
			if (deletedIndex >= chemContainer.yp.Count)
			{
				symbol = chemContainer.yp[chemContainer.yp.Count - 1].symbol;
			}
			else
			{
				symbol = chemContainer.yp[deletedIndex].symbol;
			}
			currentLineYP = Lab3D.GetChildGameObjectStartsWith(base.gameObject, symbol);
			currentLineYP.GetComponent<_PanelTableLineInRongQiSetting_S>().OnPointDown();
		}
		else
		{
			currentLineYP = null;
		}
		// Table height is 19 units per remaining row.
		gmeTableContentYP.GetComponent<RectTransform>().sizeDelta = new Vector2(465f, 19f * (float)chemContainer.yp.Count);
		// Up to 7 rows (133 units) fit in the 135-unit view, so the table is reset to the top.
		if (19f * (float)chemContainer.yp.Count <= 135f)
		{
			if (Lab3D.showModel == "小屏")
			{
				gmeTableContentYP.transform.localPosition = new Vector3(0f, 0f, 1f);
			}
			else if (Lab3D.showModel == "中屏" || Lab3D.showModel == "大屏")
			{
				gmeTableContentYP.transform.localPosition = new Vector3(0f, 0f, 0f);
			}
			return;
		}
		// When the space left below the current scroll offset is 135 or less, the table is pinned
		// to its bottom. With 10 rows (height 190) and y at 60, 130 is at most 135, so y becomes
		// 55.
		Rect rect = gmeTableContentYP.GetComponent<RectTransform>().rect;
		if (rect.height - gmeTableContentYP.transform.localPosition.y <= 135f)
		{
			if (Lab3D.showModel == "小屏")
			{
				gmeTableContentYP.transform.localPosition = new Vector3(0f, rect.height - 135f, 1f);
			}
			else if (Lab3D.showModel == "中屏" || Lab3D.showModel == "大屏")
			{
				gmeTableContentYP.transform.localPosition = new Vector3(0f, rect.height - 135f, 0f);
			}
		}
	}

	public void DeleteFCS()
	{
		if (currentLineFCS == null)
		{
			return;
		}
		// Reaction rows are named after the reaction name, and deletion matches on it. fcs has no
		// parallel arrays to shift.
		string fcsName = currentLineFCS.name;
		int deletedIndex = 0;
		for (int i = 0; i < chemContainer.fcs.Count; i++)
		{
			if (fcsName == chemContainer.fcs[i].name)
			{
				chemContainer.fcs.RemoveAt(i);
				deletedIndex = i;
			}
		}
		// Destroyed immediately for the same reason as in DeleteYP. Selection, resizing and scroll
		// clamping then follow the same rules, with a width of 467.1.
		UnityEngine.Object.DestroyImmediate(currentLineFCS);
		if (chemContainer.fcs.Count > 0)
		{
			if (deletedIndex >= chemContainer.fcs.Count)
			{
				fcsName = chemContainer.fcs[chemContainer.fcs.Count - 1].name;
			}
			else
			{
				fcsName = chemContainer.fcs[deletedIndex].name;
			}
			currentLineFCS = Lab3D.GetChildGameObjectStartsWith(base.gameObject, fcsName);
			currentLineFCS.GetComponent<_PanelTableLineFCSInRongQiSetting_S>().OnPointDown();
		}
		else
		{
			currentLineFCS = null;
		}
		gmeTableContentFCS.GetComponent<RectTransform>().sizeDelta = new Vector2(467.1f, 19f * (float)chemContainer.fcs.Count);
		if (19f * (float)chemContainer.fcs.Count <= 135f)
		{
			if (Lab3D.showModel == "小屏")
			{
				gmeTableContentFCS.transform.localPosition = new Vector3(0f, 0f, 1f);
			}
			else if (Lab3D.showModel == "中屏" || Lab3D.showModel == "大屏")
			{
				gmeTableContentFCS.transform.localPosition = new Vector3(0f, 0f, 0f);
			}
			return;
		}
		Rect rect = gmeTableContentFCS.GetComponent<RectTransform>().rect;
		if (rect.height - gmeTableContentFCS.transform.localPosition.y <= 135f)
		{
			if (Lab3D.showModel == "小屏")
			{
				gmeTableContentFCS.transform.localPosition = new Vector3(0f, rect.height - 135f, 1f);
			}
			else if (Lab3D.showModel == "中屏" || Lab3D.showModel == "大屏")
			{
				gmeTableContentFCS.transform.localPosition = new Vector3(0f, rect.height - 135f, 0f);
			}
		}
	}

	public void RefreshYP(string sType)
	{
		// DestroyImmediate is required here: a deferred Destroy would not lower childCount, and
		// the loop would never end.
		while (gmeTableContentYP.transform.childCount > 0)
		{
			UnityEngine.Object.DestroyImmediate(gmeTableContentYP.transform.GetChild(0).gameObject);
		}
		for (int i = 0; i < chemContainer.yp.Count; i++)
		{
			GameObject gmeLine = Object.Instantiate(Resources.Load("PanelTableLineInRongQiSetting"), new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
			// The row name is the symbol, which DeleteYP and the selection lookup rely on.
			gmeLine.name = chemContainer.yp[i].symbol;
			gmeLine.transform.SetParent(gmeTableContentYP.transform);
			gmeLine.transform.localScale = new Vector3(1f, 1f, 1f);
			// Each row gets the working copy and this panel, so its script refers to the same data
			// these tables show.
			gmeLine.GetComponent<_PanelTableLineInRongQiSetting_S>().chemContainer = chemContainer;
			gmeLine.GetComponent<_PanelTableLineInRongQiSetting_S>().gmeRongQiSetting = base.gameObject;
			GameObject gmeName = Lab3D.GetChildGameObjectStartsWith(gmeLine, "CHILD_YP_Name");
			GameObject gmeSearchSymbol = Lab3D.GetChildGameObjectStartsWith(gmeLine, "CHILD_YP_SearchSymbol");
			GameObject gmeRemark = Lab3D.GetChildGameObjectStartsWith(gmeLine, "CHILD_YP_Remark");
			GameObject gmeM = Lab3D.GetChildGameObjectStartsWith(gmeLine, "CHILD_YP_M");
			GameObject gmeValue = Lab3D.GetChildGameObjectStartsWith(gmeLine, "CHILD_YP_Value");
			GameObject gmeMol = Lab3D.GetChildGameObjectStartsWith(gmeLine, "CHILD_YP_mol");
			gmeName.GetComponent<Text>().text = chemContainer.yp[i].name;
			// Symbols carry a state suffix in brackets that is stripped for display, cut where the
			// kernel cuts; a symbol with no bracket is shown whole.
			gmeSearchSymbol.GetComponent<Text>().text = ChemCommon.NormalSymbol_To_UpDownSymbol(ChemKernel.yp_chem_sign(chemContainer.yp[i].symbol));
			// The first character of wutai picks the remark label. Any other leading character
			// leaves the prefab's text in place.
			if (chemContainer.yp[i].wutai.StartsWith("0"))
			{
				gmeRemark.GetComponent<Text>().text = "强酸";
			}
			else if (chemContainer.yp[i].wutai.StartsWith("1"))
			{
				gmeRemark.GetComponent<Text>().text = "弱酸";
			}
			else if (chemContainer.yp[i].wutai.StartsWith("2"))
			{
				gmeRemark.GetComponent<Text>().text = "强碱";
			}
			else if (chemContainer.yp[i].wutai.StartsWith("3"))
			{
				gmeRemark.GetComponent<Text>().text = "弱碱";
			}
			else if (chemContainer.yp[i].wutai.StartsWith("4"))
			{
				gmeRemark.GetComponent<Text>().text = "有机物";
			}
			else if (chemContainer.yp[i].wutai.StartsWith("8"))
			{
				gmeRemark.GetComponent<Text>().text = "盐";
			}
			else if (chemContainer.yp[i].wutai.StartsWith("9"))
			{
				gmeRemark.GetComponent<Text>().text = "中性物";
			}
			gmeM.GetComponent<Text>().text = chemContainer.yp[i].fenziliang.ToString();
			// Mass and moles are formatted with Lab3D.strNumberRule in editable fields.
			gmeValue.GetComponent<InputField>().text = chemContainer.yp_zhiliang[i].ToString(Lab3D.strNumberRule);
			gmeMol.GetComponent<InputField>().text = chemContainer.yp_mol[i].ToString(Lab3D.strNumberRule);
			// After an add ("添加") the last row, the new substance, is selected and highlighted. In
			// every other case the first row is.
			if ((i == 0 && sType != "添加") || (i == chemContainer.yp.Count - 1 && sType == "添加"))
			{
				currentLineYP = gmeLine;
				Lab3D.GetChildGameObjectStartsWith(gmeLine, "Transferring0").GetComponent<Image>().color = Lab3D.colorOrangeHighLight;
				Lab3D.GetChildGameObjectStartsWith(gmeLine, "Transferring1").GetComponent<Image>().color = Lab3D.colorOrangeHighLight;
				Lab3D.GetChildGameObjectStartsWith(gmeLine, "Transferring2").GetComponent<Image>().color = Lab3D.colorOrangeHighLight;
				Lab3D.GetChildGameObjectStartsWith(gmeLine, "Color").GetComponent<Image>().color = Lab3D.colorOrangeHighLight;
				gmeValue.GetComponent<Image>().color = Lab3D.colorOrangeHighLight;
				gmeMol.GetComponent<Image>().color = Lab3D.colorOrangeHighLight;
			}
		}
		// The content is resized to 19 units per row and scrolled back to the top.
		gmeTableContentYP.GetComponent<RectTransform>().sizeDelta = new Vector2(465f, 19f * (float)chemContainer.yp.Count);
		if (Lab3D.showModel == "小屏")
		{
			gmeTableContentYP.transform.localPosition = new Vector3(0f, 0f, 1f);
		}
		else if (Lab3D.showModel == "中屏" || Lab3D.showModel == "大屏")
		{
			gmeTableContentYP.transform.localPosition = new Vector3(0f, 0f, 0f);
		}
		// Kept for the mouse-wheel step in Update.
		iRowCountYP = chemContainer.yp.Count;
		// After an add, the table scrolls to the bottom if the rows overflow the 135-unit view.
		// With 9 rows, y becomes 171 - 135 = 36.
		if (sType == "添加" && 19f * (float)chemContainer.yp.Count > 135f)
		{
			if (Lab3D.showModel == "小屏")
			{
				gmeTableContentYP.transform.localPosition = new Vector3(0f, 19f * (float)chemContainer.yp.Count - 135f, 1f);
			}
			else if (Lab3D.showModel == "中屏" || Lab3D.showModel == "大屏")
			{
				gmeTableContentYP.transform.localPosition = new Vector3(0f, 19f * (float)chemContainer.yp.Count - 135f, 0f);
			}
		}
	}

	public void RefreshFCS(string sType)
	{
		while (gmeTableContentFCS.transform.childCount > 0)
		{
			UnityEngine.Object.DestroyImmediate(gmeTableContentFCS.transform.GetChild(0).gameObject);
		}
		for (int i = 0; i < chemContainer.fcs.Count; i++)
		{
			GameObject gmeLine = Object.Instantiate(Resources.Load("PanelTableLineFCSInRongQiSetting"), new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
			gmeLine.name = chemContainer.fcs[i].name;
			gmeLine.transform.SetParent(gmeTableContentFCS.transform);
			gmeLine.transform.localScale = new Vector3(1f, 1f, 1f);
			gmeLine.GetComponent<_PanelTableLineFCSInRongQiSetting_S>().chemContainer = chemContainer;
			gmeLine.GetComponent<_PanelTableLineFCSInRongQiSetting_S>().gmeRongQiSetting = base.gameObject;
			GameObject gmeButton = Lab3D.GetChildGameObjectStartsWith(gmeLine, "Button");
			// Style 2 swaps in the JianTou sprite. Otherwise the prefab's own sprite is kept.
			if (ChemCommon.FcsStyle == 2)
			{
				gmeButton.GetComponent<Image>().sprite = JianTou;
			}
			GameObject gmeState = Lab3D.GetChildGameObjectStartsWith(gmeLine, "CHILD_FCS_State");
			GameObject gmeConditions = Lab3D.GetChildGameObjectStartsWith(gmeLine, "CHILD_FCS_Conditions");
			GameObject gmeFanyingliu = Lab3D.GetChildGameObjectStartsWith(gmeLine, "CHILD_FCS_Fanyingliu");
			GameObject gmeBalanced = Lab3D.GetChildGameObjectStartsWith(gmeLine, "CHILD_FCS_Balanced");
			GameObject gmeHeat = Lab3D.GetChildGameObjectStartsWith(gmeLine, "CHILD_FCS_Heat");
			string equation = "";
			bool hasGasReactant = false;
			bool hasSolidReactant = false;
			// Builds the equation text. A coefficient of 1 is omitted, each species is converted
			// for display, and "+ " separates terms. One reactant X followed by product 2Y gives
			// "X  = 2Y ".
			for (int j = 0; j < chemContainer.fcs[i].reactantCount; j++)
			{
				if (chemContainer.fcs[i].strReactant[j].EndsWith("(气)"))
				{
					hasGasReactant = true;
				}
				if (chemContainer.fcs[i].strReactant[j].EndsWith("(固)") || chemContainer.fcs[i].strReactant[j].EndsWith("(沉淀)"))
				{
					hasSolidReactant = true;
				}
				if (chemContainer.fcs[i].iReactant[j] != 1)
				{
					equation += chemContainer.fcs[i].iReactant[j];
				}
				equation += ChemCommon.NormalSymbol_To_UpDownSymbol(ChemKernel.yp_chem_sign(chemContainer.fcs[i].strReactant[j]));
				equation += " ";
				if (j < chemContainer.fcs[i].reactantCount - 1)
				{
					equation += "+ ";
				}
			}
			// The left side always ends with " = ", which the layout step below searches for.
			equation += " = ";
			for (int k = 0; k < chemContainer.fcs[i].productCount; k++)
			{
				if (chemContainer.fcs[i].iProduct[k] != 1)
				{
					equation += chemContainer.fcs[i].iProduct[k];
				}
				equation += ChemCommon.NormalSymbol_To_UpDownSymbol(ChemKernel.yp_chem_sign(chemContainer.fcs[i].strProduct[k]));
				// A gas product gets ↑ only when no reactant is a gas. A solid or precipitate
				// product gets ↓ only when no reactant is a solid or precipitate.
				if (!hasGasReactant && chemContainer.fcs[i].strProduct[k].EndsWith("(气)"))
				{
					equation += "↑";
				}
				if (!hasSolidReactant && (chemContainer.fcs[i].strProduct[k].EndsWith("(固)") || chemContainer.fcs[i].strProduct[k].EndsWith("(沉淀)")))
				{
					equation += "↓";
				}
				equation += " ";
				if (k < chemContainer.fcs[i].productCount - 1)
				{
					equation += "+ ";
				}
			}
			// The label is measured twice, once up to "=" and once for the whole single-line
			// equation. The button is shifted left of the label's x by half the full width minus
			// the width up to "=". For example, 200 and 80 give an offset of 20.
			int equalsIndex = equation.IndexOf("= ");
			string leftSide = equation.Substring(0, equalsIndex);
			gmeState.GetComponent<Text>().text = leftSide + "=";
			float equalsOffset = gmeState.GetComponent<Text>().preferredWidth;
			gmeState.GetComponent<Text>().text = equation;
			equalsOffset = gmeState.GetComponent<Text>().preferredWidth / 2f - equalsOffset;
			gmeButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(gmeState.GetComponent<RectTransform>().anchoredPosition.x - equalsOffset, gmeState.GetComponent<RectTransform>().anchoredPosition.y);
			// The line break is inserted only after measuring, so reactants and products end up on
			// two lines.
			equation = equation.Replace("= ", "=\n");
			gmeState.GetComponent<Text>().text = equation;
			string strCondition = chemContainer.fcs[i].strCondition;
			// Longer formulas are replaced before the short ones. If "H2" ran first, "H2SO4" would
			// become "H₂SO4" and its "4" would keep no subscript.
			strCondition = strCondition.Replace("MnO2", "MnO₂");
			strCondition = strCondition.Replace("H2SO4", "H₂SO₄");
			strCondition = strCondition.Replace("Al2O3", "Al₂O₃");
			strCondition = strCondition.Replace("V2O5", "V₂O₅");
			strCondition = strCondition.Replace("Fe2O3", "Fe₂O₃");
			strCondition = strCondition.Replace("CO2", "CO₂");
			strCondition = strCondition.Replace("Cl2", "Cl₂");
			strCondition = strCondition.Replace("NH3", "NH₃");
			strCondition = strCondition.Replace("N2", "N₂");
			strCondition = strCondition.Replace("H2", "H₂");
			strCondition = strCondition.Replace("O2", "O₂");
			gmeConditions.GetComponent<InputField>().text = strCondition;
			// Speed, balance and heat are formatted with Lab3D.strNumberRule.
			gmeFanyingliu.GetComponent<InputField>().text = chemContainer.fcs[i].fSpeed.ToString(Lab3D.strNumberRule);
			gmeBalanced.GetComponent<InputField>().text = chemContainer.fcs[i].fBalance.ToString(Lab3D.strNumberRule);
			gmeHeat.GetComponent<InputField>().text = chemContainer.fcs[i].fHeat.ToString(Lab3D.strNumberRule);
			// Same selection rule as RefreshYP: the last row after an add, the first row
			// otherwise.
			if ((i == 0 && sType != "添加") || (i == chemContainer.fcs.Count - 1 && sType == "添加"))
			{
				currentLineFCS = gmeLine;
				Lab3D.GetChildGameObjectStartsWith(gmeLine, "Transferring0").GetComponent<Image>().color = Lab3D.colorOrangeHighLight;
				gmeConditions.GetComponent<Image>().color = Lab3D.colorOrangeHighLight;
				gmeFanyingliu.GetComponent<Image>().color = Lab3D.colorOrangeHighLight;
				gmeBalanced.GetComponent<Image>().color = Lab3D.colorOrangeHighLight;
				gmeHeat.GetComponent<Image>().color = Lab3D.colorOrangeHighLight;
			}
		}
		gmeTableContentFCS.GetComponent<RectTransform>().sizeDelta = new Vector2(467.1f, 19f * (float)chemContainer.fcs.Count);
		if (Lab3D.showModel == "小屏")
		{
			gmeTableContentFCS.transform.localPosition = new Vector3(0f, 0f, 1f);
		}
		else if (Lab3D.showModel == "中屏" || Lab3D.showModel == "大屏")
		{
			gmeTableContentFCS.transform.localPosition = new Vector3(0f, 0f, 0f);
		}
		// Sizing, wheel step and scroll-to-bottom after an add follow RefreshYP, with a width of
		// 467.1.
		iRowCountFCS = chemContainer.fcs.Count;
		if (sType == "添加" && 19f * (float)chemContainer.fcs.Count > 135f)
		{
			if (Lab3D.showModel == "小屏")
			{
				gmeTableContentFCS.transform.localPosition = new Vector3(0f, 19f * (float)chemContainer.fcs.Count - 135f, 1f);
			}
			else if (Lab3D.showModel == "中屏" || Lab3D.showModel == "大屏")
			{
				gmeTableContentFCS.transform.localPosition = new Vector3(0f, 19f * (float)chemContainer.fcs.Count - 135f, 0f);
			}
		}
	}

	public void OnScrollbarH_FCS_Change()
	{
	}

	/// <summary>
	/// The add-chemical panel that AddYP opens calls this after each add; the new substance is
	/// already in the working copy.
	/// </summary>
	public void OnAddChemComed(string sTable)
	{
		// Passing "添加" selects the last row and scrolls to the bottom, so the new substance is
		// shown.
		RefreshYP("添加");
	}

	/// <summary>
	/// The add-reaction panel that AddFCS opens calls this after each add.
	/// </summary>
	public void SetThisPanelUIRemainingItems(string sState)
	{
		// Passing "添加" selects the newest reaction and scrolls it into view.
		RefreshFCS("添加");
	}
}
