/*
 * Runs the two-step round for the digit 7. In step 1 a drag from the start object makes leaves
 * appear, and in step 2 the same kind of drag picks grapes. Each frame the hand's position is
 * passed to every child of leafs, whose Num7Leaf or Num7Grape component reports hits through
 * "ItemTrigger"; the highest index is kept so a failed attempt can reset those items in reverse.
 * Reaching the end collider advances the step through PlayStep, and after step 2 the round hands
 * over to the next area. Between attempts a demo coroutine traces guidePath.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Num7Manager : BaseNumManager {
    private GameObject items;
    private GameObject touchObject;
    private bool isTouched;
    private bool resetting;
    private int stepIndex;
    /// <summary>
    /// Number of steps; PlayStep ends the round once stepIndex passes it.
    /// </summary>
    private int totalStep;

    private IList<GameObject> itemList;
    private GameObject leafs;
    private GameObject hand;
    private bool isEnd;
    private bool isGuiding;
    private Vector3[] pathNodes;
    private LinearMovePath movePath1;
    private LinearMovePath movePath2;
    private int movePathIndex;
    /// <summary>
    /// Highest item index reported in the current attempt, or -1 when there is none; ResetItem
    /// counts it down.
    /// </summary>
    private int triggerIndex;

    // Use this for initialization
    void Start() {
        BaseStart(7);
        stepIndex = 0;
        totalStep = 2;
        triggerIndex = -1;
        // itemList mirrors the children of leafs in order. ItemTrigger uses the number after
        // "item" in a name directly as the index, so the child at index N is expected to be named
        // itemN.
        leafs = area1.transform.Find("leafs").gameObject;
        hand = area1.transform.Find("hand").gameObject;
        itemList = new List<GameObject>();
        for (int i = 0; i < leafs.transform.childCount; i++) {
            GameObject child = leafs.transform.GetChild(i).gameObject;
            itemList.Add(child);
        }
        Messenger<GameObject>.AddListener("ItemTrigger", ItemTrigger);

        GameObject guidePath = GameObject.Find("guidePath");
        iTweenPath ip = guidePath.GetComponent<iTweenPath>();
        pathNodes = ip.nodes.ToArray();

        movePath1 = GameObject.Find("movePath1").GetComponent<LinearMovePath>();
        movePath2 = GameObject.Find("movePath2").GetComponent<LinearMovePath>();
        movePath1.OnMoveComplete = MovePathComplete;
    }

    void OnDestroy() {
        Messenger<GameObject>.RemoveListener("ItemTrigger", ItemTrigger);
    }


    protected override void BeginPlay() {
        PlayStep();
        PlayAudioDub("num7/num7_dub1");
    }

    private void Guide() {
        if (isGuiding) {
            return;
        }
        StartCoroutine(AutoFillCoroutine());
    }

    private void StopGuide() {
        isGuiding = false;
        StopAllCoroutines();
    }

    /// <summary>
    /// Demo loop, repeated as a nested coroutine until StopGuide. In step 2 it moves the hand along
    /// guidePath; in step 1 it only tests path points against the leaves, so they appear without
    /// the hand. GoOriginal then undoes the demo.
    /// </summary>
    IEnumerator AutoFillCoroutine() {
        isGuiding = true;
        yield return new WaitForSeconds(1.5f);
        float percent = 0f;
        // Samples 34 points (percent 0, 0.03 ... 0.99), each at least a frame apart.
        while (percent < 1f) {
            if (stepIndex == 2) {
                iTween.PutOnPath(hand, pathNodes, percent);
            } else {
                Vector3 pathPosition = iTween.PointOnPath(pathNodes, percent);
                CheckItem(pathPosition);
            }
            percent += 0.03f;
            yield return new WaitForSeconds(0.001f);
        }
        GoOriginal();
        yield return new WaitForSeconds(1.5f);
        yield return AutoFillCoroutine();
    }

    /// <summary>
    /// Unlike Num6Manager, these raycasts use no layer mask, so any collider under the pointer
    /// counts.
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
            RaycastHit2D trigger = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (trigger.collider != null) {
                // A press must hit the start object. It also clears isEnd, so a new attempt can
                // run after an end was reached.
                if (trigger.collider.gameObject.name == "start") {
                    isTouched = true;
                    isEnd = false;
                    if (stepIndex == 1) {
                        PlayAudioEffect("num7/growgrape");
                    } else if (stepIndex == 2) {
                        PlayAudioEffect("num7/pickgrape");
                    }
                }
            }
        } else if (Input.GetMouseButtonUp(0)) {
            if (isTeaching) {
                return;
            }
            // A release sends the items and hand back unless a reset is running. If the end was
            // reached, ResetItem leaves the items as they are.
            isTouched = false;
            if (!resetting) {
                GoOriginal();
            }
            if (stepIndex < 3) {
                audioEffects.Stop();
            }
        }
        // While dragging, start and collider move the hand, end finishes the step, other hit
        // colliders are ignored, and empty space resets the attempt.
        if (isTouched) {
            if (resetting) {
                return;
            }
            // Once the end is reached, further drag frames do nothing until the next press.
            if (isEnd) {
                return;
            }
            RaycastHit2D trigger = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (trigger.collider != null) {
                if (trigger.collider.gameObject.name == "start" || trigger.collider.gameObject.name == "collider") {
                    if (isGuiding) {
                        StopGuide();
                    }
                    Vector3 worldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    worldPos.z = 0f;
                    if (movePathIndex == 0) {
                        movePath1.Move(worldPos);
                    } else  {
                        movePath2.Move(worldPos);
                    }
                    // Items are tested at the hand's position, not the pointer's.
                    CheckItem(hand.transform.position);
                } else if (trigger.collider.gameObject.name == "end") {
                    // isEnd keeps CheckItem and ResetItem away from the items of the step just
                    // finished. At the end of step 1 the hand is shown before PlayStep moves on to
                    // step 2.
                    isEnd = true;
                    Debug.Log("到达最后");
                    if (stepIndex == 1) {
                        ShowHand();
                    }
                    PlayStep();
                }
            } else {
                Debug.Log("触摸到外面");
                if (!resetting) {
                    GoOriginal();
                }
            }
        } else {
            // Clears a leftover resetting flag once no items are recorded and no drag is active.
            if (resetting) {
                if (triggerIndex < 0) {
                    resetting = false;
                }
            }
        }
    }

    private void MovePathComplete(GameObject go) {
        if (go.name == "movePath1") {
            Debug.Log("MovePathComplete movePath1");
            movePathIndex = 1;
        }
    }

    /// <summary>
    /// Each call raises stepIndex. Values 1 and 2 start a step with the demo; the third call (3
    /// &gt; totalStep 2) shrinks the hand, plays the closing dub, and only then starts the next
    /// area.
    /// </summary>
    private void PlayStep() {
        triggerIndex = -1;
        stepIndex++;
        movePathIndex = 0;
        if (stepIndex > totalStep) {
            playNextArea = true;
            audioEffects.Stop();
            iTweenUtil.ScaleTo(hand, this.gameObject, Vector3.zero, 0.5f, 0f, string.Empty, iTween.EaseType.linear, iTween.LoopType.none);
            PlayAudioDubAndCallback("num7/num7_dub3", () => {
                StartCoroutine(PlayNextArea());
            });
        } else  {
            Guide();
        }
    }

    private void ShowHand() {
        Debug.Log("ShowHand");
        // This is the same spot GoOriginal returns the hand to in step 2.
        hand.transform.position = new Vector3(-0.91f, 1.63f, 1f);
        iTweenUtil.ScaleTo(hand, this.gameObject, new Vector3(1f, 1f, 1f), 0.8f, 0f, "ShowHand", iTween.EaseType.linear, iTween.LoopType.none);
        PlayAudioDub("num7/num7_dub2");
    }

    /// <summary>
    /// Children without the component for the current step are skipped, so leaves and grapes can
    /// share the leafs parent.
    /// </summary>
    private void CheckItem(Vector3 touchPosition) {
        if (isEnd) {
            return;
        }
        for (int i = 0; i < leafs.transform.childCount; i++) {
            GameObject go = leafs.transform.GetChild(i).gameObject;
            if (stepIndex == 1) {
                Num7Leaf itemScript = go.GetComponent<Num7Leaf>();
                if (itemScript != null) {
                    itemScript.CheckItem(touchPosition);
                }
            } else  if (stepIndex == 2) {
                Num7Grape itemScript = go.GetComponent<Num7Grape>();
                if (itemScript != null) {
                    itemScript.CheckItem(touchPosition);
                }
            }
        }
    }

    /// <summary>
    /// Ignored during a reset, so items touched while being sent back are not recorded. For item5
    /// the index is 5, with no offset, unlike Num6Manager.
    /// </summary>
    private void ItemTrigger(GameObject item) {
        if (resetting) {
            return;
        }
        string goName = item.name.Replace("item", string.Empty);
        int index = DataConverter.ToInt(goName, 0);
        if (index > triggerIndex) {
            triggerIndex = index;
        }
    }



    /// <summary>
    /// In step 2 the hand also moves back to its start spot while ResetItem runs.
    /// </summary>
    private void GoOriginal() {
        if (playNextArea) {
            return;
        }
        StartCoroutine(ResetItem());
        if (stepIndex == 2) {
            iTweenUtil.MoveTo(hand, this.gameObject, new Vector3(-0.91f, 1.63f, 1f), 0.3f, 0f, "MoveHand", iTween.EaseType.linear, iTween.LoopType.none);
        }
    }

    /// <summary>
    /// Resets items from the highest reached down to index 0, one per 0.01 s wait, with resetting
    /// set so ItemTrigger ignores items touched meanwhile.
    /// </summary>
    IEnumerator ResetItem() {
        // Items of a step whose end was reached stay as they are.
        if (isEnd) {
            yield break;
        }
        resetting = true;
        if (triggerIndex < 0) {
            resetting = false;
            yield break;
        }
        while (triggerIndex > -1) {
            GameObject item = itemList[triggerIndex];
            // Step 1 reads Num7Leaf without a null check, so in step 1 every recorded index must
            // hold a leaf.
            if (stepIndex == 1) {
                Num7Leaf itemScript = item.GetComponent<Num7Leaf>();
                itemScript.ResetItem();
                yield return new WaitForSeconds(0.01f);
            } else if (stepIndex == 2) {
                Num7Grape grapeScript = item.GetComponent<Num7Grape>();
                if (grapeScript != null) {
                    grapeScript.ResetItem();
                    yield return new WaitForSeconds(0.01f);
                }

            }
            // triggerIndex drops on every pass, even when no grape script was found, so the loop
            // ends.
            triggerIndex --;
        }

        resetting = false;
        // Drags go back to movePath1 after items were reset.
        movePathIndex = 0;
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so childCount and GetChild stay valid inside
    /// the loop.
    /// </summary>
    protected override void PlayNextAreaExtra() {
        base.PlayNextAreaExtra();
        hand.SetActive(false);
        for (int i = 0; i < leafs.transform.childCount; i++) {
            GameObject go = leafs.transform.GetChild(i).gameObject;
            Destroy(go);
        }
        GameObject frame = area1.transform.Find("frame").gameObject;
        Destroy(frame);
    }

    /// <summary>
    /// All completions go to the base class's iTweenComplete.
    /// </summary>
    private void iTweenOncomplete(string param) {
        iTweenComplete(param);
    }
}
