using UnityEngine;

public class Smoke_Smoke_S : MonoBehaviour
{
    public ParticleSystem psSmoke_Smoke;
    // Use this for initialization
    void Start()
    {
        // Stretch is set once at start; later changes are not reapplied.
        psSmoke_Smoke.GetComponent<ParticleSystemRenderer>().lengthScale = 30;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
