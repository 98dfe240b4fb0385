/*
 * Sets up a lab scene with two tubes and one bottle: Start records title and camera settings in
 * Lab3D, binds each inspector GameObject to its LabObjectChem from Lab3D.labObjs and fills it, and
 * Update turns all three labels and caps both tube heights every frame. All three fields must be
 * matched in Start, or Update dereferences null. CXSY calls Lab3D.Init1 and reloads this scene, so
 * Start runs again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class chm_chu_080_S : MonoBehaviour
{
    public GameObject gmeShiGuanA;
    public GameObject gmeShiGuanB;
    public GameObject gmeShiJiPin;
    private LabObjectChem LabShiGuanA;
    private LabObjectChem LabShiGuanB;
    private LabObjectChem LabShiJiPin;

    // Use this for initialization
    void Start()
    {
        // The constant-true blocks always run and only group the setup steps.
        if (true)
        {
            Lab3D.titleNamePY = "SY0080";//实验13复分解反应发生的条件
        }
        if (true)
        {
            //场景初始化信息"CameraPosition" "LookAtPosition" "fieldOfView" "backGroundColor"
            Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.65f);//中侧面视角1
            Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);     //中侧面视角1
            Lab3D.labScene.initfieldOfView1 = 60;
            Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1.0f);
            Lab3D.labScene.initCamrea(GameObject.Find("Camera").GetComponent<Camera>(), 1);
            Lab3D.currentSceneTitleName = "复分解反应";
            Lab3D.currentSceneName = "chm_chu_080_S";
            Lab3D.currentSceneNotesName = "SY0080";
        }

        // Matching is by reference; an entry that is not a LabObjectChem leaves its field null.
        foreach (LabObject item in Lab3D.labObjs)
        {
            if (item.gmeObj == gmeShiGuanA)
            {
                LabShiGuanA = item as LabObjectChem;
                LabShiGuanA.chemContainer.AddYP(ChemCommon.yp_shui.symbol, 0.4f);    //溶解氯化钡
                LabShiGuanA.chemContainer.AddYP("氯化钡", 0.05f);

            }
            else if (item.gmeObj == gmeShiGuanB)
            {
                LabShiGuanB = item as LabObjectChem;
                // Tube B is given its solid before its water, the reverse of tube A; both end with
                // 0.05 solid and 0.4 water.
                LabShiGuanB.chemContainer.AddYP("碳酸钠", 0.05f);
                LabShiGuanB.chemContainer.AddYP(ChemCommon.yp_shui.symbol, 0.4f);         //溶解碳酸钠
            }
            else if (item.gmeObj == gmeShiJiPin)
            {
                LabShiJiPin = item as LabObjectChem;
                // The bottle holds water 2 and the named reagent 0.5.
                LabShiJiPin.chemContainer.AddYP(ChemCommon.yp_shui.symbol, 2);
                LabShiJiPin.chemContainer.AddYP("试剂", 0.5f);

            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        //标签旋转
        BiaoQian_Rotate(LabShiGuanA, gmeShiGuanA);
        BiaoQian_Rotate(LabShiGuanB, gmeShiGuanB);
        BiaoQian_Rotate(LabShiJiPin, gmeShiJiPin);
        //限制高度
        LabShiGuanA.labRongQi.maxHeightQD = 0.1634201f;
        // Both tubes share the cap 0.1634201, slightly above the 0.1633338 used in the other two
        // scenes; the bottle is not capped.
        LabShiGuanB.labRongQi.maxHeightQD = 0.1634201f;
    }

    /// <summary>
    /// 重新实验
    /// </summary>
    public void CXSY()
    {
        Lab3D.Init1();//清除试验仪
        SceneManager.LoadScene("chm_chu_080_S");
    }
    /// <summary>
    /// 标签旋转
    /// </summary>
    private void BiaoQian_Rotate(LabObjectChem Labobj, GameObject gmeobject)
    {
        // Sets the local Y rotation of the "BiaoQian" child to 270 while isTalmeRel is true, and
        // back to 0 otherwise.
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
