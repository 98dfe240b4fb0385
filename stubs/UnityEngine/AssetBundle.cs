// Stand-in for UnityEngine.AssetBundle (Unity engine): no bundles ship, so none is ever loaded;
// the type exists for the fields that hold one.
namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        AssetBundle() { }
        public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
    }
}
