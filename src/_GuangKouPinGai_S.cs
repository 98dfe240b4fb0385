/*
 * Registers a scene piece as a physics lab object, then keeps its pose, physics flags, shadow and
 * link positions in step each frame. Awake sorts the object into one of six kinds by its name
 * prefix, renames it with a global counter, and builds its LabObject with limits and one link
 * entry. Start restores the recorded transform and runs Update once. Update settles orientation,
 * handles the held-by-mouse state and shadows, then refreshes links and applies Lab3D position and
 * velocity corrections. The link helpers run both before and after those corrections.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Rendering;

public class _GuangKouPinGai_S : MonoBehaviour
{
	private GameObject gmeObjMain;

	/// <summary>
	/// Child found by name prefix in Awake; its Renderer gets the per-frame shadow mode.
	/// </summary>
	private GameObject gmeBody;

	/// <summary>
	/// Kind chosen in Awake from the name prefix; it later selects the prefab name, minimum height
	/// offset and link type. It stays null when no prefix matches.
	/// </summary>
	private string mlType;

	/// <summary>
	/// Collider on the root whose trigger flag Update and UpdateTransFormForLink switch each frame.
	/// </summary>
	private Collider colliders;

	private LabObject labObj;

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Awake()
	{
		gmeObjMain = base.gameObject;
		gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(36744));
		// Prefix tests run in order and the first match wins, so a name matching two prefixes
		// takes the earlier branch.
		if (gmeObjMain.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(36764)))
		{
			mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(36806);
			// The post-increment uses the shared counter's current value and then advances it, so
			// each renamed object gets a distinct number.
			gmeObjMain.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(36818) + Lab3D.ObjNameNO++;
		}
		else if (gmeObjMain.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(36860)))
		{
			mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(36902);
			gmeObjMain.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(36914) + Lab3D.ObjNameNO++;
		}
		else if (gmeObjMain.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(36956)))
		{
			mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(36998);
			gmeObjMain.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(37010) + Lab3D.ObjNameNO++;
		}
		else if (gmeObjMain.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(37052)))
		{
			mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(37094);
			gmeObjMain.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(37106) + Lab3D.ObjNameNO++;
		}
		else if (gmeObjMain.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(37148)))
		{
			mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(37188);
			gmeObjMain.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(37198) + Lab3D.ObjNameNO++;
		}
		else if (gmeObjMain.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(37238)))
		{
			mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(37278);
			gmeObjMain.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(37288) + Lab3D.ObjNameNO++;
		}
		else
		{
			// On no match, mlType stays null, so the later type checks assign no prefab name,
			// minimum position or link type here.
			Debug.LogError(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(37328));
		}

		labObj = new LabObject();
		labObj.gmeObj = gmeObjMain;
		labObj.name = gmeObjMain.name;
		labObj.parentName = "";
		if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(36806))
		{
			labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(37354);
		}
		else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(36902))
		{
			labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(37446);
		}
		else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(36998))
		{
			labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(37538);
		}
		else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(37094))
		{
			labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(37630);
		}
		else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(37188))
		{
			labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(37722);
		}
		else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(37278))
		{
			labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(37812);
		}
		else
		{
			Debug.LogError(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(37328));
		}

		// The same key string also names the link's switch and the TC box added below.
		labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(35522);
		// The start pose is recorded here so Start can restore it.
		labObj.position0 = base.transform.position;
		labObj.eulerAngles0 = base.transform.eulerAngles;
		labObj.scale0 = base.transform.localScale;
		labObj.isCastShadows = true;
		labObj.isRigidbody = true;
		labObj.isUseGravity = true;
		labObj.isKinematic = false;
		labObj.mass = 0.02f;
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// Kinds share minimum height offsets in pairs. With desktopMin.y = 0.8, the first pair
		// gets a minimum y of 0.8192, the second 0.81533 and the third 0.81193, with x and z kept
		// 0.005 inside the desktop edge.
		if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(36806) || mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(36902))
		{
			labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y + 0.0192f, Lab3D.labScene.desktopMin.z + 0.005f);
		}
		if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(36998) || mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(37094))
		{
			labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y + 0.01533f, Lab3D.labScene.desktopMin.z + 0.005f);
		}
		if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(37188) || mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(37278))
		{
			labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y + 0.01193f, Lab3D.labScene.desktopMin.z + 0.005f);
		}
		// The top limit insets x and z by 0.005 but applies no inset to y.
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f, Lab3D.labScene.desktopMax.y - 0f, Lab3D.labScene.desktopMax.z - 0.005f);
		// X and Y rotation are fixed and Z is left free, which lets Update tip the object about Z.
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);

		// The link's type also follows the kind pairs. Its position is written each frame by
		// UpdateLinkToPropertys.
		Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
		if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(36806) || mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(36902))
		{
			linkToProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(36504);
		}
		else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(36998) || mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(37094))
		{
			linkToProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(36538);
		}
		else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(37188) || mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(37278))
		{
			linkToProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(36572);
		}
		linkToProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(35522);
		linkToProperty.isStrong = true;
		linkToProperty.position = new Vector3(0f, 0f, 0f);
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.x = 0f;
		linkToProperty.rangeMin.y = 0f;
		linkToProperty.rangeMin.z = 0f;
		labObj.linkToPropertys.Add(linkToProperty);

		Lab3D.AddTCBoxA(labObj, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(35522));
		// The object is registered globally after setup, so lookups such as FindLabObjectByGuid
		// can reach it.
		Lab3D.labObjs.Add(labObj);
		colliders = base.transform.GetComponent<Collider>();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Start()
	{
		labObj.gmeObj.transform.position = labObj.position0;
		// The rotation is reset to identity before Rotate, so the recorded Euler angles are
		// applied as an absolute pose.
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		// This assumes a Rigidbody exists whenever isRigidbody is set, as it is in Awake.
		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		// Calling Update once here settles orientation, physics flags and links before the first
		// rendered frame.
		Update();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Update()
	{
		// The trigger flag starts false each frame and is set true only by the branches that force
		// a position.
		colliders.isTrigger = false;
		// At or below y = 0.05 the object is turned toward Z = 180. With a zero radian step,
		// RotateTowards keeps the vector's direction and moves only its length, by at most 10 per
		// call.
		if (base.gameObject.transform.position.y <= 0.05f)
		{
			Vector3 upsideDown = Vector3.RotateTowards(base.gameObject.transform.eulerAngles, new Vector3(0f, 0f, 180f), 0f, 10f);
			base.gameObject.transform.eulerAngles = upsideDown;
			// While Z has not reached 179, the collider becomes a trigger and y is held at 0.05,
			// so the object sits at that height without colliding.
			if (base.gameObject.transform.eulerAngles.z < 179f)
			{
				colliders.isTrigger = true;
				base.gameObject.transform.position = new Vector3(base.gameObject.transform.position.x, 0.05f, base.gameObject.transform.position.z);
			}
		}
		else
		{
			Vector3 upright = Vector3.RotateTowards(base.gameObject.transform.eulerAngles, new Vector3(0f, 0f, 0f), 0f, 10f);
			base.gameObject.transform.eulerAngles = upright;
		}

		// While the object is on the named layer and the mouse is down, gravity is turned off, the
		// body sleeps and its velocity is cleared, so it stays where the pointer places it.
		if (gmeObjMain.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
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
			// When the object is not held, the stored flags are restored and horizontal velocity
			// is cleared while vertical velocity is kept, so it can only fall or rise.
			labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
		}

		// Shadows show when the global flag is set or the object is on the named layer, and are
		// off otherwise.
		if (Lab3D.isAlwaysShowShadow)
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
		}
		else if (gmeObjMain.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
		}
		else
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
		}

		// Link positions are refreshed before UpdateLinkTos and again after the Fix calls, so
		// other objects read the corrected position.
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
		// Writes the current position into the first two link entries, so the list must hold at
		// least two.
		labObj.linkToPropertys[0].position = base.gameObject.transform.position;
		labObj.linkToPropertys[1].position = base.gameObject.transform.position;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateTransFormForLink()
	{
		// Link snapping is skipped while the object is being dragged.
		if (gmeObjMain.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			// For links of a different type, the object becomes kinematic and a trigger and snaps
			// to the parent's link position plus the stored offset. With a parent at (1, 0.8, 2)
			// and an offset of (0, 0.02, 0), it moves to (1, 0.82, 2).
			if (linkedTo.linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
				colliders.isTrigger = true;
			}
			else if (labObj.gmeObj.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) || labObj.linkedTos.Count == 1)
			{
				// A missing guid lookup leaves the position unchanged.
				if (Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
				{
					GameObject gmeLinked = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
					labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLinked.transform.position.z);
				}
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public _GuangKouPinGai_S()
	{
		cH8IXcwQY4Peh2qpAn.xrUtBVoaXtCT6B0w6a.IqwLJibz1ymGb();
	}
}
