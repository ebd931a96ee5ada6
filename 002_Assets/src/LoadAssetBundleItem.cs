/*
 * Level resources bundle step: it loads through AssetBundleManager.loadResourcesBundle and waits
 * for that manager's complete or fail message for this path.
 */
using System.Collections;

/// <summary>
/// 加载关卡资源包（levelresources），完成或失败由 AssetBundleManager 的消息通知
/// </summary>
public class LoadAssetBundleItem : BundleLoadItem
{
    public LoadAssetBundleItem(bool canSkipException, string assetPath)
        : base(canSkipException, assetPath, MsgConst.LoadAssetBundleComplete, MsgConst.LoadAssetBundleFail, "加载关卡资源失败，请重新进入关卡")
    {
    }

    protected override IEnumerator Load(string path)
    {
        return AssetBundleManager.getInstance().loadResourcesBundle(path);
    }
}
