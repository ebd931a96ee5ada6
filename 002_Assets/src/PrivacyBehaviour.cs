/*
 * Clears the assigned UniWebView's cache, loads a fixed page, and destroys this object on close.
 */
using System;
using UnityEngine;

public class PrivacyBehaviour : MonoBehaviour {

	public UniWebView webView;
	void Start () {
		
		webView.CleanCache();
		
		
		webView.Load("http://www.kidsmath.example/privacy_app.html");
	}

    public void ClickClose()
    {
        UnityEngine.Object.Destroy(gameObject);
    }
}
