/// <summary>
/// 资源下载状态（以数值保存在 LevelRes.txt 中）
/// </summary>
public enum DownloadStatus
{
    WaitDownload,       //等待下载
    DownloadComplete    //下载完成
}
