// Part of the Unity engine stand-in: AssetBundle. Bundle files are not read; their assets come from the engine's prefab registry or are blank art.
using System;

namespace UnityEngine
{
    public partial class AssetBundle : Object
    {
        private const string ResourcesPrefix = "Assets/Resources/";

        internal AssetBundle(string bundleName)
        {
            name = bundleName;
        }

        /// <summary>
        /// A GameObject is the prefab registered under the asset name (or that name without
        /// "Assets/Resources/" and the extension); other types load as Resources gives them.
        /// </summary>
        public T LoadAsset<T>(string name) where T : Object
        {
            if (m_destroyed)
            {
                throw new NullReferenceException("The AssetBundle '" + this.name + "' has been unloaded.");
            }
            if (typeof(T) == typeof(GameObject))
            {
                return EngineDriver.FindPrefab(name) as T;
            }
            string resourcePath = name.StartsWith(ResourcesPrefix, StringComparison.Ordinal) ? name.Substring(ResourcesPrefix.Length) : name;
            int dot = resourcePath.LastIndexOf('.');
            if (dot > resourcePath.LastIndexOf('/'))
            {
                resourcePath = resourcePath.Substring(0, dot);
            }
            return Resources.Load<T>(resourcePath);
        }

        /// <summary>
        /// The bundle is destroyed, as in Unity. The assets it handed out are shared with Resources
        /// and the prefab registry here, so they are kept.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            DestroyImmediate(this);
        }
    }
}
