using System;

/// <summary>
/// 加载关卡资源包（levelresources），完成或失败由 AssetBundleManager 的消息通知
/// </summary>
public class LoadAssetBundleItem : ILoadItem
{
    public event EventHandler OnComplete;
    public event EventHandler<MsgEventArgs> OnException;

    private bool canSkinException;
    private string assetPath;

    public LoadAssetBundleItem(bool canSkinException, string assetPath)
    {
        this.canSkinException = canSkinException;
        this.assetPath = assetPath;
    }

    public bool CanSkinException
    {
        get { return canSkinException; }
    }

    public void Begin()
    {
        Messenger<string>.AddListener(MsgConst.LoadAssetBundleComplete, OnLoadComplete);
        Messenger<string>.AddListener(MsgConst.LoadAssetBundleFail, OnLoadFail);
        GameManager.Instance.StartCoroutine(AssetBundleManager.getInstance().loadResourcesBundle(assetPath));
    }

    private void OnLoadComplete(string path)
    {
        if (path != assetPath)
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
        if (path != assetPath)
        {
            return;
        }
        RemoveListener();
        if (OnException != null)
        {
            OnException(this, new MsgEventArgs("加载关卡资源失败，请重新进入关卡"));
        }
    }

    private void RemoveListener()
    {
        Messenger<string>.RemoveListener(MsgConst.LoadAssetBundleComplete, OnLoadComplete);
        Messenger<string>.RemoveListener(MsgConst.LoadAssetBundleFail, OnLoadFail);
    }
}
