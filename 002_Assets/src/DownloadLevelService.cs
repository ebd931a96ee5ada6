/*
 * Downloads level packages one at a time through coroutines on DownloadFile._Instance. Background
 * work pops the head of waitList, downloads it with DownloadRes and then chains to the next entry
 * until the list is empty. Download, used when entering a level, first stops everything and clears
 * the list. DownloadRes polls the handler each frame, restarts the request when the ReloadDownload
 * message arrives, and records the finished state in LevelResService before calling onEnd.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡资源下载服务：后台按顺序下载关卡资源包，进入关卡时的下载也由它完成。
/// 同一时间只下载一个资源包，下载完成后保存状态到 LevelRes.txt
/// </summary>
public class DownloadLevelService
{
    private static DownloadLevelService instance = null;

    /// <summary>
    /// 等待后台下载的资源列表
    /// </summary>
    private List<LocalLevelResInfo> waitList = new List<LocalLevelResInfo>();

    private Coroutine curDownload;

    private bool isDownloading = false;

    /// <summary>
    /// 网络恢复后重新发起当前的下载
    /// </summary>
    private bool reload = false;

    public DownloadLevelService()
    {
        Messenger.AddListener(MsgConst.ReloadDownload, ReloadDownload);
    }

    public static DownloadLevelService getInstance()
    {
        if (instance == null)
        {
            instance = new DownloadLevelService();
        }
        return instance;
    }

    /// <summary>
    /// 后台下载是否正在进行
    /// </summary>
    public bool IsDownloading
    {
        get { return isDownloading; }
    }

    /// <summary>
    /// 资源包的保存路径，例如 Levels/Level5.zip，解压后的目录在它旁边
    /// </summary>
    public string GetFilePath(LocalLevelResInfo resInfo)
    {
        // For example, a type path of "Levels/" and an identify of "Level5" give
        // "Levels/Level5.zip".
        return LevelResService.getInstance().GetLevelResPath(resInfo.ResType) + resInfo.LevelIdentify + ".zip";
    }

    /// <summary>
    /// 加入后台下载列表，已在列表中的资源不重复加入
    /// </summary>
    public void AddItem(LocalLevelResInfo resInfo)
    {
        // Duplicates are judged by ResId only. The package being downloaded has already left the
        // list, so it can be added again.
        foreach (var item in waitList)
        {
            if (item.ResId == resInfo.ResId)
            {
                return;
            }
        }
        waitList.Add(resInfo);
    }

    /// <summary>
    /// 开始后台下载
    /// </summary>
    public void StartDownload()
    {
        // A second call while the chain runs does nothing. DownloadNext clears the flag itself
        // once the list is empty.
        if (isDownloading)
        {
            return;
        }
        isDownloading = true;
        DownloadNext();
    }

    /// <summary>
    /// 停止所有下载并清空后台下载列表，已下载的部分留给下次续传
    /// </summary>
    public void StopDownload()
    {
        isDownloading = false;
        waitList.Clear();
        if (curDownload != null)
        {
            // Stopping the coroutine means its onEnd is never called, so a background chain ends
            // here and does not move on.
            DownloadFile._Instance.StopCoroutine(curDownload);
            curDownload = null;
        }
        DownloadFile._Instance.StopDownload();
    }

    /// <summary>
    /// 立即下载一个资源包（进入关卡时），会先停止正在进行的下载。
    /// onEnd 的参数为 null 表示成功，否则为错误信息
    /// </summary>
    public void Download(LocalLevelResInfo resInfo, Action<float> onProgress, Action<string> onEnd)
    {
        // Because this also empties waitList and clears isDownloading, background work resumes
        // only after AddItem and StartDownload are called again.
        StopDownload();
        curDownload = DownloadFile._Instance.StartCoroutine(DownloadRes(resInfo, onProgress, onEnd));
    }

    private void DownloadNext()
    {
        if (waitList.Count == 0)
        {
            isDownloading = false;
            return;
        }
        LocalLevelResInfo resInfo = waitList[0];
        waitList.RemoveAt(0);
        // The end message is ignored, so a failed package is skipped and not queued again.
        curDownload = DownloadFile._Instance.StartCoroutine(DownloadRes(resInfo, null, (msg) => DownloadNext()));
    }

    private void ReloadDownload()
    {
        reload = true;
    }

    private IEnumerator DownloadRes(LocalLevelResInfo resInfo, Action<float> onProgress, Action<string> onEnd)
    {
        _DownloadHandler handler = null;
        // A reload request left over from an earlier download is dropped; the first pass starts
        // the request anyway.
        reload = false;
        // The loop checks once per frame, after reporting progress, until the handler is complete.
        // A reload restarts the request inside this same loop.
        while (handler == null || !handler.IsComplete)
        {
            if (handler == null || reload)
            {
                // A request that failed stays listed in DownloadFile, so it is cleared before the
                // download starts again from the bytes already saved.
                reload = false;
                DownloadFile._Instance.StopDownload();
                try
                {
                    handler = DownloadFile._Instance.StartDownload(resInfo.LevelFile, GetFilePath(resInfo));
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    resInfo.DownloadErrNum++;
                    LevelResService.getInstance().SaveConfig();
                    curDownload = null;
                    // When CheckDiskFullException returns null, the generic retry message is used.
                    onEnd(FileUtil.CheckDiskFullException(e) ?? "下载关卡资源失败，请稍后重试");
                    yield break;
                }
            }
            if (onProgress != null)
            {
                onProgress(handler.Progress);
            }
            yield return null;
        }

        resInfo.DownloadStatus = DownloadStatus.DownloadComplete;
        resInfo.LocalVersion = resInfo.Version;
        // The fresh zip is marked as not yet unpacked.
        resInfo.IsUnZiped = false;
        LevelResService.getInstance().SaveConfig();
        // This is cleared before onEnd because a background onEnd starts the next download and
        // stores its coroutine here; clearing it afterwards would lose that reference.
        curDownload = null;
        onEnd(null);
    }
}
