/*
 * Localized popup-menu button that opens shaking mode. A press sets isZhenDang on the selected
 * chemistry object's vessel, hides the menu that holds the button, and resets the mouse-selection
 * state.
 */
using UnityEngine;
using UnityEngine.UI;

public class PMBDouDong_S : MonoBehaviour
{
	public Sprite buttonDouDong;
	public Sprite buttonDouDong_Eng;
	private Image image;
	private GameObject gmePanelPopMenu;

    // Use this for initialization
    void Start()
    {
        image = this.transform.GetChild(0).GetComponent<Image>();
		if (Lab3D.languageStr == "") {
			image.sprite = buttonDouDong;
		} else {
			image.sprite = buttonDouDong_Eng;
		}
		gmePanelPopMenu = GameObject.Find("PMB");                
    }

	public void OnPointDown(){
		if (Lab3D.isShowingDialog) {
			return;
		}
		LabObjectChem labObj = Lab3D.FindLabObjectByName (Lab3D.lastSelectedGmeObjName) as LabObjectChem;
		// A selection that is not a LabObjectChem casts to null, which skips the flag, but the
		// menu still closes and the mouse state is still reset.
		if (labObj != null) 
		{
			//打开振荡界面
			labObj.labRongQi.isZhenDang = true;
		}
		if (this.gameObject.transform.parent.name == "PMB") 
		{
			GameObject.Find ("PMB").SetActive (false);
		} else 
		{
			GameObject.Find ("PMBShiKuai").SetActive (false);
		}
		if (labObj != null) 
		{
			labObj.labMenu.isShowing = false;
		}
		Lab3D.isMouseSelected = false;
		CameraMain_S.hitObjByMouse = null;
		Lab3D.isMouseCtrlButton = true;
	}
}
