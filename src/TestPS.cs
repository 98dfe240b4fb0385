/*
 * Replays a particle-system hierarchy at a time taken from the slider. Each frame it stops and
 * clears the first collected system, then replays and fast-forwards every system to that time with
 * random seeding paused. OnEnable collects the systems once and pre-simulates the first to
 * startTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestPS : MonoBehaviour
{
	private void Initialized()
	{
		this.ps = base.GetComponentsInChildren<ParticleSystem>(false);
		this.simulationTimes = new float[this.ps.Length];
	}

	private void OnEnable()
	{
		if (this.ps == null)
		{
			this.Initialized();
		}
		for (int i = 0; i < this.simulationTimes.Length; i++)
		{
			this.simulationTimes[i] = 0f;
		}
		// withChildren is true here, so the first system also pre-simulates its children.
		this.ps[0].Simulate(this.startTime, true, false, true);
	}

	private void Update()
	{
		this.PlayBack(this.time);
	}

	public void ChangeTime()
	{
		this.time = this.slider.value;
	}

	private void PlayBack(float currentSimulationTime)
	{
		this.ps[0].Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
		for (int i = this.ps.Length - 1; i >= 0; i--)
		{
			bool useAutoRandomSeed = this.ps[i].useAutoRandomSeed;
			// The seed stays fixed during the replay so a given time shows the same particles each
			// frame; the original setting is restored afterwards.
			this.ps[i].useAutoRandomSeed = false;
			this.ps[i].Play(false);
			ParticleSystem.MainModule main = this.ps[i].main;
			float frameDelta = main.useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
			this.simulationTimes[i] -= frameDelta * this.ps[i].main.simulationSpeed * this.simulationSpeedScale;
			this.ps[i].Simulate(currentSimulationTime, false, false, true);
			this.ps[i].useAutoRandomSeed = useAutoRandomSeed;
			if (currentSimulationTime < 0f)
			{
				this.ps[i].Play(false);
				this.ps[i].Stop(false, ParticleSystemStopBehavior.StopEmittingAndClear);
			}
		}
	}

	private ParticleSystem[] ps;

	private float[] simulationTimes;

	public float startTime = 0f;

	public float simulationSpeedScale = 1f;

	private float time;

	public Slider slider;
}
