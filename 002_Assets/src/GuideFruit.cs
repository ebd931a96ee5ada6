/*
 * Moves one character with DragonBones animations and looping sound effects, as coroutines a
 * caller can yield on. Jump and JumpToBoat play a take-off animation to its end, move with a
 * looped jump sound, then play a landing animation. Walk and WalkForBoat play a given animation,
 * set the sorting order and move with a looped walk sound. Start creates the AudioSource and
 * caches the armature, so these coroutines depend on Start having run.
 */
using UnityEngine;
using System.Collections;
using DragonBones;
using System;

public class GuideFruit : MonoBehaviour
{
    private AudioSource audioEffects;
    UnityArmatureComponent armature;
    // Start is called before the first frame update
    void Start()
    {
        // A source of its own lets this character loop a sound and stop it without touching other
        // sources.
        audioEffects = gameObject.AddComponent<AudioSource>();
        audioEffects.playOnAwake = false;
        audioEffects.loop = false;
        armature = gameObject.GetComponent<UnityArmatureComponent>();
    }

    public IEnumerator Jump(Vector3 position)
    {
        armature.animation.Play("3", -1);
        // Waiting lastAnimationState.totalTime lets take-off animation "3" finish before the move
        // starts.
        yield return new WaitForSeconds(armature.animation.lastAnimationState.totalTime);
        armature.animation.Play("4", -1);
        // Looping keeps the jump sound playing for the whole move until the Stop after it.
        PlayAudio(audioEffects, "Guide/guide_jump", null, true);
        yield return new WaitForMoveTo(gameObject, gameObject, position, 0f, 3, "", iTweenCustom.EaseType.linear, iTweenCustom.LoopType.none);
        armature.animation.Play("5", -1);
        audioEffects.Stop();
        yield return new WaitForSeconds(armature.animation.lastAnimationState.totalTime);
    }

    public IEnumerator Walk(string animName, Vector3 position, int sortingOrder)
    {
        armature.animation.Play(animName, -1);
        armature.sortingOrder=sortingOrder;
        PlayAudio(audioEffects, "Guide/guide_walk", null, true);
        yield return new WaitForMoveTo(gameObject, gameObject, position, 0f, 3, "", iTweenCustom.EaseType.linear, iTweenCustom.LoopType.none);
        audioEffects.Stop();
        // Walk ends by starting animation "6" and returns without waiting for it.
        armature.animation.Play("6", -1);
    }

    public IEnumerator JumpToBoat(Vector3 position)
    {
        armature.animation.Play("9", -1);
        yield return new WaitForSeconds(armature.animation.lastAnimationState.totalTime);
        armature.animation.Play("10", -1);
        PlayAudio(audioEffects, "Guide/guide_jump", null, true);
        yield return new WaitForMoveTo(gameObject, gameObject, position, 0f, 3, "", iTweenCustom.EaseType.linear, iTweenCustom.LoopType.none);
        // After landing, it waits out "11", then plays "1" and waits out that too, so the caller
        // resumes only once both have finished.
        armature.animation.Play("11", -1);
        audioEffects.Stop();
        yield return new WaitForSeconds(armature.animation.lastAnimationState.totalTime);
        armature.animation.Play("1", -1);
        yield return new WaitForSeconds(armature.animation.lastAnimationState.totalTime);
    }

    public IEnumerator WalkForBoat(string animName, Vector3 position, int sortingOrder)
    {
        armature.animation.Play(animName, -1);
        armature.sortingOrder = sortingOrder;
        PlayAudio(audioEffects, "Guide/guide_walk", null, true);
        yield return new WaitForMoveTo(gameObject, gameObject, position, 0f, 3, "", iTweenCustom.EaseType.linear, iTweenCustom.LoopType.none);
        // Unlike Walk, it starts no animation afterwards, so animName keeps playing.
        audioEffects.Stop();
    }


    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Replaces the source's clip with "Audios/" + audioPath and plays it; the loop flag is set
    /// only after Stop, and a callback, if given, runs after one clip length.
    /// </summary>
    private void PlayAudio(AudioSource audioSource, string audioPath, Action callback = null, bool loop = false)
    {
        audioSource.loop = false;
        audioSource.Stop();
        audioSource.clip = Resources.Load<AudioClip>("Audios/" + audioPath);
        audioSource.loop = loop;
        audioSource.Play();
        if (callback != null)
        {
            StartCoroutine(AudioEffectCallback(audioSource.clip.length, callback));
        }
    }

    IEnumerator AudioEffectCallback(float time, Action callback)
    {
        yield return new WaitForSeconds(time);
        callback();
    }
}
