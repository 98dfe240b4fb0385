/*
 * Drives an animated notes panel on a Unity UI canvas. It has a top canvas that grows or shrinks
 * in scale, and a sub canvas that grows out of a point on the top canvas while sliding to the
 * panel's own position, filled with text cut from a notes resource. The public Show, Hide and
 * Show* methods only set flags, a phase angle and iState. Update then advances the phase by a
 * fixed step each frame, scales by its sine, and when the phase reaches 0 or π/2 hands over to a
 * one-frame settle state. Srollbar1Changed scrolls overflowing text from the scrollbar value.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public partial class _CanvasNotes_S : MonoBehaviour
{

    GameObject gmeCanvasNotes;
    GameObject gmeCanvasNotesTop;
    GameObject gmeCanvasNotesSub1;
    GameObject gmeRawImageBackGround;
    GameObject gmeRawImageBackGroundSub;
    GameObject gmeTextExperimentName;

    RectTransform rectTransformCanvasNotes;
    RectTransform rectTransformCanvasNotesTop;
    RectTransform rectTransformCanvasNotesSub1;
    RectTransform rTRawImageBackGround;
    RectTransform rTRawImageBackGroundSub;
    RectTransform rTTextExperimentName;

    Vector3 scale0;
    /// <summary>
    /// World position of this canvas, taken in Start and refreshed by every Update frame that is
    /// not idle; the sub canvas is placed here when it starts opening and when it finishes.
    /// </summary>
    Vector3 initPosition0;
    Vector3 initPositionTop;
    float width0;
    float height0;
    float fStep;
    /// <summary>
    /// Animation phase in radians, run between 0 and about π/2; sin(radStep) is both the scale
    /// factor and the fraction of the slide from (x0,y0) to (x1,y1).
    /// </summary>
    float radStep;

    /// <summary>
    /// Phase increment per frame, set in Start to π/36 (5 degrees), so a full open or close takes
    /// about 18 frames.
    /// </summary>
    float littleStep;
    
    /// <summary>
    /// Start point (x0,y0, the Canvas-Notes-Top-Canvas child) and end point (x1,y1, this canvas) of
    /// the sub canvas slide, both set by the Show* methods.
    /// </summary>
    float x0;
    float y0;
    float x1;
    float y1;

    GameObject gmeTextNote;
    RectTransform rectTransformTextNote;
    GameObject gmeScrollbar1;
    GameObject gmeRawImageMask;
    GameObject gmePanelSYQC;
    GameObject gmePanelSYQCMask;

    float speed;

    /// <summary>
    /// Update checks these flags in the order isSubClosing, isSubShowing, isClosing, isShowing and
    /// runs only the first one that is set.
    /// </summary>
    public bool isClosing;
    public bool isShowing;

    public bool isSubShowing;
    public bool isSubClosing;

    public bool out0;
    public bool in0;

    /// <summary>
    /// -1 while an animation runs, 0, 1 and 2 ask Update for a one-frame settle action, and 3 is
    /// idle.
    /// </summary>
    public int iState;

    /// <summary>
    /// Which sub page is open; only "SYQC" changes what Update does when the sub canvas finishes
    /// opening, and BackToIntroduce clears it.
    /// </summary>
    string strSub;
    string notesFileName;

    /// <summary>
    /// Last scrollbar value, read in Start and in Srollbar1Changed; 1 is the top of the text.
    /// </summary>
    float scrollVValue1;


    // Use this for initialization

    void Awake()
    {
        gmeCanvasNotes = this.gameObject;

        // The closing branch in Update finds this object again through GameObject.Find with this
        // name.
        gmeCanvasNotes.name = "Canvas-Notes";

        // State 2 makes the first Update disable the top canvas and go idle.
        iState = 2;

    }



    void Start()
    {
        rectTransformCanvasNotes = gmeCanvasNotes.GetComponent<RectTransform>();

        gmeCanvasNotesTop = Lab3D.GetChildGameObjectStartsWith(gmeCanvasNotes, "Canvas-Notes-Top");
        rectTransformCanvasNotesTop = gmeCanvasNotesTop.GetComponent<RectTransform>();


        gmeCanvasNotesSub1 = Lab3D.GetChildGameObjectStartsWith(gmeCanvasNotes, "Canvas-Notes-Sub1");
        rectTransformCanvasNotesSub1 = gmeCanvasNotesSub1.GetComponent<RectTransform>();

        width0 = rectTransformCanvasNotes.rect.width;

        height0 = rectTransformCanvasNotes.rect.height;

        scale0 = rectTransformCanvasNotes.localScale;
        initPosition0 = rectTransformCanvasNotes.position;

        initPositionTop = rectTransformCanvasNotesTop.position;

        gmeTextNote = Lab3D.GetChildGameObjectStartsWith(gmeCanvasNotes, "Text-Note");
        rectTransformTextNote = gmeTextNote.GetComponent<RectTransform>();

        gmeRawImageBackGround = Lab3D.GetChildGameObjectStartsWith(gmeCanvasNotes, "RawImage-BackGround");
        rTRawImageBackGround = gmeRawImageBackGround.GetComponent<RectTransform>();

        gmeRawImageBackGroundSub = Lab3D.GetChildGameObjectStartsWith(gmeCanvasNotes, "RawImage-BackGround-Sub");
        rTRawImageBackGroundSub = gmeRawImageBackGroundSub.GetComponent<RectTransform>();

        gmePanelSYQC = Lab3D.GetChildGameObjectStartsWith(gmeCanvasNotes, "Panel-SYQC");
        gmePanelSYQCMask = Lab3D.GetChildGameObjectStartsWith(gmeCanvasNotes, "Panel-SYQC-Mask");

        gmeTextExperimentName = Lab3D.GetChildGameObjectStartsWith(gmeCanvasNotes, "Scrollbar-1");
        rTTextExperimentName = gmeTextExperimentName.GetComponent<RectTransform>();

        gmeRawImageMask = Lab3D.GetChildGameObjectStartsWith(gmeCanvasNotes, "RawImage-Mask");
        gmeScrollbar1 = Lab3D.GetChildGameObjectStartsWith(gmeCanvasNotes, "Scrollbar-1");

        scrollVValue1 = gmeScrollbar1.GetComponent<Scrollbar>().value;

        littleStep = 0.08726647f;

    }//end start



    /// <summary>
    /// Resets all four animation flags, restores the top canvas to full scale, shows it and hides
    /// the sub canvas. Update calls it in state 0: after the top finishes opening, after the sub
    /// finishes closing, and after ShowImmediately. The iState 0 set here is overwritten with 3 by
    /// Update right after the call.
    /// </summary>
    public void init()
    {
        isShowing = false;
        isClosing = false;

        isSubShowing = false;
        isSubClosing = false;


        rectTransformCanvasNotesTop.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        gmeCanvasNotesTop.GetComponent<Canvas>().enabled = true;
        gmeCanvasNotesSub1.GetComponent<Canvas>().enabled = false;

        iState = 0;
    }



    // Update is called once per frame
    void Update()
    {
        // Idle: nothing animates, and the cached sizes and positions below are not refreshed.
        if (iState == 3) return;

        width0 = rectTransformCanvasNotes.rect.width;
        height0 = rectTransformCanvasNotes.rect.height;

        scale0 = rectTransformCanvasNotes.localScale;
        initPosition0 = rectTransformCanvasNotes.position;
        initPositionTop = rectTransformCanvasNotesTop.position;

        // Runs backwards from the π/2 set by BackToIntroduce, so scale shrinks and the position
        // moves back toward (x0,y0). Example: nine frames in, radStep is π/4, sine about 0.707,
        // and the canvas sits 70.7% of the way from (x0,y0) to (x1,y1).
        if (isSubClosing)
        {
            radStep -= littleStep;

            float x2 = x0 + (x1 - x0) * Mathf.Sin(radStep);
            float y2 = y0 + (y1 - y0) * Mathf.Sin(radStep);

            rectTransformCanvasNotesSub1.localScale = new Vector3(
                Mathf.Sin(radStep), Mathf.Sin(radStep), 1.0f);

            rectTransformCanvasNotesSub1.position = new Vector3(
                x2, y2, initPosition0.z);

            // State 0 makes this same Update call init(), which hides the sub canvas and
            // re-enables the top one.
            if (radStep <= 0)
            {
                isSubClosing = false;

                iState = 0;
            }

        }
        else if (isSubShowing) {

            // Started by a Show* method with radStep 0 and scale 0; the canvas grows while sliding
            // from (x0,y0) toward (x1,y1).
            radStep += littleStep;

            float x2 = x0 + (x1 - x0) * Mathf.Sin(radStep);
            float y2 = y0 + (y1 - y0) * Mathf.Sin(radStep);

            rectTransformCanvasNotesSub1.localScale = new Vector3(
                Mathf.Sin(radStep),
                Mathf.Sin(radStep),
                1.0f);

            rectTransformCanvasNotesSub1.position = new Vector3(
                x2, y2, initPosition0.z);

            // State 1 snaps the sub canvas to initPosition0 later in this same frame.
            if (radStep >= Mathf.PI / 2)
            {
                isSubShowing = false;

                iState = 1;

                // The scrollbar is sized from the mask group's preferred height against the panel
                // height. Example: panel 300, preferred 600 gives size 0.5, and the group's y is
                // 150 + (1 - scrollVValue1) * (600 - 200).
                if (strSub == "SYQC")
                {
                    float height1 = gmePanelSYQC.GetComponent<RectTransform>().rect.height;
                    float height2 = gmePanelSYQCMask.GetComponent<LayoutGroup>().preferredHeight;

                    if (height2 > height1)
                    {
                        gmeScrollbar1.GetComponent<Scrollbar>().size = height1 / height2;

                        gmePanelSYQCMask.GetComponent<RectTransform>().localPosition = new Vector3(0, height1 / 2 + (1 - scrollVValue1) * (height2 - height1 / 3 * 2), 0);

                        gmeScrollbar1.SetActive(true);
                        gmeScrollbar1.GetComponent<Scrollbar>().value = 1;
                    }
                    else
                    {
                        gmeScrollbar1.GetComponent<Scrollbar>().size = 1.0f;

                        gmeScrollbar1.SetActive(false);
                    }
                }
            }

        }
        else if (isClosing)
        {
            // Started by Hide from π/2; only the top canvas scale changes here.
            radStep -= littleStep;

            rectTransformCanvasNotesTop.localScale = new Vector3(
                Mathf.Sin(radStep),
                Mathf.Sin(radStep),
                1.0f);

            // The whole notes canvas is disabled through a name lookup and Canvas-Title is
            // enabled; state 2 then disables the top canvas in this same frame.
            if (radStep <= 0)
            {
                isClosing = false;

                iState = 2;

                GameObject gmeTempCanvasNOt = GameObject.Find("Canvas-Notes");
                GameObject gmeCanvasTitleRotated = GameObject.Find("Canvas-Title");

                gmeTempCanvasNOt.GetComponent<Canvas>().enabled = false;
                gmeCanvasTitleRotated.GetComponent<Canvas>().enabled = true;

                Lab3D.isFreeze = false;
            }

        }
        else if (isShowing)
        {
            // Started by Show from 0; on reaching π/2, state 0 runs init(), which leaves the top
            // at scale 1.
            radStep += littleStep;

            rectTransformCanvasNotesTop.localScale = new Vector3(
                Mathf.Sin(radStep),
                Mathf.Sin(radStep),
                1.0f);

            if (radStep >= Mathf.PI / 2)
            {
                isShowing = false;

                iState = 0;
            }

        }//end else if (isShowing)


        // Each settle action runs in the frame its animation ends, or the frame after a direct
        // call, and ends in idle state 3.
        if (iState == 0)
        {
            init();

            iState = 3;
        }
        else if (iState == 1)
        {
            // Ends the slide exactly on the panel position even when the final sine is slightly
            // under 1.
            rectTransformCanvasNotesSub1.position = initPosition0;

            iState = 3;
        }
        else if (iState == 2)
        {
            gmeCanvasNotesTop.GetComponent<Canvas>().enabled = false;

            iState = 3;
        }
        
    }//end update


    /// <summary>
    /// Shows the SYQC.
    /// </summary>
    public void ShowSYQC()
    {
        gmeCanvasNotesSub1.GetComponent<Canvas>().enabled = true;

        // Starts from zero scale at the panel position; Update scales it up over the next frames.
        rectTransformCanvasNotesSub1.localScale = new Vector3(0, 0, 1);
        rectTransformCanvasNotesSub1.position = initPosition0;

        gmePanelSYQC.GetComponent<Image>().enabled = false;

        strSub = "SYQC";

        // This local hides the field of the same name, so the field keeps the Canvas-Notes-Top
        // child.
        GameObject gmeCanvasNotesTop = Lab3D.GetChildGameObjectStartsWith(gmeCanvasNotes, "Canvas-Notes-Top-Canvas");

        x0 = gmeCanvasNotesTop.transform.position.x;
        y0 = gmeCanvasNotesTop.transform.position.y;

        x1 = gmeCanvasNotes.transform.position.x;
        y1 = gmeCanvasNotes.transform.position.y;

        isSubShowing = true;

        radStep = 0.0f;

        // -1 keeps Update out of idle so the isSubShowing branch runs.
        iState = -1;

        Text text1 = gmeTextNote.GetComponent<Text>();

        // The string form of the resource named by Lab3D.currentSceneNotesName; the part between
        // the markers is appended to the page heading.
        string str0 = Resources.Load(Lab3D.currentSceneNotesName).ToString();

        int n0 = str0.IndexOf("--Notes--");
        // The first marker found at or after index 10.
        int n1 = str0.IndexOf("--Notes--", 10);

        // Without a first marker only the heading is shown.
        if (n0 == -1)
        {
            text1.text = "神奇新知实验平台使用前必读：\n";
        }
        else {
            // The cut runs from n0 + 13 up to, but not including, n1 - 1. Example: n0 = 0 and n1 =
            // 200 give Substring(13, 186), characters 13 to 198, so the character just before the
            // second marker is left out.
            text1.text = "神奇新知实验平台使用前必读：\n" + str0.Substring(n0 + 13, n1 - n0 - 14);
        }

        float height1 = gmeRawImageMask.GetComponent<RectTransform>().rect.height;
        float height2 = text1.preferredHeight;

        // Places the text 20 units below the top of its parent; the same 20 is added to the text
        // height in the checks below and in Srollbar1Changed.
        rectTransformTextNote.anchoredPosition = new Vector3(0.0f, -20.0f, 0.0f);

        // Example: mask 400 high and text 780 high give 800 > 400, so the scrollbar shows at size
        // 0.5 with value 1, the top.
        if (height2 + 20 > height1)
        {
            gmeScrollbar1.GetComponent<Scrollbar>().size = height1 / (height2 + 20);

            gmeScrollbar1.SetActive(true);

            gmeScrollbar1.GetComponent<Scrollbar>().value = 1;
        }
        else
        {
            // The text fits, so the scrollbar is hidden.
            gmeScrollbar1.GetComponent<Scrollbar>().size = 1.0f;

            gmeScrollbar1.SetActive(false);
        }

    }


    /// <summary>
    /// Shows the SY关于.
    /// </summary>
    public void ShowSYYL()
    {
        // Same steps as ShowSYQC with strSub "SYYL" and its own heading; the SYQC layout step in
        // Update does not run for this page.
        gmeCanvasNotesSub1.GetComponent<Canvas>().enabled = true;

        rectTransformCanvasNotesSub1.localScale = new Vector3(0, 0, 1);
        rectTransformCanvasNotesSub1.position = initPosition0;

        gmePanelSYQC.GetComponent<Image>().enabled = false;

        strSub = "SYYL";

        GameObject gmeCanvasNotesTop = Lab3D.GetChildGameObjectStartsWith(gmeCanvasNotes, "Canvas-Notes-Top-Canvas");

        x0 = gmeCanvasNotesTop.transform.position.x;
        y0 = gmeCanvasNotesTop.transform.position.y;

        x1 = gmeCanvasNotes.transform.position.x;
        y1 = gmeCanvasNotes.transform.position.y;

        isSubShowing = true;

        radStep = 0.0f;

        iState = -1;

        Text text1 = gmeTextNote.GetComponent<Text>();

        string str0 = Resources.Load(Lab3D.currentSceneNotesName).ToString();

        int n0 = str0.IndexOf("--Notes--");
        int n1 = str0.IndexOf("--Notes--", 10);

        if (n0 == -1)
        {
            text1.text = "神奇新知实验平台使用指导：\n";
        }
        else
        {
            text1.text = "神奇新知实验平台使用指导：\n" + str0.Substring(n0 + 13, n1 - n0 - 14);
        }

        float height1 = gmeRawImageMask.GetComponent<RectTransform>().rect.height;
        float height2 = text1.preferredHeight;

        rectTransformTextNote.anchoredPosition = new Vector3(0.0f, -20.0f, 0.0f);

        if (height2 + 20 > height1)
        {
            gmeScrollbar1.GetComponent<Scrollbar>().size = height1 / (height2 + 20);

            gmeScrollbar1.SetActive(true);

            gmeScrollbar1.GetComponent<Scrollbar>().value = 1;

            Debug.Log("使用指导");
        }
        else
        {
            gmeScrollbar1.GetComponent<Scrollbar>().size = 1.0f;

            gmeScrollbar1.SetActive(false);
        }

    }


    /// <summary>
    /// Shows the SYBZ.
    /// </summary>
    public void ShowSYBZ()
    {
        // Same steps as ShowSYQC with strSub "SYBZ"; the SYQC layout step in Update does not run
        // for this page.
        gmeCanvasNotesSub1.GetComponent<Canvas>().enabled = true;

        rectTransformCanvasNotesSub1.localScale = new Vector3(0, 0, 1);
        rectTransformCanvasNotesSub1.position = initPosition0;

        gmePanelSYQC.GetComponent<Image>().enabled = false;

        strSub = "SYBZ";

        GameObject gmeCanvasNotesTop = Lab3D.GetChildGameObjectStartsWith(gmeCanvasNotes, "Canvas-Notes-Top-Canvas");

        x0 = gmeCanvasNotesTop.transform.position.x;
        y0 = gmeCanvasNotesTop.transform.position.y;

        x1 = gmeCanvasNotes.transform.position.x;
        y1 = gmeCanvasNotes.transform.position.y;

        isSubShowing = true;

        radStep = 0.0f;

        iState = -1;

        Text text1 = gmeTextNote.GetComponent<Text>();

        string str0 = Resources.Load(Lab3D.currentSceneNotesName).ToString();

        int n0 = str0.IndexOf("--Notes--");
        int n1 = str0.IndexOf("--Notes--", 10);

        if (n0 == -1)
        {
            text1.text = "神奇新知实验平台使用指导：\n";
        }
        else
        {
            text1.text = "神奇新知实验平台使用指导：\n" + str0.Substring(n0 + 13, n1 - n0 - 14);
        }

        float height1 = gmeRawImageMask.GetComponent<RectTransform>().rect.height;
        float height2 = text1.preferredHeight;

        rectTransformTextNote.anchoredPosition = new Vector3(0.0f, -20.0f, 0.0f);

        if (height2 + 20 > height1)
        {
            gmeScrollbar1.GetComponent<Scrollbar>().size = height1 / (height2 + 20);

            gmeScrollbar1.SetActive(true);

            gmeScrollbar1.GetComponent<Scrollbar>().value = 1;
        }
        else
        {
            gmeScrollbar1.GetComponent<Scrollbar>().size = 1.0f;

            gmeScrollbar1.SetActive(false);
        }

    }


    public void ShowSYJL()
    {
        // Same steps as ShowSYQC with strSub "SYJL" and its own heading.
        gmeCanvasNotesSub1.GetComponent<Canvas>().enabled = true;

        rectTransformCanvasNotesSub1.localScale = new Vector3(0, 0, 1);
        rectTransformCanvasNotesSub1.position = initPosition0;

        gmePanelSYQC.GetComponent<Image>().enabled = false;

        strSub = "SYJL";

        GameObject gmeCanvasNotesTop = Lab3D.GetChildGameObjectStartsWith(gmeCanvasNotes, "Canvas-Notes-Top-Canvas");

        x0 = gmeCanvasNotesTop.transform.position.x;
        y0 = gmeCanvasNotesTop.transform.position.y;

        x1 = gmeCanvasNotes.transform.position.x;
        y1 = gmeCanvasNotes.transform.position.y;

        isSubShowing = true;

        radStep = 0.0f;

        iState = -1;

        Text text1 = gmeTextNote.GetComponent<Text>();

        string str0 = Resources.Load(Lab3D.currentSceneNotesName).ToString();

        int n0 = str0.IndexOf("--Notes--");
        int n1 = str0.IndexOf("--Notes--", 10);

        if (n0 == -1) {
            text1.text = "基本数学公式：\n";
        }
        else {
            text1.text = "基本数学公式：\n" + str0.Substring(n0+13, n1-n0-14);
        }

        float height1 = gmeRawImageMask.GetComponent<RectTransform>().rect.height;
        float height2 = text1.preferredHeight;

        rectTransformTextNote.anchoredPosition = new Vector3(0.0f, -20.0f, 0.0f);

        if (height2 + 20 > height1)
        {
            gmeScrollbar1.GetComponent<Scrollbar>().size = height1 / (height2 + 20);

            gmeScrollbar1.SetActive(true);

            gmeScrollbar1.GetComponent<Scrollbar>().value = 1;
        }
        else
        {
            gmeScrollbar1.GetComponent<Scrollbar>().size = 1.0f;

            gmeScrollbar1.SetActive(false);
        }

    }


    /// <summary>
    /// Shows the SYMD.
    /// </summary>
    public void ShowSYMD()
    {
        // Same steps as ShowSYQC with strSub "SYMD" and its own heading.
        gmeCanvasNotesSub1.GetComponent<Canvas>().enabled = true;

        rectTransformCanvasNotesSub1.localScale = new Vector3(0, 0, 1);
        rectTransformCanvasNotesSub1.position = initPosition0;

        gmePanelSYQC.GetComponent<Image>().enabled = false;

        strSub = "SYMD";

        GameObject gmeCanvasNotesTop = Lab3D.GetChildGameObjectStartsWith(gmeCanvasNotes, "Canvas-Notes-Top-Canvas");

        x0 = gmeCanvasNotesTop.transform.position.x;
        y0 = gmeCanvasNotesTop.transform.position.y;

        x1 = gmeCanvasNotes.transform.position.x;
        y1 = gmeCanvasNotes.transform.position.y;

        isSubShowing = true;

        radStep = 0.0f;

        iState = -1;

        Text text1 = gmeTextNote.GetComponent<Text>();

        string str0 = Resources.Load(Lab3D.currentSceneNotesName).ToString();

        int n0 = str0.IndexOf("--Notes--");
        int n1 = str0.IndexOf("--Notes--", 10);

        if (n0 == -1)
        {
            text1.text = "神奇新知实验平台的设计理念与目的：\n";
        }
        else
        {
            text1.text = "神奇新知实验平台的设计理念与目的：\n" + str0.Substring(n0 + 13, n1 - n0 - 14);
        }

        float height11 = gmeRawImageMask.GetComponent<RectTransform>().rect.height;
        float height12 = text1.preferredHeight;

        rectTransformTextNote.anchoredPosition = new Vector3(0.0f, -20.0f, 0.0f);

        if (height12 + 20 > height11)
        {
            gmeScrollbar1.GetComponent<Scrollbar>().size = height11 / (height12 + 20);

            gmeScrollbar1.SetActive(true);

            gmeScrollbar1.GetComponent<Scrollbar>().value = 1;
        }
        else
        {
            gmeScrollbar1.GetComponent<Scrollbar>().size = 1.0f;

            gmeScrollbar1.SetActive(false);
        }

    }


    /// <summary>
    /// Back the intro duce.
    /// </summary>
    public void BackToIntroduce()
    {
        // Starts the reverse sub animation from full size; when it ends, Update's state 0 runs
        // init() and the top page is shown again.
        isSubClosing = true;

        radStep = Mathf.PI / 2;
        
        iState = -1;

        strSub = "";

    }


    /// <summary>
    /// Hide this instance.
    /// </summary>
    public void Hide()
    {
        // The sub canvas vanishes at once; only the top canvas shrinks over the following frames,
        // after which Update disables the whole panel.
        gmeCanvasNotesSub1.GetComponent<Canvas>().enabled = false;

        isClosing = true;

        radStep = Mathf.PI / 2;

        iState = -1;

        // Cleared when the close starts, not only when it ends.
        Lab3D.isFreeze = false;

    }//end back


    /// <summary>
    /// Hides the immediately.
    /// </summary>
    public void HideImmediately()
    {
        // Looks the children up again, so it relies only on gmeCanvasNotes from Awake, not on
        // Start having run. State 2 makes the next Update disable the top canvas and go idle; the
        // animation flags are left unchanged.
        gmeCanvasNotes.GetComponent<Canvas>().enabled = false;

        gmeCanvasNotesTop = Lab3D.GetChildGameObjectStartsWith(gmeCanvasNotes, "Canvas-Notes-Top");
        gmeCanvasNotesSub1 = Lab3D.GetChildGameObjectStartsWith(gmeCanvasNotes, "Canvas-Notes-Sub1");

        gmeCanvasNotesTop.GetComponent<Canvas>().enabled = false;
        gmeCanvasNotesSub1.GetComponent<Canvas>().enabled = false;

        iState = 2;

    }


    public void Show()
    {
        // Uses the top canvas cached in Start. Update sets its scale from the first frame, so it
        // starts at sin(π/36), about 0.087.
        gmeCanvasNotesTop.GetComponent<Canvas>().enabled = true;
        gmeCanvasNotes.GetComponent<Canvas>().enabled = true;

        isShowing = true;

        radStep = 0;

        iState = -1;

    }//end back


    public void ShowImmediately()
    {
        // No animation: state 0 makes the next Update run init(), which sets the top to full scale
        // and hides the sub canvas.
        gmeCanvasNotes.GetComponent<Canvas>().enabled = true;

        gmeCanvasNotesTop = Lab3D.GetChildGameObjectStartsWith(gmeCanvasNotes, "Canvas-Notes-Top");

        gmeCanvasNotesTop.GetComponent<Canvas>().enabled = true;

        iState = 0;

    }

    /// <summary>
    /// Moves the text with the scrollbar. Value 1 puts it at height2/2 - 20, the top, and lower
    /// values push it up by the overflow. Example: mask 400 and text 780 give an overflow of 400,
    /// so value 1 gives y 180 and value 0 gives y 580.
    /// </summary>
    public void Srollbar1Changed()
    {
        scrollVValue1 = gmeScrollbar1.GetComponent<Scrollbar>().value;

        float height1 = gmeTextNote.GetComponent<Text>().preferredHeight;
        float height2 = gmeRawImageMask.GetComponent<RectTransform>().rect.height;

        // Text that fits is not moved.
        if (height1 + 20 <= height2) return;

        rectTransformTextNote.localPosition = new Vector3(0, height2 / 2 - 20 + (1 - scrollVValue1) * (height1 + 20 - height2), 0);

    }



    public void Load3DScene() {

        // Replaces the current scene with the one named by Lab3D.currentSceneName.
        SceneManager.LoadScene(Lab3D.currentSceneName);

    }

}
