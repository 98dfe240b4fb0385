/*
 * Reacts to trigger contacts on a lab container, found in Lab3D.labObjs by its parent's name.
 * Contact with chmM_JLB_T plays a sound chosen by the parent's tilt, and empties the container if
 * it holds B.HNa. Contact with chmP_S pushes that particle system sideways. Update later resets
 * that push and hides the Dl_KL_BaHou child.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class chm_gao_JCH2 : MonoBehaviour
{
    public bool isChun;

    public AudioClip clip_JianRui;
    public AudioClip clip_Pu;

    private LabObjectChem labShiGuan;
    private AudioSource audio;
    private BoxCollider collider;
    private GameObject gmeShou;
    private ParticleSystem psFireJJD;
    void Start()
    {
        // Each entry is cast before the name check, so if no name matches the parent, the last
        // entry in the list is kept.
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            labShiGuan = labObj as LabObjectChem;
            if (labObj.name == transform.parent.name)
            {
                break;
            }
        }
        audio = GetComponent<AudioSource>();
        collider = gameObject.GetComponent<BoxCollider>();
        gmeShou = Lab3D.GetChildGameObjectByName(labShiGuan.gmeObj, "Dl_KL_BaHou");
    }
    private float collidertime;
    void Update()
    {
        // Acts only while the collider is not a trigger, restoring it 0.2 seconds after the last
        // timestamp set in OnTriggerEnter.
        if (collider.isTrigger)
        {
            return;
        }
        if (Time.time - collidertime > 0.2f)
        {
            collider.isTrigger = true;
            gmeShou.SetActive(false);
            if (psFireJJD != null)
            {
                var velOverLifetime = psFireJJD.velocityOverLifetime;
                velOverLifetime.x = new ParticleSystem.MinMaxCurve(0f);
                // Dropping the reference makes the velocity reset run once.
                psFireJJD = null;
            }
        }
    }


    void OnTriggerEnter(Collider other)
    {
        // While the Dl_KL_BaHou child is shown, a contact only refreshes the timestamp that Update
        // waits on.
        if (gmeShou.activeSelf)
        {
            Debug.Log("启动");
            collidertime = Time.time;
            return;
        }



        if (other.name == "chmM_JLB_T")
        {
            // A z angle below 180 degrees picks clip_JianRui and clears isChun.
            if (transform.parent.localEulerAngles.z < 180)
            {
                audio.clip = clip_JianRui;
                Debug.Log("剪刀碎");
                isChun = false;
                audio.Play();
            }
            else
            {
                audio.clip = clip_Pu;
                audio.Play();
                Debug.Log("剪刀闭");
            }


            // Finding B.HNa sets isChun back to true, overriding the branch above.
            if (labShiGuan.chemContainer.GetYPIndex("B.HNa")!=-1)
            {
                isChun = true;
                labShiGuan.chemContainer.yp.Clear();
                Debug.Log("清空盐酸！！！！！！！！！！");
                LabRongQi.ToStandardAPGasDX(labShiGuan.chemContainer);
            }
        }



        if (other.name == "chmO_S_T01")
        {
            Lab3D.GetChildGameObjectStartsWith(gmeShou, "Dl_KL_BaHou_DS_Mid").transform.localEulerAngles = new Vector3(302.2945f, 112.8128f, 291.9605f);
        }


        int caIndex = labShiGuan.chemContainer.GetYPIndex("A.CaCo3");
        // Gas volume apart from A.CaCo3 must be about zero; a total of 0.3 with 0.3 of A.CaCo3
        // gives 0 and goes on.
        if (labShiGuan.chemContainer.all_qiti_tiji - (caIndex == -1 ? 0f : labShiGuan.chemContainer.yp_tiji[caIndex]) > 0.00001f)
        {
            return;
        }

        if (other.name == "chmP_S")
        {
            psFireJJD = other.GetComponent<ParticleSystem>();
            if (psFireJJD != null)
            {
                var velOverLifetime = psFireJJD.velocityOverLifetime;
                velOverLifetime.x = new ParticleSystem.MinMaxCurve(-0.02f);
            }
        }
    }
}
