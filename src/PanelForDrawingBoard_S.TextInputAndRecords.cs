/*
 * Partial drawing-board panel logic that swaps the mouse cursor for a tool image, builds ellipse
 * outlines and finalizes typed text into a DrawObject. FinishTextInput reads and edits the last
 * entry of drawObjs. It sizes the input field to its text and stores a closed rectangle outline.
 * Positions are converted into gmeForTrans local space. It can also append a copy to
 * operateRecorders and clears isCreated. DrawObject holds one shape's geometry and style, and
 * OperateRecorder pairs an operation type with a copied DrawObject.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public partial class PanelForDrawingBoard_S : MonoBehaviour
{
    #region 绘图板进入状态
    /// <summary>
    /// Shows the image for the current strCreatType and hides the system cursor. Any other type
    /// leaves the images and cursor unchanged.
    /// </summary>
    public void OnPanelForDrawingBoard_Paint_Enter()
    {
        switch (strCreatType)
        {
            case "Pen":
                gmeImagePen.SetActive(true);
                Cursor.visible = false;
                break;
            case "Rubber":
                gmeImageRubber.SetActive(true);
                Cursor.visible = false;
                break;
            case "Text":
                gmeImageText.SetActive(true);
                Cursor.visible = false;
                break;
            default:
                break;
        }
    }
    #endregion

    #region 绘图板退出状态
    /// <summary>
    /// Hides each of the three tool images that is active and restores the system cursor, reversing
    /// whichever branch the enter method took.
    /// </summary>
    public void OnPanelForDrawingBoard_Paint_Exit()
    {
        if (gmeImagePen.activeSelf)
            gmeImagePen.SetActive(false);
        if (gmeImageRubber.activeSelf)
            gmeImageRubber.SetActive(false);
        if (gmeImageText.activeSelf)
            gmeImageText.SetActive(false);
        Cursor.visible = true;
    }
    #endregion

    #region 创建椭圆
    /// <summary>
    /// Adds iSegments+1 points to penDots, so the last point repeats the first and closes the
    /// outline. X uses sin and y uses cos, so angle 0 is the top point. For iSegments 4 the angles
    /// are 0, 90, 180, 270 and 360: top, right, bottom, left, top. penLengths is cleared but not
    /// refilled here.
    /// </summary>
    private void CreatEllipsePoints(DrawObject drawObj, int iSegments, Vector3 vctCenter, float fradiusX, float fradiusY)
    {
        drawObj.penDots.Clear();
        drawObj.penLengths.Clear();
        for (int i = 0; i < iSegments + 1; i++)
        {
            // This value is in degrees; Deg2Rad converts it where it is used.
            float rad = i * 360f / iSegments;
            float posY = Mathf.Cos(Mathf.Deg2Rad * rad) * fradiusY + vctCenter.y;
            float posX = Mathf.Sin(Mathf.Deg2Rad * rad) * fradiusX + vctCenter.x;
            drawObj.penDots.Add(new Vector3(posX, posY, 0));
        }
    }
    #endregion

    #region 鼠标橡皮按下
    /// <summary>
    /// Only sets the Lab3D.isMouseCtrlButton flag.
    /// </summary>
    public void OnImageRubberDown()
    {
        Lab3D.isMouseCtrlButton = true;
    }
    #endregion

    #region 完成文本输入
    /// <summary>
    /// Acts only when the last object is Text and its InputField is still interactable. Because the
    /// field is then made non-interactable, a repeated call does nothing. Empty text destroys the
    /// object and removes it from drawObjs without recording anything. isNew false finalizes the
    /// object without adding an OperateRecorder.
    /// </summary>
    public void FinishTextInput(bool isNew = true)
    {
        if (drawObjs.Count > 0 && drawObjs[drawObjs.Count - 1].strType == "Text")
        {
            GameObject tmpInputField = Lab3D.GetChildGameObjectByName(drawObjs[drawObjs.Count - 1].gmeParent, "InputField");
            if (tmpInputField.GetComponent<InputField>().interactable)
            {
                tmpInputField.GetComponent<InputField>().interactable = false;
                if (tmpInputField.GetComponent<InputField>().text == "")
                {
                    DestroyImmediate(drawObjs[drawObjs.Count - 1].gmeParent);
                    drawObjs.RemoveAt(drawObjs.Count - 1);
                }
                else
                {
                    // The typed text is copied into the child Text first so that preferredWidth
                    // and preferredHeight measure the actual content.
                    Text txtTmp = Lab3D.GetChildGameObjectByName(tmpInputField, "Text").GetComponent<Text>();
                    txtTmp.text = tmpInputField.GetComponent<InputField>().text;
                    float fTxtWidth = txtTmp.preferredWidth;
                    float fTxtHeight = txtTmp.preferredHeight;

                    tmpInputField.GetComponent<RectTransform>().sizeDelta = new Vector2(fTxtWidth, fTxtHeight);

                    // Preferred sizes are in the panel's local units, while positions are in world
                    // units. Multiplying by lossyScale converts them, for example a width of 200
                    // at scale 0.01 spans 2 world units.
                    Vector3 vctScale = gmePanelForDrawingBoard_Paint.transform.lossyScale;
                    Vector3 vctPos = tmpInputField.transform.position;

                    drawObjs[drawObjs.Count - 1].strText = tmpInputField.GetComponent<InputField>().text;
                    drawObjs[drawObjs.Count - 1].vct2Start = vctPos;

                    // The field position is treated as the top-left corner. The five points run
                    // top-left, top-right, bottom-right, bottom-left, then back to top-left to
                    // close the box.
                    drawObjs[drawObjs.Count - 1].penDots.Clear();
                    drawObjs[drawObjs.Count - 1].penDots.Add(vctPos);
                    drawObjs[drawObjs.Count - 1].penDots.Add(vctPos + new Vector3(fTxtWidth * vctScale.x, 0f, 0f));
                    drawObjs[drawObjs.Count - 1].penDots.Add(vctPos + new Vector3(fTxtWidth * vctScale.x, -fTxtHeight * vctScale.y, 0f));
                    drawObjs[drawObjs.Count - 1].penDots.Add(vctPos + new Vector3(0f, -fTxtHeight * vctScale.y, 0f));
                    drawObjs[drawObjs.Count - 1].penDots.Add(vctPos);

                    drawObjs[drawObjs.Count - 1].penLengths.Clear();
                    // One zero length per point keeps penLengths the same count as penDots. Copy
                    // only copies lengths at indices that exist in penDots.
                    for (int i = 0; i < 5; i++)
                    {
                        drawObjs[drawObjs.Count - 1].penLengths.Add(0f);
                    }

                    // The rectangle is first built in world space; y decreases downward from the
                    // top-left corner.
                    drawObjs[drawObjs.Count - 1].rect.xMin = vctPos.x;
                    drawObjs[drawObjs.Count - 1].rect.xMax = vctPos.x + fTxtWidth * vctScale.x;
                    drawObjs[drawObjs.Count - 1].rect.yMin = vctPos.y - fTxtHeight * vctScale.y;
                    drawObjs[drawObjs.Count - 1].rect.yMax = vctPos.y;

                    // Each world point is converted to gmeForTrans local space by moving
                    // gmeForTrans to it and reading back localPosition.
                    for (int i = 0; i < drawObjs[drawObjs.Count - 1].penDots.Count; i++)
                    {
                        gmeForTrans.transform.position = drawObjs[drawObjs.Count - 1].penDots[i];
                        drawObjs[drawObjs.Count - 1].penDots[i] = gmeForTrans.transform.localPosition;
                    }

                    gmeForTrans.transform.position = drawObjs[drawObjs.Count - 1].vct2Start;
                    drawObjs[drawObjs.Count - 1].vct2Start = gmeForTrans.transform.localPosition;
                    // vct2End is not set in this method, so its earlier value is treated as a
                    // world position and converted too.
                    gmeForTrans.transform.position = drawObjs[drawObjs.Count - 1].vct2End;
                    drawObjs[drawObjs.Count - 1].vct2End = gmeForTrans.transform.localPosition;

                    // The two rect corners are converted separately, because each one needs its
                    // own move of gmeForTrans.
                    gmeForTrans.transform.position = new Vector2(drawObjs[drawObjs.Count - 1].rect.xMin, drawObjs[drawObjs.Count - 1].rect.yMin);
                    drawObjs[drawObjs.Count - 1].rect.xMin = gmeForTrans.transform.localPosition.x;
                    drawObjs[drawObjs.Count - 1].rect.yMin = gmeForTrans.transform.localPosition.y;
                    gmeForTrans.transform.position = new Vector2(drawObjs[drawObjs.Count - 1].rect.xMax, drawObjs[drawObjs.Count - 1].rect.yMax);
                    drawObjs[drawObjs.Count - 1].rect.xMax = gmeForTrans.transform.localPosition.x;
                    drawObjs[drawObjs.Count - 1].rect.yMax = gmeForTrans.transform.localPosition.y;

                    if (isNew)
                    {
                        // The record stores a copy, so later edits to the live object's values do
                        // not change it. gmeParent is still the same GameObject in both.
                        OperateRecorder operateRecorder = new OperateRecorder();
                        operateRecorder.strType = "Text";
                        operateRecorder.drawObj.Copy(drawObjs[drawObjs.Count - 1]);
                        operateRecorders.Add(operateRecorder);
                    }
                    isCreated = false;
                }
            }
        }
    }
    #endregion



    /// <summary>
    /// 绘制对象
    /// </summary>
    [System.Serializable]
    public class DrawObject
    {
        /// <summary>
        /// 类型
        /// </summary>
        public string strType;
        /// <summary>
        /// 线段类型
        /// </summary>
        public string strLineType;
        /// <summary>
        /// 线段序号
        /// </summary>
        public int iNumber;
        /// <summary>
        /// 文本
        /// </summary>
        public string strText;
        /// <summary>
        /// 中间点
        /// </summary>
        public List<Vector2> penDots = new List<Vector2>();
        /// <summary>
        /// 线段数组
        /// </summary>
        public List<float> penLengths = new List<float>();
        /// <summary>
        /// 总长度
        /// </summary>
        public float fLengthAll;
        /// <summary>
        /// 开始点
        /// </summary>
        public Vector2 vct2Start;
        /// <summary>
        /// 结束点
        /// </summary>
        public Vector2 vct2End;
        /// <summary>
        /// 区域参数
        /// </summary>
        public Rect rect;
        /// <summary>
        /// 颜色
        /// </summary>
        public Color col;
        /// <summary>
        /// 宽度
        /// </summary>
        public float fWidth;

        /// <summary>
        /// 父物体
        /// </summary>
        public GameObject gmeParent;
        /// <summary>
        /// Overwrites the scalar fields and rebuilds penDots with new vectors. For each index
        /// present in both lists, the source's penLengths value is appended, so lengths past the
        /// point count are not copied. gmeParent is assigned by reference.
        /// </summary>
        public void Copy(DrawObject from)
        {
            strType = from.strType;
            strLineType = from.strLineType;
            iNumber = from.iNumber;
            strText = from.strText;
            penDots.Clear();
            for (int i = 0; i < from.penDots.Count; i++)
            {
                penDots.Add(new Vector2(from.penDots[i].x, from.penDots[i].y));
                if (i < from.penLengths.Count) penLengths.Add(from.penLengths[i]);
            }
            vct2Start = from.vct2Start;
            vct2End = from.vct2End;
            rect = from.rect;
            col = from.col;
            fWidth = from.fWidth;
            gmeParent = from.gmeParent;
        }

    }

    /// <summary>
    /// 操作记录器
    /// </summary>
    public class OperateRecorder
    {
        /// <summary>
        /// 操作种类
        /// </summary>
        public string strType;
        /// <summary>
        /// 是否清空
        /// </summary>
        public bool isClear;
        /// <summary>
        /// 绘制对象
        /// </summary>
        public DrawObject drawObj = new DrawObject();
    }
}
