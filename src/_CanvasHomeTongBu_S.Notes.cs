/*
 * Builds the notes panel for the current lab. It loads the lab's description text for the current
 * language, strips two marker strings, and cuts six sections (intro, aim, equipment, steps,
 * conclusion, theory) into instance fields. It then shows the section picked by strCurrentNoteType
 * and sizes the content area to the text. Symbol objects from an earlier refresh are destroyed
 * first. The aim view may add a new one through ReplceSYMD, which stores it in fuHaos_SYMD so the
 * next refresh removes it.
 */
using DG.Tweening;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public partial class _CanvasHomeTongBu_S : MonoBehaviour
{
    //刷新笔记和实验原理
    public void RefreshNotes()
    {
        string strTemp = null;

        // The scene name becomes an index into strLabName, so the current scene must be one that
        // SceneNameToIndex resolves.
        int dwCurrentSceneIndex = Chm_Chu_Labs.SceneNameToIndex(Chm_Chu_Labs.currentScene);
        string strCurrentSceneNoHan = Chm_Chu_Labs.strLabName[dwCurrentSceneIndex];
        string strCurrentSceneEn = null;

        int index = -1; int index1 = -1;

        //加载说明文档
        if (Resources.Load("[LanguageSYSJD]_" + Chm_Chu_Labs.currentScene + "_" + Lab3D.languageStr) != null)
        {
            // The language-specific resource is used when it exists.
            strTemp = Resources.Load("[LanguageSYSJD]_" +
            Chm_Chu_Labs.currentScene + "_" + Lab3D.languageStr).ToString();
        }
        else
        {
            // Without it, the resource with no language suffix is used. If that one is missing
            // too, ToString is called on null and the refresh stops with an exception.
            strTemp = Resources.Load("[LanguageSYSJD]_" +
            Chm_Chu_Labs.currentScene + "_").ToString();
        }

        //获取Z指定的词典文本数据
        if (Lab3D.languagesDic[strCurrentSceneNoHan.Substring(3, strCurrentSceneNoHan.Length - 3)] != "")
        {
            // The dictionary key is the lab name minus its first three characters, so a
            // 10-character name gives a 7-character key. The indexer throws if the key is absent.
            // An empty entry makes the key text itself the title.
            strCurrentSceneEn = Lab3D.languagesDic[strCurrentSceneNoHan.Substring(3, strCurrentSceneNoHan.Length - 3)];
        }
        else
        {
            strCurrentSceneEn = strCurrentSceneNoHan.Substring(3, strCurrentSceneNoHan.Length - 3);
        }

        gmeBigLabName.GetComponent<Text>().text = strCurrentSceneEn;

        //设置背景图
        gmeRawImageLab.GetComponent<RawImage>().texture =
            Resources.Load("[Texture_ABTX]_" + Lab3D.languageStr + "_" + Chm_Chu_Labs.currentScene + Lab3D.languageStr) as Texture;

        //去掉文档中的多余字符
        index = 0;
        // Each pass removes the whole marker at the match position and searches again, so the loop
        // ends only when the text no longer contains the marker.
        index = strTemp.IndexOf("[STRIP_1]");
        // Same loop for the first marker: remove the match, search again, stop at -1.
        while (index != -1)
        {
            strTemp = strTemp.Substring(0, index) + strTemp.Substring(index + "[STRIP_1]".Length, strTemp.Length - index - "[STRIP_1]".Length);
            index = strTemp.IndexOf("[STRIP_1]");
        }
        index = strTemp.IndexOf("[STRIP_2]");
        while (index != -1)
        {
            strTemp = strTemp.Substring(0, index) + strTemp.Substring(index + "[STRIP_2]".Length, strTemp.Length - index - "[STRIP_2]".Length);
            index = strTemp.IndexOf("[STRIP_2]");
        }

        //加载实验简介
        index = strTemp.IndexOf("[SECTION]" + Lab3D.languageSYJJJudgeStr + "：");
        index1 = strTemp.IndexOf("[SECTION]" + Lab3D.languageSYJJJudgeStr + "[SECTION_END]");

        if (index != -1)
        {
            // The start offset skips the 9 characters of "[SECTION]" plus the title. With index
            // 100 and a 4-character title, the slice starts at 113 and has length index1 - 114, so
            // its last character is at index1 - 2. The end marker must come after the start, or
            // the negative length makes Substring throw.
            strJianJie = "[HEAD_OPEN]" + Lab3D.languageSYJJStr + "[HEAD_CLOSE]" + strTemp.Substring(index + 9 + Lab3D.languageSYJJJudgeStr.Length,
                index1 - index - 10 - Lab3D.languageSYJJJudgeStr.Length);
        }
        else
        {
            // If the tagged form is absent, older begin and end markers are tried instead.
            index = strTemp.IndexOf("[SYJJ_BEGIN]");
            index1 = strTemp.IndexOf("[SYJJ_END]");
            if (index != -1)
            {
                // The begin marker is 12 characters, so offset 13 skips it plus one more
                // character. Length index1 - index - 14 ends the slice at index1 - 2, dropping one
                // character before the end marker too.
                strJianJie = "实验简介：" + strTemp.Substring(index + 13, index1 - index - 14);
            }
            else
            {
                // With neither form present, the section holds only its heading.
                strJianJie = "实验简介：";
            }
        }

        //加载实验目的
        index = strTemp.IndexOf("[SECTION]" + Lab3D.languageSYMDJudgeStr + "：");
        index1 = strTemp.IndexOf("[SECTION]" + Lab3D.languageSYMDJudgeStr + "[SECTION_END]");

        if (index != -1)
        {
            // Aim section, same offsets as the intro: 9 for "[SECTION]" plus the title length,
            // ending two characters before the end marker.
            strMuDi = "[HEAD_OPEN]" + Lab3D.languageSYMDStr + "[HEAD_CLOSE]" + strTemp.Substring(index + 9 + Lab3D.languageSYMDJudgeStr.Length,
                index1 - index - 10 - Lab3D.languageSYMDJudgeStr.Length);
        }
        else
        {
            index = strTemp.IndexOf("[SYMD_BEGIN]");
            index1 = strTemp.IndexOf("[SYMD_END]");
            if (index != -1)
            {
                strMuDi = "实验目的：" + strTemp.Substring(index + 13, index1 - index - 14);
            }
            else
            {
                strMuDi = "实验目的：";
            }
        }

        //加载实验器材
        index = strTemp.IndexOf("[SECTION]" + Lab3D.languageSYQCJudgeStr + "：");
        index1 = strTemp.IndexOf("[SECTION]" + Lab3D.languageSYQCJudgeStr + "[SECTION_END]");

        if (index != -1)
        {
            // Equipment section, same slicing as the intro.
            strQiCai = "[HEAD_OPEN]" + Lab3D.languageSYQCStr + "[HEAD_CLOSE]" + strTemp.Substring(index + 9 + Lab3D.languageSYQCJudgeStr.Length,
                index1 - index - 10 - Lab3D.languageSYQCJudgeStr.Length);
        }
        else
        {
            index = strTemp.IndexOf("[SYQC_BEGIN]");
            index1 = strTemp.IndexOf("[SYQC_END]");
            if (index != -1)
            {
                strQiCai = "实验器材：" + strTemp.Substring(index + 13, index1 - index - 14);
            }
            else
            {
                strQiCai = "实验器材：";
            }
        }

        //加载实验步骤
        index = strTemp.IndexOf("[SECTION]" + Lab3D.languageSYBZJudgeStr + "：");
        index1 = strTemp.IndexOf("[SECTION]" + Lab3D.languageSYBZJudgeStr + "[SECTION_END]");

        if (index != -1)
        {
            // Steps section, same slicing as the intro.
            strBuZhou = "[HEAD_OPEN]" + Lab3D.languageSYBZStr + "[HEAD_CLOSE]" + strTemp.Substring(index + 9 + Lab3D.languageSYBZJudgeStr.Length,
                index1 - index - 10 - Lab3D.languageSYBZJudgeStr.Length);
        }
        else
        {
            index = strTemp.IndexOf("[SYBZ_BEGIN]");
            index1 = strTemp.IndexOf("[SYBZ_END]");
            if (index != -1)
            {
                strBuZhou = "实验步骤：" + strTemp.Substring(index + 13, index1 - index - 14);
            }
            else
            {
                strBuZhou = "实验步骤：";
            }
        }

        //加载实验结论
        index = strTemp.IndexOf("[SECTION]" + Lab3D.languageSYJLJudgeStr + "：");
        index1 = strTemp.IndexOf("[SECTION]" + Lab3D.languageSYJLJudgeStr + "[SECTION_END]");

        if (index != -1)
        {
            // Conclusion section, same slicing as the intro.
            strJieLun = "[HEAD_OPEN]" + Lab3D.languageSYJLStr + "[HEAD_CLOSE]" + strTemp.Substring(index + 9 + Lab3D.languageSYJLJudgeStr.Length,
                index1 - index - 10 - Lab3D.languageSYJLJudgeStr.Length);
        }
        else
        {
            index = strTemp.IndexOf("[SYJL_BEGIN]");
            index1 = strTemp.IndexOf("[SYJL_END]");
            if (index != -1)
            {
                strJieLun = "实验结论：" + strTemp.Substring(index + 13, index1 - index - 14);
            }
            else
            {
                strJieLun = "实验结论：";
            }
        }

        //加载实验原理
        index = strTemp.IndexOf("[SECTION]" + Lab3D.languageSYYLJudgeStr + "：");
        index1 = strTemp.IndexOf("[SECTION]" + Lab3D.languageSYYLJudgeStr + "[SECTION_END]");

        if (index != -1)
        {
            // Theory section, same slicing as the intro.
            strYuanLi = "[HEAD_OPEN]" + Lab3D.languageSYYLStr + "[HEAD_CLOSE]" + strTemp.Substring(index + 9 + Lab3D.languageSYYLJudgeStr.Length,
                index1 - index - 10 - Lab3D.languageSYYLJudgeStr.Length);
        }
        else
        {
            index = strTemp.IndexOf("[SYYL_BEGIN]");
            index1 = strTemp.IndexOf("[SYYL_END]");
            if (index != -1)
            {
                strYuanLi = "实验原理：" + strTemp.Substring(index + 13, index1 - index - 14);
            }
            else
            {
                strYuanLi = "实验原理：";
            }
        }

        //清除之前生成的符号
        if (fuHaos_SYYL.Count != 0)
        {
            // Objects overlaid by the previous refresh are destroyed before the new text is shown,
            // so old symbols do not stay on top of different text.
            for (int i = 0; i < fuHaos_SYYL.Count; i++)
            {
                Destroy(fuHaos_SYYL[i]);
            }
        }
        if (fuHaos_SYMD.Count != 0)
        {
            for (int j = 0; j < fuHaos_SYMD.Count; j++)
            {
                Destroy(fuHaos_SYMD[j]);
            }
        }

        // Only one section is shown at a time. A type matching none of these six leaves the note
        // text unchanged, though the content height is still recomputed.
        if (strCurrentNoteType == "slow")
        {
            //实验笔记
            gmeTextNote.GetComponent<Text>().text = ChangeSpace(strJianJie);
        }
        else if (strCurrentNoteType == "aim")
        {
            //实验笔记
            gmeTextNote.GetComponent<Text>().text = ChangeSpace(strMuDi);
            // The aim view also overlays a symbol object where the special symbol string appears.
            ReplceSYMD(ChangeSpace(strMuDi));

        }
        else if (strCurrentNoteType == "equip")
        {
            //实验笔记
            gmeTextNote.GetComponent<Text>().text = ChangeSpace(strQiCai);

        }
        else if (strCurrentNoteType == "step")
        {
            //实验笔记
            gmeTextNote.GetComponent<Text>().text = ChangeSpace(strBuZhou);

        }
        else if (strCurrentNoteType == "conclusion")
        {
            //实验笔记
            gmeTextNote.GetComponent<Text>().text = ChangeSpace(strJieLun);

        }
        else if (strCurrentNoteType == "theory")
        {

            //实验笔记
            gmeTextNote.GetComponent<Text>().text = ChangeSpace(strYuanLi);
            // The theory view hands its text to ReplceStr for further processing.
            ReplceStr(ChangeSpace(strYuanLi));

        }

        //根据文字高度调整内容区域大小
        gmeContentNote.GetComponent<RectTransform>().sizeDelta =
            new Vector2(0, gmeTextNote.GetComponent<Text>().preferredHeight / 2 + 5);

    }

    /// <summary>
    /// Handles only the first occurrence of the symbol string on each call. The string is used as a
    /// regular expression pattern, so any regex metacharacters in it act as pattern syntax.
    /// </summary>
    void ReplceSYMD(string strSYMD)
    {
        if (strSYMD.Contains(Lab3D.languageSYSJDFuHao))
        {
            // The count argument of 1 limits the replacement to the first match.
            strSYMD = new Regex(Lab3D.languageSYSJDFuHao).Replace(strSYMD, Lab3D.languageSYSJDFuHaoReplace, 1);
            GameObject gmeFuHao = Instantiate(Resources.Load<GameObject>("Prefab_UI_NewText_CTXZ_[ZuiChangWenZi]_[GuGe*GuGe_0st]_[LBuWanQuan_2]"));
            gmeFuHao.transform.SetParent(gmeTextNote.transform);
            gmeFuHao.transform.localScale = Vector3.one;
            gmeFuHao.transform.localEulerAngles = Vector3.zero;
            // The position is measured while the displayed text still holds the original symbol,
            // because the replaced text is assigned only afterward. Swapping these steps would
            // measure text where the symbol is already gone. The object is shifted 2 units left of
            // that position.
            gmeFuHao.transform.localPosition = TextMoveHelper.GetPosAtText(gameObject.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), Lab3D.languageSYSJDFuHao, 1) + new Vector3(-2, 0, 0);
            fuHaos_SYMD.Add(gmeFuHao);
            // The shown text is replaced only after the object is placed, and the result is passed
            // on to ReplceStr.
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
        }
    }
}
