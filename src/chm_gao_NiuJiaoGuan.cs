/*
 * Awake registers the object as a LabObject: it renames the object with a running counter, saves
 * its starting transform, bounds its position to the desktop, and adds one strong Rotation link
 * centred on a child whose name starts with "Cube". Start restores the saved transform and runs
 * one Update immediately. Each Update refreshes the link centre, lets Lab3D process the links,
 * moves the object to follow them, and then applies the position and velocity fixes.
 */
using UnityEngine;

public class chm_gao_NiuJiaoGuan : MonoBehaviour
{	
	GameObject gmeObjMain;
	LabObject labObj;
	GameObject linkToCenter;


	void Awake ()
	{
		// 找到自己
		gmeObjMain = gameObject;
		
		// 取得中心物体
		linkToCenter = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, "Cube");
		
		// 重命名
		gmeObjMain.name = "GameObjectNO" + Lab3D.ObjNameNO ++; 
		
		// 填充LabObject
		labObj = new LabObject ();
		//主对象
		labObj.gmeObj = gmeObjMain;
		labObj.name = gmeObjMain.name;
		labObj.parentName = ""; // 可以为空
		labObj.type = "Cube";
		
		// 存储原始数据
		labObj.position0 = transform.position;
		labObj.eulerAngles0 = transform.eulerAngles;
		labObj.scale0 = transform.localScale;
		
		// LabObject	
		labObj.isCastShadows = true;
		labObj.isRigidbody = false;
		// 用户主要录入部分
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		
		// Keeps x and z 0.01 inside the desktop edges, and keeps y between 0.05 above the desktop
		// minimum and the desktop maximum.
		labObj.limitMinPosition = new Vector3 (Lab3D.labScene.desktopMin.x + 0.01f, Lab3D.labScene.desktopMin.y + 0.05f, Lab3D.labScene.desktopMin.z + 0.01f);
		labObj.limitMaxPosition = new Vector3 (Lab3D.labScene.desktopMax.x - 0.01f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.01f);
		
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles = new Vector3 (0f, 0f, 0f); 
		
		
		// 设置联系属性
		// 主体部分
		Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty ();
		linkToProperty.linkType = "Rotation";
		linkToProperty.linkNameSW = "Cube";
		linkToProperty.position = linkToCenter.transform.position;
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.yRevType = Lab3D.RevType.HuaDong;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		// 配置联系属性
		linkToProperty.rangeMin = Vector3.zero; 
		// Only the y of rangeMax is zeroed here, so its x and z keep whatever LinkToProperty
		// starts with.
		linkToProperty.rangeMax.y = 0f;
		linkToProperty._rangeMin.y = 0f;
		linkToProperty._rangeMax.y = 0f;
		linkToProperty.isStrong = true;
		
		// 属性加入对象
		labObj.linkToPropertys.Add (linkToProperty);
		
		Lab3D.AddTCBoxA (labObj, "Cube");

		// 对象加入实宇宙
		Lab3D.labObjs.Add (labObj);
	}


	void Start ()
	{
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		// Starting from identity makes Rotate apply the saved Euler angles absolutely instead of
		// adding them to the current rotation.
		labObj.gmeObj.transform.Rotate (labObj.eulerAngles0);
		
		labObj.gmeObj.transform.localScale = labObj.scale0;
		
		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody> ().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = labObj.isKinematic;
		}
		
		Lab3D.FixPosition (labObj); // 定位修正法
		Lab3D.FixVelocity (labObj); // 速度修正法, 周正法
		
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
		Update ();
	}
	
	// 所有联系体：位置 旋转角 比例
	void Update ()
	{
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
		
		Lab3D.UpdateLinkTos (labObj);
		UpdateTransFormForLink();

		Lab3D.FixPosition (labObj); // 定位修正法
		Lab3D.FixVelocity (labObj); // 速度修正法, 周正法
		
		// Refreshed again after the move and fixes, so the stored centre matches where the Cube
		// child ended up this frame.
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
	}	


	public void UpdateLinkByPropertys ()
	{
	}
	
	// 会改变属性值
	public void UpdateLinkToPropertys ()
	{
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys) {
			linkToProperty.position = linkToCenter.transform.position;
		}
		
	}
	
	public void UpdateTransFormForLink ()
	{
		// 用户拖动时，不让它被动了
		if (gmeObjMain.layer == LayerMask.NameToLayer ("Ignore Raycast") && Lab3D.mouseState == MouseState.MouseDown)
			return;
		
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos) {
			GameObject andLink;
			// Any link type other than YPosition moves the root to the linked position plus the
			// stored relative offset, minus the Cube child's local position converted to world
			// space, and then moves on to the next link.
			if (linkedTo.linkType != "YPosition") {
				// 运动
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position 
				+ linkedTo.relativePosition - gameObject.transform.TransformVector (linkToCenter.transform.localPosition);
				continue;
			}
			
			// A YPosition link applies only while the object is on the Ignore Raycast layer or has
			// exactly one link.
			if (labObj.gmeObj.layer != LayerMask.NameToLayer ("Ignore Raycast") && labObj.linkedTos.Count != 1)
				continue;
			
			andLink = Lab3D.FindLabObjectByGuid (linkedTo.guid).gmeObj;
			
			// Only z is copied from the linked object; x and y stay as they are.
			labObj.gmeObj.transform.position = new Vector3 (labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y,
			                                                andLink.transform.position.z);
		} // foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
	} // void UpdateTransFormForLink ()
} // public class chm_gao_NiuJiaoGuan : MonoBehaviour
