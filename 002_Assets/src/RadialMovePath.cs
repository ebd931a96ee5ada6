/*
 * Snaps moveItem onto path colliders found along the line through a touch point and targetPoint.
 * Start builds a layer mask from layerName and sets raycastDistance to 1 when it is not positive.
 * RadialMove casts toward targetPoint and also casts the opposite way when that misses or bothway
 * is set. It keeps the nearer hit, then either reports completion when that hit is named
 * movePathEnd or moves moveItem to the hit point.
 */
using System;
using UnityEngine;

public class RadialMovePath : MonoBehaviour {
    public GameObject moveItem = null;
    public Vector2 targetPoint;
    public float raycastDistance;   // 射線的長度
    public string layerName;  // 要hit到的layer的名稱
    public bool bothway = false;    // 支持發射射線雙向
    [HideInInspector]
    public System.Action<GameObject> OnMoveComplete = null;

    private LayerMask pathLayer;
    private Vector2 direction;

    private void Start()
    {
        // Mask holding the single bit of the named layer, so the raycasts see only colliders on
        // that layer.
        pathLayer = 1 << LayerMask.NameToLayer(layerName);
        if (raycastDistance <= 0)
        {
            raycastDistance = 1;
        }
    }

    public void Move(Vector3 touchPosition)
    {
        RadialMove(touchPosition);
    }

    public void RadialMove(Vector3 touchPosition)
    {
        Vector2 hitPoint = Vector2.zero;

        // 往某個方向發射一條射線，碰到節點自動設置位置，到最終端停止工作
        direction = new Vector2(targetPoint.x - touchPosition.x, targetPoint.y - touchPosition.y);
        RaycastHit2D hit = Physics2D.Raycast(touchPosition, direction, raycastDistance, pathLayer);

        string hitObjectName = string.Empty;
        string backObjectName = string.Empty;
        Vector2 hitObjectPoint = Vector2.zero;
        Vector2 hitObjectBackPoint = Vector2.zero;
        float hitPointDis = 0;
        float hitPointDisBack = 0;

        if (hit.collider != null)
        {
            hitObjectName = hit.collider.gameObject.name;
            hitObjectPoint = hit.point;
            hitPointDis = hit.distance;
        }

        if (hit.collider == null || bothway)
        {
            // 反向再發射一條射線
            Vector2 directionBack = -direction;
            RaycastHit2D hitback = Physics2D.Raycast(touchPosition, directionBack, raycastDistance, pathLayer);
            if (hitback.collider != null)
            {
                backObjectName = hitback.collider.gameObject.name;
                hitObjectBackPoint = hitback.point;
                hitPointDisBack = hitback.distance;
            }
        }
        
        // On equal distances the back hit wins, because only a strictly shorter forward distance
        // selects the forward hit.
        if (hitObjectName != string.Empty && backObjectName != string.Empty)     // 兩個方向都碰到物件，判斷哪個比較靠近觸控點
        {
            if (hitPointDis < hitPointDisBack)
            {
                // Hitting the end marker reports OnMoveComplete and leaves moveItem where it is.
                if (hitObjectName == "movePathEnd")
                {
                    if (OnMoveComplete != null)
                    {
                        OnMoveComplete(this.gameObject);
                    }
                    return;
                }
                hitPoint = hitObjectPoint;
            }
            else
            {
                if (backObjectName == "movePathEnd")
                {
                    if (OnMoveComplete != null)
                    {
                        OnMoveComplete(this.gameObject);
                    }
                    return;
                }
                hitPoint = hitObjectBackPoint;
            }
        }
        else if (hitObjectName != string.Empty)
        {
            if (hitObjectName == "movePathEnd")
            {
                if (OnMoveComplete != null)
                {
                    OnMoveComplete(this.gameObject);
                }
                return;
            }
            hitPoint = hitObjectPoint;
        }
        else
        {
            if (backObjectName == "movePathEnd")
            {
                if (OnMoveComplete != null)
                {
                    OnMoveComplete(this.gameObject);
                }
                return;
            }
            hitPoint = hitObjectBackPoint;
        }

        // A zero hitPoint means no usable hit, so a hit exactly at the world origin is skipped as
        // well; the placed item always gets z 1.
        if (hitPoint != Vector2.zero)
        {
            moveItem.transform.position = new Vector3(hitPoint.x, hitPoint.y, 1);
        }
    }
}
