/*
 * Counts two digit labels up from 0 to num over five seconds with iTween.ValueTo, which calls fun
 * by name with each value. When the tween ends, comp waits one second and compadd deactivates the
 * parent.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.CompilerServices;

public class time_monpass : MonoBehaviour
{
    public Text t1;
    public Text t2;
    public int num;
    // Start is called before the first frame update
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", num, "time", 5f, "onupdate","fun","oncomplete","comp"));
    }

    // Update is called once per frame
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void fun(int value)
    {
       // t1 gets value / 10 and t2 the last digit, so 47 shows 4 and 7; 123 would give 12 and 3.
       t1.text=(value/10).ToString();
        t2.text = (value % 10).ToString();

    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void comp()
    {
        Invoke("compadd",1f);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void compadd()
    {
        transform.parent.gameObject.SetActive(false);
    }
}
