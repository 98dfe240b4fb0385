/*
 * Sets up a chemistry bench scene and runs a flame at the end of a bent tube against the gas in
 * whatever container it sits in. Start matches each entry in Lab3D.labObjs to the inspector
 * objects and caches children and particle systems, so every other method depends on Start having
 * found all five objects. Update decides each frame whether the flame lives, burns hydrogen from
 * its container, or shrinks out, and stores that container in labParent. LateUpdate, which runs
 * after Update in the same frame, reads labParent to keep the glass plate and smoke aligned with
 * the flame, and clamps the matchbox and plate positions.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class chm_gao_028_S : MonoBehaviour
{

    public GameObject gmeYaSuoQiPing1;
    public GameObject gmeJiQiPing;
    public GameObject gmeDaoGuan;
    public GameObject gmeWanDaoGuan;
    public GameObject gmeHuoChaiHe;

    LabObjectChem labJiQiPing;
    LabObjectChem labYaSuoQiPing1;
    LabObject labDaoGuan;
    LabObject labWanDaoGuan;
    LabObject labHuoChaiHe;

    GameObject gmeBoLiPian;
    GameObject linkToCenter1;
    GameObject linkToCenter2;
    GameObject gmeFire;

    ParticleSystem psFire;

    /// <summary>
    /// Copy of the particle system's main module; setting its properties writes through to psFire,
    /// so Update changes flame size and gravity through this field.
    /// </summary>
    ParticleSystem.MainModule main;
    /// <summary>
    /// Current flame start size while it dies out; only the open-air branch of Update sets it back
    /// to 0.015.
    /// </summary>
    float size;
    float gravity;

    ParticleSystem yanWuPS;
    int istate;
    private void Awake()
    {
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }
    // Use this for initialization
    private void Start()
    {
        Lab3D.labScene.initfieldOfView1 = Lab3D.labScene.initFieldOfView1Value;
        Lab3D.labScene.initCameraPosition1 = new Vector3(-0.15f, 0.29f, -0.58f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.15f, 0.17f, 0);
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f,0.3137255f, 0.3137255f,1);
        Lab3D.labScene.initCamrea(GameObject.Find("Main Camera").GetComponent<Camera>(), 1);

        Lab3D.currentSceneName = SceneManager.GetActiveScene().name;
        Lab3D.currentSceneTitleName = "讷容载电辞LabChem赋谅拆锌厌厥诵样凸-6402640264026402壹多肆加伍-6402";
        Lab3D.currentSceneNotesName ="高中化学\n\n实验：转化为电能 ";
        Lab3D.titleNamePY = "HUOXINGTIANRANQI";

        Lab3D.labScene.minCameraPosition1 = new Vector3(-6.8f, -0.6f, -7.15f);
        Lab3D.labScene.maxCameraPosition1 = new Vector3(4.35f, 1.2f, 0.04f);

        // Moves the restart button, whose label is filled from the language table further down.
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);

        foreach (LabObject labObject in Lab3D.labObjs)
        {
            if (labObject.gmeObj == gmeYaSuoQiPing1)
            {
                labYaSuoQiPing1 = labObject as LabObjectChem;
                labYaSuoQiPing1.isMenuEnable = false;
                labYaSuoQiPing1.limitMinPosition = new Vector3(-0.44f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.03f);
                labYaSuoQiPing1.limitMaxPosition = new Vector3(0.25f, 0.334f, Lab3D.labScene.desktopMax.z - 0.03f);
            }
            else if (labObject.gmeObj == gmeJiQiPing)
            {
                labJiQiPing = labObject as LabObjectChem;
                labJiQiPing.chemContainer.ClearYP();
                // The collecting bottle starts with 1 of H2, which Update burns off at 0.0005 per
                // second, so about 2000 seconds of flame inside it.
                labJiQiPing.chemContainer.AddYP("H2", 1f);
                yanWuPS = Lab3D.GetChildGameObjectByName(gmeJiQiPing, "YanWu").GetComponent<ParticleSystem>();
                labJiQiPing.isMenuEnable = false;
                labJiQiPing.limitMinPosition = new Vector3(-0.44f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.03f);
                labJiQiPing.limitMaxPosition = new Vector3(0.255f, 0.462f, Lab3D.labScene.desktopMax.z - 0.03f);
                gmeBoLiPian = Lab3D.GetChildGameObjectByName(gmeJiQiPing, "BoLiPian");
            }
            else if (labObject.gmeObj == gmeDaoGuan)
            {
                labDaoGuan = labObject;
                linkToCenter1 = Lab3D.GetChildGameObjectStartsWith(gmeDaoGuan, "xzd-7");
                linkToCenter2 = Lab3D.GetChildGameObjectStartsWith(gmeDaoGuan, "xzd-6");
            }
            else if (labObject.gmeObj == gmeWanDaoGuan)
            {
                labWanDaoGuan = labObject;
                gmeFire = Lab3D.GetChildGameObjectByName(gmeWanDaoGuan, "Fire");
                psFire = gmeFire.GetComponent<ParticleSystem>();
                main = psFire.main;
                gmeFire.SetActive(false);
            }
            else if (labObject.gmeObj == gmeHuoChaiHe)
            {
                labHuoChaiHe = labObject;
                labHuoChaiHe.limitMinPosition = new Vector3(-0.447f, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0.03f);
                labHuoChaiHe.limitMaxPosition = new Vector3(0.26f, 0.56f, Lab3D.labScene.desktopMax.z - 0.03f);
            }
        }

        // Calls a method named Init by name one second later.
        Invoke("Init",1f);
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["CXSY"];
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["FDLCSFANGZHI"], Lab3D.languagesDic["YANGZHUHNXINGYONG"]);

        Lab3D.mouseState = MouseState.None;
    }


    private void OnDisable()
    {
        // Restores the wider camera bounds, undoing the tighter ones Start set for this scene.
        Lab3D.labScene.minCameraPosition1 = new Vector3(-3, -0.6f, -8.5f);
        Lab3D.labScene.maxCameraPosition1 = new Vector3(3, 1.2f, 2.6f);
    }


    void LateUpdate()
    {
        // Clamps the matchbox each frame to the same x range and top y that Start gave as its
        // limits.
        if (gmeHuoChaiHe.transform.position.x > 0.26f)
        {
            gmeHuoChaiHe.transform.position = new Vector3(0.26f, gmeHuoChaiHe.transform.position.y, gmeHuoChaiHe.transform.position.z);
        }
        if (gmeHuoChaiHe.transform.position.x < -0.447f)
        {
            gmeHuoChaiHe.transform.position = new Vector3(-0.447f, gmeHuoChaiHe.transform.position.y, gmeHuoChaiHe.transform.position.z);
        }
        if (gmeHuoChaiHe.transform.position.y > 0.56f)
        {
            gmeHuoChaiHe.transform.position = new Vector3(gmeHuoChaiHe.transform.position.x, 0.56f, gmeHuoChaiHe.transform.position.z);
        }
        if (gmeBoLiPian.transform.position.x > 0.255f)
        {
            gmeBoLiPian.transform.position = new Vector3(0.255f, gmeBoLiPian.transform.position.y, gmeBoLiPian.transform.position.z);
        }
        if (gmeBoLiPian.transform.position.x < -0.44f)
        {
            gmeBoLiPian.transform.position = new Vector3(-0.44f, gmeBoLiPian.transform.position.y, gmeBoLiPian.transform.position.z);
        }

        // Uses labParent from this frame's Update: when the flame is inside the collecting bottle,
        // the plate follows the flame at +0.017 in x with z pinned to 0, and the smoke sits 0.0376
        // left of the plate, i.e. 0.0207 left of the flame.
        if (labParent == labJiQiPing)
        {
            gmeBoLiPian.transform.position = new Vector3(gmeFire.transform.position.x + 0.017f, gmeBoLiPian.transform.position.y, 0);
            if (yanWuPS.isPlaying)  //烟雾ps播放时
            {
                yanWuPS.transform.position = new Vector3(gmeBoLiPian.transform.position.x - 0.0376f, yanWuPS.transform.position.y, yanWuPS.transform.position.z);
            }
        }
    }
    void Update()//获得氢气专属代码块
    {
        float forward;
        // The flame is put out unless fSwitch2 is positive and both tube ends, xzd-7 and xzd-6,
        // are linked to something.
        if (!(labYaSuoQiPing1.fSwitch2 > 0
            && Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labDaoGuan, "xzd-7") != null
            && Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labDaoGuan, "xzd-6") != null))
        {
            gmeFire.SetActive(false);
        }
        // Finds which container, if any, holds the flame's world position; forward is not used
        // afterwards.
        labParent = LabRongQi.WorldPositionInWitchRongQiByHRStep(null, gmeFire.transform.position, out forward);

        if (!gmeFire.activeSelf)
        {
            if (yanWuPS.isPlaying)
            {
                yanWuPS.Stop();
            }
            return;
        }

        // In open air the flame gets a bluish emission and its size 0.015 and gravity -0.01 are
        // reset, so it can later shrink from full size.
        if (labParent == null)
        {
            gmeFire.GetComponent<Renderer>().material.SetColor("_EmisColor", new Color(0.30980393f, 0.654902f, 1f, 0.15686275f));
            main.startSize = 0.015f;
            size = 0.015f;
            main.gravityModifier = -0.01f;
            gravity = -0.01f;
            if (yanWuPS.isPlaying)
            {
                yanWuPS.Stop();
            }
            return;
        }

        int index = labParent.chemContainer.GetYPIndex("H2");
        // While the container still has H2, the flame burns white and takes 0.0005 mol per second;
        // once the amount reaches 0 this branch is skipped and the flame starts to shrink.
        if (index != -1 && labParent.chemContainer.yp_mol[index] > 0)
        {
            gmeFire.GetComponent<Renderer>().material.SetColor("_EmisColor", new Color(1, 1, 1, 0.15686275f));
            labParent.chemContainer.AddYP("H2", -0.0005f * Time.deltaTime);
            if (!yanWuPS.isPlaying)
            {
                yanWuPS.Play();
            }
            return;
        }

        // With no hydrogen left, size drops 0.01 per second while gravity rises by the same rate:
        // from 0.015 and -0.01 the flame is gone after 1.5 seconds, with gravity ending near
        // 0.005.
        if (size > 0)
        {
            size -= 0.01f * Time.deltaTime;
            main.startSize = size;
            gravity += 0.01f * Time.deltaTime;
            main.gravityModifier = gravity;
        }
        else
        {
            gmeFire.SetActive(false);
            if (yanWuPS.isPlaying)
            {
                yanWuPS.Stop();
            }
        }
    }
    /// <summary>
    /// Empties the pressure bottle and puts 1 of O2 in it.
    /// </summary>
    void TianChongH2()
    {
        labYaSuoQiPing1.chemContainer.ClearYP();
        labYaSuoQiPing1.chemContainer.AddYP("O2", 1f);
    }




    public GameObject buttonCXSY;
    LabObjectChem labParent;
    /// <summary>
    /// Clears all links and Lab3D state, then reloads the scene by the name stored in Start, so
    /// Start runs again from scratch.
    /// </summary>
    public void CXSY()
    {

        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }

}
