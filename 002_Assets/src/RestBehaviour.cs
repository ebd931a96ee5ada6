/*
 * Handles the continue-studying click: play time is reset only after the parental gate invokes its
 * callback.
 */
using UnityEngine;


public class RestBehaviour : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}
	/// <summary>
	/// 点击继续学习
	/// </summary>
	 public void OnClickCancel()
	{
		//弹出家长提示
		GameManager.Instance.ShowParentalgate(()=>{
			RestService.getInstance().ResetPlayTime();
		});
	}

}
