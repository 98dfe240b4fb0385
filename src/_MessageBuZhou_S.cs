/*
 * Shows a numbered step message. The panel sits at y=30 when the message's preferred height
 * exceeds 20 and at y=10 otherwise. Start finds both Text children and applies this rule to the
 * initial text. SendMessageBuZhou applies it again after each new message.
 */
using UnityEngine;
using UnityEngine.UI;

public class _MessageBuZhou_S : MonoBehaviour
{
    public Text message_Text;
    public Text num_Text;
    int i;

    float height;

    void Start()
    {
        message_Text = transform.Find("Message_Text").GetComponent<Text>();
        num_Text = transform.Find("Num_Text").GetComponent<Text>();
        if (message_Text.preferredHeight > 20)
        {
            GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 30);
        }
        else
            GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 10);
    }

    void Update()
    {
    }

    public void SendMessageBuZhou(string num, string message)
    {
        message_Text.text = message;

        num_Text.text = num;

        // preferredHeight is read only after the new text is set, so the position follows the
        // current message.
        if (message_Text.preferredHeight > 20)
        {
            GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 30);
        }
        else
            GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 10);
    }
}
