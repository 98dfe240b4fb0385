/*
 * Removes particles of the attached ParticleSystem that rise above the cut plane of whichever lab
 * object contains the emitter's world position, checked each LateUpdate while the system plays.
 */
using UnityEngine;

public class PSQiPao : MonoBehaviour
{
    ParticleSystem ps;


    // Start is called before the first frame update
    void Start()
    {
        ps = this.GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (ps.isPlaying)
        {
            LabObjectChem labObj;
            float D;

            // With no object at this position, particles are left untouched.
            labObj = LabRongQi.WorldPositionInWitchRongQi(this.transform.position, out D);
            if (labObj != null)
            {
                ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];
                int count;

                count = ps.GetParticles(particles);
                for (int i = 0; i < count; i++)
                {
                    // The cut plane is converted to world space through gmeObj's transform before
                    // comparing heights.
                    if (particles[i].position.y + this.transform.position.y >
                        labObj.gmeObj.transform.TransformPoint(labObj.labRongQi.cutPlanePosition).y)
                    {
                        particles[i].remainingLifetime = 0;
                        particles[i].position = new Vector3(1000, 0, 0);//1000表示消瞬间消失
                    }
                }

                ps.SetParticles(particles, count);
            }
        }
    }
}
