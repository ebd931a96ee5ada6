// Part of the Unity engine stand-in: Resources loading; prefabs come from EngineDriver.CreatePrefab, art loads as blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static partial class Resources
    {
        // a sprite sheet that is not in the repository loads as this many blank frames
        internal const int PlaceholderSheetSize = 64;
        static readonly Dictionary<(Type, string), Object> s_cache = new Dictionary<(Type, string), Object>();

        internal static void ClearCache() => s_cache.Clear();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            GameObject prefab = EngineDriver.FindPrefab(path);
            if (prefab != null && systemTypeInstance.IsAssignableFrom(typeof(GameObject))) return prefab;
            if (systemTypeInstance == typeof(GameObject) || typeof(Component).IsAssignableFrom(systemTypeInstance))
                return prefab != null ? prefab.GetComponent(systemTypeInstance) : null;
            if (systemTypeInstance == typeof(Object)) return null;
            if (s_cache.TryGetValue((systemTypeInstance, path), out Object cached) && !cached.m_destroyed) return cached;
            // A path with no asset still gives a blank sprite, texture, clip, text asset or
            // material named after it, while Unity's Resources.Load returns null when nothing is
            // at the path.
            Object asset = Placeholder(path, systemTypeInstance);
            if (asset != null) s_cache[(systemTypeInstance, path)] = asset;
            return asset;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            string prefix = path.TrimEnd('/') + "/";
            foreach (KeyValuePair<string, GameObject> p in Runtime.s_prefabs)
                if ((p.Key == path || p.Key.StartsWith(prefix)) && !p.Value.m_destroyed && p.Value is T t) list.Add(t);
            if (list.Count > 0 || typeof(T) == typeof(GameObject) || typeof(T) == typeof(Object)) return list.ToArray();
            // With nothing at the path, the result holds PlaceholderSheetSize entries from
            // Load<T>, while Unity's LoadAll returns an empty array. Each entry is null when T has
            // no placeholder.
            for (int i = 0; i < PlaceholderSheetSize; i++) list.Add(Load<T>(path + "_" + i));
            return list.ToArray();
        }

        // A blank asset named after the last path segment; a TextAsset reads Data/Resources/<path>.* when such a file exists.
        static Object Placeholder(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            Object asset;
            if (type == typeof(Sprite))
            {
                var tex = new Texture2D(100, 100) { name = name };
                asset = Sprite.Create(tex, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
            }
            else if (type == typeof(Texture2D) || type == typeof(Texture)) asset = new Texture2D(100, 100);
            else if (type == typeof(AudioClip)) asset = new AudioClip();
            else if (type == typeof(TextAsset)) asset = LoadText(path);
            else if (type == typeof(Material)) asset = new Material();
            else return null;
            asset.name = name;
            return asset;
        }

        static TextAsset LoadText(string path)
        {
            string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Path.GetFileName(path);
            if (Directory.Exists(dir))
                foreach (string f in Directory.GetFiles(dir, file + ".*"))
                    return new TextAsset(File.ReadAllBytes(f));
            return new TextAsset("");
        }
    }
}
