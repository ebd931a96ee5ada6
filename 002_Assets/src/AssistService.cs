/*
 * Lazily created singleton that forwards each coroutine to the one AssistApi instance it owns, and
 * exposes the audit flag that AssistApi stores.
 */
using System;
using System.Collections;
using UnityEngine;

public class AssistService
{
	private static AssistService instance = null;
	private AssistApi dal;

	public AssistService()
	{
		this.dal = new AssistApi();
	}

	public static AssistService getInstance()
	{
		if(instance == null)
		{
			instance = new AssistService();
		}
		return instance;
	}

	/// <summary>
	/// Clearing the reference means the next getInstance call builds a new service and a new
	/// AssistApi.
	/// </summary>
	public static void DestroyInstance()
	{
		if (instance != null)
		{
			Debug.Log("AssistService DestroyInstance");
			instance = null;
		}
	}

	public IEnumerator GetSetting()
	{
		yield return dal.GetSetting();
	}

	public IEnumerator GetServerTime()
	{
		yield return dal.GetServerTime();
	}

	public IEnumerator GetIsChinaClient()
	{
		yield return dal.GetIsChinaClient();
	}

	public IEnumerator AddException(string title, string content, Action<bool> callback)
	{
		yield return dal.AddException(title, content, callback);
	}

	public IEnumerator GetStoreVersion()
	{
		yield return dal.GetStoreVersion();
	}

	public bool IsReview
	{
		get
		{
			// True only when the stored Auditing value is exactly 1; a missing key reads as 0,
			// which gives false.
			return PlayerPrefs.GetInt(UserDefaultKey.Auditing) == 1;
		}
	}
}
