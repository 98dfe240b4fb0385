/*
 * Sets up one chemistry lab scene: Start writes the title and camera view into shared Lab3D state,
 * then walks Lab3D.labObjs to bind each inspector GameObject to its LabObjectChem and fill it with
 * starting chemicals. Update reads those bindings every frame, so each of the six fields must be
 * matched in Start, or Update dereferences null. CXSY restarts by calling Lab3D.Init1 and
 * reloading this same scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class chm_chu_078_S : MonoBehaviour
{
    public GameObject gmeShiGuanNa2CO3;
    public GameObject gmeShiGuanNaHCO3;
    public GameObject gmeShiGuanCaOH2;
    public GameObject gmeShiGuanCaOH2_2;
    public GameObject gmeShiJiPing;
    public GameObject gmeLianTong;
    private LabObjectChem LabShiGuanNa2CO3;
    private LabObjectChem LabShiGuanNaHCO3;
    private LabObjectChem LabShiGuanCaOH2;
    private LabObjectChem LabShiGuanCaOH2_2;
    private LabObjectChem LabShiJiPing;
    private LabObjectChem LabLiangTong;

    // Use this for initialization
    void Start()
    {
        // Both constant-true blocks always run; they only group the setup steps.
        if (true)
        {
            Lab3D.titleNamePY = "SY0078";//实验10盐与碱的反应
        }
        if (true)
        {
            //场景初始化信息"CameraPosition" "LookAtPosition" "fieldOfView" "backGroundColor"
            Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.65f);//中侧面视角1
            Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);     //中侧面视角1
            Lab3D.labScene.initfieldOfView1 = 60;
            // Each channel is 0.3137255, that is 80/255, giving an opaque grey.
            Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1.0f);
            Lab3D.labScene.initCamrea(GameObject.Find("Camera").GetComponent<Camera>(), 1);
            Lab3D.currentSceneTitleName = "盐与碱的化学反应";
            Lab3D.currentSceneName = "chm_chu_078_S";
            Lab3D.currentSceneNotesName = "SY0078";
        }

        // Matching is by GameObject reference; an entry that is not a LabObjectChem leaves its
        // field null after the as cast.
        foreach (LabObject item in Lab3D.labObjs)
        {
            if (item.gmeObj == gmeShiGuanNa2CO3)
            {
                LabShiGuanNa2CO3 = item as LabObjectChem;
                // Only the two powder tubes use AddYP_By_g, at 3, and only they get fanYingSpeed
                // 0.1.
                LabShiGuanNa2CO3.chemContainer.AddYP_By_g("碳酸钠粉末", 3);
                LabShiGuanNa2CO3.chemContainer.fanYingSpeed = 0.1f;
            }
            else if (item.gmeObj == gmeShiGuanNaHCO3)
            {
                LabShiGuanNaHCO3 = item as LabObjectChem;
                LabShiGuanNaHCO3.chemContainer.AddYP_By_g("碳酸氢钠粉末", 3);
                LabShiGuanNaHCO3.chemContainer.fanYingSpeed = 0.1f;
            }
            else if (item.gmeObj == gmeShiGuanCaOH2)
            {
                LabShiGuanCaOH2 = item as LabObjectChem;
                LabShiGuanCaOH2.chemContainer.AddYP(ChemCommon.yp_shui.symbol, 0.5f);
                LabShiGuanCaOH2.chemContainer.AddYP("氢氧化钙溶液", 0.2f);
            }
            else if (item.gmeObj == gmeShiGuanCaOH2_2)
            {
                LabShiGuanCaOH2_2 = item as LabObjectChem;
                LabShiGuanCaOH2_2.chemContainer.AddYP(ChemCommon.yp_shui.symbol, 0.5f);
                LabShiGuanCaOH2_2.chemContainer.AddYP("氢氧化钙溶液", 0.2f);
            }
            else if (item.gmeObj == gmeShiJiPing)
            {
                LabShiJiPing = item as LabObjectChem;
                LabShiJiPing.chemContainer.AddYP(ChemCommon.yp_shui.symbol, 2);
                LabShiJiPing.chemContainer.AddYP("盐酸", 0.4f);
                // speedXiShuQD 1 is set on this bottle and on the container matched next, which
                // receives no chemicals.
                LabShiJiPing.labRongQi.speedXiShuQD = 1;
            }
            else if (item.gmeObj == gmeLianTong)
            {
                LabLiangTong = item as LabObjectChem;
                LabLiangTong.labRongQi.speedXiShuQD = 1;
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        //标签旋转
        BiaoQian_Rotate(LabShiGuanNa2CO3, gmeShiGuanNa2CO3);
        // LabShiGuanCaOH2_2 and LabLiangTong get no label update.
        BiaoQian_Rotate(LabShiGuanNaHCO3, gmeShiGuanNaHCO3);
        BiaoQian_Rotate(LabShiGuanCaOH2, gmeShiGuanCaOH2);
        BiaoQian_Rotate(LabShiJiPing, gmeShiJiPing);
        //限制高度
        LabShiGuanNa2CO3.labRongQi.maxHeightQD = 0.1633338f;
        // Caps are reassigned every frame: the four tubes get 0.1633338, the gmeLianTong container
        // gets 0.1125071, and LabShiJiPing gets none.
        LabShiGuanNaHCO3.labRongQi.maxHeightQD = 0.1633338f;
        LabShiGuanCaOH2.labRongQi.maxHeightQD = 0.1633338f;
        LabShiGuanCaOH2_2.labRongQi.maxHeightQD = 0.1633338f;
        LabLiangTong.labRongQi.maxHeightQD = 0.1125071f;
    }

    /// <summary>
    /// 重新实验
    /// </summary>
    public void CXSY()
    {
        // Reloading runs Start again, which adds every starting chemical again.
        Lab3D.Init1();//清除试验仪
        SceneManager.LoadScene("chm_chu_078_S");
    }

    /// <summary>
    /// 标签旋转
    /// </summary>
    private void BiaoQian_Rotate(LabObjectChem Labobj, GameObject gmeobject)
    {
        // The child whose name starts with "BiaoQian" gets an absolute local rotation on each
        // call: Y 270 while isTalmeRel is true, Y 0 otherwise, so it snaps back as soon as the
        // flag clears.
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
