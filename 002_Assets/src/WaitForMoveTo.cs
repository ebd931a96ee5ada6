using System.Collections;
using UnityEngine;

/// <summary>
/// 等待 target 移动到 position（世界坐标）；time 为 0 时按 speed 移动
/// </summary>
public class WaitForMoveTo : BaseWaitFor
{
    public WaitForMoveTo(GameObject target, GameObject owner, Vector3 position, float time, float speed, string param, iTweenCustom.EaseType easeType, iTweenCustom.LoopType loopType)
    {
        Hashtable table = GetHashtable(WaitForCompleteReceiver.Create(this, owner), time, speed, param, easeType, loopType);
        // The position is a world point. The receiver under owner ends this wait when the tween
        // completes.
        table.Add("position", position);
        iTweenCustom.MoveTo(target, table);
    }
}
