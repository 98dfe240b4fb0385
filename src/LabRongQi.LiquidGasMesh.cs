/*
 * Renders a vessel's contents from two volume tables: HVStep, with rows of [height, volume], and
 * QDStep, with rows of [angle, volume]. DrawLiquid turns the volume into a surface height or a
 * pour angle by piecewise-linear lookup, then cuts initMesh along that plane into the liquid mesh.
 * It stores the plane in cutPlanePosition and sets isRedrawGas, so DrawGas, called afterwards with
 * the returned angle, keeps the other side of the same plane for the gas. MixQiTi and
 * MixGuTi_Only_Color blend component colours by amount, and DrawGasYZBLG only recolours and shows
 * or hides a gas mesh. Redraws are skipped unless isReDrawAll is set or the volume or colour moved
 * by more than 0.01.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class LabRongQi : MonoBehaviour
{
    /// <summary>
    /// 绘制水
    /// </summary>
    /// <param name="chemContainer">化学容器</param>
    /// <param name="gmeLiquidMesh">水网格寄存体</param>
    /// <param name="isTalmeRel">是否直接倾倒</param>
    /// <param name="isForceDeg">强制夹角</param>
    /// <param name="forceDeg">强制夹角度数</param>
    /// <returns></returns>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public float DrawLiquid(ChemContainer chemContainer, ref GameObject gmeLiquidMesh,
        bool isTalmeRel, //直接倾倒
        bool isForceDeg, float forceDeg) //强制倒置
    {
        // returnDeg is forceDeg when an angle is forced and 0 otherwise; the early exits return
        // it.
        float returnDeg = 0;
        if (isForceDeg)
        {
            returnDeg = forceDeg;
        }

        if (gmeLiquidMesh == null)
        {
            return returnDeg;
        }

        // Solids add volume in proportion to how full of liquid the vessel is: with capacity 100,
        // 40 of liquid and 10 of solid give 40 + 10*(40/100) = 44. With no liquid, the solid adds
        // nothing.
        liquidV = chemContainer.all_yeti_tiji + chemContainer.all_guti_tiji * (chemContainer.all_yeti_tiji / HVStep[HVCount - 1, 1]);
        chemContainer.liquidV = liquidV;
        // MixYeTi runs before the change test, which compares liquidColor with oldLiquidColor.
        MixYeTi(chemContainer);

        // When nothing changed, the mesh is left as is and the forced angle or oldTalmeRelDeg is
        // returned.
        if (!(isReDrawAll || Mathf.Abs(liquidV - oldLiquidV) > 0.01 ||
            Mathf.Abs(liquidColor.r - oldLiquidColor.r) > 0.01 ||
            Mathf.Abs(liquidColor.g - oldLiquidColor.g) > 0.01 ||
            Mathf.Abs(liquidColor.b - oldLiquidColor.b) > 0.01 ||
            Mathf.Abs(liquidColor.a - oldLiquidColor.a) > 0.01
            ))
        {
            if (isForceDeg)
            {
                return returnDeg;
            }
            return oldTalmeRelDeg;
        }

        oldLiquidV = liquidV;
        oldLiquidColor = liquidColor;
        // Any liquid redraw makes the next DrawGas recut, since the gas shape depends on
        // cutPlanePosition.
        isRedrawGas = true;

        MeshFilter meshFilter = gmeLiquidMesh.GetComponent<MeshFilter>();
        MeshRenderer meshRenderer = gmeLiquidMesh.GetComponent<MeshRenderer>();

        // Below 0.001 the liquid mesh is cleared and the plane is reset, to the top height when
        // inverted. Tilt pouring then reports the first QDStep angle.
        if (liquidV < 0.001)
        {
            meshFilter.mesh = null;
            if (isDaoZhi)
            {
                cutPlanePosition = new Vector3(initCutPlanePosition.x, HVStep[HVCount - 1, 0], initCutPlanePosition.z);
            }
            else
            {
                cutPlanePosition = initCutPlanePosition;
            }
            if (isTalmeRel)
            {
                return QDStep[0, 0];
            }
            return returnDeg;
        }

        float horiX = 0;//水平偏移量
        float deg = 0;

        if (isForceDeg)
        {
            if (isDaoZhi)//直接倒置
            {
                // Inverted, the liquid sits at the far end, so the lookup uses the empty volume to
                // find the plane height from the base.
                float emptyV = HVStep[HVCount - 1, 1] - liquidV;//空余容量
                if (emptyV > HVStep[HVCount - 1, 1])
                {
                    liquidHeight = HVStep[HVCount - 1, 0];
                }
                else
                {
                    int h;
                    for (h = 0; h < HVCount - 1; h++)
                    {
                        if (emptyV >= HVStep[h, 1] && emptyV < HVStep[h + 1, 1])
                        {
                            // This is linear interpolation between rows: rows (0,0) and (2,10)
                            // with a volume of 5 give 0 + (1 - 5/10)*2 = 1. If no pair of rows
                            // brackets the value, liquidHeight keeps its previous value.
                            liquidHeight = HVStep[h, 0] + (1 - (HVStep[h + 1, 1] - emptyV) / (HVStep[h + 1, 1] - HVStep[h, 1]))
                            * (HVStep[h + 1, 0] - HVStep[h, 0]);
                            break;
                        }
                    }
                }
                meshRenderer.material.color = liquidColor;
                cutPlanePosition = new Vector3(horiX, liquidHeight, 0);
                // Only this inverted path adds 0.01 degrees to the angle.
                LabMesh.CreatCutMesh(1, -forceDeg + 0.01f, cutPlanePosition, initMesh, meshFilter.mesh);
                return forceDeg;
            }

            //z座标水面高度
            if (liquidV > HVStep[HVCount - 1, 1])
            {
                // Above capacity, the surface is clamped to the top row's height.
                liquidHeight = HVStep[HVCount - 1, 0];
            }
            else
            {
                int i;
                for (i = 0; i < HVCount - 1; i++)
                {
                    if (liquidV >= HVStep[i, 1] && liquidV < HVStep[i + 1, 1])
                    {
                        liquidHeight = HVStep[i, 0] + (1 - (HVStep[i + 1, 1] - liquidV) / (HVStep[i + 1, 1] - HVStep[i, 1]))
                        * (HVStep[i + 1, 0] - HVStep[i, 0]);
                        break;
                    }
                }
            }
            meshRenderer.material.color = liquidColor;

            //裁剪水
            if (forceDeg > 90 || forceDeg < -90)
            {
                // Past ±90 degrees the vessel is upside down. ratio goes from -1 at half full to
                // +1 at full, and it shifts the plane sideways by up to |talmeRelPoint.x|. Height
                // is then measured from the top.
                float ratio = (liquidV - HVStep[HVCount - 1, 1] * 0.5f) / (HVStep[HVCount - 1, 1] * 0.5f);
                // With capacity 100 and liquidV 75, ratio is 0.5. If talmeRelPoint.x is -3, then j
                // is 3 and the plane sits 1.5 to the right for angles above 90 and 1.5 to the left
                // below -90.
                float j = Mathf.Abs(talmeRelPoint.x);
                if (forceDeg < -90)
                {
                    cutPlanePosition = new Vector3(-j * ratio, HVStep[HVCount - 1, 0] - liquidHeight, 0);
                }
                else
                {
                    cutPlanePosition = new Vector3(j * ratio, HVStep[HVCount - 1, 0] - liquidHeight, 0);
                }
            }
            else
            {
                cutPlanePosition = new Vector3(horiX, liquidHeight, 0);
            }
            // The angle is passed negated to CreatCutMesh, as in the other branches.
            LabMesh.CreatCutMesh(1, -forceDeg, cutPlanePosition, initMesh, meshFilter.mesh);
            return forceDeg;
        }
        else if (isTalmeRel)
        {
            // For tilt pouring, the angle comes from QDStep by the same interpolation, and volumes
            // at or above the last row take that row's angle.
            if (liquidV >= QDStep[QDCount - 1, 1])
            {
                deg = QDStep[QDCount - 1, 0];
            }
            else
            {
                for (int index = 0; index < QDCount - 1; index++)
                {
                    if (liquidV >= QDStep[index, 1] && liquidV < QDStep[index + 1, 1])
                    {
                        deg = QDStep[index, 0] + (1 - (QDStep[index + 1, 1] - liquidV) / (QDStep[index + 1, 1] - QDStep[index, 1]))
                            * (QDStep[index + 1, 0] - QDStep[index, 0]);
                        break;
                    }
                }
            }
            meshRenderer.material.color = liquidColor;

            //裁剪水
            cutPlanePosition = new Vector3(talmeRelPoint.x, talmeRelPoint.y, 0);
            // The plane pivots on talmeRelPoint rather than on the vessel axis.
            LabMesh.CreatCutMesh(1, -deg, cutPlanePosition, initMesh, meshFilter.mesh);
            return deg;
        }
        else
        {
            //z座标水面高度
            if (liquidV >= HVStep[HVCount - 1, 1])
            {
                liquidHeight = HVStep[HVCount - 1, 0];
            }
            else
            {
                int i;
                for (i = 0; i < HVCount - 1; i++)
                {
                    if (liquidV >= HVStep[i, 1] && liquidV < HVStep[i + 1, 1])
                    {
                        liquidHeight = HVStep[i, 0] + (1 - (HVStep[i + 1, 1] - liquidV) / (HVStep[i + 1, 1] - HVStep[i, 1]))
                        * (HVStep[i + 1, 0] - HVStep[i, 0]);
                        break;
                    }
                }
            }
            meshRenderer.material.color = liquidColor;

            //裁剪水
            cutPlanePosition = new Vector3(horiX, liquidHeight, 0);
            // When filling upright, deg and horiX stay 0, so the cut is horizontal at liquidHeight
            // and the method returns 0.
            LabMesh.CreatCutMesh(1, -deg, cutPlanePosition, initMesh, meshFilter.mesh);
            return deg;
        }
    }

    /// <summary>
    /// 绘制气体
    /// </summary>
    /// <param name="chemContainer">化学容器</param>
    /// <param name="gmeGasMesh">气体网格寄存体</param>
    /// <param name="deg">水旋转角度</param>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void DrawGas(ChemContainer chemContainer, ref GameObject gmeGasMesh, float deg)
    {
        if (gmeGasMesh == null)
        {
            return;
        }

        //混合气体
        MixQiTi(chemContainer);

        // Because DrawLiquid sets isRedrawGas, the gas is recut whenever the liquid changed, even
        // if the gas colour did not.
        if (isReDrawAll || isRedrawGas || Mathf.Abs(gasColor.r - oldGasColor.r) > 0.01 ||
            Mathf.Abs(gasColor.g - oldGasColor.g) > 0.01 ||
            Mathf.Abs(gasColor.b - oldGasColor.b) > 0.01 ||
            Mathf.Abs(gasColor.a - oldGasColor.a) > 0.01
            )
        {
            isRedrawGas = false;
            oldGasColor = gasColor;

            MeshFilter meshFilter = gmeGasMesh.GetComponent<MeshFilter>();
            gmeGasMesh.GetComponent<MeshRenderer>().material.color = gasColor;

            //裁剪气体
            if (isDaoZhi)
            {
                // The gas keeps the opposite side (-1) of the liquid's plane, lifted by 0.000001
                // so the two faces do not coincide. cutPlanePosition must already have been set by
                // DrawLiquid.
                LabMesh.CreatCutMesh(-1, -deg, cutPlanePosition + new Vector3(0, 0.000001f, 0), initMesh, meshFilter.mesh);
            }
            else if (isTalmeRel)
            {
                // During tilt pouring, the gas plane is tilted a further 2 degrees.
                LabMesh.CreatCutMesh(-1, -deg + 2, cutPlanePosition + new Vector3(0, 0.000001f, 0), initMesh, meshFilter.mesh);
            }
            else
            {
                LabMesh.CreatCutMesh(-1, -deg, cutPlanePosition + new Vector3(0, 0.000001f, 0), initMesh, meshFilter.mesh);
            }
        }
    }

    /// <summary>
    /// 绘制气体由于压力变化
    /// </summary>
    /// <param name="chemContainer">化学容器</param>
    /// <param name="gmeGasMesh">气体网格寄存体</param>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void DrawGasYZBLG(ChemContainer chemContainer, ref GameObject gmeGasMesh)
    {
        //混合气体
        MixQiTi(chemContainer);

        // Unlike DrawGas, this has no null check on gmeGasMesh and does not recut the mesh; only
        // colour and visibility change.
        if (isReDrawAll || isRedrawGas || Mathf.Abs(gasColor.r - oldGasColor.r) > 0.01 ||
            Mathf.Abs(gasColor.g - oldGasColor.g) > 0.01 ||
            Mathf.Abs(gasColor.b - oldGasColor.b) > 0.01 ||
            Mathf.Abs(gasColor.a - oldGasColor.a) > 0.01
            )
        {
            isRedrawGas = false;
            oldGasColor = gasColor;
            MeshRenderer meshRenderer = gmeGasMesh.GetComponent<MeshRenderer>();
            // MixQiTi gives alpha 0 when there is no gas, and alpha near 0 for tiny coloured
            // shares, so the mesh is hidden.
            if (gasColor.a <= 0.001)//隐藏
            {
                meshRenderer.enabled = false;
            }
            else //显示
            {
                meshRenderer.enabled = true;
            }

            meshRenderer.material.color = gasColor;
        }
    }

    //混合气体
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void MixQiTi(ChemContainer chemContainer)
    {
        int count = 0;//多少中气体
        float allSum = 0;//全部气体总和
        float vSum = 0;//有色气体总和
        float r = 0, g = 0, b = 0, a = 0;//混合最终颜色
        // The arrays hold up to 300 coloured gas entries.
        float[] rs = new float[300];
        float[] gs = new float[300];
        float[] bs = new float[300];
        float[] ss = new float[300];

        for (int i = 0; i < chemContainer.yp.Count; i++)
        {
            // Only entries whose wutai is exactly "g" count, weighted by their yp_mol amounts.
            if (chemContainer.yp[i].wutai == "g")
            {
                allSum += chemContainer.yp_mol[i];
                // A gas whose channels are all at least 0.99 counts as colourless. It adds to
                // allSum, which dilutes alpha, but not to the colour blend.
                if (chemContainer.yp[i].color_R < 0.99f || chemContainer.yp[i].color_G < 0.99f || chemContainer.yp[i].color_B < 0.99f)
                {
                    rs[count] = chemContainer.yp[i].color_R;
                    gs[count] = chemContainer.yp[i].color_G;
                    bs[count] = chemContainer.yp[i].color_B;
                    ss[count] = chemContainer.yp_mol[i];
                    vSum += chemContainer.yp_mol[i];
                    count++;
                }
            }
        }
        for (int i = 0; i < count; i++)
        {
            // If no coloured gas exists, count is 0 and the loop does not run, so the colour is
            // black. With no gas at all, allSum is 0 and alpha is set to 0.
            float weight = ss[i] / vSum;
            r += rs[i] * weight;
            g += gs[i] * weight;
            b += bs[i] * weight;
        }
        // Alpha is 0.23 times the coloured share of moles: 1 mol of red (1,0,0) with 1 mol of
        // colourless gas gives (1,0,0,0.115).
        a = allSum > 0 ? 0.23f * vSum / allSum : 0;
        gasColor = new Color(r, g, b, a);
    }

    /// <summary>
    /// 混合固体颜色
    /// </summary>
    /// <param name="chemContainer">化学容器</param>
    /// <returns>返回最终的颜色</returns>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static Color MixGuTi_Only_Color(ChemContainer chemContainer)
    {
        #region  混合颜色
        // The method is static, so it reads only the container passed in.
        int i, count = 0;
        float[] r = new float[300];
        float[] g = new float[300];
        float[] b = new float[300];
        float[] s = new float[300];
        float sumFuNeng = 0;
        float rr = 0, gg = 0, bb = 0;//总数
        float hsv = 0, v = 0, value = 0;
        for (i = 0; i < chemContainer.yp.Count; i++)
        {
            // Solids are entries whose wutai starts with "s", weighted by their yp_tiji volumes.
            if (chemContainer.yp[i].wutai.StartsWith("s"))
            {
                r[count] = chemContainer.yp[i].color_R;
                g[count] = chemContainer.yp[i].color_G;
                b[count] = chemContainer.yp[i].color_B;
                // The third output of RGBToHSV is value (brightness); hsv and v receive hue and
                // saturation.
                Color.RGBToHSV(new Color(r[count], g[count], b[count]), out hsv, out v, out value);
                // Darker solids weigh more. Equal volumes of black (value 0) and mid-grey (value
                // 0.5) weigh about 0.94 and 0.44, so black dominates.
                s[count] = chemContainer.yp_tiji[i] * (0.9415687f - value);//value effection
                sumFuNeng += s[count];
                count++;
            }
        }
        // With no solids, count is 0 and the result is (0,0,0,0.5). The alpha is fixed at 0.5 in
        // every case.
        for (i = 0; i < count; i++)
        {
            float weight = s[i] / sumFuNeng;
            rr += r[i] * weight;
            gg += g[i] * weight;
            bb += b[i] * weight;
        }
        /*混合颜色*/return new Color(rr, gg, bb, 0.5f);

        #endregion
    }
}
