/*
 * Plays a cutting sequence. At Start it looks up the lab object named with "chm_gao_020_NieZi".
 * When this object, unparented and not yet cut, enters something named "shiguan" and that NieZi's
 * component reports putback, both are moved to y 2001, the animation plays, and QieGeNa finishes
 * the cut 2.2 s later.
 */
using System;
using UnityEngine;

public class chm_gao_040_CubeNa : MonoBehaviour
{
    private LabObjectChem labObj;
    public GameObject NaShape;
    public bool isQieGe;
    public bool isQieGeing;
    private bool stayInPeiYangMin;
    private GameObject NieZi;
    private Animation anima;

    void Awake()
    {
        this.anima = this.GetComponent<Animation>();
    }

    void Start()
    {
        // If several names match, the last one wins; if none match, NieZi stays null and the
        // trigger never starts a cut.
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.name.StartsWith("chm_gao_020_NieZi"))
            {
                this.NieZi = labObj.gmeObj;
            }
        }
    }

    void Update()
    {
        // After the cut, this object is detached whenever it ends up under a parent named with
        // "chm_gao_042_CubeNa".
        if (this.transform.parent != null && this.transform.parent.name.StartsWith("chm_gao_042_CubeNa") && this.isQieGe)
        {
            this.transform.parent = null;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.name.StartsWith("shiguan") && !this.isQieGe && this.transform.parent == null)
        {
            if (this.NieZi != null && this.NieZi.GetComponent<chm_gao_040_NieZi>().putback)
            {
                ShowLine.UseObj = null;
                // Moving to y 2001 takes the trigger object and NieZi out of the scene until
                // QieGeNa brings NieZi back.
                other.transform.position = new Vector3(0, 2001f, 0f);
                this.NieZi.transform.position = new Vector3(0f, 2001f, 0f);
                this.anima.Play();
                this.StartCoroutine(QieGeNa());
            }
        }
    }

    private System.Collections.IEnumerator QieGeNa() //钠切的时候执行该动作
    {
        yield return new WaitForSeconds(2.2f);
        this.isQieGe = true;
        this.NaShape.transform.parent = null;
        this.isQieGeing = false;
        // NieZi reappears 0.04 above this object once the cut is done.
        this.NieZi.transform.position = this.transform.position + new Vector3(0, 0.04f, 0);
    }


}
