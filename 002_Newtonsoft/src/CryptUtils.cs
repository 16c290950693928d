using System;
using System.Security.Cryptography;
using System.Text;

public static class CryptUtils
{
    /// <summary>
    /// Checks the store's signature (SHA1 with RSA, base64) of the purchase data against the
    /// game's public key (base64 X.509). A key or signature that cannot be read fails the check.
    /// </summary>
    public static bool IsValidPurchase(string originalJson, string signature)
    {
        try
        {
            using (var rsa = RSA.Create())
            {
                rsa.ImportSubjectPublicKeyInfo(Convert.FromBase64String(AndroidBillingController.Key), out _);
                return rsa.VerifyData(Encoding.UTF8.GetBytes(originalJson), Convert.FromBase64String(signature),
                                      HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
            }
        }
        catch (FormatException)
        {
            return false;
        }
        catch (CryptographicException)
        {
            return false;
        }
    }
}
