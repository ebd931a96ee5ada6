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
            Object asset = Placeholder(path, systemTypeInstance);
            if (asset != null) s_cache[(systemTypeInstance, path)] = asset;
            return asset;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            Object[] all = LoadAll(path, typeof(T));
            var result = new T[all.Length];
            for (int i = 0; i < all.Length; i++) result[i] = (T)all[i];
            return result;
        }
        static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var list = new List<Object>();
            string prefix = path.TrimEnd('/') + "/";
            foreach (KeyValuePair<string, GameObject> p in Runtime.s_prefabs)
                if ((p.Key == path || p.Key.StartsWith(prefix)) && !p.Value.m_destroyed && systemTypeInstance.IsAssignableFrom(typeof(GameObject))) list.Add(p.Value);
            if (list.Count > 0 || systemTypeInstance == typeof(GameObject) || systemTypeInstance == typeof(Object)) return list.ToArray();
            for (int i = 0; i < PlaceholderSheetSize; i++) list.Add(Load(path + "_" + i, systemTypeInstance));
            return list.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.SetDone();
            return op;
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
