/*
 * Confirmation panel for quitting: while it is enabled, the WorldCanvasRaycast on Canvasm is
 * turned off. Change(0) quits the application, and any other value hides the panel and turns that
 * raycaster back on.
 */
using UnityEngine;
using UnityEngine.UI;

public class SureExit : MonoBehaviour
{

    public GameObject Canvasm;

    private void OnEnable()
    {
        if (Canvasm != null)
        {
            Canvasm.GetComponent<WorldCanvasRaycast>().enabled = false;
        }
        
   
    }

    public void Change(int i)
    {
        if (i != 0)
        {
            gameObject.SetActive(false);
           
        }
        else
        {
            Application.Quit();
            return;
        }
        if (Canvasm != null)
        {
            Canvasm.GetComponent<WorldCanvasRaycast>().enabled = true;
        }
       

    }
}
