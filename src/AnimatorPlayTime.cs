/*
 * Starts the Animator on layer 0 at a random normalized time.
 */
using System;
using UnityEngine;

public class AnimatorPlayTime : MonoBehaviour
{
	private void Start()
	{
		this.animator = base.GetComponent<Animator>();
		this.animator.Play(0, 0, UnityEngine.Random.Range(0f, 1f));
		// Integer Range excludes the maximum, so index is -1, 0 or 1; 0 leaves LeftToRight
		// unchanged.
		this.index = UnityEngine.Random.Range(-1, 2);
		if (this.index != 0)
		{
			this.animator.SetFloat("LeftToRight", UnityEngine.Random.Range(0.5f, 1f) * (float)this.index);
		}
	}

	private Animator animator;

	private int index;
}
