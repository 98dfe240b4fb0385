/*
 * Registers this GameObject as a lab object in the global Lab3D registry, limits where it may sit
 * on the desktop, and offers one "gLBaseFlat" link slot. Awake builds and registers the LabObject,
 * and Start restores the saved transform before running Update once. Each frame, Update sets the
 * upper limit from a single linked-by object, pauses or restores physics while the object is
 * dragged, and shows the Cylinder only when a "gLBaseFlat" link exists. It then refreshes link
 * positions, snaps to linked targets, clamps position and velocity, and refreshes the link
 * positions again.
 */
using UnityEngine;

public class chm_gao_028_WanDaoGuan : MonoBehaviour{

	private LabObject labObj;
	private GameObject gmeBody;
	public GameObject linkByCenter;
	public GameObject Cylinder;
	void Awake(){
		//------------------------------------------
		gameObject.name = "chm_gao_028_WanDaoGuan" + (Lab3D.ObjNameNO++).ToString();
		labObj = new LabObject();
		labObj.gmeObj = gameObject;
		labObj.name = gameObject.name;
		labObj.showName = "chm_gao_028_WanDaoGuan" + (Lab3D.ObjNameNO - 1).ToString();
		//------------------------------------------
		labObj.parentName = "";
		labObj.position0 = transform.position;
		labObj.eulerAngles0 = transform.eulerAngles;
		labObj.scale0 = transform.localScale;
		labObj.isCastShadows = true;
		//------------------------------------------
		labObj.isRigidbody = false;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		labObj.mass = 0;
		//------------------------------------------
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitMinPosition = new Vector3(
			Lab3D.labScene.desktopMin.x + 0.91f,
			Lab3D.labScene.desktopMin.y + 0.005f,
			Lab3D.labScene.desktopMin.z + 0.05f
		);
		// The maximum height is the absolute value 0.54, not an offset from the desktop; Update
		// replaces this whole vector every frame.
		labObj.limitMaxPosition = new Vector3(
			Lab3D.labScene.desktopMax.x - 1.09f,
			0.54f,
			Lab3D.labScene.desktopMax.z - 0.05f
		);
		labObj.limitEXType = ConstLimit.LIMIT_NONE;
		labObj.limitEYType = ConstLimit.LIMIT_NONE;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles = new Vector3(-90, 0, 0);
		//------------------------------------------
		Lab3D.LinkByProperty linkByProperty = new Lab3D.LinkByProperty();
		linkByProperty.linkType = "gLBaseFlat";
		linkByProperty.linkNameSW = "gLBaseFlat";
		linkByProperty.maxLinkCount = 1;
		linkByProperty.rangeMin.x = -0.01f;
		linkByProperty.rangeMax.x = 0.01f;
		linkByProperty.rangeMin.y = -0.01f;
		linkByProperty.rangeMax.y = 0.01f;
		linkByProperty.rangeMin.z = -0.0001f;
		linkByProperty.rangeMax.z = 0.0001f;
		labObj.linkByPropertys.Add(linkByProperty);
		//------------------------------------------
		Lab3D.AddTCBoxA(labObj, "chm_gao_028_WanDaoGuan");
		labObj.intDates.Add(0);
		//------------------------------------------
		Lab3D.labObjs.Add(labObj);
	}

	// Use this for initialization
	void Start(){
		// Rotation is reset to identity and then rotated by the saved Euler angles, so no earlier
		// rotation carries over.
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		//
		if(labObj.isRigidbody){
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}
		//
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		//
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		//
		Update();
	}

	// Update is called once per frame
	void Update(){
		// On the first press while on AnLayer, the minimum height rises from +0.005 to +0.02, and
		// setting limitEXType to LIMIT_FIXED stops this block from running again.
		if (labObj.limitEXType == ConstLimit.LIMIT_NONE
			&& gameObject.layer == LayerMask.NameToLayer("AnLayer")
			&& Lab3D.mouseState == MouseState.MouseDown) {
			labObj.limitMinPosition = new Vector3(
				Lab3D.labScene.desktopMin.x + 0.91f,
				Lab3D.labScene.desktopMin.y + 0.02f,
				Lab3D.labScene.desktopMin.z + 0.05f
			);
			labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		}
		//
		if (labObj.linkedBys.Count == 1) {
			// With exactly one linked-by object, the maximum height becomes 0.08 below it and z
			// loses its 0.05 margin; otherwise the Awake limits return.
			LabObject linkByObj = Lab3D.FindLabObjectByGuid(labObj.linkedBys[0].linkByGuid);
			labObj.limitMaxPosition = new Vector3(
				Lab3D.labScene.desktopMax.x - 1.09f,
				linkByObj.gmeObj.transform.position.y - 0.08f,
				Lab3D.labScene.desktopMax.z
			);
		} else {
			labObj.limitMaxPosition = new Vector3(
				Lab3D.labScene.desktopMax.x - 1.09f,
				0.54f,
				Lab3D.labScene.desktopMax.z - 0.05f
			);
		}
		//
		if (gameObject.layer == LayerMask.NameToLayer("AnLayer") && Lab3D.mouseState == MouseState.MouseDown) {
			// While dragged, the body sleeps with zero velocity and no gravity.
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null) {
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
			}
		} else if (labObj.gmeObj.GetComponent<Rigidbody>() != null) {
			// Otherwise the saved settings return, and only vertical velocity is kept, so the
			// object can fall but not slide.
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
			labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
			labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
		}
		//
		if (Lab3D.FindLinkedByByLinkNameSW(labObj, "gLBaseFlat") != null)
			Cylinder.GetComponent<Renderer>().enabled = true;
		else
			Cylinder.GetComponent<Renderer>().enabled = false;
		//
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		// Link positions are refreshed before snapping, and again after FixPosition so they match
		// the clamped position.
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}

	//
	public void UpdateLinkByPropertys(){
		// The link point follows linkByCenter's world position, not this object's pivot.
		labObj.linkByPropertys[0].position = linkByCenter.transform.position;
	}

	public void UpdateLinkToPropertys(){
		foreach(Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys){
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}

	public void UpdateTransFormForLink(){
		if (
			gameObject.layer == LayerMask.NameToLayer("AnLayer")
			&& Lab3D.mouseState == MouseState.MouseDown
		) {
			// Dragging skips snapping so the user can move the object freely.
			return;
		}
		//
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos) {
			// Any link other than "Cylinder" makes the body kinematic and places it at the
			// target's link point plus the stored offset.
			if (linkedTo.linkType != "Cylinder") {
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
				continue;
			}
			//
			if (labObj.gmeObj.layer != LayerMask.NameToLayer("AnLayer")
				&& labObj.linkedTos.Count != 1)
				continue;
			//
			GameObject gmeCylinder =
				Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
			// Only z is matched to the cylinder; this is reached only when on AnLayer or when
			// there is exactly one link.
			labObj.gmeObj.transform.position = new Vector3(
				labObj.gmeObj.transform.position.x,
				labObj.gmeObj.transform.position.y,
				gmeCylinder.transform.position.z);
		}
	}
}
