/*
 * Handles one row of a chemical table. When the row is pressed, it clears the highlight on the
 * previously selected row and highlights its own four button images. It then writes its name and
 * unit text into the add panel, records itself as that panel's current line, and shows, hides and
 * positions the panel's input sub-panels according to the unit text. The shared state is
 * currentLine on the _PanelAddChemical_S component, which Start must locate before any press is
 * handled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelTableLine_S : MonoBehaviour
{
    /// <summary>
    /// Set in Start from a scene object looked up by name. OnPointDown throws if Start has not run
    /// or that object was not found.
    /// </summary>
    private _PanelAddChemical_S scriptPanelAddChemical_S;
    public GameObject gmeButton1;
    public GameObject gmeButton2;
    public GameObject gmeButton3;
    public GameObject gmeButton4;
    public GameObject gmeText1;
    public GameObject gmeText2;
    public GameObject gmeText3;
    public GameObject gmeText4;
    public GameObject gmePanelAddChemical;

    // Use this for initialization
    void Start()
    {
        // GameObject.Find returns null when no active object has this name, so the next line would
        // then throw.
        gmePanelAddChemical = GameObject.Find("添加试剂");
        scriptPanelAddChemical_S = gmePanelAddChemical.GetComponent<_PanelAddChemical_S>();
        // Keeps the row's local x and y but forces its local z to 0.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0.0f);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnPointDown()
    {
        // Keeps a single row highlighted by resetting the previous row's buttons to white first.
        // Pressing the same row again resets it and then re-highlights it.
        if (scriptPanelAddChemical_S.currentLine != null)
        {
            scriptPanelAddChemical_S.currentLine.GetComponent<PanelTableLine_S>().OnPointExit();
        }

        gmeButton1.GetComponent<Image>().color = Lab3D.colorOrangeHighLight;
        gmeButton2.GetComponent<Image>().color = Lab3D.colorOrangeHighLight;
        gmeButton3.GetComponent<Image>().color = Lab3D.colorOrangeHighLight;
        gmeButton4.GetComponent<Image>().color = Lab3D.colorOrangeHighLight;
        // Joins the first text, an opening parenthesis and the unit, with no closing parenthesis,
        // e.g. name "(" unit.
        scriptPanelAddChemical_S.gmeTextToAdd.GetComponent<Text>().text = gmeText1.GetComponent<Text>().text + "(" + gmeText3.GetComponent<Text>().text;
        scriptPanelAddChemical_S.currentLine = gameObject;

        string unit = gmeText3.GetComponent<Text>().text;

        // The unit text picks which input panels show. Visible panels are stacked 38 pixels apart
        // at y = -218, -256 and -294. A unit outside all three groups leaves the panels as the
        // previous selection set them.
        if (unit == "甲" || unit == "比重" || unit == "密度")
        {
            scriptPanelAddChemical_S.gmePanelZhiLiangAdd.SetActive(true);
            scriptPanelAddChemical_S.gmePanelMolAdd.SetActive(true);
            scriptPanelAddChemical_S.gmePanelTiJiAdd.SetActive(false);
            scriptPanelAddChemical_S.gmePanelZhiLiangFenShuAdd.SetActive(false);
            scriptPanelAddChemical_S.gmePanelMolNongDuAdd.SetActive(false);
            scriptPanelAddChemical_S.gmePanelZhiLiangAdd.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, -218f);
            scriptPanelAddChemical_S.gmePanelMolAdd.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, -256f);
        }
        else if (unit == "UnitLabelA" || unit == "UnitLabelB")
        {
            scriptPanelAddChemical_S.gmePanelZhiLiangAdd.SetActive(true);
            scriptPanelAddChemical_S.gmePanelMolAdd.SetActive(true);
            scriptPanelAddChemical_S.gmePanelTiJiAdd.SetActive(true);
            scriptPanelAddChemical_S.gmePanelZhiLiangFenShuAdd.SetActive(false);
            scriptPanelAddChemical_S.gmePanelMolNongDuAdd.SetActive(false);
            scriptPanelAddChemical_S.gmePanelZhiLiangAdd.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, -218f);
            scriptPanelAddChemical_S.gmePanelMolAdd.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, -256f);
            scriptPanelAddChemical_S.gmePanelTiJiAdd.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, -294f);
        }
        else if (unit == "质量分数/%" || unit == "体积分数/%")
        {
            scriptPanelAddChemical_S.gmePanelZhiLiangAdd.SetActive(false);
            scriptPanelAddChemical_S.gmePanelMolAdd.SetActive(false);
            scriptPanelAddChemical_S.gmePanelTiJiAdd.SetActive(false);
            scriptPanelAddChemical_S.gmePanelZhiLiangFenShuAdd.SetActive(true);
            scriptPanelAddChemical_S.gmePanelMolNongDuAdd.SetActive(true);
            // In this group the two fraction panels sit at y = -231 and y = -294, 63 pixels apart.
            scriptPanelAddChemical_S.gmePanelZhiLiangFenShuAdd.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, -231f);
            scriptPanelAddChemical_S.gmePanelMolNongDuAdd.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, -294f);
        }
    }

    public void OnPointExit()
    {
        // Opaque white restores the unhighlighted look.
        gmeButton1.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        gmeButton2.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        gmeButton3.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        gmeButton4.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
    }

    public void NoMove()
    {
        // Sets a global flag on Lab3D. Nothing in this class clears it.
        Lab3D.isMouseCtrlButton = true;
    }
}
