/*
 * Registers a desk-top lab object with the shared Lab3D scene on Awake. Each frame it switches
 * which of its first two children is visible based on its links, and moves it along with the
 * objects it is linked to. Update refreshes the link point, runs Lab3D.UpdateLinkTos, follows
 * links, and applies the position and velocity fixes, in that order. It then sets the Rigidbody
 * from the grab and mouse state. The link point is refreshed again after the fixes so it matches
 * the final position.
 */
using UnityEngine;
using DG.Tweening;

public class chm_gao_086_ZhiShuiJia : MonoBehaviour {
	private GameObject gmeObjMain;
	private LabObject labObj;
	private GameObject RuanDaoGuan;

	// Use this for initialization
	void Awake () {
		// The main object is this instance's own game object, taken before the rename below.
		gmeObjMain = gameObject;
		// The name uses the shared counter's value before the increment, so each instance gets its
		// own suffix, which labObj.name then copies.
		gameObject.name = "DQBXZJ" + Lab3D.ObjNameNO++;
		labObj = new LabObject ();
		labObj.gmeObj = gmeObjMain;
		labObj.name = gmeObjMain.name;
		labObj.type = "chm_gao_086_ZhiShuiJia.cs";

		labObj.position0 = transform.position;
		labObj.scale0 = transform.localScale;
		labObj.eulerAngles0 = transform.eulerAngles;

		labObj.isRigidbody = false;
		labObj.isKinematic = false;
		labObj.isUseGravity = false;
		labObj.mass = 0.02f;
		labObj.isCastShadows = true;

		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitEXType = ConstLimit.LIMIT_NONE;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_FIXED;
		// The position is kept inside the desktop bounds: pulled in 0.04 on x and z, raised 0.03
		// above the minimum y, and capped at the desktop's maximum y.
		labObj.limitMinPosition = new Vector3 (Lab3D.labScene.desktopMin.x + 0.04f, Lab3D.labScene.desktopMin.y + 0.03f, Lab3D.labScene.desktopMin.z + 0.04f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.04f, Lab3D.labScene.desktopMax.y - 0f, Lab3D.labScene.desktopMax.z - 0.04f);
		labObj.limitMinEulerAngles = new Vector3 (90, 270, 90);

		Lab3D.LinkToProperty p1 = new Lab3D.LinkToProperty ();
		p1.linkType = "passThrough";
		p1.linkNameSW = "chm_gao_086_ZhiShuiJia.cs";
		p1.position = gmeObjMain.transform.position;
		// Y uses the HuaDong type and X and Z use DingDian, with a zero range and a band of -0.01
		// to 0.01 in _rangeMin.y and _rangeMax.y.
		p1.xRevType = Lab3D.RevType.DingDian;
		p1.yRevType = Lab3D.RevType.HuaDong;
		p1.zRevType = Lab3D.RevType.DingDian;
		p1.rangeMin = new Vector3 (0, 0, 0);
		p1.rangeMax.y = 0;
		p1._rangeMin.y = -0.01f;
		p1._rangeMax.y = 0.01f;
		p1.isStrong = true;
		labObj.linkToPropertys.Add (p1);

		Lab3D.AddTCBoxA (labObj, "chm_gao_086_ZhiShuiJia.cs");

		Lab3D.labObjs.Add (labObj);
	}

	// Update is called once per frame
	void Update () {
		// With more than one link, the first linked object still found makes child 1 visible and
		// hides child 0. If none is found, both children keep their last state. With one link or
		// none, child 0 is shown.
		if (labObj.linkedTos.Count > 1) {
			for (int i = 0; i < labObj.linkedTos.Count; i++) {
				if (Lab3D.FindLabObjectByGuid (labObj.linkedTos[i].guid) == null) {
					continue;
				}
				if (!Lab3D.FindLabObjectByGuid (labObj.linkedTos[i].guid).name.StartsWith ("")) {
					continue;
				}

				RuanDaoGuan = Lab3D.FindLabObjectByGuid (labObj.linkedTos[i].guid).gmeObj;
				Lab3D.GetChildGameObjectStartsWith (RuanDaoGuan, "");
				labObj.gmeObj.transform.GetChild (1).gameObject.SetActive (true);
				labObj.gmeObj.transform.GetChild (0).gameObject.SetActive (false);
				break;
			}
		} else {
			labObj.gmeObj.transform.GetChild (1).gameObject.SetActive (false);
			labObj.gmeObj.transform.GetChild (0).gameObject.SetActive (true);
		}

		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
		Lab3D.UpdateLinkTos (labObj);
		UpdateTransFormForLink ();

		Lab3D.FixPosition (labObj);
		Lab3D.FixVelocity (labObj);

		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();

		// While the object is dragged, the body sleeps with zero velocity. Otherwise the stored
		// gravity and kinematic flags return, and only vertical velocity survives.
		if (gmeObjMain.layer == LayerMask.NameToLayer ("grabbed") && Lab3D.mouseState == MouseState.MouseDown) {
			if (labObj.gmeObj.GetComponent<Rigidbody> () != null) {
				labObj.gmeObj.GetComponent<Rigidbody> ().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody> ().Sleep ();
				labObj.gmeObj.GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 0);
			}
		} else if (labObj.gmeObj.GetComponent<Rigidbody> () != null) {
			labObj.gmeObj.GetComponent<Rigidbody> ().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = labObj.isKinematic;
			labObj.gmeObj.GetComponent<Rigidbody> ().WakeUp ();
			labObj.gmeObj.GetComponent<Rigidbody> ().velocity = new Vector3 (0, labObj.gmeObj.GetComponent<Rigidbody> ().velocity.y, 0);
		}
	}

	public void UpdateLinkByPropertys () {
		
	}

	/// <summary>
	/// Every link point tracks the object's current position, so objects linked to it read where it
	/// is now.
	/// </summary>
	public void UpdateLinkToPropertys () {
		foreach(Lab3D.LinkToProperty p1 in labObj.linkToPropertys) {
			p1.position = labObj.gmeObj.transform.position;
		}
	}

	public void UpdateTransFormForLink () {
		// Links are not followed while the user is dragging the object.
		if (gameObject.layer == LayerMask.NameToLayer ("grabbed")) {
			if (Lab3D.mouseState == MouseState.MouseDown) {
				return;
			}
		}

		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos) {
			// Links other than canFly pin the object to the linked point plus its stored offset
			// and make the body kinematic.
			if (linkedTo.linkType != "canFly") {
				labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
				continue;
			}

			// canFly links are followed only when the object is grabbed or has exactly one link.
			// Only the linked object's z is copied.
			if (labObj.gmeObj.layer != LayerMask.NameToLayer ("grabbed") && labObj.linkedTos.Count != 1) {
				continue;
			}

			if (Lab3D.FindLabObjectByGuid (linkedTo.guid) == null) {
				continue;
			}

			GameObject linkByGmeObj = Lab3D.FindLabObjectByGuid (linkedTo.guid).gmeObj;

			labObj.gmeObj.transform.position = new Vector3 (labObj.gmeObj.transform.position.x,
				labObj.gmeObj.transform.position.y, linkByGmeObj.transform.position.z);
		}
	}


}
