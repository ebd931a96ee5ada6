/*
 * A progress panel with two modes, chosen on each ShowPanel call: a fill bar driven by
 * UpdateProgress, or a spinning indicator. Its cancel button broadcasts StopLevelQueue through
 * Messenger before closing, while CloseProgress on its own only hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBehaviour : MonoBehaviour
{
    public Text textMsg;
    public GameObject goProgressBarBg;
    public Image imgProgressBar;	

    public GameObject goLoading;

    bool isShowProgress;
    bool showLoading = false;

    public ProgressBehaviour()
    {
    }

    public bool IsShowProgress
    {
        get { return isShowProgress; }
    }

    void Awake()
    {
        isShowProgress = false;
    }

    // Use this for initialization
    void Start()
    {
    }

    public void ShowPanel(string msg, bool isloading)
    {
        showLoading = isloading;
        textMsg.text = msg;
        
        gameObject.SetActive(true);
        if (showLoading)
        {
            goProgressBarBg.SetActive(false);
            goLoading.SetActive(true);
        }
        else
        {
            goProgressBarBg.SetActive(true);
            goLoading.SetActive(false);
        }

        isShowProgress = true;
    }

    void Update()
    {
        if (gameObject.activeInHierarchy && showLoading )
        {
            // The spinner turns only in loading mode, at 200 degrees per second.
            goLoading.transform.Rotate(0, 0, 200 * Time.deltaTime);
        }
    }

    public void UpdateProgress(float progress)
    {
        // Image.fillAmount is clamped to 0..1 by Unity. ShowPanel does not reset it, so a reopened
        // bar starts at the last fill.
        imgProgressBar.fillAmount = progress;
    }

    public void ClickBtnCancel()
    {
        Messenger.Broadcast(MsgConst.StopLevelQueue);
        CloseProgress();
    }
    
    public void CloseProgress()
    {
        gameObject.SetActive(false);
        isShowProgress = false;
    }
}
