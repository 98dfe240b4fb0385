/*
 * Registers a lab object with the shared Lab3D registry and, each frame, mixes its small chemistry
 * container, picks up liquid from a container it sits in, and passes liquid on through a trigger.
 * Awake builds the LabObjectChem record: position and rotation limits, a two-entry menu and a
 * settings dialog name. Start applies the container settings and the stored transform. Update then
 * runs stirring detection, volume calculation, pickup, rigidbody handling while dragged, and link
 * syncing, in that order. Entering a collider with one specific name sends liquid into the
 * container of that collider's parent object.
 */
using UnityEngine;
using vJiGl01UUJfXfNWas3;

public class _BoLiBangYL_S : MonoBehaviour
{
	private LabObjectChem labObj;

	private GameObject gmeBody;

	public GameObject gmeLiuShui;

	private float oldMouseX;

	private float oldMouseY;

	private void Awake()
	{
		gmeBody = Lab3D.GetChildGameObjectStartsWith(base.gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(32824));
		// The post-increment and the "- 1" below give both names the same number; with ObjNameNO
		// at 3, the name and showName both end in 3 and the counter moves to 4.
		base.gameObject.name = DyyVDbaRvM1YfIq9il.KX0HrYNeb(32962) + Lab3D.ObjNameNO++;
		labObj = new LabObjectChem();
		labObj.gmeObj = base.gameObject;
		labObj.name = base.gameObject.name;
		labObj.showName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(32988) + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		labObj.prefabName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(33002);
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
		// The 0.005 inset on x and z keeps the object just inside the desktop bounds, while y uses
		// the desktop's own min and max.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.005f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.005f);
		// Rotation is fixed on x and y, and only z is free.
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
		Lab3D.AddTCBoxA(labObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(33078));
		// Slot 0 starts at 0; OnTriggerEnter sets slot 0 of the receiving object to 1.
		labObj.intDates.Add(0);
		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu();
		labObj.labMenu.menuPosition = new Vector3(30f, 30f, 0f);
		// iCount must match the length of both arrays.
		labObj.labMenu.iCount = 2;
		labObj.labMenu.strMenu = new string[2];
		labObj.labMenu.iMenuState = new int[2];
		labObj.labMenu.strMenu[0] = DyyVDbaRvM1YfIq9il.KX0HrYNeb(19370);
		labObj.labMenu.iMenuState[0] = 2;
		labObj.labMenu.strMenu[1] = DyyVDbaRvM1YfIq9il.KX0HrYNeb(32478);
		labObj.labMenu.iMenuState[1] = 2;
		labObj.settingDialogName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(32692);
		Lab3D.labObjs.Add(labObj);
	}

	private void Start()
	{
		labObj.chemContainer.isMiFeng = false;
		labObj.labRongQi.isTalmeRel = true;
		labObj.labRongQi.speedXiShuQD = 10000f;
		labObj.labRongQi.talmeRelPoint = Vector3.zero;
		labObj.chemContainer.fMaxV = 0.01f;
		// Seeding the previous mouse position stops the first Update from reading a jump as a
		// stir.
		oldMouseX = Lab3D.mouseX;
		oldMouseY = Lab3D.mouseY;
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
		// Calling Update here runs one frame of logic at once, so volume and links are valid
		// before the first real frame.
		Update();
	}

	private void Update()
	{
		// A stir needs the object on the named layer, the mouse held down, and more than 0.1 of
		// mouse movement on either axis since the last frame.
		if (base.gameObject.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown && (Mathf.Abs(oldMouseX - Lab3D.mouseX) > 0.1f || Mathf.Abs(oldMouseY - Lab3D.mouseY) > 0.1f))
		{
			LabObjectChem stirredObject = LabRongQi.WorldPositionInWitchRongQiInWater(base.gameObject.transform.position);
			if (stirredObject != null)
			{
				stirredObject.labRongQi.isJiaoBan = true;
			}
		}
		oldMouseX = Lab3D.mouseX;
		oldMouseY = Lab3D.mouseY;
		labObj.labRongQi.MixYeTi(labObj.chemContainer);
		// Solid volume counts only in proportion to the liquid's share of capacity (fMaxV ×
		// 1000000 = 10000). With 0.04 liquid and 0.02 solid this gives 0.04 + 0.02 × (0.04 /
		// 10000), so it stays near 0.04.
		labObj.labRongQi.liquidV = labObj.chemContainer.all_yeti_tiji + labObj.chemContainer.all_guti_tiji * (labObj.chemContainer.all_yeti_tiji / (labObj.chemContainer.fMaxV * 1000000f));
		labObj.chemContainer.liquidV = labObj.labRongQi.liquidV;
		// The stream object is hidden once the held volume drops below 0.0501, just above the 0.05
		// that DealTalmeRel and the pickup step work with.
		if (labObj.labRongQi.liquidV < 0.0501)
		{
			gmeLiuShui.SetActive(false);
		}
		labObj.labRongQi.DealTalmeRel(labObj, 0.05f);
		// If the container has run below 0.05, it pulls from whatever container its position lies
		// in.
		if (labObj.chemContainer.all_yeti_tiji < 0.05f)
		{
			LabObjectChem sourceObject = LabRongQi.WorldPositionInWitchRongQiInWater(base.transform.position);
			if (sourceObject != null)
			{
				LabRongQi.SendYaoPin(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31242), sourceObject.chemContainer, labObj.chemContainer, 0.05f);
			}
		}
		// While the object is dragged, gravity is off and velocity is zeroed. Otherwise the stored
		// settings come back and only vertical velocity is kept, so the object falls but does not
		// slide.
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
		// Link data is refreshed, applied and clamped, then published again so linked objects see
		// the final position.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.name != DyyVDbaRvM1YfIq9il.KX0HrYNeb(30854))
		{
			return;
		}
		// Nothing is sent unless the container holds more than 1E-05.
		if (!(labObj.chemContainer.all_yeti_tiji > 1E-05))
		{
			return;
		}
		// The lookup uses the collider's parent, so the named collider must be a child of a
		// registered lab object.
		LabObjectChem labObjectChem = Lab3D.FindLabObjectByGameObject(other.transform.parent.gameObject) as LabObjectChem;
		if (labObjectChem == null)
		{
			return;
		}
		LabRongQi.SendYaoPin(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31242), labObj.chemContainer, labObjectChem.chemContainer, 0.05f);
		labObjectChem.intDates[0] = 1;
	}

	private void OnTriggerStay(Collider other)
	{
		// Keeps this object at least 0.0001 above the other collider's origin so it cannot sink
		// below it.
		if (base.transform.position.y < other.transform.position.y)
		{
			base.transform.position = new Vector3(base.transform.position.x, other.transform.position.y + 0.0001f, base.transform.position.z);
		}
	}

	public void UpdateLinkByPropertys()
	{
	}

	public void UpdateLinkToPropertys()
	{
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
		{
			// Every outgoing link gets this object's current world position.
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}

	public void UpdateTransFormForLink()
	{
		// Skipped while the object is dragged, so the user's drag wins over the links.
		if (base.gameObject.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo current in labObj.linkedTos)
		{
			// Links of any other type make the body kinematic and snap it to the linked position
			// plus its offset. The named type only copies the linked object's z, and only when
			// dragged or when it is the sole link.
			if (current.linkType != DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = current.linkByProperty.position + current.relativePosition;
			}
			else if (labObj.gmeObj.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) || labObj.linkedTos.Count == 1)
			{
				GameObject gmeObj = Lab3D.FindLabObjectByGuid(current.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObj.transform.position.z);
			}
		}
	}
}
