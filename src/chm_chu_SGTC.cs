/*
 * Lets the player turn a piece of glassware about its local z axis by dragging near it, and snaps
 * it sideways onto the slot positions of a rack it overlaps. When _CanXuanZhuan is set, Update
 * runs the drag: a mouse-down ray hit farther than _H from the pivot tags the object, and that tag
 * lets Angle run. Angle takes its turn direction from FanXiang, which relies on MouseXiangXian and
 * on the mouse delta kept in Update. Update then rebuilds the slot list when the rack moves in x.
 * While the trigger reports the object inside the rack, Update calls Compare to align it with the
 * nearest slot. Angle also shows a tilt readout on a spawned text label and writes a rounded angle
 * into the matching LabObjectChem.
 */
using UnityEngine;
using UnityEngine.UI;

// 传入量筒，控制器可以移动并旋转量筒。
public partial class chm_chu_SGTC : MonoBehaviour {
    public GameObject ShiGuanZhiJia;
    LabObjectChem LabShiGuan;
    Camera _camera;
    GameObject _Text;
    GameObject _hitPoint;
    GameObject ShapeShiGuan;
    public bool _CanXuanZhuan;
    /// <summary>
    /// Ray hits farther than this from the pivot start a rotation drag; nearer hits untag the
    /// object.
    /// </summary>
    public float _H;
    int n = 0;

    Texture2D _cursorTexture;
    CursorMode cursorMode = CursorMode.Auto;
    Vector2 hotSpot = Vector2.zero;

    //直接挂在物体上   
    void Start() {
        ShapeShiGuan = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "ShapeShiGuan");

        // A child is kept only if its name matches its zero-based sibling index, e.g. the third
        // child only if it is named Position2; a misnamed child is simply left out.
        foreach (Transform t in ShiGuanZhiJia.transform) {
            n = n + 1;
            if (t.transform.name == "Position" + (n - 1)) {
                LinkByCenter.Add(t.transform.position);
            }
        }

        _camera = Camera.main;

        _my = this.transform.position;

        _cursorTexture = Resources.Load("Image/Img_chm_KuangXuanZhuan") as Texture2D;

        // Angle measures from this HitPoint child and dereferences it, so a rotatable object needs
        // one.
        if (Lab3D.GetChildGameObjectStartsWith(this.gameObject, "HitPoint") != null) {
            _hitPoint = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "HitPoint").gameObject;
        }
    }

    /// <summary>
    /// False by default, so until the first trigger exit Update treats the object as seated and
    /// runs the slot-snapping branch.
    /// </summary>
    bool _tc;
    public bool _InZhiJia;

    /// <summary>
    /// Matching is by name, so any collider sharing the rack's name counts as the rack.
    /// </summary>
    private void OnTriggerStay(Collider other) {
        if (other.transform.name == ShiGuanZhiJia.transform.name) {
            _tc = false;
            _InZhiJia = true;
        }
    }

    private void OnTriggerExit(Collider other) {
        if (other.transform.name == ShiGuanZhiJia.transform.name) {
            _tc = true;
            _InZhiJia = false;
        }
    }

    RaycastHit hit;

    int _CanRotation = 0;
    int _Xstate = 0;


    /// <summary>
    /// Scratch buffers for Compare, one entry per slot Position1 to Position6.
    /// </summary>
    float[] _Distance = new float[6];
    Vector3[] _LinkByCenter = new Vector3[6];
    System.Collections.Generic.List<Vector3> LinkByCenter = new System.Collections.Generic.List<Vector3>();
    Vector3 _my, _old, _cha, _oldMousePosition, _chaMousePosition, _hit;

    void Update() {
        if (_CanXuanZhuan) {
            // Kinematic while rotation is enabled, so the physics engine does not move the body
            // while the transform is written below.
            if (ShapeShiGuan.GetComponent<Rigidbody>() != null) {
                ShapeShiGuan.GetComponent<Rigidbody>().isKinematic = true;
            }

            Vector3 MousePos = Input.mousePosition;
            // The first frame only records the position and leaves the delta at zero;
            // _chaMousePosition feeds FanXiang.
            if (_oldMousePosition != Vector3.zero) {
                _chaMousePosition = MousePos - _oldMousePosition;
            }
            _oldMousePosition = MousePos;

            if (gameObject.layer == LayerMask.NameToLayer("xuanZhuan") && Lab3D.mouseState == MouseState.MouseDown) {
                // A grab is decided only on MouseDown frames while not in the rack; the tag set
                // here is what lets Angle run further down.
                if (Physics.Raycast(_camera.ScreenPointToRay(Input.mousePosition), out hit) && !_InZhiJia) {
                    if (Vector3.Distance(hit.point, transform.position) > _H) {
                        //是实验工具
                        transform.tag = "ChemApparatusTag";
                        Lab3D.UpdatePlayerAndPlayerControl();
                        Lab3D.isMouseCtrlButton = true;
                    } else {
                        //否          
                        transform.tag = "Untagged";
                        Lab3D.UpdatePlayerAndPlayerControl();
                    }
                }
            }

            // Releasing the mouse over empty space drops the grab.
            if (Lab3D.mouseState == MouseState.None && !Physics.Raycast(_camera.ScreenPointToRay(Input.mousePosition), out hit)) {
                transform.tag = "Untagged";
                Lab3D.UpdatePlayerAndPlayerControl();
            }

            //量筒旋转或者量筒放倒
            if (transform.tag == "ChemApparatusTag" && Lab3D.mouseState == MouseState.MouseDown && _CanXuanZhuan) {
                Angle(_hit, transform.position, Input.mousePosition);
                Cursor.SetCursor(_cursorTexture, hotSpot, cursorMode);
            } else if (GameObject.Find(transform.name + "ModelPoint") != null) {
                _Text.GetComponent<Text>().text = "";
            }

            if (_CanXuanZhuan) {
                // The rotate cursor shows only when the ray hits this object beyond _H; any other
                // hit or a miss restores the default cursor.
                Ray ray = _camera.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit) && !_InZhiJia) {
                    if (Vector3.Distance(hit.point, transform.position) > _H && hit.transform.name == name) {
                        Cursor.SetCursor(_cursorTexture, hotSpot, cursorMode);
                    } else {
                        Cursor.SetCursor(null, hotSpot, cursorMode);
                    }
                }
                if (!Physics.Raycast(ray, out hit)) {
                    Cursor.SetCursor(null, hotSpot, cursorMode);
                }
            } else {
                Cursor.SetCursor(null, hotSpot, cursorMode);
            }
        }

        // Rack tracking runs whether or not rotation is enabled.
        Vector3 MassPosition = ShiGuanZhiJia.transform.position;

        if (_old != Vector3.zero) {
            _cha = MassPosition - _old;
        }
        _old = MassPosition;

        // _cha is recomputed every frame after the first, so the slot list is rebuilt only on
        // frames where the rack moved in x.
        if (_cha.x != 0) {
            LinkByCenter.Clear();
            int _count = 0;
            foreach (Transform t in ShiGuanZhiJia.transform) {
                _count = _count + 1;
                if (t.transform.name == "Position" + (_count - 1)) {
                    LinkByCenter.Add(t.transform.position);
                }
            }
        }

        // Out of the rack the position is only remembered; in the rack x is pinned to a slot.
        if (_tc) {
            _my = this.transform.position;
        } else {
            // Reads LinkByCenter[0..5], so the rack must yield at least six matching children. _my
            // changes only on an exact float match of x; otherwise the previous _my.x is
            // reapplied.
            for (int i = 0; i <= 5; i++) {
                if (this.transform.position.x == LinkByCenter[i].x) {
                    _my = LinkByCenter[i];
                }
            }
            this.transform.position = new Vector3(_my.x, this.transform.position.y, this.transform.position.z);
            Compare();//计算最近距离
        }
    }

    
    /// <summary>
    /// Moves x to the slot whose Position1..Position6 child is nearest in full 3D distance, keeping
    /// y and z. Example: distances 0.30, 0.10, 0.50, 0.40, 0.60, 0.70 give a minimum of 0.10, so x
    /// takes Position2's x. If the nearest slot is within 0.01 nothing moves, and a tie moves to
    /// the later of the tied slots.
    /// </summary>
    private void Compare() {
        Vector3 ShiGuanDistan = transform.position;

        for (int i = 0; i < 6; i++) {
            _LinkByCenter[i] = Lab3D.GetChildGameObjectStartsWith(ShiGuanZhiJia, "Position" + (i + 1)).transform.position;
            _Distance[i] = Vector3.Distance(ShiGuanDistan, _LinkByCenter[i]);
        }

        float _CompareData = _Distance[0];
        for (int i = 0; i < 6; i++) {
            if (_CompareData >= _Distance[i]) {
                _CompareData = _Distance[i];
            }
        }

        for (int i = 0; i < 6; i++) {
            //最近
            if (_CompareData == _Distance[i] && _Distance[i] > 0.01f) {
                transform.position = new Vector3(_LinkByCenter[i].x, this.transform.position.y, this.transform.position.z);
            }
        }
    }

    //量筒滴出沿返回的数值 
    private int FanXiang() {
        // Returns 1 when the mouse moved clockwise around the pivot on screen and 2 when
        // counter-clockwise, judged from the quadrant and the signs of the last frame's delta.
        // Example: mouse upper-right moving right and down gives 1. A move along one axis only, or
        // a mouse on an axis line (quadrant 0), gives 0.
        int _fanXiangData = 0;
        int _closedObj = MouseXiangXian();
        if (_closedObj == 1) {
            if (_chaMousePosition.x > 0 && _chaMousePosition.y < 0) {
                _fanXiangData = 1;
            }
            if (_chaMousePosition.x < 0 && _chaMousePosition.y > 0) {
                _fanXiangData = 2;
            }
        }
        if (_closedObj == 2) {
            if (_chaMousePosition.x > 0 && _chaMousePosition.y > 0) {
                _fanXiangData = 1;
            }
            if (_chaMousePosition.x < 0 && _chaMousePosition.y < 0) {
                _fanXiangData = 2;
            }
        }
        if (_closedObj == 3) {
            if (_chaMousePosition.x < 0 && _chaMousePosition.y > 0) {
                _fanXiangData = 1;
            }
            if (_chaMousePosition.x > 0 && _chaMousePosition.y < 0) {
                _fanXiangData = 2;
            }
        }
        if (_closedObj == 4) {
            if (_chaMousePosition.x < 0 && _chaMousePosition.y < 0) {
                _fanXiangData = 1;
            }
            if (_chaMousePosition.x > 0 && _chaMousePosition.y > 0) {
                _fanXiangData = 2;
            }
        }
        // No movement since the previous frame means no turn.
        if (_chaMousePosition.x == 0 && _chaMousePosition.y == 0) {
            return 0;
        }

        return _fanXiangData;
    }

    //量筒滴出沿的方向 
    private int MouseXiangXian() {
        //判断鼠标相对量筒的位置 右上1 左上2 左下3 右下4
        int _numDirection = 0;
        //判断鼠标位置
        Vector3 _MousePos = Input.mousePosition;
        // Compares screen coordinates of the mouse with the pivot; a tie on either axis leaves 0.
        Vector3 _obj = _camera.WorldToScreenPoint(transform.position);
        if (_MousePos.x > _obj.x && _MousePos.y > _obj.y) {
            _numDirection = 1;
        }
        if (_MousePos.x < _obj.x && _MousePos.y > _obj.y) {
            _numDirection = 2;
        }
        if (_MousePos.x < _obj.x && _MousePos.y < _obj.y) {
            _numDirection = 3;
        }
        if (_MousePos.x > _obj.x && _MousePos.y < _obj.y) {
            _numDirection = 4;
        }
        return _numDirection;
    }

    void Angle(Vector3 hit, Vector3 ShiGuan, Vector3 MousePosition) {
        if (GameObject.Find(transform.name + "ModelPoint") == null) {
            // The label is created once per object and found again by its name on later calls.
            _Text = Instantiate(Resources.Load("TEXT_PREFAB_PATH"), Vector3.zero, Quaternion.identity) as GameObject;
            _Text.name = transform.name + "ModelPoint";
            _Text.transform.parent = GameObject.Find("Canvas_srv3(Clone)/BG_setUI/Img_Background").transform;
        }

        // The incoming hit argument is discarded; the angle is measured from the HitPoint child.
        hit = _hitPoint.transform.position;
        Vector3 screenPositionShiGuan = _camera.WorldToScreenPoint(hit);   //世界坐标转换成屏幕坐标
        Vector3 screenPositionShiGuan1 = _camera.WorldToScreenPoint(ShiGuan);   //世界坐标转换成屏幕坐标
        Vector3 _shiGuanDistanX = screenPositionShiGuan - screenPositionShiGuan1;

        // Unsigned angle, 0 to 180, between pivot-to-mouse and pivot-to-HitPoint on screen, with
        // the sign taken from FanXiang. The full angle, not a per-frame delta, is applied to z on
        // every dragging frame.
        float _Angle = Vector3.Angle((MousePosition - new Vector3(screenPositionShiGuan1.x, screenPositionShiGuan1.y, 0)), _shiGuanDistanX);
        print("量筒果果某木传回来的角度需要判断是上下左右四个方向不同的角度" + _Angle);

        //先判断鼠标相对于量筒的方向
        if (FanXiang() == 0) {
            _Xstate = 0;
        }
        if (FanXiang() == 1) {
            _Xstate = 2;
        }
        if (FanXiang() == 2) {
            _Xstate = 1;
        }

        if (_Xstate == 1) {
            float _targetZ = transform.localEulerAngles.z + _Angle;
            // IsLianXu 1 clamps to the range, e.g. min 0, max 90 turns 100 into 90. IsLianXu 2
            // gives a two-stop switch: with min 0, max 90 the midpoint is 45, so 30 becomes 0 and
            // 60 becomes 90; values outside the range are left alone. Any other value, such as the
            // default -1, sets no limit.
            if (IsLianXu == 1) {
                if (_targetZ <= minRotation) {
                    _targetZ = minRotation;
                } else if (_targetZ >= maxRotation) {
                    _targetZ = maxRotation;
                }
            }
            if (IsLianXu == 2) {
                float _midRotation = (minRotation + maxRotation) * 0.5f;
                if (_targetZ >= 0 && _targetZ <= _midRotation && _targetZ >= minRotation) {
                    _targetZ = minRotation;
                }
                if (_targetZ > _midRotation && _targetZ <= 360 && _targetZ <= maxRotation) {
                    _targetZ = maxRotation;
                }
            }

            // Within 3 degrees of a right angle the value snaps to it, with 360 folded to 0; e.g.
            // 88.5 becomes 90.
            if (Mathf.Abs(_targetZ - 0) < 3) {
                _targetZ = 0;
            } else if (Mathf.Abs(_targetZ - 90) < 3) {
                _targetZ = 90;
            } else if (Mathf.Abs(_targetZ - 180) < 3) {
                _targetZ = 180;
            } else if (Mathf.Abs(_targetZ - 270) < 3) {
                _targetZ = 270;
            } else if (Mathf.Abs(_targetZ - 360) < 3) {
                _targetZ = 0;
            }

            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, _targetZ);
        } else if (_Xstate == 2) {
            // Same limits and snapping as the branch above, applied after subtracting.
            float _targetZ = transform.localEulerAngles.z - _Angle;
            if (IsLianXu == 1) {
                if (_targetZ <= minRotation) {
                    _targetZ = minRotation;
                } else if (_targetZ >= maxRotation) {
                    _targetZ = maxRotation;
                }
            }
            if (IsLianXu == 2) {
                float _midRotation = (minRotation + maxRotation) * 0.5f;
                if (_targetZ >= 0 && _targetZ <= _midRotation && _targetZ >= minRotation) {
                    _targetZ = minRotation;
                }
                if (_targetZ > _midRotation && _targetZ <= 360 && _targetZ <= maxRotation) {
                    _targetZ = maxRotation;
                }
            }

            if (Mathf.Abs(_targetZ - 0) < 3) {
                _targetZ = 0;
            } else if (Mathf.Abs(_targetZ - 90) < 3) {
                _targetZ = 90;
            } else if (Mathf.Abs(_targetZ - 180) < 3) {
                _targetZ = 180;
            } else if (Mathf.Abs(_targetZ - 270) < 3) {
                _targetZ = 270;
            } else if (Mathf.Abs(_targetZ - 360) < 3) {
                _targetZ = 0;
            }

            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, _targetZ);
        }

        // The readout is 90 minus z wrapped into 0..360: z 30 shows 60, z 300 shows 150, z 0 shows
        // 90 and z 90 shows 0.
        float _ChenZhi = 0;
        Vector3 _currentzlocalEulerAngles = transform.localEulerAngles;
        if (_currentzlocalEulerAngles.z >= 0 && _currentzlocalEulerAngles.z <= 90) {
            _ChenZhi = 90 - _currentzlocalEulerAngles.z;
        }
        if (_currentzlocalEulerAngles.z > 90 && _currentzlocalEulerAngles.z <= 360) {
            _ChenZhi = 450 - _currentzlocalEulerAngles.z;
        }
        if (_ChenZhi == 360) {
            _ChenZhi = 0;
        }

        if (GameObject.Find(transform.name + "ModelPoint") != null) {
            _Text.GetComponent<Text>().text = _ChenZhi.ToString("F5") + "度";
            screenPositionShiGuan = _camera.WorldToScreenPoint(hit);
            // The label sits 60 pixels right of the HitPoint on screen.
            _Text.transform.position = new Vector3(screenPositionShiGuan.x + 60, screenPositionShiGuan.y, 0);
        }

        // The last LabObjectChem registered for this GameObject wins; if none matches, LabShiGuan
        // keeps its earlier value.
        foreach (LabObject item in Lab3D.labObjs) {
            if (item.gmeObj == this.gameObject) {
                LabShiGuan = item as LabObjectChem;
            }
        }

        LabShiGuan.labRongQi.isTalmeRel = false;

        // intDates[0] gets a signed tilt: z from 0 to 90 is rounded as is (40 gives 40), z above
        // 270 becomes negative (300 gives -60), and z between 90 and 270 gives 0.
        int _ChenZhiInt = 0;
        if (_currentzlocalEulerAngles.z >= 0 && _currentzlocalEulerAngles.z <= 90.00001f) {
            _ChenZhiInt = (int)Mathf.Round(_currentzlocalEulerAngles.z);
        }
        if (_currentzlocalEulerAngles.z > 270 && _currentzlocalEulerAngles.z <= 360) {
            _ChenZhiInt = (int)Mathf.Round(_currentzlocalEulerAngles.z - 360);
        }

        // Liquid is emptied when z is just past 270 or exactly 90.00001.
        if ((_currentzlocalEulerAngles.z > 270 && _currentzlocalEulerAngles.z < 271) || _currentzlocalEulerAngles.z == 90.00001f) {
            LabShiGuan.chemContainer.ClearLiquid();
        }

        LabShiGuan.intDates[0] = _ChenZhiInt;
        // Flags the container to redraw with the new angle.
        LabShiGuan.labRongQi.isReDrawAll = true;
    }
    public int minRotation;
    public int maxRotation;
    /// <summary>
    /// Limit mode read by Angle: 1 clamps, 2 switches between the two ends, anything else is
    /// unlimited.
    /// </summary>
    public int IsLianXu = -1;
}
