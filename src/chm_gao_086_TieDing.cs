using UnityEngine;
using UnityEngine.UI;
public class chm_gao_086_TieDing : MonoBehaviour {
	/// <summary>
	/// Set by chm_gao_095_S.LateUpdate once the nail sits below the surface in the beaker; nothing
	/// here clears it again.
	/// </summary>
	[HideInInspector]
	public bool canFuShi;
	/// <summary>
	/// Set every frame by chm_gao_095_S while the airtightness test is running.
	/// </summary>
	[HideInInspector]
	public bool isReady;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
