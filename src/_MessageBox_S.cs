/*
 * Backs a message box object: OnClose destroys it, and its destruction hands keyboard focus back
 * to the assigned input field, if one is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class _MessageBox_S : MonoBehaviour {
	#region Properties
	public GameObject gmeTitle;
	public GameObject gmeMessage;
	public GameObject gmeImageTiShi;
	public GameObject gmeImageJingGao;
	public InputField inputField = null;

	public int iType = 0;

	#endregion

    #region MonoBehaviour
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Runs on any destruction of the object, not only through OnClose.
    /// </summary>
    void OnDestroy() {
        if (inputField != null) {
            inputField.ActivateInputField();
        }
    }
    #endregion

	public void OnClose( )
	{
		Destroy(gameObject);
	}
}
