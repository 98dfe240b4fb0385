/*
 * Handles the drawing board's edit and style buttons: choosing the rubber tool, undoing recorded
 * operations, clearing every stroke, and setting stroke width and colour. Undo and delete share
 * the operateRecorders stack and the drawObjs list. Delete pushes a "RevokeAll" record for each
 * stroke that has pen data, then destroys the stroke. Undo pops records from the top and rebuilds
 * strokes from the copies they hold. Size handlers set fWidthNow and recolour the size buttons
 * with colNow, and colour handlers set colNow and iColButtonIndex before calling
 * SetColorButtonColor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class PanelForDrawingBoard_S : MonoBehaviour
{
    //////////////////////////////////////////////
    public void OnButtonRubberClick()
    {
        strCreatType = "Rubber";

        // Turns on raycasting for the paint panel so it receives pointer input while the rubber is
        // active.
        gmePanelForDrawingBoard_Paint.GetComponent<Image>().raycastTarget = true;

        gmePanellSubButtons.SetActive(false);

        gmeImageArrow.SetActive(false);

        strMainButton = "UploadButton";

        SetMainButtonColor();

        // Unparenting and then reparenting puts the rubber image last among the paint panel's
        // children, so it draws above the strokes.
        gmeImageRubber.transform.SetParent(null);
        
        gmeImageRubber.transform.SetParent(gmePanelForDrawingBoard_Paint.transform);

        Lab3D.isHasPanelShowSelected = false;
    }

    //////////////////////////////////////////////
    public void OnButtonUndoClick()
    {
        bool isFinded = false;
        string strUndoType = "";
        DrawObject drawObjCreat = null;

        // Each pass pops one record. The loop repeats only when an "Erase" or "RevokeAll" record
        // and the record below it both have isClear set. One delete of 3 strokes pushes 3 such
        // records, so a single undo restores all 3.
        do
        {
            isFinded = false;

            if (operateRecorders.Count <= 0)
            {
                break;
            }

            strUndoType = operateRecorders[operateRecorders.Count - 1].strType;

            if (strUndoType == "Draw")
            {
                // Stops at the first match because removing from drawObjs inside the foreach would
                // throw on the next iteration.
                foreach (DrawObject drawObj in drawObjs)
                {
                    // Strokes are matched by iNumber, not by reference, because records hold their
                    // own copies.
                    if (drawObj.iNumber == operateRecorders[operateRecorders.Count - 1].drawObj.iNumber)
                    {
                        DestroyImmediate(drawObj.gmeParent);
                        drawObjs.Remove(drawObj);
                        break;
                    }
                }
            }
            else if (strUndoType == "Erase" || strUndoType == "RevokeAll")
            {
                // A fresh DrawObject is filled from the record's copy, so the record can be
                // dropped without affecting the restored stroke. An erased stroke's cut form is
                // taken off the list first, so the stroke is listed once.
                drawObjCreat = new DrawObject();
                drawObjCreat.Copy(operateRecorders[operateRecorders.Count - 1].drawObj);
                drawObjs.RemoveAll(drawObj => drawObj.iNumber == drawObjCreat.iNumber);
                drawObjs.Add(drawObjCreat);

                ReFresh(drawObjCreat);

                // A second record must exist before the pair can be compared. Otherwise the loop
                // ends after this pass.
                if (operateRecorders.Count - 2 >= 0)
                {
                    if (operateRecorders[operateRecorders.Count - 1].isClear && operateRecorders[operateRecorders.Count - 2].isClear)
                    {
                        isFinded = true;
                    }
                }
            }

            // The top record is always popped, whatever its type. Records that are neither "Draw",
            // "Erase" nor "RevokeAll" are removed without changing the board.
            operateRecorders.RemoveAt(operateRecorders.Count - 1);
        }
        while (isFinded);

        gmePanellSubButtons.SetActive(false);

        gmeImageArrow.SetActive(false);

        Lab3D.isHasPanelShowSelected = false;
    }

    //////////////////////////////////////////////
    public void OnButtonDeleteClick()
    {
        // Records are pushed in drawObjs order, so undo restores strokes in reverse order.
        if (drawObjs.Count > 0)
        {
            foreach (DrawObject drawObj in drawObjs)
            {
                // A stroke with no pen lengths is destroyed without a record, so undo cannot bring
                // it back.
                if (drawObj.penLengths.Count > 0)
                {
                    OperateRecorder operateRecorder = new OperateRecorder();
                    operateRecorder.strType = "RevokeAll";
                    operateRecorder.isClear = true;
                    operateRecorder.drawObj.Copy(drawObj);
                    operateRecorders.Add(operateRecorder);
                }

                DestroyImmediate(drawObj.gmeParent);
            }

            // The list is cleared once after the loop, since removing items during the foreach
            // would throw.
            drawObjs.Clear();
        }

        gmePanellSubButtons.SetActive(false);

        gmeImageArrow.SetActive(false);

        Lab3D.isHasPanelShowSelected = false;
    }

    //////////////////////////////////////////////
    public void SetPanelSubButtonsAllActiveTrue()
    {
        foreach (Transform transCD in gmePanellSubButtons.transform)
        {
            transCD.gameObject.SetActive(true);
        }
    }

    //////////////////////////////////////////////
    public void OnButtonSize1Click()
    {
        // Presets are 1, 2.5 and 4.5 times fWidthXiShu, so the scale factor applies to every
        // width.
        fWidthNow = 1.0f * fWidthXiShu;
        SetSizeButtonColor();
    }
    public void OnButtonSize2Click()
    {
        fWidthNow = 2.5f * fWidthXiShu;
        SetSizeButtonColor();
    }
    public void OnButtonSize3Click()
    {
        fWidthNow = 4.5f * fWidthXiShu;
        SetSizeButtonColor();
    }

    void SetSizeButtonColor()
    {
        //尺寸按钮1
        ColorBlock cbSub1 = Lab3D.GetChildGameObjectByName(gameObject, "DrawSetSize1Button").GetComponent<Button>().colors;
        //尺寸按钮2
        ColorBlock cbSub2 = Lab3D.GetChildGameObjectByName(gameObject, "DrawSetSize2Button").GetComponent<Button>().colors;
        //尺寸按钮3
        ColorBlock cbSub3 = Lab3D.GetChildGameObjectByName(gameObject, "DrawSetSize3Button").GetComponent<Button>().colors;

        // The thresholds 2 and 4 fall between the preset factors, so each preset lights its own
        // button. For example, 2.5 is above 2 and not above 4, so button 2 gets colNow. Any other
        // width falls into the nearest band.
        if (fWidthNow <= 2.0f * fWidthXiShu)
        {
            cbSub1.normalColor = colNow;

            // Unselected size buttons are shown mid-grey.
            cbSub2.normalColor = new Color(0.5f, 0.5f, 0.5f);

            cbSub3.normalColor = new Color(0.5f, 0.5f, 0.5f);
        }
        else if (fWidthNow <= 4.0f * fWidthXiShu)
        {
            cbSub1.normalColor = new Color(0.5f, 0.5f, 0.5f);

            cbSub2.normalColor = colNow;

            cbSub3.normalColor = new Color(0.5f, 0.5f, 0.5f);
        }
        else
        {
            cbSub1.normalColor = new Color(0.5f, 0.5f, 0.5f);

            cbSub2.normalColor = new Color(0.5f, 0.5f, 0.5f);

            cbSub3.normalColor = colNow;
        }

        // Every size button uses the current colour when highlighted, whichever size is selected.
        cbSub1.highlightedColor = colNow;
        cbSub2.highlightedColor = colNow;
        cbSub3.highlightedColor = colNow;

        Lab3D.GetChildGameObjectByName(gameObject, "DrawSetSize1Button").GetComponent<Button>().colors = cbSub1;
        Lab3D.GetChildGameObjectByName(gameObject, "DrawSetSize2Button").GetComponent<Button>().colors = cbSub2;
        Lab3D.GetChildGameObjectByName(gameObject, "DrawSetSize3Button").GetComponent<Button>().colors = cbSub3;
    }

    //////////////////////////////////////////////
    public void OnButtonColor1Click()
    {
        // Each colour handler reads its colour from the matching swatch image in the scene, so the
        // palette follows those images.
        iColButtonIndex = 1;

        colNow = Lab3D.GetChildGameObjectByName(gameObject, "SetColor1Image").GetComponent<Image>().color;

        SetColorButtonColor();
    }
    public void OnButtonColor2Click()
    {
        iColButtonIndex = 2;

        colNow = Lab3D.GetChildGameObjectByName(gameObject, "SetColor2Image").GetComponent<Image>().color;

        SetColorButtonColor();
    }
    public void OnButtonColor3Click()
    {
        iColButtonIndex = 3;

        colNow = Lab3D.GetChildGameObjectByName(gameObject, "SetColor3Image").GetComponent<Image>().color;

        SetColorButtonColor();
    }
    public void OnButtonColor4Click()
    {
        iColButtonIndex = 4;

        colNow = Lab3D.GetChildGameObjectByName(gameObject, "SetColor4Image").GetComponent<Image>().color;

        SetColorButtonColor();
    }
    public void OnButtonColor5Click()
    {
        iColButtonIndex = 5;

        colNow = Lab3D.GetChildGameObjectByName(gameObject, "SetColor5Image").GetComponent<Image>().color;

        SetColorButtonColor();
    }
    public void OnButtonColor6Click()
    {
        iColButtonIndex = 6;

        colNow = Lab3D.GetChildGameObjectByName(gameObject, "SetColor6Image").GetComponent<Image>().color;

        SetColorButtonColor();
    }
    public void OnButtonColor7Click()
    {
        iColButtonIndex = 7;

        colNow = Lab3D.GetChildGameObjectByName(gameObject, "SetColor7Image").GetComponent<Image>().color;

        SetColorButtonColor();
    }
    public void OnButtonColor8Click()
    {
        iColButtonIndex = 8;

        colNow = Lab3D.GetChildGameObjectByName(gameObject, "SetColor8Image").GetComponent<Image>().color;

        SetColorButtonColor();
    }
}
