using UnityEngine;

/// <summary>
/// 拖放目标：名称以 triggerName 开头的对象进入或离开触发区时，通知 MoveTargetTouch
/// （消息 "CollisionTarget"，参数：是否离开、拖动的对象、目标对象）
/// </summary>
public class MoveTargetObject : MonoBehaviour
{
    public string triggerName;

    void OnTriggerEnter2D(Collider2D other)
    {
        Notify(false, other);
    }

    void OnTriggerExit2D(Collider2D other)
    {
        Notify(true, other);
    }

    private void Notify(bool leave, Collider2D other)
    {
        // "disable" matches no dragged object, so the target refuses drops.
        if (triggerName == null || !other.gameObject.name.StartsWith(triggerName))
        {
            return;
        }
        Messenger<bool, GameObject, GameObject>.Broadcast("CollisionTarget", leave, other.gameObject, gameObject);
    }
}
