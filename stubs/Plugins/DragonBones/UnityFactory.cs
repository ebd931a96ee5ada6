// Stand-in for the DragonBones Unity factory: records loaded skeleton data by name and builds armature components.
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    public partial class UnityFactory
    {
        public static readonly UnityFactory factory = new UnityFactory();

        // Clear may run on a worker thread, so the records are locked and no engine object is touched there.
        private readonly object gate = new object();
        private readonly HashSet<string> dragonBonesData = new HashSet<string>();

        public void LoadDragonBonesData(string dragonBonesJSONPath, string name = null, float scale = 0.01f)
        {
            lock (gate)
            {
                dragonBonesData.Add(name ?? dragonBonesJSONPath);
            }
        }

        // atlases only draw the armatures, so nothing is kept
        public void LoadTextureAtlasData(string textureAtlasJSONPath, string name = null, float scale = 0f)
        {
        }

        /// <summary>A GameObject named after the armature with its component; null while no skeleton data is loaded.</summary>
        public UnityArmatureComponent BuildArmatureComponent(string armatureName)
        {
            lock (gate)
            {
                if (dragonBonesData.Count == 0)
                {
                    Debug.LogWarning("No armature data: " + armatureName);
                    return null;
                }
            }
            return new GameObject(armatureName).AddComponent<UnityArmatureComponent>();
        }

        public void Clear()
        {
            lock (gate)
            {
                dragonBonesData.Clear();
            }
        }
    }
}
