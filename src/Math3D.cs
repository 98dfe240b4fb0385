/*
 * Static 3D geometry helpers: perpendicular feet on a plane or a line, a line-plane intersection,
 * and the 0-to-2π angle of a 2D vector, each computed directly from its arguments.
 */
using UnityEngine;

public static class Math3D
{
    public static int intVar1;

    /**
    *求点a与平面pp的垂线结果点N
    */
    public static Vector3 GetFootOfPlane3D(Vector3 point , Vector3 vp , Vector3 pp)
    {//求点到平面垂线N的方程
        float A, B, C, D;//plane1方程：Ax+By+Cz+D=0
        A = vp.x;
        B = vp.y;
        C = vp.z;
        D = -A * pp.x - B * pp.y - C *pp.z;//由已知的点p和平面2方程带入
        
        // k is the signed offset along normal vp. Example: point (0,5,0) with normal (0,2,0)
        // through the origin gives k = 10/4 = 2.5 and foot (0,0,0).
        float k = (A * point.x + B * point.y + C * point.z + D) / (A * A + B * B + C * C);//根据面外一点p(x0,y0,z0)到平面ax+by+cz+d=0的距离公式知
        
        return new Vector3(point.x - A * k, point.y - B * k, point.z - C * k);
    }

    public static Vector3 CrossPointOfLineAndPlane(Vector3 m , Vector3 vl, Vector3 n , Vector3 vp)
    {
        float t , k;
        Vector3 cross;
        // A near-zero dot product of normal and direction means the line is parallel to the plane,
        // and every coordinate of the result is then 1e20.
        if (Mathf.Abs(k = vp.x * vl.x + vp.y * vl.y + vp.z * vl.z) < 1e-10)
            return new Vector3(1e20f, 1e20f, 1e20f);//直线平行
        t = ((n.x - m.x) * vp.x + (n.y - m.y) * vp.y + (n.z - m.z) * vp.z) / k;
        cross.x = m.x + vl.x * t;
        cross.y = m.y + vl.y * t;
        cross.z = m.z + vl.z * t;
        return cross;
    }

    public static Vector3 GetFootOfLine3D(Vector3 point , Vector3 begin , Vector3 end , bool IsIn)
    {
        Vector3 pt;
        float dx, dy, dz, t, leg, dis, mline, nline;
        pt = Vector3.zero;
        dx = begin.x - end.x;
        dy = begin.y - end.y;
        dz = begin.z - end.z;
        if (Mathf.Abs(dx) < 1e-6 && Mathf.Abs(dy) < 1e-6 && Mathf.Abs(dz) < 1e-6)
            return begin;

        // The direction runs begin minus end. Example: begin at the origin, end (10,0,0) and point
        // (12,3,0) give t = -1.2 and pt (12,0,0).
        leg = (point.x - begin.x) * (begin.x - end.x) + (point.y - begin.y) * (begin.y - end.y) + (point.z - begin.z) * (begin.z - end.z);

        t = leg / (dx * dx + dy * dy + dz * dz);
        pt.x = begin.x + dx * t;
        pt.y = begin.y + dy * t;
        pt.z = begin.z + dz * t;
        if (!IsIn)
            return pt;

        leg = Vector3.Distance(begin, end);
        mline = Vector3.Distance(pt, begin);
        dis = Vector3.Distance(pt, end);
        nline = dis + mline;
        // With IsIn, a foot that lies off the segment, where its distances to both ends exceed the
        // segment length, is replaced by the nearer end; in the example above that is end.
        if (nline - leg > leg * 1e-6)
        {
            if (mline < dis)
                return begin;
            return end;
        }
        return pt;
    }

    public static float XYToRad(float x , float y)
    {
        float rad = 0f;
        // The result lies in [0, 2π); x near zero maps to π/2, 3π/2 or 0 by the sign of y, and
        // (-1,-1) gives 5π/4.
        if (x >= 1e-6)
        {
            rad = Mathf.Atan(y / x);
            if (rad < 0) 
                rad += (Mathf.PI * 2.0f);
            return rad;
        }
        else if(x <= -1e-6)
        {
            rad = Mathf.Atan(y / x) + Mathf.PI;
            return rad;
        }
        else
        {
            if (y >= 1e-6)
                return Mathf.PI / 2.0f;
            else if(y <= -1e-6)
                return Mathf.PI * 1.5f;
            else
                return 0f;
        }
    }
}
