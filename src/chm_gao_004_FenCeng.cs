/*
 * Sets up and drives one container object in the lab scene. Awake builds a LabObjectChem record
 * for this game object, caches its child meshes and particle systems, and adds the record to
 * Lab3D.labObjs. Start relies on that record: it fills the labRongQi shape and volume tables and
 * particle handles, then runs Update once. Each frame, Update redraws the container through
 * labRongQi and handles output according to labObj.fSwitch2. LateUpdate realigns the cached
 * particle systems and, while WorldPositionInWitchRongQiInWater returns a container for this
 * object's position, emits psQiPaoTypeC1 particles from the amount in floatDates[0] and keeps them
 * inside that container.
 */
using UnityEngine;


public class chm_gao_004_FenCeng : MonoBehaviour
{	
	GameObject gmeObjMain;
	
	GameObject gmeBody;

	GameObject linkToCenter;

	/// <summary>
	/// Assigned in the Inspector; Awake reads its emission module right away, so it must be set
	/// before the object wakes.
	/// </summary>
	public ParticleSystem psQiPaoTypeC1;
	ParticleSystem.EmissionModule emQiPaoTypeC1;
	GameObject gmeLiquidMesh;
	/// <summary>
	/// Both scales are fixed at 1 in Awake, so the table values multiplied by them in Start stay
	/// exactly as written.
	/// </summary>
	float initMeshScale;
	float initOtherScale;
	GameObject gmeGasMesh;
	GameObject gmeSolidMesh; 
	GameObject gmeSolidMeshFenMo;
	/// <summary>
	/// Ten children are looked up by the shared prefix plus an index from 0 to 9; the array is
	/// passed by ref to DrawAll every frame.
	/// </summary>
	GameObject[] gmeSolidMeshKeLi;
	
	GameObject gmePSQiPaoTypeA;
	GameObject gmePSQiPaoTypeB;
	GameObject gmePSChenDianTypeA;
	GameObject gmePSChenDianTypeB;
	
	LabObjectChem labObj;

	/// <summary>
	/// Time of the last output attempt; Update waits for a delay measured from this value before
	/// trying again.
	/// </summary>
	float dropTime;
	
	
	void Awake()
	{
		gmeObjMain = this.gameObject;
		gmeObjMain.name = "FenCeng" + Lab3D.ObjNameNO ++;

		gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "pjPfp_QiPao");
		gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "pjPfp_QiPao_02");
		gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "pjPfp_ChenDian");
		gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "pjPfp_ChenDian_02");
		emQiPaoTypeC1 = psQiPaoTypeC1.emission;

		gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "meshChemDaoLiuJiShuiPenWuGao__DiWei__");
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "meshChemDaoLiuJiShuiPenWuGao__ShuangSe__");
		initMeshScale = 1f;
		initOtherScale = 1f;
		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "meshChem64mm__500ml__");
		gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "meshChemDaoLiuJiShuiPenWuGao__GaoBiao__");
		gmeSolidMeshKeLi = new GameObject[10];
		for(int i = 0; i < 10;i++)
		{
			gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "_ChengDaoLiuJiShuiPenWuGao__1__" + i.ToString());
		}


		labObj = new LabObjectChem();
		labObj.gmeObj = gmeObjMain;
		labObj.name = gmeObjMain.name;
		labObj.showName = "_实验器皿_" + (Lab3D.ObjNameNO-1);
		labObj.parentName = "";
		labObj.prefabName = "chm/gao/_FenCeng";
		labObj.type = "chm_gao_004_FenCeng";
		labObj.position0 = this.transform.position;
		labObj.eulerAngles0 = this.transform.eulerAngles;
		labObj.scale0 = this.transform.localScale;
		labObj.isCastShadows = true;


		labObj.isRigidbody = false;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		labObj.mass = 0.75f;
		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinVelocity = Vector3.zero;
		// Slot 0 starts at zero and is the running amount that LateUpdate turns into emitted
		// particles and then reduces.
		labObj.floatDates.Add(0.0f);
		Lab3D.labObjs.Add(labObj);
	}

	void Start()
	{
		// Each HRStep row pairs a height (column 0) with a radius (column 1). QiPaoXiuZhengDG
		// interpolates between rows to limit how far particles may sit from the axis. Heights are
		// offset by -0.0628, so row 0 is 0 and row 22 is 0.1525, rising row by row as the bracket
		// search needs.
		labObj.labRongQi.HRCount = 23;
		labObj.labRongQi.degStep = 6f;
		labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];

		labObj.labRongQi.HRStep[0, 0] = 0.0628f * initMeshScale - 0.0628f ;
		labObj.labRongQi.HRStep[1, 0] = 0.1f * initMeshScale - 0.0628f ;
		labObj.labRongQi.HRStep[2, 0] = 0.14f * initMeshScale - 0.0628f ;
		labObj.labRongQi.HRStep[3, 0] = 0.158f * initMeshScale - 0.0628f ;
		labObj.labRongQi.HRStep[4, 0] = 0.1731f * initMeshScale - 0.0628f ;
		labObj.labRongQi.HRStep[5, 0] = 0.1763f * initMeshScale - 0.0628f ;
		labObj.labRongQi.HRStep[6, 0] = 0.1806f * initMeshScale - 0.0628f ;
		labObj.labRongQi.HRStep[7, 0] = 0.182f * initMeshScale - 0.0628f ;
		labObj.labRongQi.HRStep[8, 0] = 0.183f * initMeshScale - 0.0628f ;
		labObj.labRongQi.HRStep[9, 0] = 0.184f * initMeshScale - 0.0628f ;
		labObj.labRongQi.HRStep[10, 0] = 0.185f * initMeshScale - 0.0628f ;
		labObj.labRongQi.HRStep[11, 0] = 0.186f * initMeshScale - 0.0628f ;
		labObj.labRongQi.HRStep[12, 0] = 0.187f * initMeshScale - 0.0628f ;
		labObj.labRongQi.HRStep[13, 0] = 0.188f * initMeshScale - 0.0628f ;
		labObj.labRongQi.HRStep[14, 0] = 0.189f * initMeshScale - 0.0628f ;
		labObj.labRongQi.HRStep[15, 0] = 0.19f * initMeshScale - 0.0628f ;
		labObj.labRongQi.HRStep[16, 0] = 0.191f * initMeshScale - 0.0628f ;
		labObj.labRongQi.HRStep[17, 0] = 0.192f * initMeshScale - 0.0628f ;
		labObj.labRongQi.HRStep[18, 0] = 0.193f * initMeshScale - 0.0628f ;
		labObj.labRongQi.HRStep[19, 0] = 0.194f * initMeshScale - 0.0628f ;
		labObj.labRongQi.HRStep[20, 0] = 0.195f * initMeshScale - 0.0628f ;
		labObj.labRongQi.HRStep[21, 0] = 0.2056f * initMeshScale - 0.0628f ;
		labObj.labRongQi.HRStep[22, 0] = 0.2153f * initMeshScale - 0.0628f ;

		labObj.labRongQi.HRStep[0, 1] = 0.001f * initMeshScale;
		labObj.labRongQi.HRStep[1, 1] = 0.0119f * initMeshScale;
		labObj.labRongQi.HRStep[2, 1] = 0.023f * initMeshScale;
		labObj.labRongQi.HRStep[3, 1] = 0.0276f * initMeshScale;
		labObj.labRongQi.HRStep[4, 1] = 0.0303f * initMeshScale;
		labObj.labRongQi.HRStep[5, 1] = 0.0304f * initMeshScale;
		labObj.labRongQi.HRStep[6, 1] = 0.0296f * initMeshScale;
		labObj.labRongQi.HRStep[7, 1] = 0.0291f * initMeshScale;
		labObj.labRongQi.HRStep[8, 1] = 0.0285f * initMeshScale;
		labObj.labRongQi.HRStep[9, 1] = 0.0279f * initMeshScale;
		labObj.labRongQi.HRStep[10, 1] = 0.0272f * initMeshScale;
		labObj.labRongQi.HRStep[11, 1] = 0.0263f * initMeshScale;
		labObj.labRongQi.HRStep[12, 1] = 0.0253f * initMeshScale;
		labObj.labRongQi.HRStep[13, 1] = 0.0241f * initMeshScale;
		labObj.labRongQi.HRStep[14, 1] = 0.0228f * initMeshScale;
		labObj.labRongQi.HRStep[15, 1] = 0.021f * initMeshScale;
		labObj.labRongQi.HRStep[16, 1] = 0.019f * initMeshScale;
		labObj.labRongQi.HRStep[17, 1] = 0.0168f * initMeshScale;
		labObj.labRongQi.HRStep[18, 1] = 0.014f * initMeshScale;
		labObj.labRongQi.HRStep[19, 1] = 0.0105f * initMeshScale;
		labObj.labRongQi.HRStep[20, 1] = 0.006f * initMeshScale;
		labObj.labRongQi.HRStep[21, 1] = 0.007f * initMeshScale;
		labObj.labRongQi.HRStep[22, 1] = 0.0077f * initMeshScale;

		// Called only once the whole HRStep table is filled.
		labObj.labRongQi.CreatInitMesh(true, true, true);

		labObj.labRongQi.HVCount = 7;
		labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
		
		labObj.labRongQi.HVStep[0, 0] = 0f;
		labObj.labRongQi.HVStep[0, 1] = 0f;
		labObj.labRongQi.HVStep[1, 0] = 0.030100003f;
		labObj.labRongQi.HVStep[1, 1] = 3.52f;
		labObj.labRongQi.HVStep[2, 0] = 0.052200004f;
		labObj.labRongQi.HVStep[2, 1] = 15.8f;
		labObj.labRongQi.HVStep[3, 0] = 0.0699f;
		labObj.labRongQi.HVStep[3, 1] = 35.43f;
		labObj.labRongQi.HVStep[4, 0] = 0.10650001f;
		labObj.labRongQi.HVStep[4, 1] = 107.18f;
		labObj.labRongQi.HVStep[5, 0] = 0.1327f;
		labObj.labRongQi.HVStep[5, 1] = 150f;
		labObj.labRongQi.HVStep[6, 0] = 0.15150002f;
		labObj.labRongQi.HVStep[6, 1] = 152f;
		
		
		labObj.labRongQi.QDCount = 2;
		labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
		labObj.labRongQi.QDStep[0, 0] = 135f;
		labObj.labRongQi.QDStep[0, 1] = 0;
		labObj.labRongQi.QDStep[0, 2] = 0;
		labObj.labRongQi.QDStep[1, 0] = 30f;
		labObj.labRongQi.QDStep[1, 1] = 252f;
		labObj.labRongQi.QDStep[1, 2] = 0f;
		
		labObj.labRongQi.QDSolidCount = 3;
		labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
		labObj.labRongQi.QDSolidStep[0, 0] = -90f;
		labObj.labRongQi.QDSolidStep[0, 1] = 0f * initOtherScale;
		labObj.labRongQi.QDSolidStep[1, 0] = 0f;
		labObj.labRongQi.QDSolidStep[1, 1] = 0f;
		labObj.labRongQi.QDSolidStep[2, 0] = 90f;
		labObj.labRongQi.QDSolidStep[2, 1] = 0f * initOtherScale;
		
		labObj.labRongQi.talmeRelPoint = new Vector2(-0.00988f, 0.21308f);
		labObj.labRongQi.speedXiShuQD = 10f;
		labObj.labRongQi.isFaMenOpen = true;
		labObj.labRongQi.yBottomQD = 0.0628f;
		labObj.labRongQi.yRongQi = 0.0628f;
		labObj.labRongQi.maxHeightQD = 0.2653f;
		labObj.labRongQi.fRongQi_y = 0.0628f;
		labObj.labRongQi.daoGuanAxisMin = new Vector3(0f, 0f, 0f);
		labObj.labRongQi.daoGuanAxisMax = new Vector3(0f, 0f, 0f);
		labObj.labRongQi.daoGuanAxisR = 0f;

		labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-06f;
		// Runs after fMaxV is set, so it sees the final capacity.
		LabRongQi.initGasDX(labObj.chemContainer);

		labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0f, 0.005f, 0f);
		labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0f, 0.005f, 0f);
		labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0f, 0.05f, 0f);

		// All three systems are stopped at start. Their emission and shape modules are kept on
		// labRongQi so they can be driven later without fresh lookups.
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

		// Seeding the timer here makes the first drop wait a full delay after start.
		dropTime = Time.time;
		
		labObj.gmeObj.transform.position = labObj.position0;
		// Resetting to identity before Rotate(eulerAngles0) rebuilds the saved orientation
		// exactly, instead of adding it to whatever rotation the object already had.
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;

		// Runs the drawing and output logic once at the end of Start, in addition to the regular
		// per-frame call.
		Update();
	}

	void QiPaoXiuZhengDG(ParticleSystem ps, LabObjectChem otherLabobj)//修正气泡程度
	{
		// Particles are worked on in the target container's local space. vecCenter is the emitter
		// position in that space, and particles are pushed outward from it.
		Vector3 vecCenter = otherLabobj.gmeObj.transform.InverseTransformPoint(ps.transform.position);
		ParticleSystem.Particle[] myParticles = new ParticleSystem.Particle[ps.particleCount];
		int sizePSP = ps.GetParticles(myParticles);
		float[,] hrStep = otherLabobj.labRongQi.HRStep;
		int lastStep = otherLabobj.labRongQi.HRCount - 1;
		float fF = 0.0025f;
		float deg = otherLabobj.labRongQi.oldTalmeRelDeg * Mathf.Deg2Rad;
		
		for(int i = 0; i < sizePSP; i++)
		{
			Vector3 vecTemp1 = otherLabobj.gmeObj.transform.InverseTransformPoint(myParticles[i].position);//将粒子矢量转换到器皿本地坐标进行计算
			float x = vecTemp1.x;
			float y = vecTemp1.y;
			float z = vecTemp1.z;

			float dx = x - vecCenter.x;
			float dz = z - vecCenter.z;
			float dis = Mathf.Sqrt(dx * dx + dz * dz);//粒子与气孔中心之间距离
			float rad = Math3D.XYToRad(dx, dz);//粒子与气孔中心的夹角
			// Each call moves a particle 0.01 units per second further from the emitter,
			// horizontally, keeping its angle.
			dis += 0.01f * Time.deltaTime;
			x = vecCenter.x + dis * Mathf.Cos(rad);
			z = vecCenter.z + dis * Mathf.Sin(rad);

			bool isOut;
			if(otherLabobj.labRongQi.isDaoZhi == true)
			{
				// When upright (isDaoZhi), a particle is dropped once it falls within fF of the
				// cut plane height. Otherwise the test uses a plane tilted by oldTalmeRelDeg.
				isOut = (y - fF < otherLabobj.labRongQi.cutPlanePosition.y);
			}
			else
			{
				isOut = (x * Mathf.Sin(deg) + y * Mathf.Cos(deg) > -fF + otherLabobj.labRongQi.cutPlanePosition.y * Mathf.Cos(deg) + otherLabobj.labRongQi.cutPlanePosition.x * Mathf.Sin(deg));
			}

			if(isOut == true)
			{
				// The particle is moved far away and given no remaining lifetime, so it vanishes
				// on the next simulation step.
				myParticles[i].position = new Vector3(0f, 1e+30f, 0f);
				myParticles[i].remainingLifetime = 0f;
				continue;
			}

			float r = Mathf.Sqrt(x * x + z * z);
			float radR = Math3D.XYToRad(x, z);
			float maxR;

			bool isEdge;
			float edgeY;
			if(otherLabobj.labRongQi.isDaoZhi == true)
			{
				// At the top edge (upright) or bottom edge (otherwise), the particle is pinned at
				// edgeY, its radius is clamped to row 0's radius minus fF, and its vertical speed
				// is cleared.
				edgeY = hrStep[lastStep, 0] - fF;
				isEdge = (y + fF > hrStep[lastStep, 0]);
			}
			else
			{
				edgeY = hrStep[0, 0] + fF;
				isEdge = (y < edgeY);
			}

			if(isEdge == true)
			{
				maxR = hrStep[0, 1] - fF;

				if(r > maxR)
				{
					x = maxR * Mathf.Cos(radR);
					z = maxR * Mathf.Sin(radR);
				}

				myParticles[i].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(x, edgeY, z));
				myParticles[i].velocity = new Vector3(myParticles[i].velocity.x, 0f, myParticles[i].velocity.z);
				continue;
			}

			for(int k = 0; k < lastStep; k++)
			{
				if((y >= hrStep[k, 0]) && (y < hrStep[k + 1, 0]))
				{
					// Linear interpolation inside the bracketing rows. With rows (0.1, 0.02) and
					// (0.2, 0.03) and y = 0.15, por is 0.5 and maxR is 0.025 - 0.0025 = 0.0225. A
					// y above the last row matches no bracket and keeps its x and z.
					float por = 1f - (hrStep[k + 1, 0] - y) / (hrStep[k + 1, 0] - hrStep[k, 0]);
					maxR = hrStep[k, 1] + por * (hrStep[k + 1, 1] - hrStep[k, 1]) - fF;

					if(r > maxR)
					{
						x = maxR * Mathf.Cos(radR);
						z = maxR * Mathf.Sin(radR);
					}

					break;
				}
			}

			myParticles[i].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(x, y, z));
		}
		
		// Writes back only the sizePSP particles read earlier.
		ps.SetParticles(myParticles, sizePSP);
	}

	void LateUpdate()
	{
		LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);//气泡位置在器皿中定位
		LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);//气泡位置在器皿中定位
		// The last argument is 0 for both QiPao systems and 1 for the ChenDian system.
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);

		LabObjectChem chemComponent2 = LabRongQi.WorldPositionInWitchRongQiInWater(this.transform.position);
		ParticleSystem ps = psQiPaoTypeC1;
		ParticleSystem.EmissionModule em = emQiPaoTypeC1;

		// Outside any container, particles are stopped and cleared. When iEditStation is not 1
		// they are only paused, so they stay visible.
		if(chemComponent2 == null)
		{
			ps.Stop();
			ps.Clear();
			return;
		}

		if(Lab3D.iEditStation != 1)
		{
			ps.Pause();
			return;
		}

		if(chemComponent2.chemContainer.all_yeti_tiji <= 0.1f)
		{
			ps.Stop();
			ps.Clear();
			return;
		}

		// Scales the stored amount up with temperature and down with pressure, each relative to
		// Lab3D's standard values.
		float groundLevel = labObj.floatDates[0]*(chemComponent2.chemContainer.wenduK/Lab3D.standardT)/(chemComponent2.chemContainer.fPa/Lab3D.standardAP);
		float qiPaoTiJi = 0.06544985f;
		float n = groundLevel / qiPaoTiJi;
		int myEmitCount = (int)n;

		// Whole units are emitted and the fraction is kept. At standard conditions with
		// floatDates[0] = 0.2, n is about 3.056, 3 particles are emitted, and about 0.00365
		// remains. The remainder is computed before the cap of 6, so any count above 6 is
		// discarded rather than carried over.
		if(n > 1f)
		{
			labObj.floatDates[0] = labObj.floatDates[0] * (n - myEmitCount) / n;

			if(myEmitCount > 6)
				myEmitCount = 6;

			Math3D.intVar1 += myEmitCount;
			ps.Emit(myEmitCount);
		}

		// A zero rate means only the explicit Emit calls add particles. Play keeps the existing
		// ones simulating.
		em.rate = new ParticleSystem.MinMaxCurve(0f);
		ps.Play();
		QiPaoXiuZhengDG(ps, chemComponent2);
	}

	public void UpdateLinkToPropertys()
	{

	}


	public void UpdateTransFormForLink()
	{

	}

	void Update()
	{
		Vector3 vecTemp;

		// Pins the object to its parent's origin every frame and marks its container unsealed.
		this.transform.localPosition = Vector3.zero;
		labObj.chemContainer.isMiFeng = false;

		labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
		labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
		labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeA);

		if(labObj.fSwitch2 < 0.5f)
		{
			if((labObj.gmeLiuShui != null) && (labObj.gmeLiuShui.activeSelf == true))
			{
				labObj.gmeLiuShui.SetActive(false);
			}

			// The delay shrinks as fSwitch2 grows. At 0.3 it is (0.53 - 0.3) * 5 = 1.15 seconds.
			// At 0.1 or below the method returns before the timer, so dropTime is not refreshed.
			float waitTime = (0.53f - labObj.fSwitch2) * 5f;

			if(labObj.fSwitch2 <= 0.1f)
				return;

			if(Time.time - dropTime <= waitTime)
				return;

			// A drop is spawned only when DealLouDouShuChu returns 1 in mode 0 and a
			// ChemContainerLayer collider lies within 0.5 units below.
			if(labObj.labRongQi.DealLouDouShuChu(labObj, 0f, 0) == 1)
			{
				vecTemp = labObj.gmeObj.transform.position;

				RaycastHit hit;
				Ray ray = new Ray(vecTemp, Vector3.down);
				int layerMask = 1 <<  LayerMask.NameToLayer("ChemContainerLayer");

				if(Physics.Raycast(ray, out hit, 0.5f, layerMask) == true)
				{
					GameObject gmeRoot = Lab3D.GetRootGameObjectFormChild(hit.transform.gameObject, 1);
					LabObjectChem toLabObj = Lab3D.FindLabObjectByGameObject(gmeRoot) as LabObjectChem;
					float yBottom = gmeRoot.transform.TransformPoint(0f, toLabObj.labRongQi.yBottomQD, 0f).y;

					// The source must be above the target's cut plane and within its maxHeightQD
					// of the target's bottom, and this container must hold more than 0.001 liquid.
					if((vecTemp.y > toLabObj.gmeObj.transform.TransformPoint(toLabObj.labRongQi.cutPlanePosition).y)
					   && (vecTemp.y - yBottom < toLabObj.labRongQi.maxHeightQD)
					   && (labObj.chemContainer.all_yeti_tiji > 1f * 0.001f))
					{
						GameObject myPerfab = UnityEngine.Object.Instantiate(
							Resources.Load("pfbShuiDa_boli4B"),
							vecTemp, Quaternion.identity) as GameObject;
						// The drop takes this container's liquid colour at half alpha. It travels
						// from here to the hit point's x and z at the target's cut plane height.
						myPerfab.GetComponent<MeshRenderer>().material.color = new Color(labObj.labRongQi.liquidColor.r, labObj.labRongQi.liquidColor.g, labObj.labRongQi.liquidColor.b, 0.5f);

						_ShuiDi_S t2 = myPerfab.GetComponent<_ShuiDi_S>();
						
						t2.startPosition = vecTemp;
						t2.endPosition = new Vector3(hit.point.x, 
						                             toLabObj.gmeObj.transform.TransformPoint(toLabObj.labRongQi.cutPlanePosition).y, 
						                             hit.point.z);
						t2.from = labObj;
						t2.to = toLabObj;
					}
				}
			}

			// Reset after every attempt that passed the delay, whether or not a drop was spawned.
			dropTime = Time.time;
		}
		else
		{
			// Output speed grows linearly with fSwitch2 and is then doubled: 0.5 gives 1 and 1.0
			// gives (0.5 + 0.5 * 9) * 2 = 10.
			labObj.labRongQi.speedXiShuQD = 0.5f + (labObj.fSwitch2 - 0.5f) * 9f;
			labObj.labRongQi.speedXiShuQD *= 2f;
			labObj.labRongQi.DealLouDouShuChu(labObj, 0f, 1);
		}
	}

}
