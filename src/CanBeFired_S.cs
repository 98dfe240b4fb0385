/*
 * Heats or cools the chemistry container of the lab object this collider belongs to, and shows a
 * localized warning when some apparatus stays in a flame for over a second. Start finds or creates
 * the shared "Tishi" message object under "MyCanvas", finds the owning entry in Lab3D.labObjs, and
 * caches the warning strings. OnTriggerStay sets fHeart and isHeart from the touching collider's
 * name. The following FixedUpdate uses isHeart to raise or lower the temperature and then clears
 * it, so heating lasts only while contact continues. OnTriggerExit resets the flame timer and the
 * ShiMianTalretec flag.
 */
using UnityEngine;

public class CanBeFired_S : MonoBehaviour
{
	LabObject labObj;
	LabObjectChem labObjChem;
	GameObject gmeParent;
	GameObject Tishi;
	GameObject Canvas;
	/// <summary>
	/// Serves as both the heating-rate numerator and the upper temperature cap, in the same scale
	/// as wendu.
	/// </summary>
	float fHeart = 502;//加热
	bool isHeart;
	bool isLabObjectChem;
	/// <summary>
	/// Time.time when the current flame contact began; 0 means no timing is running.
	/// </summary>
	float fTimeStay;//燃烧、易啸统计时间
	public float HeartSpeed=1;
	public float ColdSpeed=5;
	bool isFirstUpdate=true;

	string strWDJ;
	string strZXP;
	string strPDSP;
	string strJQP;
	string strQPFSQ;
	string strLT;
	string strRLP;
	string strSJP;
	string strGKP;
	string strXKP;
	string strBMM;
	string strJJD;
	string strJJPD;
	bool isFiredWithShiMianTalretec;

	private void Start()
	{
		Canvas= GameObject.Find("MyCanvas");

		// An existing "Tishi" under the canvas is reused, so every instance of this script shares
		// one message object; a "MyCanvas" object must exist.
		if (Canvas.transform.Find("Tishi") != null)
			Tishi = Canvas.transform.Find("Tishi").gameObject;
		if (Tishi == null)//没有，则克隆一个
		{
			Tishi = Instantiate(Resources.Load("Prefabs/Tishi"), new Vector3(0, 38.9f, 0), Quaternion.identity) as GameObject;
			Tishi.name = "Tishi";
			Tishi.transform.parent = Canvas.transform;
			Tishi.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 38.9f, 0f);
			Tishi.transform.localPosition = new Vector3(Tishi.transform.localPosition.x, Tishi.transform.localPosition.y, 0);
			Tishi.transform.localScale = new Vector3(1, 1, 1);
			Tishi.GetComponent<_Message_S>().ShowMessage(null, 0);
		}

		gameObject.layer = LayerMask.NameToLayer("LabObject");
		// In BaseCollider a thermometer's direct parent is the owner; elsewhere the root found by
		// Lab3D is used, and it is matched against each lab object's gmeObj.
		gmeParent = gameObject.transform.parent.gameObject;
		if (Lab3D.currentSceneName == "BaseCollider" && transform.parent.gameObject.name.StartsWith("WenDuJi"))
			gmeParent = transform.parent.gameObject;
		else
			gmeParent = Lab3D.GetRootGameObjectFormChild(gameObject);

		// If nothing matches, labObj stays null and isLabObjectChem false, so FixedUpdate changes
		// no temperature and OnTriggerStay returns before any warning.
		foreach (LabObject item in Lab3D.labObjs)
		{
			if (item.gmeObj == gmeParent)//查找是否存在对应的
			{
				labObj = item;
				labObjChem = item as LabObjectChem;
				if (labObjChem != null)
					isLabObjectChem = true;
				else
					isLabObjectChem = false;
			}
		}

		#region
		strWDJ = Lab3D.languagesDic["Thermometer"];
		strZXP = Lab3D.languagesDic["Dropper"];
		strPDSP = Lab3D.languagesDic["Test tube plug"];
		strJQP = Lab3D.languagesDic["Gas pipe"];
		strQPFSQ = Lab3D.languagesDic["Gas pipe to safety pouch"];
		strLT = Lab3D.languagesDic["Stop cock"];
		strRLP = Lab3D.languagesDic["Alcohol lamp"];
		strSJP = Lab3D.languagesDic["Conical flask"];
		strGKP = Lab3D.languagesDic["Measuring cylinder"];
		strXKP = Lab3D.languagesDic["Test tube"];
		strBMM = Lab3D.languagesDic["Surface symmetry"];
		strJJD = Lab3D.languagesDic["Iron   Brace   Cover"];
		strJJPD = Lab3D.languagesDic["Iron brace"];
		#endregion
	}
	private void FixedUpdate()
	{
		if (isLabObjectChem)
		{
			// Converts mass to grams added to the solution mass, e.g. mass 0.2 gives 50; a
			// non-positive result becomes 0.1 so mass2 never ends up zero or negative from this
			// term.
			float ji = ((labObjChem.mass / 4) * 1000);
			if (ji <= 0)
			{
				Debug.LogError("Mass is not positive: " + labObjChem.name);
				ji = 0.1f;
			}
			float mass2 = labObjChem.chemContainer.all_zhi_liang + ji;//溶液质量 (g)

			if (isHeart)//加热
			{
				if (labObjChem != null)
				{
					// Rise per second is fHeart / mass2 * HeartSpeed, e.g. 500 / 100 * 1 = 5, so
					// heavier contents warm more slowly; the result is then capped at fHeart.
					labObjChem.chemContainer.wendu = labObjChem.chemContainer.wendu + (fHeart / mass2 * Time.deltaTime * HeartSpeed);
					if (labObjChem.chemContainer.wendu > fHeart)
					{
						labObjChem.chemContainer.wendu = fHeart;
					}
					// wenduK is kept equal to wendu plus standardT in both branches, so the two
					// scales never drift apart.
					labObjChem.chemContainer.wenduK = labObjChem.chemContainer.wendu + Lab3D.standardT;
				}
			}
			else if (labObjChem != null)
			{
				// Cooling is proportional to fHeart, so a zero value would stop cooling in this
				// scene.
				if (Lab3D.currentSceneName == "AChemiExperiment" && fHeart == 0)
				{
					fHeart = 500;
				}
				//降温
				labObjChem.chemContainer.wendu = labObjChem.chemContainer.wendu - (fHeart / mass2 * Time.deltaTime *
					(labObjChem.chemContainer.wenduK - Lab3D.environmentT + 50) * 0.002f * ColdSpeed);

				//溶液温度低于环境温度
				if (labObjChem.chemContainer.wendu < Lab3D.environmentT - Lab3D.standardT)
				{
					// Cooling speeds up with (wenduK - environmentT + 50) and stops at ambient,
					// expressed in wendu's scale as environmentT - standardT.
					labObjChem.chemContainer.wendu = Lab3D.environmentT - Lab3D.standardT;
				}
				labObjChem.chemContainer.wenduK = labObjChem.chemContainer.wendu + Lab3D.standardT;
			}
		}
		// Cleared every physics step, so heating needs a fresh OnTriggerStay each step.
		isHeart = false;
	}

	private void OnTriggerStay(Collider other)
	{
		// Heat level depends on the source: 500, or 802 and 702 in the high and medium heat
		// scenes; ZhengFaBin gives 1000.
		if (other.gameObject.name.StartsWith("ZhengFaQi-1"))
		{
			fHeart = 500;//加热
			if (Lab3D.currentSceneName == "HighHeatScene")
				fHeart = 802;
			else if (Lab3D.currentSceneName == "MediumHeatScene")
				fHeart = 702;
			isHeart = true;
		}
		else if (other.gameObject.name.StartsWith("ZhengFaBin"))
		{
			fHeart = 1000;
			isHeart = true;
		}
		else if (other.gameObject.name.StartsWith("Surface"))
		{
			// In BaseCollider a Surface heats only while its particle system is playing with a
			// positive startSize.
			if (Lab3D.currentSceneName == "BaseCollider")
			{
				if (other.GetComponent<ParticleSystem>() != null)
				{
					if (other.GetComponent<ParticleSystem>().isPlaying)//烟雾发射
					{
						if (other.GetComponent<ParticleSystem>().startSize > 0)//烟雾的大小
						{
							fHeart = 500;
							isHeart = true;
						}
					}
				}
			}
			else
			{
				fHeart = 500;
				isHeart = true;
			}
		}
		else if (other.gameObject.name.StartsWith("ShiMianTalretec"))
		{
			// While this contact lasts, the JiXieJiao and JieHeK warnings are not shown.
			isFiredWithShiMianTalretec = true;
		}

		if (!isHeart)
			return;
		if (labObj == null)
			return;
		// Only these apparatus names can raise a warning.
		if (!(labObj.name.StartsWith("WenDuJi") || labObj.name.StartsWith("JiXieJiao") || labObj.name.StartsWith("JieHeK")
			|| labObj.name.StartsWith("JieGuan") || labObj.name.StartsWith("PenWu") || labObj.name.StartsWith("JingYuan")
			|| labObj.name.StartsWith("JiaRe") || labObj.name.StartsWith("KongXin") || labObj.name.StartsWith("LiangTong")
			|| labObj.name.StartsWith("ShiGe") || labObj.name.StartsWith("JiaoBanJiTiao") || labObj.name.StartsWith("Stopcock")
			|| labObj.name.StartsWith("ZhengFaJiao")))
			return;

		if (labObj.name.StartsWith("WenDuJi"))
		{
			float fDepth = 0;
			// A thermometer that WorldPositionInWitchRongQi places inside a container gets no
			// warning.
			if (LabRongQi.WorldPositionInWitchRongQi(labObj.gmeObj.transform.position, out fDepth) != null)
				return;
		}

		// The warning waits until contact has lasted over 1 second since fTimeStay was set.
		if (fTimeStay == 0)//点火时间
			fTimeStay = Time.time;
		if (!(Time.time - fTimeStay > 1))//计算时间是否要大于1s
			return;

		if (labObj.name.StartsWith("WenDuJi"))
		{
			Tishi.GetComponent<_Message_S>().ShowMessage(strWDJ);
		}
		else if (labObj.name.StartsWith("JiXieJiao"))
		{
			if (!isFiredWithShiMianTalretec)
				Tishi.GetComponent<_Message_S>().ShowMessage(strZXP);
		}
		else if (labObj.name.StartsWith("JieHeK"))
		{
			if (!isFiredWithShiMianTalretec)
				Tishi.GetComponent<_Message_S>().ShowMessage(strPDSP);
		}
		else if (labObj.name.StartsWith("JieGuan"))
		{
			Tishi.GetComponent<_Message_S>().ShowMessage(strJQP);
		}
		else if (labObj.name.StartsWith("PenWu"))
		{
			Tishi.GetComponent<_Message_S>().ShowMessage(strQPFSQ);
		}
		else if (labObj.name.StartsWith("JingYuan"))
		{
			Tishi.GetComponent<_Message_S>().ShowMessage(strLT);
		}
		else if (labObj.name.StartsWith("JiaRe"))
		{
			Tishi.GetComponent<_Message_S>().ShowMessage(strRLP);
		}
		else if (labObj.name.StartsWith("KongXin"))
		{
			Tishi.GetComponent<_Message_S>().ShowMessage(strSJP);
		}
		else if (labObj.name.StartsWith("LiangTong"))
		{
			Tishi.GetComponent<_Message_S>().ShowMessage(strGKP);
		}
		else if (labObj.name.StartsWith("ShiGe"))
		{
			Tishi.GetComponent<_Message_S>().ShowMessage(strXKP);
		}
		else if (labObj.name.StartsWith("JiaoBanJiTiao"))
		{
			Tishi.GetComponent<_Message_S>().ShowMessage(strBMM);
		}
		else if (labObj.name.StartsWith("Stopcock"))
		{
			Tishi.GetComponent<_Message_S>().ShowMessage(strJJD);
		}
		else if (labObj.name.StartsWith("ZhengFaJiao"))
		{
			Tishi.GetComponent<_Message_S>().ShowMessage(strJJPD);
		}
	}
	private void OnTriggerExit(Collider other)
	{
		if (other.gameObject.name.StartsWith("ShiMianTalretec"))
		{
			isFiredWithShiMianTalretec = false;
		}
		// Any exiting collider resets the timer, not only heat sources.
		fTimeStay = 0;
	}
}
