/*
 * Awake gives the rocket a random push and spawns one of four cluster fireworks as a stopped
 * child. showAction picks an odd appearance animation and plays a rocket sound. Either a tap
 * (touching) or the 20-second timer runs the burst: a sound, the next-numbered animation, and
 * frozen physics. The effect starts after 0.3 s, and 1.5 s later effectFinishCount rises on
 * Write_Pin and Write_Pin_1. Update resets any tilt past 45 degrees.
 */
using UnityEngine;
using System.Collections;
using DragonBones;

/// <summary>
/// A rocket bursts either on tap or automatically after 20 seconds, whichever comes first.
/// isExploded makes the burst run only once.
/// </summary>
public class RocketTouched : MonoBehaviour {
    private UnityArmatureComponent ani;
    private int aniNum;
    private bool isExploded;
    private ParticleSystem effect;

    void Awake()
    {
        isExploded = false;
        ani = gameObject.GetComponent<UnityArmatureComponent>();
        gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-100, 100), Random.Range(30, 200)));
        // Range(0,4) yields 0 to 3, and 0 falls to the default, so yellow, green, purple and red
        // each come up one time in four.
        switch (Random.Range(0, 4))
        {
            case 1:
                effect = Resources.Load<ParticleSystem>("Prefabs/FireworkGreenCluster");
                break;
            case 2:
                effect = Resources.Load<ParticleSystem>("Prefabs/FireworkPurpleCluster");
                break;
            case 3:
                effect = Resources.Load<ParticleSystem>("Prefabs/FireworkRedCluster");
                break;
            default:
                effect = Resources.Load<ParticleSystem>("Prefabs/FireworkYellowCluster");
                break;
        }
        // The scene copy replaces the prefab reference, follows the rocket as its child, and stays
        // stopped until the burst.
        effect = Instantiate(effect, transform.position, Quaternion.identity);
        effect.gameObject.transform.parent = transform;
        effect.Stop();

    }
	void Start () {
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
            AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audios/gift/au_pao"), new Vector3(0, 0, -10));
            ani.animation.Play((aniNum + 1) + "", -1);
            // Freezing the body keeps the rocket in place while the burst animation and effect
            // play.
            ani.gameObject.GetComponent<Rigidbody2D>().simulated = false;
            yield return new WaitForSeconds(0.3f);
            effect.Play();
            yield return new WaitForSeconds(1.5f);
            Write_Pin.effectFinishCount++;
            Write_Pin_1.effectFinishCount++;
        }
        yield return null;
    }

    IEnumerator showAction()
    {
        // Range(4,7) yields 4, 5 or 6, so aniNum is 9, 11 or 13, and the burst plays 10, 12 or 14.
        aniNum = Random.Range(4, 7) * 2 + 1;
        ani.animation.Play(aniNum + "", -1);
        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audios/gift/au_rocket_appear"), new Vector3(0, 0, -8));
        // The burst only runs here if no tap has set isExploded during the 20 s wait.
        yield return new WaitForSeconds(20);
        if (!isExploded)
        {
            isExploded = true;
            AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audios/gift/au_pao"), new Vector3(0, 0, -10));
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

	void Update () {
        Debug.Log(gameObject.transform.localEulerAngles.z);
        // z above 45 and below 315 means tilted past 45 degrees either side. For example, 300
        // snaps back to 0, while 20 is kept.
        if (gameObject.transform.localEulerAngles.z > 45 && gameObject.transform.localEulerAngles.z < 315)
        {
            gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
	}
}
