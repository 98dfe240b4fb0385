/*
 * Drives a stopwatch model's two hands from a running time total. Start caches the hand objects,
 * and Update advances the hands each frame while other code keeps startRun set.
 */
using UnityEngine;

public class chm_gao_MiaoBiao_075_S : MonoBehaviour
{
	[HideInInspector]public bool startRun = false;
	[HideInInspector]public float timer = 0;
	private GameObject zhiZhengS;
	private GameObject zhiZhengMin;
	private bool isReSet = false;
	void Start() 
	{
		this.gameObject.name = "停止倒计时";
		zhiZhengMin = Lab3D.GetChildGameObjectByName(this.gameObject,"zhiZhengMin");
		zhiZhengS = Lab3D.GetChildGameObjectByName(this.gameObject,"m");
	}
	
	void Update() 
	{
		if(startRun)
		{
			// The total only grows while running, so clearing startRun freezes both hands where
			// they are.
			timer += Time.deltaTime;
			
	        // The second hand turns 12 degrees per second and the minute hand 0.4, a 30:1 ratio.
	        // After 5 s the second hand's x angle is -90 + 60 = -30.
	        zhiZhengS.transform.localEulerAngles = new Vector3(-90f + timer*12f,-90f,-90f);
	        zhiZhengMin.transform.localEulerAngles = new Vector3(-90f + timer*0.4f,-90f,90f);
	        
		}

		if(isReSet)
		{
			timer = 0;
	        zhiZhengS.transform.localEulerAngles = new Vector3(-90,0,0);
	        zhiZhengMin.transform.localEulerAngles = new Vector3(-90,0,0);		
		}

	}
	
	
}
