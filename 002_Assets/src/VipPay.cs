using System;
using UnityEngine;

/// <summary>
/// Payment panel inside the VIP popup (Vip.panelPay): makes a WeChat or Alipay order, hands it to the
/// phone's payment, then checks the order when the phone answers. Vip hands it ActionClose, which
/// closes the popup.
/// </summary>
public class VipPay : MonoBehaviour
{
    public Action ActionClose;

    private OrderApi orderApi = new OrderApi();

    /// <summary>
    /// The order handed to the phone last; its check decides the answer.
    /// </summary>
    private string outTradeNo;

    public void OnClickWechatPay()
    {
        GameManager.Instance.ShowLoading("正在创建支付订单");
        StartCoroutine(orderApi.WechatPay((isOk, msg, info) =>
        {
            GameManager.Instance.HideLoading();
            if (isOk && info != null)
            {
                outTradeNo = info.OutTradeNo;
                CallPhone("WxPay", info.Appid, info.PartnerId, info.PrepayId, info.Noncestr, info.Timestamp.ToString(), info.Sign);
            }
            else
            {
                GameManager.Instance.ShowMsg(msg);
            }
        }));
    }

    public void OnClickAlipay()
    {
        GameManager.Instance.ShowLoading("正在创建支付订单");
        StartCoroutine(orderApi.Alipay((isOk, msg, info) =>
        {
            GameManager.Instance.HideLoading();
            if (isOk && info != null)
            {
                outTradeNo = info.OutTradeNo;
                CallPhone("AliPay", info.PayParam);
            }
            else
            {
                GameManager.Instance.ShowMsg(msg);
            }
        }));
    }

    private void CallPhone(string method, params object[] args)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call(method, args);
    }

    /// <summary>
    /// Called by the phone when its payment ends; the server's order status decides, not the phone.
    /// The pay panel closes before the success or fail panel shows.
    /// </summary>
    public void PayCallBack(string msg)
    {
        Vip vip = GetComponentInParent<Vip>();
        GameManager.Instance.ShowLoading("验证支付信息");
        StartCoroutine(orderApi.CheckOrderStatus(outTradeNo, (isOk, errMsg, info) =>
        {
            GameManager.Instance.HideLoading();
            gameObject.SetActive(false);
            if (isOk && info != null && info.Status == 1)
            {
                Membership.GetInstance().CurLoginUser.IsVip = true;
                vip.PaySuccess();
            }
            else
            {
                vip.PayFail(errMsg);
            }
        }));
    }

    public void OnClickClose()
    {
        ActionClose();
    }
}
