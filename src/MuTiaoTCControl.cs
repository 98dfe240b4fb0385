/*
 * Keeps this object from sinking through either of two glass pieces by snapping it back to its
 * starting offset from the "clip_huohe" object, raised slightly.
 */
using UnityEngine;
using DG.Tweening;
using Valve.VR;
public partial class MuTiaoTCControl : MonoBehaviour
{
    public GameObject BoLiPian;
    public GameObject BoLiPian2;
    private GameObject Fire;
    private Vector3 _offset;
    private bool _TcControler = false;
 
    // Start is called before the first frame update
    void Start()
    {
        Fire = Lab3D.GetChildGameObjectStartsWith(gameObject, "clip_huohe");
        // The offset is captured once, so later snaps restore the placement from scene start.
        _offset = transform.position - Fire.transform.position;
    }
    
    // Update is called once per frame
    void Update()
    {
        
    }
 
    void OnTriggerStay(Collider other)
    {
        // Reacts only when the piece is within 0.031 of its parent's origin on x and the touching
        // collider has the same name.
        if (Mathf.Abs(BoLiPian.transform.localPosition.x) <= 0.031f && other.transform.name == BoLiPian.transform.name)
        {
            if (Fire.transform.position.y <= BoLiPian.transform.position.y && BoLiPian.tag == "MuTiao")
            {
                // The 0.003 lift on y is added to the offset.
                transform.position = _offset + Fire.transform.position + new Vector3(0, 0.003f, 0);
            }
        }
        // The second piece is tested separately, so both snaps can run in one call.
        if (Mathf.Abs(BoLiPian2.transform.localPosition.x) <= 0.031f && other.transform.name == BoLiPian2.transform.name)
        {
            if (Fire.transform.position.y <= BoLiPian2.transform.position.y && BoLiPian2.tag == "MuTiao")
            {
                transform.position = _offset + Fire.transform.position + new Vector3(0, 0.003f, 0);
            }
        }
    }
}
