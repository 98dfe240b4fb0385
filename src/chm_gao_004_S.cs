/*
 * Runs a Unity lab scene in which the funnel gmeFenYeLD is filled from two dropper bottles, shaken
 * by a scripted animation, and liquid that reaches the two beakers is split the same way. Start
 * caches the LabObjectChem wrappers by matching Lab3D.labObjs against the public objects and seeds
 * the bottles. Update then moves the "H2O" and "I2" entries out of the funnel and beakers into
 * companion containers (labFenCeng, labShaoBeiFC, labShaoBeiFC2). Their cloned liquid meshes are
 * re-cut each time to follow the real vessel. YaoHuang starts the integer state machine in num,
 * which Update and LateUpdate advance together, and CXSY reloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Valve.VR;

public partial class chm_gao_004_S : MonoBehaviour
{
	public GameObject gmeFenYeLD;
	public GameObject gmeXikouPing_1;
	public GameObject gmeXikouPing_2;
	public GameObject gmeLiangTong;
	public GameObject gmeShaoBei;
	public GameObject gmeShaoBei2;
	public GameObject gmeTieJiaTai;


	/// <summary>
	/// Wrappers are found in Start by matching gmeObj against the public objects; Update reads most
	/// of them every frame without null checks, so each must be registered in Lab3D.labObjs.
	/// </summary>
	private LabObjectChem labFenYeLD;
	private LabObjectChem labXiKouPing_1;
	private LabObjectChem labXiKouPing_2;
	private LabObjectChem labShaoBei;
	private LabObjectChem labShaoBei2;
	/// <summary>
	/// True while funnel menu entries from index 4 up are enabled; the flag makes the menu loops in
	/// Update run only once per change.
	/// </summary>
	private bool canShowPoPMenu;
	private Vector3 startPos;
	private LabObject labTieJiaTai;
	public GameObject gmeFenCeng;//分层液
	private LabObjectChem labFenCeng;
	/// <summary>
	/// Child whose name starts with "Slider_VR"; its slider is reset to 0 when the funnel's
	/// "Liquid" runs out after CCl4 has appeared.
	/// </summary>
	private GameObject gmeSlider_VR;
	private Mesh LiquidMesh_FC;

	public GameObject gmeShaoBeiFC;//废液
	private LabObjectChem labShaoBeiFC;
	public GameObject gmeShaoBeiFC2;//废液
	private LabObjectChem labShaoBeiFC2;
	/// <summary>
	/// Shake progress used as the lerp factor for funnel position and liquid tilt; it can pass 1 or
	/// drop below 0 because the step is added before the check, but both Lerp calls clamp it.
	/// </summary>
	private float pos;
	public GameObject buttonCXSY;
	private string strHint1;
	private string strHint2;
	private string strStep1;
	private string strStep2;
	private string strStep3;
	private string strBuZhou1;
	private string strBuZhou2;
	private string strBuZhou3;
	/// <summary>
	/// Holds the index of the "Liquid" entry, not "CCl4"; -1 until the funnel first holds liquid.
	/// num_I2 and num_H2O are looked up together and reset to -1 once those entries leave the
	/// funnel.
	/// </summary>
	private int num_CCl4 = -1;
	private int num_I2 = -1;
	private int num_H2O = -1;
	/// <summary>
	/// Funnel volume at the last handled frame; Update compares liquidV against it to find how much
	/// was added or drained.
	/// </summary>
	private float old_LiquidV;
	/// <summary>
	/// Clone of labFenCeng's "YaoPin_Net" child that shows the split liquid; the original is parked
	/// 100 units along x and stays the source mesh and colour for each re-cut.
	/// </summary>
	private GameObject newLiquidMesh;
	private GameObject oldLiquidMesh;
	private GameObject newLiquidMesh_SB;
	private GameObject oldLiquidMesh_SB;
	private float old_LiquidV_SB;
	private GameObject newLiquidMesh_SB2;
	private GameObject oldLiquidMesh_SB2;
	private float old_LiquidV_SB2;
	public GameObject buttonYH;
	public GameObject rotateAround;
	private bool isYaoHuang;
	private int isZheng;
	/// <summary>
	/// Animation state: -1 idle, 0 setup, 1 tilt, 2 to 9 and 12 to 20 shake half-strokes (even
	/// moves out, odd moves back), 10 starts a pause, 23 is held by LateUpdate until it sets 12, 21
	/// resets, and 22 is final.
	/// </summary>
	private int num = -1;

	void Awake()
	{
		// Runs before Start, which reads Lab3D.languagesDic; every key read there must exist for
		// this scene name.
		Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
	}

	// Use this for initialization
	void Start()
	{
		Lab3D.labScene.initCameraPosition1 = new Vector3(-0.01f, 0.24f, -0.52f);
		Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.01f, 0.22f, 0.01f);
		Lab3D.labScene.initfieldOfView1 = 60;
		Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);
		Lab3D.labScene.initCamrea(GameObject.Find("CameraTongYong_s1").GetComponent<Camera>(), 1);

		// CXSY reloads the scene by this name, so it must match a scene in the build.
		Lab3D.currentSceneName = "chm_net_gao_004_S";//当前场景名称。
		Lab3D.currentSceneTitleName = "Notes_Net_s4_1_1";
		Lab3D.currentSceneNotesName = "Notes_unit4_4_4";
		Lab3D.titleNamePY = "unit4_4_41";

		buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);
		buttonYH.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 40);

		// Objects are matched by reference; continue skips the remaining checks, so an object
		// assigned to two public fields only gets the first matching setup.
		foreach (LabObject labObject in Lab3D.labObjs)
		{
			if (labObject.gmeObj == gmeFenYeLD)
			{
				// Every funnel menu entry starts hidden; the CCl4 block at the end of Update
				// re-enables entries from index 4.
				for (int i = 0; i < labObject.labMenu.iCount; i++)
				{
					labObject.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
				}
				labFenYeLD = labObject as LabObjectChem;
				gmeSlider_VR = Lab3D.GetChildGameObjectStartsWith(gmeFenYeLD, "Slider_VR");
				continue;
			}

			if (labObject.gmeObj == gmeXikouPing_1)
			{
				labXiKouPing_1 = labObject as LabObjectChem;
				// Bottle 1 gets 0.05 I2 through AddYP plus 40 ml of H2O, bottle 2 gets 40 ml of
				// "Liquid"; Update splits the funnel contents by these exact names.
				labXiKouPing_1.chemContainer.AddYP("I2", 0.05f);
				labXiKouPing_1.chemContainer.AddYP_By_ml("H2O", 40);
				labXiKouPing_1.labRongQi.speedXiShuQD = 0.5f;
				continue;
			}

			if (labObject.gmeObj == gmeXikouPing_2)
			{
				labXiKouPing_2 = labObject as LabObjectChem;
				labXiKouPing_2.chemContainer.AddYP_By_ml("Liquid", 40);
				labXiKouPing_2.labRongQi.speedXiShuQD = 0.5f;
				continue;
			}

			if (labObject.gmeObj == gmeShaoBei)
			{
				labShaoBei = labObject as LabObjectChem;
				labShaoBei.isMenuEnable = false;
				continue;
			}

			if (labObject.gmeObj == gmeShaoBei2)
			{
				labShaoBei2 = labObject as LabObjectChem;
				labShaoBei2.isMenuEnable = false;
				continue;
			}
			if (labObject.gmeObj == gmeTieJiaTai)
			{
				labTieJiaTai = labObject;
				labObject.intDates[1] = 1;
				labObject.intDates[0] = 0;
				labObject.intDates[2] = 0;
				labObject.isMenuEnable = false;
				continue;
			}
			if (labObject.gmeObj == gmeFenCeng)
			{
				labFenCeng = labObject as LabObjectChem;
				continue;
			}
			if (labObject.gmeObj == gmeShaoBeiFC)
			{
				labShaoBeiFC = labObject as LabObjectChem;
				continue;
			}
			if (labObject.gmeObj == gmeShaoBeiFC2)
			{
				labShaoBeiFC2 = labObject as LabObjectChem;
				continue;
			}
		}

		Lab3D.mouseState = MouseState.None;

		strHint1 = Lab3D.languagesDic["Hint1"];
		strHint2 = Lab3D.languagesDic["Hint2"];
		strBuZhou1 = Lab3D.languagesDic["BuZhou1unit4_4_4"];
		strBuZhou2 = Lab3D.languagesDic["BuZhou2unit4_4_4"];
		strBuZhou3 = Lab3D.languagesDic["BuZhou3unit4_4_4"];
		strStep1 = Lab3D.languagesDic["Begin1"];
		strStep2 = Lab3D.languagesDic["Begin2"];
		strStep3 = Lab3D.languagesDic["Begin3"];

		buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["Again"];
		buttonYH.GetComponentInChildren<Text>().text = Lab3D.languagesDic["Again2"];
		// Hidden at start; Update sets this button's visibility every frame.
		buttonYH.SetActive(false);

		_MessageTiShi_S._instance.ShowMessage(strStep1, strBuZhou1);
	}

	// Update is called once per frame
	void Update()
	{
		// Indices are cached only while the funnel holds liquid; once all three are known, the
		// block further down moves H2O and I2 out.
		if (labFenYeLD.chemContainer.liquidV > 0)
		{//是否有液体
			if (num_CCl4 == -1)
			{
				num_CCl4 = labFenYeLD.chemContainer.GetYPIndex("Liquid");
			}
			if (num_I2 == -1)
			{
				num_I2 = labFenYeLD.chemContainer.GetYPIndex("I2");
				num_H2O = labFenYeLD.chemContainer.GetYPIndex("H2O");
			}
		}

		if (newLiquidMesh != null)
		{
			// Growth, e.g. old_LiquidV 20 and liquidV 25: 5 ml are added to labFenCeng as H2O, the
			// overlay is re-cut to the funnel's tilt and cut plane, and any newly arrived I2 moves
			// across too.
			if (labFenYeLD.chemContainer.liquidV > old_LiquidV)
			{
				LabMesh.CreatCutMesh(-1, labFenYeLD.labRongQi.forceDeg, labFenYeLD.labRongQi.cutPlanePosition, oldLiquidMesh.GetComponent<MeshFilter>().mesh, newLiquidMesh.GetComponent<MeshFilter>().mesh);
				newLiquidMesh.GetComponent<MeshRenderer>().material.color = oldLiquidMesh.GetComponent<MeshRenderer>().material.color;
				yeTi += labFenYeLD.chemContainer.liquidV - old_LiquidV;
				labFenCeng.chemContainer.AddYP_By_ml("H2O", labFenYeLD.chemContainer.liquidV - old_LiquidV);
				if (num_I2 != -1)
				{
					labFenCeng.chemContainer.AddYP("I2", labFenYeLD.chemContainer.yp_mol[num_I2]);
					// H2O is removed first and the I2 index is looked up again afterwards, because
					// RemoveYP shifts every later entry (with its amounts) down by one. Reusing num_I2
					// here could remove the wrong entry.
					labFenYeLD.chemContainer.RemoveYP(num_H2O);
					labFenYeLD.chemContainer.RemoveYP(labFenYeLD.chemContainer.GetYPIndex("I2"));
					num_H2O = -1;
					num_I2 = -1;
					LabRongQi.UpdateChemContainer(labFenYeLD.chemContainer, 0);
				}
				// The baseline is only the "Liquid" entry's volume, since any H2O and I2 have just
				// been taken out of the funnel.
				old_LiquidV = labFenYeLD.chemContainer.yp_tiji[labFenYeLD.chemContainer.GetYPIndex("Liquid")];
			}
			else if (labFenYeLD.chemContainer.liquidV < old_LiquidV)
			{
				// Draining, e.g. 25 down to 18 ml: SendYaoPin with a null target takes the same 7
				// ml out of labFenCeng.
				LabRongQi.SendYaoPin("SendYaoPin", labFenCeng.chemContainer, null, old_LiquidV - labFenYeLD.chemContainer.liquidV);
				LabMesh.CreatCutMesh(-1, labFenYeLD.labRongQi.forceDeg, labFenYeLD.labRongQi.cutPlanePosition, oldLiquidMesh.GetComponent<MeshFilter>().mesh, newLiquidMesh.GetComponent<MeshFilter>().mesh);
				old_LiquidV = labFenYeLD.chemContainer.liquidV;
				// With the funnel empty but labFenCeng still holding liquid, the overlay is
				// destroyed and all of labFenCeng is sent into the funnel's container, which then
				// becomes the new baseline.
				if (labFenYeLD.chemContainer.liquidV == 0 && labFenCeng.chemContainer.liquidV != 0)
				{
					Destroy(newLiquidMesh);
					LabRongQi.SendYaoPin("SendYaoPin", labFenCeng.chemContainer, labFenYeLD.chemContainer, labFenCeng.chemContainer.all_yeti_tiji);
					old_LiquidV = labFenCeng.chemContainer.all_yeti_tiji;
				}
			}
		}

		// Runs when the funnel holds Liquid, I2 and H2O at once: all of liquidV is added to
		// labFenCeng as H2O ml together with the I2 mol, then both entries leave the funnel so
		// only "Liquid" stays there.
		if (num_CCl4 != -1 && num_I2 != -1 && num_H2O != -1)
		{
			old_LiquidV = labFenYeLD.chemContainer.yp_tiji[labFenYeLD.chemContainer.GetYPIndex("Liquid")];
			if (old_LiquidV > 0)
			{
				labFenCeng.chemContainer.AddYP_By_ml("H2O", labFenYeLD.chemContainer.liquidV);
				labFenCeng.chemContainer.AddYP("I2", labFenYeLD.chemContainer.yp_mol[num_I2]);
				labFenYeLD.chemContainer.yp_zhiliang[num_H2O] = 0;
				labFenYeLD.chemContainer.yp_zhiliang[num_I2] = 0;
				labFenYeLD.chemContainer.RemoveYP(num_H2O);
				labFenYeLD.chemContainer.RemoveYP(labFenYeLD.chemContainer.GetYPIndex("I2"));
				num_H2O = -1;
				num_I2 = -1;
				// First time only: clone labFenCeng's mesh object, place it at its parent's origin
				// with the original's rotation, and park the original 100 units along x; later
				// frames re-cut the clone from the parked original.
				if (newLiquidMesh == null)
				{
					oldLiquidMesh = Lab3D.GetChildGameObjectByName(gmeFenCeng, "YaoPin_Net");
					newLiquidMesh = Instantiate(oldLiquidMesh);
					newLiquidMesh.transform.SetParent(oldLiquidMesh.transform.parent);
					newLiquidMesh.transform.localPosition = new Vector3(0, 0, 0);
					newLiquidMesh.transform.rotation = oldLiquidMesh.transform.rotation;
					oldLiquidMesh.transform.position += new Vector3(100, 0, 0);
				}
				LabRongQi.UpdateChemContainer(labFenYeLD.chemContainer, 0);
				LabRongQi.UpdateChemContainer(labFenCeng.chemContainer, 0);
			}
		}

		// Mirrors the beaker's isTalmeRel onto its companion container and forces a full redraw
		// only on the frame the value changes.
		if (labShaoBeiFC.labRongQi.isTalmeRel != labShaoBei.labRongQi.isTalmeRel)
		{
			labShaoBeiFC.labRongQi.isReDrawAll = true;
		}
		labShaoBeiFC.labRongQi.isTalmeRel = labShaoBei.labRongQi.isTalmeRel;
		// Beaker growth works like the funnel's; the first split below only zeroes H2O and I2, so
		// on the first growth those entries are still present and get removed here.
		if (newLiquidMesh_SB != null && labShaoBei.chemContainer.liquidV > old_LiquidV_SB)
		{
			LabMesh.CreatCutMesh(-1, labShaoBei.labRongQi.forceDeg, labShaoBei.labRongQi.cutPlanePosition, oldLiquidMesh_SB.GetComponent<MeshFilter>().mesh, newLiquidMesh_SB.GetComponent<MeshFilter>().mesh);
			newLiquidMesh_SB.GetComponent<MeshRenderer>().material.color = oldLiquidMesh_SB.GetComponent<MeshRenderer>().material.color;
			labShaoBeiFC.chemContainer.AddYP_By_ml("H2O", labShaoBei.chemContainer.liquidV - old_LiquidV_SB);
			if (labShaoBei.chemContainer.GetYPIndex("H2O") != -1)
			{
				labShaoBeiFC.chemContainer.AddYP("I2", labShaoBei.chemContainer.yp_mol[labShaoBei.chemContainer.GetYPIndex("I2")]);
				labShaoBei.chemContainer.RemoveYP(labShaoBei.chemContainer.GetYPIndex("H2O"));
				labShaoBei.chemContainer.RemoveYP(labShaoBei.chemContainer.GetYPIndex("I2"));
			}
			old_LiquidV_SB = labShaoBei.chemContainer.yp_tiji[labShaoBei.chemContainer.GetYPIndex("Liquid")];
		}

		// First split in a beaker needs both H2O and Liquid with positive mol: all_yeti_tiji is
		// added as H2O ml to labShaoBeiFC, I2 mol is copied, and H2O and I2 amounts are zeroed in
		// place rather than removed.
		if (labShaoBei.chemContainer.liquidV > 0)
		{//是否有液体
			int indexLiquid = labShaoBei.chemContainer.GetYPIndex("Liquid");
			int indexH2O = labShaoBei.chemContainer.GetYPIndex("H2O");
			if (indexH2O != -1 && indexLiquid != -1 && labShaoBei.chemContainer.yp_mol[indexH2O] > 0 && labShaoBei.chemContainer.yp_mol[indexLiquid] > 0)
			{
				int indexI2 = labShaoBei.chemContainer.GetYPIndex("I2");
				labShaoBeiFC.chemContainer.AddYP_By_ml("H2O", labShaoBei.chemContainer.all_yeti_tiji);
				labShaoBeiFC.chemContainer.AddYP("I2", labShaoBei.chemContainer.yp_mol[indexI2]);
				labShaoBei.chemContainer.yp_mol[indexH2O] = 0;
				labShaoBei.chemContainer.yp_zhiliang[indexH2O] = 0;
				labShaoBei.chemContainer.yp_mol[indexI2] = 0;
				labShaoBei.chemContainer.yp_zhiliang[indexI2] = 0;
				LabRongQi.UpdateChemContainer(labShaoBei.chemContainer, 0);
				old_LiquidV_SB = labShaoBei.chemContainer.yp_tiji[labShaoBei.chemContainer.GetYPIndex("Liquid")];
				if (newLiquidMesh_SB == null)
				{
					oldLiquidMesh_SB = Lab3D.GetChildGameObjectByName(gmeShaoBeiFC, "YaoPin_Net");
					newLiquidMesh_SB = Instantiate(oldLiquidMesh_SB);
					newLiquidMesh_SB.transform.SetParent(oldLiquidMesh_SB.transform.parent);
					newLiquidMesh_SB.transform.localPosition = new Vector3(0, 0, 0);
					newLiquidMesh_SB.transform.rotation = oldLiquidMesh_SB.transform.rotation;
					oldLiquidMesh_SB.transform.position += new Vector3(100, 0, 0);
				}
			}
		}

		// Same handling for labShaoBei2 and its companion labShaoBeiFC2.
		if (labShaoBeiFC2.labRongQi.isTalmeRel != labShaoBei2.labRongQi.isTalmeRel)
		{
			labShaoBeiFC2.labRongQi.isReDrawAll = true;
		}
		labShaoBeiFC2.labRongQi.isTalmeRel = labShaoBei2.labRongQi.isTalmeRel;
		if (newLiquidMesh_SB2 != null && labShaoBei2.chemContainer.liquidV > old_LiquidV_SB2)
		{
			LabMesh.CreatCutMesh(-1, labShaoBei2.labRongQi.forceDeg, labShaoBei2.labRongQi.cutPlanePosition, oldLiquidMesh_SB2.GetComponent<MeshFilter>().mesh, newLiquidMesh_SB2.GetComponent<MeshFilter>().mesh);
			newLiquidMesh_SB2.GetComponent<MeshRenderer>().material.color = oldLiquidMesh_SB2.GetComponent<MeshRenderer>().material.color;
			labShaoBeiFC2.chemContainer.AddYP_By_ml("H2O", labShaoBei2.chemContainer.liquidV - old_LiquidV_SB2);
			if (labShaoBei2.chemContainer.GetYPIndex("H2O") != -1)
			{
				labShaoBeiFC2.chemContainer.AddYP("I2", labShaoBei2.chemContainer.yp_mol[labShaoBei2.chemContainer.GetYPIndex("I2")]);
				labShaoBei2.chemContainer.RemoveYP(labShaoBei2.chemContainer.GetYPIndex("H2O"));
				labShaoBei2.chemContainer.RemoveYP(labShaoBei2.chemContainer.GetYPIndex("I2"));
			}
			old_LiquidV_SB2 = labShaoBei2.chemContainer.yp_tiji[labShaoBei2.chemContainer.GetYPIndex("Liquid")];
		}

		if (labShaoBei2.chemContainer.liquidV > 0)
		{//是否有液体
			int indexLiquid = labShaoBei2.chemContainer.GetYPIndex("Liquid");
			int indexH2O = labShaoBei2.chemContainer.GetYPIndex("H2O");
			if (indexH2O != -1 && indexLiquid != -1 && labShaoBei2.chemContainer.yp_mol[indexH2O] > 0 && labShaoBei2.chemContainer.yp_mol[indexLiquid] > 0)
			{
				int indexI2 = labShaoBei2.chemContainer.GetYPIndex("I2");
				labShaoBeiFC2.chemContainer.AddYP_By_ml("H2O", labShaoBei2.chemContainer.all_yeti_tiji);
				labShaoBeiFC2.chemContainer.AddYP("I2", labShaoBei2.chemContainer.yp_mol[indexI2]);
				labShaoBei2.chemContainer.yp_mol[indexH2O] = 0;
				labShaoBei2.chemContainer.yp_zhiliang[indexH2O] = 0;
				labShaoBei2.chemContainer.yp_mol[indexI2] = 0;
				labShaoBei2.chemContainer.yp_zhiliang[indexI2] = 0;
				LabRongQi.UpdateChemContainer(labShaoBei2.chemContainer, 0);
				old_LiquidV_SB2 = labShaoBei2.chemContainer.yp_tiji[labShaoBei2.chemContainer.GetYPIndex("Liquid")];
				if (newLiquidMesh_SB2 == null)
				{
					oldLiquidMesh_SB2 = Lab3D.GetChildGameObjectByName(gmeShaoBeiFC2, "YaoPin_Net");
					newLiquidMesh_SB2 = Instantiate(oldLiquidMesh_SB2);
					newLiquidMesh_SB2.transform.SetParent(oldLiquidMesh_SB2.transform.parent);
					newLiquidMesh_SB2.transform.localPosition = new Vector3(0, 0, 0);
					newLiquidMesh_SB2.transform.rotation = oldLiquidMesh_SB2.transform.rotation;
					oldLiquidMesh_SB2.transform.position += new Vector3(100, 0, 0);
				}
			}
		}

		// The shake button shows once the funnel overlay exists and the funnel holds liquid, until
		// shaking starts; the step 2 text is reissued on each such frame.
		if (!isYaoHuang && newLiquidMesh != null && labFenYeLD.chemContainer.liquidV > 0)
		{
			buttonYH.SetActive(true);
			_MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
		}
		else
		{
			buttonYH.SetActive(false);
		}

		if (isYaoHuang)
		{
			_MessageTiShi_S._instance.ShowMessage(strStep3, strBuZhou3);
		}

		// Keeps the overlay's colour equal to the parked original's every frame.
		if (newLiquidMesh != null)
		{
			newLiquidMesh.GetComponent<MeshRenderer>().material.color = oldLiquidMesh.GetComponent<MeshRenderer>().material.color;
		}

		if (num >= 0 && num < 21)
		{
			if (num == 0)
			{
				// Setup: shows child 9, places the funnel 0.3 right and 0.2 above the stand with
				// the pivot 0.09 above it, halves I2 in labFenCeng, restores its original mesh,
				// and parks the overlay and the funnel's own mesh at x 100.
				gmeFenYeLD.transform.GetChild(9).gameObject.SetActive(true);
				gmeFenYeLD.transform.position = gmeTieJiaTai.transform.position + new Vector3(0.3f, 0.2f, 0);
				rotateAround.transform.position = gmeFenYeLD.transform.position + new Vector3(0, 0.09f, 0);
				labFenYeLD.isKinematic = true;
				labFenCeng.chemContainer.yp_mol[labFenCeng.chemContainer.GetYPIndex("I2")] *= 0.5f;
				oldLiquidMesh.transform.localPosition = Vector3.zero;
				newLiquidMesh.transform.position = new Vector3(100, 0, 0);
				Lab3D.GetChildGameObjectByName(
					labFenYeLD.gmeObj, "YaoPin_Net").transform
					.localPosition = new Vector3(100, 0, 0);
				num = 1;
			}

			gmeFenYeLD.layer = LayerMask.NameToLayer("Physios");

			if (num == 1)
			{
				// Tilts at 180 degrees per second about the pivot, so reaching 135 takes about
				// 0.75 s; startPos is captured on every tilt frame so shaking begins from the
				// final pose.
				if (gmeFenYeLD.transform.eulerAngles.z < 135)
				{
					gmeFenYeLD.transform.RotateAround(rotateAround.transform.position, Vector3.forward, 180 * Time.deltaTime);
				}
				else
				{
					num = 2;
				}
				labFenCeng.labRongQi.forceDeg = gmeFenYeLD.transform.eulerAngles.z;
				labFenCeng.labRongQi.isReDrawAll = true;
				labFenCeng.labRongQi.isForceDeg = true;
				startPos = gmeFenYeLD.transform.position;
			}
			else if (num > 1)
			{
				// Even states move out at 10 per second until pos passes 1 (about 0.1 s); odd
				// states move back at 8 per second until pos reaches 0; each finished stroke bumps
				// num by one.
				if (num % 2 == 0)
				{
					if (pos <= 1)
					{
						pos += Time.deltaTime * 10;
					}
					else
					{
						num++;
					}
				}
				else
				{
					if (pos > 0)
					{
						pos -= Time.deltaTime * 8;
					}
					else
					{
						num++;
					}
				}
				// The funnel slides up to 0.05 along its negative right axis while the liquid tilt
				// swings from +z to -z, e.g. z 135 and pos 0.5 give forceDeg 0.
				gmeFenYeLD.transform.position = Vector3.Lerp(startPos, startPos - gmeFenYeLD.transform.right * 0.05f, pos);
				labFenCeng.labRongQi.forceDeg = Mathf.Lerp(gmeFenYeLD.transform.eulerAngles.z, -gmeFenYeLD.transform.eulerAngles.z, pos);
				labFenCeng.labRongQi.isReDrawAll = true;
				labFenCeng.labRongQi.isForceDeg = true;
			}

			// Scaled per frame, not per second: I2 in labFenCeng drops to 90% each frame, so about
			// 35% remains after 10 frames, while CCl4 grows by 0.007 per second in both
			// containers.
			if (newLiquidMesh != null)
			{
				labFenCeng.chemContainer.yp_mol[labFenCeng.chemContainer.GetYPIndex("I2")] *= 0.9f;
				newLiquidMesh.GetComponent<MeshRenderer>().material.color = oldLiquidMesh.GetComponent<MeshRenderer>().material.color;
				labFenYeLD.chemContainer.AddYP("CCl4", 0.007f * Time.deltaTime);
				labFenCeng.chemContainer.AddYP("CCl4", 0.007f * Time.deltaTime);
			}
		}
		else if (num == 21)
		{
			// Reset: clears I2 and CCl4 in labFenCeng, swaps the overlay back in, levels the
			// liquid, and restores the funnel's own mesh.
			labFenCeng.chemContainer.yp_mol[labFenCeng.chemContainer.GetYPIndex("I2")] = 0;
			labFenCeng.chemContainer.yp_mol[labFenCeng.chemContainer.GetYPIndex("CCl4")] = 0;
			oldLiquidMesh.transform.localPosition = new Vector3(100, 0, 0);
			newLiquidMesh.transform.localPosition = new Vector3(0, 0, 0);
			labFenCeng.labRongQi.forceDeg = 0;
			labFenCeng.labRongQi.isReDrawAll = true;
			labFenCeng.labRongQi.isForceDeg = true;
			Lab3D.GetChildGameObjectByName(
				labFenYeLD.gmeObj, "YaoPin_Net").transform
				.localPosition = new Vector3(0, 0, 0);
			// YaoHuang set this link count to 0; the stand accepts one link here again.
			labTieJiaTai.linkByPropertys[1].maxLinkCount = 1;
			labFenYeLD.isKinematic = false;
			gmeFenYeLD.transform.position = gmeTieJiaTai.transform.position + new Vector3(0.3f, 0.2f, 0);
			gmeFenYeLD.transform.eulerAngles = Vector3.zero;
			gmeFenYeLD.transform.GetChild(9).gameObject.SetActive(false);
			// State 22 does nothing, and YaoHuang needs num <= -1, so shaking cannot restart
			// without CXSY.
			num++;
		}

		// Pause after state 9: LateUpdate raises fSwitch2 while isCanFangQi is set, then in state
		// 23 lowers it to 0 and resumes at 12; the gmeShou object stays hidden and Hint1 shows
		// meanwhile.
		if (num == 10)
		{
			isCanFangQi = true;
			labFenYeLD.fSwitch2 = 0;
			labFenCeng.labRongQi.forceDeg = gmeFenYeLD.transform.eulerAngles.z;
			labFenCeng.labRongQi.isReDrawAll = true;
			labFenCeng.labRongQi.isForceDeg = true;
			num = 23;
			gmeShou.SetActive(false);
			WaringMessage._instance.ShowWarningMesssage(strHint1, 0, 4);
			InnerMeshGuan = Lab3D.GetChildGameObjectByName(gmeFenYeLD, "InnerMeshGuan");
		}

		// Once CCl4 exists in the funnel, running out of "Liquid" resets fSwitch2 and both sliders
		// and enables menu entries from index 4; refilling hides the whole menu again.
		if (labFenYeLD.chemContainer.GetYPIndex("CCl4") != -1)
		{
			if (labFenYeLD.chemContainer.yp_mol[labFenYeLD.chemContainer.GetYPIndex("Liquid")] <= 0)
			{
				labFenYeLD.fSwitch2 = 0;
				if (Lab3D.lastSelectedGmeObjName == labFenYeLD.name)
				{
					GameObject slider = GameObject.Find("SliderObject");
					if (slider != null)
					{
						slider.GetComponentInChildren<Slider>().value = 0;
					}
				}
				if (gmeSlider_VR.activeSelf)
				{
					gmeSlider_VR.GetComponentInChildren<Slider>().value = 0;
				}
				if (!canShowPoPMenu)
				{
					canShowPoPMenu = true;
					for (int i = 0; i < labFenYeLD.labMenu.iCount; i++)
					{
						if (i >= 4)
						{
							labFenYeLD.labMenu.iMenuState[i] = LabMenu.MENU_STATE_ENABLE;
						}
					}
				}
			}
			else if (canShowPoPMenu)
			{
				canShowPoPMenu = false;
				for (int j = 0; j < labFenYeLD.labMenu.iCount; j++)
				{
					labFenYeLD.labMenu.iMenuState[j] = (int)EnumMenuState.Hide;
				}
			}
		}
	}

	/// <summary>
	/// Button handler: without isMiFeng it only shows Hint2; otherwise it unlinks the funnel, sets
	/// the stand's link count in slot 1 to 0, and starts the state machine only from the idle
	/// state.
	/// </summary>
	public void YaoHuang()
	{
		if (labFenYeLD.chemContainer.isMiFeng)
		{
			Lab3D.RemoveLinkTos(labFenYeLD, true);
			labTieJiaTai.linkByPropertys[1].maxLinkCount = 0;
			Lab3D.isMouseCtrlButton = true;
			if (num <= -1)
			{
				num = 0;
				isYaoHuang = true;
				buttonYH.SetActive(false);
			}
		}
		else
		{
			WaringMessage._instance.ShowWarningMesssage(strHint2, 0, 4);
		}
	}

	/// <summary>
	/// Set by Update at state 10 and cleared by LateUpdate once fSwitch2 passes 0.8.
	/// </summary>
	private bool isCanFangQi;
	public GameObject gmeShou;
	private GameObject InnerMeshGuan;
	/// <summary>
	/// Running total of the volume added to the funnel while the overlay exists.
	/// </summary>
	private float yeTi;

	/// <summary>
	/// Rising at 0.5 per second, fSwitch2 passes 0.8 after about 1.6 s, then falls back to 0 in
	/// about the same time; InnerMeshGuan is found at state 10 before either phase uses it.
	/// </summary>
	void LateUpdate()
	{
		if (isCanFangQi)
		{
			labFenYeLD.fSwitch2 += Time.deltaTime * 0.5f;
			if (labFenYeLD.fSwitch2 > 0.8f)
			{
				isCanFangQi = false;
			}
			InnerMeshGuan.SetActive(false);
		}
		else if (num == 23)
		{
			labFenYeLD.fSwitch2 -= Time.deltaTime * 0.5f;
			InnerMeshGuan.SetActive(false);
			if (labFenYeLD.fSwitch2 <= 0)
			{
				labFenYeLD.fSwitch2 = 0;
				gmeShou.SetActive(true);
				num = 12;
			}
		}
	}

	/// <summary>
	/// Clears links and Lab3D state before reloading the scene named in Start.
	/// </summary>
	public void CXSY()
	{
		Lab3D.RemoveAllLinkeds();
		Lab3D.Init1();

		UnityEngine.SceneManagement.SceneManager.LoadScene(Lab3D.currentSceneName);
	}
}
