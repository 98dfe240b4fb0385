using UnityEngine;
using UnityEngine.UI;

public class chm_chu_039_WaterSC : MonoBehaviour
{
	public bool isInWater;

	// Start is called once before the first execution of Update after the MonoBehaviour is created
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
	void OnTriggerEnter(Collider other)
	{
		// Flips on both enter and exit, so the flag stays correct only if enter and exit events
		// pair up for each collider.
		if (other.gameObject.name == "ShiGuan_Base" || other.gameObject.name == "Bag_MST_01_ZhiHe_GuanKouBottom" )
		{
			isInWater = !isInWater;
		}
	}
	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.name == "ShiGuan_Base" || other.gameObject.name == "Bag_MST_01_ZhiHe_GuanKouBottom" )
		{
			isInWater = !isInWater;
		}
	}
}
