using UnityEngine;
using System.Collections;

public class Launch : MonoBehaviour{
	/// <summary>
	/// Looks up the object named "qidong" and listens for its DragonBones animation-complete
	/// events; that object must exist in the scene or this throws.
	/// </summary>
	void Start () {
		DragonBones.UnityArmatureComponent model = GameObject.Find("qidong").GetComponent<DragonBones.UnityArmatureComponent>();
		model.AddEventListener(DragonBones.EventObject.COMPLETE, QiDongAnimationEventHandler);
	}
	private void QiDongAnimationEventHandler(string type, DragonBones.EventObject eventObject)
	{
		switch (type)
		{
		case DragonBones.EventObject.COMPLETE:
                // Only the animation state named "1" starts the asynchronous load of the "Login"
                // scene.
                if (eventObject.animationState.name == "1")
                {
                    StartCoroutine(gameStart());
                }
			break;
		}
	}
    IEnumerator gameStart()
    {
        AsyncOperation async = Application.LoadLevelAsync("Login");
        yield return async;
    }
}
