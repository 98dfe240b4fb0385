/*
 * Registers a scene object as a lab object when it wakes, then keeps its physics and links in step
 * every frame. Awake records the starting transform, rigidbody settings, movement limits and a
 * one-entry menu, then adds the record to Lab3D.labObjs. Each Update either freezes the rigidbody
 * while the object is on a particular layer and the mouse is down, or restores the recorded
 * gravity and kinematic flags. It then refreshes link positions, follows linked objects, and
 * clamps position and velocity through Lab3D.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class _ShuiCao_S : MonoBehaviour
{
	private LabObject labObj = null;

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Awake()
	{
		// The post-increment gives each instance its own number: with the counter at 5 the name is
		// ShuiCao5 and the counter becomes 6, so the display name subtracts 1 to show the same 5.
		base.gameObject.name = "ShuiCao" + Lab3D.ObjNameNO++;
		labObj = new LabObject();
		labObj.gmeObj = base.gameObject;
		labObj.name = base.gameObject.name;
		labObj.showName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(54376) + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		labObj.prefabName = "ShuiCao";
		labObj.type = "";
		labObj.position0 = base.transform.position;
		labObj.eulerAngles0 = base.transform.eulerAngles;
		labObj.scale0 = base.transform.localScale;
		labObj.isCastShadows = true;
		labObj.isSeparateXZ = true;
		// These recorded rigidbody flags are what Update restores whenever the object is not being
		// held; without a rigidbody the record falls back to no gravity and a mass of 1.
		Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
		if (rigidbody != null)
		{
			labObj.isRigidbody = true;
			labObj.isUseGravity = rigidbody.useGravity;
			labObj.isKinematic = rigidbody.isKinematic;
			labObj.mass = rigidbody.mass;
		}
		else
		{
			labObj.isRigidbody = false;
			labObj.isUseGravity = false;
			labObj.isKinematic = false;
			labObj.mass = 1f;
		}
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// The position stays inside the desktop bounds, inset by 0.1 in x and 0.08 in z, while y
		// is held to the range between the desktop's minimum and maximum y.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.1f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.08f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.1f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.08f);
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
		// Only vertical velocity may vary, from -10 up to 0, so the object can fall but never rise
		// or slide sideways.
		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinVelocity = new Vector3(0f, -10f, 0f);
		labObj.limitMaxVelocity = new Vector3(0f, 0f, 0f);
		Lab3D.AddTCBoxA(labObj, "ShuiCao");
		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu();
		labObj.labMenu.menuPosition = new Vector3(30f, 30f, 0f);
		labObj.labMenu.iCount = 1;
		labObj.labMenu.strMenu = new string[1];
		labObj.labMenu.iMenuState = new int[1];
		labObj.labMenu.strMenu[0] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19370);
		labObj.labMenu.iMenuState[0] = 2;
		// The record is added only after every field is set, so other code never sees a half-built
		// entry.
		Lab3D.labObjs.Add(labObj);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Update()
	{
		// While the object is on this layer and the mouse is down, gravity is switched off and
		// velocity is zeroed so physics does not fight the drag.
		if (base.gameObject.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
		{
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
			}
		}
		else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
			labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
			// Horizontal velocity is dropped and only the vertical fall is kept.
			labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
		}
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		// Link data is refreshed again after the clamps so that stored positions match where the
		// object actually ended up.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkByPropertys()
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkToPropertys()
	{
		foreach (Lab3D.LinkToProperty item in labObj.linkToPropertys)
		{
			// Each outgoing link gets the current world position so that objects linked to this
			// one can follow it.
			item.position = labObj.gmeObj.transform.position;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateTransFormForLink()
	{
		if (base.gameObject.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			// Links whose type differs from this string make the object kinematic and snap it to
			// the linked position plus its offset. Links of that type copy only the linked
			// object's z, and only while the object is on the layer or has exactly one link.
			if (linkedTo.linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
			}
			else if (labObj.gmeObj.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) || labObj.linkedTos.Count == 1)
			{
				// Links whose guid no longer resolves to an object are skipped.
				if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null)
				{
					continue;
				}
				GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
			}
		}
	}
}
