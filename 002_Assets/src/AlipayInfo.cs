/*
 * Reads an order number and a pay parameter string from the JSON reply's "out_trade_no" and
 * "response" keys.
 */
using LitJson;

// 支付宝支付信息
public class AlipayInfo : IApiModel
{
    public string OutTradeNo;
    public string PayParam;

	public void JsonMap(JsonData data)
    {
        this.OutTradeNo = JsonDataConverter.GetString(data, "out_trade_no");
        this.PayParam = JsonDataConverter.GetString(data, "response");
    }
}
