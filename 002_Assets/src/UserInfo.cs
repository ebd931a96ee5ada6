/*
 * Maps the user reply: identity, profile, token, membership and guest flags, gender, phone, medal
 * and certification. JsonMap does not set LearningProgress.
 */
using LitJson;

public class UserInfo : IApiModel {
    public int UserId;
    public string NickName;
	public string Avatar;
	public string UserToken;
	public bool IsVip;
	public bool IsShareVip;
    public bool IsGuestUser;//是否为游客
	public int Gender;
    public string Mobile;
    public int LearningProgress; //学习进度
    public int Medal;    //奖状
    public int Certification;    // 1 once real-name certified

	public void JsonMap(LitJson.JsonData data)
	{
		this.UserId = JsonDataConverter.GetInt(data, "id", 0);
		this.NickName = JsonDataConverter.GetString(data, "nickname");
		this.Avatar = JsonDataConverter.GetString(data, "avatar");
		// Membership.UserToken returns this token first, ahead of any token saved in PlayerPrefs.
		this.UserToken = JsonDataConverter.GetString(data, "token");
		this.IsVip = JsonDataConverter.GetBool(data, "vip", false);
        // IsShareVip comes from the "share_discount" key, and Gender below comes from "sex".
        this.IsShareVip = JsonDataConverter.GetBool(data, "share_discount", false);
        this.IsGuestUser = JsonDataConverter.GetBool(data, "guest", false);
		this.Gender = JsonDataConverter.GetInt(data, "sex", 0);
        this.Mobile=JsonDataConverter.GetString(data,"mobile");
        this.Medal = JsonDataConverter.GetInt(data, "medal", 0);
        this.Certification = JsonDataConverter.GetInt(data, "certification", 0);
       
	}   
}
