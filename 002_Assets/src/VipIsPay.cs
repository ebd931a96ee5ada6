/*
 * Closes its own panel by destroying its object when cancelled.
 */
using UnityEngine;
using UnityEngine.UI;

public class VipIsPay : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }


    public void OnClickCancel()
    {
        Destroy(this.gameObject);
    }
}
