// Stand-in for UnityEngine.SceneManagement (Unity engine). Scenes are not written: loading a scene
// destroys the objects not kept by DontDestroyOnLoad, makes a scene of that name active and raises
// sceneLoaded. LoadSceneAsync completes over frames and honours allowSceneActivation (progress 0.9
// held while activation is not allowed).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal string sceneName;
        public string name { get { return sceneName; } }
        public GameObject[] GetRootGameObjects()
        {
            var roots = new List<GameObject>();
            foreach (GameObject go in GameObject.AllLive())
                if (go.transform.parent == null && go.sceneName == sceneName) roots.Add(go);
            return roots.ToArray();
        }
        public override bool Equals(object obj) { return obj is Scene s && s.sceneName == sceneName; }
        public override int GetHashCode() { return (sceneName ?? "").GetHashCode(); }
        public static bool operator ==(Scene a, Scene b) { return a.sceneName == b.sceneName; }
        public static bool operator !=(Scene a, Scene b) { return a.sceneName != b.sceneName; }
    }

    public static class SceneManager
    {
        static readonly List<string> names = new List<string> { "Boot" };
        static readonly List<string> loaded = new List<string> { "Boot" };
        static string active = "Boot";
        sealed class Pending { public string name; public LoadSceneMode mode; public AsyncOperation op; public int frames; }
        static readonly List<Pending> pending = new List<Pending>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        static Scene Make(string name)
        {
            if (!names.Contains(name)) names.Add(name);
            return new Scene { sceneName = name };
        }
        public static Scene GetActiveScene() { return Make(active); }
        public static Scene GetSceneByName(string name) { return loaded.Contains(name) ? Make(name) : default(Scene); }
        public static void MoveGameObjectToScene(GameObject go, Scene scene) { go.sceneName = scene.name; }

        /// <summary>
        /// A build index past the known scene names gives the name "Scene" plus the index here and
        /// still loads it, unlike Unity, which reports an error and loads nothing.
        /// </summary>
        static string NameOf(int index) { return index >= 0 && index < names.Count ? names[index] : "Scene" + index; }
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(NameOf(sceneBuildIndex), LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { pending.Add(new Pending { name = sceneName, mode = mode }); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadScene(NameOf(sceneBuildIndex), mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(NameOf(sceneBuildIndex), LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            var p = new Pending { name = sceneName, mode = mode, op = op };
            op.LoadStep = () => { p.frames++; op.progress = Mathf.Min(0.9f, p.frames * 0.3f); };
            pending.Add(p);
            return op;
        }
        /// <summary>
        /// Unloads at once, and the operation is already complete on return, unlike Unity, which
        /// unloads over later frames.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Unload(sceneName);
            op.Complete();
            return op;
        }
        public static AsyncOperation UnloadSceneAsync(Scene scene) { return UnloadSceneAsync(scene.name); }

        static void Unload(string name)
        {
            foreach (GameObject go in GameObject.AllLive())
                if (go.transform.parent == null && go.sceneName == name && !go.dontDestroy) go.DestroyNow();
            if (loaded.Remove(name)) sceneUnloaded?.Invoke(Make(name));
        }

        /// <summary>Called by the frame loop at the end of each frame.</summary>
        internal static void ProcessPending()
        {
            foreach (Pending p in pending.ToArray())
            {
                if (p.op != null)
                {
                    p.op.LoadStep();
                    if (p.op.progress < 0.9f || !p.op.allowSceneActivation) continue;
                }
                pending.Remove(p);
                if (p.mode == LoadSceneMode.Single)
                    foreach (string s in loaded.ToArray()) Unload(s);
                if (!loaded.Contains(p.name)) loaded.Add(p.name);
                Scene old = GetActiveScene();
                if (p.mode == LoadSceneMode.Single) active = p.name;
                foreach (GameObject go in GameObject.AllLive()) if (go.dontDestroy) go.sceneName = "DontDestroyOnLoad";
                if (p.mode == LoadSceneMode.Single) activeSceneChanged?.Invoke(old, GetActiveScene());
                sceneLoaded?.Invoke(Make(p.name), p.mode);
                p.op?.Complete();
            }
        }
    }
}
