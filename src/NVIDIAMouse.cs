/*
 * Loads a cursor prefab from Resources once and, each frame, places it where the mouse ray from
 * this object's Camera hits a collider, scaling it with distance so it keeps a steady on-screen
 * size. With no hit, it sits at a fixed depth at the base size.
 */
using UnityEngine;
using UnityEngine.UI;

public class NVIDIAMouse : MonoBehaviour
{

    private GameObject biaojil;

    private float d0;
    private float s0;

    private float d1;
    private float s1;

    private void Start()
    {
        biaojil = (GameObject)Instantiate(Resources.Load("UI/NVIDIAMouse"), Vector3.zero, Quaternion.identity);

        d0 = 0.8316615f; //校准距离  
        s0 = 0.05f; //初始大小  
    }

    private void Update()
    {
        RaycastHit _linecheck;
        if (Physics.Raycast(gameObject.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), out _linecheck))
        {
            // Converting the hit to screen depth and back keeps the cursor exactly under the
            // mouse, at the depth of the hit.
            Vector3 _dimenson = gameObject.GetComponent<Camera>().WorldToScreenPoint(_linecheck.point);
            biaojil.transform.position = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, _dimenson.z));

            d1 = Vector3.Distance(gameObject.transform.position, biaojil.transform.position); //获取鼠标光标的世界空间的虚拟长度-隔着多长的距离  
            if (d0 != 0)
            {
                // Scale grows linearly with distance: at twice the calibration distance (about
                // 1.663), the scale is 0.05 × 2 = 0.1.
                s1 = Mathf.Abs(d1 * s0 / d0);
                biaojil.transform.localScale = new Vector3(s1, s1, s1);
            }
        }
        else
        {
            biaojil.transform.position = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0.82f));
            biaojil.transform.localScale = new Vector3(s0, s0, s0);
        }
    }








}
