/*
 * Animates the die's number sprite: it starts at 0.1 scale, Show grows it at a point over one
 * second, and MoveToRole then carries it to the role over 1.5 seconds. While Rotating, Update
 * spins it. ShowEnd and Rotating are reported through NumberStatusChange, driven by the tags
 * iTweenOncomplete receives.
 */
using UnityEngine;
using System;

public class L2NumberBehaviour : MonoBehaviour
{
    public enum NumberStatus
    {
        None,
        /// <summary>
        /// 开始渐变显示
        /// </summary>
        BeginShow,
        /// <summary>
        /// 渐变显示结束
        /// </summary>
        ShowEnd,
        /// <summary>
        /// 开始移动到角色
        /// </summary>
        BeginMove,
        Rotating
    }

    public NumberStatus Status { get; set; }

    /// <summary>
    /// Receives Status only at ShowEnd and at Rotating.
    /// </summary>
    public Action<NumberStatus> NumberStatusChange;

    private void Awake()
    {
        transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        Status = NumberStatus.None;
    }

    private void Update()
    {
        if (Status == NumberStatus.Rotating)
        {
            // Turns at 100 degrees per second, in the opposite direction to the die's spin.
            transform.Rotate(0, Time.deltaTime * 100, 0);
        }
    }

    /// <summary>
    /// 显示
    /// </summary>
    /// <param name="position"></param>
    public void Show(Vector3 position)
    {
        Status = NumberStatus.BeginShow;
        gameObject.SetActive(true);
        transform.position = position;

        iTweenUtil.ScaleTo(gameObject, gameObject, new Vector3(1f, 1f, 1f), 1.0f, 0, "ShowEnd");
    }

    /// <summary>
    /// 显示结束
    /// </summary>
    void ShowEnd()
    {
        Status = NumberStatus.ShowEnd;

        SendStatusChange();
    }

    /// <summary>
    /// 移动到角色
    /// </summary>
    /// <param name="position"></param>
    public void MoveToRole(Vector3 position)
    {
        Status = NumberStatus.BeginMove;

        iTweenUtil.MoveTo(gameObject, gameObject, position, 1.5f, 0, "MoveEnd");
    }

    /// <summary>
    /// 移动到角色位置结束
    /// </summary>
    void MoveEnd()
    {
        Status = NumberStatus.Rotating;

        SendStatusChange();
    }

    void SendStatusChange()
    {
        if (NumberStatusChange != null)
        {
            NumberStatusChange(Status);
        }
    }

    /// <summary>
    /// Each tween names its completion tag; ShowEnd and MoveEnd are the two used here.
    /// </summary>
    void iTweenOncomplete(string param)
    {
        if (param == "MoveEnd")
        {
            MoveEnd();
        }
        else if (param == "ShowEnd")
        {
            ShowEnd();
        }
    }

}
