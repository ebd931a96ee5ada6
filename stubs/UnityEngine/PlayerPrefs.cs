// Part of the Unity engine stand-in: saved settings (PlayerPrefs), kept in a JSON file under Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static partial class PlayerPrefs
    {
        // value kinds: 'i' int, 'f' float, 's' string
        static Dictionary<string, KeyValuePair<char, string>> s_values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, KeyValuePair<char, string>> Values
        {
            get
            {
                if (s_values != null) return s_values;
                s_values = new Dictionary<string, KeyValuePair<char, string>>();
                if (File.Exists(FilePath))
                {
                    var stored = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath));
                    foreach (KeyValuePair<string, string[]> p in stored)
                        s_values[p.Key] = new KeyValuePair<char, string>(p.Value[0][0], p.Value[1]);
                }
                return s_values;
            }
        }

        static void Set(string key, char kind, string value)
        {
            Values[key] = new KeyValuePair<char, string>(kind, value);
            // Each change rewrites the whole file at once, while Unity keeps changes in memory
            // until PlayerPrefs.Save or application quit.
            Save();
        }

        static bool TryGet(string key, char kind, out string value)
        {
            value = null;
            if (!Values.TryGetValue(key, out KeyValuePair<char, string> v) || v.Key != kind) return false;
            value = v.Value;
            return true;
        }

        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, 's', value ?? "");
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => TryGet(key, 'i', out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue) => TryGet(key, 'f', out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => TryGet(key, 's', out string v) ? v : defaultValue;

        // written through on every change
        static void Save()
        {
            var stored = new Dictionary<string, string[]>();
            foreach (KeyValuePair<string, KeyValuePair<char, string>> p in Values)
                stored[p.Key] = new[] { p.Value.Key.ToString(), p.Value.Value };
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(stored));
        }

        internal static void ClearCache() => s_values = null;
    }

    public static partial class EngineDriver
    {
        static partial void ResetStorage() => PlayerPrefs.ClearCache();
    }
}
