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
        manager.StartCoroutine(new UserApi().WeiXinLogin("unionid=" + Guid.NewGuid().ToString("N"), (ok, msg, info) => user = info));
        Assert.True(EngineDriver.RunUntil(() => user != null));
        Membership.Instance.CurLoginUser = user;
        PlayerPrefs.SetInt(UserDefaultKey.UserId, user.UserId);
        PlayerPrefs.SetString(UserDefaultKey.UserToken, user.UserToken);

        Scenes.Make("CanvasPopup");
        Scenes.Ui<AudioSource>("AudioEffect", null);
        Scenes.Ui<AudioSource>("AudioDub", null);
        GameObject root = Scenes.Make("CanvasMain", null, false);
        root.AddComponent<RectTransform>();
        CanvasMain main = root.AddComponent<CanvasMain>();
        main.btnVip = Scenes.Ui<Image>("btnVip", root.transform).gameObject;
        main.imgUserVip = Scenes.Ui<Image>("imgUserVip", root.transform);
        main.textUserId = Scenes.Ui<Text>("textUserId", root.transform);
        main.textUserLesson = Scenes.Ui<Text>("textUserLesson", root.transform);
        root.SetActive(true);
        EngineDriver.Run(0.5f);
        return main;
    }

    public static string Message()
    {
        return GameManager.Instance.transform.Find("PanelMessage/textMsg").GetComponent<Text>().text;
    }
}

public class SettingsTests
{
    /// <summary>CanvasMain's setting button, the gate, then the Setting popup's basic tab.</summary>
    static SettingBasic OpenSettings()
    {
        CanvasMain main = MainScreen.Make();
        GameObject prefab = EngineDriver.CreatePrefab("Prefabs/setting/Setting");
        prefab.AddComponent<RectTransform>();
        prefab.AddComponent<Setting>();
        GameObject panel = Scenes.Make("PanelBasic", prefab.transform);
        SettingBasic basic = panel.AddComponent<SettingBasic>();
        basic.rest0 = Scenes.Ui<Image>("rest0", panel.transform).gameObject;
        basic.rest1 = Scenes.Ui<Image>("rest1", panel.transform).gameObject;
        basic.rest2 = Scenes.Ui<Image>("rest2", panel.transform).gameObject;
        basic.rest3 = Scenes.Ui<Image>("rest3", panel.transform).gameObject;
        basic.btnMobile = Scenes.Ui<Image>("btnMobile", panel.transform).gameObject;
        basic.textMobile = Scenes.Ui<Text>("textMobile", panel.transform).gameObject;
        main.OnClickSetting();
        OverlayTests.AnswerGate(true);
        return GameObject.Find("PanelBasic").GetComponent<SettingBasic>();
    }

    [Fact]
    public void RestMinutesChosenInSettingsStartTheRestAfterThatPlayTime()
    {
        SettingBasic basic = OpenSettings();
        EngineDriver.CreatePrefab("Prefabs/main/PanelRest").AddComponent<RectTransform>();
        basic.ClickRest(30);
        PlayerPrefs.SetFloat(UserDefaultKey.TotalPlayTime, 30 * 60f);
        EngineDriver.Run(1.1f);
        Assert.Equal(1, PlayerPrefs.GetInt(UserDefaultKey.InRest));
    }

    [Fact]
    public void BindingAPhoneTakesItsSmsCodeAndRefusesAWrongOne()
    {
        SettingBasic basic = OpenSettings();
        GameObject prefab = EngineDriver.CreatePrefab("Prefabs/setting/PanelBindMobile");
        prefab.AddComponent<RectTransform>();
        MobileBinding binding = prefab.AddComponent<MobileBinding>();
        binding.inputMobile = Scenes.Ui<InputField>("inputMobile", prefab.transform);
        binding.inputCaptcha = Scenes.Ui<InputField>("inputCaptcha", prefab.transform);
        binding.btnCaptcha = Scenes.Ui<Button>("btnCaptcha", prefab.transform).gameObject;
        binding.btnCaptcha.AddComponent<Image>();
        Scenes.Make("Text", binding.btnCaptcha.transform);
        binding.countdown = Scenes.Ui<Text>("countdown", binding.btnCaptcha.transform, false).gameObject;
        basic.ClickBindMobile();
        EngineDriver.Step();
        binding = GameObject.Find("PanelBindMobile(Clone)").GetComponent<MobileBinding>();
        int id = Membership.Instance.UserId;
        string mobile = "139" + new System.Random().Next(10000000, 99999999);

        binding.inputMobile.text = mobile;
        binding.onClickCaptcha();
        Assert.True(EngineDriver.RunUntil(() => TestGame.Server.LastSmsCode(mobile) != null));
        binding.inputCaptcha.text = TestGame.Server.LastSmsCode(mobile) + "0";
        binding.onBindingMobile();
        Assert.True(EngineDriver.RunUntil(() => MainScreen.Message() == "验证码错误"));
        Assert.Equal("", TestGame.Server.GetMember(id).Mobile);

        binding.inputCaptcha.text = TestGame.Server.LastSmsCode(mobile);
        binding.onBindingMobile();
        Assert.True(EngineDriver.RunUntil(() => MainScreen.Message() == "手机号码绑定成功"));
        Assert.Equal(mobile, TestGame.Server.GetMember(id).Mobile);
        Assert.Equal(mobile, basic.textMobile.GetComponent<Text>().text);
        Assert.True(basic.textMobile.activeSelf);
    }

    [Fact]
    public void CertificationIsSentAndStored()
    {
        MainScreen.Make();
        GameObject go = Scenes.Make("PanelCertification", null, false);
        Certification certification = go.AddComponent<Certification>();
        certification.imgMsg = Scenes.Make("imgMsg", go.transform, false);
        certification.textMsg = Scenes.Ui<Text>("textMsg", certification.imgMsg.transform);
        certification.inputName = Scenes.Ui<InputField>("inputName", go.transform);
        certification.inputNum = Scenes.Ui<InputField>("inputNum", go.transform);
        certification.userId = Membership.Instance.UserId;
        go.SetActive(true);

        certification.inputName.text = "张三";
        certification.inputNum.text = "11010519491231002X";
        certification.ClickSave();
        Assert.True(EngineDriver.RunUntil(() => certification.imgMsg.activeSelf));
        Assert.Equal("认证成功", certification.textMsg.text);
        ApiServer.Member member = TestGame.Server.GetMember(certification.userId);
        Assert.Equal(1, member.Certification);
        Assert.Equal("张三", member.RealName);
        Assert.Equal(1, Membership.Instance.CurLoginUser.Certification);
    }

    [Fact]
    public void AccountDeletionLogsOut()
    {
        MainScreen.Make();
        Scenes.Make("PanelZhuXiao").AddComponent<ZhuXiao>().ClickZhuXiao();
        Assert.True(EngineDriver.RunUntil(() => EngineDriver.ActiveSceneName == "Login"));
        Assert.Null(Membership.Instance.CurLoginUser);
        Assert.Equal(0, PlayerPrefs.GetInt(UserDefaultKey.UserId));
        Assert.Equal("", PlayerPrefs.GetString(UserDefaultKey.UserToken));
    }

    [Fact]
    public void AgreeingToPrivacyStoresTheConsentAndAsksForPermissions()
    {
        TestGame.Reset();
        GameObject canvas = Scenes.Make("CanvasLogin");
        GameObject page = EngineDriver.CreatePrefab("Prefabs/main/PanelPrivacy");
        page.AddComponent<RectTransform>();
        page.AddComponent<PrivacyBehaviour>().webView = page.AddComponent<UniWebView>();
        PrivacyBegin begin = Scenes.Make("PanelPrivacyBegin", canvas.transform).AddComponent<PrivacyBegin>();
        bool agreed = false;
        begin.actionAgree = () => agreed = true;

        begin.ClickOpenPrivacy();
        EngineDriver.Step();
        Assert.EndsWith("privacy_app.html", canvas.transform.Find("PanelPrivacy(Clone)").GetComponent<UniWebView>().url);
        begin.ClickAgree();
        Assert.True(agreed);
        Assert.Equal(1, PlayerPrefs.GetInt(UserDefaultKey.AgreePrivacy));
        Assert.Equal("1", PlayerPrefs.GetString(UserDefaultKey.AgreeAndroidPrivacy));
        Assert.Equal("currentActivity.ApplyPermissions()", AndroidJavaObject.Calls[AndroidJavaObject.Calls.Count - 1]);
    }

    class QuitWatch : MonoBehaviour
    {
        public bool quit;

        void OnApplicationQuit()
        {
            quit = true;
        }
    }

    [Fact]
    public void RejectingPrivacyQuits()
    {
        TestGame.Reset();
        QuitWatch watch = Scenes.Make("QuitWatch").AddComponent<QuitWatch>();
        Scenes.Make("PanelPrivacyBegin").AddComponent<PrivacyBegin>().ClickReject();
        Assert.True(watch.quit);
        Assert.Equal(0, PlayerPrefs.GetInt(UserDefaultKey.AgreePrivacy, -1));
    }

    [Fact]
    public void AvatarIsFetchedOnceThenReadFromItsCache()
    {
        TestGame.Reset();
        string file = "avatar-" + Guid.NewGuid().ToString("N") + ".zip";
        string path = Path.Combine(TestGame.PackagesDir, file);
        File.WriteAllBytes(path, new Texture2D(3, 5).EncodeToPNG());
        string url = TestGame.Server.BaseUrl + "res/file/" + file;
        Image first = Scenes.Ui<Image>("imgPortrait", null);
        Image second = Scenes.Ui<Image>("imgPortrait2", null);

        UserService.GetInstance().DisplayPortrait(false, url, first);
        Assert.True(EngineDriver.RunUntil(() => first.sprite != null));
        File.Delete(path);
        UserService.GetInstance().DisplayPortrait(false, url, second);
        Assert.True(EngineDriver.RunUntil(() => second.sprite != null));
        Assert.Equal(5, second.sprite.texture.height);
    }
}
