/*
 * Each frame, this script runs a beam that shines in -x from this object and shows a 光路 line
 * inside test tubes whose liquid it crosses. A click on the switch child toggles isLineKai. While
 * the beam is on, it draws the main line, lights PointLight2 and sets a hint. It also raycasts
 * left, adds or removes 光路 clones under hit tubes based on their contents, and sizes each clone to
 * the tube's width at beam height. GuangLuList and labGuangLu are parallel lists: index i pairs a
 * clone with its tube. Start must run before Update, because Update depends on the objects it
 * looks up.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class chm_gao_JiGuangBi : MonoBehaviour
{

    /// <summary>
    /// Found among the first child's descendants; Update rewrites both of its points every frame.
    /// </summary>
    LineRenderer line;
    /// <summary>
    /// Its layer doubles as the click flag and its local x as the on/off state.
    /// </summary>
    Transform gmeKaiGuan;

    chm_gao_007_S script;
    GameObject pointLight;
    GameObject gmeGuangLu;
    //信息板
    public _MessageBuZhou_S buZhou;
    /// <summary>
    /// Overwritten every frame with hint1 or hint2, so text set elsewhere does not last.
    /// </summary>
    public TextMesh tiShi;
    //tiShi指导
    string step2;
    string step3;
    string content3;
    string hint1;
    string hint2;

    bool isLineKai;
    /// <summary>
    /// Every add or remove touches both lists together, keeping index i of one matched to index i
    /// of the other.
    /// </summary>
    List<GameObject> GuangLuList = new List<GameObject>();
    List<LabObjectChem> labGuangLu = new List<LabObjectChem>();
    // Use this for initialization
    void Start()
    {


        step2 = Lab3D.languagesDic["jgb007"];
        step3 = Lab3D.languagesDic["jgb006"];
        content3 = Lab3D.languagesDic["jgb005"];
        hint1 = Lab3D.languagesDic["jgb003"];
        hint2 = Lab3D.languagesDic["jgb004"];

        // transform.Find searches direct children only, so PointLight2 must sit right under this
        // object.
        pointLight = transform.Find("PointLight2").gameObject;

        script = GameObject.Find("测试控制").GetComponent<chm_gao_007_S>();
        gmeKaiGuan = transform.GetChild(0).Find("开关");
        line = transform.GetChild(0).GetComponentInChildren<LineRenderer>();
        // A scene template that is cloned once per qualifying tube, so the original itself is
        // never parented to a tube.
        gmeGuangLu = GameObject.Find("光路");

    }

    // Update is called once per frame
    void Update()
    {
        // Once any clone exists while the board shows step2, the board moves on to step3; the
        // check repeats every frame.
        if (GuangLuList.Count > 0 && _MessageTiShi_S._instance.buZhou.text == step2)
        {
            _MessageTiShi_S._instance.ShowMessage(step3, content3);
        }

        // Applying the state every frame means the click handler below only has to flip the flag.
        if (isLineKai)
        {
            line.SetPosition(0, transform.position);
            line.SetPosition(1, transform.position + new Vector3(-3, 0, 0));
            pointLight.SetActive(true);
            tiShi.text = hint1;
        }
        else
        {
            line.SetPosition(0, transform.position);
            line.SetPosition(1, transform.position);
            pointLight.SetActive(false);
            tiShi.text = hint2;
        }

        // A click is read as the switch being on layer LabBQ during a mouse-down. Resetting
        // mouseState and the layer afterwards makes one click toggle exactly once.
        if (gmeKaiGuan.gameObject.layer == LayerMask.NameToLayer("LabBQ") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (ShowLine.UseObj == gmeKaiGuan.gameObject)
            {
                ShowLine.UseObj = null;
            }

            // The x position is the state. The off position is -0.08, which is below -0.062, so a
            // click moves the switch to -0.06 and turns the beam on. From -0.06 the next click
            // moves it back to -0.08 and turns it off.
            if (gmeKaiGuan.transform.localPosition.x < -0.062f)
            {
                gmeKaiGuan.transform.localPosition = new Vector3(-0.06f, 0, -1.2f);
                isLineKai = true;
            }
            else
            {
                gmeKaiGuan.transform.localPosition = new Vector3(-0.08f, 0, -1.2f);
                isLineKai = false;
            }
            Lab3D.mouseState = MouseState.None;
            gmeKaiGuan.gameObject.layer = LayerMask.NameToLayer("Default");
        }

        if (isLineKai)
        {
            // Hits are handled one by one. A tube struck on several colliders finds its own 光路
            // child on later hits, so it does not get a second clone.
            RaycastHit[] hit = Physics.RaycastAll(new Ray(transform.position, Vector3.left), 10);
            for (int i = 0; i < hit.Length; i++)
            {
                GameObject rootGo = Lab3D.GetRootGameObjectFormChild(hit[i].transform.gameObject, 1);
                if (!rootGo.name.StartsWith("试管"))
                    continue;

                LabObjectChem lab = Lab3D.FindLabObjectByGameObject(rootGo) as LabObjectChem;
                GameObject gmeG = null;
                if (lab == null)
                    continue;

                if (lab.gmeObj.transform.Find("光路") != null)
                    gmeG = lab.gmeObj.transform.Find("光路").gameObject;

                // The liquid counts only if its top is above the beam, that is, if the tube's y
                // plus liquidHeight exceeds the emitter's y.
                if (lab.chemContainer.liquidV > 0 && lab.gmeObj.transform.position.y + lab.labRongQi.liquidHeight > transform.position.y)
                {
                    if (lab.chemContainer.GetYPIndex("ss") != -1)
                    {
                        GuangLuList.Remove(gmeG);
                        labGuangLu.Remove(lab);
                        DestroyImmediate(gmeG);
                    }
                    else if (gmeG == null)
                    {
                        // A plain clone is created when the ratio for sg is within [0.007, 0.04];
                        // for example, sg mass 0.02 in liquidV 1 gives 0.02. A tinted clone is
                        // created when jt is present instead. Both need Ag and As to be absent.
                        if (lab.chemContainer.GetYPIndex("sg") != -1
                            && GetMiDu(lab.chemContainer, "sg") >= 0.007f
                            && GetMiDu(lab.chemContainer, "sg") <= 0.04f
                            && lab.chemContainer.GetYPIndex("Ag") == -1
                            && lab.chemContainer.GetYPIndex("As") == -1)
                        {
                            GameObject gm = Instantiate(gmeGuangLu);
                            gm.name = "光路";
                            gm.transform.SetParent(lab.gmeObj.transform);
                            gm.transform.localPosition = Vector3.zero;
                            GuangLuList.Add(gm);
                            labGuangLu.Add(lab);
                        }
                        else if (lab.chemContainer.GetYPIndex("jt") != -1 && lab.chemContainer.GetYPIndex("As") == -1 && lab.chemContainer.GetYPIndex("Ag") == -1)
                        {
                            GameObject gm = Instantiate(gmeGuangLu);
                            gm.name = "光路";
                            gm.transform.SetParent(lab.gmeObj.transform);
                            gm.transform.localPosition = Vector3.zero;
                            GuangLuList.Add(gm);
                            labGuangLu.Add(lab);
                            gm.GetComponent<LineRenderer>().material.SetColor("_Color", new Color(0.5f, 0.3f, 0.3f));
                        }
                    }
                    else
                    {
                        // An existing clone is removed if sg falls out of range with no jt, or if
                        // As or Ag appears; otherwise it is kept.
                        if ((lab.chemContainer.GetYPIndex("sg") != -1
                                && (GetMiDu(lab.chemContainer, "sg") < 0.007f || GetMiDu(lab.chemContainer, "sg") > 0.04f)
                                && lab.chemContainer.GetYPIndex("jt") == -1)
                            || lab.chemContainer.GetYPIndex("As") != -1
                            || lab.chemContainer.GetYPIndex("Ag") != -1)
                        {
                            GuangLuList.Remove(gmeG);
                            labGuangLu.Remove(lab);
                            DestroyImmediate(gmeG);
                        }
                    }
                }
                else if (lab.chemContainer.liquidV <= 0 && gmeG != null)
                {
                    GuangLuList.Remove(gmeG);
                    labGuangLu.Remove(lab);
                    DestroyImmediate(gmeG);
                }
            }

            for (int i = 0; i < GuangLuList.Count; i++)
            {
                // Collapses the clone to a point when the beam is within 0.002 of the liquid top
                // or of the tube origin.
                if (labGuangLu[i].labRongQi.liquidHeight + GuangLuList[i].transform.position.y - 0.002f < transform.position.y
                    || transform.position.y < GuangLuList[i].transform.position.y + 0.002f)
                {
                    GuangLuList[i].GetComponent<LineRenderer>().SetPosition(0, new Vector3(0, transform.position.y, 0));
                    GuangLuList[i].GetComponent<LineRenderer>().SetPosition(1, new Vector3(0, transform.position.y, 0));
                }
                else if (GuangLuList[i].transform.position.x < transform.position.x)
                {
                    float x = 0;
                    // Each HRStep row holds a height offset and a half-width, and x is
                    // interpolated linearly between rows. With rows (0, 0.01) and (0.02, 0.015)
                    // and the beam 0.01 up, x = 0.01 + 0.5*0.005 - 0.001 = 0.0115. Heights outside
                    // the table leave x at 0.
                    for (int j = 0; j < labGuangLu[i].labRongQi.HRCount - 1; j++)
                    {
                        if (transform.position.y - labGuangLu[i].gmeObj.transform.position.y >= labGuangLu[i].labRongQi.HRStep[j, 0]
                            && transform.position.y - labGuangLu[i].gmeObj.transform.position.y < labGuangLu[i].labRongQi.HRStep[j + 1, 0])
                        {
                            x = labGuangLu[i].labRongQi.HRStep[j, 1] + (transform.position.y - labGuangLu[i].gmeObj.transform.position.y - labGuangLu[i].labRongQi.HRStep[j, 0]) / (labGuangLu[i].labRongQi.HRStep[j + 1, 0] - labGuangLu[i].labRongQi.HRStep[j, 0]) * (labGuangLu[i].labRongQi.HRStep[j + 1, 1] - labGuangLu[i].labRongQi.HRStep[j, 1]) - 0.001f;
                        }
                    }

                    GuangLuList[i].GetComponent<LineRenderer>().SetPosition(0, new Vector3(GuangLuList[i].transform.position.x + x, transform.position.y, 0));
                    GuangLuList[i].GetComponent<LineRenderer>().SetPosition(1, new Vector3(GuangLuList[i].transform.position.x - x, transform.position.y, 0));
                }
                else
                {
                    GuangLuList[i].GetComponent<LineRenderer>().SetPosition(0, new Vector3(0, transform.position.y, 0));
                    GuangLuList[i].GetComponent<LineRenderer>().SetPosition(1, new Vector3(0, transform.position.y, 0));
                }
            }
        }
        else
        {
            // With the beam off, the clones are kept but collapsed to the origin.
            for (int i = 0; i < GuangLuList.Count; i++)
            {
                GuangLuList[i].GetComponent<LineRenderer>().SetPosition(0, Vector3.zero);
                GuangLuList[i].GetComponent<LineRenderer>().SetPosition(1, Vector3.zero);
            }
        }
    }

    /// <summary>
    /// Returns the mass of the first entry with this symbol divided by liquidV, or 0 if the symbol
    /// is absent. Callers reach it only after checking liquidV &gt; 0.
    /// </summary>
    float GetMiDu(ChemContainer chem, string YpName)
    {
        float a = 0;
        for (int i = 0; i < chem.yp.Count; i++)
        {
            if (chem.yp[i].symbol == YpName)
            {
                a = chem.yp_zhiliang[i] / chem.liquidV;
                break;
            }

        }

        return a;
    }
}
