/*
 * Runs a two-container ZnS experiment. Start binds the lab objects, hides some of their menu
 * entries and loads reagents. Each LateUpdate first calls CheckState on gmeShiGuan and
 * gmeShiGuan2, which sets reaction rate and liquid colour and records a starting concentration.
 * While a container holding ZnS still has _Air_, its stopwatch runs. When the _Air_ reaches zero,
 * the elapsed time goes to row 1 or row 2. Once both rows are filled, the conclusion appears and
 * state freezes the results, with the table panel sliding down through one shared coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_076_S : MonoBehaviour
{
	//实验物件
	public GameObject gmeShiJiPing2;
	public GameObject gmeShiJiPingDiGuan2;
	public GameObject gmeShiJiPing3;
	public GameObject gmeShiJiPingDiGuan3;
	public GameObject gmeShiGuan;
	public GameObject gmeShiGuan2;
	public GameObject gmeLiangTong2;
	public GameObject gmeLiangTong3;

	//实验对象
	LabObjectChem labShiJiPing2;
	LabObjectChem labShiJiPingDiGuan2;
	LabObjectChem labShiJiPing3;
	LabObjectChem labShiJiPingDiGuan3;
	LabObjectChem labShiGuan;
	LabObjectChem labShiGuan2;
	LabObjectChem labLiangTong2;
	LabObjectChem labLiangTong3;

	//文本框
	public Text textXianXiang1;
	public Text textXianXiang2;
	public Text textTime1;
	public Text textTime2;
	public Text textJieLun;
	
	//计数器
	float timer1 = 0;
	float timer2 = 0;
	public GameObject gmeClock1;
	public chm_gao_MiaoBiao_S clockS_1;
	public GameObject gmeClock2;
	public chm_gao_MiaoBiao_S clockS_2;
	
	//容器中物质的浓度
	float nd_1;
	float nd_2;
	
	//记录实验是否完成
	int state = 0;
	
	//重新实验按钮物件
	public GameObject buttonCXSY;
	
	//多语言
	string strStep2;
	string strBuZhou2;
	string strXianXiang;
	string strJieLun;
	
	//多语言文本框
	public Text textTable1;
	public Text textTable2;
	public Text textTable3;
	public Text textTable4;
	public Text textTable5;
	public Text textTable6;
	
	//桌子
	public RectTransform plane_Table;
	enum TableState { up, down };	//桌子的状态，up、down
	TableState tableState = TableState.up;
	/// <summary>
	/// Holds the running table coroutine, or null, so Click_TableMove can stop it before starting
	/// another.
	/// </summary>
	Coroutine coro_Table;
	
	/// <summary>
	/// Awake runs before Start, so languagesDic is filled before Start reads its keys.
	/// </summary>
	void Awake()
	{
		//载入多语言文本
		Lab3D.LoadLanguages (SceneManager.GetActiveScene().name);			//载入实验多语言文本
	}

	void Start () {
		//设置相机
		Lab3D.labScene.initCameraPosition1 = new Vector3(-0.01f, 0.2f, -0.53f);
		Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.01f, 0.18f, 0f);
		Lab3D.labScene.initfieldOfView1 = 60;
		//修改背景板
		Lab3D.labScene.backGroundColor1 = new Color(80f / 255f, 80f / 255f, 80f / 255f, 255f / 255f);
		Lab3D.labScene.initCamrea(GameObject.Find("Main Camera").GetComponent<Camera>(), 1);
		//初始化clock
		clockS_1.speed = 3;
		clockS_2.speed = 3;
		//显示重新实验按钮
		buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0f);
		
		//记录相关的步骤
		strStep2 = Lab3D.languagesDic ["_chm_gao_076_S_150.8"];
		strBuZhou2 = Lab3D.languagesDic ["GUID-72228191-D835-48C1-A4E7-251BD7055DB7"];
		
		//记录相关的结论
		strXianXiang = Lab3D.languagesDic ["GUID-5708FE61-1DA5-470D-8BB1-47BA7150A060"];
		strJieLun = Lab3D.languagesDic ["GUID-5BF45279-65B9-44A0-8E9D-8B36E6BF3A15"];
		
		//多语言
		buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["GUID-59B94B3F-1D56-4EFE-91BF-073C83488537"];
		textTable1.text = Lab3D.languagesDic ["GUID-CA20EA38-F118-4AD2-9C0D-674C0AEE210D"];
		textTable2.text = Lab3D.languagesDic ["GUID-CB6A2D18-3612-463C-AB81-FB764F989198"];
		textTable3.text = Lab3D.languagesDic ["GUID-49299CA7-8307-4406-954F-1CDE372A873D"] + "  "
			+ Lab3D.languagesDic ["GUID-CBDE5F58-3F5C-4520-A763-90BC2E8EE557"];
		textTable4.text = Lab3D.languagesDic ["GUID-FB4C491E-FF96-4B3F-81D0-B527AFDB494A"];
		textTable5.text = Lab3D.languagesDic ["GUID-FB4C491E-FF96-4B3F-81D0-B527AFDB494A"];
		textTable6.text = Lab3D.languagesDic ["GUID-FB4C491E-FF96-4B3F-81D0-B527AFDB494A"];
		
		//标题名字
		Lab3D.titleNamePY = "GUID-E182E6EC-241D-4A83-B7D2-0DA74BE93220";
		Lab3D.currentSceneTitleName = "GUID-0D9A1150-ACD9-40DD-81CB-E0976705F637";
		Lab3D.currentSceneNotesName = "GUID-B5E0619E-EE12-4DF2-9618-E2E8EFF54DDB";

		//开始提示
		_MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["_chm_gao_076_S_104"],Lab3D.languagesDic["_chm_gao_076_S_79.9"]);

		Lab3D.currentSceneName = "chm_gao_076_S";
		// Matches lab objects by their GameObject; `as` leaves a field null if the match is not a
		// LabObjectChem.
		foreach(LabObject mat in Lab3D.labObjs)
		{
			if(mat.gmeObj == gmeShiJiPingDiGuan2)
			{
				labShiJiPingDiGuan2 = mat as LabObjectChem;
			}
			if(mat.gmeObj == gmeShiJiPing2)
			{
				labShiJiPing2 = mat as LabObjectChem;
			}
			if(mat.gmeObj == gmeShiJiPingDiGuan3)
			{
				labShiJiPingDiGuan3 = mat as LabObjectChem;
			}
			if(mat.gmeObj == gmeShiJiPing3)
			{
				labShiJiPing3 = mat as LabObjectChem;
			}
			if(mat.gmeObj == gmeShiGuan)
			{
				labShiGuan = mat as LabObjectChem;
				
				// Hides every menu entry of this container.
				int n = 0;
				while(n<mat.labMenu.iCount)
				{
					mat.labMenu.iMenuState[n]=(int)EnumMenuState.Hide;
					n++;
				}
			}
			if(mat.gmeObj == gmeShiGuan2)
			{
				labShiGuan2 = mat as LabObjectChem;
				
				int n = 0;
				while(n<mat.labMenu.iCount)
				{
					mat.labMenu.iMenuState[n]=(int)EnumMenuState.Hide;
					n++;
				}
			}
			if(mat.gmeObj == gmeLiangTong2)
			{
				labLiangTong2 = mat as LabObjectChem;
				
				// Starting at 2 keeps menu entries 0 and 1 visible and hides the rest.
				int n = 2;
				while(n<mat.labMenu.iCount)
				{
					mat.labMenu.iMenuState[n]=(int)EnumMenuState.Hide;
					n++;
				}
			}
			if(mat.gmeObj == gmeLiangTong3)
			{
				labLiangTong3 = mat as LabObjectChem;
				
				int n = 2;
				while(n<mat.labMenu.iCount)
				{
					mat.labMenu.iMenuState[n]=(int)EnumMenuState.Hide;
					n++;
				}
			}
		}
		
		labLiangTong3.chemContainer.fanYingSpeed = 0f;
		
		labLiangTong2.chemContainer.fanYingSpeed = 0f;
		
		labShiJiPing2.chemContainer.AddYP("ZnS",0.05f);
		labShiJiPing2.chemContainer.AddYP_By_ml("_H2O",50f);
		labShiJiPing2.labRongQi.speedXiShuQD = 1f;
		
		labShiJiPing3.chemContainer.AddYP("ZnS",0.1f);
		labShiJiPing3.chemContainer.AddYP_By_ml("_H2O",50f);
		labShiJiPing3.labRongQi.speedXiShuQD = 1f;
		
		labShiJiPingDiGuan2.chemContainer.AddYP("ZnS",0.002f);
		labShiJiPingDiGuan2.chemContainer.AddYP_By_ml("_H2O",2f);
		
		labShiJiPingDiGuan3.chemContainer.AddYP("ZnS",0.004f);
		labShiJiPingDiGuan3.chemContainer.AddYP_By_ml("_H2O",2f);
		
		labShiGuan.chemContainer.AddYP("_Air_",0.0004f);
		labShiGuan.chemContainer.AddYP("H2S",0.0008f);
		labShiGuan.chemContainer.AddYP_By_ml("_H2O",4f);
		// A zero rate is what lets CheckState record nongdu_CS; it stays zero until ZnS first
		// appears here.
		labShiGuan.chemContainer.fanYingSpeed = 0f;
		
		labShiGuan2.chemContainer.AddYP("_Air_",0.0004f);
		labShiGuan2.chemContainer.AddYP("H2S",0.0008f);
		labShiGuan2.chemContainer.AddYP_By_ml("_H2O",4f);
		labShiGuan2.chemContainer.fanYingSpeed = 0f;
	
		Lab3D.mouseState = MouseState.None;
	}

	void LateUpdate () 
	{
		//取出容器中物质的浓度
		CheckState(labShiGuan,ref nd_1);
		CheckState(labShiGuan2,ref nd_2);
		
		//实验完成后不再处理
		if (state != 0)
		{
			return;
		}
		
		//第一支试管
		if(labShiGuan.chemContainer.GetYPIndex("ZnS") != -1)
		{
			if(labShiGuan.chemContainer.yp_mol[labShiGuan.chemContainer.GetYPIndex("_Air_")] > 0)
			{
				//打开计数器
				if(gmeClock1.activeSelf == false)
				{
					gmeClock1.SetActive(true);
					clockS_1.startRun = true;
				}
			}
			else
			{
				//反应结束，停止计数器
				clockS_1.startRun = false;
				timer1 = clockS_1.timer;
				
				//显示现象
				if(nd_1 > 1.1f)
				{
					// The empty-text test moves the table only when this row is first filled, not
					// on every later frame.
					if(tableState == TableState.up && textXianXiang2.text == "")
					{
						Click_TableMove();
					}
					textXianXiang2.text = strXianXiang;
					textTime2.text = timer1.ToString("#0.00");
				}
				else
				{
					if(tableState == TableState.up && textXianXiang1.text == "")
					{
						Click_TableMove();
					}
					textXianXiang1.text = strXianXiang;
					textTime1.text = timer1.ToString("#0.00");
				}
			}
		}
		
		//第二支试管
		if(labShiGuan2.chemContainer.GetYPIndex("ZnS") != -1)
		{
			if(labShiGuan2.chemContainer.yp_mol[labShiGuan2.chemContainer.GetYPIndex("_Air_")] > 0)
			{
				//打开计数器
				if(gmeClock2.activeSelf == false)
				{
					gmeClock2.SetActive(true);
					clockS_2.startRun = true;
				}
			}
			else
			{
				//反应结束，停止计数器
				clockS_2.startRun = false;
				timer2 = clockS_2.timer;
				
				//显示现象
				if(nd_2 > 1.1f)
				{
					if(tableState == TableState.up && textXianXiang2.text == "")
					{
						Click_TableMove();
					}
					textXianXiang2.text = strXianXiang;
					textTime2.text = timer2.ToString("#0.00");
				}
				else
				{
					if(tableState == TableState.up && textXianXiang1.text == "")
					{
						Click_TableMove();
					}
					textXianXiang1.text = strXianXiang;
					textTime1.text = timer2.ToString("#0.00");
				}
			}
		}
		
		//显示结论
		if(textXianXiang1.text != "" && textXianXiang2.text != "")
		{
			if(tableState == TableState.up && textJieLun.text == "")
			{
				Click_TableMove();
			}
			textJieLun.text = strJieLun;
			state = 1;
		}
	}


	//查看容器内各个物质的状态
	//lab为容器 nongdu_CS为用于判断反应速率的浓度
	void CheckState(LabObjectChem lab,ref float nongdu_CS)
	{		
		//定义变量
		int index_ZnS = lab.chemContainer.GetYPIndex("ZnS");
		int index_Air = lab.chemContainer.GetYPIndex("_Air_");
		float nongdu = 0f;
		
		if(index_ZnS != -1)
		{
			if(index_Air!=-1)
			{
				_MessageTiShi_S._instance.ShowMessage(strStep2,strBuZhou2);
				// Air moles divided by 0.1 are taken off the volume term: with 0.004 ZnS, 0.0004
				// Air and 6 total, this gives 0.004 / (0.006 − 0.004) = 2.
				nongdu = lab.chemContainer.yp_mol[index_ZnS] / (lab.chemContainer.all_yeti_tiji/1000 - lab.chemContainer.yp_mol[index_Air]/0.1f);
				if(lab.chemContainer.yp_mol[index_Air] > 0)
				{
					//溶液颜色随物质的量变化
					Lab3D.GetChildGameObjectByName(lab.gmeObj, "YeTi").GetComponent<MeshRenderer>().material.color = Color.Lerp(
						new Color(181f / 255f, 189f / 255f, 192f / 255f, 54f / 255f),
						new Color(172f / 255f, 118f / 255f, 184f / 255f, 83f / 255f),
						lab.chemContainer.yp_mol[index_Air] / 0.0004f);
				}
			}
			else
			{
				nongdu = lab.chemContainer.yp_mol[index_ZnS] / lab.chemContainer.all_yeti_tiji*1000;
			}
			
			//记录开始反应时的浓度
			if(lab.chemContainer.fanYingSpeed == 0)
			{
				// Subtracting the 4 loaded with the container: 0.004 ZnS in 6 total gives 0.004 /
				// 2 × 1000 = 2.
				nongdu_CS = lab.chemContainer.yp_mol[index_ZnS] / (lab.chemContainer.all_yeti_tiji - 4f)*1000;
			}
		}
		
		//修正反应速率
		if(nongdu>0.5f)
		{
			lab.chemContainer.fanYingSpeed = nongdu*0.025f;
			//产生气泡的的速率的系数
			lab.chemContainer.qi_pao_molB *= 0.5f;
		}
		else if(nongdu>0f)
		{
			lab.chemContainer.fanYingSpeed = 0.012f;
			//产生气泡的的速率的系数
			lab.chemContainer.qi_pao_molB *= 0.1f;
		}
	}

	//重新实验
	public void CXSY()
	{
		Lab3D.RemoveAllLinkeds();
		Lab3D.Init1();
		SceneManager.LoadScene(Lab3D.currentSceneName);
	}

	//---------------click_Table-------------
	//点击桌子移动
	public void Click_TableMove()
	{
		if(coro_Table != null)
		{
			StopCoroutine(coro_Table);
		}
		coro_Table = StartCoroutine(TableMove());
	}
	/// <summary>
	/// Moves the panel at 800 units per second toward −90 (down) or 29 (up), chosen from tableState
	/// at start, and flips tableState only on arrival.
	/// </summary>
	IEnumerator TableMove()
	{
		if(tableState == TableState.up)
		{
			//桌子下降
			while(plane_Table.anchoredPosition.y>-90)
			{
				plane_Table.anchoredPosition -= new Vector2(0,Time.deltaTime * 800f);
				yield return new WaitForEndOfFrame();
			}
			// Snaps to the exact end value because the last frame's step can overshoot.
			plane_Table.anchoredPosition = new Vector2(plane_Table.anchoredPosition.x,-90);
			tableState = TableState.down;
		}
		else
		{
			//桌子上升
			while(plane_Table.anchoredPosition.y<29)
			{
				plane_Table.anchoredPosition += new Vector2(0,Time.deltaTime * 800f);
				yield return new WaitForEndOfFrame();
			}
			plane_Table.anchoredPosition = new Vector2(plane_Table.anchoredPosition.x,29);
			tableState = TableState.up;
		}
		coro_Table = null;
	}
	//-------------------------click_Table---------
}
