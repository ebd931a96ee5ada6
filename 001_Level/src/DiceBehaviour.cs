/*
 * Drives one die through its turn: ShowDice grows it in place with gravity off, and the end of the
 * scale tween marks ShowEnd and starts a slow spin in Update. Throw switches gravity on and
 * applies random torque plus a fixed push, and Update then waits for the rigidbody to sleep before
 * ThrowEnd reads the upward face. At ThrowEnd the die hides itself and activates a separate
 * fractured object and explosion at its pose. Listeners learn of ShowEnd and ThrowEnd through
 * DiceStatusChange and read the face afterwards with GetDiceNumber.
 */
using UnityEngine;
using System;

public class DiceBehaviour : ILMonoBehaviour
{
    public enum DiceStatus
    {
        None,
        /// <summary>
        /// 开始渐变显示
        /// </summary>
        BeginShow,
        /// <summary>
        /// 渐变显示结束
        /// </summary>
        ShowEnd,
        /// <summary>
        /// 开始投掷
        /// </summary>
        BeginThrow,
        /// <summary>
        /// 投掷结束
        /// </summary>
        ThrowEnd
    }
    GameObject fractured;
    GameObject explosionSource;

    public DiceStatus Status { get; set; }
    /// <summary>
    /// Receives Status only at ShowEnd and ThrowEnd; BeginShow and BeginThrow are never sent.
    /// </summary>
    public Action<DiceStatus> DiceStatusChange;

    bool rotating;
    Rigidbody rigid;
    int diceNumber;

    AudioSource audioEffects;

    private void Start()
    {
        rotating = false;
        Status = DiceStatus.None;
        rigid = GetComponent<Rigidbody>();

        audioEffects = GameObject.Find("AudioEffects").GetComponent<AudioSource>();
        fractured = GetObjectParam<GameObject>("FracturedObject");
        explosionSource = GetObjectParam<GameObject>("ExplosionSource");
    }

    private void Update()
    {
        if (rotating)
        {
            transform.Rotate(0, -Time.deltaTime * 100, 0);
        }
        if (Status == DiceStatus.BeginThrow)
        {
            // Sleeping means the physics engine has judged the die at rest, so the face is read
            // only once it has settled.
            if (rigid.IsSleeping())
            {
                ThrowEnd();
            }
        }
    }


    ///////////////

    /// <summary>
    /// 显示骰子
    /// </summary>
    /// <param name="position"></param>
    public void ShowDice(Vector3 position)
    {
        gameObject.SetActive(true);

        // Gravity stays off so the die hangs at the given spot while it grows; the collider is
        // turned back on because ThrowEnd disables it.
        rigid.useGravity = false;
        GetComponent<BoxCollider>().enabled = true;

        transform.localPosition = position;
        transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        Status = DiceStatus.BeginShow;

        // Grows from 0.1 to full scale over one second; the ShowDice tag is what iTweenOncomplete
        // matches to end the show.
        iTweenUtil.ScaleTo(gameObject, gameObject, new Vector3(1, 1, 1), 1.0f, 0f, "ShowDice");
    }

    void iTweenOncomplete(string param)
    {
        if (param == "ShowDice")
        {
            Status = DiceStatus.ShowEnd;
            RotateDice();
            SendStatusChange();
        }
    }

    void RotateDice()
    {
        rotating = true;
    }

    public void Throw()
    {
        // A second click during a throw is ignored, so forces are not stacked.
        if (Status == DiceStatus.BeginThrow)
        {
            return;
        }
        Status = DiceStatus.BeginThrow;
        rotating = false;

        rigid.useGravity = true;
        int xForce = UnityEngine.Random.Range(-40, -1000);
        int yForce = UnityEngine.Random.Range(-40, -1000);
        int zForce = UnityEngine.Random.Range(-400, -1000);

        rigid.AddTorque(new Vector3(xForce, yForce, zForce), ForceMode.Impulse);
        rigid.AddForce(300f, 750, 0);
    }

    void ThrowEnd()
    {
        Status = DiceStatus.ThrowEnd;

        // The face is read before the object is deactivated, from the pose at which the body came
        // to rest.
        GetDiceCount();

        GetComponent<BoxCollider>().enabled = false;
        gameObject.SetActive(false);

        ShowFracture();

        // Sent last, so listeners get ThrowEnd only after the number is stored and the fracture is
        // shown.
        SendStatusChange();
    }

    public void ShowFracture()
    {
        fractured.transform.position = gameObject.transform.position;
        fractured.transform.rotation = gameObject.transform.rotation;
        fractured.SetActive(true);

        explosionSource.transform.position = fractured.transform.position;
        explosionSource.SetActive(true);

        PlayAudioEffect(audioEffects, "dispersedice.mp3");
    }
    //////////////

    void SendStatusChange()
    {
        if (DiceStatusChange != null)
        {
            DiceStatusChange(Status);
        }
    }

    void GetDiceCount()
    {
        int number = 0;
        // Each branch checks which local axis points most nearly up or down. The three axes are
        // unit length and orthogonal, so the squares of their y parts sum to 1 and the largest
        // lies at least about 0.577 from zero, which is past the 0.5 threshold. Opposite faces sum
        // to 7, for example up gives 5 and down gives 2. If no branch matches, the number is 0.
        if (transform.up.y > 0.5 && transform.up.y <= 1)
        {
            number = 5;
        }
        else if (transform.up.y < -0.5 && transform.up.y >= -1)
        {
            number = 2;
        }
        else if (transform.forward.y > 0.5 && transform.forward.y <= 1)
        {
            number = 1;
        }
        else if (transform.forward.y < -0.5 && transform.forward.y >= -1)
        {
            number = 6;
        }
        else if (transform.right.y > 0.5 && transform.right.y <= 1)
        {
            number = 4;
        }
        else if (transform.right.y < -0.5 && transform.right.y >= -1)
        {
            number = 3;
        }
        diceNumber = number;
    }

    public int GetDiceNumber()
    {
        return diceNumber;
    }

    protected void PlayAudioEffect(AudioSource audioSource, string audioPath, bool loop = false)
    {
        // The shared source is stopped and reloaded, so a new effect cuts off whatever it was
        // playing.
        audioSource.Stop();
        audioSource.clip = ResourcesUtil.Load<AudioClip>("Audios/" + audioPath);
        audioSource.loop = loop;
        audioSource.Play();
    }
}
