/*
 * Marks a star as reached when a tracked point comes near it. The manager calls CheckItem with
 * that point, and a first hit broadcasts "ItemTrigger" and switches the armature animation;
 * ResetItem makes the star reachable again.
 */
using System;
using DragonBones;
using UnityEngine;

public class Num8Star : MonoBehaviour
{
    private bool isTouched;

    private Vector2 rectSize;

    [HideInInspector]
    public int itemStatus;

    private Vector3 originalPosition;

    private UnityArmatureComponent armature;

    private void Start()
    {
        this.itemStatus = 0;
        this.rectSize = new Vector2(1f, 1f);
        this.armature = base.gameObject.GetComponent<UnityArmatureComponent>();
    }

    public void CheckItem(Vector3 touchPoint)
    {
        if (this.itemStatus == 0)
        {
            this.CheckInTouch(touchPoint);
        }
    }

    private void CheckInTouch(Vector3 touchPoint)
    {
        Rect rect = default(Rect);
        // The 1 by 1 box is centered half a unit below and left of touchPoint, so a touch at (2,
        // 3) tests x from 1 to 2 and y from 2 to 3.
        rect.center = (Vector2)touchPoint - this.rectSize / 2f;
        rect.size = this.rectSize;
        if (rect.Contains(base.gameObject.transform.position))
        {
            Messenger<GameObject>.Broadcast("ItemTrigger", base.gameObject);
            this.itemStatus = 1;
            this.armature.animation.Play("2", -1);
        }
    }

    public void ResetItem()
    {
        this.itemStatus = 0;
        this.armature.animation.Play("1", -1);
    }
}
