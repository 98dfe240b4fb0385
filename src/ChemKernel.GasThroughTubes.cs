/*
 * Keeps lab containers' gas in line with standard atmospheric pressure and records gas flow along
 * tubes, once per call, using the elapsed step time fStepTime. For each entry of
 * ChemCommon.logicDaoGuans, the method first handles the tube's own start container. It then walks
 * Lab3D.labObjs, venting gas from containers above Lab3D.standardAP through LabRongQi.SendYaoPin
 * and drawing environment gas into containers below it through AddYP. Finally it adds a step's
 * worth of gas to the tube's floatDates[1]. The container pass sits inside the tube loop, so it
 * runs once for each tube that reaches it, and not at all when the tube list is empty. State is
 * shared through the static tube list, Lab3D.labObjs, the static cursor Lab3D.FindEnumerator and
 * Lab3D.environmentQiTi.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using Valve.VR;

public static partial class ChemKernel
{
    /// <summary>
    /// 用在道管里面的
    /// </summary>
    /// <param name="fStepTime"></param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void SendQTByLogicDaoGuan(float fStepTime)
    {
        LabObjectChem labObjStart = null;
        LabObjectChem labObjEnd = null;

        // Tubes are processed in list order. A continue in any phase below skips only the rest of
        // the current tube's work, never later tubes.
        for (int i = 0; i < ChemCommon.logicDaoGuans.Count; i++)
        {
            // The as casts give null when an end is missing or is not a LabObjectChem. That turns
            // the start-container block off for this tube, but the container pass and flow
            // recording still run.
            labObjStart = ChemCommon.logicDaoGuans[i].labObj1 as LabObjectChem;
            labObjEnd = ChemCommon.logicDaoGuans[i].labObj2 as LabObjectChem;
        
            // Starts as daoGuan1's list. It is reassigned further down by daoGuan1LinkNO and again
            // when a JingJianShou source is found, so the list that finally receives flow depends
            // on the path taken.
            List<float> floatDates = ChemCommon.logicDaoGuans[i].daoGuan1.floatDates;;
        
            // 烧杯到烧杯
            // 气体从质量大的向质量小的
            // 液体从液位高的往低的
            if (labObjStart != null && labObjEnd != null && ChemCommon.logicDaoGuans[i].daoGuan1LinkNO == 1)
            {
                floatDates = ChemCommon.logicDaoGuans[i].daoGuan1.floatDates;

                // 修复一个导管把溶液或者固体从一个烧杯过继到另一个烧杯的bug
                if (labObjStart.name.StartsWith("ShuiCao") || labObjEnd.name.StartsWith("ShuiCao"))
                {
                    // These flags test the ends' gmeObj names, while the sealed branch below tests
                    // labObjStart's own name; the two checks are independent of each other.
                    bool labObjStartIsPlant = false;
                    bool labObjEndIsPlant = false;
                    if (labObjStart.gmeObj != null && labObjStart.gmeObj.name.StartsWith("Plant_plantting"))
                    {
                        labObjStartIsPlant = true;
                    }
                    if (labObjEnd.gmeObj != null && labObjEnd.gmeObj.name.StartsWith("Plant_plantting"))
                    {
                        labObjEndIsPlant = true;
                    }
        
                    // Start-container equalization in this ShuiCao path happens only when neither
                    // end holds a Plant_plantting gmeObj.
                    if (!labObjStartIsPlant && !labObjEndIsPlant)
                    {
                        // all_mol is the son container's all_yeti_tiji plus all_guti_tiji, read
                        // after UpdateChemContainer refreshes it. It counts as occupied space when
                        // the free gas volume is worked out, and stays 0 when there is no son
                        // container.
                        float all_mol = 0;
                        if (labObjStart.chemContainer.sonLabObj != null)
                        {
                            LabRongQi.UpdateChemContainer(labObjStart.chemContainer.sonLabObj.chemContainer);
                            all_mol = labObjStart.chemContainer.sonLabObj.chemContainer.all_yeti_tiji + labObjStart.chemContainer.sonLabObj.chemContainer.all_guti_tiji;
                        }
        
                        // Only a sealed (isMiFeng) start container is processed here. An open one
                        // gets no equalization in this path, and the continue keeps this tube from
                        // reaching the container pass.
                        if (labObjStart.chemContainer.isMiFeng)
                        {
                            // A sealed start container named Plant_plantting is equalized only
                            // while none of its linkedBys is a Lianjie link; one such link leaves
                            // it untouched.
                            if (labObjStart.name.StartsWith("Plant_plantting"))
                            {
                                bool isLinked = false;
                                for (int k = 0; k < labObjStart.linkedBys.Count; k++)
                                {
                                    if (labObjStart.linkedBys[k].linkType == Lab3D.CLinkType.Lianjie)
                                    {
                                        isLinked = true;
                                        break;
                                    }
                                }
                                if (!isLinked)
                                {
                                    float dP_mol2 = 0;
                                    // 从浮游生物向误差烧杯过继物质
                                    if (labObjStart.chemContainer.fPa > Lab3D.standardAP)
                                    {
                                        // V1 is the free space: fMaxV minus the solid, liquid and
                                        // son-container volume totals, with those totals scaled by
                                        // 1e-6 before subtracting. V2 is the volume all_qiti_mol
                                        // would fill at standardAP and the container's wenduK, by
                                        // the ideal gas relation V = nRT/P. The same calculation
                                        // recurs in every venting branch of this method.
                                        float V1 = labObjStart.chemContainer.fMaxV - (labObjStart.chemContainer.all_guti_tiji + labObjStart.chemContainer.all_yeti_tiji + all_mol) * 1e-6f;
                                        float V2 = (labObjStart.chemContainer.all_qiti_mol * Lab3D.standardR * labObjStart.chemContainer.wenduK / Lab3D.standardAP);
                                        // dV is the fraction of the gas that does not fit. For
                                        // example, V1 = 2 and V2 = 2.5 give dV = (2.5 − 2) / 2.5 =
                                        // 0.2, so one fifth of all_qiti_mol is treated as excess.
                                        float dV = (V2 - V1) / V2;
                                        // The excess moles (all_qiti_mol × dV) are converted to a
                                        // volume at standardT and standardAP and multiplied by
                                        // 1,000,000; the result is the amount passed to SendYaoPin
                                        // for release.
                                        dP_mol2 = labObjStart.chemContainer.all_qiti_mol * dV * Lab3D.standardR * Lab3D.standardT / Lab3D.standardAP * 1000000;
        
                                        // This branch always vents as Hybrid, whatever the liquid
                                        // content, unlike the branch for other sealed containers
                                        // below, which switches to H2O when liquid is present.
                                        LabRongQi.SendYaoPin(yp_symbols.Hybrid, labObjStart.chemContainer, null, dP_mol2);
                                    }
                                    else if (labObjStart.chemContainer.fPa < Lab3D.standardAP)
                                    {
                                        // 6.29 添加，自动释放响应环境的气体
                                        float V1 = labObjStart.chemContainer.fMaxV - (labObjStart.chemContainer.all_guti_tiji + labObjStart.chemContainer.all_yeti_tiji + all_mol) * 1e-6f;
                                        float V2 = (labObjStart.chemContainer.all_qiti_mol * Lab3D.standardR * labObjStart.chemContainer.wenduK / Lab3D.standardAP);
                                        // Gas is drawn in only when the free space V1 is larger
                                        // than the volume the present gas would fill at standard
                                        // pressure. Otherwise a low fPa leaves the container
                                        // unchanged.
                                        if (V1 > V2)
                                        {
                                            // nVV is the missing volume V1 − V2 divided by
                                            // standardV × 0.001, then multiplied by standardT /
                                            // wenduK. For example, V1 − V2 = 0.5 with standardV ×
                                            // 0.001 = 0.25 and wenduK equal to standardT gives nVV
                                            // = 2.
                                            float nVV = (V1 - V2) / (Lab3D.standardV * 0.001f) * (Lab3D.standardT / labObjStart.chemContainer.wenduK);
                                            // In the Air environment the whole nVV is added as N.
                                            // An environment value other than Air or Water adds
                                            // nothing.
                                            if (Lab3D.environmentQiTi == Lab3D.CEnvironmentQiTi.Air)
                                            {
                                                labObjStart.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.N)], nVV);
                                            }
                                            else if (Lab3D.environmentQiTi == Lab3D.CEnvironmentQiTi.Water)
                                            {
                                                // In the Water environment nVV is split by fixed
                                                // fractions that sum to 0.99969, so slightly less
                                                // than nVV is added in total: nVV = 1 gives 0.78 O,
                                                // 0.21 Other, 0.0094 N and 0.00029 Ar.
                                                float v1 = nVV * 0.78f;
                                                float v2 = nVV * 0.21f;
                                                float v3 = nVV * 0.0094f;
                                                float v4 = nVV * 0.00029f;
                                                labObjStart.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.O)], v1);
                                                labObjStart.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.Other)], v2);
                                                labObjStart.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.N)], v3);
                                                labObjStart.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.Ar)], v4);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Sealed start containers not named Plant_plantting are equalized
                                // with no link check; all_mol2 is computed the same way as
                                // all_mol.
                                float all_mol2 = 0;
                                if (labObjStart.chemContainer.sonLabObj != null)
                                {
                                    LabRongQi.UpdateChemContainer(labObjStart.chemContainer.sonLabObj.chemContainer);
                                    all_mol2 = labObjStart.chemContainer.sonLabObj.chemContainer.all_yeti_tiji + labObjStart.chemContainer.sonLabObj.chemContainer.all_guti_tiji;
                                }
        
                                // 从浮游生物向误差烧杯过继物质
                                if (labObjStart.chemContainer.fPa > Lab3D.standardAP)
                                {
                                    float V1 = labObjStart.chemContainer.fMaxV - (labObjStart.chemContainer.all_guti_tiji + labObjStart.chemContainer.all_yeti_tiji + all_mol2) * 1e-6f;
                                    float V2 = (labObjStart.chemContainer.all_qiti_mol * Lab3D.standardR * labObjStart.chemContainer.wenduK / Lab3D.standardAP);
                                    float dV = (V2 - V1) / V2;
                                    float dP_mol2 = labObjStart.chemContainer.all_qiti_mol * dV * Lab3D.standardR * Lab3D.standardT / Lab3D.standardAP * 1000000;
        
                                    // With more than 0.001 of liquid in the container the excess
                                    // leaves as H2O; otherwise it leaves as Hybrid.
                                    if (labObjStart.chemContainer.all_yeti_tiji > 0.001f)
                                    {
                                        LabRongQi.SendYaoPin(yp_symbols.H2O, labObjStart.chemContainer, null, dP_mol2);
                                    }
                                    else
                                    {
                                        LabRongQi.SendYaoPin(yp_symbols.Hybrid, labObjStart.chemContainer, null, dP_mol2);
                                    }
                                }
                                else if (labObjStart.chemContainer.fPa < Lab3D.standardAP)
                                {
                                    // Intake is skipped while the container's labRongQi is in the
                                    // isDaoZhiAndInWater state, so a low fPa there leaves it as it
                                    // is.
                                    if (!labObjStart.labRongQi.isDaoZhiAndInWater)
                                    {
                                        float V1 = labObjStart.chemContainer.fMaxV - (labObjStart.chemContainer.all_guti_tiji + labObjStart.chemContainer.all_yeti_tiji + all_mol2) * 1e-6f;
                                        float V2 = (labObjStart.chemContainer.all_qiti_mol * Lab3D.standardR * labObjStart.chemContainer.wenduK / Lab3D.standardAP);
                                        if (V1 > V2)
                                        {
                                            float nVV = (V1 - V2) / (Lab3D.standardV * 0.001f) * (Lab3D.standardT / labObjStart.chemContainer.wenduK);
                                            if (Lab3D.environmentQiTi == Lab3D.CEnvironmentQiTi.Air)
                                            {
                                                labObjStart.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.N)], nVV);
                                            }
                                            else if (Lab3D.environmentQiTi == Lab3D.CEnvironmentQiTi.Water)
                                            {
                                                float v1 = nVV * 0.78f;
                                                float v2 = nVV * 0.21f;
                                                float v3 = nVV * 0.0094f;
                                                float v4 = nVV * 0.00029f;
                                                labObjStart.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.O)], v1);
                                                labObjStart.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.Other)], v2);
                                                labObjStart.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.N)], v3);
                                                labObjStart.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.Ar)], v4);
                                            }
                                        }
        
                                    }
                                }
                            }
        
                        }
                    }
        
                    if (ChemCommon.logicDaoGuans[i].daoGuan1LinkNO == 1)
                    {
                        // Clears the flow recorded on daoGuan1, because this ShuiCao path never
                        // adds flow for the tube and the value would otherwise carry over from
                        // earlier steps.
                        ChemCommon.logicDaoGuans[i].daoGuan1.floatDates[1] = 0;
                    }
                    else
                    {
                        floatDates[1] = 0;
                    }
                    // Containers are still equalized in this step if another tube reaches the
                    // container pass, because that pass is not tied to a particular tube.
                    continue;
                }
                else
                {
                    // For a non-ShuiCao tube, the start container is equalized only while the
                    // tube's first end is not under liquid. isMiFeng is not checked here, so open
                    // and sealed start containers are both handled.
                    if (!ChemCommon.logicDaoGuans[i].isUnderLiquid1)
                    {
                        float all_mol = 0;
                        if (labObjStart.chemContainer.sonLabObj != null)
                        {
                            LabRongQi.UpdateChemContainer(labObjStart.chemContainer.sonLabObj.chemContainer);
                            all_mol = labObjStart.chemContainer.sonLabObj.chemContainer.all_yeti_tiji + labObjStart.chemContainer.sonLabObj.chemContainer.all_guti_tiji;
                        }
        
                        if (labObjStart.chemContainer.fPa > Lab3D.standardAP)
                        {
                            float V1 = labObjStart.chemContainer.fMaxV - (labObjStart.chemContainer.all_guti_tiji + labObjStart.chemContainer.all_yeti_tiji + all_mol) * 1e-6f;
                            float V2 = (labObjStart.chemContainer.all_qiti_mol * Lab3D.standardR * labObjStart.chemContainer.wenduK / Lab3D.standardAP);
                            float dV = (V2 - V1) / V2;
                            float dP_mol2 = labObjStart.chemContainer.all_qiti_mol * dV * Lab3D.standardR * Lab3D.standardT / Lab3D.standardAP * 1000000;
                            // Release is multiplied by labObjStart.fSwitch1; for example, an
                            // excess of 40 with fSwitch1 = 0.5 sends 20. The container pass below
                            // can reach this same container again in the same iteration.
                            LabRongQi.SendYaoPin(yp_symbols.Hybrid, labObjStart.chemContainer, null, dP_mol2 * labObjStart.fSwitch1);
                        }
                        else if (labObjStart.chemContainer.fPa < Lab3D.standardAP)
                        {
                            // 6.29 添加，自动释放响应环境的气体
                            float V1 = labObjStart.chemContainer.fMaxV - (labObjStart.chemContainer.all_guti_tiji + labObjStart.chemContainer.all_yeti_tiji + all_mol) * 1e-6f;
                            float V2 = (labObjStart.chemContainer.all_qiti_mol * Lab3D.standardR * labObjStart.chemContainer.wenduK / Lab3D.standardAP);
                            // This intake uses the same nVV formula and environment split as every
                            // other intake block, so a change to the amounts or composition has to
                            // be repeated in each copy.
                            if (V1 > V2)
                            {
                                float nVV = (V1 - V2) / (Lab3D.standardV * 0.001f) * (Lab3D.standardT / labObjStart.chemContainer.wenduK);
                                if (Lab3D.environmentQiTi == Lab3D.CEnvironmentQiTi.Air)
                                {
                                    labObjStart.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.N)], nVV);
                                }
                                else if (Lab3D.environmentQiTi == Lab3D.CEnvironmentQiTi.Water)
                                {
                                    float v1 = nVV * 0.78f;
                                    float v2 = nVV * 0.21f;
                                    float v3 = nVV * 0.0094f;
                                    float v4 = nVV * 0.00029f;
                                    labObjStart.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.O)], v1);
                                    labObjStart.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.Other)], v2);
                                    labObjStart.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.N)], v3);
                                    labObjStart.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.Ar)], v4);
                                }
                            }
                        }
                    }
        
                    if (ChemCommon.logicDaoGuans[i].daoGuan1LinkNO != 1)
                    {
                        if (!ChemCommon.logicDaoGuans[i].isUnderLiquid1)
                        {
                            floatDates = ChemCommon.logicDaoGuans[i].daoGuan1.floatDates;
                            floatDates[1] = 0;
                        }
        
                        continue;
                    }
                    else
                    {
                        // Clears daoGuan1's recorded flow before the later phases, which may add
                        // to it again in this same iteration.
                        ChemCommon.logicDaoGuans[i].daoGuan1.floatDates[1] = 0;
                    }
                }
            }
        
            labObjStart = null;
            labObjEnd = null;
        
            // Lab3D.FindEnumerator is a shared static cursor. Reassigning it restarts the walk
            // from the first object, and the loop depends on nothing else moving that cursor until
            // it finishes.
            Lab3D.FindEnumerator = Lab3D.labObjs.GetEnumerator();
            while (Lab3D.FindEnumerator.MoveNext())
            {
                LabObjectChem labObj = Lab3D.FindEnumerator.Current as LabObjectChem;
                // Entries that are not LabObjectChem come out of the as cast as null and are
                // skipped, along with isFreeObject ones.
                if (labObj != null && !labObj.isFreeObject)//空闲的溶质，不会进行处理。
                {
                    // P1 陪替压力
                    // P2 球体内部压力
                    if (!labObj.chemContainer.isMiFeng)//绝对密封，不会进行处理。
                    {
                        // Containers not in the isDaoZhi state always vent as Hybrid and take in
                        // environment gas whenever they are short of it.
                        if (!labObj.labRongQi.isDaoZhi)
                        {
                            float tiji_mol = 0;
                            //内部尚可以继续积累气体
                            if (labObj.chemContainer.sonLabObj != null)
                            {
                                // The son container is refreshed before its volumes are read, so
                                // the free space reflects its current liquid and solid. Without a
                                // son container, tiji_mol stays 0.
                                LabRongQi.UpdateChemContainer(labObj.chemContainer.sonLabObj.chemContainer);
                                tiji_mol = labObj.chemContainer.sonLabObj.chemContainer.all_yeti_tiji + labObj.chemContainer.sonLabObj.chemContainer.all_guti_tiji;
                            }
        
                            if (labObj.chemContainer.fPa > Lab3D.standardAP)
                            {
                                //释放气体
                                /// 实际质量
                                float V1 = labObj.chemContainer.fMaxV- (labObj.chemContainer.all_guti_tiji + labObj.chemContainer.all_yeti_tiji + tiji_mol) * 1E-6f  * 1;
                                float V2 = (labObj.chemContainer.all_qiti_mol*Lab3D.standardR*labObj.chemContainer.wenduK / Lab3D.standardAP);
                                /// 多余的质量
                                float dV = ((V2 - V1))/V2;
        
                                // Same excess calculation as for the start container; unlike the
                                // unlinked sealed branch further down, the amount is not scaled by
                                // fSwitch1 here.
                                float dP_mol2 = labObj.chemContainer.all_qiti_mol * dV   * Lab3D.standardR * Lab3D.standardT / Lab3D.standardAP * 1000000;
        
                                LabRongQi.SendYaoPin(yp_symbols.Hybrid, labObj.chemContainer, null, dP_mol2);
                            }
                            else if (labObj.chemContainer.fPa < Lab3D.standardAP)
                            {
                                //6.29 添加，自动释放响应环境的气体
                                float V1 = labObj.chemContainer.fMaxV - (labObj.chemContainer.all_guti_tiji + labObj.chemContainer.all_yeti_tiji + tiji_mol) * 1E-6f * 1;
                                float V2 = (labObj.chemContainer.all_qiti_mol * Lab3D.standardR * labObj.chemContainer.wenduK / Lab3D.standardAP);
                                if (V1 > V2)
                                {
                                    float nVV = (V1 - V2) / (Lab3D.standardV * 0.001f) * (Lab3D.standardT / labObj.chemContainer.wenduK);
                                    if (Lab3D.environmentQiTi == Lab3D.CEnvironmentQiTi.Air)
                                    {
                                        labObj.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.N)], nVV);
                                    }
                                    else if (Lab3D.environmentQiTi == Lab3D.CEnvironmentQiTi.Water)
                                    {
                                        float v1 = nVV * 0.78f;
                                        float v2 = nVV * 0.21f;
                                        float v3 = nVV * 0.0094f;
                                        float v4 = nVV * 0.00029f;
                                        labObj.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.O)], v1);
                                        labObj.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.Other)], v2);
                                        labObj.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.N)], v3);
                                        labObj.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.Ar)], v4);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // For an isDaoZhi container, Lab3DSetAPByR is called on its
                            // labRongQi's chemContainer before fPa is compared below.
                            LabObjectChem.Lab3DSetAPByR(container1: labObj.labRongQi.chemContainer);
                            //更改内部为0时候的压强
        
                            float tiji_mol = 0;
                            //内部尚可以继续积累气体
                            if (labObj.chemContainer.sonLabObj != null)
                            {
                                LabRongQi.UpdateChemContainer(labObj.chemContainer.sonLabObj.chemContainer);
                                tiji_mol = labObj.chemContainer.sonLabObj.chemContainer.all_yeti_tiji + labObj.chemContainer.sonLabObj.chemContainer.all_guti_tiji;
                            }
        
                            if (labObj.chemContainer.fPa > Lab3D.standardAP)
                            {
                                //释放气体
                                /// 实际质量
                                float V1 = labObj.chemContainer.fMaxV- (labObj.chemContainer.all_guti_tiji + labObj.chemContainer.all_yeti_tiji + tiji_mol) * 1E-6f * 1;
                                float V2 = (labObj.chemContainer.all_qiti_mol*Lab3D.standardR*labObj.chemContainer.wenduK / Lab3D.standardAP);
                                /// 多余的质量
                                float dV = ((V2 - V1))/V2;
        
                                float dP_mol2 = labObj.chemContainer.all_qiti_mol * dV  * Lab3D.standardR * Lab3D.standardT / Lab3D.standardAP * 1000000;
        
                                // As with the start container, liquid above 0.001 switches the
                                // vented substance from Hybrid to H2O.
                                if (labObj.chemContainer.all_yeti_tiji > 0.001f)
                                {
                                    LabRongQi.SendYaoPin(yp_symbols.H2O, labObj.chemContainer, null, dP_mol2);
                                }
                                else
                                {
                                    LabRongQi.SendYaoPin(yp_symbols.Hybrid, labObj.chemContainer, null, dP_mol2);
                                }
                            }
                            else if (labObj.chemContainer.fPa < Lab3D.standardAP && !labObj.labRongQi.isDaoZhiAndInWater)//12.19日，补充道治状态下，封闭空间内，水不要填充到器皿中。
                            {
                                //6.29 添加，自动释放响应环境的气体
                                float V1 = labObj.chemContainer.fMaxV - (labObj.chemContainer.all_guti_tiji + labObj.chemContainer.all_yeti_tiji + tiji_mol) * 1E-6f * 1;
                                float V2 = (labObj.chemContainer.all_qiti_mol * Lab3D.standardR * labObj.chemContainer.wenduK / Lab3D.standardAP);
                                if (V1 > V2)
                                {
                                    float nVV = (V1 - V2) / (Lab3D.standardV * 0.001f) * (Lab3D.standardT / labObj.chemContainer.wenduK);
                                    if (Lab3D.environmentQiTi == Lab3D.CEnvironmentQiTi.Air)
                                    {
                                        labObj.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.N)], nVV);
                                    }
                                    else if (Lab3D.environmentQiTi == Lab3D.CEnvironmentQiTi.Water)
                                    {
                                        float v1 = nVV * 0.78f;
                                        float v2 = nVV * 0.21f;
                                        float v3 = nVV * 0.0094f;
                                        float v4 = nVV * 0.00029f;
                                        labObj.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.O)], v1);
                                        labObj.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.Other)], v2);
                                        labObj.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.N)], v3);
                                        labObj.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.Ar)], v4);
                                    }
                                }
                            }
                        }
                    }
                    else//是误差烧杯的情况下：
                    {
                        // Sealed objects are handled only while free of Lianjie links. Those named
                        // Plant_plantting release their full excess as Hybrid, while other sealed
                        // objects have their release scaled by fSwitch1.
                        if (labObj.name.StartsWith("Plant_plantting"))
                        {
                            //如果是浮游生物的误差烧杯，需要断开之后才能过继产生氧气。
                            bool isLian = false;
                            // A single Lianjie link is enough to skip the object, so the search
                            // stops at the first one found.
                            foreach (Lab3D.LinkedBy link in labObj.linkedBys)
                            {
                                if (link.linkType == Lab3D.CLinkType.Lianjie)
                                {
                                    isLian = true;
                                    break;
                                }
                            }
                            if (!isLian)
                            {
                                float tiji_mol = 0;
                                //内部尚可以继续积累气体
                                if (labObj.chemContainer.sonLabObj != null)
                                {
                                    LabRongQi.UpdateChemContainer(labObj.chemContainer.sonLabObj.chemContainer);
                                    tiji_mol = labObj.chemContainer.sonLabObj.chemContainer.all_yeti_tiji + labObj.chemContainer.sonLabObj.chemContainer.all_guti_tiji;
                                }
        
                                if (labObj.chemContainer.fPa > Lab3D.standardAP)
                                {
                                    //释放气体
                                    /// 实际质量
                                    float V1 = labObj.chemContainer.fMaxV - (labObj.chemContainer.all_guti_tiji + labObj.chemContainer.all_yeti_tiji + tiji_mol) * 1E-6f * 1;
                                    float V2 = (labObj.chemContainer.all_qiti_mol * Lab3D.standardR * labObj.chemContainer.wenduK / Lab3D.standardAP);
                                    /// 多余的质量
                                    float dV = ((V2 - V1)) / V2;
        
                                    float dP_mol2 = labObj.chemContainer.all_qiti_mol * dV * Lab3D.standardR * Lab3D.standardT / Lab3D.standardAP * 1000000;
        
                                    LabRongQi.SendYaoPin(yp_symbols.Hybrid, labObj.chemContainer, null, dP_mol2);
                                }
                                else if (labObj.chemContainer.fPa < Lab3D.standardAP)
                                {
                                    //6.29 添加，自动释放响应环境的气体
                                    float V1 = labObj.chemContainer.fMaxV - (labObj.chemContainer.all_guti_tiji + labObj.chemContainer.all_yeti_tiji + tiji_mol) * 1E-6f * 1;
                                    float V2 = (labObj.chemContainer.all_qiti_mol * Lab3D.standardR * labObj.chemContainer.wenduK / Lab3D.standardAP);
                                    if (V1 > V2)
                                    {
                                        float nVV = (V1 - V2) / (Lab3D.standardV * 0.001f) * (Lab3D.standardT / labObj.chemContainer.wenduK);
                                        if (Lab3D.environmentQiTi == Lab3D.CEnvironmentQiTi.Air)
                                        {
                                            labObj.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.N)], nVV);
                                        }
                                        else if (Lab3D.environmentQiTi == Lab3D.CEnvironmentQiTi.Water)
                                        {
                                            float v1 = nVV * 0.78f;
                                            float v2 = nVV * 0.21f;
                                            float v3 = nVV * 0.0094f;
                                            float v4 = nVV * 0.00029f;
                                            labObj.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.O)], v1);
                                            labObj.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.Other)], v2);
                                            labObj.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.N)], v3);
                                            labObj.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.Ar)], v4);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Same Lianjie test as above, applied to sealed objects of any other
                            // name.
                            bool isSSS = false;
                            foreach (Lab3D.LinkedBy link in labObj.linkedBys)
                            {
                                if (link.linkType == Lab3D.CLinkType.Lianjie)
                                {
                                    isSSS = true;
                                    break;
                                }
                            }
                            if (!isSSS)
                            {
                                float tiji_mol = 0;
                                //内部尚可以继续积累气体
                                if (labObj.chemContainer.sonLabObj != null)
                                {
                                    LabRongQi.UpdateChemContainer(labObj.chemContainer.sonLabObj.chemContainer);
                                    tiji_mol = labObj.chemContainer.sonLabObj.chemContainer.all_yeti_tiji + labObj.chemContainer.sonLabObj.chemContainer.all_guti_tiji;
                                }
        
                                if (labObj.chemContainer.fPa > Lab3D.standardAP)
                                {
                                    //释放气体
                                    /// 实际质量
                                    float V1 = labObj.chemContainer.fMaxV - (labObj.chemContainer.all_guti_tiji + labObj.chemContainer.all_yeti_tiji + tiji_mol) * 1E-6f * 1;
                                    float V2 = (labObj.chemContainer.all_qiti_mol * Lab3D.standardR * labObj.chemContainer.wenduK / Lab3D.standardAP);
                                    /// 多余的质量
                                    float dV = ((V2 - V1)) / V2;
        
                                    float dP_mol2 = labObj.chemContainer.all_qiti_mol * dV * Lab3D.standardR * Lab3D.standardT / Lab3D.standardAP * 1000000;
        
                                    // Unlike the Plant_plantting branch, the release is multiplied
                                    // by this object's fSwitch1, so an fSwitch1 of 0 keeps the gas
                                    // in.
                                    LabRongQi.SendYaoPin(yp_symbols.Hybrid, labObj.chemContainer, null, dP_mol2 * labObj.fSwitch1);
                                }
                                else if (labObj.chemContainer.fPa < Lab3D.standardAP)
                                {
                                    //6.29 添加，自动释放响应环境的气体
                                    float V1 = labObj.chemContainer.fMaxV - (labObj.chemContainer.all_guti_tiji + labObj.chemContainer.all_yeti_tiji + tiji_mol) * 1E-6f * 1;
                                    float V2 = (labObj.chemContainer.all_qiti_mol * Lab3D.standardR * labObj.chemContainer.wenduK / Lab3D.standardAP);
                                    if (V1 > V2)
                                    {
                                        float nVV = (V1 - V2) / (Lab3D.standardV * 0.001f) * (Lab3D.standardT / labObj.chemContainer.wenduK);
                                        if (Lab3D.environmentQiTi == Lab3D.CEnvironmentQiTi.Air)
                                        {
                                            labObj.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.N)], nVV);
                                        }
                                        else if (Lab3D.environmentQiTi == Lab3D.CEnvironmentQiTi.Water)
                                        {
                                            float v1 = nVV * 0.78f;
                                            float v2 = nVV * 0.21f;
                                            float v3 = nVV * 0.0094f;
                                            float v4 = nVV * 0.00029f;
                                            labObj.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.O)], v1);
                                            labObj.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.Other)], v2);
                                            labObj.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.N)], v3);
                                            labObj.chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(yp_symbols.Ar)], v4);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        
            labObjStart = null;
            labObjEnd = null;
        
            // Picks the flow list of the tube end given by daoGuan1LinkNO: 1 selects daoGuan1, any
            // other value selects daoGuan2.
            if (ChemCommon.logicDaoGuans[i].daoGuan1LinkNO == 1)
            {
                floatDates = ChemCommon.logicDaoGuans[i].daoGuan1.floatDates;
            }
            else
            {
                floatDates = ChemCommon.logicDaoGuans[i].daoGuan2.floatDates;
            }
        
            // This test is reached only when the start-container block did not run, meaning an end
            // was not a LabObjectChem or daoGuan1LinkNO was not 1. A ShuiCao second end then feeds
            // flow from that object's floatDates[0].
            if (ChemCommon.logicDaoGuans[i].labObj2 != null && ChemCommon.logicDaoGuans[i].labObj2.name.StartsWith("ShuiCao"))
            {
                // 植物容器里面排出氧气。
                // 方法要改进为用导管的transform直接上去，然后自然而然到暴露出来的管子末端释放出来。
                // 不能单纯地使用前后的物质结果，才到释放
        
                float di_yp = ChemCommon.logicDaoGuans[i].labObj2.floatDates[0] * Lab3D.ZYPSpeed;
                // di_yp is labObj2.floatDates[0] × Lab3D.ZYPSpeed. While the tube's first end is
                // out of liquid, it is scaled by fStepTime / 5 and added to floatDates[1]; for
                // example, 2 × 0.5 = 1 with fStepTime 0.02 adds 0.004.
                if (!ChemCommon.logicDaoGuans[i].isUnderLiquid1)
                {
                    // floatDates[2] is forced to 1 when it is zero or negative and is left alone
                    // when already positive.
                    if (floatDates[2] <= 0) floatDates[2] = 1;
                    di_yp *= fStepTime * 1f / 5f;
                    floatDates[1] += di_yp;
                }
                else
                {
                    floatDates[1] = 0;
                }
                // send_mol1 receives di_yp in both cases: scaled by fStepTime / 5 when out of
                // liquid, unscaled when under liquid.
                ChemCommon.logicDaoGuans[i].send_mol1 = di_yp;
                // This continue skips the JingJianShou search and the final clearing, so
                // floatDates[1] keeps accumulating across calls while the tube stays out of
                // liquid.
                continue;
            }
        
            // send_mol1 is 0 for every tube that gets this far, and nothing below sets it again.
            ChemCommon.logicDaoGuans[i].send_mol1 = 0;
        
            // A second walk over Lab3D.labObjs, restarting the shared cursor, looks for an object
            // named JingJianShou that has no DaoGuanShang or DaoGuanXia link. The first one that
            // passes the pressure test feeds this tube.
            Lab3D.FindEnumerator = Lab3D.labObjs.GetEnumerator();
            LabObjectChem chemObj = null;
            // isFlowAdded tells the final step whether to keep the value just added to daoGuan1's
            // floatDates[1].
            bool isFlowAdded = false;
            while (Lab3D.FindEnumerator.MoveNext())
            {
                LabObjectChem labObj = Lab3D.FindEnumerator.Current as LabObjectChem;
                if (labObj != null && labObj.name.StartsWith("JingJianShou"))
                {
                    List<Lab3D.LinkedBy> linkedBys = labObj.linkedBys;
                    bool isNoLink = true;
                    // The loop does not break early; any one DaoGuanShang or DaoGuanXia link marks
                    // the object as linked, and linked objects are passed over.
                    for (int j = 0; j < linkedBys.Count; j++)
                    {
                        if (linkedBys[j].linkType == Lab3D.CLinkType.DaoGuanShang ||
                            linkedBys[j].linkType == Lab3D.CLinkType.DaoGuanXia)
                        {
                            isNoLink = false;
                        }
                    }
        
                    if (isNoLink)
                    {
                        // Flow from a JingJianShou source is always written to daoGuan1's list,
                        // whatever daoGuan1LinkNO selected above.
                        floatDates = ChemCommon.logicDaoGuans[i].daoGuan1.floatDates;;
        
                        chemObj = labObj;
        
                        // Lab3DSetAPByR runs on the reactTankControl's container before this
                        // object's fPa is read below.
                        LabObjectChem.Lab3DSetAPByR(container1: chemObj.reactTankControl.chemContainer);
        
                        float allchemmol = 0;
                        if (labObj.chemContainer.sonLabObj != null)
                        {
                            LabRongQi.UpdateChemContainer(labObj.chemContainer.sonLabObj.chemContainer);
                            allchemmol = labObj.chemContainer.sonLabObj.chemContainer.all_yeti_tiji + labObj.chemContainer.sonLabObj.chemContainer.all_guti_tiji;
                        }
        
                        // v1 is the free space left after solids, liquids and the son container's
                        // volumes, computed as in the equalization branches.
                        float v1 = chemObj.chemContainer.fMaxV - (chemObj.chemContainer.all_guti_tiji + chemObj.chemContainer.all_yeti_tiji + allchemmol * 1) * 1E-6f;
        
                        float mP = chemObj.chemContainer.fPa;
        
                        // v2 is all_qiti_mol × standardR × wenduK divided by (fPa + standardAP)
                        // and then doubled. With fPa equal to standardAP it equals nRT /
                        // standardAP; with fPa at 0 it is twice that.
                        float v2 = (chemObj.chemContainer.all_qiti_mol * Lab3D.standardR * chemObj.chemContainer.wenduK / (mP + Lab3D.standardAP) * 2);
        
                        if (v1 > v2)
                        {
                            // When the free space exceeds v2 this source sends nothing, and the
                            // search moves on to the next JingJianShou object.
                            continue;
                        }
        
                        // Unlike the venting branches, no excess fraction is taken: the whole
                        // all_qiti_mol is converted at standardT and standardAP and multiplied by
                        // 1,000,000. The source container itself is not changed here; only the
                        // tube's floatDates[1] records the amount.
                        float dP_mol2 = chemObj.chemContainer.all_qiti_mol *  Lab3D.standardR * Lab3D.standardT / Lab3D.standardAP * 1000000;
        
                        if (!ChemCommon.logicDaoGuans[i].isUnderLiquid1)
                        {
                            if (floatDates[2] <= 0) floatDates[2] = 1;
        
                            // The per-step share is fStepTime / 5 of that amount; for example, 500
                            // with fStepTime 0.02 adds 2.
                            dP_mol2 *= (fStepTime * 1f / 5f);
        
                            floatDates[1] += dP_mol2;
                            isFlowAdded = true;
                        }
                        else
                        {
                            floatDates[1] = 0;
                        }
        
                        // The search ends at the first unlinked source that passes the pressure
                        // test, whether flow was added or cleared because the tube end is under
                        // liquid.
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }
            }
            // Every tube that reaches this point ends the step with floatDates[1] at zero on its
            // linked end, unless gas flow was just recorded on it.
            if (ChemCommon.logicDaoGuans[i].daoGuan1LinkNO == 1)
            {
                if (!isFlowAdded) ChemCommon.logicDaoGuans[i].daoGuan1.floatDates[1] = 0;
            }
            else
            {
                // When daoGuan1LinkNO is not 1, daoGuan2's value is cleared unconditionally, while
                // any flow added above stays on daoGuan1's list.
                ChemCommon.logicDaoGuans[i].daoGuan2.floatDates[1] = 0;
            }
        }
    }
}
