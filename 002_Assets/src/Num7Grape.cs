/*
 * A grape tested by Num7Manager's drag: the first time a test point comes close enough, it reports
 * itself through "ItemTrigger" and moves to a random x between 2.53 and 3.94 at y -2.74. ResetItem
 * shrinks it to zero, puts it back at its starting local position, and grows it again.
 */
using UnityEngine;

public class Num7Grape : MonoBehaviour {
    private bool isTouched;
    private Vector2 rectSize;
    /// <summary>
    /// 0 means the grape can be picked, 1 means it was already picked in this attempt.
    /// </summary>
    private int itemStatus;

    private Vector3 originalPosition;

    // Use this for initialization
    void Start() {
        itemStatus = 0;
        rectSize = new Vector2(1f, 1f);
        originalPosition = gameObject.transform.localPosition;
    }

    public void CheckItem(Vector3 touchPoint) {
        if (itemStatus == 0) {
            CheckInTouch(touchPoint);
        }
    }


    private void CheckInTouch(Vector3 touchPoint) {
        Rect rect = new Rect();
        // The test square spans from touchPoint minus (1, 1) up to touchPoint. For a touch at (2,
        // 3) the center is (1.5, 2.5), and the grape must lie within x 1 to 2 and y 2 to 3.
        rect.center = (Vector2)touchPoint - rectSize / 2;
        rect.size = rectSize;
        if (rect.Contains(gameObject.transform.position)) {
            Messenger<GameObject>.Broadcast("ItemTrigger", gameObject);
            itemStatus = 1;
            float posV = Random.Range(0f, 1.41f);
            iTweenUtil.MoveTo(gameObject, gameObject, new Vector3(2.53f + posV, -2.74f, 1f), 0f, 6f, "MoveGrapeForGrape", iTween.EaseType.linear, iTween.LoopType.none);
        }
    }

    public void ResetItem() {
        itemStatus = 0;
        iTweenUtil.ScaleTo(gameObject, this.gameObject, new Vector3(0f, 0f, 0f), 0.5f, 0f, "ScaleZeroForGrape", iTween.EaseType.linear, iTween.LoopType.none);

    }

    /// <summary>
    /// Second half of ResetItem: the position is restored only once the grape has shrunk to
    /// nothing, then it grows back.
    /// </summary>
    private void iTweenOncomplete(string param) {
        if (param == "ScaleZeroForGrape") {
            gameObject.transform.localPosition = originalPosition;
            iTweenUtil.ScaleTo(gameObject, this.gameObject, new Vector3(1f, 1f, 1f), 0.5f, 0f, "ResetScaleForGrape", iTween.EaseType.linear, iTween.LoopType.none);
        }
    }
}
