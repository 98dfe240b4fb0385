/*
 * Sets up a two-container lab scene: Start stores title and camera settings in Lab3D, binds the
 * tube and bottle from Lab3D.labObjs and adds their starting liquids, and Update turns both labels
 * and caps the tube height every frame. Both fields must be matched in Start, or Update
 * dereferences null. CXSY calls Lab3D.Init1 and reloads this scene, so Start runs again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class chm_chu_079_S : MonoBehaviour
{
    public GameObject gmeShiGuanNa2CO3;
    public GameObject gmeShiJiPing;
    private LabObjectChem LabShiGuan;
    private LabObjectChem LabShiJiPing;

    // Use this for initialization
    void Start()
    {
        if (true)
        {
            //场景初始化信息"CameraPosition" "LookAtPosition" "fieldOfView" "backGroundColor"
            Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.65f);//中侧面视角1
            Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);     //中侧面视角1
            Lab3D.labScene.initfieldOfView1 = 60;
            Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1.0f);
            Lab3D.labScene.initCamrea(GameObject.Find("Camera").GetComponent<Camera>(), 1);
            Lab3D.titleNamePY = "SY0079";//实验12不同盐类的溶液
            Lab3D.currentSceneTitleName = "常见盐溶液的水解";
            Lab3D.currentSceneName = "chm_chu_079_S";
            Lab3D.currentSceneNotesName = "SY0079";
        }

        // Entries are matched by GameObject reference; an entry matching neither field is ignored,
        // and one that is not a LabObjectChem leaves the field null.
        foreach (LabObject item in Lab3D.labObjs)
        {
            if (item.gmeObj == gmeShiGuanNa2CO3)
            {
                LabShiGuan = item as LabObjectChem;
                // The tube gets water 0.3 and the named powder 0.3 through AddYP; the bottle below
                // gets water 2 and a solution 0.3.
                LabShiGuan.chemContainer.AddYP(ChemCommon.yp_shui.symbol, 0.3f);
                LabShiGuan.chemContainer.AddYP("碳酸氢钠粉末", 0.3f);
            }
            else if (item.gmeObj == gmeShiJiPing)
            {
                LabShiJiPing = item as LabObjectChem;
                LabShiJiPing.chemContainer.AddYP(ChemCommon.yp_shui.symbol, 2);
                LabShiJiPing.chemContainer.AddYP("氢氧化钙溶液", 0.3f);
            }
                
        }
    }
    // Update is called once per frame
    void Update()
    {
        //标签旋转
        BiaoQian_Rotate(LabShiGuan, gmeShiGuanNa2CO3);
        // Only the tube gets a height cap, 0.1633338, the same value used for the tubes in the
        // other scenes.
        BiaoQian_Rotate(LabShiJiPing, gmeShiJiPing);
        //限制高度
        LabShiGuan.labRongQi.maxHeightQD = 0.1633338f;
    }

    /// <summary>
    /// 重新实验
    /// </summary>
    public void CXSY()
    {
        Lab3D.Init1();//清除试验仪
        SceneManager.LoadScene("chm_chu_079_S");
    }

    /// <summary>
    /// 标签旋转
    /// </summary>
    private void BiaoQian_Rotate(LabObjectChem Labobj, GameObject gmeobject)
    {
        // Absolute Y rotation of the "BiaoQian" child: 270 while isTalmeRel is true, 0 otherwise.
        if (Labobj.labRongQi.isTalmeRel)
        {
            Lab3D.GetChildGameObjectStartsWith(gmeobject, "BiaoQian").transform.localEulerAngles = new Vector3(0, 270, 0);
        }
        else
        {
            Lab3D.GetChildGameObjectStartsWith(gmeobject, "BiaoQian").transform.localEulerAngles = new Vector3(0, 0, 0);
        }
    }
}
