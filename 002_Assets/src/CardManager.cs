/*
 * Handles a card-counting step: the player flips cards one at a time, and afterwards the revealed
 * numbers shrink away in order. A click on an object named "card" reaches OpenCard, which plays
 * the flip animation and chains three audio clips. When the flip finishes, CardEventHandler spawns
 * a number sprite, destroys the card and grows the sprite. iTweenOncomplete then hands the card's
 * "item" to ActionItemComplete. Once clickNum equals studyNum, BeginHideNum and HideNum shrink
 * num1, num2 and so on, then ActionCompleteCard fires. The flags playingAnim and playingDub block
 * new clicks until the tween and the voice chain both end.
 */
using DragonBones;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CardManager : MonoBehaviour
{
    [HideInInspector]
    public int studyNum = 0; // 需要學習的數量
    public Action ActionCompleteCard;// 完成所有卡片的學習
    public Action<GameObject> ActionItemComplete;
    /// <summary>
    /// Cards opened so far, starting at 1 after the first click; it names the voice clip, the
    /// number sprite and the num object. The hiding pass reuses it as the index of the number being
    /// hidden.
    /// </summary>
    private int clickNum; // 點擊次數
    private IList<GameObject> cardList;

    private GameObject clickCard;
    private GameObject chooseItem;

    public float numScale = 1f;
    public float numOffsetY = 1.17f;
    private bool playingAnim;


    private AudioSource audioEffects;
    private AudioSource audioDub;

    bool playingDub;
    // Use this for initialization
    void Start()
    {
        clickNum = 0;
        this.playingAnim = false;
        this.playingDub = false;
        // Both sources are found by scene object name, so Start throws if either object is
        // missing.
        audioEffects = GameObject.Find("AudioEffects").GetComponent<AudioSource>();
        audioDub = GameObject.Find("AudioDub").GetComponent<AudioSource>();


    }


    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {


            // A zero-length ray from the click point works as a point hit test on 2D colliders.
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit.collider != null)
            {
                if (hit.collider.gameObject.name == "card")
                {
                    this.OpenCard(hit.collider.gameObject);
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {


        }
    }

    /// <summary>
    /// 打開卡片
    /// </summary>
    /// <param name="card"></param>
    private void OpenCard(GameObject card)
    {
        // Clicks are ignored until the previous number tween and its voice chain have both
        // finished.
        if (this.playingAnim)
        {
            return;
        }
        if (this.playingDub)
        {
            return;
        }
        clickNum += 1;
        this.playingAnim = true;
        this.playingDub = true;
        clickCard = card;
        // 換出數字
        UnityArmatureComponent armature = card.GetComponent<UnityArmatureComponent>();

        // 播放數字翻轉動畫
        armature.animation.Play("2", -1);
        // The COMPLETE event for this card's armature leads to CardEventHandler once the flip
        // animation ends.
        armature.AddEventListener(EventObject.COMPLETE, CardEventHandler);
        // Each clip starts after the previous one's length has elapsed: click sound, then open
        // sound, then the counting voice. Only then is playingDub cleared.
        this.PlayAudioEffectAndCallback(audioEffects, "common/click_card", () =>
        {
            this.PlayAudioEffectAndCallback("common/open_card", () =>
                 {
                     // clickNum is read when this runs, after two clips; the playingDub guard
                     // keeps it unchanged meanwhile, so the third card plays dub_num3.
                     this.PlayAudioDubAndCallback("common/dub_num" + clickNum, () =>
                     {
                         playingDub = false;
                     });

                 });
        });
    }

    private void CardEventHandler(string type, EventObject eventObject)
    {
        if (type == EventObject.COMPLETE)
        {

            Sprite item = Resources.Load<Sprite>("Sprites/tipsnum" + clickNum);
            GameObject numObj = new GameObject("num" + clickNum);
            SpriteRenderer renderer = numObj.AddComponent<SpriteRenderer>();
            // The card's parent holds the "item" child and anchors the number.
            GameObject tips = clickCard.transform.parent.gameObject;
            renderer.sprite = item;
            numObj.transform.parent = this.gameObject.transform;
            // Places the number numOffsetY above the card's parent in this object's local space,
            // which is why the parent is set first.
            numObj.transform.localPosition = new Vector3(tips.transform.localPosition.x, tips.transform.localPosition.y + numOffsetY, 0);

            // The number starts at zero scale so the tween grows it.
            numObj.transform.localScale = new Vector3(0f, 0f, 0f);


            this.chooseItem = tips.transform.Find("item").gameObject;

            Destroy(this.clickCard);
            // When this 0.8 second tween ends, iTweenOncomplete receives "ShowNum".
            iTweenUtil.ScaleTo(numObj, this.gameObject, new Vector3(numScale, numScale, numScale), 0.8f, 0f, "ShowNum", iTween.EaseType.linear, iTween.LoopType.none);

        }
    }

    private void iTweenOncomplete(string param)
    {
        if (param == "ShowNum")
        {
            if (ActionItemComplete != null)
            {
                ActionItemComplete(chooseItem);
            }
            this.playingAnim = false;
            if (this.clickNum == this.studyNum)
            {
                StartCoroutine(BeginHideNum());
            }
        }
        else if (param == "HideNum")
        {
            if (clickNum == studyNum)
            {
                // Every number has been hidden, so the whole card step is reported as complete.
                ActionCompleteCard();
            }
            else
            {
                // Voices the next number and shrinks it; this repeats until clickNum is back at
                // studyNum.
                this.PlayAudioDub("common/dub_num" + (clickNum + 1));
                this.HideNum();
            }
        }
    }

    private IEnumerator BeginHideNum()
    {
        yield return new WaitForSeconds(0.5f);
        // Trace with studyNum 3: reset to 0, play dub_num1, and HideNum hides num1. Each "HideNum"
        // completion then plays the next voice and hides num2 and num3. At 3 it equals studyNum
        // and completion fires.
        this.clickNum = 0;
        // With a single card, the first voice is not replayed before hiding.
        if (this.studyNum != 1)
        {
            this.PlayAudioDub("common/dub_num" + (clickNum + 1));
        }
        this.HideNum();
    }

    private void HideNum()
    {

        this.clickNum += 1;
        // Finds the number by the name that CardEventHandler gave it.
        GameObject numObj = this.gameObject.transform.Find("num" + this.clickNum).gameObject;

        iTweenUtil.ScaleTo(numObj, this.gameObject, new Vector3(0f, 0f, 1f), 0.8f, 0f, "HideNum", iTween.EaseType.linear, iTween.LoopType.none);
    }

    private void PlayAudioEffect(string audioPath, bool loop = false)
    {
        this.PlayAudioEffect(audioEffects, audioPath, loop);
    }

    private void PlayAudioDub(string audioPath, bool loop = false)
    {
        this.PlayAudioEffect(audioDub, audioPath, loop);
    }

    /// <summary>
    /// Stopping first means each source plays only one clip at a time; a new clip cuts off the old
    /// one.
    /// </summary>
    private void PlayAudioEffect(AudioSource audioSource, string audioPath, bool loop = false)
    {
        audioSource.Stop();
        audioSource.clip = Resources.Load<AudioClip>("Audios/" + audioPath);
        audioSource.loop = loop;
        audioSource.Play();
    }

    private void PlayAudioDubAndCallback(string audioPath, Action callback)
    {
        this.PlayAudioEffectAndCallback(audioDub, audioPath, callback);
    }

    private void PlayAudioEffectAndCallback(string audioPath, Action callback)
    {
        this.PlayAudioEffectAndCallback(audioEffects, audioPath, callback);
    }

    private void PlayAudioEffectAndCallback(AudioSource audioSource, string audioPath, Action callback)
    {
        audioSource.Stop();
        audioSource.clip = Resources.Load<AudioClip>("Audios/" + audioPath);
        audioSource.Play();
        audioSource.loop = false;
        // The callback is timed by clip length in game time, not by the clip actually finishing.
        StartCoroutine(AudioEffectCallback(audioSource.clip.length, callback));

    }

    private IEnumerator AudioEffectCallback(float time, Action callback)
    {
        yield return new WaitForSeconds(time);
        callback();
    }
}
