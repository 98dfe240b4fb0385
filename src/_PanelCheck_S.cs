using UnityEngine;

public class _PanelCheck_S : MonoBehaviour
{	
	
	GameObject gmeMainCamera;
	
	CameraMain_S sript;
	// Use this for initialization
	void Start ()
	{
		gmeMainCamera = GameObject.Find ("CameraMain");
		sript = gmeMainCamera.GetComponent<CameraMain_S> ();
		
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	/// <summary>
	/// Forwards to the main camera so clicks on this panel do not move the scene.
	/// </summary>
	public void NoMove( )
	{
		sript.NoMove();
	}
}
