/*
 * Encrypts and decrypts strings and byte arrays with AES (Rijndael), deriving the key and IV from
 * a fixed passphrase and a caller-supplied salt through Rfc2898DeriveBytes. NewRijndaelManaged
 * builds one configured algorithm object per salt and caches it in a static dictionary, so all
 * four public methods share it and derivation runs once per salt. Encrypt and Decrypt pair up on
 * Base64 text, EncryptBytes and DecryptBytes on raw bytes. Data must be decrypted with the same
 * salt it was encrypted with.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace FatalFightUniversalLib
{
    public static class AesEncryptor
    {
        private const string InputKey = "REPLACE_WITH_INPUT_KEY";
        /// <summary>
        /// Entries are added on first use of a salt and never removed, so the cache grows with the
        /// number of distinct salts.
        /// </summary>
        private static Dictionary<string, RijndaelManaged> _aesAlgs = new Dictionary<string, RijndaelManaged>();

        /// <summary>
        /// Salt MUST be at least 8 bytes (or 8chars in ASCII chars!)
        /// </summary>
        private static RijndaelManaged NewRijndaelManaged(string salt)
        {
            // A null or empty salt yields null instead of an algorithm object.
            if (string.IsNullOrEmpty(salt)) return null;

            RijndaelManaged aesAlg;
            if (!_aesAlgs.TryGetValue(salt, out aesAlg))
            {
                // ASCII gives one byte per char, so an 8-char salt gives the 8 bytes
                // Rfc2898DeriveBytes requires; shorter salts make that constructor throw.
                var saltBytes = Encoding.ASCII.GetBytes(salt);
                var rfc2898 = new Rfc2898DeriveBytes(InputKey, saltBytes);

                // Successive GetBytes calls continue one output stream: the key is the first 32
                // bytes (a 256-bit key) and the IV the next 16, so swapping these two calls would
                // change both.
                var rfc2898Key = rfc2898.GetBytes(32);
                var rfc2898Vector = rfc2898.GetBytes(16);
                _aesAlgs[salt] = aesAlg = new RijndaelManaged();
                aesAlg.Key = rfc2898Key;
                aesAlg.IV = rfc2898Vector;
            }

            return aesAlg;
        }

        public static string Encrypt(string text, string salt)
        {
            // Empty input returns "" rather than ciphertext; Decrypt maps "" to null, not back to
            // "".
            if (string.IsNullOrEmpty(text)) return "";
            var aesAlg = NewRijndaelManaged(salt);

            var encryptor = aesAlg.CreateEncryptor(
                aesAlg.Key,
                aesAlg.IV);
            using (var ms1 = new MemoryStream())
            {
                using (var encryptionStream = new CryptoStream(
                    ms1, encryptor, CryptoStreamMode.Write))
                using (var sw = new StreamWriter(encryptionStream))
                {
                    // Flush pushes the writer's buffered chars into the crypto stream, then
                    // FlushFinalBlock pads and writes the last block before the streams are
                    // disposed.
                    sw.Write(text);
                    sw.Flush();
                    encryptionStream.FlushFinalBlock();
                }
                // ToArray still works after the CryptoStream's disposal has closed ms1.
                return Convert.ToBase64String(ms1.ToArray());
            }
        }

        public static byte[] EncryptBytes(byte[] data, string salt)
        {
            if (data == null) return null;
            var aesAlg = NewRijndaelManaged(salt);

            var encryptor = aesAlg.CreateEncryptor(
                aesAlg.Key,
                aesAlg.IV);
            using (var ms1 = new MemoryStream())
            {
                using (var encryptionStream = new CryptoStream(
                    ms1, encryptor, CryptoStreamMode.Write))
                {
                    encryptionStream.Write(data, 0, data.Length);
                    encryptionStream.FlushFinalBlock();
                }
                return ms1.ToArray();
            }
        }

        public static string Decrypt(string cipherText, string salt)
        {
            if (string.IsNullOrEmpty(cipherText)) return null;
            // Valid Base64 text always has a length that is a multiple of 4, so other lengths
            // return null instead of reaching FromBase64String.
            if (cipherText.Length % 4 != 0) return null;
            var fullCipher = Convert.FromBase64String(cipherText);
            var aesAlg = NewRijndaelManaged(salt);

            var decryptor = aesAlg.CreateDecryptor(
                aesAlg.Key,
                aesAlg.IV);
            using (var ms1 = new MemoryStream(fullCipher))
            using (var decryptionStream = new CryptoStream(
                    ms1, decryptor, CryptoStreamMode.Read))
            using (var sr = new StreamReader(decryptionStream))
            {
                // The reader decodes UTF-8, matching the StreamWriter default used by Encrypt.
                return sr.ReadToEnd();
            }
        }

        public static byte[] DecryptBytes(byte[] encData, string salt)
        {
            if (encData == null) return null;
            var aesAlg = NewRijndaelManaged(salt);

            var decryptor = aesAlg.CreateDecryptor(
                aesAlg.Key,
                aesAlg.IV);
            using (var ms1 = new MemoryStream(encData))
            using (var decryptionStream = new CryptoStream(
                    ms1, decryptor, CryptoStreamMode.Read))
            {
                // The plaintext length is not known until padding is removed, so the stream is
                // drained in chunks.
                return ReadFully(decryptionStream);
            }
        }

        private static byte[] ReadFully(Stream input)
        {
            // Copies 16 KB at a time until Read returns 0, which marks the end of the stream.
            byte[] buffer = new byte[16 * 1024];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }
    }
}
