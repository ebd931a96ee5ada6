/*
 * Runs a screen of 45 subtraction cards in the same way as KouJueMain: each card shows one
 * difference, and a tap narrates it and then opens a guide scene. Start collects the cards named
 * "1" to "45" and builds the differences in the same order. initAllSizi sets every sprite. Update
 * maps a tap to a card index and starts showSiziAudio, which blocks taps through gameWorking until
 * it ends. GoGuide stores the operands and loads Guide1.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class KouJueSubMain : MonoBehaviour {

	/// <summary>
	/// One equation. Every entry built in Start uses type 1, which makes showSiziAudio play the
	/// "jian" operator clip.
	/// </summary>
	class Sizi{
		public int num_1;
		public int num_2;
		public int num_result;
		public int type;
	}

	List<GameObject> picList;
	List<Sizi> addSiziList;
	/// <summary>
	/// True while taps are accepted; showSiziAudio clears it for the whole narration.
	/// </summary>
	bool gameWorking;
	bool isTouched;
	AudioClip game_audio;
	AudioSource AudioPlayer;

	void Start () {
		gameWorking = true;
		picList = new List<GameObject>();
		addSiziList = new List<Sizi> ();
		AudioPlayer = GameObject.Find ("AudioPlayer").GetComponent<AudioSource>();
		for (int i = 1; i < 46; i++) {
			GameObject itemPic = GameObject.Find (i + "");
			picList.Add (itemPic);
		}
		// Builds 45 differences from 1 to 9, with the larger number first. i=1 gives 2-1 to 10-1
		// at indices 0 to 8, index 9 is 3-2, and i=9 gives only 10-9 at index 44.
		for (int i = 1; i < 10; i++) {
			for (int j = i+1; j < 11; j++) {
				Sizi _item = new Sizi ();
				_item.num_1 = j;
				_item.num_2 = i;
				_item.num_result = j - i;
				_item.type = 1;
				addSiziList.Add (_item);
			}
		}

		StartCoroutine(initAllSizi());
	}

	/// <summary>
	/// Does all setup in its first step and then yields once. Each picList index reads the same
	/// addSiziList index, so both lists must match in length and order.
	/// </summary>
	IEnumerator initAllSizi(){
		for (int i = 0; i < picList.Count; i++) {
			changeAddPic(picList[i].transform.Find("num_1").gameObject, addSiziList[i].num_1);
			changeAddPic(picList[i].transform.Find("num_2").gameObject, addSiziList[i].num_2);
			changeAddPic(picList[i].transform.Find("num_3").gameObject, addSiziList[i].num_result);

			changeFuHao(picList[i].transform.Find("num_sub").gameObject);
			// This screen sets the equals sprite as well as the operator sprite on the untouched
			// card; KouJueMain sets only the operator.
			changeEqual(picList[i].transform.Find("num_equal").gameObject);
	
			changeAddTouchedPic(picList[i].transform.Find("touch_num_1").gameObject, addSiziList[i].num_1);
            changeAddTouchedPic(picList[i].transform.Find("touch_num_2").gameObject, addSiziList[i].num_2);
            changeAddTouchedPic(picList[i].transform.Find("touch_num_3").gameObject, addSiziList[i].num_result);

			picList[i].transform.Find ("touch_num_1").gameObject.SetActive (false);
			picList[i].transform.Find ("touch_num_2").gameObject.SetActive (false);
			picList[i].transform.Find ("touch_num_3").gameObject.SetActive (false);
                        
			// The overlay named koujue_touched_add gets the koujue_touched_sub sprite before it is
			// hidden, so the operator step of the narration shows that sprite.
			changeFuHao1(picList[i].transform.Find("koujue_touched_add").gameObject);
			picList[i].transform.Find ("koujue_touched_add").gameObject.SetActive (false);
			picList[i].transform.Find ("koujue_touched_equal").gameObject.SetActive (false);
		}


		yield return null;


	}

	/// <summary>
	/// Untouched digits come from the koujue_sub_ set, so 4 loads koujue_sub_4.
	/// </summary>
	void changeAddPic(GameObject _inst,int num){
		_inst.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/koujue/koujue_sub_" + num);
	}

	void changeAddTouchedPic(GameObject _inst,int num){
		_inst.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/koujue/koujue_touched_" + num);
	}

	void changeFuHao(GameObject _inst){
		_inst.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/koujue/koujue_sub_sub");
	}

	void changeFuHao1(GameObject _inst){
		_inst.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/koujue/koujue_touched_sub");
	}

	void changeEqual(GameObject _inst){
		_inst.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/koujue/koujue_sub_equal");
	}

	 /// <summary>
	 /// Narrates one equation in five steps: minuend, operator, subtrahend, equals, difference.
	 /// Each step shows an overlay, plays its clip, fades the overlay in from alpha 0 over the
	 /// clip's length, and waits that length before the next clip.
	 /// </summary>
	 IEnumerator showSiziAudio(int index){
		gameWorking = false;

		picList[index].transform.Find("touch_num_1").gameObject.SetActive(true);
		game_audio = Resources.Load<AudioClip>("Audios/koujue/num_" + addSiziList[index].num_1);
		AudioPlayer.clip = game_audio;
        AudioPlayer.Play();
		iTween.FadeFrom(picList [index].transform.Find ("touch_num_1").gameObject, iTween.Hash ("alpha", 0, "easeType", iTween.EaseType.linear, "time", game_audio.length));
		yield return new WaitForSeconds(game_audio.length);

		picList[index].transform.Find("koujue_touched_add").gameObject.SetActive(true);
		// Every difference built in Start has type 1, so this branch loads the jian clip.
		if (addSiziList [index].type == 0) {
            game_audio = Resources.Load<AudioClip>("Audios/koujue/jia");
        } else {
			game_audio = Resources.Load<AudioClip>("Audios/koujue/jian");
		}
		AudioPlayer.clip = game_audio;
        AudioPlayer.Play();
		iTween.FadeFrom(picList [index].transform.Find ("koujue_touched_add").gameObject, iTween.Hash ("alpha", 0, "easeType", iTween.EaseType.linear, "time", game_audio.length));
		yield return new WaitForSeconds(game_audio.length);

		picList[index].transform.Find("touch_num_2").gameObject.SetActive(true);
		 game_audio = Resources.Load<AudioClip>("Audios/koujue/num_" + addSiziList[index].num_2);
		AudioPlayer.clip = game_audio;
        AudioPlayer.Play();
		iTween.FadeFrom(picList [index].transform.Find ("touch_num_2").gameObject, iTween.Hash ("alpha", 0, "easeType", iTween.EaseType.linear, "time", game_audio.length));
		yield return new WaitForSeconds(game_audio.length);

		picList[index].transform.Find("koujue_touched_equal").gameObject.SetActive(true);
		   game_audio = Resources.Load<AudioClip>("Audios/koujue/equal");
		AudioPlayer.clip = game_audio;
        AudioPlayer.Play();
		iTween.FadeFrom(picList [index].transform.Find ("koujue_touched_equal").gameObject, iTween.Hash ("alpha", 0, "easeType", iTween.EaseType.linear, "time", game_audio.length));
		yield return new WaitForSeconds(game_audio.length);

		picList[index].transform.Find("touch_num_3").gameObject.SetActive(true);
		 game_audio = Resources.Load<AudioClip>("Audios/koujue/num_" + addSiziList[index].num_result);
		AudioPlayer.clip = game_audio;
        AudioPlayer.Play();
		iTween.FadeFrom(picList [index].transform.Find ("touch_num_3").gameObject, iTween.Hash ("alpha", 0, "easeType", iTween.EaseType.linear, "time", game_audio.length));
		yield return new WaitForSeconds(game_audio.length);

		// The extra second keeps the finished equation visible before the overlays are hidden.
		yield return new WaitForSeconds(1f);

		picList[index].transform.Find("touch_num_1").gameObject.SetActive(false);
		picList[index].transform.Find("touch_num_2").gameObject.SetActive(false);
		picList[index].transform.Find("touch_num_3").gameObject.SetActive(false);
		picList[index].transform.Find("koujue_touched_add").gameObject.SetActive(false);
		picList[index].transform.Find("koujue_touched_equal").gameObject.SetActive(false);
		// Input is re-enabled just before GoGuide changes the scene.
		gameWorking = true;
		GoGuide (index);
		yield return null;
	}

	void Update () {
		// A press is handled once, in the frame the button goes down, because isTouched is cleared
		// right after. A press released in that same frame is dropped.
		if (gameWorking) {
			if (Input.GetMouseButtonDown (0)) {
				isTouched = true;
			} 
			if (Input.GetMouseButtonUp (0)) {
				isTouched = false;
			}
			if (isTouched) {
				isTouched = false;
				Collider2D[] _hitInfoArray = Physics2D.OverlapPointAll (Camera.main.ScreenToWorldPoint (Input.mousePosition));
				if (_hitInfoArray.Length != 0) {
					foreach (Collider2D hitInfo in _hitInfoArray) {
						if (!hitInfo.gameObject.name.Equals ("return")) {
							for (int i = 0; i < 46; i++) {
								// A collider named k maps to card index k-1, so "30" starts
								// showSiziAudio(29).
								if (hitInfo.gameObject.name.Equals (i + "")) {
									StartCoroutine (showSiziAudio (i-1));
									break;
								} 
							}
						}
					}
				}
			}
		}


	}

	public void OnClickReturn(){
		SceneManager.LoadScene ("Main");
	}

    
	/// <summary>
	/// Stores the operands, type 1 and IsKouJue as static values on LevelSceneHelper. Unlike
	/// KouJueMain, it always loads Guide1.
	/// </summary>
	public void GoGuide(int index){
		LevelSceneHelper.GuideNum1 =  addSiziList[index].num_1;
        LevelSceneHelper.GuideNum2 = addSiziList[index].num_2;

		LevelSceneHelper.GuideType = 1;
        LevelSceneHelper.IsKouJue = true;

		SceneManager.LoadScene ("Guide1");
	}

}
