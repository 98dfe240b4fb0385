/*
 * Opens a shared VR keyboard for the input field that was clicked and registers that field in
 * ShowLine.InstanceInputField as the one receiving typed text. Start chooses the numeric or full
 * keyboard layout from the field's content type. OnPointerClick creates the keyboard from
 * Resources the first time and reuses it afterwards, placing it between the controller and the
 * field or at a fixed anchor. Update watches the shared field and, when it changes, hides the
 * "mainKeyBoard" child of the new field and shows it again on the previous field if that one is
 * empty.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InputFieldMagnger : MonoBehaviour, IPointerClickHandler
{
    public enum KeyBoardType
    {
        Other,
        NumberKeyBoard,
        TotalKeyBoard
    }

    public KeyBoardType keyType;
    public InputField NeiRong;

    private bool isVrKey;
    public static float mTime;

    public static bool isFollow = true;
    private GameObject gmeCanvasMain;
    private InputField lastInputField;

    private void Start()
    {
        NeiRong = gameObject.GetComponent<InputField>();
        // Only Other is replaced, so a Number or Total layout chosen in the Inspector is kept.
        if (keyType != KeyBoardType.Other) return;
        if (NeiRong.contentType == InputField.ContentType.IntegerNumber ||
            NeiRong.contentType == InputField.ContentType.DecimalNumber) keyType = KeyBoardType.NumberKeyBoard;
        else keyType = KeyBoardType.TotalKeyBoard;
    }

    private void Update()
    {
        if (ShowLine.InstanceInputField == null) return;

        // lastInputField belongs to each instance, so every component in the scene repeats this
        // swap once per change of the shared field.
        if (lastInputField != ShowLine.InstanceInputField)
        {
            foreach (Transform item in ShowLine.InstanceInputField.transform)
                if (item.gameObject.name == "mainKeyBoard")
                    item.gameObject.gameObject.SetActive(false);
            // The child is restored only when the previous field holds no text.
            if (lastInputField != null)
                if (lastInputField.text == "")
                    foreach (Transform item in lastInputField.transform)
                        if (item.gameObject.name == "mainKeyBoard")
                            item.gameObject.gameObject.SetActive(true);
            lastInputField = ShowLine.InstanceInputField;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks are ignored unless isVrKey or CameraMain_S.IsChange is true.
        if (!isVrKey && !CameraMain_S.IsChange) return;

        ShowLine.InstanceInputField = NeiRong;
        ShowLine.InstanceInputField.placeholder.enabled = false;

        if (!ShowLine.KeyBoardTra && SceneManager.GetActiveScene().name == "BeforeStart")
            ShowLine.KeyBoardTra = GameObject.Find("KeyBoardTra").transform;

        if (ShowLine.VRKeyBoard == null)
        {
            ShowLine.VRKeyBoard = (GameObject)Instantiate(Resources.Load("VRKeyBoard"), Vector3.zero, Quaternion.identity);
            // Halfway from controller to field, then 0.4 lower: controller (0,1,0) and field
            // (2,1,0) give (1,0.6,0).
            if (isFollow)
                ShowLine.VRKeyBoard.transform.position = ShowLine.VRcontroller_pos +
                                                         (transform.position - ShowLine.VRcontroller_pos) * 0.5f -
                                                         new Vector3(0, 0.4f, 0);
            else
                ShowLine.VRKeyBoard.transform.position = ShowLine.KeyBoardTra.transform.position;
            Lab3D.UpdatePlayerAndPlayerControl();
        }
        else
        {
            ShowLine.VRKeyBoard.SetActive(true);
            if (isFollow)
                ShowLine.VRKeyBoard.transform.position = ShowLine.VRcontroller_pos +
                                                         (transform.position - ShowLine.VRcontroller_pos) * 0.5f -
                                                         new Vector3(0, 0.4f, 0);
            else
                ShowLine.VRKeyBoard.transform.position = ShowLine.KeyBoardTra.transform.position;
        }

        ShowLine.VRKeyBoard.transform.localRotation = Quaternion.identity;

        WorldCanvasRaycast wcr = GetComponentInParent<WorldCanvasRaycast>();
        // Turning the parent's WorldCanvasRaycast off and on again makes it run its disable and
        // enable steps. GetComponentInParent must find one, or this line throws.
        wcr.enabled = false;
        wcr.enabled = true;

        Transform keyBoards = ShowLine.VRKeyBoard.transform.GetChild(0);
        // Child 0 of the keyboard's first child is the full layout and child 1 is the numeric one.
        // Other leaves both as they were.
        switch (keyType)
        {
            case KeyBoardType.NumberKeyBoard:
                keyBoards.GetChild(0).gameObject.SetActive(false);
                keyBoards.GetChild(1).gameObject.SetActive(true);
                break;
            case KeyBoardType.TotalKeyBoard:
                keyBoards.GetChild(0).gameObject.SetActive(true);
                keyBoards.GetChild(1).gameObject.SetActive(false);
                break;
        }

        // Focuses the field so that keyboard input goes into it.
        ShowLine.InstanceInputField.ActivateInputField();
        ShowLine.InstanceInputField.MoveTextEnd(true);

        // Hides the same placeholder as Update does, but searches every descendant Text, not just
        // the direct children.
        Text[] texts = ShowLine.InstanceInputField.GetComponentsInChildren<Text>();
        for (int i = 0; i < texts.Length; i++)
        {
            Text item = texts[i];
            if (item.gameObject.name == "mainKeyBoard")
                item.gameObject.gameObject.SetActive(false);
        }
    }
}
