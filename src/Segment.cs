/*
 * One link from a to b at angle radians with length len. CaculateB derives b from the other three,
 * and Follow changes a and angle without calling it, so callers run update afterwards.
 */
using UnityEngine;
[System.Serializable]
public partial class Segment
{
    public Vector2 a;
    public Vector2 b;
    public float len;
    public float angle;

    public Segment(float x, float y, float len_, float angle_)
    {
        a = new Vector2(x, y); len = len_; angle = angle_;
        CaculateB();
    }

    public Segment(Segment parent, float len_, float angle_)
    {
        a = parent.b; len = len_; angle = angle_;
        CaculateB();
    }

    public void SetA(Vector2 a_)
    {
        a = a_;
        CaculateB();
    }

    public void Follow(Vector2 pos)
    {
        Vector3 temp = Vector3.Normalize(pos - a);


        angle = Mathf.Atan2(temp.y, temp.x);

        // Steps back len from pos along the direction, so after update b lands on pos; e.g.
        // a=(0,0), pos=(2,0), len=1 gives angle 0, a=(1,0), b=(2,0).
        temp = temp * len * -1;

        a = pos + new Vector2(temp.x, temp.y);
    }
    public void Show()
    {
        Gizmos.DrawLine(a, b);
        Gizmos.DrawSphere(a, len * 0.1f);
    }

    public void CaculateB()
    {
        float dy = 0;
        float dx = 0;
        dy = len * Mathf.Sin(angle);
        dx = len * Mathf.Cos(angle);
        b = new Vector2(a.x + dx, a.y + dy);
    }

    public void update()
    {
        CaculateB();
    }
}
