using System;
using UnityEngine;

/// <summary>
/// Payment panel inside the VIP popup (Vip.panelPay); Vip hands it ActionClose, which closes the popup.
/// </summary>
public class VipPay : MonoBehaviour
{
    public Action ActionClose;
}
