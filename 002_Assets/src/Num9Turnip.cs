/*
 * A touchable DragonBones item with two show types. CheckItem tests a touch point against a
 * 0.75-unit box, but only while itemStatus is 0. A hit sets itemStatus to 1, plays "3" (type 0) or
 * "5" (type 1) and broadcasts "ItemTrigger" with this GameObject. ResetItem or SetShowType arms
 * the item again, and ResetItem also replays "2" or "4".
 */
using UnityEngine;
using DragonBones;
/** 9个萝卜游戏 */
public class Num9Turnip : MonoBehaviour
{
    [HideInInspector]
    public bool IsGoOriginal;

    private UnityArmatureComponent armature;
    private int showType;
    private Vector2 rectSize;
    private int itemStatus;

    void Start()
    {
        armature = gameObject.GetComponent<UnityArmatureComponent>();
        armature.AddEventListener(DragonBones.EventObject.COMPLETE, eventHandler);
        itemStatus = 0;
        rectSize = new Vector2(0.75f, 0.75f);
    }

    public void ResetItem()
    {
        itemStatus = 0;
        if (showType == 0)
        {
            armature.animation.Play("2");
        }
        else if (showType == 1)
        {
            armature.animation.Play("4");
        }
    }

    public void SetShowType(int show)
    {
        showType = show;
        itemStatus = 0;
    }

    private void eventHandler(string type, DragonBones.EventObject eventObject)
    {
        switch (type)
        {
            case EventObject.COMPLETE:
                // Only the end of "3" leads on to "4"; completions of any other animation are
                // ignored.
                if(eventObject.animationState.name == "3")
                {
                    armature.animation.Play("4");
                }
                break;
        }
    }

    public void CheckItem(Vector3 touchPoint)
    {
        if(itemStatus == 0)
        {
            CheckInTouch(touchPoint);
        }
    }

    private void CheckInTouch(Vector3 touchPoint)
    {
        Rect tempRect = new Rect();
        // The box is centered half its size below and left of the touch, so the touch sits at its
        // top-right corner. For example, a touch at (2,2) gives center (1.625,1.625) and a span of
        // 1.25 to 2.0 on both axes.
        tempRect.center = (Vector2)touchPoint - rectSize / 2;
        tempRect.size = rectSize;

        if(tempRect.Contains(gameObject.transform.position))
        {
            itemStatus = 1;
            if (showType == 0)
            {
                armature.animation.Play("3");
            }
            else if (showType == 1)
            {
                armature.animation.Play("5");
            }
            Messenger<GameObject>.Broadcast("ItemTrigger", gameObject);
        }
    }
}
