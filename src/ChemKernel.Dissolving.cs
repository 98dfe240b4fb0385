/*
 * Simulates one time step of dissolving and precipitation in a chemistry container. run_rongjie
 * first finds two solvent masses, then for each substance takes a solubility (the stored value or
 * one interpolated by rongjieduByWenDu from a temperature table) and turns it into a maximum
 * dissolvable mass. Dissolved material above that limit moves into another form found by name in
 * the container or in ChemCommon.all_yp. Undissolved material moves into its dissolved form at a
 * rate capped by the container's speed times the step. Both methods rely on the container's yp and
 * yp_mol lists matching by index.
 */
using System;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Valve.VR;

public static partial class ChemKernel
{
    #region  化学反应
    /// <summary>
    /// The container arrives as object and is cast to ChemContainer on each use. The loop bound
    /// reads yp.Count on every pass, so substances appended during the loop are visited in the same
    /// step. isJiaoBan is cleared at the end, so stirring must be set again before each step to
    /// keep the faster rate.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void run_rongjie(System.Object chemContainer, float fStepTime)
    {
        string chemSign;
        string ypName;
        float rongjiedu;
        float rongjia;
        float wuZhiRongJiaLiang;
        float rongjie_speed;
        float shuiZhiLiang;
        float fuJiaLiang;
        int index;
        int allIndex;
        int multiple;

        //容器内溶剂的质量
        if (ChemCommon.ypname_to_index_in_ChemContainer((ChemContainer)chemContainer, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698)) != -1)
            shuiZhiLiang = ((ChemContainer)chemContainer).yp_mol[ChemCommon.ypname_to_index_in_ChemContainer((ChemContainer)chemContainer, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698))] * ChemCommon.yp_shui.fenziliang;
        else
            shuiZhiLiang = 0f;

        // When present, this second substance's moles are turned into a mass with the fixed factor
        // 46.07 and later raise the limit of one specific substance.
        if (ChemCommon.ypname_to_index_in_ChemContainer((ChemContainer)chemContainer, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65210)) != -1)
            fuJiaLiang = ((ChemContainer)chemContainer).yp_mol[ChemCommon.ypname_to_index_in_ChemContainer((ChemContainer)chemContainer, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65210))] * 46.07f;
        else
            fuJiaLiang = 0f;

        for (int i = 0; i < ((ChemContainer)chemContainer).yp.Count; i++)
        {
            // multiple is reset so that no solvent is added back when this substance dissolves,
            // unless its symbol carries a count parsed below.
            multiple = 0;
            chemSign = ((ChemContainer)chemContainer).yp[i].symbol;

            //常温下直接取物质本来的溶解度，否则按温度计算溶解度
            if (Mathf.Abs(((ChemContainer)chemContainer).wendu - 20f) < 0.5f)
                rongjiedu = ((ChemContainer)chemContainer).yp[i].d_rongjiedu;
            else if (yp_biao_shi(chemSign) != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65238) && yp_biao_shi(chemSign) != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(27774))
                rongjiedu = ((ChemContainer)chemContainer).yp[i].d_rongjiedu;
            else
                rongjiedu = rongjieduByWenDu((ChemContainer)chemContainer, chemSign, ((ChemContainer)chemContainer).wendu);

            //最大溶解量
            rongjia = shuiZhiLiang * rongjiedu / 100f;
            // For this one substance, each gram of the second solvent adds a tenth of a gram of
            // capacity; for example, 10 g of it adds 1 g to rongjia.
            if (yp_chem_sign(chemSign) == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65250) && fuJiaLiang != 0f)
                rongjia += fuJiaLiang * 0.1f;

            //溶解态物质超出溶解量的部分析出
            if (((ChemContainer)chemContainer).yp[i].i_wutai == ChemCommon.WUTAI_RONGJIE &&
                ((ChemContainer)chemContainer).yp_mol[i] * ((ChemContainer)chemContainer).yp[i].fenziliang > rongjia)
            {
                // The excess is converted back to moles: 0.5 mol of a 100 g/mol solute with a 30 g
                // limit gives (50 - 30) / 100 = 0.2 mol leaving the dissolved form.
                wuZhiRongJiaLiang = (((ChemContainer)chemContainer).yp_mol[i] * ((ChemContainer)chemContainer).yp[i].fenziliang - rongjia) / ((ChemContainer)chemContainer).yp[i].fenziliang;

                // The target form's name is the base sign plus a suffix. It is looked up first in
                // the container, then in the global list, and if the global list lacks it a second
                // suffix is tried.
                ypName = yp_chem_sign(chemSign) + vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(27774);
                index = ChemCommon.ypname_to_index_in_ChemContainer((ChemContainer)chemContainer, ypName);
                allIndex = ChemCommon.allyp_symbol_to_index(ypName);
                if (index != -1)
                {
                    ((ChemContainer)chemContainer).yp_mol[i] -= wuZhiRongJiaLiang;
                    ((ChemContainer)chemContainer).yp_mol[index] += wuZhiRongJiaLiang;
                }
                else if (allIndex != -1)
                {
                    // New entries are added only while the container holds fewer than 300
                    // substances; at the cap the excess stays dissolved for this step.
                    if (((ChemContainer)chemContainer).yp.Count < 300)
                    {
                        ((ChemContainer)chemContainer).AddYP(ChemCommon.all_yp[allIndex], 0f);
                        ((ChemContainer)chemContainer).yp_mol[i] -= wuZhiRongJiaLiang;
                        ((ChemContainer)chemContainer).yp_mol[((ChemContainer)chemContainer).yp.Count - 1] += wuZhiRongJiaLiang;
                    }
                }
                else
                {
                    ypName = yp_chem_sign(chemSign) + vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(27762);
                    index = ChemCommon.ypname_to_index_in_ChemContainer((ChemContainer)chemContainer, ypName);
                    allIndex = ChemCommon.allyp_symbol_to_index(ypName);
                    if (index != -1)
                    {
                        ((ChemContainer)chemContainer).yp_mol[i] -= wuZhiRongJiaLiang;
                        ((ChemContainer)chemContainer).yp_mol[index] += wuZhiRongJiaLiang;
                    }
                    else if (allIndex != -1 && ((ChemContainer)chemContainer).yp.Count < 300)
                    {
                        ((ChemContainer)chemContainer).AddYP(ChemCommon.all_yp[allIndex], 0f);
                        ((ChemContainer)chemContainer).yp_mol[i] -= wuZhiRongJiaLiang;
                        ((ChemContainer)chemContainer).yp_mol[((ChemContainer)chemContainer).yp.Count - 1] += wuZhiRongJiaLiang;
                    }
                }
            }

            //找到对应的溶解态物质
            if (chemSign.EndsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65258)) || chemSign.EndsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65276)))
            {
                // For symbols ending with either suffix, the text before the last separator
                // becomes the base name, and the number between that separator and the last
                // closing mark becomes multiple.
                ypName = chemSign.Substring(0, chemSign.LastIndexOf(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(860)));
                multiple = int.Parse(chemSign.Substring(chemSign.LastIndexOf(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(860)) + 1, chemSign.LastIndexOf(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65298)) - chemSign.LastIndexOf(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(860)) - 1));
            }
            else
                ypName = yp_chem_sign(chemSign);

            // Two base names take one dissolved-form suffix and every other name takes a different
            // one; the result is the dissolved form looked up next.
            if (ypName == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65250) || ypName == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65314))
                ypName += vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65322);
            else
                ypName += vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65238);

            index = ChemCommon.ypname_to_index_in_ChemContainer((ChemContainer)chemContainer, ypName);
            allIndex = ChemCommon.allyp_symbol_to_index(ypName);

            rongjie_speed = ((ChemContainer)chemContainer).rongJieSpeed;       //溶解速度
            // Shaking or stirring multiplies the rate tenfold: a speed of 0.02 becomes 0.2, so
            // with fStepTime 0.1 at most 0.02 mol moves this step.
            if (((ChemContainer)chemContainer).labObj.labRongQi.isZhenDang || ((ChemContainer)chemContainer).labObj.labRongQi.isJiaoBan)      //若正在震荡或搅拌，溶解速度加快
                rongjie_speed *= 10;

            if (index != -1)
            {
                //溶解态物质小于最大溶解量，则继续溶解
                if (((ChemContainer)chemContainer).yp_mol[index] * ((ChemContainer)chemContainer).yp[index].fenziliang < rongjia)
                {
                    // The amount is the remaining capacity in moles. With capacity 30 g, 10 g
                    // already dissolved and molar mass 100, this gives 0.2 mol. Only 0.05 mol
                    // undissolved lowers it to 0.05, and a rate cap of 0.02 lowers it to 0.02.
                    // Then the same solvent that set the capacity is added at multiple times the
                    // amount, which is nothing when multiple is 0.
                    wuZhiRongJiaLiang = (rongjia - ((ChemContainer)chemContainer).yp_mol[index] * ((ChemContainer)chemContainer).yp[index].fenziliang) / ((ChemContainer)chemContainer).yp[index].fenziliang;

                    if (wuZhiRongJiaLiang > ((ChemContainer)chemContainer).yp_mol[i])
                        wuZhiRongJiaLiang = ((ChemContainer)chemContainer).yp_mol[i];
                    if (wuZhiRongJiaLiang > rongjie_speed * fStepTime)
                        wuZhiRongJiaLiang = rongjie_speed * fStepTime;
                    ((ChemContainer)chemContainer).yp_mol[i] -= wuZhiRongJiaLiang;
                    ((ChemContainer)chemContainer).yp_mol[index] += wuZhiRongJiaLiang;
                    ((ChemContainer)chemContainer).AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), multiple * wuZhiRongJiaLiang);
                }
            }
            else if (allIndex != -1 && ((ChemContainer)chemContainer).yp.Count < 300)
            {
                //不在容器内，就将其加入容器内
                ((ChemContainer)chemContainer).AddYP(ChemCommon.all_yp[allIndex], 0f);
                // AddYP was called with 0, and the code expects the new entry at the end of the
                // list, where its moles are read to find the capacity.
                int last = ((ChemContainer)chemContainer).yp.Count - 1;
                if (((ChemContainer)chemContainer).yp_mol[last] * ((ChemContainer)chemContainer).yp[last].fenziliang < rongjia)
                {
                    wuZhiRongJiaLiang = (rongjia - ((ChemContainer)chemContainer).yp_mol[last] * ((ChemContainer)chemContainer).yp[last].fenziliang) / ((ChemContainer)chemContainer).yp[last].fenziliang;

                    if (wuZhiRongJiaLiang > ((ChemContainer)chemContainer).yp_mol[i])
                        wuZhiRongJiaLiang = ((ChemContainer)chemContainer).yp_mol[i];
                    if (wuZhiRongJiaLiang > rongjie_speed * fStepTime)
                        wuZhiRongJiaLiang = rongjie_speed * fStepTime;
                    ((ChemContainer)chemContainer).yp_mol[i] -= wuZhiRongJiaLiang;
                    ((ChemContainer)chemContainer).yp_mol[last] += wuZhiRongJiaLiang;
                    ((ChemContainer)chemContainer).AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), multiple * wuZhiRongJiaLiang);
                }
            }
        }
        ((ChemContainer)chemContainer).labObj.labRongQi.isJiaoBan = false;
    }

    /// <summary>
    /// 根据反应温度计算溶解度
    /// </summary>
    /// <param name="yp_Symple">反应物名称</param>
    /// <param name="wd">反应温度</param>
    /// <returns>不能反应或溶解度</returns>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static float rongjieduByWenDu(ChemContainer chemContainer, string yp_Symple, float wd)
    {
        // Negative temperatures return 0 without any lookup.
        float H_wd = wd;
        if (H_wd < 0)
            return 0;

        /*初始化数据*/
        int L_wd = -1;	//存储wd在上限范围数据的下标
        int H_wd_down = -1;//存储wd在下限范围数据的下标
        float result;                 //最终结果
        string[] str = new string[30];
        bool isProject = false;//是否找到该物质

        /*通过化学物质名称查找化学物质*/
        for (int i = 0; i < chemContainer.yp.Count; i++)
        {//遍历所有物质
            if (chemContainer.yp[i].symbol == yp_Symple)  //如果存在该物质，则存储该物质溶解度相关数据
            {
                // a_rongjiedu is split on spaces and parentheses into alternating tokens,
                // solubility first and then its temperature. For example, "36 (20) 40 (40)" gives
                // 36, 20, 40, 40 once empty tokens are removed.
                str = chemContainer.yp[i].a_rongjiedu.Split(new char[3] { ' ', '(', ')' });
                isProject = true;
                break;
            }
        }
        // A substance that is not in the container gets a solubility of 0.
        if (!isProject)          //物质查询失败
        {
            UnityEngine.Debug.Log("yyy");
            return 0;
        }
        List<string> yrjd = new List<string>(str);
        for (int i = 0; i < yrjd.Count; i++)
        {
            if (yrjd[i] == "")
            {
                // Stepping i back after RemoveAt stops the next token, which shifts into this
                // slot, from being skipped when empty tokens are adjacent.
                yrjd.RemoveAt(i);
                i--;
            }
        }
        /*溶解度数据在小范围内，浮动溶解度返回*/
        for (int i = 1; i < yrjd.Count; i += 2)
        {			//i取奇数（温度数据位）
            // Temperatures sit at odd indexes and each solubility sits just before its
            // temperature.
            if (int.Parse(yrjd[i]) == H_wd)	//温度正好相等，直接返回对应溶解度
                return float.Parse(yrjd[i - 1]);
            else if (float.Parse(yrjd[i]) > H_wd)				//小范围温度大于反应温度
            {
                // Records the pair below and the pair above wd. If the first table temperature
                // already exceeds wd, the first solubility is returned instead of extrapolating.
                H_wd_down = i - 2;							//存储
                L_wd = i;
                if (i == 1)
                    return float.Parse(yrjd[0]);
                break;
            }
            // Reached once the last pair has been checked without finding a higher temperature, so
            // temperatures above the table return the last solubility.
            if (i + 2 > yrjd.Count)
            {		//温度超出数据范围，返回最后一组溶解度
                return float.Parse(yrjd[yrjd.Count - 2]);
            }
        }
        result = 0;
        if (L_wd != -1)
        {
            // Linear interpolation between the two pairs: with 36 at 20 and 40 at 40, wd 30 gives
            // (36 - 40) / (20 - 40) * (30 - 20) + 36 = 38.
            result = (float.Parse(yrjd[H_wd_down - 1]) - float.Parse(yrjd[L_wd - 1])) / (float.Parse(yrjd[H_wd_down]) - float.Parse(yrjd[L_wd])) * (H_wd - float.Parse(yrjd[H_wd_down])) + float.Parse(yrjd[H_wd_down - 1]);
            //(小范围下限溶解度-小范围上限溶解度)/（小范围下限温度-小范围上限温度）*（本次温度-小范围下限温度）+小范围下限溶解度
        }
        // A table with fewer than two tokens never enters the loop, so L_wd stays -1 and the
        // result is 0.
        return result;
    }
    #endregion

}
