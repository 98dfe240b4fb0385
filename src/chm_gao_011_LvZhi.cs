/*
 * Sets up a desktop lab object in Awake with a numbered name, rotation limits, zero velocity and
 * desktop-bounded position, then registers it with Lab3D. Each Update refreshes link properties
 * and follows linked objects. It then clamps position and velocity and republishes its position to
 * linkToPropertys. There is no drag handling, and Start clamps the object where it was placed
 * instead of reapplying the transform recorded in Awake.
 */
using Valve.VR;
using UnityEngine;

public class chm_gao_011_LvZhi : MonoBehaviour {
	LabObject labObj;
	
	void Awake(){
		labObj = new LabObject();
		
		// With ObjNameNO at 5 the name ends in 5 and the counter becomes 6; showName subtracts one
		// to match.
		this.gameObject.name = "chm_gao_011_LvZhi" + Lab3D.ObjNameNO++;
		labObj.name = this.gameObject.name;

		labObj.showName = "chm_gao_011_LvZhi" + (Lab3D.ObjNameNO-1);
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
		// Works with the fixed X and Y rotation types.
		labObj.limitMinEulerAngles = new Vector3(0, 180, 0);
		
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinVelocity = Vector3.zero;
		
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		// Insets 0.08 on x and 0.04 on z, while y stays between desktopMin.y and desktopMax.y with
		// no offset.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.04f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x-0.08f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z-0.04f);
		
		labObj.isCastShadows = true;

		Lab3D.AddTCBoxA(labObj, "chm_gao_011_LvZhi");
		
		Lab3D.labObjs.Add(labObj);
	}
	
	void Start () {
		Lab3D.FixPosition(labObj);

		Lab3D.FixVelocity(labObj);
		
		UpdateLinkByPropertys();

		UpdateLinkToPropertys();

		// One early Update runs link following and clamping before the regular frame calls.
		Update();
	}
	
	void Update () {
		UpdateLinkByPropertys();

		UpdateLinkToPropertys();

		Lab3D.UpdateLinkTos(labObj);
		
		UpdateTransFormForLink();

		// FixPosition runs after link following, and the refresh that follows publishes the
		// position as it stands afterwards.
		Lab3D.FixPosition(labObj);

		Lab3D.FixVelocity(labObj);
		
		UpdateLinkByPropertys();
		
		UpdateLinkToPropertys();
	}
	
	public void UpdateLinkByPropertys() {
	}
	
	public void UpdateLinkToPropertys() {
		// Every LinkToProperty is overwritten with the current world position.
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys) {
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}
	
	public void UpdateTransFormForLink() {
		// Link following pauses while the object is on lab01 with the mouse held.
		if(this.gameObject.layer == LayerMask.NameToLayer("lab01") && Lab3D.mouseState==Lab3D.MouseState.MouseHold) {
			return;
		}

		foreach(Lab3D.LinkedTo linkedTo in labObj.linkedTos){
			// Non-Transform links make the Rigidbody kinematic and place the object at the link
			// position plus relativePosition; the last such link wins.
			if(linkedTo.linkType != "Transform方位关联") {
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
			}else if(labObj.gmeObj.layer == LayerMask.NameToLayer("lab01") || labObj.linkedTos.Count == 1) {
				// A guid with no matching lab object is skipped and leaves the position unchanged.
				if(Lab3D.FindLabObjectByGuid(linkedTo.guid) != null) {
					GameObject gmeObjTmp = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
					labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObjTmp.transform.position.z);
				}
			}
		}
	}
}
