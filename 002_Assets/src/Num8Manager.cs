/*
 * Runs a two-stage tracing game for the digit 8. The player presses on the start collider and
 * drags along a chain of stroke colliders, strokes1 to strokes4, to the end collider: first moving
 * the hand over clouds, then the ship over stars. Each frame of a valid drag passes the pointer to
 * one of three RadialMovePath objects and checks items at the moved object's position; items
 * report back through the "ItemTrigger" message, which raises triggerIndex. Releasing or leaving
 * the stroke calls GoOriginal, which re-arms the colliders and runs ResetItem to undo triggered
 * items, while reaching end calls PlayStep to advance the stage or, past totalStep, play the
 * closing dub and move to the next area. Until the player drags, AutoFillCoroutine loops a
 * demonstration along the scene's path nodes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Num8Manager : BaseNumManager
{
    private GameObject items;

    private GameObject touchObject;

    private Vector2 rectSize;

    private bool isTouched;

    private bool resetting;

    /// <summary>
    /// Current stage: 0 before BeginPlay, 1 for clouds with the hand, 2 for stars with the ship;
    /// PlayStep raises it, and any value above totalStep ends the game.
    /// </summary>
    private int stepIndex;

    private int totalStep;

    private GameObject start;

    private GameObject end;

    private GameObject clouds;

    private GameObject stars;

    private GameObject hand;

    private GameObject ship;

    private IList<GameObject> itemList;

    private bool isEnd;

    /// <summary>
    /// curColliderName and nextColliderName name the stroke colliders a drag may touch besides
    /// start; ChangeCollider moves both forward one stroke at a time.
    /// </summary>
    private string curColliderName;

    private string nextColliderName;

    /// <summary>
    /// Index into pathNodes for the demonstration; PlayStep and ResetItem set it back to 0.
    /// </summary>
    private int nodeIndex;

    private List<Vector3> pathNodes;

    private GameObject path;

    private iTweenPath tweenPath;

    private bool isGuiding;

    private GameObject strokes1;

    private GameObject strokes2;

    private GameObject strokes3;

    private GameObject strokes4;

    private RadialMovePath movePath1;

    private RadialMovePath movePath2;

    private RadialMovePath movePath3;

    /// <summary>
    /// Selects which RadialMovePath receives the drag, 0, 1 or 2; MovePathComplete raises it and
    /// every reset puts it back to 0.
    /// </summary>
    private int movePathIndex;

    /// <summary>
    /// Highest zero-based item index triggered in the current attempt, or -1 when none; ResetItem
    /// counts it down to undo items.
    /// </summary>
    private int triggerIndex;

    private void Start()
    {
        this.BaseStart(8);
        this.stepIndex = 0;
        this.totalStep = 2;
        this.rectSize = new Vector2(1f, 1f);
        this.nodeIndex = 0;
        this.triggerIndex = -1;
        this.clouds = this.area1.transform.Find("clouds").gameObject;
        this.stars = this.area1.transform.Find("stars").gameObject;
        this.hand = this.area1.transform.Find("hand").gameObject;
        this.ship = this.area1.transform.Find("ship").gameObject;
        // itemList holds the cloud children in hierarchy order, and ResetItem indexes it with
        // triggerIndex, which ItemTrigger derives from the number in the item's name, so the child
        // whose name carries number n must sit at position n - 1.
        this.itemList = new List<GameObject>();
        for (int i = 0; i < this.clouds.transform.childCount; i++)
        {
            GameObject cloud = this.clouds.transform.GetChild(i).gameObject;
            this.itemList.Add(cloud);
        }
        this.start = GameObject.Find("start");
        this.end = GameObject.Find("end");
        this.curColliderName = "strokes1";
        this.path = GameObject.Find("path");
        Messenger<GameObject>.AddListener("ItemTrigger", new Action<GameObject>(this.ItemTrigger));
        this.tweenPath = this.path.GetComponent<iTweenPath>();
        this.pathNodes = this.tweenPath.nodes;
        this.movePath1 = GameObject.Find("movePath1").GetComponent<RadialMovePath>();
        this.movePath2 = GameObject.Find("movePath2").GetComponent<RadialMovePath>();
        this.movePath3 = GameObject.Find("movePath3").GetComponent<RadialMovePath>();
        // Only movePath1 and movePath2 report completion, so movePathIndex goes 0, 1, 2 and then
        // stays at 2 while movePath3 handles the rest of the drag.
        this.movePath1.OnMoveComplete = new Action<GameObject>(this.MovePathComplete);
        this.movePath2.OnMoveComplete = new Action<GameObject>(this.MovePathComplete);
        this.strokes1 = GameObject.Find("strokes1");
        this.strokes2 = GameObject.Find("strokes2");
        this.strokes3 = GameObject.Find("strokes3");
        this.strokes4 = GameObject.Find("strokes4");
        // Leaves only start and strokes1 accepting hits before the first drag.
        this.ResetCollider();
    }

    private void OnDestroy()
    {
        // Uses the same event name and handler as the AddListener call in Start, so the listener
        // does not outlive this object.
        Messenger<GameObject>.RemoveListener("ItemTrigger", new Action<GameObject>(this.ItemTrigger));
    }

    protected override void BeginPlay()
    {
        // PlayStep moves stepIndex from 0 to 1 and starts the demonstration.
        this.PlayStep();
        this.PlayAudioDub("num8/num8_dub1", false);
    }

    private void Guide()
    {
        // Keeps a second demonstration coroutine from starting while one is already looping.
        if (this.isGuiding)
        {
            return;
        }
        base.StartCoroutine(this.AutoFillCoroutine());
    }

    private void StopGuide()
    {
        this.isGuiding = false;
        // StopAllCoroutines also stops a running ResetItem, which can leave resetting set; Update
        // clears it when nothing is touched and triggerIndex is below zero.
        base.StopAllCoroutines();
    }

    private IEnumerator AutoFillCoroutine()
    {
        this.isGuiding = true;
        // Walks the first seven path nodes 0.1 seconds apart, placing the ship in stage 2 and the
        // hand otherwise, and checks items at each node as a real drag would; pathNodes must hold
        // at least seven entries.
        yield return new WaitForSeconds(1.5f);
        this.isEnd = false;
        while (this.nodeIndex < 7)
        {
            Vector3 p = this.pathNodes[this.nodeIndex];
            if (this.stepIndex == 2)
            {
                this.ship.transform.position = p;
            }
            else
            {
                this.hand.transform.position = p;
            }
            this.CheckItem(p);
            this.nodeIndex++;
            yield return new WaitForSeconds(0.1f);
        }
        // After the walk, GoOriginal undoes the demonstration's items and sends the tracer home;
        // the recursive yield then restarts the loop, which only StopGuide ends.
        this.nodeIndex = 0;
        this.GoOriginal();
        yield return new WaitForSeconds(1.5f);
        yield return this.AutoFillCoroutine();
    }

    private void Update()
    {
        // A press starts a drag only when it lands on the start collider and no lesson, area
        // change, drag or reset is in progress.
        if (Input.GetMouseButtonDown(0))
        {
            if (this.isTeaching)
            {
                Debug.Log("isTeaching");
                return;
            }
            if (this.playNextArea)
            {
                return;
            }
            if (this.isTouched)
            {
                Debug.Log("isTouched");
                return;
            }
            if (this.resetting)
            {
                Debug.Log("reseting");
                return;
            }
            // A ray with zero direction returns the collider lying under the pointer's world
            // position.
            RaycastHit2D hit2D = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit2D.collider != null)
            {
                Debug.Log("hit.collider.gameObject.name == " + hit2D.collider.name);
                if (hit2D.collider.gameObject.name == "start")
                {
                    Debug.Log("hit.collider.gameObject.name == \"start\"");
                    this.isTouched = true;
                    this.isEnd = false;
                    if (this.stepIndex == 1)
                    {
                        // The stage's looping effect plays while the finger is down; the mouse-up
                        // branch stops it.
                        this.PlayAudioEffect("num8/cloud", true);
                    }
                    else if (this.stepIndex == 2)
                    {
                        this.PlayAudioEffect("num8/ufo", true);
                    }
                }
            }
            else
            {
                Debug.Log("hit.collider == null");
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (this.isTeaching)
            {
                return;
            }
            // Releasing ends the attempt: the tracer goes home and triggered items are reset
            // unless a reset is already running.
            this.isTouched = false;
            if (!this.resetting)
            {
                this.GoOriginal();
            }
            if (this.stepIndex < 3)
            {
                this.audioEffects.Stop();
            }
        }
        if (!this.isTouched)
        {
            // This recovers from a reset cut short, so taps are not blocked forever by a stale
            // resetting flag.
            if (this.resetting && this.triggerIndex < 0)
            {
                this.resetting = false;
            }
            return;
        }
        if (this.resetting)
        {
            return;
        }
        if (this.isEnd)
        {
            return;
        }
        // While dragging, only start and the two strokes named by curColliderName and
        // nextColliderName count as on track; a hit on any other collider except end does nothing
        // this frame, and a miss on every collider resets the attempt.
        RaycastHit2D hit2D2 = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        if (hit2D2.collider != null)
        {
            string name = hit2D2.collider.gameObject.name;
            if (name == "start" || name == this.curColliderName || name == this.nextColliderName)
            {
                if (this.isGuiding)
                {
                    // The first on-track frame ends the demonstration so it no longer moves the
                    // tracer.
                    this.StopGuide();
                }
                this.ChangeCollider(hit2D2.collider.gameObject.name);
                Vector3 vector = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // z is flattened to 0 before the point is handed to the active move path.
                vector.z = 0f;
                if (this.movePathIndex == 0)
                {
                    this.movePath1.Move(vector);
                }
                else if (this.movePathIndex == 1)
                {
                    this.movePath2.Move(vector);
                }
                else
                {
                    this.movePath3.Move(vector);
                }
                // Items are checked at the hand's position in stage 1 and the ship's otherwise,
                // rather than at the pointer.
                Vector3 touchPosition = Vector3.zero;
                if (this.stepIndex == 1)
                {
                    touchPosition = this.hand.transform.position;
                }
                else
                {
                    touchPosition = this.ship.transform.position;
                }
                this.CheckItem(touchPosition);
                return;
            }
            if (hit2D2.collider.gameObject.name == "end")
            {
                // isEnd blocks further drag and item checks until the next press on start, and
                // makes ResetItem exit early, so the release that follows does not reset items.
                this.isEnd = true;
                this.PlayStep();
                return;
            }
        }
        else
        {
            // The pointer left every collider, so the attempt restarts from the beginning.
            Debug.Log("触摸到外面");
            if (!this.resetting)
            {
                this.GoOriginal();
            }
        }
    }

    private void MovePathComplete(GameObject go)
    {
        // Moves the drag to the next move path once the current one reports completion.
        if (go.name == "movePath1")
        {
            this.movePathIndex = 1;
        }
        else if (go.name == "movePath2")
        {
            this.movePathIndex = 2;
        }
    }

    private void ChangeCollider(string curName)
    {
        // Each branch fires once, when the next stroke is first entered: it makes that stroke
        // current, names the following one as next, disables the collider two behind and enables
        // the next. For example, after strokes1 is entered next is "strokes2"; entering strokes2
        // sets next to "strokes3", disables strokes1 and enables strokes3, and later frames on
        // strokes2 match no branch. The last branch enables end instead.
        if (curName == "strokes1" && this.nextColliderName != "strokes2")
        {
            this.curColliderName = "strokes1";
            this.nextColliderName = "strokes2";
            this.start.GetComponent<PolygonCollider2D>().enabled = false;
            this.strokes2.GetComponent<PolygonCollider2D>().enabled = true;
        }
        else if (curName == "strokes2" && this.nextColliderName != "strokes3")
        {
            this.curColliderName = "strokes2";
            this.nextColliderName = "strokes3";
            this.strokes1.GetComponent<PolygonCollider2D>().enabled = false;
            this.strokes3.GetComponent<PolygonCollider2D>().enabled = true;
        }
        else if (curName == "strokes3" && this.nextColliderName != "strokes4")
        {
            this.curColliderName = "strokes3";
            this.nextColliderName = "strokes4";
            this.strokes2.GetComponent<PolygonCollider2D>().enabled = false;
            this.strokes4.GetComponent<PolygonCollider2D>().enabled = true;
        }
        else if (curName == "strokes4" && this.nextColliderName != string.Empty)
        {
            this.curColliderName = "strokes4";
            this.nextColliderName = string.Empty;
            this.strokes3.GetComponent<PolygonCollider2D>().enabled = false;
            this.end.GetComponent<PolygonCollider2D>().enabled = true;
        }
    }

    private void ResetCollider()
    {
        // The starting layout, in which only start and strokes1 accept hits.
        this.start.GetComponent<PolygonCollider2D>().enabled = true;
        this.strokes1.GetComponent<PolygonCollider2D>().enabled = true;
        this.strokes2.GetComponent<PolygonCollider2D>().enabled = false;
        this.strokes3.GetComponent<PolygonCollider2D>().enabled = false;
        this.strokes4.GetComponent<PolygonCollider2D>().enabled = false;
        this.end.GetComponent<PolygonCollider2D>().enabled = false;
    }

    private void PlayStep()
    {
        // Clears the previous stage's progress before stepIndex is raised.
        this.triggerIndex = -1;
        this.movePathIndex = 0;
        this.nodeIndex = 0;
        this.ResetCollider();
        this.end.GetComponent<PolygonCollider2D>().enabled = false;
        this.start.GetComponent<PolygonCollider2D>().enabled = true;
        this.curColliderName = "strokes1";
        this.nextColliderName = string.Empty;
        this.stepIndex++;
        if (this.stepIndex == 1)
        {
            iTweenUtil.ScaleTo(this.hand, base.gameObject, new Vector3(0.7f, 0.7f, 0f), 0.5f, 0f, string.Empty, iTween.EaseType.linear, iTween.LoopType.none);
        }
        else if (this.stepIndex == 2)
        {
            // Stage 2 hides the hand, shows the ship, makes all three move paths drive the ship,
            // and switches itemList to the star children so later resets index stars; the same
            // ordering rule as for clouds applies.
            iTweenUtil.ScaleTo(this.hand, base.gameObject, new Vector3(0f, 0f, 0f), 0.5f, 0f, string.Empty, iTween.EaseType.linear, iTween.LoopType.none);
            iTweenUtil.ScaleTo(this.ship, base.gameObject, new Vector3(1f, 1f, 1f), 0.8f, 0f, "ShowHand", iTween.EaseType.linear, iTween.LoopType.none);
            this.movePath1.moveItem = this.ship;
            this.movePath2.moveItem = this.ship;
            this.movePath3.moveItem = this.ship;
            this.itemList.Clear();
            for (int i = 0; i < this.stars.transform.childCount; i++)
            {
                GameObject star = this.stars.transform.GetChild(i).gameObject;
                iTweenUtil.ScaleTo(star, base.gameObject, new Vector3(1f, 1f, 1f), 0.5f, 0f, string.Empty, iTween.EaseType.linear, iTween.LoopType.none);
                this.itemList.Add(star);
            }
            this.PlayAudioDub("num8/num8_dub2", false);
        }
        if (this.stepIndex > this.totalStep)
        {
            // playNextArea blocks new presses and makes GoOriginal return, so nothing resets
            // during the closing dub, after which the next area plays.
            this.playNextArea = true;
            iTweenUtil.ScaleTo(this.ship, base.gameObject, new Vector3(0f, 0f, 0f), 0.5f, 0f, string.Empty, iTween.EaseType.linear, iTween.LoopType.none);
            this.audioEffects.Stop();
            this.PlayAudioDubAndCallback("num8/num8_dub3", delegate
            {
                base.StartCoroutine(this.PlayNextArea());
            });
        }
        else
        {
            // Each stage that continues starts a new demonstration.
            this.Guide();
        }
    }

    private void CheckItem(Vector3 touchPosition)
    {
        // Items are left alone once the stroke has reached end.
        if (this.isEnd)
        {
            return;
        }
        // Each child's own component decides whether the point touches it.
        if (this.stepIndex == 1)
        {
            for (int i = 0; i < this.clouds.transform.childCount; i++)
            {
                GameObject cloud = this.clouds.transform.GetChild(i).gameObject;
                Num8Cloud cloudScript = cloud.GetComponent<Num8Cloud>();
                cloudScript.CheckItem(touchPosition);
            }
            return;
        }
        if (this.stepIndex == 2)
        {
            for (int j = 0; j < this.stars.transform.childCount; j++)
            {
                GameObject star = this.stars.transform.GetChild(j).gameObject;
                Num8Star starScript = star.GetComponent<Num8Star>();
                if (starScript != null)
                {
                    starScript.CheckItem(touchPosition);
                }
            }
        }
    }

    private void ItemTrigger(GameObject item)
    {
        // Triggers arriving while ResetItem counts down are ignored, so they cannot raise
        // triggerIndex mid-reset.
        if (this.resetting)
        {
            return;
        }
        string replaceString = string.Empty;
        if (this.stepIndex == 2)
        {
            replaceString = "star";
        }
        else
        {
            replaceString = "cloud";
        }
        // The number after the "star" or "cloud" prefix becomes a zero-based index: "star3" leaves
        // "3", which gives index 2.
        string s = item.name.Replace(replaceString, string.Empty);
        int index = DataConverter.ToInt(s, 0) - 1;
        // Only the highest index is kept, so ResetItem later resets that item and every item below
        // it.
        if (index > this.triggerIndex)
        {
            this.triggerIndex = index;
        }
    }

    private void GoOriginal()
    {
        // No reset happens once the game is moving to the next area.
        if (this.playNextArea)
        {
            return;
        }
        this.end.GetComponent<PolygonCollider2D>().enabled = false;
        this.start.GetComponent<PolygonCollider2D>().enabled = true;
        this.curColliderName = "strokes1";
        this.nextColliderName = string.Empty;
        // The colliders are re-armed for a fresh attempt and items reset in the background while
        // the tracer tweens back over 0.3 seconds to a fixed home point.
        base.StartCoroutine(this.ResetItem());
        if (this.stepIndex == 1)
        {
            iTweenUtil.MoveTo(this.hand, base.gameObject, new Vector3(0.58f, 0.32f, 1f), 0.3f, 0f, "MoveHand", iTween.EaseType.linear, iTween.LoopType.none);
        }
        else if (this.stepIndex == 2)
        {
            iTweenUtil.MoveTo(this.ship, base.gameObject, new Vector3(0.58f, 0.32f, 1f), 0.3f, 0f, "MoveShip", iTween.EaseType.linear, iTween.LoopType.none);
        }
    }

    private IEnumerator ResetItem()
    {
        // After a completed stroke the reset is skipped.
        if (this.isEnd)
        {
            yield break;
        }
        this.resetting = true;
        // With nothing triggered, the reset finishes at once.
        if (this.triggerIndex < 0)
        {
            this.resetting = false;
            this.movePathIndex = 0;
            this.ResetCollider();
            yield break;
        }
        // Resets items from triggerIndex down to 0 with a short pause between them; an item with
        // no Num8Star component in stage 2 is passed over without a pause.
        while (this.triggerIndex > -1)
        {
            GameObject item = this.itemList[this.triggerIndex];
            if (this.stepIndex == 1)
            {
                item.GetComponent<Num8Cloud>().ResetItem();
                yield return new WaitForSeconds(0.01f);
            }
            else if (this.stepIndex == 2)
            {
                Num8Star starScript = item.GetComponent<Num8Star>();
                if (starScript != null)
                {
                    starScript.ResetItem();
                    yield return new WaitForSeconds(0.01f);
                }
            }
            this.triggerIndex--;
        }
        // Returns every counter to its starting value and restores the starting colliders.
        this.nodeIndex = 0;
        this.resetting = false;
        this.triggerIndex = -1;
        this.movePathIndex = 0;
        this.ResetCollider();
        yield break;
    }

    private void iTweenOncomplete(string param)
    {
        base.iTweenComplete(param);
    }
}
