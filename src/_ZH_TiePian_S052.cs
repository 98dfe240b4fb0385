/*
 * Registers its game object as a free-standing lab object with a chemistry container, then keeps
 * that object's scale, mass, parent container and physics state in step every frame. Awake builds
 * the LabObjectChem record and adds it to Lab3D.labObjs. Start reapplies the recorded transform
 * and loads the container with one reagent of 0.05. Update finds the enclosing container, rescales
 * by the remaining reagent, rebuilds mass, switches physics while the object is dragged, and runs
 * the link passes before and after Lab3D's position and velocity fixing.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using vJiGl01UUJfXfNWas3;

public class _ZH_TiePian_S052 : MonoBehaviour
{
	private Mesh mesh;

	public GameObject gmeMeiTiao;

	public GameObject gmeIn;

	public GameObject gmeCollider;

	private LabObjectChem labObj;

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Awake()
	{
		// The name takes the counter's value before the increment, so showName subtracts one to
		// reuse it: with ObjNameNO at 7 the name ends in 7, the counter becomes 8, and showName
		// uses 8 - 1 = 7.
		base.gameObject.name = DyyVDbaRvM1YfIq9il.KX0HrYNeb(104520) + Lab3D.ObjNameNO++;
		labObj = new LabObjectChem();
		labObj.gmeObj = base.gameObject;
		labObj.name = base.gameObject.name;
		labObj.showName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(103998) + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		labObj.prefabName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(47480);
		labObj.isFreeObject = true;
		// Start reapplies this transform snapshot, so any transform change made between Awake and
		// Start is overwritten.
		labObj.position0 = base.transform.position;
		labObj.eulerAngles0 = base.transform.eulerAngles;
		labObj.scale0 = base.transform.localScale;
		labObj.isCastShadows = true;
		// The rigidbody flags are recorded so that Update can restore them after a drag. Without a
		// rigidbody, gravity stays off and mass defaults to 1.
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
		// Position is bounded by the desktop box, with the lower Y bound raised 0.005 above the
		// desktop. The zero offsets leave X and Z unchanged.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0f, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0f);
		// All three rotation axes are fixed at the current local euler angles.
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinEulerAngles = base.transform.localEulerAngles;

		// This is the first attachment point. Its zero position is only an initial value, because
		// UpdateLinkToPropertys overwrites it every frame. rangeMin is 0.03, 0.0011 and 0 per
		// axis.
		Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = DyyVDbaRvM1YfIq9il.KX0HrYNeb(19648);
		linkToProperty.linkNameSW = DyyVDbaRvM1YfIq9il.KX0HrYNeb(63338);
		linkToProperty.position = new Vector3(0f, 0f, 0f);
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.x = 0.03f;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0.0011f;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.z = 0f;
		labObj.linkToPropertys.Add(linkToProperty);

		// The second attachment point uses the same name key that AddTCBoxA receives below, with
		// only a Y value of 0.003.
		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = DyyVDbaRvM1YfIq9il.KX0HrYNeb(104394);
		linkToProperty.linkNameSW = DyyVDbaRvM1YfIq9il.KX0HrYNeb(104546);
		linkToProperty.position = new Vector3(0f, 0f, 0f);
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.x = 0f;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0.003f;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.z = 0f;
		labObj.linkToPropertys.Add(linkToProperty);

		Lab3D.AddTCBoxA(labObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(104546));
		labObj.isMenuEnable = false;
		labObj.labMenu = new LabMenu();
		labObj.labMenu.menuPosition = new Vector3(30f, 30f, 0f);
		// iCount and both array lengths must agree at 3, and every entry's state is set to 2.
		labObj.labMenu.iCount = 3;
		labObj.labMenu.strMenu = new string[3];
		labObj.labMenu.iMenuState = new int[3];
		labObj.labMenu.isShowing = false;
		labObj.labMenu.strMenu[0] = DyyVDbaRvM1YfIq9il.KX0HrYNeb(32478);
		labObj.labMenu.iMenuState[0] = 2;
		labObj.labMenu.strMenu[1] = DyyVDbaRvM1YfIq9il.KX0HrYNeb(32584);
		labObj.labMenu.iMenuState[1] = 2;
		labObj.labMenu.strMenu[2] = DyyVDbaRvM1YfIq9il.KX0HrYNeb(19370);
		labObj.labMenu.iMenuState[2] = 2;
		labObj.settingDialogName = "";
		labObj.chemContainer.isShowWDAndQY = false;
		// The record is added to the shared list only after all of its fields are filled.
		Lab3D.labObjs.Add(labObj);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Start()
	{
		labObj.gmeObj.transform.position = labObj.position0;
		// Resetting to identity before Rotate applies the stored euler angles absolutely instead
		// of adding them to the prefab's rotation.
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}
		labObj.chemContainer.isMiFeng = true;
		labObj.chemContainer.fMaxV = 1f;
		labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
		// Clearing first leaves this reagent as the only entry. Its index is looked up by the same
		// key so that iType is set on it. The 0.01 mass lasts only until Update rebuilds mass.
		labObj.chemContainer.ClearYP();
		labObj.mass = 0.01f;
		labObj.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(47924), 0.05f);
		labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(47924))] = 1;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Update()
	{
		LabObjectChem labObjectChem = null;
		string parentName = labObj.parentName;
		float offset = 0f;
		// A positive offset means the object sits above the parent's liquid, and zero or less
		// means it is inside.
		labObjectChem = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, base.gameObject.transform.position, out offset);
		if (labObjectChem != null)
		{
			labObj.parentName = labObjectChem.name;
			labObj.chemContainer.parentLabObj = labObjectChem;
			labObjectChem.chemContainer.sonLabObj = labObj;
			if (offset > 0f)
			{
				labObj.chemContainer.isInParentLiquid = false;
			}
			else
			{
				labObj.chemContainer.isInParentLiquid = true;
			}
		}
		else
		{
			labObj.parentName = "";
			labObj.chemContainer.parentLabObj = null;
			labObj.chemContainer.isInParentLiquid = false;
			labObjectChem = null;
		}
		// parentName was captured before the lookup, so gaining, losing or changing a parent all
		// flag the reactions for recomputing.
		if (parentName != labObj.parentName)
		{
			labObj.chemContainer.isAutoFanYingNeedUpdate = true;
		}

		// The scale factor is the remaining amount over the starting 0.05: 0.025 gives a Y scale
		// of 0.5. The collider gets the same scale so that physics matches the visuals.
		float amount = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(47924))];
		base.gameObject.transform.localScale = new Vector3(1f, amount / 0.05f, 1f);
		gmeCollider.transform.localScale = new Vector3(1f, amount / 0.05f, 1f);

		// Mass is rebuilt from scratch each frame. It starts from the rigidbody mass, or 0 without
		// one, and each reagent whose wutai matches adds yp_zhiliang × 0.001 (2 adds 0.002) and is
		// also set to iType 1.
		labObj.mass = 0f;
		Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
		if (rigidbody != null)
		{
			labObj.mass = rigidbody.mass;
		}
		for (int i = 0; i < labObj.chemContainer.yp.Count; i++)
		{
			if (labObj.chemContainer.yp[i].wutai == DyyVDbaRvM1YfIq9il.KX0HrYNeb(26180))
			{
				labObj.chemContainer.iType[i] = 1;
				labObj.mass += labObj.chemContainer.yp_zhiliang[i] * 0.001f;
			}
		}
		foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
		{
			LabObject labObject = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
			// A linked object adds its mass unless the mouse is down and that object is on the
			// named layer.
			if (Lab3D.mouseState != MouseState.MouseDown || labObject.gmeObj.layer != LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
			{
				labObj.mass += labObject.mass;
			}
		}

		// While this object is on that layer and the mouse is down, its body is held still.
		// Otherwise the saved flags are restored and only vertical velocity is kept, which drops
		// the horizontal drift left by the drag.
		if (base.gameObject.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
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
			labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
		}

		// The link passes run again after FixPosition and FixVelocity, so the attachment points
		// and linked placement match the corrected position at the end of the frame.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		UpdateTransFormForLink();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void LateUpdate()
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkByPropertys()
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkToPropertys()
	{
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
		{
			// Every attachment point follows the object's world position; its own offsets are not
			// added.
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateTransFormForLink()
	{
		// During a drag, links are not applied, so the drag alone controls the object.
		if (base.gameObject.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			if (linkedTo.linkType == DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
			{
				// This link type copies only the linked object's Z, and only while on the drag
				// layer or when this is the sole link.
				if (labObj.gmeObj.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) || labObj.linkedTos.Count == 1)
				{
					GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
					labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
				}
			}
			else
			{
				// Other link types make the body kinematic and place it at the linker's point plus
				// the relative offset. Links of the first attachment's type also fix the rotation
				// to 90, 0, 90.
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
				if (linkedTo.linkType == DyyVDbaRvM1YfIq9il.KX0HrYNeb(19648))
				{
					labObj.gmeObj.transform.localEulerAngles = new Vector3(90f, 0f, 90f);
				}
			}
		}
	}
}
