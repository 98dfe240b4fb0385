/*
 * Turns marker substrings inside a note's text into symbol objects drawn over that text. ReplceStr
 * checks the string against a fixed list of markers in priority order. For the first marker found,
 * it strips one occurrence, instantiates a prefab from Resources, and parents it under gmeTextNote
 * at the marker's measured position. It then records the object in fuHaos_SYYL, writes the
 * shortened string into gmeTextNote's Text, and calls itself again. Recursion stops once no marker
 * matches, so one top-level call makes one symbol per handled occurrence.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using Random = System.Random;
using System;
using System.Linq;

using System.Text.RegularExpressions;

public partial class _CanvasHomeTongBu_S : MonoBehaviour
{

    /// <summary>
    /// The input must not be null, because Contains is called on it directly. An empty string, or
    /// one with no marker, matches no branch and returns without touching the Text or the list.
    /// Every branch shortens the string by at least one character before recursing, so the
    /// recursion always ends and its depth equals the number of occurrences handled.
    /// </summary>
    void ReplceStr(string strSYMD)
    {
        // Branches are tested top to bottom, not in text order. For "ᾱxὅς" the ὅς symbol is made
        // first because its branch comes earlier, and ᾱ is handled on the next recursive call.
        if (strSYMD.Contains("ὅς"))
        {
            // None of the markers contain regex metacharacters, so each pattern matches literally.
            // The count argument 1 removes only the first occurrence and leaves later copies for
            // later calls.
            strSYMD = new Regex("ὅς").Replace(strSYMD, string.Empty, 1);
            GameObject fuHao_half_circle_delete = Instantiate(Resources.Load<GameObject>("Prefabs/孔雀粤语_超大_残缺圆行/_half_circle_new"));
            // SetParent keeps the world placement by default, which is why the scale and local
            // position are set straight after it.
            fuHao_half_circle_delete.transform.SetParent(gmeTextNote.transform);
            fuHao_half_circle_delete.transform.localScale = Vector3.one;
            // The position is measured before the Text is updated below, so GetPosAtText reads the
            // Text as it stood before this removal, and on recursive calls that text still
            // contains the marker. Moving the text assignment above this line would measure a
            // string the marker has already left. The added vector nudges the result within the
            // parent's local space.
            fuHao_half_circle_delete.transform.localPosition = TextMoveHelper.GetPosAtText(this.gameObject.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "ὅς", 7) + new Vector3(-0.25f, 3f, 0);
            // Each new symbol is appended to fuHaos_SYYL. This method never removes entries, so
            // repeated top-level calls accumulate them.
            fuHaos_SYYL.Add(fuHao_half_circle_delete);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            // Recursing with the shortened string places the next marker against text that no
            // longer holds the one just handled. The return keeps the handling to one branch per
            // call.
            ReplceStr(strSYMD);
            return;
        }
        else if (strSYMD.Contains("ᾧ"))
        {
            strSYMD = new Regex("ᾧ").Replace(strSYMD, string.Empty, 1);
            GameObject fuHao_half_circle_delete = Instantiate(Resources.Load<GameObject>("Prefabs/孔雀粤语_超大_残缺圆行/_half_circle_new"));
            fuHao_half_circle_delete.transform.SetParent(gmeTextNote.transform);
            fuHao_half_circle_delete.transform.localScale = Vector3.one;
            fuHao_half_circle_delete.transform.localPosition = TextMoveHelper.GetPosAtText(this.gameObject.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "ᾧ", 10) + new Vector3(-0.25f, 3f, 0);
            fuHaos_SYYL.Add(fuHao_half_circle_delete);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
            return;
        }
        else if (strSYMD.Contains("ἥ"))
        {
            strSYMD = new Regex("ἥ").Replace(strSYMD, string.Empty, 1);
            GameObject fuHao_half_circle_delete = Instantiate(Resources.Load<GameObject>("Prefabs/孔雀粤语_超大_残缺圆行/_half_circle_new"));
            fuHao_half_circle_delete.transform.SetParent(gmeTextNote.transform);
            fuHao_half_circle_delete.transform.localScale = Vector3.one;
            fuHao_half_circle_delete.transform.localPosition = TextMoveHelper.GetPosAtText(this.gameObject.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "ἥ", 7) + new Vector3(-0.25f, 3f, 0);
            fuHaos_SYYL.Add(fuHao_half_circle_delete);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
            return;
        }
        else if (strSYMD.Contains("η˘ς"))
        {
            // A breve between a vowel and ς forms this marker, and all of it is removed. The
            // _half_circle prefab is used here, unlike the _half_circle_new of the first three
            // branches.
            strSYMD = new Regex("η˘ς", RegexOptions.None).Replace(strSYMD, string.Empty, 1);
            GameObject fuHao_half_circle2 = Instantiate(Resources.Load<GameObject>("Prefabs/孔雀粤语_超大_残缺圆行/_half_circle"));
            fuHao_half_circle2.transform.SetParent(gmeTextNote.transform);
            fuHao_half_circle2.transform.localScale = Vector3.one;
            fuHao_half_circle2.transform.localPosition = TextMoveHelper.GetPosAtText(this.gameObject.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "η˘ς", 7) + new Vector3(-0.25f, 3f, 0);
            fuHaos_SYYL.Add(fuHao_half_circle2);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
            return;
        }
        else if (strSYMD.Contains("ει˘ς"))
        {
            strSYMD = new Regex("ει˘ς", RegexOptions.None).Replace(strSYMD, string.Empty, 1);
            GameObject fuHao_half_circle2 = Instantiate(Resources.Load<GameObject>("Prefabs/孔雀粤语_超大_残缺圆行/_half_circle"));
            fuHao_half_circle2.transform.SetParent(gmeTextNote.transform);
            fuHao_half_circle2.transform.localScale = Vector3.one;
            fuHao_half_circle2.transform.localPosition = TextMoveHelper.GetPosAtText(this.gameObject.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "ει˘ς", 7) + new Vector3(-0.25f, 3f, 0);
            fuHaos_SYYL.Add(fuHao_half_circle2);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
            return;
        }
        else if (strSYMD.Contains("ῖν"))
        {
            strSYMD = new Regex("ῖν").Replace(strSYMD, string.Empty, 1);
            GameObject fuHao_half_circle = Instantiate(Resources.Load<GameObject>("Prefabs/YL_DIAO_ΑΔ/_Chou_diaoΑΔ"));
            fuHao_half_circle.transform.SetParent(gmeTextNote.transform);
            fuHao_half_circle.transform.localScale = Vector3.one;
            fuHao_half_circle.transform.localPosition = TextMoveHelper.GetPosAtText(this.gameObject.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "ῖν", 1) + new Vector3(0f, 3f, 0);
            fuHaos_SYYL.Add(fuHao_half_circle);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
            return;
        }
        else if (strSYMD.Contains("ῶν") && !strSYMD.Contains("ρῶν"))
        {
            strSYMD = new Regex("ῶν").Replace(strSYMD, string.Empty, 1);
            GameObject fuHao_half_circle = Instantiate(Resources.Load<GameObject>("Prefabs/利家/_half_circle_new"));
            fuHao_half_circle.transform.SetParent(gmeTextNote.transform);
            fuHao_half_circle.transform.localScale = Vector3.one;
            fuHao_half_circle.transform.localPosition = TextMoveHelper.GetPosAtText(this.gameObject.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "ῶν", 7) + new Vector3(0f, 3f, 0);
            fuHaos_SYYL.Add(fuHao_half_circle);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
            return;
        }
        else if (strSYMD.Contains("ᾰ"))
        {
            strSYMD = new Regex("ᾰ").Replace(strSYMD, string.Empty, 1);
            GameObject fuHao_U_2 = Instantiate(Resources.Load<GameObject>("Prefabs/SYYL_fuHao_U/_fuHao_U"));
            fuHao_U_2.transform.SetParent(gmeTextNote.transform);
            fuHao_U_2.transform.localScale = Vector3.one;
            fuHao_U_2.transform.localPosition = TextMoveHelper.GetPosAtText(this.gameObject.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "ᾰ", 7) + new Vector3(0f, 3f, 0);
            fuHaos_SYYL.Add(fuHao_U_2);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
            return;
        }
        else if (strSYMD.Contains("ο˘ς"))
        {
            strSYMD = new Regex("ο˘ς", RegexOptions.None).Replace(strSYMD, string.Empty, 1);
            GameObject fuHao_half_circle2 = Instantiate(Resources.Load<GameObject>("Prefabs/孔雀粤语_超大_残缺圆行/_half_circle"));
            fuHao_half_circle2.transform.SetParent(gmeTextNote.transform);
            fuHao_half_circle2.transform.localScale = Vector3.one;
            fuHao_half_circle2.transform.localPosition = TextMoveHelper.GetPosAtText(this.gameObject.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "ο˘ς", 7) + new Vector3(-0.1f, 3f, 0);
            fuHaos_SYYL.Add(fuHao_half_circle2);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
            return;
        }
        else if (strSYMD.Contains("ᾱ"))
        {
            strSYMD = new Regex("ᾱ").Replace(strSYMD, string.Empty, 1);
            GameObject fuHao_bar2 = Instantiate(Resources.Load<GameObject>("Prefabs/_bar"));
            fuHao_bar2.transform.SetParent(gmeTextNote.transform);
            fuHao_bar2.transform.localScale = Vector3.one;
            fuHao_bar2.transform.localPosition = TextMoveHelper.GetPosAtText(this.gameObject.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "ᾱ", 7) + new Vector3(-0.25f, 3f, 0);
            fuHaos_SYYL.Add(fuHao_bar2);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
            return;
        }
        else if (strSYMD.Contains("α˘ς"))
        {
            // Unlike the other branches, this one drops only the ς, so α˘ς becomes α˘. On its own,
            // α˘ matches no branch, so it stays in the displayed text.
            strSYMD = new Regex("α˘ς", RegexOptions.None).Replace(strSYMD, "α˘", 1);
            GameObject fuHao_half_circle2 = Instantiate(Resources.Load<GameObject>("Prefabs/孔雀粤语_超大_残缺圆行/_half_circle"));
            fuHao_half_circle2.transform.SetParent(gmeTextNote.transform);
            fuHao_half_circle2.transform.localScale = Vector3.one;
            // The x offset of 4.4 moves this symbol right of the measured point, where the other
            // half-circle branches use -0.25 or -0.1.
            fuHao_half_circle2.transform.localPosition = TextMoveHelper.GetPosAtText(this.gameObject.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "α˘ς", 7) + new Vector3(4.4f, 3f, 0);
            fuHaos_SYYL.Add(fuHao_half_circle2);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
            return;
        }
        else if (strSYMD.Contains("ῐ"))
        {
            strSYMD = new Regex("ῐ").Replace(strSYMD, string.Empty, 1);
            GameObject fuHao_bar2 = Instantiate(Resources.Load<GameObject>("Prefabs/zuo"));
            fuHao_bar2.transform.SetParent(gmeTextNote.transform);
            fuHao_bar2.transform.localScale = Vector3.one;
            // This is the only branch with a zero y offset and a negative x of 3, so the zuo
            // prefab sits to the left of the marker instead of above it.
            fuHao_bar2.transform.localPosition = TextMoveHelper.GetPosAtText(this.gameObject.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "ῐ", 7) + new Vector3(-3f, 0f, 0);
            fuHaos_SYYL.Add(fuHao_bar2);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
            return;
        }
        else if (strSYMD.Contains("ρῶν"))
        {
            // ρῶν is removed whole, ρ included. Its symbol is placed at the measured position with
            // no added offset, as is the λοῦ symbol below.
            strSYMD = new Regex("ρῶν").Replace(strSYMD, "", 1);
            GameObject fuHao_half_circle_delete = Instantiate(Resources.Load<GameObject>("Prefabs/孔雀粤语_超大_残缺圆行/_half_circle_new"));
            fuHao_half_circle_delete.transform.SetParent(gmeTextNote.transform);
            fuHao_half_circle_delete.transform.localScale = Vector3.one;
            fuHao_half_circle_delete.transform.localPosition = TextMoveHelper.GetPosAtText(this.gameObject.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "ρῶν", 0);
            fuHaos_SYYL.Add(fuHao_half_circle_delete);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
            return;
        }
        else if (strSYMD.Contains("λοῦ"))
        {
            // This is the last branch checked, so λοῦ is handled only once no earlier branch
            // matches the remaining string.
            strSYMD = new Regex("λοῦ").Replace(strSYMD, "", 1);
            GameObject fuHao_zigzag2 = Instantiate(Resources.Load<GameObject>("Prefabs/GoodNotesFrequentlyUsedComponentProject/文本/sharp3"));
            fuHao_zigzag2.transform.SetParent(gmeTextNote.transform);
            fuHao_zigzag2.transform.localScale = Vector3.one;
            fuHao_zigzag2.transform.localPosition = TextMoveHelper.GetPosAtText(this.gameObject.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "λοῦ", 1);
            fuHaos_SYYL.Add(fuHao_zigzag2);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
            return;
        }
    }
}
