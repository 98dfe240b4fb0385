// The name table of the iron-stand script _TieJiaTai_S (child, prefab, type, link and menu names by number). The two
// rings (strs[95] small, strs[4] big) take the link type by which _JiuJingDeng_S is held at a ring's height ("Light");
// nothing shows the other values, so each of them holds its own name ("strs96" for strs[96]).
using System.Linq;
public static class _LabObj
{
    public static readonly string[] strs = Enumerable.Range(0, 118).Select(i => i == 95 || i == 4 ? "Light" : "strs" + i).ToArray();
}
