/*
 * Each frame after Update, this moves its particle system to the highest point the penShui spray
 * reaches. It then reshapes its own particles around the outline of gmeRlp, culling particles that
 * sit in a container or fall too low. Particle positions are edited in a local array and written
 * back with SetParticles.
 */
using static Lab3D;
using UnityEngine;

public class XiuZhengPs : MonoBehaviour
{

    private ParticleSystem ps;
    
    public ParticleSystem penShui;

    public GameObject gmeRlp;

    private LabObjectChem labRlp;

    /// <summary>
    /// Running maximum of spray particle height. It is reset to -1 after each use, so if no spray
    /// particle is above -1 the system is placed at -1.
    /// </summary>
    private float y;

    // Start is called before the first frame update
    void Start()
    {
        ps = this.GetComponent< ParticleSystem>();
        // labRlp supplies the HRStep table that bounds the lower height band in LateUpdate.
        labRlp = Lab3D.FindLabObjectByGameObject(gmeRlp) as LabObjectChem;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void LateUpdate()
    {
        if (penShui.isPlaying)
        {
            ParticleSystem.Particle[] penshui_particles = new ParticleSystem.Particle[penShui.particleCount];
            int pennum = penShui.GetParticles(penshui_particles);

            for (int i = 0;i < pennum;i++)
            {
                if (penshui_particles[i].position.y>y)
                {
                    y = penshui_particles[i].position.y;
                }
            }
            // Keeps the spray's x and z, so the system sits directly above the emitter at the peak
            // height.
            ps.transform.position = new Vector3(penShui.transform.position.x, y, penShui.transform.position.z);
            y = -1;
        }

        if (!ps.isPlaying)
        {
            return;
        }

        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];
        int ordinarynum = ps.GetParticles(particles);

        for (int i = 0; i < ordinarynum; i++)
        {
            // Half the current size is used as the particle radius and subtracted below, so the
            // particle's edge rather than its centre lands on the surface.
            float size = particles[i].GetCurrentSize(ps)/2f;

            // Particles inside a container are left as they are, except when the returned step is
            // negative; those get zero lifetime and are parked at y 1000.
            LabObjectChem lab = LabRongQi.WorldPositionInWitchRongQiByHRStep(null, particles[i].position, out float HRStep);

            if (lab != null)
            {
                if (HRStep < 0)
                {
                    particles[i].remainingLifetime = 0;
                    particles[i].position = new Vector3(0, 1000, 0);
                }
                continue;
            }

            float angle;
            Vector3 d;
            float D;
            // h is how far the particle is below the origin of gmeRlp.
            float h = gmeRlp.transform.position.y - particles[i].position.y;
            if (h < 0.086f && h > 0)
            {
                // The upper band treats the top as a sphere of radius 0.039 centred 0.039 below
                // the origin. At h 0.039 the ratio is 0, the angle is 90° and D is 0.039; at h
                // 0.0195 the ratio is 0.5, the angle is 60° and D is about 0.034. The clamp makes
                // D 0 for h between 0.078 and 0.086.
                angle = Mathf.Acos(Mathf.Clamp((particles[i].position.y - (gmeRlp.transform.position.y - 0.039f))/0.039f, -1f, 1f));
                D = 0.039f * Mathf.Sin(angle);
                d = particles[i].position - new Vector3(gmeRlp.transform.position.x,particles[i].position.y,gmeRlp.transform.position.z);
                d = d.normalized;
                // Pushes the particle horizontally out from the vertical axis through gmeRlp to
                // that radius, keeping its height.
                particles[i].position = d * (D - size) + new Vector3(gmeRlp.transform.position.x, particles[i].position.y, gmeRlp.transform.position.z);
            }
            else if (h > 0.086f && h <= labRlp.labRongQi.HRStep[labRlp.labRongQi.HRCount - 1, 0])
            {
                // The lower band pins particles at the radius HRStep[28, 1]. It drops horizontal
                // speed and scales vertical speed by a random factor from 0.8 to 1.2.
                d = particles[i].position - new Vector3(gmeRlp.transform.position.x, particles[i].position.y, gmeRlp.transform.position.z);
                d = d.normalized;
                particles[i].position = d * (labRlp.labRongQi.HRStep[28, 1] - size) + new Vector3(gmeRlp.transform.position.x, particles[i].position.y, gmeRlp.transform.position.z);
                particles[i].velocity = new Vector3(0, particles[i].velocity.y * Random.Range(0.8f, 1.2f), 0);
            }
            else if (h > labRlp.labRongQi.HRStep[labRlp.labRongQi.HRCount - 1, 0])
            {
                // Below the last HRStep height the particle is parked far above the scene, and its
                // lifetime is not changed. An h of exactly 0.086 or of 0 or less matches no
                // branch, so the particle stays where it is.
                particles[i].position = new Vector3(0, 1000, 0);
            }
        }
        ps.SetParticles(particles, ordinarynum);
    }
}
