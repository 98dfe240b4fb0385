/*
 * Runs one scene of a lab simulation in which gas is blown through tubes into jars standing in a
 * water tank, and a glass plate fogs and clears. Start binds the Inspector objects to their
 * entries in Lab3D.labObjs and seeds the containers. The public StartCQ and StartHQ methods set
 * the isChuiQi and isHaQi flags that Update reads each frame. While isChuiQi holds, Update finds
 * which tube end sits inside the tank, feeds gas into the jar there through JQPChuiQi, and hangs a
 * tip on the other tube end; JQPChuiQi clears the flag and records the jar in labJQPRT once a set
 * substance is used up. Each frame Update also labels the remaining jars once two are recorded,
 * runs JQPJianYan on the four jars, and moves the plate's alpha up or down.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using vJiGl01UUJfXfNWas3;

public class chm_chu_007_S : MonoBehaviour
{
    /// <summary>
    /// Scene objects set in the Inspector. Start matches each one by reference against
    /// LabObject.gmeObj, so one left unset leaves its lab field null.
    /// </summary>
    public GameObject gmeJiQiPingKongQi1;
    public GameObject gmeJiQiPingHuChu1;
    public GameObject gmeJiQiPingKongQi2;
    public GameObject gmeJiQiPingHuChu2;
    public GameObject gmeShaoBeiDiGuan;
    public GameObject gmeXiKouPing;
    public GameObject gmeDaoGuan1;
    public GameObject gmeDaoGuan2;
    public GameObject gmeBoLiPianHC;
    public GameObject gmeShuiCao;

    /// <summary>
    /// Lab entries found in Start. The six chem ones are cast with as, so an entry of another type
    /// becomes null.
    /// </summary>
    private LabObjectChem labJiQiPingKongQi1;
    private LabObjectChem labJiQiPingHuChu1;
    private LabObjectChem labJiQiPingKongQi2;
    private LabObjectChem labJiQiPingHuChu2;
    private LabObjectChem labShaoBeiDiGuan;
    private LabObjectChem labXiKouPing;
    private LabObject labDaoGuan2;
    private LabObject labDaoGuan1;
    private LabObject labBoLiPianHC;
    private LabObject labShuiCao;

    /// <summary>
    /// Set true by StartCQ and back to false by JQPChuiQi when the jar's tracked substance runs
    /// out; while it is false, Update hides both tips.
    /// </summary>
    private bool isChuiQi;
    /// <summary>
    /// Set by StartHQ; Update clears it when alpha reaches 0.53.
    /// </summary>
    private bool isHaQi;
    /// <summary>
    /// Shared by all four JQPJianYan calls, so the one-time addition there happens for only one
    /// recorded jar.
    /// </summary>
    private bool isFirstAdd;
    /// <summary>
    /// Gas flow per second used by JQPChuiQi. Start sets it to 10 only when the first tube is
    /// found; otherwise it stays 0 and no gas flows.
    /// </summary>
    private float tongQiTiJi;
    /// <summary>
    /// Label material for jars in labJQPKQ; biaoQianRT is used for jars in labJQPRT.
    /// </summary>
    public Material biaoQianKQ;
    public Material biaoQianRT;

    public GameObject leftTip;
    public GameObject rightTip;
    TextMesh lefttip;
    TextMesh righttip;
    /// <summary>
    /// Jars whose blowing has finished, in finishing order. A count of two gates the labelling
    /// block in Update.
    /// </summary>
    private List<LabObjectChem> labJQPRT = new List<LabObjectChem>();
    private List<LabObjectChem> labJQPKQ = new List<LabObjectChem>();

    Material tmpMat;

    Material BoLiPianMat;
    /// <summary>
    /// Seconds of top-up spent in JQPJianYan, shared by all jars. Once it reaches 1, that top-up
    /// stops for good.
    /// </summary>
    float tmpNum;
    float tmpNum1;
    /// <summary>
    /// Plate alpha. It starts from the Inspector value and Update keeps it between 0 and 0.53.
    /// </summary>
    public float alpha;
    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.2f, -0.5f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.15f, 0);//朝向初始位置
        Lab3D.labScene.initfieldOfView1 = Lab3D.labScene.initFieldOfView1Value;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);
        Lab3D.labScene.initCamrea(GameObject.Find(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2522)).GetComponent<Camera>(), 1);
        // The same name is loaded again by CXSY to restart the scene.
        Lab3D.currentSceneName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(82518);//场景名字
        Lab3D.currentSceneTitleName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(101134);//名称
        Lab3D.currentSceneNotesName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(101174);
        Lab3D.titleNamePY = DyyVDbaRvM1YfIq9il.KX0HrYNeb(101260);

        //实验器材
        foreach (LabObject labObject in Lab3D.labObjs)
        {
            if (labObject.gmeObj == gmeJiQiPingKongQi1)
            {
                labJiQiPingKongQi1 = labObject as LabObjectChem;
                labJiQiPingKongQi1.chemContainer.isDissolving = false;
            }
            if (labObject.gmeObj == gmeJiQiPingHuChu1)
            {
                labJiQiPingHuChu1 = labObject as LabObjectChem;

                labJiQiPingHuChu1.chemContainer.isDissolving = false;

            }
            if (labObject.gmeObj == gmeJiQiPingKongQi2)
            {
                labJiQiPingKongQi2 = labObject as LabObjectChem;
                labJiQiPingKongQi2.chemContainer.isDissolving = false;
            }
            if (labObject.gmeObj == gmeJiQiPingHuChu2)
            {
                labJiQiPingHuChu2 = labObject as LabObjectChem;

                labJiQiPingHuChu2.chemContainer.isDissolving = false;

            }
            if (labObject.gmeObj == gmeShaoBeiDiGuan)
            {
                labShaoBeiDiGuan = labObject as LabObjectChem;
                // Hides entries 0 to 2 of the beaker's menu.
                labShaoBeiDiGuan.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
                labShaoBeiDiGuan.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;

                labShaoBeiDiGuan.labMenu.iMenuState[2] = (int)EnumMenuState.Hide;
            }
            if (labObject.gmeObj == gmeXiKouPing)
            {
                labXiKouPing = labObject as LabObjectChem;
                // Seeds the bottle with 0.001 of one substance and 40 g of another. JQPChuiQi
                // watches the mass of that second substance in a jar to end blowing.
                labXiKouPing.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(82138), 0.001f);

                labXiKouPing.chemContainer.AddYP_By_g(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 40);
                labXiKouPing.labRongQi.speedXiShuQD = 2;
            }
            if (labObject.gmeObj == gmeDaoGuan1)
            {
                labDaoGuan1 = labObject;
                tongQiTiJi = 10;
            }
            if (labObject.gmeObj == gmeDaoGuan2)
            {
                labDaoGuan2 = labObject;
            }
            if (labObject.gmeObj == gmeBoLiPianHC)
            {
                labBoLiPianHC = labObject;
            }
            if (labObject.gmeObj == gmeShuiCao)
            {
                labShuiCao = labObject;
            }

        }
        // Resets the flags, then fetches the tips' TextMesh components and the plate child's
        // material once for Update.
        isChuiQi = false;
        isHaQi = false;
        isFirstAdd = true;
        lefttip = leftTip.GetComponent<TextMesh>();
        righttip = rightTip.GetComponent<TextMesh>();
        BoLiPianMat = Lab3D.GetChildGameObjectByName(gmeBoLiPianHC, DyyVDbaRvM1YfIq9il.KX0HrYNeb(101300)).GetComponent<MeshRenderer>().material;

    }


    void Update()
    {
        // Tube 1 is checked first; tube 2 is checked only when tube 1's end is outside the tank
        // box.
        if (isChuiQi)
        {
            Transform targetTrans1;
            Transform lnkTrans1;
            Transform targetTrans2;
            Transform lnkTrans2;
            float rongQiDis;
            // Both tube ends are resolved every frame, including the out transforms. These can be
            // null when neither end link is enabled, and the tip code below checks for null before
            // reading them.
            Vector3 posInShuiCao1 = gmeShuiCao.transform.InverseTransformPoint(DaoGuanDuanPos(labDaoGuan1, out targetTrans1, out lnkTrans1));
            Vector3 posInShuiCao2 = gmeShuiCao.transform.InverseTransformPoint(DaoGuanDuanPos(labDaoGuan2, out targetTrans2, out lnkTrans2));

            // The box is in tank-local coordinates: y from 0.005 to 0.056, x within ±0.092, z
            // within ±0.063. For example, an end at local (0.05, 0.03, 0) passes, while one at y
            // 0.06 is above it.
            if (posInShuiCao1.y > 0.005f && posInShuiCao1.y < 0.056f && posInShuiCao1.x > -0.092f && posInShuiCao1.x < 0.092f && posInShuiCao1.z > -0.063f && posInShuiCao1.z < 0.063f)
            {
                // Looks up the jar at tube 1's chosen end. Only a jar whose name starts with the
                // KX0HrYNeb(63920) prefix gets gas.
                LabObjectChem labJQP = LabRongQi.WorldPositionInWitchRongQiByHRStep(labDaoGuan1, targetTrans1.position, out rongQiDis);
                if (labJQP != null && labJQP.name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(63920)))
                {
                    JQPChuiQi(labJQP);

                    // The tip goes on the other tube's end. Which tip and offset are used depends
                    // on which child that end is, and on whether it lies at a smaller or larger
                    // world x than the linked end; equal x changes nothing.
                    if (targetTrans2 != null && targetTrans2.name == DyyVDbaRvM1YfIq9il.KX0HrYNeb(33712))
                    {
                        if (targetTrans2.position.x < lnkTrans2.position.x)
                        {
                            // Parenting to the end makes the tip follow it, and showing one tip
                            // hides the other.
                            rightTip.transform.SetParent(targetTrans2);
                            rightTip.transform.localPosition = new Vector3(1f, 7.43f, 0.13f);
                            rightTip.transform.localRotation = Quaternion.Euler(0, 0, -90f);
                            rightTip.SetActive(true);
                            if (leftTip.activeInHierarchy) leftTip.SetActive(false);
                        }
                        else if (targetTrans2.position.x > lnkTrans2.position.x)
                        {
                            leftTip.transform.SetParent(targetTrans2);
                            leftTip.transform.localPosition = new Vector3(-1.13f, 1.83f, 0.13f);
                            leftTip.transform.localRotation = Quaternion.Euler(0, 0, 90f);
                            leftTip.SetActive(true);
                            if (rightTip.activeInHierarchy) rightTip.SetActive(false);
                        }
                    }
                    else if (targetTrans2 != null && targetTrans2.name == DyyVDbaRvM1YfIq9il.KX0HrYNeb(33742))
                    {
                        if (targetTrans2.position.x < lnkTrans2.position.x)
                        {
                            rightTip.transform.SetParent(targetTrans2);
                            rightTip.transform.localPosition = new Vector3(-1.05f, -7.6f, 0.13f);
                            rightTip.transform.localRotation = Quaternion.Euler(0, 0, 90f);
                            rightTip.SetActive(true);
                            if (leftTip.activeInHierarchy) leftTip.SetActive(false);
                        }
                        else if (targetTrans2.position.x > lnkTrans2.position.x)
                        {
                            leftTip.transform.SetParent(targetTrans2);
                            leftTip.transform.localPosition = new Vector3(1f, -1.88f, 0.13f);
                            leftTip.transform.localRotation = Quaternion.Euler(0, 0, -90f);
                            leftTip.SetActive(true);
                            if (rightTip.activeInHierarchy) rightTip.SetActive(false);
                        }
                    }
                }
            }
            else if (posInShuiCao2.y > 0.005f && posInShuiCao2.y < 0.056f && posInShuiCao2.x > -0.092f && posInShuiCao2.x < 0.092f && posInShuiCao2.z > -0.063f && posInShuiCao2.z < 0.063f)
            {
                LabObjectChem labJQP = LabRongQi.WorldPositionInWitchRongQiByHRStep(labDaoGuan2, targetTrans2.position, out rongQiDis);
                if (labJQP != null && labJQP.name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(63920)))
                {
                    JQPChuiQi(labJQP);

                    if (targetTrans1 != null && targetTrans1.name == DyyVDbaRvM1YfIq9il.KX0HrYNeb(33712))
                    {
                        if (targetTrans1.position.x < lnkTrans1.position.x)
                        {
                            rightTip.transform.SetParent(targetTrans1);
                            rightTip.transform.localPosition = new Vector3(1f, 7.43f, 0.13f);
                            rightTip.transform.localRotation = Quaternion.Euler(0, 0, -90f);
                            rightTip.SetActive(true);
                            if (leftTip.activeInHierarchy) leftTip.SetActive(false);
                        }
                        else if (targetTrans1.position.x > lnkTrans1.position.x)
                        {
                            leftTip.transform.SetParent(targetTrans1);
                            leftTip.transform.localPosition = new Vector3(-1.13f, 1.83f, 0.13f);
                            leftTip.transform.localRotation = Quaternion.Euler(0, 0, 90f);
                            leftTip.SetActive(true);
                            if (rightTip.activeInHierarchy) rightTip.SetActive(false);
                        }
                    }
                    else if (targetTrans1 != null && targetTrans1.name == DyyVDbaRvM1YfIq9il.KX0HrYNeb(33742))
                    {
                        if (targetTrans1.position.x < lnkTrans1.position.x)
                        {
                            rightTip.transform.SetParent(targetTrans1);
                            rightTip.transform.localPosition = new Vector3(-1.05f, -7.6f, 0.13f);
                            rightTip.transform.localRotation = Quaternion.Euler(0, 0, 90f);
                            rightTip.SetActive(true);
                            if (leftTip.activeInHierarchy) leftTip.SetActive(false);
                        }
                        else if (targetTrans1.position.x > lnkTrans1.position.x)
                        {
                            leftTip.transform.SetParent(targetTrans1);
                            leftTip.transform.localPosition = new Vector3(1f, -1.88f, 0.13f);
                            leftTip.transform.localRotation = Quaternion.Euler(0, 0, -90f);
                            leftTip.SetActive(true);
                            if (rightTip.activeInHierarchy) rightTip.SetActive(false);
                        }
                    }
                }
            }
        }
        else
        {
            leftTip.SetActive(false);
            rightTip.SetActive(false);
        }

        // Runs on frames where two jars are recorded and fewer than two are labelled. Each
        // prefixed jar not in labJQPRT has its label child shown with biaoQianKQ and is added to
        // labJQPKQ. With exactly two such jars, one pass brings the count to two and the block
        // stops running.
        if (labJQPRT.Count == 2 && labJQPKQ.Count < 2)
        {
            foreach (LabObject labObject in Lab3D.labObjs)
            {
                if (labObject.name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(63920)) == false) continue;
                LabObjectChem labJQP = labObject as LabObjectChem;
                if (labJQPRT.Contains(labJQP)) continue;
                Lab3D.GetChildGameObjectByName(labJQP.gmeObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(74348)).SetActive(true);
                Lab3D.GetChildGameObjectByName(labJQP.gmeObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(74348)).GetComponent<MeshRenderer>().material = biaoQianKQ;
                labJQPKQ.Add(labJQP);
            }
        }

        // All four jars are checked every frame, whatever the blowing state.
        JQPJianYan(labJiQiPingHuChu1);
        JQPJianYan(labJiQiPingHuChu2);
        JQPJianYan(labJiQiPingKongQi1);
        JQPJianYan(labJiQiPingKongQi2);

        // Fading: alpha falls by 0.053 per second, so from 0.53 the plate clears in 10 s. Alpha is
        // clamped at 0 only after the colour is set.
        if (!isHaQi)
        {
            alpha -= 0.053f * Time.deltaTime;
            BoLiPianMat.color = new Color(BoLiPianMat.color.r, BoLiPianMat.color.g, BoLiPianMat.color.b, alpha);
            if (alpha <= 0) alpha = 0;
        }
        else
        {
            // Fogging: alpha rises by about 0.1767 per second, so it goes from 0 to 0.53 in 3 s.
            // It then clamps, ends fogging and hides the child that StartHQ showed, so fading
            // starts on the next frame.
            alpha += 0.17666666f * Time.deltaTime;
            BoLiPianMat.color = new Color(BoLiPianMat.color.r, BoLiPianMat.color.g, BoLiPianMat.color.b, alpha);
            if (alpha >= 0.53f)
            {
                alpha = 0.53f;
                isHaQi = false;
                Lab3D.GetChildGameObjectByName(gmeBoLiPianHC, DyyVDbaRvM1YfIq9il.KX0HrYNeb(101318)).SetActive(false);
            }
        }

    }
    /// <summary>
    /// Adds one frame of gas. The first two floatDates of both tubes grow by tongQiTiJi ×
    /// deltaTime, for example 10 × 0.02 s = 0.2 per frame. The jar itself receives gas only while
    /// its labRongQi.isDaoZhi is true.
    /// </summary>
    private void JQPChuiQi(LabObjectChem labJQP)
    {
        List<float> floatDates;

        if (!isChuiQi) return;

        floatDates = labDaoGuan1.floatDates;
        floatDates[0] = floatDates[0] + tongQiTiJi * Time.deltaTime;
        floatDates[1] = floatDates[1] + tongQiTiJi * Time.deltaTime;

        floatDates = labDaoGuan2.floatDates;
        floatDates[0] = floatDates[0] + tongQiTiJi * Time.deltaTime;
        floatDates[1] = floatDates[1] + tongQiTiJi * Time.deltaTime;

        if (!labJQP.labRongQi.isDaoZhi) return;

        // Four substances split the flow in fractions 0.75, 0.16, 0.0094 and 0.0806, which sum to
        // 1. At 10 ml/s the jar gets 7.5, 1.6, 0.094 and 0.806 ml per second.
        labJQP.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(64878), tongQiTiJi * 0.75f * Time.deltaTime);
        labJQP.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(38238), tongQiTiJi * 0.16f * Time.deltaTime);
        labJQP.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(57098), tongQiTiJi * 0.0094f * Time.deltaTime);
        labJQP.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(74034), tongQiTiJi * 0.0806f * Time.deltaTime);

        // Blowing ends when the jar's mass of the substance seeded into the bottle in Start is
        // zero or below. The jar then shows its label with biaoQianRT and is recorded.
        if (labJQP.chemContainer.yp_zhiliang[labJQP.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698))] <= 0)
        {
            isChuiQi = false;
            Lab3D.GetChildGameObjectByName(labJQP.gmeObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(74348)).SetActive(true);
            Lab3D.GetChildGameObjectByName(labJQP.gmeObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(74348)).GetComponent<MeshRenderer>().material = biaoQianRT;
            labJQPRT.Add(labJQP);
        }

    }

    /// <summary>
    /// Per-jar check, run for all four jars every frame from Update.
    /// </summary>
    private void JQPJianYan(LabObjectChem labJQP)
    {
        // A recorded jar only ever gets the single small addition, and only if it already holds
        // that substance; it then skips the top-up below.
        if (labJQPRT.Contains(labJQP))
        {
            if (labJQP.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(82138)) != -1 && isFirstAdd)
            {
                labJQP.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(82138), 0.0005f);
                isFirstAdd = false;
            }
            return;
        }
        // Other jars are topped up only until the shared tmpNum reaches 1, and only if the
        // KX0HrYNeb(101338) entry is present in their container.
        if (tmpNum >= 1) return;
        if (labJQP.chemContainer.GetFCSIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(101338)) == -1) return;
        // Compares that component's mole fraction among all gas with 0.21. Below it, the component
        // is raised by 0.1 per second; for example, a fraction of 0.15 keeps rising until it
        // reaches 0.21 or tmpNum reaches 1.
        if (labJQP.chemContainer.yp_mol[labJQP.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(38238))] / labJQP.chemContainer.all_qiti_mol < 0.21f)
        {
            labJQP.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(38238), 0.1f * Time.deltaTime);
        }
        // Only calls that pass both checks advance tmpNum, and several jars can do so in the same
        // frame.
        tmpNum += Time.deltaTime;

    }

    /// <summary>
    /// Picks the tube's end from its link slots. If link-by slot 0 and link-to slot 1 are enabled,
    /// the target is child KX0HrYNeb(33712), the linked end is child 33742, and the link-by 0
    /// position is returned. The second pattern swaps the children and uses link-by 1. If neither
    /// pattern holds, both outs are null and Vector3.zero is returned. Update compares the target's
    /// name with these same two names to pick tip offsets.
    /// </summary>
    private Vector3 DaoGuanDuanPos(LabObject labShiGuan, out Transform targetTrans, out Transform lnkTrans)
    {
        if (labShiGuan.linkByPropertys[0].isEnable && labShiGuan.linkToPropertys[1].isEnable)
        {
            targetTrans = Lab3D.GetChildGameObjectByName(labShiGuan.gmeObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(33712)).transform;
            lnkTrans = Lab3D.GetChildGameObjectByName(labShiGuan.gmeObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(33742)).transform;
            return labShiGuan.linkByPropertys[0].position;
        }
        if (labShiGuan.linkByPropertys[1].isEnable && labShiGuan.linkToPropertys[2].isEnable)
        {
            targetTrans = Lab3D.GetChildGameObjectByName(labShiGuan.gmeObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(33742)).transform;
            lnkTrans = Lab3D.GetChildGameObjectByName(labShiGuan.gmeObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(33712)).transform;
            return labShiGuan.linkByPropertys[1].position;
        }
        targetTrans = null;
        lnkTrans = null;
        return Vector3.zero;
    }


    /// <summary>
    /// Restarts the scene: Lab3D state is reset with Init1 before the scene stored as
    /// currentSceneName in Start is loaded again.
    /// </summary>
    public void CXSY()
    {
        Lab3D.Init1();
        SceneManager.LoadScene(DyyVDbaRvM1YfIq9il.KX0HrYNeb(82518));
    }


    /// <summary>
    /// Starts blowing if any prefixed jar has its child KX0HrYNeb(39114) inside the tank region: x
    /// within ±0.09 and y from 0.0025 to 0.06, with z unchecked. Jars without that child are
    /// skipped, and this method never clears isChuiQi.
    /// </summary>
    public void StartCQ()
    {


        for (int i = 0; i < Lab3D.labObjs.Count; i++)
        {

            if (Lab3D.labObjs[i].name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(63920)) == false) continue;

            GameObject targetGme = Lab3D.GetChildGameObjectByName(Lab3D.labObjs[i].gmeObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(39114));

            if (targetGme == null) continue;

            Vector3 posInDaotongdianGme = gmeShuiCao.transform.InverseTransformPoint(targetGme.transform.position);

            if (posInDaotongdianGme.x > -0.09f && posInDaotongdianGme.x < 0.09f && posInDaotongdianGme.y < 0.06f && posInDaotongdianGme.y > 0.0025f)
            {
                isChuiQi = true;
            }

        }
    }


    /// <summary>
    /// Shows the plate's child and starts fogging. Update hides the child again once alpha reaches
    /// 0.53.
    /// </summary>
    public void StartHQ()
    {
        Lab3D.GetChildGameObjectByName(gmeBoLiPianHC, DyyVDbaRvM1YfIq9il.KX0HrYNeb(101318)).SetActive(true);
        isHaQi = true;
    }
}
