/*
 * Rebuilds the on-screen graphics of one drawing object from its stored data and replaces any
 * graphics built for it earlier. ReFresh destroys the object's old container and creates a new one
 * under gmePanelForDrawingBoard_Paint. Depending on strType, it fills that container with
 * stretched, rotated image copies: an open polyline with joint dots, plain segments, segments
 * ending in arrow images, a closed four-point outline or a closed ellipse outline. A last type
 * instead places an input field that shows the stored text. For the line shapes, strLineType
 * selects solid or dashed drawing, and dashed pieces read and then advance fLengthAll so the
 * pattern carries on from one segment to the next.
 */
using System;
using System.Runtime.CompilerServices;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using vJiGl01UUJfXfNWas3;

public partial class PanelForDrawingBoard_S : MonoBehaviour
{
    /// <summary>
    /// Rebuilds drawObj's visuals and can be called repeatedly on the same object, because each
    /// call first destroys the container from the previous call and then points gmeParent at the
    /// new one. A null argument, which is the default, does nothing.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ReFresh(PanelForDrawingBoard_S.DrawObject drawObj = null)
    {
        // With no object there is nothing to rebuild, so no state is touched.
        if (drawObj == null)
        {
            return;
        }
        // DestroyImmediate removes the previous container and every child image at once, not at
        // the end of the frame, so the old pieces do not remain next to the new ones. Only the
        // container goes; the points, colour and width stored in drawObj are kept and reused
        // below.
        if (drawObj.gmeParent != null)
        {
            UnityEngine.Object.DestroyImmediate(drawObj.gmeParent);
        }
        // Each branch compares strType with one decoded constant. A type that matches none of them
        // leaves the object with no graphics, since the old container is already gone.
        string strType = drawObj.strType;
        if (strType == DyyVDbaRvM1YfIq9il.KX0HrYNeb(13358))
        {
            // penLengths restarts with a single 0. After the loop, entry i holds the length of the
            // segment ending at penDots[i], so the list has as many entries as penDots, and
            // fLengthAll holds their sum.
            drawObj.penLengths.Clear();
            drawObj.penLengths.Add(0f);
            drawObj.fLengthAll = 0f;
            // A fresh empty container, named with a fixed prefix plus iNumber, holds every piece
            // of this shape. Zero local position and unit scale make each child's local position
            // equal to the stored point coordinates.
            GameObject gmeStroke = new GameObject(DyyVDbaRvM1YfIq9il.KX0HrYNeb(13440) + drawObj.iNumber);
            gmeStroke.transform.SetParent(gmePanelForDrawingBoard_Paint.transform);
            gmeStroke.transform.localPosition = Vector3.zero;
            gmeStroke.transform.localScale = new Vector3(1f, 1f, 1f);
            drawObj.gmeParent = gmeStroke;
            // The first point gets its own dot because the loop only adds dots at segment ends.
            // Reading penDots[0] means this branch needs at least one point. The dot is scaled
            // 2*fWidth on both axes, so fWidth 3 gives a 6 by 6 scale.
            GameObject gmeFirstDot = UnityEngine.Object.Instantiate<GameObject>(gmeImageBaseDot, Vector3.zero, Quaternion.identity);
            gmeFirstDot.transform.SetParent(drawObj.gmeParent.transform);
            gmeFirstDot.transform.localPosition = drawObj.penDots[0];
            gmeFirstDot.transform.localScale = new Vector3(2f * drawObj.fWidth, 2f * drawObj.fWidth, 1f);
            gmeFirstDot.GetComponent<Image>().color = drawObj.col;
            gmeFirstDot.SetActive(true);
            // Each pass draws the segment from penDots[i-1] to penDots[i]. A single stored point
            // produces no segments, only the first dot.
            for (int i = 1; i < drawObj.penDots.Count; i++)
            {
                Vector2 vct2Start = drawObj.penDots[i - 1];
                Vector2 vct2End = drawObj.penDots[i];
                // width is the segment length and becomes the x scale of the stretched image.
                // radian is kept because the dashed placement formulas below use its Cos and Sin.
                float width = Vector2.Distance(vct2Start, vct2End);
                float radian = Math3D.XYToRad(vct2End.x - vct2Start.x, vct2End.y - vct2Start.y);
                // Mathf.Rad2Deg is 180/π, which turns the radians from XYToRad into the degrees that
                // eulerAngles expects.
                float angle = radian * Mathf.Rad2Deg;
                // Solid style draws one full image centred at the segment midpoint, with x scale
                // equal to the length, y scale fWidth, and a z rotation matching the segment
                // direction. Example: from (0,0) to (30,40) gives centre (15,20) and x scale 50.
                if (drawObj.strLineType == DyyVDbaRvM1YfIq9il.KX0HrYNeb(13454))
                {
                    GameObject gmeLine = UnityEngine.Object.Instantiate<GameObject>(gmeImageBaseFull, Vector3.zero, Quaternion.identity);
                    gmeLine.transform.SetParent(drawObj.gmeParent.transform);
                    gmeLine.transform.localPosition = (vct2Start + vct2End) / 2f;
                    gmeLine.GetComponent<Image>().color = drawObj.col;
                    gmeLine.SetActive(true);
                    gmeLine.transform.localScale = new Vector3(width, drawObj.fWidth, 1f);
                    gmeLine.transform.eulerAngles = new Vector3(0f, 0f, angle);
                }
                else if (drawObj.strLineType == DyyVDbaRvM1YfIq9il.KX0HrYNeb(13466))
                {
                    // Dashed style. fStart and fEnd give the running length before and after this
                    // segment in units of fBrokenWithWidth, the dash period. Their integer parts
                    // count whole periods, and their rests give the position inside the current
                    // period. The cases below draw the first half of each period and leave the
                    // second half empty.
                    float fStart = drawObj.fLengthAll / fBrokenWithWidth;
                    int iStart = (int)fStart;
                    float fStartRest = fStart - iStart;
                    float fEnd = (drawObj.fLengthAll + width) / fBrokenWithWidth;
                    int iEnd = (int)fEnd;
                    float fEndRest = fEnd - iEnd;
                    // Segments spanning less than one period are drawn as solid pieces sized by
                    // hand. Longer ones fall through to the textured image in the else branch.
                    if (fEnd - fStart < 1f)
                    {
                        // Here the segment crosses into the next period. In that case
                        // width/(1+fEndRest-fStartRest) equals fBrokenWithWidth, so the piece is
                        // fEndRest periods long and ends at vct2End. Example: period 20,
                        // fLengthAll 30, width 15 gives fStart 1.5 and fEnd 2.25, so the piece is
                        // 15/0.75*0.25 = 5 long.
                        if (iStart != iEnd)
                        {
                            GameObject gmeLine = UnityEngine.Object.Instantiate<GameObject>(gmeImageBaseFull, Vector3.zero, Quaternion.identity);
                            gmeLine.transform.SetParent(drawObj.gmeParent.transform);
                            // The centre is stepped back from vct2End along the segment direction
                            // by half the piece length, using Cos and Sin of radian, so the far
                            // end of the piece sits on vct2End. In the example above that is
                            // 20*0.25/2 = 2.5 back.
                            gmeLine.transform.localPosition = new Vector3(vct2End.x - fBrokenWithWidth * fEndRest / 2f * Mathf.Cos(radian), vct2End.y - fBrokenWithWidth * fEndRest / 2f * Mathf.Sin(radian), 0f);
                            gmeLine.GetComponent<Image>().color = drawObj.col;
                            gmeLine.SetActive(true);
                            gmeLine.transform.localScale = new Vector3(width / (1f + fEndRest - fStartRest) * fEndRest, drawObj.fWidth, 1f);
                            gmeLine.transform.eulerAngles = new Vector3(0f, 0f, angle);
                        }
                        else if (fEndRest <= 0.5f)
                        {
                            GameObject gmeLine = UnityEngine.Object.Instantiate<GameObject>(gmeImageBaseFull, Vector3.zero, Quaternion.identity);
                            gmeLine.transform.SetParent(drawObj.gmeParent.transform);
                            gmeLine.transform.localPosition = (vct2Start + vct2End) / 2f;
                            gmeLine.GetComponent<Image>().color = drawObj.col;
                            gmeLine.SetActive(true);
                            gmeLine.transform.localScale = new Vector3(width, drawObj.fWidth, 1f);
                            gmeLine.transform.eulerAngles = new Vector3(0f, 0f, angle);
                        }
                        else if (fStartRest < 0.5f)
                        {
                            GameObject gmeLine = UnityEngine.Object.Instantiate<GameObject>(gmeImageBaseFull, Vector3.zero, Quaternion.identity);
                            gmeLine.transform.SetParent(drawObj.gmeParent.transform);
                            // The centre is stepped forward from vct2Start by half the piece
                            // length, so the piece begins exactly at vct2Start; in the example
                            // above the centre is 2 units along.
                            gmeLine.transform.localPosition = new Vector3(vct2Start.x + fBrokenWithWidth * (0.5f - fStartRest) / 2f * Mathf.Cos(radian), vct2Start.y + fBrokenWithWidth * (0.5f - fStartRest) / 2f * Mathf.Sin(radian), 0f);
                            gmeLine.GetComponent<Image>().color = drawObj.col;
                            gmeLine.SetActive(true);
                            gmeLine.transform.localScale = new Vector3(width / (fEndRest - fStartRest) * (0.5f - fStartRest), drawObj.fWidth, 1f);
                            gmeLine.transform.eulerAngles = new Vector3(0f, 0f, angle);
                        }
                    }
                    else
                    {
                        // Segments of a period or more use the gmeImageBaseHalf image with its own
                        // copy of the material. This way, changing the texture scale and offset
                        // affects only this piece and not the shared source material.
                        GameObject gmeLine = UnityEngine.Object.Instantiate<GameObject>(gmeImageBaseHalf, Vector3.zero, Quaternion.identity);
                        gmeLine.transform.SetParent(drawObj.gmeParent.transform);
                        gmeLine.transform.localPosition = (vct2Start + vct2End) / 2f;
                        gmeLine.GetComponent<Image>().color = drawObj.col;
                        gmeLine.SetActive(true);
                        gmeLine.transform.localScale = new Vector3(width, drawObj.fWidth, 1f);
                        gmeLine.transform.eulerAngles = new Vector3(0f, 0f, angle);
                        Material material = new Material(gmeLine.GetComponent<Image>().material);
                        // The texture repeats once per period along the segment. Its offset is the
                        // fractional period already covered, so the pattern continues from the
                        // previous segment. Example: period 20, fLengthAll 30, width 50 gives
                        // scale 2.5 and offset 0.5.
                        material.mainTextureScale = new Vector2(width / fBrokenWithWidth, 1f);
                        int iOffset = (int)(drawObj.fLengthAll / fBrokenWithWidth);
                        float fOffset = drawObj.fLengthAll / fBrokenWithWidth - iOffset;
                        material.mainTextureOffset = new Vector2(fOffset, 1f);
                        gmeLine.GetComponent<Image>().material = material;
                    }
                }
                // The running totals are updated only after drawing, because the dashed
                // calculations above need fLengthAll as it stood at the start of the segment.
                drawObj.penLengths.Add(width);
                drawObj.fLengthAll += width;
                // Joint dots are added only for the solid style, one at each segment end, so
                // consecutive rotated segments meet under a dot.
                if (drawObj.strLineType == DyyVDbaRvM1YfIq9il.KX0HrYNeb(13454))
                {
                    GameObject gmeDot = UnityEngine.Object.Instantiate<GameObject>(gmeImageBaseDot, Vector3.zero, Quaternion.identity);
                    gmeDot.transform.SetParent(drawObj.gmeParent.transform);
                    gmeDot.transform.localPosition = vct2End;
                    gmeDot.transform.localScale = new Vector3(2f * drawObj.fWidth, 2f * drawObj.fWidth, 1f);
                    gmeDot.GetComponent<Image>().color = drawObj.col;
                    gmeDot.SetActive(true);
                }
            }
        }
        else if (strType == DyyVDbaRvM1YfIq9il.KX0HrYNeb(13368))
        {
            // Works like the branch above but draws no dots. penLengths and fLengthAll are rebuilt
            // the same way, from a leading 0.
            drawObj.penLengths.Clear();
            drawObj.penLengths.Add(0f);
            drawObj.fLengthAll = 0f;
            GameObject gmeLines = new GameObject(DyyVDbaRvM1YfIq9il.KX0HrYNeb(13440) + drawObj.iNumber);
            gmeLines.transform.SetParent(gmePanelForDrawingBoard_Paint.transform);
            gmeLines.transform.localPosition = Vector3.zero;
            gmeLines.transform.localScale = new Vector3(1f, 1f, 1f);
            drawObj.gmeParent = gmeLines;
            for (int i = 1; i < drawObj.penDots.Count; i++)
            {
                Vector2 vct2Start = drawObj.penDots[i - 1];
                Vector2 vct2End = drawObj.penDots[i];
                float width = Vector2.Distance(vct2Start, vct2End);
                // The angle is computed in one step here because no placement formula in this
                // branch needs the radian value.
                float angle = Math3D.XYToRad(vct2End.x - vct2Start.x, vct2End.y - vct2Start.y) * Mathf.Rad2Deg;
                if (drawObj.strLineType == DyyVDbaRvM1YfIq9il.KX0HrYNeb(13454))
                {
                    GameObject gmeLine = UnityEngine.Object.Instantiate<GameObject>(gmeImageBaseFull, Vector3.zero, Quaternion.identity);
                    gmeLine.transform.SetParent(drawObj.gmeParent.transform);
                    gmeLine.transform.localPosition = (vct2Start + vct2End) / 2f;
                    gmeLine.GetComponent<Image>().color = drawObj.col;
                    gmeLine.SetActive(true);
                    gmeLine.transform.localScale = new Vector3(width, drawObj.fWidth, 1f);
                    gmeLine.transform.eulerAngles = new Vector3(0f, 0f, angle);
                }
                else if (drawObj.strLineType == DyyVDbaRvM1YfIq9il.KX0HrYNeb(13466))
                {
                    // Dashed segments here always use the textured image, even when shorter than
                    // one period. Each gets its own material copy, with the pattern phase taken
                    // from fLengthAll as in the first branch.
                    GameObject gmeLine = UnityEngine.Object.Instantiate<GameObject>(gmeImageBaseHalf, Vector3.zero, Quaternion.identity);
                    gmeLine.transform.SetParent(drawObj.gmeParent.transform);
                    gmeLine.transform.localPosition = (vct2Start + vct2End) / 2f;
                    gmeLine.GetComponent<Image>().color = drawObj.col;
                    gmeLine.SetActive(true);
                    gmeLine.transform.localScale = new Vector3(width, drawObj.fWidth, 1f);
                    gmeLine.transform.eulerAngles = new Vector3(0f, 0f, angle);
                    Material material = new Material(gmeLine.GetComponent<Image>().material);
                    material.mainTextureScale = new Vector2(width / fBrokenWithWidth, 1f);
                    int iOffset = (int)(drawObj.fLengthAll / fBrokenWithWidth);
                    float fOffset = drawObj.fLengthAll / fBrokenWithWidth - iOffset;
                    material.mainTextureOffset = new Vector2(fOffset, 1f);
                    gmeLine.GetComponent<Image>().material = material;
                }
                // penLengths and fLengthAll grow after each segment, so the next dashed segment's
                // texture offset starts where this one ended.
                drawObj.penLengths.Add(width);
                drawObj.fLengthAll += width;
            }
        }
        else if (strType == DyyVDbaRvM1YfIq9il.KX0HrYNeb(13380))
        {
            drawObj.penLengths.Clear();
            drawObj.penLengths.Add(0f);
            drawObj.fLengthAll = 0f;
            GameObject gmeArrows = new GameObject(DyyVDbaRvM1YfIq9il.KX0HrYNeb(13440) + drawObj.iNumber);
            gmeArrows.transform.SetParent(gmePanelForDrawingBoard_Paint.transform);
            gmeArrows.transform.localPosition = Vector3.zero;
            gmeArrows.transform.localScale = new Vector3(1f, 1f, 1f);
            drawObj.gmeParent = gmeArrows;
            for (int i = 1; i < drawObj.penDots.Count; i++)
            {
                Vector2 vct2Start = drawObj.penDots[i - 1];
                Vector2 vct2Tip = drawObj.penDots[i];
                // The shaft stops 10 units short of the tip so that the arrow image placed at
                // vct2Tip covers the gap. Points 10 or fewer units apart get a shaft of length 1.
                // Example: points 50 apart give a 40-long shaft.
                float width = Vector2.Distance(vct2Start, vct2Tip) - 10f;
                if (width <= 0f)
                {
                    width = 1f;
                }
                // vct2End lies on the line toward the tip at the shaft length. The angle is taken
                // from this shortened vector, which points the same way as the full one.
                Vector2 vct2End = vct2Start + (vct2Tip - vct2Start).normalized * width;
                float angle = Math3D.XYToRad(vct2End.x - vct2Start.x, vct2End.y - vct2Start.y) * Mathf.Rad2Deg;
                if (drawObj.strLineType == DyyVDbaRvM1YfIq9il.KX0HrYNeb(13454))
                {
                    GameObject gmeLine = UnityEngine.Object.Instantiate<GameObject>(gmeImageBaseFull, Vector3.zero, Quaternion.identity);
                    gmeLine.transform.SetParent(drawObj.gmeParent.transform);
                    gmeLine.transform.localPosition = (vct2Start + vct2End) / 2f;
                    gmeLine.GetComponent<Image>().color = drawObj.col;
                    gmeLine.SetActive(true);
                    gmeLine.transform.localScale = new Vector3(width, drawObj.fWidth, 1f);
                    gmeLine.transform.eulerAngles = new Vector3(0f, 0f, angle);
                }
                else if (drawObj.strLineType == DyyVDbaRvM1YfIq9il.KX0HrYNeb(13466))
                {
                    // Dashed shafts use the textured image. The pattern phase comes from
                    // fLengthAll, which here is the sum of the earlier shortened shaft lengths.
                    GameObject gmeLine = UnityEngine.Object.Instantiate<GameObject>(gmeImageBaseHalf, Vector3.zero, Quaternion.identity);
                    gmeLine.transform.SetParent(drawObj.gmeParent.transform);
                    gmeLine.transform.localPosition = (vct2Start + vct2End) / 2f;
                    gmeLine.GetComponent<Image>().color = drawObj.col;
                    gmeLine.SetActive(true);
                    gmeLine.transform.localScale = new Vector3(width, drawObj.fWidth, 1f);
                    gmeLine.transform.eulerAngles = new Vector3(0f, 0f, angle);
                    Material material = new Material(gmeLine.GetComponent<Image>().material);
                    material.mainTextureScale = new Vector2(width / fBrokenWithWidth, 1f);
                    int iOffset = (int)(drawObj.fLengthAll / fBrokenWithWidth);
                    float fOffset = drawObj.fLengthAll / fBrokenWithWidth - iOffset;
                    material.mainTextureOffset = new Vector2(fOffset, 1f);
                    gmeLine.GetComponent<Image>().material = material;
                }
                // Every segment gets an arrow image at its tip, rotated to the shaft direction.
                // Its scale grows as fWidth to the power 0.3, so thicker lines get only slightly
                // larger heads: fWidth 1 gives 1.2, and fWidth 8 gives about 2.24.
                GameObject gmeArrow = UnityEngine.Object.Instantiate<GameObject>(gmeImageBaseArrow, Vector3.zero, Quaternion.identity);
                gmeArrow.transform.SetParent(drawObj.gmeParent.transform);
                gmeArrow.transform.localPosition = vct2Tip;
                gmeArrow.GetComponent<Image>().color = drawObj.col;
                gmeArrow.SetActive(true);
                gmeArrow.transform.localScale = new Vector3(1.2f * Mathf.Pow(drawObj.fWidth, 0.3f), 1.2f * Mathf.Pow(drawObj.fWidth, 0.3f), 1f);
                gmeArrow.transform.eulerAngles = new Vector3(0f, 0f, angle);
                // penLengths and fLengthAll record the shortened shaft length, not the full
                // distance between the points.
                drawObj.penLengths.Add(width);
                drawObj.fLengthAll += width;
            }
        }
        else if (strType == DyyVDbaRvM1YfIq9il.KX0HrYNeb(13394))
        {
            // Closed four-sided outline. The loop reads penDots[0] to penDots[3] directly, so this
            // branch needs at least four points and ignores any beyond them.
            drawObj.penLengths.Clear();
            drawObj.penLengths.Add(0f);
            drawObj.fLengthAll = 0f;
            GameObject gmeRect = new GameObject(DyyVDbaRvM1YfIq9il.KX0HrYNeb(13440) + drawObj.iNumber);
            gmeRect.transform.SetParent(gmePanelForDrawingBoard_Paint.transform);
            gmeRect.transform.localPosition = Vector3.zero;
            gmeRect.transform.localScale = new Vector3(1f, 1f, 1f);
            drawObj.gmeParent = gmeRect;
            for (int i = 0; i < 4; i++)
            {
                Vector2 vct2Start = drawObj.penDots[i];
                // The fourth edge joins penDots[3] back to penDots[0], which closes the shape.
                Vector2 vct2End = (i == 3) ? drawObj.penDots[0] : drawObj.penDots[i + 1];
                float width = Vector2.Distance(vct2Start, vct2End);
                float angle = Math3D.XYToRad(vct2End.x - vct2Start.x, vct2End.y - vct2Start.y) * Mathf.Rad2Deg;
                if (drawObj.strLineType == DyyVDbaRvM1YfIq9il.KX0HrYNeb(13454))
                {
                    GameObject gmeLine = UnityEngine.Object.Instantiate<GameObject>(gmeImageBaseFull, Vector3.zero, Quaternion.identity);
                    gmeLine.transform.SetParent(drawObj.gmeParent.transform);
                    gmeLine.transform.localPosition = (vct2Start + vct2End) / 2f;
                    gmeLine.GetComponent<Image>().color = drawObj.col;
                    gmeLine.SetActive(true);
                    // Each edge is lengthened by fWidth, half a thickness past each corner, so
                    // neighbouring edges overlap and the corners are filled without dots. Example:
                    // a 100-long edge with fWidth 4 gets x scale 104.
                    gmeLine.transform.localScale = new Vector3(width + drawObj.fWidth, drawObj.fWidth, 1f);
                    gmeLine.transform.eulerAngles = new Vector3(0f, 0f, angle);
                }
                else if (drawObj.strLineType == DyyVDbaRvM1YfIq9il.KX0HrYNeb(13466))
                {
                    GameObject gmeLine = UnityEngine.Object.Instantiate<GameObject>(gmeImageBaseHalf, Vector3.zero, Quaternion.identity);
                    gmeLine.transform.SetParent(drawObj.gmeParent.transform);
                    gmeLine.transform.localPosition = (vct2Start + vct2End) / 2f;
                    gmeLine.GetComponent<Image>().color = drawObj.col;
                    gmeLine.SetActive(true);
                    gmeLine.transform.localScale = new Vector3(width + drawObj.fWidth, drawObj.fWidth, 1f);
                    gmeLine.transform.eulerAngles = new Vector3(0f, 0f, angle);
                    Material material = new Material(gmeLine.GetComponent<Image>().material);
                    // The texture scale is computed from the edge length alone, while the image's
                    // x scale includes the fWidth extension. The phase carries over between edges
                    // through fLengthAll.
                    material.mainTextureScale = new Vector2(width / fBrokenWithWidth, 1f);
                    int iOffset = (int)(drawObj.fLengthAll / fBrokenWithWidth);
                    float fOffset = drawObj.fLengthAll / fBrokenWithWidth - iOffset;
                    material.mainTextureOffset = new Vector2(fOffset, 1f);
                    gmeLine.GetComponent<Image>().material = material;
                }
                drawObj.penLengths.Add(width);
                drawObj.fLengthAll += width;
            }
            // A trailing 0 is appended after the four edges, which leaves penLengths with six
            // entries: 0, the four edge lengths, and 0.
            drawObj.penLengths.Add(0f);
        }
        else if (strType == DyyVDbaRvM1YfIq9il.KX0HrYNeb(13406))
        {
            // Ellipse outline. The container is created first, and then CreatEllipsePoints
            // receives drawObj, the count 120, the rect centre and half the rect width and height.
            // The loop below then walks whatever penDots holds after that call.
            GameObject gmeEllipse = new GameObject(DyyVDbaRvM1YfIq9il.KX0HrYNeb(13440) + drawObj.iNumber);
            gmeEllipse.transform.SetParent(gmePanelForDrawingBoard_Paint.transform);
            gmeEllipse.transform.localPosition = Vector3.zero;
            gmeEllipse.transform.localScale = new Vector3(1f, 1f, 1f);
            drawObj.gmeParent = gmeEllipse;
            CreatEllipsePoints(drawObj, 120, drawObj.rect.center, drawObj.rect.width / 2f, drawObj.rect.height / 2f);
            // Only fLengthAll is reset here. penLengths is not cleared in this branch, so each
            // segment length is appended to whatever the list already holds.
            drawObj.fLengthAll = 0f;
            for (int i = 0; i < drawObj.penDots.Count; i++)
            {
                Vector2 vct2Start = drawObj.penDots[i];
                // The last point connects back to the first, so n points give n segments and the
                // outline is closed.
                Vector2 vct2End = (i == drawObj.penDots.Count - 1) ? drawObj.penDots[0] : drawObj.penDots[i + 1];
                float width = Vector2.Distance(vct2Start, vct2End);
                float radian = Math3D.XYToRad(vct2End.x - vct2Start.x, vct2End.y - vct2Start.y);
                float angle = radian * Mathf.Rad2Deg;
                if (drawObj.strLineType == DyyVDbaRvM1YfIq9il.KX0HrYNeb(13454))
                {
                    GameObject gmeLine = UnityEngine.Object.Instantiate<GameObject>(gmeImageBaseFull, Vector3.zero, Quaternion.identity);
                    gmeLine.transform.SetParent(drawObj.gmeParent.transform);
                    gmeLine.transform.localPosition = (vct2Start + vct2End) / 2f;
                    gmeLine.GetComponent<Image>().color = drawObj.col;
                    gmeLine.SetActive(true);
                    gmeLine.transform.localScale = new Vector3(width, drawObj.fWidth, 1f);
                    gmeLine.transform.eulerAngles = new Vector3(0f, 0f, angle);
                }
                else if (drawObj.strLineType == DyyVDbaRvM1YfIq9il.KX0HrYNeb(13466))
                {
                    // Short dashed segments follow the same period arithmetic as the first branch,
                    // with one extra case for segments that lie wholly in the empty half of a
                    // period.
                    float fStart = drawObj.fLengthAll / fBrokenWithWidth;
                    int iStart = (int)fStart;
                    float fStartRest = fStart - iStart;
                    float fEnd = (drawObj.fLengthAll + width) / fBrokenWithWidth;
                    int iEnd = (int)fEnd;
                    float fEndRest = fEnd - iEnd;
                    if (fEnd - fStart < 1f)
                    {
                        if (iStart != iEnd)
                        {
                            // This is the case of crossing into the next period: the piece is
                            // fEndRest periods long and anchored at vct2End, as in the first
                            // branch.
                            GameObject gmeLine = UnityEngine.Object.Instantiate<GameObject>(gmeImageBaseFull, Vector3.zero, Quaternion.identity);
                            gmeLine.transform.SetParent(drawObj.gmeParent.transform);
                            gmeLine.transform.localPosition = new Vector3(vct2End.x - fBrokenWithWidth * fEndRest / 2f * Mathf.Cos(radian), vct2End.y - fBrokenWithWidth * fEndRest / 2f * Mathf.Sin(radian), 0f);
                            gmeLine.GetComponent<Image>().color = drawObj.col;
                            gmeLine.SetActive(true);
                            gmeLine.transform.localScale = new Vector3(width / (1f + fEndRest - fStartRest) * fEndRest, drawObj.fWidth, 1f);
                            gmeLine.transform.eulerAngles = new Vector3(0f, 0f, angle);
                        }
                        else if (fEndRest <= 0.5f)
                        {
                            GameObject gmeLine = UnityEngine.Object.Instantiate<GameObject>(gmeImageBaseFull, Vector3.zero, Quaternion.identity);
                            gmeLine.transform.SetParent(drawObj.gmeParent.transform);
                            gmeLine.transform.localPosition = (vct2Start + vct2End) / 2f;
                            gmeLine.GetComponent<Image>().color = drawObj.col;
                            gmeLine.SetActive(true);
                            gmeLine.transform.localScale = new Vector3(width, drawObj.fWidth, 1f);
                            gmeLine.transform.eulerAngles = new Vector3(0f, 0f, angle);
                        }
                        else if (fStartRest >= 0.5f)
                        {
                            GameObject gmeLine = UnityEngine.Object.Instantiate<GameObject>(gmeImageBaseFull, Vector3.zero, Quaternion.identity);
                            gmeLine.transform.SetParent(drawObj.gmeParent.transform);
                            gmeLine.transform.localPosition = (vct2Start + vct2End) / 2f;
                            gmeLine.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
                            gmeLine.SetActive(true);
                        }
                        else
                        {
                            GameObject gmeLine = UnityEngine.Object.Instantiate<GameObject>(gmeImageBaseFull, Vector3.zero, Quaternion.identity);
                            gmeLine.transform.SetParent(drawObj.gmeParent.transform);
                            gmeLine.transform.localPosition = new Vector3(vct2Start.x + fBrokenWithWidth * (0.5f - fStartRest) / 2f * Mathf.Cos(radian), vct2Start.y + fBrokenWithWidth * (0.5f - fStartRest) / 2f * Mathf.Sin(radian), 0f);
                            gmeLine.GetComponent<Image>().color = drawObj.col;
                            gmeLine.SetActive(true);
                            gmeLine.transform.localScale = new Vector3(width / (fEndRest - fStartRest) * (0.5f - fStartRest), drawObj.fWidth, 1f);
                            gmeLine.transform.eulerAngles = new Vector3(0f, 0f, angle);
                        }
                    }
                    else
                    {
                        // Segments of a period or more get a textured material copy, with scale
                        // and phase computed as in the first branch.
                        GameObject gmeLine = UnityEngine.Object.Instantiate<GameObject>(gmeImageBaseHalf, Vector3.zero, Quaternion.identity);
                        gmeLine.transform.SetParent(drawObj.gmeParent.transform);
                        gmeLine.transform.localPosition = (vct2Start + vct2End) / 2f;
                        gmeLine.GetComponent<Image>().color = drawObj.col;
                        gmeLine.SetActive(true);
                        gmeLine.transform.localScale = new Vector3(width, drawObj.fWidth, 1f);
                        gmeLine.transform.eulerAngles = new Vector3(0f, 0f, angle);
                        Material material = new Material(gmeLine.GetComponent<Image>().material);
                        material.mainTextureScale = new Vector2(width / fBrokenWithWidth, 1f);
                        int iOffset = (int)(drawObj.fLengthAll / fBrokenWithWidth);
                        float fOffset = drawObj.fLengthAll / fBrokenWithWidth - iOffset;
                        material.mainTextureOffset = new Vector2(fOffset, 1f);
                        gmeLine.GetComponent<Image>().material = material;
                    }
                }
                drawObj.penLengths.Add(width);
                drawObj.fLengthAll += width;
                // Solid ellipse outlines get a dot at every segment end. Because the last segment
                // ends at penDots[0], that point gets a dot too, and no separate first dot is made
                // in this branch.
                if (drawObj.strLineType == DyyVDbaRvM1YfIq9il.KX0HrYNeb(13454))
                {
                    GameObject gmeDot = UnityEngine.Object.Instantiate<GameObject>(gmeImageBaseDot, Vector3.zero, Quaternion.identity);
                    gmeDot.transform.SetParent(drawObj.gmeParent.transform);
                    gmeDot.transform.localPosition = vct2End;
                    gmeDot.transform.localScale = new Vector3(2f * drawObj.fWidth, 2f * drawObj.fWidth, 1f);
                    gmeDot.GetComponent<Image>().color = drawObj.col;
                    gmeDot.SetActive(true);
                }
            }
            // isCreated is set once the outline is built; the text branch below sets it as well.
            isCreated = true;
        }
        else if (strType == DyyVDbaRvM1YfIq9il.KX0HrYNeb(10026))
        {
            // Text object: a container holding one instance of gmeInputField. It is placed at
            // vct2Start, not at any penDots entry, and gets a fixed name from a decoded constant.
            GameObject gmeText = new GameObject(DyyVDbaRvM1YfIq9il.KX0HrYNeb(13440) + drawObj.iNumber);
            gmeText.transform.SetParent(gmePanelForDrawingBoard_Paint.transform);
            gmeText.transform.localPosition = Vector3.zero;
            gmeText.transform.localScale = new Vector3(1f, 1f, 1f);
            drawObj.gmeParent = gmeText;
            GameObject tfInputField = UnityEngine.Object.Instantiate<GameObject>(gmeInputField, Vector3.zero, Quaternion.identity);
            tfInputField.name = DyyVDbaRvM1YfIq9il.KX0HrYNeb(13482);
            tfInputField.transform.SetParent(drawObj.gmeParent.transform);
            tfInputField.transform.localPosition = drawObj.vct2Start;
            tfInputField.transform.localScale = new Vector3(1f, 1f, 1f);
            tfInputField.SetActive(true);
            // The child found by name takes the object's colour. fWidth picks the font size when
            // it is within 0.1 of 1, 2.5 or 4.5 times fWidthXiShu, giving sizes 13, 20 and 32. Any
            // other width keeps the prefab's font size. Example: fWidthXiShu 2 and fWidth 5 give
            // size 20.
            Lab3D.GetChildGameObjectByName(tfInputField, DyyVDbaRvM1YfIq9il.KX0HrYNeb(10026)).GetComponent<Text>().color = drawObj.col;
            if (Mathf.Abs(drawObj.fWidth - 1f * fWidthXiShu) < 0.1f)
            {
                Lab3D.GetChildGameObjectByName(tfInputField, DyyVDbaRvM1YfIq9il.KX0HrYNeb(10026)).GetComponent<Text>().fontSize = 13;
            }
            else if (Mathf.Abs(drawObj.fWidth - 2.5f * fWidthXiShu) < 0.1f)
            {
                Lab3D.GetChildGameObjectByName(tfInputField, DyyVDbaRvM1YfIq9il.KX0HrYNeb(10026)).GetComponent<Text>().fontSize = 20;
            }
            else if (Mathf.Abs(drawObj.fWidth - 4.5f * fWidthXiShu) < 0.1f)
            {
                Lab3D.GetChildGameObjectByName(tfInputField, DyyVDbaRvM1YfIq9il.KX0HrYNeb(10026)).GetComponent<Text>().fontSize = 32;
            }
            // The stored text is put back into the field and isCreated is set before
            // FinishTextInput(false) runs, so that call runs on a field that already holds the
            // restored text.
            tfInputField.GetComponent<InputField>().text = drawObj.strText;
            isCreated = true;
            FinishTextInput(false);
        }
    }
}
