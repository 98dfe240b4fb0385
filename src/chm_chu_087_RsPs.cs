/*
 * Runs the particle effect after the named pen collider has stayed inside this trigger for 0.3
 * seconds of accumulated time. The collider is solid while particles play and a trigger otherwise.
 */
using UnityEngine;

public class chm_chu_087_RsPs : MonoBehaviour {

    ParticleSystem ps;

    bool isPlay = false;
    float fTimeToStop = 0;
    
    void Start () {
        ps = transform.GetComponent<ParticleSystem>();
        ps.Stop();
    }
	
	void Update ()
    {
        if (isPlay == true)
        {
            if (!ps.isPlaying)
            {
                // Time counts only while the system is idle and the pen remains inside. Leaving
                // resets it through OnTriggerExit.
                fTimeToStop += Time.deltaTime;

                if(fTimeToStop >= 0.3f)
                {
                    ps.Play();
                    fTimeToStop = 0;
                    isPlay = false;
                }
            }
        }

        if (ps.isPlaying)
        {
            // Turning the collider solid while playing also stops trigger callbacks until the
            // system stops.
            GetComponent<CapsuleCollider>().isTrigger = false;
        }
        else
        {
            GetComponent<CapsuleCollider>().isTrigger = true;
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.name == "Rei" + "Pen_011_HanGan02" || other.name == "Pen_011_HanGan02")
        {           
            if (!ps.isPlaying)
            {
                isPlay = true;
            }               
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.name == "Rei" + "Pen_011_HanGan02" || other.name == "Pen_011_HanGan02")
        {            
            isPlay = false;
            fTimeToStop = 0;
        }
    }
}
