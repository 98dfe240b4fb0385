/*
 * Handles the drawing board's pointer input once per frame in three exclusive paths. While the
 * eraser is held, it tests the pointer against each record in drawObjs and either deletes a pen
 * stroke's object or cuts a segment out of its dot list, logging an OperateRecorder for each cut.
 * A pending panel press restacks the records' parent objects. Otherwise, while the button is held
 * outside Ctrl mode, the active tool in strCreatType grows the newest record. The drawing tools
 * share one pattern: isCreated separates a first frame that builds start pieces from later frames,
 * which instantiate Image pieces under the record's gmeParent and update its penDots, penLengths,
 * fLengthAll, vct2Start, vct2End and rect. Pointer values come from Lab3D's static fields, and
 * vct3MousePosDown, which is not set here, anchors the cursor image's rotation and the ellipse
 * box.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public partial class PanelForDrawingBoard_S : MonoBehaviour
{
    /// <summary>
    /// Unity calls this once per frame on an enabled component; every path reads the pointer from
    /// Lab3D's static mouseX, mouseY and mouseState, so it sees whatever Lab3D last stored there.
    /// </summary>
    void Update()
    {
        // While the left button is held (mouse state 1) the eraser runs and returns at the end. A
        // pending panel click is handled next. The drawing tools then run while the button is
        // held on the paint surface, so only one of the three paths runs in a frame.
        if (Lab3D.mouseState == 1 && strCreatType == strCreatTypeEraser)
        {
            // The enclosing test already fixes strCreatType to the eraser value, so this switch
            // can only take its one case, and the case's break drops straight to the return that
            // ends the frame.
            switch (strCreatType)
            {
                case strCreatTypeEraser:
                    // Both locals are declared once for the whole scan and reused for every record
                    // and segment tested.
                    GameObject gmeOverlappedPen;
                    Vector3 vct3FootOfLine;

                    // Records are scanned in list order; every path that removes a record returns
                    // at once, so the loop never steps past the entry that RemoveAt shifts down
                    // into index i.
                    for (int i = 0; i < drawObjs.Count; i++)
                    {
                        //橡皮未接触到当前记录对象图幅矩形，执行下一个对象检测
                        if (Lab3D.mouseX < drawObjs[i].rect.xMin)
                            continue;
                        // Together the four tests keep only records whose rect contains the
                        // pointer, edges included: with xMin = 10 and xMax = 50, mouseX = 50
                        // passes because only values above xMax are skipped. Records of any type
                        // other than the pen pass this test, but nothing further is done with
                        // them.
                        if (Lab3D.mouseX > drawObjs[i].rect.xMax)
                            continue;
                        if (Lab3D.mouseY > drawObjs[i].rect.yMax)
                            continue;
                        if (Lab3D.mouseY < drawObjs[i].rect.yMin)
                            continue;

                        //对齐inkPen线段后，橡皮头接触到记录对象图幅矩形，执行记录归档信息检查
                        if (drawObjs[i].strType == strCreatTypePen)
                        {//对象是Pen
                            // j steps over every index and the j < 3 guard skips j = 1 and 2, so
                            // testing starts at j = 3. Because of the break after the inner loop,
                            // only k = j - 2 is tested each time: k = 1, 2, 3 for j = 3, 4, 5.
                            for (int j = 1; j < drawObjs[i].penDots.Count; j++)
                            {
                                //对象归档数据中的Pen长度计数过短，执行下一个对象检测
                                if (drawObjs[i].penDots.Count < 3)
                                    break;

                                //不从线形投影的起止点发起橡皮擦检测
                                if (j < 3)
                                    continue;

                                //以线段为单位发起橡皮擦检测
                                for (int k = j - 2; k < j; k++)
                                {
                                    // penDots holds Vector2 values, which convert implicitly to
                                    // Vector3 with z = 0, the same plane as the pointer vector
                                    // built here, so Math3D.GetFootOfLine3D works on the pointer
                                    // and the line through dots k and k + 1 in the pointer's own
                                    // coordinates.
                                    vct3FootOfLine = Math3D.GetFootOfLine3D(new Vector3(Lab3D.mouseX, Lab3D.mouseY, 0), drawObjs[i].penDots[k], drawObjs[i].penDots[k + 1], true);

                                    // The Vector3 arguments convert to Vector2, dropping z, and a
                                    // hit needs a distance strictly below 7.5: pointer (100, 100)
                                    // with foot (100, 106) gives 6 and counts, while foot (100,
                                    // 107.5) gives exactly 7.5 and does not.
                                    if (Vector2.Distance(new Vector3(Lab3D.mouseX, Lab3D.mouseY, 0), vct3FootOfLine) < 7.5f)
                                    {   //Pen线段片段记录数据中第k+1个坐标的组图节点序号，等于投影垂线交点对应相对位置的下一个节点序号，此前为在操作过程中添加的其他元件节点
                                        //每组合组件包括0是线条按钮，1是线条，2是擦除按钮，上述排除投影起止点处线段，从0开始顺延2+1=3，1=2
                                        switch (k)
                                        {
                                            // k = 2 is tested on the pass with j = 4 and k = 4 on
                                            // the pass with j = 6, which needs a stroke of at
                                            // least seven dots; either hit deletes the whole
                                            // stroke instead of cutting one segment.
                                            case 2:
                                                {
                                                    // The name is the label prefix plus the record
                                                    // number, without the StrImagePen suffix that the
                                                    // pen path gives the stroke's piece parent, so this
                                                    // lookup reaches the object that carries the bare
                                                    // label name.
                                                    gmeOverlappedPen = GameObject.Find(StrLabelObject + drawObjs[i].iNumber);
                                                    // Unity's Destroy takes effect at the end of the
                                                    // frame, while the record is dropped from drawObjs
                                                    // immediately on the next line.
                                                    Destroy(gmeOverlappedPen);
                                                    // The record is removed at index i, and the eraser
                                                    // then returns for this frame.
                                                    drawObjs.RemoveAt(i);
                                                    // Returning here ends the scan as well as the frame,
                                                    // so at most one record is deleted per frame even
                                                    // when the pointer lies inside several rects.
                                                    return;
                                                }
                                            // Handled exactly like k = 2.
                                            case 4:
                                                {
                                                    gmeOverlappedPen = GameObject.Find(StrLabelObject + drawObjs[i].iNumber);
                                                    Destroy(gmeOverlappedPen);
                                                    drawObjs.RemoveAt(i);
                                                    return;
                                                }

                                            // Every other hit index (k = 1, 3, and any above 4)
                                            // cuts two dots out of the stroke rather than deleting
                                            // it, and records the operation first.
                                            default:
                                                {
                                                    /*数据组改造数据*/
                                                    OperateRecorder operateRecorder = new OperateRecorder();
                                                    // The operation is tagged with strEraserType, and
                                                    // Copy runs before any dot is removed, so whatever
                                                    // it takes from drawObjs[i] reflects the stroke as
                                                    // it was before this cut.
                                                    operateRecorder.strType = strEraserType;
                                                    operateRecorder.drawObj.Copy(drawObjs[i]);

                                                    //找到了，点到Pen线段片段记录数据中第k个坐标序号→Pen线段序号(k-1)/2 删掉
                                                    drawObjs[i].penDots.RemoveAt(k);
                                                    // The second RemoveAt uses the same index because
                                                    // the first one shifts the old dot k + 1 down into
                                                    // slot k; with dots [A, B, C, D, E] and k = 1 the
                                                    // list becomes [A, D, E].
                                                    drawObjs[i].penDots.RemoveAt(k);
                                                    // fLengthAll is rebuilt from penLengths, which keeps
                                                    // its old entry count here, by summing the first
                                                    // (Count - 1) / 2 entries with integer division:
                                                    // five dots left sum entries 0 and 1, four dots sum
                                                    // only entry 0.
                                                    drawObjs[i].fLengthAll = 0;
                                                    for (int l = 0; l < (drawObjs[i].penDots.Count - 1) / 2; l++)
                                                    {
                                                        // Both branches write entry (k - 1) / 2. The branch
                                                        // for l = (k - 1) / 2 - 1 runs on the earlier pass,
                                                        // so when the loop also reaches l = (k - 1) / 2, the
                                                        // distance from dot k - 1 to dot k is the value that
                                                        // stays. With k = 3 the entry is 1 and becomes the
                                                        // distance from dot 2 to dot 3 of the shortened
                                                        // list.
                                                        if (l == (k - 1) / 2)
                                                        {
                                                            drawObjs[i].penLengths[(k - 1) / 2] = Vector2.Distance(drawObjs[i].penDots[k - 1], drawObjs[i].penDots[k]);
                                                        }
                                                        // For k = 1 this test needs l = -1, which the loop
                                                        // never produces, so penDots[k - 2] is only read
                                                        // when k is at least 3.
                                                        if (l == (k - 1) / 2 - 1)
                                                        {
                                                            drawObjs[i].penLengths[(k - 1) / 2] = Vector2.Distance(drawObjs[i].penDots[k - 2], drawObjs[i].penDots[k - 1]);
                                                        }
                                                        // The add follows both writes on each pass, so entry
                                                        // (k - 1) / 2, when the loop bound reaches it,
                                                        // enters the total with its final value.
                                                        drawObjs[i].fLengthAll += drawObjs[i].penLengths[l];
                                                    }
                                                    // The bounds are set to span from the first dot to
                                                    // dot k, the dot that now follows the cut, and later
                                                    // eraser frames test the pointer against these four
                                                    // values.
                                                    drawObjs[i].rect.xMin = drawObjs[i].penDots[0].x;
                                                    drawObjs[i].rect.xMax = drawObjs[i].penDots[k].x;
                                                    drawObjs[i].rect.yMin = drawObjs[i].penDots[0].y;
                                                    drawObjs[i].rect.yMax = drawObjs[i].penDots[k].y;
                                                    // operateRecorders grows by one entry for each
                                                    // segment cut; whole-stroke deletions through k = 2
                                                    // or k = 4 add none.
                                                    operateRecorders.Add(operateRecorder);

                                                    /*显示图片修改显示*/
                                                    gmeOverlappedPen = GameObject.Find(StrLabelObject + drawObjs[i].iNumber + StrImagePen);
                                                    // k / 2 is integer division, so k = 3 and k = 5 both
                                                    // move pieces whose names end in 1 and 2
                                                    // respectively; transform.Find with a plain name
                                                    // searches only the stroke parent's direct children,
                                                    // matching the short names the pen path gives its
                                                    // pieces.
                                                    gmeOverlappedPen.transform.Find(StrpSkPen + (k) / 2).transform.position = drawObjs[i].penDots[k];
                                                    // For k = 1 the index k / 2 - 1 is -1 and the resize
                                                    // is skipped; for k = 3 the segment piece with index
                                                    // 0 is stretched to its stored length plus
                                                    // fWidthNow, divided by the paint panel's
                                                    // lossyScale.x as the drawing code does.
                                                    if ((k) / 2 - 1 >= 0)
                                                        gmeOverlappedPen.transform.Find(StrpPenSeg + ((k) / 2 - 1)).transform.localScale = new Vector3((drawObjs[i].penLengths[(k) / 2 - 1] + fWidthNow) / gmePanelForDrawingBoard_Paint.transform.lossyScale.x, fWidthNow, 1);
                                                    // GameObject.Find matches whole names, so these two
                                                    // lookups build the stroke parent's full name plus a
                                                    // piece prefix and index k / 2 + 1; the pen path
                                                    // gives its end pieces names of exactly this
                                                    // parent-name-plus-StrpEnPen form.
                                                    Destroy(GameObject.Find(StrLabelObject + drawObjs[i].iNumber + StrImagePen + StrpSkPen + ((k) / 2 + 1)));
                                                    Destroy(GameObject.Find(StrLabelObject + drawObjs[i].iNumber + StrImagePen + StrpEnPen + ((k) / 2 + 1)));

                                                    // This break leaves only switch (k). The break after
                                                    // it ends the k loop, and the j loop then continues
                                                    // over the now shorter dot list, so further segments
                                                    // of the same stroke can still be cut in this frame.
                                                    break;
                                                }

                                        }
                                    }
                                    break;
                                }
                            }
                        }

                    }
                    break;
            }

            return;
        }

        //选中的功能中有需要显示的图片时，选区外点击生成记录实例，说明已进入新记录生成
        if (isPanelForDrawingBoardMouseDown)
        {
            // With no records, the count check reads -1 == -1, so isCreated is cleared. A new
            // record keeps isCreated false until its first drawing frame has built its pieces.
            if (-1 == drawObjs.Count - 1)
                isCreated = false;

            // Clearing the flag makes this block run once each time the flag is set, and the
            // return at its end keeps the drawing tools from running on that same frame.
            isPanelForDrawingBoardMouseDown = false;

            // With no records the loop body never runs, so gmeImageText is not moved either.
            for (int i = 0; i < drawObjs.Count; i++)
            {
                // gmeImageText goes to the end of its sibling list once, before any record is
                // restacked, so record parents sharing its parent that are moved last afterwards
                // end up after it.
                if (i == 0)
                    gmeImageText.transform.SetAsLastSibling();

                //OP1上根据记录实例类型进行组件默认堆叠覆盖，获得恰当的视觉效果，只可优化，姑且上线
                for (int j = 0; j < drawObjs[i].gmeParent.transform.childCount; j++)
                {
                    // The inner loop acts on the record's parent, never on child j, so a parent
                    // with no children is not restacked at all, and repeating SetAsLastSibling
                    // over many children gives the same order as doing it once. mouseState 2 sends
                    // records to the start of the list instead.
                    if (Lab3D.mouseState == 2)
                    {//最后一次操作为撤销
                        drawObjs[i].gmeParent.transform.SetAsFirstSibling();
                        break;
                    }

                    // Records of the clear type go to the start of the sibling list; Unity UI
                    // draws earlier siblings first, so these end up beneath the others.
                    if (drawObjs[i].strType == strCreatTypeClear)
                    {
                        drawObjs[i].gmeParent.transform.SetAsFirstSibling();
                        break;
                    }

                    // Other records are moved to the end in drawObjs order, so among siblings a
                    // later record is drawn over an earlier one.
                    drawObjs[i].gmeParent.transform.SetAsLastSibling();
                }
            }

            return;
        }

        // ====================== 鼠标处理 结束 ======================

        // ====================== 菜单功能处理 开始 ======================
        if (Lab3D.mouseState == 1 && !Lab3D.isMouseCtrlButton && drawObjs.Count > 0)
        {
            // Every case edits only the newest record, drawObjs[drawObjs.Count - 1]; the Count > 0
            // test keeps that index from being -1, and a held Ctrl button suppresses all drawing.
            // This method never adds a record, so each case relies on one already holding the dots
            // it reads.
            switch (strCreatType)
            {
                case strCreatTypePen:
                    {
                        // The first drawing frame of a stroke only names the object that the
                        // press made as the eraser looks for it and adds the start dot. Segments
                        // are added on later frames, once isCreated is true.
                        if (isCreated == false)
                        {
                            //生成节点对应的线段组件
                            GameObject gmeInkPenFather = drawObjs[drawObjs.Count - 1].gmeParent;
                            gmeInkPenFather.name = StrLabelObject + drawObjs[drawObjs.Count - 1].iNumber + StrImagePen;
                            vct3MousePosNow = new Vector3(Lab3D.mouseX, Lab3D.mouseY, 0);
                            //图片手写笔写同时生成笔尖图片
                            gmeImagePen.transform.position = vct3MousePosNow;
                            //图片手写笔肉眼可见
                            gmeImagePen.SetActive(true);

                            GameObject gmeStartDot = Instantiate(gmeImageBaseDot);
                            gmeStartDot.transform.SetParent(gmeInkPenFather.transform);
                            // penDots[0] must already exist when the first frame runs; the dot
                            // image is scaled to twice the stroke width on both axes.
                            gmeStartDot.transform.position = drawObjs[drawObjs.Count - 1].penDots[0];
                            gmeStartDot.transform.localScale = new Vector3(2 * fWidthNow, 2 * fWidthNow, 1);
                            gmeStartDot.GetComponent<Image>().color = colNow;
                            gmeStartDot.SetActive(true);

                            isCreated = true;
                        }
                        else if (isCreated == true)
                        {
                            // This branch reads dots Count - 2 and Count - 1, so the record needs
                            // at least two dots on its first segment frame. The pointer dot is
                            // appended only at the end, so each frame draws the segment that ended
                            // at the previous frame's pointer.
                            GameObject gmeInkPenFather = drawObjs[drawObjs.Count - 1].gmeParent;
                            //添加线条组件
                            GameObject gmeInkPenSeg = Instantiate(gmeImageBaseFull);
                            // A segment's pieces carry the index of its start dot: the eraser finds them
                            // under the stroke by these names, the end piece by its full name.
                            gmeInkPenSeg.name = StrpPenSeg + (drawObjs[drawObjs.Count - 1].penDots.Count - 2);
                            gmeInkPenSeg.transform.SetParent(gmeInkPenFather.transform);
                            Vector2 vct2PS = drawObjs[drawObjs.Count - 1].penDots[drawObjs[drawObjs.Count - 1].penDots.Count - 2];
                            Vector2 vct2PE = drawObjs[drawObjs.Count - 1].penDots[drawObjs[drawObjs.Count - 1].penDots.Count - 1];
                            // The piece sits at the segment's midpoint and is then stretched to
                            // the segment length and turned to its angle, which lays it over the
                            // segment when the piece pivots about its centre.
                            gmeInkPenSeg.transform.position = (vct2PS + vct2PE) / 2;

                            float fLenth = Vector2.Distance(vct2PS, vct2PE);

                            // Math3D.XYToRad receives the segment's dx and dy, and its result is
                            // converted to degrees for the z rotation.
                            float fAngleZ = Math3D.XYToRad(vct2PE.x - vct2PS.x, vct2PE.y - vct2PS.y) * Mathf.Rad2Deg;
                            // The length is divided by the paint panel's lossyScale.x: a 120-unit
                            // segment on a panel scaled 2 gives a local x scale of 60, while y
                            // takes fWidthNow unchanged.
                            gmeInkPenSeg.transform.localScale = new Vector3(fLenth / gmePanelForDrawingBoard_Paint.transform.lossyScale.x, fWidthNow, 1);
                            gmeInkPenSeg.transform.eulerAngles = new Vector3(0, 0, fAngleZ);
                            gmeInkPenSeg.GetComponent<Image>().color = colNow;
                            gmeInkPenSeg.SetActive(true);
                            // If penLengths starts empty, it gains one entry per segment, so entry
                            // n holds the distance from dot n to dot n + 1; the eraser reads these
                            // entries when it cuts a segment.
                            drawObjs[drawObjs.Count - 1].penLengths.Add(fLenth);
                            drawObjs[drawObjs.Count - 1].fLengthAll += fLenth;


                            float fTempFLAll = drawObjs[drawObjs.Count - 1].fLengthAll;
                            // While the running total is at most one fBrokenWithWidth, a start cap
                            // is added on every segment frame: with fBrokenWithWidth = 10 and
                            // segments of 4, 4 and 4, the totals 4 and 8 add caps and 12 does not.
                            if (fTempFLAll <= 1 * fBrokenWithWidth)
                            {
                                //1!!! ,且空心lineType, skPen需要和enPen生成区别生图
                                //添加线条首部节点图片，类比InkPen中的节点图片
                                GameObject gmeInkPenSkPen = Instantiate(gmeImageBaseHalf);
                                // The name ends with the segment's start-dot index; the eraser
                                // looks these pieces up by StrpSkPen plus an index under the
                                // stroke parent.
                                gmeInkPenSkPen.name = StrpSkPen + (drawObjs[drawObjs.Count - 1].penDots.Count - 2);
                                gmeInkPenSkPen.transform.SetParent(gmeInkPenFather.transform);
                                gmeInkPenSkPen.transform.position = vct2PS;
                                //注意localScale的修改要求从InkPen批制曲线抓起
                                gmeInkPenSkPen.transform.localScale = new Vector3(2 * fWidthNow, 2 * fWidthNow, 1);
                                gmeInkPenSkPen.GetComponent<Image>().color = colNow;
                                gmeInkPenSkPen.SetActive(true);
                            }
                            // gmeInkPenEnPen stays null unless the total is at most twice
                            // fBrokenWithWidth, and the material block below tests the same bound,
                            // so that block only runs on a piece that was just created.
                            GameObject gmeInkPenEnPen = null;
                            // End pieces are added on every segment frame until the total passes 2
                            // * fBrokenWithWidth.
                            if (fTempFLAll <= 2 * fBrokenWithWidth)
                            {
                                gmeInkPenEnPen = Instantiate(gmeImageBaseFull);
                                gmeInkPenEnPen.name = gmeInkPenFather.name + StrpEnPen + (drawObjs[drawObjs.Count - 1].penDots.Count - 2);
                                gmeInkPenEnPen.transform.SetParent(gmeInkPenFather.transform);
                                // The piece is pulled back from the segment end along its
                                // direction by fBrokenWithWidth * (0.5 - (total -
                                // fBrokenWithWidth)) / 2: with fBrokenWithWidth = 10 and a total
                                // of 10.2 that is 10 * 0.3 / 2 = 1.5 units. Once the total exceeds
                                // fBrokenWithWidth + 0.5, the factor turns negative and the piece
                                // moves past the end instead.
                                gmeInkPenEnPen.transform.position = new Vector3(vct2PE.x - fBrokenWithWidth * (0.5f - (fTempFLAll - fBrokenWithWidth)) / 2 * Mathf.Cos(fAngleZ * Mathf.Deg2Rad), vct2PE.y - fBrokenWithWidth * (0.5f - (fTempFLAll - fBrokenWithWidth)) / 2 * Mathf.Sin(fAngleZ * Mathf.Deg2Rad), 0);
                                // Its x scale is the segment length divided by how far the total
                                // is past fBrokenWithWidth, times the same factor: length 3 with a
                                // total of 10.2 and fBrokenWithWidth 10 gives 3 / 0.2 * 0.3 = 4.5
                                // before the lossyScale division.
                                gmeInkPenEnPen.transform.localScale = new Vector3(fLenth / (fTempFLAll - 1 * fBrokenWithWidth) * (0.5f - (fTempFLAll - fBrokenWithWidth)) / gmePanelForDrawingBoard_Paint.transform.lossyScale.x, fWidthNow, 1);
                                gmeInkPenEnPen.transform.eulerAngles = new Vector3(0, 0, fAngleZ);
                                gmeInkPenEnPen.GetComponent<Image>().color = colNow;
                                gmeInkPenEnPen.SetActive(true);
                            }
                            //始节点后放片段，之后放终节点，目的为隐藏片段与图片的覆盖情况，即从里到外依次片段、图片、终点
                            if (fTempFLAll <= 2 * fBrokenWithWidth)
                            {
                                // new Material(source) makes a separate copy, so the tiling and
                                // offset set below change only this piece and not the material
                                // other Images use.
                                Material matNow2 = new Material(gmeInkPenEnPen.GetComponent<Image>().material);
                                // Tiling gives one texture repeat per fBrokenWithWidth of length:
                                // a 25-unit segment with fBrokenWithWidth 10 repeats 2.5 times.
                                matNow2.mainTextureScale = new Vector2(fLenth / fBrokenWithWidth, 1);

                                // The offset is the fractional part of total / fBrokenWithWidth: a
                                // total of 17 with fBrokenWithWidth 10 gives iNow = 1 and an x
                                // offset of 0.7, with y fixed at 1.
                                int iNow = (int)(fTempFLAll / fBrokenWithWidth);
                                float fPeriodNow = (fTempFLAll / fBrokenWithWidth - iNow);
                                matNow2.mainTextureOffset = new Vector2(fPeriodNow, 1);

                                gmeInkPenEnPen.GetComponent<Image>().material = matNow2;
                            }

                            // vct2Start and vct2End take dots 0 and 1 on every frame, not the
                            // newest dots.
                            drawObjs[drawObjs.Count - 1].vct2Start = drawObjs[drawObjs.Count - 1].penDots[0];
                            drawObjs[drawObjs.Count - 1].vct2End = drawObjs[drawObjs.Count - 1].penDots[1];
                            // The rect's max corner is set to the pointer on every frame, while
                            // the loop below can only lower xMin and yMin to the smallest stored
                            // coordinates; the pointer dot appended afterwards is not part of this
                            // frame's minimum.
                            drawObjs[drawObjs.Count - 1].rect.xMax = Lab3D.mouseX;
                            drawObjs[drawObjs.Count - 1].rect.yMax = Lab3D.mouseY;
                            for (int i = 0; i < drawObjs[drawObjs.Count - 1].penDots.Count; i++)
                            {
                                if (drawObjs[drawObjs.Count - 1].rect.xMin > drawObjs[drawObjs.Count - 1].penDots[i].x)
                                    drawObjs[drawObjs.Count - 1].rect.xMin = drawObjs[drawObjs.Count - 1].penDots[i].x;
                                if (drawObjs[drawObjs.Count - 1].rect.yMin > drawObjs[drawObjs.Count - 1].penDots[i].y)
                                    drawObjs[drawObjs.Count - 1].rect.yMin = drawObjs[drawObjs.Count - 1].penDots[i].y;
                            }

                            // Exactly one dot is added per frame here. The eraser's segment
                            // indexing depends on this layout.
                            drawObjs[drawObjs.Count - 1].penDots.Add(new Vector2(Lab3D.mouseX, Lab3D.mouseY));
                            vct3MousePosNow = new Vector3(Lab3D.mouseX, Lab3D.mouseY, 0);
                            //手写笔转动及位置改变（鼠标左键开始到当前）
                            gmeImagePen.transform.eulerAngles = new Vector3(0, 0, Math3D.XYToRad(vct3MousePosNow.x - vct3MousePosDown.x, vct3MousePosNow.y - vct3MousePosDown.y) * Mathf.Rad2Deg);
                            gmeImagePen.transform.position = vct3MousePosNow;
                            // The paint panel is activated again on every segment frame.
                            gmePanelForDrawingBoard_Paint.SetActive(true);
                        }
                        break;
                    }
                // Mirrors the pen case with a different cursor image, gmeImageBrokenLine; here the
                // parent and pieces get no names, and two dots are stored per frame instead of
                // one.
                case strCreatTypeBrokenLine:
                    {
                        if (isCreated == false)
                        {
                            //生成节点对应的线段组件
                            GameObject gmeBrokenLineFather = drawObjs[drawObjs.Count - 1].gmeParent;
                            vct3MousePosNow = new Vector3(Lab3D.mouseX, Lab3D.mouseY, 0);
                            //图片手写笔写同时生成笔尖图片
                            gmeImageBrokenLine.transform.position = vct3MousePosNow;
                            //图片手写笔肉眼可见
                            gmeImageBrokenLine.SetActive(true);

                            GameObject gmeStartDot = Instantiate(gmeImageBaseDot);
                            gmeStartDot.transform.SetParent(gmeBrokenLineFather.transform);
                            gmeStartDot.transform.position = drawObjs[drawObjs.Count - 1].penDots[0];
                            gmeStartDot.transform.localScale = new Vector3(2 * fWidthNow, 2 * fWidthNow, 1);
                            gmeStartDot.GetComponent<Image>().color = colNow;
                            gmeStartDot.SetActive(true);

                            isCreated = true;
                        }
                        else if (isCreated == true)
                        {
                            GameObject gmeInkPenFather = drawObjs[drawObjs.Count - 1].gmeParent;
                            //添加线条组件
                            GameObject gmeInkPenSeg = Instantiate(gmeImageBaseFull);
                            gmeInkPenSeg.transform.SetParent(gmeInkPenFather.transform);
                            // With two dots appended per frame, the pair read here is the last two
                            // appended entries, and after the first segment frame both are copies
                            // of the previous frame's pointer.
                            Vector2 vct2PS = drawObjs[drawObjs.Count - 1].penDots[drawObjs[drawObjs.Count - 1].penDots.Count - 2];
                            Vector2 vct2PE = drawObjs[drawObjs.Count - 1].penDots[drawObjs[drawObjs.Count - 1].penDots.Count - 1];
                            gmeInkPenSeg.transform.position = (vct2PS + vct2PE) / 2;

                            float fLenth = Vector2.Distance(vct2PS, vct2PE);

                            float fAngleZ = Math3D.XYToRad(vct2PE.x - vct2PS.x, vct2PE.y - vct2PS.y) * Mathf.Rad2Deg;
                            gmeInkPenSeg.transform.localScale = new Vector3(fLenth / gmePanelForDrawingBoard_Paint.transform.lossyScale.x, fWidthNow, 1);
                            gmeInkPenSeg.transform.eulerAngles = new Vector3(0, 0, fAngleZ);
                            gmeInkPenSeg.GetComponent<Image>().color = colNow;
                            gmeInkPenSeg.SetActive(true);
                            // penLengths grows by one entry per frame while penDots grows by two,
                            // so entry n does not line up with dots n and n + 1 as it does for the
                            // pen.
                            drawObjs[drawObjs.Count - 1].penLengths.Add(fLenth);
                            drawObjs[drawObjs.Count - 1].fLengthAll += fLenth;


                            float fTempFLAll = drawObjs[drawObjs.Count - 1].fLengthAll;
                            // The caps below use the same thresholds and placement formulas as the
                            // pen case.
                            if (fTempFLAll <= 1 * fBrokenWithWidth)
                            {
                                //1!!! ,且空心lineType, skPen需要和enPen生成区别生图
                                //添加线条首部节点图片，类比InkPen中的节点图片
                                GameObject gmeInkPenSkPen = Instantiate(gmeImageBaseHalf);
                                gmeInkPenSkPen.transform.SetParent(gmeInkPenFather.transform);
                                gmeInkPenSkPen.transform.position = vct2PS;
                                //注意localScale的修改要求从InkPen批制曲线抓起
                                gmeInkPenSkPen.transform.localScale = new Vector3(2 * fWidthNow, 2 * fWidthNow, 1);
                                gmeInkPenSkPen.GetComponent<Image>().color = colNow;
                                gmeInkPenSkPen.SetActive(true);
                            }
                            GameObject gmeInkPenEnPen = null;
                            if (fTempFLAll <= 2 * fBrokenWithWidth)
                            {
                                gmeInkPenEnPen = Instantiate(gmeImageBaseFull);
                                gmeInkPenEnPen.transform.SetParent(gmeInkPenFather.transform);
                                gmeInkPenEnPen.transform.position = new Vector3(vct2PE.x - fBrokenWithWidth * (0.5f - (fTempFLAll - fBrokenWithWidth)) / 2 * Mathf.Cos(fAngleZ * Mathf.Deg2Rad), vct2PE.y - fBrokenWithWidth * (0.5f - (fTempFLAll - fBrokenWithWidth)) / 2 * Mathf.Sin(fAngleZ * Mathf.Deg2Rad), 0);
                                gmeInkPenEnPen.transform.localScale = new Vector3(fLenth / (fTempFLAll - 1 * fBrokenWithWidth) * (0.5f - (fTempFLAll - fBrokenWithWidth)) / gmePanelForDrawingBoard_Paint.transform.lossyScale.x, fWidthNow, 1);
                                gmeInkPenEnPen.transform.eulerAngles = new Vector3(0, 0, fAngleZ);
                                gmeInkPenEnPen.GetComponent<Image>().color = colNow;
                                gmeInkPenEnPen.SetActive(true);
                            }
                            //始节点后放片段，之后放终节点，目的为隐藏片段与图片的覆盖情况，即从里到外依次片段、图片、终点
                            if (fTempFLAll <= 2 * fBrokenWithWidth)
                            {
                                Material matNow2 = new Material(gmeInkPenEnPen.GetComponent<Image>().material);
                                matNow2.mainTextureScale = new Vector2(fLenth / fBrokenWithWidth, 1);

                                int iNow = (int)(fTempFLAll / fBrokenWithWidth);
                                float fPeriodNow = (fTempFLAll / fBrokenWithWidth - iNow);
                                matNow2.mainTextureOffset = new Vector2(fPeriodNow, 1);

                                gmeInkPenEnPen.GetComponent<Image>().material = matNow2;
                            }

                            drawObjs[drawObjs.Count - 1].vct2Start = drawObjs[drawObjs.Count - 1].penDots[0];
                            drawObjs[drawObjs.Count - 1].vct2End = drawObjs[drawObjs.Count - 1].penDots[1];
                            drawObjs[drawObjs.Count - 1].rect.xMax = Lab3D.mouseX;
                            drawObjs[drawObjs.Count - 1].rect.yMax = Lab3D.mouseY;
                            for (int i = 0; i < drawObjs[drawObjs.Count - 1].penDots.Count; i++)
                            {
                                if (drawObjs[drawObjs.Count - 1].rect.xMin > drawObjs[drawObjs.Count - 1].penDots[i].x)
                                    drawObjs[drawObjs.Count - 1].rect.xMin = drawObjs[drawObjs.Count - 1].penDots[i].x;
                                if (drawObjs[drawObjs.Count - 1].rect.yMin > drawObjs[drawObjs.Count - 1].penDots[i].y)
                                    drawObjs[drawObjs.Count - 1].rect.yMin = drawObjs[drawObjs.Count - 1].penDots[i].y;
                            }


                            // The pointer is stored twice, so the dot count grows by two per
                            // segment frame.
                            drawObjs[drawObjs.Count - 1].penDots.Add(new Vector2(Lab3D.mouseX, Lab3D.mouseY));
                            drawObjs[drawObjs.Count - 1].penDots.Add(new Vector2(Lab3D.mouseX, Lab3D.mouseY));
                            vct3MousePosNow = new Vector3(Lab3D.mouseX, Lab3D.mouseY, 0);
                            //手写笔转动及位置改变（鼠标左键开始到当前）
                            gmeImageBrokenLine.transform.eulerAngles = new Vector3(0, 0, Math3D.XYToRad(vct3MousePosNow.x - vct3MousePosDown.x, vct3MousePosNow.y - vct3MousePosDown.y) * Mathf.Rad2Deg);
                            gmeImageBrokenLine.transform.position = vct3MousePosNow;
                            gmePanelForDrawingBoard_Paint.SetActive(true);
                        }
                        break;
                    }
                case strCreatTypeImageText:
                    {
                        // The first frame only fires once the pointer has moved off the last
                        // stored dot on both axes: with a last dot of (50, 50), a pointer at (60,
                        // 50) waits and one at (60, 55) builds the pieces. After isCreated is set,
                        // nothing else in this case runs for the record.
                        if (isCreated == false && drawObjs[drawObjs.Count - 1].penDots.Count != 0 && Lab3D.mouseX != drawObjs[drawObjs.Count - 1].penDots[drawObjs[drawObjs.Count - 1].penDots.Count - 1].x && Lab3D.mouseY != drawObjs[drawObjs.Count - 1].penDots[drawObjs[drawObjs.Count - 1].penDots.Count - 1].y)
                        {

                            GameObject gmeImageTextFather = drawObjs[drawObjs.Count - 1].gmeParent;

                            //添加图片组件，仅维持对象类型区分
                            GameObject gmeImageTexts = Instantiate(gmeImageBaseFull);
                            gmeImageTexts.transform.SetParent(gmeImageTextFather.transform);
                            vct3MousePosNow = new Vector3(Lab3D.mouseX, Lab3D.mouseY, 0);
                            gmeImageTexts.transform.position = vct3MousePosNow;
                            // The full image is tinted with alpha 0, so it adds a child to the
                            // parent without being visible.
                            gmeImageTexts.GetComponent<Image>().color = new Color(0, 0, 0, 0);
                            gmeImageTexts.SetActive(true);

                            GameObject gmeImageTextStartPoint = Instantiate(gmeImageBaseDot);
                            gmeImageTextStartPoint.transform.SetParent(gmeImageTextFather.transform);
                            gmeImageTextStartPoint.transform.position = vct3MousePosNow;
                            gmeImageTextStartPoint.transform.localScale = new Vector3(2 * fWidthNow, 2 * fWidthNow, 1);
                            gmeImageTextStartPoint.GetComponent<Image>().color = colNow;
                            gmeImageTextStartPoint.SetActive(true);

                            isCreated = true;
                        }
                        break;
                    }
                case strCreatTypeRectangle:
                    {
                        // The first frame builds four edge pieces in a fixed order (top, Dnn,
                        // left, Upp); later frames find them again as the last four children of
                        // the parent, so no other child may be added under it after them.
                        if (isCreated == false)
                        {
                            //生成节点对应的线段组件
                            GameObject gmeRectFather = drawObjs[drawObjs.Count - 1].gmeParent;
                            // Reading dots Count - 2 and Count - 1 needs at least two stored dots
                            // on the first frame.
                            Vector2 vct2PS = drawObjs[drawObjs.Count - 1].penDots[drawObjs[drawObjs.Count - 1].penDots.Count - 2];
                            Vector2 vct2PE = drawObjs[drawObjs.Count - 1].penDots[drawObjs[drawObjs.Count - 1].penDots.Count - 1];

                            GameObject gmeRectTop = Instantiate(gmeImageBaseFull);
                            gmeRectTop.transform.SetParent(gmeRectFather.transform);
                            gmeRectTop.transform.position = (vct2PS + vct2PE) / 2;

                            // Horizontal edges use the signed dx and vertical ones the signed dy,
                            // so dragging left or down gives a negative x scale, which mirrors the
                            // piece.
                            float fLenth = vct2PE.x - vct2PS.x;

                            float fAngleZ = Math3D.XYToRad(vct2PE.x - vct2PS.x, vct2PE.y - vct2PS.y) * Mathf.Rad2Deg;
                            gmeRectTop.transform.localScale = new Vector3(fLenth / gmePanelForDrawingBoard_Paint.transform.lossyScale.x, fWidthNow, 1);
                            gmeRectTop.transform.eulerAngles = new Vector3(0, 0, fAngleZ);
                            gmeRectTop.GetComponent<Image>().color = colNow;
                            gmeRectTop.SetActive(true);

                            GameObject gmeRectDnn = Instantiate(gmeImageBaseFull);
                            gmeRectDnn.transform.SetParent(gmeRectFather.transform);
                            // Dnn, left and Upp all start at the midpoint of dots 0 and 1 and are
                            // moved to their own places on the next redraw frame.
                            gmeRectDnn.transform.position = (drawObjs[drawObjs.Count - 1].penDots[0] + drawObjs[drawObjs.Count - 1].penDots[1]) / 2;

                            fLenth = vct2PE.y - vct2PS.y;

                            fAngleZ = Math3D.XYToRad(vct2PE.x - vct2PS.x, vct2PE.y - vct2PS.y) * Mathf.Rad2Deg;
                            gmeRectDnn.transform.localScale = new Vector3((fLenth + 0) / gmePanelForDrawingBoard_Paint.transform.lossyScale.x, fWidthNow, 1);
                            // The four edges share the angle of the line from PS to PE and are
                            // offset from it by 0, -90, +180 and +90 degrees.
                            gmeRectDnn.transform.eulerAngles = new Vector3(0, 0, fAngleZ - 90);
                            gmeRectDnn.GetComponent<Image>().color = colNow;
                            gmeRectDnn.SetActive(true);

                            GameObject gmeRectLeft = Instantiate(gmeImageBaseFull);
                            gmeRectLeft.transform.SetParent(gmeRectFather.transform);
                            gmeRectLeft.transform.position = (drawObjs[drawObjs.Count - 1].penDots[0] + drawObjs[drawObjs.Count - 1].penDots[1]) / 2;

                            fLenth = vct2PE.x - vct2PS.x;

                            fAngleZ = Math3D.XYToRad(vct2PE.x - vct2PS.x, vct2PE.y - vct2PS.y) * Mathf.Rad2Deg;
                            gmeRectLeft.transform.localScale = new Vector3(fLenth / gmePanelForDrawingBoard_Paint.transform.lossyScale.x, fWidthNow, 1);
                            gmeRectLeft.transform.eulerAngles = new Vector3(0, 0, fAngleZ + 180);
                            gmeRectLeft.GetComponent<Image>().color = colNow;
                            gmeRectLeft.SetActive(true);

                            GameObject gmeRectUpp = Instantiate(gmeImageBaseFull);
                            gmeRectUpp.transform.SetParent(gmeRectFather.transform);
                            gmeRectUpp.transform.position = (drawObjs[drawObjs.Count - 1].penDots[0] + drawObjs[drawObjs.Count - 1].penDots[1]) / 2;

                            fLenth = vct2PE.y - vct2PS.y;

                            fAngleZ = Math3D.XYToRad(vct2PE.x - vct2PS.x, vct2PE.y - vct2PS.y) * Mathf.Rad2Deg;
                            gmeRectUpp.transform.localScale = new Vector3((fLenth + 0) / gmePanelForDrawingBoard_Paint.transform.lossyScale.x, fWidthNow, 1);
                            gmeRectUpp.transform.eulerAngles = new Vector3(0, 0, fAngleZ + 90);
                            gmeRectUpp.GetComponent<Image>().color = colNow;
                            gmeRectUpp.SetActive(true);
                            // isCreated is set before the bookkeeping below; the pointer dot is
                            // then appended, so a record that started with two dots holds three,
                            // which the redraw branch needs when it reads penDots[2].
                            isCreated = true;


                            drawObjs[drawObjs.Count - 1].vct2Start = drawObjs[drawObjs.Count - 1].penDots[0];
                            drawObjs[drawObjs.Count - 1].vct2End = drawObjs[drawObjs.Count - 1].penDots[1];
                            drawObjs[drawObjs.Count - 1].rect.xMax = Lab3D.mouseX;
                            drawObjs[drawObjs.Count - 1].rect.yMax = Lab3D.mouseY;
                            for (int i = 0; i < drawObjs[drawObjs.Count - 1].penDots.Count; i++)
                            {
                                if (drawObjs[drawObjs.Count - 1].rect.xMin > drawObjs[drawObjs.Count - 1].penDots[i].x)
                                    drawObjs[drawObjs.Count - 1].rect.xMin = drawObjs[drawObjs.Count - 1].penDots[i].x;
                                if (drawObjs[drawObjs.Count - 1].rect.yMin > drawObjs[drawObjs.Count - 1].penDots[i].y)
                                    drawObjs[drawObjs.Count - 1].rect.yMin = drawObjs[drawObjs.Count - 1].penDots[i].y;
                            }

                            drawObjs[drawObjs.Count - 1].penDots.Add(new Vector2(Lab3D.mouseX, Lab3D.mouseY));
                            vct3MousePosNow = new Vector3(Lab3D.mouseX, Lab3D.mouseY, 0);
                            //手写笔转动及位置改变（鼠标左键开始到当前）
                            gmeImageRectangle.transform.eulerAngles = new Vector3(0, 0, Math3D.XYToRad(vct3MousePosNow.x - vct3MousePosDown.x, vct3MousePosNow.y - vct3MousePosDown.y) * Mathf.Rad2Deg);
                            gmeImageRectangle.transform.position = vct3MousePosNow;
                            gmePanelForDrawingBoard_Paint.SetActive(true);
                        }
                        else if (Lab3D.mouseY == drawObjs[drawObjs.Count - 1].penDots[drawObjs[drawObjs.Count - 1].penDots.Count - 1].y && Lab3D.mouseY == drawObjs[drawObjs.Count - 1].penDots[drawObjs[drawObjs.Count - 1].penDots.Count - 2].y)
                        {
                            drawObjs[drawObjs.Count - 1].penDots[drawObjs[drawObjs.Count - 1].penDots.Count - 1] = new Vector2(Lab3D.mouseX, Lab3D.mouseY);
                        }
                        else
                        {
                            // isCreated == false always takes the first branch, so this test holds
                            // whenever it is reached.
                            if (isCreated == true)
                            {
                                //生成节点对应的线段组件
                                GameObject gmeRectFather = drawObjs[drawObjs.Count - 1].gmeParent;
                                //添加线条组件
                                GameObject gmeRectTop = gmeRectFather.transform.GetChild(gmeRectFather.transform.childCount - 4).gameObject;
                                // Edges are taken as the last four children in creation order (top
                                // at childCount - 4, Dnn at - 3, left at - 2, Upp at - 1), and the
                                // top edge runs from dot Count - 2 to the pointer.
                                Vector2 vct2PS = drawObjs[drawObjs.Count - 1].penDots[drawObjs[drawObjs.Count - 1].penDots.Count - 2];
                                Vector2 vct2PE = new Vector2(Lab3D.mouseX, Lab3D.mouseY);
                                gmeRectTop.transform.position = (vct2PS + vct2PE) / 2;

                                float fLenth = vct2PE.x - vct2PS.x;

                                float fAngleZ = Math3D.XYToRad(vct2PE.x - vct2PS.x, vct2PE.y - vct2PS.y) * Mathf.Rad2Deg;
                                gmeRectTop.transform.localScale = new Vector3(fLenth / gmePanelForDrawingBoard_Paint.transform.lossyScale.x, fWidthNow, 1);
                                gmeRectTop.transform.eulerAngles = new Vector3(0, 0, fAngleZ);

                                GameObject gmeRectDnn = drawObjs[drawObjs.Count - 1].gmeParent.transform.GetChild(drawObjs[drawObjs.Count - 1].gmeParent.transform.childCount - 3).gameObject;
                                vct2PS = drawObjs[drawObjs.Count - 1].penDots[drawObjs[drawObjs.Count - 1].penDots.Count - 1];
                                // Dnn runs vertically at the last dot's x, from that dot to the
                                // pointer's y.
                                vct2PE = new Vector2(vct2PS.x, Lab3D.mouseY);
                                gmeRectDnn.transform.position = (vct2PS + vct2PE) / 2;

                                fLenth = vct2PE.y - vct2PS.y;

                                fAngleZ = Math3D.XYToRad(vct2PE.x - vct2PS.x, vct2PE.y - vct2PS.y) * Mathf.Rad2Deg;
                                gmeRectDnn.transform.localScale = new Vector3((fLenth + 0) / gmePanelForDrawingBoard_Paint.transform.lossyScale.x, fWidthNow, 1);
                                gmeRectDnn.transform.eulerAngles = new Vector3(0, 0, fAngleZ - 90);

                                GameObject gmeRectLeft = drawObjs[drawObjs.Count - 1].gmeParent.transform.GetChild(drawObjs[drawObjs.Count - 1].gmeParent.transform.childCount - 2).gameObject;
                                vct2PS = drawObjs[drawObjs.Count - 1].penDots[drawObjs[drawObjs.Count - 1].penDots.Count - 1];
                                // The left edge runs horizontally at the last dot's y, from that
                                // dot to the pointer's x.
                                vct2PE = new Vector2(Lab3D.mouseX, vct2PS.y);
                                gmeRectLeft.transform.position = (vct2PS + vct2PE) / 2;

                                fLenth = vct2PE.x - vct2PS.x;

                                fAngleZ = Math3D.XYToRad(vct2PE.x - vct2PS.x, vct2PE.y - vct2PS.y) * Mathf.Rad2Deg;
                                gmeRectLeft.transform.localScale = new Vector3(fLenth / gmePanelForDrawingBoard_Paint.transform.lossyScale.x, fWidthNow, 1);
                                gmeRectLeft.transform.eulerAngles = new Vector3(0, 0, fAngleZ + 180);

                                GameObject gmeRectUpp = drawObjs[drawObjs.Count - 1].gmeParent.transform.GetChild(drawObjs[drawObjs.Count - 1].gmeParent.transform.childCount - 1).gameObject;
                                vct2PS = new Vector2(vct2PE.x, vct2PE.y);
                                // Upp continues from the left edge's far end to the first dot's y:
                                // with the last dot at (10, 20), dot 0 at (10, 80) and the pointer
                                // at (50, 60), the left edge spans (10, 20) to (50, 20) and Upp
                                // spans (50, 20) to (50, 80), length 60.
                                vct2PE = new Vector2(vct2PS.x, drawObjs[drawObjs.Count - 1].penDots[0].y);
                                gmeRectUpp.transform.position = (vct2PS + vct2PE) / 2;

                                fLenth = vct2PE.y - vct2PS.y;

                                fAngleZ = Math3D.XYToRad(vct2PE.x - vct2PS.x, vct2PE.y - vct2PS.y) * Mathf.Rad2Deg;
                                gmeRectUpp.transform.localScale = new Vector3((fLenth + 0) / gmePanelForDrawingBoard_Paint.transform.lossyScale.x, fWidthNow, 1);
                                gmeRectUpp.transform.eulerAngles = new Vector3(0, 0, fAngleZ + 90);


                                drawObjs[drawObjs.Count - 1].vct2Start = drawObjs[drawObjs.Count - 1].penDots[0];
                                // vct2End takes dot 2, which exists once the first frame has
                                // appended its dot.
                                drawObjs[drawObjs.Count - 1].vct2End = drawObjs[drawObjs.Count - 1].penDots[2];
                                drawObjs[drawObjs.Count - 1].rect.xMax = Lab3D.mouseX;
                                drawObjs[drawObjs.Count - 1].rect.yMax = Lab3D.mouseY;
                                for (int i = 0; i < drawObjs[drawObjs.Count - 1].penDots.Count; i++)
                                {
                                    if (drawObjs[drawObjs.Count - 1].rect.xMin > drawObjs[drawObjs.Count - 1].penDots[i].x)
                                        drawObjs[drawObjs.Count - 1].rect.xMin = drawObjs[drawObjs.Count - 1].penDots[i].x;
                                    if (drawObjs[drawObjs.Count - 1].rect.yMin > drawObjs[drawObjs.Count - 1].penDots[i].y)
                                        drawObjs[drawObjs.Count - 1].rect.yMin = drawObjs[drawObjs.Count - 1].penDots[i].y;
                                }
                                // A dot is appended on every redraw frame, so the dot at Count - 2
                                // used by the top edge on the next frame is this frame's last
                                // stored dot.
                                drawObjs[drawObjs.Count - 1].penDots.Add(new Vector2(Lab3D.mouseX, Lab3D.mouseY));
                                vct3MousePosNow = new Vector3(Lab3D.mouseX, Lab3D.mouseY, 0);
                                //手写笔转动及位置改变（鼠标左键开始到当前）
                                gmeImageRectangle.transform.eulerAngles = new Vector3(0, 0, Math3D.XYToRad(vct3MousePosNow.x - vct3MousePosDown.x, vct3MousePosNow.y - vct3MousePosDown.y) * Mathf.Rad2Deg);
                                gmeImageRectangle.transform.position = vct3MousePosNow;
                                gmePanelForDrawingBoard_Paint.SetActive(true);
                            }
                        }
                        break;
                    }
                case strCreatTypeEllipse:
                    {
                        // The first held frame only marks the record as created; nothing is drawn
                        // until the next one.
                        if (isCreated == false)
                        {
                            isCreated = true;
                        }
                        else
                        {
                            // The ellipse's box runs from the press point to the pointer.
                            drawObjs[drawObjs.Count - 1].rect = new Rect(vct3MousePosDown.x, vct3MousePosDown.y, Lab3D.mouseX - vct3MousePosDown.x, Lab3D.mouseY - vct3MousePosDown.y);
                            // fLengthAll here is the length stored on the previous frame; its
                            // whole and fractional parts against fBrokenWithWidth set the piece
                            // count: 47 with fBrokenWithWidth 10 gives 4 and 0.7.
                            int iTempFPotsNumber = (int)(drawObjs[drawObjs.Count - 1].fLengthAll / fBrokenWithWidth);
                            float iTempFPotsPeriod = (drawObjs[drawObjs.Count - 1].fLengthAll / fBrokenWithWidth - iTempFPotsNumber);
                            // i runs from 2 up to the whole count, so 4 gives passes 2, 3 and 4,
                            // and a count of 0 or 1 builds no full piece; each frame of the drag
                            // adds these pieces again under the record's parent.
                            for (int i = 2; i <= iTempFPotsNumber; i++)
                            {
                                GameObject gmeEllipseMat5 = Instantiate(gmeImageBaseFull);
                                gmeEllipseMat5.transform.SetParent(drawObjs[drawObjs.Count - 1].gmeParent.transform);

                                // new Rect(x, y, 0, 0).position is just the point (x, y): x steps
                                // across the box by (i - 1) / fBrokenWithWidth of its width, and y
                                // does the same with the height, minus getPos's y for step i - 1
                                // with fraction fBrokenWithWidth / fLengthAll.
                                gmeEllipseMat5.transform.position = new Rect(drawObjs[drawObjs.Count - 1].rect.xMin + (drawObjs[drawObjs.Count - 1].rect.xMax - drawObjs[drawObjs.Count - 1].rect.xMin) * (i - 1) / fBrokenWithWidth, drawObjs[drawObjs.Count - 1].rect.yMin + (drawObjs[drawObjs.Count - 1].rect.yMax - drawObjs[drawObjs.Count - 1].rect.yMin) * (i - 1) / fBrokenWithWidth - getPos(drawObjs[drawObjs.Count - 1].rect.width / 2, drawObjs[drawObjs.Count - 1].rect.height / 2, i - 1, fBrokenWithWidth / drawObjs[drawObjs.Count - 1].fLengthAll).y, 0, 0).position;
                                // The piece turns to the direction from getPos at step i - 1 to
                                // getPos at step i.
                                gmeEllipseMat5.transform.eulerAngles = new Vector3(0, 0, Math3D.XYToRad(getPos(drawObjs[drawObjs.Count - 1].rect.width / 2, drawObjs[drawObjs.Count - 1].rect.height / 2, i, fBrokenWithWidth / drawObjs[drawObjs.Count - 1].fLengthAll).x - getPos(drawObjs[drawObjs.Count - 1].rect.width / 2, drawObjs[drawObjs.Count - 1].rect.height / 2, i - 1, fBrokenWithWidth / drawObjs[drawObjs.Count - 1].fLengthAll).x, getPos(drawObjs[drawObjs.Count - 1].rect.width / 2, drawObjs[drawObjs.Count - 1].rect.height / 2, i, fBrokenWithWidth / drawObjs[drawObjs.Count - 1].fLengthAll).y - getPos(drawObjs[drawObjs.Count - 1].rect.width / 2, drawObjs[drawObjs.Count - 1].rect.height / 2, i - 1, fBrokenWithWidth / drawObjs[drawObjs.Count - 1].fLengthAll).y) * Mathf.Rad2Deg);
                                // Its length is the distance between getPos at steps i - 1 and i,
                                // divided by the paint panel's lossyScale.x.
                                gmeEllipseMat5.transform.localScale = new Vector3(Vector2.Distance(getPos(drawObjs[drawObjs.Count - 1].rect.width / 2, drawObjs[drawObjs.Count - 1].rect.height / 2, i - 1, fBrokenWithWidth / drawObjs[drawObjs.Count - 1].fLengthAll), getPos(drawObjs[drawObjs.Count - 1].rect.width / 2, drawObjs[drawObjs.Count - 1].rect.height / 2, i, fBrokenWithWidth / drawObjs[drawObjs.Count - 1].fLengthAll)) / gmePanelForDrawingBoard_Paint.transform.lossyScale.x, fWidthNow, 1);
                                gmeEllipseMat5.transform.GetComponent<Image>().color = colNow;
                                gmeEllipseMat5.SetActive(true);
                            }
                            // One more piece covers the fractional remainder when it is above
                            // zero, placed at step iTempFPotsNumber + iTempFPotsPeriod.
                            if (iTempFPotsPeriod > 0)
                            {
                                GameObject gmeEllipseMat5 = Instantiate(gmeImageBaseFull);
                                gmeEllipseMat5.transform.SetParent(drawObjs[drawObjs.Count - 1].gmeParent.transform);


                                gmeEllipseMat5.transform.position = new Rect(drawObjs[drawObjs.Count - 1].rect.xMin + (drawObjs[drawObjs.Count - 1].rect.xMax - drawObjs[drawObjs.Count - 1].rect.xMin) * (iTempFPotsNumber + iTempFPotsPeriod) / fBrokenWithWidth, drawObjs[drawObjs.Count - 1].rect.yMin + (drawObjs[drawObjs.Count - 1].rect.yMax - drawObjs[drawObjs.Count - 1].rect.yMin) * (iTempFPotsNumber + iTempFPotsPeriod) / fBrokenWithWidth - getPos(drawObjs[drawObjs.Count - 1].rect.width / 2, drawObjs[drawObjs.Count - 1].rect.height / 2, iTempFPotsNumber + iTempFPotsPeriod, fBrokenWithWidth / drawObjs[drawObjs.Count - 1].fLengthAll).y, 0, 0).position;
                                gmeEllipseMat5.transform.eulerAngles = new Vector3(0, 0, Math3D.XYToRad(getPos(drawObjs[drawObjs.Count - 1].rect.width / 2, drawObjs[drawObjs.Count - 1].rect.height / 2, iTempFPotsNumber + iTempFPotsPeriod, fBrokenWithWidth / drawObjs[drawObjs.Count - 1].fLengthAll).x - getPos(drawObjs[drawObjs.Count - 1].rect.width / 2, drawObjs[drawObjs.Count - 1].rect.height / 2, iTempFPotsNumber - 1, fBrokenWithWidth / drawObjs[drawObjs.Count - 1].fLengthAll).x, getPos(drawObjs[drawObjs.Count - 1].rect.width / 2, drawObjs[drawObjs.Count - 1].rect.height / 2, iTempFPotsNumber + iTempFPotsPeriod, fBrokenWithWidth / drawObjs[drawObjs.Count - 1].fLengthAll).y - getPos(drawObjs[drawObjs.Count - 1].rect.width / 2, drawObjs[drawObjs.Count - 1].rect.height / 2, iTempFPotsNumber - 1, fBrokenWithWidth / drawObjs[drawObjs.Count - 1].fLengthAll).y) * Mathf.Rad2Deg);
                                // The divisor 1 + N + p - N reduces to 1 + p, so with p = 0.7 the
                                // piece is the getPos distance times 0.7 / 1.7 before the
                                // lossyScale division.
                                gmeEllipseMat5.transform.localScale = new Vector3(Vector2.Distance(getPos(drawObjs[drawObjs.Count - 1].rect.width / 2, drawObjs[drawObjs.Count - 1].rect.height / 2, iTempFPotsNumber + iTempFPotsPeriod - 1, fBrokenWithWidth / drawObjs[drawObjs.Count - 1].fLengthAll), getPos(drawObjs[drawObjs.Count - 1].rect.width / 2, drawObjs[drawObjs.Count - 1].rect.height / 2, iTempFPotsNumber + iTempFPotsPeriod, fBrokenWithWidth / drawObjs[drawObjs.Count - 1].fLengthAll)) / (1 + iTempFPotsNumber + iTempFPotsPeriod - iTempFPotsNumber) * iTempFPotsPeriod / gmePanelForDrawingBoard_Paint.transform.lossyScale.x, fWidthNow, 1);
                                gmeEllipseMat5.transform.GetComponent<Image>().color = colNow;
                                gmeEllipseMat5.SetActive(true);
                            }
                            // CreatEllipsePoints receives the record, fEllipsePotsNum, the box
                            // centre and the half width and height; the length and end point below
                            // come from whatever dots the record holds after it returns.
                            CreatEllipsePoints(drawObjs[drawObjs.Count - 1], fEllipsePotsNum, drawObjs[drawObjs.Count - 1].rect.center, drawObjs[drawObjs.Count - 1].rect.width / 2, drawObjs[drawObjs.Count - 1].rect.height / 2);
                            // Its length is the sum of the generated dots' distances.
                            drawObjs[drawObjs.Count - 1].fLengthAll = 0;
                            // This total is what the next frame divides by fBrokenWithWidth to
                            // count its pieces.
                            for (int i = 1; i < drawObjs[drawObjs.Count - 1].penDots.Count; i++)
                                drawObjs[drawObjs.Count - 1].fLengthAll += Vector2.Distance(drawObjs[drawObjs.Count - 1].penDots[i - 1], drawObjs[drawObjs.Count - 1].penDots[i]);

                            drawObjs[drawObjs.Count - 1].vct2Start = drawObjs[drawObjs.Count - 1].penDots[0];
                            // vct2End takes the dot at index Count / 2 with integer division: 36
                            // dots give index 18, and 37 give 18 as well.
                            drawObjs[drawObjs.Count - 1].vct2End = drawObjs[drawObjs.Count - 1].penDots[drawObjs[drawObjs.Count - 1].penDots.Count / 2];

                        }
                        break;
                    }
                // The literal "LeftArrow" shares the straight-line path.
                case "LeftArrow":
                case strCreatTypeStraightLine:
                    {
                        if (isCreated == false)
                        {
                            //生成节点对应的线段组件
                            GameObject gmeStraightLineFather = drawObjs[drawObjs.Count - 1].gmeParent;
                            // Reading dots Count - 2 and Count - 1 here needs at least two stored
                            // dots when the first frame runs.
                            Vector2 vct2PS = drawObjs[drawObjs.Count - 1].penDots[drawObjs[drawObjs.Count - 1].penDots.Count - 2];
                            Vector2 vct2PE = drawObjs[drawObjs.Count - 1].penDots[drawObjs[drawObjs.Count - 1].penDots.Count - 1];
                            vct3MousePosNow = new Vector3(Lab3D.mouseX, Lab3D.mouseY, 0);
                            //图片占位
                            gmeImageStraightLine.transform.position = vct3MousePosNow;
                            //图片可见
                            gmeImageStraightLine.SetActive(true);

                            GameObject gmeStartDot = Instantiate(gmeImageBaseDot);
                            gmeStartDot.transform.SetParent(gmeStraightLineFather.transform);
                            gmeStartDot.transform.position = drawObjs[drawObjs.Count - 1].penDots[0];
                            gmeStartDot.transform.localScale = new Vector3(2 * fWidthNow, 2 * fWidthNow, 1);
                            gmeStartDot.GetComponent<Image>().color = colNow;
                            gmeStartDot.SetActive(true);

                            isCreated = true;
                        }
                        else if (isCreated == true)
                        {
                            //生成节点对应的线段组件
                            GameObject gmeStraightLineFather = drawObjs[drawObjs.Count - 1].gmeParent;
                            //添加线条组件
                            GameObject gmeStraightLineSeg;
                            // Child 0 is the start dot from the first frame and child 1 the line
                            // piece made on the first redraw frame; from then on child 1 is reused
                            // and only re-stretched, so the line keeps a single body piece.
                            if (gmeStraightLineFather.transform.childCount > 1)
                                gmeStraightLineSeg = gmeStraightLineFather.transform.GetChild(1).gameObject;
                            else
                            {
                                gmeStraightLineSeg = Instantiate(gmeImageBaseFull);
                                gmeStraightLineSeg.transform.SetParent(gmeStraightLineFather.transform);
                            }
                            Vector2 vct2PS = drawObjs[drawObjs.Count - 1].penDots[drawObjs[drawObjs.Count - 1].penDots.Count - 2];
                            // The line runs from dot Count - 2 to the live pointer, not to a
                            // stored dot.
                            Vector2 vct2PE = new Vector2(Lab3D.mouseX, Lab3D.mouseY);
                            gmeStraightLineSeg.transform.position = (vct2PS + vct2PE) / 2;

                            float fLenth = Vector2.Distance(vct2PS, vct2PE);

                            float fAngleZ = Math3D.XYToRad(vct2PE.x - vct2PS.x, vct2PE.y - vct2PS.y) * Mathf.Rad2Deg;
                            gmeStraightLineSeg.transform.localScale = new Vector3(fLenth / gmePanelForDrawingBoard_Paint.transform.lossyScale.x, fWidthNow, 1);
                            gmeStraightLineSeg.transform.eulerAngles = new Vector3(0, 0, fAngleZ);
                            gmeStraightLineSeg.GetComponent<Image>().color = colNow;
                            gmeStraightLineSeg.SetActive(true);
                            // penLengths[0] is overwritten, not added, so it must already exist.
                            drawObjs[drawObjs.Count - 1].penLengths[0] = fLenth;
                            // The total sums penLengths over Count - 1 entries; with two dots that
                            // is entry 0 alone, the line's current length.
                            drawObjs[drawObjs.Count - 1].fLengthAll = 0;
                            for (int i = 0; i < drawObjs[drawObjs.Count - 1].penDots.Count - 1; i++)
                            {
                                drawObjs[drawObjs.Count - 1].fLengthAll += drawObjs[drawObjs.Count - 1].penLengths[i];
                            }

                            float fTempFLAll = drawObjs[drawObjs.Count - 1].fLengthAll;
                            // Unlike the line piece, caps are not reused: each frame on which the
                            // total stays within one or two fBrokenWithWidth adds another start or
                            // end piece.
                            if (fTempFLAll <= 1 * fBrokenWithWidth)
                            {
                                //1!!! ,且空心lineType, skPen需要和enPen生成区别生图
                                //添加线条首部节点图片，类比InkPen中的节点图片
                                GameObject gmeStraightLineSkPen = Instantiate(gmeImageBaseHalf);
                                gmeStraightLineSkPen.transform.SetParent(gmeStraightLineFather.transform);
                                gmeStraightLineSkPen.transform.position = vct2PS;
                                //注意localScale的修改要求从InkPen批制曲线抓起
                                gmeStraightLineSkPen.transform.localScale = new Vector3(2 * fWidthNow, 2 * fWidthNow, 1);
                                gmeStraightLineSkPen.GetComponent<Image>().color = colNow;
                                gmeStraightLineSkPen.SetActive(true);
                            }
                            GameObject gmeStraightLineEnPen = null;
                            if (fTempFLAll <= 2 * fBrokenWithWidth)
                            {
                                gmeStraightLineEnPen = Instantiate(gmeImageBaseFull);
                                gmeStraightLineEnPen.transform.SetParent(gmeStraightLineFather.transform);
                                gmeStraightLineEnPen.transform.position = new Vector3(vct2PE.x - fBrokenWithWidth * (0.5f - (fTempFLAll - fBrokenWithWidth)) / 2 * Mathf.Cos(fAngleZ * Mathf.Deg2Rad), vct2PE.y - fBrokenWithWidth * (0.5f - (fTempFLAll - fBrokenWithWidth)) / 2 * Mathf.Sin(fAngleZ * Mathf.Deg2Rad), 0);
                                gmeStraightLineEnPen.transform.localScale = new Vector3(fLenth / (fTempFLAll - 1 * fBrokenWithWidth) * (0.5f - (fTempFLAll - fBrokenWithWidth)) / gmePanelForDrawingBoard_Paint.transform.lossyScale.x, fWidthNow, 1);
                                gmeStraightLineEnPen.transform.eulerAngles = new Vector3(0, 0, fAngleZ);
                                gmeStraightLineEnPen.GetComponent<Image>().color = colNow;
                                gmeStraightLineEnPen.SetActive(true);
                            }
                            if (fTempFLAll <= 2 * fBrokenWithWidth)
                            {
                                Material matNow2 = new Material(gmeStraightLineEnPen.GetComponent<Image>().material);
                                matNow2.mainTextureScale = new Vector2(fLenth / fBrokenWithWidth, 1);

                                int iNow = (int)(fTempFLAll / fBrokenWithWidth);
                                float fPeriodNow = (fTempFLAll / fBrokenWithWidth - iNow);
                                matNow2.mainTextureOffset = new Vector2(fPeriodNow, 1);

                                gmeStraightLineEnPen.GetComponent<Image>().material = matNow2;
                            }

                            drawObjs[drawObjs.Count - 1].vct2Start = drawObjs[drawObjs.Count - 1].penDots[0];
                            // The chained assignment writes the pointer into the last dot and then
                            // into vct2End; the dot count never changes on this path, so the line
                            // always starts at dot Count - 2.
                            drawObjs[drawObjs.Count - 1].vct2End = drawObjs[drawObjs.Count - 1].penDots[drawObjs[drawObjs.Count - 1].penDots.Count - 1] = new Vector2(Lab3D.mouseX, Lab3D.mouseY);
                            drawObjs[drawObjs.Count - 1].rect.xMax = Lab3D.mouseX;
                            drawObjs[drawObjs.Count - 1].rect.yMax = Lab3D.mouseY;
                            for (int i = 0; i < drawObjs[drawObjs.Count - 1].penDots.Count; i++)
                            {
                                if (drawObjs[drawObjs.Count - 1].rect.xMin > drawObjs[drawObjs.Count - 1].penDots[i].x)
                                    drawObjs[drawObjs.Count - 1].rect.xMin = drawObjs[drawObjs.Count - 1].penDots[i].x;
                                if (drawObjs[drawObjs.Count - 1].rect.yMin > drawObjs[drawObjs.Count - 1].penDots[i].y)
                                    drawObjs[drawObjs.Count - 1].rect.yMin = drawObjs[drawObjs.Count - 1].penDots[i].y;
                            }

                            vct3MousePosNow = new Vector3(Lab3D.mouseX, Lab3D.mouseY, 0);
                            //手写笔转动及位置改变
                            gmeImageStraightLine.transform.eulerAngles = new Vector3(0, 0, Math3D.XYToRad(vct3MousePosNow.x - vct3MousePosDown.x, vct3MousePosNow.y - vct3MousePosDown.y) * Mathf.Rad2Deg);
                            gmeImageStraightLine.transform.position = vct3MousePosNow;
                            gmePanelForDrawingBoard_Paint.SetActive(true);
                        }
                        break;
                    }
                // The first frame assigns the class field gmeBrokenLineWithWidthFather; inside the
                // loop below, a local of the same name hides that field.
                case strCreatTypeBrokenLineWithWidth:
                    if (isCreated == false)
                    {   //生成节点对应的线段组件
                        gmeBrokenLineWithWidthFather = drawObjs[drawObjs.Count - 1].gmeParent;
                        vct3MousePosNow = new Vector3(Lab3D.mouseX, Lab3D.mouseY, 0);
                        //图片手写笔写同时生成笔尖图片
                        gmeImageBrokenLineWithWidth.transform.position = vct3MousePosNow;
                        //图片手写笔肉眼可见
                        gmeImageBrokenLineWithWidth.SetActive(true);

                        GameObject gmeStartDot = Instantiate(gmeImageBaseDot);
                        gmeStartDot.transform.SetParent(gmeBrokenLineWithWidthFather.transform);
                        gmeStartDot.transform.position = drawObjs[drawObjs.Count - 1].penDots[0];
                        gmeStartDot.transform.localScale = new Vector3(2f * fWidthNow, 2f * fWidthNow, 1);
                        gmeStartDot.GetComponent<Image>().color = colNow;
                        gmeStartDot.SetActive(true);

                        isCreated = true;
                    }
                    else if (isCreated == true)
                    {
                        // If the pointer sits exactly on the last stored dot, the break leaves the
                        // switch at once, so a still pointer neither smooths the dots nor appends
                        // a duplicate.
                        if (Lab3D.mouseX == drawObjs[drawObjs.Count - 1].penDots[drawObjs[drawObjs.Count - 1].penDots.Count - 1].x && Lab3D.mouseY == drawObjs[drawObjs.Count - 1].penDots[drawObjs[drawObjs.Count - 1].penDots.Count - 1].y)
                            break;

                        // Always true here, since this sits inside the isCreated branch.
                        if (isCreated == true)
                        {
                            // The total restarts at 0 and collects the length of every segment
                            // piece built in the loop below.
                            drawObjs[drawObjs.Count - 1].fLengthAll = 0;
                            // The dots are smoothed in place pass by pass, so each pass sees
                            // values that earlier passes already moved, and each frame moves dots
                            // that earlier frames moved too.
                            for (int i = 0; i < drawObjs[drawObjs.Count - 1].penDots.Count - 1; i++)
                            {
                                if (i == 0)
                                {
                                    drawObjs[drawObjs.Count - 1].penDots[0] = drawObjs[drawObjs.Count - 1].penDots[0];
                                    // Dot 0 keeps its place and dot 1 moves to a quarter of the
                                    // way from dot 0: dot 0 at (0, 0) and dot 1 at (40, 0) put dot
                                    // 1 at (10, 0). With exactly two dots this is the only branch
                                    // taken.
                                    drawObjs[drawObjs.Count - 1].penDots[1] = drawObjs[drawObjs.Count - 1].penDots[0] + (drawObjs[drawObjs.Count - 1].penDots[1] - drawObjs[drawObjs.Count - 1].penDots[0]) / 4;
                                }
                                else if (i == drawObjs[drawObjs.Count - 1].penDots.Count - 2)
                                {
                                    // On the last pass, dot i - 1 becomes the midpoint of itself
                                    // and dot i, and dot i takes the last dot's position.
                                    drawObjs[drawObjs.Count - 1].penDots[i - 1] = (drawObjs[drawObjs.Count - 1].penDots[i - 1] + drawObjs[drawObjs.Count - 1].penDots[i]) / 2;
                                    drawObjs[drawObjs.Count - 1].penDots[i] = drawObjs[drawObjs.Count - 1].penDots[drawObjs[drawObjs.Count - 1].penDots.Count - 1];
                                }
                                else
                                {
                                    // Middle passes replace dot i - 1 and dot i with midpoints
                                    // toward their next neighbours: dots (0, 0), (10, 0), (20, 10)
                                    // at i - 1, i, i + 1 become (5, 0) and then (15, 5), the
                                    // second midpoint using the original dot i + 1.
                                    drawObjs[drawObjs.Count - 1].penDots[i - 1] = (drawObjs[drawObjs.Count - 1].penDots[i - 1] + drawObjs[drawObjs.Count - 1].penDots[i]) / 2;
                                    drawObjs[drawObjs.Count - 1].penDots[i] = (drawObjs[drawObjs.Count - 1].penDots[i] + drawObjs[drawObjs.Count - 1].penDots[i + 1]) / 2;
                                }

                                // Passes 0 and 1 draw from dots i + 1 and i + 2, and later passes
                                // from dots i and i + 1, so passes 1 and 2 both use dots 2 and 3.
                                int iDotOffset = 1;

                                if (i > 1)
                                {
                                    // These lookups carry index i - 2, so pass 2 targets index 0
                                    // and pass 3 index 1; as with every Destroy, removal happens
                                    // at the end of the frame.
                                    Destroy(GameObject.Find(StrLabelObject + drawObjs[drawObjs.Count - 1].iNumber + StrImageLine + StrpSkLine + (i - 2)));
                                    Destroy(GameObject.Find(StrLabelObject + drawObjs[drawObjs.Count - 1].iNumber + StrImageLine + StrpEnLine + (i - 2)));
                                    iDotOffset = 0;
                                }

                                //　生成节点对应的线段组件
                                GameObject gmeBrokenLineWithWidthFather = drawObjs[drawObjs.Count - 1].gmeParent;
                                //添加线条组件
                                GameObject gmeBrokenLineWithWidthSeg = Instantiate(gmeImageBaseFull);
                                gmeBrokenLineWithWidthSeg.transform.SetParent(gmeBrokenLineWithWidthFather.transform);
                                Vector2 vct2PS = drawObjs[drawObjs.Count - 1].penDots[i + iDotOffset];
                                Vector2 vct2PE = drawObjs[drawObjs.Count - 1].penDots[i + iDotOffset + 1];
                                gmeBrokenLineWithWidthSeg.transform.position = (vct2PS + vct2PE) / 2;

                                float fLenth = Vector2.Distance(vct2PS, vct2PE);

                                float fAngleZ = Math3D.XYToRad(vct2PE.x - vct2PS.x, vct2PE.y - vct2PS.y) * Mathf.Rad2Deg;
                                gmeBrokenLineWithWidthSeg.transform.localScale = new Vector3(fLenth / gmePanelForDrawingBoard_Paint.transform.lossyScale.x, fWidthNow, 1);
                                gmeBrokenLineWithWidthSeg.transform.eulerAngles = new Vector3(0, 0, fAngleZ);
                                gmeBrokenLineWithWidthSeg.GetComponent<Image>().color = colNow;
                                gmeBrokenLineWithWidthSeg.SetActive(true);
                                // When the loop ends, fLengthAll holds the summed length of this
                                // frame's segment pieces.
                                drawObjs[drawObjs.Count - 1].fLengthAll += fLenth;

                                // Only pass 0 gets a start cap, placed on its start point with
                                // width 0.866 * fWidthNow and height 2 * fWidthNow, and left
                                // unrotated.
                                if (i <= 0)
                                {
                                    //1!!! ,且空心lineType, skPen需要和enPen生成区别生图
                                    //添加线条首部节点图片，类比InkPen中的节点图片
                                    GameObject gmeBrokenLineWithWidthSkPen = Instantiate(gmeImageBaseHalf);
                                    gmeBrokenLineWithWidthSkPen.transform.SetParent(gmeBrokenLineWithWidthFather.transform);
                                    gmeBrokenLineWithWidthSkPen.transform.position = vct2PS;
                                    //注意localScale的修改要求从InkPen批制曲线抓起
                                    gmeBrokenLineWithWidthSkPen.transform.localScale = new Vector3(0.866f * fWidthNow, 2f * fWidthNow, 1);
                                    gmeBrokenLineWithWidthSkPen.GetComponent<Image>().color = colNow;
                                    gmeBrokenLineWithWidthSkPen.SetActive(true);
                                }
                                // Only the last pass gets the end cap, placed at that segment's
                                // end and turned 90 degrees from it.
                                if (i == drawObjs[drawObjs.Count - 1].penDots.Count - 2)
                                {
                                    GameObject gmeBrokenLineWithWidthEnPen = Instantiate(gmeImageBaseFull);
                                    gmeBrokenLineWithWidthEnPen.transform.SetParent(gmeBrokenLineWithWidthFather.transform);
                                    gmeBrokenLineWithWidthEnPen.transform.position = vct2PE;
                                    gmeBrokenLineWithWidthEnPen.transform.localScale = new Vector3(0.866f * fWidthNow, 2f * fWidthNow, 1);
                                    gmeBrokenLineWithWidthEnPen.transform.eulerAngles = new Vector3(0, 0, fAngleZ+90);
                                    gmeBrokenLineWithWidthEnPen.GetComponent<Image>().color = colNow;
                                    gmeBrokenLineWithWidthEnPen.SetActive(true);
                                }

                                // This bookkeeping runs on every pass, so the bounds take in the
                                // dots as they stand after each pass's smoothing, and vct2End
                                // reads dot 1 after the first pass has moved it.
                                drawObjs[drawObjs.Count - 1].vct2Start = drawObjs[drawObjs.Count - 1].penDots[0];
                                drawObjs[drawObjs.Count - 1].vct2End = drawObjs[drawObjs.Count - 1].penDots[1];
                                drawObjs[drawObjs.Count - 1].rect.xMax = Lab3D.mouseX;
                                drawObjs[drawObjs.Count - 1].rect.yMax = Lab3D.mouseY;
                                for (int j = 0; j < drawObjs[drawObjs.Count - 1].penDots.Count; j++)
                                {
                                    if (drawObjs[drawObjs.Count - 1].rect.xMin > drawObjs[drawObjs.Count - 1].penDots[j].x)
                                        drawObjs[drawObjs.Count - 1].rect.xMin = drawObjs[drawObjs.Count - 1].penDots[j].x;
                                    if (drawObjs[drawObjs.Count - 1].rect.yMin > drawObjs[drawObjs.Count - 1].penDots[j].y)
                                        drawObjs[drawObjs.Count - 1].rect.yMin = drawObjs[drawObjs.Count - 1].penDots[j].y;
                                }
                            }
                            // The pointer is appended once per frame after the loop, so the next
                            // frame smooths one more dot.
                            drawObjs[drawObjs.Count - 1].penDots.Add(new Vector2(Lab3D.mouseX, Lab3D.mouseY));
                            vct3MousePosNow = new Vector3(Lab3D.mouseX, Lab3D.mouseY, 0);
                            //手写笔转动及位置改变（鼠标左键开始到当前）
                            gmeImageBrokenLineWithWidth.transform.eulerAngles = new Vector3(0, 0, Math3D.XYToRad(vct3MousePosNow.x - vct3MousePosDown.x, vct3MousePosNow.y - vct3MousePosDown.y) * Mathf.Rad2Deg);
                            gmeImageBrokenLineWithWidth.transform.position = vct3MousePosNow;
                            gmePanelForDrawingBoard_Paint.SetActive(true);
                        }
                    }
                    break;
                // Any other tool value does nothing while the button is held.
                default:
                    break;
            }
        }
        // ====================== 菜单功能处理 结束 ======================
    }
}
