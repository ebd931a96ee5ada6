using UnityEngine;


public class UmengCalculate {

  
	static public void StartLevel(string level ) {

	#if UNITY_ANDROID
			if (level != string.Empty) {
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject jo = jc.GetStatic <AndroidJavaObject>("currentActivity"))
				jo.Call("StartLevel", level);
			}
	#endif
	}

	static public void FinishLevel(string level) {
	#if UNITY_ANDROID
			if (level != string.Empty) {
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			jo.Call("FinishLevel", level);
			}
	#endif
	}

	static public void FailLevel(string level) {
	#if UNITY_ANDROID
			if (level != string.Empty) {
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			jo.Call("FailLevel", level);
			}
	#endif
	}

}
