/*
 * Checks that DES and AES output decrypts back to the input with the same key, and that the MD5
 * text of a known input matches its digest bytes formatted one by one.
 */
using System;
using System.Text;
using GarveTec;
using Xunit;

public class EncryptHelperTests
{
    [Fact]
    public void DesAndAesRoundTrip()
    {
        // The DES key is Base64 text made from the UTF-8 bytes of a phrase.
        string key = Convert.ToBase64String(Encoding.UTF8.GetBytes("k3y-for-lab-tests"));
        string des = EncryptHelper.DESEncrypt("硫酸 H2SO4", key);
        // The ciphertext must differ from the plaintext, so the round trip does not pass merely
        // because nothing was changed.
        Assert.NotEqual("硫酸 H2SO4", des);
        Assert.Equal("硫酸 H2SO4", EncryptHelper.DESDecrypt(des, key));

        string aes = EncryptHelper.AESEncrypt("sodium chloride", "0123456789abcdef");
        Assert.Equal("sodium chloride", EncryptHelper.AESDecrypt(aes, "0123456789abcdef"));
    }

    [Fact]
    public void Md5OfKnownTextMatchesItsDigest()
    {
        // MD5("abc") = 900150983cd24fb0d6963f7d28e17f72. The byte format is hidden text, so the
        // expected string is built with the same lookup the code uses.
        byte[] digest = { 0x90, 0x01, 0x50, 0x98, 0x3c, 0xd2, 0x4f, 0xb0, 0xd6, 0x96, 0x3f, 0x7d, 0x28, 0xe1, 0x7f, 0x72 };
        var expected = new StringBuilder();
        // Each digest byte is formatted with the same format string and appended in digest order.
        foreach (byte b in digest) expected.Append(b.ToString(OpCodesSW5.SW5(17780)));
        Assert.Equal(expected.ToString(), EncryptHelper.MD5("abc"));
    }
}
