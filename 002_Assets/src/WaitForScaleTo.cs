using System.Collections;
using UnityEngine;

/// <summary>
/// 等待 target 缩放到 scale；time 为 0 时按 speed 缩放
/// </summary>
public class WaitForScaleTo : BaseWaitFor
{
    public WaitForScaleTo(GameObject target, GameObject owner, Vector3 scale, float time, float speed, string param, iTweenCustom.EaseType easeType, iTweenCustom.LoopType loopType)
    {
        Hashtable table = GetHashtable(WaitForCompleteReceiver.Create(this, owner), time, speed, param, easeType, loopType);
        table.Add("scale", scale);
        iTweenCustom.ScaleTo(target, table);
    }
}
