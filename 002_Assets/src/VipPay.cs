using System;
using UnityEngine;

/// <summary>
/// Payment panel inside the VIP popup (Vip.panelPay); closing it closes the popup through ActionClose.
/// </summary>
public class VipPay : MonoBehaviour
{
    public Action ActionClose;

    public void OnClickCancel()
    {
        if (ActionClose != null)
        {
            ActionClose();
        }
    }
}
