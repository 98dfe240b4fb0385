/*
 * Handles pointer presses and releases on the drawing board and the tool buttons that choose what
 * a press creates. A press with a drawing type set appends a DrawObject to drawObjs and gives it a
 * holder GameObject under the paint panel. For "Text", the press also places an input field inside
 * that holder. On release, when isCreated is set, the newest entry is recorded as a "Draw"
 * OperateRecorder, and a non-text entry has its points converted into gmeForTrans's local space.
 * The tool buttons set strCreatType and strMainButton, lay out the sub-button bar and its arrow,
 * and switch raycasting on the paint panel.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class PanelForDrawingBoard_S : MonoBehaviour
{
    public void OnPanelForDrawingBoardMouseDown()
    {
        isPanelForDrawingBoardMouseDown = true;
        // The press point is kept with z fixed at 0.
        vct3MousePosDown = new Vector3(Lab3D.mouseX, Lab3D.mouseY, 0);

        //创建新的drawObjs，或者创建新的tmpinputfield
        // An eraser press makes no record: the eraser only cuts the strokes it is held on.
        if (strCreatType != "" && strCreatType != "Rubber")
        {
            // Every creation type other than "Text" (for example "Curve", "RectFill", "Ellipse")
            // takes this stroke branch.
            if (strCreatType != "Text")
            {
                //创建新的drawobj
                GameObject gmeNewForTrans = new GameObject(StrLabelObject + iNumber);

                // isCreated stays cleared until the first drawing frame has built the stroke's
                // pieces. OnPanelForDrawingBoardMouseUp only records a stroke when this flag is true.
                isCreated = false;
                //向List（总列表）中新增drawObj
                var drawObj = new DrawObject();
                // iNumber is post-incremented, so this entry gets the value already used in the
                // GameObject name above, and the next item gets one more.
                drawObj.iNumber = iNumber++;
                drawObj.strType = strCreatType;
                drawObj.strLineType = strLineType;
                drawObj.col = colNow;
                drawObj.fWidth = fWidthNow;
                // The press point goes in twice, so penDots starts with two entries while
                // penLengths starts with a single zero.
                drawObj.penDots.Add(new Vector2(Lab3D.mouseX, Lab3D.mouseY));
                drawObj.penDots.Add(new Vector2(Lab3D.mouseX, Lab3D.mouseY));
                drawObj.penLengths.Add(0f);
                drawObjs.Add(drawObj);

                // The holder sits at the paint panel's local origin with unit scale.
                gmeNewForTrans.transform.SetParent(gmePanelForDrawingBoard_Paint.transform);
                gmeNewForTrans.transform.localPosition = Vector3.zero;

                drawObjs[drawObjs.Count - 1].gmeParent = gmeNewForTrans;
                gmeNewForTrans.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            else
            {
                //创建新的tmpinputfield
                var tmpInputField = Instantiate(gmeInputField, Vector3.zero, Quaternion.identity);//tmpinputfield
                // The field is first placed at the mouse position in world space and is reparented
                // into its holder further down.
                tmpInputField.transform.position = new Vector3(Lab3D.mouseX, Lab3D.mouseY, 0);
                tmpInputField.SetActive(true);
                tmpInputField.transform.localScale = new Vector3(1f, 1f, 1f);
                Lab3D.GetChildGameObjectByName(tmpInputField, "Text").GetComponent<Text>().color = colNow;

                // Font size comes from matching fWidthNow to 1, 2.5 or 4.5 times fWidthXiShu
                // within 0.1. For example, with fWidthXiShu = 2 and fWidthNow = 5, the second test
                // passes and the size becomes 20. Any other width keeps the prefab's size.
                if (Mathf.Abs(fWidthNow - 1f * fWidthXiShu) < 0.1f)
                {
                    Lab3D.GetChildGameObjectByName(tmpInputField, "Text").GetComponent<Text>().fontSize = 13;
                }
                else if (Mathf.Abs(fWidthNow - 2.5f * fWidthXiShu) < 0.1f)
                {
                    Lab3D.GetChildGameObjectByName(tmpInputField, "Text").GetComponent<Text>().fontSize = 20;
                }
                else if (Mathf.Abs(fWidthNow - 4.5f * fWidthXiShu) < 0.1f)
                {
                    Lab3D.GetChildGameObjectByName(tmpInputField, "Text").GetComponent<Text>().fontSize = 32;
                }

                //向List（总列表）中新增drawObj
                var drawObj = new DrawObject();
                drawObj.iNumber = iNumber++;
                drawObj.strType = strCreatType;
                drawObj.strLineType = strLineType;
                drawObj.col = colNow;
                drawObj.fWidth = fWidthNow;
                // A text entry gets no pen points or lengths.
                drawObjs.Add(drawObj);

                // The holder's name uses drawObj.iNumber, which matches the value assigned before
                // the increment.
                drawObjs[drawObjs.Count - 1].gmeParent = new GameObject(StrLabelObject + drawObj.iNumber);
                drawObjs[drawObjs.Count - 1].gmeParent.transform.SetParent(gmePanelForDrawingBoard_Paint.transform);
                tmpInputField.transform.SetParent(drawObjs[drawObjs.Count - 1].gmeParent.transform);

                tmpInputField.GetComponent<InputField>().ActivateInputField();
                // The flag is set at once here, so a text box is recorded when this same press is
                // released.
                isCreated = true;

                // The text is cleared and the clone is renamed, replacing the name Instantiate
                // gives it.
                tmpInputField.GetComponent<InputField>().text = "";
                tmpInputField.name = "InputField";
            }
        }
    }

    /// <summary>
    /// Waits four frames by yielding four times, then runs the given action.
    /// </summary>
    private System.Collections.IEnumerator TestInputField(Action action)
    {
        yield return 0; // 等待直到下一帧  
        yield return 0;
        yield return 0;
        yield return 0;
        // 在这里调用函数  
        action();

    }

    public void OnPanelForDrawingBoardMouseUp()
    {
        isPanelForDrawingBoardMouseDown = false;

        if (isCreated)
        {
            OperateRecorder operateRecorder;
            operateRecorder = new OperateRecorder();
            operateRecorder.strType = "Draw";

            // The record is taken before the coordinate conversion below runs.
            operateRecorder.drawObj.Copy(drawObjs[drawObjs.Count - 1]);

            operateRecorders.Add(operateRecorder);

            // Each point is converted by moving gmeForTrans to it in world space and reading back
            // its localPosition. For example, if gmeForTrans's parent sits at world (100,50) with
            // unit scale, a point at (130,80) becomes (30,30).
            if (drawObjs[drawObjs.Count - 1].strType != "Text")
            {
                gmeForTrans.transform.position = drawObjs[drawObjs.Count - 1].vct2Start;
                drawObjs[drawObjs.Count - 1].vct2Start = gmeForTrans.transform.localPosition;
                for (int i = 0; i < drawObjs[drawObjs.Count - 1].penDots.Count; i++)
                {
                    gmeForTrans.transform.position = drawObjs[drawObjs.Count - 1].penDots[i];
                   drawObjs[drawObjs.Count - 1].penDots[i] = gmeForTrans.transform.localPosition;
                }
                gmeForTrans.transform.position = drawObjs[drawObjs.Count - 1].vct2End;
                drawObjs[drawObjs.Count - 1].vct2End = gmeForTrans.transform.localPosition;

                // The rect's min and max corners are converted as two separate points.
                gmeForTrans.transform.position = new Vector2(drawObjs[drawObjs.Count - 1].rect.xMin, drawObjs[drawObjs.Count - 1].rect.yMin);
                drawObjs[drawObjs.Count - 1].rect.xMin = gmeForTrans.transform.localPosition.x;
                drawObjs[drawObjs.Count - 1].rect.yMin = gmeForTrans.transform.localPosition.y;

                gmeForTrans.transform.position = new Vector2(drawObjs[drawObjs.Count - 1].rect.xMax, drawObjs[drawObjs.Count - 1].rect.yMax);
                drawObjs[drawObjs.Count - 1].rect.xMax = gmeForTrans.transform.localPosition.x;
                drawObjs[drawObjs.Count - 1].rect.yMax = gmeForTrans.transform.localPosition.y;
            }
        }

        // The flag is cleared on every release, so a release without a new item records nothing.
        isCreated = false;
    }

    public void OnButtonDown()
    {
        Lab3D.isMouseCtrlButton = true;
        // Flags the press as a control-button press and ends any text entry in progress, passing
        // true.
        FinishTextInput(true);
    }

    //主按键
    public void OnButtonMouseClick()
    {
        // An empty type makes board presses create nothing. Turning raycastTarget off lets pointer
        // events pass through the paint panel.
        strCreatType = "";

        gmePanelForDrawingBoard_Paint.GetComponent<Image>().raycastTarget = false;

        gmePanellSubButtons.SetActive(false);
        gmeImageArrow.SetActive(false);

        strMainButton = "MouseClick";
        SetMainButtonColor();

        Lab3D.isHasPanelShowSelected = false;
    }
    //副 画笔
    public void OnButtonPenClick()
    {
        strCreatType = "Curve";

        gmePanellSubButtons.SetActive(true);
        gmeImageArrow.SetActive(true);

        strMainButton = "Pen";
        SetMainButtonColor();

        gmePanelForDrawingBoard_Paint.GetComponent<Image>().raycastTarget = true;

        Lab3D.isHasPanelShowSelected = false;

        // Every tool uses the same bar size and position, except Text, which uses a narrower bar.
        gmePanellSubButtons.GetComponent<RectTransform>().sizeDelta = new Vector2(264, 20);
        gmePanellSubButtons.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 32);
        // The arrow's x position marks the active tool in steps of 24: pen -96, line -72, arrow
        // -48, rect -24, ellipse 0, text 24.
        gmeImageArrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-96, 15.46f);

        // Shows all sub-buttons again, including the ones the text tool hides.
        SetPanelSubButtonsAllActiveTrue();
    }
    //副 线条（直线）
    public void OnButtonLineClick()
    {
        // The straight-line type string comes from the field strCreatTypeStraightLine rather than
        // a literal.
        strCreatType = strCreatTypeStraightLine;

        gmePanellSubButtons.SetActive(true);
        gmeImageArrow.SetActive(true);

        strMainButton = "Line";
        SetMainButtonColor();

        gmePanelForDrawingBoard_Paint.GetComponent<Image>().raycastTarget = true;

        Lab3D.isHasPanelShowSelected = false;

        gmePanellSubButtons.GetComponent<RectTransform>().sizeDelta = new Vector2(264, 20);
        gmePanellSubButtons.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 32);
        gmeImageArrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-72, 15.46f);

        SetPanelSubButtonsAllActiveTrue();
    }
    //副 箭头
    public void OnButtonArrowClick()
    {
        // The arrow tool starts with the "LeftArrow" type.
        strCreatType = "LeftArrow";

        gmePanellSubButtons.SetActive(true);
        gmeImageArrow.SetActive(true);

        strMainButton = "Arrow";
        SetMainButtonColor();

        gmePanelForDrawingBoard_Paint.GetComponent<Image>().raycastTarget = true;

        Lab3D.isHasPanelShowSelected = false;

        gmePanellSubButtons.GetComponent<RectTransform>().sizeDelta = new Vector2(264, 20);
        gmePanellSubButtons.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 32);
        gmeImageArrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-48, 15.46f);

        SetPanelSubButtonsAllActiveTrue();
    }
    //副 矩形
    public void OnButtonRectClick()
    {
        // The rectangle tool starts with the "RectFill" type.
        strCreatType = "RectFill";

        gmePanellSubButtons.SetActive(true);
        gmeImageArrow.SetActive(true);

        strMainButton = "Rect";
        SetMainButtonColor();

        gmePanelForDrawingBoard_Paint.GetComponent<Image>().raycastTarget = true;

        Lab3D.isHasPanelShowSelected = false;

        gmePanellSubButtons.GetComponent<RectTransform>().sizeDelta = new Vector2(264, 20);
        gmePanellSubButtons.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 32);
        gmeImageArrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-24, 15.46f);

        SetPanelSubButtonsAllActiveTrue();
    }
    //副 椭圆
    public void OnButtonEllipseClick()
    {
        strCreatType = "Ellipse";

        gmePanellSubButtons.SetActive(true);
        gmeImageArrow.SetActive(true);

        strMainButton = "Ellipse";
        SetMainButtonColor();

        gmePanelForDrawingBoard_Paint.GetComponent<Image>().raycastTarget = true;

        Lab3D.isHasPanelShowSelected = false;

        gmePanellSubButtons.GetComponent<RectTransform>().sizeDelta = new Vector2(264, 20);
        gmePanellSubButtons.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 32);
        gmeImageArrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 15.46f);

        SetPanelSubButtonsAllActiveTrue();
    }
    //副 文本框
    public void OnButtonTextClick()
    {
        strCreatType = "Text";

        gmePanellSubButtons.SetActive(true);
        gmeImageArrow.SetActive(true);

        strMainButton = "Text";
        SetMainButtonColor();

        gmePanelForDrawingBoard_Paint.GetComponent<Image>().raycastTarget = true;

        // Text is the only tool that sets this flag to true; every other tool button clears it.
        Lab3D.isHasPanelShowSelected = true;

        // The bar is 220 wide instead of 264 because the line and arrow buttons are hidden below.
        gmePanellSubButtons.GetComponent<RectTransform>().sizeDelta = new Vector2(220, 20);
        gmePanellSubButtons.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 32);
        gmeImageArrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(24, 15.46f);

        // This call must come before the two hides that follow, since it reactivates every
        // sub-button.
        SetPanelSubButtonsAllActiveTrue();

        Lab3D.GetChildGameObjectByName(gmePanellSubButtons, "Line").SetActive(false);//隐藏线条（直线）按钮
        Lab3D.GetChildGameObjectByName(gmePanellSubButtons, "Arrow").SetActive(false);//隐藏箭头
    }
}
