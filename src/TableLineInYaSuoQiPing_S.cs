/*
 * Each instance is one row of a table whose shared state lives on the _YaSuoQiPing_Setting_S
 * component of "PanelAddChemical". Pressing a row calls OnPointExit on the previously recorded
 * currentLine to drop its highlight. It then tints this row's four buttons orange, writes a label
 * into gmeTextToAdd and records itself as currentLine. Start has to run before any press, because
 * it resolves the settings component.
 */
using UnityEngine;
using UnityEngine.UI;

public class TableLineInYaSuoQiPing_S : MonoBehaviour
{
    private _YaSuoQiPing_Setting_S scriptYaSuoQiping_Setting_S;

    public GameObject gmeButton1;
    public GameObject gmeButton2;
    public GameObject gmeButton3;
    public GameObject gmeButton4;
    public GameObject gmeText1;
    public GameObject gmeText2;
    public GameObject gmeText3;
    public GameObject gmeText4;

    public GameObject gmePanelAddChemical;

    void Start()
    {
        // Start overwrites this public field with the result of Find, so any Inspector value is
        // replaced.
        gmePanelAddChemical = GameObject.Find("PanelAddChemical");
        scriptYaSuoQiping_Setting_S = gmePanelAddChemical.GetComponent<_YaSuoQiPing_Setting_S>();
    }

    // Update is called once per frame
    void Update() { }

    public void OnPointDown()
    {
        //取消上一个选中行的高亮
        if (scriptYaSuoQiping_Setting_S.currentLine != null)
        {
            // Pressing the same row twice resets its colour here and highlights it again below.
            scriptYaSuoQiping_Setting_S.currentLine.GetComponent<TableLineInYaSuoQiPing_S>().OnPointExit();
        }

        gmeButton1.GetComponent<Image>().color = Lab3D.colorOrangeHighLight;
        gmeButton2.GetComponent<Image>().color = Lab3D.colorOrangeHighLight;
        gmeButton3.GetComponent<Image>().color = Lab3D.colorOrangeHighLight;
        gmeButton4.GetComponent<Image>().color = Lab3D.colorOrangeHighLight;

        // The label joins gmeText1 and gmeText3 with a full-width parenthesis, so "A" and "B" give
        // "A（B".
        scriptYaSuoQiping_Setting_S.gmeTextToAdd.GetComponent<Text>().text = gmeText1.GetComponent<Text>().text + "（" + gmeText3.GetComponent<Text>().text;

        scriptYaSuoQiping_Setting_S.currentLine = gameObject;
    }

    public void OnPointExit()
    {
        // Opaque white replaces the orange highlight on all four buttons.
        gmeButton1.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        gmeButton2.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        gmeButton3.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        gmeButton4.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
    }

    public void NoMove()
    {
        // NoMove only sets this shared flag.
        Lab3D.isMouseCtrlButton = true;
    }
}
