/*
 * Maps a payment order reply: app and partner IDs, prepay ID, nonce, timestamp, signature, total
 * fee, order number, trade type and body, each from its own lower-case key.
 */
using LitJson;

// Wechat支付平台支付信息
public class WechatPayInfo: IApiModel
{
	public string Appid;
	public string PartnerId;
	public string PrepayId;
	public string Noncestr;
	public int Timestamp;
	public string Sign;
	public float TotalFee;
	public string OutTradeNo;
	public string TradeType;
    public string Body;
	public void JsonMap(LitJson.JsonData data)
	{
		this.Appid = JsonDataConverter.GetString(data, "appid");
		this.PartnerId = JsonDataConverter.GetString(data, "partnerid");
		this.PrepayId = JsonDataConverter.GetString(data, "prepayid");
		this.Noncestr = JsonDataConverter.GetString(data, "noncestr");
		// Timestamp is read as an int and TotalFee as a float, each call given 0 as its final
		// argument.
		this.Timestamp = JsonDataConverter.GetInt(data, "timestamp", 0);
		this.Sign = JsonDataConverter.GetString(data, "sign");
		this.TotalFee = JsonDataConverter.GetFloat(data, "total_fee", 0f);
		this.OutTradeNo = JsonDataConverter.GetString(data, "out_trade_no");
		this.TradeType = JsonDataConverter.GetString(data, "trade_type");
        this.Body = JsonDataConverter.GetString(data, "body");
	}
}
