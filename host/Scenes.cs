// The start's scene objects: what the game's scenes would hold, made in code (engine scenes are not
// part of the repository). The tests make the same objects through these methods.
using System;
using DragonBones;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>Registers the scenes the start knows how to make.</summary>
    public static void Register()
    {
        EngineDriver.SceneSetup["Launch"] = MakeLaunch;
        EngineDriver.SceneSetup["Login"] = () => MakeLogin();
    }

    public static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        go.SetActive(active);
        return go;
    }

    public static T Ui<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    public static GameObject Btn(string name, Transform parent, UnityAction onClick, bool active = true)
    {
        GameObject go = Make(name, parent, active);
        go.AddComponent<Image>();
        go.AddComponent<Button>().onClick.AddListener(onClick);
        return go;
    }

    /// <summary>Presses a button the way a tap on it would.</summary>
    public static bool Click(GameObject go)
    {
        Button button = go.GetComponent<Button>();
        if (button == null)
        {
            return false;
        }
        button.OnPointerClick(new PointerEventData(null));
        return true;
    }

    /// <summary>The first scene: the splash armature "qidong", which plays animation "1" once, and Launch.</summary>
    public static void MakeLaunch()
    {
        MakeGameManager();
        GameObject qidong = Make("qidong");
        qidong.AddComponent<UnityArmatureComponent>().animation.Play("1", 1);
        Make("Launch").AddComponent<Launch>();
    }

    /// <summary>The persistent GameManager with the five panels its Awake looks up.</summary>
    public static GameManager MakeGameManager()
    {
        GameObject root = Make("GameManager", null, false);

        GameObject message = Make("PanelMessage", root.transform, false);
        MessageBoxBehaviour box = message.AddComponent<MessageBoxBehaviour>();
        box.Title = Ui<Image>("Title", message.transform).gameObject;
        box.textMsg = Ui<Text>("textMsg", message.transform);
        box.btnCancel = Btn("btnCancel", message.transform, box.OnClickCancel);
        box.btnConfirm = Btn("btnConfirm", message.transform, box.OnClickConfirm);
        box.btnCancel2 = Btn("btnCancel2", message.transform, box.OnClickCancel);

        GameObject loading = Make("PanelLoading", root.transform, false);
        LoadingBehaviour loadingBehaviour = loading.AddComponent<LoadingBehaviour>();
        loadingBehaviour.textTitle = Ui<Text>("textTitle", loading.transform);
        loadingBehaviour.goLoading = Make("goLoading", loading.transform);

        GameObject back = Make("btnGameBack", root.transform, false);
        GameBackBehaviour gameBack = back.AddComponent<GameBackBehaviour>();
        back.AddComponent<Image>();
        back.AddComponent<Button>().onClick.AddListener(gameBack.ClickBtnBack);

        GameObject gate = Make("ParentalgateUI", root.transform, false);
        ParentalgateBehaviour gateBehaviour = gate.AddComponent<ParentalgateBehaviour>();
        gateBehaviour.textQuestion1 = Ui<Text>("textQuestion1", gate.transform);
        gateBehaviour.textQuestion2 = Ui<Text>("textQuestion2", gate.transform);
        gateBehaviour.textAnswer = Ui<Text>("textAnswer", gate.transform);
        for (int i = 0; i <= 9; i++)
        {
            int digit = i;
            Btn("btnAnswer" + digit, gate.transform, () => gateBehaviour.OnClickAnswer(digit));
        }
        Btn("btnClose", gate.transform, gateBehaviour.OnBtnClose);

        GameObject progress = Make("PanelProgress", root.transform, false);
        ProgressBehaviour progressBehaviour = progress.AddComponent<ProgressBehaviour>();
        progressBehaviour.textMsg = Ui<Text>("textMsg", progress.transform);
        progressBehaviour.goProgressBarBg = Make("goProgressBarBg", progress.transform);
        progressBehaviour.imgProgressBar = Ui<Image>("imgProgressBar", progressBehaviour.goProgressBarBg.transform);
        progressBehaviour.goLoading = Make("goLoading", progress.transform);
        Btn("btnCancelProgress", progress.transform, progressBehaviour.ClickBtnCancel);

        MakeRestPrefab();
        GameManager manager = root.AddComponent<GameManager>();
        root.SetActive(true);
        return manager;
    }

    /// <summary>The Login scene: Login with its normal buttons and the phone panel.</summary>
    public static Login MakeLogin()
    {
        GameObject root = Make("Login", null, false);
        Login login = root.AddComponent<Login>();

        login.NormalLogin = Make("NormalLogin", root.transform);
        login.btnWeixin = Btn("btnWeixin", login.NormalLogin.transform, login.ClickWeixin);
        login.btnGuest = Btn("btnGuest", login.NormalLogin.transform, login.ClickGuestLogin);
        login.btnMobile = Btn("btnMobile", login.NormalLogin.transform, login.ClickMobile);

        login.MobileLogin = Make("MobileLogin", root.transform, false);
        MobileLogin mobile = login.MobileLogin.AddComponent<MobileLogin>();
        mobile.inputMobile = Ui<InputField>("inputMobile", login.MobileLogin.transform);
        mobile.inputCaptcha = Ui<InputField>("inputCaptcha", login.MobileLogin.transform);
        mobile.btnVerify = Btn("btnVerify", login.MobileLogin.transform, mobile.onClickCaptcha);
        Ui<Text>("Text", mobile.btnVerify.transform);
        mobile.countdown = Ui<Text>("countdown", mobile.btnVerify.transform, false).gameObject;
        Btn("btnLogin", login.MobileLogin.transform, mobile.onMobileLogin);
        Btn("btnCloseMobile", login.MobileLogin.transform, mobile.onCloseMobileLogin);

        root.SetActive(true);
        return login;
    }

    /// <summary>The rest screen RestService shows under the GameManager: RestBehaviour and its continue button.</summary>
    public static void MakeRestPrefab()
    {
        GameObject panel = EngineDriver.CreatePrefab("Prefabs/main/PanelRest");
        panel.AddComponent<Image>();
        RestBehaviour rest = panel.AddComponent<RestBehaviour>();
        Btn("btnContinue", panel.transform, rest.OnClickCancel);
    }
}
