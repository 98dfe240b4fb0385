/*
 * Button handler that sets isZhenDang on the selected chemistry object's labRongQi when pressed.
 * If isTalmeRel is set, it clears that flag. Otherwise, for objects whose name starts with
 * ZhenDangName and whose intDates has at least one entry, it zeroes the first entry and forceDeg.
 * Both branches request a full redraw, and then the menu closes and the selection flags reset.
 */
using UnityEngine;
using UnityEngine.UI;


public class PMBZhenDang_S : MonoBehaviour
{
    public Sprite buttonZhenDang;
    public Sprite buttonZhenDang_Eng;
    private Image image;
    GameObject gmePanelPopMenu;

    // Use this for initialization
    void Start()
    {
        image = transform.GetChild(0).GetComponent<Image>();
        if (Lab3D.languageStr == "")
            image.sprite = buttonZhenDang;
        else
            image.sprite = buttonZhenDang_Eng;

        gmePanelPopMenu = GameObject.Find("PanelPopMenu");
    }

    public void OnPointDown()
    {
        if (Lab3D.isShowingDialog)
        {
            return;
        }
        LabObjectChem gmeObjInfo = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName) as LabObjectChem;
        // The as-cast yields null when the record is missing or not a LabObjectChem. In that case
        // the state changes and the labMenu reset are skipped, but the panel is still hidden.
        if (gmeObjInfo != null)
        {
            gmeObjInfo.labRongQi.isZhenDang = true;
            if (gmeObjInfo.labRongQi.isTalmeRel)
            {
                gmeObjInfo.labRongQi.isTalmeRel = false;
                gmeObjInfo.labRongQi.isReDrawAll = true;
            }
            else if (gmeObjInfo.gmeObj.name.StartsWith("ZhenDangName") && gmeObjInfo.intDates.Count > 0)
            {
                gmeObjInfo.intDates[0] = 0;
                gmeObjInfo.labRongQi.forceDeg = 0;
                gmeObjInfo.labRongQi.isReDrawAll = true;
            }
        }

        if (gameObject.transform.parent.name == "PMB")
            GameObject.Find("PMB").SetActive(false);
        else
        {
            GameObject.Find("PanelPopMenuRotateCtrl").SetActive(false);
        }
        if (gmeObjInfo != null)
            gmeObjInfo.labMenu.isShowing = false;
        Lab3D.isMouseSelected = false;
        CameraMain_S.hitObjByMouse = null;
        Lab3D.isMouseCtrlButton = true;
    }
}
