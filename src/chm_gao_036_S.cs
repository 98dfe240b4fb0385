/*
 * Sets up and runs one chemistry lab scene. Start fills the global Lab3D scene fields and the
 * camera, then walks Lab3D.labObjs to bind the public GameObjects to their LabObject wrappers and
 * load chemicals and reaction settings into their containers. Each frame, Update swaps the
 * gmeShiGuan model for its broken one under set conditions, drains H2O from it, pulls the other
 * tubes' wendu toward 20 and handles clicks. LateUpdate then tints the gmeShiGuan liquid from its
 * H2O mass. The lab fields are assigned only in Start, so both per-frame methods rely on Start
 * having matched every object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class chm_gao_036_S : MonoBehaviour
{
    public GameObject gmeShiGuan;
    public GameObject gmeShiGuan2;
    public GameObject gmeShiGuan3;
    public GameObject gmeTongSi;
    public GameObject gmeTieJiaTai;
    /// <summary>
    /// Found in Start by comparing each LabObject's gmeObj with the public GameObjects above; a
    /// field stays null if no object matches.
    /// </summary>
    LabObjectChem labShiGuan;
    LabObjectChem labShiGuan2;
    LabObjectChem labShiGuan3;
    LabObjectChem labTongSi;
    LabObject labTieJiaTai;
    Material liqMaterial;
    Color startColor;
    float timer = 0;
    /// <summary>
    /// Results of GetYPIndex, refreshed every frame; -1 means the substance is absent from the
    /// container.
    /// </summary>
    int indexPinHong_1 , indexPinHong_2;
    GameObject gmeBody, gmeBreak;
    public GameObject gmeShiGuanSaiAndDaoGuan;
    /// <summary>
    /// Makes the step message appear only once per scene load.
    /// </summary>
    bool isFirstClick = false;
    public GameObject buttonCXSY;
    string strHint, strStep2, strBuZhou2;
    void Awake()
    {
        // Loads the language table in Awake, because Start reads Lab3D.languagesDic.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }
    void Start()
    {
        Lab3D.currentSceneTitleName = "电解食盐水";
        Lab3D.currentSceneName = "chm_gao_036_dianJieShiYanShuiShiYan";
        Lab3D.titleNamePY = "dìan jiě shí yán shuǐ shí yàn";
        Lab3D.currentSceneNotesName = "chm_gao_036_note_dianJieShiYanShuiShiYan";

        Lab3D.labScene.initCameraPosition1 = new Vector3(-0.05f, 0.29f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.05f, 0.2f, 0);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);
        Lab3D.labScene.initCamrea(GameObject.Find("Camera_0").GetComponent<Camera>(), 1);

        foreach (LabObject item in Lab3D.labObjs)
        {
            if (item.gmeObj == gmeShiGuan)
            {
                labShiGuan = (LabObjectChem)item;

                // Entries 0 and 1 stay as they are; every other menu entry of the tube is hidden.
                for (int i = 0; i < item.labMenu.iCount; i++)
                {
                    if (i == 0 || i == 1)
                        continue;
                    item.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }

                labShiGuan.chemContainer.AddYP("H2O", 2f);
                labShiGuan.chemContainer.AddYP_By_ml("CuSO4", 10);
                // With automatic reaction off, the formula added to fcs is kept on the container
                // for later use.
                labShiGuan.chemContainer.isAutoFanYing = false;
                labShiGuan.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("SO3")]);

                liqMaterial = Lab3D.GetChildGameObjectByName(gmeShiGuan, "YeTi").GetComponent<MeshRenderer>().material;
                labShiGuan.gmeObj.GetComponentInChildren<CanBeFired_S>().ColdSpeed = 10f;
                // gmeBody and gmeBreak are toggled in Update to show the tube broken.
                gmeBody = Lab3D.GetChildGameObjectByName(gmeShiGuan, "Cylinder_003");
                gmeBreak = Lab3D.GetChildGameObjectByName(gmeShiGuan, "ball");
            }
            else if (item.gmeObj == gmeTongSi)
            {
                labTongSi = (LabObjectChem)item;
                labTongSi.chemContainer.isAutoFanYing = false;
                labTongSi.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("V2O5")]);
                labTongSi.chemContainer.fanYingSpeed = 0.8f;

            }
            else if (item.gmeObj == gmeShiGuan2)
            {
                labShiGuan2 = (LabObjectChem)item;
                labShiGuan2.chemContainer.AddYP("C0H10Fe2", 0.2f);
                labShiGuan2.chemContainer.AddYP_By_ml("CuSO4", 10);
                labShiGuan2.isMenuEnable = false;

            }
            else if (item.gmeObj == gmeShiGuan3)
            {
                labShiGuan3 = (LabObjectChem)item;
                labShiGuan3.chemContainer.AddYP_By_ml("CuSO4", 10);
                labShiGuan3.isMenuEnable = false;

            }
            else if (item.gmeObj == gmeTieJiaTai)
            {
                labTieJiaTai = item;
                // Resets the stand's third intDates value to 0 when the scene starts.
                labTieJiaTai.intDates[2] = 0;
            }
        }

        // Update only handles clicks while mouseState is None.
        Lab3D.mouseState = MouseState.None;
       var strTemp1= Lab3D.languagesDic["场景中没有配置防火衣，防止实验人员因接触了由本实验产生的危险化学品而导致不良后果。"];
       var strTemp2= Lab3D.languagesDic["危险提示"];
        _MessageTiShi_S._instance.ShowMessage(strTemp1, strTemp2);

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["重新校正"];

        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0f);
        strStep2= Lab3D.languagesDic["1、拿起电流计。"];
        strBuZhou2=Lab3D.languagesDic["步骤"];

        strHint= Lab3D.languagesDic["缺少测电压装置。"];
    }

    void LateUpdate()
    {
        // Skips all colouring when the container has no H2O entry.
        if (labShiGuan.chemContainer.GetYPIndex("H2O") != -1)
        {
            // For a mass between 0 and 1 the colour goes from pale translucent to dark grey. For
            // example, 0.5 gives the halfway colour. A mass of exactly 0 leaves the colour
            // unchanged.
            if (labShiGuan.chemContainer.yp_zhiliang[labShiGuan.chemContainer.GetYPIndex("H2O")] > 0 && labShiGuan.chemContainer.yp_zhiliang[labShiGuan.chemContainer.GetYPIndex("H2O")] < 1)
            {
                liqMaterial.color = Color.Lerp(new Color(0.70588238f, 0.77647066f, 0.80000001f, 0.19607843f), new Color(0.18823529f, 0.18823529f, 0.18823529f, 0.6509804f), labShiGuan.chemContainer.yp_zhiliang[labShiGuan.chemContainer.GetYPIndex("H2O")]);
            }
            else if(labShiGuan.chemContainer.yp_zhiliang[labShiGuan.chemContainer.GetYPIndex("H2O")] >= 1)
            {
                // For a mass of 1 or more, t is (mass - 1) / 2. A mass of 2 gives t = 0.5 and 3
                // gives 1; above 3, Color.Lerp clamps t at 1.
                liqMaterial.color = Color.Lerp(new Color(0.1882353f, 0.1882353f, 0.1882353f, 0.6509804f), new Color(0.78431374f, 0.78431374f, 0.78431374f, 0.5882353f), (labShiGuan.chemContainer.yp_zhiliang[labShiGuan.chemContainer.GetYPIndex("H2O")] - 1)/2);
            }

            // While pouring, the stream mesh takes the same colour as the liquid.
            if (labShiGuan.labRongQi.isTalmeRel)
            {
                if (labShiGuan.gmeLiuShui.activeSelf)
                {
                    labShiGuan.gmeLiuShui.GetComponent<MeshRenderer>().material.color = liqMaterial.color;
                }

            }
        }
    }

    void Update() {

        // The tube breaks only while gmeShiGuanSaiAndDaoGuan is on this layer. C0H10Fe2 is checked
        // first, and V2O5 only when that check fails. No code here turns gmeBody back on.
        if (gmeShiGuanSaiAndDaoGuan.layer == LayerMask.NameToLayer("梨子青区"))
        {
            indexPinHong_1 = labShiGuan.chemContainer.GetYPIndex("C0H10Fe2");
            indexPinHong_2 = labShiGuan.chemContainer.GetYPIndex("V2O5");

            if (indexPinHong_1 != -1 && labShiGuan.chemContainer.yp_mol[indexPinHong_1] > 0)
            {
                gmeBreak.SetActive(true);
                gmeBody.SetActive(false);
            }
            else if (indexPinHong_2 != -1)
            {
                if (labShiGuan.chemContainer.yp_mol[indexPinHong_2] > 0)
                {
                    gmeBreak.SetActive(true);
                    gmeBody.SetActive(false);
                }
            }

        
        }

        // Passes H2O to SendYaoPin with a null target and an amount of Time.deltaTime, which is 1
        // per second of play while liquidV is positive.
        if(labShiGuan.labRongQi.liquidV > 0)
        LabRongQi.SendYaoPin("H2O", labShiGuan.chemContainer, null, 1* Time.deltaTime);

        // Cools the tube at 20 per second only while it holds C0H10Fe2, and snaps it to 20 at or
        // below that. For example, 60 reaches 20 in about 2 seconds.
        if (labShiGuan2.chemContainer.yp_mol[labShiGuan2.chemContainer.GetYPIndex("C0H10Fe2")] != 0)
        {
            if (labShiGuan2.chemContainer.wendu > 20)
                labShiGuan2.chemContainer.wendu -= 20 * Time.deltaTime;
            else
                labShiGuan2.chemContainer.wendu = 20;

        }
        
        // gmeShiGuan3 is always pulled to 20 the same way, whatever it contains.
        if(labShiGuan3.chemContainer.wendu >20)
            labShiGuan3.chemContainer.wendu -= 20 * Time.deltaTime;
        else
            labShiGuan3.chemContainer.wendu = 20;

        // IsResUse is set on every frame the stopper is the used object. The step hint appears
        // only on the first such frame.
        if (ShowLine.UseObj == gmeShiGuanSaiAndDaoGuan)
        {
            if (!isFirstClick)
            {
                _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
                isFirstClick = true;
            }
           
            ShowLine.IsResUse = true;
        }






        if (Lab3D.mouseState == MouseState.None)
        {


            // A click over any UI element shows strHint for the given time and ends Update for
            // this frame.
            if (EventSystem.current.IsPointerOverGameObject())
            {

                if(Input.GetMouseButtonDown(0))
                WaringMessage._instance.ShowWarningMesssage(strHint, 1, 3);
                return;
            }

            RaycastHit hit;
            // Ignores hits on objects carrying HideRayCastingAreaS, and ignores clicks while the
            // hint or detail panel is open.
            if (Input.GetMouseButtonDown(0)
              && Physics.Raycast(Lab3D.labScene.scenCamera.ScreenPointToRay(Input.mousePosition), out hit)
              && hit.transform.gameObject.GetComponent<HideRayCastingAreaS>() == null
              && UIManager.Instance.panels[UINaemEnum.tishi].isOpen == false
              && UIManager.Instance.panels[UINaemEnum.xiangXiJieShao].isOpen == false)
            {
                if (hit.transform.gameObject.name == "LabObjCollider")
                {
                    // Each click raises the stopper by another 0.15, so repeated clicks add up.
                    gmeShiGuanSaiAndDaoGuan.transform.position += new Vector3(0, 0.15f, 0);
                  
                }
              
            }
              

        }
    

    }

    public void CXSY()
    {
        // Clears links and resets Lab3D before reloading, so the scene reloaded by the name set in
        // Start begins clean.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }

}
