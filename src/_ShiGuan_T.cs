/*
 * Simulates one liquid container in the 3D lab scene. Awake reads the object's name prefix to pick
 * a capacity, renames the object with a running counter, and registers a LabObjectChem with
 * position and motion limits in Lab3D.labObjs. Start fills that object's labRongQi shape tables,
 * scaled by the body size and the capacity, wires up the four particle systems, and runs one
 * Update pass. Each Update copies tilt state from a holder object, sets the menu item states,
 * handles tilting, emptying, drawing, shadows and a timed shake, then clamps position and
 * velocity. LateUpdate hands each particle system to LabRongQi.PSXiuZheng after all Updates have
 * run.
 */
using UnityEngine;
using UnityEngine.Rendering;

public partial class _ShiGuan_T : MonoBehaviour
{
	private GameObject gmeBody;
	/// <summary>
	/// Pose saved when a shake starts and restored when it ends.
	/// </summary>
	private Vector3 backupPosition, backupeulerAngles;
	/// <summary>
	/// Temporary pivot object that is created for each shake and destroyed when the shake ends.
	/// </summary>
	private GameObject gmeShake;
	private GameObject gmeLiquidMesh;
	/// <summary>
	/// Ratios of the body's local scale to 0.024 (x) and 0.02146 (y). Every radius and height in
	/// the labRongQi tables is multiplied by them. For example, a body x scale of 0.048 gives 2 and
	/// doubles all radii.
	/// </summary>
	private float initMeshScaleX;
	private float initMeshScaleY;
	/// <summary>
	/// Capacity relative to 98.125. The volume tables multiply by this, so 98 at full scale becomes
	/// 98 * initmlScale.
	/// </summary>
	private float initmlScale;
	private GameObject gmeGasMesh;
	private GameObject gmeSolidMesh;
	private GameObject gmeSolidMeshFenMo;
	/// <summary>
	/// Ten granule child meshes, found by one name prefix with the suffixes 0 to 9.
	/// </summary>
	private GameObject[] gmeSolidMeshKeLi = new GameObject[10];
	private GameObject gmePSQiPaoTypeA;
	private GameObject gmePSQiPaoTypeB;
	public ParticleSystem psParticleSteam;
	private GameObject gmePSChenDianTypeA;
	private GameObject gmePSChenDianTypeB;
	private LabObjectChem labObj;
	private string mlType;
	private float fml;
	/// <summary>
	/// Margin kept between the object and the desktop edges on x and z. Every recognised capacity
	/// sets it to 0.03.
	/// </summary>
	private float halfR;
	/// <summary>
	/// Time.time at which the current shake started, compared against lifeTimeZD.
	/// </summary>
	private float startTimeZD;
	/// <summary>
	/// True while this component is running a shake with gmeShake. labRongQi.isZhenDang is the
	/// request flag that starts a shake.
	/// </summary>
	private bool isShaking;

	private void Awake()
	{
		gmeBody = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49390));
		gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31716));
		gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31756));
		gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31796));
		gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31842));

		// The name prefix selects mlType and capacity fml. Each matching branch also renames the
		// object to a new prefix plus Lab3D.ObjNameNO, then post-increments that shared counter.
		// If no prefix matches, mlType stays null and fml stays 0, so initmlScale is 0 and the
		// mlType check below logs an error.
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
		else if (base.gameObject.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(105178)))
		{
			mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49748);
			fml = 36.6f;
			base.gameObject.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(105210) + Lab3D.ObjNameNO++;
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

		gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916));
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31940));
		// Must run after the fml branches above, because initmlScale depends on fml. For example,
		// fml 6.28 gives 6.28 / 98.125 = 0.064.
		initMeshScaleX = gmeBody.transform.localScale.x / 0.024f;
		initMeshScaleY = gmeBody.transform.localScale.y / 0.02146f;
		initmlScale = fml / 98.125f;
		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31958));
		gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31980));
		for (int i = 0; i < 10; i++)
		{
			gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32012) + i);
		}

		labObj = new LabObjectChem();
		labObj.gmeObj = base.gameObject;
		labObj.name = base.gameObject.name;
		// The counter was already incremented during the rename, so ObjNameNO - 1 is the same
		// number that was given to the object name.
		labObj.showName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49956) + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		// Back-reference from the chemical container to its owning object.
		labObj.chemContainer.labObj = labObj;

		if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49518))
		{
			labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49964);
			labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(24382);
			// halfR is the same 0.03 for every capacity. Only the prefab name and type strings
			// differ between branches.
			halfR = 0.03f;
		}
		else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49592))
		{
			labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50044);
			labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(24410);
			halfR = 0.03f;
		}
		else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49668))
		{
			labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50124);
			labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20664);
			halfR = 0.03f;
		}
		else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49748))
		{
			labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50206);
			labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20634);
			halfR = 0.03f;
		}
		else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49828))
		{
			labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50288);
			labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20604);
			halfR = 0.03f;
		}
		else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49908))
		{
			labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50370);
			labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20574);
			halfR = 0.03f;
		}
		else
		{
			Debug.LogError(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50452));
		}

		labObj.position0 = base.transform.position;
		labObj.eulerAngles0 = base.transform.eulerAngles;
		labObj.scale0 = base.transform.localScale;
		labObj.isCastShadows = true;
		labObj.isRigidbody = false;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		// Uses the Rigidbody's mass when one is attached, and falls back to 1.
		Rigidbody body = labObj.gmeObj.GetComponent<Rigidbody>();
		if (body != null)
		{
			labObj.mass = body.mass;
		}
		else
		{
			labObj.mass = 1f;
		}
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// Shrinks the desktop rectangle by halfR on x and z, leaving y unchanged. For example, a
		// desktopMin.x of -0.5 becomes -0.47.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
		// X and Y rotation use LIMIT_FIXED with a zero minimum, and Z has LIMIT_NONE. Z is the
		// axis the tilt code in Update rotates about.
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
		// Slot 0 holds the target tilt in degrees. Update reads it and may overwrite it with the
		// holder's value.
		labObj.intDates.Add(0);
		Lab3D.labObjs.Add(labObj);
	}

	private void Start()
	{
		// The steam stays stopped until Update decides to call DrawZhengQi.
		psParticleSteam.Stop();

		int i = 0;
		// Height/radius profile: each row is {height, radius}, scaled by the mesh ratios. The
		// radius widens from 0.0031 to 0.0113 over the first nine rows, between heights 0.002 and
		// 0.01. The last row keeps 0.0113 up to height 0.1991. HRCount must equal the number of
		// rows filled here.
		labObj.labRongQi.HRCount = 10;
		labObj.labRongQi.degStep = 3f;
		labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
		labObj.labRongQi.HRStep[i, 0] = 0.002f * initMeshScaleY;
		labObj.labRongQi.HRStep[i, 1] = 0.0031f * initMeshScaleX;
		i++;
		labObj.labRongQi.HRStep[i, 0] = 0.003f * initMeshScaleY;
		labObj.labRongQi.HRStep[i, 1] = 0.0062f * initMeshScaleX;
		i++;
		labObj.labRongQi.HRStep[i, 0] = 0.004f * initMeshScaleY;
		labObj.labRongQi.HRStep[i, 1] = 0.0075f * initMeshScaleX;
		i++;
		labObj.labRongQi.HRStep[i, 0] = 0.005f * initMeshScaleY;
		labObj.labRongQi.HRStep[i, 1] = 0.0085f * initMeshScaleX;
		i++;
		labObj.labRongQi.HRStep[i, 0] = 0.006f * initMeshScaleY;
		labObj.labRongQi.HRStep[i, 1] = 0.00935f * initMeshScaleX;
		i++;
		labObj.labRongQi.HRStep[i, 0] = 0.007f * initMeshScaleY;
		labObj.labRongQi.HRStep[i, 1] = 0.01f * initMeshScaleX;
		i++;
		labObj.labRongQi.HRStep[i, 0] = 0.008f * initMeshScaleY;
		labObj.labRongQi.HRStep[i, 1] = 0.0106f * initMeshScaleX;
		i++;
		labObj.labRongQi.HRStep[i, 0] = 0.009f * initMeshScaleY;
		labObj.labRongQi.HRStep[i, 1] = 0.0111f * initMeshScaleX;
		i++;
		labObj.labRongQi.HRStep[i, 0] = 0.01f * initMeshScaleY;
		labObj.labRongQi.HRStep[i, 1] = 0.0113f * initMeshScaleX;
		i++;
		labObj.labRongQi.HRStep[i, 0] = 0.1991f * initMeshScaleY;
		labObj.labRongQi.HRStep[i, 1] = 0.0113f * initMeshScaleX;
		i++;
		// Runs after the HR table is complete, since it is the only profile filled in before this
		// call.
		labObj.labRongQi.CreatInitMesh(true, true, true);

		// Height-to-volume pairs: 0 at height 0.001, and 98 * initmlScale at height 0.198. For fml
		// 6.28 the top value is 98 * 0.064 = 6.272.
		labObj.labRongQi.HVCount = 2;
		labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
		i = 0;
		labObj.labRongQi.HVStep[i, 0] = 0.001f * initMeshScaleY;
		labObj.labRongQi.HVStep[i, 1] = 0f;
		i++;
		labObj.labRongQi.HVStep[i, 0] = 0.198f * initMeshScaleY;
		labObj.labRongQi.HVStep[i, 1] = 98f * initmlScale;
		i++;

		// Each row is {tilt angle, volume, 0}. The angle drops from 90 to 30 while the volume
		// rises from 0 to 98 * initmlScale.
		labObj.labRongQi.QDCount = 6;
		labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
		i = 0;
		labObj.labRongQi.QDStep[i, 0] = 90f;
		labObj.labRongQi.QDStep[i, 1] = 0f;
		labObj.labRongQi.QDStep[i, 2] = 0f;
		i++;
		labObj.labRongQi.QDStep[i, 0] = 85f;
		labObj.labRongQi.QDStep[i, 1] = 30f * initmlScale;
		labObj.labRongQi.QDStep[i, 2] = 0f;
		i++;
		labObj.labRongQi.QDStep[i, 0] = 80f;
		labObj.labRongQi.QDStep[i, 1] = 60f * initmlScale;
		labObj.labRongQi.QDStep[i, 2] = 0f;
		i++;
		labObj.labRongQi.QDStep[i, 0] = 75f;
		labObj.labRongQi.QDStep[i, 1] = 80f * initmlScale;
		labObj.labRongQi.QDStep[i, 2] = 0f;
		i++;
		labObj.labRongQi.QDStep[i, 0] = 70f;
		labObj.labRongQi.QDStep[i, 1] = 90f * initmlScale;
		labObj.labRongQi.QDStep[i, 2] = 0f;
		i++;
		labObj.labRongQi.QDStep[i, 0] = 30f;
		labObj.labRongQi.QDStep[i, 1] = 98f * initmlScale;
		labObj.labRongQi.QDStep[i, 2] = 0f;

		// Three {angle, offset} rows: -95.1 and 95.1 carry opposite offsets of 0.0115 scaled by x,
		// and 0 carries no offset.
		labObj.labRongQi.QDSolidCount = 3;
		labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
		i = 0;
		labObj.labRongQi.QDSolidStep[i, 0] = -95.1f;
		labObj.labRongQi.QDSolidStep[i, 1] = 0.0115f * initMeshScaleX;
		i++;
		labObj.labRongQi.QDSolidStep[i, 0] = 0f;
		labObj.labRongQi.QDSolidStep[i, 1] = 0f;
		i++;
		labObj.labRongQi.QDSolidStep[i, 0] = 95.1f;
		labObj.labRongQi.QDSolidStep[i, 1] = -0.0115f * initMeshScaleX;

		labObj.labRongQi.QDSolidCount = 3;
		labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
		i = 0;
		labObj.labRongQi.QDSolidStep[i, 0] = -95.1f;
		labObj.labRongQi.QDSolidStep[i, 1] = 0.0115f * initMeshScaleX;
		i++;
		labObj.labRongQi.QDSolidStep[i, 0] = 0f;
		labObj.labRongQi.QDSolidStep[i, 1] = 0f;
		i++;
		labObj.labRongQi.QDSolidStep[i, 0] = 95.1f;
		labObj.labRongQi.QDSolidStep[i, 1] = -0.0115f * initMeshScaleX;

		// The point near the top edge, at the last HR height of 0.1991. Update also uses half its
		// y as the pivot height when turning the object upright.
		labObj.labRongQi.talmeRelPoint = new Vector2(-0.0111f * initMeshScaleX, 0.1991f * initMeshScaleY);
		labObj.labRongQi.yBottomQD = 0.002f * initMeshScaleY;
		labObj.labRongQi.maxHeightQD = 0.25f * initMeshScaleY;
		labObj.labRongQi.SQXb2 = 0.2f;
		labObj.labRongQi.daoGuanAxisMin = new Vector3(0f, 0.002f * initMeshScaleY, 0f);
		labObj.labRongQi.daoGuanAxisMax = new Vector3(0f, 0.1988f * initMeshScaleY, 0f);
		labObj.labRongQi.daoGuanAxisR = 0.009f * initMeshScaleX;
		// Maximum volume is the last HV entry times 1e-6. For example, 6.272 becomes 6.272e-6, and
		// 98 becomes 9.8e-5 at full capacity.
		labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-06f;
		// Called after fMaxV has been set on the same container.
		LabRongQi.initGasDX(labObj.chemContainer);

		labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0f, 0.001f, 0f);
		labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0f, 0.001f, 0f);
		labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0f, 0.01f, 0f);
		labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0f, 0.01f, 0f);

		// For each particle system, the emission and shape modules are cached into labRongQi and
		// the system is stopped until the Draw methods act on it.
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

		// Rebuilds the transform from the values captured in Awake: it resets to identity first,
		// then Rotate applies eulerAngles0.
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		// Awake sets isRigidbody to false, so this block only runs if something changes that flag
		// in between.
		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		// One immediate Update pass applies drawing, link states and the clamps before the first
		// frame's regular Update.
		Update();
	}

	private void LateUpdate()
	{
		// Runs after every Update in the frame, so it sees this frame's final transforms. The last
		// argument is 0 for both bubble systems and 1 or 2 for the two precipitate systems.
		LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
	}

	private void Update()
	{
		// When the object sits under another registered LabObjectChem, that holder's tilt flags,
		// its target angle in intDates[0] and its redraw flag override this object's own values.
		GameObject rootObj = Lab3D.GetRootGameObjectFormChild(base.gameObject, 1);
		if (rootObj != null)
		{
			LabObjectChem holder = Lab3D.FindLabObjectByGameObject(rootObj) as LabObjectChem;
			if (holder != null)
			{
				labObj.labRongQi.isForceDeg = holder.labRongQi.isForceDeg;
				labObj.intDates[0] = holder.intDates[0];
				labObj.labRongQi.forceDeg = labObj.intDates[0];
				labObj.labRongQi.isReDrawAll = holder.labRongQi.isReDrawAll;
				// When the holder's name has a given prefix and it has isTalmeRel set, all liquid
				// volume here (all_yeti_tiji) is passed to SendYaoPin toward the holder's
				// container. This only happens while that volume is above 0.
				if (holder.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(21866)) && holder.labRongQi.isTalmeRel && labObj.chemContainer.all_yeti_tiji > 0f)
				{
					LabRongQi.SendYaoPin(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31242), labObj.chemContainer, holder.chemContainer, labObj.chemContainer.all_yeti_tiji);
				}
			}
		}

		// Each menu item that is not hidden starts as MENU_STATE_ENABLE and is set to 0 when a
		// blocking condition applies.
		if (labObj.isMenuEnable && labObj.isMenuAutoControl)
		{
			// Item 0 is blocked when the container is sealed, tilted or inverted, linked by
			// anything, linked to more than one object, or linked to one object through a link
			// type other than the listed one.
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
			// Item 1 is allowed only while the object is inverted (isDaoZhi) or tilted
			// (isTalmeRel).
			if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
				if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
				{
					labObj.labMenu.iMenuState[1] = 0;
				}
			}
			// Item 2 uses only the linkedTos checks from item 0.
			if (labObj.labMenu.iMenuState[2] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
				if (labObj.linkedTos.Count > 1)
				{
					labObj.labMenu.iMenuState[2] = 0;
				}
				if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
				{
					labObj.labMenu.iMenuState[2] = 0;
				}
			}
		}

		// While tilted (isTalmeRel), forceDeg is pinned to 180 and the forced-angle flag is
		// cleared.
		if (labObj.labRongQi.isTalmeRel)
		{
			labObj.labRongQi.isForceDeg = false;
			labObj.labRongQi.forceDeg = 180f;
		}
		else if (!labObj.labRongQi.isZhenDang)
		{
			// Only targets of 0, -45 and -95 can trigger a turn, and only when forceDeg is more
			// than 1 degree away. For example, target -45 with forceDeg 0 gives a difference of
			// 45, so it turns. A target of -30 never turns.
			int targetDeg = labObj.intDates[0];
			bool needTurn = (targetDeg == 0 && Mathf.Abs(labObj.labRongQi.forceDeg - 0f) > 1f)
				|| (targetDeg == -45 && Mathf.Abs(labObj.labRongQi.forceDeg - -45f) > 1f)
				|| (targetDeg == -95 && Mathf.Abs(labObj.labRongQi.forceDeg - -95f) > 1f);
			if (needTurn)
			{
				labObj.labRongQi.isForceDeg = true;
				labObj.labRongQi.forceDeg = labObj.intDates[0];
				// The current Z angle is undone by rotating about a point at half the height of
				// talmeRelPoint. The rotation is then set exactly to identity, so only the
				// position change from RotateAround remains.
				Vector3 pivotLocal = new Vector3(0f, labObj.labRongQi.talmeRelPoint.y / 2f, 0f);
				Vector3 pivotWorld = base.gameObject.transform.TransformPoint(pivotLocal);
				labObj.gmeObj.transform.RotateAround(pivotWorld, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
				labObj.gmeObj.transform.rotation = Quaternion.identity;
			}
		}

		// Resting at -95 with nothing linked to it and no tilt in progress empties all liquid.
		if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.forceDeg == -95f && labObj.linkedBys.Count == 0)
		{
			labObj.chemContainer.ClearLiquid();
		}

		// Drawing runs every frame after the tilt state above is settled. The steam is suppressed
		// while the container is sealed.
		labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
		labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
		labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
		if (labObj.chemContainer.isMiFeng)
		{
			psParticleSteam.Stop();
		}
		else
		{
			labObj.labRongQi.DrawZhengQi(psParticleSteam);
		}
		labObj.labRongQi.DealYiChu(labObj);

		// Shadows are on when shadows are forced globally or when the object is on the named
		// layer, and off otherwise.
		if (Lab3D.isAlwaysShowShadow || base.gameObject.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
		}
		else
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
		}

		// A shake request is accepted only when nothing links to this object and it has at most
		// one linkedTo of the listed type. Otherwise the request is cancelled.
		if (labObj.labRongQi.isZhenDang && !isShaking)
		{
			bool canShake = labObj.linkedBys.Count == 0
				&& (labObj.linkedTos.Count == 0
					|| (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940)));
			if (canShake)
			{
				backupPosition = base.gameObject.transform.position;
				backupeulerAngles = base.gameObject.transform.eulerAngles;
				// The pivot is placed above the object by the first two characters of mlType,
				// parsed as a number, times 0.0075. For example, a parsed value of 20 puts it 0.15
				// higher.
				Vector3 shakePosition = base.gameObject.transform.position + new Vector3(0f, float.Parse(mlType.Substring(0, 2)) * 0.0075f, 0f);
				gmeShake = Object.Instantiate(Resources.Load(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51122)), shakePosition, Quaternion.identity) as GameObject;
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

		if (isShaking)
		{
			// After lifeTimeZD seconds, the saved pose is restored and the pivot is destroyed.
			// isZhenDang is cleared so a new request can start another shake.
			if (Time.time - startTimeZD > labObj.labRongQi.lifeTimeZD)
			{
				isShaking = false;
				base.gameObject.transform.position = backupPosition;
				base.gameObject.transform.eulerAngles = backupeulerAngles;
				Object.Destroy(gmeShake);
				labObj.labRongQi.isZhenDang = false;
			}
			else
			{
				// The object is re-parented each frame, so setting the pivot's rotation carries
				// the object with it.
				base.gameObject.transform.parent = gmeShake.transform;
				// currentRadZD swings between minRadZD and maxRadZD at speedZD degrees per second,
				// and boolZD gives the direction. Values above 180 are negated. For example, with
				// speedZD 90 and deltaTime 0.02, each frame moves 1.8 degrees.
				if (labObj.labRongQi.boolZD)
				{
					if (labObj.labRongQi.currentRadZD > 180f)
					{
						labObj.labRongQi.currentRadZD = -labObj.labRongQi.currentRadZD;
					}
					if (labObj.labRongQi.currentRadZD < labObj.labRongQi.maxRadZD)
					{
						labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
					}
					else
					{
						labObj.labRongQi.boolZD = false;
						labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
					}
				}
				else if (labObj.labRongQi.currentRadZD > labObj.labRongQi.minRadZD)
				{
					labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
				}
				else
				{
					labObj.labRongQi.boolZD = true;
					labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
				}
				gmeShake.transform.eulerAngles = new Vector3(0f, 0f, labObj.labRongQi.currentRadZD);
				// Zeroing the local angles makes the object take the pivot's tilt. Setting the
				// parent to null keeps the resulting world pose, so the object is free of the
				// pivot between frames.
				base.gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
				base.gameObject.transform.parent = null;
			}
		}

		// While tilting or shaking, all linkBy entries are disabled, and so are the linkTo entries
		// of any type except the listed one. Otherwise every link is re-enabled.
		if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
		{
			foreach (Lab3D.LinkByProperty linkBy in labObj.linkByPropertys)
			{
				linkBy.isEnable = false;
			}
			foreach (Lab3D.LinkToProperty linkTo in labObj.linkToPropertys)
			{
				if (linkTo.linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
				{
					linkTo.isEnable = false;
				}
			}
		}
		else
		{
			foreach (Lab3D.LinkByProperty linkBy in labObj.linkByPropertys)
			{
				linkBy.isEnable = true;
			}
			foreach (Lab3D.LinkToProperty linkTo in labObj.linkToPropertys)
			{
				linkTo.isEnable = true;
			}
		}

		// The clamps run last, so that tilting and shaking cannot leave the object outside its
		// limits at the end of the frame.
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
	}
}
