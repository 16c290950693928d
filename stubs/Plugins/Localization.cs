// Stand-in for NGUI's Localization: the text for a key, read from Localization.json in the folder that
// EngineHost.ResourcesFolder names.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class Localization
{
    static string _loadedFrom;
    static Dictionary<string, string> _texts = new Dictionary<string, string>();

    /// <summary>
    /// The localized text, or null for a key that has none.
    /// </summary>
    public static string Get(string key)
    {
        var file = Path.Combine(EngineHost.ResourcesFolder ?? "", "Localization.json");
        if (_loadedFrom != file)
        {
            _texts = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
            _loadedFrom = file;
        }
        string text;
        return key != null && _texts.TryGetValue(key, out text) ? text : null;
    }
}
