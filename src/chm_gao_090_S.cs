/*
 * Sets up a silver-precipitate chemistry scene and keeps the test tube's liquid colour and its
 * precipitate particles in line with what the tube holds. Start fills four bottle/base pairs with
 * liquid and a reagent, hides most of the tube's menu, and caches the tube's liquid material and
 * particle modules. Each LateUpdate, CheckShiGuan reads the moles of AgNO3, AgCl, AgI and Ag2S,
 * tints the liquid and emits particles in proportion. PSXiuZheng then colours those particles and
 * holds them inside the liquid. Start must have found the test tube before LateUpdate runs, since
 * both methods use the fields it fills.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_090_S : MonoBehaviour
{
	/// <summary>
	/// 水激凌
	/// </summary>
	public GameObject gmeShiJiPing;
	/// <summary>
	/// 水激凌的底座
	/// </summary>
	public GameObject gmeShiJiPingDiGuan;
	/// <summary>
	/// 水激凌2
	/// </summary>
	public GameObject gmeShiJiPing2;
	/// <summary>
	/// 水激凌的底座2
	/// </summary>
	public GameObject gmeShiJiPingDiGuan2;
	/// <summary>
	/// 水激凌3
	/// </summary>
	public GameObject gmeShiJiPing3;
	/// <summary>
	/// 水激凌的底座3
	/// </summary>
	public GameObject gmeShiJiPingDiGuan3;
	/// <summary>
	/// 水激凌4
	/// </summary>
	public GameObject gmeShiJiPing4;
	/// <summary>
	/// 水激凌的底座4
	/// </summary>
	public GameObject gmeShiJiPingDiGuan4;
	/// <summary>
	/// 试管
	/// </summary>
	public GameObject gmeShiGuan;

	/// <summary>
	/// 水激凌（liao0）
	/// </summary>
	private LabObjectChem labShiJiPing;
	/// <summary>
	/// 水激凌的底座
	/// </summary>
	private LabObjectChem labShiJiPingDiGuan;
	/// <summary>
	/// 水激凌2(liao0)
	/// </summary>
	private LabObjectChem labShiJiPing2;
	/// <summary>
	/// 水激凌的底座2
	/// </summary>
	private LabObjectChem labShiJiPingDiGuan2;
	/// <summary>
	/// 水激凌3(liao0)
	/// </summary>
	private LabObjectChem labShiJiPing3;
	/// <summary>
	/// 水激凌的底座3
	/// </summary>
	private LabObjectChem labShiJiPingDiGuan3;
	/// <summary>
	/// 水激凌4（liao0）
	/// </summary>
	private LabObjectChem labShiJiPing4;
	/// <summary>
	/// 水激凌的底座4
	/// </summary>
	private LabObjectChem labShiJiPingDiGuan4;
	/// <summary>
	/// 试管
	/// </summary>
	private LabObjectChem labShiGuan;
	/// <summary>
	/// 粒子
	/// </summary>
	private ParticleSystem psChenDian;
	/// <summary>
	/// 粒子2
	/// </summary>
	private ParticleSystem psChenDian_Add;
	/// <summary>
	/// Cached module handles for psChenDian_Add; Unity modules are struct wrappers, so setting
	/// their properties changes the live particle system.
	/// </summary>
	private ParticleSystem.MainModule main;
	private ParticleSystem.ShapeModule shape;
	/// <summary>
	/// 液体材质
	/// </summary>
	private Material materialLiq;
	/// <summary>
	/// AgNO3在容器中的索引，没有则为-1
	/// </summary>
	int index_AgNO3 = -1;
	/// <summary>
	/// AgCl在容器中的索引，没有则为-1
	/// </summary>
	int index_AgCl = -1;
	/// <summary>
	/// AgI在容器中的索引，没有则为-1
	/// </summary>
	int index_AgI = -1;
	/// <summary>
	/// Ag2S在容器中的索引，没有则为-1
	/// </summary>
	int index_AgS = -1;
	int state = 0;
	/// <summary>
	/// “重新实验”按钮
	/// </summary>
	public GameObject buttonCXSY;

	/// <summary>
	/// Each frame, while AgI or Ag2S is not yet found, these copy the liquid colour, so they keep
	/// the colour from just before that product appeared.
	/// </summary>
	Color color1;
	Color color2;
	/// <summary>
	/// AgNO3的摩尔量
	/// </summary>
	float AgNO3;
	/// <summary>
	/// AgCl的摩尔量
	/// </summary>
	float AgCl;
	/// <summary>
	/// AgI的摩尔量
	/// </summary>
	float AgI;
	/// <summary>
	/// Ag2S的摩尔量
	/// </summary>
	float Ag2S;

	void Awake()
	{
		// Awake runs before Start, so the language table is loaded before Start reads the button
		// label from it.
		Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// 初始化
	/// </summary>
	void Start()
	{
		Lab3D.titleNamePY = "chmYanZhiZhongJinShuXing";
		// CXSY reloads the scene by this name, so it must match the scene's real name.
		Lab3D.currentSceneName = "chm_gao_090";
		Lab3D.currentSceneTitleName = "化学-高二-新课标化学-DiJiuZhangDiQiJieJinShuJiFeiJinShu-MoChongCeShiYuAnNiErTiSeJianYanJieYangFuLiZi_19e35";
		Lab3D.currentSceneNotesName = "chm_gao_090_TIP";

		Lab3D.labScene.initCameraPosition1 = new Vector3(-0.01f, 0.23f, -0.52f);//摄像机的初始位置
		Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.01f, 0.2f, 0f);//摄像机的始终朝向的坐标
		Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
		Lab3D.labScene.initfieldOfView1 = 60;
		Lab3D.labScene.initCamrea(GameObject.Find("Main Camera").GetComponent<Camera>(), 1);

		//------汉化开始------
		buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["BB1964126483E62F9ff"];

		//------汉化结束------
		buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);

		// Renderer.material gives this renderer its own material instance, so later tinting
		// changes only this tube's liquid.
		materialLiq = Lab3D.GetChildGameObjectByName(gmeShiGuan, "fwkPh_y58q").GetComponent<MeshRenderer>().material;//获取试管的液体的材质球
		
		// Each scene object is matched to its lab object by reference. Bottles get 50 ml and 0.005
		// of reagent; bases get 2 ml and 0.0002, so both hold the same amount per ml (0.0001).
		foreach (LabObject lab in Lab3D.labObjs)
		{
			if (lab.gmeObj == gmeShiJiPing)
			{
				labShiJiPing = lab as LabObjectChem;
				labShiJiPing.chemContainer.AddYP_By_ml("liao0", 50);
				labShiJiPing.chemContainer.AddYP("REAGENT_1", 0.005f);
			}
			else if (lab.gmeObj == gmeShiJiPingDiGuan)
			{
				labShiJiPingDiGuan = lab as LabObjectChem;
				labShiJiPingDiGuan.chemContainer.AddYP_By_ml("liao0", 2);
				labShiJiPingDiGuan.chemContainer.AddYP("REAGENT_1", 0.0002f);
			}
			else if (lab.gmeObj == gmeShiJiPing2)
			{
				labShiJiPing2 = lab as LabObjectChem;
				labShiJiPing2.chemContainer.AddYP_By_ml("liao0", 50);
				labShiJiPing2.chemContainer.AddYP("REAGENT_2", 0.005f);
			}
			else if (lab.gmeObj == gmeShiJiPingDiGuan2)
			{
				labShiJiPingDiGuan2 = lab as LabObjectChem;
				labShiJiPingDiGuan2.chemContainer.AddYP_By_ml("liao0", 2);
				labShiJiPingDiGuan2.chemContainer.AddYP("REAGENT_2", 0.0002f);
			}
			else if (lab.gmeObj == gmeShiJiPing3)
			{
				labShiJiPing3 = lab as LabObjectChem;
				labShiJiPing3.chemContainer.AddYP_By_ml("liao0", 50);
				labShiJiPing3.chemContainer.AddYP("REAGENT_3", 0.005f);
			}
			else if (lab.gmeObj == gmeShiJiPingDiGuan3)
			{
				labShiJiPingDiGuan3 = lab as LabObjectChem;
				labShiJiPingDiGuan3.chemContainer.AddYP_By_ml("liao0", 2);
				labShiJiPingDiGuan3.chemContainer.AddYP("REAGENT_3", 0.0002f);
			}
			else if (lab.gmeObj == gmeShiJiPing4)
			{
				labShiJiPing4 = lab as LabObjectChem;
				labShiJiPing4.chemContainer.AddYP_By_ml("liao0", 50);
				labShiJiPing4.chemContainer.AddYP("AgNO3", 0.005f);
			}
			else if (lab.gmeObj == gmeShiJiPingDiGuan4)
			{
				labShiJiPingDiGuan4 = lab as LabObjectChem;
				labShiJiPingDiGuan4.chemContainer.AddYP_By_ml("liao0", 2);
				labShiJiPingDiGuan4.chemContainer.AddYP("AgNO3", 0.0002f);
			}
			else if (lab.gmeObj == gmeShiGuan)
			{
				// Hides every entry of the tube's menu except entries 4 and 10.
				for (int i = 0; i < lab.labMenu.iCount; i++)
				{
					if (i == 4 || i == 10)
					{
						continue;
					}
					lab.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
				}
				labShiGuan = lab as LabObjectChem;
				psChenDian = Lab3D.GetChildGameObjectByName(gmeShiGuan, "VFX_jiaSudanSuan").GetComponent<ParticleSystem>();
				psChenDian_Add = Lab3D.GetChildGameObjectByName(gmeShiGuan, "VFX_ShaJueCi2").GetComponent<ParticleSystem>();
				// psChenDian_Add is the precipitate system that CheckShiGuan sizes and PSXiuZheng
				// constrains.
				main = psChenDian_Add.main;
				shape = psChenDian_Add.shape;
			}
		}
		Lab3D.mouseState = MouseState.None;
	}

	void LateUpdate()
	{
		// Order matters: particles emitted here are coloured and clamped in the same frame by
		// PSXiuZheng, and mode 2 turns on that colouring and clamping.
		CheckShiGuan();
		PSXiuZheng(psChenDian_Add, labShiGuan, psChenDian_Add.transform.localPosition, 2);
	}

	void Update()
	{
		
	}

	/// <summary>
	/// 检测试管
	/// </summary>
	void CheckShiGuan()
	{
		// While an index is -1 it is only looked up, so a product's amount is first read on the
		// frame after it appears. Once found, the index is kept and read every frame.
		if (index_AgNO3 != -1)//如果有AgNO3
		{
			AgNO3 = labShiGuan.chemContainer.yp_mol[index_AgNO3];
		}
		else
		{
			index_AgNO3 = labShiGuan.chemContainer.GetYPIndex("AgNO3");//获取AgNO3在试管容器中的索引
		}
		if (index_AgCl != -1)//如果有AgCl
		{
			AgCl = labShiGuan.chemContainer.yp_mol[index_AgCl];
		}
		else
		{
			index_AgCl = labShiGuan.chemContainer.GetYPIndex("AgCl");//获取AgCl在试管容器中的索引
		}
		if (index_AgI != -1)//如果有AgI
		{
			AgI = labShiGuan.chemContainer.yp_mol[index_AgI];
		}
		else
		{
			color1 = materialLiq.color;
			index_AgI = labShiGuan.chemContainer.GetYPIndex("AgI");//获取AgI在试管容器中的索引
		}
		if (index_AgS != -1)//如果有Ag2S
		{
			Ag2S = labShiGuan.chemContainer.yp_mol[index_AgS];
		}
		else
		{
			color2 = materialLiq.color;
			index_AgS = labShiGuan.chemContainer.GetYPIndex("Ag2S");//获取Ag2S在试管容器中的索引
		}
		// Priority is Ag2S, then AgI, then AgCl. If none is present, the liquid keeps its current
		// colour.
		if (index_AgS != -1)//如果有Ag2S
		{
			materialLiq.color = new Color(72f / 255f, 63f / 255f, 38f / 255f, 200f / 255f);//深褐色
		}
		else if (index_AgI != -1)//如果有AgI
		{
			materialLiq.color = new Color(179f / 255f, 160f / 255f, 90f / 255f, 200f / 255f);//浅褐色
		}
		else if (index_AgCl != -1)//如果有AgCl
		{
			materialLiq.color = new Color(1f, 1f, 1f, 150f / 255f);//透明
		}
		// Centred at half the liquid height and stretched along z to the full height, so emission
		// fills the column. For a surface at 0.06, the centre is 0.03 and the z scale is 0.06.
		psChenDian_Add.transform.localPosition = new Vector3(0, labShiGuan.labRongQi.cutPlanePosition.y / 2, 0);//将粒子放到溶液里
		shape.scale = new Vector3(0.01f, 0.01f, labShiGuan.labRongQi.cutPlanePosition.y);
		// One particle stands for 1e-6 mol, and Ag2S counts twice. With Ag2S 0.0001, AgI 0.00005
		// and AgCl 0, the cap is 250.
		main.maxParticles = (int)((Ag2S * 2 + AgCl + AgI) / 0.000001f);
		// These checks are cumulative: each one tops the count up to the running total of the
		// products checked so far, so the final count is the sum of all targets.
		if (psChenDian_Add.particleCount < Ag2S * 2 / 0.000001f)
		{
			// Ag2S particles are emitted first, then AgI, then AgCl, so particle index ranges
			// match products, and PSXiuZheng colours particles by index.
			psChenDian_Add.Emit((int)((Ag2S * 2) / 0.000001f) - psChenDian_Add.particleCount);
		}
		if (psChenDian_Add.particleCount < (Ag2S * 2 + AgI) / 0.000001f)
		{
			psChenDian_Add.Emit((int)((Ag2S * 2 + AgI) / 0.000001f) - psChenDian_Add.particleCount);
		}
		if (psChenDian_Add.particleCount < (Ag2S * 2 + AgI + AgCl) / 0.000001f)
		{
			psChenDian_Add.Emit((int)((Ag2S * 2 + AgI + AgCl) / 0.000001f) - psChenDian_Add.particleCount);
		}
	}
    void ChangeColor(ParticleSystem ps) 
    {
		ParticleSystem.Particle[] particles;//实例化粒子数组
		int particleCount = 0;        //当前粒子数量 
		float d = 0;//Ag2S的摩尔量
		float c = 0;//AgI的摩尔量
		if (ps.isPlaying)//如果粒子正在播放
		{
			particles = new ParticleSystem.Particle[ps.particleCount];//申请粒子
			particleCount = ps.GetParticles(particles); //获取粒子，赋给particles数组，同时particleCount值发生改变
			// Reads amounts straight from the container rather than from the cached fields.
			if (labShiGuan.chemContainer.GetYPIndex("AgI") != -1)
			{
				c = labShiGuan.chemContainer.yp_mol[labShiGuan.chemContainer.GetYPIndex("AgI")];
			}
			if (labShiGuan.chemContainer.GetYPIndex("Ag2S") != -1)
			{
				d = labShiGuan.chemContainer.yp_mol[labShiGuan.chemContainer.GetYPIndex("Ag2S")];
			}
			for (int i = 0; i < particleCount; i++)
			{
				// This uses 5e-5 and scales by particleCount, not the 1e-6 per particle used in PSXiuZheng,
				// so the two colourings only agree by chance.
				if (i <= Convert.ToInt16(d * 2 / 0.00005f * particleCount))
				{
					particles[i].startColor = Color.black;
				}
				else if (i <= Convert.ToInt16((d * 2 + c) / 0.00005f * particleCount))
				{
					particles[i].startColor = new Color(179f / 255f, 183f / 255f, 134f / 255f, 200f / 255f);
				}
			}
			ps.SetParticles(particles, particleCount);
		}
	}

    /// <summary>
    /// 重新实验
    /// </summary>
    public void CXSY()
	{
		// Linked objects and Lab3D state are cleared before the reload, so the new scene starts
		// from a reset state.
		Lab3D.RemoveAllLinkeds();
		Lab3D.Init1();
		SceneManager.LoadScene(Lab3D.currentSceneName);
	}

	/// <summary>
	/// 修正粒子，使其留在试管内
	/// </summary>
	void PSXiuZheng(ParticleSystem ps, LabObjectChem labObj, Vector3 localPosition, int iType)
	{
		if (ps == null)
		{
			return;
		}
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];//申请粒子
		int particleCount = ps.GetParticles(particles);//获取粒子，赋给particles数组
		// Container tilt in radians: the forced angle when isForceDeg is set, otherwise
		// oldTalmeRelDeg.
		float deg = 0;
		if (labObj.labRongQi.isForceDeg)
		{
			deg = labObj.labRongQi.forceDeg * Mathf.Deg2Rad;
		}
		else
		{
			deg = labObj.labRongQi.oldTalmeRelDeg * Mathf.Deg2Rad;
		}
		for (int index = 0; index < particleCount; index++)
		{
			// The particle system's local z is the container's vertical and x its horizontal, so
			// y1 and x1 are the particle's position in container space.
			float y1 = particles[index].position.z + localPosition.y;
			float x1 = particles[index].position.x + localPosition.x;
			float size = particles[index].GetCurrentSize(ps);
			// Runs every frame, so an oversized particle shrinks by 20% per frame until it fits
			// the liquid height.
			if (size > labObj.labRongQi.liquidHeight)
			{
				particles[index].startSize *= 0.8f;
			}
			if (iType != 2)
			{
				continue;
			}
			// Zeroed velocity keeps particles where they were emitted or clamped.
			particles[index].velocity = new Vector3(0f, 0f, 0f);
			// The thresholds are inclusive and rounded. With Ag2S 0.0001 and AgI 0.00005, indices
			// 0 to 200 are black, 201 to 250 take the AgI colour, and later ones keep their start
			// colour.
			if (index <= Convert.ToInt16(Ag2S * 2 / 0.000001f))
			{
				particles[index].startColor = Color.black;
			}
			else if (index <= Convert.ToInt16((Ag2S * 2 + AgI) / 0.000001f))
			{
				particles[index].startColor = new Color(179f / 255f, 183f / 255f, 134f / 255f, 200f / 255f);
			}
			// A particle whose lifetime falls into this window is set back to 1 each frame, so it
			// never expires.
			if (particles[index].remainingLifetime <= 1.2f && particles[index].remainingLifetime > 0.8f)
			{
				particles[index].remainingLifetime = 1f;
			}
			//超出液面的部分沿倾斜方向拉回
			float top = x1 * Mathf.Sin(deg) + y1 * Mathf.Cos(deg) + size / 2;
			// Both values are projections onto the tilted upward direction. At deg 0, with a
			// particle at 0.07, size 0.01 and a surface at 0.06, over is 0.015, so y1 becomes
			// 0.055.
			float surface = labObj.labRongQi.cutPlanePosition.y * Mathf.Cos(deg) + labObj.labRongQi.cutPlanePosition.x * Mathf.Sin(deg);
			if (top > surface)
			{
				float over = top - surface;
				y1 -= over * Mathf.Cos(deg);
				x1 -= over * Mathf.Sin(deg);
				particles[index].position = new Vector3(x1 - localPosition.x, particles[index].position.y, y1 - localPosition.y);
			}
			//不低于容器底部
			if (y1 - size / 2 < labObj.labRongQi.HRStep[0, 0])
			{
				// HRStep[0, 0] is the container floor, and the particle is raised to rest on it.
				y1 = labObj.labRongQi.HRStep[0, 0] + size / 2;
				particles[index].position = new Vector3(particles[index].position.x, particles[index].position.y, y1 - localPosition.y);
			}
			// The horizontal radius uses x1 and the particle's local y, the second horizontal
			// axis.
			float radiusSqr = x1 * x1 + particles[index].position.y * particles[index].position.y;
			float radian = Math3D.XYToRad(x1, particles[index].position.y);
			//不超出容器壁
			for (int n = 0; n < labObj.labRongQi.HRCount - 1; n++)
			{
				// HRStep rows are height/radius pairs, and the radius is interpolated linearly
				// inside the row pair containing y1. With rows (0, 0.01) and (0.1, 0.012), y1 =
				// 0.05 gives 0.011. A y1 outside every pair gets no wall clamp.
				if (y1 >= labObj.labRongQi.HRStep[n, 0] && y1 < labObj.labRongQi.HRStep[n + 1, 0])
				{
					float radius = labObj.labRongQi.HRStep[n, 1] + (1f - (labObj.labRongQi.HRStep[n + 1, 0] - y1) / (labObj.labRongQi.HRStep[n + 1, 0] - labObj.labRongQi.HRStep[n, 0])) * (labObj.labRongQi.HRStep[n + 1, 1] - labObj.labRongQi.HRStep[n, 1]);
					if (size > radius * 0.95f)
					{
						// A particle nearly as wide as the tube is reset to a fifth of the local
						// radius.
						particles[index].startSize = radius * 0.2f;
					}
					float maxRadius = radius - size / 2;
					if (radiusSqr > maxRadius * maxRadius)
					{
						// Pulled in to the largest allowed radius at the same angle, so it touches
						// the wall without crossing it.
						particles[index].position = new Vector3(maxRadius * Mathf.Cos(radian) - localPosition.x, maxRadius * Mathf.Sin(radian), particles[index].position.z);
					}
					break;
				}
			}
		}
		ps.SetParticles(particles, particleCount);
		if (iType == 1 || iType == 2)
		{
			labObj.chemContainer.psLeftTime = 0.78f;
		}
	}
}
