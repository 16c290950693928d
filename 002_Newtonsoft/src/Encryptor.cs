/*
 * Converts a string to Base64 ciphertext and back with Rijndael in CBC mode. The cipher key is
 * derived from the caller's key string through PasswordDeriveBytes, and the fixed InitVectorBytes
 * serves as the IV. Decrypt recovers only text produced by Encrypt with the same key string.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public static class Encryptor
{
    /// <summary>
    /// Key length in bits; divided by 8 it gives the 32 bytes requested from PasswordDeriveBytes.
    /// </summary>
    private const int Keysize = 256;
    /// <summary>
    /// Shared by Encrypt and Decrypt; changing it makes earlier ciphertext undecryptable.
    /// </summary>
    private static readonly byte[] InitVectorBytes = Encoding.ASCII.GetBytes("tu89geji340t89u2");

    public static string Encrypt(string text, string key)
    {
    
        var plainTextBytes = Encoding.UTF8.GetBytes(text);
        var password = new PasswordDeriveBytes(key, null);
        var keyBytes = password.GetBytes(Keysize / 8);
        using (var symmetricKey = new RijndaelManaged())
        {
            symmetricKey.Mode = CipherMode.CBC;
            using (var encryptor = symmetricKey.CreateEncryptor(keyBytes, InitVectorBytes))
            {
                using (var memoryStream = new System.IO.MemoryStream())
                {
                    using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                        // Writes the padded final block; without it, ToArray would miss the tail
                        // of the ciphertext.
                        cryptoStream.FlushFinalBlock();
                        var cipherTextBytes = memoryStream.ToArray();
                        return Convert.ToBase64String(cipherTextBytes);                        
                    }
                }
            }
        }
    }

    public static string Decrypt(string text, string key)
    {
        // Input that is not valid Base64 makes Convert.FromBase64String throw.
        var cipherTextBytes = Convert.FromBase64String(text);
        var password = new PasswordDeriveBytes(key, null);
        var keyBytes = password.GetBytes(Keysize / 8);
        using (var symmetricKey = new RijndaelManaged())
        {
            symmetricKey.Mode = CipherMode.CBC;
            using (var decryptor = symmetricKey.CreateDecryptor(keyBytes, InitVectorBytes))
            {
                using (var memoryStream = new System.IO.MemoryStream(cipherTextBytes))
                {
                    using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                    {
                        // Padding only adds bytes, so a buffer the size of the ciphertext always
                        // holds the plaintext. ReadAtLeast with false stops at end of stream
                        // without throwing, and its count excludes the unused space.
                        var plainTextBytes = new byte[cipherTextBytes.Length];
                        var decryptedByteCount = cryptoStream.ReadAtLeast(plainTextBytes, plainTextBytes.Length, false);
                        return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);                        
                    }
                }
            }
        }
    }
}
