/*
 * Reads and writes the current member's learning progress through signed GET requests, using the
 * user id from Membership.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

public class StudyApi
{
	public StudyApi()
	{
	}

	public IEnumerator GetStudyProgress(Action<bool, string, IList<StudyProgressInfo>, int> callback)
	{
		int userId = Membership.GetInstance().UserId;

		string url = AppConst.ApiHost + "member/learnInfo.html?id=" + userId;
		NetworkService service = new NetworkService();
		yield return service.CallAPI(url, (isOk, text) =>
			{
				JsonDataHelper dataHelper = new JsonDataHelper();
				ApiModelListInfo<StudyProgressInfo> responModel = dataHelper.GetModelList<StudyProgressInfo>(isOk, text);
				// memberid is read from the top level of the reply, separately from the list
				// parse; it stays 0 on transport failure or when absent.
				int memberId = 0;
				if (isOk)
				{
					JsonData jsonData = JsonMapper.ToObject(text);
					memberId = JsonDataConverter.GetInt(jsonData, "memberid", 0);
				}
				callback(responModel.Code == 0 ? true : false, responModel.ErrMsg, responModel.Data, memberId);
			}
		);
	}

	public IEnumerator UpdateProgress(StudyProgressInfo progressInfo, Action<bool, string> callback)
	{
		int userId = Membership.GetInstance().UserId;

		// LevelId and Star are appended unescaped; for example, level 3 with 2 stars gives
		// course=3&star=2.
		string url = AppConst.ApiHost + "member/submitLearnInfo.html?id=" + userId + "&course=" + progressInfo.LevelId + "&star=" + progressInfo.Star;
		Debug.Log("UpdateProgress=" + url);
		NetworkService service = new NetworkService();
		yield return service.CallAPI(url, (isOk, text) =>
			{
				Debug.Log("UpdateProgress text=" + text);
				JsonDataHelper dataHelper = new JsonDataHelper();
				ApiActionInfo actionInfo = dataHelper.ApiAction(isOk, text);
				// Success comes from the Succeed flag of JsonDataHelper.ApiAction rather than from
				// a code check.
				callback(actionInfo.Succeed ? true : false, actionInfo.ErrMsg);
			}
		);
	}
}
