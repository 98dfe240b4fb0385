// Stand-in for the MeshCut mesh-slicing plug-in: a renderer-side slicer, plain. It stores the cut
// that is asked for (the object hit, the point and the plane's normal) and cuts nothing.
using UnityEngine;

public static class MeshCut
{
    public static bool working;
    public static Transform _hit;
    public static Vector3 _hitPoint;
    public static Vector3 planeNormal;

    public static void StartCut() { }
}
