/*
 * Runs the second number's level in steps held in stepIndex. In step 0 the player drags a drill
 * from the "start" collider along three move paths in turn; stones the drill hits hide themselves
 * and report through StoneTrigger, and releasing early sends the drill back and restores them.
 * Completing the third path switches to step 1, where the number's parts are traced one WritePath
 * at a time in partList order. After the last part, step 3 plays a train sequence chained through
 * iTween completion names and DragonBones events: the number boards the train, the next area is
 * shown, two items are attached to the train and it drives off to complete the level. A looping
 * guide coroutine demonstrates steps 0 and 1 until the player drags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DragonBones;

public class Num2Manager : BaseNumManager {
    GameObject path;
	iTweenPath tweenPath;
    
    GameObject drill;
    GameObject pathWay;

    GameObject locomotives;
    GameObject train;

    List<Vector3> pathNodes;

    GameObject stones;

    UnityArmatureComponent armatureLocomotives;
    UnityArmatureComponent armatureTrain;

    Vector2 rectSize = new Vector2(1, 1);

    /// <summary>
    /// Index of the next path node the guide places the drill on; reset to 0 after stones are
    /// restored.
    /// </summary>
    private int nodeIndex = 0;

    GameObject touchObject;
    bool isTouched = false;
    bool resetting = false;

    bool showLocomotives = false;

    IList<GameObject> itemList;// 用来记录石头集合

    /// <summary>
    /// Largest stone number hidden so far; -1 means none.
    /// </summary>
    int triggerIndex = -1;
    
    /// <summary>
    /// -1 before BeginPlay, 0 for drilling, 1 for tracing, 3 once the train sequence starts.
    /// </summary>
    int stepIndex = -1;

    /// <summary>
    /// Index into partList of the part being traced; PlayWritePath treats a value past the end as
    /// all parts done.
    /// </summary>
    int writeIndex = 0;

    GameObject curPart;

    WritePath writePath;
    IList<WritePath> partList;

    private bool isGuiding = false;
    private RadialMovePath movePath1;
    private RadialMovePath movePath2;
    private LinearMovePath movePath3;

    /// <summary>
    /// Selects which of the three drill paths receives drag points (0, 1 or 2); MovePathComplete
    /// advances it and GoOriginal sets it back to 0.
    /// </summary>
    private int movePathIndex = 0;

	void Start () {
        BaseStart(2);

        path = GameObject.Find("path");
        drill = GameObject.Find("drill");
        stones = GameObject.Find("stones");

        train = GameObject.Find("train");

        pathWay = GameObject.Find("pathway");

        locomotives = GameObject.Find("locomotives");

        triggerIndex = -1;

        tweenPath = path.GetComponent<iTweenPath>();
        pathNodes = tweenPath.nodes;
        nodeIndex = 0;

        isTouched = false;
        resetting = false;

        showLocomotives = false;

        Messenger<GameObject>.AddListener("StoneTrigger", StoneTrigger);
        
        itemList = new List<GameObject>();
        // ResetStone indexes itemList by the number in a stone's name, so "stone2" must be child 2
        // of stones.
        for(var i = 0; i < stones.transform.childCount; i++)
        {
            var item = stones.transform.GetChild(i).gameObject;
            itemList.Add(item);
        }

        armatureLocomotives = locomotives.transform.Find("hct").GetComponent<UnityArmatureComponent>();
        // Held still until ShowLocomotives plays animation "1".
        armatureLocomotives.animation.Stop(null);
        armatureLocomotives.AddEventListener(EventObject.COMPLETE, locomotivesEventHandler);
        armatureTrain = train.transform.Find("huoche").GetComponent<UnityArmatureComponent>();
        armatureTrain.AddEventListener(EventObject.COMPLETE, trainEventHandler);

        partList = new List<WritePath>();
        for(var i = 0; i < parts.transform.childCount; i++){
            var partItem = parts.transform.GetChild(i).gameObject;
            var writePathItem = partItem.GetComponent<WritePath>();
            // Children without a WritePath are still added, keeping partList indexes aligned with
            // child order.
            if(writePathItem != null){
                writePathItem.OnFillComplete = OnFillComplete;
                writePathItem.OnResetComplete = OnResetComplete;
            }
            partList.Add(writePathItem);
        }

        movePath1 = GameObject.Find("movePath1").GetComponent<RadialMovePath>();
        movePath2 = GameObject.Find("movePath2").GetComponent<RadialMovePath>();
        movePath3 = GameObject.Find("movePath3").GetComponent<LinearMovePath>();
        // All three paths share one completion handler that tells them apart by object name.
        movePath1.OnMoveComplete = MovePathComplete;
        movePath2.OnMoveComplete = MovePathComplete;
        movePath3.OnMoveComplete = MovePathComplete;
        
    }

    void OnDestroy(){
        Messenger<GameObject>.RemoveListener("StoneTrigger", StoneTrigger);
    }

	protected override void BeginPlay(){
        // Step 0 enables drilling; the drill grows to full size over 0.5 s.
        stepIndex = 0;
        iTweenUtil.ScaleTo(drill, gameObject, new Vector3(1f, 1f, 1f), 0.5f, 0, string.Empty, iTween.EaseType.linear, iTween.LoopType.none);

        Guide();
        PlayAudioDub("num2/num2_dub1", false);
    }

    void Guide()
    {
        if(isGuiding){
            return;
        }
        StartCoroutine(AutoFillCoroutine());
    }

    void StopGuide()
    {
        isGuiding = false;
        StopAllCoroutines();
    }

    /// <summary>
    /// Waits 1.5 s, demonstrates the current step, undoes it with GoOriginal, waits 1.5 s and runs
    /// itself again as a nested coroutine until StopGuide.
    /// </summary>
    IEnumerator AutoFillCoroutine()
    {
        isGuiding = true;
        yield return new WaitForSeconds(1.5f);

        if(stepIndex == 1){
            // The tracing demo fills from 0 to 0.4 in steps of 0.005, about 80 steps.
            writePath.Fill(0);
            while(writePath.fillAmount < 0.4F)
            {
				writePath.fillAmount += 0.005F;
				writePath.Fill(writePath.fillAmount);
                yield return new WaitForSeconds(0.001f);
			}
        }
        else{
            // The drilling demo places the drill on the first 9 path nodes 0.05 s apart, so the
            // path needs at least 9 nodes.
            nodeIndex = 0;
            while(nodeIndex < 9)
            {
                drill.transform.position = pathNodes[nodeIndex];
                nodeIndex++;
                yield return new WaitForSeconds(0.05f);
            }
        }

        GoOriginal();

        yield return new WaitForSeconds(1.5f);
        yield return AutoFillCoroutine();
    }

    void Update()
    {
        if(Input.GetMouseButtonDown(0)){
            if(isTeaching){
                return;
            }

            if(playNextArea){
                return;
            }

            if(isTouched){
                return;
            }

            if(resetting){
                return;
            }

            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit.collider != null)
            {
                if(hit.collider.gameObject.name == "start")
                {
                    isTouched = true;

                    if(stepIndex == 0){
                        PlayAudioEffect("num2/drill", true);
                    }
                    else{
                        PlayAudioEffect("num2/layrail", true);
                    }
                }
            }
        }
        else if(Input.GetMouseButtonUp(0)){
            if(isTeaching){
                return;
            }

            // Only drilling and tracing sounds stop on release; the train sound started in step 3
            // keeps looping.
            if(stepIndex <= 1){
                audioEffects.Stop();
            }

            // Releasing mid-step undoes the partial progress of the current step.
            if(isTouched && !resetting){
                GoOriginal();
            }
            isTouched = false;
        }

        // Each frame a touch is held, the guide is stopped and the pointer goes to the current
        // part's fill in step 1, or to the active drill path otherwise.
        if(isTouched){
            if(isGuiding){
                StopGuide();
            }

            Vector3 touchPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            
            if(stepIndex == 1){
                if(writePath != null){
                    writePath.Fill(touchPoint);
                }
            }
            else{
                if(movePathIndex == 0){
                    movePath1.Move(touchPoint);
                }else if(movePathIndex == 1){
                    movePath2.Move(touchPoint);
                }else if(movePathIndex == 2){
                    movePath3.Move(touchPoint);
                }
            }
            
        }
    }

    void MovePathComplete(GameObject go)
    {
        // movePath1 leads to movePath2 and movePath2 to movePath3; finishing movePath3 ends
        // drilling and starts tracing.
        if(go.name == "movePath1"){
            movePathIndex = 1;
        }
        else if(go.name == "movePath2"){
            movePathIndex = 2;
        }
        else if(go.name == "movePath3"){
            stepIndex = 1;
            ShowPathWay();
        }
    }

    void GoOriginal()
    {
        if(stepIndex == 1){
            // A completed part is left as it is.
            if(!writePath.completed)
            {
                writePath.Reset();
            }
        }
        else if(stepIndex == 0)
        {
            // Stones are made unbreakable first so the drill tweening back over them (0.3 s to its
            // start) hides no more; ResetStone makes them breakable again when done.
            SetStoneStatus(true);
            iTweenUtil.MoveTo(drill, gameObject, new Vector3(-1f, 1.48f, 1f), 0.3f, 0, string.Empty, iTween.EaseType.linear, iTween.LoopType.none);
            StartCoroutine(ResetStone());
        }
        // The drill always restarts from the first path.
        movePathIndex = 0;
    }

    // isGoOriginal: true,  make stone cannot destroy
    void SetStoneStatus(bool isGoOriginal)
    {
        for(var i = 0; i < stones.transform.childCount; i++)
        {
            var item = stones.transform.GetChild(i).gameObject;
            var stone = item.GetComponent<Num2Stone>();
            stone.IsGoOriginal = isGoOriginal;
        }
    }

	void StoneTrigger(GameObject stone)
    {
        if(resetting){
            return;
        }

        // "stone4" gives 4; only the largest number is kept, and hits during a reset are ignored.
        string index = stone.name.Replace("stone", string.Empty);
        int i = DataConverter.ToInt(index, 0);
        if(i > triggerIndex){
            triggerIndex = i;
        }
    }

    IEnumerator ResetStone()
    {
        resetting = true;
        if(triggerIndex < 0){
            SetStoneStatus(false);
            nodeIndex = 0;
            resetting = false;
            yield break;
        }

        // Reactivates stones from triggerIndex down to 0, 0.05 s apart; for triggerIndex 3 that is
        // stones 3, 2, 1 and 0 over about 0.2 s.
        while(triggerIndex > -1){
            var item = itemList[triggerIndex];
            item.SetActive(true);
            yield return new WaitForSeconds(0.05F);
            triggerIndex --;
        }

        SetStoneStatus(false);

        nodeIndex = 0;
        resetting = false;
    }

    void ShowPathWay()
    {
        // Hides the drill and starts tracing with the part at writeIndex, restarting the guide.
        drill.SetActive(false);
        PlayWritePath();
        Guide();
        PlayAudioDub("num2/num2_dub2", false);
    }

    void PlayWritePath()
    {
        if(writeIndex >= partList.Count){
            CompleteWrite();
            return;
        }

        writePath = partList[writeIndex];
        writePath.EnableFill = true;
    }

    void OnFillComplete(GameObject o){
        // For parts 0 and 2, a fill that completes while no touch is held is undone and the part
        // reset instead of advancing.
        if(writeIndex == 0 || writeIndex == 2)
        {
            if(!isTouched){
                writePath.completed = false;
                GoOriginal();
                return;
            }
        }

        writeIndex ++;
        PlayWritePath();
    }

    void CompleteWrite()
    {
        ShowLocomotives();
    }

    void OnResetComplete(GameObject o){
        // Resetting part 1 sends tracing back to part 0 and resets it too; any other reset
        // re-enables the current part and restarts the guide.
        if(writeIndex == 1){
            writeIndex = 0;
            partList[writeIndex].Reset();
        }
        else{
            PlayWritePath();
            Guide();
        }

        
    }

    void iTweenOnUpdate(object obj){
        float value = (float)obj;
        // Uses the tween's current value as the pathway sprite's alpha.
        pathWay.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, value);
    }

    /// <summary>
    /// Dispatches iTween completion names to the next step of the train sequence; other names go to
    /// the base iTweenComplete.
    /// </summary>
    void iTweenOncomplete(string param){
        if(param == "ShowPathWay"){
            ShowLocomotives();
        }
        else if(param == "moveTrain"){
            completeMoveTrain();
        }
        else if(param == "moveNum"){
            completeMoveNum();
        }
        else if(param == "moveTrainToArea2"){
            CompleteMoveTrainToArea2();
        }
        else if(param == "moveCheXiang1"){
            CompleteMoveCheXiang1();
        }
        else if(param == "moveCheXiang2"){
            CompleteMoveCheXiang2();
        }
        else if(param == "moveTrainToEnd"){
            CompleteTrainToEnd();
        }
        else{
            iTweenComplete(param);
        }
    }

    void ShowLocomotives()
    {
        stepIndex = 3;

        // The flag lets the locomotive animation and sounds start only once, since both
        // CompleteWrite and the "ShowPathWay" completion lead here.
        if(!showLocomotives){
            GameObject locomotives = this.locomotives.transform.Find("hct").gameObject;
            UnityArmatureComponent armatureComponent = locomotives.GetComponent<UnityArmatureComponent>();
            armatureComponent.animation.Play("1", -1);
            showLocomotives = true;

            PlayAudioEffect("num2/train", true);
            PlayAudioDub("num2/num2_dub3", false);
        }
        
    }

    void locomotivesEventHandler(string type, EventObject eventObject)
    {
        
        switch (type)
        {
            case EventObject.COMPLETE:
                // When the locomotive's animation "1" completes, the train starts moving.
                if(eventObject.animationState.name == "1"){
                    playTrain();
                }
                break;
            default:
                break;
        }
    }

    void playTrain()
    {
        armatureTrain.animation.Play("2", -1);
        // Its "moveTrain" completion stops the train and brings the number over to it.
        iTweenUtil.MoveTo(train, gameObject, new Vector3(-2.26f, -2.925f, 0), 0f, 3, "moveTrain", iTween.EaseType.linear, iTween.LoopType.none);
    }

    void completeMoveTrain()
    {
        audioEffects.Stop();

        armatureTrain.animation.Play("1", -1);
        armatureNum.animation.Play("2", -1);
        iTweenUtil.MoveTo(num, gameObject, new Vector3(-3.57f, -2.16f, 0), 1f, 0, "moveNum", iTween.EaseType.linear, iTween.LoopType.none);

        PlayAudioEffect("common/num_walk", false);
    }

    void completeMoveNum()
    {
        armatureNum.animation.Play("4", -1);

        // Parenting the number to the train makes it ride along on the train's later moves.
        num.transform.parent = train.transform;
        
        armatureTrain.animation.Play("2", -1);
        
        StartCoroutine(PlayNextArea());

        PlayAudioEffect("num2/train", true);
    }

    protected override void PlayNextAreaExtra()
    {
        // Keeps the number on animation "4" during the next-area move.
        armatureNum.animation.Play("4", -1);
    }

    protected override void completeMoveBg(){
        base.completeMoveBg();
        // After the background move, the train moves on to x = 2 in the new area.
        iTweenUtil.MoveTo(train, gameObject, new Vector3(2f, -2.925f, 0), 0f, 3, "moveTrainToArea2", iTween.EaseType.linear, iTween.LoopType.none);
    }

    void CompleteMoveTrainToArea2()
    {
    }

    protected override void MoveNumToEnd(){
        GameObject cheXiang = area2.transform.Find("item1").gameObject;
        GameObject item = cheXiang.transform.Find("item").gameObject;

        // Moves the first item to the train and scales it to 1.2 over 1 s; only the move's
        // completion continues the chain to the second item.
        iTweenUtil.MoveTo(item, gameObject, new Vector3(-1.6f, -2.92f, 1), 1f, 0, "moveCheXiang1", iTween.EaseType.linear, iTween.LoopType.none);
        iTweenUtil.ScaleTo(item, gameObject,new Vector3(1.2f, 1.2f, 1), 1f, 0, string.Empty, iTween.EaseType.linear, iTween.LoopType.none);
    }

    void trainEventHandler(string type, EventObject eventObject)
    {
        
    }

    void CompleteMoveCheXiang1(){
        PlayAudioEffect("num2/connect", false);

        GameObject cheXiang = area2.transform.Find("item2").gameObject;
        GameObject item = cheXiang.transform.Find("item").gameObject;

        iTweenUtil.MoveTo(item, gameObject, new Vector3(-3.9f, -2.92f, 1), 1f, 0, "moveCheXiang2", iTween.EaseType.linear, iTween.LoopType.none);
        iTweenUtil.ScaleTo(item, gameObject,new Vector3(1.2f, 1.2f, 1), 1f, 0, string.Empty, iTween.EaseType.linear, iTween.LoopType.none);
    }

    void CompleteMoveCheXiang2(){
        // After the connect sound, both items are parented to the train and animated, and the
        // train drives off to x = 16, whose completion ends the level.
        PlayAudioEffectAndCallback(audioEffects, "num2/connect", ()=>{
            GameObject cheXiang1 = area2.transform.Find("item1").gameObject;
            GameObject item1 = cheXiang1.transform.Find("item").gameObject;

            GameObject cheXiang2 = area2.transform.Find("item2").gameObject;
            GameObject item2 = cheXiang2.transform.Find("item").gameObject;

            item1.transform.parent = train.transform;
            item1.GetComponent<UnityArmatureComponent>().animation.Play("3", -1);
            item2.transform.parent = train.transform;
            item2.GetComponent<UnityArmatureComponent>().animation.Play("3", -1);
            armatureTrain.animation.Play("2", -1);
            
            iTweenUtil.MoveTo(train, gameObject, new Vector3(16f, -2.925f, 0), 0f, 3, "moveTrainToEnd", iTween.EaseType.linear, iTween.LoopType.none);

            PlayAudioEffect("num2/train", true);
        });
    }

    void CompleteTrainToEnd(){
        CompleteLevel();
    }
}
