/*
 * Places a lab board object on the desk and keeps it in sync each frame. Awake detaches it from
 * its parent but remembers the offset, finds its child meshes and registers a LabObjectChem with
 * desk position limits and fixed rotation. Start fills the gas and liquid step tables, derives the
 * maximum volume and snaps the object to its recorded pose. Update pins it back to the former
 * parent by the stored offset, redraws contents, recomputes mass, sets rigidbody state by grab
 * status and runs the link and position fixes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class _DianDiBan : MonoBehaviour
{
	private GameObject gmeObjMain;
	private GameObject linkToCenter;
	private MeshRenderer meshRenderJiaoTou;
	private string mlType;//设备类型
	private GameObject gmeLiquidMesh;
	private float initMeshScale;
	private GameObject gmeGasMesh;
	private GameObject gmeSolidMesh;//挡板的实体部分
	private GameObject gmeSolidMeshFenMo;//粉末
	private GameObject[] gmeSolidMeshKeLi;//颗粒
	private LabObjectChem labObj;
	private GameObject gmeParent;
	private Vector3 distance;
	void Awake()
	{
		gmeParent = this.transform.parent.gameObject;
		// Offset is taken before SetParent(null) so Update can restore it; e.g. parent at (1,0,0)
		// and self at (0.8,0,0) give distance (0.2,0,0), so Update sets position to parent minus
		// 0.2 in x. Awake needs a parent, since transform.parent.gameObject throws without one.
		distance = this.transform.parent.position - this.transform.position;
		transform.SetParent(null);
		gmeObjMain = this.gameObject;
		linkToCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "_LinkTo_Center");
		// The shared counter is read and then incremented, so each instance gets its own
		// "d"+number name, which labObj.name copies below.
		gmeObjMain.name = "d" + Lab3D.ObjNameNO++;//对游戏对象重命名
		initMeshScale = 1f;
		gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "liquid");
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "gas");
		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "mesh_solid");
		gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "mesh_solid_fenmo");
		// Ten slots are searched with prefixes mesh_solid_keli0 through mesh_solid_keli9.
		gmeSolidMeshKeLi = new GameObject[10];
		for(int i=0;i<10;i++)
		{
			gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "mesh_solid_keli"+i);
		}
		
		labObj = new LabObjectChem();
		labObj.gmeObj = gmeObjMain;
		labObj.name = gmeObjMain.name;
		labObj.parentName = "";
		// Back-reference so the container can reach its owning lab object.
		labObj.chemContainer.labObj = labObj;
		labObj.prefabName = "";
		labObj.type = "_DianDiBan";
		labObj.position0 = this.transform.position;
		labObj.eulerAngles0 = this.transform.eulerAngles;
		labObj.scale0 = this.transform.localScale;//记录初始size大小
		labObj.isCastShadows = true;
		labObj.isRigidbody = false;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		labObj.mass = 0.01f;
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// The position box is inset 0.005 from the desk bounds on x and z, with no inset on y.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y + 0.0f, Lab3D.labScene.desktopMin.z + 0.005f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f, Lab3D.labScene.desktopMax.y - 0.0f, Lab3D.labScene.desktopMax.z - 0.005f);
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);

		labObj.isMenuEnable = false;
		labObj.labMenu = new LabMenu();
		labObj.labMenu.menuPosition = new Vector3(35.0f, 0.0f, 0.0f);
		labObj.labMenu.iCount = 2;
		labObj.labMenu.strMenu = new string[2];
		labObj.labMenu.strMenu[0] = "使用电滴板";
		labObj.labMenu.strMenu[1] = "不使用电滴板";
		labObj.labMenu.iMenuState = new int[2];
		labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.iMenuState[1] = 2;
		Lab3D.labObjs.Add(labObj);
	}

	void Start()
	{
		//气相体积列表
		labObj.labRongQi.HRCount = 5;
		labObj.labRongQi.degStep = 6f;
		labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
		// initMeshScale is set to 1 in Awake, so these pairs take effect exactly as written.
		labObj.labRongQi.HRStep[0, 0] = 0.0002f * initMeshScale; labObj.labRongQi.HRStep[0, 1] = 0.0007f * initMeshScale;
		labObj.labRongQi.HRStep[1, 0] = 0.0006f * initMeshScale; labObj.labRongQi.HRStep[1, 1] = 0.004f * initMeshScale;
		labObj.labRongQi.HRStep[2, 0] = 0.001f * initMeshScale; labObj.labRongQi.HRStep[2, 1] = 0.009f * initMeshScale;
		labObj.labRongQi.HRStep[3, 0] = 0.002f * initMeshScale; labObj.labRongQi.HRStep[3, 1] = 0.011f * initMeshScale;
		labObj.labRongQi.HRStep[4, 0] = 0.003f * initMeshScale; labObj.labRongQi.HRStep[4, 1] = 0.016f * initMeshScale;

		// Built once the gas table is filled and before the liquid table is set.
		labObj.labRongQi.CreatInitMesh(true, true, true);

		//液相体积列表
		labObj.labRongQi.HVCount = 4;
		labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
		// Only the first column of the liquid table is scaled; the second is used unscaled.
		labObj.labRongQi.HVStep[0, 0] = 0.0f * initMeshScale; labObj.labRongQi.HVStep[0, 1] = 0f;
		labObj.labRongQi.HVStep[1, 0] = 0.001f * initMeshScale; labObj.labRongQi.HVStep[1, 1] = 0.049f;
		labObj.labRongQi.HVStep[2, 0] = 0.002f * initMeshScale; labObj.labRongQi.HVStep[2, 1] = 0.82f;
		labObj.labRongQi.HVStep[3, 0] = 0.003f * initMeshScale; labObj.labRongQi.HVStep[3, 1] = 3f;
		// Capacity comes from the last row's second column: 3 × 1e-6 = 3e-6.
		labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-06f;

		labObj.labRongQi.talmeRelPoint = new Vector2(-0.0111f * initMeshScale, 0.3f);
		labObj.labRongQi.yBottomQD = 0.002f * initMeshScale;
		labObj.labRongQi.maxHeightQD = 0.1f;
		labObj.chemContainer.isHydrogenion = true;//可电离出氢离子

		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		// Starting from identity and then rotating by eulerAngles0 reproduces the recorded
		// orientation.
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		// With isRigidbody false from Awake, this block is skipped.
		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);

		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		// A direct call so that position, meshes and mass are set before the first frame.
		Update();//强制设置一次位置和大小
	}

	void Update()
	{
		// Moves the detached object along with its former parent.
		this.transform.position = gmeParent.transform.position - distance;
		labObj.chemContainer.isMiFeng = false;
		//显示液体
		labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
		labObj.labRongQi.DealYiChu(labObj);
		labObj.mass = 0.01f;
		// Mass restarts from 0.01 each frame, so it never accumulates; e.g. all_zhi_liang 20 and
		// all_fuli 0.005 give 0.01 + 0.02 − 0.005 = 0.025.
		labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
		LabObject targetLabObject;
		foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
		{
			targetLabObject = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
			// While the mouse is down, linked objects on the GrabItem layer are left out of the
			// mass; otherwise every linked object adds its mass.
			if (Lab3D.mouseState == MouseState.MouseDown)
			{
				if (targetLabObject.gmeObj.layer != LayerMask.NameToLayer("GrabItem"))
				{
					labObj.mass += targetLabObject.mass;
				}
			}
			else
			{
				labObj.mass += targetLabObject.mass;
			}
		}

		// While this object is grabbed, its rigidbody is frozen; otherwise gravity and kinematic
		// flags come back from labObj and horizontal velocity is cleared but vertical is kept.
		if (gmeObjMain.layer == LayerMask.NameToLayer("GrabItem") && Lab3D.mouseState == MouseState.MouseDown)
		{
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
			}
		}
		else
		{
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
				labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
			}
		}
		// Link properties are refreshed both before and after the link moves and fixes, so they
		// end the frame holding the final position.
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
			// Publishes the current world position to each link property.
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}
	public void UpdateTransFormForLink()
	{
		// No link-driven movement while this object is grabbed.
		if (gmeObjMain.layer == LayerMask.NameToLayer("GrabItem") && Lab3D.mouseState == MouseState.MouseDown) { return; }
		foreach (var linkTo in labObj.linkedTos)
		{
			GameObject gmeOthor;
			if (linkTo.linkType == "_LinkTo_Center")
			{
				// Reached only when not grabbed, so on GrabItem here means the mouse is up; a
				// center link then aligns only z with the other object.
				if (labObj.gmeObj.layer == LayerMask.NameToLayer("GrabItem") || labObj.linkedTos.Count == 1)
				{
					if (Lab3D.FindLabObjectByGuid(linkTo.guid) != null)
					{
						gmeOthor = Lab3D.FindLabObjectByGuid(linkTo.guid).gmeObj;
						labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeOthor.transform.position.z);
					}
				}
			}
			else
			{
				// Other link types need a Rigidbody here: the object becomes kinematic and sits at
				// the linked property's position plus relativePosition.
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = linkTo.linkByProperty.position + linkTo.relativePosition;
			}
		}
	}
}
