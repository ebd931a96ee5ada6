/*
 * A bubble that is pushed in at a random angle, plays a random intro animation and sound, and
 * bursts when clicked or after 20 seconds. Awake picks one of four firework particle prefabs and
 * spawns a stopped copy as a child. Start runs showAction, which sets aniNum. The burst in
 * touching or in showAction then plays animation aniNum + 1. The shared isExploded flag lets only
 * the first of those two paths burst the bubble. Each burst raises effectFinishCount on Write_Pin
 * and Write_Pin_1 about 1.8 seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;


using UnityEngine;

public class BubbbleTouche : MonoBehaviour
{
    /// <summary>
    /// Armature on this object; its animations are named by number strings such as "3" and "4".
    /// </summary>
    DragonBones.UnityArmatureComponent ani;

    /// <summary>
    /// Intro animation number, always odd (1, 3, 5 or 7); the burst animation is the even number
    /// after it.
    /// </summary>
    private int aniNum;

    /// <summary>
    /// Set by whichever burst path runs first, so the sound, the animation and the counter
    /// increments happen once per bubble.
    /// </summary>
    bool isExploded;

    private ParticleSystem effect;
    private void Awake()
    {
        isExploded = false;
        ani = this.gameObject.GetComponent<DragonBones.UnityArmatureComponent>();
        // The int Range excludes its max, so x is -100..99 and y is 30..199, which means the push
        // always has an upward part.
        this.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-100, 100), UnityEngine.Random.Range(30, 200)));
        // Gives 0..3; 0 falls through to the default case, which picks yellow.
        int rand_num = UnityEngine.Random.Range(0, 4);
        switch (rand_num)
        {
            case 1:
                effect = Resources.Load<ParticleSystem>("Prefabs/FireworkGreen");
                break;
            case 2:
                effect = Resources.Load<ParticleSystem>("Prefabs/FireworkPurple");
                break;
            case 3:
                effect = Resources.Load<ParticleSystem>("Prefabs/FireworkRed");
                break;
            default:
                effect = Resources.Load<ParticleSystem>("Prefabs/FireworkYellow");
                break;
        }
        // Replaces the loaded prefab reference with a live copy at the bubble's position.
        effect = Instantiate(effect, this.transform.position, Quaternion.identity);
        // Parenting makes the effect move with the bubble; it stays stopped until the burst.
        effect.gameObject.transform.parent = this.transform;
        effect.Stop();

    }
    void Start()
    {


        StartCoroutine(showAction());


    }
    void OnMouseDown()
    {

        StartCoroutine(touching());

    }
    IEnumerator touching()
    {

        if (!isExploded)
        {
            isExploded = true;
            AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audios/gift/au_bubble"), new Vector3(0f, 0f, -10f));
            // For aniNum 5 this plays "6"; -1 leaves the loop count to the animation data.
            ani.animation.Play((aniNum + 1) + "", -1);
            // Turning off the body freezes the bubble in place while it bursts.
            ani.gameObject.GetComponent<Rigidbody2D>().simulated = false;
            yield return new WaitForSeconds(0.3f);
            effect.Play();
            yield return new WaitForSeconds(1.5f);
            Write_Pin.effectFinishCount++;
            Write_Pin_1.effectFinishCount++;
        }
        yield return null;

    }
    private IEnumerator showAction()
    {


        // 0..3 times 2 plus 1 gives 1, 3, 5 or 7.
        aniNum = UnityEngine.Random.Range(0, 4) * 2 + 1;
        ani.animation.Play(aniNum + "", -1);
        int audio_rand_num = UnityEngine.Random.Range(0, 5);
        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audios/gift/show_gift_" + audio_rand_num), new Vector3(0f, 0f, -5f));

        // If no click has burst the bubble within 20 seconds, it bursts itself the same way
        // touching does.
        yield return new WaitForSeconds(20f);
        if (!isExploded)
        {
            isExploded = true;
            AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audios/gift/au_bubble"), new Vector3(0f, 0f, -10f));
            ani.animation.Play((aniNum + 1) + "", -1);
            ani.gameObject.GetComponent<Rigidbody2D>().simulated = false;
            yield return new WaitForSeconds(0.3f);
            effect.Play();

            yield return new WaitForSeconds(1.5f);
            Write_Pin.effectFinishCount++;
            Write_Pin_1.effectFinishCount++;
        }
        yield return null;
    }
    // Update is called once per frame
    void Update()
    {
        Debug.Log(this.gameObject.transform.localEulerAngles.z);
        float angleZ = this.gameObject.transform.localEulerAngles.z;
        if (angleZ > 180)
        {
            // localEulerAngles reports 0..360, so 350 becomes -10 and the tilt check below is
            // symmetric.
            angleZ -= 360;
        }
        if (angleZ > 45 || angleZ < -45)
        {
            // Tilt beyond 45 degrees either way snaps the bubble upright.
            this.gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
    }
}
