/*
 * Shows operation step text in a scroll view and rewrites its line breaks. ShowMessage sets the
 * step label and, unless the text repeats, starts MClearUpExplainMode. That coroutine replaces
 * characters, waits a frame for line data, sizes the scroll content and moves this panel by line
 * count, then inserts a break string at certain line starts chosen by two regexes. Start sets
 * needRePlay only outside VR, so Update reformats the current text once if VR is on later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using System;
using System.Text;
using UnityEngine.SceneManagement;
using vJiGl01UUJfXfNWas3;

public class _MessageTiShi_S : MonoBehaviour {
    /// <summary>
    /// Only the first instance is stored here.
    /// </summary>
    public static _MessageTiShi_S _instance;

    public Text message;
    public Text buZhou;

    public GameObject gmeScrollView;
    public Text message_SV;
    /// <summary>
    /// Found by name in Awake and only set when gmeScrollView is assigned; the coroutine resizes it
    /// on every run.
    /// </summary>
    RectTransform content;
    /// <summary>
    /// The raw text last passed to the coroutine, before replacement and inserted breaks, so
    /// ShowMessage can skip a repeat.
    /// </summary>
    string lastCaoZuo;
    private int i = 0;
    private float height = 0f;
    private bool needRePlay = false;

    private readonly string strRegex = @""+""+DyyVDbaRvM1YfIq9il.KX0HrYNeb(133);
    private readonly string strRegexFirst = @""+""+DyyVDbaRvM1YfIq9il.KX0HrYNeb(1776);
    StringBuilder mExpalinText;
    IList<UILineInfo> mExpalinTextLine;

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }

        if (gmeScrollView)
        {
            gmeScrollView.SetActive(true);
            content = Lab3D.GetChildGameObjectByName(gmeScrollView, DyyVDbaRvM1YfIq9il.KX0HrYNeb(141028)).GetComponent<RectTransform>();
        }
    }

    void Start () {
        needRePlay = !CameraMain_S.IsVR;
        message.gameObject.SetActive(false);
    }

    void Update () {
        if (CameraMain_S.IsVR)
        {
            if (needRePlay)
            {
                needRePlay = false;
                StartCoroutine(MClearUpExplainMode(message_SV, message_SV.text));
            }
        }
    }

    public void ShowMessage(string id, string caozuo)
    {
        buZhou.text = id;

        // message_SV holds the reformatted text, which may differ from the raw caozuo, so the
        // lastCaoZuo check below also catches repeats.
        if (message_SV.text == caozuo)
        {
            return;
        }

        if (lastCaoZuo == caozuo)
        {
            return;
        }

        StartCoroutine(MClearUpExplainMode(message_SV, caozuo));
    }

    /// <summary>
    /// 格式化说明文本模式
    /// 格式化文本换行
    /// </summary>
    IEnumerator MClearUpExplainMode(Text _component, string _text)
    {
        this.lastCaoZuo = _text;
        _component.text = ChangeSpace(_text);//字符替换
        // Waits a frame so cachedTextGenerator has lines for the new text before they are counted.
        yield return null;
        if (this.message_SV.cachedTextGenerator.lines.Count > 4)
        {
            // Six lines give a height of 6 × 19.41 + 5 = 121.46; four or fewer keep 70.
            this.content.sizeDelta = new Vector2(this.content.sizeDelta.x, this.message_SV.cachedTextGenerator.lines.Count * 19.41f + 5f);
        }//文本行数大于4时，设置渲染框大小
        else
        {
            this.content.sizeDelta = new Vector2(this.content.sizeDelta.x, 70);
        }//否则渲染框默认长度赋值为70
        yield return null;
        this.mExpalinTextLine = _component.cachedTextGenerator.lines;//返回渲染控件的一行文本集合
        // Two lines put the panel at y 15, three at y 35, zero or one at y 0, and more than three
        // at y 55.
        if (this.mExpalinTextLine.Count == 2)
        {
            this.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 15);
        }
        else if (this.mExpalinTextLine.Count == 3)
        {
            this.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 35);
        }
        else if (this.mExpalinTextLine.Count <= 3)
        {
            this.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        }
        else
        {
            this.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 55);
        }//更改文本重定位位置
        int indexNext = -1;
        // Inserts go into a copy while indexes are read from the unchanged component text, so the
        // length already added to the copy is added to each index.
        mExpalinText = new StringBuilder(_component.text);
        for (int i = 0; i < this.mExpalinTextLine.Count; ++i)
        {
            char charBefore = _component.text[this.mExpalinTextLine[i].startCharIdx];
            if (Regex.IsMatch(charBefore.ToString(), this.strRegex))
            {
                indexNext = this.mExpalinTextLine[i].startCharIdx - 1;
                // The break goes one character before the line's first character; a line starting
                // at 10 inserts at 9 in the original text.
                mExpalinText.Insert(indexNext + mExpalinText.Length - _component.text.Length, DyyVDbaRvM1YfIq9il.KX0HrYNeb(1916));
            }
            else if (i > 0)
            {
                charBefore = _component.text[this.mExpalinTextLine[i].startCharIdx];
                if (Regex.IsMatch(charBefore.ToString(), this.strRegexFirst))
                {
                    charBefore = _component.text[this.mExpalinTextLine[i].startCharIdx - 1];
                    if (Regex.IsMatch(charBefore.ToString(), this.strRegexFirst))
                    {
                        int index = this.mExpalinTextLine[i].startCharIdx - 2;
                        // A run starting at 18 and reaching a line start at 20 inserts at 18. The
                        // walk stops before index 0, so a run reaching the start of the text gets
                        // no break.
                        while (index > 0)
                        {
                            charBefore = _component.text[index];
                            if (!Regex.IsMatch(charBefore.ToString(), this.strRegexFirst))
                            {
                                mExpalinText.Insert(index + 1 + mExpalinText.Length - _component.text.Length, DyyVDbaRvM1YfIq9il.KX0HrYNeb(1916));
                                break;
                            }
                            index--;
                        }
                    }
                }
            }
        }
        _component.text = mExpalinText.ToString();//渲染文本
    }//格式化说明文本模式

    /// <summary>
    /// Replaces every occurrence of one looked-up string with another before the text is laid out.
    /// </summary>
    string ChangeSpace(string str)
    {
        return str.Replace(DyyVDbaRvM1YfIq9il.KX0HrYNeb(150), DyyVDbaRvM1YfIq9il.KX0HrYNeb(1972));
    }

    /// <summary>
    /// Replaces every occurrence of one looked-up string with the same break string the formatter
    /// inserts.
    /// </summary>
    string ChangeReturn(string str) {
        return str.Replace(DyyVDbaRvM1YfIq9il.KX0HrYNeb(18232), DyyVDbaRvM1YfIq9il.KX0HrYNeb(1916));
    }

    public void UnFree()
    {
        // Resets the shared Lab3D mouse state to None.
        Lab3D.mouseState = MouseState.None;
    }
}
