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
        EngineDriver.SceneSetup["Main"] = () => MakeMain();
        EngineDriver.SceneSetup["Loading"] = () => MakeLoading();
        EngineDriver.SceneSetup["Video"] = () => MakeVideo();
        EngineDriver.SceneSetup["Teaching"] = () => MakeTeaching();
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
        Button button = go.GetComponentInChildren<Button>(false);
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

    /// <summary>
    /// The Main scene: the map (Main on "Main Camera", the 40-node level path "Paths", the scroll view with
    /// "levels", the mascot "lele"), the HUD CanvasMain, "CanvasPopup", the two audio sources, and the
    /// prefabs the map loads (level item, win sequence, level lamp, first-launch hint).
    /// </summary>
    public static Main MakeMain()
    {
        MakeMainPrefabs();
        Make("AudioEffect").AddComponent<AudioSource>();
        Make("AudioDub").AddComponent<AudioSource>();

        iTweenPath path = Make("Paths").AddComponent<iTweenPath>();
        for (int i = 0; i < 40; i++)
        {
            path.nodes.Add(new Vector3(i, i % 2 == 0 ? -1f : 1f, 0));
        }

        GameObject camera = Make("Main Camera", null, false);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        Main main = camera.AddComponent<Main>();
        main.lele = Make("lele");
        main.lele.AddComponent<UnityArmatureComponent>();
        main.scrollView = Make("ScrollView");
        main.scrollView.AddComponent<ScrollRect>();
        main.rectViewport = Make("Viewport", main.scrollView.transform).AddComponent<RectTransform>();
        main.rectScrollContent = Make("Content", main.rectViewport).AddComponent<RectTransform>();
        Make("levels", main.rectScrollContent).AddComponent<RectTransform>();

        GameObject canvas = Make("CanvasMain", null, false);
        canvas.AddComponent<RectTransform>();
        CanvasMain canvasMain = canvas.AddComponent<CanvasMain>();
        canvasMain.btnVip = Btn("btnVip", canvas.transform, canvasMain.OnClickVip);
        canvasMain.imgUserVip = Ui<Image>("imgUserVip", canvas.transform);
        canvasMain.textUserId = Ui<Text>("textUserId", canvas.transform);
        canvasMain.textUserLesson = Ui<Text>("textUserLesson", canvas.transform);
        Btn("btnSetting", canvas.transform, canvasMain.OnClickSetting);
        Btn("btnTeaching", canvas.transform, canvasMain.OnClickTeaching);
        Btn("btnWrite", canvas.transform, canvasMain.OnClickWrite);
        Btn("PanelUser", canvas.transform, canvasMain.ClickPanelUser);
        Make("CanvasPopup").AddComponent<RectTransform>();

        canvas.SetActive(true);
        camera.SetActive(true);
        return main;
    }

    /// <summary>The prefabs the Main scene loads from Resources, made once per engine.</summary>
    public static void MakeMainPrefabs()
    {
        if (Resources.Load<GameObject>("Prefabs/main/LevelItem") != null)
        {
            return;
        }
        GameObject item = EngineDriver.CreatePrefab("Prefabs/main/LevelItem");
        item.AddComponent<RectTransform>();
        LevelItem levelItem = item.AddComponent<LevelItem>();
        levelItem.btnLevel = Ui<Button>("btnLevel", item.transform);
        levelItem.btnLevel.gameObject.AddComponent<Image>();
        levelItem.btnLevel.onClick.AddListener(levelItem.ClickItem);
        levelItem.textLevelTitle = Ui<Text>("textLevelTitle", item.transform);
        levelItem.imgLevel = Ui<Image>("imgLevel", item.transform);
        levelItem.stars = Make("stars", item.transform);
        levelItem.imgStarLeft = Ui<Image>("imgStarLeft", levelItem.stars.transform);
        levelItem.imgStarCenter = Ui<Image>("imgStarCenter", levelItem.stars.transform);
        levelItem.imgStarRight = Ui<Image>("imgStarRight", levelItem.stars.transform);

        GameObject complete = EngineDriver.CreatePrefab("Prefabs/main/CompleteLevel");
        Success success = complete.AddComponent<Success>();
        Make("bg", complete.transform);
        success.successLele = Make("successLele", complete.transform);
        success.successLele.AddComponent<UnityArmatureComponent>().animationName = "1";
        success.leftStarAnim = Ui<UnityArmatureComponent>("leftStarAnim", complete.transform).gameObject;
        success.centerStarAnim = Ui<UnityArmatureComponent>("centerStarAnim", complete.transform).gameObject;
        success.rightStarAnim = Ui<UnityArmatureComponent>("rightStarAnim", complete.transform).gameObject;
        success.leftStar = Ui<SpriteRenderer>("leftStar", complete.transform).gameObject;
        success.centerStar = Ui<SpriteRenderer>("centerStar", complete.transform).gameObject;
        success.rightStar = Ui<SpriteRenderer>("rightStar", complete.transform).gameObject;
        success.successStar = Make("successStar", complete.transform);

        GameObject lamp = EngineDriver.CreatePrefab("Prefabs/main/ShowLevelAnim");
        lamp.AddComponent<ShowLevel>().armature = lamp.AddComponent<UnityArmatureComponent>();
        lamp.GetComponent<UnityArmatureComponent>().animationName = "1";

        EngineDriver.CreatePrefab("Prefabs/main/Hint");
    }

    /// <summary>The Loading scene: Loading with its back button, hidden until Loading shows it.</summary>
    public static Loading MakeLoading()
    {
        GameObject root = Make("Loading", null, false);
        Loading loading = root.AddComponent<Loading>();
        loading.btnBack = Btn("btnBack", root.transform, loading.ClickBtnBack, false);
        root.SetActive(true);
        return loading;
    }

    /// <summary>The Video scene: VideoBehaviour, which the phone's player calls back by name.</summary>
    public static VideoBehaviour MakeVideo()
    {
        return Make("Video").AddComponent<VideoBehaviour>();
    }

    /// <summary>The Teaching scene: a button per tutorial of levels 1-3 and the return button.</summary>
    public static Teaching MakeTeaching()
    {
        GameObject root = Make("Teaching", null, false);
        Teaching teaching = root.AddComponent<Teaching>();
        Btn("btnTeaching1", root.transform, teaching.ClickTeaching1);
        Btn("btnTeaching2", root.transform, teaching.ClickTeaching2);
        Btn("btnTeaching3", root.transform, teaching.ClickTeaching3);
        Btn("btnReturn", root.transform, teaching.ClickReturn);
        root.SetActive(true);
        return teaching;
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
