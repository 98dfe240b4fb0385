/*
 * Drives a free-standing tube object in the chemistry scene. Awake registers it with Lab3D as a
 * LabObjectChem with desktop position limits and two link properties, and Start fills its
 * container with one substance. Each Update resets the first link property's vertical range from
 * any linked container's liquid height, runs the link and position fix-up sequence, then finds
 * which container the point gmeIn lies in. When that point is in a parent's liquid holding certain
 * substances, a particle effect starts and the matching substance is zeroed in the parent. The
 * startNum state (0 idle, 1 running, 2 paused) then drives mesh clipping and shader values that
 * follow the parent's liquid height.
 */
using System;
using UnityEngine;

public partial class chm_chu_050_Al_S : MonoBehaviour
{

	/// <summary>
	/// Child whose name starts with "________________TubeA"; its MeshFilter vertices are the source
	/// for the particle shape mesh's vertices.
	/// </summary>
	GameObject gmeBody;
	public GameObject gmeIn;

	LabObjectChem labObj;
	int linkToPropertysNum;
	public GameObject gmeParticleSystem;
	public GameObject GameStart;
	/// <summary>
	/// ParticleSystem on gmeParticleSystem; its shape mesh is stored in the mesh field, which
	/// Update clips.
	/// </summary>
	ParticleSystem PsCD;

	float _hieght;
	Mesh mesh, meshStart;
	Vector3[] vertices, VerticesStart;

	/// <summary>
	/// Particle state: 0 to 1 when a reaction starts, 1 to 2 when the tube leaves the liquid, 2 to
	/// 0 when it re-enters.
	/// </summary>
	int startNum;
	/// <summary>
	/// Last liquid height seen in state 1; while it is 0 the height delta stays 0.
	/// </summary>
	float oldLiuideH;
	/// <summary>
	/// radStep and HradStep grow by littleStep (0.08726647 rad) per Update and are capped at
	/// 1.5707964, so their sine eases from 0 to 1 over 18 frames.
	/// </summary>
	float radStep, HradStep, littleStep;
	/// <summary>
	/// Extra height above the parent's liquid surface at which particle shape vertices are cut off.
	/// </summary>
	float _CanShu;

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	void Awake()
	{
		radStep = 0;
		HradStep = 0;
		littleStep = 0.08726647F;
		gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, "________________TubeA");
		GameStart = Lab3D.GetChildGameObjectStartsWith(gameObject, "CDstart");
		// The counter is read and then incremented, so showName uses the same number: if ObjNameNO
		// is 5, the name ends in 5, showName ends in 5, and the counter becomes 6.
		gameObject.name = "chm_chu_050_Al_S" + (Lab3D.ObjNameNO++);
		labObj = new LabObjectChem();
		labObj.gmeObj = gameObject;
		labObj.name = gameObject.name;
		labObj.showName = "试管" + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		labObj.prefabName = "Lab_chu_chu_050_Al_S";
		labObj.isFreeObject = true;
		labObj.type = "cj01";

		labObj.position0 = transform.position;
		labObj.eulerAngles0 = transform.eulerAngles;
		labObj.scale0 = transform.localScale;
		labObj.isCastShadows = true;
		labObj.isRigidbody = false;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;

		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// The lowest allowed y is 0.06719717 above the desktop minimum; the highest is the desktop
		// maximum.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0, Lab3D.labScene.desktopMin.y + 0.06719717F, Lab3D.labScene.desktopMin.z + 0);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0);
		// Rotation is fixed on all three axes, with zero as the minimum angle.
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

		//linkTos
		Lab3D.LinkToProperty linkToProperty;

		// This YS property must stay at index 0, because Update overwrites linkToPropertys[0] with
		// a new rangeMin.y.
		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = Lab3D.LinkType_YS;
		linkToProperty.linkNameSW = "cj01";
		linkToProperty.position = gameObject.transform.position;
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.x = 0;
		linkToProperty.rangeMin.y = -0.126F;
		linkToProperty.rangeMin.z = 0;
		labObj.linkToPropertys.Add(linkToProperty);

		// Second property, rangeMin.y 0.07, with collider-trigger checking turned off.
		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = Lab3D.LinkType_TS;
		linkToProperty.linkNameSW = "cj01";
		linkToProperty.position = gameObject.transform.position;
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin = new Vector3(0, 0.07F, 0);
		linkToProperty.isCheckByColliderTrigger = false;
		labObj.linkToPropertys.Add(linkToProperty);

		Lab3D.AddTCBoxA(labObj, "cj01");
		Lab3D.labObjs.Add(labObj);

		// The particle shape's mesh is given the tube body's vertices, so particles emit from the
		// tube's shape.
		PsCD = gmeParticleSystem.GetComponent<ParticleSystem>();
		ParticleSystem.ShapeModule sm = PsCD.shape;
		Mesh _mesh = sm.mesh;
		mesh = _mesh;

		vertices = gmeBody.GetComponent<MeshFilter>().mesh.vertices;
		VerticesStart = vertices;
		mesh.vertices = vertices;
	}


	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	void Start()
	{
		labObj.chemContainer.isMiFeng = true;
		labObj.chemContainer.fMaxV = 1;
		labObj.chemContainer.fMaxSolidV = 0.0000014F;
		LabRongQi.initGasDX(labObj.chemContainer);
		// The container is cleared before the single substance is added and its iType entry set to
		// 1.
		labObj.chemContainer.ClearYP();
		labObj.mass = 0.01F;
		labObj.chemContainer.AddYP("YCHCA-H3O", 1);
		labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("YCHCA-H3O")] = 1;
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		// Update runs once here so links, position and particle state are settled before the first
		// regular frame.
		Update();
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	void Update()
	{
		// For each YS link to an object that still exists, property 0's rangeMin.y is set from the
		// linked container. Above 0.0752 it is liquidHeight - 0.2 (0.09 gives -0.11); otherwise it
		// is -0.126.
		foreach (Lab3D.LinkedTo linkedToNew in labObj.linkedTos)
		{
			if (linkedToNew.linkType != Lab3D.LinkType_YS)
			{ continue; }
			if (Lab3D.FindLabObjectByGuid(linkedToNew.guid) == null)
			{ continue; }
			LabObjectChem lpp = Lab3D.FindLabObjectByGameObject(Lab3D.FindLabObjectByGuid(linkedToNew.guid).gmeObj) as LabObjectChem;

			Lab3D.LinkToProperty linkToProperty;
			if (lpp != null && lpp.labRongQi.liquidHeight > 0.0752F)
			{
				linkToProperty = new Lab3D.LinkToProperty();
				if (linkToProperty.rangeMin.y == lpp.labRongQi.liquidHeight - 0.2F)
				{ continue; }
				linkToProperty.linkType = Lab3D.LinkType_YS;
				linkToProperty.linkNameSW = "cj01";
				linkToProperty.position = gameObject.transform.position;
				linkToProperty.xRevType = Lab3D.RevType.DingDian;
				linkToProperty.zRevType = Lab3D.RevType.DingDian;
				linkToProperty.yRevType = Lab3D.RevType.DingDian;
				linkToProperty.rangeMin.x = 0;
				linkToProperty.rangeMin.y = lpp.labRongQi.liquidHeight - 0.2F;
				linkToProperty.rangeMin.z = 0;
				labObj.linkToPropertys[0] = linkToProperty;
			}
			else
			{
				linkToProperty = new Lab3D.LinkToProperty();
				if (linkToProperty.rangeMin.y == -0.126F)
				{ continue; }
				linkToProperty.linkType = Lab3D.LinkType_YS;
				linkToProperty.linkNameSW = "cj01";
				linkToProperty.position = gameObject.transform.position;
				linkToProperty.xRevType = Lab3D.RevType.DingDian;
				linkToProperty.zRevType = Lab3D.RevType.DingDian;
				linkToProperty.yRevType = Lab3D.RevType.DingDian;
				linkToProperty.rangeMin.x = 0;
				linkToProperty.rangeMin.y = -0.126F;
				linkToProperty.rangeMin.z = 0;
				labObj.linkToPropertys[0] = linkToProperty;
			}
		}

		// Properties are refreshed, Lab3D resolves links, the transform is snapped, and position
		// and velocity are clamped. Properties are then refreshed again so their stored positions
		// match the final transform.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();

		string oldParentName = labObj.parentName;
		float hrStep = 0;
		// A positive hrStep is treated as the point lying above the parent's liquid; zero or less
		// counts as inside it.
		LabObjectChem pp = (LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gmeIn.transform.position, out hrStep)) as LabObjectChem;
		// Containers whose names start with the looked-up prefix end the frame early, leaving
		// parentName and startNum unchanged.
		if (pp != null && pp.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(63970)))
		{
			return;
		}

		if (pp != null)
		{
			labObj.parentName = pp.name;
			labObj.chemContainer.parentLabObj = pp;
			if (hrStep > 0)
			{
				labObj.chemContainer.isInParentLiquid = false;
			}
			else
			{
				labObj.chemContainer.isInParentLiquid = true;
				// Re-entering liquid from state 2 resets to 0 so the particles can start again.
				if (startNum == 2)
					startNum = 0;
			}
		}
		else
		{
			// With no container, particles are paused by zero playback speed rather than stopped.
			if (gmeParticleSystem.GetComponent<ParticleSystem>().isPlaying)
				gmeParticleSystem.GetComponent<ParticleSystem>().playbackSpeed = 0f;
			labObj.parentName = "";
			labObj.chemContainer.parentLabObj = null;
			labObj.chemContainer.isInParentLiquid = false;
		}
		// A change of parent marks the automatic reaction for recomputation.
		if (oldParentName != labObj.parentName)
		{
			labObj.chemContainer.isAutoFanYingNeedUpdate = true;
		}

		if (labObj.chemContainer.isInParentLiquid == true)
		{
			if (pp != null)
			{
				// Grey tint. If the parent also holds "YCHCA-Base", paused or stopped particles
				// restart at half speed and the base's moles are set to 0.
				if (pp.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(98536)) != -1)
				{
					gmeParticleSystem.GetComponent<Renderer>().material.SetColor(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73432), new Color32(169, 169, 169, 45));
					if (pp.chemContainer.GetYPIndex("YCHCA-Base") != -1)
					{
						if (!gmeParticleSystem.GetComponent<ParticleSystem>().isPlaying || gmeParticleSystem.GetComponent<ParticleSystem>().playbackSpeed == 0)
						{
							if (startNum == 0)
								startNum = 1;
							gmeParticleSystem.GetComponent<ParticleSystem>().Play();
							gmeParticleSystem.GetComponent<ParticleSystem>().playbackSpeed = 0.5F;
						}
						if (pp.chemContainer.yp_mol[pp.chemContainer.GetYPIndex("YCHCA-Base")] > 0)
						{
							pp.chemContainer.yp_mol[pp.chemContainer.GetYPIndex("YCHCA-Base")] = 0;
						}
					}
				}
				else if (pp.chemContainer.GetYPIndex("YkeGRATE-Single-") != -1)
				{
					gmeParticleSystem.GetComponent<Renderer>().material.SetColor(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73432), new Color32(101, 45, 13, 45));
					if (pp.chemContainer.GetYPIndex("YkeGRATE-Single-Z") != -1)
					{
						if (startNum == 0)
							startNum = 1;
						if (!gmeParticleSystem.GetComponent<ParticleSystem>().isPlaying || gmeParticleSystem.GetComponent<ParticleSystem>().playbackSpeed == 0)
						{
							gmeParticleSystem.GetComponent<ParticleSystem>().Play();
							gmeParticleSystem.GetComponent<ParticleSystem>().playbackSpeed = 0.5F;
							Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(98574)).gameObject.GetComponent<MeshRenderer>().material.SetFloat(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(98592), -0.1F);
						}
						if (pp.chemContainer.yp_mol[pp.chemContainer.GetYPIndex("YkeGRATE-Single-Z")] > 0)
						{
							pp.chemContainer.yp_mol[pp.chemContainer.GetYPIndex("YkeGRATE-Single-Z")] = 0;
						}
					}
				}
			}
		}
		else if (startNum == 1)
		{
			// Leaving the liquid while running moves the state to 2.
			startNum = 2;
		}

		// startNum can only be 1 here while in a parent's liquid, so pp is set.
		if (startNum == 1)
		{
			if (pp.labRongQi.liquidHeight < 0.074F && pp.labRongQi.liquidHeight > 0)
			{
				float liquidHeight = pp.labRongQi.liquidHeight;
				float deltaHeight = 0;
				if (oldLiuideH != 0)
					deltaHeight = liquidHeight - oldLiuideH;
				oldLiuideH = liquidHeight;

				// _CanShu is stepped by height band: 0.05 lies in [0.043, 0.0533052) and above
				// 0.048152603, giving 0.08. Heights up to 0.0364 match no band and keep the
				// previous value.
				if (pp.labRongQi.liquidHeight > 0.0364F && pp.labRongQi.liquidHeight < 0.043F)
				{
					if (pp.labRongQi.liquidHeight < 0.0397F)
						_CanShu = 0.05F;
					else
						_CanShu = 0.06F;
				}
				else if (pp.labRongQi.liquidHeight >= 0.043F && pp.labRongQi.liquidHeight < 0.0533052F)
				{
					if (pp.labRongQi.liquidHeight < 0.048152603F)
						_CanShu = 0.07F;
					else
						_CanShu = 0.08F;
				}
				else if (pp.labRongQi.liquidHeight >= 0.0533052F && pp.labRongQi.liquidHeight < 0.06552321F)
				{
					if (pp.labRongQi.liquidHeight < 0.059414204F)
						_CanShu = 0.09F;
					else
						_CanShu = 0.1F;
				}
				else if (pp.labRongQi.liquidHeight >= 0.06552321F)
				{
					_CanShu = 0.11F;
				}

				Vector3[] vertices2 = gmeBody.GetComponent<MeshFilter>().mesh.vertices;
				// Vertices above liquid height + parent y + _CanShu move to (0, 0, -10000), so
				// particles emit only from the part below that cutoff. The body and shape meshes
				// must have the same vertex count.
				for (int n = 0; n < mesh.vertexCount; n++)
				{
					if (vertices2[n].z > pp.labRongQi.liquidHeight + pp.gmeObj.transform.position.y + _CanShu)
					{
						vertices2[n].x = 0;
						vertices2[n].y = 0F;
						vertices2[n].z = -10000;
					}
				}
				mesh.vertices = vertices2;

				// After a height change of at least 0.00001, and with the last entry of vertices
				// at -10000, the shape mesh gets the full body vertices back.
				if (Mathf.Abs(deltaHeight) >= 0.00001F && vertices[mesh.vertexCount - 1].z == -10000)
				{
					mesh.vertices = gmeBody.GetComponent<MeshFilter>().mesh.vertices;
				}

				// The shader ramp below runs only for the brown-branch substance and only while
				// the -0.1 flag is set.
				if (pp.chemContainer.GetYPIndex("YkeGRATE-Single-") == -1)
					return;
				if (Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(98574)).gameObject.GetComponent<MeshRenderer>().material.GetFloat(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(98592)) != -0.1F)
					return;

				radStep += littleStep;
				if (radStep >= 1.5707964F)
					radStep = 1.5707964F;
				float sinRad = 1 * Mathf.Sin(radStep);
				// heightFactor is height × 2.5675676, so 0.07 gives about 0.18, scaled by the
				// eased sine.
				float heightFactor = pp.labRongQi.liquidHeight * 2.5675676F;
				Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(98574)).gameObject.GetComponent<MeshRenderer>().material.SetFloat(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(98618), heightFactor * sinRad);
			}
			else if (pp.labRongQi.liquidHeight > 0.074F)
			{
				// Without the "YkeGRATE-Single-" substance, only the full mesh is restored.
				if (pp.chemContainer.GetYPIndex("YkeGRATE-Single-") == -1)
				{
					if (mesh.vertices != gmeBody.GetComponent<MeshFilter>().mesh.vertices)
						mesh.vertices = gmeBody.GetComponent<MeshFilter>().mesh.vertices;
					return;
				}

				if (Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(98574)).gameObject.GetComponent<MeshRenderer>().material.GetFloat(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(98618)) != 0.23F)
					Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(98574)).gameObject.GetComponent<MeshRenderer>().material.SetFloat(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(98618), 0.23F);
				if (!PsCD.isPlaying)
					PsCD.Play();
				if (mesh.vertices != gmeBody.GetComponent<MeshFilter>().mesh.vertices)
					mesh.vertices = gmeBody.GetComponent<MeshFilter>().mesh.vertices;

				if (Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(98574)).gameObject.GetComponent<MeshRenderer>().material.GetFloat(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(98592)) == -0.1F)
				{
					HradStep += littleStep;
					if (HradStep >= 1.5707964F)
						HradStep = 1.5707964F;
					float sinHrad = 1 * Mathf.Sin(HradStep);
					// Example: height 0.1 gives (0.026 × 1.3966479) + 0.21 ≈ 0.246. This is eased
					// by HradStep and written to a different child's material.
					float heightFactor = (pp.labRongQi.liquidHeight - 0.074F) * 1.3966479F + 0.21F;
					Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(98638)).gameObject.GetComponent<MeshRenderer>().material.SetFloat(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(98618), heightFactor * sinHrad);
				}
			}
		}
		else if (startNum == 2)
		{
			// State 2 freezes the particles by zeroing playback speed.
			if (gmeParticleSystem.GetComponent<ParticleSystem>().isPlaying)
				gmeParticleSystem.GetComponent<ParticleSystem>().playbackSpeed = 0f;
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void UpdateLinkByPropertys()
	{
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void UpdateLinkToPropertys()
	{
		foreach (Lab3D.LinkToProperty linkToPropertyFree in labObj.linkToPropertys)
		{
			// Each link property is placed 0.01 along x from the object's current position.
			linkToPropertyFree.position = labObj.gmeObj.transform.position + new Vector3(0.01F, 0, 0);
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void UpdateTransFormForLink()
	{
		// While the object is held with the mouse on the "Selected" layer, link snapping is
		// skipped so dragging is not overridden.
		if (Lab3D.mouseState == MouseState.MouseDown && gameObject.layer == LayerMask.NameToLayer("Selected")) return;
		foreach (Lab3D.LinkedTo obj00 in labObj.linkedTos)
		{
			if (obj00.linkType != Lab3D.LinkType_YS)
			{
				// A non-YS link makes the body kinematic and snaps it to the linked property's
				// position plus the stored offset. This requires a Rigidbody on the object.
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = obj00.linkByProperty.position + obj00.relativePosition;
				continue;
			}

			// A YS link is applied only when the object is selected or has exactly one link. It
			// then copies only the linked object's z, keeping x and y.
			if (labObj.gmeObj.layer != LayerMask.NameToLayer("Selected") && labObj.linkedTos.Count != 1) continue;
			if (Lab3D.FindLabObjectByGuid(obj00.guid) == null) continue;
			GameObject lGme = Lab3D.FindLabObjectByGuid(obj00.guid).gmeObj;

			{
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, lGme.transform.position.z);
			}
		}
	}
}
