/*
 * Drives a stereo camera pair that follows ThirdC's field of view, with eye separation adjustable
 * by Ctrl+Q/E. MoreButton swaps ThirdC's draw depth and opens the second display.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoreCameras : MonoBehaviour
{
    public Text Dou;
    public Camera ThirdC;
    public Camera left_C;
    public Camera Right_C;
    int i;
    float dis;
    void Start()
    {
        // 修改立体相机长宽比
        left_C.aspect = Lab3D.widthOf3D / Lab3D.heightOf3D;
        Right_C.aspect = Lab3D.widthOf3D / Lab3D.heightOf3D;
    }

    private void Update()
    {
        // dis starts at zero, so both eyes coincide until Q or E is first pressed.
        left_C.transform.localPosition = new Vector3(-dis, 0, 0);
        Right_C.transform.localPosition = new Vector3(dis, 0, 0);
        left_C.fieldOfView = ThirdC.fieldOfView;
        Right_C.fieldOfView = ThirdC.fieldOfView;
        if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
        {
            if (Input.GetKeyDown(KeyCode.Q))
            {
                dis += 0.001f;
                // The clamp lifts the first press from 0.001 to 0.01, so separation steps 0.01 to
                // 0.05.
                dis = Mathf.Clamp(dis, 0.01f, 0.05f);
            }
            if (Input.GetKeyDown(KeyCode.E))
            {
                dis -= 0.001f;
                dis = Mathf.Clamp(dis, 0.01f, 0.05f);
            }
        }
    }

    public void MoreButton()
    {
        i++;
        if (ThirdC.depth == -1)
        {
            ThirdC.depth = 1;
        }
        else
        {
            ThirdC.depth = -1;
        }
        ThirdC.GetComponent<Camera>().enabled = true;
        // The counter i keeps activation to the first call.
        if (UnityEngine.Display.displays.Length > 1 && i == 1)
        {
            Display.displays[1].Activate();
        }
    }
}
