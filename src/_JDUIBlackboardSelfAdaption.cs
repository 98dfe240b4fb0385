/*
 * Reflows the text of a UI Text component so that wrapped lines do not split words or numbered
 * items. Update watches the component's text and, on any change or on release of the Y key, runs
 * MClearUpExplainMode. That method lays the text out with a TextGenerator, inspects the first
 * wrapped line boundary that needs work, inserts a break or indent string, and calls itself again
 * on the new text until no boundary changes. ChangeText is a separate public pass over textNote.
 * It measures each line in half-width units against lineMaxCount * 2, adds breaks and hanging
 * indents for numbered lines, and writes the result back to the component.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class _JDUIBlackboardSelfAdaption : MonoBehaviour {
    string textNote;
    Text tx;
    /// <summary>
    /// Line limit in full-width characters, compared everywhere as lineMaxCount * 2 half-width
    /// units.
    /// </summary>
    int lineMaxCount;
    GameObject textNoteClone;
    RectTransform cloneRectTra;
    RectTransform rectTra;
    Text cloneTx;
    /// <summary>
    /// Carried from one source line to the next in ChangeText: whether the last numbered line set
    /// an indent, and how wide that indent is (2 or 3).
    /// </summary>
    bool isSuoJin;
    int suoJinNum;
    //解释模式相关
    readonly string strRegex = @"[a-zA-Z0-9]";
    readonly string strRegexFirst = @"[a-z0-9.]";
    readonly string strRegex2 = @"[A-Z]";
    readonly string strRegex3 = @"[-=+%~_]";
    readonly string strRegex4 = "";
    readonly string strRegex5 = "";
    readonly string strRegex6 = "";
    readonly string strRegex7 = "";
    readonly string strSuoJin2 = "";
    readonly string strSuoJin3 = "";
    readonly string strHuanHang2 = "";
    readonly string strHuanHang3 = "";
    readonly string strExplainHuanHang2 = "<font color=\"#00000000\">　</font>";
    readonly string strExplainHuanHang3 = "<font color=\"#00000000\">　</font>";
    readonly string strExplainSuoJin3 = "";
    /// <summary>
    /// Shared with the recursive calls of MClearUpExplainMode: each call replaces it, so the
    /// outermost call's final write uses the innermost call's result.
    /// </summary>
    StringBuilder mExpalinText;
    IList<UILineInfo> mExpalinTextLine;
    Canvas canvas;
    int hangNum;
    Dictionary<int, string> hang_WenZi;
    StringBuilder sbText;
    private void Start()
    {
        // The width is fixed at 456 so that the TextGenerator layout in MClearUpExplainMode wraps
        // against a known width; the height is left unchanged.
        tx = GetComponent<Text>();
        tx.GetComponent<RectTransform>().sizeDelta = new Vector2(456,tx.GetComponent<RectTransform>().sizeDelta.y);

        canvas = GetComponentInParent<Canvas>();
    }

    private void Update()
    {
        // textNote holds the text from before the last reflow, so a reflow that edits tx.text is
        // seen as a change next frame and runs once more on its own output, until a pass leaves
        // the text unchanged.
        if (tx.text != textNote)
        {
            textNote = tx.text;
            MClearUpExplainMode(tx);
        }
        else if (Input.GetKeyUp(KeyCode.Y))
        {
            textNote = tx.text;
            MClearUpExplainMode(tx);
        }
    }
    //根据黑板显示的文本字数修改大小
    public void ChangeText()
    {
        // Width rule used throughout: half-width characters count 1, U+2206 counts 1.5, everything
        // else counts 2. For example, "ab中" has width 3*2 - 2 = 4.
        string[] info = textNote.Split('\n');
        char[] tmpChar;
        float spaceNum;
        float numSpace;
        cloneTx.text = "";
        isSuoJin = false;
        suoJinNum = 0;
        for (int i = 0; i < info.Length; i++)
        {
            tmpChar = info[i].ToCharArray();
            numSpace = CalculateNumberSpace(tmpChar);
            int fuHaoCount = 0;
            int hanZiCount = 0;
            // A line that already fits only gets its prefix adjusted; longer lines fall through to
            // the wrapping loop below.
            if (info[i].Length * 2 - numSpace <= lineMaxCount * 2)
            {
                if (suoJinNum == 2)
                {
                    info[i] = info[i].Insert(0, strSuoJin2);
                }
                else if (suoJinNum == 3)
                {
                    info[i] = info[i].Insert(0, strSuoJin3);
                }
                for (int j = 0; j < tmpChar.Length; j++)
                {
                    char ch = tmpChar[j];
                    // Numbered-marker detection over the first three characters: "1." or "a."
                    // gives fuHaoCount 2, and a third '.' raises it to 3. A Chinese numeral
                    // followed by '、' gives hanZiCount 2.
                    if (j == 0 && (ch >= '1' && ch <= '9' || ch >= 'a' && ch <= 'z'))
                        fuHaoCount++;
                    else if (j == 1 && (ch == '.' || ch >= '0' && ch <= '9'))
                        fuHaoCount++;
                    else if (j == 2 && ch == '.' && suoJinNum == 2)
                        fuHaoCount++;
                    if (j == 0 && "一二三四五六七八九十".IndexOf(ch) >= 0)
                        hanZiCount++;
                    else if (j == 1 && ch == '、')
                        hanZiCount++;
                    if (j == 2)
                    {
                        if (hanZiCount == 2 && isSuoJin)
                        {
                            info[i] = info[i].Remove(0, hanZiCount);
                        }
                        if (fuHaoCount > 1)
                        {       //序号后的文本向前缩进
                            if (isSuoJin)
                            {
                                info[i] = info[i].Remove(0, suoJinNum);
                            }
                            isSuoJin = true;
                            suoJinNum = fuHaoCount;
                        }
                        else
                        {
                            isSuoJin = false;
                            suoJinNum = 0;
                        }
                    }
                }
                // The inserted indent can push the line past the limit; i-- sends the same index
                // through the wrapping branch, with tmpChar rebuilt from the now prefixed text.
                if (info[i].Length * 2 - numSpace > lineMaxCount * 2)
                {
                    //加入缩进后超出一行则重新处理该行
                    i--;
                    continue;
                }
                cloneTx.text += "\n";
                continue;
            }

            // The output line is rebuilt character by character, starting from the indent prefix,
            // with spaceNum preset to that prefix's width.
            if (suoJinNum == 2)
            {
                info[i] = strSuoJin2;
                spaceNum = 2f;
            }
            else if (suoJinNum == 3)
            {
                info[i] = strSuoJin3;
                spaceNum = 3f;
            }
            else
            {
                info[i] = "";
                spaceNum = 0f;
            }
            for (int m = 0; m < tmpChar.Length; m++)
            {
                char ch = tmpChar[m];
                if (m == 0 && (ch >= '1' && ch <= '9' || ch >= 'a' && ch <= 'z'))
                    fuHaoCount++;
                else if (m == 1 && (ch == '.' || ch >= '0' && ch <= '9'))
                    fuHaoCount++;
                else if (m == 2 && ch == '.' && fuHaoCount == 2)
                    fuHaoCount++;
                if (m == 0 && "一二三四五六七八九十".IndexOf(ch) >= 0)
                    hanZiCount++;
                else if (m == 1 && ch == '、')
                    hanZiCount++;
                // Once the third character is seen, the marker state is settled: a new marker
                // replaces any previous indent, and a plain line ends it. A line following a
                // marker keeps fuHaoCount equal to the old indent width, so its own wraps still
                // get that indent.
                if (m == 2)
                {
                    if (fuHaoCount > 1)
                    {
                        if (isSuoJin)
                        {
                            info[i] = info[i].Remove(0, suoJinNum);
                            spaceNum -= suoJinNum;
                        }
                        isSuoJin = true;
                        suoJinNum = fuHaoCount;
                    }
                    else
                    {
                        if (isSuoJin)
                        {
                            fuHaoCount = suoJinNum;
                        }
                        isSuoJin = false;
                        suoJinNum = 0;
                    }
                    if (hanZiCount == 2)
                    {
                        info[i] = info[i].Remove(0, hanZiCount);
                    }
                }

                bool isHalf = ch >= '0' && ch <= '9' || ch >= 'a' && ch <= 'z' || ch >= 'A' && ch <= 'Z' ||
                    ch >= '\u2080' && ch <= '\u2089' || ch == '\u00BA' || ch == '\u00B9' || ch == '\u00B2' || ch == '\u00B3' ||
                    ch >= '\u2074' && ch <= '\u207B' || " .,()%_|!\u2206-+*/=~".IndexOf(ch) >= 0;
                if (isHalf)
                {
                    if (ch == '\u2206')
                        spaceNum += 1.5f;
                    else
                        spaceNum++;
                }
                else if ("，。、；：？".IndexOf(ch) >= 0)
                {
                    //符号不能做开头
                    if (spaceNum == 0f || fuHaoCount == 2 && spaceNum == 2f || fuHaoCount == 3 && spaceNum == 3f || spaceNum == 35f)
                    {
                        if (spaceNum == 35f)
                        {
                            cloneTx.text += ch.ToString();
                        }
                        else
                        {
                            string cloneText = cloneTx.text;
                            if (cloneText.Length > 0) cloneText = cloneText.Remove(cloneText.Length - 1);
                            cloneTx.text = cloneText;
                            cloneTx.text += ch.ToString() + "\n";
                        }
                        continue;
                    }
                    spaceNum += 2f;
                }
                else
                {
                    spaceNum += 2f;
                }

                if (spaceNum <= lineMaxCount * 2)
                {
                    info[i] += ch.ToString();
                    // The line is exactly full with characters still left. If the only one left is
                    // trailing punctuation, spaceNum resets so that character stays on this line.
                    // Otherwise a break is added, and the continuation is indented to the marker
                    // width.
                    if (spaceNum == lineMaxCount * 2 && m != tmpChar.Length - 1)
                    {
                        char last = tmpChar[tmpChar.Length - 1];
                        if (m + 1 == tmpChar.Length - 1 && ",。、；：.？".IndexOf(last) >= 0)
                        {
                            spaceNum = 0f;
                        }
                        else if (fuHaoCount == 2)
                        {
                            info[i] += strHuanHang2;
                            spaceNum = 2f;
                        }
                        else if (fuHaoCount == 3)
                        {
                            info[i] += strHuanHang3;
                            spaceNum = 3f;
                        }
                        else
                        {
                            info[i] += "\n";
                            spaceNum = 0f;
                        }
                        cloneTx.text += "\n";
                    }
                }
                else
                {
                    // Overflow: the break goes before ch, and the new width is the indent plus
                    // ch's 2 units. That gives 2+2=4, 3+2=5, or 0+2=2.
                    if (fuHaoCount == 2)
                    {
                        info[i] += strHuanHang2 + ch.ToString();
                        spaceNum = 4f;
                    }
                    else if (fuHaoCount == 3)
                    {
                        info[i] += strHuanHang3 + ch.ToString();
                        spaceNum = 5f;
                    }
                    else
                    {
                        info[i] += "\n" + ch.ToString();
                        spaceNum = 2f;
                    }
                    cloneTx.text += "\n";
                }
                // cloneTx gets one "\n" per visual line produced, counting rows in parallel with
                // info.
                if (m == tmpChar.Length - 1)
                {
                    cloneTx.text += "\n";
                }
            }
        }
        // textNote is set to the same string as tx.text, so Update does not see this rewrite as a
        // new change.
        textNote = "";
        for (int o = 0; o < info.Length; o++)
        {
            textNote += info[o];
            if (o != info.Length - 1)
            {
                textNote += "\n";
            }
        }
        tx.text = textNote;
    }
    /// <summary>
    /// The argument must be a char[], otherwise the cast throws. Only half-width characters are
    /// summed, and, unlike the isHalf test in ChangeText, '%' and '~' are not included here.
    /// </summary>
    private static float CalculateNumberSpace(object tmpChar)
    {
        float spaceNum = 0;
        char[] chars = (char[])tmpChar;
        for (int j = 0; j < chars.Length; j++)
        {
            char ch = chars[j];
            if (ch >= '0' && ch <= '9' || ch >= 'a' && ch <= 'z' || ch >= 'A' && ch <= 'Z' ||
                ch >= '\u2080' && ch <= '\u2089' || ch == '\u00BA' || ch == '\u00B9' || ch == '\u00B2' || ch == '\u00B3' ||
                ch >= '\u2074' && ch <= '\u207B' || ch == ' ' || ch == '.' || ch == ',' || ch == '(' || ch == ')' ||
                ch == '_' || ch == '|' || ch == '!' || ch == '\u2206' || ch == '-' || ch == '+' || ch == '*' ||
                ch == '/' || ch == '=')
            {
                if (ch == '\u2206')
                    spaceNum += 1.5f;
                else
                    spaceNum++;
            }
        }
        return spaceNum;
    }
    //清除解释模式
    void MClearUpExplainMode(Text _component)
    {
        string text = _component.text;
        TextGenerator textGen = new TextGenerator(text.Length);
        Rect rect = _component.GetComponent<RectTransform>().rect;
        Vector2 extents = rect.size;
        // Layout is generated at the component's current rect size, so each lines[i].startCharIdx
        // is where Unity will actually wrap.
        textGen.Populate(text, _component.GetGenerationSettings(extents));

        mExpalinTextLine = textGen.lines;

        int j = -1;
        mExpalinText = new StringBuilder(_component.text);
        // Starts at the second line because each check compares a wrap point with the line before
        // it.
        for (int i = 1; i < mExpalinTextLine.Count; i++)
        {
            bool isRunGetParent = false;    //上一行是否缩进
            int suoJinCount = 0;
            int lastIdx = mExpalinTextLine[i - 1].startCharIdx;
            int idx = mExpalinTextLine[i].startCharIdx;
            // Decides whether the previous line starts a numbered or bulleted item, and how wide
            // its indent is (2 or 3).
            if (Regex.IsMatch(text[lastIdx].ToString(), strRegex3))
            {
                if (!(lastIdx + 2 > text.Length) &&
                    !Regex.IsMatch(text[lastIdx + 2].ToString(), strRegex3) &&
                    Regex.IsMatch(text[lastIdx + 1].ToString(), strRegex4))
                {
                    isRunGetParent = true;
                    suoJinCount = 2;
                }
            }
            else if (Regex.IsMatch(text[lastIdx].ToString(), strRegex5))
            {
                isRunGetParent = true;
                suoJinCount = Regex.IsMatch(text[lastIdx + 2].ToString(), strRegex5) ? 3 : 2;
            }

            bool isRunTwo = false;      //缩进行是否需要处理换行
            // Decides whether the wrapped line needs the hanging indent. A line that itself starts
            // a new marker does not.
            if (isRunGetParent)
            {
                string first = text[idx].ToString();
                if (Regex.IsMatch(first, strRegex6))
                {
                    // The first character of the wrapped line is replaced with U+3000 (ideographic
                    // space), and layout restarts from scratch on the edited text.
                    mExpalinText.Replace(mExpalinText[idx], '\u3000', idx, 1);
                    _component.text = mExpalinText.ToString();
                    MClearUpExplainMode(_component);
                    break;
                }
                if (!Regex.IsMatch(first, strRegex5))
                {
                    if (Regex.IsMatch(first, strRegex3))
                    {
                        isRunTwo = !(idx + 2 > text.Length) &&
                            (!Regex.IsMatch(text[idx + 1].ToString(), strRegex4) ||
                             Regex.IsMatch(text[idx + 2].ToString(), strRegex3));
                    }
                    else if (Regex.IsMatch(first, strRegex2))
                    {
                        isRunTwo = !(idx + 1 > text.Length) &&
                            !Regex.IsMatch(text[idx + 1].ToString(), strRegex7);
                    }
                    else
                    {
                        isRunTwo = true;
                    }
                }
            }

            string huanHang = "\n";
            string suoJin = null;
            if (isRunGetParent && isRunTwo)
            {
                if (suoJinCount == 2)
                {
                    huanHang = strExplainHuanHang2;
                    suoJin = strRegex5;
                }
                else
                {
                    huanHang = strExplainHuanHang3;
                    suoJin = strExplainSuoJin3;
                }
            }

            //换行下面一个字符
            char str1 = text[idx];
            //换行上面一个字符
            char str2 = text[idx - 1];
            //换行下面是字母或者数字
            if (Regex.IsMatch(str1.ToString(), strRegex))
            {
                // A letter or digit at the wrap means a word might be split. If the character
                // before it is not alphanumeric, the break goes at idx - 1. Otherwise the scan
                // walks back to the last non-alphanumeric character before the word and breaks
                // there.
                if (!Regex.IsMatch(str2.ToString(), strRegex))
                {
                    j = idx - 1;
                }
                else
                {
                    //往前找到单词的开头
                    for (int k = idx - 2; k > 0; k--)
                    {
                        if (!Regex.IsMatch(text[k].ToString(), strRegex))
                        {
                            j = k;
                            break;
                        }
                    }
                }
                // Each pass makes at most one edit and then recurses: the inserted text shifts
                // every later wrap point, so the old line table is no longer valid.
                mExpalinText.Insert(j, huanHang);
                _component.text = mExpalinText.ToString();
                MClearUpExplainMode(_component);
                break;
            }
            // With no word or decimal run crossing the wrap, only the indent may be needed. Lines
            // needing nothing are skipped with continue.
            if (!Regex.IsMatch(str1.ToString(), strRegexFirst) || !Regex.IsMatch(str2.ToString(), strRegexFirst))
            {
                if (suoJin == null)
                    continue;
                mExpalinText.Insert(idx, suoJin);
                _component.text = mExpalinText.ToString();
                MClearUpExplainMode(_component);
                break;
            }
            // A run of lowercase letters, digits and '.' crosses the wrap. The scan walks back to
            // its start. A non-breaking space there becomes '\n' plus any indent; any other
            // separator gets the break string inserted after it.
            for (int k = idx - 2; k > 0; k--)
            {
                if (Regex.IsMatch(text[k].ToString(), strRegexFirst))
                    continue;
                if (text[k] == '\u00A0')
                {
                    mExpalinText.Replace(mExpalinText[k], '\n', k, 1);
                    if (suoJin != null)
                        mExpalinText.Insert(k + 1, suoJin);
                }
                else
                {
                    mExpalinText.Insert(k + 1, huanHang);
                }
                _component.text = mExpalinText.ToString();
                MClearUpExplainMode(_component);
                break;
            }
            // Reaching this point ends the pass even if the backward scan made no edit.
            break;
        }
        // Writes back the builder's final text; after a recursive call, the builder holds the
        // innermost call's result.
        _component.text = mExpalinText.ToString();
    }
}
