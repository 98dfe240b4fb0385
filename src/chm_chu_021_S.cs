/*
 * Runs one guided chemistry-lab scene as a step counter. Start gathers the scene's lab objects
 * from Lab3D.labObjs, adds starting substances to some containers and sets the camera and menu
 * state. Each frame, Update sets the tube's reaction speed from its temperature, moves State from
 * 0 up to 6 as each condition is met, shows the prompt for the current step, and keeps later tools
 * on a fixed layer until their step is reached. JCQMX and CSXY are public and not called from this
 * class; they start the timed sequence that Update reads through shared flags, and reload the
 * scene.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public partial class chm_chu_021_S : MonoBehaviour
{
	public GameObject gmeShiGuan ;
	public GameObject gmeTieJiaTaiV ;
	public GameObject gmeJiQiPing1 ;
	public GameObject gmeJiQiPing2 ;
	public GameObject gmeXiKouPing ;
	public GameObject gmeGaoMengSuanJia ;
	public GameObject gmeJiuJingDeng ;
	public GameObject MuKuai;
	/// <summary>
	/// ys stores the lamp's position, which is later used when placing the lamp after it moves.
	/// mukuai_position stores the block's position, and Update puts the block back there every
	/// frame so it cannot be moved.
	/// </summary>
	Vector3 ys, mukuai_position;
	public GameObject GmeMianHua ;
	public GameObject GmeYaoShao ;
	public GameObject GmeMuTan ;
	public GameObject GmeTieSi ;
	public GameObject GmeButtonJC ;
	public GameObject GmeMukuai_NO ;
	GameObject BiaoQian_Xikouping ;
	GameObject linkByCenterShiGuanKou ;
	public LabObjectChem labShiGuan ;
	public LabObject labTieJiaTaiV ;
	public LabObjectChem labJiQiPing1 ;
	public LabObjectChem labJiQiPing2 ;
	public LabObjectChem labXiKouPing ;
	public LabObjectChem labGaoMengSuanJia ;
	private LabObject LabJiuJinDeng ;
	public ParticleSystem P11 ;
	public ParticleSystem P12 ;
	public ParticleSystem P21 ;
	public ParticleSystem P22 ;
	/// <summary>
	/// Current step, from 0 to 6. Update moves it forward, picks the prompt text from it, and
	/// compares it against thresholds to decide which objects stay locked.
	/// </summary>
	int State ;
	/// <summary>
	/// Time.time is added here on each frame that the lamp is moving in step 3. The first entry
	/// starts the 10-second window.
	/// </summary>
	List<float> _time ;
	GameObject _Shou ;
	public GameObject _MessageBox ;
	private Text TiShitext ;
	private bool _JcAnNiu ;
	private bool _Continue ;
	public GameObject GmeButtonCXSY ;
	/// <summary>
	/// Time set in Awake. Two seconds after it, Update shows the restart button and allows CSXY to
	/// run.
	/// </summary>
	float _cxsyButtton ;
	bool _canBeClick ;
	/// <summary>
	/// One-shot flag set by JCQMX. The next qualifying Update copies Time.time into _oldtime and
	/// then clears the flag.
	/// </summary>
	bool _JS ;
	float _oldtime ;
	float _newtime ;
	/// <summary>
	/// Set by Update only when the tube has no linkedBys and no link of the checked type. Only
	/// JCQMX clears it, so one press can start only one timed sequence.
	/// </summary>
	bool _CanBeJC ;
	bool _QM ;
	/// <summary>
	/// Same one-shot pattern as _JS, but it starts the 6-second timer that hides the hand.
	/// </summary>
	bool _JiShi_Shou ;
	float _TimeOld ;
	float _TimeNew ;
	bool _Move ;
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Awake ( )
	{
		this._cxsyButtton = (Time.time);
		this.GmeButtonCXSY.SetActive (false) ;
		return ;
	}
	[MethodImpl(MethodImplOptions.NoInlining)]
	void Start ()
	{
		Lab3D.labScene.initCameraPosition1 = new Vector3 (0.0f, 0.35f, -0.8f);
		Lab3D.labScene.initLookAtPosition1 = Lab3D.labScene.initLookAtPosition1Value;
		Lab3D.labScene.initfieldOfView1 = (60.0f);
		Lab3D.labScene.backGroundColor1 = new Color (80.0f / 255.0f, 80.0f / 255.0f, 80.0f / 255.0f);
		Lab3D.labScene.initCamrea (GameObject.Find (vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (2522)).GetComponent<Camera> (), 1) ;
		Lab3D.currentSceneName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (86350) ;
		Lab3D.currentSceneTitleName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (86376) ;
		Lab3D.currentSceneNotesName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (86402) ;
		Lab3D.titleNamePY = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (86488) ;
		linkByCenterShiGuanKou = Lab3D.GetChildGameObjectStartsWith (gmeShiGuan, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (49418)) ;
		this._Shou = Lab3D.GetChildGameObjectStartsWith (gmeShiGuan, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (86514)).gameObject ;
		// ys is set from the lamp's transform on every pass through this loop. The value is the
		// same each time, whichever object matched.
		foreach (var obj in Lab3D.labObjs) {
			if (obj.gmeObj == gmeShiGuan) {
				labShiGuan = obj as LabObjectChem ;
				this.labShiGuan.chemContainer.isDissolving = true ;
				this.labShiGuan.isMenuAutoControl = false ;
			}
			if (obj.gmeObj == gmeJiQiPing1) {
				labJiQiPing1 = obj as LabObjectChem ;
			}
			if (obj.gmeObj == gmeJiQiPing2) {
				labJiQiPing2 = obj as LabObjectChem ;
			}
			if (obj.gmeObj == gmeXiKouPing) {
				labXiKouPing = obj as LabObjectChem ;
				// Adds 5 of one substance and 0.05 of another to the bottle, then calls
				// ToStandardAPGasDX on the container.
				this.labXiKouPing.chemContainer.AddYP (vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (31698), 5.0f) ;
				this.labXiKouPing.chemContainer.AddYP (vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (82138), 0.05f) ;
				LabRongQi.ToStandardAPGasDX (this.labXiKouPing.chemContainer) ;
				this.labXiKouPing.chemContainer.isDissolving = false ;
			}
			if (obj.gmeObj == gmeTieJiaTaiV) {
				labTieJiaTaiV = obj ;
				// The first three intDates entries of the stand are set to 1, 0, 0.
				this.labTieJiaTaiV.intDates [0] = 1 ;
				this.labTieJiaTaiV.intDates [1] = 0 ;
				this.labTieJiaTaiV.intDates [2] = 0 ;
			}
			if (obj.gmeObj == gmeJiuJingDeng) {
				LabJiuJinDeng = obj ;
			}
			if (obj.gmeObj == gmeGaoMengSuanJia) {
				labGaoMengSuanJia = obj as LabObjectChem ;
				// Adds 80 g of the substance that step 2 later checks for inside the tube.
				this.labGaoMengSuanJia.chemContainer.AddYP_By_g (vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (85246), 80.0f) ;
			}
			this.ys = this.gmeJiuJingDeng.transform.position ;
		}
		this.TiShitext = Lab3D.GetChildGameObjectStartsWith (this._MessageBox, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (16210)).gameObject.GetComponent<Text> () ;
		this._MessageBox.SetActive (false) ;
		// Menu entries 0 to 2 are set to 0, and entries 5 and 7 are enabled. All other entries are
		// left as they were.
		this.labShiGuan.labMenu.iMenuState [0] = 0 ;
		this.labShiGuan.labMenu.iMenuState [1] = 0 ;
		this.labShiGuan.labMenu.iMenuState [2] = 0 ;
		this.labShiGuan.labMenu.iMenuState [5] = LabMenu.MENU_STATE_ENABLE ;
		this.labShiGuan.labMenu.iMenuState [7] = LabMenu.MENU_STATE_ENABLE ;
		this.mukuai_position = MuKuai.transform.position ;
		this.BiaoQian_Xikouping = Lab3D.GetChildGameObjectStartsWith (this.gmeXiKouPing, "BiaoQian") ;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	void Update ()
	{
		// The reaction runs at speed 2 only at wendu 220 or higher, and is stopped below that.
		// Temperature is then capped at 240. For example, 250 gives speed 2 and is lowered to 240
		// in the same frame.
		if (labShiGuan.chemContainer.wendu >= 220.0f) {
			labShiGuan.chemContainer.fanYingSpeed = 2.0f ;
		} else {
			labShiGuan.chemContainer.fanYingSpeed = 0.0f ;
		}
		if (labShiGuan.chemContainer.wendu > 240.0f) {
			labShiGuan.chemContainer.wendu = 240.0f ;
		}
		// The bottle's label turns 270 degrees on Y when isTalmeRel is true, and goes back to 0
		// otherwise.
		if (labXiKouPing.labRongQi.isTalmeRel) {
			this.BiaoQian_Xikouping.transform.localEulerAngles = new Vector3 (0.0f, 270.0f, 0.0f) ;
		} else {
			this.BiaoQian_Xikouping.transform.localEulerAngles = new Vector3 (0.0f, 0.0f, 0.0f) ;
		}
		this.MuKuai.transform.position = mukuai_position ;
		this.gmeTieJiaTaiV.layer = LayerMask.NameToLayer (vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (2870)) ;
		if (Time.time - this._cxsyButtton > 2.0f) {
			this._canBeClick = true ;
			this.GmeButtonCXSY.SetActive (true) ;
		}
		// CanLianJie becomes true if any of the tube's linkedTos entries has the checked linkType.
		bool CanLianJie = false ;
		for (int i = 0 ; i < labShiGuan.linkedTos.Count ; i++) {
			if (labShiGuan.linkedTos [i].linkType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (31258)) {
				CanLianJie = true ;
			}
		}
		if (labShiGuan.linkedBys.Count <= 0 && CanLianJie == false) {
			_CanBeJC = true ;
		}
		// While the sequence is running and the hand is shown: for the first 1.2 s, State is
		// forced to 2 and 5e-07 mol is added to the tube on each frame. The total depends on frame
		// rate; at 60 fps that is about 72 frames, or 3.6e-05. After 6 s the hand is hidden and
		// the sequence ends. Between 1.2 s and 6 s nothing happens.
		if (_QM == true && _Shou.activeSelf) {
			if (_JS == true) {
				this._oldtime = Time.time ;
				this._JS = false ;
			}
			this._newtime = (Time.time);
			if (this._newtime - this._oldtime < 1.2f) {
				State = 2 ;
				labShiGuan.chemContainer.AddYP (vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (38238), 5e-07f) ;
			} else if (this._newtime - this._oldtime > 6.0f) {
				this._Shou.SetActive (false) ;
				this._QM = false ;
			}
		}
		// The first prompt shows until JCQMX has been called or the step moves forward.
		if (State == 0 && this._JcAnNiu == false) {
			TiShitext.text = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (86530) ;
			_MessageBox.SetActive (true) ;
		}
		// Step 0 moves to 1 on a mouse down, or when the last selected name matches a lab object.
		if (Lab3D.mouseState == MouseState.MouseDown && State == 0) {
			TiShitext.text = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (86568) ;
			State = 1 ;
		}
		if (Lab3D.FindLabObjectByName (Lab3D.lastSelectedGmeObjName) != null) {
			if (State == 0 && this._JcAnNiu == false) {
				TiShitext.text = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (86568) ;
				State = 1 ;
			}
			if (Lab3D.FindLabObjectByName (Lab3D.lastSelectedGmeObjName).name == this.gmeShiGuan.name && (State == 1 || State == 0)) {
				TiShitext.text = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (86568) ;
			}
		}
		// Step 2 moves to 3 only when the tube has a child whose name starts with the checked
		// prefix and holds more than 1e-10 mol of the substance added in Start. Otherwise it stays
		// at 2.
		if (State == 2) {
			bool hasYP = false ;
			TiShitext.text = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (86752) ;
			for (int j = 0 ; j < labShiGuan.chemContainer.yp.Count ; j++) {
				if (labShiGuan.chemContainer.yp [j].symbol == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (85246)) {
					if (labShiGuan.chemContainer.yp_mol [j] > 0.0000000001f) {
						hasYP = true ;
					}
				}
			}
			if (Lab3D.GetChildGameObjectStartsWith (gmeShiGuan, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (86888)) != null && hasYP) {
				State = 3 ;
			} else {
				State = 2 ;
			}
		}
		if (State == 3) {
			TiShitext.text = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (86908) ;
		}
		// While the lamp's child object is active, the lamp swings for 10 s, counted from the
		// first stored time. It is then placed at the block's x, keeping its starting y and z, and
		// the step moves to 4.
		if (State == 3 && Lab3D.GetChildGameObjectStartsWith (gmeJiuJingDeng, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (87158)).gameObject.activeSelf) {
			this._time.Add (Time.time) ;
			if (_time [this._time.Count - 1] - (_time [0]) < 10.0f) {
				this.JiuJinDenMove () ;
				this._Continue = false ;
			} else {
				gmeJiuJingDeng.transform.position = new Vector3 (MuKuai.transform.position.x, this.ys.y, this.ys.z) ;
				State = 4 ;
			}
		}
		if (State == 4) {
			TiShitext.text = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (86908) ;
		}
		if (State != 5) {
			// fpersentO2 is used for both bottles and returns the share of the same substance in
			// each one's gas.
			float persentO2 = this.fpersentO2 (this.labJiQiPing1) ;
			float persentH2 = this.fpersentO2 (this.labJiQiPing2) ;
			float no_H2 = 0.0f ;
			if (this.HaveYP (this.labJiQiPing1, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (31698)) == true) {
				no_H2 = this.labJiQiPing1.chemContainer.yp_mol [(this.labJiQiPing1.chemContainer.GetYPIndex (vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (31698)))] ;
			}
			if (HaveYP (this.labJiQiPing2, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (31698)) == true) {
				no_H2 = this.labJiQiPing2.chemContainer.yp_mol [this.labJiQiPing2.chemContainer.GetYPIndex (vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (31698))] ;
			}
			// Steps 3 and 4 move to 5 when both bottles' shares are above 0.22, neither bottle has
			// isDaoZhi set, and bottle 1 holds more than 0.003 mol. A share above 0.22 means
			// GetYPIndex found the substance, so the index on the next line is not -1. For
			// example, 0.004 of 0.01 total gives 0.4, which passes.
			if (persentO2 > 0.22f && persentH2 > 0.22f && (State == 4 || State == 3)) {
				if (labJiQiPing1.labRongQi.isDaoZhi == false && labJiQiPing2.labRongQi.isDaoZhi == false) {
					float allO = this.labJiQiPing1.chemContainer.yp_mol [(this.labJiQiPing1.chemContainer.GetYPIndex (vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (38238)))] ;
					if (allO > 0.003f) {
						State = 5 ;
					}
				}
			}
		}
		// Step 5 moves to 6 when a positive amount of the checked substance is found. Bottle 2 is
		// looked at only if bottle 1 has no entry for it.
		if (State == 5) {
			TiShitext.text = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (87194) ;
			if (HaveYP (labJiQiPing1, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (73706)) == true) {
				float allO = 0.0f ;
				for (int index = 0 ; index < labJiQiPing1.chemContainer.yp.Count ; index++) {
					if (labJiQiPing1.chemContainer.yp [index].symbol == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (73706)) {
						allO = this.labJiQiPing1.chemContainer.yp_mol [index] ;
					}
				}
				if (allO > 0.0f) {
					State = 6 ;
				}
			} else if (HaveYP (labJiQiPing2, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (73706)) == true) {
				float allH2 = 0.0f ;
				for (int index = 0 ; index < labJiQiPing2.chemContainer.yp.Count ; index++) {
					if (labJiQiPing2.chemContainer.yp [index].symbol == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (73706)) {
						allH2 = this.labJiQiPing2.chemContainer.yp_mol [index] ;
					}
				}
				if (allH2 > 0.0f) {
					State = 6 ;
				}
			}
		}
		if (State == 6) {
			this.TiShitext.text = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (87350) ;
		}
		// _TimeOld starts at 0, so before any JCQMX call the hand is hidden once Time.time is past
		// 6 s.
		if (this._JiShi_Shou == true) {
			this._TimeOld = (Time.time) ;
			this._JiShi_Shou = false ;
		}
		this._TimeNew = Time.time ;
		if (_TimeNew - _TimeOld > 6.0f) {
			_Shou.SetActive (false) ;
		}
		// CantMove keeps each tool on a fixed layer until its step: cotton and spoon until step 2,
		// MuTan until step 5, and TieSi until step 6. Nothing here sets a different layer
		// afterwards.
		if (State < 2) {
			this.CantMove (this.GmeMianHua) ;
			this.CantMove (this.GmeYaoShao) ;
		}
		if (State < 5) {
			this.CantMove (this.GmeMuTan) ;
		}
		if (State < 6) {
			this.CantMove (this.GmeTieSi) ;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void CSXY ()
	{
		if (_canBeClick) {
			UnityEngine.SceneManagement.SceneManager.LoadScene (vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (86350)) ;
			Lab3D.Init1 () ;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void JCQMX ()
	{
		this._JcAnNiu = true ;
		if (this.labShiGuan.linkedBys.Count > 0) {
			if (_CanBeJC == true) {
				this._QM = true ;
				this._JS = true ;
				this._CanBeJC = false ;
			}
		} else {
			this.TiShitext.text = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (87482) ;
		}
		bool jiuYouPiQi = false ;
		for (int i = 0 ; i < this.labShiGuan.linkedTos.Count ; i++) {
			if (this.labShiGuan.linkedTos [i].linkType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (31258)) {
				jiuYouPiQi = true ;
			}
		}
		if (this.labShiGuan.linkedTos.Count != 0) {
			if (jiuYouPiQi == true) {
				return ;
			}
			if (this._Shou.activeSelf) {
				return ;
			}
		}
		if (P11.isPlaying || P12.isPlaying || P21.isPlaying || P22.isPlaying) {
			_JiShi_Shou = true ;
			this._Shou.SetActive (true) ;
			this.GmeButtonJC.SetActive (false) ;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void JiuJinDenMove ()
	{
		if (gmeJiuJingDeng.transform.position.x >= MuKuai.transform.position.x + 0.023f) {
			_Move = false ;
		}
		if (gmeJiuJingDeng.transform.position.x <= MuKuai.transform.position.x + (-0.0310f) + 0.0113f) {
			_Move = true ;
		}
		if (_Move) {
			float move = gmeJiuJingDeng.transform.position.x + 0.001f ;
			gmeJiuJingDeng.transform.position = new Vector3 (move, gmeJiuJingDeng.transform.position.y, gmeJiuJingDeng.transform.position.z);
		} else {
			float move = gmeJiuJingDeng.transform.position.x - 0.001f ;
			gmeJiuJingDeng.transform.position = new Vector3 (move, gmeJiuJingDeng.transform.position.y, gmeJiuJingDeng.transform.position.z);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void NoMove ()
	{
		Lab3D.isMouseCtrlButton = true ;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private bool HaveYP (LabObjectChem _chem ,string _Symbol)
	{
		bool yp = false ;
		for (int i = 0 ; i < _chem.chemContainer.yp.Count ; i++) {
			if (_chem.chemContainer.yp [i].symbol == _Symbol) {
				yp = true ;
				break ;
			}
		}
		return yp ;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private float fpersentO2 (LabObjectChem _chem )
	{
		float returnP ;
		float yp_mol = 0.0f ;
		int noO = (_chem.chemContainer.GetYPIndex (vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (38238))) ;
		if (noO != -1) {
			yp_mol = _chem.chemContainer.yp_mol [noO] ;
		}
		if (_chem.chemContainer.all_qiti_mol < 0.0000000001f) {
			returnP = 0.0f ;
		} else {
			returnP = (yp_mol / (_chem.chemContainer.all_qiti_mol)) ;
		}
		return returnP;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void CantMove (GameObject game)
	{
		game.layer = LayerMask.NameToLayer (vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb (2870)) ;
	}
}
