/*
 * Snaps the parent chm_gao_027_MuTiao_S object back to a fixed point when this collider touches
 * objects whose names start with certain prefixes, and tilts the shapes object when it leaves one.
 * Each reset zeroes shapes' local rotation, moves mutiao to 0.4 above the touched object, then has
 * iTween glide it to a fixed world point over one second.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class chm_gao_027_MuTiaoMove : MonoBehaviour {
    private chm_gao_027_MuTiao_S mutiao;
    public GameObject shapes;

    // Use this for initialization  
    void Start () {
        // Start must run before any contact, or mutiao is still null when the handlers use it.
        mutiao =GetComponentInParent<chm_gao_027_MuTiao_S>();
    }

    // Update is called once per frame  
    void Update () {

    }

    void OnTriggerEnter(Collider other)
    {

        // The longer prefix is tested first because "shiguanjiazhantai" also starts with "shiguan"
        // and would otherwise fall into the next branch.
        if (other.name.StartsWith("shiguanjiazhantai"))
        {
            shapes.transform.localEulerAngles = Vector3.zero;
            mutiao.gameObject.transform.position = new Vector3(other.transform.position.x, other.transform.position.y + 0.4f, other.transform.position.z);
            iTween.MoveTo(mutiao.gameObject, new Vector3(-0.147f, 0.094f, -0.1174f), 1);

        }
        else if (other.name.StartsWith("shiguan"))
        {
            shapes.transform.localEulerAngles = Vector3.zero;
            mutiao.gameObject.transform.position = new Vector3(other.transform.position.x, other.transform.position.y + 0.4f, other.transform.position.z);
             iTween.MoveTo(mutiao.gameObject, new Vector3(-0.147f, 0.094f, -0.1174f), 1);

        }
    }
    void OnCollisionEnter(Collision collision)
    {
        //如果和地面接触应立即恢复原点 地面：dimianzhantai
        if (collision.gameObject.name.StartsWith("dimianzhantai"))
        {
            // The ground reset targets y 0.074 rather than the 0.094 used by the trigger branches.
            mutiao.gameObject.transform.position = new Vector3(collision.transform.position.x, collision.transform.position.y + 0.4f, collision.transform.position.z);
            shapes.transform.localEulerAngles = Vector3.zero;
            iTween.MoveTo(mutiao.gameObject, new Vector3(-0.147f, 0.074f, -0.1174f), 1);
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.name.StartsWith("shiguanjiazhantai"))
        {
            // The tilt of -15 degrees about z stays until the next contact zeroes it.
            shapes.transform.localEulerAngles = new Vector3(0, 0, -15);
        }
    }
}
