/*
 * A Unity drawing-board panel that publishes itself as a static instance in Awake. In Start it
 * records the parent canvas's size, x lossy scale and aspect ratio, sets up the colour, size and
 * line-type buttons, hides the sub-buttons and arrow, and then deactivates itself. It holds the
 * current tool state: creation type, colour, width, line type, dash spacing and mouse positions.
 * It also keeps lists of drawn objects and operation records, and has a helper that places points
 * around an ellipse.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public partial class PanelForDrawingBoard_S : MonoBehaviour
{
    /// <summary>
    /// Backing field for Instance; it stays null until Awake runs, and if several copies exist the
    /// last one to wake wins.
    /// </summary>
    private static PanelForDrawingBoard_S lr;
    public static PanelForDrawingBoard_S Instance { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        get { return lr; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        private set { lr = value; } }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void Awake()
    {
        Instance = this;
    }

    public GameObject gmePanelForDrawingBoard_Paint;
    public GameObject gmeImageBaseFull;
    public GameObject gmeImageBaseHalf;
    public GameObject gmeImageBaseDot;
    public GameObject gmeImageBaseArrow;
    public GameObject gmeImagePen;
    public GameObject gmeImageRubber;
    public GameObject gmeImageText;
    public GameObject gmeForTrans;
    public GameObject gmeInputField;
    public GameObject gmePanellSubButtons;
    public GameObject gmeImageArrow;
    public GameObject gmeBottom;
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void Start()
    {
        // These old-canvas values come from the parent's RectTransform at start-up. They are
        // captured once here and are not refreshed in this file.
        fCanvasWidthOld = base.transform.parent.gameObject.GetComponent<RectTransform>().rect.width;
        fCanvasHeightOld = base.transform.parent.gameObject.GetComponent<RectTransform>().rect.height;
        fLossyScaleOld = this.gameObject.transform.parent.lossyScale.x;
        // Width over height, for example 1920/1080 gives about 1.78. A zero-height parent yields
        // infinity or NaN rather than an exception, because this is float division.
        fBiLiXYOld = fCanvasWidthOld / fCanvasHeightOld;
        // With raycastTarget off, the paint surface does not swallow pointer events meant for UI
        // behind or above it.
        gmePanelForDrawingBoard_Paint.GetComponent<Image>().raycastTarget = false;
        SetColorButtonColor();
        SetSizeButtonColor();
        SetLineTypeButtonColor();
        gmePanellSubButtons.SetActive(false);
        gmeImageArrow.SetActive(false);
        // Deactivation comes last so that the button setup above runs on a live object. Start runs
        // only once, so reopening the panel does not re-capture the canvas values.
        this.gameObject.SetActive(false);
    }

    private int iNumber = 3;
    //oldCanvas
    private float fCanvasWidthOld;
    private float fCanvasHeightOld;
    private float fLossyScaleOld;
    private float fBiLiXYOld;
    /// <summary>
    /// Per-image record holding the shape type, start position, the image object, its rect and a
    /// flag for whether it has been resized yet.
    /// </summary>
    class ImageInfo
    {
        public string strType;
        public Vector3 vec3BegPos;
        public GameObject gmeImage;
        public Rect rectImage;
        public bool isFirstResize;

        public ImageInfo(string _strType, Vector3 _vec3BegPos, GameObject _gmeImage, Rect _rectImage, bool _isFirstResize)
        {
            strType = _strType;
            vec3BegPos = _vec3BegPos;
            gmeImage = _gmeImage;
            rectImage = _rectImage;
            isFirstResize = _isFirstResize;
        }
    }
    bool isFirstUpdate;
    //DrawObject (earlier form; the drawing code uses DrawObject in PanelForDrawingBoard_S.TextInputAndRecords.cs)
    [System.Serializable]
    public class DrawObjectMag
    {
        /// <summary>
        /// Defaults give no object and both magnifications at 1, meaning unscaled; id is left null
        /// by this constructor.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DrawObjectMag(GameObject _gmeDrawObject = null, float _fDrawCanvasSizeMag = 1, float _fDrawObjectSizeMag = 1)
        {
            gmeDrawObject = _gmeDrawObject;
            fDrawCanvasSizeMag = _fDrawCanvasSizeMag;
            fDrawObjectSizeMag = _fDrawObjectSizeMag;
        }
        public GameObject gmeDrawObject;
        public float fDrawCanvasSizeMag;
        public float fDrawObjectSizeMag;
        public string id;
    }
    public List<DrawObject> drawObjs = new List<DrawObject>();

    //【撤销、恢复】(earlier form; the undo code uses OperateRecorder in PanelForDrawingBoard_S.TextInputAndRecords.cs)
    class ImageOperateRecorder
    {
        public ImageInfo imageInfo;
        public DrawObjectMag drawObject;

        /// <summary>
        /// Each recorder wraps exactly one payload; the other field is set to null, so readers can
        /// tell the kind by which field is non-null.
        /// </summary>
        public ImageOperateRecorder(ImageInfo _imageInfo)
        {
            imageInfo = _imageInfo;
            drawObject = null;
        }
        public ImageOperateRecorder(DrawObjectMag _drawObject)
        {
            imageInfo = null;
            drawObject = _drawObject;
        }
    }
    /// <summary>
    /// Undo and redo history of OperateRecorder entries.
    /// </summary>
    private List<OperateRecorder> operateRecorders = new List<OperateRecorder>();

    /// <summary>
    /// Holds one of the strCreatType constants below and selects which shape a drag produces.
    /// </summary>
    private string strCreatType;
    private bool isCreated;
    private Color colNow;
    private int iColButtonIndex;
    private string strMainButton;
    private float fWidthNow;
    private float fWidthXiShu = 1f;
    private string strLineType;
    private float fBroken;
    private float fBrokenWithWidth = 10f;
    private bool isPanelForDrawingBoardMouseDown;
    //绘制类型（strCreatType 的取值）
    private const string strCreatTypePen = "Curve", strCreatTypeEraser = "Rubber", strCreatTypeClear = "Clear", strCreatTypeImageText = "Text";
    private const string strCreatTypeRectangle = "RectFill", strCreatTypeEllipse = "Ellipse", strCreatTypeStraightLine = "StraightLine";
    private const string strCreatTypeBrokenLine = "BrokenLine", strCreatTypeBrokenLineWithWidth = "BrokenLineWithWidth";
    private const string strEraserType = "Erase";
    //绘制对象的命名
    private const string StrLabelObject = "LabelObject", StrImagePen = "ImagePen", StrpSkPen = "pSkPen", StrpEnPen = "pEnPen", StrpPenSeg = "pPenSeg";
    private const string StrImageLine = "ImageLine", StrpSkLine = "pSkLine", StrpEnLine = "pEnLine";
    public GameObject gmeImageBrokenLine;
    public GameObject gmeImageBrokenLineWithWidth;
    public GameObject gmeImageRectangle;
    public GameObject gmeImageStraightLine;
    private GameObject gmeBrokenLineWithWidthFather;
    private Vector3 vct3MousePosNow;
    private Vector3 vct3MousePosDown;
    /// <summary>
    /// Number of segments used to approximate an ellipse, so a step of 1/40 gives 40 points per
    /// lap.
    /// </summary>
    private int fEllipsePotsNum = 40;
    //椭圆上第 fIndex 段的点（fStep 为每段占周长的比例，0 在顶部）
    private Vector2 getPos(float fRadiusX, float fRadiusY, float fIndex, float fStep)
    {
        // The angle is the fraction of a full turn times 2π. With fStep = 1/40 and fIndex = 10,
        // rad = π/2, giving (fRadiusX, 0). Index 0 gives (0, fRadiusY) at the top, and rising
        // indices move toward +x, which is clockwise with y pointing up.
        float rad = fIndex * fStep * 2 * Mathf.PI;
        return new Vector2(Mathf.Sin(rad) * fRadiusX, Mathf.Cos(rad) * fRadiusY);
    }

    public int iNowPrebNumber
    {

        get; private set;
    }
}
