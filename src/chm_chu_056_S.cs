/*
 * Sets up three beakers and three bottles, matching them against Lab3D.labObjs by GameObject
 * reference and filling each by mass. Each frame it then simulates the temperature of the three
 * beakers. WenDu compares a beaker's current moles of NH4NO3 and NaOH with the amounts recorded
 * for that beaker on its previous call. Any change in NH4NO3 lowers wendu and any change in NaOH
 * raises it, at faster rates while labRongQi.isJiaoBan is true. Afterwards wendu drifts back
 * toward 20 and snaps to 20 when close. CXSY clears links, resets Lab3D and reloads CHM_CHU_056.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

public class chm_chu_056_S : MonoBehaviour
{
    public GameObject gmeShaoBeiA;
    public GameObject gmeShaoBeiB;
    public GameObject gmeShaoBeiC;
    public LabObjectChem LabShaoBeiA;
    public LabObjectChem LabShaoBeiB;
    public LabObjectChem LabShaoBeiC;
    public GameObject gmeGuanKouPingA;
    public GameObject gmeGuanKouPingB;
    public GameObject gmeGuanKouPingC;
    public LabObjectChem LabGuanKouPingA;
    public LabObjectChem LabGuanKouPingB;
    public LabObjectChem LabGuanKouPingC;

    /// <summary>
    /// Last seen mole amounts of NaOH and NH4NO3, used to spot dissolving between frames; they are
    /// loaded from and saved to per-beaker records for the beaker being processed.
    /// </summary>
    private float OldNaOH,OldNH4NO3;
    /// <summary>
    /// Keyed by the beaker object, so A, B and C each keep their own previous amount; a missing key
    /// is read as 0 in WenDu.
    /// </summary>
    private readonly Dictionary<LabObjectChem, float> oldNaOHByBeaker = new Dictionary<LabObjectChem, float>();
    private readonly Dictionary<LabObjectChem, float> oldNH4NO3ByBeaker = new Dictionary<LabObjectChem, float>();
    // Start is called before the first frame update
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        Lab3D.currentSceneName = "CHM_CHU_056_S";
        Lab3D.currentSceneTitleName = "（NH₄）₂SO₄溶液和NaOH溶液反应";

        Lab3D.labScene.backGroundColor1 = new Color(80 / 255f, 80 / 255f, 80 / 255f, 1);
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);

        Lab3D.currentSceneNotesName = "CHM_CHU_056_NOTES";
        Lab3D.titleNamePY = "ljh_haixi_04";
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.initCamrea(GameObject.Find("CameraRig").GetComponent<Camera>(), 1);
        foreach (LabObject LO in Lab3D.labObjs)
        {
            if (LO.gmeObj == gmeShaoBeiA)
            {
                LabShaoBeiA = LO as LabObjectChem;
                LabShaoBeiA.chemContainer.isDissolving = true;
                LabShaoBeiA.chemContainer.AddYP_By_g("(NH4)2SO4", 80);
                LabShaoBeiA.isMenuEnable = false;
            }
            else if (LO.gmeObj == gmeShaoBeiB)
            {
                LabShaoBeiB = LO as LabObjectChem;
                LabShaoBeiB.chemContainer.isDissolving = true;
                LabShaoBeiB.chemContainer.AddYP_By_g("NaOH", 80);
                LabShaoBeiB.isMenuEnable = false;
            }
            else if (LO.gmeObj == gmeShaoBeiC)
            {
                LabShaoBeiC = LO as LabObjectChem;
                LabShaoBeiC.chemContainer.isDissolving = true;
                LabShaoBeiC.chemContainer.AddYP_By_g("NaOH", 80);
                LabShaoBeiC.isMenuEnable = false;
            }
            else if (LO.gmeObj == gmeGuanKouPingA)
            {
                LabGuanKouPingA = LO as LabObjectChem;
                LabGuanKouPingA.chemContainer.AddYP_By_g("CuSO4", 50);

                LabGuanKouPingA.isMenuEnable = false;
            }
            else if (LO.gmeObj == gmeGuanKouPingB)
            {
                LabGuanKouPingB = LO as LabObjectChem;
                LabGuanKouPingB.chemContainer.AddYP_By_g("NH4NO3", 50);

                LabGuanKouPingB.isMenuEnable = false;
            }
            else if (LO.gmeObj == gmeGuanKouPingC)
            {
                LabGuanKouPingC = LO as LabObjectChem;
                LabGuanKouPingC.chemContainer.AddYP_By_g("NH4NO3", 50);

                LabGuanKouPingC.isMenuEnable = false;
            }
        }
        Lab3D.mouseState = MouseState.None;


    }

    // Update is called once per frame
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        // Every beaker is processed every frame. Its history lives in the dictionaries, so after
        // this returns the shared Old fields hold only the values of the last beaker that
        // contained each substance.
        WenDu(LabShaoBeiA);
        WenDu(LabShaoBeiB);
        WenDu(LabShaoBeiC);

    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    void WenDu(LabObjectChem labobj)
    {
        // NH4NO3 is handled first, then NaOH, then the drift toward 20, all on the same wendu, so
        // a frame with both kinds of change applies cooling and heating before the drift.
        float NaOH = 0, NH4NO3 = 0;
        // If the amount drops to 0, this block is skipped and the stored value is kept; if the
        // substance reappears later, the difference is taken against that older amount.
        if (labobj.chemContainer.GetYPIndex("NH4NO3") != -1 && labobj.chemContainer.yp_mol[labobj.chemContainer.GetYPIndex("NH4NO3")] > 0)
        {
            NH4NO3 = labobj.chemContainer.yp_mol[labobj.chemContainer.GetYPIndex("NH4NO3")];
            float danValue = 0;
            // Amounts are only stored while the current amount is above 0, so a stored 0 never
            // occurs and 0 here means no earlier record. The first frame with NH4NO3 therefore
            // just records a baseline and leaves danValue at 0.
            OldNH4NO3 = oldNH4NO3ByBeaker.TryGetValue(labobj, out float oldDan) ? oldDan : 0;
            if (OldNH4NO3 != 0)
            {
                danValue = NH4NO3 - OldNH4NO3;
            }
            OldNH4NO3 = NH4NO3;
            oldNH4NO3ByBeaker[labobj] = NH4NO3;
            // Any change counts, up or down, and its size does not affect the rate. Example: at
            // deltaTime 0.0167 with isJiaoBan false and wendu 20, one changing frame lowers wendu
            // by 6 × 0.0167 ≈ 0.1.
            if (danValue != 0)
            {
                if (labobj.labRongQi.isJiaoBan)
                {
                    labobj.chemContainer.wendu -= 20 * Time.deltaTime;
                }
                else if (labobj.chemContainer.wendu > 15)
                {
                    labobj.chemContainer.wendu -= 6 * Time.deltaTime;
                }
                else
                {
                    labobj.chemContainer.wendu -= 4 * Time.deltaTime;
                }
            }
        }
        if (labobj.chemContainer.GetYPIndex("NaOH") != -1 && labobj.chemContainer.yp_mol[labobj.chemContainer.GetYPIndex("NaOH")] > 0)
        {
            NaOH = labobj.chemContainer.yp_mol[labobj.chemContainer.GetYPIndex("NaOH")];
            float pingValue = 0;
            OldNaOH = oldNaOHByBeaker.TryGetValue(labobj, out float oldPing) ? oldPing : 0;
            if (OldNaOH != 0)
            {
                pingValue = NaOH - OldNaOH;
            }
            OldNaOH = NaOH;
            oldNaOHByBeaker[labobj] = NaOH;
            // Mirrors the NH4NO3 block with heating: 12 per second when isJiaoBan is true, 4 below
            // 25, and 3 at or above 25.
            if (pingValue != 0)
            {
                if (labobj.labRongQi.isJiaoBan)
                {
                    labobj.chemContainer.wendu += 12 * Time.deltaTime;
                }
                else if (labobj.chemContainer.wendu < 25)
                {
                    labobj.chemContainer.wendu += 4 * Time.deltaTime;
                }
                else
                {
                    labobj.chemContainer.wendu += 3 * Time.deltaTime;
                }
            }
        }
        // The drift runs on every call, whether or not anything changed. Below 20 it rises 0.6 per
        // second at or under 15 and 0.3 above that. Above 20 it falls 0.6 per second above 25 and
        // 0.2 at or under 25.
        if (labobj.chemContainer.wendu < 20)
        {
            if (labobj.chemContainer.wendu > 15)
            {
                labobj.chemContainer.wendu += 0.3f * Time.deltaTime;
            }
            else
            {
                labobj.chemContainer.wendu += 0.6f * Time.deltaTime;
            }
        }
        else if (labobj.chemContainer.wendu > 20)
        {
            if (labobj.chemContainer.wendu > 25)
            {
                labobj.chemContainer.wendu -= 0.6f * Time.deltaTime;
            }
            else
            {
                labobj.chemContainer.wendu -= 0.2f * Time.deltaTime;
            }
        }
        // The band is a tenth of deltaTime, smaller than any drift step, so the value can step
        // over 20. With deltaTime 0.02, 19.999 + 0.006 gives 20.005, which stays; the next step of
        // -0.004 gives 20.001, within 0.002, so it is set to 20.
        if (Mathf.Abs(labobj.chemContainer.wendu - 20) < Time.deltaTime*0.1f)
        {
            labobj.chemContainer.wendu = 20;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CXSY()
    {
        // Links are removed before Init1 resets Lab3D; Lab3D's static members survive LoadScene.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        UnityEngine.SceneManagement.SceneManager.LoadScene("CHM_CHU_056");
        return;
    }
}
