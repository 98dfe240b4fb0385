/*
 * The button's sprite is chosen by language at Start. On press it marks the selected chemical
 * object's container as isDaoZhi and clears isTalmeRel. It removes the object's links through
 * Lab3D.RemoveLinkTos and asks for a full redraw, then hides the menu, clears the stored selection
 * and moves the object to the "Outline" layer.
 */
using UnityEngine;
using UnityEngine.UI;

public class PMBDaoZhi_S : MonoBehaviour
{
    // Start is called before the first frame update
    public Sprite buttonDaoZhi;
    public Sprite buttonDaoZhi_Eng;
    private Image image;

    void Start()
    {
        // An empty languageStr picks buttonDaoZhi and any other value picks buttonDaoZhi_Eng,
        // shown on the first child's Image.
        image = transform.GetChild(0).GetComponent<Image>();
        if (Lab3D.languageStr == "")
            image.sprite = buttonDaoZhi;
        else
            image.sprite = buttonDaoZhi_Eng;
    }

    public void OnPointDown()
    {
        if (Lab3D.isShowingDialog)
        {
            return;
        }

        LabObjectChem labObj = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName) as LabObjectChem;

        if (true)
        {
            labObj.labRongQi.isTalmeRel = false;
            labObj.labRongQi.isDaoZhi = true;

            Lab3D.RemoveLinkTos(labObj, true);
            labObj.labRongQi.isReDrawAll = true;
            if (gameObject.transform.parent.name == "PMB")
            {
                GameObject.Find("PMB").SetActive(false);
            }
            else
            {
                GameObject.Find("PanelBtnLabLeftShell").SetActive(false);
            }
            // The stored name is cleared only after labObj has been resolved from it.
            Lab3D.lastSelectedGmeObjName = "";
            labObj.labMenu.isShowing = false;
            labObj.gmeObj.layer = LayerMask.NameToLayer("Outline");
        }
        CameraMain_S.hitObjByMouse = null;
        Lab3D.isMouseCtrlButton = true;
    }
}
