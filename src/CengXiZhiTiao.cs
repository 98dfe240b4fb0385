/*
 * Registers this object with Lab3D as a lab object that is held inside the desktop bounds, with Y
 * rotation fixed and one strong link-to property, then runs it every frame. Update sets which
 * links are enabled from the rotation limits, syncs link positions to the transform, recomputes
 * what the object is linked to, moves it onto its links, and clamps position and velocity.
 * LateUpdate flattens z to 0 while unlinked. The trigger handlers play the child particle system
 * while the object stays in the "beyca1sf" collider.
 */
using UnityEngine;

public class CengXiZhiTiao : MonoBehaviour
{
	/// <summary>
	/// Shared record that Lab3D reads for limits, links and lookups; every method here works
	/// through it.
	/// </summary>
	private LabObjectChem labObj;

	/// <summary>
	/// When true, Update locks X rotation once the object is on the ModeRotating layer.
	/// </summary>
	public bool canStand;

	/// <summary>
	/// Gates only starting playback in OnTriggerStay; OnTriggerExit stops playback regardless.
	/// </summary>
	public bool canPlayPS;

	/// <summary>
	/// Seconds of contact summed over every stay; playback is allowed while this is under 30.
	/// </summary>
	private float timer;

	private ParticleSystem psNH4Cl;

	private void Awake()
	{
		psNH4Cl = Lab3D.GetChildGameObjectByName(base.gameObject, "degyxcl2q").GetComponent<ParticleSystem>();
		labObj = new LabObjectChem();
		labObj.gmeObj = base.gameObject;
		labObj.name = base.gameObject.name;
		labObj.parentName = "";
		labObj.chemContainer.labObj = labObj;
		labObj.prefabName = "";
		labObj.type = "XOSYYlwcb2M=";
		labObj.position0 = base.transform.position;
		labObj.eulerAngles0 = base.transform.eulerAngles;
		labObj.scale0 = base.transform.localScale;
		labObj.isCastShadows = true;
		labObj.isRigidbody = false;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		labObj.mass = 0.001f;
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// Positions are inset 0.005 from the desktop's x and z edges; y may go down to the desktop
		// minimum.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y + 0f, Lab3D.labScene.desktopMin.z + 0.005f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f, Lab3D.labScene.desktopMax.y - 0f, Lab3D.labScene.desktopMax.z - 0.005f);
		labObj.limitEXType = ConstLimit.LIMIT_NONE;
		// X and Z rotation start unrestricted, and Update may later switch X to fixed.
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles = new Vector3(0f, 0f, 90f);
		Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
		// Update and UpdateTransFormForLink compare against this link type, so links of this type
		// are treated specially.
		linkToProperty.linkType = "XOSYXNLiSN4=";
		linkToProperty.linkNameSW = "XOSYys4ry60=";
		linkToProperty.isStrong = true;
		linkToProperty.position = new Vector3(0f, 0f, 0f);
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.x = 0f;
		linkToProperty.rangeMin.y = -0.12f;
		linkToProperty._rangeMin.x = -0.005f;
		linkToProperty._rangeMax.x = 0.005f;
		linkToProperty._rangeMin.y = -0.12f;
		linkToProperty._rangeMax.y = 0f;
		linkToProperty.rangeMin.z = 0f;
		labObj.linkToPropertys.Add(linkToProperty);
		// Registering makes the object visible to Lab3D.UpdateLinkTos and FindLabObjectByGuid.
		Lab3D.labObjs.Add(labObj);
	}

	private void Start()
	{
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		// Runs one full Update pass so link state is already consistent before the first frame.
		Update();
	}

	private void LateUpdate()
	{
		// Unlinked objects are pinned to z = 0; for example, (0.3, 0.1, 0.04) becomes (0.3, 0.1,
		// 0).
		if (labObj.linkedTos.Count <= 0)
		{
			base.transform.position = new Vector3(base.transform.position.x, base.transform.position.y, 0f);
		}
	}

	private void Update()
	{
		// One-way switch, because nothing in this class sets X back to LIMIT_NONE.
		if (canStand && labObj.limitEXType == ConstLimit.LIMIT_NONE && base.gameObject.layer == LayerMask.NameToLayer("ModeRotating"))
		{
			labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		}
		if (labObj.limitEXType == ConstLimit.LIMIT_FIXED)
		{
			if (labObj.limitEZType == ConstLimit.LIMIT_NONE)
			{
				// With X fixed, the floor rises 0.02 above the desktop when Z is free, but only
				// 0.005 when Z is fixed.
				labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y + 0.02f, Lab3D.labScene.desktopMin.z + 0.005f);
			}
			else
			{
				labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0.005f);
			}
		}
		// Links of the registered type stay enabled; all other links turn off while X is free or Z
		// is fixed.
		if (labObj.limitEXType == ConstLimit.LIMIT_NONE || labObj.limitEZType == ConstLimit.LIMIT_FIXED)
		{
			foreach (Lab3D.LinkByProperty linkByPropert in labObj.linkByPropertys)
			{
				linkByPropert.isEnable = false;
			}
			foreach (Lab3D.LinkToProperty linkToPropert in labObj.linkToPropertys)
			{
				if (linkToPropert.linkType != "XOSYXNLiSN4=")
				{
					linkToPropert.isEnable = false;
				}
			}
		}
		else
		{
			foreach (Lab3D.LinkByProperty linkByPropert2 in labObj.linkByPropertys)
			{
				linkByPropert2.isEnable = true;
			}
			foreach (Lab3D.LinkToProperty linkToPropert2 in labObj.linkToPropertys)
			{
				linkToPropert2.isEnable = true;
			}
		}
		// Link positions are synced before and after the move, because UpdateTransFormForLink and
		// FixPosition can move the transform.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}

	private void OnTriggerStay(Collider other)
	{
		if (other.name == "beyca1sf" && canPlayPS)
		{
			timer += Time.deltaTime;
			// At 60 fps, deltaTime is about 0.0167, so playback stops after about 1800 frames of
			// contact.
			if (timer < 30f)
			{
				if (!psNH4Cl.isPlaying)
				{
					psNH4Cl.Play();
				}
			}
			else if (psNH4Cl.isPlaying)
			{
				psNH4Cl.Stop();
			}
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.name == "beyca1sf" && psNH4Cl.isPlaying)
		{
			psNH4Cl.Stop();
		}
	}

	public void UpdateLinkByPropertys()
	{
	}

	public void UpdateLinkToPropertys()
	{
		foreach (Lab3D.LinkToProperty linkToPropert in labObj.linkToPropertys)
		{
			// Every link-to property follows the object's current world position.
			linkToPropert.position = labObj.gmeObj.transform.position;
		}
	}

	public void UpdateTransFormForLink()
	{
		// While the object is dragged in rotating mode, it is not snapped, so the mouse keeps
		// control.
		if (base.gameObject.layer == LayerMask.NameToLayer("ModeRotating") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			if (linkedTo.linkType == "XOSYXNLiSN4=")
			{
				// For the registered link type, only z is copied from the partner, and only when
				// rotating or when this is the only link.
				if ((labObj.gmeObj.layer == LayerMask.NameToLayer("ModeRotating") || labObj.linkedTos.Count == 1) && Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
				{
					GameObject gmeObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
					labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObj.transform.position.z);
				}
				continue;
			}
			// Other links make the body kinematic and place it at the partner's link position plus
			// the stored offset.
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
			labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
		}
	}
}
