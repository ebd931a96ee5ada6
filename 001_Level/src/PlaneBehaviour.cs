/*
 * Plays a bounce sound on the shared effects source whenever an object named dice hits this plane,
 * cutting off any effect already playing.
 */
using UnityEngine;

public class PlaneBehaviour : MonoBehaviour
{
    AudioSource audioEffects;

    private void Start()
    {
        audioEffects = GameObject.Find("AudioEffects").GetComponent<AudioSource>();
    }

    private void Update()
    {
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.name == "dice")
        {
            PlayAudioEffect(audioEffects, "bouncedice.mp3");
        }
    }

    protected void PlayAudioEffect(AudioSource audioSource, string audioPath, bool loop = false)
    {
        audioSource.Stop();
        audioSource.clip = ResourcesUtil.Load<AudioClip>("Audios/" + audioPath);
        audioSource.loop = loop;
        audioSource.Play();
    }
}
