/*
 * Keeps a precipitate particle system inside the shape of its container while it plays. Start
 * finds the particle system on this object and the LabObjectChem at the root of its hierarchy, and
 * LateUpdate reads that container's labRongQi liquid height, cut plane and height-to-radius table.
 * Each frame every particle is fetched, adjusted and written back with SetParticles.
 */
using UnityEngine;

public class PSChenDianAgXiuZheng : MonoBehaviour
{
 private ParticleSystem psAg;
    private LabObjectChem labShiGuan;
    // Start is called before the first frame update
    void Start()
    {
        psAg = gameObject.GetComponent<ParticleSystem>();
        // The "as" cast leaves labShiGuan null if the root object is not a LabObjectChem, and
        // LateUpdate would then fail on labRongQi.
        labShiGuan = Lab3D.FindLabObjectByGameObject(Lab3D.GetRootGameObjectFormChild(this.gameObject, 1)) as LabObjectChem;
    }

    void LateUpdate()
    {
        if(psAg.isPlaying==false) {
            return;
        }
        ParticleSystem.Particle[] particle;
        int particleCount;
        int i;
        float delta;
        float deltaX;
        float size;
        float test2;
        float r;
        float theta;
        int k;

        // The buffer is sized to the live count each frame, so GetParticles fills it exactly and
        // only those particleCount entries are written back.
        particle = new ParticleSystem.Particle[psAg.particleCount];
        particleCount = psAg.GetParticles(particle);
        for (i = 0; i < particleCount; i++)
        {
            // Lifetime is pushed back to 1 whenever it falls below 0.8, so particles never expire
            // on their own. Only the cut-plane branch below ends them.
            if (particle[i].remainingLifetime < 0.8f)
            {
                particle[i].remainingLifetime = 1f;
            }
            // Particle z plus the system's local y is the height inside the container, and
            // particle x plus local x is the horizontal offset from the container axis.
            delta = particle[i].position.z + psAg.transform.localPosition.y;
            deltaX = particle[i].position.x + psAg.transform.localPosition.x;
            r = 0f;
            size = particle[i].GetCurrentSize(psAg);
            if(size > labShiGuan.labRongQi.liquidHeight)
            {
                particle[i].startSize *= 0.8f;
            }

            // Particles above the cut plane, less half their size, are moved far out of view and
            // given zero lifetime, so they are dropped.
            if (delta > -size / 2 + labShiGuan.labRongQi.cutPlanePosition.y)
            {
                particle[i].position = new Vector3(0f, 0f, 10000f);
                particle[i].remainingLifetime = 0f;
                continue;
            }

            test2 = deltaX * deltaX + particle[i].position.y * particle[i].position.y;

            theta = Math3D.XYToRad(deltaX, particle[i].position.y);
            for (k = 0; k < labShiGuan.labRongQi.HRCount - 1; k++)
            {
                // HRStep rows are (height, radius) pairs. If delta falls outside every row, r
                // stays 0 and the particle is not moved.
                if(delta>=labShiGuan.labRongQi.HRStep[k, 0] && delta<labShiGuan.labRongQi.HRStep[k + 1, 0])
                {
                    // Linear interpolation of the wall radius, minus the particle size. For rows
                    // (0, 0.01) and (0.02, 0.012) with delta 0.01, the fraction is
                    // 1-(0.01/0.02)=0.5, so r = 0.011 - size.
                    r = labShiGuan.labRongQi.HRStep[k, 1] + (1-(labShiGuan.labRongQi.HRStep[k + 1, 0] - delta)/ (labShiGuan.labRongQi.HRStep[k + 1, 0] - labShiGuan.labRongQi.HRStep[k, 0])) * ( labShiGuan.labRongQi.HRStep[k + 1, 1] - labShiGuan.labRongQi.HRStep[k, 1]) - size;
                    // Only particles farther out than r are pulled back onto the circle of radius
                    // r at their own angle. Local x is subtracted to return to particle space.
                    if (test2 > r*r)
                    {
                        particle[i].position = new Vector3(r * Mathf.Cos(theta) - psAg.transform.localPosition.x, r * Mathf.Sin(theta), particle[i].position.z);
                    }
                    break;
                }
            }
        }
        psAg.SetParticles(particle, particleCount);

    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
