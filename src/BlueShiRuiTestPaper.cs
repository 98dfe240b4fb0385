/*
 * Registers a test-paper object with the Lab3D scene on Awake and steers its physics and linked
 * position every frame. Awake builds a LabObjectChem that records the starting transform and the
 * placement and velocity limits, then adds it to Lab3D.labObjs. Start and Update reapply those
 * limits through Lab3D.FixPosition and FixVelocity. When the object is on a particular layer and
 * the mouse is down, the rigidbody is held still; otherwise gravity comes back and the object
 * follows whatever it is linked to. Its position is copied into every LinkToProperty before and
 * after the links and limits are applied.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class BlueShiRuiTestPaper : MonoBehaviour
{
	private LabObjectChem labObj;

	public GameObject gmeSurfaceTop;

	public GameObject gmeSurfaceTop2;

	public GameObject gmeSurfaceBottom;

	public GameObject gmeTestPaper;

	[HideInInspector]
	public bool canChangeColor;

	private Material dotMaterialTop;

	private Material dotMaterialTop2;

	private Material dotMaterialBottom;

	private float oldMouseX;

	private float oldMouseY;

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Awake()
	{
		this.dotMaterialTop = this.gmeSurfaceTop.GetComponent<MeshRenderer>().material;
		this.dotMaterialTop2 = this.gmeSurfaceTop2.GetComponent<MeshRenderer>().material;
		this.dotMaterialBottom = this.gmeSurfaceBottom.GetComponent<MeshRenderer>().material;
		base.gameObject.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(124772) + Lab3D.ObjNameNO++;
		this.labObj = new LabObjectChem();
		this.labObj.gmeObj = base.gameObject;
		this.labObj.name = base.gameObject.name;
		this.labObj.showName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(54034) + (Lab3D.ObjNameNO - 1);
		this.labObj.parentName = "";
		this.labObj.prefabName = "";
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
		// The X and Z bounds are pulled 0.005 inside the desktop edges; Y keeps the desktop's own
		// bounds.
		this.labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.005f);
		this.labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.005f);
		// Rotation starts with no limits; Update sets X to fixed the first time the object is on
		// the layer it checks.
		this.labObj.limitEXType = ConstLimit.LIMIT_NONE;
		this.labObj.limitEYType = ConstLimit.LIMIT_NONE;
		this.labObj.limitEZType = ConstLimit.LIMIT_NONE;
		this.labObj.limitMinEulerAngles = new Vector3(90f, 0f, 0f);
		// Velocity is fixed on all three axes, with zero as its value.
		this.labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitVYType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitMinVelocity = Vector3.zero;
		Lab3D.AddTCBoxA(this.labObj, "KITestPaper");
		Lab3D.labObjs.Add(this.labObj);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Start()
	{
		this.labObj.gmeObj.transform.position = this.labObj.position0;
		// The rotation is reset to identity before Rotate, because Rotate adds to the current
		// rotation rather than replacing it.
		this.labObj.gmeObj.transform.rotation = Quaternion.identity;
		this.labObj.gmeObj.transform.Rotate(this.labObj.eulerAngles0);
		this.labObj.gmeObj.transform.localScale = this.labObj.scale0;
		if (this.labObj.isRigidbody)
		{
			this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = this.labObj.isUseGravity;
			this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = this.labObj.isKinematic;
		}
		Lab3D.FixPosition(this.labObj);
		Lab3D.FixVelocity(this.labObj);
		this.UpdateLinkByPropertys();
		this.UpdateLinkToPropertys();
		// Running Update once here sets the physics and link state before the first frame.
		this.Update();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Update()
	{
		// This runs at most once, because it changes limitEXType away from LIMIT_NONE; it also
		// lifts the minimum Y by 0.005.
		if (this.labObj.limitEXType == ConstLimit.LIMIT_NONE && base.gameObject.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
		{
			this.labObj.limitEXType = ConstLimit.LIMIT_FIXED;
			this.labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0.005f);
		}
		// While the mouse is down on this layer, the body is stopped with gravity off so it stays
		// where the cursor puts it.
		if (base.gameObject.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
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
			this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = this.labObj.isUseGravity;
			this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = this.labObj.isKinematic;
			this.labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
			// Horizontal velocity is zeroed but Y is kept, so the released object can fall without
			// sliding.
			this.labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, this.labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
		}
		// The link positions are pushed, linked objects are followed and the limits are applied,
		// then the push repeats so the links hold the clamped position.
		this.UpdateLinkByPropertys();
		this.UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(this.labObj);
		this.UpdateTransFormForLink();
		Lab3D.FixPosition(this.labObj);
		Lab3D.FixVelocity(this.labObj);
		this.UpdateLinkByPropertys();
		this.UpdateLinkToPropertys();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkByPropertys()
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkToPropertys()
	{
		foreach (Lab3D.LinkToProperty linkToProperty in this.labObj.linkToPropertys)
		{
			// Each link target receives this object's current world position.
			linkToProperty.position = this.labObj.gmeObj.transform.position;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateTransFormForLink()
	{
		// While dragging, the object keeps the cursor's position and no link moves it.
		if (base.gameObject.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in this.labObj.linkedTos)
		{
			if (linkedTo.linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
			{
				// For these links the body becomes kinematic and snaps to the linker's position
				// plus the stored offset.
				this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				this.labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
			}
			else if (this.labObj.gmeObj.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) || this.labObj.linkedTos.Count == 1)
			{
				GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				// Only Z is taken from the linked object; X and Y stay as they are. With several
				// links, the last match wins.
				this.labObj.gmeObj.transform.position = new Vector3(this.labObj.gmeObj.transform.position.x, this.labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
			}
		}
	}
}
