/*
 * Lists the reagents in ChemCommon.all_yp as rows in a scrolling table and adds an amount of one
 * of them to the chemical container of the selected lab object. Awake finds the child panels and
 * the target container. Start, the search handlers and OnDropDownChange rebuild the rows through
 * RefreshYP, which filters by search text, category label and physical state, and also shows or
 * hides the amount-entry panels. Update scrolls the table with the mouse wheel and hides rows
 * outside the visible band. Each Add method reads an amount, works out moles, mass and volume from
 * it, merges them into the container, refreshes the container and notifies gmeParent.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class _PanelAddChemical_S : MonoBehaviour
{
    /// <summary>
    /// Parent of the generated row objects; RefreshYP fills it, and OnVScrollbarChanged reads its
    /// anchored y to decide which rows to show.
    /// </summary>
    GameObject gmeTableContent;

    public GameObject gmeScrollVertical;

    /// <summary>
    /// Row whose name (the full symbol, including the part from the last '#') and "text" child
    /// (unit) every Add method reads; nothing in this class assigns it.
    /// </summary>
    public GameObject currentLine;

    public GameObject gmePanelAddChemical;

    public GameObject gmeTextToAdd;

    public GameObject gmeDropDown;

    public GameObject gmeLabelDropdown;

    /// <summary>
    /// The five amount-entry panels below are shown, hidden and moved by RefreshYP; Awake
    /// overwrites any values assigned in the Inspector.
    /// </summary>
    public GameObject gmePanelZhiLiangAdd;
    public GameObject gmePanelMolAdd;
    public GameObject gmePanelTiJiAdd;
    public GameObject gmePanelZhiLiangFenShuAdd;
    public GameObject gmePanelMolNongDuAdd;

    public GameObject gmeTextForSearch;

    /// <summary>
    /// Text to match in RefreshYP. An empty string matches every entry, because IndexOf("") returns
    /// 0, so the first refresh lists everything that passes the other filters.
    /// </summary>
    string strSearch = "";
    int iSearchType = 0; //0 SearchYP 1 SearchSymbol 

    public GameObject gmeParent;

    /// <summary>
    /// Container that the Add methods write into. Awake replaces it only when the selected lab
    /// object is a LabObjectChem.
    /// </summary>
    public ChemContainer tmpChemContainer;

    /// <summary>
    /// Gate the "溶质", "液体" and "气体" categories in RefreshYP. Only Awake (when the selected object's
    /// name starts with "液体") and the "溶液" branch of RefreshYP change them.
    /// </summary>
    bool isSolidEnable = false;
    bool isLiquidEnable = false;
    bool isGasEnabled = false;

    /// <summary>
    /// Runs before Start, so the panels and the container are resolved before the first RefreshYP
    /// uses them.
    /// </summary>
    void Awake()
    {
        gameObject.name = "添加试剂";

        // Transform.Find returns null for a missing path, and the .gameObject access would then
        // throw, so the prefab must contain panel_scroll_vertical/table_content.
        gmeTableContent = gameObject.transform.Find("panel_scroll_vertical/table_content").gameObject;

        gmeTextToAdd = Lab3D.GetChildGameObjectStartsWith(gameObject, "InputFieldZhiLiang");

        gmePanelZhiLiangAdd = Lab3D.GetChildGameObjectStartsWith(gameObject, "PanelZhiLiangAdd");
        gmePanelMolAdd = Lab3D.GetChildGameObjectStartsWith(gameObject, "PanelMolAdd");
        gmePanelTiJiAdd = Lab3D.GetChildGameObjectStartsWith(gameObject, "PanelTiJiAdd");
        gmePanelZhiLiangFenShuAdd = Lab3D.GetChildGameObjectStartsWith(gameObject, "PanelZhiLiangFenShuAdd");
        gmePanelMolNongDuAdd = Lab3D.GetChildGameObjectStartsWith(gameObject, "PanelMolNongDuAdd");

        // The as-cast gives null for any object that is not a LabObjectChem, so in that case the
        // container and the liquid flag keep their defaults.
        LabObject labObject = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName) as LabObjectChem;
        if (labObject != null)
        {
            tmpChemContainer = (Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName) as LabObjectChem).chemContainer;

            // The liquid category is enabled only when the selected object's name starts with
            // "液体"; otherwise the "液体" label lists nothing.
            if (labObject.name.StartsWith("液体"))
            {
                isLiquidEnable = true;
            }
        }
    }

    // Use this for initialization
    void Start()
    {

        // Builds the first table with an empty search string, so no entry is filtered out by name
        // or symbol.
        RefreshYP();
    }

    // Update is called once per frame
    void Update()
    {

        // Each wheel notch moves the scrollbar by one row's share of its range; with iRowCount 20,
        // one notch changes value by 0.05.
        float dd = Input.GetAxis("Mouse ScrollWheel");
        if (dd > 0)
        {
            gmeScrollVertical.GetComponent<Scrollbar>().value += 1.0f / iRowCount;
        }
        else if (dd < 0)
        {
            gmeScrollVertical.GetComponent<Scrollbar>().value -= 1.0f / iRowCount;
        }
        // Runs every frame; it does real work only when the table content has actually moved.
        OnVScrollbarChanged();

    }


    /// <summary>
    /// Name search: takes the search box text and filters rows by reagent name (iSearchType 0).
    /// </summary>
    public void OnSearchMoHu()
    {
        strSearch = gmeTextForSearch.GetComponent<Text>().text;

        // Strips the literal text "Enter" from the input before matching.
        strSearch = strSearch.Replace("Enter", "");

        if (strSearch == "")
        {
            return;
        }
        else
        {
            //如果选了 分类 
            //自动取消 分类 选择

            iSearchType = 0;

            // While a category other than index 11 is selected, the search switches the dropdown
            // to 11 and returns without refreshing here. The Dropdown value setter raises
            // onValueChanged, so the rebuild is left to that change.
            if (gmeDropDown.GetComponent<Dropdown>().value != 11)
            {

                gmeDropDown.GetComponent<Dropdown>().value = 11;
                return;
            }

            RefreshYP();
        }
    }



    //当在搜索栏按下 Enter 键
    public void OnSearchEndEdit()
    {
        // Bound to end-of-edit. It searches only when the edit ended with Return or keypad Enter,
        // not when focus was simply lost.
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {

            OnSearch();
        }
    }

    /// <summary>
    /// Symbol search: the same flow as OnSearchMoHu but with iSearchType 1, so RefreshYP matches
    /// the symbol part before its last '#'.
    /// </summary>
    public void OnSearch()
    {
        strSearch = gmeTextForSearch.GetComponent<Text>().text;

        strSearch = strSearch.Replace("Enter", "");

        if (strSearch == "")
        {
            return;
        }
        else
        {
            //如果选了 分类 
            //自动取消 分类 选择

            iSearchType = 1;

            if (gmeDropDown.GetComponent<Dropdown>().value != 11)
            {

                gmeDropDown.GetComponent<Dropdown>().value = 11;
                return;
            }

            RefreshYP();

        }
    }

    /// <summary>
    /// Shows only the rows that lie in a band about 176 units high, relative to the content offset
    /// y. With y = 0, row n sits at 19.5 - 19.5n, so rows 1 to 8 (0 down to -136.5) are active and
    /// row 9 (-156) is hidden.
    /// </summary>
    void OnVScrollbarChanged()
    {
        float y = gmeTableContent.GetComponent<RectTransform>().anchoredPosition.y;

        // topTableContent caches the last offset handled, so the child loop runs only after a
        // change larger than 0.001. RefreshYP sets it to -10 to force a recheck.
        if (Mathf.Abs(y - topTableContent) > 0.001)
        {
            topTableContent = y;

            for (int i = 0; i < gmeTableContent.transform.childCount; i++)
            {
                GameObject goLine = gmeTableContent.transform.GetChild(i).gameObject;


                if ((goLine.GetComponent<RectTransform>().anchoredPosition.y > 40 - y) || (goLine.GetComponent<RectTransform>().anchoredPosition.y < -136.5f - y))
                {
                    goLine.SetActive(false);
                }
                else
                {
                    goLine.SetActive(true);
                }
            }
        }
    }


    public void OnMoved()
    {
    }

    /// <summary>
    /// Sets the shared Lab3D.isMouseCtrlButton flag, which every Add method also sets before doing
    /// its work.
    /// </summary>
    public void NoMove()
    {
        Lab3D.isMouseCtrlButton = true;
    }

    /// <summary>
    /// Number of rows RefreshYP created in its last pass. It sets row spacing and content height,
    /// and the wheel step in Update divides by it.
    /// </summary>
    int iRowCount;
    float topTableContent = 0;

    /// <summary>
    /// Rebuilds the reagent table. Each all_yp entry is tested in turn against rank, search text,
    /// category label and physical state. Surviving entries get a row, and the row's unit text
    /// decides which amount panels are shown. The panels are shared by all rows, so their final
    /// state is set by the last entry that reaches those branches.
    /// </summary>
    public void RefreshYP()
    {
        GameObject goTable = gameObject.transform.GetChild(0).gameObject;

        // Old rows are destroyed only when the name of the first grandchild of this panel differs
        // from the category label. Otherwise the new rows are added after the existing ones.
        // Children are removed from last to first so the indices stay valid while destroying.
        if (goTable.transform.GetChild(0).gameObject.name != gmeLabelDropdown.GetComponent<Text>().text)
        {
            for (int i = gmeTableContent.transform.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(gmeTableContent.transform.GetChild(i).gameObject);
            }
        }

        iRowCount = 0;
        for (int i = 0; i < ChemCommon.all_yp.Count; i++)
        {
            // Entries with iDengJi -1 are never listed.
            if (ChemCommon.all_yp[i].iDengJi == -1)
            {
                continue;
            }
            // Case-insensitive substring match, on name for type 0 and on the symbol before its
            // last '#' for type 1. A symbol without '#' makes LastIndexOf return -1 and Substring
            // throw, so every symbol must contain one.
            if (
                ((iSearchType == 0) && (ChemCommon.all_yp[i].name.ToUpper().IndexOf(strSearch.ToUpper()) == -1))
                || ((iSearchType == 1) && (ChemCommon.all_yp[i].symbol.Substring(0, ChemCommon.all_yp[i].symbol.LastIndexOf("#")).ToUpper().IndexOf(strSearch.ToUpper()) == -1))
                )
            {
                continue;
            }

            // The dropdown label's current text is the category. Labels other than the four
            // handled here pass this stage unfiltered.
            string fenlei = gmeLabelDropdown.GetComponent<Text>().text;

            if (fenlei == ("液体"))
            {
                if (ChemCommon.all_yp[i].strFenLei != "液体")
                {
                    continue;
                }
                if (!isLiquidEnable)
                {
                    continue;
                }
            }
            else if (fenlei == ("溶液"))
            {
                if (ChemCommon.all_yp[i].strFenLei != "液体")
                {
                    continue;
                }


                // Choosing "溶液" turns the liquid flag on and the solute flag off. Both stay that
                // way for later refreshes and for the "溶质" and "液体" checks.
                isSolidEnable = false;
                isLiquidEnable = true;

            }
            else if (fenlei == ("气体"))
            {
                if (ChemCommon.all_yp[i].strFenLei != "气体")
                {
                    continue;
                }
                if (!isGasEnabled)
                {
                    continue;
                }
            }
            else if (fenlei == ("溶质"))
            {
                if (ChemCommon.all_yp[i].strFenLei != "溶质")
                {
                    continue;
                }
                if (!isSolidEnable)
                {
                    continue;
                }
            }

            // The physical-state branch drops combinations that do not fit the category. For
            // example, a "固体" entry is never listed under "气体", and a plain "膏体" or "颗粒" entry is
            // listed only under "液体". An empty state is always skipped.
            if (ChemCommon.all_yp[i].wutai == "固体")
            {
                if (fenlei == ("气体"))
                {
                    continue;
                }
                // Moves the mole panel to y = -256 whenever a solid or liquid entry is processed.
                gmePanelMolAdd.GetComponent<RectTransform>().anchoredPosition = new UnityEngine.Vector2(0, -256);
            }
            else if (ChemCommon.all_yp[i].wutai == "液体")
            {
                if (fenlei == ("气体"))
                {
                    continue;
                }
                if (fenlei == "液体")
                {
                    gmePanelMolAdd.SetActive(true);
                    gmePanelZhiLiangFenShuAdd.SetActive(false);
                }
                gmePanelMolAdd.GetComponent<RectTransform>().anchoredPosition = new UnityEngine.Vector2(0, -256);
            }
            else if (ChemCommon.all_yp[i].wutai == "气体")
            {
                if (fenlei == ("溶液"))
                {
                    continue;
                }
                if (fenlei == ("液体"))
                {
                    gmePanelMolAdd.SetActive(true);
                    gmePanelMolNongDuAdd.SetActive(false);
                    gmePanelZhiLiangFenShuAdd.SetActive(false);
                }
            }
            else if (ChemCommon.all_yp[i].wutai == "膏体")
            {
                if (fenlei != "液体")
                {
                    continue;
                }
            }
            else if (ChemCommon.all_yp[i].wutai.StartsWith("膏体"))
            {
                if (fenlei == ("溶液"))
                {
                    continue;
                }
                if (fenlei == ("液体"))
                {
                    gmePanelMolAdd.SetActive(true);
                }

            }
            else if (ChemCommon.all_yp[i].wutai == "颗粒")
            {
                if (fenlei != "液体")
                {
                    continue;
                }
            }
            else if (ChemCommon.all_yp[i].wutai == "")
            {
                continue;
            }

            // Counted before the position is computed, so the first row gets y = 19.5 - 19.5 = 0,
            // the second -19.5, and so on downward.
            iRowCount++;

            // Loads the "row column" prefab from a Resources folder. The cast gives null if that
            // asset is not a GameObject.
            GameObject row = Instantiate(Resources.Load("row column", typeof(GameObject))) as GameObject;
            row.transform.SetParent(gmeTableContent.transform);
            // Scale is reset after reparenting so the row keeps unit scale inside the table.
            row.transform.localScale = new Vector3(1, 1, 1);

            row.GetComponent<RectTransform>().anchoredPosition = new UnityEngine.Vector2(0, 19.5f - iRowCount * 19.5f);


            Text infoText = row.transform.GetChild(0).gameObject.GetComponent<Text>();
            // Shows the symbol before its last '#', formatted with
            // ChemCommon.NormalSymbol_To_UpDownSymbol.
            infoText.text = ChemCommon.NormalSymbol_To_UpDownSymbol(ChemCommon.all_yp[i].symbol.Substring(0, ChemCommon.all_yp[i].symbol.LastIndexOf("#")));

            // The row keeps the full symbol as its name; the Add methods later read it from
            // currentLine.name to look the reagent up.
            row.name = ChemCommon.all_yp[i].symbol;


            // Second category check after the row exists. "液体" and "溶液" need a liquid entry with
            // the liquid flag set; every other label needs a "溶质" entry.
            if ((fenlei != "气体") && ((fenlei == ("液体")) || (fenlei == ("溶液"))))
            {
                if (ChemCommon.all_yp[i].strFenLei != "液体")
                {
                    continue;
                }
                else
                {
                    if (!isLiquidEnable)
                    {
                        continue;
                    }
                }
            }
            else
            {
                if (ChemCommon.all_yp[i].strFenLei != "溶质")
                {
                    continue;
                }
            }

            // Column 4 shows the molecular weight value fenziliang.
            row.transform.GetChild(4).gameObject.GetComponent<Text>().text = ChemCommon.all_yp[i].fenziliang.ToString();

            if ((fenlei == "气体") && (ChemCommon.all_yp[i].wutai == "固体"))
            {
                continue;
            }
            if (((fenlei == "气体") && (ChemCommon.all_yp[i].wutai == "液体")) || ((fenlei == "气体") && (ChemCommon.all_yp[i].wutai == "膏体")) || ((fenlei == "气体") && (ChemCommon.all_yp[i].wutai.StartsWith("膏体"))))
            {
                continue;
            }
            // Column 5 holds the row's unit text. This method never writes it, so its value is
            // whatever the prefab carries, and the chain below branches on it.
            GameObject gmeText = row.transform.GetChild(5).gameObject;

            if (fenlei == ("液体"))
            {
                gmePanelZhiLiangAdd.SetActive(true);
            }
            else if (fenlei == ("溶液"))
            {
            }
            else
            {
                gmePanelZhiLiangAdd.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -218);
            }
            // For each unit, the category decides which of the shared panels stay visible and
            // where some of them are placed (y -218 or -294).
            if (gmeText.GetComponent<Text>().text == "Mol/L(M)")
            {
                if (fenlei == ("液体"))
                {
                }
                else if (fenlei == ("溶液"))
                {
                    gmePanelMolNongDuAdd.SetActive(false);
                    gmePanelZhiLiangFenShuAdd.SetActive(false);
                }
                else
                {
                    gmePanelTiJiAdd.SetActive(false);
                }
            }
            else if (gmeText.GetComponent<Text>().text == "克(g)")
            {
                if (fenlei == ("液体"))
                {
                    gmePanelMolAdd.SetActive(true);
                    gmePanelZhiLiangFenShuAdd.SetActive(false);
                    gmePanelTiJiAdd.SetActive(false);
                }
                else if (fenlei == ("溶液"))
                {
                    gmePanelMolNongDuAdd.SetActive(false);
                    gmePanelZhiLiangFenShuAdd.SetActive(false);
                }
                else
                {
                    gmePanelMolAdd.SetActive(false);
                    gmePanelTiJiAdd.SetActive(false);
                }
            }
            else if (gmeText.GetComponent<Text>().text == "%(m/m)")
            {
                if (fenlei == ("液体"))
                {
                }
                else if (fenlei == ("溶液"))
                {
                }
                else
                {
                    gmePanelZhiLiangAdd.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -218);
                    gmePanelTiJiAdd.SetActive(true);
                    gmePanelMolAdd.SetActive(false);
                }
            }
            else if ((gmeText.GetComponent<Text>().text == "%(V/V)") || (gmeText.GetComponent<Text>().text == "%(m/m)"))
            {
                if (fenlei == ("液体"))
                {
                }
                else if (fenlei == ("溶液"))
                {
                }
                else
                {
                    gmePanelTiJiAdd.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -218);
                    gmePanelTiJiAdd.SetActive(true);
                    gmePanelMolAdd.SetActive(false);
                    gmePanelTiJiAdd.SetActive(false);
                }
            }
            else if ((gmeText.GetComponent<Text>().text == "渗(Sol)"))
            {
                if (fenlei == ("液体"))
                {
                    if (ChemCommon.all_yp[i].wutai == "液体")
                    {
                        gmePanelZhiLiangAdd.SetActive(false);
                        gmePanelZhiLiangFenShuAdd.SetActive(true);
                        gmePanelTiJiAdd.SetActive(false);
                    }
                    else
                    {
                        gmePanelZhiLiangAdd.SetActive(true);
                        gmePanelZhiLiangFenShuAdd.SetActive(false);
                        gmePanelTiJiAdd.SetActive(false);
                    }
                }
                else
                if (fenlei == ("溶液"))
                {
                    gmePanelMolNongDuAdd.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -294);
                    gmePanelMolNongDuAdd.SetActive(true);
                    gmePanelMolAdd.SetActive(false);
                }
                else
                {
                    gmePanelTiJiAdd.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -294);
                    // For "渗(Sol)" rows outside "液体" and "溶液", the volume panel is shown only for
                    // entries ranked eDengjiFourLevel.ChongZhuanYong.
                    if (ChemCommon.all_yp[i].iDengJi == (int)eDengjiFourLevel.ChongZhuanYong)
                    {
                        gmePanelTiJiAdd.SetActive(true);
                    }
                    else
                    {
                        gmePanelTiJiAdd.SetActive(false);
                    }
                }
            }
            else if (gmeText.GetComponent<Text>().text == "g/L")
            {
                if (fenlei == ("液体"))
                {
                }
                else if (fenlei != ("溶液"))
                {
                    if (((ChemCommon.all_yp[i].strFenLei == "液体") && (ChemCommon.all_yp[i].wutai == "溶质")) || ((ChemCommon.all_yp[i].strFenLei == "溶液") && (ChemCommon.all_yp[i].wutai == "溶质")))
                    {
                        gmePanelZhiLiangAdd.SetActive(true);
                        gmePanelMolAdd.SetActive(false);
                        gmePanelZhiLiangFenShuAdd.SetActive(false);
                    }
                    else
                    {
                        gmePanelMolAdd.SetActive(false);
                    }
                }
                else
                {
                    gmePanelMolAdd.SetActive(false);
                }
            }
            else
            {
                gmePanelZhiLiangAdd.SetActive(true);
            }
        }

        // Content height fits the rows exactly: 30 rows give 585 units at a fixed width of 336.
        gmeTableContent.GetComponent<RectTransform>().sizeDelta = new UnityEngine.Vector2(336, 19.5f * iRowCount);

        // Resets the scrollbar to value 1 after every rebuild.
        gmeScrollVertical.GetComponent<Scrollbar>().value = 1;

        // -10 is unlikely to equal the real offset, so the next Update reruns the row visibility
        // pass over the new rows.
        topTableContent = -10;

    }

    /// <summary>
    /// Handler for the category dropdown; any change rebuilds the table with the current search
    /// string and type.
    /// </summary>
    public void OnDropDownChange()
    {
        RefreshYP();
    }

    /// <summary>
    /// Adds by volume. It accepts only rows whose unit is "L" or "mol" and ignores all others. For
    /// "L" it uses mass = volume × midu and moles = mass / fenziliang. For "mol" it uses moles =
    /// volume / 22400 and mass = moles × fenziliang.
    /// </summary>
    public void AddTiJi()
    {
        Lab3D.isMouseCtrlButton = true;
        GameObject goInputField = Lab3D.GetChildGameObjectStartsWith(gameObject, "TextTianJiaTiJi");
        string symbol = currentLine.name;
        GameObject goText = Lab3D.GetChildGameObjectStartsWith(currentLine, "text");
        string strUnit = goText.GetComponent<Text>().text;
        if ((strUnit != "L") && (strUnit != "mol"))
        {
            return;
        }

        int index = ChemCommon.allyp_symbol_to_index(symbol);
        if (index == -1)
        {
            // An unknown symbol shows a message box and changes nothing.
            Lab3D.ShowMessageBox("提示", symbol + "：试剂不存在！", MessageBoxButton.OK, null);
            return;
        }

        float f = 0;
        float d = 0;
        float mol = 0;
        if (!float.TryParse(goInputField.GetComponent<Text>().text, out f))
        {
            InputField inputField = Lab3D.GetChildGameObjectByName(gameObject, "InputFieldTianJiaTiJi").GetComponent<InputField>();
            // Passing the InputField lets the message box refer back to the field that held the
            // text that failed to parse.
            Lab3D.ShowMessageBox("提示", "请输入数字！", MessageBoxButton.OK, inputField);
            return;
        }

        if (strUnit == "mol")
        {
            // Example: f = 224 gives mol = 0.01, and with fenziliang 44 this gives d = 0.44.
            mol = f / 22400.0f;
            d = mol * ChemCommon.all_yp[index].fenziliang;
        }
        else
        {
            // Example: f = 10, midu 1.2 and fenziliang 60 give d = 12 and mol = 0.2.
            d = f * ChemCommon.all_yp[index].midu;
            mol = d / ChemCommon.all_yp[index].fenziliang;
        }

        // If the reagent is already in the container, the amounts are added to its slot. Otherwise
        // it is appended to yp, and the three parallel arrays are written at index yp.Count - 1.
        // They are assigned by index rather than appended, so they must already extend that far.
        int i = ChemCommon.ypname_to_index_in_ChemContainer(tmpChemContainer, symbol);
        if (i != -1)
        {
            tmpChemContainer.yp_mol[i] += mol;
            tmpChemContainer.yp_zhiliang[i] += d;
            tmpChemContainer.yp_tiji[i] += f;
        }
        else
        {
            // The container holds at most 300 distinct reagents; at that limit the add is refused
            // with a message.
            if (tmpChemContainer.yp.Count >= 300)
            {
                Lab3D.ShowMessageBox("提示", "试剂瓶空间已满!!!", MessageBoxButton.OK, null);
                return;
            }
            tmpChemContainer.yp.Add(ChemCommon.all_yp[index]);
            tmpChemContainer.yp_mol[tmpChemContainer.yp.Count - 1] = mol;
            tmpChemContainer.yp_zhiliang[tmpChemContainer.yp.Count - 1] = d;
            tmpChemContainer.yp_tiji[tmpChemContainer.yp.Count - 1] = f;
        }
        // Marks the container for reaction re-evaluation before LabRongQi.UpdateChemContainer,
        // then tells the parent that a chemical was added.
        tmpChemContainer.isAutoFanYingNeedUpdate = true;
        LabRongQi.UpdateChemContainer(tmpChemContainer, 0);
        SendMessageToParent();
    }

    /// <summary>
    /// Adds by mass. Accepts units "L", "克(g)", "%(V/V)" and "mol". Moles = mass / fenziliang, and
    /// volume = moles × 22400 for "mol" rows or mass / midu for the others. Example: 18 with
    /// fenziliang 18 gives 1 mol, so volume is 22400 for a "mol" row.
    /// </summary>
    public void AddZhiLiang()
    {
        Lab3D.isMouseCtrlButton = true;
        GameObject goInputField = Lab3D.GetChildGameObjectStartsWith(gameObject, "TextTianJiaZhiLiang");
        string symbol = currentLine.name;
        GameObject goText = Lab3D.GetChildGameObjectStartsWith(currentLine, "text");
        string strUnit = goText.GetComponent<Text>().text;
        if ((strUnit != "L") && (strUnit != "克(g)") && (strUnit != "%(V/V)") && (strUnit != "mol"))
        {
            return;
        }

        string strPostfix = "";
        // Passes an empty postfix to the symbol lookup, and the container lookup below passes the
        // same empty postfix.
        int index = ChemCommon.allyp_symbol_to_index(symbol, strPostfix);
        if (index == -1)
        {
            Lab3D.ShowMessageBox("提示", symbol + "：试剂不存在！", MessageBoxButton.OK, null);
            return;
        }

        float f = 0;
        float d = 0;
        float mol = 0;
        if (!float.TryParse(goInputField.GetComponent<Text>().text, out d))
        {
            InputField inputField = Lab3D.GetChildGameObjectByName(gameObject, "InputFieldTianJiaZhiLiang").GetComponent<InputField>();
            Lab3D.ShowMessageBox("提示", "请输入数字！", MessageBoxButton.OK, inputField);
            return;
        }

        mol = d / ChemCommon.all_yp[index].fenziliang;
        if (strUnit == "mol")
        {
            f = mol * 22400.0f;
        }
        else
        {
            f = d / ChemCommon.all_yp[index].midu;
        }
        (Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName) as LabObjectChem).labRongQi.isNeedInitSolid = true;

        int i = ChemCommon.ypname_to_index_in_ChemContainer(tmpChemContainer, symbol, strPostfix);
        if (i != -1)
        {
            tmpChemContainer.yp_mol[i] += mol;
            tmpChemContainer.yp_zhiliang[i] += d;
            tmpChemContainer.yp_tiji[i] += f;
        }
        else
        {
            if (tmpChemContainer.yp.Count >= 300)
            {
                Lab3D.ShowMessageBox("提示", "试剂瓶空间已满!!!", MessageBoxButton.OK, null);
                return;
            }
            tmpChemContainer.yp.Add(ChemCommon.all_yp[index]);
            tmpChemContainer.yp_mol[tmpChemContainer.yp.Count - 1] = mol;
            tmpChemContainer.yp_zhiliang[tmpChemContainer.yp.Count - 1] = d;
            tmpChemContainer.yp_tiji[tmpChemContainer.yp.Count - 1] = f;
        }
        tmpChemContainer.isAutoFanYingNeedUpdate = true;
        LabRongQi.UpdateChemContainer(tmpChemContainer, 0);
        SendMessageToParent();
    }

    /// <summary>
    /// Adds by moles, with the same unit check as AddZhiLiang. Mass = moles × fenziliang. Volume =
    /// moles × 22400 for "mol" rows, or mass / midu for the others. Example: 0.5 mol, fenziliang 40
    /// and midu 2 give mass 20 and volume 10.
    /// </summary>
    public void AddMol()
    {
        Lab3D.isMouseCtrlButton = true;
        GameObject goInputField = Lab3D.GetChildGameObjectStartsWith(gameObject, "TextTianJiaMol");
        string symbol = currentLine.name;
        GameObject goText = Lab3D.GetChildGameObjectStartsWith(currentLine, "text");
        string strUnit = goText.GetComponent<Text>().text;
        if ((strUnit != "L") && (strUnit != "克(g)") && (strUnit != "%(V/V)") && (strUnit != "mol"))
        {
            return;
        }

        int index = ChemCommon.allyp_symbol_to_index(symbol);
        if (index == -1)
        {
            Lab3D.ShowMessageBox("提示", symbol + "：试剂不存在！", MessageBoxButton.OK, null);
            return;
        }

        float mol = 0;
        float d = 0;
        float f = 0;
        if (!float.TryParse(goInputField.GetComponent<Text>().text, out mol))
        {
            InputField inputField = Lab3D.GetChildGameObjectByName(gameObject, "InputFieldTianJiaMol").GetComponent<InputField>();
            Lab3D.ShowMessageBox("提示", "请输入数字！", MessageBoxButton.OK, inputField);
            return;
        }

        d = mol * ChemCommon.all_yp[index].fenziliang;
        if (strUnit == "mol")
        {
            f = mol * 22400.0f;
        }
        else
        {
            f = d / ChemCommon.all_yp[index].midu;
        }

        int i = ChemCommon.ypname_to_index_in_ChemContainer(tmpChemContainer, symbol);
        if (i != -1)
        {
            tmpChemContainer.yp_mol[i] += mol;
            tmpChemContainer.yp_zhiliang[i] += d;
            tmpChemContainer.yp_tiji[i] += f;
        }
        else
        {
            if (tmpChemContainer.yp.Count >= 300)
            {
                Lab3D.ShowMessageBox("提示", "试剂瓶空间已满!!!", MessageBoxButton.OK, null);
                return;
            }
            tmpChemContainer.yp.Add(ChemCommon.all_yp[index]);
            tmpChemContainer.yp_mol[tmpChemContainer.yp.Count - 1] = mol;
            tmpChemContainer.yp_zhiliang[tmpChemContainer.yp.Count - 1] = d;
            tmpChemContainer.yp_tiji[tmpChemContainer.yp.Count - 1] = f;
        }
        tmpChemContainer.isAutoFanYingNeedUpdate = true;
        LabRongQi.UpdateChemContainer(tmpChemContainer, 0);
        SendMessageToParent();
    }

    /// <summary>
    /// Adds a solution given its total mass and a solute mass percentage. The water share goes in
    /// as ChemCommon.yp_shui and the rest as the row's reagent. Only "渗(Sol)" rows are accepted.
    /// </summary>
    public void AddRongYeZLFS()
    {
        Lab3D.isMouseCtrlButton = true;
        GameObject goInputFieldFS = Lab3D.GetChildGameObjectStartsWith(gameObject, "TextTianJiaChongZhuanYongFenShu");
        GameObject goInputField = Lab3D.GetChildGameObjectStartsWith(gameObject, "TextTianJiaRongYeZhiLiang");
        string symbol = currentLine.name;
        if (Lab3D.GetChildGameObjectStartsWith(currentLine, "text").GetComponent<Text>().text != "渗(Sol)")
        {
            return;
        }

        int index = ChemCommon.allyp_symbol_to_index(symbol);
        if (index == -1)
        {
            Lab3D.ShowMessageBox("提示", symbol + "：试剂不存在！", MessageBoxButton.OK, null);
            return;
        }

        float f = 0;
        float d = 0;
        float mol = 0;
        float bh = 0;
        float zhiliang_spare = 0;
        float mol_spare = 0;
        float tiji_spare = 0;
        if (!float.TryParse(goInputFieldFS.GetComponent<Text>().text, out bh))
        {
            InputField inputFieldFS = Lab3D.GetChildGameObjectByName(gameObject, "InputFieldTianJiaChongZhuanYongFenShu").GetComponent<InputField>();
            Lab3D.ShowMessageBox("提示", "请输入数字！", MessageBoxButton.OK, inputFieldFS);
            return;
        }
        // The percentage must lie in [0, 100). 100 or more, or a negative value, gets the same
        // "enter a number" message as unparsable text.
        if ((bh >= 100) || (bh < 0))
        {
            InputField inputFieldFS = Lab3D.GetChildGameObjectByName(gameObject, "InputFieldTianJiaChongZhuanYongFenShu").GetComponent<InputField>();
            Lab3D.ShowMessageBox("提示", "请输入数字！", MessageBoxButton.OK, inputFieldFS);
            return;
        }
        if (!float.TryParse(goInputField.GetComponent<Text>().text, out f))
        {
            InputField inputField = Lab3D.GetChildGameObjectByName(gameObject, "InputFieldTianJiaRongYeZhiLiang").GetComponent<InputField>();
            Lab3D.ShowMessageBox("提示", "请输入数字！", MessageBoxButton.OK, inputField);
            return;
        }

        // Example: f = 200 and bh = 10 give 180 of water, converted to moles and volume with the
        // water entry's own fenziliang and midu.
        zhiliang_spare = f * (1 - bh / 100.0f);
        mol_spare = zhiliang_spare / ChemCommon.yp_shui.fenziliang;
        tiji_spare = zhiliang_spare / ChemCommon.yp_shui.midu;

        // Water is merged into the container first, using the same existing-slot or append rule
        // and the 300-entry limit as the solute.
        int i = ChemCommon.ypname_to_index_in_ChemContainer(tmpChemContainer, ChemCommon.yp_shui.symbol);
        if (i != -1)
        {
            tmpChemContainer.yp_mol[i] += mol_spare;
            tmpChemContainer.yp_zhiliang[i] += zhiliang_spare;
            tmpChemContainer.yp_tiji[i] += tiji_spare;
        }
        else
        {
            if (tmpChemContainer.yp.Count >= 300)
            {
                Lab3D.ShowMessageBox("提示", "试剂瓶空间已满!!!", MessageBoxButton.OK, null);
                return;
            }
            tmpChemContainer.yp.Add(ChemCommon.yp_shui);
            tmpChemContainer.yp_mol[tmpChemContainer.yp.Count - 1] = mol_spare;
            tmpChemContainer.yp_zhiliang[tmpChemContainer.yp.Count - 1] = zhiliang_spare;
            tmpChemContainer.yp_tiji[tmpChemContainer.yp.Count - 1] = tiji_spare;
        }
        tmpChemContainer.isAutoFanYingNeedUpdate = true;

        // The solute gets the remaining f × bh / 100 (20 in the example). Its volume is not
        // increased, and a new solute slot starts with volume 0, so the solution volume is carried
        // by the water.
        d = f * bh / 100.0f;
        mol = d / ChemCommon.all_yp[index].fenziliang;

        i = ChemCommon.ypname_to_index_in_ChemContainer(tmpChemContainer, symbol);
        if (i != -1)
        {
            tmpChemContainer.yp_mol[i] += mol;
            tmpChemContainer.yp_zhiliang[i] += d;
        }
        else
        {
            if (tmpChemContainer.yp.Count >= 300)
            {
                Lab3D.ShowMessageBox("提示", "试剂瓶空间已满!!!", MessageBoxButton.OK, null);
                return;
            }
            tmpChemContainer.yp.Add(ChemCommon.all_yp[index]);
            tmpChemContainer.yp_mol[tmpChemContainer.yp.Count - 1] = mol;
            tmpChemContainer.yp_zhiliang[tmpChemContainer.yp.Count - 1] = d;
            tmpChemContainer.yp_tiji[tmpChemContainer.yp.Count - 1] = 0;
        }
        tmpChemContainer.isAutoFanYingNeedUpdate = true;
        LabRongQi.UpdateChemContainer(tmpChemContainer, 0);
        SendMessageToParent();
    }

    /// <summary>
    /// Adds a solution given a molar concentration and a volume. The volume is stored as water, and
    /// the solute amount is worked out from both values. Only "渗(Sol)" rows are accepted, and
    /// unlike AddRongYeZLFS the concentration has no range check.
    /// </summary>
    public void AddRongYeMolND()
    {
        Lab3D.isMouseCtrlButton = true;
        GameObject goInputFieldND = Lab3D.GetChildGameObjectStartsWith(gameObject, "TextTianJiaMolND");
        GameObject goInputField = Lab3D.GetChildGameObjectStartsWith(gameObject, "TextTianJiaRongYeTiJi");
        string symbol = currentLine.name;
        if (Lab3D.GetChildGameObjectStartsWith(currentLine, "text").GetComponent<Text>().text != "渗(Sol)")
        {
            return;
        }

        int index = ChemCommon.allyp_symbol_to_index(symbol);
        if (index == -1)
        {
            Lab3D.ShowMessageBox("提示", symbol + "：试剂不存在！", MessageBoxButton.OK, null);
            return;
        }

        float d = 0;
        float mol = 0;
        float nd = 0;
        float zhiliang_spare = 0;
        float mol_spare = 0;
        float tiji = 0;
        if (!float.TryParse(goInputFieldND.GetComponent<Text>().text, out nd))
        {
            InputField inputFieldND = Lab3D.GetChildGameObjectByName(gameObject, "InputFieldTianJiaMolND").GetComponent<InputField>();
            Lab3D.ShowMessageBox("提示", "请输入数字！", MessageBoxButton.OK, inputFieldND);
            return;
        }
        if (!float.TryParse(goInputField.GetComponent<Text>().text, out tiji))
        {
            InputField inputField = Lab3D.GetChildGameObjectByName(gameObject, "InputFieldTianJiaRongYeTiJi").GetComponent<InputField>();
            Lab3D.ShowMessageBox("提示", "请输入数字！", MessageBoxButton.OK, inputField);
            return;
        }

        // Water mass is the volume times the water entry's midu, and water moles are that mass
        // over its fenziliang.
        zhiliang_spare = tiji * ChemCommon.yp_shui.midu;
        mol_spare = zhiliang_spare / ChemCommon.yp_shui.fenziliang;

        int i = ChemCommon.ypname_to_index_in_ChemContainer(tmpChemContainer, ChemCommon.yp_shui.symbol);
        if (i != -1)
        {
            tmpChemContainer.yp_mol[i] += mol_spare;
            tmpChemContainer.yp_zhiliang[i] += zhiliang_spare;
            tmpChemContainer.yp_tiji[i] += tiji;
        }
        else
        {
            if (tmpChemContainer.yp.Count >= 300)
            {
                Lab3D.ShowMessageBox("提示", "试剂瓶空间已满!!!", MessageBoxButton.OK, null);
                return;
            }
            tmpChemContainer.yp.Add(ChemCommon.yp_shui);
            tmpChemContainer.yp_mol[tmpChemContainer.yp.Count - 1] = mol_spare;
            tmpChemContainer.yp_zhiliang[tmpChemContainer.yp.Count - 1] = zhiliang_spare;
            tmpChemContainer.yp_tiji[tmpChemContainer.yp.Count - 1] = tiji;
        }
        tmpChemContainer.isAutoFanYingNeedUpdate = true;

        // The volume is divided by 1000 before multiplying by concentration. Example: tiji = 500
        // and nd = 0.2 give 0.1 mol, and mass is 0.1 × fenziliang.
        mol = tiji / 1000 * nd;
        d = mol * ChemCommon.all_yp[index].fenziliang;

        i = ChemCommon.ypname_to_index_in_ChemContainer(tmpChemContainer, symbol);
        if (i != -1)
        {
            tmpChemContainer.yp_mol[i] += mol;
            tmpChemContainer.yp_zhiliang[i] += d;
        }
        else
        {
            if (tmpChemContainer.yp.Count >= 300)
            {
                Lab3D.ShowMessageBox("提示", "试剂瓶空间已满!!!", MessageBoxButton.OK, null);
                return;
            }
            tmpChemContainer.yp.Add(ChemCommon.all_yp[index]);
            tmpChemContainer.yp_mol[tmpChemContainer.yp.Count - 1] = mol;
            tmpChemContainer.yp_zhiliang[tmpChemContainer.yp.Count - 1] = d;
            tmpChemContainer.yp_tiji[tmpChemContainer.yp.Count - 1] = 0;
        }
        tmpChemContainer.isAutoFanYingNeedUpdate = true;
        LabRongQi.UpdateChemContainer(tmpChemContainer, 0);
        SendMessageToParent();
    }

    /// <summary>
    /// Notifies gmeParent through Unity SendMessage, calling its OnAddChemComed with the string
    /// "ChemicalTable". Nothing is sent when no parent is set.
    /// </summary>
    public void SendMessageToParent()
    {
        if (gmeParent != null)
        {

            gmeParent.SendMessage("OnAddChemComed", "ChemicalTable");

        }
    }
}
