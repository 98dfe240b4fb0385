using UnityEngine;

public static partial class LabMesh
{
    #region 创建地块模型

    /// <summary>
    /// 根据高度台阶数据创建一个没有厚度的完整的圆台地块。
    /// </summary>
    /// <param name="heightCount">高度台阶数量。</param>
    /// <param name="degStep">角度台阶步长</param>
    /// <param name="HRStep">高度-半径数据。</param>
    /// <param name="isAroud">是否需要绘制侧壁。</param>
    /// <param name="isTop">是否需要绘制顶面。</param>
    /// <param name="isBottom">是否需要绘制底面。</param>
    /// <returns></returns>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static Mesh CreatMesh(int heightCount, float degStep, float[,] HRStep, bool isAroud, bool isTop, bool isBottom)
    {
        int index;
        float b, c, d, f, g, h, r, step;
        int maxVertex, aroudCount, topCount, bottomCount, triangleCount;
        Vector3[] vertices = null;
        Vector2[] uv = null;
        int[] triangles = null;

        // degStep is in degrees and step is the same angle in radians. g and h are the first and
        // last HRStep heights, and they normalise the wall V coordinate to (height − g)/(h − g): 0
        // on row 0 and 1 on the last row. h must therefore differ from g.
        step = degStep * Mathf.PI / 180.0f;
        g = HRStep[0, 0];//底面高度
        h = HRStep[heightCount - 1, 0];//顶面高度

        aroudCount = 0;
        topCount = 0;
        bottomCount = 0;
        if (isAroud)
        {
            // No vertex is shared, so every count here is both a vertex count and an index count.
            // The wall needs 6 per slice per band: degStep 10 and heightCount 3 give 36 × 6 × 2 =
            // 432. These sizes assume that 360/degStep is a whole number.
            aroudCount = (int)(360.0f / degStep) * 6 * (heightCount - 1);
        }
        if (isTop)
        {
            // A cap is a fan of n − 1 triangles, where n is the slice count. With degStep 10 that
            // is 35 × 3 = 105 entries per cap.
            topCount = (((int)(360.0f / degStep)) - 1) * 3;
        }
        if (isBottom)
        {
            bottomCount = (((int)(360.0f / degStep)) - 1) * 3;
        }
        maxVertex = aroudCount + topCount + bottomCount;
        vertices = new Vector3[maxVertex];
        uv = new Vector2[maxVertex];
        // triangles is as long as vertices because each index points at its own vertex slot.
        triangles = new int[maxVertex];

        triangleCount = 0;
        if (isAroud)//绘制圆弧围墙
        {
            // Band index joins HRStep row index to row index+1. Column 0 is a height (the y
            // coordinate) and column 1 is a radius in the x–z plane.
            for (index = 0; index < heightCount - 1; index++)
            {
                r = 0;
                // The half-step slack stops rounding in the accumulated r from adding an extra
                // slice near 2π. The loop runs once for each of the n slices.
                while (r < Mathf.PI * 2 - step * 0.5f)
                {
                    b = HRStep[index, 0];
                    c = HRStep[index + 1, 0];
                    d = HRStep[index, 1];
                    f = HRStep[index + 1, 1];
                    // Slots 0 and 1 lie on row index at angles r and r+step. Slots 2 and 3 lie on
                    // the next row at r+step and r. Slots 4 and 5 repeat 2 and 0, so the second
                    // triangle of the quad has its own copies.
                    vertices[triangleCount * 6] = new Vector3(Mathf.Cos(r) * d, b, Mathf.Sin(r) * d);
                    vertices[triangleCount * 6 + 1] = new Vector3(Mathf.Cos(r + step) * d, b, Mathf.Sin(r + step) * d);
                    vertices[triangleCount * 6 + 2] = new Vector3(Mathf.Cos(r + step) * f, c, Mathf.Sin(r + step) * f);
                    vertices[triangleCount * 6 + 3] = new Vector3(Mathf.Cos(r) * f, c, Mathf.Sin(r) * f);
                    vertices[triangleCount * 6 + 4] = new Vector3(Mathf.Cos(r + step) * f, c, Mathf.Sin(r + step) * f);
                    vertices[triangleCount * 6 + 5] = new Vector3(Mathf.Cos(r) * d, b, Mathf.Sin(r) * d);

                    uv[triangleCount * 6] = new Vector2(r / (2 * Mathf.PI), (b - g) / (h - g));
                    uv[triangleCount * 6 + 1] = new Vector2((r + step) / (2 * Mathf.PI), (b - g) / (h - g));
                    uv[triangleCount * 6 + 2] = new Vector2((r + step) / (2 * Mathf.PI), (c - g) / (h - g));
                    uv[triangleCount * 6 + 3] = new Vector2(r / (2 * Mathf.PI), (c - g) / (h - g));
                    uv[triangleCount * 6 + 4] = new Vector2((r + step) / (2 * Mathf.PI), (c - g) / (h - g));
                    uv[triangleCount * 6 + 5] = new Vector2(r / (2 * Mathf.PI), (b - g) / (h - g));

                    // Both triangles, (2,1,0) and (3,4,5), wind against the corner order 0→1→2→3,
                    // so they face the same way.
                    triangles[triangleCount * 6] = triangleCount * 6 + 2;
                    triangles[triangleCount * 6 + 1] = triangleCount * 6 + 1;
                    triangles[triangleCount * 6 + 2] = triangleCount * 6;
                    triangles[triangleCount * 6 + 3] = triangleCount * 6 + 3;
                    triangles[triangleCount * 6 + 4] = triangleCount * 6 + 4;
                    triangles[triangleCount * 6 + 5] = triangleCount * 6 + 5;

                    // Here triangleCount counts quads (6 slots each), not triangles.
                    triangleCount++;
                    r += step;
                }
            }
            // Doubling turns the quad count into a triangle count, so the caps, indexed by
            // triangleCount * 3, start right after the wall. For example, 36 quads fill 216 slots,
            // which is 72 triangles.
            triangleCount *= 2;
        }
        if (isBottom)//绘制底面
        {
            // The bottom cap lies in the plane of HRStep row 0 and uses that row's radius.
            b = HRStep[0, 0];
            d = HRStep[0, 1];
            r = 0;
            // The 1.5-step bound gives n − 1 passes, for k = 0 … n−2. The last triangle reaches
            // angle 2π, which lands back on the fan apex.
            while (r < Mathf.PI * 2 - step * 1.5f)
            {
                // Every fan triangle starts at the rim point at angle 0, which is (d, b, 0).
                vertices[triangleCount * 3] = new Vector3(Mathf.Cos(0) * d, b, Mathf.Sin(0) * d);
                vertices[triangleCount * 3 + 1] = new Vector3(Mathf.Cos(r + step) * d, b, Mathf.Sin(r + step) * d);
                vertices[triangleCount * 3 + 2] = new Vector3(Mathf.Cos(r + 2 * step) * d, b, Mathf.Sin(r + 2 * step) * d);
                // The bottom cap keeps the order 0,1,2. The top cap below swaps the last two
                // indices, so the two caps face opposite ways.
                triangles[triangleCount * 3] = triangleCount * 3;
                triangles[triangleCount * 3 + 1] = triangleCount * 3 + 1;
                triangles[triangleCount * 3 + 2] = triangleCount * 3 + 2;

                triangleCount++;
                r += step;
            }
        }
        if (isTop)//绘制顶面
        {
            b = HRStep[heightCount - 1, 0];
            d = HRStep[heightCount - 1, 1];
            r = 0;
            while (r < Mathf.PI * 2 - step * 1.5f)
            {
                vertices[triangleCount * 3] = new Vector3(Mathf.Cos(0) * d, b, Mathf.Sin(0) * d);
                vertices[triangleCount * 3 + 1] = new Vector3(Mathf.Cos(r + step) * d, b, Mathf.Sin(r + step) * d);
                vertices[triangleCount * 3 + 2] = new Vector3(Mathf.Cos(r + 2 * step) * d, b, Mathf.Sin(r + 2 * step) * d);
                triangles[triangleCount * 3] = triangleCount * 3;
                // Reversed winding relative to the bottom cap.
                triangles[triangleCount * 3 + 1] = triangleCount * 3 + 2;
                triangles[triangleCount * 3 + 2] = triangleCount * 3 + 1;

                triangleCount++;
                r += step;
            }
        }

        Mesh mesh = new Mesh();
        // Vertices are assigned before triangles because Unity checks each index against the
        // current vertex count. With no shared vertices, RecalculateNormals gives every triangle a
        // flat normal. Cap vertices keep the default zero UV.
        mesh.Clear();

        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        mesh.RecalculateNormals();
        vertices = null;
        triangles = null;

        return mesh;
    }

    /// <summary>
    /// 根据高度台阶数据，创建一体化的圆台地块
    /// </summary>
    /// <param name="heightCount">高度台阶数量。</param>
    /// <param name="degStep">角度台阶步长</param>
    /// <param name="HRStep">高度-半径数据。</param>
    /// <param name="isAroud">是否需要绘制侧壁。</param>
    /// <param name="isTop">是否需要绘制顶面。</param>
    /// <param name="isBottom">是否需要绘制底面。</param>
    /// <param name="initMeshScale">外扩量的缩放比例。</param>
    /// <returns></returns>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static Mesh CreatMeshShaoBei(int heightCount, float degStep, float[,] HRStep, bool isAroud, bool isTop, bool isBottom, float initMeshScale)
    {
        int index, k, spout;
        float b, c, d, f, r, step;
        int maxVertex, aroudCount, topCount, bottomCount, triangleCount;
        Vector3[] vertices = null;
        int[] triangles = null;

        //角度π附近顶面各点的外扩量
        float[] topPianYi = { 0f, 0.001f, 0.003f, 0.005f, 0.007f, 0.008f, 0.007f, 0.005f, 0.003f, 0.001f, 0f };
        //角度π附近侧壁各点的外扩量
        float[] sidePianYi = { 0f, 0.0005f, 0.001f, 0.0015f, 0.002f, 0.003f, 0.002f, 0.0015f, 0.001f, 0.0005f, 0f };

        // Same sizing and slot layout as CreatMesh, but no UVs are produced.
        step = degStep * Mathf.PI / 180.0f;

        aroudCount = 0;
        topCount = 0;
        bottomCount = 0;
        if (isAroud)
        {
            // 2 * 3 is the same 6 slots per quad as in CreatMesh.
            aroudCount = (int)(360.0f / degStep) * 2 * 3 * (heightCount - 1);
        }
        if (isTop)
        {
            topCount = (((int)(360.0f / degStep)) - 1) * 3;
        }
        if (isBottom)
        {
            bottomCount = (((int)(360.0f / degStep)) - 1) * 3;
        }
        maxVertex = aroudCount + topCount + bottomCount;
        vertices = new Vector3[maxVertex];
        triangles = new int[maxVertex];

        triangleCount = 0;
        #region//circy
        if (isAroud)//绘制圆弧围墙
        {
            for (index = 0; index < heightCount - 1; index++)//index组数
            {
                r = 0;
                while (r < Mathf.PI * 2 - step * 0.5f)
                {
                    b = HRStep[index, 0];
                    c = HRStep[index + 1, 0];
                    d = HRStep[index, 1];
                    f = HRStep[index + 1, 1];

                    // spout is set only in bands 6 and 7. It is the position of this slice inside
                    // a ten-slice window around π. With degStep 10, π is 18 steps, so k = 0 … 9
                    // selects slices that start at 130° … 220°. spout indexes the offset tables at
                    // the slice's start edge, and spout+1 at its end edge. Both tables are 0 at
                    // both ends and peak at entry 5, which falls on angle π (slice k = 5 starts at
                    // 180°).
                    spout = -1;
                    if (index == 6 || index == 7)
                    {
                        for (k = 0; k < 10; k++)
                        {
                            if (r > Mathf.PI - step * (5.5f - k) && r < Mathf.PI - step * (4.5f - k))
                            {
                                spout = k;
                            }
                        }
                    }

                    // Slices outside the window are built exactly as in CreatMesh.
                    if (spout < 0)
                    {
                        vertices[triangleCount * 6] = new Vector3(Mathf.Cos(r) * d, b, Mathf.Sin(r) * d);
                        vertices[triangleCount * 6 + 1] = new Vector3(Mathf.Cos(r + step) * d, b, Mathf.Sin(r + step) * d);
                        vertices[triangleCount * 6 + 2] = new Vector3(Mathf.Cos(r + step) * f, c, Mathf.Sin(r + step) * f);
                        vertices[triangleCount * 6 + 3] = new Vector3(Mathf.Cos(r) * f, c, Mathf.Sin(r) * f);
                        vertices[triangleCount * 6 + 4] = new Vector3(Mathf.Cos(r + step) * f, c, Mathf.Sin(r + step) * f);
                        vertices[triangleCount * 6 + 5] = new Vector3(Mathf.Cos(r) * d, b, Mathf.Sin(r) * d);
                    }
                    else
                    {
                        // In band 6 only the next row's corner at r+step moves outward, by
                        // sidePianYi. Row index stays on its radius.
                        if (index == 6)
                        {
                            vertices[triangleCount * 6] = new Vector3(Mathf.Cos(r) * d, b, Mathf.Sin(r) * d);
                            vertices[triangleCount * 6 + 1] = new Vector3(Mathf.Cos(r + step) * d, b, Mathf.Sin(r + step) * d);
                            vertices[triangleCount * 6 + 2] = new Vector3(Mathf.Cos(r + step) * (f + sidePianYi[spout + 1] * initMeshScale), c, Mathf.Sin(r + step) * (f + sidePianYi[spout + 1] * initMeshScale));
                        }
                        else
                        {
                            // In band 7 the row-index corners use the same sidePianYi values as
                            // band 6's upper corners, so the two bands meet. The upper corner uses
                            // topPianYi so that it matches the top cap's rim.
                            vertices[triangleCount * 6] = new Vector3(Mathf.Cos(r) * (d + sidePianYi[spout] * initMeshScale), b, Mathf.Sin(r) * (d + sidePianYi[spout] * initMeshScale));
                            vertices[triangleCount * 6 + 1] = new Vector3(Mathf.Cos(r + step) * (d + sidePianYi[spout + 1] * initMeshScale), b, Mathf.Sin(r + step) * (d + sidePianYi[spout + 1] * initMeshScale));
                            vertices[triangleCount * 6 + 2] = new Vector3(Mathf.Cos(r + step) * (f + topPianYi[spout + 1] * initMeshScale), c, Mathf.Sin(r + step) * (f + topPianYi[spout + 1] * initMeshScale));
                        }
                        // Slot 3 (next row, angle r) is copied from the previous quad's slot 4,
                        // which lies at the same angle. This way an offset applied at one slice's
                        // end edge carries into the next slice. For k = 0 the previous quad is
                        // outside the window, and offset entry 0 is 0.
                        vertices[triangleCount * 6 + 3] = vertices[triangleCount * 6 - 2];
                        vertices[triangleCount * 6 + 4] = vertices[triangleCount * 6 + 2];
                        vertices[triangleCount * 6 + 5] = vertices[triangleCount * 6];
                    }

                    // Same winding as in CreatMesh.
                    triangles[triangleCount * 6] = triangleCount * 6 + 2;
                    triangles[triangleCount * 6 + 1] = triangleCount * 6 + 1;
                    triangles[triangleCount * 6 + 2] = triangleCount * 6;

                    triangles[triangleCount * 6 + 3] = triangleCount * 6 + 3;
                    triangles[triangleCount * 6 + 4] = triangleCount * 6 + 4;
                    triangles[triangleCount * 6 + 5] = triangleCount * 6 + 5;

                    triangleCount++;
                    r += step;
                }
            }
            triangleCount *= 2;
        }
        #endregion
        #region//绘制底面
        if (isBottom)
        {
            // The bottom cap gets no offsets.
            b = HRStep[0, 0];
            d = HRStep[0, 1];
            r = 0;
            while (r < Mathf.PI * 2 - step * 1.5f)
            {
                vertices[triangleCount * 3] = new Vector3(Mathf.Cos(0) * d, b, Mathf.Sin(0) * d);
                vertices[triangleCount * 3 + 1] = new Vector3(Mathf.Cos(r + step) * d, b, Mathf.Sin(r + step) * d);
                vertices[triangleCount * 3 + 2] = new Vector3(Mathf.Cos(r + 2 * step) * d, b, Mathf.Sin(r + 2 * step) * d);
                triangles[triangleCount * 3] = triangleCount * 3;
                triangles[triangleCount * 3 + 1] = triangleCount * 3 + 1;
                triangles[triangleCount * 3 + 2] = triangleCount * 3 + 2;

                triangleCount++;
                r += step;
            }
        }
        #endregion
        #region//绘制顶面大圆
        if (isTop)
        {
            b = HRStep[heightCount - 1, 0];
            d = HRStep[heightCount - 1, 1];
            r = 0;
            while (r < Mathf.PI * 2 - step * 1.5f)
            {
                // The top window sits one step earlier than the wall's because fan triangles place
                // their rim vertices at r+step and r+2step. With degStep 10, k = 0 starts at r =
                // 120°, and vertex 1 at 130° gets topPianYi[0]. Those are the same angles and
                // values as band 7's upper corners. They fall on the same points only when that
                // upper row, row 8, is the top row, that is, heightCount 9.
                spout = -1;
                for (k = 0; k < 10; k++)
                {
                    if (r > Mathf.PI - step * (6.5f - k) && r < Mathf.PI - step * (5.5f - k))
                    {
                        spout = k;
                    }
                }

                // Fan apex at angle 0. It is never offset.
                vertices[triangleCount * 3] = new Vector3(Mathf.Cos(0) * d, b, Mathf.Sin(0) * d);
                if (spout < 0)
                {
                    vertices[triangleCount * 3 + 1] = new Vector3(Mathf.Cos(r + step) * d, b, Mathf.Sin(r + step) * d);
                    vertices[triangleCount * 3 + 2] = new Vector3(Mathf.Cos(r + 2 * step) * d, b, Mathf.Sin(r + 2 * step) * d);
                }
                else
                {
                    vertices[triangleCount * 3 + 1] = new Vector3(Mathf.Cos(r + step) * (d + topPianYi[spout] * initMeshScale), b, Mathf.Sin(r + step) * (d + topPianYi[spout] * initMeshScale));
                    vertices[triangleCount * 3 + 2] = new Vector3(Mathf.Cos(r + 2 * step) * (d + topPianYi[spout + 1] * initMeshScale), b, Mathf.Sin(r + 2 * step) * (d + topPianYi[spout + 1] * initMeshScale));
                }
                triangles[triangleCount * 3] = triangleCount * 3;
                // Top cap winding is reversed relative to the bottom cap.
                triangles[triangleCount * 3 + 1] = triangleCount * 3 + 2;
                triangles[triangleCount * 3 + 2] = triangleCount * 3 + 1;

                triangleCount++;
                r += step;
            }
        }
        #endregion

        Mesh mesh = new Mesh();
        mesh.Clear();

        // No UVs are assigned to this mesh.
        mesh.vertices = vertices;
        mesh.triangles = triangles;
        mesh.RecalculateNormals();
        vertices = null;
        triangles = null;

        return mesh;
    }
    #endregion

    #region 一体化的圆台设计
    /// <summary>
    /// 根据台阶高度和随机参数，创建随机化的圆台地块
    /// </summary>
    /// <param name="mesh">返回的Mesh</param>
    /// <param name="HRCount">高度-半径数组的维度数。</param>
    /// <param name="HRStep">高度-半径数组。</param>
    /// <param name="fHeight">台阶高度。</param>
    /// <param name="degStep">角度步长</param>
    /// <param name="randomWide">随机抖动宽度。</param>
    /// <param name="randomIndex">随机数索引。</param>
    /// <param name="isAroud">是否需要绘制侧壁。</param>
    /// <param name="isTop">是否需要绘制顶面。</param>
    /// <param name="isBottom">是否需要绘制底面。</param>
    /// <returns></returns>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static void CreatSolidMesh(ref Mesh mesh, int HRCount, float[,] HRStep, float fHeight, float degStep, float randomWide, int randomIndex, bool isAroud, bool isTop, bool isBottom, float b2)
    {
        float a, b, g, h, i, o, y, step, length, angle;
        int j, count, index, rCount, triangleCount, aroudCount, bottomCount, ringIndex, stepIndex, hasFasCount, ringStart;
        float[,] R;
        Vector3[] vertices;
        Vector2[] uv;
        int[] triangles;
        float[] z, x, fz, fx;
        float highY, lowY, highR, lowR;

        #region 初始化数据

        // Geometry is built in units of 0.02. With fHeight 0.1, fH = 5 units; with randomWide
        // 0.02, g = 1 unit.
        float a1 = 1.0f;
        a = 1.0f;
        b = 1.0f / b2;
        float unit = 0.02f;
        float invUnit = 1.0f / unit;
        float fH = fHeight * invUnit;
        g = randomWide * invUnit;
        float top = -a1 - fH;
        // The profile height at radius y is o − sqrt(1 + y²·b), where b = 1/b2. h is the radius at
        // which that height falls to 0. Example: fH = 5 and b2 = 1 give h = sqrt(36 − 1) ≈ 5.92.
        // b2 must be positive.
        h = Mathf.Sqrt((top * top / a - 1.0f) * b2);//已知台阶高度求出最外层半径
        // Rings are spaced 5% of h apart, which gives about 20 bands. The spacing never drops
        // below half the jitter width.
        i = h * 0.05f;//半径台阶步长
        if (i < g * 0.5f)
        {
            i = g * 0.5f;//半径台阶步长不小于抖动宽度的二分之一
        }
        // The tiny addend keeps 360/degStep from truncating to one less slice when the quotient
        // comes out just under a whole number.
        j = (int)(360.0f / degStep + 0.00001f);
        step = degStep * Mathf.Deg2Rad;
        // With a = 1, o works out to 1 + fH, so the profile height is fH at radius 0 and 0 at
        // radius h.
        o = Mathf.Sqrt((1.0f + h * h * b) * a);
        // The row capacity matches the loop below. With i = 0.05h, (h + 0.5i)/i = 20.5, so there
        // are 21 rows.
        R = new float[(int)((h + 0.5 * i) / i) + 1, 4];

        index = 0;
        y = h;
        // Rows run from the outer radius h inward in steps of i. Column 1 is the radius, column 0
        // the profile height, and column 3 the circumference.
        while (y > -0.5f * i)//用二次函数模拟出各台阶
        {
            R[index, 1] = y;
            R[index, 0] = -Mathf.Sqrt(1.0f + y * y * b) * a + o;
            R[index, 3] = 2 * Mathf.PI * R[index, 1];//当前台阶周长
            index++;
            y -= i;
        }
        // rCount rows give rCount − 1 wall bands.
        rCount = index;//真正完成所有模拟台阶的组数

        length = 0;
        // Each row's slant length along the profile is accumulated from the innermost row outward.
        // The innermost row keeps 0.
        for (index = rCount - 2; index >= 0; index--)
        {
            length += Mathf.Sqrt((R[index + 1, 1] - R[index, 1]) * (R[index + 1, 1] - R[index, 1]) + (R[index + 1, 0] - R[index, 0]) * (R[index + 1, 0] - R[index, 0]));
            R[index, 2] = length;//从中心向外累计的母线长度
        }

        aroudCount = 0;
        bottomCount = 0;
        if (isAroud)
        {
            aroudCount = (int)(360.01f / degStep) * 2 * 3 * (rCount - 1);
        }
        if (isBottom)
        {
            bottomCount = (((int)(360.0f / degStep)) - 1) * 3;
        }
        // No top cap is counted. The wall fills slots 0 … aroudCount−1 and the bottom fan follows
        // it.
        count = aroudCount + bottomCount;
        uv = new Vector2[count];
        vertices = new Vector3[count];
        triangles = new int[count];
        #endregion

        triangleCount = 0;
        if (isAroud)//绘制侧壁
        {
            // Sine and cosine of each slice's start and end angle, computed once for all rings.
            z = new float[j];
            x = new float[j];
            fz = new float[j];
            fx = new float[j];
            for (index = 0; index < j; index++)
            {
                z[index] = Mathf.Sin(index * step);
                x[index] = Mathf.Cos(index * step);
                fz[index] = Mathf.Sin(index * step + step);
                fx[index] = Mathf.Cos(index * step + step);
            }
            // ringIndex 0 is the outermost band. highY and highR hold row ringIndex (larger
            // radius, lower height), and lowY and lowR hold the row inside it.
            for (ringIndex = 0; ringIndex < rCount - 1; ringIndex++)
            {
                highY = R[ringIndex, 0];
                lowY = R[ringIndex + 1, 0];
                highR = R[ringIndex, 1];
                lowR = R[ringIndex + 1, 1];
                for (stepIndex = 0; stepIndex < j; stepIndex++)
                {
                    // Same six-slot quad layout as CreatMesh. The jitter pass below relies on it.
                    vertices[triangleCount * 6] = new Vector3(x[stepIndex] * highR, highY, z[stepIndex] * highR);
                    vertices[triangleCount * 6 + 1] = new Vector3(fx[stepIndex] * highR, highY, fz[stepIndex] * highR);
                    vertices[triangleCount * 6 + 2] = new Vector3(fx[stepIndex] * lowR, lowY, fz[stepIndex] * lowR);
                    vertices[triangleCount * 6 + 3] = new Vector3(x[stepIndex] * lowR, lowY, z[stepIndex] * lowR);
                    vertices[triangleCount * 6 + 4] = new Vector3(fx[stepIndex] * lowR, lowY, fz[stepIndex] * lowR);
                    vertices[triangleCount * 6 + 5] = new Vector3(x[stepIndex] * highR, highY, z[stepIndex] * highR);

                    triangles[triangleCount * 6] = triangleCount * 6 + 2;
                    triangles[triangleCount * 6 + 1] = triangleCount * 6 + 1;
                    triangles[triangleCount * 6 + 2] = triangleCount * 6;
                    triangles[triangleCount * 6 + 3] = triangleCount * 6 + 3;
                    triangles[triangleCount * 6 + 4] = triangleCount * 6 + 4;
                    triangles[triangleCount * 6 + 5] = triangleCount * 6 + 5;

                    triangleCount++;
                }
            }
            // Converts the quad count into triangles so the bottom fan starts right after the
            // wall.
            triangleCount *= 2;
        }
        if (isBottom)//绘制底面
        {
            // The bottom is a flat disk at the outer row's radius and height.
            highY = R[0, 0];
            highR = R[0, 1];
            angle = 0;
            while (angle < Mathf.PI * 2 - step * 1.5f)
            {
                vertices[triangleCount * 3] = new Vector3(Mathf.Cos(0) * highR, highY, Mathf.Sin(0) * highR);
                vertices[triangleCount * 3 + 1] = new Vector3(Mathf.Cos(angle + step) * highR, highY, Mathf.Sin(angle + step) * highR);
                vertices[triangleCount * 3 + 2] = new Vector3(Mathf.Cos(angle + 2 * step) * highR, highY, Mathf.Sin(angle + 2 * step) * highR);
                triangles[triangleCount * 3] = triangleCount * 3;
                triangles[triangleCount * 3 + 1] = triangleCount * 3 + 1;
                triangles[triangleCount * 3 + 2] = triangleCount * 3 + 2;

                triangleCount++;
                angle += step;
            }
        }

        //对侧壁各顶点做随机抖动，相邻面共用的顶点保持一致
        for (ringIndex = 0; ringIndex < rCount - 1; ringIndex++)
        {
            // hasFasCount is how many slices share one new inner-edge point. It stays 1 unless a
            // slice's arc (circumference / j) is shorter than the jitter width g. Example:
            // circumference 10, g = 2, j = 36 gives 10/36 < 2 and (int)(10/2) = 5, so hasFasCount
            // = 36/5 = 7. If even one g does not fit, hasFasCount = j and only slice 0 gets a new
            // point.
            hasFasCount = 1;
            if (R[ringIndex, 3] / j < g)
            {
                hasFasCount = (int)(R[ringIndex, 3] / g);
                if (hasFasCount == 0)
                {
                    hasFasCount = j;
                }
                else
                {
                    hasFasCount = j / hasFasCount;
                }
            }
            // The wall quads of ring ringIndex start at slot ringIndex · j · 6.
            ringStart = ringIndex * j * 6;
            for (stepIndex = 0; stepIndex < j; stepIndex++)
            {
                index = ringStart + stepIndex * 6;
                // Only the very first quad has no neighbour to copy from, so all four of its
                // corners get fresh 3D jitter, which uses 12 random values. Each offset is g ×
                // (value − 0.5).
                if (index == 0)
                {
                    vertices[index] = new Vector3(vertices[index].x + g * (Lab3D.randomValue[randomIndex] - 0.5f), vertices[index].y + g * (Lab3D.randomValue[randomIndex + 1] - 0.5f), vertices[index].z + g * (Lab3D.randomValue[randomIndex + 2] - 0.5f));
                    randomIndex += 3;
                    vertices[index + 1] = new Vector3(vertices[index + 1].x + g * (Lab3D.randomValue[randomIndex] - 0.5f), vertices[index + 1].y + g * (Lab3D.randomValue[randomIndex + 1] - 0.5f), vertices[index + 1].z + g * (Lab3D.randomValue[randomIndex + 2] - 0.5f));
                    randomIndex += 3;
                    vertices[index + 2] = new Vector3(vertices[index + 2].x + g * (Lab3D.randomValue[randomIndex] - 0.5f), vertices[index + 2].y + g * (Lab3D.randomValue[randomIndex + 1] - 0.5f), vertices[index + 2].z + g * (Lab3D.randomValue[randomIndex + 2] - 0.5f));
                    randomIndex += 3;
                    vertices[index + 3] = new Vector3(vertices[index + 3].x + g * (Lab3D.randomValue[randomIndex] - 0.5f), vertices[index + 3].y + g * (Lab3D.randomValue[randomIndex + 1] - 0.5f), vertices[index + 3].z + g * (Lab3D.randomValue[randomIndex + 2] - 0.5f));
                    randomIndex += 3;
                    vertices[index + 4] = vertices[index + 2];
                    vertices[index + 5] = vertices[index];
                }
                else if (stepIndex == j - 1)//一圈的最后一块与第一块闭合
                {
                    // The last slice of a ring copies every corner from neighbours: its start
                    // corners from the previous slice, and its end corners from this ring's first
                    // quad (slots 0 and 3). The ring therefore closes without a gap. hasFasCount
                    // does not apply here.
                    vertices[index] = vertices[index - 5];
                    vertices[index + 1] = vertices[ringStart];
                    vertices[index + 2] = vertices[ringStart + 3];
                    vertices[index + 3] = vertices[index - 2];
                    vertices[index + 4] = vertices[index + 2];
                    vertices[index + 5] = vertices[index];
                }
                else
                {
                    // In the outer ring the start corner comes from the previous slice's slot 1.
                    // The new outer point moves only in x and z, so it keeps its height.
                    if (ringIndex == 0)
                    {
                        vertices[index] = vertices[index - 5];
                        vertices[index + 1] = new Vector3(vertices[index + 1].x + g * (Lab3D.randomValue[randomIndex] - 0.5f), vertices[index + 1].y, vertices[index + 1].z + g * (Lab3D.randomValue[randomIndex + 1] - 0.5f));
                        randomIndex += 2;
                    }
                    else
                    {
                        // Inner rings reuse the previous ring's inner edge (slots 3 and 2 of the
                        // same slice) as their outer edge. This is why rings must be processed
                        // from outside in.
                        vertices[index] = vertices[index - j * 6 + 3];
                        vertices[index + 1] = vertices[index - j * 6 + 2];
                    }
                    // A new inner point is placed only on every hasFasCount-th slice.
                    if (stepIndex % hasFasCount == 0)
                    {
                        vertices[index + 2] = new Vector3(vertices[index + 2].x + g * (Lab3D.randomValue[randomIndex] - 0.5f), vertices[index + 2].y + g * (Lab3D.randomValue[randomIndex + 1] - 0.5f), vertices[index + 2].z + g * (Lab3D.randomValue[randomIndex + 2] - 0.5f));
                        randomIndex += 3;
                        if (stepIndex == 0)
                        {
                            // The first slice of a ring has no previous inner point, so slot 3
                            // also gets fresh jitter.
                            vertices[index + 3] = new Vector3(vertices[index + 3].x + g * (Lab3D.randomValue[randomIndex] - 0.5f), vertices[index + 3].y + g * (Lab3D.randomValue[randomIndex + 1] - 0.5f), vertices[index + 3].z + g * (Lab3D.randomValue[randomIndex + 2] - 0.5f));
                            randomIndex += 3;
                        }
                        else
                        {
                            // Otherwise slot 3 is the previous slice's inner end point, read from
                            // its slot 4.
                            vertices[index + 3] = vertices[index - 2];
                        }
                    }
                    else
                    {
                        // Between new points, both inner corners are copied from the previous
                        // slice, so this slice's inner edge repeats that slice's inner edge.
                        vertices[index + 2] = vertices[index - 6 + 2];
                        vertices[index + 3] = vertices[index - 6 + 3];
                    }
                    vertices[index + 4] = vertices[index + 2];
                    vertices[index + 5] = vertices[index];
                }
                // The wrap is checked once per slice, after up to 8 reads (12 on the first quad),
                // so reads can reach a few entries past index 2000.
                if (randomIndex > 2000)
                {
                    randomIndex = 0;
                }
            }
        }

        // The caller's mesh is cleared and refilled in place. uv is left all zero here;
        // UpdateSolidMesh writes UVs for a mesh with this layout.
        mesh.Clear();
        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        mesh.RecalculateNormals();

        vertices = null;
        triangles = null;
    }

    /// <summary>
    /// 根据高度台阶数据和随机参数，更新随机化的圆台地块
    /// </summary>
    /// <param name="bottomR">传出底面圆半径。</param>
    /// <param name="mesh">传入mesh</param>
    /// <param name="HRCount">高度-半径数组的维度数。</param>
    /// <param name="HRStep">高度-半径数组。</param>
    /// <param name="fHeight">台阶高度。</param>
    /// <param name="degStep">角度步长</param>
    /// <param name="randomWide">随机抖动宽度。</param>
    /// <param name="isAroud">是否需要绘制侧壁。</param>
    /// <param name="isTop">是否需要绘制顶面。</param>
    /// <param name="isBottom">是否需要绘制底面。</param>
    /// <returns></returns>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static void UpdateSolidMesh(ref float bottomR, ref Mesh mesh, Mesh initMesh, int HRCount, float[,] HRStep, float fInitHeight, float fHeight, float degStep, float randomWide, float UVSize, float fixedWide, bool isAroud, bool isTop, bool isBottom, float xPianYi, bool isTalmeRel, float b2, int iType)
    {
        // Unity's Mesh getters return copies, so the edits below go into mesh and initMesh is left
        // unchanged.
        Vector3[] vertices = initMesh.vertices;
        Vector2[] uv = initMesh.uv;
        int[] triangles = initMesh.triangles;

        // Slice count, rounded the same way as in CreatSolidMesh.
        int count = (int)(360.0f / degStep + 0.00001f);
        float step = degStep * Mathf.Deg2Rad;
        // Recovers the ring-row count from the vertex count. The bottom fan adds (count − 1) · 3
        // slots, which is fewer than one ring's count · 6, so integer division discards it.
        // Example: 36 slices and 20 bands give 4320 + 105 = 4425 slots, and 4425/216 = 20, so
        // heightCount = 21.
        int heightCount = initMesh.vertexCount / (count * 6) + 1;

        float a = 1;
        float a1 = 1;
        float scale = 50;
        float unit = 0.02f;
        // This is the outer radius h from CreatSolidMesh, computed for the current fHeight, in
        // 0.02 units. bottomR is the same radius in metres. With fHeight 0, LNow is 0.
        float LNow = Mathf.Sqrt(((fHeight * scale + a1) * (fHeight * scale + a1) / a - 1.0f) * b2);
        bottomR = LNow * unit;
        bool isPandan = true;

        // UV spread grows with the square root of the initial height: fInitHeight 0.1 multiplies
        // it by 1.
        UVSize *= UnityEngine.Mathf.Sqrt(fInitHeight * 10.0f);
        // Ring radii for UVs are taken from the ring index, not from the actual geometry.
        float ringStep = 1.0f / heightCount;

        // p/r/s/t are sine and cosine at each slice's edges. u/v/w/x are the same at half those
        // angles, so a full turn of slices covers only half a turn of texture.
        float[] p = new float[count];
        float[] r = new float[count];
        float[] s = new float[count];
        float[] t = new float[count];

        float[] u = new float[count];
        float[] v = new float[count];
        float[] w = new float[count];
        float[] x = new float[count];

        int index;
        int j;
        for (j = 0; j < count; j++)
        {
            p[j] = Mathf.Sin(j * step);
            r[j] = Mathf.Cos(j * step);
            s[j] = Mathf.Sin(j * step + step);
            t[j] = Mathf.Cos(j * step + step);

            u[j] = Mathf.Sin(j * step * 0.5f);
            v[j] = Mathf.Cos(j * step * 0.5f);
            w[j] = Mathf.Sin(j * step * 0.5f + step * 0.5f);
            x[j] = Mathf.Cos(j * step * 0.5f + step * 0.5f);
        }

        for (int c = 0; c < heightCount - 1; c++)
        {
            // Ring c maps to UV radius (heightCount − c − 1)/heightCount. With 21 rows, ring 0
            // gets 20/21 and its inner edge 19/21.
            float rNow = (heightCount - c - 1) * ringStep;
            float rNext = (heightCount - c - 2) * ringStep;
            for (j = 0; j < count; j++)
            {
                index = c * count * 6 + j * 6;
                // `&=` on bool does not short-circuit, so every vertex is still clamped after a
                // failure. isPandan is never reset. It stays true only until the first vertex is
                // clamped, and from then on stays false for the rest of the wall.
                isPandan &= LimitSolidMeshByHR(ref vertices[index], HRCount, HRStep, fInitHeight, fHeight, randomWide, fixedWide, LNow, xPianYi, isTalmeRel, b2, iType);
                isPandan &= LimitSolidMeshByHR(ref vertices[index + 1], HRCount, HRStep, fInitHeight, fHeight, randomWide, fixedWide, LNow, xPianYi, isTalmeRel, b2, iType);
                isPandan &= LimitSolidMeshByHR(ref vertices[index + 2], HRCount, HRStep, fInitHeight, fHeight, randomWide, fixedWide, LNow, xPianYi, isTalmeRel, b2, iType);
                isPandan &= LimitSolidMeshByHR(ref vertices[index + 3], HRCount, HRStep, fInitHeight, fHeight, randomWide, fixedWide, LNow, xPianYi, isTalmeRel, b2, iType);
                isPandan &= LimitSolidMeshByHR(ref vertices[index + 4], HRCount, HRStep, fInitHeight, fHeight, randomWide, fixedWide, LNow, xPianYi, isTalmeRel, b2, iType);
                isPandan &= LimitSolidMeshByHR(ref vertices[index + 5], HRCount, HRStep, fInitHeight, fHeight, randomWide, fixedWide, LNow, xPianYi, isTalmeRel, b2, iType);
                // Slices finished before any clamp get half-angle UVs. The slice with the first
                // clamp, and every slice after it, get full-angle UVs.
                if (isPandan)
                {
                    // Planar radial mapping centred on (0.5, 0.5), with texture radius UVSize ·
                    // 0.5 · ring radius.
                    uv[index] = new Vector2(0.5f + UVSize * 0.5f * rNow * v[j], 0.5f + UVSize * 0.5f * rNow * u[j]);
                    uv[index + 1] = new Vector2(0.5f + UVSize * 0.5f * rNow * x[j], 0.5f + UVSize * 0.5f * rNow * w[j]);
                    uv[index + 2] = new Vector2(0.5f + UVSize * 0.5f * rNext * x[j], 0.5f + UVSize * 0.5f * rNext * w[j]);
                    uv[index + 3] = new Vector2(0.5f + UVSize * 0.5f * rNext * v[j], 0.5f + UVSize * 0.5f * rNext * u[j]);
                    uv[index + 4] = uv[index + 2];
                    uv[index + 5] = uv[index];
                }
                else
                {
                    uv[index] = new Vector2(0.5f + UVSize * 0.5f * rNow * r[j], 0.5f + UVSize * 0.5f * rNow * p[j]);
                    uv[index + 1] = new Vector2(0.5f + UVSize * 0.5f * rNow * t[j], 0.5f + UVSize * 0.5f * rNow * s[j]);
                    uv[index + 2] = new Vector2(0.5f + UVSize * 0.5f * rNext * t[j], 0.5f + UVSize * 0.5f * rNext * s[j]);
                    uv[index + 3] = new Vector2(0.5f + UVSize * 0.5f * rNext * r[j], 0.5f + UVSize * 0.5f * rNext * p[j]);
                    uv[index + 4] = uv[index + 2];
                    uv[index + 5] = uv[index];
                }
            }
        }

        if (isBottom)
        {
            float angle = 0;
            // The bottom fan follows the last wall ring.
            index = (heightCount - 1) * count * 6;
            for (j = 0; j < count - 1; j++)
            {
                // Cap vertices are clamped and converted the same way, but their results do not
                // affect the UV choice.
                LimitSolidMeshByHR(ref vertices[index], HRCount, HRStep, fInitHeight, fHeight, randomWide, fixedWide, LNow, xPianYi, isTalmeRel, b2, iType);
                LimitSolidMeshByHR(ref vertices[index + 1], HRCount, HRStep, fInitHeight, fHeight, randomWide, fixedWide, LNow, xPianYi, isTalmeRel, b2, iType);
                LimitSolidMeshByHR(ref vertices[index + 2], HRCount, HRStep, fInitHeight, fHeight, randomWide, fixedWide, LNow, xPianYi, isTalmeRel, b2, iType);
                // Cap UVs use a radius that shrinks as LNow grows. This divides by sqrt(LNow), so
                // fHeight must be positive.
                float uvR = 0.43f / Mathf.Sqrt(LNow);
                uv[index] = new Vector2(0.5f + UVSize * uvR, 0.5f);
                uv[index + 1] = new Vector2(0.5f + UVSize * uvR * Mathf.Cos(angle + step), 0.5f + UVSize * uvR * Mathf.Sin(angle + step));
                uv[index + 2] = new Vector2(0.5f + UVSize * uvR * Mathf.Cos(angle + 2 * step), 0.5f + UVSize * uvR * Mathf.Sin(angle + 2 * step));
                index += 3;
                angle += step;
            }
        }

        // Vertices are assigned before triangles so Unity can check the indices against the vertex
        // count.
        mesh.Clear();
        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        mesh.RecalculateNormals();

        vertices = null;
        triangles = null;
    }

    /// <summary>
    /// 把初始地块的一个顶点（以0.02为单位）换算到容器坐标（米），并限制在容器底面之上、内壁（HRStep）之内。
    /// </summary>
    /// <returns>顶点未被限制返回true，被限制返回false。</returns>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static bool LimitSolidMeshByHR(ref Vector3 vertex, int HRCount, float[,] HRStep, float fInitHeight, float fHeight, float randomWide, float fixedWide, float LNow, float xPianYi, bool isTalmeRel, float b2, int iType)
    {
        // Every vertex passed in is converted to metres, including vertices that need no clamp.
        Vector3 p = vertex * 0.02f;
        bool isInside = true;
        // The mesh is lowered by fInitHeight - fHeight, so no vertex may go below the bottom.
        float minY = fInitHeight - fHeight;
        if (p.y < minY)
        {
            p.y = minY;
            isInside = false;
        }
        // Wall radius at the vertex height, interpolated in HRStep; shrunk by fixedWide (<= 0) and the jitter width.
        float y = HRStep[0, 0] - minY + p.y;
        // Heights below the first row take the first row's radius. Heights at or above the last
        // row take the last row's radius.
        float wallR = y < HRStep[0, 0] ? HRStep[0, 1] : HRStep[HRCount - 1, 1];
        // Linear interpolation between rows, which requires rising heights. Example: rows (0, 1.0)
        // and (0.5, 1.2) with y = 0.25 give 1.1.
        for (int k = 0; k < HRCount - 1; k++)
        {
            if (y >= HRStep[k, 0] && y < HRStep[k + 1, 0])
            {
                wallR = HRStep[k, 1] + (y - HRStep[k, 0]) / (HRStep[k + 1, 0] - HRStep[k, 0]) * (HRStep[k + 1, 1] - HRStep[k, 1]);
                break;
            }
        }
        // If the shrink amounts exceed the wall radius, maxR is 0 and the vertex is pulled onto
        // the axis.
        float maxR = Mathf.Max(0f, wallR + fixedWide - randomWide);
        // The mesh is shifted by xPianYi in x, so the radius is measured from the vessel axis.
        float x = p.x + xPianYi;
        float r = Mathf.Sqrt(x * x + p.z * p.z);
        // The vertex is scaled toward the axis in the horizontal plane only, and y is kept.
        // Example: maxR 1 with x = 1.5 and z = 0 gives k = 2/3, so x becomes 1.
        if (r > maxR)
        {
            float k = maxR / r;
            p.x = x * k - xPianYi;
            p.z *= k;
            isInside = false;
        }
        vertex = p;
        return isInside;
    }

    /// <summary>
    /// 判断一个新交点是否已经存在，存在的话按z值更新，不存在的话添加。z小于0的交点不处理。
    /// </summary>
    /// <param name="crossVertices">映射给交点数组的交点数据。</param>
    /// <param name="crossCount">交点数组中交点的数量。</param>
    /// <param name="tmpCross">要判断的交点。</param>
    /// <returns>首个交点或未被处理的交点返回true，其余返回false。</returns>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static bool IsExistForCrossVertices(System.Object crossVertices, ref int crossCount, Vector3 tmpCross)
    {
        // Points behind z = 0 are not stored. CreatCutMesh rebuilds that half of the cap by
        // mirroring.
        if (tmpCross.z < 0f)
        {
            return true;
        }
        // The first point is always stored.
        if (crossCount == 0)
        {
            ((Vector3[])crossVertices)[crossCount] = tmpCross;
            crossCount++;
            return true;
        }
        // Only the last stored point is compared, within 1e-6 in x and y, so duplicates that
        // arrive apart are both kept.
        if (Mathf.Abs(((Vector3[])crossVertices)[crossCount - 1].x - tmpCross.x) < 0.000001f
            && Mathf.Abs(((Vector3[])crossVertices)[crossCount - 1].y - tmpCross.y) < 0.000001f)
        {
            if (Mathf.Abs(((Vector3[])crossVertices)[crossCount - 1].z - tmpCross.z) < 0.000001f)
            {
                return true;
            }
            // For the same x and y, the larger z wins: a smaller or equal z is dropped, and a
            // larger z replaces the stored one.
            if (tmpCross.z < ((Vector3[])crossVertices)[crossCount - 1].z)
            {
                return true;
            }
            if (tmpCross.z > ((Vector3[])crossVertices)[crossCount - 1].z)
            {
                ((Vector3[])crossVertices)[crossCount - 1] = tmpCross;
                return false;
            }
        }
        ((Vector3[])crossVertices)[crossCount] = tmpCross;
        crossCount++;
        return false;
    }

    /// <summary>
    /// 用平面裁剪模型，保留平面一侧的部分，并用交点生成截面。
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static Mesh CreatCutMesh(int iDirect, float cutPlaneDeg, Vector3 cutPlanePosition, Mesh initMesh, Mesh mesh)
    {
        int i = 0;
        int j = 0;
        int count = 0;
        int lastIndex = 0;
        int maxIndex;
        float maxValue;
        Vector3 tmpVertex;
        Vector3 tmpCross;

        ///平面上一个点
        float x0 = cutPlanePosition.x;
        float y0 = cutPlanePosition.y;

        ///计算平面法向量。
        float aa = Mathf.Tan(cutPlaneDeg / 180 * Mathf.PI);
        // The plane is a·x − y + d = 0, that is, y = tan(deg)·(x − x0) + y0. It contains the cut
        // line in x–y and runs along z, with a tiny z term in the normal. Example: 45° through (0,
        // 1) gives y = x + 1.
        float a = aa, b = -1, c = 0.0000001f;

        ///平面组成参数。
        float d = y0 - aa * x0;
        Vector3 normal = new Vector3(a, b, c);

        // tan repeats every 180°, so θ and θ − 180° give the same plane. Flipping iDirect for one
        // of the two makes them keep opposite sides.
        if ((cutPlaneDeg >= 90 && cutPlaneDeg < 180) || (cutPlaneDeg > -180 && cutPlaneDeg <= -90))
        {
            iDirect = -iDirect;
        }

        // The loop walks triangles three indices at a time up to vertexCount, so it assumes as
        // many indices as vertices, which is the unshared layout the builders above produce.
        int vertexCount = initMesh.vertexCount;
        Vector3[] vertices = initMesh.vertices;
        int[] triangles = initMesh.triangles;

        ///裁剪结果数组
        Vector3[] crossResult = new Vector3[vertexCount * 2];
        // Each source triangle yields at most two triangles (6 slots), so twice the vertex count
        // covers the clipped part. Each triangle adds at most two crossing points, which fits
        // crossVertices.
        int[] crossIndexs = new int[vertexCount * 2];
        Vector3[] crossVertices = new Vector3[vertexCount];

        ///检测每个Mesh中的每个三角形
        for (i = 0; i < vertexCount; i += 3)
        {
            ///三角形的第一个顶点
            Vector3 vertice1 = vertices[triangles[i]];
            ///三角形的第二个顶点
            Vector3 vertice2 = vertices[triangles[i + 1]];
            ///三角形的第三个顶点
            Vector3 vertice3 = vertices[triangles[i + 2]];

            ///三角形连线的直线向量
            Vector3 direct;

            ///三角形的3个顶点坐标参数s
            float s1, s2, s3;

            ///3个顶点分别代入平面方程的结果
            s1 = vertice1.x * a + vertice1.y * b + vertice1.z * c + d;
            // The sign of s tells which side of the plane a vertex is on. s · iDirect > 0 means
            // the vertex is kept.
            s2 = vertice2.x * a + vertice2.y * b + vertice2.z * c + d;
            s3 = vertice3.x * a + vertice3.y * b + vertice3.z * c + d;

            ///3个顶点都在被裁掉的一侧
            if (s1 * iDirect < 0 && s2 * iDirect < 0 && s3 * iDirect < 0)
            {
                // Triangles wholly on the removed side are dropped without advancing lastIndex.
                continue;
            }

            // The triangle is first copied as is. The cases below overwrite only the slots that
            // move to the plane.
            crossResult[lastIndex] = vertice1;
            crossResult[lastIndex + 1] = vertice2;
            crossResult[lastIndex + 2] = vertice3;
            crossIndexs[lastIndex] = lastIndex;
            crossIndexs[lastIndex + 1] = lastIndex + 1;
            crossIndexs[lastIndex + 2] = lastIndex + 2;

            ///3个顶点都在保留的一侧
            if (s1 * iDirect > 0 && s2 * iDirect > 0 && s3 * iDirect > 0)
            {
                // A triangle wholly on the kept side is emitted unchanged.
                lastIndex += 3;
                continue;
            }

            // The first matching case wins. A vertex exactly on the plane (s = 0) fits both tests.
            // Here vertex 1 is removed: triangle 1 becomes (cross13, v2, v3) and triangle 2 is
            // (cross12, v2, cross13), which covers the remaining quadrilateral.
            if (s1 * iDirect <= 0 && s2 * iDirect >= 0 && s3 * iDirect >= 0)
            {
                ///第1个顶点被裁掉，剩余部分拆成两个三角形
                direct = vertice3 - vertice1;
                tmpCross = Math3D.CrossPointOfLineAndPlane(vertice1, direct, cutPlanePosition, normal);
                IsExistForCrossVertices(crossVertices, ref count, tmpCross);
                crossResult[lastIndex] = tmpCross;

                direct = vertice2 - vertice1;
                tmpCross = Math3D.CrossPointOfLineAndPlane(vertice1, direct, cutPlanePosition, normal);
                IsExistForCrossVertices(crossVertices, ref count, tmpCross);
                crossResult[lastIndex + 3] = tmpCross;
                crossResult[lastIndex + 4] = crossResult[lastIndex + 1];
                crossResult[lastIndex + 5] = crossResult[lastIndex];
                crossIndexs[lastIndex + 3] = lastIndex + 3;
                crossIndexs[lastIndex + 4] = lastIndex + 4;
                crossIndexs[lastIndex + 5] = lastIndex + 5;
                lastIndex += 3;
            }
            else if (s1 * iDirect >= 0 && s2 * iDirect <= 0 && s3 * iDirect <= 0)
            {
                ///只保留第1个顶点
                direct = vertice2 - vertice1;
                // Only vertex 1 is kept, so its two edges end at the plane and one triangle
                // remains.
                tmpCross = Math3D.CrossPointOfLineAndPlane(vertice1, direct, cutPlanePosition, normal);
                IsExistForCrossVertices(crossVertices, ref count, tmpCross);
                crossResult[lastIndex + 1] = tmpCross;

                direct = vertice3 - vertice1;
                tmpCross = Math3D.CrossPointOfLineAndPlane(vertice1, direct, cutPlanePosition, normal);
                IsExistForCrossVertices(crossVertices, ref count, tmpCross);
                crossResult[lastIndex + 2] = tmpCross;
            }
            else if (s3 * iDirect <= 0 && s2 * iDirect >= 0 && s1 * iDirect >= 0)
            {
                ///第3个顶点被裁掉，剩余部分拆成两个三角形
                direct = vertice3 - vertice2;
                // Vertex 3 is removed: triangle 1 becomes (v1, v2, cross23) and triangle 2 is (v1,
                // cross23, cross13).
                tmpCross = Math3D.CrossPointOfLineAndPlane(vertice3, direct, cutPlanePosition, normal);
                IsExistForCrossVertices(crossVertices, ref count, tmpCross);
                crossResult[lastIndex + 2] = tmpCross;

                direct = vertice3 - vertice1;
                tmpCross = Math3D.CrossPointOfLineAndPlane(vertice3, direct, cutPlanePosition, normal);
                IsExistForCrossVertices(crossVertices, ref count, tmpCross);
                crossResult[lastIndex + 3] = crossResult[lastIndex];
                crossResult[lastIndex + 4] = crossResult[lastIndex + 2];
                crossResult[lastIndex + 5] = tmpCross;
                crossIndexs[lastIndex + 3] = lastIndex + 3;
                crossIndexs[lastIndex + 4] = lastIndex + 4;
                crossIndexs[lastIndex + 5] = lastIndex + 5;
                lastIndex += 3;
            }
            else if (s3 * iDirect >= 0 && s2 * iDirect <= 0 && s1 * iDirect <= 0)
            {
                ///只保留第3个顶点
                direct = vertice3 - vertice1;
                // Only vertex 3 is kept. Slots 0 and 1 move to the crossings on its edges.
                tmpCross = Math3D.CrossPointOfLineAndPlane(vertice3, direct, cutPlanePosition, normal);
                IsExistForCrossVertices(crossVertices, ref count, tmpCross);
                crossResult[lastIndex] = tmpCross;

                direct = vertice3 - vertice2;
                tmpCross = Math3D.CrossPointOfLineAndPlane(vertice3, direct, cutPlanePosition, normal);
                IsExistForCrossVertices(crossVertices, ref count, tmpCross);
                crossResult[lastIndex + 1] = tmpCross;
            }
            else if (s2 * iDirect <= 0 && s1 * iDirect >= 0 && s3 * iDirect >= 0)
            {
                ///第2个顶点被裁掉，剩余部分拆成两个三角形
                direct = vertice2 - vertice1;
                // Vertex 2 is removed: triangle 1 becomes (v1, cross12, v3) and triangle 2 is
                // (cross12, cross23, v3).
                tmpCross = Math3D.CrossPointOfLineAndPlane(vertice2, direct, cutPlanePosition, normal);
                IsExistForCrossVertices(crossVertices, ref count, tmpCross);
                crossResult[lastIndex + 1] = tmpCross;

                direct = vertice3 - vertice2;
                tmpCross = Math3D.CrossPointOfLineAndPlane(vertice2, direct, cutPlanePosition, normal);
                IsExistForCrossVertices(crossVertices, ref count, tmpCross);
                crossResult[lastIndex + 3] = crossResult[lastIndex + 1];
                crossResult[lastIndex + 4] = tmpCross;
                crossResult[lastIndex + 5] = crossResult[lastIndex + 2];
                crossIndexs[lastIndex + 3] = lastIndex + 3;
                crossIndexs[lastIndex + 4] = lastIndex + 4;
                crossIndexs[lastIndex + 5] = lastIndex + 5;
                lastIndex += 3;
            }
            else if (s2 * iDirect >= 0 && s1 * iDirect <= 0 && s3 * iDirect <= 0)
            {
                ///只保留第2个顶点
                direct = vertice2 - vertice1;
                // Only vertex 2 is kept. Slots 0 and 2 move to the crossings on its edges.
                tmpCross = Math3D.CrossPointOfLineAndPlane(vertice2, direct, cutPlanePosition, normal);
                IsExistForCrossVertices(crossVertices, ref count, tmpCross);
                crossResult[lastIndex] = tmpCross;

                direct = vertice3 - vertice2;
                tmpCross = Math3D.CrossPointOfLineAndPlane(vertice2, direct, cutPlanePosition, normal);
                IsExistForCrossVertices(crossVertices, ref count, tmpCross);
                crossResult[lastIndex + 2] = tmpCross;
            }
            // This shared step finishes the first triangle. The split cases have already added 3
            // for their second triangle.
            lastIndex += 3;
        }

        ///对交点排序
        if (Mathf.Abs(cutPlaneDeg) <= 45 || (Mathf.Abs(cutPlaneDeg) > 135 && Mathf.Abs(cutPlaneDeg) < 180))
        {
            ///按x从大到小
            for (i = 0; i < count - 1; i++)
            {
                // Selection sort puts the crossings in order along the cut, using x when the line
                // is no steeper than 45° (or within 45° of ±180°). Example: 30° sorts by falling
                // x.
                maxValue = crossVertices[i].x;
                maxIndex = i;
                for (j = i + 1; j < count; j++)
                {
                    if (crossVertices[j].x > maxValue)
                    {
                        maxValue = crossVertices[j].x;
                        maxIndex = j;
                    }
                }
                if (maxIndex != i)
                {
                    tmpVertex = crossVertices[i];
                    crossVertices[i] = crossVertices[maxIndex];
                    crossVertices[maxIndex] = tmpVertex;
                }
            }
        }
        else if ((cutPlaneDeg >= 0 && cutPlaneDeg < 90) || (cutPlaneDeg > -180 && cutPlaneDeg <= -90))
        {
            ///按y从大到小
            for (i = 0; i < count - 1; i++)
            {
                // Steeper lines are ordered by y. Example: 60° or −100° sorts by falling y.
                maxValue = crossVertices[i].y;
                maxIndex = i;
                for (j = i + 1; j < count; j++)
                {
                    if (crossVertices[j].y > maxValue)
                    {
                        maxValue = crossVertices[j].y;
                        maxIndex = j;
                    }
                }
                if (maxIndex != i)
                {
                    tmpVertex = crossVertices[i];
                    crossVertices[i] = crossVertices[maxIndex];
                    crossVertices[maxIndex] = tmpVertex;
                }
            }
        }
        else
        {
            ///按y从小到大
            for (i = 0; i < count - 1; i++)
            {
                // The remaining angles sort by rising y. Examples: 120° and −60°.
                maxValue = crossVertices[i].y;
                maxIndex = i;
                for (j = i + 1; j < count; j++)
                {
                    if (crossVertices[j].y < maxValue)
                    {
                        maxValue = crossVertices[j].y;
                        maxIndex = j;
                    }
                }
                if (maxIndex != i)
                {
                    tmpVertex = crossVertices[i];
                    crossVertices[i] = crossVertices[maxIndex];
                    crossVertices[maxIndex] = tmpVertex;
                }
            }
        }

        ///用相邻交点及其关于z的对称点生成截面
        for (i = 0; i < count - 1; i++)
        {
            // Each neighbouring pair of crossings and their z-mirrored copies form a strip quad of
            // two triangles. With fewer than two crossings, no cap is built.
            crossResult[lastIndex] = crossVertices[i];
            crossResult[lastIndex + 1] = new Vector3(crossVertices[i + 1].x, crossVertices[i + 1].y, -crossVertices[i + 1].z);
            crossResult[lastIndex + 2] = new Vector3(crossVertices[i].x, crossVertices[i].y, -crossVertices[i].z);
            crossResult[lastIndex + 3] = crossVertices[i + 1];
            crossResult[lastIndex + 4] = new Vector3(crossVertices[i + 1].x, crossVertices[i + 1].y, -crossVertices[i + 1].z);
            crossResult[lastIndex + 5] = crossVertices[i];
            // Winding depends on the possibly flipped iDirect, so the cap faces the side that was
            // removed.
            if (iDirect == 1)
            {
                crossIndexs[lastIndex] = lastIndex + 2;
                crossIndexs[lastIndex + 1] = lastIndex + 1;
                crossIndexs[lastIndex + 2] = lastIndex;
                crossIndexs[lastIndex + 3] = lastIndex + 5;
                crossIndexs[lastIndex + 4] = lastIndex + 4;
                crossIndexs[lastIndex + 5] = lastIndex + 3;
            }
            else
            {
                crossIndexs[lastIndex] = lastIndex;
                crossIndexs[lastIndex + 1] = lastIndex + 1;
                crossIndexs[lastIndex + 2] = lastIndex + 2;
                crossIndexs[lastIndex + 3] = lastIndex + 3;
                crossIndexs[lastIndex + 4] = lastIndex + 4;
                crossIndexs[lastIndex + 5] = lastIndex + 5;
            }
            lastIndex += 6;
        }

        // The arrays are trimmed to the slots actually filled. Dropped triangles left no gaps
        // because lastIndex did not advance for them.
        Vector3[] newVertices = new Vector3[lastIndex];
        int[] newTriangles = new int[lastIndex];
        for (i = 0; i < lastIndex; i++)
        {
            newVertices[i] = crossResult[i];
            newTriangles[i] = crossIndexs[i];
        }

        // Clear also removes any old UVs, and none are set here.
        mesh.Clear();
        mesh.vertices = newVertices;
        mesh.triangles = newTriangles;
        mesh.RecalculateNormals();

        crossResult = null;
        crossIndexs = null;
        newVertices = null;
        newTriangles = null;
        crossVertices = null;
        return mesh;
    }
    #endregion
}
