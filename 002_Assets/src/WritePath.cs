using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One stroke to trace. The stroke runs in a straight line from startPoint to endPoint (world
/// space); a touch point is projected on that line to give the fill amount (0 at the start, 1 at
/// the end), which is also shown on the UI Image of this object if it has one. Reaching 1 completes
/// the stroke.
/// </summary>
public class WritePath : MonoBehaviour {
    public Vector2 startPoint;
    public Vector2 endPoint;
    public float maxStep = 0.2f;    // 一次最多前进的填充量，不能跳着画
    public float resetStep = 0.05f; // 归位时每帧减少的填充量
    [HideInInspector]
    public bool EnableFill = true;  // 为 false 时不跟随触摸点填充
    [HideInInspector]
    public Action<GameObject> OnFillComplete = null;
    [HideInInspector]
    public Action<GameObject> OnResetComplete = null;
    [HideInInspector]
    public Action<float> OnReset = null;   // 归位中，每帧传入当前填充量

    private float amount;
    private bool isCompleted;
    private bool resetting;

    public float fillAmount
    {
        get { return amount; }
        set
        {
            amount = Mathf.Clamp01(value);
            Image image = GetComponent<Image>();
            if (image != null)
            {
                image.fillAmount = amount;
            }
        }
    }

    public bool completed
    {
        get { return isCompleted; }
        set { isCompleted = value; }
    }

    /// <summary>
    /// Sets the fill; reaching 1 completes the stroke once.
    /// </summary>
    public void Fill(float amount)
    {
        fillAmount = amount;
        if (fillAmount >= 1f && !isCompleted)
        {
            isCompleted = true;
            if (OnFillComplete != null)
            {
                OnFillComplete(gameObject);
            }
        }
    }

    /// <summary>
    /// Fills toward the touch point. The fill only grows, and by at most maxStep at a time, so the
    /// stroke has to be followed from its start; it is ignored while rewinding.
    /// </summary>
    public void Fill(Vector3 worldPt)
    {
        if (!EnableFill || resetting || isCompleted)
        {
            return;
        }
        Vector2 line = endPoint - startPoint;
        float pointAmount = Vector2.Dot((Vector2)worldPt - startPoint, line) / line.sqrMagnitude;
        if (pointAmount > amount && pointAmount - amount <= maxStep)
        {
            Fill(pointAmount);
        }
    }

    /// <summary>
    /// Rewinds the fill to 0 over frames, reporting each step to OnReset, then calls
    /// OnResetComplete (also when the fill was already 0). A call during a rewind is covered by the
    /// running one.
    /// </summary>
    public void Reset()
    {
        isCompleted = false;
        if (resetting)
        {
            return;
        }
        StartCoroutine(ResetCoroutine());
    }

    private IEnumerator ResetCoroutine()
    {
        resetting = true;
        yield return null;
        while (amount > 0f)
        {
            fillAmount = amount - resetStep;
            if (OnReset != null)
            {
                OnReset(amount);
            }
            yield return null;
        }
        resetting = false;
        if (OnResetComplete != null)
        {
            OnResetComplete(gameObject);
        }
    }
}
