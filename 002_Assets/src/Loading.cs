/*
 * Runs the Loading scene screen. One second after Start it asks LoadingCtrl to begin the next
 * queued load, and after fifteen seconds it shows a back button that swaps the queue for a return
 * to the main scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
	// Use this for initialization
	private void Awake ()
	{
	}

	private void Start ()
	{
		Invoke("ShowBtnBack", 15);
		StartCoroutine(BeginLoad());
	}

	private IEnumerator BeginLoad()
	{
		yield return new WaitForSeconds(1f);
		LoadingCtrl.getInstance().LoadScene();
	}

	private void ShowBtnBack()
	{
		btnBack.SetActive(true);
	}

	public GameObject btnBack;

	public void ClickBtnBack()
	{
		// Clearing the queue first drops whatever was pending, so the main-scene loader is the
		// next item LoadScene dequeues.
		LoadingCtrl.getInstance().RemoveScene();
		LoadMainSceneCtrl loadMainScene = new LoadMainSceneCtrl();
		loadMainScene.clearResources = true;
		LoadingCtrl.getInstance().AddScene(loadMainScene);
		LoadingCtrl.getInstance().GoLoading();
	}

	public Animator animatorLoading1;
}
