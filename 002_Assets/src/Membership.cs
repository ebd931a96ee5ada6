/*
 * Holds the signed-in user in a lazily created single instance, and derives UserId and UserToken
 * from it. LoginOut and ZhuXiao both clear the session and the saved ID and token, destroy the
 * GameManager instance and load the Login scene. A per-user PlayerPrefs key records the day a new
 * level was played.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Membership {
	private static Membership _instance = null;
    public bool IsLogin;
    public UserInfo CurLoginUser;
    private int playNewLevelDay;//玩新关卡
    
    /// <summary>
    /// 构造函数
    /// </summary>
    public Membership() {
    }

    public static Membership GetInstance() {
        return Instance;
    }

    /// <summary>
    /// 获取Service实例
    /// </summary>
    public static Membership Instance {
        // The instance is built and Init is run on first access; Init's result is ignored.
        get {
            if (_instance == null) {
                _instance = new Membership ();
                _instance.Init ();
            }
            return _instance;
        }
    }

    public bool Init () {
      	return true;
	}

    /// <summary>
    /// 获取用户id
    /// </summary>
    public int UserId {
        // Gives 0 when nobody is signed in; this value also forms the key suffix used by the
        // new-level day methods.
        get { return CurLoginUser == null ? 0 : CurLoginUser.UserId; }
    }
   
    /// <summary>
    /// 获取用户令牌
    /// </summary>
    public string UserToken {
        get {
            // Falls back to the saved token, so a token can be returned before CurLoginUser is
            // set; gives an empty string when none is saved.
            if (CurLoginUser != null && !string.IsNullOrEmpty(CurLoginUser.UserToken)) {
                return CurLoginUser.UserToken;
            }
            return PlayerPrefs.GetString(UserDefaultKey.UserToken, string.Empty);
        }
    }

    /// <summary>
    /// 退出
    /// </summary>
    public void LoginOut() {
        // The reset runs only if the confirm box invokes this callback.
        GameManager.Instance.ShowConfirmBox("确定要退出登录吗？", () => {
            IsLogin = false;
            CurLoginUser = null;
            PlayerPrefs.SetInt(UserDefaultKey.UserId, 0);
            PlayerPrefs.SetString(UserDefaultKey.UserToken, string.Empty);
            GameManager.DestroyInstance();
            SceneManager.LoadScene("Login");
        });
    }

    /// <summary>
    /// Account deletion confirmed in the ZhuXiao dialog: the session and the saved log-in end at
    /// once, as after LoginOut.
    /// </summary>
    public void ZhuXiao() {
        // Unlike LoginOut, no confirmation is asked before the reset.
        IsLogin = false;
        CurLoginUser = null;
        PlayerPrefs.SetInt(UserDefaultKey.UserId, 0);
        PlayerPrefs.SetString(UserDefaultKey.UserToken, string.Empty);
        GameManager.DestroyInstance();
        SceneManager.LoadScene("Login");
    }

    public void SetPlayNewLevelDay() {
        playNewLevelDay = System.DateTime.Now.DayOfYear;
        PlayerPrefs.SetInt(UserDefaultKey.PlayNewLevelDay + UserId, playNewLevelDay);
    }

    public bool IsPlayNewLevel() {
        // A missing key reads as 0, which never equals DayOfYear (1 to 366), so a user with no
        // stored day gets false.
        playNewLevelDay = PlayerPrefs.GetInt(UserDefaultKey.PlayNewLevelDay + UserId);
        if (playNewLevelDay == System.DateTime.Now.DayOfYear) {
            return true;
        }
        return false;
    }
}
