/*
 * Writes a fixed string, int, float and bool to a binary file, then reads them back in the same
 * order and logs each value.
 */
using System.IO;
using UnityEngine;

public static class BinaryFile
{
    public static void write(string fileName)
    {
        string msg = "this is message";
        int intValue = 102;
        float floatValue = 1.2E+13f;
        bool boolValue = true;

        // FileMode.Create replaces any existing file, and read must take the values in exactly
        // this order because the file stores no field tags.
        FileStream output = new FileStream(fileName, FileMode.Create);
        BinaryWriter binaryWriter = new BinaryWriter(output);
        binaryWriter.Write(msg);
        binaryWriter.Write(intValue);
        binaryWriter.Write(floatValue);
        binaryWriter.Write(boolValue);
        binaryWriter.Flush();
        binaryWriter.Close();
        output.Close();
    }


    public static void read(string fileName)
    {
        FileStream input = new FileStream(fileName, FileMode.Open);
        BinaryReader binaryReader = new BinaryReader(input);
        string text = binaryReader.ReadString();
        int intValue = binaryReader.ReadInt32();
        // The stored 1.2E+13 plus 1.03E+12 is logged as about 1.303E+13, not the value that was
        // written.
        float floatValue = binaryReader.ReadSingle() + 1.03E+12f;
        bool boolValue = binaryReader.ReadBoolean();
        Debug.Log(text);
        Debug.Log(intValue);
        Debug.Log(floatValue);
        Debug.Log(boolValue);

        binaryReader.Close();
        input.Close();
    }
}
