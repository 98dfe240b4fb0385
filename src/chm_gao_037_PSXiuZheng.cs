/*
 * Each frame after simulation, checks every live particle against the lab containers and writes
 * the buffer back. A particle outside all containers is removed. A particle inside one is checked
 * against that container's HRStep table.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_037_PSXiuZheng : MonoBehaviour
{
    private ParticleSystem ps;

    void Start()
    {
        // ps is read every LateUpdate, so this object needs a ParticleSystem component.
        ps = GetComponent<ParticleSystem>();
    }

    void LateUpdate()
    {
        if (!ps.isPlaying)
            return;
        // The buffer is sized to the current count. GetParticles reports how many entries it
        // filled, and that count bounds both the loop and SetParticles.
        var particles = new ParticleSystem.Particle[ps.particleCount];
        int numParticlesAlive = ps.GetParticles(particles);

        for (int i = 0; i < numParticlesAlive; i++)
        {

            // Half the current size serves as the particle's radius.
            float size = particles[i].GetCurrentSize(ps) / 2;

            LabObjectChem labRongQi = LabRongQi.WorldPositionInWitchRongQiByHRStep(null, particles[i].position, out float tmpRongQiRadius);
            if (labRongQi != null)
            {
                Vector3 tmpPipettePos = labRongQi.gmeObj.transform.InverseTransformPoint(particles[i].position);
                float tmpPiPetteDeep = tmpPipettePos.x;
                float tmpPiPetteHeight = tmpPipettePos.y;
                float tmpPiPetteX = tmpPipettePos.z;
                float tmpRongQiHeight = 0;
                float tmpRadius = Mathf.Sqrt(tmpPiPetteDeep * tmpPiPetteDeep + tmpPiPetteX * tmpPiPetteX);
                float r = Math3D.XYToRad(tmpPiPetteDeep, tmpPiPetteX);
                // A height below the first HRStep row or above the last leaves the particle
                // unchanged.
                if (tmpPiPetteHeight < labRongQi.labRongQi.HRStep[0, 0])
                    continue;
                if (tmpPiPetteHeight > labRongQi.labRongQi.HRStep[labRongQi.labRongQi.HRCount - 1, 0])
                    continue;
                for (int j = 0; j < labRongQi.labRongQi.HRCount - 1; j++)
                {
                    if (tmpPiPetteHeight >= labRongQi.labRongQi.HRStep[j, 0] && tmpPiPetteHeight < labRongQi.labRongQi.HRStep[j + 1, 0])
                    {
                        // This is linear interpolation of column 1 by height. With rows (0, 0.02)
                        // and (0.1, 0.04) and a height of 0.05, the factor is 1 - 0.05/0.1 = 0.5,
                        // which gives 0.03 minus size.
                        tmpRongQiHeight = labRongQi.labRongQi.HRStep[j, 1] + (1 - (labRongQi.labRongQi.HRStep[j + 1, 0] - tmpPiPetteHeight) / (labRongQi.labRongQi.HRStep[j + 1, 0] - labRongQi.labRongQi.HRStep[j, 0])) * (labRongQi.labRongQi.HRStep[j + 1, 1] - labRongQi.labRongQi.HRStep[j, 1]) - size;
                        if (!(tmpRadius > tmpRongQiHeight + size))
                            break;
                    }
                }
            }
            else
            {
                // With zero remaining lifetime the system drops the particle on its next update.
                particles[i].position = new Vector3(0, 1000, 0);
                particles[i].remainingLifetime = 0;
            }
        }
        ps.SetParticles(particles, numParticlesAlive);
    }
}
