/*
 * Drives an on/off switch whose knob sits at local x = -32 when on and 32 when off, with its label
 * in a Text child of the knob. A click flips isOn, fires ValueChange at once and lets Update slide
 * the knob; the IsOn setter instead snaps the knob without firing ValueChange. When AlertMsg is
 * set, turning the switch on goes through GameManager's confirm box first.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 开关按钮
/// </summary>
public class SwitchUI : MonoBehaviour
{
    public GameObject imageSelect;      //选择图片

    public string LeftText;             //左悬浮文字
    public string RightText;            //右悬浮文字
    public System.Action<bool> ValueChange;       //值改变事件

    private float speed = 200;          //动画速度
    private bool isOn = true;           //是否为开
    private bool runAnima;              //是否播放动画

    //提示框文本
    public string AlertMsg;
    public string AlertTitle;
    public string AlertLeftButtonText, AlertRightButtonText;

    /// <summary>
    /// 初始化
    /// </summary>
    private void Awake()
    {
        // Starts on; a value assigned to IsOn before Awake is kept, and the setter fetches the
        // transform itself.
        runAnima = false;
        transformSelect = imageSelect.GetComponent<Transform>();
    }

    /// <summary>
    /// 获取是否开状态
    /// </summary>
    public bool IsOn
    {
        get { return isOn; }
        set
        {
            if (transformSelect == null)
            {
                transformSelect = imageSelect.GetComponent<Transform>();
            }

            isOn = value;
            // While a slide is running only the value is stored; Update then moves the knob toward
            // it and writes the label at the end.
            if (!runAnima)
            {
                Vector3 sPos = transformSelect.localPosition;

                if (isOn)
                {
                    //开启
                    if (sPos.x == -32) return;
                    sPos.x = -32;
                }
                else
                {
                    //关闭
                    if (sPos.x == 32) return;
                    sPos.x = 32;
                }
                transformSelect.localPosition = sPos;
                SetText();
            }
        }
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    private void Update()
    {
        if (runAnima)
        {
            Vector3 sPos = transformSelect.localPosition;
            if (isOn)
            {
                //开启
                if (sPos.x > -32)
                {
                    sPos.x -= speed * Time.deltaTime;
                }
                else
                {
                    runAnima = false;
                    SetText();
                }
            }
            else
            {
                //关闭
                if (sPos.x < 32)
                {
                    sPos.x += speed * Time.deltaTime;
                }
                else
                {
                    runAnima = false;
                    SetText();
                }
            }

            transformSelect.localPosition = sPos;
        }
    }

    /// <summary>
    /// 选择动画
    /// </summary>
    private Transform transformSelect;

    /// <summary>
    /// 设置文本
    /// </summary>
    void SetText()
    {
        // Empty labels fall back to the default on and off texts, which are written into the
        // fields so they persist.
        if (string.IsNullOrEmpty(LeftText))
            LeftText = "开启";
        if (string.IsNullOrEmpty(RightText))
            RightText = "关闭";

        var txt = imageSelect.transform.Find("Text").GetComponent<Text>();
        if (IsOn)
        {
            txt.text = LeftText;
        }
        else
        {
            txt.text = RightText;
        }
    }

    /// <summary>
    /// 点击开关
    /// </summary>
    public void OnClickButton()
    {
        // IsOn being false means this click would turn the switch on, so clickButton is handed to
        // the confirm box instead of running directly.
        if (!string.IsNullOrEmpty(AlertMsg) && IsOn == false)
        {
            GameManager.Instance.ShowConfirmBox(AlertMsg, clickButton, null, TextAnchor.MiddleCenter, AlertLeftButtonText, AlertRightButtonText, AlertTitle);
        }
        else
        {
            clickButton();
        }
    }

    void clickButton()
    {
        //播放动画
        runAnima = true;

        //改变状态值
        isOn = !isOn;

        //触发值改变事件
        if (ValueChange != null)
        {
            ValueChange(isOn);
        }
    }
}
