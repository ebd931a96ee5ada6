/*
 * Sends a log string to the current Android activity's LogDebug method through the UnityPlayer
 * Java class.
 */
using UnityEngine;

public class AndroidDebug : MonoBehaviour
{
    /// <summary>
    /// AndroidLog
    /// </summary>
    public static void AndroidLog(string _log)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("LogDebug", _log);
    }
}
