/*
 * Same shape as the level resource types but for module packages. It reads different JSON keys
 * ("res_id", "ver") and has no level fields or folder name.
 */
using System;
using LitJson;


public class ModuleResInfo : IApiModel
{
	public string ResId; //资源包ID
	public string Version; //资源版本
	public ModuleResType  ResType;
	public string LevelFile; //十六进制资源
	
	public void JsonMap(LitJson.JsonData data)
	{
		this.ResId = JsonDataConverter.GetString(data, "res_id");
		this.Version = JsonDataConverter.GetString(data, "ver");
		// The match is exact and case-sensitive: only "Write" sets ResType, and any other value
		// leaves it as it was.
		switch (JsonDataConverter.GetString(data, "type"))
		{
		case "Write":
			this.ResType = ModuleResType.Write;
			break;
		}
		this.LevelFile = JsonDataConverter.GetString(data, "file");
	}
}
    
[Serializable]
public class LocalModuleResInfo : ModuleResInfo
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
}
