/*
 * Shows an experiment's notes on a blackboard panel, one tab of text at a time, and handles its
 * back button. Each frame Update checks which tab button sits on the DaJiGetPie layer, loads the
 * notes resource once per change of tab, cuts out the section between that tab's start and end
 * markers and writes it into the note Text. It then sizes the scroll bar to the text, greys every
 * tab button except the selected one, and destroys marker icons that belong to a tab no longer
 * shown. ReplceSYMD and ReplceStr turn marker tokens inside the text into icon prefabs placed over
 * the text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class _PlaneBlackboard_S_C : MonoBehaviour
{
    public GameObject gmeBack;
    public GameObject gme3DTextNameOfShiYan;
    public GameObject gmeSYMD;
    public GameObject gmeSYYL;
    public GameObject gmeSYQC;
    public GameObject gmeSYBZ;
    public GameObject gmeSYJL;
    public GameObject gmeSYCJ;
    public GameObject gmeSYSJ;
    public GameObject gmeRawImageMask;
    public GameObject gmeTextNote;
    public GameObject gmeScrollBar; //界面右侧的滚动条
    public GameObject gmeBiaoGe;

    private float scrollVValue1;
    private RectTransform rectTransformTextNote;
    /// <summary>
    /// Null until the first tab is chosen, then one of SYMD, SYYL, SYQC, SYBZ, SYJL or SYSJ; Update
    /// uses it to load a tab only once, to pick the highlighted button and to decide which icon
    /// list to destroy.
    /// </summary>
    [HideInInspector] public string strCurrent; //当前选中操作模块

    private Text noteText;
    /// <summary>
    /// False until the first Update that finds a notes name set, so the title and default tab are
    /// set up once, after the notes name exists rather than at Start.
    /// </summary>
    private bool isFirstUpdate;
    private string strCurrentShowModel;
    private GameObject gmeCanvasNotesSub1;
    /// <summary>
    /// Icons spawned by ReplceStr while strCurrent is not SYMD land here, and Update destroys them
    /// once strCurrent leaves SYYL.
    /// </summary>
    private List<GameObject> fuHaos_SYYL = new List<GameObject>(); //用于实验原理
    private List<GameObject> fuHaos_SYMD = new List<GameObject>(); //用于实验目的
    void Start()
    {
        // The Canvas of this child is passed to TextMoveHelper.GetPosAtText when placing marker
        // icons, so the child must exist under this object.
        gmeCanvasNotesSub1 = Lab3D.GetChildGameObjectByName(gameObject, "CanvasNotesSub1");


        scrollVValue1 = gmeScrollBar.GetComponent<Scrollbar>().value;
        rectTransformTextNote = gmeTextNote.GetComponent<RectTransform>();

        // Putting gmeSYMD on the selection layer makes the tab checks in Update pick SYMD first.
        gmeSYMD.layer = LayerMask.NameToLayer("DaJiGetPie");

        noteText = gmeTextNote.GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // Without a notes resource name nothing runs this frame, including the scroll bar,
        // highlighting and icon cleanup.
        if (Lab3D.currentSceneNotesName == "")
            return;

        if (!isFirstUpdate)
        {
            isFirstUpdate = true;
            // Repeats the Start assignment so that SYMD is the tab shown when the notes first
            // become available.
            gmeSYMD.layer = LayerMask.NameToLayer("DaJiGetPie");
            gme3DTextNameOfShiYan.GetComponent<TextMesh>().text = Lab3D.currentSceneTitleName;
            // Longer titles get a smaller font: for example, a 17-character title fails the first
            // test but passes the second and gets size 22, while 19 or more characters give 17.
            if (Lab3D.currentSceneTitleName.Length < 16)
                gme3DTextNameOfShiYan.GetComponent<TextMesh>().fontSize = 25;
            else if (Lab3D.currentSceneTitleName.Length < 19)
                gme3DTextNameOfShiYan.GetComponent<TextMesh>().fontSize = 22;
            else
                gme3DTextNameOfShiYan.GetComponent<TextMesh>().fontSize = 17;
        }

        //任务书命令解析
        if (gmeSYMD.layer == LayerMask.NameToLayer("DaJiGetPie"))
        {
            // The tab checks run in a fixed order, so if several buttons are on the selection
            // layer the earliest one wins; setting strCurrent first makes the text load only on
            // the frame the tab changes.
            if (strCurrent != "SYMD")
            {
                strCurrent = "SYMD";
                // A TextAsset's ToString returns its text, so this reads the whole notes file each
                // time a tab is opened.
                string strSYMD = Resources.Load(Lab3D.currentSceneNotesName).ToString();
                // Every carriage return and then every tab character is removed one at a time, so
                // the section markers and the displayed lines are matched with only \n line breaks
                // left.
                int idxRemoveSYMD = strSYMD.IndexOf("\r");
                while (idxRemoveSYMD != -1)
                {
                    strSYMD = strSYMD.Remove(idxRemoveSYMD, 1);
                    idxRemoveSYMD = strSYMD.IndexOf("\r");
                }
                idxRemoveSYMD = strSYMD.IndexOf("\t");
                while (idxRemoveSYMD != -1)
                {
                    strSYMD = strSYMD.Remove(idxRemoveSYMD, 1);
                    idxRemoveSYMD = strSYMD.IndexOf("\t");
                }

                // The section is found by its start marker and its end marker; when the start
                // marker is absent only the heading line is shown.
                int idxqs = strSYMD.IndexOf("#实验目的");
                int idxjs = strSYMD.IndexOf("#实验目的结束");
                string strShowSYMD;
                if (idxqs != -1)
                    strShowSYMD = "实验目的：\n" + SectionBody(strSYMD, "#实验目的", idxqs, idxjs);
                else
                    strShowSYMD = "实验目的：\n";
                // The text, with its marker tokens still in it, is written before ReplceSYMD runs,
                // because icon positions are measured on the Text as currently displayed.
                noteText.text = strShowSYMD;
                ReplceSYMD(strShowSYMD);
            }
        }
        else if (gmeSYYL.layer == LayerMask.NameToLayer("DaJiGetPie"))
        {
            if (strCurrent != "SYYL")
            {
                strCurrent = "SYYL";
                string strSYYL = Resources.Load(Lab3D.currentSceneNotesName).ToString();
                int idxRemoveSYYL = strSYYL.IndexOf("\r");
                while (idxRemoveSYYL != -1)
                {
                    strSYYL = strSYYL.Remove(idxRemoveSYYL, 1);
                    idxRemoveSYYL = strSYYL.IndexOf("\r");
                }
                idxRemoveSYYL = strSYYL.IndexOf("\t");
                while (idxRemoveSYYL != -1)
                {
                    strSYYL = strSYYL.Remove(idxRemoveSYYL, 1);
                    idxRemoveSYYL = strSYYL.IndexOf("\t");
                }

                int idxqs = strSYYL.IndexOf("#实验原理");
                int idxjs = strSYYL.IndexOf("#实验原理结束");
                string strShowSYYL;
                if (idxqs != -1)
                    strShowSYYL = "实验原理：\n" + SectionBody(strSYYL, "#实验原理", idxqs, idxjs);
                else
                    strShowSYYL = "实验原理：\n";
                noteText.text = strShowSYYL;
                // This tab skips the $起始S check and goes straight to the other icon markers; its
                // icons are stored in fuHaos_SYYL.
                ReplceStr(strShowSYYL);
            }
        }
        else if (gmeSYQC.layer == LayerMask.NameToLayer("DaJiGetPie"))
        {
            if (strCurrent != "SYQC")
            {
                strCurrent = "SYQC";
                string strSYQC = Resources.Load(Lab3D.currentSceneNotesName).ToString();
                int idxRemoveSYQC = strSYQC.IndexOf("\r");
                while (idxRemoveSYQC != -1)
                {
                    strSYQC = strSYQC.Remove(idxRemoveSYQC, 1);
                    idxRemoveSYQC = strSYQC.IndexOf("\r");
                }
                idxRemoveSYQC = strSYQC.IndexOf("\t");
                while (idxRemoveSYQC != -1)
                {
                    strSYQC = strSYQC.Remove(idxRemoveSYQC, 1);
                    idxRemoveSYQC = strSYQC.IndexOf("\t");
                }

                // Same extraction as the tabs above, but no marker tokens are turned into icons
                // here, so any tokens stay in the displayed text.
                int idxqs = strSYQC.IndexOf("#实验器材");
                int idxjs = strSYQC.IndexOf("#实验器材结束");
                string strShowSYQC;
                if (idxqs != -1)
                    strShowSYQC = "实验器材：\n" + SectionBody(strSYQC, "#实验器材", idxqs, idxjs);
                else
                    strShowSYQC = "实验器材：\n";
                noteText.text = strShowSYQC;
            }
        }
        else if (gmeSYBZ.layer == LayerMask.NameToLayer("DaJiGetPie"))
        {
            if (strCurrent != "SYBZ")
            {
                strCurrent = "SYBZ";
                string strSYBZ = Resources.Load(Lab3D.currentSceneNotesName).ToString();
                int idxRemoveSYBZ = strSYBZ.IndexOf("\r");
                while (idxRemoveSYBZ != -1)
                {
                    strSYBZ = strSYBZ.Remove(idxRemoveSYBZ, 1);
                    idxRemoveSYBZ = strSYBZ.IndexOf("\r");
                }
                idxRemoveSYBZ = strSYBZ.IndexOf("\t");
                while (idxRemoveSYBZ != -1)
                {
                    strSYBZ = strSYBZ.Remove(idxRemoveSYBZ, 1);
                    idxRemoveSYBZ = strSYBZ.IndexOf("\t");
                }

                int idxqs = strSYBZ.IndexOf("#实验步骤");
                int idxjs = strSYBZ.IndexOf("#实验步骤结束");
                string strShowSYBZ;
                if (idxqs != -1)
                    strShowSYBZ = "实验步骤：\n" + SectionBody(strSYBZ, "#实验步骤", idxqs, idxjs);
                else
                    strShowSYBZ = "实验步骤：\n";
                noteText.text = strShowSYBZ;
            }
        }
        else if (gmeSYJL.layer == LayerMask.NameToLayer("DaJiGetPie"))
        {
            if (strCurrent != "SYJL")
            {
                strCurrent = "SYJL";
                string strSYJL = Resources.Load(Lab3D.currentSceneNotesName).ToString();
                int idxRemoveSYJL = strSYJL.IndexOf("\r");
                while (idxRemoveSYJL != -1)
                {
                    strSYJL = strSYJL.Remove(idxRemoveSYJL, 1);
                    idxRemoveSYJL = strSYJL.IndexOf("\r");
                }
                idxRemoveSYJL = strSYJL.IndexOf("\t");
                while (idxRemoveSYJL != -1)
                {
                    strSYJL = strSYJL.Remove(idxRemoveSYJL, 1);
                    idxRemoveSYJL = strSYJL.IndexOf("\t");
                }

                int idxqs = strSYJL.IndexOf("#实验记录");
                int idxjs = strSYJL.IndexOf("#实验记录结束");
                string strShowSYJL;
                if (idxqs != -1)
                    strShowSYJL = "实验记录：\n" + SectionBody(strSYJL, "#实验记录", idxqs, idxjs);
                else
                    strShowSYJL = "实验记录：\n";
                noteText.text = strShowSYJL;
            }
        }
        else if (gmeSYSJ.layer == LayerMask.NameToLayer("DaJiGetPie"))
        {
            if (strCurrent != "SYSJ")
            {
                strCurrent = "SYSJ";
                // This tab shows a fixed label instead of a notes section; the highlight step
                // below also shows gmeBiaoGe for it.
                noteText.text = "实验设计";
            }
        }
        else if (gmeBack.layer == LayerMask.NameToLayer("DaJiGetPie") && Lab3D.mouseState == MouseState.MouseDown)
        {
            // This branch needs the back button on the selection layer and the mouse in the
            // MouseDown state, and it runs on every frame where both hold.
            AudioListener.pause = true;
            if (Lab3D.typeOf3D == "buildingLab")
            {
                Cursor.visible = true;
            }
            // If the camera was in model view, it is switched to light and the LED display is told
            // to match.
            if (CameraMain_S.NowShowModel == "model")
            {
                CameraMain_S.NowShowModel = "light";
                GameObject.Find("XuNiGameObjectCtrl").GetComponent<CameraMain_S>().ChangeLEDShow(CameraMain_S.NowShowModel);
            }

            if (Lab3D.LabModel == "fake")
            {
                // The fake model is reused if one named Object exists; otherwise the FakeQiQiao
                // prefab is spawned at the origin.
                GameObject gmeFake = GameObject.Find("Object");
                if (gmeFake == null)
                {
                    gmeFake = Instantiate(Resources.Load("FakeQiQiao"), Vector3.zero, Quaternion.identity) as GameObject;
                }

                if (Lab3D.currentSceneName == "ZhengTi" || Lab3D.currentSceneName == "DanXiao")
                {
                    // For the ZhengTi and DanXiao scenes the model is turned 90 degrees about Y;
                    // every other scene gets no rotation.
                    gmeFake.transform.localEulerAngles = new Vector3(0, 90f, 0);
                }
                else
                {
                    gmeFake.transform.localEulerAngles = new Vector3(0, 0, 0);
                }
                // Renaming the clone to Object lets the Find above locate it next time instead of
                // spawning a second one.
                gmeFake.name = "Object";
                gmeFake.SetActive(true);
            }

            // Linked objects, the lab object list and the player are reset before leaving, so the
            // loaded scene starts without them.
            Lab3D.RemoveAllLinkeds();
            Lab3D.labObjs.Clear();
            Lab3D.UpdatePlayerAndPlayerControl();
            // SceneManager.LoadScene takes effect on the next frame, so the scroll, highlight and
            // cleanup steps below still run this frame.
            UnityEngine.SceneManagement.SceneManager.LoadScene("DanXiao", UnityEngine.SceneManagement.LoadSceneMode.Single);
        }

        //动态计算滚动条
        float heightTextNote;
        float heightRawImageMask;
        heightRawImageMask = gmeRawImageMask.GetComponent<RectTransform>().sizeDelta.y;
        // Worked example: a preferred height of 505 gives (505 - 5) * 0.0028 = 1.4 for the text
        // height, compared with the mask's height.
        heightTextNote = (noteText.preferredHeight - 5f) * 0.0028f;
        rectTransformTextNote.anchoredPosition = new Vector3(0f, 0f, 0f); //每次都归零，否则有bug
        float temp;
        // With a mask height of 0.7 and text height 1.4 the ratio is 0.5, so the bar is shown at
        // half size; a text height of exactly zero gives an infinite ratio and the bar is hidden.
        temp = Mathf.Abs(heightRawImageMask / heightTextNote);
        if (temp <= 1f) //行数变多，更新滚动条
        {
            gmeScrollBar.SetActive(true);
            gmeScrollBar.GetComponent<Scrollbar>().size = temp;
            // The text is shifted up by the overflow times (1 - value): with overflow 0.7, value 1
            // gives offset 0 and value 0 gives 0.7.
            noteText.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, (heightTextNote - heightRawImageMask) * (1 - gmeScrollBar.GetComponent<Scrollbar>().value), 0);
        }
        else //行数不够，滚动条要隐藏，不要出现可以滑动但是没内容的状况
        {
            // Resetting value to 1 before hiding means the text starts at offset 0 when the bar is
            // shown again.
            gmeScrollBar.GetComponent<Scrollbar>().size = 1f;
            gmeScrollBar.GetComponent<Scrollbar>().value = 1f;
            gmeScrollBar.SetActive(false);
        }

        // Every tab button is set back to grey each frame and gmeBiaoGe hidden, so only the block
        // below decides what is lit.
        gmeSYMD.GetComponent<MeshRenderer>().material.color = new Color(0.45f, 0.45f, 0.45f);
        gmeSYYL.GetComponent<MeshRenderer>().material.color = new Color(0.45f, 0.45f, 0.45f);
        gmeSYQC.GetComponent<MeshRenderer>().material.color = new Color(0.45f, 0.45f, 0.45f);
        gmeSYBZ.GetComponent<MeshRenderer>().material.color = new Color(0.45f, 0.45f, 0.45f);
        gmeSYJL.GetComponent<MeshRenderer>().material.color = new Color(0.45f, 0.45f, 0.45f);
        gmeSYSJ.GetComponent<MeshRenderer>().material.color = new Color(0.45f, 0.45f, 0.45f);
        gmeBiaoGe.SetActive(false);

        //高亮当前选中的模块
        string strSelected = strCurrent;
        // Exactly one button, the one matching strCurrent, is brightened; when strCurrent matches
        // no code all stay grey.
        if (strSelected == "SYMD")
        {
            gmeSYMD.GetComponent<MeshRenderer>().material.color = new Color(0.85f, 0.85f, 0.85f);
        }
        else if (strSelected == "SYYL")
        {
            gmeSYYL.GetComponent<MeshRenderer>().material.color = new Color(0.85f, 0.85f, 0.85f);
        }
        else if (strSelected == "SYQC")
        {
            gmeSYQC.GetComponent<MeshRenderer>().material.color = new Color(0.85f, 0.85f, 0.85f);
        }
        else if (strSelected == "SYBZ")
        {
            gmeSYBZ.GetComponent<MeshRenderer>().material.color = new Color(0.85f, 0.85f, 0.85f);
        }
        else if (strSelected == "SYJL")
        {
            gmeSYJL.GetComponent<MeshRenderer>().material.color = new Color(0.85f, 0.85f, 0.85f);
        }
        else if (strSelected == "SYSJ")
        {
            gmeSYSJ.GetComponent<MeshRenderer>().material.color = new Color(0.85f, 0.85f, 0.85f);
            gmeBiaoGe.SetActive(true);
        }

        //离开模块时清除其符号，否则内存泄漏严重
        if (strCurrent != "SYYL" && fuHaos_SYYL.Count != 0)
        {
            // Runs after the tab switch above, so icons made this frame for the new tab are kept
            // while those of the tab just left are destroyed.
            for (int ct = 0; ct < fuHaos_SYYL.Count; ++ct)
            {
                Destroy(fuHaos_SYYL[ct]);
            }
            fuHaos_SYYL.Clear();
        }
        if (strCurrent != "SYMD" && fuHaos_SYMD.Count != 0)
        {
            for (int cx = 0; cx < fuHaos_SYMD.Count; ++cx)
            {
                Destroy(fuHaos_SYMD[cx]);
            }
            fuHaos_SYMD.Clear();
        }
    }

    /// <summary>
    /// The section text from the end of its start marker to its end marker, or to the end of the
    /// text when the end marker is missing.
    /// </summary>
    static string SectionBody(string text, string startMarker, int idxqs, int idxjs)
    {
        // Example: with a start marker of 5 characters at index 0 and the end marker at 12, the
        // body is the 7 characters from 5 to 11; an end marker at -1 or before 5 takes everything
        // from 5 onward.
        int start = idxqs + startMarker.Length;
        return idxjs >= start ? text.Substring(start, idxjs - start) : text.Substring(start);
    }

    /// <summary>
    /// Handles one $起始S token: it spawns the QieHuangSe icon, removes the token and only then
    /// passes the text on to ReplceStr; without that token nothing is spawned or changed.
    /// </summary>
    void ReplceSYMD(string strSYMD)//提升函数可读性，抽出公公代码写成函数
    {
        if (strSYMD.Contains("$起始S"))
        {
            // The dollar sign is escaped because it is an anchor in a regular expression, and the
            // count of 1 removes only the first occurrence.
            strSYMD = new System.Text.RegularExpressions.Regex(@"\$起始S").Replace(strSYMD, @"", 1);
            GameObject gmeTemp1 = Instantiate<GameObject>(Resources.Load<GameObject>("FuHao/QieHuangSe"));
            gmeTemp1.transform.SetParent(gmeTextNote.transform);
            gmeTemp1.transform.localScale = Vector3.one;
            gmeTemp1.transform.localEulerAngles = Vector3.zero;
            // The position is asked for while the Text still shows the token, and the token-free
            // string is written only afterwards.
            gmeTemp1.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(),
            gmeTextNote.GetComponent<Text>(), "$起始S", 1) + new Vector3(0, 3, 0);
            fuHaos_SYMD.Add(gmeTemp1);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
        }
    }

    /// <summary>
    /// 用字符串更新显示内容
    /// </summary>
    /// <param name="strSYMD"></param>
    void ReplceStr(string strSYMD)//提升函数可读性，抽出公公代码写成函数
    {
        // Each call handles one token of the first kind found in the order R, Q, U, V, T, whatever
        // its place in the text, then recurses on the shortened string; for example, text holding
        // a Q token before an R token places the R icon first, then the Q icon.
        if (strSYMD.Contains("$起始R"))
        {
            // Removing one token per call makes the string shrink every time, so the recursion
            // ends once no token of the five kinds is left.
            strSYMD = new System.Text.RegularExpressions.Regex(@"\$起始R").Replace(strSYMD, @"", 1);
            GameObject fuhaoSYMD = Instantiate<GameObject>(Resources.Load<GameObject>("FuHao/QieHong"));
            fuhaoSYMD.transform.SetParent(gmeTextNote.transform);
            fuhaoSYMD.transform.localScale = Vector3.one;
            fuhaoSYMD.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(),
            gmeTextNote.GetComponent<Text>(), "$起始R", 7) + new Vector3(-0.25f, 3f, 0);
            // Icons placed while the purpose tab is open go into fuHaos_SYMD, all others into
            // fuHaos_SYYL. Each list is destroyed when strCurrent leaves its tab.
            (strCurrent == "SYMD" ? fuHaos_SYMD : fuHaos_SYYL).Add(fuhaoSYMD);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            // The Text has already been updated to the shortened string, so the next recursion
            // measures its token on text without the tokens handled so far.
            ReplceStr(strSYMD);
        }
        else if (strSYMD.Contains("$起始Q"))
        {
            strSYMD = new System.Text.RegularExpressions.Regex(@"\$起始Q").Replace(strSYMD, @"", 1);
            GameObject fuhaoSYMD = Instantiate<GameObject>(Resources.Load<GameObject>("FuHao/JingHuaJiPop"));
            fuhaoSYMD.transform.SetParent(gmeTextNote.transform);
            fuhaoSYMD.transform.localScale = Vector3.one;
            fuhaoSYMD.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(),
            gmeTextNote.GetComponent<Text>(), "$起始Q", 10) + new Vector3(-0.25f, 0, 0);
            (strCurrent == "SYMD" ? fuHaos_SYMD : fuHaos_SYYL).Add(fuhaoSYMD);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
        }
        else if (strSYMD.Contains("$起始U"))
        {
            strSYMD = new System.Text.RegularExpressions.Regex(@"\$起始U").Replace(strSYMD, @"", 1);
            GameObject fuhaoSYMD = Instantiate<GameObject>(Resources.Load<GameObject>("FuHao/QieZi2"));
            fuhaoSYMD.transform.SetParent(gmeTextNote.transform);
            fuhaoSYMD.transform.localScale = Vector3.one;
            fuhaoSYMD.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(),
            gmeTextNote.GetComponent<Text>(), "$起始U", 7) + new Vector3(-0.25f, 3, 0);
            (strCurrent == "SYMD" ? fuHaos_SYMD : fuHaos_SYYL).Add(fuhaoSYMD);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
        }
        else if (strSYMD.Contains("$起始V"))
        {
            strSYMD = new System.Text.RegularExpressions.Regex(@"\$起始V").Replace(strSYMD, @"", 1);
            GameObject fuhaoSYMD = Instantiate<GameObject>(Resources.Load<GameObject>("FuHao/QieZi3"));
            fuhaoSYMD.transform.SetParent(gmeTextNote.transform);
            fuhaoSYMD.transform.localScale = Vector3.one;
            fuhaoSYMD.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(),
            gmeTextNote.GetComponent<Text>(), "$起始V", 7) + new Vector3(-0.25f, 3, 0);
            (strCurrent == "SYMD" ? fuHaos_SYMD : fuHaos_SYYL).Add(fuhaoSYMD);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
        }
        else if (strSYMD.Contains("$起始T"))
        {
            strSYMD = new System.Text.RegularExpressions.Regex(@"\$起始T").Replace(strSYMD, @"", 1);
            GameObject fuhaoSYMD = Instantiate<GameObject>(Resources.Load<GameObject>("FuHao/QieZi"));
            fuhaoSYMD.transform.SetParent(gmeTextNote.transform);
            fuhaoSYMD.transform.localScale = Vector3.one;
            fuhaoSYMD.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(),
            gmeTextNote.GetComponent<Text>(), "$起始T", 5) + new Vector3(0, 0f, 0);
            (strCurrent == "SYMD" ? fuHaos_SYMD : fuHaos_SYYL).Add(fuhaoSYMD);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
        }
    }

    /// <summary>
    /// 解锁参考物鼠标进入条件
    /// </summary>
    public void unfree()
    {
        // Sets the shared mouse state to None, which is not the MouseDown state the back-button
        // branch in Update waits for.
        Lab3D.mouseState = MouseState.None;
    }
}
