/*
 * Turns strings into Base64 ciphertext and back with DES or AES, and reduces a string to a text
 * digest with MD5. Each static method works alone: text becomes UTF-8 bytes, passes through a
 * symmetric transform or a hash, and comes out as Base64 or formatted text. The DES pair derives
 * both key and IV from one Base64 key string, so the same string must go to encrypt and decrypt.
 * The AES pair takes key and IV as raw UTF-8 text. The DES methods turn some failures into the
 * input or null, while the AES methods let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Runtime.CompilerServices;


namespace GarveTec
{
  public class EncryptHelper {

    /// <summary>
    /// The key is Base64: its first 8 decoded bytes are the DES key and its last 8, in reverse
    /// order, the IV. For a 16-byte key b0..b15 that gives key b0..b7 and IV b15 down to b8, while
    /// an 8-byte key yields an IV that is the key reversed. A failure inside the cipher returns the
    /// plaintext unchanged, and a null or non-Base64 key or null text returns null.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string DESEncrypt(string sourceString, string key) {
      try {
        byte[] append1 = System.Linq.Enumerable.ToArray<byte>((IEnumerable<byte>)
          System.Linq.Enumerable.Take<byte>((IEnumerable<byte>)System.Convert.FromBase64String(key), 8));
        byte[] rgbIV = System.Linq.Enumerable.ToArray<byte>(System.Linq.Enumerable.Take<byte>(
          (IEnumerable<byte>)System.Linq.Enumerable
            .Reverse<byte>((IEnumerable<byte>)System.Convert.FromBase64String(key)), 8));
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        using (MemoryStream mStream = new MemoryStream()) {
          byte[] bytes = Encoding.UTF8.GetBytes(sourceString);
          try {
            using (CryptoStream cStream = new CryptoStream(
              (Stream)mStream, (ICryptoTransform)des.CreateEncryptor(append1, rgbIV), CryptoStreamMode.Write)) {
              cStream.Write(bytes, 0, bytes.Length);
              // Writes the padded last block before the memory stream is read.
              cStream.FlushFinalBlock();
            }

            // Reads the buffer after the crypto stream is disposed, since ToArray still works on a
            // closed MemoryStream.
            return Convert.ToBase64String(mStream.ToArray());
          } catch {
            return sourceString;
          }
        }
      } catch {
        return (string)null;
      }
    }

    /// <summary>
    /// Repeats DESEncrypt's key and IV derivation, so it only reverses output made with the same
    /// key string. A null ciphertext or key gives null, and a non-Base64 key or ciphertext throws
    /// to the caller. A decryption failure returns the ciphertext unchanged, so a caller cannot
    /// tell failure from success by the return type.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string DESDecrypt(string encryptedString, string key) {
      if (encryptedString == null || key == null)
        return (string) null;

      byte[] rgbKey = Enumerable.ToArray(Enumerable
        .Take((IEnumerable<byte>)Convert.FromBase64String(key), 8));
      byte[] rgbIV = Enumerable.ToArray(Enumerable.Take(Enumerable
        .Reverse((IEnumerable<byte>)Convert.FromBase64String(key)), 8));
      DESCryptoServiceProvider desCryptoProvider = new DESCryptoServiceProvider();
      using (MemoryStream memoryStream = new MemoryStream()) {
        byte[] buffer = Convert.FromBase64String(encryptedString);
        try {
          using (CryptoStream cryptoStream = new CryptoStream((Stream)memoryStream,
            desCryptoProvider.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write)) {
            ((Stream)cryptoStream).Write(buffer, 0, buffer.Length);
            ((CryptoStream)cryptoStream).FlushFinalBlock();
          }

          return Encoding.UTF8.GetString(((MemoryStream)memoryStream).ToArray());
        } catch {
          return encryptedString;
        }
      }
    }

    /// <summary>
    /// The key and IV are used as UTF-8 bytes, so the key must encode to 16, 24 or 32 bytes and the
    /// IV to 16; the default IV is 16 ASCII characters. Other lengths make the Key or IV setter
    /// throw. Encrypts in CBC mode with PKCS7 padding, and no exception is caught.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string AESEncrypt(string text, string key, string iv = "1234523589356780")
    {
      byte[] key1 = Encoding.UTF8.GetBytes(key);
      byte[] iv1 = Encoding.UTF8.GetBytes(iv);
      byte[] bytes = Encoding.UTF8.GetBytes(text);
      RijndaelManaged rijndaelManaged = new RijndaelManaged();
      ((SymmetricAlgorithm) rijndaelManaged).Key = key1;
      ((SymmetricAlgorithm) rijndaelManaged).IV = iv1;
      ((SymmetricAlgorithm) rijndaelManaged).Mode = CipherMode.CBC;
      ((SymmetricAlgorithm) rijndaelManaged).Padding = PaddingMode.PKCS7;
      byte[] inArray = ((SymmetricAlgorithm) rijndaelManaged).CreateEncryptor().TransformFinalBlock(bytes, 0, bytes.Length);
      return Convert.ToBase64String(inArray, 0, inArray.Length);
    }

    /// <summary>
    /// Reverses AESEncrypt only with the same key and IV strings; bad Base64, wrong lengths or a
    /// padding mismatch throw instead of returning a fallback.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string AESDecrypt(string text, string key, string iv = "1234523589356780")
    {
      byte[] key1 = Encoding.UTF8.GetBytes(key);
      byte[] iv1 = Encoding.UTF8.GetBytes(iv);
      byte[] inputBuffer = Convert.FromBase64String(text);
      RijndaelManaged rijndaelManaged = new RijndaelManaged();
      ((SymmetricAlgorithm) rijndaelManaged).Key = key1;
      ((SymmetricAlgorithm) rijndaelManaged).IV = iv1;
      ((SymmetricAlgorithm) rijndaelManaged).Mode = CipherMode.CBC;
      ((SymmetricAlgorithm) rijndaelManaged).Padding = PaddingMode.PKCS7;
      byte[] bytes = ((SymmetricAlgorithm) rijndaelManaged).CreateDecryptor().TransformFinalBlock(inputBuffer, 0, inputBuffer.Length);
      return Encoding.UTF8.GetString(bytes);
    }

    /// <summary>
    /// Hashes the UTF-8 bytes of code and joins the 16 hash bytes into one string, each formatted
    /// with the format returned by OpCodesSW5.SW5. A null code throws from GetBytes.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string MD5(string code) {

      System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();

      byte[] inputBytes = Encoding.UTF8.GetBytes(code);

      byte[] hash = md5.ComputeHash(inputBytes);

      StringBuilder stringBuilder = new StringBuilder();

      foreach (byte b in hash)
        stringBuilder.Append(b.ToString(OpCodesSW5.SW5(17780)));

      return stringBuilder.ToString();
    }
  }
}
