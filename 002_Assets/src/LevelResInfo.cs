/*
 * LevelResInfo maps the server's description of one level resource package. LocalLevelResInfo adds
 * serializable local download state to it and derives the level's folder name.
 */
using System;
using LitJson;

public class LevelResInfo : IApiModel
{
    public string ResId; //资源包ID
    public int LevelId; //关卡ID
    public string Version; //资源版本
    public string LevelName; //关卡名称
    public LevelResType ResType;
    public string LevelFile; //十六进制资源
    
    public void JsonMap(LitJson.JsonData data)
    {
        this.ResId = JsonDataConverter.GetString(data, "resid");
        this.LevelId = JsonDataConverter.GetInt(data, "scene_id", 0);
        this.Version = JsonDataConverter.GetString(data, "version");
        this.LevelName = JsonDataConverter.GetString(data, "scene_name");
        // Only the exact strings "game" and "video" are matched; any other value leaves ResType
        // unchanged, which on a fresh object is the enum's default.
        switch (JsonDataConverter.GetString(data, "type"))
        {
            case "game":
                this.ResType = LevelResType.Game;
                break;
            case "video":
                this.ResType = LevelResType.Video;
                break;
        }
        this.LevelFile = JsonDataConverter.GetString(data, "file");
    }
}

[Serializable]
public class LocalLevelResInfo :LevelResInfo
{
    /// <summary>
    /// 本地资源版本
    /// 
    /// 资源下载成功之后，版本号与远程一至
    /// </summary>
    public string LocalVersion;//本地意见更新
    public DownloadStatus DownloadStatus; //资源下载状态
    public int DownloadErrNum;//下载失败次数
    public bool IsUnZiped; //文件是否已解压
    public bool UpdateLevel;//更新标识
    public bool IsNoBgDownload;//是否为后台下载
  
    /// <summary>
    /// 关卡资源标识
    /// </summary>
    public string LevelIdentify
    {
        // Computed on every read: for example, LevelId 12 gives "Level12". CacheItem appends it to
        // the resource path to find the unpacked folder.
        get { return "Level" + LevelId; }
    }
}
