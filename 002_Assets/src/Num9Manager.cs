/*
 * Runs a two-stage tracing game for the digit 9. In stage 1 the player drags the kettle from the
 * start collider over collider1, collider2 and collider3 to end, growing turnips; in stage 2 the
 * hand replaces the kettle, and each picked turnip sends a copy flying into frameTurnip. Drag
 * frames go through one of three RadialMovePath objects and check every Num9Turnip at the moved
 * object's position, and turnips report back through "ItemTrigger", which raises triggerIndex.
 * Releasing or leaving the colliders calls GoOriginal, whose ResetItem coroutine undoes triggered
 * turnips and ends in ResetValue. Kettle animations chain through the armature's complete events,
 * and AutoFillCoroutine loops a demonstration along guidePath until the player drags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DragonBones;
using UnityEngine;

public class Num9Manager : BaseNumManager
{
    private GameObject frameTurnip;

    private GameObject touchObject;

    private bool isTouched;

    private bool resetting;

    private int stepIndex;

    private int totalStep;

    private IList<Num9Turnip> turnipList;

    private IList<GameObject> itemList;

    private GameObject items;

    private GameObject kettle;

    private UnityArmatureComponent kettleArmature;

    /// <summary>
    /// collider3 stays disabled until collider2 is touched during a drag, so the stroke's last part
    /// is reachable only after its middle; ResetValue disables it again.
    /// </summary>
    private bool collider3Enable;

    private PolygonCollider2D collider3;

    private GameObject hand;

    private GameObject turnipPrefab;

    private bool isEnd;

    private bool isGuiding;

    private Vector3[] pathNodes;

    private RadialMovePath movePath1;

    private RadialMovePath movePath2;

    private RadialMovePath movePath3;

    private int movePathIndex;

    /// <summary>
    /// Highest item number triggered in the current attempt, or -1; ResetItem counts it down to
    /// undo turnips.
    /// </summary>
    private int triggerIndex;

    private void Start()
    {
        this.BaseStart(9);
        this.stepIndex = 0;
        this.totalStep = 2;
        this.triggerIndex = -1;
        this.items = this.area1.transform.Find("items").gameObject;
        this.kettle = this.area1.transform.Find("kettle").gameObject;
        this.hand = this.area1.transform.Find("hand").gameObject;
        this.frameTurnip = this.area1.transform.Find("frameTurnip").gameObject;
        this.kettleArmature = this.kettle.transform.Find("kettleAnim").GetComponent<UnityArmatureComponent>();
        this.kettleArmature.AddEventListener("complete", new ListenerDelegate<EventObject>(this.kettleEventHandler));
        this.turnipPrefab = Resources.Load<GameObject>("Prefabs/turnip");
        this.itemList = new List<GameObject>();
        this.turnipList = new List<Num9Turnip>();
        // itemList and turnipList share hierarchy order, and ItemTrigger uses the number in a name
        // such as "item4" directly as an index into itemList, so the child whose name carries
        // number n must sit at position n.
        for (int i = 0; i < this.items.transform.childCount; i++)
        {
            GameObject item = this.items.transform.GetChild(i).gameObject;
            this.itemList.Add(item);
            Num9Turnip turnip = item.GetComponent<Num9Turnip>();
            this.turnipList.Add(turnip);
        }
        this.collider3 = GameObject.Find("collider3").GetComponent<PolygonCollider2D>();
        this.collider3.enabled = false;
        Messenger<GameObject>.AddListener("ItemTrigger", new Action<GameObject>(this.ItemTrigger));
        GameObject guidePathObject = GameObject.Find("guidePath");
        iTweenPath guidePath = guidePathObject.GetComponent<iTweenPath>();
        // Stored as an array because the demonstration samples it by percentage with
        // iTween.PointOnPath.
        this.pathNodes = guidePath.nodes.ToArray();
        this.movePath1 = GameObject.Find("movePath1").GetComponent<RadialMovePath>();
        this.movePath2 = GameObject.Find("movePath2").GetComponent<RadialMovePath>();
        this.movePath3 = GameObject.Find("movePath3").GetComponent<RadialMovePath>();
        this.movePath1.OnMoveComplete = new Action<GameObject>(this.MovePathComplete);
        // movePath3 gets no completion handler, so movePathIndex stops at 2.
        this.movePath2.OnMoveComplete = new Action<GameObject>(this.MovePathComplete);
    }

    private void OnDestroy()
    {
        Messenger<GameObject>.RemoveListener("ItemTrigger", new Action<GameObject>(this.ItemTrigger));
    }

    protected override void BeginPlay()
    {
        this.PlayStep();
        this.PlayAudioDub("num9/num9_dub1", false);
    }

    private void Guide()
    {
        // Keeps only one demonstration loop running.
        if (this.isGuiding)
        {
            return;
        }
        base.StartCoroutine(this.AutoFillCoroutine());
    }

    private void StopGuide()
    {
        this.isGuiding = false;
        base.StopAllCoroutines();
    }

    private IEnumerator AutoFillCoroutine()
    {
        this.isGuiding = true;
        yield return new WaitForSeconds(1.5f);
        this.isEnd = false;
        // percent runs 0, 0.03, up to 0.99, so the demonstration samples 34 points along the path
        // with a very short pause between them, moving the hand in stage 2 and the kettle
        // otherwise, and checks turnips at each point.
        float percent = 0f;
        while (percent < 1f)
        {
            Vector3 v;
            if (this.stepIndex == 2)
            {
                v = iTween.PointOnPath(this.pathNodes, percent);
                this.hand.transform.position = v;
            }
            else
            {
                v = iTween.PointOnPath(this.pathNodes, percent);
                this.kettle.transform.position = v;
            }
            this.CheckItem(v);
            percent += 0.03f;
            yield return new WaitForSeconds(0.001f);
        }
        // GoOriginal undoes the demonstration's turnips and returns the tracer; the recursive
        // yield restarts the loop until StopGuide.
        this.GoOriginal();
        yield return new WaitForSeconds(1.5f);
        yield return this.AutoFillCoroutine();
    }

    private void Update()
    {
        // A press starts a drag only on the start collider and only when no lesson, area change,
        // drag or reset is active.
        if (Input.GetMouseButtonDown(0))
        {
            if (this.isTeaching)
            {
                return;
            }
            if (this.playNextArea)
            {
                return;
            }
            if (this.isTouched)
            {
                return;
            }
            if (this.resetting)
            {
                return;
            }
            RaycastHit2D hit2D = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit2D.collider != null)
            {
                if (hit2D.collider.gameObject.name == "start")
                {
                    this.isTouched = true;
                    this.isEnd = false;
                    if (this.stepIndex == 1)
                    {
                        // Starts kettle animation "2"; its complete event then switches to "3".
                        this.kettleArmature.animation.Play("2", -1);
                        this.PlayAudioEffect("num9/growcarrot", true);
                    }
                    else if (this.stepIndex == 2)
                    {
                        this.PlayAudioEffect("num9/pickcarrot", true);
                    }
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (this.isTeaching)
            {
                return;
            }
            // Releasing ends the attempt and resets it unless a reset is already running.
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
            // Clears a resetting flag left set when ResetItem returned early or was stopped, once
            // no finger is down and nothing is triggered.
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
        RaycastHit2D hit2D2 = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        if (hit2D2.collider != null)
        {
            string name = hit2D2.collider.gameObject.name;
            // Only these collider names count as on track; any other hit except end does nothing
            // this frame, and a miss on every collider resets the attempt.
            if (name == "start" || name == "collider1" || name == "collider2" || name == "collider3")
            {
                if (this.isGuiding)
                {
                    this.StopGuide();
                }
                if (!this.collider3Enable && name == "collider2")
                {
                    this.collider3Enable = true;
                    this.collider3.enabled = true;
                }
                Vector3 vector = Camera.main.ScreenToWorldPoint(Input.mousePosition);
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
                // Turnips are checked at the kettle's position in stage 1 and the hand's in stage
                // 2, not at the pointer.
                Vector3 touchPosition = Vector3.zero;
                if (this.stepIndex == 1)
                {
                    touchPosition = this.kettle.transform.position;
                }
                else
                {
                    touchPosition = this.hand.transform.position;
                }
                this.CheckItem(touchPosition);
                return;
            }
            if (hit2D2.collider.gameObject.name == "end")
            {
                this.isEnd = true;
                // Finishing stage 1 swaps the kettle for the hand before PlayStep moves to stage
                // 2; isEnd keeps the release that follows from resetting turnips.
                if (this.stepIndex == 1)
                {
                    this.ShowHand();
                }
                this.PlayStep();
                return;
            }
        }
        else if (!this.resetting)
        {
            this.GoOriginal();
        }
    }

    private void MovePathComplete(GameObject go)
    {
        if (go.name == "movePath1")
        {
            this.movePathIndex = 1;
        }
        else if (go.name == "movePath2")
        {
            this.movePathIndex = 2;
        }
    }

    private void PlayStep()
    {
        this.triggerIndex = -1;
        this.stepIndex++;
        // Past the last stage, the hand shrinks away, sound stops, and playNextArea blocks input
        // and resets while the closing dub plays before the next area.
        if (this.stepIndex > this.totalStep)
        {
            this.playNextArea = true;
            iTweenUtil.ScaleTo(this.hand, base.gameObject, new Vector3(0f, 0f, 0f), 0.5f, 0f, string.Empty, iTween.EaseType.linear, iTween.LoopType.none);
            this.audioEffects.Stop();
            this.PlayAudioDubAndCallback("num9/num9_dub3", delegate
            {
                base.StartCoroutine(this.PlayNextArea());
            });
        }
        else
        {
            this.movePathIndex = 0;
            if (this.stepIndex == 2)
            {
                // From stage 2 on, all three move paths drive the hand instead of the kettle.
                this.movePath1.moveItem = this.hand;
                this.movePath2.moveItem = this.hand;
                this.movePath3.moveItem = this.hand;
            }
            this.Guide();
        }
    }

    private void ShowHand()
    {
        iTweenUtil.ScaleTo(this.kettle, base.gameObject, new Vector3(0f, 0f, 0f), 0.3f, 0f, string.Empty, iTween.EaseType.linear, iTween.LoopType.none);
        iTweenUtil.ScaleTo(this.hand, base.gameObject, new Vector3(1f, 1f, 1f), 0.3f, 0f, "ShowHand", iTween.EaseType.linear, iTween.LoopType.none);
        for (int i = 0; i < this.turnipList.Count; i++)
        {
            Num9Turnip num9Turnip = this.turnipList[i];
            // Switches every turnip to show type 1 for the picking stage.
            num9Turnip.SetShowType(1);
        }
        this.PlayAudioDub("num9/num9_dub2", false);
    }

    private void CheckItem(Vector3 touchPosition)
    {
        if (this.isEnd)
        {
            return;
        }
        for (int i = 0; i < this.turnipList.Count; i++)
        {
            Num9Turnip num9Turnip = this.turnipList[i];
            num9Turnip.CheckItem(touchPosition);
        }
    }

    private void ItemTrigger(GameObject item)
    {
        if (this.resetting)
        {
            return;
        }
        // The number after "item" is used as is, with no shift: "item4" sets triggerIndex to 4, so
        // a later reset undoes items 4 down to 0.
        string s = item.name.Replace("item", string.Empty);
        int num = DataConverter.ToInt(s, 0);
        if (num > this.triggerIndex)
        {
            this.triggerIndex = num;
        }
        if (this.stepIndex == 2)
        {
            // In stage 2, each picked turnip spawns a copy under frameTurnip at its position,
            // which flies over 0.5 seconds to a random x between 2.56 and 3.9 at y -2.6 while
            // growing to double scale; ResetItem destroys these copies.
            GameObject turnipCopy = UnityEngine.Object.Instantiate<GameObject>(this.turnipPrefab, this.frameTurnip.transform);
            turnipCopy.transform.position = item.transform.position;
            float targetX = UnityEngine.Random.Range(2.56f, 3.9f);
            iTweenUtil.MoveTo(turnipCopy, base.gameObject, new Vector3(targetX, -2.6f, 1f), 0.5f, 0f, "MoveTumip", iTween.EaseType.linear, iTween.LoopType.none);
            iTweenUtil.ScaleTo(turnipCopy, base.gameObject, new Vector3(2f, 2f, 2f), 0.5f, 0f, string.Empty, iTween.EaseType.linear, iTween.LoopType.none);
        }
    }

    private void GoOriginal()
    {
        if (this.playNextArea)
        {
            return;
        }
        // resetting is set here before the coroutine runs, so touches are blocked at once;
        // ResetValue clears it.
        this.resetting = true;
        base.StartCoroutine(this.ResetItem());
        if (this.stepIndex == 2)
        {
            iTweenUtil.MoveTo(this.hand, base.gameObject, new Vector3(0.96f, 0.85f, 1f), 0.3f, 0f, "MoveHand", iTween.EaseType.linear, iTween.LoopType.none);
        }
        else
        {
            iTweenUtil.MoveTo(this.kettle, base.gameObject, new Vector3(0.67f, 0.88f, 1f), 0.3f, 0f, "MoveHand", iTween.EaseType.linear, iTween.LoopType.none);
        }
        if (this.stepIndex == 1)
        {
            // Animation "4" leads back to "1" when it completes.
            this.kettleArmature.animation.Play("4", -1);
        }
    }

    private IEnumerator ResetItem()
    {
        // After a finished stroke this exits without ResetValue; Update then clears the resetting
        // flag set by GoOriginal once no finger is down, since PlayStep has already put
        // triggerIndex at -1.
        if (this.isEnd)
        {
            yield break;
        }
        if (this.triggerIndex < 0)
        {
            this.ResetValue();
            yield break;
        }
        // Resets turnips from triggerIndex down to 0, one per short pause.
        while (this.triggerIndex > -1)
        {
            GameObject item = this.itemList[this.triggerIndex];
            item.GetComponent<Num9Turnip>().ResetItem();
            yield return new WaitForSeconds(0.01f);
            this.triggerIndex--;
        }
        if (this.stepIndex == 2)
        {
            // Destroy takes effect at the end of the frame, so childCount stays fixed while this
            // loop removes every flying copy.
            for (int i = 0; i < this.frameTurnip.transform.childCount; i++)
            {
                GameObject o = this.frameTurnip.transform.GetChild(i).gameObject;
                UnityEngine.Object.Destroy(o);
            }
        }
        this.ResetValue();
        yield break;
    }

    private void ResetValue()
    {
        // Returns the attempt to its starting state, including closing collider3 again.
        this.triggerIndex = -1;
        this.resetting = false;
        this.collider3.enabled = false;
        this.collider3Enable = false;
        this.movePathIndex = 0;
    }

    private void kettleEventHandler(string type, EventObject eventObject)
    {
        if (type == "complete")
        {
            // Chains the kettle animations: "2" leads to "3" and "4" leads to "1".
            if (eventObject.animationState.name == "2")
            {
                this.kettleArmature.animation.Play("3", -1);
            }
            else if (eventObject.animationState.name == "4")
            {
                this.kettleArmature.animation.Play("1", -1);
            }
        }
    }

    protected override void PlayNextAreaExtra()
    {
        // After the base work, hides the kettle and hand and destroys the turnips, the flying
        // copies and area1's frame child.
        base.PlayNextAreaExtra();
        this.kettle.SetActive(false);
        this.hand.SetActive(false);
        for (int i = 0; i < this.items.transform.childCount; i++)
        {
            GameObject o = this.items.transform.GetChild(i).gameObject;
            UnityEngine.Object.Destroy(o);
        }
        UnityEngine.Object.Destroy(this.frameTurnip);
        UnityEngine.Object.Destroy(this.area1.transform.Find("frame").gameObject);
    }

    protected override void ActionItemComplete(GameObject chooseItem)
    {
        // Plays animation "3" on the chosen item, which must carry a UnityArmatureComponent.
        UnityArmatureComponent component = chooseItem.GetComponent<UnityArmatureComponent>();
        component.animation.Play("3", -1);
    }

    private void iTweenOncomplete(string param)
    {
        base.iTweenComplete(param);
    }
}
