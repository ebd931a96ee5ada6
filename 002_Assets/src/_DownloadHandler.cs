using System.IO;
using UnityEngine.Networking;

/// <summary>
/// 断点续传下载处理：收到的数据追加写入 savePath + ".temp"，下载完成后改名为 savePath
/// </summary>
public class _DownloadHandler : DownloadHandlerScript
{
    private string savePath;
    private string tempPath;
    private FileStream fileStream;
    // 本次请求开始前已下载的长度
    private long beginLength;
    private long downedLength;
    // 文件总长度，收到响应长度后才知道
    private long totalLength;
    private bool isComplete;

    /// <summary>
    /// A 200 KB buffer that Unity fills for each ReceiveData call.
    /// </summary>
    public _DownloadHandler(string savePath) : base(new byte[1024 * 200])
    {
        this.savePath = savePath;
        this.tempPath = savePath + ".temp";
        // Append keeps what an earlier attempt saved, so the request has to ask for the bytes from
        // DownedLength on.
        fileStream = new FileStream(tempPath, FileMode.Append, FileAccess.Write);
        beginLength = fileStream.Length;
        downedLength = beginLength;
    }

    /// <summary>
    /// 已保存在本地的字节数，续传从这里开始
    /// </summary>
    public long DownedLength
    {
        get { return downedLength; }
    }

    public bool IsComplete
    {
        get { return isComplete; }
    }

    public float Progress
    {
        get { return totalLength > 0 ? (float)downedLength / totalLength : 0f; }
    }

    protected override bool ReceiveData(byte[] data, int dataLength)
    {
        if (fileStream == null || data == null || dataLength < 1)
        {
            // Returning false makes Unity stop the download.
            return false;
        }
        fileStream.Write(data, 0, dataLength);
        downedLength += dataLength;
        return true;
    }

    protected override void ReceiveContentLength(int contentLength)
    {
        // The response carries only the remaining part of the file.
        totalLength = beginLength + contentLength;
    }

    protected override void CompleteContent()
    {
        // The temp file is closed first so that it can be moved.
        OnDispose();
        if (File.Exists(savePath))
        {
            // File.Move fails if the target exists, so an old file is removed first.
            File.Delete(savePath);
        }
        File.Move(tempPath, savePath);
        isComplete = true;
    }

    /// <summary>
    /// 关闭临时文件，已下载的部分留给下次续传
    /// </summary>
    public void OnDispose()
    {
        if (fileStream != null)
        {
            fileStream.Close();
            fileStream = null;
        }
    }
}
