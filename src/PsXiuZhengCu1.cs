/*
 * Keeps particles alive and slowly growing while the emitter lies inside a LabObjectChem found by
 * LabRongQi.WorldPositionInWitchRongQi, and removes any that rise above its cut plane; Start
 * caches the ParticleSystem that LateUpdate rewrites each frame.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class PsXiuZhengCu1 : MonoBehaviour
{
	private ParticleSystem ps;

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Start()
	{
		this.ps = base.gameObject.GetComponent<ParticleSystem>();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void LateUpdate()
	{
		if (!this.ps.isPlaying)
		{
			return;
		}
		float waterDistance;
		LabObjectChem labObjectChem = LabRongQi.WorldPositionInWitchRongQi(base.transform.position, out waterDistance);
		if (labObjectChem == null)
		{
			return;
		}
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[this.ps.particleCount];
		int liveCount = this.ps.GetParticles(particles);
		for (int i = 0; i < liveCount; i++)
		{
			// Below 0.8 s left, lifetime resets to 1 s, so particles never expire on their own;
			// size grows only while under 0.005.
			if (particles[i].remainingLifetime < 0.8f)
			{
				particles[i].remainingLifetime = 1f;
				if (particles[i].startSize < 0.005)
				{
					particles[i].startSize += 0.0005f * Time.deltaTime;
				}
			}
			// Particle y plus emitter y is compared with the cut plane's world height.
			if (particles[i].position.y + base.transform.position.y > labObjectChem.gmeObj.transform.TransformPoint(labObjectChem.labRongQi.cutPlanePosition).y)
			{
				particles[i].remainingLifetime = 0f;
				particles[i].position = new Vector3(1000f, 0f, 0f);
			}
		}
		this.ps.SetParticles(particles, liveCount);
	}
}
