/*
 * Runs a lab scene with two test tubes of copper hydroxide. It sets up the camera and scene names,
 * finds its lab objects and fills the reagent bottles. Each frame it then moves a three-stage
 * prompt sequence forward and animates the precipitate particles in each tube. Start must run
 * before Update, because Update and the Check methods use the test tube objects that Start takes
 * from Lab3D.labObjs. Each tube has its own set of fields (the plain set for the first tube, the
 * _2 set for the second), its own Check method and its own particle-correction method. Each
 * correction method reads the indexes, moles per particle and tint that its Check method wrote
 * earlier in the same frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Runtime.CompilerServices;

public class chm_gao_112_S : MonoBehaviour
{
    /// <summary>
    /// Scene objects assigned in the Inspector. Start compares them by reference with each lab
    /// object's gmeObj to find the chemistry wrappers below.
    /// </summary>
    public GameObject gmeShiGuan;
    public GameObject gmeShiGuan2;

    public GameObject gmeLiangTong;
    public GameObject gmeLiangTong2;

    public GameObject gmeShiJiPingAgNO3;

    public GameObject gmeShiJiPingNH4OH;

    public GameObject gmeShiJiPingPuTaoTang;

    public GameObject gmeShiJiPingXiuShui;
    /// <summary>
    /// Filled in Start by casting the matching lab object; stays null if no lab object has the
    /// corresponding GameObject.
    /// </summary>
    LabObjectChem labShiGuan;
    LabObjectChem labShiGuan2;

    LabObjectChem labLiangTong;
    LabObjectChem labLiangTong2;

    LabObjectChem labShiJiPingAgNO3;

    LabObjectChem labShiJiPingNH4OH;
    
    LabObjectChem labShiJiPingPuTaoTang;

    LabObjectChem labShiJiPingXiuShui;

    Material liqMaterial;
    ParticleSystem psChenDian;

    /// <summary>
    /// ShapeModule is a struct that forwards to the live system, so setting psShape.scale later
    /// changes the emitter shape of psChenDian.
    /// </summary>
    ParticleSystem.ShapeModule psShape;

    Material liqMaterial2;
    ParticleSystem psChenDian2;

    ParticleSystem.ShapeModule psShape2;
    /// <summary>
    /// Seconds since Cu2O or CuO first appeared in the first tube; drives the three-second colour
    /// blend in CheckShiGuan.
    /// </summary>
    float timer = 0;
    Color color;

    /// <summary>
    /// Positions of the three copper species in the first tube's yp_mol array, read again every
    /// frame; -1 means the species is absent.
    /// </summary>
    int indexCuOH = -1;
    int indexCu2O = -1;
    int indexCuO = -1;

    /// <summary>
    /// Moles shown by one particle: CheckShiGuan sets it to 1e-8 while isTalmeRel is true and to
    /// 1e-7 otherwise.
    /// </summary>
    float size = 0.0000001f;
    float lastV = 1.0f;
    /// <summary>
    /// Cleared after the first correction pass; nothing in this class sets it back to true.
    /// </summary>
    bool isReDrawPS = true;

    /// <summary>
    /// Last isTalmeRel value seen for the first tube; a change clears all particles so they are
    /// emitted again at the new size.
    /// </summary>
    bool lastState = true;

    /// <summary>
    /// Second-tube copies of the fields above, used only by CheckShiGuan2 and PSXiuZheng2.
    /// </summary>
    float timer_2 = 0;
    Color color_2;

    int indexCuOH_2 = -1;
    int indexCu2O_2 = -1;
    int indexCuO_2 = -1;

    float size_2 = 0.0000001f;
    float lastV_2 = 1.0f;
    bool isReDrawPS_2 = true;

    bool lastState_2 = true;

    /// <summary>
    /// Seconds counted while the first tube is above 100 degrees; it only ever grows, so separate
    /// hot periods add up.
    /// </summary>
    float heatTime = 0;

    float heatTime2 = 0;

    /// <summary>
    /// Makes sure the extra IVa_HCl formula is added to each tube only once.
    /// </summary>
    bool addFCS = false;

    bool addFCS2 = false;

    /// <summary>
    /// Prompt stage: 0 waits for Cu_OH_2 in either tube, 1 waits for Cu2O, and at 2 no further
    /// stage checks run.
    /// </summary>
    int state = 0; 

	
    [MethodImpl(MethodImplOptions.NoInlining)]
	void Awake()
	{
		// Language tables are loaded by the active scene's name in Awake, which Unity runs before
		// Start.
		Scene currentScene = SceneManager.GetActiveScene();
		Lab3D.environmentQiTi = Lab3D.EnvironmentQiTi.KongQi;
		Lab3D.LoadLanguages (currentScene.name);
	}

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start ()
	{
        // Camera preset 1: placed 0.5 units back and slightly above the look-at point, so it looks
        // a little downward.
        Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.13f, -0.5f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0f, 0.11f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
        Lab3D.labScene.initCamrea(GameObject.Find("camera").GetComponent<Camera>(),1);
        Lab3D.environmentQiTi = Lab3D.EnvironmentQiTi.KongQi;
        // currentSceneName is the scene that CXSY reloads.
        Lab3D.currentSceneName = "chm_gao_112_S";
        Lab3D.currentSceneTitleName = "Cu_OH_2转换实验_SelectMenu";
        Lab3D.currentSceneNotesName = "Notes_chm_gao_112_S";
        Lab3D.titleNamePY = "Cu_OH_2转换实验";

        // Each lab object is matched by its GameObject; objects not listed here are left
        // untouched.
        foreach(LabObject lab in Lab3D.labObjs)
		{
			if (lab.gmeObj == gmeShiGuan) {

				// Test tubes keep only menu entry 2 visible and hide every other entry.
				for (int i = 0; i < lab.labMenu.iCount; i++) {
					if (i == 2)
						continue;
					lab.labMenu.iMenuState [i] = (int)EnumMenuState.Hide;
				}

				labShiGuan = lab as LabObjectChem;

                // .material returns an instance per renderer, so changes to it affect only this
                // tube's liquid.
                liqMaterial = Lab3D.GetChildGameObjectByName(this.gmeShiGuan, "liq").GetComponent<MeshRenderer>().material;

                psChenDian = Lab3D.GetChildGameObjectByName(this.gmeShiGuan, "psChenDian").GetComponent<ParticleSystem>();

                psShape = psChenDian.shape;

                labShiGuan.chemContainer.isAutoFanYing = false;

                // Adds the Cu_OH_2_C6H12O6 and Cu_OH_2 formulas from the global table, looked up
                // by name, to the tube's own formula list; automatic reacting is switched off just
                // before this.
                labShiGuan.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("Cu_OH_2_C6H12O6")]);
                labShiGuan.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("Cu_OH_2")]);
            }
			else if (lab.gmeObj == gmeShiGuan2) {

				for (int i = 0; i < lab.labMenu.iCount; i++) {
					if (i == 2)
						continue;
					lab.labMenu.iMenuState [i] = (int)EnumMenuState.Hide;
				}

				labShiGuan2 = lab as LabObjectChem;

				liqMaterial2 = Lab3D.GetChildGameObjectByName(this.gmeShiGuan2, "liq").GetComponent<MeshRenderer>().material;

				psChenDian2 = Lab3D.GetChildGameObjectByName(this.gmeShiGuan2, "psChenDian").GetComponent<ParticleSystem>();

				psShape2 = psChenDian2.shape;

                labShiGuan2.chemContainer.isAutoFanYing = false;

				labShiGuan2.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("Cu_OH_2_C6H12O6")]);
				labShiGuan2.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("Cu_OH_2")]);
			}
			else if (lab.gmeObj == gmeLiangTong) {
				// Measuring cylinders and reagent bottles keep menu entries 0 and 1 and hide the
				// rest.
				for (int i = 2; i < lab.labMenu.iCount; i++) {
					lab.labMenu.iMenuState [i] = (int)EnumMenuState.Hide;
				}
				labLiangTong = lab as LabObjectChem;
			} else if (lab.gmeObj == gmeLiangTong2) {
				for (int i = 2; i < lab.labMenu.iCount; i++) {
					lab.labMenu.iMenuState [i] = (int)EnumMenuState.Hide;
				}
				labLiangTong2 = lab as LabObjectChem;
			}else if (lab.gmeObj == gmeShiJiPingAgNO3) {
				for (int i = 2; i < lab.labMenu.iCount; i++) {
					lab.labMenu.iMenuState [i] = (int)EnumMenuState.Hide;
				}

				labShiJiPingAgNO3 = lab as LabObjectChem;

				// Bottle contents: 5 g of solute in 45 ml of water here, 2.5 g in 47.5 ml for
				// NH4OH and 5 g in 50 ml for glucose.
				labShiJiPingAgNO3.chemContainer.AddYP_By_g ("AgNO3", 5.0f);
				labShiJiPingAgNO3.chemContainer.AddYP_By_ml ("water", 45.0f);

				labShiJiPingAgNO3.labRongQi.speedXiShuQD = 2f;
			} else if (lab.gmeObj == gmeShiJiPingNH4OH) {
				for (int i = 2; i < lab.labMenu.iCount; i++) {
					lab.labMenu.iMenuState [i] = (int)EnumMenuState.Hide;
				}

                labShiJiPingNH4OH = lab as LabObjectChem;

				labShiJiPingNH4OH.chemContainer.AddYP_By_g ("NH4OH", 2.5f);
                labShiJiPingNH4OH.chemContainer.AddYP_By_ml("water", 47.5f);

				labShiJiPingNH4OH.labRongQi.speedXiShuQD = 2f;
			} else if (lab.gmeObj == gmeShiJiPingPuTaoTang) {
				for (int i = 2; i < lab.labMenu.iCount; i++) {
					lab.labMenu.iMenuState [i] = (int)EnumMenuState.Hide;
				}

				labShiJiPingPuTaoTang = lab as LabObjectChem;

				labShiJiPingPuTaoTang.chemContainer.AddYP_By_g ("C6H12O6", 5.0f);
				labShiJiPingPuTaoTang.chemContainer.AddYP_By_ml("water", 50f);
			}else if (lab.gmeObj == gmeShiJiPingXiuShui) {
				// This bottle hides every menu entry and is filled with AddYP instead of the
				// by-gram and by-ml helpers.
				for (int i = 0; i < lab.labMenu.iCount; i++) {
					lab.labMenu.iMenuState [i] = (int)EnumMenuState.Hide;
				}
				labShiJiPingXiuShui = lab as LabObjectChem;
				labShiJiPingXiuShui.chemContainer.AddYP("C6H12O6", 0.1f);
				labShiJiPingXiuShui.chemContainer.AddYP("water", 2f);
			}
		}
		// The first prompt asks the user to add CuSO4 solution.
		_MessageTiShi_S._instance.ShowMessage("操作提示", "·添加CuSO4溶液");

        Lab3D.mouseState = MouseState.None;
    }

    // Update is called once per frame
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
	{
		// Stage 0 moves on once either tube holds a positive amount of Cu_OH_2. The index is
		// checked first because an absent species has index -1.
		if (state == 0) {
			int index = labShiGuan.chemContainer.GetYPIndex ("Cu_OH_2");
			int index2 = labShiGuan2.chemContainer.GetYPIndex ("Cu_OH_2");
			if ((index != -1 && labShiGuan.chemContainer.yp_mol [index] > 0) ||
				(index2 != -1 && labShiGuan2.chemContainer.yp_mol [index2] > 0)) {
				state = 1;
				_MessageTiShi_S._instance.ShowMessage("步骤提示", "·进行下一步操作");
			}
		}
		else if (state == 1) {
			// Stage 1 moves on when either tube holds any Cu2O; CuO does not count.
			int index = labShiGuan.chemContainer.GetYPIndex ("Cu2O");
			int index2 = labShiGuan2.chemContainer.GetYPIndex ("Cu2O");
			if ((index != -1 && labShiGuan.chemContainer.yp_mol [index] > 0) ||
				(index2 != -1 && labShiGuan2.chemContainer.yp_mol [index2] > 0)) {
				state = 2;
				_MessageTiShi_S._instance.ShowMessage("实验提示", "·实验完成");
			}
		}
		// The particle checks run every frame, whatever the stage.
		CheckShiGuan();
		CheckShiGuan2();
	}



    [MethodImpl(MethodImplOptions.NoInlining)]
    void CheckShiGuan()
	{
		// Indexes are read again each frame because species can appear as reactions run;
		// PSXiuZheng reads these fields afterwards.
		indexCuOH = labShiGuan.chemContainer.GetYPIndex ("Cu_OH_2");
		indexCu2O = labShiGuan.chemContainer.GetYPIndex ("Cu2O");
		indexCuO = labShiGuan.chemContainer.GetYPIndex ("CuO");

		// Without Cu_OH_2 in the container no particles are updated, even if Cu2O or CuO is
		// present.
		if (indexCuOH != -1) {

            // An empty tube clears its particles and returns early, which also skips the heating
            // timer below for that frame.
            if (labShiGuan.labRongQi.liquidV <= 0) {
                psChenDian.Clear ();
                return;
            }

            // The base precipitate colour is blue; tinted particles are recoloured in PSXiuZheng.
            psChenDian.startColor = new Color (0f, 0.49411765f, 1f); 

			// When isTalmeRel changes, the existing particles are thrown away so none keep the old
			// size or spread.
			if (lastState != labShiGuan.labRongQi.isTalmeRel) {
				lastState = labShiGuan.labRongQi.isTalmeRel;
				psChenDian.Clear ();
			}

			// When isTalmeRel is true, particles are 0.0005 in size at 1e-8 mol each and spread
			// over 0.12 minus the particle size in z. When it is false, particles are 0.002 in
			// size at ten times more moles each and spread over twice the emitter's local height.
			if (lastState) {//恢复
				psChenDian.startSize = 0.0005f;
				size = 0.00000001f;
				psShape.scale = new Vector3 (0.015f, 0.015f, 0.12f - psChenDian.startSize);
			} else {//反应
				psChenDian.startSize = 0.002f;
				size = 0.0000001f;
				psShape.scale = new Vector3 (0.015f, 0.015f, psChenDian.transform.localPosition.y * 2);
			}

			// Particle cap from moles: for example, 1e-5 mol of Cu_OH_2 at 1e-7 mol per particle
			// gives roughly 100 particles.
			int maxCount = (int)(labShiGuan.chemContainer.yp_mol [indexCuOH] / size);

            // Each mole of Cu2O (or CuO) counts double, so adding 2e-6 mol of Cu2O to the example
            // raises the cap to about 140. Cu2O is checked first, so when both are present CuO is
            // ignored.
            if (indexCu2O != -1 && labShiGuan.chemContainer.yp_mol [indexCu2O] > 0)
            {
                maxCount = (int)(labShiGuan.chemContainer.yp_mol [indexCuOH] / size + labShiGuan.chemContainer.yp_mol [indexCu2O] / size * 2);
                timer += Time.deltaTime;
                // Color.Lerp clamps its factor, so the tint moves from blue to red-brown over
                // three seconds and then stays. The CuO branch blends to black the same way. timer
                // is never reset in this class.
                color = Color.Lerp (new Color (0f, 0.49411765f, 1f), new Color (153f / 255f, 20f / 255, 0f / 255f), timer / 3);
            }
            else if (indexCuO != -1 && labShiGuan.chemContainer.yp_mol[indexCuO] > 0)
            {
                maxCount = (int)(labShiGuan.chemContainer.yp_mol [indexCuOH] / size + labShiGuan.chemContainer.yp_mol [indexCuO] / size * 2);
                timer += Time.deltaTime;
                color = Color.Lerp (new Color (0f, 0.49411765f, 1f), new Color (0f, 0f, 0f), timer / 3);
            }

            // The cap is applied again every frame, so it follows the changing mole amounts.
            psChenDian.maxParticles = maxCount;
            psChenDian.Play ();
            // The emitter sits at half the height of the liquid surface's cut plane; the shape
            // scale used when isTalmeRel is false depends on this.
            psChenDian.transform.localPosition = new Vector3 (psChenDian.transform.localPosition.x, labShiGuan.labRongQi.cutPlanePosition.y * 0.5f, psChenDian.transform.localPosition.z);

            // Runs after positioning so the correction uses this frame's emitter offset. iType 1
            // turns on the lifetime pinning and the psLeftTime reset.
            PSXiuZheng (psChenDian, labShiGuan, psChenDian.transform.localPosition, 1);
        }

		// Once the tube has been above 100 degrees for more than 10 seconds in total, IVa_HCl is
		// added to its formulas.
		if (labShiGuan.chemContainer.wendu > 100f) {
			heatTime += Time.deltaTime;
			if (heatTime > 10 && !addFCS) {
				labShiGuan.chemContainer.fcs.Add (ChemCommon.all_fcs [ChemCommon.NameToIndexALLFCS ("IVa_HCl")]);
				addFCS = true;
			}
		}
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    void CheckShiGuan2()
	{
		// Same as CheckShiGuan, but for the second tube, using the _2 fields and PSXiuZheng2.
		indexCuOH_2 = labShiGuan2.chemContainer.GetYPIndex ("Cu_OH_2");
		indexCu2O_2 = labShiGuan2.chemContainer.GetYPIndex ("Cu2O");
		indexCuO_2 = labShiGuan2.chemContainer.GetYPIndex ("CuO");

		if (indexCuOH_2 != -1) {

            if (labShiGuan2.labRongQi.liquidV <= 0) {
                psChenDian2.Clear ();
                return;
            }

            psChenDian2.startColor = new Color (0f, 0.49411765f, 1f); 

			if (lastState_2 != labShiGuan2.labRongQi.isTalmeRel) {
				lastState_2 = labShiGuan2.labRongQi.isTalmeRel;
				psChenDian2.Clear ();
			}

			if (lastState_2) {//恢复
				psChenDian2.startSize = 0.0005f;
				size_2 = 0.00000001f;
				psShape2.scale = new Vector3 (0.015f, 0.015f, 0.12f - psChenDian2.startSize);
			} else {//反应
				psChenDian2.startSize = 0.002f;
				size_2 = 0.0000001f;
				psShape2.scale = new Vector3 (0.015f, 0.015f, psChenDian2.transform.localPosition.y * 2);
			}

			int maxCount = (int)(labShiGuan2.chemContainer.yp_mol [indexCuOH_2] / size_2);

			if (indexCu2O_2 != -1 && labShiGuan2.chemContainer.yp_mol [indexCu2O_2] > 0)
            {
                maxCount = (int)(labShiGuan2.chemContainer.yp_mol [indexCuOH_2] / size_2 + labShiGuan2.chemContainer.yp_mol [indexCu2O_2] / size_2 * 2);
                timer_2 += Time.deltaTime;
                color_2 = Color.Lerp (new Color (0f, 0.49411765f, 1f), new Color (153f / 255f, 20f / 255, 0f / 255f), timer_2 / 3);
            }
            else if (indexCuO_2 != -1 && labShiGuan2.chemContainer.yp_mol[indexCuO_2] > 0)
            {
                maxCount = (int)(labShiGuan2.chemContainer.yp_mol [indexCuOH_2] / size_2 + labShiGuan2.chemContainer.yp_mol [indexCuO_2] / size_2 * 2);
                timer_2 += Time.deltaTime;
                color_2 = Color.Lerp (new Color (0f, 0.49411765f, 1f), new Color (0f, 0f, 0f), timer_2 / 3);
            }

            psChenDian2.maxParticles = maxCount;
            psChenDian2.Play ();
            psChenDian2.transform.localPosition = new Vector3 (psChenDian2.transform.localPosition.x, labShiGuan2.labRongQi.cutPlanePosition.y * 0.5f, psChenDian2.transform.localPosition.z);

            PSXiuZheng2 (psChenDian2, labShiGuan2, psChenDian2.transform.localPosition, 1);
        }

		if (labShiGuan2.chemContainer.wendu > 100f) {
			heatTime2 += Time.deltaTime;
			if (heatTime2 > 10 && !addFCS2) {
				labShiGuan2.chemContainer.fcs.Add (ChemCommon.all_fcs [ChemCommon.NameToIndexALLFCS ("IVa_HCl")]);
				addFCS2 = true;
			}
		}
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CXSY()
	{
        // Restarts the experiment: clears links and sets Lab3D state back to its starting values
        // before reloading the scene named in Start.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void PSXiuZheng (ParticleSystem ps, LabObjectChem labObj,Vector3 localPosition, int iType)
	{
		if (ps == null)
			return;

		// The buffer is sized to the current particle count; GetParticles returns how many it
		// filled, and only those are processed and written back.
		ParticleSystem.Particle[] p = new ParticleSystem.Particle[ps.particleCount];
		int count = ps.GetParticles(p);

		float forcedeg = 0;
		// Tilt angle in radians: the forced angle if one is set, otherwise oldTalmeRelDeg.
		if (labObj.labRongQi.isForceDeg)
			forcedeg = labObj.labRongQi.forceDeg * Mathf.Deg2Rad;
		else
			forcedeg = labObj.labRongQi.oldTalmeRelDeg * Mathf.Deg2Rad;

		float cutPlane;
		float currentSize;
		float currentMaxSize;
		float currentRadius;
		float currentRadPosition;
		float currentX;
		float currentZ;
		float distanceSqr;
		for (int i = 0; i < count; i++) {

			// The emitter's local z axis is treated as the container's height. Particle z plus the
			// emitter's local y therefore gives height in container space, and x gets the
			// emitter's x the same way.
			currentZ = p[i].position.z + localPosition.y;
			currentX = p[i].position.x + localPosition.x;
			currentSize = p[i].GetCurrentSize(ps);

			// Particles taller than the liquid shrink by 20% each frame until they fit.
			if (currentSize > labObj.labRongQi.liquidHeight)
				p[i].startSize *= 0.8f;

			// For iType 1, particles with between 0.8 and 1.2 seconds of life left are set back to
			// 1 second. This keeps them inside that window every frame, so they stay alive.
			if (iType == 1 && p[i].remainingLifetime <= 1.2f && p[i].remainingLifetime > 0.8f)
				p[i].remainingLifetime = 1f;

			//沉淀
			if (indexCu2O != -1 && labObj.chemContainer.yp_mol[indexCu2O] > 0) {
				// The first 2 × (Cu2O mol / size) particles take the blended tint and the rest
				// stay blue, matching the doubled share added to the cap in CheckShiGuan. This
				// reads the first tube's index, size and color fields.
				if (i < (int)(labObj.chemContainer.yp_mol[indexCu2O] / size * 2))
					p[i].startColor = color;
				else
					p[i].startColor = new Color (0f, 0.49411765f, 1f);
			} else if (indexCuO != -1 && labObj.chemContainer.yp_mol[indexCuO] > 0) {
				if (i < (int)(labObj.chemContainer.yp_mol[indexCuO] / size * 2))
					p[i].startColor = color;
				else
					p[i].startColor = new Color (0f, 0.49411765f, 1f);
			}

			// cutPlane is the liquid-surface point projected onto the tilted up direction (sin,
			// cos) in the plane of x and height.
			cutPlane = labObj.labRongQi.cutPlanePosition.y * Mathf.Cos(forcedeg) + labObj.labRongQi.cutPlanePosition.x * Mathf.Sin(forcedeg);

			// If the particle's top edge lies above the surface along that direction, it is pushed
			// back along the direction by the overshoot v2. For example, with no tilt, a surface
			// at 0.05 and a particle top at 0.06, v2 is 0.01 and the particle moves down by 0.01.
			if (currentX * Mathf.Sin(forcedeg) + currentZ * Mathf.Cos(forcedeg) + currentSize / 2 > cutPlane)
			{
				var v2 = currentX * Mathf.Sin(forcedeg) + currentZ * Mathf.Cos(forcedeg) + currentSize / 2 - cutPlane;

				currentZ = currentZ - v2 * Mathf.Cos(forcedeg);
				currentX = currentX - v2 * Mathf.Sin(forcedeg);

				p[i].position = new Vector3(currentX - localPosition.x, p[i].position.y, currentZ - localPosition.y);
			}

			// A particle whose bottom lies below the first HRStep height is lifted to rest on it.
			if (currentZ - currentSize / 2f < labObj.labRongQi.HRStep[0, 0])
			{
				currentZ = labObj.labRongQi.HRStep[0, 0] + currentSize / 2f;
				p[i].position = new Vector3(p[i].position.x, p[i].position.y, currentZ - localPosition.y);
			}

			// Radial distance and angle are measured in the x–y plane around the container axis.
			distanceSqr = currentX * currentX + p[i].position.y * p[i].position.y;
			currentRadPosition = Math3D.XYToRad(currentX, p[i].position.y);

			//曲面矫正
			for (int HRIndex = 0; HRIndex < labObj.labRongQi.HRCount - 1; HRIndex++)
			{
				// HRStep rows are (height, radius) pairs in rising height. The pair of rows around
				// the particle height is found; particles above the last row get no radial
				// correction.
				if (currentZ >= labObj.labRongQi.HRStep[HRIndex, 0] && currentZ < labObj.labRongQi.HRStep[HRIndex + 1, 0])
				{
					// Linear interpolation: with rows (0, 0.01) and (0.02, 0.014) and a height of
					// 0.01, the factor is 1 - 0.01/0.02 = 0.5 and the radius is 0.012.
					currentMaxSize = labObj.labRongQi.HRStep[HRIndex, 1] + //当前高度的半径
						(1f - (labObj.labRongQi.HRStep[HRIndex + 1, 0] - currentZ) / (labObj.labRongQi.HRStep[HRIndex + 1, 0] - labObj.labRongQi.HRStep[HRIndex, 0])) *
						(labObj.labRongQi.HRStep[HRIndex + 1, 1] - labObj.labRongQi.HRStep[HRIndex, 1]);

					// A particle nearly as wide as the container at that height is cut to 20% of
					// the radius. This changes startSize, so it shows from later frames; this
					// frame still uses the old size.
					if (currentSize > currentMaxSize * 0.95f)
					{
						p[i].startSize = currentMaxSize * 0.2f;
					}

					// The allowed distance from the centre is the radius minus the particle size.
					// A particle beyond it is moved to that distance at the same angle, with x
					// converted back to emitter space.
					currentRadius = currentMaxSize - currentSize;

					if (distanceSqr > currentRadius * currentRadius)
					{
						p[i].position = new Vector3(currentRadius * Mathf.Cos(currentRadPosition) - localPosition.x, currentRadius * Mathf.Sin(currentRadPosition), p[i].position.z);
					}

					break;
				}
			}
		}

		// The changed particles are written back only after every correction is done.
		ps.SetParticles (p, count);

		// psLeftTime is set to 0.78 for iTypes 1 and 2; both Check methods pass 1.
		if (iType == 1 || iType == 2)
			labObj.chemContainer.psLeftTime = 0.78f;

		if (isReDrawPS)
			isReDrawPS = false;
	}

	//增加沉淀粒子
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void PSXiuZheng2 (ParticleSystem ps, LabObjectChem labObj,Vector3 localPosition, int iType)
	{
		if (ps == null)
			return;

		// Same steps as PSXiuZheng, but it reads the second tube's indexes, size_2 and color_2,
		// and clears isReDrawPS_2.
		ParticleSystem.Particle[] p = new ParticleSystem.Particle[ps.particleCount];
		int count = ps.GetParticles(p);

		float forcedeg = 0;
		if (labObj.labRongQi.isForceDeg)
			forcedeg = labObj.labRongQi.forceDeg * Mathf.Deg2Rad;
		else
			forcedeg = labObj.labRongQi.oldTalmeRelDeg * Mathf.Deg2Rad;

		float cutPlane;
		float currentSize;
		float currentMaxSize;
		float currentRadius;
		float currentRadPosition;
		float currentX;
		float currentZ;
		float distanceSqr;
		for (int i = 0; i < count; i++) {

			currentZ = p[i].position.z + localPosition.y;
			currentX = p[i].position.x + localPosition.x;
			currentSize = p[i].GetCurrentSize(ps);

			if (currentSize > labObj.labRongQi.liquidHeight)
				p[i].startSize *= 0.8f;

			if (iType == 1 && p[i].remainingLifetime <= 1.2f && p[i].remainingLifetime > 0.8f)
				p[i].remainingLifetime = 1f;

			//沉淀
			if (indexCu2O_2 != -1 && labObj.chemContainer.yp_mol[indexCu2O_2] > 0) {
				if (i < (int)(labObj.chemContainer.yp_mol[indexCu2O_2] / size_2 * 2))
					p[i].startColor = color_2;
				else
					p[i].startColor = new Color (0f, 0.49411765f, 1f);
			} else if (indexCuO_2 != -1 && labObj.chemContainer.yp_mol[indexCuO_2] > 0) {
				if (i < (int)(labObj.chemContainer.yp_mol[indexCuO_2] / size_2 * 2))
					p[i].startColor = color_2;
				else
					p[i].startColor = new Color (0f, 0.49411765f, 1f);
			}

			cutPlane = labObj.labRongQi.cutPlanePosition.y * Mathf.Cos(forcedeg) + labObj.labRongQi.cutPlanePosition.x * Mathf.Sin(forcedeg);

			if (currentX * Mathf.Sin(forcedeg) + currentZ * Mathf.Cos(forcedeg) + currentSize / 2 > cutPlane)
			{
				var v2 = currentX * Mathf.Sin(forcedeg) + currentZ * Mathf.Cos(forcedeg) + currentSize / 2 - cutPlane;

				currentZ = currentZ - v2 * Mathf.Cos(forcedeg);
				currentX = currentX - v2 * Mathf.Sin(forcedeg);

				p[i].position = new Vector3(currentX - localPosition.x, p[i].position.y, currentZ - localPosition.y);
			}

			if (currentZ - currentSize / 2f < labObj.labRongQi.HRStep[0, 0])
			{
				currentZ = labObj.labRongQi.HRStep[0, 0] + currentSize / 2f;
				p[i].position = new Vector3(p[i].position.x, p[i].position.y, currentZ - localPosition.y);
			}

			distanceSqr = currentX * currentX + p[i].position.y * p[i].position.y;
			currentRadPosition = Math3D.XYToRad(currentX, p[i].position.y);

			//曲面矫正
			for (int HRIndex = 0; HRIndex < labObj.labRongQi.HRCount - 1; HRIndex++)
			{
				if (currentZ >= labObj.labRongQi.HRStep[HRIndex, 0] && currentZ < labObj.labRongQi.HRStep[HRIndex + 1, 0])
				{
					currentMaxSize = labObj.labRongQi.HRStep[HRIndex, 1] + //当前高度的半径
						(1f - (labObj.labRongQi.HRStep[HRIndex + 1, 0] - currentZ) / (labObj.labRongQi.HRStep[HRIndex + 1, 0] - labObj.labRongQi.HRStep[HRIndex, 0])) *
						(labObj.labRongQi.HRStep[HRIndex + 1, 1] - labObj.labRongQi.HRStep[HRIndex, 1]);

					if (currentSize > currentMaxSize * 0.95f)
					{
						p[i].startSize = currentMaxSize * 0.2f;
					}

					currentRadius = currentMaxSize - currentSize;

					if (distanceSqr > currentRadius * currentRadius)
					{
						p[i].position = new Vector3(currentRadius * Mathf.Cos(currentRadPosition) - localPosition.x, currentRadius * Mathf.Sin(currentRadPosition), p[i].position.z);
					}

					break;
				}
			}
		}

		ps.SetParticles (p, count);

		if (iType == 1 || iType == 2)
			labObj.chemContainer.psLeftTime = 0.78f;

		if (isReDrawPS_2)
			isReDrawPS_2 = false;
    }

}
