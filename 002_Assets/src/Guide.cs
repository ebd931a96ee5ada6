/*
 * Plays a counting guide for adding or subtracting fruit: one fruit kind is picked at random, num1
 * fruits stand on the shore and, for addition, num2 more ride in a boat. Start reads num1, num2
 * and the mode from LevelSceneHelper, builds the fruits and number bubbles, then runs Begin, which
 * voices the starting numbers and enables touch. Each click in Update moves one fruit, to the
 * shore for addition or into the boat for subtraction. After num2 moves the boat leaves, and
 * PlayFormula reads out the whole equation before RemoveGuide ends the guide. All layout points
 * are offsets from the camera position captured in Start.
 */
using DragonBones;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Guide : MonoBehaviour
{
    /// <summary>
    /// 水果名称
    /// </summary>
    private string fruitName;
    /// <summary>
    /// 龙骨骨架名称
    /// </summary>
    private string armatureName;
    /// <summary>
    /// 第一个数字
    /// </summary>
    private int num1;
    /// <summary>
    /// 第二个数字
    /// </summary>
    private int num2;
    /// <summary>
    /// 引导类型
    /// </summary>
    private int guideType;
    /// <summary>
    /// 位置索引
    /// </summary>
    private int positionIndex = 0;
    /// <summary>
    /// 点击次数
    /// </summary>
    private int clickNum = 0;
    /// <summary>
    /// 船
    /// </summary>
    private GameObject boat;
    /// <summary>
    /// 配音
    /// </summary>
    private AudioSource audioDub;
    /// <summary>
    /// 音效
    /// </summary>
    private AudioSource audioEffects;
    /// <summary>
    /// 第一个泡泡
    /// </summary>
    private GameObject bubbleNum1;
    /// <summary>
    /// 第二个泡泡
    /// </summary>
    private GameObject bubbleNum2;
    /// <summary>
    /// 第三个泡泡
    /// </summary>
    private GameObject bubbleNum3;
    /// <summary>
    /// 运算符气泡
    /// </summary>
    private GameObject bubbleOperator;
    /// <summary>
    /// 等号气泡
    /// </summary>
    private GameObject bubbleEqual;
    /// <summary>
    /// 气泡最终位置
    /// </summary>
    private float bubbleEndY;
    /// <summary>
    /// 跳跃高度
    /// </summary>
    private float jumpY;
    /// <summary>
    /// 提示
    /// </summary>       
    private GameObject hint;
    /// <summary>
    /// 海岸
    /// </summary>
    private GameObject shore;
    /// <summary>
    /// 是否能点击
    /// </summary>
    private bool canTouch;
    /// <summary>
    /// 第一枚水果位置列表
    /// </summary>
    private List<Vector3> num1PositionList;
    /// <summary>
    /// 第二枚水果位置列表
    /// </summary>
    private List<Vector3> num2PositionList;
    /// <summary>
    /// 第一枚水果骨架组件列表
    /// </summary>
    private IList<UnityArmatureComponent> num1List;
    /// <summary>
    /// 第二枚水果骨架组件列表
    /// </summary>
    private IList<UnityArmatureComponent> num2List;
    /// <summary>
    /// 船上水果骨架组件列表
    /// </summary>
    private IList<UnityArmatureComponent> inBoatList;
    /// <summary>
    /// These hold the camera position captured in Start; every hard-coded layout point is added to
    /// them, so the scene lines up wherever the camera sits.
    /// </summary>
    private float offsetX = 0;
    private float offsetY = 0;
    private void Start()
    {
        num1List = new List<UnityArmatureComponent>();
        num2List = new List<UnityArmatureComponent>();
        inBoatList = new List<UnityArmatureComponent>();
        // Centres the guide on the camera in x and y, with z kept at 0.
        transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0);
        offsetX = Camera.main.transform.position.x;
        offsetY = Camera.main.transform.position.y;

        boat = GameObject.Find("boat");
        bubbleNum1 = GameObject.Find("bubbleNum1");
        bubbleNum2 = GameObject.Find("bubbleNum2");
        bubbleNum3 = GameObject.Find("bubbleNum3");
        bubbleOperator = GameObject.Find("bubbleOperator");
        bubbleEqual = GameObject.Find("bubbleEqual");
        hint = GameObject.Find("hint");
        shore = GameObject.Find("shore");
        audioDub = GameObject.Find("GuideAudioDub").GetComponent<AudioSource>();
        audioEffects = GameObject.Find("GuideAudioEffects").GetComponent<AudioSource>();
        audioDub.enabled = true;
        bubbleEndY = 2.52f;
        // This is the height that fruits drop to or walk along: 0.1 above the camera centre, in
        // world space.
        jumpY = 0.1f + offsetY;
        canTouch = false;

        // The two arrays are paired by index, and Random.Range with int bounds returns 0 to 3, so
        // the fruit name and armature name always match.
        string[] fruitNameArray = new string[] { "apple", "orange", "strawberry", "watermelon" };
        string[] armatureNameArray = new string[] { "jgh", "cxvcv", "asdsd", "dsfdf" };
        int fruitIndex = UnityEngine.Random.Range(0, 4);
        fruitName = fruitNameArray[fruitIndex];
        armatureName = armatureNameArray[fruitIndex];

        // Loads the skeleton and atlas for the chosen fruit from Resources; InitNum1 and InitNum2
        // build their armatures from this data by armatureName, so it must be loaded first.
        UnityFactory.factory.LoadDragonBonesData(string.Format("Animations/guide_{0}/skeleton", fruitName));
        UnityFactory.factory.LoadTextureAtlasData(string.Format("Animations/guide_{0}/texture", fruitName), null, 0f);
        // Each slot list holds 10 entries, so for addition num1 + num2 must be at most 10, and for
        // subtraction num1 must be at most 10.
        InitNum1ItemPosition();
        InitNum2ItemPosition();
        num1 = LevelSceneHelper.GuideNum1;
        num2 = LevelSceneHelper.GuideNum2;
        guideType = LevelSceneHelper.GuideType;

        clickNum = 0;
        // For addition, boat fruits fill the shore slots after the num1 fruits already there, so
        // the next slot starts at num1; for subtraction, fruits fill the boat slots from 0.
        if (guideType == 0)
        {
            positionIndex = num1;
        }
        else
        {
            positionIndex = 0;
        }
        // These need num1, num2 and guideType, so they run only after those values are read.
        InitOperator();
        InitNum1();
        InitNum2();
        StartCoroutine(Begin());
    }

    /// <summary>
    /// Each mouse press is ignored until Begin sets canTouch; after that, a 2D raycast with zero
    /// direction picks whichever collider lies under the pointer.
    /// </summary>
    private void Update()
    {
        //鼠标在屏幕区域点击

        if (Input.GetMouseButtonDown(0))
        {

            if (!canTouch)
                return;

            RaycastHit2D hit2d = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

            if (hit2d.collider != null)
            {
                Debug.Log("hit2d.collider.name" + hit2d.collider.name);
                // The background has its own collider; clicking it must not count as a fruit or
                // remove the hint.
                if (hit2d.collider.name == "guide_bg1")
                {
                    return;
                }
                Destroy(hint);

                // Each click starts its own coroutine, so several fruits can move at once; each
                // coroutine disables the clicked collider in its first step, so the same fruit
                // cannot start twice.
                if (guideType == 1)
                {
                    StartCoroutine(SubtractOperator(hit2d.collider.gameObject));
                }
                else
                {
                    StartCoroutine(AddOperator(hit2d.collider.gameObject));
                }
            }
        }
    }

    /// <summary>
    /// 跳到岸上加法
    /// </summary>
    private IEnumerator AddOperator(GameObject colliderObject)
    {
        colliderObject.GetComponent<Collider2D>().enabled = false;
        var x = colliderObject.transform.position.x;
        GuideFruit guideFruit = colliderObject.GetComponent<GuideFruit>();
        //瞬移上空并跳下来
        yield return guideFruit.Jump(new Vector3(x, jumpY, 0));

        // Example: with num1 = 3, the first click takes slot 3; positionIndex then becomes 4, and
        // the walk uses sorting order 10015, above the shore fruits at 10010 to 10012.
        Vector3 nextPosition = num1PositionList[positionIndex];
        Vector3 targetPosition = new Vector3(nextPosition.x + offsetX, nextPosition.y + offsetY, nextPosition.z);

        positionIndex++;
        // The walk direction depends on whether the target lies to the right of the fruit's x;
        // both strings are passed to GuideFruit unchanged.
        string direction = "13";
        if (targetPosition.x > x)
        {
            //从左边跳
            direction = "14";
        }
        //去下一格跳
        yield return guideFruit.Walk(direction, targetPosition, 10011 + positionIndex);
        // Reparenting to the guide instead of leaving the fruit under the boat keeps it on the
        // shore when the boat sails off.
        colliderObject.transform.parent = this.gameObject.transform;
        clickNum++;
        // clickNum counts finished moves, not presses, so the finale starts only once num2 moves
        // have completed.
        if (clickNum == num2)
        {
            Debug.Log("动物跳完了");
            //移动船
            yield return new WaitForMoveTo(boat, this.gameObject, new Vector3(12.88f + offsetX, -1.79f + offsetY, 0), 0, 4f, "", iTweenCustom.EaseType.linear, iTweenCustom.LoopType.none);
            for (int i = 0; i < num1List.Count; i++)
            {
                num1List[i].animation.Play("7");
            }
            for (int i = 0; i < num2List.Count; i++)
            {
                num2List[i].animation.Play("7");
            }
            // Voices the sum, e.g. num1 = 3 and num2 = 4 plays Guide/num_7, while the result
            // bubble grows from 0.2 to 0.8 scale and rises to the formula row.
            PlayAudio(audioDub, "Guide/num_" + (num1 + num2));

            bubbleNum3.transform.position = new Vector3(-0.73f + offsetX, 0.96f + offsetY);
            bubbleNum3.transform.localScale = new Vector3(0.2f, 0.2f, 1);
            iTweenUtil.ScaleTo(bubbleNum3, this.gameObject, new Vector3(0.8f, 0.8f, 1), 0.3f, 0, "", iTween.EaseType.linear, iTween.LoopType.none);
            yield return new WaitForMoveTo(bubbleNum3, this.gameObject, new Vector3(3f + offsetX, bubbleEndY + offsetY, 0), 1f, 0, "", iTweenCustom.EaseType.linear, iTweenCustom.LoopType.none);
            yield return PlayFormula();
        }

    }

    /// <summary>
    /// 跳到船上减法
    /// </summary>
    private IEnumerator SubtractOperator(GameObject colliderObject)
    {
        // Ignores clicks once num2 fruits have boarded; positionIndex rises before the first
        // yield, so quick extra clicks are caught too, and the remaining shore fruits keep their
        // colliders but do nothing.
        if (positionIndex == num2)
            yield break;
        colliderObject.GetComponent<Collider2D>().enabled = false;
        Vector3 nextPosition = num2PositionList[positionIndex];
        // Boat slots are offsets from the boat's current position, while shore slots are offsets
        // from the camera.
        Vector3 targetPosition = new Vector3(nextPosition.x + boat.transform.position.x, nextPosition.y + boat.transform.position.y);
        positionIndex++;
        // The fruit first walks to the point above its boat slot at jumpY, then jumps down into
        // the slot.
        float selfX = targetPosition.x;
        UnityArmatureComponent armature = colliderObject.GetComponent<UnityArmatureComponent>();
        GuideFruit guideFruit = colliderObject.GetComponent<GuideFruit>();

        string direction = "2";
        if (colliderObject.transform.position.x < selfX)
        {
            //从左边跳
            direction = "12";
        }
        yield return guideFruit.WalkForBoat(direction, new Vector3(selfX, jumpY, 0), 10021 + positionIndex);
        yield return guideFruit.JumpToBoat(targetPosition);
        // Parenting to the boat makes boarded fruit travel with it when it leaves.
        colliderObject.transform.parent = boat.transform;
        inBoatList.Add(armature);
        clickNum++;
        if (clickNum == num2)
        {
            Debug.Log("动物跳完了");
            for (int i = 0; i < inBoatList.Count; i++)
            {
                inBoatList[i].animation.Play("7");
            }
            PlayAudio(audioDub, "Guide/num_" + num2);
            // In subtraction, the second number bubble appears over the boat only now, because
            // num2 is the count that has just left the shore.
            bubbleNum2.transform.position = new Vector3(1.25f + offsetX, -1.29f + offsetY);
            bubbleNum2.transform.localScale = new Vector3(0.2f, 0.2f, 1);
            iTweenUtil.ScaleTo(bubbleNum2, this.gameObject, new Vector3(0.8f, 0.8f, 1), 0.3f, 0, "", iTween.EaseType.linear, iTween.LoopType.none);
            yield return new WaitForMoveTo(bubbleNum2, this.gameObject, new Vector3(0f + offsetX, bubbleEndY + offsetY, 0), 1f, 0, "", iTweenCustom.EaseType.linear, iTweenCustom.LoopType.none);

            //移动船
            yield return new WaitForMoveTo(boat, this.gameObject, new Vector3(12.88f + offsetX, -1.79f + offsetY, 0), 0, 4f, "", iTweenCustom.EaseType.linear, iTweenCustom.LoopType.none);
            for (int i = 0; i < num1List.Count; i++)
            {
                num1List[i].animation.Play("7");
            }
            PlayAudio(audioDub, "Guide/num_" + (num1 - num2));
            // If the shore has no children left, as when every fruit boarded, the result bubble
            // grows in place at its final spot instead of rising from the first remaining fruit.
            if (shore.transform.childCount > 0)
            {
                bubbleNum3.transform.position = shore.transform.GetChild(0).transform.position;
                bubbleNum3.transform.localScale = new Vector3(0.2f, 0.2f, 1);
                iTweenUtil.ScaleTo(bubbleNum3, this.gameObject, new Vector3(0.8f, 0.8f, 1), 0.3f, 0, "", iTween.EaseType.linear, iTween.LoopType.none);
                yield return new WaitForMoveTo(bubbleNum3, this.gameObject, new Vector3(3f + offsetX, bubbleEndY + offsetY, 0), 1f, 0, "", iTweenCustom.EaseType.linear, iTweenCustom.LoopType.none);
            }
            else
            {
                bubbleNum3.transform.position = new Vector3(3f + offsetX, bubbleEndY + offsetY, 0);
                yield return new WaitForScaleTo(bubbleNum3, this.gameObject, new Vector3(0.8f, 0.8f, 1), 0.3f, 0, "", iTweenCustom.EaseType.linear, iTweenCustom.LoopType.none);
            }

            yield return PlayFormula();
        }
    }

    /// <summary>
    /// 播放算式
    /// </summary>
    private IEnumerator PlayFormula()
    {
        // Lifts the operator and equals bubbles to the formula row, then highlights and voices
        // num1, the operator, num2, equals and the result in that order. Each wait uses the length
        // of the clip PlayAudio has just loaded, so each voice line ends before the next starts.
        yield return new WaitForSeconds(0.5f);
        iTweenUtil.MoveTo(bubbleOperator, this.gameObject, new Vector3(bubbleOperator.transform.position.x, bubbleEndY + offsetY, 0), 0.5f, 0, "", iTween.EaseType.linear, iTween.LoopType.none);
        iTweenUtil.MoveTo(bubbleEqual, this.gameObject, new Vector3(bubbleEqual.transform.position.x, bubbleEndY + offsetY, 0), 0.5f, 0, "", iTween.EaseType.linear, iTween.LoopType.none);
        yield return new WaitForSeconds(0.5f);

        bubbleNum1.transform.Find("anim").GetComponent<UnityArmatureComponent>().animation.Play("2");
        PlayAudio(audioDub, "Guide/num_" + num1);
        yield return new WaitForSeconds(audioDub.clip.length);
        bubbleOperator.transform.Find("bubbleAnim").GetComponent<UnityArmatureComponent>().animation.Play("2");
        if (guideType == 1)
        {
            PlayAudio(audioDub, "Guide/dub_subtract");
        }
        else
        {
            PlayAudio(audioDub, "Guide/dub_add");
        }

        yield return new WaitForSeconds(audioDub.clip.length);

        bubbleNum2.transform.Find("anim").GetComponent<UnityArmatureComponent>().animation.Play("2");
        PlayAudio(audioDub, "Guide/num_" + num2);
        yield return new WaitForSeconds(audioDub.clip.length);

        bubbleEqual.transform.Find("bubbleAnim").GetComponent<UnityArmatureComponent>().animation.Play("2");
        PlayAudio(audioDub, "Guide/dub_equal");
        yield return new WaitForSeconds(audioDub.clip.length);

        bubbleNum3.transform.Find("anim").GetComponent<UnityArmatureComponent>().animation.Play("2");
        if (guideType == 1)
        {
            PlayAudio(audioDub, "Guide/num_" + (num1 - num2));
        }
        else
        {
            PlayAudio(audioDub, "Guide/num_" + (num1 + num2));
        }
        yield return new WaitForSeconds(audioDub.clip.length);

        // Runs once the whole equation has been read, ending the guide the same way ClickBack
        // does.
        RemoveGuide();
    }

    /// <summary>
    /// 开始 动物动画-运算符-计算结果
    /// </summary>
    private IEnumerator Begin()
    {
        yield return new WaitForSeconds(0.5f);
        Debug.Log("Begin");
        // Only the first fruit's animation length is used as the wait, since every shore fruit
        // plays the same animation; if num1 is 0 the list is empty and time stays 0.
        float time = 0;
        for (int i = 0; i < num1List.Count; i++)
        {
            var fruitAnimation = num1List[i];
            fruitAnimation.animation.Play("7");
            if (time == 0)
            {
                time = fruitAnimation.animation.lastAnimationState.totalTime;
            }
        }
        PlayAudio(audioDub, "Guide/num_" + num1);
        yield return new WaitForSeconds(time);

        for (int i = 0; i < num1List.Count; i++)
        {
            num1List[i].animation.Play("6");
        }

        // Spawns the first number bubble at the shore's first child at scale 0.2, then grows it to
        // 0.8 while it moves to x = -3 on the formula row.
        bubbleNum1.transform.position = shore.transform.GetChild(0).transform.position;
        bubbleNum1.transform.localScale = new Vector3(0.2f, 0.2f, 1);
        iTweenUtil.ScaleTo(bubbleNum1, this.gameObject, new Vector3(0.8f, 0.8f, 1), 0.3f, 0, "", iTween.EaseType.linear, iTween.LoopType.none);
        yield return new WaitForMoveTo(bubbleNum1, this.gameObject, new Vector3(-3f + offsetX, bubbleEndY + offsetY, 0), 1f, 0, "", iTweenCustom.EaseType.linear, iTweenCustom.LoopType.none);
        // The boat's move takes 2 seconds; the 2.5-second wait lets it arrive before the next
        // step.
        iTweenUtil.MoveTo(boat, this.gameObject, new Vector3(2.36f + offsetX, -1.79f + offsetY, 0), 2, 0, "", iTween.EaseType.linear, iTween.LoopType.none);
        yield return new WaitForSeconds(2.5f);

        // Only addition shows a boat load at the start; in subtraction the boat arrives empty, and
        // num2 is shown after the fruits board.
        if (guideType == 0)
        {
            //开船
            float secTime = 0;
            for (int i = 0; i < num2List.Count; i++)
            {
                var fruitAnimation = num2List[i];
                fruitAnimation.animation.Play("7");
                if (secTime == 0)
                {
                    secTime = fruitAnimation.animation.lastAnimationState.totalTime;
                }
            }
            PlayAudio(audioDub, "Guide/num_" + num2);
            yield return new WaitForSeconds(secTime);
            //爆出第二个数据
            for (int i = 0; i < num2List.Count; i++)
            {
                num2List[i].animation.Play("1");
            }
            bubbleNum2.transform.position = new Vector3(1.25f + offsetX, -1.29f + offsetY);
            bubbleNum2.transform.localScale = new Vector3(0.2f, 0.2f, 1);
            iTweenUtil.ScaleTo(bubbleNum2, this.gameObject, new Vector3(0.8f, 0.8f, 1), 0.3f, 0, "", iTween.EaseType.linear, iTween.LoopType.none);
            yield return new WaitForMoveTo(bubbleNum2, this.gameObject, new Vector3(0f + offsetX, bubbleEndY + offsetY, 0), 1f, 0, "", iTweenCustom.EaseType.linear, iTweenCustom.LoopType.none);
            yield return new WaitForSeconds(0.5f);
        }
        // Touch is enabled only after the intro sequence above has been awaited.
        canTouch = true;


        // The hint marks the fruit to tap: the last shore fruit for subtraction, or the last boat
        // fruit for addition. Index num1 - 1 or num2 - 1 expects that count to be at least 1.
        if (clickNum == 0)
        {
            if (hint != null)
            {
                if (guideType == 1)
                {
                    Vector3 nextPosition = num1PositionList[num1 - 1];
                    Vector3 targetPosition = new Vector3(nextPosition.x + offsetX, nextPosition.y + offsetY, nextPosition.z);
                    hint.transform.position = targetPosition;
                }
                else
                {
                    Vector3 nextPosition = num2PositionList[num2 - 1];
                    hint.transform.position = new Vector3(nextPosition.x + boat.transform.position.x, nextPosition.y + boat.transform.position.y);
                }

                // Starts at zero scale so it pops up to full size over 0.5 seconds with a sound.
                hint.transform.localScale = Vector3.zero;
                PlayAudio(audioEffects, "Guide/guide_appear");
                iTweenUtil.ScaleTo(hint, this.gameObject, Vector3.one, 0.5f, 0, "", iTween.EaseType.linear, iTween.LoopType.none);
            }
        }
    }

    /// <summary>
    /// 初始化运算符
    /// </summary>
    private void InitOperator()
    {
        // Number sprites are looked up by value, e.g. num1 = 3 loads Sprites/guide/guide_num3; the
        // result sprite uses num1 - num2 or num1 + num2 to match the mode.
        var num1Sprite = Resources.Load<Sprite>("Sprites/guide/guide_num" + num1);
        bubbleNum1.transform.Find("num").GetComponent<SpriteRenderer>().sprite = num1Sprite;

        var num2Sprite = Resources.Load<Sprite>("Sprites/guide/guide_num" + num2);
        bubbleNum2.transform.Find("num").GetComponent<SpriteRenderer>().sprite = num2Sprite;

        // Only subtraction swaps the operator sprite; for addition the bubble keeps the sprite it
        // already has.
        if (guideType == 1)
        {
            var operatorSprite = Resources.Load<Sprite>("Sprites/guide/guide_subtract");
            bubbleOperator.transform.Find("bubbleType").GetComponent<SpriteRenderer>().sprite = operatorSprite;

            var num3Sprite = Resources.Load<Sprite>("Sprites/guide/guide_num" + (num1 - num2));
            bubbleNum3.transform.Find("num").GetComponent<SpriteRenderer>().sprite = num3Sprite;
        }
        else
        {
            var num3Sprite = Resources.Load<Sprite>("Sprites/guide/guide_num" + (num1 + num2));
            bubbleNum3.transform.Find("num").GetComponent<SpriteRenderer>().sprite = num3Sprite;
        }
    }

    /// <summary>
    /// 初始化第一个数字
    /// </summary>
    private void InitNum1()
    {
        if (num1 == 0)
        {
            return;
        }
        for (int i = 0; i < num1; i++)
        {
            var unityArmatureComponent = UnityFactory.factory.BuildArmatureComponent(armatureName);
            // Each fruit gets its own sorting order starting at 10010, so later fruits draw over
            // earlier ones.
            unityArmatureComponent.sortingOrder = 10010 + i;
            unityArmatureComponent.animation.Play("6");
            GameObject gameObject = unityArmatureComponent.gameObject;
            gameObject.transform.parent = shore.transform;
            gameObject.AddComponent<GuideFruit>();
            Vector3 nextPosition = num1PositionList[i];
            Vector3 targetPosition = new Vector3(nextPosition.x + offsetX, nextPosition.y + offsetY, nextPosition.z);
            gameObject.transform.position = targetPosition;
            gameObject.name = "item" + i;
            num1List.Add(unityArmatureComponent);
            // Shore fruits are clickable only in subtraction, where they are the ones that board
            // the boat.
            if (guideType == 1)
            {
                gameObject.AddComponent<BoxCollider2D>();
            }
        }
    }

    /// <summary>
    /// 初始化第二个数字
    /// </summary>
    private void InitNum2()
    {
        // Subtraction starts with an empty boat, so no boat fruits are built.
        if (guideType == 1)
        {
            return;
        }
        if (num2 == 0)
        {
            return;
        }
        for (int i = 0; i < num2; i++)
        {
            var unityArmatureComponent = UnityFactory.factory.BuildArmatureComponent(armatureName);
            // The fruit is parented to the boat first, so its slot is set as a local position and
            // it rides along with the boat.
            unityArmatureComponent.gameObject.transform.parent = boat.transform;
            unityArmatureComponent.sortingOrder = 10020 + i;
            unityArmatureComponent.animation.Play("1");
            GameObject gameObject = unityArmatureComponent.gameObject;
            gameObject.AddComponent<GuideFruit>();
            gameObject.transform.localPosition = num2PositionList[i];
            gameObject.name = "boatItem" + i;
            num2List.Add(unityArmatureComponent);
            if (guideType == 0)
            {
                gameObject.AddComponent<BoxCollider2D>();
            }
        }
        Debug.Log("InitNum2");
    }

    /// <summary>
    /// 初始化第一个水果上船位置
    /// </summary>
    private void InitNum1ItemPosition()
    {
        // Ten camera-relative shore slots: the first num1 hold the starting fruits, and for
        // addition the following ones take the boat fruits.
        num1PositionList = new List<Vector3>();
        num1PositionList.Add(new Vector3(-0.73f, 0.91f, -2));
        num1PositionList.Add(new Vector3(0.38f, 0.96f, -2));
        num1PositionList.Add(new Vector3(1.45f, 0.92f, -2));
        num1PositionList.Add(new Vector3(2.49f, 1.06f, -2));
        num1PositionList.Add(new Vector3(3.48f, 1.07f, -2));
        num1PositionList.Add(new Vector3(3.38f, 0.43f, -2));
        num1PositionList.Add(new Vector3(2.14f, 0.43f, -2));
        num1PositionList.Add(new Vector3(0.92f, 0.41f, -2));
        num1PositionList.Add(new Vector3(-0.17f, 0.32f, -2));
        num1PositionList.Add(new Vector3(-1.27f, 0.32f, -2));
    }

    /// <summary>
    /// 初始化第二个水果上船位置
    /// </summary>
    private void InitNum2ItemPosition()
    {
        // Ten slots as offsets from the boat; both the starting boat fruits and the boarding
        // fruits fill them in order from index 0.
        num2PositionList = new List<Vector3>();
        num2PositionList.Add(new Vector3(-1.21f, 0.26f, -2));
        num2PositionList.Add(new Vector3(-0.49f, 0.18f, -2));
        num2PositionList.Add(new Vector3(0.14f, 0.09f, -2));
        num2PositionList.Add(new Vector3(-1.72f, 0.06f, -2));
        num2PositionList.Add(new Vector3(-1.05f, -0.05f, -2));
        num2PositionList.Add(new Vector3(-0.33f, -0.15f, -2));
        num2PositionList.Add(new Vector3(-2.1f, -0.22f, -2));
        num2PositionList.Add(new Vector3(-1.22f, -0.4f, -2));
        num2PositionList.Add(new Vector3(-2.48f, 0.64f, -2));
        num2PositionList.Add(new Vector3(-2.95f, 0.44f, -2));
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    private void PlayAudio(AudioSource audioSource, string audioPath, System.Action callback = null, bool loop = false)
    {
        // Looping is turned off and the source stopped before the clip is swapped, so any clip
        // still playing is cut off; the new clip is loaded from Resources under Audios/.
        audioSource.loop = false;
        audioSource.Stop();
        audioSource.clip = Resources.Load<AudioClip>("Audios/" + audioPath);
        audioSource.loop = loop;
        audioSource.Play();
        // The callback waits for the clip's own length, so it fires when a non-looping clip ends.
        if (null != callback)
        {
            StartCoroutine(AudioEffectCallback(audioSource.clip.length, callback));
        }
    }

    /// <summary>
    /// 语音播放完毕回调
    /// </summary>
    private IEnumerator AudioEffectCallback(float time, System.Action callback)
    {
        yield return new WaitForSeconds(time);
        callback();
    }

    /// <summary>
    /// 点击返回按钮
    /// </summary>
    public void ClickBack()
    {
        RemoveGuide();
    }

    /// <summary>
    /// 去除
    /// </summary>
    private void RemoveGuide()
    {
        // In the KouJue flow the guide leaves by loading a scene and skips the cleanup below.
        if (LevelSceneHelper.IsKouJue)
        {
            //第一级目录回首轮回退
            if (LevelSceneHelper.GuideType == 1)
            {
                SceneManager.LoadScene("Scene_koujue_add");
            }
            else
            {
                SceneManager.LoadScene("Scene_koujue_add");
            }
            return;
        }
        // Every active AudioSource is switched back on and the back button is shown before the
        // guide object is destroyed.
        var objs = FindObjectsOfType<AudioSource>();
        GameManager.Instance.ShowBtnBack();
        for (int i = 0; i < objs.Length; i++)
        {
            objs[i].enabled = true;
        }
        GameObject.Destroy(this.gameObject);
    }

}
