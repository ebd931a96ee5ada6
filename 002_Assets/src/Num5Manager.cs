/*
 * Runs a two-step tracing exercise in which the player drags an item from a start button along two
 * strokes per step, and each step uses its own item found under area1. Finger input drives one of
 * three move-path components. The position of virtualMoveItem is then matched against the nodes of
 * the current iTweenPath, advancing nodeIndex one node at a time while the item moves and the
 * wheat of that stroke are tested. Wheat report hits back through the "ItemTrigger" message, which
 * raises triggerIndex. Finishing a move path calls Play to advance the stroke, and after the
 * second stroke PlayStep advances the step; releasing early makes GoOriginal send the item back
 * and ResetItem undo the hit wheat. While no one touches, a self-restarting coroutine demonstrates
 * the stroke.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Num5Manager : BaseNumManager
{
    // 路径
    private GameObject path;
    /// <summary>
    /// Path of the current stroke, taken in Play from the child "path" + strokesNum of paths; its
    /// nodes become pathNodes.
    /// </summary>
    private iTweenPath tweenPath;
    private GameObject paths;

    // 返回结点的位置列表
    private List<Vector3> pathNodes;

    // 收集的容器
    private GameObject items;

    // 第几个结点
    private int nodeIndex;

    private GameObject touchObject;
    private Vector2 rectSize;
    private bool isTouched;           // 是否触摸到开始按钮
    private bool resetting;           // 是否正在自动归位
    /// <summary>
    /// 1 in the first step and 2 in the second; step 2 switches to harvesting behaviour, where
    /// wheat are scaled to zero and the item rotates along the path.
    /// </summary>
    private int stepIndex;            // 第几步
    private int totalStep;            // 一共的教学步数
    /// <summary>
    /// Current stroke, 1 or 2; Play increments it, and a value above totalStrokes hands control to
    /// PlayStep.
    /// </summary>
    private int strokesNum;           // 笔画顺序
    private int totalStrokes;         // 一共笔画数量
    private string curColliderName;
    private string curMoveItemName;
    private GameObject moveItem;
    private DragonBones.UnityArmatureComponent armatureMoveItem;
    protected string ItemIdleAnimName;
    protected string ItemMoveAnimName;
    /// <summary>
    /// Wheat components keyed by stroke number 1 and 2, built from the children of strokes1 and
    /// strokes2; the list order is what ResetItem indexes with triggerIndex.
    /// </summary>
    private Dictionary<int, IList<Num5Wheat>> dicWheatScript;
    /// <summary>
    /// Set from step 2 onwards and passed to every wheat check and reset, so wheat are scaled to
    /// zero and back instead of animated.
    /// </summary>
    private bool scaleZero;           // 物体一开始是0
    /// <summary>
    /// Set when the demonstration coroutine starts and cleared only by StopGuide, so Guide starts
    /// at most one demo until a touch stops it.
    /// </summary>
    private bool isGuiding;           // 引导中？

    private GameObject start1;
    private GameObject start2;

    private GameObject collider1;
    private GameObject collider2;

    private LinearMovePath movePath1;
    private RadialMovePath movePath2;
    private LinearMovePath movePath3;
    /// <summary>
    /// Selects which move path follows the finger: 0 is movePath1, 1 is movePath2 and 2 is
    /// movePath3; MovePathComplete advances it, and GoOriginal puts it back to 0 in stroke 1.
    /// </summary>
    private int movePathIndex;
    /// <summary>
    /// Its position, not the raw touch, is matched against the path nodes each frame while touched.
    /// </summary>
    private GameObject virtualMoveItem;

    private IList<GameObject> itemList1;
    private IList<GameObject> itemList2;

    /// <summary>
    /// Highest wheat index reported through ItemTrigger in the current attempt, or -1 when none;
    /// ResetItem counts it back down.
    /// </summary>
    private int triggerIndex;

    // Use this for initialization
    void Start()
    {
        BaseStart((int)NumberEnum.Num5);

        ItemIdleAnimName = "jingzhi";
        ItemMoveAnimName = "dao";
        // -1 means no wheat has been hit yet.
        triggerIndex = -1;

        paths = GameObject.Find("paths");

        start1 = GameObject.Find("start1");
        start2 = GameObject.Find("start2");

        collider1 = GameObject.Find("collider1");
        collider2 = GameObject.Find("collider2");

        virtualMoveItem = GameObject.Find("virtualMoveItem");

        rectSize = new Vector2(1f, 1f);

        stepIndex = 0;
        totalStep = 2;
        strokesNum = 0;
        totalStrokes = 2;

        scaleZero = false;

        // Wheat broadcast this message when reached; OnDestroy removes the listener so a destroyed
        // manager is no longer called.
        Messenger<GameObject>.AddListener("ItemTrigger", ItemTrigger);

        dicWheatScript = new Dictionary<int, IList<Num5Wheat>>();

        IList<Num5Wheat> itemList1 = new List<Num5Wheat>();
        GameObject strokes1 = GameObject.Find("strokes1");
        // Children without a Num5Wheat component are skipped, so list positions follow the wheat
        // children in hierarchy order.
        for (int i = 0; i < strokes1.transform.childCount; i++)
        {
            GameObject wheat = strokes1.transform.GetChild(i).gameObject;
            Num5Wheat item = wheat.GetComponent<Num5Wheat>();
            if (item != null)
                itemList1.Add(item);
        }
        dicWheatScript.Add(1, itemList1);

        IList<Num5Wheat> itemList2 = new List<Num5Wheat>();
        GameObject strokes2 = GameObject.Find("strokes2");
        for (int i = 0; i < strokes2.transform.childCount; i++)
        {
            GameObject wheat = strokes2.transform.GetChild(i).gameObject;
            Num5Wheat item = wheat.GetComponent<Num5Wheat>();
            if (item != null)
                itemList2.Add(item);
        }
        dicWheatScript.Add(2, itemList2);

        movePath1 = GameObject.Find("movePath1").GetComponent<LinearMovePath>();
        movePath2 = GameObject.Find("movePath2").GetComponent<RadialMovePath>();
        movePath3 = GameObject.Find("movePath3").GetComponent<LinearMovePath>();
        // All three paths report to the same handler, which tells them apart by GameObject name.
        movePath1.OnMoveComplete = MovePathComplete;
        movePath2.OnMoveComplete = MovePathComplete;
        movePath3.OnMoveComplete = MovePathComplete;
    }

    void OnDestroy()
    {
        Messenger<GameObject>.RemoveListener("ItemTrigger", ItemTrigger);
    }

    protected override void BeginPlay()
    {
        // PlayStep moves stepIndex from 0 to 1 and sets up the first stroke before the first voice
        // line starts.
        PlayStep();

        PlayAudioDub("num5/num5_dub1", false);
    }

    /// <summary>
    /// 引导
    /// </summary>
    void Guide()
    {
        // Prevents a second demo coroutine; the running one restarts itself.
        if (isGuiding)
        {
            return;
        }

        StartCoroutine(AutoFillCoroutine());
    }

    /// <summary>
    /// 停止引导
    /// </summary>
	void StopGuide()
    {
        isGuiding = false;
        // Stops every coroutine started by this component, not only the demo.
        StopAllCoroutines();
    }

    #region 自动演示协程

    /// <summary>
    /// After 1.5 s, steps the item through pathNodes every 0.1 s from the current nodeIndex up to
    /// index 6, then sends it back with GoOriginal and repeats after another 1.5 s.
    /// </summary>
    IEnumerator AutoFillCoroutine()
    {
        isGuiding = true;

        yield return new WaitForSeconds(1.5f);

        armatureMoveItem.animation.Play(ItemMoveAnimName);
        // 跟着结点
        while (nodeIndex < 7)
        {
            Vector3 p = pathNodes[nodeIndex];
            MoveItem(p);
            CheckItem(p);
            nodeIndex++;
            yield return new WaitForSeconds(0.1f);
        }

        armatureMoveItem.animation.Play(ItemIdleAnimName);
        // GoOriginal starts ResetItem, which later returns nodeIndex to 0 so the next round begins
        // at the first node.
        GoOriginal();

        yield return new WaitForSeconds(1.5f);

        // Yielding the new enumerator runs it as a nested coroutine, so the demo loops until
        // StopGuide.
        yield return AutoFillCoroutine();
    }

    #endregion

    void Update()
    {
        // A touch start counts only when no teaching, area change, drag or reset is in progress
        // and the point hits an object whose name starts with "start".
        if (Input.GetMouseButtonDown(0))
        {
            if (isTeaching)
                return;

            if (playNextArea)
                return;

            if (isTouched)
                return;

            if (resetting)
                return;

            // A zero direction makes the 2D raycast return the collider under the point; Play
            // keeps only the current stroke's start collider enabled.
            RaycastHit2D rh = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (rh.collider != null && rh.collider.gameObject.name.StartsWith("start"))
            {
                isTouched = true;
                armatureMoveItem.animation.Play(ItemMoveAnimName);

                if (stepIndex == 1)
                {
                    PlayAudioEffect("num5/seed", true);
                }
                else if (stepIndex == 2)
                {
                    PlayAudioEffect("num5/harvester", true);
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (isTeaching)
                return;

            if (playNextArea)
                return;

            audioEffects.Stop();

            if (armatureMoveItem != null)
            {
                armatureMoveItem.animation.Play(ItemIdleAnimName);
            }

            // Release always ends the drag; GoOriginal is skipped when a reset is already running.
            isTouched = false;
            if (!resetting)
            {
                GoOriginal();
            }
        }

        // While dragging, the active move path follows the touch and then the node tracker checks
        // the virtual item's position.
        if (isTouched)
        {
            if (playNextArea)
                return;

            if (isGuiding)
            {
                // A touch by the player ends the demonstration.
                StopGuide();
            }

            Vector3 touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (movePathIndex == 0)
            {
                movePath1.Move(touchPos);
            }
            else if (movePathIndex == 1)
            {
                movePath2.Move(touchPos);
            }
            else if (movePathIndex == 2)
            {
                movePath3.Move(touchPos);
            }

            Vector3 virtualMoveItemPos = virtualMoveItem.transform.position;
            GetTouchContainsPoint(virtualMoveItemPos);
        }
    }

    /// <summary>
    /// Chains the paths: finishing movePath1 switches to movePath2, finishing movePath2 ends stroke
    /// 1 and switches to movePath3, and finishing movePath3 ends stroke 2, so the following Play
    /// call moves on to the next step.
    /// </summary>
    private void MovePathComplete(GameObject go)
    {
        if (go.name == "movePath1")
        {
            movePathIndex = 1;
        }
        else if (go.name == "movePath2")
        {
            movePathIndex = 2;

            // In step 2 the item is moved and turned 90 degrees toward the second stroke; in step
            // 1 it stops animating and moves to a set position.
            if (stepIndex == 2)
            {
                iTweenUtil.MoveTo(moveItem, gameObject, new Vector3(-0.8f, 1.75f, 1f), 0.5f, 0f);
                iTweenUtil.RotateTo(moveItem, gameObject, new Vector3(0f, 0f, 90f), 0.5f, 0f);
            }
            else
            {
                armatureMoveItem.animation.Play(ItemIdleAnimName);
                iTweenUtil.MoveTo(moveItem, gameObject, new Vector3(0.55f, 2.77f, 1f), 0.5f, 0f);
            }

            Play();
        }
        else if (go.name == "movePath3")
        {
            Play();
        }
    }

    /// <summary>
    /// 玩一步
    /// </summary>
    private void PlayStep()
    {
        // Each step restarts at stroke 0, which Play raises to 1, and at the first move path.
        strokesNum = 0;
        movePathIndex = 0;
        stepIndex++;

        // After step 2 the exercise ends: the item shrinks away, sounds stop, and the next area
        // starts once the closing voice line calls back, while playNextArea blocks all input.
        if (stepIndex > totalStep)
        {
            playNextArea = true;

            armatureMoveItem.animation.Play(ItemIdleAnimName);
            iTweenUtil.ScaleTo(moveItem, gameObject, new Vector3(0f, 0f, 0f), 0.5f, 0f);
            audioEffects.Stop();
            PlayAudioDubAndCallback("num5/num5_dub3", delegate()
            {
                StartCoroutine(PlayNextArea());
            });
            return;
        }

        curMoveItemName = "moveItem" + stepIndex;
        // The previous step's item is removed before the next one, "moveItem1" or "moveItem2", is
        // looked up under area1.
        Destroy(moveItem);
        moveItem = area1.transform.Find("moveItem" + stepIndex).gameObject;
        armatureMoveItem = moveItem.GetComponent<DragonBones.UnityArmatureComponent>();

        if (stepIndex == 2)
        {
            iTweenUtil.ScaleTo(moveItem, gameObject, new Vector3(1f, 1f, 1f), 0.5f, 0f);
            PlayAudioDub("num5/num5_dub2", false);
        }

        Play();
    }

    /// <summary>
    /// 玩一次
    /// </summary>
    private void Play()
    {
        // Step 2 harvests, so wheat are scaled to zero instead of animated from here on.
        if (stepIndex == 2)
        {
            scaleZero = true;
        }

        // Each stroke attempt starts from the first node with no drag or reset pending.
        nodeIndex = 0;
        isTouched = false;
        resetting = false;
        strokesNum++;
        // With totalStrokes 2, the third call in a step (strokesNum 3) moves on to the next step.
        if (strokesNum > totalStrokes)
        {
            PlayStep();
            return;
        }

        // Only the current stroke's start button and collider stay enabled, so the other stroke
        // cannot be started.
        if (strokesNum == 2)
        {
            start1.GetComponent<BoxCollider2D>().enabled = false;
            collider1.GetComponent<PolygonCollider2D>().enabled = false;

            start2.GetComponent<BoxCollider2D>().enabled = true;
            collider2.GetComponent<BoxCollider2D>().enabled = true;
        }
        else
        {
            start1.GetComponent<BoxCollider2D>().enabled = true;
            collider1.GetComponent<PolygonCollider2D>().enabled = true;

            start2.GetComponent<BoxCollider2D>().enabled = false;
            collider2.GetComponent<BoxCollider2D>().enabled = false;
        }
        curColliderName = "collider" + strokesNum;
        triggerIndex = -1;

        GameObject path = paths.transform.Find("path" + strokesNum).gameObject;
        tweenPath = path.GetComponent<iTweenPath>();
        pathNodes = tweenPath.nodes;
        // Wheat hit in step 1 still have itemStatus 1; clearing the flag lets step 2 collect them
        // again without replaying a reset.
        if (stepIndex == 2)
        {
            for (int i = 0; i < dicWheatScript[strokesNum].Count; i++)
            {
                dicWheatScript[strokesNum][i].ResetItemStatus();
            }
        }
        
        Guide();
    }

    /// <summary>
    /// 获取当前触摸点的路径节点
    /// </summary>
    /// <param name="touchPoint"></param>
    private void GetTouchContainsPoint(Vector3 touchPoint)
    {
        Rect rect = new Rect();
        // The 1×1 box is centred half a unit left of and below the point.
        rect.center = (Vector2)touchPoint - rectSize / 2;
        rect.size = rectSize;

        // Collects in-box nodes from nodeIndex on; after the first, a node is added only if the
        // node before it was the last one added, so the list is one consecutive run.
        List<Vector3> list = new List<Vector3>();
        for (int i = 0; i < pathNodes.Count; i++)
        {
            if (rect.Contains(pathNodes[i]))
            {
                if (i >= nodeIndex)
                {
                    if (list.Count == 0)
                    {
                        list.Add(pathNodes[i]);
                    }
                    else
                    {
                        if (list[list.Count - 1] == pathNodes[i - 1])
                        {
                            list.Add(pathNodes[i]);
                        }
                    }
                }
            }
        }

        // The item advances only when the current node is in that run, and by one node per call.
        // With nodeIndex 3 and nodes 3 and 4 in the box, the list is [n3, n4], so the item moves
        // to n3 and nodeIndex becomes 4. With only node 5 in the box nothing moves, so nodes
        // cannot be skipped.
        for (int i = 0; i < list.Count; i++)
        {
            Vector3 nodes = pathNodes[nodeIndex];
            if (list[i] == nodes)
            {
                MoveItem(nodes);
                nodeIndex++;
                break;
            }
        }
    }

    /// <summary>
    /// 跟着路径节点的坐标进行显示
    /// </summary>
    /// <param name="position"></param>
    private void MoveItem(Vector3 position)
    {
        Vector3 popPos = new Vector3();

        // In step 2 the item sits on the node and turns its local down axis toward the next node;
        // that is nodeIndex + 1 because callers advance nodeIndex after this call.
        if (stepIndex == 2)
        {
            popPos.x = position.x;
            popPos.y = position.y;

            if (nodeIndex + 1 < pathNodes.Count)
            {
                Vector3 dir = Vector3.down;
                Vector3 targetPos = pathNodes[nodeIndex + 1];
                Vector3 curDir = targetPos - position;
                moveItem.transform.rotation = Quaternion.FromToRotation(dir, curDir);
            }
        }
        else
        {
            // In step 1 the item is drawn offset up and to the right of the node, but wheat are
            // still tested at the node itself.
            popPos.x = position.x + 0.37f;
            popPos.y = position.y + 0.5f;
        }
        moveItem.transform.position = popPos;

        CheckItem(position);
    }

    /// <summary>
    /// 自动归位
    /// </summary>
    private void GoOriginal()
    {
        if (playNextArea)
            return;

        // There is nothing to undo when no node has been reached.
        if (pathNodes == null || pathNodes.Count <= 1 || nodeIndex == 0)
            return;

        // Step 2 returns to a spot for each stroke, and in stroke 1 also undoes the rotation
        // MoveItem applied.
        if (stepIndex == 2)
        {
            if (strokesNum == 1)
            {
                iTweenUtil.RotateTo(moveItem, gameObject, new Vector3(0f, 0f, 0f), 0.3f, 0f);
                iTweenUtil.MoveTo(moveItem, gameObject, new Vector3(-0.53f, 2.14f, 1f), 0.3f, 0f);
            }
            else
            {
                iTweenUtil.MoveTo(moveItem, gameObject, new Vector3(-0.53f, 1.72f, 1f), 1f, 0f);
            }
        }
        else
        {
            iTweenUtil.MoveTo(moveItem, gameObject, new Vector3(0.05f, 2.42f, 1f), 0f, 7f, string.Empty, iTween.EaseType.linear, iTween.LoopType.none);
        }

        // ResetItem clears the hit wheat and then sets nodeIndex back to 0.
        StartCoroutine(ResetItem());

        // In stroke 1 the drag restarts on movePath1; in stroke 2 movePathIndex stays on
        // movePath3.
        if (strokesNum == 1)
        {
            movePathIndex = 0;
        }
    }

    /// <summary>
    /// Item 碰撞检测
    /// </summary>
    /// <param name="wheat"></param>
    private void ItemTrigger(GameObject wheat)
    {
        // Hits reported during a reset are ignored.
        if (resetting)
            return;

        // Wheat names are "item" followed by a number used as the list position in ResetItem, and
        // only the highest is kept; hits on item0, item2 and item1 leave triggerIndex at 2.
        string strIndex = wheat.name.Replace("item", string.Empty);
        int index = DataConverter.ToInt(strIndex, 0);
        if (index > triggerIndex)
            triggerIndex = index;
    }

    /// <summary>
    /// 物体碰撞检测
    /// </summary>
    /// <param name="touchPosition"></param>
    private void CheckItem(Vector3 touchPosition)
    {
        // Only strokes 1 and 2 have wheat lists, and every wheat of the current stroke tests the
        // position itself.
        if (strokesNum == 1 || strokesNum == 2)
        {
            for (int i = 0; i < dicWheatScript[strokesNum].Count; i++)
            {
                dicWheatScript[strokesNum][i].CheckItem(touchPosition, scaleZero);
            }
        }
    }

    /// <summary>
    /// 自动重设状态
    /// </summary>
    /// <returns></returns>
    private IEnumerator ResetItem()
    {
        // resetting blocks new touches in Update and new hits in ItemTrigger until the reset ends.
        resetting = true;

        if (triggerIndex < 0)
        {
            nodeIndex = 0;
            resetting = false;
            yield break;
        }

        IList<Num5Wheat> itemList = dicWheatScript[strokesNum];

        // Wheat are restored from the highest hit index down to 0, 0.07 s apart, so triggerIndex 3
        // resets items 3, 2, 1 and 0 over about 0.28 s; every index up to the highest is reset,
        // hit or not.
        while (triggerIndex > -1)
        {
            Num5Wheat item = itemList[triggerIndex];
            item.ResetItem(scaleZero);

            yield return new WaitForSeconds(0.07f);

            triggerIndex--;
        }

        // Only now can the next attempt start from the first node.
        nodeIndex = 0;
        resetting = false;
    }

    #region iTween回调

    /// <summary>
    /// Receives iTween completion callbacks and passes them on to the base class handler.
    /// </summary>
    void iTweenOncomplete(string param)
    {
        iTweenComplete(param);
    }

    #endregion
}
