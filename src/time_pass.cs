/*
 * Animates clock hands: enabling tweens a count from 0 to TimeLength over passTime seconds, Update
 * turns the hands from that count, and the parent object is hidden one second after the tween
 * ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class time_pass : MonoBehaviour {

    private int Sec;
    private int Hour;
    private int Min;
    private int mymin;
    public GameObject Shi, Fen, Miao;
    public int TimeLength;
    public float passTime;

    void OnEnable() {
        Sec = 0;
        Hour = 0;
        Min = 0;
        if (TimeLength >= 3600)
            Miao.SetActive(false);
        // iTween calls fun with each tween value and comp on completion, both looked up by name on
        // this object.
        iTween.ValueTo(gameObject, iTween.Hash("from", Sec, "to", Sec + TimeLength, "time", passTime, "onupdate", "fun", "oncompletetarget", gameObject, "oncomplete", "comp"));
    }

    // Update is called once per frame
    void Update()
    {
        if (TimeLength >= 7200)
            Miao.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, -6 * mymin);
        if (TimeLength < 7200)
        {
            // The count acts as seconds: at 3600 the minute hand turns 360 degrees and the hour
            // hand 30.
            Fen.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, -6 * Min - 0.1f*mymin);
        }

        Shi.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, -(30 * Hour + 0.008333334f*mymin));

    }

    void fun(int value) {
        mymin = value;
    }

    void comp()
    {
        Invoke("compadd", 1f);
    }

    void compadd()
    {
        transform.parent.gameObject.SetActive(false);
    }

    public void OnDown()
    {
        Lab3D.isMouseCtrlButton = true;
    }
}
