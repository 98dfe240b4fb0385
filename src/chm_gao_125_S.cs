/*
 * Drives a two-phase chemistry lab scene, keeping its state in Lab3D's shared scene data. Start
 * finds each apparatus in Lab3D.labObjs by comparing its gmeObj with the inspector-assigned
 * GameObjects, fills the reagent bottles and shows the first prompt. Update runs a state machine.
 * In state 0 the hint counter advances as the containers reach set contents, and CheckShaoBei sets
 * stirring and precipitate rates for two beakers. State 1 lasts one frame: it tears down that
 * apparatus and binds the second set. In state 2, liquid that reaches the funnel and the first
 * beaker is copied into helper containers, each drawn with a cloned liquid mesh. CXSY reloads the
 * scene.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_125_S : MonoBehaviour
{
	public GameObject gmeShaobei;

	public GameObject gmeShaobei2;

	public GameObject gmeShaobei3;

	public GameObject gmeLiangTong;

	public GameObject gmeShiJiPingH2SO4;

	public GameObject gmeShiJiPingDiGuanH2SO4;

	public GameObject gmeShiJiPingH2O;

	public GameObject gmeShiJiPingDiGuanH2O;

	public GameObject gmeShiJiPingC2H5OH;

	public GameObject gmeShiJiPingDiGuanC2H5OH;

	public GameObject gmeShiJiPingDianFen;

	public GameObject gmeShiJiPingDiGuanDianFen;

	public GameObject gmeShiJiPingH2O2;

	public GameObject gmeShiJiPingDiGuanH2O2;

	public GameObject gmeLouDou;

	public GameObject gmeGanGuo;

	public GameObject gmeTieJiaTai;

	public GameObject gmeBoLiBang;

	public GameObject gmeSanJiaoJia;

	public GameObject gmeShiMianTalretec;

	public GameObject gmeNiSanJiao;

	public GameObject gmeHuoChaiHe;

	public GameObject gmeJiuJingDeng;

	public GameObject gmeNieZi;

	public GameObject gmeLvZhi;

	public GameObject gmeShiGuan;

	public GameObject gmeShiGuanZhiJia;

	private LabObjectChem labShaoBei;

	private LabObjectChem labShaobei2;

	private LabObjectChem labShaobei3;

	private LabObjectChem labLiangTong;

	private LabObjectChem labShiJiPingH2SO4;

	private LabObjectChem labShiJiPingDiGuanH2SO4;

	private LabObjectChem labShiJiPingH2O;

	private LabObjectChem labShiJiPingDiGuanH2O;

	private LabObjectChem labShiJiPingC2H5OH;

	private LabObjectChem labShiJiPingDiGuanC2H5OH;

	private LabObjectChem labShiJiPingDianFen;

	private LabObjectChem labShiJiPingDiGuanDianFen;

	private LabObjectChem labShiJiPingH2O2;

	private LabObjectChem labShiJiPingDiGuanH2O2;

	private LabObjectChem labLouDou;

	private LabObjectChem labGanGuo;

	private LabObject labTieJiaTai;

	private LabObjectChem labBoLiBang;

	private LabObject labSanJiaoJia;

	private LabObject labShiMianTalretec;

	private LabObject labNiSanJiao;

	private LabObject labHuoChaiHe;

	private LabObject labJiuJingDeng;

	private LabObject labNieZi;

	private LabObjectChem labLvZhi;

	private LabObjectChem labShiGuan;

	private LabObject labShiGuanZhiJia;

	/// <summary>
	/// Seconds the test tube has held entry 73592. It is only ever added to, so separate intervals
	/// add up. When it reaches 3, state 0 hands over to state 1.
	/// </summary>
	private float timer;

	/// <summary>
	/// Latched true in state 0 once labShaobei3 holds entry 73592 and never cleared. State 1 reads
	/// it to decide whether labShaoBei_2 also gets entry 122304.
	/// </summary>
	private bool isHaveDianFen;

	/// <summary>
	/// CheckShaoBei overwrites this and the particle system below on every call. After each frame
	/// they refer to whichever beaker was checked last.
	/// </summary>
	private GameObject boLiBangJiaoBan;

	private ParticleSystem psShaoBeiChenDianTypeA;

	public GameObject gmeShaoBei_1;

	public GameObject gmeShaoBei_2;

	public GameObject gmeFenYeLD;

	private GameObject gmeSlider_VR;

	public GameObject gmeTieJiaTai2;

	public GameObject gmeXiKouPing;

	private LabObjectChem labShaoBei_1;

	private LabObjectChem labShaoBei_2;

	private LabObjectChem labFenYeLD;

	private LabObject labTieJiaTai2;

	private LabObjectChem labXiKouPing;

	public GameObject gmeFenCeng;

	private LabObjectChem labFenCeng;

	public GameObject gmeShaoBeiFC;

	private LabObjectChem labShaoBeiFC;

	public GameObject gmeShaoBeiFC2;

	private LabObjectChem labShaoBeiFC2;

	private Mesh LiquidMesh_FC;

	/// <summary>
	/// Cached indices into labFenYeLD.chemContainer, with -1 meaning not looked up or not present.
	/// State 2 resets the last two to -1 after moving their contents so that they are looked up
	/// again.
	/// </summary>
	private int num_CCl4 = -1;

	private int num_I2 = -1;

	private int num_H2O = -1;

	/// <summary>
	/// Funnel volume seen on the previous frame. State 2 compares it with the current liquidV to
	/// tell filling from draining.
	/// </summary>
	private float old_LiquidV;

	/// <summary>
	/// Clone of the helper container's liquid child, shown in place of the original. The original
	/// is moved aside but is still passed as the source mesh to LabMesh.CreatCutMesh.
	/// </summary>
	private GameObject newLiquidMesh;

	private GameObject oldLiquidMesh;

	private GameObject newLiquidMesh_SB;

	private GameObject oldLiquidMesh_SB;

	private GameObject newLiquidMesh_SB2;

	private GameObject oldLiquidMesh_SB2;

	private float old_LiquidV_SB;

	private float old_LiquidV_SB2;

	private float yeTi;

	private float pos;

	private GameObject InnerMeshGuan;

	private int isZheng;

	/// <summary>
	/// 0 is the first phase, 1 is the one-frame teardown and rebinding, and 2 is the extraction
	/// phase.
	/// </summary>
	private int state;

	/// <summary>
	/// Hint step from 0 to 5. Each step shows its message once and then waits for the next
	/// condition.
	/// </summary>
	private int tiShiState;

	public GameObject buttonCXSY;

	/// <summary>
	/// Localised texts cached in Start and shown by Update when the hint counter reaches 1 and 2.
	/// </summary>
	private string step2;

	private string content2;

	private string step3;

	private string content3;

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Awake()
	{
		// Loads the language table for the scene key before Start runs, because Start reads
		// Lab3D.languagesDic. The same key becomes currentSceneName, which CXSY reloads.
		Lab3D.LoadLanguages(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(137812));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Start()
	{
		// Camera start values for slot 1, applied by the initCamrea call below to the camera found
		// by name.
		Lab3D.labScene.initCameraPosition1 = new Vector3(-0.06f, 0.27f, -0.59f);
		Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.06f, 0.21f, 0f);
		Lab3D.labScene.initfieldOfView1 = 60f;
		Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
		Lab3D.labScene.initCamrea(GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2522)).GetComponent<Camera>(), 1);
		Lab3D.currentSceneName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(137812);
		Lab3D.currentSceneTitleName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(137838);
		Lab3D.currentSceneNotesName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(137856);
		Lab3D.titleNamePY = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(137942);
		buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0f);
		// A LabObject whose gmeObj matches none of the fields is left untouched. Fields such as
		// labFenCeng and labShaoBeiFC stay null here and are bound in state 1.
		foreach (LabObject item in Lab3D.labObjs)
		{
			if (item.gmeObj == gmeShaobei)
			{
				labShaoBei = item as LabObjectChem;
				labShaoBei.isMenuEnable = false;
				labShaoBei.labRongQi.speedXiShuQD = 5f;
			}
			else if (item.gmeObj == gmeShaobei2)
			{
				// Menu entries from index 2 onward are set to 0, and entries 0 and 1 keep their
				// state. The same is done for the other beaker and for the graduated cylinder.
				for (int c = 2; c < item.labMenu.iCount; c++)
				{
					item.labMenu.iMenuState[c] = 0;
				}
				labShaobei2 = item as LabObjectChem;
				labShaobei2.labRongQi.speedXiShuQD = 5f;
			}
			else if (item.gmeObj == gmeShaobei3)
			{
				for (int d = 2; d < item.labMenu.iCount; d++)
				{
					item.labMenu.iMenuState[d] = 0;
				}
				labShaobei3 = item as LabObjectChem;
				// Only this beaker and the test tube get isHydrogenion set.
				labShaobei3.chemContainer.isHydrogenion = true;
				labShaobei3.labRongQi.speedXiShuQD = 5f;
			}
			else if (item.gmeObj == gmeLiangTong)
			{
				for (int f = 2; f < item.labMenu.iCount; f++)
				{
					item.labMenu.iMenuState[f] = 0;
				}
				labLiangTong = item as LabObjectChem;
				labLiangTong.labRongQi.speedXiShuQD = 5f;
			}
			else if (item.gmeObj == gmeShiJiPingH2SO4)
			{
				labShiJiPingH2SO4 = item as LabObjectChem;
				// Each dropper holds the same concentration as its bottle. For example, 0.15 / 50
				// ml = 0.003 per ml here and 0.006 / 2 ml = 0.003 in the dropper. The starch pair
				// works out to 0.002 per ml and the H2O2 pair to 0.03 g per ml.
				labShiJiPingH2SO4.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(92386), 0.15f);
				labShiJiPingH2SO4.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 50f);
			}
			else if (item.gmeObj == gmeShiJiPingDiGuanH2SO4)
			{
				labShiJiPingDiGuanH2SO4 = item as LabObjectChem;
				labShiJiPingDiGuanH2SO4.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(92386), 0.006f);
				labShiJiPingDiGuanH2SO4.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 2f);
			}
			else if (item.gmeObj == gmeShiJiPingH2O)
			{
				labShiJiPingH2O = item as LabObjectChem;
				labShiJiPingH2O.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 50f);
				labShiJiPingH2O.labRongQi.speedXiShuQD = 5f;
			}
			else if (item.gmeObj == gmeShiJiPingDiGuanH2O)
			{
				labShiJiPingDiGuanH2O = item as LabObjectChem;
				labShiJiPingDiGuanH2O.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 2f);
			}
			else if (item.gmeObj == gmeShiJiPingC2H5OH)
			{
				labShiJiPingC2H5OH = item as LabObjectChem;
				labShiJiPingC2H5OH.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(93170), 50f);
			}
			else if (item.gmeObj == gmeShiJiPingDiGuanC2H5OH)
			{
				labShiJiPingDiGuanC2H5OH = item as LabObjectChem;
				labShiJiPingDiGuanC2H5OH.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(93170), 2f);
			}
			else if (item.gmeObj == gmeShiJiPingDianFen)
			{
				labShiJiPingDianFen = item as LabObjectChem;
				labShiJiPingDianFen.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 50f);
				labShiJiPingDianFen.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(122304), 0.1f);
			}
			else if (item.gmeObj == gmeShiJiPingDiGuanDianFen)
			{
				labShiJiPingDiGuanDianFen = item as LabObjectChem;
				labShiJiPingDiGuanDianFen.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 2f);
				labShiJiPingDiGuanDianFen.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(122304), 0.004f);
			}
			else if (item.gmeObj == gmeShiJiPingH2O2)
			{
				labShiJiPingH2O2 = item as LabObjectChem;
				labShiJiPingH2O2.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 50f);
				labShiJiPingH2O2.chemContainer.AddYP_By_g(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(86098), 1.5f);
			}
			else if (item.gmeObj == gmeShiJiPingDiGuanH2O2)
			{
				labShiJiPingDiGuanH2O2 = item as LabObjectChem;
				labShiJiPingDiGuanH2O2.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 2f);
				labShiJiPingDiGuanH2O2.chemContainer.AddYP_By_g(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(86098), 0.06f);
			}
			else if (item.gmeObj == gmeLouDou)
			{
				labLouDou = item as LabObjectChem;
				labLouDou.isMenuEnable = false;
			}
			else if (item.gmeObj == gmeGanGuo)
			{
				labGanGuo = item as LabObjectChem;
				// Sets the cooling rate of the crucible's CanBeFired_S, which affects how quickly
				// the temperature check in Update can be met.
				labGanGuo.gmeObj.GetComponentInChildren<CanBeFired_S>().ColdSpeed = 10f;
				labGanGuo.isMenuEnable = false;
			}
			else if (item.gmeObj == gmeTieJiaTai)
			{
				labTieJiaTai = item;
				labTieJiaTai.intDates[0] = 0;
				labTieJiaTai.isMenuEnable = false;
			}
			else if (item.gmeObj == gmeBoLiBang)
			{
				labBoLiBang = item as LabObjectChem;
			}
			else if (item.gmeObj == gmeLvZhi)
			{
				labLvZhi = item as LabObjectChem;
			}
			else if (item.gmeObj == gmeShiGuan)
			{
				labShiGuan = item as LabObjectChem;
				labShiGuan.isMenuEnable = false;
				labShiGuan.chemContainer.isHydrogenion = true;
			}
			else if (item.gmeObj == gmeSanJiaoJia)
			{
				labSanJiaoJia = item;
			}
			else if (item.gmeObj == gmeShiMianTalretec)
			{
				labShiMianTalretec = item;
			}
			else if (item.gmeObj == gmeNiSanJiao)
			{
				labNiSanJiao = item;
			}
			else if (item.gmeObj == gmeHuoChaiHe)
			{
				labHuoChaiHe = item;
			}
			else if (item.gmeObj == gmeJiuJingDeng)
			{
				labJiuJingDeng = item;
			}
			else if (item.gmeObj == gmeNieZi)
			{
				labNieZi = item;
			}
			else if (item.gmeObj == gmeShiGuanZhiJia)
			{
				labShiGuanZhiJia = item;
			}
		}
		// Shows the first instruction. The texts for steps 2 and 3 are cached below for later use.
		_MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(106976)], Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(106906)]);
		Lab3D.mouseState = MouseState.None;
		buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(107036)];
		step2 = Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(106988)];
		content2 = Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(106920)];
		step3 = Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(107000)];
		content3 = Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(106934)];
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Update()
	{
		if (state == 0)
		{
			if (tiShiState == 0)
			{
				// Step 0→1 needs more than 0.01 of entry 122132 in the crucible and a temperature
				// below 50. For example, 0.02 at 45 advances, while 0.02 at 60 keeps waiting.
				// GetYPIndex returns -1 for an absent entry, so it is checked before the array is
				// indexed.
				if (labGanGuo.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(122132)) != -1 && labGanGuo.chemContainer.yp_mol[labGanGuo.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(122132))] > 0.01f && labGanGuo.chemContainer.wendu < 50f)
				{
					tiShiState = 1;
					_MessageTiShi_S._instance.ShowMessage(step2, content2);
				}
			}
			else if (tiShiState == 1)
			{
				// Step 1→2 needs both entries to be present in the funnel, with no minimum amount.
				if (labLouDou.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(122132)) != -1 && labLouDou.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(122320)) != -1)
				{
					tiShiState = 2;
					_MessageTiShi_S._instance.ShowMessage(step3, content3);
				}
			}
			else if (tiShiState == 2)
			{
				if (labShaobei3.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73514)) != -1)
				{
					tiShiState = 3;
					// Unlike steps 2 and 3, this message passes the looked-up strings directly
					// rather than through Lab3D.languagesDic.
					_MessageTiShi_S._instance.ShowMessage(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(137960), vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(137970));
				}
			}
			else if (tiShiState == 3)
			{
				if (labShiGuan.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73592)) != -1)
				{
					tiShiState = 4;
					_MessageTiShi_S._instance.ShowMessage(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(138018), vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(138028));
				}
			}
			// Runs every frame of state 0 whatever the hint step is.
			CheckShaoBei(labShaobei2);
			CheckShaoBei(labShaobei3);
			if (labShiGuan.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73592)) != -1)
			{
				// At about 60 frames a second, the 3-second threshold takes about 180 frames of
				// the test tube holding the entry.
				timer += Time.deltaTime;
				if (timer >= 3f)
				{
					state = 1;
				}
			}
			if (labShaobei3.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73592)) != -1)
			{
				isHaveDianFen = true;
			}
		}
		else if (state == 1)
		{
			// State is set to 2 before the teardown so that this block runs for exactly one frame.
			state = 2;
			Lab3D.DeleteLabObject(labShaoBei.name);
			Lab3D.DeleteLabObject(labShaobei2.name);
			Lab3D.DeleteLabObject(labShaobei3.name);
			Lab3D.DeleteLabObject(labLiangTong.name);
			Lab3D.DeleteLabObject(labShiJiPingH2SO4.name);
			Lab3D.DeleteLabObject(labShiJiPingDiGuanH2SO4.name);
			Lab3D.DeleteLabObject(labShiJiPingH2O.name);
			Lab3D.DeleteLabObject(labShiJiPingDiGuanH2O.name);
			Lab3D.DeleteLabObject(labShiJiPingC2H5OH.name);
			Lab3D.DeleteLabObject(labShiJiPingDiGuanC2H5OH.name);
			Lab3D.DeleteLabObject(labShiJiPingDianFen.name);
			Lab3D.DeleteLabObject(labShiJiPingDiGuanDianFen.name);
			Lab3D.DeleteLabObject(labShiJiPingH2O2.name);
			Lab3D.DeleteLabObject(labShiJiPingDiGuanH2O2.name);
			Lab3D.DeleteLabObject(labLouDou.name);
			Lab3D.DeleteLabObject(labGanGuo.name);
			Lab3D.DeleteLabObject(labBoLiBang.name);
			Lab3D.DeleteLabObject(labJiuJingDeng.name);
			Lab3D.DeleteLabObject(labSanJiaoJia.name);
			Lab3D.DeleteLabObject(labNieZi.name);
			Lab3D.DeleteLabObject(labNiSanJiao.name);
			Lab3D.DeleteLabObject(labHuoChaiHe.name);
			// Links are cleared before the asbestos gauze, filter paper, test tube, rack and iron
			// stand are deleted. The existing order keeps this.
			Lab3D.RemoveAllLinkeds();
			Lab3D.DeleteLabObject(labShiMianTalretec.name);
			Lab3D.DeleteLabObject(labLvZhi.name);
			Lab3D.DeleteLabObject(labShiGuan.name);
			Lab3D.DeleteLabObject(labShiGuanZhiJia.name);
			Lab3D.DeleteLabObject(labTieJiaTai.name);
			// Removes every remaining entry whose name lacks the prefix. The index advances only
			// when an entry is kept, because RemoveAt shifts later entries down. For example, with
			// [kept, X, kept] the index goes 0→1, X is removed, the second kept entry moves to
			// index 1 and is kept, and the loop ends at 2.
			int a = 0;
			while (a < Lab3D.labObjs.Count)
			{
				if (Lab3D.labObjs[a].name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940)))
				{
					a++;
				}
				else
				{
					Lab3D.labObjs.RemoveAt(a);
				}
			}
			// The second-phase objects are activated and the player state is refreshed before the
			// binding loop. State 2 dereferences labShaoBei_1, labShaoBei_2, labFenYeLD,
			// labFenCeng and labShaoBeiFC, so each of them must be matched here.
			gmeShaoBei_1.SetActive(true);
			gmeShaoBei_2.SetActive(true);
			gmeFenYeLD.SetActive(true);
			gmeTieJiaTai2.SetActive(true);
			gmeXiKouPing.SetActive(true);
			Lab3D.UpdatePlayerAndPlayerControl();
			foreach (LabObject item in Lab3D.labObjs)
			{
				if (item.gmeObj == gmeShaoBei_1)
				{
					labShaoBei_1 = item as LabObjectChem;
					labShaoBei_1.isMenuEnable = false;
				}
				else if (item.gmeObj == gmeShaoBei_2)
				{
					for (int d = 3; d < item.labMenu.iCount; d++)
					{
						item.labMenu.iMenuState[d] = (int)EnumMenuState.Hide;
					}
					labShaoBei_2 = item as LabObjectChem;
					// The beaker starts with 0.0125 of entry 73514 in 10 ml of entry 31698. It
					// gets 0.25 of entry 122304 only if the first phase latched isHaveDianFen.
					labShaoBei_2.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73514), 0.0125f);
					labShaoBei_2.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 10f);
					labShaoBei_2.labRongQi.speedXiShuQD = 1f;
					if (isHaveDianFen)
					{
						labShaoBei_2.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(122304), 0.25f);
					}
				}
				else if (item.gmeObj == gmeFenYeLD)
				{
					labFenYeLD = item as LabObjectChem;
					labFenYeLD.isMenuEnable = false;
					// Found by name prefix. State 2 zeroes its slider when the funnel has drained
					// its lower layer.
					gmeSlider_VR = Lab3D.GetChildGameObjectStartsWith(gmeFenYeLD, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(35032));
				}
				else if (item.gmeObj == gmeXiKouPing)
				{
					labXiKouPing = item as LabObjectChem;
					labXiKouPing.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(107670), 40f);
					// Scales the existing coefficient rather than replacing it, so a value of 1
					// becomes 0.15.
					labXiKouPing.labRongQi.speedXiShuQD *= 0.15f;
				}
				else if (item.gmeObj == gmeTieJiaTai2)
				{
					labTieJiaTai2 = item;
					item.intDates[1] = 1;
					item.intDates[0] = 0;
					item.intDates[2] = 0;
					item.isMenuEnable = false;
				}
				else if (item.gmeObj == gmeFenCeng)
				{
					labFenCeng = item as LabObjectChem;
				}
				else if (item.gmeObj == gmeShaoBeiFC)
				{
					labShaoBeiFC = item as LabObjectChem;
				}
				else if (item.gmeObj == gmeShaoBeiFC2)
				{
					labShaoBeiFC2 = item as LabObjectChem;
				}
			}
		}
		else if (state == 2)
		{
			// Step 4→5 needs the beaker to be shaken while it holds entry 107670.
			if (tiShiState == 4 && labShaoBei_2.labRongQi.isZhenDang && labShaoBei_2.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(107670)) != -1)
			{
				tiShiState = 5;
				_MessageTiShi_S._instance.ShowMessage(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(138090), vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(138100));
			}
			if (labFenYeLD.chemContainer.liquidV > 0f)
			{
				if (num_CCl4 == -1)
				{
					// Once the funnel has liquid, each index is looked up while it is still -1.
					// num_H2O is looked up only together with num_I2.
					num_CCl4 = labFenYeLD.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(107670));
				}
				if (num_I2 == -1)
				{
					num_I2 = labFenYeLD.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73514));
					num_H2O = labFenYeLD.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698));
				}
			}
			// The funnel is filling. The cut mesh is redrawn, and the volume gain is added to
			// labFenCeng as entry 31698, together with any cached entry 73514, which is then
			// removed from the funnel. For example, if old_LiquidV is 10 and liquidV is now 14, 4
			// ml are added.
			if (newLiquidMesh != null && labFenYeLD.chemContainer.liquidV > old_LiquidV)
			{
				LabMesh.CreatCutMesh(-1, labFenYeLD.labRongQi.forceDeg, labFenYeLD.labRongQi.cutPlanePosition, oldLiquidMesh.GetComponent<MeshFilter>().mesh, newLiquidMesh.GetComponent<MeshFilter>().mesh);
				newLiquidMesh.GetComponent<MeshRenderer>().material.color = oldLiquidMesh.GetComponent<MeshRenderer>().material.color;
				yeTi += labFenYeLD.chemContainer.liquidV - old_LiquidV;
				labFenCeng.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), labFenYeLD.chemContainer.liquidV - old_LiquidV);
				if (num_I2 != -1)
				{
					labFenCeng.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73514), labFenYeLD.chemContainer.yp_mol[num_I2]);
					labFenYeLD.chemContainer.RemoveYP(num_H2O);
					labFenYeLD.chemContainer.RemoveYP(labFenYeLD.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73514)));
					num_H2O = -1;
					num_I2 = -1;
					LabRongQi.UpdateChemContainer(labFenYeLD.chemContainer, 0f);
				}
				// The baseline becomes the volume of entry 107670 alone rather than the total
				// liquidV.
				old_LiquidV = labFenYeLD.chemContainer.yp_tiji[labFenYeLD.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(107670))];
			}
			else if (newLiquidMesh != null && labFenYeLD.chemContainer.liquidV < old_LiquidV)
			{
				// The funnel is draining. The same volume leaves labFenCeng with no target
				// container, so if the funnel drops from 10 to 7, then 3 leaves labFenCeng.
				LabRongQi.SendYaoPin(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31242), labFenCeng.chemContainer, null, old_LiquidV - labFenYeLD.chemContainer.liquidV);
				LabMesh.CreatCutMesh(-1, labFenYeLD.labRongQi.forceDeg, labFenYeLD.labRongQi.cutPlanePosition, oldLiquidMesh.GetComponent<MeshFilter>().mesh, newLiquidMesh.GetComponent<MeshFilter>().mesh);
				old_LiquidV = labFenYeLD.chemContainer.liquidV;
				// Once the funnel is empty but labFenCeng still holds liquid, the clone mesh is
				// destroyed and all of labFenCeng's liquid is sent into the funnel. Unity's == on
				// a destroyed object returns true once the deferred Destroy has run, so the block
				// below rebuilds the clone later.
				if (labFenYeLD.chemContainer.liquidV == 0f && labFenCeng.chemContainer.liquidV != 0f)
				{
					UnityEngine.Object.Destroy(newLiquidMesh);
					LabRongQi.SendYaoPin(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31242), labFenCeng.chemContainer, labFenYeLD.chemContainer, labFenCeng.chemContainer.all_yeti_tiji);
					old_LiquidV = labFenCeng.chemContainer.all_yeti_tiji;
				}
			}
			// Runs once all three indices are known. It moves the funnel's whole liquidV as entry
			// 31698, plus the amount of entry 73514, into labFenCeng. It then resets the two
			// indices, so this repeats only after they are found again.
			if (num_CCl4 != -1 && num_I2 != -1 && num_H2O != -1)
			{
				old_LiquidV = labFenYeLD.chemContainer.yp_tiji[labFenYeLD.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(107670))];
				if (old_LiquidV > 0f)
				{
					labFenCeng.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), labFenYeLD.chemContainer.liquidV);
					labFenCeng.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73514), labFenYeLD.chemContainer.yp_mol[num_I2]);
					// Masses are zeroed before the entries are removed; RemoveYP then shifts the
					// later entries and their amounts down into the freed slots.
					labFenYeLD.chemContainer.yp_zhiliang[num_H2O] = 0f;
					labFenYeLD.chemContainer.yp_zhiliang[num_I2] = 0f;
					labFenYeLD.chemContainer.RemoveYP(num_H2O);
					labFenYeLD.chemContainer.RemoveYP(labFenYeLD.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73514)));
					num_H2O = -1;
					num_I2 = -1;
					// First time only: the liquid child is cloned into the same parent at local
					// origin with the same rotation, and the original is moved 100 units along
					// world x.
					if (newLiquidMesh == null)
					{
						oldLiquidMesh = Lab3D.GetChildGameObjectByName(gmeFenCeng, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916));
						newLiquidMesh = UnityEngine.Object.Instantiate(oldLiquidMesh);
						newLiquidMesh.transform.SetParent(oldLiquidMesh.transform.parent);
						newLiquidMesh.transform.localPosition = new Vector3(0f, 0f, 0f);
						newLiquidMesh.transform.rotation = oldLiquidMesh.transform.rotation;
						oldLiquidMesh.transform.position += new Vector3(100f, 0f, 0f);
					}
					// Both containers are recomputed after their arrays were edited directly.
					LabRongQi.UpdateChemContainer(labFenYeLD.chemContainer, 0f);
					LabRongQi.UpdateChemContainer(labFenCeng.chemContainer, 0f);
				}
			}
			// The helper beaker copies the first beaker's isTalmeRel flag. When the flag changes
			// it is also told to redraw everything.
			if (labShaoBeiFC.labRongQi.isTalmeRel != labShaoBei_1.labRongQi.isTalmeRel)
			{
				labShaoBeiFC.labRongQi.isReDrawAll = true;
			}
			labShaoBeiFC.labRongQi.isTalmeRel = labShaoBei_1.labRongQi.isTalmeRel;
			// Mirrors the funnel's filling branch for labShaoBei_1 → labShaoBeiFC, with
			// old_LiquidV_SB as the baseline.
			if (newLiquidMesh_SB != null && labShaoBei_1.chemContainer.liquidV > old_LiquidV_SB)
			{
				LabMesh.CreatCutMesh(-1, labShaoBei_1.labRongQi.forceDeg, labShaoBei_1.labRongQi.cutPlanePosition, oldLiquidMesh_SB.GetComponent<MeshFilter>().mesh, newLiquidMesh_SB.GetComponent<MeshFilter>().mesh);
				newLiquidMesh_SB.GetComponent<MeshRenderer>().material.color = oldLiquidMesh_SB.GetComponent<MeshRenderer>().material.color;
				labShaoBeiFC.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), labShaoBei_1.chemContainer.liquidV - old_LiquidV_SB);
				if (labShaoBei_1.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698)) != -1)
				{
					labShaoBeiFC.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73514), labShaoBei_1.chemContainer.yp_mol[labShaoBei_1.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73514))]);
					labShaoBei_1.chemContainer.RemoveYP(labShaoBei_1.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698)));
					labShaoBei_1.chemContainer.RemoveYP(labShaoBei_1.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73514)));
				}
				old_LiquidV_SB = labShaoBei_1.chemContainer.yp_tiji[labShaoBei_1.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(107670))];
			}
			if (labShaoBei_1.chemContainer.liquidV > 0f)
			{
				int indexCCl4 = labShaoBei_1.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(107670));
				int indexH2O = labShaoBei_1.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698));
				// Runs only when both entries are present with positive amounts. All liquid volume
				// is copied to labShaoBeiFC as entry 31698, plus the amount of entry 73514.
				// Afterwards the mol and mass of both are zeroed rather than removed, so their
				// index slots stay in place.
				if (indexH2O != -1 && indexCCl4 != -1 && labShaoBei_1.chemContainer.yp_mol[indexH2O] > 0f && labShaoBei_1.chemContainer.yp_mol[indexCCl4] > 0f)
				{
					int indexI2 = labShaoBei_1.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73514));
					labShaoBeiFC.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), labShaoBei_1.chemContainer.all_yeti_tiji);
					labShaoBeiFC.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73514), labShaoBei_1.chemContainer.yp_mol[indexI2]);
					old_LiquidV_SB = labShaoBei_1.chemContainer.yp_tiji[labShaoBei_1.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(107670))];
					if (newLiquidMesh_SB == null)
					{
						oldLiquidMesh_SB = Lab3D.GetChildGameObjectByName(gmeShaoBeiFC, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916));
						newLiquidMesh_SB = UnityEngine.Object.Instantiate(oldLiquidMesh_SB);
						newLiquidMesh_SB.transform.SetParent(oldLiquidMesh_SB.transform.parent);
						newLiquidMesh_SB.transform.localPosition = new Vector3(0f, 0f, 0f);
						newLiquidMesh_SB.transform.rotation = oldLiquidMesh_SB.transform.rotation;
						oldLiquidMesh_SB.transform.position += new Vector3(100f, 0f, 0f);
					}
					labShaoBei_1.chemContainer.yp_mol[indexH2O] = 0f;
					labShaoBei_1.chemContainer.yp_zhiliang[indexH2O] = 0f;
					labShaoBei_1.chemContainer.yp_mol[indexI2] = 0f;
					labShaoBei_1.chemContainer.yp_zhiliang[indexI2] = 0f;
					LabRongQi.UpdateChemContainer(labShaoBei_1.chemContainer, 0f);
				}
			}
			if (newLiquidMesh != null)
			{
				// Keeps the clone's colour in step with the hidden original every frame.
				newLiquidMesh.GetComponent<MeshRenderer>().material.color = oldLiquidMesh.GetComponent<MeshRenderer>().material.color;
			}
			// When the funnel holds entry 107702 and has none of entry 107670 left, fSwitch2 is
			// zeroed. The on-screen slider is reset only if the funnel was the last selected
			// object, and the VR slider only if it is active.
			if (labFenYeLD.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(107702)) != -1 && labFenYeLD.chemContainer.yp_mol[labFenYeLD.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(107670))] <= 0f)
			{
				labFenYeLD.fSwitch2 = 0f;
				if (Lab3D.lastSelectedGmeObjName == labFenYeLD.name)
				{
					GameObject slider = GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(34964));
					if (slider != null)
					{
						slider.GetComponentInChildren<Slider>().value = 0f;
					}
				}
				if (gmeSlider_VR.activeSelf)
				{
					gmeSlider_VR.GetComponentInChildren<Slider>().value = 0f;
				}
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void CXSY()
	{
		// Clears links and resets Lab3D's state before reloading the scene name set in Start.
		// buttonCXSY's label text is also set in Start.
		Lab3D.RemoveAllLinkeds();
		Lab3D.Init1();
		SceneManager.LoadScene(Lab3D.currentSceneName);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void CheckShaoBei(LabObjectChem lab)
	{
		// Children are looked up again on every call, so the shared fields follow the beaker being
		// checked.
		boLiBangJiaoBan = Lab3D.GetChildGameObjectByName(lab.gmeObj, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(106816));
		psShaoBeiChenDianTypeA = Lab3D.GetChildGameObjectByName(lab.gmeObj, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31796)).GetComponent<ParticleSystem>();
		// Nothing happens unless the beaker holds both entries.
		if (lab.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(122132)) == -1 || lab.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698)) == -1)
		{
			return;
		}
		// This test is also true for a zero amount of entry 31698. In that case any precipitate
		// particles are set to shrink at 0.0008, and the rest of the checks are skipped.
		if (!(lab.chemContainer.yp_mol[lab.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698))] > 0f))
		{
			if (psShaoBeiChenDianTypeA.particleCount > 0)
			{
				lab.chemContainer.chendian_mol_reduce[lab.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(122132))] = 0.0008f;
			}
			return;
		}
		// Once more than 0.004 of entry 122320 is present during stirring, stirring stops. The
		// hidden stir child and the shared glass rod are dropped to 0.005 above the beaker and
		// held with LIMIT_FIXED.
		if (lab.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(122320)) != -1)
		{
			if (lab.chemContainer.yp_mol[lab.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(122320))] > 0.004f && lab.labRongQi.isJiaoBan)
			{
				boLiBangJiaoBan.SetActive(false);
				gmeBoLiBang.transform.position = new Vector3(gmeBoLiBang.transform.position.x, lab.gmeObj.transform.position.y + 0.005f, gmeBoLiBang.transform.position.z);
				labBoLiBang.limitEXType = ConstLimit.LIMIT_FIXED;
				lab.labRongQi.isJiaoBan = false;
			}
		}
		else if (lab.chemContainer.wendu > 30f)
		{
			boLiBangJiaoBan.SetActive(true);
			gmeBoLiBang.transform.position = new Vector3(gmeBoLiBang.transform.position.x, 1000f, gmeBoLiBang.transform.position.z);
			lab.labRongQi.isJiaoBan = true;
		}
		if (lab.chemContainer.wendu > 98f)
		{
			// Above 98 degrees this adds 0.001 per second independently of frame rate. About 4 s
			// above 98 therefore passes the 0.004 threshold that stops stirring.
			lab.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(122320), 0.001f * Time.deltaTime);
		}
		// While stirring, or at 100 degrees or more, precipitate is added at 0.0002 until there
		// are 500 particles, and then reduced slowly at 0.0001. Otherwise any existing particles
		// shrink at 0.0008.
		if (lab.labRongQi.isJiaoBan || lab.chemContainer.wendu >= 100f)
		{
			if (psShaoBeiChenDianTypeA.particleCount >= 500)
			{
				lab.chemContainer.chendian_mol_reduce[lab.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(122132))] = 0.0001f;
			}
			else
			{
				lab.chemContainer.chendian_mol_add[lab.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(122132))] = 0.0002f;
			}
		}
		else if (psShaoBeiChenDianTypeA.particleCount > 0)
		{
			lab.chemContainer.chendian_mol_reduce[lab.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(122132))] = 0.0008f;
		}
	}
}
