using UnityEngine;

/// <summary>
/// Straight counterpart of RadialMovePath: moves moveItem along the line from startPoint to
/// targetPoint (world space) by projecting the touch point on it; reaching targetPoint fires
/// OnMoveComplete.
/// </summary>
public class LinearMovePath : MonoBehaviour {
    public GameObject moveItem = null;
    public Vector2 startPoint;      // 線段的起點
    public Vector2 targetPoint;     // 線段的終點
    [HideInInspector]
    public System.Action<GameObject> OnMoveComplete = null;

    public void Move(Vector3 touchPosition)
    {
        // 觸控點投影到線段上，超出兩端的部分停在端點
        Vector2 line = targetPoint - startPoint;
        float percent = Mathf.Clamp01(Vector2.Dot((Vector2)touchPosition - startPoint, line) / line.sqrMagnitude);
        Vector2 point = startPoint + line * percent;

        // Depth is fixed at 1, as in RadialMovePath.
        moveItem.transform.position = new Vector3(point.x, point.y, 1);

        if (percent >= 1f)
        {
            if (OnMoveComplete != null)
            {
                OnMoveComplete(this.gameObject);
            }
        }
    }
}
