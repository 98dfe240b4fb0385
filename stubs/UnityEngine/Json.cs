// Stand-in for UnityEngine.JsonUtility (Unity engine): public fields and [SerializeField] fields,
// nested [Serializable] classes, arrays and lists, over a small JSON reader and writer that the
// Resources stand-in also uses to read views.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Turns an object into a tree of dictionaries, lists and primitives for MiniJson to write, and
    /// in reverse fills a new instance field by field from MiniJson's parsed tree through Convert,
    /// reusing any object a field already holds.
    /// </summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }
        /// <summary>
        /// prettyPrint is ignored here, so the text is always on one line, unlike Unity, which
        /// indents it when prettyPrint is true.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint) { return obj == null ? "" : MiniJson.Write(ToTree(obj)); }
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            object obj = Activator.CreateInstance(type, true);
            Fill(obj, MiniJson.Parse(json) as Dictionary<string, object>);
            return obj;
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))) yield return f;
        }
        static object ToTree(object value)
        {
            if (value == null) return null;
            Type t = value.GetType();
            if (value is string || t.IsPrimitive) return value;
            if (t.IsEnum) return System.Convert.ToInt32(value);
            if (value is IList list) { var l = new List<object>(); foreach (object o in list) l.Add(ToTree(o)); return l; }
            // Any other object becomes a map of its fields whether or not its class is marked
            // [Serializable]; Unity skips nested fields whose class lacks that attribute.
            var d = new Dictionary<string, object>();
            foreach (FieldInfo f in Fields(t)) d[f.Name] = ToTree(f.GetValue(value));
            return d;
        }
        static void Fill(object obj, Dictionary<string, object> tree)
        {
            if (obj == null || tree == null) return;
            foreach (FieldInfo f in Fields(obj.GetType()))
                if (tree.TryGetValue(f.Name, out object v)) f.SetValue(obj, Convert(v, f.FieldType, f.GetValue(obj)));
        }
        internal static object Convert(object v, Type type, object existing = null)
        {
            if (v == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string)) return v.ToString();
            if (type.IsEnum) return Enum.ToObject(type, System.Convert.ToInt32(v, CultureInfo.InvariantCulture));
            if (type.IsPrimitive || type == typeof(decimal)) return System.Convert.ChangeType(v, type, CultureInfo.InvariantCulture);
            if (type.IsArray && v is List<object> items)
            {
                Array a = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(Convert(items[i], type.GetElementType()), i);
                return a;
            }
            if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType && v is List<object> entries)
            {
                var l = (IList)Activator.CreateInstance(type);
                foreach (object o in entries) l.Add(Convert(o, type.GetGenericArguments()[0]));
                return l;
            }
            if (v is Dictionary<string, object> d)
            {
                object target = existing ?? Activator.CreateInstance(type, true);
                Fill(target, d);
                return target;
            }
            return existing;
        }
    }

    /// <summary>A small JSON reader and writer: objects are dictionaries, arrays lists, numbers doubles.</summary>
    public static class MiniJson
    {
        public static object Parse(string text) { int i = 0; object v = Value(text, ref i); return v; }

        static void Skip(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }
        static object Value(string s, ref int i)
        {
            Skip(s, ref i);
            if (i >= s.Length) return null;
            char c = s[i];
            if (c == '{')
            {
                var d = new Dictionary<string, object>(); i++;
                while (true)
                {
                    Skip(s, ref i);
                    if (s[i] == '}') { i++; return d; }
                    string key = Str(s, ref i); Skip(s, ref i); i++; // ':'
                    d[key] = Value(s, ref i); Skip(s, ref i);
                    if (s[i] == ',') i++;
                }
            }
            if (c == '[')
            {
                var l = new List<object>(); i++;
                while (true)
                {
                    Skip(s, ref i);
                    if (s[i] == ']') { i++; return l; }
                    l.Add(Value(s, ref i)); Skip(s, ref i);
                    if (s[i] == ',') i++;
                }
            }
            if (c == '"') return Str(s, ref i);
            int start = i;
            while (i < s.Length && ",}] \t\r\n".IndexOf(s[i]) < 0) i++;
            string word = s.Substring(start, i - start);
            if (word == "true") return true;
            if (word == "false") return false;
            if (word == "null") return null;
            return double.Parse(word, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
        static string Str(string s, ref int i)
        {
            var sb = new StringBuilder(); i++;
            while (s[i] != '"')
            {
                char c = s[i++];
                if (c != '\\') { sb.Append(c); continue; }
                char e = s[i++];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u': sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber)); i += 4; break;
                    default: sb.Append(e); break;
                }
            }
            i++;
            return sb.ToString();
        }

        public static string Write(object value) { var sb = new StringBuilder(); Write(value, sb); return sb.ToString(); }
        static void Write(object v, StringBuilder sb)
        {
            switch (v)
            {
                case null: sb.Append("null"); break;
                case string s:
                    sb.Append('"');
                    foreach (char c in s)
                    {
                        if (c == '"' || c == '\\') sb.Append('\\').Append(c);
                        else if (c == '\n') sb.Append("\\n");
                        else if (c == '\r') sb.Append("\\r");
                        else if (c == '\t') sb.Append("\\t");
                        else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                    }
                    sb.Append('"'); break;
                case bool b: sb.Append(b ? "true" : "false"); break;
                case Dictionary<string, object> d:
                    sb.Append('{'); bool first = true;
                    foreach (var kv in d) { if (!first) sb.Append(','); first = false; Write(kv.Key, sb); sb.Append(':'); Write(kv.Value, sb); }
                    sb.Append('}'); break;
                case IList l:
                    sb.Append('['); for (int i = 0; i < l.Count; i++) { if (i > 0) sb.Append(','); Write(l[i], sb); } sb.Append(']'); break;
                case float f: sb.Append(f.ToString("R", CultureInfo.InvariantCulture)); break;
                case double dd: sb.Append(dd.ToString("R", CultureInfo.InvariantCulture)); break;
                case IFormattable n: sb.Append(n.ToString(null, CultureInfo.InvariantCulture)); break;
                default: Write(v.ToString(), sb); break;
            }
        }
    }
}
