/*
 * Button handler that flags the last selected lab object as isXiMieing when pressed, then closes
 * the menu panel that hosts this button and clears the shared selection state in Lab3D and
 * CameraMain_S. Start picks the button sprite from Lab3D.languageStr.
 */
using UnityEngine;
using UnityEngine.UI;


public class PMBXiMie_S : MonoBehaviour

{
    public Sprite buttonXiMie;
    public Sprite buttonXiMie_Eng;
    private Image image;

    // Use this for initialization
    void Start()
    {
        image = transform.GetChild(0).GetComponent<Image>();
        if (Lab3D.languageStr == "")
            image.sprite = buttonXiMie;
        else
            image.sprite = buttonXiMie_Eng;
    }


    public void OnPointDown()

    {
        // Presses are ignored while a dialog is showing, so nothing below changes.
        if (Lab3D.isShowingDialog)
        {
            return;
        }
        LabObject gmeObjInfo = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName);
        gmeObjInfo.isXiMieing = true;
        Debug.Log("OnPointDown==inXiMie Up");
        // The button can sit under PMB or under PanelPopMenuRotateCtrl, and the parent name picks
        // which panel to hide.
        if (gameObject.transform.parent.name == "PMB")
            GameObject.Find("PMB").SetActive(false);
        else
        {
            GameObject.Find("PanelPopMenuRotateCtrl").SetActive(false);
        }
        gmeObjInfo.labMenu.isShowing = false;
        CameraMain_S.hitObjByMouse = null;
        Lab3D.isMouseSelected = false;
        Lab3D.isMouseCtrlButton = true;
    }

}
