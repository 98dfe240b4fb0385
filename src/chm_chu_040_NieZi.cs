/*
 * Makes its GameObject a lab object that can pick up and drop a solid lump between containers.
 * Awake registers a LabObjectChem with desktop position limits. Each Update adjusts the lower
 * height limit for the current tilt, refreshes the holding flag from the children, follows linked
 * objects and clamps position. OnTriggerStay copies a solid lump from a container whose collider
 * name starts with chm_chu_040_NieZi_yp, takes 0.005 of its "YP" amount and spreads the left and
 * right children. OnTriggerEnter then releases that lump into another collider's container, adding
 * 0.015 "YP".
 */
using System;
using UnityEngine;

public class chm_chu_040_NieZi : MonoBehaviour
{
	
	private GameObject gmeObjMain;
	
	private LabObjectChem labObj;

	
	private GameObject gmeBody;

	
	private GameObject gmeYPKL;

	
	private GameObject gmeNZyp;

	
	private GameObject gmeLeft;

	
	private GameObject gmeRight;

	
	/// <summary>
	/// True while a lump is held; set by OnTriggerStay, refreshed every Update, and blocks any new
	/// pickup.
	/// </summary>
	private bool NieZiHaveSolid;

	
	/// <summary>
	/// Registration happens in Awake, so Lab3D.labObjs lists this object before any Start runs;
	/// each instance gets a unique name from the shared counter.
	/// </summary>
	private void Awake()
	{
		this.gmeObjMain = base.gameObject;
		this.gmeObjMain.name = "chm_chu_040_NieZi_instance" + Lab3D.ObjNameNO++;
		this.labObj = new LabObjectChem();
		this.labObj.gmeObj = this.gmeObjMain;
		this.labObj.name = this.gmeObjMain.name;
		this.labObj.type = "chm_chu_040_NieZi";
		this.labObj.prefabName = "";
		this.labObj.position0 = base.transform.position;
		this.labObj.eulerAngles0 = base.transform.eulerAngles;
		this.labObj.scale0 = base.transform.localScale;
		this.labObj.mass = 0f;
		this.labObj.isRigidbody = false;
		this.labObj.isUseGravity = false;
		this.labObj.isKinematic = false;
		this.labObj.isCastShadows = true;
		// The floor sits 0.006 above the desktop minimum; Update raises it to 0.056 while the
		// object is rotated.
		this.labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y + 0.006f, Lab3D.labScene.desktopMin.z);
		this.labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z);
		this.labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		this.labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		this.labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		this.labObj.parentName = "";
		Lab3D.AddTCBoxA(this.labObj, "chm_chu_040_NieZi");
		Lab3D.labObjs.Add(this.labObj);
	}

	
	/// <summary>
	/// Children are looked up here, after Awake, by name prefix. Update is called once so position
	/// and links are settled before the first frame.
	/// </summary>
	private void Start()
	{
		this.gmeNZyp = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "chm_chu_040_NieZi_zp");
		this.gmeLeft = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "chm_chu_040_NieZi_left");
		this.gmeRight = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "chm_chu_040_NieZi_right");
		if (this.labObj.isRigidbody)
		{
			this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = this.labObj.isUseGravity;
			this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = this.labObj.isKinematic;
		}
		Lab3D.FixPosition(this.labObj);
		Lab3D.FixVelocity(this.labObj);
		this.UpdateLinkByPropertys();
		this.UpdateLinkToPropertys();
		this.Update();
	}

	
	private void Update()
	{
		// Counts as rotated when z is within 1 degree of 270, e.g. 269.5 gives 0.5 < 1. The higher
		// floor is only applied while y is below 0.056; above that the previous limit is kept.
		if (Mathf.Abs(base.transform.localEulerAngles.z - 270f) < 1f)
		{
			if (base.transform.position.y < 0.056f)
			{
				this.labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y + 0.056f, Lab3D.labScene.desktopMin.z);
			}
		}
		else
		{
			this.labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y + 0.006f, Lab3D.labScene.desktopMin.z);
		}
		// A held lump is a fourth child, so with three or fewer children the flag is cleared
		// without a lookup.
		if (base.gameObject.transform.childCount > 3)
		{
			if (Lab3D.GetChildGameObjectStartsWith(this.gmeObjMain, "chm_chu_040_NieZi_YPKL") != null)
			{
				this.NieZiHaveSolid = true;
			}
			else
			{
				this.gmeYPKL = Lab3D.GetChildGameObjectStartsWith(this.gmeObjMain, "chm_chu_040_NieZi_YPKL");
				this.NieZiHaveSolid = false;
			}
		}
		else
		{
			this.NieZiHaveSolid = false;
		}
		// Link properties are refreshed before and after moving and clamping, so linked objects
		// read the final position of this frame.
		this.UpdateLinkByPropertys();
		this.UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(this.labObj);
		this.UpdateTransFormForLink();
		Lab3D.FixPosition(this.labObj);
		Lab3D.FixVelocity(this.labObj);
		this.UpdateLinkByPropertys();
		this.UpdateLinkToPropertys();
	}

	
	public void UpdateLinkByPropertys()
	{
	}

	
	public void UpdateLinkToPropertys()
	{
		// Every outgoing link reports the current world position of this object.
		foreach (Lab3D.LinkToProperty linkToProperty in this.labObj.linkToPropertys)
		{
			linkToProperty.position = this.labObj.gmeObj.transform.position;
		}
	}

	
	public void UpdateTransFormForLink()
	{
		// While the user drags the selected object, links do not move it.
		if (this.gmeObjMain.layer == LayerMask.NameToLayer("Selected") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in this.labObj.linkedTos)
		{
			// Non-"InHold" links snap the object to the linked position plus the stored offset; if
			// several exist, the last one wins.
			if (linkedTo.linkType != "InHold")
			{
				Transform gmeObjTransform = this.labObj.gmeObj.transform;
				Vector3 position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
				this.labObj.gmeObj.transform.position = position;
				gmeObjTransform.position = position;
			}
			else if (this.labObj.gmeObj.layer == LayerMask.NameToLayer("Selected") || this.labObj.linkedTos.Count == 1)
			{
				GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				this.labObj.gmeObj.transform.position = new Vector3(this.labObj.gmeObj.transform.position.x, this.labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
			}
		}
	}

	
	private void OnTriggerEnter(Collider other)
	{
		// Entering a matching container that holds a solid and is not linked by anything rotates
		// the object to z = 270, the pose OnTriggerStay needs for pickup.
		if (other.name.StartsWith("chm_chu_040_NieZi_yp") && !this.NieZiHaveSolid)
		{
			LabObjectChem labObjectChem = Lab3D.FindLabObjectByName(other.name) as LabObjectChem;
			if (this.HaveGTSolide(labObjectChem) && labObjectChem.linkedBys.Count == 0)
			{
				base.transform.localEulerAngles = new Vector3(base.transform.localEulerAngles.x, base.transform.localEulerAngles.y, 270f);
			}
		}
		// Releasing unparents the lump, closes both tips to 0 degrees, adds 0.015 "YP" to the
		// touched object's container if it is a LabObjectChem, and then destroys the copy.
		if (other.name.StartsWith("chm_chu_040_NieZi_left") && this.NieZiHaveSolid && this.gmeYPKL != null)
		{
			this.gmeYPKL.transform.parent = null;
			this.gmeLeft.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			this.gmeRight.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			this.gmeYPKL.GetComponent<Rigidbody>().isKinematic = false;
			this.gmeYPKL.GetComponent<Rigidbody>().useGravity = false;
			LabObjectChem labObjectChem2 = Lab3D.FindLabObjectByName(other.name) as LabObjectChem;
			if (labObjectChem2 != null)
			{
				labObjectChem2.chemContainer.AddYP("YP", 0.015f);
			}
			UnityEngine.Object.Destroy(this.gmeYPKL);
			this.gmeYPKL = null;
		}
		if (other.name.StartsWith("chm_chu_040_NieZi_right") && this.NieZiHaveSolid && this.gmeYPKL != null)
		{
			this.gmeYPKL.transform.parent = null;
			this.gmeLeft.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			this.gmeRight.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			this.gmeYPKL.GetComponent<Rigidbody>().isKinematic = false;
			this.gmeYPKL.GetComponent<Rigidbody>().useGravity = false;
			LabObjectChem labObjectChem3 = Lab3D.FindLabObjectByName(other.name) as LabObjectChem;
			if (labObjectChem3 != null)
			{
				labObjectChem3.chemContainer.AddYP("YP", 0.015f);
			}
			UnityEngine.Object.Destroy(this.gmeYPKL);
			this.gmeYPKL = null;
		}
	}

	
	private void OnTriggerStay(Collider other)
	{
		if (!other.name.StartsWith("chm_chu_040_NieZi_yp") || this.NieZiHaveSolid)
		{
			return;
		}
		LabObjectChem labObjectChem = Lab3D.FindLabObjectByName(other.name) as LabObjectChem;
		// A pickup needs a solid in the container and no lump already held.
		if (!this.HaveGTSolide(labObjectChem) || this.gmeYPKL != null)
		{
			return;
		}
		// The pickup point must be within 0.01 of the other collider while the object is rotated
		// to about 270 degrees.
		if (Mathf.Abs(base.transform.localEulerAngles.z - 270f) < 1f && Vector3.Distance(this.gmeNZyp.transform.position, other.transform.position) < 0.01f)
		{
			this.NieZiHaveSolid = true;
			GameObject childGameObjectStartsWith = Lab3D.GetChildGameObjectStartsWith(other.transform.gameObject, "chm_chu_040_NieZi_YPKL");
			if (childGameObjectStartsWith != null)
			{
				// A copy of the container's lump is parented to this object at the pickup point
				// and rescaled. The container keeps its own lump.
				this.gmeYPKL = UnityEngine.Object.Instantiate<GameObject>(childGameObjectStartsWith, this.gmeNZyp.transform.position, new Quaternion(0f, 0f, 0f, 0f));
				this.gmeYPKL.transform.name = "chm_chu_040_NieZi_YPKL";
				this.gmeYPKL.transform.parent = base.transform;
				this.gmeYPKL.transform.localScale = new Vector3(0.0005f, 0.001f, 0.0003f);
				// Each "YP" entry loses 0.005 mol, and the container is recomputed after each
				// change.
				for (int i = 0; i < labObjectChem.chemContainer.yp.Count; i++)
				{
					if (labObjectChem.chemContainer.yp[i].symbol == "YP")
					{
						labObjectChem.chemContainer.yp_mol[i] -= 0.005f;
						LabRongQi.UpdateChemContainer(labObjectChem.chemContainer, 0f);
					}
				}
				this.gmeYPKL.GetComponent<chm_chu_040_YPKL>().enabled = true;
				// The tips open to +1.5 and -1.5 degrees while a lump is held.
				this.gmeLeft.transform.localEulerAngles = new Vector3(0f, 0f, 1.5f);
				this.gmeRight.transform.localEulerAngles = new Vector3(0f, 0f, -1.5f);
			}
		}
	}

	
	private void OnTriggerExit(Collider other)
	{
	}

	
	/// <summary>
	/// Returns true if any entry in the container's yp list has state "Solid"; an empty list gives
	/// false.
	/// </summary>
	private bool HaveGTSolide(LabObjectChem labobj)
	{
		bool result = false;
		int i = 0;
		while (i < labobj.chemContainer.yp.Count)
		{
			if (labobj.chemContainer.yp[i].wutai == "Solid")
			{
				result = true;
			}
			i++;
		}
		return result;
	}
}
