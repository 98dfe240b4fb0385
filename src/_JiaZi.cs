/*
 * Simulates a clamp that holds the test tube in GmeShiGuan. When the tube's collider enters the
 * clamp's trigger, the jaws close to fixed angles and the tube is parented to the clamp. Each
 * Update keeps the tube's layer matched to the clamp's and releases the tube when a ray cast
 * upward from its "Ray" child hits one of six listed instruments. While the tube is above 20
 * degrees, Update also tracks the change in its Cu(OH)2 amount. The clamp tilts over a lit spirit
 * lamp, and that tilt is passed into the tube's intDates[0]. Start must run first, because Update
 * relies on the references it caches.
 */
using HighlightingSystem;
using UnityEngine;

public class _JiaZi : MonoBehaviour
{
	// 以下为该实验所需的游戏对象
	public GameObject GmeShiGuan, GmeShiGuanZhiJia, GmeHuoYan, GmeJiuJingDeng;
	public GameObject[] GmeYiQi;

	private GameObject _Left;
	private GameObject _Right;
	private GameObject _hit;

	/// <summary>
	/// Found in Start by matching GmeShiGuan against Lab3D.labObjs; if nothing matches it stays
	/// null and Update throws on it.
	/// </summary>
	private LabObjectChem LabShiGuan;
	private GameObject CanBeFired;

	// 获取射线信息
	private RaycastHit Rayhit, Uphit;

	private GameObject Ray;

	/// <summary>
	/// Cu(OH)2 amount from the previous heated frame; 0 is read as having no earlier reading.
	/// </summary>
	private float _old;
	private bool _canBeMove = false, _CanBeJiaRe;
	private bool _ShiGuanbool=false;
	void Start()
	{
		foreach (LabObject labObj in Lab3D.labObjs)
		{		
			if (labObj.gmeObj == GmeShiGuan)
			{
				LabShiGuan = labObj as LabObjectChem;
			}
		}
		CanBeFired = Lab3D.GetChildGameObjectStartsWith(GmeShiGuan, "GmeCanBeFired");
		Ray = Lab3D.GetChildGameObjectStartsWith(GmeShiGuan, "Ray");
		_Left= gameObject.transform.Find("GmeLeft").gameObject ;
		_Right= gameObject.transform.Find("GmeRight").gameObject;
		_hit = Lab3D.GetChildGameObjectStartsWith(GmeShiGuan,"hit");
	}

	void Update()
	{
		// 试管在夹子上时与夹子保持同一图层
		if (GmeShiGuan.transform.parent == transform)
		{
			if (gameObject.layer == LayerMask.NameToLayer("LabXYZ"))
			{
				GmeShiGuan.layer = LayerMask.NameToLayer("LabXYZ");
			}
			else if (gameObject.layer == LayerMask.NameToLayer("LabBlank"))
			{
				GmeShiGuan.layer = LayerMask.NameToLayer("LabBlank");
			}
		}
		// 试管碰到其他仪器时松开试管
		_ShiGuanbool = false;
		if (Physics.Raycast(new Ray(Ray.transform.position, Vector3.up), out Uphit))
		{
			string upName = Uphit.transform.name;
			// Reads indices 0 to 5, so GmeYiQi needs at least six elements.
			if (upName == GmeYiQi[0].name || upName == GmeYiQi[1].name || upName == GmeYiQi[2].name
				|| upName == GmeYiQi[3].name || upName == GmeYiQi[4].name || upName == GmeYiQi[5].name)
			{
				// Detaching here stops the follow block below; the tube is only re-attached by
				// OnTriggerEnter.
				GmeShiGuan.transform.parent = null;
				_ShiGuanbool = true;
			}
		}
		// 加热时记录试管中物质的变化
		if (LabShiGuan.chemContainer.wendu > 20)
		{
			float mol = 0, change = 0;
			// If there is no Cu(OH)2 entry, mol stays 0; if there is no C2H5OH entry, _CanBeJiaRe
			// keeps its old value.
			for (int i = 0; i < LabShiGuan.chemContainer.yp.Count; i++)
			{
				if (LabShiGuan.chemContainer.yp[i].symbol == "Cu(OH)2")
				{
					mol = LabShiGuan.chemContainer.yp_mol[i];
				}
				if (LabShiGuan.chemContainer.yp[i].symbol == "C2H5OH")
				{
					if (LabShiGuan.chemContainer.yp_mol[i] > 0)
					{
						_CanBeJiaRe = true;
					}
					else
					{
						_CanBeJiaRe = false;
					}
				}
			}
			// Example: mol reads 0.5 and then 0.4. On the first frame _old is 0, so change stays
			// 0; on the next frame change is -0.1 and _canBeMove becomes true.
			if (_old != 0)
			{
				change = mol - _old;
			}
			_old = mol;
			_canBeMove = change != 0;
		}
		// 试管跟随夹子
		if (GmeShiGuan.transform.parent == transform)
		{
			transform.position = new Vector3(_hit.transform.position.x, _hit.transform.position.y, _hit.transform.position.z - 0.0275f);
			// Fixed local offset that seats the tube in the jaws.
			GmeShiGuan.transform.localPosition = new Vector3(-0.03928572f, -0.1128571f, -0.000000004683223f);
		}
		// 放在点燃的酒精灯上方时倾斜夹子
		if (Physics.Raycast(new Ray(transform.position, -Vector3.up), out Rayhit))
		{
			if (Rayhit.transform.name == GmeJiuJingDeng.name && GmeHuoYan.activeSelf)
			{
				transform.localEulerAngles = new Vector3(45, 90, 0);
			}
			else
			{
				transform.localEulerAngles = new Vector3(0, 90, 0);
			}
		}
		// If the downward ray hits nothing, the angle from the last hit is kept.
		if (transform.localEulerAngles.x >= 45)
		{
			LabShiGuan.intDates[0] = -45;
		}
		else
		{
			LabShiGuan.intDates[0] = 0;
		}
		// Requested every frame so that the tube redraws with the current tilt.
		LabShiGuan.labRongQi.isReDrawAll = true;
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.name == GmeShiGuan.name)
		{
			_Right.transform.localPosition= new Vector3(0,0,0);
			_Right.transform.localEulerAngles= new Vector3(0.0014f,7.4412f,-0.0002f);
			_Left.transform.localPosition = new Vector3(0, 0, 0);
			_Left.transform.localEulerAngles= new Vector3(-0.0016f, -8.8291f, 0.0004f);
			// Keeps the clamp's own z; Update then applies the -0.0275 offset on z.
			transform.position = new Vector3(_hit.transform.position.x, _hit.transform.position.y, transform.position.z);
			GmeShiGuan.transform.parent = transform;
		}
	}
	private void OnTriggerExit(Collider other)
	{
		// Only reopens the jaws; the parent is left unchanged.
		if(other.name==GmeShiGuan.name)
		{
			_Right.transform.localPosition = new Vector3(0, 0, 0);
			_Right.transform.localEulerAngles = new Vector3(0, 0, 0);
			_Left.transform.localPosition = new Vector3(0, 0, 0);
			_Left.transform.localEulerAngles = new Vector3(0, 0, 0);
		}
	}

}
