/*
 * Turns save text into Base64 cipher text and back with AES under one fixed key. Encrypt puts a
 * fresh random IV in front, and Decrypt reads it back from the first block, so each needs the
 * other's format.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The save files' format: AES over UTF-8 text, a random IV in front of the cipher text, all as
/// Base64.
/// </summary>
public static class DataSecurity
{
    /// <summary>
    /// Once UTF-8 encoded it must be 16, 24 or 32 bytes, or setting Aes.Key throws.
    /// </summary>
    private static readonly byte[] key = Encoding.UTF8.GetBytes("EditableBlock#SaveKey@2017!Road$");

    public static string Encrypt(string plainText)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            aes.GenerateIV();

            using (MemoryStream stream = new MemoryStream())
            {
                stream.Write(aes.IV, 0, aes.IV.Length);
                using (CryptoStream crypto = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] data = Encoding.UTF8.GetBytes(plainText);
                    crypto.Write(data, 0, data.Length);
                }
                // This runs after the CryptoStream is disposed, which writes the final padded
                // block; reading the stream any earlier would lose it.
                return Convert.ToBase64String(stream.ToArray());
            }
        }
    }

    public static string Decrypt(string cipherText)
    {
        byte[] data = Convert.FromBase64String(cipherText.Trim());

        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            // BlockSize is in bits, 128 for AES, which gives the 16-byte IV that Encrypt wrote
            // first.
            byte[] iv = new byte[aes.BlockSize / 8];
            Array.Copy(data, iv, iv.Length);
            aes.IV = iv;

            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                byte[] plain = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                return Encoding.UTF8.GetString(plain);
            }
        }
    }
}
