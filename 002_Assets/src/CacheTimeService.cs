/*
 * Keeps resource and scene cache times in a JSON file in the config directory. The file is read
 * lazily into one shared object, and SaveConfig writes that object back.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// 缓存时间服务
/// </summary>
public class CacheTimeService
{
    private const string LOCAL_CACHE_CONFIG_NAME = "CacheTime.txt";

    private static CacheTimeService instance = null;

    private string configPath;
    private CacheTimeInfo cacheTime;
    public CacheTimeService()
    {
        string dir = PathHelper.GetConfigDirectory();
        configPath = dir + LOCAL_CACHE_CONFIG_NAME;
    }

    public static CacheTimeService getInstance()
    {
        if (instance == null)
        {
            instance = new CacheTimeService();
        }
        return instance;
    }

    public CacheTimeInfo CacheTime
    {
        get
        {
            // The file is read only while nothing is cached, so after the first access any change
            // lives only in memory until SaveConfig.
            if (cacheTime == null && File.Exists(configPath))
            {
                string jsonStr = FileUtil.LoadFile(configPath);
                if (!string.IsNullOrEmpty(jsonStr))
                {
                    cacheTime = JsonHelper.getModel<CacheTimeInfo>(jsonStr);
                }
            }
            if (cacheTime == null)
            {
                // A missing or empty file, or a parse that returns null, yields defaults: the two
                // times are 0 and the two local times are -1. These defaults stay cached, so the
                // file is not read again.
                cacheTime = new CacheTimeInfo();
                cacheTime.ResTime = 0;
                cacheTime.SceneTime = 0;
                cacheTime.LocalResTime = -1;
                cacheTime.LocalSceneTime = -1;
            }
            return cacheTime;
        }
        set
        {
            cacheTime = value;
        }
    }

    public void SaveConfig()
    {
        // Nothing is written if the property was never read, or if null was set.
        if (cacheTime == null) {
            return;
        }
        string jsonStr = JsonUtility.ToJson(cacheTime);
        FileUtil.WriteToFile(jsonStr, configPath, true);
    }
}
