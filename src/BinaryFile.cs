using System.IO;
using UnityEngine;

public static class BinaryFile
{
    public static void write(string fileName)
    {
        string msg = "this is message";
        int num = 102;
        float num2 = 1.2E+13f;
        bool flag = true;

        FileStream output = new FileStream(fileName, FileMode.Create);
        BinaryWriter binaryWriter = new BinaryWriter(output);
        // The string is length-prefixed, then a 4-byte int, 4-byte float and 1-byte bool; read
        // must use the same order.
        binaryWriter.Write(msg);
        binaryWriter.Write(num);
        binaryWriter.Write(num2);
        binaryWriter.Write(flag);
        binaryWriter.Flush();
        binaryWriter.Close();
        output.Close();
    }


    public static void read(string fileName)
    {
        FileStream input = new FileStream(fileName, FileMode.Open);
        BinaryReader binaryReader = new BinaryReader(input);
        string text = binaryReader.ReadString();
        int num = binaryReader.ReadInt32();
        // Logs 1.2E+13 + 1.03E+12, about 1.303E+13.
        float num2 = binaryReader.ReadSingle() + 1.03E+12f;
        bool flag = binaryReader.ReadBoolean();
        Debug.Log(text);
        Debug.Log(num);
        Debug.Log(num2);
        Debug.Log(flag);

        binaryReader.Close();
        input.Close();
    }
}
