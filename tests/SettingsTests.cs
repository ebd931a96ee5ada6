/*
 * Tests the settings popup and the login screen's privacy prompt. MainScreen builds the main
 * screen with a member signed in through UserApi.WeiXinLogin under a new unionid, saves its id and
 * token to PlayerPrefs and adds CanvasMain. OpenSettings continues from there through the settings
 * button and the parental gate to the basic tab. The facts drive rest minutes, phone binding, a
 * switch widget, certification, account deletion, privacy consent and the avatar cache, checking
 * PlayerPrefs, the test server's member records and the text on screen.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The main screen as the settings and VIP tests need it: GameManager, a member logged in with WeChat data, CanvasMain and its popup canvas.</summary>
static class MainScreen
{
    public static CanvasMain Make()
    {
        TestGame.Reset();
        GameManager manager = Scenes.MakeGameManager();
        UserInfo user = null;
        // A new unionid on each call makes the server create a member of its own.
        manager.StartCoroutine(new UserApi().WeiXinLogin("unionid=" + Guid.NewGuid().ToString("N"), (ok, msg, info) => user = info));
        Assert.True(EngineDriver.RunUntil(() => user != null));
        Membership.Instance.CurLoginUser = user;
        // The credentials are saved as a real login would save them, so AccountDeletionLogsOut can
        // check that they are cleared.
        PlayerPrefs.SetInt(UserDefaultKey.UserId, user.UserId);
        PlayerPrefs.SetString(UserDefaultKey.UserToken, user.UserToken);

        CanvasMain main = Scenes.MakeCanvasMain();
        // Half a second of frames lets CanvasMain finish starting before any button is clicked.
        EngineDriver.Run(0.5f);
        return main;
    }

    /// <summary>A tap on the button, then a frame, in which what it opened starts.</summary>
    public static void Click(string name)
    {
        OverlayTests.Click(name);
        EngineDriver.Step();
    }

    public static string Message()
    {
        // Reads the message text directly, whether or not the box is still shown.
        return GameManager.Instance.transform.Find("PanelMessage/textMsg").GetComponent<Text>().text;
    }
}

public class SettingsTests
{
    /// <summary>CanvasMain's setting button, the gate, then the Setting popup's basic tab.</summary>
    static SettingBasic OpenSettings()
    {
        MainScreen.Make();
        MainScreen.Click("btnSetting");
        OverlayTests.AnswerGate(true);
        return GameObject.Find("PanelBasic").GetComponent<SettingBasic>();
    }

    [Fact]
    public void RestMinutesChosenInSettingsStartTheRestAfterThatPlayTime()
    {
        OpenSettings();
        MainScreen.Click("rest1");
        // After rest1 is chosen, total play time is set to thirty minutes, so the rest check must
        // set InRest within about a second of frames.
        PlayerPrefs.SetFloat(UserDefaultKey.TotalPlayTime, 30 * 60f);
        EngineDriver.Run(1.1f);
        Assert.Equal(1, PlayerPrefs.GetInt(UserDefaultKey.InRest));
    }

    [Fact]
    public void BindingAPhoneTakesItsSmsCodeAndRefusesAWrongOne()
    {
        SettingBasic basic = OpenSettings();
        MainScreen.Click("btnBindMobile");
        MobileBinding binding = GameObject.Find("PanelBindMobile(Clone)").GetComponent<MobileBinding>();
        int id = Membership.Instance.UserId;
        // System.Random is written in full because both System and UnityEngine are imported; its
        // upper bound is excluded.
        string mobile = "139" + new System.Random().Next(10000000, 99999999);

        binding.inputMobile.text = mobile;
        MainScreen.Click("btnCaptcha");
        Assert.True(EngineDriver.RunUntil(() => TestGame.Server.LastSmsCode(mobile) != null));
        // Appending a digit gives a code that cannot match.
        binding.inputCaptcha.text = TestGame.Server.LastSmsCode(mobile) + "0";
        MainScreen.Click("btnBind");
        Assert.True(EngineDriver.RunUntil(() => MainScreen.Message() == "验证码错误"));
        // After the refusal the member still has no mobile number.
        Assert.Equal("", TestGame.Server.GetMember(id).Mobile);

        binding.inputCaptcha.text = TestGame.Server.LastSmsCode(mobile);
        MainScreen.Click("btnBind");
        Assert.True(EngineDriver.RunUntil(() => MainScreen.Message() == "手机号码绑定成功"));
        Assert.Equal(mobile, TestGame.Server.GetMember(id).Mobile);
        // The basic tab shows the bound number and makes its text visible.
        Assert.Equal(mobile, basic.textMobile.GetComponent<Text>().text);
        Assert.True(basic.textMobile.activeSelf);
    }

    [Fact]
    public void ASwitchTurnedOffBeforeItWakesStaysOff()
    {
        TestGame.Reset();
        // The object starts inactive, so IsOn is set before the switch's own start-up code runs on
        // SetActive(true); the off state and its label must survive that start.
        GameObject go = Scenes.Make("switch", null, false);
        SwitchUI switchUI = go.AddComponent<SwitchUI>();
        switchUI.imageSelect = Scenes.Make("imageSelect", go.transform);
        Text text = Scenes.Ui<Text>("Text", switchUI.imageSelect.transform);
        switchUI.IsOn = false;
        go.SetActive(true);
        Assert.False(switchUI.IsOn);
        Assert.Equal("关闭", text.text);
    }

    [Fact]
    public void CertificationIsSentAndStored()
    {
        OpenSettings();
        MainScreen.Click("btnCertification");
        Certification certification = GameObject.Find("PanelCertification").GetComponent<Certification>();
        certification.inputName.text = "张三";
        certification.inputNum.text = "11010519491231002X";
        MainScreen.Click("btnSaveCertification");
        Assert.True(EngineDriver.RunUntil(() => certification.imgMsg.activeSelf));
        Assert.Equal("认证成功", certification.textMsg.text);
        // The server record is found through the id the certification panel holds.
        ApiServer.Member member = TestGame.Server.GetMember(certification.userId);
        Assert.Equal(1, member.Certification);
        Assert.Equal("张三", member.RealName);
        Assert.Equal(1, Membership.Instance.CurLoginUser.Certification);
    }

    [Fact]
    public void AccountDeletionLogsOut()
    {
        OpenSettings();
        MainScreen.Click("btnZhuXiao");
        MainScreen.Click("btnConfirmZhuXiao");
        Assert.True(EngineDriver.RunUntil(() => EngineDriver.ActiveSceneName == "Login"));
        Assert.Null(Membership.Instance.CurLoginUser);
        // Deletion clears the id and token MainScreen saved, as well as the current user.
        Assert.Equal(0, PlayerPrefs.GetInt(UserDefaultKey.UserId));
        Assert.Equal("", PlayerPrefs.GetString(UserDefaultKey.UserToken));
    }

    [Fact]
    public void AgreeingToPrivacyStoresTheConsentAndAsksForPermissions()
    {
        TestGame.Reset();
        Scenes.MakeLogin();
        // One frame lets the login screen start and show its privacy prompt.
        EngineDriver.Step();
        MainScreen.Click("btnPrivacy");
        // The privacy button opens a web view on the privacy page.
        Assert.EndsWith("privacy_app.html", GameObject.Find("CanvasLogin/PanelPrivacy(Clone)").GetComponent<UniWebView>().url);
        MainScreen.Click("btnAgree");
        Assert.Null(GameObject.Find("PanelPrivacyBegin"));
        Assert.Equal(1, PlayerPrefs.GetInt(UserDefaultKey.AgreePrivacy));
        Assert.Equal("1", PlayerPrefs.GetString(UserDefaultKey.AgreeAndroidPrivacy));
        // Agreeing stores both consent flags, and the last native call asks for permissions.
        Assert.Equal("currentActivity.ApplyPermissions()", AndroidJavaObject.Calls[AndroidJavaObject.Calls.Count - 1]);
    }

    [Fact]
    public void RejectingPrivacyQuits()
    {
        TestGame.Reset();
        Scenes.MakeLogin();
        EngineDriver.Step();
        MainScreen.Click("btnReject");
        Assert.True(EngineDriver.QuitRequested);
        // The default of -1 makes this check tell a stored 0 apart from no value at all.
        Assert.Equal(0, PlayerPrefs.GetInt(UserDefaultKey.AgreePrivacy, -1));
    }

    [Fact]
    public void AvatarIsFetchedOnceThenReadFromItsCache()
    {
        TestGame.Reset();
        string file = "avatar-" + Guid.NewGuid().ToString("N") + ".zip";
        string path = Path.Combine(TestGame.PackagesDir, file);
        // A 3-wide, 5-high texture is written as PNG under a fresh name in the folder served under
        // res/file/.
        File.WriteAllBytes(path, new Texture2D(3, 5).EncodeToPNG());
        string url = TestGame.Server.BaseUrl + "res/file/" + file;
        Image first = Scenes.Ui<Image>("imgPortrait", null);
        Image second = Scenes.Ui<Image>("imgPortrait2", null);

        UserService.GetInstance().DisplayPortrait(false, url, first);
        Assert.True(EngineDriver.RunUntil(() => first.sprite != null));
        // Deleting the file means the second display cannot be served by the server, so a height
        // of 5 shows it came from the cache.
        File.Delete(path);
        UserService.GetInstance().DisplayPortrait(false, url, second);
        Assert.True(EngineDriver.RunUntil(() => second.sprite != null));
        Assert.Equal(5, second.sprite.texture.height);
    }
}
