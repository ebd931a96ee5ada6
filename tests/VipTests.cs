/*
 * Checks the VIP purchase flow against the in-process server. An order is made through the Vip
 * popup, and the test either marks it paid on the server or leaves it unpaid. It then sends the
 * payment callback the phone would send and checks the local user, the server's member record and
 * the panels. The Apple route passes the receipt and the order number in one string. The WeChat
 * route sends a result code to panelPay by SendMessage. In each case VIP turns on only once the
 * server has the order marked paid.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class VipTests
{
    /// <summary>CanvasMain's VIP button opens the Vip popup, whose Apple button makes an order; returns its number.</summary>
    static Vip OrderVip(out string order)
    {
        MainScreen.Make();
        MainScreen.Click("btnVip");
        Vip vip = GameObject.Find("PanelVip(Clone)").GetComponent<Vip>();
        vip.OnClickApplePay();
        Assert.True(EngineDriver.RunUntil(() => !GameManager.Instance.transform.Find("PanelLoading").gameObject.activeSelf));
        ApiServer.Order made = TestGame.Server.GetOrders(Membership.Instance.UserId).Single();
        Assert.Equal("apple", made.PayType);
        // A new order always starts unpaid, and its number goes back through the out parameter.
        Assert.False(made.Paid);
        order = made.OutTradeNo;
        return vip;
    }

    [Fact]
    public void ApplePayTurnsVipOnOnceTheOrderIsPaid()
    {
        string order;
        Vip vip = OrderVip(out order);
        // Marking the order paid on the server before the callback is what lets the check that
        // follows pass.
        Assert.True(TestGame.Server.MarkOrderPaid(order));
        // The receipt and the order number are joined by "$$$$". The receipt part is what the
        // server stores, as the last assertion checks.
        vip.ApplePaySuccessCallback("receipt-1$$$$" + order);
        Assert.True(EngineDriver.RunUntil(() => Membership.Instance.CurLoginUser.IsVip));
        Assert.True(vip.panelPaySuccess.activeSelf);
        Assert.Equal("receipt-1", TestGame.Server.GetOrders(Membership.Instance.UserId).Single().Receipt);
    }

    [Fact]
    public void UnpaidAppleOrderLeavesVipOff()
    {
        string order;
        Vip vip = OrderVip(out order);
        // With no MarkOrderPaid call, the same kind of callback must end in the failure message.
        // VIP stays off locally and on the server, no success panel is shown and the loading panel
        // is dismissed.
        vip.ApplePaySuccessCallback("receipt-2$$$$" + order);
        Assert.True(EngineDriver.RunUntil(() => MainScreen.Message() == "支付验证失败"));
        Assert.False(Membership.Instance.CurLoginUser.IsVip);
        Assert.False(TestGame.Server.GetMember(Membership.Instance.UserId).Vip);
        Assert.False(vip.panelPaySuccess.activeSelf);
        Assert.False(GameManager.Instance.transform.Find("PanelLoading").gameObject.activeSelf);
    }

    [Fact]
    public void WechatPayTurnsVipOnOnlyWhenTheServerHasThePayment()
    {
        MainScreen.Make();
        MainScreen.Click("btnVip");
        // Confirming asks the gate question, answered yes through OverlayTests, before the pay
        // buttons are reached.
        MainScreen.Click("btnVipConfirm");
        OverlayTests.AnswerGate(true);
        MainScreen.Click("btnWechatPay");
        // The recorded WxPay call on the current activity shows that the payment request was
        // handed to the phone.
        Assert.True(EngineDriver.RunUntil(() => AndroidJavaObject.Calls.Exists(c => c.StartsWith("currentActivity.WxPay("))));
        ApiServer.Order order = TestGame.Server.GetOrders(Membership.Instance.UserId).Single();
        Assert.Equal("wechat", order.PayType);
        Vip vip = GameObject.Find("PanelVip(Clone)").GetComponent<Vip>();

        // "0" is the phone's result code. With the order still unpaid on the server, the fail
        // panel shows anyway, so the outcome follows the server rather than the code.
        // RequireReceiver makes the test fail if panelPay has no PayCallBack.
        GameObject.Find("panelPay").SendMessage("PayCallBack", "0", SendMessageOptions.RequireReceiver);
        Assert.True(EngineDriver.RunUntil(() => vip.panelPayFail.activeSelf));
        Assert.False(vip.panelPay.activeSelf);
        Assert.False(Membership.Instance.CurLoginUser.IsVip);

        // Closing the fail panel shows the offer alone; confirming again reopens the pay panel.
        MainScreen.Click("btnCloseFail");
        MainScreen.Click("btnVipConfirm");
        OverlayTests.AnswerGate(true);
        // The same order is reused. Once it is paid on the server, the identical "0" callback now
        // leads to success.
        Assert.True(TestGame.Server.MarkOrderPaid(order.OutTradeNo));
        GameObject.Find("panelPay").SendMessage("PayCallBack", "0", SendMessageOptions.RequireReceiver);
        Assert.True(EngineDriver.RunUntil(() => vip.panelPaySuccess.activeSelf));
        Assert.True(Membership.Instance.CurLoginUser.IsVip);
    }
}
