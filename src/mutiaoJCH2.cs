/*
 * Turns this object into a lab item that can be lit and then burns. Awake registers it with the
 * lab scene, and Start seals its container with a fixed amount of the stored substance. Each
 * frame, Update runs the lighting sequence: a match object is tweened to the tip, and when it
 * arrives the fire particle system starts and iDianRanState becomes 2. While burning, Update
 * shrinks the body as the substance is used up, finds out whether the flame sits inside another
 * container's gas, and sets the flame from the oxygen fraction. _KongQiStartSize and OldPos carry
 * flame state from frame to frame, and ZhengDangXiMie reads them to put the flame out on fast
 * movement.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class mutiaoJCH2 : MonoBehaviour
{
	public Material Huox;

	public GameObject gmeHuoXin;

	public GameObject gmeBodyCube;

	public GameObject gmeFire;

	private GameObject gmeSmoke;

	public GameObject gmeHuoChai;

	/// <summary>
	/// Root object the downward ray last settled on; while the ray keeps hitting it, the flame
	/// returns to its normal look.
	/// </summary>
	private GameObject LastTmpGme;

	//0未点燃,1点燃动画中,2燃烧中,-1已熄灭
	public int iDianRanState;

	public LabObjectChem labObj;

	private RaycastHit Rayhit;


	/// <summary>
	/// Timestamps added each frame the ray hits a root other than LastTmpGme; cleared once that
	/// same root is hit again.
	/// </summary>
	private List<float> _time = new List<float>();


	/// <summary>
	/// Start size used when oxygen is between 0.03 and 0.22: 0.03 after lighting, 0.04 after an
	/// oxygen boost, 0 after a fast shake.
	/// </summary>
	private float _KongQiStartSize = 0.04f;

	/// <summary>
	/// Set when lighting finishes and cleared by a fast shake; gates consumption of the substance
	/// and the raycast oxygen effects.
	/// </summary>
	private bool _canberanshao;

	private bool _zhenDang;

	/// <summary>
	/// Last flame position sampled by ZhengDangXiMie; Vector3.zero means no sample yet.
	/// </summary>
	private Vector3 OldPos;


	private void Awake()
	{
		_time.Clear();

		// The post-increment uses the counter, then raises it, so showName subtracts 1 to show the
		// same number. For example, counter 3 gives name suffix 3, the counter becomes 4, and
		// showName shows 3.
		name = "烧杯盛盖" + Lab3D.ObjNameNO++;
		gmeHuoChai.SetActive(false);

		labObj = new LabObjectChem();
		labObj.gmeObj = gameObject;
		labObj.name = gameObject.name;
		labObj.showName = "烧杯盛盖" + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";

		labObj.position0 = transform.position;
		labObj.eulerAngles0 = transform.eulerAngles;
		labObj.scale0 = transform.localScale;

		labObj.isCastShadows = true;
		labObj.isRigidbody = false;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;

		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

		// The height limit starts 0.2 above the desktop minimum, so the item cannot be dropped
		// into the desk.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0, Lab3D.labScene.desktopMin.y + 0.2f, Lab3D.labScene.desktopMin.z + 0);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.0f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.0f);

		// X and Y rotation are locked and Z is free.
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;

		labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

		Lab3D.AddTCBoxA(labObj, "烧杯盛盖");

		labObj.isMenuEnable = true;

		{
			labObj.labMenu = new LabMenu();
			labObj.labMenu.menuPosition = new Vector3(35, 0, 0);
			labObj.labMenu.iCount = 2;
			labObj.labMenu.strMenu = new string[2];
			labObj.labMenu.strMenu[0] = "取出合金碎块";
			labObj.labMenu.iMenuState = new int[2];
			labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
		}

		Lab3D.labObjs.Add(labObj);
	}


	private void Start()
	{
		//密封
		labObj.chemContainer.isMiFeng = true;

		//存贮
		labObj.chemContainer.AddYP("Me NH42 2 CO3 aq", 0.1f);

		// GetYPIndex finds the entry that AddYP just created, so the index is valid here.
		labObj.chemContainer.iType[
			labObj.chemContainer.GetYPIndex("Me NH42 2 CO3 aq")] = 1;

		//固体
		labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;

		// Found by child name prefix; Update uses it, so Start must run first.
		gmeSmoke = Lab3D.GetChildGameObjectStartsWith(gameObject, "Smoke");

		gmeSmoke.GetComponent<ParticleSystem>().Stop();

		// White tint at low alpha; the same colour is restored when the ray stays on one target.
		gmeFire.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(1, 1, 1, 0.0863f));
	}

	public void UpdateTransFormForLink()
	{
		// Skips link following while the object is on the Ignore2 layer and the mouse is down.
		if (gameObject.layer == LayerMask.NameToLayer("Ignore2") && Lab3D.mouseState == MouseState.MouseDown) { return; }

		foreach (var item in labObj.linkedTos)
		{
			// Links other than Move make the body kinematic and snap it to the linked property
			// plus its stored offset.
			if (item.linkType != LabObject.LinkType_Move)
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				transform.position = labObj.gmeObj.transform.position = item.linkByProperty.position + item.relativePosition;
			}
			else if (labObj.gmeObj.layer == LayerMask.NameToLayer("Ignore2") || labObj.linkedTos.Count == 1)
			{
				GameObject gmeByPro = null;
				gmeByPro = Lab3D.FindLabObjectByGuid(item.guid).gmeObj;

				//只跟随关联物体的z轴
				labObj.gmeObj.transform.position = new Vector3(
					labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeByPro.transform.position.z);
			}
		}
	}

	private void Update()
	{
		//火焰颜色
		float red = 0.212f;
		float green = 0.766f;
		float blue = 0.867f;
		float alpha = 0.0863f;

		// Tween target relative to this object's world position; the completion check uses the
		// same offset.
		Vector3 huoChaiOffset = new Vector3(-0.03f, -0.1971936f, 0);

		//点燃过程
		if (labObj.isDianRaning == true)
		{
			// With exactly one object linked by this one, lighting is cancelled.
			if (labObj.linkedBys.Count == 1)
			{
				labObj.isDianRaning = false;
				iDianRanState = 0;
			}
			else
			{
				//启动一次火柴棒动画
				if (iDianRanState == 0)
				{
					// Resets the match to its local start so each lighting tween begins at the
					// same place.
					gmeHuoChai.transform.localPosition = new Vector3(0.0148f, -0.1976f, 0);
					gmeHuoChai.SetActive(true);
					iTween.MoveTo(
						gmeHuoChai,
						gameObject.transform.position + huoChaiOffset,
						1f);
					iDianRanState = 1;
				}

				//判断动画是否完全完毕
				if (iDianRanState == 1)
				{
					// Completion is detected by distance under 0.001, not by a tween callback.
					if (Vector3.Distance(
						gmeHuoChai.transform.position,
						gameObject.transform.position + huoChaiOffset) < 0.001f)
					{
						labObj.isDianRaning = false;
						gmeHuoChai.SetActive(false);
						gmeFire.SetActive(true);
						gmeHuoXin.GetComponent<MeshRenderer>().material = Huox;

						if (gmeFire.GetComponent<ParticleSystem>().isPlaying == false)
						{
							gmeFire.GetComponent<ParticleSystem>().Play();
						}

						// Size 0.03 is the exact value ZhengDangXiMie requires before it checks
						// for shaking.
						_KongQiStartSize = 0.03f;
						gmeFire.GetComponent<ParticleSystem>().startSize = _KongQiStartSize;

						iDianRanState = 2;

						iTween.Stop(gmeHuoChai);
						gmeHuoChai.transform.localPosition = new Vector3(0.0148f, -0.1976f, 0);

						_canberanshao = true;
					}
				}
			}
		}

		//燃烧中
		if (iDianRanState == 2)
		{
			// Forced hot every burning frame; the steps below may switch it off again.
			labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;

			//设置物体位置
			float h = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("Me NH42 2 CO3 aq")];
			// Height scales with the remaining amount relative to the starting 0.1. Example: h =
			// 0.05 gives Y scale 0.5 and a tip at -0.2*0.5+0.0025 = -0.0975.
			gmeBodyCube.transform.localScale = new Vector3(1, h / 0.1f, 1);
			gmeHuoXin.transform.localPosition = new Vector3(0, -0.2f * (h / 0.1f) + 0.0025f, 0);

			gmeFire.transform.position = gmeHuoXin.transform.position;
			Vector3 firePosition = gmeFire.transform.position;

			//判断火焰所在的容器
			LabObjectChem tmpChemObj = null;
			Vector3 tmpPos = new Vector3();

			// Only a break taken with the flame in gas leaves tmpChemObj set; every other item
			// resets it to null, so the flame counts as being in air.
			foreach (var item in Lab3D.labObjs)
			{
				if (item.name == labObj.name) { continue; }

				tmpChemObj = item as LabObjectChem;

				if (tmpChemObj == null) { continue; }

				tmpPos = tmpChemObj.gmeObj.transform.InverseTransformPoint(firePosition);

				// Local height must fall inside the container's axis range, keeping 0.02 below its
				// top.
				if (tmpPos.y >= tmpChemObj.labRongQi.daoGuanAxisMin.y &&
					tmpPos.y <= tmpChemObj.labRongQi.daoGuanAxisMax.y - 0.02f)
				{
					//倒置的容器，火焰在液面以下为容器内
					bool isInGas;
					// Gas is below the cut plane in an inverted container and above it in an
					// upright one.
					if (tmpChemObj.labRongQi.isDaoZhi)
					{
						isInGas = tmpPos.y < tmpChemObj.labRongQi.cutPlanePosition.y;
					}
					else
					{
						isInGas = tmpPos.y > tmpChemObj.labRongQi.cutPlanePosition.y;
					}

					// Radial test compares x²+z² with the squared axis radius, which avoids a
					// square root.
					bool isInAxis = tmpPos.x * tmpPos.x + tmpPos.z * tmpPos.z <= tmpChemObj.labRongQi.daoGuanAxisR * tmpChemObj.labRongQi.daoGuanAxisR;

					if (isInAxis)
					{
						if (isInGas)
						{
							labObj.parentName = tmpChemObj.name;
							break;
						}

						//伸入液体中熄灭
						labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
						gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.1f);
						gmeFire.GetComponent<ParticleSystem>().Stop();
						labObj.parentName = "";
						tmpChemObj = null;
						break;
					}
				}

				labObj.parentName = "";
				tmpChemObj = null;
			}

			//检测管口的气体
			if (Lab3D.currentSceneName == "chm_chu_049")
			{
				Ray ray = new Ray(gmeHuoXin.transform.position, Vector3.down);

				if (Physics.Raycast(ray, out Rayhit))
				{
					GameObject gmeRoot = Lab3D.GetRootGameObjectFormChild(Rayhit.transform.gameObject, 1);
					LabObjectChem hitChemObj = Lab3D.FindLabObjectByGameObject(gmeRoot) as LabObjectChem;
					string rootName = gmeRoot.name;
					bool hasGas = false;

					// Only roots named with the Tc_Target prefix count, and only with positive O2
					// within 0.1623 of the tip.
					if (rootName.Length >= 9 && rootName.Substring(0, 9) == "Tc_Target")
					{
						for (int i = 0; i < hitChemObj.chemContainer.yp.Count; i++)
						{
							if (hitChemObj.chemContainer.yp[i].symbol == "O2 g" &&
								hitChemObj.chemContainer.yp_mol[i] > 0 &&
								Vector3.Distance(gmeRoot.transform.position, gmeHuoXin.transform.position) <= 0.1623f)
							{
								hasGas = true;
							}
						}
					}

					if (_canberanshao)
					{
						if (LastTmpGme != gmeRoot)
						{
							if (hasGas)
							{
								gmeFire.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(red, green, blue, alpha));
								_KongQiStartSize = 0.04f;
								gmeFire.GetComponent<ParticleSystem>().startSize = _KongQiStartSize;
								// The first frames over a new oxygen-holding root brighten the
								// flame and zero that root's O2.
								ClearYp_H2(hitChemObj, "O2 g");
							}

							//开始计时
							_time.Add(Time.time);

							// The root is remembered once more than 0.2 s has passed since the
							// first timestamp.
							if (_time[_time.Count - 1] - _time[0] > 0.2f)
							{
								LastTmpGme = gmeRoot;
							}
						}
						else
						{
							// The same root is still under the ray, so the normal look and size
							// are restored and the timer restarts.
							gmeFire.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(1, 1, 1, 0.0863f));
							_KongQiStartSize = 0.03f;
							gmeFire.GetComponent<ParticleSystem>().startSize = _KongQiStartSize;
							_time.Clear();
						}
					}
				}
			}

			//计算氧气体积分数
			float percent = 0f;

			// In open air the flame burns 0.001 mol per second while hot and lit. From 0.1 it
			// reaches the 0.001 burnout point after about 99 s.
			if (tmpChemObj == null)
			{
				//空气中
				percent = 0.21f;

				if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT && _canberanshao)
				{
					int iIndex = labObj.chemContainer.GetYPIndex("Me NH42 2 CO3 aq");

					if (labObj.chemContainer.yp_mol[iIndex] > 0.0002f)
					{
						//每秒燃烧
						labObj.chemContainer.yp_mol[iIndex] -= 0.001f * Time.deltaTime;
					}
				}
			}
			else
			{
				float qitiV = 0f;
				int iIndex = tmpChemObj.chemContainer.GetYPIndex("O2 g");

				if (iIndex != -1)
				{
					qitiV = tmpChemObj.chemContainer.yp_mol[iIndex];
				}

				// Oxygen fraction of the container's total gas; a near-zero total gives 0 instead
				// of dividing.
				if (tmpChemObj.chemContainer.all_qiti_mol < 1e-10)
				{
					percent = 0f;
				}
				else
				{
					percent = qitiV / tmpChemObj.chemContainer.all_qiti_mol;
				}
			}

			//氧气不足时熄灭
			if (percent < 0.1f)
			{
				// A smoke puff plays only if the flame was still hot when the oxygen ran short.
				if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
				{
					gmeSmoke.GetComponent<ParticleSystem>().Play();
				}

				labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
				gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.1f);
				gmeFire.GetComponent<ParticleSystem>().Stop();
			}

			if (percent > 0.22f)
			{
				//氧气充足火越燃越旺
				gmeFire.GetComponent<ParticleSystem>().startSize = 0.05f * (percent - 0.21f) + 0.03f;
				labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
			}
			else if (percent > 0.03f)
			{
				// Air at 0.21 falls in this band, so a lit flame in air is checked for shaking
				// every frame.
				gmeFire.GetComponent<ParticleSystem>().startSize = _KongQiStartSize;
				ZhengDangXiMie();
			}
			else
			{
				// State -1 leaves the burning block for good.
				iDianRanState = -1;
				labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
				gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.1f);
				gmeFire.GetComponent<ParticleSystem>().Stop();
			}

			//木条燃尽
			if (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("Me NH42 2 CO3 aq")] <= 0.001f)
			{
				// Clamped so later frames keep seeing burnout instead of going negative.
				labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("Me NH42 2 CO3 aq")] = 0.001f;
				gmeFire.SetActive(false);
				gmeHuoXin.SetActive(false);
			}
		}

		//摆动熄灭检测
		if (gmeFire.activeSelf &&
			gmeFire.GetComponent<ParticleSystem>().startSize <= 0.03f &&
			gmeFire.GetComponent<ParticleSystem>().startSize > 0f)
		{
			ZhengDangXiMie();
		}
		else if (gmeFire.GetComponent<ParticleSystem>().startSize == 0f)
		{
			gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
		}
	}

	//清除容器中指定的药品
	private void ClearYp_H2(LabObjectChem chem, string Yp)
	{
		// Zeroes every entry with a matching symbol, duplicates included.
		for (int i = 0; i < chem.chemContainer.yp.Count; i++)
		{
			if (chem.chemContainer.yp[i].symbol == Yp)
			{
				chem.chemContainer.yp_mol[i] = 0;
			}
		}
	}

	//摆动过快时熄灭
	private void ZhengDangXiMie()
	{
		// The exact 0.03 test means boosted or growing flames skip the check.
		if (gmeFire.GetComponent<ParticleSystem>().startSize != 0.03f) { return; }

		Vector3 newPosition = gmeFire.transform.position;
		float distance = 0;

		if (OldPos != Vector3.zero)
		{
			distance = Vector3.Distance(newPosition, OldPos);
		}

		OldPos = newPosition;

		// Speed above 5 units/s puts the flame out. Example: 0.1 moved in a 0.016 s frame gives
		// 6.25.
		if (distance / Time.deltaTime > 5f)
		{
			_KongQiStartSize = 0f;
			_canberanshao = false;
		}
	}
}
