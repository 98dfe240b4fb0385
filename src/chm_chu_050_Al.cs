/*
 * Each frame fits the child named HuaHeng between the Dot1 and Dot2 objects. It is moved to their
 * midpoint when this object has a parent, stretched along Y in proportion to their distance, and
 * turned in Z to follow the x-y direction between them.
 */
using UnityEngine;

public class chm_chu_050_Al : MonoBehaviour
{
    public GameObject Dot1;
    public GameObject Dot2;
    private GameObject HuaHeng;
    private float _ScaleY;

    private void Start()
    {
        HuaHeng = Lab3D.GetChildGameObjectStartsWith(gameObject, "HuaHeng");
        // These lookups overwrite any Dot1 and Dot2 set in the Inspector with the first children
        // whose names start with these prefixes.
        Dot1 = Lab3D.GetChildGameObjectStartsWith(gameObject, "Dot1");
        Dot2 = Lab3D.GetChildGameObjectStartsWith(gameObject, "Dot2");
        HuaHeng.transform.localEulerAngles = new Vector3(0, 0, 0);
    }

    private void Update()
    {
        // Returning here also keeps the x-y difference nonzero below, so Angle never divides by a
        // zero length.
        if (Dot1.transform.position.x == Dot2.transform.position.x && Dot1.transform.position.y == Dot2.transform.position.y)
        {
            return;
        }
        if (Vector3.Distance(Dot1.transform.position, Dot2.transform.position) > 0f)
        {
            if (gameObject.transform.parent != null)
            {
                HuaHeng.transform.position = new Vector3((Dot1.transform.position.x + Dot2.transform.position.x) * 0.5f, (Dot1.transform.position.y + Dot2.transform.position.y) * 0.5f, (Dot1.transform.position.z + Dot2.transform.position.z) * 0.5f);
            }
            // Scale is proportional to distance: at a distance of 0.05479 it is about 0.0274, and
            // doubling the distance doubles it.
            _ScaleY = 0.027399450540542607f * (Vector3.Distance(Dot1.transform.position, Dot2.transform.position) / 0.05479f);
            float angleDeg = Angle(new Vector2(Dot1.transform.position.x - Dot2.transform.position.x, Dot1.transform.position.y - Dot2.transform.position.y));
            // The parent's rotation is reset to 90 degrees about X every frame.
            gameObject.transform.localEulerAngles = new Vector3(90, 0, 0);
            HuaHeng.transform.localEulerAngles = new Vector3(0, 0, 90 - angleDeg);
            HuaHeng.transform.localScale = new Vector3(HuaHeng.transform.localScale.x, _ScaleY, HuaHeng.transform.localScale.z);
        }
    }

    private float Angle(Vector2 XiangLiang)
    {
        // Acos of the normalized x gives 0 to 180 degrees. For (1,1) it gives 45, which is then
        // negated to -45, so HuaHeng turns 135 degrees.
        float angleDeg = Mathf.Acos(XiangLiang.x / Mathf.Sqrt(XiangLiang.x * XiangLiang.x + XiangLiang.y * XiangLiang.y)) * 57.29578f;
        // A vector pointing straight up, (0,1), keeps +90, which gives HuaHeng a Z rotation of 0.
        if (XiangLiang.y > 0f && XiangLiang.x != 0f)
        {
            angleDeg = -angleDeg;
        }
        return angleDeg;
    }
}
