/*
 * Sets up and runs one lab container object. Awake picks a capacity variant from the GameObject's
 * name prefix, renames the object with a running counter, and builds a LabObjectChem record with
 * limits, link points and a menu, then registers it in Lab3D.labObjs. Start fills the labRongQi
 * shape, volume and tilt tables, scaled by the body mesh, and prepares the particle systems. Awake
 * must run first, because Start reads labObj and the scale factors that Awake sets. Each Update
 * recomputes sealing, menu states, forced tilt, drawing, drag physics, a timed shake and link
 * enabling, then re-syncs link points around Lab3D's link and position fixes.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Rendering;

public partial class chm_chu_039_ShiGuan : MonoBehaviour
{
	/// <summary>
	/// Start calls Stop on this with no null check, so it must be assigned. Update stops it while
	/// the container is sealed and otherwise passes it to DrawZhengQi every frame.
	/// </summary>
	public ParticleSystem psParticleSteam;

	/// <summary>
	/// Child found by name prefix in Awake. Its localScale sets both mesh scale factors, and Update
	/// switches its Renderer's shadow mode.
	/// </summary>
	private GameObject gmeBody;

	/// <summary>
	/// Child whose world position anchors link-to entries 0, 1, 3 and 4. It also supplies the
	/// offset vector used when UpdateTransFormForLink places the object.
	/// </summary>
	private GameObject linkToCenter;

	/// <summary>
	/// Child at the mouth. Its position becomes the single link-by point, and Update compares it
	/// with a linked object's position to decide isMiFeng.
	/// </summary>
	private GameObject linkByCenterShiGuanKou;

	/// <summary>
	/// Temporary parent instantiated from Resources when a shake starts. The object swings with it
	/// each frame, and it is destroyed when the shake ends.
	/// </summary>
	private GameObject gmeShake;

	private GameObject gmeLiquidMesh;

	/// <summary>
	/// Ratio of the body's local x scale to 0.024. For example, a scale of 0.048 gives 2, which
	/// doubles every radial entry in the Start tables and the menu offset.
	/// </summary>
	private float initMeshScaleX;

	/// <summary>
	/// Ratio of the body's local y scale to 0.02146, applied to every height entry in the Start
	/// tables.
	/// </summary>
	private float initMeshScaleY;

	/// <summary>
	/// fml divided by 98.125, so the largest variant gets 1. For the 6.28 variant it is about
	/// 0.064, which turns the 98 volume row into about 6.27.
	/// </summary>
	private float initmlScale;

	private GameObject gmeGasMesh;

	private GameObject gmeSolidMesh;

	private GameObject gmeSolidMeshFenMo;

	private GameObject[] gmeSolidMeshKeLi = new GameObject[10];

	private GameObject gmePSQiPaoTypeA;

	private GameObject gmePSQiPaoTypeB;

	private GameObject gmePSChenDianTypeA;

	private GameObject gmePSChenDianTypeB;

	private LabObjectChem labObj;

	/// <summary>
	/// Set by the name-prefix chain in Awake and matched against the same keys to choose prefab,
	/// type and link ranges. Update runs float.Parse on its first two characters to set the shake
	/// height, so that substring must parse as a number.
	/// </summary>
	private string mlType;

	/// <summary>
	/// Capacity figure for each variant. Its only use is deriving initmlScale.
	/// </summary>
	private float fml;

	/// <summary>
	/// Margin trimmed from the desktop bounds in x and z. Every variant sets 0.03; it stays 0 if no
	/// variant matched.
	/// </summary>
	private float halfR;

	/// <summary>
	/// Time.time when the current shake began. Update compares the elapsed time with
	/// labRongQi.lifeTimeZD.
	/// </summary>
	private float startTimeZD;

	/// <summary>
	/// True from the moment gmeShake is created until it is destroyed. It keeps the shake from
	/// being started twice.
	/// </summary>
	private bool isShaking;
	/// <summary>
	/// Pose saved just before a shake, restored exactly when the shake ends.
	/// </summary>
	private Vector3 backupPosition, backupeulerAngles;

	/// <summary>
	/// Set while the object is being dragged. For the link type that uses the 4/3 offset, it stops
	/// the snap until the object has settled at its target.
	/// </summary>
	private bool isFirstShiGuanJia;

	/// <summary>
	/// Seconds counted with Time.deltaTime toward the 2.8 s wait after a drag.
	/// </summary>
	private float timeJiShi;

	/// <summary>
	/// Resolves child objects, picks the variant, then fills labObj field by field and registers
	/// it. Entries are appended to the link lists in a fixed order, and later code reads them by
	/// index, so new entries must be appended after the existing ones.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Awake()
	{
		gmeBody = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49390));
		gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31716));
		gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31756));
		gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31796));
		gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31842));
		linkToCenter = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(22250));
		linkByCenterShiGuanKou = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49418));
		// The prefixes are tested in order, so if one prefix began another, the earlier branch
		// would win. Each branch renames the object with a post-incremented Lab3D.ObjNameNO. For
		// example, a counter of 5 names this object with 5 and leaves the counter at 6 for the
		// next one.
		if (base.gameObject.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49488)))
		{
			mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49518);
			fml = 6.28f;
			base.gameObject.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49532) + Lab3D.ObjNameNO++;
		}
		else if (base.gameObject.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49562)))
		{
			mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49592);
			fml = 10.85f;
			base.gameObject.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49606) + Lab3D.ObjNameNO++;
		}
		else if (base.gameObject.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49636)))
		{
			mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49668);
			fml = 21.2f;
			base.gameObject.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49684) + Lab3D.ObjNameNO++;
		}
		else if (base.gameObject.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49716)))
		{
			mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49748);
			fml = 36.6f;
			base.gameObject.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49764) + Lab3D.ObjNameNO++;
		}
		else if (base.gameObject.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49796)))
		{
			mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49828);
			fml = 50.24f;
			base.gameObject.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49844) + Lab3D.ObjNameNO++;
		}
		else if (base.gameObject.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49876)))
		{
			mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49908);
			fml = 98.125f;
			base.gameObject.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49924) + Lab3D.ObjNameNO++;
		}
		// These lookups and the scale reads below run after the variant is chosen, so fml is
		// already set when initmlScale is derived.
		gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916));
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31940));
		initMeshScaleX = gmeBody.transform.localScale.x / 0.024f;
		initMeshScaleY = gmeBody.transform.localScale.y / 0.02146f;
		initmlScale = fml / 98.125f;
		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31958));
		gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31980));
		// Exactly ten granule children are looked up, their prefix suffixed 0 to 9, matching the
		// fixed array size.
		for (int i = 0; i < 10; i++)
		{
			gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32012) + i);
		}
		labObj = new LabObjectChem();
		labObj.gmeObj = base.gameObject;
		labObj.name = base.gameObject.name;
		// ObjNameNO was already incremented during the rename, so subtracting 1 reuses the same
		// number in the display name.
		labObj.showName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49956) + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		// Back-reference, so chemContainer code can reach its owning object.
		labObj.chemContainer.labObj = labObj;
		// Uses the same keys as the rename chain, so each named variant hits exactly one branch.
		// If none matched, mlType is null, the error is logged, prefabName and type stay unset and
		// halfR stays 0.
		string mlKey = mlType;
		if (mlKey == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49518))
		{
			labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49964);
			labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(24382);
			halfR = 0.03f;
		}
		else if (mlKey == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49592))
		{
			labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50044);
			labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(24410);
			halfR = 0.03f;
		}
		else if (mlKey == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49668))
		{
			labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50124);
			labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20664);
			halfR = 0.03f;
		}
		else if (mlKey == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49748))
		{
			labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50206);
			labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20634);
			halfR = 0.03f;
		}
		else if (mlKey == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49828))
		{
			labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50288);
			labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20604);
			halfR = 0.03f;
		}
		else if (mlKey == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49908))
		{
			labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50370);
			labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20574);
			halfR = 0.03f;
		}
		else
		{
			Debug.LogError(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50452));
		}
		// Initial pose. Start writes it back to the transform.
		labObj.position0 = base.transform.position;
		labObj.eulerAngles0 = base.transform.eulerAngles;
		labObj.scale0 = base.transform.localScale;
		labObj.isCastShadows = true;
		labObj.isRigidbody = true;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		// Takes the mass from the Rigidbody when there is one and falls back to 1.
		Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
		if (rigidbody != null)
		{
			labObj.mass = rigidbody.mass;
		}
		else
		{
			labObj.mass = 1f;
		}
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// Desktop box shrunk by halfR in x and z only. For example, a desktopMin.x of -0.5 becomes
		// -0.47, while y keeps the raw desktop limits.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
		// x and y rotation are fixed and z is left free, which is the axis the forced tilt in
		// Update turns. Linear and angular velocity are fixed with zero minimums.
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinVelocity = Vector3.zero;
		labObj.limitAVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitAVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitAVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinAngleVelocity = Vector3.zero;

		// One link-by point at the mouth, taking at most one linked object. A candidate is
		// accepted inside x and z of plus or minus 0.02 and y from -0.05 to 0.03.
		Lab3D.LinkByProperty linkByProperty = new Lab3D.LinkByProperty();
		linkByProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20550);
		linkByProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49418);
		linkByProperty.maxLinkCount = 1;
		linkByProperty.rangeMin.x = -0.02f;
		linkByProperty.rangeMax.x = 0.02f;
		linkByProperty.rangeMin.y = -0.05f;
		linkByProperty.rangeMax.y = 0.03f;
		linkByProperty.rangeMin.z = -0.02f;
		linkByProperty.rangeMax.z = 0.02f;
		labObj.linkByPropertys.Add(linkByProperty);

		// First link-to entry, which slides along y. Its range grows with the variant, from plus
		// or minus 0.04 to plus or minus 0.1, and both the rangeMin/rangeMax pair and the
		// _rangeMin/_rangeMax pair get the same values.
		Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(21152);
		linkToProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(22250);
		linkToProperty.position = base.gameObject.transform.position;
		linkToProperty.yRevType = Lab3D.RevType.HuaDong;
		if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49518))
		{
			linkToProperty.rangeMin.y = -0.04f;
			linkToProperty.rangeMax.y = 0.04f;
			linkToProperty._rangeMin.y = -0.04f;
			linkToProperty._rangeMax.y = 0.04f;
		}
		else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49592))
		{
			linkToProperty.rangeMin.y = -0.048f;
			linkToProperty.rangeMax.y = 0.048f;
			linkToProperty._rangeMin.y = -0.048f;
			linkToProperty._rangeMax.y = 0.048f;
		}
		else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49668))
		{
			linkToProperty.rangeMin.y = -0.06f;
			linkToProperty.rangeMax.y = 0.06f;
			linkToProperty._rangeMin.y = -0.06f;
			linkToProperty._rangeMax.y = 0.06f;
		}
		else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49748))
		{
			linkToProperty.rangeMin.y = -0.072f;
			linkToProperty.rangeMax.y = 0.072f;
			linkToProperty._rangeMin.y = -0.072f;
			linkToProperty._rangeMax.y = 0.072f;
		}
		else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49828))
		{
			linkToProperty.rangeMin.y = -0.08f;
			linkToProperty.rangeMax.y = 0.08f;
			linkToProperty._rangeMin.y = -0.08f;
			linkToProperty._rangeMax.y = 0.08f;
		}
		else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49908))
		{
			linkToProperty.rangeMin.y = -0.1f;
			linkToProperty.rangeMax.y = 0.1f;
			linkToProperty._rangeMin.y = -0.1f;
			linkToProperty._rangeMax.y = 0.1f;
		}
		linkToProperty.ryRevType = 1;
		linkToProperty.ry = 0f;
		linkToProperty.isCheckByColliderTrigger = true;
		labObj.linkToPropertys.Add(linkToProperty);

		// Second entry. It has the same sliding ranges as the first but a different link type.
		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(21776);
		linkToProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(22250);
		linkToProperty.position = base.gameObject.transform.position;
		linkToProperty.yRevType = Lab3D.RevType.HuaDong;
		if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49518))
		{
			linkToProperty.rangeMin.y = -0.04f;
			linkToProperty.rangeMax.y = 0.04f;
			linkToProperty._rangeMin.y = -0.04f;
			linkToProperty._rangeMax.y = 0.04f;
		}
		else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49592))
		{
			linkToProperty.rangeMin.y = -0.048f;
			linkToProperty.rangeMax.y = 0.048f;
			linkToProperty._rangeMin.y = -0.048f;
			linkToProperty._rangeMax.y = 0.048f;
		}
		else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49668))
		{
			linkToProperty.rangeMin.y = -0.06f;
			linkToProperty.rangeMax.y = 0.06f;
			linkToProperty._rangeMin.y = -0.06f;
			linkToProperty._rangeMax.y = 0.06f;
		}
		else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49748))
		{
			linkToProperty.rangeMin.y = -0.072f;
			linkToProperty.rangeMax.y = 0.072f;
			linkToProperty._rangeMin.y = -0.072f;
			linkToProperty._rangeMax.y = 0.072f;
		}
		else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49828))
		{
			linkToProperty.rangeMin.y = -0.08f;
			linkToProperty.rangeMax.y = 0.08f;
			linkToProperty._rangeMin.y = -0.08f;
			linkToProperty._rangeMax.y = 0.08f;
		}
		else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49908))
		{
			linkToProperty.rangeMin.y = -0.1f;
			linkToProperty.rangeMax.y = 0.1f;
			linkToProperty._rangeMin.y = -0.1f;
			linkToProperty._rangeMax.y = 0.1f;
		}
		linkToProperty.ryRevType = 1;
		linkToProperty.ry = 0f;
		linkToProperty.isCheckByColliderTrigger = true;
		labObj.linkToPropertys.Add(linkToProperty);

		// Third entry, a fixed point on all three axes at the object's origin. It is not checked
		// by trigger. UpdateTransFormForLink handles this link type by zeroing the tilt first and
		// snapping the object on a later frame.
		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31258);
		linkToProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(21866);
		linkToProperty.position = base.gameObject.transform.position;
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin = new Vector3(0f, 0f, 0f);
		linkToProperty.isCheckByColliderTrigger = false;
		labObj.linkToPropertys.Add(linkToProperty);

		// Fourth entry, anchored at linkToCenter instead of the origin. UpdateTransFormForLink
		// places this link type with the 4/3 offset and the post-drag wait.
		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50516);
		linkToProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(22250);
		linkToProperty.position = linkToCenter.transform.position;
		linkToProperty.yRevType = Lab3D.RevType.HuaDong;
		if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49518))
		{
			linkToProperty.rangeMin.y = -0.04f;
			linkToProperty.rangeMax.y = 0.04f;
			linkToProperty._rangeMin.y = -0.04f;
			linkToProperty._rangeMax.y = 0.04f;
		}
		else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49592))
		{
			linkToProperty.rangeMin.y = -0.048f;
			linkToProperty.rangeMax.y = 0.048f;
			linkToProperty._rangeMin.y = -0.048f;
			linkToProperty._rangeMax.y = 0.048f;
		}
		else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49668))
		{
			linkToProperty.rangeMin.y = -0.06f;
			linkToProperty.rangeMax.y = 0.06f;
			linkToProperty._rangeMin.y = -0.06f;
			linkToProperty._rangeMax.y = 0.06f;
		}
		else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49748))
		{
			linkToProperty.rangeMin.y = -0.072f;
			linkToProperty.rangeMax.y = 0.072f;
			linkToProperty._rangeMin.y = -0.072f;
			linkToProperty._rangeMax.y = 0.072f;
		}
		else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49828))
		{
			linkToProperty.rangeMin.y = -0.08f;
			linkToProperty.rangeMax.y = 0.08f;
			linkToProperty._rangeMin.y = -0.08f;
			linkToProperty._rangeMax.y = 0.08f;
		}
		else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49908))
		{
			linkToProperty.rangeMin.y = -0.1f;
			linkToProperty.rangeMax.y = 0.1f;
			linkToProperty._rangeMin.y = -0.1f;
			linkToProperty._rangeMax.y = 0.1f;
		}
		linkToProperty.ryRevType = 1;
		linkToProperty.ry = 0f;
		linkToProperty.isCheckByColliderTrigger = true;
		labObj.linkToPropertys.Add(linkToProperty);

		// UpdateLinkToPropertys writes index 4, so a fifth link-to entry must exist by the time it
		// runs. Awake adds four itself before this call.
		Lab3D.AddTCBoxA(labObj, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(22250));
		// intDates[0] holds the target tilt in degrees. Update treats 0, -45 and -95 as forced
		// angles and 0 or 180 as untilted. floatDates[0] is not read in this class.
		labObj.intDates.Add(0);
		labObj.floatDates.Add(0f);
		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu();
		// Ten menu slots are allocated but only 0 to 3 are filled. Update keeps those four in step
		// with the state.
		labObj.labMenu.menuPosition = new Vector3(30f * initMeshScaleX, 30f * initMeshScaleX, 0f);
		labObj.labMenu.iCount = 10;
		labObj.labMenu.strMenu = new string[10];
		labObj.labMenu.iMenuState = new int[10];
		labObj.labMenu.strMenu[0] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32156);
		labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu[1] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32264);
		labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu[2] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50650);
		labObj.labMenu.iMenuState[2] = 2;
		labObj.labMenu.strMenu[3] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50766);
		labObj.labMenu.iMenuState[3] = 2;
		labObj.settingDialogName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32692);
		// Registration is what makes the object reachable through Lab3D's global lists and guid
		// lookups.
		Lab3D.labObjs.Add(labObj);
	}

	/// <summary>
	/// Builds the container geometry tables, caches the particle modules, restores the saved pose,
	/// then runs one Update directly, so the first frame already has meshes and link positions.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Start()
	{
		psParticleSteam.Stop();
		int row = 0;
		// Ten height and radius rows. Heights climb from 0.002 to 0.01 and then jump to 0.1991,
		// while radii widen to 0.0113 and stay there. With both scales at 1, row 0 is (0.002,
		// 0.0031). CreatInitMesh must run after every row is filled.
		labObj.labRongQi.HRCount = 10;
		labObj.labRongQi.degStep = 3f;
		labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
		labObj.labRongQi.HRStep[row, 0] = 0.002f * initMeshScaleY;
		labObj.labRongQi.HRStep[row, 1] = 0.0031f * initMeshScaleX;
		row++;
		labObj.labRongQi.HRStep[row, 0] = 0.003f * initMeshScaleY;
		labObj.labRongQi.HRStep[row, 1] = 0.0062f * initMeshScaleX;
		row++;
		labObj.labRongQi.HRStep[row, 0] = 0.004f * initMeshScaleY;
		labObj.labRongQi.HRStep[row, 1] = 0.0075f * initMeshScaleX;
		row++;
		labObj.labRongQi.HRStep[row, 0] = 0.005f * initMeshScaleY;
		labObj.labRongQi.HRStep[row, 1] = 0.0085f * initMeshScaleX;
		row++;
		labObj.labRongQi.HRStep[row, 0] = 0.006f * initMeshScaleY;
		labObj.labRongQi.HRStep[row, 1] = 0.00935f * initMeshScaleX;
		row++;
		labObj.labRongQi.HRStep[row, 0] = 0.007f * initMeshScaleY;
		labObj.labRongQi.HRStep[row, 1] = 0.01f * initMeshScaleX;
		row++;
		labObj.labRongQi.HRStep[row, 0] = 0.008f * initMeshScaleY;
		labObj.labRongQi.HRStep[row, 1] = 0.0106f * initMeshScaleX;
		row++;
		labObj.labRongQi.HRStep[row, 0] = 0.009f * initMeshScaleY;
		labObj.labRongQi.HRStep[row, 1] = 0.0111f * initMeshScaleX;
		row++;
		labObj.labRongQi.HRStep[row, 0] = 0.01f * initMeshScaleY;
		labObj.labRongQi.HRStep[row, 1] = 0.0113f * initMeshScaleX;
		row++;
		labObj.labRongQi.HRStep[row, 0] = 0.1991f * initMeshScaleY;
		labObj.labRongQi.HRStep[row, 1] = 0.0113f * initMeshScaleX;
		labObj.labRongQi.CreatInitMesh(true, true, true);
		// Two height and volume rows: 0 at height 0.002 and 98 times initmlScale at 0.198. For the
		// largest variant the top volume is 98.
		labObj.labRongQi.HVCount = 2;
		labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
		row = 0;
		labObj.labRongQi.HVStep[row, 0] = 0.002f * initMeshScaleY;
		labObj.labRongQi.HVStep[row, 1] = 0f;
		row++;
		labObj.labRongQi.HVStep[row, 0] = 0.198f * initMeshScaleY;
		labObj.labRongQi.HVStep[row, 1] = 98f * initmlScale;
		// Six angle and volume rows. The angle falls from 90 to 30 as the volume rises from 0 to
		// 98 times initmlScale, and the third column is 0 throughout.
		labObj.labRongQi.QDCount = 6;
		labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
		row = 0;
		labObj.labRongQi.QDStep[row, 0] = 90f;
		labObj.labRongQi.QDStep[row, 1] = 0f;
		labObj.labRongQi.QDStep[row, 2] = 0f;
		row++;
		labObj.labRongQi.QDStep[row, 0] = 85f;
		labObj.labRongQi.QDStep[row, 1] = 30f * initmlScale;
		labObj.labRongQi.QDStep[row, 2] = 0f;
		row++;
		labObj.labRongQi.QDStep[row, 0] = 80f;
		labObj.labRongQi.QDStep[row, 1] = 60f * initmlScale;
		labObj.labRongQi.QDStep[row, 2] = 0f;
		row++;
		labObj.labRongQi.QDStep[row, 0] = 75f;
		labObj.labRongQi.QDStep[row, 1] = 80f * initmlScale;
		labObj.labRongQi.QDStep[row, 2] = 0f;
		row++;
		labObj.labRongQi.QDStep[row, 0] = 70f;
		labObj.labRongQi.QDStep[row, 1] = 90f * initmlScale;
		labObj.labRongQi.QDStep[row, 2] = 0f;
		row++;
		labObj.labRongQi.QDStep[row, 0] = 30f;
		labObj.labRongQi.QDStep[row, 1] = 98f * initmlScale;
		labObj.labRongQi.QDStep[row, 2] = 0f;
		// Three rows symmetric about 0, pairing angles of -95.1, 0 and 95.1 with scaled offsets of
		// 0.0115, 0 and -0.0115.
		labObj.labRongQi.QDSolidCount = 3;
		labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
		row = 0;
		labObj.labRongQi.QDSolidStep[row, 0] = -95.1f;
		labObj.labRongQi.QDSolidStep[row, 1] = 0.0115f * initMeshScaleX;
		row++;
		labObj.labRongQi.QDSolidStep[row, 0] = 0f;
		labObj.labRongQi.QDSolidStep[row, 1] = 0f;
		row++;
		labObj.labRongQi.QDSolidStep[row, 0] = 95.1f;
		labObj.labRongQi.QDSolidStep[row, 1] = -0.0115f * initMeshScaleX;
		// Sits at the top row's height (0.1991 scaled). Update uses half of its y as the pivot
		// height for the forced tilt.
		labObj.labRongQi.talmeRelPoint = new Vector2(-0.0111f * initMeshScaleX, 0.1991f * initMeshScaleY);
		labObj.labRongQi.yBottomQD = 0.002f * initMeshScaleY;
		labObj.labRongQi.maxHeightQD = 0.25f * initMeshScaleY;
		labObj.labRongQi.SQXb2 = 0.2f;
		labObj.labRongQi.daoGuanAxisMin = new Vector3(0f, 0.002f * initMeshScaleY, 0f);
		labObj.labRongQi.daoGuanAxisMax = new Vector3(0f, 0.1988f * initMeshScaleY, 0f);
		labObj.labRongQi.daoGuanAxisR = 0.009f * initMeshScaleX;
		// Reads the last HVStep row, so this must follow that table. The factor 1E-06 turns a top
		// volume of 98 into 9.8E-05.
		labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1E-06f;
		// Runs after fMaxV is set, since it receives the same chemContainer.
		LabRongQi.initGasDX(labObj.chemContainer);
		labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0f, 0.001f, 0f);
		labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0f, 0.001f, 0f);
		labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0f, 0.01f, 0f);
		labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0f, 0.01f, 0f);
		// Each of the four systems has its emission and shape modules cached and is stopped, so
		// nothing plays until the Draw calls in Update start it.
		labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
		labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
		labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
		labObj.labRongQi.psSolidQiPao.Stop();
		labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
		labObj.labRongQi.emLiquidQiPao = labObj.labRongQi.psLiquidQiPao.emission;
		labObj.labRongQi.shapeLiquidQiPao = labObj.labRongQi.psLiquidQiPao.shape;
		labObj.labRongQi.psLiquidQiPao.Stop();
		labObj.labRongQi.psChenDianTypeA = gmePSChenDianTypeA.GetComponent<ParticleSystem>();
		labObj.labRongQi.emChenDianTypeA = labObj.labRongQi.psChenDianTypeA.emission;
		labObj.labRongQi.shapeChenDianTypeA = labObj.labRongQi.psChenDianTypeA.shape;
		labObj.labRongQi.psChenDianTypeA.Stop();
		labObj.labRongQi.psChenDianTypeB = gmePSChenDianTypeB.GetComponent<ParticleSystem>();
		labObj.labRongQi.emChenDianTypeB = labObj.labRongQi.psChenDianTypeB.emission;
		labObj.labRongQi.shapeChenDianTypeB = labObj.labRongQi.psChenDianTypeB.shape;
		labObj.labRongQi.psChenDianTypeB.Stop();
		// Rotation is rebuilt from identity using the saved Euler angles rather than copied.
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		// Awake set isRigidbody to true, so this path always runs, and GetComponent is used
		// without a null check.
		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}
		// Clamps the pose and velocity, then syncs the link points before the direct Update call.
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Update();
	}

	/// <summary>
	/// Adds colliders only from one named layer, with no duplicate check.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2988)))
		{
			labObj.gmeLinkByColliders.Add(other.gameObject);
		}
	}

	/// <summary>
	/// Removes only the first matching entry, so each exit undoes one earlier enter.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnTriggerExit(Collider other)
	{
		if (other.gameObject.layer != LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2988)))
		{
			return;
		}
		for (int i = 0; i < labObj.gmeLinkByColliders.Count; i++)
		{
			if (labObj.gmeLinkByColliders[i] == other.gameObject)
			{
				labObj.gmeLinkByColliders.RemoveAt(i);
				return;
			}
		}
	}

	/// <summary>
	/// Runs after Update each frame and passes each particle system together with its child's local
	/// position and a per-system mode number (0, 0, 1, 2) to LabRongQi.PSXiuZheng.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void LateUpdate()
	{
		LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
	}

	/// <summary>
	/// Per-frame order: sealing state, menu states, forced tilt, drawing, drag physics, shadows,
	/// shake, link enabling, then link and position fixes. Drawing reads forceDeg after the tilt
	/// step has set it.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Update()
	{
		// Cleared each frame. It is set again only when the first linked-by object with the given
		// name prefix has its own linked-bys and sits within 0.001 of the mouth. The loop stops at
		// that first match even when it is too far away.
		labObj.chemContainer.isMiFeng = false;
		for (int i = 0; i < labObj.linkedBys.Count; i++)
		{
			if (Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid) == null)
			{
				continue;
			}
			LabObject labObject = Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid);
			if (labObject.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20480)) && labObject.linkedBys.Count > 0)
			{
				if (Vector3.Distance(linkByCenterShiGuanKou.transform.position, labObject.gmeObj.transform.position) < 0.001f)
				{
					labObj.chemContainer.isMiFeng = true;
				}
				break;
			}
		}
		// While tilted to any angle other than 0 or 180, the first link-to entry stays disabled.
		if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
		{
			labObj.linkToPropertys[0].isEnable = false;
		}
		// Slot 0 is reset to enabled, then forced to 0 by any blocking condition: sealed,
		// isTalmeRel, isDaoZhi, anything linked by, more than one link-to, or a single link-to of
		// another type. Slots marked Hide are left alone.
		if (labObj.isMenuEnable && labObj.isMenuAutoControl)
		{
			if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
				if (labObj.chemContainer.isMiFeng)
				{
					labObj.labMenu.iMenuState[0] = 0;
				}
				if (labObj.labRongQi.isTalmeRel)
				{
					labObj.labMenu.iMenuState[0] = 0;
				}
				if (labObj.labRongQi.isDaoZhi)
				{
					labObj.labMenu.iMenuState[0] = 0;
				}
				if (labObj.linkedBys.Count > 0)
				{
					labObj.labMenu.iMenuState[0] = 0;
				}
				if (labObj.linkedTos.Count > 1)
				{
					labObj.labMenu.iMenuState[0] = 0;
				}
				if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
				{
					labObj.labMenu.iMenuState[0] = 0;
				}
			}
			// Slots 2 and 3 are set to 0 when intDates[0] already equals their angle, 0 and -45
			// respectively.
			if (labObj.labMenu.iMenuState[2] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState[2] = 2;
				if (labObj.intDates[0] == 0)
				{
					labObj.labMenu.iMenuState[2] = 0;
				}
			}
			if (labObj.labMenu.iMenuState[3] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState[3] = 2;
				if (labObj.intDates[0] == -45)
				{
					labObj.labMenu.iMenuState[3] = 0;
				}
			}
			// Slot 1 is set to 0 unless the object is in isDaoZhi or isTalmeRel state.
			if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
				if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
				{
					labObj.labMenu.iMenuState[1] = 0;
				}
			}
		}
		// While isTalmeRel holds, forceDeg is set to 180 with forcing off, which also bypasses the
		// tilt branch below.
		if (labObj.labRongQi.isTalmeRel)
		{
			labObj.labRongQi.isForceDeg = false;
			labObj.labRongQi.forceDeg = 180f;
		}
		else if (!labObj.labRongQi.isZhenDang && ((labObj.intDates[0] == 0 && Mathf.Abs(labObj.labRongQi.forceDeg - 0f) > 1f) || (labObj.intDates[0] == -45 && Mathf.Abs(labObj.labRongQi.forceDeg - -45f) > 1f) || (labObj.intDates[0] == -95 && Mathf.Abs(labObj.labRongQi.forceDeg - -95f) > 1f)))
		{
			// Runs only when the target differs from forceDeg by more than 1 degree, so it fires
			// once per change. For example, a target of -45 with forceDeg at 0 rotates once, and
			// forceDeg becomes -45. The current z angle is undone around a pivot at half the
			// talmeRelPoint height, the rotation is reset, and the object is turned by the target
			// about that pivot.
			labObj.labRongQi.isForceDeg = true;
			labObj.labRongQi.forceDeg = labObj.intDates[0];
			Vector3 localPoint = new Vector3(0f, labObj.labRongQi.talmeRelPoint.y / 2f, 0f);
			Vector3 point = base.gameObject.transform.TransformPoint(localPoint);
			labObj.gmeObj.transform.RotateAround(point, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
			labObj.gmeObj.transform.rotation = Quaternion.identity;
			labObj.gmeObj.transform.RotateAround(point, Vector3.forward, labObj.intDates[0]);
		}
		// At -95 with nothing linked by, the liquid is cleared on every frame in that state.
		if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.forceDeg == -95f && labObj.linkedBys.Count == 0)
		{
			labObj.chemContainer.ClearLiquid();
		}
		labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
		labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
		labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
		// No steam is drawn while the container is sealed.
		if (labObj.chemContainer.isMiFeng)
		{
			psParticleSteam.Stop();
		}
		else
		{
			labObj.labRongQi.DrawZhengQi(psParticleSteam);
		}
		labObj.labRongQi.DealTalmeRel(labObj, 0f);
		labObj.labRongQi.DealYiChu(labObj);
		// While the object is on the named layer with the mouse down, gravity is off, the body
		// sleeps and velocity is zeroed. Otherwise the stored flags return and only the vertical
		// velocity is kept.
		if (base.gameObject.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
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
		if (Lab3D.isAlwaysShowShadow || base.gameObject.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
		}
		else
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
		}
		// A shake starts only when nothing is linked by and there is no link-to, or a single
		// link-to of the given type. In any other case the request is cancelled. The temporary
		// parent is raised by the parsed two-character value times 0.0075, so a parsed 20 lifts it
		// 0.15.
		if (labObj.labRongQi.isZhenDang && !isShaking)
		{
			if (labObj.linkedBys.Count == 0 && (labObj.linkedTos.Count == 0 || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))))
			{
				backupPosition = base.gameObject.transform.position;
				backupeulerAngles = base.gameObject.transform.eulerAngles;
				Vector3 shakePosition = base.gameObject.transform.position + new Vector3(0f, float.Parse(mlType.Substring(0, 2)) * 0.0075f, 0f);
				gmeShake = UnityEngine.Object.Instantiate(Resources.Load(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51122)), shakePosition, Quaternion.identity) as GameObject;
				base.gameObject.transform.parent = gmeShake.transform;
				isShaking = true;
				startTimeZD = Time.time;
			}
			else
			{
				labObj.labRongQi.isZhenDang = false;
				isShaking = false;
			}
		}
		// After lifeTimeZD seconds, the saved pose is restored and the parent is destroyed. Until
		// then, the object is re-parented, the parent's z angle is moved at speedZD degrees per
		// second between minRadZD and maxRadZD with boolZD as the direction, the local rotation is
		// zeroed and the object is unparented. This leaves it in world space with the parent's
		// swung position and angle.
		if (isShaking)
		{
			if (Time.time - startTimeZD > labObj.labRongQi.lifeTimeZD)
			{
				isShaking = false;
				base.gameObject.transform.position = backupPosition;
				base.gameObject.transform.eulerAngles = backupeulerAngles;
				UnityEngine.Object.Destroy(gmeShake);
				labObj.labRongQi.isZhenDang = false;
			}
			else
			{
				base.gameObject.transform.parent = gmeShake.transform;
				if (labObj.labRongQi.boolZD)
				{
					if (labObj.labRongQi.currentRadZD > 180f)
					{
						labObj.labRongQi.currentRadZD = -labObj.labRongQi.currentRadZD;
					}
					if (labObj.labRongQi.currentRadZD < labObj.labRongQi.maxRadZD)
					{
						labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
						gmeShake.transform.eulerAngles = new Vector3(0f, 0f, labObj.labRongQi.currentRadZD);
					}
					else
					{
						labObj.labRongQi.boolZD = false;
						labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
						gmeShake.transform.eulerAngles = new Vector3(0f, 0f, labObj.labRongQi.currentRadZD);
					}
				}
				else if (labObj.labRongQi.currentRadZD > labObj.labRongQi.minRadZD)
				{
					labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
					gmeShake.transform.eulerAngles = new Vector3(0f, 0f, labObj.labRongQi.currentRadZD);
				}
				else
				{
					labObj.labRongQi.boolZD = true;
					labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
					gmeShake.transform.eulerAngles = new Vector3(0f, 0f, labObj.labRongQi.currentRadZD);
				}
				base.gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
				base.gameObject.transform.parent = null;
			}
		}
		// During isTalmeRel or a shake, every link-by and every link-to except the given type is
		// disabled. Otherwise all are re-enabled and entry 0 is turned off again when tilted, so
		// the rule above still holds.
		if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
		{
			foreach (Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys)
			{
				linkByProperty.isEnable = false;
			}
			foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
			{
				if (linkToProperty.linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
				{
					linkToProperty.isEnable = false;
				}
			}
		}
		else
		{
			foreach (Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys)
			{
				linkByProperty.isEnable = true;
			}
			foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
			{
				linkToProperty.isEnable = true;
			}
			if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
			{
				labObj.linkToPropertys[0].isEnable = false;
			}
		}
		// Link points are synced before Lab3D.UpdateLinkTos and again after the position fixes, so
		// the stored points match the object's final pose for this frame.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}

	/// <summary>
	/// Moves the single link-by point to the mouth child. It is skipped when that child was not
	/// found.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkByPropertys()
	{
		if (linkByCenterShiGuanKou != null)
		{
			labObj.linkByPropertys[0].position = linkByCenterShiGuanKou.transform.position;
		}
	}

	/// <summary>
	/// Entries 0, 1, 3 and 4 follow linkToCenter and entry 2 follows the origin, matching their
	/// anchors in Awake. The list must hold at least five entries.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkToPropertys()
	{
		labObj.linkToPropertys[0].position = linkToCenter.transform.position;
		labObj.linkToPropertys[1].position = linkToCenter.transform.position;
		labObj.linkToPropertys[2].position = base.gameObject.transform.position;
		labObj.linkToPropertys[3].position = linkToCenter.transform.position;
		labObj.linkToPropertys[4].position = linkToCenter.transform.position;
	}

	/// <summary>
	/// Moves the object to its link targets. While it is being dragged it does nothing except arm
	/// the post-drag wait. Every link-to not of the given type makes the body kinematic and
	/// positions it by link type.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateTransFormForLink()
	{
		if (base.gameObject.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
		{
			isFirstShiGuanJia = true;
			timeJiShi = 0f;
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			if (linkedTo.linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				if (linkedTo.linkType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31258))
				{
					// When tilted, one call only zeroes the tilt, and the snap to position plus
					// relativePosition happens on a later call.
					if (base.transform.localEulerAngles.z != 0f)
					{
						base.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
					}
					else
					{
						labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
					}
				}
				else if (linkedTo.linkType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50516))
				{
					// Places the object so that the target lies 4/3 of the way from the origin to
					// linkToCenter, extended beyond it. For example, with the center 0.09 above
					// the origin, the target sits 0.12 above. After a drag it does not snap: it
					// waits 2.8 s and clears the flag only once it is within 0.001 of that point.
					if (!isFirstShiGuanJia)
					{
						labObj.gmeObj.transform.position = linkedTo.linkByProperty.position - (linkToCenter.transform.position - base.transform.position) * 4f / 3f;
					}
					else if (timeJiShi < 2.8f)
					{
						timeJiShi += Time.deltaTime;
					}
					else if (Vector3.Distance(linkedTo.linkByProperty.position, base.transform.position + (linkToCenter.transform.position - base.transform.position) * 4f / 3f) < 0.001f)
					{
						isFirstShiGuanJia = false;
					}
				}
				else
				{
					// Puts linkToCenter's world offset from the origin onto the target point plus
					// relativePosition.
					labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition - base.gameObject.transform.TransformVector(linkToCenter.transform.localPosition);
				}
			}
			else if ((labObj.gmeObj.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) || labObj.linkedTos.Count == 1) && Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
			{
				// For a link of the given type, when the object is on the named layer or this is
				// its only link, only z is copied from the holder and x and y are kept.
				GameObject holder = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, holder.transform.position.z);
			}
		}
	}
}
