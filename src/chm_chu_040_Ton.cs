/*
 * Registers its GameObject with the lab scene as a lab object and keeps it positioned each frame.
 * Awake gives it a numbered name, fills a LabObject with its starting transform, desktop position
 * bounds, velocity and rotation limit types and one link-to entry, then adds it to Lab3D.labObjs.
 * Every Update, while the object is being dragged, the two assigned objects are reparented under
 * it. The link-to positions are then refreshed, links are applied, and position and velocity are
 * clamped through Lab3D.
 */
using UnityEngine;
using System.Xml.Serialization;
using UnityEngine.UI;
using System;
using Random = UnityEngine.Random;

public class chm_chu_040_Ton : MonoBehaviour
{
	private LabObject labObj;

	public GameObject gmeObj_1;
	public GameObject gmeObj_2;

	void Awake ()
	{
		this.gameObject.name = "_Lab_" + Lab3D.ObjNameNO++;

		labObj = new LabObject ();
		labObj.gmeObj = this.gameObject;
		labObj.name = this.gameObject.name;
		labObj.showName = "TON_" + (Lab3D.ObjNameNO - 1);

		labObj.isRigidbody = false;
		labObj.isFreeObject = true;
		labObj.isSeparateXZ = false;
		labObj.isKinematic = false;
		labObj.isUseGravity = false;

		labObj.parentName = "";
		labObj.isCastShadows = true;

		labObj.position0 = this.transform.position;
		labObj.eulerAngles0 = this.transform.eulerAngles;
		labObj.scale0 = this.transform.localScale;

		labObj.limitMinPosition = new Vector3 (Lab3D.labScene.desktopMin.x + 0.0f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.0f);
		labObj.limitMaxPosition = new Vector3 (Lab3D.labScene.desktopMax.x - 0.0f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.0f);
		labObj.limitMinEulerAngles = new Vector3 (0.0f, 0.0f, 0.0f);
		labObj.limitMinVelocity = new Vector3 (0.0f, -10.0f, 0.0f);
		labObj.limitMaxVelocity = new Vector3 (0.0f, 0.0f, 0.0f);
		labObj.limitMinAngleVelocity = Vector3.zero;


		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;

		labObj.limitAVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitAVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitAVZType = ConstLimit.LIMIT_FIXED;

		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_FIXED;


		Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty ();
		linkToProperty.linkType = "_Redis_Lab_";
		linkToProperty.linkNameSW = "TON_CL";
		linkToProperty.position = new Vector3 (0, 0, 0);
		// The link accepts X offsets from -0.03 to 0.03.
		linkToProperty.rangeMin.x = -0.03f;
		linkToProperty.rangeMin.y = 0.001f;
		linkToProperty.rangeMin.z = 0;

		linkToProperty.rangeMax.x = 0.03f;
		linkToProperty.xRevType = Lab3D.RevType.HuaDong;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;


		labObj.linkToPropertys.Add (linkToProperty);

		Lab3D.AddTCBoxA (labObj, "_TC");

		Lab3D.labObjs.Add (labObj);
	}

	void Start ()
	{
		Lab3D.FixPosition (labObj);
		Lab3D.FixVelocity (labObj);
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
		// Calling Update here runs the reparenting and link pass once during Start, before the
		// first frame's own Update.
		Update ();
	}

	void Update ()
	{
		// While the object is on the layer named by propertykKeyb and the mouse is down, both
		// objects become children and move with it. Otherwise they are released, but only when
		// gmeObj_1 has a parent.
		if (this.gameObject.layer == LayerMask.NameToLayer (labObj.propertykKeyb) && Lab3D.mouseState == MouseState.MouseDown) {
			gmeObj_1.transform.SetParent (this.transform);
			gmeObj_2.transform.SetParent (this.transform);
		} else if (gmeObj_1.transform.parent != null) {
			gmeObj_1.transform.SetParent (null);
			gmeObj_2.transform.SetParent (null);
		}

		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();

		Lab3D.UpdateLinkTos (labObj);
		UpdateTransFormForLink ();

		Lab3D.FixPosition (labObj);
		Lab3D.FixVelocity (labObj);

		// Refreshed again after clamping, so the stored link positions match the final transform.
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
	}

	public void UpdateLinkByPropertys ()
	{


	}

	public void UpdateLinkToPropertys ()
	{
		foreach (Lab3D.LinkToProperty item in labObj.linkToPropertys) {
			// Overwrites the zero position set in Awake with the object's current world position.
			item.position = labObj.gmeObj.transform.position;
		}
	}


	public void UpdateTransFormForLink ()
	{
		// Skipped while dragging, so links do not pull the object away from the pointer.
		if (this.gameObject.layer == LayerMask.NameToLayer (labObj.propertykKeyb) && Lab3D.mouseState == MouseState.MouseDown)
			return;

		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos) {
			if (linkedTo.linkType == "_Lab_Gate") {
				// For gate links, only Z is copied from the linked object. This happens when the
				// object is on the drag layer or has just this one link.
				if (labObj.gmeObj.layer == LayerMask.NameToLayer (labObj.propertykKeyb) || labObj.linkedTos.Count == 1) {
					GameObject tmpGME = Lab3D.FindLabObjectByGuid (linkedTo.guid).gmeObj;
					labObj.gmeObj.transform.position = new Vector3 (labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, tmpGME.transform.position.z);
				}
			} else {
				// Any other link makes the rigidbody kinematic and snaps the object to the linked
				// position plus its relative offset, raised 0.1248 on Y.
				labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition + new Vector3 (0, 0.1248f, 0);
			}
		}
	}

}
