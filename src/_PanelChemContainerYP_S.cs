/*
 * Shows, in a scrolling Unity UI table, the impurity entries (yp) of the chemistry lab object last
 * selected in Lab3D, one row each with name, formula, mass and amount of substance. Awake finds
 * the child UI parts, resolves the lab object and clears any rows left under TableContent. Start
 * writes the column headers and fills the table once. Each Update copies the lab object's
 * container, merges in its sonLabObj's entries by symbol, sorts them by amount in descending
 * order, adds or destroys row objects to match the visible count, fills the rows and resizes the
 * panels; YPCount carries the row count from one frame to the next.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// 化学物质的杂质表格
public class _PanelChemContainerYP_S : MonoBehaviour
{
    // 行中各列文本对象的名字
    private const string RowTextMingCheng = "RowTextMingCheng";
    /// <summary>
    /// These names are used in Update to look up the four Text children of every row instance.
    /// </summary>
    private const string RowTextHuaXueShi = "RowTextHuaXueShi";
    private const string RowTextZhiLiang = "RowTextZhiLiang";
    private const string RowTextWuZhiDeLiang = "RowTextWuZhiDeLiang";

    // 物态后缀的括号，也用于从符号中截取化学式
    private static readonly string WuTaiOpen = StringDecryptor.Decrypt(25760);
    /// <summary>
    /// Besides wrapping the translated state label, WuTaiOpen marks where the formula part of a
    /// symbol ends: the symbol is cut at its last occurrence.
    /// </summary>
    private static readonly string WuTaiClose = StringDecryptor.Decrypt(29126);

    // 物态前缀及其在语言字典中的键
    private const string WuTaiPrefix1 = "WuTaiPrefix1";
    private const string WuTaiPrefix2 = "WuTaiPrefix2";
    private const string WuTaiPrefix3 = "WuTaiPrefix3";
    private const string WuTaiPrefix4 = "WuTaiPrefix4";
    private const string WuTaiPrefix5 = "WuTaiPrefix5";
    private const string WuTaiPrefix6 = "WuTaiPrefix6";
    private const string WuTaiPrefix7 = "WuTaiPrefix7";
    private const string WuTaiKey1 = "WuTaiKey1";
    private const string WuTaiKey2 = "WuTaiKey2";
    private const string WuTaiKey3 = "WuTaiKey3";
    private const string WuTaiKey4 = "WuTaiKey4";
    private const string WuTaiKey5 = "WuTaiKey5";
    private const string WuTaiKey6 = "WuTaiKey6";

    // 标题、温度和压强的文本
    private const string TitleSeparator = "TitleSeparator";
    private const string LabelSeparator = "LabelSeparator";
    private const string KeyWenDu = "KeyWenDu";
    /// <summary>
    /// Standard .NET custom formats: "0.0" renders 25 as "25.0", and "0" rounds 101325.4 to
    /// "101325".
    /// </summary>
    private const string WenDuFormat = "0.0";
    private const string WenDuUnit = "WenDuUnit";
    private const string KeyYaQiang = "KeyYaQiang";
    private const string YaQiangFormat = "0";
    private const string YaQiangUnit = "YaQiangUnit";

    // 表格内容
    private RectTransform RTPanelForControlTable;
    // 滑动框
    private RectTransform RTPanelForControlScroll;
	// 滚动框中滚动条内容Content
	private RectTransform RTTableContent;
	// 滚动框中滚动条Body
	private RectTransform RTScrollViewTableBody;
	// 表格
	private RectTransform RTPanelTable;
    /// <summary>
    /// Same object as RTTableContent; rows are its children and are addressed by child index when
    /// filled.
    /// </summary>
    private GameObject gmeTableContent;

    /// <summary>
    /// These public references are read in Awake (gmePanelTable) and Update, so they must already
    /// be assigned when the component wakes.
    /// </summary>
    public GameObject  gmeWenDuYaQiang;
    public GameObject gmePanelTableTitle;
    public GameObject gmePanelTable;

    // 对应的化学物质实验类
    private LabObjectChem labObj;

    private Text titleText; // 标题
    private Text textWenDu;
    private Text textYaQiang;

    public Text textTitleMingCheng;
    public Text textTitleHuaXueShi;
    public Text textTitleZhiLiang;
    public Text textTitleWuZhiDeLiang;

    /// <summary>
    /// Working copy, created only when a lab object was found; every Update access to it sits
    /// behind the labObj null check.
    /// </summary>
    private ChemContainer chemContainer;
    // 统计表格的行数
    private int YPCount;
    // 显示表格的行数的限制
    private int YPCountLimit;

    //初始化
    void Awake()
    {
        // All four lookups search this panel's own children, so the panel prefab must contain
        // objects whose names start with these strings.
        RTPanelForControlTable = Lab3D.GetChildGameObjectStartsWith(gameObject, "PanelForControlTable").GetComponent<RectTransform>();
        RTPanelForControlScroll = Lab3D.GetChildGameObjectStartsWith(gameObject, "PanelForControlScroll").GetComponent<RectTransform>();
        RTTableContent = Lab3D.GetChildGameObjectStartsWith(gameObject, "TableContent").GetComponent<RectTransform>();
        RTScrollViewTableBody = Lab3D.GetChildGameObjectStartsWith(gameObject, "ScrollBody").GetComponent<RectTransform>();

        RTPanelTable = gmePanelTable.GetComponent<RectTransform>();
        gmeTableContent = Lab3D.GetChildGameObjectStartsWith(gameObject, "TableContent");

        titleText = Lab3D.GetChildGameObjectStartsWith(gameObject, "TextTitle").GetComponent<Text>();
        textWenDu = Lab3D.GetChildGameObjectStartsWith(gameObject, "TextWenDu").GetComponent<Text>();
        textYaQiang = Lab3D.GetChildGameObjectStartsWith(gameObject, "TextYaQiang").GetComponent<Text>();



        // The "as" cast yields null when the selected object is not a LabObjectChem; then
        // chemContainer stays null, Update skips all table work and the table is sized for zero
        // rows.
        labObj = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName) as LabObjectChem;



        if (labObj != null)
        {
            titleText.text = labObj.showName;
            chemContainer = new ChemContainer();
        }

        // Destroy is deferred to the end of the frame, so childCount does not shrink during the
        // loop and the forward index reaches every child; this leaves the table empty to match
        // YPCount starting at 0.
        for (int i = 0; i < gmeTableContent.transform.childCount; i++)
        {
            Destroy(gmeTableContent.transform.GetChild(i).gameObject);
        }

    }

    //在第一次执行Update()方法之前被调用
    void Start()
    {
        // At most 7 rows are shown at full height; beyond that the body stops growing and the
        // content scrolls.
        YPCountLimit = 7;
        textTitleMingCheng.text = Lab3D.languagesDic["化学名称"];
        textTitleHuaXueShi.text = Lab3D.languagesDic["化学式"];
        textTitleZhiLiang.text = Lab3D.languagesDic["质量"] + "(g)";
        textTitleWuZhiDeLiang.text = Lab3D.languagesDic["物质的量"] + "(mol)";

        // Zeroing the local rotation keeps the panel flat relative to its parent.
        transform.localEulerAngles = Vector3.zero;

        // Fills the table right away instead of waiting for the first regular Update.
        Update();
    }

    void Update()
    {
        if (labObj != null)
        {
            // Refilled from the lab object every frame, so the merging and sorting below start
            // again from its current values each time.
            chemContainer.Copy(labObj.chemContainer);

            // 不显示温度和压强时，表格使用默认位置
            if (!chemContainer.isShowWDAndQY)
            {
                // The temperature and pressure block is hidden, and the title, table and scroll
                // panels are moved to their default offsets; in this branch both control panels
                // share the same y of -15.42.
                gmeWenDuYaQiang.SetActive(false);

                // 表格头Title，默认
                gmePanelTableTitle.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -15.42f);

                // 表格头，默认
                gmePanelTable.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -39.52f);

                RTPanelForControlTable.anchoredPosition = new Vector2(0, -15.42f);
                RTPanelForControlScroll.anchoredPosition = new Vector2(314, -15.42f);
            }

            // Entries held by the son container are folded into the same table: a matching symbol
            // adds to the existing row's mass, volume and amount, and a new symbol is appended at
            // the end, with its amounts added at that last index.
            if (labObj.chemContainer.sonLabObj != null)
            {
                ChemContainer chemContainerSon = labObj.chemContainer.sonLabObj.chemContainer;
                int index;



                for (int i = 0; i < chemContainerSon.yp.Count; i++)
                {
                    // 查找杂质对应的索引
                    index = chemContainer.GetYPIndex(chemContainerSon.yp[i].symbol);

                    // GetYPIndex returns -1 when the symbol is not present yet.
                    if (index != -1)
                    {
                        // 质量
                        chemContainer.yp_zhiliang[index] += chemContainerSon.yp_zhiliang[i];
                        // 体积
                        chemContainer.yp_tiji[index] += chemContainerSon.yp_tiji[i];
                        // 物的量
                        chemContainer.yp_mol[index] += chemContainerSon.yp_mol[i];
                    }
                    else
                    {
                        // 杂质
                        chemContainer.yp.Add(chemContainerSon.yp[i]);
                        // 质量
                        chemContainer.yp_zhiliang[chemContainer.yp.Count - 1] += chemContainerSon.yp_zhiliang[i];
                        // 体积
                        chemContainer.yp_tiji[chemContainer.yp.Count - 1] += chemContainerSon.yp_tiji[i];
                        // 物的量
                        chemContainer.yp_mol[chemContainer.yp.Count - 1] += chemContainerSon.yp_mol[i];
                    }
                }
            }

            // 按物质的量从大到小排序
            for (int i = 0; i < chemContainer.yp.Count - 1; i++)
            {
                // Bubble sort, descending by yp_mol. Every parallel array is swapped together so
                // index k keeps referring to one substance across all of them; mol [0.1, 0.5]
                // becomes [0.5, 0.1], with the masses and the other fields following along.
                for (int k = 0; k < chemContainer.yp.Count - 1 - i; k++)
                {
                    if (chemContainer.yp_mol[k] < chemContainer.yp_mol[k + 1])
                    {
                        ChemYP tempYP = chemContainer.yp[k + 1];
                        chemContainer.yp[k + 1] = chemContainer.yp[k];
                        chemContainer.yp[k] = tempYP;

                        float temp = chemContainer.yp_zhiliang[k + 1];
                        chemContainer.yp_zhiliang[k + 1] = chemContainer.yp_zhiliang[k];
                        chemContainer.yp_zhiliang[k] = temp;

                        temp = chemContainer.yp_tiji[k + 1];
                        chemContainer.yp_tiji[k + 1] = chemContainer.yp_tiji[k];
                        chemContainer.yp_tiji[k] = temp;

                        temp = chemContainer.yp_mol[k + 1];
                        chemContainer.yp_mol[k + 1] = chemContainer.yp_mol[k];
                        chemContainer.yp_mol[k] = temp;

                        string tempText = chemContainer.yp_zhiliang_bl[k + 1];
                        chemContainer.yp_zhiliang_bl[k + 1] = chemContainer.yp_zhiliang_bl[k];
                        chemContainer.yp_zhiliang_bl[k] = tempText;

                        tempText = chemContainer.yp_mol_bl[k + 1];
                        chemContainer.yp_mol_bl[k + 1] = chemContainer.yp_mol_bl[k];
                        chemContainer.yp_mol_bl[k] = tempText;

                        int tempType = chemContainer.iType[k + 1];
                        chemContainer.iType[k + 1] = chemContainer.iType[k];
                        chemContainer.iType[k] = tempType;

                        temp = chemContainer.chendian_mol[k + 1];
                        chemContainer.chendian_mol[k + 1] = chemContainer.chendian_mol[k];
                        chemContainer.chendian_mol[k] = temp;

                        temp = chemContainer.chendian_mol_add[k + 1];
                        chemContainer.chendian_mol_add[k + 1] = chemContainer.chendian_mol_add[k];
                        chemContainer.chendian_mol_add[k] = temp;

                        temp = chemContainer.chendian_mol_reduce[k + 1];
                        chemContainer.chendian_mol_reduce[k + 1] = chemContainer.chendian_mol_reduce[k];
                        chemContainer.chendian_mol_reduce[k] = temp;
                    }
                }
            }

            // The title is rebuilt every frame from showName, which replaces the plain name set in
            // Awake.
            titleText.text = labObj.showName + TitleSeparator + Lab3D.languagesDic[KeyWenDu];
            textWenDu.text = Lab3D.languagesDic[KeyWenDu] + LabelSeparator + chemContainer.wendu.ToString(WenDuFormat) + WenDuUnit;
            textYaQiang.text = Lab3D.languagesDic[KeyYaQiang] + LabelSeparator + chemContainer.fPa.ToString(YaQiangFormat) + YaQiangUnit;

            // 得到表里有多少行，杂质含量小于1e-30的不显示
            int rowCount = 0;
            // The same 1e-30 threshold is used again when filling, so rowCount always equals the
            // number of rows the fill loop visits.
            for (int i = 0; i < chemContainer.yp.Count; i++)
            {
                if (chemContainer.yp_mol[i] > 1e-30)
                    rowCount++;
            }

            // YPCount is the row count from the previous frame. When there are fewer rows now, the
            // difference is destroyed, starting from the first children.
            if (rowCount < YPCount)
            {
                // 删除多余的行
                int removeCount = YPCount - rowCount;
                for (int i = 0; i < removeCount; i++)
                {
                    Destroy(gmeTableContent.transform.GetChild(i).gameObject);
                }
            }
            else if (rowCount > YPCount)
            {
                // 创建缺少的行
                int addCount = rowCount - YPCount;
                // Missing rows are instantiated from the Resources prefab and parented under
                // TableContent.
                for (int i = 0; i < addCount; i++)
                {
                    // 实例化行
                    GameObject gme = Instantiate(Resources.Load("Window/UI/ChemSolutionWanchenPanel/PanelChemContainerYP_S/PanelChemContainerYP_SRow"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                    // 放到Table中做父物体
                    gme.transform.SetParent(gmeTableContent.transform);
                    gme.transform.localScale = new Vector3(1, 1, 1);

                    // SetParent keeps the world position by default, so under a 3D or VR camera
                    // the local z is reset to 0 to keep the row in the table's plane.
                    if (CameraMain_S.Is3D || CameraMain_S.IsVR)
                        gme.transform.localPosition = new Vector3(gme.transform.localPosition.x, gme.transform.localPosition.y, 0);

                    gme.transform.localEulerAngles = Vector3.zero;
                }
            }

            // Stored for the next frame's add/remove comparison and for the sizing at the end.
            YPCount = rowCount;

            // 填写每一行
            int rowIndex = 0;
            for (int i = 0; i < chemContainer.yp.Count; i++)
            {
                // Skipping here mirrors the counting loop, so rowIndex advances only for visible
                // entries and matches the child order.
                if (chemContainer.yp_mol[i] <= 1e-30)
                    continue;

                GameObject gme = gmeTableContent.transform.GetChild(rowIndex).gameObject;
                // The local z is reset every frame, not only when a row is created.
                gme.transform.localPosition = new Vector3(gme.transform.localPosition.x, gme.transform.localPosition.y, 0);
                rowIndex++;

                Text textMingCheng = Lab3D.GetChildGameObjectStartsWith(gme, RowTextMingCheng).GetComponent<Text>();
                Text textHuaXueShi = Lab3D.GetChildGameObjectStartsWith(gme, RowTextHuaXueShi).GetComponent<Text>();
                Text textZhiLiang = Lab3D.GetChildGameObjectStartsWith(gme, RowTextZhiLiang).GetComponent<Text>();
                Text textWuZhiDeLiang = Lab3D.GetChildGameObjectStartsWith(gme, RowTextWuZhiDeLiang).GetComponent<Text>();

                // 物态
                string wuTai = "";
                // The first prefix that matches decides the state suffix; when none matches, no
                // suffix is added.
                if (chemContainer.yp[i].wutai.StartsWith(WuTaiPrefix1))
                    wuTai = WuTaiOpen + Lab3D.languagesDic[WuTaiKey1] + WuTaiClose;
                else if (chemContainer.yp[i].wutai.StartsWith(WuTaiPrefix2))
                    wuTai = WuTaiOpen + Lab3D.languagesDic[WuTaiKey2] + WuTaiClose;
                else if (chemContainer.yp[i].wutai.StartsWith(WuTaiPrefix3))
                    wuTai = WuTaiOpen + Lab3D.languagesDic[WuTaiKey3] + WuTaiClose;
                else if (chemContainer.yp[i].wutai.StartsWith(WuTaiPrefix4))
                    wuTai = WuTaiOpen + Lab3D.languagesDic[WuTaiKey4] + WuTaiClose;
                else if (chemContainer.yp[i].wutai.StartsWith(WuTaiPrefix5))
                    wuTai = WuTaiOpen + Lab3D.languagesDic[WuTaiKey5] + WuTaiClose;
                else if (chemContainer.yp[i].wutai.StartsWith(WuTaiPrefix6))
                    wuTai = WuTaiOpen + Lab3D.languagesDic[WuTaiKey6] + WuTaiClose;
                else if (chemContainer.yp[i].wutai.StartsWith(WuTaiPrefix7))
                    wuTai = WuTaiOpen + Lab3D.languagesDic[WuTaiKey5] + WuTaiClose;

                // The row object is renamed to the entry's symbol, so row names follow the sorted
                // order.
                gme.name = chemContainer.yp[i].symbol;

                // 化学名称
                if (Lab3D.languagesDic.ContainsKey(chemContainer.yp[i].name))
                    textMingCheng.text = Lab3D.languagesDic[chemContainer.yp[i].name] + wuTai;
                else
                    textMingCheng.text = chemContainer.yp[i].name + wuTai;

                // 化学式
                int wuTaiIndex = chemContainer.yp[i].symbol.LastIndexOf(WuTaiOpen);
                // When no WuTaiOpen is found the whole symbol is used. The result is shown
                // translated when the language dictionary has it as a key, otherwise converted by
                // ChemCommon.NormalSymbol_To_UpDownSymbol.
                string huaXueShi = wuTaiIndex < 0 ? chemContainer.yp[i].symbol : chemContainer.yp[i].symbol.Substring(0, wuTaiIndex);
                if (Lab3D.languagesDic.ContainsKey(huaXueShi))
                    textHuaXueShi.text = Lab3D.languagesDic[huaXueShi];
                else
                    textHuaXueShi.text = ChemCommon.NormalSymbol_To_UpDownSymbol(huaXueShi);

                // 质量
                textZhiLiang.text = chemContainer.yp_zhiliang[i].ToString(Lab3D.strNumberRule);
                // 物质的量
                textWuZhiDeLiang.text = chemContainer.yp_mol[i].ToString(Lab3D.strNumberRule);
            }
        }

        // 设置表格的最大长和宽 Table Body 名字
        if (YPCount > YPCountLimit)
        {
            // 超过表格显示限制
            RTPanelForControlTable.sizeDelta = new Vector2(314, (23.3f) + 19.5f * YPCountLimit);
            // Above the limit all heights are fixed at 7 rows: 23.3 + 19.5 × 7 = 159.8 for the
            // table and scroll panels, and 136.5 for the body.
            RTPanelForControlScroll.sizeDelta = new Vector2(12, (23.3f) + 19.5f * YPCountLimit);
            RTScrollViewTableBody.sizeDelta = new Vector2(326 , 19.5f * YPCountLimit);
        }
        else
        {
            // Up to the limit the panels fit the rows exactly; for 3 rows that is 23.3 + 58.5 =
            // 81.8, with a body of 58.5. The extra 23.3 is the header height above the body.
            RTPanelForControlTable.sizeDelta = new Vector2(314, (23.3f) + 19.5f * YPCount);
            RTPanelForControlScroll.sizeDelta = new Vector2(12, (23.3f) + 19.5f * YPCount);
            RTScrollViewTableBody.sizeDelta = new Vector2(326 , 19.5f * YPCount);
        }

        // The table panel always takes the body size computed above.
        RTPanelTable.sizeDelta = RTScrollViewTableBody.sizeDelta;
        // Content height always covers every row, even above the limit. With 10 rows it is 195
        // against a 136.5 body, so 58.5 can be scrolled; with YPCount 0 it collapses to zero
        // height.
        RTTableContent.sizeDelta = new Vector2(310, 19.5f * YPCount);
    }
}
