/*
 * VR keyboard: button callbacks recolour a key's background and its child Text labels on enter,
 * exit and press. While the static isLookAt flag is set, the keyboard copies the VR head's
 * rotation every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class VRKeyBoard : MonoBehaviour
{

    public static bool isLookAt;

    public static InputField InstanceIputField;


    //修改按键的字体颜色
    #region 修改按键字体
    public void KeyBoardBtnDown(Button b)
    {
        for (int i = 0; i < b.transform.childCount; i++)
        {
            // Every child of the button needs a Text component, or setting its color throws.
            b.transform.GetChild(i).GetComponent<Text>().color = Color.white;
        }
        ShowLine.PassChose(gameObject, ShowLine.UIPoint);
    }
    public void KeyBoardBtnExit(Image image)
    {
        image.GetComponent<Image>().color = Color.black;
        for (int i = 0; i < image.transform.childCount; i++)
        {
            image.transform.GetChild(i).GetComponent<Text>().color = new Color(0f, 255f, 255f, 255f);
        }
    }
    public void KeyBoardBtnEnter(Image image)
    {
        image.GetComponent<Image>().color = Color.white;
        for (int i = 0; i < image.transform.childCount; i++)
        {
            image.transform.GetChild(i).GetComponent<Text>().color = Color.white;
        }
    }
    #endregion
    private void Start()
    {
        // isLookAt is static, so the Start of each keyboard resets it for all keyboards.
        isLookAt = false;

    }
    void Update()
    {

        // This uses Unity's object-to-bool test, so a missing or destroyed head skips the
        // rotation.
        if (ShowLine.VR_Head)
        {
            if (isLookAt)
            {
                this.transform.rotation = ShowLine.VR_Head.transform.rotation;
            }
        }
    }
}
