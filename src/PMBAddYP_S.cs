/*
 * When its button is pressed and no dialog is showing, this loads the "LabPanel/PanelYP" prefab
 * from Resources and instantiates it. For lab models "Lab04" and "Lab05" it parents the new panel
 * under a scene object and places it relative to that parent's width. For any other model the
 * instance is created but never parented or moved. Afterwards it hides whichever left-side menu
 * holds this button and clears the selection and mouse state shared through Lab3D and
 * CameraMain_S.
 */
using UnityEngine;

public class PMBAddYP_S : MonoBehaviour
{
    // Start is called before the first frame update
    void Start() { }

    // Update is called once per frame
    void Update() { }

    public void OnPointDown()
    {
        {
            if (Lab3D.isShowingDialog) { return; }

            // The selected object is fetched by the name stored in Lab3D.lastSelectedGmeObjName
            // and cast with as; it is only read again to close its menu.
            LabObjectChem labObj = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName) as LabObjectChem;
            GameObject gmeChemical = Instantiate(
                Resources.Load("LabPanel/PanelYP"),
                new Vector3(0, 0, 0),
                Quaternion.identity
            ) as GameObject;//当前场景中生成物体
            if (Lab3D.LabModel == "Lab04")
            {
                GameObject GmePanelYPTop = GameObject.Find("PanelYP/PanelYPTop");
                gmeChemical.transform.SetParent(GmePanelYPTop.transform);
                // SetParent keeps the world transform by default, so local scale is reset to 1 and
                // local z to 0 to seat the panel flat in its new parent.
                gmeChemical.transform.localScale = new Vector3(1, 1, 1);
                gmeChemical.transform.localPosition = new Vector3(
                    gmeChemical.transform.localPosition.x,
                    gmeChemical.transform.localPosition.y,
                    0
                );
                // The x offset is minus half the parent's width, so an 800-wide parent gives -400,
                // measured from the panel's anchor.
                gmeChemical.GetComponent<RectTransform>().anchoredPosition = new Vector2(
                    -GmePanelYPTop.GetComponent<RectTransform>().rect.width / 2,
                    0
                );
            }
            else if (Lab3D.LabModel == "Lab05")
            {
                // Lab05 parents directly under "PanelYP" itself rather than its "PanelYPTop"
                // child.
                GameObject GmePanelYPTop = GameObject.Find("PanelYP");
                gmeChemical.transform.SetParent(GmePanelYPTop.transform);
                gmeChemical.transform.localScale = new Vector3(1, 1, 1);
                gmeChemical.transform.localPosition = new Vector3(
                    gmeChemical.transform.localPosition.x,
                    gmeChemical.transform.localPosition.y,
                    0
                );
                gmeChemical.GetComponent<RectTransform>().anchoredPosition = new Vector2(
                    -GmePanelYPTop.GetComponent<RectTransform>().rect.width / 2,
                    0
                );
            }
            // The name of this button's parent decides which menu gets hidden.
            if (gameObject.transform.parent.name == "PanelLeftLab")
            {
                GameObject.Find("PanelLeftLab").SetActive(false);
            }
            else
            {
                GameObject.Find("PanelBtnLabLeftShell").SetActive(false);
            }
            // Resetting these flags returns mouse handling to the no-selection state once the menu
            // closes.
            labObj.labMenu.isShowing = false;

            {
                Lab3D.isMouseSelected = false;
            }
            {
                CameraMain_S.hitObjByMouse = null;
            }
            Lab3D.isMouseCtrlButton = true;
        }
    }
}
