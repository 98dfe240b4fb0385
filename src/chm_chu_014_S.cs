/*
 * Sets up and runs one lab scene. Start configures the camera and scene labels, matches each
 * inspector GameObject to its entry in Lab3D.labObjs, adds AmmoniaGas to gmeShaoBei's container
 * and starts NextPos. Every frame, Update reads the links around gmeZhiShuiJia, gmeXiangPiSai and
 * the daoGuanShape hose to decide chemContainer.isCanBeSendYaoPin on gmeJiQiPing and to rescale
 * the hose. NextPos places the liquidLine children at heights that RongQiH interpolates from the
 * container's HVStep table. The Lab* references, the cached hose objects and JiQiPingXian are
 * shared between these methods, and CXSY resets Lab3D and reloads the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// 技Hp壶
/// </summary>
public class chm_chu_014_S : MonoBehaviour
{
    /// <summary>
    /// 技Hp壶root
    /// </summary>
    public GameObject gmeJiQiPing;

    /// <summary>
    /// 烧杯root
    /// </summary>
    public GameObject gmeShaoBei;

    /// <summary>
    /// 导管root
    /// </summary>
    public GameObject gmeDaoGuan;

    /// <summary>
    /// 止水夹root
    /// </summary>
    public GameObject gmeZhiShuiJia;

    /// <summary>
    /// 橡皮塞root
    /// </summary>
    public GameObject gmeXiangPiSai;

    /// <summary>
    /// 技Hp壶Lab
    /// </summary>
    LabObjectChem LabJiQiPing;

    /// <summary>
    /// 烧杯Lab
    /// </summary>
    LabObjectChem LabShaoBei;

    /// <summary>
    /// 导管root的Lab
    /// </summary>
    LabObject LabDaoGuan;

    /// <summary>
    /// 止水夹Lab
    /// </summary>
    LabObject LabZhiShuiJia;

    /// <summary>
    /// 橡皮塞Lab
    /// </summary>
    LabObject LabXiangPiSai;

    /// <summary>
    /// 水面
    /// </summary>
    GameObject[] JiQiPingXian = new GameObject[5];

    /// <summary>
    /// 导管shapeH
    /// </summary>
    GameObject DaoGuanShapeH;

    /// <summary>
    /// 导管的软管
    /// </summary>
    GameObject gmeDaoGuanRuan;

    int step;

    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(80.0f / 255.0f, 80.0f / 255.0f, 80.0f / 255.0f, 1);
        // The scene must contain a GameObject named "Camera" with a Camera component, or this line
        // throws.
        Lab3D.labScene.initCamrea(GameObject.Find("Camera").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = "synthesisByChemicalEquation"; //当前实验编号名称
        Lab3D.currentSceneTitleName = "氨气的性质2";
        Lab3D.currentSceneNotesName = "氨气的性质2"; //当前实验自述名称
        Lab3D.titleNamePY = "化学方程式的书写";
        // Each inspector root is matched by reference against gmeObj, so a root that is missing
        // from labObjs leaves its Lab* field null.
        foreach (var d in Lab3D.labObjs)
        {
            if (d.gmeObj == gmeZhiShuiJia)
                LabZhiShuiJia = d;
            if (d.gmeObj == gmeJiQiPing)
            {
                LabJiQiPing = d as LabObjectChem;
                LabJiQiPing.chemContainer.fanYingSpeed = 0.02f;
                LabJiQiPing.isMenuAutoControl = false;
            }
            if (d.gmeObj == gmeShaoBei)
            {
                LabShaoBei = d as LabObjectChem;
                // The 150 of AmmoniaGas goes into gmeShaoBei's container, not gmeJiQiPing's;
                // Update later checks gmeJiQiPing's container for that same key.
                LabShaoBei.chemContainer.AddYP_By_g("AmmoniaGas", 150);
            }
            if (d.gmeObj == gmeDaoGuan)
                LabDaoGuan = d;
            if (d.gmeObj == gmeXiangPiSai)
                LabXiangPiSai = d;
        }
        // These menu states are set only after the loop, because LabJiQiPing is assigned inside
        // it.
        LabJiQiPing.labMenu.iMenuState[0] = 0;
        LabJiQiPing.labMenu.iMenuState[1] = 0;
        LabJiQiPing.labMenu.iMenuState[2] = 0;
        LabJiQiPing.labMenu.iMenuState[3] = 0;
        LabJiQiPing.labMenu.iMenuState[4] = 0;
        StartCoroutine(NextPos());
    }

    //水面
    void Update()
    {
        // Retries the lookup each frame while LabZhiShuiJia is still unresolved.
        if (LabZhiShuiJia == null)
        {
            foreach (var d in Lab3D.labObjs)
            {
                if (d.gmeObj == gmeZhiShuiJia)
                    LabZhiShuiJia = d;
            }
        }

        // With more than one link on the clamp, the hose and stopper state decides
        // isCanBeSendYaoPin; with one link or none, the else branch allows it.
        if (LabZhiShuiJia.linkedTos.Count > 1)
        {
            for (int i = 0; i < LabZhiShuiJia.linkedTos.Count; i++)
            {
                LabObject nlabO = Lab3D.FindLabObjectByGuid(LabZhiShuiJia.linkedTos[i].guid);
                // If several linked objects match the prefix, the last one wins; gmeDaoGuanRuan is
                // never cleared once set.
                if (nlabO.gmeObj.name.StartsWith("daoGuanShape"))
                    gmeDaoGuanRuan = nlabO.gmeObj;
            }

            if (gmeDaoGuanRuan != null)
            {
                // On the first frame after the hose is found, the child is only looked up; the
                // scaling starts on later frames.
                if (DaoGuanShapeH == null)
                    DaoGuanShapeH = Lab3D.GetChildGameObjectStartsWith(gmeDaoGuanRuan, "daoGuanShape");
                else
                    DaoGuanShapeH.transform.localScale = new Vector3(5, 1.5f, 0.2541f);

                if (LabJiQiPing.chemContainer.isMiFeng)
                {
                    GameObject go = null;
                    // Scans what is linked onto the stopper: a liquidLine object is kept for the
                    // checks below, and a daoGuanShape link disallows sending.
                    for (int i = 0; i < LabXiangPiSai.linkedBys.Count; i++)
                    {
                        string s = Lab3D.FindLabObjectByGuid(LabXiangPiSai.linkedBys[i].linkByGuid).name;
                        if (s.StartsWith("liquidLine"))
                            go = Lab3D.FindLabObjectByGuid(LabXiangPiSai.linkedBys[i].linkByGuid).gmeObj;
                        else if (s.StartsWith("daoGuanShape"))
                            LabJiQiPing.chemContainer.isCanBeSendYaoPin = false;
                    }

                    if (go != null)
                    {
                        LabObject labGo = new LabObject();
                        foreach (var ld in Lab3D.labObjs)
                        {
                            if (ld.gmeObj == go)
                                labGo = ld;
                        }

                        // Example: a liquidLine object with 2 linkedTos and 0 linkedBys allows
                        // sending. With 3 linkedTos, the hose decides instead, and allows sending
                        // only with fewer than 2 links in each direction.
                        if (labGo.linkedTos.Count < 3 && labGo.linkedBys.Count < 1)
                            LabJiQiPing.chemContainer.isCanBeSendYaoPin = true;
                        else if (gmeDaoGuanRuan != null)
                        {
                            LabObject labRuan = new LabObject();
                            foreach (var ld in Lab3D.labObjs)
                            {
                                if (ld.gmeObj == gmeDaoGuanRuan)
                                    labRuan = ld;
                            }

                            if (labRuan.linkedBys.Count < 2 && labRuan.linkedTos.Count < 2)
                                LabJiQiPing.chemContainer.isCanBeSendYaoPin = true;
                            else
                                LabJiQiPing.chemContainer.isCanBeSendYaoPin = false;
                        }
                    }
                }
                else
                    LabJiQiPing.chemContainer.isCanBeSendYaoPin = true;

                // Runs after every branch above, so any outgoing link from the hose overrides them
                // and disallows sending.
                if (Lab3D.FindLabObjectByGameObject(gmeDaoGuanRuan).linkedTos.Count > 0)
                    LabJiQiPing.chemContainer.isCanBeSendYaoPin = false;
            }
        }
        else
        {
            LabJiQiPing.chemContainer.isCanBeSendYaoPin = true;
            if (gmeDaoGuanRuan != null)
            {
                // Without enough clamp links, the hose child returns to the taller (5, 5) scale
                // used before it was squeezed to (5, 1.5).
                if (DaoGuanShapeH != null)
                    DaoGuanShapeH.transform.localScale = new Vector3(5, 5, 0.2541f);
                else
                    DaoGuanShapeH = Lab3D.GetChildGameObjectStartsWith(gmeDaoGuanRuan, "daoGuanShape");
            }
        }

        // A sealed container ends the frame here, after the link checks, so no level-line work
        // follows.
        if (LabJiQiPing.chemContainer.isMiFeng)
            return;

        // step becomes 2 as soon as AmmoniaGas is present; n keeps that key's index for the
        // lookups below.
        int n = LabJiQiPing.chemContainer.GetYPIndex("AmmoniaGas");
        if (LabJiQiPing.chemContainer.GetYPIndex("AmmoniaGas") != -1)
            step = 2;
        if (n == -1)
            return;
        if (step != 1)
            return;

        float P = LabJiQiPing.chemContainer.yp_tiji[n];
        if (P >= 274.0f)
        {
            for (int i = 0; i < 5; i++)
            {
                JiQiPingXian[i].SetActive(false);
            }
            return;
        }

        for (int i = 0; i < 5; i++)
        {
            JiQiPingXian[i].SetActive(true);
        }

        float Pm = 274.0f - P;// 气体以外的液体的总质量
        for (int i = 0; i < 5; i++)
        {
            float nV = P + Pm * (((float)i) / 5.0f); // 10每10克时就变换水面应该到达的位置
            float mH = RongQiH(LabJiQiPing, nV);
            JiQiPingXian[i].transform.localPosition = new Vector3(JiQiPingXian[i].transform.localPosition.x, mH, JiQiPingXian[i].transform.localPosition.z);
        }

        if (LabJiQiPing.labRongQi.liquidHeight > 0)
        {
            JiQiPingXian[0].SetActive(true);
            JiQiPingXian[0].transform.localPosition = new Vector3(JiQiPingXian[0].transform.localPosition.x, LabJiQiPing.labRongQi.liquidHeight, JiQiPingXian[0].transform.localPosition.z);
            for (int j = 1; j < 9; j++)
            {
                for (int i = 0; i < 5; i++)
                {
                    if (JiQiPingXian[i].transform.localPosition.y < LabJiQiPing.labRongQi.HRStep[j, 0] && JiQiPingXian[i].transform.localPosition.y > LabJiQiPing.labRongQi.HRStep[j - 1, 0])
                    {
                        float y = -LabJiQiPing.labRongQi.HRStep[j, 1];
                        JiQiPingXian[i].transform.localPosition = new Vector3(y, JiQiPingXian[i].transform.localPosition.y, JiQiPingXian[i].transform.localPosition.z);
                    }
                }
            }
        }
        else
            JiQiPingXian[0].SetActive(false);
    }

    /// <summary>
    /// 计算导管在技Hp壶对应标尺cm
    /// </summary>
    /// <param name="labobj"></param>
    /// <param name="V"></param>
    /// <returns></returns>
    float RongQiH(LabObjectChem labobj, float V)
    {
        // Converts a volume V to a height by linear interpolation over HVStep, where column 1
        // holds volumes in rising order and column 0 holds the matching heights.
        if (labobj == null)
            return 0;
        float a = 0;
        if (labobj.labRongQi.HVStep == null)
            return a;
        // Volumes above the last row are clamped to the last height.
        if (V > labobj.labRongQi.HVStep[labobj.labRongQi.HVCount - 1, 1])
        {
            a = labobj.labRongQi.HVStep[labobj.labRongQi.HVCount - 1, 0];
            return a;
        }
        for (int i = 0; i < labobj.labRongQi.HVCount - 1; i++)
        {
            // Example: with rows (0, 0) and (2, 100), V = 50 gives 0 + (1 - 50/100) * 2 = 1. A V
            // below the first volume, or exactly equal to the last, matches no interval and
            // returns 0.
            if (V >= labobj.labRongQi.HVStep[i, 1] && V < labobj.labRongQi.HVStep[i + 1, 1])
            {
                a = labobj.labRongQi.HVStep[i, 0] + (1 - (labobj.labRongQi.HVStep[i + 1, 1] - V) / (labobj.labRongQi.HVStep[i + 1, 1] - labobj.labRongQi.HVStep[i, 1])) * (labobj.labRongQi.HVStep[i + 1, 0] - labobj.labRongQi.HVStep[i, 0]);
                break;
            }
        }
        return a;
    }

    /// <summary>
    /// 初始化水位线的位置
    /// </summary>
    IEnumerator NextPos()
    {
        // The lines are looked up only one second after Start, and any line not found leaves its
        // JiQiPingXian slot null.
        yield return new WaitForSeconds(1);
        for (int i = 0; i < 5; i++)
        {
            string name = "liquidLine" + (i + 1);
            if (Lab3D.GetChildGameObjectStartsWith(gmeJiQiPing, name) == null)//代表当前状态下没有显示水位线
                continue;
            JiQiPingXian[i] = Lab3D.GetChildGameObjectStartsWith(gmeJiQiPing, name);
            if (i <= 0)
            {
                JiQiPingXian[i].SetActive(false);
                JiQiPingXian[i].transform.localPosition = new Vector3(JiQiPingXian[i].transform.localPosition.x, 0, JiQiPingXian[i].transform.localPosition.z);
            }
            else
            {
                float V = 274 * (i / 5.0f);
                float mH = RongQiH(LabJiQiPing, V);
                JiQiPingXian[i].transform.localPosition = new Vector3(JiQiPingXian[i].transform.localPosition.x, mH, JiQiPingXian[i].transform.localPosition.z);
            }
        }
    }

    public void CXSY()
    {
        // Lab3D is reset before the scene loads, and the scene name is the same one Start stores
        // in currentSceneName.
        Lab3D.Init1();
        SceneManager.LoadScene("synthesisByChemicalEquation");
    }//本页面结束

}
