/*
 * A table row in the add panel that paints its button and four input fields orange when pressed
 * and white on exit. The panel's currentLineFCS field is shared among rows: a press first returns
 * the row stored there to white, then highlights this one and stores it. Start must run before
 * OnPointDown, because the panel script is looked up there.
 */
using UnityEngine;
using UnityEngine.UI;

public class TableLineFCSInAddFCS_S : MonoBehaviour
{
    /// <summary>
    /// Set in Start; OnPointDown reads it and would hit a null reference if called earlier.
    /// </summary>
    private _PanelAddFCS_S scriptPanelAddFCS_S;

    public GameObject gmeButtonFCS;
    public GameObject gmeInputFieldTiaoJian;
    public GameObject gmeInputFieldSpeed;
    public GameObject gmeInputFieldK;
    public GameObject gmeInputFieldJ;

    public GameObject gmePanelAddFCS;
    public ChemContainer chemContainer;

    // Start is called before the first frame update
    void Start()
    {
        // Looks the panel up by the name the panel gives itself in its Awake.
        gmePanelAddFCS = GameObject.Find("_PanelAddFCS_S");
        scriptPanelAddFCS_S = gmePanelAddFCS.GetComponent<_PanelAddFCS_S>();

        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0f);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnPointDown()
    {
        // The stored row may be this same row, in which case it is whitened and then
        // re-highlighted at once.
        if (scriptPanelAddFCS_S.currentLineFCS != null)
        {
            scriptPanelAddFCS_S.currentLineFCS.GetComponent<TableLineFCSInAddFCS_S>().OnPointExit();
        }

        gmeButtonFCS.GetComponent<Image>().color = Lab3D.colorOrangeHighLight;
        gmeInputFieldTiaoJian.GetComponent<Image>().color = Lab3D.colorOrangeHighLight;
        gmeInputFieldSpeed.GetComponent<Image>().color = Lab3D.colorOrangeHighLight;
        gmeInputFieldK.GetComponent<Image>().color = Lab3D.colorOrangeHighLight;
        gmeInputFieldJ.GetComponent<Image>().color = Lab3D.colorOrangeHighLight;

        // Stored after the highlight so the next press on any row can find this one and clear it.
        scriptPanelAddFCS_S.currentLineFCS = this.gameObject;
    }

    /// <summary>
    /// Only restores white; currentLineFCS keeps pointing at this row.
    /// </summary>
    public void OnPointExit()
    {
        gmeButtonFCS.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        gmeInputFieldTiaoJian.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        gmeInputFieldSpeed.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        gmeInputFieldK.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        gmeInputFieldJ.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
    }
}
