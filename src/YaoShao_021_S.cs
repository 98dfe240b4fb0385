/*
 * Drives a spoon that picks up powder from the YaoPing bottle and tips it into the _ShiGuang tube.
 * Start loads 80 g of KMnO4 into the bottle and sets up the tube's container. Trigger callbacks
 * move the spoon with iTween: down to _LinkByCenter2 on touching the bottle, then beside a tilted
 * tube at YsPos. Update raises the spoon back up and, once _isAdding is set, moves 5 g into the
 * tube over one second. Whether _gmeYan is active is the shared flag that tells every callback if
 * the spoon is loaded.
 */
using System.Collections.Generic;
using UnityEngine;

public class YaoShao_021_S : MonoBehaviour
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

	/// <summary>
	/// Times recorded while the loaded spoon rests at YsPos. Only the first entry gives a zero
	/// span, so only it starts a transfer; clearing the list allows the next transfer.
	/// </summary>
	private List<float> _time = new List<float>();
	private bool _shangSheng;
	public int stepnum;

	private bool _isAdding;
	/// <summary>
	/// Grams counted so far in the current transfer, out of 5.
	/// </summary>
	private float fAdded;

	private void Start()
	{
		_Link = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "_Link");
		_LinkByCenter1 = Lab3D.GetChildGameObjectStartsWith(YaoPing, "_LinkByCenter1");
		_LinkByCenter2 = Lab3D.GetChildGameObjectStartsWith(YaoPing, "_LinkByCenter2");
		_gmeYan = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "_YanQi");
		YsPos = Lab3D.GetChildGameObjectStartsWith(_ShiGuang, "_PosByCenter2");
		YsMovepos = Lab3D.GetChildGameObjectStartsWith(_ShiGuang, "_PosByCenter3");
		// Lab objects are matched by GameObject. If nothing matches, labShiGuan and
		// labGaoMengSuanJia keep their Inspector values.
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
		_gmeYan.SetActive(false);
		base.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
	}

	private void Update()
	{
		// Picking up the empty spoon tilts it to -80 on z and resets the label child's local
		// rotation.
		if (base.gameObject.layer == LayerMask.NameToLayer("LayerName") && Lab3D.mouseState == MouseState.MouseDown && !_gmeYan.activeSelf)
		{
			base.transform.localEulerAngles = new Vector3(0f, 0f, -80f);
			Lab3D.GetChildGameObjectStartsWith(base.gameObject, "Text(Clone)").transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		}
		if (base.gameObject.layer == LayerMask.NameToLayer("LayerName") && Lab3D.mouseState == MouseState.MouseDown && _gmeYan.activeSelf)
		{
			GetComponent<BoxCollider>().isTrigger = false;
		}
		// The empty spoon is held above the bottle within 0.01 on x. Its collider becomes a
		// trigger so that touching the bottle raises OnTriggerEnter instead of a physical
		// collision.
		if (Mathf.Abs(_Link.transform.position.x - _LinkByCenter1.transform.position.x) < 0.01f && _Link.transform.position.y > _LinkByCenter1.transform.position.y && !_gmeYan.activeSelf)
		{
			GetComponent<BoxCollider>().isTrigger = true;
		}
		if (_isAdding)
		{
			// The rate is 5 g per second, about 0.083 g per frame at 60 fps. The clamp lets the
			// last frame top the total up to exactly 5 g.
			float gramsStep = 5f * Time.deltaTime;
			if (fAdded + gramsStep >= 5f)
			{
				gramsStep = 5f - fAdded;
				_isAdding = false;
			}
			labShiGuan.chemContainer.AddYP_By_g("KMnO4", gramsStep);
			// fAdded grows by the unclamped step, so on the last frame it can pass 5; only the
			// clamped gramsStep reaches the tube, keeping the total transferred at exactly 5 g.
			fAdded += 5f * Time.deltaTime;
			if (_isAdding)
			{
				// The powder shrinks linearly as grams are added; for example, 2 g added gives a
				// scale of (5-2)/5 = 0.6.
				float powderScale = (5f - fAdded) / 5f;
				_gmeYan.transform.localScale = new Vector3(powderScale, powderScale, powderScale);
			}
			else
			{
				_gmeYan.transform.Find("ChildName").gameObject.SetActive(false);
				_gmeYan.SetActive(false);
				// Vector3 == compares approximately in Unity. The spoon is levelled only when it
				// is held at 45 or 315 on x.
				if (base.transform.localEulerAngles == new Vector3(45f, 0f, 0f) || base.transform.localEulerAngles == new Vector3(315f, 0f, 0f))
				{
					iTween.RotateTo(base.gameObject, new Vector3(0f, 0f, 0f), 1f);
				}
			}
		}
		// The rise ends once the spoon reaches the height of _LinkByCenter1.
		if (base.transform.position.y >= _LinkByCenter1.transform.position.y)
		{
			_shangSheng = false;
		}
		if (_shangSheng && base.transform.position.y < _LinkByCenter1.transform.position.y)
		{
			float spoonY = base.transform.position.y;
			// This is the signed speed that covers the gap between the link points in 0.2 s. With
			// _LinkByCenter1 at y 0.3 and _LinkByCenter2 at 0.1, the speed is -1, so subtracting
			// it lifts the spoon 1 unit per second.
			float descentSpeed = (_LinkByCenter2.transform.position.y - _LinkByCenter1.transform.position.y) / 0.2f;
			spoonY -= descentSpeed * Time.deltaTime;
			base.transform.position = new Vector3(base.transform.position.x, spoonY, base.transform.position.z);
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		// Clearing mouseState releases the drag, so the iTween move down to _LinkByCenter2 is not
		// overridden.
		if (other.transform.name == YaoPing.name && stepnum == 0 && !_gmeYan.activeSelf && labGaoMengSuanJia.linkedBys.Count == 0)
		{
			_gmeYan.transform.localScale = new Vector3(1f, 1f, 1f);
			iTween.MoveTo(base.gameObject, _LinkByCenter2.transform.position, 1.5f);
			Lab3D.mouseState = MouseState.None;
		}
		if (other.transform.name == "GengGaoPingGai_13008003_C" && !_gmeYan.activeSelf && labGaoMengSuanJia.linkedBys.Count == 0)
		{
			GaoMengSuanJia();
		}
		if (other.transform.name == _ShiGuang.name && _gmeYan.activeSelf)
		{
			// The spoon is turned to 90° less than the tube on z. For the 270–315 window, the
			// label is turned 180° on y and z instead.
			if (_ShiGuang.transform.localEulerAngles.z >= 45f && _ShiGuang.transform.localEulerAngles.z <= 90f)
			{
				base.transform.localEulerAngles = _ShiGuang.transform.localEulerAngles - new Vector3(0f, 0f, 90f);
				Lab3D.GetChildGameObjectStartsWith(base.gameObject, "Text(Clone)").transform.localEulerAngles = new Vector3(0f, 0f, 0f);
				// A trigger collider does not block movement, so the spoon can slide to YsPos
				// without colliding with the tube.
				_ShiGuang.GetComponent<CapsuleCollider>().isTrigger = true;
				Vector3 spoonTarget = YsPos.transform.position;
				iTween.MoveTo(base.gameObject, spoonTarget, 1.5f);
			}
			else if (_ShiGuang.transform.localEulerAngles.z >= 270f && _ShiGuang.transform.localEulerAngles.z <= 315f)
			{
				base.transform.localEulerAngles = _ShiGuang.transform.localEulerAngles - new Vector3(0f, 0f, 90f);
				Lab3D.GetChildGameObjectStartsWith(base.gameObject, "Text(Clone)").transform.localEulerAngles = new Vector3(0f, 180f, 180f);
				_ShiGuang.GetComponent<CapsuleCollider>().isTrigger = true;
				Vector3 spoonTarget = YsPos.transform.position;
				iTween.MoveTo(base.gameObject, spoonTarget, 1.5f);
			}
		}
	}

	private void OnTriggerStay(Collider other)
	{
		// Fires once the iTween move has brought the spoon within 0.01 of the lower link point,
		// then the powder appears and rising begins.
		if (other.transform.name == YaoPing.name && Mathf.Abs(base.transform.position.y - _LinkByCenter2.transform.position.y) < 0.01f)
		{
			_shangSheng = true;
			_gmeYan.SetActive(true);
			stepnum = 1;
		}
		// The block above has just set stepnum to 1, so this one runs in the same call. It levels
		// the spoon and returns stepnum to 0.
		if (other.transform.name == YaoPing.name && stepnum == 1)
		{
			iTween.RotateTo(base.gameObject, new Vector3(0f, 0f, 0f), 1f);
			stepnum = 0;
		}
		if (other.transform.name == _XiKouPingGai.name)
		{
			// While touching _XiKouPingGai, the spoon is kept at y 0.155 or higher and z is forced
			// to 0.
			Vector3 spoonPos = base.transform.position;
			if (base.transform.position.y < 0.155f)
			{
				base.transform.position = new Vector3(spoonPos.x, 0.155f, 0f);
			}
		}
		if (other.name == _ShiGuang.name)
		{
			if (Vector3.Distance(_Link.transform.position, YsPos.transform.position) <= 0.001f)
			{
				if (_gmeYan.activeSelf)
				{
					_time.Add(Time.time);
					// The first entry compares with itself, giving 0. Later calls record a later
					// Time.time and do not restart the transfer.
					if (_time[_time.Count - 1] - _time[0] <= 0f)
					{
						_isAdding = true;
						fAdded = 0f;
					}
					if ((_ShiGuang.transform.localEulerAngles.z >= 45f && _ShiGuang.transform.localEulerAngles.z <= 90f) || (_ShiGuang.transform.localEulerAngles.z >= 270f && _ShiGuang.transform.localEulerAngles.z <= 315f))
					{
						GameObject textLabel = base.transform.Find("Text(Clone)").gameObject;
						// Setting x to -1 reads back as 359, which passes the > 280 test below.
						// Tilting from 359 to 280 at 52.67° per second takes about 1.5 s.
						if (textLabel.transform.localEulerAngles.x == 0f)
						{
							float labelAngleX = textLabel.transform.localEulerAngles.x - 1f;
							textLabel.transform.localEulerAngles = new Vector3(labelAngleX, textLabel.transform.localEulerAngles.y, textLabel.transform.localEulerAngles.z);
						}
						if (textLabel.transform.localEulerAngles.x > 280f)
						{
							float labelAngleX = textLabel.transform.localEulerAngles.x - Time.deltaTime * 52.666668f;
							textLabel.transform.localEulerAngles = new Vector3(labelAngleX, textLabel.transform.localEulerAngles.y, textLabel.transform.localEulerAngles.z);
						}
					}
				}
				else
				{
					// Once emptied at YsPos, the spoon moves off to YsMovepos, and _time is
					// cleared so the next load can start a transfer.
					iTween.MoveTo(base.gameObject, YsMovepos.transform.position, 1.5f);
					Lab3D.mouseState = MouseState.None;
					_time.Clear();
				}
			}
			// After the empty spoon moves more than 0.044 from the tube, the label tilts back
			// toward 359 at the same rate.
			if (!_gmeYan.activeSelf && Vector3.Distance(_Link.transform.position, _ShiGuang.transform.position) > 0.044f)
			{
				GameObject textLabel = base.transform.Find("Text(Clone)").gameObject;
				if (textLabel.transform.localEulerAngles.x < 359f)
				{
					float labelAngleX = textLabel.transform.localEulerAngles.x + Time.deltaTime * 52.666668f;
					textLabel.transform.localEulerAngles = new Vector3(labelAngleX, textLabel.transform.localEulerAngles.y, textLabel.transform.localEulerAngles.z);
				}
			}
		}
	}

	private void OnTriggerExit(Collider other)
	{
		_ = other.transform.name == YaoPing.name;
	}

	private void OnCollisionEnter(Collision other)
	{
		// Any collision puts the spoon back on the z = 0 plane.
		base.transform.position = new Vector3(base.transform.position.x, base.transform.position.y, 0f);
	}

	private void fun(Vector3 value)
	{
		base.gameObject.transform.position = value;
	}

	private void GaoMengSuanJia()
	{
		// For each KMnO4 entry, 5 g is removed by subtracting 5 divided by its fenziliang from
		// yp_mol. UpdateChemContainer is then called with 0 to recompute the container.
		for (int i = 0; i < labGaoMengSuanJia.chemContainer.yp.Count; i++)
		{
			if (labGaoMengSuanJia.chemContainer.yp[i].symbol == "KMnO4")
			{
				ChemYP chemYP = ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index("KMnO4")];
				float molRemoved = 5f / chemYP.fenziliang;
				labGaoMengSuanJia.chemContainer.yp_mol[i] -= molRemoved;
				LabRongQi.UpdateChemContainer(labGaoMengSuanJia.chemContainer, 0f);
			}
		}
	}

	private float YeMian(LabObjectChem labObj)
	{
		// The tilt comes from forceDeg when isForceDeg is set, otherwise from oldTalmeRelDeg. The
		// result is the cut-plane point projected at that angle, so at 0° it returns
		// cutPlanePosition.y.
		float tiltRad = 0f;
		tiltRad = ((!labObj.labRongQi.isForceDeg) ? (labObj.labRongQi.oldTalmeRelDeg * Mathf.Deg2Rad) : (labObj.labRongQi.forceDeg * Mathf.Deg2Rad));
		return labObj.labRongQi.cutPlanePosition.y * Mathf.Cos(tiltRad) + labObj.labRongQi.cutPlanePosition.x * Mathf.Sin(tiltRad);
	}
}
