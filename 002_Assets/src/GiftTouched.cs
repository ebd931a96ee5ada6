/*
 * A gift that is pushed in at a random angle, plays a random intro animation and sound, and bursts
 * when clicked or after 20 seconds. Awake spawns a stopped confetti particle effect as a child.
 * Start runs showAction, which picks an odd animation number. Either burst path plays the next
 * even animation, fires the confetti, raises effectFinishCount on Write_Pin and Write_Pin_1, and
 * then destroys the gift. The shared isExploded flag lets only the first path run.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class GiftTouched : MonoBehaviour
{
    DragonBones.UnityArmatureComponent ani;

    private int aniNum;

    bool isExploded;

    private ParticleSystem effect;
    private void Awake()
    {
        isExploded = false;
        ani = this.gameObject.GetComponent<DragonBones.UnityArmatureComponent>();
        // The int Range excludes its max, so x is -100..99 and y is 30..199, which means the push
        // always has an upward part.
        this.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-100, 100), UnityEngine.Random.Range(30, 200)));
        // Fixed at 1, so the switch always takes the confetti case.
        int rand_num = 1;


        switch (rand_num)
        {
            case 1:
                effect = Resources.Load<ParticleSystem>("Prefabs/ConfettiBlast_1");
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
        // Replaces the prefab reference with a live copy that follows the gift as a child and
        // stays stopped until the burst.
        effect = Instantiate(effect, this.transform.position, Quaternion.identity);
        effect.gameObject.transform.parent = this.transform;
        effect.Stop();

    }
    // Use this for initialization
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
            // Set before any wait, so a later click or the timeout path skips the burst.
            isExploded = true;
            AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audios/pin/au_pang"), new Vector3(0f, 0f, -10f));
            ani.animation.Play((aniNum + 1) + "", -1);
            // Turning off the body freezes the gift in place while it bursts.
            ani.gameObject.GetComponent<Rigidbody2D>().simulated = false;
            yield return new WaitForSeconds(0.3f);
            effect.Play();
            yield return new WaitForSeconds(1.5f);
            Write_Pin.effectFinishCount++;
            Write_Pin_1.effectFinishCount++;
            // Destroying the gift also removes the child confetti effect, about 1.8 seconds after
            // the burst began.
            Destroy(this.gameObject);
        }
        yield return null;

    }
    private IEnumerator showAction()
    {


        // 1..3 times 2 plus 1 gives 3, 5 or 7, so "1" is never used here; the burst animation is
        // aniNum + 1.
        aniNum = UnityEngine.Random.Range(1, 4) * 2 + 1;
        ani.animation.Play(aniNum + "", -1);
        int audio_rand_num = UnityEngine.Random.Range(0, 5);
        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audios/gift/show_gift_" + audio_rand_num), new Vector3(0f, 0f, -5f));

        // If no click has come within 20 seconds, the gift bursts itself the same way touching
        // does.
        yield return new WaitForSeconds(20f);
        if (!isExploded)
        {
            isExploded = true;
            AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audios/pin/au_pang"), new Vector3(0f, 0f, -10f));
            ani.animation.Play((aniNum + 1) + "", -1);
            ani.gameObject.GetComponent<Rigidbody2D>().simulated = false;
            yield return new WaitForSeconds(0.3f);
            effect.Play();

            yield return new WaitForSeconds(1.5f);
            Write_Pin.effectFinishCount++;
            Write_Pin_1.effectFinishCount++;
            Destroy(this.gameObject);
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
            // localEulerAngles reports 0..360, so 350 becomes -10 and the tilt check is symmetric.
            angleZ -= 360;
        }
        if (angleZ > 45 || angleZ < -45)
        {
            // Tilt beyond 45 degrees either way snaps the gift upright.
            this.gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
    }
}
