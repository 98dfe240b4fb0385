/*
 * Switches this object from smoking to burning when it stays in a trigger with a playing particle
 * system named "Fire…", then keeps the smoke off while its own fire plays.
 */
using UnityEngine;

public class chm_gao_050_Smoke : MonoBehaviour
{
    private ParticleSystem psSmoke;
    private ParticleSystem psFire;
    private void Start()
    {
        // Relies on child order: child 0 is the smoke, child 1 the fire.
        psSmoke = transform.GetChild(0).GetComponent<ParticleSystem>();
        psFire = transform.GetChild(1).GetComponent<ParticleSystem>();
    }

    private void Update()
    {
        if (psFire.isPlaying)
        {
            if (psSmoke.isPlaying)
            {
                psSmoke.Stop();
            }
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.name.StartsWith("Fire") && other.GetComponent<ParticleSystem>() != null)
        {
            // Requiring smoke still playing makes ignition fire once.
            if (other.GetComponent<ParticleSystem>().isPlaying && psSmoke.isPlaying)
            {
                psSmoke.Stop();
                psFire.gameObject.SetActive(true);
                psFire.Play();
            }
        }
    }
}
