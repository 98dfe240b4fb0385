/*
 * Button handler that resets the tilt state of the selected chemistry object. If isDaoZhi is set,
 * it zeroes forceDeg and oldTalmeRelDeg and sets the rotation to identity. It then clears the tilt
 * flags, requests a redraw, and resets the local angles of a child whose name starts with
 * BiaoQian. Finally it hides the menu, clears lastSelectedGmeObjName and moves the object to
 * LayerGme.
 */
using UnityEngine;
using UnityEngine.UI;


public class PMBZhengZhi_S : MonoBehaviour
{
    public Sprite buttonZhengZhi;
    public Sprite buttonZhengZhi_Eng;
    private Image image;

    // Use this for initialization
    void Start()
    {
        image = transform.GetChild(0).GetComponent<Image>();
        if (Lab3D.languageStr == "")
            image.sprite = buttonZhengZhi;
        else
            image.sprite = buttonZhengZhi_Eng;
    }

    public void OnPointDown()
    {
        if (Lab3D.isShowingDialog)
        {
            return;
        }
        LabObjectChem gmeObjInfo = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName) as LabObjectChem;
        // A null record returns before the menu is hidden, so the panel stays open in that case.
        if (gmeObjInfo == null)
            return;
        // Rotation and angles reset only when isDaoZhi was set. The three flags below are cleared
        // every time.
        if (gmeObjInfo.labRongQi.isDaoZhi)
        {
            gmeObjInfo.labRongQi.forceDeg = 0;
            gmeObjInfo.labRongQi.oldTalmeRelDeg = 0;
            gmeObjInfo.gmeObj.transform.rotation = Quaternion.identity;
        }
        gmeObjInfo.labRongQi.isTalmeRel = false;
        gmeObjInfo.labRongQi.isForceDeg = false;
        gmeObjInfo.labRongQi.isDaoZhi = false;
        gmeObjInfo.labRongQi.isReDrawAll = true;

        GameObject gmeObjBiaoQian = Lab3D.GetChildGameObjectStartsWith(gmeObjInfo.gmeObj, "BiaoQian");
        //把放置标签复位
        if (gmeObjBiaoQian != null)
        {
            // The child's angle depends on the record's name, not the child's name. Names starting
            // with BiaoQianZhong get −4 degrees about X, and all others get zero.
            if (gmeObjInfo.name.StartsWith("BiaoQianZhong"))
                gmeObjBiaoQian.transform.localEulerAngles = new Vector3(-4, 0, 0);
            else
                gmeObjBiaoQian.transform.localEulerAngles = new Vector3(0, 0, 0);
        }

        if (gameObject.transform.parent.name == "PMB")
            GameObject.Find("PMB").SetActive(false);
        else
        {
            GameObject.Find("PanelPopMenuRotateCtrl").SetActive(false);
        }
        // The selection name is cleared after the lookup, so the remaining steps keep using the
        // gmeObjInfo reference.
        Lab3D.lastSelectedGmeObjName = "";

        gmeObjInfo.labMenu.isShowing = false;
        // Only the root object's layer changes. Its children keep their own layers.
        gmeObjInfo.gmeObj.layer = LayerMask.NameToLayer("LayerGme");
        CameraMain_S.hitObjByMouse = null;
        Lab3D.isMouseCtrlButton = true;
    }
}
