/*
 * Sets up and runs one lab vessel in the 3D scene. Awake finds child parts by name prefix and
 * builds a LabObjectChem record holding position, rotation and velocity limits, two link-by
 * points, one link-to point and a five-entry menu, then adds that record to Lab3D.labObjs. Start
 * fills the container's height tables, restores the stored transform and runs Update once. Each
 * frame, Update refreshes the chemical contents and physics state, shows or hides the connector
 * cylinders, and moves the object to follow its links, with link positions re-synced before and
 * after the move.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Rendering;
using vJiGl01UUJfXfNWas3;

public class _YingZhiBoLiGuan_S : MonoBehaviour
{
	/// <summary>
	/// Body renderer whose shadow mode Update switches on or off each frame.
	/// </summary>
	private GameObject gmeBody;

	private LabObjectChem labObj;

	/// <summary>
	/// Anchor for link-by point 0; its world position is copied into linkByPropertys[0], and
	/// cylinder1 and sphere1 are looked up beneath it.
	/// </summary>
	private GameObject linkByCenter1;

	private GameObject linkByCenter2;

	/// <summary>
	/// Shared anchor whose position is written into the link-to entries.
	/// </summary>
	private GameObject linkToCenter;

	/// <summary>
	/// Connector meshes; each renderer is enabled only while something is linked at the matching
	/// link-by point.
	/// </summary>
	private GameObject cylinder1;

	private GameObject cylinder2;

	private GameObject sphere1;

	private GameObject sphere2;

	/// <summary>
	/// Starts null and is passed by ref to DrawAll, which is the only place that can assign it.
	/// </summary>
	private GameObject gmeLiquidMesh;

	/// <summary>
	/// Multiplier for some profile heights in Start; Awake sets it to 1, so those products are
	/// unchanged.
	/// </summary>
	private float initMeshScale;

	private GameObject gmeGasMesh;

	private GameObject gmeSolidMesh;

	private GameObject gmeSolidMeshFenMo;

	/// <summary>
	/// Ten particle objects, filled by index in Awake and passed by ref to DrawAll.
	/// </summary>
	private GameObject[] gmeSolidMeshKeLi;

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Awake()
	{
		gmeBody = Lab3D.GetChildGameObjectStartsWith(base.gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(57118));
		// ObjNameNO is post-incremented, so the name uses the current number; showName below
		// subtracts 1 to get the same one. Example: counter 4 gives suffix 4, the counter becomes
		// 5, and showName uses 5 - 1 = 4.
		base.gameObject.name = DyyVDbaRvM1YfIq9il.KX0HrYNeb(57136) + Lab3D.ObjNameNO++;
		linkByCenter1 = Lab3D.GetChildGameObjectStartsWith(base.gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(20310));
		linkByCenter2 = Lab3D.GetChildGameObjectStartsWith(base.gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(44970));
		linkToCenter = Lab3D.GetChildGameObjectStartsWith(base.gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(22250));
		cylinder1 = Lab3D.GetChildGameObjectStartsWith(linkByCenter1, DyyVDbaRvM1YfIq9il.KX0HrYNeb(20362));
		cylinder2 = Lab3D.GetChildGameObjectStartsWith(linkByCenter2, DyyVDbaRvM1YfIq9il.KX0HrYNeb(33772));
		sphere1 = Lab3D.GetChildGameObjectStartsWith(linkByCenter1, DyyVDbaRvM1YfIq9il.KX0HrYNeb(20384));
		sphere2 = Lab3D.GetChildGameObjectStartsWith(linkByCenter2, DyyVDbaRvM1YfIq9il.KX0HrYNeb(33794));
		gmeLiquidMesh = null;
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(base.gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(31940));
		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(base.gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(31958));
		gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(base.gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(31980));
		gmeSolidMeshKeLi = new GameObject[10];
		// Appends the index 0 to 9 to the same prefix, so the children must be numbered to match.
		for (int i = 0; i < 10; i++)
		{
			gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(base.gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(32012) + i);
		}
		initMeshScale = 1f;
		// position0, eulerAngles0 and scale0 capture the scene transform; Start writes them back.
		labObj = new LabObjectChem
		{
			gmeObj = base.gameObject,
			name = base.gameObject.name,
			showName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(57172) + (Lab3D.ObjNameNO - 1),
			parentName = "",
			prefabName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(57186),
			type = DyyVDbaRvM1YfIq9il.KX0HrYNeb(21794),
			position0 = base.transform.position,
			eulerAngles0 = base.transform.eulerAngles,
			scale0 = base.transform.localScale,
			isCastShadows = true,
			isRigidbody = true,
			isUseGravity = false,
			isKinematic = false
		};
		// Needs a Rigidbody on this object; GetComponent returns null otherwise and this line
		// throws.
		labObj.mass = labObj.gmeObj.GetComponent<Rigidbody>().mass;
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// Keeps the object inside the desktop box: 0.06 in from each x edge, 0.03 in from each z
		// edge, and 0.0222 above the desktop's minimum y. Example: desktopMin.x = 0 gives a
		// minimum x of 0.06.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.06f, Lab3D.labScene.desktopMin.y + 0.0222f, Lab3D.labScene.desktopMin.z + 0.03f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.06f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.03f);
		// Rotation is fixed at zero and velocity is fixed at zero on all axes.
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinVelocity = Vector3.zero;
		// Each of the two link-by points accepts one link, matched within ±0.01 in x and y but
		// only ±0.0001 in z.
		Lab3D.LinkByProperty linkByProperty = new Lab3D.LinkByProperty();
		linkByProperty.linkNameSW = DyyVDbaRvM1YfIq9il.KX0HrYNeb(20310);
		linkByProperty.linkType = DyyVDbaRvM1YfIq9il.KX0HrYNeb(20524);
		linkByProperty.maxLinkCount = 1;
		linkByProperty.rangeMin.x = -0.01f;
		linkByProperty.rangeMin.y = -0.01f;
		linkByProperty.rangeMin.z = -0.0001f;
		linkByProperty.rangeMax.x = 0.01f;
		linkByProperty.rangeMax.y = 0.01f;
		linkByProperty.rangeMax.z = 0.0001f;
		Lab3D.LinkByProperty item = linkByProperty;
		Lab3D.LinkByProperty linkByProperty2 = new Lab3D.LinkByProperty();
		linkByProperty2.linkNameSW = DyyVDbaRvM1YfIq9il.KX0HrYNeb(44970);
		linkByProperty2.linkType = DyyVDbaRvM1YfIq9il.KX0HrYNeb(20524);
		linkByProperty2.maxLinkCount = 1;
		linkByProperty2.rangeMin.x = -0.01f;
		linkByProperty2.rangeMin.y = -0.01f;
		linkByProperty2.rangeMin.z = -0.0001f;
		linkByProperty2.rangeMax.x = 0.01f;
		linkByProperty2.rangeMax.y = 0.01f;
		linkByProperty2.rangeMax.z = 0.0001f;
		Lab3D.LinkByProperty item2 = linkByProperty2;
		// Link-to point: x uses HuaDong within ±0.1 and y uses DingDian with minimum 0, with wider
		// _rangeMin/_rangeMax extents.
		Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = DyyVDbaRvM1YfIq9il.KX0HrYNeb(21776);
		linkToProperty.linkNameSW = DyyVDbaRvM1YfIq9il.KX0HrYNeb(22250);
		linkToProperty.position = base.gameObject.transform.position;
		linkToProperty.xRevType = Lab3D.RevType.HuaDong;
		linkToProperty.rangeMin.x = -0.1f;
		linkToProperty.rangeMax.x = 0.1f;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0f;
		linkToProperty._rangeMin = new Vector3(-0.09f, -0.03f, -0.03f);
		linkToProperty._rangeMax = new Vector3(0.09f, 0.03f, 0.03f);
		Lab3D.LinkToProperty item3 = linkToProperty;
		// The add order fixes indices 0 and 1, which UpdateLinkByPropertys relies on.
		labObj.linkByPropertys.Add(item);
		labObj.linkByPropertys.Add(item2);
		labObj.linkToPropertys.Add(item3);
		Lab3D.AddTCBoxA(labObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(21794));
		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu();
		// iCount must equal the length of strMenu and iMenuState, all five here.
		labObj.labMenu.iCount = 5;
		labObj.labMenu.strMenu = new string[5];
		labObj.labMenu.strMenu[0] = DyyVDbaRvM1YfIq9il.KX0HrYNeb(32374);
		labObj.labMenu.strMenu[1] = DyyVDbaRvM1YfIq9il.KX0HrYNeb(32156);
		labObj.labMenu.strMenu[2] = DyyVDbaRvM1YfIq9il.KX0HrYNeb(32478);
		labObj.labMenu.strMenu[3] = DyyVDbaRvM1YfIq9il.KX0HrYNeb(21320);
		labObj.labMenu.strMenu[4] = DyyVDbaRvM1YfIq9il.KX0HrYNeb(19370);
		labObj.labMenu.iMenuState = new int[5];
		labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.iMenuState[3] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.iMenuState[4] = LabMenu.MENU_STATE_ENABLE;
		labObj.settingDialogName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(32692);
		Lab3D.labObjs.Add(labObj);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Start()
	{
		// Each step table has rows of (height, value). HR stays at 1 from height 0 to 0.027; HV
		// goes from 0 at height 0 to 60 at height 0.027.
		labObj.labRongQi.HRCount = 2;
		labObj.labRongQi.degStep = 3f;
		labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
		labObj.labRongQi.HRStep[0, 0] = 0f * initMeshScale;
		labObj.labRongQi.HRStep[0, 1] = 1f;
		labObj.labRongQi.HRStep[1, 0] = 0.027f * initMeshScale;
		labObj.labRongQi.HRStep[1, 1] = 1f;
		labObj.labRongQi.HVCount = 2;
		labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
		labObj.labRongQi.HVStep[0, 0] = 0f * initMeshScale;
		labObj.labRongQi.HVStep[0, 1] = 0f;
		labObj.labRongQi.HVStep[1, 0] = 0.027f;
		labObj.labRongQi.HVStep[1, 1] = 60f;
		labObj.labRongQi.SQXb2 = 1.5f;
		// The maximum volume is set before initGasDX runs on the container.
		labObj.chemContainer.fMaxV = 0.00013f;
		LabRongQi.initGasDX(labObj.chemContainer);
		labObj.gmeObj.transform.position = labObj.position0;
		// Resetting to identity before Rotate makes the rotation equal eulerAngles0 instead of
		// adding to whatever rotation is already present.
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}
		// Limits are applied before the first link-position sync, so the synced points lie inside
		// the desktop box.
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		// Calling Update directly gives the object its contents, visuals and link state before the
		// first frame.
		Update();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Update()
	{
		LabRongQi.UpdateChemContainer(labObj.chemContainer, 0f);
		// The flag is cleared every frame and set again only while exactly two objects are linked
		// to this one.
		labObj.chemContainer.isMiFeng = false;
		if (labObj.linkedBys.Count == 2)
		{
			labObj.chemContainer.isMiFeng = true;
		}
		labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
		labObj.labRongQi.DealTalmeRel(labObj, 0f);
		labObj.labRongQi.DealYiChu(labObj);
		// While on that layer with the mouse down, gravity is off, the body sleeps and its
		// velocity is zeroed. Otherwise the stored flags come back and only vertical speed is
		// kept; for example (0.2, -1, 0.3) becomes (0, -1, 0).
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
		// This uses the same prefix as linkByCenter1, so cylinder1 mirrors link-by point 0; the
		// next check does the same for point 1.
		if (Lab3D.FindLinkedByByLinkNameSW(labObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(20310)) != null)
		{
			cylinder1.GetComponent<Renderer>().enabled = true;
		}
		else
		{
			cylinder1.GetComponent<Renderer>().enabled = false;
		}
		if (Lab3D.FindLinkedByByLinkNameSW(labObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(44970)) != null)
		{
			cylinder2.GetComponent<Renderer>().enabled = true;
		}
		else
		{
			cylinder2.GetComponent<Renderer>().enabled = false;
		}
		// The global flag forces shadows on; otherwise they are on only while the object is on
		// that layer.
		if (Lab3D.isAlwaysShowShadow)
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
		}
		else if (base.gameObject.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
		}
		else
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
		}
		// The first sync gives UpdateLinkTos current anchor positions. The second, after the
		// object moves and is clamped, leaves final positions for other objects to read.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkByPropertys()
	{
		labObj.linkByPropertys[0].position = linkByCenter1.transform.position;
		labObj.linkByPropertys[1].position = linkByCenter2.transform.position;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkToPropertys()
	{
		labObj.linkToPropertys[0].position = linkToCenter.transform.position;
		// Both entries take the same anchor position.
		labObj.linkToPropertys[1].position = linkToCenter.transform.position;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateTransFormForLink()
	{
		// Skips all link-following while the object is on that layer with the mouse down, so the
		// user's drag wins.
		if (base.gameObject.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo item in labObj.linkedTos)
		{
			// For other link types the object becomes kinematic and snaps to the partner point
			// plus the stored offset.
			if (item.linkType != DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = item.linkByProperty.position + item.relativePosition;
				continue;
			}
			// For this link type, only the z coordinate is copied from the partner, and only while
			// on that layer or when this is the only link.
			if (labObj.gmeObj.layer != LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && labObj.linkedTos.Count != 1)
			{
				continue;
			}
			GameObject linkedObj = Lab3D.FindLabObjectByGuid(item.guid).gmeObj;
			labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
		}
	}
}
