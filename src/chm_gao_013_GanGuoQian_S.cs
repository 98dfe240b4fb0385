/*
 * Registers this object as a lab item and keeps it constrained each frame. Awake builds the
 * LabObject, adds it to Lab3D.labObjs and sets its position limits, velocity locks and a one-entry
 * menu, so Awake must run before Start and Update use labObj. Start applies the stored transform
 * and Rigidbody flags, then runs one Update at once. Each Update handles dragging state, an
 * optional snap onto a nearby named collider, links to other lab objects, and clamping through
 * Lab3D.
 */
using DG.Tweening;
using UnityEngine;
using Strings = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il;

public class chm_gao_013_GanGuoQian_S : MonoBehaviour
{
	private LabObject labObj;

	[HideInInspector]
	public bool isHaveLvBo;

	private void Awake()
	{
		// The counter is post-incremented, so showName's ObjNameNO - 1 repeats the suffix used
		// here: counter 5 gives suffix 5 to both, leaving 6.
		base.gameObject.name = Strings.KX0HrYNeb(35386) + Lab3D.ObjNameNO++;
		labObj = new LabObject();
		labObj.gmeObj = base.gameObject;
		labObj.name = base.gameObject.name;
		labObj.showName = Strings.KX0HrYNeb(35412) + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		labObj.prefabName = Strings.KX0HrYNeb(35422);
		labObj.position0 = base.transform.position;
		labObj.eulerAngles0 = base.transform.eulerAngles;
		labObj.scale0 = base.transform.localScale;
		labObj.isCastShadows = true;
		labObj.isRigidbody = false;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// Keeps the object 0.08 inside the desktop edges on X and 0.04 on Z, with Y no lower than
		// the desktop.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.04f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.08f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.04f);
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_NONE;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinVelocity = Vector3.zero;
		Lab3D.AddTCBoxA(labObj, Strings.KX0HrYNeb(35498));
		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu();
		labObj.labMenu.menuPosition = new Vector3(30f, 30f, 0f);
		labObj.labMenu.iCount = 1;
		labObj.labMenu.strMenu = new string[1];
		labObj.labMenu.iMenuState = new int[1];
		labObj.labMenu.strMenu[0] = Strings.KX0HrYNeb(19370);
		// The single menu entry starts hidden.
		labObj.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
		labObj.settingDialogName = "";
		Lab3D.labObjs.Add(labObj);
	}

	private void Start()
	{
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Update();
	}

	private void Update()
	{
		// Y rotation stays free until the first mouse-down while on the named layer, then is
		// locked for good with local angles reset to zero.
		if (labObj.limitEYType == ConstLimit.LIMIT_NONE && base.gameObject.layer == LayerMask.NameToLayer(Strings.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
		{
			labObj.limitEYType = ConstLimit.LIMIT_FIXED;
			labObj.gmeObj.transform.localEulerAngles = Vector3.zero;
		}
		if (isHaveLvBo)
		{
			// The Y floor is recomputed every frame, so clearing isHaveLvBo lowers it back to the
			// desktop.
			labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y + 0.1f, Lab3D.labScene.desktopMin.z + 0.04f);
		}
		else
		{
			labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.04f);
		}
		if (isHaveLvBo && base.gameObject.layer == LayerMask.NameToLayer(Strings.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.None)
		{
			Collider[] colliders = Physics.OverlapSphere(base.transform.position, 0.15f);
			for (int i = 0; i < colliders.Length; i++)
			{
				Collider collider = colliders[i];
				// After release, a collider with the given name within 0.15 pulls the object to
				// 0.02 left of and 0.12 above it over 0.5 seconds; the IsTweening check stops a
				// tween restarting mid-move.
				if (collider.name == Strings.KX0HrYNeb(38162) && !DOTween.IsTweening(base.transform))
				{
					base.transform.DOMove(collider.transform.position + new Vector3(-0.02f, 0.12f, 0f), 0.5f);
				}
			}
		}
		if (base.gameObject.layer == LayerMask.NameToLayer(Strings.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
		{
			// While dragged, physics is suspended and velocity zeroed so the body does not fight
			// the mouse.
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
			// Otherwise the stored flags return and only vertical velocity survives, so it can
			// fall but not slide.
			labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
		}
		// Link properties refresh, links and their transforms apply, clamping runs, then
		// properties refresh again so linked objects read the clamped position.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}

	public void UpdateLinkByPropertys()
	{
	}

	public void UpdateLinkToPropertys()
	{
		// Publishes the current position to every outgoing link.
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
		{
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}

	public void UpdateTransFormForLink()
	{
		if (base.gameObject.layer == LayerMask.NameToLayer(Strings.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
		{
			// Links are ignored during a drag, so the mouse takes priority.
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			// Links of other types make the body kinematic and follow the link's position plus its
			// offset; this type only copies the linked object's Z, when on the layer or with a
			// single link.
			if (linkedTo.linkType != Strings.KX0HrYNeb(2940))
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
			}
			else if (labObj.gmeObj.layer == LayerMask.NameToLayer(Strings.KX0HrYNeb(2812)) || labObj.linkedTos.Count == 1)
			{
				GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
			}
		}
	}
}
