/*
 * Fetches the resource list and the cache timestamp through NetworkService, parses replies with
 * JsonDataHelper and hands the results to the caller's callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class LevelApi
{
	public LevelApi()
	{
	}

	public IEnumerator GetResList(Action<bool, string, IList<LevelResInfo>> callback)
	{
		string status = string.Empty;

		// status is empty, so the query ends in "test=" with no value; NetworkService then appends
		// its global parameters after an "&".
		string url = AppConst.ApiHost + "res/all.html?test=" + status;
		NetworkService service = new NetworkService();

		yield return service.CallAPI(url, (isOk, text) =>
			{
				JsonDataHelper dataHelper = new JsonDataHelper();
				ApiModelListInfo<LevelResInfo> responModel = dataHelper.GetModelList<LevelResInfo>(isOk, text);
				callback(responModel.Code == 0 ? true : false, responModel.ErrMsg, responModel.Data);
			}
		);
	}

	public IEnumerator GetCacheTime(Action<CacheTimeInfo> callback)
	{
		string url = AppConst.ApiHost + "res/uptime.html";
		NetworkService service = new NetworkService();

		yield return service.CallAPI(url, (isOk, text) =>
			{
				JsonDataHelper dataHelper = new JsonDataHelper();
				ApiModelInfo<CacheTimeInfo> response = dataHelper.GetModel<CacheTimeInfo>(isOk, text);
				// The callback receives only Data, whatever code the server returned.
				callback(response.Data);
			}
		);
	}
}
