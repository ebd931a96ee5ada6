using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using DragonBones;

/// <summary>
/// Shared base of the writing scenes Write_1..Write_10 (Num1Manager..Num10Manager). The scene holds
/// "area1" (the tracing game), "area2" (the cards, with the CardManager), "parts" (the strokes),
/// "num" (the number character) and the "AudioEffects"/"AudioDub" sources. Flow: BaseStart plays the
/// intro, then BeginPlay; a finished game calls PlayNextArea, which slides area2 in and starts the
/// cards; when every card is done the number walks off and CompleteLevel goes back to the list.
/// The base uses no Unity message names (the subclasses declare Start, Update, OnDestroy and
/// iTweenOncomplete); its own tween callbacks reach it through iTweenComplete.
/// </summary>
public class BaseNumManager : MonoBehaviour
{
    protected GameObject area1;
    protected GameObject area2;
    protected GameObject parts;     // 笔画
    protected GameObject num;       // 数字角色
    protected UnityArmatureComponent armatureNum;
    protected AudioSource audioEffects;
    /// <summary>
    /// True while the intro plays; the subclasses ignore touches meanwhile.
    /// </summary>
    protected bool isTeaching;
    /// <summary>
    /// Set once the tracing game is finished; the subclasses then ignore touches and rewinds.
    /// </summary>
    protected bool playNextArea;

    private AudioSource audioDub;
    private int levelNum;           // 第几个数字，也是卡片的数量

    /// <summary>
    /// Called first from the subclass's Start. BeginPlay runs after the intro, so the subclass can
    /// finish its own setup after this call.
    /// </summary>
    protected void BaseStart(int levelNum)
    {
        this.levelNum = levelNum;
        area1 = GameObject.Find("area1");
        area2 = GameObject.Find("area2");
        parts = GameObject.Find("parts");
        num = GameObject.Find("num");
        armatureNum = num.GetComponent<UnityArmatureComponent>();
        armatureNum.AddEventListener(EventObject.COMPLETE, numEventHandler);
        audioEffects = GameObject.Find("AudioEffects").GetComponent<AudioSource>();
        audioDub = GameObject.Find("AudioDub").GetComponent<AudioSource>();
        playNextArea = false;

        // 开场：数字读出自己的名字，读完才开始玩
        isTeaching = true;
        PlayAudioDubAndCallback("common/dub_num" + levelNum, () =>
        {
            isTeaching = false;
            BeginPlay();
        });
    }

    /// <summary>
    /// The intro is over; the subclasses start their first step here.
    /// </summary>
    protected virtual void BeginPlay()
    {
    }

    /// <summary>
    /// Leaves the tracing game: area1 slides out to the left while area2 slides into its place;
    /// the "MoveBg" tween ends in completeMoveBg.
    /// </summary>
    protected IEnumerator PlayNextArea()
    {
        playNextArea = true;
        PlayNextAreaExtra();
        yield return new WaitForSeconds(0.5f);

        Vector3 area1Position = area1.transform.position;
        Vector3 offset = new Vector3(area2.transform.position.x - area1Position.x, 0f, 0f);
        iTweenUtil.MoveTo(area1, gameObject, area1Position - offset, 2f, 0f, string.Empty, iTween.EaseType.linear, iTween.LoopType.none);
        iTweenUtil.MoveTo(area2, gameObject, area2.transform.position - offset, 2f, 0f, "MoveBg", iTween.EaseType.linear, iTween.LoopType.none);
    }

    /// <summary>
    /// The number walks while the background moves.
    /// </summary>
    protected virtual void PlayNextAreaExtra()
    {
        armatureNum.animation.Play("2", -1);
        PlayAudioEffect("common/num_walk", false);
    }

    /// <summary>
    /// area2 is in place: the card game starts, one card for each unit of the number.
    /// </summary>
    protected virtual void completeMoveBg()
    {
        CardManager cardManager = area2.GetComponent<CardManager>();
        cardManager.studyNum = levelNum;
        cardManager.ActionItemComplete = ActionItemComplete;
        cardManager.ActionCompleteCard = ActionCompleteCard;
    }

    /// <summary>
    /// A card's number has shown; chooseItem is the "item" beside that card.
    /// </summary>
    protected virtual void ActionItemComplete(GameObject chooseItem)
    {
    }

    /// <summary>
    /// Every card is done.
    /// </summary>
    protected virtual void ActionCompleteCard()
    {
        MoveNumToEnd();
    }

    /// <summary>
    /// The number walks off to the right; the "MoveNumToEnd" tween ends the level.
    /// </summary>
    protected virtual void MoveNumToEnd()
    {
        armatureNum.animation.Play("2", -1);
        PlayAudioEffect("common/num_walk", false);
        Vector3 position = num.transform.position;
        iTweenUtil.MoveTo(num, gameObject, new Vector3(16f, position.y, position.z), 0f, 3, "MoveNumToEnd", iTween.EaseType.linear, iTween.LoopType.none);
    }

    /// <summary>
    /// Events of the number's armature.
    /// </summary>
    protected virtual void numEventHandler(string type, EventObject eventObject)
    {
    }

    /// <summary>
    /// The subclasses pass here every tween callback name they do not handle; names that are not
    /// the base's own are ignored.
    /// </summary>
    protected void iTweenComplete(string param)
    {
        if (param == "MoveBg")
        {
            completeMoveBg();
        }
        else if (param == "MoveNumToEnd")
        {
            CompleteLevel();
        }
    }

    /// <summary>
    /// 完成：回到数字列表（场景 Write）
    /// </summary>
    protected void CompleteLevel()
    {
        SceneManager.LoadScene("Write");
    }

    protected void PlayAudioEffect(string audioPath, bool loop = false)
    {
        this.PlayAudioEffect(audioEffects, audioPath, loop);
    }

    protected void PlayAudioDub(string audioPath, bool loop = false)
    {
        this.PlayAudioEffect(audioDub, audioPath, loop);
    }

    private void PlayAudioEffect(AudioSource audioSource, string audioPath, bool loop = false)
    {
        audioSource.Stop();
        audioSource.clip = Resources.Load<AudioClip>("Audios/" + audioPath);
        audioSource.loop = loop;
        audioSource.Play();
    }

    protected void PlayAudioDubAndCallback(string audioPath, Action callback)
    {
        this.PlayAudioEffectAndCallback(audioDub, audioPath, callback);
    }

    protected void PlayAudioEffectAndCallback(string audioPath, Action callback)
    {
        this.PlayAudioEffectAndCallback(audioEffects, audioPath, callback);
    }

    /// <summary>
    /// The callback fires after the clip length. It runs as a coroutine of this object, so a
    /// subclass's StopAllCoroutines cancels it.
    /// </summary>
    protected void PlayAudioEffectAndCallback(AudioSource audioSource, string audioPath, Action callback)
    {
        audioSource.Stop();
        audioSource.clip = Resources.Load<AudioClip>("Audios/" + audioPath);
        audioSource.loop = false;
        audioSource.Play();
        StartCoroutine(AudioEffectCallback(audioSource.clip.length, callback));
    }

    private IEnumerator AudioEffectCallback(float time, Action callback)
    {
        yield return new WaitForSeconds(time);
        callback();
    }
}
