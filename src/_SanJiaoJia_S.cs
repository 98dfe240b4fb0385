/*
 * Registers a scene object with the shared Lab3D registry and keeps its transform, physics and
 * link points in step with it. Awake builds the LabObject with its start transform, desktop
 * position limits and one link-by point, and adds it to Lab3D.labObjs; Start and Update depend on
 * that object existing. Start restores the stored transform and rigidbody flags. Each frame,
 * Update handles mouse dragging and shadows, follows any linked object, clamps the position and
 * refreshes the link points.
 */
using UnityEngine;

public class _SanJiaoJia_S : MonoBehaviour
{

	GameObject gmeObjMain;

	GameObject linkByCenter;

	LabObject labObj;
	void Awake()
    {
        //获取场景对象
        gmeObjMain = gameObject;

		// 获取【连接于】对象
		linkByCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "连接于");
		
		// The post-increment gives each instance its own suffix: if ObjNameNO is 3, the name ends
		// in 3 and the counter becomes 4.
		gmeObjMain.name = "3DObjectForSanJiaoJia_S" + Lab3D.ObjNameNO++;
		// 创建【场景对象】
		this.labObj = new LabObject();
		this.labObj.position0 = this.transform.position;
		this.labObj.eulerAngles0 = this.transform.eulerAngles;
		this.labObj.scale0 = this.transform.localScale;
		
		this.labObj.isCastShadows = true;
		
		this.labObj.isRigidbody = true;
		this.labObj.isUseGravity = true;
		this.labObj.isKinematic = true;
		// The allowed box is the desktop bounds inset by 0.07 on both x sides, by 0.05 at min z
		// and by 0.08 at max z, with y left as is; for example, desktopMin.x of -1 gives a minimum
		// x of -0.93.
		this.labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x+0.07f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z+0.05f);
		this.labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x-0.07f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z-0.08f);
		this.labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
		this.labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		this.labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		this.labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// All three rotation axes are fixed, so the object keeps its rotation.
		this.labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitEZType = ConstLimit.LIMIT_FIXED;
		this.labObj.type = "TCBox";
		this.labObj.name = this.gmeObjMain.name;
		this.labObj.gmeObj = this.gmeObjMain;
		this.labObj.parentName = "";
		this.labObj.prefabName = "SanJiaoJia_S";
		
		Lab3D.LinkByProperty linkByProperty = new Lab3D.LinkByProperty();
		linkByProperty.linkType = "TCBox";
		// 创建【连接于点控制范围】
		linkByProperty.linkNameSW = "连接于";
		// Only one object can link here, within x and z of ±0.04 and y from -0.02 to 0.03 around
		// the link point.
		linkByProperty.maxLinkCount = 1;
		linkByProperty.rangeMin.x = -0.04f;
		linkByProperty.rangeMax.x = 0.04f;
		linkByProperty.rangeMin.y = -0.02f;
		linkByProperty.rangeMax.y = 0.03f;
		linkByProperty.rangeMin.z = -0.04f;
		linkByProperty.rangeMax.z = 0.04f;
		
		this.labObj.linkByPropertys.Add(linkByProperty);

		// 连接的对象
		Lab3D.AddTCBoxA(this.labObj, "TCBox");
		
		Lab3D.labObjs.Add(this.labObj);
	}
	void Start()
    {
		this.labObj.gmeObj.transform.position = this.labObj.position0;
		this.labObj.gmeObj.transform.rotation = Quaternion.identity;
		// Resetting to identity before Rotate makes the final rotation depend only on
		// eulerAngles0, not on the rotation the object had before.
		this.labObj.gmeObj.transform.Rotate(this.labObj.eulerAngles0);
		this.labObj.gmeObj.transform.localScale = this.labObj.scale0;
		
		if (this.labObj.isRigidbody)
		{
			// isRigidbody is set true in Awake, so this assumes the prefab has a Rigidbody.
			this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = this.labObj.isUseGravity;
			this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = this.labObj.isKinematic;
		}
		
		Lab3D.FixPosition(this.labObj);
		Lab3D.FixVelocity(this.labObj);
		
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}

	void Update()
    {
		// 如果鼠标左键按下
		if (gmeObjMain.layer == LayerMask.NameToLayer("RaycastUI") && Lab3D.mouseState == MouseState.MouseDown)
		{
			// 【主对象】为【未固定对象】并且存在刚体组件
			if (this.labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				// 更新【主对象】变换属性
				this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;

				// 使速度在指定时间到0
				this.labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				this.labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
			}
		}
		else if (this.labObj.gmeObj.GetComponent<Rigidbody>() != null)
		{
			this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = this.labObj.isUseGravity;
			this.labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();

			// 使速度在指定时间到0
			this.labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, this.labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
		}

		// Only child meshes are switched, not a renderer on the main object itself.
		if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer("RaycastUI"))
		{
			// 获取主对象中的所有子对象 【连接点N】
			foreach (Transform child in gmeObjMain.transform)
			{
				MeshRenderer meshRenderer = child.gameObject.GetComponent<MeshRenderer>();
				if (meshRenderer != null)
				{
					meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
				}
			}
		}
		else
		{
			// 获取主对象中的所有子对象 【连接点N】
			foreach (Transform child in gmeObjMain.transform)
			{
				MeshRenderer meshRenderer = child.gameObject.GetComponent<MeshRenderer>();
				if (meshRenderer != null)
				{
					meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
				}
			}
		}

		// Link points are refreshed before Lab3D.UpdateLinkTos so it sees the current positions,
		// and again at the end because FixPosition may have moved the object.
		UpdateLinkByPropertys();

		UpdateLinkToPropertys();

		Lab3D.UpdateLinkTos(this.labObj);

		// 【连接的对象】移动时
		UpdateTransFormForLink();

		Lab3D.FixPosition(this.labObj);

		Lab3D.FixVelocity(this.labObj);

		UpdateLinkByPropertys();

		UpdateLinkToPropertys();
	}

	public void UpdateLinkByPropertys()
	{
		// 连接的对象
		this.labObj.linkByPropertys[0].position = linkByCenter.transform.position;
	}
	
	public void UpdateLinkToPropertys()
	{
		// 【主对象】中的所有连接到对象的点
		foreach (Lab3D.LinkToProperty link in this.labObj.linkToPropertys)
		{
			// Each link-to point sits at the object's own pivot.
			link.position = this.labObj.gmeObj.transform.position;
		}
	}

	// 【连接后对象】位置
	public void UpdateTransFormForLink()
	{
		// A drag in progress takes precedence over following, so no link moves the object.
		if (gmeObjMain.layer == LayerMask.NameToLayer("RaycastUI") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}

		// 更新【连接后对象】中主对象
		foreach (Lab3D.LinkedTo linkTo in this.labObj.linkedTos)
		{
			if (linkTo.linkType != "自动控制")
			{
				// 则设为Kinematic
				this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;

				Vector3 newPosition;

				// 使【移动对象】跟随【被连接对象】进行位置变动
				this.labObj.gmeObj.transform.position = newPosition = linkTo.linkByProperty.position + linkTo.relativePosition;
				continue;
			}

			// For 自动控制 links, only z is copied from the linked object, and only while in RaycastUI
			// or when this is the sole link.
			if (this.labObj.gmeObj.layer == LayerMask.NameToLayer("RaycastUI") || this.labObj.linkedTos.Count == 1)
			{
				GameObject topGmeObj = Lab3D.FindLabObjectByGuid(linkTo.guid).gmeObj;
                
				this.labObj.gmeObj.transform.position = new Vector3(this.labObj.gmeObj.transform.position.x, this.labObj.gmeObj.transform.position.y, topGmeObj.transform.position.z);
			}
		}
	}
}
