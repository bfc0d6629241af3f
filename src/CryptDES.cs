/*
 * Encrypts and decrypts data with DES, using a key built from a string literal and DefaultKeys as
 * the initialization vector. The byte overloads write the input through a CryptoStream into a
 * MemoryStream and return what collected there. The string overloads wrap them: on the way in,
 * text becomes UTF-8 bytes and the ciphertext becomes Base64; on the way out, the steps run in
 * reverse. On any exception each method returns its own input unchanged instead of throwing.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;


public static class CryptDES
{
    // Initialization vector for the DES provider

    private static readonly byte[] DefaultKeys = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

    /// <summary>
    /// ---des加密---
    /// </summary>
    /// <param name="inputByteArray">要加密的字符串byte数组</param>
    /// <returns>加密后的结果byte[]</returns>
    public static byte[] EncryptDES(ref byte[] inputByteArray)
    {
        try
        {
            // Substring keeps the first 8 characters, which UTF-8 turns into the 8 bytes DES needs
            // when they are ASCII; a shorter literal throws here and lands in the catch.
            byte[] rgbKey = Encoding.UTF8.GetBytes("KEY_HERE".Substring(0, 8));
            DESCryptoServiceProvider dcsp = new DESCryptoServiceProvider();
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, dcsp.CreateEncryptor(rgbKey, DefaultKeys), CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            // Writes the padded last block; with the provider's default PKCS7 padding a 5-byte
            // input comes out as 8 bytes and an 8-byte input as 16.
            cStream.FlushFinalBlock();
            return mStream.ToArray();
        }
        catch
        {
            // A failure gives back the very same array, so callers cannot tell a failed encryption
            // from a successful one by the result's type.
            return inputByteArray;
        }
    }
    /// <summary>
    /// ---des 解密---
    /// </summary>
    /// <param name="inputByteArray">要解密的byte数组</param>
    /// <returns>解密后的结果byte[]</returns>
    public static byte[] DecryptDES(ref byte[] inputByteArray)
    {
        try
        {
            byte[] rgbKey = Encoding.UTF8.GetBytes("KEY_HERE".Substring(0, 8));
            DESCryptoServiceProvider dcsp = new DESCryptoServiceProvider();
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, dcsp.CreateDecryptor(rgbKey, DefaultKeys), CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            // Removes the padding; a wrong key or damaged ciphertext throws here, and the catch
            // hands the ciphertext back.
            cStream.FlushFinalBlock();
            return mStream.ToArray();
        }
        catch
        {
            return inputByteArray;
        }
    }
    /// <summary>
    /// des加密
    /// </summary>
    /// <param name="encryptString">要加密的字符串</param>
    public static string EncryptDES(string encryptString)
    {
        try
        {
            byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);
            // The Base64 text is what DecryptDES(string) expects as input.
            return Convert.ToBase64String(EncryptDES(ref inputByteArray));
        }
        catch
        {
            return encryptString;
        }
    }
    /// <summary>
    /// des解密
    /// </summary>
    /// <param name="decryptString">要解密的字符串</param>
    public static string DecryptDES(string decryptString)
    {
        try
        {
            byte[] inputByteArray = Convert.FromBase64String(decryptString);
            // Input that is not valid Base64 throws before decryption and comes back unchanged.
            return Encoding.UTF8.GetString(DecryptDES(ref inputByteArray));
        }
        catch
        {
            return decryptString;
        }
    }
}
