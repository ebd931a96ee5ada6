/*
 * A hub that lives on a scene object named GameManager. In Awake it survives scene loads, prepares
 * the save paths, adds the exception and download components, and looks up five child UI panels by
 * name. Other code reaches it through the lazily found Instance and calls its thin wrappers for
 * message boxes, loading and progress panels, the parental gate and the back button. Update calls
 * RestService.CheckPlayTime about once per second, while focus and pause events start and pause
 * play time.
 */
using UnityEngine;
using System;

public class GameManager : MonoBehaviour
{
    private ExceptionBehaviour exceptionBehaviour;
    private MessageBoxBehaviour messageBoxBehaviour;
    private DownloadLevelBehaviour downloadLevelBehaviour;
    private LoadingBehaviour loadingBehaviour;
    private GameBackBehaviour gameBackBehaviour;
    private ParentalgateBehaviour parentalgateUI;
    private ProgressBehaviour progressUI;

    /// <summary>
    /// Seconds left until the next play-time check; 0 means the check runs on this frame.
    /// </summary>
    private float triggerTimer = 0;
    private float intervalTime = 1f;

    public GameManager()
    {
    }

    private static GameManager _instance = null;

    public static GameManager GetInstance()
    {
        return Instance;
    }

    /// <summary>
    /// Finds the component by object name on first access and caches it. If no such object exists
    /// it returns null, caches nothing, and later calls search again.
    /// </summary>
    public static GameManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = GameObject.Find("GameManager");
                if (go != null)
                {
                    _instance = go.GetComponent<GameManager>();
                }
            }

            return _instance;
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, but the cached reference is cleared at once,
    /// so the next Instance access searches the scene again.
    /// </summary>
    public static void DestroyInstance()
    {
        if (_instance != null)
        {
            GameObject level_margin_bg = GameObject.Find("level_margin_bg");

            if (level_margin_bg != null)
            {
                Destroy(level_margin_bg);
            }

            GameObject go = GameObject.Find("GameManager");
            Destroy(go);
            _instance = null;
        }
    }

    void Awake()
    {
        // This object and the components added below are kept across scene loads.
        DontDestroyOnLoad(gameObject);
        
        PathHelper.InitPath();

        exceptionBehaviour = gameObject.AddComponent<ExceptionBehaviour>();
        Loom.Initialize();
        
        downloadLevelBehaviour = gameObject.AddComponent<DownloadLevelBehaviour>();

        // Each child lookup is used at once, so the objects PanelMessage, PanelLoading,
        // btnGameBack, ParentalgateUI and PanelProgress must exist under this object.
        messageBoxBehaviour = gameObject.transform.Find("PanelMessage").GetComponent<MessageBoxBehaviour>();
        loadingBehaviour = gameObject.transform.Find("PanelLoading").GetComponent<LoadingBehaviour>();
        gameBackBehaviour = gameObject.transform.Find("btnGameBack").GetComponent<GameBackBehaviour>();
        parentalgateUI = gameObject.transform.Find("ParentalgateUI").GetComponent<ParentalgateBehaviour>();
        progressUI = gameObject.transform.Find("PanelProgress").GetComponent<ProgressBehaviour>();

        triggerTimer = 0f;
        intervalTime = 1f;

        // The first-launch date is written only while the key is empty, so later launches keep the
        // first value.
        string firstInstall = PlayerPrefs.GetString(UserDefaultKey.FirstInstallTime);
        if (string.IsNullOrEmpty(firstInstall))
        {
            PlayerPrefs.SetString(UserDefaultKey.FirstInstallTime, DateTime.Now.ToString("yyyy-MM-dd"));
        }

        RestService.getInstance().BeginPlay();
    }

    void Update()
    {
        // Counts down by frame time, clamps any overshoot below zero to 0, and on reaching 0
        // checks play time and resets the timer to intervalTime. With a 1 second interval at 60
        // fps, the check runs about every 60 frames.
        if (triggerTimer > 0f)
        {
            triggerTimer -= Time.deltaTime;
        }

        if (triggerTimer < 0f)
        {
            triggerTimer = 0f;
        }

        if (triggerTimer == 0f)
        {
            RestService.getInstance().CheckPlayTime();
            triggerTimer = intervalTime;
        }
    }

    /// <summary>
    /// Only gaining focus restarts play time; losing focus does nothing here, and
    /// OnApplicationPause ignores false.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            RestService.getInstance().BeginPlay();
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            RestService.getInstance().PausePlay();
        }
    }

    public ExceptionBehaviour GetExceptionBehaviour()
    {
        return exceptionBehaviour;
    }

    public DownloadLevelBehaviour GetDownloadLevelBehaviour()
    {
        return downloadLevelBehaviour;
    }

    /// <summary>
    /// Returns true while any of the four overlay panels reports itself open; the back button is
    /// not counted.
    /// </summary>
    public bool HavePopupCanvas()
    {
        if (messageBoxBehaviour.IsShowMsgBox
            || loadingBehaviour.IsShowLoading
            || parentalgateUI.IsShowParentalgate
            || progressUI.IsShowProgress)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// cancelTitle is passed on as the resource path of the button's sprite, and title as the
    /// resource path of the title sprite.
    /// </summary>
    public void ShowMsg(string msg, Action actionCancel = null, 
        TextAnchor textAlign = TextAnchor.MiddleCenter,
        string cancelTitle = null,
        string title = null)
    {
        messageBoxBehaviour.ShowMsgBox(msg, actionCancel, textAlign, cancelTitle, title);
    }

    /// <summary>
    /// The left button confirms and the right button cancels; null sprite paths fall back to the
    /// panel's default sprites.
    /// </summary>
    public void ShowConfirmBox(string msg, Action actionConfirm = null, Action actionCancel = null, 
        TextAnchor textAlign = TextAnchor.MiddleCenter,
        string spriteLeftButton = null, 
        string spriteRightButton = null, 
        string title = null)
    {
        messageBoxBehaviour.ShowConfirmBox(msg, actionConfirm, actionCancel, textAlign, spriteLeftButton, spriteRightButton, title);
    }

    public void ShowLoading(string msg)
    {
        loadingBehaviour.ShowLoading(msg);
    }

    public void HideLoading()
    {
        loadingBehaviour.HideLoading();
    }

    public void ShowParentalgate(Action correctAction, Action cancelAction = null)
    {
        parentalgateUI.ShowParentalgate(correctAction, cancelAction);
    }

    public void ShowProgress(string msg, bool isloading)
    {
        progressUI.ShowPanel(msg, isloading);
    }

    public void UpdateProgress(float progress)
    {
        progressUI.UpdateProgress(progress);
    }

    public void CloseProgress()
    {
        progressUI.CloseProgress();
    }

    public void ShowBtnBack()
    {
        gameBackBehaviour.ShowBtnBack();
    }

    public void HideBtnBack()
    {
        gameBackBehaviour.HideBtnBack();
    }
}
