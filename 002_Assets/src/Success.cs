/*
 * Plays the level-complete sequence and then removes itself. When the character's animation "1"
 * ends, its animation "2" loops and the star panel scales up. That tween's "ShowStar" end lights
 * the left star, and each star's animation end lights the next one while the star count allows;
 * otherwise Complete runs. Complete plays two voice clips and shrinks the character, then the
 * background and unearned stars are hidden and the earned stars fly to flyStarPosition. The last
 * earned star's arrival calls ActionComplete and destroys the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Success : MonoBehaviour {
    public GameObject successLele;
    public GameObject leftStarAnim;
    public GameObject centerStarAnim;
    public GameObject rightStarAnim;
    public GameObject leftStar;
    public GameObject centerStar;
    public GameObject rightStar;
    public GameObject successStar;
    /// <summary>
    /// Must be set before the character shrink ends, since FlyStar moves every earned star to this
    /// point.
    /// </summary>
    [HideInInspector] public Vector3 flyStarPosition;
    public GameObject bg;
    /// <summary>
    /// Invoked without a null check when the sequence ends, so a handler must be assigned before
    /// then.
    /// </summary>
    public Action ActionComplete;
    private AudioSource audioDub;
    private AudioSource audioEffect;
    private int star;
    void Start() {
        bg = gameObject.transform.Find("bg").gameObject;
        // Read once at start; every later branch compares against this count, which the code
        // treats as 0 to 3.
        star = LevelSceneHelper.Star;
        audioDub = GameObject.Find("AudioDub").GetComponent<AudioSource>();
        audioEffect = GameObject.Find("AudioEffect").GetComponent<AudioSource>();
        armatureLele = successLele.GetComponent<DragonBones.UnityArmatureComponent>();
        armatureLeftStar = leftStarAnim.GetComponent<DragonBones.UnityArmatureComponent>();
        armatureCenterStar = centerStarAnim.GetComponent<DragonBones.UnityArmatureComponent>();
        armatureRightStar = rightStarAnim.GetComponent<DragonBones.UnityArmatureComponent>();
        armatureLele.AddEventListener(DragonBones.EventObject.COMPLETE, leleEventHandler);
        armatureLeftStar.AddEventListener(DragonBones.EventObject.COMPLETE, leftStarHandler);
        armatureCenterStar.AddEventListener(DragonBones.EventObject.COMPLETE, centerStarHandler);
        armatureRightStar.AddEventListener(DragonBones.EventObject.COMPLETE, rightStarHandler);
    }

    // Update is called once per frame
    void Update() { }

    private DragonBones.UnityArmatureComponent armatureLele;
    private DragonBones.UnityArmatureComponent armatureLeftStar;
    private DragonBones.UnityArmatureComponent armatureCenterStar;
    private DragonBones.UnityArmatureComponent armatureRightStar;

    private void leleEventHandler(string type, DragonBones.EventObject eventObject) {
        switch (type) {
            case DragonBones.EventObject.COMPLETE:
                if (eventObject.animationState.name == "1") {
                    // playTimes 0 makes animation "2" loop in DragonBones. This handler reacts
                    // only when "1" ends, so the star chain starts once.
                    armatureLele.animation.Play("2", 0);
                    ShowStar();
                }
                break;
        }
    }

    private void leftStarHandler(string type, DragonBones.EventObject eventObject) {
        switch (type) {
            case DragonBones.EventObject.COMPLETE:
                if (eventObject.animationState.name == "2") {
                    // With star 1 the chain stops after the left star and goes to Complete; with 2
                    // or 3 the center star is lit next.
                    if (star > 1) {
                        Sprite img = Resources.Load<Sprite>("Sprites/success/success_star_center_on");
                        centerStar.GetComponent<SpriteRenderer>().sprite = img;
                        armatureCenterStar.animation.Play("2", -1);
                        PlayAudio(audioEffect, "Effect/main_effect_star2");
                    } else {
                        Complete();
                    }
                }
                break;
        }
    }

    private void centerStarHandler(string type, DragonBones.EventObject eventObject) {
        switch (type) {
            case DragonBones.EventObject.COMPLETE:
                if (eventObject.animationState.name == "2") {
                    // Likewise, star 3 goes on to light the right star, while star 2 ends the
                    // chain here.
                    if (star > 2) {
                        Sprite img = Resources.Load<Sprite>("Sprites/success/success_star_right_on");
                        rightStar.GetComponent<SpriteRenderer>().sprite = img;
                        armatureRightStar.animation.Play("2", -1);
                        PlayAudio(audioEffect, "Effect/main_effect_star3");
                    } else {
                        Complete();
                    }
                }
                break;
        }
    }

    private void rightStarHandler(string type, DragonBones.EventObject eventObject) {
        switch (type) {
            case DragonBones.EventObject.COMPLETE:
                if (eventObject.animationState.name == "2") {
                    Complete();
                }
                break;
        }
    }

    private void ShowStar() {
        // With zero stars Complete ends the sequence at once.
        if (star > 0) {
            iTweenUtil.ScaleTo(successStar, this.gameObject, new Vector3(1, 1, 1), 1, 0,"ShowStar", iTween.EaseType.linear, iTween.LoopType.none);
        } else {
            Complete();
        }
    }

    private void Complete() {
        if (star > 0) {
            PlayAudio(audioDub, "main_star" + star, () => {
                // Unity's integer Random.Range excludes the upper bound, so a is 1 or 2. For
                // example, star 2 plays "main_star2" and then "main_star2_1" or "main_star2_2".
                int a = UnityEngine.Random.Range(1, 3);
                PlayAudio(audioDub, "main_star" + star + "_" + a, ()=>{
                    // The shrink tween is named "HideLele", and its end leads to FlyStar.
                    iTweenUtil.ScaleTo(successLele, this.gameObject, new Vector3(0, 0, 0), 1, 0,"HideLele", iTween.EaseType.linear, iTween.LoopType.none);
                });
            });
        } else {
            // With zero stars nothing is hidden or flown: the end callback runs and the object is
            // destroyed straight away.
            CompleteFlyStar();
        }
    }

    /// <summary>
    /// Receives the names given to the iTweenUtil calls in this class; an unmatched name, such as
    /// the empty names of the scale tweens in FlyStar, does nothing.
    /// </summary>
    void iTweenOncomplete(string param) {
        if (param == "HideLele") {
            bg.SetActive(false);
            // Hides the stars that were not earned before the earned ones fly; for example, star 1
            // hides both the right and the center star.
            if (star < 3) {
                rightStar.SetActive(false);
            }
            if (star < 2) {
                centerStar.SetActive(false);
            }
            FlyStar();
        } else if (param == "ShowStar") {
            if (star > 0) {
                Sprite img = Resources.Load<Sprite>("Sprites/success/success_star_left_on");
                leftStar.GetComponent<SpriteRenderer>().sprite = img;
                armatureLeftStar.animation.Play("2", -1);
                PlayAudio(audioEffect, "Effect/main_effect_star1");
            }
        } else if (param == "flyLeftStar") {
            // Each arrival is checked against the count, so only the last earned star ends the
            // sequence. For example, star 2 ignores "flyLeftStar" and finishes on "flyCenterStar".
            if (star == 1) {
                CompleteFlyStar();
            }
        } else if (param == "flyCenterStar") {
            if (star == 2) {
                CompleteFlyStar();
            }
        } else if (param == "flyRightStar") {
            if (star == 3) {
                CompleteFlyStar();
            }
        }
    }

    private void CompleteFlyStar() {
        ActionComplete();
        Destroy(this.gameObject);
    }

    private void FlyStar() {
        if (star > 0) {
            // Every earned star moves and shrinks to 0.3 scale over the same 0.5 seconds with no
            // delay, so they arrive together.
            iTweenUtil.MoveTo(leftStar, this.gameObject, flyStarPosition, 0.5f, 0, "flyLeftStar", iTween.EaseType.linear, iTween.LoopType.none);
            iTweenUtil.ScaleTo(leftStar, this.gameObject, new Vector3(0.3f, 0.3f, 0), 0.5f, 0, string.Empty, iTween.EaseType.linear, iTween.LoopType.none);
        }

        if (star > 1) {
            iTweenUtil.MoveTo(centerStar, this.gameObject, flyStarPosition, 0.5f, 0, "flyCenterStar", iTween.EaseType.linear, iTween.LoopType.none);
            iTweenUtil.ScaleTo(centerStar, this.gameObject, new Vector3(0.3f, 0.3f, 0), 0.5f, 0, string.Empty, iTween.EaseType.linear, iTween.LoopType.none);
        }

        if (star > 2) {
            iTweenUtil.MoveTo(rightStar, this.gameObject, flyStarPosition, 0.5f, 0, "flyRightStar", iTween.EaseType.linear, iTween.LoopType.none);
            iTweenUtil.ScaleTo(rightStar, this.gameObject, new Vector3(0.3f, 0.3f, 0), 0.5f, 0, string.Empty, iTween.EaseType.linear, iTween.LoopType.none);
        }
    }

    private void PlayAudio(AudioSource audioSource, string audioPath, Action callback = null) {
        // The source is stopped before its clip is swapped, so a new clip cuts off the one that
        // was playing.
        audioSource.Stop();
        audioSource.clip = Resources.Load<AudioClip>("Audios/" + audioPath);
        audioSource.Play();
        if (callback != null) {
            // The callback waits for the clip's full length, which is how the voice clips in
            // Complete play one after the other.
            StartCoroutine(AudioEffectCallback(audioSource.clip.length, callback));
        }
    }

    private IEnumerator AudioEffectCallback(float time, Action callback) {
        yield return new WaitForSeconds(time);
        callback();
    }
}
