/*
 * Makes a held tool pick up a piece from one lab container and drop it into another, driven by
 * trigger contacts and mouse state. The number of children under yp records the state: one means
 * it holds nothing, and two means it holds a copy of the first child. Start must run first: it
 * finds the child parts by name prefix and matches the Inspector objects to their LabObjectChem
 * entries in Lab3D.labObjs. OnTriggerEnter makes the copy, OnTriggerStay releases it into
 * gmeShiGuan, and Update and OnTriggerExit reset the poses.
 */
using UnityEngine;

public class chm_chu_039_NieZi:MonoBehaviour
{
	//在inspector中赋值的成员
	public GameObject gmeShiGuan;
	public GameObject gmeGuangKouPing;
	public GameObject gmeGuangKouPingPingGai;

	//私有成员
	private LabObjectChem labShiGuan;
	private LabObjectChem labGuangKouPing;
	private GameObject shape1;
	private GameObject shape2;
	private GameObject yp;
	private GameObject yp_Prefab;
	/// <summary>
	/// A State above 1 destroys this object in Update, and only a State of exactly 1 allows the
	/// release in OnTriggerStay.
	/// </summary>
	public chm_chu_039_S chm_chu;

	void Start()
	{
		shape1=Lab3D.GetChildGameObjectStartsWith(this.gameObject,"shape1");
		shape2=Lab3D.GetChildGameObjectStartsWith(this.gameObject,"Shape2");
		yp=Lab3D.GetChildGameObjectStartsWith(this.gameObject,"yp");
		// This first child is the template for every copy that is picked up.
		yp_Prefab=yp.transform.GetChild(0).gameObject;
		foreach(var i in Lab3D.labObjs)
		{
			if(i.gmeObj==gmeShiGuan)
				labShiGuan=i as LabObjectChem;
			if(i.gmeObj==gmeGuangKouPing)
				labGuangKouPing=i as LabObjectChem;
		}
	}
	void Update()
	{
		// While the tool is empty and on the "TheOhterHand" layer, a mouse press with a nonzero y
		// rotation snaps it to 270 degrees on z at height 0.07.
		if(gameObject.layer==LayerMask.NameToLayer("TheOhterHand"))
		{
			if(Lab3D.mouseState==MouseState.MouseDown)
			{
				if(transform.localEulerAngles.y!=0)
				{
					if(yp.transform.childCount==1)
					{
						transform.localEulerAngles = new Vector3(0,0, 270);
						transform.position = new Vector3(transform.position.x,0.07f,0);
					}
				}
			}
		}
		if(yp.transform.childCount==1)
		{
			// The exact-value check applies this pose once, after a release puts the tool back to
			// one child, and undoes the -0.0003 pickup pose.
			if(shape1.transform.localPosition.y!=-0.0005f)
			{
				shape1.transform.localEulerAngles = new Vector3(272, 90, 270);
				shape1.transform.localPosition=new Vector3(0,-0.0005f,0);
				shape2.transform.localEulerAngles = new Vector3(272, 270, 270);
			}
		}
		if(chm_chu.State>1)
		{
			Destroy(this.gameObject);
		}
	}
	void OnTriggerEnter(Collider other)
	{
		// Every contact is ignored while anything is linked to the wide-mouth container.
		if(labGuangKouPing.linkedBys.Count!=0)
			return;
		if(other.name==gmeGuangKouPing.name)
		{
			if(yp.transform.childCount==1)
			{
				transform.localEulerAngles = new Vector3(0,0, 270);
			}
		}
		//当接触到的物体是实管
		else if(other.name=="chm_chu_039_ShiGuan")
		{
			if(yp.transform.childCount==1)
			{
				shape1.transform.localEulerAngles = new Vector3(270, 90, 270);
				shape1.transform.localPosition=new Vector3(0,-0.0003f,0);
				shape2.transform.localEulerAngles = new Vector3(272, 270, 270);
				// The copy is scaled up seven times and parented under yp as "yp1", so the child
				// count becomes 2.
				GameObject yp_Instance=Instantiate(yp_Prefab);
				yp_Instance.transform.position=yp_Prefab.transform.position;
				yp_Instance.transform.localRotation = new Quaternion(Random.Range(0,360),Random.Range(0, 360),Random.Range(0, 360), Random.Range(0, 360));
				yp_Instance.transform.localScale=7 * yp_Prefab.transform.localScale;
				yp_Instance.transform.SetParent(yp.transform);
				yp_Instance.name="yp1";
				yp_Instance.SetActive(true);
				//遍历广口瓶成分数组，计算广口瓶内溶液体积和溶质物质的量
				for(int i=0;i<labGuangKouPing.chemContainer.yp.Count;i++)
				{
					if(labGuangKouPing.chemContainer.yp[i].symbol=="H2O")
					{
						// Each pickup lowers every H2O entry by 0.005, so 0.1 becomes 0.095, and
						// then the container is refreshed.
						labGuangKouPing.chemContainer.yp_mol[i]-=0.005f;
						LabRongQi.UpdateChemContainer(labGuangKouPing.chemContainer,0);
					}
				}
			}
		}
		else if(other.name==gmeShiGuan.name)
		{
			if(yp.transform.childCount==2)
			{
				transform.localEulerAngles=gmeShiGuan.transform.localEulerAngles-new Vector3(0,0,90);
			}
		}
	}
	void OnTriggerStay(Collider other)
	{
		if(other.gameObject==gmeShiGuan)
		{
			if(yp.transform.childCount!=1)
			{
				// The release happens only after the mouse is let go with the copy inside some
				// container.
				if(Lab3D.mouseState==MouseState.None)			//鼠标点击离开时
				{
					float temp;
					if(LabRongQi.WorldPositionInWitchRongQi(yp.transform.GetChild(1).position,out temp)!=null)
					{
						if(chm_chu.State==1)
						{
							// When gmeShiGuan is tilted and "jiaxi" is hidden, the copy moves to
							// gmeShiGuan and falls as a solid body. When it is upright, "jiaxi" is
							// shown instead, and this blocks later drops.
							if(gmeShiGuan.transform.localEulerAngles.z!=0)
							{
								if(gmeShiGuan.transform.Find("jiaxi").GetComponent<MeshRenderer>().enabled==false)
								{
									GameObject yp0=yp.transform.GetChild(1).gameObject;
									yp0.transform.SetParent(gmeShiGuan.transform);
									yp0.GetComponent<BoxCollider>().isTrigger=false;
									yp0.GetComponent<Rigidbody>().useGravity=true;
								}
							}
							else
							{
								Debug.Log("广口瓶与瓶盖接触");
								gmeShiGuan.transform.Find("jiaxi").GetComponent<MeshRenderer>().enabled=true;
							}
						}
					}
				}
			}
		}
	}
	//退出时
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject==gmeShiGuan)
		{
			if(yp.transform.childCount==1)
			{
				transform.localEulerAngles = Vector3.zero;
			}
		}
		if(other.gameObject==gmeGuangKouPing)
		{
			if(transform.localEulerAngles.z!=0)
			{
				// The tilt is reset only while a copy is still held.
				if(yp.transform.childCount==2)
				{
					transform.localEulerAngles = Vector3.zero;
				}
			}
		}
	}
}
