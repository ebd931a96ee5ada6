/*
 * Runs a board-game turn loop in which lele, played by clicking, and baobao, played automatically,
 * take turns along squares up to 25. On each turn the role's raise-hand animation reports
 * ShowDice, and the die is shown and thrown, by a click on lele's turn or at once on baobao's. The
 * die's ThrowEnd gives the face; numbers are then revealed on the next squares and a number sprite
 * flies to the role. A correct button press walks the role along its road while the camera
 * follows. The role's HideNumber report clears the numbers and either finishes the level at 25
 * with a star score or pans to the other role for its turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class L2Control : ILMonoBehaviour
{
    GameObject fractured;
    GameObject lele;
    GameObject baobao;
    GameObject dice;
    GameObject plane;
    GameObject rightPlane;
    GameObject leftPlane;
    GameObject explosionSource;

    DiceBehaviour diceBehaviour;

    L2LeLe leLeBehaviour;
    L2BaoBao baoBaoBehaviour;
    L2Role roleBehaviour;

    GameObject role;

    GameObject roadBaobao;
    GameObject roadLele;
    GameObject road;

    /// <summary>
    /// Copy of the active role's square, taken when its turn starts and after each move; revealed
    /// numbers and the correct button are counted from it.
    /// </summary>
    int roleIndex;
    int showNumIndex;
    int hideNumIndex;
    int hideButtonIndex;

    /// <summary>
    /// Face read from the die at ThrowEnd.
    /// </summary>
    int diceNum;

    /// <summary>
    /// True on lele's turn; selects the role, road, camera offset and voice lines, and decides
    /// whether player clicks count.
    /// </summary>
    bool playingLele;

    /// <summary>
    /// beginIndex is the first square of the latest move (old roleIndex + 1), and the hide steps
    /// count from it; endIndex is the square clicked.
    /// </summary>
    int beginIndex;
    int endIndex;

    L2NumberBehaviour l2NumberBehaviour;

    /// <summary>
    /// While true, Update keeps the camera at a fixed x offset from the walking role.
    /// </summary>
    bool roleMove;

    float distanceLele;
    float distanceBaobao;

    float beginCameraPosition;

    AudioSource audioEffects;

    //错误次数
    int wrong;

    AudioSource audioDub;
    GameObject hint;

    /// <summary>
    /// True until the first correct click; the hint and the guided voice lines are used only while
    /// it holds.
    /// </summary>
    bool firstPlay;

    //引导步骤
    int guideStep;

    /// <summary>
    /// Set when a move starts and cleared by the role's HideNumber report, so clicks are ignored
    /// while a role walks.
    /// </summary>
    bool isMovingRole;

    ParticleSystem gameEndEffect;

    /// <summary>
    /// Opened when the number sprite reaches the role on lele's turn, and closed on the correct
    /// click.
    /// </summary>
    bool canTouchNumButton;

    private void Start()
    {
        roleIndex = 0;
        showNumIndex = 0;
        diceNum = 1;
        wrong = 0;
        canTouchNumButton = false;
        roleMove = false;
        firstPlay = true;

        // boundWidth is the right limit in world x for the camera's visible edge: half the design
        // width plus a fixed margin, scaled by 0.01. halfFrustumWidth is half the camera's view
        // width, and CheckBound uses both.
        boundWidth = (ApplicationUtil.DesignWidth * 0.5f + 832) * 0.01f;
        halfFrustumWidth = ApplicationUtil.GetFrustumWidth() * 0.5f;

        hint = GameObject.Find("hint");

        fractured = GetObjectParam<GameObject>("FracturedObject");
        plane = GetObjectParam<GameObject>("Plane");
        explosionSource = GetObjectParam<GameObject>("ExplosionSource");

        gameEndEffect = GameObject.Find("GameEndEffect").GetComponent<ParticleSystem>();
        gameEndEffect.Stop();

        lele = GameObject.Find("lele");
        baobao = GameObject.Find("baobao");
        dice = GameObject.Find("dice");

        rightPlane = GameObject.Find("rightPlane");
        leftPlane = GameObject.Find("leftPlane");

        audioEffects = GameObject.Find("AudioEffects").GetComponent<AudioSource>();
        audioDub = GameObject.Find("AudioDub").GetComponent<AudioSource>();

        roadBaobao = GameObject.Find("roadBaobao");
        roadLele = GameObject.Find("roadLele");

        diceBehaviour = dice.GetComponent<DiceBehaviour>();
        // Both callbacks are wired before PlayLele, so the first ShowDice and ShowEnd events reach
        // this class.
        diceBehaviour.DiceStatusChange = DiceStatusChange;

        // Camera-to-role x offsets taken from the starting layout, reused to frame whichever role
        // is moving.
        distanceLele = transform.position.x - lele.transform.position.x;
        distanceBaobao = transform.position.x - baobao.transform.position.x;
        beginCameraPosition = transform.position.x;

        leLeBehaviour = lele.GetComponent<L2LeLe>();
        leLeBehaviour.RoleCallback = RoleCallback;

        baoBaoBehaviour = baobao.GetComponent<L2BaoBao>();
        baoBaoBehaviour.RoleCallback = RoleCallback;

        PlayLele();

        SetRightPlanePosition();
    }

    void PlayLele()
    {
        playingLele = true;
        road = roadLele;
        role = lele;
        roleBehaviour = leLeBehaviour;
        PlayRole();
    }

    void PlayBaobao()
    {
        playingLele = false;
        road = roadBaobao;
        role = baobao;
        roleBehaviour = baoBaoBehaviour;
        PlayRole();
    }

    /// <summary>
    /// Copies the role's own square so each role resumes where it stopped, then starts the
    /// raise-hand animation that later reports ShowDice.
    /// </summary>
    void PlayRole()
    {
        roleIndex = roleBehaviour.roleIndex;
        roleBehaviour.BeginPlay();
    }

    /// <summary>
    /// Only ShowDice and HideNumber are acted on; a ThrowDice report falls through.
    /// </summary>
    void RoleCallback(L2Role.CallbackType callbackType)
    {
        switch (callbackType)
        {
            case L2Role.CallbackType.ShowDice:
                ShowDice();
                break;
            case L2Role.CallbackType.HideNumber:
                isMovingRole = false;
                HideNumber();
                break;
        }
    }

    void ShowDice()
    {
        // The die appears 1.13 above the role and in front of it at z -1.4.
        Vector3 position = role.transform.localPosition;
        position.y += 1.13f;
        position.z = -1.4f;
        diceBehaviour.ShowDice(position);
        // The throw instruction is voiced only for the first die, once the show sound's length has
        // elapsed; guideStep then moves to 1.
        if (guideStep == 0)
        {
            PlayAudio(audioEffects, "showdice.mp3", () =>
            {
                PlayAudio(audioDub, "dub_throw.mp3");
                guideStep = 1;
            });
        }
        else
        {
            PlayAudio(audioEffects, "showdice.mp3");
        }
    }

    private void Update()
    {
        if (roleMove)//控制role移动
        {
            //改变CameraPosition
            Vector3 cameraPosition = transform.position;
            if (playingLele)
            {
                cameraPosition.x = lele.transform.position.x + distanceLele;
            }
            else
            {
                cameraPosition.x = baobao.transform.position.x + distanceBaobao;
            }
            // CheckBound is true when the view's right edge would pass boundWidth, and in that
            // case the camera stays where it is.
            if (!CheckBound(cameraPosition))
            {
                transform.position = cameraPosition;
            }
        }
        if (Input.GetMouseButtonDown(0))
        {
            if (isMovingRole)
            {
                return;
            }
            // Baobao's turn is automatic, so player clicks are dropped until lele plays.
            if (!playingLele)
            {
                //都别点宝宝
                return;
            }
            if (diceBehaviour.Status == DiceBehaviour.DiceStatus.ShowEnd)//可以投掷
            {
                // A 3D ray of length 100 from the click must hit the object named dice.
                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out ObjHit, 100)
                && ObjHit.collider.gameObject.transform.name == "dice")
                {
                    ThrowDice();
                    HideHint();
                }
            }
            else if (canTouchNumButton)//显示了骰子点数，返回绑定点击
            {
                // Buttons are found with a zero-length 2D ray at the clicked world point.
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (hit.collider != null && hit.transform.name.StartsWith("level2_button"))//点中按钮
                {
                    // The button number comes from the object name, for example level2_button17
                    // gives 17.
                    int index = Convert.ToInt32(hit.transform.name.Replace("level2_button", ""));
                    // Buttons more than six past the role are dropped with no sound and no wrong
                    // count.
                    if (index - roleIndex > 6)
                    {
                        //超出移动范围
                        return;
                    }
                    if (index == diceNum + roleIndex)//正确
                    {
                        ClickRightNum(index);
                    }
                    else if (index == 25 && (diceNum + roleIndex >= 25))
                    {
                        //超过25按25算
                        ClickRightNum(index);
                    }
                    else
                    {
                        //错误
                        ClickWrongNum(hit.transform);
                    }
                }
            }
        }
    }

    //投掷骰子
    void ThrowDice()
    {
        PlayAudio(audioEffects, "throwdice.mp3");
        roleBehaviour.Throw();
        StartCoroutine(ThrowWait());
    }

    /// <summary>
    /// 等role播放完动画在投掷
    /// </summary>
    /// <returns></returns>
    IEnumerator ThrowWait()
    {
        yield return new WaitForSeconds(0.3f);
        // The 0.3 second wait lets the throw animation start before the die is launched; the
        // planes are enabled so the die lands on them.
        diceBehaviour.Throw();
        SetPlaneActive(true);
    }

    /// <summary>
    /// 点击正确数字
    /// </summary>
    /// <param name="index"></param>
    void ClickRightNum(int index)
    {
        // Stops a second move from starting while one is in progress.
        if (isMovingRole)
        {
            return;
        }
        isMovingRole = true;

        canTouchNumButton = false;

        HideHint();
        firstPlay = false;

        if (playingLele)
        {
            PlayRightDub();
        }

        // The path runs from the square after the role to the clicked one; for example, from 10
        // with a 3 it visits 11, 12 and 13.
        beginIndex = roleIndex + 1;
        endIndex = index;

        //角色移动
        List<Vector3> movePaths = new List<Vector3>();
        for (int i = beginIndex; i <= endIndex; i++)
        {
            Transform obj;
            // Square 25 is looked up in the whole scene, the others only under the active role's
            // road.
            if (i == 25)
            {
                obj = GameObject.Find("level2_button25").transform;
            }
            else
            {
                obj = road.transform.Find("level2_button" + i);
            }
            Vector3 v = obj.position;
            // Each point is lifted by 0.5 so the role walks above the button.
            v.y += 0.5f;
            movePaths.Add(v);
        }

        // The flying number is hidden before the walk starts.
        if (l2NumberBehaviour != null)
        {
            l2NumberBehaviour.gameObject.SetActive(false);
        }

        roleBehaviour.Move(movePaths.ToArray(), endIndex);
        // Turns on camera follow in Update until HideNumber.
        roleMove = true;
    }

    /// <summary>
    /// 点了错误数字
    /// </summary>
    void ClickWrongNum(Transform wrongObject)
    {
        // Wrong clicks during a walk neither count nor hide a number.
        if (roleMove)
        {
            return;
        }
        // Every counted wrong click lowers the star score at the end.
        wrong++;
        PlayAudio(audioEffects, "wrong.mp3");
        GameObject spriteNum = wrongObject.Find("spriteNum").gameObject;
        // Only the number on the wrongly clicked button is hidden.
        spriteNum.SetActive(false);

        if (playingLele)
        {
            PlayWrongDub();
        }
    }

    /// <summary>
    /// 骰子状态改变
    /// </summary>
    /// <param name="status"></param>
    void DiceStatusChange(DiceBehaviour.DiceStatus status)
    {
        switch (status)
        {
            case DiceBehaviour.DiceStatus.ShowEnd:
                // On baobao's turn the die is thrown as soon as it is shown; on lele's turn it
                // waits for a click, with a hint during the first play.
                if (!playingLele)
                {
                    ThrowDice();
                }
                else
                {
                    if (firstPlay)
                    {
                        // The hint sits at z -2, in front of the die.
                        Vector3 position = new Vector3(dice.transform.position.x, dice.transform.position.y, -2f);
                        ShowHint(position);
                    }
                }
                break;
            case DiceBehaviour.DiceStatus.ThrowEnd:
                // The planes go off once the die has settled; then numbers are revealed on the
                // squares, and after one second the number sprite is made.
                diceNum = diceBehaviour.GetDiceNumber();
                SetPlaneActive(false);
                ShowNumber();
                StartCoroutine(ShowFlyNumber());
                break;
        }
    }

    /// <summary>
    /// 显示骰子点数
    /// </summary>
    /// <returns></returns>
    IEnumerator ShowFlyNumber()
    {
        yield return new WaitForSeconds(1f);
        // The prefab name uses the face, for example Prefabs/L2_number_4.prefab; if it fails to
        // load, the coroutine stops.
        string path = "Prefabs/L2_number_" + diceNum + ".prefab";
        GameObject obj = ResourcesUtil.Load<GameObject>(path);
        if (obj == null)
        {
            yield break;
        }
        GameObject numberObj = Instantiate(obj);
        l2NumberBehaviour = numberObj.GetComponent<L2NumberBehaviour>();
        l2NumberBehaviour.NumberStatusChange = NumberStatusChange;
        l2NumberBehaviour.Show(dice.transform.position);
    }

    /// <summary>
    /// 点数状态改变
    /// </summary>
    /// <param name="status"></param>
    void NumberStatusChange(L2NumberBehaviour.NumberStatus status)
    {
        if (l2NumberBehaviour == null)
        {
            return;
        }

        if (status == L2NumberBehaviour.NumberStatus.ShowEnd)
        {
            // The sprite is sent 1.34 above the role, at z -0.5.
            Vector3 position = role.transform.position;
            position.y += 1.34f;
            position.z = -0.5f;
            l2NumberBehaviour.MoveToRole(position);
        }
        else if (status == L2NumberBehaviour.NumberStatus.Rotating)
        {
            // When the sprite arrives on baobao's turn, the move is clicked for it, with targets
            // past 25 capped at 25. On lele's turn a hint or voice line prompts the player and
            // clicks are opened.
            if (!playingLele)
            {
                //不是lele播放，直接点数字
                if (diceNum + roleIndex >= 25)
                {
                    ClickRightNum(25);
                }
                else
                {
                    ClickRightNum(diceNum + roleIndex);
                }
            }
            else
            {
                //第一次播放，显示提示
                if (firstPlay)
                {
                    GameObject obj = road.transform.Find("level2_button" + (diceNum + roleIndex)).gameObject;
                    ShowHint(obj.transform.position);
                    // The choose-number line plays once, and only after the throw instruction has
                    // played.
                    if (guideStep == 1)
                    {
                        PlayAudio(audioDub, "dub_choose_num.mp3");
                        guideStep = 2;
                    }
                }
                else
                {
                    PlayAudio(audioDub, "dub_num" + diceNum + ".mp3");
                }

                canTouchNumButton = true;
            }
        }
    }

    /// <summary>
    /// 显示点数
    /// </summary>
    void ShowNumber()
    {
        showNumIndex = 0;
        StartCoroutine(DisplayNum());
    }

    /// <summary>
    /// 动画显示
    /// </summary>
    /// <returns></returns>
    IEnumerator DisplayNum()
    {
        // Each call reveals the next square's number, waits 0.3 seconds and calls itself, so up to
        // six squares after the role light up one after another.
        showNumIndex += 1;
        if (showNumIndex > 6)
        {
            //终止递归
            yield break;
        }

        // Squares show their distance, not their own number: from square 10, the labels 1 to 6
        // land on squares 11 to 16.
        int index = showNumIndex + roleIndex;
        if (index > 25)
        {
            yield break;
        }

        // Square 25 is the last one revealed and shows the thrown face, but only if the throw
        // reaches it: from 22, a 5 makes it show 5 while a 2 leaves it hidden.
        if (index == 25)
        {
            if (showNumIndex > diceNum)
            {
                yield break;
            }
            GameObject obj = GameObject.Find("level2_button25").transform.Find("spriteNum").gameObject;
            obj.SetActive(true);
            SpriteRenderer num25_spr = obj.GetComponent<SpriteRenderer>();
            var sp = ResourcesUtil.Load<Sprite>("Sprites/level2_num" + diceNum + ".png");
            num25_spr.sprite = sp;
        }
        else
        {
            GameObject spriteNum = road.transform.Find("level2_button" + index).gameObject.transform.Find("spriteNum").gameObject;
            spriteNum.SetActive(true);
            SpriteRenderer spriteRender = spriteNum.GetComponent<SpriteRenderer>();
            Sprite sprite = ResourcesUtil.Load<Sprite>("Sprites/level2_num" + showNumIndex + ".png");
            spriteRender.sprite = sprite;

            yield return new WaitForSeconds(0.3f);
            // Yielding the nested enumerator runs it to its end before this one finishes.
            yield return DisplayNum();
        }
    }

    void HideNumber()
    {
        // Picks up the role's new square, and clearing roleMove stops the camera follow.
        roleIndex = roleBehaviour.roleIndex;
        roleMove = false;
        hideNumIndex = 0;

        StartCoroutine(HideNumStep());
    }

    /// <summary>
    /// 收起数字
    /// </summary>
    /// <returns></returns>
    IEnumerator HideNumStep()
    {
        // Walks up to seven squares from beginIndex, hiding each still-visible number with a 0.3
        // second pause and skipping hidden ones without waiting, then moves on to HideButton.
        if (hideNumIndex > 6)
        {
            HideButton();
            yield break;
        }

        int index = beginIndex + hideNumIndex;
        if (index > 25)
        {
            HideButton();
            yield break;
        }

        GameObject obj;
        if (index == 25)
            obj = GameObject.Find("level2_button" + index).gameObject;
        else
            obj = road.transform.Find("level2_button" + index).gameObject;

        GameObject spriteNum = obj.transform.Find("spriteNum").gameObject;

        if (spriteNum.activeSelf)
        {
            spriteNum.SetActive(false);
            yield return new WaitForSeconds(0.3f);
        }

        hideNumIndex += 1;
        yield return HideNumStep();
    }

    void HideButton()
    {
        hideButtonIndex = 0;
        StartCoroutine(HideButtonStep());
    }

    /// <summary>
    /// 收起按钮
    /// </summary>
    /// <returns></returns>
    IEnumerator HideButtonStep()
    {
        // This step changes no button; it only counts up from beginIndex. Passing 25 ends the
        // level, and passing roleIndex first hands over the turn. From 23 to 25 the count reaches
        // 26 and the level ends; from 15 to 20 it reaches 21 and the other role plays.
        if (beginIndex + hideButtonIndex > 25)
        {
            // Stars from wrong clicks: none gives 3, one to three give 2, and more give 1.
            if (wrong == 0)
            {
                LevelSceneHelper.Star = 3;
            }
            else if (wrong <= 3)
            {
                LevelSceneHelper.Star = 2;
            }
            else
            {
                LevelSceneHelper.Star = 1;
            }

            // A win by baobao costs one star, but the score never drops below 1.
            if (!playingLele)
            {
                LevelSceneHelper.Star--;
                if (LevelSceneHelper.Star < 1)
                {
                    LevelSceneHelper.Star = 1;
                }
            }

            roleBehaviour.Celebrate();
            gameEndEffect.Play();

            if (playingLele)
            {
                // The level completes only after the end voice line has played for its full
                // length.
                PlayAudio(audioDub, "dub_lele_end.mp3", () =>
                {
                    LevelSceneHelper.Complete();
                });
            }
            else
            {
                PlayAudio(audioDub, "dub_baobao_end.mp3", () =>
                {
                    LevelSceneHelper.Complete();
                });
            }
            yield break;
        }

        if (beginIndex + hideButtonIndex > roleIndex)
        {
            PlayNextRole();
            yield break;
        }

        hideButtonIndex += 1;
        yield return HideButtonStep();
    }

    /// <summary>
    /// 播放下一个角色
    /// </summary>
    void PlayNextRole()
    {
        // Flips the turn, then LocationRole pans the camera; the next role starts from
        // iTweenOncomplete.
        playingLele = !playingLele;
        LocationRole();
    }

    /// <summary>
    /// 定位角色
    /// </summary>
    void LocationRole()
    {
        Vector3 cameraPosition = gameObject.transform.position;
        if (playingLele)
        {
            cameraPosition.x = lele.transform.position.x + distanceLele;
        }
        else
        {
            cameraPosition.x = baobao.transform.position.x + distanceBaobao;
        }
        // If the other role is too far right, the camera stops with its right view edge on
        // boundWidth.
        if (CheckBound(cameraPosition))
        {
            cameraPosition.x = (boundWidth - halfFrustumWidth);
        }
        iTweenUtil.MoveTo(gameObject, gameObject, cameraPosition, 1.0f, 0, "LocationRole");
    }

    void iTweenOncomplete(string param)
    {
        if (param == "LocationRole")
        {
            // Clears the previous die's fracture pieces and explosion before the next throw, moves
            // the side planes to the new view, then starts the turn.
            explosionSource.SetActive(false);
            fractured.SetActive(false);
            fractured.GetComponent<FracturedObject>().ResetChunks();
            SetRightPlanePosition();
            if (playingLele)
            {
                PlayLele();
            }
            else
            {
                PlayBaobao();
            }
        }
    }

    /// <summary>
    /// 设置右边平台挡板位置
    /// </summary>
    void SetRightPlanePosition()
    {
        // Viewport (1, 1) at the camera's distance to z 0 gives the world x of the view's right
        // edge. The left plane mirrors it about the camera: with the camera at 4 and the right
        // edge at 9, the left plane goes to -1.
        Vector3 position = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Mathf.Abs(0 - Camera.main.transform.position.z)));
        float width = position.x;
        Vector3 rightPlanePosition = rightPlane.transform.position;
        rightPlanePosition.x = width;
        rightPlane.transform.position = rightPlanePosition;

        float diff = position.x - Camera.main.transform.position.x;
        float left = Camera.main.transform.position.x - diff;
        Vector3 leftPlanePosition = leftPlane.transform.position;
        leftPlanePosition.x = left;
        leftPlane.transform.position = leftPlanePosition;
    }

    /// <summary>
    /// 设置平台和挡板活跃
    /// </summary>
    /// <param name="active"></param>
    void SetPlaneActive(bool active)
    {
        // The floor and side planes are active only while the die is in flight.
        plane.SetActive(active);
        rightPlane.SetActive(active);
        leftPlane.SetActive(active);
    }

    float boundWidth;
    float halfFrustumWidth;
    private bool CheckBound(Vector3 cameraPosition)
    {
        if (cameraPosition.x + halfFrustumWidth > boundWidth)
        {
            return true;
        }
        return false;
    }

    RaycastHit ObjHit;

    /// <summary>
    /// When a callback is given, it runs after the clip's length in seconds, not on any end event
    /// from the source.
    /// </summary>
    protected void PlayAudio(AudioSource audioSource, string audioPath, Action callback = null, bool loop = false)
    {
        audioSource.Stop();
        audioSource.clip = ResourcesUtil.Load<AudioClip>("Audios/" + audioPath);
        audioSource.Play();
        audioSource.loop = loop;

        if (callback != null)
        {
            StartCoroutine(AudioEffectCallback(audioSource.clip.length, callback));
        }
    }

    IEnumerator AudioEffectCallback(float time, Action callback)
    {
        yield return new WaitForSeconds(time);
        callback();
    }

    void ShowHint(Vector3 position)
    {
        hint.transform.position = position;
        // The hint scales to full size over half a second.
        iTweenUtil.ScaleTo(hint, gameObject, new Vector3(1, 1, 1), 0.5f);
    }

    void HideHint()
    {
        // The hint is only ever shown during the first play, so it is hidden only then.
        if (firstPlay)
        {
            iTweenUtil.ScaleTo(hint, gameObject, new Vector3(0, 0, 0), 0.5f);
        }
    }

    void PlayWrongDub()
    {
        int index = UnityEngine.Random.Range(1, 6);
        PlayAudio(audioDub, "dub_wrong_" + index + ".mp3");
    }

    void PlayRightDub()
    {
        int index = UnityEngine.Random.Range(1, 7);
        PlayAudio(audioDub, "dub_right_" + index + ".mp3");
    }

}
