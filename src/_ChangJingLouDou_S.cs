/*
 * Registers this scene object as a liquid container in the shared Lab3D object list and keeps its
 * contents, mass, links and bubbles up to date each frame. Awake builds the LabObjectChem record
 * with movement limits, a sliding link and a four-entry menu. Start fills that record's
 * height-to-radius and height-to-volume tables, builds the mesh, wires the particle systems and
 * places the object. Update redraws the contents, recomputes mass, handles the rigidbody while the
 * object is dragged and resolves links. LateUpdate turns gas stored in floatDates[0] into bubbles
 * inside whichever container's liquid holds this object, and QiPaoXiuZhengDG keeps those bubbles
 * inside that container's walls.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class _ChangJingLouDou_S : MonoBehaviour
{
	private GameObject gmeObjMain;

	private GameObject gmeBody;

	public ParticleSystem psQiPaoTypeC1;

	/// <summary>
	/// Cached from psQiPaoTypeC1 in Awake. LateUpdate sets its rate to zero, so bubbles appear only
	/// through explicit Emit calls.
	/// </summary>
	private ParticleSystem.EmissionModule emQiPaoTypeC1;

	private GameObject gmeLiquidMesh;

	/// <summary>
	/// Both scales are fixed at 1 in Awake and multiply the radius column, the solid offsets and
	/// the menu position, so changing them rescales all of those together.
	/// </summary>
	private float initMeshScale;

	private float initOtherScale;

	private GameObject gmeGasMesh;

	private GameObject gmeSolidMesh;

	private GameObject gmeSolidMeshFenMo;

	/// <summary>
	/// Holds ten slots filled from children named SolidMeshKeLi0 to SolidMeshKeLi9; the array is
	/// passed by ref to DrawAll.
	/// </summary>
	private GameObject[] gmeSolidMeshKeLi = new GameObject[10];

	private GameObject gmePSQiPaoTypeA;

	private GameObject gmePSQiPaoTypeB;

	private GameObject gmePSChenDianTypeA;

	private GameObject gmePSChenDianTypeB;

	private LabObjectChem labObj;

	private void Awake()
	{
		// ObjNameNO is incremented by the rename just after, which is why showName below uses
		// ObjNameNO - 1 to get the same number.
		gmeObjMain = base.gameObject;
		gmeBody = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "Body");
		gmeObjMain.name = "LouDou" + Lab3D.ObjNameNO++;
		gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PSQiPaoTypeA");
		gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PSQiPaoTypeB");
		gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PSChenDianTypeA");
		gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "PSChenDianTypeB");
		// psQiPaoTypeC1 is a public field and must be assigned before Awake runs, because its
		// emission module is read here.
		emQiPaoTypeC1 = psQiPaoTypeC1.emission;
		gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "LiquidMesh");
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "LiquidGasMesh");
		initMeshScale = 1f;
		initOtherScale = 1f;
		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMesh");
		gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMeshFenMo");
		for (int i = 0; i < 10; i++)
		{
			gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMeshKeLi" + i);
		}

		// This record is the state shared by every method below and by the Lab3D and LabRongQi
		// helpers that receive it.
		labObj = new LabObjectChem();
		labObj.gmeObj = gmeObjMain;
		labObj.name = gmeObjMain.name;
		labObj.showName = "LouDou" + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		labObj.prefabName = "Chongqilou";
		labObj.type = "111";
		labObj.position0 = base.transform.position;
		labObj.eulerAngles0 = base.transform.eulerAngles;
		labObj.scale0 = base.transform.localScale;
		labObj.isCastShadows = true;
		labObj.isRigidbody = false;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		labObj.mass = 0.05f;
		// Position may range inside the desktop bounds, inset by 0.04 on x and z. For example, a
		// desktopMin.x of -1 gives a minimum x of -0.96, while y uses the bounds unchanged.
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.04f, Lab3D.labScene.desktopMin.y + 0f, Lab3D.labScene.desktopMin.z + 0.04f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.04f, Lab3D.labScene.desktopMax.y - 0f, Lab3D.labScene.desktopMax.z - 0.04f);
		// Rotation is pinned to zero and velocity to zero on every axis, so the FixPosition and
		// FixVelocity calls override any tilt or drift.
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinVelocity = Vector3.zero;

		Lab3D.LinkToProperty labObjectChemLinkToProperty = new Lab3D.LinkToProperty();
		labObjectChemLinkToProperty.linkType = "Free";
		labObjectChemLinkToProperty.linkNameSW = "FrontBottomPlane";
		labObjectChemLinkToProperty.position = new Vector3(0f, 0f, 0f);
		// Only y slides, between -0.19 and 0 relative to the link point; x and z are fixed points.
		labObjectChemLinkToProperty.xRevType = Lab3D.RevType.DingDian;
		labObjectChemLinkToProperty.yRevType = Lab3D.RevType.HuaDong;
		labObjectChemLinkToProperty.zRevType = Lab3D.RevType.DingDian;
		labObjectChemLinkToProperty.rangeMin.x = 0f;
		labObjectChemLinkToProperty.rangeMin.y = -0.19f;
		labObjectChemLinkToProperty.rangeMax.y = 0f;
		labObjectChemLinkToProperty._rangeMin.y = -0.19f;
		labObjectChemLinkToProperty._rangeMax.y = 0f;
		labObjectChemLinkToProperty.rangeMin.z = 0f;
		labObj.linkToPropertys.Add(labObjectChemLinkToProperty);
		Lab3D.AddTCBoxA(labObj, "FrontBottomPlane");
		// floatDates[0] accumulates gas volume. It starts at 0, and LateUpdate reads it and
		// reduces it as bubbles are emitted.
		labObj.floatDates.Add(0f);

		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu();
		// With initMeshScale at 1 this is (30, 30, 0). The four menu entries are all enabled from
		// the start.
		labObj.labMenu.menuPosition = new Vector3(30f * initMeshScale, 30f * initMeshScale, 0f);
		labObj.labMenu.iCount = 4;
		labObj.labMenu.strMenu = new string[4];
		labObj.labMenu.strMenu[0] = "Start the solid-state reaction";
		labObj.labMenu.strMenu[1] = "Start liquid reaction";
		labObj.labMenu.strMenu[2] = "Level and completely close the watering gas";
		labObj.labMenu.strMenu[3] = "Close reaction gas pipe";
		labObj.labMenu.iMenuState = new int[4];
		labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.iMenuState[3] = LabMenu.MENU_STATE_ENABLE;
		labObj.settingDialogName = "Float,ChemCanShu,,Change";
		// Adding to Lab3D.labObjs here, in Awake, makes the object visible to lookups such as
		// FindLabObjectByGuid before any Start runs.
		Lab3D.labObjs.Add(labObj);
	}

	private void Start()
	{
		// Each row is a local height (column 0) and the wall radius at that height (column 1).
		// QiPaoXiuZhengDG interpolates between consecutive rows, so heights must rise from row to
		// row.
		float[,] hrTable = new float[,]
		{
			{ 0.003f, 0.0025f },
			{ 0.201f, 0.0025f },
			{ 0.202f, 0.0023f },
			{ 0.203f, 0.0065f },
			{ 0.205f, 0.01f },
			{ 0.207f, 0.013f },
			{ 0.2085f, 0.0147f },
			{ 0.21f, 0.0159f },
			{ 0.211f, 0.0165f },
			{ 0.212f, 0.017f },
			{ 0.2135f, 0.0177f },
			{ 0.215f, 0.0183f },
			{ 0.217f, 0.0188f },
			{ 0.22f, 0.0191f },
			{ 0.223f, 0.0188f },
			{ 0.225f, 0.0183f },
			{ 0.23f, 0.0156f },
			{ 0.234f, 0.0127f },
			{ 0.2381f, 0.0091f },
			{ 0.2426f, 0.0135f }
		};
		// HRCount and the loop bound must both equal the table's row count of 20, or rows are
		// skipped or read out of range.
		labObj.labRongQi.HRCount = 20;
		labObj.labRongQi.degStep = 6f;
		labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
		for (int i = 0; i < 20; i++)
		{
			labObj.labRongQi.HRStep[i, 0] = hrTable[i, 0];
			labObj.labRongQi.HRStep[i, 1] = hrTable[i, 1] * initMeshScale;
		}
		// The mesh is built from HRStep, so this call must come after the table is filled.
		labObj.labRongQi.CreatInitMesh(true, true, true);

		// Rows pair a height with a cumulative value; the last row's value sets the capacity
		// below.
		float[,] hvTable = new float[,]
		{
			{ 0.003f, 0f },
			{ 0.2f, 4.9f },
			{ 0.202f, 5f },
			{ 0.238f, 50f },
			{ 0.2423f, 55f }
		};
		labObj.labRongQi.HVCount = 5;
		labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
		for (int i = 0; i < 5; i++)
		{
			labObj.labRongQi.HVStep[i, 0] = hvTable[i, 0];
			labObj.labRongQi.HVStep[i, 1] = hvTable[i, 1];
		}

		labObj.labRongQi.QDCount = 2;
		labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
		labObj.labRongQi.QDStep[0, 0] = 90f;
		labObj.labRongQi.QDStep[0, 1] = 0f;
		labObj.labRongQi.QDStep[0, 2] = 0f;
		labObj.labRongQi.QDStep[1, 0] = 30f;
		labObj.labRongQi.QDStep[1, 1] = 55f;
		labObj.labRongQi.QDStep[1, 2] = 0f;

		// With initOtherScale at 1, the solid offset is 0.01 at -90, 0 at 0 and -0.01 at 90.
		labObj.labRongQi.QDSolidCount = 3;
		labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
		labObj.labRongQi.QDSolidStep[0, 0] = -90f;
		labObj.labRongQi.QDSolidStep[0, 1] = 0.01f * initOtherScale;
		labObj.labRongQi.QDSolidStep[1, 0] = 0f;
		labObj.labRongQi.QDSolidStep[1, 1] = 0f;
		labObj.labRongQi.QDSolidStep[2, 0] = 90f;
		labObj.labRongQi.QDSolidStep[2, 1] = -0.01f * initOtherScale;

		labObj.labRongQi.talmeRelPoint = new Vector2(-0.01356f, 0.2423f);
		labObj.labRongQi.speedXiShuQD = 10f;
		labObj.labRongQi.isFaMenOpen = true;
		labObj.labRongQi.yBottomQD = 0f;
		labObj.labRongQi.yRongQi = 0f;
		labObj.labRongQi.maxHeightQD = 0.29230002f;
		labObj.labRongQi.fRongQi_y = 0f;
		labObj.labRongQi.daoGuanAxisMin = new Vector3(0f, 0f, 0f);
		labObj.labRongQi.daoGuanAxisMax = new Vector3(0f, 0f, 0f);
		labObj.labRongQi.daoGuanAxisR = 0f;
		// Uses the last HVStep value: 55 × 1E-06 gives a maximum of 5.5E-05. initGasDX runs next,
		// so it sees this capacity.
		labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1E-06f;
		LabRongQi.initGasDX(labObj.chemContainer);

		labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0f, 0.005f, 0f);
		labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0f, 0.005f, 0f);
		labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0f, 0.05f, 0f);
		// Each particle system's emission and shape modules are cached for LabRongQi, and each
		// system is stopped so nothing shows until DrawQiPao or DrawChenDian starts it.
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

		// Rotating from identity by eulerAngles0 applies the stored angles absolutely rather than
		// adding them to the current rotation.
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		// isRigidbody is false in Awake, so this block runs only if that flag is changed first.
		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}
		// The link position is copied after clamping, so the link records where the object
		// actually ended up.
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		labObj.linkToPropertys[0].position = labObj.gmeObj.transform.position;
		// Calling Update directly draws the contents and resolves links once before the first
		// rendered frame.
		Update();
	}

	/// <summary>
	/// Keeps the given system's particles inside another container. It converts each particle to
	/// that container's local space, pushes it outward from the emitter, then deletes it past the
	/// liquid surface, clamps it at the bottom or top end, or clamps it to the wall radius found in
	/// that container's HRStep table.
	/// </summary>
	private void QiPaoXiuZhengDG(ParticleSystem ps, LabObjectChem otherLabobj)
	{
		Transform rongQiTransform = otherLabobj.gmeObj.transform;
		Vector3 psLocalPosition = rongQiTransform.InverseTransformPoint(ps.transform.position);
		// GetParticles returns how many entries it filled; only that many are processed and
		// written back.
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];
		int count = ps.GetParticles(particles);
		var rongQi = otherLabobj.labRongQi;
		// Inverted containers test a horizontal cut height and clamp at the top row; upright ones
		// test a tilted plane and clamp at the first row.
		if (rongQi.isDaoZhi)
		{
			for (int n = 0; n < count; n++)
			{
				Vector3 local = rongQiTransform.InverseTransformPoint(particles[n].position);
				float y = local.y;
				float x = local.x;
				float z = local.z;
				float radius = 0f;
				float margin = 0.0025f;
				float dx = x - psLocalPosition.x;
				float dz = z - psLocalPosition.z;
				float spread = Mathf.Sqrt(dx * dx + dz * dz);
				float spreadAngle = Math3D.XYToRad(dx, dz);
				// Radial spread grows by 0.01 per second. At 60 fps that adds about 0.000167 per
				// frame along the particle's current direction from the emitter.
				spread += 0.01f * Time.deltaTime;
				x = psLocalPosition.x + spread * Mathf.Cos(spreadAngle);
				z = psLocalPosition.z + spread * Mathf.Sin(spreadAngle);
				bool handled = false;
				// Particles past the surface are moved far away and given zero lifetime, which
				// removes them.
				if (y - margin < rongQi.cutPlanePosition.y)
				{
					particles[n].position = new Vector3(0f, 1E+30f, 0f);
					particles[n].remainingLifetime = 0f;
					handled = true;
				}
				else if (y + margin > rongQi.HRStep[rongQi.HRCount - 1, 0])
				{
					// Clamps the particle to the top row's height less the margin, using the first
					// row's radius less the margin as the limit, and zeroes vertical velocity so
					// it stops rising.
					float dist = Mathf.Sqrt(x * x + z * z);
					float angle = Math3D.XYToRad(x, z);
					radius = rongQi.HRStep[0, 1] - margin;
					if (dist > radius)
					{
						local = new Vector3(radius * Mathf.Cos(angle), rongQi.HRStep[rongQi.HRCount - 1, 0] - margin, radius * Mathf.Sin(angle));
					}
					else
					{
						local = new Vector3(x, rongQi.HRStep[rongQi.HRCount - 1, 0] - margin, z);
					}
					particles[n].position = rongQiTransform.TransformPoint(local);
					handled = true;
					particles[n].velocity = new Vector3(particles[n].velocity.x, 0f, particles[n].velocity.z);
				}
				else
				{
					float dist = Mathf.Sqrt(x * x + z * z);
					float angle = Math3D.XYToRad(x, z);
					for (int k = 0; k < rongQi.HRCount - 1; k++)
					{
						if (y >= rongQi.HRStep[k, 0] && y < rongQi.HRStep[k + 1, 0])
						{
							// The interpolation factor equals (y - y_k) / (y_{k+1} - y_k). Using
							// this file's table, y = 0.206 lies between rows (0.205, 0.01) and
							// (0.207, 0.013), giving 0.01 + 0.5 × 0.003 - 0.0025 = 0.009.
							radius = rongQi.HRStep[k, 1] + (1f - (rongQi.HRStep[k + 1, 0] - y) / (rongQi.HRStep[k + 1, 0] - rongQi.HRStep[k, 0])) * (rongQi.HRStep[k + 1, 1] - rongQi.HRStep[k, 1]) - margin;
							if (dist > radius)
							{
								local = new Vector3(radius * Mathf.Cos(angle), y, radius * Mathf.Sin(angle));
								particles[n].position = rongQiTransform.TransformPoint(local);
								handled = true;
							}
							break;
						}
					}
				}
				// Particles inside the wall, or at heights no segment covers, keep their spread x
				// and z.
				if (!handled)
				{
					particles[n].position = rongQiTransform.TransformPoint(new Vector3(x, y, z));
				}
			}
		}
		else
		{
			// oldTalmeRelDeg is converted to radians for the tilted-plane test below. 0.017453292
			// is pi / 180.
			float talmeRelRad = rongQi.oldTalmeRelDeg * Mathf.Deg2Rad;
			for (int n = 0; n < count; n++)
			{
				Vector3 local = rongQiTransform.InverseTransformPoint(particles[n].position);
				float y = local.y;
				float x = local.x;
				float z = local.z;
				float radius = 0f;
				float margin = 0.0025f;
				float dx = x - psLocalPosition.x;
				float dz = z - psLocalPosition.z;
				float spread = Mathf.Sqrt(dx * dx + dz * dz);
				float spreadAngle = Math3D.XYToRad(dx, dz);
				spread += 0.01f * Time.deltaTime;
				x = psLocalPosition.x + spread * Mathf.Cos(spreadAngle);
				z = psLocalPosition.z + spread * Mathf.Sin(spreadAngle);
				bool handled = false;
				// Projects the point onto the normal of a surface tilted by oldTalmeRelDeg. A
				// particle further along that normal than the plane through cutPlanePosition, less
				// the margin, is removed.
				if (x * Mathf.Sin(talmeRelRad) + y * Mathf.Cos(talmeRelRad) > -margin + rongQi.cutPlanePosition.y * Mathf.Cos(talmeRelRad) + rongQi.cutPlanePosition.x * Mathf.Sin(talmeRelRad))
				{
					particles[n].position = new Vector3(0f, 1E+30f, 0f);
					particles[n].remainingLifetime = 0f;
					handled = true;
				}
				else if (y < rongQi.HRStep[0, 0] + margin)
				{
					// Particles below the first row are lifted to the bottom height plus the
					// margin and held within that row's radius, with vertical velocity zeroed.
					float dist = Mathf.Sqrt(x * x + z * z);
					float angle = Math3D.XYToRad(x, z);
					radius = rongQi.HRStep[0, 1] - margin;
					if (dist > radius)
					{
						local = new Vector3(radius * Mathf.Cos(angle), rongQi.HRStep[0, 0] + margin, radius * Mathf.Sin(angle));
					}
					else
					{
						local = new Vector3(x, rongQi.HRStep[0, 0] + margin, z);
					}
					particles[n].position = rongQiTransform.TransformPoint(local);
					handled = true;
					particles[n].velocity = new Vector3(particles[n].velocity.x, 0f, particles[n].velocity.z);
				}
				else
				{
					float dist = Mathf.Sqrt(x * x + z * z);
					float angle = Math3D.XYToRad(x, z);
					for (int k = 0; k < rongQi.HRCount - 1; k++)
					{
						if (y >= rongQi.HRStep[k, 0] && y < rongQi.HRStep[k + 1, 0])
						{
							radius = rongQi.HRStep[k, 1] + (1f - (rongQi.HRStep[k + 1, 0] - y) / (rongQi.HRStep[k + 1, 0] - rongQi.HRStep[k, 0])) * (rongQi.HRStep[k + 1, 1] - rongQi.HRStep[k, 1]) - margin;
							if (dist > radius)
							{
								local = new Vector3(radius * Mathf.Cos(angle), y, radius * Mathf.Sin(angle));
								particles[n].position = rongQiTransform.TransformPoint(local);
								handled = true;
							}
							break;
						}
					}
				}
				if (!handled)
				{
					particles[n].position = rongQiTransform.TransformPoint(new Vector3(x, y, z));
				}
			}
		}
		// Writing back only count entries leaves the system's particle count unchanged; removed
		// particles expire through their zero lifetime.
		ps.SetParticles(particles, count);
	}

	private void LateUpdate()
	{
		// The solid and liquid bubbles use mode 0 and the precipitate uses mode 1.
		LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
		// A null result means the object is not in any container's liquid. In that case the bubble
		// system is stopped and cleared so no old bubbles stay on screen.
		LabObjectChem labObjectChem = LabRongQi.WorldPositionInWitchRongQiInWater(base.transform.position);
		ParticleSystem ps = psQiPaoTypeC1;
		ParticleSystem.EmissionModule emission = emQiPaoTypeC1;
		if (labObjectChem == null)
		{
			ps.Stop();
			ps.Clear();
			return;
		}
		// Outside edit station 1 the bubbles are paused rather than cleared, so they reappear
		// where they were.
		if (Lab3D.iEditStation != 1)
		{
			ps.Pause();
			return;
		}
		// Written as a negation so that a NaN volume also clears the bubbles.
		if (!(labObjectChem.chemContainer.all_yeti_tiji > 0.1f))
		{
			ps.Stop();
			ps.Clear();
			return;
		}
		// Scales stored gas by the temperature ratio and divides by the pressure ratio. For
		// example, 0.2 at standard temperature and pressure gives 0.2 / 0.06544985 ≈ 3.06 bubbles,
		// so 3 are emitted.
		float gasVolume = labObj.floatDates[0] * (labObjectChem.chemContainer.wenduK / Lab3D.standardT) / (labObjectChem.chemContainer.fPa / Lab3D.standardAP);
		float bubbleVolume = 0.06544985f;
		float bubbleCount = gasVolume / bubbleVolume;
		int emitCount = (int)bubbleCount;
		if (bubbleCount > 1f)
		{
			// Keeps only the fractional share of the gas. In the example above, 0.2 × 0.06 / 3.06
			// ≈ 0.0037 remains, so partial bubbles carry over to later frames.
			labObj.floatDates[0] = labObj.floatDates[0] * (bubbleCount - emitCount) / bubbleCount;
			// At most 6 are emitted per frame. floatDates[0] has already been cut to the
			// fractional share, so gas beyond 6 bubbles is not kept for later frames.
			if (emitCount > 6)
			{
				emitCount = 6;
			}
			Math3D.intVar1 += emitCount;
			ps.Emit(emitCount);
		}
		emission.rate = new ParticleSystem.MinMaxCurve(0f);
		ps.Play();
		QiPaoXiuZhengDG(ps, labObjectChem);
	}

	/// <summary>
	/// Runs every frame and once from Start.
	/// </summary>
	private void Update()
	{
		// The container is marked unsealed before each redraw.
		labObj.chemContainer.isMiFeng = false;
		labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
		labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
		labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeA);
		// Two separate checks on isTalmeRel choose between the tilted-surface handler and the
		// outflow handler, with 0.005 and 1 passed to the latter.
		if (labObj.labRongQi.isTalmeRel)
		{
			labObj.labRongQi.DealTalmeRel(labObj, 0f);
		}
		if (!labObj.labRongQi.isTalmeRel)
		{
			labObj.labRongQi.DealLouDouShuChu(labObj, 0.005f, 1);
		}
		labObj.labRongQi.DealYiChu(labObj);
		// Mass is rebuilt from the 0.05 base each frame. Contents of 20 with no buoyancy give 0.05
		// + 0.02 = 0.07, then each linked object's mass is added.
		labObj.mass = 0.05f;
		labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
		foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
		{
			LabObject labObject = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
			// A linked object that is being dragged on the LabEditMS1 layer is left out of the
			// mass.
			if (Lab3D.mouseState != MouseState.MouseDown || labObject.gmeObj.layer != LayerMask.NameToLayer("LabEditMS1"))
			{
				labObj.mass += labObject.mass;
			}
		}
		// While the object is dragged, gravity is off and velocity is zeroed so it does not fall
		// or drift. Otherwise the stored flags return and only vertical velocity is kept.
		if (gmeObjMain.layer == LayerMask.NameToLayer("LabEditMS1") && Lab3D.mouseState == MouseState.MouseDown)
		{
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
			}
		}
		else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
			labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
		}
		// The body casts shadows when the global flag is set or while the object is on the editing
		// layer.
		if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer("LabEditMS1"))
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
		}
		else
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
		}
		// Link data is refreshed both before and after position fixing, so other objects read this
		// object's clamped position.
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

	/// <summary>
	/// Copies the current world position into every link this object offers.
	/// </summary>
	public void UpdateLinkToPropertys()
	{
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
		{
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}

	/// <summary>
	/// Places this object relative to the objects it is linked to, and does nothing while this
	/// object is dragged.
	/// </summary>
	public void UpdateTransFormForLink()
	{
		if (gmeObjMain.layer == LayerMask.NameToLayer("LabEditMS1") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			if (linkedTo.linkType != "Weld")
			{
				// Non-Weld links snap the object to the linker's position plus the stored offset;
				// the last such link in the list wins.
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
				continue;
			}
			// A Weld link is applied only when the object is on the editing layer or has exactly
			// one link, and only if the linked object still exists.
			if (labObj.gmeObj.layer != LayerMask.NameToLayer("LabEditMS1") && labObj.linkedTos.Count != 1)
			{
				continue;
			}
			if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null)
			{
				continue;
			}
			GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
			// A Weld link copies only the linked object's z coordinate and leaves x and y as they
			// are.
			labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
		}
	}
}
