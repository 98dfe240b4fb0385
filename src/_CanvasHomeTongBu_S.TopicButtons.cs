/*
 * Handles pointer events for six topic buttons and a seventh button on the home canvas. Each Down
 * handler writes its topic string into the shared Chm_Chu_Labs.currentNode and calls
 * AllZhiShiDianInitColor. It then paints its own button orange, calls RefreshLabs and SearchLab,
 * shows or hides gmePanelItems by _style, copies the button caption into the panel title and
 * stores its index in LastBtn. Enter handlers turn a button's label white. Exit handlers set it
 * back to grey unless currentNode still names that button's topic, so the chosen topic keeps a
 * white label. gmeButtonQuanBu has only Enter and Exit handlers here.
 */
using UnityEngine.UI;
using UnityEngine;

public partial class _CanvasHomeTongBu_S : MonoBehaviour
{
    public void OnQuanBuEnter()
    {
        // Lab3D.GetChildGameObjectStartsWith picks the child whose name starts with the given
        // prefix, and that child's Text is the label being tinted.
        Lab3D.GetChildGameObjectStartsWith(gmeButtonQuanBu, "底层").GetComponent<Text>().color = Color.white;
    }

    public void OnQuanBuExit()
    {
        // The label goes grey only while currentNode is not empty. While it is empty, the label
        // keeps the white set on enter.
        if (Chm_Chu_Labs.currentNode != "")
            Lab3D.GetChildGameObjectStartsWith(gmeButtonQuanBu, "底层").GetComponent<Text>().color = new Color(0.6039216f, 0.6039216f, 0.6039216f);
    }


    public void OnLiXueDown()
    {
        // currentNode is set before any other step, so this button's Exit handler leaves its label
        // white while this topic stays selected.
        Chm_Chu_Labs.currentNode = "理学";
        AllZhiShiDianInitColor();
        // ColorBlock is a struct, so the colors are read into a copy, edited, and then assigned
        // back. Without that assignment the button would keep its old colors.
        ColorBlock cb = gmeButtonHuaXueShiYan.GetComponent<Button>().colors;
        // Both the normal and highlighted colors become orange, so the button stays orange while
        // the pointer is over it.
        cb.normalColor = Lab3D.colorOrange;
        cb.highlightedColor = Lab3D.colorOrange;
        gmeButtonHuaXueShiYan.GetComponent<Button>().colors = cb;
        RefreshLabs();
        SearchLab();
        // A _style of 1 shows the item panel and 0 hides it. Any other value leaves the panel's
        // active state unchanged.
        if (_style == 1)
            gmePanelItems.SetActive(true);
        if (_style == 0)
            gmePanelItems.SetActive(false);
        // The title copies the first Text that GetComponentInChildren finds on the button, so it
        // matches the button's visible caption.
        gmePanelItemsTitleText.GetComponent<Text>().text = gmeButtonHuaXueShiYan.GetComponentInChildren<Text>().text;
        // LastBtn numbers the six topic Down handlers from 1 to 6 in the order they appear here.
        LastBtn = 1;
    }

    public void OnLiXueEnter()
    {
        Lab3D.GetChildGameObjectStartsWith(gmeButtonHuaXueShiYan, "底层").GetComponent<Text>().color = Color.white;
    }

    public void OnLiXueExit()
    {
        // The grey has red, green and blue all near 0.60. The label keeps its white while this
        // button's topic is the current node.
        if (Chm_Chu_Labs.currentNode != "理学")
        Lab3D.GetChildGameObjectStartsWith(gmeButtonHuaXueShiYan, "底层").GetComponent<Text>().color = new Color(0.6039216f, 0.6039216f, 0.6039216f);
    }

    /// <summary>
    /// Repeats the OnLiXueDown sequence with its own node string and button, and sets LastBtn to 2.
    /// </summary>
    public void OnNengLiangDown()
    {
        Chm_Chu_Labs.currentNode = "化学基础概念";
        AllZhiShiDianInitColor();
        ColorBlock cb = gmeButtonHuaXueJiChuGaiNian.GetComponent<Button>().colors;
        cb.normalColor = Lab3D.colorOrange;
        cb.highlightedColor = Lab3D.colorOrange;
        gmeButtonHuaXueJiChuGaiNian.GetComponent<Button>().colors = cb;
        RefreshLabs();
        SearchLab();
        if (_style == 1)
            gmePanelItems.SetActive(true);
        if (_style == 0)
            gmePanelItems.SetActive(false);
        gmePanelItemsTitleText.GetComponent<Text>().text = gmeButtonHuaXueJiChuGaiNian.GetComponentInChildren<Text>().text;
        LastBtn = 2;
    }

    public void OnNengLiangEnter()
    {
        Lab3D.GetChildGameObjectStartsWith(gmeButtonHuaXueJiChuGaiNian, "底层").GetComponent<Text>().color = Color.white;
    }

    public void OnNengLiangExit()
    {
        // Unless this topic is selected, the label goes back to the same grey the other buttons
        // use.
        if (Chm_Chu_Labs.currentNode != "化学基础概念")
            Lab3D.GetChildGameObjectStartsWith(gmeButtonHuaXueJiChuGaiNian, "底层").GetComponent<Text>().color = new Color(0.6039216f, 0.6039216f, 0.6039216f);
    }

    /// <summary>
    /// Repeats the same selection sequence for gmeButtonZhongYaoDeWuJiWu and sets LastBtn to 3.
    /// </summary>
    public void OnGuangXueDown()
    {
        Chm_Chu_Labs.currentNode = "中药的物质基础";
        AllZhiShiDianInitColor();
        ColorBlock cb = gmeButtonZhongYaoDeWuJiWu.GetComponent<Button>().colors;
        cb.normalColor = Lab3D.colorOrange;
        cb.highlightedColor = Lab3D.colorOrange;
        gmeButtonZhongYaoDeWuJiWu.GetComponent<Button>().colors = cb;
        RefreshLabs();
        SearchLab();
        if (_style == 1)
            gmePanelItems.SetActive(true);
        if (_style == 0)
            gmePanelItems.SetActive(false);
        gmePanelItemsTitleText.GetComponent<Text>().text = gmeButtonZhongYaoDeWuJiWu.GetComponentInChildren<Text>().text;
        LastBtn = 3;
    }

    public void OnGuangXueEnter()
    {
        Lab3D.GetChildGameObjectStartsWith(gmeButtonZhongYaoDeWuJiWu, "底层").GetComponent<Text>().color = Color.white;
    }

    public void OnGuangXueExit()
    {
        if (Chm_Chu_Labs.currentNode != "中药的物质基础")
            Lab3D.GetChildGameObjectStartsWith(gmeButtonZhongYaoDeWuJiWu, "底层").GetComponent<Text>().color = new Color(0.6039216f, 0.6039216f, 0.6039216f);
    }

    /// <summary>
    /// Repeats the selection sequence for gmeButtonWuZhiJieGouYuXingZhi and sets LastBtn to 4.
    /// </summary>
    public void OnDianXueDown()
    {
        Chm_Chu_Labs.currentNode = "物质结构与性质";
        AllZhiShiDianInitColor();
        ColorBlock cb = gmeButtonWuZhiJieGouYuXingZhi.GetComponent<Button>().colors;
        cb.normalColor = Lab3D.colorOrange;
        cb.highlightedColor = Lab3D.colorOrange;
        gmeButtonWuZhiJieGouYuXingZhi.GetComponent<Button>().colors = cb;
        RefreshLabs();
        SearchLab();
        if (_style == 1)
            gmePanelItems.SetActive(true);
        if (_style == 0)
            gmePanelItems.SetActive(false);
        gmePanelItemsTitleText.GetComponent<Text>().text = gmeButtonWuZhiJieGouYuXingZhi.GetComponentInChildren<Text>().text;
        LastBtn = 4;
    }

    public void OnDianXueEnter()
    {
        Lab3D.GetChildGameObjectStartsWith(gmeButtonWuZhiJieGouYuXingZhi, "底层").GetComponent<Text>().color = Color.white;
    }

    public void OnDianXueExit()
    {
        if (Chm_Chu_Labs.currentNode != "物质结构与性质")
            Lab3D.GetChildGameObjectStartsWith(gmeButtonWuZhiJieGouYuXingZhi, "底层").GetComponent<Text>().color = new Color(0.6039216f, 0.6039216f, 0.6039216f);
    }


    /// <summary>
    /// Repeats the selection sequence for gmeButtonHuaXueFanYingYuanLi and sets LastBtn to 5.
    /// </summary>
    public void OnShengXianXiangDown()
    {
        Chm_Chu_Labs.currentNode = "化学反应原理";
        AllZhiShiDianInitColor();
        ColorBlock cb = gmeButtonHuaXueFanYingYuanLi.GetComponent<Button>().colors;
        cb.normalColor = Lab3D.colorOrange;
        cb.highlightedColor = Lab3D.colorOrange;
        gmeButtonHuaXueFanYingYuanLi.GetComponent<Button>().colors = cb;
        RefreshLabs();
        SearchLab();
        if (_style == 1)
            gmePanelItems.SetActive(true);
        if (_style == 0)
            gmePanelItems.SetActive(false);
        gmePanelItemsTitleText.GetComponent<Text>().text = gmeButtonHuaXueFanYingYuanLi.GetComponentInChildren<Text>().text;
        LastBtn = 5;
    }

    public void OnShengXianXiangEnter()
    {
        Lab3D.GetChildGameObjectStartsWith(gmeButtonHuaXueFanYingYuanLi, "底层").GetComponent<Text>().color = Color.white;
    }

    public void OnShengXianXiangExit()
    {
        if (Chm_Chu_Labs.currentNode != "化学反应原理")
            Lab3D.GetChildGameObjectStartsWith(gmeButtonHuaXueFanYingYuanLi, "底层").GetComponent<Text>().color = new Color(0.6039216f, 0.6039216f, 0.6039216f);
    }

    /// <summary>
    /// Repeats the selection sequence for gmeButtonYouJiHuaXueJiChu and sets LastBtn to 6, the
    /// highest value any handler here stores.
    /// </summary>
    public void OnYouJiHuaXueJiChuDown()
    {
        Chm_Chu_Labs.currentNode = "有机化学基础";
        AllZhiShiDianInitColor();
        ColorBlock cb = gmeButtonYouJiHuaXueJiChu.GetComponent<Button>().colors;
        cb.normalColor = Lab3D.colorOrange;
        cb.highlightedColor = Lab3D.colorOrange;
        gmeButtonYouJiHuaXueJiChu.GetComponent<Button>().colors = cb;
        RefreshLabs();
        SearchLab();
        if (_style == 1)
            gmePanelItems.SetActive(true);
        if (_style == 0)
            gmePanelItems.SetActive(false);
        gmePanelItemsTitleText.GetComponent<Text>().text = gmeButtonYouJiHuaXueJiChu.GetComponentInChildren<Text>().text;
        LastBtn = 6;
    }

    public void OnYouJiHuaXueJiChuEnter()
    {
        Lab3D.GetChildGameObjectStartsWith(gmeButtonYouJiHuaXueJiChu, "底层").GetComponent<Text>().color = Color.white;
    }

    public void OnYouJiHuaXueJiChuExit()
    {
        // The string compared here must match the one OnYouJiHuaXueJiChuDown assigns, or the
        // selected label would go grey when the pointer leaves.
        if (Chm_Chu_Labs.currentNode != "有机化学基础")
            Lab3D.GetChildGameObjectStartsWith(gmeButtonYouJiHuaXueJiChu, "底层").GetComponent<Text>().color = new Color(0.6039216f, 0.6039216f, 0.6039216f);
    }
}
