/*
 * Payment endpoints. Three GET calls request payment data of one kind for the current member.
 * CheckOrderStatus queries an order by its trade number, and CheckApplePayStatus posts a store
 * receipt for checking. Every request goes through NetworkService, so each one is signed and
 * carries the global parameters. The GET methods parse the reply with JsonDataHelper and report
 * success only for code 0, passing the message and typed data through unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

public class OrderApi
{
	public OrderApi()
	{
	}

	public IEnumerator WechatPay(Action<bool, string, WechatPayInfo> callback)
	{
		string device = ApplicationUtil.GetDevice();
		int userId = Membership.Instance.UserId;

		string url = AppConst.ApiHost + "pay/wechat.html?memberid=" + userId;//weixin
		NetworkService service = new NetworkService();
		yield return service.CallAPI(url, (isOk, text) =>
			{
				JsonDataHelper dataHelper = new JsonDataHelper();
				ApiModelInfo<WechatPayInfo> responModel = dataHelper.GetModel<WechatPayInfo>(isOk, text);
				callback(responModel.Code == 0 ? true : false, responModel.ErrMsg, responModel.Data);
			}
		);
	}

	public IEnumerator Alipay(Action<bool, string, AlipayInfo> callback)
	{
		string device = ApplicationUtil.GetDevice();
		int userId = Membership.Instance.UserId;

		string url = AppConst.ApiHost + "pay/alipay.html?memberid=" + userId;
		NetworkService service = new NetworkService();
		yield return service.CallAPI(url, (isOk, text) =>
			{
				JsonDataHelper dataHelper = new JsonDataHelper();
				ApiModelInfo<AlipayInfo> responModel = dataHelper.GetModel<AlipayInfo>(isOk, text);
				callback(responModel.Code == 0 ? true : false, responModel.ErrMsg, responModel.Data);
			}
		);
	}

	public IEnumerator CheckOrderStatus(string orderId, Action<bool, string, CheckOrderInfo> callback)
	{
		string device = ApplicationUtil.GetDevice();
		int userId = Membership.Instance.UserId;

		// orderId goes into the query unescaped, so it must already be URL-safe.
		string url = AppConst.ApiHost + "pay/checkPay.html?out_trade_no=" + orderId + "&memberid=" + userId;
		NetworkService service = new NetworkService();
		yield return service.CallAPI(url, (isOk, text) =>
			{
				JsonDataHelper dataHelper = new JsonDataHelper();
				ApiModelInfo<CheckOrderInfo> responModel = dataHelper.GetModel<CheckOrderInfo>(isOk, text);
				callback(responModel.Code == 0 ? true : false, responModel.ErrMsg, responModel.Data);
			}
		);
	}

	public IEnumerator CreateApplePay(Action<bool, string, ApplePayInfo> callback)
	{
		string device = ApplicationUtil.GetDevice();
		int userId = Membership.Instance.UserId;

		string url = AppConst.ApiHost + "pay/applePay.html?memberid=" + userId;
		NetworkService service = new NetworkService();
		yield return service.CallAPI(url, (isOk, text) =>
			{
				JsonDataHelper dataHelper = new JsonDataHelper();
				ApiModelInfo<ApplePayInfo> responModel = dataHelper.GetModel<ApplePayInfo>(isOk, text);
				callback(responModel.Code == 0 ? true : false, responModel.ErrMsg, responModel.Data);
			}
		);
	}

	public IEnumerator CheckApplePayStatus(string orderId, string receipt, Action<bool, string, bool, int> callback)
	{
		string url = AppConst.ApiHost + "pay/checkApplePay.html";
		WWWForm form = new WWWForm();
		form.AddField("receipt", receipt);
        // A null orderId is sent as an empty out_trade_no field rather than being omitted.
        if (orderId == null)
        {
            orderId = String.Empty;
        }
		form.AddField("out_trade_no", orderId);
		NetworkService service = new NetworkService();
		// Sent by POST, so the receipt travels in the form body while the time and sign go in the
		// query string.
		yield return service.PostAPI(url, form, (isOk, text) =>
			{
				Debug.Log("CheckApplePayForServer ,msg=" + text);
				if (isOk)
				{
					JsonData jsonData = JsonMapper.ToObject(text);
					int code = JsonDataConverter.GetInt(jsonData, "code", -1);
					if (code == 0)
					{
						JsonData data = jsonData["data"];
						// paystatus defaults to false and memberid to 0 when absent, so a code-0
						// reply without them reports an unpaid order.
						bool payStatus = JsonDataConverter.GetBool(data, "paystatus", false);
						int memberId = JsonDataConverter.GetInt(data, "memberid", 0);
						callback(true, null, payStatus, memberId);
					}
					else
					{
						string msg = JsonDataConverter.GetString(jsonData, "msg");
						// Codes 404 and 500 in the body turn the call into a failure. Any other
						// nonzero code still reports true, with the server's msg and an unpaid
						// status, so callers must check the third argument.
						if (code == 404 || code == 500)
						{
							isOk = false;
						}
						callback(isOk, msg, false, 0);
					}
				}
				else
				{
					// On transport failure, text is the NetworkService error message and is passed
					// as the message argument.
					callback(isOk, text, false, 0);
				}
            }
		);
	}
}
