/*
 * Registers a lab object with placement limits, one link point, a collision box and one stored
 * value, then adds it to Lab3D.labObjs. Start applies the saved transform and container settings.
 * Update then switches physics on or off depending on whether the object is being dragged, shows
 * Cylinder while a "TCJ_Circle3" link exists, and keeps the link points in step with the object.
 * Start and Update both rely on labObj and its single link-by entry, both created in Awake.
 */
using UnityEngine;

public class chm_gao_ZhuSheQi_S : MonoBehaviour
{
	private LabObjectChem labObj;
	private GameObject gmeBody;
	public GameObject linkByCenter;
	public GameObject Cylinder;
		
	void Awake () 
	{
		// The counter is post-incremented, so showName below subtracts 1 to reuse the same number.
		// With ObjNameNO at 3, the name becomes "ZhuSheQi3", the counter moves to 4, and showName
		// ends in 3.
		this.gameObject.name = "ZhuSheQi" + Lab3D.ObjNameNO++;
		
		#region labobj
		
		labObj = new LabObjectChem();
		
		
		// 对象关联
		labObj.gmeObj = this.gameObject;
		
		//显示名称
		labObj.name = this.gameObject.name;
		labObj.showName = "铁圈" + (Lab3D.ObjNameNO-1);
		
		labObj.parentName = "";
		labObj.prefabName = "";
		
		labObj.position0 = this.transform.position;					
		labObj.eulerAngles0 = this.transform.eulerAngles;			
		labObj.scale0 = this.transform.localScale;
		
		labObj.isCastShadows = true;
		
		labObj.isRigidbody = false;
		labObj.isUseGravity = false;		
		labObj.isKinematic = false;	
		
		// Awake expects a Rigidbody on this object, because the mass is read from it.
		labObj.mass = labObj.gmeObj.GetComponent<Rigidbody>().mass;
		
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		
		// Keeps the object 0.05 inside the desktop edges in x and z. In y the full desktop range
		// is used.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.05f , Lab3D.labScene.desktopMin.y , Lab3D.labScene.desktopMin.z + 0.05f); 
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.05f , Lab3D.labScene.desktopMax.y , Lab3D.labScene.desktopMax.z - 0.05f);
		
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_NONE;
		labObj.limitEZType = ConstLimit.LIMIT_NONE; 
		
		labObj.limitMinEulerAngles = new Vector3(0,90,-90);
		#endregion labobj		
		
		#region linkevent
		
		Lab3D.LinkByProperty linkByPropertyTemp = new Lab3D.LinkByProperty();
		
		linkByPropertyTemp.linkType = "Type_ZhuSheQi";
		linkByPropertyTemp.linkNameSW = "TCJ_Circle3";
		// Only one object may link here. The match window is ±0.01 in x and y but only ±0.0001 in
		// z.
		linkByPropertyTemp.maxLinkCount = 1;
		linkByPropertyTemp.rangeMin.x = -0.01f;		
		linkByPropertyTemp.rangeMax.x = 0.01f;
		linkByPropertyTemp.rangeMin.y = -0.01f;	
		linkByPropertyTemp.rangeMax.y = 0.01f;
		linkByPropertyTemp.rangeMin.z = -0.0001f;
		linkByPropertyTemp.rangeMax.z = 0.0001f;
		
		labObj.linkByPropertys.Add(linkByPropertyTemp);
		
		#endregion linkevent
		
		Lab3D.AddTCBoxA(labObj, "ZhuSheQi_TCBox");
		
		labObj.floatDates.Add(30f);
		
		Lab3D.labObjs.Add(labObj);
	}
	

	
	void Start()
	{	
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		// Rotation is reset to identity before eulerAngles0 is applied, so the saved angles are
		// not added to any existing rotation.
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		if(labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;		
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		labObj.chemContainer.isMiFeng = false;
		labObj.chemContainer.fMaxV = 1;
		// Calling Update here sets the link state and Cylinder visibility before the first frame
		// renders.
		Update();
	}
	
	void Update() 
	{
				
		//按住鼠标拖动使转移点和对象同步
		if(this.gameObject.layer == LayerMask.NameToLayer("chemzhusheqi") && Lab3D.mouseState == MouseState.MouseDown)
		{
			if(labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f,0,0f);
			}
		}
		else if(labObj.gmeObj.GetComponent<Rigidbody>() != null)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
			labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
			labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f,labObj.gmeObj.GetComponent<Rigidbody>().velocity.y,0f);
		}

		if(Lab3D.FindLinkedByByLinkNameSW(labObj,"TCJ_Circle3") != null)
		{
			Cylinder.GetComponent<Renderer>().enabled = true;
		}
		else
		{
			Cylinder.GetComponent<Renderer>().enabled = false;
		}
		
		// Link points are refreshed before the link and position corrections and again after them.
		// This way, other objects see the corrected position.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();
		
		// 位置保护
		Lab3D.FixPosition(labObj);	
		
		//速度保护
		Lab3D.FixVelocity(labObj);
		
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}


	public void UpdateLinkByPropertys()
	{
		// Index 0 is the single link-by property added in Awake.
		labObj.linkByPropertys[0].position = linkByCenter.transform.position;
	}
	
	public void UpdateLinkToPropertys()
	{
		foreach(Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
		{
            linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}
	
	public void UpdateTransFormForLink()
	{
        // While dragging, snapping is skipped so the cursor keeps control.
        if(this.gameObject.layer == LayerMask.NameToLayer("chemzhusheqi") && Lab3D.mouseState == MouseState.MouseDown)
            return;

		foreach(Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			// For any link other than a stand, the object becomes kinematic and is placed at the
			// partner's link point plus the stored offset.
			if(linkedTo.linkType != "Type_Stand")
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
				continue;
			}
			
			// For a stand link, only z is matched to the stand. This happens only on the
			// "chemzhusheqi" layer or when the stand is the only link.
			if(labObj.gmeObj.layer == LayerMask.NameToLayer("chemzhusheqi") || labObj.linkedTos.Count == 1)
			{
				if(Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
				{
		            GameObject  pheObject = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
		            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, pheObject.transform.position.z);
				}
			}
		}
		
	}
	
}
