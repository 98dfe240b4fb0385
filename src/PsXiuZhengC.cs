/*
 * Each LateUpdate while the particle system is playing, reads its live particles and ends any that
 * rise above the Y of an object found by name in Start. It then writes the particles back.
 */
using UnityEngine;

public partial class PsXiuZhengC : MonoBehaviour {

    ParticleSystem ps;
    GameObject waterHight;

    static string ADFV(string data, string key) { return vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(data); }

	void Start()
	{
		ps = gameObject.GetComponent<ParticleSystem>();
		waterHight = GameObject.Find (ADFV ("143C31283C2A0A0C234C370D3B0F2E262226380F113F430F1A222F170E131E080E280F", "24dbfb4e245d40effaa570379b44b627"));
	}

	// Update is called once per frame
	void LateUpdate()
	{   
		if (!ps.isPlaying)  {return;}
        // The buffer is sized to the current particle count on every frame.
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];
		int numParticlesAlive = ps.GetParticles(particles);
		for (int i = 0; i < numParticlesAlive; i++)
		{
			// If the lookup in Start found nothing, no particle is ever removed.
			if (waterHight != null) {
				if (particles[i].position.y > waterHight.transform.position.y) {
					// A removed particle is both ended and moved to (1000, 0, 0).
					particles [i].remainingLifetime = 0;
					particles [i].position = new Vector3 (1000, 0, 0);
				}
			}
		}

		ps.SetParticles(particles, numParticlesAlive);
	}
}
