/*
 * Drives a blackboard panel that shows one section of a scene's notes text at a time, and lets the
 * user switch sections, return to the start scene or quit. Other code flags a tab, back or quit
 * object by putting it on the 3DHit layer. Update tests those objects in a fixed order each frame;
 * a tab change loads the notes TextAsset, cuts out that tab's section between its markers and
 * writes it into the UI Text. For two tabs, ReplceSYMD and ReplceStr then swap inline tags, one at
 * a time, for prefab icons laid over the text, and Update destroys those icons once another tab is
 * current. Frames that reach the end of Update also fit the scrollbar to the text height and light
 * the current tab.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text.RegularExpressions;
using UnityEngine.SceneManagement;

/// <summary>
/// The tab fields gmeSYMD, gmeSYYL, gmeSYQC, gmeSYBZ and gmeSYJL map to the strCurrent keys
/// MaterialAndVolume, Usage, Precautions, Notes and Procedure. That mapping appears in two places
/// in Update: the layer branches and the colour switch. Keep both in step when a tab is added or
/// renamed.
/// </summary>
public class _PlaneBlackboard_S : MonoBehaviour
{
    /// <summary>
    /// Pressing this object while it is on the 3DHit layer leaves the lab and loads the _SYStart
    /// scene.
    /// </summary>
    public GameObject gmeBack;
    /// <summary>
    /// Holds the TextMesh that shows the scene title; Update sizes its font from the title length,
    /// and FitTextLength scales and moves it.
    /// </summary>
    public GameObject gme3DTextNameOfShiYan;
    public GameObject gmeSYMD;
    public GameObject gmeSYYL;
    public GameObject gmeSYQC;
    public GameObject gmeSYBZ;
    public GameObject gmeSYJL;
    public GameObject gmeSYCJ;

    /// <summary>
    /// Only the height of this RectTransform is read; it is the visible viewport that the note text
    /// is compared against for scrolling.
    /// </summary>
    public GameObject gmeRawImageMask;
    /// <summary>
    /// Receives the section text and is the parent of every icon that ReplceSYMD and ReplceStr
    /// create. The icons therefore move with it when it is scrolled.
    /// </summary>
    public GameObject gmeTextNote;
    /// <summary>
    /// Hidden when the text fits in the mask; otherwise its size shows the visible fraction and its
    /// value drives the text offset.
    /// </summary>
    public GameObject gmeScrollBar;
    public GameObject gmeQuit;

    /// <summary>
    /// Keeps the scrollbar value read in Start.
    /// </summary>
    private float scrollVValue1;

    private RectTransform rectTransformTextNote;

    /// <summary>
    /// Set in Start from gme3DTextNameOfShiYan; Update and FitTextLength reach the TextMesh through
    /// the GameObject or a parameter instead.
    /// </summary>
    private TextMesh textNameOfShiYan;
    /// <summary>
    /// Key of the tab now shown. Each branch compares against it, so the notes resource is loaded
    /// and parsed once per tab change rather than every frame. It also picks the highlighted tab
    /// and which icon list is destroyed.
    /// </summary>
    [HideInInspector]
    public string strCurrent;
    private Text noteText;
    /// <summary>
    /// Makes the title setup in Update run once, on the first frame that has a notes name.
    /// </summary>
    private bool isFirstUpdate;

    private string strCurrentShowModel;

    /// <summary>
    /// Its Canvas component is passed to TextMoveHelper.GetPosAtText to place each icon over the
    /// text.
    /// </summary>
    private GameObject gmeCanvasNotesSub1;
    /// <summary>
    /// Takes every icon that ReplceStr creates; ReplceSYMD moves its own share into fuHaos_SYMD
    /// right after. Whatever stays here is destroyed in Update while the tab is not Usage.
    /// </summary>
    private List<GameObject> fuHaos_SYYL = new List<GameObject>();
    /// <summary>
    /// Icons for the MaterialAndVolume tab, destroyed in Update while another tab is current.
    /// </summary>
    private List<GameObject> fuHaos_SYMD = new List<GameObject>();
    /// <summary>
    /// Goes between a tab heading and its section body; its two &lt;br&gt; tags are turned into
    /// icons later by ReplceSYMD and ReplceStr on the tabs that use them.
    /// </summary>
    private string enterStr;

    /// <summary>
    /// Caches components, puts gmeSYMD on the 3DHit layer and copies the localized section names
    /// into Lab3D. Update depends on all three, so Start must run before the first Update that has
    /// a notes name.
    /// </summary>
    void Start()
    {
        // This object's Canvas is the reference every icon position is computed against.
        gmeCanvasNotesSub1 = Lab3D.GetChildGameObjectByName(gameObject, "CanvasContent");
        noteText = gmeTextNote.GetComponent<Text>();
        scrollVValue1 = gmeScrollBar.GetComponent<Scrollbar>().value;
        rectTransformTextNote = gmeTextNote.GetComponent<RectTransform>();
        // Putting gmeSYMD on 3DHit here (and again on the first Update) makes the
        // MaterialAndVolume branch the first one taken, so that tab opens by default.
        gmeSYMD.layer = LayerMask.NameToLayer("3DHit");
        textNameOfShiYan = gme3DTextNameOfShiYan.GetComponent<TextMesh>();
        enterStr = "<br><br>";
        // The plain strings are shown as tab headings. The Judge strings below get the same values
        // and are used only to build the section markers searched for in the notes text.
        Lab3D.languageSYJJStr = Lab3D.languagesDic["SYJJ"] as string;
        Lab3D.languageSYMDStr = Lab3D.languagesDic["SYMD"] as string;
        Lab3D.languageSYQCStr = Lab3D.languagesDic["SYQC"] as string;
        Lab3D.languageSYBZStr = Lab3D.languagesDic["SYBZ"] as string;
        Lab3D.languageSYJLStr = Lab3D.languagesDic["SYJL"] as string;
        Lab3D.languageSYYLStr = Lab3D.languagesDic["SYYL"] as string;
        Lab3D.languageSYJJJudgeStr = Lab3D.languagesDic["SYJJ"] as string;
        Lab3D.languageSYMDJudgeStr = Lab3D.languagesDic["SYMD"] as string;
        Lab3D.languageSYQCJudgeStr = Lab3D.languagesDic["SYQC"] as string;
        Lab3D.languageSYBZJudgeStr = Lab3D.languagesDic["SYBZ"] as string;
        Lab3D.languageSYJLJudgeStr = Lab3D.languagesDic["SYJL"] as string;
        Lab3D.languageSYYLJudgeStr = Lab3D.languagesDic["SYYL"] as string;
    }

    /// <summary>
    /// The branches are tested in a fixed order, and only the first one whose object is on 3DHit
    /// runs in a frame. Back and quit also need Lab3D.mouseState to be MouseDown. After the
    /// branches, the scroll layout, tab colours and icon cleanup run every frame.
    /// </summary>
    void Update()
    {
        float heightText;
        float v_HeightCurViewPort;
        float size;
        string strArticle;
        int pos;
        int index_0, index_1;
        string strShow;
        GameObject goQuestion;
        GameObject goParent;
        Rect rectParent;

        // Nothing runs until Lab3D.currentSceneNotesName names a notes resource.
        if (Lab3D.currentSceneNotesName == "")
        {
            return;
        }

        // Runs once per component: it re-arms the default tab and fits the title font to the title
        // length.
        if (!isFirstUpdate)
        {
            isFirstUpdate = true;
            gmeSYMD.layer = LayerMask.NameToLayer("3DHit");
            gme3DTextNameOfShiYan.GetComponent<TextMesh>().text = Lab3D.currentSceneTitleName;
            // Example: a 17-character title is neither at least 19 nor under 16, so it gets size
            // 22; a 20-character title gets 17 and a 10-character one gets 25.
            if (Lab3D.currentSceneTitleName.Length >= 19)
            {
                gme3DTextNameOfShiYan.GetComponent<TextMesh>().fontSize = 17;
            }
            else if (Lab3D.currentSceneTitleName.Length < 16)
            {
                gme3DTextNameOfShiYan.GetComponent<TextMesh>().fontSize = 25;
            }
            else
            {
                gme3DTextNameOfShiYan.GetComponent<TextMesh>().fontSize = 22;
            }
        }

        // Only this branch clears its tab's layer, so the 3DHit flag set by Start and the first
        // Update is used once. The other tabs stay flagged until other code changes them, and
        // strCurrent stops them reloading.
        if (gmeSYMD.layer == LayerMask.NameToLayer("3DHit"))
        {
            gmeSYMD.layer = 0;
            if (strCurrent != "MaterialAndVolume")
            {
                strCurrent = "MaterialAndVolume";
                // Tries the language-specific resource (notes name plus Lab3D.languageStr) first
                // and falls back to the plain name. If neither exists, the second Load returns
                // null and ToString throws. ToString on a TextAsset gives its text.
                if (Resources.Load(Lab3D.currentSceneNotesName + Lab3D.languageStr) != null)
                {
                    strArticle = Resources.Load(Lab3D.currentSceneNotesName + Lab3D.languageStr).ToString();
                }
                else
                {
                    strArticle = Resources.Load(Lab3D.currentSceneNotesName).ToString();
                }
                pos = strArticle.IndexOf("[Page]");
                while (pos != -1)
                {
                    strArticle = strArticle.Substring(0, pos) + strArticle.Substring(pos + 1, strArticle.Length - pos - 1);
                    pos = strArticle.IndexOf("[Page]");
                }
                // Each "<br><br>" loses its first "<br>", so a run of breaks collapses to a single
                // "<br>".
                pos = strArticle.IndexOf("<br><br>");
                while (pos != -1)
                {
                    strArticle = strArticle.Substring(0, pos) + strArticle.Substring(pos + 4, strArticle.Length - pos - 4);
                    pos = strArticle.IndexOf("<br><br>");
                }
                // The section sits between "~StartStr~" + name + "~EndStr~" and "~StartStr~" +
                // name + "~OverStr~". The 18 used below is the length of "~StartStr~" (10) plus
                // "~EndStr~" (8). Example: with a 4-character name, a start marker at index 100
                // and an over marker at 150, the body runs from 122 and is 28 characters long. If
                // the over marker is missing or comes first, the length is negative and Substring
                // throws.
                index_0 = strArticle.IndexOf("~StartStr~" + Lab3D.languageSYMDJudgeStr + "~EndStr~");
                index_1 = strArticle.IndexOf("~StartStr~" + Lab3D.languageSYMDJudgeStr + "~OverStr~");
                if (index_0 != -1)
                {
                    // The tab heading and enterStr come first, then the section body. That body is
                    // cut from the end of the start marker to the beginning of the over marker.
                    strShow = Lab3D.languageSYMDStr + enterStr + strArticle.Substring(index_0 + 18 + Lab3D.languageSYMDJudgeStr.Length, index_1 - index_0 - 18 - Lab3D.languageSYMDJudgeStr.Length);
                }
                else
                {
                    // A missing section still shows its heading, with no body.
                    strShow = Lab3D.languageSYMDStr + "<br><br>";
                }
                // ChangeSpace runs before icon placement, so "&lt;" placeholders added later by
                // ReplceStr for space tags are left in the final text.
                noteText.text = ChangeSpace(strShow);
                // Only this tab uses ReplceSYMD. Its icons, including those placed through
                // ReplceStr, end up in fuHaos_SYMD.
                ReplceSYMD(noteText.text);
            }
        }
        else if (gmeSYYL.layer == LayerMask.NameToLayer("3DHit"))
        {
            // Same load, cut and heading steps as the MaterialAndVolume branch, but the gmeSYYL
            // layer is not cleared here.
            if (strCurrent != "Usage")
            {
                strCurrent = "Usage";
                if (Resources.Load(Lab3D.currentSceneNotesName + Lab3D.languageStr) != null)
                {
                    strArticle = Resources.Load(Lab3D.currentSceneNotesName + Lab3D.languageStr).ToString();
                }
                else
                {
                    strArticle = Resources.Load(Lab3D.currentSceneNotesName).ToString();
                }
                pos = strArticle.IndexOf("[Page]");
                while (pos != -1)
                {
                    strArticle = strArticle.Substring(0, pos) + strArticle.Substring(pos + 1, strArticle.Length - pos - 1);
                    pos = strArticle.IndexOf("[Page]");
                }
                pos = strArticle.IndexOf("<br><br>");
                while (pos != -1)
                {
                    strArticle = strArticle.Substring(0, pos) + strArticle.Substring(pos + 4, strArticle.Length - pos - 4);
                    pos = strArticle.IndexOf("<br><br>");
                }
                index_0 = strArticle.IndexOf("~StartStr~" + Lab3D.languageSYYLJudgeStr + "~EndStr~");
                index_1 = strArticle.IndexOf("~StartStr~" + Lab3D.languageSYYLJudgeStr + "~OverStr~");
                if (index_0 != -1)
                {
                    strShow = Lab3D.languageSYYLStr + enterStr + strArticle.Substring(index_0 + 18 + Lab3D.languageSYYLJudgeStr.Length, index_1 - index_0 - 18 - Lab3D.languageSYYLJudgeStr.Length);
                }
                else
                {
                    strShow = Lab3D.languageSYYLStr + "<br><br>";
                }
                noteText.text = ChangeSpace(strShow);
                // Usage icons come from ReplceStr alone and stay in fuHaos_SYYL.
                ReplceStr(noteText.text);
            }
        }
        else if (gmeSYQC.layer == LayerMask.NameToLayer("3DHit"))
        {
            // Precautions, Notes and Procedure only set the text; they place no icons, and any
            // tags in those sections stay in the text.
            if (strCurrent != "Precautions")
            {
                strCurrent = "Precautions";
                if (Resources.Load(Lab3D.currentSceneNotesName + Lab3D.languageStr) != null)
                {
                    strArticle = Resources.Load(Lab3D.currentSceneNotesName + Lab3D.languageStr).ToString();
                }
                else
                {
                    strArticle = Resources.Load(Lab3D.currentSceneNotesName).ToString();
                }
                pos = strArticle.IndexOf("[Page]");
                while (pos != -1)
                {
                    strArticle = strArticle.Substring(0, pos) + strArticle.Substring(pos + 1, strArticle.Length - pos - 1);
                    pos = strArticle.IndexOf("[Page]");
                }
                pos = strArticle.IndexOf("<br><br>");
                while (pos != -1)
                {
                    strArticle = strArticle.Substring(0, pos) + strArticle.Substring(pos + 4, strArticle.Length - pos - 4);
                    pos = strArticle.IndexOf("<br><br>");
                }
                index_0 = strArticle.IndexOf("~StartStr~" + Lab3D.languageSYQCJudgeStr + "~EndStr~");
                index_1 = strArticle.IndexOf("~StartStr~" + Lab3D.languageSYQCJudgeStr + "~OverStr~");
                if (index_0 != -1)
                {
                    strShow = Lab3D.languageSYQCStr + enterStr + strArticle.Substring(index_0 + 18 + Lab3D.languageSYQCJudgeStr.Length, index_1 - index_0 - 18 - Lab3D.languageSYQCJudgeStr.Length);
                }
                else
                {
                    strShow = Lab3D.languageSYQCStr + "<br><br>";
                }
                noteText.text = ChangeSpace(strShow);
            }
        }
        else if (gmeSYBZ.layer == LayerMask.NameToLayer("3DHit"))
        {
            if (strCurrent != "Notes")
            {
                strCurrent = "Notes";
                if (Resources.Load(Lab3D.currentSceneNotesName + Lab3D.languageStr) != null)
                {
                    strArticle = Resources.Load(Lab3D.currentSceneNotesName + Lab3D.languageStr).ToString();
                }
                else
                {
                    strArticle = Resources.Load(Lab3D.currentSceneNotesName).ToString();
                }
                pos = strArticle.IndexOf("[Page]");
                while (pos != -1)
                {
                    strArticle = strArticle.Substring(0, pos) + strArticle.Substring(pos + 1, strArticle.Length - pos - 1);
                    pos = strArticle.IndexOf("[Page]");
                }
                pos = strArticle.IndexOf("<br><br>");
                while (pos != -1)
                {
                    strArticle = strArticle.Substring(0, pos) + strArticle.Substring(pos + 4, strArticle.Length - pos - 4);
                    pos = strArticle.IndexOf("<br><br>");
                }
                index_0 = strArticle.IndexOf("~StartStr~" + Lab3D.languageSYBZJudgeStr + "~EndStr~");
                index_1 = strArticle.IndexOf("~StartStr~" + Lab3D.languageSYBZJudgeStr + "~OverStr~");
                if (index_0 != -1)
                {
                    strShow = Lab3D.languageSYBZStr + enterStr + strArticle.Substring(index_0 + 18 + Lab3D.languageSYBZJudgeStr.Length, index_1 - index_0 - 18 - Lab3D.languageSYBZJudgeStr.Length);
                }
                else
                {
                    strShow = Lab3D.languageSYBZStr + "<br><br>";
                }
                noteText.text = ChangeSpace(strShow);
            }
        }
        else if (gmeSYJL.layer == LayerMask.NameToLayer("3DHit"))
        {
            if (strCurrent != "Procedure")
            {
                strCurrent = "Procedure";
                if (Resources.Load(Lab3D.currentSceneNotesName + Lab3D.languageStr) != null)
                {
                    strArticle = Resources.Load(Lab3D.currentSceneNotesName + Lab3D.languageStr).ToString();
                }
                else
                {
                    strArticle = Resources.Load(Lab3D.currentSceneNotesName).ToString();
                }
                pos = strArticle.IndexOf("[Page]");
                while (pos != -1)
                {
                    strArticle = strArticle.Substring(0, pos) + strArticle.Substring(pos + 1, strArticle.Length - pos - 1);
                    pos = strArticle.IndexOf("[Page]");
                }
                pos = strArticle.IndexOf("<br><br>");
                while (pos != -1)
                {
                    strArticle = strArticle.Substring(0, pos) + strArticle.Substring(pos + 4, strArticle.Length - pos - 4);
                    pos = strArticle.IndexOf("<br><br>");
                }
                index_0 = strArticle.IndexOf("~StartStr~" + Lab3D.languageSYJLJudgeStr + "~EndStr~");
                index_1 = strArticle.IndexOf("~StartStr~" + Lab3D.languageSYJLJudgeStr + "~OverStr~");
                if (index_0 != -1)
                {
                    strShow = Lab3D.languageSYJLStr + enterStr + strArticle.Substring(index_0 + 18 + Lab3D.languageSYJLJudgeStr.Length, index_1 - index_0 - 18 - Lab3D.languageSYJLJudgeStr.Length);
                }
                else
                {
                    strShow = Lab3D.languageSYJLStr + "<br><br>";
                }
                noteText.text = ChangeSpace(strShow);
            }
        }
        else if (gmeBack.layer == LayerMask.NameToLayer("3DHit") && Lab3D.mouseState == MouseState.MouseDown)
        {
            UnityEngine.AudioListener.pause = true;
            Lab3D.RemoveAllLinkeds();
            Lab3D.labObjs.Clear();
            Lab3D.UpdatePlayerAndPlayerControl();
            if (Lab3D.typeOf3D == "AJiao")
            {
                // This only shows the cursor; it is not hidden again in this class.
                Cursor.visible = true;
            }
            // NowShowModel is static, so the switch also has to be pushed to the live CameraMain_S
            // on _SYObject through ChangeLEDShow.
            if (CameraMain_S.NowShowModel == "SanWei")
            {
                CameraMain_S.NowShowModel = "ErWei";
                GameObject.Find("_SYObject").GetComponent<CameraMain_S>().ChangeLEDShow(CameraMain_S.NowShowModel);
            }
            SceneManager.LoadScene("_SYStart", LoadSceneMode.Single);
        }
        else if (gmeQuit.layer == LayerMask.NameToLayer("3DHit") && Lab3D.mouseState == MouseState.MouseDown)
        {
            // Returning here also skips the scroll, colour and icon steps for this frame. The
            // layer is left set, so the branch is tried again on the next frame.
            if (!ShowLine.TriggerPressedThisFrame)
            {
                return;
            }
            // Clearing the layer keeps one trigger press from opening the dialog and then quitting
            // on a later frame.
            gmeQuit.layer = 0;
            if (GameObject.Find("mSceneSYQuit") != null)
            {
                Application.Quit();
            }
            else
            {
                // The QuestionCanvas prefab is attached to the scene object called Canvas with
                // unit scale, no rotation and local z of -0.5. A GameObject named Canvas must
                // exist, or goParent is null.
                goQuestion = GameObject.Instantiate(Resources.Load("QuestionCanvas")) as GameObject;
                goQuestion.name = "mSceneSYQuit";
                goParent = GameObject.Find("Canvas");
                goQuestion.transform.SetParent(goParent.transform);
                goQuestion.transform.localScale = new Vector3(1, 1, 1);
                goQuestion.transform.localEulerAngles = Vector3.zero;
                goQuestion.transform.localPosition = new Vector3(goQuestion.transform.localPosition.x, goQuestion.transform.localPosition.y, -0.5f);
                rectParent = goParent.GetComponent<RectTransform>().rect;
                // With anchoredPosition x at minus half the parent's width, the dialog is placed
                // half a parent width to the left of its anchor point.
                goQuestion.GetComponent<RectTransform>().anchoredPosition = new Vector3(-rectParent.width / 2f, 0);
            }
        }

        // Compares the mask height with the text's preferred height scaled by 0.0028 to decide
        // whether scrolling is needed.
        heightText = gmeRawImageMask.GetComponent<RectTransform>().sizeDelta.y;
        size = noteText.preferredHeight * 0.0028f;
        rectTransformTextNote.anchoredPosition = new Vector3(0, 0, 0);
        v_HeightCurViewPort = Mathf.Abs(heightText / size);
        // A ratio of 1 or less means the text is at least as tall as the viewport. Example: mask
        // height 1 and preferredHeight 1000 give size 2.8 and a ratio of about 0.36, which becomes
        // the scrollbar handle size.
        if (v_HeightCurViewPort <= 1)
        {
            gmeScrollBar.SetActive(true);
            gmeScrollBar.GetComponent<Scrollbar>().size = v_HeightCurViewPort;
            // The text is pushed up by (size - heightText) times (1 - value). In the example
            // above, value 1 gives offset 0 (top of the text) and value 0 gives 1.8 (the text
            // shifted up by its hidden part).
            noteText.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, (size - heightText) * (1 - gmeScrollBar.GetComponent<Scrollbar>().value), 0);
        }
        else
        {
            // When the text fits, the value is reset to 1, so a later long section starts at its
            // top before the bar is shown again.
            gmeScrollBar.GetComponent<Scrollbar>().size = 1f;
            gmeScrollBar.GetComponent<Scrollbar>().value = 1f;
            gmeScrollBar.SetActive(false);
        }

        // All five tabs are dimmed each frame and the current one is then brightened. That way a
        // tab left highlighted after a switch does not stay lit.
        gmeSYMD.GetComponent<MeshRenderer>().material.color = new Color(0.45f, 0.45f, 0.45f);
        gmeSYYL.GetComponent<MeshRenderer>().material.color = new Color(0.45f, 0.45f, 0.45f);
        gmeSYQC.GetComponent<MeshRenderer>().material.color = new Color(0.45f, 0.45f, 0.45f);
        gmeSYBZ.GetComponent<MeshRenderer>().material.color = new Color(0.45f, 0.45f, 0.45f);
        gmeSYJL.GetComponent<MeshRenderer>().material.color = new Color(0.45f, 0.45f, 0.45f);

        switch (strCurrent)
        {
            case "MaterialAndVolume":
                gmeSYMD.GetComponent<MeshRenderer>().material.color = new Color(0.85f, 0.85f, 0.85f);
                break;
            case "Usage":
                gmeSYYL.GetComponent<MeshRenderer>().material.color = new Color(0.85f, 0.85f, 0.85f);
                break;
            case "Precautions":
                gmeSYQC.GetComponent<MeshRenderer>().material.color = new Color(0.85f, 0.85f, 0.85f);
                break;
            case "Notes":
                gmeSYBZ.GetComponent<MeshRenderer>().material.color = new Color(0.85f, 0.85f, 0.85f);
                break;
            case "Procedure":
                gmeSYJL.GetComponent<MeshRenderer>().material.color = new Color(0.85f, 0.85f, 0.85f);
                break;
        }

        // Runs every frame while the tab is not Usage; only Destroy is called, and the list is not
        // emptied here.
        if (strCurrent != "Usage" && fuHaos_SYYL.Count != 0)
        {
            for (int i = 0; i < fuHaos_SYYL.Count; i++)
            {
                Destroy(fuHaos_SYYL[i]);
            }
        }

        // Same rule for MaterialAndVolume icons, so leaving that tab removes the icons placed by
        // ReplceSYMD.
        if (strCurrent != "MaterialAndVolume" && fuHaos_SYMD.Count != 0)
        {
            for (int i = 0; i < fuHaos_SYMD.Count; i++)
            {
                Destroy(fuHaos_SYMD[i]);
            }
        }
    }

    /// <summary>
    /// Strips the "&amp;lt;" placeholders. Update calls it before any icons are placed, so
    /// placeholders added later by ReplceStr are not removed.
    /// </summary>
    private string ChangeSpace(string str)
    {
        return str.Replace("&lt;", "");
    }

    /// <summary>
    /// Wraps a title that is wider than eachLength glyph-advance units onto two lines at a space
    /// near its middle. If the second line is still too wide, it halves the title object's scale
    /// and searches for a doubled font size that fits. It returns the title unchanged when it
    /// already fits or no suitable space exists. Every call that wraps also moves the title's z and
    /// this object's position.
    /// </summary>
    private string FitTextLength(string strName, TextMesh textMesh, int eachLength = 395)
    {
        CharacterInfo info;
        int length_Total_0 = 0;
        int length_Total_1;
        int length_Back;
        int length_Line;
        int index;
        int pos;
        int size1;
        string tempName;
        Font ft = textMesh.font;

        // Glyphs must be in the font texture at this size before GetCharacterInfo is called, or it
        // gives no metrics and the advance adds nothing.
        ft.RequestCharactersInTexture(strName, textMesh.fontSize, FontStyle.Normal);
        tempName = strName;
        for (pos = 0; pos < tempName.Length; pos++)
        {
            ft.GetCharacterInfo(tempName[pos], out info, textMesh.fontSize);
            length_Total_0 += info.advance;
        }

        // Example: advances totalling 300 fit within the default 395, so the title is returned as
        // it is.
        if (length_Total_0 <= eachLength)
        {
            return strName;
        }

        //找出一半长度的位置
        length_Total_1 = 0;
        // The loop stops at the first character where the running advance passes half the total.
        // Example: with a total of 500, it stops where the sum first exceeds 250.
        index = 0;
        while (true)
        {
            if (index >= strName.Length)
            {
                return strName;
            }
            ft.GetCharacterInfo(strName[index], out info, textMesh.fontSize);
            length_Total_1 += info.advance;
            if (length_Total_1 > length_Total_0 / 2)
            {
                break;
            }
            index++;
        }

        //找出上个空格位置
        length_Back = 0;
        // Starts at the midpoint character and walks left. length_Back adds each advance walked
        // over, including the space itself. If no space is found before index 0, the title is
        // returned as it is.
        pos = index;
        while (true)
        {
            if (pos < 0)
            {
                return strName;
            }
            ft.GetCharacterInfo(strName[pos], out info, textMesh.fontSize);
            length_Back += info.advance;
            if (strName[pos] == ' ')
            {
                break;
            }
            pos--;
        }

        // Insert and then Remove at pos + 1 replace the space with "\n". The line break takes the
        // space's slot, so later indexes do not move.
        strName = strName.Insert(pos, "\n");
        strName = strName.Remove(pos + 1, 1);

        // length_Total_1 - length_Back is the width of the first line, so the left side is the
        // second line's width. Example: total 500, midpoint sum 260 and length_Back 30 give a
        // first line of 230 and a second of 270, which fits in 395, so no rescale happens.
        if (length_Total_0 - (length_Total_1 - length_Back) > eachLength)
        {
            gme3DTextNameOfShiYan.transform.localScale = gme3DTextNameOfShiYan.transform.localScale / 2f;
            tempName = strName.Substring(pos + 1, strName.Length - (pos + 1));
            // With the object scaled to half, a font of twice the size looks the same as before.
            // The search therefore starts just below double the current size and lets the second
            // line use up to eachLength * 2.
            size1 = (textMesh.fontSize - 1) * 2;
            while (size1 > 0)
            {
                length_Line = 0;
                ft.RequestCharactersInTexture(tempName, size1, FontStyle.Normal);
                for (int i = 0; i < tempName.Length; i++)
                {
                    ft.GetCharacterInfo(tempName[i], out info, size1);
                    length_Line += info.advance;
                }

                // Lowers the size one step at a time, requesting glyphs at each size. If no size
                // above 0 fits, fontSize keeps its value while the scale stays halved.
                if (length_Line > eachLength * 2)
                {
                    size1--;
                }
                else
                {
                    textMesh.fontSize = size1;
                    break;
                }
            }
        }

        // Any wrapped title gets local z 4, and this object is moved 0.05 world units down;
        // neither is undone here.
        gme3DTextNameOfShiYan.transform.localPosition = new Vector3(gme3DTextNameOfShiYan.transform.localPosition.x,
            gme3DTextNameOfShiYan.transform.localPosition.y, 4);
        base.transform.position += Vector3.down * 0.05f;
        return strName;
    }

    /// <summary>
    /// Sets Lab3D.mouseState to None, so the back and quit branches, which need MouseDown, stop
    /// firing until it is set again.
    /// </summary>
    public void unfree()
    {
        Lab3D.mouseState = MouseState.None;
    }

    /// <summary>
    /// Turns the first &lt;br&gt; of the MaterialAndVolume text into an icon, then lets ReplceStr
    /// handle the rest. It moves ReplceStr's icons into fuHaos_SYMD so that they are cleaned up
    /// with this tab.
    /// </summary>
    private void ReplceSYMD(string strSYMD)
    {
        GameObject goHaoShow;
        // Text with no <br> gets no icons at all, not even the mark or space icons ReplceStr would
        // place.
        if (!strSYMD.Contains("<br>"))
        {
            return;
        }
        // Only the local copy is changed here; the Text keeps the tag until after the icon has
        // been positioned.
        strSYMD = new Regex("<br>").Replace(strSYMD, "\n", 1);
        goHaoShow = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("canvasnotesP1_6"));
        goHaoShow.transform.SetParent(gmeTextNote.transform);
        goHaoShow.transform.localScale = Vector3.one;
        goHaoShow.transform.localEulerAngles = Vector3.zero;
        // The icon position is computed while the Text still contains the "<br>" tag; the Text is
        // updated on the next steps.
        goHaoShow.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "<br>", 1) + new Vector3(0, 0, 0);
        fuHaos_SYMD.Add(goHaoShow);
        gmeTextNote.GetComponent<Text>().text = strSYMD;
        // Records how many entries fuHaos_SYYL held before the call, so that only the icons
        // created now are moved. Example: 3 earlier entries and 4 new ones give GetRange(3, 4),
        // and fuHaos_SYYL is trimmed back to 3.
        int firstIcon = fuHaos_SYYL.Count;
        ReplceStr(strSYMD);
        fuHaos_SYMD.AddRange(fuHaos_SYYL.GetRange(firstIcon, fuHaos_SYYL.Count - firstIcon));
        fuHaos_SYYL.RemoveRange(firstIcon, fuHaos_SYYL.Count - firstIcon);
    }

    /// <summary>
    /// Handles one tag per call and then calls itself on the updated text, so the depth equals the
    /// number of tags. Tags are taken in priority order: mark1 to mark11, then br, then space1 and
    /// space2. All marks are therefore turned into icons before any line break, and every icon is
    /// added to fuHaos_SYYL.
    /// </summary>
    private void ReplceStr(string strSYMD)
    {
        GameObject goHaoShow;

        // Searching for "<mark1>" does not match "<mark10>" or "<mark11>", because the ">" must
        // follow the 1 directly.
        if (strSYMD.Contains("<mark1>"))
        {
            // A Regex with a count of 1 replaces only the first match, so each call removes
            // exactly one tag. Each mark tag from 1 to 10 becomes a line break.
            strSYMD = new Regex("<mark1>").Replace(strSYMD, "\n", 1);
            goHaoShow = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("canvasnotesMark1"));
            goHaoShow.transform.SetParent(gmeTextNote.transform);
            goHaoShow.transform.localScale = Vector3.one;
            goHaoShow.transform.localEulerAngles = Vector3.zero;
            // Each icon is positioned against the text that still holds the tag; the numeric
            // argument and the offset vary from tag to tag.
            goHaoShow.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "<mark1>", 7) + new Vector3(-0.25f, 3f, 0);
            fuHaos_SYYL.Add(goHaoShow);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
            return;
        }

        if (strSYMD.Contains("<mark2>"))
        {
            strSYMD = new Regex("<mark2>").Replace(strSYMD, "\n", 1);
            goHaoShow = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("canvasnotesMark2"));
            goHaoShow.transform.SetParent(gmeTextNote.transform);
            goHaoShow.transform.localScale = Vector3.one;
            goHaoShow.transform.localEulerAngles = Vector3.zero;
            goHaoShow.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "<mark2>", 10) + new Vector3(-0.25f, 3f, 0);
            fuHaos_SYYL.Add(goHaoShow);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
            return;
        }

        if (strSYMD.Contains("<mark3>"))
        {
            strSYMD = new Regex("<mark3>").Replace(strSYMD, "\n", 1);
            goHaoShow = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("canvasnotesMark3"));
            goHaoShow.transform.SetParent(gmeTextNote.transform);
            goHaoShow.transform.localScale = Vector3.one;
            goHaoShow.transform.localEulerAngles = Vector3.zero;
            goHaoShow.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "<mark3>", 7) + new Vector3(-0.25f, 3f, 0);
            fuHaos_SYYL.Add(goHaoShow);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
            return;
        }

        if (strSYMD.Contains("<mark4>"))
        {
            strSYMD = new Regex("<mark4>").Replace(strSYMD, "\n", 1);
            goHaoShow = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("canvasnotesMark4"));
            goHaoShow.transform.SetParent(gmeTextNote.transform);
            goHaoShow.transform.localScale = Vector3.one;
            goHaoShow.transform.localEulerAngles = Vector3.zero;
            goHaoShow.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "<mark4>", 7) + new Vector3(-0.25f, 3f, 0);
            fuHaos_SYYL.Add(goHaoShow);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
            return;
        }

        if (strSYMD.Contains("<mark5>"))
        {
            strSYMD = new Regex("<mark5>").Replace(strSYMD, "\n", 1);
            goHaoShow = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("canvasnotesMark5"));
            goHaoShow.transform.SetParent(gmeTextNote.transform);
            goHaoShow.transform.localScale = Vector3.one;
            goHaoShow.transform.localEulerAngles = Vector3.zero;
            goHaoShow.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "<mark5>", 7) + new Vector3(-0.25f, 3f, 0);
            fuHaos_SYYL.Add(goHaoShow);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
            return;
        }

        if (strSYMD.Contains("<mark6>"))
        {
            strSYMD = new Regex("<mark6>").Replace(strSYMD, "\n", 1);
            goHaoShow = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("canvasnotesMark6"));
            goHaoShow.transform.SetParent(gmeTextNote.transform);
            goHaoShow.transform.localScale = Vector3.one;
            goHaoShow.transform.localEulerAngles = Vector3.zero;
            // Unlike the other marks, mark6 uses argument 1 and no horizontal offset.
            goHaoShow.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "<mark6>", 1) + new Vector3(0, 3f, 0);
            fuHaos_SYYL.Add(goHaoShow);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
            return;
        }

        if (strSYMD.Contains("<mark7>"))
        {
            strSYMD = new Regex("<mark7>").Replace(strSYMD, "\n", 1);
            goHaoShow = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("canvasnotesMark7"));
            goHaoShow.transform.SetParent(gmeTextNote.transform);
            goHaoShow.transform.localScale = Vector3.one;
            goHaoShow.transform.localEulerAngles = Vector3.zero;
            goHaoShow.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "<mark7>", 7) + new Vector3(-0.3f, 3f, 0);
            fuHaos_SYYL.Add(goHaoShow);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
            return;
        }

        if (strSYMD.Contains("<mark8>"))
        {
            strSYMD = new Regex("<mark8>").Replace(strSYMD, "\n", 1);
            goHaoShow = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("canvasnotesMark8"));
            goHaoShow.transform.SetParent(gmeTextNote.transform);
            goHaoShow.transform.localScale = Vector3.one;
            goHaoShow.transform.localEulerAngles = Vector3.zero;
            goHaoShow.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "<mark8>", 7) + new Vector3(-0.3f, 3f, 0);
            fuHaos_SYYL.Add(goHaoShow);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
            return;
        }

        if (strSYMD.Contains("<mark9>"))
        {
            strSYMD = new Regex("<mark9>").Replace(strSYMD, "\n", 1);
            goHaoShow = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("canvasnotesMark9"));
            goHaoShow.transform.SetParent(gmeTextNote.transform);
            goHaoShow.transform.localScale = Vector3.one;
            goHaoShow.transform.localEulerAngles = Vector3.zero;
            goHaoShow.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "<mark9>", 7) + new Vector3(-0.3f, 3f, 0);
            fuHaos_SYYL.Add(goHaoShow);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
            return;
        }

        if (strSYMD.Contains("<mark10>"))
        {
            strSYMD = new Regex("<mark10>").Replace(strSYMD, "\n", 1);
            goHaoShow = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("canvasnotesMark10"));
            goHaoShow.transform.SetParent(gmeTextNote.transform);
            goHaoShow.transform.localScale = Vector3.one;
            goHaoShow.transform.localEulerAngles = Vector3.zero;
            goHaoShow.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "<mark10>", 7) + new Vector3(-0.25f, 3f, 0);
            fuHaos_SYYL.Add(goHaoShow);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
            return;
        }

        if (strSYMD.Contains("<mark11>"))
        {
            // mark11 is replaced by "*", not by a line break, so its icon sits inline.
            strSYMD = new Regex("<mark11>").Replace(strSYMD, "*", 1);
            goHaoShow = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("canvasnotesMark11"));
            goHaoShow.transform.SetParent(gmeTextNote.transform);
            goHaoShow.transform.localScale = Vector3.one;
            goHaoShow.transform.localEulerAngles = Vector3.zero;
            goHaoShow.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "<mark11>", 7) + new Vector3(-0.25f, 3f, 0);
            fuHaos_SYYL.Add(goHaoShow);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
            return;
        }

        // Line breaks are handled only after every mark tag is gone. Each one gets a
        // canvasnotesP1_6 icon with no offset.
        if (strSYMD.Contains("<br>"))
        {
            strSYMD = new Regex("<br>").Replace(strSYMD, "\n", 1);
            goHaoShow = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("canvasnotesP1_6"));
            goHaoShow.transform.SetParent(gmeTextNote.transform);
            goHaoShow.transform.localScale = Vector3.one;
            goHaoShow.transform.localEulerAngles = Vector3.zero;
            goHaoShow.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "<br>", 1) + new Vector3(0, 0, 0);
            fuHaos_SYYL.Add(goHaoShow);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
            return;
        }

        // Space tags become "&lt;" rather than a newline, so the line is not broken. This runs
        // after ChangeSpace, so the placeholder stays in the displayed text.
        if (strSYMD.Contains("<space1>"))
        {
            strSYMD = new Regex("<space1>").Replace(strSYMD, "&lt;", 1);
            goHaoShow = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("canvasnotesSpace1"));
            goHaoShow.transform.SetParent(gmeTextNote.transform);
            goHaoShow.transform.localScale = Vector3.one;
            goHaoShow.transform.localEulerAngles = Vector3.zero;
            // Space icons use argument 0 and no offset.
            goHaoShow.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "<space1>", 0);
            fuHaos_SYYL.Add(goHaoShow);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
            return;
        }

        // space2 is checked last. When no tag is left, the recursion ends without changing the
        // Text again.
        if (strSYMD.Contains("<space2>"))
        {
            strSYMD = new Regex("<space2>").Replace(strSYMD, "&lt;", 1);
            goHaoShow = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("canvasnotesSpace2"));
            goHaoShow.transform.SetParent(gmeTextNote.transform);
            goHaoShow.transform.localScale = Vector3.one;
            goHaoShow.transform.localEulerAngles = Vector3.zero;
            goHaoShow.transform.localPosition = TextMoveHelper.GetPosAtText(gmeCanvasNotesSub1.GetComponent<Canvas>(), gmeTextNote.GetComponent<Text>(), "<space2>", 0);
            fuHaos_SYYL.Add(goHaoShow);
            gmeTextNote.GetComponent<Text>().text = strSYMD;
            ReplceStr(strSYMD);
            return;
        }
    }
}
