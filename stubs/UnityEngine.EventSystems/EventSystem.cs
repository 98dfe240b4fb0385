// Stand-in for UnityEngine.EventSystems (Unity UI): UIBehaviour, the EventSystem with selection
// and input-module ticking, event data, raycast results, raycasters and input modules. No device
// is read and no graphic is drawn, so raycasting finds nothing unless a raycaster of the project
// reports hits itself.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    [DisallowMultipleComponent]
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        GameObject selected;
        bool selecting;

        public static EventSystem current
        {
            get { return systems.Count > 0 ? systems[0] : null; }
            // Here a system not yet in the list is put first, and null is ignored; Unity moves
            // only a system it already knows to the front and logs an error for any other value,
            // null included.
            set { if (value == null) return; systems.Remove(value); systems.Insert(0, value); }
        }
        public GameObject currentSelectedGameObject { get { return selected; } }
        public BaseInputModule currentInputModule { get; private set; }

        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (selecting) { Debug.LogError("Attempting to select " + selected + " while already selecting an object."); return; }
            selecting = true;
            if (selected != this.selected)
            {
                ExecuteEvents.Execute(this.selected, pointer, ExecuteEvents.deselectHandler);
                this.selected = selected;
                ExecuteEvents.Execute(selected, pointer, ExecuteEvents.selectHandler);
            }
            selecting = false;
        }

        /// <summary>The pointer is over no UI object: nothing is drawn, so nothing is under it.</summary>
        public bool IsPointerOverGameObject() { return IsPointerOverGameObject(-1); }
        public bool IsPointerOverGameObject(int pointerId) { return false; }

        /// <summary>Asks every active raycaster, nearest hit first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (BaseRaycaster r in BaseRaycaster.all.ToArray())
                if (r && r.IsActive()) r.Raycast(eventData, raycastResults);
            // Ties on distance go to the greater depth; Unity's comparer first weighs the
            // raycasters' cameras, sort priorities, sorting layers and orders, so hits from
            // different raycasters can come out in another order there.
            raycastResults.Sort((a, b) => a.distance != b.distance ? a.distance.CompareTo(b.distance) : b.depth.CompareTo(a.depth));
        }

        protected override void OnEnable() { systems.Add(this); }
        protected override void OnDisable() { systems.Remove(this); }

        /// <summary>As Unity does each frame: the first module on this object that wants to run processes input.</summary>
        protected virtual void Update()
        {
            if (current != this) return;
            BaseInputModule chosen = null;
            foreach (BaseInputModule m in GetComponents<BaseInputModule>())
                if (m.IsActive() && m.IsModuleSupported() && m.ShouldActivateModule()) { chosen = m; break; }
            // Here a frame in which no module asks to run deactivates the current one, and a newly
            // chosen module processes at once; Unity keeps the current module when none asks
            // (falling back to any supported one), skips Process on the frame it switches, and
            // ticks every module's UpdateModule first, which this stub lacks.
            if (chosen != currentInputModule)
            {
                if (currentInputModule) currentInputModule.DeactivateModule();
                currentInputModule = chosen;
                if (chosen) chosen.ActivateModule();
            }
            if (chosen) chosen.Process();
        }
    }

    public abstract class AbstractEventData
    {
        protected bool m_Used;
        public virtual void Reset() { m_Used = false; }
        public virtual void Use() { m_Used = true; }
        public virtual bool used { get { return m_Used; } }
    }

    public class BaseEventData : AbstractEventData
    {
        readonly EventSystem m_EventSystem;
        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
        public BaseInputModule currentInputModule { get { return m_EventSystem != null ? m_EventSystem.currentInputModule : null; } }
        public GameObject selectedObject
        {
            get { return m_EventSystem != null ? m_EventSystem.currentSelectedGameObject : null; }
            set { m_EventSystem.SetSelectedGameObject(value, this); }
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public List<GameObject> hovered = new List<GameObject>();
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public bool eligibleForClick { get; set; }
        public int pointerId { get; set; } = -1;
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 scrollDelta { get; set; }
        public bool dragging { get; set; }
        public InputButton button { get; set; }
        public Camera pressEventCamera { get { return pointerPressRaycast.module != null ? pointerPressRaycast.module.eventCamera : null; } }
    }

    public struct RaycastResult
    {
        GameObject m_GameObject;
        public GameObject gameObject { get { return m_GameObject; } set { m_GameObject = value; } }
        public BaseRaycaster module;
        public float distance;
        public float index;
        public int depth;
        public int sortingLayer;
        public int sortingOrder;
        public Vector3 worldPosition;
        public Vector3 worldNormal;
        public Vector2 screenPosition;
        public void Clear() { this = default(RaycastResult); }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        internal static readonly List<BaseRaycaster> all = new List<BaseRaycaster>();
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
        public abstract Camera eventCamera { get; }
        protected override void OnEnable() { all.Add(this); }
        protected override void OnDisable() { all.Remove(this); }
    }

    [RequireComponent(typeof(EventSystem))]
    public abstract class BaseInputModule : UIBehaviour
    {
        public abstract void Process();
        protected EventSystem eventSystem { get { return GetComponent<EventSystem>(); } }
        public virtual bool IsModuleSupported() { return true; }
        public virtual bool ShouldActivateModule() { return enabled && gameObject.activeInHierarchy; }
        public virtual void ActivateModule() { }
        public virtual void DeactivateModule() { }
    }

    public abstract class PointerInputModule : BaseInputModule
    {
    }

    /// <summary>No device is connected: processing finds no pointer press, key or axis to send.</summary>
    public class StandaloneInputModule : PointerInputModule
    {
        public override void Process() { }
    }
}
