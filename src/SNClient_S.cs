/*
 * Static helpers that scramble byte buffers and encrypt, decrypt or hash strings. BytesLock and
 * BytesUNLock form a matched pair that works on a buffer in place. DESEncrypt/DESDecrypt and
 * AESEncrypt/AESDecrypt each turn UTF-8 text into Base64 ciphertext and back, given the same key
 * material. MD5 returns a hex digest. The static methods keep no state between calls, and the
 * Unity lifecycle methods are empty.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using System.Linq;
using System.Security.Cryptography;


public class SNClient_S : MonoBehaviour
{
    bool isFirstUpdate = true;
    bool isCanCheckFromServerInBackgound = true;

    public GameObject gmeSNUserTCPClient;//创建SNUserTCPClient对象

    public event Fun evt_CreateDialog;
    public delegate void Fun();

    // Start is called before the first frame update
    void Start()
    {
         
    }

    // Update is called once per frame
    void Update()
    {
         
    }

    /// <summary>
    /// Scrambles the first _len bytes in place by XORing them with _pw repeated every _pwLen bytes,
    /// then rotating each whole group of three one place left. Example with _len 5 and _pwLen 2:
    /// bytes 0–4 are XORed with pw[0], pw[1], pw[0], pw[1], pw[0]. Then bytes 0–2 become the old 1,
    /// 2, 0, and bytes 3–4 stay put because only full triples rotate. _pwLen must be at least 1.
    /// </summary>
    public static void BytesLock(byte[] _data, int _len, byte[] _pw, int _pwLen)
    {
        int iPwRate = 0, i = 0;
        byte bt0 = 0;

        for (i = 0; i < _len; i++)
        {
            _data[i] ^= _pw[iPwRate++];
            if (iPwRate >= _pwLen)
                iPwRate = 0;
        }

        for (i = 0; i < _len - 2; i += 3)
        {
            bt0 = _data[i + 0];
            _data[i + 0] = _data[i + 1];
            _data[i + 1] = _data[i + 2];
            _data[i + 2] = bt0;
        }
    }

    /// <summary>
    /// Undoes BytesLock with the same key. Triples are rotated right first so that each byte is
    /// back at the position it had when it was XORed, because the key byte used depends on that
    /// position.
    /// </summary>
    public static void BytesUNLock(byte[] _data, int _len, byte[] _pw, int _pwLen)
    {
        int iPwRate = 0, i = 0;
        byte bt0 = 0;

        for (i = 0; i < _len - 2; i += 3)
        {
            bt0 = _data[i + 2];
            _data[i + 2] = _data[i + 1];
            _data[i + 1] = _data[i + 0];
            _data[i + 0] = bt0;
        }

        for (i = 0; i < _len; i++)
        {
            _data[i] ^= _pw[iPwRate++];
            if (iPwRate >= _pwLen)
                iPwRate = 0;
        }
    }

#region 加密编码
/// key应当为base64编码内的8位字符串
/// 无加密返回原字符串
/// 操作失败返回空字符串
public static string DESEncrypt(string sourceString, string key)
{
    try
    {
        // The key is the first 8 decoded bytes, and the IV is the last 8 in reverse order. For 16
        // decoded bytes b0..b15 that gives key b0..b7 and IV b15..b8. A key that is not valid
        // Base64 throws here, and the outer catch returns null.
        var keyBytes = Convert.FromBase64String(key).Take(8).ToArray();
        var keyIV = Convert.FromBase64String(key).Reverse().Take(8).ToArray();
        var provider = new DESCryptoServiceProvider();
        using (var memoryStream = new MemoryStream())
        {
            byte[] sourceBytes = Encoding.UTF8.GetBytes(sourceString);
            try
            {
                using (var cryptoStreaming = new CryptoStream(memoryStream, provider.CreateEncryptor(keyBytes, keyIV), CryptoStreamMode.Write))
                {
                    cryptoStreaming.Write(sourceBytes, 0, sourceBytes.Length);
                    cryptoStreaming.FlushFinalBlock();
                }
                // Disposing the CryptoStream flushes it and closes the MemoryStream, but ToArray
                // still works on a closed MemoryStream.
                return Convert.ToBase64String(memoryStream.ToArray());
            }
            catch
            {
                // If the encryptor cannot be built, for example when the decoded key is shorter
                // than 8 bytes, the plain text is returned unchanged.
                return sourceString;
            }
        }
        }
        catch
        {
            return null;
        }
    }

    /// key应当为base64编码内的8位字符串	
    /// 无加密返回原字符串	
    /// 操作失败返回空字符串
    public static string DESDecrypt(string encryptedString, string key)
    {
        if (encryptedString == null || key == null)
            return null;
        // There is no outer catch here, so a key or ciphertext that is not valid Base64 throws to
        // the caller.
        var keyBytes = Convert.FromBase64String(key).Take(8).ToArray();
        var keyIV = Convert.FromBase64String(key).Reverse().Take(8).ToArray();
        var provider = new DESCryptoServiceProvider();
        using (var memoryStream = new MemoryStream())
        {
            byte[] encryptData = Convert.FromBase64String(encryptedString);
            try
            {
                using (var cryptoStreaming = new CryptoStream(memoryStream, provider.CreateDecryptor(keyBytes, keyIV), CryptoStreamMode.Write))
                {
                    cryptoStreaming.Write(encryptData, 0, encryptData.Length);
                    cryptoStreaming.FlushFinalBlock();
                }
                return Encoding.UTF8.GetString(memoryStream.ToArray());
            }
            catch
            {
                // A wrong key or corrupt ciphertext usually fails the padding check at
                // FlushFinalBlock, and the Base64 input is then returned as it was.
                return encryptedString;
            }
        }
    }

    public static string AESEncrypt(string text, string key, string iv = "1234523589356780")
    {
        // The UTF-8 bytes of key must come to 16, 24 or 32, and those of iv to 16, or setting Key
        // or IV throws.
        byte[] keyArray = System.Text.Encoding.UTF8.GetBytes(key);

        byte[] ivArray = System.Text.Encoding.UTF8.GetBytes(iv);

        byte[] toEncryptArray = System.Text.Encoding.UTF8.GetBytes(text);

        System.Security.Cryptography.RijndaelManaged rDel = new System.Security.Cryptography.RijndaelManaged();
        rDel.Key = keyArray;
        rDel.IV = ivArray;
        rDel.Mode = System.Security.Cryptography.CipherMode.CBC;
        rDel.Padding = System.Security.Cryptography.PaddingMode.PKCS7;

        System.Security.Cryptography.ICryptoTransform cTransform = rDel.CreateEncryptor();

        // PKCS7 padding rounds the length up to the next multiple of 16 and adds a whole block
        // when the length is already a multiple. For example, 20 bytes of text give 32 bytes,
        // which is 44 Base64 characters.
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

        return System.Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }

    public static string AESDecrypt(string text, string key, string iv = "1234523589356780")
    {
        byte[] keyArray = System.Text.Encoding.UTF8.GetBytes(key);

        byte[] ivArray = System.Text.Encoding.UTF8.GetBytes(iv);

        byte[] toEncryptArray = System.Convert.FromBase64String(text);

        System.Security.Cryptography.RijndaelManaged rDel = new System.Security.Cryptography.RijndaelManaged();
        rDel.Key = keyArray;
        rDel.IV = ivArray;
        rDel.Mode = System.Security.Cryptography.CipherMode.CBC;
        rDel.Padding = System.Security.Cryptography.PaddingMode.PKCS7;

        System.Security.Cryptography.ICryptoTransform cTransform = rDel.CreateDecryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

        return System.Text.Encoding.UTF8.GetString(resultArray);
    }
#endregion 加密编码


    /// <summary>
    /// Hashes the UTF-8 bytes and writes two uppercase hex characters per byte, giving 32
    /// characters.
    /// </summary>
    public static string MD5(string code)
    {
        MD5CryptoServiceProvider md5CSP = new MD5CryptoServiceProvider();
        byte[] buffer = Encoding.UTF8.GetBytes(code);
        byte[] result = md5CSP.ComputeHash(buffer);
        StringBuilder sb = new StringBuilder();
        foreach (byte b in result)
            sb.Append(b.ToString("X2"));
        return sb.ToString();
    }
}
