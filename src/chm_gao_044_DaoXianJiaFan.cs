/*
 * Registers the object with Lab3D and keeps it attached to linked objects each frame, exactly as
 * chm_gao_044_DaoXianJia does. The one difference is the link-to range: rangeMin.x is 1.8 instead
 * of -1.8, and _rangeMin.x and _rangeMax.x are set to 0.022 and 0.029.
 */
using UnityEngine;

public class chm_gao_044_DaoXianJiaFan : MonoBehaviour
{
	private void Awake()
	{
		this.gmeDuan = Lab3D.GetChildGameObjectByName(base.gameObject, "短锭子");
		// The shared counter goes up by one for each instance. showName uses ObjNameNO - 1 so that
		// it shows the same number the name just received.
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
		// The local rotation at Awake becomes the minimum rotation limit, while all three rotation
		// axes are set to LIMIT_FIXED.
		this.labObj.limitMinEulerAngles = base.transform.localEulerAngles;
		this.labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitEZType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		this.labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		this.labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// Both position bounds have a Z of 0, while X and Y come from the scene's desktop extents.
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
		// Only the X of 1.8 lasts, because rangeMin.y is overwritten with -0f further down.
		linkToProperty.rangeMin = new Vector3(1.8f, 0f, 0f);
		linkToProperty.rangeMax.y = 1000f;
		// The X window runs from 0.022 to 0.029, and the Y window set next runs from -0.04 to 0.
		linkToProperty._rangeMin.x = 0.022f;
		linkToProperty._rangeMax.x = 0.029f;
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
		// Starting from identity makes Rotate apply eulerAngles0 as an absolute orientation.
		this.labObj.gmeObj.transform.Rotate(this.labObj.eulerAngles0);
		this.labObj.gmeObj.transform.localScale = this.labObj.scale0;
		Lab3D.FixPosition(this.labObj);
		Lab3D.FixVelocity(this.labObj);
		this.UpdateLinkByPropertys();
		this.UpdateLinkToPropertys();
		// Calling Update once here positions the object before the first regular frame.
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
		// A second refresh, so the link positions reflect the move and the fixing done above.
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
		// No snapping happens while the mouse is down and the object remains on the Default layer.
		if (Lab3D.mouseState == MouseState.MouseDown && base.gameObject.layer == LayerMask.NameToLayer("Default"))
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in this.labObj.linkedTos)
		{
			if (linkedTo.linkType != "气口")
			{
				this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				// Sets the body kinematic, then places the object at the linked property position
				// plus relativePosition. Later entries in linkedTos overwrite earlier ones.
				this.labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
			}
			else if ((this.labObj.gmeObj.layer == LayerMask.NameToLayer("Default") || this.labObj.linkedTos.Count == 1) && Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
			{
				// The lookup is repeated here after the null check in the condition. Only the
				// linked object's Z is copied.
				GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				this.labObj.gmeObj.transform.position = new Vector3(this.labObj.gmeObj.transform.position.x, this.labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
			}
		}
	}

	private LabObject labObj;

	private GameObject gmeDuan;
}
