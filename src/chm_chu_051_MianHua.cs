/*
 * Sets up a piece of lab equipment as a movable object registered with Lab3D, then keeps it
 * attached to whatever it is linked to each frame. Start builds a LabObject that records the
 * starting transform, keeps the position inside an inset desktop box with rotation fixed, adds one
 * outgoing link property, and registers the object. Each Update refreshes that link's stored
 * position before and after snapping to linked objects and clamping position and velocity. When a
 * collider with a specific name enters the trigger and its parent's container holds more than 4.0,
 * a substance is sent into that container.
 */
using UnityEngine;

/// <summary>
/// 棉花
/// </summary>
public class chm_chu_051_MianHua : MonoBehaviour
{
	private GameObject gmeObjMain;

	private LabObject labObj;

	// Use this for initialization
	void Start()
	{
		gmeObjMain = this.gameObject;

		// labObj is the record Lab3D works with, so every later method reads and writes it instead
		// of the transform directly.
		labObj = new LabObject();
		labObj.gmeObj = gmeObjMain;
		labObj.position0 = this.transform.position;
		labObj.eulerAngles0 = this.transform.eulerAngles;

		labObj.scale0 = this.transform.localScale;

		// The post-increment gives each instance a distinct suffix, and labObj.name is copied only
		// after this rename so both names match.
		this.gameObject.name = "chm_chu_051_MianHua" + Lab3D.ObjNameNO++;

		labObj.name = gmeObjMain.name;
		labObj.type = "棉花";

		labObj.isUseGravity = false;
		labObj.isRigidbody = false;
        labObj.isKinematic = false;
        labObj.isCastShadows = true;
        labObj.mass = 0.02f;

		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_FIXED;
		// The box is inset 0.04 on x and z and raised 0.008 on y from desktopMin, while the
		// maximum y equals desktopMax.y with no inset.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.04f, Lab3D.labScene.desktopMin.y + 0.008f, Lab3D.labScene.desktopMin.z + 0.04f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.04f, Lab3D.labScene.desktopMax.y - 0f, Lab3D.labScene.desktopMax.z - 0.04f);
		labObj.limitMinEulerAngles = new Vector3(90, 0, 0);


        // The stored position is overwritten every frame by UpdateLinkToPropertys, so the value
        // set here only holds until the first Update.
        Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "RongQi";
        linkToProperty.linkNameSW = "棉花";
        linkToProperty.isStrong = true;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = 0;
		linkToProperty.rangeMin.y = 0;
		linkToProperty.rangeMin.z = 0.0375f;

		linkToProperty.position = gmeObjMain.transform.position;

		labObj.linkToPropertys.Add(linkToProperty);

		Lab3D.AddTCBoxA(labObj, labObj.type);
		Lab3D.labObjs.Add(labObj);
	}

	// Update is called once per frame
	void Update()
	{
		// Link positions are refreshed both before and after snapping and clamping, so others read
		// this frame's final transform.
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
		// No snapping happens while the object is on the RayCastIgnore layer or while the mouse is
		// held down.
		if (labObj.gmeObj.layer == LayerMask.NameToLayer("RayCastIgnore"))
		{
			return;
		}
        if (Lab3D.mouseState == MouseState.MouseDown) return;

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			LabObject labObjLink = Lab3D.FindLabObjectByGuid(linkedTo.guid);

			if (labObjLink != null && labObj.gmeObj.layer != LayerMask.NameToLayer("RayCastIgnore"))
			{
				GameObject gmeObjLink = labObjLink.gmeObj;
				Vector3 position;
				// This needs a Rigidbody on the object, and snapping makes it kinematic.
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;

				// With exactly one link, only z is taken from the linked object, so the linkType
				// branch runs only when there are two or more links.
				if (labObj.linkedTos.Count == 1)
				{
					labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObjLink.transform.position.z);
				}else if (linkedTo.linkType != "position")
				{
					labObj.gmeObj.transform.position = position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
				}
			}
		}
	}
    private void OnTriggerEnter(Collider other)
    {
        LabObjectChem labP;

        if (other.name == "chm_chu_051_ShaoBeiXianYegai")
        {
            // The collider's parent object is looked up as a chemistry object to reach its
            // container.
            labP = Lab3D.FindLabObjectByGameObject(other.transform.parent.gameObject) as LabObjectChem;
            if (labP.chemContainer.all_zhi_liang > 4.0f)
            {
                LabRongQi.SendYaoPin("SSD#lab_siqi", labP.chemContainer, null, 0.1f);
            }
        }
    }
}
