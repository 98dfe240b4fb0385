// The name table of the iron-stand script _TieJiaTai_S (child, prefab, type, link and menu names by number);
// nothing shows its values, so each entry holds its own name ("strs96" for strs[96]).
using System.Linq;
public static class _LabObj
{
    public static readonly string[] strs = Enumerable.Range(0, 118).Select(i => "strs" + i).ToArray();
}
