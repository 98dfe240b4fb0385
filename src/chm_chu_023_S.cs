/*
 * Sets up and runs one chemistry lab scene in Unity. Start configures the camera and scene
 * metadata, matches the inspector-assigned GameObjects against Lab3D.labObjs, and gives their
 * containers reagents and flags. Update runs every frame: it turns bottle labels, pins container
 * fill heights, and moves reagents out of beaker B while that species stays near its running peak
 * in the trough. It also fades in the Plan overlay there, and tints the liquid of beaker A, beaker
 * B and the tube once GetPH reports them basic. Public CXSY, YDSJ and PointDown reload the scene,
 * hide the overlay, and set a mouse flag.
 */
using System.Runtime.CompilerServices;

public class chm_chu_023_S : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject gmeShaoBeiA;

	public UnityEngine.GameObject gmeShaoBeiB;

	public UnityEngine.GameObject gmeShiJiPingNH3H2O;

	public UnityEngine.GameObject gmeFenTai;

	public UnityEngine.GameObject gmeShiGuan;

	public UnityEngine.GameObject gmeShuiCao;

	public UnityEngine.GameObject gmeLianTong;

	/// <summary>
	/// Overlay image that starts hidden and fully transparent; Update raises its alpha toward 0.82
	/// while _plan is set.
	/// </summary>
	public UnityEngine.GameObject Plan;

	/// <summary>
	/// Resolved in Start with an `as` cast and dereferenced every frame in Update, so each matching
	/// GameObject must be in Lab3D.labObjs as a LabObjectChem.
	/// </summary>
	private LabObjectChem LabSHaobeiA;

	private LabObjectChem LabShaobeiB;

	private LabObjectChem LabShiJiPingNH3H2O;

	private LabObjectChem LabFenTai;

	private LabObjectChem LabShiGuan;

	private LabObjectChem LabLianTong;

	/// <summary>
	/// History of values passed to NH4max, which keeps the largest one at index 0.
	/// </summary>
	private System.Collections.Generic.List<float> NH4_;

	private UnityEngine.GameObject LiQuid;

	/// <summary>
	/// Latched true in Update when the overlay alpha is exactly zero; only YDSJ clears it.
	/// </summary>
	private bool _plan;

	private UnityEngine.GameObject BiaoQianFenTai;

	private UnityEngine.GameObject BiaoQianAnShui;

	/// <summary>
	/// _A, _B and _C latch once the liquid of beaker A, beaker B or the tube has reached the target
	/// color; the color is then reasserted each frame until YiQiColor turns false.
	/// </summary>
	private bool _A;

	private bool _B;

	private bool _C;

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Start()
	{
		// Camera position, look-at point, field of view and background are assigned before
		// initCamrea receives the camera found by name.
		Lab3D.labScene.initCameraPosition1 = new UnityEngine.Vector3(0f, 0.13f, -0.65f);
		Lab3D.labScene.initLookAtPosition1 = new UnityEngine.Vector3(0f, 0.1f, 0f);
		Lab3D.labScene.initfieldOfView1 = 60f;
		Lab3D.labScene.backGroundColor1 = new UnityEngine.Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
		Lab3D.labScene.initCamrea(UnityEngine.GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2522)).GetComponent<UnityEngine.Camera>(), 1);
		Lab3D.currentSceneName = "SceneCHM_02_23_01";
		Lab3D.currentSceneTitleName = "利用电导率仪研究弱电解质的电离";
		Lab3D.currentSceneNotesName = "SysFiles/CHM/notes/1002_Do你什么时候开始弱电解质电离";
		Lab3D.titleNamePY = "DianDaoLvAiLi";
		// Objects are matched by GameObject reference, and each branch is independent; a field
		// whose object is not in the list stays null.
		foreach (LabObject labObject in Lab3D.labObjs)
		{
			if (labObject.gmeObj == gmeShaoBeiA)
			{
				LabSHaobeiA = labObject as LabObjectChem;
				LabSHaobeiA.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 1.1f);
				LabSHaobeiA.labRongQi.speedXiShuQD = 1f;
				LabSHaobeiA.chemContainer.isDissolving = true;
				LabSHaobeiA.chemContainer.isHydrogenion = true;
			}
			if (labObject.gmeObj == gmeShiJiPingNH3H2O)
			{
				LabShiJiPingNH3H2O = labObject as LabObjectChem;
				// The reagent bottle gets 1 of "ba2+" and 3 of the same species beaker A gets 1.1
				// of.
				LabShiJiPingNH3H2O.chemContainer.AddYP("ba2+", 1f);
				LabShiJiPingNH3H2O.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 3f);
				LabShiJiPingNH3H2O.chemContainer.isHydrogenion = true;
				LabShiJiPingNH3H2O.labRongQi.speedXiShuQD = 2f;
			}
			if (labObject.gmeObj == gmeFenTai)
			{
				LabFenTai = labObject as LabObjectChem;
				LabFenTai.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 1.5f);
				LabFenTai.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73646), 1.5f);
				LabFenTai.labRongQi.speedXiShuQD = 2f;
			}
			if (labObject.gmeObj == gmeShiGuan)
			{
				LabShiGuan = labObject as LabObjectChem;
				LabShiGuan.chemContainer.isHydrogenion = true;
			}
			if (labObject.gmeObj == gmeShaoBeiB)
			{
				LabShaobeiB = labObject as LabObjectChem;
				LabShaobeiB.chemContainer.isHydrogenion = true;
			}
			if (labObject.gmeObj == gmeLianTong)
			{
				LabLianTong = labObject as LabObjectChem;
			}
		}
		// The overlay alpha must start at exactly zero, because Update's equality check against a
		// transparent color is what sets _plan.
		Plan.SetActive(false);
		Plan.GetComponent<UnityEngine.UI.Image>().color = new UnityEngine.Color(0f, 0f, 0f, 0f);
		LiQuid = Lab3D.GetChildGameObjectStartsWith(gmeShaoBeiA, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916));
		// Label children are found by the "BiaoQian" name prefix; Update rotates them.
		BiaoQianFenTai = Lab3D.GetChildGameObjectStartsWith(gmeFenTai, "BiaoQian");
		BiaoQianAnShui = Lab3D.GetChildGameObjectStartsWith(gmeShiJiPingNH3H2O, "BiaoQian");
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Update()
	{
		// Each label sits at 270° about Y while its bottle's isTalmeRel is set, and returns to 0°
		// otherwise.
		if (LabShiJiPingNH3H2O.labRongQi.isTalmeRel)
		{
			BiaoQianAnShui.transform.localEulerAngles = new UnityEngine.Vector3(0f, 270f, 0f);
		}
		else
		{
			BiaoQianAnShui.transform.localEulerAngles = new UnityEngine.Vector3(0f, 0f, 0f);
		}
		if (LabFenTai.labRongQi.isTalmeRel)
		{
			BiaoQianFenTai.transform.localEulerAngles = new UnityEngine.Vector3(0f, 270f, 0f);
		}
		else
		{
			BiaoQianFenTai.transform.localEulerAngles = new UnityEngine.Vector3(0f, 0f, 0f);
		}
		// Max fill heights are reassigned every frame, so any change made elsewhere is
		// overwritten.
		LabLianTong.labRongQi.maxHeightQD = 0.1127233f;
		LabSHaobeiA.labRongQi.maxHeightQD = 0.08064248f;
		LabShaobeiB.labRongQi.maxHeightQD = 0.08064248f;
		LabShiGuan.labRongQi.maxHeightQD = 0.1633338f;
		// All reagent transfer and the overlay fade happen only while the ShuiCao component
		// reports _InShuiCao.
		if (gmeShuiCao.GetComponent<ShuiCao>()._InShuiCao)
		{
			for (int i = 0; i < LabShaobeiB.chemContainer.yp.Count; i++)
			{
				if (LabShaobeiB.chemContainer.yp[i].symbol == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(88074))
				{
					float nh4 = LabShaobeiB.chemContainer.yp_mol[i];
					// NH4max records nh4 and returns the peak so far, so this tests nh4 against
					// 75% of that peak; with a peak of 0.4, a current 0.3 passes (0.3 >= 0.3) and
					// YpMove runs this frame.
					if (nh4 >= NH4max(nh4) * 0.75f)
					{
						YpMove();
					}
					// The overlay is fully transparent only before the fade begins, so _plan is
					// set once and stays true after alpha rises.
					if (Plan.GetComponent<UnityEngine.UI.Image>().color == new UnityEngine.Color(0f, 0f, 0f, 0f))
					{
						_plan = true;
					}
				}
			}
			if (_plan)
			{
				Plan.SetActive(true);
				// Alpha grows by deltaTime/2, about 0.5 per second, so it reaches 0.82 in roughly
				// 1.64 s; a step that would pass 0.82 is discarded, leaving alpha just under it.
				float alpha = Plan.GetComponent<UnityEngine.UI.Image>().color.a + UnityEngine.Time.deltaTime / 2f;
				if (alpha <= 0.82f)
				{
					Plan.GetComponent<UnityEngine.UI.Image>().color = new UnityEngine.Color(0f, 0f, 0f, alpha);
				}
			}
		}
		// The same test, tween and latch run for beaker A, beaker B and the tube.
		if (YiQiColor(LabSHaobeiA.chemContainer))
		{
			BianSe(Lab3D.GetChildGameObjectStartsWith(gmeShaoBeiA, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916)));
			// Once the tween has landed on the target color, the latch holds that color on later
			// frames.
			if (Lab3D.GetChildGameObjectStartsWith(gmeShaoBeiA, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916)).GetComponent<UnityEngine.MeshRenderer>().material.color == new UnityEngine.Color32(208, 89, 141, 95))
			{
				_A = true;
			}
			if (_A)
			{
				Lab3D.GetChildGameObjectStartsWith(gmeShaoBeiA, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916)).GetComponent<UnityEngine.MeshRenderer>().material.color = new UnityEngine.Color32(208, 89, 141, 95);
			}
		}
		else
		{
			// The latch resets when the container no longer qualifies, so reaching the color again
			// is required to re-latch.
			_A = false;
		}
		if (YiQiColor(LabShaobeiB.chemContainer))
		{
			BianSe(Lab3D.GetChildGameObjectStartsWith(gmeShaoBeiB, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916)));
			if (Lab3D.GetChildGameObjectStartsWith(gmeShaoBeiB, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916)).GetComponent<UnityEngine.MeshRenderer>().material.color == new UnityEngine.Color32(208, 89, 141, 95))
			{
				_B = true;
			}
			if (_B)
			{
				Lab3D.GetChildGameObjectStartsWith(gmeShaoBeiB, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916)).GetComponent<UnityEngine.MeshRenderer>().material.color = new UnityEngine.Color32(208, 89, 141, 95);
			}
		}
		else
		{
			_B = false;
		}
		if (YiQiColor(LabShiGuan.chemContainer))
		{
			BianSe(Lab3D.GetChildGameObjectStartsWith(gmeShiGuan, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916)));
			if (Lab3D.GetChildGameObjectStartsWith(gmeShiGuan, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916)).GetComponent<UnityEngine.MeshRenderer>().material.color == new UnityEngine.Color32(208, 89, 141, 95))
			{
				_C = true;
			}
			if (_C)
			{
				Lab3D.GetChildGameObjectStartsWith(gmeShiGuan, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916)).GetComponent<UnityEngine.MeshRenderer>().material.color = new UnityEngine.Color32(208, 89, 141, 95);
			}
		}
		else
		{
			_C = false;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void CXSY()
	{
		// Lab3D.Init1 runs before reloading the scene name set in Start.
		Lab3D.Init1();
		UnityEngine.SceneManagement.SceneManager.LoadScene("SceneCHM_02_23_01");
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void YpMove()
	{
		// Runs on every qualifying frame: 0.001 of "nh4+" is sent out of beaker B with a null
		// target, and 0.0001 of "ba2+" is added to beaker A.
		LabRongQi.SendYaoPin("nh4+", LabShaobeiB.chemContainer, null, 0.001f);
		LabSHaobeiA.chemContainer.AddYP("ba2+", 0.0001f);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private float NH4max(float _NH3)
	{
		// The list gains one entry per call.
		NH4_.Add(_NH3);
		for (int i = 0; i < NH4_.Count - 1; i++)
		{
			// A swap happens whenever index 0 is not greater, so index 0 ends as the maximum; for
			// [0.2, 0.5, 0.3], 0.2 and 0.5 swap, then 0.5 stays ahead of 0.3, returning 0.5.
			if (!(NH4_[0] > NH4_[i + 1]))
			{
				float temp = NH4_[0];
				NH4_[0] = NH4_[i + 1];
				NH4_[i + 1] = temp;
			}
		}
		return NH4_[0];
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void YDSJ()
	{
		// Alpha is left as it is, so Update's zero-alpha check will not set _plan again.
		_plan = false;
		Plan.SetActive(false);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void PointDown()
	{
		Lab3D.isMouseCtrlButton = true;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private float PH(ChemContainer chemContainer)
	{
		// Computes pH from the net excess of two species over the water volume, scaled by 0.001;
		// equal or absent amounts keep 7.
		float shuiTiJi = 0f;
		float result = 7f;
		float nongDu = 0f;
		float hMol = 0f;
		float ohMol = 0f;
		for (int i = 0; i < chemContainer.yp.Count; i++)
		{
			if ((object)chemContainer.yp[i] == (object)ChemCommon.yp_shui)
			{
				shuiTiJi = chemContainer.yp_tiji[i];
			}
		}
		for (int j = 0; j < chemContainer.yp.Count; j++)
		{
			if (chemContainer.yp[j].symbol == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(64624))
			{
				hMol = chemContainer.yp_mol[j];
			}
			if (chemContainer.yp[j].symbol == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(64640))
			{
				ohMol = chemContainer.yp_mol[j];
			}
		}
		if (hMol == ohMol && hMol != 0f)
		{
			result = 7f;
		}
		if (hMol > ohMol)
		{
			// For example, hMol 0.001, ohMol 0 and water 1 give nongDu 1e-6 and a pH of 6.
			nongDu = (hMol - ohMol) / shuiTiJi * 0.001f;
			result = -UnityEngine.Mathf.Log10(nongDu);
			UnityEngine.Debug.Log(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(88094) + hMol + vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(88102) +
			                      ohMol + vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(1898) +
			                      UnityEngine.Mathf.Log10(nongDu));
		}
		if (hMol < ohMol)
		{
			nongDu = (ohMol - hMol) / shuiTiJi * 0.001f;
			// The basic side mirrors this as 14 plus log10 of the excess concentration.
			result = 14f + UnityEngine.Mathf.Log10(nongDu);
			UnityEngine.Debug.Log(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(88094) + hMol + vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(88102) +
			                      ohMol + vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(1898) +
			                      UnityEngine.Mathf.Log10(nongDu));
		}
		return result;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public float GetPH(ChemContainer chemContainer)
	{
		// Returns 7 unless the total liquid volume exceeds 1e-10.
		float result = 7f;
		float hMol = 0f;
		float ohMol = 0f;
		for (int i = 0; i < chemContainer.yp.Count; i++)
		{
			// Only entries whose wutai matches one of four states are counted.
			if (chemContainer.yp[i].wutai == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(25942) ||
			    chemContainer.yp[i].wutai == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(25950) ||
			    chemContainer.yp[i].wutai == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(25958) ||
			    chemContainer.yp[i].wutai == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(25918))
			{
				if (chemContainer.yp[i].symbol == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(64624))
				{
					hMol = chemContainer.yp_mol[i];
				}
				if (chemContainer.yp[i].symbol == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(64640))
				{
					ohMol = chemContainer.yp_mol[i];
				}
			}
		}
		if (chemContainer.all_yeti_tiji > 1E-10)
		{
			if (hMol > 0f)
			{
				// hMol 0.01 in a volume of 10 gives 1e-6, so pH 6; a non-zero OH amount alone
				// jumps straight to 14.
				result = -UnityEngine.Mathf.Log10(hMol / chemContainer.all_yeti_tiji * 0.001f);
			}
			else if (ohMol > 0f)
			{
				result = 14f;
			}
			else
			{
				result = 7f;
			}
			if (result > 14f)
			{
				result = 14f;
			}
			// When both species are present, the result is forced to 7, overriding the values
			// above.
			if (hMol > 0f && ohMol > 0f)
			{
				result = 7f;
			}
		}
		return result;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private bool YiQiColor(ChemContainer chemContainer)
	{
		bool result = false;
		for (int i = 0; i < chemContainer.yp.Count; i++)
		{
			// True when the species also added to the FenTai container is present with positive
			// moles and the container is basic beyond 7.5; GetPH is recomputed for each matching
			// entry.
			if (chemContainer.yp[i].symbol == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73646) &&
			    chemContainer.yp_mol[i] > 0f &&
			    GetPH(chemContainer) > 7.5f)
			{
				result = true;
			}
		}
		return result;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void BianSe(UnityEngine.GameObject _LiquidMesh)
	{
		// Update calls this every frame while the condition holds; the comparison stops new
		// one-second tweens once the shader color equals the target RGBA 208,89,141,95.
		if (_LiquidMesh.GetComponent<UnityEngine.MeshRenderer>().material
			    .GetColor(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(4962)) != new UnityEngine.Color32(208, 89, 141, 95))
		{
			iTween.ColorTo(_LiquidMesh, new UnityEngine.Color32(208, 89, 141, 95), 1f);
		}
	}
}
