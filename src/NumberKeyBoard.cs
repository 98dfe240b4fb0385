/*
 * Drives an on-screen keyboard whose presses edit ShowLine.InstanceInputField. Awake finds the
 * control buttons under MenuKeyBoard and wires the key buttons of both key panels to append their
 * own GameObject names to that field. The switch button swaps which key panel is shown, and
 * OnEnable resets to _NumberKeyBoard. Every edit then runs IEnd to refocus the field and move its
 * caret. Confirm hides ShowLine.VRKeyBoard.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NumberKeyBoard : MonoBehaviour
{

    /// <summary>
    /// Default key panel. Each key's GameObject name is the text it types.
    /// </summary>
    public Transform _NumberKeyBoard;
    /// <summary>
    /// Alternate key panel. After FuHaoBtn or KetBoardChongZhi, exactly one of it and
    /// _NumberKeyBoard is active.
    /// </summary>
    public Transform FukeyBoard;
    /// <summary>
    /// Searched by fixed child paths in Awake. A wrong path makes Find return null, and the
    /// GetComponent call then throws.
    /// </summary>
    public Transform MenuKeyBoard;

    //-菜单数字键盘- -输入管理-

    Button cleanBtn;
    Button fuHaoBtn;
    Button backBtn;
    Button confirmBtn;
    Button moveBtn;
    Text fuTxt;

    private void Awake()
    {
        cleanBtn = MenuKeyBoard.Find("界面框/shu_box/btn_clean").GetComponent<Button>();
        backBtn = MenuKeyBoard.Find("界面框/shu_box/btn_backspace").GetComponent<Button>();
        confirmBtn = MenuKeyBoard.Find("界面框/shu_box/btn_QueRen").GetComponent<Button>();
        fuHaoBtn = MenuKeyBoard.Find("界面框/shu_box/btn_switch").GetComponent<Button>();
        fuTxt = fuHaoBtn.GetComponentInChildren<Text>();

        {
            //---------------------菜单数字键盘数字&& 键盘 ------------------------
            Button[] numerKeyBoardBtns = _NumberKeyBoard.GetComponentsInChildren<Button>();
            // GetComponentsInChildren is called without includeInactive, so only buttons on
            // objects active at Awake time get listeners.
            Button[] fukeyBoardBtns = FukeyBoard.GetComponentsInChildren<Button>();

            // The lambdas read ShowLine.InstanceInputField at click time, so they follow whichever
            // field is current.
            cleanBtn.onClick.AddListener(() => CleanBtn(ShowLine.InstanceInputField));
            backBtn.onClick.AddListener(() => BackTxt(ShowLine.InstanceInputField));
            fuHaoBtn.onClick.AddListener(FuHaoBtn);



            for (int index = 0; index < numerKeyBoardBtns.Length; index++)
            {
                //按键 数字

                int btnIndex = index;
                {
                    numerKeyBoardBtns[btnIndex].onClick.AddListener(() => NormalBtn(numerKeyBoardBtns[btnIndex], ShowLine.InstanceInputField));
                }
            }
            for (int index = 0; index < fukeyBoardBtns.Length; index++)
            {
                //符号
                int btnIndex = index;
                {
                    fukeyBoardBtns[btnIndex].onClick.AddListener(() => NormalBtn(fukeyBoardBtns[btnIndex], ShowLine.InstanceInputField));
                }
            }
        }


        confirmBtn.onClick.AddListener(ConfrimBtn);
    }
    private void OnEnable()
    {
        KetBoardChongZhi();
    }
    /// -----------菜单区域数字按钮功能-------start
    void NormalBtn(Button obj, InputField TextShowTxt)
    {
        if (TextShowTxt != null)
        {
            // A key named "7" turns "12" into "127".
            TextShowTxt.text += $"{obj.name}";
        }
        StartCoroutine(IEnd());
    }
    /// <summary>
    /// Backspace Btn
    /// </summary>
    void BackTxt(InputField TextShowTxt)
    {
        if (TextShowTxt != null)
        {
            // Prevents Remove(-1) on an empty field. Otherwise "127" becomes "12".
            if (TextShowTxt.text != "")
            {
                TextShowTxt.text = TextShowTxt.text.Remove(TextShowTxt.text.Length - 1);
            }
        }
        StartCoroutine(IEnd());
    }
    /// <summary>
    /// 清除Txt
    /// </summary>
    void CleanBtn(InputField TextShowTxt)
    {
        if (TextShowTxt != null)
        {
            TextShowTxt.text = "";
        }
        StartCoroutine(IEnd());
    }
    void FuHaoBtn()
    {
        if (_NumberKeyBoard.gameObject.activeSelf)
        {
            FukeyBoard.gameObject.SetActive(true);
            _NumberKeyBoard.gameObject.SetActive(false);
            fuTxt.text = "Number";
        }
        else
        {
            fuTxt.text = "符号";
            _NumberKeyBoard.gameObject.SetActive(true);
            FukeyBoard.gameObject.SetActive(false);
        }


        StartCoroutine(IEnd());
    }



    /// <summary>
    /// Runs on every enable, so the keyboard always reopens on the number panel with the switch
    /// label restored.
    /// </summary>
    void KetBoardChongZhi()
    {
        fuTxt.text = "符号";
        FukeyBoard.gameObject.SetActive(false);
        _NumberKeyBoard.gameObject.SetActive(true);
    }

    void ConfrimBtn()
    {
        ShowLine.VRKeyBoard.SetActive(false);
    }
    IEnumerator IEnd()
    {
        if (ShowLine.InstanceInputField)
        {
            ShowLine.InstanceInputField.ActivateInputField();
            InputFieldMagnger.mTime = 0;
            // Moving the caret is deferred to the end of the frame, after ActivateInputField. It
            // is called with shift set to true.
            yield return new WaitForEndOfFrame();
            ShowLine.InstanceInputField.MoveTextEnd(true);
            // Clears the handle stored by OnClickBG. This only happens when a field exists.
            CorMouse = null;
        }
    }
    //触发Ienmerator的函数
    private Coroutine CorMouse;
    public void OnClickBG()
    {
        CorMouse = StartCoroutine(IEnd());
    }
}
