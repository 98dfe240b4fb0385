/*
 * Burns off the hydrogen in the parent's container when a hydrogen or oxygen projectile enters
 * this trigger. Start finds the lab object whose name matches the parent transform, the
 * AudioSource and two child particle systems. OnTriggerEnter filters the collider by name, by
 * whether it is active and by its particle state. If the container holds more than 0.1 volume of
 * hydrogen, it plays a sound and a burst, removes all the hydrogen, and starts StopFire to end the
 * burst.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class chm_gao_016_JCH2 : MonoBehaviour
{
    private LabObjectChem labShiGuan;								//塞子所在锥瓶
    private AudioSource audio;
    private ParticleSystem fire;									//能量转化粒子
    private ParticleSystem fireBC;								//saibingpao

    void Start()
    {
        foreach (LabObject objTemp in Lab3D.labObjs)
        {
            if (objTemp.name == transform.parent.name)
            {
                labShiGuan = objTemp as LabObjectChem;
                break;
            }
        }

        audio = GetComponent<AudioSource>();
        fire = Lab3D.GetChildGameObjectByName(gameObject, StaticString.name.name_stoppershuihua2).GetComponent<ParticleSystem>();
        fireBC = Lab3D.GetChildGameObjectByName(gameObject, StaticString.name.name_stoppershuihua).GetComponent<ParticleSystem>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.name != StaticString.name.projectile_H2 && other.name != StaticString.name.projectile_O2)
            return;
        if (other.gameObject.activeInHierarchy == false)
            return;
        // Only a particle emitter with a positive start size that is still playing counts as a
        // hit.
        if (other.GetComponent<ParticleSystem>().startSize > 0)
        {
            if (other.GetComponent<ParticleSystem>().isPlaying == false)
                return;
            // An index of -1 means the container has no hydrogen entry, so nothing changes.
            int h2yp = labShiGuan.chemContainer.GetYPIndex(LabObjectChem.STR_YP_H2);
            if (h2yp != -1)
            {
                if (labShiGuan.chemContainer.yp_tiji[h2yp] > 0.1f)
                {
                    audio.Play();
                    fireBC.Play();
                    // Adding the negative of the current moles brings the hydrogen amount to zero.
                    labShiGuan.chemContainer.AddYP(LabObjectChem.STR_YP_H2, -labShiGuan.chemContainer.yp_mol[h2yp]);
                    StartCoroutine(StopFire());
                }
                // This runs whenever the hydrogen entry exists, including when the volume was too
                // small to burn.
                LabRongQi.ToStandardAPGasDX(labShiGuan.chemContainer);
            }
        }
    }


    /// <summary>
    /// Each burn starts its own coroutine, and each one stops the burst 0.1 seconds later.
    /// </summary>
    IEnumerator StopFire()         //等待一段时间关闭粒子动画
    {
        yield return new WaitForSeconds(0.1f);
        fireBC.Stop();
    }

}
