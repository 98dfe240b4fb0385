/*
 * Lets a lab object be tilted by dragging the mouse around it on screen, and holds its x position
 * at attachment points on a rack object while it sits inside the rack's trigger. Start builds a
 * LabObjectChem record, caches the positions of rack children whose names match their index, and
 * finds the "isPause" child used as the angle reference. Each Update measures mouse and rack
 * movement, uses a raycast on mouse press to tag the object "isYinShenDaZhao" when the press lands
 * farther than _H from it, and then calls Angle while that tag, the press and _CanXuanZhuan all
 * hold. Angle rotates local z, clamps and snaps it, updates a screen label and writes a rounded
 * tilt into the matching lab object's intDates[0]. The trigger callbacks switch _tc and _InZhiJia,
 * which decide between free x movement and x snapping.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Valve.VR;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public partial class _ShiGuan_TC : MonoBehaviour
{
    private Camera _camera;
    private LabObjectChem labObj;
    private LabObjectChem LabShiGuan;
    public GameObject ShiGuanZhiJia;
    public bool _CanXuanZhuan;
    private GameObject _Text;
    private GameObject _hitPoint;
    /// <summary>
    /// Counts the rack children visited in Start, so n - 1 is the index of the current child.
    /// </summary>
    private int n;
    private Texture2D _cursorTexture;
    private CursorMode cursorMode;
    private Vector2 hotSpot;
    public float _H;
    private bool _tc;
    public bool _InZhiJia;
    private RaycastHit hit;
    /// <summary>
    /// _old/_cha hold the rack's previous position and per-frame movement;
    /// _oldMousePosition/_chaMousePosition do the same for the mouse in screen pixels.
    /// </summary>
    private Vector3 _hit, _my, _old, _cha, _oldMousePosition, _chaMousePosition;
    /// <summary>
    /// A child at index k is added only when it is named "isLink" + k, so children whose names
    /// don't match their index are skipped.
    /// </summary>
    private System.Collections.Generic.List<Vector3> LinkByCenter = new System.Collections.Generic.List<Vector3>();
    private int _CanRotation;
    /// <summary>
    /// 0 means no rotation this frame, 1 adds the measured angle to local z, and 2 subtracts it.
    /// </summary>
    private int _Xstate;
    public int minRotation;
    public int maxRotation;
    /// <summary>
    /// Mode 1 clamps the angle to [minRotation, maxRotation]; mode 2 pushes angles inside that
    /// range to its nearer end, e.g. with 0 and 90, 30 becomes 0, 60 becomes 90, and 200 is left as
    /// is.
    /// </summary>
    public int IsLianXu;

    void Start()
    {
        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;
        labObj.chemContainer.labObj = labObj;
        foreach (Transform _transform in ShiGuanZhiJia.transform)
        {
            n++;
            if (_transform.transform.name == "isLink" + (n - 1))
            {
                LinkByCenter.Add(_transform.transform.position);
            }
        }
        _camera = Camera.main;
        // Seeds intDates with a single entry so index 0 exists.
        labObj.intDates.Add(0);
        _my = transform.position;
        _cursorTexture = Resources.Load("jiantou2") as Texture2D;
        if(Lab3D.GetChildGameObjectStartsWith(gameObject, "isPause")!=null){
            // Looked up once here; Angle reads this child's position as the tip of the reference
            // direction.
            _hitPoint = Lab3D.GetChildGameObjectStartsWith(gameObject, "isPause").gameObject;
        }
    }

    void Update()
    {
        Vector3 mousePosition = Input.mousePosition;
        // On the first frame there is no previous sample, so the delta is not computed.
        if (_oldMousePosition != Vector3.zero)
        {
            _chaMousePosition = mousePosition - _oldMousePosition;
        }
        _oldMousePosition = mousePosition;

        // 鼠标点击检测xyz移动方向 
        if (gameObject.layer == LayerMask.NameToLayer("GlassLayerMask") && Lab3D.mouseState == MouseState.MouseDown)
        {
            GetComponent<CapsuleCollider>().isTrigger = false;

            if (Physics.Raycast(_camera.ScreenPointToRay(Input.mousePosition), out hit))
            {
                if (!_InZhiJia)
                {
                    // A press farther than _H from the pivot switches the object into rotation
                    // mode; a press within _H clears the tag.
                    if (Vector3.Distance(hit.point, transform.position) > _H)
                    {
                        tag = "isYinShenDaZhao";
                        Lab3D.UpdatePlayerAndPlayerControl();
                        labObj.isMenuEnable = false;
                        Lab3D.isMouseCtrlButton = true;
                    }
                    else
                    {
                        tag = "Untagged";
                        Lab3D.UpdatePlayerAndPlayerControl();
                    }
                }
            }
        }

        if (Lab3D.mouseState == MouseState.None)
        {
            // With no button state and the ray hitting nothing, rotation mode is dropped.
            if (!Physics.Raycast(_camera.ScreenPointToRay(Input.mousePosition), out hit))
            {
                tag = "Untagged";
                Lab3D.UpdatePlayerAndPlayerControl();
            }
        }

        if (tag == "isYinShenDaZhao" && Lab3D.mouseState == MouseState.MouseDown && _CanXuanZhuan)
        {
            Angle(_hit, transform.position, Input.mousePosition);
        }

        Vector3 zhiJiaPosition = ShiGuanZhiJia.transform.position;
        if (_old != Vector3.zero)
        {
            _cha = zhiJiaPosition - _old;
        }
        _old = zhiJiaPosition;

        // Only an x change of the rack rebuilds the link list, because snapping compares x alone.
        if (_cha.x != 0)
        {
            LinkByCenter.Clear();
            int count = 0;
            foreach (Transform _transform in ShiGuanZhiJia.transform)
            {
                count++;
                if (_transform.transform.name == "isLink" + (count - 1))
                {
                    LinkByCenter.Add(_transform.transform.position);
                }
            }
        }

        if (_tc)
        {
            _my = transform.position;
        }
        else
        {
            // Checks at most the first six link points. _my changes only when x exactly equals a
            // link x, and the object's x is then forced to _my, so otherwise it stays pinned to
            // the last matched value.
            for (int i = 0; i <= 5 && i < LinkByCenter.Count; i++)
            {
                if (transform.position.x == LinkByCenter[i].x)
                {
                    _my = LinkByCenter[i];
                }
            }

            transform.position = new Vector3(_my.x, transform.position.y, transform.position.z);
        }
    }
    void OnTriggerStay(Collider other)
    {
        if (other.transform.name == ShiGuanZhiJia.transform.name)
        {
            _tc = false;
            _InZhiJia = true;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.transform.name == ShiGuanZhiJia.transform.name)
        {
            _tc = true;
            _InZhiJia = false;
        }
    }


    // 比較方向是否一致
    private int FanXiang()
    {
        // Returns 1 when the mouse moves diagonally clockwise around the object's screen point, 2
        // for counterclockwise, and 0 when it doesn't move, moves straight horizontally or
        // vertically, or lies on an axis. Example: in quadrant 1, moving right and down gives 1.
        int FX = 0;
        if (_chaMousePosition.x == 0 && _chaMousePosition.y == 0)
        {
            return 0;
        }

        int xxx = MouseXiangXian();
        if (xxx == 1)
        {
            if (_chaMousePosition.x > 0 && _chaMousePosition.y < 0)
            {
                FX = 1;
            }
            if (_chaMousePosition.x < 0 && _chaMousePosition.y > 0)
            {
                FX = 2;
            }
        }
        if (xxx == 2)
        {
            if (_chaMousePosition.x > 0 && _chaMousePosition.y > 0)
            {
                FX = 1;
            }
            if (_chaMousePosition.x < 0 && _chaMousePosition.y < 0)
            {
                FX = 2;
            }
        }
        if (xxx == 3)
        {
            if (_chaMousePosition.x < 0 && _chaMousePosition.y > 0)
            {
                FX = 1;
            }
            if (_chaMousePosition.x > 0 && _chaMousePosition.y < 0)
            {
                FX = 2;
            }
        }
        if (xxx == 4)
        {
            if (_chaMousePosition.x < 0 && _chaMousePosition.y < 0)
            {
                FX = 1;
            }
            if (_chaMousePosition.x > 0 && _chaMousePosition.y > 0)
            {
                FX = 2;
            }
        }
        return FX;
    }


    private int MouseXiangXian()
    {
        // Quadrants are in screen space with y up: 1 upper right, 2 upper left, 3 lower left, 4
        // lower right; 0 when the mouse is exactly level with or above the object's screen point.
        int qx = 0;
        Vector3 xct = Input.mousePosition;
        Vector3 xct1 = _camera.WorldToScreenPoint(transform.position);

        if (xct.x > xct1.x && xct.y > xct1.y)
        {
            qx = 1;
        }
        if (xct.x < xct1.x && xct.y > xct1.y)
        {
            qx = 2;
        }
        if (xct.x < xct1.x && xct.y < xct1.y)
        {
            qx = 3;
        }
        if (xct.x > xct1.x && xct.y < xct1.y)
        {
            qx = 4;
        }

        return qx;
    }
    /// <summary>
    /// 角度追踪
    /// </summary>
    /// <param name="hit">鼠标位置</param>
    /// <param name="ShiGuan">目標物件</param>
    /// <param name="MousePosition">鼠标2d位置</param>
    private void Angle(Vector3 hit, Vector3 ShiGuan, Vector3 MousePosition)
    {
        // The label is created once per object name and parented to the object named "Canvas".
        if (GameObject.Find(transform.name + "_Text(Clone)") == null)
        {
            _Text = Instantiate(Resources.Load("TextCanvas"), Vector3.zero, Quaternion.identity) as GameObject;
            _Text.name = transform.name + "_Text(Clone)";
            _Text.transform.parent = GameObject.Find("Canvas").transform;
        }
        // The reference direction runs from the object's screen point to the isPause child's
        // screen point.
        hit = _hitPoint.transform.position;

        Vector3 v2 = _camera.WorldToScreenPoint(hit);
        Vector3 v1 = _camera.WorldToScreenPoint(ShiGuan);
        // 每次点击获取对象物体在屏幕上的坐标，并将鼠标的坐标与它都转化为向量，再获取此向量。
        var dir = v2 - v1;
        // Vector3.Angle is unsigned (0 to 180), so the direction of turn comes from FanXiang
        // instead.
        var angle = Vector3.Angle(MousePosition - new Vector3(v1.x, v1.y, 0), dir);

        // Clockwise motion (1) maps to subtracting and counterclockwise (2) to adding; no motion
        // stops rotation for this frame.
        if (FanXiang() == 0)
        {
            _Xstate = 0;
        }
        if (FanXiang() == 1)
        {
            _Xstate = 2;
        }
        if (FanXiang() == 2)
        {
            _Xstate = 1;
        }

        if (_Xstate == 1)
        {
            // The whole angle between the mouse and the reference is added each frame, not a
            // per-frame change.
            float _angle = transform.localEulerAngles.z + angle;
            if (IsLianXu == 1)
            {
                if (_angle <= minRotation)
                {
                    _angle = minRotation;
                }
                else if (_angle >= maxRotation)
                {
                    _angle = maxRotation;
                }
            }
            if (IsLianXu == 2)
            {
                float middle = (minRotation + maxRotation) * 0.5f;
                if (_angle >= 0 && _angle <= middle && _angle >= minRotation)
                {
                    _angle = minRotation;
                }
                if (_angle > middle && _angle <= 360 && _angle <= maxRotation)
                {
                    _angle = maxRotation;
                }
            }

            // Snaps to the nearest right angle within 3 degrees, e.g. 88.5 becomes 90 and 358
            // becomes 0.
            if (Mathf.Abs(_angle - 0) < 3)
            {
                _angle = 0;
            }
            else if (Mathf.Abs(_angle - 90) < 3)
            {
                _angle = 90;
            }
            if (Mathf.Abs(_angle - 180) < 3)
            {
                _angle = 180;
            }
            else if (Mathf.Abs(_angle - 270) < 3)
            {
                _angle = 270;
            }
            else if (Mathf.Abs(_angle - 360) < 3)
            {
                _angle = 0;
            }

            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, _angle);
        }
        else if (_Xstate == 2)
        {
            // Mirrors the branch above but subtracts; a negative result is passed on to
            // localEulerAngles unchanged.
            float _angle = transform.localEulerAngles.z - angle;
            if (IsLianXu == 1)
            {
                if (_angle <= minRotation)
                {
                    _angle = minRotation;
                }
                else if (_angle >= maxRotation)
                {
                    _angle = maxRotation;
                }
            }
            if (IsLianXu == 2)
            {
                float middle = (minRotation + maxRotation) * 0.5f;
                if (_angle >= 0 && _angle <= middle && _angle >= minRotation)
                {
                    _angle = minRotation;
                }
                if (_angle > middle && _angle <= 360 && _angle <= maxRotation)
                {
                    _angle = maxRotation;
                }
            }

            if (Mathf.Abs(_angle - 0) < 3)
            {
                _angle = 0;
            }
            else if (Mathf.Abs(_angle - 90) < 3)
            {
                _angle = 90;
            }
            if (Mathf.Abs(_angle - 180) < 3)
            {
                _angle = 180;
            }
            else if (Mathf.Abs(_angle - 270) < 3)
            {
                _angle = 270;
            }
            else if (Mathf.Abs(_angle - 360) < 3)
            {
                _angle = 0;
            }

            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, _angle);
        }

        // These flags ask the container to redraw with the new tilt.
        labObj.labRongQi.isTalmeRel = false;
        labObj.labRongQi.isForceDeg = true;
        labObj.labRongQi.isReDrawAll = true;

        float _V = 0;
        Vector3 f = transform.localEulerAngles;
        // Maps z to the displayed value: 0..90 gives 90..0, and values above 90 give 450 - z, e.g.
        // z = 300 gives 150.
        if (f.z >= 0 && f.z <= 90)
        {
            _V = 90 - f.z;
        }
        if (f.z > 90 && f.z <= 360)
        {
            _V = 450 - f.z;
        }
        if (_V == 360)
        {
            _V = 0;
        }

        if (GameObject.Find(transform.name + "_Text(Clone)") != null)
        {
            _Text.GetComponent<Text>().text = (_V).ToString("f2") + "℃";
            // Placed 60 pixels to the right of the isPause child's screen point.
            _Text.transform.position = new Vector3(v2.x +60, v2.y, 0);
        }

        foreach (LabObject _lab in Lab3D.labObjs)
        {

            // If several entries share this GameObject, the last one wins.
            if (_lab.gmeObj == gameObject)
            {
                LabShiGuan = _lab as LabObjectChem;
            }
        }

        int deg = 0;
        LabShiGuan.labRongQi.isTalmeRel = false;
        // Tilt to one side stays positive (z = 30 gives 30), while z above 270 becomes negative (z
        // = 300 gives -60); z in (90, 270] leaves deg at 0.
        if (f.z >= 0 && f.z <= 90.00001f)
        {
            deg = (int)Mathf.Round(f.z);
        }
        if (f.z > 270 && f.z <= 360)
        {
            deg = (int)Mathf.Round(f.z - 360);
        }
        // The liquid is cleared only when z is just past 270 or exactly 90.00001.
        if ((f.z > 270 && f.z < 271) || f.z == 90.00001f)
        {
            LabShiGuan.chemContainer.ClearLiquid();
        }
        LabShiGuan.intDates[0] = deg;
        LabShiGuan.labRongQi.isReDrawAll = true;
    }
}
