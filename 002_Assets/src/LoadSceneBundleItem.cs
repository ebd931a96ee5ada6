using System;

/// <summary>
/// 加载关卡场景包（例如 scene_1），完成或失败由 SceneBundleManager 的消息通知
/// </summary>
public class LoadSceneBundleItem : ILoadItem
{
    public event EventHandler OnComplete;
    public event EventHandler<MsgEventArgs> OnException;

    private bool canSkinException;
    private string scenePath;

    public LoadSceneBundleItem(bool canSkinException, string scenePath)
    {
        this.canSkinException = canSkinException;
        this.scenePath = scenePath;
    }

    public bool CanSkinException
    {
        get { return canSkinException; }
    }

    public void Begin()
    {
        Messenger<string>.AddListener(MsgConst.LoadSceneBundleComplete, OnLoadComplete);
        Messenger<string>.AddListener(MsgConst.LoadSceneBundleFail, OnLoadFail);
        GameManager.Instance.StartCoroutine(SceneBundleManager.getInstance().LoadSceneBundle(scenePath));
    }

    private void OnLoadComplete(string path)
    {
        if (path != scenePath)
        {
            return;
        }
        RemoveListener();
        if (OnComplete != null)
        {
            OnComplete(this, EventArgs.Empty);
        }
    }

    private void OnLoadFail(string path)
    {
        if (path != scenePath)
        {
            return;
        }
        RemoveListener();
        if (OnException != null)
        {
            OnException(this, new MsgEventArgs("加载关卡场景失败，请重新进入关卡"));
        }
    }

    private void RemoveListener()
    {
        Messenger<string>.RemoveListener(MsgConst.LoadSceneBundleComplete, OnLoadComplete);
        Messenger<string>.RemoveListener(MsgConst.LoadSceneBundleFail, OnLoadFail);
    }
}
