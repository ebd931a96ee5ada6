/*
 * Member account endpoints: guest, third-party and mobile login, token checks, profile and VIP
 * queries, captcha requests, mobile binding and real-name certification. Each method builds a
 * query URL from AppConst.ApiHost and runs it through NetworkService, which signs it and adds the
 * platform and version. Login and verify URLs also carry the device id and a device description
 * from GetUserGlobalParam. Most replies are parsed into typed models by JsonDataHelper and count
 * as success only for code 0. GetCaptcha and BindingMobile read the raw JSON themselves.
 */
using System;
using System.Text;
using System.Collections;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;

public class UserApi
{
	public UserApi()
	{
	}

	public IEnumerator GuestLogin(Action<bool, string, UserInfo> callback)
	{
		// The channel id and device id identify the guest. GetUserGlobalParam's text starts with
		// "&", so it appends directly.
		string url = AppConst.ApiHost + "member/login.html?type=guest&channel=" + ApplicationUtil.GetChannelId() + "&devid=" + ApplicationUtil.GetDeviceUniqueIdentifier() + GetUserGlobalParam();
		NetworkService service = new NetworkService();
		yield return service.CallAPI(url, (isOk, text) =>
			{
				JsonDataHelper dataHelper = new JsonDataHelper();
				ApiModelInfo<UserInfo> responModel = dataHelper.GetModel<UserInfo>(isOk, text);
				callback(responModel.Code == 0 ? true : false, responModel.ErrMsg, responModel.Data);
			}
		);
	}

	public IEnumerator VerifyToken(int userId, string token, Action<bool, string, UserInfo> callback)
	{
		// The token is inserted unescaped, so it must contain no characters that need URL
		// escaping.
		string url = AppConst.ApiHost + "member/verify.html?user_id=" + userId + "&token=" + token + "&devid=" + ApplicationUtil.GetDeviceUniqueIdentifier() + GetUserGlobalParam();
		NetworkService service = new NetworkService();
		yield return service.CallAPI(url, (isOk, text) =>
			{
				JsonDataHelper dataHelper = new JsonDataHelper();
				ApiModelInfo<UserInfo> responModel = dataHelper.GetModel<UserInfo>(isOk, text);
				callback(responModel.Code == 0 ? true : false, responModel.ErrMsg, responModel.Data);
			}
		);
	}

	/// <summary>
	/// 查看个人详情
	/// </summary>
	public IEnumerator GetUserInfo(Action<bool, string, UserInfo> callback)
	{
		int userId = Membership.GetInstance().UserId;
		string url = AppConst.ApiHost + "member/info.html?id=" + userId;
		NetworkService service = new NetworkService();
		yield return service.CallAPI(url, (isOk, text) =>
			{
				JsonDataHelper dataHelper = new JsonDataHelper();
				ApiModelInfo<UserInfo> responModel = dataHelper.GetModel<UserInfo>(isOk, text);
				callback(responModel.Code == 0 ? true : false, responModel.ErrMsg, responModel.Data);
			}
		);
	}

	/// <summary>
	/// 检查vip有效期
	/// </summary>
	public IEnumerator CheckVip(Action<bool, string, CheckVipInfo> callback)
	{
		string device = ApplicationUtil.GetDevice();
		int userId = Membership.GetInstance().UserId;
		// Same endpoint as GetUserInfo; the reply is mapped onto CheckVipInfo instead of UserInfo.
		string url = AppConst.ApiHost + "member/info.html?id=" + userId;
		NetworkService service = new NetworkService();
		yield return service.CallAPI(url, (isOk, text) =>
			{
				JsonDataHelper dataHelper = new JsonDataHelper();
				ApiModelInfo<CheckVipInfo> responModel = dataHelper.GetModel<CheckVipInfo>(isOk, text);
				callback(responModel.Code == 0 ? true : false, responModel.ErrMsg, responModel.Data);
			}
		);
	}

	public IEnumerator WeiXinLogin(string data, Action<bool, string, UserInfo> callback)
	{
		// Delegates to ThirdLogin with type "weixin"; data is the same comma-separated key=value
		// string.
		yield return ThirdLogin("weixin", data, callback);
	}

	public IEnumerator ThirdLogin(string loginType, string data, Action<bool, string, UserInfo> callback)
	{
		// data is a comma-separated list of key=value pairs; for example, "code=abc,state=1"
		// becomes "&code=abc&state=1" on the login URL.
		string[] arrData = data.Split(new char[] { ',' });
        StringBuilder sbParam = new StringBuilder();
        if (arrData != null && arrData.Length > 0)
		{
			foreach (var item in arrData)
			{
				if (String.IsNullOrEmpty(item))
				{
					continue;
				}
				string[] arrItem = item.Split(new char[] { '=' });
				// Items without "=" are dropped, and so is anything after a second "=": "a=b=c"
				// yields "&a=b". Values are appended without escaping.
				if (arrItem != null && arrItem.Length > 1)
				{
					sbParam.Append("&");
					sbParam.Append(arrItem[0]);
					sbParam.Append("=");
					sbParam.Append(arrItem[1]);
				}
			}
		}

		string url = AppConst.ApiHost + "member/login.html?type=" + loginType + "&devid=" + ApplicationUtil.GetDeviceUniqueIdentifier() + "&channel=" + ApplicationUtil.GetChannelId() + sbParam  + GetUserGlobalParam();
		// The log line leaves out the device id and the parsed parameters.
		Debug.Log("url=" + AppConst.ApiHost + "member/login.html?type=" + loginType);
		NetworkService service = new NetworkService();
		yield return service.CallAPI(url, (isOk, text) =>
			{
				JsonDataHelper dataHelper = new JsonDataHelper();
				ApiModelInfo<UserInfo> responModel = dataHelper.GetModel<UserInfo>(isOk, text);
				callback(responModel.Code == 0 ? true : false, responModel.ErrMsg, responModel.Data);
			}
		);
	}

	public IEnumerator MobileLogin(string mobile, string captcha, Action<bool, string, UserInfo> callback)
	{
		// The captcha argument is sent as the vcode field.
		string url = AppConst.ApiHost + "member/login.html?type=mobile&mobile=" + Uri.EscapeDataString(mobile) + "&vcode=" + Uri.EscapeDataString(captcha) + "&devid=" + ApplicationUtil.GetDeviceUniqueIdentifier() + "&channel=" + ApplicationUtil.GetChannelId() + GetUserGlobalParam();
		NetworkService service = new NetworkService();
		yield return service.CallAPI(url, (isOk, text) =>
			{
				JsonDataHelper dataHelper = new JsonDataHelper();
				ApiModelInfo<UserInfo> responModel = dataHelper.GetModel<UserInfo>(isOk, text);
				callback(responModel.Code == 0 ? true : false, responModel.ErrMsg, responModel.Data);
			}
		);
	}

	public IEnumerator GetCaptcha(string mobile, Action<bool, string, bool> callback)
	{
		//mobile: 手机号
        string url = AppConst.ApiHost + "member/vcode.html?mobile=" + Uri.EscapeDataString(mobile);
		NetworkService service = new NetworkService();
		yield return service.CallAPI(url, (isOk, text) =>
			{
				Debug.Log("GetCaptcha text=" + text);
				if (!isOk)
				{
					// On transport failure, text is the NetworkService error message and the third
					// argument is false.
					callback(false, text, false);
					return;
				}
				JsonData jsonData = JsonMapper.ToObject(text);
				int code = JsonDataConverter.GetInt(jsonData, "code", -1);
				// The third argument mirrors success: it is true only when the reply code is 0.
				if (code == 0)
				{
					callback(true, string.Empty, true);
				}
				else
				{
					string msg = JsonDataConverter.GetString(jsonData, "msg");
					callback(false, msg, false);
				}
			}
		);
	}

    private string GetUserGlobalParam()
    {
        // Launch time is read from PlayerPrefs and is empty if it was never saved.
        string strLaunchTime = PlayerPrefs.GetString(UserDefaultKey.LaunchTime, string.Empty);
        var version = " 主框架:";
        version = version + "V" + Application.version;
        // Returns two extra fields, each starting with "&": devsys holds the OS, app version and
        // launch time, and devbrand holds the model and memory size.
        var param = "&devsys=" + SystemInfo.operatingSystem + version + " 启动时间：" + strLaunchTime;
        param += "&devbrand=设备型号：" + SystemInfo.deviceModel + " 内存：" + SystemInfo.systemMemorySize;

        return param;
    }

	public IEnumerator BindingMobile(string mobile, string captcha, Action<bool, string, UserInfo, IList<StudyProgressInfo>> callback)
	{
		int userId = Membership.Instance.UserId;
		// Binds the phone number to the current member, taken from Membership.Instance.
		string url = AppConst.ApiHost + "member/bind.html?id=" + userId + "&mobile=" + Uri.EscapeDataString(mobile) + "&vcode=" + Uri.EscapeDataString(captcha);
		NetworkService service = new NetworkService();
		yield return service.CallAPI(url, (isOk, text) =>
			{
				if (isOk)
				{
					UserInfo userInfo = null;
					IList<StudyProgressInfo> listStudyProgress = null;
					JsonData jsonData = JsonMapper.ToObject(text);
					int code = JsonDataConverter.GetInt(jsonData, "code", -1);
					// The reply is parsed by hand because its data object carries both the user
					// fields and a learnInfos array.
					if (code == 0)
					{
						JsonData data = jsonData["data"];
						if (data != null && data.IsObject)
						{
							userInfo = new UserInfo();
							userInfo.JsonMap(data);

							// The progress list is created even when learnInfos is missing or not
							// an array, so a bound user gets an empty list rather than null.
							JsonData learnInfos = data["learnInfos"];
							listStudyProgress = new List<StudyProgressInfo>();
							if (learnInfos != null && learnInfos.IsArray)
							{
								for (int i = 0; i < learnInfos.Count; i++)
								{
									StudyProgressInfo studyInfo = new StudyProgressInfo();
									studyInfo.JsonMap(learnInfos[i]);
									listStudyProgress.Add(studyInfo);
								}
							}
							callback(true, null, userInfo, listStudyProgress);
						}
					}
					else
					{
						// A nonzero code reports the server's msg with a null user and null
						// progress.
						string msg = JsonDataConverter.GetString(jsonData, "msg");
						callback(false, msg, null, null);
					}
				}
				else
				{
					// Transport failure passes the NetworkService error text as the message.
					callback(false, text, null, null);
				}
			}
		);
	}

	/// <summary>
	/// Real-name certification; succeeds when the server answers data "success".
	/// </summary>
	public IEnumerator Certification(int id, string name, string idNo, Action<bool, string> callback)
	{
		// Name and ID number are escaped. The id is the one passed in, not the logged-in member
		// from Membership.
		string url = AppConst.ApiHost + "member/certification.html?id=" + id + "&name=" + Uri.EscapeDataString(name) + "&idno=" + Uri.EscapeDataString(idNo);
		NetworkService service = new NetworkService();
		yield return service.CallAPI(url, (isOk, text) =>
			{
				JsonDataHelper dataHelper = new JsonDataHelper();
				ApiActionInfo actionInfo = dataHelper.ApiAction(isOk, text);
				callback(actionInfo.Succeed, actionInfo.ErrMsg);
			}
		);
	}
}
