// Part of the Unity stand-in (no Unity counterpart): keeps a component's lookup tables its own.
// Instantiate copies fields, so a clone first shares its original's tables; Own gives the clone
// its own copy the first time it touches one (the instance id, which is never copied, tells).
using System.Collections.Generic;

namespace UnityEngine
{
    static class InstanceTables
    {
        internal static Dictionary<K, V> Own<K, V>(Object self, ref Dictionary<K, V> table, ref int owner)
        {
            if (owner != self.GetInstanceID()) { table = table == null ? new Dictionary<K, V>() : new Dictionary<K, V>(table); owner = self.GetInstanceID(); }
            return table;
        }
    }
}
