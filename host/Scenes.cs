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
        // MakeLaunch returns nothing, so it is stored as it is. The other builders return their
        // main component, so each is wrapped in a lambda that drops that result and fits the same
        // parameterless slot.
        EngineDriver.SceneSetup["Launch"] = MakeLaunch;
        EngineDriver.SceneSetup["Login"] = () => MakeLogin();
        EngineDriver.SceneSetup["Main"] = () => MakeMain();
        EngineDriver.SceneSetup["Loading"] = () => MakeLoading();
        EngineDriver.SceneSetup["Video"] = () => MakeVideo();
        EngineDriver.SceneSetup["Teaching"] = () => MakeTeaching();
    }

    /// <summary>
    /// Builds every scene object in this class. With a parent, the object is attached before its
    /// active flag is set. An object made active under an inactive parent still stays out of the
    /// hierarchy until that parent is switched on.
    /// </summary>
    public static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // Passing false keeps the new object's local position, rotation and scale at their
            // defaults instead of adjusting them to hold a world pose under the parent.
            go.transform.SetParent(parent, false);
        }
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Returns the added component, not the object, so callers that store a GameObject field take
    /// .gameObject from the result.
    /// </summary>
    public static T Ui<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// The Image is added before the Button, and the click handler is wired at once. The GameObject
    /// is returned, so callers that need the Button itself fetch it with GetComponent.
    /// </summary>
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
        // GetComponentInChildren also checks the object itself. With false it skips inactive
        // objects, so pressing a hidden button, or one under a hidden panel, finds nothing and
        // returns false.
        Button button = go.GetComponentInChildren<Button>(false);
        if (button == null)
        {
            return false;
        }
        // A fresh PointerEventData reports the left button, which Button.OnPointerClick requires
        // before it presses. A button that is not interactable still makes this return true,
        // though its onClick is not invoked.
        button.OnPointerClick(new PointerEventData(null));
        return true;
    }

    /// <summary>The first scene: the splash armature "qidong", which plays animation "1" once, and Launch.</summary>
    public static void MakeLaunch()
    {
        // The GameManager is built first, and Launch is added last, after the manager and the
        // splash armature already exist.
        MakeGameManager();
        GameObject qidong = Make("qidong");
        qidong.AddComponent<UnityArmatureComponent>().animation.Play("1", 1);
        Make("Launch").AddComponent<Launch>();
    }

    /// <summary>The persistent GameManager with the five panels its Awake looks up.</summary>
    public static GameManager MakeGameManager()
    {
        // The root starts inactive, so GameManager's Awake is held back until the SetActive(true)
        // at the end. By then all five panels and the rest prefab exist for it to look up.
        GameObject root = Make("GameManager", null, false);

        // Each panel is made inactive under the root, so it stays hidden after the root is
        // switched on. Components on a panel wait to initialise until something activates that
        // panel.
        GameObject message = Make("PanelMessage", root.transform, false);
        MessageBoxBehaviour box = message.AddComponent<MessageBoxBehaviour>();
        box.Title = Ui<Image>("Title", message.transform).gameObject;
        box.textMsg = Ui<Text>("textMsg", message.transform);
        // btnCancel and btnCancel2 both call OnClickCancel; only btnConfirm calls the confirm
        // handler.
        box.btnCancel = Btn("btnCancel", message.transform, box.OnClickCancel);
        box.btnConfirm = Btn("btnConfirm", message.transform, box.OnClickConfirm);
        box.btnCancel2 = Btn("btnCancel2", message.transform, box.OnClickCancel);

        GameObject loading = Make("PanelLoading", root.transform, false);
        LoadingBehaviour loadingBehaviour = loading.AddComponent<LoadingBehaviour>();
        loadingBehaviour.textTitle = Ui<Text>("textTitle", loading.transform);
        loadingBehaviour.goLoading = Make("goLoading", loading.transform);

        // Built by hand instead of with Btn because the click listener belongs to
        // GameBackBehaviour on this same object. That component cannot exist before the object
        // does.
        GameObject back = Make("btnGameBack", root.transform, false);
        GameBackBehaviour gameBack = back.AddComponent<GameBackBehaviour>();
        back.AddComponent<Image>();
        back.AddComponent<Button>().onClick.AddListener(gameBack.ClickBtnBack);

        GameObject gate = Make("ParentalgateUI", root.transform, false);
        ParentalgateBehaviour gateBehaviour = gate.AddComponent<ParentalgateBehaviour>();
        gateBehaviour.textQuestion1 = Ui<Text>("textQuestion1", gate.transform);
        gateBehaviour.textQuestion2 = Ui<Text>("textQuestion2", gate.transform);
        gateBehaviour.textAnswer = Ui<Text>("textAnswer", gate.transform);
        // The bound is inclusive, so ten buttons are made, btnAnswer0 to btnAnswer9.
        for (int i = 0; i <= 9; i++)
        {
            // The copy is needed because a C# for-loop shares one i across all iterations.
            // Capturing i directly would make every button pass 10, the value i has when the loop
            // ends. With the copy, btnAnswer3 passes 3.
            int digit = i;
            Btn("btnAnswer" + digit, gate.transform, () => gateBehaviour.OnClickAnswer(digit));
        }
        Btn("btnClose", gate.transform, gateBehaviour.OnBtnClose);

        GameObject progress = Make("PanelProgress", root.transform, false);
        ProgressBehaviour progressBehaviour = progress.AddComponent<ProgressBehaviour>();
        progressBehaviour.textMsg = Ui<Text>("textMsg", progress.transform);
        progressBehaviour.goProgressBarBg = Make("goProgressBarBg", progress.transform);
        // The bar image is a child of its background object, not of the panel.
        progressBehaviour.imgProgressBar = Ui<Image>("imgProgressBar", progressBehaviour.goProgressBarBg.transform);
        progressBehaviour.goLoading = Make("goLoading", progress.transform);
        Btn("btnCancelProgress", progress.transform, progressBehaviour.ClickBtnCancel);

        // The rest prefab is made before the GameManager component is added and the root
        // activated. Unlike the Login and Main prefab builders, this call has no Resources.Load
        // check in front of it.
        MakeRestPrefab();
        GameManager manager = root.AddComponent<GameManager>();
        root.SetActive(true);
        return manager;
    }

    /// <summary>
    /// The Login scene: Login with its normal buttons and the phone panel, and CanvasLogin with the
    /// first-launch privacy prompt, shown until the phone has the consent. After a log-out, which
    /// destroys the GameManager, the scene makes a new one.
    /// </summary>
    public static Login MakeLogin()
    {
        // A GameManager from an earlier scene is reused. A new one is built only when none exists.
        if (GameManager.Instance == null)
        {
            MakeGameManager();
        }
        // The privacy and terms pages are registered before the Login root exists.
        MakeLoginPrefabs();
        // Same pattern as the manager: Login is added while the root is inactive, every field is
        // filled in, and only then does SetActive(true) start it.
        GameObject root = Make("Login", null, false);
        Login login = root.AddComponent<Login>();

        // NormalLogin is made active, while the phone panel below starts hidden.
        login.NormalLogin = Make("NormalLogin", root.transform);
        login.btnWeixin = Btn("btnWeixin", login.NormalLogin.transform, login.ClickWeixin);
        login.btnGuest = Btn("btnGuest", login.NormalLogin.transform, login.ClickGuestLogin);
        login.btnMobile = Btn("btnMobile", login.NormalLogin.transform, login.ClickMobile);

        login.MobileLogin = Make("MobileLogin", root.transform, false);
        MobileLogin mobile = login.MobileLogin.AddComponent<MobileLogin>();
        mobile.inputMobile = Ui<InputField>("inputMobile", login.MobileLogin.transform);
        mobile.inputCaptcha = Ui<InputField>("inputCaptcha", login.MobileLogin.transform);
        mobile.btnVerify = Btn("btnVerify", login.MobileLogin.transform, mobile.onClickCaptcha);
        // An unnamed label and a hidden countdown text sit inside the verify button. The countdown
        // is stored as a GameObject so it can be shown or hidden.
        Ui<Text>("Text", mobile.btnVerify.transform);
        mobile.countdown = Ui<Text>("countdown", mobile.btnVerify.transform, false).gameObject;
        Btn("btnLogin", login.MobileLogin.transform, mobile.onMobileLogin);
        Btn("btnCloseMobile", login.MobileLogin.transform, mobile.onCloseMobileLogin);

        // CanvasLogin is active from the start and is not stored on Login.
        GameObject canvas = Make("CanvasLogin");
        // Adding a RectTransform replaces the object's plain Transform, so children made under it
        // become UI elements of this canvas.
        canvas.AddComponent<RectTransform>();
        // The prompt starts visible for any stored consent value other than "1", including no
        // value. Once "1" is stored, the next Login scene builds it hidden.
        GameObject prompt = Make("PanelPrivacyBegin", canvas.transform, PlayerPrefs.GetString(UserDefaultKey.AgreeAndroidPrivacy) != "1");
        PrivacyBegin privacy = prompt.AddComponent<PrivacyBegin>();
        Btn("btnAgree", prompt.transform, privacy.ClickAgree);
        Btn("btnReject", prompt.transform, privacy.ClickReject);
        Btn("btnPrivacy", prompt.transform, privacy.ClickOpenPrivacy);
        Btn("btnClient", prompt.transform, privacy.ClickOpenClient);

        root.SetActive(true);
        return login;
    }

    /// <summary>The privacy and terms pages PrivacyBegin opens, made once per engine.</summary>
    public static void MakeLoginPrefabs()
    {
        // The check only looks for PanelPrivacy, the first page made below. Both pages are made in
        // the same pass, so finding one means the other was made too.
        if (Resources.Load<GameObject>("Prefabs/main/PanelPrivacy") != null)
        {
            return;
        }
        GameObject page = EngineDriver.CreatePrefab("Prefabs/main/PanelPrivacy");
        page.AddComponent<RectTransform>();
        PrivacyBehaviour privacy = page.AddComponent<PrivacyBehaviour>();
        // The web view sits on the page object itself, next to the behaviour that holds it.
        privacy.webView = page.AddComponent<UniWebView>();
        Btn("btnClosePrivacy", page.transform, privacy.ClickClose);

        page = EngineDriver.CreatePrefab("Prefabs/main/PanelClient");
        page.AddComponent<RectTransform>();
        ClientBehaviour client = page.AddComponent<ClientBehaviour>();
        client.webView = page.AddComponent<UniWebView>();
        Btn("btnCloseClient", page.transform, client.ClickClose);
    }

    /// <summary>
    /// The Main scene: the map (Main on "Main Camera", the 40-node level path "Paths", the scroll view with
    /// "levels", the mascot "lele"), the HUD CanvasMain, "CanvasPopup", the two audio sources, and the
    /// prefabs the map loads (level item, win sequence, level lamp, first-launch hint).
    /// </summary>
    public static Main MakeMain()
    {
        // MakeCanvasMain runs first. It also makes the Main prefabs, so they exist before Main is
        // added and the camera is activated.
        MakeCanvasMain();
        iTweenPath path = Make("Paths").AddComponent<iTweenPath>();
        // Forty nodes in a zigzag: x is the index, and y is -1 on even indexes and 1 on odd ones.
        // That gives (0,-1), (1,1), (2,-1) and so on, ending at (39,1).
        for (int i = 0; i < 40; i++)
        {
            path.nodes.Add(new Vector3(i, i % 2 == 0 ? -1f : 1f, 0));
        }

        // The camera starts inactive so Main is only started after lele and the scroll view are
        // assigned. The MainCamera tag lets Camera.main find it once it is active.
        GameObject camera = Make("Main Camera", null, false);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        Main main = camera.AddComponent<Main>();
        // lele and the scroll view are top-level objects, not children of the camera.
        main.lele = Make("lele");
        main.lele.AddComponent<UnityArmatureComponent>();
        main.scrollView = Make("ScrollView");
        main.scrollView.AddComponent<ScrollRect>();
        // AddComponent<RectTransform> returns the new RectTransform. Because it derives from
        // Transform, it can be passed straight to Make as the next parent, giving the chain
        // ScrollView, Viewport, Content, levels.
        main.rectViewport = Make("Viewport", main.scrollView.transform).AddComponent<RectTransform>();
        main.rectScrollContent = Make("Content", main.rectViewport).AddComponent<RectTransform>();
        Make("levels", main.rectScrollContent).AddComponent<RectTransform>();
        camera.SetActive(true);
        return main;
    }

    /// <summary>The Main scene's HUD: CanvasMain, "CanvasPopup", the two audio sources, and the prefabs the scene loads.</summary>
    public static CanvasMain MakeCanvasMain()
    {
        // Guarded inside, so a second Main scene in the same engine reuses the prefabs made by the
        // first.
        MakeMainPrefabs();
        // The two audio sources are separate top-level objects and are active at once.
        Make("AudioEffect").AddComponent<AudioSource>();
        Make("AudioDub").AddComponent<AudioSource>();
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
        // PanelUser is a whole panel made clickable through Btn, so it gets an Image and a Button
        // like the other buttons.
        Btn("PanelUser", canvas.transform, canvasMain.ClickPanelUser);
        // CanvasPopup is not a child of CanvasMain and is not referenced by it here.
        Make("CanvasPopup").AddComponent<RectTransform>();
        canvas.SetActive(true);
        return canvasMain;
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
        // The field wants a Button, so the button is made with Ui<Button>. Its Image and listener
        // are then added by hand instead of through Btn.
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
        // The mascot armature has its animation name set to "1" on the prefab; nothing here starts
        // it playing.
        success.successLele.AddComponent<UnityArmatureComponent>().animationName = "1";
        // Each star has both an armature object and a sprite object, and the fields store the
        // GameObjects rather than the components.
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

        // The hint prefab is registered with no components or children.
        EngineDriver.CreatePrefab("Prefabs/main/Hint");
        MakeSettingPrefabs();
        MakeVipPrefabs();
    }

    /// <summary>
    /// The settings popup (four tabs, each a highlight and a panel, the log-out button, and the
    /// account-deletion and real-name dialogs opened by their buttons), the phone-binding popup, and
    /// the cache list's row and clear-all button.
    /// </summary>
    static void MakeSettingPrefabs()
    {
        GameObject root = EngineDriver.CreatePrefab("Prefabs/setting/Setting");
        root.AddComponent<RectTransform>();
        Setting setting = root.AddComponent<Setting>();
        Btn("btnBasic", root.transform, setting.ClickBasic);
        Btn("btnCache", root.transform, setting.ClickCache);
        Btn("btnService", root.transform, setting.ClickService);
        Btn("btnAbout", root.transform, setting.ClickAbout);
        Btn("btnCloseSetting", root.transform, setting.ClickClose);
        Btn("btnLoginOut", root.transform, setting.ClickLoginout);
        setting.selectedBasic = Make("selectedBasic", root.transform);
        // Only the Basic tab's highlight starts active. Together with PanelBasic being the only
        // visible panel, this makes Basic the opening tab.
        setting.selectedCache = Make("selectedCache", root.transform, false);
        setting.selectedService = Make("selectedService", root.transform, false);
        setting.selectedAbout = Make("selectedAbout", root.transform, false);

        setting.panelBasic = Make("PanelBasic", root.transform);
        SettingBasic basic = setting.panelBasic.AddComponent<SettingBasic>();
        // The four rest buttons pass 0, 30, 60 and 120 to ClickRest. Each lambda captures basic,
        // so the value goes to this page's SettingBasic.
        basic.rest0 = Btn("rest0", setting.panelBasic.transform, () => basic.ClickRest(0));
        basic.rest1 = Btn("rest1", setting.panelBasic.transform, () => basic.ClickRest(30));
        basic.rest2 = Btn("rest2", setting.panelBasic.transform, () => basic.ClickRest(60));
        basic.rest3 = Btn("rest3", setting.panelBasic.transform, () => basic.ClickRest(120));
        basic.btnMobile = Btn("btnBindMobile", setting.panelBasic.transform, basic.ClickBindMobile);
        basic.textMobile = Ui<Text>("textMobile", setting.panelBasic.transform).gameObject;

        setting.panelCache = Make("PanelCache", root.transform, false);
        // CacheList's content field is the GameObject of a RectTransform child, so rows placed
        // under it are UI elements.
        setting.panelCache.AddComponent<CacheList>().content = Ui<RectTransform>("content", setting.panelCache.transform).gameObject;
        setting.panelService = Make("PanelService", root.transform, false);
        Btn("btnServiceQQ", setting.panelService.transform, setting.panelService.AddComponent<SettingService>().OnClickServiceQQ);
        setting.panelAbout = Make("PanelAbout", root.transform, false);
        setting.panelAbout.AddComponent<SettingAbout>().textVersion = Ui<Text>("textVersion", setting.panelAbout.transform);

        GameObject deletion = Make("PanelZhuXiao", root.transform, false);
        ZhuXiao zhuXiao = deletion.AddComponent<ZhuXiao>();
        // Btn returns the object, so GetComponent gives the Button the field expects. The confirm
        // label is a Text child of that button.
        zhuXiao.mConfirm = Btn("btnConfirmZhuXiao", deletion.transform, zhuXiao.ClickZhuXiao).GetComponent<Button>();
        zhuXiao.mConfirmText = Ui<Text>("Text", zhuXiao.mConfirm.transform);
        Btn("btnCancelZhuXiao", deletion.transform, zhuXiao.ClickCancle);
        // This button only shows the deletion dialog. It calls no component method.
        Btn("btnZhuXiao", root.transform, () => deletion.SetActive(true));

        GameObject realName = Make("PanelCertification", root.transform, false);
        Certification certification = realName.AddComponent<Certification>();
        certification.imgCertification = Make("imgCertification", realName.transform);
        certification.inputName = Ui<InputField>("inputName", realName.transform);
        certification.inputNum = Ui<InputField>("inputNum", realName.transform);
        Btn("btnSaveCertification", realName.transform, certification.ClickSave);
        certification.btnClose = Btn("btnCloseCertification", realName.transform, certification.ClickClose);
        certification.imgMsg = Make("imgMsg", realName.transform, false);
        certification.textMsg = Ui<Text>("textMsg", certification.imgMsg.transform);
        Btn("btnCloseMsg", certification.imgMsg.transform, certification.ClickCloseMsg);
        Btn("btnCertification", root.transform, () =>
        {
            // The user id is read when the button is pressed, not when the prefab is built. These
            // prefabs are made once per engine, so the id is that of whichever member is signed in
            // at that moment.
            certification.userId = Membership.Instance.UserId;
            certification.isSetting = true;
            realName.SetActive(true);
        });

        GameObject bind = EngineDriver.CreatePrefab("Prefabs/setting/PanelBindMobile");
        bind.AddComponent<RectTransform>();
        MobileBinding binding = bind.AddComponent<MobileBinding>();
        // This binding popup is marked as the Setting kind of binding.
        binding.bindingType = MobileBinding.BindingType.Setting;
        binding.inputMobile = Ui<InputField>("inputMobile", bind.transform);
        binding.inputCaptcha = Ui<InputField>("inputCaptcha", bind.transform);
        binding.btnCaptcha = Btn("btnCaptcha", bind.transform, binding.onClickCaptcha);
        Ui<Text>("Text", binding.btnCaptcha.transform);
        // The countdown text starts hidden inside the captcha button, next to an unnamed label.
        binding.countdown = Ui<Text>("countdown", binding.btnCaptcha.transform, false).gameObject;
        Btn("btnBind", bind.transform, binding.onBindingMobile);
        Btn("btnCloseBind", bind.transform, binding.onClose);

        GameObject row = EngineDriver.CreatePrefab("Prefabs/setting/CacheItem");
        row.AddComponent<RectTransform>();
        CacheItem item = row.AddComponent<CacheItem>();
        item.textTitle = Ui<Text>("textTitle", row.transform);
        item.btnDel = Btn("btnDel", row.transform, item.OnClckDel).GetComponent<Button>();
        Ui<Text>("Text", item.btnDel.transform);

        // The clear-all prefab has an Image and a Button but no click listener is added here.
        GameObject clearAll = EngineDriver.CreatePrefab("Prefabs/setting/ClearAllCache");
        clearAll.AddComponent<Image>();
        clearAll.AddComponent<Button>();
    }

    /// <summary>The VIP offer with its pay, success and fail panels, and the panel for a member who already has VIP.</summary>
    static void MakeVipPrefabs()
    {
        GameObject root = EngineDriver.CreatePrefab("Prefabs/main/PanelVip");
        root.AddComponent<RectTransform>();
        Vip vip = root.AddComponent<Vip>();
        // Only the offer panel starts visible. The pay, success and fail panels are made inactive.
        vip.panelVip = Make("panelVip", root.transform);
        vip.textPrice = Ui<Text>("textPrice", vip.panelVip.transform);
        Btn("btnVipConfirm", vip.panelVip.transform, vip.OnClickConfirm);
        Btn("btnVipCancel", vip.panelVip.transform, vip.OnClickCancel);
        vip.panelPay = Make("panelPay", root.transform, false);
        VipPay pay = vip.panelPay.AddComponent<VipPay>();
        Btn("btnWechatPay", vip.panelPay.transform, pay.OnClickWechatPay);
        Btn("btnAlipay", vip.panelPay.transform, pay.OnClickAlipay);
        Btn("btnClosePay", vip.panelPay.transform, pay.OnClickClose);
        vip.panelPaySuccess = Make("panelPaySuccess", root.transform, false);
        Btn("btnCloseSuccess", vip.panelPaySuccess.transform, vip.OnClickCloseSuccess);
        vip.panelPayFail = Make("panelPayFail", root.transform, false);
        vip.payFailText = Ui<Text>("payFailText", vip.panelPayFail.transform);
        Btn("btnCloseFail", vip.panelPayFail.transform, vip.OnClickCloseFail);

        GameObject bought = EngineDriver.CreatePrefab("Prefabs/main/PanelVipIsBuy");
        bought.AddComponent<RectTransform>();
        // The VipIsPay component is added inline, and its OnClickCancel becomes the close button's
        // handler.
        Btn("btnCloseVipIsBuy", bought.transform, bought.AddComponent<VipIsPay>().OnClickCancel);
    }

    /// <summary>The Loading scene: Loading with its back button, hidden until Loading shows it.</summary>
    public static Loading MakeLoading()
    {
        GameObject root = Make("Loading", null, false);
        Loading loading = root.AddComponent<Loading>();
        // The back button is made hidden. The root is activated only after Loading's btnBack field
        // is set.
        loading.btnBack = Btn("btnBack", root.transform, loading.ClickBtnBack, false);
        root.SetActive(true);
        return loading;
    }

    /// <summary>The Video scene: VideoBehaviour, which the phone's player calls back by name.</summary>
    public static VideoBehaviour MakeVideo()
    {
        // The Video object is active as soon as its component is added, with no fields to fill
        // first.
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
        // The rest panel gets an Image on its root. Its continue button calls
        // RestBehaviour.OnClickCancel.
        GameObject panel = EngineDriver.CreatePrefab("Prefabs/main/PanelRest");
        panel.AddComponent<Image>();
        RestBehaviour rest = panel.AddComponent<RestBehaviour>();
        Btn("btnContinue", panel.transform, rest.OnClickCancel);
    }
}
