/*
 * Drives a drawing-board script and an on-screen keyboard through scenes built by hand. MakeBoard
 * clears the frame loop and lab, runs a camera controller for 90 frames, then builds the canvas
 * with named buttons, colour swatches and hidden templates, adds the board and steps once. Drag
 * plays a press, move and release over several frames and calls the board's mouse handlers between
 * them. Drawn checks where each record's object sits. The first test shares one board's drawObjs
 * list across tools, text, eraser, undo and delete-all in a fixed order. The keyboard tests reset
 * static ShowLine and InputFieldMagnger state through ResetKeyboard before clicking keys by their
 * hierarchy path.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class DrawingBoardTests
{
    /// <summary>
    /// Passes the id to that lookup and returns its string. The tests use it both for the names the
    /// script searches for and for expected values, so both sides get the same text.
    /// </summary>
    static string K(int id) { return vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(id); }

    /// <summary>
    /// Adds each listed component type in order. With no types the child is a bare object with only
    /// its Transform.
    /// </summary>
    static GameObject Child(GameObject parent, string name, params System.Type[] comps)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent.transform);
        foreach (var c in comps) g.AddComponent(c);
        return g;
    }

    /// <summary>
    /// The object is deactivated, so the template itself never shows on the board.
    /// </summary>
    static GameObject Template(GameObject parent, string name, System.Type comp)
    {
        var g = Child(parent, name, typeof(RectTransform), comp);
        g.SetActive(false);
        return g;
    }

    // The scene's drawing board: canvasMain holds the paint surface (with the converter object
    // gmeForTrans) and the tool panel, whose buttons and swatches the script finds by name; the lab
    // camera turns the pointer into Lab3D.mouseX/mouseY/mouseState.
    static PanelForDrawingBoard_S MakeBoard()
    {
        // Resetting the frame loop and the lab first keeps state left by an earlier test out of
        // this board.
        FrameLoop.Reset();
        Lab3D.Init();
        LabScene s = Lab3D.labScene;
        s.initCameraPosition1 = new Vector3(0f, 1f, -2f);
        s.initLookAtPosition1 = s.lookAtPositionNow1 = new Vector3(0f, 0.5f, 0f);
        s.minCameraPosition1 = new Vector3(-1f, 0.2f, -3f);
        s.maxCameraPosition1 = new Vector3(1f, 2f, 1f);
        // The pop menu is created inactive and handed to the camera controller before the 90
        // frames run, so the camera's first-update work is done before the board exists.
        var menu = new GameObject("PMB", typeof(RectTransform), typeof(_PanelPopMenu_S));
        menu.SetActive(false);
        var cam = new GameObject("CameraMain", typeof(Camera));
        cam.tag = "MainCamera";
        var main = cam.AddComponent<CameraMain_S>();
        main.isFirstUpdate = true;
        main.gmePanelPopMenu = menu;
        Input.mousePosition = new Vector3(10f, 10f, 0f);
        FrameLoop.Run(90);

        var canvas = Child(new GameObject("Root"), "canvasMain", typeof(RectTransform), typeof(Canvas));
        var paint = Child(canvas, "PanelForDrawingBoard_Paint", typeof(RectTransform), typeof(Image));
        var panel = Child(canvas, "PanelForDrawingBoard", typeof(RectTransform));
        // These eighteen ids give the tool buttons the names the script looks up. Their text comes
        // only from K.
        foreach (int id in new[] { 14080, 14108, 14136, 14164, 14192, 14220, 14248, 14276, 13668, 13698, 13516, 13542, 13564, 13588, 13614, 13638, 13726, 13750 })
            Child(panel, K(id), typeof(Button));
        for (int i = 1; i <= 3; i++) Child(panel, "DrawSetSize" + i + "Button", typeof(Button));
        int[] swatches = { 13872, 13898, 13924, 13950, 13976, 14002, 14028, 14054 };
        for (int i = 0; i < 8; i++)
        {
            // Swatch i gets (i/8, 1 - i/8, 0.5, 1). For example, the third swatch (i = 2) is
            // (0.25, 0.75, 0.5, 1), which the pen test expects after OnButtonColor3Click. Both
            // images of a pair share the colour.
            var col = new Color(i / 8f, 1f - i / 8f, 0.5f, 1f);
            Child(panel, K(swatches[i]), typeof(Image)).GetComponent<Image>().color = col;
            Child(panel, "SetColor" + (i + 1) + "Image", typeof(Image)).GetComponent<Image>().color = col;
        }
        var sub = Child(panel, "PanelSubButtons", typeof(RectTransform));
        Child(sub, "Line"); Child(sub, "Arrow");
        // The board is added only after its whole hierarchy exists. The step at the end gives it
        // its first frame with every field already assigned.
        var b = panel.AddComponent<PanelForDrawingBoard_S>();
        b.gmePanelForDrawingBoard_Paint = paint;
        // ForTrans and the rubber template are the paint surface's two fixed children. That is why
        // Drawn expects 3 + index children and an emptied board leaves 2.
        b.gmeForTrans = Child(paint, "ForTrans");
        b.gmePanellSubButtons = sub;
        b.gmeImageArrow = Child(panel, "ImageArrow", typeof(RectTransform));
        b.gmeBottom = Child(panel, "Bottom");
        b.gmeImageBaseFull = Template(panel, "ImageBaseFull", typeof(Image));
        b.gmeImageBaseHalf = Template(panel, "ImageBaseHalf", typeof(Image));
        b.gmeImageBaseDot = Template(panel, "ImageBaseDot", typeof(Image));
        b.gmeImageBaseArrow = Template(panel, "ImageBaseArrow", typeof(Image));
        b.gmeImagePen = Template(panel, "ImagePen", typeof(Image));
        b.gmeImageRubber = Template(paint, "ImageRubber", typeof(Image));
        b.gmeImageText = Template(panel, "ImageText", typeof(Image));
        b.gmeImageStraightLine = Template(panel, "ImageStraightLine", typeof(Image));
        b.gmeImageRectangle = Template(panel, "ImageRectangle", typeof(Image));
        b.gmeInputField = Template(panel, "InputFieldTemplate", typeof(InputField));
        // The template's child is named "Text" because the test later reads a placed box's text
        // through Find("Text").
        Child(b.gmeInputField, "Text", typeof(RectTransform), typeof(Text));
        FrameLoop.Step();
        return b;
    }

    // The pointer rests on the start, is pressed there (the paint surface raises its press), moves
    // in four frames to the end and is released there.
    static void Drag(PanelForDrawingBoard_S b, float x0, float y0, float x1, float y1)
    {
        // One frame passes with the pointer at the start before the button goes down, so the
        // pointer position the lab tracks is already the start at the press.
        Input.mousePosition = new Vector3(x0, y0, 0f);
        FrameLoop.Step();
        Input.SetMouseButton(0, true);
        b.OnPanelForDrawingBoardMouseDown();
        FrameLoop.Step();
        // Each move goes a quarter of the way. From (100,100) to (200,100) the pointer visits x =
        // 125, 150, 175 and 200, so the last move lands exactly on the end point.
        for (int i = 1; i <= 4; i++) { Input.mousePosition = new Vector3(x0 + (x1 - x0) * i / 4, y0 + (y1 - y0) * i / 4, 0f); FrameLoop.Step(); }
        Input.SetMouseButton(0, false);
        b.OnPanelForDrawingBoardMouseUp();
        FrameLoop.Step();
    }

    static Transform Drawn(PanelForDrawingBoard_S b, int index)
    {
        // Each drawing is one object on the paint surface, and nothing is drawn anywhere else.
        Assert.Equal(3 + index, b.gmePanelForDrawingBoard_Paint.transform.childCount);
        // Any root-level object whose name starts with LabelObject would be a drawing placed
        // outside the board's hierarchy.
        Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.parent == null && t.name.StartsWith("LabelObject"));
        Transform drawn = b.drawObjs[index].gmeParent.transform;
        Assert.Same(b.gmePanelForDrawingBoard_Paint.transform, drawn.parent);
        Assert.True(drawn.childCount > 0);
        return drawn;
    }

    [Fact]
    public void EachToolDrawsOneObjectFromPressToReleaseThenEraserUndoAndDeleteAllTakeThemAway()
    {
        var b = MakeBoard();
        // The board comes out of MakeBoard inactive. OnClick_CanvasMain shows it together with its
        // paint surface, and the same call at the end hides both.
        Assert.False(b.gameObject.activeSelf);
        b.OnClick_CanvasMain();
        Assert.True(b.gameObject.activeSelf && b.gmePanelForDrawingBoard_Paint.activeSelf);

        // Solid, middle size, third colour: the pen follows the pointer while it is held.
        b.OnButtonShiXianClick(); b.OnButtonSize2Click(); b.OnButtonColor3Click(); b.OnButtonPenClick();
        Drag(b, 100, 100, 200, 100);
        var pen = b.drawObjs[0];
        Assert.Equal("Curve", pen.strType);
        Assert.Equal(K(13454), pen.strLineType);
        // The asserts fix the widths: Size2 gives 2.5 and Size3 gives 4.5.
        Assert.Equal(2.5f, pen.fWidth);
        Assert.Equal(new Color(2 / 8f, 6 / 8f, 0.5f, 1f), pen.col);
        Assert.Equal(new Vector2(200, 100), pen.penDots[pen.penDots.Count - 1]);
        Transform penDrawn = Drawn(b, 0);
        int penPieces = penDrawn.childCount;
        // Five idle frames after the release must add no pieces, so the pen stops drawing once the
        // button is up.
        FrameLoop.Run(5);
        Assert.Equal(penPieces, penDrawn.childCount);

        // Dashed, large, second colour apply to the next object only; the line runs press to release.
        b.OnButtonXuXianClick(); b.OnButtonSize3Click(); b.OnButtonColor2Click(); b.OnButtonLineClick();
        Drag(b, 200, 100, 260, 140);
        var line = b.drawObjs[1];
        Assert.Equal("StraightLine", line.strType);
        Assert.Equal(K(13466), line.strLineType);
        Assert.Equal(4.5f, line.fWidth);
        Assert.Equal(2.5f, pen.fWidth);
        // Only the press and release points are kept; the three moves in between leave no dots in
        // a straight line.
        Assert.Equal(new[] { new Vector2(200, 100), new Vector2(260, 140) }, line.penDots.ToArray());
        Drawn(b, 1);

        b.OnButtonArrowClick(); Drag(b, 300, 100, 340, 100);
        Assert.Equal(new Vector2(340, 100), b.drawObjs[2].vct2End);
        Drawn(b, 2);
        b.OnButtonRectClick(); Drag(b, 400, 100, 440, 160);
        // The rectangle is drawn as four child pieces, and its rect's max is the release corner.
        Assert.Equal(4, Drawn(b, 3).childCount);
        Assert.Equal(new Vector2(440, 160), b.drawObjs[3].rect.max);
        b.OnButtonEllipseClick(); Drag(b, 500, 100, 540, 160);
        Drawn(b, 4);
        // The centre is the midpoint of press and release: ((500+540)/2, (100+160)/2) = (520,130).
        Assert.Equal(new Vector2(520, 130), b.drawObjs[4].rect.center);

        // A text box stays open to typing until the next control-button press closes it with its text.
        b.OnButtonTextClick();
        // A drag of zero length just places the text box at (50,50).
        Drag(b, 50, 50, 50, 50);
        var field = b.drawObjs[5].gmeParent.transform.Find("InputField").GetComponent<InputField>();
        FrameLoop.Run(10);
        Assert.True(field.interactable);
        field.text = "NaCl";
        Input.SetMouseButton(0, true); b.OnButtonDown(); FrameLoop.Step();
        // The pen click also chooses the tool for the stroke drawn next.
        Input.SetMouseButton(0, false); FrameLoop.Step(); b.OnButtonPenClick();
        Assert.False(field.interactable);
        Assert.Equal("NaCl", b.drawObjs[5].strText);
        Assert.Equal("NaCl", field.transform.Find("Text").GetComponent<Text>().text);
        Drag(b, 600, 300, 640, 300);
        Assert.Equal("NaCl", field.transform.Find("Text").GetComponent<Text>().text);
        // The order is creation order. The arrow tool records "LeftArrow", the rectangle tool
        // "RectFill", and the final "Curve" is the stroke drawn after the text.
        Assert.Equal(new[] { "Curve", "StraightLine", "LeftArrow", "RectFill", "Ellipse", "Text", "Curve" }, b.drawObjs.ConvertAll(d => d.strType).ToArray());

        // Undo takes the last stroke off the board.
        Transform last = b.drawObjs[6].gmeParent.transform;
        b.OnButtonUndoClick();
        Assert.Equal(6, b.drawObjs.Count);
        // Unity's equality operator makes a destroyed object compare equal to null, so this checks
        // the stroke's object was destroyed.
        Assert.True(last == null);

        // The eraser held on the first stroke at (150,100) takes the dots it covers out of it and
        // leaves the rest drawn on the board, its start piece moved onto the dot after the cut; the
        // eraser's press makes no record.
        var beforeErase = pen.penDots.ToArray();
        b.OnButtonRubberClick();
        Drag(b, 150, 100, 150, 100);
        Assert.Equal(new[] { new Vector2(100, 100), new Vector2(175, 100), new Vector2(200, 100) }, pen.penDots.ToArray());
        Assert.Same(b.gmePanelForDrawingBoard_Paint.transform, penDrawn.parent);
        Assert.Equal(penPieces, penDrawn.childCount);
        Assert.Equal(new Vector3(175, 100, 0), penDrawn.Find("pSkPen0").position);
        // The count stays at six because the erase edits the existing record instead of adding
        // one.
        Assert.Equal(6, b.drawObjs.Count);

        // Undo of the erase takes the cut drawing off and brings the stroke back as it was, once.
        b.OnButtonUndoClick();
        Assert.True(penDrawn == null);
        // The record is looked up by iNumber rather than through pen, so the check holds whichever
        // record object the undo puts back.
        Assert.Equal(beforeErase, b.drawObjs.Find(d => d.iNumber == pen.iNumber).penDots.ToArray());
        Assert.Equal(6, b.drawObjs.Count);

        // Delete all clears the board, and one undo brings back the records that keep their lengths (the ellipse's are cleared).
        b.OnButtonDeleteClick();
        Assert.Empty(b.drawObjs);
        // Only the two fixed children, ForTrans and the rubber template, remain.
        Assert.Equal(2, b.gmePanelForDrawingBoard_Paint.transform.childCount);
        b.OnButtonUndoClick();
        Assert.Equal(5, b.drawObjs.Count);

        // Undo then takes the strokes off again, newest first, until no record is left.
        var taken = new System.Collections.Generic.List<string>();
        // Ten undos are more than the five records. The ones past the last record must leave the
        // list empty without throwing.
        for (int n = 0; n < 10; n++)
        {
            var was = new System.Collections.Generic.List<PanelForDrawingBoard_S.DrawObject>(b.drawObjs);
            b.OnButtonUndoClick();
            // Comparing a snapshot taken before each undo with the list after it yields exactly
            // the records that undo removed.
            taken.AddRange(was.FindAll(d => !b.drawObjs.Contains(d)).ConvertAll(d => d.strType));
        }
        Assert.Equal(new[] { "Text", "RectFill", "LeftArrow", "StraightLine", "Curve" }, taken);
        Assert.Empty(b.drawObjs);

        b.OnClick_CanvasMain();
        Assert.False(b.gameObject.activeSelf || b.gmePanelForDrawingBoard_Paint.activeSelf);
    }

    [Fact]
    public void ATextBoxLeftEmptyIsTakenOffTheBoard()
    {
        var b = MakeBoard();
        b.OnClick_CanvasMain();
        b.OnButtonTextClick();
        Drag(b, 50, 50, 50, 50);
        var field = b.drawObjs[0].gmeParent.transform.Find("InputField").GetComponent<InputField>();
        // The box is closed without any text typed and without a mouse press.
        b.OnButtonDown();
        Assert.Empty(b.drawObjs);
        Assert.True(field == null);
    }

    static void Click(GameObject root, string path)
    {
        // The click handler is called directly with event data built with no event system, so no
        // raycast decides which button is hit.
        root.transform.Find(path).GetComponent<Button>().OnPointerClick(new PointerEventData(null));
    }

    static InputField Field(GameObject canvas, string name, InputField.ContentType type)
    {
        var g = Child(canvas, name, typeof(RectTransform));
        var f = g.AddComponent<InputField>();
        f.contentType = type;
        f.placeholder = Child(g, "Placeholder", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        // The manager is added after contentType is set, so it already sees the field's final
        // kind.
        g.AddComponent<InputFieldMagnger>();
        return f;
    }

    static void ResetKeyboard()
    {
        FrameLoop.Reset();
        Lab3D.Init();
        // The keyboard instance, the current field and the controller position are static, so each
        // test clears them before building its fields.
        ShowLine.VRKeyBoard = null;
        ShowLine.InstanceInputField = null;
        ShowLine.VRcontroller_pos = Vector3.zero;
        ShowLine.VR_Head = new GameObject("Head");
        InputFieldMagnger.isFollow = true;
        CameraMain_S.IsChange = true;
    }

    [Fact]
    public void ClickedFieldOpensItsKeyboardWhoseKeysTypeBackspaceClearAndConfirm()
    {
        ResetKeyboard();
        var canvas = new GameObject("CanvasWorld");
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<WorldCanvasRaycast>();
        var name = Field(canvas, "InputName", InputField.ContentType.Standard);
        var mass = Field(canvas, "InputMass", InputField.ContentType.DecimalNumber);
        FrameLoop.Step();

        // Null event data is enough for the manager's click.
        name.GetComponent<InputFieldMagnger>().OnPointerClick(null);
        var kb = ShowLine.VRKeyBoard;
        Assert.Same(name, ShowLine.InstanceInputField);
        Assert.True(kb.transform.Find("KeyBoards/Total").gameObject.activeSelf);
        // A standard field opens the full layout with the number pad hidden.
        Assert.False(kb.transform.Find("KeyBoards/Number").gameObject.activeSelf);
        Click(kb, "KeyBoards/Total/Upper/A");
        Click(kb, "KeyBoards/Total/Number/1");
        Click(kb, "KeyBoards/Total/Menu/Left/Space");
        // Each key appends in click order, so A, 1 and Space give "A1 ".
        Assert.Equal("A1 ", name.text);
        Click(kb, "KeyBoards/Total/Menu/Left/BackSpace");
        Assert.Equal("A1", name.text);
        Click(kb, "KeyBoards/Total/Menu/Left/CleanAll");
        Click(kb, "KeyBoards/Total/Number/2");
        Assert.Equal("2", name.text);
        // A frame passes before confirming.
        FrameLoop.Step();
        Click(kb, "KeyBoards/Total/Menu/QueRenBtn");
        Assert.False(kb.activeSelf);

        // A number field brings the same keyboard back with the number pad.
        mass.GetComponent<InputFieldMagnger>().OnPointerClick(null);
        // The keyboard object made for the first field is reused rather than created again.
        Assert.Same(kb, ShowLine.VRKeyBoard);
        Assert.True(kb.activeSelf && kb.transform.Find("KeyBoards/Number").gameObject.activeSelf);
        Assert.False(kb.transform.Find("KeyBoards/Total").gameObject.activeSelf);
        Click(kb, "KeyBoards/Number/Digits/5");
        Click(kb, "KeyBoards/Number/Digits/.");
        Click(kb, "KeyBoards/Number/Digits/5");
        Click(kb, "KeyBoards/Number/Menu/界面框/shu_box/btn_backspace");
        // Typing 5, ".", 5 and then backspacing removes only the last character and leaves "5.".
        Assert.Equal("5.", mass.text);
        Click(kb, "KeyBoards/Number/Menu/界面框/shu_box/btn_clean");
        Assert.Equal("", mass.text);
        Click(kb, "KeyBoards/Number/Menu/界面框/shu_box/btn_QueRen");
        Assert.False(kb.activeSelf);
        // The name field still holds "2", so keys write only to the field opened last.
        Assert.Equal("2", name.text);
    }

    [Fact]
    public void BackspaceOnAnEmptyFieldLeavesItEmpty()
    {
        ResetKeyboard();
        var canvas = new GameObject("Canvas");
        var field = Child(canvas, "Input", typeof(RectTransform), typeof(InputField)).GetComponent<InputField>();
        ShowLine.InstanceInputField = field;
        // The keyboard prefab is instantiated directly, with the current field set by hand instead
        // of through a click.
        var kb = (GameObject)Object.Instantiate(Resources.Load("VRKeyBoard"));
        Click(kb, "KeyBoards/Total/Menu/Left/BackSpace");
        Click(kb, "KeyBoards/Number/Menu/界面框/shu_box/btn_backspace");
        Assert.Equal("", field.text);

        // The keyboard script sits two levels down, and its parent's active state is checked after
        // the frame step.
        var vr = Child(Child(canvas, "VRKeys"), "Keys").AddComponent<VRKeyBoard_S>();
        vr.input = field;
        vr.TEXT = Child(canvas, "Shown", typeof(Text)).GetComponent<Text>();
        vr.Backspace();
        Assert.Equal("", field.text);
        vr.ClickKey("H");
        Assert.Equal("H", vr.TEXT.text);
        vr.Backspace();
        // Concatenating the two texts checks that both are empty at once.
        Assert.Equal("", field.text + vr.TEXT.text);
        FrameLoop.Step();
        Assert.True(vr.transform.parent.gameObject.activeSelf);
    }
}
