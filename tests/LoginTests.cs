/*
 * Drives the Login scene end to end against the test server. Most facts reset the game, seed a
 * member with a two-star learn record through direct HTTP calls, open Login, take one login route
 * and then wait for Main with that record loaded from the cloud. Get blocks on the server's JSON
 * reply, so the seeded record exists before the scene starts. Clicks and frame steps come from
 * OverlayTests and EngineDriver. The last facts cover logging out, a refused SMS code, JSON
 * mapping, and how a reply without data or an HTTP error is reported.
 */
using System.Net.Http;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LoginTests
{
    /// <summary>
    /// One client is shared by every fact; the paths are joined to the test server's base URL on
    /// each call.
    /// </summary>
    static readonly HttpClient http = new HttpClient();

    static JsonData Get(string path)
    {
        // GetStringAsync throws on a non-success status, and .Result surfaces that as an
        // exception, so a failed seeding call fails the test here rather than later in the scene.
        return JsonMapper.ToObject(http.GetStringAsync(TestGame.Server.BaseUrl + path).Result);
    }

    /// <summary>Logs the member in on the server and gives it a learn record (level, 2 stars); returns its data.</summary>
    static JsonData Seed(string loginQuery, int level)
    {
        // The login reply's data object carries the member's id and token; SavedTokenLogsInQuickly
        // stores both as saved credentials.
        JsonData member = Get("member/login.html?" + loginQuery)["data"];
        // The record is always stored with two stars, which is the value AssertMainWithCloudLevel
        // later expects to find locally.
        Get("member/submitLearnInfo.html?id=" + member["id"] + "&course=" + level + "&star=2");
        return member;
    }

    static Login OpenLogin()
    {
        Scenes.MakeGameManager();
        SceneManager.LoadScene("Login");
        // A tenth of a second of frames lets the Login object start before it is looked up by
        // name.
        EngineDriver.Run(0.1f);
        return GameObject.Find("Login").GetComponent<Login>();
    }

    static void Type(string name, string text)
    {
        GameObject.Find(name).GetComponent<InputField>().text = text;
    }

    static void AssertMainWithCloudLevel(int level)
    {
        Assert.True(EngineDriver.RunUntil(() => EngineDriver.ActiveSceneName == "Main"));
        // The reset left no local progress, so two stars here shows that the seeded server record
        // was merged into local progress on the way to Main.
        Assert.Equal(2, ProgressService.getInstance().GetProgress(level).Star);
    }

    [Fact]
    public void SavedTokenLogsInQuickly()
    {
        TestGame.Reset();
        JsonData member = Seed("type=weixin&openid=quick-login", 4);
        // With id and token already saved, opening Login is enough to reach Main; no button is
        // clicked.
        PlayerPrefs.SetInt(UserDefaultKey.UserId, (int)member["id"]);
        PlayerPrefs.SetString(UserDefaultKey.UserToken, (string)member["token"]);
        OpenLogin();
        AssertMainWithCloudLevel(4);
    }

    [Fact]
    public void GuestLogsIn()
    {
        TestGame.Reset();
        Seed("type=guest&devid=" + SystemInfo.deviceUniqueIdentifier, 5);
        OpenLogin();
        OverlayTests.Click("btnGuest");
        AssertMainWithCloudLevel(5);
    }

    [Fact]
    public void WeixinDataFromThePhoneLogsIn()
    {
        TestGame.Reset();
        Seed("type=weixin&openid=wx-test", 6);
        Login login = OpenLogin();
        OverlayTests.Click("btnWeixin");
        // AndroidJavaObject records native calls as strings, so the test checks that the phone was
        // asked to log in and then hands back the reply as comma-separated key=value pairs.
        Assert.Contains("currentActivity.WxLogin()", AndroidJavaObject.Calls);
        login.LoginWeixinCallBack("openid=wx-test,nickname=Lele");
        AssertMainWithCloudLevel(6);
    }

    [Fact]
    public void AfterLoggingOutANewLogInReachesMain()
    {
        TestGame.Reset();
        OpenLogin();
        OverlayTests.Click("btnGuest");
        Assert.True(EngineDriver.RunUntil(() => EngineDriver.ActiveSceneName == "Main"));
        // One frame lets Main finish starting before its settings button is clicked.
        EngineDriver.Step();
        OverlayTests.Click("btnSetting");
        // The settings button is guarded by the parental gate, so the logout button appears only
        // after a right answer.
        OverlayTests.AnswerGate(true);
        OverlayTests.Click("btnLoginOut");
        OverlayTests.Click("btnConfirm");
        Assert.True(EngineDriver.RunUntil(() => EngineDriver.ActiveSceneName == "Login"));
        Assert.Null(Membership.Instance.CurLoginUser);
        EngineDriver.Step();
        OverlayTests.Click("btnGuest");
        Assert.True(EngineDriver.RunUntil(() => EngineDriver.ActiveSceneName == "Main"));
        Assert.True(Membership.Instance.CurLoginUser.UserId > 0);
    }

    static void AskCode(string mobile)
    {
        OpenLogin();
        OverlayTests.Click("btnMobile");
        EngineDriver.Step();
        Type("inputMobile", mobile);
        OverlayTests.Click("btnVerify");
        // Polls until the server has issued a code for this number, so the caller can read it
        // straight after.
        Assert.True(EngineDriver.RunUntil(() => TestGame.Server.LastSmsCode(mobile) != null));
    }

    [Fact]
    public void PhoneAndSmsCodeLogIn()
    {
        TestGame.Reset();
        // A code is requested first so the seeded mobile login can use it; AskCode requests again,
        // and the later read takes whichever code the server issued last.
        Get("member/vcode.html?mobile=13800000001");
        Seed("type=mobile&mobile=13800000001&vcode=" + TestGame.Server.LastSmsCode("13800000001"), 7);
        AskCode("13800000001");
        Type("inputCaptcha", TestGame.Server.LastSmsCode("13800000001"));
        OverlayTests.Click("btnLogin");
        AssertMainWithCloudLevel(7);
    }

    [Fact]
    public void WrongSmsCodeIsRefused()
    {
        TestGame.Reset();
        AskCode("13800000002");
        // Appending a digit makes the code one character too long, so it cannot match.
        Type("inputCaptcha", TestGame.Server.LastSmsCode("13800000002") + "9");
        OverlayTests.Click("btnLogin");
        MessageBoxBehaviour box = GameManager.Instance.transform.Find("PanelMessage").GetComponent<MessageBoxBehaviour>();
        Assert.True(EngineDriver.RunUntil(() => box.IsShowMsgBox));
        Assert.Equal("验证码错误", box.textMsg.text);
        // A second after the message the scene is still Login, so the refused login went no
        // further.
        EngineDriver.Run(1);
        Assert.Equal("Login", EngineDriver.ActiveSceneName);
    }

    [Fact]
    public void JsonTrueReadsAsTrue()
    {
        UserInfo info = new UserInfo();
        info.JsonMap(JsonMapper.ToObject("{\"id\":3,\"vip\":true,\"guest\":false}"));
        Assert.True(info.IsVip);
    }

    [Fact]
    public void AReplyWithoutDataOrAnHttpErrorIsAFailure()
    {
        JsonDataHelper helper = new JsonDataHelper();
        // A reply with code 0 but no data field maps to Code -1 for a single model and to an empty
        // Data list for a list.
        Assert.Equal(-1, helper.GetModel<UserInfo>(true, "{\"code\":0}").Code);
        Assert.Empty(helper.GetModelList<StudyProgressInfo>(true, "{\"code\":0}").Data);

        TestGame.Reset();
        GameManager manager = Scenes.MakeGameManager();
        bool? ok = null;
        string text = null;
        // The test server has no handler for this path, so CallAPI reports failure with the status
        // code in its message text.
        manager.StartCoroutine(new NetworkService().CallAPI(AppConst.ApiHost + "member/none.html", (isOk, reply) => { ok = isOk; text = reply; }));
        Assert.True(EngineDriver.RunUntil(() => ok != null));
        Assert.False(ok.Value);
        Assert.Equal("网络连接异常，错误码：404", text);
    }
}
