/*
 * Loads a typed asset from AssetBundleManager's bundle, prefixing the given path with
 * Assets/Resources/.
 */
using UnityEngine;

public class ResourcesUtil
{
	public static T Load<T>(string path) where T : UnityEngine.Object
	{
		path = "Assets/Resources/" + path;
		AssetBundle assetBundle = AssetBundleManager.getInstance().assetBundle;

		T obj = assetBundle.LoadAsset<T>(path);

		return obj;
	}
}
