/*
 * Attaches this object to gmeShiGuan when the two touch and the mouse is idle. Once it has dropped
 * to or below the "33_木夹" child, it snaps there, adds 0.009 of 金属锌 to gmeShiGuan's chemistry
 * container and destroys itself. Start must find labShiGuan before Update reaches that step.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class chm_chu_039_GTKL : MonoBehaviour
{
    //GTKL为木夹，gmeShiGuan为试管
    public GameObject gmeShiGuan;
    GameObject ShiGuanLieWen;
    LabObjectChem labShiGuan;
    GameObject GTKL;
    public Text textTiShi;

    // Start is called before the first frame update
    void Start()
    {
        ShiGuanLieWen = Lab3D.GetChildGameObjectStartsWith(gmeShiGuan, "30_铁架台");
        GTKL = Lab3D.GetChildGameObjectStartsWith(gmeShiGuan, "33_木夹");
        // Finds the lab entry whose gmeObj is gmeShiGuan. If none matches, or the match is not a
        // LabObjectChem, labShiGuan stays null.
        foreach (LabObject _labObj in Lab3D.labObjs)
        {
            if (_labObj.gmeObj == gmeShiGuan)
            {
                labShiGuan = _labObj as LabObjectChem;
                break;
            }

        }
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing happens until OnTriggerStay has parented this object under gmeShiGuan and it has
        // fallen to GTKL's height.
        if (transform.position.y > GTKL.transform.position.y || transform.parent != gmeShiGuan.transform) 
            return;
        transform.position = GTKL.transform.position;
        GetComponent<Rigidbody>().useGravity = false;
        GetComponent<BoxCollider>().isTrigger = true;
        GetComponent<Rigidbody>().isKinematic = true;
        labShiGuan.chemContainer.AddYP("金属锌", 0.009f);
        Destroy(gameObject);
    }
    void OnTriggerStay(Collider other)
    {
        if (other.name != gmeShiGuan.name)
            return;
        if (Lab3D.mouseState == MouseState.None && transform.parent.name == "30_TAJ_thermometer")
        {
            if (!ShiGuanLieWen.GetComponent<MeshRenderer>().enabled)
            {
                transform.SetParent(gmeShiGuan.transform);
                // When gmeShiGuan is tilted, the collider becomes solid, so the falling object
                // collides instead of passing through.
                if (gmeShiGuan.transform.localEulerAngles.z != 0)
                {
                    gameObject.GetComponent<BoxCollider>().isTrigger = false;
                }
                gameObject.GetComponent<Rigidbody>().useGravity = true;
            }
            if (gmeShiGuan.transform.localEulerAngles.z == 0)
            {
                ShiGuanLieWen.SetActive(true);
                textTiShi.text = "请先试管放入铁架台上！";
            }
        }
        // Runs on every stay with gmeShiGuan, whatever the checks above decided.
        GameObject.Find("试管夹_1").GetComponent<chm_chu_039_S>().State = 5;
    }
}
