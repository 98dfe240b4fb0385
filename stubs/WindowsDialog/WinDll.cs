// Stands in for the Windows common dialog API (comdlg32 GetOpenFileName and its OPENFILENAME struct).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
public class OpenFileName
{
    public int structSize;
    public string filter;
    public string file;
    public int maxFile;
    public string fileTitle;
    public int maxFileTitle;
    public string initialDir;
    public string title;
    public int flags;
    public string defExt;
}

public static class WinDll
{
    // No user is here: the dialog answers "cancelled" unless a test sets the file it picks (used once).
    public static string ChosenFile;

    public static bool GetOpenFileName([In, Out] OpenFileName ofn)
    {
        string chosen = ChosenFile;
        ChosenFile = null;
        if (string.IsNullOrEmpty(chosen)) return false;
        ofn.file = chosen;
        ofn.fileTitle = System.IO.Path.GetFileName(chosen);
        return true;
    }
}
