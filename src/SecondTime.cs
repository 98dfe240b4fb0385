/*
 * Turns a child hand, found by name, one 6-degree tick per whole elapsed second while enabled, and
 * resets both the count and the hand's rotation when disabled.
 */
using UnityEngine;

public class SecondTime : MonoBehaviour
{
	private GameObject gmeSecond;

	private float fTimeCount;

	private bool isStartCount;

	private void Awake()
	{
		this.gmeSecond = Lab3D.GetChildGameObjectByName(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(59724));
	}

	private void OnEnable()
	{
		this.isStartCount = true;
	}

	private void OnDisable()
	{
		this.fTimeCount = 0f;
		this.gmeSecond.GetComponent<RectTransform>().eulerAngles = Vector3.zero;
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (this.isStartCount)
		{
			this.fTimeCount += Time.deltaTime;
			// The cast applies before the modulo, so 75.4 seconds gives 15 and an angle of -90
			// degrees.
			int seconds = (int)this.fTimeCount % 60;
			this.gmeSecond.GetComponent<RectTransform>().eulerAngles = new Vector3(0f, 0f, -6 * seconds);
		}
	}

	public void OnTimeDown()
	{
		Lab3D.isMouseCtrlButton = true;
	}
}
