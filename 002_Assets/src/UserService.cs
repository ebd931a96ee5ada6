/*
 * A lazily created single instance that shows user portraits and remembers the login type.
 * DisplayPortrait either loads a built-in avatar by index or requests a remote image. SetLoginType
 * keeps the type in memory and in PlayerPrefs. GetLoginTypeImage restores the type from
 * PlayerPrefs when it is unset, then maps it to a sprite path.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserService
{
    public enum LoginType
    {
        /// <summary>
        /// Stored in PlayerPrefs as its integer value (None 0 through Mobile 5), so reordering the
        /// members changes what saved values mean.
        /// </summary>
        None,           //无
        Guest,          //游客登录
        QQ,             //QQ登录
        WeiXin,         //微信
        HuaWei,         //华为
        Mobile          //手机登录
    }

    private static UserService _instance = null;
    private LoginType loginType;//登录类型

    /// <summary>
    /// 构造函数
    /// </summary>
    public UserService()
    {
    }

    public static UserService GetInstance()
    {
        return Instance;
    }


    /// <summary>
    /// 获取实例
    /// </summary>
    public static UserService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UserService();
                _instance.Init();
            }

            return _instance;
        }
    }

    public bool Init()
    {
        return true;
    }

    public void DisplayPortrait(bool isSystemAvatar, string avatar, Image imgPortrait)
    {
        if (isSystemAvatar)
        {
            // The avatar string is turned into an index by DataConverter.ToInt; for example, index
            // 3 loads "Sprites/Avatar/avatar_3".
            SetRecommendPortrait(DataConverter.ToInt(avatar), imgPortrait);
        }
        else
        {
            // An empty custom avatar leaves the image's current sprite in place.
            if (!string.IsNullOrEmpty(avatar))
            {
                AsyncImageBehaviour.GetInstance().SetImage(avatar, imgPortrait);
            }
        }
    }

    //设置推荐头像
    public void SetRecommendPortrait(int index, Image imgPortrait)
    {
        Texture2D texture = Resources.Load<Texture2D>("Sprites/Avatar/avatar_" + index);
        // A missing texture leaves the image unchanged; otherwise the whole texture becomes a
        // sprite with a centered pivot.
        if (texture == null) return;
        Sprite img = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        imgPortrait.sprite = img;
    }

    //设置登录类型
    public void SetLoginType(LoginType type)
    {
        loginType = type;
        PlayerPrefs.SetInt(UserDefaultKey.LoginType, (int)loginType);
    }

    //获取登录类型图标
    public string GetLoginTypeImage()
    {
        if (loginType == LoginType.None)
        {
            // A missing key reads as 0, which is None, and SetLoginType writes that value back.
            int t = PlayerPrefs.GetInt(UserDefaultKey.LoginType, 0);
            SetLoginType((LoginType)t);
        }
        string spriteName = string.Empty;
        switch (loginType)
        {
            case LoginType.Guest:
                spriteName = "Sprites/Main/logintype_guest";
                break;
            case LoginType.QQ:
                spriteName = "Sprites/Main/logintype_qq";
                break;
            case LoginType.WeiXin:
                spriteName = "Sprites/Main/logintype_weixin";
                break;
            case LoginType.HuaWei:
                spriteName = "Sprites/Main/logintype_huawei";
                break;
            case LoginType.Mobile:
                spriteName = "Sprites/Main/logintype_mobile";
                break;
        }
        // Empty when the type is None, so callers get no sprite path.
        return spriteName;
    }
}
