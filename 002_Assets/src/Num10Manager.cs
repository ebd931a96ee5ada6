/*
 * Runs the tracing of the number 10 as a series of strokes. Each stroke is a WritePath under
 * parts, and a marker (two clouds, then two brushes) rides an iTweenPath curve at the stroke's
 * fill amount. Start wires the WritePath callbacks and collects the path nodes, and BeginPlay
 * starts stroke 0. Update starts tracing only on a press over the current start collider and fills
 * while the pointer stays on the start or strokes collider; anywhere else it resets the stroke.
 * OnFillComplete switches collider names and advances writeIndex. After stroke 3 it shrinks the
 * marker, and the final voice leads to PlayNextArea. A looping demonstration plays while the
 * player is idle.
 */
using DragonBones;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Num10Manager : BaseNumManager
{



    private GameObject items; // 未填色物件 
    private GameObject touchObject;

    private bool isTouched; // 觸碰
    private bool resetting;
    /// <summary>
    /// Index of the current stroke in partList; Play uses it to pick the marker and the path.
    /// </summary>
    private int writeIndex = 0;
    private GameObject curPart; // 物件

    private bool writeEnd;

    /// <summary>
    /// 最後一個skeleton
    /// </summary>
    private UnityArmatureComponent armatureMoveItem;
    protected string ItemIdleAnimName;
    protected string ItemMoveAnimName;

    /// <summary>
    /// Collider names that count as on track for the current stroke; they alternate between the "1"
    /// and "2" sets.
    /// </summary>
    private string startName;
    private string strokesName;

    /// <summary>
    /// One entry per child of parts in child order, null for children without WritePath, so indexes
    /// match the child order.
    /// </summary>
    private IList<WritePath> partList;
    private WritePath writePath;

    private GameObject moveItem;

    private GameObject cloudMove;
    private GameObject cloudMove2;
    private GameObject brush;
    private GameObject brush2;

    private LayerMask defaultLayer;

    private GameObject paths;

    /// <summary>
    /// Node arrays from the iTweenPath children of paths; the switch in Play uses only indexes 0
    /// and 1.
    /// </summary>
    private IList<Vector3[]> pathList;
    private int pathIndex;
    private bool isGuiding;
    // 開始
    private void Start()
    {
        BaseStart(10);

        this.cloudMove = GameObject.Find("cloudMove");
        this.cloudMove2 = GameObject.Find("cloudMove2");
        this.brush = GameObject.Find("brush");
        this.brush2 = GameObject.Find("brush2");
        // Bit mask for the Default layer, so the raycasts ignore colliders on other layers.
        this.defaultLayer = 1 << LayerMask.NameToLayer("Default"); ;

        partList = new List<WritePath>();
        for (int i = 0; i < this.parts.transform.childCount; i++)
        {
            GameObject part = this.parts.transform.GetChild(i).gameObject;
            WritePath path = part.GetComponent<WritePath>();
            if (path != null)
            {
                path.OnFillComplete = OnFillComplete;
                path.OnResetComplete = OnResetComplete;
                path.OnReset = OnReset;
            }
            partList.Add(path);
        }
        this.pathList = new List<Vector3[]>();
        this.paths = GameObject.Find("paths");

        for (int i = 0; i < this.paths.transform.childCount; i++)
        {
            GameObject path = this.paths.transform.GetChild(i).gameObject;
            iTweenPath tween = path.GetComponent<iTweenPath>();
            if (tween != null)
            {
                // Children without an iTweenPath are skipped, so the indexes count paths, not
                // children.
                this.pathList.Add(tween.nodes.ToArray());
            }
        }
        this.writeIndex = 0;

        this.startName = "start1";
        this.strokesName = "strokes1";
    }
    protected override void BeginPlay()
    {
        this.Play();
        this.Guide();
        this.PlayAudioDub("num10/num10_dub1");
    }

    private void Play()
    {
        this.writePath = this.partList[this.writeIndex];
        // Lets the current stroke accept fill.
        this.writePath.EnableFill = true;
        // Strokes 0 and 2 follow path 0 and strokes 1 and 3 follow path 1; clouds mark the first
        // pair and brushes the second.
        switch (this.writeIndex)
        {
            case 0:
                this.moveItem = this.cloudMove;
                this.pathIndex = 0;
                break;
            case 1:
                this.moveItem = this.cloudMove2;
                this.pathIndex = 1;
                break;
            case 2:
                this.moveItem = this.brush;
                this.pathIndex = 0;
                break;
            case 3:
                this.moveItem = this.brush2;
                this.pathIndex = 1;
                this.PlayAudioDub("num10/num10_dub2");
                break;
        }


        // Grows the new marker to full size; OnFillComplete shrinks the previous one.
        iTweenUtil.ScaleTo(this.moveItem, this.gameObject, new Vector3(1f, 1f, 1f), 0.3f, 0f, "", iTween.EaseType.linear, iTween.LoopType.none);



        this.resetting = false;
        this.Guide();
    }


    private void Guide()
    {
        // Keeps a second demonstration coroutine from stacking on a running one.
        if (isGuiding)
        {
            return;
        }
        // Strokes 1 and 4 are not demonstrated.
        if (writeIndex != 1 && writeIndex != 4)
        {
            StartCoroutine(AutoFillCoroutine());
        }
    }

    private void StopGuide()
    {
        isGuiding = false;
        // Stops every coroutine on this component, which ends the demonstration loop.
        StopAllCoroutines();
    }


    private IEnumerator AutoFillCoroutine()
    {
        this.isGuiding = true;
        // After 1.5 seconds, the fill rises from 0 to 0.2 in 0.01 steps, about 20 frames since
        // each short wait lasts at least a frame. The marker follows along the path.
        yield return new WaitForSeconds(1.5f);
        writePath.Fill(0f);

        while (writePath.fillAmount < 0.2f)
        {
            writePath.fillAmount += 0.01f;
            writePath.Fill(writePath.fillAmount);
            if (writePath.fillAmount > 0)
            {
                iTween.PutOnPath(this.moveItem, pathList[pathIndex], writePath.fillAmount);
            }

            yield return new WaitForSeconds(0.001f);
        }
        // Drains at 0.02 per step, about 10 steps, back to 0 or just below; PutOnPath is skipped
        // once the fill is no longer positive.
        while (writePath.fillAmount > 0)
        {
            writePath.fillAmount -= 0.02f;
            writePath.Fill(writePath.fillAmount);
            if (writePath.fillAmount > 0)
            {
                iTween.PutOnPath(this.moveItem, pathList[pathIndex], writePath.fillAmount);
            }
            yield return new WaitForSeconds(0.001f);
        }
        yield return new WaitForSeconds(1.5f);
        // Runs itself again after a pause, so the demonstration repeats until StopGuide.
        yield return AutoFillCoroutine();
    }


    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // A press is ignored while teaching, while already tracing, while resetting or while
            // moving to the next area.
            if (isTeaching)
            {
                return;
            }
            if (isTouched)
            {

                return;
            }
            if (this.resetting)
            {
                return;
            }
            if (playNextArea)
            {
                return;
            }

            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, 0f, this.defaultLayer);
            if (hit.collider != null)
            {
                // Tracing can only begin on the start collider, and it starts the looping drawing
                // sound.
                if (hit.collider.gameObject.name == this.startName)
                {

                    isTouched = true;
                    this.PlayAudioEffect("num10/drawing", true);
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (isTeaching)
            {
                return;
            }
            if (isTouched)
            {
                // Releasing mid-stroke sends the stroke back; GoOriginal leaves completed strokes
                // alone.
                this.GoOriginal();
            }
            isTouched = false;
            if (this.writeIndex < 4)
            {
                audioEffects.Stop();
            }
        }
        if (isTouched)
        {
            if (this.resetting)
            {
                return;
            }
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, 0f, this.defaultLayer);
            if (hit.collider != null)
            {
                if (hit.collider.gameObject.name == this.startName || hit.collider.gameObject.name == this.strokesName)
                {
                    if (this.isGuiding)
                    {
                        // The player's first on-track move ends the demonstration so the two do
                        // not fill the stroke at once.
                        StopGuide();
                    }
                    Vector3 touchPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    // Fill is driven by the touch point, then the marker is placed at the
                    // resulting fillAmount.
                    this.writePath.Fill(touchPoint);

                    iTween.PutOnPath(this.moveItem, pathList[pathIndex], writePath.fillAmount);

                    return;
                }
            }
            // Leaving the track resets the stroke. The resetting flag then blocks tracing until
            // OnResetComplete.
            if (!this.resetting)
            {
                this.GoOriginal();
            }
        }
    }

    private void GoOriginal()
    {
        if (this.writePath.completed)
        {
            return;
        }

        if (!this.writePath.completed)
        {
            // Stays true until WritePath calls OnResetComplete.
            this.resetting = true;
            this.writePath.Reset();
        }
    }

    private void OnFillComplete(GameObject o)
    {
        this.isTouched = false;

        // After stroke 0 or 2 the next stroke uses the "2" colliders, and after stroke 1 it uses
        // the "1" colliders.
        if (writeIndex == 0 || writeIndex == 2)
        {
            this.startName = "start2";
            this.strokesName = "strokes2";
        }
        else
        {
            if (writeIndex == 3)
            {
                // Last stroke: input is blocked and the flow waits for the "ScaleZeroForComplete"
                // shrink instead of advancing.
                playNextArea = true;
                iTweenUtil.ScaleTo(this.moveItem, this.gameObject, new Vector3(0, 0, 0), 0.3f, 0f, "ScaleZeroForComplete", iTween.EaseType.linear, iTween.LoopType.none);
                return;
            }
            this.startName = "start1";
            this.strokesName = "strokes1";
        }
        iTweenUtil.ScaleTo(this.moveItem, this.gameObject, new Vector3(0, 0, 0), 0.3f, 0f, "ScaleZeroMoveItem", iTween.EaseType.linear, iTween.LoopType.none);

        // Advances after the shrink starts; Play then enables the next WritePath and grows its
        // marker.
        this.writeIndex += 1;
        this.Play();

    }

    private void OnReset(float fillAmount)
    {
        // While a stroke resets, the marker follows the shrinking fill back along the path.
        iTween.PutOnPath(this.moveItem, pathList[pathIndex], fillAmount);
    }

    private void OnResetComplete(GameObject o)
    {
        this.resetting = false;

        // Once the reset finishes, the demonstration can resume for strokes it applies to.
        this.Guide();
    }

    void iTweenOncomplete(string param)
    {

        // Only the final shrink is handled here; other tags go to iTweenComplete.
        if (param == "ScaleZeroForComplete")
        {

            this.CompleteWrite();
        }
        else {
            iTweenComplete(param);
        }
    }

    private void CompleteWrite()
    {
        this.PlayAudioDubAndCallback("num10/num10_dub3", () =>
        {
            // PlayNextArea starts only after the closing voice clip's length has elapsed.
            StartCoroutine(PlayNextArea());
        });


    }
}
