/*
 * Represents one wheat spot of a stroke. Num5Manager hands it each position the item reaches, and
 * the first time that position is in range it reports itself through "ItemTrigger" and either
 * shrinks to nothing or plays animation "1", which chains into "2". itemStatus then blocks further
 * hits until ResetItem restores the wheat or ResetItemStatus clears just the flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class Num5Wheat : MonoBehaviour
{
    // 开始按钮是否被触摸到
    private bool isTouched;

    private Vector2 rectSize;

    /// <summary>
    /// Set to 1 on the first hit and back to 0 only by ResetItem or ResetItemStatus.
    /// </summary>
    private int itemStatus;         // 0=没有碰撞 1=已碰撞
    private DragonBones.UnityArmatureComponent armature;

    // Use this for initialization
    void Start()
    {
        itemStatus = 0;

        rectSize = new Vector2(1f, 1f);

        armature = gameObject.GetComponent<DragonBones.UnityArmatureComponent>();
        // Listens for animation completion so the hit animation can chain into the next one.
        armature.AddEventListener("complete", eventHandler);
    }

    /// <summary>
    /// 检测是否碰撞
    /// </summary>
    /// <param name="touchPoint"></param>
    public void CheckItem(Vector3 touchPoint, bool scaleZero)
    {
        if (itemStatus == 0)
        {
            CheckInTouch(touchPoint, scaleZero);
        }
    }

    /// <summary>
    /// 碰撞检测
    /// </summary>
    /// <param name="touchPoint"></param>
    private void CheckInTouch(Vector3 touchPoint, bool scaleZero)
    {
        Rect rect = new Rect();
        // Uses the same 1×1 box, offset half a unit left and down, as the node test in
        // Num5Manager.
        rect.center = (Vector2)touchPoint - rectSize / 2;
        rect.size = rectSize;

        if (rect.Contains(gameObject.transform.position))
        {
            if (scaleZero)
            {
                // The message is sent in both branches before the visual change, so the manager
                // records the hit index either way.
                Messenger<GameObject>.Broadcast("ItemTrigger", this.gameObject);
                iTweenUtil.ScaleTo(gameObject, gameObject, new Vector3(0f, 0f, 0f), 0.5f, 0f);
            }
            else
            {
                Messenger<GameObject>.Broadcast("ItemTrigger", this.gameObject);
                armature.animation.Play("1");
            }
            itemStatus = 1;
        }
    }

    /// <summary>
    /// 自动重设
    /// </summary>
    public void ResetItem(bool scaleZero)
    {
        if (scaleZero)
        {
            iTweenUtil.ScaleTo(gameObject, gameObject, new Vector3(1f, 1f, 1f), 0.5f, 0f);
        }
        else
        {
            // Plays animation "3" to restore the wheat; the flag is cleared at once, before any
            // animation ends.
            armature.animation.Play("3");
        }
        itemStatus = 0;
    }

    /// <summary>
    /// Clears the hit flag without any visual change.
    /// </summary>
    public void ResetItemStatus()
    {
        itemStatus = 0;
    }

    private void eventHandler(string type, DragonBones.EventObject eventObject)
    {
        switch (type)
        {
            case "complete":
                // Only the end of animation "1" triggers a follow-up; other completions are
                // ignored.
                if (eventObject.animationState.name == "1")
                {
                    armature.animation.Play("2");
                }
                break;
        }
    }
}
