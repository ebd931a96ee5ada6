/*
 * Builds the level map and runs its scripted animations. Start reads the path nodes, places one
 * LevelItem prefab per entry of the level-to-node table, puts the character "lele" at the current
 * level and scrolls the map to it. After that it either plays a spoken greeting or, when the
 * player has just finished a level, runs a chain of callbacks. The chain goes from the success
 * effect to the LevelItem star reveal, then to the ShowLevel animation, and ends with a walk along
 * the path to the next level. LevelSceneHelper's static fields carry the finished level between
 * scenes, and ResetPlayStatus clears them when the chain ends. Start also begins the background
 * download, sizes the viewport and checks for a newer app version.
 */
using DataBase;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Main : MonoBehaviour
{
    //转移至关卡游戏ScrollView对象
    public GameObject lele;

    //详细路径
    public GameObject scrollView;
    //视点
    public RectTransform rectViewport;
    public RectTransform rectScrollContent;

    //路径信息
    private iTweenPath tweenPath;
    //路线分段
    private List<Vector3> pathNodes;
    //关卡对应路线分段点编号
    private Dictionary<int, int> dicLevelForPaths;
    //关卡父节点
    private GameObject levels;

    //乐乐骨骼动画
    private DragonBones.UnityArmatureComponent armatureLele;

    private AssistApi assistApi;

    // 新手提示
    private GameObject hint;
    //第一次启动游戏
    private bool firstPlayApp;
    //第一次访问首页
    private bool firstVisitMain;
    // 音频 - 音效
    private AudioSource audioEffects;
    // 音频 - 配音类型
    private AudioSource audioDub;
    // 当前学习关
    private int studyLevel;
    // 主界面object
    private GameObject canvasMain;

    // 世界坐标与屏幕坐标差距
    private float distance;

    void Start()
    {
        canvasMain = GameObject.Find("CanvasMain");
        levels = GameObject.Find("levels");

        // 路径信息读取
        GameObject objPaths = GameObject.Find("Paths");
        tweenPath = objPaths.GetComponent<iTweenPath>();
        this.pathNodes = tweenPath.nodes;

        this.assistApi = new AssistApi();

        audioEffects = GameObject.Find("AudioEffect").GetComponent<AudioSource>();
        audioDub = GameObject.Find("AudioDub").GetComponent<AudioSource>();

        // Example: a design width of 1024 and a scaled screen width of 900 give (1024 - 900) * 0.5
        // = 62.
        this.distance = (ApplicationUtil.DesignWidth - (float)Screen.width * ApplicationUtil.GetScaleFactor()) * 0.5f;

        // PlayerPrefs.GetInt returns 0 for a missing key, so this is true only on the very first
        // launch, and the flag is saved at once.
        firstPlayApp = PlayerPrefs.GetInt(UserDefaultKey.FirstPlayApp) == 0;
        if (firstPlayApp)
        {
            // 标记为已玩
            PlayerPrefs.SetInt(UserDefaultKey.FirstPlayApp, 1);
        }
        // AppConst.FirstVisitMain is set to 1 right after it is read, so the greeting logic runs
        // only on the first visit to this screen.
        firstVisitMain = AppConst.FirstVisitMain == 0;
        AppConst.FirstVisitMain = 1;

        armatureLele = lele.GetComponent<DragonBones.UnityArmatureComponent>();

        // Listens for finished animations so that leleHandler can chain animation "3" after "2".
        armatureLele.AddEventListener(DragonBones.EventObject.COMPLETE, this.leleHandler);

        // The table must be ready before InitLevel, which depends on it for placement and
        // scrolling.
        dicLevelForPaths = GetLevelForPaths();
        this.InitLevel();

        // A finished level takes priority over every greeting and starts the completion chain
        // instead.
        if (LevelSceneHelper.IsCompleteNow && LevelSceneHelper.LevelId > 0)
        {
            StartCoroutine(this.CompleteLevel());
        }
        else
        {
            if (firstPlayApp)
            {
                this.PlayAudio(audioDub, "main_first1", delegate
                {
                    this.PlayAudio(audioDub, "main_first2");
                });
            }
            else
            {
                if (firstVisitMain)
                {
                    // 第一次进入游戏播放配音
                    if (Membership.Instance.CurLoginUser.IsVip)
                    {
                        // 会员配音
                        int index = UnityEngine.Random.Range(1, 4);
                        if (index == 1)
                        {
                            this.PlayAudio(audioDub, "main_studynew");
                        }
                        else if (index == 2)
                        {
                            this.PlayAudio(audioDub, "main_review");
                        }
                        else
                        {
                            // The third option chains three clips, each starting when the previous
                            // clip's length has passed.
                            this.PlayAudio(audioDub, "main_studylevel", delegate
                            {
                                this.PlayAudio(audioDub, "main_lessson" + studyLevel, delegate
                                {
                                    // This index is 1 to 4, selecting one of four follow-up clips.
                                    int index_ = UnityEngine.Random.Range(1, 5);
                                    this.PlayAudio(audioDub, "main_studylevel2_" + index_);
                                });
                            });
                        }
                    }
                    else
                    {
                        // 非会员
                        bool pass = ProgressService.getInstance().CompleteGame(3);
                        if (pass)
                        {
                            this.PlayAudio(audioDub, "main_vip2");
                        }
                        else
                        {
                            this.PlayAudio(audioDub, "main_studynew");
                        }
                    }
                }
            }
        }

        // 开始后台下载
        GameManager.Instance.GetDownloadLevelBehaviour().BackgroundDownloadRes();
        // 设置视点
        rectViewport.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, (float)Screen.width * ApplicationUtil.GetScaleFactor());
        rectViewport.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, 768f);

        // 检测是否更新版本
        CheckVersion();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 刷新关卡节点，用于关卡未解锁
    /// </summary>
    public void RefreshLevel()
    {
        // Clears every existing level button before InitLevel builds them again from the current
        // progress.
        for (int i = 0; i < this.levels.transform.childCount; i++)
        {
            //销毁当前子物体
            Destroy(this.levels.transform.GetChild(i).gameObject);
        }
        // 初始化关卡节点
        this.InitLevel();
    }

    /// <summary>
    /// 初始化关卡节点
    /// </summary>
    private void InitLevel()
    {
        // A result below 1 means no level is in progress yet, so level 1 is used.
        this.studyLevel = ProgressService.getInstance().StudyingLevel();
        if (this.studyLevel < 1)
        {
            this.studyLevel = 1;
        }

        GameObject levelItem = Resources.Load<GameObject>("Prefabs/main/LevelItem");
        // 关卡图片数组
        for (int i = 0; i < this.dicLevelForPaths.Keys.Count; i++)
        {
            GameObject levelObject = Instantiate(levelItem, this.levels.transform);
            // 当前关卡对应路线分段Index
            int levelToNodeIndex = this.dicLevelForPaths[i + 1];
            // Path nodes are scaled by 100 into the local space of the levels parent. Level 3, for
            // example, sits at pathNodes[5] * 100.
            Vector3 localPosition = this.pathNodes[levelToNodeIndex] * 100;

            RectTransform rectLevelItem = levelObject.GetComponent<RectTransform>();
            rectLevelItem.offsetMin = new Vector2(0, 0);
            rectLevelItem.offsetMax = new Vector2(0, 0);
            rectLevelItem.localScale = new Vector3(1f, 1f, 1f);
            rectLevelItem.localPosition = localPosition;
            // 关卡对象名称
            levelObject.name = "level" + (i + 1);

            LevelItem levelItemComponent = levelObject.GetComponent<LevelItem>();
            // StudyLevel and the callback are assigned in the same frame as Instantiate, so they
            // are already in place when LevelItem.Start runs.
            levelItemComponent.StudyLevel = this.studyLevel;
            levelItemComponent.ShowStarComplete = ShowStarComplete;
        }
        // 小朋友起点点位
        int index = 0;
        // After a first play the character starts at the level just played, so it can walk to the
        // next one. Otherwise it starts at the current study level.
        if (LevelSceneHelper.IsNewPlay)
        {
            index = dicLevelForPaths[LevelSceneHelper.LevelId];
        }
        else
        {
            index = dicLevelForPaths[studyLevel];
        }
        Vector3 finalPosition = pathNodes[index];
        // 初始化乐乐骨骼
        this.lele.GetComponent<Transform>().position = finalPosition;

        // The hint check on null keeps RefreshLevel from adding a second hint. The hint is
        // parented to the character, so it follows the character's moves.
        if (firstPlayApp && this.hint == null)
        {
            // 新手提示
            GameObject hintItem = Resources.Load<GameObject>("Prefabs/main/Hint");
            this.hint = Instantiate<GameObject>(hintItem);
            this.hint.transform.parent = this.lele.transform;
            this.hint.transform.position = finalPosition;
        }

        // 初始化Scroll位置
        // 视图左上角为原点，越往右值越大，current - 1/2（逻辑宽度 - 实际宽度）
        float anchoredPosition = 0;
        if (LevelSceneHelper.LevelId > 0)
        {
            int levelToNodeIndex = this.dicLevelForPaths[LevelSceneHelper.LevelId];
            // The scroll target centres on the just-played level if there is one, otherwise on the
            // character's node. Example: a node x of 5 with no width difference gives -500.
            anchoredPosition = -pathNodes[levelToNodeIndex].x * 100 - ((ApplicationUtil.DesignWidth - (float)Screen.width * ApplicationUtil.GetScaleFactor()) * 0.5f);
        }
        else
        {
            anchoredPosition = -finalPosition.x * 100 - ((ApplicationUtil.DesignWidth - (float)Screen.width * ApplicationUtil.GetScaleFactor()) * 0.5f);
        }
        // The content is inset from the left by that amount with a fixed width of 4096.
        rectScrollContent.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, anchoredPosition,
            4096f);
    }

    /// <summary>
    /// Every end of the completion chain calls this, which unlocks scrolling and clears the shared
    /// flags so the next visit does not replay the animation.
    /// </summary>
    private void ResetPlayStatus()
    {
        this.scrollView.GetComponent<ScrollRect>().enabled = true;
        LevelSceneHelper.Star = 0;
        LevelSceneHelper.OldStar = 0;
        LevelSceneHelper.LevelId = 0;
        // 游戏刚完成标记重置，防止下次重新进入时，有影响
        LevelSceneHelper.IsCompleteNow = false;
        LevelSceneHelper.IsNewPlay = false;
    }

    private IEnumerator CompleteLevel()
    {
        // The half-second wait lets the map build and settle before the success effect appears.
        yield return new WaitForSeconds(0.5f);
        this.ShowSuccess();
    }

    #region 动画

    private void ShowSuccess()
    {
        //锁定ScrollRect防止操作
        this.scrollView.GetComponent<ScrollRect>().enabled = false;
        GameObject successItem = Resources.Load<GameObject>("Prefabs/main/CompleteLevel");
        GameObject success = Instantiate(successItem);
        // 世界坐标位移
        success.transform.position = new Vector3(-this.distance / 100, 0, 1);
        Success comSuccess = success.GetComponent<Success>();
        int levelToNodeIndex = this.dicLevelForPaths[LevelSceneHelper.LevelId];
        float anchoredPosition = this.rectScrollContent.anchoredPosition.x / 100;
        Vector3 finalPosition = pathNodes[levelToNodeIndex];
        // 飞星起点坐标
        comSuccess.flyStarPosition = new Vector3(finalPosition.x + anchoredPosition, finalPosition.y, 0);
        comSuccess.ActionComplete = ShowSuccessComplete;
    }

    private void ShowSuccessComplete()
    {
        // The button is found by the "level" + number name that InitLevel assigned.
        GameObject gameObject = this.levels.transform.Find("level" + LevelSceneHelper.LevelId).gameObject;
        LevelItem levelItem = gameObject.GetComponent<LevelItem>();
        levelItem.ShowStarForComplete();
    }
    private void ShowStarComplete()
    {
        this.ShowLevelAnim();
    }

    private void ShowLevelAnim()
    {
        GameObject lamps = Resources.Load<GameObject>("Prefabs/main/ShowLevelAnim");
        GameObject lamp = Instantiate(lamps);
        int levelToNodeIndex = this.dicLevelForPaths[LevelSceneHelper.LevelId];
        Vector3 finalPosition = pathNodes[levelToNodeIndex];
        lamp.transform.position = finalPosition;
        ShowLevel comLamp = lamp.GetComponent<ShowLevel>();
        comLamp.CompleteShowLevel = CompleteShowLevel;
    }

    /// <summary>
    /// Only a first play moves the character. A replay ends the chain here.
    /// </summary>
    private void CompleteShowLevel()
    {
        if (!LevelSceneHelper.IsNewPlay)
        {
            ResetPlayStatus();
            return;
        }
        //刷新关卡为当前状态，调用关卡物体方法
        int fromLevelId = LevelSceneHelper.LevelId;
        int toLevelId = fromLevelId + 1;
        GameObject goLevel = GameObject.Find("level" + toLevelId);
        // After the last level there is no next button or table entry, so the chain ends without
        // moving.
        if (goLevel == null || !dicLevelForPaths.ContainsKey(toLevelId))
        {
            ResetPlayStatus();
            return;
        }
        goLevel.GetComponent<LevelItem>().UpdateLevelImage();
        // 移动乐乐
        int fromPointIndex = dicLevelForPaths[fromLevelId];
        int toPointIndex = dicLevelForPaths[toLevelId];
        // Example: finishing level 3 walks from node 5 to node 8.
        MoveLele(fromPointIndex, toPointIndex);
    }


    private void MoveLele(int beginIndex, int endIndex)
    {
        // 播放走路动画
        armatureLele.animation.Play("1", -1);

        // 设置至ScrollView偏移
        float anchoredPosition = this.rectScrollContent.anchoredPosition.x / 100;
        List<Vector3> nodesPath = new List<Vector3>();
        int length = pathNodes.Count;
        // Collects nodes from beginIndex to endIndex inclusive, so 5 to 8 gives four points, each
        // shifted by the scroll offset into world x.
        for (int i = 0; i < length; i++)
        {
            if (i > endIndex)
            {
                break;
            }
            if (i >= beginIndex)
            {
                nodesPath.Add(new Vector3(this.pathNodes[i].x + anchoredPosition, this.pathNodes[i].y, 0));
            }
        }

        // iTween needs at least two points for a path. Otherwise the chain ends here.
        if (nodesPath.Count > 1)
        {
            Hashtable moveParams = new Hashtable();
            moveParams.Add("path", nodesPath.ToArray());
            moveParams.Add("time", 2.0f);
            moveParams.Add("easeType", iTween.EaseType.linear);
            moveParams.Add("movetopath", true);
            // iTween calls leleMoveComplete by name on this object, so renaming that method breaks
            // the end of the walk.
            moveParams.Add("oncomplete", "leleMoveComplete");
            moveParams.Add("oncompletetarget", this.gameObject);
            iTween.MoveTo(this.lele, moveParams);
        }
        else
        {
            ResetPlayStatus();
        }

    }

    private void leleMoveComplete()
    {
        // 移动完成 停掉行走动画
        this.armatureLele.animation.Play("2", -1);
        ResetPlayStatus();
    }

    private void leleHandler(string type, DragonBones.EventObject eventObject)
    {
        switch (type)
        {
            // 动作完成
            case DragonBones.EventObject.COMPLETE:
                // When animation "2" ends, animation "3" follows it.
                if (eventObject.animationState.name == "2")
                {
                    this.armatureLele.animation.Play("3", -1);
                }
                break;
        }
    }
    #endregion

    /// <summary>
    /// 初始化路径Vector3数组
    /// </summary>
    private Dictionary<int, int> GetLevelForPaths()
    {
        // Keys are level numbers 1 to 21 and values are node indices in rising order. Each index
        // must be below pathNodes.Count, and a forward order gives MoveLele a forward path.
        Dictionary<int, int> dic = new Dictionary<int, int>();
        dic.Add(1, 1);
        dic.Add(2, 3);
        dic.Add(3, 5);
        dic.Add(4, 8);
        dic.Add(5, 9);
        dic.Add(6, 11);
        dic.Add(7, 14);
        dic.Add(8, 16);
        dic.Add(9, 18);
        dic.Add(10, 20);
        dic.Add(11, 22);
        dic.Add(12, 23);
        dic.Add(13, 25);
        dic.Add(14, 27);
        dic.Add(15, 28);
        dic.Add(16, 29);
        dic.Add(17, 31);
        dic.Add(18, 33);
        dic.Add(19, 35);
        dic.Add(20, 37);
        dic.Add(21, 39);
        return dic;
    }

    #region 检查版本


    private static Action<bool, string, VersionInfo> GetVersionCallback;

    /// <summary>
    /// 检查更新版本
    /// </summary>
    private void CheckVersion()
    {
        // Nothing is shown unless the request succeeds and returns a version above the running
        // one.
        StartCoroutine(this.assistApi.GetVersion((isOk, msg, versionInfo) =>
        {
            if (isOk && versionInfo != null)
            {
                // Application.version is parsed as a single float, so the comparison works only on
                // versions that read as one number.
                float currentVersion = DataConverter.ToFloat(Application.version, 0);
                if (versionInfo.Version <= currentVersion)
                {
                    return;
                }

                // 1.强制更新，不显示后面内容
                // 2.消息框提示
                if (versionInfo.IsForce)
                {
                    GameManager.Instance.ShowMsg(versionInfo.Content, () =>
                    {
                        Application.OpenURL(versionInfo.Url);
                    }, TextAnchor.UpperLeft, "Sprites/version/version_update");
                }
                else
                {
                    GameManager.Instance.ShowConfirmBox(versionInfo.Content, () =>
                    {
                        Application.OpenURL(versionInfo.Url);
                    }, null, TextAnchor.UpperLeft, "Sprites/version/version_update");
                }
            }
        }));
    }
    #endregion

    #region 语音部分

    /// <summary>
    /// The same as LevelItem.PlayAudio: the source is stopped, the clip from Resources/Audios is
    /// played, and the callback fires after the clip's length.
    /// </summary>
    private void PlayAudio(AudioSource audioSource, string audioPath, Action callback = null)
    {
        {
            audioSource.Stop();
            audioSource.clip = Resources.Load<AudioClip>("Audios/" + audioPath);
            audioSource.Play();
            if (callback != null)
            {
                StartCoroutine(this.AudioEffectCallback(audioSource.clip.length, callback));
            }
        }
    }

    private IEnumerator AudioEffectCallback(float time, Action callback)
    {
        yield return new WaitForSeconds(time);
        callback();
    }
    #endregion
}
