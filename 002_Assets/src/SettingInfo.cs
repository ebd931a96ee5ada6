/*
 * Reads the auditing flag, payment type and price from the "auditing", "payment_type" and
 * "vip_price" keys of the settings reply, each call given 0 as its final argument.
 */
using LitJson;

// 应用服务器配置信息
public class SettingInfo : IApiModel
{
    // 1为审核状态，0为非审核状态，该参数影响部分弹窗内容
    public int Auditing;
    
    /// <summary>
    /// 学费支付类型(0:免费,1:苹果绑定支付,2:苹果单独支付)
    /// </summary>
    public int PaymentType;
    
    /// <summary>
    /// 课程价格
    /// </summary>
    public float VipPrice;
	public void JsonMap(JsonData data)
    {
        this.Auditing = JsonDataConverter.GetInt(data, "auditing", 0);
        this.PaymentType = JsonDataConverter.GetInt(data, "payment_type", 0);
        this.VipPrice = JsonDataConverter.GetFloat(data, "vip_price", 0);
    }
}
