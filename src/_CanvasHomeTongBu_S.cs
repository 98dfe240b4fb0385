using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class _CanvasHomeTongBu_S : MonoBehaviour
{
    private GameObject tmpText;

    public string strCurrentNoteType;

    /// <summary>
    /// Panel holding the text-style lab list; Awake, Start and OnCanvasPointDown hide it, and
    /// OnQuanBuDown shows it only when _style is 1.
    /// </summary>
    public GameObject gmePanelItems;
    public GameObject gmeScrollbarVertical;
    public GameObject gmeScrollbarVertical_Pic;
    public Scrollbar gmeScrollbarHorizontal;
    public GameObject gmeContentItems;
    public GameObject gmeContentItems_Pic;
    public GameObject gmeViewPort;
    public GameObject gmeViewPort_Pic;
    public GameObject gmeTextNote;
    public GameObject gmeContentNote;
    public GameObject gmeBigLabName;

    public GameObject gmeArrowLeft;
    public GameObject gmeArrowRight;

    public GameObject gmeRawImageLab;
    public GameObject gmeButtonRun;
    public GameObject gmeButtonQuanBu;
    public GameObject gmeButtonHuaXueShiYan;
    public GameObject gmeButtonHuaXueJiChuGaiNian;
    public GameObject gmeButtonZhongYaoDeWuJiWu;
    public GameObject gmeButtonWuZhiJieGouYuXingZhi;
    public GameObject gmeButtonHuaXueFanYingYuanLi;
    public GameObject gmeButtonYouJiHuaXueJiChu;
    public GameObject gmeButtonHuaXueYuJiShu;
    public GameObject gmeButtonHuaXueYuShengHuo;

    public GameObject gmeButtonJianJie;
    public GameObject gmeButtonMuDi;
    public GameObject gmeButtonQiCai;
    public GameObject gmeButtonBuZhou;
    public GameObject gmeButtonJieLun;
    public GameObject gmeButtonYuanLi;
    public Scrollbar Scv;

    public GameObject gmePanelItemsTitleText;
    private float width = 0f;
    private float height = 0f;
    private float oldWidth = 0f;
    private float oldHeight = 0f;
    private int iRowCount;
    private bool isFreeze;

    private string strJianJie;
    private string strMuDi;
    private string strQiCai;
    private string strBuZhou;
    private string strJieLun;
    private string strYuanLi;

    public GameObject gmeTextTitle;
    public GameObject gmeTextSellaVia;
    public InputField seachInput_Text;
    public InputField seachInput_Pic;

    /// <summary>
    /// Lowercased search text that was last applied; Update re-filters only when the current input
    /// differs from it.
    /// </summary>
    private string searchContent = "";
    private string input = "";
    private string childText = "";

    /// <summary>
    /// Copied every frame in picture style from the picture scrollbar's value, so other code can
    /// read the grid's scroll position through this static.
    /// </summary>
    public static float Pic_sliderNum = 0;

    /// <summary>
    /// Layout mode shared by all instances: 1 is the text list and 0 is the picture grid; Update
    /// and OnQuanBuDown do nothing style-specific for any other value.
    /// </summary>
    public static int _style;

    private int HCount;
    private bool refresh = false;

    public GameObject[] PanelCenter;
    public GameObject[] Btn;
    private int LastBtn;
    private List<int> remNum = new List<int>();
    /// <summary>
    /// Number of picture items per grid row, used by Update to turn a visible item count into a row
    /// count.
    /// </summary>
    private int col = 21;

    public GameObject gmeTextCQ;
    public RectTransform closeButton;
    public GameObject gmeImageLogoZenvoBex;
    public GameObject gmeImageLogoSellaVia;
    public GameObject gmeBiaoDian;

    private List<GameObject> fuHaos_SYYL = new List<GameObject>();
    private List<GameObject> fuHaos_SYMD = new List<GameObject>();

    public Slider slidrValue;
    public Text textValue;
    private bool isClickRunButton;
    public GameObject gmePanelLeft;

    private string TheFirst;
    private string TheEnd;
    private float toProgress;
    private float displayProgress;

    /// <summary>
    /// Puts the header into its default state (search prompt, logos, hidden items panel) before
    /// Start runs.
    /// </summary>
    private void Awake()
    {
        gmePanelItems.SetActive(false);
        gmeImageLogoSellaVia.SetActive(true);
        gmeTextSellaVia.SetActive(true);
        gmeImageLogoZenvoBex.SetActive(false);
        gmeTextTitle.GetComponent<Text>().text = "Please input keyword";
        gmeTextTitle.GetComponent<RectTransform>().anchoredPosition = new Vector3(32f, -1f, 0f);
        gmeBiaoDian.SetActive(false);
        gmeTextCQ.GetComponent<Text>().text = "!";
    }

    void Start()
    {
        ChangeLanguage();

        slidrValue.gameObject.SetActive(false);

        // Keeps the previous shared freeze flag in isFreeze before forcing Lab3D.isFreeze on.
        isFreeze = Lab3D.isFreeze;
        Lab3D.isFreeze = true;

        oldWidth = 0f;
        width = gameObject.GetComponent<RectTransform>().rect.width;

        oldHeight = 0f;
        height = gameObject.GetComponent<RectTransform>().rect.height;

        // Lab data is initialised before currentScene is read; an empty scene name falls back to
        // "DefaultScene".
        Chm_Chu_Labs.init();
        if (Chm_Chu_Labs.currentScene == "")
        {
            Chm_Chu_Labs.currentScene = "DefaultScene";
        }

        // Labs are refreshed first, then currentNode picks one category and runs its Enter and
        // Down handlers together; a node that matches no branch selects no category.
        RefreshLabs();
        if (Chm_Chu_Labs.currentNode == "")
        {
            OnQuanBuEnter();
            OnQuanBuDown();
        }
        else if (Chm_Chu_Labs.currentNode == "理学")
        {
            OnLiXueEnter();
            OnLiXueDown();
        }
        else if (Chm_Chu_Labs.currentNode == "化学基础概念")
        {
            OnNengLiangEnter();
            OnNengLiangDown();
        }
        else if (Chm_Chu_Labs.currentNode == "中药的物质基础")
        {
            OnGuangXueEnter();
            OnGuangXueDown();
        }
        else if (Chm_Chu_Labs.currentNode == "物质结构与性质")
        {
            OnDianXueEnter();
            OnDianXueDown();
        }
        else if (Chm_Chu_Labs.currentNode == "化学反应原理")
        {
            OnShengXianXiangEnter();
            OnShengXianXiangDown();
        }
        else if (Chm_Chu_Labs.currentNode == "有机化学基础")
        {
            OnYouJiHuaXueJiChuEnter();
            OnYouJiHuaXueJiChuDown();
        }
        else if (Chm_Chu_Labs.currentNode == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(9786))
        {
            OnHuaXueYuJiShuEnter();
            OnHuaXueYuJiShuDown();
        }
        else if (Chm_Chu_Labs.currentNode == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(9800))
        {
            OnHuaXueYuShengHuoEnter();
            OnHuaXueYuShengHuoDown();
        }

        // Hidden again because a Down handler such as OnQuanBuDown opens this panel in text style.
        gmePanelItems.SetActive(false);

        //获取列表
        RefreshNotes();

        // The first lab, at index 0, has no predecessor, so the left arrow is made
        // non-interactive.
        if (Chm_Chu_Labs.SceneNameToIndex(Chm_Chu_Labs.currentScene) == 0)
        {
            gmeArrowLeft.GetComponent<Button>().interactable = false;
        }

        // The stored style is applied last, after labs, category and notes are set up.
        ChnageStyle(_style);
    }

    public void OnCanvasPointDown()
    {
        gmePanelItems.SetActive(false);
    }

    /// <summary>
    /// Selects the "all" category: clears currentNode, resets every category colour, then marks
    /// this button orange and rebuilds and searches the lab list.
    /// </summary>
    public void OnQuanBuDown()
    {
        Chm_Chu_Labs.currentNode = "";
        AllZhiShiDianInitColor();

        ColorBlock cb = gmeButtonQuanBu.GetComponent<Button>().colors;
        cb.normalColor = Lab3D.colorOrange;
        cb.highlightedColor = Lab3D.colorOrange;
        gmeButtonQuanBu.GetComponent<Button>().colors = cb;

        RefreshLabs();
        SearchLab();

        if (_style == 1)
        {
            gmePanelItems.SetActive(true);
        }
        else if (_style == 0)
        {
            gmePanelItems.SetActive(false);
        }

        // The panel title copies this button's own label text, and LastBtn records index 0 for
        // this button.
        gmePanelItemsTitleText.GetComponent<Text>().text = gmeButtonQuanBu.GetComponentInChildren<Text>().text;
        LastBtn = 0;
    }

    /// <summary>
    /// Runs every frame: wheel scrolling for the active view, Run button state for the current
    /// scene, and live search filtering.
    /// </summary>
    private void Update()
    {
        if (_style == 1)
        {
            if (gmePanelItems.activeSelf)
            {
                float scroll = Input.GetAxis("Mouse ScrollWheel");
                if (scroll > 0f)
                {
                    Scrollbar bar = gmeScrollbarVertical.GetComponent<Scrollbar>();
                    // A wheel notch moves 20 pixels, converted to a scrollbar fraction by dividing
                    // by the scrollable range; with content 420 and viewport 220 that is 20/200 =
                    // 0.1 per notch, clamped to 0 to 1 below.
                    bar.value = bar.value + 20f / (gmeContentItems.GetComponent<RectTransform>().rect.height - gmeViewPort.GetComponent<RectTransform>().rect.height);
                    if (gmeScrollbarVertical.GetComponent<Scrollbar>().value > 1f)
                    {
                        gmeScrollbarVertical.GetComponent<Scrollbar>().value = 1f;
                    }
                }
                else if (scroll < 0f)
                {
                    Scrollbar bar = gmeScrollbarVertical.GetComponent<Scrollbar>();
                    bar.value = bar.value - 20f / (gmeContentItems.GetComponent<RectTransform>().rect.height - gmeViewPort.GetComponent<RectTransform>().rect.height);
                    if (gmeScrollbarVertical.GetComponent<Scrollbar>().value < 0f)
                    {
                        gmeScrollbarVertical.GetComponent<Scrollbar>().value = 0f;
                    }
                }
            }
        }
        else if (_style == 0)
        {
            // In picture style, wheel input is handled only while the second centre panel is
            // active.
            if (PanelCenter[1].activeSelf)
            {
                float scroll = Input.GetAxis("Mouse ScrollWheel");
                if (scroll > 0f)
                {
                    Debug.Log("Scroll up");
                    Scrollbar bar = gmeScrollbarVertical_Pic.GetComponent<Scrollbar>();
                    bar.value = bar.value + 20f / (gmeContentItems_Pic.GetComponent<RectTransform>().rect.height - gmeViewPort_Pic.GetComponent<RectTransform>().rect.height);
                    if (gmeScrollbarVertical_Pic.GetComponent<Scrollbar>().value > 1f)
                    {
                        gmeScrollbarVertical_Pic.GetComponent<Scrollbar>().value = 1f;
                    }
                }
                else if (scroll < 0f)
                {
                    Debug.Log("Scroll down");
                    Scrollbar bar = gmeScrollbarVertical_Pic.GetComponent<Scrollbar>();
                    bar.value = bar.value - 20f / (gmeContentItems_Pic.GetComponent<RectTransform>().rect.height - gmeViewPort_Pic.GetComponent<RectTransform>().rect.height);
                    if (gmeScrollbarVertical_Pic.GetComponent<Scrollbar>().value < 0f)
                    {
                        gmeScrollbarVertical_Pic.GetComponent<Scrollbar>().value = 0f;
                    }
                }
            }

            Pic_sliderNum = gmeScrollbarVertical_Pic.GetComponent<Scrollbar>().value;
        }

        // Each frame, the lab whose Unity number matches currentScene sets the Run button: demo
        // labs get the enabled sprite, full alpha and an enabled Button, and other labs get the
        // disabled sprite at alpha 127 of 255 with the Button disabled.
        for (int i = 0; i < Chm_Chu_Labs.labCount; i++)
        {
            if (Chm_Chu_Labs.strUnityNO[i] == Chm_Chu_Labs.currentScene)
            {
                Image imageRun = gmeButtonRun.GetComponent<Image>();
                if (Chm_Chu_Labs.isDemo[i])
                {
                    imageRun.sprite = Resources.Load("UI/ButtonRunEnabled", typeof(Sprite)) as Sprite;
                    imageRun.color = new Color(1f, 1f, 1f, 1f);
                    gmeButtonRun.GetComponent<Button>().enabled = true;
                }
                else
                {
                    imageRun.sprite = Resources.Load("UI/ButtonRunDisabled", typeof(Sprite)) as Sprite;
                    imageRun.color = new Color32(255, 255, 255, 127);
                    gmeButtonRun.GetComponent<Button>().enabled = false;
                }
            }
        }

        if (_style == 1)
        {
            // Text style rebuilds the full list with RefreshLabs, then destroys every item whose
            // label does not contain the lowercased input.
            input = seachInput_Text.text.ToLower();
            if (searchContent != input)
            {
                RefreshLabs();
                for (int h = 0; h < gmeContentItems.transform.childCount; h++)
                {
                    GameObject item = gmeContentItems.transform.GetChild(h).gameObject;
                    if (item.GetComponentInChildren<Text>().text.ToLower().Contains(input))
                    {
                        // Kept items are stacked 21 units apart, so the first is at y = -11 and
                        // the second at y = -32, and each is shifted right by a quarter of its
                        // label's preferred width.
                        item.transform.localPosition = new Vector2(Lab3D.GetChildGameObjectStartsWith(item, "Text").GetComponent<Text>().preferredWidth / 4f, 10 - 21 * (h + 1));
                    }
                    else
                    {
                        // DestroyImmediate removes the child at once, so the later siblings shift
                        // down one index; h is stepped back so the item now at this index is
                        // checked too.
                        DestroyImmediate(item);
                        h--;
                    }
                }

                searchContent = input;
                // Content height fits the remaining rows at 21 each, for example 5 matches give
                // 105, so the wheel step above scales with the filtered list.
                gmeContentItems.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 21 * gmeContentItems.transform.childCount);
            }
        }
        else if (_style == 0)
        {
            // Picture style hides non-matching items instead of destroying them; the
            // inactive-inclusive text lookup lets a hidden item be shown again when the input
            // changes.
            input = seachInput_Pic.text.ToLower();
            if (searchContent != input)
            {
                int shownCount = 0;
                for (int o = 0; o < gmeContentItems_Pic.transform.childCount; o++)
                {
                    GameObject item = gmeContentItems_Pic.transform.GetChild(o).gameObject;
                    item.SetActive(false);
                    if (item.GetComponentInChildren<Text>(true).text.ToLower().Contains(input))
                    {
                        item.SetActive(true);
                        shownCount++;
                    }
                }

                // Rounds the visible count up to whole rows of col items: 45 items give rest 3 and
                // (45 - 3) / 21 + 1 = 3 rows, 42 give 2 rows, and 0 give 0 rows.
                int rows = 0;
                int rest = shownCount % col;
                if (rest != 0)
                {
                    rows = (shownCount - rest) / col + 1;
                }
                else
                {
                    rows = shownCount / col;
                }

                // Grid height is 124 per row plus 20, with the width kept, so 3 rows give 392 and
                // no matches leave 20.
                gmeContentItems_Pic.GetComponent<RectTransform>().sizeDelta = new Vector2(gmeContentItems_Pic.GetComponent<RectTransform>().sizeDelta.x, 124 * rows + 20);
                searchContent = input;
                // After each filter change the picture scrollbar is reset to value 1.
                gmeScrollbarVertical_Pic.GetComponent<Scrollbar>().value = 1f;
            }
        }
    }
}
