/*
 * Runs a screen of 45 addition cards, where each card shows one sum and a tap narrates it before a
 * guide scene opens. Start collects the cards by their names "1" to "45" and builds the sums in
 * the same order. It then starts initAllSizi to set the sprites. Update maps a tap to a card index
 * and starts showSiziAudio, which clears gameWorking so taps are ignored while it plays. GoGuide
 * then stores the sum's operands and loads a guide scene.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class KouJueMain : MonoBehaviour {

	/// <summary>
	/// One equation: two operands and their result. A type of 0 selects the "jia" clip in
	/// showSiziAudio, and any other value selects "jian".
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
		// Each name from "1" to "45" must exist in the scene, because initAllSizi reads children
		// of every entry.
		for (int i = 1; i < 46; i++) {
			GameObject itemPic = GameObject.Find (i + "");
			picList.Add (itemPic);
		}
		// Builds 45 sums no larger than 10, with the first operand in the outer loop. i=1 gives
		// 1+1 to 1+9 at indices 0 to 8, index 9 is 2+1, and i=9 gives only 9+1 at index 44.
		for (int i = 1; i < 10; i++) {
			for (int j = 1; j < (11 - i); j++) {
				Sizi _item = new Sizi ();
				_item.num_1 = i;
				_item.num_2 = j;
				_item.num_result = i + j;
				_item.type = 0;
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
	
			changeAddTouchedPic(picList[i].transform.Find("touch_num_1").gameObject, addSiziList[i].num_1);
            changeAddTouchedPic(picList[i].transform.Find("touch_num_2").gameObject, addSiziList[i].num_2);
            changeAddTouchedPic(picList[i].transform.Find("touch_num_3").gameObject, addSiziList[i].num_result);

			// The touched overlays start hidden; showSiziAudio reveals them one at a time.
			picList[i].transform.Find ("touch_num_1").gameObject.SetActive (false);
			picList[i].transform.Find ("touch_num_2").gameObject.SetActive (false);
			picList[i].transform.Find ("touch_num_3").gameObject.SetActive (false);
                        
			picList[i].transform.Find ("koujue_touched_add").gameObject.SetActive (false);
			picList[i].transform.Find ("koujue_touched_equal").gameObject.SetActive (false);
		}


		yield return null;


	}

	/// <summary>
	/// The sprite name is built from the number, so 7 loads koujue_untouch_7 from Resources.
	/// </summary>
	void changeAddPic(GameObject _inst,int num){
		_inst.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/koujue/koujue_untouch_" + num);
	}

	void changeAddTouchedPic(GameObject _inst,int num){
		_inst.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/koujue/koujue_touched_" + num);
	}

	void changeFuHao(GameObject _inst){
		_inst.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/koujue/koujue_untouch_add");
	}

	 /// <summary>
	 /// Narrates one equation in five steps: first operand, operator, second operand, equals,
	 /// result. Each step shows an overlay, plays its clip, and fades the overlay in from alpha 0
	 /// over the clip's length. It then waits that same length, so the next clip starts after this
	 /// one.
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
		// Every sum built in Start has type 0, so this branch loads the jia clip.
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
								// A collider named k maps to card index k-1, so "12" starts
								// showSiziAudio(11).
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
	/// Stores the operands, type 0 and IsKouJue as static values on LevelSceneHelper before the
	/// scene change.
	/// </summary>
	public void GoGuide(int index){
		LevelSceneHelper.GuideNum1 =  addSiziList[index].num_1;
        LevelSceneHelper.GuideNum2 = addSiziList[index].num_2;

		LevelSceneHelper.GuideType = 0;
        LevelSceneHelper.IsKouJue = true;

		// The int overload of Random.Range excludes its maximum, so this yields 1 or 2 and loads
		// Guide1 or Guide2.
		int _random = UnityEngine.Random.Range (1, 3);

		SceneManager.LoadScene ("Guide"+_random);
	}

}
