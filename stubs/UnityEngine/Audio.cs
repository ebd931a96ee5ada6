// Part of the Unity engine stand-in: sound (AudioSource); nothing is heard.
namespace UnityEngine
{
    public sealed partial class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        public void Play() { }
        public void Stop() { }

        // plays a clip at a place through a temporary object that is removed after the clip's length
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource s = go.AddComponent<AudioSource>();
            s.clip = clip;
            s.Play();
            Object.Destroy(go, clip != null ? clip.length : 0f);
        }
    }
}
