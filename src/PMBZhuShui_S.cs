/*
 * Sets the child image to an English or default sprite at start. When pressed with no dialog
 * showing, it refills the last selected lab object's container with ZhuShui, hides the popup
 * holding the button, and clears selection state.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PMBZhuShui_S : MonoBehaviour {
	public Sprite buttonZhuShui;
	public Sprite buttonZhuShui_Eng;
	Image image;
	void Start () {
		image = transform.GetChild(0).GetComponent<Image> ();
		if (Lab3D.languageStr != "") {
			image.sprite = buttonZhuShui_Eng;
		} else {
			image.sprite = buttonZhuShui;
		}
	}
	
	public void OnPointDown () {
		if (!Lab3D.isShowingDialog) {
			LabObjectChem labObject = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName) as LabObjectChem;
			labObject.chemContainer.ClearYP ();
			ChemYP yp = ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index ("ZhuShui")];
			// Column 1 of the last HVStep row, minus 0.1 (e.g. 10.1 gives 10), is divided by
			// yp.fenziliang before AddYP.
			float hvVol = labObject.labRongQi.HVStep[labObject.labRongQi.HVCount-1, 1] -0.1f;
			labObject.chemContainer.AddYP ("ZhuShui", hvVol/yp.fenziliang);
			LabRongQi.ToStandardAPGasDX(labObject.chemContainer);
			labObject.labRongQi.isReDrawAll = true;
			// The parent's name decides which popup gets hidden.
			if (gameObject.transform.parent.name == "PopupMenuBottomZhuShui") {
				GameObject.Find ("PopupMenuBottomZhuShui").SetActive (false);
			} else {
				GameObject.Find ("tipCollectGas").SetActive (false);
			}
			Lab3D.lastSelectedGmeObjName = "";
			labObject.labMenu.isShowing = false;
			labObject.gmeObj.layer = LayerMask.NameToLayer("Default");
			CameraMain_S.hitObjByMouse = null;
			Lab3D.isMouseCtrlButton = true;
		}
	}
}
