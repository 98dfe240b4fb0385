// Stand-in for the Windows open-file dialog (comdlg32 GetOpenFileName, called through WinDll with an
// OpenFileName record): no dialog is shown. It answers "cancelled" unless a test's own call set the
// chosen file with WinDll.ChooseFile, which the next dialog then returns once.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
public class OpenFileName
{
    public int structSize = 0;
    public string filter = null;
    public string file = null;
    public int maxFile = 0;
    public string fileTitle = null;
    public int maxFileTitle = 0;
    public string initialDir = null;
    public string title = null;
    public int flags = 0;
    public string defExt = null;
}

public static class WinDll
{
    static string chosen;

    public static void ChooseFile(string path) { chosen = path; }

    public static bool GetOpenFileName([In, Out] OpenFileName ofn)
    {
        if (chosen == null) return false;
        ofn.file = chosen;
        ofn.fileTitle = System.IO.Path.GetFileName(chosen);
        chosen = null;
        return true;
    }
}
