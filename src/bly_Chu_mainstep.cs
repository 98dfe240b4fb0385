/*
 * Slides a UI element down by 27 × step units and back up, swapping which of its two buttons is
 * visible. click_down and click_up set a direction flag, and Update then moves the element each
 * frame until it passes its target, snaps exactly into place and stops. up and down only swap the
 * buttons, and up also clears the Animator's up and down bools.
 */
using UnityEngine;
using UnityEngine.UI;

public class bly_Chu_mainstep : MonoBehaviour
{
    public GameObject btn_up;
    public GameObject btn_down;
    RectTransform rectTransform;

    public int step;

    //0不进行上下滑动操作  1向上操作  2向下操作 
    int UpOrDown;
    Vector2 oldPos;

    private void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        // The position at start is the upper resting point that both slides measure from.
        oldPos = rectTransform.anchoredPosition;
    }
    void Update()
    {
        if (UpOrDown == 2)
        {
            // The speed is twice the distance per second, so a slide lasts about half a second.
            // With step 2, the element moves 54 units at 108 units per second.
            rectTransform.anchoredPosition += new Vector2(0, -27 * step) * Time.deltaTime*2;
            if(rectTransform.anchoredPosition.y < (oldPos.y - 27 * step))
            {
                UpOrDown = 0;
                rectTransform.anchoredPosition = oldPos + new Vector2(0, -27 * step);
            }
        }
        else if(UpOrDown == 1)
        {
            rectTransform.anchoredPosition += new Vector2(0, 27 *step) * Time.deltaTime*2;
            if (rectTransform.anchoredPosition.y > (oldPos.y))
            {
                UpOrDown = 0;
                rectTransform.anchoredPosition = oldPos;
            }
        }
    }

    //"上滑"结束
    public void up()
    {
        btn_up.SetActive(false);
        GetComponent<Animator>().SetBool("up", false);
        btn_down.SetActive(true);
        GetComponent<Animator>().SetBool("down", false);

    }
    //"下滑"开始
    public void down()
    {
        btn_up.SetActive(true);
        btn_down.SetActive(false);
    }
    //"上滑"开始
    public void click_up()
    {
        btn_down.SetActive(true);
        btn_up.SetActive(false);
        UpOrDown = 1;
    }
    //"下滑"结束
    public void click_down()
    {
        btn_up.SetActive(true);
        btn_down.SetActive(false);

        UpOrDown = 2;
    }
}
