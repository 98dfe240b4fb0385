/*
 * Lights the fire effect while a playing, nonzero-size particle object whose name starts with the
 * prefix stays in the trigger, and stops it when that object leaves.
 */
using UnityEngine;

public class FireTest : MonoBehaviour
{
    private ParticleSystem ps_Smoke;

    private ParticleSystem ps_Fire;

    private GameObject gmeHuoChai;

    private float timer;

    private void Start()
    {
        ps_Smoke = base.transform.GetChild(0).GetComponent<ParticleSystem>();
        ps_Fire = base.transform.GetChild(1).GetComponent<ParticleSystem>();
        // Keeps the smoke's starting lifetime so exit can restore it after it is zeroed.
        timer = ps_Smoke.startLifetime;
    }

    private void OnTriggerStay(Collider other)
    {
        if (!ps_Smoke.isPlaying || !other.name.StartsWith("MATCH_NAME_PREFIX"))
        {
            return;
        }
        ParticleSystem otherParticles = other.GetComponent<ParticleSystem>();
        if (otherParticles.isPlaying && otherParticles.startSize > 0f)
        {
            // Only this remembered object's exit stops the fire.
            gmeHuoChai = other.gameObject;
            if (!ps_Fire.isPlaying)
            {
                ps_Fire.Play();
                ps_Smoke.startLifetime = 0f;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (ps_Fire.isPlaying && other.gameObject == gmeHuoChai)
        {
            ps_Fire.Stop();
            ps_Smoke.startLifetime = timer;
        }
    }
}
