/*
 * Drives a SteamVR hand controller in a lab scene: each frame it reads controller actions into
 * shared flags on ShowLine, points a ray to pick objects, and lets the user grab and drag them
 * either with the ray or by touching them with the hand collider. It also moves the player rig, by
 * teleporting to where a drawn parabolic arc meets the ground or by sliding it while the trackpad
 * is held. Update is the hub: PlayerInputTest runs first and resets the one-frame pressed and
 * released flags, then soft-state messages, debugging, locomotion and VR UI each end the frame
 * early, and otherwise CtrUse runs when an object is held and ChooseUse when none is. ReleasedUse
 * restores the held object's parent and clears the grab state, and it also runs when a scene
 * loads. State passes through fields reached via ShowLine and Lab3D, so other scripts see and
 * change the same values.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Valve.VR;
using System.Text;

public partial class JD_VR_Ctr : MonoBehaviour
{
    /// <summary>
    /// 控制面板
    /// </summary>
    public GameObject TCControlPlane = null;
    /// <summary>
    /// Set to true in ChooseUse when the picked object's LabObject has a link of type "PointA";
    /// once true, CtrUse routes any held object without a VRGameObject into
    /// MoveGameObjectByVROperator.
    /// </summary>
    public  bool isHasTCBoxA = false;
    /// <summary>
    /// Anchor for the VR canvas: Start hands it to ShowLine.KeyBoardTra, VRStart moves the canvas
    /// onto it, and a menu press moves each canvas child onto it.
    /// </summary>
    public GameObject VRCanvasPos;
    /// <summary>
    /// Start replaces whatever is assigned here with the object found by name "VR_CanvasL", which
    /// may be null.
    /// </summary>
    public GameObject VRCanvas;
    /// <summary>
    /// Its position, rotation and forward become the shared controller pose in PlayerInputTest, and
    /// it is the launch point of the teleport arc; Awake renames it to ShowLine.VRcontroller_name.
    /// </summary>
    public GameObject HandModel;                                    //手部模型
    /// <summary>
    /// Pointer tint used when the ray hits nothing; each channel is half of the listed value, so
    /// red is 0.676.
    /// </summary>
    Color colorExit = new Color(1.352f / 2, 0.655f / 2, 0.035f / 2);
    Color colorStay = Color.white;

    /// <summary>
    /// Start of the pointer ray and of point 0 of the stylus line; Awake falls back to the
    /// controller object when this is unset.
    /// </summary>
    public GameObject RayOrigin;
    public GameObject BiaoDian;//用于显示射击后的位置点
    /// <summary>
    /// Last pointer hit, written by RayCastObj and read by ChooseUse for the grab point and
    /// RayCastPoint, so it reflects the most recent cast.
    /// </summary>
    private RaycastHit hit;
    /// <summary>
    /// Two-point pointer line; putting point 1 on the ray origin collapses it so it draws nothing.
    /// </summary>
    private LineRenderer _stylusLine;
    /// <summary>
    /// Instanced copy of the loaded material, shared by the stylus line and every arc segment, so
    /// colour changes made by the arc code also tint the pointer.
    /// </summary>
    Material handMater;
    /// <summary>
    /// VR提示信息显示
    /// </summary>
    public GameObject MessageText;                                      //VR上默认的UI

    /// <summary>
    /// Filled from MessageText's parent in Update when not assigned.
    /// </summary>
    public Transform maskVR;


    /// <summary>
    /// fTranslateSpeed grows while a trackpad sector is held; fTranslateSpeedOld keeps that speed
    /// so Update can coast the rig after release.
    /// </summary>
    private float fTranslateSpeed, fTranslateSpeedOld;//触碰板前后移动值变化
    /// <summary>
    /// Trackpad sector (1 to 4) that was active when sliding last ran, used to pick the coasting
    /// direction.
    /// </summary>
    private int iTouChIntOld;//记录区域
    /// <summary>
    /// Holds the pooled arc segments; CreateArc builds nothing when it is null, and DrawArc
    /// switches it on while the arc is shown.
    /// </summary>
    public GameObject Line_Parent;
    public LayerMask HitLayer;
    /// <summary>
    /// Gap in flight time between drawn arc segments, which makes the arc dashed.
    /// </summary>
    [Range(0.0f, 1f)]
    private float segmentBreak = 0.1f;
    /// <summary>
    /// Launch speed along the hand's forward used for the arc velocity.
    /// </summary>
    [Range(0.0f, 10f)]
    private float startVelocity = 5f;
    /// <summary>
    /// currentTimeOffset shifts where dashes start so they crawl along the arc; hitTime is the
    /// flight time at which the arc meets HitLayer.
    /// </summary>
    private float currentTime = 0, currentTimeOffset = 0, hitTime;
    /// <summary>
    /// arcDuration is the total flight time that GetHitTime and DrawArc split into segmentCount
    /// equal steps; arcTimeOffset is the time the dash scroll last wrapped.
    /// </summary>
    private float arcDuration, arcTimeOffset;
    /// <summary>
    /// Launch velocity vector, recomputed from the hand's forward in DrawArc before the arc is
    /// sampled.
    /// </summary>
    private Vector3 arcSpeed;
    /// <summary>
    /// When false, GetTimePosition drops the gravity term and the arc is a straight line.
    /// </summary>
    private bool IsUseGravity = true;
    /// <summary>
    /// Size of the segment pool and the most steps GetHitTime samples.
    /// </summary>
    private int segmentCount = 100;
    List<LineRenderer> LineRendererList;
    private RaycastHit hitInfo;
    /// <summary>
    /// Set by GetHitTime: true only when the arc hit something this frame, and PlayerMove teleports
    /// only when it is true.
    /// </summary>
    private bool _canMove;
    public float LMD;
    /// <summary>
    /// Drives the trackpad-press flags isAxisPressed, AxisPressedThisFrame and
    /// AxisReleasedThisFrame in PlayerInputTest.
    /// </summary>
    public SteamVR_Action_Boolean hapticAction = null;
    /// <summary>
    /// Drives the trigger flags isTriggerPressed, TriggerPressedThisFrame and
    /// TriggerReleasedThisFrame.
    /// </summary>
    public SteamVR_Action_Boolean uiInteractAction = null;              //uiInteract
    /// <summary>
    /// Read as the 2D trackpad position only while the pad is touched.
    /// </summary>
    public SteamVR_Action_Vector2 touchPos = null;                      //触碰
    public SteamVR_Action_Boolean touch = null;                         //触碰
    /// <summary>
    /// Recentres the canvas children; two presses within 0.4 s toggle debugging mode.
    /// </summary>
    public SteamVR_Action_Boolean menu = null;                          //菜单
    public SteamVR_Input_Sources handType = SteamVR_Input_Sources.Any;  //手柄类型
    /// <summary>
    /// Pad angle from the previous frame, used to detect sliding; reset to 0 when the touch ends.
    /// </summary>
    private float LastFrameAngle;                                  //上一帧的角度
    private float _moveAngle;
    /// <summary>
    /// OpenVR system handle set in VRStart; GetStringProperty queries it, so the tracking-name
    /// property can be read only after VRStart.
    /// </summary>
    public CVRSystem hmd;
    /// <summary>
    /// Floor height that debugging mode measures eye height from.
    /// </summary>
    public float Ground_Height;
    /// <summary>
    /// Eye height above Ground_Height, computed and adjusted in ChangeViewH.
    /// </summary>
    private float view_h;
    /// <summary>
    /// Local position of the held object under the controller, recorded when CtrUse reparents it.
    /// </summary>
    private Vector3 localPosition;                                  //抓取物在手柄下的位置
    /// <summary>
    /// Rig position at VRStart, restored by Alt+L.
    /// </summary>
    private Vector3 pos0;                                           //开始时的位置
    /// <summary>
    /// Head camera; its local y is the eye height above the rig root.
    /// </summary>
    public GameObject HeadCamer;

    /// <summary>
    /// Debug height gauge: child 0 is a bar scaled to the eye height, child 1 carries a TextMesh;
    /// VRStart reads both children by index.
    /// </summary>
    public GameObject Tips;
    TextMesh _tip_text;
    Transform _tip_view;
    /// <summary>
    /// Real time of the last menu press, compared against the next press to detect a double press.
    /// </summary>
    double _decisionInDebugTime;
    /// <summary>
    /// Publishes the controller object and ray origin through ShowLine; with no hand model an empty
    /// GameObject with the shared name is made instead, and RayOrigin falls back to that object. It
    /// also clears the trigger and VR UI flags.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void Awake()
    {
        if (HandModel != null)
        {
            ShowLine.VRcontroller_obj = this.HandModel;
            HandModel.name = ShowLine.VRcontroller_name;
        }
        else
        {

            ShowLine.VRcontroller_obj = new GameObject(ShowLine.VRcontroller_name);

        }
        if (RayOrigin == null)
        {
            RayOrigin = ShowLine.VRcontroller_obj;
        }
        ShowLine.RayOrigin = this.RayOrigin;
        ShowLine.TriggerPressedThisFrame = false;
        ShowLine.IsVRUI = false;

    }

    /// <summary>
    /// Sets up the pointer line and its material before CreateArc, which hands that same material
    /// to every arc segment, then runs VRStart.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void Start()
    {
        VRCanvas = GameObject.Find("VR_CanvasL");
        // The drop marker stays hidden until GetHitTime finds a ground hit.
        if (BiaoDian != null)
        {
            BiaoDian.SetActive(false);
        }
        _stylusLine = gameObject.AddComponent<LineRenderer>();
        _stylusLine.startWidth = 0.003f;
        _stylusLine.endWidth = 0.001f;
        handMater = Instantiate((Material)Resources.Load("Materials/HT/H_Ctr_Mat"));
        _stylusLine.material = handMater;
        if (VRCanvasPos)
        {
            ShowLine.KeyBoardTra = VRCanvasPos.transform;
        }
        CreateArc();
        VRStart();
    }

    /// <summary>
    /// sceneLoaded is subscribed here and removed in OnDisable, so CallBack fires only while this
    /// component is enabled.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void OnEnable()
    {
        SceneManager.sceneLoaded += CallBack;

    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void OnDisable()
    {
        SceneManager.sceneLoaded -= CallBack;
    }

    /// <summary>
    /// On any scene load, an object still held is released so it is no longer parented to the
    /// controller.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void CallBack(Scene scene, LoadSceneMode loadSceneMode)
    {
        if (ShowLine.UseObj != null)
        {
            ReleasedUse();
        }
    }

    /// <summary>
    /// Per-frame hub; the order matters because PlayerInputTest resets and refills the input flags
    /// that every later step reads.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void Update()
    {
        // Looked up again each frame while null, preferring "TCControlPlane" over
        // "TCControlPlanePointA"; it stays null if neither exists.
        if (TCControlPlane == null)
        {
            if (GameObject.Find("TCControlPlane"))
            {
                TCControlPlane = GameObject.Find("TCControlPlane");
            }
            else
            {
                TCControlPlane = GameObject.Find("TCControlPlanePointA");
            }
        }
        // The hit marker object is created on demand and reused.
        if (ShowLine.HitPos == null)
        {

            ShowLine.HitPos = new GameObject("HitPosition");
        }
        if (MessageText != null)
        {
            if (!maskVR)
            {
                maskVR = MessageText.transform.parent;
            }
            // In soft states 1 and 2 the message is shown, the pointer is collapsed and the frame
            // ends before input is read, so no selection, grab or movement happens.
            if (ShowLine.SoftState == 1 || ShowLine.SoftState == 2)
            {
                if (!MessageText.activeSelf)
                {
                    MessageText.SetActive(true);
                }
                _stylusLine.SetPosition(0, ShowLine.RayOrigin.transform.position);
                _stylusLine.SetPosition(1, ShowLine.RayOrigin.transform.position);
                return;
            }
            if (ShowLine.SoftState == 0 && MessageText.activeSelf)
            {
                MessageText.SetActive(false);
            }
        }

        // Must run before the checks below because they read the flags and pose it refreshes.
        PlayerInputTest();
        _stylusLine.SetPosition(0, ShowLine.RayOrigin.transform.position);
        // In debugging mode only the eye-height adjustment inside PlayerInputTest runs; the
        // pointer is hidden and nothing is picked or moved.
        if (ShowLine.DeBugging)
        {
            _stylusLine.SetPosition(1, ShowLine.RayOrigin.transform.position);
            return;
        }
        // Placement of a newly created object runs before the general release check so its own
        // release handling sees this frame's button flags.
        if (ShowLine.IsCreating)
        {
            VRCreatOBJ(ShowLine.QJXState);
        }
        // Releases on trigger up or when IsResUse has been set to request a release.
        if (ShowLine.TriggerReleasedThisFrame || ShowLine.IsResUse)
        {
            ReleasedUse();
        }
        // While locomotion is active it owns the frame: the pointer is hidden and nothing is
        // selected.
        if (ShowLine.Droping)
        {
            _stylusLine.SetPosition(1, ShowLine.RayOrigin.transform.position);
            PlayerMove(ShowLine.MoveState);
            return;
        }
        // Over VR UI the pointer ends at the UI point, selection is cleared and the hit marker
        // hidden, so world objects cannot be grabbed through the UI.
        if (ShowLine.IsVRUI)
        {
            if (ShowLine.IsShowUILine)
            {
                _stylusLine.SetPosition(1, ShowLine.UIPoint);
            }
            else
            {
                _stylusLine.SetPosition(1, ShowLine.RayOrigin.transform.position);
            }
            handMater.color = colorStay;
            ShowLine.ShotObj = null;
            ShowLine.ObjInSelecting = null;
            if (ShowLine.HitPos.activeSelf)
            {
                ShowLine.HitPos.SetActive(false);
            }
            return;
        }

        // Restores the previous object from the name Lab3D keeps, when the reference has been
        // lost.
        if (ShowLine.lastUseObj == null && Lab3D.lastSelectedGmeObjName != "")
        {
            ShowLine.lastUseObj = GameObject.Find(Lab3D.lastSelectedGmeObjName);
        }
        // With an object held it is dragged; otherwise the pointer picks objects and locomotion
        // may begin.
        if (ShowLine.UseObj != null)
        {
            CtrUse();
        }
        else
        {
            ChooseUse();
            // With IsRocker (set for "oculus" tracking) locomotion starts as soon as the pad
            // points into a sector; otherwise the pad must also be pressed. MoveState 0 means
            // teleport arc, 1 means sliding.
            if (ShowLine.IsRocker)
            {
                if (ShowLine.MoveState != -1 && ShowLine.TouchInt != 0)
                {
                    ShowLine.Droping = true;
                }
            }
            else if (ShowLine.MoveState != -1 && ShowLine.isAxisPressed)
            {
                ShowLine.Droping = true;
            }
        }
        if (!ShowLine.HitPos.activeSelf)
        {
            ShowLine.HitPos.SetActive(true);
        }
        // Stored after the frame's work so the next frame's drag uses the distance moved between
        // frames.
        ShowLine.VRcontroller_Lastpos = ShowLine.VRcontroller_pos;

        // Coasting after the pad is released: speed is multiplied by 0.9 each frame and zeroed
        // below 0.0003. From the 0.01 cap that takes 34 frames, since 0.01 × 0.9^34 is about
        // 0.00028. Translate with no Space argument moves in the root's local axes.
        if (!ShowLine.isAxisPressed && fTranslateSpeedOld != 0 && iTouChIntOld != 0)
        {
            fTranslateSpeedOld *= 0.9f;
            if (iTouChIntOld == 1)
            {
                base.transform.root.Translate(ShowLine.VRcontroller_dir * fTranslateSpeedOld);
            }
            else if (iTouChIntOld == 2)
            {
                base.transform.root.Translate(-ShowLine.VRcontroller_dir * fTranslateSpeedOld);
            }
            else if (iTouChIntOld == 3)
            {
                base.transform.root.Translate(-ShowLine.VRcontroller_obj.transform.right * fTranslateSpeedOld);
            }
            else if (iTouChIntOld == 4)
            {
                base.transform.root.Translate(ShowLine.VRcontroller_obj.transform.right * fTranslateSpeedOld);
            }
            if (fTranslateSpeedOld < 0.0003f)
            {
                fTranslateSpeedOld = 0;
            }
        }
    }

    /// <summary>
    /// Runs after Update every frame and keeps the held object on the "VR_UI" layer while it is
    /// held.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void LateUpdate()
    {
        if (ShowLine.UseObj != null)
        {
            ShowLine.UseObj.layer = LayerMask.NameToLayer("VR_UI");
        }

    }

    /// <summary>
    /// Moves an object that is being created with the controller until trigger or pad release; its
    /// rotation is reset to identity each frame. Mode 2 follows a plane, mode 1 follows surfaces on
    /// the "PlaneLine" layer.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void VRCreatOBJ(int i)
    {
        if (ShowLine.isCreatingObj != null)
        {
            ShowLine.isCreatingObj.transform.rotation = Quaternion.identity;
        }
        if (i == 2)
        {
            // The object sits where the controller ray meets the plane given by (0,0,1) and the
            // origin.
            Vector3 movePoint = ShowLine.Plane_Line_Point(new Vector3(0, 0, 1), Vector3.zero, ShowLine.VRcontroller_dir, ShowLine.VRcontroller_pos);
            ShowLine.isCreatingObj.transform.position = movePoint;

            // Release in mode 2 always keeps the object where it is and ends creation.
            if (ShowLine.TriggerReleasedThisFrame || ShowLine.AxisReleasedThisFrame)
            {
                Destroy(ShowLine.isCreatingObj.GetComponent<VRGameObject>());
                ShowLine.IsCreating = false;
                ShowLine.HitPos.transform.SetParent(null);
                ReleasedUse();
            }
            return;
        }
        if (i == 1)
        {
            Ray ray = new Ray(ShowLine.RayOrigin.transform.position, ShowLine.VRcontroller_dir);
            RaycastHit hit;
            // Bit mask with only the "PlaneLine" layer set, for a 10-unit ray.
            int layermask = 1 << LayerMask.NameToLayer("PlaneLine");
            if (Physics.Raycast(ray, out hit, 10, layermask))
            {
                ShowLine.isCreatingObj.transform.position = hit.point;
            }

            // Release in mode 1 keeps the object only if the ray still hits a PlaneLine surface;
            // otherwise the object named by Lab3D.lastSelectedGmeObjName is deleted.
            if (ShowLine.TriggerReleasedThisFrame || ShowLine.AxisReleasedThisFrame)
            {
                ShowLine.IsCreating = false;
                ShowLine.HitPos.transform.SetParent(null);
                if (Physics.Raycast(ray, out hit, 10, layermask))
                {
                    Destroy(ShowLine.isCreatingObj.GetComponent<VRGameObject>());
                    ShowLine.isCreatingObj.transform.position = hit.point;
                }
                else
                {
                    LabObject tmplabObject = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName);

                    if (tmplabObject == null)
                    {
                        print("tmplabObject = null");
                    }
                    else
                    {
                        Lab3D.DeleteLabObject(tmplabObject.gmeObj.name);
                    }
                }
                ReleasedUse();
            }
        }
    }

    /// <summary>
    /// Ends a grab. IsResUse is cleared even when nothing is held. Objects with a VRGameObject, or
    /// non-TCControler objects that have a parent, return to their recorded parent and sibling
    /// index at their current world position. Then the object becomes lastUseObj, its root name
    /// goes to Lab3D, and every grab flag and reference is cleared.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void ReleasedUse()
    {
        ShowLine.IsResUse = false;
        if (ShowLine.UseObj == null)
        {
            return;
        }

        if (ShowLine.UseObj.GetComponent<VRGameObject>() != null || (ShowLine.UseObj.GetComponent<TCControler>() == null && ShowLine.UseObj.transform.parent != null))
        {
            // The object must be a root before MoveGameObjectToScene, which moves only root
            // objects, so it leaves a scene where it may have arrived as a child.
            ShowLine.UseObj.transform.parent = null;
            SceneManager.MoveGameObjectToScene(ShowLine.UseObj, SceneManager.GetActiveScene());
            // World position is saved and reapplied after the reparenting so the object stays
            // where it was dropped.
            Vector3 position = ShowLine.UseObj.transform.position;
            if (ShowLine.HitParnet != null)
            {
                ShowLine.UseObj.transform.parent = ShowLine.HitParnet.transform;
                ShowLine.UseObj.transform.SetSiblingIndex(ShowLine.ChildIndex);
                // The restored parent is put on the "Controller" layer.
                ShowLine.HitParnet.layer = LayerMask.NameToLayer("Controller");
            }
            else
            {
                ShowLine.UseObj.transform.parent = null;
            }
            ShowLine.UseObj.transform.position = position;
        }
        ShowLine.lastUseObj = ShowLine.UseObj;
        // Lab3D remembers the root's name, which Update uses to restore lastUseObj if the
        // reference is lost.
        Lab3D.lastSelectedGmeObjName = ShowLine.lastUseObj.transform.root.name;
        Lab3D.isMouseSelected = false;
        ShowLine.UseObj = null;
        ShowLine.HitParnet = null;
        ShowLine.ObjInHandforTrigger = null;
        ShowLine.HitPos.transform.SetParent(null);
        ShowLine.UsedByTrigger = false;
        ShowLine.UsedByRay = false;

    }

    /// <summary>
    /// Locomotion. Mode 0 shows the arc and teleports on pad release or when the pad leaves every
    /// sector; mode 1 slides the rig while a sector is held. Other values do nothing.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void PlayerMove(int i)
    {
        if (i == 0)
        {
            DrawArc();
            if (ShowLine.AxisReleasedThisFrame || ShowLine.TouchInt == 0)
            {
                if (_canMove)
                {
                    // Places the root so the head lands over the drop point: the head's local
                    // offset is subtracted but its height added back, so only the horizontal
                    // offset is removed. With the drop at (5,0.1,3) and head local (0.2,1.6,-0.1)
                    // the root goes to (4.8,0.1,3.1).
                    base.gameObject.transform.root.position = ShowLine.Drop_point - ShowLine.VR_Head.transform.localPosition + new Vector3(0, ShowLine.VR_Head.transform.localPosition.y, 0);
                }
                Line_Parent.SetActive(false);
                ShowLine.Droping = false;
            }
            return;
        }
        if (i != 1)
        {
            return;
        }

        // Speed grows by 0.01 per second of held pad up to the 0.01 cap, so it reaches the cap
        // after one second at any frame rate; when time is paused deltaTime is zero, so a fixed
        // step per frame is used.
        float zhengFu = 0;
        if (Time.timeScale == 0)
        {
            zhengFu = 0.00016666666f;
        }
        else
        {
            zhengFu = Time.deltaTime * 0.01f;
        }
        fTranslateSpeed += zhengFu;
        if (fTranslateSpeed > 0.01f)
        {
            fTranslateSpeed = 0.01f;
        }

        // Sector 1 moves along the controller's pointing direction, 2 against it, 3 against the
        // controller's right and 4 along it; no sector ends sliding.
        if (ShowLine.TouchInt == 1)
        {
            base.transform.root.Translate(ShowLine.VRcontroller_dir * fTranslateSpeed);
        }
        else if (ShowLine.TouchInt == 2)
        {
            base.transform.root.Translate(-ShowLine.VRcontroller_dir * fTranslateSpeed);
        }
        else if (ShowLine.TouchInt == 3)
        {
            base.transform.root.Translate(-ShowLine.VRcontroller_obj.transform.right * fTranslateSpeed);
        }
        else if (ShowLine.TouchInt == 4)
        {
            base.transform.root.Translate(ShowLine.VRcontroller_obj.transform.right * fTranslateSpeed);
        }
        else
        {
            ShowLine.Droping = false;
        }

        // On release the sector and speed are not updated, so Update coasts with the values from
        // the last held frame.
        if (ShowLine.AxisReleasedThisFrame)
        {
            ShowLine.Droping = false;
        }
        else
        {
            iTouChIntOld = ShowLine.TouchInt;
            fTranslateSpeedOld = fTranslateSpeed;
        }
    }

    /// <summary>
    /// Drags the held object. canUse is true when the object appears in Lab3D.tranCtrls. Objects
    /// without a VRGameObject that are TCControlers, listed, or reached while isHasTCBoxA is set
    /// follow controller motion through MoveGameObjectByVROperator; any other object is parented to
    /// the controller and moves rigidly with it.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void CtrUse()
    {
        bool canUse = false;
        int i = 0;

        while (i < Lab3D.tranCtrls.Count)
        {
            if (Lab3D.tranCtrls[i].gameObject == ShowLine.UseObj)
            {
                canUse = true;
                break;
            }
            i++;
        }

        if (ShowLine.UsedByRay)
        {
            // The pointer ends at the hit marker, which ChooseUse parented to the object, so the
            // line stays on the grabbed spot.
            _stylusLine.SetPosition(1, ShowLine.HitPos.transform.position);
            if (ShowLine.UseObj.GetComponent<VRGameObject>() == null && (ShowLine.UseObj.GetComponent<TCControler>() != null || canUse || isHasTCBoxA))
            {
                MoveGameObjectByVROperator(ShowLine.UseObj, ShowLine.VRcontroller_Lastpos, ShowLine.VRcontroller_pos);
                return;
            }
            // Reparenting happens only once per grab; the previous parent is recorded again only
            // when a parent was already recorded.
            if (ShowLine.UseObj.transform.parent != ShowLine.VRcontroller_obj.transform)
            {
                if (ShowLine.HitParnet != null && ShowLine.UseObj.transform.parent != null)
                {
                    ShowLine.HitParnet = ShowLine.UseObj.transform.parent.gameObject;
                }
                ShowLine.UseObj.transform.parent = ShowLine.VRcontroller_obj.transform;
                localPosition = ShowLine.UseObj.transform.localPosition;
            }
            if (!ShowLine.IsCreating)
            {
                ShowLine.CtrOBJ();
            }
        }
        else if (ShowLine.UsedByTrigger)
        {
            if (ShowLine.UseObj.GetComponent<VRGameObject>() == null && (ShowLine.UseObj.GetComponent<TCControler>() != null || canUse || isHasTCBoxA))
            {
                MoveGameObjectByVROperator(ShowLine.UseObj, ShowLine.VRcontroller_Lastpos, ShowLine.VRcontroller_pos);
            }
            else if (ShowLine.UseObj.transform.parent != ShowLine.VRcontroller_obj.transform)
            {
                ShowLine.UseObj.transform.parent = ShowLine.VRcontroller_obj.transform;
                localPosition = ShowLine.UseObj.transform.localPosition;
            }
            // A touch grab hides the pointer.
            _stylusLine.SetPosition(1, ShowLine.RayOrigin.transform.position);
        }
    }

    /// <summary>
    /// Chooses what the pointer or hand is on and, on the frame the trigger is pressed, makes it
    /// the held object. A hand-touched object has priority and stops the ray cast. The grab mode is
    /// set only while TriggerByVR is 0, and the original parent and sibling index are recorded for
    /// ReleasedUse.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void ChooseUse()
    {
        LabObject hitCodeObject = null;

        if (ShowLine.ObjInHandforTrigger != null)
        {
            ShowLine.ObjInHandforRay = null;
            ShowLine.ObjInSelecting = ShowLine.ObjInHandforTrigger;
            _stylusLine.SetPosition(1, ShowLine.RayOrigin.transform.position);
        }
        else
        {
            RayCastObj();
            ShowLine.ObjInSelecting = ShowLine.ObjInHandforRay;
        }

        // Without a fresh trigger press only the highlight target is updated.
        if (!ShowLine.TriggerPressedThisFrame)
        {
            return;
        }
        ShowLine.UseObj = ShowLine.ObjInSelecting;

        if (ShowLine.ObjInHandforTrigger != null && ShowLine.TriggerByVR == 0)
        {
            if (ShowLine.ObjInHandforTrigger.transform.parent != null)
            {
                ShowLine.HitParnet = ShowLine.ObjInHandforTrigger.transform.parent.gameObject;
                ShowLine.ChildIndex = ShowLine.UseObj.transform.GetSiblingIndex();
            }
            ShowLine.UsedByTrigger = true;
        }
        else if (ShowLine.ObjInHandforRay != null && ShowLine.TriggerByVR == 0)
        {
            // The hit marker is parented to the object at the hit point so it moves with the
            // object during a ray drag.
            ShowLine.HitPos.transform.parent = ShowLine.UseObj.transform;
            ShowLine.HitPos.transform.position = this.hit.point;
            if (ShowLine.ObjInHandforRay.transform.parent != null)
            {
                ShowLine.HitParnet = ShowLine.ObjInHandforRay.transform.parent.gameObject;
                ShowLine.ChildIndex = ShowLine.UseObj.transform.GetSiblingIndex();
            }
            ShowLine.UsedByRay = true;
        }

        // Pressing on empty space gives the previous object the same CheckChild call, with mode 1,
        // that it gets below when another object is picked.
        if (ShowLine.UseObj == null)
        {
            if (!ShowLine.IsVRUI && ShowLine.lastUseObj != null && Lab3D.mouseState == MouseState.MouseDown)
            {
                ShowLine.CheckChild(ShowLine.lastUseObj, 1);
            }
            return;
        }

        Lab3D.lastSelectedGmeObjName = ShowLine.UseObj.transform.root.name;
        if ((bool)ShowLine.lastUseObj)
        {
            ShowLine.CheckChild(ShowLine.lastUseObj, 1);
        }
        // "Light" objects get CheckChild with mode 2 on their root; "Special" objects move onto
        // the "VR_UI" layer.
        if (ShowLine.UseObj.tag == "Light")
        {
            ShowLine.CheckChild(ShowLine.UseObj.transform.root.gameObject, 2);
        }
        else if (ShowLine.UseObj.tag == "Special")
        {
            ShowLine.UseObj.layer = LayerMask.NameToLayer("VR_UI");
        }

        // Offset from the object's pivot to the grab point, which MoveGameObjectByVROperator
        // subtracts so the object does not jump. A hit at (1,2,0) on an object at (0.5,2,0) gives
        // (0.5,0,0); a later hit at (2,2,0) places the object at (1.5,2,0).
        if (ShowLine.UsedByRay)
        {
            ShowLine.relativeVector3 = this.hit.point - ShowLine.UseObj.transform.position;
        }
        else if (ShowLine.UsedByTrigger)
        {
            ShowLine.relativeVector3 = ShowLine.VRcontroller_pos - ShowLine.UseObj.transform.position;
        }

        hitCodeObject = Lab3D.FindLabObjectByGameObject(ShowLine.UseObj);
        if (hitCodeObject != null)
        {
            foreach (Lab3D.LinkedTo to in hitCodeObject.linkedTos)
            {
                if (to.linkType == "PointA")
                {
                    isHasTCBoxA = true;
                    break;
                }
            }
        }
        // Kept for MoveGameObjectByVROperator, which moves the control plane here.
        ShowLine.RayCastPoint = this.hit.point;
        Lab3D.FindLabObjectByName(ShowLine.UseObj.name);
    }

    /// <summary>
    /// Casts the pointer ray, updates the shot and selectable objects and ends the pointer line.
    /// For 0.2 s after ShowLine.fTimeTriggleExit is set, and only when it is non-zero, the pointer
    /// is hidden and nothing is cast.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void RayCastObj()
    {
        // Tint reflects the previous frame's result, since the fields are cleared and refilled
        // below.
        if (ShowLine.ObjInHandforRay != null || ShowLine.ShotObj != null)
        {
            handMater.color = colorStay;
        }
        else
        {
            handMater.color = colorExit;
        }

        if (Time.time - ShowLine.fTimeTriggleExit < 0.2f && ShowLine.fTimeTriggleExit != 0)
        {
            _stylusLine.SetPosition(1, ShowLine.RayOrigin.transform.position);
            return;
        }
        if (ShowLine.TriggerByVR == 0)
        {
            ShowLine.ShotObj = null;
        }
        ShowLine.ObjInHandforRay = null;
        // TriggerByVR value 2 lasts only while the trigger is held.
        if (!ShowLine.isTriggerPressed && ShowLine.TriggerByVR == 2)
        {
            ShowLine.TriggerByVR = 0;
        }

        Ray ray = new Ray(ShowLine.RayOrigin.transform.position, ShowLine.VRcontroller_dir);
        LayerMask layermask, layerIndex, layerControlCtr, layerVRUI, layerUI, Layer;
        layermask = 1 << LayerMask.NameToLayer("Controller");
        layerIndex = 1 << LayerMask.NameToLayer("TCControlley");
        layerControlCtr = 1 << LayerMask.NameToLayer("Interactable");
        layerVRUI = 1 << LayerMask.NameToLayer("VR_UI");
        layerUI = 1 << LayerMask.NameToLayer("UI");

        // The first two casts only choose the mask: "VR_UI" wins, then "UI", otherwise every layer
        // except "Controller", "TCControlley" and "Interactable". The cast below repeats with the
        // chosen mask and fills hit.
        if (Physics.Raycast(ray, out this.hit, 100f, layerVRUI))
        {
            Layer = layerVRUI;
        }
        else if (Physics.Raycast(ray, out this.hit, 100f, layerUI))
        {
            Layer = layerUI;
        }
        else
        {
            Layer = ~(layermask | layerIndex | layerControlCtr);
        }
        ShowLine.NormalTr = null;

        // A 100-unit cast; objects tagged "NotThisControl" go to NormalTr and cannot be picked,
        // other colliders go through CheckParent.
        if (Physics.Raycast(ray, out this.hit, 100f, Layer))
        {
            if (ShowLine.TriggerByVR != 2)
            {
                ShowLine.ShotObj = this.hit.collider.gameObject;
            }
            ShowLine.HitPos.transform.position = this.hit.point;
            if (this.hit.collider.transform.tag == "NotThisControl")
            {
                ShowLine.NormalTr = this.hit.collider.gameObject;
            }
            else
            {
                ShowLine.ObjInHandforRay = ShowLine.CheckParent(this.hit.collider.transform);
            }

            _stylusLine.SetPosition(1, this.hit.point);
            return;
        }

        if (ShowLine.ObjInHandforRay != null && ShowLine.ObjInHandforTrigger == null)
        {
            HandVibrate(1000, colorExit);
        }
        ShowLine.ObjInHandforRay = null;
        ShowLine.ShotObj = null;
        // On a miss the pointer is drawn 6 units along the controller direction.
        _stylusLine.SetPosition(1, ShowLine.VRcontroller_dir * 6 + ShowLine.RayOrigin.transform.position);
    }

    /// <summary>
    /// Sets the shared pointer and arc tint to co.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void HandVibrate(ushort i, Color co)
    {

        handMater.color = co;
    }

    /// <summary>
    /// Moves a held object from controller motion. A tranCtrls entry for the object takes
    /// precedence; otherwise a "PointA" link moves it across the control plane and locks its z to
    /// the linked object; otherwise it is moved by the controller's world delta. Afterwards
    /// Lab3D.FixPosition runs, the position is stored, and buttons with known names message their
    /// parent.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void MoveGameObjectByVROperator(GameObject tmpGmeObj, Vector3 oldPosition, Vector3 newPosotion)
    {
        bool isMoved = false;
        LabObject tmplabObject = Lab3D.FindLabObjectByName(tmpGmeObj.name);

        //坐标限制判断区域
        foreach (var coordinateLimit in Lab3D.tranCtrls)
        {
            if (coordinateLimit.gameObject != tmpGmeObj)
            {
                continue;
            }

            // Type 0 is free movement by the controller delta since last frame.
            if (coordinateLimit.type == 0)
            {
                tmpGmeObj.transform.Translate(newPosotion - oldPosition, Space.World);
                print(newPosotion + "hit failed" + oldPosition);
            }
            else
            {
                // Other types put the control plane in the object's parent space at the entry's
                // position and rotation, so the plane is expressed in the same local axes that the
                // limits below use.
                TCControlPlane.transform.SetParent(tmpGmeObj.transform.parent);
                TCControlPlane.transform.localRotation = Quaternion.identity;
                TCControlPlane.transform.localPosition = coordinateLimit.position;
                TCControlPlane.transform.Rotate(coordinateLimit.rotate);

                if (ShowLine.UsedByRay)
                {
                    TCControlPlane.transform.position = ShowLine.RayCastPoint;
                    RaycastHit controllerHit;
                    // The object goes where the controller ray meets the "Controller" layer, minus
                    // the grab offset.
                    if (Physics.Raycast(new Ray(ShowLine.RayOrigin.transform.position, ShowLine.VRcontroller_dir), out controllerHit, 100f, 1 << LayerMask.NameToLayer("Controller")))
                    {
                        tmpGmeObj.transform.position = controllerHit.point - ShowLine.relativeVector3;
                    }
                }
                else if (ShowLine.UsedByTrigger)
                {
                    // A touch drag projects the controller onto the plane, whose normal is its
                    // local up, then subtracts the grab offset.
                    Vector3 footOfPlane = Math3D.GetFootOfPlane3D(ShowLine.VRcontroller_pos, TCControlPlane.transform.TransformDirection(0f, 1f, 0f), TCControlPlane.transform.position);
                    tmpGmeObj.transform.position = footOfPlane - ShowLine.relativeVector3;
                }

                // Type 1 with isCheckMinMax clamps the local position into the min/max box; with
                // min (0,0,0) and max (1,1,1), (1.4,-0.2,0.5) becomes (1,0,0.5).
                if (coordinateLimit.type == 1 && coordinateLimit.isCheckMinMax)
                {
                    float x = tmpGmeObj.transform.localPosition.x;
                    float y = tmpGmeObj.transform.localPosition.y;
                    float z = tmpGmeObj.transform.localPosition.z;

                    if (x < coordinateLimit.min.x)
                        x = coordinateLimit.min.x;
                    if (x > coordinateLimit.max.x)
                        x = coordinateLimit.max.x;

                    if (y < coordinateLimit.min.y)
                        y = coordinateLimit.min.y;
                    if (y > coordinateLimit.max.y)
                        y = coordinateLimit.max.y;

                    if (z < coordinateLimit.min.z)
                        z = coordinateLimit.min.z;
                    if (z > coordinateLimit.max.z)
                        z = coordinateLimit.max.z;

                    tmpGmeObj.transform.localPosition = new Vector3(x, y, z);
                }
                else if (coordinateLimit.type == 2 || coordinateLimit.type == 3)
                {
                    // Types 2 and 3 project the local position onto the line from lineBegin to
                    // lineEnd, with the last argument true only for type 3.
                    tmpGmeObj.transform.localPosition = Math3D.GetFootOfLine3D(tmpGmeObj.transform.localPosition, coordinateLimit.lineBegin, coordinateLimit.lineEnd, coordinateLimit.type != 2);
                }
            }
            isMoved = true;
            break;
        }

        if (tmplabObject != null && !isMoved)
        {
            foreach (Lab3D.LinkedTo to in tmplabObject.linkedTos)
            {
                if (to.linkType == "PointA")
                {
                    LabObject linkedObject = Lab3D.FindLabObjectByGuid(to.guid);
                    TCControlPlane.transform.position = linkedObject.gmeObj.transform.position;
                    TCControlPlane.transform.rotation = Quaternion.identity;
                    TCControlPlane.transform.Rotate(90, 0, 0);
                    TCControlPlane.transform.position = ShowLine.RayCastPoint;

                    RaycastHit pointHit;
                    if (Physics.Raycast(new Ray(ShowLine.RayOrigin.transform.position, ShowLine.VRcontroller_dir), out pointHit, 100f, 1 << LayerMask.NameToLayer("Controller")))
                    {
                        if (ShowLine.UsedByRay)
                        {
                            tmpGmeObj.transform.position = pointHit.point - ShowLine.relativeVector3;
                        }
                        else if (ShowLine.UsedByTrigger)
                        {
                            tmpGmeObj.transform.position = ShowLine.VRcontroller_pos - ShowLine.relativeVector3;
                        }
                    }
                    isMoved = true;
                    // Whatever path ran above, z is then set to the linked object's z.
                    tmpGmeObj.transform.position = new Vector3(tmpGmeObj.transform.position.x, tmpGmeObj.transform.position.y, Lab3D.FindLabObjectByGuid(to.guid).gmeObj.transform.position.z);
                    break;
                }
            }
        }

        if (!isMoved)
        {
            tmpGmeObj.transform.Translate(newPosotion - oldPosition, Space.World);
        }
        Lab3D.FixPosition(tmplabObject);
        ShowLine.oldPositionUsedByMove = tmpGmeObj.transform.position;
        ShowLine.isFirstMove = false;

        // Each known button name sends its own message name to the button's parent.
        if (tmpGmeObj.name == "btnPointDown")
        {
            tmpGmeObj.transform.parent.gameObject.SendMessage("turnPointDownXYZ");
        }
        else if (tmpGmeObj.name == "btnPointUp")
        {
            tmpGmeObj.transform.parent.gameObject.SendMessage("turnPointUpXYZ");
        }
        else if (tmpGmeObj.name == "btnPointZDown")
        {
            tmpGmeObj.transform.parent.gameObject.SendMessage("turnPointZDownXYZ");
        }
        else if (tmpGmeObj.name == "btnPointZUp")
        {
            tmpGmeObj.transform.parent.gameObject.SendMessage("turnPointZUpXYZ");
        }
        else if (tmpGmeObj.name == "btnPointXDown")
        {
            tmpGmeObj.transform.parent.gameObject.SendMessage("XDown");
        }
        else if (tmpGmeObj.name == "btnPointXUp")
        {
            tmpGmeObj.transform.parent.gameObject.SendMessage("XUp");
        }
        else if (tmpGmeObj.name == "btnPointYDown")
        {
            tmpGmeObj.transform.parent.gameObject.SendMessage("turnPointYDownXYZ");
        }
        else if (tmpGmeObj.name == "btnPointYUp")
        {
            tmpGmeObj.transform.parent.gameObject.SendMessage("turnPointYUpXYZ");
        }
        else if (tmpGmeObj.name == "btnExtra1")
        {
            tmpGmeObj.transform.parent.gameObject.SendMessage("Extra1XYZ");
        }
        else if (tmpGmeObj.name == "btnExtra2")
        {
            tmpGmeObj.transform.parent.gameObject.SendMessage("Extra2XYZ");
        }
        else if (tmpGmeObj.name == "btnExtra3")
        {
            tmpGmeObj.transform.parent.gameObject.SendMessage("Extra3XYZ");
        }
        else if (tmpGmeObj.name == "btnExtra4")
        {
            tmpGmeObj.transform.parent.gameObject.SendMessage("Extra4XYZ");
        }
    }


    /// <summary>
    /// Builds the pool of arc segments under Line_Parent, one LineRenderer per step, disabled, with
    /// shadows and probes off and width 0.01, all sharing handMater.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void CreateArc()
    {
        if (!Line_Parent)
        {


            return;
        }

        LineRendererList = new List<LineRenderer>(segmentCount);
        for (int i = 0; i < segmentCount; i++)
        {
            GameObject LinerOnbj = new GameObject("line_" + i);

            LinerOnbj.transform.SetParent(Line_Parent.transform);
            LineRendererList.Add(LinerOnbj.AddComponent<LineRenderer>());
            LineRendererList[i].enabled = false;
            LineRendererList[i].receiveShadows = false;
            LineRendererList[i].lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
            LineRendererList[i].reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
            LineRendererList[i].shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            LineRendererList[i].endWidth = 0.01f;
            LineRendererList[i].startWidth = 0.01f;
            LineRendererList[i].material = handMater;


        }


    }
    /// <summary>
    /// Draws the dashed teleport arc. Each dash covers one step of flight time and is followed by
    /// segmentBreak of gap. The start time scrolls at 0.2 times real time and wraps once it exceeds
    /// one dash plus gap, so the dashes crawl outward. Drawing stops once time passes the hit time,
    /// and HideLine disables the pool entries from there on.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void DrawArc()
    {
        if (!Line_Parent.activeSelf)
        {
            Line_Parent.SetActive(true);
        }
        float segmentTime = arcDuration / segmentCount;
        arcSpeed = HandModel.transform.forward * startVelocity;
        currentTimeOffset = (Time.time - arcTimeOffset) * 0.2f;
        if (currentTimeOffset > segmentTime + segmentBreak)
        {
            currentTimeOffset = 0;
            arcTimeOffset = Time.time;
        }
        float time = currentTimeOffset;
        // Also sets the drop point, the marker, _canMove and the tint.
        hitTime = GetHitTime(out hitInfo);
        int i = 0;
        for (; i < segmentCount; i++)
        {
            float finalTime = time + segmentTime;
            Vector3 startPostion = GetTimePosition(time);
            Vector3 endPostion = GetTimePosition(finalTime);
            SetPostion(i, startPostion, endPostion);

            time += segmentTime + segmentBreak;
            if (time > hitTime)
            {
                break;
            }
        }
        HideLine(i);
    }
    /// <summary>
    /// 设置位子
    /// </summary>
    /// <param name="index">第几个</param>
    /// <param name="StartPostion">起点</param>
    /// <param name="endPostion">终点</param>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void SetPostion(int index, Vector3 StartPostion, Vector3 endPostion)
    {
        // Enables a pooled segment and sets both of its ends.
        LineRendererList[index].enabled = true;
        LineRendererList[index].SetPosition(0, StartPostion);
        LineRendererList[index].SetPosition(1, endPostion);

    }
    /// <summary>
    /// 获取时间是位置
    /// </summary>
    /// <param name="time">时间</param>
    /// <returns>位置</returns>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public Vector3 GetTimePosition(float time)
    {
        // Projectile position p0 + v·t + ½·g·t². With v = 5 forward, g = (0,-9.81,0) and t = 0.5
        // the point is 2.5 forward and about 1.23 below the hand.
        Vector3 gravity = IsUseGravity ? Physics.gravity : Vector3.zero;
        return HandModel.transform.position + (time * arcSpeed) + (0.5f * time * time * gravity);

    }
    /// <summary>
    ///计算射线碰撞点
    /// </summary>
    /// <param name="hitInfo"></param>
    /// <returns></returns>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public float GetHitTime(out RaycastHit hitInfo)
    {


        // Walks the arc one step at a time and linecasts each step against HitLayer. On the first
        // hit the drop point is set 0.1 above it, the marker shown, the tint turned green, and the
        // time interpolated inside the step. A step from t = 0.40 to 0.42 that is 0.1 long with a
        // hit 0.05 in returns 0.41. With no hit the tint is red and float.MaxValue is returned, so
        // DrawArc draws every segment.
        float segmentTime = arcDuration / segmentCount;
        float time = 0;
        Vector3 lastPos = GetTimePosition(time);
        hitInfo = default(RaycastHit);
        for (int i = 0; i < segmentCount; i++)
        {
            float finalTime = time + segmentTime;

            Vector3 thisPos = GetTimePosition(finalTime);
            if (Physics.Linecast(lastPos, thisPos, out hitInfo, HitLayer))
            {
                _canMove = true;
                BiaoDian.transform.position = ShowLine.Drop_point = hitInfo.point + Vector3.up * 0.1f;
                BiaoDian.SetActive(true);
                float finalDis = Vector3.Distance(lastPos, thisPos);
                float distance = hitInfo.distance;
                handMater.color = Color.green;
                return time + distance / finalDis * segmentTime;
            }
            else
            {
                _canMove = false;
                handMater.color = Color.red;
                BiaoDian.SetActive(false);
            }
            lastPos = thisPos;
            time = finalTime;
        }
        return float.MaxValue;
    }


    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void HideLine(int Num)
    {
        // Disables pool entries from Num to the end.
        for (int i = Num; i < segmentCount; i++)
        {
            LineRendererList[i].enabled = false;

        }
    }

    /// <summary>
    /// Tracking system name of the headset, read through GetStringProperty; needs hmd from VRStart.
    /// </summary>
    public string hmd_TrackingSystemName
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get { return GetStringProperty(ETrackedDeviceProperty.Prop_TrackingSystemName_String); }
    }

    /// <summary>
    /// Sets teleport as the default move mode and remembers the start position. For any tracking
    /// system other than "lighthouse" the rig is moved 0.5 back on z, and for "oculus" IsRocker is
    /// set so locomotion starts on pad direction alone. Tips must have two children.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void VRStart()
    {
        ShowLine.MoveState = 0;
        pos0 = base.transform.root.position;

        if (HeadCamer != null)
        {
            ShowLine.VR_Head = HeadCamer;
        }
        _decisionInDebugTime = Time.realtimeSinceStartup;
        hmd = OpenVR.System;
        if (hmd_TrackingSystemName != "lighthouse")
        {
            base.transform.root.position += new Vector3(0, 0, -0.5f);
        }
        if (hmd_TrackingSystemName == "oculus")
        {
            ShowLine.IsRocker = true;
        }

        _tip_view = Tips.transform.GetChild(0);
        _tip_text = Tips.transform.GetChild(1).GetComponent<TextMesh>();

        ShowLine.VRcontroller_obj = this.HandModel;
        ShowLine.VRcontroller_Lastpos = this.HandModel.transform.position;
        if (VRCanvas != null)
        {
            if (VRCanvasPos != null)
            {
                // Lerp with t = 1 returns the target, so the canvas is placed exactly on the
                // anchor.
                VRCanvas.transform.position = Vector3.Lerp(VRCanvas.transform.position, VRCanvasPos.transform.position, 1f);
            }
        }
    }

    /// <summary>
    /// Looks up the objects named "trigger" and "trackpad" each frame until found and gives each a
    /// VR_Hight once, with StateObj 2 and 3.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void AddHighLight()
    {
        if (!ShowLine.Obj_trigger)
        {
            ShowLine.Obj_trigger = GameObject.Find("trigger");
            if (ShowLine.Obj_trigger && ShowLine.Obj_trigger.GetComponent<VR_Hight>() == null)
            {
                ShowLine.Obj_trigger.AddComponent<VR_Hight>();
                ShowLine.Obj_trigger.GetComponent<VR_Hight>().StateObj = 2;
            }
        }
        if (!ShowLine.Obj_trackpad)
        {
            ShowLine.Obj_trackpad = GameObject.Find("trackpad");
            if (ShowLine.Obj_trackpad && ShowLine.Obj_trackpad.GetComponent<VR_Hight>() == null)
            {
                ShowLine.Obj_trackpad.AddComponent<VR_Hight>();
                ShowLine.Obj_trackpad.GetComponent<VR_Hight>().StateObj = 3;
            }
        }
    }

    /// <summary>
    /// Refreshes the controller pose and button state, then derives the pad sector, sliding
    /// direction, drag direction and debug height.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void PlayerInputTest()
    {
        if (Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt))
        {
            if (Input.GetKeyDown(KeyCode.L))
            {
                // Alt+L returns the rig to its start position.
                base.transform.root.position = pos0;
            }
        }
        AddHighLight();
        ShowLine.VRcontroller_pos = HandModel.transform.position;
        ShowLine.VRcontroller_rot = HandModel.transform.rotation;
        ShowLine.VRcontroller_dir = HandModel.transform.forward;
        // One-frame flags are cleared before the actions are read, so each is true for exactly one
        // frame.
        ShowLine.TriggerPressedThisFrame = false;
        ShowLine.TriggerReleasedThisFrame = false;
        ShowLine.AxisPressedThisFrame = false;
        ShowLine.AxisReleasedThisFrame = false;

        if (uiInteractAction.GetStateDown(handType))
        {
            if (!ShowLine.isTriggerPressed)
            {
                ShowLine.TriggerPressedThisFrame = true;
            }
            ShowLine.isTriggerPressed = true;
            Lab3D.mouseState = MouseState.MouseDown;
            // The first trigger press switches the main camera to UI control once, guarded by
            // CameraMain_S.IsChange.
            if (CameraMain_S.IsChange == false)
            {
                CameraMain_S.IsChange = true;
                GameObject.Find("CameraMain").GetComponent<CameraMain_S>().ChangeUiControl();
            }
        }
        else if (uiInteractAction.GetStateUp(handType))
        {
            if (ShowLine.isTriggerPressed)
            {
                ShowLine.TriggerReleasedThisFrame = true;
            }
            ShowLine.isTriggerPressed = false;
            Lab3D.mouseState = MouseState.None;
        }

        if (touch.GetStateDown(handType))
        {
            ShowLine.isAxisTouch = true;
        }
        else if (touch.GetStateUp(handType))
        {
            ShowLine.isAxisTouch = false;
            LastFrameAngle = 0;
            ShowLine.Touch_angel = 0;
        }

        if (hapticAction.GetStateDown(handType))
        {
            if (!ShowLine.isAxisPressed)
            {
                ShowLine.AxisPressedThisFrame = true;
            }
            ShowLine.isAxisPressed = true;
        }
        else if (hapticAction.GetStateUp(handType))
        {
            if (ShowLine.isAxisPressed)
            {
                ShowLine.AxisReleasedThisFrame = true;
            }
            ShowLine.isAxisPressed = false;
            // Releasing the pad also clears the sector, which ends teleport aiming in PlayerMove.
            ShowLine.TouchInt = 0;
        }

        if (menu.GetStateDown(handType))
        {
            if (VRCanvas != null && VRCanvasPos != null)
            {
                for (int i = 0; i < VRCanvas.transform.childCount; i++)
                {
                    VRCanvas.transform.GetChild(i).position = VRCanvasPos.transform.position;
                }
            }
            // Presses at 10.0 s and 10.3 s toggle debugging; presses at 10.0 s and 10.5 s do not.
            if (Time.realtimeSinceStartup - _decisionInDebugTime < 0.4f)
            {
                ShowLine.DeBugging = !ShowLine.DeBugging;

                if (ShowLine.DeBugging)
                {
                    Tips.SetActive(true);
                }
                else
                {
                    Tips.SetActive(false);
                }
            }
            _decisionInDebugTime = Time.realtimeSinceStartup;
        }

        // The P key toggles debugging mode too.
        if (Input.GetKeyDown(KeyCode.P))
        {
            ShowLine.DeBugging = !ShowLine.DeBugging;

            if (ShowLine.DeBugging)
            {
                Tips.SetActive(true);
            }
            else
            {
                Tips.SetActive(false);
            }
        }

        if (ShowLine.isAxisTouch)
        {
            ShowLine.TouchPos = touchPos.GetAxis(handType);
            ShowLine.Touch_angel = ShowLine.Angle(new Vector2(1, 0), ShowLine.TouchPos);
            ShowLine.Touch_dif_angel = LastFrameAngle - ShowLine.Touch_angel;
            // A change of 1 to 20 degrees sets direction 0 and -20 to -1 sets 1; smaller or larger
            // jumps, such as 359 to 1, leave it unchanged.
            if (ShowLine.Touch_dif_angel > 1 && ShowLine.Touch_dif_angel < 20)
            {
                ShowLine.Sliding_Dir = 0;
            }
            else if (ShowLine.Touch_dif_angel < -1 && ShowLine.Touch_dif_angel > -20)
            {
                ShowLine.Sliding_Dir = 1;
            }

            // Four sectors from the pad angle: 45–135 gives 1, 225–315 gives 2, 135–225 gives 3
            // and 0–45 or 315–360 gives 4. Exact borders such as 45 or 180 give 0, so for example
            // 90 gives 1, 200 gives 3 and 45 gives 0.
            if (ShowLine.Touch_angel > 45 && ShowLine.Touch_angel < 135)
            {
                ShowLine.TouchInt = 1;
            }
            else if ((ShowLine.Touch_angel > 0 && ShowLine.Touch_angel < 45) || (ShowLine.Touch_angel > 315 && ShowLine.Touch_angel < 360))
            {
                ShowLine.TouchInt = 4;
            }
            else if (ShowLine.Touch_angel > 225 && ShowLine.Touch_angel < 315)
            {
                ShowLine.TouchInt = 2;
            }
            else if ((ShowLine.Touch_angel > 135 && ShowLine.Touch_angel < 180) || (ShowLine.Touch_angel > 180 && ShowLine.Touch_angel < 225))
            {
                ShowLine.TouchInt = 3;
            }
            else
            {
                ShowLine.TouchInt = 0;
            }
            LastFrameAngle = ShowLine.Touch_angel;
        }
        else
        {
            ShowLine.TouchInt = 0;
        }

        // During a ray drag, a move of more than 5 mm since last frame within 45° of the pointing
        // direction sets state 2, and within 45° of the opposite direction sets 1; sideways motion
        // leaves it unchanged.
        if (ShowLine.UsedByRay && ShowLine.UseObj != null)
        {
            if (Vector3.Distance(ShowLine.VRcontroller_Lastpos, ShowLine.VRcontroller_pos) > 0.005f)
            {
                ShowLine.Move_Dir = ShowLine.VRcontroller_pos - ShowLine.VRcontroller_Lastpos;
                ShowLine.Move_Angle = Vector3.Angle(ShowLine.Move_Dir, ShowLine.VRcontroller_dir);
                if (ShowLine.Move_Angle >= 0 && ShowLine.Move_Angle <= 45)
                {
                    ShowLine.Move_State = 2;
                }
                else if (ShowLine.Move_Angle <= 180 && ShowLine.Move_Angle >= 135)
                {
                    ShowLine.Move_State = 1;
                }
            }
        }

        // The root height is set so the eye sits at Ground_Height plus the bar height that
        // ChangeViewH just set.
        if (ShowLine.DeBugging)
        {
            ChangeViewH();
            base.transform.root.position = new Vector3(base.transform.root.position.x, _tip_view.transform.localScale.y + Ground_Height - HeadCamer.transform.localPosition.y, base.transform.root.position.z);
        }
    }

    /// <summary>
    /// Hand trigger events reach ShowLine only while nothing is held, so touching other objects
    /// during a grab does not change the selection.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void OnTriggerEnter(Collider other)
    {
        if (ShowLine.UseObj == null)
            ShowLine.HandEnterObj(other);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void OnTriggerStay(Collider other)
    {
        if (ShowLine.UseObj == null)
            ShowLine.HandStayObj(other);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void OnTriggerExit(Collider other)
    {
        if (ShowLine.UseObj == null)
            ShowLine.HandExitObj(other);
    }

    /// <summary>
    /// Two-call OpenVR string query: the first call with no buffer returns the needed capacity
    /// including the terminator, the second fills a buffer of that size. A capacity of 1 or less
    /// returns the error name, or a fixed message when there was no error.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private string GetStringProperty(ETrackedDeviceProperty prop, uint deviceId = OpenVR.k_unTrackedDeviceIndex_Hmd)
    {
        ETrackedPropertyError error = ETrackedPropertyError.TrackedProp_Success;
        uint capacity = hmd.GetStringTrackedDeviceProperty(deviceId, prop, null, 0, ref error);
        if (capacity <= 1)
        {
            if (error != ETrackedPropertyError.TrackedProp_Success)
                return error.ToString();
            return "Empty string or error returned";
        }

        StringBuilder result = new StringBuilder((int)capacity);
        hmd.GetStringTrackedDeviceProperty(deviceId, prop, result, capacity, ref error);

        return result.ToString();
    }

    /// <summary>
    /// Eye height is the head's local y plus the root y above the floor; pad sector 1 or Up arrow
    /// raises it and sector 2 or Down arrow lowers it by 0.5 m per second. The gauge stands on the
    /// floor 0.2 along z from the rig, and the label uses format ".0", so 1.72 shows as "1.7".
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void ChangeViewH()
    {
        view_h = HeadCamer.transform.localPosition.y + base.transform.root.position.y - Ground_Height;
        if (ShowLine.TouchInt == 1 || Input.GetKey(KeyCode.UpArrow))
        {
            view_h += Time.deltaTime * 0.5f;
        }
        else if (ShowLine.TouchInt == 2 || Input.GetKey(KeyCode.DownArrow))
        {
            view_h -= Time.deltaTime * 0.5f;
        }
        Tips.transform.position = new Vector3(base.transform.root.position.x, Ground_Height, base.transform.root.position.z + 0.2f);
        _tip_view.transform.localScale = new Vector3(1, view_h, 1);
        _tip_text.text = "角色视高:" + view_h.ToString(".0") + "m";
        _tip_text.transform.localPosition = new Vector3(0, view_h + 0.06f, 0);
    }
}
