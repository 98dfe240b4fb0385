/*
 * Runs one chemistry lab scene: it fills the lab containers, then uses a step counter and a
 * heating timer to track the contents of the gmeZhengFaMin container. Update runs the per-frame
 * checks, finds ingredient indices in that container and moves the step counter through its
 * states, showing the localized tip for each step. LateUpdate tints that container's liquid
 * material and keeps its particle system inside the liquid. Only LateUpdate advances heartTimer,
 * and the state machine in Update reads it. The buttons call CXSY to reload the scene and PlayJiYa
 * to start the final animation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class chm_gao_072_S : MonoBehaviour {

    public GameObject gmeShiJiPing;
    public GameObject gmeShiJiPing2;
    public GameObject gmeShiJiPing3;
    public GameObject gmeShiJiPing4;
    public GameObject gmeZhengFaMin;
    public GameObject gmeShaoBei;
    public GameObject gmeShaoBei2;
    public GameObject gmeShaBu;
    public GameObject gmeShuiCao;

    private LabObjectChem labShiJiPing;
    private LabObjectChem labShiJiPing2;
    private LabObjectChem labShiJiPing3;
    private LabObjectChem labShiJiPing4;
    private LabObjectChem labZhengFaMin;
    private LabObjectChem labShaoBei;
    private LabObjectChem labShaoBei2;
    private LabObjectChem labShaBu;
    private GameObject gmeBoLiBangJiaoBan;
    public GameObject gmeBoLiBang;
    private LabObjectChem labBoLiBang;

    private int state = 0;
    /// <summary>
    /// Each index_* field holds -1 until GetYPIndex finds that ingredient in the gmeZhengFaMin
    /// container. Update looks it up again every frame until then, and later code treats any value
    /// other than -1 as "present".
    /// </summary>
    private int index_NaOH = -1;
    private int index_ZWY = -1;
    private int index_YC = -1;
    private int index_NaCl = -1;
    private int index_ZZFZYT = -1;
    private bool recordColor = false;

    private Material liquid_ZFM;
    private CanBeFired_S canBeFired_S;
    private float heartTimer = 0;
    private float coldTimer = 0;
    private Color startColor,endColor;

    private ParticleSystem psFeiZao;
    private ParticleSystem.MainModule mainPS;

    private int index_ZZFZYT_2 = -1;
    public GameObject buttonJiYa, gmeJiYaAnima;
    private Animator animatorJiYa;
    public GameObject buttonCXSY;


    private string strStep2, strBuZhou2;
    private string strStep3, strBuZhou3;
    private string strStep4, strBuZhou4;
	private string strJiYa;

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void Awake()
	{
		Lab3D.environmentQiTi = "1013";
		//初始化场景
		Scene currentScene = SceneManager.GetActiveScene ();
		//记录语言表
		Lab3D.LoadLanguages (currentScene.name);
		// The animator is cached here because PlayJiYa only flips its enabled flag.
		animatorJiYa = gmeJiYaAnima.GetComponent<Animator>();
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void Start()
	{
		//初始化镜头信息(实验名)
		Lab3D.labScene.initCameraPosition1 = new Vector3 (0f,0.13f,-0.65f);
		Lab3D.labScene.initLookAtPosition1 = new Vector3 (0f,0.11f,0f);
		Lab3D.labScene.initfieldOfView1 = 60f;
		Lab3D.labScene.backGroundColor1 = new Color (80f/255f,80f/255f,80f/255f,1f);
		Lab3D.labScene.initCamrea (GameObject.Find ("HybridCamera").GetComponent<Camera> (), 1);
		Lab3D.currentSceneName = "chm_gao_072";
		Lab3D.currentSceneTitleName = "ChmGao072_T";
		Lab3D.currentSceneNotesName = "h072_notes";
		Lab3D.titleNamePY = "3-9-7-4-0";
        //初始化容器信息
        foreach (LabObject c in Lab3D.labObjs) {
			if (c.gmeObj == this.gmeShiJiPing) {
				labShiJiPing = c as LabObjectChem;
				labShiJiPing.chemContainer.AddYP_By_ml ("o_nsal", 50);
				labShiJiPing.labRongQi.speedXiShuQD = 1;
			} else if (c.gmeObj == this.gmeShiJiPing2) {
				labShiJiPing2 = c as LabObjectChem;
				labShiJiPing2.chemContainer.AddYP_By_ml ("a_nhal", 50);
				labShiJiPing2.labRongQi.speedXiShuQD = 1;
			} else if (c.gmeObj == this.gmeShiJiPing3) {
				labShiJiPing3 = c as LabObjectChem;
				labShiJiPing3.chemContainer.AddYP_By_g ("s_naoh", 15f);
				labShiJiPing3.chemContainer.AddYP_By_ml ("o_h2o", 35);
				labShiJiPing3.labRongQi.speedXiShuQD = 1;
			} else if (c.gmeObj == this.gmeShiJiPing4) {
				labShiJiPing4 = c as LabObjectChem;
				labShiJiPing4.chemContainer.AddYP_By_g ("s_nacl", 12.72f);
				labShiJiPing4.chemContainer.AddYP_By_ml ("o_h2o", 40);
				labShiJiPing4.labRongQi.speedXiShuQD = 2;
			} else if (c.gmeObj == this.gmeZhengFaMin) {
				labZhengFaMin = c as LabObjectChem;
				canBeFired_S = gmeZhengFaMin.GetComponentInChildren<CanBeFired_S> ();
				gmeBoLiBangJiaoBan = Lab3D.GetChildGameObjectByName(gmeZhengFaMin, "chm_gao_072/gaoerchengshilimuchuliyanshi1/jikongJB");
				psFeiZao = Lab3D.GetChildGameObjectByName (gmeZhengFaMin, "zhengfaming/huaxuezhengshui/yAd50gju4975B4C4hA4F_MeshEvAr4GnAt7rnaAAlmtorandonhlWlteaStunt31/weiZaoPS").GetComponent<ParticleSystem> ();
				mainPS = psFeiZao.main;
				liquid_ZFM = Lab3D.GetChildGameObjectByName (gmeZhengFaMin, "zhengfaming/huaxuezhengshui/yAd50gju4975B4C4hA4F_MeshEvAr4GnAt7rnaAAlmtorandonhlWlteaStunt31").GetComponent<MeshRenderer> ().material;
			} else if (c.gmeObj == this.gmeShaoBei) {
				labShaoBei = c as LabObjectChem;
				labShaoBei.chemContainer.AddYP_By_ml ("o_h2o", 40);
				labShaoBei.labRongQi.speedXiShuQD = 2;
			} else if (c.gmeObj == this.gmeShaoBei2) {
				labShaoBei2 = c as LabObjectChem;
				labShaoBei2.isMenuEnable = false;
			} else if (c.gmeObj == this.gmeShaBu) {
				labShaBu = c as LabObjectChem;
				labShaBu.isMenuEnable = false;
			}
			else if (c.gmeObj == this.gmeBoLiBang) {
				labBoLiBang = c as LabObjectChem;
                labBoLiBang.isMenuEnable = false;
			}
		}

		// startColor keeps its default value until the first tint pass. Its alpha of 0 is what the
		// check in LateUpdate uses to notice this.
		Lab3D.mouseState = MouseState.None;

		buttonCXSY.GetComponentInChildren<Text> ().text = Lab3D.languagesDic ["msg_btn_opAgain"];
		_MessageTiShi_S._instance.ShowMessage (Lab3D.languagesDic ["msg_tips_h072_1"], Lab3D.languagesDic ["msg_tips_title"]);

		strBuZhou2 = Lab3D.languagesDic ["msg_tijing"];
		strBuZhou3 = Lab3D.languagesDic ["msg_buzhou"];
		strBuZhou4 = Lab3D.languagesDic ["msg_buzhou"];
		strStep2 = Lab3D.languagesDic ["msg_tips_h072_2Copy"];
		strStep3 = Lab3D.languagesDic ["msg_tips_h072_3"];
		strStep4 = Lab3D.languagesDic ["msg_tips_h072_3"];
		buttonJiYa.GetComponentInChildren<Text> ().text = Lab3D.languagesDic ["msg_btn_chujishijian"];
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void LateUpdate()
	{
		// Tinting starts only after the ingredients from gmeShiJiPing, gmeShiJiPing2 and
		// gmeShiJiPing3 have all been poured into gmeZhengFaMin.
		if (index_NaOH != -1 && index_YC != -1 && index_ZWY != -1) {
			// Heating phase: there is no s_nacl yet and less than 10 units of water is left.
			if (index_NaCl == -1 && labZhengFaMin.chemContainer.yp_tiji [labZhengFaMin.chemContainer.GetYPIndex ("o_h2o")] < 10f) {
				// heartTimer only grows while the contents are above 20 degrees and the stirring
				// object is shown. It drives both the colour lerp and the step states in Update.
				if (labZhengFaMin.chemContainer.wendu > 20 && gmeBoLiBangJiaoBan.activeSelf) {
					heartTimer += Time.deltaTime;
				}
				if (startColor.a <= 0) {
					startColor = liquid_ZFM.color;
				}
				// The colour moves over 15 seconds of heating. For example, heartTimer = 7.5 gives
				// t = 0.5, halfway to the target. Color.Lerp clamps t, so the colour stays at the
				// target after 15 seconds.
				liquid_ZFM.color = Color.Lerp (startColor, new Color (210f / 255f, 178f / 255f, 43f / 255f, 180f / 255f), heartTimer / 15f);
				endColor = liquid_ZFM.color;
			} else if (mainPS.maxParticles > 0) {
				// This branch also runs while water is at 10 or more. Only alpha changes, from
				// 180/255 toward 50/255 as the live particle count fills maxParticles. For
				// example, 500 of 1000 particles gives an alpha of about 115/255.
				liquid_ZFM.color = Color.Lerp(new Color (liquid_ZFM.color.r, liquid_ZFM.color.g, liquid_ZFM.color.b,180f / 255f), new Color (liquid_ZFM.color.r, liquid_ZFM.color.g, liquid_ZFM.color.b, 50f / 255f),(float)psFeiZao.particleCount / mainPS.maxParticles);
			}
		}

		if (!psFeiZao.isPlaying) {
			return;
		}
		// The particles are corrected first, then the emitter is moved to the liquid surface
		// height. Both use the container's current cut plane.
		PSXiuZheng (psFeiZao, labZhengFaMin, psFeiZao.gameObject.transform.localPosition);
		psFeiZao.transform.localPosition = new Vector3 (0, labZhengFaMin.labRongQi.cutPlanePosition.y,0);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void Update()
	{
		// The temperature is capped just above boiling, at 101, every frame before any check reads
		// it.
		if (labZhengFaMin.chemContainer.wendu > 101f) {
			labZhengFaMin.chemContainer.wendu = 101;
		}
		CheckZFMPos ();
		CheckShaoBei ();
		CheckJiaoBan (labBoLiBang);

		if (index_NaOH == -1) {
			index_NaOH = labZhengFaMin.chemContainer.GetYPIndex ("s_naoh");
		}
		if (index_YC == -1) {
			index_YC = labZhengFaMin.chemContainer.GetYPIndex ("a_nhal");
		}
		if (index_ZWY == -1) {
			index_ZWY = labZhengFaMin.chemContainer.GetYPIndex ("o_nsal");
		}
		if (index_NaCl == -1) {
			index_NaCl = labZhengFaMin.chemContainer.GetYPIndex ("s_nacl");
		}
		if (index_ZZFZYT == -1) {
			index_ZZFZYT = labZhengFaMin.chemContainer.GetYPIndex ("s_a__adf__2_");
		}

		// Before s_nacl arrives, the liquid colour is recorded once. After it arrives, emission
		// starts only when all of these hold: more than 20 of liquid, fewer particles than the
		// target of mol × 1e5 (0.002 mol gives 200), stirring shown, and the system not already
		// playing.
		if (index_NaOH != -1 && index_YC != -1 && index_ZWY != -1) {
			if (index_NaCl == -1) {
				if (!recordColor) {
					recordColor = true;
					startColor = liquid_ZFM.color;
				}
			} else if (index_ZZFZYT != -1 && labZhengFaMin.labRongQi.liquidV > 20f
				&& psFeiZao.particleCount < (int)(labZhengFaMin.chemContainer.yp_mol [index_ZZFZYT] * 1e5f)
				&& gmeBoLiBangJiaoBan.activeSelf && !psFeiZao.isPlaying) {
				startColor = liquid_ZFM.color;
				psFeiZao.Play ();
			}
		}

		// This warning repeats every frame in state 1 until stirring resumes or heating reaches 15
		// seconds.
		if (state == 1 && heartTimer < 15f && !gmeBoLiBangJiaoBan.activeSelf) {
			WaringMessage._instance.ShowWarningMesssage ("msg_tips_ssGaowen",0,3);
		}

		// The button appears only once gmeZhengFaMin holds no solid or liquid and gmeShaBu has
		// received solid.
		if (state == 3 && labZhengFaMin.labRongQi.solidV <= 0 && labZhengFaMin.labRongQi.liquidV <= 0 && labShaBu.labRongQi.solidV > 0) {
			buttonJiYa.SetActive (true);
		}

		// The steps advance one way only: 0→1 after 5 seconds of heating, 1→2 after 15 seconds,
		// and 2→3 once s_nacl is present and the particle count reaches its target.
		if (state == 0) {
			if (heartTimer >= 5) {
				_MessageTiShi_S._instance.ShowMessage (strStep2, strBuZhou2);
				state = 1;
			}
		} else if (state == 1) {
			if (heartTimer >= 15f) {
				_MessageTiShi_S._instance.ShowMessage (strStep3, strBuZhou3);
				state = 2;
			}
		} else if (state == 2) {
			if (index_NaCl != -1 && psFeiZao.particleCount >= (int)(labZhengFaMin.chemContainer.yp_mol [index_ZZFZYT] * 1e5f)) {
				_MessageTiShi_S._instance.ShowMessage (strStep4, strBuZhou4);
				state = 3;
			}
		}
	}
    //返回实验
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void CXSY(){
		// Linked objects and the Lab3D state are reset before the scene loads, so the reload
		// starts from Start's setup.
		Lab3D.RemoveAllLinkeds ();
		Lab3D.Init1 ();
		SceneManager.LoadScene (Lab3D.currentSceneName);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void CheckZFMPos(){
		// Only the horizontal offset uses Abs. Any height below the gmeShuiCao object plus 0.03
		// passes, so the vertical check is one-sided.
		if (Mathf.Abs (gmeZhengFaMin.transform.position.x - gmeShuiCao.transform.position.x) < 0.025f && gmeZhengFaMin.transform.position.y - gmeShuiCao.transform.position.y < 0.03f) {
			canBeFired_S.ColdSpeed = 10;
		} else {
			canBeFired_S.ColdSpeed = 1;
		}

	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void PSXiuZheng(ParticleSystem ps, LabObjectChem labObj,Vector3 localPosition){
		if (ps == null) {
			return;
		}
		// The particle cap follows the current amount of that ingredient, using the same mol × 1e5
		// scale that Update uses.
		mainPS.maxParticles = (int)(labZhengFaMin.chemContainer.yp_mol [index_ZZFZYT] * 1e5f);
		ParticleSystem.Particle[] pindexy = new ParticleSystem.Particle[ps.particleCount];
		int numParticlesAlive = ps.GetParticles (pindexy);
		float radian = 0,h1 = 0,x1 = 0,y1 = 0,heightStep = 0,width = 0,height = 0;
		float distanceSqr = 0, angle = 0;
		// The tilt angle comes from a forced angle if one is set, and otherwise from the
		// container's last tilt. It is used to measure against the slanted surface.
		if (labObj.labRongQi.isForceDeg) {
			radian = labObj.labRongQi.forceDeg * Mathf.Deg2Rad;
		} else {
			radian = labObj.labRongQi.oldTalmeRelDeg * Mathf.Deg2Rad;
		}
		for (int index = 0; index < numParticlesAlive; index++) {
			// In container space, particle z is treated as vertical and x as horizontal. The
			// emitter's local position is added in here and taken off again whenever a position is
			// written back.
			height = pindexy [index].position.z + localPosition.y;
			x1 = pindexy [index].position.x + localPosition.x;
			width = pindexy [index].GetCurrentSize (ps);
			if (width > labObj.labRongQi.liquidHeight) {
				pindexy [index].startSize *= 0.8f;
			}
			if (index > mainPS.maxParticles) {
				pindexy [index].remainingLifetime = 0;
			}
			// When frames are shorter than 0.2 s, a particle whose lifetime falls into this window
			// is reset to 1 every frame, so it stays alive until it is trimmed by index.
			if (pindexy [index].remainingLifetime <= 1.2f && pindexy [index].remainingLifetime > 0.8f) {
				pindexy [index].remainingLifetime = 1f;
			}
			// This tests whether the particle's top edge, measured along the tilted surface
			// normal, is above the cut plane. With no tilt, y1 = height + width/2 − cutPlane.y,
			// and the particle is pulled down so its top lies on the surface.
			if (x1 * Mathf.Sin (radian) + height * Mathf.Cos (radian) + width / 2 > labObj.labRongQi.cutPlanePosition.y * Mathf.Cos (radian) + labObj.labRongQi.cutPlanePosition.x * Mathf.Sin (radian)) {
				y1 = x1 * Mathf.Sin (radian) + height * Mathf.Cos (radian) + width / 2 - (labObj.labRongQi.cutPlanePosition.y * Mathf.Cos (radian) + labObj.labRongQi.cutPlanePosition.x * Mathf.Sin (radian));
				height -= y1 * Mathf.Cos (radian);
				x1 -= y1 * Mathf.Sin (radian);
				pindexy [index].position = new Vector3 (x1 - localPosition.x, pindexy[index].position.y, height - localPosition.y);
			}
			// The first HRStep row's height is used as the floor. Particles are lifted so their
			// bottom edge rests on it.
			if (height - width / 2 < labObj.labRongQi.HRStep [0, 0]) {
				height = labObj.labRongQi.HRStep [0, 0] + width / 2;
				pindexy [index].position = new Vector3 (pindexy[index].position.x, pindexy[index].position.y,height- localPosition.y);
			}
			distanceSqr = x1 * x1 + pindexy [index].position.y * pindexy [index].position.y;
			angle = Math3D.XYToRad (x1, pindexy [index].position.y);
			//寻找台阶
			for (int j = 0; j < labObj.labRongQi.HRCount-1; j++) {
				if (height >= labObj.labRongQi.HRStep[j,0] && height < labObj.labRongQi.HRStep [j + 1,0]) {
					heightStep = labObj.labRongQi.HRStep [j,1] + (1 - (labObj.labRongQi.HRStep [j + 1,0] - height) / (labObj.labRongQi.HRStep [j + 1,0] - labObj.labRongQi.HRStep [j, 0])) * (labObj.labRongQi.HRStep [j + 1,1] - labObj.labRongQi.HRStep [j,1]);
					if (width > heightStep * 0.95f) {
						pindexy [index].startSize = heightStep * 0.2f;
					}
					h1 = heightStep - width;
					// A particle that lies further from the axis than the limit minus its own size
					// is placed back on that circle at the same angle.
					if (distanceSqr > h1 * h1) {
						pindexy [index].position = new Vector3 (h1 * Mathf.Cos (angle) - localPosition.x, h1 * Mathf.Sin (angle), pindexy [index].position.z);
					}
					break;
				}
			}
		}
		// Writing back numParticlesAlive makes the changes to size, lifetime and position take
		// effect.
		ps.SetParticles (pindexy,numParticlesAlive);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void CheckShaoBei(){
		// The first call that finds the index only caches it. Topping up starts on the next frame.
		if(index_ZZFZYT_2 == -1){
			index_ZZFZYT_2 = labShaoBei2.chemContainer.GetYPIndex ("s_a__adf__2_");
			return;
		}

		// gmeShaBu's solid is raised to match the volume of that solid in gmeShaoBei2. For
		// example, 3 against 1 adds 2. It is never lowered.
		if (labShaBu.labRongQi.solidV < labShaoBei2.chemContainer.yp_tiji [index_ZZFZYT_2]) {
			labShaBu.chemContainer.AddYP ("s_a__adf__2_", labShaoBei2.chemContainer.yp_tiji [index_ZZFZYT_2] - labShaBu.labRongQi.solidV);
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void CheckJiaoBan(LabObjectChem labObject){
		// Stirring starts only when the rod is on the HandPickUpPointCollider layer, its
		// container's parent is gmeZhengFaMin, gmeZhengFaMin holds liquid and is not tilted.
		if (labObject.gmeObj.layer != LayerMask.NameToLayer("HandPickUpPointCollider")) {
			return;
		}
		if (labObject.chemContainer.parentLabObj != labZhengFaMin) {
			return;
		}
		if (labZhengFaMin.chemContainer.liquidV > 0) {
			if (labZhengFaMin.labRongQi.isTalmeRel) {
				return;
			}
			// The activeSelf guard lets only one PutBackBoLiBang coroutine run at a time. The rod
			// is moved to y = 100 while the stirring object stands in for it.
			if (!gmeBoLiBangJiaoBan.activeSelf) {
                gmeBoLiBangJiaoBan.SetActive(true);
                if (ShowLine.UseObj == gameObject)
                {
                    ShowLine.IsResUse = true;
                }
                labObject.gmeObj.transform.position = new Vector3(0, 100, 0);
                StartCoroutine(PutBackBoLiBang(gmeBoLiBangJiaoBan, labObject));
			}
		}
	}

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	IEnumerator PutBackBoLiBang(GameObject gameObject, LabObjectChem labObject){
		yield return new WaitForSeconds (5);
		// After 5 seconds, the rod returns to a fixed offset from the stirring object, and the
		// stirring object is hidden. This lets CheckJiaoBan start stirring again.
		labObject.gmeObj.transform.position = gameObject.transform.position +new Vector3(.035f, .066f, 0);
		gameObject.SetActive (false);

    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void PlayJiYa(){
		// gmeShaBu is removed from the lab by name before the animator, disabled until now,
		// starts.
		Lab3D.DeleteLabObject (labShaBu.name);
		animatorJiYa.enabled = true;
	}
}
