/*
 * Keeps particles within lab containers each frame, after the particle simulation has moved them.
 * LateUpdate copies the live particles out and asks LabRongQi which container holds each one. In
 * that container's local space it clamps the particle above the first HRStep height, and below the
 * last one only when the container is isMiFeng, bouncing it with halved speed. Particles in no
 * container are removed, and the edited array is written back.
 */
using UnityEngine;

public class chm_gao_014_PSXiuZheng : MonoBehaviour
{
    ParticleSystem ps;
    void Start()
    {
        ps = GetComponent<ParticleSystem>();
    }
    void LateUpdate()
    {
        if (!ps.isPlaying)
        {
            return;
        }
        // GetParticles returns how many particles were copied, and only that many are processed
        // and written back.
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];
        int count = ps.GetParticles(particles);
        for (int i = 0; i < count; i++)
        {
            // Half the current size acts as a radius, so the particle's edge rather than its
            // centre rests on the limit.
            float height =  particles[i].GetCurrentSize(ps) / 2;
            LabObjectChem _labObj = LabRongQi.WorldPositionInWitchRongQiByHRStep(null, particles[i].position, out float hpos);
            if (_labObj != null)
            {
	            Vector3 _pos = _labObj.gmeObj.transform.InverseTransformPoint(particles[i].position);
	            float _posx = _pos.x;
	            float _posy = _pos.y;
	            float _posz = _pos.z;
	            Math3D.XYToRad(_posx, _posz);
	            // Particles whose local height lies outside the span from the first to the last
	            // HRStep row are left as they are.
	            if (_posy < _labObj.labRongQi.HRStep[0, 0] || _posy > _labObj.labRongQi.HRStep[_labObj.labRongQi.HRCount - 1, 0])
	            {
		            continue;
	            }
	            // For example, with height 0.01 and HRStep[0,0] at 0.005, a particle at y 0.012
	            // moves up to 0.015, and velocity (0.2, -0.4, 0) becomes (0.1, 0.2, 0).
	            if (_posy < _labObj.labRongQi.HRStep[0, 0]+height)
	            {
		            particles[i].position = _labObj.gmeObj.transform.TransformPoint(_posx, _labObj.labRongQi.HRStep[0, 0]+height, _posz);
		            particles[i].velocity = new Vector3(particles[i].velocity.x * 0.5f, -particles[i].velocity.y * 0.5f, particles[i].velocity.z * 0.5f);
	            }
	            else if (_posy >= _labObj.labRongQi.HRStep[_labObj.labRongQi.HRCount - 1, 0]-height && _labObj.chemContainer.isMiFeng)
	            {
		            particles[i].position = _labObj.gmeObj.transform.TransformPoint(new Vector3(_posx, _labObj.labRongQi.HRStep[_labObj.labRongQi.HRCount - 1, 0] - height, _posz));
		            particles[i].velocity = new Vector3(particles[i].velocity.x * 0.5f, -particles[i].velocity.y * 0.5f, particles[i].velocity.z * 0.5f);
	            }
	            Math3D.XYToRad(_posx, _posz);
            }
            else
            {
	            // Zero remaining lifetime removes the particle, and it is also moved far above the
	            // scene.
	            particles[i].position = new Vector3(0, 1000, 0);
	            particles[i].remainingLifetime = 0;
            }
        }
        ps.SetParticles(particles, count);
    }
}
