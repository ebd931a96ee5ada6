/*
 * Loads scene AssetBundles from file paths and caches them by path, reporting results through
 * Messenger broadcasts rather than return values. Loading a single path reuses a cached bundle or
 * downloads it through WWW, then broadcasts complete or fail along with the path. The list
 * overload runs these loads one after another and then sends one final broadcast. CheckComplete
 * queries the cache, and Remove unloads and forgets every bundle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 场景AB管理器
/// </summary>
public class SceneBundleManager
{
    public SceneBundleManager()
    {
        SceneBundleList = new Dictionary<string, AssetBundle>();
    }
    private static SceneBundleManager _instance = null;

    public Dictionary<string, AssetBundle> SceneBundleList { get; private set; }

    public static SceneBundleManager getInstance()
    {
        if (_instance == null)
        {
            _instance = new SceneBundleManager();
        }
        return _instance;
    }

    /// <summary>
    /// 检查指定场景路径的AB是否已经加载完成
    /// </summary>
    /// <param name="scenePath"></param>
    /// <returns></returns>
    public bool CheckComplete(string scenePath)
    {
        string cacheKey = scenePath;
        // A key alone is not enough: a stored null counts as not loaded.
        if (SceneBundleList.ContainsKey(cacheKey) && SceneBundleList[cacheKey] != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 删除所有AB
    /// </summary>
    public void Remove()
    {
        foreach (var item in SceneBundleList.Values)
        {
            // Unload(true) also destroys the objects already loaded from each bundle, so those
            // objects become invalid as well.
            item.Unload(true);
        }
        SceneBundleList.Clear();
    }

    /// <summary>
    /// 加载指定场景AB
    /// </summary>
    /// <param name="scenePath"></param>
    /// <returns></returns>
    public IEnumerator LoadSceneBundle(string scenePath)
    {
        string cacheKey = scenePath;

        bool isLoaded = false;
        if (SceneBundleList.ContainsKey(cacheKey))
        {
            if (SceneBundleList[cacheKey] != null)
            {
                isLoaded = true;
                Messenger<string>.Broadcast(MsgConst.LoadSceneBundleComplete, scenePath);
            }
            else
            {
                // A cached null entry is removed so that the later Add for this key cannot throw
                // on a duplicate key.
                SceneBundleList.Remove(cacheKey);
                isLoaded = false;
            }
        }
        if (!isLoaded)
        {
            string sceneBundlePath = PathHelper.AddFileProtocol(scenePath);
            WWW download = new WWW(sceneBundlePath);
            yield return download;

            // The bundle is taken out before the WWW is disposed. A null bundle leaves the cache
            // unchanged and sends LoadSceneBundleFail with the path.
            AssetBundle bundle = download.assetBundle;
            download.Dispose();
            download = null;
            if (bundle != null)
            {
                SceneBundleList.Add(cacheKey, bundle);
                Messenger<string>.Broadcast(MsgConst.LoadSceneBundleComplete, scenePath);
            }
            else
            {
                Messenger<string>.Broadcast(MsgConst.LoadSceneBundleFail, scenePath);
            }
        }
    }

    /// <summary>
    /// 顺序加载
    /// </summary>
    /// <param name="scenePathList"></param>
    /// <returns></returns>
    public IEnumerator LoadSceneBundle(IList<string> scenePathList)
    {
        for (int i = 0; i < scenePathList.Count; i++)
        {
            string scenePath = scenePathList[i];
            // Yielding the nested coroutine makes each path finish before the next one starts.
            yield return LoadSceneBundle(scenePath);
        }
        // This parameterless broadcast marks the whole list as finished and is sent even when some
        // paths failed.
        Messenger.Broadcast(MsgConst.LoadSceneBundleComplete);
    }
}
