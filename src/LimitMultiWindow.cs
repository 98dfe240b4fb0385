/*
 * Checks at startup that exeName matches the game's data folder name, quits when more than two
 * processes named exeName run, and kills the first one listed when exactly two run.
 */
using Microsoft.Win32;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LimitMultiWindow : MonoBehaviour
{
    public string exeName;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        Virfy();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Virfy()
    {
        string path = Application.dataPath;
        int index = path.LastIndexOf(@"/");
        // For a dataPath ending in "/Foo_Data", gameName is "Foo_Data" and gamePath becomes "Foo".
        // A name with no underscore makes LastIndexOf return -1, and Substring then throws.
        string gameName = path.Substring(index + 1, path.Length - index - 1);
        string gamePath = gameName.Substring(0, gameName.LastIndexOf("_"));

        if (exeName != gamePath)
        {
            Application.Quit();
        }

        Process[] processArr = Process.GetProcessesByName(exeName);

        if (processArr.Length > 2)
        {
            Application.Quit();
        }
        else if (processArr.Length==2)
        {
            processArr[0].Kill();
            return;
        }
    }
}
