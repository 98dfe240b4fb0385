/*
 * Runs one acid–base test scene: seven reagent bottles and seven pH test papers are found in the
 * scene and prepared, then each frame every paper is checked for which salt it holds. When a paper
 * holds a salt, that salt's two result cells in the on-screen table are filled with localized
 * words. Once all seven first-column cells are filled, a three-cell summary is written. The first
 * time a cell is filled while the table is in its up state, the table panel is slid by a
 * coroutine. CXSY clears the lab and reloads the scene.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_087_S : MonoBehaviour
{
	#region 座位
	/// <summary>
	/// Scene objects set in the inspector. Start matches them by reference against Lab3D.labObjs to
	/// find their LabObjectChem wrappers.
	/// </summary>
	public GameObject gmeShiJiPing;
	public GameObject gmeShiJiPing1;
	public GameObject gmeShiJiPing2;
	public GameObject gmeShiJiPing3;
	public GameObject gmeShiJiPing4;
	public GameObject gmeShiJiPing5;
	public GameObject gmeShiJiPing6;
	/// <summary>
	/// The pH test papers. Each must resolve to a LabObjectChem in Start, since Update passes all
	/// seven to CheckPH every frame.
	/// </summary>
	public GameObject gmePHTestPaper;
	public GameObject gmePHTestPaper1;
	public GameObject gmePHTestPaper2;
	public GameObject gmePHTestPaper3;
	public GameObject gmePHTestPaper4;
	public GameObject gmePHTestPaper5;
	public GameObject gmePHTestPaper6;
	public GameObject gmeShaoBei;
	public GameObject gmeBoLiBang;
	#endregion


	#region 对象
	/// <summary>
	/// Wrappers found in Start. An entry whose object is not a LabObjectChem ends up null through
	/// the as-cast.
	/// </summary>
	private LabObjectChem labShiJiPing;
	private LabObjectChem labShiJiPingDiGuan;
	private LabObjectChem labShiJiPing1;
	private LabObjectChem labShiJiPingDiGuan1;
	private LabObjectChem labShiJiPing2;
	private LabObjectChem labShiJiPingDiGuan2;
	private LabObjectChem labShiJiPing3;
	private LabObjectChem labShiJiPingDiGuan3;
	private LabObjectChem labShiJiPing4;
	private LabObjectChem labShiJiPingDiGuan4;
	private LabObjectChem labShiJiPing5;
	private LabObjectChem labShiJiPingDiGuan5;
	private LabObjectChem labShiJiPing6;
	private LabObjectChem labShiJiPingDiGuan6;

	private LabObjectChem labPHTestPaper;
	private LabObjectChem labPHTestPaper1;
	private LabObjectChem labPHTestPaper2;
	private LabObjectChem labPHTestPaper3;
	private LabObjectChem labPHTestPaper4;
	private LabObjectChem labPHTestPaper5;
	private LabObjectChem labPHTestPaper6;

	private LabObjectChem labShaoBei;

	private LabObjectChem labBoLiBang;
    #endregion

    #region 所有的Text
    /// <summary>
    /// First result column, one cell per salt. CheckPH writes strSuan, strJian or strZhong into it.
    /// Update treats "" as not yet tested.
    /// </summary>
    public Text textSJNaCl;

    public Text textSJNa2CO3;

    public Text textSJNaHCO3;

    public Text textSJNH4Cl;

    public Text textSJNa2SO4;

    public Text textSJCH3COONa;

    public Text textSJNH42SO4;

    /// <summary>
    /// Second result column, paired with the first. It gets strQSQJ, strQJRS or strQSRJ, written in
    /// the same step as its partner cell.
    /// </summary>
    public Text textLXNaCl;

    public Text textLXNa2CO3;

    public Text textLXNaHCO3;

    public Text textLXNH4Cl;

    public Text textLXNa2SO4;
    
    public Text textLXCH3COONa;

    public Text textLXNH42SO4;

    /// <summary>
    /// Summary cells. Update writes them once, after all seven first-column cells are non-empty.
    /// </summary>
    public Text textQSQJ;

    public Text textQSRJ;

    public Text textQJRS;
    #endregion


    /// <summary>
    /// 0 until the summary cells have been written, then 1, so the summary is written and the table
    /// toggled only once.
    /// </summary>
    private int state;
    public GameObject buttonCXSY;

    /// <summary>
    /// Localized words cached in Start. CheckPH and Update copy them into cells, so Start must run
    /// before the first Update.
    /// </summary>
    private string strSuan;
	private string strJian;
	private string strZhong;

	private string strQSQJ;
	private string strQSRJ;
	private string strQJRS;

	#region 表格
	//表格
	public Text textTable1;
	public Text textTable2;
	public Text textTable3;
	public Text textTable4;
	public Text textTable5;
	public Text textTable6;
	public Text textTable7;
	public Text textTable8;
	public Text textTable9;
	public Text textTable10;
	public Text textTable11;
	public Text textTable12;
	public Text textTable13;
	public Text textTable14;
	public Text textTable15;

	/// <summary>
	/// Panel slid by TableMove. tableState starts as up, the enum default, and only changes when a
	/// TableMove run finishes.
	/// </summary>
	public RectTransform plane_Table;
	private TableState tableState;
	/// <summary>
	/// The running TableMove coroutine, or null when none is running. Click_TableMove uses it to
	/// stop a run before starting a new one.
	/// </summary>
	private Coroutine coro_Table;
	private enum TableState
	{
		up,
		down
	}
	#endregion

	#region 初始化
	/// <summary>
	/// 1.下载语言库;2.初始化实验对象的语言库.
	/// </summary>
	private void Awake()
    {
		// Awake runs before Start, so languagesDic is filled before Start reads keys from it.
		Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// 1.Lab3D.labScene.backGroundColor1;2.各摄像头各项参数;3.实验对象信息表;4.表格.
	/// </summary>
    private void Start()
    {
        // The scene name stored here is the one CXSY later reloads. It is not read from the active
        // scene.
        Lab3D.labScene.backGroundColor1 = new Color(80.0f / 255.0f, 80.0f / 255.0f, 80.0f / 255.0f);

		Lab3D.currentSceneNotesName = "Notes_Chm_Gao_087";
		//摄像头
        Lab3D.labScene.initfieldOfView1 = 60;
		Lab3D.labScene.initCameraPosition1 = new Vector3(-0.01f, 0.21f, -0.65f);
		Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.01f, 0.19f, 0.0f);
		// The camera settings above are stored first, then applied by initCamrea to the camera on
		// "OVRPlayerController2" as camera slot 1.
		Lab3D.labScene.initCamrea(GameObject.Find("OVRPlayerController2").GetComponent<Camera>(), 1);
		Lab3D.mouseState = MouseState.None;

		Lab3D.titleNamePY = "chugaozhongxuehuaxueshiyan-rongyedeSuanjianxing";
		Lab3D.environmentQiTi = "An-Ren-No";
		Lab3D.currentSceneName = "Gao_0903_S";
		Lab3D.currentSceneTitleName = "Gao_0903";
		// Each lab object is compared with every inspector reference. A scene object matching none
		// of them is left untouched.
		foreach (LabObject labObj in Lab3D.labObjs)
		{
			//试剂瓶
			if (labObj.gmeObj == gmeShiJiPing)
			{
				labShiJiPing = labObj as LabObjectChem;
				// Every bottle gets 50 g of "chem_stone_m01" plus 0.05 of one salt ID. CheckPH
				// later looks for that salt ID on the papers.
				labShiJiPing.chemContainer.AddYP_By_g("chem_stone_m01",50.0f);
				labShiJiPing.chemContainer.AddYP("chem_sodium_chloride_m42",0.05f);
				labShiJiPing.isMenuEnable = false;
			}
			else if (labObj.gmeObj == gmeShiJiPing1)
			{
				labShiJiPing1 = labObj as LabObjectChem;
				labShiJiPing1.chemContainer.AddYP_By_g("chem_stone_m01",50.0f);
				labShiJiPing1.chemContainer.AddYP("chem_sodium_carbonate_m39",0.05f);
				// Some bottles also get a small hydroxyl or hydrogen-ion amount: 5e-05, 5e-07 or
				// 5e-08, depending on the bottle.
				labShiJiPing1.chemContainer.AddYP("chem_hydroxyl_m35",5e-05f);
				labShiJiPing1.isMenuEnable = false;
			}
			else if (labObj.gmeObj == gmeShiJiPing2)
			{
				labShiJiPing2 = labObj as LabObjectChem;
				labShiJiPing2.chemContainer.AddYP_By_g("chem_stone_m01",50.0f);
				labShiJiPing2.chemContainer.AddYP("chem_sodium_bicarbonate_m40",0.05f);
				labShiJiPing2.chemContainer.AddYP("chem_hydroxyl_m35",5e-07f);
				labShiJiPing2.isMenuEnable = false;
			}
			else if (labObj.gmeObj == gmeShiJiPing3)
			{
				labShiJiPing3 = labObj as LabObjectChem;
				labShiJiPing3.chemContainer.AddYP_By_g("chem_stone_m01",50.0f);
				labShiJiPing3.chemContainer.AddYP("chem_ammonium_chloride_m43",0.05f);
				labShiJiPing3.chemContainer.AddYP("chem_hydrogenion_m34",5e-07f);
				labShiJiPing3.isMenuEnable = false;
			}
			else if (labObj.gmeObj == gmeShiJiPing4)
			{
				labShiJiPing4 = labObj as LabObjectChem;
				labShiJiPing4.chemContainer.AddYP_By_g("chem_stone_m01",50.0f);
				labShiJiPing4.chemContainer.AddYP("chem_sodium_sulfate_m38",0.05f);
				labShiJiPing4.isMenuEnable = false;
			}
			else if (labObj.gmeObj == gmeShiJiPing5)
			{
				labShiJiPing5 = labObj as LabObjectChem;
				labShiJiPing5.chemContainer.AddYP_By_g("chem_stone_m01",50.0f);
				labShiJiPing5.chemContainer.AddYP("chem_sodium_acetate_m36",0.05f);
				labShiJiPing5.chemContainer.AddYP("chem_hydroxyl_m35",5e-08f);
				labShiJiPing5.isMenuEnable = false;
			}
			else if (labObj.gmeObj == gmeShiJiPing6)
			{
				labShiJiPing6 = labObj as LabObjectChem;
				labShiJiPing6.chemContainer.AddYP_By_g("chem_stone_m01",50.0f);
				labShiJiPing6.chemContainer.AddYP("chem_ammonium_sulfate_m44",0.05f);
				labShiJiPing6.chemContainer.AddYP("chem_hydrogenion_m34",5e-07f);
				labShiJiPing6.isMenuEnable = false;
			}
			//pH试纸
			else if (labObj.gmeObj == gmePHTestPaper)
			{
				labPHTestPaper = labObj as LabObjectChem;
				// Papers start with isHydrogenion off. CheckPH turns it off again every frame, so
				// whatever happens when it is set has no lasting effect on these papers.
				labPHTestPaper.chemContainer.isHydrogenion = false;
				labPHTestPaper.isMenuEnable = false;
			}
			else if (labObj.gmeObj == gmePHTestPaper1)
			{
				labPHTestPaper1 = labObj as LabObjectChem;
				labPHTestPaper1.chemContainer.isHydrogenion = false;
				labPHTestPaper1.isMenuEnable = false;
			}
			else if (labObj.gmeObj == gmePHTestPaper2)
			{
				labPHTestPaper2 = labObj as LabObjectChem;
				labPHTestPaper2.chemContainer.isHydrogenion = false;
				labPHTestPaper2.isMenuEnable = false;
			}
			else if (labObj.gmeObj == gmePHTestPaper3)
			{
				labPHTestPaper3 = labObj as LabObjectChem;
				labPHTestPaper3.chemContainer.isHydrogenion = false;
				labPHTestPaper3.isMenuEnable = false;	
			}
			else if (labObj.gmeObj == gmePHTestPaper4)
			{
				labPHTestPaper4 = labObj as LabObjectChem;
				labPHTestPaper4.chemContainer.isHydrogenion = false;
				labPHTestPaper4.isMenuEnable = false;
			}
			else if (labObj.gmeObj == gmePHTestPaper5)
			{
				labPHTestPaper5 = labObj as LabObjectChem;
				labPHTestPaper5.chemContainer.isHydrogenion = false;
				labPHTestPaper5.isMenuEnable = false;
			}
			else if (labObj.gmeObj == gmePHTestPaper6)
			{
				labPHTestPaper6 = labObj as LabObjectChem;
				labPHTestPaper6.chemContainer.isHydrogenion = false;
				labPHTestPaper6.isMenuEnable = false;
			}
			//烧杯
			else if (labObj.gmeObj == gmeShaoBei)
			{
				labShaoBei = labObj as LabObjectChem;
				labShaoBei.isMenuEnable = false;
            }
			//玻璃棒
			else if (labObj.gmeObj == gmeBoLiBang)
			{
				// The glass rod is the only prepared object whose menu is left enabled.
				labBoLiBang = labObj as LabObjectChem;
			}
		}
		#region 表格
		// Strings are cached here for reuse. The fixed table headers are set directly from
		// languagesDic keys: rows 3–5 and 12–15 get "lanshis", and rows 9–11 get "hongshis".
		strSuan = Lab3D.languagesDic["Suan"];
		strJian = Lab3D.languagesDic["Jian"];
		strZhong = Lab3D.languagesDic["Zhong"];
		strQSQJ = Lab3D.languagesDic["qiangshuangqujian"];
		strQSRJ = Lab3D.languagesDic["qiangsuanrenyi"];
		strQJRS = Lab3D.languagesDic["ruoshuangranshui"];
		textTable1.text = Lab3D.languagesDic["shiyanyongpin"];
		textTable2.text = Lab3D.languagesDic["huoxueshizhi"];
		textTable3.text = Lab3D.languagesDic["lanshis"];
		textTable4.text = Lab3D.languagesDic["lanshis"];
		textTable5.text = Lab3D.languagesDic["lanshis"];
		textTable6.text = strQSQJ;
		textTable7.text = strQSRJ;
		textTable8.text = strQJRS;
		textTable9.text = Lab3D.languagesDic["hongshis"];
		textTable10.text = Lab3D.languagesDic["hongshis"];
        textTable11.text = Lab3D.languagesDic["hongshis"];
        textTable12.text = Lab3D.languagesDic["lanshis"];
		textTable13.text = Lab3D.languagesDic["lanshis"];
		textTable14.text = Lab3D.languagesDic["lanshis"];
		textTable15.text = Lab3D.languagesDic["lanshis"];
		#endregion


		// Positions the reset button and sets its label. It is assumed to call CXSY.
		buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["chongzhishiyan"];
    }
	#endregion

	#region 每一帧
	/// <summary>
	/// 1.设置表格;2.设置文本
	/// </summary>
    void Update()
    {
		// Every paper is checked every frame, so a cell keeps being rewritten with the same value
		// while its salt stays on a paper.
		CheckPH(labPHTestPaper);
		CheckPH(labPHTestPaper1);
		CheckPH(labPHTestPaper2);
		CheckPH(labPHTestPaper3);
		CheckPH(labPHTestPaper4);
		CheckPH(labPHTestPaper5);
		CheckPH(labPHTestPaper6);
		// Only the seven first-column cells gate the summary. Second-column cells are always
		// filled together with their partners, so they are not checked.
		if (textSJNaCl.text != "" && textSJNa2CO3.text != "" && textSJNaHCO3.text != "" && textSJNH4Cl.text != ""
			&& textSJNa2SO4.text != "" && textSJCH3COONa.text != "" && textSJNH42SO4.text != "")
		{
			if (state == 0)
			{
				// The table is toggled only if it is still up and the summary has not been written
				// yet. textQSQJ is written in the same frame, so this cannot fire twice.
				if (tableState == TableState.up && textQSQJ.text == "")
				{
					Click_TableMove();
				}
				textQSQJ.text = strZhong;
				textQJRS.text = strJian;
				textQSRJ.text = strSuan;
				state = 1;
			}
		}
	}
    #endregion

    /// <summary>
    /// Tests the paper for the seven salt IDs in a fixed order and handles only the first one
    /// found. A paper holding two salts fills only the earlier row in this list. A paper with none
    /// of them changes nothing.
    /// </summary>
    private void CheckPH(LabObjectChem labTestPH)
    {
		// Reset every frame, so this paper's isHydrogenion is off whenever the checks below run.
		labTestPH.chemContainer.isHydrogenion = false;
		if (labTestPH.chemContainer.GetYPIndex("chem_sodium_chloride_m42") != -1)
		{
			// The cell is still "" only on the first detection, so the table moves at most once
			// per salt. Later frames just rewrite the same text.
			if (tableState == TableState.up && textSJNaCl.text == "")
			{
				Click_TableMove();
			}
			textSJNaCl.text = strZhong;
			textLXNaCl.text = strQSQJ;
		}
		else if (labTestPH.chemContainer.GetYPIndex("chem_sodium_carbonate_m39") != -1)
		{
			if (tableState == TableState.up && textSJNa2CO3.text == "")
			{
				Click_TableMove();
			}
			textSJNa2CO3.text = strJian;
			textLXNa2CO3.text = strQJRS;
		}
		else if (labTestPH.chemContainer.GetYPIndex("chem_sodium_bicarbonate_m40") != -1)
		{
			if (tableState == TableState.up && textSJNaHCO3.text == "")
			{
				Click_TableMove();
			}
			textSJNaHCO3.text = strJian;
			textLXNaHCO3.text = strQJRS;
		}
		else if (labTestPH.chemContainer.GetYPIndex("chem_ammonium_chloride_m43") != -1)
		{
			if (tableState == TableState.up && textSJNH4Cl.text == "")
			{
				Click_TableMove();
			}
			textSJNH4Cl.text = strSuan;
			textLXNH4Cl.text = strQSRJ;
		}
		else if (labTestPH.chemContainer.GetYPIndex("chem_sodium_sulfate_m38") != -1)
		{
			if (tableState == TableState.up && textSJNa2SO4.text == "")
			{
				Click_TableMove();
			}
			textSJNa2SO4.text = strZhong;
			textLXNa2SO4.text = strQSQJ;
		}
		else if (labTestPH.chemContainer.GetYPIndex("chem_sodium_acetate_m36") != -1)
		{
			if (tableState == TableState.up && textSJCH3COONa.text == "")
			{
				Click_TableMove();
			}
			textSJCH3COONa.text = strJian;
			textLXCH3COONa.text = strQJRS;
		}
		else if (labTestPH.chemContainer.GetYPIndex("chem_ammonium_sulfate_m44") != -1)
		{
			if (tableState == TableState.up && textSJNH42SO4.text == "")
			{
				Click_TableMove();
			}
			textSJNH42SO4.text = strSuan;
			textLXNH42SO4.text = strQSRJ;
		}
	}

    /// <summary>
    /// The loop body runs exactly once because of the break. Links are removed and Lab3D reset
    /// before the stored scene is loaded again.
    /// </summary>
    public void CXSY()
    {
        while (true)
        {
			Lab3D.RemoveAllLinkeds();
			Lab3D.Init1();
			SceneManager.LoadScene(Lab3D.currentSceneName);
			break;
		}
	}

	/// <summary>
	/// Restarting does not reverse direction. tableState only flips when a run completes, so a call
	/// made mid-slide restarts the slide toward the same end, from the panel's current position.
	/// </summary>
	public void Click_TableMove()
	{
		if (coro_Table == null)
		{
			coro_Table = StartCoroutine(TableMove());
		}
		else
		{
			StopCoroutine(coro_Table);
			coro_Table = StartCoroutine(TableMove());
		}
	}

	/// <summary>
	/// Slides the panel at 800 units per second. At 60 fps each frame moves about 13.3 units, so a
	/// full move between -95 and 67, 162 units, takes about 0.2 s.
	/// </summary>
	private IEnumerator TableMove()
	{
		//向上移动
		if (tableState == TableState.down)
		{
			// The loop can overshoot 67 by up to one frame's step. The assignment after the loop
			// snaps the panel back onto exactly 67.
			while (plane_Table.anchoredPosition.y<67)
			{
				plane_Table.anchoredPosition += new Vector2(0, Time.deltaTime * 800);
				yield return new WaitForEndOfFrame();
			}
			plane_Table.anchoredPosition = new Vector2(plane_Table.anchoredPosition.x, 67);
			tableState = TableState.up;
        }
		else
        {
			while (plane_Table.anchoredPosition.y>-95)
			{
				plane_Table.anchoredPosition -= new Vector2(0, Time.deltaTime * 800);
				yield return new WaitForEndOfFrame();
			}
			plane_Table.anchoredPosition = new Vector2(plane_Table.anchoredPosition.x, -95);
			tableState = TableState.down;
		}
		// Cleared only when a run completes. A stopped run never reaches this line, but
		// Click_TableMove overwrites the handle right after stopping it.
		coro_Table = null;
	}
}
