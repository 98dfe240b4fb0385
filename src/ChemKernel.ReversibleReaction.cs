/*
 * Moves one reversible reaction in a container toward its equilibrium constant within a single
 * time step, changing species moles directly. Each pass of fanying_keni recomputes the limiting
 * amounts and, through fcs_nd, the concentration quotient. It then takes a forward or reverse
 * extent step that starts at half the limiting amount and halves on every later pass, so an
 * overshoot flips direction with a smaller step. Each applied extent is mirrored into the
 * settled-solid and gas-bubble tallies. The loop ends when the quotient is within 1/10000 of the
 * constant (relative), the rate cap is hit, or a guard trips.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class ChemKernel
{
    /// <summary>
    /// i indexes cc.fcs, and the extent applied in one call is capped at fSpeed × fStepTime ×
    /// d_fanying_sd.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static void fanying_keni(object chemContainer,  int  i, float d_fanying_sd, float fStepTime)
    {

        // The argument must be a ChemContainer, otherwise the cast throws InvalidCastException.
        ChemContainer cc = (ChemContainer)chemContainer;
        float molA = 0, d = 0, molK;

        // Sized 10 and passed to fcs_nd with capacity 10, so a reaction can have at most 10
        // reactants and 10 products.
        float[] fNdR = new float[10];
        float[] fPowR = new float[10];
        float[] fNdP = new float[10];
        float[] fPowP = new float[10];
        float fREact = 0, fQ = 0, fBalance;
        // fStep survives across passes and across direction changes, which is what makes
        // successive steps halve.
        float molRMin = 0, molPMin = 0, fStep = 0;
        float fTermR, fTermP, x, fSpeedMax;
        // Stays false throughout, so every gas change here goes to qi_pao_molB.
        bool bQiPaoA = false;
        bool bNoReactant;

        int ir, ip, idx;
        int retFlag;
        int iter = 0;

        fBalance = cc.fcs[i].fBalance;

        while (true)
        {
            //反应物按计量数折算后的最小量
            for (ir = 0; ir < cc.fcs[i].reactantCount; ir++)
            {
                // Moles divided by the coefficient, e.g. 0.6 mol with coefficient 2 gives 0.3.
                // molA is shared with the product loop, and index 0 resets it.
                molK = cc.yp_mol[ChemCommon.ypname_to_index_in_ChemContainer(cc, cc.fcs[i].strReactant[ir])] / cc.fcs[i].iReactant[ir];
                if (ir == 0 || molA > molK)
                {
                    molA = molK;
                    molRMin = molA;
                }
            }

            //生成物按计量数折算后的最小量
            for (ip = 0; ip < cc.fcs[i].productCount; ip++)
            {
                molK = cc.yp_mol[ChemCommon.ypname_to_index_in_ChemContainer(cc, cc.fcs[i].strProduct[ip])] / cc.fcs[i].iProduct[ip];
                if (ip == 0 || molA > molK)
                {
                    molA = molK;
                    molPMin = molA;
                }
            }

            // Fills reactant and product concentrations; a false return ends the call without
            // changes this pass.
            if (!fcs_nd(cc, cc.fcs[i], fNdR, fNdP, 10))
                return;

            for (ir = 0; ir < cc.fcs[i].reactantCount; ir++)
            {
                // Exponents equal the stoichiometric coefficients, giving the mass-action
                // quotient.
                fPowR[ir] = cc.fcs[i].iReactant[ir];
            }
            for (ip = 0; ip < cc.fcs[i].productCount; ip++)
            {
                fPowP[ip] = cc.fcs[i].iProduct[ip];
            }

            //计算浓度商
            fTermR = 1f;
            fTermP = 1f;
            for (ir = 0; ir < cc.fcs[i].reactantCount; ir++)
            {
                x = UnityEngine.Mathf.Pow(fNdR[ir], fPowR[ir]);
                fTermR *= x;
            }
            for (ip = 0; ip < cc.fcs[i].productCount; ip++)
            {
                x = UnityEngine.Mathf.Pow(fNdP[ip], fPowP[ip]);
                fTermP *= x;
            }

            bNoReactant = false;
            // With both sides effectively absent there is nothing to shift.
            if (fTermP < 1e-30f && fTermR < 1e-30f)
                return;

            // No reactants means the quotient is undefined, so only the reverse direction can run.
            if (fTermR < 1e-30f)
            {
                bNoReactant = true;
            }
            else
            {
                fQ = fTermP / fTermR;
                // Relative tolerance: with fBalance = 2, the call stops once |Q − 2| < 0.0002.
                if (Math.Abs(fQ - fBalance) < fBalance / 10000f)
                    return;
            }

            fSpeedMax = cc.fcs[i].fSpeed * fStepTime * d_fanying_sd;

            if (!bNoReactant && fQ < fBalance)
            {
                //尝试正向
                if (molRMin < 1e-30f)
                {
                    // When the limiting reactant amount is near zero it is searched again, keeping
                    // the raw moles of the species with the smallest per-coefficient amount.
                    for (ir = 0; ir < cc.fcs[i].reactantCount; ir++)
                    {
                        idx = ChemCommon.ypname_to_index_in_ChemContainer(cc, cc.fcs[i].strReactant[ir]);
                        molK = cc.yp_mol[idx] / cc.fcs[i].iReactant[ir];
                        if (ir == 0 || molA > molK)
                        {
                            molA = molK;
                            molRMin = cc.yp_mol[idx];
                        }
                    }
                }

                // The first step is half the limiting amount, e.g. 0.4 gives 0.2, then 0.1, 0.05
                // and so on, whichever direction each pass takes.
                if (fStep < 1e-30f)
                    fStep = molRMin / 2f;
                else
                    fStep /= 2f;

                fREact = fStep;
                retFlag = 0;
                // Example: a step of 0.2 with fSpeedMax 0.05 applies 0.05 and then ends the call.
                if (fREact > fSpeedMax)
                {
                    fREact = fSpeedMax;
                    retFlag = 1;
                }

                for (ir = 0; ir < cc.fcs[i].reactantCount; ir++)
                {
                    idx = ChemCommon.ypname_to_index_in_ChemContainer(cc, cc.fcs[i].strReactant[ir]);
                    d = cc.fcs[i].iReactant[ir] * fREact;
                    // Overwritten per reactant, so it ends up holding the last reactant's
                    // coefficient × extent, positive when forward.
                    cc.fcs[i].fLastMol = d;
                    cc.yp_mol[idx] -= d;

                    // A reactant whose identifier has this prefix and that has settled solid loses
                    // the consumed amount from the solid, clamped at zero, and the removed amount
                    // is logged in chendian_mol_reduce.
                    if (yp_biao_shi(cc.fcs[i].strReactant[ir]).StartsWith("UNREADABLE_STRING") && cc.chendian_mol[idx] > 0f)
                    {
                        if (cc.chendian_mol[idx] > d)
                        {
                            cc.chendian_mol[idx] -= d;
                            cc.chendian_mol_reduce[idx] += d;
                        }
                        else
                        {
                            cc.chendian_mol_reduce[idx] += cc.chendian_mol[idx];
                            cc.chendian_mol[idx] = 0f;
                        }
                    }
                }

                for (ip = 0; ip < cc.fcs[i].productCount; ip++)
                {
                    idx = ChemCommon.ypname_to_index_in_ChemContainer(cc, cc.fcs[i].strProduct[ip]);
                    d = cc.fcs[i].iProduct[ip] * fREact;
                    cc.yp_mol[idx] += d;

                    // A solid product counts as settled only when the liquid volume exceeds 0.01.
                    if (cc.yp[idx].i_wutai == ChemCommon.WUTAI_GUTI && cc.liquidV > 0.01)
                    {
                        cc.chendian_mol[idx] += d;
                        cc.chendian_mol_add[idx] += d;
                    }

                    if (cc.yp[idx].i_wutai == ChemCommon.WUTAI_QITI)
                    {
                        if (bQiPaoA)
                            cc.qi_pao_molA = cc.qi_pao_molA + d;
                        else
                            cc.qi_pao_molB = cc.qi_pao_molB + d;
                    }
                }

                // A rate-capped step is the last one this call.
                if (retFlag == 1)
                    return;

                iter++;
                // Bounds the forward passes at 1000.
                if (iter > 1000)
                    return;

                continue;
            }

            // The reverse branch runs only when reactants are absent or Q > K; any other case ends
            // the call.
            if (!bNoReactant && !(fQ > fBalance))
                return;

            //尝试反向
            if (molPMin < 1e-30f)
            {
                for (ip = 0; ip < cc.fcs[i].productCount; ip++)
                {
                    idx = ChemCommon.ypname_to_index_in_ChemContainer(cc, cc.fcs[i].strProduct[ip]);
                    molK = cc.yp_mol[idx] / cc.fcs[i].iProduct[ip];
                    if (ip == 0 || molA > molK)
                    {
                        molA = molK;
                        molPMin = cc.yp_mol[idx];
                    }
                }
            }

            // The same fStep continues to halve, so after a forward 0.2 overshoots, the reverse
            // moves 0.1.
            if (fStep < 1e-30f)
                fStep = molPMin / 2f;
            else
                fStep /= 2f;

            fREact = fStep;
            retFlag = 0;
            if (fREact > fSpeedMax)
            {
                fREact = fSpeedMax;
                retFlag = 1;
            }

            for (ir = 0; ir < cc.fcs[i].reactantCount; ir++)
            {
                idx = ChemCommon.ypname_to_index_in_ChemContainer(cc, cc.fcs[i].strReactant[ir]);
                d = cc.fcs[i].iReactant[ir] * fREact;
                // Negative marks a reverse shift.
                cc.fcs[i].fLastMol = -d;
                cc.yp_mol[idx] += d;

                // A regenerated reactant that has settled solid adds to the solid.
                if (yp_biao_shi(cc.fcs[i].strReactant[ir]).StartsWith("UNREADABLE_STRING") && cc.chendian_mol[idx] > 0f)
                {
                    cc.chendian_mol[idx] += d;
                    cc.chendian_mol_add[idx] += d;
                }
            }

            for (ip = 0; ip < cc.fcs[i].productCount; ip++)
            {
                idx = ChemCommon.ypname_to_index_in_ChemContainer(cc, cc.fcs[i].strProduct[ip]);
                d = cc.fcs[i].iProduct[ip] * fREact;
                cc.yp_mol[idx] -= d;

                // A consumed solid product comes out of the settled solid, never below zero, as
                // the forward step takes its reactants.
                if (cc.yp[idx].i_wutai == ChemCommon.WUTAI_GUTI && cc.liquidV > 0.01)
                {
                    if (cc.chendian_mol[idx] > d)
                    {
                        cc.chendian_mol[idx] -= d;
                        cc.chendian_mol_reduce[idx] += d;
                    }
                    else
                    {
                        cc.chendian_mol_reduce[idx] += cc.chendian_mol[idx];
                        cc.chendian_mol[idx] = 0f;
                    }
                }

                // A consumed gaseous product is taken off this step's bubble tally.
                if (cc.yp[idx].i_wutai == ChemCommon.WUTAI_QITI)
                {
                    if (bQiPaoA)
                        cc.qi_pao_molA = cc.qi_pao_molA - d;
                    else
                        cc.qi_pao_molB = cc.qi_pao_molB - d;
                }
            }

            // An uncapped step loops back to re-measure the quotient.
            if (retFlag == 1)
                return;
        }
    }
}
