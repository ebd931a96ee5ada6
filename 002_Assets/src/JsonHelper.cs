/*
 * Static helpers that deserialize JSON into typed objects or arrays with Unity's JsonUtility.
 */
using System;
using UnityEngine;

public class JsonHelper
{
	public JsonHelper()
	{
	}

	public static T getModel<T>(string json)
	{
		T model = JsonUtility.FromJson<T>(json);
		return model;
	}

	public static T[] getArrayForWrapper<T>(string json)
	{
		// JsonUtility needs an object at the root, so a bare array such as [1,2] becomes
		// {"data":[1,2]} and maps onto Wrapper.data.
		string wrapperJson = "{\"data\":" + json + "}";
		Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(wrapperJson);
		return wrapper.data;
	}

	[Serializable]
	public class Wrapper<T>
	{
		public T[] data;

		public Wrapper()
		{
		}
	}
}
