/*
 * Registers this object with the lab as a desktop-bound container and spawns banDian copies as its
 * "zhishi" amount grows. Awake builds the LabObjectChem record, with its transform, mass and
 * motion limits, and adds it to Lab3D's lists. Start restores the stored transform and Rigidbody
 * flags, then runs Update once. Each Update compares the container's "zhishi" amount against I2,
 * then either freezes the body while the mouse is down on an enabled object or restores its
 * gravity settings. UpdateTransFormForLink matches the z position to a linked object.
 */
using System;
using UnityEngine;
public class chm_gao_056_MianBao : MonoBehaviour
{
	private LabObjectChem labObj;
	private float I2;
	public GameObject banDian;

	private void Awake()
	{
		// The object is renamed before the name is copied, so labObj.name and the key passed to
		// AddTCBoxA are both "tableVessel3"; showName appends Lab3D.ObjNameNO minus one.
		base.gameObject.name = "tableVessel3";
		labObj = new LabObjectChem();
		labObj.gmeObj = base.gameObject;
		labObj.name = base.gameObject.name;
		labObj.showName = "ÂèÒÌ£¨" + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		labObj.chemContainer.labObj = labObj;
		labObj.position0 = base.transform.position;
		labObj.eulerAngles0 = base.transform.eulerAngles;
		labObj.scale0 = base.transform.localScale;
		labObj.isCastShadows = true;
		labObj.isRigidbody = true;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		// Mass falls back to 1 when no Rigidbody is attached.
		Rigidbody rb = labObj.gmeObj.GetComponent<Rigidbody>();
		if (rb != null)
		{
			labObj.mass = rb.mass;
		}
		else
		{
			labObj.mass = 1f;
		}
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// Position is kept within the desktop bounds on every axis. X and Y rotation and all
		// linear and angular velocity are fixed at zero minimums, leaving only Z rotation free.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z);
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinVelocity = Vector3.zero;
		labObj.limitAVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitAVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitAVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinAngleVelocity = Vector3.zero;
		Lab3D.AddTCBoxA(labObj, "tableVessel3");
		Lab3D.labObjs.Add(labObj);
	}

	private void Start()
	{
		labObj.chemContainer.fMaxV = 10000f;
		// Rotation is reset to identity before rotating by eulerAngles0, so the stored angles are
		// applied from scratch rather than added to the current rotation.
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}
		this.Update();
	}

	private void LateUpdate()
	{
	}

	private void Update()
	{
		// I2 holds the "zhishi" amount already handled, and one banDian copy is spawned each time
		// the amount rises above it. For example, amounts 0, 2, 2, 3 over four frames spawn on the
		// second and fourth frames.
		if (labObj.chemContainer.GetYPIndex("zhishi") != -1 && I2 < labObj.chemContainer.yp_zhiliang[labObj.chemContainer.GetYPIndex("zhishi")])
		{
			GameObject gmeLastSelected = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName).gmeObj;
			// The copy is placed at the last selected object's x and z, 0.018 above this object's
			// y, with a random spin, and is parented so it follows this object.
			UnityEngine.Object.Instantiate(banDian, new Vector3(gmeLastSelected.transform.position.x, this.gameObject.transform.position.y + 0.018f, gmeLastSelected.transform.position.z), Quaternion.Euler(-90f, 0f, UnityEngine.Random.Range(0, 360))).transform.SetParent(labObj.gmeObj.transform);
			I2 = labObj.chemContainer.yp_zhiliang[labObj.chemContainer.GetYPIndex("zhishi")];
		}
		if (base.gameObject.layer == LayerMask.NameToLayer("enable") && Lab3D.mouseState == MouseState.MouseDown)
		{
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
			}
			return;
		}
		// Outside a drag, the stored gravity and kinematic flags return and horizontal velocity is
		// cleared, so only falling or rising motion remains.
		if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
			labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
			labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
		}
	}

	public void UpdateTransFormForLink()
	{
		if (base.gameObject.layer == LayerMask.NameToLayer("enable") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			// Links of any other type make the body kinematic. A matching link copies the linked
			// object's z position only when this object is enabled or has exactly one link.
			if (linkedTo.linkType != "偻佦肔佦偻佦")
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				continue;
			}
			if ((labObj.gmeObj.layer == LayerMask.NameToLayer("enable") || labObj.linkedTos.Count == 1) && Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
			{
				GameObject gmeLinked = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLinked.transform.position.z);
			}
		}
	}
}
