/*
 * Accepts only the first object whose name contains "pin_3". It freezes that object's Rigidbody2D
 * and CircleCollider2D and sets Write_Pin.isFinished. FinishAction then tweens the pin linearly
 * onto this slot, plays a sound after 0.3 s, and after 0.8 s increments finishCount on Write_Pin
 * and Write_Pin_1.
 */
using UnityEngine;
using System.Collections;

public class Pin_Collision_3 : MonoBehaviour {

    private bool isFinished;

	void Start () {
        isFinished = false;
	}
	
	void Update () {
	
	}

    IEnumerator FinishAction(GameObject _obj)
    {
        isFinished = true;

        // Clearing the rotation first lands the pin upright, whatever angle it had when it
        // entered.
        _obj.transform.rotation = Quaternion.identity;
        iTween.MoveTo(_obj, iTween.Hash("position", gameObject.transform.position, "easeType", iTween.EaseType.linear, "time", 0.5f));
        yield return new WaitForSeconds(0.3f);
        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audios/pin/touch_right"), new Vector3(0, 0, -10));
        yield return new WaitForSeconds(0.5f);
        Write_Pin.finishCount++;
        Write_Pin_1.finishCount++;
        yield return null;
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        Debug.Log(c.gameObject.name);
        if(!isFinished && c.gameObject.name.Contains ("pin_3"))
        {
            c.gameObject.GetComponent<Rigidbody2D>().simulated = false;
            c.gameObject.GetComponent<CircleCollider2D>().enabled = false;
            StartCoroutine(FinishAction(c.gameObject));
            Write_Pin.isFinished = true;
        }
    }
}
