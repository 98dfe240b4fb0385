using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class tieDing : MonoBehaviour
{
	/// <summary>
	/// Mesh of gmeShapeTieSi; Unity's MeshFilter.mesh hands back a per-renderer instance, so the
	/// vertex edits in Update change only this object's shape.
	/// </summary>
	private Mesh mesh;

	/// <summary>
	/// Vertex positions read once in Awake, before any scaling, so every frame scales from the
	/// full-size shape rather than from the last scaled one.
	/// </summary>
	private Vector3[] vertices;

	/// <summary>
	/// The world position of this object is the point Update tests against containers each frame.
	/// </summary>
	public GameObject gmeIn;

	public GameObject gmeShapeTieSi;

	private LabObjectChem labObj;

	private LabObjectChem parentLabObj;

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Awake()
	{
		this.mesh = this.gmeShapeTieSi.GetComponent<MeshFilter>().mesh;
		this.vertices = this.mesh.vertices;
		base.gameObject.name = "tieDing" + (Lab3D.ObjNameNO++).ToString();
		this.labObj = new LabObjectChem();
		this.labObj.gmeObj = base.gameObject;
		this.labObj.name = base.gameObject.name;
		this.labObj.showName = "酒精灯" + (Lab3D.ObjNameNO - 1).ToString();
		this.labObj.parentName = "";
		this.labObj.prefabName = "";
		this.labObj.isFreeObject = true;
		this.labObj.position0 = base.transform.position;
		this.labObj.eulerAngles0 = base.transform.eulerAngles;
		this.labObj.scale0 = base.transform.localScale;
		this.labObj.isCastShadows = true;
		this.labObj.isRigidbody = false;
		this.labObj.isUseGravity = false;
		this.labObj.isKinematic = false;
		this.labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		this.labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		this.labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// Position is clamped to the desktop box, with the floor raised 0.005 above the desktop
		// minimum.
		this.labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0f, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0f);
		this.labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0f);
		// All three rotation axes are fixed at the local angles held when Awake runs.
		this.labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitEZType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitMinEulerAngles = base.transform.localEulerAngles;
		Lab3D.AddTCBoxA(this.labObj, "酒精灯底座");
		this.labObj.isMenuEnable = true;
		this.labObj.labMenu = new LabMenu();
		this.labObj.labMenu.menuPosition = new Vector3(30f, 30f, 0f);
		// iCount must match the length of strMenu and iMenuState, all three here.
		this.labObj.labMenu.iCount = 3;
		this.labObj.labMenu.strMenu = new string[3];
		this.labObj.labMenu.iMenuState = new int[3];
		this.labObj.labMenu.isShowing = false;
		this.labObj.labMenu.strMenu[0] = "修改属性";
		this.labObj.labMenu.iMenuState[0] = 2;
		this.labObj.labMenu.strMenu[1] = "删除";
		this.labObj.labMenu.iMenuState[1] = 2;
		this.labObj.labMenu.strMenu[2] = "运行步骤";
		this.labObj.labMenu.iMenuState[2] = 2;
		this.labObj.settingDialogName = "";
		this.labObj.chemContainer.isShowWDAndQY = false;
		// Registering in Lab3D.labObjs is what makes the object visible to the shared lab logic.
		Lab3D.labObjs.Add(this.labObj);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Start()
	{
		// Start runs after every Awake, and the 0.01 added below is the full amount that Update
		// divides by to get the fill ratio.
		this.labObj.mass = 0.01f;
		this.labObj.chemContainer.fMaxV = 1f;
		this.labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
		this.labObj.chemContainer.ClearYP();
		this.labObj.chemContainer.AddYP("酒精", 0.01f);
		this.labObj.chemContainer.isMiFeng = true;
		// Resetting to identity before Rotate restores the pose recorded in Awake rather than
		// stacking onto the current rotation.
		this.labObj.gmeObj.transform.rotation = Quaternion.identity;
		this.labObj.gmeObj.transform.position = this.labObj.position0;
		this.labObj.gmeObj.transform.localScale = this.labObj.scale0;
		this.labObj.gmeObj.transform.Rotate(this.labObj.eulerAngles0);
		// The index is looked up only after AddYP, so the entry exists.
		this.labObj.chemContainer.iType[this.labObj.chemContainer.GetYPIndex("酒精")] = 1;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Update()
	{
		float jiuJingMol = this.labObj.chemContainer.yp_mol[this.labObj.chemContainer.GetYPIndex("酒精")];
		// Fill ratio is jiuJingMol / 0.01, the amount added in Start. At a ratio of 0.5 the offset is
		// 0.04 - 0.04 * 0.5 = 0.02, so the shape drops 0.02 local units; at a ratio of 1 it does
		// not move.
		Vector3 b = new Vector3(0f, 0.04f - 0.04f * (jiuJingMol / 0.01f), 0f);
		this.gmeShapeTieSi.transform.position = base.transform.TransformPoint(b * -1f);
		// The x scale uses the same ratio as the vertex scaling below, so the two shrink together.
		this.gmeShapeTieSi.transform.localScale = new Vector3(jiuJingMol / 0.01f, 1f, 1f);
		// Vertex x and y follow the same ratio, taken from the vertices read in Awake, so the shape is
		// whole at a ratio of 1 and thins with the amount left rather than frame by frame.
		Vector3[] shrunk = (Vector3[])this.vertices.Clone();
		for (int i = 0; i < this.mesh.vertexCount; i++)
		{
			shrunk[i].x = this.vertices[i].x * (jiuJingMol / 0.01f);
			shrunk[i].y = this.vertices[i].y * (jiuJingMol / 0.01f);
		}
		// Changes to the cloned array take effect only when it is assigned back to the mesh.
		this.mesh.vertices = shrunk;
		LabObjectChem labObjectChem = null;
		float posZ;
		bool justSubmerged = false;
		// The previous parent is kept so a change of container can be detected after the lookup.
		string parentName = this.labObj.parentName;
		posZ = 0f;
		// Returns the container holding gmeIn's position, or null, and sets posZ; a posZ above
		// zero is treated as above the liquid.
		labObjectChem = LabRongQi.WorldPositionInWitchRongQiByHRStep(this.labObj, this.gmeIn.transform.position, out posZ);
		justSubmerged = false;
		if (labObjectChem != null)
		{
			this.labObj.parentName = labObjectChem.name;
			this.labObj.chemContainer.parentLabObj = labObjectChem;
			if (posZ > 0f)
			{
				this.labObj.chemContainer.isInParentLiquid = false;
			}
			else
			{
				if (!this.labObj.chemContainer.isInParentLiquid)
				{
					// Set only on the frame the object goes from outside to inside the liquid.
					justSubmerged = true;
				}
				this.labObj.chemContainer.isInParentLiquid = true;
			}
		}
		else
		{
			this.labObj.parentName = "";
			this.labObj.chemContainer.parentLabObj = null;
			this.labObj.chemContainer.isInParentLiquid = false;
			labObjectChem = null;
		}
		// The non-short-circuit | evaluates both sides; either a new parent or fresh submersion
		// flags the reaction for recalculation.
		if (parentName != this.labObj.parentName | justSubmerged)
		{
			this.labObj.chemContainer.isAutoFanYingNeedUpdate = true;
			justSubmerged = false;
		}
		// Link data is pushed first, the transform then follows links, position and velocity are
		// clamped, and the properties are refreshed again so linked objects read the final
		// position.
		this.UpdateLinkByPropertys();
		this.UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(this.labObj);
		this.UpdateTransFormForLink();
		Lab3D.FixPosition(this.labObj);
		Lab3D.FixVelocity(this.labObj);
		this.UpdateLinkByPropertys();
		this.UpdateLinkToPropertys();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkByPropertys()
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkToPropertys()
	{
		// Each link-to property takes this object's current world position.
		foreach (Lab3D.LinkToProperty linkToProperty in this.labObj.linkToPropertys)
		{
			linkToProperty.position = this.labObj.gmeObj.transform.position;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateTransFormForLink()
	{
		// While on that layer with the mouse down, links do not move the object.
		if (base.gameObject.layer == LayerMask.NameToLayer("HaveNotUseLayer") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		using (List<Lab3D.LinkedTo>.Enumerator linkedToEnumerator = this.labObj.linkedTos.GetEnumerator())
		{
			while (linkedToEnumerator.MoveNext())
			{
				Lab3D.LinkedTo linkedTo = linkedToEnumerator.Current;
				// For other link types the object is made kinematic and snapped to the linked
				// point plus its stored offset.
				if (linkedTo.linkType != "瓶盖与瓶的连接点")
				{
					this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
					this.labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
				}
				else if (this.labObj.gmeObj.layer == LayerMask.NameToLayer("HaveNotUseLayer") || this.labObj.linkedTos.Count == 1)
				{
					LabObject labObject = Lab3D.FindLabObjectByGuid(linkedTo.guid);
					// An unknown guid leaves the position unchanged; otherwise only z is copied
					// from the linked object.
					if (labObject != null)
					{
						GameObject gmeObj = labObject.gmeObj;
						this.labObj.gmeObj.transform.position = new Vector3(this.labObj.gmeObj.transform.position.x, this.labObj.gmeObj.transform.position.y, gmeObj.transform.position.z);
					}
				}
			}
		}
	}
}
