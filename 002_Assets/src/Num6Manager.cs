/*
 * Runs the stroke-tracing round for the digit 6. The player presses the start object and drags
 * moveItem along stroke colliders, and a point raycast under the pointer decides whether the drag
 * is still on the stroke; leaving it sends moveItem back and resets the lamps lit so far. The
 * "ItemTrigger" message carries a lamp whose name gives its index, and the highest index is kept,
 * while "EndTrigger" finishes a pass. Tween completion names come back through iTweenOncomplete,
 * which raises writeIndex and calls Play, so each pass goes from BeginPlay or a finished pass,
 * through ShowMoveItem, to Play. A demo coroutine slides moveItem along guidePath until a drag
 * begins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DragonBones;

public class Num6Manager : BaseNumManager {
    private GameObject items;
    private GameObject touchObject;
    private bool isTouched;
    private bool resetting;
    /// <summary>
    /// Pass counter. It is -1 until the first ShowMoveItem completion raises it to 0. Play runs the
    /// second-pass setup at 1, Guide runs only at 0 or 2, and a finished pass at 1 ends the round.
    /// </summary>
    private int writeIndex;

    private GameObject curPart;
    private UnityArmatureComponent armatureMoveItem;
    protected string ItemIdleAnimName;
    protected string ItemMoveAnimName;
    private string startName;
    private WritePath writePath;
    private int nodeIndex;

    private bool writeEnd;

    private GameObject moveItem;
    private LayerMask defaultLayer;
    private IList<GameObject> lightList;
    /// <summary>
    /// Set once the drag enters strokes2 in the current attempt, which swaps strokes1 out for
    /// strokes3 and arms the end lamps; ResetValue clears it.
    /// </summary>
    private bool strokes3Enable;

    private PolygonCollider2D strokes3Collider;
    private PolygonCollider2D strokes2Collider;
    private PolygonCollider2D strokes1Collider;
    /// <summary>
    /// True after EndTrigger in the current pass, which stops ResetItem from undoing the lamps when
    /// moveItem is sent back.
    /// </summary>
    private bool isEnd;

    private CircleCollider2D colliderLight1;
    private CircleCollider2D colliderLight2;
    private CircleCollider2D colliderLight3;
    private CircleCollider2D colliderLight4;
    private CircleCollider2D colliderLight5;
    private BoxCollider2D colliderEnd;
    private bool isGuiding;
    private Vector3[] pathNodes;
    private GameObject light1;
    private RadialMovePath movePath1;
    private RadialMovePath movePath2;
    /// <summary>
    /// 0 while drags are fed to movePath1, and 1 once movePath1 reports completion, so that later
    /// drags go to movePath2.
    /// </summary>
    private int movePathIndex;
    /// <summary>
    /// Animation-name counter for ActionItemComplete, cycling through 2 to 5.
    /// </summary>
    private int lightAnimName;
    /// <summary>
    /// Highest lightList index reported by ItemTrigger in this attempt, or -1 when there is none;
    /// ResetItem walks it down to reset lamps.
    /// </summary>
    private int triggerIndex;

    // Use this for initialization
    void Start () {
        BaseStart(6);
        lightList = new List<GameObject>();
        triggerIndex = -1;
        lightAnimName = 1;

        strokes3Enable = false;
        // strokes3 stays off until the drag reaches strokes2, so at first only strokes1 and
        // strokes2 count as on-stroke.
        strokes3Collider = GameObject.Find("strokes3").GetComponent<PolygonCollider2D>();
        strokes3Collider.enabled = false;
        strokes1Collider = GameObject.Find("strokes1").GetComponent<PolygonCollider2D>();
        strokes2Collider = GameObject.Find("strokes2").GetComponent<PolygonCollider2D>();

        GameObject lights = GameObject.Find("lights");
        // lightList follows the child order under lights. ItemTrigger maps a lamp named lightN to
        // index N-1, so child i is expected to be named light followed by i+1.
        for (int i = 0; i < lights.transform.childCount; i ++) {
            GameObject child = lights.transform.GetChild(i).gameObject;
            lightList.Add(child);
        }
        moveItem = GameObject.Find("moveItem");
        // Bit mask for the Default layer only, used by both raycasts in Update so that objects on
        // other layers are ignored.
        defaultLayer = 1 << LayerMask.NameToLayer("Default");

        // moveItem's collider stays off until Update enables it on a press on the start object.
        moveItem.GetComponent<CircleCollider2D>().enabled = false;
        light1 = GameObject.Find("light1");

        Messenger.AddListener("EndTrigger", EndTrigger);
        Messenger<GameObject>.AddListener("ItemTrigger", ItemTrigger);

        writeIndex = -1;
        startName = "start1";
        colliderLight1 = GameObject.Find("light22").GetComponent<CircleCollider2D>();
        colliderLight2 = GameObject.Find("light23").GetComponent<CircleCollider2D>();
        colliderLight3 = GameObject.Find("light24").GetComponent<CircleCollider2D>();
        colliderLight4 = GameObject.Find("light25").GetComponent<CircleCollider2D>();
        colliderLight5 = GameObject.Find("light26").GetComponent<CircleCollider2D>();
        colliderEnd = GameObject.Find("end").GetComponent<BoxCollider2D>();
        // Keeps the five end lamp colliders and the end box inert until the drag reaches strokes2.
        HideEndLight();
        GameObject guidePath = GameObject.Find("guidePath");
        iTweenPath ip = guidePath.GetComponent<iTweenPath>();
        // guidePath node positions, used by the demo coroutine to place moveItem along the path.
        pathNodes = ip.nodes.ToArray();

        movePath1 = GameObject.Find("movePath1").GetComponent<RadialMovePath>();
        movePath2 = GameObject.Find("movePath2").GetComponent<RadialMovePath>();
        // Only movePath1 reports completion; its callback switches drags to movePath2.
        movePath1.OnMoveComplete = MovePathComplete;
    }

    void OnDestroy() {
        Messenger.RemoveListener("EndTrigger", EndTrigger);
        Messenger<GameObject>.RemoveListener("ItemTrigger", ItemTrigger);
    }

    protected override void BeginPlay() {
        // Grows moveItem to full size. Its ShowMoveItem completion raises writeIndex from -1 to 0
        // and starts the first pass through Play.
        iTweenUtil.ScaleTo(moveItem, this.gameObject, new Vector3(1f, 1f, 1f), 0.3f, 0, "ShowMoveItem", iTween.EaseType.linear, iTween.LoopType.none);
        PlayAudioDub("num6/num6_dub1");
    }

    private void Play() {
        triggerIndex = -1;
        isEnd = false;
        // Second-pass setup: the lamps switch to animation display, line is hidden, and line2
        // fades in before the state is reset for a new drag.
        if (writeIndex == 1) {
            for (int i = 0; i < lightList.Count; i ++) {
                GameObject go = lightList[i];
                go.GetComponent<Num6Light>().showType = (int)Num6Type.Animation;
            }
            light1.GetComponent<UnityArmatureComponent>().animation.Play("2", -1);
            GameObject part1 = GameObject.Find("line");
            part1.SetActive(false);
            GameObject part2 = GameObject.Find("line2");
            SpriteRenderer render2 = part2.GetComponent<SpriteRenderer>();
            StartCoroutine(ShowLine2(render2));
            PlayAudioDub("num6/num6_dub2");
        }
        // ResetValue re-arms strokes1 and strokes2 and clears resetting before Guide may start the
        // demo.
        ResetValue();
        Guide();
    }

    private void Guide() {
        if (isGuiding) {
            return;
        }
        // No demo is shown on the second pass (writeIndex 1).
        if (writeIndex == 0 || writeIndex == 2) {
            StartCoroutine(AutoFillCoroutine());
        }
    }

    private void StopGuide() {
        isGuiding = false;
        Debug.Log("StopGuide");
        // StopAllCoroutines ends the demo loop and also any other coroutine on this component,
        // such as a ShowLine2 fade still in progress.
        StopAllCoroutines();
    }

    /// <summary>
    /// Demo loop: after 1.5 s it moves moveItem along guidePath to about the halfway mark and back,
    /// waits 1.5 s, then runs itself again as a nested coroutine, so it repeats until StopGuide
    /// stops it.
    /// </summary>
    IEnumerator AutoFillCoroutine() {
        isGuiding = true;
        yield return new WaitForSeconds(1.5f);
        moveItem.GetComponent<CircleCollider2D>().enabled = false;
        light1.transform.localScale = new Vector3(0, 0, 0);
        float percent = 0f;
        // percent climbs by 0.03 from 0, so positions 0, 0.03 ... 0.48 are used before it reaches
        // 0.51 and the loop ends. Each WaitForSeconds(0.001f) lasts at least one frame.
        while (percent < 0.5f) {
            iTween.PutOnPath(moveItem, pathNodes, percent);
            percent += 0.03f;
            yield return new WaitForSeconds(0.001f);
        }
        // Walks back from 0.51 in 0.03 steps while percent stays above zero.
        while (percent > 0) {
            iTween.PutOnPath(moveItem, pathNodes, percent);
            percent -= 0.03f;
            yield return new WaitForSeconds(0.001f);
        }
        moveItem.GetComponent<CircleCollider2D>().enabled = true;
        yield return new WaitForSeconds(1.5f);
        yield return AutoFillCoroutine();
    }

    /// <summary>
    /// isEnd is set before the shrink, so a release during the tween leaves the lit lamps in place.
    /// The CompleteMoveItem completion then decides whether the round ends or a new pass begins.
    /// </summary>
    private void EndTrigger() {
        if (isTeaching) {
            return;
        }
        Debug.Log("EndTrigger");
        HideEndLight();
        isEnd = true;
        iTweenUtil.ScaleTo(moveItem, this.gameObject, new Vector3(0f, 0f, 0f), 0.3f, 0, "CompleteMoveItem", iTween.EaseType.linear, iTween.LoopType.none);
    }

    /// <summary>
    /// Raises alpha by 0.1 every 0.05 s; starting from alpha 0, this takes about ten steps.
    /// </summary>
    IEnumerator ShowLine2(SpriteRenderer render) {
        Color newColor = render.color;
        while (newColor.a < 1f) {
            newColor.a += 0.1f;
            render.color = newColor;
            yield return new WaitForSeconds(0.05f);
        }
    }

    private void HideEndLight() {
        colliderLight1.enabled = false;
        colliderLight2.enabled = false;
        colliderLight3.enabled = false;
        colliderLight4.enabled = false;
        colliderLight5.enabled = false;
        // A zero-size box cannot be hit, which turns off the end trigger without disabling the
        // component.
        colliderEnd.size = new Vector2(0f, 0f);
    }
    private void ShowEndLight() {
        colliderLight1.enabled = true;
        colliderLight2.enabled = true;
        colliderLight3.enabled = true;
        colliderLight4.enabled = true;
        colliderLight5.enabled = true;
        colliderEnd.size = new Vector2(0.13f, 0.33f);
    }

    /// <summary>
    /// Each frame handles press, then release, then drag. The drag block also runs in the press
    /// frame, so a press on the start object starts moving at once.
    /// </summary>
    void Update() {
        if (Input.GetMouseButtonDown(0)) {
            if (isTeaching) {
                return;
            }
            if (playNextArea) {
                return;
            }
            if (isTouched) {
                return;
            }
            if (resetting) {
                return;
            }
            // A zero-length raycast from the pointer's world point is a point test: it returns the
            // Default-layer collider under the pointer, if any.
            RaycastHit2D trigger = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, 0f, defaultLayer);
            if (trigger.collider != null) {
                if (trigger.collider.gameObject.name == startName) {
                    moveItem.GetComponent<CircleCollider2D>().enabled = true;
                    isTouched = true;
                    if (writeIndex == 0) {
                        PlayAudioEffect("num6/showlight");
                    } else if (writeIndex == 1) {
                        PlayAudioEffect("num6/openlight");
                    }
                }
            }
        } else if (Input.GetMouseButtonUp(0)) {
            if (isTeaching) {
                return;
            }
            // Releasing during a drag sends moveItem back unless a reset is under way.
            if (isTouched) {
                if (!resetting) {
                    GoOriginal();
                }
            }
            // Effect sounds are cut on release only for writeIndex 0 and 1.
            if (writeIndex < 2) {
                audioEffects.Stop();
            }
            isTouched = false;
        }
        // While dragging, the pointer must stay over the start object or a stroke collider.
        // Anything else, including empty space, sends moveItem back.
        if (isTouched) {
            if (resetting) {
                return;
            }
            RaycastHit2D trigger = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, 0f, defaultLayer);
            if (trigger.collider != null) {
                string colliderName = trigger.collider.gameObject.name;
                if (colliderName == startName || colliderName == "strokes1" || colliderName == "strokes2" || colliderName == "strokes3") {
                    if (isGuiding) {
                        StopGuide();
                    }
                    // The first time strokes2 is reached in an attempt, strokes1 is disabled and
                    // strokes3 enabled, so from then on only strokes2 and strokes3 count as
                    // on-stroke, and the end lamps are armed.
                    if (!strokes3Enable) {
                        if (colliderName == "strokes2") {
                            strokes3Enable = true;
                            strokes3Collider.enabled = true;
                            strokes1Collider.enabled = false;
                            ShowEndLight();
                        }
                    } 
                    // z is zeroed so the path follower receives a point in the 2D plane.
                    Vector3 worldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    worldPos.z = 0f;
                    if (movePathIndex == 0) {
                        movePath1.Move(worldPos);
                    } else  {
                        movePath2.Move(worldPos);
                    }
                    return;
                }
            }
            if (!resetting) {
                GoOriginal();
            }
        }
    }

    /// <summary>
    /// Switches drags to movePath2 once movePath1 finishes; ResetValue and ShowMoveItem set the
    /// index back to 0.
    /// </summary>
    private void MovePathComplete(GameObject go) {
        if (go.name == "movePath1") {
            movePathIndex = 1;
        }
    }

    /// <summary>
    /// Sends moveItem back to the start and, unless the end was reached, resets the lamps lit in
    /// this attempt. resetting blocks new input until ResetValue runs.
    /// </summary>
    private void GoOriginal() {
        // isTouched is cleared before the guard, so the drag ends even when a reset is already
        // running.
        isTouched = false;
        if (resetting) {
            return;
        }
        if (playNextArea) {
            return;
        }
        Debug.Log("GoOriginal");
        resetting = true;
        // All stroke colliders and moveItem's collider stay off until ResetValue, so nothing along
        // the return path counts.
        strokes1Collider.enabled = false;
        strokes2Collider.enabled = false;
        strokes3Collider.enabled = false;
        moveItem.GetComponent<CircleCollider2D>().enabled = false;
        // Each lamp is flagged while moveItem travels back; the MoveItemGoOriginal completion
        // clears the flags.
        foreach (GameObject light in lightList) {
            Num6Light scp = light.GetComponent<Num6Light>();
            scp.IsGoOriginal = true;
        }
        Debug.Log("Set IsGoOriginal=true");
        // This is the same start position that iTweenOncomplete uses when a new pass begins.
        iTweenUtil.MoveTo(moveItem, this.gameObject, new Vector3(1.231f, 1.364f, 1f), 0.3f, 0, "MoveItemGoOriginal", iTween.EaseType.linear, iTween.LoopType.none);
        // ResetItem has no waiting yields, so it finishes inside StartCoroutine, and HideEndLight
        // then closes the end lamps again.
        StartCoroutine(ResetItem());
        HideEndLight();
    }

    /// <summary>
    /// Ignored during a reset. A lamp named light4 gives index 3. triggerIndex keeps the highest
    /// index seen, so lamps reported out of order still reset down from the furthest one.
    /// </summary>
    private void ItemTrigger(GameObject item) {
        if (resetting) {
            return;
        }
        string goName = item.name.Replace("light", string.Empty);
        int index = DataConverter.ToInt(goName, 0) - 1;
        if (index > triggerIndex) {
            triggerIndex = index;
        }
    }

    /// <summary>
    /// After EndTrigger nothing is undone, and resetting stays set until Play's ResetValue.
    /// Otherwise lamps from triggerIndex down to 0 are reset: for example, triggerIndex 2 resets
    /// lightList[2], [1] and [0], then ResetValue re-arms the strokes.
    /// </summary>
    IEnumerator ResetItem() {
        if (isEnd) {
            yield break;
        }
        if (triggerIndex < 0) {
            ResetValue();
            yield break;
        }
        while (triggerIndex > -1) {
            GameObject item = lightList[triggerIndex];
            Num6Light scp = item.GetComponent<Num6Light>();
            scp.ResetItem();
            triggerIndex --;
        }
        ResetValue();
    }

    /// <summary>
    /// Restores the start-of-attempt state: strokes1 and strokes2 active, strokes3 off, no lamps
    /// recorded, and drags going to movePath1.
    /// </summary>
    private void ResetValue() {
        moveItem.GetComponent<CircleCollider2D>().enabled = true;
        resetting = false;
        triggerIndex = -1;
        strokes3Enable = false;
        strokes1Collider.enabled = true;
        strokes2Collider.enabled = true;
        strokes3Collider.enabled = false;
        movePathIndex = 0;
    }

    /// <summary>
    /// Dispatches on the completion names given to this class's iTweenUtil calls; any other name
    /// goes to the base class's iTweenComplete.
    /// </summary>
    private void iTweenOncomplete(string param) {
        if (param == "CompleteMoveItem") {
            // A finished second pass (writeIndex 1) ends the round. Any other pass puts moveItem
            // back at the start and grows it, and that tween's ShowMoveItem completion starts the
            // next pass.
            if (writeIndex == 1) {
                playNextArea = true;
                CompleteWrite();
            } else {
                moveItem.transform.position = new Vector3(1.231f, 1.364f, 1f);
                iTweenUtil.ScaleTo(moveItem, this.gameObject, new Vector3(1f, 1f, 1f), 0.3f, 0, "ShowMoveItem", iTween.EaseType.linear, iTween.LoopType.none);
            }
        } else if (param == "ShowMoveItem"){
            // writeIndex must rise before Play, because Play and Guide choose their behavior from
            // it.
            writeIndex ++;
            movePathIndex = 0;
            Play();
        } else if (param == "HideLine1") {
            GameObject line2 = GameObject.Find("line2");
            iTweenUtil.ScaleTo(line2, this.gameObject, new Vector3(1f, 1f, 1f), 0.2f, 0f, string.Empty, iTween.EaseType.linear, iTween.LoopType.none);
        } else if (param == "MoveItemGoOriginal") {
            foreach (GameObject light in lightList) {
                Num6Light scp = light.GetComponent<Num6Light>();
                scp.IsGoOriginal = false;
            }
        } else  {
            iTweenComplete(param);
        }
    }

    private void CompleteWrite() {
        // The next area starts only after the closing dub finishes.
        PlayAudioDubAndCallback("num6/num6_dub3", () => {
            StartCoroutine(PlayNextArea());
        });
    }

    /// <summary>
    /// lightAnimName starts at 1, so successive calls play 2, 3, 4, 5, then 2 again, since 6 is set
    /// back to 2.
    /// </summary>
    protected override void ActionItemComplete(GameObject chooseItem) {
        lightAnimName ++;
        if (lightAnimName > 5) {
            lightAnimName = 2;
        }
        chooseItem.GetComponent<UnityArmatureComponent>().animation.Play(lightAnimName.ToString(), -1);
    }

}
