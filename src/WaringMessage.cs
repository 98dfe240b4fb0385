/*
 * Shows a timed message panel with either a warning icon or a hint icon, sized to fit the message.
 * Awake stores the first instance in the static _instance and hides the panel. ShowWarningMesssage
 * sets the text, sizes the text and background, picks the icon and starts the countdown. Update
 * counts hideTime down while the panel is active and hides the panel once it drops below zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaringMessage : MonoBehaviour
{
    public static WaringMessage _instance;
    public GameObject waringPanel;
    public Text waringText;

    public GameObject TiShi;
    public GameObject JinGao;

    public GameObject BackGround;

    private RectTransform rect_waringText;
    private RectTransform rect_TiShi;
    private RectTransform rect_JinGao;
    private RectTransform rect_BackGround;
    private float hideTime;
    private float timer;

    private void Awake()
    {
        // Only the first instance is stored; later instances still run but are not reachable
        // through _instance.
        if (_instance == null)
            _instance = this;

        rect_waringText = waringText.GetComponent<RectTransform>();
        rect_TiShi = TiShi.GetComponent<RectTransform>();
        rect_JinGao = JinGao.GetComponent<RectTransform>();
        rect_BackGround = BackGround.GetComponent<RectTransform>();
        waringPanel.SetActive(false);
    }

    void Update()
    {
        if (waringPanel.activeSelf)
        {
            // A timer of zero or less leaves the panel shown until something else hides it.
            if (hideTime > 0f)
            {
                hideTime -= Time.deltaTime;

                if (hideTime < 0f)
                {
                    waringPanel.SetActive(false);
                }
            }
        }
    }

    //1代表警告，其他代表提示
    public void ShowWarningMesssage(string message, int type, float timer)
    {
        hideTime = timer;

        waringPanel.SetActive(true);

        waringText.text = message;

        rect_waringText.sizeDelta = new Vector2(waringText.preferredWidth, 48);
        // The background is half the text width plus 100, so a preferred width of 300 gives a
        // background 250 wide, both 48 high.
        rect_BackGround.sizeDelta = new Vector2(waringText.preferredWidth * 0.5f + 100, 48);

        if (type == 1)
        {
            JinGao.SetActive(true);
            TiShi.SetActive(false);
            // The icon moves left as the text widens: a text width of 300 puts it at x = 185 - 75
            // = 110.
            rect_JinGao.anchoredPosition = new Vector2(185 - rect_waringText.sizeDelta.x / 4, 0);
        }
        else
        {
            JinGao.SetActive(false);
            TiShi.SetActive(true);
            rect_TiShi.anchoredPosition = new Vector2(185 - rect_waringText.sizeDelta.x / 4, 0);
        }
    }
}
