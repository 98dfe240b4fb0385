/*
 * Registers a draggable lab object that locks into a fixed orientation once picked up and can then
 * start an animation on a collider whose name begins with Mold. Awake records the object in Lab3D
 * with free rotation, and Start loads two message strings and restores the initial transform.
 * Update switches to the locked state on the first drag, then runs the same link-follow and clamp
 * sequence as the other lab objects. OnTriggerEnter acts only after that switch: it moves this
 * object away, starts the other object's animation and shows a step message.
 */
using System;
using UnityEngine;

public class chm_gao_048_JianDao : MonoBehaviour
{
	private LabObject labObj;

	private string strStep2;

	private string strBuZhou2;

	private Animator anima;

	private BoxCollider box;

	private void Awake()
	{
		base.gameObject.name = "chm_gao_048_JianDao" + Lab3D.ObjNameNO++;
		this.labObj = new LabObjectChem();
		this.labObj.gmeObj = base.gameObject;
		this.labObj.name = base.gameObject.name;
		this.labObj.showName = "固体" + (Lab3D.ObjNameNO - 1);
		this.labObj.parentName = "";
		this.labObj.prefabName = "纯度测定仪-030";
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
		this.labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.005f);
		this.labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f + 1000f, Lab3D.labScene.desktopMax.y + 1000f, Lab3D.labScene.desktopMax.z - 0.005f);
		this.labObj.limitEXType = ConstLimit.LIMIT_NONE;
		this.labObj.limitEYType = ConstLimit.LIMIT_NONE;
		this.labObj.limitEZType = ConstLimit.LIMIT_NONE;
		// Rotation limits start as LIMIT_NONE, and Update uses that state to detect the first
		// drag.
		this.labObj.limitMinEulerAngles = new Vector3(70f, 90f, 0f);
		Lab3D.AddTCBoxA(this.labObj, "检刀");
		Lab3D.labObjs.Add(this.labObj);
	}

	private void Start()
	{
		// OnTriggerEnter uses these strings, so they must be loaded before any contact with a Mold
		// object.
		this.strBuZhou2 = Lab3D.languagesDic["115511"];
		this.strStep2 = Lab3D.languagesDic["115512"];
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
		this.Update();
	}

	private void Update()
	{
		// Runs once: on the first frame the object is dragged with unlimited rotation, rotation
		// becomes fixed, the minimum height rises 0.05 above the desktop, and the object turns to
		// (70, 180, 90), so later frames skip this block.
		if (this.labObj.limitEXType == ConstLimit.LIMIT_NONE && base.gameObject.layer == LayerMask.NameToLayer("LabObj") && Lab3D.mouseState == MouseState.MouseDown)
		{
			this.labObj.limitEXType = ConstLimit.LIMIT_FIXED;
			this.labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y + 0.05f, Lab3D.labScene.desktopMin.z + 0.005f);
			this.labObj.gmeObj.transform.localEulerAngles = new Vector3(70f, 180f, 90f);
		}
		this.UpdateLinkByPropertys();
		this.UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(this.labObj);
		this.UpdateTransFormForLink();
		Lab3D.FixPosition(this.labObj);
		Lab3D.FixVelocity(this.labObj);
		// Publishing again after clamping gives linked objects the position where this object
		// actually ends the frame.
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
		if (base.gameObject.layer == LayerMask.NameToLayer("LabObj") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in this.labObj.linkedTos)
		{
			if (linkedTo.linkType != "0210")
			{
				this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				this.labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
			}
			else if (this.labObj.gmeObj.layer == LayerMask.NameToLayer("LabObj") || this.labObj.linkedTos.Count == 1)
			{
				GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				this.labObj.gmeObj.transform.position = new Vector3(this.labObj.gmeObj.transform.position.x, this.labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
			}
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (!other.name.StartsWith("Mold"))
		{
			return;
		}
		// Contact counts only after the first drag has locked rotation in Update.
		if (this.labObj.limitEXType != ConstLimit.LIMIT_FIXED)
		{
			return;
		}
		if (ShowLine.UseObj == base.gameObject)
		{
			ShowLine.IsResUse = true;
		}
		this.anima = other.GetComponent<Animator>();
		this.box = other.GetComponent<BoxCollider>();
		// Moving this object to (1000, 1000, 0) takes it off the desk while it stays registered in
		// Lab3D.labObjs.
		base.gameObject.transform.position = new Vector3(1000f, 1000f, 0f);
		// The other object is raised to at least y = 0.11; for example, 0.08 becomes 0.11, while
		// 0.15 is left as it is.
		if (other.transform.position.y < 0.11f)
		{
			other.transform.position = new Vector3(other.transform.position.x, 0.11f, other.transform.position.z);
		}
		this.anima.SetBool("Active", true);
		// The other object's box collider is reshaped after its animation is started.
		this.box.center = new Vector3(0.02f, 0f, -0.04f);
		this.box.size = new Vector3(0.1f, 0.1f, 0.08f);
		_MessageTiShi_S._instance.ShowMessage(this.strStep2, this.strBuZhou2);
	}
}
