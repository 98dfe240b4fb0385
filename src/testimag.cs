/*
 * Makes this object follow the mouse. When showModel is "45" it uses raw screen pixels; otherwise
 * it maps the mouse proportionally onto a plane sized from DemoCanvas.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public partial class testimag : MonoBehaviour
{
    private GameObject gmeCanvas;
    private GameObject Cameramain;
    private float _CanvasX;
    private float _CanvasY;
    private float _3DCanvasX;
    private float _3DCanvasY;
    private GameObject Camera1;
    private GameObject Camera2;
    private Vector3 oldCanvas;
    // Use this for initialization
    void Start()
    {
        gmeCanvas = GameObject.Find("DemoCanvas");
        Cameramain = GameObject.Find("MainCamera");
    }

    // Update is called once per frame
    void Update()
    {
        // The early return skips the Camera lookup and the proportional mapping below in this
        // mode.
        if (Lab3D.showModel == "45")
        {
            this.transform.position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
            oldCanvas = gmeCanvas.transform.position;
            Debug.Log(Input.mousePosition + "00000" + gameObject.transform.position);
            return;
        }
        // A scene object named Camera must exist, because its position is read below.
        Camera1 = GameObject.Find("Camera");
        _CanvasX = Screen.width;
        _CanvasY = Screen.height;
        // 如果开始UI识别区域，转换成3D的大小
        _3DCanvasX = gmeCanvas.GetComponent<RectTransform>().rect.width * 0.0035f;
        _3DCanvasY = gmeCanvas.GetComponent<RectTransform>().rect.height * 0.0035f;
        //得到坐标
        float a = Input.mousePosition.x * _3DCanvasX / _CanvasX;
        float b = Input.mousePosition.y * _3DCanvasY / _CanvasY;
        Vector3 Camreaj = Camera1.transform.position - Cameramain.transform.position;

        // Depth stays fixed at 0.584 whatever the mouse does.
        transform.position = new Vector3(a, b, 0.584f);
    }
}
