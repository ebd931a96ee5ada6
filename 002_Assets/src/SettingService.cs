using UnityEngine;
using UnityEngine.UI;

public class SettingService : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClickServiceQQ()
    {
        if (this.CheckQQInstall())
        {
            string scheme = "mqq://im/chat?chat_type=wpa&uin=123456789&version=1&src_type=web";
            Application.OpenURL(scheme);
        }
        else {
            GameManager.Instance.ShowMsg("您需要先安装QQ后，才能跟客服QQ进行聊天");
        }
    }

    private bool CheckQQInstall() {
        bool result = true;
        #if UNITY_ANDROID && !UNITY_EDITOR
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        result = currentActivity.Call<bool>("isQQClientAvailable");
        #endif
        return result;
    }
}
