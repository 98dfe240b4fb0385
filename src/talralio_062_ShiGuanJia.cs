/*
 * Registers this rack with Lab3D in Awake as a LabObject whose position is clamped to the desktop,
 * with one link-by slot and a one-entry menu. Each frame, Update sets the lowest allowed height
 * from whatever is linked onto the rack and may tilt the rack toward a nearby "ht-59" collider. It
 * then refreshes the stored link points, moves the rack to follow its links, and clamps its
 * position and velocity. Trigger callbacks tilt the two clamp children while the remembered tube
 * stays inside and straighten them when it leaves.
 */
using System;
using UnityEngine;

public class talralio_062_ShiGuanJia : MonoBehaviour {
	public GameObject gmeShiGuan;
	public GameObject gmeJiuJingDeng;
	public GameObject gmeHuoYan;

	private GameObject gmeObjMain;
	private LabObject labObj;
	private GameObject LinkByCenter;
	private GameObject Shape;
	private GameObject JiaZiRight;
	private GameObject JiaZiLeft;

	private RaycastHit Rayhit;

	private bool canRotate;

	void Awake () {
		JiaZiRight = Lab3D.GetChildGameObjectByName (gameObject, "JiaZi_right");
		JiaZiLeft = Lab3D.GetChildGameObjectByName (gameObject, "JiaZi_left");
		Shape = Lab3D.GetChildGameObjectByName (gameObject, "Shape_Line");
		gmeObjMain = gameObject;
		LinkByCenter = Lab3D.GetChildGameObjectStartsWith (gameObject, "LinkByCenter");

		labObj = new LabObject ();
		labObj.gmeObj = gmeObjMain;
		labObj.name = gmeObjMain.name;
		labObj.parentName = "";
		labObj.prefabName = "/062/ShiGuanJia";
		labObj.type = ObjType.worldobj;

		labObj.position0 = transform.position;
		labObj.eulerAngles0 = transform.eulerAngles;
		labObj.scale0 = transform.localScale;

		labObj.isCastShadows = true;
		labObj.isRigidbody = false;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;

		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// Keeps 0.01 clear of the desktop edges in x and z, and sets the floor 0.008 above the
		// desktop.
		labObj.limitMinPosition = new Vector3 (Lab3D.labScene.desktopMin.x + 0.01f, Lab3D.labScene.desktopMin.y + 0.008f, Lab3D.labScene.desktopMin.z + 0.01f);
		labObj.limitMaxPosition = new Vector3 (Lab3D.labScene.desktopMax.x - 0.01f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.01f);

		Lab3D.LinkByProperty linkByProperty = new Lab3D.LinkByProperty ();
		linkByProperty.linkType = ObjType.worldobj;
		linkByProperty.linkNameSW = "LinkToTcbly";
		// Accepts one "LinkToTcbly" link, caught within ±0.03 in x and z and at exactly zero
		// height offset.
		linkByProperty.maxLinkCount = 1;
		linkByProperty.rangeMin.x = -0.03f;
		linkByProperty.rangeMax.x = 0.03f;
		linkByProperty.rangeMin.y = 0;
		linkByProperty.rangeMax.y = 0;
		linkByProperty.rangeMin.z = -0.03f;
		linkByProperty.rangeMax.z = 0.03f;
		labObj.linkByPropertys.Add (linkByProperty);
		Lab3D.AddTCBoxA (labObj, ObjType.worldobj);

		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu ();
		labObj.labMenu.menuPosition = new Vector3 (30, 30, 0);
		labObj.labMenu.iCount = 1;
		labObj.labMenu.strMenu = new string[1];
		labObj.labMenu.iMenuState = new int[1];

		Lab3D.labObjs.Add (labObj);
	}

	void Start () {
		gmeObjMain.transform.position = labObj.position0;
		// Resets the rotation before applying the stored Euler angles, so they are applied once
		// from identity rather than added to the current rotation.
		gmeObjMain.transform.rotation = Quaternion.identity;
		gmeObjMain.transform.Rotate (labObj.eulerAngles0);
		gmeObjMain.transform.localScale = labObj.scale0;

		if (labObj.isRigidbody) {
			gmeObjMain.GetComponent<Rigidbody> ().useGravity = labObj.isUseGravity;
			gmeObjMain.GetComponent<Rigidbody> ().isKinematic = labObj.isKinematic;
		}
		Lab3D.FixPosition (labObj);
		Lab3D.FixVelocity (labObj);

		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
		// Runs one Update so limits and links are settled before the first frame.
		Update ();
	}

	void Update () {
		GameObject gmeObjChild;
		GameObject gmeObjFather;
		GameObject gmeObjHit;
		Collider[] target;

		if (labObj.linkedBys.Count > 0) {
			// Only the first linker is read; its "linkby_tcbly" child's local height becomes the
			// floor offset in place of 0.008.
			gmeObjFather = Lab3D.FindLabObjectByGuid (labObj.linkedBys [0].linkByGuid).gmeObj;
			gmeObjChild = Lab3D.GetChildGameObjectByName (gmeObjFather, "linkby_tcbly");
			labObj.limitMinPosition = new Vector3 (Lab3D.labScene.desktopMin.x + 0.01f, Lab3D.labScene.desktopMin.y + gmeObjChild.transform.localPosition.y, Lab3D.labScene.desktopMin.z + 0.01f);
			// Casts 0.05 to the left of the linked parent. If the hit object's root is any
			// registered lab object, tilting is blocked.
			if (Physics.Raycast (new Ray(gmeObjFather.transform.position, Vector3.left), out Rayhit, 0.05f)) {
				gmeObjHit = Lab3D.GetRootGameObjectFormChild (Rayhit.collider.gameObject, 1);
				foreach (LabObject item in Lab3D.labObjs) {
					if (gmeObjHit == item.gmeObj) {
						canRotate = false;
						break;
					}
					canRotate = true;
				}
			} else {
				canRotate = true;
			}

			if (canRotate == true) {
				target = Physics.OverlapSphere (transform.position, 0.12f);
				// Every non-matching collider before the match straightens the rack, and a match
				// tilts it to -45° about z. If nothing overlaps, the angle is left unchanged.
				for (int i = 0; i < target.Length; i++) {
					if (target [i].name == "ht-59") {
						transform.localEulerAngles = new Vector3 (0, 0, -45);
						break;
					}
					transform.localEulerAngles = new Vector3 (0, 0, 0);
				}
			}
		} else {
			labObj.limitMinPosition = new Vector3 (Lab3D.labScene.desktopMin.x + 0.01f, Lab3D.labScene.desktopMin.y + 0.008f, Lab3D.labScene.desktopMin.z + 0.01f);
		}

		// Link points are refreshed before and after the move and clamp, so the stored positions
		// match the final transform.
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
		Lab3D.UpdateLinkTos (labObj);
		UpdateTransFormForLink ();
		Lab3D.FixPosition (labObj);
		Lab3D.FixVelocity (labObj);
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
	}

	void OnTriggerEnter (Collider other) {
		// Remembers the touching collider, replacing any tube assigned in the inspector.
		if (other.name.StartsWith ("062_ShiGuanJia")) {
			gmeShiGuan = other.gameObject;
		}
	}

	/// <summary>
	/// 如果实管架触发器碰撞实管那么三棱架会倾斜
	/// </summary>
	/// <param name="other"></param>
	void OnTriggerStay (Collider other) {
		if (other.gameObject == gmeShiGuan) {
			// Both clamps are set to 85° and 96°, so they are 5° and 6° off the upright 90°.
			JiaZiLeft.transform.localEulerAngles = new Vector3 (0, 85, 0);
			JiaZiRight.transform.localEulerAngles = new Vector3 (0, 96, 0);
		}
	}

	/// <summary>
	/// 实管架触发器和实管分开后会自动垂直
	/// </summary>
	/// <param name="other"></param>
	void OnTriggerExit (Collider other) {
		if (other.gameObject == gmeShiGuan) {
			JiaZiLeft.transform.localEulerAngles = new Vector3 (0, 90, 0);
			JiaZiRight.transform.localEulerAngles = new Vector3 (0, 90, 0);
		}
	}

	/// <summary>
	/// 更新tcbly连接器位置 否则会使得原来tcbly连接器下方残留一个tcbly连接器
	/// </summary>
	public void UpdateLinkByPropertys () {
		// Only entry 0 is moved, so it follows the LinkByCenter child's world position.
		labObj.linkByPropertys [0].position = LinkByCenter.transform.position;
	}

	public void UpdateLinkToPropertys () {
		foreach (Lab3D.LinkToProperty item in labObj.linkToPropertys) {
			item.position = labObj.gmeObj.transform.position;
		}
	}

	/// <summary>
	/// 三棱架是否跟随被链接的物体移动
	/// </summary>
	public void UpdateTransFormForLink () {
		// Following is skipped while the rack is on the ObjectUnable layer and the mouse is held
		// down.
		if (gameObject.layer == LayerMask.NameToLayer ("ObjectUnable") && Lab3D.mouseState == MouseState.MouseDown) {
			return;
		}
		foreach (Lab3D.LinkedTo item in labObj.linkedTos) {
			// For a non-tcbly link, the rack snaps to that link's point plus the stored offset.
			if (item.linkType != ObjType.tcbly) {
				labObj.gmeObj.transform.position = item.linkByProperty.position + item.relativePosition;
			} else if (labObj.gmeObj.layer == LayerMask.NameToLayer ("ObjectUnable") || labObj.linkedTos.Count == 1) {
				GameObject gmeObj = Lab3D.FindLabObjectByGuid (item.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3 (labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObj.transform.position.z);
			}
		}
	}
}
