/*
 * Sets up a lab-bench object with Lab3D and drives how it follows whatever is linked to it. Awake
 * builds a LabObject with desktop position limits, one link-by point and a one-item menu, and
 * registers it. Each frame, Update sets the two jaw children's angles and the Shape tilt from the
 * linked object. On first linking it glides the object to a point beyond that object's "HuiLing"
 * child. It then refreshes link positions, applies links and clamps the position.
 */
using System.Collections;
using UnityEngine;

public class _ShiGuanJia_S : MonoBehaviour
{
	private GameObject gmeObjMain;

	private LabObject labObj;

	private GameObject LinkByCenter;

	private GameObject Shape;

	private GameObject JiaZiRight;

	private GameObject JiaZiLeft;

	private bool isFirstMove;

	private float timeJiShi;

	private void Awake()
	{
		gmeObjMain = base.gameObject;
		LinkByCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "LinkByCenter");
		Shape = Lab3D.GetChildGameObjectByName(gmeObjMain, "Shape");
		JiaZiLeft = Lab3D.GetChildGameObjectByName(gmeObjMain, "JiaZiLeft");
		JiaZiRight = Lab3D.GetChildGameObjectByName(gmeObjMain, "JiaZiRight");
		labObj = new LabObject();
		labObj.gmeObj = gmeObjMain;
		labObj.name = gmeObjMain.name;
		labObj.parentName = "";
		labObj.prefabName = "_ShiGuanJia_S";
		labObj.type = "TCBox_A";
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
		// Bounds sit 0.01 inside the desktop on x and z; y uses the desktop's own min and max.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.01f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.01f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.01f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.01f);
		Lab3D.LinkByProperty lp = new Lab3D.LinkByProperty();
		lp.linkType = "TCBox_A";
		lp.linkNameSW = "_GuanJia";
		lp.maxLinkCount = 1;
		// Offers a 0.06-wide square on x and z with no height span; how Lab3D tests it is decided
		// there.
		lp.rangeMin.x = -0.03f;
		lp.rangeMax.x = 0.03f;
		lp.rangeMin.y = 0f;
		lp.rangeMax.y = 0f;
		lp.rangeMin.z = -0.03f;
		lp.rangeMax.z = 0.03f;
		labObj.linkByPropertys.Add(lp);
		Lab3D.AddTCBoxA(labObj, "TCBox_A");
		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu();
		labObj.labMenu.menuPosition = new Vector3(30f, 30f, 0f);
		labObj.labMenu.iCount = 1;
		labObj.labMenu.strMenu = new string[1];
		labObj.labMenu.iMenuState = new int[1];
		labObj.labMenu.strMenu[0] = "复原";
		labObj.labMenu.iMenuState[0] = 2;
		Lab3D.labObjs.Add(labObj);
	}

	private void Start()
	{
		// Resets to the pose captured in Awake: rotation is cleared to identity and then turned by
		// eulerAngles0.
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
		// Calls Update once so jaw angles, link snapping and clamping apply before the first
		// rendered frame.
		Update();
	}

	/// <summary>
	/// Coroutine form of the two-stage glide in Update: 0.7 s to 0.02 below the first linked
	/// object, then 2 s to the HuiLing-based target.
	/// </summary>
	private IEnumerator Move()
	{
		LabObject lab2 = Lab3D.FindLabObjectByGuid(labObj.linkedBys[0].linkByGuid);
		iTween.MoveTo(gmeObjMain, lab2.gmeObj.transform.position - new Vector3(0f, 0.02f, 0f), 0.7f);
		yield return new WaitForSeconds(0.7f);
		Transform hp2 = Lab3D.GetChildGameObjectStartsWith(lab2.gmeObj, "HuiLing").transform;
		iTween.MoveTo(gmeObjMain, lab2.gmeObj.transform.position + (hp2.position - lab2.gmeObj.transform.position) * 4f / 3f, 2f);
	}

	private void Update()
	{
		// isFirstMove is armed only by the unlinked, tilted branch below, so the glide runs once
		// per new link.
		if (labObj.linkedBys.Count > 0 && isFirstMove)
		{
			LabObject lab2 = Lab3D.FindLabObjectByGuid(labObj.linkedBys[0].linkByGuid);
			// The glide pauses while the linked object is held on the Active layer with the mouse
			// down.
			if (lab2.gmeObj.layer == LayerMask.NameToLayer("Active") && Lab3D.mouseState == MouseState.MouseDown)
			{
				return;
			}
			// For the first 0.7 s of accumulated deltaTime a MoveTo toward 0.02 below the linked
			// object is re-issued every frame.
			if (timeJiShi < 0.7f)
			{
				iTween.MoveTo(gmeObjMain, lab2.gmeObj.transform.position - new Vector3(0f, 0.02f, 0f), 0.7f);
				timeJiShi += Time.deltaTime;
			}
			else
			{
				Transform hp2 = Lab3D.GetChildGameObjectStartsWith(lab2.gmeObj, "HuiLing").transform;
				// If the linked object is at (0,0,0) and HuiLing at (0,0.3,0), the target is
				// (0,0.4,0), a third past HuiLing.
				Vector3 target = lab2.gmeObj.transform.position + (hp2.position - lab2.gmeObj.transform.position) * 4f / 3f;
				iTween.MoveTo(gmeObjMain, target, 1.8f);
				// Within 0.001 of the target every iTween is stopped, the position snapped, and
				// the flag and timer cleared.
				if (Vector3.Distance(gmeObjMain.transform.position, target) <= 0.001f)
				{
					iTween.Stop();
					gmeObjMain.transform.position = target;
					isFirstMove = false;
					timeJiShi = 0f;
				}
			}
		}
		if (labObj.linkedBys.Count > 0)
		{
			LabObject linked = Lab3D.FindLabObjectByGuid(labObj.linkedBys[0].linkByGuid);
			if (linked != null)
			{
				string linkedName = linked.name;
				// Jaw pairs are symmetric about 90: A is ±6, B ±7 and C ±10 degrees. Other names
				// leave the jaws unchanged.
				if (linkedName.StartsWith("TubeSizeA"))
				{
					JiaZiLeft.transform.localEulerAngles = new Vector3(0f, 84f, 0f);
					JiaZiRight.transform.localEulerAngles = new Vector3(0f, 96f, 0f);
				}
				else if (linkedName.StartsWith("TubeSizeB"))
				{
					JiaZiLeft.transform.localEulerAngles = new Vector3(0f, 83f, 0f);
					JiaZiRight.transform.localEulerAngles = new Vector3(0f, 97f, 0f);
				}
				else if (linkedName.StartsWith("TubeSizeC"))
				{
					JiaZiLeft.transform.localEulerAngles = new Vector3(0f, 80f, 0f);
					JiaZiRight.transform.localEulerAngles = new Vector3(0f, 100f, 0f);
				}
				Shape.transform.rotation = Quaternion.identity;
				// Needs intDates to have an entry; its value tilts Shape about x while y stays at
				// -90.
				Shape.transform.Rotate((float)linked.intDates[0], -90f, 0f);
			}
		}
		else if (Mathf.Abs(base.transform.eulerAngles.x - 90f) > 5f)
		{
			JiaZiLeft.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
			JiaZiRight.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
			Shape.transform.localEulerAngles = new Vector3(0f, -90f, 0f);
			isFirstMove = true;
		}
		else if (base.gameObject.layer == LayerMask.NameToLayer("Active") && Lab3D.mouseState == MouseState.MouseDown)
		{
			base.transform.position += new Vector3(0f, 0.08f, 0f);
			base.transform.eulerAngles = Vector3.zero;
		}
		// Link points are refreshed before Lab3D recomputes links and again after snapping and
		// clamping, so they match the final transform.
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
		// Awake adds exactly one link-by property, so index 0 is the only one.
		labObj.linkByPropertys[0].position = LinkByCenter.transform.position;
	}

	public void UpdateLinkToPropertys()
	{
		foreach (Lab3D.LinkToProperty lp in labObj.linkToPropertys)
		{
			lp.position = labObj.gmeObj.transform.position;
		}
	}

	public void UpdateTransFormForLink()
	{
		// While this object is being dragged, links do not move it.
		if (Lab3D.mouseState == MouseState.MouseDown && base.gameObject.layer == LayerMask.NameToLayer("Active"))
		{
			return;
		}
		foreach (Lab3D.LinkedTo ls in labObj.linkedTos)
		{
			if (ls.linkType != "TCBox_B")
			{
				// Position equals the link point plus the stored offset; with several links the
				// last one wins.
				labObj.gmeObj.transform.position = ls.linkByProperty.position + ls.relativePosition;
			}
			else if (labObj.gmeObj.layer == LayerMask.NameToLayer("Active") || labObj.linkedTos.Count == 1)
			{
				GameObject go = Lab3D.FindLabObjectByGuid(ls.guid).gmeObj;
				// For TCBox_B only z follows the linked object, and only while this object is
				// Active or has exactly one link.
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, go.transform.position.z);
			}
		}
	}
}
