using UnityEngine;

public class ResourcesUtil
{
	/// <summary>
	/// Paths are given relative to Resources, e.g. "ui/icon" loads "Assets/Resources/ui/icon" from
	/// the shared bundle.
	/// </summary>
	public static T Load<T>(string path) where T : UnityEngine.Object
	{
		path = "Assets/Resources/" + path;
		AssetBundle mAssetBudle = AssetBundleManager.getInstance().assetBundle;

		T obj = mAssetBudle.LoadAsset<T>(path);

		return obj;
	}
}
