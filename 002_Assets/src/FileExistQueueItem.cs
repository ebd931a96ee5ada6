/*
 * Checks that one unpacked file of a level exists, using the video path or the game resource path.
 * If it is found, OnComplete is raised. If not, the level is reset to waiting for download and not
 * unpacked, LevelResService saves its config, and OnException asks the user to enter the level
 * again.
 */
using System.IO;

/// <summary>
/// 检查关卡资源中的文件（例如首场景 scene_1）是否存在，不存在时结束队列
/// </summary>
public class FileExistQueueItem : IQueueItem
{
    public event ItemCompleteHandler OnComplete;
    public event ItemCompleteHandler OnException;

    private LocalLevelResInfo resInfo;
    private bool isVideo;
    private string fileName;

    public FileExistQueueItem(LocalLevelResInfo resInfo, bool isVideo, string fileName)
    {
        this.resInfo = resInfo;
        this.isVideo = isVideo;
        this.fileName = fileName;
    }

    public bool CanSkipException
    {
        get { return false; }
    }

    public void Begin()
    {
        string path;
        if (isVideo)
        {
            path = LevelResService.getInstance().GetVideoPath(resInfo.LevelId, fileName);
        }
        else
        {
            path = LevelResService.getInstance().GetResourcePath(resInfo.LevelId, LevelResType.Game, fileName);
        }
        if (File.Exists(path))
        {
            if (OnComplete != null)
            {
                OnComplete(this, new MsgEventArgs(string.Empty));
            }
            return;
        }
        // The unpacked files are incomplete, so the package is downloaded and unpacked again on
        // the next entry.
        resInfo.DownloadStatus = DownloadStatus.WaitDownload;
        resInfo.IsUnZiped = false;
        LevelResService.getInstance().SaveConfig();
        if (OnException != null)
        {
            OnException(this, new MsgEventArgs("关卡资源文件不完整，请重新进入关卡下载"));
        }
    }

    /// <summary>
    /// Begin finishes synchronously, so there is nothing to stop.
    /// </summary>
    public void Stop()
    {
    }
}
