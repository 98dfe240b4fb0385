/*
 * Pressing A sets the Animator's move flag and S sets its speed to 1. While speed is 0, the first
 * child is hidden.
 */
using UnityEngine;

public class testAni : MonoBehaviour
{
	Animator animator;

	void Start()
	{
		animator = GetComponent<Animator>();
	}

	void Update()
	{
        if (Input.GetKeyDown(KeyCode.A))
        {
            animator.SetBool("move", true);
        }
		else if (Input.GetKeyDown(KeyCode.S))
		{
			animator.speed = 1;
		}


		if (animator.speed == 0)
		{
			gameObject.transform.GetChild(0).gameObject.SetActive(false);
		}
	}
}
