/*
 * Registers a test-paper lab object in the shared Lab3D lists, keeps it inside the desk limits and
 * attached to its links each frame, and shifts its top surface texture while it stays in certain
 * triggers. Awake builds a LabObjectChem record from the current transform and limits, and Start
 * writes that record back to the transform. Update then adjusts the rigidbody for the layer and
 * mouse state, refreshes and follows links, clamps through Lab3D, and refreshes the links again.
 * OnTriggerStay changes nothing until canChangeColor is set by other code.
 */
using UnityEngine;
using vJiGl01UUJfXfNWas3;

public class KITestPaper_065 : MonoBehaviour
{
	private LabObjectChem labObj;

	public GameObject gmeSurfaceTop;

	public GameObject gmeSurfaceBottom;

	public GameObject gmeTestPaper;

	[HideInInspector]
	public bool canChangeColor;

	private Material dotMaterialTop;

	private Material dotMaterialBottom;

	private float oldMouseX;

	private float oldMouseY;

	private float tillingY;

	private void Awake()
	{
		dotMaterialTop = gmeSurfaceTop.GetComponent<MeshRenderer>().material;
		dotMaterialBottom = gmeSurfaceBottom.GetComponent<MeshRenderer>().material;
		// The counter is read before it is incremented, and showName uses ObjNameNO - 1, so both
		// names get the same number; with a counter of 4, both end in 4 and the counter becomes 5.
		base.gameObject.name = DyyVDbaRvM1YfIq9il.KX0HrYNeb(123214) + Lab3D.ObjNameNO++;
		labObj = new LabObjectChem();
		labObj.gmeObj = base.gameObject;
		labObj.name = base.gameObject.name;
		labObj.showName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(123242) + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		labObj.prefabName = "";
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
		// The x and z limits sit 0.005 inside the desktop bounds on each side, while the y limits
		// match the desktop bounds exactly.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.005f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.005f);
		labObj.limitEXType = ConstLimit.LIMIT_NONE;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		// Only the minimum Euler angles are set, with X at 90; Y uses the fixed limit type, and X
		// and Z start with no limit.
		labObj.limitMinEulerAngles = new Vector3(90f, 0f, 0f);
		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinVelocity = Vector3.zero;
		Lab3D.AddTCBoxA(labObj, "KITestPaper");
		labObj.isMenuEnable = false;
		Lab3D.labObjs.Add(labObj);
	}

	private void Start()
	{
		labObj.gmeObj.transform.position = labObj.position0;
		// The rotation is reset to identity before Rotate, so eulerAngles0 is applied as an
		// absolute rotation rather than added to the current one.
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
		// Calling Update here applies the limits and link positioning once before the first frame
		// update.
		Update();
	}

	private void Update()
	{
		// This runs only once: after it, limitEXType is no longer LIMIT_NONE, so the raised
		// minimum y (desktop plus 0.02) is set a single time.
		if (labObj.limitEXType == ConstLimit.LIMIT_NONE && base.gameObject.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
		{
			labObj.limitEXType = ConstLimit.LIMIT_FIXED;
			labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y + 0.02f, Lab3D.labScene.desktopMin.z + 0.005f);
		}
		// On the named layer with the mouse down, the body sleeps with zero velocity and gravity
		// off; otherwise the record's gravity and kinematic flags return and only the vertical
		// velocity is kept, which cancels horizontal drift every frame.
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
		// Link properties are refreshed before Lab3D propagates links and the transform follows
		// them; they are refreshed again after clamping so they hold the clamped position.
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
		// Each link-to entry receives this object's current world position for anything attached
		// to it.
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
		{
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}

	public void UpdateTransFormForLink()
	{
		// Link-following is skipped entirely while the object is on the named layer and the mouse
		// is down.
		if (base.gameObject.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			// For other link types, the body turns kinematic and snaps to the linked position plus
			// the stored offset; for the named type, only z copies the linked object's z.
			if (linkedTo.linkType != DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
			}
			else if (labObj.gmeObj.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) || labObj.linkedTos.Count == 1)
			{
				GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
			}
		}
	}

	private void OnTriggerStay(Collider other)
	{
		if (other.name == DyyVDbaRvM1YfIq9il.KX0HrYNeb(123254) && canChangeColor)
		{
			// tillingY starts at 0 and drops by deltaTime/15, so it reaches -3 after about 45
			// seconds of contact; then the top surface's z scale shrinks by 5 per second until it
			// reaches zero or below, and is then set to (20, 0, 0).
			if (tillingY > -3f)
			{
				tillingY -= Time.deltaTime / 15f;
				dotMaterialTop.SetTextureScale(DyyVDbaRvM1YfIq9il.KX0HrYNeb(34576), new Vector2(0f, tillingY));
			}
			else if (gmeSurfaceTop.transform.localScale.z > 0f)
			{
				gmeSurfaceTop.transform.localScale -= new Vector3(0f, 0f, 5f) * Time.deltaTime;
			}
			else
			{
				gmeSurfaceTop.transform.localScale = new Vector3(20f, 0f, 0f);
			}
		}
		// This trigger lowers the tiling faster, by deltaTime/10, but stops at -0.8, which is
		// about 8 seconds from 0.
		if (other.name == DyyVDbaRvM1YfIq9il.KX0HrYNeb(123272) && canChangeColor && tillingY > -0.8f)
		{
			tillingY -= Time.deltaTime / 10f;
			dotMaterialTop.SetTextureScale(DyyVDbaRvM1YfIq9il.KX0HrYNeb(34576), new Vector2(0f, tillingY));
		}
	}
}
