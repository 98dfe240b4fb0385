/*
 * Sets up and runs a chemistry lab scene. Awake loads language strings for the active scene, and
 * Start configures the camera and the Lab3D scene keys. Start then matches each entry in
 * Lab3D.labObjs against the four assigned GameObjects, keeps the matching LabObjectChem and fills
 * its container with starting substances. LateUpdate then tints the gmeShiGuan liquid by the
 * amount of one substance. Update repositions the two gmeDaoGuan objects once isStart is set, and
 * CXSY resets Lab3D and reloads the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class chm_gao_109_S : MonoBehaviour
{
    public GameObject gmeShiGuan;
    public GameObject gmeLouDou;
    public GameObject gmeJiQiPing1;
    public GameObject gmeJiQiPing2;
    private LabObjectChem labShiGuan, labLouDou, labJiQiPing1, labJiQiPing2;
    public GameObject gmeDaoGuan1, gmeDaoGuan2;

    private int state;
    private bool isStart;
    /// <summary>
    /// Accumulates from scene start whether or not isStart is set, so the 0.2 s check in Update may
    /// already pass on the first frame after isStart becomes true.
    /// </summary>
    private float timer;
    /// <summary>
    /// Cached in Start from the gmeShiGuan child; LateUpdate uses it every frame, so gmeShiGuan
    /// must appear in Lab3D.labObjs.
    /// </summary>
    private Material materialLiq;
    public GameObject buttonCXSY;

    private void Awake()
    {
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }
    IEnumerator ChangeViewPos()
    {
        yield return new WaitForSeconds(0.1F);
    }
    // Use this for initialization
    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0F, 0.29F, -0.62F);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0F, 0.25f, 0F);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
        Lab3D.labScene.initCamrea(GameObject.Find("3657").GetComponent<Camera>(), 1);
        Lab3D.environmentQiTi = "14318";
        Lab3D.currentSceneName = "72990";
        Lab3D.currentSceneTitleName = "132718";
        Lab3D.currentSceneNotesName = "132756";
        Lab3D.titleNamePY = "132842";
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);
        foreach (LabObject o in Lab3D.labObjs)
        {
            // Reset for each object; only the gmeShiGuan branch uses it as the menu index.
            int i = 0;
            if (o.gmeObj == gmeJiQiPing2)
            {
                labJiQiPing2 = o as LabObjectChem;
                labJiQiPing2.isMenuEnable = false;
                labJiQiPing2.chemContainer.AddYP_By_ml("31698", 150f);
                labJiQiPing2.chemContainer.AddYP("97284", 0.17f);
                labJiQiPing2.chemContainer.isDissolving = false;
                LabRongQi.ToStandardAPGasDX(labJiQiPing2.chemContainer);
            }
            else if (o.gmeObj == gmeShiGuan)
            {
                // Sets every menu entry from 0 to iCount-1 to Hide, leaving the object visible but
                // its menu empty.
                while (i < o.labMenu.iCount)
                {                    
                    o.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                    i += 1;
                }
                labShiGuan = o as LabObjectChem;
                labShiGuan.chemContainer.AddYP_By_ml("31698", 10f);
                labShiGuan.chemContainer.AddYP("132136", 0.01f);
                // The renderer's material is fetched once here rather than on every frame.
                materialLiq = Lab3D.GetChildGameObjectByName(gmeShiGuan, "31916").GetComponent<MeshRenderer>().material;
            }
            else if (o.gmeObj == gmeLouDou)
            {
                labLouDou = o as LabObjectChem;
                labLouDou.chemContainer.AddYP_By_ml("120646", 50f);
                labLouDou.isMenuEnable = false;
            }
            else if (o.gmeObj == gmeJiQiPing1)
            {
                labJiQiPing1 = o as LabObjectChem;
                labJiQiPing1.isMenuEnable = false;
                labJiQiPing1.chemContainer.AddYP("83188", 0.1f);
                LabRongQi.ToStandardAPGasDX(labJiQiPing1.chemContainer);
            }
        }
        Lab3D.mouseState = MouseState.None;
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["107036"];
    }
    void LateUpdate()
    {
        int i = labShiGuan.chemContainer.GetYPIndex("132114");
        // GetYPIndex gives -1 when the substance is absent, so the colour is left unchanged until
        // it appears. The Lerp factor is moles over 0.01, so 0.005 mol gives 0.5, halfway between
        // the two colours. Unity clamps the factor, so any amount of 0.01 mol or more shows the
        // second colour.
        if(i != -1)
            materialLiq.color = Color.Lerp(new Color(178F / 255F, 198F / 255F, 204F / 255F, 51F / 255F), new Color(1F, 1f, 1f, 150F / 255F), labShiGuan.chemContainer.yp_mol[i] / 0.01f);
    }
    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if (isStart)
        {
            if (timer > 0.2f)
            {
                gmeDaoGuan1.transform.position = new Vector3(0.013F, 0.1882f, 0);
                gmeDaoGuan2.transform.position = new Vector3(0.137F, 0.1882f, 0);
                isStart = false;
            }
        }
    }
    /// <summary>
    /// Clears links and reinitialises Lab3D before reloading, so the reloaded scene starts from
    /// Start's initial contents.
    /// </summary>
    public void CXSY()
    {        
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
