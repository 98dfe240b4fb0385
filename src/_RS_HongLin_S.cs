/*
 * Registers its game object as a free-standing lab container. Each frame it drives a fire, flare
 * and smoke particle set and a point light from the container's temperature and from the gas share
 * inside whatever container gmeIn sits in. Awake builds and registers a LabObjectChem with
 * position limits, one link-to property, a box and a five-entry menu. Start fills the labRongQi
 * shape tables, seeds one substance, stops the particle systems and runs Update once. Update
 * redraws the contents, sums the mass, picks the parent container, switches the effects, then
 * reconciles the rigidbody, the links and the limits; the smoke system is in Lab3D.psWorlds from
 * Start until OnDestroy.
 */
using UnityEngine;
using vJiGl01UUJfXfNWas3;

public class _RS_HongLin_S : MonoBehaviour
{
	public GameObject gmeIn;

	private LabObjectChem labObj;

	private GameObject gmeTalmeRelPoint;

	private GameObject gmeLiquidMesh;

	private GameObject gmeGasMesh;

	private GameObject gmeSolidMesh;

	private GameObject gmeSolidMeshFenMo;

	/// <summary>
	/// Ten slots, filled in Awake with children whose names start with one prefix followed by the
	/// index 0 to 9, and passed by ref to DrawAll.
	/// </summary>
	private GameObject[] gmeSolidMeshKeLi = new GameObject[10];

	/// <summary>
	/// Set to 1 in Start and multiplied into every length there, so the table values apply exactly
	/// as written.
	/// </summary>
	private float initMeshScale;

	public GameObject gmePointLight;

	/// <summary>
	/// Detached from its parent in Start, then moved to gmeIn's position every Update.
	/// </summary>
	public GameObject gmeFire_P;

	public GameObject gmeFlare_P;

	public GameObject gmeSmoke_P2O5;

	private ParticleSystem psFire_P;

	private ParticleSystem psFlare_P;

	private ParticleSystem psSmoke_P2O5;

	private ParticleSystem psParticleSteam;

	private void Awake()
	{
		// The counter is post-incremented, so showName below uses ObjNameNO - 1 to get the same
		// number: with ObjNameNO at 7 the name ends in 7, the counter becomes 8 and showName gets
		// 8 - 1 = 7.
		base.gameObject.name = DyyVDbaRvM1YfIq9il.KX0HrYNeb(46600) + Lab3D.ObjNameNO++;
		gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(base.gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916));
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(base.gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(31940));
		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(base.gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(31958));
		gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(base.gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(31980));
		for (int i = 0; i < 10; i++)
		{
			gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(base.gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(32012) + i);
		}
		// GetComponent is called directly on the lookup result, so the object needs this child or
		// Awake throws here.
		psParticleSteam = Lab3D.GetChildGameObjectStartsWith(base.gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(45530)).GetComponent<ParticleSystem>();
		labObj = new LabObjectChem();
		labObj.gmeObj = base.gameObject;
		labObj.name = base.gameObject.name;
		labObj.showName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(46628) + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		labObj.prefabName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(46644);
		labObj.isFreeObject = true;
		labObj.type = DyyVDbaRvM1YfIq9il.KX0HrYNeb(46744);
		labObj.position0 = base.transform.position;
		labObj.eulerAngles0 = base.transform.eulerAngles;
		labObj.scale0 = base.transform.localScale;
		labObj.isCastShadows = true;
		labObj.isRigidbody = false;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		labObj.mass = 0.01f;
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// The movement box is the desktop bounds inset by 0.08 on x and 0.04 on z, with y left
		// unchanged; a desktop x range of 0 to 1 becomes 0.08 to 0.92.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.04f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.08f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.04f);
		// X and Y rotation use LIMIT_FIXED with zero minimum angles, while Z rotation has no
		// limit.
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinVelocity = Vector3.zero;
		// The single link-to property starts at the origin, but UpdateLinkToPropertys rewrites its
		// position every frame. Its y range of -0.19 to 0 is set on both the plain and the
		// underscored range fields.
		Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = DyyVDbaRvM1YfIq9il.KX0HrYNeb(22362);
		linkToProperty.linkNameSW = DyyVDbaRvM1YfIq9il.KX0HrYNeb(46744);
		linkToProperty.position = new Vector3(0f, 0f, 0f);
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.yRevType = Lab3D.RevType.HuaDong;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.x = 0.01f;
		linkToProperty.rangeMin.y = -0.19f;
		linkToProperty.rangeMax.y = 0f;
		linkToProperty._rangeMin.y = -0.19f;
		linkToProperty._rangeMax.y = 0f;
		linkToProperty.rangeMin.z = 0f;
		labObj.linkToPropertys.Add(linkToProperty);
		// The box uses the same string id as labObj.type and linkNameSW.
		Lab3D.AddTCBoxA(labObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(46744));
		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu();
		labObj.labMenu.menuPosition = new Vector3(30f, 30f, 0f);
		// iCount must match the length of both arrays. All five entries start in state 2.
		labObj.labMenu.iCount = 5;
		labObj.labMenu.strMenu = new string[5];
		labObj.labMenu.iMenuState = new int[5];
		labObj.labMenu.strMenu[0] = DyyVDbaRvM1YfIq9il.KX0HrYNeb(32374);
		labObj.labMenu.iMenuState[0] = 2;
		labObj.labMenu.strMenu[1] = DyyVDbaRvM1YfIq9il.KX0HrYNeb(32478);
		labObj.labMenu.iMenuState[1] = 2;
		labObj.labMenu.strMenu[2] = DyyVDbaRvM1YfIq9il.KX0HrYNeb(32584);
		labObj.labMenu.iMenuState[2] = 2;
		labObj.labMenu.strMenu[3] = DyyVDbaRvM1YfIq9il.KX0HrYNeb(21320);
		labObj.labMenu.iMenuState[3] = 2;
		labObj.labMenu.strMenu[4] = DyyVDbaRvM1YfIq9il.KX0HrYNeb(19370);
		labObj.labMenu.iMenuState[4] = 2;
		labObj.settingDialogName = "";
		labObj.chemContainer.isShowWDAndQY = false;
		// Registration comes last, so the global list gets a fully configured object; Start
		// depends on labObj having been built here.
		Lab3D.labObjs.Add(labObj);
	}

	private void Start()
	{
		// Detaching keeps the fire from following this object's transform; Update repositions it
		// instead.
		gmeFire_P.transform.SetParent(null);
		(Resources.Load(DyyVDbaRvM1YfIq9il.KX0HrYNeb(46768), typeof(Material)) as Material).renderQueue = 2010;
		labObj.labRongQi.SQXb2 = 0.85f;
		labObj.labRongQi.HRCount = 11;
		labObj.labRongQi.degStep = 3f;
		initMeshScale = 1f;
		// Eleven rows of two lengths, the first column rising from 0.000371 to 0.0083 and the
		// second from 0.001398 to 0.010331. The row count must equal HRCount, and the table must
		// be filled before CreatInitMesh. The values are reused below: the bottom is row 0's first
		// column, the axis top is row 9's first column and the radius is row 10's second column.
		labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
		labObj.labRongQi.HRStep[0, 0] = 0.000371f * initMeshScale;
		labObj.labRongQi.HRStep[0, 1] = 0.001398f * initMeshScale;
		labObj.labRongQi.HRStep[1, 0] = 0.000644f * initMeshScale;
		labObj.labRongQi.HRStep[1, 1] = 0.002769f * initMeshScale;
		labObj.labRongQi.HRStep[2, 0] = 0.001084f * initMeshScale;
		labObj.labRongQi.HRStep[2, 1] = 0.00407f * initMeshScale;
		labObj.labRongQi.HRStep[3, 0] = 0.001708f * initMeshScale;
		labObj.labRongQi.HRStep[3, 1] = 0.00531f * initMeshScale;
		labObj.labRongQi.HRStep[4, 0] = 0.002464f * initMeshScale;
		labObj.labRongQi.HRStep[4, 1] = 0.006469f * initMeshScale;
		labObj.labRongQi.HRStep[5, 0] = 0.003396f * initMeshScale;
		labObj.labRongQi.HRStep[5, 1] = 0.007535f * initMeshScale;
		labObj.labRongQi.HRStep[6, 0] = 0.004421f * initMeshScale;
		labObj.labRongQi.HRStep[6, 1] = 0.008434f * initMeshScale;
		labObj.labRongQi.HRStep[7, 0] = 0.005596f * initMeshScale;
		labObj.labRongQi.HRStep[7, 1] = 0.009215f * initMeshScale;
		labObj.labRongQi.HRStep[8, 0] = 0.00683f * initMeshScale;
		labObj.labRongQi.HRStep[8, 1] = 0.009836f * initMeshScale;
		labObj.labRongQi.HRStep[9, 0] = 0.008173f * initMeshScale;
		labObj.labRongQi.HRStep[9, 1] = 0.010273f * initMeshScale;
		labObj.labRongQi.HRStep[10, 0] = 0.0083f * initMeshScale;
		labObj.labRongQi.HRStep[10, 1] = 0.010331f * initMeshScale;
		labObj.labRongQi.CreatInitMesh(true, true, true);
		// The x offset is the negative of the widest radius, HRStep[10, 1].
		labObj.labRongQi.talmeRelPoint = new Vector3(-0.010331f * initMeshScale, 0.008378f * initMeshScale, 0f);
		labObj.labRongQi.QDSolidCount = 3;
		labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
		labObj.labRongQi.QDSolidStep[0, 0] = -90f;
		labObj.labRongQi.QDSolidStep[0, 1] = 0.001f * initMeshScale;
		labObj.labRongQi.QDSolidStep[1, 0] = 0f;
		labObj.labRongQi.QDSolidStep[1, 1] = 0f;
		labObj.labRongQi.QDSolidStep[2, 0] = 90f;
		labObj.labRongQi.QDSolidStep[2, 1] = -0.001f * initMeshScale;
		labObj.labRongQi.yBottomQD = 0.000371f * initMeshScale;
		// Evaluates to 0.000371 + 0.05 = 0.050371, a fixed 0.05 above the bottom.
		labObj.labRongQi.maxHeightQD = 0.000371f * initMeshScale + 0.05f;
		labObj.labRongQi.daoGuanAxisMin = new Vector3(0f, 0.000371f * initMeshScale, 0f);
		labObj.labRongQi.daoGuanAxisMax = new Vector3(0f, 0.008173f * initMeshScale, 0f);
		labObj.labRongQi.daoGuanAxisR = 0.010331f * initMeshScale;
		labObj.labRongQi.HVCount = 4;
		// Pairs that rise together: 0.000371 maps to 0, 0.0043 to 0.5 and 0.0083 to 1, which
		// matches fMaxV below at the top height of HRStep. A last row extends the table to 0.08
		// mapped to 10.
		labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
		labObj.labRongQi.HVStep[0, 0] = 0.000371f * initMeshScale;
		labObj.labRongQi.HVStep[0, 1] = 0f;
		labObj.labRongQi.HVStep[1, 0] = 0.0043f * initMeshScale;
		labObj.labRongQi.HVStep[1, 1] = 0.5f;
		labObj.labRongQi.HVStep[2, 0] = 0.0083f * initMeshScale;
		labObj.labRongQi.HVStep[2, 1] = 1f;
		labObj.labRongQi.HVStep[3, 0] = 0.08f * initMeshScale;
		labObj.labRongQi.HVStep[3, 1] = 10f;
		labObj.labRongQi.QDCount = 5;
		// Five rows of three, the first column falling from 12 to 3, the second rising from 0 to 1
		// and the third always 0.
		labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
		labObj.labRongQi.QDStep[0, 0] = 12f;
		labObj.labRongQi.QDStep[0, 1] = 0f;
		labObj.labRongQi.QDStep[0, 2] = 0f;
		labObj.labRongQi.QDStep[1, 0] = 9f;
		labObj.labRongQi.QDStep[1, 1] = 0.2f;
		labObj.labRongQi.QDStep[1, 2] = 0f;
		labObj.labRongQi.QDStep[2, 0] = 6f;
		labObj.labRongQi.QDStep[2, 1] = 0.4f;
		labObj.labRongQi.QDStep[2, 2] = 0f;
		labObj.labRongQi.QDStep[3, 0] = 4.5f;
		labObj.labRongQi.QDStep[3, 1] = 0.6f;
		labObj.labRongQi.QDStep[3, 2] = 0f;
		labObj.labRongQi.QDStep[4, 0] = 3f;
		labObj.labRongQi.QDStep[4, 1] = 1f;
		labObj.labRongQi.QDStep[4, 2] = 0f;
		labObj.chemContainer.fMaxV = 1f;
		labObj.chemContainer.fMaxSolidV = 1.4e-06f;
		LabRongQi.initGasDX(labObj.chemContainer);
		gmePointLight.GetComponent<Light>().enabled = false;
		psFire_P = gmeFire_P.GetComponent<ParticleSystem>();
		psFlare_P = gmeFlare_P.GetComponent<ParticleSystem>();
		psSmoke_P2O5 = gmeSmoke_P2O5.GetComponent<ParticleSystem>();
		psFire_P.Stop();
		psFlare_P.Stop();
		psSmoke_P2O5.Stop();
		// Seeds one substance at 0.04 and marks its iType entry as 1. Update looks up the same id
		// and puts out the fire once this amount is no longer above zero.
		labObj.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(46862), 0.04f);
		labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(46862))] = 1;
		labObj.chemContainer.fanYingSpeed = 0.05f;
		labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
		psParticleSteam.Stop();
		// Restores the transform captured in Awake, resetting rotation to identity before applying
		// eulerAngles0.
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		// isRigidbody is set to false in Awake, so this block is skipped as configured.
		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.psWorlds.Add(psSmoke_P2O5);
		// A direct call, so contents and effect state are computed once before the first regular
		// frame.
		Update();
	}

	private void LateUpdate()
	{
		// Runs after every Update, so the adjustment sees the emission settings made in this
		// frame.
		LabRongQi.PSXiuZheng_RS_Smoke(psSmoke_P2O5);
	}

	private void Update()
	{
		gmeFire_P.transform.position = gmeIn.transform.position;
		// Cleared at the start of each frame, so only calls made later in this frame can set it.
		// Steam is drawn only if the flag is still false after DrawAll.
		labObj.chemContainer.isMiFeng = false;
		labObj.labRongQi.DealYiChu(labObj);
		labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
		if (!labObj.chemContainer.isMiFeng)
		{
			labObj.labRongQi.DrawZhengQi(psParticleSteam);
		}
		labObj.labRongQi.DealTalmeRel(labObj, 0f);
		// Mass is rebuilt from scratch each frame: a base of 0.01, plus all_zhi_liang * 0.001,
		// plus each linked-by object's mass. Objects on the named layer are skipped while the
		// mouse is down. With all_zhi_liang at 5 and no links, the result is 0.015.
		labObj.mass = 0.01f;
		labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f;
		foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
		{
			LabObject labObject = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
			if (Lab3D.mouseState == MouseState.MouseDown && labObject.gmeObj.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
			{
				continue;
			}
			labObj.mass += labObject.mass;
		}
		// Play is called only on the change from HEATING_TYPE_NO, so the fire is not restarted
		// every frame while hot.
		if (labObj.chemContainer.wendu > 400f)
		{
			if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_NO)
			{
				psFire_P.Play();
			}
			labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
		}
		string oldParentName = labObj.parentName;
		float fQD = 0f;
		// A positive fQD marks gmeIn as above the parent's liquid; zero or less counts as
		// submerged.
		LabObjectChem labObjectChem = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gmeIn.transform.position, out fQD);
		if (labObjectChem != null)
		{
			labObj.parentName = labObjectChem.name;
			labObj.chemContainer.parentLabObj = labObjectChem;
			if (fQD > 0f)
			{
				labObj.chemContainer.isInParentLiquid = false;
			}
			else
			{
				labObj.chemContainer.isInParentLiquid = true;
			}
		}
		else
		{
			labObj.parentName = "";
			labObj.chemContainer.parentLabObj = null;
			labObj.chemContainer.isInParentLiquid = false;
			labObjectChem = null;
		}
		// A change of parent, including leaving every container, flags the reactions for update.
		if (oldParentName != labObj.parentName)
		{
			labObj.chemContainer.isAutoFanYingNeedUpdate = true;
		}
		// ratio is one gas's share of the parent's total gas moles, for example 3 of 10 mol gives
		// 0.3. It falls back to 0 when the total is under 1e-10 to avoid dividing by zero, and to
		// 0.21 outside any container.
		float ratio = 0f;
		if (labObjectChem != null)
		{
			float num_qiti_mol = 0f;
			int ypIndex = labObjectChem.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(38238));
			if (ypIndex != -1)
			{
				num_qiti_mol = labObjectChem.chemContainer.yp_mol[ypIndex];
			}
			if (labObjectChem.chemContainer.all_qiti_mol < 1E-10)
			{
				ratio = 0f;
			}
			else
			{
				ratio = num_qiti_mol / labObjectChem.chemContainer.all_qiti_mol;
			}
		}
		else
		{
			ratio = 0.21f;
		}
		// There are three bands: above 0.22 the light, flare and smoke at 75 per second run; above
		// 0.05 the light and flare are off and smoke emits at 30; otherwise heating ends and all
		// effects stop. Outside a container 0.21 falls in the middle band.
		if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
		{
			if (ratio > 0.22f)
			{
				gmePointLight.GetComponent<Light>().enabled = true;
				if (!psFlare_P.isPlaying)
				{
					psFlare_P.Play();
				}
				if (psSmoke_P2O5.isPlaying)
				{
					// EmissionModule is a struct, but its setters write through to the particle
					// system.
					ParticleSystem.EmissionModule emission = psSmoke_P2O5.emission;
					emission.enabled = true;
					emission.type = ParticleSystemEmissionType.Time;
					emission.rate = new ParticleSystem.MinMaxCurve(75f);
				}
				else
				{
					psSmoke_P2O5.Play();
				}
			}
			else if (ratio > 0.05f)
			{
				gmePointLight.GetComponent<Light>().enabled = false;
				psFlare_P.Stop();
				// This band changes the rate without calling Play, so the smoke shows only if it
				// is already playing.
				ParticleSystem.EmissionModule emission = psSmoke_P2O5.emission;
				emission.enabled = true;
				emission.type = ParticleSystemEmissionType.Time;
				emission.rate = new ParticleSystem.MinMaxCurve(30f);
			}
			else
			{
				labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
				gmePointLight.GetComponent<Light>().enabled = false;
				psFire_P.Stop();
				psFlare_P.Stop();
				psSmoke_P2O5.Stop();
			}
		}
		// Once the seeded substance is used up, heating ends regardless of the gas ratio.
		if (!(labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(46862))] > 0.0))
		{
			labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
			gmePointLight.GetComponent<Light>().enabled = false;
			psFire_P.Stop();
		}
		// Being submerged in the parent's liquid overrides every earlier state and stops all
		// effects.
		if (labObj.chemContainer.isInParentLiquid)
		{
			labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
			gmePointLight.GetComponent<Light>().enabled = false;
			psFire_P.Stop();
			psFlare_P.Stop();
			psSmoke_P2O5.Stop();
		}
		if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
		{
			// Pinning wendu at 400 keeps the "> 400" check from firing again next frame, while the
			// HOT state itself carries over.
			labObj.chemContainer.wendu = 400f;
		}
		if (gmePointLight.GetComponent<Light>().enabled)
		{
			// The light flickers with a new random intensity between 0.5 and 1 each frame.
			gmePointLight.GetComponent<Light>().intensity = Random.Range(0.5f, 1f);
		}
		// While dragged (named layer with the mouse down) the rigidbody is stilled. Otherwise it
		// gets its flags back from labObj, and its x and z velocity are zeroed while y is kept.
		if (base.gameObject.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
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
		// Link data is refreshed, linked objects are moved, this object snaps to its link, limits
		// clamp it, and the link data is refreshed again so it reflects the clamped position.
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
	/// Each link-to property is placed 0.01 along +x from the object.
	/// </summary>
	public void UpdateLinkToPropertys()
	{
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
		{
			linkToProperty.position = labObj.gmeObj.transform.position + new Vector3(0.01f, 0f, 0f);
		}
	}

	/// <summary>
	/// Nothing moves while the object is being dragged.
	/// </summary>
	public void UpdateTransFormForLink()
	{
		if (base.gameObject.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			// For links of any other type, the object turns kinematic and sits at the linked
			// property's position plus the offset, minus 0.02 on x.
			if (linkedTo.linkType != DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition - new Vector3(0.02f, 0f, 0f);
				// Below y 0 the offset is raised for the next call: by 0.035 if the property is
				// more than 0.05 above, otherwise by -y. With the property at 0.03 and the object
				// at -0.01, the gap is 0.04, so the offset rises by 0.01.
				if (labObj.gmeObj.transform.position.y < 0f)
				{
					if (linkedTo.linkByProperty.position.y - labObj.gmeObj.transform.position.y > 0.05f)
					{
						linkedTo.relativePosition += new Vector3(0f, 0.035f, 0f);
					}
					else
					{
						linkedTo.relativePosition += new Vector3(0f, 0f - labObj.gmeObj.transform.position.y);
					}
				}
				continue;
			}
			// Links of the named type apply only while the object is on the named layer or it has
			// exactly one linkedTo, and then only the linked object's z is copied.
			if (labObj.gmeObj.layer != LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && labObj.linkedTos.Count != 1)
			{
				continue;
			}
			if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null)
			{
				continue;
			}
			GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
			labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
		}
	}

	private void OnDestroy()
	{
		// The fire was detached in Start, so destroying this object does not remove it. Only its
		// ParticleSystem component is destroyed here.
		Lab3D.psWorlds.Remove(psSmoke_P2O5);
		Object.DestroyImmediate(psFire_P);
	}
}
