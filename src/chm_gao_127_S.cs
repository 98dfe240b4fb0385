/*
 * Drives one Unity lab scene. Start sets the camera, binds inspector objects to their entries in
 * Lab3D.labObjs, seeds the containers with chemicals and cuts a clone of gmeNeiDan with MeshCut.
 * Each frame, Update steps a small tip state machine and uses up gmeSuLiao while labShiGuan1 is
 * above 500. It also passes particle effects along from ps_ShiGuan to ps_UXG to ps_JianZuiKou,
 * each after a delay, and recuts the mesh when labUXG's liquid volume changes. CXSY resets the lab
 * state and reloads the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class chm_gao_127_S : MonoBehaviour
{
	public GameObject gmeShaoBei1, gmeShiGuan1, gmeShiGuan2, gmeTieJiaTai, gmeShiGuanSaiAndDaoGuan, gmeShiGuanSaiAndDaoGuan2;
	public GameObject gmeUXG, gmeShiJiPing;
	/// <summary>
	/// Filled in Start by matching gmeObj, and Update reads them without null checks, so each
	/// inspector object must have an entry in Lab3D.labObjs.
	/// </summary>
	LabObjectChem labShaoBei1, labShiGuan1, labShiGuan2;
	LabObject labTieJiaTai, labShiGuanSaiAndDaoGuan, labShiGuanSaiAndDaoGuan2;
	LabObjectChem labUXG, labShiJiPing;

	GameObject gmeSuLiao;
	public GameObject gmeFire;
	public GameObject gmeNeiDan;
	Mesh meshNeiDan;
	GameObject gmeNewNeiDan;
	Mesh newMesh;
	float liquidV;
	ParticleSystem ps_ShiGuan, ps_UXG, ps_JianZuiKou, ps_Fire;
	bool isLinked = false;
	/// <summary>
	/// Set when a delayed PlayPS is queued and cleared when StopPS is queued; isPlaying stays false
	/// during the delay, so without these flags every frame would queue another coroutine.
	/// </summary>
	bool canPlay_UXG = false;
	bool canPlay_JZK = false;
	//状态：0初始，1是已分离，2是已恢复
	int state = 0;

	void Awake()
	{
		Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
	}

	// Start is called before the first frame update
	void Start()
	{
		//不知为何放在awake时修改相机参数，会出现bug。
		Lab3D.labScene.initCameraPosition1 = new Vector3(-0.01f, 0.21f, -0.53f);
		Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.01f, 0.18f, 0);
		Lab3D.labScene.initfieldOfView1 = 60f;

		// 80/255 is about 0.314 on each channel, which gives an opaque mid grey.
		Lab3D.labScene.backGroundColor1 = new Color(1f / 255 * 80, 1f / 255 * 80, 1f / 255 * 80, 1f);
		//修改当前选择的实验
		Lab3D.labScene.initCamrea(GameObject.Find("Camera(BackGround)").GetComponent<Camera>(), 1);
		// CXSY reloads the scene named here.
		Lab3D.currentSceneName = "S_Start";
		Lab3D.currentSceneTitleName = "Chem_Gao127.Title";
		Lab3D.currentSceneNotesName = "Chem_Gao127.Notes";
		Lab3D.titleNamePY = "TitleName";
		//初始化仪器
		foreach (LabObject labObj in Lab3D.labObjs)
		{
			//绑定烧杯
			if (labObj.gmeObj == gmeShaoBei1)
			{
				// The `as` cast yields null if the entry is not a LabObjectChem.
				labShaoBei1 = labObj as LabObjectChem;
				labShaoBei1.chemContainer.AddYP_By_ml("g;Main_SiCl4", 400);
			}
			else if (labObj.gmeObj == gmeShiGuan1)
			{
				labShiGuan1 = labObj as LabObjectChem;
				ps_ShiGuan = Lab3D.GetChildGameObjectByName(gmeShiGuan1, "ps_ShiGuan").GetComponent<ParticleSystem>();
				gmeSuLiao = Lab3D.GetChildGameObjectByName(gmeShiGuan1, "gmeSuLiao");
				labShiGuan1.chemContainer.AddYP_By_g("g;Main_SiO2", 10);
				labShiGuan1.intDates[0] = -45;
				labShiGuan1.isMenuEnable = false;
			}
			else if (labObj.gmeObj == gmeShiGuan2)
			{
				labShiGuan2 = labObj as LabObjectChem;
			}
			else if (labObj.gmeObj == gmeTieJiaTai)
			{
				labTieJiaTai = labObj;
				labTieJiaTai.intDates[2] = -1;
			}
			else if (labObj.gmeObj == gmeShiGuanSaiAndDaoGuan)
			{
				labShiGuanSaiAndDaoGuan = labObj;
			}
			else if (labObj.gmeObj == gmeShiGuanSaiAndDaoGuan2)
			{
				labShiGuanSaiAndDaoGuan2 = labObj;
				ps_Fire = Lab3D.GetChildGameObjectByName(gmeShiGuanSaiAndDaoGuan2, "ps_Fire").GetComponent<ParticleSystem>();
				ps_JianZuiKou = Lab3D.GetChildGameObjectByName(gmeShiGuanSaiAndDaoGuan2, "ps_JianZuiKou").GetComponent<ParticleSystem>();
			}
			else if (labObj.gmeObj == gmeUXG)
			{
				labUXG = labObj as LabObjectChem;
				ps_UXG = Lab3D.GetChildGameObjectByName(gmeUXG, "ps_UXG").GetComponent<ParticleSystem>();
			}
			else if (labObj.gmeObj == gmeShiJiPing)
			{
				labShiJiPing = labObj as LabObjectChem;
				labShiJiPing.chemContainer.AddYP("g;Main_H2O", 2);
				labShiJiPing.labRongQi.speedXiShuQD =1f;
				labShiJiPing.isMenuEnable = false;
				labShiJiPing.chemContainer.AddYP("g;Main_SiO2", 0.1f);
				labShiJiPing.chemContainer.AddYP("g;Main_SiO2", 0.1f);
			}
		}
		Lab3D.mouseState = MouseState.None;
		_MessageTiShi_S._instance.ShowMessage(Lab3D.currentSceneNotesName, "NotesName");

		// The original is moved far away and kept uncut as the source geometry, while the clone is
		// the one MeshCut trims.
		meshNeiDan = gmeNeiDan.GetComponent<MeshFilter>().mesh;
		gmeNewNeiDan = Instantiate(gmeNeiDan, gmeNeiDan.transform.position, Quaternion.identity, gmeNeiDan.transform.parent);
		gmeNeiDan.transform.position = new Vector3(100, 100, 100);
		newMesh = gmeNewNeiDan.GetComponent<MeshFilter>().mesh;

		// MeshCut reads these static fields, so they must be set before StartCut; the normal
		// (0,1,0) makes a horizontal cut through gmeUXG's position.
		MeshCut._hit = gmeNewNeiDan.transform;
		MeshCut._hitPoint = gmeUXG.transform.position;
		MeshCut.planeNormal = new Vector3(0, 1, 0);
		MeshCut.StartCut();
	}

	// Update is called once per frame
	void Update()
	{
		// State 0 waits for gmeFire to become active and shows Tip1, state 1 waits for ps_Fire to
		// play and shows Tip2, and state 2 never changes again.
		if (state == 0)
		{
			if (gmeFire.activeSelf)
			{
				state = 1;
				_MessageTiShi_S._instance.ShowMessage("Chem_Gao127.Tip1", "TipName1");
			}
		}
		else if (state == 1)
		{
			if (ps_Fire.isPlaying)
			{
				state = 2;
				_MessageTiShi_S._instance.ShowMessage("Chem_Gao127.Tip2", "TipName2");
			}
		}

		// Above 500, z shrinks by 0.001 per second, so a z of 0.01 lasts about 10 s; Si and O2 are
		// each added at 0.0005 per second over that time.
		if (labShiGuan1.chemContainer.wendu > 500f)
		{
			if (gmeSuLiao.transform.localScale.z > 0)
			{
				gmeSuLiao.transform.localScale = new Vector3(gmeSuLiao.transform.localScale.x, gmeSuLiao.transform.localScale.y, gmeSuLiao.transform.localScale.z - 0.001f * Time.deltaTime);
				labShiGuan1.chemContainer.AddYP("g;Main_Si", 0.0005f * Time.deltaTime);
				labShiGuan1.chemContainer.AddYP("g;Main_O2", 0.0005f * Time.deltaTime);
				if (!ps_ShiGuan.isPlaying)
				{
					ps_ShiGuan.Play();
				}
				// The emitter follows the cut plane only while its y is above 0.012.
				if (labShiGuan1.labRongQi.cutPlanePosition.y > 0.012f)
				{
					ps_ShiGuan.transform.localPosition = labShiGuan1.labRongQi.cutPlanePosition;
				}
				ps_ShiGuan.startLifetime = GetStartLifeTime();
			}
			else
			{
				gmeSuLiao.SetActive(false);
				if (ps_ShiGuan.isPlaying)
				{
					ps_ShiGuan.Stop();
				}
			}

			// Reset only on this branch; when wendu is 500 or lower, isLinked keeps its last
			// value.
			isLinked = false;
			if (labShiGuan1.linkedBys.Count > 0 && labShiGuanSaiAndDaoGuan.linkedTos.Count > 1)
			{
				for (int i = 0; i < ChemCommon.logicDaoGuans.Count; i++)
				{
					if (ChemCommon.logicDaoGuans[i].labObj1 != null && ChemCommon.logicDaoGuans[i].labObj2 != null
						&& ChemCommon.logicDaoGuans[i].labObj1.gmeObj.name.StartsWith("chm_gao_127_S")
						&& ChemCommon.logicDaoGuans[i].labObj2.gmeObj.name.StartsWith("chm_gao_127_S"))
					{
						isLinked = true;
					}
				}
			}
		}
		else if (ps_ShiGuan.isPlaying)
		{
			ps_ShiGuan.Stop();
		}

		// ps_UXG starts or stops ps_ShiGuan.startLifetime seconds after ps_ShiGuan does.
		if (isLinked)
		{
			if (ps_ShiGuan.isPlaying)
			{
				if (!ps_UXG.isPlaying && !canPlay_UXG)
				{
					canPlay_UXG = true;
					StartCoroutine(PlayPS(ps_UXG, ps_ShiGuan.startLifetime));
				}
			}
			else if (ps_UXG.isPlaying && canPlay_UXG)
			{
				canPlay_UXG = false;
				StartCoroutine(StopPS(ps_UXG, ps_ShiGuan.startLifetime));
			}

			// Filling stops once liquidV reaches 5; below that, SiO2 is added at 0.0006 and Si at
			// 0.0002 per second.
			if (ps_UXG.isPlaying && labUXG.chemContainer.liquidV < 5f)
			{
				labUXG.chemContainer.AddYP("g;Main_SiO2", 0.0006f * Time.deltaTime);
				labUXG.chemContainer.AddYP("g;Main_Si", 0.0002f * Time.deltaTime);
			}
		}
		else if (ps_UXG.isPlaying)
		{
			canPlay_UXG = false;
			ps_UXG.Stop();
		}

		// The same delayed chain runs from ps_UXG to ps_JianZuiKou, using ps_UXG.startLifetime as
		// the delay.
		if (labShiGuanSaiAndDaoGuan2.linkedTos.Count > 1)
		{
			if (ps_UXG.isPlaying)
			{
				if (!ps_JianZuiKou.isPlaying && !canPlay_JZK)
				{
					canPlay_JZK = true;
					StartCoroutine(PlayPS(ps_JianZuiKou, ps_UXG.startLifetime));
				}
			}
			else if (ps_JianZuiKou.isPlaying && canPlay_JZK)
			{
				canPlay_JZK = false;
				StartCoroutine(StopPS(ps_JianZuiKou, ps_UXG.startLifetime));
			}
		}
		else if (ps_JianZuiKou.isPlaying)
		{
			canPlay_JZK = false;
			ps_JianZuiKou.Stop();
		}

		// liquidV starts at 0, so the first recut happens once the volume passes 0.025; after
		// that, each drift of more than 0.025 from the last cut triggers another.
		if (Mathf.Abs(liquidV - labUXG.chemContainer.liquidV) > 0.025f)
		{
			CreatMesh();
			liquidV = labUXG.chemContainer.liquidV;
		}

		if (labUXG.labRongQi.isTalmeRel)
		{
			gmeNewNeiDan.SetActive(false);
			return;
		}
		else
		{
			gmeNewNeiDan.SetActive(true);
		}
	}

	/// <summary>
	/// Clears links and resets Lab3D before loading, so the reloaded scene's Start sees fresh
	/// state.
	/// </summary>
	public void CXSY()
	{
		Resources.UnloadUnusedAssets();
		Lab3D.RemoveAllLinkeds();
		Lab3D.Init1();
		SceneManager.LoadScene(Lab3D.currentSceneName);

	}

	/// <summary>
	/// Copies the uncut source geometry back first, so each cut starts from the whole mesh instead
	/// of an already trimmed one.
	/// </summary>
	void CreatMesh()
	{
		newMesh.Clear();
		newMesh.vertices = meshNeiDan.vertices;
		newMesh.triangles = meshNeiDan.triangles;
		newMesh.normals = meshNeiDan.normals;
		gmeNewNeiDan.GetComponent<MeshFilter>().mesh = newMesh;
		// The cut height follows the liquid surface of labUXG, offset from its position.
		MeshCut._hitPoint = gmeUXG.transform.position + labUXG.labRongQi.cutPlanePosition;
		MeshCut.StartCut();
	}

	float GetStartLifeTime()
	{
		// With y = 0.1 this gives 2*0.95*0.1/0.2 = 0.95 s; y = 0 gives 1.9 s, and y = 0.2 gives 0.
		return 2f * 0.95f * (0.2f - labShiGuan1.labRongQi.cutPlanePosition.y) / 0.2f;
	}

	/// <summary>
	/// Waits in scaled time before acting, and a later call does not cancel one that is still
	/// waiting.
	/// </summary>
	IEnumerator PlayPS(ParticleSystem ps, float time)
	{
		yield return new WaitForSeconds(time);
		ps.Play();

	}
	IEnumerator StopPS(ParticleSystem ps, float time)
	{
		yield return new WaitForSeconds(time);
		ps.Stop();

	}

}
