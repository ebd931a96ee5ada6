/*
 * Runs a drag-and-match counting level that steps through the seven keys in arrQuestion in a fixed
 * order. For each key it shows that key's scene group and a row of four answer sprites: the right
 * one plus three random others. Each correct drop on a target plays a fading outline and adds a
 * number sprite, and the row is rebuilt until that key has had as many drops as it has sprites.
 * Then the numbers shrink one by one, a container slides in, each tapped item flies into it, and
 * the container's exit leads to PlayStep and the next key. Steps are chained by tag strings
 * handled in iTweenOncomplete, DragonBones "complete" listeners and audio-length coroutines, so
 * the shared counters must change in the order these chains expect.
 */
using DragonBones;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
///  关卡1逻辑控制
/// </summary>
public class Level1Control : MonoBehaviour
{
    /// <summary>
    /// 问题父节点
    /// </summary>
    GameObject questions;

    /// <summary>
    /// 答案父节点
    /// </summary>
    GameObject answers;

    /// <summary>
    /// 轮廓父节点
    /// </summary>
    GameObject contour;

    /// <summary>
    /// 数字父节点
    /// </summary>
    GameObject numbers;

    /// <summary>
    /// 书包
    /// </summary>
    GameObject bookBag;

    /// <summary>
    /// 橡皮方框
    /// </summary>
    GameObject yellowBox;

    /// <summary>
    /// 尺子盒子
    /// </summary>
    GameObject greenBox;

    /// <summary>
    /// 点击引导
    /// </summary>
    GameObject clickHint;

    /// <summary>
    /// 音效音源
    /// </summary>
    AudioSource audioEffects;

    /// <summary>
    /// 配音
    /// </summary>
    AudioSource audioDub;

    /// <summary>
    /// All four armatures get a "complete" listener in Start; each handler tells which animation
    /// finished by its state name.
    /// </summary>
    UnityArmatureComponent armatureContour;
    UnityArmatureComponent armatureBookBag;
    UnityArmatureComponent armatureYellowBox;
    UnityArmatureComponent armatureGreenBox;

    /// <summary>
    /// 精灵列表
    /// </summary>
    IDictionary<string, IList<Sprite>> dicQuestion;

    /// <summary>
    /// 当前问题索引
    /// </summary>
    int questionIndex;

    /// <summary>
    /// 当前精灵索引
    /// </summary>
    int spriteIndex;

    string[] randomType;

    /// <summary>
    /// 临时列表
    /// </summary>
    IList<string> tempList;

    /// <summary>
    /// 随机问题列表
    /// </summary>
    IList<string> answerList;

    /// <summary>
    /// 当前问题
    /// </summary>
    [HideInInspector]
    public string curQuestion;

    /// <summary>
    /// Fixed question order, indexed by questionIndex; every per-question branch below compares
    /// against these entries by position.
    /// </summary>
    string[] arrQuestion;

    /// <summary>
    /// 答案索引
    /// </summary>
    int answerIndex;

    /// <summary>
    /// 渲染器列表
    /// </summary>
    IList<MeshRenderer> rendererList;

    /// <summary>
    /// 渲染透明度
    /// </summary>
    float rendererAlpha;

    /// <summary>
    /// 隐藏数字索引
    /// </summary>
    int hideNumIndex;

    /// <summary>
    /// 隐藏数字数量
    /// </summary>
    int hideNumCount;

    /// <summary>
    /// 当前可以拖动物体
    /// </summary>
    bool needMoveItem;

    /// <summary>
    /// 可拖动物体索引
    /// </summary>
    int moveIndex;

    /// <summary>
    /// 已拖动物体个数
    /// </summary>
    int moveCompleteCount;

    /// <summary>
    /// 总共可移动数量
    /// </summary>
    int moveCount;

    /// <summary>
    /// 可以拖动物体
    /// </summary>
    bool canMoveItem;

    /// <summary>
    /// 特殊位移X
    /// </summary>
    float deviatingX;

    /// <summary>
    /// 错误次数
    /// </summary>
    int wrongCount;

    /// <summary>
    /// 是否显示轮廓
    /// </summary>
    bool showContourForBag;

    /// <summary>
    /// 关卡结束粒子特效
    /// </summary>
    ParticleSystem gameEndEffect;

    Vector3 lastMousePosition = Vector3.zero;

    void Awake()
    {
    }

    void Start()
    {
        // GameObject.Find returns only active objects, so these scene nodes must be active when
        // Start runs.
        questions = GameObject.Find("questions");
        answers = GameObject.Find("answers");
        contour = GameObject.Find("contour");
        numbers = GameObject.Find("numbers");
        bookBag = GameObject.Find("bookbag");
        yellowBox = GameObject.Find("yellowBox");
        greenBox = GameObject.Find("greenBox");
        gameEndEffect = GameObject.Find("GameEndEffect").GetComponent<ParticleSystem>();
        gameEndEffect.Stop();
        audioEffects = GameObject.Find("AudioEffects").GetComponent<AudioSource>();
        audioDub = GameObject.Find("AudioDub").GetComponent<AudioSource>();
        clickHint = GameObject.Find("clickHint");

        // iPhone需要让动画往右移动一下
        if (!ApplicationUtil.IsPad())
        {
            // deviatingX is added to the x of the show position in ShowBookbag, ShowYellowBox and
            // ShowGreenBox; on a pad it stays 0.
            deviatingX = 1.57f;
        }

        #region 初始化动画
        armatureContour = contour.GetComponent<UnityArmatureComponent>();
        // Listeners are registered once here; each handler ignores every event type except
        // COMPLETE.
        armatureContour.AddEventListener("complete", HandleContour);

        armatureBookBag = bookBag.transform.Find("bookbagAnim").GetComponent<UnityArmatureComponent>();
        armatureBookBag.AddEventListener("complete", HandleBookBag);

        armatureYellowBox = yellowBox.transform.Find("boxAnim").GetComponent<UnityArmatureComponent>();
        armatureYellowBox.AddEventListener("complete", HandleYellowBox);

        armatureGreenBox = greenBox.transform.Find("boxAnim").GetComponent<UnityArmatureComponent>();
        armatureGreenBox.AddEventListener("complete", HandleGreenBox);
        #endregion

        rendererList = new List<MeshRenderer>();
        // The fade value is kept on a 0–255 scale and divided by 255 when it is applied to a
        // color.
        rendererAlpha = 255;
        spriteIndex = 0;
        questionIndex = 0;

        // 初始化问题列表
        dicQuestion = new Dictionary<string, IList<Sprite>>();
        arrQuestion = new string[] { "bag", "pencilbox", "eraser", "ruler", "pencil", "book", "crayon" };
        // The second argument is how many numbered sprites to try loading, and missing files are
        // skipped. The resulting count decides how many drops a question needs (CheckResult) and
        // how many items must fly into its container (moveCount).
        AddQuestionList(arrQuestion[0], 1);
        AddQuestionList(arrQuestion[1], 2);
        AddQuestionList(arrQuestion[2], 2);
        AddQuestionList(arrQuestion[3], 3);
        AddQuestionList(arrQuestion[4], 4);
        AddQuestionList(arrQuestion[5], 5);
        AddQuestionList(arrQuestion[6], 6);

        tempList = new List<string>(arrQuestion.Length);
        answerList = new List<string>(4);
        // Registered before Begin so that the first answer row can already be dragged.
        AddMoveTouch();

        #region 初始化问题和答案
        Begin();
        #endregion
    }

    /// <summary>
    /// 开始
    /// </summary>
    private void Begin()
    {
        // answerIndex is not reset here; the first question relies on the field default of 0 for
        // its first round.
        questionIndex = 0;
        curQuestion = arrQuestion[questionIndex];
        ShowQuestion();
        ShowAnswer();
        StartCoroutine(PlayBeginDub());
    }

    private IEnumerator PlayBeginDub()
    {
        // After a 1 s delay, three clips play in a chain: each starts once the previous clip's
        // length has passed.
        yield return new WaitForSeconds(1);
        // 播放：请找一找…
        PlayAudio(audioDub, "dub_begin1", () => {
            PlayAudio(audioDub, "dub_" + curQuestion, () => { 
                // 播放：请拖动正确的一项…
                PlayAudio(audioDub, "dub_begin2");
            });
        });
    }

    /// <summary>
    /// Animation "6" is started by the "ShowGreenBox" tag when the box arrives; its end allows
    /// tapping items and sets sorting order 2. Animation "8" is started by MoveGreenBoxToEnd; its
    /// end slides the box away, and the "MoveToEnd" tag then calls PlayStep.
    /// </summary>
    private void HandleGreenBox(string type, EventObject eventObject)
    {
        if (type == EventObject.COMPLETE)
        {
            if (eventObject.animationState.name == "6")
            {
                needMoveItem = true;
                armatureGreenBox.sortingOrder = 2;
            }
            else if (eventObject.animationState.name == "8")
            {
                iTweenUtil.MoveTo(greenBox, this.gameObject, new Vector3(10.46f, -3.05f, 1), 1, 0, "MoveToEnd", iTween.EaseType.linear, iTween.LoopType.none);
            }
        }
    }

    /// <summary>
    /// Same pattern as the green box: "2" plays on arrival and enables tapping, "4" closes the box
    /// and sends it off.
    /// </summary>
    private void HandleYellowBox(string type, EventObject eventObject)
    {
        if (type == EventObject.COMPLETE)
        {
            if (eventObject.animationState.name == "2")
            {
                needMoveItem = true;
                armatureYellowBox.sortingOrder = 2;
            }
            else if (eventObject.animationState.name == "4")
            {
                iTweenUtil.MoveTo(yellowBox, this.gameObject, new Vector3(10.46f, -3.05f, 1), 1, 0, "MoveToEnd", iTween.EaseType.linear, iTween.LoopType.none);
            }
        }
    }

    /// <summary>
    /// Same pattern with animations "10" and "12"; the exit position differs slightly from the
    /// boxes.
    /// </summary>
    private void HandleBookBag(string type, EventObject eventObject)
    {
        if (type == EventObject.COMPLETE)
        {
            if (eventObject.animationState.name == "10")
            {
                needMoveItem = true;
                armatureBookBag.sortingOrder = 2;
            }
            else if (eventObject.animationState.name == "12")
            {
                iTweenUtil.MoveTo(bookBag, this.gameObject, new Vector3(10.19f, -2.63f, 1), 1, 0, "MoveToEnd", iTween.EaseType.linear, iTween.LoopType.none);
            }
        }
    }

    /// <summary>
    /// 添加问题列表
    /// </summary>
    private void AddQuestionList(string key, int num)
    {
        IList<Sprite> list = new List<Sprite>();
        for (int i = 1; i <= num; i++)
        {
            // For example, key "eraser" with i = 2 loads "Sprites/eraser02.png".
            Sprite sprite = ResourcesUtil.Load<Sprite>("Sprites/" + key + "0" + i + ".png");
            if (sprite != null)
            {
                list.Add(sprite);
            }
        }
        // Dictionary.Add throws on a duplicate key, so each entry of arrQuestion must be distinct.
        dicQuestion.Add(key, list);
    }

    void Update()
    {
        // This handles taps during the item-flying phase; dragging answers is handled separately
        // by MoveTargetTouch.
        if (Input.GetMouseButtonDown(0))
        {
            // A zero direction makes this a point test at the clicked world position.
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            // needMoveItem holds taps back until the container animation or the click hint is
            // ready. MoveItem clears the "Player" tag, so each item can fly only once.
            if (hit.collider != null && needMoveItem && hit.transform.tag == "Player")
            {
                MoveItem(hit.collider.gameObject);
            }
        }
    }

    /// <summary>
    /// 添加移动监听
    /// </summary>
    private void AddMoveTouch()
    {
        // A MoveTargetTouch must be on this same GameObject; otherwise GetComponent returns null
        // and the next line throws.
        MoveTargetTouch moveTargetTouch = this.gameObject.GetComponent<MoveTargetTouch>();
        // Only objects named "answer_..." can be picked up. In the first question, before the bag
        // outline has shown, picking one up ends the guide loop and hides the hint.
        // StopAllCoroutines halts every coroutine on this component, including a PlayBeginDub
        // chain that is still running.
        moveTargetTouch.Condition = go =>
        {
            if (go.name.StartsWith("answer_"))
            {
                if (questionIndex == 0 && !showContourForBag)
                {
                    StopAllCoroutines();
                    HideClickHint();
                }
                return true;
            }
            return false;
        };

        moveTargetTouch.MouseDownCallback = touchObject =>
        {
            // The sprite is enlarged while held. Release, or a wrong drop, restores scale 1.
            touchObject.transform.localScale = new Vector3(1.4f, 1.4f, 1);
        };

        moveTargetTouch.MouseUpCallback = touchObject =>
        {
            touchObject.transform.localScale = new Vector3(1, 1, 1);
        };

        // 路上走的监听
        moveTargetTouch.CheckCorrect = (touchObject, targetObject) =>
        {
            // Only the sprite named for the current key counts as correct. Every other drop adds
            // to wrongCount, which later sets the star rating.
            if (touchObject.name == "answer_" + curQuestion)
            {
                return true;
            }
            else
            {
                PlayAudio(audioEffects, "wrong");
                wrongCount++;
                touchObject.transform.localScale = new Vector3(1,1,1);
                return false;
            }
        };

        // 移动原点
        moveTargetTouch.MoveOriginCompleteCallback = touchObject =>
        {
            // 第一关漫天飞物体还回去了，继续引导
            if (questionIndex == 0 && !showContourForBag)
            {
                // Once the bag outline has shown, showContourForBag is true and the guide is not
                // restarted.
                StartCoroutine(ShowGuide());
            }
        };

        // 移动目标
        moveTargetTouch.MoveTargetCompleteCallback = (touchObject, targetObject) =>
        {
            PlayAudio(audioEffects, "drag_right");

            // The placed sprite is parented to its target at z 0. Disabling both colliders stops
            // the target from taking a second drop and stops the sprite from being dragged again;
            // HideNumNext turns the question group's colliders back on later.
            touchObject.transform.parent = targetObject.transform;
            touchObject.transform.position = new Vector3(touchObject.transform.position.x, touchObject.transform.position.y, 0);
            targetObject.GetComponent<BoxCollider2D>().enabled = false;
            touchObject.GetComponent<BoxCollider2D>().enabled = false;

            // The outline starts the chain of fade, number sprite and CheckResult.
            ShowContour(targetObject.transform.position);
        };
    }

    /// <summary>
    /// 检测结果
    /// </summary>
    private void CheckResult()
    {
        // A key has one round per sprite, with answerIndex running from 0 to Count-1. For example,
        // "pencil" with 4 sprites: after the drop in round 3, 3 >= 3 and the numbers are hidden;
        // after round 1, Play starts round 2.
        if (answerIndex >= dicQuestion[curQuestion].Count - 1)
        {
            StartCoroutine(HideNum());
        }
        else
        {
            Play();
        }
    }

    private void PlayStep()
    {
        // Tapping is blocked until the next container is ready. spriteIndex is reset so the next
        // key's answer rows start from each key's first sprite.
        needMoveItem = false;
        spriteIndex = 0;
        // 6 is the last index of arrQuestion, so this branch ends the level.
        if (questionIndex == 6)
        {
            // For example, 0 wrong gives 3 stars, 2 wrong gives 2 stars, and 4 wrong gives 1 star.
            if (wrongCount == 0)
            {
                LevelSceneHelper.Star = 3;
            }
            else if (wrongCount >= 1 && wrongCount <= 3)
            {
                LevelSceneHelper.Star = 2;
            }
            else 
            {
                LevelSceneHelper.Star = 1;
            }

            gameEndEffect.Play();
            // Complete runs only after the length of the ending dub clip has passed.
            PlayAudio(audioDub, "dub_end", () => { LevelSceneHelper.Complete(); });
        }
        else
        {
            questionIndex++;
            curQuestion = arrQuestion[questionIndex];
            // HideQuestion only calls ShowQuestion, which activates the new key's group and
            // deactivates all others.
            HideQuestion();
            // Set to -1 so that Play's increment makes the first round of the new key 0.
            answerIndex = -1;
            Play();
            StartCoroutine(PlayBeginDub());
        }
    }

    private void Play()
    {
        // The increment comes first, so SetCrayon here, and later ShowContour and ShowNum, see the
        // new round number.
        answerIndex++;
        // The row shrinks, and the "HideAnswer" tag then rebuilds it through ShowAnswer.
        HideAnswer();
        SetCrayon();
    }

    private void SetCrayon()
    {
        // For crayons, in rounds 0–2 every child from index 3 on gets triggerName "disable", so
        // drops are limited to the first three children. In round 3 they are set back to
        // "answer_". ShowContour splits "10" and "16" at the same point.
        if (questionIndex == 6)
        { 
            if (answerIndex == 0)
            {
                GameObject go = GameObject.Find(arrQuestion[questionIndex]);
                for (int i = 0; i < go.transform.childCount; i++)
                {
                    if (i >= 3)
                    {
                        Transform trans = go.transform.GetChild(i);
                        MoveTargetObject moveTargetObject = trans.gameObject.GetComponent<MoveTargetObject>();
                        if (moveTargetObject != null)
                        {
                            moveTargetObject.triggerName = "disable";
                        }
                    }
                }
            }
            else if (answerIndex == 3)
            {
                GameObject go = GameObject.Find(arrQuestion[questionIndex]);
                for (int i = 0; i < go.transform.childCount; i++)
                {
                    if (i >= 3)
                    {
                        Transform trans = go.transform.GetChild(i);
                        MoveTargetObject moveTargetObject = trans.gameObject.GetComponent<MoveTargetObject>();
                        if (moveTargetObject != null)
                        {
                            moveTargetObject.triggerName = "answer_";
                        }
                    }
                }
            }
        }
    }

    private void HideQuestion()
    {
        ShowQuestion();
    }

    private void HideAnswer()
    {
        for (int i = 0; i < answers.transform.childCount; i++)
        {
            // Only the first child's tween carries the tag, so ShowAnswer runs once per shrink
            // rather than once per answer.
            iTweenUtil.ScaleTo(answers.transform.GetChild(i).gameObject, this.gameObject, new Vector3(0, 0, 0), 0.3f, 0, i == 0 ? "HideAnswer" : "", iTween.EaseType.linear, iTween.LoopType.none);
        }
    }

    #region iTween回调
    /// <summary>
    /// Each branch matches a tag string that this class passes to an iTweenUtil call.
    /// </summary>
    void iTweenOncomplete(string param)
    {
        if (param == "HideAnswer")
        {
            ShowAnswer();
        }
        else if (param == "MoveAnswers")
        {
            // The guide starts when the answer row arrives, but only in the first question.
            if (questionIndex == 0)
            {
                StartCoroutine(ShowGuide());
            }
        }
        else if (param == "HideQuestion")
        {
            ShowQuestion();
        }
        else if (param == "HideContour")
        {
            ShowNum();
        }
        else if (param == "ShowClickHint")
        {
            // In the first question, taps become possible once the hint has finished growing.
            needMoveItem = true;
        }
        else if (param == "ShowNum")
        {
            CheckResult();
        }
        else if (param == "HideNum")
        {
            HideNumNext();
        }
        else if (param == "MoveItem")
        {
           MoveItemComplete();
        }
        else if (param == "ShowBookbag")
        {
            armatureBookBag.animation.Play("10");
        }
        else if (param == "ShowYellowBox")
        {
            armatureYellowBox.animation.Play("2");
        }
        else if (param == "ShowGreenBox")
        {
            armatureGreenBox.animation.Play("6");
        }
        else if (param == "MoveToEnd")
        {
            PlayStep();
        }
    }
    #endregion

    #region 轮廓
    /// <summary>
    /// 显示轮廓线
    /// </summary>
    private void ShowContour(Vector3 position)
    {
        string question = arrQuestion[questionIndex];
        float width = 1;
        float height = 1;

        if (question == arrQuestion[0])
        {
            // This marks that the bag has been dropped, which stops the drag Condition and
            // MoveOriginCompleteCallback from touching the guide again.
            showContourForBag = true;
            armatureContour.animation.Play("12");
            width = 0.55f;
            height = 0.55f;
        }
        else if (question == arrQuestion[1])
        {
            armatureContour.animation.Play("14");
            width = 0.56f;
            height = 0.47f;
        }
        else if (question == arrQuestion[2])
        {
            armatureContour.animation.Play("6");
            width = 0.34f;
            height = 0.42f;
        }
        else if (question == arrQuestion[3])
        {
            armatureContour.animation.Play("5");
            width = 0.35f;
            height = 0.47f;
        }
        else if (question == arrQuestion[4])
        {
            armatureContour.animation.Play("8");
            width = 0.48f;
            height = 0.6f;
        }
        else if (question == arrQuestion[5])
        {
            armatureContour.animation.Play("1");
            width = 0.34f;
            height = 0.34f;
        }
        else if (question == arrQuestion[6])
        {
            // answerIndex is still the current round here, because Play increments it only after
            // the number appears. Rounds 0–2 play "10" and rounds 3 and later play "16".
            if (answerIndex > 2)
            {
                armatureContour.animation.Play("16");            
            }
            else
            {
                armatureContour.animation.Play("10");
            }
            width = 0.4f;
            height = 0.5f;
        }

        // The base size is enlarged by 1.4. For example, "pencil" gives a scale of 0.672 × 0.84.
        contour.transform.localScale = new Vector3(width * 1.4f,  height * 1.4f, 1);
        contour.transform.position = position;
    }

    private void HandleContour(string type, EventObject eventObject)
    {
        if (type == EventObject.COMPLETE)
        {
            // Completion of animation "2" is ignored; any other completion fades the outline's
            // active children. If no child is active, neither the fade nor the number step starts.
            if (eventObject.animationState.name != "2")
            {
                for (int i = 0; i < contour.transform.childCount; i++)
                {
                    GameObject line = contour.transform.GetChild(i).gameObject;
                    if (line.activeSelf)
                    {
                        MeshRenderer renderer = line.GetComponent<MeshRenderer>();
                        rendererList.Add(renderer);
                    }
                }
                if (rendererList.Count > 0)
                {
                    rendererAlpha = 255;
                    StartCoroutine(HideContour());
                }
            }
        }
    }

    /// <summary>
    /// 隐藏轮廓
    /// </summary>
    private IEnumerator HideContour()
    {
        // Recursive coroutine: each pass subtracts 10, applies alpha/255 to every collected
        // renderer, then waits 0.02 s. From 255, the 26th pass reaches -5, so the fade lasts about
        // 25 waits (0.5 s).
        rendererAlpha = rendererAlpha - 10;
        foreach (MeshRenderer r in rendererList)
        {
            r.material.color = new Color(1, 1, 1, rendererAlpha / 255);
        }

        if (rendererAlpha <= 0)
        {
            // The outline is hidden by zero scale. Colors are reset to opaque because the same
            // renderers serve the next outline, and the list is cleared so HandleContour doesn't
            // collect them twice.
            contour.transform.localScale = new Vector3(0, 0, 1);
            foreach (MeshRenderer r in rendererList)
            {
                r.material.color = new Color(1, 1, 1, 1);
            }
            rendererList.Clear();
            ShowNum();
        }
        else
        {
            yield return new WaitForSeconds(0.02f);
            yield return HideContour();
        }
    }
    #endregion

    #region 数字
    /// <summary>
    /// 显示数字
    /// </summary>
    private void ShowNum()
    {
        // offsetY sets how far above the outline's center the number sits, chosen per key.
        string question = arrQuestion[questionIndex];
        float offsetY = 1;

        if (question == arrQuestion[0])
        {
            offsetY = 1.62f;
        }
        else if (question == arrQuestion[1])
        {
            offsetY = 1.63f;
        }
        else if (question == arrQuestion[2])
        {
            offsetY = 0.865f;
        }
        else if (question == arrQuestion[3])
        {
            offsetY = 0.723f;
        }
        else if (question == arrQuestion[4])
        {
            offsetY = 0.7675f;
        }
        else if (question == arrQuestion[5])
        {
            offsetY = 1.167f;
        }
        else if (question == arrQuestion[6])
        {
            offsetY = 0.813f;
        }

        // Round 0 gives "num01", which loads Sprites/num01.png and plays dub_num1.
        string strName = "num0" + (answerIndex + 1);
        Sprite sprite = ResourcesUtil.Load<Sprite>("Sprites/" + strName + ".png");
        // Each number is a new object under numbers; HideNumNext destroys all of them once every
        // number has shrunk.
        GameObject goNum = new GameObject();
        goNum.name = strName;
        goNum.transform.parent = numbers.transform;
        goNum.AddComponent<SpriteRenderer>().sprite = sprite;

        Vector3 v = contour.transform.position;
        goNum.transform.position = new Vector3(v.x, v.y + offsetY, 1);
        goNum.transform.localScale = new Vector3(0, 0, 0);
        // The number grows from zero over 0.5 s, and the "ShowNum" tag then calls CheckResult.
        iTweenUtil.ScaleTo(goNum, gameObject, new Vector3(1, 1, 1), 0.5f, 0, "ShowNum", iTween.EaseType.linear, iTween.LoopType.none);

        // 播放：一个蜡笔
        PlayAudio(audioEffects, "dub_num" + (answerIndex + 1));
    }

    private IEnumerator HideNum()
    {
        yield return new WaitForSeconds(0.8f);

        for (int i = 0; i < answers.transform.childCount; i++)
        {
            // These tweens pass an empty tag, so they call nothing back; the 0.3 s wait below
            // matches the shrink time.
            iTweenUtil.ScaleTo(answers.transform.GetChild(i).gameObject, this.gameObject, new Vector3(0, 0, 0), 0.3f, 0, "", iTween.EaseType.linear, iTween.LoopType.none);
        }

        yield return new WaitForSeconds(0.3f);

        // This counts the number sprites placed for this key. Each shrink passes the "HideNum"
        // tag, so HideNumNext moves on to the next one.
        hideNumCount = numbers.transform.childCount;
        hideNumIndex = 0;
        if (hideNumCount > 0)
        {
            GameObject go = numbers.transform.GetChild(hideNumIndex).gameObject;
            // In the first question, the first number shrinks without its sound.
            if (questionIndex != 0)
            {
                PlayAudio(audioEffects, "dub_num" + (hideNumIndex + 1));
            }
            iTweenUtil.ScaleTo(go, this.gameObject, new Vector3(0, 0, 0), 0.5f, 0, "HideNum", iTween.EaseType.linear, iTween.LoopType.none);
        }
        else
        {
            // With no numbers to hide, the game moves straight to the next key.
            PlayStep();
        }
    }

    private void HideNumNext()
    {
        hideNumIndex++;
        if (hideNumIndex < hideNumCount)
        {
            GameObject go = numbers.transform.GetChild(hideNumIndex).gameObject;
            PlayAudio(audioEffects, "dub_num" + (hideNumIndex + 1));
            iTweenUtil.ScaleTo(go, this.gameObject, new Vector3(0, 0, 0), 0.5f, 0, "HideNum", iTween.EaseType.linear, iTween.LoopType.none);
        }
        else
        {
            string question = arrQuestion[questionIndex];
            GameObject go = GameObject.Find(question);
            for (int i = 0; i < go.transform.childCount; i++)
            {
                // This turns on the BoxCollider2D of every child of the question group, including
                // targets turned off on drop, so the tap raycast in Update can hit them. Each
                // child needs a BoxCollider2D, or GetComponent returns null and this throws.
                go.transform.GetChild(i).gameObject.GetComponent<BoxCollider2D>().enabled = true;
            }

            for (int i = 0; i < numbers.transform.childCount; i++)
            {
                GameObject goNext = numbers.transform.GetChild(i).gameObject;
                // Destroy takes effect at the end of the frame.
                Destroy(goNext);
            }

            // The bag question shows the hint. "pencilbox" and "book" bring the book bag, "eraser"
            // and "pencil" the yellow box, "ruler" and "crayon" the green box. The container's
            // arrival tag starts its animation, and that animation's end sets needMoveItem.
            if (question == arrQuestion[0])
            {
                ShowClickHint();
            }
            else if (question == arrQuestion[1])
            {
                ShowBookbag();
            }
            else if (question == arrQuestion[2])
            {
                ShowYellowBox();
            }
            else if (question == arrQuestion[3])
            {
                ShowGreenBox();
            }
            else if (question == arrQuestion[4])
            {
                ShowYellowBox();
            }
            else if (question == arrQuestion[5])
            {
                ShowBookbag();
            }
            else if (question == arrQuestion[6])
            {
                ShowGreenBox();
            }

            // These are the tap-phase counters: moveIndex picks the next slot, and moveCount is
            // the number of items that must arrive before the container closes.
            moveIndex = 0;
            moveCompleteCount = 0;
            moveCount = dicQuestion[curQuestion].Count;
        }
    }
    #endregion

    #region 动画
    private void ShowClickHint()
    {
        // 放在第一个小方块上
        GameObject go = GameObject.Find("bag01");
        clickHint.transform.position = go.transform.position;
        // The hint grows on bag01, and its "ShowClickHint" tag enables tapping.
        iTweenUtil.ScaleTo(clickHint, this.gameObject, Vector3.one, 0.5f, 0, "ShowClickHint", iTween.EaseType.linear, iTween.LoopType.none);
    }

    /// <summary>
    /// 显示引导
    /// </summary>
    IEnumerator ShowGuide()
    {
        // This loops without end: show the hint over answer_bag, after 1 s glide to bag01 over 1
        // s, wait 2 s, shrink, wait 1.5 s, then repeat. The StopAllCoroutines call in the drag
        // Condition stops it.
        GameObject go = GameObject.Find("answer_bag");
        clickHint.transform.position = go.transform.position;
        iTweenUtil.ScaleTo(clickHint, this.gameObject, Vector3.one, 0.5f, 0, "", iTween.EaseType.linear, iTween.LoopType.none);
        yield return new WaitForSeconds(1);

        Vector3 v = GameObject.Find("bag01").transform.position;
        iTweenUtil.MoveTo(clickHint, this.gameObject, v, 1, 0, "", iTween.EaseType.linear, iTween.LoopType.none);

        yield return new WaitForSeconds(1 + 1);
        iTweenUtil.ScaleTo(clickHint, this.gameObject, Vector3.zero, 0.5f, 0, "", iTween.EaseType.linear, iTween.LoopType.none);
        yield return new WaitForSeconds(1.5f);
        yield return ShowGuide();
    }

    private void HideClickHint()
    {
        // The hint is hidden by zero scale rather than deactivated, so a later ScaleTo can show it
        // again.
        clickHint.transform.localScale = Vector3.zero;
    }

    private void ShowBookbag()
    {
        // The target x is shifted by deviatingX. The "ShowBookbag" tag starts animation "10" on
        // arrival.
        iTweenUtil.MoveTo(bookBag, this.gameObject, new Vector3(3.53f + deviatingX, -2.46f, 1), 1, 0, "ShowBookbag", iTween.EaseType.linear, iTween.LoopType.none);
    }

    private void ShowYellowBox()
    {
        iTweenUtil.MoveTo(yellowBox, this.gameObject, new Vector3(2.89f + deviatingX, -2.83f, 1), 1, 0, "ShowYellowBox", iTween.EaseType.linear, iTween.LoopType.none);
    }

    private void ShowGreenBox()
    {
        iTweenUtil.MoveTo(greenBox, this.gameObject, new Vector3(2.89f + deviatingX, -2.83f, 1), 1, 0, "ShowGreenBox", iTween.EaseType.linear, iTween.LoopType.none);
    }

    /// <summary>
    /// 移动物体
    /// </summary>
    /// <param name="go"></param>
    private void MoveItem(GameObject go)
    {
        if (go == null)
        {
            return;
        }

        string question = arrQuestion[questionIndex];
        Vector3 v = Vector3.zero;
        // The bag flies to a fixed point; every other key's items fly to numbered placeholder
        // objects.
        if (question == arrQuestion[0])
        {
            v = new Vector3(11.17f, -4.09f, 1);
            HideClickHint();
        }
        else
        {
            if (question == arrQuestion[1])
            {
                SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
                if (sr != null)
                {
                    // For "pencilbox", each later item is drawn lower (19, 18, …) and its first
                    // child one step below that; for example, moveIndex 2 gives 17 and 16. Other
                    // keys rise from 10, with the child one step above; for example, moveIndex 2
                    // gives 12 and 13.
                    sr.sortingOrder = 19 - moveIndex;
                }
                if (go.transform.childCount > 0)
                {
                    go.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = 19 - moveIndex - 1;
                }
            }
            else
            {
                SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
                if (sr != null)
                {
                    sr.sortingOrder = 10 + moveIndex;
                }
                if (go.transform.childCount > 0)
                {
                    go.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = 10 + moveIndex + 1;
                }
            }

            // For example, "ruler" with moveIndex 1 looks for "ruler2_ph". If nothing is found, v
            // stays Vector3.zero and the scale is not changed.
            GameObject goPh = GameObject.Find(question + (moveIndex + 1) + "_ph");
            if (goPh != null)
            {
                v = goPh.transform.position;
                Vector3 localScale = goPh.transform.localScale;
                // The item shrinks to 0.75 of the placeholder's scale for "pencilbox" and to 0.88
                // for every other key.
                if (questionIndex == 1)
                {
                    iTweenUtil.ScaleTo(go, this.gameObject, localScale * 0.75f, 0.5f, 0, "", iTween.EaseType.linear, iTween.LoopType.none);
                }
                else 
                {
                    iTweenUtil.ScaleTo(go, this.gameObject, localScale * 0.88f, 0.5f, 0, "", iTween.EaseType.linear, iTween.LoopType.none);
                }
            }
        }

        if (question == arrQuestion[1] || question == arrQuestion[5])
        {
            // "pencilbox" and "book" items fly along a two-point path over 1 s, through 0.8 ×
            // target x and 0.8 × current y. For example, target x 5 and start y -1 give a midpoint
            // of (4, -0.8, 1). Other keys' items move straight in 0.5 s.
            Vector3 mid = new Vector3(v.x * 0.8f, go.transform.position.y * 0.8f, 1);
            Vector3[] path = { mid, v };
            iTweenUtil.MoveToPath(go, this.gameObject, path, 1, 0, "MoveItem", iTween.EaseType.linear, iTween.LoopType.none);
        }
        else
        {
            iTweenUtil.MoveTo(go, this.gameObject, v, 0.5f, 0, "MoveItem", iTween.EaseType.linear, iTween.LoopType.none);
        }
        // Counted at the start of the move, not on arrival. Quick successive clicks still get
        // separate slots, since needMoveItem stays true; a moved item is no longer clickable.
        go.tag = "Untagged";
        moveIndex++;
    }

    /// <summary>
    /// 移动物体完成
    /// </summary>
    void MoveItemComplete()
    {
        // 播放：飘……
        PlayAudio(audioEffects, "fly");

        // Arrivals are counted apart from moveIndex. The container closes only when all moveCount
        // flights have finished.
        moveCompleteCount++;
        if (moveCompleteCount >= moveCount)
        {
            // Each key is paired with the container it filled. The bag question has no container
            // and goes straight to PlayStep.
            if (curQuestion == arrQuestion[1] || curQuestion == arrQuestion[5])
            {
                MoveBagToEnd();
            }
            else if (curQuestion == arrQuestion[2] || curQuestion == arrQuestion[4])
            {
                MoveYellowBoxToEnd();
            }
            else if (curQuestion == arrQuestion[3] || curQuestion == arrQuestion[6])
            {
                MoveGreenBoxToEnd();
            }
            else
            {
                PlayStep();
            }
        }
    }

    /// <summary>
    /// 移动书包到指定位置
    /// </summary>
    private void MoveBagToEnd()
    {
        // The items are reparented so they move with the container's exit tween. Sorting order 21
        // draws it in front, and the end of animation "12" leads through HandleBookBag to the
        // exit.
        SetParent(bookBag);
        armatureBookBag.sortingOrder = 21;
        armatureBookBag.animation.Play("12");
    }

    /// <summary>
    /// 移动橡皮盒到指定位置
    /// </summary>
    private void MoveYellowBoxToEnd()
    {
        SetParent(yellowBox);
        armatureYellowBox.sortingOrder = 21;
        armatureYellowBox.animation.Play("4");
    }

    /// <summary>
    /// 移动尺子盒到指定位置
    /// </summary>
    private void MoveGreenBoxToEnd()
    {
        SetParent(greenBox);
        armatureGreenBox.sortingOrder = 21;
        armatureGreenBox.animation.Play("8");
    }

    /// <summary>
    /// 设置父级
    /// </summary>
    /// <param name="parent"></param>
    private void SetParent(GameObject parent)
    {
        // The children are copied to a list first, because changing a child's parent removes it
        // from obj's child list and would shift the indices during the loop.
        GameObject obj = GameObject.Find(curQuestion);
        IList<Transform> list = new List<Transform>();
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            list.Add(obj.transform.GetChild(i));
        }
        foreach (Transform trans in list)
        {
            trans.parent = parent.transform;
        }
    }
    #endregion

    #region 显示问题
    /// <summary>
    /// 显示问题
    /// </summary>
    private void ShowQuestion()
    {
        for (int i = 0; i < questions.transform.childCount; i++)
        {
            GameObject goQuestion = questions.transform.GetChild(i).gameObject;
            if (goQuestion.name == curQuestion)
            {
                goQuestion.SetActive(true);
                for (int j = 0; j < goQuestion.transform.childCount; j++)
                {
                    MoveTargetObject moveTargetObject = goQuestion.transform.GetChild(j).GetComponent<MoveTargetObject>();
                    if (moveTargetObject != null)
                    {
                        // Setting triggerName back to "answer_" undoes the "disable" that
                        // SetCrayon sets on the crayon group.
                        moveTargetObject.triggerName = "answer_";
                    }
                }
            }
            else
            {
                goQuestion.SetActive(false);
            }
        }
    }
    #endregion

    #region 显示答案
    /// <summary>
    /// 显示答案
    /// </summary>
    private void ShowAnswer()
    {
        for (int i = 0; i < answers.transform.childCount; i++)
        {
            // The whole row is rebuilt each round. Destroy is deferred, so the old answers still
            // exist until the end of this frame.
            Destroy(answers.transform.GetChild(i).gameObject);
        }

        tempList.Clear();
        answerList.Clear();

        // The candidates are every key except the current one.
        for (int i = 0; i < arrQuestion.Length; i++)
        {
            string key = arrQuestion[i];
            if (key != curQuestion)
            {
                tempList.Add(key);
            }
        }

        GetAnswerList(tempList);
        // Random.Range with ints excludes its upper bound, so Count + 1 lets the right answer land
        // at any of the four positions, including the end.
        int index = UnityEngine.Random.Range(0, answerList.Count + 1);
        answerList.Insert(index, curQuestion);

        IList<Sprite> arrSprite = new List<Sprite>();
        for (int i = 0; i < 4; i++)
        {
            // The four entries are the right key plus the three picked keys. Each key's sprite is
            // chosen by cycling its list with spriteIndex.
            string key = answerList[i];
            IList<Sprite> list = dicQuestion[key];
            arrSprite.Add(GetAnswerSprite(list));
        }

        float space = 5;
        // Layout in pixels across 1100, with a 5-pixel margin on each side and equal gaps. For
        // example, four sprites 200 wide give gaps of (1090 − 800) / 3 ≈ 96.67 and centers at
        // −445, −148.33, 148.33 and 445, which are divided by 100 to get local positions.
        float spaceX = (1100 - space * 2 - (arrSprite[0].rect.width + arrSprite[1].rect.width + arrSprite[2].rect.width + arrSprite[3].rect.width)) / 3;
        float x = -(550 - space);
        x += arrSprite[0].rect.width * 0.5f;

        GameObject prefab = ResourcesUtil.Load<GameObject>("Prefabs/answer.prefab");

        for (int i = 0; i < 4; i++)
        {
            GameObject goAnswer = Instantiate(prefab, answers.transform);
            goAnswer.transform.localPosition = new Vector3() { x = x / 100f, y = 0, z = 0 };
            goAnswer.GetComponent<SpriteRenderer>().sprite = arrSprite[i];
            goAnswer.name = "answer_" + answerList[i];
            // The collider matches the sprite's pixel size divided by 100.
            goAnswer.GetComponent<BoxCollider2D>().size = new Vector2 { x = arrSprite[i].rect.width / 100f, y = arrSprite[i].rect.height / 100f };
            if (i < 3)
            {
                x += arrSprite[i].rect.width * 0.5f + spaceX + arrSprite[i + 1].rect.width * 0.5f;
            }
        }
        // The next rebuild shows the next sprite of each key.
        spriteIndex++;

        // The row starts below, at y -5, and slides up to -2.88 in 0.3 s; its "MoveAnswers" tag
        // can start the guide.
        answers.transform.position = new Vector3(0, -5, 0);
        iTweenUtil.MoveTo(answers, this.gameObject, new Vector3(0, -2.88f, 0), 0.3f, 0, "MoveAnswers", iTween.EaseType.linear, iTween.LoopType.none);
    }

    /// <summary>
    /// 从列表里取出一个答案
    /// </summary>
    /// <param name="arrSprite"></param>
    /// <returns></returns>
    private Sprite GetAnswerSprite(IList<Sprite> arrSprite)
    {
        int count = arrSprite.Count;
        // The index wraps around the list. For example, crayon with 6 sprites at spriteIndex 7
        // gives index 1, and bag with 1 sprite always gives index 0.
        int index = spriteIndex % count;
        return arrSprite[index];
    }

    /// <summary>
    /// 随机摘取答案列表
    /// </summary>
    /// <param name="tempList"></param>
    /// <returns></returns>
    private void GetAnswerList(IList<string> tempList)
    {
        // Recursion stops at three picks or when no candidates remain. Each pick is removed, so no
        // key appears twice; with seven keys there are six candidates, so three picks always fit.
        if (answerList.Count >= 3 || tempList.Count == 0)
        {
            return;
        }
        int index = UnityEngine.Random.Range(0, tempList.Count);
        answerList.Add(tempList[index]);
        tempList.RemoveAt(index);
        GetAnswerList(tempList);
    }
    #endregion

    #region 声音相关
    protected void PlayAudio(AudioSource audioSource, string audioPath, Action callback = null)
    {
        // Stopping first cuts off anything this source was playing. A callback already scheduled
        // for that earlier clip still runs when its own time is up.
        audioSource.Stop();
        audioSource.clip = ResourcesUtil.Load<AudioClip>("Audios/" + audioPath + ".mp3");
        audioSource.Play();
        if (callback != null)
        {
            StartCoroutine(AudioEffectCallback(audioSource.clip.length, callback));
        }
    }

    private IEnumerator AudioEffectCallback(float time, Action callback)
    {
        // WaitForSeconds counts scaled game time, so the callback follows the clip's nominal
        // length.
        yield return new WaitForSeconds(time);
        callback();
    }
    #endregion
}
