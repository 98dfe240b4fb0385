/*
 * Drives two cooperating objects from one script. Each instance decides its role by comparing its
 * own name with GmeShapesV or GmeBoLiPian. On the shapes object, trigger events set a floor height
 * _H, and Update raises a link object that sits below that floor while it is on the "Lab" layer.
 * On the glass-piece object, Update keeps the local x between -0.039 and 0.039. While it touches
 * the shapes object, its world x is snapped next to the shapes object.
 */
using UnityEngine;

public class chm_chu_DaoGuang : MonoBehaviour
{
    public GameObject linkToCenter1;
    public GameObject linkToCenter2;
    public GameObject GmeBoLiPian;
    public GameObject GmeShapesV;


    private GameObject gmeObjMain;
    /// <summary>
    /// _H is the floor height in world y for the link objects. It stays 0 until the first trigger,
    /// so until then only links below world y 0 get raised.
    /// </summary>
    private float _H;
    private GameObject GameHit; //射线碰撞的物体
    private RaycastHit hit;//射线碰撞信息

    private bool _JianCe = false;

    void Start()
    {
        gmeObjMain = gameObject;
    }
    void Update()
    {
        if (gameObject.name == GmeShapesV.name)
        {
            // Because this is an else-if, linkToCenter2 is only checked when linkToCenter1 is off
            // the "Lab" layer or is already at or above _H.
            if (linkToCenter1.layer == LayerMask.NameToLayer("Lab") && linkToCenter1.transform.position.y < _H)
            {
                linkToCenter1.transform.position = new Vector3(linkToCenter1.transform.position.x, _H, linkToCenter1.transform.position.z);
            }
            else if (linkToCenter2.layer == LayerMask.NameToLayer("Lab"))
            {
                if (linkToCenter2.transform.position.y < _H)
                {
                    linkToCenter2.transform.position = new Vector3(linkToCenter2.transform.position.x, _H, linkToCenter2.transform.position.z);
                }
            }

        }
        if (name == GmeBoLiPian.name)
        {
            // These two checks keep local x within ±0.039. For example, 0.05 becomes 0.039 and
            // -0.06 becomes -0.039.
            if (transform.localPosition.x < -0.039f)
            {
                transform.localPosition = new Vector3(-0.039f, transform.localPosition.y, transform.localPosition.z);
            }
            if (transform.localPosition.x > 0.039f)
            {
                transform.localPosition = new Vector3(0.039f, transform.localPosition.y, transform.localPosition.z);
            }

        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (gameObject.name == GmeShapesV.name)
        {
            if (other.name == GmeBoLiPian.name)
            {
                // The floor sits just above the glass piece: with the glass at y 0.1, _H becomes
                // 0.1017.
                _H = other.transform.position.y + 0.0017f;
                _JianCe = false;
            }
            else
            {
                // Touching any other collider resets the floor to a fixed 0.005.
                _H = 0.005f;
                _JianCe = true;
            }
        }
        if (name == GmeBoLiPian.name && other.name == GmeShapesV.name)
        {
            // The snap happens only when linkToCenter2 is more than 0.0081 below this object and
            // local x is inside the clamp range. The new x is the shapes x plus 0.0354, so a
            // shapes object at x 0.2 puts the glass at 0.2354.
            if (linkToCenter2.transform.position.y < (transform.position.y - 0.0081f))
            {
                if (transform.localPosition.x >= -0.039 && transform.localPosition.x <= 0.039f)
                {
                    transform.position = new Vector3(GmeShapesV.transform.position.x + 0.0102f + 0.0252f, transform.position.y, transform.position.z);
                }
            }
        }
    }
    /// <summary>
    /// This repeats the enter logic on every physics step of contact, so _H follows the glass piece
    /// if it moves while the two still touch.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (gameObject.name == GmeShapesV.name && other.name == GmeBoLiPian.name)
        {
            _JianCe = false;
            _H = other.transform.position.y + 0.0017f;
        }
        if (name == GmeBoLiPian.name && other.name == GmeShapesV.name)
        {
            if (linkToCenter2.transform.position.y < (transform.position.y - 0.0081f))
            {
                if (transform.localPosition.x >= -0.039 && transform.localPosition.x <= 0.039f)
                {
                    transform.position = new Vector3(GmeShapesV.transform.position.x + 0.0102f + 0.0252f, transform.position.y, transform.position.z);
                }
            }
        }
    }

    /// <summary>
    /// Only leaving the glass piece resets the floor to 0.005; leaving any other collider leaves _H
    /// unchanged.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (gameObject.name == GmeShapesV.name && other.name == GmeBoLiPian.name)
        {
            _JianCe = true;
            _H = 0.005f;
        }
    }
}
