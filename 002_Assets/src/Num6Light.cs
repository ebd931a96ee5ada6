/*
 * Marks one light along a path. When a collider named "moveItem" enters its trigger, it reports
 * itself through "ItemTrigger" and either scales up to full size or plays a random animation;
 * ResetItem reverses that.
 */
using UnityEngine;

public class Num6Light : MonoBehaviour
{
    [HideInInspector]
    public bool IsGoOriginal;           // 自动归位中（屏蔽触发）

    private DragonBones.UnityArmatureComponent armatureLight;

    /// <summary>
    /// Compared with Num6Type.Scale and Num6Type.Animation; any other value only sends the message.
    /// </summary>
    public int showType;

    void Start()
    {
        armatureLight = gameObject.GetComponent<DragonBones.UnityArmatureComponent>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (IsGoOriginal)
            return;

        if (other.name == "moveItem")
        {
            Messenger<GameObject>.Broadcast("ItemTrigger", this.gameObject);
            if (showType == (int)Num6Type.Scale)
            {
                iTweenUtil.ScaleTo(gameObject, gameObject, new Vector3(1f, 1f, 1f), 0.3f, 0f);
            }
            else if (showType == (int)Num6Type.Animation)
            {
                // The integer overload excludes the maximum, so animation "2", "3" or "4" is
                // chosen.
                int i = Random.Range(2, 5);
                armatureLight.animation.Play(i.ToString());
            }
        }
    }

    /// <summary>
    /// 自动重设
    /// </summary>
    public void ResetItem()
    {
        // Reverses the entry effect by scaling back to zero or playing animation "1".
        if (showType == (int)Num6Type.Scale)
        {
            iTweenUtil.ScaleTo(gameObject, gameObject, new Vector3(0f, 0f, 0f), 0.3f, 0f);
        }
        else if (showType == (int)Num6Type.Animation)
        {
            armatureLight.animation.Play("1");
        }
    }
}
