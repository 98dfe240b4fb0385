/*
 * Lays out a note's Text by how many lines Unity's text generator produced, and pads explanation
 * text with full-width spaces. GetTextLines is a coroutine that picks a branch from the starting
 * line count. It then sets the content height and this object's anchored position, re-checking
 * each frame until there are more than four lines. MClearUpExplainMode assigns the text and waits
 * one frame so cachedTextGenerator holds its lines. It then builds a padded copy from those line
 * starts and assigns it back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System.Text.RegularExpressions;
using System.Text;

public class NoteComposing : MonoBehaviour
{
    /// <summary>
    /// Matches a string made only of underscores, hyphens, &gt; and backslashes; it is applied to
    /// single characters.
    /// </summary>
    private readonly string strRegex = @"^[_\->\\]*$";

    private StringBuilder mExpalinText;
    private IList<UILineInfo> mExpalinTextLine;

    void Start()
    {

    }

    void Update()
    {



    }

    IEnumerator GetTextLines(Text message_SV, RectTransform content)
    {
        // The branch is chosen once from the starting line count. With exactly two lines, the
        // object is moved once and the coroutine ends.
        if (message_SV.cachedTextGenerator.lines.Count == 2)
        {
            GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 40);
        }
        else if (message_SV.cachedTextGenerator.lines.Count == 3)
        {
            while (true)
            {
                // The height is 19.41 per line plus 5, so four lines give 82.64.
                content.sizeDelta = new Vector2(content.sizeDelta.x, message_SV.cachedTextGenerator.lines.Count * 19.41f + 5);
                if (message_SV.cachedTextGenerator.lines.Count > 3)
                {
                    GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                }


                if (message_SV.cachedTextGenerator.lines.Count > 4)
                {
                    yield break;

                }

                yield return null;
            }
        }
        else
        {
            // Handles a start with zero, one, or four or more lines. The height stays at 70 while
            // the checks below set the y offset: 15 for one line, 55 for two, 18 for three and 35
            // for more.
            while (true)
            {
                content.sizeDelta = new Vector2(content.sizeDelta.x, 70);
                if (message_SV.cachedTextGenerator.lines.Count == 3)
                {
                    GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 18);
                }

                else if (message_SV.cachedTextGenerator.lines.Count > 3)
                {
                    GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 35);
                }

                if (message_SV.cachedTextGenerator.lines.Count == 2)
                {
                    GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 55);
                }

                if (message_SV.cachedTextGenerator.lines.Count == 1)
                {
                    GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 15);
                }

                if (message_SV.cachedTextGenerator.lines.Count > 4)
                {
                    yield break;
                }

                yield return null;
            }
        }


    }




    /// <summary>
    /// 清除说明模式文字中的特殊符号　例如 ＿ > - \  等
    /// </summary>
    IEnumerator MClearUpExplainMode(Text _component, string _text)
    {
        _component.text = _text;
        // Waiting a frame lets the generator rebuild its lines for the new text before they are
        // read.
        yield return null;

        mExpalinTextLine = _component.cachedTextGenerator.lines;
        int pos_left = -1;
        int inserted = 0;
        mExpalinText = new StringBuilder(_component.text);
        for (int i = 0; i < mExpalinTextLine.Count; i++)
        {
            //判断当前行的第一个字母是否在筛选中
            if (Regex.IsMatch(_component.text[mExpalinTextLine[i].startCharIdx].ToString(), strRegex))
            {
                pos_left = mExpalinTextLine[i].startCharIdx - 1;//当前行的上一行的最后一个下标
                // A line starting at index 0 gives -1 and gets no padding.
                if (pos_left >= 0)
                {
                    // Each insert shifts later characters, and startCharIdx values still come from
                    // the unpadded text, so the count of characters already inserted is added.
                    mExpalinText.Insert(pos_left + inserted, "　");
                    inserted += 1;
                }
            }

            //判断当前行的上一行是否存在
            if (i > 0
                && Regex.IsMatch(_component.text[mExpalinTextLine[i - 1].startCharIdx + 1].ToString(), "UNREADABLE_PATTERN_A")
                && Regex.IsMatch(_component.text[mExpalinTextLine[i - 1].startCharIdx].ToString(), "UNREADABLE_PATTERN_B"))
            {
                // Two full-width spaces go at the current line's start when the previous line's
                // first two characters match the two patterns.
                mExpalinText.Insert(mExpalinTextLine[i].startCharIdx + inserted, "　　");
                inserted += 2;
            }
        }
        _component.text = mExpalinText.ToString();
    }

    /// <summary>
    /// 将本应是 空格的位置转化为空白
    /// </summary>
    string ChangeSpace(string str)
    {
        return str.Replace(" ", "　");
    }

    /// <summary>
    /// 将本应是 回车的位置转化为空白
    /// </summary>
    string ChangeReturn(string str)
    {
        return str.Replace("\n", "　");
    }
}
