/*
 * Moves chemical amounts between ChemContainer objects and discards whatever no longer fits.
 * SendYaoPin moves a volume share of one phase (liquid, solid or gas), and SendYPBySymbol moves a
 * mole amount of one species. Both add missing species to the target's per-species arrays, mix the
 * target temperature by mass, refresh both containers and run DealYiChu on the target. DealYiChu
 * checks the volumes against capacity and calls SendYaoPin with a null target to throw away the
 * excess. A null target triggers no further overflow check, so the chain ends there. RGB2HSL is a
 * standalone colour conversion helper.
 */
using UnityEngine;

public partial class LabRongQi : MonoBehaviour
{
    //超出容量，移出溢出部分
    public int DealYiChu(LabObjectChem labObj)
    {
        // Result is a bit mask: 1 means liquid overflowed, 2 means solid overflowed, 3 means both,
        // 0 means neither.
        int type = 0;
        // Capacity is multiplied by 1,000,000 so it can be compared with the labRongQi volumes
        // below.
        float liquidMaxV = labObj.chemContainer.fMaxV * 1000000f;
        float solidMaxV = 0;
        // A solid capacity of zero means solids share the liquid capacity.
        if (labObj.chemContainer.fMaxSolidV == 0)
        {
            solidMaxV = liquidMaxV;
        }
        else
        {
            solidMaxV = labObj.chemContainer.fMaxSolidV * 1000000f;
        }
        // The 0.01 margin makes overflow handling start just before the container is exactly full.
        if (labObj.labRongQi.liquidV > liquidMaxV - 0.01f)
        {
            float delTi1 = (liquidMaxV - labObj.chemContainer.all_yeti_tiji) * liquidMaxV - labObj.chemContainer.all_guti_tiji * labObj.chemContainer.all_yeti_tiji;
            delTi1 = delTi1 / (-liquidMaxV - labObj.chemContainer.all_guti_tiji) + 0.0101f;
            if (delTi1 > 0)
            {
                // A null target means the liquid is removed from the container and goes nowhere.
                SendYaoPin(YanWuManage.inst.YP_CHEMICAL, labObj.chemContainer, null, delTi1);
                type = 1;
                Debug.Log(labObj.name + " 溢出液体:" + delTi1);
            }
        }
        if (labObj.labRongQi.solidV > solidMaxV - 0.01f)
        {

            // Excess solid plus the margin: solidV 52 against a max of 50 gives 2.0101.
            float delTi5 = labObj.labRongQi.solidV - solidMaxV + 0.0101f;
            if (delTi5 > 0)
            {
                // Only half of the computed solid excess is sent out.
                SendYaoPin(YanWuManage.inst.YP_Drug, labObj.chemContainer, null, delTi5 / 2f);
                type += 2;
                Debug.Log("溢出固体:" + delTi5);
            }
        }
        return type;
    }

    /// <summary>
    /// Converts RGB to hue, saturation and lightness. H is a fraction of a full turn in 0..1. Pure
    /// red (1,0,0) gives H 0, S 1, L 0.5. Pure green gives H 1/3.
    /// </summary>
    private static void RGB2HSL(Color AColor, out float H, out float S, out float L)
    {
        H = 0f;
        S = 0f;
        L = 0f;

        float R = AColor.r;
        float G = AColor.g;
        float B = AColor.b;

        float maxValue = Mathf.Max(R, Mathf.Max(G, B));
        float minValue = Mathf.Min(R, Mathf.Min(G, B));

        float subValue = maxValue - minValue;

        L = (maxValue + minValue) / 2;

        // Grey colours (equal channels) have no hue or saturation, and returning here avoids
        // dividing by zero below.
        if (subValue == 0)
        {
            H = 0f;
            S = 0;
            return;
        }
        else if (L < 0.5)
        {
            S = subValue / (maxValue + minValue);
        }
        else
        {
            S = subValue / (2 - maxValue - minValue);
        }

        // Each channel's distance from the max is scaled into a sixth of the hue circle. The max
        // channel then picks the sector offset of 0, 1/3 or 2/3.
        float delR = ((maxValue - R) / 6f + subValue / 2f) / subValue;
        float delG = ((maxValue - G) / 6f + subValue / 2f) / subValue;
        float delB = ((maxValue - B) / 6f + subValue / 2f) / subValue;

        if (R == maxValue)
        {
            H = delB - delG;
        }
        else if (G == maxValue)
        {
            H = 1 / 3f + delR - delB;
        }
        else if (B == maxValue)
        {
            H = 2 / 3f + delG - delR;
        }

        // Wraps the hue back into 0..1.
        if (H < 0)
        {
            H += 1;
        }
        if (H > 1)
        {
            H -= 1;
        }
    }



    /// <summary>
    /// Moves up to mol moles of the first species in from whose symbol matches. Returns that
    /// species' index in to, or -1 if from has no such symbol.
    /// </summary>
    public static int SendYPBySymbol(string symbol, ChemContainer from, ChemContainer to, float mol, bool isUpdateFrom = true)
    {
        int j, k;

        // A negative mol is only logged; execution continues.
        if (mol < 0)
        {
            Debug.LogError("SendYaoPin error 待传药品molV为0");
        }

        float delMol = 0;
        float mass = 0;

        for (k = 0; k < from.yp.Count; k++)
        {
            if (from.yp[k].symbol == symbol)
            {
                // Never moves more than from actually holds.
                if (mol < from.yp_mol[k])
                {
                    delMol = mol;
                }
                else
                {
                    delMol = from.yp_mol[k];
                }

                from.yp_mol[k] -= delMol;
                // Smoke moles move along with the species, capped at the amount moved.
                if (from.smoke_mol[k] > delMol)
                {
                    mass = delMol;
                }
                else
                {
                    mass = from.smoke_mol[k];
                }
                from.smoke_mol[k] -= mass;

                // The target entry is matched by symbol only, without checking wutai.
                for (j = 0; j < to.yp.Count; j++)
                {
                    if (from.yp[k].symbol == to.yp[j].symbol)
                    {
                        break;
                    }
                }//j

                // Not found: the species is appended and its slots in every parallel per-species
                // array are zeroed. Index j then equals the new last index.
                if (j == to.yp.Count)
                {
                    to.isAutoFanYingNeedUpdate = true;
                    to.yp.Add(from.yp[k]);
                    to.yp_mol[to.yp.Count - 1] = 0;
                    to.yp_zhiliang[to.yp.Count - 1] = 0;
                    to.yp_tiji[to.yp.Count - 1] = 0;
                    to.yp_zhiliang_bl[to.yp.Count - 1] = "";
                    to.yp_mol_bl[to.yp.Count - 1] = "";
                    to.chendian_mol[to.yp.Count - 1] = 0;
                    to.chendian_mol_add[to.yp.Count - 1] = 0;
                    to.chendian_mol_reduce[to.yp.Count - 1] = 0;
                    to.smoke_mol[to.yp.Count - 1] = 0;
                    to.smoke_mol_add[to.yp.Count - 1] = 0;
                    to.smoke_mol_reduce[to.yp.Count - 1] = 0;
                }
                else if (to.yp_mol[j] == 0 && delMol > 0)
                {
                    to.isAutoFanYingNeedUpdate = true;
                }

                to.yp_mol[j] += delMol;
                to.smoke_mol[j] += mass;

                // The container's own mass (labObj.mass / 4 * 1000) counts as heat capacity. If it
                // is not positive, it falls back to 0.1.
                float meterMass = to.labObj.mass / 4f * 1000;
                if (meterMass <= 0)
                {
                    Debug.LogError("SendYaoPin设备总质量超过100%");
                    meterMass = 0.1f;
                }
                float zhiliang = from.yp[k].fenziliang * delMol;
                float zhiliang2 = meterMass + to.all_zhi_liang;
                // Mass-weighted average: 10 units at 80 mixed into 30 units at 20 gives (800 +
                // 600) / 40 = 35.
                to.wendu = (zhiliang * from.wendu + zhiliang2 * to.wendu) / (zhiliang + zhiliang2);

                if (isUpdateFrom)
                {
                    // Callers may skip refreshing the source, for example to batch several
                    // transfers.
                    UpdateChemContainer(from, 0);
                }
                UpdateChemContainer_Sub(to);

                // The target is sub-updated first, then overflow is removed, then it is fully
                // updated.
                to.labObj.labRongQi.DealYiChu(to.labObj);

                UpdateChemContainer(to, 0);

                return j;
            }// symbol
        }//k
        return -1;
    }



    //按成分传送药品时的类型：液体
    public static readonly string YaoPinChengFenClassName = LabChemContainer.YAO_PING_YE_TI;

    /// <summary>
    /// Moves a share of every species in the chosen phase. The share is ml divided by that phase's
    /// total volume, capped at 1, and is applied to each species' moles.
    /// </summary>
    public static void SendYaoPin(string sendType, ChemContainer from, ChemContainer to, float ml)
    {
        // 化学容器中符合物态的物质，按体积比例射出设定量
        int i = 0;
        float per = 0;//比例
        int j = 0;

        float zhiliang = 0;

        float delTi = 0;
        float zhiliang2 = 0;
        float meterMass = 0;

        if (ml < 0)
        {
            Debug.LogError("SendYaoPin error 待传体积小于0");
        }
        per = 0;

        // Example: ml 20 from 80 of liquid gives per 0.25. An unrecognised sendType leaves per at
        // 0 and matches no species.
        if (sendType == YanWuManage.inst.YP_CHEMICAL)
        {
            if (ml > from.all_yeti_tiji)
            {
                per = 1;
            }
            else
            {
                per = ml / from.all_yeti_tiji;
            }
        }
        else if (sendType == YanWuManage.inst.YP_Drug)
        {
            if (ml > from.all_guti_tiji)
            {
                per = 1;
            }
            else
            {
                per = ml / from.all_guti_tiji;
            }
        }
        else if (sendType == "yp_qiti")
        {
            if (ml > from.all_qiti_tiji)
            {
                per = 1;
            }
            else
            {
                per = ml / from.all_qiti_tiji;
            }
        }

        for (i = 0; i < from.yp.Count; i++)
        {
            string wutai = from.yp[i].wutai;
            // Liquid means one of the five listed yeti forms. Solid and gas match by prefix.
            bool isSend = (sendType == YanWuManage.inst.YP_CHEMICAL &&
                (wutai == "yeti" || wutai == "yeti_rongye" || wutai == "yeti_xuanzhuo" || wutai == "yeti_ruzhuo" || wutai == "yeti_niantai"))
                || (sendType == YanWuManage.inst.YP_Drug && wutai.StartsWith("guti"))
                || (sendType == "yp_qiti" && wutai.StartsWith("qiti"));
            if (!isSend)
            {
                continue;
            }

            // Despite its name, delTi holds moles: a species with 4 mol at per 0.25 sends 1 mol.
            delTi = from.yp_mol[i] * per;

            // With a null target the share simply leaves from, which is how DealYiChu discards
            // overflow.
            if (to != null)
            {
                for (j = 0; j < to.yp.Count; j++)
                {
                    // Here a target entry must match both symbol and wutai, so the same substance
                    // in another state gets its own entry.
                    if (from.yp[i].symbol == to.yp[j].symbol && from.yp[i].wutai == to.yp[j].wutai)
                    {
                        break;
                    }
                }//j

                if (j == to.yp.Count)
                {
                    to.isAutoFanYingNeedUpdate = true;
                    to.yp.Add(from.yp[i]);
                    to.yp_mol[to.yp.Count - 1] = 0;
                    to.yp_zhiliang[to.yp.Count - 1] = 0;
                    to.yp_tiji[to.yp.Count - 1] = 0;
                    to.yp_zhiliang_bl[to.yp.Count - 1] = "";
                    to.yp_mol_bl[to.yp.Count - 1] = "";
                    to.chendian_mol[to.yp.Count - 1] = 0;
                    to.chendian_mol_add[to.yp.Count - 1] = 0;
                    to.chendian_mol_reduce[to.yp.Count - 1] = 0;
                    to.smoke_mol[to.yp.Count - 1] = 0;
                    to.smoke_mol_add[to.yp.Count - 1] = 0;
                    to.smoke_mol_reduce[to.yp.Count - 1] = 0;
                }
                else if (to.yp_mol[j] == 0 && to.bUpdated[j] == false && delTi > 0)
                {
                    to.isAutoFanYingNeedUpdate = true;
                    to.bUpdated[j] = true;
                }

                to.yp_mol[j] += delTi;
                // Precipitate and smoke moles are carried over only for plain "guti" entries.
                if (to.yp[j].wutai == "guti")
                {
                    to.chendian_mol[j] += from.chendian_mol[i] * per;
                    to.chendian_mol_add[j] += from.chendian_mol[i] * per;
                    to.smoke_mol[j] += from.smoke_mol[i] * per;
                }

                meterMass = to.labObj.mass / 4f * 1000;
                if (meterMass <= 0)
                {
                    Debug.LogError("SendYaoPin设备总质量超过100%");
                    meterMass = 0.1f;
                }
                zhiliang = from.yp[i].fenziliang * delTi;
                zhiliang2 = meterMass + to.all_zhi_liang;
                to.wendu = (zhiliang * from.wendu + zhiliang2 * to.wendu) / (zhiliang + zhiliang2);
            }

            from.yp_mol[i] -= delTi;
            // Smoke leaves in the same proportion as the species.
            from.smoke_mol[i] -= from.smoke_mol[i] * per;

            if (from.yp[i].wutai == "guti")
            {
                // The reduction is recorded only when a real precipitate is present. The
                // precipitate is then scaled down by per and clamped at zero.
                if (from.chendian_mol[i] > 1e-10f)
                {
                    from.chendian_mol_reduce[i] += delTi;
                }
                from.chendian_mol[i] -= from.chendian_mol[i] * per;
                if (from.chendian_mol[i] < 0)
                {
                    from.chendian_mol[i] = 0;
                }
                // Removing a plain solid resets psLeftTime.
                from.psLeftTime = 0;
            }
        }//i

        if (from != null)
        {
            UpdateChemContainer(from, 0);
        }

        // The source is refreshed first, then the target goes through sub-update, overflow check
        // and full update, in that order.
        if (to != null)
        {
            UpdateChemContainer_Sub(to);

            to.labObj.labRongQi.DealYiChu(to.labObj);

            UpdateChemContainer(to, 0);
        }
    }

}
