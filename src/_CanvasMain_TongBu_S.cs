using UnityEngine;

// The main canvas of the synchronous ("TongBu") lessons: holds the blackboard panel.
public class _CanvasMain_TongBu_S : MonoBehaviour
{
    public GameObject gmeBlackBoard;
}
