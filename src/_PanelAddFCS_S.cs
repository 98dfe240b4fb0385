/*
 * Lists the reactions in ChemCommon.all_fcs as rows of a scrolling table and copies the selected
 * one into chemContainer.fcs. Start runs the filtered view. Either filter button sets iFindType
 * and calls RefreshFCS, which destroys and rebuilds every row and selects the first. Each frame,
 * Update moves the scrollbar from the mouse wheel and then hides rows that lie outside the visible
 * band. AddFCS relies on currentLineFCS, which RefreshFCS sets, and it reports success to
 * gmeParent through SendMessage.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class _PanelAddFCS_S : MonoBehaviour
{
    public GameObject gmeTableContentFCS;
    public GameObject gmeSrollBarV; 
    public GameObject gmeShaiXuan;
    public GameObject gmeShowAll;

    public ChemContainer chemContainer;
    public GameObject gmeParent; //PanelAddOrSelectFCS_S
    public GameObject currentLineFCS;
    /// <summary>
    /// Read only by RefreshFCS, so a change takes effect only when the list is rebuilt.
    /// </summary>
    int iFindType; //0=所有fcs   1=筛选反应
    /// <summary>
    /// Number of rows built by the last RefreshFCS. It sets both the content height and the wheel
    /// step.
    /// </summary>
    private int iRowCount;
    /// <summary>
    /// Content y at the last culling pass. RefreshFCS sets it to -10 so that the next frame sees a
    /// change of 10 from the reset position 0 and culls again.
    /// </summary>
    private float topTableContent;

    void Awake()
    {
        this.name = "_PanelAddFCS_S";
    }

    void Start()
    {
        OnShowShaiXuanClick();
    }

    void Update()
    {
        float axis = Input.GetAxis("Mouse ScrollWheel");
        if (axis > 0)
        {
            // One wheel notch moves the scrollbar by 1/iRowCount, so with 10 rows each notch moves
            // it by 0.1.
            gmeSrollBarV.GetComponent<Scrollbar>().value += 1.0f / (float)iRowCount;
        }
        else if (axis < 0)
        {
            gmeSrollBarV.GetComponent<Scrollbar>().value -= 1.0f / (float)iRowCount;
        }

        // Runs every frame, but the check inside skips the pass unless the content has actually
        // moved.
        OnVScrollbarChanged();
    }
    void OnVScrollbarChanged()
    {
        float anchoredPositionY = gmeTableContentFCS.GetComponent<RectTransform>().anchoredPosition.y; //当前y数值
        if (Mathf.Abs(anchoredPositionY - topTableContent) > 0.001)
        {
            topTableContent = anchoredPositionY;

            for (int i = 0; i < gmeTableContentFCS.transform.childCount; i++)
            {
                GameObject obj = gmeTableContentFCS.transform.GetChild(i).gameObject;

                // A row stays active only while its y lies in [-247 - contentY, 40 - contentY].
                // With contentY = 95 the band is [-342, -55], so rows 4 to 19 (y -57 to -342) show
                // and row 3 (y -38) hides.
                if (obj.GetComponent<RectTransform>().anchoredPosition.y > 40.0f - anchoredPositionY)
                {
                    obj.SetActive(false);
                }
                else if (obj.gameObject.GetComponent<RectTransform>().anchoredPosition.y < -247.0f - anchoredPositionY)
                {
                    obj.SetActive(false);
                }
                else
                {
                    obj.SetActive(true);
                }
            }
        }
    }
    public void AddFCS()
    {
        // Both null checks log the same message and stop before anything is added.
        if (gmeParent == null)
        {
            Debug.Log("【CGWB-BUG】『可能被改完』》》》》》请先选择FCS");
            return;
        }
        if (currentLineFCS == null)
        {
            Debug.Log("【CGWB-BUG】『可能被改完』》》》》》请先选择FCS");
            return;
        }

        // Reactions are matched by name, so a reaction already in the container is not added a
        // second time.
        for (int i = 0; i < chemContainer.fcs.Count;++i)
        {
            if (currentLineFCS.name == chemContainer.fcs[i].name)
            {
                UnityEngine.Debug.Log("A.该化学方程式已存在");
                return;
            }
        }

        // The row's object name was set from the reaction name, which lets this name be looked up
        // again in all_fcs.
        chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS(currentLineFCS.name)]);

        // Reports "addFCS" to the parent panel only after the container has changed.
        gmeParent.SendMessage("SetThisPanelUIRemainingItems", "addFCS"); //传入字符串，是否要指定状态 ：addFCS、changeHT

        UnityEngine.Debug.Log("A.成功");
    }
    public void RefreshFCS()
    {
        if (chemContainer == null)
        {
            return;
        }
        //删除原
        for (int i = gmeTableContentFCS.transform.childCount - 1; i >= 0; --i)
        {
            DestroyImmediate(gmeTableContentFCS.transform.GetChild(i).gameObject);
        }
        topTableContent = -10f;
        GameObject obj = null;
        iRowCount = 0;
        //生成列表panel
        for (int i = 0; i < ChemCommon.all_fcs.Count; ++i)
        {
            // In filtered mode a reaction is kept when isAllFYW_In_FCS holds. Otherwise it is kept
            // only if isAllSCW_In_FCS holds and its strBalanceType is exactly "低温". In mode 0
            // every reaction is listed.
            if (iFindType == 1 && !ChemCommon.isAllFYW_In_FCS(chemContainer, ChemCommon.all_fcs[i]))
            {
                if (!ChemCommon.isAllSCW_In_FCS(chemContainer, ChemCommon.all_fcs[i]))
                {
                    continue;
                }
                if (ChemCommon.all_fcs[i].strBalanceType != "低温")
                {
                    continue;
                }
            }

            iRowCount++;

            obj = GameObject.Instantiate(Resources.Load("TableLineFCSInAddFCS_Prefab"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            obj.name = ChemCommon.all_fcs[i].name;
            obj.transform.SetParent(gmeTableContentFCS.transform);
            obj.transform.localScale = new Vector3(1, 1, 1);
            // Row k (counting from 1) is placed at y = 19 - 19k, so row 1 sits at 0 and row 2 at
            // -19.
            obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 19f - iRowCount * 19f);
            //放入obj创建行
            obj.GetComponent<TableLineFCSInAddFCS_S>().chemContainer = chemContainer;

            GameObject gmeChemicalEquation = Lab3D.GetChildGameObjectStartsWith(obj, "ChemicalEquationTextInputField");
            GameObject gmeConditionTextInputField = Lab3D.GetChildGameObjectStartsWith(obj, "ConditionTextInputField");
            GameObject gmeSpeedTextInputField = Lab3D.GetChildGameObjectStartsWith(obj, "gmeCondition");
            GameObject gmeBTextInputField = Lab3D.GetChildGameObjectStartsWith(obj, "BTextInputField");
            GameObject gmeHTextInputField = Lab3D.GetChildGameObjectStartsWith(obj, "HTextInputField");

            //给化学式赋值
            string strChemicalEquation = "";
            //添加气体
            bool isExsistG = false;
            for (int j = 0; j < ChemCommon.all_fcs[i].reactantCount; ++j)
            {
                // Any gaseous reactant turns off the "↑" marks on gaseous products further down.
                if (ChemCommon.all_fcs[i].strReactant[j].EndsWith("(g)"))
                {
                    isExsistG = true;
                }
                // A coefficient of 1 is left out, and any other coefficient is written before the
                // species, as in 2 followed by the species.
                if (ChemCommon.all_fcs[i].iReactant[j] != 1)
                {
                    strChemicalEquation += ChemCommon.all_fcs[i].iReactant[j];
                }
                // The trailing state suffix is cut off where the kernel cuts; a species string
                // without it is shown whole.
                strChemicalEquation += ChemCommon.NormalSymbol_To_UpDownSymbol(ChemKernel.yp_chem_sign(ChemCommon.all_fcs[i].strReactant[j]));
                if (j < ChemCommon.all_fcs[i].reactantCount - 1)
                {
                    strChemicalEquation += " + ";
                }
            }

            strChemicalEquation += " = ";
            for (int j = 0; j < ChemCommon.all_fcs[i].productCount; ++j)
            {
                if (ChemCommon.all_fcs[i].iProduct[j] != 1)
                {
                    strChemicalEquation += ChemCommon.all_fcs[i].iProduct[j];
                }
                strChemicalEquation += ChemCommon.NormalSymbol_To_UpDownSymbol(ChemKernel.yp_chem_sign(ChemCommon.all_fcs[i].strProduct[j]));
                if (!isExsistG && ChemCommon.all_fcs[i].strProduct[j].EndsWith("(g)"))
                {
                    strChemicalEquation += "↑";
                }
                if (j < ChemCommon.all_fcs[i].productCount - 1)
                {
                    strChemicalEquation += " + ";
                }
            }
            //添加到列表
            gmeChemicalEquation.GetComponent<Text>().text = strChemicalEquation;

            //条件
            string s = ChemCommon.all_fcs[i].strCondition;
            // Wraps each subscript in a size-16 rich-text tag, so subscripts in conditions are
            // drawn at that size.
            s = s.Replace("<sub>", "<size=16><sub>");
            s = s.Replace("</sub>", "</sub></size>");
            gmeConditionTextInputField.GetComponent<InputField>().text = s;

            //速率
            gmeSpeedTextInputField.GetComponent<InputField>().text = ChemCommon.all_fcs[i].fSpeed.ToString(Lab3D.strNumberRule);
            gmeBTextInputField.GetComponent<InputField>().text = ChemCommon.all_fcs[i].fBalance.ToString(Lab3D.strNumberRule);
            //换热量
            gmeHTextInputField.GetComponent<InputField>().text = ChemCommon.all_fcs[i].fHeat.ToString(Lab3D.strNumberRule);

            //选中颜色
            if (iRowCount == 1)
            {
                // The first listed row becomes the default selection and is highlighted, so AddFCS
                // has a target right after a refresh.
                currentLineFCS = obj;
                Lab3D.GetChildGameObjectStartsWith(obj, "imgColor").GetComponent<Image>().color = Lab3D.colorOrangeHighLight;
                gmeConditionTextInputField.GetComponent<Image>().color = Lab3D.colorOrangeHighLight;
                gmeSpeedTextInputField.GetComponent<Image>().color = Lab3D.colorOrangeHighLight;
                gmeBTextInputField.GetComponent<Image>().color = Lab3D.colorOrangeHighLight;
                gmeHTextInputField.GetComponent<Image>().color = Lab3D.colorOrangeHighLight;
            }
        }
        // The content height is 19 per row, so 3 rows give 57. The width is fixed.
        gmeTableContentFCS.GetComponent<RectTransform>().sizeDelta = new Vector2(467.1f, 19f * iRowCount);
        //修复滚动条 自动拉回
        gmeTableContentFCS.transform.localPosition = new Vector3(0, 0, 0);
    }
    public void OnShowShaiXuanClick()
    {
        // ColorBlock is a struct. This copy is taken from the filter button, changed, and
        // assigned, and the same copy with white is then given to the show-all button. Both
        // buttons therefore end up sharing the filter button's other colours.
        ColorBlock colorShaiXuan = gmeShaiXuan.GetComponent<Button>().colors;
        colorShaiXuan.normalColor = Lab3D.colorOrangeButton;
        gmeShaiXuan.GetComponent<Button>().colors = colorShaiXuan;
        colorShaiXuan.normalColor = UnityEngine.Color.white;
        gmeShowAll.GetComponent<Button>().colors = colorShaiXuan;
        iFindType = 1;
        RefreshFCS();
    }
    public void OnShowAll()
    {
        // Mirrors OnShowShaiXuanClick with the colours swapped, and sets mode 0 so that every
        // reaction is listed.
        ColorBlock colorShaiXuan = gmeShaiXuan.GetComponent<Button>().colors;
        colorShaiXuan.normalColor = UnityEngine.Color.white;
        gmeShaiXuan.GetComponent<Button>().colors = colorShaiXuan;
        colorShaiXuan.normalColor = Lab3D.colorOrangeButton;
        gmeShowAll.GetComponent<Button>().colors = colorShaiXuan;
        iFindType = 0;
        RefreshFCS();
    }
}
