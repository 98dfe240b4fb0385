/*
 * Works out how a container's solid contents look and rebuilds their meshes only when that look
 * has changed. MixGuTi blends the colours of NodeType.One reagents by volume into the fill colour
 * and picks the solid reagents in falling order of volume, writing the results into class fields.
 * DrawSolid calls MixGuTi, then compares those fields and the doubled total solid volume against
 * copies kept from the last drawn state. It returns early unless something moved past a small
 * tolerance or isReDrawAll is set. Otherwise it saves the new state, turns volume into height and
 * tilt angle into a sideways offset through lookup tables, and rebuilds the fill mesh and one mesh
 * per picked solid through LabMesh.
 */
using UnityEngine;

public partial class LabRongQi : MonoBehaviour
{
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void MixGuTi(ChemContainer chemContainer)
    {
        // Colours of NodeType.One reagents are packed from slot 0 in container order, and
        // colorIndex counts how many were seen.
        int colorIndex = 0;
        float[] Rs = new float[300];
        float[] Gs = new float[300];
        float[] Bs = new float[300];
        float Rfinal = 0, Gfinal = 0, Bfinal = 0;
        float allTiJiQL = 0;
        for (int i = 0; i < chemContainer.yp.Count; i++)//遍历容器内试剂
        {
            if (chemContainer.yp[i].wutai == YangpingDate.NodeType.One)
            {
                Rs[colorIndex] = chemContainer.yp[i].color_R;
                Gs[colorIndex] = chemContainer.yp[i].color_G;
                Bs[colorIndex] = chemContainer.yp[i].color_B;
                allTiJiQL += chemContainer.yp_tiji[i];
                colorIndex++;
            }
        }
        // Reset so the second pass reads the packed colours back in the same order the first pass
        // wrote them.
        colorIndex = 0;
        for (int i = 0; i < chemContainer.yp.Count; i++)
        {
            if (chemContainer.yp[i].wutai == YangpingDate.NodeType.One)
            {
                // Each colour is weighted by its share of the total volume: red 1 at volume 1 and
                // red 0 at volume 3 give Rfinal 0.25. With no NodeType.One reagent nothing is
                // added and the colour stays black.
                Rfinal += Rs[colorIndex] * chemContainer.yp_tiji[i] / allTiJiQL;
                Gfinal += Gs[colorIndex] * chemContainer.yp_tiji[i] / allTiJiQL;
                Bfinal += Bs[colorIndex] * chemContainer.yp_tiji[i] / allTiJiQL;
                colorIndex++;
            }
        }
        // The three-argument Color constructor sets alpha to 1.
        solidFMColor = new Color(Rfinal, Gfinal, Bfinal);
        solidFMTiJi = allTiJiQL * 2;//百分之五十的液化

        int guTiCount = 0;
        for (int i = 0; i < chemContainer.yp.Count; i++)//遍历容器内试剂
        {
            if (chemContainer.yp[i].wutai == YangpingDate.NodeType.Solid)//若是固体
            {
                guTiCount++;
            }
        }
        solidKLCount = 0;
        // Each round picks the largest solid not yet picked, so solidKLIndex ends sorted from
        // largest volume down. For example, solids at index 1 (volume 3) and index 4 (volume 5)
        // give 4 then 1. On equal volumes the strict comparison keeps the earlier reagent.
        for (int k = 0; k < guTiCount; k++)
        {
            // Cleared so each round's search starts from zero; a round that finds nothing leaves
            // this slot at 0 and uncounted.
            solidKLTiJi[solidKLCount] = 0;
            bool isFound = false;
            for (int i = 0; i < chemContainer.yp.Count; i++)//遍历容器内试剂
            {
                if (chemContainer.yp[i].wutai == YangpingDate.NodeType.Solid)//若是固体
                {
                    bool hasIndex = false;
                    for (int j = 0; j < solidKLCount; j++)//遍历新建列表内试剂
                    {
                        if (solidKLIndex[j] == i)//若匹配
                        {
                            hasIndex = true;
                            break;//退出循环
                        }
                    }
                    // Both sides of the comparison are doubled volumes, so the larger reagent
                    // wins. A solid with volume 0 is never picked,
                    // which leaves solidKLCount below guTiCount.
                    if (!hasIndex && chemContainer.yp_tiji[i] * 2 > solidKLTiJi[solidKLCount])
                    {
                        solidKLTiJi[solidKLCount] = chemContainer.yp_tiji[i] * 2;
                        solidKLIndex[solidKLCount] = i;
                        isFound = true;
                    }
                }
            }
            if (isFound)
            {
                solidKLCount++;
            }
        }
        // Loops to solidKLCount, so only the slots picked in this call are filled.
        for (int i = 0; i < solidKLCount; i++)
        {
            solidKLSymbol[i] = chemContainer.yp[solidKLIndex[i]].symbol;
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void DrawSolid(ChemContainer chemContainer, ref GameObject gmeSolidFM, ref GameObject[] gmeSolidKL, float deg, int iType)//iType 0贯动1二次滚动
    {
        // Doubled like the volumes MixGuTi stores, so the doubling cancels in the ratios taken
        // below.
        solidV = chemContainer.all_guti_tiji * 2;
        MixGuTi(chemContainer);
        // The else-if chain stops at the first change it finds. Volumes use a 0.00001 tolerance
        // and colour channels 0.01.
        if (Mathf.Abs(oldSolidV - solidV) > 0.00001)
        {
            isReDrawSolid = true;
        }
        else if (Mathf.Abs(oldSolidFMTiJi - solidFMTiJi) > 0.00001)
        {
            isReDrawSolid = true;
        }
        else if (Mathf.Abs(solidFMColor.r - oldSolidFMColor.r) > 0.01
            || Mathf.Abs(solidFMColor.g - oldSolidFMColor.g) > 0.01
            || Mathf.Abs(solidFMColor.b - oldSolidFMColor.b) > 0.01
            || Mathf.Abs(solidFMColor.a - oldSolidFMColor.a) > 0.01)
        {
            isReDrawSolid = true;
        }
        else if (oldSolidKLCount != solidKLCount)
        {
            isReDrawSolid = true;
        }
        else
        {
            for (int i = 0; i < solidKLCount; i++)
            {
                if (oldSolidKLIndex[i] != solidKLIndex[i]
                    || oldSolidKLSymbol[i] != solidKLSymbol[i]
                    || Mathf.Abs(oldSolidKLTiJi[i] - solidKLTiJi[i]) > 0.00001)
                {
                    isReDrawSolid = true;
                    break;
                }
            }
        }
        // Unless a change was found or isReDrawAll is set, the meshes drawn last time are kept as
        // they are.
        if (!isReDrawAll && !isReDrawSolid)
        {
            return;
        }
        isReDrawSolid = false;
        // The new state is saved before drawing, so even the empty case below counts as drawn and
        // is not redone on the next call with the same input.
        oldSolidV = solidV;
        oldSolidFMTiJi = solidFMTiJi;
        oldSolidFMColor = solidFMColor;
        oldSolidKLCount = solidKLCount;
        for (int i = 0; i < solidKLCount; i++)
        {
            oldSolidKLIndex[i] = solidKLIndex[i];
            oldSolidKLSymbol[i] = solidKLSymbol[i];
            oldSolidKLTiJi[i] = solidKLTiJi[i];
        }

        float fHeight = 0;
        float fixXPianYi = 0;
        // With almost no solid, the fill mesh and every object in gmeSolidKL lose their mesh, and
        // nothing more is computed.
        if (solidV < 1e-10f)
        {
            gmeSolidFM.GetComponent<MeshFilter>().mesh = null;
            for (int j = 0; j < gmeSolidKL.Length; j++)
            {
                gmeSolidKL[j].GetComponent<MeshFilter>().mesh = null;
            }
            return;
        }
        // At or above the last table volume the height is clamped to the last row. Below the first
        // row no interval matches and fHeight stays 0.
        if (solidV >= HVStep[HVCount - 1, 1])
        {
            fHeight = HVStep[HVCount - 1, 0] - HRStep[0, 0];
        }
        else
        {
            for (int i = 0; i < HVCount - 1; i++)
            {
                if (solidV >= HVStep[i, 1] && solidV < HVStep[i + 1, 1])
                {
                    // Linear interpolation between rows, where the bracket equals (solidV - Vi) /
                    // (Vi+1 - Vi). With rows at volumes 2 and 6 and solidV 3, the height lands
                    // 0.25 of the way from the lower row to the upper, measured from the first
                    // row's height.
                    fHeight = HVStep[i, 0] + (1 - (HVStep[i + 1, 1] - solidV) / (HVStep[i + 1, 1] - HVStep[i, 1])) * (HVStep[i + 1, 0] - HVStep[i, 0]) - HVStep[0, 0];
                    break;
                }
            }
            // The tilt angle deg maps to a sideways offset in the same way, with 0.001 slack at
            // both ends of each interval; the result is also kept in psSolidQiPaoXPianYi. This
            // runs only below the top volume, so a full fill keeps offset 0.
            for (int i = 0; i < QDSolidCount - 1; i++)
            {
                if (deg >= QDSolidStep[i, 0] - 0.001f && deg < QDSolidStep[i + 1, 0] + 0.001f)
                {
                    fixXPianYi = QDSolidStep[i, 1] + (1 - (QDSolidStep[i + 1, 0] - deg) / (QDSolidStep[i + 1, 0] - QDSolidStep[i, 0])) * (QDSolidStep[i + 1, 1] - QDSolidStep[i, 1]);
                    psSolidQiPaoXPianYi = fixXPianYi;
                    break;
                }
            }
        }

        float qiPaoR = 0;
        float fixR = 0;
        float fmRatio = solidFMTiJi / solidV;
        // fixR ramps from -0.005 at share 0 to 0 at share 0.5 and stays 0 above that; share 0.25
        // gives -0.0025.
        if (fmRatio < 0.5f)
        {
            fixR = fmRatio * 0.005f / 0.5f - 0.005f;
        }
        fInitHeight = fHeight;
        gmeSolidFM.transform.localPosition = new Vector3(0, HRStep[0, 0] - 0.0001f, 0);
        LabMesh.CreatSolidMesh(ref initSolidMeshFM, HRCount, HRStep, fInitHeight, 6, 0.00075f, randomIndexFM, true, true, true, SQXb2);
        // Below -0.0049, which means a share under 0.01, the fill mesh is hidden.
        if (fixR < -0.0049f)
        {
            gmeSolidFM.GetComponent<MeshFilter>().mesh = null;
        }
        else
        {
            gmeSolidFM.GetComponent<MeshRenderer>().material.color = solidFMColor;
            // fInitHeight was just set to fHeight, so the height term is zero and only the 0.0001
            // drop and the x offset apply.
            gmeSolidFM.transform.localPosition = new Vector3(fixXPianYi, HRStep[0, 0] - (fInitHeight - fHeight) - 0.0001f, 0);
            Mesh solidFMMesh = gmeSolidFM.GetComponent<MeshFilter>().mesh;
            if (solidFMMesh == null)
            {
                solidFMMesh = new Mesh();
            }
            // qiPaoR is passed by ref to every UpdateSolidMesh call in this method, and its value
            // after the last call is published in psSolidQiPaoR.
            LabMesh.UpdateSolidMesh(ref qiPaoR, ref solidFMMesh, initSolidMeshFM, HRCount, HRStep, fInitHeight, fHeight, 6, 0.00075f, 1.5f, fixR, true, true, true, fixXPianYi, isTalmeRel, SQXb2, iType);
        }

        for (int i = 0; i < solidKLCount; i++)
        {
            float fixHForg;
            float klRatio = solidKLTiJi[i] / solidV;
            if (klRatio < 0.5f)
            {
                // Same ramp scaled to 0.0033: share 0.25 gives -0.00165. Shares under about 0.015
                // fall below -0.0032, and that mesh is hidden.
                fixHForg = klRatio * 0.0033f / 0.5f - 0.0033f;
            }
            else
            {
                fixHForg = 0;
            }
            fInitHeight = fHeight;
            gmeSolidKL[i].transform.localPosition = new Vector3(0, HRStep[0, 0], 0);
            LabMesh.CreatSolidMesh(ref initSolidMeshKL[i], HRCount, HRStep, fInitHeight, 6, 0.005f, randomIndexKL[i], true, true, true, SQXb2);
            if (fixHForg < -0.0032f)
            {
                //隐藏
                gmeSolidKL[i].GetComponent<MeshFilter>().mesh = null;
            }
            else
            {
                // Loads the material named by the reagent under the LoadInfo.yaopingWZ prefix; "as
                // Material" yields null if the loaded asset is not a Material.
                gmeSolidKL[i].GetComponent<MeshRenderer>().material = Resources.Load(LoadInfo.yaopingWZ + chemContainer.yp[solidKLIndex[i]].material) as Material;
                gmeSolidKL[i].transform.localPosition = new Vector3(fixXPianYi, HRStep[0, 0] - (fInitHeight - fHeight), 0);
                Mesh solidKLMeshs = gmeSolidKL[i].GetComponent<MeshFilter>().mesh;
                if (solidKLMeshs == null)
                {
                    solidKLMeshs = new Mesh();
                }
                LabMesh.UpdateSolidMesh(ref qiPaoR, ref solidKLMeshs, initSolidMeshKL[i], HRCount, HRStep,
                fInitHeight, fHeight, 6, 0.005f, 1.5f, fixHForg, true, true, true, fixXPianYi, isTalmeRel, SQXb2, iType);
            }
        }
        psSolidQiPaoR = qiPaoR;
        // Cleared only after a full redraw, since both early returns above leave it set.
        if (isNeedInitSolid)
        {
            isNeedInitSolid = false;
        }
    }
}
