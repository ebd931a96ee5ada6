/*
 * Maps a JSON reply into a user ID and an order number; the user ID is read from the "memberid"
 * key, not "id".
 */
using LitJson;

/// <summary>
/// ApplePay 订单信息
/// </summary>
public class ApplePayInfo : IApiModel
{
    public string  UserId;//用户ID
    public string OutTradeNo;//商户订单号
  
    public void JsonMap(LitJson.JsonData data)
    {   
        this.UserId =JsonDataConverter.GetString(data, "memberid");
        this.OutTradeNo = JsonDataConverter.GetString(data, "out_trade_no");
    }
}
