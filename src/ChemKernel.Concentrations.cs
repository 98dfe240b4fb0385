/*
 * Converts the mole amounts held in a reaction container into per-volume concentrations for one
 * reaction's reactants and products. A first pass totals item volumes into three groups by
 * i_wutai, refreshing the stored volume of WUTAI_QITI items from their moles. Two later loops then
 * look up each named substance, choose a group total by comparing its yp_biao_shi tag with fixed
 * tags, and divide; gas-group values are then rescaled by pressure and temperature. Problems clear
 * the boolean result rather than stopping the loops early.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public static partial class ChemKernel
{
    // Fills the reactant (fyw_nd) and product (scw_nd) concentrations of a reaction in a container.
    // Returns false if a concentration could not be determined.
    [MethodImpl(MethodImplOptions.NoInlining)]
    static Boolean fcs_nd(ChemContainer chemContainer, ChemFCS fcs, Single[] fyw_nd, Single[] scw_nd, Int32 n)
    {
        Int32 i;
        Int32 j;
        Single yeti_tiji;
        Single qiti_tiji;
        Single guti_tiji;
        Boolean ret = true;
        yeti_tiji = 0;
        qiti_tiji = 0;
        guti_tiji = 0;
        // Items whose i_wutai matches none of the three constants add to no total.
        for (i = 0; i < chemContainer.yp.Count; i++)
        {
            if (chemContainer.yp[i].i_wutai == ChemCommon.WUTAI_YETI)
            {
                yeti_tiji += chemContainer.yp_tiji[i];
            }
            else if (chemContainer.yp[i].i_wutai == ChemCommon.WUTAI_QITI)
            {
                // This writes back into yp_tiji, so reading concentrations replaces the
                // container's stored volume for each WUTAI_QITI item with moles times standardV
                // times 1000.
                chemContainer.yp_tiji[i] = chemContainer.yp_mol[i] * Lab3D.standardV * 1e3f;
                qiti_tiji += chemContainer.yp_tiji[i];
            }
            else if (chemContainer.yp[i].i_wutai == ChemCommon.WUTAI_GUTI)
            {
                guti_tiji += chemContainer.yp_tiji[i];
            }
        }
        // Output index i follows the reaction's reactant order, while j is the substance's slot in
        // the container; a reactant whose tag matches no branch leaves fyw_nd[i] as the caller
        // supplied it.
        for (i = 0; i < fcs.reactantCount; i++)
        {
            j = ChemCommon.ypname_to_index_in_ChemContainer(chemContainer, fcs.strReactant[i]);
            if (yp_biao_shi(fcs.strReactant[i]) == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65238) ||
                yp_biao_shi(fcs.strReactant[i]) == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65356) ||
                yp_biao_shi(fcs.strReactant[i]) == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65368))
            {
                // The 1e-20 floor avoids dividing by an empty group, giving 0 and a false result;
                // otherwise, for example, 0.5 mol over a group total of 250 gives 0.5 / 250 * 1000
                // = 2.
                if (yeti_tiji < 1e-20f)
                {
                    fyw_nd[i] = 0;
                    ret = false;
                }
                else fyw_nd[i] = chemContainer.yp_mol[j] / yeti_tiji * 1e3f;
            }
            else if (yp_biao_shi(fcs.strReactant[i]) == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(27762))
            {
                if (qiti_tiji < 1e-20f)
                {
                    fyw_nd[i] = 0;
                    ret = false;
                }
                else fyw_nd[i] = chemContainer.yp_mol[j] / qiti_tiji * 1e3f;
                if (!chemContainer.labObj.isFreeObject)
                {
                    // An object that is not free scales by its own pressure over standardAP and by
                    // standardT over its own temperature, so at twice standard pressure and
                    // standard temperature the value doubles.
                    fyw_nd[i] = fyw_nd[i] * chemContainer.fPa / Lab3D.standardAP * Lab3D.standardT / chemContainer.wenduK;
                }
                else if (chemContainer.labObj.parentName != "")
                {
                    // A free object with a parent uses the parent container's pressure and
                    // temperature, with environmentT in place of standardT; a free object without
                    // a parent keeps the unscaled value.
                    fyw_nd[i] = fyw_nd[i] * chemContainer.parentLabObj.chemContainer.fPa / Lab3D.standardAP * Lab3D.environmentT / chemContainer.parentLabObj.chemContainer.wenduK;
                }
            }
            else if (yp_biao_shi(fcs.strReactant[i]) == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(27774))
            {
                if (guti_tiji < 1e-20f)
                {
                    fyw_nd[i] = 0;
                    ret = false;
                }
                else fyw_nd[i] = chemContainer.yp_mol[j] / guti_tiji * 1e3f;
            }
            // Values beyond 1e20 in either sign stay in the array but still mark the result false.
            if (Math.Abs(fyw_nd[i]) > 1e20f)
            {
                ret = false;
            }
        }
        for (i = 0; i < fcs.productCount; i++)
        {
            j = ChemCommon.ypname_to_index_in_ChemContainer(chemContainer, fcs.strProduct[i]);
            // A product not yet present in the container gets concentration 0 without affecting
            // the result.
            if (j == -1)
            {
                scw_nd[i] = 0;
            }
            else if (yp_biao_shi(fcs.strProduct[i]) == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65238) ||
                yp_biao_shi(fcs.strProduct[i]) == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65380) ||
                yp_biao_shi(fcs.strProduct[i]) == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65356) ||
                yp_biao_shi(fcs.strProduct[i]) == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65368))
            {
                // The product test for this group accepts one more tag than the matching reactant
                // test.
                if (yeti_tiji < 1e-20f)
                {
                    scw_nd[i] = 0;
                    ret = false;
                }
                else scw_nd[i] = chemContainer.yp_mol[j] / yeti_tiji * 1e3f;
            }
            else if (yp_biao_shi(fcs.strProduct[i]) == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(27762))
            {
                if (qiti_tiji < 1e-20f)
                {
                    scw_nd[i] = 0;
                    ret = false;
                }
                else scw_nd[i] = chemContainer.yp_mol[j] / qiti_tiji * 1e3f;
                if (!chemContainer.labObj.isFreeObject)
                {
                    scw_nd[i] = scw_nd[i] * chemContainer.fPa / Lab3D.standardAP * Lab3D.standardT / chemContainer.wenduK;
                }
                else if (chemContainer.labObj.parentName != "")
                {
                    scw_nd[i] = scw_nd[i] * chemContainer.parentLabObj.chemContainer.fPa / Lab3D.standardAP * Lab3D.environmentT / chemContainer.parentLabObj.chemContainer.wenduK;
                }
            }
            else if (yp_biao_shi(fcs.strProduct[i]) == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(27774))
            {
                // A near-zero total here sets 0 but, unlike the other branches, leaves the result
                // unchanged.
                if (guti_tiji < 1e-20f)
                {
                    scw_nd[i] = 0;
                }
                else scw_nd[i] = chemContainer.yp_mol[j] / guti_tiji * 1e3f;
            }
            if (Math.Abs(scw_nd[i]) > 1e20f)
            {
                ret = false;
            }
        }
        // Both arrays are filled even when the result is false.
        return ret;
    }
}
