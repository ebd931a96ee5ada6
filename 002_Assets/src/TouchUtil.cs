/*
 * Returns the pointer's world point through the given camera, using the first touch on mobile and
 * the mouse elsewhere, with z set to 0; with no touch, screen origin is converted.
 */
using UnityEngine;
using Vectrosity;

public class TouchUtil {
    public static Vector3 GetCurrentPlatformClickPosition(Camera camera)
    {
        Vector3 fingerCoord = Vector3.zero;
        if (Application.isMobilePlatform)
        {
            if (Input.touchCount != 0)
            {
                fingerCoord = Input.GetTouch(0).position;
            }
        }
        else
        {
            fingerCoord = Input.mousePosition;
        }
        fingerCoord = camera.ScreenToWorldPoint(fingerCoord);
        fingerCoord.z = 0;
        return fingerCoord;
    }
}
