/*
 * Draws one level button on the main map and, when it is clicked, decides whether that level may
 * start, gets its resources ready and hands over to the loading screen. Start reads the level
 * number from the object's name, loads the saved progress and calls ShowView, which sets the icon,
 * the title, the unlocked background and the stars. After a level is finished, Main calls
 * ShowStarForComplete, which lights the newly earned stars one by one and then invokes
 * ShowStarComplete. A click plays the level's voice clip, then runs EnterLevel: CheckPermissions,
 * an optional download and unzip queue, and finally OnQueueComplete, which picks the videos and
 * the scene to load.
 */
using DataBase;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class LevelItem : MonoBehaviour
{
    // 关卡按钮
    public Button btnLevel;
    // 关卡标题文本
    public Text textLevelTitle;
    // 星星图片区域
    public GameObject stars;
    // 左边星星图片
    public Image imgStarLeft;
    // 中间星星图片
    public Image imgStarCenter;
    // 右边星星图片
    public Image imgStarRight;
    // 关卡图片
    public Image imgLevel;
    // 学习状态标志
    [HideInInspector]
    public int StudyLevel;

    /// <summary>
    /// Main assigns this in InitLevel before Start runs. It is invoked once the star reveal ends,
    /// or at once when the result has zero stars.
    /// </summary>
    public Action ShowStarComplete;

    private int levelId;
    /// <summary>
    /// Set to true when any download item is added to the queue, so that the background download
    /// can be paused before the queue starts.
    /// </summary>
    private bool stopBgDownload;
    /// <summary>
    /// Becomes true after the first re-request of the resource list. A second missing result then
    /// shows a message instead of requesting again, so EnterLevel cannot loop forever.
    /// </summary>
    private bool isRequestResInfo;

    /// <summary>
    /// Built fresh on each EnterLevel for levels above 3. It stays null for levels 1 to 3, which is
    /// why StopQueueNotify checks it first.
    /// </summary>
    private LevelQueue levelQueue;
    private LocalLevelResInfo localResInfo;
    // 学习进度信息
    private StudyProgressInfo progressInfo;

    // 音频 - 音效
    private AudioSource audioEffects;
    // 音频 - 配音类型
    private AudioSource audioDub;

    // 学习记录
    private StudyProgressInfo progress;

    void Start()
    {
        //获取关卡Id
        string levelIdName = this.gameObject.name.Replace("level", string.Empty);
        // The object is named by Main.InitLevel, so "level7" becomes "7" and then 7. Any other
        // name pattern makes Convert.ToInt32 throw.
        levelId = Convert.ToInt32(levelIdName);
        progress = ProgressService.getInstance().GetProgress(levelId);

        localResInfo = LevelResService.getInstance().GetResInfo(this.levelId, LevelResType.Game);

        audioEffects = GameObject.Find("AudioEffect").GetComponent<AudioSource>();
        audioDub = GameObject.Find("AudioDub").GetComponent<AudioSource>();

        ShowView();
        // Removed again in OnDestroy, so a destroyed item gets no further stop notices.
        Messenger.AddListener(MsgConst.StopLevelQueue, StopQueueNotify);
    }

    private void ShowView()
    {
        // 加载关卡图片
        Sprite[] spritesLevel = Resources.LoadAll<Sprite>("Sprites/main/level_icon");
        // The sprites in level_icon are indexed from zero while levels start at 1, so level 1 uses
        // element 0.
        imgLevel.sprite = spritesLevel[this.levelId - 1];
        textLevelTitle.text = this.levelId + "." + LevelService.getInstance().GetLevelName(this.levelId);
        // Level 1 always shows the unlocked background. Any other level shows it only once
        // progress for it exists.
        if (this.levelId == 1 || progress != null)
        {
            this.UpdateLevelImage();
        }
        bool isCompleteNow = false;
        // True only for the item of the level that was just finished, when the map is entered
        // straight from that level.
        if (LevelSceneHelper.IsCompleteNow && this.levelId == LevelSceneHelper.LevelId)
        {
            isCompleteNow = true;
        }
        if (isCompleteNow)
        {
            // 星星数量
            int star = 0;
            // 该关第一次玩
            if (LevelSceneHelper.IsNewPlay)
            {
                star = 0;
            }
            else
            {
                // A replay starts from the stars already held, so the reveal in ShowStarOn lights
                // only the new ones. A first play starts from zero.
                star = LevelSceneHelper.OldStar;
            }
            // Thresholds map the count to the three images: 1 lights only the left star, 2 the
            // left and centre, 3 all three. Every image is set explicitly on or off here.
            if (star > 2)
            {
                Sprite sStarRight = Resources.Load<Sprite>("Sprites/main/main_star_right_on");
                imgStarRight.sprite = sStarRight;
            }
            else
            {
                Sprite sStarRight = Resources.Load<Sprite>("Sprites/main/main_star_right_off");
                imgStarRight.sprite = sStarRight;
            }
            if (star > 1)
            {
                Sprite sStarCenter = Resources.Load<Sprite>("Sprites/main/main_star_center_on");
                imgStarCenter.sprite = sStarCenter;
            }
            else
            {
                Sprite sStarCenter = Resources.Load<Sprite>("Sprites/main/main_star_center_off");
                imgStarCenter.sprite = sStarCenter;
            }
            if (star > 0)
            {
                Sprite sStarLeft = Resources.Load<Sprite>("Sprites/main/main_star_left_on");
                imgStarLeft.sprite = sStarLeft;
            }
            else
            {
                Sprite sStarLeft = Resources.Load<Sprite>("Sprites/main/main_star_left_off");
                imgStarLeft.sprite = sStarLeft;
            }
            stars.SetActive(true);
            // The early return skips the progress stars and the StudyLevel check, because the
            // completion animation decides what this item shows next.
            return;
        }
        // Only "on" sprites are set in this branch. Images for stars not earned keep whatever
        // sprite they already have.
        if (progress != null && progress.Star > 0)
        {
            stars.SetActive(true);
            if (progress.Star > 0)
            {
                Sprite sStarLeft = Resources.Load<Sprite>("Sprites/main/main_star_left_on");
                imgStarLeft.sprite = sStarLeft;
            }
            if (progress.Star > 1)
            {
                Sprite sStarCenter = Resources.Load<Sprite>("Sprites/main/main_star_center_on");
                imgStarCenter.sprite = sStarCenter;
            }
            if (progress.Star > 2)
            {
                Sprite sStarRight = Resources.Load<Sprite>("Sprites/main/main_star_right_on");
                imgStarRight.sprite = sStarRight;
            }
        }
        else
        {
            stars.SetActive(false);
        }
        // StudyLevel is the level the player is currently on, as set by Main, so that level's
        // background is unlocked even before any progress for it is saved.
        if (StudyLevel == levelId)
        {
            // 如果从游戏完成进行升级后
            this.UpdateLevelImage();
        }
    }

    public void UpdateLevelImage()
    {
        Sprite spriteItemBg = Resources.Load<Sprite>("Sprites/main/main_level_item_on");
        this.btnLevel.GetComponent<Image>().sprite = spriteItemBg;
    }

    /// <summary>
    /// Called after the success animation; with zero stars no star lights and ShowStarComplete
    /// fires at once.
    /// </summary>
    public void ShowStarForComplete()
    {
        // LevelSceneHelper.Star holds the stars just earned. With none, the star coroutine is
        // skipped and the chain to Main goes on right away.
        if (LevelSceneHelper.Star > 0)
        {
            StartCoroutine(this.ShowStarOn());
        }
        else if (ShowStarComplete != null)
        {
            ShowStarComplete();
        }
    }

    private IEnumerator ShowStarOn()
    {
        // 进度星星
        int progressStar = 0;
        // A first play counts from zero held stars, and a replay from OldStar, so stars already
        // shown by ShowView are not animated again.
        if (!LevelSceneHelper.IsNewPlay)
        {
            progressStar = LevelSceneHelper.OldStar;
        }
        // Example: OldStar 1 and Star 3 skip the left star, then light the centre and right stars
        // with their sounds, half a second apart, before ShowStarComplete fires.
        if (progressStar < 1 && LevelSceneHelper.Star > 0)
        {
            this.PlayAudio(this.audioEffects, "Effect/main_effect_star1");
            Sprite sStarLeft = Resources.Load<Sprite>("Sprites/main/main_star_left_on");
            imgStarLeft.sprite = sStarLeft;
            yield return new WaitForSeconds(0.5f);
        }
        if (progressStar < 2 && LevelSceneHelper.Star > 1)
        {
            Sprite sStarCenter = Resources.Load<Sprite>("Sprites/main/main_star_center_on");

            this.PlayAudio(this.audioEffects, "Effect/main_effect_star2");
            imgStarCenter.sprite = sStarCenter;
            yield return new WaitForSeconds(0.5f);
        }
        if (progressStar < 3 && LevelSceneHelper.Star > 2)
        {
            Sprite sStarRight = Resources.Load<Sprite>("Sprites/main/main_star_right_on");
            this.PlayAudio(this.audioEffects, "Effect/main_effect_star3");
            imgStarRight.sprite = sStarRight;
            yield return new WaitForSeconds(0.5f);
        }
        if (ShowStarComplete != null)
        {
            ShowStarComplete();
        }
    }

    void OnDestroy()
    {
        Messenger.RemoveListener(MsgConst.StopLevelQueue, StopQueueNotify);
    }

    /// <summary>
    /// Bound to the StopLevelQueue message and stops a queue only if this item has started one.
    /// </summary>
    private void StopQueueNotify()
    {
        if (this.levelQueue != null)
        {
            levelQueue.Stop();
        }
    }

    void Update()
    {

    }

    /// <summary>
    /// EnterLevel runs only after the voice clip's full length has passed, through the callback in
    /// PlayAudio.
    /// </summary>
    public void ClickItem()
    {
        // 播放关卡配音
        PlayAudio(audioDub, "main_level" + levelId, delegate
        {
            // 进入关卡
            EnterLevel();
        });
    }

    private void EnterLevel()
    {
        // A refused check has already shown its own message or the VIP page, so nothing else
        // happens here.
        if (!CheckPermissions())
        {
            return;
        }

        // Levels 1 to 3 skip the queue entirely and go straight to scene selection with null event
        // arguments.
        if (this.levelId <= 3)
        {
            OnQueueComplete(null, null);
            return;
        }

        // 新开始一关，重新初始化进入场景队列
        this.levelQueue = new LevelQueue();
        // Both handlers must be attached before Start is called on the queue, or its result would
        // be missed.
        this.levelQueue.OnQueueComplete += this.OnQueueComplete;
        this.levelQueue.OnQueueQuit += this.OnQueueQuit;
        // 是否停止预加载
        stopBgDownload = false;
        // 片尾动画
        LocalLevelResInfo videoResInfo = LevelResService.getInstance().GetResInfo(levelId, LevelResType.Video);
        // The video is downloaded only when it is not complete yet. Items run in the order they
        // are added: video download, game download, unzip video, unzip game, file check.
        if (videoResInfo != null && levelId > 3 && videoResInfo.DownloadStatus != DownloadStatus.DownloadComplete)
        {
            // 停止后台下载，加入队列
            stopBgDownload = true;
            var videoResItem = new DownloadQueueItem(videoResInfo, true);
            levelQueue.AddItem(videoResItem);
        }
        // 获得本地化的关卡游戏资源信息
        LocalLevelResInfo gameResInfo = LevelResService.getInstance().GetResInfo(levelId, LevelResType.Game);
        // Without cached info for the game resources, the list is fetched once and EnterLevel is
        // run again from that callback.
        if (gameResInfo == null)
        {
            if (!isRequestResInfo)
            {
                // 重新请求获取场景资源信息
                ReRequestResInfo(string.Empty);
            }
            else
            {
                GameManager.Instance.ShowMsg("未获取到场景资源信息", null, TextAnchor.MiddleCenter);
            }
            return;
        }
        // A game package that is already downloaded skips straight to the unzip step.
        if (gameResInfo.DownloadStatus != DownloadStatus.DownloadComplete)
        {
            // 停止后台下载，加入队列
            stopBgDownload = true;
            DownloadQueueItem item = new DownloadQueueItem(gameResInfo, false);
            levelQueue.AddItem(item);
        }
        // The video is unzipped whenever its info exists, even when no download was needed.
        if (videoResInfo != null)
        {
            UnZipResQueueItem unZipVideoRes = new UnZipResQueueItem(videoResInfo, true);
            levelQueue.AddItem(unZipVideoRes);
        }
        UnZipResQueueItem unZipGameRes = new UnZipResQueueItem(gameResInfo, false);
        levelQueue.AddItem(unZipGameRes);
        // 检查是否存在首场景视频
        FileExistQueueItem firstSceneItem = new FileExistQueueItem(gameResInfo, false, "scene_1");
        // The final check confirms that "scene_1" is present in the game resources before the
        // queue reports completion.
        levelQueue.AddItem(firstSceneItem);
        // 先停止背景下载
        if (stopBgDownload)
        {
            // The background download is paused before the queue starts, so the two do not compete
            // for the same files.
            GameManager.Instance.GetDownloadLevelBehaviour().StopBgDownload();
        }

        // 开始下载
        levelQueue.Start();
    }

    private void OnQueueComplete(object sender, EventArgs e)
    {
        // Recorded first, so the loaded scene and the completion flow on the map know which level
        // was played.
        LevelSceneHelper.LevelId = this.levelId;

        int auditing = PlayerPrefs.GetInt(UserDefaultKey.Auditing);
        // When the stored Auditing flag is 1, the tutorial video is never queued.
        if (auditing == 1)
        {
            // 审核版本，不播放片头动画
        }
        else
        {
            // 前3关，第一次玩播放片头动画
            if (this.levelId <= 3 && !this.CheckPlayedTeaching())
            {
                // CheckPlayedTeaching also marks the tutorial as played, so it is queued only on
                // the first entry into each of levels 1 to 3.
                LevelSceneHelper.LoadVideo("tutorial.mp4", true);
            }
        }

        // The scene_1 video and scene are requested in every case, after the optional tutorial.
        LevelSceneHelper.LoadVideoAndScene("scene_1.mp4", "scene_1");

        LoadingCtrl.getInstance().GoLoading();
        UmengCalculate.StartLevel("Level" + this.levelId);
    }

    /// <summary>
    /// 检测该关是否播放过，没播放过返回false并且保存配置，播放过返回true
    /// </summary>
    /// <returns></returns>
    private bool CheckPlayedTeaching()
    {
        // The key is the PlayedTeaching key with the level number appended, so each level keeps
        // its own flag.
        int played = PlayerPrefs.GetInt(UserDefaultKey.PlayedTeaching + this.levelId);
        if (played == 1)
        {
            return true;
        }
        // Saving happens inside the check, so calling this method changes the answer for later
        // calls.
        PlayerPrefs.SetInt(UserDefaultKey.PlayedTeaching + this.levelId, 1);
        return false;
    }

    private void OnQueueQuit(object sender, MsgEventArgs e)
    {
        // An empty message means a silent quit, and only a non-empty message is shown.
        if (!string.IsNullOrEmpty(e.Msg))
        {
            GameManager.Instance.ShowMsg(e.Msg, null, TextAnchor.MiddleLeft);
        }
    }

    public void ClickDownload()
    {
    }

    private bool CheckPermissions()
    {
        // Level 1 needs no previous level and no membership.
        if (this.levelId == 1)
        {
            // 第一关，直接进入
            return true;
        }
        // Only a level with no saved progress must have the previous level completed. A level that
        // already has progress skips this test.
        if (this.progress == null)
        {
            // 如果没有游戏配置信息，说明是第一次玩该关
            bool passPrevGame = ProgressService.getInstance().CompleteGame(this.levelId - 1);
            if (!passPrevGame)
            {
                GameManager.Instance.ShowMsg("需要先完成上一关，才能继续新的关卡", null, TextAnchor.MiddleCenter);
                PlayAudio(audioDub, "main_level");
                return false;
            }
        }
        bool isVip = Membership.GetInstance().CurLoginUser.IsVip;
        // Non-members may open levels 1 to 3 only. Higher levels open the VIP page on CanvasMain
        // instead.
        if (!isVip && this.levelId > 3)
        {
            this.ShowVip();
            return false;
        }
        return true;
    }

    private void ShowVip()
    {
        GameObject canvas = GameObject.Find("CanvasMain");//获得所有canvas的obj
        CanvasMain mainPage = canvas.GetComponent<CanvasMain>();
        mainPage.ShowVip();
    }

    /// <summary>
    /// 场景资源缓存配置文件不存在时，重新请求，进入关卡
    /// </summary>
    private void ReRequestResInfo(string sceneName)
    {
        GameManager.Instance.ShowLoading("正在获取资源信息");
        // Set before the request starts, so the EnterLevel run from the callback treats a
        // still-missing result as final.
        isRequestResInfo = true;
        LevelApi api = new LevelApi();
        StartCoroutine(api.GetResList((isOk, msg, resList) =>
        {
            GameManager.Instance.HideLoading();
            // EnterLevel runs again even when the request fails, and the isRequestResInfo flag
            // then turns a missing result into a message.
            if (isOk)
            {
                // 缓存资源列表请求时间
                CacheTimeInfo cache = CacheTimeService.getInstance().CacheTime;
                cache.LocalResTime = cache.ResTime;
                CacheTimeService.getInstance().SaveConfig();
                // 缓存本地化关卡资源列表
                LevelResService.getInstance().UpdateList(resList);
            }
            // 进入游戏
            EnterLevel();
        }));
    }

    private void PlayAudio(AudioSource audioSource, string audioPath, Action callback = null)
    {
        {
            // Stopping first cuts off any clip still playing on that source before the new clip is
            // loaded from Resources/Audios.
            audioSource.Stop();
            audioSource.clip = Resources.Load<AudioClip>("Audios/" + audioPath);
            audioSource.Play();
            if (callback != null)
            {
                // The callback is timed by the clip length, not by the end of playback, so it
                // fires after the full clip even if the source is stopped early.
                StartCoroutine(AudioEffectCallback(audioSource.clip.length, callback));
            }
        }
    }

    private IEnumerator AudioEffectCallback(float time, Action callback)
    {
        yield return new WaitForSeconds(time);
        callback();
    }
}
