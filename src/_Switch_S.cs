/*
 * Turns a Scrollbar into an on/off switch whose value snaps to 0 or 1 and whose Image is blue when
 * on and gray when off. Start sets the scrollbar from switchState. After that, Update derives
 * switchState from the scrollbar value every frame, so the value becomes the source of the state.
 * oldValue records the last snapped position: OnDown snaps in the direction the handle moved since
 * then, and OnUp snaps to the nearer end on release.
 */
using UnityEngine;
using UnityEngine.UI;

public class _Switch_S : MonoBehaviour
{
    //스위치의 값
    private float oldValue = 0.0f;

    //자신의 스위치 값
    public bool switchState;


    //*******************************************************************************************
    //유니티 시작 함수
    void Start()
    {
        if (switchState == true)
        {
            gameObject.GetComponent<Scrollbar>().value = 1;
        }
        else
        {
            gameObject.GetComponent<Scrollbar>().value = 0;
        }

        // The value is already exactly 0 or 1 here, so this repeats the same choice and sets the
        // matching color and oldValue.
        if (gameObject.GetComponent<Scrollbar>().value > 0.5f)
        {
            gameObject.GetComponent<Scrollbar>().value = 1.0f;
            gameObject.GetComponent<Image>().color = new Color(99 / 255.0f, 203 / 255.0f, 1.0f);
            oldValue = 1.0f;
        }
        else
        {
            gameObject.GetComponent<Scrollbar>().value = 0.0f;
            gameObject.GetComponent<Image>().color = new Color(0.8f, 0.8f, 0.8f);
            oldValue = 0.0f;
        }

        oldValue = gameObject.GetComponent<Scrollbar>().value;
    }

    // 유니티 갱신 함수
    void Update()
    {
        // Here exactly 0.5 counts as on, while Start and OnUp send 0.5 to off.
        if (gameObject.GetComponent<Scrollbar>().value >= 0.5f)
        {
            switchState = true;

            //스위치 쪽 파란색이 되도록
            gameObject.GetComponent<Image>().color = new Color(99 / 255.0f, 203 / 255.0f, 1.0f);
        }
        else
        {
            switchState = false;

            //스위치 쪽 회색이 되도록
            gameObject.GetComponent<Image>().color = new Color(0.8f, 0.8f, 0.8f);
        }
    }

    //*******************************************************************************************
    //버튼이 눌려졌을 떄
    public void OnDown()
    {
        //이전 값보다 커졌으면 켬 상태로
        if (gameObject.GetComponent<Scrollbar>().value > oldValue)
        {
            // Any rise above oldValue, for example from 0 to 0.3, snaps fully on. An unchanged
            // value leaves the switch as it is.
            gameObject.GetComponent<Scrollbar>().value = 1.0f;
            gameObject.GetComponent<Image>().color = new Color(99 / 255.0f, 203 / 255.0f, 1.0f);
            oldValue = 1.0f;
        }
        else
        if (gameObject.GetComponent<Scrollbar>().value < oldValue)
        {
            //이전 값보다 작아졌으면 끔 상태로
            gameObject.GetComponent<Scrollbar>().value = 0.0f;
            gameObject.GetComponent<Image>().color = new Color(0.8f, 0.8f, 0.8f);
            oldValue = 0.0f;
        }

        // Sets the same shared Lab3D flag that the slider panel sets on press.
        Lab3D.isMouseCtrlButton = true;
    }

    //버튼에서 손가락이 떼졌을 때
    public void OnUp()
    {

        //스위치가 중간보다 크면 켬 상태
        if (gameObject.GetComponent<Scrollbar>().value > 0.5f)
        {
            // On release, 0.6 snaps to 1 and 0.5 snaps to 0.
            gameObject.GetComponent<Image>().color = new Color(99 / 255.0f, 203 / 255.0f, 1.0f);
            gameObject.GetComponent<Scrollbar>().value = 1.0f;
            oldValue = 1.0f;
        }
        else
        {
            gameObject.GetComponent<Image>().color = new Color(0.8f, 0.8f, 0.8f);
            gameObject.GetComponent<Scrollbar>().value = 0.0f;
            oldValue = 0.0f;
        }
    }
}
