/*
 * Reads a user ID from "id" and the membership flag from "vip" in a JSON reply.
 */
using LitJson;

public class CheckVipInfo : IApiModel
{
	public int UserId;
	public bool IsVip;

	public void JsonMap(LitJson.JsonData data)
	{
		this.UserId = JsonDataConverter.GetInt(data, "id", 0);
		this.IsVip = JsonDataConverter.GetBool(data, "vip", false);
	}
}
