/*
 * Shows a temporary toast in a hint style or a warning style. ShowMessage sizes the toast to its
 * text, places it above a message or annotation panel when either exists, and starts a four-second
 * timer. Update counts the timer down and deactivates the object when it reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class _Message_S : MonoBehaviour
{
    GameObject JingGao;
    GameObject TiShi;

    RectTransform rect_waringText;
    RectTransform rect_TiShi;
    RectTransform rect_JinGao;
    RectTransform rect_BackGround;

    Text tishi_text;

    /// <summary>
    /// Seconds left before hiding; at 0 no countdown runs and Update does nothing.
    /// </summary>
    float time_TiShi;

    void Awake()
    {
        JingGao = transform.Find("Img_JingGao").gameObject;
        TiShi = transform.Find("Img_TiShi").gameObject;

        // Both message types write into this one Text under Img_TiShi.
        tishi_text = transform.Find("Img_TiShi/Text").GetComponent<Text>();
        rect_waringText = tishi_text.GetComponent<RectTransform>();
        rect_TiShi = TiShi.GetComponent<RectTransform>();
        rect_JinGao = JingGao.GetComponent<RectTransform>();
        rect_BackGround = transform.GetComponent<RectTransform>();
    }

    void Update()
    {
        if (time_TiShi > 0)
        {
            time_TiShi -= Time.deltaTime;
            if (time_TiShi <= 0)
            {
                time_TiShi = 0;
                gameObject.SetActive(false);
            }
        }
    }

    //type:消息类型 0:tishi 1:jinggao
    public void ShowMessage(string strMessage, int type = 0)
    {
        gameObject.SetActive(true);
        // A null message hides the toast again and leaves the timer as it was.
        if (strMessage == null)
        {
            gameObject.SetActive(false);
            return;
        }

        // A type other than 0 or 1 leaves both images and the old text unchanged, but the sizing
        // and timer below still run.
        if (type == 0)  //提示
        {
            JingGao.SetActive(false);
            TiShi.SetActive(true);
            tishi_text.text = strMessage;
        }
        else if (type == 1)     //jinggao
        {
            JingGao.SetActive(true);
            TiShi.SetActive(false);
            tishi_text.text = strMessage;
        }

        rect_waringText.sizeDelta = new Vector2(tishi_text.preferredWidth, 48);
        // The background is half the text width plus 100, at a fixed height of 48. For example,
        // text 300 wide gives a background 250 wide.
        rect_BackGround.sizeDelta = new Vector2(tishi_text.preferredWidth * 0.5f + 100, 48);

        RectTransform rect = transform.GetComponent<RectTransform>();
        GameObject obj = GameObject.Find("VCon_Message");
        GameObject objAnnotation = GameObject.Find("Scroll_Annotation_S");
        if (obj != null)
        {
            // The offset is half the sum of both heights. For example, a 100-high panel and a
            // 48-high toast put the toast 74 above that panel's anchored position.
            rect.anchoredPosition = obj.GetComponent<RectTransform>().anchoredPosition + new Vector2(0, obj.GetComponent<RectTransform>().sizeDelta.y + rect.sizeDelta.y) * 0.5f;
        }
        else if (objAnnotation != null)
        {
            rect.anchoredPosition = objAnnotation.GetComponent<RectTransform>().anchoredPosition + new Vector2(0, objAnnotation.GetComponent<RectTransform>().sizeDelta.y + rect.sizeDelta.y) * 0.5f;
        }
        else
        {
            // With neither panel present, the toast is offset from its anchor by half its own
            // height.
            rect.anchoredPosition = new Vector2(0, rect.sizeDelta.y) * 0.5f;
        }

        // Each call restarts the countdown at 4 seconds, so a new message extends the display.
        time_TiShi = 4;
    }
}
