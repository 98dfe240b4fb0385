/*
 * Builds a flat disc mesh once at startup: a centre vertex at the origin and splitnum rim vertices
 * on a radius-5 circle in the XZ plane, joined into a triangle fan and given to this object's
 * MeshFilter.
 */
using UnityEngine;

public class CreatCircle : MonoBehaviour
{
    //splitnum越大分割能力越强
    int splitnum = 1000;
    MeshFilter myMesh;
    void Start()
    {
        myMesh = GetComponent<MeshFilter>();

        // One centre vertex plus one per rim point, so 1001 vertices when splitnum is 1000.
        int ConUsigned = 1 + splitnum; //设置用于连接的顶点Number
        Vector3[] VertixArgu = new Vector3[ConUsigned];

        //circleMesh.vertices本质上是一个2D的Object,需要把三角面转化为1D的数字让电脑知道这些是三角顶点的顺序
        int numTriangles = splitnum * 3;
        Mesh circleMesh = new Mesh();//创建一个新网格
        int[] circleTriangles = new int[numTriangles];



        float circleAngle = 360;
        VertixArgu[0] = Vector3.zero;
        float angle_AB = Mathf.Deg2Rad * circleAngle; //定义弧度
        float angle_W = 0;
        float Angle_P = angle_AB / splitnum;//算出每个Triangle的平均角度

        for (int unK = 1; unK < ConUsigned; unK ++) {//循环,一次多一个顶点
            float p_x= Mathf.Cos(angle_W);
            float p_z = Mathf.Sin(angle_W);
            VertixArgu[unK] = new Vector3 (p_x * 5, VertixArgu[unK].y, p_z * 5);
            // Stepping the angle downward sets the winding order of every fan triangle; stepping
            // upward would flip which side Unity treats as the front face.
            angle_W -= Angle_P;
        }
     

        //画圆的方式是每一个三角型都已（0，0，0）坐标为连接点。
        for (int n = 0, o = 1; n < numTriangles - 3; n += 3, o++)
        {
            circleTriangles[n] = 0;//起始点
            circleTriangles[n + 1] = o;
            circleTriangles[n + 2] = o + 1;
        }
        // The loop stops one triangle early; this last triangle (0, 1000, 1) closes the fan by
        // joining the final rim vertex back to the first.
        circleTriangles[numTriangles - 3] = 0;
        circleTriangles[numTriangles - 2] = ConUsigned - 1;
        circleTriangles[numTriangles - 1] = 1;
        circleMesh.Clear(); //清空网格
        circleMesh.vertices = VertixArgu;//绘制点
        circleMesh.triangles = circleTriangles;//绘制三角
        myMesh.mesh = circleMesh;
    }
    void Update()
    {
    }
}
