/*
 * Localized popup-menu button: a press marks the selected lab object as isDianRaning, hides the
 * menu that holds the button, and resets the mouse-selection state.
 */
using UnityEngine;
using UnityEngine.UI;

public class PMBDianRan_S : MonoBehaviour
{
    public Sprite buttonDianRan;
    public Sprite buttonDianRan_Eng ;
    private Image image;

    // Use this for initialization
    void Start()
    {
		image = this.transform.GetChild(0).GetComponent<Image>();
		// An empty languageStr selects buttonDianRan, and any other value selects
		// buttonDianRan_Eng.
		if (Lab3D.languageStr == "") {
			image.sprite = buttonDianRan;
		} else {
			image.sprite = buttonDianRan_Eng;
		}
    }

    public void OnPointDown()
    {
		if (Lab3D.isShowingDialog) {
			return;
		}
		LabObject labObj = Lab3D.FindLabObjectByName (Lab3D.lastSelectedGmeObjName);
		labObj.isDianRaning = true;
		Debug.Log ("GlobalVar.isDianRaning:");
		// The button's parent name decides which menu to hide, PMB or PMBShiKuai.
		if (this.gameObject.transform.parent.name == "PMB") 
		{
			GameObject.Find ("PMB").SetActive (false);
		} else 
		{
			GameObject.Find ("PMBShiKuai").SetActive (false);
		}
		labObj.labMenu.isShowing = false;
		Lab3D.isMouseSelected = false;
		CameraMain_S.hitObjByMouse = null;
		Lab3D.isMouseCtrlButton = true;
    }
}
