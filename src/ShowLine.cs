/*
 * Holds the right-hand VR controller's state in static fields shared by the whole app, and
 * provides helpers that resolve, relayer and move the object the hand or laser is working on.
 * Collider callbacks (HandEnterObj, HandStayObj, HandExitObj) call CheckParent to decide which
 * object the hand is touching and record when contact last changed. PassChose picks an object for
 * the ray and parents HitPos to it. CtrOBJ then pushes, pulls or spins UseObj each frame from
 * touchpad or swipe input, using VRcontroller_pos and HitPos. HitPos and VRcontroller_pos must be
 * set before either of those two is called.
 */
using UnityEngine.UI;
using UnityEngine;
using Valve.VR;

public partial class ShowLine : MonoBehaviour
{
    public static int ProModel = 0;
    public static int HandState = 0;   //手部状态改变


    public static int MoveState = 0;   //飞行器状态
    public static int QJXState = 0;   //瞄准仪状态
    public static bool isFirstMove = true;   //是否为第一次移动

    #region 输入状态
    //*********************************    
    public static bool isTriggerPressed;              // 为true时， trigger被按下；
    public static bool isAxisPressed;
    public static bool isAxisTouch;
    public static bool isApplication;

    public static bool TriggerPressedThisFrame;               //当这一帧trigger被按下是为true，否则为false
    public static bool TriggerReleasedThisFrame;              //当这一帧trigger被释放是为true，否则为false

    public static bool AxisPressedThisFrame;
    public static bool AxisReleasedThisFrame;

    public static bool Btn2Pressed;                    //2号按键状态
    public static bool Btn2PressThisFrame;
    public static bool Btn2ReleaseThisFrame;

    public static bool Btn3Pressed;                    //3号按键状态
    public static bool Btn3PressThisFrame;
    public static bool Btn3ReleaseThisFrame;
    //************************************
    #endregion

    public static GameObject NormalTr;                //右手控制器

    public static GameObject ObjInHandforTrigger;              //激光枪拾取用

    public static GameObject ObjInHandforRay;                  

    public static GameObject ShotObj;                  //射击目标UI物体

    public static GameObject lastUseObj;               //上一次射击物体
    /// <summary>
    /// Selected by PassChose; CtrOBJ moves and rotates this object.
    /// </summary>
    public static GameObject UseObj;                   //使用射击工具的物体
    public static GameObject ObjInSelecting;           //激光检索到的物体

    public static GameObject HandRay;                  //射线
    /// <summary>
    /// PassChose re-parents this marker onto the selected object, so the hit point travels with the
    /// object as CtrOBJ moves it.
    /// </summary>
    public static GameObject HitPos;                   //射线碰撞点



    public static GameObject HitParnet;                //激光射线碰撞点父物体

    public static int ChildIndex = 0;                  //射线检索时用过的子物体索引
    /// <summary>
    ///   射线选中物体是用的判断
    /// </summary>
    public static int TriggerByVR;       //用作使用场景设备时，使用设备状态

    public static int SoftState = 0;              //虚拟键盘状态


    public static GameObject VRKeyBoard;               //虚拟按键
    public static Transform KeyBoardTra;               //虚拟按键的transform

    public static Quaternion VRcontroller_rot;         //按键的坐标四元数
    public static Vector3 VRcontroller_pos;            //右手控制器的位置
    public static Vector3 VRcontroller_Lastpos;        //右手控制器上一帧的位置
    public static Vector3 VRcontroller_dir;            //右手控制器的朝向

    public static GameObject RayOrigin;                //VR射线下落点

    public static GameObject VRcontroller_obj;           //用作调整显示时使用VR右手控制器
    public static string VRcontroller_name = "";              //控制器名字
    public static GameObject Obj_trigger;                //VR右手控制器上面的trigger的Obj
    public static GameObject Obj_trackpad;                //VR右手控制器上面的trackpad的Obj
    public static GameObject Obj_button;                  //VR右手控制器上面的按钮Obj
    public static GameObject VR_Head;                      //VR设备眼睛Obj

    //按压物体时的行为
    public static bool IsRocker;         //判断是否是虚拟摇杆
    public static Vector2 TouchPos;      //触控点的位置
    /// <summary>
    /// In CtrOBJ, values 1 to 4 choose push, pull, turn left or turn right while the touchpad is
    /// touched; other values do nothing.
    /// </summary>
    public static int TouchInt;          //触摸点区域
    public static float Touch_angel;     //触摸点区域
    public static float Touch_dif_angel; //触摸点区域
    public static int Sliding_Dir;       //滑行方向
    /// <summary>
    /// In CtrOBJ, 2 pushes and 1 pulls when the pad is not touched, and CtrOBJ resets it to 0 after
    /// one call.
    /// </summary>
    public static int Move_State;        //滑行状态
    public static float Move_Angle;      //滑行角度
    public static Vector3 Move_Dir;      //滑行方向（位移）
    public static Vector3 Drop_point;    //传送落点

    /// <summary>
    /// The hand collider handlers write Time.time here, except for TaskPanel or for objects on the
    /// UIInteractable, Picked or InteractablePicked layers.
    /// </summary>
    public static float fTimeTriggleExit;                //Trigger与UI脱离碰撞的时间
    /// <summary>
    /// Cached by HandEnterObj so HandStayObj can reuse it without walking the hierarchy again;
    /// HandExitObj does not clear it.
    /// </summary>
    public static GameObject TriggerObjStay;             //Trigger与UI脱离碰撞的时间时的物体

    public static bool UsedByRay;              //是否被射线射中
    public static bool UsedByTrigger;          //是否被触发器碰撞

    public static bool IsResUse;               //是否使用场景用品
    public static bool IsTriggerStay;          //判断触发器碰撞（stay）
    public static bool IsTriggerEnter;         //判断触发器碰撞（enter）
    public static bool IsTriggerExit;          //判断触发器碰撞（exit）

    public static int CtrModel;                //显示右手控制器的模式：0：传统，1：作战方案 2：操作手册
    //默认用0

    public static Quaternion viewRot;          //眼睛朝向

    public static int ViewScale = 2;               //视野缩放系数，用作调整视野大小

    //UI3D
    public static bool IsVRUI;

    /// <summary>
    ///   射线
    /// </summary>
    public static bool IsShowUIPoint;
    public static bool IsShowUILine = true;
    public static Vector3 UIPoint;                  //射线在UI上的碰撞点
    public static Vector3 RayCastPoint;             //射线选中物体时的碰撞点
    public static Vector3 relativeVector3;          //控制器到被移动物体的偏移
    public static Vector3 oldPositionUsedByMove;    //移动前物体的位置
    /// <summary>
    ///  地图点绘制接地气
    /// </summary>
    public static bool IsCreating;
    public static GameObject isCreatingObj;
    public static GameObject UIHit_Sign;            //UI点绘碰撞的标识物体

    /// <summary>
    ///   坐标上下菜单
    /// </summary>
    public static GameObject UIHitObj;           //射线碰撞的UImesh
    public static bool Droping;

    /// <summary>
    ///    任务列表拖动效果
    /// </summary>
    public static bool DeBugging;
    /// <summary>
    /// Scratch result for CheckParent, shared by every level of its recursion.
    /// </summary>
    public static GameObject JL;

    /// <summary>
    /// Upper distance in metres from the controller; CtrOBJ's touch-push stops moving the object
    /// beyond it.
    /// </summary>
    static float ObjMaxDis = 2.5f;

    //**************************************
    //获得父级物体
    public static GameObject CheckParent(Transform obj)
    {
        // A UI-tagged object ends the climb and is the result, so the nearest UI ancestor-or-self
        // is returned.
        if (obj.tag == "UI")
        {
            JL = obj.gameObject;
        }
        else if (obj.parent != null)
        {
            JL = obj.parent.gameObject;
            // The recursive call's return value is dropped. It still works because the deepest
            // call overwrites the static JL. For example, child, then a UI panel, then the root
            // yields the panel.
            CheckParent(obj.parent);
        }
        else
        {
            // Only the root's tag is checked here. A ResGameObject tag partway up does not stop
            // the climb, and an untagged root gives null.
            if (obj.tag == "ResGameObject")
            {
                JL = obj.gameObject;
            }
            else
            {
                JL = null;
            }


        }


        return JL;
    }

    //物体上层的子物体都改变层级
    public static void CheckChild(GameObject obj, int i = 1)
    {
        // Mode 1, the default, puts ResGameObject and UI objects on Interactable. Any other value
        // of i puts only ResGameObject objects on Picked.
        if (i == 1)
        {
            if (obj.tag == "ResGameObject")
            {
                obj.layer = LayerMask.NameToLayer("Interactable");
            }
            else if (obj.tag == "UI")
            {
                obj.layer = LayerMask.NameToLayer("Interactable");
            }
            // Only direct children carrying a matching tag are relayered and recursed into, so an
            // untagged child shields its whole subtree.
            foreach (Transform trans in obj.transform)
            {
                if (trans.gameObject.tag == "ResGameObject")
                {
                    trans.gameObject.layer = LayerMask.NameToLayer("Interactable");
                    CheckChild(trans.gameObject, 1);
                }
                else if (trans.gameObject.tag == "UI")
                {
                    trans.gameObject.layer = LayerMask.NameToLayer("Interactable");
                    CheckChild(trans.gameObject, 1);
                }
            }
        }
        else
        {
            if (obj.tag == "ResGameObject")
            {
                obj.layer = LayerMask.NameToLayer("Picked");
            }
            foreach (Transform trans in obj.transform)
            {
                if (trans.gameObject.tag == "ResGameObject")
                {
                    trans.gameObject.layer = LayerMask.NameToLayer("Picked");
                    CheckChild(trans.gameObject, 2);
                }
            }
        }

    }

    public static float Angle(Vector2 a, Vector2 b)
    {
        // The Vector2 arguments widen to z = 0, so the cross product lies on z and its sign tells
        // the turn direction.
        Vector3 cross = Vector3.Cross(a, b);
        float angle = Vector2.Angle(a, b);
        // Gives a counter-clockwise angle in [0, 360). For a=(1,0), b=(0,1), cross.z is 1, so the
        // result is 90. For b=(0,-1), cross.z is -1, so 360-90 gives 270. Collinear vectors give
        // cross.z 0, so (1,0) to (1,0) gives 0.
        return cross.z > 0 ? angle : (360 - angle == 0 ? 0 : 360 - angle);
    }

    //VR控制器的控制方法
    public static void CtrOBJ()
    {
        if (isAxisTouch)
        {
            switch (TouchInt)
            {
                // The push speed is proportional to the controller-to-hit distance. A 1 m gap with
                // deltaTime 0.02 and factor 2 moves the object 0.04 m away that frame.
                case 1: if (Vector3.Distance(UseObj.transform.position, VRcontroller_pos) <= ObjMaxDis)
                    {
                        UseObj.transform.position += (HitPos.transform.position - VRcontroller_pos) * Time.deltaTime * 2;
                    }
                    break;
                // Pulls toward the controller with no minimum-distance check.
                case 2:
                    UseObj.transform.position += (VRcontroller_pos - HitPos.transform.position) * Time.deltaTime * 2;
                    break;
                //平移
                case 3:
                    // Turns 2 degrees per call about world up through the object's own position;
                    // this is not scaled by deltaTime.
                    UseObj.transform.RotateAround(UseObj.transform.position, Vector3.up, 2);
                    break;
                case 4:
                    UseObj.transform.RotateAround(UseObj.transform.position, Vector3.up, -2);
                    break;
                //旋转
            }
        }
        else
        {
            // A swipe uses the same direction rule as the touch cases but with factor 5, and it
            // acts only for the one call before the reset below.
            if (Move_State == 2)
            {
                UseObj.transform.position += (HitPos.transform.position - VRcontroller_pos) * Time.deltaTime * 5;
            }
            else if (Move_State == 1)
            {
                UseObj.transform.position += (VRcontroller_pos - HitPos.transform.position) * Time.deltaTime * 5;
            }
            // Clearing here keeps one swipe from repeating its move on every later frame.
            Move_State = 0;
        }
    }

    //求射线法向量与物体平面的交点
    public static Vector3 Plane_Line_Point(Vector3 planeVector, Vector3 planePoint, Vector3 lineVector, Vector3 linePoint)
    {

        float[] point = null;
        float a = planeVector.x;
        float b = planeVector.y;
        float c = planeVector.z;
        float d = planePoint.x;
        float e = planePoint.y;
        float f = planePoint.z;
        float i = lineVector.x;
        float j = lineVector.y;
        float k = lineVector.z;
        float m = linePoint.x;
        float n = linePoint.y;
        float o = linePoint.z;

        // 判断直线方向向量与平面的法线向量关系
        float df = a * i + b * j + c * k;
        // An exact zero means the line is parallel to the plane. Only exact equality is caught, so
        // a nearly parallel line gives a very large s.
        if (df == 0)
        {
            return Vector3.zero;
        }

        // Solves planeVector·(linePoint + s·lineVector − planePoint) = 0 for s. For a normal
        // (0,1,0) through (0,1,0), and a line from (0,2,0) with direction (0,−1,0), df is −1 and s
        // is (1−2)/−1 = 1, so the point is (0,1,0).
        float s = ((d - m) * a + (e - n) * b + (f - o) * c) / df;

        point = new float[3];
        point[0] = m + i * s;
        point[1] = n + j * s;
        point[2] = o + k * s;



        return new Vector3(point[0], point[1], point[2]);
    }

    public static void HandEnterObj(Collider other)
    {
        // This runs before the layer checks, so objects on the Picked layers still become
        // ObjInHandforTrigger.
        if (other.tag == "ResGameObject" || other.tag == "UI")
        {
            // Stored twice so that later Stay events reuse this owner.
            ObjInHandforTrigger = CheckParent(other.gameObject.transform);
            TriggerObjStay = ObjInHandforTrigger;
        }

        // The early returns below skip the timestamp but keep the owner recorded above.
        if (other.transform.gameObject.layer == LayerMask.NameToLayer("UIInteractable"))
        {
            return;
        }

        if (other.transform.gameObject.layer == LayerMask.NameToLayer("Picked") ||
            other.transform.gameObject.layer == LayerMask.NameToLayer("InteractablePicked"))
        {
            return;
        }

        if (other.transform.gameObject.name != "TaskPanel")
        {
            fTimeTriggleExit = Time.time;
        }
    }

    public static void HandStayObj(Collider other)
    {
        if (other.tag == "ResGameObject" || other.tag == "UI")
        {
            // Takes whatever Enter cached. A Stay with no earlier Enter gets a stale or null
            // TriggerObjStay.
            ObjInHandforTrigger = TriggerObjStay;
        }

        if (other.transform.gameObject.layer == LayerMask.NameToLayer("UIInteractable"))
        {
            return;
        }

        if (other.transform.gameObject.layer == LayerMask.NameToLayer("Picked") ||
            other.transform.gameObject.layer == LayerMask.NameToLayer("InteractablePicked"))
        {
            return;
        }

        if (other.transform.gameObject.name != "TaskPanel")
        {
            fTimeTriggleExit = Time.time;
        }
    }

    public static void HandExitObj(Collider other)
    {
        if (other.tag == "ResGameObject" || other.tag == "UI")
        {
            // Cleared for any tagged collider that leaves, even one that is not the current owner.
            ObjInHandforTrigger = null;
        }

        if (other.transform.gameObject.layer == LayerMask.NameToLayer("UIInteractable"))
        {
            return;
        }

        if (other.transform.gameObject.layer == LayerMask.NameToLayer("Picked") ||
            other.transform.gameObject.layer == LayerMask.NameToLayer("InteractablePicked"))
        {
            return;
        }

        if (other.transform.gameObject.name != "TaskPanel")
        {
            fTimeTriggleExit = Time.time;
        }
    }

    public static bool PassCheckUsing;
    public static void PassChose(GameObject useobj, Vector3 hitpos)
    {
        UseObj = useobj;
        // HitPos must already exist; it is moved to the hit point and then parented so that it
        // follows useobj.
        HitPos.transform.position = hitpos;
        HitPos.transform.parent = useobj.transform;
        // Marks the pick as a ray pick on a scene object rather than on VR UI, and flags that a
        // pass selection is in use.
        IsVRUI = false;
        UsedByRay = true;
        PassCheckUsing = true;
    }
    public static InputField InstanceInputField;
}
