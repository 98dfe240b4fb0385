/*
 * Each LateUpdate, when this object is inside a box around gmeShiGuanZhiJia (y below +0.076, x
 * from -0.13 to +0.128), it is pushed out.
 */
using UnityEngine;

public class LimitLiangTongSmall : MonoBehaviour
{
    public GameObject gmeShiGuanZhiJia;

    void LateUpdate()
    {
        if (this.gameObject.transform.position.y < gmeShiGuanZhiJia.transform.position.y + 0.076f)
        {
            if (this.gameObject.transform.position.x > gmeShiGuanZhiJia.transform.position.x - 0.13f)
            {
                if (this.gameObject.transform.position.x < gmeShiGuanZhiJia.transform.position.x + 0.128f)
                {
                    // The new y of +0.0765 sits just above the +0.076 limit, so the box check
                    // fails on the next frame.
                    this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x + 0.02f, gmeShiGuanZhiJia.transform.position.y + 0.0765f, this.gameObject.transform.position.z);
                }
            }
        }
    }
}
