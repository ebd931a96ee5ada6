using System;
using LitJson;
public class VersionInfo : IApiModel {

	/// <summary>
	/// 版本
	/// </summary>
	public float Version;

	/// <summary>
	/// 升级内容
	/// </summary>
	public string Content; 

	/// <summary>
	/// 下载URL地址
	/// </summary>
	public string Url; 

	/// <summary>
	/// 是否强制更新
	/// </summary>
	public bool IsForce; 

	public void JsonMap(LitJson.JsonData data)
	{
		// Parsed as a float, so versions compare numerically and a missing field gives 0.
		this.Version = JsonDataConverter.GetFloat(data, "version", 0.0f);
		this.Content = JsonDataConverter.GetString(data, "content");
		this.Url = JsonDataConverter.GetString(data, "file_url");
		this.IsForce = JsonDataConverter.GetBool(data, "force_update", false);
	}
}
