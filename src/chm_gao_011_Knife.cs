/*
 * Sets up a knife as a lab object in Awake: it builds a LabObject with rotation, velocity and
 * position limits tied to the desktop bounds, then registers it with Lab3D. Start puts back the
 * transform recorded in Awake and clamps it. Each Update first picks the rigidbody behaviour: it
 * freezes the knife while it is dragged on the lab01 layer and restores it otherwise. It then
 * follows linked objects, clamps, and publishes its final position through linkToPropertys.
 */
using Valve.VR;
using UnityEngine;
using UnityEngine.UI;

public class chm_gao_011_Knife : MonoBehaviour {
	LabObject labObj;
	bool isQieGe = false;
	
	void Awake(){
		labObj = new LabObject();
		
		// Post-increment: with ObjNameNO at 5 the object becomes ...Knife5 and the counter 6, so
		// showName's ObjNameNO-1 gives the same suffix 5.
		this.gameObject.name = "chm_gao_011_Knife" + Lab3D.ObjNameNO++;
		labObj.name = this.gameObject.name;

		labObj.showName = "chm_gao_011_Knife" + (Lab3D.ObjNameNO-1);
		labObj.parentName = "";
		labObj.prefabName = "";
		labObj.settingDialogName = "";
		labObj.gmeObj = this.gameObject;
		
		labObj.eulerAngles0 = this.transform.eulerAngles;
		labObj.position0 = this.transform.position;
		labObj.scale0 = this.transform.localScale;
		
		labObj.isRigidbody = false;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		labObj.isFreeObject = true;
		
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;

		// Works with the fixed X and Y rotation types; Update replaces it with zero while the
		// knife is dragged.
		labObj.limitMinEulerAngles = new Vector3(90, 0, 0);
		
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinVelocity = Vector3.zero;
		
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		// Insets the desktop by 0.08 on x and 0.04 on z; the floor is 0.0024 above desktopMin.y
		// and the ceiling adds 2000 to desktopMax.y.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x+0.08f, Lab3D.labScene.desktopMin.y+0.0024f, Lab3D.labScene.desktopMin.z+0.04f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x-0.08f, Lab3D.labScene.desktopMax.y+2000, Lab3D.labScene.desktopMax.z-0.04f);

		labObj.isCastShadows = true;

		Lab3D.AddTCBoxA(labObj, "chm_gao_011_Knife");
		
		Lab3D.labObjs.Add(labObj);
	}
	
	void Start () {
		labObj.gmeObj.transform.position = labObj.position0;
		
		// Zeroing first and then rotating by the stored angles rebuilds the recorded orientation
		// from scratch.
		labObj.gmeObj.transform.eulerAngles = new Vector3(0, 0, 0);
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		
		labObj.gmeObj.transform.localScale = labObj.scale0;
		
		if(labObj.isRigidbody) {
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}
		
		Lab3D.FixPosition(labObj);

		Lab3D.FixVelocity(labObj);
		
		UpdateLinkByPropertys();
		
		UpdateLinkToPropertys();

		// Calling Update once here runs link following and clamping before the regular frame calls
		// begin.
		Update();
	}
	
	void Update () {
		// Drag case: while on lab01 with the mouse held, the Rigidbody sleeps with gravity off and
		// zero velocity, the floor rises to 0.008 and the rotation minimum drops to zero.
		if (this.gameObject.layer == LayerMask.NameToLayer("lab01") && Lab3D.mouseState==Lab3D.MouseState.MouseHold) {
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null) {
				labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
				labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x+0.08f, Lab3D.labScene.desktopMin.y+0.008f, Lab3D.labScene.desktopMin.z+0.04f);
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
			}
		} else {
			// Not dragged: gravity and kinematic flags come back from labObj, and only vertical
			// speed survives, so (1,-2,3) becomes (0,-2,0). The limits changed above are not
			// restored.
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null) {
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
				labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
			}
		}

		// Properties are refreshed before links are followed and again after clamping, so each
		// frame ends with the clamped position published.
		UpdateLinkByPropertys();

		UpdateLinkToPropertys();

		Lab3D.UpdateLinkTos(labObj);
		
		UpdateTransFormForLink();

		Lab3D.FixPosition(labObj);

		Lab3D.FixVelocity(labObj);

		UpdateLinkByPropertys();

		UpdateLinkToPropertys();
	}
	
	public void UpdateLinkByPropertys() {
	}
	
	/// <summary>
	/// Each LinkToProperty receives the current world position; an empty list leaves nothing to do.
	/// </summary>
	public void UpdateLinkToPropertys() {
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys) {
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}
	
	public void UpdateTransFormForLink() {
		if(this.gameObject.layer == LayerMask.NameToLayer("lab01") && Lab3D.mouseState==Lab3D.MouseState.MouseHold) {
			return;
		}

		foreach(Lab3D.LinkedTo linkedTo in labObj.linkedTos){
			// Other link types need a Rigidbody, which is made kinematic, and snap the knife to
			// the link position plus relativePosition; with several links the last one wins.
			if(linkedTo.linkType != "Transform方位关联") {
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
			}else if(labObj.gmeObj.layer == LayerMask.NameToLayer("lab01") || labObj.linkedTos.Count == 1) {
				GameObject gmeObjTmp = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObjTmp.transform.position.z);
			}
		}
	}
}
