/*
 * Turns the chemistry container's per-frame precipitate and gas amounts into Unity particle
 * effects for one vessel. DrawChenDian walks every entry in the container's yp list. For each
 * entry it turns newly added precipitate into bursts of particles on one of two systems, and it
 * queues counts and colours for precipitate being removed. DrawQiPao turns the two bubble amounts
 * into emission rates on the solid-side and liquid-side bubble systems. Both methods act only
 * while Lab3D.iPlayStation is 1; otherwise they pause the systems.
 */
using UnityEngine;

public partial class LabRongQi : MonoBehaviour
{
    /// <summary>
    /// Both target positions and all per-call counters are reset before any early return, so a call
    /// with no container still leaves them zeroed.
    /// </summary>
    public void DrawChenDian(LabObjectChem labObj, ref GameObject gmePSChenDianTypeA, ref GameObject gmePSChenDianTypeB)
    {
        // Type A particles start at three quarters of the cut-plane height, and type B particles
        // start at one half.
        psChenDianTypeAPosition = new Vector3(psChenDianTypeAPosition.x, cutPlanePosition.y * 0.75f, psChenDianTypeAPosition.z);
        psChenDianTypeBPosition = new Vector3(psChenDianTypeAPosition.x, cutPlanePosition.y * 0.5f, psChenDianTypeAPosition.z);
        // These counters describe only the current call; psReduceCountA and psReduceCountB also
        // index the reduce arrays, so they must start at zero here.
        emitCountChenDianA = 0;
        reduceCountChenDianA = 0;
        emitCountChenDianB = 0;
        reduceCountChenDianB = 0;
        psReduceCountA = 0;
        psReduceCountB = 0;
        // Any value other than 1 falls to the else branch, which pauses the systems instead of
        // emitting.
        if (Lab3D.iPlayStation == 1)
        {
            if (labObj.chemContainer == null)
            {
                return;
            }
            // Start size of each particle, also used to lift the emitter by one particle diameter.
            float size = 0.003f;
            ParticleSystem.EmitParams emitParams = default(ParticleSystem.EmitParams);
            bool playA = false;
            bool playB = false;
            // chendian_mol_add and chendian_mol_reduce are indexed in parallel with yp, so they
            // must hold at least yp.Count entries.
            for (int index = 0; index < labObj.chemContainer.yp.Count; index++)
            {
                // Below 1e-5 no whole emission unit is ready, so the small amount stays stored
                // until a later frame adds to it.
                if (labObj.chemContainer.chendian_mol_add[index] > 1E-05f)
                {
                    int addType = 1;
                    // An entry whose symbol equals any of these six looked-up strings goes to
                    // system B; every other symbol goes to system A.
                    if (labObj.chemContainer.yp[index].symbol == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73706)
                        || labObj.chemContainer.yp[index].symbol == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73728)
                        || labObj.chemContainer.yp[index].symbol == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73748)
                        || labObj.chemContainer.yp[index].symbol == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73770)
                        || labObj.chemContainer.yp[index].symbol == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73786)
                        || labObj.chemContainer.yp[index].symbol == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73806))
                    {
                        addType = 2;
                    }
                    if (addType == 1)
                    {
                        playA = true;
                        // The x position gets the psChenDianTypeAXPianYi offset, and y is raised
                        // by the particle size.
                        gmePSChenDianTypeA.transform.localPosition = new Vector3(labObj.labRongQi.psChenDianTypeAPosition.x + labObj.labRongQi.psChenDianTypeAXPianYi, labObj.labRongQi.psChenDianTypeAPosition.y + size, labObj.labRongQi.psChenDianTypeAPosition.z);
                        ParticleSystem.MainModule mainA = labObj.labRongQi.psChenDianTypeA.main;
                        mainA.startSize = size;
                        mainA.cullingMode = ParticleSystemCullingMode.Automatic;
                        ParticleSystem.VelocityOverLifetimeModule velocityA = labObj.labRongQi.psChenDianTypeA.velocityOverLifetime;
                        // Setting z velocity to zero and the emission rate to zero means particles
                        // come only from the explicit Emit call below.
                        velocityA.z = new ParticleSystem.MinMaxCurve(0f);
                        emChenDianTypeA.rateOverTime = new ParticleSystem.MinMaxCurve(0f);
                        labObj.labRongQi.emChenDianTypeA.enabled = true;
                        // For example, with fChenDianRate 2 and 3.7e-5 added, 3.7 × 2 = 7.4, which
                        // truncates to 7 particles.
                        emitCountChenDianA = (int)(labObj.chemContainer.chendian_mol_add[index] / 1E-05f * ChemCommon.fChenDianRate);
                        // In the same example, 7 / 2 × 1e-5 = 3.5e-5 is subtracted, which leaves
                        // 0.2e-5 carried into later frames rather than lost.
                        labObj.chemContainer.chendian_mol_add[index] -= (float)emitCountChenDianA / ChemCommon.fChenDianRate * 1E-05f;
                        if (emitCountChenDianA > 0)
                        {
                            // Each burst is tinted with the entry's own RGB colour, so different
                            // precipitates in one vessel stay visually distinct.
                            emitParams.startColor = new Color(labObj.chemContainer.yp[index].color_R, labObj.chemContainer.yp[index].color_G, labObj.chemContainer.yp[index].color_B);
                            psChenDianTypeA.Emit(emitParams, emitCountChenDianA);
                        }
                    }
                    else if (addType == 2)
                    {
                        playB = true;
                        // This sets up system B the same way as A, using B's position and
                        // psChenDianTypeBXPianYi offset.
                        gmePSChenDianTypeB.transform.localPosition = new Vector3(labObj.labRongQi.psChenDianTypeBPosition.x + labObj.labRongQi.psChenDianTypeBXPianYi, labObj.labRongQi.psChenDianTypeBPosition.y + size, labObj.labRongQi.psChenDianTypeBPosition.z);
                        ParticleSystem.MainModule mainB = labObj.labRongQi.psChenDianTypeB.main;
                        mainB.startSize = size;
                        mainB.cullingMode = ParticleSystemCullingMode.Automatic;
                        ParticleSystem.VelocityOverLifetimeModule velocityB = labObj.labRongQi.psChenDianTypeA.velocityOverLifetime;
                        velocityB.z = new ParticleSystem.MinMaxCurve(0f);
                        emChenDianTypeB.rateOverTime = new ParticleSystem.MinMaxCurve(0f);
                        labObj.labRongQi.emChenDianTypeB.enabled = true;
                        // The truncation and remainder carry-over work the same way as for A.
                        emitCountChenDianB = (int)(labObj.chemContainer.chendian_mol_add[index] / 1E-05f * ChemCommon.fChenDianRate);
                        labObj.chemContainer.chendian_mol_add[index] -= (float)emitCountChenDianB / ChemCommon.fChenDianRate * 1E-05f;
                        if (emitCountChenDianB > 0)
                        {
                            emitParams.startColor = new Color(labObj.chemContainer.yp[index].color_R, labObj.chemContainer.yp[index].color_G, labObj.chemContainer.yp[index].color_B);
                            psChenDianTypeB.Emit(emitParams, emitCountChenDianB);
                        }
                    }
                }
                // Removal does not emit here. It records a particle count and a colour per entry
                // for system A or B.
                if (labObj.chemContainer.chendian_mol_reduce[index] > 1E-05f)
                {
                    int reduceType = 1;
                    if (labObj.chemContainer.yp[index].symbol == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73706)
                        || labObj.chemContainer.yp[index].symbol == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73728)
                        || labObj.chemContainer.yp[index].symbol == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73748)
                        || labObj.chemContainer.yp[index].symbol == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73770)
                        || labObj.chemContainer.yp[index].symbol == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73786)
                        || labObj.chemContainer.yp[index].symbol == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(73806))
                    {
                        reduceType = 2;
                    }
                    if (reduceType == 1)
                    {
                        playA = true;
                        // The removal count uses the same 1e-5-per-unit scaling as the addition
                        // count.
                        reduceCountChenDianA = (int)(labObj.chemContainer.chendian_mol_reduce[index] / 1E-05f * ChemCommon.fChenDianRate);
                        // Each reducing entry takes the next slot, so psReducePSCountA and
                        // psReducePSColorA need one slot per reducing yp entry; nothing here
                        // bounds the index.
                        psReducePSCountA[psReduceCountA] = reduceCountChenDianA;
                        psReducePSColorA[psReduceCountA] = new Color(labObj.chemContainer.yp[index].color_R, labObj.chemContainer.yp[index].color_G, labObj.chemContainer.yp[index].color_B);
                        psReduceCountA++;
                        labObj.chemContainer.chendian_mol_reduce[index] -= (float)reduceCountChenDianA / ChemCommon.fChenDianRate * 1E-05f;
                        // Float rounding in the subtraction can leave a tiny negative value, so it
                        // is clamped to zero.
                        if (labObj.chemContainer.chendian_mol_reduce[index] < 0f)
                        {
                            labObj.chemContainer.chendian_mol_reduce[index] = 0f;
                        }
                    }
                    else if (reduceType == 2)
                    {
                        playB = true;
                        reduceCountChenDianB = (int)(labObj.chemContainer.chendian_mol_reduce[index] / 1E-05f * ChemCommon.fChenDianRate);
                        // This mirrors the A queue, appending to the B arrays under
                        // psReduceCountB.
                        psReducePSCountB[psReduceCountB] = reduceCountChenDianB;
                        psReducePSColorB[psReduceCountB] = new Color(labObj.chemContainer.yp[index].color_R, labObj.chemContainer.yp[index].color_G, labObj.chemContainer.yp[index].color_B);
                        psReduceCountB++;
                        labObj.chemContainer.chendian_mol_reduce[index] -= (float)reduceCountChenDianB / ChemCommon.fChenDianRate * 1E-05f;
                        if (labObj.chemContainer.chendian_mol_reduce[index] < 0f)
                        {
                            labObj.chemContainer.chendian_mol_reduce[index] = 0f;
                        }
                    }
                }
            }
            // Play is called once after the loop, only for a system that had some addition or
            // removal this frame.
            if (playA)
            {
                labObj.labRongQi.psChenDianTypeA.Play();
            }
            if (playB)
            {
                labObj.labRongQi.psChenDianTypeB.Play();
            }
        }
        else
        {
            if (labObj.chemContainer == null)
            {
                return;
            }
            // Pausing rather than stopping keeps the existing particles frozen in place until play
            // resumes.
            if (labObj.labRongQi.psChenDianTypeA != null)
            {
                labObj.labRongQi.psChenDianTypeA.Pause();
            }
            if (labObj.labRongQi.psChenDianTypeB != null)
            {
                labObj.labRongQi.psChenDianTypeB.Pause();
            }
        }
    }

    /// <summary>
    /// Bubble amounts are not carried over between frames; each call sets the current emission rate
    /// directly from qi_pao_molA and qi_pao_molB.
    /// </summary>
    public void DrawQiPao(LabObjectChem labObj, ref GameObject gmePSQiPaoTypeA, ref GameObject gmePSQiPaoTypeB)
    {
        if (Lab3D.iPlayStation == 1)
        {
            if (labObj.chemContainer == null)
            {
                return;
            }
            // Bubbles need both a gas amount above 1e-8 and more than 0.1 of liquid volume.
            if (labObj.chemContainer.qi_pao_molA > 1E-08 && labObj.labRongQi.liquidV > 0.1f)
            {
                // Gas this frame is scaled by Lab3D.standardV and by fQiPaoRate per 1e-6, then
                // divided by deltaTime to give particles per second.
                float rateA = labObj.chemContainer.qi_pao_molA * Lab3D.standardV / 1E-06f * ChemCommon.fQiPaoRate / Time.deltaTime;
                float sizeA = 0.0012407f;
                // Above 500 per second, the rate is capped and the bubbles grow instead. Volume
                // scales with size cubed, so the cube root keeps the total shown volume about the
                // same.
                if (rateA > 500f)
                {
                    // For example, a rate of 4000 gives 4000/500 = 8, and the cube root of 8 is 2.
                    // The size becomes 0.0024814 at a rate of 500.
                    sizeA *= Mathf.Pow(rateA / 500f, 1f / 3f);
                    rateA = 500f;
                    // The size cap of 0.005 is reached once the rate exceeds about 65 times 500.
                    // Beyond that, extra gas is no longer shown.
                    if (sizeA > 0.005f)
                    {
                        sizeA = 0.005f;
                    }
                }
                if (gmePSQiPaoTypeA != null)
                {
                    gmePSQiPaoTypeA.transform.localPosition = new Vector3(labObj.labRongQi.psSolidQiPaoPosition.x + labObj.labRongQi.psSolidQiPaoXPianYi, labObj.labRongQi.psSolidQiPaoPosition.y, labObj.labRongQi.psSolidQiPaoPosition.z);
                    labObj.labRongQi.shapeSolidQiPao.radius = labObj.labRongQi.psSolidQiPaoR;
                    // The emitter radius has a floor of 0.005, so a very narrow solid still gives
                    // a visible spread.
                    if (labObj.labRongQi.shapeSolidQiPao.radius < 0.005f)
                    {
                        labObj.labRongQi.shapeSolidQiPao.radius = 0.005f;
                    }
                    ParticleSystem.MainModule mainSolid = labObj.labRongQi.psSolidQiPao.main;
                    mainSolid.startSize = sizeA;
                    // Calling Play only when the system is not playing avoids restarting a system
                    // that is already running on every frame.
                    if (!labObj.labRongQi.psSolidQiPao.isPlaying)
                    {
                        labObj.labRongQi.psSolidQiPao.Play();
                    }
                    labObj.labRongQi.emSolidQiPao.rateOverTime = new ParticleSystem.MinMaxCurve(rateA);
                    labObj.labRongQi.emSolidQiPao.enabled = true;
                }
            }
            else if (gmePSQiPaoTypeA != null)
            {
                // When the liquid is gone, the bubbles are removed at once. When gas has merely
                // stopped, only emission is turned off, so existing bubbles finish rising.
                if (labObj.labRongQi.liquidV <= 0.1f)
                {
                    labObj.labRongQi.psSolidQiPao.Clear();
                    labObj.labRongQi.psSolidQiPao.Stop();
                }
                else
                {
                    labObj.labRongQi.emSolidQiPao.rateOverTime = new ParticleSystem.MinMaxCurve(0f);
                    labObj.labRongQi.emSolidQiPao.enabled = false;
                }
            }
            if (labObj.chemContainer.qi_pao_molB > 1E-08 && labObj.labRongQi.liquidV > 0.1f)
            {
                // This uses the same rate and size scaling as A, with qi_pao_molB.
                float rateB = labObj.chemContainer.qi_pao_molB * Lab3D.standardV / 1E-06f * ChemCommon.fQiPaoRate / Time.deltaTime;
                float sizeB = 0.0012407f;
                if (rateB > 500f)
                {
                    sizeB *= Mathf.Pow(rateB / 500f, 1f / 3f);
                    rateB = 500f;
                    if (sizeB > 0.005f)
                    {
                        sizeB = 0.005f;
                    }
                }
                if (gmePSQiPaoTypeB != null)
                {
                    // The liquid-side emitter has no x offset, unlike the solid-side one.
                    gmePSQiPaoTypeB.transform.localPosition = new Vector3(labObj.labRongQi.psLiquidQiPaoPosition.x, labObj.labRongQi.psLiquidQiPaoPosition.y, labObj.labRongQi.psLiquidQiPaoPosition.z);
                    // The shape length runs from the emitter's height up to psLiquidQiPaoH, so
                    // bubbles spawn along that whole column.
                    labObj.labRongQi.shapeLiquidQiPao.length = labObj.labRongQi.psLiquidQiPaoH - gmePSQiPaoTypeB.transform.localPosition.y;
                    ParticleSystem.MainModule mainLiquid = labObj.labRongQi.psLiquidQiPao.main;
                    mainLiquid.startSize = sizeB;
                    if (!labObj.labRongQi.psLiquidQiPao.isPlaying)
                    {
                        labObj.labRongQi.psLiquidQiPao.Play();
                    }
                    labObj.labRongQi.emLiquidQiPao.rateOverTime = new ParticleSystem.MinMaxCurve(rateB);
                    labObj.labRongQi.emLiquidQiPao.enabled = true;
                }
            }
            else if (gmePSQiPaoTypeB != null)
            {
                // This end-of-gas handling mirrors system A: clear and stop when there is no
                // liquid, otherwise only disable emission.
                if (labObj.labRongQi.liquidV <= 0.1f)
                {
                    labObj.labRongQi.psLiquidQiPao.Clear();
                    labObj.labRongQi.psLiquidQiPao.Stop();
                }
                else
                {
                    labObj.labRongQi.emLiquidQiPao.rateOverTime = new ParticleSystem.MinMaxCurve(0f);
                    labObj.labRongQi.emLiquidQiPao.enabled = false;
                }
            }
        }
        else
        {
            if (labObj.chemContainer == null)
            {
                return;
            }
            // Here the GameObject arguments act as the presence check for the bubble systems that
            // are paused.
            if (gmePSQiPaoTypeA != null)
            {
                labObj.labRongQi.psSolidQiPao.Pause();
            }
            if (gmePSQiPaoTypeB != null)
            {
                labObj.labRongQi.psLiquidQiPao.Pause();
            }
        }
    }
}
