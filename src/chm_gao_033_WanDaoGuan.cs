/*
 * Models a bendable tube with two link ends, drawn as bubble particles rising in whatever each end
 * is connected to. Awake builds a LabObject with two "pourgasto" link points, registers it in
 * Lab3D.labObjs and caches the two bubble emitters found by child-name prefix. Update handles
 * dragging on the "Liquid" layer, shows Cylinder only while something is linked through
 * "#DaoGuan", and keeps link positions current around Lab3D's link and fix passes. LateUpdate
 * walks ChemCommon.logicDaoGuans, turns the gas stored in floatDates[0] or floatDates[1] into
 * whole bubbles and emits them. The two QiPaoXiuZheng methods then keep those particles inside the
 * container's shape. Start places the object at its stored initial transform and runs Update once.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class chm_gao_033_WanDaoGuan : MonoBehaviour
{
	private LabObject labObj;

	private GameObject gmeBody;

	public GameObject linkByCenter1;

	public GameObject linkByCenter2;

	public GameObject Cylinder;

	private GameObject gmeParticleQiPaoTypeC1;

	private GameObject gmeParticleQiPaoTypeC2;

	private global::UnityEngine.ParticleSystem psQiPaoTypeC1;

	private global::UnityEngine.ParticleSystem psQiPaoTypeC2;

	private global::UnityEngine.ParticleSystem.EmissionModule emQiPaoTypeC1;

	private global::UnityEngine.ParticleSystem.EmissionModule emQiPaoTypeC2;

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Awake()
	{
		// Ties the name suffix to the shared counter and then increments it. If ObjNameNO is 5,
		// the name becomes "WanDaoGuan5", the counter becomes 6, and showName subtracts one to
		// reuse the suffix 5.
		base.gameObject.name = "WanDaoGuan" + Lab3D.ObjNameNO++;
		this.labObj = new LabObject();
		this.labObj.gmeObj = base.gameObject;
		this.labObj.name = base.gameObject.name;
		this.labObj.showName = "玩道弯2-" + (Lab3D.ObjNameNO - 1);
		this.labObj.parentName = "";
		this.labObj.position0 = base.transform.position;
		this.labObj.eulerAngles0 = base.transform.eulerAngles;
		this.labObj.scale0 = base.transform.localScale;
		this.labObj.isRigidbody = false;
		this.labObj.isCastShadows = true;
		this.labObj.isKinematic = false;
		this.labObj.isUseGravity = false;
		// Position is limited to the desktop box, whose minimum Y is raised by 0.005. Rotation is
		// left unlimited until the first drag in Update changes the X type.
		this.labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		this.labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		this.labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		this.labObj.limitEXType = ConstLimit.LIMIT_NONE;
		this.labObj.limitEYType = ConstLimit.LIMIT_NONE;
		this.labObj.limitEZType = ConstLimit.LIMIT_NONE;
		this.labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z);
		this.labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z);
		this.labObj.limitMinEulerAngles = new Vector3(-90f, 0f, 0f);
		// floatDates[0] and floatDates[1] hold the gas waiting at link end 1 and link end 2, read
		// and reduced in LateUpdate. LateUpdate reads no other slot.
		this.labObj.intDates.Add(0);
		this.labObj.floatDates.Add(0f);
		this.labObj.floatDates.Add(0f);
		this.labObj.floatDates.Add(0f);
		this.labObj.floatDates.Add(0f);
		this.labObj.mass = 0f;
		// vector3Dates[0] and [1] mirror the local positions of the two link centers and are
		// rewritten every LateUpdate.
		this.labObj.vector3Dates.Add(this.linkByCenter1.transform.localPosition);
		this.labObj.vector3Dates.Add(this.linkByCenter2.transform.localPosition);
		// The two link-by entries must keep this order, because UpdateLinkByPropertys writes index
		// 0 from linkByCenter1 and index 1 from linkByCenter2. Each accepts one link within ±0.01
		// in X and Y and ±0.0001 in Z.
		Lab3D.LinkByProperty linkByProperty = new Lab3D.LinkByProperty();
		linkByProperty.linkType = "pourgasto";
		linkByProperty.maxLinkCount = 1;
		linkByProperty.rangeMin.x = -0.01f;
		linkByProperty.rangeMin.y = -0.01f;
		linkByProperty.rangeMin.z = -0.0001f;
		linkByProperty.rangeMax.x = 0.01f;
		linkByProperty.rangeMax.y = 0.01f;
		linkByProperty.rangeMax.z = 0.0001f;
		linkByProperty.linkNameSW = "#DaoGuan";
		this.labObj.linkByPropertys.Add(linkByProperty);
		Lab3D.LinkByProperty linkByProperty2 = new Lab3D.LinkByProperty();
		linkByProperty2.linkType = "pourgasto";
		linkByProperty2.maxLinkCount = 1;
		linkByProperty2.rangeMin.x = -0.01f;
		linkByProperty2.rangeMin.y = -0.01f;
		linkByProperty2.rangeMin.z = -0.0001f;
		linkByProperty2.rangeMax.x = 0.01f;
		linkByProperty2.rangeMax.y = 0.01f;
		linkByProperty2.rangeMax.z = 0.0001f;
		linkByProperty2.linkNameSW = "#DaoGuan";
		this.labObj.linkByPropertys.Add(linkByProperty2);
		Lab3D.AddTCBoxA(this.labObj, "WanDaoGuan");
		// Emitter C1 serves link end 1 and emitter C2 serves link end 2. Their emission modules
		// are cached so LateUpdate can zero the rate.
		this.gmeParticleQiPaoTypeC1 = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "${CLD}ParticlesC:");
		this.gmeParticleQiPaoTypeC2 = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "${CLD}ParticlesC#");
		this.psQiPaoTypeC1 = this.gmeParticleQiPaoTypeC1.GetComponent<global::UnityEngine.ParticleSystem>();
		this.psQiPaoTypeC2 = this.gmeParticleQiPaoTypeC2.GetComponent<global::UnityEngine.ParticleSystem>();
		this.emQiPaoTypeC1 = this.psQiPaoTypeC1.emission;
		this.emQiPaoTypeC2 = this.psQiPaoTypeC2.emission;
		Lab3D.labObjs.Add(this.labObj);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void QiPaoXiuZhengDG(global::UnityEngine.ParticleSystem ps, LabObjectChem otherLabobj)
	{
		// The emitter position is expressed in the container's local space. Every bubble drifts
		// radially away from it in XZ by 0.01 per second, for example about 0.000167 per frame at
		// 60 frames per second.
		Vector3 localPosition = otherLabobj.gmeObj.transform.InverseTransformPoint(ps.transform.position);
		// The buffer is sized to the live count, and only the count returned by GetParticles is
		// processed and written back.
		global::UnityEngine.ParticleSystem.Particle[] particles = new global::UnityEngine.ParticleSystem.Particle[ps.particleCount];
		int particleCount = ps.GetParticles(particles);
		var rongQi = otherLabobj.labRongQi;
		bool isDaoZhi = rongQi.isDaoZhi;
		float rad = rongQi.oldTalmeRelDeg * Mathf.Deg2Rad;
		float margin = 0.0025f;
		for (int i = 0; i < particleCount; i++)
		{
			Vector3 position = otherLabobj.gmeObj.transform.InverseTransformPoint(particles[i].position);
			float x = position.x;
			float y = position.y;
			float z = position.z;
			float dx = x - localPosition.x;
			float dz = z - localPosition.z;
			float distance = Mathf.Sqrt(dx * dx + dz * dz);
			float angle = Math3D.XYToRad(dx, dz);
			distance += 0.01f * Time.deltaTime;
			x = localPosition.x + distance * Mathf.Cos(angle);
			z = localPosition.z + distance * Mathf.Sin(angle);
			bool placed = false;
			// For an upright vessel the test is a plane tilted by oldTalmeRelDeg, measured about
			// the container's local Z axis. An inverted vessel uses a flat Y cut. Bubbles beyond
			// the surface are killed.
			bool outside = isDaoZhi
				? (y - margin < rongQi.cutPlanePosition.y)
				: (x * Mathf.Sin(rad) + y * Mathf.Cos(rad) > -margin + rongQi.cutPlanePosition.y * Mathf.Cos(rad) + rongQi.cutPlanePosition.x * Mathf.Sin(rad));
			if (outside)
			{
				// A bubble is removed by moving it far away with zero lifetime. It is then
				// discarded at the next simulation step instead of showing outside the liquid.
				particles[i].position = new Vector3(0f, 1000f, 0f);
				particles[i].remainingLifetime = 0f;
				placed = true;
			}
			else if (isDaoZhi ? (y + margin > rongQi.HRStep[rongQi.HRCount - 1, 0]) : (y < rongQi.HRStep[0, 0] + margin))
			{
				// Bubbles that reach the end row of the HRStep profile are pinned at that height.
				// They are clamped radially to the first row's radius minus the margin.
				float endY = isDaoZhi ? (rongQi.HRStep[rongQi.HRCount - 1, 0] - margin) : (rongQi.HRStep[0, 0] + margin);
				float distanceToAxis = Mathf.Sqrt(x * x + z * z);
				float angleToAxis = Math3D.XYToRad(x, z);
				float radius = rongQi.HRStep[0, 1] - margin;
				if (distanceToAxis > radius)
				{
					particles[i].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(radius * Mathf.Cos(angleToAxis), endY, radius * Mathf.Sin(angleToAxis)));
				}
				else
				{
					particles[i].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(x, endY, z));
				}
				placed = true;
				// Vertical speed is zeroed so a pinned bubble stops pressing past the end height
				// but can still spread sideways.
				particles[i].velocity = new Vector3(particles[i].velocity.x, 0f, particles[i].velocity.z);
			}
			else
			{
				// For any other height, the bubble is pulled in radially to the radius
				// interpolated between the HRStep rows that bracket it.
				float distanceToAxis = Mathf.Sqrt(x * x + z * z);
				float angleToAxis = Math3D.XYToRad(x, z);
				for (int k = 0; k < rongQi.HRCount - 1; k++)
				{
					if (y >= rongQi.HRStep[k, 0] && y < rongQi.HRStep[k + 1, 0])
					{
						// Linear radius between rows k and k+1. With heights 0 and 0.1, radii 0.02
						// and 0.04, and y = 0.025, the fraction is 1 − 0.075/0.1 = 0.25. The
						// radius is then 0.02 + 0.25·0.02 − 0.0025 = 0.0225.
						float radius = rongQi.HRStep[k, 1] + (1f - (rongQi.HRStep[k + 1, 0] - y) / (rongQi.HRStep[k + 1, 0] - rongQi.HRStep[k, 0])) * (rongQi.HRStep[k + 1, 1] - rongQi.HRStep[k, 1]) - margin;
						if (distanceToAxis > radius)
						{
							particles[i].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(radius * Mathf.Cos(angleToAxis), y, radius * Mathf.Sin(angleToAxis)));
							placed = true;
						}
						break;
					}
				}
			}
			// Bubbles that need no correction still get their drifted X and Z written back.
			if (!placed)
			{
				particles[i].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(x, y, z));
			}
		}
		ps.SetParticles(particles, particleCount);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void QiPaoXiuZhengDGInShuiCao(global::UnityEngine.ParticleSystem ps, LabObject otherLabObj)
	{
		// Same radial drift as QiPaoXiuZhengDG, but the container is a fixed box in its local
		// space and has no HRStep profile.
		Vector3 localPosition = otherLabObj.gmeObj.transform.InverseTransformPoint(ps.transform.position);
		global::UnityEngine.ParticleSystem.Particle[] particles = new global::UnityEngine.ParticleSystem.Particle[ps.particleCount];
		int particleCount = ps.GetParticles(particles);
		for (int i = 0; i < particleCount; i++)
		{
			Vector3 position = otherLabObj.gmeObj.transform.InverseTransformPoint(particles[i].position);
			float x = position.x;
			float y = position.y;
			float z = position.z;
			float margin = 0.0025f;
			float dx = x - localPosition.x;
			float dz = z - localPosition.z;
			float distance = Mathf.Sqrt(dx * dx + dz * dz);
			float angle = Math3D.XYToRad(dx, dz);
			distance += 0.01f * Time.deltaTime;
			x = localPosition.x + distance * Mathf.Cos(angle);
			z = localPosition.z + distance * Mathf.Sin(angle);
			// Bubbles above local Y 0.056 are removed the same way as bubbles beyond the cut
			// plane.
			if (y > 0.056f)
			{
				particles[i].position = new Vector3(0f, 1000f, 0f);
				particles[i].remainingLifetime = 0f;
				continue;
			}
			// Clamping happens only once a bubble is outside ±0.092 in X, and it is then placed
			// margin inside the wall. For example, 0.093 becomes 0.0895, while 0.091 is left
			// alone. Z works the same way with ±0.063.
			if (x < -0.092f)
			{
				x = -0.092f + margin;
			}
			else if (x > 0.092f)
			{
				x = 0.092f - margin;
			}
			if (z < -0.063f)
			{
				z = -0.063f + margin;
			}
			else if (z > 0.063f)
			{
				z = 0.063f - margin;
			}
			// The floor is 0.005 plus the margin, which is 0.0075. Vertical speed is zeroed there,
			// as at the end row in QiPaoXiuZhengDG.
			if (y < 0.005f + margin)
			{
				y = 0.005f + margin;
				particles[i].velocity = new Vector3(particles[i].velocity.x, 0f, particles[i].velocity.z);
			}
			particles[i].position = otherLabObj.gmeObj.transform.TransformPoint(new Vector3(x, y, z));
		}
		ps.SetParticles(particles, particleCount);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void LateUpdate()
	{
		this.labObj.vector3Dates[0] = this.linkByCenter1.transform.localPosition;
		this.labObj.vector3Dates[1] = this.linkByCenter2.transform.localPosition;
		// Measures the angle of the line from emitter C2 to emitter C1 in world XY. Both emitters
		// get start speed −0.05·sin of that angle, so a level tube gives zero start speed.
		float slopeRad = Math3D.XYToRad(this.gmeParticleQiPaoTypeC1.transform.position.x - this.gmeParticleQiPaoTypeC2.transform.position.x, this.gmeParticleQiPaoTypeC1.transform.position.y - this.gmeParticleQiPaoTypeC2.transform.position.y);
		this.psQiPaoTypeC1.startSpeed = -0.05f * Mathf.Sin(slopeRad);
		this.psQiPaoTypeC2.startSpeed = -0.05f * Mathf.Sin(slopeRad);
		foreach (ChemCommon.LogicDaoGuan logicDaoGuan in ChemCommon.logicDaoGuans)
		{
			if (logicDaoGuan.daoGuan1 == this.labObj)
			{
				LabObjectChem labObjectChem = logicDaoGuan.labObj1 as LabObjectChem;
				// Link number 1 selects floatDates[0] and emitter C1. Any other link number
				// selects floatDates[1] and emitter C2.
				int dateIndex = (logicDaoGuan.daoGuan1LinkNO == 1) ? 0 : 1;
				global::UnityEngine.ParticleSystem particleSystem = (logicDaoGuan.daoGuan1LinkNO == 1) ? this.psQiPaoTypeC1 : this.psQiPaoTypeC2;
				global::UnityEngine.ParticleSystem.EmissionModule emissionModule = (logicDaoGuan.daoGuan1LinkNO == 1) ? this.emQiPaoTypeC1 : this.emQiPaoTypeC2;
				if (labObjectChem != null)
				{
					// When Lab3D.iEditStation is not 1, the bubbles freeze in place. When the end
					// is not under liquid, the emitter stops and the remaining bubbles are still
					// kept inside the container.
					if (Lab3D.iEditStation != 1)
					{
						particleSystem.Pause();
					}
					else if (!logicDaoGuan.isUnderLiquid1)
					{
						particleSystem.Stop();
						this.QiPaoXiuZhengDG(particleSystem, labObjectChem);
					}
					else if (labObjectChem.chemContainer.all_yeti_tiji > 0.1f)
					{
						float gasAmount = this.labObj.floatDates[dateIndex];
						// The stored amount is scaled by T/Tstandard divided by P/Pstandard, so
						// volume grows with temperature and shrinks with pressure. At
						// 1.1·standardT and standard pressure, the amount is 10% larger.
						gasAmount = gasAmount * (labObjectChem.chemContainer.wenduK / Lab3D.standardT) / (labObjectChem.chemContainer.fPa / Lab3D.standardAP);
						// Only whole bubbles are emitted. For a stored 0.2 at standard conditions,
						// bubbleCount is about 3.056, emitCount is 3, and the stored value drops
						// to 0.2·0.056/3.056 ≈ 0.00365. That leftover is the fractional bubble in
						// unscaled units.
						float bubbleCount = gasAmount / 0.06544985f;
						int emitCount = (int)bubbleCount;
						if (bubbleCount > 1f)
						{
							this.labObj.floatDates[dateIndex] = this.labObj.floatDates[dateIndex] * (bubbleCount - (float)emitCount) / bubbleCount;
							// The stored amount has already been reduced by the full integer part,
							// so bubbles above six in one frame are not carried over.
							if (emitCount > 6)
							{
								emitCount = 6;
							}
							Math3D.intVar1 += emitCount;
							particleSystem.Emit(emitCount);
						}
						// A zero rate means only the explicit Emit calls create bubbles. Play
						// keeps the existing bubbles simulating.
						emissionModule.rate = new global::UnityEngine.ParticleSystem.MinMaxCurve(0f);
						particleSystem.Play();
						this.QiPaoXiuZhengDG(particleSystem, labObjectChem);
					}
					else
					{
						// A container holding 0.1 or less of liquid gets no bubbles, and the
						// existing ones are cleared.
						particleSystem.Stop();
						particleSystem.Clear();
					}
				}
				else if (logicDaoGuan.labObj1 == null)
				{
					// An end with nothing attached empties its emitter. An attached object that is
					// not a LabObjectChem and whose name does not start with "ShuiCao" leaves the
					// emitter unchanged.
					particleSystem.Stop();
					particleSystem.Clear();
				}
				else if (logicDaoGuan.labObj1.name.StartsWith("ShuiCao"))
				{
					if (Lab3D.iEditStation != 1)
					{
						particleSystem.Pause();
					}
					else
					{
						float gasAmount = this.labObj.floatDates[dateIndex];
						// Here the stored amount is scaled by the environment temperature only,
						// with no pressure factor. Bubbles are then kept within the fixed box.
						gasAmount *= Lab3D.environmentT / Lab3D.standardT;
						float bubbleCount = gasAmount / 0.06544985f;
						int emitCount = (int)bubbleCount;
						if (bubbleCount > 1f)
						{
							this.labObj.floatDates[dateIndex] = this.labObj.floatDates[dateIndex] * (bubbleCount - (float)emitCount) / bubbleCount;
							if (emitCount > 6)
							{
								emitCount = 6;
							}
							Math3D.intVar1 += emitCount;
							particleSystem.Emit(emitCount);
						}
						emissionModule.rate = new global::UnityEngine.ParticleSystem.MinMaxCurve(0f);
						particleSystem.Play();
						this.QiPaoXiuZhengDGInShuiCao(particleSystem, logicDaoGuan.labObj1);
					}
				}
			}
			// Same handling for entries where this tube is the second tube. It is checked
			// independently, so one entry naming this tube on both sides runs both blocks.
			if (logicDaoGuan.daoGuan2 == this.labObj)
			{
				LabObjectChem labObjectChem2 = logicDaoGuan.labObj2 as LabObjectChem;
				int dateIndex2 = (logicDaoGuan.daoGuan2LinkNO == 1) ? 0 : 1;
				global::UnityEngine.ParticleSystem particleSystem2 = (logicDaoGuan.daoGuan2LinkNO == 1) ? this.psQiPaoTypeC1 : this.psQiPaoTypeC2;
				global::UnityEngine.ParticleSystem.EmissionModule emissionModule2 = (logicDaoGuan.daoGuan2LinkNO == 1) ? this.emQiPaoTypeC1 : this.emQiPaoTypeC2;
				if (labObjectChem2 != null)
				{
					if (Lab3D.iEditStation != 1)
					{
						particleSystem2.Pause();
					}
					else if (!logicDaoGuan.isUnderLiquid2)
					{
						particleSystem2.Stop();
						this.QiPaoXiuZhengDG(particleSystem2, labObjectChem2);
					}
					else if (labObjectChem2.chemContainer.all_yeti_tiji > 0.1f)
					{
						float gasAmount = this.labObj.floatDates[dateIndex2];
						gasAmount = gasAmount * (labObjectChem2.chemContainer.wenduK / Lab3D.standardT) / (labObjectChem2.chemContainer.fPa / Lab3D.standardAP);
						float bubbleCount = gasAmount / 0.06544985f;
						int emitCount = (int)bubbleCount;
						if (bubbleCount > 1f)
						{
							this.labObj.floatDates[dateIndex2] = this.labObj.floatDates[dateIndex2] * (bubbleCount - (float)emitCount) / bubbleCount;
							if (emitCount > 6)
							{
								emitCount = 6;
							}
							particleSystem2.Emit(emitCount);
						}
						emissionModule2.rate = new global::UnityEngine.ParticleSystem.MinMaxCurve(0f);
						particleSystem2.Play();
						this.QiPaoXiuZhengDG(particleSystem2, labObjectChem2);
					}
					else
					{
						particleSystem2.Stop();
						particleSystem2.Clear();
					}
				}
				else if (logicDaoGuan.labObj2 == null)
				{
					particleSystem2.Stop();
					particleSystem2.Clear();
				}
				else if (logicDaoGuan.labObj2.name.StartsWith("ShuiCao"))
				{
					if (Lab3D.iEditStation != 1)
					{
						particleSystem2.Pause();
					}
					else
					{
						float gasAmount = this.labObj.floatDates[dateIndex2];
						gasAmount *= Lab3D.environmentT / Lab3D.standardT;
						float bubbleCount = gasAmount / 0.06544985f;
						int emitCount = (int)bubbleCount;
						if (bubbleCount > 1f)
						{
							this.labObj.floatDates[dateIndex2] = this.labObj.floatDates[dateIndex2] * (bubbleCount - (float)emitCount) / bubbleCount;
							if (emitCount > 6)
							{
								emitCount = 6;
							}
							particleSystem2.Emit(emitCount);
						}
						emissionModule2.rate = new global::UnityEngine.ParticleSystem.MinMaxCurve(0f);
						particleSystem2.Play();
						this.QiPaoXiuZhengDGInShuiCao(particleSystem2, logicDaoGuan.labObj2);
					}
				}
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Start()
	{
		// The rotation is reset to identity before Rotate so that the stored Euler angles are
		// applied absolutely and not added to the prefab's rotation.
		this.labObj.gmeObj.transform.position = this.labObj.position0;
		this.labObj.gmeObj.transform.rotation = Quaternion.identity;
		this.labObj.gmeObj.transform.Rotate(this.labObj.eulerAngles0);
		this.labObj.gmeObj.transform.localScale = this.labObj.scale0;
		if (this.labObj.isRigidbody)
		{
			this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = this.labObj.isUseGravity;
			this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = this.labObj.isKinematic;
		}
		Lab3D.FixPosition(this.labObj);
		Lab3D.FixVelocity(this.labObj);
		this.UpdateLinkByPropertys();
		this.UpdateLinkToPropertys();
		// Runs one Update immediately so that link, position and velocity fixes are applied before
		// the first frame.
		this.Update();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Update()
	{
		// On the first drag on the "Liquid" layer, the minimum height rises to desktop plus 0.02
		// and the X-angle limit becomes fixed. Because the check requires LIMIT_NONE, this happens
		// only once.
		if (this.labObj.limitEXType == ConstLimit.LIMIT_NONE && base.gameObject.layer == LayerMask.NameToLayer("Liquid") && Lab3D.mouseState == MouseState.MouseDown)
		{
			this.labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y + 0.02f, Lab3D.labScene.desktopMin.z);
			this.labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		}
		// While the object is dragged, its rigidbody is made non-gravity, non-kinematic, put to
		// sleep and stopped. Otherwise the stored flags are restored and only vertical velocity is
		// kept, which stops horizontal sliding.
		if (base.gameObject.layer == LayerMask.NameToLayer("Liquid") && Lab3D.mouseState == MouseState.MouseDown)
		{
			if (this.labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				this.labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				this.labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
			}
		}
		else if (this.labObj.gmeObj.GetComponent<Rigidbody>() != null)
		{
			this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = this.labObj.isUseGravity;
			this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = this.labObj.isKinematic;
			this.labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
			this.labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, this.labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
		}
		// Cylinder is drawn only while another object is linked to this one through a "#DaoGuan"
		// link name.
		if (Lab3D.FindLinkedByByLinkNameSW(this.labObj, "#DaoGuan") != null)
		{
			this.Cylinder.GetComponent<Renderer>().enabled = true;
		}
		else
		{
			this.Cylinder.GetComponent<Renderer>().enabled = false;
		}
		// Link positions are refreshed before Lab3D.UpdateLinkTos so it sees this frame's
		// transform. They are refreshed again at the end because snapping and FixPosition may have
		// moved the object.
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
		this.labObj.linkByPropertys[0].position = this.linkByCenter1.transform.position;
		this.labObj.linkByPropertys[1].position = this.linkByCenter2.transform.position;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkToPropertys()
	{
		foreach (Lab3D.LinkToProperty linkToProperty in this.labObj.linkToPropertys)
		{
			// Every link-to point sits at the object's own origin.
			linkToProperty.position = this.labObj.gmeObj.transform.position;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateTransFormForLink()
	{
		// While the object is dragged on the "Liquid" layer, links do not move it, so the user's
		// drag wins.
		if (base.gameObject.layer == LayerMask.NameToLayer("Liquid") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in this.labObj.linkedTos)
		{
			// A link of any other type makes the rigidbody kinematic and snaps the object to the
			// linked point plus the stored offset.
			if (linkedTo.linkType != "pourgasto")
			{
				this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				this.labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
			}
			else if (this.labObj.gmeObj.layer == LayerMask.NameToLayer("Liquid") || this.labObj.linkedTos.Count == 1)
			{
				// A "pourgasto" link only aligns Z with the linked object, leaving X and Y free.
				// It does so only on the "Liquid" layer or when this is the sole link.
				GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				this.labObj.gmeObj.transform.position = new Vector3(this.labObj.gmeObj.transform.position.x, this.labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public chm_gao_033_WanDaoGuan()
	{
	}
}
