/*
 * Drives an on-screen keyboard that types into the shared input field ShowLine.InstanceInputField.
 * Awake wires each child button of the four key panels so that a click appends that button's
 * GameObject name to the field. It also wires named menu buttons for space, backspace, clear, two
 * panel toggles and confirm. OnEnable puts both panel pairs back on their default side. After each
 * key action, a coroutine refocuses the field and moves to the end of its text one frame later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TotalKeyBoard : MonoBehaviour{
    /// <summary>
    /// Holds the most recent IEnd coroutine and is cleared when it finishes. Nothing stops it, so
    /// rapid clicks simply start another one.
    /// </summary>
    private Coroutine  CorMouse;
    public Transform NumberKeyBoard;
    public Transform FukeyBoard;
    public Transform CenterKeyUpperBoard;
    public Transform CenterKeyTowwerBoard;
    public Transform MenuKeyBoard;

    private Button fomatChangeBtn;
    private Button spaceBtn;
    private Button backBtn;
    private Button cleanBtn;
    private Button itemBtn;
    private Button confirmBtn;

    private Text fuTxt;

    private void Awake()
    {
        Button[] numerKeyBoardBtns = NumberKeyBoard.GetComponentsInChildren<Button>();
        for (int i = 0; i < numerKeyBoardBtns.Length; i++)
        {
            // Each listener captures its own copy of the index. If it captured i instead, every
            // listener would see the final loop value, which is past the end of the array.
            int index = i;
            // The field is read when the click happens, not when the listener is added, so a later
            // reassignment of ShowLine.InstanceInputField is followed.
            numerKeyBoardBtns[i].onClick.AddListener(delegate { NormalBtn(numerKeyBoardBtns[index],ShowLine.InstanceInputField); });
        }

        Button[] fukeyBoardBtns = FukeyBoard.GetComponentsInChildren<Button>();
        for (int i = 0; i < fukeyBoardBtns.Length; i++)
        {
            int index = i;
            fukeyBoardBtns[i].onClick.AddListener(delegate { NormalBtn(fukeyBoardBtns[index], ShowLine.InstanceInputField); });
        }

        Button[] centerKeyUpperBoards = CenterKeyUpperBoard.GetComponentsInChildren<Button>();
        for (int i = 0; i < centerKeyUpperBoards.Length; i++)
        {
            int index = i;
            centerKeyUpperBoards[i].onClick.AddListener(delegate { NormalBtn(centerKeyUpperBoards[index], ShowLine.InstanceInputField); });

        }

        Button[] centerKeyTowwerBoards = CenterKeyTowwerBoard.GetComponentsInChildren<Button>();
        for (int i = 0; i < centerKeyTowwerBoards.Length; i++)
        {
            int index = i;
            centerKeyTowwerBoards[i].onClick.AddListener(delegate { NormalBtn(centerKeyTowwerBoards[index], ShowLine.InstanceInputField); });
        }

        // Paths are relative to MenuKeyBoard. If a child is missing, Find returns null and
        // GetComponent throws during Awake.
        fomatChangeBtn = MenuKeyBoard.Find("Left/TowerOrCenter").GetComponent<Button>();
        fomatChangeBtn.onClick.AddListener(TowweOrUpperBtn);

        spaceBtn = MenuKeyBoard.Find("Left/Space").GetComponent<Button>();
        spaceBtn.onClick.AddListener(delegate { SpaceBtn(ShowLine.InstanceInputField); });

        backBtn = MenuKeyBoard.Find("Left/BackSpace").GetComponent<Button>();
        backBtn.onClick.AddListener(delegate { BackTxt(ShowLine.InstanceInputField); });


        cleanBtn = MenuKeyBoard.Find("Left/CleanAll").GetComponent<Button>();
        cleanBtn.onClick.AddListener(delegate { CleanBtn(ShowLine.InstanceInputField); });

        itemBtn = MenuKeyBoard.Find("ShuLianFu/Button").GetComponent<Button>();
        // This is the first Text under itemBtn. FuHaoBtn swaps its label and KetBoardChongZhi
        // restores it.
        fuTxt = itemBtn.GetComponentInChildren<Text>();
        itemBtn.onClick.AddListener(delegate { FuHaoBtn(fuTxt); });

        confirmBtn = MenuKeyBoard.Find("QueRenBtn").GetComponent<Button>();
        confirmBtn.onClick.AddListener(ConfrimBtn);
    }
    /// <summary>
    /// Awake has already run by the first OnEnable, so fuTxt is assigned before the reset uses it.
    /// </summary>
    private void OnEnable()
    {
        KetBoardChongZhi();
    }

    /// <summary>
    /// 普通数字点击和符号点击
    /// </summary>
    private void NormalBtn(Button obj,InputField TextShowTxt)
    {
        if(TextShowTxt!=null)
        TextShowTxt.text += obj.name;
        CorMouse = StartCoroutine(IEnd());
    }
    /// <summary>
    /// 大小切换
    /// </summary>
    private void TowweOrUpperBtn()
    {
        // The upper panel's active state decides the direction. If it is visible, the other panel
        // is shown and the upper one hidden; otherwise the reverse.
        if (CenterKeyUpperBoard.gameObject.activeSelf)
        {
            CenterKeyTowwerBoard.gameObject.SetActive(true);
            CenterKeyUpperBoard.gameObject.SetActive(false);

        }
        else
        {
            CenterKeyUpperBoard.gameObject.SetActive(true);
            CenterKeyTowwerBoard.gameObject.SetActive(false);
        }

        CorMouse = StartCoroutine(IEnd());
    }
    /// <summary>
    /// 空格
    /// </summary>
    private void SpaceBtn(InputField TextShowTxt)
    {
        if (TextShowTxt != null)
            TextShowTxt.text += " ";
        CorMouse = StartCoroutine(IEnd());
    }
    /// <summary>
    /// 退格
    /// </summary>
    private void BackTxt(InputField TextShowTxt)
    {
        if (TextShowTxt != null)
            if (TextShowTxt.text != "")
                TextShowTxt.text = TextShowTxt.text.Remove(TextShowTxt.text.Length - 1);
        CorMouse = StartCoroutine(IEnd());
    }
    /// <summary>
    /// 清空
    /// </summary>
    private void CleanBtn(InputField TextShowTxt)
    {
        if (TextShowTxt != null)
            TextShowTxt.text = "";
        CorMouse = StartCoroutine(IEnd());
    }
    /// <summary>
    /// 符号
    /// </summary>
    private void FuHaoBtn(Text FuKey)
    {
        // The number panel's visibility picks the branch, and the button label changes along with
        // the visible panel.
        if (NumberKeyBoard.gameObject.activeSelf)
        {
            FuKey.text = "返回";
            FukeyBoard.gameObject.SetActive(true);
            NumberKeyBoard.gameObject.SetActive(false);

        }
        else
        {
            FuKey.text = "符号";
            FukeyBoard.gameObject.SetActive(false);
            NumberKeyBoard.gameObject.SetActive(true);
        }

        CorMouse = StartCoroutine(IEnd());
    }
    /// <summary>
    /// 确认
    /// </summary>
    private void ConfrimBtn()
    {
        // Hides the root object of the whole hierarchy, not just this keyboard, and does not start
        // IEnd.
        transform.root.gameObject.SetActive(false); //返回上级面板
    }
    private IEnumerator IEnd()
    {
        // Focus is restored at once, while MoveTextEnd waits until the end of the frame.
        ShowLine.InstanceInputField.ActivateInputField();
        // Reset to zero on every key action.
        InputFieldMagnger.mTime = 0f;
        yield return new WaitForEndOfFrame();
        ShowLine.InstanceInputField.MoveTextEnd(true);
        CorMouse = null;

    }
    /// <summary>
    /// 点击背景修改为输入状态
    /// </summary>
    public void OnClickBG()
    {
        // Public entry point that only runs the same refocus step the keys use.
        CorMouse = StartCoroutine(IEnd());
    }
    /// <summary>
    /// 显示面板时键盘重置
    /// </summary>
    private void KetBoardChongZhi()
    {
        // Default state: upper panel and number panel visible, with their counterparts hidden.
        CenterKeyTowwerBoard.gameObject.SetActive(false);
        CenterKeyUpperBoard.gameObject.SetActive(true);
        NumberKeyBoard.gameObject.SetActive(true);
        FukeyBoard.gameObject.SetActive(false);
        fuTxt.text = "符号";
        FukeyBoard.gameObject.SetActive(false);
        NumberKeyBoard.gameObject.SetActive(true);
    }

}
