/*
 * When a collider named "drill" enters this stone's trigger and IsGoOriginal is false, the stone
 * reports itself with a StoneTrigger message and hides.
 */
using UnityEngine;

public class Num2Stone : MonoBehaviour {
    [HideInInspector]
    public bool IsGoOriginal;

	void Start () {
        IsGoOriginal = false;
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.name == "drill")
        {
            if(IsGoOriginal)
            {
                return;
            }
            Messenger<GameObject>.Broadcast("StoneTrigger", gameObject);
            gameObject.SetActive(false);
        }
    }
}
