/*
 * Awake pushes the gift with its Rigidbody2D and spawns its particle effect as a stopped child.
 * Start plays animation "1" with a random appearance sound. Whichever of touching and showAction
 * runs first does the burst. The burst plays a sound and animation "2", freezes physics, starts
 * the effect after 0.8 s, and 1.5 s later bumps effectFinishCount on Write_Pin and Write_Pin_1.
 * Update keeps the tilt within 45 degrees.
 */
using UnityEngine;
using System.Collections;
using DragonBones;

/// <summary>
/// A gift bursts either on tap or automatically after 20 seconds, whichever comes first. isExploded
/// makes the burst run only once.
/// </summary>
public class PaoTouched : MonoBehaviour {

    private UnityArmatureComponent ani;
    private int aniNum;
    private bool isExploded;
    private ParticleSystem effect;

    void Awake()
    {
        isExploded = false;
        ani = gameObject.GetComponent<UnityArmatureComponent>();
        // Integer Random.Range excludes its maximum, so the push is x in -100..99 and y in
        // 30..199.
        gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-100, 100), Random.Range(30, 200)));

        switch (1)
        {
            case 1:
                effect = Resources.Load<ParticleSystem>("Prefabs/ConfettiBlast");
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
        // The loaded prefab reference is replaced by its scene copy. Parenting the copy makes it
        // travel with the gift, and Stop holds it until the burst.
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
            // aniNum is 1 here, so this plays "2", the animation after the appearance one.
            ani.animation.Play((aniNum + 1) + "", -1);
            // Turning off simulation stops gravity and the initial push from carrying the gift
            // away while it bursts.
            ani.gameObject.GetComponent<Rigidbody2D>().simulated = false;
            yield return new WaitForSeconds(0.8f);
            effect.Play();
            yield return new WaitForSeconds(1.5f);
            Write_Pin.effectFinishCount++;
            Write_Pin_1.effectFinishCount++;
        }
        yield return null;
    }

    IEnumerator showAction()
    {
        aniNum = 1;
        ani.animation.Play(aniNum + "", -1);
        // Range(0,5) yields 0 to 4, which picks one of show_gift_0 to show_gift_4.
        int audio_rand_num = UnityEngine.Random.Range(0, 5);
        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audios/gift/show_gift_" + audio_rand_num), new Vector3(0, 0, -5));
        yield return new WaitForSeconds(20);
        if (!isExploded)
        {
            isExploded = true;
            AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audios/gift/au_pao"), new Vector3(0, 0, -10));
            ani.animation.Play((aniNum + 1) + "", -1);
            ani.gameObject.GetComponent<Rigidbody2D>().simulated = false;
            yield return new WaitForSeconds(0.8f);
            effect.Play();
            yield return new WaitForSeconds(1.5f);
            Write_Pin.effectFinishCount++;
            Write_Pin_1.effectFinishCount++;
        }
        yield return null;
    }

	void Update () {
        Debug.Log(gameObject.transform.localEulerAngles.z);
        // localEulerAngles.z lies in 0..360, so this range means tilted past 45 degrees either
        // way. For example, 50 is reset to 0, while 330 (that is, -30) is left alone.
        if (gameObject.transform.localEulerAngles.z > 45 && gameObject.transform.localEulerAngles.z < 315)
        {
            gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
	}
}
