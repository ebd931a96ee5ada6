/*
 * Maps an order-check reply: order and member IDs, paid amount, discount, pay type, status and a
 * scan-pay flag.
 */
using LitJson;


public class CheckOrderInfo : IApiModel 
{
	public string OrderId;
	public string UserId;
	public float Amount;
	public float Discount;
	public string PayType;
	public int Status; //订单状态，0待支付，1已支付
    public bool ScanPay;
	public void JsonMap (JsonData jsonData)
	{   
		this.OrderId = JsonDataConverter.GetString (jsonData, "orderid");
		this.UserId = JsonDataConverter.GetString (jsonData, "memberid");
		// The amount comes from the "pay" key, and the user ID above comes from "memberid" rather
		// than "id".
		this.Amount = JsonDataConverter.GetFloat (jsonData, "pay", 0);
		this.Discount = JsonDataConverter.GetFloat (jsonData, "discount", 0);
		this.PayType = JsonDataConverter.GetString (jsonData, "paytype");
		this.Status = JsonDataConverter.GetInt (jsonData, "status", 0);
        this.ScanPay = JsonDataConverter.GetBool(jsonData, "scan", false);
	} 
}
