/*
 * Resizes an InputField's element to fit its typed text: the text is copied into a child named
 * Text, that child's preferred size is read and floored by font size, and the result becomes the
 * element's sizeDelta.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputFieldForDrawingBoard_S : MonoBehaviour
{
    InputField inputField;

    // Start is called before the first frame update
    void Start()
    {
        inputField = this.gameObject.GetComponent<InputField>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnInputFieldTextChange()
    {
        //重新设定Input Field大小
        float rWidth;
        float rHeight;

        //根据input field中的文字大小确定大小
        //Text里有preferredWidth,preferredHeight
        Text texttemp = Lab3D.GetChildGameObjectByName(gameObject, "Text").GetComponent<Text>();
        // Copying the text first makes preferredWidth and preferredHeight below measure the
        // current input.
        texttemp.text = this.gameObject.GetComponent<InputField>().text;


        rWidth = texttemp.preferredWidth;
        rHeight = texttemp.preferredHeight;


        int fSize = texttemp.fontSize;

        // Only font sizes 20, 13 and 32 resize the field; any other size leaves it unchanged. Each
        // branch also adds its minimum height, e.g. size 20 with preferred 45 by 22 gives 60 by
        // 45.
        if (fSize == 20)
        {
            if (rWidth < 60)
                rWidth = 60;
            if (rHeight < 23)
                rHeight = 23;

            this.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(rWidth, rHeight + 23);
        }
        else if (fSize == 13)
        {
            if (rWidth < 40)
                rWidth = 40;
            if (rHeight < 15)
                rHeight = 15;

            this.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(rWidth, rHeight + 15);
        }
        else if (fSize == 32)
        {
            if (rWidth < 80)
                rWidth = 80;
            if (rHeight < 37)
                rHeight = 37;

            this.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(rWidth, rHeight + 37);//加上汉字自带的行间距
        }
    }
}
