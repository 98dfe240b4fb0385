/*
 * Keeps the child bar HuaHeng centred, stretched and turned between two child dot objects while
 * both dots lie inside a band around the parent's x position. Start caches the dots, the bar and
 * the parent, so it must run before the first Update. Each Update then fixes this object's
 * rotation, tests the band, moves and scales the bar, and sets its y rotation from Angle.
 */
using UnityEngine;
public class chm_chu_048_HuaHeng : MonoBehaviour
{
    public GameObject Dot1;
    public GameObject Dot2;
    private GameObject gmePatent;
    private GameObject HuaHeng;
    private float _ScaleX;
    void Start()
    {
        Dot1 = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(98138));

        Dot2 = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(98152));

        HuaHeng = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(98166));

        // Start assumes a parent exists; its x position is the centre of the band checked in
        // Update.
        gmePatent = gameObject.transform.parent.transform.gameObject;

        HuaHeng.transform.localEulerAngles = new Vector3(0, 0, 0);
    }

    // Update is called once per frame   
    void Update()
    {
        {
            if (gameObject.transform.parent != null)
            {
                gameObject.transform.localEulerAngles = new Vector3(90, 0, 0);

            }
            // The band's half-width is 0.1 times the parent's local x scale: a parent at x=2 with
            // scale 1 accepts dots from 1.9 to 2.1. If either dot is outside, the bar keeps its
            // last pose.
            if (Dot1.transform.position.x <= gmePatent.transform.position.x + 0.1f*transform.parent.localScale.x && Dot1.transform.position.x >= gmePatent.transform.position.x - 0.1f*transform.parent.localScale.x
                && Dot2.transform.position.x <= gmePatent.transform.position.x + 0.1f*transform.parent.localScale.x && Dot2.transform.position.x >= gmePatent.transform.position.x - 0.1f*transform.parent.localScale.x)
            {

                HuaHeng.transform.position =
                    new Vector3((Dot1.transform.position.x + Dot2.transform.position.x) * 0.5f,
                    HuaHeng.transform.position.y,
                    (Dot1.transform.position.z + Dot2.transform.position.z) * 0.5f);

                // The scale grows linearly with the dot distance: 0.02767228 gives 0.00276336, and
                // twice that distance gives twice the scale.
                _ScaleX = 0.00276336f * (Vector3.Distance(Dot1.transform.position, Dot2.transform.position) / 0.02767228f);

                HuaHeng.transform.localScale = new Vector3(_ScaleX, HuaHeng.transform.localScale.y, HuaHeng.transform.localScale.z);

                //向量坐标之间的距离不等于0 的时候
                if (Vector3.Distance(Dot1.transform.position, Dot2.transform.position) > 0)
                {
                    // When both dots share a z value, the rotation is not updated and the bar
                    // keeps its previous angle.
                    if (Dot1.transform.position.z != Dot2.transform.position.z)
                    {
                        float a = 0;

                        var XiangLiang = new Vector2(Dot1.transform.position.x - Dot2.transform.position.x,
                            Dot1.transform.position.z - Dot2.transform.position.z);
                        a = Angle(XiangLiang);

                        if (a != 0)
                        {
                            HuaHeng.transform.localEulerAngles = new Vector3(0, a, 0);
                        }
                    }
                }
            }
        }
    }


    // 返回向量与x正方向之间的夹角
    private float Angle(Vector2 XiangLiang)
    {
        var angle = 0f;
        // 向量与X轴正方向的夹角余弦值  X轴向量为(1,0)
        angle = Mathf.Acos(XiangLiang.x / Mathf.Sqrt(XiangLiang.x * XiangLiang.x + XiangLiang.y * XiangLiang.y)) * 57.29578f;

        // Acos yields 0 to 180 degrees, so the sign comes from y: (1,1) gives 45 and becomes -45,
        // while (-1,-1) stays at 135.
        if (XiangLiang.y > 0 && XiangLiang.x != 0)
        {
            angle = -angle;
        }

        return angle;
    }
}
