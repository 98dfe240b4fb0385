/*
 * Registers its GameObject as a lab object on Awake, taking a numbered name from the shared Lab3D
 * counter, limiting its position to the desktop bounds, and adding it to Lab3D.labObjs. Start
 * restores the saved transform and rigidbody flags, clamps the object through Lab3D, finds a child
 * whose name starts with "干", and resets the body colour. Each frame, Update checks whether the
 * object is being dragged (Ignore_Ray layer while the mouse is down). If so, it shows that child
 * and halts physics; otherwise it lets gravity act. It then rebuilds the mass from linked objects,
 * darkens the body while heating, and syncs link positions around Lab3D's clamping.
 */
using System;
using UnityEngine;

public class TongChem_052 : MonoBehaviour
{
	private void Awake()
	{
		base.gameObject.name = "铜" + Lab3D.ObjNameNO++;
		this.labObj = new LabObject();
		this.labObj.gmeObj = base.gameObject;
		this.labObj.name = base.gameObject.name;
		this.labObj.showName = "铜" + (Lab3D.ObjNameNO - 1);
		this.labObj.parentName = "";
		this.labObj.position0 = base.transform.position;
		this.labObj.eulerAngles0 = base.transform.eulerAngles;
		this.labObj.scale0 = base.transform.localScale;
		this.labObj.isCastShadows = true;
		this.labObj.isRigidbody = true;
		this.labObj.isUseGravity = true;
		this.labObj.isKinematic = false;
		// Needs a Rigidbody on this GameObject, because mass is read directly from the
		// GetComponent result.
		this.labObj.mass = base.gameObject.GetComponent<Rigidbody>().mass;
		this.labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		this.labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		this.labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		this.labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0f);
		// The upper Y bound is 3 units above the desktop maximum, so the object can be lifted
		// above the desk.
		this.labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0f, Lab3D.labScene.desktopMax.y + 3f, Lab3D.labScene.desktopMax.z - 0f);
		this.labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitEZType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
		this.labObj.limitMaxEulerAngles = new Vector3(45f, 90f, 90f);
		Lab3D.AddTCBoxA(this.labObj, "铜");
		this.labObj.isMenuEnable = false;
		this.labObj.labMenu = new LabMenu();
		this.labObj.labMenu.menuPosition = new Vector3(35f, 0f, 0f);
		this.labObj.labMenu.iCount = 2;
		this.labObj.labMenu.strMenu = new string[2];
		this.labObj.labMenu.strMenu[0] = "初始属性";
		this.labObj.labMenu.iMenuState = new int[2];
		this.labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
		Lab3D.labObjs.Add(this.labObj);
	}

	private void Start()
	{
		this.labObj.gmeObj.transform.position = this.labObj.position0;
		// Resetting to identity before Rotate makes the final rotation equal eulerAngles0 whatever
		// rotation the object had before.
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
		this.gmeGanGuoQian = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "干");
		this.MatBody.color = new Color(0.5882353f, 0.5882353f, 0.5882353f);
		this.isHeating = false;
	}

	private void Update()
	{
		if (base.gameObject.layer == LayerMask.NameToLayer("Ignore_Ray") && Lab3D.mouseState == MouseState.MouseDown)
		{
			// The child is shown only while the object is being dragged.
			this.gmeGanGuoQian.SetActive(true);
			if (this.labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				this.labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				this.labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
			}
		}
		else
		{
			this.gmeGanGuoQian.SetActive(false);
			if (this.labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = this.labObj.isUseGravity;
				this.labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
				// Horizontal velocity is cleared and vertical velocity is kept, so on release the
				// object drops straight down.
				this.labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, this.labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
			}
		}
		// Mass is reset each frame before it is rebuilt, so the sums do not build up across
		// frames.
		this.labObj.mass = 0f;
		Rigidbody rigidbody = this.labObj.gmeObj.GetComponent<Rigidbody>();
		if (rigidbody != null)
		{
			this.labObj.mass = rigidbody.mass;
		}
		foreach (Lab3D.LinkedBy linkedBy in this.labObj.linkedBys)
		{
			LabObject labObject = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
			// A linked object's mass is left out while that object is itself being dragged.
			if (Lab3D.mouseState != MouseState.MouseDown || labObject.gmeObj.layer != LayerMask.NameToLayer("Ignore_Ray"))
			{
				this.labObj.mass += labObject.mass;
			}
		}
		if (this.isHeating)
		{
			// Each channel falls by 0.1 per second, so from 0.588 it reaches zero after about 5.9
			// seconds.
			this.MatBody.color = new Color(this.MatBody.color.r - Time.deltaTime * 0.1f, this.MatBody.color.g - Time.deltaTime * 0.1f, this.MatBody.color.b - Time.deltaTime * 0.1f);
		}
		// Links are refreshed before UpdateLinkTos so linked objects see the current position, and
		// again at the end so they see the clamped position.
		this.UpdateLinkByPropertys();
		this.UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(this.labObj);
		this.UpdateTransFormForLink();
		Lab3D.FixPosition(this.labObj);
		Lab3D.FixVelocity(this.labObj);
		this.UpdateLinkByPropertys();
		this.UpdateLinkToPropertys();
	}

	private void OnTriggerStay(Collider other)
	{
		if (other.gameObject.name.StartsWith("QIQI"))
		{
			// Heating stays on once set; only Start clears it.
			this.isHeating = true;
		}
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
		if (base.gameObject.layer == LayerMask.NameToLayer("Ignore_Ray") && Lab3D.mouseState == MouseState.MouseDown)
		{
			// While the object is dragged, links do not move it.
			return;
		}
		foreach (Lab3D.LinkedTo labInkedTo in this.labObj.linkedTos)
		{
			if (labInkedTo.linkType != "HoldOn")
			{
				// Non-HoldOn links make the body kinematic and pin it at the holder's position
				// plus the stored offset.
				this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				Vector3 position;
				labObj.gmeObj.transform.position = position = labInkedTo.linkByProperty.position + labInkedTo.relativePosition;
				labObj.gmeObj.transform.position = position;
			}
			else if (this.labObj.gmeObj.layer == LayerMask.NameToLayer("Ignore_Ray") || this.labObj.linkedTos.Count == 1)
			{
				// For HoldOn links, only the z coordinate follows the holder, and only while
				// dragged or when this is the sole link.
				GameObject labObj4gmeObj;
				if (Lab3D.FindLabObjectByGuid(labInkedTo.guid) != null)
				{
					labObj4gmeObj = Lab3D.FindLabObjectByGuid(labInkedTo.guid).gmeObj;
					labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, labObj4gmeObj.transform.position.z);
				}
			}
		}
	}

	private LabObject labObj;

	/// <summary>
	/// Its colour is set to grey in Start and darkened in Update while heating.
	/// </summary>
	public Material MatBody;

	public GameObject gmeBodyCube;

	private GameObject gmeGanGuoQian;

	private bool isHeating;
}
