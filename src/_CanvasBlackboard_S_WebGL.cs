/*
 * Drives a tabbed notes board for the current scene. Start copies localized headings and tag names
 * from Lab3D.languagesDic into Lab3D's static fields, then opens the first tab. Btn_blackboard
 * loads the scene's notes text, cuts out the section between that tab's tags, writes it to
 * noteText and restyles the five tab labels. Update resizes the scrollbar and scrolls the text
 * every frame. Two tabs pass their text through ReplceSYMD or ReplceStr, which turn '&'-based
 * markers into spawned marker objects kept in fuHaos_SYMD or fuHaos_SYYL until another tab opens;
 * the remaining methods handle close, quit, home and a mouse-control flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

public class _CanvasBlackboard_S_WebGL : MonoBehaviour
{
    public Text gmeNameOfShiYan;
    /// <summary>
    /// The five tab label objects. Btn_blackboard reads a Text component from each to reset them
    /// all to white and normal weight and then make the selected one bold in the highlight colour,
    /// so each must carry a Text.
    /// </summary>
    public GameObject gmeSYMD;
    public GameObject gmeSYYL;
    public GameObject gmeSYQC;
    public GameObject gmeSYBZ;
    public GameObject gmeSYJL;
    public GameObject gmeClose;
    public GameObject gmeBack;
    public GameObject gmeQuit;
    /// <summary>
    /// Underline images paired with the five tabs. All are made fully transparent on every switch,
    /// and only the selected tab's image gets the opaque highlight colour.
    /// </summary>
    public Image image_SYMD;
    public Image image_SYYL;
    public Image image_SYQC;
    public Image image_SYBZ;
    public Image image_SYJL;
    public GameObject gmeRawImageMask;
    /// <summary>
    /// Must carry both a Text and a RectTransform. It holds the scrolled notes text, its Text is
    /// read as noteText, and it is the parent of every spawned marker.
    /// </summary>
    public GameObject gmeTextNote;
    /// <summary>
    /// Needs a Scrollbar component. In the offset formula a value of 1 means top (no offset) and 0
    /// means fully scrolled down.
    /// </summary>
    public GameObject gmeScrollBar;
    /// <summary>
    /// Shows the selected tab's heading, taken from the Lab3D language string for that tab.
    /// </summary>
    public Text title;

    private Text noteText;
    private float scrollVValue1;
    /// <summary>
    /// This is the same RectTransform that noteText's GetComponent returns, since both come from
    /// gmeTextNote, so Update and Btn_blackboard move one object through either reference.
    /// </summary>
    private RectTransform rectTransformTextNote;
    /// <summary>
    /// Start gives each listed object PointerDown and PointerUp entries that raise and clear
    /// Lab3D.isMouseCtrlButton; objects added to the list after Start get none.
    /// </summary>
    public List<GameObject> list_AddMouseCtrl = new List<GameObject>();

    /// <summary>
    /// Parent of this object, set in Start. Its Canvas component is passed to
    /// TextMoveHelper.GetPosAtText for each marker, so the parent must have a Canvas.
    /// </summary>
    private GameObject gmeCanvasNotesSub1;
    //记录光标数量及位置
    List<GameObject> fuHaos_SYYL = new List<GameObject>();
    /// <summary>
    /// fuHaos_SYYL above holds markers spawned by ReplceStr, including calls reached through
    /// ReplceSYMD; this list holds those spawned by ReplceSYMD itself. Btn_blackboard destroys each
    /// list's objects when a tab other than its own opens.
    /// </summary>
    List<GameObject> fuHaos_SYMD = new List<GameObject>();
    //
    String strLast;
    string enterStr;
    //
    bool isFirstUpdate = false;

    /// <summary>
    /// Runs once before the first Update. The language strings are copied before the final
    /// Btn_blackboard call because that call reads them for the tab tags, the fallback text and the
    /// title.
    /// </summary>
    void Start()
    {
        //获取父物体
        gmeCanvasNotesSub1 = this.gameObject.transform.parent.gameObject;
        //
        gmeNameOfShiYan.text = Lab3D.currentSceneTitleName;
        //
        noteText = gmeTextNote.GetComponent<Text>();
        scrollVValue1 = gmeScrollBar.GetComponent<Scrollbar>().value;
        //
        rectTransformTextNote = gmeTextNote.GetComponent<RectTransform>();

        //
        for (int i = 0; i < list_AddMouseCtrl.Count; i++)
        {
            //为button添加监听的方法
            AddTriggerListener(list_AddMouseCtrl[i], EventTriggerType.PointerDown, SetTrue_IsMouseCtrlButton);
            // Down sets the flag and up clears it. The EventSystem sends PointerUp to the object
            // that received the PointerDown, so the flag also clears when the release happens off
            // the control.
            AddTriggerListener(list_AddMouseCtrl[i], EventTriggerType.PointerUp, SetFalse_IsMouseCtrlButton);
        }
        enterStr = "Enter";

        //黑板内容
        Lab3D.languageSYJJStr = Lab3D.languagesDic["SYJJ"];
        Lab3D.languageSYMDStr = Lab3D.languagesDic["SYMD"];
        Lab3D.languageSYQCStr = Lab3D.languagesDic["SYQC"];
        Lab3D.languageSYBZStr = Lab3D.languagesDic["SYBZ"];
        Lab3D.languageSYJLStr = Lab3D.languagesDic["SYJL"];
        Lab3D.languageSYYLStr = Lab3D.languagesDic["SYYL"];
        Lab3D.languageSYJJJudgeStr = Lab3D.languagesDic["SYJJ:"];
        Lab3D.languageSYMDJudgeStr = Lab3D.languagesDic["SYMD:"];
        Lab3D.languageSYQCJudgeStr = Lab3D.languagesDic["SYQC:"];
        Lab3D.languageSYBZJudgeStr = Lab3D.languagesDic["SYBZ:"];
        Lab3D.languageSYJLJudgeStr = Lab3D.languagesDic["SYJL:"];
        Lab3D.languageSYYLJudgeStr = Lab3D.languagesDic["SYYL:"];

        // Opens the first tab. strLast is still null here, so the same-tab guard in Btn_blackboard
        // cannot return early.
        Btn_blackboard("gmeSYMD");
    }

    /// <summary>
    /// Recomputes the scrollbar and text offset every frame, so the placement made at the end of
    /// Btn_blackboard lasts only until the next Update.
    /// </summary>
    void Update()
    {
        float noteTextHeight = noteText.GetComponent<RectTransform>().sizeDelta.y;
        float textRenderedHeight = noteText.preferredHeight;
        //设置文本的位置
        rectTransformTextNote.anchoredPosition = new Vector3(0, 0, 0);

        //设置黑板滚轴的大小
        float scrollBarSize = noteTextHeight / textRenderedHeight;
        // scrollBarSize is the visible fraction: a 300-unit box over 600 units of rendered text
        // gives 0.5, and a value of 1 or less means the text does not fit. A preferredHeight of 0
        // gives infinity, or NaN for 0/0, and both take the hidden branch.
        if (scrollBarSize <= 1)
        {
            gmeScrollBar.SetActive(true);
            // The offset is the overflow times (1 - value). With 600 rendered and 300 visible,
            // value 1 leaves the text at 0 and value 0 moves it up by 300, showing the end of the
            // text.
            gmeScrollBar.GetComponent<Scrollbar>().size = scrollBarSize;
            //设置文本显示的位置
            noteText.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, (textRenderedHeight - noteTextHeight) * (1 - gmeScrollBar.GetComponent<Scrollbar>().value));
        }
        else
        {
            // When the text fits, the bar is reset to full size and the top position before being
            // hidden.
            gmeScrollBar.GetComponent<Scrollbar>().size = 1;
            gmeScrollBar.GetComponent<Scrollbar>().value = 1;
            gmeScrollBar.SetActive(false);
        }

        // Runs the title lookup once. The translated name replaces the raw scene title set in
        // Start unless the dictionary entry for that title is empty.
        if (!isFirstUpdate)
        {
            isFirstUpdate = true;
            //词条句子更换
            if (Lab3D.languagesDic[Lab3D.currentSceneTitleName] != "")
            {
                gmeNameOfShiYan.text = Lab3D.languagesDic[Lab3D.currentSceneTitleName];
            }
            else
            {
                gmeNameOfShiYan.text = Lab3D.currentSceneTitleName;
            }
        }
    }

    /// <summary>
    /// Called with a tab object's name. A name other than the five tab names loads no text but
    /// still updates strLast, resets the scrollbar and unhighlights every tab.
    /// </summary>
    public void Btn_blackboard(string strCurrent)
    {
        // Repeated clicks on the open tab do nothing, which also keeps that tab's markers from
        // being spawned a second time.
        if (strLast == strCurrent)
        {
            return;
        }

        //切换Text字符
        string strSYMD, strSYYL, strSYQC, strSYBZ, strSYJL;
        int index;
        if (strCurrent == "gmeSYMD")
        {
            // Prefers the notes asset whose name carries the language suffix and falls back to the
            // unsuffixed one. The loaded object's ToString output is used as the text.
            if (Resources.Load(Lab3D.currentSceneNotesName + Lab3D.languageStr) != null)
            {
                strSYMD = Resources.Load(Lab3D.currentSceneNotesName + Lab3D.languageStr).ToString();
            }
            else
            {
                strSYMD = Resources.Load(Lab3D.currentSceneNotesName).ToString();
            }
            //去除符号
            index = strSYMD.IndexOf("#");
            // Deletes every '#' and then every '&' one at a time by splicing around the found
            // index, so the section cut out below contains neither character.
            while (index != -1)
            {
                strSYMD = strSYMD.Substring(0, index) + strSYMD.Substring(index + 1, strSYMD.Length - index - 1);
                index = strSYMD.IndexOf("#");
            }
            index = strSYMD.IndexOf("&");
            while (index != -1)
            {
                strSYMD = strSYMD.Substring(0, index) + strSYMD.Substring(index + 1, strSYMD.Length - index - 1);
                index = strSYMD.IndexOf("&");
            }
            //
            int index2 = strSYMD.IndexOf("<" + Lab3D.languageSYMDJudgeStr + ">");
            // The opening tag is '<' + tag + '>' and the closing tag is '<' + tag + '/>'.
            int index3 = strSYMD.IndexOf("<" + Lab3D.languageSYMDJudgeStr + "/>");
            string destr;
            // Example with a 5-character tag, opening tag at 100 and closing tag at 200: start =
            // 100+9+5 = 114 and length = 200-100-10-5 = 85. That keeps characters 114 to 198,
            // skipping the 7-character tag, the next 7 characters and the single character before
            // the closing tag. Without an opening tag, the heading plus '&' is shown instead.
            if (index2 != -1)
            {
                destr = strSYMD.Substring(index2 + 9 + Lab3D.languageSYMDJudgeStr.Length, index3 - index2 - 10 - Lab3D.languageSYMDJudgeStr.Length);
            }
            else
            {
                destr = Lab3D.languageSYMDStr + "&";
            }
            // Spaces are tripled before the markers are processed, so the spaces that ReplceStr
            // later puts in place of '&' stay single.
            noteText.text = ChangeSpace(destr);
            // Only this tab and the next one run marker processing; the other three tabs show
            // their text as extracted.
            ReplceSYMD(noteText.text);

            title.text = Lab3D.languageSYMDStr;
        }
        else if (strCurrent == "gmeSYYL")
        {
            // Same loading, stripping and tag extraction as the first tab, using this tab's tag
            // and heading.
            if (Resources.Load(Lab3D.currentSceneNotesName + Lab3D.languageStr) != null)
            {
                strSYYL = Resources.Load(Lab3D.currentSceneNotesName + Lab3D.languageStr).ToString();
            }
            else
            {
                strSYYL = Resources.Load(Lab3D.currentSceneNotesName).ToString();
            }
            //去除符号
            index = strSYYL.IndexOf("#");
            while (index != -1)
            {
                strSYYL = strSYYL.Substring(0, index) + strSYYL.Substring(index + 1, strSYYL.Length - index - 1);
                index = strSYYL.IndexOf("#");
            }
            index = strSYYL.IndexOf("&");
            while (index != -1)
            {
                strSYYL = strSYYL.Substring(0, index) + strSYYL.Substring(index + 1, strSYYL.Length - index - 1);
                index = strSYYL.IndexOf("&");
            }
            //
            int index2 = strSYYL.IndexOf("<" + Lab3D.languageSYYLJudgeStr + ">");
            int index3 = strSYYL.IndexOf("<" + Lab3D.languageSYYLJudgeStr + "/>");
            string destr;
            if (index2 != -1)
            {
                destr = strSYYL.Substring(index2 + 9 + Lab3D.languageSYYLJudgeStr.Length, index3 - index2 - 10 - Lab3D.languageSYYLJudgeStr.Length);
            }
            else
            {
                // For this tab the appended '&' is later turned by ReplceStr into a space with a
                // marker at it.
                destr = Lab3D.languageSYYLStr + "&";
            }
            noteText.text = ChangeSpace(destr);
            ReplceStr(noteText.text);

            title.text = Lab3D.languageSYYLStr;
        }
        else if (strCurrent == "gmeSYQC")
        {
            // Same steps as above, with no marker processing afterwards.
            if (Resources.Load(Lab3D.currentSceneNotesName + Lab3D.languageStr) != null)
            {
                strSYQC = Resources.Load(Lab3D.currentSceneNotesName + Lab3D.languageStr).ToString();
            }
            else
            {
                strSYQC = Resources.Load(Lab3D.currentSceneNotesName).ToString();
            }
            //去除符号
            index = strSYQC.IndexOf("#");
            while (index != -1)
            {
                strSYQC = strSYQC.Substring(0, index) + strSYQC.Substring(index + 1, strSYQC.Length - index - 1);
                index = strSYQC.IndexOf("#");
            }
            index = strSYQC.IndexOf("&");
            while (index != -1)
            {
                strSYQC = strSYQC.Substring(0, index) + strSYQC.Substring(index + 1, strSYQC.Length - index - 1);
                index = strSYQC.IndexOf("&");
            }
            //
            int index2 = strSYQC.IndexOf("<" + Lab3D.languageSYQCJudgeStr + ">");
            int index3 = strSYQC.IndexOf("<" + Lab3D.languageSYQCJudgeStr + "/>");
            string destr;
            if (index2 != -1)
            {
                destr = strSYQC.Substring(index2 + 9 + Lab3D.languageSYQCJudgeStr.Length, index3 - index2 - 10 - Lab3D.languageSYQCJudgeStr.Length);
            }
            else
            {
                destr = Lab3D.languageSYQCStr + "&";
            }
            noteText.text = ChangeSpace(destr);

            title.text = Lab3D.languageSYQCStr;
        }
        else if (strCurrent == "gmeSYBZ")
        {
            if (Resources.Load(Lab3D.currentSceneNotesName + Lab3D.languageStr) != null)
            {
                strSYBZ = Resources.Load(Lab3D.currentSceneNotesName + Lab3D.languageStr).ToString();
            }
            else
            {
                strSYBZ = Resources.Load(Lab3D.currentSceneNotesName).ToString();
            }
            //去除符号
            index = strSYBZ.IndexOf("#");
            while (index != -1)
            {
                strSYBZ = strSYBZ.Substring(0, index) + strSYBZ.Substring(index + 1, strSYBZ.Length - index - 1);
                index = strSYBZ.IndexOf("#");
            }
            index = strSYBZ.IndexOf("&");
            while (index != -1)
            {
                strSYBZ = strSYBZ.Substring(0, index) + strSYBZ.Substring(index + 1, strSYBZ.Length - index - 1);
                index = strSYBZ.IndexOf("&");
            }
            //
            int index2 = strSYBZ.IndexOf("<" + Lab3D.languageSYBZJudgeStr + ">");
            int index3 = strSYBZ.IndexOf("<" + Lab3D.languageSYBZJudgeStr + "/>");
            string destr;
            if (index2 != -1)
            {
                destr = strSYBZ.Substring(index2 + 9 + Lab3D.languageSYBZJudgeStr.Length, index3 - index2 - 10 - Lab3D.languageSYBZJudgeStr.Length);
            }
            else
            {
                destr = Lab3D.languageSYBZStr + "&";
            }
            noteText.text = ChangeSpace(destr);

            title.text = Lab3D.languageSYBZStr;
        }
        else if (strCurrent == "gmeSYJL")
        {
            if (Resources.Load(Lab3D.currentSceneNotesName + Lab3D.languageStr) != null)
            {
                strSYJL = Resources.Load(Lab3D.currentSceneNotesName + Lab3D.languageStr).ToString();
            }
            else
            {
                strSYJL = Resources.Load(Lab3D.currentSceneNotesName).ToString();
            }
            //去除符号
            index = strSYJL.IndexOf("#");
            while (index != -1)
            {
                strSYJL = strSYJL.Substring(0, index) + strSYJL.Substring(index + 1, strSYJL.Length - index - 1);
                index = strSYJL.IndexOf("#");
            }
            index = strSYJL.IndexOf("&");
            while (index != -1)
            {
                strSYJL = strSYJL.Substring(0, index) + strSYJL.Substring(index + 1, strSYJL.Length - index - 1);
                index = strSYJL.IndexOf("&");
            }
            //
            int index2 = strSYJL.IndexOf("<" + Lab3D.languageSYJLJudgeStr + ">");
            int index3 = strSYJL.IndexOf("<" + Lab3D.languageSYJLJudgeStr + "/>");
            string destr;
            if (index2 != -1)
            {
                destr = strSYJL.Substring(index2 + 9 + Lab3D.languageSYJLJudgeStr.Length, index3 - index2 - 10 - Lab3D.languageSYJLJudgeStr.Length);
            }
            else
            {
                destr = Lab3D.languageSYJLStr + "&";
            }
            noteText.text = ChangeSpace(destr);

            title.text = Lab3D.languageSYJLStr;
        }

        //
        strLast = strCurrent;

        //滚动条
        float noteTextHeight, textRenderedHeight;
        // Same sizing as Update, but localPosition is set to (0, -25) and the offset carries an
        // extra factor of 10. The next Update resets the position and recomputes the offset
        // without that factor.
        noteTextHeight = noteText.GetComponent<RectTransform>().sizeDelta.y;
        textRenderedHeight = noteText.preferredHeight;
        rectTransformTextNote.localPosition = new Vector3(0, -25f, 0);
        float scrollBarSize = noteTextHeight / textRenderedHeight;
        if (scrollBarSize <= 1)
        {
            gmeScrollBar.SetActive(true);
            gmeScrollBar.GetComponent<Scrollbar>().size = scrollBarSize;
            noteText.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, (textRenderedHeight - noteTextHeight) * (1 - gmeScrollBar.GetComponent<Scrollbar>().value) * 10f);
        }
        else
        {
            gmeScrollBar.GetComponent<Scrollbar>().size = 1;
            gmeScrollBar.GetComponent<Scrollbar>().value = 1;
            gmeScrollBar.SetActive(false);
        }
        // Every tab switch starts at the top of its text, whether or not the bar is shown.
        gmeScrollBar.GetComponent<Scrollbar>().value = 1;

        //字体颜色变化
        gmeSYMD.GetComponent<Text>().color = new Color(1, 1, 1);
        // Every label is first reset to white and normal weight, so only the one chosen below
        // stays highlighted.
        gmeSYMD.GetComponent<Text>().fontStyle = FontStyle.Normal;
        gmeSYYL.GetComponent<Text>().color = new Color(1, 1, 1);
        gmeSYYL.GetComponent<Text>().fontStyle = FontStyle.Normal;
        gmeSYQC.GetComponent<Text>().color = new Color(1, 1, 1);
        gmeSYQC.GetComponent<Text>().fontStyle = FontStyle.Normal;
        gmeSYBZ.GetComponent<Text>().color = new Color(1, 1, 1);
        gmeSYBZ.GetComponent<Text>().fontStyle = FontStyle.Normal;
        gmeSYJL.GetComponent<Text>().color = new Color(1, 1, 1);
        gmeSYJL.GetComponent<Text>().fontStyle = FontStyle.Normal;

        // Alpha 0 hides all underline images; the selected tab's image gets an opaque colour
        // below.
        Color co = new Color(1, 1, 1, 0);
        image_SYMD.color = co;
        image_SYYL.color = co;
        image_SYQC.color = co;
        image_SYBZ.color = co;
        image_SYJL.color = co;

        // The label text and its underline image use the same highlight colour.
        if (strCurrent == "gmeSYMD")
        {
            gmeSYMD.GetComponent<Text>().color = new Color(1f, 0.6901961f, 0.44705883f);
            gmeSYMD.GetComponent<Text>().fontStyle = FontStyle.Bold;
            image_SYMD.color = new Color(1f, 0.6901961f, 0.44705883f);
        }
        else if (strCurrent == "gmeSYYL")
        {
            gmeSYYL.GetComponent<Text>().color = new Color(1f, 0.6901961f, 0.44705883f);
            gmeSYYL.GetComponent<Text>().fontStyle = FontStyle.Bold;
            image_SYYL.color = new Color(1f, 0.6901961f, 0.44705883f);
        }
        else if (strCurrent == "gmeSYQC")
        {
            gmeSYQC.GetComponent<Text>().color = new Color(1f, 0.6901961f, 0.44705883f);
            gmeSYQC.GetComponent<Text>().fontStyle = FontStyle.Bold;
            image_SYQC.color = new Color(1f, 0.6901961f, 0.44705883f);
        }
        else if (strCurrent == "gmeSYBZ")
        {
            gmeSYBZ.GetComponent<Text>().color = new Color(1f, 0.6901961f, 0.44705883f);
            gmeSYBZ.GetComponent<Text>().fontStyle = FontStyle.Bold;
            image_SYBZ.color = new Color(1f, 0.6901961f, 0.44705883f);
        }
        else if (strCurrent == "gmeSYJL")
        {
            gmeSYJL.GetComponent<Text>().color = new Color(1f, 0.6901961f, 0.44705883f);
            gmeSYJL.GetComponent<Text>().fontStyle = FontStyle.Bold;
            image_SYJL.color = new Color(1f, 0.6901961f, 0.44705883f);
        }

        //清除其他页的光标
        if (strCurrent != "gmeSYYL" && fuHaos_SYYL.Count != 0)
        {
            // Markers belong to their tab's text, so they are destroyed whenever another tab
            // opens. Destroy takes effect at the end of the frame.
            for (int i = 0; i < fuHaos_SYYL.Count; i++)
            {
                Destroy(fuHaos_SYYL[i]);
            }
        }
        // Same clearing for markers spawned by ReplceSYMD.
        if (strCurrent != "gmeSYMD" && fuHaos_SYMD.Count != 0)
        {
            for (int i = 0; i < fuHaos_SYMD.Count; i++)
            {
                Destroy(fuHaos_SYMD[i]);
            }
        }
    }

    /// <summary>
    /// Handles the first '&amp;&amp;' in the shown text: collapses it to '&amp;', spawns a marker
    /// where TextMoveHelper places '&amp;&amp;', then hands the shortened string to ReplceStr for
    /// the remaining markers.
    /// </summary>
    void ReplceSYMD(string strSYMD)
    {
        if (strSYMD.Contains("&&"))
        {
            strSYMD = new Regex("&&").Replace(strSYMD, "&", 1);
            GameObject obj = Instantiate(Resources.Load<GameObject>("SceneNote/gmeSceneNotesFuhao"));
            obj.transform.SetParent(gmeTextNote.transform);
            obj.transform.localScale = Vector3.one;
            obj.transform.localEulerAngles = Vector3.zero;
            // The position is read before the Text is updated below, while the displayed text
            // still contains the '&&' being looked up.
            obj.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "&&", 1) + new Vector3(0, 0, 0);
            fuHaos_SYMD.Add(obj);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
        }
    }

    //设置字符显示位置
    void ReplceStr(string strSYMD)
    {
        //处理光标位置显示格式
        if (strSYMD.Contains("(&)"))
        {
            // Each call handles only the first occurrence of the first pattern that matches in
            // this order, spawns one marker, shows the new string and recurses. Regex.Replace with
            // a count of 1 limits each call to one match, and recursion ends only when no '&'
            // remains.
            strSYMD = new Regex("\\(&\\)").Replace(strSYMD, "&", 1);
            // Every branch spawns the same prefab under gmeTextNote with unit scale and zero
            // rotation, so the marker moves with the scrolled text.
            GameObject fuhao1 = Instantiate(Resources.Load<GameObject>("SceneNote/gmeSceneNotesFuhao"));
            fuhao1.transform.SetParent(gmeTextNote.transform);
            fuhao1.transform.localScale = Vector3.one;
            fuhao1.transform.localEulerAngles = Vector3.zero;
            // The lookup runs on the Text still showing the old string, so the pattern is found
            // there. The fourth argument and the added offset differ from branch to branch.
            fuhao1.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "(&)", 7) + new Vector3(-0.25f, 3f, 0);
            // Markers from every branch of this method go into fuHaos_SYYL.
            fuHaos_SYYL.Add(fuhao1);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
        }
        else if (strSYMD.Contains("(#)"))
        {
            // '(#)' also becomes '&', so the leftover '&' is handled by a later call that spawns a
            // second marker.
            strSYMD = new Regex("\\(#\\)").Replace(strSYMD, "&", 1);
            GameObject fuhao2 = Instantiate(Resources.Load<GameObject>("SceneNote/gmeSceneNotesFuhao"));
            fuhao2.transform.SetParent(gmeTextNote.transform);
            fuhao2.transform.localScale = Vector3.one;
            fuhao2.transform.localEulerAngles = Vector3.zero;
            fuhao2.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "(#)", 10) + new Vector3(-0.25f, 3f, 0);
            fuHaos_SYYL.Add(fuhao2);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
        }
        else if (strSYMD.Contains("（&）"))
        {
            // Full-width parentheses need no escaping in the pattern.
            strSYMD = new Regex("（&）").Replace(strSYMD, "&", 1);
            GameObject fuhao3 = Instantiate(Resources.Load<GameObject>("SceneNote/gmeSceneNotesFuhao"));
            fuhao3.transform.SetParent(gmeTextNote.transform);
            fuhao3.transform.localScale = Vector3.one;
            fuhao3.transform.localEulerAngles = Vector3.zero;
            fuhao3.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "（&）", 7) + new Vector3(-0.25f, 3f, 0);
            fuHaos_SYYL.Add(fuhao3);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
        }
        else if (strSYMD.Contains("(&/"))
        {
            strSYMD = new Regex("\\(&/").Replace(strSYMD, "&", 1);
            GameObject fuhao4 = Instantiate(Resources.Load<GameObject>("SceneNote/gmeSceneNotesFuhao"));
            fuhao4.transform.SetParent(gmeTextNote.transform);
            fuhao4.transform.localScale = Vector3.one;
            fuhao4.transform.localEulerAngles = Vector3.zero;
            fuhao4.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "(&/", 7) + new Vector3(-0.25f, 3f, 0);
            fuHaos_SYYL.Add(fuhao4);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
        }
        //编辑区域
        else if (strSYMD.Contains("1&"))
        {
            // '1&' becomes a bare '&', dropping the digit. 'a1&b' turns into 'a&b' with one
            // marker, and the next call turns that into 'a b' with a second marker.
            strSYMD = new Regex("1&").Replace(strSYMD, "&", 1);
            GameObject fuhao5 = Instantiate(Resources.Load<GameObject>("SceneNote/gmeSceneNotesFuhao"));
            fuhao5.transform.SetParent(gmeTextNote.transform);
            fuhao5.transform.localScale = Vector3.one;
            fuhao5.transform.localEulerAngles = Vector3.zero;
            fuhao5.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "1&", 7) + new Vector3(-0.25f, 3f, 0);
            fuHaos_SYYL.Add(fuhao5);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
        }
        else if (strSYMD.Contains("2&"))
        {
            strSYMD = new Regex("2&").Replace(strSYMD, "&", 1);
            GameObject fuhao6 = Instantiate(Resources.Load<GameObject>("SceneNote/gmeSceneNotesFuhao"));
            fuhao6.transform.SetParent(gmeTextNote.transform);
            fuhao6.transform.localScale = Vector3.one;
            fuhao6.transform.localEulerAngles = Vector3.zero;
            // Unlike the other digit branches, this one passes 1 as the fourth argument and adds
            // no horizontal offset.
            fuhao6.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "2&", 1) + new Vector3(0f, 3f, 0);
            fuHaos_SYYL.Add(fuhao6);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
        }
        else if (strSYMD.Contains("3&"))
        {
            strSYMD = new Regex("3&").Replace(strSYMD, "&", 1);
            GameObject fuhao7 = Instantiate(Resources.Load<GameObject>("SceneNote/gmeSceneNotesFuhao"));
            fuhao7.transform.SetParent(gmeTextNote.transform);
            fuhao7.transform.localScale = Vector3.one;
            fuhao7.transform.localEulerAngles = Vector3.zero;
            fuhao7.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "3&", 7) + new Vector3(-0.3f, 3f, 0);
            fuHaos_SYYL.Add(fuhao7);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
        }
        else if (strSYMD.Contains("4&"))
        {
            strSYMD = new Regex("4&").Replace(strSYMD, "&", 1);
            GameObject fuhao8 = Instantiate(Resources.Load<GameObject>("SceneNote/gmeSceneNotesFuhao"));
            fuhao8.transform.SetParent(gmeTextNote.transform);
            fuhao8.transform.localScale = Vector3.one;
            fuhao8.transform.localEulerAngles = Vector3.zero;
            fuhao8.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "4&", 7) + new Vector3(-0.3f, 3f, 0);
            fuHaos_SYYL.Add(fuhao8);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
        }
        else if (strSYMD.Contains("5&"))
        {
            strSYMD = new Regex("5&").Replace(strSYMD, "&", 1);
            GameObject fuhao9 = Instantiate(Resources.Load<GameObject>("SceneNote/gmeSceneNotesFuhao"));
            fuhao9.transform.SetParent(gmeTextNote.transform);
            fuhao9.transform.localScale = Vector3.one;
            fuhao9.transform.localEulerAngles = Vector3.zero;
            fuhao9.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "5&", 7) + new Vector3(-0.3f, 3f, 0);
            fuHaos_SYYL.Add(fuhao9);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
        }
        else if (strSYMD.Contains("6&"))
        {
            strSYMD = new Regex("6&").Replace(strSYMD, "&", 1);
            GameObject fuhao10 = Instantiate(Resources.Load<GameObject>("SceneNote/gmeSceneNotesFuhao"));
            fuhao10.transform.SetParent(gmeTextNote.transform);
            fuhao10.transform.localScale = Vector3.one;
            fuhao10.transform.localEulerAngles = Vector3.zero;
            fuhao10.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "6&", 7) + new Vector3(-0.25f, 3f, 0);
            fuHaos_SYYL.Add(fuhao10);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
        }
        else if (strSYMD.Contains("7&"))
        {
            // '7&' keeps its digit and becomes '7光&', which no earlier pattern matches, so the
            // next call reaches the '光&' branch. 'x7&' gives 'x7光&' and then 'x7 ', spawning two
            // markers.
            strSYMD = new Regex("7&").Replace(strSYMD, "7光&", 1);
            GameObject fuhao11 = Instantiate(Resources.Load<GameObject>("SceneNote/gmeSceneNotesFuhao"));
            fuhao11.transform.SetParent(gmeTextNote.transform);
            fuhao11.transform.localScale = Vector3.one;
            fuhao11.transform.localEulerAngles = Vector3.zero;
            fuhao11.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "7&", 7) + new Vector3(-15f, 3f, 0);
            fuHaos_SYYL.Add(fuhao11);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
        }
        //去除重复的“&”
        else if (strSYMD.Contains("&&"))
        {
            // Checked after the specific patterns, so a doubled '&' collapses by one per call.
            // '&&&' takes two calls to become '&' before the bare '&' branch handles it.
            strSYMD = new Regex("&&").Replace(strSYMD, "&", 1);
            GameObject fuhao12 = Instantiate(Resources.Load<GameObject>("SceneNote/gmeSceneNotesFuhao"));
            fuhao12.transform.SetParent(gmeTextNote.transform);
            fuhao12.transform.localScale = Vector3.one;
            fuhao12.transform.localEulerAngles = Vector3.zero;
            fuhao12.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "&&", 1) + new Vector3(0, 0, 0);
            fuHaos_SYYL.Add(fuhao12);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
        }
        else if (strSYMD.Contains("光&"))
        {
            // Replaces the whole '光&' pair with a single space.
            strSYMD = new Regex("光&").Replace(strSYMD, " ", 1);
            GameObject fuhao13 = Instantiate(Resources.Load<GameObject>("SceneNote/gmeSceneNotesFuhao"));
            fuhao13.transform.SetParent(gmeTextNote.transform);
            fuhao13.transform.localScale = Vector3.one;
            fuhao13.transform.localEulerAngles = Vector3.zero;
            fuhao13.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "光&", 0);
            fuHaos_SYYL.Add(fuhao13);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
        }
        else if (strSYMD.Contains("&"))
        {
            //隐藏&
            strSYMD = new Regex("&").Replace(strSYMD, " ", 1);
            // Last case for any '&' left: it becomes a space, so each '&' ends as blank space with
            // a marker placed at it.
            GameObject fuhao14 = Instantiate(Resources.Load<GameObject>("SceneNote/gmeSceneNotesFuhao"));
            fuhao14.transform.SetParent(gmeTextNote.transform);
            fuhao14.transform.localScale = Vector3.one;
            fuhao14.transform.localEulerAngles = Vector3.zero;
            fuhao14.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "&", 0);
            fuHaos_SYYL.Add(fuhao14);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
        }
    }



    //加宽空格
    string ChangeSpace(string str)
    {
        // Each single space becomes three, so 'a b' gives 'a   b' and a run of n spaces becomes
        // 3n.
        str = str.Replace(" ", "   ");
        return str;
    }

    //左下角"free"按钮
    public void unfree()
    {
        print("free");
        // Clears Lab3D.mouseState; the print output goes to the Unity log.
        Lab3D.mouseState = MouseState.None;
    }

    //关闭黑板
    public void OnClick_CloseButton()
    {
        // Deactivating also stops Update on this component, so the scrollbar is not refreshed
        // until the board is shown again.
        gameObject.SetActive(false);
    }

    //退出按钮：首次点击弹出提示，再次点击退出程序
    public void OnClickQuit()
    {
        // Moves the quit button to layer 0 before either branch runs.
        gmeQuit.layer = 0;
        // GameObject.Find only sees active objects, so an inactive prompt counts as absent and a
        // new one is spawned.
        if (GameObject.Find("_CanvasCanvasRightMenuTitle") == null)
        {
            GameObject objTitle = Instantiate(Resources.Load("UICanvasRightMenuTitle/_CanvasCanvasRightMenuTitle")) as GameObject;
            // Naming the instance is what lets the Find above succeed on the next click, which
            // then quits.
            objTitle.name = "_CanvasCanvasRightMenuTitle";
            GameObject objParent = GameObject.Find("_CanvasNotes");
            objTitle.transform.SetParent(objParent.transform);
            objTitle.transform.localScale = new Vector3(1, 1, 1);
            objTitle.transform.localEulerAngles = Vector3.zero;
            // Keeps x and y from the prefab and sets z to -0.5.
            objTitle.transform.localPosition = new Vector3(objTitle.transform.localPosition.x, objTitle.transform.localPosition.y, -0.5f);
            RectTransform rectTransform = objTitle.GetComponent<RectTransform>();
            UnityEngine.Rect rectt = objParent.GetComponent<RectTransform>().rect;
            // x is minus half the width of _CanvasNotes, so an 800-wide parent places the prompt
            // at -400.
            rectTransform.anchoredPosition = new Vector3(-rectt.width / 2, 0f);
        }
        else
        {
            // Application.Quit has no effect when run in the Unity editor.
            Application.Quit();
        }
    }

    //回到主界面
    public void OnClickHome()
    {
        // AudioListener.pause is global and is not reset by the scene load below, so audio stays
        // paused until other code sets it back to false.
        AudioListener.pause = true;
        // Lab3D's members are static and outlive the loaded scene, so its links and objects are
        // cleared before the scene change.
        Lab3D.RemoveAllLinkeds();
        Lab3D.labObjs.Clear();
        Lab3D.UpdatePlayerAndPlayerControl();
        if (Lab3D.typeOf3D == "VRView")
        {
            UnityEngine.Cursor.visible = true;
        }
        // Switches the display mode from Tour to Classification and notifies the main camera
        // canvas. GameObject.Find returns null if '_CanvasCameraMain' is absent or inactive.
        if (CameraMain_S.NowShowModel == "Tour")
        {
            CameraMain_S.NowShowModel = "Classification";
            GameObject.Find("_CanvasCameraMain").GetComponent<CameraMain_S>().ChangeLEDShow(CameraMain_S.NowShowModel);
        }
        // Single mode unloads every open scene, including the one holding this board.
        UnityEngine.SceneManagement.SceneManager.LoadScene("LabMain", UnityEngine.SceneManagement.LoadSceneMode.Single);
    }

    //监听传参方法
    private void AddTriggerListener(GameObject obj, EventTriggerType eventID, UnityEngine.Events.UnityAction<BaseEventData> action)
    {
        // Reuses an existing EventTrigger or adds one. New entries are appended, so calling this
        // twice for the same object and event makes the action run twice.
        EventTrigger trigger = obj.GetComponent<EventTrigger>();
        if (trigger == null)
        {
            trigger = obj.AddComponent<EventTrigger>();
        }

        // An empty list is swapped for a new one; a non-empty list keeps its entries.
        if (trigger.triggers.Count == 0)
        {
            trigger.triggers = new List<EventTrigger.Entry>();
        }

        // Wraps the given method in a new delegate of the same type before registering it.
        UnityEngine.Events.UnityAction<BaseEventData> callback = new UnityEngine.Events.UnityAction<BaseEventData>(action);
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = eventID;
        entry.callback.AddListener(callback);

        trigger.triggers.Add(entry);
    }
    /// <summary>
    /// Bound to PointerDown in Start; the event data is ignored.
    /// </summary>
    private void SetTrue_IsMouseCtrlButton(BaseEventData arg0)
    {
        Lab3D.isMouseCtrlButton = true;
    }
    /// <summary>
    /// Bound to PointerUp in Start; the event data is ignored.
    /// </summary>
    private void SetFalse_IsMouseCtrlButton(BaseEventData arg0)
    {
        Lab3D.isMouseCtrlButton = false;
    }

}
