/// <summary>
/// 进入关卡时下载关卡的游戏或视频资源包，并显示下载进度
/// </summary>
public class DownloadQueueItem : IQueueItem
{
    public event ItemCompleteHandler OnComplete;
    public event ItemCompleteHandler OnException;

    private LocalLevelResInfo resInfo;
    private bool isVideo;
    /// <summary>
    /// Set by Stop so that a late end callback raises no event.
    /// </summary>
    private bool isStop = false;

    public DownloadQueueItem(LocalLevelResInfo resInfo, bool isVideo)
    {
        this.resInfo = resInfo;
        this.isVideo = isVideo;
    }

    public bool CanSkipException
    {
        // Download errors are never skipped, so the queue stops on them.
        get { return false; }
    }

    public void Begin()
    {
        isStop = false;
        // A missing URL fails at once, before the progress screen is shown.
        if (string.IsNullOrEmpty(resInfo.LevelFile))
        {
            RaiseException("未获取到关卡资源的下载地址");
            return;
        }
        GameManager.Instance.ShowProgress(isVideo ? "正在下载关卡视频..." : "正在下载关卡资源...", false);
        GameManager.Instance.UpdateProgress(0);
        // This stops any background downloads and empties their list.
        DownloadLevelService.getInstance().Download(resInfo, OnProgress, OnDownloadEnd);
    }

    public void Stop()
    {
        isStop = true;
        DownloadLevelService.getInstance().StopDownload();
    }

    private void OnProgress(float progress)
    {
        GameManager.Instance.UpdateProgress(progress);
    }

    private void OnDownloadEnd(string errMsg)
    {
        if (isStop)
        {
            return;
        }
        if (errMsg != null)
        {
            RaiseException(errMsg);
            return;
        }
        // Progress is only reported before each frame's wait, so the last value can be below 1
        // when the download finishes; it is set to full here.
        GameManager.Instance.UpdateProgress(1);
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
