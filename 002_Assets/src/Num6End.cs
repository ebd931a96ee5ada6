/*
 * Broadcasts "EndTrigger" when a 2D collider named "moveItem" enters this object's trigger.
 */
using UnityEngine;

public class Num6End : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "moveItem")
        {
            Debug.Log("EndTrigger OnTriggerEnter2D");
            Messenger.Broadcast("EndTrigger");
        }
    }
}
