using System;
using System.IO;
using UnityEngine;

/// <summary>
/// 解压已下载的关卡资源包到关卡资源目录（例如 Levels/Level5），已解压的直接完成
/// </summary>
public class UnZipResQueueItem : IQueueItem
{
    public event ItemCompleteHandler OnComplete;
    public event ItemCompleteHandler OnException;

    private LocalLevelResInfo resInfo;
    private bool isVideo;
    /// <summary>
    /// Only stops the events being raised; an unzip already running still finishes and saves.
    /// </summary>
    private bool isStop = false;

    public UnZipResQueueItem(LocalLevelResInfo resInfo, bool isVideo)
    {
        this.resInfo = resInfo;
        this.isVideo = isVideo;
    }

    public bool CanSkipException
    {
        get { return false; }
    }

    public void Begin()
    {
        // Begin again clears an earlier Stop.
        isStop = false;
        if (resInfo.IsUnZiped)
        {
            Complete();
            return;
        }
        string zipPath = DownloadLevelService.getInstance().GetFilePath(resInfo);
        if (!File.Exists(zipPath))
        {
            // Marked for download again, so the next entry fetches the package.
            resInfo.DownloadStatus = DownloadStatus.WaitDownload;
            LevelResService.getInstance().SaveConfig();
            RaiseException("关卡资源不存在，请重新进入关卡下载");
            return;
        }
        string extractPath = LevelResService.getInstance().GetLevelResPath(resInfo.ResType) + resInfo.LevelIdentify;
        // Read on the main thread so the worker only uses these locals.
        bool updateLevel = resInfo.UpdateLevel;
        GameManager.Instance.ShowProgress(isVideo ? "正在解压关卡视频..." : "正在解压关卡资源...", true);
        Loom.RunAsync(() =>
        {
            Exception error = null;
            try
            {
                // An updated level replaces the old files instead of mixing with them.
                if (updateLevel && Directory.Exists(extractPath))
                {
                    Directory.Delete(extractPath, true);
                }
                Directory.CreateDirectory(extractPath);
                FileUtil.Unzip(zipPath, extractPath);
                // The package is deleted only after a full unzip; a failure keeps it but marks it
                // for download.
                File.Delete(zipPath);
            }
            catch (Exception e)
            {
                error = e;
            }
            // Back on the main thread, where resInfo is changed, the config saved and events
            // raised.
            Loom.QueueOnMainThread(() =>
            {
                UnZipEnd(error);
            });
        });
    }

    public void Stop()
    {
        isStop = true;
    }

    private void UnZipEnd(Exception error)
    {
        if (error == null)
        {
            resInfo.IsUnZiped = true;
            resInfo.UpdateLevel = false;
        }
        else
        {
            // A damaged package is downloaded again on the next entry.
            Debug.LogException(error);
            resInfo.DownloadStatus = DownloadStatus.WaitDownload;
        }
        // Saved even after Stop, so the status is kept.
        LevelResService.getInstance().SaveConfig();
        if (isStop)
        {
            return;
        }
        if (error == null)
        {
            Complete();
        }
        else
        {
            // Shows the disk-full message when the error is recognised, otherwise the general one.
            RaiseException(FileUtil.CheckDiskFullException(error) ?? "解压关卡资源失败，请重新进入关卡");
        }
    }

    private void Complete()
    {
        if (OnComplete != null)
        {
            OnComplete(this, new MsgEventArgs(string.Empty));
        }
    }

    private void RaiseException(string msg)
    {
        if (OnException != null)
        {
            OnException(this, new MsgEventArgs(msg));
        }
    }
}
