/*
 * Sets up and runs one lab container object in the Lab3D scene. Awake builds a LabObjectChem
 * record with movement limits, one link-by point, three link-to points of its own and a six-entry
 * menu, then adds it to Lab3D.labObjs. Start fills the labRongQi profile tables, binds the child
 * particle systems and puts the transform back to the recorded pose. Each Update sets menu states,
 * redraws contents, passes solids to a linked receiver, totals mass and syncs link points around
 * the position fixes. LateUpdate keeps particles inside containers and emits bubbles while this
 * object sits in another container's liquid.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class _LouDou_S : MonoBehaviour
{
	/// <summary>
	/// Root object of this component; Awake renames it with a running number, and drag and link
	/// checks compare its layer.
	/// </summary>
	private GameObject gmeObjMain;

	private GameObject gmeBody;

	private GameObject linkToCenter;

	private GameObject linkByCenter;

	/// <summary>
	/// Must be assigned before Awake runs, because Awake reads its emission module without a null
	/// check.
	/// </summary>
	public ParticleSystem psQiPaoTypeC1;

	private ParticleSystem.EmissionModule emQiPaoTypeC1;

	private GameObject gmeLiquidMesh;

	/// <summary>
	/// Fixed at 1 in Awake, so every table value in Start that is multiplied by it stays in
	/// unscaled units.
	/// </summary>
	private float initMeshScale;

	private GameObject gmeGasMesh;

	private GameObject gmeSolidMesh;

	private GameObject gmeSolidMeshFenMo;

	/// <summary>
	/// Ten slots, filled in Awake from child names with suffixes 0 to 9, and passed by ref to
	/// DrawAll every frame.
	/// </summary>
	private GameObject[] gmeSolidMeshKeLi = new GameObject[10];

	private GameObject gmePSQiPaoTypeA;

	private GameObject gmePSQiPaoTypeB;

	private GameObject gmePSChenDianTypeA;

	private GameObject gmePSChenDianTypeB;

	private LabObjectChem labObj;

	/// <summary>
	/// Update clears this the first time its adjustment runs, so that adjustment can happen at most
	/// once per instance.
	/// </summary>
	private bool isFirstGuoLv;

	/// <summary>
	/// Child lookups are cached here because Start, Update and LateUpdate all use them without
	/// checking for null.
	/// </summary>
	private void Awake()
	{
		gmeObjMain = base.gameObject;
		gmeBody = Lab3D.GetChildGameObjectStartsWith(base.gameObject, StringTable.Get(41456));
		gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, StringTable.Get(31716));
		gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, StringTable.Get(31756));
		gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, StringTable.Get(31796));
		gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, StringTable.Get(31842));
		emQiPaoTypeC1 = psQiPaoTypeC1.emission;
		linkToCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, StringTable.Get(22250));
		linkByCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, StringTable.Get(19042));
		// ObjNameNO is read and then incremented. If it was 4, the name ends in 4 and the counter
		// becomes 5, so the showName below uses 5 - 1 = 4 and both names carry the same number.
		gmeObjMain.name = StringTable.Get(41482) + Lab3D.ObjNameNO++;
		gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, StringTable.Get(31916));
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, StringTable.Get(31940));
		initMeshScale = 1f;
		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, StringTable.Get(31958));
		gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, StringTable.Get(31980));
		for (int i = 0; i < 10; i++)
		{
			gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, StringTable.Get(32012) + i);
		}

		labObj = new LabObjectChem();
		labObj.gmeObj = gmeObjMain;
		labObj.name = gmeObjMain.name;
		labObj.showName = StringTable.Get(41500) + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		labObj.prefabName = StringTable.Get(41508);
		labObj.type = StringTable.Get(30986);
		labObj.position0 = base.transform.position;
		labObj.eulerAngles0 = base.transform.eulerAngles;
		labObj.scale0 = base.transform.localScale;
		labObj.isCastShadows = true;
		labObj.isRigidbody = false;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		labObj.mass = 0.05f;
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// The allowed position box is the desktop shrunk by 0.03 on each side in x and z, while y
		// keeps the desktop bounds. For example, desktopMin.x = -0.5 gives a minimum x of -0.47.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.03f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.03f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.03f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.03f);
		// Rotation about x and y is fixed at the zero minimum angles and only z is left free.
		// Velocity is fixed on all three axes at zero.
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinVelocity = Vector3.zero;

		// Accepts at most one incoming link within ±0.03 of linkByCenter on each axis.
		// UpdateLinkByPropertys keeps the position of this entry current.
		Lab3D.LinkByProperty linkBy = new Lab3D.LinkByProperty();
		linkBy.linkType = StringTable.Get(30986);
		linkBy.linkNameSW = StringTable.Get(19042);
		linkBy.maxLinkCount = 1;
		linkBy.rangeMin.x = -0.03f;
		linkBy.rangeMax.x = 0.03f;
		linkBy.rangeMin.y = -0.03f;
		linkBy.rangeMax.y = 0.03f;
		linkBy.rangeMin.z = -0.03f;
		linkBy.rangeMax.z = 0.03f;
		labObj.linkByPropertys.Add(linkBy);

		// All three link-to entries attach at linkToCenter. This one and the next differ only in
		// type and rangeMin.y (0 against -0.015).
		Lab3D.LinkToProperty linkTo = new Lab3D.LinkToProperty();
		linkTo.linkType = StringTable.Get(20812);
		linkTo.linkNameSW = StringTable.Get(22250);
		linkTo.position = new Vector3(0f, 0f, 0f);
		linkTo.xRevType = Lab3D.RevType.DingDian;
		linkTo.rangeMin.x = 0f;
		linkTo.yRevType = Lab3D.RevType.DingDian;
		linkTo.rangeMin.y = 0f;
		linkTo.zRevType = Lab3D.RevType.DingDian;
		linkTo.rangeMin.z = 0f;
		linkTo._rangeMin.y = -0.02f;
		linkTo._rangeMax.y = 0.03f;
		labObj.linkToPropertys.Add(linkTo);

		linkTo = new Lab3D.LinkToProperty();
		linkTo.linkType = StringTable.Get(20844);
		linkTo.linkNameSW = StringTable.Get(22250);
		linkTo.position = new Vector3(0f, 0f, 0f);
		linkTo.xRevType = Lab3D.RevType.DingDian;
		linkTo.rangeMin.x = 0f;
		linkTo.yRevType = Lab3D.RevType.DingDian;
		linkTo.rangeMin.y = -0.015f;
		linkTo.zRevType = Lab3D.RevType.DingDian;
		linkTo.rangeMin.z = 0f;
		linkTo._rangeMin.y = -0.02f;
		linkTo._rangeMax.y = 0.03f;
		labObj.linkToPropertys.Add(linkTo);

		// This entry slides along y (HuaDong) between 0.0436 and 0.1236, a travel of 0.08, and is
		// fixed on x and z.
		linkTo = new Lab3D.LinkToProperty();
		linkTo.linkType = StringTable.Get(22362);
		linkTo.linkNameSW = StringTable.Get(22250);
		linkTo.position = new Vector3(0f, 0f, 0f);
		linkTo.xRevType = Lab3D.RevType.DingDian;
		linkTo.yRevType = Lab3D.RevType.HuaDong;
		linkTo.zRevType = Lab3D.RevType.DingDian;
		linkTo.rangeMin.x = 0f;
		linkTo.rangeMin.y = 0.0436f;
		linkTo.rangeMax.y = 0.1236f;
		linkTo._rangeMin.y = 0.0436f;
		linkTo._rangeMax.y = 0.1236f;
		linkTo.rangeMin.z = 0f;
		labObj.linkToPropertys.Add(linkTo);

		Lab3D.AddTCBoxA(labObj, StringTable.Get(22250));
		// floatDates[0] starts at zero. LateUpdate uses it as the accumulated bubble amount and
		// leaves only the fractional remainder in it after each emission.
		labObj.floatDates.Add(0f);
		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu();
		// All six entries start hidden. Update only recomputes entries 0 and 1, and only while
		// they are not hidden.
		labObj.labMenu.menuPosition = new Vector3(30f * initMeshScale, 30f * initMeshScale, 0f);
		labObj.labMenu.iCount = 6;
		labObj.labMenu.strMenu = new string[6];
		labObj.labMenu.iMenuState = new int[6];
		labObj.labMenu.strMenu[0] = StringTable.Get(41576);
		labObj.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
		labObj.labMenu.strMenu[1] = StringTable.Get(41690);
		labObj.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
		labObj.labMenu.strMenu[2] = StringTable.Get(32374);
		labObj.labMenu.iMenuState[2] = (int)EnumMenuState.Hide;
		labObj.labMenu.strMenu[3] = StringTable.Get(32478);
		labObj.labMenu.iMenuState[3] = (int)EnumMenuState.Hide;
		labObj.labMenu.strMenu[4] = StringTable.Get(21320);
		labObj.labMenu.iMenuState[4] = (int)EnumMenuState.Hide;
		labObj.labMenu.strMenu[5] = StringTable.Get(19370);
		labObj.labMenu.iMenuState[5] = (int)EnumMenuState.Hide;
		labObj.settingDialogName = StringTable.Get(32692);
		// The record joins the shared list only after every field above is set.
		Lab3D.labObjs.Add(labObj);
	}

	private void Start()
	{
		labObj.labRongQi.speedXiShuQD = 1f;
		labObj.labRongQi.HRCount = 3;
		labObj.labRongQi.degStep = 6f;
		// Rows are [height, radius] in ascending height: radius 0.002 from 0.005 up to 0.083, then
		// widening to 0.0433 at 0.146. QiPaoXiuZhengDG reads another container's table in this
		// layout.
		labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
		labObj.labRongQi.HRStep[0, 0] = 0.005f;
		labObj.labRongQi.HRStep[0, 1] = 0.002f;
		labObj.labRongQi.HRStep[1, 0] = 0.083f;
		labObj.labRongQi.HRStep[1, 1] = 0.002f;
		labObj.labRongQi.HRStep[2, 0] = 0.146f;
		labObj.labRongQi.HRStep[2, 1] = 0.0433f;
		labObj.labRongQi.CreatInitMesh(true, true, true);

		// The first column holds heights and the second column rises with them (0, 3, 6, 39.5,
		// 119.8). The last entry times 1E-06 becomes fMaxV, giving 1.198E-04.
		labObj.labRongQi.HVCount = 5;
		labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
		labObj.labRongQi.HVStep[0, 0] = 0.005f * initMeshScale;
		labObj.labRongQi.HVStep[0, 1] = 0f;
		labObj.labRongQi.HVStep[1, 0] = 0.08310013f * initMeshScale;
		labObj.labRongQi.HVStep[1, 1] = 3f;
		labObj.labRongQi.HVStep[2, 0] = 0.1f * initMeshScale;
		labObj.labRongQi.HVStep[2, 1] = 6f;
		labObj.labRongQi.HVStep[3, 0] = 0.125f * initMeshScale;
		labObj.labRongQi.HVStep[3, 1] = 39.5f;
		labObj.labRongQi.HVStep[4, 0] = 0.145f * initMeshScale;
		labObj.labRongQi.HVStep[4, 1] = 119.8f;

		labObj.labRongQi.QDCount = 2;
		labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
		labObj.labRongQi.QDStep[0, 0] = 60f;
		labObj.labRongQi.QDStep[0, 1] = 0f;
		labObj.labRongQi.QDStep[0, 2] = 0f;
		labObj.labRongQi.QDStep[1, 0] = 15f;
		labObj.labRongQi.QDStep[1, 1] = 100f;
		labObj.labRongQi.QDStep[1, 2] = 0f;

		// Three rows whose first column spans -90, 0 and 90 and whose second column is zero.
		labObj.labRongQi.QDSolidCount = 3;
		labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
		labObj.labRongQi.QDSolidStep[0, 0] = -90f;
		labObj.labRongQi.QDSolidStep[0, 1] = 0f;
		labObj.labRongQi.QDSolidStep[1, 0] = 0f;
		labObj.labRongQi.QDSolidStep[1, 1] = 0f;
		labObj.labRongQi.QDSolidStep[2, 0] = 90f;
		labObj.labRongQi.QDSolidStep[2, 1] = 0f;

		labObj.labRongQi.talmeRelPoint = new Vector2(-0.0434f, 0.1458f);
		labObj.labRongQi.speedXiShuQD = 10f;
		labObj.labRongQi.isFaMenOpen = true;
		labObj.labRongQi.yBottomQD = 0.083f;
		labObj.labRongQi.yRongQi = 0f;
		// 0.145 - 0.05 = 0.095 with scale 1.
		labObj.labRongQi.maxHeightQD = 0.145f * initMeshScale - 0.05f;
		// The axis runs from y 0.083 to 0.145 with radius 0.01, which matches the heights where
		// the table radius starts to widen and where it ends.
		labObj.labRongQi.daoGuanAxisMin = new Vector3(0f, 0.083f * initMeshScale, 0f);
		labObj.labRongQi.daoGuanAxisMax = new Vector3(0f, 0.145f * initMeshScale, 0f);
		labObj.labRongQi.daoGuanAxisR = 0.01f * initMeshScale;
		labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1E-06f;
		LabRongQi.initGasDX(labObj.chemContainer);

		labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0f, 0.005f, 0f);
		labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0f, 0.005f, 0f);
		labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0f, 0.05f, 0f);
		// Each particle system is stopped right after its emission and shape modules are cached,
		// so none of them plays from Start.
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
		labObj.labRongQi.psChenDianTypeB = gmePSChenDianTypeA.GetComponent<ParticleSystem>();
		labObj.labRongQi.emChenDianTypeB = labObj.labRongQi.psChenDianTypeB.emission;
		labObj.labRongQi.shapeChenDianTypeB = labObj.labRongQi.psChenDianTypeB.shape;
		labObj.labRongQi.psChenDianTypeB.Stop();

		// Resetting rotation to identity before Rotate(eulerAngles0) reproduces the orientation
		// captured in Awake, instead of adding to the current rotation.
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		// Awake sets isRigidbody to false, so this branch only runs if the flag is changed before
		// Start.
		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}
		// Clamps to the limits first and then refreshes the link points, so the direct Update call
		// computes the first frame's state from the corrected pose.
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Update();
	}

	/// <summary>
	/// Keeps ps particles inside otherLabobj's container shape. Each particle is taken into that
	/// container's local space and pushed outward from the emitter centre. It is then removed if it
	/// lies past the cut plane, pinned to the end cap, pulled in to the wall radius minus margin,
	/// or written back drifted.
	/// </summary>
	private void QiPaoXiuZhengDG(ParticleSystem ps, LabObjectChem otherLabobj)
	{
		const float margin = 0.0025f;
		Transform otherTransform = otherLabobj.gmeObj.transform;
		float[,] hrStep = otherLabobj.labRongQi.HRStep;
		int hrCount = otherLabobj.labRongQi.HRCount;
		Vector3 center = otherTransform.InverseTransformPoint(ps.transform.position);
		// The buffer is sized to the current particle count, and the loop uses the count that
		// GetParticles actually copied.
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];
		int count = ps.GetParticles(particles);
		bool isDaoZhi = otherLabobj.labRongQi.isDaoZhi;
		// oldTalmeRelDeg is in degrees; 0.017453292 is pi / 180.
		float talmeRelRad = otherLabobj.labRongQi.oldTalmeRelDeg * Mathf.Deg2Rad;
		for (int k = 0; k < count; k++)
		{
			Vector3 local = otherTransform.InverseTransformPoint(particles[k].position);
			float y = local.y;
			float dx = local.x - center.x;
			float dz = local.z - center.z;
			// Outward drift of 0.01 per second. A particle 0.003 from centre with deltaTime 0.02
			// moves to 0.0032.
			float drift = Mathf.Sqrt(dx * dx + dz * dz) + 0.01f * Time.deltaTime;
			float driftAngle = Math3D.XYToRad(dx, dz);
			float x = center.x + drift * Mathf.Cos(driftAngle);
			float z = center.z + drift * Mathf.Sin(driftAngle);
			float distance = Mathf.Sqrt(x * x + z * z);
			float angle = Math3D.XYToRad(x, z);
			float top = hrStep[hrCount - 1, 0];
			float bottom = hrStep[0, 0];

			// When inverted, a particle is outside if it lies below the cut plane's y by less than
			// the margin. When not inverted, its projection on (sin, cos) of the tilt angle is
			// compared with the cut plane's projection minus the margin.
			bool outside = isDaoZhi
				? y - margin < otherLabobj.labRongQi.cutPlanePosition.y
				: x * Mathf.Sin(talmeRelRad) + y * Mathf.Cos(talmeRelRad) > -margin + otherLabobj.labRongQi.cutPlanePosition.y * Mathf.Cos(talmeRelRad) + otherLabobj.labRongQi.cutPlanePosition.x * Mathf.Sin(talmeRelRad);

			bool handled = true;
			if (outside)
			{
				// The particle is moved far away with zero remaining lifetime, so the particle
				// system drops it.
				particles[k].position = new Vector3(0f, 1E+30f, 0f);
				particles[k].remainingLifetime = 0f;
			}
			else if (isDaoZhi ? y + margin > top : y < bottom + margin)
			{
				float radius = hrStep[0, 1] - margin;
				float capY = isDaoZhi ? top - margin : bottom + margin;
				Vector3 capped = distance > radius
					? new Vector3(radius * Mathf.Cos(angle), capY, radius * Mathf.Sin(angle))
					: new Vector3(x, capY, z);
				particles[k].position = otherTransform.TransformPoint(capped);
				particles[k].velocity = new Vector3(particles[k].velocity.x, 0f, particles[k].velocity.z);
			}
			else
			{
				handled = false;
				for (int s = 0; s < hrCount - 1; s++)
				{
					if (y >= hrStep[s, 0] && y < hrStep[s + 1, 0])
					{
						// Linear interpolation of the radius within the row pair. With this file's
						// table and y = 0.1145: fraction 1 - 0.0315 / 0.063 = 0.5, giving 0.002 +
						// 0.5 × 0.0413 - 0.0025 = 0.02065.
						float radius = hrStep[s, 1] + (1f - (hrStep[s + 1, 0] - y) / (hrStep[s + 1, 0] - hrStep[s, 0])) * (hrStep[s + 1, 1] - hrStep[s, 1]) - margin;
						if (distance > radius)
						{
							particles[k].position = otherTransform.TransformPoint(new Vector3(radius * Mathf.Cos(angle), y, radius * Mathf.Sin(angle)));
							handled = true;
						}
						break;
					}
				}
			}

			// Particles inside the wall radius, or at heights matching no row, keep the drifted
			// position.
			if (!handled)
			{
				particles[k].position = otherTransform.TransformPoint(new Vector3(x, y, z));
			}
		}
		ps.SetParticles(particles, count);
	}

	private void LateUpdate()
	{
		// The last argument is 0 for the two bubble systems and 1 for the sediment system.
		LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
		LabObjectChem waterObj = LabRongQi.WorldPositionInWitchRongQiInWater(base.transform.position);
		ParticleSystem bubbles = psQiPaoTypeC1;
		ParticleSystem.EmissionModule emissionModule = emQiPaoTypeC1;
		// No container liquid holds this object's position, so existing bubbles are cleared.
		if (waterObj == null)
		{
			bubbles.Stop();
			bubbles.Clear();
			return;
		}
		// Outside edit station 1 the bubbles are paused rather than cleared, so they reappear
		// unchanged.
		if (Lab3D.iEditStation != 1)
		{
			bubbles.Pause();
			return;
		}
		// The negated comparison also stops bubbles when the volume is NaN.
		if (!(waterObj.chemContainer.all_yeti_tiji > 0.1f))
		{
			bubbles.Stop();
			bubbles.Clear();
			return;
		}

		// Scales the stored amount up by the temperature ratio and down by the pressure ratio,
		// then divides by a fixed constant. At standard conditions, 0.2 gives about 3.056, so 3
		// bubbles are emitted and about 0.00365 is kept.
		float bubbleAmount = labObj.floatDates[0] * (waterObj.chemContainer.wenduK / Lab3D.standardT) / (waterObj.chemContainer.fPa / Lab3D.standardAP) / 0.06544985f;
		int emitCount = (int)bubbleAmount;
		if (bubbleAmount > 1f)
		{
			labObj.floatDates[0] = labObj.floatDates[0] * (bubbleAmount - emitCount) / bubbleAmount;
			// At most six bubbles per frame. The stored remainder only keeps the fractional part,
			// so any whole count above six is dropped.
			if (emitCount > 6)
			{
				emitCount = 6;
			}
			Math3D.intVar1 += emitCount;
			bubbles.Emit(emitCount);
		}
		// A zero rate means only the explicit Emit calls create bubbles, while Play keeps the
		// system simulating.
		emissionModule.rate = new ParticleSystem.MinMaxCurve(0f);
		bubbles.Play();
		QiPaoXiuZhengDG(bubbles, waterObj);
	}

	private void Update()
	{
		labObj.chemContainer.isMiFeng = false;
		// Entry 0 is set to 0 while the object is tilted or inverted and enabled otherwise. Entry
		// 1 is set to 0 unless the object is tilted or inverted.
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
			}
			if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
				if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
				{
					labObj.labMenu.iMenuState[1] = 0;
				}
			}
		}

		labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
		labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
		labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeA);

		if (!labObj.labRongQi.isTalmeRel)
		{
			// While something is linked to this object, all sediment amounts are cleared and the
			// sediment particles hidden. When the link carries the given name, solidV is passed to
			// that receiver and the solid mesh is raised to 0.09.
			if (labObj.linkedBys.Count > 0)
			{
				for (int i = 0; i < labObj.chemContainer.chendian_mol.Length; i++)
				{
					labObj.chemContainer.chendian_mol[i] = 0f;
				}
				gmePSChenDianTypeA.SetActive(false);

				LabObjectChem receiver = null;
				// If several links carry the same name, the last one found becomes the receiver.
				foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
				{
					if (linkedBy.linkByNameSW == StringTable.Get(41806))
					{
						receiver = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid) as LabObjectChem;
					}
				}
				if (receiver != null)
				{
					// While linked, the receiver's tilt flag is cleared every frame.
					receiver.labRongQi.isTalmeRel = false;
					if (labObj.labRongQi.solidV > 0f)
					{
						gmeSolidMesh.transform.localPosition = new Vector3(0f, 0.09f, 0f);
						LabRongQi.SendYaoPin(StringTable.Get(41820), labObj.chemContainer, receiver.chemContainer, labObj.labRongQi.solidV);
					}
					if (isFirstGuoLv && labObj.chemContainer.GetYPIndex(StringTable.Get(31698)) != -1)
					{
						isFirstGuoLv = false;
						labObj.chemContainer.AddYP_By_ml(StringTable.Get(31698), -0.05f);
					}
				}
				labObj.labRongQi.DealLvZhiGuoLv(labObj, 0.005f, 1);
			}
			else
			{
				gmePSChenDianTypeA.SetActive(true);
				labObj.labRongQi.DealLouDouShuChu(labObj, 0.005f, 1);
				gmeSolidMesh.transform.localPosition = Vector3.zero;
			}
		}
		labObj.labRongQi.DealYiChu(labObj);

		// Mass is rebuilt each frame: 0.05 + all_zhi_liang × 0.001 - all_fuli + the mass of each
		// linked object not being dragged. For example, 20 and 0.005 give 0.065 before the linked
		// masses are added.
		labObj.mass = 0.05f;
		labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
		foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
		{
			LabObject linkedObj = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
			if (Lab3D.mouseState != MouseState.MouseDown || linkedObj.gmeObj.layer != LayerMask.NameToLayer(StringTable.Get(2812)))
			{
				labObj.mass += linkedObj.mass;
			}
		}

		Rigidbody body = labObj.gmeObj.GetComponent<Rigidbody>();
		// While this object is on the drag layer with the mouse down, its body is held still
		// without gravity. Otherwise the stored gravity and kinematic flags come back and only
		// vertical velocity survives.
		if (gmeObjMain.layer == LayerMask.NameToLayer(StringTable.Get(2812)) && Lab3D.mouseState == MouseState.MouseDown)
		{
			if (body != null)
			{
				body.useGravity = false;
				body.isKinematic = false;
				body.Sleep();
				body.velocity = new Vector3(0f, 0f, 0f);
			}
		}
		else if (body != null)
		{
			body.useGravity = labObj.isUseGravity;
			body.isKinematic = labObj.isKinematic;
			body.WakeUp();
			body.velocity = new Vector3(0f, body.velocity.y, 0f);
		}

		if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer(StringTable.Get(2812)))
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
		}
		else
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
		}

		// While tilted or shaken, every link point is disabled except link-to entries of the one
		// exempt type.
		if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
		{
			foreach (Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys)
			{
				linkByProperty.isEnable = false;
			}
			foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
			{
				if (linkToProperty.linkType != StringTable.Get(2940))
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
		}

		// Link points are refreshed before UpdateLinkTos so it sees current positions. They are
		// refreshed again after FixPosition, because the fixes may move the transform.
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
		labObj.linkByPropertys[0].position = linkByCenter.transform.position;
	}

	/// <summary>
	/// Indexes 0 to 3 are written directly, so the list must hold at least four entries in this
	/// order.
	/// </summary>
	public void UpdateLinkToPropertys()
	{
		labObj.linkToPropertys[0].position = linkToCenter.transform.position;
		labObj.linkToPropertys[1].position = linkToCenter.transform.position;
		labObj.linkToPropertys[2].position = linkToCenter.transform.position;
		labObj.linkToPropertys[3].position = linkToCenter.transform.position;
	}

	/// <summary>
	/// Does nothing while this object is being dragged. Other link types place the root so that
	/// linkToCenter lands on the linked point plus its relative offset. The exempt type only copies
	/// z from the linked object, and only when dragged or when it is the sole link.
	/// </summary>
	public void UpdateTransFormForLink()
	{
		if (gmeObjMain.layer == LayerMask.NameToLayer(StringTable.Get(2812)) && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			if (linkedTo.linkType != StringTable.Get(2940))
			{
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition - linkToCenter.transform.localPosition;
			}
			else if (labObj.gmeObj.layer == LayerMask.NameToLayer(StringTable.Get(2812)) || labObj.linkedTos.Count == 1)
			{
				GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
			}
		}
	}
}
