/*
 * A Unity behaviour registers a draggable metal sample as a lab object and, while it is held
 * tilted over another sample, draws a scratch line on that sample. Awake picks a type from the
 * object's name and sets limits on position, angle and velocity. While the mouse is down and the
 * object is on the "IsContain" layer, Update casts a ray down from the "Pin" child to decide
 * whether the surface below may be scratched. A shared state counter drives the scratch:
 * OnTriggerEnter sets it to 1, Update then clones the line and sets 2, and OnTriggerExit resets it
 * to 0. Each frame, Update ends by syncing link positions.
 */
using UnityEngine;
using System.Runtime.CompilerServices;


public partial class chm_chu_048_JinShu : MonoBehaviour {

	private GameObject gmeObjMain;
	private LabObjectChem labObj;
	private string mlType;
	public GameObject gmehh;
	private GameObject Dot;
	private GameObject gmehit;
	/// <summary>
	/// StartDot holds the first hit point. EndDot1 and EndDot2 hold the last accepted positions of
	/// the right end (DOT1) and left end (SSmm), which pin an end in place when the drag reverses.
	/// </summary>
	private Vector3 StartDot, EndDot1, EndDot2;
	/// <summary>
	/// A value of 0 counts as having no earlier sample, so the first stretching frame leaves
	/// _Offset unchanged.
	/// </summary>
	private float _Oldx;
	private float _Offset;
	private bool _CanBeHuaheng;
	/// <summary>
	/// States: 0 idle, 1 contact made, 2 line being stretched, 3 reset to idle.
	/// </summary>
	private int state;

	[MethodImpl(MethodImplOptions.NoInlining)]
	void Awake()
	{
		gmeObjMain = this.gameObject;

		// A name matching none of these prefixes leaves mlType null, and a ray hit then leaves
		// _CanBeHuaheng at its old value.
		if(gmeObjMain.name.StartsWith("chm_chu_048_JinShu"))
		{
			mlType = "Type1";
		}
		else if(gmeObjMain.name.StartsWith("chm_chu_048_B"))
		{
			mlType = "Type2";
		}
		else if(gmeObjMain.name.StartsWith("chm_chu_048_A"))
		{
			mlType = "Glass";
		}
		else if(gmeObjMain.name.StartsWith("chm_chu_048_S"))
		{
			mlType = "Type3";
		}

		labObj = new LabObjectChem();
		labObj.gmeObj = gmeObjMain;
		labObj.name = gmeObjMain.name;
		// The display name uses the global counter minus one, so an ObjNameNO of 5 gives "金属4".
		labObj.showName =  "金属"+(Lab3D.ObjNameNO-1);
		labObj.parentName = "";
		labObj.chemContainer.labObj = labObj;

		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y,Lab3D.labScene.desktopMin.z);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y,Lab3D.labScene.desktopMax.z);

		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_FIXED;

		// Update reapplies this -90 X pose whenever the object is not being dragged.
		labObj.limitMinEulerAngles = new Vector3(-90, 0, 0);

		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;

		// Only Y velocity is limited, to between -10 and 0, so the object may fall but not rise.
		labObj.limitMinVelocity = new Vector3(0, -10, 0);
		labObj.limitMaxVelocity = new Vector3(0, 0, 0);

		Lab3D.AddTCBoxA(labObj,"120_量筒玻璃磨口塞");

		Lab3D.labObjs.Add(labObj);
	}
	
	// Use this for initialization
	[MethodImpl(MethodImplOptions.NoInlining)]
	void Start () {
		Dot = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "Pin");
	}
	
	// Update is called once per frame
	[MethodImpl(MethodImplOptions.NoInlining)]
	void Update () {
		RaycastHit hit;
		// While dragging, the tilted pose limit applies and the position floor is raised by 0.142.
		// The trigger collider lets the object overlap the sample without pushing it.
		if(Lab3D.mouseState == MouseState.MouseDown && this.gameObject.layer == LayerMask.NameToLayer("IsContain"))
		{
			labObj.limitMinEulerAngles = new Vector3(0, 180, 148);
			labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y+0.142f,Lab3D.labScene.desktopMin.z);
			this.gameObject.GetComponent<Rigidbody>().isKinematic = false;
			this.gameObject.GetComponent<Rigidbody>().useGravity = false;
			this.gameObject.GetComponent<BoxCollider>().isTrigger = true;

			// A 0.5-long ray runs straight down from Pin. Type1 may scratch B, A or S; Type2 only
			// A; Type3 B or A; Glass nothing.
			if (Physics.Raycast(new Ray(Dot.transform.position, Vector3.down), out hit, 0.5f))
			{
				if(mlType == "Type1")
				{
					if(hit.transform.name.StartsWith("chm_chu_048_B") || hit.transform.name.StartsWith("chm_chu_048_A") || hit.transform.name.StartsWith("chm_chu_048_S"))
					{
						_CanBeHuaheng = true;
					}
					else
					{
						_CanBeHuaheng = false;
					}
				}
				else if(mlType == "Type2")
				{
					if(hit.transform.name.StartsWith("chm_chu_048_A"))
					{
						_CanBeHuaheng = true;
					}
					else
					{
						_CanBeHuaheng = false;
					}
				}
				else if(mlType == "Glass")
				{
					_CanBeHuaheng = false;
				}
				else if(mlType == "Type3")
				{
					if(hit.transform.name.StartsWith("chm_chu_048_B") || hit.transform.name.StartsWith("chm_chu_048_A"))
					{
						_CanBeHuaheng = true;
					}
					else
					{
						_CanBeHuaheng = false;
					}
				}
			}
			else
			{
				_CanBeHuaheng = false;
			}

			// Scratching needs the Z angle within 1 degree of 148, the tilt set above. After a
			// missed ray _CanBeHuaheng is false, so the empty hit is never read.
			if(_CanBeHuaheng && Mathf.Abs(this.gameObject.transform.localEulerAngles.z - 148) < 1)
			{
				if(hit.transform.gameObject != null)
				{
					gmehit = hit.transform.gameObject;
				}

				if(state == 1)
				{
					StartDot = hit.point;
					GameObject tmp = Lab3D.GetChildGameObjectStartsWith(hit.transform.gameObject, "SSmm");
					// The clone sits at height 0.0055 with its SSmm child at 0.0026 under the hit
					// point. It is parented to the hit sample so it moves with it, and state
					// becomes 2 only once a clone exists.
					gmehh = Instantiate(tmp, new Vector3(hit.point.x, 0.0055f, hit.point.z), new Quaternion(0, 0, 0, 0)) as GameObject;
					gmehh.transform.SetParent(hit.transform);
					Lab3D.GetChildGameObjectStartsWith(gmehh, "SSmm").transform.position = new Vector3(hit.point.x, 0.0026f, hit.point.z);

					if(gmehh != null)
					{
						state = 2;
					}
				}
				else if(state == 2)
				{
					if(gmehh != null)
					{
						GameObject dot1 = Lab3D.GetChildGameObjectStartsWith(gmehh,"DOT1");
						GameObject dot2 = Lab3D.GetChildGameObjectStartsWith(gmehh,"SSmm");

						if(dot1 != null)
						{
							// The sign of _Offset gives the drag direction: an old x of 0.10 and a
							// new x of 0.12 give +0.02, moving right.
							float X = hit.point.x;
							if(_Oldx != 0)
							{
								_Offset = X - _Oldx;
							}
							_Oldx = X;

							// Moving right extends DOT1 to the hit point only when the point is
							// past StartDot and DOT1's current spot. Moving left holds DOT1 at
							// EndDot1, so the line never shrinks.
							if(hit.point.x >= dot2.transform.position.x)
							{
								if(_Offset>0)
								{
									if(hit.point.x > StartDot.x && hit.point.x > dot2.transform.position.x && hit.point.x >= dot1.transform.position.x)
									{
										dot1.transform.position = hit.point;
										EndDot1 = dot1.transform.position;
									}
								}
								else
								{
									if(hit.point.x > StartDot.x && hit.point.x > dot2.transform.position.x)
									{
										dot1.transform.position = EndDot1;
									}
								}
							}

							// This mirrors the right-hand case: moving left extends SSmm, and
							// moving right pins it at EndDot2.
							if(hit.point.x < dot2.transform.position.x)
							{
								if(_Offset>0)
								{
									if(hit.point.x < StartDot.x && hit.point.x < dot1.transform.position.x)
									{
										dot2.transform.position = EndDot2;
									}
								}
								else
								{
									if(hit.point.x < StartDot.x && hit.point.x <= dot2.transform.position.x && hit.point.x < dot1.transform.position.x)
									{
										dot2.transform.position = hit.point;
										EndDot2 = dot2.transform.position;
									}
								}
							}
						}
					}
				}
				else if(state == 3)
				{
					gmehh = null;
					state = 0;
				}
			}
		}
		else
		{
			// When not dragging, the upright pose, desktop floor, gravity and solid collider come
			// back.
			labObj.limitMinEulerAngles = new Vector3(-90, 0, 0);
			this.transform.localEulerAngles = new Vector3(-90, 0, 0);
			labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y,Lab3D.labScene.desktopMin.z);
			this.gameObject.GetComponent<Rigidbody>().isKinematic = false;
			this.gameObject.GetComponent<Rigidbody>().useGravity = true;
			this.gameObject.GetComponent<BoxCollider>().isTrigger = false;
		}

		// At or below the desktop height the body turns kinematic and snaps to that height, so it
		// cannot fall through.
		if(this.gameObject.transform.position.y <= Lab3D.labScene.desktopMin.y)
		{
			this.gameObject.GetComponent<Rigidbody>().useGravity = false;
			this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
			this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, Lab3D.labScene.desktopMin.y, this.gameObject.transform.position.z);
		}

		// The link data is refreshed first, then this object's link properties are published, then
		// positions from links are applied.
		Lab3D.UpdateLinkTos(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		UpdateTransFormForLink();
	}
	
	[MethodImpl(MethodImplOptions.NoInlining)]
	void OnTriggerEnter(Collider other) {
		if(other.gameObject == this.gameObject)  
		{  
			return;  
		} 

		if(other.transform.gameObject.layer == LayerMask.NameToLayer("Glass")){ 
			return;
		} 

		// Contact starts a scratch only when Update has marked the surface scratchable and no
		// scratch is active.
		if(_CanBeHuaheng && state == 0) 
		{ 
			state = 1;
		}	
	}
	
	
	[MethodImpl(MethodImplOptions.NoInlining)]
	void OnTriggerExit(Collider other) {
		if(other.transform.gameObject.layer == LayerMask.NameToLayer("Glass")){
			return;
		}

		// Leaving any non-Glass collider while stretching ends the line. The clone stays in the
		// scene under its parent; only the reference is dropped.
		if(gmehh != null)
		{
			if(state == 2)
			{
				gmehh = null;
				state = 0;
			}
		}
	}
	
	
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkByPropertys()
	{
		foreach(Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys)
		{
			// Publishing the current position lets objects linked to this one follow it.
			linkByProperty.position = labObj.gmeObj.transform.position;
		}
	}
	
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkToPropertys()
	{
		foreach(Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
		{
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}
	
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateTransFormForLink()
	{
		// While the object is dragged, link constraints are skipped so the mouse alone places it.
		if(gmeObjMain.layer == LayerMask.NameToLayer("IsContain"))
		{
			if(Lab3D.mouseState == MouseState.MouseDown)
			{
				return;
			}
		}

		foreach(Lab3D.LinkedTo linked in labObj.linkedTos)
		{
			// Non-side links make the body kinematic and snap it to the linked position plus the
			// stored offset. Side links only align Z with the other object, and only while
			// dragging or when this is the sole link.
			if(linked.linkType != "LinkSide")
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = linked.linkByProperty.position + linked.relativePosition;
			}
			else if(labObj.gmeObj.layer == LayerMask.NameToLayer("IsContain") || labObj.linkedTos.Count == 1)
			{
				if(Lab3D.FindLabObjectByGuid(linked.guid) != null)
				{
					GameObject other = Lab3D.FindLabObjectByGuid(linked.guid).gmeObj;
					labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y , other.transform.position.z);
				}
			}
		}
	}    
}
