/*
 * Loads 3D display settings from typeandEye.txt, in a StreamingAssets folder beside the data
 * folder, into static Lab3D fields: a type string, an eye distance and a left-right sign. Awake
 * builds the path and schedules wwwGetText half a second later. If the file is missing, it is
 * first written with defaults ("3D1", -65, 1) and then read back.
 */
using System.IO;
using UnityEngine;

using UnityEngine.UI;

public class ConfigOf3D : MonoBehaviour
{
    string url;
    int End;
    void Awake()
    {
        url = Application.dataPath;

        // Cutting at the last slash gives the parent folder, so "C:/Game/App_Data" becomes
        // "C:/Game".
        End = url.LastIndexOf(@"/");

        // Invoke finds the method by its name, so renaming wwwGetText breaks this call.
        Invoke(@"wwwGetText", 0.5f);
    }

    /// <summary>
    /// offline state
    /// </summary>
    public void wwwGetText()
    {
        int i = 0;
        // first time executing, create a file
        if (!(File.Exists(url.Substring(0, End) + @"/StreamingAssets/typeandEye.txt")))
        {
            FileInfo fi = new FileInfo(url.Substring(0, End) + @"/StreamingAssets/typeandEye.txt");
            StreamWriter sw = fi.CreateText();
            sw.WriteLine(@"3D1");
            sw.WriteLine(@"-65");
            sw.WriteLine(@"1");
            sw.Close();
            sw.Dispose();
            wwwGetText();

            FileInfo fi2 = new FileInfo(url + @"/StreamingAssets/DemoLabs.txt");
            StreamWriter sw2 = fi2.CreateText();
            while (i < Chm_Chu_Labs.isDemo.Length)
            {
                if (Chm_Chu_Labs.isDemo[i])
                {
                    sw2.WriteLine(Chm_Chu_Labs.strLabName[i]);
                }
                i++;
            }
            sw2.Close();
            sw2.Dispose();
            wwwGetText();
            return;
        }

        string[] strArr = File.ReadAllLines(url.Substring(0, End) + @"/StreamingAssets/typeandEye.txt");

        Lab3D.typeOf3D = strArr[0];
        Lab3D.EyeDis = float.Parse(strArr[1]);

        // Any third-line value other than "1" or "-1" leaves ChangeLR unchanged.
        if (strArr[2] == @"1")
        {
            Lab3D.ChangeLR = 1;
            return;
        }
        else if (strArr[2] == @"-1")
        {
            Lab3D.ChangeLR = -1;
            return;
        }
    }
}
