/*
 * Keeps the local list of level resources and their cache timestamps in step with the server, and
 * fills the shared DownloadLevelService queue for background downloads. On Start it asks the
 * server for the current resource and scene timestamps, and separately for the resource list. Both
 * requests run as coroutines, so their callbacks can arrive in either order. The list is fetched
 * again when it is empty or when the saved local resource time is older than the server's, and the
 * local time is moved up to the server time once a fetch succeeds. BackgroundDownloadRes and
 * CheckVersion choose which levels to queue, based on the user's VIP flag and the level currently
 * being studied.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

public class DownloadLevelBehaviour : MonoBehaviour
{
    public DownloadLevelBehaviour()
    {
    }

    void Start()
    {
        // RequestCacheTime only starts a coroutine, so the freshness check in RequestLevelResList
        // below compares the timestamps saved earlier, not the ones being fetched now.
        RequestCacheTime();
        RequestLevelList();
        RequestLevelResList();
    }

    private void RequestCacheTime()
    {
        LevelApi api = new LevelApi();
        StartCoroutine(api.GetCacheTime((timeInfo) => {
            if (timeInfo != null)
            {
                var cacheTime = CacheTimeService.getInstance().CacheTime;
                if (cacheTime == null)
                {
                    // A fresh record starts its local times at -1, so they compare as older than
                    // any non-negative server time.
                    cacheTime = new CacheTimeInfo();
                    cacheTime.LocalResTime = -1;
                    cacheTime.LocalSceneTime = -1;
                }

                // Only the server-side times are overwritten here; LocalResTime changes only after
                // a successful list download.
                cacheTime.ResTime = timeInfo.ResTime;
                cacheTime.SceneTime = timeInfo.SceneTime;
                CacheTimeService.getInstance().SaveConfig();
            }
        }));
    }

    private void RequestLevelList()
    {
    }

    public void RequestLevelResList()
    {
        var list = LevelResService.getInstance().GetList();
        var cacheTime = CacheTimeService.getInstance().CacheTime;

        // Example: LocalResTime 3 and ResTime 5 trigger a fetch; equal times with a non-empty list
        // skip the request.
        if (list == null || list.Count == 0 || cacheTime.LocalResTime < cacheTime.ResTime)
        {
            LevelApi api = new LevelApi();
            StartCoroutine(api.GetResList((bool isOk, string msg, IList<LevelResInfo> resList) =>
            {
                if (isOk)
                {
                    // The record is read again when the callback runs, so a server time stored by
                    // RequestCacheTime in the meantime is the one copied into LocalResTime.
                    var localCacheTime = CacheTimeService.getInstance().CacheTime;
                    localCacheTime.LocalResTime = localCacheTime.ResTime;
                    CacheTimeService.getInstance().SaveConfig();

                    LevelResService.getInstance().UpdateList(resList);
                }
            }));
        }
    }

    public void BackgroundDownloadRes()
    {
        // Nothing is queued or restarted while DownloadLevelService reports a download in
        // progress.
        if (DownloadLevelService.getInstance().IsDownloading)
        {
            return;
        }

        var list = LevelResService.getInstance().GetList();
        if (list == null)
        {
            return;
        }

        // Users without VIP get no background downloads at all, not even the version updates from
        // CheckVersion, because the method returns before that call.
        var isVip = Membership.GetInstance().CurLoginUser.IsVip;
        if (!isVip)
        {
            return;
        }

        var curLevelId = ProgressService.getInstance().StudyingLevel();
        // CheckVersion runs first; it can queue outdated levels itself and reset their status to
        // WaitDownload, and the loop below then sees that status.
        CheckVersion(isVip, curLevelId);
        foreach (var levelRes in list)
        {
            if (levelRes.DownloadStatus == DownloadStatus.DownloadComplete || string.IsNullOrEmpty(levelRes.LevelFile))
            {
                continue;
            }

            if (levelRes.IsNoBgDownload)
            {
                continue;
            }

            // This loop never queues levels 1 to 3.
            if (levelRes.LevelId == 1 || levelRes.LevelId == 2 || levelRes.LevelId == 3)
            {
                continue;
            }

            // Only levels up to two ahead of the one being studied are queued; with curLevelId 5,
            // LevelId 7 is queued and 8 is not.
            if (levelRes.LevelId <= curLevelId + 2)
            {
                DownloadLevelService.getInstance().AddItem(levelRes);
            }
        }
        // The download is started even when the loop added nothing.
        DownloadLevelService.getInstance().StartDownload();
    }

    public void StopBgDownload()
    {
        DownloadLevelService.getInstance().StopDownload();
    }

    /// <summary>
    /// Compares the server and local version strings of each level up to two past curStudyLevel.
    /// Each string is parsed as a float, and a value that fails to parse or is below 1 counts as
    /// 1.0. Example: "1.2" against "1.1" marks the level for update, while "abc" against "0.5"
    /// becomes 1.0 against 1.0 and does nothing.
    /// </summary>
    public void CheckVersion(bool isVip, int curStudyLevel)
    {
        var list = LevelResService.getInstance().GetList();
        foreach (var levelRes in list)
        {
            if (levelRes.LevelId > curStudyLevel + 2)
            {
                continue;
            }

            float version;
            if (!float.TryParse(levelRes.Version, out version))
            {
                version = 1f;
            }

            float localVersion;
            if (!float.TryParse(levelRes.LocalVersion, out localVersion))
            {
                localVersion = 1f;
            }

            if (localVersion < 1.0f)
            {
                localVersion = 1.0f;
            }

            if (version < 1.0f)
            {
                version = 1.0f;
            }

            if (version > localVersion)
            { 
                //Update the level
                if (!levelRes.IsUnZiped)
                {
                    var filePath = DownloadLevelService.getInstance().GetFilePath(levelRes);
                    if (File.Exists(filePath))
                    {
                        try
                        {
                            File.Delete(filePath);
                        }
                        catch (Exception e)
                        {
                            Debug.Log("Delete " + filePath + " error:" + e.Message);
                        }
                    }
                }
                else
                {
                    levelRes.UpdateLevel = true;
                }

                // A level with IsNoBgDownload is set back to WaitDownload but is not queued; the
                // config is saved once for each level that is updated.
                levelRes.DownloadStatus = DownloadStatus.WaitDownload;
                if (!levelRes.IsNoBgDownload)
                {
                    DownloadLevelService.getInstance().AddItem(levelRes);
                }
                LevelResService.getInstance().SaveConfig();
            }
        }
    }
}
