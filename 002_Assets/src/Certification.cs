/*
 * Collects a real name and an ID number, sends them with userId through UserApi's Certification
 * coroutine, and shows the result in the imgMsg popup. On success the current login user is marked
 * as certified, and dismissing the success message calls actionSuccess and closes the panel. On
 * failure the server message or a fallback text is shown, and the form stays open for another try.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 认证
/// </summary>
public class Certification : MonoBehaviour
{
    public GameObject imgCertification, imgMsg;
    public GameObject btnClose;
    public InputField inputName, inputNum;
    public Text textMsg;

    public System.Action actionSuccess;

    [HideInInspector]
    public int userId;                  //用户Id

    [HideInInspector]
    public bool isSetting;              //是否是设置认证

    private bool isSuccess;             //是否认证成功

    // Use this for initialization
    void Start()
    {
    }

    //设置界面-认证
    public void UpdateConfigValue(int value)
    {
        // Only value 2 hides the close button; other values leave it as it is.
        if (value == 2)
        {
            btnClose.SetActive(false);
        }
    }

    /// <summary>
    /// 点击提交
    /// </summary>
    public void ClickSave()
    {
        string name = inputName.text;
        if (string.IsNullOrEmpty(name))
        {
            ShowMsg("请输入真实姓名");
            return;
        }

        string num = inputNum.text;
        if (string.IsNullOrEmpty(num))
        {
            ShowMsg("请输入身份证号码");
            return;
        }

        // Both fields must be non-empty before a request is sent; the check stops at the first
        // empty field, so only one message shows at a time.
        UserApi req = new UserApi();
        StartCoroutine(req.Certification(userId, name, num, (isOk, msg) =>
        {
            if (isOk)
            {
                // Marks the cached login user as certified right away, without reloading it.
                Membership.Instance.CurLoginUser.Certification = 1;
                ShowSuccess();
            }
            else
            {
                if (!string.IsNullOrEmpty(msg))
                {
                    ShowMsg(msg);
                }
                else {
                    ShowMsg("验证失败");
                }
            }
        }));
    }

    /// <summary>
    /// 显示错误信息
    /// </summary>
    private void ShowMsg(string msg)
    {
        textMsg.text = msg;
        imgMsg.SetActive(true);
    }

    /// <summary>
    /// 认证成功
    /// </summary>
    private void ShowSuccess()
    {
        isSuccess = true;
        textMsg.text = "认证成功";
        imgMsg.SetActive(true);
    }

    /// <summary>
    /// 点击关闭
    /// </summary>
    public void ClickClose()
    {
        // Outside the settings flow, closing still fires actionSuccess even when certification has
        // not succeeded; from settings it only closes the panel.
        if (!isSetting && actionSuccess != null)
        {
            actionSuccess();
        }

        Destroy(this.gameObject);
    }

    /// <summary>
    /// 点击关闭错误信息
    /// </summary>
    public void ClickCloseMsg()
    {
        // isSuccess decides what dismissing the popup does: after a success it ends the whole
        // panel, after an error it only hides the message so the user can retry.
        if (isSuccess)
        {
            Debug.Log("actionSuccess");
            if (actionSuccess != null)
            {
                actionSuccess();
            }

           
            Destroy(this.gameObject);
        }
        else
        {
            imgMsg.SetActive(false);
        }
    }
}
