/*
 * Registers this GameObject as a free lab object confined to the desktop, then each frame syncs it
 * with its links and clamps it. While it sits on hyLayer, touching an object whose name starts
 * with "ClickObj" snaps it onto that object and starts a four-second bobbing tween. During the
 * tween the other object's chm_gao_058_MeiTiao is marked isMoCa and kept off raycasts. The
 * timeToMoCa timer is shared between OnTriggerStay and Update, and any non-zero value blocks a new
 * contact.
 */
using DG.Tweening;
using UnityEngine;

public class chm_gao_058_ShaZhi : MonoBehaviour
{
	private LabObject labObj;

	private bool isFirstClick;

	private bool MoCaToMeiTiao;

	private float timeToMoCa;

	private GameObject meiTiao;

	private void Awake()
	{
		// The post-increment gives the name the current counter value, so showName below uses
		// ObjNameNO - 1 to get the same number; with the counter at 5 both end in 5.
		base.gameObject.name = "shaZhi" + Lab3D.ObjNameNO++;
		labObj = new LabObjectChem();
		labObj.gmeObj = base.gameObject;
		labObj.name = base.gameObject.name;
		labObj.showName = "shazhi" + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		labObj.prefabName = "";
		labObj.isFreeObject = true;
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
		// Position is clamped to the desktop box, with the lower y kept 0.001 above the desktop
		// surface.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0f, Lab3D.labScene.desktopMin.y + 0.001f, Lab3D.labScene.desktopMin.z + 0f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0f);
		labObj.limitEXType = ConstLimit.LIMIT_NONE;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
		Lab3D.AddTCBoxA(labObj, "油量充足");
		Lab3D.labObjs.Add(labObj);
	}

	private void Start()
	{
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}

	private void Update()
	{
		if (base.gameObject.layer == LayerMask.NameToLayer("hyLayer") && isFirstClick)
		{
			base.transform.GetChild(0).transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0f, Lab3D.labScene.desktopMin.y + 0.02f, Lab3D.labScene.desktopMin.z + 0f);
			isFirstClick = false;
		}
		// timeToMoCa is zero only on the first frame after the flag is set, so the tween starts
		// once: 8 yoyo loops of 0.5 s each take 4 s, which matches the timeout below.
		if (MoCaToMeiTiao && timeToMoCa == 0f)
		{
			base.transform.DOMove(base.transform.position + new Vector3(0f, 0.03f, 0f), 0.5f, false).SetLoops(8, LoopType.Yoyo);
			if ((bool)meiTiao)
			{
				meiTiao.GetComponent<chm_gao_058_MeiTiao>().isMoCa = true;
			}
		}
		if (MoCaToMeiTiao)
		{
			timeToMoCa += Time.deltaTime;
			// Resetting the timer to zero here is what lets OnTriggerStay accept a new contact.
			if (timeToMoCa > 4f)
			{
				MoCaToMeiTiao = false;
				meiTiao = null;
				timeToMoCa = 0f;
			}
		}
		if (meiTiao != null && meiTiao.transform.parent != null && MoCaToMeiTiao)
		{
			meiTiao.layer = LayerMask.NameToLayer("Ignore Raycast");
			meiTiao.transform.parent.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
			if (ShowLine.UseObj == meiTiao)
			{
				ShowLine.IsResUse = true;
			}
			else if (ShowLine.UseObj == meiTiao.transform.parent.gameObject)
			{
				ShowLine.IsResUse = true;
			}
		}
		// Link data is refreshed both before and after the clamping, so linkToPropertys hold the
		// final position for this frame.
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
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
		{
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}

	public void UpdateTransFormForLink()
	{
		// While the object is on hyLayer and the mouse is down, links don't move it.
		if (base.gameObject.layer == LayerMask.NameToLayer("hyLayer") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			// Any link type other than "l1l" places the object at the linked position plus its
			// stored offset and makes it kinematic, so physics doesn't pull it away.
			if (linkedTo.linkType != "l1l")
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
			}
			else if (labObj.gmeObj.layer == LayerMask.NameToLayer("hyLayer") || labObj.linkedTos.Count == 1)
			{
				GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
			}
		}
	}

	private void OnTriggerStay(Collider other)
	{
		if (!other.name.StartsWith("ClickObj"))
		{
			return;
		}
		if (isFirstClick)
		{
			return;
		}
		if (timeToMoCa != 0f)
		{
			return;
		}
		if (base.gameObject.layer != LayerMask.NameToLayer("hyLayer"))
		{
			return;
		}
		meiTiao = other.gameObject;
		if (meiTiao.GetComponent<chm_gao_058_MeiTiao>().isInLvZhi)
		{
			return;
		}
		if (meiTiao.GetComponent<chm_gao_058_MeiTiao>().isMoCa)
		{
			return;
		}
		// Moving off the raycast layer and clearing ShowLine.UseObj drops this object from
		// selection.
		base.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
		if (ShowLine.UseObj == base.gameObject)
		{
			ShowLine.UseObj = null;
		}
		// The snap offset depends on whether the contact has a parent: +0.015 in y if it has one,
		// -0.045 if not.
		if (other.transform.parent != null)
		{
			base.transform.position = other.transform.position + new Vector3(0f, 0.015f, 0f);
		}
		else
		{
			base.transform.position = other.transform.position + new Vector3(0f, -0.045f, 0f);
		}
		MoCaToMeiTiao = true;
	}
}
