/*
 * Wraps the app's housekeeping endpoints as coroutines. Most of them build a URL from
 * AppConst.ApiHost, hand it to a fresh NetworkService and handle the reply in a lambda. Several
 * calls return nothing to the caller and instead persist results in PlayerPrefs: the audit flag,
 * payment type, price, clock offset and region flag. Other code reads these later, such as
 * AssistService.IsReview and the offset used by NetworkService. GetVersion and AddException report
 * to a caller-supplied callback. GetStoreVersion goes through CallThirdAPI, so no signature or
 * global parameters are added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

public class AssistApi
{
	public AssistApi()
	{
	}

	public IEnumerator GetSetting()
	{
		string url = AppConst.ApiHost + "config/system.html";
		NetworkService service = new NetworkService();

		yield return service.CallAPI(url, (isOk, text) =>
			{
				JsonDataHelper dataHelper = new JsonDataHelper();
				ApiModelInfo<SettingInfo> responModel = dataHelper.GetModel<SettingInfo>(isOk, text);
				// Only a zero code writes settings; on any other code the previously stored
				// PlayerPrefs values stay as they were.
				if (responModel.Code == 0)
				{
					SettingInfo info = responModel.Data;
					PlayerPrefs.SetInt(UserDefaultKey.Auditing, info.Auditing);
					PlayerPrefs.SetInt(UserDefaultKey.PaymentType, info.PaymentType);
                    PlayerPrefs.SetFloat(UserDefaultKey.VipPrice, info.VipPrice);
				}
			}

		);
	}

	public IEnumerator GetServerTime()
	{
		string url = AppConst.ApiHost + "index/time.html";
		NetworkService service = new NetworkService();

		yield return service.CallAPI(url, (isOk, text) =>
			{
				JsonDataHelper dataHelper = new JsonDataHelper();
				ApiInt64ValueInfo responModel = dataHelper.GetInt64Value(isOk, text);
				if (responModel.Code == 0)
				{
					Int64 serverTimeStamp = responModel.Data;
					// A non-positive timestamp is ignored, so a missing or defaulted value never
					// produces a huge offset.
					if (serverTimeStamp > 0)
					{
						long clientTimeStamp = DataConverter.TimeToTimeStamp(DateTime.Now);
						// Offset is client minus server, in the units of TimeToTimeStamp. For
						// example, client 1000 and server 990 give 10, which
						// NetworkService.GetTime subtracts when signing requests.
						int timespan = (int)(clientTimeStamp - serverTimeStamp);
						PlayerPrefs.SetInt(UserDefaultKey.TimeSpan, timespan);
						ApplicationUtil.ServerTimespan = timespan;
					}
				}
			}
		);
	}

	public IEnumerator GetIsChinaClient()
	{
		string url = AppConst.ApiHost + "other/ipCheck.html";
		NetworkService service = new NetworkService();

		yield return service.CallAPI(url, (isOk, text) =>
			{
				// Transport failure returns early, so the stored region flag keeps its previous
				// value.
				if (!isOk)
				{
					return;
				}
				JsonData resData = JsonMapper.ToObject(text);
				int code = JsonDataConverter.GetInt(resData, "code", -1);
				if (code == 0)
				{
					JsonData data = resData["data"];
					int isChina = JsonDataConverter.GetInt(data, "isChina", 0);
					PlayerPrefs.SetInt(UserDefaultKey.IsChinaClient, isChina);
				}
			}
		);
	}

	public IEnumerator GetVersion(Action<bool, string, VersionInfo> callback)
	{
		string url = AppConst.ApiHost + "other/appupdate.html";
		NetworkService service = new NetworkService();

		yield return service.CallAPI(url, (isOk, text) =>
			{
				JsonDataHelper dataHelper = new JsonDataHelper();
				ApiModelListInfo<VersionInfo> responModel = dataHelper.GetModelList<VersionInfo>(isOk, text);
				// Only the first list entry is passed on; an empty or missing list is reported as
				// failure with null info.
				if (responModel.Code == 0 && responModel.Data != null && responModel.Data.Count > 0)
				{
					callback(true, string.Empty, responModel.Data[0]);
				}
				else
				{
					callback(false, string.Empty, null);
				}
			}
		);
	}

	public IEnumerator AddException(string title, string content, Action<bool> callback)
	{
		int userId = Membership.GetInstance().UserId;

		string device = "mobile";
		if (ApplicationUtil.IsPad())
		{
			device = "pad";
		}
		// The device description sent with the report combines pad or mobile, the OS, the model
		// and the memory size.
		string deviceInfo = device + " " + SystemInfo.operatingSystem + " 设备型号：" + SystemInfo.deviceModel + " 内存：" + SystemInfo.systemMemorySize;

		WWWForm wForm = new WWWForm();
		wForm.AddField("memberid", userId);
		wForm.AddField("title", title);
		wForm.AddField("detail", content);
		wForm.AddField("devinfo", deviceInfo);

		string url = AppConst.ApiHost + "collect/exception.html";
		NetworkService service = new NetworkService();
		// The callback receives only transport success; the response body is logged but not
		// parsed.
		yield return service.PostAPI(url, wForm, (isOk, text) =>
			{
				Debug.Log("text=" + text);
				callback(isOk);
			}
		);
	}

	/// <summary>
	/// apple AppStore version
	/// </summary>
	public IEnumerator GetStoreVersion()
	{
		string url = "http://itunes.apple.com/lookup?id=" + "YOUR_APP_STORE_ID" + "&country=cn";
		NetworkService service = new NetworkService();

		yield return service.CallThirdAPI(url, (isOk, text) =>
			{
				if (!String.IsNullOrEmpty(text))
				{
					JsonData data = JsonMapper.ToObject(text);
					if (data != null)
					{
						JsonData results = data["results"];
						if (results != null && results.Count > 0)
						{
							JsonData result = results[0];
							string version = JsonDataConverter.GetString(result, "version");
							// The audit flag is cleared to 0 only when the store's version equals
							// the running build's version.
							if (!String.IsNullOrEmpty(version) && version == Application.version)
							{
								PlayerPrefs.SetInt(UserDefaultKey.Auditing, 0);
							}
						}
					}
				}
			}
		);
	}
}
