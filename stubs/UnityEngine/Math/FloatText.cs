// Stand-in helper for the Unity math types' ToString (Unity engine): formats a float and drops the minus sign of a value that shows as zero, as Unity prints it.
using System;

namespace UnityEngine
{
    internal static class FloatText
    {
        public static string Fmt(float f, string format, IFormatProvider provider)
        {
            string s = f.ToString(format, provider);
            if (s.Length > 1 && s[0] == '-')
            {
                for (int i = 1; i < s.Length; i++)
                    if (s[i] >= '1' && s[i] <= '9') return s;
                return s.Substring(1);
            }
            return s;
        }
    }
}
