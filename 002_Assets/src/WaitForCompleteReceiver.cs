using UnityEngine;

/// <summary>
/// 接收 iTweenCustom 的完成消息并结束等待（BaseWaitFor 不是组件，收不到消息）。
/// 每次等待使用一个挂在 owner 下的对象，完成后销毁
/// </summary>
public class WaitForCompleteReceiver : MonoBehaviour
{
    private BaseWaitFor waitFor;

    public static GameObject Create(BaseWaitFor waitFor, GameObject owner)
    {
        GameObject go = new GameObject("WaitForCompleteReceiver");
        // A child of owner, so destroying owner removes it and the wait never completes.
        go.transform.parent = owner.transform;
        go.AddComponent<WaitForCompleteReceiver>().waitFor = waitFor;
        return go;
    }

    void iTweenOncomplete(string param)
    {
        waitFor.CompleteAction();
        // Destroyed after one completion, so each wait needs its own receiver.
        Destroy(gameObject);
    }
}
