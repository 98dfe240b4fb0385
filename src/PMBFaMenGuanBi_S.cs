/*
 * Popup-menu button that closes the selected chemistry vessel's valve by setting isFaMenOpen
 * false. It then hides its menu and resets the mouse-selection state.
 */
using UnityEngine;
using UnityEngine.UI;

public class PMBFaMenGuanBi_S : MonoBehaviour {
	

	// Use this for initialization
	void Start () {
		
	}
	// Update is called once per frame
	void Update () {
		
	}

    public void OnPointDown()
    {
		if (Lab3D.isShowingDialog) {
			return;
		}
		LabObjectChem labObj = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName) as LabObjectChem;
		labObj.labRongQi.isFaMenOpen = false;			
		// The button's parent name picks which menu object is hidden.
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
