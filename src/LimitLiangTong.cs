/*
 * Each LateUpdate, when this object is inside a box around gmeShiGuanZhiJia (x from -0.19 to
 * +0.175, y below +0.09), it is pushed out.
 */
using UnityEngine;

public class LimitLiangTong : MonoBehaviour
{
    public GameObject gmeShiGuanZhiJia;

    void LateUpdate()
    {
        if (this.gameObject.transform.position.x > gmeShiGuanZhiJia.transform.position.x - 0.19f)
        {
            if (this.gameObject.transform.position.x < gmeShiGuanZhiJia.transform.position.x + 0.175f)
            {
                if (this.gameObject.transform.position.y < gmeShiGuanZhiJia.transform.position.y + 0.09f)
                {
                    // It is lifted to 0.1 above the reference and moved 0.02 in x, so repeated
                    // frames walk it along x.
                    this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x + 0.02f, gmeShiGuanZhiJia.transform.position.y + 0.1f, this.gameObject.transform.position.z);
                }
            }
        }
    }
}
