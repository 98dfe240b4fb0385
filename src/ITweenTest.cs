/*
 * On start, tweens gmeChild linearly over 0.6 seconds to a world position 0.025 units left of this
 * object.
 */
using UnityEngine;

public class ITweenTest : MonoBehaviour
{
	public GameObject gmeChild;

	void Start()
	{
		Move();
	}

	void Update()
	{
	}

	void Move()
	{
		iTween.MoveTo(gmeChild, iTween.Hash("position", transform.position+new Vector3(-0.025f,0,0), "easeType", iTween.EaseType.linear, "time", 0.6f, "islocal", false, "oncompletetarget", gameObject));
	}

    void Rebound2()
    {
        print(2);
    }



}
