/*
 * Drives the main menu canvas. On Start it finds the popup canvas and two audio sources by name,
 * stretches itself to the scaled screen, and shows or hides the VIP controls by the stored
 * auditing flag. It then fills in the user ID and lesson progress and asks the server, at most
 * once per day of year, whether the user is VIP. Button handlers load other scenes or build
 * prefabs under CanvasPopup. Voice lines go through PlayAudio, whose optional callback fires after
 * the clip's length so clips can be chained.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Client.Platform;

public class CanvasMain: MonoBehaviour
{
    public GameObject btnVip;
    /// <summary>
    /// Found by name in Start; popup prefabs are parented here, so Start must have run before any
    /// click handler that builds a popup.
    /// </summary>
    private GameObject canvasPopup;
    public Image imgUserVip;
    public Text textUserId;
    public Text textUserLesson;

    private AudioSource audioEffects;
    private AudioSource audioDub;

    /// <summary>
    /// ClickPanelUser builds a clip name from this value, so it must be current, through
    /// RefreshUserInfo or UpdateProgressText, before that click.
    /// </summary>
    private int studyLevel;

    /// Use this for initialization
    void Start ()
    {
        this.canvasPopup = GameObject.Find("CanvasPopup");
        this.audioEffects = GameObject.Find("AudioEffect").GetComponent<AudioSource>();
        this.audioDub = GameObject.Find("AudioDub").GetComponent<AudioSource>();

        //背景适配
        float scaleFactor = ApplicationUtil.GetScaleFactor();
        gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width * scaleFactor, Screen.height * scaleFactor);
        // Half the gap between the design width and the scaled screen width; e.g. design width
        // 1920 and scaled width 2160 give -120, so the x position becomes 1.2.
        float difference = (ApplicationUtil.DesignWidth - Screen.width * scaleFactor) / 2f;
        gameObject.GetComponent<RectTransform>().localPosition = new Vector3(-difference / 100, 0, 0);

        this.RefreshUserInfo();
        // GetInt returns 0 when the key is missing, so only a stored 1 hides the VIP button and
        // badge.
        int isAuditing = PlayerPrefs.GetInt(UserDefaultKey.Auditing);
        if (isAuditing == 1)
        {
            btnVip.SetActive(false);
            imgUserVip.gameObject.SetActive(false);
        }
        else
        {
            btnVip.SetActive(true);
            imgUserVip.gameObject.SetActive(true);
        }

        this.CheckVip();
    }

    public void RefreshUserInfo()
    {
        // Only switches to the "on" sprites; the "off" sprites are set only by CheckVip.
        if (Membership.Instance.CurLoginUser.IsVip)
        {
            this.UpdateVip();
        }
        textUserId.text = string.Format("ID:{0}", Membership.Instance.UserId);
        studyLevel = ProgressService.getInstance().StudyingLevel();
        this.UpdateProgressText();
    }

    public void CheckVip()
    {
        // The stored default of -1 never matches a day of year, so the first run always asks the
        // server. The day is saved only when the request succeeds, so a failed call is retried on
        // the next CheckVip.
        int day = DateTime.Now.DayOfYear;
        int dayRecord = PlayerPrefs.GetInt(UserDefaultKey.DayOfCheckVip, -1);
        if (day == dayRecord)
        {
            return;
        }
        Debug.Log("CheckVip");
        UserApi userApi = new UserApi();
        StartCoroutine(userApi.CheckVip((bool isOk,string msg,CheckVipInfo checkVipInfo)=> {
            if (isOk)
            {
                // A response for a different user leaves the VIP flag and sprites unchanged, but
                // the day is still recorded below.
                if(Membership.GetInstance().UserId == checkVipInfo.UserId)
                {
                    Membership.Instance.CurLoginUser.IsVip =  checkVipInfo.IsVip;
                    if (checkVipInfo.IsVip)
                    {
                        Sprite spVip = Resources.Load<Sprite>("Sprites/main/main_vip_on");
                        btnVip.GetComponent<Image>().sprite = spVip;

                        Sprite spUserVip = Resources.Load<Sprite>("Sprites/main/main_user_vip_on");
                        this.imgUserVip.sprite = spUserVip;
                    }
                    else
                    {
                        Sprite spVip = Resources.Load<Sprite>("Sprites/main/main_vip_off");
                        btnVip.GetComponent<Image>().sprite = spVip;

                        Sprite spUserVip = Resources.Load<Sprite>("Sprites/main/main_user_vip_off");
                        this.imgUserVip.sprite = spUserVip;
                    }
                }
                PlayerPrefs.SetInt(UserDefaultKey.DayOfCheckVip, day);
            }
        }));
    }

    public void OnClickWrite()
    {
        PackageSceneHelper.LoadScene("Write");
        LoadingCtrl.getInstance().GoLoading();
    }

    public void OnClickTeaching()
    {
        PackageSceneHelper.LoadScene("Teaching");
        LoadingCtrl.getInstance().GoLoading();
    }

    public void OnClickSetting()
    {
        this.PlayAudio(audioDub, "main_setting");
        // The settings popup is only built inside the callback passed to ShowParentalgate.
        GameManager.Instance.ShowParentalgate(() =>
        {
            GameObject obj = Resources.Load<GameObject>("Prefabs/setting/Setting");
            GameObject setting = GameObject.Instantiate(obj);
            // Assigning parent keeps world placement, so the zero offsets and unit scale below
            // reset the popup to fill CanvasPopup.
            setting.transform.parent = this.canvasPopup.transform;
            RectTransform rectTransform = setting.GetComponent<RectTransform>();
            rectTransform.offsetMin = new Vector2(0, 0);
            rectTransform.offsetMax = new Vector2(0, 0);
            rectTransform.localScale = new Vector3(1, 1, 1);
        }, null);
    }

    public void OnClickVip()
    {
        if (!Membership.Instance.CurLoginUser.IsVip)
        {
            this.ShowVip();
        }else
        {
            GameObject obj = Resources.Load<GameObject>("Prefabs/main/PanelVipIsBuy");
            GameObject setting = GameObject.Instantiate(obj);
            setting.transform.parent = this.canvasPopup.transform;
            RectTransform rectTransform = setting.GetComponent<RectTransform>();
            rectTransform.offsetMin = new Vector2(0, 0);
            rectTransform.offsetMax = new Vector2(0, 0);
            rectTransform.localScale = new Vector3(1, 1, 1);
        }
    }

    public void ShowVip()
    {
        GameObject obj = Resources.Load<GameObject>("Prefabs/main/PanelVip");
        GameObject setting = GameObject.Instantiate(obj);
        setting.transform.parent = this.canvasPopup.transform;
        RectTransform rectTransform = setting.GetComponent<RectTransform>();
        rectTransform.offsetMin = new Vector2(0, 0);
        rectTransform.offsetMax = new Vector2(0, 0);
        rectTransform.localScale = new Vector3(1, 1, 1);

        // Random.Range with ints excludes the upper bound, so num is 1 or 2 and the clip is
        // main_vip1 or main_vip2.
        int num = UnityEngine.Random.Range(1, 3);
        this.PlayAudio(audioDub, "main_vip" + num);
    }

    public void UpdateVip()
    {
        Sprite spVip = Resources.Load<Sprite>("Sprites/main/main_vip_on");
        btnVip.GetComponent<Image>().sprite = spVip;
        Sprite spUserVip = Resources.Load<Sprite>("Sprites/main/main_user_vip_on");
        this.imgUserVip.sprite = spUserVip;
    }

    public void UpdateProgressText()
    {
        studyLevel = ProgressService.getInstance().StudyingLevel();
        string chineseNum = ApplicationUtil.GetChineseNum(studyLevel);
        textUserLesson.text = string.Format("进度：第{0}关", chineseNum);
    }

    // 关卡进度
    public void ClickPanelUser()
    {
        // Three clips play in a chain, each starting after the previous clip's length has elapsed.
        // First comes main_studylevel, then the lesson clip for studyLevel (e.g. main_lessson3),
        // then one of main_studylevel2_1 to main_studylevel2_4, since Range(1, 5) yields 1 to 4.
        this.PlayAudio(audioDub, "main_studylevel",()=> {
            PlayAudio(audioDub, "main_lessson" + studyLevel, () => {
                int randomIndex = UnityEngine.Random.Range(1, 5);
                this.PlayAudio(audioDub, "main_studylevel2_"+ randomIndex);
            });
        });
    }

    // 播放音频段
    private void PlayAudio(AudioSource audioSource, string audioPath, Action callback = null)
    {
        // Stopping first lets a new clip cut off whatever the source was playing; a callback
        // coroutine already started for an earlier clip keeps running.
        audioSource.Stop();
        audioSource.clip = Resources.Load<AudioClip>("Audios/" + audioPath);
        audioSource.Play();

        if (callback != null)
        {
            this.StartCoroutine(this.AudioEffectCallback(audioSource.clip.length, callback));
        }
    }

    // 回调
    private IEnumerator AudioEffectCallback(float time, Action callback)
    {
        yield return new WaitForSeconds(time);
        callback();
    }
}
