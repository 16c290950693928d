using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// PlayerPrefs whose values are stored encrypted, so they cannot be read or edited on the device.
/// </summary>
public static class EncryptedPlayerPrefs
{
    public const string Key = "ENCRYPTED_PLAYER_PREFS_KEY_PLACEHOLDER";

    /// <summary>
    /// Stores the value as JSON, encrypted with Encryptor.
    /// </summary>
    public static void SetObject(string key, object value)
    {
        PlayerPrefs.SetString(key, Encryptor.Encrypt(JsonConvert.SerializeObject(value), Key));
    }
}
