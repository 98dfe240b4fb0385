/*
 * Lists chemicals from ChemCommon.all_yp whose wutai equals language text 25934, lets the user
 * filter them by fuzzy or exact search, and on apply replaces the selected lab object's chemical
 * container contents with the chosen row. Awake finds the child objects and the target object
 * named by Lab3D.lastSelectedGmeObjName. Start and every search call RefreshYP, which rebuilds the
 * rows and preselects the first. Update turns mouse-wheel input into scrollbar steps, then calls
 * OnVScrollbarChanged, which hides rows outside the visible band whenever the content has moved.
 * strSearch and iSearchType are the filter state that RefreshYP reads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using Valve.VR;

public class _YaSuoQiPing_Setting_S : MonoBehaviour
{
    GameObject gmeTableContent = null;	//内容对象，用于vscroll bar滚动
    public GameObject gmeScrollVertical = null;      // 绿色条拖动滚动条
    public GameObject currentLine = null;

    public GameObject gmeTextToAdd = null;	//input field
    public Text textTitle;
    public GameObject gmeTextForSearch;	//input field
    private string strSearch = "";
    private int iSearchType = -1;	// 搜索方式，-1=无搜索 0=模糊 1=精确
    public GameObject gmeParent;
    private bool isSolidEnable = true;
    private bool isLiquidEnable = true;
    private bool isGasEnabled = true;
    /// <summary>
    /// Set by RefreshYP. Update divides by it, so each wheel notch moves the scrollbar by one row's
    /// share of its 0..1 range.
    /// </summary>
    private int iRowCount;	//实际行数
    /// <summary>
    /// Content y for which row visibility was last computed. Resetting it to -10 makes the next
    /// OnVScrollbarChanged differ from the current position and recompute.
    /// </summary>
    float topTableContent = -10;
    #region 添加药品
    LabObjectChem labObj = null;    //压缩器本体

    void Awake()
    {
        this.gameObject.name = Lab3D.GetLangText(30226);
        gmeTableContent = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "Content");
        gmeTextToAdd = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "AddedYaoPin");
        // Stays null if no object has that name or it is not a LabObjectChem. OnApply checks for
        // this.
        labObj = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName) as LabObjectChem;

        if (labObj != null)
        {
            // The title uses the first chemical already in the container, so that list must not be
            // empty here.
            textTitle.text = Lab3D.GetLangText(30270) + labObj.chemContainer.yp[0].name + Lab3D.GetLangText(29126);
        }
    }

    void Start()
    {
        RefreshYP();
    }
    void Update()
    {

        if (Input.GetAxis("Mouse ScrollWheel") > 0)     // 往上滚动
        {
            // With 20 rows, each notch adds 0.05 to the value.
            gmeScrollVertical.GetComponent<Scrollbar>().value += 1.0f / iRowCount;
        }
        else if (Input.GetAxis("Mouse ScrollWheel") < 0)     // 往下滚动
        {
            gmeScrollVertical.GetComponent<Scrollbar>().value -= 1.0f / iRowCount;
        }

        // Runs every frame, but it returns at once unless the content position changed.
        OnVScrollbarChanged();
    }
    public void OnShowAll()
    {

        strSearch = "";
        iSearchType = -1;
        RefreshYP();

    }

    public void OnSearchMoHu()
    {
        strSearch = gmeTextForSearch.GetComponent<Text>().text;
        // Removes every occurrence of language text 150 from the query. If nothing remains, the
        // previous filter stays and no refresh happens.
        strSearch = strSearch.Replace(Lab3D.GetLangText(150), "");
        if (strSearch == "")
        {
            return;
        }
        iSearchType = 0;
        RefreshYP();
    }


    public void OnSearchEndEdit()
    {
        // Searches only when editing ended with an Enter key, not when focus was simply lost.
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            OnSearch();
        }
    }
    public void OnSearch()
    {
        strSearch = gmeTextForSearch.GetComponent<Text>().text;
        strSearch = strSearch.Replace(Lab3D.GetLangText(150), "");
        if (strSearch == "")
        {
            return;
        }
        iSearchType = 1;
        RefreshYP();
    }



    public void OnApply()
    {
        if (labObj != null)
        {
            // currentLine is null when the last refresh produced no rows.
            if (currentLine == null)
            {
                Lab3D.ShowMessageBox(Lab3D.GetLangText(14996), Lab3D.GetLangText(30288), 1, null);
                return;
            }
            // Clearing first leaves the container with only the chosen chemical, amount 1. The
            // row's name is its full symbol, set in RefreshYP. Destroying the panel closes it.
            labObj.chemContainer.ClearYP();
            //加药品
            labObj.chemContainer.AddYP(currentLine.name, 1);
            Destroy(this.gameObject);
        }
        else
        {
            Debug.LogError(Lab3D.GetLangText(30320));
        }
    }

    void OnVScrollbarChanged()
    {

        float scrollPosY = gmeTableContent.GetComponent<RectTransform>().anchoredPosition.y;
        if (Mathf.Abs(scrollPosY - topTableContent) > 0.001) //产生了变化，重新计算隐藏与显示
        {
            //循环Content里的所有子对象
            int j = 0;
            for (j = 0; j < gmeTableContent.transform.childCount; j++)
            {
                // Visible band runs from 40 down to -136.5, both shifted by the scroll. With
                // scrollPosY 58.5, the limits are -18.5 and -195. Row 1 (y 0) is hidden, row 2 (y
                // -19.5) shows, row 11 (y -195) shows, and row 12 (y -214.5) is hidden.
                GameObject gme = gmeTableContent.transform.GetChild(j).gameObject;

                // 隐藏上面消失的
                if (gme.GetComponent<RectTransform>().anchoredPosition.y > (40 - scrollPosY))
                {
                    gme.SetActive(false);
                    continue;
                }

                // 隐藏下面消失的
                if (gme.gameObject.GetComponent<RectTransform>().anchoredPosition.y < (-40 * 3 - 16.5f - scrollPosY))
                {
                    gme.SetActive(false);
                    continue;
                }

                // 显示
                gme.SetActive(true);

            }

            // Recording the position stops recomputation until the content moves again.
            topTableContent = scrollPosY;

        }




    }



    public void OnMoved()
    {
    }

    //在射线界面上时，不移动物体
    public void NoMove()
    {
        Lab3D.isMouseCtrlButton = true;
    }
    public void RefreshYP()
    {
        int i = 0;
        gmeTextToAdd.GetComponent<Text>().text = "";
        if (gmeTableContent.transform.childCount != 0)
        {
            // DestroyImmediate removes the child at once, so decrementing j keeps reading index 0
            // until Content is empty.
            for (int j = 0; j < gmeTableContent.transform.childCount; j++)
            {
                DestroyImmediate(gmeTableContent.transform.GetChild(j).gameObject);
                j--;
            }
        }
        topTableContent = -10;
        iRowCount = 0;
        GameObject gmeTitle = null; //临时存放
        GameObject gmeSymbol = null;
        GameObject gmeName = null;
        GameObject gmeFenziliang = null;
        for (i = 0; i < ChemCommon.all_yp.Count; i++)
        {
            // Every listed chemical must match this state text exactly. Searching only narrows
            // this set further.
            if (ChemCommon.all_yp[i].wutai != Lab3D.GetLangText(25934)) continue;

            // 搜索
            if (strSearch != "")
            {
                if (iSearchType == 0)
                {
                    // Fuzzy search is a case-insensitive substring match on the name, or on the
                    // symbol up to the last occurrence of text 25760. Every symbol must contain
                    // that text, or Substring fails on index -1.
                    if (ChemCommon.all_yp[i].name.ToUpper().IndexOf(strSearch.ToUpper()) == -1
                        && ChemCommon.all_yp[i].symbol.Substring(0, ChemCommon.all_yp[i].symbol.LastIndexOf(Lab3D.GetLangText(25760))).ToUpper().IndexOf(strSearch.ToUpper()) == -1) continue;
                }
                else if (iSearchType == 1)
                {
                    // Exact search compares the same two fields case-insensitively, for full
                    // equality.
                    if (ChemCommon.all_yp[i].name.ToUpper() != strSearch.ToUpper()
                        && ChemCommon.all_yp[i].symbol.Substring(0, ChemCommon.all_yp[i].symbol.LastIndexOf(Lab3D.GetLangText(25760))).ToUpper() != strSearch.ToUpper()) continue;
                }
            }

            iRowCount++;
            // Each row is a fresh instance of the Resources prefab "TableContent-Row".
            GameObject gmeNew = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("TableContent-Row"),
                new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            gmeNew.transform.SetParent(gmeTableContent.transform);
            gmeNew.transform.localScale = new Vector3(1, 1, 1);
            // Row n sits at 19.5 - n*19.5: row 1 at 0, row 2 at -19.5, row 3 at -39.
            gmeNew.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 19.5f - iRowCount * 19.5f);
            // The full symbol, including the suffix, is kept as the name for OnApply to pass to
            // AddYP.
            gmeNew.name = ChemCommon.all_yp[i].symbol;

            gmeName = Lab3D.GetChildGameObjectStartsWith(gmeNew, "Box1");
            gmeSymbol = Lab3D.GetChildGameObjectStartsWith(gmeNew, "Box2");
            gmeTitle = Lab3D.GetChildGameObjectStartsWith(gmeNew, "Box3");
            gmeFenziliang = Lab3D.GetChildGameObjectStartsWith(gmeNew, "Box4");

            gmeName.GetComponent<Text>().text = ChemCommon.all_yp[i].name;
            // The displayed symbol drops the part from the last text 25760 onward and is then
            // converted by NormalSymbol_To_UpDownSymbol.
            gmeSymbol.GetComponent<Text>().text = ChemCommon.NormalSymbol_To_UpDownSymbol(ChemCommon.all_yp[i].symbol.Substring(0, ChemCommon.all_yp[i].symbol.LastIndexOf(Lab3D.GetLangText(25760))));

            // Because wutai already equals text 25934, an earlier branch wins only if its text is
            // a prefix of that value.
            if (ChemCommon.all_yp[i].wutai.StartsWith(Lab3D.GetLangText(26160)))
            {
                gmeTitle.GetComponent<Text>().text = Lab3D.GetLangText(26172);
            }
            else if (ChemCommon.all_yp[i].wutai.StartsWith(Lab3D.GetLangText(26180)))
            {
                gmeTitle.GetComponent<Text>().text = Lab3D.GetLangText(26188);
            }
            else if (ChemCommon.all_yp[i].wutai.StartsWith(Lab3D.GetLangText(25942)))
            {
                gmeTitle.GetComponent<Text>().text = Lab3D.GetLangText(26196);
            }
            else if (ChemCommon.all_yp[i].wutai.StartsWith(Lab3D.GetLangText(25934)))
            {
                gmeTitle.GetComponent<Text>().text = Lab3D.GetLangText(26204);
            }
            else if (ChemCommon.all_yp[i].wutai.StartsWith(Lab3D.GetLangText(25950)))
            {
                gmeTitle.GetComponent<Text>().text = Lab3D.GetLangText(26212);
            }
            else if (ChemCommon.all_yp[i].wutai.StartsWith(Lab3D.GetLangText(25958)))
            {
                gmeTitle.GetComponent<Text>().text = Lab3D.GetLangText(26220);
            }
            else if (ChemCommon.all_yp[i].wutai.StartsWith(Lab3D.GetLangText(25918)))
            {
                gmeTitle.GetComponent<Text>().text = Lab3D.GetLangText(25908);
            }

            gmeFenziliang.GetComponent<Text>().text = ChemCommon.all_yp[i].fenziliang.ToString();

            // The first row is preselected. Its four backgrounds are highlighted, and its name,
            // text 150 and state label fill gmeTextToAdd.
            if (iRowCount == 1)
            {
                currentLine = gmeNew;
                Lab3D.GetChildGameObjectStartsWith(gmeNew, "Background1").GetComponent<Image>().color = Lab3D.colorOrangeHighLight;
                Lab3D.GetChildGameObjectStartsWith(gmeNew, "Background5").GetComponent<Image>().color = Lab3D.colorOrangeHighLight;
                Lab3D.GetChildGameObjectStartsWith(gmeNew, "Background6").GetComponent<Image>().color = Lab3D.colorOrangeHighLight;
                Lab3D.GetChildGameObjectStartsWith(gmeNew, "Background7").GetComponent<Image>().color = Lab3D.colorOrangeHighLight;
                gmeTextToAdd.GetComponent<Text>().text = gmeName.GetComponent<Text>().text + Lab3D.GetLangText(150) + gmeTitle.GetComponent<Text>().text;
            }
        }
        // 高度缩放
        gmeTableContent.GetComponent<RectTransform>().sizeDelta = new Vector2(336, 19.5f * iRowCount);
        // Content height is 19.5 per row at width 336, so 12 rows give 234. The content then
        // returns to its origin and the scrollbar goes to 1, the top.
        gmeTableContent.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        gmeScrollVertical.GetComponent<Scrollbar>().value = 1;

    }
    public void SendMessageToParent()
    {
        if (gmeParent != null)
        {
            // Sends the message named by text 27260, with text 27282 as argument. Does nothing if
            // gmeParent is unset.
            gmeParent.SendMessage(Lab3D.GetLangText(27260), Lab3D.GetLangText(27282));
        }
    }
    #endregion
}
