/*
 * A leaf that appears when Num7Manager's drag passes near it. The first hit reports it through
 * "ItemTrigger" and grows it to full size; ResetItem shrinks it to zero and makes it eligible
 * again.
 */
using UnityEngine;

public class Num7Leaf : MonoBehaviour {
    private Vector2 rectSize;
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
        // Same test square as Num7Grape: from touchPoint minus (1, 1) up to touchPoint, tested
        // against the leaf's world position.
        rect.center = (Vector2)touchPoint - rectSize / 2;
        rect.size = rectSize;
        if (rect.Contains(gameObject.transform.position)) {
            if (itemStatus == 1) {
                return;
            }
            Messenger<GameObject>.Broadcast("ItemTrigger", gameObject);
            itemStatus = 1;
            iTweenUtil.ScaleTo(gameObject, gameObject, new Vector3(1f, 1f, 1f), 0.5f, 0f, "ScaleNormal", iTween.EaseType.linear, iTween.LoopType.none);
        }
    }

    public void ResetItem() {
        itemStatus = 0;
        iTweenUtil.ScaleTo(gameObject, this.gameObject, new Vector3(0f, 0f, 0f), 1f, 0, "ScaleZero", iTween.EaseType.linear, iTween.LoopType.none);
    }
}
