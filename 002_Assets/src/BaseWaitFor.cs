/*
 * A custom yield instruction that keeps a coroutine waiting until CompleteAction sets isComplete,
 * which turns keepWaiting false. GetHashtable builds iTweenCustom argument tables whose completion
 * message goes to a given target.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class BaseWaitFor : CustomYieldInstruction
{
    private bool isComplete;
    public override bool keepWaiting
    {
        get
        {
            return !isComplete;
        }
    }

    protected Hashtable GetHashtable(GameObject target, float time = 1f, float speed = 0f, string completeparams = "", iTweenCustom.EaseType easeType = iTweenCustom.EaseType.linear, iTweenCustom.LoopType loopType = iTweenCustom.LoopType.none)
    {
        Hashtable table = new Hashtable();
        table.Add("easeType", easeType);

        // A positive speed replaces time. With the defaults the table holds time 1; with speed 2
        // it holds speed 2 and no time key.
        if (speed > 0)
        {
            table.Add("speed", speed);
        }
        else
        {
            table.Add("time", time);
        }

        table.Add("loopType", loopType);
        table.Add("oncomplete", "iTweenOncomplete");
        table.Add("oncompleteparams", completeparams);
        table.Add("oncompletetarget", target);

        return table;
    }

    public void CompleteAction()
    {
        Debug.Log("CompleteAction");
        isComplete = true;
    }
}
