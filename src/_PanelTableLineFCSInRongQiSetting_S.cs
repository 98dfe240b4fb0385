/*
 * Highlights one row of a flow-rate table and writes an edited speed back into the settings
 * panel's container. Start resolves the settings panel and caches its _RongQiSetting_S, which
 * OnPointDown and EndEditSpeed both rely on, so Start must run before either. The panel's
 * currentLineFCS is the state shared among rows: a pressed row first restores the previous row's
 * colours and then records itself there, so one row carries the highlight at a time.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class _PanelTableLineFCSInRongQiSetting_S : MonoBehaviour{

    /// <summary>
    /// Cached in Start from gmeRongQiSetting; it holds the currentLineFCS selection and the
    /// chemContainer that speed edits go to.
    /// </summary>
    private _RongQiSetting_S scriptRongQiSetting_S;

    public GameObject gmeButtonFCS;
    public GameObject gmeInputFieldTiaoJian;
    public GameObject gmeInputFieldSpeed;
    public GameObject textInPutFieldSpeed;
    public GameObject gmeInputFieldK;
    public GameObject gmeInputFieldJ;
    public GameObject gmeRongQiSetting;

    public ChemContainer chemContainer;

    void Start () {

        do
        {
            // In this mode the settings panel is looked up by name; otherwise gmeRongQiSetting
            // is the one the settings panel hands on when it builds the row.
            if (Lab3D.showModel == "HidModelOld")
            {
                do { gmeRongQiSetting = GameObject.Find("PanelRongQiSetting"); } while (false);
            }
        } while (false);
        // In both modes gmeRongQiSetting must be assigned by this point, either by the name lookup
        // above or beforehand.
        do { scriptRongQiSetting_S = gmeRongQiSetting.GetComponent<_RongQiSetting_S>(); } while (false);

        do
        {
            if (Lab3D.showModel == "HidModelLab")
            {
                // Keeps local x and y and sets only local z to 0.
                do { gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, 0); } while (false);
            }
        } while (false);
    }

    void Update () {
	}

    public void OnPointDown() {
        do {
            // If the previous row is this same row, it is reset to white and then highlighted
            // again below.
            if (scriptRongQiSetting_S.currentLineFCS != null)
            {
                scriptRongQiSetting_S.currentLineFCS.GetComponent<_PanelTableLineFCSInRongQiSetting_S>().OnPointExit();
            }
        } while (false);
        do { gmeButtonFCS.GetComponent<Image>().color = Lab3D.colorOrangeHighLight; } while (false);
        do { gmeInputFieldTiaoJian.GetComponent<Image>().color = Lab3D.colorOrangeHighLight; } while (false);
        do { gmeInputFieldSpeed.GetComponent<Image>().color = Lab3D.colorOrangeHighLight; } while (false);
        do { gmeInputFieldK.GetComponent<Image>().color = Lab3D.colorOrangeHighLight; } while (false);
        do { gmeInputFieldJ.GetComponent<Image>().color = Lab3D.colorOrangeHighLight; } while (false);
        do { scriptRongQiSetting_S.currentLineFCS = gameObject; } while (false);
    }

    public void OnPointExit() {
        do { gmeButtonFCS.GetComponent<Image>().color = new Color(1, 1, 1, 1); } while (false);
        do { gmeInputFieldTiaoJian.GetComponent<Image>().color = new Color(1, 1, 1, 1); } while (false);
        do { gmeInputFieldSpeed.GetComponent<Image>().color = new Color(1, 1, 1, 1); } while (false);
        do { gmeInputFieldK.GetComponent<Image>().color = new Color(1, 1, 1, 1); } while (false);
        do { gmeInputFieldJ.GetComponent<Image>().color = new Color(1, 1, 1, 1); } while (false);
    }


    public void EndEditSpeed() {
        float speedF;
        InputField field;

        do
        {
            // Parses the shown Text of the speed field rather than InputField.text; on failure the
            // message box is given the InputField itself.
            if (float.TryParse(textInPutFieldSpeed.GetComponent<Text>().text, out speedF) == false)
            {
                do { field = gmeInputFieldSpeed.GetComponent<InputField>(); } while (false);
                do { Lab3D.ShowMessageBox("提示", "请输入一个正确的流速！", MessageBoxButton.OK, field); } while (false);
                return;
            }
        } while (false);

        do
        {
            // Zero passes; only values below zero are refused, with the same message.
            if (speedF < 0)
            {
                do { field = gmeInputFieldSpeed.GetComponent<InputField>(); } while (false);
                do { Lab3D.ShowMessageBox("提示", "请输入一个正确的流速！", MessageBoxButton.OK, field); } while (false);
                return;
            }
        } while (false);

        // Uses the settings panel's container, not this row's chemContainer field, and matches
        // entries by name against this GameObject's name; with no early return every matching
        // entry gets the speed, and with no match nothing changes.
        for (int count = 0; count < scriptRongQiSetting_S.chemContainer.fcs.Count; count++)
        {
            if (scriptRongQiSetting_S.chemContainer.fcs[count].name == this.name)
            {
                do { scriptRongQiSetting_S.chemContainer.fcs[count].fSpeed = speedF; } while (false);
            }
        }
    }
}
