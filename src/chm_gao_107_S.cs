/*
 * Runs one chemistry lab scene built around a test tube, a beaker, a measuring cylinder and
 * reagent and dropper bottles. Start matches each entry of Lab3D.labObjs to the inspector
 * GameObjects, fills their containers, hides menu entries and shows the opening message. Each
 * frame, Update looks up where YP_AgOH and YP_AgNH3 sit in the test tube's contents. It shows the
 * second step message once, and then either fades in the MianJingZhi/MianJingDi meshes or starts
 * the Ag particle effect. LateUpdate runs later in the same frame and uses those indexes to tint
 * the precipitate particles and the liquid.
 */
#pragma warning disable
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;


public class chm_gao_107_S : MonoBehaviour {
	/// <summary>
	/// Start compares each Lab3D.labObjs entry by reference against these objects, so each one must
	/// be the same GameObject that its lab object wraps.
	/// </summary>
	public GameObject gmeShaobei;
	public GameObject gmeShiGuan;
	public GameObject gmeLiangTong;
	public GameObject gmeShiJiPingAgNO3;
	public GameObject gmeShiJiPingDiGuanAgNO3;
	public GameObject gmeShiJiPingNH4OH;
	public GameObject gmeShiJiPingDiGuanNH4OH;
	public GameObject gmeShiJiPingPuTaoTang;
	public GameObject gmeShiJiPingDiGuanPuTaoTang;

	/// <summary>
	/// These are filled in Start, and the menu loops there dereference most of them, so the
	/// matching lab objects must exist.
	/// </summary>
	LabObjectChem labShaoBei;
	LabObjectChem labShiGuan;
	LabObjectChem labLiangTong;
	LabObjectChem labShiJiPingAgNO3;
	LabObjectChem labShiJiPingDiGuanAgNO3;
	LabObjectChem labShiJiPingNH4OH;
	LabObjectChem labShiJiPingDiGuanNH4OH;
	LabObjectChem labShiJiPingPuTaoTang;
	LabObjectChem labShiJiPingDiGuanPuTaoTang;

	/// <summary>
	/// These are children of the test tube, hidden in Start and shown by Update.
	/// </summary>
	GameObject yinJingZhi;
	GameObject yinJingDi;

	void Awake()
	{
		// Awake runs before Start, so languagesDic is loaded before Start reads its keys.
		Lab3D.LoadLanguages(Lab3D.thisSceneName);
	}

	Material materialLiq;

	public GameObject buttonCXSY;

	string step2;
	string content2;

	void Start () {
		Lab3D.labScene.initCameraPosition1=new Vector3(0f, 0.2f, -0.5f);
		Lab3D.labScene.initLookAtPosition1=new Vector3(0f, 0.18f, 0f);
		Lab3D.labScene.initfieldOfView1 = 60f;

		Lab3D.labScene.backGroundColor1=new Color(80f/255f, 80f/255f,80f/255f,1f);
		// initCamrea is given index 1, which goes with the *1 fields, so those fields must be set
		// before this call.
		Lab3D.labScene.initCamrea(GameObject.Find("3DCamrea/CameraOfSee").GetComponent<Camera>(), 1);

		Lab3D.environmentQiTi="NH3";

		Lab3D.currentSceneName = Lab3D.thisSceneName;
		Lab3D.currentSceneTitleName = Lab3D.thisSceneName;
		Lab3D.currentSceneNotesName = Lab3D.thisSceneName;
		Lab3D.titleNamePY = Lab3D.thisSceneName;

		buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0f);

		foreach (LabObject labObj in Lab3D.labObjs) {

			if (labObj.gmeObj == gmeShaobei) {
				labShaoBei = labObj as LabObjectChem;
				labShaoBei.chemContainer.AddYP_By_ml("H2O",66);
			}
			else if(labObj.gmeObj == gmeShiGuan){
				labShiGuan = labObj as LabObjectChem;
				psChenDianAg = Lab3D.GetChildGameObjectByName(gmeShiGuan, "ParticleSystemAg").GetComponent<ParticleSystem>();
				psChenDian_ShiGuan = Lab3D.GetChildGameObjectByName(gmeShiGuan, "ParticleSystem").GetComponent<ParticleSystem>();

				liquid_ShiGuan = Lab3D.GetChildGameObjectByName(gmeShiGuan,"LiquidMesh").GetComponent<MeshRenderer>().material;

				yinJingZhi = Lab3D.GetChildGameObjectByName(gmeShiGuan,"MianJingZhi");

				labShiGuan.chemContainer.isAutoFanYing = false;

				// MeshFilter.mesh gives this renderer its own mesh instance, so ChangeMesh edits
				// only this object's mesh.
				mesh = yinJingZhi.GetComponent<MeshFilter>().mesh;

				// The test tube does not react on its own, and these two entries are found by name
				// in ChemCommon.all_fcs.
				labShiGuan.chemContainer.fcs.Add (ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("* rContAdd( Ag , p1000 , 50uL )")]);
				labShiGuan.chemContainer.fcs.Add (ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("FCS_2")]);

				yinJingDi = Lab3D.GetChildGameObjectByName(gmeShiGuan, "MianJingDi");
				yinJingDi.SetActive(false);
				yinJingZhi.SetActive(false);
				// Only the rgb part of this colour is used later, when Update sets the fade target
				// alpha.
				color = yinJingDi.GetComponent<MeshRenderer>().material.color;
				}
			else if(labObj.gmeObj == gmeLiangTong){
				labLiangTong = labObj as LabObjectChem;
			}
			else if(labObj.gmeObj == gmeShiJiPingAgNO3){
				labShiJiPingAgNO3 = labObj as LabObjectChem;
				labShiJiPingAgNO3.chemContainer.AddYP_By_g("AgNO3",1f);
				labShiJiPingAgNO3.chemContainer.AddYP_By_ml("H2O",50);
				labShiJiPingAgNO3.labRongQi.speedXiShuQD = 2;
			}
			else if(labObj.gmeObj == gmeShiJiPingDiGuanAgNO3){
				labShiJiPingDiGuanAgNO3 = labObj as LabObjectChem;
				// The dropper bottles keep the large bottles' concentration: 0.02 g in 1 ml and
				// 0.04 g in 2 ml both equal 1 g in 50 ml, or 0.02 g per ml.
				labShiJiPingDiGuanAgNO3.chemContainer.AddYP_By_g("AgNO3",0.02f);
				labShiJiPingDiGuanAgNO3.chemContainer.AddYP_By_ml("H2O",1);
			}
			else if(labObj.gmeObj == gmeShiJiPingNH4OH){
				labShiJiPingNH4OH = labObj as LabObjectChem;
				labShiJiPingNH4OH.chemContainer.AddYP_By_g("NH4OH",1f);
				labShiJiPingNH4OH.chemContainer.AddYP_By_ml("H2O",50);
				labShiJiPingNH4OH.labRongQi.speedXiShuQD = 2;
			}
			else if(labObj.gmeObj == gmeShiJiPingDiGuanNH4OH){
				labShiJiPingDiGuanNH4OH = labObj as LabObjectChem;
				labShiJiPingDiGuanNH4OH.chemContainer.AddYP_By_g("NH4OH",0.04f);
				labShiJiPingDiGuanNH4OH.chemContainer.AddYP_By_ml("H2O",2);
			}
			else if(labObj.gmeObj == gmeShiJiPingPuTaoTang){
				labShiJiPingPuTaoTang = labObj as LabObjectChem;
				labShiJiPingPuTaoTang.chemContainer.AddYP_By_ml("C12H22O11",50);
			}
			else if(labObj.gmeObj == gmeShiJiPingDiGuanPuTaoTang){
				labShiJiPingDiGuanPuTaoTang = labObj as LabObjectChem;
				labShiJiPingDiGuanPuTaoTang.chemContainer.AddYP_By_ml("C12H22O11",1);
			}

		}
		// Only menu entry 2 of the test tube stays visible, the measuring cylinder keeps entries 0
		// and 1, and the dropper bottles' menus are left as they are.
		for (int i = 0; i < labShiGuan.labMenu.iCount; i++) {
			if (i == 2) continue;
			labShiGuan.labMenu.iMenuState [i] = (int)EnumMenuState.Hide;
		}
		for (int i = 0; i < labShiJiPingAgNO3.labMenu.iCount; i++) {
			labShiJiPingAgNO3.labMenu.iMenuState [i] = (int)EnumMenuState.Hide;
		}
		for (int i = 0; i < labShiJiPingNH4OH.labMenu.iCount; i++) {
			labShiJiPingNH4OH.labMenu.iMenuState [i] = (int)EnumMenuState.Hide;
		}
		for (int i = 0; i < labShiJiPingPuTaoTang.labMenu.iCount; i++) {
			labShiJiPingPuTaoTang.labMenu.iMenuState [i] = (int)EnumMenuState.Hide;
		}
		for (int i = 0; i < labShaoBei.labMenu.iCount; i++) {
			labShaoBei.labMenu.iMenuState [i] = (int)EnumMenuState.Hide;
		}
		for (int i = 2; i < labLiangTong.labMenu.iCount; i++) {
			labLiangTong.labMenu.iMenuState [i] = (int)EnumMenuState.Hide;
		}

		_MessageTiShi_S._instance.ShowMessage (Lab3D.languagesDic["ksdsdk"], Lab3D.languagesDic["ddt"]);

		Lab3D.mouseState = MouseState.无;

		// Renderer.material returns the same per-renderer instance that liquid_ShiGuan already
		// holds, so Update and LateUpdate both write to one colour.
		materialLiq = Lab3D.GetChildGameObjectByName(gmeShiGuan, "LiquidMesh").GetComponent<MeshRenderer>().material;
		buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["ui_cxsy"];

		// The char 'D' joined with "2" gives the key "D2".
		step2 = Lab3D.languagesDic['D' + "2"];
		content2 = Lab3D.languagesDic["hkd"];
	}

	ParticleSystem psChenDianAg;

	Color color;
	Mesh mesh;

	/// <summary>
	/// The value goes from 0 to 1 once the step 2 message has been shown, and nothing here sets it
	/// back.
	/// </summary>
	int state = 0;

	/// <summary>
	/// Counts the seconds since YP_AgOH last appeared, and resets whenever it is gone.
	/// </summary>
	float changeColorTimer;

	void LateUpdate () {

		// With no AgOH, the leftover precipitate particles are cleared and the container is marked
		// for a full redraw.
		if (indexAgOH == -1 || labShiGuan.chemContainer.yp_zhiliang[indexAgOH] <= 0) {
			changeColorTimer = 0;
			if (psChenDian_ShiGuan.isPlaying) {
				psChenDian_ShiGuan.Clear ();
				labShiGuan.labRongQi.isReDrawAll = true;
			}
			return;
		}

		changeColorTimer += Time.deltaTime;

		// For the first second, the timer is the lerp factor, so at 0.5 s the colours are halfway
		// between the two ends.
		if (changeColorTimer <= 1f) {
			ChangeColor (psChenDian_ShiGuan, Color.white, new Color (50f / 255, 30f / 255, 30f / 255), changeColorTimer);
			liquid_ShiGuan.color = Color.Lerp (new Color (180f / 255, 198f / 255, 204f / 255, 50f / 255), new Color (50f / 255, 30f / 255, 30f / 255, 100f / 255), changeColorTimer);
		} else {
			// Without AgNH3 the liquid keeps the colour it had at the end of the first second.
			if (indexAgNH3 == -1) return;

			float zlAgOH = labShiGuan.chemContainer.yp_zhiliang[indexAgOH];
			float zlAgNH3 = labShiGuan.chemContainer.yp_zhiliang[indexAgNH3];
			// The colour follows the AgOH share of the mass, so AgOH 0.3 with AgNH3 0.1 gives 0.75
			// of the way to the dark colour. The early return ensures AgOH is above zero here.
			liquid_ShiGuan.color = Color.Lerp (new Color (180f / 255, 198f / 255, 204f / 255, 50f / 255), new Color (50f / 255, 30f / 255, 30f / 255, 100f / 255), zlAgOH / (zlAgOH + zlAgNH3));
		}
	}

	float timer = 0;
	ParticleSystem psChenDian_ShiGuan;

	Material liquid_ShiGuan;

	void Update () {
		// The beaker's temperature is pinned at 95 every frame.
		labShaoBei.chemContainer.wendu = 95f;

		// Both indexes are -1 when the substance is absent, and LateUpdate reads them later in the
		// same frame.
		indexAgOH = labShiGuan.chemContainer.GetYPIndex ("YP_AgOH");
		indexAgNH3 = labShiGuan.chemContainer.GetYPIndex ("YP_AgNH3");

		// The step 2 message appears once AgNH3 is above 0.001 and AgOH is still listed but has
		// fallen to zero or below.
		if (state == 0 && indexAgNH3 != -1 && labShiGuan.chemContainer.yp_zhiliang [indexAgNH3] > 0.001f
			&& indexAgOH != -1 && labShiGuan.chemContainer.yp_zhiliang [indexAgOH] <= 0f) {
			_MessageTiShi_S._instance.ShowMessage (step2, content2);
			state = 1;
		}

		int indexPuTaoTang = labShiGuan.chemContainer.GetYPIndex ("C12H22O11");

		if (indexPuTaoTang != -1 && labShiGuan.chemContainer.wendu > 70f
			&& indexAgNH3 != -1 && labShiGuan.chemContainer.yp_zhiliang [indexAgNH3] > 0f) {

			// The mirror grows only while the volume is under 1.5, the temperature is 70–100, the
			// tube has a parent object, no AgOH remains and the Ag particles are idle.
			if (labShiGuan.chemContainer.yp_tiji [indexPuTaoTang] < 1.5f
				&& labShiGuan.chemContainer.wendu < 100f
				&& labShiGuan.labRongQi.parentLabObj != null
				&& (indexAgOH == -1 || labShiGuan.chemContainer.yp_zhiliang [indexAgOH] <= 0f)
				&& !psChenDianAg.isPlaying) {

				// The height is scaled only on first activation, so it matches the liquid level at
				// that moment.
				if (!yinJingZhi.activeSelf) {
					HeightY ();
				}
				yinJingDi.SetActive (true);
				yinJingZhi.SetActive (true);

				// Leftover NH4OH above 0.1 lowers the target alpha from 1 to 15/255.
				float alpha = 1f;
				int indexNH4OH = labShiGuan.chemContainer.GetYPIndex ("NH4OH");
				if (indexNH4OH != -1 && labShiGuan.chemContainer.yp_zhiliang [indexNH4OH] > 0.1f) {
					alpha = 15f / 255;
				}

				// A new 10-second iTween fade starts only when none is attached and the current
				// alpha is below the target.
				if (yinJingDi.GetComponent<iTween> () == null && yinJingDi.GetComponent<MeshRenderer> ().material.color.a < alpha) {
					iTween.ColorTo (yinJingDi, new Color (color.r, color.g, color.b, alpha), 10);
					iTween.ColorTo (yinJingZhi, new Color (color.r, color.g, color.b, alpha), 10);
				}

				// The mesh is reshaped while the fade is still near transparent, below 10/255
				// alpha.
				if (yinJingDi.GetComponent<MeshRenderer> ().material.color.a < 10f / 255) {
					ChangeMesh ();
				}
			} else if (labShiGuan.chemContainer.yp_tiji [indexPuTaoTang] > 1.5f
				|| labShiGuan.chemContainer.wendu > 100f
				|| (indexAgOH != -1 && labShiGuan.chemContainer.yp_zhiliang [indexAgOH] > 0f && !yinJingDi.activeSelf)) {
				// Too much volume, overheating, or AgOH present before the mirror appeared stops
				// the fades and starts the Ag particles. From then on, the isPlaying check blocks
				// the mirror branch.
				iTween.Stop (yinJingDi);
				iTween.Stop (yinJingZhi);
				psChenDianAg.Play ();
			}
		}

		if (psChenDianAg.isPlaying) {
			Material liquid = materialLiq;

			// The timer is never reset, and Color.Lerp clamps it to 1, so after one second of
			// playing the liquid stays at the dark colour.
			liquid.color = Color.Lerp (new Color(0f, 198f/255, 204f/255, 0.019569471f), new Color(0f, 0f, 0f, 200f/255), timer += Time.deltaTime);
		}
	}

	void HeightY(){
		// Scales y by the liquid height above 0.006 relative to the top HVStep height. For
		// example, with a top of 0.106470136 and a liquid height of 0.056, the result is
		// 0.05/0.1*0.1 = 0.05.
		yinJingZhi.transform.localScale = new Vector3(0.1f, (labShiGuan.labRongQi.liquidHeight-0.006f)/(labShiGuan.labRongQi.HVStep[labShiGuan.labRongQi.HVCount-1,0] - 0.006470136f)*0.1f, 0.1f);
	}



	/// <summary>
	/// HRStep rows are pairs of height and radius. At or above the last row's height, the last
	/// radius is returned. Strictly between two rows, their radii are averaged, so rows (0.01,
	/// 0.008) and (0.02, 0.010) at height 0.015 give 0.009.
	/// </summary>
	float GetR(){
		
		float R=0;
		if (labShiGuan.labRongQi.liquidHeight >= labShiGuan.labRongQi.HRStep[labShiGuan.labRongQi.HRCount-1,0]) {
			R = labShiGuan.labRongQi.HRStep[labShiGuan.labRongQi.HRCount-1,1];
			return R;
		}

		for (int i = 0; i < labShiGuan.labRongQi.HRCount-1; i++) {
			if (labShiGuan.labRongQi.liquidHeight > labShiGuan.labRongQi.HRStep[i,0]
				&& labShiGuan.labRongQi.liquidHeight < labShiGuan.labRongQi.HRStep[i+1,0]) {
				R = (labShiGuan.labRongQi.HRStep [i, 1] + labShiGuan.labRongQi.HRStep [i +1, 1])/2;
			}
		}

		return R;
	}

	Vector3[] vertices;
	void ChangeMesh(){
		vertices = mesh.vertices;

		for (int i = 0; i < mesh.vertexCount; i++) {
			// A vertex is flattened if its world y reaches the cut plane's world y minus |sin(tilt
			// z)·R|. With no tilt, the threshold is the plane itself.
			if (yinJingZhi.transform.TransformPoint (vertices [i]).y >= gmeShiGuan.transform.TransformPoint (labShiGuan.labRongQi.cutPlanePosition).y - Mathf.Abs (Mathf.Sin (gmeShiGuan.transform.localEulerAngles.z * Mathf.PI / 180) * GetR ())) {
				
				vertices[i].y = yinJingZhi.transform.InverseTransformPoint(new Vector3(yinJingZhi.transform.TransformPoint (vertices [i]).x, gmeShiGuan.transform.TransformPoint(labShiGuan.labRongQi.cutPlanePosition).y, yinJingZhi.transform.TransformPoint (vertices [i]).z)).y;

				vertices[i].x = vertices[i].x;
				vertices[i].z = vertices[i].z;
			} else if (yinJingZhi.transform.TransformPoint (vertices [i]).y < gmeShiGuan.transform.TransformPoint (labShiGuan.labRongQi.cutPlanePosition).y) {

				vertices[i].x = vertices[i].x;
				vertices[i].z = vertices[i].z;
			}
		}

		// mesh.vertices hands back a copy, so the edited array must be assigned back before the
		// mesh changes.
		mesh.vertices = vertices;
	}
		
	int indexAgOH=-1, indexAgNH3=-1;

	/// <summary>
	/// Reads the live particles, sets each startColor to the lerp of A and B at timer, and writes
	/// them back. It does nothing when the system is not playing.
	/// </summary>
	void ChangeColor(ParticleSystem ps, Color A, Color B,float timer)
	{
		int count;
		ParticleSystem.Particle[] particles;
		if(ps.isPlaying)
		{
			particles = new ParticleSystem.Particle[ps.particleCount];
			count = ps.GetParticles(particles);
			for(int i = 0; i < count; i++)
			{
				particles[i].startColor =Color.Lerp(A,B,timer);
			}
			ps.SetParticles(particles, count);
		}
	}

	public void CXSY(){
		Lab3D.RemoveAllLinkeds ();
		Lab3D.Init1 ();
		// Start set currentSceneName to thisSceneName, so this reloads the same scene after
		// clearing links and calling Init1.
		SceneManager.LoadScene (Lab3D.currentSceneName);
	}
}
