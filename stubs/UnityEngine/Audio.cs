// Part of the Unity engine stand-in: sound (AudioSource); nothing is heard, a clip "plays" for its length.
namespace UnityEngine
{
    public sealed partial class AudioSource : Behaviour
    {
        bool m_playing;
        double m_startTime;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        // a clip plays for its length (placeholder clips are 0 long); a looping one until stopped
        public bool isPlaying => m_playing && clip != null && (loop || Time.s_time < m_startTime + clip.length) && isActiveAndEnabled;

        public void Play()
        {
            m_playing = clip != null;
            m_startTime = Time.s_time;
        }
        public void Stop() => m_playing = false;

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
