// Stand-in for UnityEngine.GameObject (Unity engine): name, tag, layer, active state, components
// (AddComponent, GetComponent(s), ...InChildren, ...InParent), Find, FindWithTag, SendMessage,
// BroadcastMessage. Objects built by Resources (prefabs) are assets: they are not in the scene.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public sealed class GameObject : Object
    {
        static readonly List<GameObject> live = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool registered;
        internal bool dontDestroy;
        internal bool isAsset;
        Transform transformValue;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components)
                if (typeof(Transform).IsAssignableFrom(t)) ReplaceTransform(t);
            Register();
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }
        internal GameObject(string name, bool register)
        {
            this.name = name;
            transformValue = new Transform();
            transformValue.Attach(this);
            components.Add(transformValue);
            if (register) Register();
        }

        internal static IEnumerable<GameObject> AllLive() { return live.ToArray(); }
        internal void Register()
        {
            if (registered || isAsset) return;
            registered = true; live.Add(this);
            sceneName = SceneManager.GetActiveScene().name;
            foreach (Transform c in transformValue.children) c.gameObject.Register();
        }
        internal string sceneName;
        public Scene scene { get { return SceneManager.GetSceneByName(sceneName ?? ""); } }
        internal void MarkAsset()
        {
            isAsset = true;
            foreach (Transform c in transformValue.children) c.gameObject.MarkAsset();
        }

        internal Transform ReplaceTransform(Type type)
        {
            if (type == transformValue.GetType()) return transformValue;
            var t = (Transform)Activator.CreateInstance(type, true);
            t.CopyFrom(transformValue);
            t.Attach(this);
            components[components.IndexOf(transformValue)] = t;
            transformValue = t;
            return t;
        }

        public Transform transform { get { return transformValue; } }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is accepted here, whereas Unity rejects a layer outside 0 to 31 with an error.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || isAsset || !activeSelfValue) return false;
                Transform p = transformValue.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }
        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            bool now = activeInHierarchy;
            if (!was && now) Activate();
            else if (was && !now) Deactivate();
        }

        internal void Activate()
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray()) if (c is Behaviour b) b.ActivateByHierarchy();
            foreach (Transform child in transformValue.children.ToArray())
                if (child.gameObject.activeSelfValue) child.gameObject.Activate();
        }
        internal void Deactivate()
        {
            foreach (Component c in components.ToArray()) if (c is Behaviour b) b.DeactivateByHierarchy();
            foreach (Transform child in transformValue.children.ToArray())
                if (child.gameObject.activeSelfValue) child.gameObject.Deactivate();
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            foreach (Transform child in transformValue.children.ToArray()) child.gameObject.DestroyNow();
            bool wasActive = activeInHierarchy;
            Component[] all = components.ToArray();
            foreach (Component c in all) if (c is Behaviour) c.DestroyComponent(wasActive);   // scripts' OnDestroy still finds the rest, as in Unity
            foreach (Component c in all) c.DestroyComponent(wasActive);
            destroyed = true;
            transformValue.SetParentRaw(null);
            live.Remove(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return ReplaceTransform(type);
            // Only the first type of each RequireComponent is added here; Unity also adds its
            // second and third types.
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            Component c = AttachComponent(type);
            if (activeInHierarchy && c is Behaviour b) b.ActivateByHierarchy();
            return c;
        }
        internal Component AttachComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            return c;
        }
        internal void RemoveComponent(Component c) { components.Remove(c); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in components) if (c.GetType().Name == type && !c.destroyed) return c;
            return null;
        }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null && !component.Equals(null); }
        public T[] GetComponents<T>() { return Collect<T>(false, true, false); }
        public Component[] GetComponents(Type type) { return Array.ConvertAll(Collect<Component>(false, true, false), c => c).FindAll(type); }
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { T[] all = Collect<T>(true, includeInactive, false); return all.Length > 0 ? all[0] : default(T); }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive) { Component[] all = Collect<Component>(true, includeInactive, false).FindAll(type); return all.Length > 0 ? all[0] : null; }
        public T[] GetComponentsInChildren<T>() { return Collect<T>(true, false, false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Collect<T>(true, includeInactive, false); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(Collect<T>(true, includeInactive, false)); }
        public Component[] GetComponentsInChildren(Type type) { return Collect<Component>(true, false, false).FindAll(type); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return Collect<Component>(true, includeInactive, false).FindAll(type); }
        public T GetComponentInParent<T>() { T[] all = Collect<T>(false, false, true); return all.Length > 0 ? all[0] : default(T); }
        public Component GetComponentInParent(Type type) { Component[] all = Collect<Component>(false, false, true).FindAll(type); return all.Length > 0 ? all[0] : null; }
        public T[] GetComponentsInParent<T>() { return Collect<T>(false, false, true); }
        public T[] GetComponentsInParent<T>(bool includeInactive) { return Collect<T>(false, includeInactive, true); }

        T[] Collect<T>(bool children, bool includeInactive, bool parents)
        {
            var result = new List<T>();
            var queue = new List<GameObject> { this };
            for (int i = 0; i < queue.Count; i++)
            {
                GameObject go = queue[i];
                if (children || parents ? (includeInactive || go.activeInHierarchy || (go.isAsset && go.activeSelfValue)) : true)
                    foreach (Component c in go.components) if (c is T t && !c.destroyed) result.Add(t);
                if (children) foreach (Transform ch in go.transformValue.children) queue.Add(ch.gameObject);
                if (parents && go.transformValue.parent != null) queue.Add(go.transformValue.parent.gameObject);
            }
            return result.ToArray();
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string path = name.TrimStart('/');
            bool rooted = name.StartsWith("/");
            string first = path.Split('/')[0];
            foreach (GameObject go in live)
            {
                if (!go.activeInHierarchy || go.name != first) continue;
                if (rooted && go.transformValue.parent != null) continue;
                if (path == first) return go;
                Transform t = go.transformValue.Find(path.Substring(first.Length + 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            if (path.Contains("/"))
                foreach (GameObject go in live)
                    if (go.activeInHierarchy && PathEndsWith(go.transformValue, path)) return go;
            return null;
        }
        static bool PathEndsWith(Transform t, string path)
        {
            string[] parts = path.Split('/');
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
                if (t == null || t.name != parts[i]) return false;
            return true;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        /// <summary>
        /// This stub keeps no list of defined tags, so an unknown tag just gives null, whereas
        /// Unity throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in live) if (go.activeInHierarchy && go.tag == tag) return go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return live.FindAll(go => go.activeInHierarchy && go.tag == tag).ToArray(); }

        /// <summary>
        /// Only a MeshFilter and a MeshRenderer are added, with no mesh assigned and no collider,
        /// whereas Unity's primitive gets its shape's mesh and a matching collider.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            return go;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb) received |= FrameLoop.Call(mb, methodName, value, true);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored and every object on the way up is sent
            // DontRequireReceiver, so a message nobody receives is never logged, unlike Unity
            // under RequireReceiver.
            for (Transform t = transformValue; t != null; t = t.parent) t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            // This object and every child are sent DontRequireReceiver, so the options argument
            // never leads to an error log, unlike Unity when nothing receives the message.
            SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
            foreach (Transform child in transformValue.children.ToArray())
                child.gameObject.BroadcastMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
        }
    }

    static class ComponentArrayExtensions
    {
        internal static Component[] FindAll(this Component[] all, Type type) { return Array.FindAll(all, c => type.IsInstanceOfType(c)); }
    }
}
