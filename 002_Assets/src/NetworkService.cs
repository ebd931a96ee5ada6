/*
 * Sends HTTP requests as coroutines and reports each outcome to an (ok, text) callback. On success
 * text is the response body; on failure it is a message from GetErrMsg. CallAPI and PostAPI add
 * the platform and app version, plus a sign that GetSign computes from the URL and the
 * server-adjusted clock. CallThirdAPI sends the URL as given. Each request has a 30-second timeout
 * and is disposed after its callback runs.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class NetworkService
{
	public NetworkService()
	{
	}

    private bool IsResponseValid(WWW www) 
	{
        if (www.error != null) 
		{
            return false;
        }

        if (String.IsNullOrEmpty(www.text)) 
		{
            return false;
        }
        return true;
    }

    public IEnumerator CallAPI(string url, Action<bool, string> callback)
	{
		// Global parameters follow "?" or "&", depending on whether the URL already has a query
		// string.
		if (!url.Contains("?"))
		{
			url = url + "?" + GetGlobalParam();
		}
		else
		{
			url = url + "&" + GetGlobalParam();
		}

		long time = GetTime();
		// The hash covers the URL with its global parameters, taken before time and sign are
		// appended.
		string sign = GetSign(url, time);
		url = url + "&time=" + time + "&sign=" + sign;

		UnityWebRequest www = UnityWebRequest.Get(url);
		www.timeout = 30;
		yield return www.Send();

		// On a network or HTTP error the callback gets false and a readable message, never the
		// response body.
		if (www.isNetworkError || www.isHttpError)
		{
			string errMsg = GetErrMsg(www.responseCode);
			callback(false, errMsg);
			www.Dispose();
			yield break;
		}

		callback(true, www.downloadHandler.text);
		www.Dispose();
    }

	public IEnumerator CallThirdAPI(string url, Action<bool, string> callback)
	{
		UnityWebRequest www = UnityWebRequest.Get(url);
		www.timeout = 30;
		yield return www.Send();

		if (www.isNetworkError || www.isHttpError)
		{
			string errMsg = GetErrMsg(www.responseCode);
			callback(false, errMsg);
			www.Dispose();
			yield break;
		}

		callback(true, www.downloadHandler.text);
		www.Dispose();
	}

	private long GetTime()
	{
		long timestamp = DataConverter.TimeToTimeStamp(DateTime.Now);
		// Subtracting the client-minus-server offset gives an estimated server time; for example,
		// local 1000 with offset 10 sends 990.
		long time = timestamp - ApplicationUtil.ServerTimespan;
		return time;
	}

	private string GetSign(string url, long time)
	{
		// Adds "&" so the signed string reads like a query parameter; PostAPI URLs already end in
		// "?" or "&" and are left as they are.
		if (!url.EndsWith("?") && !url.EndsWith("&"))
		{
			url += "&";
		}
		// The sign is the MD5 of the URL, the time parameter and a fixed suffix.
		string str = url + "time=" + time + "YOUR_API_SIGN_SECRET";
		string md5 = DataConverter.StringToMd5(str);
		return md5;
	}

	public IEnumerator PostAPI(string url, WWWForm wForm, Action<bool, string> callback)
	{
		if (!url.Contains("?"))
		{
			url += "?";
		}
		else
		{
			url += "&";
		}

		long time = GetTime();
		string sign = GetSign(url, time);
		// The separator was added before signing, so time follows it directly and the URL matches
		// the signed prefix.
		url = url + "time=" + time + "&sign=" + sign;

		Dictionary<string, string> header = new Dictionary<string, string>();
		// For POST, the platform and version go into the form body rather than the query string.
		AddPostGlobalParam(wForm);
		if (wForm.headers != null && wForm.headers.Keys.Count > 0)
		{
			foreach (KeyValuePair<string, string> item in wForm.headers)
			{
				header.Add(item.Key, item.Value);
			}
		}

		UnityWebRequest www = new UnityWebRequest(url, "POST");
		www.timeout = 30;
		foreach (KeyValuePair<string, string> item in header)
		{
			www.SetRequestHeader(item.Key, item.Value);
		}
		www.uploadHandler = new UploadHandlerRaw(wForm.data);
		www.downloadHandler = new DownloadHandlerBuffer();

		yield return www.Send();
		if (www.isNetworkError || www.isHttpError)
		{
			string errMsg = GetErrMsg(www.responseCode);
			callback(false, errMsg);
			www.Dispose();
			yield break;
		}

		callback(true, www.downloadHandler.text);
		www.Dispose();
	}

	private string GetErrMsg(long errCode)
	{
		string errMsg = String.Empty;

		switch (errCode)
		{
			case -1001://请求超时
				{
					errMsg = "网络连接超时，错误码：" + errCode;
				}
				break;

			case -1003://不能解析域名
				{
					errMsg = "请求服务器失败，错误码：" + errCode;
				}
				break;

			case -1004://无法连接服务器
				{
					errMsg = "连接服务器失败，错误码：" + errCode;
				}
				break;

			case -1009://无法访问互联网
				{
					errMsg = "网络无法访问互联网，错误码：" + errCode;
				}
				break;

			// A code of 0 means no HTTP response arrived, so no code is shown in the message.
			case 0:
				{
					errMsg = "连接服务器失败，请检查网络连接是否正常";
				}
				break;

			default:
				{
					errMsg = "网络连接异常，错误码：" + errCode;
				}
				break;
		}

		return errMsg;
	}

	private string GetGlobalParam()
	{
		string param = string.Empty;
		var platform = "android";
		var version = Application.version;
		param += "platform=" + platform + "&appversion=" + version;

		return param;
	}

	private void AddPostGlobalParam(WWWForm wForm)
	{
		var platform = "android";
		var version = Application.version;
        wForm.AddField("platform", platform);
        wForm.AddField("appversion", version);
	}
}
