/*
 * Sets up a lab object for a clamp that holds one item, registers it with Lab3D, and drives its
 * behaviour every frame. Awake fills in the LabObjectChem record: movement and angle limits, a
 * single link point, a pick box and a menu. Start finds the burner object. Update opens or closes
 * the left jaw depending on whether an item is linked. While an item is linked, Update compares
 * the item's temperature with the previous frame's reading, and a rising reading tilts the clamp
 * and slides it toward the burner. Update then runs the shared link and position fixes in a fixed
 * order.
 */
using UnityEngine;
using UnityEngine.UI;

public class chm_chu_039_ShiGuanJia : MonoBehaviour
{
	//试管夹

	private GameObject JiaZiRight;
	private GameObject JiaZiLeft;
	private LabObjectChem labObj;
	private GameObject MainObject;
	private GameObject LinkedByShiGuan;
	
	private GameObject jiuJingDeng;

	/// <summary>
	/// Hold the previous and current temperature of the linked item and are shifted once per linked
	/// frame. They are not reset when the item is unlinked, so the first linked frame compares
	/// against an old reading; at the very start that reading is 0, so a first reading of 20 counts
	/// as rising.
	/// </summary>
	private float oldWenDu;
	private float newWenDu;

	private bool isFired;
	void Awake()
	{
		JiaZiRight = Lab3D.GetChildGameObjectByName(this.gameObject, "ShiGuanJia_JiaZi_R");
		JiaZiLeft = Lab3D.GetChildGameObjectByName(this.gameObject, "ShiGuanJia_JiaZi_L");
		LinkedByShiGuan = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "LinkedByShiguanjia");

		//-------创建对象
		labObj = new LabObjectChem();				//1.创建对象


		labObj.gmeObj = this.gameObject;
		// Reads the shared counter and then increments it, so showName uses the same number
		// through ObjNameNO-1: a counter of 5 gives the name chu039ShiGuanJia5, the display name
		// 试管夹5, and leaves the counter at 6.
		this.gameObject.name = ("chu039ShiGuanJia" + (Lab3D.ObjNameNO ++));
		labObj.name = this.gameObject.name;
		labObj.showName = ( "试管夹" + (Lab3D.ObjNameNO-1) );
		labObj.parentName = "";
		labObj.isCastShadows = true;

		labObj.position0 = transform.position;					//1位置			设置初始位置为当前位置
		labObj.eulerAngles0 = transform.eulerAngles;			//2欧拉角		设置初始角度为当前角度
		labObj.scale0 = transform.localScale;					//3按比例缩放	设置初始缩放为当前缩放

		//-------定位器设置

		labObj.isFreeObject = true;					//自由物体,设置为自由物体时该物体可以移动到任意位置，如果不选可以机器固定位置(桌面)
		labObj.isSeparateXZ = false;                //是否分开XZ方向的速度（XZ平面上轴向的控制不同于Y上
		
		//limitVX
		labObj.limitMinVelocity = Vector3.zero;					//各轴向最小速度
		
		labObj.limitVXType = ConstLimit.LIMIT_FIXED;                   //各个轴向的速度限制，1，为完全限制。0，为移动时增加摩擦力（因为UnityBall各轴默认存在线性阻力，0可不用调整）
		labObj.limitVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;                   //取值 0，1， 其余值无效
		
		//limitAVX
		labObj.limitMinAngleVelocity = new Vector3(0f, 0f, 0f);	//约束 绕轴转速度
		
		labObj.limitAVXType = ConstLimit.LIMIT_INTERVAL;                  //各个轴向的角速度限制，用法同VX
		labObj.limitAVYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitAVZType = ConstLimit.LIMIT_NONE;

		//limitEX                                    //各个轴向的角度限制,  2，为完全限制。，0，1 为阻尼减速，但能到达最大角度
		
		labObj.limitEYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitEXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitEZType = ConstLimit.LIMIT_INTERVAL;

		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.0f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.0f);//最大位置
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.0f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.0f);//最小位置

		
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;						//各个轴向的位置限制
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

		// X may range from 0 to 60, Y is held at 0, and Z may range from -60 to 360.
		labObj.limitMaxEulerAngles = new Vector3(60f, 0f, 360f);
		labObj.limitMinEulerAngles = new Vector3(0f, 0f, -60f);

		//-------物理属性设置
		
		labObj.isRigidbody = false;				//是否关联RigidBody组件

		labObj.isKinematic = false;

		labObj.isUseGravity = false;

		// One link point that accepts a single object within ±0.03 on each axis;
		// UpdateLinkByPropertys moves it every frame.
		var linkByProperty = new Lab3D.LinkByProperty();//添加一个linkByProperty对象
		linkByProperty.linkType = "ShiguanjiaDown";     //添加其类型
		linkByProperty.rangeMin.x = -0.03f;             //添加在XYZ轴分别增加的数值 X
		linkByProperty.rangeMax.x = 0.03f;              //添加在XYZ轴分别增加的数值 X
		linkByProperty.rangeMin.y = -0.03f;
		linkByProperty.rangeMax.y = 0.03f;
		linkByProperty.rangeMin.z = -0.03f;             //添加在XYZ轴分别增加的数值 Z
		linkByProperty.rangeMax.z = 0.03f;              //添加在XYZ轴分别增加的数值 Z
		linkByProperty.linkNameSW = "LinkedByShiguanjia";   //添加 linkSW时弹出应提示的的内容
		linkByProperty.maxLinkCount = 1;                    //添加能接受其为关联对象的最大个数
		labObj.linkByPropertys.Add(linkByProperty);

		//添加盒子拾取计算器为盒子

		Lab3D.AddTCBoxA(labObj, "TG");

		// floatDates[0] receives the clamp's Z tilt in Update; in this file the other slots only
		// get their initial zeros.
		labObj.floatDates.Add(0);
		labObj.intDates.Add(0);
		labObj.floatDates.Add(0);

		//--------菜单设置
		labObj.isMenuEnable = true;

		labObj.labMenu = new LabMenu();
		labObj.labMenu.menuPosition = new Vector3(30f, 0, 0);
		// Only entry 0 gets a label and a state here.
		labObj.labMenu.iCount = 2;
		labObj.labMenu.strMenu = new string[2];
		labObj.labMenu.iMenuState = new int[2];
		labObj.labMenu.strMenu[0] = "随光而动";
		labObj.labMenu.iMenuState[0] = 2;

		//-------列表中保存该对象
		Lab3D.labObjs.Add(labObj);//添加其到labObjs列表里去

	}
	// Start is called once before the first execution of Update after the MonoBehaviour is created
	void Start()
	{
		foreach (var item in Lab3D.labObjs)
		{
			// Keeps the last matching burner; jiuJingDeng stays null if none exists, and the
			// heating branch then skips sliding toward it.
			if(item.gmeObj.name.StartsWith("chu039JiuJingDeng"))
			{
				jiuJingDeng = item.gmeObj;
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
		LabObjectChem s = null;

		// With nothing linked, the left jaw is set to a Y of 90; with an item held, it is set to a
		// Y of 82.
		if (labObj.linkedBys.Count == 0)
		{
			if (JiaZiLeft.transform.localEulerAngles.y != 0)
			{
				JiaZiLeft.transform.localEulerAngles = new Vector3(0, 90, 0);
			}
		}
		else
		{
			if (JiaZiLeft.transform.localEulerAngles.y != 82)
			{
				JiaZiLeft.transform.localEulerAngles = new Vector3(0, 82, 0);
			}

			s = Lab3D.FindLabObjectByGuid(labObj.linkedBys[0].linkByGuid) as LabObjectChem;             //获取链接的那个对象的信息

			// A reading of exactly 20 also shifts the old value, so oldWenDu is updated on that
			// frame.
			if (newWenDu == 20)
			{
				oldWenDu = newWenDu;
				newWenDu = s.chemContainer.wendu;
			}
			else
			{
				oldWenDu = newWenDu;
				newWenDu = s.chemContainer.wendu;
			}

			// Heating means the reading rose since the last frame, or it sits at exactly 500. For
			// example, 20→35 is heating, 35→35 is not, and 500→500 still is.
			if (newWenDu > oldWenDu)
			{
				isFired = true;
			}
			else if (newWenDu == 500f)
			{
				isFired = true;
			}
			else
			{
				isFired = false;
			}

			Debug.Log(isFired);

			if (isFired == true)
			{
				// Moves 0.05 along X per frame until the clamp reaches the burner's X, and sets Z
				// to 0 on each step.
				if (jiuJingDeng != null && gameObject.transform.position.x < jiuJingDeng.transform.position.x)
				{
					gameObject.transform.position = new Vector3(transform.position.x+0.05f, transform.position.y, 0);
				}
				// Unity reads a Z of -30 back as 330, so floatDates[0] stores 330 when tilted and
				// 0 when level.
				transform.localEulerAngles = new Vector3(0,0,-30);
				labObj.floatDates[0] = transform.localEulerAngles.z;

				// The test is -1 when the item holds no "Hae". While that holds at 50 degrees or
				// more, the item's base fades to the purple tint over 2 seconds and its reaction
				// speed is set, and this repeats every frame the conditions hold.
				if (s.chemContainer.GetYPIndex("Hae") != -1 && newWenDu >= 50)
				{
					iTween.ColorTo(Lab3D.GetChildGameObjectByName(s.gmeObj, "ShiGuan_Base"), new Color(0.612f, 0.4f, 0.612f, 0.395f), 2);
					s.chemContainer.fanYingSpeed = 0.1f;
				}
			}
			else
			{
				transform.localEulerAngles = Vector3.zero;
				labObj.floatDates[0] = transform.localEulerAngles.z;
			}
		}

		// Link points are refreshed before UpdateLinkTos so that links resolve against the current
		// jaw position. They are refreshed again after FixPosition so that later readers in the
		// same frame see the final position.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);		//上方物体锁定下方物体
		UpdateTransFormForLink();           //将上方物体与链接的下方物体作为一个整体进行运动
		Lab3D.FixPosition(labObj);			//修正物体的坐标
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}


	public void UpdateLinkByPropertys()
	{

		// The link point follows the child anchor and copies the clamp's Z tilt, so the held item
		// can tilt with it.
		labObj.linkByPropertys[0].position = LinkedByShiGuan.transform.position;
		labObj.linkByPropertys[0].eulerAngles.z = gameObject.transform.localEulerAngles.z;
	}
	public void UpdateLinkToPropertys()
	{
	}

	public void UpdateTransFormForLink()//将上方物体与链接的下方物体作为一个整体进行运动
	{
		

		// While the clamp is being dragged (LayTransPar layer with the mouse down), it is not
		// snapped to its links.
		if (gameObject.layer == LayerMask.NameToLayer("LayTransPar") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}


		foreach (var item in labObj.linkedTos)
		{
			// For any other link type, the clamp snaps to the target's link point plus the stored
			// offset.
			if (item.linkType != "Lab3DCanPlaceObjHuan")
			{
				labObj.gmeObj.transform.position = item.linkByProperty.position + item.relativePosition;
				continue;
			}
			// For Lab3DCanPlaceObjHuan, only Z is aligned with the target, and only while dragging
			// or when this is the sole link.
			if (labObj.gmeObj.layer != LayerMask.NameToLayer("LayTransPar") && labObj.linkedTos.Count != 1)
			{
				continue;
			}

			var s = Lab3D.FindLabObjectByGuid(item.guid);
			if (s != null)
			{
				GameObject linkedObject = s.gmeObj;
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObject.transform.position.z);
			}
		}
	}
}
