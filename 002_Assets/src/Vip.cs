/*
 * Runs the VIP purchase panel: a parental check comes first, then either the payment panel or an
 * Apple in-app payment followed by server verification. CreateApplePay asks the server for an
 * order and keeps its number in orderId. ApplePaySuccessCallback takes the receipt and order
 * number, records the order in dicCheckOrder and starts CheckApplePayForServer. That check waits
 * three seconds per attempt and retries until the server reports payment or the retry limit is
 * reached. On a confirmed payment for the current user, the user is marked VIP and the success
 * panel is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Vip : MonoBehaviour
{
    public GameObject panelVip;
    public GameObject panelPay;
    public Text textPrice;
    public GameObject btnAppleRestore;

    public GameObject panelPaySuccess;
    public GameObject panelPayFail;
    public Text payFailText;

    private OrderApi orderApi;
    /// <summary>
    /// Maps an order number to its failed verification count, so retries are limited per order.
    /// </summary>
    private Dictionary<string, int> dicCheckOrder;
    private int paymentType;//0.微信 1.支付宝

    /// <summary>
    /// Set to false in Start and never changed in this class, so confirming opens panelPay.
    /// </summary>
    private bool applePay;

    private string orderId;

    // Use this for initialization
    void Start()
    {
        orderApi = new OrderApi();
        dicCheckOrder = new Dictionary<string, int>();

        VipPay pay = panelPay.GetComponent<VipPay>();
        // Closing the payment panel destroys this whole VIP object.
        pay.ActionClose = OnClickCancel;

        float vipPrice = PlayerPrefs.GetFloat(UserDefaultKey.VipPrice, 0);
        if (vipPrice > 0)
        {
            // Shown only when a positive price was saved; otherwise the label keeps its scene
            // text.
            textPrice.text = vipPrice + "元";
        }

        applePay = false;
    }

    public void OnClickConfirm()
    {
        GameManager.Instance.ShowParentalgate(() =>
        {
            if (applePay)
            {
                OnClickApplePay();
            }
            else
            {
                panelVip.SetActive(false);
                panelPay.SetActive(true);
            }
        }, () =>
        {
            Destroy(this.gameObject);
        });
    }

    void OnDestroy()
    {
        ReleaseApplePay();
    }

    public void OnClickApplePay()
    {
        this.CreateApplePay(false);
    }

    public void OnClickResotre()
    {
        GameManager.Instance.ShowParentalgate(() =>
        {
            this.CreateApplePay(true);
        }, () =>
        {
            Destroy(this.gameObject);
        });
    }

    public void OnClickCancel()
    {
        Destroy(this.gameObject);
    }

    public void CreateApplePay(bool isRestore) {
        GameManager.Instance.ShowLoading("正在创建支付订单");
        StartCoroutine(orderApi.CreateApplePay((isOk, msg, info) =>
        {
            GameManager.Instance.HideLoading();
            if (isOk)
            {
                if (info != null)
                {
                    orderId = info.OutTradeNo;
                }
            }
            else
            {
                PayFail(msg);
            }
        }));
    }

    public void ApplePaySuccessCallback(string msg) {
        GameManager.Instance.ShowLoading("验证支付信息");

        // The message holds the receipt and, after a "$$$$" separator, an optional order number:
        // "R$$$$O1" gives receipt R and order O1, while "R" alone gives no order.
        string[] pData = msg.Split(new string[] { "$$$$" }, StringSplitOptions.None);
        string receipt = string.Empty;
        string checkOrderId = string.Empty;
        if (pData.Length > 0)
        {
            receipt = pData[0];
        }
        if (pData.Length > 1)
        {
            checkOrderId = pData[1];
        }
        string orderNum = string.Empty;
        // Falls back to the order created by CreateApplePay when the message carries none.
        if (!string.IsNullOrEmpty(checkOrderId))
        {
            orderNum = checkOrderId;
        }
        else if (this.orderId != null)
        {
            orderNum = this.orderId;
        }
        // An order that is already known keeps its count instead of restarting at 0.
        if (!string.IsNullOrEmpty(orderNum) && !dicCheckOrder.ContainsKey(orderNum))
        {
            dicCheckOrder.Add(orderNum, 0);
        }

        StartCoroutine(CheckApplePayForServer(receipt, orderNum));
    }

    public void ApplePayFailCallback(string msg) {
        if (!String.IsNullOrEmpty(msg))
        {
            GameManager.Instance.ShowMsg(msg, null, TextAnchor.MiddleLeft);
        }
        else
        {
            GameManager.Instance.ShowMsg("支付失败");
        }
        this.ReleaseApplePay();
    }

    private IEnumerator CheckApplePayForServer(string receipt, string checkOrderId)
    {
        string orderNum = string.Empty;
        if (!string.IsNullOrEmpty(checkOrderId))
        {
            orderNum = checkOrderId;
        }
        else
        {
            orderNum = this.orderId;
        }
        int checkNum = 0;
        if (!string.IsNullOrEmpty(orderNum) && dicCheckOrder.ContainsKey(orderNum))
        {
            checkNum = dicCheckOrder[orderNum];
        }
        // Counts 0 to 3 each get a server check, so an order is checked at most four times before
        // giving up.
        if (checkNum > 3)
        {
            //该订单未检查成功多次，停止检查
            GameManager.Instance.HideLoading();
            GameManager.Instance.ShowMsg("支付验证失败", null, TextAnchor.MiddleLeft);
            this.ReleaseApplePay();
            yield break;
        }
        // Three seconds pass before every check, including the first.
        yield return new WaitForSeconds(3f);
        yield return orderApi.CheckApplePayStatus(orderNum, receipt, (isOk, errMsg, isPay, userId) =>
        {
            if (isPay)
            {
                GameManager.Instance.HideLoading();
                bool result = false;
                // Payment is applied only when the paid order belongs to the logged-in user.
                if (Membership.Instance.UserId == userId)
                {
                    GameManager.Instance.ShowMsg("支付成功");
                    PlayerPrefs.SetString(UserDefaultKey.CheckOrder, string.Empty);
                    GameManager.Instance.HideLoading();
                    Membership.GetInstance().CurLoginUser.IsVip = true;
                    result = true;
                }
                if (result)
                {
                    PaySuccess();
                    FinishApplePay();
                }
                else
                {
                    GameManager.Instance.ShowMsg("检测到支付成功的订单，但订单所有者(用户ID：" + userId + ")不是您当前登录的用户");
                }
                this.ReleaseApplePay();
                //重置检查次数
                if (!string.IsNullOrEmpty(orderNum))
                {
                    // Cleared so a later verification of the same order starts again from 0.
                    dicCheckOrder[orderNum] = 0;
                }
            }
            else if (!string.IsNullOrEmpty(orderNum))
            {
                // Retries only with an order number; without one, the loop ends here.
                checkNum++;
                dicCheckOrder[orderNum] = checkNum;
                StartCoroutine(CheckApplePayForServer(receipt, orderNum));
            }
        });
    }

    private void FinishApplePay() {
    }

    private void ReleaseApplePay() {
    }
    public void PaySuccess()
    {
        panelVip.SetActive(false);
        panelPaySuccess.SetActive(true);

        GameObject canvas = GameObject.Find("CanvasMain");
        if (canvas != null)
        {
            CanvasMain canvasMain = canvas.GetComponent<CanvasMain>();
            canvasMain.UpdateVip();
        }
    }

    public void PayFail(string msg)
    {
        panelVip.SetActive(false);
        panelPayFail.SetActive(true);
        if (!string.IsNullOrEmpty(msg))
        {
            payFailText.text = msg;
        }
        else
        {
            payFailText.text = "支付失败，如果有问题可联系客服人员\nQQ:123456789";
        }
    }

    public void OnClickCloseSuccess()
    {
        OnClickCancel();
    }

    /// <summary>
    /// Returns to the VIP panel instead of closing, so the user can try again.
    /// </summary>
    public void OnClickCloseFail()
    {
        panelVip.SetActive(true);
        panelPayFail.SetActive(false);
    }
}
