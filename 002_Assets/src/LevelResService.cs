/*
 * Tracks per-level downloadable resources (game and video) and works out where their files live.
 * The record list is read lazily from a JSON config file in the config directory, merged with
 * server entries in UpdateList, and written back by SaveConfig. GetList, GetResInfo and UpdateList
 * therefore all share one cached list, held by the instance that getInstance creates on first use.
 * The path helpers send levels 1 to 3 to the app's streaming assets under "/res/" and every other
 * level to the save directory. The constructor creates the game and video folders in the save
 * directory when they are missing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Level资源服务类
/// </summary>
public class LevelResService
{
    /// <summary>
    /// 关卡资源列表配置文件的本地名称（本地的配置文件中的数据时更为精确的数据）
    /// </summary>
    private const string LOCAL_LEVEL_RES_LIST_CONFIG_NAME = "LevelRes.txt";

    /// <summary>
    /// 本地关卡资源的信息列表
    /// </summary>
    private IList<LocalLevelResInfo> localLevelResList;

    /// <summary>
    /// 关卡资源版本文件路径
    /// </summary>
    private string levelResConfigPath;

    public LevelResService()
    {
        string configDirectory = PathHelper.GetConfigDirectory();
        // The config path is plain concatenation with no separator added, so any separator has to
        // come at the end of the config directory string itself.
        levelResConfigPath = configDirectory + LOCAL_LEVEL_RES_LIST_CONFIG_NAME;

        // InitResPath runs inside the constructor, so every constructed instance has already
        // created the game and video folders under the save directory.
        InitResPath();
    }

    /// <summary>
    /// Created on the first getInstance call and returned on every later one, so all getInstance
    /// callers share the same cached list and its unsaved edits.
    /// </summary>
    private static LevelResService instance = null;
    /// <summary>
    /// 获取实例
    /// </summary>
    /// <returns></returns>
    public static LevelResService getInstance()
    {
        if (instance == null)
        {
            instance = new LevelResService();
        }
        return instance;
    }

    /// <summary>
    /// 初始化根目录路径
    /// </summary>
    public void InitResPath()
    {        
        // Each folder is created only when it is missing; Directory.CreateDirectory also builds
        // any missing parent folders on the way.
        if (!System.IO.Directory.Exists(GetLevelGameDirectory()))
        {
            System.IO.Directory.CreateDirectory(GetLevelGameDirectory());
        }
        if (!System.IO.Directory.Exists(GetLevelVideoDirectory()))
        {
            System.IO.Directory.CreateDirectory(GetLevelVideoDirectory());
        }
    }

    /// <summary>
    /// 获取关卡资源列表
    /// </summary>
    /// <returns></returns>
    public IList<LocalLevelResInfo> GetList()
    {
        //获取本地的配置文件列表
        if (localLevelResList == null || localLevelResList.Count == 0)
        {
            //加载本地的资源配置
            if (System.IO.File.Exists(levelResConfigPath))
            {
                // The file is read only when the cache is null or empty, so a non-empty in-memory
                // list always wins over the file contents.
                string json = FileUtil.LoadFile(levelResConfigPath);
                if (!string.IsNullOrEmpty(json))
                {
                    LocalLevelResInfo[] localLevelResArray = JsonHelper.getArrayForWrapper<LocalLevelResInfo>(json);
                    // The parsed array is copied into a List because a fixed-size array throws on
                    // Add, and UpdateList appends new entries to this list.
                    localLevelResList = new List<LocalLevelResInfo>(localLevelResArray);
                }
            }
        }
        // Returns null when no config file exists or its text is empty and nothing was cached
        // before, so callers must check for null.
        return localLevelResList;
    }

    /// <summary>
    /// 更新资源列表
    /// </summary>
    /// <param name="apiLevelList">从API接口中更新到的资源列表</param>
    public void UpdateList(IList<LevelResInfo> apiLevelList)
    {
        //如果是第一次使用，则说明是没有本地资源配置信息的（添加1.0版本的资源信息更新）
        if (apiLevelList != null && apiLevelList.Count > 0)
        {
            // GetList is called for its side effect of filling localLevelResList from the file
            // before the code chooses between first-time creation and merging. SaveConfig at the
            // end runs even when apiLevelList is null or empty.
            GetList();
            // An absent or empty local list means there is no usable config yet, so every server
            // entry becomes a new local record.
            if (localLevelResList == null || localLevelResList.Count == 0)
            {
                if (localLevelResList == null) localLevelResList = new List<LocalLevelResInfo>();

                foreach (var item in apiLevelList)
                {
                    LocalLevelResInfo info = new LocalLevelResInfo();
                    info.ResId = item.ResId;
                    info.LevelId = item.LevelId;
                    info.LevelName = item.LevelName;
                    info.ResType = item.ResType;
                    info.LevelFile = item.LevelFile;
                    info.Version = item.Version;
                    
                    // Level 1 counts as already installed. Its local version comes from the
                    // bundled version constant, formatted by float.ToString in the current
                    // culture, and it is marked unzipped and complete. Every other level starts at
                    // local version "0" and waits for download.
                    if (item.LevelId == 1)
                    {
                        info.LocalVersion = GetLevelBundleResVersion(info.ResType).ToString();
                        info.IsUnZiped = true;
                        info.DownloadStatus = DownloadStatus.DownloadComplete;
                    }
                    else
                    {
                        info.LocalVersion = "0";
                        info.DownloadStatus = DownloadStatus.WaitDownload;
                    }

                    localLevelResList.Add(info);
                }
            }
            else
            {
                // Merge path: server entries are matched to local ones by ResId. Local entries
                // missing from the server list are kept unchanged.
                foreach (var item in apiLevelList)
                {
                    bool isNew = false;
                    foreach (var local in localLevelResList)
                    {
                        // A match refreshes only LevelFile and Version, leaving LocalVersion,
                        // DownloadStatus and IsUnZiped as they were, so the recorded local
                        // download state survives. isNew becomes true and the search stops at the
                        // first matching ResId.
                        if (local.ResId == item.ResId)
                        {
                            local.LevelFile = item.LevelFile;
                            local.Version = item.Version;
                            isNew = true;
                            break;
                        }
                    }

                    // isNew is still false only when no local entry had this ResId; such entries
                    // get the same first-time defaults as above, including the level 1 special
                    // case.
                    if (!isNew)
                    {
                        LocalLevelResInfo info = new LocalLevelResInfo();
                        info.ResId = item.ResId;
                        info.LevelId = item.LevelId;
                        info.LevelName = item.LevelName;
                        info.ResType = item.ResType;
                        info.LevelFile = item.LevelFile;
                        info.Version = item.Version;
                        if (item.LevelId == 1)
                        {
                            info.LocalVersion = GetLevelBundleResVersion(info.ResType).ToString();
                            info.IsUnZiped = true;
                            info.DownloadStatus = DownloadStatus.DownloadComplete;
                        }
                        else
                        {
                            info.LocalVersion = "0";
                            info.DownloadStatus = DownloadStatus.WaitDownload;
                        }
                        localLevelResList.Add(info);
                    }
                }
            }
        }

        //修改版本号后需要保存的本地保存文件，更新下次比较的基础
        SaveConfig();
    }


    /// <summary>
    /// 保存文件
    /// </summary>
    public void SaveConfig()
    {
        // Nothing is written while the list has never been loaded or created, so an existing file
        // stays as it is.
        if (localLevelResList == null) return;
        System.Text.StringBuilder sbBuilder = new System.Text.StringBuilder();
        foreach (var item in localLevelResList)
        {
            // Each entry is serialized on its own with JsonUtility and joined with commas; any
            // result equal to the empty string is skipped.
            string json = JsonUtility.ToJson(item);
            if (json != string.Empty)
            {
                if (sbBuilder.Length > 0) sbBuilder.Append(",");
                sbBuilder.Append(json);
            }
        }
        //内存中做成json数组，可以解析
        sbBuilder.Insert(0, "[");
        // The brackets turn the joined objects into a top-level JSON array: two entries become
        // [{...},{...}] and an empty list becomes []. It is written to the same path that GetList
        // reads.
        sbBuilder.Append("]");
        FileUtil.WriteToFile(sbBuilder.ToString(), levelResConfigPath, true);
    }

    /// <summary>
    /// 根据关卡编号和资源类型获取资源信息
    /// </summary>
    /// <param name="levelId"></param>
    /// <param name="resType"></param>
    /// <returns></returns>
    public LocalLevelResInfo GetResInfo(int levelId, LevelResType resType)
    {
        // Goes through GetList, so it may trigger the lazy file load, and returns the first entry
        // matching both LevelId and ResType.
        IList<LocalLevelResInfo> list = GetList();
        LocalLevelResInfo info = null;
        if (list != null && list.Count > 0)
        {
            foreach (var item in list)
            {
                if (item.LevelId == levelId && item.ResType == resType)
                {
                    info = item;
                    break;
                }
            }
        }

        // When level 1 has no record, a fixed default is built: complete, unzipped, version 1.0,
        // no level file, and the requested type. It is never added to the list, so it is never
        // saved. Any other level without a record yields null.
        if (info == null && levelId == 1)
        {
            info = new LocalLevelResInfo();

            info.ResId = "0";
            info.DownloadStatus = DownloadStatus.DownloadComplete;
            info.IsUnZiped = true;
            info.LevelId = 1;
            info.Version = "1.0";
            info.LocalVersion = "1.0";
            info.LevelFile = string.Empty;
            info.ResType = resType;
        }
        return info;
    }

    /// <summary>
    /// 获取本地Level资源路径
    /// </summary>
    /// <param name="levelId"></param>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public string GetLevelResourcePath(int levelId, string fileName)
    {
        // A shortcut that always uses the Game resource type.
        return GetResourcePath(levelId, LevelResType.Game, fileName);
    }

    public string GetResourcePath(int levelId, LevelResType resType, string fileName)
    {
        // Example: levelId 5, Game and "a.bundle" give the save directory + game folder +
        // "/Level5/resource_android/a.bundle". For levelId 2 the same relative part goes under
        // streamingAssetsPath + "/res/". A type other than Game or Video gives an empty folder
        // name, so the path starts with "/Level".
        string resName = GetLevelResDirectory(resType);
        string path = PathHelper.GetSaveDirectory();
        string _tempPath = resName + "/Level" + levelId;
        // The "resource_android" segment is fixed here, whatever platform the app runs on.
        _tempPath += "/resource_android/";
        _tempPath += fileName;
        // Levels 1, 2 and 3 resolve into the app's streaming assets; every other level resolves
        // into the save directory.
        if (levelId == 1 || levelId == 2 || levelId == 3)
        {
            return Application.streamingAssetsPath + "/res/" + _tempPath;
        }
        else
        {
            return path + _tempPath;
        }
    }

    /// <summary>
    /// 获取本地Level资源目录
    /// </summary>
    /// <param name="levelId"></param>
    /// <returns></returns>
    public string GetResourceDir(int levelId, LevelResType resType)
    {
        // Uses the same layout as GetResourcePath but without the file name, so the result ends
        // with "/resource_android/".
        string resName = GetLevelResDirectory(resType);
        string path = PathHelper.GetSaveDirectory();
        string _tempPath = resName + "/Level" + levelId;
        _tempPath += "/resource_android/";
        if (levelId == 1 || levelId == 2 || levelId == 3)
        {
            return Application.streamingAssetsPath + "/res/" + _tempPath;
        }
        else
        {
            return path + _tempPath;
        }
    }

    /// <summary>
    /// 获取关卡说明视频的路径
    /// </summary>
    /// <param name="levelId"></param>
    /// <param name="videoName"></param>
    /// <returns></returns>
    public string GetVideoPath(int levelId, string videoName)
    {
        string path = PathHelper.GetSaveDirectory();
        // Uses the video folder directly rather than GetLevelResDirectory, giving video folder +
        // "/Level" + id + "/" + videoName, with the same split for levels 1 to 3.
        string _tempPath = PathHelper.VideoDirectory + "/Level" + levelId + "/" + videoName;
        if (levelId == 1 || levelId == 2 || levelId == 3)
        {
            return Application.streamingAssetsPath + "/res/" + _tempPath;
        }
        else
        {
            return path + _tempPath;
        }
    }

    /// <summary>
    /// 检查视频是否存在与本地AB中
    /// </summary>
    /// <param name="levelId"></param>
    /// <param name="videoName"></param>
    /// <returns></returns>
    public bool CheckVideoInBundle(int levelId, string videoName)
    {
        // Only levels 1 to 3 have their videos packaged with the app.
        if (levelId == 1 || levelId == 2 || levelId == 3)
        {
            // Uses the same level test as GetVideoPath, so true here matches the cases where that
            // method returns a streaming-assets path.
            return true;
        }
        else
        {
            return false;
        }
    }

    public string GetLevelDllPath(int levelId)
    {
        string path = PathHelper.GetSaveDirectory();
        // The DLL sits in a "dll" subfolder of the level's game folder and is named by
        // PathHelper.LevelDll; for level 7 that is game folder + "/Level7/dll/" + that name under
        // the save directory.
        string _tempPath = PathHelper.LevelGameDirectory + "/" + "Level" + levelId + "/dll/" + PathHelper.LevelDll;
        if (levelId == 1 || levelId == 2 || levelId == 3)
        {
            return Application.streamingAssetsPath + "/res/" + _tempPath;
        }
        else
        {
            return path + _tempPath;
        }
    }

    /// <summary>
    /// 获取关卡资源路径(当前持久路径目录)
    /// </summary>
    /// <returns></returns>
    public string GetLevelResPath(LevelResType resType)
    {
        // Unlike the per-level path methods, this always points at the save directory, even for
        // levels 1 to 3.
        string path = PathHelper.GetSaveDirectory() + GetLevelResDirectory(resType) + "/";
        return path;
    }


    /// <summary>
    /// 获取资源类型对应的目录名
    /// </summary>
    /// <param name="resType"></param>
    /// <returns></returns>
    public string GetLevelResDirectory(LevelResType resType)
    {
        string dir = string.Empty;
        // Any type other than Game or Video falls through and returns the empty string, which
        // leaves callers' paths without a type folder.
        switch (resType)
        {
            case LevelResType.Game:
                dir = PathHelper.LevelGameDirectory;
                break;
            case LevelResType.Video:
                dir = PathHelper.VideoDirectory;
                break;
        }
        return dir;
    }

    /// <summary>
    /// 获取小游戏的目录
    /// </summary>
    public string GetLevelGameDirectory()
    {
        // These are the same folders that InitResPath creates; the trailing slash lets callers
        // append names directly.
        return PathHelper.GetSaveDirectory() + PathHelper.LevelGameDirectory + "/";
    }

    /// <summary>
    /// 获取视频的目录
    /// </summary>
    /// <returns></returns>
    public string GetLevelVideoDirectory()
    {
        return PathHelper.GetSaveDirectory() + PathHelper.VideoDirectory + "/";
    }

    /// <summary>
    /// 获取资源本地AB的版本号
    /// </summary>
    /// <param name="resType"></param>
    public float GetLevelBundleResVersion(LevelResType resType)
    {
        // Only Video has its own constant; every other type, Game included, reads the level 1 game
        // bundle version. UpdateList stores this value as the local version of level 1 entries.
        if (resType == LevelResType.Video)
        {
            return AppConst.BundleRes_Level1_Video_Version_Android;
        }
        else
        {
            return AppConst.BundleRes_Level1_Version_Android;
        }
    }

    /// <summary>
    /// 判断是否需要检查文件存在性
    /// </summary>
    /// <returns>true : no need check</returns>
    public bool NoCheckFileExist()
    {
        bool ret = false;

        // Depends on the static LevelSceneHelper.LevelId rather than on a parameter, and returns
        // true only when that value equals 1.
        if (LevelSceneHelper.LevelId == 1)
        {
            ret = true;
        }
        return ret;
    }
}
