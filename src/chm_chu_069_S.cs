/*
 * Sets up and runs one chemistry lab scene. Start fills in the shared Lab3D scene titles and
 * camera, finds the LabObjectChem wrapper for each of the four assigned GameObjects, seeds two
 * containers, speeds up dissolving and locks some menus. Update then keeps adding solid to the
 * labBiaoMianMin container, more slowly as time passes, and shows or hides the message panel from
 * the labShiGuan contents. CXSY resets Lab3D and reloads this scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class chm_chu_069_S : MonoBehaviour
{
    /// <summary>
    /// Each of these is matched by reference against Lab3D.labObjs in Start to find its wrapper.
    /// </summary>
    public GameObject gmeGuangKouPing;
    public GameObject gmeShiGuan;
    public GameObject gmeBiaoMianMin;
    public GameObject gmeXiKouPing;

    private LabObjectChem labGuangKouPing;
    private LabObjectChem labShiGuan;
    private LabObjectChem labBiaoMianMin;
    private LabObjectChem labXiKouPing;

    public GameObject textMessage;

    //表面皿里颗粒固体的模型
    GameObject gmeSolidMeshFenMo_BMM;
    /// <summary>
    /// Stays 0 until the first frame with solid in labBiaoMianMin, which then stamps Time.time
    /// here.
    /// </summary>
    float addYp_time;
    float tiji_BMM;

	// Use this for initialization
	void Start () {
        //初始化场景参数、相机
        Lab3D.titleNamePY = "铁与硫酸铜溶液反应";
        Lab3D.currentSceneTitleName = "m_chm_chu_069";
        Lab3D.currentSceneName = "m-chm-chu-069-S";
        Lab3D.currentSceneNotesName = "N_chu_069";

        Lab3D.mouseState = (int)MouseState.view_model; 
		Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);
		Lab3D.labScene.initCameraPosition1 =new Vector3(0f, 0.13f, -0.65f);
		Lab3D.labScene.initfieldOfView1 = 60;
		Lab3D.labScene.initCamrea(GameObject.Find("CameraOne").GetComponent<Camera>(), 1);//相机获取

        foreach (LabObject mLabObject in Lab3D.labObjs)
        {
            if (mLabObject.gmeObj== gmeGuangKouPing) {
                labGuangKouPing = mLabObject as LabObjectChem;
                labGuangKouPing.chemContainer.AddYP(YiBiaoShiType.液体, 1f);

                // Turns off the whole menu for this object.
                labGuangKouPing.isMenuEnable = false;
            }else if (mLabObject.gmeObj == gmeShiGuan)
            {
                labShiGuan = mLabObject as LabObjectChem;

                labShiGuan.chemContainer.isDissolving = true;

				//加快溶解速度
				labShiGuan.chemContainer.rongJieSpeed *= 10.0f;

                //试管菜单从第三项起不能选了
                for (int i = 2; i < labShiGuan.labMenu.iMenuState.Length; i++)
                {
                    // Entries 0 and 1 keep their state; with five entries, indices 2, 3 and 4
                    // become 0.
                    labShiGuan.labMenu.iMenuState[i] = 0;
                }
            }
            else if (mLabObject.gmeObj == gmeBiaoMianMin)
            {
                labBiaoMianMin = mLabObject as LabObjectChem;

                labBiaoMianMin.chemContainer.isDissolving = true;

                // This dissolves fifty times faster, against tenfold for labShiGuan.
                labBiaoMianMin.chemContainer.rongJieSpeed *= 50.0f;

                labBiaoMianMin.isMenuEnable = false;

                tiji_BMM = labBiaoMianMin.chemContainer.all_guti_tiji;
            }
            else if (mLabObject.gmeObj == gmeXiKouPing)
            {
                labXiKouPing = mLabObject as LabObjectChem;

                labXiKouPing.chemContainer.AddYP(YiBiaoShiType.固体, 2f);


                //洗口瓶菜单从第三项起不能选了
                for (int i = 2; i < labXiKouPing.labMenu.iMenuState.Length; i++)
                {
                    labXiKouPing.labMenu.iMenuState[i] = 0;
                }
            }
        }

        gmeSolidMeshFenMo_BMM = Lab3D.GetChildGameObjectStartsWith(gmeBiaoMianMin, "SolidMeshFenMo");

        // Hides the grandparent of textMessage, so the whole panel starts hidden; Update toggles
        // the same object.
        textMessage.transform.parent.parent.gameObject.SetActive(false);
    }


	
	// Update is called once per frame
	void Update () {
		//记录表面皿里固体的体积
		if (labBiaoMianMin.chemContainer.all_guti_tiji != tiji_BMM)
		{
			tiji_BMM = labBiaoMianMin.chemContainer.all_guti_tiji;
		}

		if (labBiaoMianMin.chemContainer.all_guti_tiji > 0)
        {
			if (addYp_time == 0)
			{
				addYp_time = Time.time;
			}

			//反应速度随时间逐渐减慢
			if (Time.time - addYp_time < 15)
			{
				// The rate is per second, scaled by deltaTime. This adds 0.03 over the first 15 s,
				// 0.025 over the next 25 s, then 0.0005 each second.
				labBiaoMianMin.chemContainer.AddYP(YiBiaoShiType.固体, 0.002f * Time.deltaTime);
			}
			else if (Time.time - addYp_time < 40)
			{
				labBiaoMianMin.chemContainer.AddYP(YiBiaoShiType.固体, 0.001f * Time.deltaTime);
			}
			else
			{
				labBiaoMianMin.chemContainer.AddYP(YiBiaoShiType.固体, 0.0005f * Time.deltaTime);
			}
		}

		//试管里有固体和液体时显示提示，固体溶解完后关闭提示
        if (labShiGuan.labRongQi.solidV > 0 && labShiGuan.chemContainer.liquidV > 0)
        {
            // If solid remains but liquid is 0, neither branch runs and the panel keeps its last
            // state.
            textMessage.transform.parent.parent.gameObject.SetActive(true);
        }
		else if (labShiGuan.labRongQi.solidV == 0)
		{
			textMessage.transform.parent.parent.gameObject.SetActive(false);
		}
    }


	public void CXSY() {
        // Clearing links and reinitialising Lab3D first lets the reloaded scene's Start rebuild
        // everything from scratch.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene("m-chm-chu-069-S");
	}

}
