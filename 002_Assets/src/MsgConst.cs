 /*
  * String keys for messages sent through Messenger; each value equals its own field name.
  * ProgressBehaviour broadcasts StopLevelQueue when its cancel button is clicked. A sender and its
  * listeners must use the same field so that their keys match.
  */
 using UnityEngine;

public class MsgConst
{
	public MsgConst ()
	{
    
	}
	
	public static string SetPortrait = "SetPortrait";
    public static string LoadAssemblyComplete = "LoadAssemblyComplete";
    public static string LoadAssemblyFail = "LoadAssemblyFail";
    public static string LoadAssetBundleComplete = "LoadAssetBundleComplete";
    public static string LoadAssetBundleFail = "LoadAssetBundleFail";
    public static string LoadSceneBundleComplete = "LoadSceneBundleComplete";
    public static string LoadSceneBundleFail = "LoadSceneBundleFail";
    public static string LoadDragonBonesDataComplete = "LoadDragonBonesDataComplete";
    public static string LoadAllResourceComplete = "LoadAllResourceComplete";
	public static string FinishShowTransition = "FinishShowTransition";
	public static string StopLevelQueue = "StopLevelQueue";
    public static string ReloadDownload = "ReloadDownload";
}
