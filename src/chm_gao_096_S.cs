/*
 * Drives one chemistry lab scene in Unity. Awake loads language strings for the active scene, and
 * Start sets up the camera, matches the scene's lab objects to the assigned GameObjects, fills the
 * containers and caches the zinc's particle system and mesh. Each frame, Update checks whether
 * zinc and iron both sit in liquid and are each linked once. If so, it plays the zinc bubbles,
 * shrinks the zinc mesh and swings the pointer one way or the other depending on what the iron is
 * linked to; if not, it pauses the bubbles and eases the pointer back to rest. CXSY clears links
 * and reloads the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class chm_gao_096_S : MonoBehaviour
{
    public GameObject gmeShaoBei;//烧杯
    public GameObject gmeFe;//铁
    public GameObject gmeZn;//锌粒
    public GameObject gmeZhengJi;//蒸馏装置
    public GameObject gmeFuJi;//依弗吉尔瓶
    public GameObject gmeShiJiPing;//试剂瓶，硫酸
    public GameObject gmeShiJiPingDiGuan;//试剂瓶倾倒加液
    /// <summary>
    /// These fields are filled in Start; Update reads labZn, labFe and psQiPaoZn every frame, so
    /// all three must have been matched there.
    /// </summary>
    private LabObjectChem labShaoBei;
    private LabObjectChem labFe;//铁
    private LabObjectChem labZn;//锌粒
    private LabObject labZhengji;//蒸馏装置
    private LabObject labFuJi;//依弗吉尔瓶
    private LabObjectChem labShiJiPing;//试剂瓶，硫酸
    private LabObjectChem labShiJiPingDiGuan;//试剂瓶倾倒加液
    public GameObject zhiZhenV;
    private ParticleSystem psQiPaoFe;//基态铁的发泡效果
    private ParticleSystem psQiPaoZn;//锌粒的发泡效果
    /// <summary>
    /// Reading MeshFilter.mesh gives this zinc its own mesh instance, so the vertex edits in
    /// ZnChangeMesh touch only this object.
    /// </summary>
    private Mesh mesh;//锌粒的mesh
    public GameObject buttonCXSY;//重新实验
    /// <summary>
    /// Cached in Start so Update can show the step message every frame without a dictionary lookup.
    /// </summary>
    string strStep2, strBuZhou2;

    void Awake()
    {
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.13f, -0.35f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0f, 0.125f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
        Lab3D.labScene.initCamrea(GameObject.Find("Main Camera").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = "SceneName";
        Lab3D.currentSceneTitleName = "SceneTitleName";
        Lab3D.currentSceneNotesName = "SceneNotesName";
        Lab3D.titleNamePY = "TitleNamePY";

        // The else-if chain assigns each lab object to at most one field, the first whose
        // GameObject it matches.
        foreach (LabObject labObj in Lab3D.labObjs)//赋值
        {
            if (labObj.gmeObj == gmeShiJiPing)//试剂瓶
            {
                labShiJiPing = labObj as LabObjectChem;
                labShiJiPing.chemContainer.AddYP_By_g("Water@H2O", 50f);
                labShiJiPing.chemContainer.AddYP("Reagent@Formula", 0.05f);
            }
            else if (labObj.gmeObj == gmeShaoBei)//烧杯
            {
                labShaoBei = labObj as LabObjectChem;
                labShaoBei.chemContainer.AddYP("Water@H2O", 8f);
                labShaoBei.chemContainer.AddYP("CopperSulfate@CuSO4", 0.3f);
                labShaoBei.chemContainer.AddYP("Additive@Formula", 0.003f);
                labShaoBei.isMenuEnable = false;
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan)//试剂瓶倒灌
            {
                labShiJiPingDiGuan = labObj as LabObjectChem;
                labShiJiPingDiGuan.chemContainer.AddYP_By_g("Water@H2O", 2f);
                labShiJiPingDiGuan.chemContainer.AddYP("Reagent@Formula", 0.002f);
            }
            else if (labObj.gmeObj == gmeZn)//锌粒
            {
                labZn = labObj as LabObjectChem;
                psQiPaoZn = gmeZn.GetComponentInChildren<ParticleSystem>();
                mesh = gmeZn.GetComponentInChildren<MeshFilter>().mesh;
            }
            else if (labObj.gmeObj == gmeFe)//铁
            {
                labFe = labObj as LabObjectChem;
                psQiPaoFe = gmeFe.GetComponentInChildren<ParticleSystem>();
            }
            else if (labObj.gmeObj == gmeZhengJi)//蒸馏装置
                labZhengji = labObj;
            else if (labObj.gmeObj == gmeFuJi)//伏吉尔瓶
                labFuJi = labObj;
        }

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["ChongXinShiYan"];
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["StartTitleKey"], Lab3D.languagesDic["StartMessageKey"]);
        strBuZhou2 = Lab3D.languagesDic["BuZhou2"];
        strStep2 = Lab3D.languagesDic["Step2"];
        Lab3D.mouseState = MouseState.None;
    }
    void Update()
    {
        // Both metals must have a parent container, be inside its liquid and each have exactly one
        // link.
        if (labZn.chemContainer.parentLabObj != null && labFe.chemContainer.parentLabObj != null
            && labZn.chemContainer.isInParentLiquid && labFe.chemContainer.isInParentLiquid
            && labFe.linkedBys.Count == 1 && labZn.linkedBys.Count == 1)//锌和铁都在液体中并已连接
        {
            _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
            if (!psQiPaoZn.isPlaying)
                psQiPaoZn.Play();//锌开启发泡
            ZnChangeMesh();

            // Indexing [0] is safe because the condition above requires exactly one link.
            LabObject labObj = Lab3D.FindLabObjectByGuid(labFe.linkedBys[0].linkByGuid);
            // While the mouse is busy, the pointer holds still, but bubbles and mesh shrinking
            // above still run this frame.
            if (Lab3D.mouseState != MouseState.None)
                return;
            if (labObj == labFuJi)//用伏吉尔瓶连接
            {
                // localEulerAngles.z stays within 0 to 360, so swinging down at 30 degrees per
                // second stops once z wraps below 0 to about 359.5, outside this 0 to 20 band.
                if (zhiZhenV.transform.localEulerAngles.z >= 0f && zhiZhenV.transform.localEulerAngles.z <= 20f)
                    zhiZhenV.transform.Rotate(new Vector3(0f, 0f, -30f) * Time.deltaTime);
            }
            else if (zhiZhenV.transform.localEulerAngles.z <= 38f)
            {
                zhiZhenV.transform.Rotate(new Vector3(0f, 0f, 30f) * Time.deltaTime);
            }
            // Returning here keeps the rest-position logic below from pulling the pointer back.
            return;
        }

        if (psQiPaoZn.isPlaying)
            psQiPaoZn.Pause();//暂停锌的发泡

        // Between 18.8 and 19.3 the pointer stays put. For example, at 30, z rotates down, and at
        // 355, which means slightly negative, it rotates up. Values from 40 to 350 are not moved.
        if (zhiZhenV.transform.localEulerAngles.z > 19.3f && zhiZhenV.transform.localEulerAngles.z <= 40f)//指针向右偏
            zhiZhenV.transform.Rotate(new Vector3(0f, 0f, -30f) * Time.deltaTime);
        else if (zhiZhenV.transform.localEulerAngles.z < 18.8f || zhiZhenV.transform.localEulerAngles.z > 350f)//如果指针往左偏了就归位
            zhiZhenV.transform.Rotate(new Vector3(0f, 0f, 30f) * Time.deltaTime);
    }

    //mesh编辑
    void ZnChangeMesh()
    {
        // mesh 的顶点使用局部坐标进行表示
        Vector3[] vertices = mesh.vertices;
        // Each vertex is compared in world space with the parent container's cut plane. Those
        // below it have local y pulled toward 0 by 0.00001 per second, which slowly flattens the
        // zinc.
        for (int i = 0; i < mesh.vertexCount; i++)
        {
            if (gmeZn.transform.TransformPoint(vertices[i]).x < labZn.chemContainer.parentLabObj.labRongQi.cutPlanePosition.y)
            {
                if (vertices[i].y < 0f)
                    vertices[i].y += 0.00001f * Time.deltaTime;
                else if (vertices[i].y > 0f)
                    vertices[i].y -= 0.00001f * Time.deltaTime;
            }
        }
        // mesh.vertices returns a copy, so the edited array must be assigned back for the change
        // to show.
        mesh.vertices = vertices;
    }

    //重新实验
    public void CXSY()
    {
        // Links are removed and Lab3D is reset before the scene reloads, so the next Start begins
        // from a fresh state.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
