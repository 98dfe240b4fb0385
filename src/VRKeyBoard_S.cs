/*
 * An on-screen keyboard whose key, backspace and clear calls edit an InputField and copy its text
 * into the TEXT label. Each frame Update turns the keyboard's parent toward ShowLine.VR_Head, and
 * hides the parent once input is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class VRKeyBoard_S : MonoBehaviour
{

    public InputField input;
    public Text TEXT;


    public void ClickKey(string character)
    {
        input.text += character;
        TEXT.text = input.text;
        input.ActivateInputField();
        // Writes the copy from TEXT back after activation, so the field ends up holding the
        // appended character.
        input.text = TEXT.text;
    }

    public void Backspace()
    {
        // Keeps Substring away from an empty field; for example, "abc" becomes "ab".
        if (input.text.Length > 0)
        {
            input.text = input.text.Substring(0, input.text.Length - 1);
            TEXT.text = TEXT.text.Substring(0, TEXT.text.Length - 1);
        }
    }

    public void ClearAll()
    {
        input.text = "";
        TEXT.text = "";
    }

    // Update is called once per frame
    void Update()
    {
        if (input == null)
        {
            // Hides the keyboard once its field is gone.
            transform.parent.gameObject.SetActive(false);
            return;
        }
        if (ShowLine.VR_Head != null)
            transform.parent.LookAt(ShowLine.VR_Head.transform);
    }

    public void PointDown()
    {
        transform.parent.gameObject.SetActive(false);
    }
}
