/*
 * Shows the YP entries of the chem container that belongs to the lab object last selected in Lab3D
 * as a table that scrolls, refreshed every frame. Awake finds the child UI parts by name prefix,
 * empties the table and resolves labObj. Update then copies that object's container, adds in the
 * entries of its sonLabObj container, sorts the entries by yp_mol from largest to smallest, and
 * keeps one ChemContainerYP row for each entry whose mol is above 1E-30. YPCount carries the row
 * count from one frame to the next, and the panel sizes are set from it, with at most YPCountLimit
 * rows visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class chm_gao_009_PanelChemContainerYP_S : MonoBehaviour
{
	private RectTransform RTPanelForControlTable;

	private RectTransform RTPanelForControlScroll;

	private RectTransform RTTableContent;

	private RectTransform RTScrollViewTableBody;

	private RectTransform RTPanelTable;

	private GameObject gmeTableContent;

	public GameObject gmeWenDuYaQiang;

	public GameObject gmePanelTableTitle;

	public GameObject gmePanelTable;

	public LabObjectChem labObj;

	private Text titleText;

	private Text textWenDu;

	private Text textYaQiang;

	private ChemContainer chemContainer;

	/// <summary>
	/// Number of rows made so far. Each frame it is compared with the new count of entries to
	/// decide how many rows to add or destroy.
	/// </summary>
	private int YPCount;

	/// <summary>
	/// Most rows shown before the table has to scroll. It is only set in Start, so it is zero
	/// during Awake.
	/// </summary>
	private int YPCountLimit;

	private void Awake()
	{
		RTPanelTable = gmePanelTable.GetComponent<RectTransform>();
		RTPanelForControlTable = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "m_UsingYP_Body").GetComponent<RectTransform>();
		RTPanelForControlScroll = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "m_UsingYP_Scroll").GetComponent<RectTransform>();
		RTTableContent = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "m_Table_Content").GetComponent<RectTransform>();
		RTScrollViewTableBody = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "m_Table_Body").GetComponent<RectTransform>();
		titleText = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "m_PanelChemContainerYT_STitle").GetComponent<Text>();
		textWenDu = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "m_TSTK_FLabelWendu").GetComponent<Text>();
		textYaQiang = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "m_TSTK_FLabelYaQiang").GetComponent<Text>();
		gmeTableContent = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "m_Table_Content");
		// Removes the rows already under the content object, so the table starts empty to match
		// YPCount, which starts at zero.
		for (int i = 0; i < gmeTableContent.transform.childCount; i++)
		{
			Object.Destroy(gmeTableContent.transform.GetChild(i).gameObject);
		}
		// If the selected object is not a LabObjectChem, labObj is null and chemContainer is never
		// created. Update then skips all data work and only sizes the panels for YPCount.
		labObj = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName) as LabObjectChem;
		if (!(labObj == null))
		{
			titleText.text = labObj.showName;
			chemContainer = new ChemContainer();
		}
	}

	private void Start()
	{
		YPCountLimit = 7;
		// Fills the table as soon as the row limit is known.
		Update();
	}

	private void Update()
	{
		if (labObj != null)
		{
			// The merge and sort below work on chemContainer, which is refilled from the object's
			// container each frame, so they always begin from current data.
			chemContainer.Copy(labObj.chemContainer);
			// With temperature and pressure hidden, the title, the table and both control panels
			// move to fixed positions higher up.
			if (!chemContainer.isShowWDAndQY)
			{
				gmeWenDuYaQiang.SetActive(value: false);
				gmePanelTableTitle.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -15.42f);
				gmePanelTable.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -39.52f);
				RTPanelForControlTable.anchoredPosition = new Vector2(0f, -15.42f);
				RTPanelForControlScroll.anchoredPosition = new Vector2(314f, -15.42f);
			}
			if (labObj.chemContainer.sonLabObj != null)
			{
				ChemContainer sonContainer = labObj.chemContainer.sonLabObj.chemContainer;
				for (int i = 0; i < sonContainer.yp.Count; i++)
				{
					// Son entries are matched by symbol. For a new symbol, the entry is appended
					// and its amounts go to the new last index. For a symbol already there, the
					// amounts are added: mol 1 in the parent plus 0.5 in the son gives 1.5.
					int index = chemContainer.GetYPIndex(sonContainer.yp[i].symbol);
					if (index == -1)
					{
						chemContainer.yp.Add(sonContainer.yp[i]);
						chemContainer.yp_zhiliang[chemContainer.yp.Count - 1] += sonContainer.yp_zhiliang[i];
						chemContainer.yp_tiji[chemContainer.yp.Count - 1] += sonContainer.yp_tiji[i];
						chemContainer.yp_mol[chemContainer.yp.Count - 1] += sonContainer.yp_mol[i];
					}
					else
					{
						chemContainer.yp_zhiliang[index] += sonContainer.yp_zhiliang[i];
						chemContainer.yp_tiji[index] += sonContainer.yp_tiji[i];
						chemContainer.yp_mol[index] += sonContainer.yp_mol[i];
					}
				}
			}
			// Bubble sort by yp_mol from largest to smallest. Every swap moves all ten parallel
			// lists together, so each index still describes one entry, and any new per-entry list
			// would need the same swap. For mol [0.1, 0.5, 0.3], the first pass gives [0.5, 0.3,
			// 0.1] and the second pass changes nothing.
			for (int pass = 0; pass < chemContainer.yp.Count - 1; pass++)
			{
				for (int k = 0; k < chemContainer.yp.Count - 1 - pass; k++)
				{
					if (chemContainer.yp_mol[k] < chemContainer.yp_mol[k + 1])
					{
						ChemYP tempYP = chemContainer.yp[k + 1];
						chemContainer.yp[k + 1] = chemContainer.yp[k];
						chemContainer.yp[k] = tempYP;
						float tempValue = chemContainer.yp_zhiliang[k + 1];
						chemContainer.yp_zhiliang[k + 1] = chemContainer.yp_zhiliang[k];
						chemContainer.yp_zhiliang[k] = tempValue;
						tempValue = chemContainer.yp_tiji[k + 1];
						chemContainer.yp_tiji[k + 1] = chemContainer.yp_tiji[k];
						chemContainer.yp_tiji[k] = tempValue;
						tempValue = chemContainer.yp_mol[k + 1];
						chemContainer.yp_mol[k + 1] = chemContainer.yp_mol[k];
						chemContainer.yp_mol[k] = tempValue;
						string tempText = chemContainer.yp_zhiliang_bl[k + 1];
						chemContainer.yp_zhiliang_bl[k + 1] = chemContainer.yp_zhiliang_bl[k];
						chemContainer.yp_zhiliang_bl[k] = tempText;
						tempText = chemContainer.yp_mol_bl[k + 1];
						chemContainer.yp_mol_bl[k + 1] = chemContainer.yp_mol_bl[k];
						chemContainer.yp_mol_bl[k] = tempText;
						int tempType = chemContainer.iType[k + 1];
						chemContainer.iType[k + 1] = chemContainer.iType[k];
						chemContainer.iType[k] = tempType;
						tempValue = chemContainer.chendian_mol[k + 1];
						chemContainer.chendian_mol[k + 1] = chemContainer.chendian_mol[k];
						chemContainer.chendian_mol[k] = tempValue;
						tempValue = chemContainer.chendian_mol_add[k + 1];
						chemContainer.chendian_mol_add[k + 1] = chemContainer.chendian_mol_add[k];
						chemContainer.chendian_mol_add[k] = tempValue;
						tempValue = chemContainer.chendian_mol_reduce[k + 1];
						chemContainer.chendian_mol_reduce[k + 1] = chemContainer.chendian_mol_reduce[k];
						chemContainer.chendian_mol_reduce[k] = tempValue;
					}
				}
			}
			titleText.text = labObj.showName + " YP";
			// Temperature is shown with a K suffix and fPa with a Pa suffix, both in the number
			// format from Lab3D.strNumberRule.
			textWenDu.text = "温度:" + chemContainer.wendu.ToString(Lab3D.strNumberRule) + " K";
			textYaQiang.text = "YaQiang:" + chemContainer.fPa.ToString(Lab3D.strNumberRule) + " Pa";
			int validCount = 0;
			for (int m = 0; m < chemContainer.yp.Count; m++)
			{
				// Entries with mol at or below 1E-30 get no row. The same test is used in the
				// filling loop below, so the rows and the entries shown stay in step.
				if (chemContainer.yp_mol[m] > 1E-30)
				{
					validCount++;
				}
			}
			if (validCount < YPCount)
			{
				int removeCount = YPCount - validCount;
				for (int o = 0; o < removeCount; o++)
				{
					// Surplus rows are taken from the front of the list. The rows that stay are
					// all rewritten below, so it does not matter which ones go.
					Object.Destroy(gmeTableContent.transform.GetChild(o).gameObject);
				}
			}
			else if (validCount > YPCount)
			{
				int addCount = validCount - YPCount;
				for (int r = 0; r < addCount; r++)
				{
					GameObject obj = Object.Instantiate(Resources.Load("ChemContainerYP"), new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
					// SetParent keeps the world pose, which can change the local scale, so the
					// scale is set back to 1.
					obj.transform.SetParent(gmeTableContent.transform);
					obj.transform.localScale = new Vector3(1f, 1f, 1f);
					if (Lab3D.showModel == "固体" || Lab3D.showModel == "稀溶液")
					{
						obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, 0f);
					}
				}
			}
			YPCount = validCount;
			int childIndex = 0;
			for (int t = 0; t < chemContainer.yp.Count; t++)
			{
				if (!(chemContainer.yp_mol[t] > 1E-30))
				{
					continue;
				}
				// childIndex only counts the entries that are shown. If the mol values are [2, 0,
				// 1], entry 2 fills row 1.
				GameObject row = gmeTableContent.transform.GetChild(childIndex).gameObject;
				childIndex++;
				Text textName = Lab3D.GetChildGameObjectStartsWith(row, "m_TAK_F9_FLabelName_Name").GetComponent<Text>();
				Text textSymbol = Lab3D.GetChildGameObjectStartsWith(row, "m_TAK_F9_FLabelName_Yizhong").GetComponent<Text>();
				Text textZhiliang = Lab3D.GetChildGameObjectStartsWith(row, "m_TAK_F9_FLabelName_Zhiliang").GetComponent<Text>();
				Text textMol = Lab3D.GetChildGameObjectStartsWith(row, "m_TAK_F9_FLabelName_Mol").GetComponent<Text>();
				string empty = "";
				// The first matching wutai prefix picks the suffix added to the name. A prefix
				// with no match leaves the name as it is.
				if (chemContainer.yp[t].wutai.StartsWith("c"))
				{
					empty = ".(c)";
				}
				else if (chemContainer.yp[t].wutai.StartsWith("l"))
				{
					empty = ".(l)";
				}
				else if (chemContainer.yp[t].wutai.StartsWith("a0"))
				{
					empty = ".(w)";
				}
				else if (chemContainer.yp[t].wutai.StartsWith("g"))
				{
					empty = ".(g)";
				}
				else if (chemContainer.yp[t].wutai.StartsWith("a1"))
				{
					empty = ".(h1)";
				}
				else if (chemContainer.yp[t].wutai.StartsWith("a2"))
				{
					empty = ".(h2)";
				}
				else if (chemContainer.yp[t].wutai.StartsWith("a3"))
				{
					empty = ".(h1)";
				}
				// Naming the row after the symbol makes each row's entry easy to identify in the
				// hierarchy.
				row.name = chemContainer.yp[t].symbol;
				textName.text = chemContainer.yp[t].name + empty;
				// Formula is the symbol cut where the kernel cuts, before its state part.
				textSymbol.text = ChemCommon.NormalSymbol_To_UpDownSymbol(ChemKernel.yp_chem_sign(chemContainer.yp[t].symbol));
				textZhiliang.text = chemContainer.yp_zhiliang[t].ToString(Lab3D.strNumberRule);
				textMol.text = chemContainer.yp_mol[t].ToString(Lab3D.strNumberRule);
			}
		}
		// Each row is 19.5 high and the header adds 23.3. With 3 rows, the panels are 81.8 high
		// and the body is 58.5. With 10 rows, they stop at the limit of 7, giving 159.8 and 136.5.
		if (YPCount > YPCountLimit)
		{
			RTPanelForControlTable.sizeDelta = new Vector2(314f, 23.3f + 19.5f * (float)YPCountLimit);
			RTPanelForControlScroll.sizeDelta = new Vector2(12f, 23.3f + 19.5f * (float)YPCountLimit);
			RTScrollViewTableBody.sizeDelta = new Vector2(326f, 19.5f * (float)YPCountLimit);
			RTPanelTable.sizeDelta = RTScrollViewTableBody.sizeDelta;
		}
		else
		{
			RTPanelForControlTable.sizeDelta = new Vector2(314f, 23.3f + 19.5f * (float)YPCount);
			RTPanelForControlScroll.sizeDelta = new Vector2(12f, 23.3f + 19.5f * (float)YPCount);
			RTScrollViewTableBody.sizeDelta = new Vector2(326f, 19.5f * (float)YPCount);
			RTPanelTable.sizeDelta = RTScrollViewTableBody.sizeDelta;
		}
		// The content height always uses the full YPCount. With 10 rows it is 195, taller than the
		// 136.5 body, and that difference is what lets the table scroll.
		RTTableContent.sizeDelta = new Vector2(310f, 19.5f * (float)YPCount);
	}
}
