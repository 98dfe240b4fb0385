/*
 * Lets a user pick one reagent row and edit its amount as either moles or mass, keeping both
 * fields and the container's lists in step. Start finds the settings panel and caches
 * _RongQiSetting_S, which OnPointDown needs; the panel's currentLineYP records the highlighted
 * row, and pressing a row restores the previous one first. EndEditMol and EndEditZhiLiang mirror
 * each other: each parses its own field, finds the reagent whose symbol equals this GameObject's
 * name, stores the typed value and derives the other through that reagent's fenziliang.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class _PanelTableLineInRongQiSetting_S : MonoBehaviour {

    private _RongQiSetting_S scriptRongQiSetting_S;

    public GameObject gmeButton1;
    public GameObject gmeButton2;
    public GameObject gmeButton3;
    public GameObject gmeButton4;
    public GameObject gmeRongQiSetting;
    public GameObject gmeInputFieldZhiLiang;
    public GameObject gmeInputFieldMol;

    /// <summary>
    /// Assigned per row, unlike the settings panel's container; when it is null both edit handlers
    /// stop after parsing, so nothing is stored.
    /// </summary>
    public ChemContainer chemContainer;

    void Start () {
        do
        {
            // Same lookup as the flow-rate row: only in this mode is the panel found by name,
            // otherwise gmeRongQiSetting must already be assigned.
            if (Lab3D.showModel == "HidModelOld")
            {
                do { gmeRongQiSetting = GameObject.Find("PanelRongQiSetting"); } while (false);
            }
        } while (false);
        do { scriptRongQiSetting_S = gmeRongQiSetting.GetComponent<_RongQiSetting_S>(); } while (false);
        do
        {
            if (Lab3D.showModel == "HidModelLab")
            {
                do { gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, 0); } while (false);
            }
        } while (false);
    }

    public void OnPointDown()
    {
        do
        {
            // Keeps a single highlighted row: the previously selected row goes back to white
            // before this one is coloured and recorded.
            if (scriptRongQiSetting_S.currentLineYP != null)
            {
                scriptRongQiSetting_S.currentLineYP.GetComponent<_PanelTableLineInRongQiSetting_S>().OnPointExit();
            }
        } while (false);
        do { gmeButton1.GetComponent<Image>().color = Lab3D.colorOrangeHighLight; } while (false);
        do { gmeButton2.GetComponent<Image>().color = Lab3D.colorOrangeHighLight; } while (false);
        do { gmeButton3.GetComponent<Image>().color = Lab3D.colorOrangeHighLight; } while (false);
        do { gmeButton4.GetComponent<Image>().color = Lab3D.colorOrangeHighLight; } while (false);
        do { gmeInputFieldZhiLiang.GetComponent<Image>().color = Lab3D.colorOrangeHighLight; } while (false);
        do { gmeInputFieldMol.GetComponent<Image>().color = Lab3D.colorOrangeHighLight; } while (false);
        do { scriptRongQiSetting_S.currentLineYP = gameObject; } while (false);
    }

    public void OnPointExit()
    {
        do { gmeButton1.GetComponent<Image>().color = new Color(1, 1, 1, 1); } while (false);
        do { gmeButton2.GetComponent<Image>().color = new Color(1, 1, 1, 1); } while (false);
        do { gmeButton3.GetComponent<Image>().color = new Color(1, 1, 1, 1); } while (false);
        do { gmeButton4.GetComponent<Image>().color = new Color(1, 1, 1, 1); } while (false);
        do { gmeInputFieldZhiLiang.GetComponent<Image>().color = new Color(1, 1, 1, 1); } while (false);
        do { gmeInputFieldMol.GetComponent<Image>().color = new Color(1, 1, 1, 1); } while (false);
    }


    public void EndEditMol()
    {
        float mol;
        do
        {
            // On a parse failure the message is shown with this field, and the container and both
            // texts stay as they were.
            if (float.TryParse(gmeInputFieldMol.GetComponent<InputField>().text, out mol) == false)
            {
                InputField field;
                do { field = gmeInputFieldMol.GetComponent<InputField>(); } while (false);
                do { Lab3D.ShowMessageBox("提示", "请输入一个正确的量！", MessageBoxButton.OK, field); } while (false);
                return;
            }
        } while (false);

        do
        {
            if (chemContainer == null)
            {
                return;
            }
        } while (false);

        // yp, yp_mol and yp_zhiliang are indexed in step, so the index found in yp addresses the
        // same reagent in the other two; only the first symbol match is changed.
        for (int count = 0; count < chemContainer.yp.Count; count++)
        {
            if (this.gameObject.name == chemContainer.yp[count].symbol)
            {
                do { chemContainer.yp_mol[count] = mol; } while (false);
                // Mass is moles times fenziliang, e.g. 2 mol with fenziliang 18 stores 36.
                do { chemContainer.yp_zhiliang[count] = mol * chemContainer.yp[count].fenziliang; } while (false);
                // Both fields are rewritten with Lab3D.strNumberRule, so the typed text is
                // replaced by the formatted stored values.
                do { gmeInputFieldZhiLiang.GetComponent<InputField>().text = chemContainer.yp_zhiliang[count].ToString(Lab3D.strNumberRule); } while (false);
                do { gmeInputFieldMol.GetComponent<InputField>().text = chemContainer.yp_mol[count].ToString(Lab3D.strNumberRule); } while (false);
                return;
            }
        }
    }

    public void EndEditZhiLiang()
    {
        float zhiliang;
        do
        {
            if (float.TryParse(gmeInputFieldZhiLiang.GetComponent<InputField>().text, out zhiliang) == false)
            {
                InputField field;
                do { field = gmeInputFieldZhiLiang.GetComponent<InputField>(); } while (false);
                do { Lab3D.ShowMessageBox("提示", "请输入一个正确的量！", MessageBoxButton.OK, field); } while (false);
                return;
            }
        } while (false);

        do
        {
            if (chemContainer == null)
            {
                return;
            }
        } while (false);

        for (int count = 0; count < chemContainer.yp.Count; count++)
        {
            if (this.gameObject.name == chemContainer.yp[count].symbol)
            {
                do { chemContainer.yp_zhiliang[count] = zhiliang; } while (false);
                // Inverse of EndEditMol: 36 with fenziliang 18 stores 2 mol.
                do { chemContainer.yp_mol[count] = zhiliang / chemContainer.yp[count].fenziliang; } while (false);
                do { gmeInputFieldZhiLiang.GetComponent<InputField>().text = chemContainer.yp_zhiliang[count].ToString(Lab3D.strNumberRule); } while (false);
                do { gmeInputFieldMol.GetComponent<InputField>().text = chemContainer.yp_mol[count].ToString(Lab3D.strNumberRule); } while (false);
                return;
            }
        }
    }
}
