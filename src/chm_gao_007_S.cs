/*
 * Builds and runs a Unity chemistry scene. Start finds the five gmeShaoBei objects, the two rods,
 * the two filters and the reagent bottle in Lab3D.labObjs, loads starting reagents, hides menu
 * entries and caches particle systems. Update clamps one temperature, drives the precipitate
 * particles and moves solids between containers while pouring, and records the last receiver so
 * the filter residue mesh can grow. LateUpdate pins the matchbox, applies the scene's own reaction
 * rules, recolours the liquids and then realigns the particles. The buttons call CXSY to reload
 * the scene and GuanDengDown to toggle the light.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public partial class chm_gao_007_S : MonoBehaviour
{
    //-----------------------定义变量
    public GameObject gmeShaoBei_A;
    public GameObject gmeShaoBei_B;
    public GameObject gmeShaoBei_C;
    public GameObject gmeShaoBei_D;
    public GameObject gmeShaoBei_E;
    public GameObject gmeShiJiPing;
	public GameObject gmeBoLiBangYL;
	public GameObject gmeBoLiBangYL_2;
    public GameObject gmeLvZhi;
	public GameObject gmeLvZhi_2;
    private LabObjectChem labShaoBei_A;
	private LabObjectChem labShaoBei_B;
	private LabObjectChem labShaoBei_C;
	private LabObjectChem labShaoBei_D;
	private LabObjectChem labShaoBei_E;
	private LabObjectChem labBoLiBangYL;
	private LabObjectChem labBoLiBangYL_2;
	private LabObjectChem labLvZhi;
	private LabObjectChem labLvZhi_2;
	private LabObjectChem labShiJiPing;
	/// <summary>
	/// labShaoBei, psChenDian and timers share indices 0–4 for A–E. Start fills a slot only if the
	/// matching object is in Lab3D.labObjs, and the per-frame loops index every slot, so all five
	/// objects must be present.
	/// </summary>
	private LabObjectChem[] labShaoBei = new LabObjectChem[5];
    private ParticleSystem[] psChenDian = new ParticleSystem[5];
    



    public bool isHaveJT;//有无浮渣
    public Text GuanDeng;//关灯提示
    private GameObject pointLight;//灯光
	private LabObjectChem TalmeRelToLab;
    
    /// <summary>
    /// Each height only grows; it holds the highest cut-plane y seen while liquid went into that
    /// filter, starting from 0, so the residue mesh never shrinks.
    /// </summary>
    private float  lvZhaHeight_1, lvZhaHeight_2;//滤渣的高度
    private GameObject gmeLvZha_1, gmeLvZha_2;

    private Color colorFeCl;//记录溶液颜色
    /// <summary>
    /// Stays true until changeJTForChem first captures a LvZha material colour into colorFeCl; that
    /// one colour is then the lerp start for every object.
    /// </summary>
    private bool recordColor = true;
    /// <summary>
    /// Makes the chemistry-knowledge message appear at most once per scene load.
    /// </summary>
    private bool showTiShi = true;
    /// <summary>
    /// Keyed by the five labShaoBei objects and seeded with 0 from the zeroed timers array. Counts
    /// seconds spent above 100 degrees; over 10 it makes changeJTForChem form Fe(OH)3 at any H2SO4
    /// density.
    /// </summary>
    Dictionary<LabObjectChem, float> lab_Timers = new Dictionary<LabObjectChem, float>();

    float[] timers = new float[5];
    //-----------------------定义变量

    public GameObject gmeHuoChaiHe;//火柴盒
    /// <summary>
    /// Captured in Start; LateUpdate writes it back every frame, so the matchbox cannot be moved.
    /// </summary>
    Vector3 initHuoChaiHePos;
    string currentSceneName1 = "chm_gao_007_S";
    public GameObject buttonCXSY;//重新试验
	public GameObject buttonGD;//关灯

	string strGD;
	string strKD;
    //------------------------定义函数

    //【4】Awake用于初始化游戏开始前的一些必要参数
    //-------------开始 【3】唤醒函数
    void Awake()
    {
        // Awake runs before Start, which reads strings from Lab3D.languagesDic, so the language
        // table must be loaded here.
        Lab3D.LoadLanguages(currentSceneName1);
    }
    //-------------结束 【3】唤醒函数


    //-------------开始 【7】初始化
    void Start() {
        pointLight = GameObject.Find("PointLight");

        Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.01f, 0.17f, 0f);
        Lab3D.labScene.initCameraPosition1 = new Vector3(-0.01f, 0.23f, -0.54f);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);

        strGD = Lab3D.languagesDic["关灯"];
        strKD = Lab3D.languagesDic["开灯"];

        //---------------------掩藏一些不需要的工作台上的实验物件，以方便重用工作台                    
        foreach (LabObject labObj in Lab3D.labObjs) {//foreach
            if (gmeShaoBei_A == labObj.gmeObj || gmeShaoBei_B == labObj.gmeObj || gmeShaoBei_C == labObj.gmeObj
                || gmeShaoBei_D == labObj.gmeObj || gmeShaoBei_E == labObj.gmeObj)
            {
                // Menu entries from index 2 upward are hidden; entries 0 and 1 stay usable.
                for (int i = 2; i < labObj.labMenu.iCount; i++) {//for
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
            }

            if (gmeShaoBei_A == labObj.gmeObj) 
            {
                labShaoBei_A = labObj as LabObjectChem;
                labShaoBei_A.chemContainer.AddYP_By_ml("H2SO4", 25);
                // Scales the existing reaction speed to 30% of its value.
                labShaoBei_A.chemContainer.fanYingSpeed *= 0.3f;
                labShaoBei_A.chemContainer.AddYP("Fe(OH)3", 0.003F);
                labShaoBei_A.chemContainer.AddYP("CaCO3", 0.3f);
                labShaoBei[0] = labShaoBei_A;
				psChenDian[0] = Lab3D.GetChildGameObjectByName(labShaoBei[0].gmeObj, "ParticleChenDian").GetComponent<ParticleSystem>();
                labShaoBei_A.labRongQi.speedXiShuQD = 5f;
            }
			else if (gmeShaoBei_B == labObj.gmeObj) 
			{
                labShaoBei_B = labObj as LabObjectChem;
				labShaoBei_B.chemContainer.AddYP_By_g("CaCO3",5);
                labShaoBei_B.chemContainer.AddYP_By_ml("H2SO4", 25);
				labShaoBei_B.chemContainer.fanYingSpeed *= 0.3f;
				labShaoBei[1] = labShaoBei_B;
				psChenDian[1] = Lab3D.GetChildGameObjectByName(labShaoBei[1].gmeObj, "ParticleChenDian").GetComponent<ParticleSystem>();
				labShaoBei[1].labRongQi.speedXiShuQD = 5f;
            }
            else if (gmeShaoBei_C == labObj.gmeObj) {
                labShaoBei_C = labObj as LabObjectChem;
				labShaoBei_C.chemContainer.AddYP_By_ml("H2SO4", 25);
				labShaoBei_C.chemContainer.fanYingSpeed *= 0.3f;
				// Container C gets acid only, has automatic reaction turned off, and gets an extra
				// fcs entry looked up by the "Fe(OH)3" name.
				labShaoBei_C.chemContainer.isAutoFanYing = false;
				labShaoBei_C.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("Fe(OH)3")]);
                labShaoBei[2] = labShaoBei_C;
				psChenDian[2] = Lab3D.GetChildGameObjectByName(labShaoBei[2].gmeObj, "ParticleChenDian").GetComponent<ParticleSystem>();
				labShaoBei[2].labRongQi.speedXiShuQD = 5f;
            }
			else if (gmeShaoBei_D == labObj.gmeObj)
			{
                labShaoBei_D = labObj as LabObjectChem;
				// D and E start empty; only their particle system and pour speed are set.
				labShaoBei[3] = labShaoBei_D;
				psChenDian[3] = Lab3D.GetChildGameObjectByName(labShaoBei[3].gmeObj, "ParticleChenDian").GetComponent<ParticleSystem>();
				labShaoBei_D.labRongQi.speedXiShuQD = 5f;
			}
			else if (gmeShaoBei_E == labObj.gmeObj)
			{
                labShaoBei_E = labObj as LabObjectChem;
				labShaoBei[4] = labShaoBei_E;
				psChenDian[4] = Lab3D.GetChildGameObjectByName(labShaoBei[4].gmeObj, "ParticleChenDian").GetComponent<ParticleSystem>();
				labShaoBei_E.labRongQi.speedXiShuQD = 5f;
			}
			else if (gmeShiJiPing == labObj.gmeObj) {
                labShiJiPing = labObj as LabObjectChem;
                labShiJiPing.chemContainer.AddYP_By_g("H2SO4", 40);
                labShiJiPing.chemContainer.AddYP_By_g("CaCO3", 36.72f);
				// The bottle holds 40 g H2SO4 and 36.72 g CaCO3, with isDissolving set.
				labShiJiPing.chemContainer.isDissolving = true;
            }
            else if (labObj.gmeObj.name.StartsWith("fix_"))
            {
                // This test comes before the rod and filter branches, so those are matched only if
                // their object names don't start with fix_.
                labObj.intDates[0] = 0;
                labObj.isMenuEnable = false;
            }
			else if (gmeBoLiBangYL == labObj.gmeObj) 
			{
				labBoLiBangYL = labObj as LabObjectChem;
            }
			else if (gmeBoLiBangYL_2 == labObj.gmeObj) 
			{
				labBoLiBangYL_2 = labObj as LabObjectChem;
            }
            else if (gmeLvZhi == labObj.gmeObj) {
                labLvZhi = labObj as LabObjectChem;
                gmeLvZha_1 = Lab3D.GetChildGameObjectByName(gmeLvZhi, "LvZhaMesh");
                labLvZhi.labRongQi.speedXiShuQD = 5f;
            }
			else if (gmeLvZhi_2 == labObj.gmeObj) 
			{
				labLvZhi_2 = labObj as LabObjectChem;
				gmeLvZha_2 = Lab3D.GetChildGameObjectByName(gmeLvZhi_2, "LvZhaMesh");
				labLvZhi_2.labRongQi.speedXiShuQD = 5f;
			}
        }
        for (int i = 0; i < labShaoBei.Length; i++) {
            // Dictionary.Add throws on a null or repeated key, so every labShaoBei slot must be
            // filled by a distinct object.
            lab_Timers.Add(labShaoBei[i], timers[i]);
        }     


		buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0f);
		buttonGD.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 40f);
		buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["重新试验"];

		GuanDeng.text = strGD;

		// Runs after the initial camera values above have been set on Lab3D.labScene.
		Lab3D.labScene.initCamrea(GameObject.Find("LabCameraObj").GetComponent<Camera>(), 1);
        Lab3D.mouseState = MouseState.None;

        //---------------------添加目录列表
        Lab3D.titleNamePY = "Gao7S";
        Lab3D.currentSceneName = currentSceneName1;    
        Lab3D.currentSceneTitleName = "Gao7S_Title";
        Lab3D.currentSceneNotesName = "Gao7S_Notes";

        initHuoChaiHePos = gmeHuoChaiHe.transform.position;

        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["注意"], Lab3D.languagesDic["设计实验时注意UI与实际物品比例问题"]);//弹出提示框
    }
    //-------------结束 【7】初始化


    void Update() {
        if (labShaoBei_C.chemContainer.wendu > 101f)
        {
            // Capped at 101 rather than 100, so C can stay above the 100-degree mark that advances
            // its lab_Timers entry.
            labShaoBei_C.chemContainer.wendu = 101f;
        }

        niTuColor();

        for (int i = 0; i < labShaoBei.Length; i++) 
        {
            // Resets the pressure to standard every frame before the pour check.
            labShaoBei[i].chemContainer.fPa = Lab3D.standardAP;
            CheckTalmeRel(labShaoBei[i]);
        }
        // The rods keep a 0.05 threshold: once their liquid would drop below it, CheckTalmeRel
        // sends their whole solid volume at once.
        CheckTalmeRel(labBoLiBangYL, 0.05f);
        CheckTalmeRel(labBoLiBangYL_2, 0.05f);

        #region 滤渣高度
        // TalmeRelToLab keeps its last target, so this block keeps running after pouring stops.
        // The scale is height/0.0577: a height of 0.0577 gives scale 1 and 0.02885 gives 0.5.
        if (TalmeRelToLab == labLvZhi) 
        {
            if (labLvZhi.labRongQi.cutPlanePosition.y > lvZhaHeight_1) 
            {
                lvZhaHeight_1 = labLvZhi.labRongQi.cutPlanePosition.y;
            }
            if (!gmeLvZha_1.activeSelf)
            {
                gmeLvZha_1.SetActive(true);
            }
            gmeLvZha_1.transform.localScale = Vector3.one * lvZhaHeight_1 / 0.0577f;
        }
        else if (TalmeRelToLab == labLvZhi_2) 
        {
            if (labLvZhi_2.labRongQi.cutPlanePosition.y > lvZhaHeight_2) 
            {
                lvZhaHeight_2 = labLvZhi_2.labRongQi.cutPlanePosition.y;                
            }
            if (!gmeLvZha_2.activeSelf)
            {
                gmeLvZha_2.SetActive(true);
            }
            gmeLvZha_2.transform.localScale = Vector3.one * lvZhaHeight_2 / 0.0577f;
        }

        #endregion
    }

    //-------------开始 每帧之后被执行一次，它主要是处理一些相对固定的东西

    void LateUpdate() {
        gmeHuoChaiHe.transform.position = initHuoChaiHePos;

        // Order matters: the reaction rules change amounts and set lerped colours first, and
        // changeColorForJT then overrides the colour for H2SO4 densities from 0.007 to 0.04.
        changeJTForChem();

        changeColorForJT();

        for (int i = 0; i < labShaoBei.Length; i++) {
            LabRongQi.PSXiuZheng(psChenDian[i], labShaoBei[i], psChenDian[i].transform.localPosition, 2);//纠正粒子位置
        }
    }
    //-------------结束 每帧之后被执行一次，它主要是处理一些相对固定的东西

    #region 函数

    //-------------开始 重新试验函数
    public void CXSY() {
        // Clears links and resets Lab3D state, then reloads the scene by the name Start stored in
        // Lab3D.currentSceneName.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();

        UnityEngine.SceneManagement.SceneManager.LoadScene(Lab3D.currentSceneName);
    }
    //-------------结束 重新试验函数

    //------------------开始 关灯函数
    public void GuanDengDown() {
        // The label shows strKD while the light is off and strGD while it is on.
        if (pointLight.activeSelf) {
            pointLight.SetActive(false);
            GuanDeng.text = strKD;
        } else {
            pointLight.SetActive(true);
            GuanDeng.text = strGD;
        }
    }
    //------------------结束 关灯函数

    //-------------开始 根据溶液浓度改变有浮渣的液体颜色
    void changeColorForJT() {
        // Only LabObjectChem items with liquid and a name not starting with bl_ are checked. Each
        // one must have a "LvZha" child with a MeshRenderer, because the material is fetched
        // before the density test. isHaveJT is only ever set to true here.
        foreach (LabObject item in Lab3D.labObjs)
        {
            var labObj = item as LabObjectChem;
            if (null == labObj) continue;//if

            if (labObj.chemContainer.liquidV <= 0) continue;
            if (labObj.name.StartsWith("bl_")) continue;

            int indexH2SO4 = labObj.chemContainer.GetYPIndex("H2SO4");
            float p = GetMiDu(labObj.chemContainer, "H2SO4");
            Material mate = Lab3D.GetChildGameObjectByName(labObj.gmeObj, "LvZha").GetComponent<MeshRenderer>().material;

            if (indexH2SO4 != -1 && p >= 0.007f && p <= 0.04f)
            {
                isHaveJT = true;

                #region 染色1
                labObj.labRongQi.liquidColor = mate.color = new Color((float)(92) / 255,
                    (float)(8) / 255,  (float)(8) / 255, (float)(160) / 255);
                #endregion
            }

            // When Fe(OH)3 is present, only xz_ objects get their GanBan1 material tinted.
            if (labObj.chemContainer.GetYPIndex("Fe(OH)3") != -1) 
            {//溶液已经产生浮渣时，给干板染色
                if (!labObj.name.StartsWith("xz_")) continue;

                #region 染色3
                Lab3D.GetChildGameObjectByName(labObj.gmeObj, "GanBan1").GetComponent<Renderer>().material.SetColor("_Color",
                    new Color((float)(100) / 255, (float)(50) / 255, (float)(50) / 255, (float)(45) / 255));
                #endregion
            }
        }
    }
    #endregion
    #region 求某药品的浓度
    /// <summary>
    /// Divides the yp_zhiliang entry of the first matching symbol by liquidV and returns 0 if the
    /// name is absent; e.g. 0.02 in a liquidV of 1.0 gives 0.02.
    /// </summary>
    float GetMiDu(ChemContainer chem, string YpName)
    {
        float mole = 0;
        for (int index = 0; index < chem.yp.Count; index++) {
            if (chem.yp[index].symbol == YpName) {
                mole = chem.yp_zhiliang[index] / chem.liquidV;
                break;
            }
        }
        return mole;
    }
    #endregion

    //-------------结束 根据溶液浓度改变有浮渣的液体颜色


    #region 检查倾倒的函数
    private void CheckTalmeRel(LabObjectChem labObj, float fLeftLiquid = 0) {
        if (!labObj.labRongQi.isTalmeRel)
        {
            return;
        }
        if (labObj.chemContainer.all_guti_tiji <= 0)
        {
            return;
        }
        if (Lab3D.iPlayStation != 1)
        {
            return;
        }
        if (labObj.chemContainer.isMiFeng) {
            return;
        }

        Vector3 rayOrigin = labObj.gmeObj.transform.TransformPoint(labObj.labRongQi.talmeRelPoint);
        Ray ray = new Ray(rayOrigin, Vector3.down);
        // The guard above requires iPlayStation == 1, so this ternary always takes its first
        // branch.
        int layerMask = 1 << LayerMask.NameToLayer(StaticName.laye前缀dgfc +
            ((Lab3D.iPlayStation <= 1) ? ("shang") : ("xia")) + StaticName.lay3zeh6e);
        RaycastHit hit;
        if (!Physics.Raycast(ray, out hit, 0.5f, layerMask))
        {
            return;
        }
        GameObject hitObj = Lab3D.GetRootGameObjectFormChild(hit.transform.gameObject, 1);
        // The ray can hit the pouring object itself, which is skipped by comparing names.
        if (hitObj.name == labObj.name)
        {
            return;
        }
        LabObjectChem hitLab = Lab3D.FindLabObjectByGameObject(hitObj) as LabObjectChem;
        if (null == hitLab)
        {
            return;
        }

        // Receivers named qd1_ or qd2_ need intDates[0] == 1 and a hit within 0.02 of the pour
        // point.
        bool isJieShou = hitLab.name.StartsWith("qd1_") || hitLab.name.StartsWith("qd2_");
        if (isJieShou)
        {
            if (hitLab.intDates[0] != 1)
            {
                return;
            }
            if (!(Vector3.Distance(rayOrigin, hit.point) < 0.02))
            {
                return;
            }
        }
        else
        {
            if (hitLab.labRongQi.isTalmeRel) {
                return;
            }
            if (hitLab.chemContainer.isMiFeng)
            {
                return;
            }
            // eulerAngles.z lies in [0, 360), so this allows a z below 1 or above 349: 355 passes
            // and 5 fails.
            if (!(Mathf.Abs(hitObj.transform.eulerAngles.z) < 1 || Mathf.Abs(hitObj.transform.eulerAngles.z - 360) < 11))
            {
                return;
            }
            // The pour point must sit less than maxHeightQD above the receiver's yBottomQD level
            // in world space.
            float yTopQD_labObj = hitObj.transform.TransformPoint(0, hitLab.labRongQi.yBottomQD, 0).y;
            if (!(rayOrigin.y - yTopQD_labObj < hitLab.labRongQi.maxHeightQD))
            {
                return;
            }
        }

		{
			// f1 is the liquid volume poured this frame, and F = solid × f1 / liquid. For example,
			// dt 0.02 and speed 5 give f1 0.1; with 0.3 solid and 3 liquid, F is 0.01.
			float v = labObj.labRongQi.liquidV;
			float f1 = (Time.deltaTime * labObj.labRongQi.speedXiShuQD);
			float F = labObj.chemContainer.all_guti_tiji / (labObj.chemContainer.all_yeti_tiji / f1);


			// If pouring f1 would leave less than fLeftLiquid, all remaining solid volume is sent
			// in one call instead.
			if (labObj.chemContainer.all_yeti_tiji - f1 >= fLeftLiquid)
			{
				LabRongQi.SendYaoPin(StaticName.rongqidtivlqiequqir + ":null", labObj.chemContainer, hitLab.chemContainer, F);//把药品给予另外一个容器
					
				hitLab.labRongQi.isNeedInitSolid = true;

			} else
			{
				LabRongQi.SendYaoPin(StaticName.rongqidtivlqiequqir + ":null", labObj.chemContainer, hitLab.chemContainer, labObj.chemContainer.all_guti_tiji);//把所有固体药品给予另外一个容器
					
				hitLab.labRongQi.isNeedInitSolid = true;
			}

			// v is read before this frame's transfers. Below 0.0501 the flow object is hidden and
			// a small extra amount is sent: 0.1 (qd receivers) or 0.05 × dt × speed, e.g. 0.1 ×
			// 0.02 × 5 = 0.01.
			if (v < 0.0501)
			{
				labObj.gmeLiuShui.SetActive(false);//关闭倾倒动画
				LabRongQi.SendYaoPin(StaticName.rongqidtivlqiequqir + ":null", labObj.chemContainer, hitLab.chemContainer,
					(isJieShou ? 0.1f : 0.05f) * Time.deltaTime * labObj.labRongQi.speedXiShuQD);
				hitLab.labRongQi.isNeedInitSolid = true;
			}

			// Set only after a transfer, and read by Update's residue block.
			TalmeRelToLab = hitLab;
		}
    }
    #endregion




    #region 化学通识

    /// <summary>
    /// Applies the scene's reaction rules to every LabObjectChem each frame; the CaCO3 density is
    /// read once, before any changes in this pass.
    /// </summary>
    void changeJTForChem() {
        foreach (LabObject item in Lab3D.labObjs) {
            var labObj = item as LabObjectChem;
            if (null == labObj) continue;//if              

            int indexCaCO3, indexH2SO4, indexFe, indexHCl;

            indexCaCO3 = labObj.chemContainer.GetYPIndex("CaCO3");
            float mole_CaCO3 = GetMiDu(labObj.chemContainer, "CaCO3");
            indexFe = labObj.chemContainer.GetYPIndex("Fe(OH)3");
            indexHCl = labObj.chemContainer.GetYPIndex("HCl");
            indexH2SO4 = labObj.chemContainer.GetYPIndex("H2SO4");

            #region 生成沉淀
            if (indexH2SO4 != -1)
            {
                if (GetMiDu(labObj.chemContainer, "H2SO4") > 0.04f
                    || (lab_Timers.ContainsKey(labObj) && lab_Timers[labObj] > 10))
                {
                    // Converts 0.5% of the H2SO4 mol per second into Fe(OH)3: 2 mol with dt 0.02
                    // moves 0.0002. The index is looked up again because AddYP may create the
                    // Fe(OH)3 entry.
                    if (labObj.chemContainer.yp_mol[indexH2SO4] > 0)
                    {
                        labObj.chemContainer.AddYP("Fe(OH)3", labObj.chemContainer.yp_mol[indexH2SO4] * 0.005f * Time.deltaTime);
                        indexFe = labObj.chemContainer.GetYPIndex("Fe(OH)3");
                        labObj.chemContainer.chendian_mol_add[indexFe] = labObj.chemContainer.yp_mol[indexFe];
                        labObj.chemContainer.yp_mol[indexH2SO4] -= labObj.chemContainer.yp_mol[indexH2SO4] * 0.005f * Time.deltaTime;
                    }
                }
            }
            if (indexFe != -1 && indexH2SO4 != -1)
            {
                // Once Fe(OH)3 exists and the density is 0.04 or less, all remaining H2SO4
                // converts in one frame.
                if (GetMiDu(labObj.chemContainer, "H2SO4") <= 0.04f && labObj.chemContainer.yp_mol[indexH2SO4] > 0)
                {
                    labObj.chemContainer.AddYP("Fe(OH)3", labObj.chemContainer.yp_mol[indexH2SO4]);
                    indexFe = labObj.chemContainer.GetYPIndex("Fe(OH)3");
                    labObj.chemContainer.chendian_mol_add[indexFe] = labObj.chemContainer.yp_mol[indexFe];
                    labObj.chemContainer.yp_mol[indexH2SO4] -= labObj.chemContainer.yp_mol[indexH2SO4];
                }
            }
            #endregion

            if (labObj.labRongQi.liquidV <= 0 && labObj.name.StartsWith("xz_"))
            {
                // An empty xz_ object has its GanBan1 particles cleared.
                Lab3D.GetChildGameObjectByName(labObj.gmeObj, "GanBan1").GetComponent<ParticleSystem>().Clear();
            }

            // The heating rule needs at least 90 degrees and a CaCO3 density above 1e-25 and at
            // most 0.1.
            if (labObj.chemContainer.wendu < 90) continue;
            if (indexCaCO3 == -1) continue;
            if (mole_CaCO3 > 0.1f || mole_CaCO3 <= 1e-25f) continue;

            if (indexFe != -1)
            {
                // Not scaled by deltaTime: 0.1% of the CaCO3 mol per frame becomes Fe(OH)3, and
                // the rest of the rule is skipped.
                labObj.chemContainer.AddYP("Fe(OH)3", labObj.chemContainer.yp_mol[indexCaCO3] * 0.001f);
                labObj.chemContainer.yp_mol[indexCaCO3] -= labObj.chemContainer.yp_mol[indexCaCO3] * 0.001f;
                continue;
            }

            // 0.2% of the CaCO3 mol per frame is added as H2SO4 (1 mol gives 0.002) and then taken
            // from CaCO3.
            labObj.chemContainer.AddYP("H2SO4", labObj.chemContainer.yp_mol[indexCaCO3] * 0.002f);
            Material mate = Lab3D.GetChildGameObjectByName(labObj.gmeObj, "LvZha").GetComponent<MeshRenderer>().material;
            if (recordColor)
            {
                colorFeCl = mate.color;
                recordColor = false;
            }
            labObj.chemContainer.yp_mol[indexCaCO3] -= labObj.chemContainer.yp_mol[indexCaCO3] * 0.002f;

            if (indexH2SO4 != -1)
            {
                if (GetMiDu(labObj.chemContainer, "H2SO4") > 0.005f)
                {
                    #region 直染色
                    // t = (density − 0.005)/0.002, so 0.006 gives 0.5; Color.Lerp clamps t, giving
                    // the full colour from 0.007 upward.
                    labObj.labRongQi.liquidColor = mate.color = Color.Lerp(colorFeCl, new Color((float)(92) / 255,
                             (float)(8) / 255,  (float)(8) / 255, (float)(160) / 255), (GetMiDu(labObj.chemContainer,
                             "H2SO4") - 0.005F) / 0.002F);
                    #endregion
                }
                else
                {
                    mate.color = colorFeCl;//浓度过低时，溶液颜色不变
                }
            }

            if (indexHCl != -1 && labObj.chemContainer.yp_mol[indexHCl] < 1e-5f)
            {
                // HCl below 1e-5 mol is zeroed.
                labObj.chemContainer.yp_mol[indexHCl] = 0;
            }

            if (GetMiDu(labObj.chemContainer, "H2SO4") <= 0.007f) continue;

            if (showTiShi) 
            {
                _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["化学知识"], Lab3D.languagesDic["由于两种酸滴加顺序不同导致产生沉淀的速度不同"]);//弹出提示框
                showTiShi = false;
            }

            if (!lab_Timers.ContainsKey(labObj)) continue;
            // Any frame at 100 degrees or below resets the count, so 10 uninterrupted seconds
            // above 100 are needed.
            if (labObj.chemContainer.wendu > 100)
            {
                lab_Timers[labObj] += Time.deltaTime;
            }
            else
            {
                lab_Timers[labObj] = 0;
            }
        }
    }
    #endregion

    #region niTu

    /// <summary>
    /// For each labShaoBei slot, the particles stop and clear unless Fe(OH)3 and a positive CaCO3
    /// amount are both present; otherwise they play.
    /// </summary>
    void niTuColor() {
        int index_CaCO3;
        for (int i = 0; i < labShaoBei.Length; i++)
        {
            index_CaCO3 = labShaoBei[i].chemContainer.GetYPIndex("CaCO3");
            if (labShaoBei[i].chemContainer.GetYPIndex("Fe(OH)3") == -1 || index_CaCO3 == -1
                || labShaoBei[i].chemContainer.yp_mol[index_CaCO3] <= 0)
            {
                if (psChenDian[i].isPlaying)
                {
					psChenDian[i].Stop();
					psChenDian[i].Clear();
                }
                continue;
            }
            if (!psChenDian[i].isPlaying)
            {
                psChenDian[i].Play();
            }
            float f = labShaoBei[i].chemContainer.yp_mol[index_CaCO3] / labShaoBei[i].chemContainer.liquidV;
            // RGB comes to about (0.090, 0.055, 0.016) and alpha is f × 39, so a CaCO3 mol per
            // liquidV of 0.01 gives alpha 0.39.
            psChenDian[i].startColor = new Color(23f, 14f, 4f, f * 10000f) * 0.0039f;
        }
    }
#endregion
}
