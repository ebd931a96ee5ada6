using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

/// <summary>
/// First-launch consent prompt. It records the choice in PlayerPrefs and reports it through
/// optional callbacks.
/// </summary>
public class PrivacyBegin : MonoBehaviour {

    public Action actionAgree;
    public Action actionReject;

    // Use this for initialization
    void Start () {
		
	}

    #region Button Method

    /// <summary>
    /// Opens the privacy panel stretched to fill "CanvasLogin"; zero offsets and unit scale undo
    /// the sizing changes made by reparenting.
    /// </summary>
    public void ClickOpenPrivacy()
    {
        GameObject _inst = Instantiate(Resources.Load<GameObject>("Prefabs/main/PanelPrivacy"));
		GameObject canvas = GameObject.Find("CanvasLogin");
		_inst.transform.parent = canvas.transform;
		RectTransform pageRect = _inst.GetComponent<RectTransform>();
		pageRect.offsetMin = new Vector2(0, 0);
        pageRect.offsetMax = new Vector2(0, 0);
		pageRect.localScale = new Vector3(1f, 1f, 1f);
    }

	public void ClickOpenClient()
    {
        GameObject _inst = Instantiate(Resources.Load<GameObject>("Prefabs/main/PanelClient"));
		GameObject canvas = GameObject.Find("CanvasLogin");
		_inst.transform.parent = canvas.transform;
		RectTransform pageRect = _inst.GetComponent<RectTransform>();
		pageRect.offsetMin = new Vector2(0, 0);
        pageRect.offsetMax = new Vector2(0, 0);
		pageRect.localScale = new Vector3(1f, 1f, 1f);
    }

    public void ClickAgree()
    {
        // Consent is stored under two keys, an int and a string "1"; both are kept so either
        // reader sees it.
        PlayerPrefs.SetInt(UserDefaultKey.AgreePrivacy, 1);
        PlayerPrefs.SetString(UserDefaultKey.AgreeAndroidPrivacy, "1");
        // Calls ApplyPermissions on the current Android activity only after consent is given. This
        // call works only on Android.
        #if UNITY_ANDROID && !UNITY_EDITOR
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jc.GetStatic<AndroidJavaObject>("currentActivity").Call("ApplyPermissions");
        #endif
        actionAgree?.Invoke();
        Destroy(gameObject);
    }

    public void ClickReject()
    {
        // A rejection stores 0, runs the callback, then quits; the callback runs before the object
        // is destroyed.
        PlayerPrefs.SetInt(UserDefaultKey.AgreePrivacy, 0);
        actionReject?.Invoke();
        Destroy(gameObject);
        Application.Quit();
    }

    #endregion


    // Update is called once per frame
    void Update () {
		
	}
}
