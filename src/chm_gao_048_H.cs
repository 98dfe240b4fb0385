/*
 * Registers this GameObject as a lab object in the shared Lab3D registry, keeps it within the
 * desktop area and moves it along with the objects it is linked to. Awake builds and records the
 * LabObjectChem, and Start restores the initial transform and runs one Update pass. Each Update
 * publishes the object's position, lets Lab3D refresh links, follows incoming links, then clamps
 * position and velocity.
 */
using UnityEngine;

public class chm_gao_048_H : MonoBehaviour
{
	private LabObject labObj;

	private void Awake()
	{
		// The counter is post-incremented, so with ObjNameNO at 7 the name ends in 7, the counter
		// becomes 8, and the showName line subtracts 1 to reuse 7.
		base.gameObject.name = "chm_gao_048_H" + Lab3D.ObjNameNO++;
		this.labObj = new LabObjectChem();
		this.labObj.gmeObj = base.gameObject;
		this.labObj.name = base.gameObject.name;
		this.labObj.showName = "固体" + (Lab3D.ObjNameNO - 1);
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
		// The x and z minimums sit 0.005 inside the desktop edge, and the x and y maximums are
		// raised by 1000.
		this.labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.005f);
		this.labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f + 1000f, Lab3D.labScene.desktopMax.y + 1000f, Lab3D.labScene.desktopMax.z - 0.005f);
		this.labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitEZType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
		Lab3D.AddTCBoxA(this.labObj, "头");
		Lab3D.labObjs.Add(this.labObj);
	}

	private void Start()
	{
		// Rotation is reset to identity first so Rotate applies the stored Euler angles absolutely
		// instead of adding them to the current rotation.
		this.labObj.gmeObj.transform.position = this.labObj.position0;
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
		// Calling Update here applies links and clamping before the first frame.
		this.Update();
	}

	private void Update()
	{
		this.UpdateLinkByPropertys();
		this.UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(this.labObj);
		this.UpdateTransFormForLink();
		Lab3D.FixPosition(this.labObj);
		Lab3D.FixVelocity(this.labObj);
	}

	public void UpdateLinkByPropertys()
	{
	}

	public void UpdateLinkToPropertys()
	{
		foreach (Lab3D.LinkToProperty linkToProperty in this.labObj.linkToPropertys)
		{
			linkToProperty.position = this.labObj.gmeObj.transform.position;
		}
	}

	public void UpdateTransFormForLink()
	{
		// While the object is being dragged, links do not move it, so the mouse keeps control.
		if (base.gameObject.layer == LayerMask.NameToLayer("LabObj") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in this.labObj.linkedTos)
		{
			// Each non-0210 link snaps the object to the linked position plus its offset, so with
			// several such links the last one in the list wins.
			if (linkedTo.linkType != "0210")
			{
				this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				this.labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
			}
			else if (this.labObj.gmeObj.layer == LayerMask.NameToLayer("LabObj") || this.labObj.linkedTos.Count == 1)
			{
				// For 0210 links only z is copied from the linked object, and only while on the
				// LabObj layer or when this is the only link.
				GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				this.labObj.gmeObj.transform.position = new Vector3(this.labObj.gmeObj.transform.position.x, this.labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
			}
		}
	}
}
