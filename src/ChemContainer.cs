/*
 * Holds the contents of one lab vessel: a list yp of substances, plus fixed-size arrays whose
 * index i stores the amounts and extra state of yp[i], together with temperature, pressure,
 * capacity and reaction settings. The Add methods find an entry by symbol and wutai (or by a
 * symbol prefix), append it when it is missing and add moles into yp_mol. They raise
 * isAutoFanYingNeedUpdate when a substance appears or an emptied slot is refilled. The clear and
 * remove methods reset or shift those arrays, and GetPH derives a pH from the liquid H and OH
 * entries and all_yeti_tiji. Save and Load stream the container in one fixed field order, and Copy
 * takes most settings and amounts from another container.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Index i of every per-substance array (yp_mol, yp_zhiliang, chendian_mol, smoke_mol and the rest)
/// belongs to yp[i], so any code that inserts, removes or reorders entries must move the array
/// slots with it.
/// </summary>
public class ChemContainer
{
    //基本属性
    public LabObjectChem labObj;
    public LabObjectChem parentLabObj;
    public LabObjectChem sonLabObj;
    public int type;
    public string name;
    public float liquidV;
    public float wendu;
    public float wendu_old;
    public float wenduK;
    public float wenduChanged_Need_To_isAutoFanYingNeedUpdate_LastTime;
    public float fPa;
    public float fMaxV;
    public float fMaxSolidV;
    public bool isMiFeng;
    public int iHeatingType;
    public bool isAutoFanYing;
    /// <summary>
    /// The Add methods raise this when a substance is appended or an empty slot gets a positive
    /// amount, and ClearYP and Copy raise it too. It is saved and loaded, and nothing in this class
    /// lowers it.
    /// </summary>
    public bool isAutoFanYingNeedUpdate;
    public float fanYingSpeed;
    public float rongJieSpeed;
    public bool isHydrogenion;
    public bool isDissolving;
    //物质属性
    public List<ChemYP> yp;
    public List<string> yao_Pin_List = new List<string>();//试剂瓶所装药品名
    public float[] yp_zhiliang;
    public float[] yp_tiji;
    public float[] yp_mol;
    public string[] yp_zhiliang_bl;
    public string[] yp_mol_bl;
    public int[] iType;
    /// <summary>
    /// Marks a slot whose amount has already gone from zero to positive once, so the AddYP-style
    /// methods raise isAutoFanYingNeedUpdate for that slot only the first time; ClearYP and
    /// ClearSolid reset it, ClearLiquid does not.
    /// </summary>
    public bool[] bUpdated;
    //沉淀气体
    public float[] chendian_mol;
    public float[] chendian_mol_add;
    public float[] chendian_mol_reduce;
    public float[] smoke_mol;
    public float[] smoke_mol_add;
    public float[] smoke_mol_reduce;
    //沉淀气体其它属性
    public string[] strBL;
    //附属物
    public List<ChemFCS> fcs;
    public float qi_pao_molA;
    public float qi_pao_molB;
    public float psLeftTime;
    //常用属性
    public Color YeTi_Color;
    /// <summary>
    /// GetPH reads this as the liquid volume; within this class only ClearYP writes it, resetting
    /// it to zero, and Copy leaves it unchanged.
    /// </summary>
    public float all_yeti_tiji;
    public float all_qiti_mol;
    //所有药品的总物质的量
    public float all_mol { get { float sum = 0f; for (int i = 0; i < yp.Count; i++) sum += yp_mol[i]; return sum; } }
    public float all_qiti_tiji;
    public float all_guti_tiji;
    public float all_zhi_liang;
    public float all_fuli;
    public bool isInParentLiquid;
    public bool isInParentGas;
    public bool isInParentSolid;
    public bool isShowWDAndQY;
    public bool isCanBeSendYaoPin;

    // The per-substance arrays hold 300 entries (ClearYP and the Add methods count on that); Save
    // writes name and the strings, so they start empty rather than null.
    public ChemContainer()
    {
        name = ""; yp = new List<ChemYP>(); fcs = new List<ChemFCS>();
        isAutoFanYing = true; fanYingSpeed = 1f; rongJieSpeed = 1f; wendu = Lab3D.environmentT - Lab3D.standardT;
        yp_zhiliang = new float[300]; yp_tiji = new float[300]; yp_mol = new float[300]; yp_zhiliang_bl = new string[300]; yp_mol_bl = new string[300];
        iType = new int[300]; bUpdated = new bool[300]; strBL = new string[300];
        for (int i = 0; i < 300; i++) { yp_zhiliang_bl[i] = ""; yp_mol_bl[i] = ""; strBL[i] = ""; }
        chendian_mol = new float[300]; chendian_mol_add = new float[300]; chendian_mol_reduce = new float[300];
        smoke_mol = new float[300]; smoke_mol_add = new float[300]; smoke_mol_reduce = new float[300];
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public float GetPH()
    {
        // This default is returned unchanged when the liquid volume is at most 1e-10, or when the
        // H and OH amounts are equal, which includes a liquid holding neither.
        float ph = 7f; // 初始PH值

        float hMol = 0f;
        float ohMol = 0f;
        for (int i = 0; i < yp.Count; i++)
        {
            // Only entries in the liquid (the yeti states that pouring moves) count toward the
            // ions; every other entry is skipped.
            if (yp[i].wutai.StartsWith("yeti"))
            {
                // 只计算H离子和OH离子的浓度
                if (yp[i].symbol == "H")
                {
                    // This assigns rather than sums: if several liquid entries share the symbol,
                    // the last one in yp wins.
                    hMol = yp_mol[i];
                }
                if (yp[i].symbol == "OH")
                {
                    ohMol = yp_mol[i];
                }
            }
        }

        // 根据H离子和OH离子的浓度计算PH值
        if (all_yeti_tiji > 1e-10 && hMol != ohMol)
        {
            // An H amount takes precedence: when both ions are present only hMol is used and ohMol
            // is not subtracted. Example: hMol 0.001 with all_yeti_tiji 100 gives 0.001 / 0.1 =
            // 0.01, so pH 2.
            if (hMol > 0f)
            {
                ph = -Mathf.Log10(hMol / (all_yeti_tiji * 0.001f));
            }
            else if (ohMol > 0f)
            {
                // Example: ohMol 0.001 with all_yeti_tiji 100 gives 14 + log10(0.01) = 12. The
                // checks below keep an OH-only liquid above 7: a result of 0 or less becomes 8,
                // one in (0, 7] becomes 7.5.
                ph = 14f + Mathf.Log10(ohMol / (all_yeti_tiji * 0.001f));
                if (ph <= 0f)
                {
                    ph = 8f;
                }
                else if (ph <= 7f)
                {
                    ph = 7.5f;
                }
            }
            else
            {
                // Reached only when neither amount is positive but they differ, which needs a
                // negative amount.
                ph = 7f;
            }
            //上限
            if (ph > 14f)
            {
                ph = 14f;
            }
        }
        return ph;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void ClearYP()
    {
        // Unlike the other clear methods this resets all 300 slots, including ones past yp.Count,
        // as well as the volume and gas totals. strBL, fcs, yao_Pin_List, all_zhi_liang and
        // psLeftTime are left as they are.
        isAutoFanYingNeedUpdate = true;
        yp.Clear();
        for (int i = 0; i < 300; i++)
        {
            yp_zhiliang[i] = 0f;
            yp_tiji[i] = 0f;
            yp_mol[i] = 0f;
            yp_zhiliang_bl[i] = "";
            yp_mol_bl[i] = "";
            iType[i] = 0;
            bUpdated[i] = false;
            //沉淀气体
            chendian_mol[i] = 0f;
            chendian_mol_add[i] = 0f;
            chendian_mol_reduce[i] = 0f;
            smoke_mol[i] = 0f;
            smoke_mol_add[i] = 0f;
            smoke_mol_reduce[i] = 0f;
        }
        qi_pao_molA = 0f;
        qi_pao_molB = 0f;
        all_yeti_tiji = 0f;
        all_qiti_mol = 0f;
        all_qiti_tiji = 0f;
        all_guti_tiji = 0f;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void ClearLiquid()
    {
        // Zeroes the liquid entries' amounts but keeps them in yp, so indexes stay valid and a
        // later Add for the same substance and state lands in the same slot. bUpdated, the smoke
        // arrays and the totals are untouched and the update flag is not raised; because bUpdated
        // stays set, refilling such a slot through the AddYP-style methods does not raise it
        // either.
        for (int i = 0; i < yp.Count; i++)
        {
            if (yp[i].wutai.StartsWith("yeti"))
            {
                yp_zhiliang[i] = 0f;
                yp_tiji[i] = 0f;
                yp_mol[i] = 0f;
                yp_zhiliang_bl[i] = "";
                yp_mol_bl[i] = "";
                iType[i] = 0;
                //沉淀气体
                chendian_mol[i] = 0f;
                chendian_mol_add[i] = 0f;
                chendian_mol_reduce[i] = 0f;
            }
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void ClearSolid()
    {
        // Works like ClearLiquid for guti entries, but it also resets bUpdated and the smoke
        // arrays, so a refilled solid slot raises the update flag again.
        for (int i = 0; i < yp.Count; i++)
        {
            // Solids are the guti states, as pouring a solid reads them.
            if (yp[i].wutai.StartsWith("guti"))
            {
                yp_zhiliang[i] = 0f;
                yp_tiji[i] = 0f;
                yp_mol[i] = 0f;
                yp_zhiliang_bl[i] = "";
                yp_mol_bl[i] = "";
                iType[i] = 0;
                bUpdated[i] = false;
                //沉淀气体
                chendian_mol[i] = 0f;
                chendian_mol_add[i] = 0f;
                chendian_mol_reduce[i] = 0f;
                smoke_mol[i] = 0f;
                smoke_mol_add[i] = 0f;
                smoke_mol_reduce[i] = 0f;
            }
        }
    }

    // Removes entry i and shifts every later entry down with its amounts, as deleting a row in
    // _RongQiSetting_S does, so each index still describes the same substance.
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void RemoveYP(int i)
    {
        // After RemoveAt, yp.Count is already one less, so k + 1 reaches at most the old last
        // index. Only the amounts, their strings, iType and the chendian arrays move; bUpdated,
        // the smoke arrays and strBL keep their indexes, and the old last slot keeps its values.
        // Example: with three entries and i = 1, slot 1 takes slot 2's values and slot 2 still
        // holds them.
        yp.RemoveAt(i);
        for (int k = i; k < yp.Count; k++)
        {
            yp_zhiliang[k] = yp_zhiliang[k + 1];
            yp_tiji[k] = yp_tiji[k + 1];
            yp_mol[k] = yp_mol[k + 1];
            yp_zhiliang_bl[k] = yp_zhiliang_bl[k + 1];
            yp_mol_bl[k] = yp_mol_bl[k + 1];
            iType[k] = iType[k + 1];
            chendian_mol[k] = chendian_mol[k + 1];
            chendian_mol_add[k] = chendian_mol_add[k + 1];
            chendian_mol_reduce[k] = chendian_mol_reduce[k + 1];
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public int GetYPIndex(string symbol)
    {
        // Matches on symbol alone, so when the same symbol exists in two wutai states, which the
        // Add methods keep as separate entries, the first one in yp is returned.
        int i = 0;
        while (i < yp.Count)
        {
            if (yp[i].symbol == symbol)
            {
                return i;
            }
            i++;
        }
        //规定没找到就返回-1
        return -1;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public int GetFCSIndex(string name)
    {
        // The first ChemFCS with a matching name wins; later duplicates are never found.
        int i = 0;
        while (i < fcs.Count)
        {
            if (fcs[i].name == name)
            {
                return i;
            }
            i++;
        }
        //规定没找到就返回-1
        return -1;
    }


    //这个函数看名称就知道意思
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void AddYP_Ignore_SubWuTai(ChemYP newYP, float mol)
    {
        int i = 0;
        // Matches by prefix: the new symbol minus its last character is tested with StartsWith
        // against each existing symbol, whatever its wutai. So "AB1" joins the first entry
        // starting with "AB", such as "AB2". A one-character symbol gives an empty prefix that
        // matches entry 0, and an empty symbol makes Substring throw.
        while (i < yp.Count && !yp[i].symbol.StartsWith(newYP.symbol.Substring(0, newYP.symbol.Length - 1)))
        {
            i++;
        }
        // The scan stops at yp.Count, so i reaches 300 only when the list already holds 300
        // entries and none matched.
        if (i == 300)
        {
            Debug.LogError("容器已满！试剂溢出");
            return;
        }
        // Unlike the other Add methods this branch does not return: the new slot is zeroed and
        // then receives mol through the addition below, and iType and bUpdated keep whatever the
        // slot held.
        if (i == yp.Count)
        {
            isAutoFanYingNeedUpdate = true;
            yp.Add(newYP);
            yp_mol[yp.Count - 1] = 0f;
            yp_zhiliang[yp.Count - 1] = 0f;
            yp_tiji[yp.Count - 1] = 0f;
            yp_zhiliang_bl[yp.Count - 1] = "";
            yp_mol_bl[yp.Count - 1] = "";
            chendian_mol[yp.Count - 1] = 0f;
            chendian_mol_add[yp.Count - 1] = 0f;
            chendian_mol_reduce[yp.Count - 1] = 0f;
            smoke_mol[yp.Count - 1] = 0f;
            smoke_mol_add[yp.Count - 1] = 0f;
            smoke_mol_reduce[yp.Count - 1] = 0f;
        }
        else if (yp_mol[i] == 0f && mol > 0f)
        {
            isAutoFanYingNeedUpdate = true;
        }
        yp_mol[i] += mol;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void AddYP_By_ml(string symbol, float ml)
    {
        // The substance comes from the ChemCommon catalog, so the symbol must be known there; an
        // existing entry must match both its symbol and its wutai.
        ChemYP chemYP = ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(symbol)];
        int i = 0;
        while (i < yp.Count && !(yp[i].symbol == chemYP.symbol && yp[i].wutai == chemYP.wutai))
        {
            i++;
        }
        if (i == 300)
        {
            Debug.LogError("容器已满！试剂溢出");
            return;
        }
        // Example: 10 ml with midu 2 and fenziliang 40 gives 10 * 2 / 40 = 0.5 mol.
        float mol = ml * chemYP.midu / chemYP.fenziliang;
        if (i == yp.Count)
        {
            isAutoFanYingNeedUpdate = true;
            yp.Add(chemYP);
            yp_mol[yp.Count - 1] = mol;
            yp_zhiliang[yp.Count - 1] = 0f;
            yp_tiji[yp.Count - 1] = 0f;
            yp_zhiliang_bl[yp.Count - 1] = "";
            yp_mol_bl[yp.Count - 1] = "";
            chendian_mol[yp.Count - 1] = 0f;
            chendian_mol_add[yp.Count - 1] = 0f;
            chendian_mol_reduce[yp.Count - 1] = 0f;
            smoke_mol[yp.Count - 1] = 0f;
            smoke_mol_add[yp.Count - 1] = 0f;
            smoke_mol_reduce[yp.Count - 1] = 0f;
            return;
        }
        // The flag is raised only on the slot's first zero-to-positive change since bUpdated was
        // last cleared; later refills just add.
        if (yp_mol[i] == 0f && mol > 0f && !bUpdated[i])
        {
            isAutoFanYingNeedUpdate = true;
            bUpdated[i] = true;
        }
        yp_mol[i] += mol;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void AddYP_By_g(string symbol, float g)
    {
        ChemYP chemYP = ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(symbol)];
        int i = 0;
        while (i < yp.Count && !(yp[i].symbol == chemYP.symbol && yp[i].wutai == chemYP.wutai))
        {
            i++;
        }
        if (i == 300)
        {
            Debug.LogError("容器已满！试剂溢出");
            return;
        }
        // Example: 20 g with fenziliang 40 gives 0.5 mol.
        float mol = g / chemYP.fenziliang;
        if (i == yp.Count)
        {
            isAutoFanYingNeedUpdate = true;
            yp.Add(chemYP);
            yp_mol[yp.Count - 1] = mol;
            yp_zhiliang[yp.Count - 1] = 0f;
            yp_tiji[yp.Count - 1] = 0f;
            yp_zhiliang_bl[yp.Count - 1] = "";
            yp_mol_bl[yp.Count - 1] = "";
            chendian_mol[yp.Count - 1] = 0f;
            chendian_mol_add[yp.Count - 1] = 0f;
            chendian_mol_reduce[yp.Count - 1] = 0f;
            smoke_mol[yp.Count - 1] = 0f;
            smoke_mol_add[yp.Count - 1] = 0f;
            smoke_mol_reduce[yp.Count - 1] = 0f;
            return;
        }
        if (yp_mol[i] == 0f && mol > 0f && !bUpdated[i])
        {
            isAutoFanYingNeedUpdate = true;
            bUpdated[i] = true;
        }
        yp_mol[i] += mol;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void AddYP(string symbol, float mol)
    {
        // Follows the same search and flag rules as AddYP_By_ml, with the amount given directly in
        // mol.
        ChemYP chemYP = ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(symbol)];
        int i = 0;
        while (i < yp.Count && !(yp[i].symbol == chemYP.symbol && yp[i].wutai == chemYP.wutai))
        {
            i++;
        }
        if (i == 300)
        {
            Debug.LogError("容器已满！试剂溢出");
            return;
        }
        if (i == yp.Count)
        {
            isAutoFanYingNeedUpdate = true;
            yp.Add(chemYP);
            yp_mol[yp.Count - 1] = mol;
            yp_zhiliang[yp.Count - 1] = 0f;
            yp_tiji[yp.Count - 1] = 0f;
            yp_zhiliang_bl[yp.Count - 1] = "";
            yp_mol_bl[yp.Count - 1] = "";
            //沉淀气体
            chendian_mol[yp.Count - 1] = 0f;
            chendian_mol_add[yp.Count - 1] = 0f;
            chendian_mol_reduce[yp.Count - 1] = 0f;
            smoke_mol[yp.Count - 1] = 0f;
            smoke_mol_add[yp.Count - 1] = 0f;
            smoke_mol_reduce[yp.Count - 1] = 0f;
            return;
        }
        if (yp_mol[i] == 0f && mol > 0f && !bUpdated[i])
        {
            isAutoFanYingNeedUpdate = true;
            bUpdated[i] = true;
        }
        yp_mol[i] += mol;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void AddYP(ChemYP newYP, float mol)
    {
        int i = 0;
        // Uses the given ChemYP instead of a catalog lookup; matching is still on both symbol and
        // wutai.
        while (i < yp.Count && !(yp[i].symbol == newYP.symbol && yp[i].wutai == newYP.wutai))
        {
            i++;
        }
        if (i == 300)
        {
            Debug.LogError("容器已满！试剂溢出");
            return;
        }
        if (i == yp.Count)
        {
            isAutoFanYingNeedUpdate = true;
            yp.Add(newYP);
            yp_mol[yp.Count - 1] = mol;
            yp_zhiliang[yp.Count - 1] = 0f;
            yp_tiji[yp.Count - 1] = 0f;
            yp_zhiliang_bl[yp.Count - 1] = "";
            yp_mol_bl[yp.Count - 1] = "";
            //沉淀气体
            chendian_mol[yp.Count - 1] = 0f;
            chendian_mol_add[yp.Count - 1] = 0f;
            chendian_mol_reduce[yp.Count - 1] = 0f;
            smoke_mol[yp.Count - 1] = 0f;
            smoke_mol_add[yp.Count - 1] = 0f;
            smoke_mol_reduce[yp.Count - 1] = 0f;
            return;
        }
        if (yp_mol[i] == 0f && mol > 0f && !bUpdated[i])
        {
            // labObj is read only in this branch, so it must be set before an emptied slot is
            // refilled. For a free object the slot is still marked in bUpdated without raising the
            // flag, so later refills will not raise it either.
            if (!labObj.isFreeObject)
            {
                isAutoFanYingNeedUpdate = true;
            }
            bUpdated[i] = true;
        }
        yp_mol[i] += mol;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void Load(System.IO.BinaryReader br)
    {
        //基本属性
        type = br.ReadInt32();
        name = br.ReadString();
        liquidV = br.ReadSingle();
        wendu = br.ReadSingle();
        wendu_old = br.ReadSingle();
        wenduK = br.ReadSingle();
        fPa = br.ReadSingle();
        fMaxV = br.ReadSingle();
        isMiFeng = br.ReadBoolean();
        iHeatingType = br.ReadInt32();
        isAutoFanYing = br.ReadBoolean();
        isAutoFanYingNeedUpdate = br.ReadBoolean();
        fanYingSpeed = br.ReadSingle();
        rongJieSpeed = br.ReadSingle();
        isHydrogenion = br.ReadBoolean();
        isDissolving = br.ReadBoolean();
        //物质属性
        int ypCount = br.ReadInt32();
        for (int i = 0; i < ypCount; i++)
        {
            ChemYP chemYP = new ChemYP();
            chemYP.Load(br);
            yp.Add(chemYP);
            yp_zhiliang[i] = br.ReadSingle();
            yp_tiji[i] = br.ReadSingle();
            yp_mol[i] = br.ReadSingle();
            yp_zhiliang_bl[i] = br.ReadString();
            yp_mol_bl[i] = br.ReadString();
            iType[i] = br.ReadInt32();
            //沉淀气体
            chendian_mol[i] = br.ReadSingle();
            chendian_mol_add[i] = br.ReadSingle();
            chendian_mol_reduce[i] = br.ReadSingle();
            smoke_mol[i] = br.ReadSingle();
            smoke_mol_add[i] = br.ReadSingle();
            smoke_mol_reduce[i] = br.ReadSingle();
            //沉淀气体其它属性
            strBL[i] = br.ReadString();
        }
        //附属物
        int fcsCount = br.ReadInt32();
        for (int j = 0; j < fcsCount; j++)
        {
            ChemFCS chemFCS = new ChemFCS();
            chemFCS.Load(br);
            fcs.Add(chemFCS);
        }
        //显示状态属性显示与否
        isShowWDAndQY = br.ReadBoolean();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void Save(System.IO.BinaryWriter bw)
    {
        //基本属性
        bw.Write(type);
        bw.Write(name);
        bw.Write(liquidV);
        bw.Write(wendu);
        bw.Write(wendu_old);
        bw.Write(wenduK);
        bw.Write(fPa);
        bw.Write(fMaxV);
        bw.Write(isMiFeng);
        bw.Write(iHeatingType);
        bw.Write(isAutoFanYing);
        bw.Write(isAutoFanYingNeedUpdate);
        bw.Write(fanYingSpeed);
        bw.Write(rongJieSpeed);
        bw.Write(isHydrogenion);
        bw.Write(isDissolving);
        //物质属性
        bw.Write(yp.Count);
        for (int i = 0; i < yp.Count; i++)
        {
            yp[i].Save(bw);
            bw.Write(yp_zhiliang[i]);
            bw.Write(yp_tiji[i]);
            bw.Write(yp_mol[i]);
            // BinaryWriter.Write(string) throws on null, so null strings are replaced with "" in
            // the arrays themselves before writing; strBL gets no such guard.
            if (yp_zhiliang_bl[i] == null)
            {
                yp_zhiliang_bl[i] = "";
            }
            if (yp_mol_bl[i] == null)
            {
                yp_mol_bl[i] = "";
            }
            bw.Write(yp_zhiliang_bl[i]);
            bw.Write(yp_mol_bl[i]);
            bw.Write(iType[i]);
            //沉淀气体
            bw.Write(chendian_mol[i]);
            bw.Write(chendian_mol_add[i]);
            bw.Write(chendian_mol_reduce[i]);
            bw.Write(smoke_mol[i]);
            bw.Write(smoke_mol_add[i]);
            bw.Write(smoke_mol_reduce[i]);
            //沉淀气体其它属性
            bw.Write(strBL[i]);
        }
        //附属物
        bw.Write(fcs.Count);
        for (int i = 0; i < fcs.Count; i++)
        {
            fcs[i].Save(bw);
        }
        //显示状态属性显示与否
        bw.Write(isShowWDAndQY);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void Copy(ChemContainer from)
    {
        //基本属性
        wendu = from.wendu;
        wenduK = from.wenduK;
        type = from.type;
        name = from.name;
        liquidV = from.liquidV;
        isMiFeng = from.isMiFeng;
        iHeatingType = from.iHeatingType;
        isAutoFanYing = from.isAutoFanYing;
        isAutoFanYingNeedUpdate = from.isAutoFanYingNeedUpdate;
        fanYingSpeed = from.fanYingSpeed;
        rongJieSpeed = from.rongJieSpeed;
        isHydrogenion = from.isHydrogenion;
        isDissolving = from.isDissolving;
        fPa = from.fPa;
        fMaxV = from.fMaxV;
        //物质属性
        yp.Clear();
        int ypCount = from.yp.Count;
        for (int i = 0; i < ypCount; i++)
        {
            yp.Add(from.yp[i]);
            yp_zhiliang[i] = from.yp_zhiliang[i];
            yp_tiji[i] = from.yp_tiji[i];
            yp_mol[i] = from.yp_mol[i];
            yp_zhiliang_bl[i] = from.yp_zhiliang_bl[i];
            yp_mol_bl[i] = from.yp_mol_bl[i];
            bUpdated[i] = from.bUpdated[i];
            //沉淀气体其它属性
            strBL[i] = from.strBL[i];
        }
        //附属物
        fcs.Clear();
        int fcsCount = from.fcs.Count;
        for (int j = 0; j < fcsCount; j++)
        {
            // Each ChemFCS is duplicated into a new instance through ChemFCS.Copy rather than
            // being shared with from.
            ChemFCS chemFCS = new ChemFCS();
            chemFCS.Copy(from.fcs[j]);
            fcs.Add(chemFCS);
        }
        //显示状态属性显示与否
        isShowWDAndQY = from.isShowWDAndQY;
        // This overrides the value copied from from above, so a copied container always ends with
        // the update flag raised.
        isAutoFanYingNeedUpdate = true;
    }
}
