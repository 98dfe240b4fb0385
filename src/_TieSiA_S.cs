/*
 * Registers its game object as a free lab object holding 0.02 mol of yp_Fe3O4. Each frame it
 * shortens its mesh and moves the flare as that amount falls. Update looks for another lab object
 * whose daoGuan cylinder holds the flare and stores that object's name in parentName. It lights
 * the flare and sparks when that container's yp_gas fraction exceeds 0.3 while the gmeMuTiaoDuan
 * object is HOT. LateUpdate uses parentName to drift sparks outward and remove those that leave
 * the container's profile.
 */
using UnityEngine;

public partial class _TieSiA_S : MonoBehaviour
{
	private Mesh mesh;
	private Vector3[] vertices;

	public GameObject gmeFlare;

	public GameObject gmeSparks;

	public GameObject gmeMuTiaoDuan;

	public GameObject gmeFe3O4;

	private _MuTiaoDuan_S scriptMuTiaoDuan;

	private ParticleSystem psFlare;

	private ParticleSystem psSparks;

	private LabObjectChem labObj;

	private bool _IsiTween;

	private void Awake()
	{
		labObj = new LabObjectChem();
		labObj.gmeObj = base.gameObject;
		// The counter is read and then incremented, so name and showName match: with ObjNameNO at
		// 5, both become Obj5 and the counter moves to 6.
		base.gameObject.name = "Obj" + Lab3D.ObjNameNO++;
		labObj.name = base.gameObject.name;
		labObj.showName = "Obj" + (Lab3D.ObjNameNO - 1);
		labObj.position0 = base.transform.position;
		labObj.eulerAngles0 = base.transform.eulerAngles;
		labObj.scale0 = base.transform.localScale;
		labObj.isCastShadows = true;
		labObj.isRigidbody = false;
		labObj.isKinematic = false;
		labObj.isUseGravity = false;
		// The lowest allowed position sits 0.005 above the desktop surface.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0f, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0f);
		labObj.limitMinEulerAngles = base.transform.localEulerAngles;
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_FIXED;
		labObj.parentName = "";
		labObj.isFreeObject = true;
		Lab3D.AddTCBoxA(labObj, "Obj");
		Lab3D.labObjs.Add(labObj);
		// The vertex array is cached and edited in place by Update, so vertices it collapses stay
		// collapsed in later frames.
		mesh = base.gameObject.GetComponent<MeshFilter>().mesh;
		vertices = mesh.vertices;
	}

	private void Start()
	{
		psFlare = gmeFlare.GetComponent<ParticleSystem>();
		psSparks = gmeSparks.GetComponent<ParticleSystem>();
		// Both particle systems stay stopped until Update sees ignition conditions.
		psSparks.Stop();
		if (gmeFe3O4 != null)
		{
			gmeFe3O4.SetActive(value: false);
		}
		if (gmeMuTiaoDuan != null)
		{
			scriptMuTiaoDuan = gmeMuTiaoDuan.GetComponent<_MuTiaoDuan_S>();
		}
		labObj.chemContainer.isMiFeng = true;
		labObj.chemContainer.AddYP("yp_Fe3O4", 0.02f);
		psFlare.Stop();
		labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
		labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("yp_Fe3O4")] = 1;
	}

	private void LateUpdate()
	{
		// Sparks are reshaped only while they play inside a container.
		if (!psSparks.isPlaying || labObj.parentName == "")
		{
			return;
		}
		ParticleSystem particleSystem = psSparks;
		LabObjectChem labObjectChem = null;
		foreach (LabObject labObject in Lab3D.labObjs)
		{
			if (labObject.name == labObj.parentName)
			{
				labObjectChem = labObject as LabObjectChem;
				break;
			}
		}
		// Drift is measured in the container's local space, relative to the emitter.
		Vector3 emitterLocal = labObjectChem.gmeObj.transform.InverseTransformPoint(particleSystem.transform.position);
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[particleSystem.particleCount];
		int particleCount = particleSystem.GetParticles(particles);
		for (int i = 0; i < particleCount; i++)
		{
			Vector3 particleLocal = labObjectChem.gmeObj.transform.InverseTransformPoint(particles[i].position);
			float y = particleLocal.y;
			float x = particleLocal.x;
			float z = particleLocal.z;
			float dx = x - emitterLocal.x;
			float dz = z - emitterLocal.z;
			// Each particle is pushed 0.01 units per second radially away from the emitter in the
			// horizontal plane. For example, dx 0.003 and dz 0.004 give radius 0.005, which
			// becomes 0.0052 at deltaTime 0.02.
			float driftRadius = Mathf.Sqrt(dx * dx + dz * dz);
			float driftAngle = Math3D.XYToRad(dx, dz);
			driftRadius += 0.01f * Time.deltaTime;
			x = emitterLocal.x + driftRadius * Mathf.Cos(driftAngle);
			z = emitterLocal.z + driftRadius * Mathf.Sin(driftAngle);
			bool killParticle = false;
			// Particles within 0.001 above the first HRStep height are treated as touching the
			// floor.
			if (y < labObjectChem.labRongQi.HRStep[0, 0] + 0.001f)
			{
				killParticle = true;
			}
			else
			{
				float axisDistance = Mathf.Sqrt(x * x + z * z);
				// HRStep rows are (height, radius) pairs. The wall radius is interpolated linearly
				// between the rows around y, less a 0.001 margin. Rows (0, 0.02) and (0.1, 0.03)
				// at y 0.05 give 0.02 + 0.5·0.01 − 0.001 = 0.024. A y above the last row matches
				// no span, so the particle is kept.
				for (int j = 0; j < labObjectChem.labRongQi.HRCount - 1; j++)
				{
					if (y >= labObjectChem.labRongQi.HRStep[j, 0] && y < labObjectChem.labRongQi.HRStep[j + 1, 0])
					{
						float wallRadius = labObjectChem.labRongQi.HRStep[j, 1] + (1f - (labObjectChem.labRongQi.HRStep[j + 1, 0] - y) / (labObjectChem.labRongQi.HRStep[j + 1, 0] - labObjectChem.labRongQi.HRStep[j, 0])) * (labObjectChem.labRongQi.HRStep[j + 1, 1] - labObjectChem.labRongQi.HRStep[j, 1]) - 0.001f;
						if (axisDistance > wallRadius)
						{
							killParticle = true;
						}
						break;
					}
				}
			}
			if (killParticle)
			{
				// A removed particle is moved far out of view and given zero lifetime, so the
				// system discards it.
				particles[i].position = new Vector3(0f, 1E+30f, 0f);
				particles[i].remainingLifetime = 0f;
			}
			else
			{
				particles[i].position = labObjectChem.gmeObj.transform.TransformPoint(new Vector3(x, y, z));
			}
		}
		particleSystem.SetParticles(particles, particleCount);
	}

	private void Update()
	{
		RotateTo();
		float fe3O4Mol = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("yp_Fe3O4")];
		// The flare's z is 0 at the full 0.02 mol and rises toward 0.04 as the amount falls. At
		// 0.01 mol it is 0.02.
		gmeFlare.transform.localPosition = new Vector3(0f, 0f, 0.04f - 0.04f * (fe3O4Mol / 0.02f));
		for (int i = 0; i < mesh.vertexCount; i++)
		{
			// Vertices below the flare's z collapse onto the axis at that z, so the mesh shortens
			// from its low-z end.
			if (vertices[i].z < gmeFlare.transform.localPosition.z)
			{
				vertices[i].x = 0f;
				vertices[i].y = 0f;
				vertices[i].z = gmeFlare.transform.localPosition.z;
			}
		}
		mesh.vertices = vertices;
		if (labObj.chemContainer.wendu > 300f)
		{
			// Above 300, red grows by (wendu − 300)/255, capped at 1 and then halved. A wendu of
			// 427.5 gives red 0.75, and from 555 upward red stays at 1.
			float redBoost = (labObj.chemContainer.wendu - 300f) / 255f;
			if (redBoost > 1f)
			{
				redBoost = 1f;
			}
			redBoost /= 2f;
			base.gameObject.GetComponent<MeshRenderer>().material.color = new Color(redBoost + 0.5f, 0.5f, 0.5f);
		}
		else
		{
			base.gameObject.GetComponent<MeshRenderer>().material.color = new Color(0.5f, 0.5f, 0.5f);
		}
		Vector3 position = gmeFlare.transform.position;
		// Without gmeMuTiaoDuan, no ignition or extinction logic runs.
		if (gmeMuTiaoDuan == null)
		{
			return;
		}
		LabObjectChem labObjectChem = null;
		foreach (LabObject labObject in Lab3D.labObjs)
		{
			if (labObject.name == labObj.name)
			{
				continue;
			}
			labObjectChem = labObject as LabObjectChem;
			if (labObjectChem == null)
			{
				continue;
			}
			Vector3 flameLocal = labObjectChem.gmeObj.transform.InverseTransformPoint(position);
			// The flare counts as inside when it lies between the daoGuan min height and 0.02
			// below its max height, within daoGuanAxisR of the axis.
			if (flameLocal.y <= labObjectChem.labRongQi.daoGuanAxisMax.y - 0.02f && flameLocal.y >= labObjectChem.labRongQi.daoGuanAxisMin.y && flameLocal.x * flameLocal.x + flameLocal.z * flameLocal.z <= labObjectChem.labRongQi.daoGuanAxisR * labObjectChem.labRongQi.daoGuanAxisR)
			{
				labObj.parentName = labObjectChem.name;
				break;
			}
			// Every non-matching object clears parentName and the candidate, so both end empty
			// when no container holds the flare.
			labObj.parentName = "";
			labObjectChem = null;
		}
		float oxygenFraction = 0f;
		if (labObjectChem == null)
		{
			// Outside any container the fraction is fixed at 0.21, below the 0.3 threshold, so
			// ignition never happens in the open.
			oxygenFraction = 0.21f;
		}
		else
		{
			float gasMol = 0f;
			int yPIndex = labObjectChem.chemContainer.GetYPIndex("yp_gas");
			if (yPIndex != -1)
			{
				gasMol = labObjectChem.chemContainer.yp_mol[yPIndex];
			}
			// A near-zero gas total gives a fraction of 0 instead of dividing by it.
			oxygenFraction = ((!(labObjectChem.chemContainer.all_qiti_mol < 1E-10)) ? (gasMol / labObjectChem.chemContainer.all_qiti_mol) : 0f);
		}
		if (oxygenFraction > 0.3)
		{
			if (scriptMuTiaoDuan.labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
			{
				// The particle systems start only on the change from not heating, so they are not
				// restarted every frame.
				if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_NO)
				{
					psFlare.Play();
					psSparks.Play();
				}
				labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
			}
		}
		else
		{
			// Going out after burning reveals gmeFe3O4.
			if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT && gmeFe3O4 != null)
			{
				gmeFe3O4.SetActive(value: true);
			}
			labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
			psFlare.Stop();
			psSparks.Stop();
		}
		// The amount is held at a floor of 0.0002 mol. Reaching it puts the flame out just as
		// losing the gas does, leaving the flare z at 0.0396.
		if (!(labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("yp_Fe3O4")] > 0.0002f))
		{
			labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("yp_Fe3O4")] = 0.0002f;
			if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT && gmeFe3O4 != null)
			{
				gmeFe3O4.SetActive(value: true);
			}
			labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
			psFlare.Stop();
			psSparks.Stop();
		}
	}

	public void UpdateTransFormForLink()
	{
		// Links are not applied while the object is held on the GrabPost layer with the mouse
		// down.
		if (base.gameObject.layer == LayerMask.NameToLayer("GrabPost") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			// Links other than 力矩 pin the object to the linked position plus its offset and make
			// its Rigidbody kinematic.
			if (linkedTo.linkType != "力矩")
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				Transform obj = labObj.gmeObj.transform;
				Vector3 linkedPosition = linkedTo.linkByProperty.position + linkedTo.relativePosition;
				labObj.gmeObj.transform.position = linkedPosition;
				obj.position = linkedPosition;
				continue;
			}
			// 力矩 links copy only the linked object's z, and only when on the GrabPost layer or
			// when this is the sole link.
			if (labObj.gmeObj.layer != LayerMask.NameToLayer("GrabPost") && labObj.linkedTos.Count != 1)
			{
				continue;
			}
			GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
			labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
		}
	}

	private void RotateTo()
	{
		// Above this height, a 0.3 s tween to (270, 0, 0) runs once while _IsiTween is set,
		// because it clears the flag. Otherwise the minimum Euler angles are locked to that
		// rotation.
		if (base.transform.position.y >= 0.08620571f)
		{
			if (base.transform.localEulerAngles != new Vector3(270f, 0f, 0f) && _IsiTween)
			{
				_IsiTween = false;
				iTween.RotateTo(base.gameObject, new Vector3(270f, 0f, 0f), 0.3f);
			}
			else
			{
				labObj.limitMinEulerAngles = new Vector3(270f, 0f, 0f);
			}
		}
	}
}
