/*
 * Reacts to one gas, looked up as "乙炔", in the parent container found in Lab3D.labObjs. On
 * touching either named marker, it plays one of two clips depending on whether that gas is over
 * 60% of the gas volume, and sets isChun to match. It then makes the collider solid, pushes the
 * marker's particles sideways, empties the container and enables its first link property. Update
 * turns the trigger back on after 0.2 s. When the gas share is over 60% and the container has no
 * links and no liquid, Update shows the hand and tilts and lifts the container; any liquid hides
 * the hand again.
 */
using UnityEngine;

public class chm_gao_JCC2H2 : MonoBehaviour
{
    public bool isChun = false;
    public AudioClip clip_JianRui;
    public AudioClip clip_Pu;
    LabObjectChem labShiGuan;
    AudioSource audio;
    BoxCollider collider;
    GameObject gmeShou;
    ParticleSystem psFireJJD;
    float collidertime;
    void Start()
    {
        // The last object whose name matches the parent wins; with no match labShiGuan stays null
        // and the next lines fail.
        foreach (var item in Lab3D.labObjs)
        {
            if (item.name == transform.parent.name)
            {
                labShiGuan = item as LabObjectChem;
            }
        }
        audio = GetComponent<AudioSource>();
        collider = gameObject.GetComponent<BoxCollider>();
        gmeShou = Lab3D.GetChildGameObjectByName(labShiGuan.gmeObj, "aniShou");
    }

    // Update is called once per frame
    void Update()
    {
        if (!collider.isTrigger)
        {
            // collidertime is set in OnTriggerEnter, so the collider stays solid for just over 0.2
            // s after a hit.
            if (Time.time - collidertime > 0.2f)
            {
                collider.isTrigger = true;
                gmeShou.SetActive(false);
                if (psFireJJD != null)
                {
                    // The module struct writes through to the particle system, so zeroing x stops
                    // the sideways drift set on a hit.
                    var vel = psFireJJD.velocityOverLifetime;
                    vel.x = 0;
                    psFireJJD = null;
                }
            }
        }
        int index = labShiGuan.chemContainer.GetYPIndex("乙炔");
        if (!gmeShou.activeSelf && index != -1)
        {
            // For example, 0.7 of 1.0 gives 0.7, over 0.6, so the hand may appear.
            if (labShiGuan.chemContainer.yp_tiji[index] / labShiGuan.chemContainer.all_qiti_tiji > 0.6f)
            {
                if (labShiGuan.linkedBys.Count <= 0 && labShiGuan.chemContainer.liquidV <= 0)
                {
                    gmeShou.SetActive(true);
                    // Pivots 45 degrees about a point half the talmeRelPoint height below the
                    // pivot, then lifts 0.3 units.
                    Vector3 point = new Vector3(0f, labShiGuan.labRongQi.talmeRelPoint.y / 2 - 0.0006f, 0);
                    labShiGuan.gmeObj.transform.RotateAround(transform.TransformPoint(point), Vector3.forward, -45);
                    labShiGuan.gmeObj.transform.position += new Vector3(0f, 0.3f, 0f);
                    // Turned back on when the next marker hit resets the container.
                    labShiGuan.linkByPropertys[0].isEnable = false;
                }
            }
        }
        if (gmeShou.activeSelf)
        {
            if (labShiGuan.chemContainer.liquidV > 0)
            {
                gmeShou.SetActive(false);
            }
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.name == "aniShouKouWeiZhiMark1"
            || other.name == "aniShouSheWeiZhiMark1")
        {
            if (labShiGuan.chemContainer.GetYPIndex("乙炔") == -1)
            {
                return;
            }
            if (gmeShou.activeSelf)
            {
                Lab3D.GetChildGameObjectStartsWith(gmeShou, "CuXiaoGuanFenZhi").transform.localEulerAngles = new Vector3(302.2945f, 112.8128f, 291.9605f);
            }
            // Exactly 60%, such as 6 of 10, is not over 0.6 and plays clip_JianRui.
            if (labShiGuan.chemContainer.yp_tiji[labShiGuan.chemContainer.GetYPIndex("乙炔")] / labShiGuan.chemContainer.all_qiti_tiji > 0.6f)
            {
                audio.clip = clip_Pu;
                audio.Play();
                isChun = true;
            }
            else
            {
                audio.clip = clip_JianRui;
                audio.Play();
                isChun = false;
            }
            collider.isTrigger = false;
            psFireJJD = other.GetComponent<ParticleSystem>();
            var vel = psFireJJD.velocityOverLifetime;
            // The drift is only applied while the parent's z rotation is under 180 degrees.
            if (transform.parent.localEulerAngles.z < 180)
            {
                vel.x = -0.02f;
            }
            collidertime = Time.time;
            labShiGuan.chemContainer.yp.Clear();
            LabRongQi.ToStandardAPGasDX(labShiGuan.chemContainer);
            labShiGuan.linkByPropertys[0].isEnable = true;
        }
    }
}
