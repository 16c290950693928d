/*
 * Provides two reversible transforms for strings and byte arrays, both keyed by a caller-supplied
 * salt that must match on both sides. The first derives an AES (Rijndael) key and IV from a fixed
 * passphrase and the salt with PBKDF2 (Rfc2898DeriveBytes), caches the configured RijndaelManaged
 * per salt, and pushes data through a CryptoStream, with text leaving as Base64. The CS methods
 * instead XOR the data with a key built by XORing a fixed string's UTF-16 bytes with the salt's
 * UTF-16 bytes. Applying that XOR twice restores the input, so their decrypt path reuses the
 * encrypt path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UniversalLib
{
    public static class AesEncryptor
    {
        /// <summary>
        /// Shared cache keyed by the salt string: the first call for a salt derives its key and IV,
        /// and later calls reuse that instance, so one salt always maps to the same key and IV.
        /// </summary>
        static Dictionary<string, RijndaelManaged> _aesAlgs = new Dictionary<string, RijndaelManaged>();

        public static string Encrypt(string text, string salt)
        {
            // Null or empty text gives an empty string, and Decrypt answers an empty string with
            // null, so "" round-trips to null.
            if (string.IsNullOrEmpty(text))
                return "";

            RijndaelManaged aesAlg = NewRijndaelManaged(salt);

            // Create an encryptor to perform the stream transform.
            var encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

            using (var msEncrypt = new MemoryStream())
            {
                // StreamWriter encodes as UTF-8 by default, which is what Decrypt's StreamReader
                // reads back.
                using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                using (var swEncrypt = new StreamWriter(csEncrypt))
                {
                    //Write all data to the stream.
                    swEncrypt.Write(text);
                    // The writer's buffered characters must reach the CryptoStream before
                    // FlushFinalBlock pads and writes the last block, or they would be left out of
                    // the ciphertext.
                    swEncrypt.Flush();
                    csEncrypt.FlushFinalBlock();
                }
                // Disposing the CryptoStream also closes msEncrypt, but MemoryStream.ToArray still
                // works on a closed stream, so the ciphertext is read here.
                return Convert.ToBase64String(msEncrypt.ToArray());
            }
        }

        public static byte[] EncryptBytes(byte[] data, string salt)
        {
            // Null gives null, but an empty array is still encrypted: with the default PKCS7
            // padding and 128-bit blocks it comes out as one 16-byte block.
            if (data == null)
                return null;

            RijndaelManaged aesAlg = NewRijndaelManaged(salt);
            var encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

            using (var msEncrypt = new MemoryStream())
            {
                using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                {
                    //Write all data to the stream.
                    csEncrypt.Write(data, 0, data.Length);
                    csEncrypt.FlushFinalBlock();
                }
                return msEncrypt.ToArray();
            }
        }

        public static string Decrypt(string cipherText, string salt)
        {
            // Base64 text always comes in groups of 4 characters, so a length that isn't a
            // multiple of 4 returns null instead of throwing; other malformed Base64 still throws
            // in FromBase64String.
            if (string.IsNullOrEmpty(cipherText) || cipherText.Length % 4 != 0)
                return null;

            byte[] cipher = Convert.FromBase64String(cipherText);
            RijndaelManaged aesAlg = NewRijndaelManaged(salt);

            // Create a decrytor to perform the stream transform.
            var decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

            // Create the streams used for decryption.
            using (var msDecrypt = new MemoryStream(cipher))
            {
                // The StreamReader pulls decrypted bytes through the CryptoStream and decodes them
                // as UTF-8, matching Encrypt's writer.
                using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                using (var srDecrypt = new StreamReader(csDecrypt))

                    // Read the decrypted bytes from the decrypting stream
                    // and place them in a string.
                    return srDecrypt.ReadToEnd();
            }
        }

        public static byte[] DecryptBytes(byte[] encData, string salt)
        {
            // Null gives null; otherwise ReadFully collects all of the decrypted output.
            if (encData == null)
                return null;

            RijndaelManaged aesAlg = NewRijndaelManaged(salt);

            // Create a decrytor to perform the stream transform.
            var decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

            // Create the streams used for decryption.
            using (var msDecrypt = new MemoryStream(encData))
            using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                return ReadFully(csDecrypt);
        }

        private static byte[] ReadFully(Stream input)
        {
            // Copies the stream in 16 * 1024 = 16384-byte chunks until Read returns 0, so the
            // output length doesn't have to be known beforehand.
            var buffer = new byte[16 * 1024];

            using (var ms = new MemoryStream())
            {
                int read;

                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }

                return ms.ToArray();
            }
        }

        private static RijndaelManaged NewRijndaelManaged(string salt)
        {
            // A null or empty salt returns null and caches nothing.
            if (string.IsNullOrEmpty(salt))
                return null;

            RijndaelManaged aesAlg;

            if (!_aesAlgs.TryGetValue(salt, out aesAlg))
            {
                byte[] saltBytes = Encoding.UTF8.GetBytes(salt);

                // The salt's UTF-8 bytes are the PBKDF2 salt, and Rfc2898DeriveBytes rejects salts
                // shorter than 8 bytes with an exception.
                var key = new Rfc2898DeriveBytes(InputKey, saltBytes);

                _aesAlgs[salt] = aesAlg = new RijndaelManaged();

                // Both GetBytes calls read one continuous derived stream, so the IV is the bytes
                // that follow the key. With RijndaelManaged's defaults (KeySize 256, BlockSize
                // 128) that is 32 key bytes, then 16 IV bytes. Swapping these two lines would
                // change both values, and existing ciphertext would no longer decrypt.
                aesAlg.Key = key.GetBytes(aesAlg.KeySize / 8);
                aesAlg.IV = key.GetBytes(aesAlg.BlockSize / 8);
            }

            return aesAlg;
        }

        const string CSKey = "CS_KEY_PLACEHOLDER";
        const string InputKey = "INPUT_KEY_PLACEHOLDER";

        public static string EncryptCS(string value, string salt)
        {
            // Encoding.Unicode gives 2 bytes per character, and the XORed bytes are then written
            // as Base64.
            return Convert.ToBase64String(EncryptBytesCS(Encoding.Unicode.GetBytes(value), salt));
        }

        public static byte[] EncryptBytesCS(byte[] value, string salt)
        {
            // A fresh key is built on every call, and its length is always the UTF-16 byte count
            // of CSKey, whatever the salt is.
            byte[] key = GetKey(Encoding.Unicode.GetBytes(CSKey), Encoding.Unicode.GetBytes(salt));

            // XORs in place with a key that repeats: byte i uses key[i % key.Length], so with a
            // 10-byte key byte 12 uses key[2]. The caller's array is modified and returned as the
            // result.
            for (var i = 0; i < value.Length; i++)
            {
                value[i] = (byte)(value[i] ^ key[i % key.Length]);
            }

            return value;
        }

        public static string DecryptCS(string value, string salt)
        {
            return GetString(Encoding.Unicode, DecryptBytesCS(Convert.FromBase64String(value), salt));
        }

        public static byte[] DecryptBytesCS(byte[] value, string salt)
        {
            // XOR is its own inverse, so decrypting is the same call as encrypting.
            return EncryptBytesCS(value, salt);
        }

        static string GetString(Encoding encoding, byte[] data)
        {
            return encoding.GetString(data, 0, data.Length);
        }

        static byte[] GetKey(byte[] key, byte[] salt)
        {
            // XORs the key array in place with the salt, repeating the salt cyclically; an empty
            // salt makes i % 0 throw DivideByZeroException.
            for (var i = 0; i < key.Length; i++)
            {
                key[i] = (byte)(key[i] ^ salt[i % salt.Length]);
            }

            return key;
        }
    }
}
