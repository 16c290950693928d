using System;
using System.Security.Cryptography;
using System.Text;

namespace FatalFightUniversalLib
{
    public static class CompactAccount
    {
        /// <summary>
        /// SHA-256 of the UTF-8 text, as lower-case hex.
        /// </summary>
        public static string ComputeSHAHash(string text)
        {
            using (var sha = SHA256.Create())
            {
                return Convert.ToHexString(sha.ComputeHash(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
            }
        }
    }
}
