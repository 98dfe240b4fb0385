/*
 * Pours gas from gmeJiQiPing into gmeShaoBei and puts out two fires, one at a time. Start sets the
 * camera, finds the two LabObjectChem wrappers in labObjs, fills gmeJiQiPing with 0.025 of "CO2气体"
 * and looks up the child objects that Update needs. Each frame Update slides the BoLiPian child
 * open once the "光源" child is over the beaker. It then moves gas between the containers while
 * XuanZhuan may tilt gmeJiQiPing. A fire's smoke plays and the fire stops once gas reaches its
 * height or point hovers over it. SmokeA and SmokeB keep each smoke from starting twice.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using static Lab3D;

public class chm_chu_036_S : MonoBehaviour
{
    public GameObject gmeShaoBei;
    public GameObject gmeJiQiPing;
    public GameObject gmeFireA;
    public GameObject gmeFireB;
    private GameObject gmeSmokeA;
    private GameObject gmeSmokeB;
    private GameObject point;
    private GameObject GmeBoLiPian;
    private LabObjectChem LabShaoBei;
    private LabObjectChem LabJiQiPing;
    /// <summary>
    /// Starts at 0 and becomes 1 once the matching smoke has been played. Nothing here sets it back
    /// to 0, so the fire stays stopped.
    /// </summary>
    private int SmokeA = 0;
    private int SmokeB = 0;
    void Start()
    {
        labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.65f);
        labScene.initfieldOfView1 = 60;
        labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);
        foreach (var item in labObjs)
        {
            if (item.gmeObj == gmeShaoBei)  //烧杯
            {
                LabShaoBei = item as LabObjectChem;
            }
            if (item.gmeObj == gmeJiQiPing)  //集气瓶
            {
                LabJiQiPing = item as LabObjectChem;
                // The container is cleared before the gas is added, so it starts from this single
                // gas entry.
                LabJiQiPing.chemContainer.ClearYP();
                LabJiQiPing.chemContainer.AddYP("CO2气体", 0.025f);
            }
        }
        
        labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
        labScene.initCamrea(GameObject.Find("ZFX_CVR_Components/VRCameraOrigin/VRCamera-SteamVR").GetComponent<Camera>(), 1);

        //2. 标题 
        currentSceneTitleName = "G_36";
        currentSceneNotesName = "M_chu_36"; //备注
        titleNamePY = "C010_442";
        currentSceneName = "chm_chu_001_S";
        // Start must run before Update, because point, GmeBoLiPian and both smoke objects are only
        // looked up here.
        point = Lab3D.GetChildGameObjectStartsWith(gmeJiQiPing, "光源");
        GmeBoLiPian = Lab3D.GetChildGameObjectStartsWith(gmeJiQiPing, "BoLiPian");
        gmeSmokeA = Lab3D.GetChildGameObjectStartsWith(gmeFireA, "Smoke");
        gmeSmokeB = Lab3D.GetChildGameObjectStartsWith(gmeFireB, "Smoke");
    }

    // Update is called once per frame
    void Update()
    {
        // These are set again every frame, so menu entries 0 and 3 of gmeJiQiPing keep these
        // states whatever else changes them.
        LabJiQiPing.labMenu.iMenuState[0] = 0;
        LabJiQiPing.labMenu.iMenuState[3] = (int)EnumMenuState.Hide;

        bool test = false;
        // point must be at or below world height 0.2606297 and within 0.0425 of the beaker's x.
        // For example, a beaker at x = 0.1 accepts x from 0.0575 to 0.1425.
        if (point.transform.position.y <= 0.2606297f && point.transform.position.x >= gmeShaoBei.transform.position.x - 0.0425f && point.transform.position.x <= gmeShaoBei.transform.position.x + 0.0425f)
        {
            float PianYuan = GmeBoLiPian.transform.localPosition.x;
            // Slides at 0.05 units per second until local x passes 0.046, which is about 0.00083
            // per frame at 60 fps.
            if (PianYuan <= 0.046f)
            {
                PianYuan += 0.05f * Time.deltaTime;
            }
            GmeBoLiPian.transform.localPosition = new Vector3(PianYuan, GmeBoLiPian.transform.localPosition.y, GmeBoLiPian.transform.localPosition.z);
            // Past 0.0237 the container counts as unsealed. isMiFeng is never set back to true
            // here.
            if (PianYuan > 0.0237f)
            {
                LabJiQiPing.chemContainer.isMiFeng = false;
            }
            // test is true only on frames when point is over the beaker, so gas moves only while
            // it stays there.
            test = true;
        }

        if (!LabJiQiPing.chemContainer.isMiFeng && LabJiQiPing.labRongQi.isTalmeRel && test)
        {
            // If the CO2 amount has dropped to the CO2Gas floor, it is pinned at that floor and
            // nothing is moved this frame.
            bool duishiyan = true;
            for (int j = 0; j < LabJiQiPing.chemContainer.yp.Count; j++)
            {
                if (LabJiQiPing.chemContainer.yp[j].symbol == "CO2气体" && LabJiQiPing.chemContainer.yp_mol[j] <= CO2Gas(LabJiQiPing.chemContainer))
                {
                    duishiyan = false;
                    LabJiQiPing.chemContainer.yp_mol[j] = CO2Gas(LabJiQiPing.chemContainer);
                }
            }

            if (duishiyan)
            {
                bool finish = false;
                for (int j = 0; j < LabJiQiPing.chemContainer.yp.Count; j++)
                {
                    // Each frame takes 0.0001 from gmeJiQiPing but adds 0.00025 to gmeShaoBei, so
                    // the beaker gains 2.5 times what leaves the jar.
                    if (LabJiQiPing.chemContainer.yp[j].symbol == "CO2气体" && LabJiQiPing.chemContainer.yp_mol[j] > CO2Gas(LabJiQiPing.chemContainer))
                    {
                        finish = true;
                        LabJiQiPing.chemContainer.yp_mol[j] -= 0.0001f;
                        LabShaoBei.chemContainer.AddYP("CO2气体", 0.00025f);
                    }
                }

                if (finish)
                {
                    XuanZhuan();
                    // Both containers are refreshed after their amounts change.
                    LabRongQi.UpdateChemContainer(LabJiQiPing.chemContainer, 0);
                    LabRongQi.UpdateChemContainer(LabShaoBei.chemContainer, 0);

                    // While gas is flowing, holding point within 0.005 of a fire's x also smothers
                    // that fire, apart from the height check below.
                    if (point.transform.position.x > gmeFireA.transform.position.x - 0.005f && point.transform.position.x < gmeFireA.transform.position.x + 0.005f)
                    {
                        if (SmokeA == 0)
                        {
                            gmeSmokeA.GetComponent<ParticleSystem>().Play();
                        }
                        SmokeA = 1;
                    }

                    if (point.transform.position.x > gmeFireB.transform.position.x - 0.005f && point.transform.position.x < gmeFireB.transform.position.x + 0.005f)
                    {
                        if (SmokeB == 0)
                        {
                            gmeSmokeB.GetComponent<ParticleSystem>().Play();
                        }
                        SmokeB = 1;
                    }
                }
            }
        }

        // k is the CO2 share of the beaker's gas volume times the first value of HVStep's last
        // row. For example, a share of 0.5 and a value of 0.08 give 0.04.
        float k = QiTitiji(LabShaoBei.chemContainer, "CO2气体") * LabShaoBei.labRongQi.HVStep[LabShaoBei.labRongQi.HVCount - 1, 0];

        // With no liquid, a fire is reached when k is greater than the fire's height above
        // gmeShaoBei.
        if (LabShaoBei.labRongQi.liquidHeight == 0)
        {
            if (k > gmeFireA.transform.position.y - gmeShaoBei.transform.position.y)
            {
                if (SmokeA == 0)
                {
                    gmeSmokeA.GetComponent<ParticleSystem>().Play();
                }
                SmokeA = 1;
            }

            if (k > gmeFireB.transform.position.y - gmeShaoBei.transform.position.y)
            {
                if (SmokeB == 0)
                {
                    gmeSmokeB.GetComponent<ParticleSystem>().Play();
                }
                SmokeB = 1;
            }
        }
        else
        {
            // With liquid, a fire at or below the liquid surface is never reached. A fire above
            // the surface is reached when k plus liquidHeight is greater than the fire's height.
            if (gmeFireA.transform.position.y - gmeShaoBei.transform.position.y > LabShaoBei.labRongQi.liquidHeight && k + LabShaoBei.labRongQi.liquidHeight > gmeFireA.transform.position.y - gmeShaoBei.transform.position.y)
            {
                if (SmokeA == 0)
                {
                    gmeSmokeA.GetComponent<ParticleSystem>().Play();
                }
                SmokeA = 1;
            }

            if (gmeFireB.transform.position.y - gmeShaoBei.transform.position.y > LabShaoBei.labRongQi.liquidHeight && k + LabShaoBei.labRongQi.liquidHeight > gmeFireB.transform.position.y - gmeShaoBei.transform.position.y)
            {
                if (SmokeB == 0)
                {
                    gmeSmokeB.GetComponent<ParticleSystem>().Play();
                }
                SmokeB = 1;
            }
        }

        // Stop is called on every frame after the flag is set, which keeps the fire off.
        if (SmokeA == 1)
        {
            gmeFireA.GetComponent<ParticleSystem>().Stop();
        }

        if (SmokeB == 1)
        {
            gmeFireB.GetComponent<ParticleSystem>().Stop();
        }

        // When isTalmeRel is false, the jar is set upright again, which removes any tilt from
        // XuanZhuan.
        if (!LabJiQiPing.labRongQi.isTalmeRel)
        {
            gmeJiQiPing.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// Loads the scene "chm_chu_001_S" and then calls Init1.
    /// </summary>
    public void CXSY()
    {
        SceneManager.LoadScene("chm_chu_001_S");
        Init1();

    }

    /// <summary>
    /// The lower limit for CO2 in the jar. For example, fMaxV 0.25, standardV 22.4 and equal
    /// temperatures give 0.25 / 0.0224 × 0.00031 ≈ 0.00346.
    /// </summary>
    private float CO2Gas(ChemContainer chemContainer)
    {
        float Vmol = chemContainer.fMaxV / (standardV * 0.001f) * (standardT / chemContainer.wenduK) * 0.00031f;
        return Vmol;
    }

    /// <summary>
    /// Uses the last matching entry's yp_tiji and returns 0 when symbol is absent. If all_qiti_tiji
    /// is zero, the float division gives NaN or infinity instead of throwing.
    /// </summary>
    private float QiTitiji(ChemContainer ChemContainer, string symbol)
    {
        float ms = 0f;
        for (int k = 0; k < ChemContainer.yp.Count; k++)
        {
            if (ChemContainer.yp[k].symbol == symbol)
            {
                ms = ChemContainer.yp_tiji[k];
            }
        }
        return ms / ChemContainer.all_qiti_tiji;
    }

    /// <summary>
    /// Each call turns gmeJiQiPing 0.1 degrees about point around world z. It turns only if no
    /// entry has wutai "气体" and point is within 0.0425 of the beaker's x.
    /// </summary>
    private void XuanZhuan()
    {
        bool yici = true;
        for (int k = 0; k < LabJiQiPing.chemContainer.yp.Count; k++)
        {
            if (LabJiQiPing.chemContainer.yp[k].wutai == "气体")
            {
                yici = false;
            }
        }

        if (yici && point.transform.position.x >= gmeShaoBei.transform.position.x - 0.0425f && point.transform.position.x <= gmeShaoBei.transform.position.x + 0.0425f)
        {
            LabJiQiPing.gmeObj.transform.RotateAround(point.transform.position, UnityEngine.Vector3.forward, 0.1f);
        }

    }

}
