/*
 * Holds the behaviour shared by the two board characters, whose subclasses set the DragonBones
 * clip names in Awake. BeginPlay plays the begin-raise-hand clip; when it completes, the armature
 * holds the raise-hand clip and RoleCallback reports ShowDice. Throw plays the throw clip, then
 * returns to idle with a ThrowDice report. Move walks a path with a looping step sound; when the
 * tween completes, roleIndex takes the target square and RoleCallback reports HideNumber.
 */
using UnityEngine;
using System;
using DragonBones;

public class L2Role : ILMonoBehaviour
{
    public enum CallbackType
    {
        ShowDice,
        ThrowDice,
        HideNumber
    }

    /// <summary>
    /// The square the character stands on; it is reset to 0 whenever the object is enabled and
    /// changes only when a move completes.
    /// </summary>
    public int roleIndex { get; set; }

    public Action<CallbackType> RoleCallback;

    public Action ShowDiceCallback;
    public Action HideNumberCallback;

    protected string animIdle;
    protected string animWalk;
    protected string animBeginRaiseHand;
    protected string animRaiseHand;
    protected string animThrow;
    protected string animCelebrate;

    AudioSource audioEffects;

    GameObject anim;
    UnityArmatureComponent armature;

    /// <summary>
    /// Target square, kept from Move until the walk's tween completes.
    /// </summary>
    int endIndex;

    void OnEnable()
    {
        roleIndex = 0;
        audioEffects = GameObject.Find("AudioEffects").GetComponent<AudioSource>();
        anim = gameObject.transform.Find("anim").gameObject;
        armature = anim.GetComponent<UnityArmatureComponent>();
        // Completion events of every clip arrive here, and animationEventHandler picks the
        // relevant ones by clip name.
        armature.AddEventListener(EventObject.COMPLETE, animationEventHandler);
    }

    /// <summary>
    /// 开始扔骰子
    /// </summary>
    public void BeginPlay()
    {
        armature.animation.Play(animBeginRaiseHand);
    }

    /// <summary>
    /// 投掷
    /// </summary>
    public void Throw()
    {
        armature.animation.Play(animThrow);
    }

    /// <summary>
    /// 庆祝
    /// </summary>
    public void Celebrate()
    {
        armature.animation.Play(animCelebrate);
    }

    /// <summary>
    /// 播放移动动作
    /// </summary>
    public void Move(Vector3[] movePath, int index)
    {
        armature.animation.Play(animWalk);
        endIndex = index;
        // A single point goes through MoveTo and longer paths through MoveToPath; both end with
        // the MoveRoleComplete tag.
        if (movePath.Length == 1)
        {
            iTweenUtil.MoveTo(gameObject, gameObject, movePath[0], 0, 1.5f, "MoveRoleComplete");
        }
        else
        {
            iTweenUtil.MoveToPath(gameObject, gameObject, movePath, 0, 1.5f, "MoveRoleComplete");
        }

        // Looping walk sound, stopped when the move completes.
        PlayAudioEffect(audioEffects, "walk.mp3", true);
    }

    void iTweenOncomplete(string param)
    {
        if (param == "MoveRoleComplete")
        {
            audioEffects.Stop();
            armature.animation.Play(animIdle);
            // The new square is stored before HideNumber is reported, so the listener reads the
            // updated roleIndex.
            roleIndex = endIndex;

            HideNumber();
        }
    }

    void ShowDice()
    {
        if (RoleCallback != null)
        {
            RoleCallback(CallbackType.ShowDice);
        }
    }

    void HideNumber()
    {
        if (RoleCallback != null)
        {
            RoleCallback(CallbackType.HideNumber);
        }
    }

    void animationEventHandler(string type, EventObject eventObject)
    {
        if (type == EventObject.COMPLETE)
        {
            if (eventObject.animationState.name == animBeginRaiseHand)
            {
                armature.animation.Play(animRaiseHand);
                ShowDice();
            }
            else if (eventObject.animationState.name == animThrow)
            {
                if (RoleCallback != null)
                {
                    RoleCallback(CallbackType.ThrowDice);
                }
                armature.animation.Play(animIdle);
            }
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
