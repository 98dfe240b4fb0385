using UnityEngine;

/// <summary>
/// Menu button with no action; it only returns when a dialog is open.
/// </summary>
public class PMBDaQi_S : MonoBehaviour
{
    // Start is called before the first frame update
    void Start() { }

    // Update is called once per frame
    void Update() { }

    public void OnPointDown()
    {
        if (Lab3D.isShowingDialog)
        {
            return;
        }
    }
}
