/*
 * Handles the phone-number login panel. Requesting a captcha disables the verify button; on
 * success a 60-step countdown through InvokeRepeating re-enables it at zero. Logging in checks
 * both inputs, calls userApi.MobileLogin and hands the resulting UserInfo to MobileLoginCallback,
 * while closing calls CloseMobileCallback. Both callbacks are assigned by the Login component in
 * its Start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MobileLogin : MonoBehaviour
{
    public GameObject btnVerify;
    public InputField inputCaptcha;
    public InputField inputMobile;

    public GameObject countdown;

    UserApi userApi;

    public Action<UserInfo> MobileLoginCallback;
    public Action CloseMobileCallback;

    Text textCountdown;
    int countdownNum;
    int count;

    void Start()
    {
        userApi = new UserApi();
        textCountdown = countdown.GetComponent<Text>();
    }

    public void onClickCaptcha()
    {
        string mobile = inputMobile.text;
        if (string.IsNullOrEmpty(mobile))
        {
            GameManager.Instance.ShowMsg("请输入手机号码", null, TextAnchor.MiddleCenter, null, null);
            return;
        }
        // The button stays disabled until the request fails or the countdown reaches zero.
        btnVerify.GetComponent<Button>().enabled = false;
        Sprite spBtnOff = Resources.Load<Sprite>("Sprites/login/login_verify_off");
        btnVerify.GetComponent<Image>().sprite = spBtnOff;
        textCountdown.text = "正在获取...";
        textCountdown.fontSize = 20;

        btnVerify.transform.Find("Text").gameObject.SetActive(false);
        countdown.SetActive(true);

        StartCoroutine(userApi.GetCaptcha(mobile, (bool isOk, string msg, bool value) => {
            if (isOk)
            {
                this.textCountdown.fontSize = 35;
                countdownNum = 60;
                this.textCountdown.text = countdownNum.ToString();
                // The first call comes immediately with delay 0, so the label drops from 60 to 59
                // at once and reaches 0 about 59 seconds later.
                this.InvokeRepeating("BeginCountdown", 0, 1f);
            }
            else
            {
                if (!string.IsNullOrEmpty(msg))
                {
                    GameManager.Instance.ShowMsg(msg, null, TextAnchor.MiddleCenter, null, null);
                }else
                {
                    GameManager.Instance.ShowMsg("获取验证码失败", null, TextAnchor.MiddleCenter, null, null);
                }
                // Failure restores the same button state that BeginCountdown restores at zero.
                btnVerify.GetComponent<Button>().enabled = true;

                countdown.SetActive(false);
                btnVerify.transform.Find("Text").gameObject.SetActive(true);
                Sprite spBtnOn = Resources.Load<Sprite>("Sprites/login/login_verify_on");
                btnVerify.GetComponent<Image>().sprite = spBtnOn;
            }
        }));
    }

    private void BeginCountdown()
    {
        countdownNum--;
        this.textCountdown.text = countdownNum.ToString();
        if (countdownNum <= 0){
            // The name must match the string given to InvokeRepeating, or the repeating call is
            // not cancelled.
            this.CancelInvoke("BeginCountdown");

            btnVerify.GetComponent<Button>().enabled = true;

            countdown.SetActive(false);
            btnVerify.transform.Find("Text").gameObject.SetActive(true);
            Sprite spBtnOn = Resources.Load<Sprite>("Sprites/login/login_verify_on");
            btnVerify.GetComponent<Image>().sprite = spBtnOn;
        }
    }

    public void onMobileLogin()
    {
        string mobile = inputMobile.text;
        if (string.IsNullOrEmpty(mobile))
        {
            GameManager.Instance.ShowMsg("请输入手机号码", null, TextAnchor.MiddleCenter, null, null);
            return;
        }

        // Both fields are checked only for being empty before the request is sent.
        string captcha = inputCaptcha.text;
        if (string.IsNullOrEmpty(captcha))
        {
            GameManager.Instance.ShowMsg("请输入手机验证码", null, TextAnchor.MiddleCenter, null, null);
            return;
        }
        StartCoroutine(userApi.MobileLogin(mobile, captcha, (bool isOk, string msg, UserInfo userInfo) =>
        {
            // Hides the loading indicator whether or not the login succeeded.
            GameManager.GetInstance().HideLoading();
            if (isOk)
            {
                // Login.Start assigns this callback, which records the Mobile login type before
                // finishing the login.
                this.MobileLoginCallback(userInfo);
            }
            else
            {
                if (!string.IsNullOrEmpty(msg))
                {
                    GameManager.GetInstance().ShowMsg(msg, null, TextAnchor.MiddleCenter, null, null);
                }
            }
        }));
    }

    public void onCloseMobileLogin()
    {
        this.CloseMobileCallback();
    }
}
