/*
 * Handles a settings panel: pressing marks it as the shared control-down panel in Lab3D, releasing
 * clears that, and closing or cancelling destroys it.
 */
using UnityEngine;

public class _PanelSetting_S : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
		
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	public void OnMouseDown()
	{
		Lab3D.gmePanelControlDown = this.gameObject;
		
		Lab3D.isPanelControlDown = true;
		
		Lab3D.isMouseCtrlButton = true;
	}
	public void OnMouseUp()
	{
		
		Lab3D.isPanelControlDown = false;		
		Lab3D.gmePanelControlDown = null;
	}
	
	public void NoMove( )
	{
		Lab3D.isMouseCtrlButton = true;
	}
	
	public void OnClose( )
	{
		Destroy(gameObject);
	}
	public void OnCancel( )
	{
		Destroy(gameObject);
	}
}
