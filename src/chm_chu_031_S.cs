/*
 * Sets up a lab scene by registering its titles and camera, binding the scene objects to their lab
 * wrappers and filling the tube and the 100 beaker with their starting contents. Each frame,
 * Update pins the weight box and the stand to fixed x limits and keeps the balance's menu off.
 * LateUpdate then checks whether the tube sits inside a container whose name starts with
 * "ShaoBei". If so, it locks the tube into the 100 beaker at a fixed tilt. While the public
 * isStartSend flag is set, it also tilts the beaker and moves contents between the two containers
 * until the tube holds no liquid, then clears the flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public partial class chm_chu_031_S : MonoBehaviour
{
    public GameObject gmeShaoBei100;
    public GameObject gmeShiGuan;
    public GameObject gmeTuoPanTianPing;
    public GameObject gmeFaMaXiang;
    public GameObject gmeShiGuanZhiJia;

    /// <summary>
    /// These are resolved in Start by matching each entry's gmeObj against the inspector fields,
    /// and Update reads three of them every frame, so those objects must appear in Lab3D.labObjs.
    /// </summary>
    LabObjectChem labShaoBei100;
    LabObjectChem labShiGuan;
    LabObject labTuoPanTianPing;
    LabObject labFaMaXiang;
    LabObject labShiGuanZhiJia;
    /// <summary>
    /// This is filled as the out value of the container lookup in LateUpdate.
    /// </summary>
    float waterDis;
    /// <summary>
    /// Set from outside to start pouring, and cleared by LateUpdate once the tube's liquid volume
    /// reaches zero.
    /// </summary>
    public bool isStartSend = false;
    /// <summary>
    /// The position the 100 beaker is moved to on every frame while pouring.
    /// </summary>
    public Vector3 overPos;
    /// <summary>
    /// The child of the 100 beaker that is shown, and scaled in y, only while pouring.
    /// </summary>
    GameObject gmeLiuShui;
    // Start is called before the first frame update
    void Start()
    {
        Lab3D.currentSceneName = "chm_chu_031";
        Lab3D.currentSceneTitleName = "PH试纸颜色的改变";
        Lab3D.currentSceneNotesName = "该实验通过PH试纸变色来估算出待检测溶液酸碱度的大小。";
        Lab3D.titleNamePY = "化学实验／酸碱指示剂／PH试纸颜色的改变";

        //相机参数
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f,0);
        Lab3D.labScene.backGroundColor1 = new Color(80 / 255f, 80 / 255f, 80 / 255f, 1);
        Lab3D.labScene.initCamrea(GameObject.Find("MainCamera").GetComponent<Camera>(), 1);

        foreach (LabObject lab in Lab3D.labObjs)
        {
            if (lab.gmeObj == gmeShaoBei100)
            {
                labShaoBei100 = lab as LabObjectChem;
                labShaoBei100.chemContainer.AddYP("makexiong", 0.05f);
                gmeLiuShui = Lab3D.GetChildGameObjectByName(gmeShaoBei100, "七路瓶（100ml）_water");
            }
            else if (lab.gmeObj == gmeTuoPanTianPing) labTuoPanTianPing = lab;
            else if (lab.gmeObj == gmeShiGuan)
            {
                labShiGuan = lab as LabObjectChem;
                labShiGuan.isMenuEnable = false;
                labShiGuan.chemContainer.AddYP_By_g("makexiong", 15);
                labShiGuan.chemContainer.AddYP_By_ml("phshiji", 30);
            }
            else if (lab.gmeObj == gmeFaMaXiang) labFaMaXiang = lab;
            else if (lab.gmeObj == gmeShiGuanZhiJia) labShiGuanZhiJia = lab;
        }

        // Clears any value set in the inspector, so pouring starts only when something sets the
        // flag at runtime.
        isStartSend = false;
    }

    // Update is called once per frame
    void Update()
    {
        //让砝码向右移
        labFaMaXiang.limitMinPosition = new Vector3(0.373f, 0, 0);
        labFaMaXiang.limitMaxPosition = new Vector3(0.373f, 0, 0);

        //让支架向左移
        labShiGuanZhiJia.limitMinPosition = new Vector3(-0.38f, 0, 0);
        labShiGuanZhiJia.limitMaxPosition = new Vector3(-0.38f, 0, 0);

        //禁用托盘天平
        labTuoPanTianPing.isMenuEnable = false;

    }

    private void LateUpdate()
    {
        LabObjectChem b = LabRongQi.WorldPositionInWitchRongQi(gmeShiGuan.transform.position, out waterDis);
        if (b != null && b.name.StartsWith("ShaoBei"))
        {
            gmeShiGuan.GetComponent<Collider>().enabled = false;
            // Parenting makes the local position and rotation below relative to the beaker, so the
            // tube follows the beaker when it is moved and tilted.
            gmeShiGuan.transform.SetParent(gmeShaoBei100.transform);
            gmeShiGuan.transform.localPosition = new Vector3(0.0219f, 0.01f, 0);
            gmeShiGuan.transform.localRotation = Quaternion.Euler(0, 0, 43);
            labShiGuan.isKinematic = true;
            labShiGuan.labRongQi.isForceDeg = true;
            // This reads the world z angle, which includes the parent's rotation, not just the
            // local 43 degrees.
            labShiGuan.intDates[0] = (int)gmeShiGuan.transform.eulerAngles.z;
            labShiGuan.labRongQi.forceDeg = labShiGuan.intDates[0];
            labShiGuan.labRongQi.isReDrawAll = true;

            if (isStartSend)
            {

                if (labShiGuan.chemContainer.all_yeti_tiji > 0)
                {
                    Lab3D.RemoveLinkTos(labShaoBei100, false);
                    gmeShaoBei100.transform.position = overPos;
                    labShaoBei100.isKinematic = true;
                    LabRongQi.SendYaoPin(LabRongQi.YaoPinChengFenClassName, labShiGuan.chemContainer, labShaoBei100.chemContainer, 0.1f);

                    gmeLiuShui.SetActive(true);
                    // The y scale shrinks as the liquid rises: a height of 0 gives 1.31, and a
                    // height of 0.01524579 gives 0.31.
                    gmeLiuShui.transform.localScale = new Vector3(1, 1 - labShaoBei100.labRongQi.liquidHeight / 0.01524579f + 0.31f, 1);


                    //20220112碱液倒出形成角度
                    gmeShaoBei100.transform.rotation = Quaternion.Euler(0, 0, 45 * (1 - labShiGuan.chemContainer.all_yeti_tiji / 30));

                    labShaoBei100.labRongQi.isForceDeg = true;
                    labShaoBei100.labRongQi.forceDeg = (int)gmeShaoBei100.transform.eulerAngles.z;
                    labShaoBei100.labRongQi.isReDrawAll = true;

                }
                else
                {

                    gmeLiuShui.SetActive(false);
                    // The beaker is set upright and physics is restored once the tube's volume is
                    // no longer above zero, and then pouring stops.
                    gmeShaoBei100.transform.rotation = Quaternion.Euler(0, 0, 0);
                    labShaoBei100.isKinematic = false;
                    labShaoBei100.labRongQi.isForceDeg = true;
                    labShaoBei100.labRongQi.forceDeg = (int)gmeShaoBei100.transform.eulerAngles.z;
                    labShaoBei100.labRongQi.isReDrawAll = true;
                    isStartSend = false;

                }

            }
        }
    }

    /// <summary>
    /// Calls Lab3D.Init1 and then reloads this scene by name to restart the experiment.
    /// </summary>
    public void CXSY()
    {
        Lab3D.Init1();
        SceneManager.LoadScene("chm_chu_031");
    }

    /// <summary>
    /// Turns the child whose name starts with "BiaoQian" to 270 degrees of yaw when isTalmeRel is
    /// true, and back to zero when it is false.
    /// </summary>
    void BiaoQian_Rotate(LabObjectChem Labobj, GameObject gmeobject)
    {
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
