/*
 * Once the isChongQi flag on the tagged run-script object is set, this script shrinks a named
 * child's Y scale by 0.5 per second each frame until it is no longer above 0.5.
 */
using UnityEngine;

public class QiTongDa : MonoBehaviour
{
    private GameObject gmeQiTongShen;
    private GameObject gmeQiTongGai;
    private GameObject gmeRunScript;
    // Start is called before the first frame update
    void Start()
    {
        gmeQiTongShen = Lab3D.GetChildGameObjectByName(gameObject, "dg_chu_043_S_603_ZS");
        gmeQiTongGai = Lab3D.GetChildGameObjectByName(gameObject, "dg_chu_043_S_604_YX");
        gmeRunScript = GameObject.FindGameObjectWithTag("dg_chu_002_RunScript");
    }

    // Update is called once per frame
    void Update()
    {
        //初始伸出
        if(gmeRunScript.GetComponent<chm_chu_043_S>().isChongQi)
        {
            // Starting from a Y scale of 1, the object reaches 0.5 after about one second; X and Z
            // are set back to 1 on every frame.
            if (gmeQiTongShen.transform.localScale.y > 0.5)
            {
                gmeQiTongShen.transform.localScale = new Vector3(1, gmeQiTongShen.transform.localScale.y - 0.5f * Time.deltaTime, 1);
            }
        }
    }
}
