/*
 * Turns a small lab object into a registered, menu-enabled item held to the desktop bounds, seeds
 * its container with one substance, and tints its material each frame. Awake builds and registers
 * the LabObjectChem, and Start depends on that record existing before it fills the container.
 * Update docks the object into a matching container, moves the material colour toward one of two
 * target colours depending on container contents, switches the collider, and then applies
 * link-based positioning.
 */
using System;
using UnityEngine;

public class ZhiHua_S : MonoBehaviour
{
	private void Awake()
	{
		this.gmeMain = base.gameObject;
		this.gmeBody = Lab3D.GetChildGameObjectByName(this.gmeMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(103254));
		// ObjNameNO is post-incremented, so showName subtracts one to reuse the same number; with
		// ObjNameNO at 5, both names end in 5 and the counter becomes 6.
		base.gameObject.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(30522) + Lab3D.ObjNameNO++;
		this.labObj = new LabObjectChem();
		this.labObj.gmeObj = base.gameObject;
		this.labObj.name = base.gameObject.name;
		this.labObj.showName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(30522) + (Lab3D.ObjNameNO - 1);
		this.labObj.parentName = "";
		this.labObj.position0 = base.transform.position;
		this.labObj.eulerAngles0 = base.transform.eulerAngles;
		this.labObj.scale0 = base.transform.localScale;
		this.labObj.isCastShadows = true;
		this.labObj.isRigidbody = false;
		this.labObj.isUseGravity = false;
		this.labObj.isKinematic = false;
		this.labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		this.labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		this.labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// Position is kept within the desktop interval, while the Euler limits below fix rotation
		// at zero.
		this.labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0f);
		this.labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0f);
		this.labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitEZType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
		Lab3D.AddTCBoxA(this.labObj, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(30522));
		this.labObj.isMenuEnable = true;
		this.labObj.labMenu = new LabMenu();
		this.labObj.labMenu.menuPosition = new Vector3(35f, 0f, 0f);
		this.labObj.labMenu.iCount = 2;
		this.labObj.labMenu.strMenu = new string[2];
		this.labObj.labMenu.strMenu[0] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32478);
		this.labObj.labMenu.iMenuState = new int[2];
		this.labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
		// Registration comes last so other code only sees the record once it is fully set up.
		Lab3D.labObjs.Add(this.labObj);
	}

	private void Start()
	{
		this.labObj.chemContainer.isMiFeng = true;
		this.labObj.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73630), 0.1f);
		this.labObj.chemContainer.fMaxV = 1f;
		// The substance just added is looked up by name so its iType entry can be set to 1.
		this.labObj.chemContainer.iType[this.labObj.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73630))] = 1;
	}

	private void Update()
	{
		// Docking is only tried while the object has no parent, so once it is attached it is not
		// re-parented every frame.
		if (base.transform.parent == null)
		{
			float waterDistance;
			LabObjectChem labObjectChem = LabRongQi.WorldPositionInWitchRongQiByHRStep(this.labObj, base.transform.position, out waterDistance);
			if (labObjectChem != null && labObjectChem.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(63920)))
			{
				// Counted before SetParent, so this object is not included; with two same-prefix
				// children already present, localPosition.y becomes 0.006 × 3 = 0.018, stacking it
				// above them.
				float siblingCount = 0f;
				foreach (Transform child in labObjectChem.gmeObj.transform)
				{
					if (child.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(30522)))
					{
						siblingCount += 1f;
					}
				}
				base.transform.SetParent(labObjectChem.gmeObj.transform);
				base.transform.localEulerAngles = Vector3.zero;
				base.transform.localPosition = new Vector3(0f, 0.006f * (siblingCount + 1f), 0f);
			}
		}
		// The colour moves toward 193/9/66 while the first substance has a positive amount, and
		// back toward 79/3/66 otherwise.
		if (this.labObj.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698)) != -1)
		{
			if (this.labObj.chemContainer.yp_mol[this.labObj.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698))] > 0f)
			{
				// Without the second substance, the colour changes only inside a matching
				// container holding more than 0.005 of another substance, and at one twentieth of
				// the rate.
				if (this.labObj.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(92956)) == -1)
				{
					float waterDistance = 0f;
					LabObjectChem labObjectChem2 = LabRongQi.WorldPositionInWitchRongQiByHRStep(this.labObj, base.gameObject.transform.position, out waterDistance);
					if (labObjectChem2 != null && labObjectChem2.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(63920)) && labObjectChem2.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(74034)) != -1 && labObjectChem2.chemContainer.yp_mol[labObjectChem2.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(74034))] > 0.005f)
					{
						this.bIsInit = true;
						if (this.bIsInit)
						{
							this.tmpInitColor = this.matZhiHua.color;
							this.bIsInit = false;
						}
						// tmpInitColor equals the current colour here, so each channel moves by
						// its remaining gap × deltaTime × 0.05; a red of 79/255 at deltaTime 0.02
						// rises by about 0.00045.
						this.matZhiHua.color = new Color(this.matZhiHua.color.r + (193f - this.tmpInitColor.r * 255f) * Time.deltaTime * 0.05f / 255f, this.matZhiHua.color.g + (9f - this.tmpInitColor.g * 255f) * Time.deltaTime * 0.05f / 255f, this.matZhiHua.color.b + (66f - this.tmpInitColor.b * 255f) * Time.deltaTime * 0.05f / 255f);
					}
				}
				else if (this.matZhiHua.color.r < 0.75686276f)
				{
					this.bIsInit = true;
					if (this.bIsInit)
					{
						this.tmpInitColor = this.matZhiHua.color;
						this.bIsInit = false;
					}
					this.matZhiHua.color = new Color(this.matZhiHua.color.r + (193f - this.tmpInitColor.r * 255f) * Time.deltaTime / 255f, this.matZhiHua.color.g + (9f - this.tmpInitColor.g * 255f) * Time.deltaTime / 255f, this.matZhiHua.color.b + (66f - this.tmpInitColor.b * 255f) * Time.deltaTime / 255f);
				}
			}
			else if (this.matZhiHua.color.r > 0.30980393f)
			{
				this.matZhiHua.color = new Color(this.matZhiHua.color.r + (79f - this.matZhiHua.color.r * 255f) * Time.deltaTime * 0.05f * this.fColorSpeed / 255f, this.matZhiHua.color.g + (3f - this.matZhiHua.color.g * 255f) * Time.deltaTime * 0.05f * this.fColorSpeed / 255f, this.matZhiHua.color.b + (66f - this.matZhiHua.color.b * 255f) * Time.deltaTime * 0.05f * this.fColorSpeed / 255f);
			}
		}
		else if (this.matZhiHua.color.r > 0.30980393f)
		{
			this.matZhiHua.color = new Color(this.matZhiHua.color.r + (79f - this.matZhiHua.color.r * 255f) * Time.deltaTime * this.fColorSpeed / 255f, this.matZhiHua.color.g + (3f - this.matZhiHua.color.g * 255f) * Time.deltaTime * this.fColorSpeed / 255f, this.matZhiHua.color.b + (66f - this.matZhiHua.color.b * 255f) * Time.deltaTime * this.fColorSpeed / 255f);
		}
		// The collider is a trigger while the object hangs under a different root; when free, it
		// is solid and its rotation is reset to zero.
		if (Lab3D.GetRootGameObjectFormChild(base.gameObject, 1) != null && Lab3D.GetRootGameObjectFormChild(base.gameObject, 1) != base.gameObject)
		{
			base.gameObject.GetComponent<Collider>().isTrigger = true;
		}
		else
		{
			base.gameObject.GetComponent<Collider>().isTrigger = false;
			base.gameObject.transform.eulerAngles = Vector3.zero;
		}
		this.UpdateTransFormForLink();
	}

	public void UpdateTransFormForLink()
	{
		// Linked positioning is skipped while an object on this layer is being held with the
		// mouse.
		if (base.gameObject.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in this.labObj.linkedTos)
		{
			if (linkedTo.linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
			{
				// For other link types, the object becomes kinematic and snaps to the linked
				// property's position plus the stored offset.
				this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				Transform gmeObjTransform = this.labObj.gmeObj.transform;
				Vector3 position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
				this.labObj.gmeObj.transform.position = position;
				gmeObjTransform.position = position;
			}
			else if (this.labObj.gmeObj.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) || this.labObj.linkedTos.Count == 1)
			{
				// Here only z is copied from the linked object, keeping x and y; a guid that finds
				// no object leaves the position unchanged.
				if (Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
				{
					GameObject gmeLinked = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
					this.labObj.gmeObj.transform.position = new Vector3(this.labObj.gmeObj.transform.position.x, this.labObj.gmeObj.transform.position.y, gmeLinked.transform.position.z);
				}
			}
		}
	}

	/// <summary>
	/// The colour of this material is changed directly each frame.
	/// </summary>
	public Material matZhiHua;

	private GameObject gmeMain;

	private GameObject gmeBody;

	private LabObjectChem labObj;

	private Color tmpInitColor;

	/// <summary>
	/// Rate multiplier for the return toward 79/3/66 only.
	/// </summary>
	public float fColorSpeed;

	private bool bIsInit;
}
