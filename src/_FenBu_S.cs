/*
 * Runs a collapsible step list: Start wires each Content child as a step button, OnClick_UpOrDown
 * starts a 92-unit slide that Update animates, and OnClick_Step highlights a step and slides the
 * panel up. A step counts only when OnPointDown recorded the same object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class _FenBu_S : MonoBehaviour
{
    private RectTransform rectTransform;//语音分布条的长度
    private GameObject[] Obj_BuZhou;
    public RectTransform Content;
    public RectTransform SanJiaoXing;
    public Scrollbar gmeScrollbar;//滚动条
    private int UpOrDown;//（滚动）1位上移，2位下移
    private Vector2 oldPos;
    public float distanceY;//每个语音布置状态的间距
    private GameObject nowStep;
    private GameObject buttonDown;
    private bool isMove;
    void Start()
    {
        rectTransform = this.GetComponent<RectTransform>();//获得该脚本的组件
        oldPos = rectTransform.anchoredPosition;
        // Each child needs a Button; all route clicks to OnClick_Step.
        Obj_BuZhou = new GameObject[Content.childCount];
        for (int i = 0; i < Content.childCount; i++)
        {
            Obj_BuZhou[i] = Content.GetChild(i).gameObject;
            Obj_BuZhou[i].GetComponent<Button>().onClick.AddListener(delegate () { OnClick_Step(); });
        }
        // Size is the visible share of three rows; six children give 0.5. Three or fewer hide the
        // scrollbar.
        if (Content.childCount > 3)
        {
            gmeScrollbar.size = 3f / (Content.childCount);
        }
        else
        {
            gmeScrollbar.gameObject.SetActive(false);
        }
    }



    // Update is called once per frame
    void Update()
    {
        if (!isMove)
        {
            return;
        }
        if (UpOrDown == 1)
        {
            // Slides up at 184 units per second, then snaps back to the start and turns the
            // triangle 180 degrees.
            rectTransform.anchoredPosition += new Vector2(0, 92f) * Time.deltaTime * 2f;
            if (rectTransform.anchoredPosition.y > oldPos.y)
            {
                rectTransform.anchoredPosition = oldPos;
                isMove = false;
                SanJiaoXing.localEulerAngles = new Vector3(0, 0, 180);
            }
        }
        else if (UpOrDown == 2)
        {
            // Slides down until 92 units below the start, then clamps and resets the triangle.
            rectTransform.anchoredPosition -= new Vector2(0, 92f) * Time.deltaTime * 2f;
            if (rectTransform.anchoredPosition.y < oldPos.y - 92f)
            {
                rectTransform.anchoredPosition = oldPos + new Vector2(0, -92f);
                isMove = false;
                SanJiaoXing.localEulerAngles = new Vector3(0, 0, 0);
            }
        }
    }

    //升降步骤

    public void OnClick_UpOrDown()
    {
        isMove = true;
        // UpOrDown starts at 0, so the first press moves down.
        if (UpOrDown == 2) UpOrDown = 1;
        else UpOrDown = 2;
    }

    //点击步骤
    public void OnClick_Step()
    {
        GameObject clickButton = EventSystem.current.currentSelectedGameObject;

        // Objects named Button are ignored, as is any click whose object differs from buttonDown.
        if (clickButton.name != "Button")
        {
            if (buttonDown == clickButton)
            {
                if (nowStep == null)
                {
                    clickButton.transform.GetChild(1).gameObject.GetComponent<Image>().enabled = true;
                    clickButton.transform.GetChild(1).GetChild(0).gameObject.GetComponent<Image>().enabled = false;
                    nowStep = clickButton.gameObject;
                }
                else
                {
                    // Restores the previous step: child 1 image hidden, its child 0 image shown.
                    nowStep.transform.GetChild(1).gameObject.GetComponent<Image>().enabled = false;
                    nowStep.transform.GetChild(1).GetChild(0).gameObject.GetComponent<Image>().enabled = true;
                    nowStep = clickButton.gameObject;
                    clickButton.transform.GetChild(1).gameObject.GetComponent<Image>().enabled = true;
                    clickButton.transform.GetChild(1).GetChild(0).gameObject.GetComponent<Image>().enabled = false;
                }
                // Choosing a step always slides the panel back up.
                UpOrDown = 1;
                isMove = true;
            }
        }
    }


    public void ScrollbarValueChange()
    {
        // Rows are 60 units with three in view; six children map value 0..1 to y 0..180.
        Content.anchoredPosition = new Vector2(Content.anchoredPosition.x, ((Content.childCount) * 60 -180) * gmeScrollbar.value);
    }


    public void OnPointDown()
    {
        // True from pointer down until pointer up.
        Lab3D.isMouseCtrlButton = true;
        buttonDown = EventSystem.current.currentSelectedGameObject;
    }
    public void OnPointUp()
    {
        Lab3D.isMouseCtrlButton = false;
    }
}
