/*
 * Drags objects with the pointer and ends each drag with a tween whose completion resets the
 * shared drag state. Update hit-tests the pointer on press, asks Condition whether the hit object
 * may move, and records the grab offset and pickup position. On release it hands off to
 * CheckInTarget or MoveOrigin. CollisionTarget receives target enter and leave messages and
 * records targetObject and isInTarget, ignoring messages about any object other than touchObject.
 * MoveToTarget and MoveOrigin set isMoving and start labelled moves, and iTweenOncomplete clears
 * touchObject, isTouched, isInTarget and isMoving when that label comes back.
 */
using UnityEngine;

/// <summary>
/// Drag-and-drop controller: a pressed object follows the pointer, and on release glides back to
/// where it was picked up or, when CheckCorrect accepts the hovered target, moves onto that target.
/// While a tween runs (isMoving), input and target messages are ignored.
/// </summary>
public class MoveTargetTouch : MonoBehaviour {
    public bool IsCopy = false;	// 是否出現copy物件
    public bool AutoMoveToTarget = false; // 放開後是否自動往目標移動
    public bool IsMoveToTouchPosition = false;  // 往目標移動的位置跟目標無關，會移動到點擊放開的點
    public string MessengerName;
    /// <summary>
    /// Depth forced onto the dragged object every frame, replacing whatever z the pointer and
    /// offset would give.
    /// </summary>
    public float MoveObjectZ = 0;
    /// <summary>
    /// MoveSpeed, MoveOriginSpeed, RotateSpeed and ScaleSpeed go unchanged to the iTweenUtil calls;
    /// Start turns any of them left at zero into 0.5.
    /// </summary>
    public float MoveSpeed;
    public float MoveOriginSpeed;
    public float RotateSpeed;
    public float ScaleSpeed;
    [HideInInspector]
    public System.Func<GameObject, bool> Condition = null;  // 觸控物件是可移動判斷條件
    [HideInInspector]
    public System.Action<GameObject> MouseDownCallback = null;
    [HideInInspector]
    public System.Action<GameObject> MouseUpCallback = null;
    public System.Func<GameObject, GameObject, bool> CheckCorrect = null;   // 外部自行控制移動目標是否正確
    public System.Action<GameObject, Vector3> MoveObjectInject = null;  // 外部控制移動中的物件移動
    public System.Func<GameObject, GameObject, Vector3> MoveTargetPosition = null;  // 外部控制移動目標的位置
    public System.Func<GameObject, GameObject, Vector3> RotationTargetVector = null;  // 外部控制移動完成時的旋轉角度
    public System.Func<GameObject, GameObject, GameObject> RotationTargetObject = null;    // 如果要旋轉角度有null，當RotationTargetVector有值時，預設旋轉觸控物件，當此不為null時，移動的是觸控物件，旋轉的是用這個function的代碼獲得的
    public System.Func<GameObject, GameObject, Vector3> ScaleTargetVector = null;   // 外部控制移動完成時縮放大小
    public System.Func<GameObject, GameObject, GameObject> ScaleTargetObject = null;    // 如果要縮放大小有null，當ScaleTargetVector有值時，預設縮放觸控物件，當此不為null時，移動的是觸控物件，縮放的是用這個function的代碼獲得的
    [HideInInspector]
    public System.Action<GameObject, GameObject> MoveTargetCallback = null;     // 移動正確
    [HideInInspector]
    public System.Action<GameObject, GameObject> MoveTargetCompleteCallback = null; // 完全移動到目標位置後
    [HideInInspector]
    public System.Action<GameObject> MoveOriginCompleteCallback = null;
    [HideInInspector]
    public System.Func<GameObject, Vector3, Vector3> MoveOriginInject = null;   // 外部控制移動物件回原點的位置（ex：由下往上，所以y也要給定才會往上走）

    /// <summary>
    /// True from an accepted press until the drag ends; together with a non-null touchObject it
    /// makes Update carry the object each frame.
    /// </summary>
    private bool isTouched = false;
    private GameObject touchObject = null;
    private bool isInTarget = false;
    /// <summary>
    /// World position at pickup; Vector3.zero means no pickup is recorded, which MoveOrigin and
    /// iTweenOncomplete rely on.
    /// </summary>
    private Vector3 originPosition;
    /// <summary>
    /// Set when a tween starts and cleared only in iTweenOncomplete; while set, Update,
    /// CollisionTarget, CheckInTarget and both move methods return at once.
    /// </summary>
    private bool isMoving = false;
    /// <summary>
    /// Last target reported by CollisionTarget; a leave message also writes it, so it still holds
    /// the target just exited.
    /// </summary>
    private GameObject targetObject = null;
    private Vector3 offset;

    private void Start()
    {
        isInTarget = false;
        originPosition = Vector3.zero;
        isMoving = false;
        if (MoveSpeed == 0)
        {
            MoveSpeed = 0.5f;
        }
        if (MoveOriginSpeed == 0)
        {
            MoveOriginSpeed = 0.5f;
        }
        if (RotateSpeed == 0)
        {
            RotateSpeed = 0.5f;
        }
        if (ScaleSpeed == 0)
        {
            ScaleSpeed = 0.5f;
        }
        if (string.IsNullOrEmpty(MessengerName))
        {
            MessengerName = "CollisionTarget";
        }
        // Subscribes only after MessengerName is settled, so the default "CollisionTarget" is used
        // when nothing was set in the Inspector.
        Messenger<bool, GameObject, GameObject>.AddListener(MessengerName, CollisionTarget);
    }

    public void ModifyMessengerName(string name)
    {
        // Unsubscribe under the old name first; otherwise the old subscription would survive and
        // OnDestroy would only remove the new one.
        Messenger<bool, GameObject, GameObject>.RemoveListener(MessengerName, CollisionTarget);
        MessengerName = name;
        Messenger<bool, GameObject, GameObject>.AddListener(MessengerName, CollisionTarget);
    }

    private void OnDestroy()
    {
        Messenger<bool, GameObject, GameObject>.RemoveListener(MessengerName, CollisionTarget);
    }

    public void Update()
    {
        if (isMoving)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            // A zero-length 2D raycast works as a point test and returns the collider lying under
            // the pointer, if any.
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit.collider != null)
            {
                if (Condition(hit.collider.gameObject))   // 符合條件
                {
                    isTouched = true;
                    // Keeps the grab point fixed on the object: an object at (2,1) pressed at
                    // (1.5,1) gives offset (0.5,0), so moving the pointer to (3,2) places the
                    // object at (3.5,2).
                    offset = hit.collider.gameObject.transform.position - TouchUtil.GetCurrentPlatformClickPosition(Camera.main);
                    originPosition = hit.collider.gameObject.transform.position;
                    // With IsCopy a clone at the same spot is dragged and the original stays put;
                    // the clone is destroyed only after it glides back to origin.
                    if (IsCopy)
                    {
                        touchObject = GameObject.Instantiate(hit.collider.gameObject, hit.collider.gameObject.transform.position, Quaternion.identity);
                    }
                    else
                    {
                        touchObject = hit.collider.gameObject;
                    }

                    if (MouseDownCallback != null)
                    {
                        MouseDownCallback(touchObject);
                    }
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // In AutoMoveToTarget mode, CollisionTarget has already settled an accepted target
            // during the drag by setting isMoving, which stops Update early, so a release that
            // reaches here always sends the object back.
            if (!AutoMoveToTarget)
            {
                CheckInTarget();
            }
            else       // 移動到指定位置
            {
                MoveOrigin();
            }

            if (MouseUpCallback != null && touchObject != null)
            {
                MouseUpCallback(touchObject);
            }
        }
        // This runs even in the frame of a release; the tween started on release then takes over
        // because isMoving blocks further updates.
        if (isTouched && touchObject != null)
        {
            Vector3 destination = TouchUtil.GetCurrentPlatformClickPosition(Camera.main) + offset;
            destination.z = MoveObjectZ;
            touchObject.transform.position = destination;
            if (MoveObjectInject != null)
            {
                // Runs after the position is set, so the injected action sees the final position
                // for this frame and can adjust or follow the object.
                MoveObjectInject(touchObject, destination);
            }
        }
    }

    /// <summary>
    /// Decides how a drag ends: MoveToTarget only when the object is over a target and CheckCorrect
    /// accepts the pair, otherwise MoveOrigin; with nothing held it just ends the drag.
    /// </summary>
    private void CheckInTarget()
    {
        if (touchObject == null)
        {
            isTouched = false;
            return;
        }

        if (isMoving)
        {
            return;
        }

        if (isInTarget)
        {
            if (CheckCorrect(touchObject, targetObject))
            {
                MoveToTarget();
            }
            else
            {
                MoveOrigin();
            }
        }
        else
        {
            MoveOrigin();
        }
    }

    /// <summary>
    /// The leave flag is true when the dragged object exits a target. In AutoMoveToTarget mode each
    /// message decides at once, so entering an accepted target starts the move mid-drag, and a
    /// rejected target or a leave sends the object back.
    /// </summary>
    private void CollisionTarget(bool leave, GameObject touch, GameObject target)
    {
        if (isMoving)
        {
            return;
        }

        if (touchObject != touch)
        {
            return;
        }

        targetObject = target;
        if (!leave)
        {
            isInTarget = true;
        }
        else
        {
            isInTarget = false;
        }

        if (AutoMoveToTarget)
        {
            CheckInTarget();
        }
    }

    private void MoveToTarget()
    {
        if (isMoving)
        {
            return;
        }

        if (touchObject == null)
        {
            return;
        }

        // Destination priority is the release point when IsMoveToTouchPosition is set (keeping the
        // object's current z), then MoveTargetPosition, then the target's position; with none of
        // these the object goes to (0,0,0).
        Vector3 tempPosition = Vector3.zero;
        float z = 0;
        if (IsMoveToTouchPosition)
        {
            tempPosition = TouchUtil.GetCurrentPlatformClickPosition(Camera.main);
            z = touchObject.transform.position.z;
        }
        else if (MoveTargetPosition != null)
        {
            tempPosition = MoveTargetPosition(touchObject, targetObject);
            z = tempPosition.z;
        }
        else if (targetObject != null)
        {
            tempPosition = targetObject.gameObject.transform.position;
            z = tempPosition.z;
        }

        // Setting isMoving before the tween starts blocks input and messages from starting a
        // second move until iTweenOncomplete receives "MoveTarget".
        isMoving = true;
        Vector3 moveToVector = new Vector3(tempPosition.x, tempPosition.y, z);
        iTweenUtil.MoveTo(touchObject, this.gameObject, moveToVector, MoveSpeed, 0, "MoveTarget",
            iTween.EaseType.linear, iTween.LoopType.none);
        // Rotation and scaling start together with the move, acting on RotationTargetObject or
        // ScaleTargetObject when given and otherwise on the dragged object.
        if (RotationTargetVector != null)
        {
            Vector3 rotate = RotationTargetVector(touchObject, targetObject);
            GameObject rotateObj = null;
            if (RotationTargetObject != null)
            {
                rotateObj = RotationTargetObject(touchObject, targetObject);
            }
            else
            {
                rotateObj = touchObject;
            }
            iTweenUtil.RotateTo(rotateObj, this.gameObject, rotate, RotateSpeed, 0, string.Empty, iTween.EaseType.linear, iTween.LoopType.none);
        }
        if (ScaleTargetVector != null)
        {
            Vector3 scale = ScaleTargetVector(touchObject, targetObject);
            GameObject scaleObj = null;
            if (ScaleTargetObject != null)
            {
                scaleObj = ScaleTargetObject(touchObject, targetObject);
            }
            else
            {
                scaleObj = touchObject;
            }
            iTweenUtil.ScaleTo(scaleObj, this.gameObject, scale, ScaleSpeed, 0, string.Empty, iTween.EaseType.linear, iTween.LoopType.none);
        }

        // Fires as the move begins; MoveTargetCompleteCallback waits until the tween finishes.
        if (MoveTargetCallback != null)
        {
            MoveTargetCallback(touchObject, targetObject);
        }
    }

    private void MoveOrigin()
    {
        if (isMoving)
        {
            return;
        }

        // A zero origin doubles as "nothing picked up", so an object lifted exactly at the world
        // origin never glides back; the drag still ends.
        if (originPosition == Vector3.zero || touchObject == null)
        {
            isTouched = false;
            return;
        }

        // The return uses the object's current depth rather than its depth at pickup;
        // MoveOriginInject may replace the whole point, for example to change y as well.
        Vector3 originPoint = new Vector3(originPosition.x, originPosition.y, touchObject.transform.position.z);
        isMoving = true;

        if (MoveOriginInject != null)
        {
            originPoint = MoveOriginInject(touchObject, originPoint);
        }

        iTweenUtil.MoveTo(touchObject, this.gameObject, originPoint, MoveOriginSpeed, 0, "MoveOrigin", 
            iTween.EaseType.linear, iTween.LoopType.none);
    }

    /// <summary>
    /// Completion handler for the iTween moves; the string is the label passed to MoveTo, and any
    /// other label only clears isMoving.
    /// </summary>
    private void iTweenOncomplete(string param)
    {
        // After a return, a clone is destroyed and all drag state, including originPosition, is
        // reset for the next press.
        if (param == "MoveOrigin")
        {
            if (MoveOriginCompleteCallback != null)
            {
                MoveOriginCompleteCallback(touchObject);
            }
            if (IsCopy)
            {
                Destroy(touchObject);
            }
            originPosition = Vector3.zero;
            touchObject = null;
            isTouched = false;
            isInTarget = false;
        }
        else if (param == "MoveTarget")
        {
            if (MoveTargetCompleteCallback != null)
            {
                MoveTargetCompleteCallback(touchObject, targetObject);
            }
            touchObject = null;
            isTouched = false;
            isInTarget = false;
        }

        isMoving = false;
    }
}
