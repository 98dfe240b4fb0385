/*
 * Simulates a small lump placed in a lab container. Awake registers it with the scene through a
 * LabObject record, and Start reapplies that record's stored transform. Each Update looks up the
 * container at the object's position; once the object is parented to it and below its cut plane,
 * it pins itself just under the plane, starts sound, smoke and bubble effects, and adds "jia" to
 * the container's contents. After three seconds it wanders by random iTween moves while shrinking.
 * Update also sets limitR, which LateUpdate uses to keep the lump within that radius, playing fire
 * and deactivating it once it has shrunk to 0.15.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class chm_gao_014_Na : MonoBehaviour
{
	private LabObject labObj;
	public float scaleTime;
	private float moveOneTime;
	public ParticleSystem psFire;
	public ParticleSystem psRed;
	public ParticleSystem psSmoke;
	public ParticleSystem psQiPao;
	private float timer;
	private float fireTime;
	private GameObject cube;
	private float limitR;
	private AudioSource audioSource;
	private bool isContainFenTai;
	private bool startDestory;
	private bool canMove;
	private Vector3 scale, newPosition, lastPosition, direction;
	private float startMoveTimer;
	private string hint1;
	private string hint2;

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Awake()
	{
		cube = Lab3D.GetChildGameObjectByName(base.gameObject, "pCube2");
		audioSource = GetComponent<AudioSource>();
		scale = base.transform.localScale;
		// ObjNameNO is post-incremented, so showName subtracts one to reuse the same number: with
		// a counter of 5 the name ends in 5, the counter becomes 6, and showName still uses 5.
		base.gameObject.name = "chm_gao_014 " + Lab3D.ObjNameNO++;
		// Detached so smoke keeps playing after this object is deactivated; LateUpdate then moves
		// it by hand.
		psSmoke.transform.SetParent(null);
		labObj = new LabObject();
		labObj.gmeObj = base.gameObject;
		labObj.name = base.gameObject.name;
		labObj.showName = "CH₄" + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		labObj.prefabName = "";
		labObj.position0 = base.transform.position;
		labObj.eulerAngles0 = base.transform.eulerAngles;
		labObj.scale0 = base.transform.localScale;
		labObj.isCastShadows = true;
		labObj.isRigidbody = false;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// Position is kept inside the desktop, inset 0.08 on x and 0.04 on z, with y allowed up to
		// 1000 above the desktop maximum.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.04f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.08f, Lab3D.labScene.desktopMax.y + 1000f, Lab3D.labScene.desktopMax.z - 0.04f);
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinVelocity = Vector3.zero;
		labObj.settingDialogName = "";
		Lab3D.labObjs.Add(labObj);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Start()
	{
		hint1 = Lab3D.languagesDic["land_place_format"];
		hint2 = Lab3D.languagesDic["other_delete_tu_format"];
		// Rotation is rebuilt from identity plus eulerAngles0, so any rotation from the prefab is
		// discarded.
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		// Running one Update here sets the link and clamp state before the first rendered frame.
		Update();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void LateUpdate()
	{
		// This is the horizontal distance from the parent's origin in local space. The height is
		// ignored, so the check is against a vertical cylinder.
		float distance = Mathf.Sqrt(base.transform.localPosition.x * base.transform.localPosition.x + base.transform.localPosition.z * base.transform.localPosition.z);
		float radians = Math3D.XYToRad(base.transform.localPosition.x, base.transform.localPosition.z);
		if (distance > limitR && cube.GetComponent<DrawOctahedronSphere>().startChange)
		{
			// Keeps the angle from XYToRad and the height, but moves the x/z offset back onto
			// radius limitR.
			base.transform.localPosition = new Vector3(limitR * Mathf.Cos(radians), base.transform.localPosition.y, limitR * Mathf.Sin(radians));
			// Orbits around a vertical axis through the parent's x/z at the object's own height,
			// at 10 degrees per second.
			base.transform.RotateAround(new Vector3(base.transform.parent.transform.position.x, base.transform.position.y, base.transform.parent.position.z), Vector3.up, 10f * Time.deltaTime);
			if (base.transform.localScale.x <= 0.15f)
			{
				psFire.Play();
				startDestory = true;
			}
		}
		// The 0.1 s delay lets the fire effect show briefly before the object and its effects are
		// switched off.
		if (startDestory)
		{
			fireTime += Time.deltaTime;
			if (fireTime >= 0.1f)
			{
				psFire.Stop();
				base.gameObject.SetActive(false);
				audioSource.Stop();
				psRed.Stop();
				psSmoke.Stop();
			}
		}
		// Per-frame shrinking can overshoot below zero, so scale is clamped.
		if (base.transform.localScale.x <= 0f)
		{
			base.transform.localScale = Vector3.zero;
		}
		if (psSmoke.isPlaying)
		{
			psSmoke.transform.position = base.transform.position;
			LabRongQi.PSXiuZheng_RS_Smoke(psSmoke);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Update()
	{
		float depth;
		// A negative depth is treated as being below the container's cut plane.
		LabObjectChem labObjectChem = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, base.transform.position, out depth);
		timer += Time.deltaTime;
		// Reactions apply only while the object is actually parented to the container found at its
		// position.
		if (labObjectChem != null && base.transform.parent == labObjectChem.gmeObj.transform)
		{
			for (int i = 0; i < labObjectChem.chemContainer.yp.Count; i++)
			{
				if (labObjectChem.chemContainer.yp[i].name == "gao14hyd")
				{
					isContainFenTai = true;
				}
			}
			if (depth < 0f)
			{
				cube.GetComponent<DrawOctahedronSphere>().changeOneTime = 0.5f;
				cube.transform.localScale = new Vector3(0.0045f, 0.0045f, 0.0045f);
				cube.GetComponent<DrawOctahedronSphere>().startChange = true;
				if (!audioSource.isPlaying)
				{
					audioSource.Play();
				}
				if (!psSmoke.isPlaying)
				{
					psSmoke.transform.position = base.transform.position;
					psSmoke.Play();
				}
				if (!psQiPao.isPlaying)
				{
					psQiPao.Play();
				}
				// Pins the object 0.0001 below the cut plane's world height, so it stays at the
				// surface instead of sinking.
				base.transform.position = new Vector3(base.transform.position.x, labObjectChem.gmeObj.transform.TransformPoint(labObjectChem.labRongQi.cutPlanePosition).y - 0.0001f, base.transform.position.z);
				if (!canMove)
				{
					startMoveTimer += Time.deltaTime;
					if (startMoveTimer > 3f)
					{
						canMove = true;
					}
				}
				// Scaling by deltaTime makes the added amount 2e-7 per second, independent of
				// frame rate.
				labObjectChem.chemContainer.AddYP("jia", 2e-07f * Time.deltaTime);
				if (isContainFenTai)
				{
					psRed.Play();
					psRed.transform.position = base.transform.position;
				}
				else
				{
					// With no "gao14hyd" entry in the container, this warning is re-shown every
					// frame while below the plane.
					WaringMessage._instance.ShowWarningMesssage(hint1, 0, 3f);
				}
			}
			if (canMove)
			{
				// A new duration is drawn every frame, so the threshold varies. The tween lasts
				// that same time, so each move roughly ends as the next begins.
				moveOneTime = Random.Range(0.4f, 0.6f);
				if (timer >= moveOneTime - 0.001f)
				{
					timer = 0f;
					iTween.MoveTo(base.gameObject, iTween.Hash("position", base.transform.position + new Vector3(Random.Range(-0.06f, 0.05f), 0f, Random.Range(-0.05f, 0.06f)), "time", moveOneTime, "easeType", "easeInOutQuad"));
				}
				newPosition = base.transform.position;
				// Skips the first frame, when lastPosition still holds its zero default.
				if (lastPosition != Vector3.zero)
				{
					direction = (newPosition - lastPosition).normalized;
				}
				lastPosition = newPosition;
				// Subtracts scale/scaleTime per second, so the full initial scale is gone after
				// scaleTime seconds of movement, for example 10 s when scaleTime is 10.
				base.transform.localScale -= scale / scaleTime * Time.deltaTime;
			}
			float c = base.transform.localScale.x * 0.009f;
			// The radius is reduced by half the scaled size. For example, scale.x 1 gives c =
			// 0.009 and limitR = HRStep[6,1] − 0.0045.
			limitR = labObjectChem.labRongQi.HRStep[6, 1] - c / 2f;
		}
		// Setting the layer to Default at the end means this branch runs once per pick-up from the
		// Table layer.
		if (base.gameObject.layer == LayerMask.NameToLayer("Table") && Lab3D.mouseState == MouseState.MouseDown)
		{
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
			}
			if (base.gameObject.transform.parent == null || !base.gameObject.transform.parent.name.StartsWith("目镜"))
			{
				WaringMessage._instance.ShowWarningMesssage(hint2, 0, 3f);
			}
			base.gameObject.layer = LayerMask.NameToLayer("Default");
		}
		else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
			labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
			// Horizontal velocity is zeroed and vertical velocity is kept, so gravity still acts.
			labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
		}
		// Links are refreshed, applied, clamped and then refreshed again, so linked objects read
		// the clamped position.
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
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkToPropertys()
	{
		// Publishes the current position to every link entry so that objects following this one
		// can read it.
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
		{
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateTransFormForLink()
	{
		// Link positioning is skipped while the object is being picked up from the table.
		if (base.gameObject.layer == LayerMask.NameToLayer("Table") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			// For other link types the object snaps to the linker's position plus the stored
			// offset.
			if (linkedTo.linkType != "FenTai20MoBanZiZhuangPeiYeTi")
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
			}
			else if (labObj.gmeObj.layer == LayerMask.NameToLayer("Table") || labObj.linkedTos.Count == 1)
			{
				GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
			}
		}
	}
}
