/*
 * Turns a click on a "number" object into a scene change to that number's writing game. Update
 * raycasts the click and stores the number's suffix, and PlayNumber starts that armature's
 * animation and voice clip. When the animation completes, numEventHandler switches to animation
 * "4" and waits a second before loading "Write_Loading".
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DragonBones;

public class WriteList: MonoBehaviour {

	private string clickNum;
	/// <summary>
	/// Latch set by the first number click; nothing here clears it, so any later number click is
	/// ignored.
	/// </summary>
	private bool isClick;

	AudioSource audioDub;

	void Start() {
		this.audioDub = GameObject.Find("AudioDub").GetComponent<AudioSource>();
	}

	void Update() {
		if (Input.GetMouseButtonDown(0)) {
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			if (hit.collider != null && hit.collider.gameObject.name.StartsWith("number")) {
				if (this.isClick) {
					return;
				}
				this.isClick = true;
				// An object named "number3" gives "3", which later picks the armature, audio clip
				// and game name.
				string num = hit.collider.gameObject.name.Replace("number", string.Empty);
				this.clickNum = num;
				PlayNumber();
			}
		}
	}

	void numEventHandler(string type, EventObject eventObject) {
		if (this.clickNum == "1") {
			if (eventObject.animationState.name == "9") {
				eventObject.armature.animation.Play("4", -1);
			}
		} else {
			if (eventObject.animationState.name == "8") {
				eventObject.armature.animation.Play("4", -1);
			}
		}
		// This runs on every "complete" event, even when the animation name matched neither check.
		StartCoroutine(GoWriteScene());
	}

	void PlayNumber() {
		// The same name the raycast hit is found again, so the armature must sit on the clicked
		// object.
		UnityArmatureComponent numberArmature = GameObject.Find("number" + this.clickNum).GetComponent<UnityArmatureComponent>();
		numberArmature.AddEventListener("complete", this.numEventHandler);

		if (this.clickNum == "1") {
			numberArmature.animation.Play("9", -1);
		} else {
			numberArmature.animation.Play("8", -1);
		}

		// With clickNum "3", this loads "Audios/common/dub_num3".
		this.PlayAudio(audioDub, "common/dub_num"+this.clickNum);
	}

	IEnumerator GoWriteScene() {
		yield return new WaitForSeconds(1f);
		Write_Loading.curGameName = "Write_" + this.clickNum;
		SceneManager.LoadScene("Write_Loading");
	}

	public void ClickReturn() {
		LoadMainSceneCtrl ctrl = new LoadMainSceneCtrl();
		ctrl.clearResources = true;
		LoadingCtrl.getInstance().RemoveScene();
		LoadingCtrl.getInstance().AddScene(ctrl);
		LoadingCtrl.getInstance().GoLoading();
	}

	private void PlayAudio(AudioSource audioSource, string audioPath, Action callback = null) {
		audioSource.Stop();
		audioSource.clip = (AudioClip) Resources.Load("Audios/"+audioPath, typeof(AudioClip));
		audioSource.Play();
		if (callback != null) {
			// The callback waits for the clip's full length in seconds.
			StartCoroutine(AudioEffectCallback(audioSource.clip.length, callback));
		}
	}

	IEnumerator AudioEffectCallback(float time, Action callback) {
		yield return new WaitForSeconds(time);
		callback();
	}
}
