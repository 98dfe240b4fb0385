/*
 * Each frame while the attached particle system plays, its particles are kept alive and slowly
 * grown, and any that rise above y = 0 are removed.
 */
using UnityEngine;

public class PsXiuZhengCu : MonoBehaviour
{
    private ParticleSystem ps;

    void Start()
    {
        ps = this.gameObject.GetComponent<ParticleSystem>();
    }

    private void LateUpdate()
    {
        if (!ps.isPlaying)
        {
            return;
        }

        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];
        int count = ps.GetParticles(particles);

        for (int i = 0; i < count; i++)
        {
            // Lifetime is reset to 1 whenever it falls below 0.8, so particles only die by
            // crossing y = 0.
            if (particles[i].remainingLifetime < 0.8f)
            {
                particles[i].remainingLifetime = 1f;
                if (particles[i].startSize < 0.005)
                {
                    particles[i].startSize += 0.0005f * Time.deltaTime;
                }
            }

            if (particles[i].position.y > 0)
            {
                // Zero lifetime makes the system drop the particle once SetParticles writes the
                // array back.
                particles[i].remainingLifetime = 0;
                particles[i].position = new Vector3(1000f, 0, 0);
            }
        }

        ps.SetParticles(particles, count);
    }

}
