/*
 * Advances one container's reactions by a time step. When auto reaction is on and flagged for
 * update, Run scans the global reaction list once and copies in each qualifying reaction not yet
 * held. Then it sorts the container's reactions by fSpeed, registers the substances they name, and
 * runs each enabled reaction whose condition check passes. Finally it runs run_rongjie if the
 * container is dissolving. The update flag is cleared on entry, so the scan repeats only after
 * something sets it again.
 */
using UnityEngine;
using System;
using System.Runtime.CompilerServices;


public static partial class ChemKernel
{

    /// <summary>
    /// Splits on the same marker as yp_biao_shi, so the two together separate a symbol into its
    /// formula and its state part.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string yp_chem_sign(object yp_symbol)
    {
        // Returns the text before the last occurrence of the marker; a symbol without the marker
        // is its formula with no state part, so it is returned whole.
        return ((string)yp_symbol).LastIndexOf(StringDecryptor.Decrypt(25760)) < 0 ? (string)yp_symbol : ((string)yp_symbol).Substring(0, ((string)yp_symbol).LastIndexOf(StringDecryptor.Decrypt(25760)));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static string yp_biao_shi(object yp_symbol)
    {
        // Takes the span from the last first marker through the last second marker, both markers
        // included; a symbol without the first marker has no state part. If the second marker
        // comes before the first, the computed length is zero or negative and Substring throws.
        return ((string)yp_symbol).LastIndexOf(StringDecryptor.Decrypt(25760)) < 0 ? "" : ((string)yp_symbol).Substring(((string)yp_symbol).LastIndexOf(StringDecryptor.Decrypt(25760)), ((string)yp_symbol).LastIndexOf(StringDecryptor.Decrypt(29126)) - ((string)yp_symbol).LastIndexOf(StringDecryptor.Decrypt(25760)) + 1);
    }


    /// <summary>
    /// For every reaction already in the container, registers each reactant through
    /// AddYP_Ignore_SubWuTai and each product through AddYP, passing 0 as the second argument.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void add_yp_by_chemContinue_fcs(object chemContainer)
    {
        int i;
        string str;

        for (int o = 0; o < ((ChemContainer)chemContainer).fcs.Count; o++)
        {
            for (i = 0; i < ((ChemContainer)chemContainer).fcs[o].reactantCount; i++)
            {
                str = ((ChemContainer)chemContainer).fcs[o].strReactant[i];
                ((ChemContainer)chemContainer).AddYP_Ignore_SubWuTai(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(str)], 0);
            }
            for (i = 0; i < ((ChemContainer)chemContainer).fcs[o].productCount; i++)
            {
                str = ((ChemContainer)chemContainer).fcs[o].strProduct[i];
                ((ChemContainer)chemContainer).AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(str)], 0);
            }
        }
    }

    /// <summary>
    /// Does the same registration for the single global reaction at index j; Run calls it right
    /// after adopting that reaction.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void add_yp_by_all_fcs(object chemContainer, int j)
    {
        int i;
        string str;

        for (i = 0; i < ChemCommon.all_fcs[j].reactantCount; i++)
        {
            str = ChemCommon.all_fcs[j].strReactant[i];
            ((ChemContainer)chemContainer).AddYP_Ignore_SubWuTai(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(str)], 0);
        }
        for (i = 0; i < ChemCommon.all_fcs[j].productCount; i++)
        {
            str = ChemCommon.all_fcs[j].strProduct[i];
            ((ChemContainer)chemContainer).AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(str)], 0);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Run(ChemContainer chemContainer, float fStepTime)
    {
        int i, j;
        int find;

        ChemFCS fcs;

        // Both flags must be set; clearing the update flag first makes later calls skip the scan.
        if (chemContainer.isAutoFanYing && chemContainer.isAutoFanYingNeedUpdate)
        {
            chemContainer.isAutoFanYingNeedUpdate = false;

            for (j = 0; j < ChemCommon.all_fcs.Count; j++)
            {
                find = 0;

                // comp_fcs returning 1 marks a match, so a reaction already held is never added
                // twice.
                for (i = 0; i < chemContainer.fcs.Count; i++)
                {
                    if (comp_fcs(chemContainer.fcs[i], ChemCommon.all_fcs[j], 1) == 1)
                    {
                        find = 1;
                        break;
                    }
                }
                if (find == 1)
                {
                    continue;
                }

                if ((!chemContainer.isHydrogenion)
                && (ChemCommon.all_fcs[j].strReactionType == StringDecryptor.Decrypt(25958)))
                {
                    continue;
                }

                // A reaction qualifies if isAllFYW_In_FCS holds, or if isAllSCW_In_FCS holds and
                // its balance type is the one run_fcs hands to fanying_keni.
                if (ChemCommon.isAllFYW_In_FCS(chemContainer, ChemCommon.all_fcs[j])
                || (ChemCommon.isAllSCW_In_FCS(chemContainer, ChemCommon.all_fcs[j])
                && ChemCommon.all_fcs[j].strBalanceType == StringDecryptor.Decrypt(27470)))
                {
                    if (check_rq_tiaojian(chemContainer, ChemCommon.all_fcs[j], StringDecryptor.Decrypt(64914)))
                    {
                        // At 300 reactions no copy is made, yet add_yp_by_all_fcs below still
                        // registers the reaction's substances.
                        if (chemContainer.fcs.Count < 300)
                        {
                            // A new ChemFCS filled by Copy is added instead of the global entry
                            // itself.
                            fcs = new ChemFCS();
                            fcs.Copy(ChemCommon.all_fcs[j]);
                            chemContainer.fcs.Add(fcs);
                        }
                        add_yp_by_all_fcs(chemContainer, j);
                    }
                }
            }
        }

        // Sorting first makes run_fcs process faster reactions earlier in the same step.
        order_fcs(chemContainer);
        add_yp_by_chemContinue_fcs(chemContainer);
        run_fcs(chemContainer, fStepTime);

        // The dissolving step runs after all reactions for the same fStepTime.
        if (chemContainer.isDissolving)
        {
            run_rongjie(chemContainer, fStepTime);
        }
    }

    /// <summary>
    /// Bubble sort by fSpeed, highest first; swapping only on strict less keeps equal speeds in
    /// their order, e.g. speeds 1, 3, 2 become 3, 2, 1.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void order_fcs(ChemContainer chemContainer)
    {
        int i;
        int j;
        ChemFCS temp;

        for (i = 0; i < chemContainer.fcs.Count - 1; i++)
        {
            for (j = 0; j < chemContainer.fcs.Count - 1 - i; j++)
            {
                if (chemContainer.fcs[j].fSpeed < chemContainer.fcs[j + 1].fSpeed)
                {
                    temp = chemContainer.fcs[j + 1];
                    chemContainer.fcs[j + 1] = chemContainer.fcs[j];
                    chemContainer.fcs[j] = temp;
                }
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void run_fcs(ChemContainer chemContainer, float fStepTime)
    {
        int i;

        // Both counters restart at zero each step.
        chemContainer.qi_pao_molA = 0;
        chemContainer.qi_pao_molB = 0;

        for (i = 0; i < chemContainer.fcs.Count; i++)
        {
            // Reset before the checks, so a disabled or blocked reaction reports 0 for this step.
            chemContainer.fcs[i].fLastMol = 0;

            if (chemContainer.fcs[i].isEnabled)
            {
                if (check_rq_tiaojian(chemContainer, chemContainer.fcs[i], StringDecryptor.Decrypt(64938)))
                {
                    // Rate is fanYingSpeed times the global fRunSpeed; a reaction matching neither
                    // branch does nothing this step.
                    if (chemContainer.fcs[i].strBalanceType == StringDecryptor.Decrypt(64952))
                    {
                        fanying_danxiang(chemContainer, i, chemContainer.fanYingSpeed * ChemCommon.fRunSpeed, fStepTime);
                    }
                    else if (chemContainer.fcs[i].strBalanceType == StringDecryptor.Decrypt(27470)
                    || chemContainer.fcs[i].strReactionType == StringDecryptor.Decrypt(64960))
                    {
                        fanying_keni(chemContainer, i, chemContainer.fanYingSpeed * ChemCommon.fRunSpeed, fStepTime);
                    }
                }
            }
        }
    }
}
