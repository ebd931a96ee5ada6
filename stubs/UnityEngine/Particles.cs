// Part of the Unity engine stand-in: particle effects (ParticleSystem, ParticleSystemRenderer); nothing is drawn.
namespace UnityEngine
{
    public sealed partial class ParticleSystem : Component
    {
        public void Play() { }
        public void Stop() { }
    }

    public sealed partial class ParticleSystemRenderer : Renderer { }
}
