/*
 * A loading screen that keeps the display awake, waits one second, then loads the scene named by
 * the static curGameName (initially "Write_Main") asynchronously.
 */
using UnityEngine;
using System.Collections;

public class Write_Loading : MonoBehaviour {

    public static string curGameName = "Write_Main";

    private AsyncOperation mAsync;

	// Use this for initialization
	void Start () {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        StartCoroutine(delayTimer());
	}

    IEnumerator delayTimer()
    {
        yield return new WaitForSeconds(1.0f);
        StartCoroutine(loadScene());
        yield return null;
    }

    IEnumerator loadScene()
    {
        mAsync = Application.LoadLevelAsync(curGameName);
        yield return mAsync;
    }

    void Update()
    {

    }
}
