/*
 * Runs a stopwatch that each mouse click starts or stops: while running, scaled time turns two
 * hands and is written to a label. On stop, the time is cleared and the label shown, and with
 * needHide set the whole object deactivates after about four seconds of display.
 */
using UnityEngine;

public class chm_gao_MiaoBiao_S : MonoBehaviour
{
    public bool needHide = false;
    [HideInInspector]
    public bool startRun = false;
    [HideInInspector]
    public float timer = 0;
    [HideInInspector]
    public float speed = 0;
    private GameObject zhiZhengS;
    private GameObject zhiZhengMin;

    bool isReSet = false;
    GameObject TimeShow;
    float showTimer = 0;
    void Start()
    {
        name = "钟表_S";
        zhiZhengMin = Lab3D.GetChildGameObjectByName(gameObject, "钟表_S／时间指针");
        zhiZhengS = Lab3D.GetChildGameObjectByName(gameObject, "钟表_S／秒针");

        TimeShow = Lab3D.GetChildGameObjectByName(gameObject, "Canvas/TimeShow");
        TimeShow.SetActive(false);
        timer = 0;
    }
    void Update()
    {
        if (startRun)
        {
            // speed scales real time, so at its default of 0 the timer does not advance.
            timer += Time.deltaTime * speed;

            // The seconds hand turns 12 degrees per unit, so timer 15 gives -90 + 180 = 90; the
            // other hand turns 30 times slower.
            zhiZhengS.transform.localEulerAngles = new Vector3(-90f + timer * 12, -90, -90f);
            zhiZhengMin.transform.localEulerAngles = new Vector3(-90f + timer * 0.4f, -90, 90f);
            TimeShow.GetComponent<TextMesh>().text = timer.ToString("f1")+ "s";
        }
        else
        {

            // Runs once per stop, because the reset below zeroes timer in the same frame; after
            // that the hands return to rest.
            if (timer > 0)
            {
                TimeShow.SetActive(false); 
                isReSet = true;
            }
            else
            {
                zhiZhengS.transform.localEulerAngles = new Vector3(-90f, 0, 0f);
                zhiZhengMin.transform.localEulerAngles = new Vector3(-90f, 0, 0f);
            }
        }

        if (needHide)
        {
            if (isReSet)
            {
                timer = 0;
                isReSet = false;
                TimeShow.SetActive(true);
            }
            HideMiaoBiao();
        }else
        {
            // Without needHide, the display count gets only this one frame, so the object stays
            // active.
            if(isReSet)
            {
                timer = 0;
                isReSet = false;
                TimeShow.SetActive(true);
                HideMiaoBiao();
            }            
        }
    }

    void HideMiaoBiao()
    {
        if (TimeShow.activeSelf == false)
        {
            showTimer = 0;
            return;
        }

        showTimer += Time.deltaTime;

        // The object is hidden only while stopped, once the label has been shown for more than
        // four seconds.
        if(!startRun && showTimer > 4)
        {
            showTimer = 0;
            TimeShow.SetActive(false);
            gameObject.SetActive(false);
        }
    }

    private void OnMouseDown()
    {
        startRun = !startRun;
    }
}
