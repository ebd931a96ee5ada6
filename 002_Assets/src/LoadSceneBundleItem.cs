/*
 * Level scene bundle step: it loads through SceneBundleManager.LoadSceneBundle and waits for that
 * manager's complete or fail message for this path.
 */
using System.Collections;

/// <summary>
/// 加载关卡场景包（例如 scene_1），完成或失败由 SceneBundleManager 的消息通知
/// </summary>
public class LoadSceneBundleItem : BundleLoadItem
{
    public LoadSceneBundleItem(bool canSkipException, string scenePath)
        : base(canSkipException, scenePath, MsgConst.LoadSceneBundleComplete, MsgConst.LoadSceneBundleFail, "加载关卡场景失败，请重新进入关卡")
    {
    }

    protected override IEnumerator Load(string path)
    {
        return SceneBundleManager.getInstance().LoadSceneBundle(path);
    }
}
