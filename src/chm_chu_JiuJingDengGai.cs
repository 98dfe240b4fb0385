/*
 * Holds this object at a fixed height above the holder object. It does this while the object is
 * touching the holder, either by trigger or by collision, and only if it has come below that
 * height. The holder is matched by name, so any object sharing that name counts.
 */
using System; // DateTime
using System.Collections; // Coroutine
using System.Collections.Generic; // List<T>
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class chm_chu_JiuJingDengGai : MonoBehaviour {
    public GameObject GmeShiGuanZhiJia; 
    public float _H;
    private bool _Cant;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (_Cant ) {
            // Pins the height in both directions until contact ends. For example, if the holder is
            // at y 0.05 and _H is 0.1, the object is held at y 0.15.
            transform.position = new Vector3(transform.position.x, GmeShiGuanZhiJia.transform.position.y + _H, transform.position.z);
        }
    }
    private void OnTriggerEnter(Collider other) {
    }
    void OnTriggerStay(Collider other)
    {
        if (other.name == GmeShiGuanZhiJia.name) {
            if (transform.position.y < GmeShiGuanZhiJia.transform.position.y + _H) {
                // Locking starts only when the object is below the limit, so touching the holder
                // from above does not snap it.
                _Cant = true;
            }
        }
    }

    private void OnTriggerExit(Collider other) {
        if (other.name == GmeShiGuanZhiJia.name) {
            _Cant = false;
        }
    }
    void OnCollisionStay(Collision other)
    {
        if (other.transform.name == GmeShiGuanZhiJia.name) 
            if (transform.position.y < GmeShiGuanZhiJia.transform.position.y + _H) {
                _Cant = true;
            }
    }
    void OnCollisionExit(Collision other)
    {
        if (other.transform.name == GmeShiGuanZhiJia.name) {
            _Cant = false;
        }
    }
}
