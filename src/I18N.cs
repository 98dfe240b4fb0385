// Text lookup by key; without a loaded table a key stands for itself.
namespace Scripts.I18N
{
    public static class I18N
    {
        public static System.Collections.Generic.Dictionary<string, string> table = new System.Collections.Generic.Dictionary<string, string>();

        public static string Translate(string key) { return key != null && table.TryGetValue(key, out string s) ? s : key; }
    }
}
