/*
 * Reads scene and resource timestamps from the "scene" and "res" keys; JsonMap does not fill the
 * two Local fields.
 */
using LitJson;

public class CacheTimeInfo : IApiModel
{
	public long SceneTime;
	public long ResTime;
    public long LocalSceneTime;
	public long LocalResTime;

	public void JsonMap(JsonData jsonData)
	{
		this.SceneTime = JsonDataConverter.GetInt64(jsonData, "scene", 0L);
		this.ResTime = JsonDataConverter.GetInt64(jsonData, "res", 0L);
	}
}
