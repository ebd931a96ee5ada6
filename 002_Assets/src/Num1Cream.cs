/*
 * A collectible that triggers once when a touch point lands near it. CheckItem tests a rectSize
 * area around the touch and, on a hit, broadcasts "ItemTrigger" with this object, marks it
 * triggered and scales it to full size. ResetItem clears the state and shrinks it to zero so it
 * can trigger again.
 */
using UnityEngine;

public class Num1Cream : MonoBehaviour
{

    private Vector2 rectSize;
    private int itemStatus; // 物件狀態 0未觸發 1已觸發
    // Use this for initialization
    void Start()
    {

        this.itemStatus = 0;
        this.rectSize = new Vector2(1, 1.5f);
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
       
        Rect rect = new Rect();
        // On a new Rect the center setter uses zero size, so the min corner becomes touch minus
        // half size. Setting size keeps that corner, which centers the area on the touch: for
        // touch (0,0) it spans -0.5..0.5 by -0.75..0.75.
        rect.center = (Vector2)touchPoint - this.rectSize / 2;
        rect.size = this.rectSize;
        // Only the x and y of the item's position are tested.
        if (rect.Contains(this.gameObject.transform.position))
        {
            if(this.itemStatus == 1)
            {
                return;
            }
            Messenger<GameObject>.Broadcast("ItemTrigger", this.gameObject);
            this.itemStatus = 1;
            iTweenUtil.ScaleTo(this.gameObject, this.gameObject, new Vector3(1f, 1f, 1f), 0.5f, 0f, "ScaleNormal", iTween.EaseType.linear, iTween.LoopType.none);

        }
    }

    public void ResetItem()
    {
        this.itemStatus = 0;
        // Shrinks to zero over 1 second; itemStatus is already 0, so a touch during the shrink can
        // trigger it again.
        iTweenUtil.ScaleTo(this.gameObject, this.gameObject, new Vector3(0, 0, 0), 1f, 0f, "ScaleZero", iTween.EaseType.linear, iTween.LoopType.none);
    }
}
