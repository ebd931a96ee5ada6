using System.Collections;
using UnityEngine;

/// <summary>
/// iTween 调用封装。time 为 0 时按 speed 运动；param 不为空时，完成后向 cbTarget 发送
/// iTweenOncomplete(param)。位置和角度都是世界坐标
/// </summary>
public static class iTweenUtil
{
    public static void MoveTo(GameObject target, GameObject cbTarget, Vector3 position, float time, float speed = 0, string param = "", iTween.EaseType ease = iTween.EaseType.linear, iTween.LoopType loop = iTween.LoopType.none)
    {
        Hashtable args = GetHash(cbTarget, time, speed, param, ease, loop);
        args.Add("position", position);
        iTween.MoveTo(target, args);
    }

    public static void MoveToPath(GameObject target, GameObject cbTarget, Vector3[] path, float time, float speed = 0, string param = "", iTween.EaseType ease = iTween.EaseType.linear, iTween.LoopType loop = iTween.LoopType.none)
    {
        Hashtable args = GetHash(cbTarget, time, speed, param, ease, loop);
        args.Add("path", path);
        // A path also goes through MoveTo; iTween follows its points in order.
        iTween.MoveTo(target, args);
    }

    public static void ScaleTo(GameObject target, GameObject cbTarget, Vector3 scale, float time, float speed = 0, string param = "", iTween.EaseType ease = iTween.EaseType.linear, iTween.LoopType loop = iTween.LoopType.none)
    {
        Hashtable args = GetHash(cbTarget, time, speed, param, ease, loop);
        args.Add("scale", scale);
        iTween.ScaleTo(target, args);
    }

    public static void RotateTo(GameObject target, GameObject cbTarget, Vector3 rotation, float time, float speed = 0, string param = "", iTween.EaseType ease = iTween.EaseType.linear, iTween.LoopType loop = iTween.LoopType.none)
    {
        Hashtable args = GetHash(cbTarget, time, speed, param, ease, loop);
        args.Add("rotation", rotation);
        iTween.RotateTo(target, args);
    }

    private static Hashtable GetHash(GameObject cbTarget, float time, float speed, string param, iTween.EaseType ease, iTween.LoopType loop)
    {
        // islocal false makes position and rotation world values.
        Hashtable args = iTween.Hash("easeType", ease, "loopType", loop, "islocal", false);
        // Speed is used only when time is 0 or less and speed is above 0. Otherwise time is
        // passed, even when it is 0.
        if (time <= 0 && speed > 0)
        {
            args.Add("speed", speed);
        }
        else
        {
            args.Add("time", time);
        }
        // Without param no completion message is sent.
        if (!string.IsNullOrEmpty(param))
        {
            // iTween sends this by SendMessage, so cbTarget needs a component with
            // iTweenOncomplete(string), such as WaitForCompleteReceiver.
            args.Add("oncomplete", "iTweenOncomplete");
            args.Add("oncompletetarget", cbTarget);
            args.Add("oncompleteparams", param);
        }
        return args;
    }
}
