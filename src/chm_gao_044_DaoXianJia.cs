/*
 * Registers this object with Lab3D in Awake, adding it to the shared Lab3D.labObjs list. Its
 * rotation is fixed, its X and Y are bounded by the desktop extents, and it carries one strong
 * "云顶" link-to property. Each frame, Update copies the transform into the link positions and runs
 * Lab3D.UpdateLinkTos. It then snaps the object onto whatever it is linked to, applies FixPosition
 * and FixVelocity, and copies the positions again.
 */
using UnityEngine;

public class chm_gao_044_DaoXianJia : MonoBehaviour
{
	private void Awake()
	{
		this.gmeDuan = Lab3D.GetChildGameObjectByName(base.gameObject, "短锭子");
		// ObjNameNO is read and then incremented. If it is 5 here, the name ends in 5, the counter
		// becomes 6, and showName computes 6 - 1 = 5.
		base.gameObject.name = "线线架" + Lab3D.ObjNameNO++;
		this.labObj = new LabObject();
		this.labObj.gmeObj = base.gameObject;
		this.labObj.name = base.gameObject.name;
		this.labObj.showName = "架(" + (Lab3D.ObjNameNO - 1);
		this.labObj.parentName = "";
		this.labObj.prefabName = "";
		this.labObj.position0 = base.transform.position;
		this.labObj.eulerAngles0 = base.transform.eulerAngles;
		this.labObj.scale0 = base.transform.localScale;
		this.labObj.limitMinEulerAngles = base.transform.localEulerAngles;
		this.labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitEZType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		this.labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		this.labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		this.labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y, 0f);
		this.labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y, 0f);
		this.labObj.isCastShadows = true;
		this.labObj.isFreeObject = true;
		this.labObj.isRigidbody = false;
		this.labObj.isKinematic = false;
		this.labObj.isUseGravity = false;
		Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.position = base.gameObject.transform.position;
		linkToProperty.linkNameSW = "云顶";
		linkToProperty.linkType = "盒子";
		linkToProperty.isStrong = true;
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.yRevType = Lab3D.RevType.HuaDong;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.isCheckByColliderTrigger = false;
		// Only the X of -1.8 lasts from this vector, because rangeMin.y is set again below.
		linkToProperty.rangeMin = new Vector3(-1.8f, 0f, 0f);
		linkToProperty.rangeMax.y = 1000f;
		linkToProperty._rangeMin.y = -0.04f;
		linkToProperty._rangeMax.y = 0f;
		linkToProperty.rangeMin.y = -0f;
		this.labObj.linkToPropertys.Add(linkToProperty);
		Lab3D.AddTCBoxA(this.labObj, "云顶");
		Lab3D.labObjs.Add(this.labObj);
	}

	private void Start()
	{
		this.labObj.gmeObj.transform.position = this.labObj.position0;
		this.labObj.gmeObj.transform.rotation = Quaternion.identity;
		// Rotation starts from identity, so Rotate sets eulerAngles0 as the full pose instead of
		// adding to the current one.
		this.labObj.gmeObj.transform.Rotate(this.labObj.eulerAngles0);
		this.labObj.gmeObj.transform.localScale = this.labObj.scale0;
		Lab3D.FixPosition(this.labObj);
		Lab3D.FixVelocity(this.labObj);
		this.UpdateLinkByPropertys();
		this.UpdateLinkToPropertys();
		// One Update runs here so that linking and position fixing happen before the first normal
		// frame.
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
		// This runs again after the object has moved, so the stored link positions match this
		// frame's final transform.
		this.UpdateLinkByPropertys();
		this.UpdateLinkToPropertys();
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
		// While the mouse is down and this object is on the Default layer, snapping is skipped.
		if (Lab3D.mouseState == MouseState.MouseDown && base.gameObject.layer == LayerMask.NameToLayer("Default"))
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in this.labObj.linkedTos)
		{
			if (linkedTo.linkType != "气口")
			{
				this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				// For example, (1, 2, 3) + (0, 0.5, 0) gives (1, 2.5, 3). If several links
				// qualify, the last one in the list wins.
				this.labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
			}
			else if ((this.labObj.gmeObj.layer == LayerMask.NameToLayer("Default") || this.labObj.linkedTos.Count == 1) && Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
			{
				GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				// For "气口" links, only Z comes from the linked object. X and Y keep their current
				// values.
				this.labObj.gmeObj.transform.position = new Vector3(this.labObj.gmeObj.transform.position.x, this.labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
			}
		}
	}

	/// <summary>
	/// Built in Awake and registered with Lab3D. The per-frame methods move the object through its
	/// gmeObj.
	/// </summary>
	private LabObject labObj;

	private GameObject gmeDuan;
}
