/*
 * A cloud cleared by the drag. When a test point passes so that the 1 by 1 square below and left
 * of it contains the cloud, the cloud reports itself through "ItemTrigger" and shrinks away.
 * ResetItem makes it pickable again and grows it back to full size.
 */
using UnityEngine;

public class Num8Cloud : MonoBehaviour {
    private bool isTouched;
    private Vector2 rectSize;
    /// <summary>
    /// 0 until the cloud is hit, then 1, so later tests skip it until ResetItem.
    /// </summary>
    private int itemStatus;

    // Use this for initialization
    void Start() {
        itemStatus = 0;
        rectSize = new Vector2(1f, 1f);
    }

    public void CheckItem(Vector3 touchPoint) {
        if (itemStatus == 0) {
            CheckInTouch(touchPoint);
        }
    }


    private void CheckInTouch(Vector3 touchPoint) {
        Rect rect = new Rect();
        rect.center = (Vector2)touchPoint - rectSize / 2;
        rect.size = rectSize;
        if (rect.Contains(gameObject.transform.position)) {
            Messenger<GameObject>.Broadcast("ItemTrigger", gameObject);
            itemStatus = 1;
            iTweenUtil.ScaleTo(gameObject, gameObject, new Vector3(0f, 0f, 0f), 0.5f, 0f, string.Empty, iTween.EaseType.linear, iTween.LoopType.none);
        }
    }

    public void ResetItem() {
        itemStatus = 0;
        iTweenUtil.ScaleTo(gameObject, this.gameObject, new Vector3(1f, 1f, 1f), 0.5f, 0f, string.Empty, iTween.EaseType.linear, iTween.LoopType.none);
    }
}
