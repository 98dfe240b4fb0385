/*
 * Fills a blackboard of a title and six 3D text items from ChemCommon.chemDiscoveryNotes, tracks
 * which item is selected, and shows that item's note in a scrolling UI text. An item counts as
 * selected when its GameObject sits on the "Ignore Raycast" layer. Refresh sets those layers, and
 * Update scans items 1 to 6 each frame, taking the first active one on that layer. When that
 * item's SaveManager button string differs from strCurrent, Update loads the item's note and calls
 * RefreshSub, which recolors the items and resizes the note and scroll view.
 */
using UnityEngine;
using UnityEngine.UI;

public class _PlaneBlackboard_Discovery_S : MonoBehaviour
{
    public GameObject gme3DTextNameOfShiYan;
    public GameObject gmeText1, gmeText2, gmeText3, gmeText4, gmeText5, gmeText6;


    public GameObject gmeRawImageMask;

    public GameObject gmeTextNote;
    /// <summary>
    /// Cached in Start; RefreshSub reads its preferredHeight to size the note and the scroll view.
    /// </summary>
    private Text noteText;

    public GameObject gmeShowLine;
    public GameObject gmeScrollView;
    private RectTransform rectTransformTextNote;

    /// <summary>
    /// Button string of the item whose note is shown; comparing against it each frame stops the
    /// note and colors being rewritten every frame, and RefreshSub highlights the item whose string
    /// equals it.
    /// </summary>
    private string strCurrent = "";
    /// <summary>
    /// The board is filled on the first Update rather than in Start; Unity runs Start before the
    /// first Update, so the cached note components already exist when RefreshSub uses them.
    /// </summary>
    private bool isFirstUpdate = false;

    private string strCurrentShowModel = "";

    void Start()
    {
        rectTransformTextNote = gmeTextNote.GetComponent<RectTransform>();
        noteText = gmeTextNote.GetComponent<Text>();
        noteText.text = "";
    }

    void Update()
    {
        if (!isFirstUpdate)
        {
            isFirstUpdate = true;
            Refresh();
            RefreshSub();
        }

        // Items are checked in order 1 to 6 and each branch returns, so when several are active
        // and marked, the lowest-numbered one wins; for example, when Refresh leaves items 1 and 4
        // both marked, item 1 is chosen. Only the branches for items 1 to 3 reset
        // Lab3D.mouseState.
        if (gmeText1.layer == LayerMask.NameToLayer("Ignore Raycast") && gmeText1.activeSelf)
        {
            // Runs only when the selection changes, so the note text and colors are set once per
            // switch rather than every frame.
            if (strCurrent != SaveManager.strButton1)
            {
                Lab3D.mouseState = MouseState.None;
                strCurrent = SaveManager.strButton1;
                noteText.text = ChemCommon.chemDiscoveryNotes.strText1_Notes;
                RefreshSub();
            }
            return;
        }

        if (gmeText2.layer == LayerMask.NameToLayer("Ignore Raycast") && gmeText2.activeSelf)
        {
            if (strCurrent != SaveManager.strButton2)
            {
                Lab3D.mouseState = MouseState.None;
                strCurrent = SaveManager.strButton2;
                noteText.text = ChemCommon.chemDiscoveryNotes.strText2_Notes;
                RefreshSub();
            }
            return;
        }

        if (gmeText3.layer == LayerMask.NameToLayer("Ignore Raycast") && gmeText3.activeSelf)
        {
            if (strCurrent != SaveManager.strButton3)
            {
                Lab3D.mouseState = MouseState.None;
                strCurrent = SaveManager.strButton3;
                noteText.text = ChemCommon.chemDiscoveryNotes.strText3_Notes;
                RefreshSub();
            }
            return;
        }

        if (gmeText4.layer == LayerMask.NameToLayer("Ignore Raycast") && gmeText4.activeSelf)
        {
            if (strCurrent != SaveManager.strButton4)
            {
                strCurrent = SaveManager.strButton4;
                noteText.text = ChemCommon.chemDiscoveryNotes.strText4_Notes;
                RefreshSub();
            }
            return;
        }

        if (gmeText5.layer == LayerMask.NameToLayer("Ignore Raycast") && gmeText5.activeSelf)
        {
            if (strCurrent != SaveManager.strButton5)
            {
                strCurrent = SaveManager.strButton5;
                noteText.text = ChemCommon.chemDiscoveryNotes.strText5_Notes;
                RefreshSub();
            }
            return;
        }

        // Last item in the scan, so nothing follows that a return would need to skip.
        if (gmeText6.layer == LayerMask.NameToLayer("Ignore Raycast") && gmeText6.activeSelf)
        {
            if (strCurrent != SaveManager.strButton6)
            {
                strCurrent = SaveManager.strButton6;
                noteText.text = ChemCommon.chemDiscoveryNotes.strText6_Notes;
                RefreshSub();
            }
        }

    }

    public void OnScrollDown()
    {
        // Only sets the shared flag; nothing in this class clears it.
        Lab3D.isMouseCtrlButton = true;
    }

    public void Refresh()
    {
        // Lets only the first non-empty item among 1 to 3 be marked; items 4 to 6 are marked
        // whenever their text is non-empty.
        bool isSelected = false;


        gme3DTextNameOfShiYan.GetComponent<TextMesh>().text = ChemCommon.chemDiscoveryNotes.strTitle;

        gmeText1.GetComponent<TextMesh>().text = ChemCommon.chemDiscoveryNotes.strText1;
        gmeText2.GetComponent<TextMesh>().text = ChemCommon.chemDiscoveryNotes.strText2;
        gmeText3.GetComponent<TextMesh>().text = ChemCommon.chemDiscoveryNotes.strText3;
        gmeText4.GetComponent<TextMesh>().text = ChemCommon.chemDiscoveryNotes.strText4;
        gmeText5.GetComponent<TextMesh>().text = ChemCommon.chemDiscoveryNotes.strText5;
        gmeText6.GetComponent<TextMesh>().text = ChemCommon.chemDiscoveryNotes.strText6;

        // With the note empty, RefreshSub shows its fixed fallback string until Update loads an
        // item's note.
        gmeTextNote.GetComponent<Text>().text = "";

        // Resets every layer first so no mark from an earlier Refresh survives.
        gmeText1.layer = LayerMask.NameToLayer("Default");
        gmeText2.layer = LayerMask.NameToLayer("Default");
        gmeText3.layer = LayerMask.NameToLayer("Default");
        gmeText4.layer = LayerMask.NameToLayer("Default");
        gmeText5.layer = LayerMask.NameToLayer("Default");
        gmeText6.layer = LayerMask.NameToLayer("Default");


        // An empty text hides the item; Update also requires activeSelf, so a hidden item is never
        // picked even when it is on the marked layer.
        if (ChemCommon.chemDiscoveryNotes.strText1 != "")
        {
            gmeText1.SetActive(true);

            if (!isSelected)
            {
                isSelected = true;
                gmeText1.layer = LayerMask.NameToLayer("Ignore Raycast");
            }
        }
        else
        {
            gmeText1.SetActive(false);
        }

        if (ChemCommon.chemDiscoveryNotes.strText2 != "")
        {
            gmeText2.SetActive(true);

            if (!isSelected)
            {
                isSelected = true;
                gmeText2.layer = LayerMask.NameToLayer("Ignore Raycast");
            }
        }
        else
        {
            gmeText2.SetActive(false);
        }

        if (ChemCommon.chemDiscoveryNotes.strText3 != "")
        {
            gmeText3.SetActive(true);

            if (!isSelected)
            {
                isSelected = true;
                gmeText3.layer = LayerMask.NameToLayer("Ignore Raycast");
            }
        }
        else
        {
            gmeText3.SetActive(false);
        }

        if (ChemCommon.chemDiscoveryNotes.strText4 != "")
        {
            gmeText4.SetActive(true);
            gmeText4.layer = LayerMask.NameToLayer("Ignore Raycast");
        }
        else
        {
            gmeText4.SetActive(false);
        }


        if (ChemCommon.chemDiscoveryNotes.strText5 != "")
        {
            gmeText5.SetActive(true);
            gmeText5.layer = LayerMask.NameToLayer("Ignore Raycast");
        }
        else
        {
            gmeText5.SetActive(false);
        }

        if (ChemCommon.chemDiscoveryNotes.strText6 != "")
        {
            gmeText6.SetActive(true);
            gmeText6.layer = LayerMask.NameToLayer("Ignore Raycast");
        }
        else
        {
            gmeText6.SetActive(false);
        }


        if (ChemCommon.chemDiscoveryNotes.isShowLine)
        {
            gmeShowLine.SetActive(true);
        }
        else
        {
            gmeShowLine.SetActive(false);
        }

        // Item 1 is marked after all checks, whatever its text; if it is hidden, Update passes
        // over it to the next active marked item.
        gmeText1.layer = LayerMask.NameToLayer("Ignore Raycast");
        // Clearing strCurrent lets the next Update's comparison detect a change and load the
        // chosen item's note and colors.
        strCurrent = "";
    }

    public void RefreshSub()
    {
        string strSwitch = strCurrent;


        // All six items are dimmed to 0.45 gray, then the one matching strCurrent is raised to
        // 0.85; if strCurrent matches none of the button strings, all stay dim. Because this is an
        // else-if chain, equal button strings light only the lower-numbered item.
        gmeText1.GetComponent<MeshRenderer>().material.color = new Color(0.45f, 0.45f, 0.45f);
        gmeText2.GetComponent<MeshRenderer>().material.color = new Color(0.45f, 0.45f, 0.45f);
        gmeText3.GetComponent<MeshRenderer>().material.color = new Color(0.45f, 0.45f, 0.45f);
        gmeText4.GetComponent<MeshRenderer>().material.color = new Color(0.45f, 0.45f, 0.45f);
        gmeText5.GetComponent<MeshRenderer>().material.color = new Color(0.45f, 0.45f, 0.45f);
        gmeText6.GetComponent<MeshRenderer>().material.color = new Color(0.45f, 0.45f, 0.45f);

        if (strSwitch == SaveManager.strButton1)
        {
            gmeText1.GetComponent<MeshRenderer>().material.color = new Color(0.85f, 0.85f, 0.85f);
        }
        else if (strSwitch == SaveManager.strButton2)
        {
            gmeText2.GetComponent<MeshRenderer>().material.color = new Color(0.85f, 0.85f, 0.85f);
        }
        else if (strSwitch == SaveManager.strButton3)
        {
            gmeText3.GetComponent<MeshRenderer>().material.color = new Color(0.85f, 0.85f, 0.85f);
        }
        else if (strSwitch == SaveManager.strButton4)
        {
            gmeText4.GetComponent<MeshRenderer>().material.color = new Color(0.85f, 0.85f, 0.85f);
        }
        else if (strSwitch == SaveManager.strButton5)
        {
            gmeText5.GetComponent<MeshRenderer>().material.color = new Color(0.85f, 0.85f, 0.85f);
        }
        else if (strSwitch == SaveManager.strButton6)
        {
            gmeText6.GetComponent<MeshRenderer>().material.color = new Color(0.85f, 0.85f, 0.85f);
        }



        // A fixed string is used when there is no note, so the sizing below still measures some
        // text.
        if (noteText.text == "")
        {
            noteText.text = "筒稿稿筒中筒中主布功布布功中中中中中中中中中中中中中中中主布功布布功中中中中中中中主中中中中中中中中中中中中中中中中中筒稿稿筒中筒";
        }

        // Width stays at 492 while the height grows to fit the wrapped text.
        rectTransformTextNote.sizeDelta = new Vector2(492, noteText.preferredHeight);

        // The scroll view follows the text height up to 276.67, after which it stays that size and
        // the text scrolls; for example, a preferredHeight of 150 gives 471 by 150, and 400 gives
        // 471 by 276.67.
        if (noteText.preferredHeight < 276.67)
        {
            gmeScrollView.GetComponent<RectTransform>().sizeDelta = new Vector2(471, noteText.preferredHeight);
        }
        else
        {
            gmeScrollView.GetComponent<RectTransform>().sizeDelta = new Vector2(471, 276.67f);
        }
    }
}
