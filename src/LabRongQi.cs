/*
 * Holds the per-vessel drawing state for a lab container: profile tables used to build meshes,
 * liquid, gas and solid values, particle-effect settings, and pour and shake flags. DrawAll is the
 * redraw entry point. It calls DrawLiquid and uses its return value as the tilt angle. It then
 * draws gas and solid with that angle. Last, it rotates the vessel's game object about a pivot,
 * first undoing the previous tilt stored in oldTalmeRelDeg so rotations never pile up. The
 * CreatInitMesh methods need HRStep, HRCount and degStep to be set before they are called.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class LabRongQi : MonoBehaviour
{
    public LabObjectChem labObj;//关联的仪器对象
    public LabObjectChem parentLabObj;//上层仪器
    /// <summary>
    /// Null when labObj is null; otherwise it is the linked instrument's container.
    /// </summary>
    public ChemContainer chemContainer { get { return labObj != null ? labObj.chemContainer : null; } }//关联仪器的化学容器

    public float fRongQi_y;
    public static string yp_H2O = "H2O";//水

    #region 容器体积计算

    /// <summary>
    /// Passed together with HRCount and degStep to LabMesh to build initMesh.
    /// </summary>
    public float[,] HRStep;//以角度为单位，容器的高水平集合
    public int HRCount;//HRStep的长度
    public float degStep;//角度步长
    public Mesh initMesh;//初始容器的网格

    public float[,] HVStep;//以角度为单位，容器的体积的集合

    public int HVCount;//HVStep的长度

    public float[,] QDStep;//倾倒体积集合

    public int QDCount;//QDStep的长度

    /// <summary>
    /// DrawAll rotates by the negative of this before applying the new angle. It is set to 0
    /// whenever the vessel is not pouring, so the next undo does nothing.
    /// </summary>
    public float oldTalmeRelDeg;//前一帧容器倾倒的角度

    public float[,] QDSolidStep;//倾倒固体时的步长集

    public int QDSolidCount;//QDSolidStep的长度

    public float daoGuanAxisR;//在实心管转动中,位置转动的半径，因为绑在dialInColli 上会先转一定角度，才平移，故需要额外记录
    public Vector3 daoGuanAxisMin, daoGuanAxisMax;//导管轴向范围（局部坐标）
    public Vector3 talmeRelPoint;//倾倒点（局部坐标）

    #endregion 容器体积计算

    #region 液体

    public float liquidV;//液体体积，单位mL
    public float oldLiquidV;//上一帧液体体积，单位 mL
    public float liquidHeight;//液位高度
    public Vector3 cutPlanePosition, initCutPlanePosition;//液面切面位置
    public Color liquidColor;
    public Color oldLiquidColor;
    public Color gasColor;
    public Color oldGasColor;
    private bool isRedrawGas;

    #endregion 液体

    #region 固体

    public bool isNeedInitSolid;//是否需要初始化 SolidMeshFM

    public float SQXb2;//随机取点时的，开平方项的值

    private Mesh initSolidMeshFM = new Mesh();//初始体积块固体
    public int randomIndexFM;//随机数索引

    /// <summary>
    /// ConvertAll over ten zeros creates ten separate Mesh objects rather than ten null slots, one
    /// for each entry of randomIndexKL.
    /// </summary>
    private Mesh[] initSolidMeshKL = System.Array.ConvertAll(new int[10], i => new Mesh());//初始颗粒固体
    public int[] randomIndexKL = new int[10];//随机数索引

    private float solidFMTiJi;//当前拥有的微粒体积体积，初始化后为 0
    private float oldSolidFMTiJi;

    private int[] solidKLIndex;//索引，对应的取随机数集合
    private int[] oldSolidKLIndex;//索引，对应的取随机数集合

    private string[] solidKLSymbol;
    private string[] oldSolidKLSymbol;

    private float[] solidKLTiJi;
    private float[] oldSolidKLTiJi;

    private int solidKLCount;
    private int oldSolidKLCount;

    public float fInitHeight;

    public float solidV;//当前拥有的体积
    private float oldSolidV;

    private Color solidFMColor;
    private Color oldSolidFMColor;

    public bool isReDrawSolid;//是否需要重绘

    private int oldFrameCount;

    #region 固体的气泡

    public ParticleSystem psSolidQiPao;
    public ParticleSystem.EmissionModule emSolidQiPao;
    public ParticleSystem.ShapeModule shapeSolidQiPao;
    public float psSolidQiPaoInitR;
    public float psSolidQiPaoR;
    public float psSolidQiPaoXPianYi;//颗粒类的气泡需要左右一点点的偏移，让效果更一些
    public Vector3 psSolidQiPaoPosition;

    #endregion 固体的气泡

    #endregion 固体

    #region 气泡

    public ParticleSystem psLiquidQiPao;
    public ParticleSystem.EmissionModule emLiquidQiPao;
    public ParticleSystem.ShapeModule shapeLiquidQiPao;
    public float psLiquidQiPaoH;
    public Vector3 psLiquidQiPaoPosition;

    public ParticleSystem psChenDianTypeA;
    public ParticleSystem.EmissionModule emChenDianTypeA;
    public ParticleSystem.ShapeModule shapeChenDianTypeA;

    public ParticleSystem psChenDianTypeB;
    public ParticleSystem.EmissionModule emChenDianTypeB;
    public ParticleSystem.ShapeModule shapeChenDianTypeB;

    public float psChenDianTypeAR;
    public float psChenDianTypeBR;
    public Vector3 psChenDianTypeAPosition, psChenDianTypeBPosition;

    public float psChenDianTypeAXPianYi;
    public float psChenDianTypeBXPianYi;//颗粒类的气泡需要左右一点点的偏移，让效果更一些

    /// <summary>
    /// Both pairs of reduce arrays have a fixed size of 300 entries.
    /// </summary>
    private int[] psReducePSCountA = new int[300];
    private Color[] psReducePSColorA = new Color[300];

    private int[] psReducePSCountB = new int[300];
    private Color[] psReducePSColorB = new Color[300];

    private int emitCountChenDianA;//足够发射的颗粒数量
    private int reduceCountChenDianA;//需要减少的颗粒数量

    private int emitCountChenDianB;//足够发射的颗粒数量
    private int reduceCountChenDianB;//需要减少的颗粒数量

    private int psReduceCountA;
    private int psReduceCountB;

    #endregion 气泡

    #region 倾倒动画

    private int TalmeRelType;//0 代表 容器倒液体；1 代表 固体倒入容器

    private bool isTalmeRelYeTi;//是否是倾倒液体

    private LabObjectChem labTalmeRelToObj;//倒入的对象

    public bool isBeingQD;//当前是否处于被倾倒状态

    #endregion 倾倒动画

    #region 震荡动画

    public bool isZhenDang;//是否震荡
    public bool isJiaoBan;//是否搅拌

    public float speedZD = 100f;//速度倍率

    public float minRadZD;//最小半径
    public float maxRadZD = 10f;//最大半径

    public float currentRadZD;//当前半径，推算出角速度，角度

    public float lifeTimeZD = 2f;//总验证时间

    public bool boolZD;//震荡完一轮，角速度由正变负的标识，负变正的标识

    #endregion 震荡动画

    #region 倾倒动画

    public bool isDaoZhi;
    public bool isDaoZhiAndInWater;
    public bool isTalmeRel;
    public bool isForceDeg;//是否强制控制倾倒角度

    public float forceDeg;//强制控制时的角度

    public bool isReDrawAll;//是否需要重绘所有东西

    #endregion 倾倒动画

    public bool isYiChu;//是否被移除
    public bool isFaMenOpen;//电磁阀是否开启，用于磁力控制，段燎等功能

    public float yRongQi;//容器的默认 y
    public float yLiquid;//液面的 y

    public float yBottomQD;//试管架上，试管的最低点的高度
    public float maxHeightQD;//最大高度：试管的高度

    public float speedXiShuQD = 1f;//吸收倾倒的速度

    /// <summary>
    /// Builds initMesh from the current HRStep table. The three flags are passed straight through
    /// to LabMesh.CreatMesh.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void CreatInitMesh(bool isAroud, bool isTop, bool isBottom)
    {

        initMesh = LabMesh.CreatMesh(HRCount, degStep, HRStep, isAroud, isTop, isBottom);
    }

    /// <summary>
    /// Same as CreatInitMesh, but uses the ShaoBei mesh builder and passes initMeshScale through.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void CreatInitMeshShaoBei(bool isAroud, bool isTop, bool isBottom, float initMeshScale)
    {

        initMesh = LabMesh.CreatMeshShaoBei(HRCount, degStep, HRStep, isAroud, isTop, isBottom, initMeshScale);
    }

    #region 显示正气减光

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void DrawZhengQi(ParticleSystem ps)
    {
        // Sums a per-second H2 rate over every reaction in the container: fLastMol times the H2
        // coefficient, divided by the frame time.
        float tjiLast = 0f;
        Color color;
        foreach (ChemFCS fc in labObj.chemContainer.fcs)
        {

            for (int i = 0; i < fc.productCount; i++)
            {
                // The break counts only the first "H2" entry in each reaction's product list.
                if (fc.strProduct[i] == "H2")
                {
                    tjiLast += fc.fLastMol * fc.iProduct[i] / Time.deltaTime;
                    break;
                }
            }
        }
        // Alpha scales linearly: a rate of 0.0005 gives 0.24 and 0.001 gives 0.48. Any rate above
        // about 0.00104 is clamped to 0.5.
        if (tjiLast > 0.0001f)
        {
            // While the system is already playing, the method returns early. The material alpha is
            // therefore only set when playback starts, and later changes to the rate do not update
            // it.
            if (ps.isPlaying)
            {
                return;
            }
            color = ps.GetComponent<UnityEngine.Renderer>().material.color;
            float alpha = tjiLast * 0.24f / 0.0005f;
            if (alpha > 0.5f)
            {
                alpha = 0.5f;
            }
            ps.GetComponent<UnityEngine.Renderer>().material.color = new Color(color.r, color.g, color.b, alpha);
            ps.Play();
        }
        else
        {
            // Stops the effect as soon as the rate drops to 0.0001 or below.
            ps.Stop();
        }
    }

    #endregion 显示正气减光

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void DrawAll(LabObjectChem labObj, ref GameObject gmeLiquidMesh, ref GameObject gmeGasMesh,
        ref GameObject gmeSolidMeshFenMo, ref GameObject[] gmeSolidMeshKeLi)
    {

        float deg;//代表夹角
        int temInt;
        Vector3 rotatePoint;
        Vector3 daoGuanPoint;

        // These values are reset to their defaults at the start of every redraw.
        psSolidQiPaoXPianYi = 0f;
        psSolidQiPaoR = psSolidQiPaoInitR;
        psChenDianTypeAXPianYi = 0f;

        // If there is no liquid mesh, deg stays 0. Gas and solid are then drawn untilted, and the
        // vessel is rotated by 0.
        deg = 0f;
        if (gmeLiquidMesh != null)
        {
            deg = DrawLiquid(labObj.chemContainer, ref gmeLiquidMesh, isTalmeRel, isForceDeg, forceDeg);
            psLiquidQiPaoH = liquidHeight;
        }

        // Objects whose names start with EquipCup_png use a separate gas routine. The same prefix
        // also sets temInt to 1 below.
        if (labObj.name.StartsWith("EquipCup_png"))
        {
            DrawGasYZBLG(labObj.chemContainer, ref gmeGasMesh);
        }
        else
        {
            DrawGas(labObj.chemContainer, ref gmeGasMesh, deg);
        }

        // temInt is the last argument to DrawSolid. It is 1 for EquipCup_png, or for
        // EquipStill_png while pouring with total solid volume under 9. Otherwise it is 0.
        temInt = 0;
        if (labObj.name.StartsWith("EquipCup_png"))
        {
            temInt = 1;
        }
        else if (labObj.name.StartsWith("EquipStill_png")
            && labObj.labRongQi.isTalmeRel
            && labObj.chemContainer.all_guti_tiji < 9f)
        {
            temInt = 1;
        }

        DrawSolid(labObj.chemContainer, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi, deg, temInt);

        // With a forced angle, no rotation is applied here and oldTalmeRelDeg keeps its last
        // value.
        if (!isForceDeg)
        {
            if (labObj.name.StartsWith("EquipShiGuan_png"))
            {
                // Test tubes pivot at half of talmeRelPoint.y on their local axis, converted to
                // world space.
                rotatePoint = labObj.gmeObj.transform.TransformPoint(new Vector3(0f, labObj.labRongQi.talmeRelPoint.y / 2f, 0f));
                // The undo adds back intDates[0], and the apply step below subtracts it, so the
                // two offsets cancel. For example, with an old angle of 30 and intDates[0] of 10,
                // the last apply rotated by 20 and this step rotates by -20. A new angle of 45 is
                // then applied as 35.
                if (oldTalmeRelDeg == 0f)
                {
                    labObj.gmeObj.transform.RotateAround(rotatePoint, Vector3.forward, -oldTalmeRelDeg);
                }
                else
                {
                    labObj.gmeObj.transform.RotateAround(rotatePoint, Vector3.forward, -oldTalmeRelDeg + labObj.intDates[0]);
                }

                if (isTalmeRel)
                {
                    if (deg == 0f)
                    {
                        labObj.gmeObj.transform.RotateAround(rotatePoint, Vector3.forward, deg);
                    }
                    else
                    {
                        labObj.gmeObj.transform.RotateAround(rotatePoint, Vector3.forward, deg - labObj.intDates[0]);
                    }
                }
                else
                {
                    // When not pouring, deg is zeroed so that oldTalmeRelDeg records no tilt.
                    deg = 0f;
                }
            }
            else
            {
                // Other vessels pivot about talmeRelPoint converted to world space: the old tilt
                // is undone, then the new one is applied.
                daoGuanPoint = labObj.gmeObj.transform.TransformPoint(talmeRelPoint);
                labObj.gmeObj.transform.RotateAround(daoGuanPoint, Vector3.forward, -oldTalmeRelDeg);
                if (isTalmeRel)
                {
                    labObj.gmeObj.transform.RotateAround(daoGuanPoint, Vector3.forward, deg);
                }
                else
                {
                    deg = 0f;
                }
            }
            oldTalmeRelDeg = deg;
        }

        // The full-redraw request is cleared after one pass.
        if (isReDrawAll)
        {
            isReDrawAll = false;
        }
    }
}
