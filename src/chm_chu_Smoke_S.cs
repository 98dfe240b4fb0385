/*
 * Lights the fire on gmeParent and cuts off smoke from gmeSmoke around it. When this object's
 * "Fire" child comes within 0.01 of the parent's fire, that fire and the parent's Smoke2 start. A
 * state flag alternates between two phases. In state 1, a smoke particle touching the Fire child
 * ignites the fire, stops the smoke, and switches to state 2. In state 2, a cutoff height falls
 * toward the fire and removes smoke above it, until the smoke stops and the state returns to 1.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using DG;

public class chm_chu_Smoke_S : MonoBehaviour
{
    public GameObject gmeSmoke;
    public GameObject gmeParent;

    private GameObject gmeFire;
    private ParticleSystem PsCD;
    private int[] psReducePSCount;
    private Color[] psReducePSColor;
    private int psReduceCount;
    /// <summary>
    /// Starts at 2 with a cutoff of 0, so until the smoke first stops, particles at or above world
    /// y 0 are removed.
    /// </summary>
    private int YWState = 2;
    private float _hieght = 0;
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        gmeFire = Lab3D.GetChildGameObjectStartsWith(gmeParent, "Fire");

        PsCD = gmeSmoke.GetComponent<ParticleSystem>();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        if (UnityEngine.Vector3.Distance(Lab3D.GetChildGameObjectStartsWith(gameObject, "Fire").transform.position, gmeFire.transform.position) < 0.01f)
        {
            if (gmeFire.activeSelf)
            {
                if (gmeFire.GetComponent<ParticleSystem>().isPlaying == false)
                {
                    gmeFire.GetComponent<ParticleSystem>().Play();
                    gmeFire.GetComponent<ParticleSystem>().startSize = 0.04f;
                }
                if (Lab3D.GetChildGameObjectStartsWith(gmeParent,"Smoke2").GetComponent<ParticleSystem>().isPlaying == false)
                {
                    Lab3D.GetChildGameObjectStartsWith(gmeParent, "Smoke2").GetComponent<ParticleSystem>().Play();
                }
            }
            else
            {
                // An inactive fire is only activated on this frame, and it starts playing on a
                // later frame.
                gmeFire.SetActive(true);
            }
        }

        // The buffer is sized to the current particle count, and psLength gives how many entries
        // were actually filled.
        ParticleSystem.Particle[] PsCDs = new ParticleSystem.Particle[PsCD.particleCount];
        int psLength = PsCD.GetParticles(PsCDs);
        for (int i = 0; i < psLength; i++)
        {
            if (UnityEngine.Vector3.Distance(Lab3D.GetChildGameObjectStartsWith(gameObject, "Fire").transform.position, PsCDs[i].position) < 0.01f
                && gmeFire.GetComponent<ParticleSystem>().isPlaying == false && YWState == 1)
            {
                if (gmeFire.activeSelf)
                {
                    gmeFire.GetComponent<ParticleSystem>().Play();
                    gmeFire.GetComponent<ParticleSystem>().startSize = 0.04f;
                    gmeSmoke.GetComponent<ParticleSystem>().Stop();
                    YWState = 2;
                }
                else
                {
                    gmeFire.SetActive(true);
                }
                // The cutoff restarts at the StartParticle2 child's height and then falls 0.2
                // units per second toward the fire.
                _hieght = Lab3D.GetChildGameObjectStartsWith(gameObject, "StartParticle2").transform.position.y;
            }
        }

        if (YWState == 2)
        {
            if (_hieght > gmeFire.transform.position.y)
            {
                _hieght -= (Time.deltaTime * 0.2f);
            }
            for (int i = 0; i < psLength; i++)
            {
                if (PsCDs[i].position.y >= _hieght)
                {
                    // Zero lifetime plus a far-away position removes the particle once the array
                    // is written back below.
                    PsCDs[i].position = new Vector3(0, 0, 10000);
                    PsCDs[i].remainingLifetime = 0;
                }
            }
            if (PsCD.isPlaying == false)
            {
                YWState = 1;
            }
            // Written back only in state 2, so particles are left untouched in state 1.
            PsCD.SetParticles(PsCDs, psLength);
        }
    }
}
