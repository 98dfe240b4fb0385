/*
 * Shows imag only while this object is on the "smallcircle" layer and the mouse is down, and moves
 * imag with this object every frame.
 */
using UnityEngine;
using UnityEngine.UI;
public partial class chm_chu_059_YouMa_S : MonoBehaviour
{
    
    public GameObject imag;//要打开的屏保物体
    Vector3 ys;


    Vector2 _gobjys;
    bool _m;

    float _OffsetY;//鼠标向下偏移少许
    float offest;
    // Start is called before the first frame update
    void Start()
    {

        imag.SetActive(false);
        // The starting z is kept so that following this object never changes imag's depth.
        ys = imag.transform.position;

        _gobjys = transform.position;//获取要该物体的初始位置

        //防止因为屏保物体中心锚点问题导致的坐标不对CV点击
        _OffsetY = this.gameObject.transform.position.y - imag.transform.position.y;

    }

    // Update is called once per frame
    void Update()
    {

            _m = false;
            // Both conditions are rechecked every frame, so releasing the mouse hides imag on the
            // next Update.
            if (gameObject.layer == LayerMask.NameToLayer("smallcircle") && Lab3D.mouseState == MouseState.MouseDown)
            {
                imag.SetActive(true);
                _m = true;
            }
            else
            {
                imag.SetActive(false);
            }

            //鼠标在模型上不动的时候也要对应偏移位置
            imag.transform.position = new Vector3(transform.position.x - 0.0042115f, this.gameObject.transform.position.y - _OffsetY, ys.z);
        
    }
}
