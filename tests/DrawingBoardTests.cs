using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class DrawingBoardTests
{
    static string K(int id) { return vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(id); }

    static GameObject Child(GameObject parent, string name, params System.Type[] comps)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent.transform);
        foreach (var c in comps) g.AddComponent(c);
        return g;
    }

    static GameObject Template(GameObject parent, string name, System.Type comp)
    {
        var g = Child(parent, name, typeof(RectTransform), comp);
        g.SetActive(false);
        return g;
    }

    // The scene's drawing board: canvasMain holds the paint surface (with the converter object
    // gmeForTrans) and the tool panel, whose buttons and swatches the script finds by name.
    static PanelForDrawingBoard_S MakeBoard()
    {
        var canvas = Child(new GameObject("Root"), "canvasMain", typeof(RectTransform), typeof(Canvas));
        var paint = Child(canvas, "PanelForDrawingBoard_Paint", typeof(RectTransform), typeof(Image));
        var panel = Child(canvas, "PanelForDrawingBoard", typeof(RectTransform));
        foreach (int id in new[] { 14080, 14108, 14136, 14164, 14192, 14220, 14248, 14276, 13668, 13698, 13516, 13542, 13564, 13588, 13614, 13638, 13726, 13750 })
            Child(panel, K(id), typeof(Button));
        for (int i = 1; i <= 3; i++) Child(panel, "DrawSetSize" + i + "Button", typeof(Button));
        int[] swatches = { 13872, 13898, 13924, 13950, 13976, 14002, 14028, 14054 };
        for (int i = 0; i < 8; i++)
        {
            var col = new Color(i / 8f, 1f - i / 8f, 0.5f, 1f);
            Child(panel, K(swatches[i]), typeof(Image)).GetComponent<Image>().color = col;
            Child(panel, "SetColor" + (i + 1) + "Image", typeof(Image)).GetComponent<Image>().color = col;
        }
        var sub = Child(panel, "PanelSubButtons", typeof(RectTransform));
        Child(sub, "Line"); Child(sub, "Arrow");
        var b = panel.AddComponent<PanelForDrawingBoard_S>();
        b.gmePanelForDrawingBoard_Paint = paint;
        b.gmeForTrans = Child(paint, "ForTrans");
        b.gmePanellSubButtons = sub;
        b.gmeImageArrow = Child(panel, "ImageArrow", typeof(RectTransform));
        b.gmeBottom = Child(panel, "Bottom");
        b.gmeImageBaseFull = Template(panel, "ImageBaseFull", typeof(Image));
        b.gmeImageBaseHalf = Template(panel, "ImageBaseHalf", typeof(Image));
        b.gmeImageBaseDot = Template(panel, "ImageBaseDot", typeof(Image));
        b.gmeImagePen = Template(panel, "ImagePen", typeof(Image));
        b.gmeImageRubber = Template(paint, "ImageRubber", typeof(Image));
        b.gmeImageText = Template(panel, "ImageText", typeof(Image));
        b.gmeInputField = Template(panel, "InputFieldTemplate", typeof(InputField));
        Child(b.gmeInputField, "Text", typeof(RectTransform), typeof(Text));
        return b;
    }

    // A press on the paint surface, one frame per 10-unit move along y = 100, then the release.
    static void Stroke(PanelForDrawingBoard_S b, float x0, float x1)
    {
        Lab3D.mouseState = 0;
        Lab3D.mouseX = x0; Lab3D.mouseY = 100;
        b.OnPanelForDrawingBoardMouseDown();
        FrameLoop.Step();
        for (float x = x0 + 10; x <= x1; x += 10) { Lab3D.mouseX = x; FrameLoop.Step(); }
        b.OnPanelForDrawingBoardMouseUp();
    }

    static InputField TextBox(PanelForDrawingBoard_S b, string text)
    {
        b.OnButtonTextClick();
        Lab3D.mouseX = 50; Lab3D.mouseY = 50;
        b.OnPanelForDrawingBoardMouseDown();
        var field = b.drawObjs[b.drawObjs.Count - 1].gmeParent.transform.Find("InputField").GetComponent<InputField>();
        field.text = text;
        b.OnPanelForDrawingBoardMouseUp();
        FrameLoop.Run(5);
        return field;
    }

    [Fact]
    public void EachToolAddsADrawnObjectThenEraserUndoAndDeleteAllTakeThemAway()
    {
        FrameLoop.Reset();
        Lab3D.Init();
        var b = MakeBoard();
        FrameLoop.Step();
        Assert.False(b.gameObject.activeSelf);
        b.OnClick_CanvasMain();
        Assert.True(b.gameObject.activeSelf && b.gmePanelForDrawingBoard_Paint.activeSelf);

        // Solid, middle size, third colour: the first stroke of the pen.
        b.OnButtonShiXianClick(); b.OnButtonSize2Click(); b.OnButtonColor3Click(); b.OnButtonPenClick();
        Stroke(b, 100, 140);
        var pen = b.drawObjs[0];
        Color third = new Color(2 / 8f, 6 / 8f, 0.5f, 1f);
        Assert.Equal("Curve", pen.strType);
        Assert.Equal(K(13454), pen.strLineType);
        Assert.Equal(2.5f, pen.fWidth);
        Assert.Equal(third, pen.col);
        Assert.Equal(6, pen.penDots.Count);
        Assert.Same(b.gmePanelForDrawingBoard_Paint.transform, pen.gmeParent.transform.parent);
        var seg = pen.gmeParent.transform.GetChild(0);
        Assert.Equal(third, seg.GetComponent<Image>().color);
        Assert.Equal(2.5f, seg.localScale.y);

        // The eraser held on the stroke takes a piece out of it.
        b.OnButtonRubberClick();
        Lab3D.mouseState = 1; Lab3D.mouseX = 115; Lab3D.mouseY = 100;
        FrameLoop.Step();
        Lab3D.mouseState = 0;
        Assert.Equal(4, pen.penDots.Count);

        // Dashed, large, second colour apply to the next object only.
        b.OnButtonXuXianClick(); b.OnButtonSize3Click(); b.OnButtonColor2Click(); b.OnButtonLineClick();
        Stroke(b, 200, 230);
        var line = b.drawObjs[1];
        Assert.Equal(K(13466), line.strLineType);
        Assert.Equal(4.5f, line.fWidth);
        Assert.Equal(new Color(1 / 8f, 7 / 8f, 0.5f, 1f), line.col);
        Assert.Equal(2.5f, pen.fWidth);

        b.OnButtonArrowClick(); Stroke(b, 300, 300);
        b.OnButtonRectClick(); Stroke(b, 400, 400);
        b.OnButtonEllipseClick(); Stroke(b, 500, 500);
        TextBox(b, "NaCl");
        Assert.Equal(new[] { "Curve", "Curve", "LeftArrow", "RectFill", "Ellipse", "Text" }, b.drawObjs.ConvertAll(d => d.strType).ToArray());
        var text = b.drawObjs[5];
        Assert.Equal("NaCl", text.strText);
        Assert.Equal(5, text.penDots.Count);

        // Undo: the text's own record goes first, then its stroke record takes it off the board.
        b.OnButtonUndoClick(); b.OnButtonUndoClick();
        Assert.Equal(5, b.drawObjs.Count);
        Assert.True(text.gmeParent == null);

        b.OnButtonDeleteClick();
        Assert.Empty(b.drawObjs);
        Assert.True(pen.gmeParent == null);
        // One undo brings the whole cleared board back.
        b.OnButtonUndoClick();
        Assert.Equal(5, b.drawObjs.Count);

        b.OnClick_CanvasMain();
        Assert.False(b.gameObject.activeSelf || b.gmePanelForDrawingBoard_Paint.activeSelf);
    }

    [Fact]
    public void ATextBoxLeftEmptyIsTakenOffTheBoard()
    {
        FrameLoop.Reset();
        Lab3D.Init();
        var b = MakeBoard();
        FrameLoop.Step();
        b.OnClick_CanvasMain();
        var field = TextBox(b, "");
        Assert.Empty(b.drawObjs);
        Assert.True(field == null);
    }

    static void Click(GameObject root, string path)
    {
        root.transform.Find(path).GetComponent<Button>().OnPointerClick(new PointerEventData(null));
    }

    static InputField Field(GameObject canvas, string name, InputField.ContentType type)
    {
        var g = Child(canvas, name, typeof(RectTransform));
        var f = g.AddComponent<InputField>();
        f.contentType = type;
        f.placeholder = Child(g, "Placeholder", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        g.AddComponent<InputFieldMagnger>();
        return f;
    }

    static void ResetKeyboard()
    {
        FrameLoop.Reset();
        Lab3D.Init();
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

        name.GetComponent<InputFieldMagnger>().OnPointerClick(null);
        var kb = ShowLine.VRKeyBoard;
        Assert.Same(name, ShowLine.InstanceInputField);
        Assert.True(kb.transform.Find("KeyBoards/Total").gameObject.activeSelf);
        Assert.False(kb.transform.Find("KeyBoards/Number").gameObject.activeSelf);
        Click(kb, "KeyBoards/Total/Upper/A");
        Click(kb, "KeyBoards/Total/Number/1");
        Click(kb, "KeyBoards/Total/Menu/Left/Space");
        Assert.Equal("A1 ", name.text);
        Click(kb, "KeyBoards/Total/Menu/Left/BackSpace");
        Assert.Equal("A1", name.text);
        Click(kb, "KeyBoards/Total/Menu/Left/CleanAll");
        Click(kb, "KeyBoards/Total/Number/2");
        Assert.Equal("2", name.text);
        FrameLoop.Step();
        Click(kb, "KeyBoards/Total/Menu/QueRenBtn");
        Assert.False(kb.activeSelf);

        // A number field brings the same keyboard back with the number pad.
        mass.GetComponent<InputFieldMagnger>().OnPointerClick(null);
        Assert.Same(kb, ShowLine.VRKeyBoard);
        Assert.True(kb.activeSelf && kb.transform.Find("KeyBoards/Number").gameObject.activeSelf);
        Assert.False(kb.transform.Find("KeyBoards/Total").gameObject.activeSelf);
        Click(kb, "KeyBoards/Number/Digits/5");
        Click(kb, "KeyBoards/Number/Digits/.");
        Click(kb, "KeyBoards/Number/Digits/5");
        Click(kb, "KeyBoards/Number/Menu/界面框/shu_box/btn_backspace");
        Assert.Equal("5.", mass.text);
        Click(kb, "KeyBoards/Number/Menu/界面框/shu_box/btn_clean");
        Assert.Equal("", mass.text);
        Click(kb, "KeyBoards/Number/Menu/界面框/shu_box/btn_QueRen");
        Assert.False(kb.activeSelf);
        Assert.Equal("2", name.text);
    }

    [Fact]
    public void BackspaceOnAnEmptyFieldLeavesItEmpty()
    {
        ResetKeyboard();
        var canvas = new GameObject("Canvas");
        var field = Child(canvas, "Input", typeof(RectTransform), typeof(InputField)).GetComponent<InputField>();
        ShowLine.InstanceInputField = field;
        var kb = (GameObject)Object.Instantiate(Resources.Load("VRKeyBoard"));
        Click(kb, "KeyBoards/Total/Menu/Left/BackSpace");
        Click(kb, "KeyBoards/Number/Menu/界面框/shu_box/btn_backspace");
        Assert.Equal("", field.text);

        var vr = Child(Child(canvas, "VRKeys"), "Keys").AddComponent<VRKeyBoard_S>();
        vr.input = field;
        vr.TEXT = Child(canvas, "Shown", typeof(Text)).GetComponent<Text>();
        vr.Backspace();
        Assert.Equal("", field.text);
        vr.ClickKey("H");
        Assert.Equal("H", vr.TEXT.text);
        vr.Backspace();
        Assert.Equal("", field.text + vr.TEXT.text);
        FrameLoop.Step();
        Assert.True(vr.transform.parent.gameObject.activeSelf);
    }
}
