/*
 * Runs one lab scene. Start finds this scene's lab objects in Lab3D.labObjs, hides most of their
 * menu entries, fills the bottles and droppers with fixed amounts and caches child objects of the
 * gmeShiGuan tube. LateUpdate runs every frame and reads the tube's contents. It tints the
 * precipitate and the liquid, moves a prompt sequence from state 0 up to 3, and either fades in
 * the yinJingDi/yinJingZhi meshes or plays the psChenDianAg particles. HeightY, GetR and
 * ChangeMesh fit those meshes to the liquid, and CXSY reloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class chm_gao_060_S : MonoBehaviour
{
    /// <summary>
    /// These are assigned in the Inspector, and Start matches each one by reference against
    /// labObj.gmeObj. If one is left unmatched, its lab field below stays null and the first use in
    /// Start throws a NullReferenceException.
    /// </summary>
    public GameObject gmeShaobei;
    public GameObject gmeShiGuan;
    public GameObject gmeLiangTong;
    public GameObject gmeLiangTong2;


    public GameObject gmeShiJiPingAgNO3;
    public GameObject gmeShiJiPingDiGuanAgNO3;

    public GameObject gmeShiJiPingNH4OH;
    public GameObject gmeShiJiPingDiGuanNH4OH;

    public GameObject gmeShiJiPingPuTaoTang;
    public GameObject gmeShiJiPingDiGuanPuTaoTang;


    /// <summary>
    /// Each is set in Start through `as`, so it is null when the matched object is not a
    /// LabObjectChem.
    /// </summary>
    private LabObjectChem labShaoBei;
    private LabObjectChem labShiGuan;
    private LabObjectChem labLiangTong;
    private LabObjectChem labLiangTong2;

    private LabObjectChem labShiJiPingAgNO3;
    private LabObjectChem labShiJiPingDiGuanAgNO3;

    private LabObjectChem labShiJiPingNH4OH;
    private LabObjectChem labShiJiPingDiGuanNH4OH;

    private LabObjectChem labShiJiPingPuTaoTang;
    private LabObjectChem labShiJiPingDiGuanPuTaoTang;

    /// <summary>
    /// Both are children of the tube and start inactive; only the reaction branch in LateUpdate
    /// turns them on.
    /// </summary>
    private GameObject yinJingZhi;
    private GameObject yinJingDi;

    private Material materialLiq;

    /// <summary>
    /// Counts the seconds psChenDianAg has been playing and serves as a Lerp factor. Because Lerp
    /// clamps at 1, the liquid reaches its dark end color after one second and holds it. Nothing in
    /// this class resets it.
    /// </summary>
    private float timer = 0;

    private ParticleSystem psChenDianAg;

    /// <summary>
    /// Holds the original color of yinJingDi; its rgb values are kept while iTween fades only the
    /// alpha.
    /// </summary>
    private Color color;

    /// <summary>
    /// The mesh instance from yinJingZhi's MeshFilter; ChangeMesh edits its vertices and assigns
    /// them back.
    /// </summary>
    private Mesh mesh;
    private Vector3[] vertices;

    /// <summary>
    /// The prompt sequence only moves forward. In 0 it waits for k_deqnh2o to be used up while
    /// ypNameB is present. In 1 it waits for ml_puTaoTang plus shaking, in 2 for the tube to sit in
    /// a parent liquid above 25 degrees, and 3 means the clock has been shown.
    /// </summary>
    private int state = 0;

    private ParticleSystem psChenDian_ShiGuan;

    /// <summary>
    /// Drives the one-second color blend; LateUpdate resets it to 0 whenever k_deqnh2o is absent or
    /// has no mass.
    /// </summary>
    private float changeColorTimer = 0f;
    public GameObject gmeClock;

    public GameObject buttonCXSY;

    /// <summary>
    /// Read once from languagesDic in Start, then shown when state moves to 1 and to 2.
    /// </summary>
    private string strStep2;
    private string strStep3;
    private string strBuZhou2;
    private string strBuZhou3;

    /// <summary>
    /// Awake runs before Start, so the language table is already loaded when Start reads its keys.
    /// </summary>
    void Awake()
    {
        // 加载当前场景相应的语言文本
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

    void Start()
    {
        //Scene场景
        Lab3D.currentSceneName = "S";//场景（Scene）加载过
        Lab3D.currentSceneTitleName = "mykdwf";//标题（Title）的语言
        Lab3D.currentSceneNotesName = "sywjtypyjdzkfx";//实验预记的语言
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.01f, 0.18f, 0f);
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.01f, 0.24f, -0.49f);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(80f / 255, 80f / 255, 80f / 255, 1); 
        Lab3D.titleNamePY = "sywjtypyjdzkfx";//标题（Title）的拼音
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f,0f);

        // Objects are matched by reference, and the menu hiding differs per object. The tube keeps
        // entry 2 visible, both LiangTong cylinders keep entries 0 and 1, and the three dropper
        // objects keep their menus unchanged.
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeShaobei)
            {
                labShaoBei = labObj as LabObjectChem;
                for (int i = 0; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
            }
            else if (labObj.gmeObj == gmeShiGuan)
            {
                labShiGuan = labObj as LabObjectChem;
                for (int i = 0; i < labObj.labMenu.iCount; i++)
                {
                    if (i == 2)
                    {
                        continue;
                    }
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                // Caches the tube's psChenDian1 particles, which LateUpdate recolors and clears.
                psChenDian_ShiGuan = Lab3D.GetChildGameObjectByName(gmeShiGuan, "psChenDian1").GetComponent<ParticleSystem>();
            }
            else if (labObj.gmeObj == gmeLiangTong)
            {
                labLiangTong = labObj as LabObjectChem;
                for (int i = 2; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
            }
            else if (labObj.gmeObj == gmeLiangTong2)
            {
                labLiangTong2 = labObj as LabObjectChem;
                for (int i = 2; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
            }
            else if (labObj.gmeObj == gmeShiJiPingAgNO3)
            {
                labShiJiPingAgNO3 = labObj as LabObjectChem;
                for (int i = 0; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }

            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuanAgNO3)
            {
                labShiJiPingDiGuanAgNO3 = labObj as LabObjectChem;
            }
            else if (labObj.gmeObj == gmeShiJiPingNH4OH)
            {
                labShiJiPingNH4OH = labObj as LabObjectChem;
                for (int i = 0; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuanNH4OH)
            {
                labShiJiPingDiGuanNH4OH = labObj as LabObjectChem;
            }

            else if (labObj.gmeObj == gmeShiJiPingPuTaoTang)
            {
                labShiJiPingPuTaoTang = labObj as LabObjectChem;
                for (int i = 0; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuanPuTaoTang)
            {
                labShiJiPingDiGuanPuTaoTang = labObj as LabObjectChem;

            }
        }
        //赋值
        labShaoBei.chemContainer.AddYP_By_ml("h2o", 70);
        // Each stock bottle gets 50 ml of water and 1 g of substance (5 g for ml_puTaoTang), and
        // each dropper keeps the same ratio. For example, 1 g per 50 ml is 0.02 g per ml, which
        // gives 0.02 g in 1 ml, 0.04 g in 2 ml, and 0.1 g in 1 ml for the 0.1 g per ml sugar mix.
        labShiJiPingAgNO3.chemContainer.AddYP_By_ml("h2o", 50);
        labShiJiPingAgNO3.chemContainer.AddYP_By_g("k_agno3", 1);
        labShiJiPingAgNO3.labRongQi.speedXiShuQD = 2f;

        labShiJiPingDiGuanAgNO3.chemContainer.AddYP_By_ml("h2o", 1);
        labShiJiPingDiGuanAgNO3.chemContainer.AddYP_By_g("k_agno3", 0.02f);

        labShiJiPingNH4OH.chemContainer.AddYP_By_ml("h2o", 50);
        labShiJiPingNH4OH.chemContainer.AddYP_By_g("NH42O", 1);
        labShiJiPingNH4OH.labRongQi.speedXiShuQD = 2f;

        labShiJiPingDiGuanNH4OH.chemContainer.AddYP_By_ml("h2o", 2);
        labShiJiPingDiGuanNH4OH.chemContainer.AddYP_By_g("NH42O", 0.04f);

        labShiJiPingPuTaoTang.chemContainer.AddYP_By_ml("h2o", 50);
        labShiJiPingPuTaoTang.chemContainer.AddYP_By_g("ml_puTaoTang", 5);

        labShiJiPingDiGuanPuTaoTang.chemContainer.AddYP_By_ml("h2o", 1);
        labShiJiPingDiGuanPuTaoTang.chemContainer.AddYP_By_g("ml_puTaoTang", 0.1f);
        yinJingZhi = Lab3D.GetChildGameObjectByName(gmeShiGuan, "yinJingZhi1");
        yinJingDi = Lab3D.GetChildGameObjectByName(gmeShiGuan, "yinJingDi1");
        // Both start hidden; color is read on the next lines, before any fade can change it.
        yinJingDi.SetActive(false);
        yinJingZhi.SetActive(false);
        color = yinJingDi.GetComponent<MeshRenderer>().material.color;
        mesh = yinJingZhi.GetComponent<MeshFilter>().mesh;
        psChenDianAg = Lab3D.GetChildGameObjectByName(gmeShiGuan, "psChenDianAg").GetComponent<ParticleSystem>();
        materialLiq = Lab3D.GetChildGameObjectByName(gmeShiGuan, "Liq").GetComponent<MeshRenderer>().material;

        Lab3D.labScene.initCamrea(GameObject.Find("VRCamera").GetComponent<Camera>(), 1);
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["buttonCXSYText"];
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["step1Text"], Lab3D.languagesDic["step1Title"]);
        strStep2 = Lab3D.languagesDic["qsnzjdzwyjdjswdwbxgn3drj40msynhswl"];
        strStep3 = Lab3D.languagesDic["qzjdzwyjdyjhswlxrgswlhjrrgdlt1mldglt"];
        strBuZhou2 = Lab3D.languagesDic["dzkd4"];
        strBuZhou3 = Lab3D.languagesDic["dzkd5"];
        Lab3D.mouseState = MouseState.None;
    }

    /// <summary>
    /// Runs after every Update in the frame, so the beaker's wendu is reset to 90 each frame,
    /// whatever else changed it.
    /// </summary>
    void LateUpdate()
    {
        labShaoBei.chemContainer.wendu = 90;

        // GetYPIndex returns -1 when the substance is absent, and every check below tests for that
        // before indexing yp_zhiliang.
        int indexA = labShiGuan.chemContainer.GetYPIndex("k_deqnh2o");
        int indexB = labShiGuan.chemContainer.GetYPIndex("ypNameB");

        // While k_deqnh2o has mass, the first second blends the precipitate particles and the
        // liquid from a light tint to dark brown. After that, if ypNameB is present, the liquid
        // follows the mass fraction A/(A+B). For example, 0.3 and 0.7 put it 30% of the way to
        // dark.
        if (indexA != -1 && labShiGuan.chemContainer.yp_zhiliang[indexA] > 0)
        {
            changeColorTimer += Time.deltaTime;
            if (changeColorTimer <= 1)
            {
                ChangeColor(psChenDian_ShiGuan, Color.white, new Color(50/255f, 30/255f, 30 / 255f), changeColorTimer);
                materialLiq.color = Color.Lerp(new Color(180f/255, 198f/255, 204f/255, 50f/255), new Color(50f / 255, 30f / 255, 30f / 255, 100f / 255), changeColorTimer);
            }
            else if (indexB != -1)
            {
                materialLiq.color = Color.Lerp(new Color(180f / 255, 198f / 255, 204f / 255, 50f / 255), new Color(50f / 255, 30f / 255, 30f / 255, 100f / 255), labShiGuan.chemContainer.yp_zhiliang[indexA] / (labShiGuan.chemContainer.yp_zhiliang[indexA] + labShiGuan.chemContainer.yp_zhiliang[indexB]));
            }
        }
        else
        {
            // Resetting the timer lets the blend restart from the light tint if k_deqnh2o returns.
            // Clearing the particles and setting isReDrawAll removes any leftover precipitate.
            changeColorTimer = 0;
            if (psChenDian_ShiGuan.isPlaying)
            {
                psChenDian_ShiGuan.Clear();
                labShiGuan.labRongQi.isReDrawAll = true;
            }
        }

        //设置银镜膨胀的模拟
        if (state == 0)
        {
            // Moves on only when ypNameB exists and k_deqnh2o is still listed but has no mass
            // left.
            if (indexB != -1 && indexA != -1 && labShiGuan.chemContainer.yp_zhiliang[indexA] <= 0)
            {
                _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
                state = 1;
            }
        }
        else if (state == 1)
        {
            if (labShiGuan.chemContainer.GetYPIndex("ml_puTaoTang") != -1 && labShiGuan.labRongQi.isZhenDang == true)
            {
                _MessageTiShi_S._instance.ShowMessage(strStep3, strBuZhou3);
                state = 2;
            }
        }
        else if (state == 2)
        {
            // Requires the tube to sit inside another container's liquid and to be warmer than 25
            // degrees.
            if (labShiGuan.chemContainer.isInParentLiquid && labShiGuan.chemContainer.wendu > 25)
            {
                gmeClock.SetActive(true);
                state = 3;
            }
        }

        //玻璃银镜反应
        int indexPuTaoTang = labShiGuan.chemContainer.GetYPIndex("ml_puTaoTang");
        // The reaction needs ml_puTaoTang present, the tube above 70 degrees and ypNameB with
        // mass. A sugar mass of exactly 0.5 or a temperature of exactly 100 fits neither inner
        // branch, so that frame changes nothing.
        if (indexPuTaoTang != -1 && labShiGuan.chemContainer.wendu > 70 && indexB != -1 && labShiGuan.chemContainer.yp_zhiliang[indexB] > 0)
        {
            if (labShiGuan.chemContainer.yp_zhiliang[indexPuTaoTang] < 0.5f
                && labShiGuan.chemContainer.wendu < 100
                && labShiGuan.labRongQi.parentLabObj != null
                && (indexA == -1 || labShiGuan.chemContainer.yp_zhiliang[indexA] <= 0)
                && psChenDianAg.isPlaying == false)
            {
                // HeightY runs only on the first activation, so the mesh's height is fixed from
                // the liquid level at that moment.
                if (yinJingZhi.activeSelf == false)
                {
                    HeightY();
                }
                yinJingDi.SetActive(true);
                yinJingZhi.SetActive(true);

                // Alpha is the sugar mass divided by 0.1. For example, 0.05 gives 0.5, and masses
                // above 0.1 give values above 1. More than 0.1 of NH42O caps alpha at 15/255.
                float alpha = labShiGuan.chemContainer.yp_zhiliang[indexPuTaoTang] / 0.1f;
                if (labShiGuan.chemContainer.GetYPIndex("NH42O") != -1 && labShiGuan.chemContainer.yp_zhiliang[labShiGuan.chemContainer.GetYPIndex("NH42O")] > 0.1f)
                {
                    alpha = 15f / 255;
                }

                // A new ten-second fade starts only when no iTween is running on yinJingDi and its
                // current alpha is below the target. This stops the fade from restarting every
                // frame.
                if (yinJingDi.GetComponent<iTween>() == null && yinJingDi.GetComponent<MeshRenderer>().material.color.a < alpha)
                {
                    iTween.ColorTo(yinJingDi, new Color(color.r, color.g, color.b, alpha), 10);
                    iTween.ColorTo(yinJingZhi, new Color(color.r, color.g, color.b, alpha), 10);
                }

                // Reshaping runs only while alpha is below 10/255, early in the fade; after that
                // the mesh keeps its last shape.
                if (yinJingDi.GetComponent<MeshRenderer>().material.color.a < 10f / 255)
                {
                    ChangeMesh();
                }
            }
            else if (labShiGuan.chemContainer.yp_zhiliang[indexPuTaoTang] > 0.5f
                || labShiGuan.chemContainer.wendu > 100
                || (indexA != -1 && labShiGuan.chemContainer.yp_zhiliang[indexA] > 0 && yinJingDi.activeSelf == false))
            {
                // Stops any fade and starts the dark particles. From then on, the
                // psChenDianAg.isPlaying check blocks the first branch.
                iTween.Stop(yinJingDi);
                iTween.Stop(yinJingZhi);
                psChenDianAg.Play();
            }
        }

        if (psChenDianAg.isPlaying)
        {
            timer += Time.deltaTime;
            materialLiq.color = Color.Lerp(new Color(0f, 198 / 255f, 204 / 255f, 0.019569471f), new Color(0f, 0, 0f, 200f / 255), timer);
        }
    }

    //显示液面高度
    void HeightY()
    {
        // Only the y scale tracks the liquid level. For example, a liquidHeight of 0.046 and a top
        // HVStep height of 0.086470136 give 0.04 / 0.08 * 0.1 = 0.05.
        yinJingZhi.transform.localScale = new Vector3(0.1f, (labShiGuan.labRongQi.liquidHeight - 0.006f) / (labShiGuan.labRongQi.HVStep[labShiGuan.labRongQi.HVCount - 1, 0] - 0.006470136f) * 0.1f, 0.1f);
    }

    //超出半径半圈产生超出影响
    float GetR()
    {
        // If the liquid is at or above the last HRStep height, the last row's radius is returned.
        // Otherwise it averages the radii of the two rows whose heights strictly bracket the
        // liquid, so rows (0.01, 0.004) and (0.02, 0.006) at height 0.015 give 0.005. A height
        // equal to a table entry, or below the first entry, returns 0.
        float mm=0;
        if (labShiGuan.labRongQi.liquidHeight >= labShiGuan.labRongQi.HRStep[labShiGuan.labRongQi.HRCount - 1, 0])
        {
            mm = labShiGuan.labRongQi.HRStep[labShiGuan.labRongQi.HRCount - 1, 1];
        }
        else
        {
            for(int i=0; i<labShiGuan.labRongQi.HRCount - 1; i++)
            {
                if (labShiGuan.labRongQi.liquidHeight > labShiGuan.labRongQi.HRStep[i, 0] && labShiGuan.labRongQi.liquidHeight < labShiGuan.labRongQi.HRStep[i + 1, 0])
                {
                    mm = (labShiGuan.labRongQi.HRStep[i, 1] + labShiGuan.labRongQi.HRStep[i + 1, 1]) / 2;
                }
            }
        }
        return mm;
    }

    void ChangeMesh()
    {
        // Works on a copy of the vertex array, so assigning it back at the end is what changes the
        // mesh. Each vertex's world y is compared with the world y of the tube's cutPlanePosition.
        vertices = mesh.vertices;
        for (int i = 0; i < mesh.vertexCount; i++)
        {
            if (yinJingZhi.transform.TransformPoint(vertices[i]).y >= gmeShiGuan.transform.TransformPoint(labShiGuan.labRongQi.cutPlanePosition).y)
            {
                // Keeps the vertex's world x and z and moves its world y to the cut plane. It
                // converts back to local space and writes only y, so the vertex's x and z stay
                // put.
                vertices[i].y = yinJingZhi.transform.InverseTransformPoint(new Vector3(yinJingZhi.transform.TransformPoint(vertices[i]).x, gmeShiGuan.transform.TransformPoint(labShiGuan.labRongQi.cutPlanePosition).y, yinJingZhi.transform.TransformPoint(vertices[i]).z)).y;
                continue;
            }



            //改变玻璃银镜的形状
            if (yinJingZhi.transform.TransformPoint(vertices[i]).y >= gmeShiGuan.transform.TransformPoint(labShiGuan.labRongQi.cutPlanePosition).y - Mathf.Abs(Mathf.Sin ( gmeShiGuan.transform.localEulerAngles.z* Mathf.PI / 180)*GetR()))
            {
                // A vertex inside a band below the plane, |sin(tilt z)| * GetR() deep, is also
                // lifted to the plane. For example, a 30 degree tilt with radius 0.01 gives a band
                // 0.005 deep.
                vertices[i].y = yinJingZhi.transform.InverseTransformPoint(new Vector3(yinJingZhi.transform.TransformPoint(vertices[i]).x, gmeShiGuan.transform.TransformPoint(labShiGuan.labRongQi.cutPlanePosition).y, yinJingZhi.transform.TransformPoint(vertices[i]).z)).y;
            }

        }


        mesh.vertices = vertices;
    }

    /// <summary>
    /// 要改变颜色的 Particle 对象
    /// 初颜色 A
    /// 结束颜色 B
    /// 定时器判断 timer
    /// </summary>
    void ChangeColor(ParticleSystem ps,Color A, Color B, float timer)
    {
        // Reads only the particles that are currently alive and sets each one's startColor to the
        // blend at the given timer. Because LateUpdate calls this every frame, particles emitted
        // later are also recolored.
        if (ps.isPlaying)
        {
            var particles = new ParticleSystem.Particle[ps.particleCount];
            var particleSystemCount = ps.GetParticles(particles);

            for (int i = 0; i < particleSystemCount; i++)
            {
                particles[i].startColor = Color.Lerp(A, B, timer);
            }

            ps.SetParticles(particles, particleSystemCount);
        }
    }

    /// <summary>
    /// Clears the linked items, runs Lab3D.Init1, then loads currentSceneName, which Start set to
    /// "S".
    /// </summary>
    public void CXSY()
    {
        //清除提醒画布
        Lab3D.RemoveAllLinkeds();

        Lab3D.Init1();

        SceneManager.LoadScene(Lab3D.currentSceneName);
    }

}
