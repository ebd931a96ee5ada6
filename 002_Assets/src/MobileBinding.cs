/*
 * Binds a phone number to the logged-in account with a verification code. onClickCaptcha locks the
 * code button and requests a code; on success BeginCountdown ticks once a second from 60 and
 * unlocks the button at zero, while on failure the button is restored at once. onBindingMobile
 * sends the number and code; on success it stores the returned user and token, reloads progress
 * and destroys the panel. When opened from settings, it also refreshes the basic settings panel,
 * the main canvas and the level view. BindingCallback and CancelBindingCallback let the opener
 * react to success or closing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MobileBinding : MonoBehaviour
{
    public InputField inputMobile;
    public InputField inputCaptcha;
    public GameObject btnCaptcha;
    public GameObject countdown;
    public Text textMsg;
    /// <summary>
    /// Set by the opener: GuestBuyVip changes the prompt in Start, and Setting triggers the extra
    /// refreshes after a successful binding.
    /// </summary>
    public BindingType bindingType;

    public Action BindingCallback;
    public Action CancelBindingCallback;

    private UserApi userApi;
    /// <summary>
    /// Seconds left before a new code can be requested; starts at 60 after a successful request.
    /// </summary>
    private int countdownNum = 0;
    private Text textCountdown;
    private int count = 0;

    void Start()
    {
        userApi = new UserApi();
        textCountdown = countdown.GetComponent<Text>();
        if (bindingType == BindingType.GuestBuyVip) {
            textMsg.text = "游客开通VIP，需要绑定手机号码";
        }
    }

    public void onClickCaptcha()
    {
        string mobile = inputMobile.text;
        if (String.IsNullOrEmpty(mobile))
        {
            GameManager.Instance.ShowMsg("请输入手机号码");
            return;
        }

        // The button is disabled and its label swapped for a status text while the request runs,
        // so a second request cannot start.
        btnCaptcha.GetComponent<Button>().enabled = false;
        Sprite btnOff = Resources.Load<Sprite>("Sprites/login/login_verify_off");
        btnCaptcha.GetComponent<Image>().sprite = btnOff;
        textCountdown.text = "正在获取...";
        textCountdown.fontSize = 20;
        btnCaptcha.transform.Find("Text").gameObject.SetActive(false);
        countdown.SetActive(true);

        StartCoroutine(userApi.GetCaptcha(mobile, (isOk, msg, value) =>
        {
            if (isOk)
            {
                textCountdown.fontSize = 35;
                countdownNum = 60;
                textCountdown.text = countdownNum.ToString();
                // With zero delay the first tick comes almost at once, so the display runs 60, 59,
                // and so on until BeginCountdown stops the repeat at 0, about 60 seconds later.
                this.InvokeRepeating("BeginCountdown", 0f, 1f);
            }
            else
            {
                if (!String.IsNullOrEmpty(msg))
                {
                    GameManager.Instance.ShowMsg(msg);
                }
                else
                {
                    GameManager.Instance.ShowMsg("获取验证码失败");
                }
                btnCaptcha.GetComponent<Button>().enabled = true;
                countdown.SetActive(false);
                btnCaptcha.transform.Find("Text").gameObject.SetActive(true);
                Sprite btnOn = Resources.Load<Sprite>("Sprites/login/login_verify_on");
                btnCaptcha.GetComponent<Image>().sprite = btnOn;
            }

        }));
    }

    private void BeginCountdown()
    {
        countdownNum--;
        textCountdown.text = countdownNum.ToString();
        // At zero the repeat is cancelled and the button, its label and its active sprite come
        // back.
        if (countdownNum <= 0)
        {
            this.CancelInvoke("BeginCountdown");
            btnCaptcha.GetComponent<Button>().enabled = true;
            countdown.SetActive(false);
            btnCaptcha.transform.Find("Text").gameObject.SetActive(true);
            Sprite btnOn = Resources.Load<Sprite>("Sprites/login/login_verify_on");
            btnCaptcha.GetComponent<Image>().sprite = btnOn;
        }
    }

    public void onBindingMobile()
    {
        string mobile = inputMobile.text;
        if (String.IsNullOrEmpty(mobile))
        {
            GameManager.Instance.ShowMsg("请输入手机号码");
            return;
        }

        string captcha = inputCaptcha.text;
        if (String.IsNullOrEmpty(captcha))
        {
            GameManager.Instance.ShowMsg("请输入手机验证码");
            return;
        }

        StartCoroutine(userApi.BindingMobile(mobile, captcha, (isOk, msg, userInfo, progressInfo) =>
        {
            GameManager.Instance.HideLoading();
            if (isOk)
            {
                if (userInfo != null)
                {
                    Membership.Instance.CurLoginUser = userInfo;
                    PlayerPrefs.SetInt(UserDefaultKey.UserId, userInfo.UserId);
                    PlayerPrefs.SetString(UserDefaultKey.UserToken, userInfo.UserToken);
                }
                //下载进度
                if (progressInfo != null)
                {
                    // The list is cleared before the server's progress is applied and then read
                    // back.
                    ProgressService.getInstance().ResetList();
                    ProgressService.getInstance().SetList(progressInfo);
                    ProgressService.getInstance().GetList();
                }

                // Destroy takes effect at the end of the frame, so the rest of this callback still
                // runs.
                Destroy(this.gameObject);

                if (bindingType == BindingType.Setting)
                {
                    GameObject panel_basic = GameObject.Find("PanelBasic");
                    if (panel_basic != null)
                    {
                        SettingBasic basic = panel_basic.GetComponent<SettingBasic>();
                        basic.RefreshMobile();
                    }

                    GameObject canvas = GameObject.Find("CanvasMain");
                    if (canvas != null)
                    {
                        CanvasMain canvasMain = canvas.GetComponent<CanvasMain>();
                        canvasMain.RefreshUserInfo();
                    }

                    GameObject mainCamera = GameObject.Find("Main Camera");
                    if (mainCamera != null)
                    {
                        Main main = mainCamera.GetComponent<Main>();
                        main.RefreshLevel();
                    }
                }
                // A supplied callback replaces the default success message.
                if (BindingCallback != null)
                {
                    BindingCallback();
                }
                else
                {
                    GameManager.Instance.ShowMsg("手机号码绑定成功");
                }
            }
            else
            {
                // A failure without a message shows nothing to the user.
                if (!String.IsNullOrEmpty(msg))
                {
                    GameManager.Instance.ShowMsg(msg);
                }
            }
        }));
    }

    public void onClose()
    {
        // The opener is told before the panel is removed.
        if (CancelBindingCallback != null)
        {
            CancelBindingCallback();
        }
        Destroy(this.gameObject);
    }

    public enum BindingType {
        Setting,//设置界面绑定
        GuestBuyVip
    }
}
