/*
 * Shows the reactions in a chemical container as a table of formula rows, each with a condition
 * label and an arrow image. Awake clears the table's sample children and caches the panel's
 * RectTransforms. When the last selected lab object is a LabObjectChem, Awake also puts its name
 * in the title and creates an empty ChemContainer. Start loads the localized condition words and
 * draws once by calling Update directly. Outside SceneFCSMain, each Update draws the rows from the
 * container and then copies the lab object's container into it, so each frame shows the data
 * copied in the frame before.
 */
#pragma warning disable
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class _PanelChemContainerFCS_S : MonoBehaviour
{
    /// <summary>
    /// This field, RTPanelForControlScroll and RTScrollViewTableBody are resized together in
    /// Update, always to a multiple of the 19.5-unit row height.
    /// </summary>
    private RectTransform RTPanelForControlTable;
	private RectTransform RTPanelForControlScroll;
    private RectTransform RTTableContent;
    private RectTransform RTScrollViewTableBody;
    private RectTransform RTPanelTable;
    private GameObject gmeTableContent;
    private GameObject gmePanelTable;
    private LabObjectChem labObj;
    private Text titleText;
    private ChemContainer chemContainer;

    /// <summary>
    /// Number of reactions with canBeShow set, recounted at the start of every Update.
    /// </summary>
    private int FCSCount;
    /// <summary>
    /// Number of row objects kept after the last Update; it starts at 0, so the first pass creates
    /// every row.
    /// </summary>
    private int FCSRowCount;
    /// <summary>
    /// Set to 7 in Start; past this count the panels stop growing and only the content height
    /// follows the row count.
    /// </summary>
    private int FCSCountLimit;

    private Sprite JianTou;

    /// <summary>
    /// These are filled in Start. String.Replace throws ArgumentException on an empty old value, so
    /// strWD, strND, strGW, strDJ and strFD must be non-empty once a row with a condition is drawn.
    /// </summary>
    private string strH2OFD;
    private string strQGZS;
    private string strJQR;
    private string strGW;
    private string strDJ;
    private string strFD;
    private string strDR;
    private string strWD;
    private string strND;
    private string strQT;

    // Use this for initialization
    void Awake()
    {
        // Destroy is deferred to the end of the frame, so these children are still counted during
        // this frame, which is why rows are later addressed from the end.
        gmeTableContent = Lab3D.GetChildGameObjectStartsWith(gameObject, "TableContent");
        for (int i = 0; i < gmeTableContent.transform.childCount; i++)
        {
            Destroy(gmeTableContent.transform.GetChild(i).gameObject);
        }
        gmePanelTable = Lab3D.GetChildGameObjectStartsWith(gameObject, "PanelTable");


        JianTou = Resources.Load("Image/JianTou", typeof(Sprite)) as Sprite;

        RTPanelTable = gmePanelTable.GetComponent<RectTransform>();
        RTPanelForControlTable = Lab3D.GetChildGameObjectStartsWith(gameObject, "ScrollView").GetComponent<RectTransform>();
        RTPanelForControlScroll = Lab3D.GetChildGameObjectStartsWith(gameObject, "Scroll").GetComponent<RectTransform>();
        RTTableContent = Lab3D.GetChildGameObjectStartsWith(gameObject, "TableContent").GetComponent<RectTransform>();
        RTScrollViewTableBody = Lab3D.GetChildGameObjectStartsWith(gameObject, "ScrollView_TableBody").GetComponent<RectTransform>();

        titleText = Lab3D.GetChildGameObjectStartsWith(gameObject, "Text_Title").GetComponent<Text>();

        // labObj is null when no object matches or the match is not a LabObjectChem; chemContainer
        // then stays null and Update returns at once.
        labObj = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName) as LabObjectChem;
        if (labObj != null)
        {
            titleText.text = labObj.showName;
            chemContainer = new ChemContainer();
        }
    }

    // Use this for initialization
    void Start()
    {
        transform.localEulerAngles = Vector3.zero;
        FCSCountLimit = 7;
        strH2OFD = Lab3D.languagesDic["fd_h2o"];
        strQGZS = Lab3D.languagesDic["fd_qgzs"];
        strJQR = Lab3D.languagesDic["jqr"];
        strGW = Lab3D.languagesDic["fd_gw"];
        strDJ = Lab3D.languagesDic["fd_dj"];
        strFD = Lab3D.languagesDic["fd_fd"];
        strDR = Lab3D.languagesDic["fd_dr"];
        strWD = Lab3D.languagesDic["fd_wd"];
        strND = Lab3D.languagesDic["fd_nd"];
        strQT = Lab3D.languagesDic["fd_qt"];
        // Drawing here fills the table in the same frame the panel starts, before the first
        // container copy at the end of Update.
        Update();
    }

    // Update is called once per frame
    void Update()
    {
        if (chemContainer == null)
            return;

        string strExp;
        FCSCount = 0;
        for (int i = 0; i < chemContainer.fcs.Count; i++)
        {
            if (chemContainer.fcs[i].canBeShow)
            {
                FCSCount++;
            }
        }

        //自动销毁表格行
        if (FCSCount > FCSCountLimit)
        {
            int iTurnOverCount = FCSCount - chemContainer.fcs.Count;
            for (int i = 0; i < iTurnOverCount; i++)
            {
                Destroy(gmeTableContent.transform.GetChild(i).gameObject);
            }

            //固定行大小
            RTPanelForControlTable.sizeDelta = new Vector2(314, 19.5f * FCSCountLimit);
            // With the line above, the table, body and scroll bar are capped at 7 × 19.5 = 136.5
            // units high; the widths 314, 326 and 12 stay fixed.
            RTScrollViewTableBody.sizeDelta = new Vector2(326, 19.5f * FCSCountLimit);
            RTPanelForControlScroll.sizeDelta = new Vector2(12, 19.5f * FCSCountLimit);
        }
        else
        {
            // Heights follow the visible count, for example 3 rows give 58.5 units and no rows
            // give 0.
            RTPanelForControlTable.sizeDelta = new Vector2(314, 19.5f * FCSCount);
            RTScrollViewTableBody.sizeDelta = new Vector2(326, 19.5f * FCSCount);
            RTPanelForControlScroll.sizeDelta = new Vector2(12, 19.5f * FCSCount);

            if (FCSCount == 0)
            {
                // With no visible reaction, the first child shows the empty-table message: the
                // prefab's sample row until it is gone, then the one row the table keeps for it.
                GameObject gmeObj = gmeTableContent.transform.GetChild(0).gameObject;
                Lab3D.GetChildGameObjectStartsWith(gmeObj, "Text").GetComponent<Text>().text = Lab3D.languagesDic["LookText_5"];
            }
        }
        RTPanelTable.sizeDelta = RTScrollViewTableBody.sizeDelta;
        // The content always takes the full height, for example 10 rows give 195 units inside a
        // 136.5-unit view, which leaves the rest to scroll.
        RTTableContent.sizeDelta = new Vector2(310, 19.5f * FCSCount);

        //表格加载
        // As in the substance viewer, row objects are reused: only the difference between the old
        // and new row counts is destroyed or created. Rows destroyed this frame (the prefab's
        // sample row, rows no longer needed) stay at the front until the frame ends, so the rows
        // are filled from the first one that stays. An empty table keeps one row for its message.
        int iRowCount = Mathf.Max(FCSCount, 1);
        // Surplus rows are taken from the front, for example 5 old rows and 2 needed destroy
        // children 0, 1 and 2.
        for (int i = iRowCount; i < FCSRowCount; i++)
            Destroy(gmeTableContent.transform.GetChild(i - iRowCount).gameObject);
        for (int i = FCSRowCount; i < iRowCount; i++)
        {
            GameObject gmeRow = Instantiate(Resources.Load("Prefab/_RowPanel"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            // SetParent keeps the world transform by default, so the scale is reset to 1 after the
            // row is moved under the table.
            gmeRow.transform.SetParent(gmeTableContent.transform);
            gmeRow.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        FCSRowCount = iRowCount;
        int rowIndex = 0;

        for (int i = 0; i < chemContainer.fcs.Count; i++)
        {
            GameObject gmeObj;

            if (chemContainer.fcs[i].canBeShow)
            {
                // This picks the last FCSCount children; for example, with 3 visible rows and 5
                // children (2 of them destroyed this frame), rows go to children 2, 3 and 4.
                gmeObj = gmeTableContent.transform.GetChild(gmeTableContent.transform.childCount - FCSCount + rowIndex++).gameObject;
                gmeObj.name = chemContainer.fcs[i].name;
                

                Text text = Lab3D.GetChildGameObjectStartsWith(gmeObj, "Text").GetComponent<Text>();

                Image img = Lab3D.GetChildGameObjectStartsWith(gmeObj, "Sixue").GetComponent<Image>();

                Text text1 = Lab3D.GetChildGameObjectStartsWith(gmeObj, "Text1").GetComponent<Text>();

                string str = "";

                strExp = chemContainer.fcs[i].strCondition;

                bool bPlusMark = false;
                bool bLastMol = false;

                //反应物及生成物
                for (int j = 0; j < chemContainer.fcs[i].reactantCount; j++)
                {
                    // Entries ending in "g/mol" add nothing to the reactant side.
                    if (chemContainer.fcs[i].strReactant[j].EndsWith("g/mol"))
                    {
                        continue;
                    }

                    if (j < chemContainer.fcs[i].reactantCount - 1)
                    {
                        // Each name is cut where the kernel cuts (from its last state bracket on; a
                        // name without one is shown whole). Only the last reactant has no trailing space.
                        str += chemContainer.fcs[i].strReactant[j] == "H2" ? ChemCommon.NormalSymbol_To_UpDownSymbol("H2") : ChemCommon.NormalSymbol_To_UpDownSymbol(ChemKernel.yp_chem_sign(chemContainer.fcs[i].strReactant[j])) + " ";
                    }
                    else
                    {
                        str += chemContainer.fcs[i].strReactant[j] == "H2" ? ChemCommon.NormalSymbol_To_UpDownSymbol("H2") : ChemCommon.NormalSymbol_To_UpDownSymbol(ChemKernel.yp_chem_sign(chemContainer.fcs[i].strReactant[j]));
                    }

                    // A "%" entry sets bPlusMark, so any later "g" entry loses its coefficient. A
                    // "g" entry with no "%" before it sets bLastMol, which makes the product side
                    // add ", " separators.
                    if (chemContainer.fcs[i].strReactant[j].EndsWith("%"))
                    {
                        bPlusMark = true;
                    }
                    else if (chemContainer.fcs[i].strReactant[j].EndsWith("g"))
                    {
                        if (bPlusMark)
                        {
                            continue;
                        }
                        bLastMol = true;
                    }

                    // A coefficient of 1 is left out and any other is appended after the name and
                    // its space. For example, X with 2 followed by a last entry Y with 1 gives X,
                    // a space, 2 and then Y.
                    if (chemContainer.fcs[i].iReactant[j] == 1)
                    {
                        continue;
                    }
                    str += chemContainer.fcs[i].iReactant[j];
                }
                str += "→ ";

                // The length is measured before the temperature and concentration words are
                // removed. Conditions of 6 to 8 characters get font size 5, longer ones get 4, and
                // those of 2 to 5 characters keep the label's current size.
                if (strExp.Length > 1)
                {
                    if (strExp.Length >= 6 && strExp.Length <= 8)
                    {
                        text1.fontSize = 5;
                    }
                    else if (strExp.Length > 8)
                    {
                        text1.fontSize = 4;
                    }

                    strExp = strExp.Replace(strWD, "");
                    strExp = strExp.Replace(strND, "");
                }


                for (int j = 0; j < chemContainer.fcs[i].productCount; j++)
                {
                    // A "g/mol" product shows nothing but the ", " separator when bLastMol is set.
                    if (chemContainer.fcs[i].strProduct[j].EndsWith("g/mol"))
                    {
                        if (bLastMol)
                        {
                            str += ", ";
                        }
                        continue;
                    }

                    if (j < chemContainer.fcs[i].productCount - 1)
                    {
                        // Product names are cut as reactants are.
                        str += ChemCommon.NormalSymbol_To_UpDownSymbol(ChemKernel.yp_chem_sign(chemContainer.fcs[i].strProduct[j])) + " ";
                    }
                    else
                    {
                        str += ChemCommon.NormalSymbol_To_UpDownSymbol(ChemKernel.yp_chem_sign(chemContainer.fcs[i].strProduct[j]));
                    }

                    // Products ending in "g" take no coefficient and get ", " after them when
                    // bLastMol is set.
                    if (chemContainer.fcs[i].strProduct[j].EndsWith("g"))
                    {
                        if (bLastMol)
                        {
                            str += ", ";
                        }
                        continue;
                    }
                    else if (chemContainer.fcs[i].strProduct[j].EndsWith("m2/g"))
                    {
                        continue;
                    }
                    if (chemContainer.fcs[i].iProduct[j] == 1)
                    {
                        continue;
                    }
                    str += chemContainer.fcs[i].iProduct[j];
                }

                text.text = str;
                str = "";

                //加热符号双箭头开关
                if (strExp.Length < 1)
                {
                    strExp = strExp.Replace("/", "");
                    img.GetComponent<Graphic>().color = Color.gray;
                    img.GetComponent<Shadow>().enabled = false;
                }
                else
                {
                    img.GetComponent<Graphic>().color = Color.black;
                }

                // These replacements run in order, so a strGW word becomes strQGZS. Because the
                // strFD replacements come after the strDJ ones, a strDJ word first becomes strFD
                // and ends as strDR.
                strExp = strExp.Replace(strGW, strQGZS);

                strExp = strExp.Replace(strGW, strJQR);

                strExp = strExp.Replace(strGW, "");

                strExp = strExp.Replace(strDJ, strFD);

                strExp = strExp.Replace(strDJ, strH2OFD);

                strExp = strExp.Replace(strDJ, "");

                strExp = strExp.Replace(strFD, strDR);

                strExp = strExp.Replace(strFD, strQGZS);

                strExp = strExp.Replace(strFD, "");


                text1.text = strExp;

                // Centres the arrow image over the "→". The reactant part plus "([Δ]" is measured
                // at size 12 and subtracted from half the full formula width. For example, a width
                // of 200 and a prefix of 60 move the image 40 units left of the text's x position.
                // The label then gets its condition text and font size back.
                int iFontSize = text1.fontSize;
                float halfA = text.preferredWidth;
                int iIndex = text.text.IndexOf("→ ");
                string str2 = text.text.Substring(0, iIndex);
                text1.text = str2 + "([Δ]";
                text1.fontSize = 12;
                float size = 0;
                size = text1.preferredWidth;
                text1.text = strExp;
                text1.fontSize = iFontSize;
                size = halfA / 2 - size;
                // The x position is relative to the formula text and the y position is taken from
                // the condition label, so the arrow sits on the label's line.
                img.GetComponent<RectTransform>().anchoredPosition = new Vector2(text.GetComponent<RectTransform>().anchoredPosition.x - size, text1.GetComponent<RectTransform>().anchoredPosition.y);
            }
        }

        // The copy comes after drawing, so rows drawn from the copied data appear on the next
        // frame; the page switch is hidden in this mode.
        if (Lab3D.currentSceneName != "SceneFCSMain")
        {
            if (labObj == null)
            {
                return;
            }
            if (chemContainer == null)
                return;
            chemContainer.Copy(labObj.chemContainer);
            Lab3D.GetChildGameObjectStartsWith(gmePanelTable, "PageSwitch").SetActive(false);
        }
        else
        {
            // In SceneFCSMain nothing is copied. FcsStyle 2 shows the page switch, and any other
            // style resets the table panel's rotation instead.
            if (ChemCommon.FcsStyle == 2)
            {
                Lab3D.GetChildGameObjectStartsWith(gmePanelTable, "PageSwitch").SetActive(true);
            }
            else
            {
                gmePanelTable.transform.localEulerAngles = Vector3.zero;
            }
        }
    }
}
