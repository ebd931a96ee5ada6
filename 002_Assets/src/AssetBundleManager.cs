/*
 * Caches loaded AssetBundles in one shared instance, keyed by the path they were loaded from. A
 * coroutine either reuses the cached bundle or loads it from a local file, then announces the
 * result to listeners through a string message carrying that path. The check methods let callers
 * test the cache afterwards, and Remove unloads every cached bundle at once.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;


/// <summary>
///   asset bundle管理
/// </summary>
public class AssetBundleManager
{
    private static AssetBundleManager _instance = null;
    public AssetBundleManager()
    {
        ResourceBundleList = new Dictionary<string, AssetBundle>();
    }
    /// <summary>
    /// When filled by the loader this holds only non-null bundles; a null entry is dropped and
    /// reloaded on the next load request for that path.
    /// </summary>
    public Dictionary<string, AssetBundle> ResourceBundleList { get; private set; } 
    /// <summary>
    /// Set to the result of the latest load, which is null when that load failed.
    /// </summary>
    public AssetBundle assetBundle { get; set; }
    /// <summary>
    ///   单例入口
    /// </summary>
    public static AssetBundleManager getInstance()
    {
        if(_instance == null)
        {
            _instance = new AssetBundleManager();
        }
        return _instance;
    }




    public bool CheckComplete(String scenePath)
    {
        string cacheKey = scenePath;
        if (ResourceBundleList.ContainsKey(scenePath) && ResourceBundleList[cacheKey] != null)
        {
            return true;
        }
        return false;
    }
    public bool CheckResourcesBundleLoaded(string key)
    {
        string cacheKey = key;
        if (ResourceBundleList.ContainsKey(cacheKey) && ResourceBundleList[cacheKey] != null)
        {
            return true;
        }
        return false;
    }
    public void Remove()
    {
        foreach (AssetBundle item in ResourceBundleList.Values)
        {
            // Passing true also unloads objects already loaded from each bundle, so references
            // obtained from them stop working.
            item.Unload(true);
        }
        ResourceBundleList.Clear();
    }
    /// <summary>
    /// 加载资源包
    /// </summary>
    /// <param name="resourcePath"></param>
    /// <returns></returns>
    public IEnumerator loadResourcesBundle(String resourcePath)
    {
        string cacheKey = resourcePath;

        bool isLoaded = false;
        if (ResourceBundleList.ContainsKey(cacheKey))
        {
            if (ResourceBundleList[cacheKey] != null)
            {
                isLoaded = true;
                Messenger<string>.Broadcast(MsgConst.LoadAssetBundleComplete, resourcePath);
            }
            else
            {
                isLoaded = false;
                ResourceBundleList.Remove(cacheKey);
            }
        }
        if (!isLoaded)
        {
            string path = PathHelper.AddFileProtocol(resourcePath);
            WWW bundle = new WWW(path);
            // Suspends until the download finishes, so the method only works when run through
            // StartCoroutine.
            yield return bundle;
            assetBundle = bundle.assetBundle;
            bundle.Dispose();
            if (assetBundle != null)
            {
                ResourceBundleList.Add(cacheKey, assetBundle);
                Messenger<string>.Broadcast(MsgConst.LoadAssetBundleComplete, resourcePath);
            }
            else {
                Messenger<string>.Broadcast(MsgConst.LoadAssetBundleFail, resourcePath);
            }
        }
    }
}
