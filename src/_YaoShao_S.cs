/*
 * Runs a scripted transfer of KMnO4 from the YaoPing object into the _ShiGuang object, with the
 * marker children found in Start steering the motion. Start registers both LabObjectChem entries
 * and seeds YaoPing with 80 g of KMnO4. Touching YaoPing moves this object down to LinkByCenter2,
 * where OnTriggerStay shows _gmeYan and Update lifts it back. Touching _ShiGuang while _gmeYan is
 * shown moves it to YsPos, tilts TiLong, and sets _isAdding so Update pours 5 g into labShiGuan.
 * _gmeYan.activeSelf serves as the shared "loaded" flag across all callbacks.
 */
using System.Collections.Generic;
using UnityEngine;

public class _YaoShao_S : MonoBehaviour
{
	public GameObject YaoPing;

	public GameObject _ShiGuang;

	public GameObject _XiKouPingGai;

	public LabObjectChem labShiGuan;

	public LabObjectChem labGaoMengSuanJia;

	private GameObject _Link;

	private GameObject _LinkByCenter1;

	private GameObject _LinkByCenter2;

	private GameObject _gmeYan;

	private GameObject YsPos;

	private GameObject YsMovepos;

	private List<float> _time = new List<float>();

	private bool _shangSheng;

	public int stepnum;

	private bool _isAdding;

	private float fAdded;

	private void Start()
	{
		_Link = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "Link");
		_LinkByCenter1 = Lab3D.GetChildGameObjectStartsWith(YaoPing, "LinkByCenter1");
		_LinkByCenter2 = Lab3D.GetChildGameObjectStartsWith(YaoPing, "LinkByCenter2");
		_gmeYan = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "Yan");
		YsPos = Lab3D.GetChildGameObjectStartsWith(_ShiGuang, "YsPos");
		YsMovepos = Lab3D.GetChildGameObjectStartsWith(_ShiGuang, "YsMovepos");
		// Starts unloaded; every loaded/unloaded branch below tests this object's active state.
		_gmeYan.SetActive(value: false);
		base.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		foreach (LabObject labObj in Lab3D.labObjs)
		{
			if (labObj.gmeObj == _ShiGuang)
			{
				labShiGuan = labObj as LabObjectChem;
				labShiGuan.chemContainer.fanYingSpeed = 2f;
				labShiGuan.chemContainer.isDissolving = true;
			}
			if (labObj.gmeObj == YaoPing)
			{
				labGaoMengSuanJia = labObj as LabObjectChem;
				labGaoMengSuanJia.chemContainer.AddYP_By_g("KMnO4", 80f);
				labGaoMengSuanJia.isMenuEnable = false;
			}
		}
	}

	private void Update()
	{
		// While dragged on the UI layer and unloaded, the object is tipped to -80° about z and
		// TiLong is reset to upright.
		if (base.gameObject.layer == LayerMask.NameToLayer("UI") && Lab3D.mouseState == MouseState.MouseDown && !_gmeYan.activeSelf)
		{
			base.transform.localEulerAngles = new Vector3(0f, 0f, -80f);
			Transform tiLong = base.transform.Find("TiLong");
			tiLong.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		}
		if (base.gameObject.layer == LayerMask.NameToLayer("UI") && Lab3D.mouseState == MouseState.MouseDown && _gmeYan.activeSelf)
		{
			GetComponent<BoxCollider>().isTrigger = false;
		}
		// Once _Link sits directly above LinkByCenter1 (x within 0.01) and unloaded, the collider
		// becomes a trigger so the YaoPing entry in OnTriggerEnter can fire.
		if (Mathf.Abs(_Link.transform.position.x - _LinkByCenter1.transform.position.x) < 0.01f && _Link.transform.position.y > _LinkByCenter1.transform.position.y && !_gmeYan.activeSelf)
		{
			GetComponent<BoxCollider>().isTrigger = true;
		}
		if (_isAdding)
		{
			// Pours 5 g in about one second: at 60 fps each frame adds about 0.083 g. If fAdded is
			// 4.95, the step is clipped to 0.05 and adding stops.
			float gramsStep = 5f * Time.deltaTime;
			if (fAdded + gramsStep >= 5f)
			{
				gramsStep = 5f - fAdded;
				_isAdding = false;
			}
			labShiGuan.chemContainer.AddYP_By_g("KMnO4", gramsStep);
			fAdded += 5f * Time.deltaTime;
			if (_isAdding)
			{
				// _gmeYan shrinks with the remaining amount, e.g. fAdded 2.5 gives scale 0.5.
				float powderScale = (5f - fAdded) / 5f;
				_gmeYan.transform.localScale = new Vector3(powderScale, powderScale, powderScale);
			}
			else
			{
				_gmeYan.transform.Find("Dust").gameObject.SetActive(value: false);
				_gmeYan.SetActive(value: false);
				if (base.transform.localEulerAngles == new Vector3(45f, 0f, 0f) || base.transform.localEulerAngles == new Vector3(315f, 0f, 0f))
				{
					iTween.RotateTo(base.gameObject, new Vector3(0f, 0f, 0f), 1f);
				}
			}
		}
		// The lift ends as soon as the object reaches LinkByCenter1 height.
		if (base.transform.position.y >= _LinkByCenter1.transform.position.y)
		{
			_shangSheng = false;
		}
		if (_shangSheng && base.transform.position.y < _LinkByCenter1.transform.position.y)
		{
			float y = base.transform.position.y;
			// When LinkByCenter2 is below LinkByCenter1 the difference is negative, so y rises and
			// covers the full gap in about 0.2 s.
			y -= (_LinkByCenter2.transform.position.y - _LinkByCenter1.transform.position.y) / 0.2f * Time.deltaTime;
			base.transform.position = new Vector3(base.transform.position.x, y, base.transform.position.z);
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		// Fires only when stepnum is 0, unloaded, and nothing is linked to YaoPing. Setting
		// mouseState to None stops the drag so the iTween move can run.
		if (other.transform.name == YaoPing.name && stepnum == 0 && !_gmeYan.activeSelf && labGaoMengSuanJia.linkedBys.Count == 0)
		{
			_gmeYan.transform.localScale = new Vector3(1f, 1f, 1f);
			iTween.MoveTo(base.gameObject, _LinkByCenter2.transform.position, 1.5f);
			Lab3D.mouseState = MouseState.None;
		}
		// Each "YaoPingLd" contact while unloaded takes one 5 g portion out of YaoPing.
		if (other.transform.name == "YaoPingLd" && !_gmeYan.activeSelf && labGaoMengSuanJia.linkedBys.Count == 0)
		{
			GaoMengSuanJia();
		}
		if (other.transform.name == _ShiGuang.name && _gmeYan.activeSelf)
		{
			float z = _ShiGuang.transform.localEulerAngles.z;
			// Two tilt bands of _ShiGuang are accepted; in the 270–315 band TiLong is also flipped
			// to face the other way.
			if (z >= 45f && z <= 90f)
			{
				base.transform.localEulerAngles = _ShiGuang.transform.localEulerAngles - new Vector3(0f, 0f, 90f);
			}
			else if (z >= 270f && z <= 315f)
			{
				base.transform.localEulerAngles = _ShiGuang.transform.localEulerAngles - new Vector3(0f, 0f, 90f);
				Transform tiLong = base.transform.Find("TiLong");
				tiLong.transform.localEulerAngles = new Vector3(0f, 180f, 180f);
			}
			_ShiGuang.GetComponent<CapsuleCollider>().isTrigger = true;
			Vector3 position = YsPos.transform.position;
			iTween.MoveTo(base.gameObject, position, 1.5f);
		}
	}

	private void OnTriggerStay(Collider other)
	{
		// The spoon counts as arrived once the iTween move has brought it within 0.01 of LinkByCenter2 height.
		// That fills the spoon and begins the lift.
		if (other.transform.name == YaoPing.name && Mathf.Abs(base.transform.position.y - _LinkByCenter2.transform.position.y) < 0.01f)
		{
			_shangSheng = true;
			_gmeYan.SetActive(value: true);
			stepnum = 1;
		}
		// Runs in the same call that set stepnum to 1, so filling also rotates the object upright
		// and returns stepnum to 0.
		if (other.transform.name == YaoPing.name && stepnum == 1)
		{
			iTween.RotateTo(base.gameObject, new Vector3(0f, 0f, 0f), 1f);
			stepnum = 0;
		}
		if (other.transform.name == _XiKouPingGai.name)
		{
			Vector3 position = base.transform.position;
			// Keeps the object at or above y 0.155 and at z 0 while it touches _XiKouPingGai.
			if (base.transform.position.y < 0.155f)
			{
				base.transform.position = new Vector3(position.x, 0.155f, 0f);
			}
		}
		if (!(other.name == _ShiGuang.name))
		{
			return;
		}
		if (Vector3.Distance(_Link.transform.position, YsPos.transform.position) <= 0.06f)
		{
			if (_gmeYan.activeSelf)
			{
				_time.Add(Time.time);
				// True only when every stored time equals the first. That holds on the first stay
				// after _time is cleared, so pouring starts once per arrival.
				if (_time[_time.Count - 1] - _time[0] <= 0f)
				{
					_isAdding = true;
					fAdded = 0f;
				}
				float z = _ShiGuang.transform.localEulerAngles.z;
				if ((z >= 45f && z <= 90f) || (z >= 270f && z <= 315f))
				{
					GameObject tiLong = base.transform.Find("TiLong").gameObject;
					// An x angle of exactly 0 is nudged to -1, which reads back as 359, so the
					// >280 test below can take over.
					if (tiLong.transform.localEulerAngles.x == 0f)
					{
						float angleX = tiLong.transform.localEulerAngles.x - 1f;
						tiLong.transform.localEulerAngles = new Vector3(angleX, tiLong.transform.localEulerAngles.y, tiLong.transform.localEulerAngles.z);
					}
					if (tiLong.transform.localEulerAngles.x > 280f)
					{
						// Tilts from 359° down to 280°, which is 79°, in 1.5 s at 52.67°/s.
						float angleX = tiLong.transform.localEulerAngles.x - Time.deltaTime * 52.666668f;
						tiLong.transform.localEulerAngles = new Vector3(angleX, tiLong.transform.localEulerAngles.y, tiLong.transform.localEulerAngles.z);
					}
				}
			}
			else
			{
				// An unloaded object at YsPos is moved off to YsMovepos. _time is cleared so the
				// next arrival starts a fresh pour.
				iTween.MoveTo(base.gameObject, YsMovepos.transform.position, 1.5f);
				Lab3D.mouseState = MouseState.None;
				_time.Clear();
			}
		}
		if (!_gmeYan.activeSelf && Vector3.Distance(_Link.transform.position, _ShiGuang.transform.position) > 0.044f)
		{
			GameObject tiLong = base.transform.Find("TiLong").gameObject;
			// Once unloaded and more than 0.044 from _ShiGuang, TiLong swings back toward 359° at
			// the same rate.
			if (tiLong.transform.localEulerAngles.x < 359f)
			{
				float angleX = tiLong.transform.localEulerAngles.x + Time.deltaTime * 52.666668f;
				tiLong.transform.localEulerAngles = new Vector3(angleX, tiLong.transform.localEulerAngles.y, tiLong.transform.localEulerAngles.z);
			}
		}
	}

	private void OnTriggerExit(Collider other)
	{
	}

	private void OnCollisionEnter(Collision other)
	{
		// Any collision pins the object back to z 0.
		base.transform.position = new Vector3(base.transform.position.x, base.transform.position.y, 0f);
	}

	private void fun(Vector3 value)
	{
		base.gameObject.transform.position = value;
	}

	private void GaoMengSuanJia()
	{
		for (int i = 0; i < labGaoMengSuanJia.chemContainer.yp.Count; i++)
		{
			// Only KMnO4 entries are changed; each one found has its mole value reduced and the
			// container refreshed.
			if (!(labGaoMengSuanJia.chemContainer.yp[i].symbol == "KMnO4"))
			{
				continue;
			}
			ChemYP chemYP = ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index("KMnO4")];
			// 5 divided by fenziliang gives the amount taken out, matching the 5 g that Update
			// later adds to labShiGuan.
			float molRemoved = 5f / chemYP.fenziliang;
			labGaoMengSuanJia.chemContainer.yp_mol[i] -= molRemoved;
			LabRongQi.UpdateChemContainer(labGaoMengSuanJia.chemContainer, 0f);
		}
	}

	private float YeMian(LabObjectChem labObj)
	{
		float radian = 0f;
		// A forced angle takes precedence over oldTalmeRelDeg.
		if (labObj.labRongQi.isForceDeg)
		{
			radian = labObj.labRongQi.forceDeg * Mathf.Deg2Rad;
		}
		else
		{
			radian = labObj.labRongQi.oldTalmeRelDeg * Mathf.Deg2Rad;
		}
		// Projects cutPlanePosition onto the tilted vertical axis; at 0° this is just
		// cutPlanePosition.y.
		return labObj.labRongQi.cutPlanePosition.y * Mathf.Cos(radian) + labObj.labRongQi.cutPlanePosition.x * Mathf.Sin(radian);
	}
}
