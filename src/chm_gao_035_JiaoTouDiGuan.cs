/*
 * Runs a container object that draws liquid in when its tip sits in another vessel's liquid. While
 * its named child is pressed, it repeatedly moves the selected object's liquid into whatever lab
 * object lies just below it. Awake builds and registers the LabObjectChem with pinned limits, one
 * sliding link and a menu. Start fills the container's height, radius and volume tables that later
 * drawing relies on. Each frame, Update checks for draw-in, detects press edges, times drops,
 * keeps the prompt and animation in step, redraws meshes, handles the rigidbody and resolves
 * links. _InDianDi, startTime and fDianDiTime are shared between OnPointDown, Update and
 * OnPointUp, and isXiQu carries a draw-in over to the animation step.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using vJiGl01UUJfXfNWas3;

public class chm_gao_035_JiaoTouDiGuan : MonoBehaviour
{
	private GameObject gmeObjMain;

	private GameObject gmeLiquidMesh;

	/// <summary>
	/// Multiplier for every profile height and radius and for the menu offset; it is fixed at 1, so
	/// the tables in Start are used as written.
	/// </summary>
	private float initMeshScale;

	private GameObject gmeGasMesh;

	private GameObject gmeSolidMesh;

	private GameObject gmeSolidMeshFenMo;

	/// <summary>
	/// Filled in Awake from children whose names end in the index 0 to 9, then passed by reference
	/// to DrawAll every frame.
	/// </summary>
	private GameObject[] gmeSolidMeshKeLi = new GameObject[10];

	private LabObjectChem labObj;

	private Animator JiaoTouClip;

	/// <summary>
	/// Set when Update draws liquid in, and cleared once the reverse animation has been started in
	/// Update's idle branch.
	/// </summary>
	public bool isXiQu;

	private LabObjectChem parentLab;

	/// <summary>
	/// Receives the out value of the containing-vessel lookup; only a negative value starts a
	/// draw-in.
	/// </summary>
	private float fWater;

	/// <summary>
	/// True from a detected press until its release; while set, Update calls OnDianDi on a timer.
	/// </summary>
	private bool _InDianDi;

	private float fDianDiTime;

	/// <summary>
	/// Minimum seconds between repeated drops while pressed. Together with startTime, the first
	/// drop comes no sooner than 0.5 s after the press, then about one every 0.5 s.
	/// </summary>
	private float fDianDiStep = 0.5f;

	private float startTime;

	/// <summary>
	/// Root object last hit below the selected object in OnDianDi; Update compares each new hit
	/// against it to clear the prompt.
	/// </summary>
	private GameObject GmeTmpYiqi;

	private GameObject Tishi;

	private GameObject Canvas;

	private GameObject jiaoTou;

	private ParticleSystem ps;

	/// <summary>
	/// Countdown in seconds, reduced in Update and clamped at 0; the prompt is cleared only while
	/// it is positive.
	/// </summary>
	private float time_TiShi;

	private int shiJian;

	/// <summary>
	/// Mouse state from the previous frame, used to detect press and release edges.
	/// </summary>
	private int lastMouseState;

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Awake()
	{
		gmeObjMain = base.gameObject;
		// The counter gives each instance a distinct name, and labObj.name copies it, so name
		// lookups through Lab3D can tell instances apart.
		gmeObjMain.name = DyyVDbaRvM1YfIq9il.KX0HrYNeb(38626) + Lab3D.ObjNameNO++;
		jiaoTou = Lab3D.GetChildGameObjectByName(gmeObjMain, DyyVDbaRvM1YfIq9il.KX0HrYNeb(38658));
		JiaoTouClip = GetComponentInChildren<Animator>();
		ps = Lab3D.GetChildGameObjectByName(gmeObjMain, DyyVDbaRvM1YfIq9il.KX0HrYNeb(31174)).GetComponent<ParticleSystem>();
		initMeshScale = 1f;
		gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916));
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, DyyVDbaRvM1YfIq9il.KX0HrYNeb(31940));
		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, DyyVDbaRvM1YfIq9il.KX0HrYNeb(31958));
		gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, DyyVDbaRvM1YfIq9il.KX0HrYNeb(31980));
		for (int i = 0; i < 10; i++)
		{
			gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, DyyVDbaRvM1YfIq9il.KX0HrYNeb(32012) + i);
		}
		labObj = new LabObjectChem();
		labObj.gmeObj = gmeObjMain;
		labObj.name = gmeObjMain.name;
		labObj.parentName = "";
		labObj.prefabName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(38676);
		labObj.type = DyyVDbaRvM1YfIq9il.KX0HrYNeb(30716);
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
		// Minimum and maximum are equal on every axis, so the interval limits hold the position at
		// this single value when FixPosition applies them.
		labObj.limitMinPosition = new Vector3(-0.1097754f, 0.3025023f, 0f);
		labObj.limitMaxPosition = new Vector3(-0.1097754f, 0.3025023f, 0f);
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		// Only Z rotation is free, from 0 to 360 degrees; velocity is held at zero on all axes.
		labObj.limitEZType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
		labObj.limitMaxEulerAngles = new Vector3(0f, 0f, 360f);
		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinVelocity = Vector3.zero;
		// The single link this object offers. Its position is kept current by
		// UpdateLinkToPropertys; X and Z are DingDian and Y is HuaDong over a _rangeMin to
		// _rangeMax span of -0.12 to 0.
		Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = DyyVDbaRvM1YfIq9il.KX0HrYNeb(31132);
		linkToProperty.linkNameSW = DyyVDbaRvM1YfIq9il.KX0HrYNeb(22250);
		linkToProperty.isStrong = true;
		linkToProperty.position = new Vector3(0f, 0f, 0f);
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.yRevType = Lab3D.RevType.HuaDong;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.x = 0f;
		linkToProperty.rangeMin.y = 0f;
		linkToProperty.rangeMax.y = 0f;
		linkToProperty._rangeMin.y = -0.12f;
		linkToProperty._rangeMax.y = 0f;
		linkToProperty.rangeMin.z = 0f;
		labObj.linkToPropertys.Add(linkToProperty);
		Lab3D.AddTCBoxA(labObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(30716));
		labObj.intDates.Add(0);
		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu();
		labObj.labMenu.menuPosition = new Vector3(30f * initMeshScale, 30f * initMeshScale, 0f);
		labObj.labMenu.iCount = 4;
		labObj.labMenu.strMenu = new string[4];
		labObj.labMenu.iMenuState = new int[4];
		labObj.labMenu.strMenu[0] = DyyVDbaRvM1YfIq9il.KX0HrYNeb(38758);
		labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu[1] = DyyVDbaRvM1YfIq9il.KX0HrYNeb(114820);
		labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
		labObj.settingDialogName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(32692);
		// Added to the shared list only after every property is set.
		Lab3D.labObjs.Add(labObj);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Start()
	{
		// The prompt is taken from the canvas if one exists; otherwise Update instantiates it on
		// its first frame.
		Canvas = GameObject.Find(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2546));
		if (Canvas.transform.Find(DyyVDbaRvM1YfIq9il.KX0HrYNeb(30552)) != null)
		{
			Tishi = Canvas.transform.Find(DyyVDbaRvM1YfIq9il.KX0HrYNeb(30552)).gameObject;
		}
		// HRStep rows are height and radius pairs: height rises from 0 to 0.12185 while the radius
		// widens from 0.0007 to 0.0026. CreatInitMesh builds the meshes from these rows, so they
		// must be set before that call.
		labObj.labRongQi.HRCount = 6;
		int index = 0;
		labObj.labRongQi.degStep = 6f;
		labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
		labObj.labRongQi.HRStep[index, 0] = 0f * initMeshScale;
		labObj.labRongQi.HRStep[index, 1] = 0.0007f * initMeshScale;
		index++;
		labObj.labRongQi.HRStep[index, 0] = 0.0234f * initMeshScale;
		labObj.labRongQi.HRStep[index, 1] = 0.0007f * initMeshScale;
		index++;
		labObj.labRongQi.HRStep[index, 0] = 0.02662f * initMeshScale;
		labObj.labRongQi.HRStep[index, 1] = 0.00116f * initMeshScale;
		index++;
		labObj.labRongQi.HRStep[index, 0] = 0.03004f * initMeshScale;
		labObj.labRongQi.HRStep[index, 1] = 0.00195f * initMeshScale;
		index++;
		labObj.labRongQi.HRStep[index, 0] = 0.03475f * initMeshScale;
		labObj.labRongQi.HRStep[index, 1] = 0.00258f * initMeshScale;
		index++;
		labObj.labRongQi.HRStep[index, 0] = 0.12185f * initMeshScale;
		labObj.labRongQi.HRStep[index, 1] = 0.0026f * initMeshScale;
		labObj.labRongQi.CreatInitMesh(true, true, true);
		// HVStep maps height to volume, for example height 0.0553 gives volume 1 and height 0.11
		// gives 3.
		labObj.labRongQi.HVCount = 4;
		labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
		index = 0;
		labObj.labRongQi.HVStep[index, 0] = 0f * initMeshScale;
		labObj.labRongQi.HVStep[index, 1] = 0f;
		index++;
		labObj.labRongQi.HVStep[index, 0] = 0.03f * initMeshScale;
		labObj.labRongQi.HVStep[index, 1] = 0.1f;
		index++;
		labObj.labRongQi.HVStep[index, 0] = 0.0553f * initMeshScale;
		labObj.labRongQi.HVStep[index, 1] = 1f;
		index++;
		labObj.labRongQi.HVStep[index, 0] = 0.11f * initMeshScale;
		labObj.labRongQi.HVStep[index, 1] = 3f;
		// Capacity is the last HVStep volume scaled down, 3 * 1E-06 = 3E-06; Update multiplies by
		// 1000000 to compare it in table units.
		labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1E-06f;
		labObj.gmeObj.transform.position = labObj.position0;
		// Rotation is reset before Rotate so the stored Euler angles are not added on top of an
		// existing rotation.
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		// Awake sets isRigidbody to false, so this block is skipped here.
		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}
		// Clamps to the limits and refreshes link data, then runs one Update so the object is
		// drawn and linked before its first regular frame.
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Update();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Update()
	{
		// Draw-in runs only while the mouse is idle and free capacity exceeds 0.05: with a
		// capacity of 3, liquidV must be below 2.95.
		if (labObj.chemContainer.fMaxV * 1000000f - labObj.labRongQi.liquidV > 0.05f && Lab3D.mouseState == MouseState.None)
		{
			parentLab = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, base.transform.position, out fWater);
			// Sealed vessels are skipped. In one scene, vessels with a given name prefix that hold
			// a given substance are also skipped; elsewhere any unsealed vessel qualifies.
			if (parentLab != null && !parentLab.chemContainer.isMiFeng && (Lab3D.currentSceneName != DyyVDbaRvM1YfIq9il.KX0HrYNeb(30876) || !parentLab.name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(21866)) || parentLab.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(38996)) == -1))
			{
				// Leaves a 0.0103 margin below capacity; with 1 already held, 3 - 0.0103 - 1 =
				// 1.9897. A full container gives a negative value, which is clamped to 0.
				float amount = labObj.chemContainer.fMaxV * 1000000f - 0.0103f - labObj.chemContainer.all_yeti_tiji;
				if (amount < 0f)
				{
					amount = 0f;
				}
				// The transfer happens only for a negative out value. isXiQu then makes the idle
				// branch play the reverse animation, and both containers are flagged for a full
				// redraw.
				if (fWater < 0f)
				{
					isXiQu = true;
					LabRongQi.SendYaoPin(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31242), parentLab.chemContainer, labObj.chemContainer, amount);
					labObj.labRongQi.isReDrawAll = true;
					parentLab.labRongQi.isReDrawAll = true;
				}
			}
		}
		// Press and release come from mouse-state edges, and only while the child is on the given
		// layer. OnPointUp moves the child to another layer, so each release is handled once.
		if (jiaoTou.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
		{
			if (lastMouseState != 1 && Lab3D.mouseState == MouseState.MouseDown)
			{
				OnPointDown();
			}
			else if (lastMouseState == 1 && Lab3D.mouseState == MouseState.None)
			{
				OnPointUp();
			}
		}
		if (_InDianDi)
		{
			// The first drop waits 0.5 s after the press, and later ones come at least fDianDiStep
			// apart. fDianDiTime is set after the call, so the interval is counted from each drop.
			if (Time.time - startTime > 0.5f && Time.time - fDianDiTime > fDianDiStep)
			{
				OnDianDi();
				fDianDiTime = Time.time;
			}
			// A paused clip is restarted near its start with parameter value 1, so it plays
			// forward while pressed.
			if (JiaoTouClip.speed == 0f)
			{
				JiaoTouClip.speed = 1f;
				JiaoTouClip.Play(DyyVDbaRvM1YfIq9il.KX0HrYNeb(30746), 0, 0.02f);
				JiaoTouClip.SetFloat(DyyVDbaRvM1YfIq9il.KX0HrYNeb(30766), 1f);
			}
		}
		if (time_TiShi > 0f)
		{
			time_TiShi -= Time.deltaTime;
			if (time_TiShi <= 0f)
			{
				time_TiShi = 0f;
			}
		}
		// Created once if Start found none; it is placed under the canvas and its message cleared.
		if (Tishi == null)
		{
			Tishi = Object.Instantiate(Resources.Load(DyyVDbaRvM1YfIq9il.KX0HrYNeb(30780)), new Vector3(0f, 38.9f, 0f), Quaternion.identity) as GameObject;
			Tishi.name = DyyVDbaRvM1YfIq9il.KX0HrYNeb(30552);
			Tishi.transform.parent = Canvas.transform;
			Tishi.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 38.9f);
			Tishi.transform.localPosition = new Vector3(Tishi.transform.localPosition.x, Tishi.transform.localPosition.y, 0f);
			Tishi.transform.localScale = new Vector3(1f, 1f, 1f);
			Tishi.GetComponent<_Message_S>().ShowMessage(null, 0);
		}
		// Stored before the early return below, so edge detection stays correct even on frames
		// that stop there.
		lastMouseState = Lab3D.mouseState;
		if (Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName) != null)
		{
			LabObjectChem selected = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName) as LabObjectChem;
			// If the selected object is not a LabObjectChem, Update ends here, skipping animation,
			// redraw, rigidbody and link handling for this frame.
			if (selected == null)
			{
				return;
			}
			Vector3 origin = selected.gmeObj.transform.position;
			// Casts 0.5 units straight down from the selected object, against two layers combined
			// into one mask.
			Ray ray = new Ray(origin, Vector3.down);
			int layerMask = 1 << LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(4508));
			int otherMask = 1 << LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(30854));
			layerMask |= otherMask;
			if (Physics.Raycast(ray, out RaycastHit hit, 0.5f, layerMask))
			{
				GameObject root = Lab3D.GetRootGameObjectFormChild(hit.transform.gameObject, 1);
				LabObjectChem target = Lab3D.FindLabObjectByGameObject(root) as LabObjectChem;
				if (target != null)
				{
					float depth = 0f;
					LabObjectChem container = LabRongQi.WorldPositionInWitchRongQiByHRStep(selected, origin, out depth);
					// The prompt is cleared when the hit differs from the last drop target. It is
					// also cleared when the selected object sits in a different vessel with an
					// active named child and holds over 0.01. Both cases need time_TiShi above 0.
					if (GmeTmpYiqi != null && root != GmeTmpYiqi && Tishi != null && time_TiShi > 0f)
					{
						Tishi.GetComponent<_Message_S>().ShowMessage(null, 0);
						time_TiShi = 0f;
					}
					if (container != null)
					{
						GameObject node = Lab3D.GetChildGameObjectByName(container.gmeObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(4508));
						if (container != target && node.activeSelf && selected.chemContainer.all_yeti_tiji > 0.01f && Tishi != null && time_TiShi > 0f)
						{
							Tishi.GetComponent<_Message_S>().ShowMessage(null, 0);
							time_TiShi = 0f;
						}
					}
				}
			}
		}
		// After a draw-in, the clip is jumped to its end, evaluated at once and given -1 so it
		// runs back. Once it reaches normalized time 0, it is parked at the start with 1.5 and
		// speed 0.
		if (!_InDianDi)
		{
			if (isXiQu)
			{
				JiaoTouClip.speed = 1f;
				JiaoTouClip.Play(DyyVDbaRvM1YfIq9il.KX0HrYNeb(30746), 0, 1f);
				JiaoTouClip.Update(0f);
				JiaoTouClip.SetFloat(DyyVDbaRvM1YfIq9il.KX0HrYNeb(30766), -1f);
				isXiQu = false;
			}
			AnimatorStateInfo stateInfo = JiaoTouClip.GetCurrentAnimatorStateInfo(0);
			if (stateInfo.normalizedTime <= 0f)
			{
				JiaoTouClip.Play(DyyVDbaRvM1YfIq9il.KX0HrYNeb(30746), 0, 0f);
				JiaoTouClip.SetFloat(DyyVDbaRvM1YfIq9il.KX0HrYNeb(30766), 1.5f);
				JiaoTouClip.speed = 0f;
			}
		}
		labObj.chemContainer.isMiFeng = false;
		// DrawAll rebuilds the liquid, gas and solid meshes from the current container state, and
		// DealYiChu then runs on that same state.
		labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
		labObj.labRongQi.DealYiChu(labObj);
		// While dragged on the given layer, the body is stilled with gravity off. Otherwise its
		// settings are restored from labObj and only the vertical velocity is kept.
		if (gmeObjMain.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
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
		// Refreshes link data, lets Lab3D resolve links and snaps to the linked object. It then
		// clamps position and velocity and refreshes link data again, so that data holds the final
		// position.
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
	/// Has no body; it is called from Start and Update next to UpdateLinkToPropertys.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkByPropertys()
	{
	}

	/// <summary>
	/// Copies the current world position into every link this object offers, so objects linked to
	/// it see where it is now.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkToPropertys()
	{
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
		{
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}

	/// <summary>
	/// Places the object from the objects it is linked to, and does nothing while it is being
	/// dragged.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateTransFormForLink()
	{
		if (gmeObjMain.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			// For links other than one type, the object is made kinematic and placed at the linked
			// point plus its relative offset, raised by 0.001.
			if (linkedTo.linkType != DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition + new Vector3(0f, 0.001f, 0f);
				// Rotation changes only for the link type this object itself offers, and only
				// while its rotation is exactly zero.
				if (!(linkedTo.linkType == DyyVDbaRvM1YfIq9il.KX0HrYNeb(31132)) || !(base.transform.eulerAngles == Vector3.zero))
				{
					continue;
				}
				int state = 1;
				// If another player within 0.01 has this object's type prefix, its angles are
				// copied negated: Z 340 becomes -340, the same turn as 20. If there is none, Z is
				// set to 20.
				foreach (GameObject player in Lab3D.Players)
				{
					if (player == labObj.gmeObj)
					{
						continue;
					}
					if (Mathf.Abs(Vector3.Distance(player.transform.position, base.transform.position)) < 0.01f && player.name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(30716)))
					{
						labObj.gmeObj.transform.eulerAngles = player.transform.eulerAngles * -1f;
						state = 2;
						break;
					}
				}
				if (state == 1)
				{
					labObj.gmeObj.transform.eulerAngles = new Vector3(0f, 0f, 20f);
				}
			}
			else if (labObj.gmeObj.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) || labObj.linkedTos.Count == 1)
			{
				GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void OnPointDown()
	{
		// The 0.5 s wait before the first drop is counted from this time.
		startTime = Time.time;
		_InDianDi = true;
		Lab3D.isMouseCtrlButton = true;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void OnPointUp()
	{
		// Ends the press with one last drop, then moves the child off the press layer so Update
		// stops detecting edges on it.
		_InDianDi = false;
		OnDianDi();
		jiaoTou.layer = LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(3062));
		if (JiaoTouClip != null && JiaoTouClip.speed != 0f)
		{
			// A clip playing forward is jumped to its end with -2 so it runs back. A clip at or
			// below normalized time 0.05 is parked at the start with speed 0.
			if (JiaoTouClip.GetFloat(DyyVDbaRvM1YfIq9il.KX0HrYNeb(30766)) > 0f)
			{
				JiaoTouClip.Play(DyyVDbaRvM1YfIq9il.KX0HrYNeb(30746), 0, 1f);
				JiaoTouClip.SetFloat(DyyVDbaRvM1YfIq9il.KX0HrYNeb(30766), -2f);
			}
			AnimatorStateInfo stateInfo = JiaoTouClip.GetCurrentAnimatorStateInfo(0);
			if (stateInfo.normalizedTime <= 0.05f)
			{
				JiaoTouClip.Play(DyyVDbaRvM1YfIq9il.KX0HrYNeb(30746), 0, 0f);
				JiaoTouClip.SetFloat(DyyVDbaRvM1YfIq9il.KX0HrYNeb(30766), 1f);
				JiaoTouClip.speed = 0f;
			}
		}
		// If ShowLine last used the child, it moves to a third layer instead.
		if (ShowLine.lastUseObj == jiaoTou)
		{
			jiaoTou.layer = LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2870));
		}
	}

	/// <summary>
	/// Moves liquid out of the selected object, which need not be this one, into the lab object
	/// directly below it.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnDianDi()
	{
		// No drop happens while a dialog is shown.
		if (Lab3D.isShowingDialog)
		{
			return;
		}
		Lab3D.isMouseCtrlButton = true;
		LabObjectChem selected = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName) as LabObjectChem;
		if (selected == null)
		{
			return;
		}
		Vector3 origin = selected.gmeObj.transform.position;
		Ray ray = new Ray(origin, Vector3.down);
		int layerMask = 1 << LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(4508));
		int otherMask = 1 << LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(30854));
		layerMask |= otherMask;
		// Nothing happens if the 0.5-unit downward ray hits nothing on the two layers, or if the
		// hit root is not a LabObjectChem.
		if (!Physics.Raycast(ray, out RaycastHit hit, 0.5f, layerMask))
		{
			return;
		}
		GameObject root = Lab3D.GetRootGameObjectFormChild(hit.transform.gameObject, 1);
		LabObjectChem target = Lab3D.FindLabObjectByGameObject(root) as LabObjectChem;
		if (target == null)
		{
			return;
		}
		// Remembered for the prompt check in Update.
		GmeTmpYiqi = root;
		float depth = 0f;
		LabObjectChem container = LabRongQi.WorldPositionInWitchRongQiByHRStep(selected, origin, out depth);
		if (container != null)
		{
			Lab3D.GetChildGameObjectByName(container.gmeObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(4508));
		}
		// All held liquid is sent in one transfer once it exceeds 0.01; at 0.01 or less, nothing
		// moves and the particles stay off.
		if (selected.chemContainer.all_yeti_tiji > 0.01f)
		{
			if (ps != null)
			{
				ps.Play();
			}
			LabRongQi.SendYaoPin(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31242), selected.chemContainer, target.chemContainer, selected.chemContainer.all_yeti_tiji);
		}
	}
}
