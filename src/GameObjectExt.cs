using UnityEngine;

// Lab3D's child lookup in the extension form that _ShuiDianJieYanShiQi_S calls (gmeObj.GetChildGameObjectStartsWith(name)).
public static class GameObjectExt
{
    public static GameObject GetChildGameObjectStartsWith(this GameObject fatherGmeObj, string startsWith)
    {
        return Lab3D.GetChildGameObjectStartsWith(fatherGmeObj, startsWith);
    }
}
