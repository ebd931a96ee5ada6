/*
 * Runs the login screen: Start starts setup coroutines, tries an automatic login from a stored
 * user ID and token, and wires the MobileLogin panel's callbacks. Guest, mobile, Weixin and token
 * logins all end in LoginSuccess. That stores the user in Membership, saves the ID and token for
 * the next automatic login, syncs study progress from the server and then loads Main.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class Login : MonoBehaviour
{
    public GameObject btnWeixin;
    public GameObject btnGuest;
    public GameObject btnMobile;
    public GameObject NormalLogin;
    public GameObject MobileLogin;

    bool haveThirdLogin = false;
    int isAuditing;

    UserApi userApi;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(CopyFileForAndroid());
        StartCoroutine(AssistService.getInstance().GetServerTime());
        StartCoroutine(AssistService.getInstance().GetSetting());

        this.isAuditing = PlayerPrefs.GetInt(UserDefaultKey.Auditing);

        userApi = new UserApi();

        //自动登录
        string token = PlayerPrefs.GetString(UserDefaultKey.UserToken);
        // Automatic login needs both a non-empty token and a positive user ID; PlayerPrefs.GetInt
        // returns 0 for a missing key, which fails the check.
        if (!string.IsNullOrEmpty(token))
        {
            int userId = PlayerPrefs.GetInt(UserDefaultKey.UserId);
            if (userId > 0)
            {
                GameManager.Instance.ShowLoading("快速登录中...");
                StartCoroutine(userApi.VerifyToken(userId, token, (bool isOk, string msg, UserInfo userInfo) =>
                {
                    GameManager.Instance.HideLoading();
                    if (isOk)
                    {
                        this.LoginSuccess(userInfo);
                    }
                    else
                    {
                        GameManager.Instance.ShowMsg(msg, null, TextAnchor.MiddleCenter, null, null);
                    }
                }));
            }
        }

        ///callback
        MobileLogin panelMobile = this.MobileLogin.GetComponent<MobileLogin>();
        // Mobile logins are finished here rather than in MobileLogin, which only passes the
        // returned UserInfo back.
        panelMobile.MobileLoginCallback = (UserInfo userInfo)=> {
            UserService.GetInstance().SetLoginType(UserService.LoginType.Mobile);
            this.LoginSuccess(userInfo);
        };
        // Closing the mobile panel restores the normal login buttons, reversing ClickMobile.
        panelMobile.CloseMobileCallback = () =>{
            this.MobileLogin.SetActive(false);
            this.NormalLogin.SetActive(true);
        };
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator CopyFileForAndroid()
    {
        // Hands Application.persistentDataPath to the current Android activity's SetSavePath
        // method through the UnityPlayer class.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("SetSavePath", Application.persistentDataPath);
        yield return null;
    }

    public void ClickGuestLogin()
    {
        GameManager.GetInstance().ShowLoading("正在匿名登录");
        StartCoroutine(userApi.GuestLogin((bool isOk,string msg,UserInfo userInfo)=> {
            GameManager.GetInstance().HideLoading();
            if (isOk)
            {
                UserService.GetInstance().SetLoginType(UserService.LoginType.Guest);
                this.LoginSuccess(userInfo);
            }else
            {
                // A failure with an empty message just closes the loading indicator.
                if (!string.IsNullOrEmpty(msg))
                {
                    GameManager.GetInstance().ShowMsg(msg, null, TextAnchor.MiddleCenter, null, null);
                }
            }
        }));
    }

    public void ClickMobile()
    {
        NormalLogin.SetActive(false);
        MobileLogin.SetActive(true);
    }

    public void ClickWeixin()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // Only calls WxLogin on the Android activity; no result is handled here.
        jo.Call("WxLogin");
    }

    public void LoginWeixinCallBack(string data)
    {
        GameManager.GetInstance().ShowLoading("正在微信登录");
        // The data string is passed unchanged to userApi.WeiXinLogin.
        StartCoroutine(userApi.WeiXinLogin(data, (bool isOk, string msg, UserInfo userInfo) =>
        {
            GameManager.GetInstance().HideLoading();
            if (isOk)
            {
                UserService.GetInstance().SetLoginType(UserService.LoginType.WeiXin);
                this.LoginSuccess(userInfo);
            }
            else
            {
                if (!string.IsNullOrEmpty(msg))
                {
                    GameManager.GetInstance().ShowMsg(msg, null, TextAnchor.MiddleCenter, null, null);
                }
            }
        }));
        this.ReleaseWeixinLogin();
    }

    public void LoginWeixinFail(string msg)
    {
        GameManager.Instance.ShowMsg("微信登录失败，错误信息："+msg, null, TextAnchor.MiddleCenter, null, null);
        this.ReleaseWeixinLogin();
    }

    void ReleaseWeixinLogin()
    {

    }

    void LoginSuccess(UserInfo userInfo)
    {
        this.UpdateProgress(userInfo);
    }

    void UpdateProgress(UserInfo userInfo)
    {
        Membership.Instance.IsLogin = true;
        Membership.Instance.CurLoginUser = userInfo;

        // These two keys are what Start reads for the next automatic login.
        PlayerPrefs.SetInt(UserDefaultKey.UserId, userInfo.UserId);
        PlayerPrefs.SetString(UserDefaultKey.UserToken, userInfo.UserToken);
        StudyApi api = new StudyApi();
        GameManager.GetInstance().ShowLoading("同步学习进度信息");
        StartCoroutine(api.GetStudyProgress((bool isOk, string msg, IList<StudyProgressInfo> list, int userId) =>
        {
            // Cloud progress is merged only for a successful, non-null reply that belongs to the
            // user still logged in. Either way the loading indicator is hidden and Main is loaded,
            // so a failed sync does not block entry.
            if(isOk && list != null && userId == Membership.Instance.UserId)
            {
                ProgressService.getInstance().CompareCloudProgress(list);
            }
            GameManager.GetInstance().HideLoading();
            SceneManager.LoadScene("Main");
        }));
    }
}
