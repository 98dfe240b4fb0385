/*
 * Simulates a match in the 3D chemistry lab: it registers itself with Lab3D as a chemistry object
 * and loads its container with 0.020 mol of "H2S" as fuel. It lights when it is moved out of the
 * box area around gmeHuoChaiHe. While lit, each Update uses the flame position to light
 * containers, lamps and candles, and OnTriggerStay uses it to light splints. The flame goes out if
 * the match moves too fast, runs short of oxygen, sits in liquid or burns its fuel down. Once
 * enough smoke particles exist, the match deletes itself. Every frame ends by syncing the link
 * records shared through Lab3D.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class chm_gao_052_HuoChai_S : MonoBehaviour {
	/// <summary>
	/// Its first child's material is tinted red in Awake and black whenever the flame goes out. It
	/// is shown only once lit, and its local x follows the remaining fuel.
	/// </summary>
	public GameObject gmeHuoXin;
	/// <summary>
	/// Its x scale is set to the fraction of the 0.020 mol of fuel that remains.
	/// </summary>
	public GameObject gmeBodyCube;
	/// <summary>
	/// Particle flame whose world position is the reference point for the overlap, raycast and
	/// trigger distance checks.
	/// </summary>
	public GameObject gmeFire;
	/// <summary>
	/// Read every frame while the match is unlit to test whether the match has left the box area.
	/// </summary>
	public GameObject gmeHuoChaiHe;

	/// <summary>
	/// Found in Start by the "yan" prefix. Once it is playing with more than 15 particles, the
	/// whole match is deleted.
	/// </summary>
	private GameObject gmeSmoke;
	/// <summary>
	/// Optional child, left null when no "huochaitou" child exists. Its material turns from grey to
	/// black on lighting.
	/// </summary>
	private GameObject gmeHuoChaiTou;
	
	private GameObject gmeObjMain;
	private GameObject gmeIn;
	/// <summary>
	/// Entry registered in Lab3D.labObjs. Its chemContainer holds the fuel and the heating state.
	/// </summary>
	private LabObjectChem labObj;
	private LabObject TheLabobj;

	/// <summary>
	/// The values this class sets are 0 (unlit, waiting to leave the box), 2 (lit) and -1 (gone
	/// out).
	/// </summary>
	public int iDianRanState = 0;


	/// <summary>
	/// Kept across frames, so a frame without a previous position sample reuses the last value.
	/// </summary>
	private float distance;
	/// <summary>
	/// Zero means no time sample has been taken yet.
	/// </summary>
	float OldTime;
	/// <summary>
	/// Zero means no position sample has been taken yet.
	/// </summary>
	Vector3 OldPos;
	//火焰
	GameObject gmeFireH2S;

	/// <summary>
	/// Child "FireH2D" of a container that the flame touches; it is activated when the gas check
	/// passes.
	/// </summary>
	GameObject gmeFireH2D;

	public GameObject gmeShiGuanYanChun;

	/// <summary>
	/// Localized text shown when the flame reaches a container surface whose gas volume exceeds its
	/// H2O(L) volume.
	/// </summary>
	private string strHint;
	
	/// <summary>
	/// Registers the object with default limits before any Start runs, so other scripts can find it
	/// by GameObject.
	/// </summary>
	void Awake(){
		gmeObjMain = this.gameObject;
		
		labObj = new LabObjectChem ();
		
		//物体名称
		labObj.name = gmeObjMain.name;
		
		//预制物体名称
		labObj.prefabName = "chm_gao_052_HuoChai";
		
		//负责渲染物体
		labObj.gmeObj = gmeObjMain;
		
		// 物体实验器材类型
		labObj.type = "LabObjectChem";
		
		// 初始位置
		labObj.position0 = this.transform.position;
		
		// 初始角度
		labObj.eulerAngles0 = this.transform.eulerAngles;
		
		// The movement box is inset 0.03 from the desktop on both x sides and reaches 3 above the
		// desktop top.
		labObj.scale0 = this.transform.localScale;
		
		//物体可以随便移动
		labObj.isFreeObject = true;
		
		labObj.isRigidbody = false;
		
		//没有重力
		labObj.isUseGravity = false;
		
		//可以投射物体的阴影
		labObj.isCastShadows = true;
		
		//不会动力学
		labObj.isKinematic = false;
		
		//父容器名称
		labObj.parentName = "";
		
		//限制碰撞物体的位置范围
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.03f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z);
		
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.03f, Lab3D.labScene.desktopMax.y + 3f, Lab3D.labScene.desktopMax.z);
		
		//限制滚轮一次只能运动小范围
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		// Rotation is fixed on every axis, while position may move only within the min/max
		// interval.
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_FIXED;
		
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        // This is the unlit limit. Lighting or dragging a lit match sets the x value to 0 so the
        // match can tilt.
        labObj.limitMinEulerAngles = new Vector3(-48.7264f, 0, -136.6489f);

		//添加TC
		Lab3D.AddTCBoxA(labObj, "LabObjectChem");

        // The colour works out to (1, 0.153, 0.094, 1). Reading .material creates a per-renderer
        // copy, which OnDestroy destroys.
        gmeHuoXin.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_BaseColor",  new Color(255.0f / 255.0f, 39.0f / 255.0f, 24.0f / 255.0f, 255.0f / 255.0f));
        // The world position of this child is the probe used to find which container the match is
        // in.
        gmeIn = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "in");

        // Adding the entry here lets lookups by name or GameObject, including DeleteLabObject,
        // find this match.
        Lab3D.labObjs.Add(labObj);

        // Stops any sound playing on wake, so the ignition sound is started only by Update.
        if (this.gameObject.GetComponent<AudioSource>().isPlaying)
        {
            this.gameObject.GetComponent<AudioSource>().Stop();
        }
	}

	void Start(){
		
		// Throws if the key is missing from the language dictionary.
		strHint = Lab3D.languagesDic["page14_huo_02"];

        // The counter keeps names unique, for example HuoChai_7 followed by HuoChai_8. The entry's
        // name is copied again below, because name lookups match against it.
        gmeObjMain.name = "HuoChai_" + Lab3D.ObjNameNO++;

		TheLabobj = new LabObject();

		//负责渲染物体
		labObj.gmeObj = gmeObjMain;

		//物体名称
		labObj.name = gmeObjMain.name;

        //刚体
        if (labObj.isRigidbody == true)
        {
            // Awake sets isRigidbody to false, so these lines run only if something changes it
            // first.
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity; 

            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

		//初始化位置
		Lab3D.FixPosition(labObj);
		
		//初始化速度
		Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();

		//绑定变量值
        UpdateLinkToPropertys();

        // The container is sealed with a maximum volume of 1.0 and is not heated until the match
        // is lit.
        labObj.chemContainer.isMiFeng = true;

		labObj.chemContainer.fMaxV = 1.0f;

		labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;

        labObj.chemContainer.ClearYP();

		// 0.020 is the full fuel amount. Update divides by it to scale the body and the wick.
		labObj.chemContainer.AddYP("H2S",0.020f);
		
		labObj.chemContainer.iType [labObj.chemContainer.GetYPIndex ("H2S")] = 1;

        // The wick stays hidden until Update lights the match.
        gmeHuoXin.SetActive(false);

		gmeSmoke = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "yan");

		// If this lookup fails, gmeHuoChaiTou stays null and the later head changes are skipped.
		if (Lab3D.GetChildGameObjectStartsWith(this.gameObject, "huochaitou") != null)
		{
			gmeHuoChaiTou = Lab3D.GetChildGameObjectStartsWith(this.gameObject,"huochaitou");

			gmeHuoChaiTou.SetActive (true);

			{
				// The unlit head is grey. Update switches it to black, scale 0.5 and x -0.07166
				// once lit.
				Material tempMaterial = gmeHuoChaiTou.GetComponent<MeshRenderer> ().material;

				tempMaterial.color = new Color (150 / 255f, 150 / 255f, 150f / 255f, 1f);
				tempMaterial.SetFloat ("_Smoothness",0.5f);
				tempMaterial.SetFloat ("_Metallic",0.15f);
			}

			gmeHuoChaiTou.transform.localScale = new Vector3(0.7269323f, 0.7269323f, 0.7269323f);
			gmeHuoChaiTou.transform.localPosition = new Vector3(-0.07018001f, 0, 0);
		}

		// The smoke and the flame both start stopped and hidden, and the state goes back to unlit.
		gmeSmoke.SetActive(false);

		gmeSmoke.GetComponent<ParticleSystem>().Stop();

		gmeFire.GetComponent<ParticleSystem>().Stop();

		gmeFire.SetActive(false);

		iDianRanState = 0;
    }
	
	// Update is called once per frame
	void Update () {

		Collider[] cols;
		LabObjectChem otherLabObject;
		GameObject otherGameObject;

		int l;

		// Contact with containers is checked only while the flame is visible and emitting.
		if (gmeFire.activeInHierarchy && gmeFire.GetComponent<ParticleSystem>().isPlaying) {

			// Only colliders within 0.01 of the flame are considered.
			cols = Physics.OverlapSphere (gmeFire.transform.position, 1e-2f);
			
			otherLabObject = null;

			for (l = 0; l < cols.Length; l++) {
				
				if (cols[l].name == "___YeMian" ) {
					
					otherGameObject = Lab3D.GetRootGameObjectFormChild(cols [l].gameObject, 1);
					
					otherLabObject = Lab3D.FindLabObjectByGameObject(otherGameObject) as LabObjectChem;

					// An open vessel needs H2O(L) and no linkedBys. The "___Jiuding_YeMian" branch
					// below requires at least one linkedBy instead.
					if (otherLabObject != null && otherLabObject.chemContainer.GetYPIndex("H2O(L)") != -1 && otherLabObject.linkedBys.Count == 0) {

						gmeFireH2S = Lab3D.GetChildGameObjectByName(otherGameObject, "FireH2S");

						if (gmeFireH2S != null) {
							// For example, a gas volume of 0.05 with an H2O(L) volume of 0.05
							// gives 0, so the fire object is activated. Any excess above 1e-5
							// shows the hint instead.
							if (otherLabObject.chemContainer.all_qiti_tiji - otherLabObject.chemContainer.yp_tiji[otherLabObject.chemContainer.GetYPIndex("H2O(L)")] > 1e-5) {
								WaringMessage._instance.ShowWarningMesssage(strHint,1,3);
							} else {
								gmeFireH2S.SetActive(true);
							}
						}
					}
				}
				else if (cols[l].name == "___Jiuding_YeMian" ) {
					
					otherGameObject = Lab3D.GetRootGameObjectFormChild(cols [l].gameObject, 1);
					
					otherLabObject = Lab3D.FindLabObjectByGameObject(otherGameObject) as LabObjectChem;

					if (otherLabObject != null && otherLabObject.chemContainer.GetYPIndex("H2O(L)") != -1 && otherLabObject.linkedBys.Count > 0) {

						gmeFireH2D = Lab3D.GetChildGameObjectByName(otherGameObject, "FireH2D");

						if (gmeFireH2D != null) {
							if (otherLabObject.chemContainer.all_qiti_tiji - otherLabObject.chemContainer.yp_tiji[otherLabObject.chemContainer.GetYPIndex("H2O(L)")] > 1e-5) {
								WaringMessage._instance.ShowWarningMesssage(strHint,1,3);
							} else {
								gmeFireH2D.SetActive(true);
							}
						}
					}
				}
			}
		}

		//烟雾
		if (gmeSmoke.activeSelf) {
			// Deleting destroys this GameObject immediately, so the return stops the rest of
			// Update from touching destroyed objects.
			if (gmeSmoke.GetComponent<ParticleSystem>().isPlaying) {
				if (gmeSmoke.GetComponent<ParticleSystem>().particleCount > 15) {
					DeleteLabObject(gmeObjMain.name);
					return;
				}
			} else {
				// Smoke that is active but idle is started here. The count check above runs on
				// later frames.
				gmeSmoke.GetComponent<ParticleSystem>().Play();
			}
		}

		//离开火柴盒时点燃
		if (iDianRanState == 0) {
			// The box spans ±0.041 in x and 0 to 0.0222 above the box in y. With the box at x =
			// 1.0, a match at x = 1.05 lights.
			if (this.gameObject.transform.position.x > gmeHuoChaiHe.transform.position.x + 0.041f
			    || this.gameObject.transform.position.x < gmeHuoChaiHe.transform.position.x - 0.041f
			    || this.gameObject.transform.position.y > gmeHuoChaiHe.transform.position.y + 0.0222f
			    || this.gameObject.transform.position.y < gmeHuoChaiHe.transform.position.y) {

				// The state leaves 0 only here and is never set back to 0 after Start.
				iDianRanState = 2;

				if (this.gameObject.GetComponent<AudioSource>().isPlaying == false)
					this.gameObject.GetComponent<AudioSource>().Play();

				gmeFire.SetActive(true);
			}
		}

		// 状态为已点燃
		if (iDianRanState == 2) {

			// Detaching ensures that the fuel and oxygen block further down, which needs a null
			// parent, runs for a lit match.
			this.gameObject.transform.parent = null;

			labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;

			gmeHuoXin.SetActive(true);

			if (gmeFire.GetComponent<ParticleSystem>().isPlaying == false)
				gmeFire.GetComponent<ParticleSystem>().Play();

			if (gmeHuoChaiTou != null) {
				Material tempMaterial = gmeHuoChaiTou.GetComponent<MeshRenderer> ().material;

				tempMaterial.color = new Color (0f, 0f, 0f, 1f);
				tempMaterial.SetFloat ("_FirstOutlineWidth", 0f);
				tempMaterial.SetFloat ("_Metallic", 5f);

				gmeHuoChaiTou.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
				gmeHuoChaiTou.transform.localPosition = new Vector3(-0.07166f, 0, 0);
			}
		}

		if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT) {

			// While a lit match is being dragged, it may tilt to x = 0 and the flame is turned to
			// match.
			if (this.gameObject.layer == LayerMask.NameToLayer("GuiLayer") && Lab3D.mouseState == MouseState.MouseDown) {

				labObj.limitMinEulerAngles = new Vector3 (0.0f, 0.0f, -136.6489f);

				gmeFire.transform.localEulerAngles = new Vector3(312, 90, 270);
			}

			//向下查找可点燃的物体
			RaycastHit hit;

			// Looks straight down from the flame for the first collider it hits.
			if (Physics.Raycast(new Ray(gmeFire.transform.position, Vector3.down), out hit)) {

				GameObject hitGameObject = hit.transform.gameObject;

				// An unregistered hit gets a fresh LabObject so the linkedBys check below has
				// something to read. For a registered entry, the lines that follow overwrite its
				// gmeObj and name.
				LabObject hitLabObj = Lab3D.FindLabObjectByGameObject(hitGameObject) ?? new LabObject();

				hitLabObj.gmeObj = hitGameObject;

				hitLabObj.name = hitGameObject.name;

				// Lamp names are matched by an 11-character prefix with total lengths of 12 to 14.
				// The linkedBys check runs on the hit object's registered entry.
				if (hitGameObject.name.Length > 11 && hitGameObject.name.Length <= 14) {

					//点燃酒精灯
					if (hitGameObject.name.Substring(0, 11) == "JiuJingDeng" && hitLabObj.linkedBys.Count != 1) {

						// The lamp lights only when its "huoyan" child lies within 0.01 of the
						// match flame.
						GameObject gmeDengHuo = Lab3D.GetChildGameObjectStartsWith(hitGameObject, "huoyan");

						if (Vector3.Distance(gmeFire.transform.position, gmeDengHuo.transform.position) < 0.01f) {

							hitGameObject.GetComponent<_JiuJingDeng_S>().iDianRanState = 2;

							gmeDengHuo.SetActive(true);

							if (gmeDengHuo.GetComponent<ParticleSystem>().isPlaying == false)
								gmeDengHuo.GetComponent<ParticleSystem>().Play();
						}
					}
				}
				else if (hitGameObject.name.StartsWith("chm_chu_039_LaZhu") && Lab3D.currentSceneName == "chm_chu_039") {

					//点燃蜡烛
					GameObject gmeLaZhuHuo = Lab3D.GetChildGameObjectStartsWith(hitGameObject, "fire");

					// Candles are handled only in the chm_chu_039 scene, using the same 0.01
					// reach.
					if (Vector3.Distance(gmeFire.transform.position, gmeLaZhuHuo.transform.position) < 0.01f) {

						hitGameObject.GetComponent<chm_chu_039_LaZhu_S>().iDianRanState = 2;

						gmeLaZhuHuo.SetActive(true);

						if (gmeLaZhuHuo.GetComponent<ParticleSystem>().isPlaying == false)
							gmeLaZhuHuo.GetComponent<ParticleSystem>().Play();
					}
				}
			}

			//移动过快时熄灭
			Vector3 currentPosition = this.transform.position;

			// On the first hot frame, distance and deltaTime are both 0. The quotient is then NaN,
			// which fails the speed test below.
			if (OldPos != Vector3.zero) {
				distance = Vector3.Distance(currentPosition, OldPos);
			}

			OldPos = currentPosition;

			float currentTime = Time.time;

			float deltaTime = 0f;

			if (OldTime != 0f) {
				deltaTime = currentTime - OldTime;
			}

			OldTime = currentTime;

			// The speed limit is 5 units per second. For example, moving 0.2 in 0.02 s gives 10,
			// which puts the flame out.
			if (distance / deltaTime > 5f) {

				gmeFire.GetComponent<ParticleSystem>().Stop();

				gmeSmoke.SetActive(true);

				// These steps run only on the frame the smoke starts. Afterwards it is playing, so
				// they are skipped.
				if (gmeSmoke.GetComponent<ParticleSystem>().isPlaying == false) {

					iDianRanState = -1;

					labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;

					gmeHuoXin.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_BaseColor", new Color(0f, 0f, 0f, 1f));

					gmeSmoke.GetComponent<ParticleSystem>().Play();
				}
			}
		}

		// Every lit match passes this test, because the lit state detaches the match each frame.
		if (this.gameObject.transform.parent == null) {

			float fH2S = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("H2S")];

			// With 0.010 mol left, the body x scale is 0.5 and the wick x is -0.03441. The flame
			// then sits 0.002 further along -x.
			gmeBodyCube.transform.localScale = new Vector3 (1f * fH2S / 0.020f, 1, 1);

			gmeHuoXin.transform.localPosition = new Vector3 (-0.068820f * (fH2S / 0.020f), 0, 0);

			gmeFire.transform.localPosition = gmeHuoXin.transform.localPosition - new Vector3(0.002f, 0, 0);

			//物体所在容器内的参数
			LabObjectChem parentLabObj = null;

			string oldParentName = labObj.parentName;

			float fHeight = 0f;

			// A positive fHeight is treated as being outside the container's liquid. Zero or below
			// counts as being inside it.
			parentLabObj = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gmeIn.transform.position, out fHeight);

			if (parentLabObj != null) {

				labObj.parentName = parentLabObj.name;

				labObj.chemContainer.parentLabObj = parentLabObj;

				if (fHeight > 0f) {
					labObj.chemContainer.isInParentLiquid = false;
				} else {
					labObj.chemContainer.isInParentLiquid = true;
				}
			} else {

				labObj.parentName = "";

				labObj.chemContainer.parentLabObj = null;

				labObj.chemContainer.isInParentLiquid = false;

				parentLabObj = null;
			}

			// Changing containers marks the automatic reaction for recalculation.
			if (oldParentName != labObj.parentName) {
				labObj.chemContainer.isAutoFanYingNeedUpdate = true;
			}

			//氧气所占比例
			float fO2 = 0f;

			if (parentLabObj != null) {

				float fO2Mol = 0f;

				int iO2 = parentLabObj.chemContainer.GetYPIndex("O2");

				if (iO2 != -1) {
					fO2Mol = parentLabObj.chemContainer.yp_mol[iO2];
				}

				// Guards against near-zero gas. For example, 0.02 mol O2 in 0.1 mol of gas gives
				// 0.2.
				if (parentLabObj.chemContainer.all_qiti_mol < 1e-10) {
					fO2 = 0f;
				} else {
					fO2 = fO2Mol / parentLabObj.chemContainer.all_qiti_mol;
				}
			} else {

				// In open air, a hot match burns 0.001 mol per second down to 0.0002, so a full
				// match lasts about 19.8 s.
				fO2 = 0.21f;

				if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT) {

					int iH2S = labObj.chemContainer.GetYPIndex("H2S");

					if (labObj.chemContainer.yp_mol[iH2S] > 0.0002f) {
						labObj.chemContainer.yp_mol[iH2S] -= 0.001f * Time.deltaTime;
					}
				}
			}

			//是否在水槽的水中
			for (l = 0; l < Lab3D.labObjs.Count; l++) {

				// Only the first lab object whose name starts with "ShuiCao" is checked. The wick
				// is tested against a box in that object's local space.
				if (Lab3D.labObjs[l].name.StartsWith("ShuiCao")) {

					Vector3 localPosition = Lab3D.labObjs[l].gmeObj.transform.InverseTransformPoint(gmeHuoXin.transform.position);

					if (localPosition.y > 0.005f && localPosition.y < 0.056f
					    && localPosition.x > -0.092f && localPosition.x < 0.092f
					    && localPosition.z > -0.063f && localPosition.z < 0.063f) {
						labObj.chemContainer.isInParentLiquid = true;
					} else {
						// Outside the box, the rule falls back to the same container rule used
						// earlier.
						labObj.chemContainer.isInParentLiquid = parentLabObj != null && !(fHeight > 0f);
					}

					break;
				}
			}

			// Being in liquid zeroes the oxygen, so a hot match goes out in the branch below.
			if (labObj.chemContainer.isInParentLiquid) {

				fO2 = 0f;

				if (parentLabObj == null || gmeFire.GetComponent<ParticleSystem>().isPlaying) {

					gmeFire.GetComponent<ParticleSystem>().Stop();

					gmeHuoXin.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_BaseColor", new Color(0f, 0f, 0f, 1f));
				}
			}

			// 0.30 O2 gives a startSize of 0.0345. Open air at 0.21 gives 0.03. A hot match at
			// 0.15 or less goes out.
			if (fO2 > 0.22) {

				labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;

				gmeFire.GetComponent<ParticleSystem>().startSize = 0.05f * (fO2 - 0.21f) + 0.03f;
			}
			else if (fO2 > 0.15) {

				gmeFire.GetComponent<ParticleSystem>().startSize = 0.030f;
			}
			else if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT) {

				//缺氧熄灭
				gmeSmoke.SetActive(true);

				labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;

				gmeHuoXin.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_BaseColor", new Color(0f, 0f, 0f, 1f));

				gmeFire.GetComponent<ParticleSystem>().Stop();

				if (gmeSmoke.GetComponent<ParticleSystem>().isPlaying == false)
					gmeSmoke.GetComponent<ParticleSystem>().Play();

				iDianRanState = -1;

				// The return skips the link updates for this frame.
				return;
			}

			//火柴烧完
			if (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("H2S")] <= 0.0002f) {

				labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("H2S")] = 0.0002f;

				if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT) {

					labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;

					gmeSmoke.SetActive(true);

					if (gmeFire.GetComponent<ParticleSystem>().isPlaying)
						gmeFire.GetComponent<ParticleSystem>().startSize = 0f;

					if (gmeSmoke.GetComponent<ParticleSystem>().isPlaying == false)
						gmeSmoke.GetComponent<ParticleSystem>().Play();
				}

				gmeHuoXin.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_BaseColor", new Color(0f, 0f, 0f, 1f));
			}
		}

        // Link records are refreshed, links are applied, and the position and velocity are
        // clamped. The records are then refreshed again so linked objects read the final position.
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
	/// Destroys the material copies made by the .material reads in Awake and Start.
	/// </summary>
	void OnDestroy ()
	{
        GameObject.DestroyImmediate(gmeHuoXin.transform.GetChild(0).GetComponent<MeshRenderer>().material);


        GameObject.DestroyImmediate (gmeHuoChaiTou.GetComponent<MeshRenderer> ().material);

	}
	
	public void UpdateLinkByPropertys ()
	{
	}
	
	public void UpdateLinkToPropertys ()
	{
		// Every link record receives this frame's world position.
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys) {

			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}
	
	//更新容器的联动状态
	public void UpdateTransFormForLink ()
	{
		// Links are not applied while the match is being dragged.
		if (gmeObjMain.layer == LayerMask.NameToLayer("GuiLayer") && Lab3D.mouseState == MouseState.MouseDown) {
			
			return;
		}
		
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos) {
			
			// An "H2S-Transform" link makes the body kinematic and holds it at a fixed offset from
			// the link source.
			if(linkedTo.linkType == "H2S-Transform" ){

				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;

				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;

				continue;
			}

			// Other links apply only in the GuiLayer or when exactly one link exists.
			if (labObj.gmeObj.layer != LayerMask.NameToLayer("GuiLayer") && labObj.linkedTos.Count != 1) {

				continue;
			}

			if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null) {

				continue;
			}

			GameObject DestGmeObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;

			// A match with its wick showing may tilt to x = 0. Otherwise the unlit limit is
			// restored.
			if (gmeHuoXin.activeSelf) {

				labObj.limitMinEulerAngles = new Vector3(0.0f, 0.0f, -136.6489f);

				gmeFire.transform.localEulerAngles = new Vector3(312, 90, 270);
			} else {

				labObj.limitMinEulerAngles = new Vector3(-48.7264f, 0.0f, -136.6489f);
			}

			// Only the z coordinate is snapped to the linked object.
			labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, DestGmeObj.transform.position.z);
		}
	}
	
	//这里是删除LabObject名字为labObjName的LabObject对象。
	//注意，如果传入的是容器，那他和容器里的液体一起删除。
	public void DeleteLabObject (string labObjName)
	{
		int i;

		// Children named by parentName are deleted recursively. Each one leaves labObjs, so i
		// steps back to recheck that slot.
		for (i=0; i<Lab3D.labObjs.Count; i++) {
			
			if(Lab3D.labObjs[i].parentName == labObjName){
				
				DeleteLabObject(Lab3D.labObjs[i].name);
				
				i--;
			}
		}
		
		LabObject labObj = Lab3D.FindLabObjectByName (labObjName);
		
		if (labObj.ToString () == "LabObjectChem") {
			
			Destroy(((LabObjectChem)labObj).gmeLiuShui);
		}

		Lab3D.RemoveLinkTos(labObj, true);
		
		// The "bangZi_bottom" child is detached so that destroying the object leaves it in the
		// scene.
		GameObject bangZiGameObj = Lab3D.GetChildGameObjectByName (labObj.gmeObj, "bangZi_bottom");
		
		if (bangZiGameObj != null) {
			
			bangZiGameObj.transform.SetParent (null);
		}
		
		// The transform-control entry is removed before the GameObject is destroyed, while the
		// lookup can still find it.
		Lab3D.tranCtrls.Remove (Lab3D.FindTCByGameObject (labObj.gmeObj));
		
		GameObject.DestroyImmediate (labObj.gmeObj);
		
		Lab3D.labObjs.Remove (labObj);
		
		// After removal, the player control and every remaining object's links are refreshed.
		Lab3D.UpdatePlayerAndPlayerControl ();
		
		foreach (LabObject tempLabObj in Lab3D.labObjs) {
			
			Lab3D.UpdateLinkTos(tempLabObj);
		}
	}
	
	//当碰撞体接触目标对象时
	void OnTriggerStay (Collider other)
	{
        // A splint lights when its flame is within 0.003 in x and 0 to 0.02338 above this flame,
        // and this flame is playing.
        GameObject go = Lab3D.GetRootGameObjectFormChild(other.gameObject, 1);

		//点燃木条
		if (go.transform.name.Length > 6 && go.transform.name.Substring(0, 6) == "MuTiao" && gmeFire.GetComponent<ParticleSystem>().isPlaying)
		{
			MuTiao_S muTiao = go.transform.GetComponent<MuTiao_S>();

			if (muTiao != null
			    && Mathf.Abs(gmeFire.transform.position.x - muTiao.gmeFire.transform.position.x) < 3e-3f
			    && muTiao.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.02338f
			    && muTiao.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0f)
			{
				muTiao.iDianRanState = 1;

				muTiao.labObj.isDianRaning = true;

				muTiao.gmeHuoChai.transform.localPosition = muTiao.gmeBottom.localPosition;
			}

			// Each of these scenes uses its own splint component, but the same distance window.
			if (Lab3D.currentSceneName == "chm_chu_030")
			{
				_mutiao_019_S muTiao019 = go.transform.GetComponent<_mutiao_019_S>();

				if (muTiao019 != null
				    && Mathf.Abs(gmeFire.transform.position.x - muTiao019.gmeFire.transform.position.x) < 3e-3f
				    && muTiao019.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.02338f
				    && muTiao019.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0f)
				{
					muTiao019.iDianRanState = 1;

					muTiao019.labObj.isDianRaning = true;

					muTiao019.gmeHuoChai.transform.localPosition = new Vector3(0.02520001f, -0.205f, 0);
				}
			}
			else if (Lab3D.currentSceneName == "chm_chu_037")
			{
				chm_chu_MuTiao chuMuTiao = go.transform.GetComponent<chm_chu_MuTiao>();

				if (chuMuTiao != null
				    && Mathf.Abs(gmeFire.transform.position.x - chuMuTiao.gmeFire.transform.position.x) < 3e-3f
				    && chuMuTiao.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.02338f
				    && chuMuTiao.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0f)
				{
					chuMuTiao.iDianRanState = 1;

					chuMuTiao.labObj.isDianRaning = true;

					chuMuTiao.gmeHuoChai.transform.position = go.transform.position + new Vector3(-0.03f, -0.19719360f, 0);
				}
			}
			else if (Lab3D.currentSceneName == "chm_chu_049")
			{
				mutiaoJCH2 muTiaoJCH2 = go.transform.GetComponent<mutiaoJCH2>();

				if (muTiaoJCH2 != null
				    && Mathf.Abs(gmeFire.transform.position.x - muTiaoJCH2.gmeFire.transform.position.x) < 3e-3f
				    && muTiaoJCH2.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.02338f
				    && muTiaoJCH2.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0f)
				{
					muTiaoJCH2.iDianRanState = 1;

					muTiaoJCH2.labObj.isDianRaning = true;

					muTiaoJCH2.gmeHuoChai.transform.position = go.transform.position + new Vector3(-0.03f, -0.19719360f, 0);
				}
			}
			else if (Lab3D.currentSceneName == "chm_chu_041")
			{
				MuTiao029_S muTiao029 = go.transform.GetComponent<MuTiao029_S>();

				if (muTiao029 != null
				    && Mathf.Abs(gmeFire.transform.position.x - muTiao029.gmeFire.transform.position.x) < 3e-3f
				    && muTiao029.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.02338f
				    && muTiao029.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0f)
				{
					muTiao029.iDianRanState = 1;

					muTiao029.labObj.isDianRaning = true;

					muTiao029.gmeHuoChai.transform.position = go.transform.position + new Vector3(-0.03f, -0.19719360f, 0);
				}
			}
		}

		// In chm_chu_040, objects prefixed "dianR" use a wider x window of 0.0088 and a height
		// window of 0.006.
		if (go.transform.name.Length >= 5 && go.transform.name.Substring(0, 5) == "dianR"
		    && gmeFire.GetComponent<ParticleSystem>().isPlaying
		    && Lab3D.currentSceneName == "chm_chu_040")
		{
			chm_chu_QinQi qinQi = go.transform.GetComponent<chm_chu_QinQi>();

			if (qinQi != null
			    && Mathf.Abs(gmeFire.transform.position.x - qinQi.gmeFire.transform.position.x) < 8.811909e-3f
			    && qinQi.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.00598728f
			    && qinQi.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0f)
			{
				qinQi.iDianRanState = 1;

				qinQi.labObj.isDianRaning = true;

				qinQi.gmeHuoChai.transform.position = go.transform.position + new Vector3(0.07f, 0.045f, 0);
			}
		}
	}
}
