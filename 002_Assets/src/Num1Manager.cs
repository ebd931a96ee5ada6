/*
 * Runs the first number's level as a two-stage drag game. The player first traces the number along
 * a WritePath, then drags a cream piece down a LinearMovePath across a row of cream items until it
 * reaches the "end" collider. playStatus moves from None to DrawNum in BeginPlay, to CompleteDraw
 * when the fill completes, and to AddCream on the next mouse release. Update raycasts the pointer
 * against named colliders; letting go or leaving the path calls GoOriginal, which resets the fill
 * or sends the cream back and restores touched items through ResetItem. ItemTrigger messages
 * record the highest cream index touched, and a looping guide coroutine demonstrates the current
 * stage until the player drags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DragonBones;
using UnityEngine.UI;

public class Num1Manager : BaseNumManager {
    enum PlayStatus
    {
        None,
        DrawNum,
        CompleteDraw,
        AddCream,
    }

    GameObject path;
    GameObject goImgPath;
    Image imgPath;
    GameObject ny;
    GameObject cream;
    GameObject creams;

    /// <summary>
    /// CompleteDraw is only a hand-over state, so the drag that finishes the number cannot start
    /// moving the cream until the button is released.
    /// </summary>
    PlayStatus playStatus = PlayStatus.None;

    /// <summary>
    /// True from a press on pathBegin, cream or path until release; OnFillComplete also clears it
    /// so the finishing drag stops feeding points.
    /// </summary>
    bool isTouched = false;

    bool canDraw = false; // 碰撞path才能开始画

    /// <summary>
    /// Vertical gap added to the y in MoveCream; the guide sets it to 0, and a press in AddCream
    /// sets it to the hit object's y minus the click y.
    /// </summary>
    private float offsetY;

    private WritePath writePath;

    /// <summary>
    /// Set once the cream reaches "end"; it stops further dragging, CheckItem and ResetItem, so the
    /// finished row is not undone.
    /// </summary>
    private bool isEnd = false;

    /// <summary>
    /// True while touched items are being restored; presses, drags and ItemTrigger are ignored
    /// meanwhile.
    /// </summary>
    private bool resetting = false;

    private GameObject itemToEat;
    private BoxCollider2D colliderBegin;
    private BoxCollider2D colliderPath;

    private bool isGuiding = false;
    private LinearMovePath movePath1;
    IList<GameObject> itemList;

    // 抹零件的时候，索引小于这个值的不执行任何动作
    int triggerIndex;

    void Start()
    {
        BaseStart(1);
        goImgPath = GameObject.Find("imgPath");
        imgPath = goImgPath.GetComponent<Image>();
        // -1 means no cream item has been touched yet.
        triggerIndex = -1;

        ny = GameObject.Find("ny");
        cream = GameObject.Find("cream");
        creams = area1.transform.Find("creams").gameObject;
        itemList = new List<GameObject>();
        // itemList follows child order, and ResetItem indexes it with the number parsed from an
        // item's name, so the item named "cream3" must be child 3.
        for (var i = 0; i < creams.transform.childCount; i++)
        {
            var item = creams.transform.GetChild(i).gameObject;
            itemList.Add(item);
        }

        path = GameObject.Find("path");

        canDraw = false;
        playStatus = PlayStatus.None;
        writePath = goImgPath.GetComponent<WritePath>();
        writePath.OnFillComplete = OnFillComplete;
        writePath.OnResetComplete = OnResetComplete;
        colliderBegin = GameObject.Find("pathBegin").GetComponent<BoxCollider2D>();
        colliderPath = path.GetComponent<BoxCollider2D>();

        // Removed again in OnDestroy so a destroyed manager gets no further messages.
        Messenger<GameObject>.AddListener("ItemTrigger", ItemTrigger);

        itemToEat = area2.transform.Find("item1/item").gameObject;
        movePath1 = GameObject.Find("movePath1").GetComponent<LinearMovePath>();

    }

    void OnDestroy()
    {
        Messenger<GameObject>.RemoveListener("ItemTrigger", ItemTrigger);
    }

    protected override void BeginPlay(){
        base.BeginPlay();
        DrawNum();
        Guide();
        PlayAudioDub("num1/num1_dub1", false);
    }

    void Guide()
    {
        // Prevents a second looping guide coroutine from running alongside the first.
        if(isGuiding){
            return;
        }
        StartCoroutine(AutoFillCoroutine());
    }

    /// <summary>
    /// StopAllCoroutines also stops a running ResetItem, which would leave resetting true and
    /// triggerIndex unchanged.
    /// </summary>
    void StopGuide()
    {
        isGuiding = false;
        StopAllCoroutines();
    }

    /// <summary>
    /// Waits 1.5 s, plays one demonstration for the current stage, waits 1.5 s more and runs itself
    /// again as a nested coroutine, so it repeats until StopGuide stops all coroutines. In None or
    /// CompleteDraw it only waits.
    /// </summary>
    IEnumerator AutoFillCoroutine()
    {
        isGuiding = true;
        yield return new WaitForSeconds(1.5f);

        if(playStatus == PlayStatus.DrawNum){
            // Fills from 0 to 0.3 in steps of 0.005, about 60 steps each yielding at least a
            // frame, then GoOriginal resets the unfinished fill.
            writePath.Fill(0);
            while(writePath.fillAmount < 0.3F)
            {
				writePath.fillAmount += 0.005F;
				writePath.Fill(writePath.fillAmount);
                yield return new WaitForSeconds(0.001f);
			}
            GoOriginal();
        }
        else if(playStatus == PlayStatus.AddCream){
            Vector3 creamPosition = cream.transform.position;
            // A zero offset makes MoveCream put the cream exactly at the demonstrated y; from the
            // rest height 2.51 it takes about 34 steps of 0.03 to get below 1.5.
            offsetY = 0;
            while(creamPosition.y > 1.5f){
                creamPosition.y -= 0.03f;
                MoveCream(creamPosition);
                yield return new WaitForSeconds(0.001f);
            }
            GoOriginal();
        }

        yield return new WaitForSeconds(1.5f);
        yield return AutoFillCoroutine();
    }

    void Update()
    {
        if(Input.GetMouseButtonDown(0)){
            if(isTeaching){
                return;
            }

            if(resetting){
                return;
            }

            if(playNextArea){
                return;
            }

            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            // Only pathBegin or cream enables drawing, so a press on the middle of the path marks
            // a touch but cannot start a stroke; its release just calls GoOriginal.
            if(hit.collider != null){
                if(hit.collider.gameObject.name == "pathBegin" || hit.collider.gameObject.name == "cream"){
                    canDraw = true;
                    isTouched = true;
                    isEnd = false;

                    if(playStatus == PlayStatus.AddCream){
                        PlayAudioEffect("num1/addcream", true);
                    }
                    else{
                        PlayAudioEffect("num1/drawcream", true);
                    }
                }
                else if(hit.collider.gameObject.name == "path"){
                    isTouched = true;
                }

                // Keeps the grab offset so the cream's centre does not jump to the pointer.
                if(isTouched && playStatus == PlayStatus.AddCream){
                    var yDistance = hit.collider.gameObject.transform.position - TouchUtil.GetCurrentPlatformClickPosition(Camera.main);
                    offsetY = yDistance.y;
                }
            }
        }
        else if(Input.GetMouseButtonUp(0)){
            if(playNextArea){
                return;
            }

            // Sound stops on every release outside the next-area move, even while teaching.
            audioEffects.Stop();

            if(isTeaching){
                return;
            }

            canDraw = false;

            if(isTouched && !resetting){
                GoOriginal();
            }
            isTouched = false;

            // The first release after the number is complete opens the cream stage and plays its
            // voice line.
            if(playStatus == PlayStatus.CompleteDraw){
                playStatus = PlayStatus.AddCream;
                PlayAudioDub("num1/num1_dub2", false);
            }
        }

        // Per-frame drag handling: over pathBegin, path or cream the point goes to the fill or the
        // cream's move path; over "end" in the cream stage the cream shrinks to zero over 0.5 s
        // and its "HideCream" completion starts the next area.
        if(isTouched){
            if(resetting){
                return;
            }

            if(isEnd){
                return;
            }
            
            if(!canDraw){
                return;
            }

            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if(hit.collider != null){
                if(hit.collider.gameObject.name == "pathBegin" || hit.collider.gameObject.name == "path" || hit.collider.gameObject.name == "cream"){
                    if(isGuiding){
                        StopGuide();
                    }
                    Vector3 touchPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    if(playStatus == PlayStatus.AddCream){
                        movePath1.Move(touchPoint);
                        CheckItem(cream.transform.position);
                        
                    }
                    else if(playStatus == PlayStatus.DrawNum){
                        writePath.Fill(touchPoint);
                    }
                }
                else if(hit.collider.gameObject.name == "end"){
                    if(playStatus == PlayStatus.AddCream){

                        isEnd = true;

                        Debug.Log("到达最后");

                        iTweenUtil.ScaleTo(cream, gameObject, new Vector3(0f, 0f, 0f), 0.5f, 0, "HideCream", iTween.EaseType.linear, iTween.LoopType.none);
                    }
                }

                return;
            }

            // The pointer is over no collider, so the drag has left the path and the current stage
            // is reset.
            if(!resetting){
                GoOriginal();
            }
        }else if(resetting){
            // Checked only while no touch is held; a drag in progress keeps returning early at
            // resetting.
            if(triggerIndex < 0){
                resetting = false;
            }
        }
    }

    void DrawNum()
    {
        playStatus = PlayStatus.DrawNum;
    }

    /// <summary>
    /// Grows ny to full size, enables the end collider that finishes the cream stage, and restarts
    /// the guide for the next stage.
    /// </summary>
    void OnFillComplete(GameObject o)
    {
        Debug.Log("OnFillComplete");

        playStatus = PlayStatus.CompleteDraw;

        AddCream();
        isTouched = false;
        GameObject end = GameObject.Find("end");
        end.GetComponent<BoxCollider2D>().enabled = true;

        Guide();
    }

    void OnResetComplete(GameObject o)
    {

    }

    /// <summary>
    /// Does nothing during the next-area move or in None and CompleteDraw; a completed fill is
    /// kept.
    /// </summary>
    void GoOriginal()
    {
        if(playNextArea){
            return;
        }

        if(playStatus == PlayStatus.DrawNum){
            if(!writePath.completed)
            {
                writePath.Reset();
            }
        }
        else if(playStatus == PlayStatus.AddCream){
            CreamGoOriginal();
        }
    }

    /// <summary>
    /// Receives the callback name given to an iTweenUtil call; names not handled here go to the
    /// base iTweenComplete.
    /// </summary>
    void iTweenOncomplete(string param)
    {
        if(param == "completeGoOriginal"){
        }
        else if(param == "HideCream")
        {
            StartCoroutine(PlayNextArea());
        }
        else if(param == "AddCream")
        {
        }
        else if(param == "MoveCreamToEat")
        {
            // Only after the eating sound and then the third voice line finish does the number
            // move to the end.
            PlayAudioEffectAndCallback("num1/eatcake2", ()=>{
                PlayAudioDubAndCallback("num1/num1_dub3", ()=>{
                    MoveNumToEnd();
                });
            });

            // Animation "7" is followed by "4" in numEventHandler.
            armatureNum.animation.Play("7", -1);
            Destroy(itemToEat);
        }
        else
        {
            iTweenComplete(param);
        }
    }

    void AddCream()
    {
        iTweenUtil.ScaleTo(ny, gameObject, new Vector3(1, 1, 1), 1, 0, "AddCream", iTween.EaseType.linear, iTween.LoopType.none);
        
    }

    void MoveCream(Vector3 touchPoint)
    {

        // x is locked to ny's x and z to 1, so only the height follows the input; a y of 2.0 with
        // offsetY 0.2 puts the cream at 2.2.
        float y = touchPoint.y + offsetY;
        
        cream.transform.position = new Vector3(ny.transform.position.x, y, 1);

        CheckItem(cream.transform.position);
    }

    /// <summary>
    /// Passes the cream's position, with z dropped to 0, to the Num1Cream on every item so each can
    /// test itself; skipped once the end is reached.
    /// </summary>
    void CheckItem(Vector3 creamPosition)
    {
        if(isEnd){
            return;
        }

        Vector3 pos = new Vector3(creamPosition.x, creamPosition.y);
        for(var i = 0; i < creams.transform.childCount; i++)
        {
            var item = creams.transform.GetChild(i).gameObject;
            var script = item.GetComponent<Num1Cream>();
            script.CheckItem(pos);
        }
    }

    void CreamGoOriginal()
    {
        // Tweens the cream back to its rest position over 0.5 s with no callback, while ResetItem
        // restores the items in parallel.
        iTweenUtil.MoveTo(cream, gameObject, new Vector3(0f, 2.51F, 1f), 0.5f, 0, string.Empty, iTween.EaseType.linear, iTween.LoopType.none);
        StartCoroutine(ResetItem());
    }



    /// <summary>
    /// Takes the number after "cream" in the item's name, so "cream4" gives 4, and keeps the
    /// largest seen.
    /// </summary>
    void ItemTrigger(GameObject item)
    {
        if(resetting){
            return;
        }

        string index = item.name.Replace("cream", string.Empty);
        int i = DataConverter.ToInt(index, 0);
        if(i > triggerIndex){
            triggerIndex = i;
        }
    }

    /// <summary>
    /// Restores touched items from the highest index down, 0.01 s apart; Update clears resetting
    /// once triggerIndex reaches -1.
    /// </summary>
    IEnumerator ResetItem()
    {
        // After the end is reached nothing is restored and resetting stays unchanged.
        if(isEnd){
            yield break;
        }
        resetting = true;

        if(triggerIndex < 0){
            resetting = false;
            yield break;
        }

        // For triggerIndex 2 this resets items 2, 1 and 0 and leaves triggerIndex at -1.
        while(triggerIndex > -1){
            var item = itemList[triggerIndex];
            var script = item.GetComponent<Num1Cream>();
            script.ResetItem();

            yield return new WaitForSeconds(0.01F);

            triggerIndex --;
        }
    }

    /// <summary>
    /// Moves and shrinks itemToEat together over 0.8 s; only the move's "MoveCreamToEat" completion
    /// is handled here, and the scale's name goes to iTweenComplete.
    /// </summary>
    protected override void ActionItemComplete(GameObject chooseItem){
        iTweenUtil.MoveTo(itemToEat, gameObject, new Vector3(-3.3f, -1.5f, 1f), 0.8f, 0, "MoveCreamToEat", iTween.EaseType.linear, iTween.LoopType.none);
        iTweenUtil.ScaleTo(itemToEat, gameObject, new Vector3(0.4f, 0.4f, 1f), 0.8f, 0, "ScaleCreamToEat", iTween.EaseType.linear, iTween.LoopType.none);
    }

    protected override void ActionCompleteCard()
    {
        
    }

	/// <summary>
	/// On each completed animation, "2" and "3" alternate in a loop and "7" hands over to "4".
	/// </summary>
	protected override void numEventHandler(string type, EventObject eventObject)
    {
        switch (type)
        {
            case EventObject.COMPLETE:
                if (eventObject.animationState.name == "2")
                {
                    armatureNum.animation.Play("3", -1);
                }
                else if (eventObject.animationState.name == "3")
                {
                    armatureNum.animation.Play("2", -1);
                }
                else if (eventObject.animationState.name == "7")
                {
                    armatureNum.animation.Play("4", -1);
                }
                break;
            default:
                break;
        }
    }
}
