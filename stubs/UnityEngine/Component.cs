// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (Unity engine): the link to the
// GameObject, enabled state with OnEnable/OnDisable, coroutines and Invoke/InvokeRepeating.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        GameObject owner;
        internal void Attach(GameObject go) { owner = go; }

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner?.transform; } }
        public override string name { get { return owner != null ? owner.name : base.name; } set { if (owner != null) owner.name = value; else base.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        /// <summary>
        /// Any string is simply compared here, whereas Unity reports a tag that is not defined as
        /// an error.
        /// </summary>
        public bool CompareTag(string t) { return owner.tag == t; }

        internal virtual void DestroyComponent(bool wasActive) { destroyed = true; }
        internal override void DestroyNow()
        {
            if (destroyed) return;
            DestroyComponent(owner != null && owner.activeInHierarchy);
            owner?.RemoveComponent(this);
        }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public Component GetComponent(string type) { return owner.GetComponent(type); }
        public bool TryGetComponent<T>(out T component) { return owner.TryGetComponent(out component); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return owner.GetComponents(type); }
        public void GetComponents<T>(List<T> results) { owner.GetComponents(results); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return owner.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type) { return owner.GetComponentInChildren(type); }
        public Component GetComponentInChildren(Type type, bool includeInactive) { return owner.GetComponentInChildren(type, includeInactive); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { owner.GetComponentsInChildren(includeInactive, results); }
        public Component[] GetComponentsInChildren(Type type) { return owner.GetComponentsInChildren(type); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return owner.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
        public Component GetComponentInParent(Type type) { return owner.GetComponentInParent(type); }
        public T[] GetComponentsInParent<T>() { return owner.GetComponentsInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive) { return owner.GetComponentsInParent<T>(includeInactive); }

        public void SendMessage(string methodName) { owner.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { owner.SendMessageUpwards(methodName, value, options); }
        public void BroadcastMessage(string methodName) { owner.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object parameter) { owner.BroadcastMessage(methodName, parameter); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { owner.BroadcastMessage(methodName, parameter, options); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { owner.BroadcastMessage(methodName, options); }
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;
        internal bool awoken, started, onEnabled;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (gameObject == null || !gameObject.activeInHierarchy) return;
                if (value) ActivateByHierarchy(); else SetDisabled();
            }
        }
        public bool isActiveAndEnabled { get { return enabledValue && gameObject != null && gameObject.activeInHierarchy; } }

        internal void ActivateByHierarchy()
        {
            if (destroyed) return;
            if (!awoken) { awoken = true; FrameLoop.Call(this, "Awake", null, false); }
            if (destroyed || !enabledValue || onEnabled || !gameObject.activeInHierarchy) return;
            onEnabled = true;
            FrameLoop.Call(this, "OnEnable", null, false);
            FrameLoop.Track(this);
        }
        void SetDisabled()
        {
            if (!onEnabled) return;
            onEnabled = false;
            FrameLoop.Call(this, "OnDisable", null, false);
        }
        internal void DeactivateByHierarchy()
        {
            SetDisabled();
            if (this is MonoBehaviour mb) mb.StopAllCoroutines();
        }
        internal override void DestroyComponent(bool wasActive)
        {
            if (destroyed) return;
            if (wasActive) DeactivateByHierarchy();
            if (this is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.CancelInvoke(); }
            destroyed = true;
            if (awoken) FrameLoop.Call(this, "OnDestroy", null, false);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return FrameLoop.StartCoroutine(this, routine);
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            object result = FrameLoop.Invoke(this, methodName, value);
            return result is IEnumerator e ? StartCoroutine(e) : null;
        }
        public void StopCoroutine(IEnumerator routine) { FrameLoop.StopCoroutines(this, c => c.Routine == routine); }
        public void StopCoroutine(Coroutine routine) { FrameLoop.StopCoroutines(this, c => c == routine); }
        /// <summary>
        /// Matches on the method name taken from the routine's type name, so it also stops
        /// coroutines started with an IEnumerator, whereas Unity's string overload stops only those
        /// started by name.
        /// </summary>
        public void StopCoroutine(string methodName) { FrameLoop.StopCoroutines(this, c => c.MethodName == methodName); }
        public void StopAllCoroutines() { FrameLoop.StopCoroutines(this, c => true); }

        public void Invoke(string methodName, float time) { FrameLoop.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { FrameLoop.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { FrameLoop.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { FrameLoop.CancelInvoke(this, methodName); }
        public bool IsInvoking() { return FrameLoop.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return FrameLoop.IsInvoking(this, methodName); }
    }
}
