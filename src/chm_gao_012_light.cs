/*
 * Bobs the object to local Y 0.01 and back endlessly, 0.05 seconds per leg.
 */
using UnityEngine;
using DG.Tweening;


public class chm_gao_012_light : MonoBehaviour {
    private float firetime;
    // Use this for initialization
    void Start () {
        transform.DOLocalMoveY(0.01f, 0.05f).SetLoops(-1, LoopType.Yoyo);
    }
}
