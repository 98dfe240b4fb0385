/*
 * Registers its GameObject as a LabObject in the shared Lab3D.labObjs list during Awake. The
 * record holds its starting transform, rigidbody settings, five link-to descriptors and position
 * limits inset from the desktop bounds. Start applies the gravity and kinematic flags and calls
 * the Lab3D fix-up methods once. Each Update freezes the rigidbody while the object is on the
 * TransparentFX layer with the mouse down, and otherwise restores gravity. It then refreshes the
 * descriptor positions, lets Lab3D update links, moves the transform to match its linked objects
 * and repeats the fix-ups.
 */
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 1591

public class _JiuJingDengZhao_S : MonoBehaviour
{
	private void Awake()
	{
		this.gmeObjMain = base.gameObject;
		// labObj is built here, and Start and Update dereference it with no null check, so they
		// rely on Awake having run first.
		this.labObj = new LabObject();
		this.labObj.gmeObj = this.gmeObjMain;
		// Renames the scene object with a counter suffix so each cap gets its own name.
		this.gmeObjMain.name = "JiuJingDengZhao" + Lab3D.ObjNameNO++;
		this.labObj.name = this.gmeObjMain.name;
		this.labObj.type = "JiuJingDengZhao";
		this.labObj.parentName = "";
		this.labObj.prefabName = "";
		this.labObj.isCastShadows = true;
		this.labObj.position0 = base.transform.position;
		this.labObj.eulerAngles0 = base.transform.eulerAngles;
		this.labObj.scale0 = base.transform.localScale;
		this.labObj.isUseGravity = true;
		this.labObj.isKinematic = false;
		this.labObj.isRigidbody = true;
		// GetComponent returns null when there is no Rigidbody, so the prefab must carry one or
		// this line throws.
		this.labObj.mass = this.labObj.gmeObj.GetComponent<Rigidbody>().mass;
		Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "Prefab";
		linkToProperty.linkNameSW = "JiuJingDengZhao";
		linkToProperty.position = new Vector3(0f, 0f, 0f);
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.ryRevType = 1;
		linkToProperty.rangeMin.y = 0f;
		linkToProperty.ry = 0.01f;
		// The five descriptors differ mainly in linkType; only the TriggerExit one sets isStrong,
		// constrains x and z, and gives a separate _rangeMin/_rangeMax window on y.
		this.labObj.linkToPropertys.Add(linkToProperty);
		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "TriggerExit";
		linkToProperty.linkNameSW = "JiuJingDengZhao";
		linkToProperty.isStrong = true;
		linkToProperty.position = new Vector3(0f, 0f, 0f);
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.x = 0f;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.z = 0f;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = -0.048f;
		linkToProperty._rangeMin.y = -0.122999996f;
		linkToProperty._rangeMax.y = -0.038000003f;
		this.labObj.linkToPropertys.Add(linkToProperty);
		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "TriggerEnter";
		linkToProperty.linkNameSW = "JiuJingDengZhao";
		linkToProperty.position = new Vector3(0f, 0f, 0f);
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0f;
		this.labObj.linkToPropertys.Add(linkToProperty);
		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "LinkType4";
		linkToProperty.linkNameSW = "JiuJingDengZhao";
		linkToProperty.position = new Vector3(0f, 0f, 0f);
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0f;
		this.labObj.linkToPropertys.Add(linkToProperty);
		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "LinkType5";
		linkToProperty.linkNameSW = "JiuJingDengZhao";
		linkToProperty.position = new Vector3(0f, 0f, 0f);
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0f;
		this.labObj.linkToPropertys.Add(linkToProperty);
		// Rotation is held fixed on every axis, while position on each axis is clamped to the
		// interval set below.
		this.labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitEZType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		this.labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		this.labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		this.labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
		this.labObj.isSeparateXZ = true;
		// The box is inset 0.03 from the desktop edge on x and z; for example, desktopMin.x = -1
		// gives a minimum x of -0.97, while the maximum y sits 3 above desktopMax.y.
		this.labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.03f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.03f);
		this.labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.03f, Lab3D.labScene.desktopMax.y + 3f, Lab3D.labScene.desktopMax.z - 0.03f);
		// Registration comes last, so shared Lab3D code only sees the record once every field
		// above is set.
		Lab3D.AddTCBoxA(this.labObj, "JiuJingDengZhao");
		Lab3D.labObjs.Add(this.labObj);
	}

	private void Start()
	{
		// Awake always sets isRigidbody to true, so these flags are always applied here.
		if (this.labObj.isRigidbody)
		{
			this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = this.labObj.isUseGravity;
			this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = this.labObj.isKinematic;
		}
		Lab3D.FixPosition(this.labObj);
		Lab3D.FixVelocity(this.labObj);
		this.UpdateLinkByPropertys();
		this.UpdateLinkToPropertys();
	}

	private void LateUpdate()
	{
	}

	private void Update()
	{
		// Zeroing the velocity and sleeping the body keeps physics from moving the object while
		// this drag condition holds.
		if (this.gmeObjMain.layer == LayerMask.NameToLayer("TransparentFX") && Lab3D.mouseState == MouseState.MouseDown)
		{
			if (this.labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				this.labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				this.labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
			}
		}
		else if (this.labObj.gmeObj.GetComponent<Rigidbody>() != null)
		{
			// Only vertical velocity is kept each frame, so outside a drag the object can fall but
			// not slide in x or z.
			this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = this.labObj.isUseGravity;
			this.labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
			this.labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, this.labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
		}
		// Descriptor positions are refreshed before UpdateLinkTos reads them and again at the end,
		// so they match the transform after it is moved and fixed.
		this.UpdateLinkByPropertys();
		this.UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(this.labObj);
		this.UpdateTransFormForLink();
		Lab3D.FixPosition(this.labObj);
		Lab3D.FixVelocity(this.labObj);
		this.UpdateLinkByPropertys();
		this.UpdateLinkToPropertys();
	}

	/// <summary>
	/// The body is empty, so every call to this method in Start and Update has no effect.
	/// </summary>
	public void UpdateLinkByPropertys()
	{
	}

	public void UpdateLinkToPropertys()
	{
		using (List<Lab3D.LinkToProperty>.Enumerator linkToEnumerator = this.labObj.linkToPropertys.GetEnumerator())
		{
			while (linkToEnumerator.MoveNext())
			{
				Lab3D.LinkToProperty linkToProperty = linkToEnumerator.Current;
				linkToProperty.position = this.labObj.gmeObj.transform.position;
			}
		}
	}

	public void UpdateTransFormForLink()
	{
		// Under the same drag condition as Update, links do not reposition the object.
		if (this.gmeObjMain.layer == LayerMask.NameToLayer("TransparentFX") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		GameObject gmeLinked = null;
		foreach (Lab3D.LinkedTo linkedTo in this.labObj.linkedTos)
		{
			if (linkedTo.linkType != "Joint")
			{
				this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				// Example: a linked position of (1, 0.8, 2) with relativePosition (0, 0.05, 0)
				// places the object at (1, 0.85, 2); with several non-Joint links, the last one
				// processed sets the position.
				this.labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
			}
			else if (this.labObj.gmeObj.layer == LayerMask.NameToLayer("TransparentFX") || this.labObj.linkedTos.Count == 1)
			{
				// Joint links copy only the linked object's z, keeping x and y, and do so only
				// while on TransparentFX or when this is the sole link.
				if (Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
				{
					gmeLinked = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
					this.labObj.gmeObj.transform.position = new Vector3(this.labObj.gmeObj.transform.position.x, this.labObj.gmeObj.transform.position.y, gmeLinked.transform.position.z);
				}
			}
		}
	}

	private GameObject gmeObjMain;

	private LabObject labObj;
}
