/*
 * Registers a lab object for this GameObject in Awake, with desktop position limits and one strong
 * link point, and adds it to the shared Lab3D list. Start restores the stored transform, moves one
 * matching child up to the parent level unless loading, and runs one update pass. Each frame,
 * Update refreshes link point positions, lets Lab3D update links, snaps the transform to linked
 * objects, then clamps position and velocity, and refreshes the link points again so they hold the
 * final position.
 */
using UnityEngine;

public class chm_gao_034_Cover : MonoBehaviour
{

	LabObject labObj;

	void Awake()
	{
		Lab3D.LinkToProperty linkToProperty = null;
		
		// The counter is read then incremented, so showName uses ObjNameNO - 1 to get the same
		// number: a counter of 5 gives a name ending in 5 and showName TCQ-5.
		gameObject.name = "晨罩" + Lab3D.ObjNameNO++;
		
		switch(0){case 0:default:
		
		labObj = new LabObjectChem();
		labObj.scale0 = transform.localScale;
		labObj.position0 = transform.position;
		labObj.eulerAngles0 = transform.eulerAngles;
		labObj.name = gameObject.name;
		labObj.prefabName = "";
		labObj.showName = "TCQ-" + (Lab3D.ObjNameNO - 1);
		labObj.gmeObj = gameObject;
		labObj.isFreeObject = true;
		
		labObj.isRigidbody = false;
		
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		labObj.isCastShadows = true;
		labObj.parentName = "";
		
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0);
		labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
		// Rotation is free only about X; position is kept inside the desktop box.
		labObj.limitEXType = ConstLimit.LIMIT_NONE;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_FIXED;
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		
		//****************************对接属性****************************
		
		linkToProperty = new Lab3D.LinkToProperty();
		labObj.linkToPropertys.Add(linkToProperty);
		linkToProperty.rangeMin.x = 0;
		linkToProperty.rangeMin.y = 0;
		linkToProperty.rangeMin.z = 0;
		linkToProperty.position = new Vector3(0, 0, 0);
		linkToProperty.isStrong = true;
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.linkNameSW = "晨罩";
		linkToProperty.linkType = "传感器-传感器";
		
		Lab3D.AddTCBoxA(labObj, "晨罩");
		
		Lab3D.labObjs.Add(labObj);
		break;
		}
	}

	void Start()
	{
		switch(0){case 0:default:
		
		if(!Lab3D.isLoading)
		{
			// Only the first child whose name has the same prefix is moved up and recorded as a
			// child through parentName.
			foreach (Transform child in transform)
			{
				if(child.gameObject.name.StartsWith("晨罩"))
				{
					child.SetParent(gameObject.transform.parent);
					Lab3D.FindLabObjectByGameObject(child.gameObject).parentName = labObj.name;
					break;
				}
			}
		}
		
		labObj.gmeObj.transform.position = labObj.position0;
		// Resetting to identity first makes Rotate apply the stored angles absolutely rather than
		// on top of the current rotation.
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;

		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);

		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		
		// Runs a full link pass before the first frame.
		Update();
		break;
		}
	}
	
	void Update()
	{
		UpdateLinkByPropertys();
		//向对接物体发送信息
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
		foreach(Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
		{
			// Each link point takes the object's world position, so the zero offset set in Awake
			// is overwritten.
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}

	public void UpdateTransFormForLink()
	{
		// Skips snapping while this object is on the link layer and the mouse is held down.
		if(gameObject.layer == LayerMask.NameToLayer("Link/Link") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		
		foreach(Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			if(linkedTo.linkType == "LinkTypeZAlign")
			{
				// Z alignment applies only on the link layer or with exactly one link.
				if(labObj.gmeObj.layer != LayerMask.NameToLayer("Link/Link") && labObj.linkedTos.Count != 1)
				{
					continue;
				}
				
				if(Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
				{
					GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
					labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
				}
			}
			else
			{
				if(linkedTo.linkType == "传感器-传感器" && Lab3D.FindLabObjectByGuid(linkedTo.guid).limitEXType == ConstLimit.LIMIT_FIXED)
				{
					transform.localEulerAngles = new Vector3(-90, 0, 0);
				}
				
				// With several links, the last one processed sets the position.
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
			}
		}
	}
	
	
}
