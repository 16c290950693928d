// Stand-in for the Unity engine: Resources and PlayerPrefs. Resources reads JSON assets from the
// folder that EngineHost.ResourcesFolder names: a ScriptableObject asset is
// {"script": "<class>", "fields": {...}}, a prefab is {"name": "...", "components": [<same form>]}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> Cache = new Dictionary<string, Object>();

        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };

        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(EngineHost.ResourcesFolder ?? "", path + ".json");
            return File.Exists(file) ? AsType<T>(LoadAsset(file)) : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var folder = Path.Combine(EngineHost.ResourcesFolder ?? "", path);
            if (!Directory.Exists(folder))
                return new T[0];
            return Directory.GetFiles(folder, "*.json", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => AsType<T>(LoadAsset(f))).Where(a => a != null).ToArray();
        }

        static T AsType<T>(Object asset) where T : Object
        {
            var prefab = asset as GameObject;
            return prefab != null && typeof(Component).IsAssignableFrom(typeof(T)) ? prefab.GetComponent<T>() : asset as T;
        }

        static Object LoadAsset(string file)
        {
            file = Path.GetFullPath(file);
            Object asset;
            if (Cache.TryGetValue(file, out asset))
                return asset;
            var json = File.ReadAllText(file);
            using (var document = JsonDocument.Parse(json))
            {
                if (document.RootElement.TryGetProperty("components", out _))
                {
                    asset = BuildGameObject(json, false);
                    ((GameObject)asset).AssetJson = json;
                }
                else
                {
                    asset = CreateScript(document.RootElement);
                    asset.name = Path.GetFileNameWithoutExtension(file);
                }
            }
            return Cache[file] = asset;
        }

        internal static GameObject BuildGameObject(string json, bool inScene)
        {
            using (var document = JsonDocument.Parse(json))
            {
                var root = document.RootElement;
                var gameObject = new GameObject(root.GetProperty("name").GetString(), inScene);
                var components = root.GetProperty("components").EnumerateArray().Select(c => (Component)CreateScript(c)).ToList();
                foreach (var component in components)
                    gameObject.Attach(component, false);
                if (inScene)
                    foreach (var component in components)
                        EngineHost.Wake(component);
                return gameObject;
            }
        }

        static Object CreateScript(JsonElement element)
        {
            var name = element.GetProperty("script").GetString();
            var type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                .First(t => t.FullName == name && typeof(Object).IsAssignableFrom(t));
            JsonElement fields;
            return element.TryGetProperty("fields", out fields)
                ? (Object)fields.Deserialize(type, Options)
                : (Object)Activator.CreateInstance(type);
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        /// <summary>
        /// Does nothing: values are kept only in memory and vanish when the process ends, whereas
        /// Unity's Save writes them to disk.
        /// </summary>
        public static void Save()
        {
        }
    }
}
