// Part of the Unity engine stand-in: particle effects (ParticleSystem, ParticleSystemRenderer); they only keep a playing flag.
namespace UnityEngine
{
    public sealed partial class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.isPlaying = true;
        }
        public void Stop()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.isPlaying = false;
        }
    }

    public sealed partial class ParticleSystemRenderer : Renderer { }
}
